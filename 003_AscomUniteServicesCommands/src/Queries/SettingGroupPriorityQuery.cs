/*
 * Describes a request for setting-group priorities for one SendKind. The parameterless constructor
 * leaves SendKind at 0.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class SettingGroupPriorityQuery : Query
  {
    public SettingGroupPriorityQuery()
    {
    }
    
    public SettingGroupPriorityQuery(int sendKind)
    {
      SendKind = sendKind;
    }
    
    [DataMember]
    public int SendKind { get; set; }
  }
}
