using System;

namespace Ascom.Unite.Presentation.DataCache
{
    /// <summary>
    /// What the caches and accessors need from their root: the current site, its change
    /// notification and the data access report.
    /// </summary>
    public interface ICacheFacade
    {
        event EventHandler<string> PropertyChanged;

        Facades.Models.SiteModel CurrentSite { get; }

        void InvokeDataAccessUpdated(object sender, DataAccessEventArgs args);
    }
}
