/*
 * Builds an Excel workbook of one shift's staff assignments and saves it to a file. Create makes a
 * single worksheet and passes one row counter by reference through AddHeader, AddUnitRoles and
 * AddLocations, so each section starts where the last one ended. Only after all content exists
 * does it size the columns and add the ignored-errors XML, because both rely on the sheet's final
 * used range. Location rows are grouped by location id, and each role cell stacks one line per
 * grouped entry, showing the assigned staff or, failing that, inherited staff in italics.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Ascom.Unite.Assign.ApplicationParts.Excel
{
    internal class ExcelEngine
    {
        /// <summary>
        /// Used both as the worksheet name and as the bold title in the header.
        /// </summary>
        private readonly string currentUnit;
        private readonly ExportInformationModel informationModel;
        private readonly UserInfo userInfo;

        internal ExcelEngine(ExportInformationModel informationModel, string currentUnit, UserInfo userInfo)
        {
            this.informationModel = informationModel;
            this.currentUnit = currentUnit;
            this.userInfo = userInfo;
        }

        /// <summary>
        /// Builds the whole package in memory and then writes it to filePath; the using block
        /// disposes the package after the save.
        /// </summary>
        internal void Export(string filePath, bool shouldIncludePatientNames, bool shouldShouldOnlyShowBeds)
        {
            using (ExcelPackage package = Create(shouldIncludePatientNames, shouldShouldOnlyShowBeds))
            {
                package.SaveAs(new FileInfo(filePath));
            }
        }

        /// <summary>
        /// Writes the unit title, the detailed shift name and the export time with the user's name,
        /// then skips one row. Starting at row 1, rows 1–3 are filled and rowNumber comes back as
        /// 5.
        /// </summary>
        private void AddHeader(ExcelWorksheet ws, ref int rowNumber)
        {
            ExcelRange cell = ws.Cells[rowNumber++, 1];
            cell.Style.Font.Bold = true;
            cell.Style.Font.Size = 14;
            cell.Value = currentUnit;
            ws.Cells[rowNumber++, 1].Value = informationModel.GetShiftNameDetailed();
            // The {1:g} format gives the current culture's short date and time, and the user part
            // is given name, a space, then surname.
            var user = string.Format(CultureInfo.CurrentCulture, "{0} {1:g} - {2}", Strings.ExcelExport_PageHeader_TimeOfExport, DateTime.Now, userInfo.Givenname + " " + userInfo.Sirname);

            ws.Cells[rowNumber++, 1].Value = user;
            rowNumber += 1;
        }

        /// <summary>
        /// Writes the location table: a header row, then one row per distinct location id. The
        /// first column is the location name, the optional second is patients, and each role gets
        /// its own column.
        /// </summary>
        private void AddLocations(ExcelWorksheet ws, ref int rowNumber, bool shouldIncludePatientNames, bool shouldShouldOnlyShowBeds)
        {

            int startRow = rowNumber;

            int col = 1;
            ws.Cells[rowNumber, col++].Value = Strings.ExcelExport_Column_Locations_Header;

            if (shouldIncludePatientNames)
            {
                ws.Cells[rowNumber, col++].Value = Strings.ExcelExport_Column_Patient_Header;
            }

            // Role columns come from the first location only, so every location must list the same
            // roles in the same order, or the headers and cells will not line up.
            ObservableCollection<LocationRoleAssignmentModel> roles = informationModel.LocationAssignments?.FirstOrDefault()?.Roles; // all the rows have all the roles so it is simpler to take the first
            if (roles != null)
            {
                foreach (LocationRoleAssignmentModel role in roles)
                {
                    ws.Cells[rowNumber, col++].Value = role.Role.Name;
                }
            }

            // The header style runs to the sheet's widest used column so far, which includes
            // columns used by earlier sections.
            SetTableHeaderStyle(ws, ws.Cells[rowNumber, 1, rowNumber, ws.Dimension.End.Column]);

            IEnumerable<LocationWithRolesModel> locationsToExport = !shouldShouldOnlyShowBeds
                ? informationModel.LocationAssignments
                : informationModel.LocationAssignments.Where(location => location.Location.Kind == LocationKindModel.Bed);
            // Entries that share a Location.Id form one row; the name and patients come from the
            // group's first entry, and each role cell gets one line per entry in the group.
            IEnumerable<IGrouping<int, LocationWithRolesModel>> groupedLocations = locationsToExport.GroupBy(l => l.Location.Id);
            foreach (IGrouping<int, LocationWithRolesModel> locations in groupedLocations)
            {
                col = 1;
                rowNumber += 1;
                ws.Cells[rowNumber, col++].Value = locations.First().LocationName;
                if (shouldIncludePatientNames)
                {
                    if (locations.First().Patients?.Patients != null)
                    {
                        ExcelRange cell = ws.Cells[rowNumber, col];
                        cell.Style.WrapText = true;

                        // Patients are joined with line breaks; a middle name adds its own spaces,
                        // so "Ann", "Marie", "Lee" gives "Ann Marie Lee" and no middle name gives
                        // "Ann Lee".
                        cell.Value = string.Join("\n", locations.First().Patients.Patients.Select(patientInfo => patientInfo.FirstName + (patientInfo.MiddleName != null ? " " + patientInfo.MiddleName + " " : " ") + patientInfo.LastName));
                    }
                    // The column is advanced even when there are no patients, so the role columns
                    // still sit under their headers.
                    col++;
                }

                foreach (LocationRoleAssignmentModel role in locations.First().Roles)
                {
                    WriteAssignments(locations, role.Role.Id, ws.Cells[rowNumber, col++]);
                }
            }

            // Borders run from this table's header row down to the last used row, so they cover
            // every location row written above.
            ExcelRange fullTable = ws.Cells[startRow, 1, ws.Dimension.End.Row, ws.Dimension.End.Column];
            fullTable.Style.Border.Top.Style = ExcelBorderStyle.Thin;
            fullTable.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
            fullTable.Style.Border.Left.Style = ExcelBorderStyle.Thin;
            fullTable.Style.Border.Right.Style = ExcelBorderStyle.Thin;
        }

        /// <summary>
        /// Writes a two-column role/staff table with one row per unit-level role, then leaves one
        /// blank row after it. With 3 roles starting at row 5, rows 5–8 are filled and rowNumber
        /// ends at 10.
        /// </summary>
        private void AddUnitRoles(ExcelWorksheet ws, ref int rowNumber)
        {
            IReadOnlyList<RoleAssignmentModel> roleModels = informationModel.UnitAssignments;

            int startRow = rowNumber;
            ws.Cells[rowNumber, 1].Value = Strings.ExcelExport_Column_Role_Header;
            ws.Cells[rowNumber, 2].Value = Strings.ExcelExport_Column_Staff_Header;
            SetTableHeaderStyle(ws, ws.Cells[rowNumber, 1, rowNumber, 2]);
            rowNumber += 1;
            foreach (RoleAssignmentModel roleModel in roleModels)
            {
                ws.Cells[rowNumber, 1].Value = roleModel.Role.Name;
                // The post-increment moves to the next row only after both cells of this role are
                // written.
                ws.Cells[rowNumber++, 2].Value = GetStaffDisplayString(roleModel.Assigned);
            }
            ExcelRange fullTable = ws.Cells[startRow, 1, ws.Dimension.End.Row, ws.Dimension.End.Column];
            fullTable.Style.Border.Top.Style = ExcelBorderStyle.Thin;
            fullTable.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
            fullTable.Style.Border.Left.Style = ExcelBorderStyle.Thin;
            fullTable.Style.Border.Right.Style = ExcelBorderStyle.Thin;
            rowNumber += 1;
        }

        /// <summary>
        /// The order of the three Add calls sets the vertical layout, since they share rowNumber by
        /// reference.
        /// </summary>
        private ExcelPackage Create(bool shouldIncludePatientNames, bool shouldShouldOnlyShowBeds)
        {
            var package = new ExcelPackage();
            ExcelWorksheet ws = package.Workbook.Worksheets.Add(currentUnit);
            ws.Cells.Style.Font.Name = "Calibri";
            ws.Cells.Style.Font.Size = 11;
            int rowNumber = 1;
            AddHeader(ws, ref rowNumber);
            AddUnitRoles(ws, ref rowNumber);
            AddLocations(ws, ref rowNumber, shouldIncludePatientNames, shouldShouldOnlyShowBeds);

            SetColumnWidth(ws);
            DisableNumberAsTextWarning(ws);

            return package;
        }

        /// <summary>
        /// Every column up to the last used one gets a fixed width of 30, so this has to run after
        /// all content is written.
        /// </summary>
        private void SetColumnWidth(ExcelWorksheet ws)
        {
            for (int col = 1; col <= ws.Dimension.End.Column; col++)
            {
                ws.Column(col).Width = 30;
            }
        }

        private void SetTableHeaderStyle(ExcelWorksheet ws, ExcelRange headerRange)
        {
            headerRange.Style.Font.Bold = true;
            headerRange.Style.Fill.PatternType = ExcelFillStyle.Solid;
            headerRange.Style.Fill.BackgroundColor.SetColor(Color.LightGray);
        }

        /// <summary>
        /// Fills one cell with one line per location in the group, joined by rich-text line breaks.
        /// Assigned staff are shown in plain text, inherited staff in italics, and an entry with
        /// neither still takes up a blank line.
        /// </summary>
        private static void WriteAssignments(IEnumerable<LocationWithRolesModel> locations, int roleId, ExcelRange target)
        {
            target.Style.WrapText = true;
            bool first = true;
            foreach (LocationWithRolesModel location in locations)
            {
                if (!first)
                {
                    target.RichText.Add("\n");
                }

                // First throws InvalidOperationException when a location lacks this role id, so
                // every grouped entry must carry every role.
                LocationRoleAssignmentModel roleAssignment = location.Roles.First(r => r.Role.Id == roleId);
                if (roleAssignment.Assigned != null)
                {
                    target.RichText.Add(GetStaffDisplayString(roleAssignment.Assigned));
                }
                else if (roleAssignment.Inherited != null)
                {
                    target.RichText.Add(GetStaffDisplayString(roleAssignment.Inherited)).Italic = true;
                }
                first = false;
            }
        }

        /// <summary>
        /// Joins the display name and the call id with a space, skipping whichever is blank. For
        /// example "Nurse A" and "123" give "Nurse A 123", only "123" gives "123", and a null model
        /// gives an empty string.
        /// </summary>
        private static string GetStaffDisplayString(DeviceWithUserModel model)
        {
            var returnValue = string.Empty;

            if (model == null)
            {
                return returnValue;
            }

            if (!string.IsNullOrWhiteSpace(model.DisplayName))
            {
                returnValue = model.DisplayName;
            }

            if (!string.IsNullOrWhiteSpace(model.CallId))
            {
                if (!string.IsNullOrEmpty(returnValue))
                {
                    returnValue += " ";
                }

                returnValue += model.CallId;
            }

            return returnValue;
        }

        /// <summary>
        /// Adds an ignoredErrors element to the raw worksheet XML so Excel does not flag numbers
        /// stored as text anywhere on the sheet.
        /// </summary>
        private static void DisableNumberAsTextWarning(ExcelWorksheet ws)
        {
            XmlDocument xSheet = ws.WorksheetXml;

            XmlNode mainNode = xSheet.CreateNode(XmlNodeType.Element, "ignoredErrors", xSheet.DocumentElement.NamespaceURI);
            XmlNode subNode = xSheet.CreateNode(XmlNodeType.Element, "ignoredError", xSheet.DocumentElement.NamespaceURI);

            mainNode.AppendChild(subNode);

            XmlAttribute sqrefAttr = xSheet.CreateAttribute("sqref");
            // Whole-row range from the first row to the last row an Excel sheet can have.
            sqrefAttr.Value = "1:1048576";

            XmlAttribute asTextAttr = xSheet.CreateAttribute("numberStoredAsText");
            asTextAttr.Value = "1";

            subNode.Attributes.Append(sqrefAttr);
            subNode.Attributes.Append(asTextAttr);

            // The element is appended under the document's last child node, after all the content
            // written earlier.
            xSheet.LastChild.AppendChild(mainNode);
        }
    }
}
