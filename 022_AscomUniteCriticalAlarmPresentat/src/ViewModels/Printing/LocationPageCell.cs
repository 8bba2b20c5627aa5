/*
 * Builds the location column's cell for a printed page: a vertical stack with an optional
 * kind-specific icon above the location name, broken into lines. The lines are made greedily,
 * measuring the TextBlock after each added character, and a hyphen is added where a line breaks
 * inside a word.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common.Icons;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Printing
{
    public class LocationPageCell
    {
        public string LocationName { get; set; }
        public LocationKindModel LocationKind { get; set; }
        public UIElement GetElement()
        {
            var grid = new Grid { Margin = new Thickness(2) };
            var wp = new StackPanel();
            // Only Bed, Toilet, Building (drawn with the room icon) and Corridor get a 16-unit
            // icon. Any other kind shows just the text.
            if (LocationKind == LocationKindModel.Bed)
            {
                var bedIcon = new Viewbox { Height = 16, Stretch = Stretch.Uniform, Margin = new Thickness(5) };
                bedIcon.Child = new BedIcon();
                wp.Children.Add(bedIcon);
            }
            else if (LocationKind == LocationKindModel.Toilet)
            {
                var toiletIcon = new Viewbox() { Height = 16, Stretch = Stretch.Uniform, Child = new ToiletIcon(), HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(5) };
                wp.Children.Add(toiletIcon);
            }
            else if (LocationKind == LocationKindModel.Building)
            {
                var roomIcon = new Viewbox() { Height = 16, Stretch = Stretch.Uniform, Child = new RoomIcon(), HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(5) };
                wp.Children.Add(roomIcon);
            }
            else if (LocationKind == LocationKindModel.Corridor)
            {
                var corridorIcon = new Viewbox() { Height = 16, Stretch = Stretch.Uniform, Child = new CorridorIcon(), HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(5) };
                wp.Children.Add(corridorIcon);
            }
            // A null name gives an empty list, so no text lines are added.
            var textList = LocationName != null ? LocationName.ToCharArray().ToList() : new List<char>();

            while (textList.Count > 0)
            {
                var str = new StringBuilder();
                // Each line starts with up to 11 characters before any measuring, so a line is
                // never shorter than that unless the name runs out.
                foreach (var c in textList.Take(11))
                {
                    str.Append(c);
                }
                textList = textList.Skip(11).ToList();
                var textBlock = new TextBlock
                {
                    FontSize = 12,
                    FontFamily = PrintConstants.DefaultFontFamily,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Text = str.ToString()
                };
                textBlock.InvalidateMeasure();
                // Measuring with infinite space gives the text's natural one-line width. The
                // measure is invalidated first so the changed text is measured again.
                textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                var textWidth = textBlock.DesiredSize.Width;
                // Characters are added one at a time while the width stays below 120. The
                // character that reaches 120 stays on the line, so a line can end a little wider
                // than 120.
                while (textWidth < 120 && textList.Count > 0)
                {
                    textBlock.Text += textList.First();
                    textBlock.InvalidateMeasure();
                    textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    textWidth = textBlock.DesiredSize.Width;
                    textList.RemoveAt(0);
                }

                var resultingTextBlockText = textBlock.Text;
                // A hyphen is added only when the break falls between two ordinary characters. For
                // example, with "Car" on this line and "e..." remaining, the line becomes "Car-".
                // If the next character is a space, no hyphen is added, and the next line starts
                // with that space.
                if (!resultingTextBlockText.EndsWith(" ") && !resultingTextBlockText.EndsWith("-") && textList.Any() && textList.FirstOrDefault() != ' ' && textList.FirstOrDefault() != '-')
                {
                    textBlock.Text += "-";
                }
                wp.Children.Add(textBlock);

            }
            grid.Children.Add(wp);
            return grid;
        }
    }
}
