using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
	/// <summary>
	///     The table holds all Device Types that are used as a reference for Fixed User and Device Address relations created in Misc. tab.
	///     Device Types are sets of traits related to different kinds of Device Address.
	///     Examples of Device Type are:
	///     Email, Email alias, Fax, FaxBox, Phone, Phone CTI etc.
	/// </summary>
	[Schema("Platform")]
	public class DeviceType : IDoNotAuditedEntity
	{
		/// <summary>
		/// Created once and exposed read-only so Services is never null for new instances.
		/// </summary>
		private readonly ICollection<ModuleService> services = new HashSet<ModuleService>();


		/// <summary>
		///     Empty constructor.
		///     Every time the constructor is run, the model will create a new and unique GUID for the Id of the model.
		/// </summary>
		public DeviceType()
		{
			// A new Guid is made on every construction, including when Entity Framework
			// materialises a row; the loaded key then overwrites it, so existing rows keep their
			// Id.
			Id = System.Guid.NewGuid();
		}


		/// <summary>
		///     https://msdn.microsoft.com/en-us/data/jj584199.aspx
		/// </summary>
		[Key]
		public System.Guid Id { get; set; }


		/// <summary>
		/// Concurrency token checked on update.
		/// </summary>
		[Timestamp]
		[ConcurrencyCheck]
		public byte[] Timestamp { get; set; }


		/// <summary>
		///     The name of the Device Type.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		///     A list of Services related to the Device Type in the database.
		/// </summary>
		public virtual ICollection<ModuleService> Services => services;


		/// <summary>
		///     The stored image for the Device Type that is used to display the device type in the user interface.
		/// </summary>
		public byte[] Image { get; set; }


		/// <summary>
		///     Boolean field that is used to apply the trait that
		///     indicates if the Device Address that belongs to the Device Type is Voice Capable.
		///     The Device Type earlier also had ToneCapable, but this is now a part of the VoiceCapablity.
		/// </summary>
		public bool VoiceCapable { get; set; }


		/// <summary>
		///     Boolean field that is used to apply the trait that
		///     indicates if the Device Address that belongs to the Device Type is Message Capable.
		/// </summary>
		public bool MessageCapable { get; set; }


		/// <summary>
		///     The ID that is configured to the Text Device module Presence in the Management Web Console.
		///     This ID is used to identify the functions that are to be executed by Desk Controls.
		///     The ID must be matched between the Text Device module Presence and the Device Type that the Device Address
		///     that is connected to the users telephony device.
		///     The ID could for example be ACS_FULL_FUNCTION, which is in the Load Balancing video section.
		/// </summary>
		public string MessagingCapability { get; set; }


		/// <summary>
		///     Boolean field that is used to apply the trait that
		///     indicates if the Device Address that belongs to the Device Type is Alarm Capable.
		/// </summary>
		public bool AlarmCapable { get; set; }


		/// <summary>
		///     Boolean field that is used to apply the trait that
		///     indicates if the Device Address that belongs to the Device Type is Shared.
		/// </summary>
		public bool SharedCapable { get; set; }


		/// <summary>
		/// Free-form string; its format is defined by the code that reads it.
		/// </summary>
		public string ShareCapabilities { get; set; }


		/// <summary>
		///     A regex that sets the format for incoming calls.
		/// </summary>
		public string InputNumberFormat { get; set; }


		/// <summary>
		///     A regex that sets the format for outgoing calls.
		/// </summary>
		public string SubaddressFormat { get; set; }


		/// <summary>
		/// Format string for the user call id, stored as text; it is not validated here.
		/// </summary>
		public string UserCallIdFormat { get; set; }


		/// <summary>
		/// Format string for the device call id, stored as text and not validated here.
		/// </summary>
		public string DeviceCallIdFormat { get; set; }


		/// <summary>
		///     A field that indicates if there is a Text Device element to open when double clicked from the Work Place list in a
		///     telephony workstation
		///     The value is set in the Unite configuration and can have the following values:
		///     Show - Always opens the Text Device element.
		///     Available - Opens the Text Device element if it is open.
		///     Hide - Opens the Text Device element only in message only workstations and if it is open.
		///     Restrict - Always opens Desk Control element(s).
		/// </summary>
		public string UserEdit { get; set; }
	}
}
