namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Values of the user availability (UserDataContract.AvailabilityInfo).
    /// </summary>
    public static class UserAvailabilityInfo
    {
        public const int BUSY = 1;

        public const int DND = 3;
    }
}
