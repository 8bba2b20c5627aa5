/*
 * Builds a comma-separated list of names that fits a fixed display width: each call measures the
 * text as a WPF TextBlock at font size 12 and either appends the name or, once it no longer fits,
 * appends an ellipsis.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Filters
{
    internal static class ListItemsFilter
    {
        public static bool FilterUnmappedItemsList(string name, ref string unmappedItems)
        {
            var hasAdded = false;

            // The measured width must not exceed 215. A null or empty list plus "A" is measured as
            // " A" and, if it fits, becomes just "A".
            if (GetTextWidth(unmappedItems + " " + name, 12) <= 215)
            {
                if (string.IsNullOrEmpty(unmappedItems))
                {
                    unmappedItems = name;
                }
                else
                {
                    unmappedItems += ", " + name;
                }
            }
            else
            {
                // Returns true only in this branch, after the ellipsis is added and the name is
                // dropped.
                unmappedItems += "...";
                hasAdded = true;
            }

            return hasAdded;
        }

        private static int GetTextWidth(string text, int fontSize)
        {
            // Creates a WPF element, so it must run on an STA thread; the width is rounded to a
            // whole number.
            var textBlock = new TextBlock { FontSize = fontSize, Text = text };
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            return Convert.ToInt32(textBlock.DesiredSize.Width);
        }
    }
}
