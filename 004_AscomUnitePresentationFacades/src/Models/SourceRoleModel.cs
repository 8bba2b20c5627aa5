#region Using Directives

using System.Collections.Generic;

using Ascom.Unite.UtilityLibrary.Extensions;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Source role, with an importance level and the organizations it applies to.
  /// </summary>
  public class SourceRoleModel : NotificationModel
  {
    #region Private Fields

    /// <summary>Gets or sets the source role identifier.</summary>
    private int id;

    /// <summary>Gets or sets the value that indicate how important this role is.</summary>
    private int level;

    /// <summary>Gets or sets the description.</summary>
    private string description;

    /// <summary>
    /// The list is created once and never replaced. Callers that hold the Organizations reference
    /// therefore always see its current contents.
    /// </summary>
    private readonly List<OrganizationModel> organizations = new List<OrganizationModel>();

    #endregion Private Fields

    #region Public Properties

    /// <summary>Gets or sets the source role identifier.</summary>
    public int Id
    {
      get
      {
        return this.id;
      }

      set
      {
        this.id = value;
        this.OnPropertyChanged(() => this.Id);
      }
    }

    /// <summary>Gets or sets the value that indicate how important this role is.</summary>
    public int Level
    {
      get
      {
        return this.level;
      }

      set
      {
        this.level = value;
        this.OnPropertyChanged(() => this.Level);
      }
    }

    /// <summary>Gets or sets the description.</summary>
    public string Description
    {
      get
      {
        return this.description;
      }

      set
      {
        this.description = value;
        this.OnPropertyChanged(() => this.Description);
      }
    }

    public ICollection<OrganizationModel> Organizations
    {
      get { return this.organizations; }
      // Copies the incoming items into the existing list without notifying, because a plain List
      // raises no collection events. A null value throws, and assigning the list to itself does
      // nothing.
      set
      {
        if (Equals(value, this.organizations))
        {
          return;
        }

        this.organizations.Clear();
        value.ForEach(model => this.organizations.Add(model));
      }
    }

    #endregion Public Properties
  }
}
