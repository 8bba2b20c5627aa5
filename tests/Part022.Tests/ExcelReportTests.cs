/*
 * Checks the Excel export of the patient assignment report from start to finish. A Shift fixture
 * assigns Ann to level index 0 and Bo to index 1, and the report is written to a temporary .xlsx
 * file. The file is then reopened with EPPlus, and the worksheet named after the unit is read cell
 * by cell.
 */
using System.IO;
using System.Resources;
using System.Security.Claims;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Excel;
using OfficeOpenXml;
using Xunit;

namespace Part022.Tests
{
    public class ExcelReportTests
    {
        [Fact]
        public void TheWorkbookHoldsTheAssignmentsItWasGiven()
        {
            var shift = new Shift();
            shift.Core.Assign(shift.Ann, 0);
            shift.Core.Assign(shift.Bo, 1);
            // Load fills the uninitialized unit's fields with the unit name "Ward 3", the "Day"
            // shift, the rooms and this core model, which is everything the header and the sheet
            // read.
            shift.Load();
            // The export window's view model builds the header and the report this way.
            var resources = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource", typeof(ExcelReport).Assembly);
            // The header's user line is checked to end with "Eva Berg", the given name and surname
            // claims joined by a space.
            var user = new ClaimsIdentity(new[]
            {
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname", "Eva"),
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname", "Berg"),
            });
            // A random name in the temp folder keeps repeated runs from colliding, and the test
            // deletes the file after reading it.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (var report = new ExcelReport(new ExcelHeader(shift.Unit, resources, user), shift.Unit, resources, false, true))
            {
                report.ToExcelFile(path);
            }

            using (var package = new ExcelPackage(new FileInfo(path)))
            {
                // The sheet is looked up by the unit name, so the name Load set also becomes the
                // sheet's name.
                var sheet = package.Workbook.Worksheets["Ward 3"];
                Assert.Equal("Ward 3", sheet.Cells[1, 1].Text);
                // Only the ends of rows 2 and 3 are pinned down: the shift name at the start and
                // the user's name at the end.
                Assert.StartsWith("Day", sheet.Cells[2, 1].Text);
                Assert.EndsWith("Eva Berg", sheet.Cells[3, 1].Text);
                // Row 4 is not checked. Row 5 holds the headers, with one Level column for each of
                // the two assignable levels the fixture gives each event.
                Assert.Equal(new[] { "Locations", "Level", "Level" }, new[] { sheet.Cells[5, 1].Text, sheet.Cells[5, 2].Text, sheet.Cells[5, 3].Text });
                foreach (var row in new[] { 6, 7 })
                {
                    // Rows 6 and 7 are Bed 1 and Bed 2, since the row minus 5 gives the bed
                    // number. Ann shows her call id 42 after her name, and Bo, who has no device
                    // address, shows none.
                    Assert.Equal("Bed " + (row - 5), sheet.Cells[row, 1].Text);
                    Assert.Equal("Ann Lee 42", sheet.Cells[row, 2].Text);
                    Assert.Equal("Bo Ek", sheet.Cells[row, 3].Text);
                }
                // The used range ends at row 7, so nothing is written after the two bed rows.
                Assert.Equal(7, sheet.Dimension.End.Row);
            }
            File.Delete(path);
        }
    }
}
