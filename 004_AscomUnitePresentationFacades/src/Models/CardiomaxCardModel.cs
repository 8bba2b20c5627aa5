/*
 * Holds a card's id, address, version text and version date for binding, with every setter
 * notifying only when the incoming value differs from the stored one. The Version setter also
 * normalizes the text before storing it: it trims the part after the last dot to three characters,
 * adds a leading v, and drops a trailing .0.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// CardiomaxCardModel. USED IN Unite DUAL.
    /// </summary>
    public class CardiomaxCardModel : NotificationModel
    {
        private int id;
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(() => Id);
                }
            }
        }

        private string address;
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                if (address != value)
                {
                    address = value;
                    OnPropertyChanged(() => Address);
                }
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
                // The check compares the raw input with the already normalized stored text, so
                // assigning 2.1.0 while v2.1 is stored still renormalizes and notifies.
                if (version != value)
                {
                    if (value != null)
                    {
                        var lastDotIndex = value.LastIndexOf(".", StringComparison.Ordinal);
                        if (lastDotIndex >= 0)
                        {
                            // Keeps at most three characters after the last dot, e.g. 1.23456
                            // becomes 1.234, while 1.2.345 stays as is.
                            version = value.Substring(lastDotIndex).Length > 4 ? value.Substring(0, lastDotIndex + 4) : value;
                        }
                        else
                        {
                            version = value;
                        }

                        if (!version.StartsWith("v"))
                        {
                            version = "v" + version;
                            if (lastDotIndex >= 0)
                            {
                                // Prepending v shifts every character one place right, so the dot
                                // position is moved to match.
                                lastDotIndex++;
                            }
                        }

                        // Drops a final .0 segment, e.g. 2.1.0 becomes v2.1 and v3.0 becomes v3.
                        if (lastDotIndex > 0 && version.Substring(lastDotIndex) == ".0")
                        {
                            version = version.Substring(0, lastDotIndex);
                        }
                    }
                    else
                    {
                        version = null;
                    }
                    OnPropertyChanged(() => Version);
                }
            }
        }

        private DateTime versionDate;
        public DateTime VersionDate
        {
            get
            {
                return versionDate;
            }
            set
            {
                if (versionDate != value)
                {
                    versionDate = value;
                    OnPropertyChanged(() => VersionDate);
                }
            }
        }
    }
}
