/*
 * Bindable activation state of one client: its identity, version and server-version support,
 * dispatch flags, activation time, description, user, settings and console pairing. Each setter
 * returns early when the new value equals the stored one. Otherwise it stores the value and raises
 * change notification for itself and for any read-only flag bound alongside it, so views refresh
 * IsVersionUndefined, ActivatedAndSupported and DeactivatedAndSupported without separate calls.
 * Setters can run in any order, because the derived flags are recomputed on every read rather than
 * cached.
 */
using System;
using Prism.Mvvm;

namespace Ascom.Unite.EventView.Presentation.Models
{
	public class EventViewClientActivateModel : BindableBase
	{
		private Guid clientId;
	   	public Guid ClientId 
		{
		   	get
			{ 
				return clientId; 
			}
		   	set
			{
				if (value.Equals(clientId))
				{					  
					return;
				} 
				clientId = value; 
				OnPropertyChanged(() => ClientId);
			}
		}

		private string version;
        public string Version
        {
	        get
	        {
		        return version;
	        }
	        set
	        {
				if (value == version)
				{					  
			        return;
				} 
		        version = value; 

				// Computed properties have no setter to announce their own changes, so the setters
				// that affect them raise those notifications here.
				this.OnPropertyChanged(() => Version);
				this.OnPropertyChanged(() => IsVersionUndefined);
				this.OnPropertyChanged(() => ActivatedAndSupported);
				this.OnPropertyChanged(() => DeactivatedAndSupported);
			}
        }

		private bool isVersionSupported;
        public bool IsVersionSupported
		{
			get
			{ 
				return isVersionSupported;
			}
			set
			{
				if (value == isVersionSupported)
				{					  
					return;
				} 
				isVersionSupported = value; 

				this.OnPropertyChanged(() => IsVersionSupported);
				this.OnPropertyChanged(() => ActivatedAndSupported);
				this.OnPropertyChanged(() => DeactivatedAndSupported);
			}
		}

        public bool IsVersionUndefined
        {
            get
            {
                // Null, empty or unparsable text counts as undefined, and so does exactly 0.0. For
                // example, "2.1" parses and is defined, while "abc" fails TryParse and is
                // undefined. Version equality compares every part, so "0.0.0" (Build 0 rather than
                // unset) is not equal to new Version(0, 0) and counts as defined.
                return !System.Version.TryParse(Version, out var v) || v == new System.Version(0, 0);
            }
        }

        private string minimumSupportedServerVersion;
		public string MinimumSupportedServerVersion
		{
			get
			{
				return minimumSupportedServerVersion;
			}
			set
			{
				if (value == minimumSupportedServerVersion)
				{
					return;
				}
				minimumSupportedServerVersion = value;

				this.OnPropertyChanged(() => MinimumSupportedServerVersion);
				this.OnPropertyChanged(() => ActivatedAndSupported);
				this.OnPropertyChanged(() => DeactivatedAndSupported);
			}
		}

		private bool isServerVersionSupported;
		public bool IsServerVersionSupported
		{
			get
			{
				return isServerVersionSupported;
			}
			set
			{
				if (value == isServerVersionSupported)
				{
					return;
				}
				isServerVersionSupported = value;

				this.OnPropertyChanged(() => IsServerVersionSupported);
				this.OnPropertyChanged(() => ActivatedAndSupported);
				this.OnPropertyChanged(() => DeactivatedAndSupported);
			}
		}

		private bool isAutomatic;
        public bool IsAutomatic
        {
			get
			{
				return isAutomatic;
			}
			set
			{
				if (value.Equals(isAutomatic))
				{
					return;
				}
				isAutomatic = value;
				OnPropertyChanged(() => IsAutomatic);
			}
		}

		private bool isDispatchClient;
		public bool IsDispatchClient
		{
			get
			{
				return isDispatchClient;
			}
			set
			{
				if (value.Equals(isDispatchClient))
				{
					return;
				}
				isDispatchClient = value;
				// Clearing IsDispatchClient also clears the default flag, since false && x is
				// false; setting it true leaves the default as it was. The field is written
				// directly, so the default's notification below fires even when its value did not
				// change.
				isDispatchClientDefault = value && isDispatchClientDefault;
				OnPropertyChanged(() => IsDispatchClient);
				OnPropertyChanged(() => IsDispatchClientDefault);
			}
		}

		private bool isDispatchClientDefault;
		public bool IsDispatchClientDefault
		{
			get
			{
				return isDispatchClientDefault;
			}
			set
			{
				if (value.Equals(isDispatchClientDefault))
				{
					return;
				}
				isDispatchClientDefault = value;
				OnPropertyChanged(() => IsDispatchClientDefault);
			}
		}

		private int siteId;
        public int SiteId
        { 
			get
			{
				return siteId;
			}
			set
			{
				if (value == siteId)
				{					  
			        return;
				} 
				siteId = value; 

				OnPropertyChanged(() => SiteId);
			}
		}

		private byte[] timestamp;
        public byte[] Timestamp
        { 
			get
			{
				return timestamp;
			}
			set
			{
				// Equals(object, object) on arrays compares references, so assigning a new array
				// holding the same bytes still counts as a change and notifies.
				if (Equals(value, timestamp))
				{					  
			        return;
				} 
				timestamp = value; 

				OnPropertyChanged(() => Timestamp);
			}
		}

        /// <summary>
        /// True only when the client is not activated and both client and server versions are
        /// supported. It and ActivatedAndSupported are never both true, and both are false when
        /// either support flag is false. For example, Activated=false with both support flags true
        /// gives true here and false for ActivatedAndSupported.
        /// </summary>
        public bool DeactivatedAndSupported => !Activated && IsVersionSupported && IsServerVersionSupported;

        public bool ActivatedAndSupported => Activated && IsVersionSupported && IsServerVersionSupported;

        private bool activated;
        public bool Activated
		{
			get
			{ 
				return activated;
			}
			set
			{
				if (value.Equals(activated))
				{					  
					return;
				} 
				activated = value; 
				OnPropertyChanged(() => Activated);
				OnPropertyChanged(() => ActivatedAndSupported);
				OnPropertyChanged(() => DeactivatedAndSupported);
			}
		}

		private DateTime? activatedTime;
	   	public DateTime? ActivatedTime 
		{
		   	get
			{ 
				return activatedTime; 
			}
		   	set
			{
				// Nullable Equals treats two nulls as equal, so assigning null again raises
				// nothing.
				if (value.Equals(activatedTime))
				{					  
					return;
				} 
				activatedTime = value; 
				OnPropertyChanged(() => ActivatedTime);
			}
		}

		private string description;
        public string Description
		{
			get
			{ 
				return description;
			}
			set
			{
				if (value == description)
				{					  
					return;
				} 
				description = value; 

				OnPropertyChanged(() => Description);
			}
		}
		
		private string username;
        public string Username
		{
			get
			{ 
				return username;
			}
			set
			{
				if (value == username)
				{					  
					return;
				} 
				username = value; 

				OnPropertyChanged(() => Username);
			}
		}

		private EventViewClientSettingsModel settings;
		public EventViewClientSettingsModel Settings 
		{
			get { return settings; }
			set
			{
				if (Equals(value, settings))
				{
					return;
				}

				settings = value;
				OnPropertyChanged(() => Settings);
			}
		}

		private string pairedWithConsoleId;
		public string PairedWithConsoleId
		{
			get { return pairedWithConsoleId; }
			set
			{
				if (value == pairedWithConsoleId)
				{
					return;
				}

				pairedWithConsoleId = value;

				OnPropertyChanged(() => PairedWithConsoleId);
			}
		}
	}
}
