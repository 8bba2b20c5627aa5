/*
 * Holds one selectable entry of the alarm view selector: a tooltip, either a text or an image, an
 * optional event kind Guid and a state. It raises change notifications through Prism's
 * BindableBase so bound views refresh. Setting State also recomputes Opacity, dimming the entry to
 * half opacity while the state is Empty or the enum default.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
    public class AlarmSelectorEventType : BindableBase
    {
        private string text;
        private string tootip;
        private Uri image;
        private Guid? eventKindId;
        private AlarmTypeState state;

        public string Text
        {
            get => text;
            set
            {
                if (text != value)
                {
                    text = value;
                    this.OnPropertyChanged(() => Text);
                }
            }
        }

        public string Tooltip
        {
            get => tootip;
            set
            {
                if (tootip != value)
                {
                    tootip = value;
                    this.OnPropertyChanged(() => Tooltip);
                }
            }
        }

        public Uri Image
        {
            get => image;
            set
            {
                if (image != value)
                {
                    image = value;
                    this.OnPropertyChanged(() => Image);
                }
            }
        }

        public Guid? EventKindId
        {
            get => eventKindId;
            set
            {
                if (eventKindId != value)
                {
                    eventKindId = value;
                    this.OnPropertyChanged(() => EventKindId);
                }
            }
        }

        public AlarmTypeState State
        {
            get => state;
            set
            {
                if (state != value)
                {
                    state = value;
                    this.OnPropertyChanged(() => State);
                    // Runs only when State has actually changed. Example: moving from Empty to any
                    // other non-default state gives 1, and moving back to Empty gives 0.5.
                    this.Opacity = state == AlarmTypeState.Empty || state == default(AlarmTypeState) ? 0.5 : 1;
                }
            }
        }

        /// <summary>
        /// Starts at 0.5 to match the default State. Assigning the default State to a new instance
        /// is not a change, so it never reaches the recompute in the State setter.
        /// </summary>
        private double opacity = 0.5;
        public double Opacity
        {
            get => opacity;
            // Unlike the other setters, this one raises a notification on every assignment,
            // whether or not the value differs.
            set
            {
                opacity = value;
                this.OnPropertyChanged(() => Opacity);
            }
        }

        /// <summary>
        /// Builds an image-based entry. State stays at its default, so the entry starts at 0.5
        /// opacity.
        /// </summary>
        public static AlarmSelectorEventType Create(string tooltip, Guid? eventKindId, Uri image)
        {
            return new AlarmSelectorEventType { Tooltip = tooltip, EventKindId = eventKindId, Image = image };
        }

        /// <summary>
        /// Text-based counterpart of the overload above; Image stays null.
        /// </summary>
        public static AlarmSelectorEventType Create(string tooltip, Guid? eventKindId, string text)
        {
            return new AlarmSelectorEventType { Tooltip = tooltip, EventKindId = eventKindId, Text = text };
        }
    }
}
