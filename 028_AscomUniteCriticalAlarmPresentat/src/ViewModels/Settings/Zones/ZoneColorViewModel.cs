/*
 * Defines a fixed set of nine zone colors as shared static instances. Each instance pairs a
 * ZoneColorEnum value with a brush and a display name. AllColors lists them in a fixed order, and
 * GetExisting maps a stored integer code back to one instance. The constructor is private, so no
 * other instances can be created.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.Zones;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public class ZoneColorViewModel
    {
        public static ZoneColorViewModel Red { get; } = new ZoneColorViewModel(ZoneColorEnum.Red, (Color)ColorConverter.ConvertFromString("#FC1006"), "Red");

        public static ZoneColorViewModel Green { get; } = new ZoneColorViewModel(ZoneColorEnum.Green, (Color)ColorConverter.ConvertFromString("#22B352"), "Green");

        public static ZoneColorViewModel Blue { get; } = new ZoneColorViewModel(ZoneColorEnum.Blue, (Color)ColorConverter.ConvertFromString("#224DB3"), "Blue");

        public static ZoneColorViewModel Yellow { get; } = new ZoneColorViewModel(ZoneColorEnum.Yellow, (Color)ColorConverter.ConvertFromString("#F9C803"), "Yellow");

        /// <summary>
        /// The property is named Pink, but its enum value and display name are Cerise.
        /// </summary>
        public static ZoneColorViewModel Pink { get; } = new ZoneColorViewModel(ZoneColorEnum.Cerise, (Color)ColorConverter.ConvertFromString("#DF3EBF"), "Cerise");

        public static ZoneColorViewModel Turquoise { get; } = new ZoneColorViewModel(ZoneColorEnum.Turquoise, (Color)ColorConverter.ConvertFromString("#08B1F9"), "Turquoise");

        public static ZoneColorViewModel Brown { get; } = new ZoneColorViewModel(ZoneColorEnum.Brown, (Color)ColorConverter.ConvertFromString("#9F631F"), "Brown");

        public static ZoneColorViewModel Purple { get; } = new ZoneColorViewModel(ZoneColorEnum.Purple, (Color)ColorConverter.ConvertFromString("#960EEF"), "Purple");

        public static ZoneColorViewModel Orange { get; } = new ZoneColorViewModel(ZoneColorEnum.Orange, (Color)ColorConverter.ConvertFromString("#FF9100"), "Orange");

        private ZoneColorViewModel(ZoneColorEnum colorEnum, Color color, string name)
        {
            this.Name = name;
            // Each brush is created once when the type initialises and is shared by every binding
            // that uses this color.
            this.ColorBrush = new SolidColorBrush(color);
            this.ZoneColorEnum = colorEnum;
        }

        /// <summary>
        /// A new collection is built on each access, always in this order.
        /// </summary>
        public static IEnumerable<ZoneColorViewModel> AllColors =>
        [
            ZoneColorViewModel.Red,
            ZoneColorViewModel.Green,
            ZoneColorViewModel.Blue,
            ZoneColorViewModel.Yellow,
            ZoneColorViewModel.Pink,
            ZoneColorViewModel.Turquoise,
            ZoneColorViewModel.Brown,
            ZoneColorViewModel.Purple,
            ZoneColorViewModel.Orange
        ];

        public SolidColorBrush ColorBrush { get; private set; }

        public ZoneColorEnum ZoneColorEnum { get; private set; }

        /// <summary>
        /// Settable even though instances are shared, so a change shows wherever this color is
        /// bound.
        /// </summary>
        public string Name { get; set; }

        public static ZoneColorViewModel GetExisting(int colorCode)
        {
            // Single throws InvalidOperationException when no color has the code or more than one
            // does.
            return AllColors.Single(x => (int)x.ZoneColorEnum == colorCode);
        }
    }
}
