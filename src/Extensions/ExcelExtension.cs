/*
 * Moves spreadsheet data between XLS or XLSX files and DataTables using NPOI. Both Import
 * overloads open the file and pick the XSSF or HSSF workbook and formula evaluator from the
 * extension found in the name. They take row 0 of a sheet as column names and turn every later row
 * into a DataRow, evaluating formulas and stripping double quotes; one overload reads a single
 * sheet by index and the other reads every sheet. The Export overloads write one sheet with a
 * header row and all values as text, and the second also restricts one column to a drop-down list.
 * Failures are written to Debug output and come back as null or -1.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;

namespace Garretor.Dispenser.Extensions
{
    public static class ExcelExtension
    {
        /// <summary>
        /// Index is the zero-based sheet position, and an index with no sheet makes GetSheetAt
        /// throw, so the method returns null. A sheet without row 0 yields an empty table with no
        /// columns.
        /// </summary>
        public static DataTable Import(string fileName, int Index)
        {
            DataTable dataTable = new DataTable();
            int firstDataRowIndex = 0;
            int lastRowIndex;

            try
            {
                using FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                IWorkbook workbook = null;
                IFormulaEvaluator evaluator = null;

                // .xlsx is tested first because .xls is also contained in it, and IndexOf > 0
                // matches the extension text anywhere after the first character. If neither
                // matches, workbook stays null, the next call throws and the method returns null.
                if (fileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    workbook = new XSSFWorkbook(fileStream);
                    evaluator = new XSSFFormulaEvaluator(workbook);
                }
                else if (fileName.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    workbook = new HSSFWorkbook(fileStream);
                    evaluator = new HSSFFormulaEvaluator(workbook);
                }
                // The workbook is built from the stream in its constructor, so the file is
                // released before the sheet is read; the using disposes it again at exit, which
                // does nothing on a closed stream.
                fileStream.Close();

                ISheet sheet = workbook.GetSheetAt(Index);
                if (sheet != null && sheet.GetRow(0) != null)
                {
                    IRow headerRow = sheet.GetRow(0);
                    // LastCellNum is one past the last cell index, so the loop stops before it.
                    int cellCount = headerRow.LastCellNum;
                    for (int columnIndex = headerRow.FirstCellNum; columnIndex < cellCount; columnIndex++)
                    {
                        ICell cell = headerRow.GetCell(columnIndex);
                        if (cell != null)
                        {
                            // Each non-null header cell becomes a column named by its text.
                            // StringCellValue throws for a numeric header cell and Columns.Add
                            // throws for a repeated name, and either one makes the import return
                            // null.
                            string cellValue = cell.StringCellValue;
                            if (cellValue != null)
                            {
                                DataColumn dataColumn = new DataColumn(cellValue);
                                dataTable.Columns.Add(dataColumn);
                            }
                        }
                    }

                    // Data starts after the sheet's first physical row, while headers are always
                    // read from row 0; the two agree when the sheet's first row is row 0.
                    firstDataRowIndex = sheet.FirstRowNum + 1;
                    lastRowIndex = sheet.LastRowNum;
                    for (int rowIndex = firstDataRowIndex; rowIndex <= lastRowIndex; ++rowIndex)
                    {
                        IRow row = sheet.GetRow(rowIndex);
                        if (row == null)
                        {
                            // Missing rows are skipped, so gaps in the sheet produce no DataRows.
                            continue;
                        }
                        DataRow dataRow = dataTable.NewRow();
                        // FirstCellNum is -1 for a row without cells, so it is clamped to 0.
                        // Values are stored by sheet column index, which matches the DataTable
                        // columns only when the header cells run from column 0 without gaps.
                        for (int columnIndex = Math.Max(0, (int)row.FirstCellNum); columnIndex < cellCount; columnIndex++)
                        {
                            // Missing or whitespace-only cells are left unset, so those fields
                            // stay DBNull.
                            if (row.GetCell(columnIndex) != null && row.GetCell(columnIndex).ToString().Trim() != string.Empty)
                            {
                                if (row.GetCell(columnIndex).CellType == CellType.Formula)
                                {
                                    // The evaluator computes the formula's result, and only
                                    // numeric and string results are stored, so boolean or error
                                    // results leave the field DBNull.
                                    var cell = evaluator.Evaluate(row.GetCell(columnIndex));
                                    if (cell.CellType == CellType.Numeric)
                                    {
                                        // The column was created without a DataType, so it holds
                                        // strings and the number is kept in its string form.
                                        dataRow[columnIndex] = cell.NumberValue;
                                    }
                                    else if (cell.CellType == CellType.String)
                                    {
                                        // Double quotes are removed from the value.
                                        dataRow[columnIndex] = cell.StringValue.Replace("\"", "");
                                    }
                                }
                                else
                                {
                                    // Other cells take NPOI's ToString text, so dates and numbers
                                    // appear as NPOI formats them, with double quotes removed.
                                    dataRow[columnIndex] = row.GetCell(columnIndex).ToString().Replace("\"", "");
                                }
                            }
                        }
                        // A row whose cells are all blank is still added, with every field DBNull.
                        dataTable.Rows.Add(dataRow);
                    }
                }
                return dataTable;
            }
            catch (Exception ex)
            {
                // Every failure, from a missing file to a bad header, ends here, and the caller
                // only sees null.
                Debug.WriteLine("Exception: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reads every sheet in workbook order into its own DataTable named after the sheet, using
        /// the same header and cell rules as the single-sheet overload. Any failure discards all
        /// the tables and returns null.
        /// </summary>
        public static List<DataTable> Import(string fileName)
        {
            List<DataTable> dataTables = new List<DataTable>();
            int firstDataRowIndex = 0;
            int lastRowIndex = 0;

            try
            {
                using FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                IWorkbook workbook = null;
                ISheet sheet = null;
                IFormulaEvaluator evaluator = null;

                if (fileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    workbook = new XSSFWorkbook(fileStream);
                    evaluator = new XSSFFormulaEvaluator(workbook);
                }
                else if (fileName.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    workbook = new HSSFWorkbook(fileStream);
                    evaluator = new HSSFFormulaEvaluator(workbook);
                }
                fileStream.Close();

                for (int tableIndex = 0; tableIndex < workbook.NumberOfSheets; tableIndex++)
                {
                    DataTable dataTable = new DataTable();
                    sheet = workbook.GetSheetAt(tableIndex);
                    dataTable.TableName = sheet.SheetName;
                    // A sheet without a row 0, such as an unused one, is added as an empty table.
                    if (sheet != null && sheet.GetRow(0) != null)
                    {
                        IRow headerRow = sheet.GetRow(0);
                        int cellCount = headerRow.LastCellNum;
                        for (int columnIndex = headerRow.FirstCellNum; columnIndex < cellCount; columnIndex++)
                        {
                            ICell cell = headerRow.GetCell(columnIndex);
                            if (cell != null)
                            {
                                string cellValue = cell.StringCellValue;
                                if (cellValue != null)
                                {
                                    DataColumn dataColumn = new DataColumn(cellValue);
                                    dataTable.Columns.Add(dataColumn);
                                }
                            }
                        }
                        firstDataRowIndex = sheet.FirstRowNum + 1;
                        lastRowIndex = sheet.LastRowNum;

                        for (int rowIndex = firstDataRowIndex; rowIndex <= lastRowIndex; ++rowIndex)
                        {
                            IRow row = sheet.GetRow(rowIndex);
                            if (row == null)
                            {
                                continue;
                            }
                            DataRow dataRow = dataTable.NewRow();
                            for (int columnIndex = Math.Max(0, (int)row.FirstCellNum); columnIndex < cellCount; columnIndex++)
                            {
                                if (row.GetCell(columnIndex) != null && row.GetCell(columnIndex).ToString().Trim() != string.Empty)
                                {
                                    if (row.GetCell(columnIndex).CellType == CellType.Formula)
                                    {
                                        var cell = evaluator.Evaluate(row.GetCell(columnIndex));
                                        if (cell.CellType == CellType.Numeric)
                                        {
                                            dataRow[columnIndex] = cell.NumberValue;
                                        }
                                        else if (cell.CellType == CellType.String)
                                        {
                                            dataRow[columnIndex] = cell.StringValue.Replace("\"", "");
                                        }
                                    }
                                    else
                                    {
                                        dataRow[columnIndex] = row.GetCell(columnIndex).ToString().Replace("\"", "");
                                    }
                                }
                            }
                            dataTable.Rows.Add(dataRow);
                        }
                    }
                    // Tables are added even when the sheet has no header row, so the list count
                    // equals the workbook's sheet count.
                    dataTables.Add(dataTable);
                }

                return dataTables;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Exception: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes the table to a new single-sheet workbook, with column names in row 0 and each
        /// DataRow below. It returns the number of sheet rows written, header included, or -1.
        /// </summary>
        public static int Export(string fileName, DataTable data)
        {
            int row = 0;
            int col = 0;
            int rowIndex = 0;

            IWorkbook workbook = null;
            ISheet sheet = null;
            using FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

            // FileMode.Create has already created or emptied the file, so a name with neither
            // extension leaves an empty file and returns -1.
            if (fileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0) // 2007版本
                workbook = new XSSFWorkbook();
            else if (fileName.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0) // 2003版本
                workbook = new HSSFWorkbook();

            try
            {
                if (workbook != null)
                {
                    sheet = workbook.CreateSheet();
                }
                else
                {
                    return -1;
                }

                IRow headerRow = sheet.CreateRow(0);
                for (col = 0; col < data.Columns.Count; col++)
                {
                    headerRow.CreateCell(col).SetCellValue(data.Columns[col].ColumnName);
                }
                rowIndex = 1;

                // rowIndex runs one ahead of row because row 0 holds the header, so with 3 data
                // rows it ends at 4, which is the value returned.
                for (row = 0; row < data.Rows.Count; row++, rowIndex++)
                {
                    IRow rowItem = sheet.CreateRow(rowIndex);
                    for (col = 0; col < data.Columns.Count; col++)
                    {
                        // Every value is written as text through ToString, so numbers are not
                        // stored as numeric cells and DBNull becomes an empty text cell.
                        rowItem.CreateCell(col).SetCellValue(data.Rows[row][col].ToString());
                    }
                }
                // The true argument leaves the stream open after Write, so it is closed here, or
                // by the using on an early return or exception.
                workbook.Write(fs, true);
                fs.Close();
                return rowIndex;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Exception: " + ex.Message);
                // Write failures and unsupported extensions both give -1.
                return -1;
            }
        }

        /// <summary>
        /// Produces the same output as the two-argument Export, plus a drop-down on zero-based
        /// column col that is restricted to vals. For example, col 2 with vals {"A","B"} limits
        /// column C below the header to A or B.
        /// </summary>
        public static int Export(string fileName, DataTable data, int col, string[] vals)
        {
            int row = 0;
            int column = 0;
            int rowIndex = 0;

            IWorkbook workbook = null;
            ISheet sheet = null;
            using FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

            if (fileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0) // 2007版本
                workbook = new XSSFWorkbook();
            else if (fileName.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0) // 2003版本
                workbook = new HSSFWorkbook();

            try
            {
                if (workbook != null)
                {
                    sheet = workbook.CreateSheet();
                }
                else
                {
                    return -1;
                }

                IRow headerRow = sheet.CreateRow(0);
                for (column = 0; column < data.Columns.Count; column++)
                {
                    headerRow.CreateCell(column).SetCellValue(data.Columns[column].ColumnName);
                }
                rowIndex = 1;

                for (row = 0; row < data.Rows.Count; row++, rowIndex++)
                {
                    IRow rowItem = sheet.CreateRow(rowIndex);
                    for (column = 0; column < data.Columns.Count; column++)
                    {
                        rowItem.CreateCell(column).SetCellValue(data.Rows[row][column].ToString());
                    }
                }

                // Rows 1 to 65535, the last row index that XLS allows, are covered whatever the data
                // length, so blank rows typed in later are checked too.
                CellRangeAddressList regions = new CellRangeAddressList(1, SpreadsheetVersion.EXCEL97.LastRowIndex, col, col);
                IDataValidation dataValidate = null;

                // workbook was created only when one of these extensions matched, so one branch
                // always runs and dataValidate is set here.
                if (fileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    XSSFDataValidationHelper helper = new XSSFDataValidationHelper((XSSFSheet)sheet);
                    // XLSX needs a validation helper bound to the sheet, while XLS builds the
                    // constraint and the validation directly.
                    dataValidate = helper.CreateValidation(helper.CreateExplicitListConstraint(vals), regions);
                }
                else if (fileName.IndexOf(".xls", StringComparison.OrdinalIgnoreCase) > 0)
                {
                    DVConstraint constraint = DVConstraint.CreateExplicitListConstraint(vals);
                    dataValidate = new HSSFDataValidation(regions, constraint);
                }
                // A typed value outside vals brings up this error box.
                dataValidate.CreateErrorBox("输入不合法", "请选择下拉列表内容");
                dataValidate.ShowPromptBox = true;
                sheet.AddValidationData(dataValidate);

                workbook.Write(fs, true);
                fs.Close();
                // Returns the header plus the data row count, as the other overload does; the
                // validation adds no rows.
                return rowIndex;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Exception: " + ex.Message);
                return -1;
            }
        }
    }
}
