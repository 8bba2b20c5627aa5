/*
 * Writes a unit's assignments to an .xlsx file with EPPlus. ToExcelFile rebuilds the package on
 * every call: CreatePackage adds one worksheet named after the unit, then AddHeader and
 * AddLocations write their rows in turn. They share a row counter passed by reference, so each
 * section starts where the previous one ended. Column widths and the number-stored-as-text setting
 * come last because they act on the cells already written. The package stays open after saving
 * until Dispose releases it.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export;
using Ascom.Unite.Presentation.Facades.Models;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Extensions;
using OfficeOpenXml.Style;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Excel
{
    public class ExcelReport : IDisposable
    {
        private bool disposedValue;
        /// <summary>
        /// Null until ToExcelFile first runs, replaced on each later call and released by Dispose.
        /// </summary>
        private ExcelPackage excelPackage;
        private ExcelHeader exportHeader;
        private ResourceManager resourceManager;
        /// <summary>
        /// When true, a patient column sits between the location column and the level columns.
        /// </summary>
        private bool shouldIncludePatientNames;
        private bool shouldOnlyShowBeds;
        private UnitGuiModel unitGuiModel;

        public ExcelReport(ExcelHeader exportHeader, UnitGuiModel unitGuiModel, ResourceManager resourceManager,
            bool shouldIncludePatientNames, bool shouldOnlyShowBeds)
        {
            this.exportHeader = exportHeader;
            this.unitGuiModel = unitGuiModel;
            this.shouldIncludePatientNames = shouldIncludePatientNames;
            this.shouldOnlyShowBeds = shouldOnlyShowBeds;
            this.resourceManager = resourceManager;
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(disposing As Boolean)' method
            Dispose(true);
        }

        public void ToExcelFile(string path)
        {
            CreatePackage();
            excelPackage.SaveAs(new FileInfo(path));
        }

        /// <summary>
        /// The disposedValue flag makes every call after the first do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    excelPackage?.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Joins name and call ID with one space and skips a part that is blank. For example, Name
        /// "A B" with CallId "123" gives "A B 123", CallId alone gives "123", and a null assignment
        /// gives an empty string.
        /// </summary>
        private static string GetStaffDisplayString(ExportableEventAssignment assignment)
        {
            string staffDisplay = string.Empty;
            if (assignment is null)
            {
                return staffDisplay;
            }

            if (!string.IsNullOrWhiteSpace(assignment.Name))
            {
                staffDisplay = assignment.Name;
            }

            if (!string.IsNullOrWhiteSpace(assignment.CallId))
            {
                if (!string.IsNullOrEmpty(staffDisplay))
                {
                    staffDisplay += " ";
                }

                staffDisplay += assignment.CallId;
            }

            return staffDisplay;
        }

        private void AddHeader(ExcelWorksheet ws, ref int rowNumber)
        {
            // Post-increment writes to the current row and then advances. Starting at 1, the unit
            // name goes to row 1, the workshift to row 2 and the export time to row 3, and the
            // table starts at row 5 after the blank row.
            ExcelRange cell = ws.Cells[rowNumber++, 1];
            cell.Style.Font.Bold = true;
            cell.Style.Font.Size = 14;
            cell.Value = exportHeader.UnitName;

            ws.Cells[rowNumber++, 1].Value = exportHeader.Workshift;
            ws.Cells[rowNumber++, 1].Value = exportHeader.TimeOfExport;

            rowNumber += 1; //additional line before locations starts
        }

        private void AddLocations(ExcelWorksheet ws, ref int rowNumber)
        {
            // A new ExportAssignments per call, so its cached locations, level count and patient
            // map are computed from the unit model during this export.
            var export = new ExportAssignments(unitGuiModel);
            var locationsFromUnit = shouldOnlyShowBeds
                ? export.LocationsFromUnit.Where(location => location.LocationKind == LocationKindModel.Bed)
                : export.LocationsFromUnit;
            int colNumber = 1;
            int headerRowNumber = rowNumber;

            ws.Cells[rowNumber, colNumber++].Value = resourceManager.GetString("ExcelExport_Column_Locations_Header");
            if (shouldIncludePatientNames)
            {
                ws.Cells[rowNumber, colNumber++].Value =
                    resourceManager.GetString("ExcelExport_Column_Patient_Header");
            }

            // One column per assignable level, numbered from 1. The header resource is a format
            // string that takes the level number.
            for (var level = 1; level <= export.NumberOfLevels; level++)
            {
                ws.Cells[rowNumber, colNumber++].Value =
                    string.Format(resourceManager.GetString("ExcelExport_Column_Level_Header"), level);
            }

            // At this point the header row is the widest used row, so Dimension.End.Column is the
            // table width. For example, with patient names and 3 levels it spans columns 1 to 5.
            var headerRange = ws.Cells[rowNumber, 1, rowNumber, ws.Dimension.End.Column];
            headerRange.Style.Font.Bold = true;
            headerRange.Style.Fill.PatternType = ExcelFillStyle.Solid;
            headerRange.Style.Fill.BackgroundColor.SetColor(Color.LightGray);

            foreach (var eventLocationModel in locationsFromUnit)
            {
                colNumber = 1;
                rowNumber += 1;
                ws.Cells[rowNumber, colNumber++].Value = eventLocationModel.Location.Name;
                if (shouldIncludePatientNames)
                {
                    // A location with no admitted patient leaves patientName null, which is
                    // written as an empty cell.
                    export.Patients.TryGetValue(eventLocationModel.Location.Id, out var patientName);
                    ws.Cells[rowNumber, colNumber].Style.WrapText = true;
                    ws.Cells[rowNumber, colNumber++].Value = patientName ?? string.Empty;
                }

                for (var level = 1; level <= export.NumberOfLevels; level++)
                {
                    IList<dynamic> assignments = eventLocationModel.Assignments().ToList();
                    // A location with fewer assignments than the current level leaves that cell
                    // empty but still moves to the next column, so the level columns stay aligned.
                    // For example, with 3 levels and one assignment, levels 2 and 3 stay blank.
                    if (assignments.Count() < level)
                    {
                        colNumber++;
                        continue;
                    }

                    // The default assignment for the level (kind null) comes first, followed by
                    // the per-event-kind assignments. Each entry becomes its own line in the
                    // wrapped cell.
                    var assignmentsList = ExportableEventAssignment.GetAssignments(eventLocationModel, level, null).ToList();
                    var overrideAssignments = ExportableEventAssignment.GetOverrideAssignments(eventLocationModel, level);
                    assignmentsList.AddRange(overrideAssignments);
                    var assignment = string.Join("\n", assignmentsList.Select(a => GetStaffDisplayString(a)));

                    ws.Cells[rowNumber, colNumber].Style.WrapText = true;
                    ws.Cells[rowNumber, colNumber++].Value = assignment;
                }
            }

            // Add border around table.
            var tableRange = ws.Cells[headerRowNumber, 1, ws.Dimension.End.Row, ws.Dimension.End.Column];
            // Applies medium borders to the range from the header row to the last used row and
            // column.
            tableRange.Style.Border.Top.Style = ExcelBorderStyle.Medium;
            tableRange.Style.Border.Bottom.Style = ExcelBorderStyle.Medium;
            tableRange.Style.Border.Left.Style = ExcelBorderStyle.Medium;
            tableRange.Style.Border.Right.Style = ExcelBorderStyle.Medium;

            rowNumber += 1; // New line after full table row for readability 
        }

        private void CreatePackage()
        {
            // Disposing the previous package first makes each export start from an empty workbook
            // rather than adding a second worksheet.
            excelPackage?.Dispose();
            excelPackage = new ExcelPackage();
            ExcelWorksheet worksheet = excelPackage.Workbook.Worksheets.Add(exportHeader.UnitName);

            // Sets the base font for the whole sheet before any content is written. AddHeader then
            // enlarges only the unit name cell.
            worksheet.Cells.Style.Font.Name = "Calibri";
            worksheet.Cells.Style.Font.Size = 11;

            var rowNumber = 1;
            AddHeader(worksheet, ref rowNumber);
            AddLocations(worksheet, ref rowNumber);
            // SetColumnWidth runs after the content so that Dimension covers every used column.
            SetColumnWidth(worksheet);
            DisableNumberAsTextWarning(worksheet);
        }

        private void SetColumnWidth(ExcelWorksheet ws)
        {
            // Set width for all columns to 30 characters.
            for (int col = 1; col <= ws.Dimension.End.Column; col++)
            {
                ws.Column(col).Width = 30;
            }
        }

        /// <summary>
        /// Edits the raw worksheet XML and adds an ignoredErrors element in the root's namespace.
        /// Its ignoredError child has sqref 1:1048576, which covers every row of the sheet, and
        /// numberStoredAsText set, so Excel does not flag numeric-looking text cells. The element
        /// is appended after the root's existing children.
        /// </summary>
        private void DisableNumberAsTextWarning(ExcelWorksheet worksheet)
        {
            var xmldoc = worksheet.WorksheetXml;
            var element = xmldoc.CreateNode(System.Xml.XmlNodeType.Element, "ignoredErrors",
                xmldoc.DocumentElement.NamespaceURI);
            var node = xmldoc.CreateNode(System.Xml.XmlNodeType.Element, "ignoredError",
                xmldoc.DocumentElement.NamespaceURI);

            element.AppendChild(node);

            var sqrefAttr = xmldoc.CreateAttribute("sqref");
            sqrefAttr.Value = "1:1048576";
            var numberStoredAsText = xmldoc.CreateAttribute("numberStoredAsText");
            numberStoredAsText.Value = "1";

            node.Attributes.Append(sqrefAttr);
            node.Attributes.Append(numberStoredAsText);

            xmldoc.LastChild.AppendChild(element);
        }
    }
}
