namespace Ascom.Unite.Presentation.Users.ViewModels.ResponseTeam
{
    /// <summary>
    /// Level of an assignment role within a response team discipline, as stored in
    /// MessagingGroupDisciplineRoleModel.Level: the primary role first, then its two backups.
    /// </summary>
    public static class RPRMessagingGroupDisciplineAssignmentRoleLevel
    {
        public const int Primary = 1;
        public const int Backup1 = 2;
        public const int Backup2 = 3;
    }
}
