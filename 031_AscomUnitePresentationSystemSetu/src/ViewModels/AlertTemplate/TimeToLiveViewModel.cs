/*
 * Wraps a time-to-live duration as a choice item. It shows the duration as localized minutes, with
 * zero meaning forever, and exposes the duration in seconds. Equality is by duration.
 */
using System;
using System.Reflection;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public static class TimeToLiveExtensions
    {
        /// <summary>
        /// Lets a stored TimeSpan be turned into an item that is equal to the matching factory
        /// option.
        /// </summary>
        public static TimeToLiveViewModel ToTimeToLive(this TimeSpan duration)
        {
            return new TimeToLiveViewModel(duration);
        }
    }

    public class TimeToLiveViewModel : ChoiceBaseViewModel
    {
        private readonly TimeSpan timeToLive;
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        public TimeToLiveViewModel(TimeSpan timeToLive)
        {
            this.timeToLive = timeToLive;
        }

        private TimeSpan TimeToLive => timeToLive;

        public override string Text
        {
            get
            {
                // TotalMinutes is truncated toward zero: 150 seconds gives 2 and the plural
                // format.
                var minutes = (int)TimeToLive.TotalMinutes;
                string formatString;
                switch (minutes)
                {
                    case 0:
                        formatString = resourceManager.GetStringSafe("AlertTemplate_Forever");
                        break;
                    case 1:
                        formatString = resourceManager.GetStringSafe("AlertTemplate_MinuteSingularFormatString");
                        break;
                    default:
                        formatString = resourceManager.GetStringSafe("AlertTemplate_MinutePluralFormatString");
                        break;
                }
                // Minutes is passed to every format string, including the forever text.
                return string.Format(formatString, minutes);
            }
        }

        /// <summary>
        /// Only an exact zero duration counts as forever.
        /// </summary>
        public bool IsForever => TimeToLive == TimeSpan.FromSeconds(0);

        /// <summary>
        /// Truncated whole seconds, so ten minutes gives 600.
        /// </summary>
        public virtual int InSeconds
        {
            get
            {
                return (int)TimeToLive.TotalSeconds;
            }
        }

        /// <summary>
        /// Compares the underlying TimeSpan values, so two items with the same duration are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var c = obj as TimeToLiveViewModel;
            return c != null && TimeToLive == c.TimeToLive;
        }

        public override int GetHashCode()
        {
            return TimeToLive.GetHashCode();
        }
    }
}
