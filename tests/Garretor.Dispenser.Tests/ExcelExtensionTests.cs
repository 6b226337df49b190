/*
 * Round-trips DataTables through ExcelExtension in both .xlsx and .xls files, each test working in
 * its own temporary folder. Export writes a header row from the column names and returns a count.
 * Import reads one sheet by index or every sheet, and NPOI is used directly to inspect or build
 * workbooks. Unsupported extensions and missing files are expected to fail by return value.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Garretor.Dispenser.Extensions;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Garretor.Dispenser.Tests
{
    public class ExcelExtensionTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "excel-" + Guid.NewGuid());

        public ExcelExtensionTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static DataTable Items()
        {
            var table = new DataTable();
            table.Columns.Add("ItemName");
            table.Columns.Add("ItemDecimal");
            // The quotes in this name are expected to be absent after import. The integer 2 is
            // stored as text, since the column has the default string type.
            table.Rows.Add("Flow \"A\"", 2);
            table.Rows.Add("Volume", 3);
            return table;
        }

        [Theory]
        [InlineData("items.xlsx")]
        [InlineData("items.xls")]
        public void ExportThenImportGivesTheTableBackWithoutQuotes(string name)
        {
            var file = Path.Combine(_folder, name);

            // The returned 3 matches the header row plus the two data rows.
            Assert.Equal(3, ExcelExtension.Export(file, Items()));
            var table = ExcelExtension.Import(file, 0);

            Assert.Equal(new[] { "ItemName", "ItemDecimal" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Compared as one string, ordinally: a comparison of objects would pass over a NUL.
            Assert.Equal("Flow A|2;Volume|3", string.Join(";", table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray))));
        }

        [Theory]
        [InlineData("list.xlsx")]
        [InlineData("list.xls")]
        public void ExportWithAListValidatesThatColumn(string name)
        {
            var file = Path.Combine(_folder, name);
            var vals = new[] { "当班", "白班", "夜班" };

            // Column index 1 gets a drop-down of the three values; the single validation region
            // covers column 1 from row 1, below the header row.
            Assert.Equal(3, ExcelExtension.Export(file, Items(), 1, vals));

            using var stream = File.OpenRead(file);
            var validation = Assert.Single(WorkbookFactory.Create(stream).GetSheetAt(0).GetDataValidations());
            var region = Assert.Single(validation.Regions.CellRangeAddresses);
            Assert.Equal((1, 1, 1), (region.FirstColumn, region.LastColumn, region.FirstRow));
            Assert.Equal(vals, validation.ValidationConstraint.ExplicitListValues);
        }

        private static string Shifts(DataTable table)
        {
            return string.Join("|", table.Rows.Cast<DataRow>().Select(r => r["Shift"]));
        }

        [Fact]
        public void ImportAllSheetsGivesOneTablePerSheetInOrder()
        {
            var file = Path.Combine(_folder, "shifts.xlsx");
            using (var workbook = new XSSFWorkbook())
            {
                foreach (var sheetName in new[] { "Day", "Night" })
                {
                    var sheet = workbook.CreateSheet(sheetName);
                    sheet.CreateRow(0).CreateCell(0).SetCellValue("Shift");
                    // A row that exists but holds no cells is read as a blank row.
                    sheet.CreateRow(1);
                    sheet.CreateRow(2).CreateCell(0).SetCellValue(sheetName + " work");
                }
                // An unused sheet without rows is read as an empty table.
                workbook.CreateSheet("Unused");
                using var stream = File.Create(file);
                workbook.Write(stream);
            }

            // Without a sheet index every sheet is read, and each table is named after its sheet.
            var tables = ExcelExtension.Import(file);

            Assert.Equal(new[] { "Day", "Night", "Unused" }, tables.Select(t => t.TableName));
            // The empty row 1 reads as an empty Shift, which gives a leading "|" before the row 2
            // text. The sheet with no rows gives an empty string.
            Assert.Equal(new[] { "|Day work", "|Night work", "" }, tables.Select(Shifts));
            Assert.Equal("|Day work", Shifts(ExcelExtension.Import(file, 0)));
        }

        [Fact]
        public void UnsupportedOrMissingFilesFail()
        {
            // A .csv name is refused with -1 instead of an exception, and importing a missing file
            // gives null from both overloads.
            Assert.Equal(-1, ExcelExtension.Export(Path.Combine(_folder, "items.csv"), Items()));
            Assert.Null(ExcelExtension.Import(Path.Combine(_folder, "missing.xlsx"), 0));
            Assert.Null(ExcelExtension.Import(Path.Combine(_folder, "missing.xlsx")));
        }
    }
}
