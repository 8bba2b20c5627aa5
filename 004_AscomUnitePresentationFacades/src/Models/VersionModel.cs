/*
 * Pairs an assembly name with its System.Version; each setter raises a change notification every
 * time, even for an unchanged value.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
	public class VersionModel: NotificationModel
	{

		string assemblyName;
		public string AssemblyName {
			get { return assemblyName; }
			set 
			{
				assemblyName = value;
				OnPropertyChanged(() => AssemblyName);
			}
		}

		Version version;
		public Version Version
		{
			get { return version; }
			set 
			{
				version = value;
				OnPropertyChanged(() => Version);
			}
		}



	}
}
