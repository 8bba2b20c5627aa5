/*
 * Pairs a messaging group with one discipline id so a copy view can show the group and discipline
 * names together. The discipline is looked up again from the group on every read.
 */
using Ascom.Unite.Services.Commands.DataContracts.MessagingGroups;
using System.Linq;

namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    public class CopyDisciplineViewModel
    {
        private MessagingGroupMiniContract group;
        private int disciplineId;
        public CopyDisciplineViewModel(Services.Commands.DataContracts.MessagingGroups.MessagingGroupMiniContract group, int disciplineId)
        {
            this.group = group;
            this.disciplineId = disciplineId;
        }

        public int MessagingGroupId => group.Id;
        /// <summary>
        /// Single throws unless exactly one discipline in the group has disciplineId, so the id
        /// must belong to this group.
        /// </summary>
        public MessagingGroupDisciplineMiniContract DisciplineModel => group.MessagingGroupDisciplines.Single(d=>d.Id==disciplineId);
        public string GroupName => group.Name;
        public string DisciplineName => DisciplineModel.Name;
    }
}
