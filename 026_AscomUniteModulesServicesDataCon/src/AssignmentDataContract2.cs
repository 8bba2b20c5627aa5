/*
 * Holds level, location, event and assignees as data members. It adds Assignments, a flat string
 * built from them, which the serializer skips because it has no DataMember attribute.
 */
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class AssignmentDataContract2
    {
        private const char AssignmentPropertyDelimiter = '|';
        private const char AssigneeDelimiter = '~';

        [DataMember(Name = "level")]
        public int Level { get; set; }

        [DataMember(Name = "locationId")]
        public int LocationId { get; set; }

        [DataMember(Name = "assignees")]
        public AssigneeDataContract[] Assignees { get; set; }

        [DataMember(Name = "eventId")]
        public int EventId { get; set; }

        /// <summary>
        /// Builds level|location|event|assignees, joining assignees with '~'. Each assignee is
        /// written as a two-digit CallId length, then the CallId, then the UserId. For example,
        /// level 2, location 15, event 7 and assignees ("1234",9),("56",3) give
        /// "2|15|7|0412349~02563". Assignees and each CallId must be non-null.
        /// </summary>
        public string Assignments
        {
            get
            {
                var s = new StringBuilder();
                s.Append(Level);
                s.Append(AssignmentPropertyDelimiter);
                s.Append(LocationId);
                s.Append(AssignmentPropertyDelimiter);
                s.Append(EventId);
                s.Append(AssignmentPropertyDelimiter);
                for (int i = 0; i < Assignees.Length; i++)
                {
                    if (i > 0)
                        s.Append(AssigneeDelimiter);

                    s.Append(Assignees[i].CallId.Length.ToString("00"));
                    s.Append(Assignees[i].CallId);
                    s.Append(Assignees[i].UserId);
                }

                return s.ToString();
            }
        }
    }
}
