/*
 * Lays out the header of a printed page as a WPF element tree. It reuses the unit name, date,
 * shift text and user name that the base ExportHeader works out in its constructor, and adds a
 * page number. GetElement stacks the texts on the left and puts the page number on the right. The
 * time of print is read from the clock on every call, so two calls can show different times.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Security.Claims;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Printing
{
    /// <summary>
    ///     The header of a printed page, showing the unit, date, work shift, time of print
    ///     and the page number.
    /// </summary>
    public class PageUnitHeader : ExportHeader
    {
        public PageUnitHeader(UnitGuiModel unitGuiModel, ResourceManager resourceManager, ClaimsIdentity claimsIdentity, int pageNumber)
            : base(unitGuiModel, resourceManager, claimsIdentity)
        {
            // The base constructor has already filled the header texts by this point; the base
            // uses none of this page number.
            PageNumber = pageNumber;
        }

        /// <summary>
        ///     The page.
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        ///     Gets a visual representation of the header.
        /// </summary>
        /// <returns> The visual representation of this header. </returns>
        public UIElement GetElement()
        {
            // The grid has a single cell, so the left-aligned stack panel and the right-aligned
            // page number share it and are kept apart only by their horizontal alignment.
            var grid = new Grid { HorizontalAlignment = HorizontalAlignment.Stretch };

            // UnitName and other stuff
            var stackPanel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(10, 2, 10, 2) };

            var unitNameBlock = new TextBlock { Text = UnitName, FontSize = 14, FontFamily = PrintConstants.DefaultFontFamily, FontWeight = FontWeights.Bold };
            stackPanel.Children.Add(unitNameBlock);

            // This test skips the date line when the base left Date null, as it does for shifts
            // that are not dynamic.
            if (!Date.IsNullOrEmpty())
            {
                var dateBlock = new TextBlock { Text = Date, FontFamily = PrintConstants.DefaultFontFamily, FontSize = 14 };
                stackPanel.Children.Add(dateBlock);
            }

            var workShiftBlock = new TextBlock { Text = Workshift, FontFamily = PrintConstants.DefaultFontFamily, FontSize = 12 };
            stackPanel.Children.Add(workShiftBlock);

            // If the resource key is missing, GetString returns null, and string.Format turns the
            // null into an empty prefix.
            var timeOfPrintText = resourceManager.GetString("Print_Preview_PageHeader_TimeOfPrint");
            var name = new TextBlock
            {
                Text = string.Format(CultureInfo.CurrentCulture, "{0} {1:g} - {2}", timeOfPrintText, DateTime.Now, Name),
                FontFamily = PrintConstants.DefaultFontFamily,
                FontSize = 12
            };
            stackPanel.Children.Add(name);

            grid.Children.Add(stackPanel);

            var pageBlock = new TextBlock
            {
                Text = PageNumber.ToStringInvariant(),
                FontSize = 12,
                FontFamily = PrintConstants.DefaultFontFamily,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(10)
            };

            grid.Children.Add(pageBlock);

            // Each call builds a new tree, and a WPF element can have only one parent, so every
            // page that shows this header needs its own call.
            return grid;
        }
    }
}
