using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using Ascom.Unite.Presentation.Facades.Resources;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Windows.Media.Imaging;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class UserModel : TimestampModel
    {
        private int id;
        private int uusId;
        private string firstName;
        private string lastName;
        private string initials;
        private string title;
        private string userName;
        private string url;
        private string middleName;
        private ServerEndpointModel serverEndpoint;
        private SiteModel site;
        private string callId;
        private readonly ObservableCollection<DeviceAddressModel> deviceAddresses = new ObservableCollection<DeviceAddressModel>();
        private readonly ObservableCollection<DeviceAddressModel> sharedDeviceAddresses = new ObservableCollection<DeviceAddressModel>();
        private readonly ObservableCollection<int> organizations = new ObservableCollection<int>();
        private ObservableCollection<string> organizationsByName = new ObservableCollection<string>();
        private readonly List<MessagingGroupModel> messagingGroups = new List<MessagingGroupModel>();
        private readonly ObservableCollection<DeviceTypeWithCategoryModel> sharedDeviceTypeWithCategories = new ObservableCollection<DeviceTypeWithCategoryModel>();
        private byte[] image;
        private string passwordHash;
        private bool hasPassword;
        private string error;
        private bool avatarClicked;
        private string pin;
        private bool hasEncryptedPin;
        private string sid;
        private DeviceAddressModel mainDeviceAddress;
        private string employeeId;
        private CompetenceTitleModel competenceTitle;
        private bool isHidden;
        private bool existsOnModule;
        private bool isAdministrator;
        private bool hasImage;
        private string emailAddress;
        private string sipId;
        private string sipPassword;
        private string numericalUserId;
        private bool hasCollaborationClaim;
        private bool isSyncedFromAup;
        private int availabilityInfo;

        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.Presentation.Facades.Resources.LocalizationResource",
            Assembly.GetExecutingAssembly());
        public UserModel()
        {
            Errors = new Dictionary<string, string>();
        }

        public string Pin
        {
            get => pin;
            set
            {
                pin = value;
                OnPropertyChanged(() => Pin);
            }
        }

        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                // Setting the same value again skips validation and raises no change notification.
                if (emailAddress != value)
                {
                    // An empty or null address is accepted and clears the field; any other value
                    // must match the whole pattern case-insensitively. A rejected value leaves the
                    // stored address unchanged and throws, so a binding with exception validation
                    // shows the message.
                    if (string.IsNullOrEmpty(value) || Regex.IsMatch(value, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
                    {
                        emailAddress = value;
                        Errors.Remove("EmailAddress");
                        OnPropertyChanged(() => EmailAddress);
                    }
                    else
                    {
                        string errorMsg = resourceManager.GetString("UserModel_Email_Address_Is_Not_Valid");
                        // The error is recorded only once per key; a later valid address removes
                        // this entry.
                        if (!Errors.ContainsKey("EmailAddress"))
                        {
                            Errors.Add("EmailAddress", errorMsg);
                        }

                        throw new ValidationException(errorMsg);
                    }
                }
                else
                {
                    Errors.Remove("EmailAddress");
                }
            }
        }

        public bool ExistsOnModule
        {
            get => existsOnModule;
            set
            {
                existsOnModule = value;
                OnPropertyChanged(() => ExistsOnModule);
            }
        }

        public bool HasEncryptedPin
        {
            get => hasEncryptedPin;
            set
            {
                hasEncryptedPin = value;
                OnPropertyChanged(() => HasEncryptedPin);
            }
        }

        public Dictionary<string, string> Errors { get; set; }

        /// <summary>
        ///     Gets or sets the user identifier key.
        /// </summary>
        /// <value>
        /// A <see cref="int"/> value containing the unique key that identifies this user.
        /// </value>
        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        ///     Gets or sets the UUS identifier key.
        /// </summary>
        /// <value>
        /// A <see cref="int"/> value containing the unique key that identifies this user in an other system.
        /// </value>
        public int UusId
        {
            get => uusId;
            set
            {
                uusId = value;
                OnPropertyChanged(() => UusId);
            }
        }

        public string SidAd
        {
            get => sid;
            set
            {
                sid = value;
                OnPropertyChanged(() => SidAd);
            }
        }

        /// <summary>
        ///     Gets or sets the first name.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the first name of the user.
        /// </value>
        [Required]
        [StringLength(50, MinimumLength = 1, ErrorMessageResourceType = typeof(LocalizationResource),
            ErrorMessageResourceName = "UserModel_FirstName_First_Name_should_be_maximum_50_characters")]
        public string FirstName
        {
            // Never returns null, so bindings and ToString see an empty string instead.
            get => firstName ?? string.Empty;
            set
            {
                // Validation runs after the field is assigned, so an invalid first name is still
                // stored before the ValidationException is thrown.
                if (firstName != value)
                {
                    firstName = value;
                    // Throws when the value is null, empty or longer than 50 characters, after
                    // recording the message in Errors and Error.
                    ValidateProperty(() => FirstName, value);
                    OnPropertyChanged(() => FirstName);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the last name.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the last name of the user.
        /// </value>
        [Required]
        [StringLength(50, MinimumLength = 1, ErrorMessageResourceType = typeof(LocalizationResource),
           ErrorMessageResourceName = "UserModel_LastName_Last_Name_should_be_maximum_50_characters")]
        public string LastName
        {
            get => lastName ?? string.Empty;
            set
            {
                // As with FirstName, the new value is kept even when validation then throws.
                if (lastName != value)
                {
                    lastName = value;
                    ValidateProperty(() => LastName, value);
                    OnPropertyChanged(() => LastName);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the initials.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the initials of the user.
        /// </value>
        public string Initials
        {
            get => initials ?? string.Empty;
            set
            {
                initials = value;
                OnPropertyChanged(() => Initials);
            }
        }

        /// <summary>
        ///     Gets or sets the title.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the title of the user.
        /// </value>
        public string Title
        {
            get => title ?? string.Empty;
            set
            {
                title = value;
                OnPropertyChanged(() => Title);
            }
        }

        /// <summary>
        ///     Gets or sets the middle name.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the middle name of the user.
        /// </value>
        public string MiddleName
        {
            get => middleName ?? string.Empty;
            set
            {
                // Stored trimmed; a null value stays null and reads back as an empty string.
                middleName = value?.Trim();
                OnPropertyChanged(() => MiddleName);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether a new password can be set for this user.
        /// </summary>
        /// <value>
        ///     True if the user has a user name, otherwise false.
        /// </value>
        public bool CanEditPassword => !string.IsNullOrEmpty(UserName);

        /// <summary>
        ///     Gets a value indicating whether the call identification of the collaboration partner is editable.
        /// </summary>
        /// <value>
        /// True if the call identification is set, false if it is empty.
        /// </value>
        public bool CanEditCallId => !string.IsNullOrEmpty(CallId);

        /// <summary>
        /// <para>Gets or sets the username.</para>
        /// </summary>
        /// <value>
        /// <para>A <see cref="string"/> value containing the username.</para>
        /// </value>
        public string UserName
        {
            get => userName ?? string.Empty;
            set
            {
                // Stored trimmed, so a name of only spaces becomes empty and CanEditPassword turns
                // false.
                userName = value?.Trim();
                OnPropertyChanged(() => UserName);
                // CanEditPassword is derived from UserName and has no setter of its own, so it
                // must be raised here.
                OnPropertyChanged(() => CanEditPassword);
            }
        }

        /// <summary>
        ///     Gets or sets the server endpoint.
        /// </summary>
        /// <value>
        /// A <see cref="ServerEndpointModel"/> instance containing the server endpoint information.
        /// </value>
        public ServerEndpointModel ServerEndpoint
        {
            get => serverEndpoint;
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

        public ObservableCollection<string> OrganizationsByName
        {
            get => organizationsByName;
            set
            {
                // The collection is replaced, not copied; changes made later inside it raise
                // nothing here, so callers use RefreshSelectedOrganizations.
                organizationsByName = value;

                OnPropertyChanged(() => OrganizationsByName);
                OnPropertyChanged(() => OrganizationsByNameFull);
                OnPropertyChanged(() => OrganizationsByNameShortened);
            }
        }

        /// <summary>
        ///     Gets or sets the site.
        /// </summary>
        /// <value>
        /// A <see cref="SiteModel"/> entity containing the site information for this user.
        /// </value>
        public SiteModel Site
        {
            get => site;
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        /// <summary>
        ///     Gets or sets the call identification of the collaboration partner.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the call identification of the collaboration partner.
        /// </value>
        public string CallId
        {
            get => callId;
            set
            {
                callId = value;
                OnPropertyChanged(() => CallId);
                // CanEditCallId depends on CallId and is refreshed together with it.
                OnPropertyChanged(() => CanEditCallId);
            }
        }

        /// <summary>
        /// Gets or sets the organizations this user is a member of.
        /// </summary>
        /// <value>
        /// A <see cref="ICollection{Int32}"/> instance containing the organizations this user is a member of.
        /// </value>
        public ICollection<int> Organizations
        {
            get => organizations;
            set
            {
                // Assigning the backing collection to itself returns early, because clearing it
                // first would empty the source being copied.
                if (Equals(value, organizations))
                {
                    return;
                }

                // The backing collection is kept and refilled so that existing bindings to it stay
                // attached.
                organizations.Clear();
                value.ForEach(model => organizations.Add(model));

                OnPropertyChanged(() => Organizations);
            }
        }

        /// <summary>
        /// Gets or sets the messaging group this user is a member of.
        /// </summary>
        /// <value>
        /// A <see cref="ICollection{MessagingGroupModel}"/> instance containing the messaging group this user is a member of.
        /// </value>
        public ICollection<MessagingGroupModel> MessagingGroups
        {
            get => messagingGroups;
            set
            {
                // Returns early when the same list is assigned, since clearing it would also empty
                // the source.
                if (Equals(value, messagingGroups))
                {
                    return;
                }

                messagingGroups.Clear();
                // Groups are stored sorted by name, which sets the order of the joined parent
                // names.
                messagingGroups.AddRange(value.OrderBy(item => item.Name));

                // Only the derived summaries are raised; MessagingGroups itself is a plain List
                // and raises no change of its own.
                OnPropertyChanged(() => MessagingGroupParentsByNameFull);
                OnPropertyChanged(() => MessagingGroupParentsByNameShortened);
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this user has password.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this user instance has password; otherwise, <c>false</c>.
        /// </value>
        public bool HasPassword
        {
            get => hasPassword;
            set
            {
                hasPassword = value;
                OnPropertyChanged(() => HasPassword);
            }
        }

        /// <summary>
        ///     Gets or sets a hash of the user’s password.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> containing the hash of the user’s password.
        /// </value>
        public string PasswordHash
        {
            get => passwordHash;
            set
            {
                passwordHash = value;
                OnPropertyChanged(() => PasswordHash);
            }
        }

        /// <summary>
        /// Gets or sets the device addresses of the user.
        /// </summary>
        /// <value>
        /// A <see cref="ICollection{DeviceAddressModel}"/> instance containing the device addresses exclusively available to the user.
        /// </value>
        public ICollection<DeviceAddressModel> DeviceAddresses
        {
            get => deviceAddresses;
            set
            {
                // Even when the same collection is assigned, the ordered view is refreshed, since
                // its items may have changed inside it.
                if (Equals(value, deviceAddresses))
                {
                    OnPropertyChanged(() => OrderedDeviceAddresses);
                    return;
                }

                // The collection instance is kept and refilled so bound views keep their
                // subscription.
                deviceAddresses.Clear();
                deviceAddresses.AddRange(value);
                OnPropertyChanged(() => DeviceAddresses);
                OnPropertyChanged(() => OrderedDeviceAddresses);

                OnPropertyChanged(() => DeviceTypeNames);
                OnPropertyChanged(() => DeviceTypeCount);
                OnPropertyChanged(() => ModuleName);
            }
        }

        /// <summary>
        /// The main device address sorts first because its key is the empty string, which precedes
        /// every number address; the rest sort by number address.
        /// </summary>
        public IEnumerable<DeviceAddressModel> OrderedDeviceAddresses => DeviceAddresses.OrderBy(d => d.IsUserMainDeviceAddress ? string.Empty : d.NumberAddress);

        /// <summary>
        /// Gets or sets the device adresses shared with other users.
        /// </summary>
        /// <value>
        ///  A <see cref="ICollection{DeviceAddressModel}"/> containing the device shared with other users.
        /// </value>
        public ICollection<DeviceAddressModel> SharedDeviceAddresses
        {
            get => sharedDeviceAddresses;
            set
            {
                if (Equals(value, sharedDeviceAddresses))
                {
                    return;
                }

                // Refilled in place rather than replaced, so bindings to the collection stay
                // valid.
                sharedDeviceAddresses.Clear();
                sharedDeviceAddresses.AddRange(value);
                
                OnPropertyChanged("SharedDeviceAddresses");
                OnPropertyChanged(() => DeviceTypeNames);
                OnPropertyChanged(() => DeviceTypeCount);
                OnPropertyChanged(()=> ModuleName);
            }
        }

        /// <summary>
        /// Gets or sets the device types shared with other users.
        /// </summary>
        /// <value>
        ///  A <see cref="ICollection{DeviceTypeWithCategoryModel}"/> containing the device types shared with other users.
        /// </value>
        public ICollection<DeviceTypeWithCategoryModel> SharedDeviceTypeWithCategories
        {
            get => sharedDeviceTypeWithCategories;
            set
            {
                if (Equals(value, sharedDeviceTypeWithCategories))
                {
                    return;
                }

                // Refilled in place; device type names, count and module name depend on it and are
                // raised below.
                sharedDeviceTypeWithCategories.Clear();
                sharedDeviceTypeWithCategories.AddRange(value);

                OnPropertyChanged(() => SharedDeviceTypeWithCategories);
                OnPropertyChanged(() => DeviceTypeNames);
                OnPropertyChanged(() => DeviceTypeCount);
                OnPropertyChanged(() => ModuleName);
            }
        }

        public bool HasCollaborationClaim
        {
            get => hasCollaborationClaim;
            set
            {
                hasCollaborationClaim = value;
                OnPropertyChanged(() => HasCollaborationClaim);
            }
        }

        /// <summary>
        /// Gets the names of the device types owned or shared by this user.
        /// </summary>
        /// <value>
        /// The <see cref="string"/> containing the names of the device types.
        /// </value>
        public string DeviceTypeNames => string.Join(", ", DeviceAddresses.NullAsEmpty().OrderBy(item => item.IsUserMainDeviceAddress ? 0 : 1).Select(item => item.DeviceTypeWithCategory.Name).Concat(SharedDeviceAddresses.NullAsEmpty().Select(item => item.DeviceTypeWithCategory.Name)).Concat(SharedDeviceTypeWithCategories.NullAsEmpty().Select(item => item.Name)).OrderBy(s => s, new NaturalSortComparer()).Distinct());

        /// <summary>
        /// Gets the name of the module.
        /// </summary>
        /// <value>
        /// The <see cref="string"/> containing the name of the module that this user is a member of.
        /// </value>
        public string ModuleName => DeviceAddresses.NullAsEmpty().Select(item => item.DeviceTypeWithCategory).Concat(SharedDeviceTypeWithCategories.NullAsEmpty()).FirstOrDefault()?.Category.Module.Name;

        /// <summary>
        /// Gets the device type count.
        /// </summary>
        /// <value>
        /// The <see cref="int"/> value containing the number of devices that this user is a member of.
        /// </value>
        public int DeviceTypeCount => deviceAddresses.Count + sharedDeviceTypeWithCategories.Count;

        /// <summary>
        /// Gets or sets the main device address.
        /// </summary>
        /// <value>
        /// A <see cref="DeviceAddressModel"/> instance containing the main device address.
        /// </value>
        public DeviceAddressModel MainDeviceAddress
        {
            get => mainDeviceAddress;
            set
            {
                mainDeviceAddress = value;
                OnPropertyChanged(() => MainDeviceAddress);
                // CurrentDevice reads MainDeviceAddress, so it is raised with it.
                OnPropertyChanged(() => CurrentDevice);
                OnPropertyChanged(() => DeviceAddresses);
            }
        }

        /// <summary>
        /// Gets or sets the competence title.
        /// </summary>
        /// <value>
        /// A <see cref="CompetenceTitleModel"/> value containing the the competence title.
        /// </value>
        public CompetenceTitleModel CompetenceTitle
        {
            get => competenceTitle;
            set
            {
                competenceTitle = value;
                OnPropertyChanged(() => CompetenceTitle);
            }
        }

        public byte[] Image
        {
            get => image;
            set
            {
                // A non-empty image clears Url directly on the field, so no Url change event is
                // raised for that reset.
                image = value;

                //If load from file, then reset the Url field
                if (value != null && value.Length != 0)
                {
                    url = string.Empty;
                }

                // ImageAsBitmap is derived from the image and must be raised for the avatar to
                // redraw.
                OnPropertyChanged(() => ImageAsBitmap);
                OnPropertyChanged(() => Image);
            }
        }

        /// <summary>
        /// Gets or sets the user employee id.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the user employee id.
        /// </value>
        public string EmployeeId
        {
            get => employeeId;
            set
            {
                employeeId = value;
                OnPropertyChanged(() => EmployeeId);
            }
        }

        /// <summary>
        /// Gets the name of the device type of the user's main device address.
        /// </summary>
        /// <value>
        /// The <see cref="string"/> instance containing the device name.
        /// </value>
        public string CurrentDevice
        {
            get
            {
                // Assumes MainDeviceAddress is set whenever DeviceAddresses is not empty; a null
                // main address here throws.
                if (DeviceAddresses.Count > 0)
                {
                    return MainDeviceAddress.DeviceTypeWithCategory.Name;
                }
                return null;
            }
        }

        public BitmapImage ImageAsBitmap
        {
            get
            {
                const string DefaultAnonymousImagePath = "Resources/Images/Avatars/anon.png";

                // A known built-in avatar path takes priority over any stored image bytes.
                if (IsValidUrl(Url))
                {
                    return ResourceHelper.GetBitmap(new Uri(Url, UriKind.Relative));
                }
                // With no recognised Url and no bytes, the anonymous avatar is shown.
                if (image == null || image.Length == 0)
                {
                    return ResourceHelper.GetBitmap(new Uri(DefaultAnonymousImagePath, UriKind.Relative));
                }

                return ByteArrayToBitmap(image);
            }
        }

        public Uri ImageUri
        {
            get
            {
                // Returns null in in-process mode, since there is no server to request the image
                // from. The setting must be present and parse as a boolean, or this throws.
                if (bool.Parse(ConfigurationManager.AppSettings["UseInProcessService"]))
                {
                    return null;
                }

                // Values from the session win; the configuration file is the fallback when the
                // session has none. The port must parse as an integer.
                string host = string.IsNullOrEmpty(ClaimsIdentitySessionManager.ServerUrl) ? ConfigurationManager.AppSettings.Get("ServerUrl") : ClaimsIdentitySessionManager.ServerUrl;
                int port = int.Parse(string.IsNullOrEmpty(ClaimsIdentitySessionManager.ServerPort) ? ConfigurationManager.AppSettings.Get("ServerPort") : ClaimsIdentitySessionManager.ServerPort);
                
                // Without a timestamp no URI is built, because the timestamp is part of the
                // request.
                if (Timestamp == null)
                {
                    return null;
                }

                string requestUri;
                if (IsValidUrl(Url))
                {
                    string fileName = Path.GetFileName(Url);
                    // The timestamp bytes become hex without dashes, for example bytes 0x0A 0x1B
                    // give "0A1B"; a new timestamp gives a new URI, so a cached image is fetched
                    // again.
                    requestUri = $"Services/ImageHandler.ashx?file={fileName}&ts={BitConverter.ToString(Timestamp).Replace("-", string.Empty)}";
                }
                else
                {
                    requestUri = $"Services/ImageHandler.ashx?id={id}&type=1&ts={BitConverter.ToString(Timestamp).Replace("-", string.Empty)}";
                }

                // Always uses https on the resolved host and port, with the handler path relative
                // to that root.
                var builder = new UriBuilder("https", host, port);
                return new Uri(builder.Uri, requestUri);
            }
        }

        /// <summary>
        /// Gets or sets an URL to a location where the contact person's image is located.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> value containing the location of the contact person's image.
        /// </value>
        public string Url
        {
            get => url;
            set
            {
                // A non-empty Url clears the image bytes directly, keeping Url and Image mutually
                // exclusive as in the Image setter.
                url = value;

                //If we set the Url from a web Url, set the Image to null
                if (!string.IsNullOrEmpty(url))
                {
                    image = null;
                }

                OnPropertyChanged(() => Url);
                OnPropertyChanged(() => ImageAsBitmap);
                OnPropertyChanged(() => ImageUri);
            }
        }

        /// <summary>
        /// Gets a value indicating the organizations of the user using the fullname. The names of the organizations are separated by commas.
        /// </summary>
        /// <value>
        /// The organizations using the fullname.
        /// </value>
        public string OrganizationsByNameFull => GetOrganizationsByDisplayType(OrganizationsDisplayTypeEnum.Fullname);

        public string Error
        {
            get => error;
            set
            {
                error = value;
                OnPropertyChanged(() => Error);
            }
        }

        /// <summary>
        /// Gets a value indicating the organisations of the user using the shortned version. The names of the organizations are separated by commas and the list is ended by “…” if the list is too long.
        /// </summary>
        /// <value>
        /// The organizations value using the shortened version.
        /// </value>
        public string OrganizationsByNameShortened => GetOrganizationsByDisplayType(OrganizationsDisplayTypeEnum.Shortened);

        public string MessagingGroupParentsByNameFull => JoinMessagingGroupParentsByName();

        public string MessagingGroupParentsByNameShortened => JoinMessagingGroupParentsByName(3);

        public bool AvatarClicked
        {
            get => avatarClicked;
            set
            {
                avatarClicked = value;
                OnPropertyChanged(() => AvatarClicked);
            }
        }
        
        /// <summary>
        /// Gets or sets whether the user is hidden
        /// </summary>
        public bool IsHidden
        {
            get => isHidden;
            set
            {
                isHidden = value;
                OnPropertyChanged(() => IsHidden);
            }
        }
        /// <summary>
        /// Gets or sets whether the user is a admin or a normal user
        /// </summary>
        public bool IsAdministrator
        {
            get => isAdministrator;
            set
            {
                isAdministrator = value;
                OnPropertyChanged(() => IsAdministrator);
            }
        }

        /// <summary>
        /// Gets or sets whether the user has an image associated with them
        /// </summary>
        public bool HasImage
        {
            get { return hasImage; }
            set { hasImage = value; OnPropertyChanged(() => HasImage); }
        }

        public string SipId
        {
            get { return sipId; }
            set { sipId = value; OnPropertyChanged(() => SipId); }
        }

        public string SipPassword
        {
            get { return sipPassword; }
            set { sipPassword = value; OnPropertyChanged(() => SipPassword); }
        }

        public int AvailabilityInfo
        {
            get { return availabilityInfo; }
            set { SetProperty(ref availabilityInfo, value); }
        }

        public string NumericalUserId
        {
            get { return numericalUserId; }
            set { SetProperty(ref numericalUserId, value); }
        }

        public string OpenIdSubject { get; set; }

        public bool IsSyncedFromAup
        {
            get { return isSyncedFromAup; }
            set { isSyncedFromAup = value; OnPropertyChanged(() => IsSyncedFromAup); }
        }

        /// <summary>
        /// OrganizationsByName can change in place without raising anything, so callers use this to
        /// refresh the joined summaries.
        /// </summary>
        public void RefreshSelectedOrganizations()
        {
            OnPropertyChanged(() => OrganizationsByNameShortened);
            OnPropertyChanged(() => OrganizationsByNameFull);
        }

        /// <summary>
        /// Call after changing the groups inside MessagingGroups, since the list raises no change
        /// of its own.
        /// </summary>
        public void RaiseMessagingGroupParentsPropertiesChanged()
        {
            OnPropertyChanged(() => MessagingGroupParentsByNameFull);
            OnPropertyChanged(() => MessagingGroupParentsByNameShortened);
        }

        /// <summary>
        /// Call after editing device collections in place, since only the setters raise these
        /// derived values.
        /// </summary>
        public void RaiseDeviceTypePropertiesChanged()
        {
            OnPropertyChanged(() => DeviceTypeCount);
            OnPropertyChanged(() => DeviceTypeNames);
            OnPropertyChanged(() => ModuleName);
        }

        public override string ToString()
        {
            return
                $"{Id}: {FirstName} {LastName} {CallId} {(IsHidden ? "(hidden)" : string.Empty)}";
        }

        /// <summary>
        /// A Url counts only when it is one of the fixed built-in avatar paths; any other value,
        /// including an external address, is treated as no Url.
        /// </summary>
        private static bool IsValidUrl(string url)
        {
            bool urlIsEmpty = string.IsNullOrEmpty(url);
            bool urlExists = new List<string>
            {
                "Resources/Images/Avatars/Headnurse_female.png",
                "Resources/Images/Avatars/Headnurse_male.png",
                "Resources/Images/Avatars/Nurse_female.png",
                "Resources/Images/Avatars/Nurse_male.png",
                "Resources/Images/Avatars/staff_female.png",
                "Resources/Images/Avatars/staff_male.png"
            }.Contains(url);
            return !urlIsEmpty && urlExists;
        }

        private static BitmapImage ByteArrayToBitmap(byte[] array)
        {
            var image = new BitmapImage();

            using (var memoryStream = new MemoryStream(array))
            {
                image.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the bitmap stays usable after
                // the memory stream is disposed.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = memoryStream;
                image.EndInit();

                return image;
            }
        }

        /// <summary>
        /// The expression must be a direct member access; anything else skips validation silently.
        /// </summary>
        private void ValidateProperty(Expression<Func<object>> expression, object value)
        {
            var memberExpression = expression.Body as MemberExpression;
            if (memberExpression != null)
            {
                string propertyName = memberExpression.Member.Name;

                try
                {
                    // Runs the data annotation attributes of the named property against the new
                    // value.
                    Validator.ValidateProperty(value, new ValidationContext(this, null, null) { MemberName = propertyName });
                    // If the property is valid, remove it from the erroed properties
                    if (Errors.ContainsKey(memberExpression.Member.Name))
                    {
                        Errors.Remove(memberExpression.Member.Name);
                    }
                }
                catch (ValidationException validationException)
                {
                    // The message is stored in Error and in Errors, then rethrown so the binding
                    // also reports it.
                    Error = validationException.Message;
                    if (!Errors.ContainsKey(memberExpression.Member.Name))
                    {
                        Errors.Add(memberExpression.Member.Name, validationException.Message);
                    }

                    throw new ValidationException(validationException.Message, validationException);
                }
            }
        }

        /// <summary>
        /// Returns null when there are no organization names. Shortened mode lists at most three
        /// names and then appends " …", for example "A, B, C …" for four names.
        /// </summary>
        private string GetOrganizationsByDisplayType(OrganizationsDisplayTypeEnum displayType)
        {
            var finalOrganizationsString = new StringBuilder();

            for (int i = 0; i < organizationsByName.Count; i++)
            {
                if (displayType == OrganizationsDisplayTypeEnum.Shortened && i > 2)
                {
                    finalOrganizationsString.Append(" …");
                    break;
                }

                finalOrganizationsString.Append(finalOrganizationsString.Length == 0 ? string.Empty : ", ").Append(organizationsByName[i]);
            }

            return finalOrganizationsString.Length == 0 ? null : finalOrganizationsString.ToString();
        }

        /// <summary>
        /// Lists at most max group names and then " …"; with max 3 and five groups the result is
        /// "G1, G2, G3 …". Returns null when there are no groups.
        /// </summary>
        private string JoinMessagingGroupParentsByName(int max = int.MaxValue)
        {
            var parents = new StringBuilder();

            if (MessagingGroups == null || MessagingGroups.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < MessagingGroups.Count(); i++)
            {
                if (i == max)
                {
                    parents.Append(" …");
                    break;
                }

                parents.Append(parents.Length == 0 ? string.Empty : ", ").Append(MessagingGroups.ElementAt(i).Name);
            }

            return parents.ToString();
        }

        private enum OrganizationsDisplayTypeEnum
        {
            Fullname,   // The full name. May be very long
            Shortened   // The shortened name. Fits in tooltips
        }
    }
}
