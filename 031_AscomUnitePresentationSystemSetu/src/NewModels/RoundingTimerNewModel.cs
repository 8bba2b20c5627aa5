namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
  using System;
  using System.Reflection;
  using System.Resources;
  using Ascom.Unite.Presentation.Facades.Extensions;
  using Ascom.Unite.Presentation.Facades.Models;
  using Ascom.Unite.Presentation.SystemSetup.NewModels.Roundings;
  using Ascom.Unite.Services.Commands.Commands;
  using Ascom.Unite.Services.Commands.DataContracts;
  using Ascom.Unite.UtilityLibrary;
  using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
  using Ascom.Unite.UtilityLibrary.Extensions;
  using Prism.Commands;

  /// <summary>
  /// This models holds information about a rounding timer and is
  /// mapable to and from <see cref="RoundingTimerContract"/> not
  /// customized. For mapping with customized properties see
  /// <see cref="RoundingTimerModel"/>.
  /// </summary>
  public class RoundingTimerNewModel : TimestampModel, IHaveCustomMappings
  {
    private string roundName;
    private RoundType roundFor;
    private string reason;
    private SourceRoleNewModel role;
    private string interval;
    private int? organizationId;
    private PatientInformationPrecautionTypeEnumModel? precaution;
    private bool active;
    private bool resetOnPresence;
    private bool autoStart;
    private bool isDefault;
    private int prio;
    private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

    /// <summary>
    /// Initializes a new instance of the <see cref="RoundingTimerNewModel" /> class.
    /// </summary>
    /// <param name="role">The role to associate with this rounding timer.</param>
    /// <param name="roundfor">The round for type.</param>
    /// <param name="precaution">The precatuion assocatied with this round timer.</param>
    public RoundingTimerNewModel(SourceRoleNewModel role, RoundType roundfor, PatientInformationPrecautionTypeEnumModel precaution)
    {
      // RoundFor is assigned before Precaution because its setter clears Precaution for other
      // round types; the precaution argument is then applied regardless, so a non-precaution timer
      // can still hold one given here.
      this.RoundFor = roundfor;
      this.Role = role;
      this.Precaution = precaution;
      // Only precaution timers start automatically by default, matching CanAutoStart.
      this.autoStart = roundfor == RoundType.Precaution;
      this.resetOnPresence = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RoundingTimerNewModel"/> class.
    /// </summary>
    public RoundingTimerNewModel()
    {
      this.RoundFor = RoundType.All;
      this.Precaution = PatientInformationPrecautionTypeEnumModel.NotSet;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the rounding timer should autmatically start or not
    /// </summary>
    public bool AutoStart
    {
      get
      {
        return this.autoStart;
      }

      set
      {
        this.autoStart = value;

        this.OnPropertyChanged(() => this.AutoStart);
      }
    }

    /// <summary>
    /// Gets or sets the action text
    /// </summary>
    public string ActionText { get; set; }

    /// <summary>
    /// Gets a value indicating whether the auto start function is available or not
    /// </summary>
    public bool CanAutoStart
    {
      get
      {
        return this.RoundFor == RoundType.Precaution;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the rounding timer can be started or not
    /// </summary>
    public bool CanStart
    {
      get
      {
        return this.Role != null;
      }
    }

    /// <summary>
    /// Gets or sets the precaution this timer will work on
    /// </summary>
    public PatientInformationPrecautionTypeEnumModel? Precaution
    {
      get
      {
        return this.precaution;
      }

      set
      {
        this.precaution = value;

        // RoundForText depends on Precaution for precaution timers, so its binding is refreshed
        // here too.
        this.OnPropertyChanged(() => this.Precaution);
        this.OnPropertyChanged(() => this.RoundForText);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this item is the default one.
    /// </summary>
    public bool IsDefault
    {
      get
      {
        return this.isDefault;
      }

      set
      {
        this.isDefault = value;

        this.OnPropertyChanged(() => this.IsDefault);
        // PrioText depends on IsDefault; setting Prio does not refresh PrioText.
        this.OnPropertyChanged(() => this.PrioText);
      }
    }

    /// <summary>
    /// Gets or sets the current value or the timer priority.
    /// </summary>
    public int Prio
    {
      get
      {
        return this.prio;
      }

      set
      {
        this.prio = value;
        this.OnPropertyChanged(() => this.Prio);
      }
    }

    /// <summary>
    /// Gets the prio as a user friendly text. "-" is used if the prio is the default prio and
    /// if not then a string version of the value is presented.
    /// </summary>
    public string PrioText
    {
      get
      {
        // Default timers show "-" in place of their priority number.
        return this.IsDefault ?
            "-" :
            this.prio.ToStringInvariant();
      }
    }

    /// <summary>
    /// Gets or sets the id of this <see cref="RoundingTimerNewModel"/>.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the timer should restart if a new patient with the same precaution is entered into the system.
    /// </summary>
    public bool ResetOnPresence
    {
      get
      {
        return this.resetOnPresence;
      }

      set
      {
        this.resetOnPresence = value;

        this.OnPropertyChanged(() => this.ResetOnPresence);
      }
    }

    /// <summary>
    /// Gets the status text for this timer, this is always a human friendly 
    /// status text in the form Started or Not started.
    /// </summary>
    public string State
    {
      get
      {
        return this.Active ? this.resourceManager.GetStringSafe("Rounding_Timer_Started") : this.resourceManager.GetStringSafe("Rounding_Timer_Not_Started");
      }
    }

    /// <summary>
    /// Gets the tool tip for this timer, this is set according to the value of the <see cref="Role"/>,
    /// if this is null the tool tip will be "No staff role is selected", if not it will be an empty string.
    /// </summary>
    public string Tooltip
    {
      get
      {
        // Role changes do not raise a notification for Tooltip or CanStart, so bindings to them
        // refresh only when read again.
        return this.Role == null ? this.resourceManager.GetStringSafe("Rounding_Timer_No_Staff_Set") : string.Empty;
      }
    }

    /// <summary>
    /// Gets or sets the time stamp.
    /// </summary>
    public byte[] TimeStamp { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the rounding timer is active, if true
    /// this rounding timer is running, if not it isn't.
    /// </summary>
    public bool Active
    {
      get
      {
        return this.active;
      }

      set
      {
        this.active = value;

        this.OnPropertyChanged(() => this.Active);
        // State is derived from Active and needs its own notification to update in the view.
        this.OnPropertyChanged(() => this.State);
      }
    }

    /// <summary>
    /// Gets or sets the name of this <see cref="RoundingTimerNewModel"/>.
    /// </summary>
    public string RoundName
    {
      get
      {
        return this.roundName;
      }

      set
      {
        this.roundName = value;

        this.OnPropertyChanged(() => this.RoundName);
      }
    }

    /// <summary>
    /// Gets or sets the organization identifier.
    /// </summary>
    public int? OrganizationId
    {
      get
      {
        return this.organizationId;
      }

      set
      {
        this.organizationId = value;

        this.OnPropertyChanged(() => this.OrganizationId);
      }
    }

    /// <summary>
    /// Gets or sets the value indicating what this rounding timer will round for,e.g., precaution or location.
    /// </summary>
    public RoundType RoundFor
    {
      get
      {
        return this.roundFor;
      }

      set
      {
        this.roundFor = value;
        // Every type but Precaution forces AutoStart off, matching CanAutoStart (set through its
        // property, so its change notification is raised), and clears Precaution, keeping a stale
        // precaution out of RoundForText and out of the commands.
        if (this.roundFor != RoundType.Precaution)
        {
          this.AutoStart = false;
          this.Precaution = PatientInformationPrecautionTypeEnumModel.NotSet;
        }

        this.OnPropertyChanged(() => this.RoundFor);
        // CanAutoStart and RoundForText are derived from RoundFor and are refreshed with it.
        this.OnPropertyChanged(() => this.CanAutoStart);
        this.OnPropertyChanged(() => this.RoundForText);
      }
    }

    /// <summary>
    /// Gets the value for the round for as a string.
    /// </summary>
    public string RoundForText
    {
      get
      {
        var text = "All Locations";
        if (this.roundFor == RoundType.Precaution)
        {
          // For precaution timers the text is the enum name, or empty when Precaution is null.
          text = this.Precaution.ToString();
        }

        if (this.roundFor == RoundType.Location)
        {
          text = "Individual location";
        }

        return text;
      }
    }

    /// <summary>
    /// Gets or sets the reason for this <see cref="RoundingTimerNewModel"/>.
    /// </summary>
    public string Reason
    {
      get
      {
        return this.reason;
      }

      set
      {
        this.reason = value;

        this.OnPropertyChanged(() => this.Reason);
      }
    }

    /// <summary>
    /// Gets or sets the staff role for this <see cref="RoundingTimerNewModel"/> that
    /// will be notified when this rounding timer fires.
    /// </summary>
    public SourceRoleNewModel Role
    {
      get
      {
        return this.role;
      }

      set
      {
        this.role = value;

        this.OnPropertyChanged(() => this.Role);
      }
    }

    /// <summary>
    /// Gets or sets the interval of this <see cref="RoundingTimerNewModel"/>.
    /// </summary>
    public string Interval
    {
      get
      {
        return this.interval;
      }

      set
      {
        this.interval = value;
        this.OnPropertyChanged(() => this.Interval);
      }
    }

    /// <summary>
    /// Creates the model mappings
    /// </summary>
    /// <param name="configuration">The automapper configuration.</param>
    public void CreateMappings(AutoMapper.IConfiguration configuration)
    {
      AutoMapper.Mapper.CreateMap<RoundingTimerContract, RoundingTimerNewModel>()
                .ForMember(d => d.AutoStart, o => o.Ignore())
                .ForMember(d => d.ActionText, o => o.Ignore())
                .ForMember(d => d.RoundName, o => o.Ignore())
                .ForMember(d => d.RoundFor, s => s.MapFrom(m => this.GetRoundType(m)))
                .ForMember(d => d.Interval, s => s.MapFrom(m => this.GetInterval(m)))
                .ConstructUsing(r => new RoundingTimerNewModel());

      AutoMapper.Mapper.CreateMap<RoundingTimerNewModel, AddRoundingTimerCommand>()
                .ForMember(d => d.Precaution, s => s.MapFrom(m => m.Precaution != null && m.Precaution != PatientInformationPrecautionTypeEnumModel.NotSet ? m.Precaution : null))
                .ForMember(d => d.Name, s => s.MapFrom(m => m.RoundName))
                .ForMember(d => d.RoleId, s => s.MapFrom(m => m.Role.Id))
                .ForMember(d => d.Active, s => s.MapFrom(m => m.AutoStart))
                .ForMember(d => d.Years, o => o.UseValue(0))
                .ForMember(d => d.Months, o => o.UseValue(0))
                .ForMember(d => d.Hours, o => o.UseValue(0))
                .ForMember(d => d.Seconds, o => o.UseValue(0))
                .ForMember(d => d.Minutes, s => s.MapFrom(m => int.Parse(m.Interval)))
                .ForMember(d => d.AllLocations, s => s.MapFrom(m => m.RoundFor == RoundType.All))
                .ConstructUsing(r => new AddRoundingTimerCommand());

      AutoMapper.Mapper.CreateMap<RoundingTimerNewModel, UpdateRoundingTimerCommand>()
                .ForMember(d => d.Precaution, s => s.MapFrom(m => m.Precaution != null && m.Precaution != PatientInformationPrecautionTypeEnumModel.NotSet ? m.Precaution : null))
                .ForMember(d => d.Name, s => s.MapFrom(m => m.RoundName))
                .ForMember(d => d.RoleId, s => s.MapFrom(m => m.Role.Id))
                .ForMember(d => d.Years, o => o.UseValue(0))
                .ForMember(d => d.Months, o => o.UseValue(0))
                .ForMember(d => d.Hours, o => o.UseValue(0))
                .ForMember(d => d.Seconds, s => s.MapFrom(m => GetIntervalSeconds(m.Interval) % 60))
                .ForMember(d => d.Minutes, s => s.MapFrom(m => GetIntervalSeconds(m.Interval) / 60))
                .ForMember(d => d.AllLocations, s => s.MapFrom(m => m.RoundFor == RoundType.All))
                .ConstructUsing(r => new UpdateRoundingTimerCommand());

      AutoMapper.Mapper.CreateMap<SourceNeedContract, SourceNeedModel>();
      AutoMapper.Mapper.CreateMap<RoundType, RoundType>();
      // The self mapping constructs through the parameterless constructor so a copy starts from
      // the same defaults as a mapped contract.
      AutoMapper.Mapper.CreateMap<RoundingTimerNewModel, RoundingTimerNewModel>().ConstructUsing(r => new RoundingTimerNewModel());
    }

    /// <summary>
    /// Gets the interval for this rounding timer
    /// </summary>
    /// <param name="rt">The rounding timer contract.</param>
    /// <returns>The interval for the rounding timer</returns>
    private string GetInterval(RoundingTimerContract rt)
    {
      // The interval is measured by adding each unit to the current UTC time and taking the
      // difference, so months and years count as their actual calendar length from now; e.g. Hours
      // 1 and Minutes 30 give "90", while Months 1 gives the minutes in the coming month, which
      // differs between 28- and 31-day months.
      var today = DateTime.UtcNow;
      var dateBuild = today.AddYears((int)rt.Years);
      dateBuild = dateBuild.AddMonths(rt.Months);
      dateBuild = dateBuild.AddHours(rt.Hours);
      dateBuild = dateBuild.AddMinutes(rt.Minutes);
      dateBuild = dateBuild.AddSeconds(rt.Seconds);

      var timespan = dateBuild - today;
      // Invariant culture keeps the text parseable in the command mappings; seconds that are not
      // a whole minute give a fraction such as "1.5", which the update mapping splits into minutes
      // and seconds.
      return timespan.TotalMinutes.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gets the interval in whole seconds.
    /// </summary>
    /// <param name="interval">The interval in minutes, possibly fractional.</param>
    /// <returns>The interval in seconds.</returns>
    private static int GetIntervalSeconds(string interval)
    {
      return (int)Math.Round(double.Parse(interval, System.Globalization.CultureInfo.InvariantCulture) * 60);
    }

    /// <summary>
    /// Gets the round type of for this rounding timer.
    /// </summary>
    /// <param name="rt">The rounding timer contract.</param>
    /// <returns>The round type for this rounding timer.</returns>
    private RoundType GetRoundType(RoundingTimerContract rt)
    {
      // A precaution takes precedence over the all-locations flag, matching the add and update
      // mappings, which send a precaution only for precaution timers.
      if (rt.Precaution.HasValue)
      {
        return RoundType.Precaution;
      }

      return rt.AllLocations ? RoundType.All : RoundType.Location;
    }
  }
}
