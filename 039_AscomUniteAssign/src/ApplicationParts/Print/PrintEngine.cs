/*
 * Builds WPF FlowDocuments for printing role assignments. There are two layouts: one per location
 * (FlowDocumentForLocations) and one per staff member (FlowDocumentForStaff). Both put an optional
 * unit-role list first, then fill Grids wrapped in BlockUIContainers. Each layout adds up the
 * heights it expects to place and starts a new grid block whenever the next content would pass the
 * printable page height. The location layout picks a table or a list depending on how many roles
 * the first location row has. The staff layout first regroups the location data into users, each
 * with their roles and locations, using the small nested User, Role and Location classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace Ascom.Unite.Assign.ApplicationParts.Print
{
    public static class PrintEngine
    {
        /// <summary>
        /// Returns a document with the unit roles first, followed by the per-location assignments.
        /// printedHeight carries the height used by the unit-role list into the location layout, so
        /// the first page break is computed after that list.
        /// </summary>
        public static FlowDocument FlowDocumentForLocations(ExportInformationModel printInfo, Size pageSize, Thickness margin, int headerHeight)
        {
            // ColumnWidth is the page width minus the side margins, and it is not flexible, so the
            // document flows in a single column as wide as the printable area.
            var flowDocument = new FlowDocument
            {
                FontFamily = new FontFamily("Tahoma"),
                IsOptimalParagraphEnabled = true,
                IsHyphenationEnabled = true,
                IsColumnWidthFlexible = false,
                ColumnWidth = pageSize.Width - margin.Left - margin.Right,
                PagePadding = new Thickness(0)
            };

            double printedHeight = 0;
            // Height left for content on each page. For example, a 1056-high page with top and
            // bottom margins of 48 and a header of 50 leaves 910.
            double printableHeight = pageSize.Height - margin.Top - margin.Bottom - headerHeight;
            double printableWidth = pageSize.Width - margin.Left - margin.Right;

            //--- Unit Role list ---
            if (printInfo.UnitAssignments.Any())
            {
                // Three auto-sized columns hold the role name, the display name and the call ID.
                var grid = new Grid { HorizontalAlignment = HorizontalAlignment.Left };

                var c1 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
                var c2 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
                var c3 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };

                grid.ColumnDefinitions.Add(c1);
                grid.ColumnDefinitions.Add(c2);
                grid.ColumnDefinitions.Add(c3);

                // A fixed row height of 24 lets printedHeight grow by a known amount per row
                // without measuring the grid.
                var rowHeight = new GridLength(24);

                foreach (var roleAssignment in printInfo.UnitAssignments)
                {
                    var r = new RowDefinition { Height = rowHeight };
                    grid.RowDefinitions.Add(r);

                    var roleNameBlock = new TextBlock { Margin = new Thickness(0, 0, 10, 0), Text = roleAssignment.Role.Name + ":" };

                    Grid.SetColumn(roleNameBlock, 0);
                    // r has just been appended, so IndexOf returns the last row index.
                    Grid.SetRow(roleNameBlock, grid.RowDefinitions.IndexOf(r));
                    grid.Children.Add(roleNameBlock);

                    if (roleAssignment.IsAssigned)
                    {
                        // The display name is left out when it equals the call ID, so the same
                        // value is not printed twice.
                        if (roleAssignment.Assigned.DisplayName != roleAssignment.Assigned.CallId)
                        {
                            var displayNameBlock = new TextBlock { Margin = new Thickness(10, 0, 10, 0), Text = roleAssignment.Assigned.DisplayName };
                            Grid.SetColumn(displayNameBlock, 1);
                            Grid.SetRow(displayNameBlock, grid.RowDefinitions.IndexOf(r));
                            grid.Children.Add(displayNameBlock);
                        }

                        var callIdBlock = new TextBlock { Margin = new Thickness(10, 0, 10, 0), Text = roleAssignment.Assigned.CallId };
                        Grid.SetColumn(callIdBlock, 2);
                        Grid.SetRow(callIdBlock, grid.RowDefinitions.IndexOf(r));
                        grid.Children.Add(callIdBlock);
                    }

                    // Each unit role adds exactly 24 to the running height, assigned or not.
                    printedHeight += r.Height.Value;
                }

                var uBlock = new BlockUIContainer(grid);

                flowDocument.Blocks.Add(uBlock);
            }

            //--- Location/Role list ---
            if (printInfo.LocationAssignments.Count <= 0)
            {
                // With no location rows, the document holds at most the unit-role list.
                return flowDocument;
            }

            //Well, yes. We choose the second option also for 4 roles, because with 4 separate columns and lots of roles
            //the usable page space would decrease by a lot. Perhaps some day we'll find a better solution.
            if (printInfo.LocationAssignments.First().Roles.Count > 3)
            {
                // For example, 4 roles per location takes this list layout, while 3 roles gives a
                // table with 4 columns (location plus 3 roles).
                CreateDocumentWithMoreThanThreeRoles(printInfo, flowDocument, printableHeight, printedHeight);
            }
            else
            {
                CreateDocumentThreeOrLessRoles(printInfo, flowDocument, printableWidth, printableHeight, printedHeight);
            }


            return flowDocument;
        }

        /// <summary>
        /// Lays the location rows out as a bordered table, with one column per role. Each
        /// page-sized chunk becomes a Border holding a fresh header grid, and the chunk is
        /// committed as its own block. The header grid's role count is taken from the first
        /// location row, so every row must have that many roles in the same order.
        /// </summary>
        private static void CreateDocumentThreeOrLessRoles(ExportInformationModel printInfo, FlowDocument flowDocument, double printableWidth, double printableHeight, double printedHeight)
        {
            // border and block are always replaced as a pair: block wraps border, and the grid is
            // set as the border's child only when the chunk is committed.
            var border = new Border { BorderBrush = new SolidColorBrush(Colors.Black), BorderThickness = new Thickness(0.5), HorizontalAlignment = HorizontalAlignment.Stretch, };
            var grid = CreateGridForAssignmentsPerLocation(printInfo, flowDocument);
            Block block = new BlockUIContainer(border);

            // Starts empty so the first row always prints its location name.
            var lastLocationName = string.Empty;
            foreach (LocationWithRolesModel rowModel in printInfo.LocationAssignments)
            {
                var stackPanel = new StackPanel();
                stackPanel.Children.Add(grid);

                // The width matches the page's printable width and the height is unbounded, so
                // DesiredSize.Height is the full height of the rows added so far.
                grid.Measure(new Size(printableWidth, double.PositiveInfinity));
                var height = grid.DesiredSize.Height;

                // The grid is detached again because it is later set as border.Child, and a WPF
                // element can have only one parent.
                stackPanel.Children.RemoveAt(0);
                //Small reserve. when it was precisely calculated it was still shown wrongly in the print dialog preview. 
                if (height + printedHeight + 40 > printableHeight)
                {
                    // The rows gathered so far are committed before the current row is added, so
                    // the current row opens the next chunk.
                    border.Child = grid;
                    flowDocument.Blocks.Add(block);

                    border = new Border { BorderBrush = new SolidColorBrush(Colors.Black), BorderThickness = new Thickness(0.5), HorizontalAlignment = HorizontalAlignment.Stretch };
                    block = new BlockUIContainer(border);

                    grid = CreateGridForAssignmentsPerLocation(printInfo, flowDocument);
                    // After a break, the unit-role list no longer counts; the new grid's measured
                    // height alone tracks the page.
                    printedHeight = 0;
                }

                // The row takes no explicit height, so its size comes from the wrapped text in its
                // cells.
                var r = new RowDefinition();
                grid.RowDefinitions.Add(r);

                //Location names are only shown once if several rows belong to the same location.
                //Additional rows are indented for a better orientation.
                if (rowModel.Location.Name != lastLocationName)
                {
                    var locationNameBlock = new TextBlock
                    {
                        FontSize = flowDocument.FontSize,
                        FontFamily = flowDocument.FontFamily,
                        Margin = new Thickness(5 + rowModel.TreeLevel * 10, 5, 5, 5),
                        Text = rowModel.Location.Name,
                    };

                    Grid.SetColumn(locationNameBlock, 0);
                    Grid.SetRow(locationNameBlock, grid.RowDefinitions.IndexOf(r));
                    grid.Children.Add(locationNameBlock);
                }

                // Updated on every row, so a name is suppressed only when it repeats in
                // consecutive rows.
                lastLocationName = rowModel.Location.Name;
                // Column 0 holds the location name, so role columns start at 1. Cells are matched
                // to header columns by position in Roles.
                var i = 1;
                foreach (LocationRoleAssignmentModel roleAssignment in rowModel.Roles)
                {
                    var fontStyle = FontStyles.Normal;
                    DeviceWithUserModel deviceToPrint = roleAssignment.Assigned;

                    // An inherited device is shown in place of the assigned one, in italics, so it
                    // stands apart from direct assignments.
                    if (roleAssignment.IsInherited)
                    {
                        deviceToPrint = roleAssignment.Inherited;
                        fontStyle = FontStyles.Italic;
                    }

                    if (deviceToPrint != null)
                    {
                        // Produces "Name, CallId", or only the call ID when the display name is
                        // empty. For example, "Ann" and "123" give "Ann, 123".
                        var assigned = deviceToPrint.DisplayName;
                        if (assigned.Length > 0)
                        {
                            assigned += ", ";
                        }

                        assigned += deviceToPrint.CallId;
                        var assignedBlock = new TextBlock
                        {
                            FontSize = flowDocument.FontSize,
                            FontFamily = flowDocument.FontFamily,
                            Margin = new Thickness(5, 5, 5, 5),
                            Text = assigned,
                            FontStyle = fontStyle,
                            TextWrapping = TextWrapping.Wrap
                        };

                        Grid.SetColumn(assignedBlock, i);
                        Grid.SetRow(assignedBlock, grid.RowDefinitions.IndexOf(r));
                        grid.Children.Add(assignedBlock);
                    }

                    // i advances even for roles with no device, so later cells stay under the
                    // right header.
                    i++;
                }
            }

            // Commits the last chunk, which may hold only the header row if the last iteration
            // caused a break.
            border.Child = grid;
            flowDocument.Blocks.Add(block);
        }

        /// <summary>
        /// Lays the locations out as a list: location name, role name, device. Each role uses one
        /// or more rows. Rows are grouped by Location.Id, and each role of the group's first row is
        /// matched by Role.Id in every row of the group. Page breaks are based on the fixed row
        /// height of 24 and the 10-high separators rather than on measurement.
        /// </summary>
        private static void CreateDocumentWithMoreThanThreeRoles(ExportInformationModel printInfo, FlowDocument flowDocument, double printableHeight, double printedHeight)
        {
            var grid = CreateGridForMoreThanThreeRoles();
            Block block = new BlockUIContainer(grid);

            // A separator comes before the first location only when a unit-role list is printed
            // above it.
            var firstEntry = printInfo.UnitAssignments.Count > 0;
            // Several rows can share a location; grouping gathers their devices under one location
            // heading.
            foreach (var la in printInfo.LocationAssignments.GroupBy(la => la.Location.Id))
            {
                // The first row of the group supplies the location name, the tree level and the
                // list of roles to print.
                var location = la.First();

                // If even a separator would not fit, a new block starts. firstEntry is cleared so
                // the new page does not open with a separator.
                if (printedHeight + 10 > printableHeight)
                {
                    flowDocument.Blocks.Add(block);

                    grid = CreateGridForMoreThanThreeRoles();
                    block = new BlockUIContainer(grid);
                    printedHeight = 0;
                    firstEntry = false;
                }

                // Draws a faint 2-high bar, spanning all three columns, in a 10-high row between
                // locations.
                if (firstEntry)
                {
                    var r = new RowDefinition { Height = new GridLength(10) };
                    grid.RowDefinitions.Add(r);
                    var rr = new Rectangle
                    {
                        Fill = new SolidColorBrush(Colors.Black),
                        Margin = new Thickness(0, 2, 0, 6),
                        Height = 2,
                        Opacity = 0.1,
                        HorizontalAlignment = HorizontalAlignment.Stretch
                    };
                    Grid.SetColumnSpan(rr, 3);
                    Grid.SetRow(rr, grid.RowDefinitions.IndexOf(r));
                    grid.Children.Add(rr);

                    printedHeight += r.Height.Value;
                }

                // From here on, every later location is preceded by a separator unless a page
                // break clears the flag.
                firstEntry = true;
                // True once the location name has been printed, so it appears only on the first
                // role row of the location.
                var firstRole = false;
                var rowHeight = new GridLength(24);

                foreach (var role in location.Roles)
                {
                    // Reserves 24 for each row in the group, the most rows this role can take. For
                    // example, with 3 rows in the group, printedHeight 700 and printableHeight
                    // 760: 700 + 72 = 772 > 760, so a new block starts.
                    if (printedHeight + 24 * la.Count() > printableHeight)
                    {
                        flowDocument.Blocks.Add(block);
                        grid = CreateGridForMoreThanThreeRoles();
                        block = new BlockUIContainer(grid);
                        printedHeight = 0;
                    }

                    grid.RowDefinitions.Add(new RowDefinition { Height = rowHeight });
                    printedHeight += rowHeight.Value;

                    if (!firstRole)
                    {
                        var locationNameBlock = new TextBlock
                        {
                            FontWeight = location.TreeLevel > 0 ? FontWeights.Normal : FontWeights.Bold,
                            Margin = new Thickness(0, 0, 80, 0),
                            Text = location.Location.Name
                        };

                        Grid.SetColumn(locationNameBlock, 0);
                        // The row just added is the last one, so Count - 1 addresses it.
                        Grid.SetRow(locationNameBlock, grid.RowDefinitions.Count - 1);
                        grid.Children.Add(locationNameBlock);
                        firstRole = true;
                    }

                    var roleNameBlock = new TextBlock
                    {
                        Margin = new Thickness(0, 0, 80, 0),
                        Text = role.Role.Name
                    };

                    Grid.SetColumn(roleNameBlock, 1);
                    Grid.SetRow(roleNameBlock, grid.RowDefinitions.Count - 1);
                    grid.Children.Add(roleNameBlock);

                    // Counts the devices printed for this role. Only the second and later devices
                    // open extra rows.
                    var i = 0;
                    foreach (LocationWithRolesModel locationModel in la)
                    {
                        // Each row of the group must contain a role with this Id; First throws
                        // InvalidOperationException otherwise.
                        LocationRoleAssignmentModel assignment = locationModel.Roles.First(r => r.Role.Id == role.Role.Id);

                        var fontStyle = FontStyles.Normal;
                        DeviceWithUserModel deviceToPrint = assignment.Assigned;

                        if (assignment.IsInherited)
                        {
                            deviceToPrint = assignment.Inherited;
                            fontStyle = FontStyles.Italic;
                        }

                        if (deviceToPrint != null)
                        {
                            // The first device shares the role's row. Each further device gets its
                            // own 24-high row in the device column, and printedHeight grows with
                            // it.
                            if (i > 0)
                            {
                                grid.RowDefinitions.Add(new RowDefinition { Height = rowHeight });
                                printedHeight += rowHeight.Value;
                            }

                            var assigned = deviceToPrint.DisplayName;
                            if (assigned.Length > 0)
                            {
                                assigned += ", ";
                            }

                            assigned += deviceToPrint.CallId;
                            var assignedBlock = new TextBlock
                            {
                                Margin = new Thickness(0, 0, 0, 0),
                                Text = assigned,
                                FontStyle = fontStyle
                            };

                            Grid.SetColumn(assignedBlock, 2);
                            Grid.SetRow(assignedBlock, grid.RowDefinitions.Count - 1);
                            grid.Children.Add(assignedBlock);
                            i++;
                        }
                    }
                }
            }

            // Commits whatever remains in the current grid after the last location.
            flowDocument.Blocks.Add(block);
        }

        /// <summary>
        /// Two auto-sized columns for location and role names, plus a star column that takes the
        /// rest of the width for devices.
        /// </summary>
        private static Grid CreateGridForMoreThanThreeRoles()
        {
            var grid = new Grid { HorizontalAlignment = HorizontalAlignment.Stretch };

            var c1 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
            var c2 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
            var c3 = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };

            grid.ColumnDefinitions.Add(c1);
            grid.ColumnDefinitions.Add(c2);
            grid.ColumnDefinitions.Add(c3);
            return grid;
        }

        /// <summary>
        /// Returns a document with one entry per staff member: name, call ID, then one row per role
        /// listing the locations that role covers. Unlike the other layouts, overflow is detected
        /// after each role row is added. The row is then moved to a fresh grid, so one role row is
        /// never split from its page.
        /// </summary>
        public static FlowDocument FlowDocumentForStaff(ExportInformationModel printInfo, Size pageSize, Thickness margin, int headerHeight)
        {
            var flowDocument = new FlowDocument
            {
                FontFamily = new FontFamily("Tahoma"),
                IsOptimalParagraphEnabled = true,
                IsHyphenationEnabled = true,
                IsColumnWidthFlexible = false,
                ColumnWidth = pageSize.Width - margin.Left - margin.Right,
                PagePadding = new Thickness(0)
            };

            // The first staff grid is created before the unit-role list. Its header rows are
            // already in place when user rows are added.
            var grid = CreateGridForAssignmentsPerStaff();

            // Starts at 44 and is reset to 44 whenever a new staff grid is started.
            var printedHeight = 44d;
            var printableHeight = pageSize.Height - margin.Top - margin.Bottom - headerHeight;

            //--- Unit Role list ---
            if (printInfo.UnitAssignments.Any())
            {
                // Same three-column unit-role list as in the location layout, with role name,
                // display name and call ID.
                var unitRolesGrid = new Grid { HorizontalAlignment = HorizontalAlignment.Left };

                var c1 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
                var c2 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
                var c3 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };

                unitRolesGrid.ColumnDefinitions.Add(c1);
                unitRolesGrid.ColumnDefinitions.Add(c2);
                unitRolesGrid.ColumnDefinitions.Add(c3);

                var rowHeight = new GridLength(24);

                foreach (var roleAssignment in printInfo.UnitAssignments)
                {
                    var r = new RowDefinition { Height = rowHeight };
                    unitRolesGrid.RowDefinitions.Add(r);

                    var roleNameBlock = new TextBlock { Margin = new Thickness(0, 0, 10, 0), Text = roleAssignment.Role.Name + ":" };

                    Grid.SetColumn(roleNameBlock, 0);
                    Grid.SetRow(roleNameBlock, unitRolesGrid.RowDefinitions.IndexOf(r));
                    unitRolesGrid.Children.Add(roleNameBlock);

                    if (roleAssignment.IsAssigned)
                    {
                        // The display name is left out when it equals the call ID.
                        if (roleAssignment.Assigned.DisplayName != roleAssignment.Assigned.CallId)
                        {
                            var displayNameBlock = new TextBlock { Margin = new Thickness(10, 0, 10, 0), Text = roleAssignment.Assigned.DisplayName };
                            Grid.SetColumn(displayNameBlock, 1);
                            Grid.SetRow(displayNameBlock, unitRolesGrid.RowDefinitions.IndexOf(r));
                            unitRolesGrid.Children.Add(displayNameBlock);
                        }

                        var callIdBlock = new TextBlock { Margin = new Thickness(10, 0, 10, 0), Text = roleAssignment.Assigned.CallId };
                        Grid.SetColumn(callIdBlock, 2);
                        Grid.SetRow(callIdBlock, unitRolesGrid.RowDefinitions.IndexOf(r));
                        unitRolesGrid.Children.Add(callIdBlock);
                    }

                    // Each unit role adds its fixed 24 to the running height.
                    printedHeight += r.Height.Value;
                }

                // A 10-pixel spacer row separates the unit roles from the staff list and is
                // counted in printedHeight.
                var spacer = new RowDefinition { Height = new GridLength(10, GridUnitType.Pixel) };
                unitRolesGrid.RowDefinitions.Add(spacer);
                printedHeight += spacer.Height.Value;

                var uBlock = new BlockUIContainer(unitRolesGrid);

                flowDocument.Blocks.Add(uBlock);
            }

            //--- User/Role/Location list ---
            var totalUserList = GetUserListForStaffPrint(printInfo);

            // NaturalSortComparer orders by SortString. Named users come first because their
            // SortString begins with "A", and users without names follow with "Z".
            foreach (var user in totalUserList.OrderBy(u => u.SortString, new NaturalSortComparer()))
            {
                // The user's first row is auto-sized. It carries the name, the call ID and the
                // first role.
                var r = new RowDefinition { Height = GridLength.Auto };
                grid.RowDefinitions.Add(r);

                // Holds the elements of the row being built. If that row overflows, these elements
                // are moved to the next grid.
                var templist = new List<UIElement>();

                var userTextBlock = new TextBlock { FontSize = flowDocument.FontSize, FontFamily = flowDocument.FontFamily, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 10, 0), Text = user.DisplayName };
                Grid.SetColumn(userTextBlock, 0);
                Grid.SetRow(userTextBlock, grid.RowDefinitions.IndexOf(r));
                grid.Children.Add(userTextBlock);
                templist.Add(userTextBlock);

                var callIdBlock = new TextBlock { FontSize = flowDocument.FontSize, FontFamily = flowDocument.FontFamily, Margin = new Thickness(20, 0, 20, 0), Text = user.CallId };
                Grid.SetColumn(callIdBlock, 1);
                Grid.SetRow(callIdBlock, grid.RowDefinitions.IndexOf(r));
                grid.Children.Add(callIdBlock);
                templist.Add(callIdBlock);

                var roleCount = 0;
                // Roles are printed in their SortOrder, not in the order they were collected.
                foreach (var role in user.Roles.OrderBy(userRole => userRole.SortOrder))
                {
                    // Each role after the first gets its own row. The user name and call ID stay
                    // behind, so only the new role's elements are tracked.
                    if (roleCount > 0)
                    {
                        r = new RowDefinition { Height = GridLength.Auto };
                        grid.RowDefinitions.Add(r);
                        templist.Clear();
                    }

                    var roleNameBlock = new TextBlock
                    {
                        FontSize = flowDocument.FontSize,
                        FontFamily = flowDocument.FontFamily,
                        Margin = new Thickness(0, 0, 0, 0),
                        Text = role.Name + ":",
                        TextWrapping = TextWrapping.Wrap,
                        Opacity = .5
                    };

                    Grid.SetColumn(roleNameBlock, 2);
                    Grid.SetRow(roleNameBlock, grid.RowDefinitions.Count - 1);
                    grid.Children.Add(roleNameBlock);
                    templist.Add(roleNameBlock);

                    // A WrapPanel lets a long location list wrap within the star column instead of
                    // widening the grid.
                    var locationPanel = new WrapPanel { HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(10, 0, 0, 0) };

                    Grid.SetColumn(locationPanel, 3);
                    Grid.SetRow(locationPanel, grid.RowDefinitions.Count - 1);
                    grid.Children.Add(locationPanel);
                    templist.Add(locationPanel);

                    foreach (var location in role.Locations)
                    {
                        {
                            // Marks the last location by Id so every location except the last gets
                            // a trailing comma.
                            var last = location.Id == role.Locations.Last().Id;

                            //The space is a non-breaking space, so that we will always stay on one line if the location is too long
                            locationPanel.Children.Add(
                                new TextBlock
                                {
                                    FontSize = flowDocument.FontSize,
                                    FontFamily = flowDocument.FontFamily,
                                    Text = location.Name.Replace(" ", "\u00A0") + (last ? String.Empty : ", "),
                                    FontStyle = location.InheritedAssignment ? FontStyles.Italic : FontStyles.Normal
                                });
                        }
                    }

                    // Incremented before the overflow check, so on the user's last role roleCount
                    // equals user.Roles.Count.
                    roleCount++;

                    // The grid is placed in a StackPanel only for the measure pass, then detached
                    // so it can later go into a BlockUIContainer.
                    var stackPanel = new StackPanel();
                    stackPanel.Children.Add(grid);

                    // Measured at the printable width with unbounded height, so the height
                    // includes the row just added.
                    grid.Measure(new Size(pageSize.Width - margin.Left - margin.Right, double.PositiveInfinity));
                    var height = grid.DesiredSize.Height;

                    stackPanel.Children.RemoveAt(0);

                    // On the user's last role, 17 extra is reserved so the separator row that
                    // follows is counted.
                    var add = roleCount == user.Roles.Count ? 17 : 0;
                    if (height + printedHeight + add >= printableHeight)
                    {
                        // Removes the overflowing row's elements from the grid being committed.
                        // They are then added to the new grid.
                        foreach (var item in templist)
                        {
                            Grid.SetRow(item, 0);
                            grid.Children.Remove(item);
                        }

                        // The overflowing row definition is removed so the committed grid ends
                        // with the previous row. It is also detached, so the same RowDefinition
                        // can join the new grid.
                        grid.RowDefinitions.RemoveAt(grid.RowDefinitions.Count - 1);
                        Block b = new BlockUIContainer(grid);
                        flowDocument.Blocks.Add(b);
                        grid = CreateGridForAssignmentsPerStaff();
                        // The new grid already has two header rows, so r becomes its third row,
                        // index 2.
                        grid.RowDefinitions.Add(r);

                        foreach (var item in templist)
                        {
                            // Each moved element is placed on the last row, which is the one just
                            // re-added.
                            Grid.SetRow(item, grid.RowDefinitions.Count - 1);
                            grid.Children.Add(item);
                        }

                        // The budget goes back to its starting value for the fresh grid.
                        printedHeight = 44;
                    }
                }

                // A faint bar spanning all four columns ends each user entry.
                var r3 = new RowDefinition { Height = GridLength.Auto };
                grid.RowDefinitions.Add(r3);
                var rr = new Rectangle
                {
                    Fill = new SolidColorBrush(Colors.Black),
                    Margin = new Thickness(0, 5, 0, 5),
                    Height = 2,
                    Opacity = 0.1,
                    HorizontalAlignment = HorizontalAlignment.Stretch
                };
                Grid.SetColumnSpan(rr, grid.ColumnDefinitions.Count);
                Grid.SetRow(rr, grid.RowDefinitions.IndexOf(r3));
                grid.Children.Add(rr);
            }

            //Commit the rest
            Block block = new BlockUIContainer(grid);
            // If the last user caused no break, this grid holds all remaining rows. It always
            // holds at least the header rows.
            flowDocument.Blocks.Add(block);

            return flowDocument;
        }

        /// <summary>
        /// Builds an empty table with a header row for the location layout, using dashed gray cell
        /// lines and a black outer border. It reads the first location row for the role count and
        /// names, so LocationAssignments must not be empty.
        /// </summary>
        private static Grid CreateGridForAssignmentsPerLocation(ExportInformationModel printInfo, FlowDocument flowDocument)
        {
            var grid = new GridWithLines
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,

                ShowCustomGridLines = true,
                GridLineBrush = Brushes.LightGray,
                GridLineThickness = 1,
                GridLineDashStyle = DashStyles.Dash,

                ShowBorder = true,
                BorderBrush = Brushes.Black,
                BorderThickness = 2,
            };

            // Uses default column widths, so all columns share the width equally. For example, 3
            // roles give 4 columns, each a quarter of the width.
            var c0 = new ColumnDefinition();
            grid.ColumnDefinitions.Add(c0);

            for (var x = 0; x < printInfo.LocationAssignments.First().Roles.Count; x++)
            {
                var column = new ColumnDefinition();
                grid.ColumnDefinitions.Add(column);
            }

            // The header row is shaded by a faint rectangle spanning every column, one for the
            // location plus one per role.
            var r0 = new RowDefinition();
            grid.RowDefinitions.Add(r0);
            var r0r = new Rectangle
            {
                Fill = new SolidColorBrush(Colors.Black),
                Opacity = 0.1,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            Grid.SetColumnSpan(r0r, printInfo.LocationAssignments.First().Roles.Count + 1);
            Grid.SetRow(r0r, grid.RowDefinitions.IndexOf(r0));
            grid.Children.Add(r0r);

            var locationNameTextBlock = new TextBlock { FontSize = flowDocument.FontSize, FontFamily = flowDocument.FontFamily, Margin = new Thickness(5, 5, 5, 5), Text = Strings.PrintDialog_Document_Location };
            Grid.SetColumn(locationNameTextBlock, 0);
            Grid.SetRow(locationNameTextBlock, grid.RowDefinitions.IndexOf(r0));
            grid.Children.Add(locationNameTextBlock);

            // Role headers start at column 1, in the order of the first row's Roles. The body
            // cells in CreateDocumentThreeOrLessRoles are placed by that same position.
            var c = 1;
            foreach (LocationRoleAssignmentModel theRole in printInfo.LocationAssignments.First().Roles)
            {
                var roleNameBlock = new TextBlock { FontSize = flowDocument.FontSize, FontFamily = flowDocument.FontFamily, Margin = new Thickness(5, 5, 5, 5), Text = theRole.Role.Name };
                Grid.SetColumn(roleNameBlock, c);
                Grid.SetRow(roleNameBlock, grid.RowDefinitions.IndexOf(r0));
                grid.Children.Add(roleNameBlock);

                c++;
            }

            return grid;
        }

        /// <summary>
        /// Builds a new staff grid that already holds its two header rows: staff/phone/assignment
        /// labels and a separator line. Every page chunk of the staff layout starts with one of
        /// these.
        /// </summary>
        private static Grid CreateGridForAssignmentsPerStaff()
        {
            var sectionGrid = new Grid { HorizontalAlignment = HorizontalAlignment.Stretch };
            // Three auto-sized columns for name, call ID and role name, plus a star column for the
            // wrapping location list.
            var c1 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
            var c2 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
            var c3 = new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) };
            var c4 = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };

            sectionGrid.ColumnDefinitions.Add(c1);
            sectionGrid.ColumnDefinitions.Add(c2);
            sectionGrid.ColumnDefinitions.Add(c3);
            sectionGrid.ColumnDefinitions.Add(c4);

            var r0 = new RowDefinition { Height = new GridLength(20) };
            sectionGrid.RowDefinitions.Add(r0);

            var userTextBlock = new TextBlock { Margin = new Thickness(0, 0, 10, 0), Text = Strings.PrintDialog_Document_Staff, Opacity = 1 };
            Grid.SetColumn(userTextBlock, 0);
            Grid.SetRow(userTextBlock, sectionGrid.RowDefinitions.IndexOf(r0));
            sectionGrid.Children.Add(userTextBlock);

            var callIdBlock = new TextBlock { Margin = new Thickness(20, 0, 20, 0), Text = Strings.PrintDialog_Document_Phone, Opacity = 1 };
            Grid.SetColumn(callIdBlock, 1);
            Grid.SetRow(callIdBlock, sectionGrid.RowDefinitions.IndexOf(r0));
            sectionGrid.Children.Add(callIdBlock);

            // The assignment label spans the role and location columns, since both together
            // describe an assignment.
            var roleNameBlock = new TextBlock { Margin = new Thickness(0, 0, 10, 0), Text = Strings.PrintDialog_Document_Assignment, Opacity = 1 };
            Grid.SetColumn(roleNameBlock, 2);
            Grid.SetColumnSpan(roleNameBlock, 2);
            Grid.SetRow(roleNameBlock, sectionGrid.RowDefinitions.IndexOf(r0));
            sectionGrid.Children.Add(roleNameBlock);

            // The second header row holds only a faint 2-high bar with 10 above and 10 below.
            var r1 = new RowDefinition();
            sectionGrid.RowDefinitions.Add(r1);
            var rr = new Rectangle
            {
                Fill = new SolidColorBrush(Colors.Black),
                Margin = new Thickness(0, 10, 0, 10),
                Height = 2,
                Opacity = 0.1,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            Grid.SetColumnSpan(rr, sectionGrid.ColumnDefinitions.Count);
            Grid.SetRow(rr, sectionGrid.RowDefinitions.IndexOf(r1));
            sectionGrid.Children.Add(rr);

            return sectionGrid;
        }

        /// <summary>
        /// Turns the location → role → device data into user → role → locations. Users are
        /// deduplicated by User.Id, a user's roles by Role.Id, and a role's locations by
        /// Location.Id. Users are returned in the order they are first met; the caller sorts them.
        /// </summary>
        private static List<User> GetUserListForStaffPrint(ExportInformationModel printInfo)
        {
            var userList = new List<User>();

            foreach (var location in printInfo.LocationAssignments)
            {
                foreach (var role in location.Roles)
                {
                    var deviceWithUser = role.Assigned;
                    // When the role is inherited, the inherited device counts instead of the
                    // assigned one, the same choice the location layouts make.
                    if (role.IsInherited)
                    {
                        deviceWithUser = role.Inherited;
                    }

                    if (deviceWithUser != null)
                    {
                        // The first device met for a user sets that user's display name and call
                        // ID. Later devices of the same user only add roles and locations.
                        var user = userList.FirstOrDefault(usr => usr.Id == deviceWithUser.User.Id);

                        if (user == null)
                        {
                            var displayName = deviceWithUser.DisplayName;
                            // A null call ID becomes empty, so SortString and the printed call ID
                            // never hold null.
                            var callId = deviceWithUser.CallId ?? String.Empty;
                            var id = deviceWithUser.User.Id;

                            user = new User(displayName, id, callId);
                            userList.Add(user);
                        }

                        if (user.Roles.Exists(r => r.Id == role.Role.Id))
                        {
                            var r = user.Roles.First(userRole => userRole.Id == role.Role.Id);

                            // A location already listed for the role keeps the inherited flag from
                            // when it was first added.
                            if (r.Locations.Exists(l => l.Id == location.Location.Id) == false)
                            {
                                var location1 = new Location(location.Location.Name, location.Location.Id, role.IsInherited);
                                r.Locations.Add(location1);
                            }
                        }
                        else
                        {
                            // The first time a user is seen with this role, the role is created
                            // with its first location.
                            var r = new Role(role.Role.Name, role.Role.Id, role.Role.SortOrder);
                            var l = new Location(location.Location.Name, location.Location.Id, role.IsInherited);
                            r.Locations.Add(l);
                            user.Roles.Add(r);
                        }
                    }
                }
            }

            return userList;
        }

        /// <summary>
        /// One staff entry, identified by Id. SortString controls the print order.
        /// </summary>
        internal class User
        {
            public User(string displayName, int id, string callId)
            {
                DisplayName = displayName;
                Id = id;
                CallId = callId;

                // For example, "Ann" with call ID "123" gives "A Ann 123", while an empty name
                // with call ID "456" gives "Z 456", which sorts after every named user.
                if (DisplayName.IsNullOrEmpty())
                {
                    //Empty or null name -> all ids move to the end of the list.
                    SortString = "Z " + CallId;
                }
                else
                {
                    SortString = "A " + DisplayName + " " + CallId;
                }

                Roles = new List<Role>();
            }

            public string DisplayName { get; }
            public string SortString { get; }
            public int Id { get; }
            public string CallId { get; }
            public List<Role> Roles { get; }
        }

        /// <summary>
        /// One of a user's roles and the locations it covers, listed in the order they were first
        /// met. SortOrder decides where the role is printed within the user's entry.
        /// </summary>
        internal class Role
        {
            public Role(string name, int id, int sortOrder)
            {
                Name = name;
                Id = id;
                SortOrder = sortOrder;
                Locations = new List<Location>();
            }

            public string Name { get; }
            public int Id { get; }
            public int SortOrder { get; }
            public List<Location> Locations { get; }
        }

        /// <summary>
        /// A location covered by a role. InheritedAssignment makes the location print in italics.
        /// </summary>
        internal class Location
        {
            public Location(string name, int id, bool inheritedAssignment)
            {
                Name = name;
                Id = id;
                InheritedAssignment = inheritedAssignment;
            }

            public string Name { get; }
            public int Id { get; }
            public bool InheritedAssignment { get; }
        }
    }
}
