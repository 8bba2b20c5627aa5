/*
 * Describes one extra device for a synchronised user: its id, number address, device type id and
 * whether it already exists in the database. Every setter compares first and skips the change
 * notification when the value is unchanged, so repeated identical writes raise nothing.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
  public class SyncActiveDirectoryUserExtraDeviceModel : NotificationModel
  {
    #region Private Fields

    private int id;
    private string numberAddress;
    private int deviceTypeWithCategoryId;
    private bool deviceAlreadyExistsInDatabase;

    #endregion Private Fields

    #region Public Properties

    public int Id
    {
      get
      {
        return this.id;
      }

      set
      {
        if (value == this.id)
        {
          return;
        }

        this.id = value;
        this.OnPropertyChanged(() => this.Id);
      }
    }

    public string NumberAddress
    {
      get
      {
        return this.numberAddress;
      }

      set
      {
        // String == compares content ordinally, so "100" and "0100" differ and notify, while a
        // second "100" does not.
        if (value == this.numberAddress)
        {
          return;
        }

        this.numberAddress = value;
        this.OnPropertyChanged(() => this.NumberAddress);
      }
    }

    public int DeviceTypeWithCategoryId
    {
      get
      {
        return this.deviceTypeWithCategoryId;
      }
      set
      {
        // Object.Equals boxes both ints and compares their values, which gives the same result as
        // ==; for example, 7 against 7 returns early.
        if (Equals(value, this.deviceTypeWithCategoryId))
        {
          return;
        }

        this.deviceTypeWithCategoryId = value;
        this.OnPropertyChanged(() => this.DeviceTypeWithCategoryId);
      }
    }

    public bool DeviceAlreadyExistsInDatabase
    {
      get
      {
        return this.deviceAlreadyExistsInDatabase;
      }

      set
      {
        if (value.Equals(this.deviceAlreadyExistsInDatabase))
        {
          return;
        }

        this.deviceAlreadyExistsInDatabase = value;
        this.OnPropertyChanged(() => this.DeviceAlreadyExistsInDatabase);
      }
    }

    #endregion Public Properties
  }
}
