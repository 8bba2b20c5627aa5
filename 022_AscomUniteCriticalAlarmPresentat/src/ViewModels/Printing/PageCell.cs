using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Printing
{
    /// <summary>
    ///     This class represents one of the table cells that will be displayed in the print view.
    ///     It gets a graphic representation of itself with the GetElement function to be printed
    ///     or shown in the preview.
    /// </summary>
    public class PageCell
    {
        private PageCell(ExportableEventAssignment mainAssignment, IEnumerable<ExportableEventAssignment> overrides)
        {
            MainAssignment = mainAssignment;
            Overrides = new List<ExportableEventAssignment>(overrides);
        }

        /// <summary>
        ///     The main event kind assignment, for example 'Sounding' with the call id 447.
        /// </summary>
        public ExportableEventAssignment MainAssignment { get; private set; }

        /// <summary>
        ///     The event kind assignments that override the main assignment, i.e. instead of just
        ///     one, the two ids 447 and 448 for two different devices.
        /// </summary>
        public List<ExportableEventAssignment> Overrides { get; private set; }

        /// <summary>
        ///     Returns a graphic representation of the page cell.
        /// </summary>
        /// <returns>The visual representation of this cell.</returns>
        public UIElement GetElement()
        {
            // Row 0 is always created, even without a main assignment, so override rows start at
            // index 1 and an empty cell keeps one auto-sized row.
            var grid = new Grid();
            var rowIdx = 0;

            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            // If there is content to display add it
            if (MainAssignment != null)
            {
                var mainAssignmentGrid = new Grid();
                mainAssignmentGrid.SetValue(Grid.RowProperty, rowIdx);

                mainAssignmentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                mainAssignmentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                var nameBlock = new TextBlock
                {
                    Text = MainAssignment.Name,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                    FontFamily = PrintConstants.DefaultFontFamily,
                    FontWeight = FontWeights.Bold,
                    Margin = new Thickness(2),
                    TextWrapping = TextWrapping.Wrap
                };
                nameBlock.SetValue(Grid.ColumnProperty, 0);
                mainAssignmentGrid.Children.Add(nameBlock);

                // The event kind id as a text block in the second column.
                var eventKindIdBlock = new TextBlock
                {
                    Text = MainAssignment.CallId,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Top,
                    FontFamily = PrintConstants.DefaultFontFamily,
                    FontWeight = FontWeights.Bold,
                    Margin = new Thickness(2)
                };
                eventKindIdBlock.SetValue(Grid.ColumnProperty, 1);
                mainAssignmentGrid.Children.Add(eventKindIdBlock);

                grid.Children.Add(mainAssignmentGrid);
            }

            // Advanced whether or not a main assignment was shown, so overrides never overlap row
            // 0.
            rowIdx++;

            // Add all overrides, if any exist
            if (Overrides.Any())
            {
                for (var i = 0; i < Overrides.Count; i++)
                {
                    var eventAssignment = Overrides[i];
                    // One auto-height row per override; with three overrides the grid ends up with
                    // four rows (0 to 3).
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    // Create an inner grid with three columns: Icon, Name, Id
                    var innerGrid = new Grid();
                    innerGrid.SetValue(Grid.RowProperty, rowIdx);

                    // Icon column sized to the 16-wide image, the name takes the remaining width,
                    // and the call id is sized to its text.
                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    innerGrid.SetValue(Grid.RowProperty, rowIdx);

                    var image = new Image
                    {
                        Source = EventKindImageUri.GetImage(eventAssignment.EventKindGuid, eventAssignment.EventKindIconRef),
                        Width = 16,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top,
                        Margin = new Thickness(2, 0, 2, 0)
                    };
                    image.SetValue(Grid.ColumnProperty, 0);

                    innerGrid.Children.Add(image);

                    // The event kind name as a text block in the middle column of the inner grid.
                    var contentBlock = new TextBlock
                    {
                        Text = eventAssignment.Name,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top,
                        FontFamily = PrintConstants.DefaultFontFamily,
                        FontStyle = FontStyles.Italic,
                        Margin = new Thickness(20, 2, 2, 2),
                        TextWrapping = TextWrapping.Wrap
                    };
                    contentBlock.SetValue(Grid.ColumnProperty, 1);
                    innerGrid.Children.Add(contentBlock);

                    // The event kind id as a text block in the third column.
                    var eventKindIdBlock = new TextBlock
                    {
                        Text = eventAssignment.CallId,
                        HorizontalAlignment = HorizontalAlignment.Right,
                        VerticalAlignment = VerticalAlignment.Top,
                        FontFamily = PrintConstants.DefaultFontFamily,
                        FontStyle = FontStyles.Italic,
                        Margin = new Thickness(2)
                    };
                    eventKindIdBlock.SetValue(Grid.ColumnProperty, 2);
                    innerGrid.Children.Add(eventKindIdBlock);

                    grid.Children.Add(innerGrid);

                    rowIdx++;
                }
            }

            return grid;
        }

        /// <summary>
        ///     Makes a Page cell for printing or the page view.
        /// </summary>
        /// <param name="location">The location we're printing for.</param>
        /// <param name="level">The escalation level.</param>
        /// <returns>A print cell that contains all reduced assignments for the specific level and location.</returns>
        public static PageCell MakePageCell(EventLocation location, int level)
        {
            var mainAssignments = ExportableEventAssignment.GetAssignments(location, level, null);
            var overrideAssignments = ExportableEventAssignment.GetOverrideAssignments(location, level);

            // Only the first merged main group is kept; further main groups with other event kind
            // guids are not shown. Overrides are copied into a list, so later changes to the
            // source do not reach the cell.
            return new PageCell(MergeAssignments(mainAssignments).FirstOrDefault(), MergeAssignments(overrideAssignments));
        }

        /// <summary>
        /// Groups assignments by event kind guid. A single entry is returned unchanged; several
        /// entries become one new assignment whose Name lists their call ids, for example "447,
        /// 448". The merged entry gets no CallId or icon reference, so its id column stays empty.
        /// </summary>
        private static IEnumerable<ExportableEventAssignment> MergeAssignments(IEnumerable<ExportableEventAssignment> eventAssignments)
        {
            return eventAssignments
                .GroupBy(assignment => assignment.EventKindGuid)
                .Select(group =>
                {
                    // Count() enumerates the group; groups are materialized by GroupBy, so this
                    // does not re-run the source query.
                    if (group.Count() == 1)
                    {
                        return group.First();
                    }
                    else
                    {
                        return new ExportableEventAssignment
                        {
                            EventKindGuid = group.First().EventKindGuid,
                            Name = string.Join(", ", group.Select(entry => entry.CallId)) // Merging occurs here, which is why we do not want to use a projection here (since it is used elsewhere)
                        };
                    }
                });
        }
    }
}
