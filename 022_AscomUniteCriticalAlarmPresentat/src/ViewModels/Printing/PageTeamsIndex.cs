using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Printing
{
    /// <summary>
    /// Helper object for the "Teams Signed on this Shift" Page.
    /// </summary>
    public class PageTeamsIndex
    {
        /// <summary>
        /// Class to help easier render the list.
        /// </summary>
        private class RenderItem
        {
            public bool IsDynamicTeamMember { get; set; }

            public string Text { get; set; }

            public string Number { get; set; }

            public bool IsHeader { get; set; }

            public bool IsBlank { get; set; }

            public override string ToString()
            {
                return $"{(IsDynamicTeamMember ? "Dynamic" : "Normal")}: {Text}\t{Number}";
            }
        }

        /// <summary>
        /// Height of one row.
        /// </summary>
        private const double RowHeight = 20;

        /// <summary>
        /// The minimum number of space available on one page.
        /// </summary>
        private const int MinRows = 5;

        /// <summary>
        /// Resource manager instance.
        /// </summary>
        private static readonly ResourceManager ResourceManagerInstance = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// The items that will be rendered.
        /// </summary>
        private readonly List<RenderItem> renderItems = new List<RenderItem>();

        /// <summary>
        /// Determines if the page is empty.
        /// </summary>
        public bool IsEmpty => !renderItems.Any();

        /// <summary>
        ///  Creates the team index page. We normally put the index on page one, but if there's more than fits on one page, we have to break it up.
        /// </summary>
        /// <param name="dynamicTeamMembers">All team members that are signed up for the dynamic team.</param>
        /// <param name="teams">The teams along with the assigned workshifts.</param>
        /// <returns>A full index page.</returns>
        public static PageTeamsIndex Create(IEnumerable<WorkShiftAssignmentGuiModel> dynamicTeamMembers, IEnumerable<TeamGuiModel> teams)
        {
            var teamindex = new PageTeamsIndex();

            // Reuses the sequence if it is already a list so Any and the ordering below do not
            // enumerate it twice.
            var teamMembersList = dynamicTeamMembers as IList<WorkShiftAssignmentGuiModel> ?? dynamicTeamMembers.ToList();
            // The dynamic team header is added only when there is at least one dynamic member; the
            // members themselves are added below either way, which for an empty list adds nothing.
            if (teamMembersList.Any())
            {
                teamindex.renderItems.Add(new RenderItem
                {
                    IsHeader = true,
                    Text = ResourceManagerInstance.GetString("Print_Preview_DynamicTeam_Header")
                });
            }

            teamindex.renderItems.AddRange(teamMembersList
                .OrderBy(ws => ws.DeviceAddress?.User.CallId ?? ws.User.Id.ToVirtualCallId()) // This has not really been thought through, but since this always worked before, this still works
                .Select(ws => new RenderItem
                {
                    IsDynamicTeamMember = true,
                    Text = ws.IsDeviceOnlyAssignment ? string.Empty : $"{ws.User.FirstName} {ws.User.LastName}",
                    Number = ws.DeviceAddress?.User.CallId
                }));

            foreach (var team in teams)
            {
                // Every team, including the first, is preceded by a blank row that separates it
                // from the section above.
                teamindex.renderItems.Add(new RenderItem { IsBlank = true });

                teamindex.renderItems.Add(new RenderItem
                {
                    IsHeader = true,
                    Text = team.Team.Name
                });

                teamindex.renderItems.AddRange(team.WorkShiftAssignments
                    .OrderBy(ws => ws.DeviceAddress?.User.CallId ?? ws.User.Id.ToVirtualCallId()) // This has not really been thought through, but since this always worked before, this still works
                    .Select(ws => new RenderItem
                    {
                        Text = ws.IsDeviceOnlyAssignment ? string.Empty : $"{ws.User.FirstName} {ws.User.LastName}",
                        Number = ws.DeviceAddress?.User.CallId
                    }));
            }

            return teamindex;
        }

        /// <summary>
        /// Gets a UIElement representation of the content.
        /// </summary>
        /// <param name="height">The height of the UIElement.</param>
        /// <returns>A partial table of content page.</returns>
        public UIElement GetElement(double height)
        {
            // Converts the available height to whole rows; for a height of 130 with RowHeight 20
            // this gives 6 rows.
            var rows = CalculateRows((int)height);
            // Removes up to three columns' worth of items from renderItems, so each call consumes
            // items and the next page continues where this one stopped.
            var toBeRendered = GetItemsForRows(rows);

            // The outer grid alternates content columns (0, 2, 4) with fixed 40-wide spacers (1,
            // 3).
            var grid = new Grid { Height = height, HorizontalAlignment = HorizontalAlignment.Stretch, Margin = new Thickness(0, 10, 0, 0) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            var currCol = 0;
            // currCol steps 0, 2, 4 and stops at 6, so at most three columns are filled; this
            // matches the rows * 3 taken in GetItemsForRows.
            while (currCol < MinRows && toBeRendered.Any())
            {
                var rendered = toBeRendered.Take(rows).ToArray();
                RenderGridColumnElement(grid, currCol, rendered);
                // Count() of the array is its length, so exactly the rendered items are removed.
                toBeRendered.RemoveRange(0, rendered.Count());

                currCol += 2;
            }

            return grid;
        }

        /// <summary>
        /// Determines if the page can fit the items if placed at the height.
        /// </summary>
        /// <param name="height">The height of the page.</param>
        /// <returns>True if it can fit, otherwise false.</returns>
        public bool CanFitOnHeight(double height)
        {
            // Independent of the item count; only the height decides. 100 is five rows of
            // RowHeight 20.
            return height >= 100;
        }

        private void RenderGridColumnElement(Grid grid, int col, IEnumerable<RenderItem> itemsForColumn)
        {
            var tocGrid = new Grid
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Top
            };

            tocGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            tocGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var currRow = 0;
            foreach (var renderItem in itemsForColumn)
            {
                // Every item, including blanks, takes one fixed-height row, so the rows computed
                // from the page height fit exactly.
                tocGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(RowHeight) });

                if (!renderItem.IsBlank)
                {
                    if (renderItem.IsHeader)
                    {
                        AddHeaderElement(renderItem, currRow, tocGrid);
                    }
                    else if (renderItem.IsDynamicTeamMember)
                    {
                        AddDynamicTeamMemberElement(renderItem, currRow, tocGrid);
                    }
                    else
                    {
                        AddNormalTeamMemberElement(renderItem, currRow, tocGrid);
                    }
                }

                currRow++;
            }

            tocGrid.SetValue(Grid.ColumnProperty, col);
            grid.Children.Add(tocGrid);
        }

        private void AddNormalTeamMemberElement(RenderItem renderItem, int row, Grid element)
        {
            var tocName = new TextBlock
            {
                Text = renderItem.Text,
                FontFamily = PrintConstants.DefaultFontFamily,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(7, 2, 2, 2)
            };
            tocName.SetValue(Grid.RowProperty, row);
            // The number stays in column 0, the auto-width column, so names line up after the
            // widest number.
            tocName.SetValue(Grid.ColumnProperty, 1);

            var tocPage = new TextBlock
            {
                Text = renderItem.Number,
                FontFamily = PrintConstants.DefaultFontFamily,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(2)
            };
            tocPage.SetValue(Grid.RowProperty, row);

            element.Children.Add(tocName);
            element.Children.Add(tocPage);
        }

        private void AddDynamicTeamMemberElement(RenderItem renderItem, int row, Grid element)
        {
            var tocName = new TextBlock
            {
                Text = renderItem.Text,
                FontFamily = PrintConstants.DefaultFontFamily,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(7, 2, 2, 2)
            };
            tocName.SetValue(Grid.RowProperty, row);
            tocName.SetValue(Grid.ColumnProperty, 1);

            var tocPage = new TextBlock
            {
                Text = renderItem.Number,
                FontFamily = PrintConstants.DefaultFontFamily,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(2)
            };
            tocPage.SetValue(Grid.RowProperty, row);

            element.Children.Add(tocName);
            element.Children.Add(tocPage);
        }

        private void AddHeaderElement(RenderItem renderItem, int row, Grid element)
        {
            var header = new TextBlock
            {
                Text = renderItem.Text,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center,
                FontFamily = PrintConstants.DefaultFontFamily,
                FontWeight = FontWeights.Bold,
                Margin = new Thickness(2)
            };
            header.SetValue(Grid.RowProperty, row);
            // Headers span both the number and the name column.
            header.SetValue(Grid.ColumnSpanProperty, 2);

            element.Children.Add(header);
        }

        private int CalculateRows(int height)
        {
            // Integer division because we only want full rows
            return height / (int)RowHeight;
        }

        private List<RenderItem> GetItemsForRows(int rows)
        {
            // Take returns fewer items on the last page, and RemoveRange uses the actual count, so
            // it never removes past the end.
            var entries = renderItems.Take(rows * 3).ToList();
            renderItems.RemoveRange(0, entries.Count);
            return entries;
        }
    }
}
