namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Values of <see cref="ActiveDirectoryModel.DomainContextType"/> (the directory kind), as the
    /// model's DomainType texts and IsSCIM read them.
    /// </summary>
    public static class ActiveDirectoryDomainContextTypeModel
    {
        public const int Machine = 0;

        public const int Domain = 1;

        public const int ApplicationDirectory = 2;

        public const int SCIM = 3;
    }
}
