/*
 * Declares a query for supervised devices that adds no members to Query.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
  [DataContract]
  public class SupervisedDevicesQuery : Query
  {
  }
}
