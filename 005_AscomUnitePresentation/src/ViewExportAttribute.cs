namespace Ascom.Unite.Presentation
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Class ViewExport.
	/// Implements the <see cref="System.ComponentModel.Composition.ExportAttribute" />
	/// Implements the <see cref="IViewRegionRegistration" />
	/// </summary>
	/// <seealso cref="System.ComponentModel.Composition.ExportAttribute" />
	/// <seealso cref="IViewRegionRegistration" />
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	[MetadataAttribute]
	public sealed class ViewExportAttribute : ExportAttribute, IViewRegionRegistration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewExportAttribute" /> class.
		/// </summary>
		public ViewExportAttribute()
			: base(typeof(System.Windows.Controls.Control))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewExportAttribute" /> class.
		/// </summary>
		/// <param name="contractName">Name of the contract.</param>
		public ViewExportAttribute(string contractName)
			: base(contractName, typeof(System.Windows.Controls.Control))
		{
		}

		#region Implementation of IViewRegionRegistration

		/// <summary>
		/// Gets or sets the name of the region.
		/// </summary>
		/// <value>The name of the region.</value>
		public string RegionName { get; set; }

		#endregion
	}
}
