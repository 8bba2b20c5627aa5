/*
 * Lays out a unit's event locations as a paginated print preview made of WPF Grid pages.
 * RenderPages gathers the locations and a team legend index from ExportAssignments and then calls
 * RenderPage repeatedly. Each page gets a unit header and a levels header, then takes location
 * rows from the front of a shared list, measuring as it goes until the next row would pass the
 * usable height. The team legend is added only after the locations are placed, and only if it
 * fits. The levels field is set in RenderPages and read by the grid-building and row-building
 * helpers, so it must be set before any page is laid out.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Printing;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels
{
    public class PrintPreviewWindowViewModel: BindableBase
    {
        /// <summary>
        /// This resource manager resolves the localized column headers, and PageUnitHeader also
        /// receives it for its own texts.
        /// </summary>
        private static readonly ResourceManager ResourceManagerInstance = 
            new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource",
                Assembly.GetExecutingAssembly());

        private readonly UnitGuiModel unit;
        /// <summary>
        /// The level count set by RenderPages. It sets the number of star columns, the header
        /// column span and the cells built in each row.
        /// </summary>
        private int levels;

        const int HorizontalMarginInPixels = 66;  //2 * 33 px
        const int VerticalMarginInPixels = 94;  //2 * 40 + 14 px

        private PrintPreviewWindowViewModel(UnitGuiModel unit)
        {
            this.unit = unit;
            Pages = new ObservableCollection<PageViewModel>();
            // Pages are laid out once at construction with a fixed size. Calling RenderPages again
            // lays them out for another size.
            RenderPages(700, 1056);
        }
        
        public ObservableCollection<PageViewModel> Pages { get; private set; }

        /// <summary>
        /// The constructor is private, so this factory is the only way to build a preview.
        /// Rendering happens at once.
        /// </summary>
        public static PrintPreviewWindowViewModel RenderUnit(UnitGuiModel unit)
        {
            return new PrintPreviewWindowViewModel(unit);
        }
        /// <summary>
        /// This builds a new model from the same unit with fresh page visuals at the default size.
        /// A size passed later to RenderPages is not carried over.
        /// </summary>
        public PrintPreviewWindowViewModel Clone()
        {
            return RenderUnit(unit);
        }
        /// <summary>
        /// Give the parent grid element, zero based row and column, and the page cell element builds a bordered element, adds it to the children of the element and then adds it to the given row/column
        /// </summary>
        /// <param name="pageGrid"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="child"></param>
        private static void AddBorderedElement(System.Windows.Controls.Grid pageGrid, int row, int column, bool isRoom, UIElement child)
        {
            var borderedElement = new System.Windows.Controls.Border
            {
                BorderBrush = new SolidColorBrush { Color = Colors.Black },
                BorderThickness = new Thickness(1),
                Margin = new Thickness(column > 0 ? -1 : 0, -1, 0, 0),
                Padding = new Thickness(2, 0, 2, 0),
                Background = new SolidColorBrush { Color = isRoom ? Colors.LightGray : Colors.White },
                Child = child
            };
            borderedElement.SetValue(System.Windows.Controls.Grid.RowProperty, row);
            borderedElement.SetValue(System.Windows.Controls.Grid.ColumnProperty, column);
            pageGrid.Children.Add(borderedElement);
        }
        public void RenderPages(int width, int height)
        {
            // The collection is cleared and refilled, so a bound view sees the old pages removed
            // and the new ones added.
            Pages.Clear();
            var exportAssignments = new ExportAssignments(unit);
            var locationsWithAssignments = exportAssignments.LocationsFromUnit.ToList();
            var pageTeams = GetPageTeams(locationsWithAssignments);

            // This must be set before RenderPage runs, because the column count and per-row cells
            // read this field.
            levels = exportAssignments.NumberOfLevels;
            var pageCount = 1;
            // RenderPage removes each location it places. Pages keep coming until no locations
            // remain and the team index reports IsEmpty. pageCount starts at 1 and is printed in
            // each page's header.
            while (locationsWithAssignments.Any() || !pageTeams.IsEmpty)
            {
                var page = RenderPage(locationsWithAssignments, pageTeams, pageCount, levels, width, height);
                Pages.Add(page);
                pageCount++;
            }
        }

        private PageTeamsIndex GetPageTeams(List<EventLocation> locationsWithAssignments)
        {
            // Assignments are gathered from every event's alarm chain twice, once without
            // overrides and once with them, so both ordinary and standby assignees reach the
            // legend.
            var singleAssignments =
                locationsWithAssignments.SelectMany(eloc => eloc.Events)
                    .SelectMany(e => e.AlarmChain.GetAssignments(getOverrides: false));
            var standbyAssignments = locationsWithAssignments.SelectMany(eloc => eloc.Events)
                .SelectMany(e => e.AlarmChain.GetAssignments(getOverrides: true));
            // Null entries from either query are dropped before filtering by type.
            var allAssignments = singleAssignments.Concat(standbyAssignments).NotNull().ToList();

            // Group assignments are expanded into their member assignments, and duplicates are
            // removed using each type's equality.
            var groupAssignments = allAssignments.OfType<GroupAssignmentModel>()
                .SelectMany(group => group.ExpandedAssignments)
                .Distinct()
                .ToList();

            var teams = allAssignments.OfType<TeamGuiModel>()
                .Distinct()
                .ToList();

            // Only expanded group members and teams go into the legend index. Other assignment
            // types are left out.
            return PageTeamsIndex.Create(groupAssignments, teams);
        }

        private PageViewModel RenderPage(List<EventLocation> locationsWithAssignments, PageTeamsIndex pageTeams, int pageNumber, int maxLevels, int width, int height)
        {
            // The grid is built with the levels field, while the header uses maxLevels.
            // RenderPages passes the same value to both.
            var pageGrid = BuildPageGridElementWithColumns(levels, width);
            AddUnitHeader(pageGrid, pageNumber);
            if (locationsWithAssignments.Any())
            {
                // A page that only holds legend content, after all locations are placed, has no
                // levels header.
                AddLevelsHeader(pageGrid, maxLevels);
            }
            var currentPageHeight = Measure(pageGrid, width, height).Height;
            // New rows are placed at the index equal to the current row count, which here is the
            // first index after the headers.
            var currentRow = pageGrid.RowDefinitions.Count;
            // For example, a height of 1056 leaves 1056 - 94 = 962 usable units for header, rows
            // and legend.
            var maximumPageHeight = height - VerticalMarginInPixels;
            while (currentPageHeight < maximumPageHeight && locationsWithAssignments.Any())
            {
                var nextLocation = locationsWithAssignments[0];
                // The candidate row is measured alone in a scratch grid. That grid starts with no
                // rows, so AddRow always adds the 8-unit spacer, and the measured height includes
                // it.
                var heightOfNextLocationRow = Measure(TryBuildRow(nextLocation, currentRow, width), width, height).Height;
                // A location that fits stays in the list until it is placed, so a row that does
                // not fit starts the next page instead of being dropped; a row that is first on
                // its page is placed even when it is taller than the page.
                if (currentPageHeight + heightOfNextLocationRow < maximumPageHeight || pageGrid.RowDefinitions.Count <= 2)
                {
                    AddRow(pageGrid, nextLocation, currentRow);
                    currentPageHeight = Measure(pageGrid, width, height).Height;
                    currentRow = pageGrid.RowDefinitions.Count;
                    locationsWithAssignments.RemoveAt(0);
                }
                else
                {
                    //adding more list items would overflow the page
                    return new PageViewModel { PageVisual = pageGrid };
                }
            }
            currentPageHeight += 10;//text measurements are inaccurate, add a margin
            // The legend is reached only once the loop has run out of locations. A page that ends
            // on overflow returns above without one. The legend gets whatever height is left after
            // the margin.
            if (currentPageHeight < maximumPageHeight && pageTeams.IsEmpty == false && pageTeams.CanFitOnHeight(maximumPageHeight - currentPageHeight))
            {
                var legendElement = pageTeams.GetElement(maximumPageHeight - currentPageHeight);
                legendElement.SetValue(System.Windows.Controls.Grid.RowProperty, currentRow);
                // The legend spans the first four columns and sits in a new auto-sized row after
                // the last location row.
                legendElement.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 4);
                pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                pageGrid.Children.Add(legendElement);
            }


            return new PageViewModel { PageVisual = pageGrid };
        }

        private void AddUnitHeader(System.Windows.Controls.Grid pageGrid, int pageNumber)
        {
            // The header is placed in row 0 because no rows exist yet. Its span of levels + 1
            // covers the location column plus every level column.
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // The header is built with the current session user's claims identity and this page's
            // number.
            var unitHeader = new PageUnitHeader(unit, ResourceManagerInstance, ClaimsIdentitySessionManager.Current.User.ClaimsIdentity, pageNumber);
            var unitHeaderElement = unitHeader.GetElement();
            unitHeaderElement.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, levels + 1);
            pageGrid.Children.Add(unitHeaderElement);
        }

        private void AddEmptyRow(System.Windows.Controls.Grid pageGrid, double height)
        {
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
        }

        private void AddLevelsHeader(System.Windows.Controls.Grid pageGrid, int maxLevels)
        {
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // This row follows the unit header, so on a fresh page it is row 1. The grid then has
            // two rows, which the "<= 2" checks elsewhere treat as "no location placed yet".
            var levelsRow = pageGrid.RowDefinitions.Count - 1;
            var borderedLocationsElement = new Border
            {
                BorderBrush = new SolidColorBrush { Color = Colors.Black },
                BorderThickness = new Thickness(1),
                Child = new TextBlock
                {
                    Text = ResourceManagerInstance.GetString("Print_Preview_Column_Locations_Header"),
                    FontSize = 12,
                    FontFamily = PrintConstants.DefaultFontFamily,
                    FontWeight = FontWeights.Bold,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Margin = new Thickness(2, 2, 2, 2)
                }
            };
            borderedLocationsElement.SetValue(System.Windows.Controls.Grid.RowProperty, levelsRow);
            borderedLocationsElement.SetValue(System.Windows.Controls.Grid.ColumnProperty, 0);
            pageGrid.Children.Add(borderedLocationsElement);
            // Level columns are numbered from 1 because column 0 holds locations. Each header is
            // the localized prefix followed by the level number, so level 2 shows the prefix plus
            // "2".
            for (int i = 1; i <= maxLevels; i++)
            {
                var borderedLevelElement = new Border
                {
                    BorderBrush = new SolidColorBrush { Color = Colors.Black },
                    BorderThickness = new Thickness(1),
                    Margin = new Thickness(-1, 0, 0, 0),
                    Child = new TextBlock
                    {
                        Text = ResourceManagerInstance.GetString("Print_Preview_Column_EscalationLevel") + i,
                        FontFamily = PrintConstants.DefaultFontFamily,
                        FontWeight = FontWeights.Bold,
                        FontSize = 12,
                        HorizontalAlignment = HorizontalAlignment.Center
                    }
                };
                borderedLevelElement.SetValue(System.Windows.Controls.Grid.RowProperty, levelsRow);
                borderedLevelElement.SetValue(System.Windows.Controls.Grid.ColumnProperty, i);
                pageGrid.Children.Add(borderedLevelElement);
            }
        }

        /// <summary>
        /// This builds a throwaway grid with the same columns so the row can be measured without
        /// touching the real page.
        /// </summary>
        private UIElement TryBuildRow(EventLocation eventLocation, int row, int width)
        {
            var pageGrid = BuildPageGridElementWithColumns(levels, width);
            AddRow(pageGrid, eventLocation, row);
            return pageGrid;
        }

        private void AddRow(System.Windows.Controls.Grid pageGrid, EventLocation eventLocation, int row)
        {
            // Only a bed or toilet whose parent location is of kind Building counts as a child
            // row. Every other location is treated as a room and gets the gray background.
            var isRoom = !(eventLocation.Parent.Location.Kind == LocationKindModel.Building &&
                           (eventLocation.LocationKind == LocationKindModel.Bed || eventLocation.LocationKind == LocationKindModel.Toilet));

            // An 8-unit spacer goes above each room row and above the first row on a page. For
            // example, with only the two header rows, the spacer takes row 2 and the cells go into
            // row 3.
            if (isRoom || pageGrid.RowDefinitions.Count <= 2)
            {
                AddEmptyRow(pageGrid, 8);
                row++;
            }

            pageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            var locationCell = new LocationPageCell { LocationName = eventLocation.Location.Name, LocationKind = eventLocation.Location.Kind };
            var element = locationCell.GetElement();
            AddBorderedElement(pageGrid, row, 0, isRoom, element);
            // Each level column gets one cell, built by PageCell for this location and level
            // number.
            for (var level = 1; level <= levels; level++)
            {
                var child = PageCell.MakePageCell(eventLocation, level);
                AddBorderedElement(pageGrid, row, level, isRoom, child.GetElement());
            }
        }

        private Size Measure(UIElement element, int width, int height)
        {
            // Measuring against the page size minus the margins gives the height the content would
            // take inside the printable area. For example, 700 by 1056 becomes 634 by 962.
            element.Measure(new Size(width - HorizontalMarginInPixels, height - VerticalMarginInPixels));
            return element.DesiredSize;
        }

        private System.Windows.Controls.Grid BuildPageGridElementWithColumns(int maxLevels, int width)
        {
            // The grid's width is fixed to the printable width, so the star columns share a known
            // amount of space.
            var pageGrid = new System.Windows.Controls.Grid
            {
                Width = width - HorizontalMarginInPixels,
                Background = new SolidColorBrush { Color = Colors.White },
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Top
            };
            // Column 0 sizes to the widest location cell. Each level gets one star column, so the
            // levels split the rest of the width equally.
            pageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            for (var i = 0; i < maxLevels; i++)
            {
                pageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            return pageGrid;
        }
    }
}
