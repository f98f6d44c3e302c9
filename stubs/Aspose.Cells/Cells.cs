// Stand-in for Aspose.Cells.Cells (a paid library not used here): only the members that
// SydeRa.MKW_LGC_MyKeyWord.ReadExcel calls, over an NPOI sheet. Cell text is the text Excel shows
// (NPOI DataFormatter, formulas evaluated).
using System.Data;
using NPOI.SS.UserModel;

namespace Aspose.Cells
{
    public class Cells
    {
        private readonly ISheet sheet;
        private readonly IFormulaEvaluator evaluator;
        private readonly DataFormatter formatter = new DataFormatter();

        internal Cells(ISheet sheet, IFormulaEvaluator evaluator)
        {
            this.sheet = sheet;
            this.evaluator = evaluator;
        }

        /// <summary>
        /// Zero-based index of the last row holding data; -1 when the sheet is empty.
        /// </summary>
        public int MaxDataRow
        {
            get
            {
                for (int r = sheet.LastRowNum; r >= 0; r--)
                {
                    if (LastDataColumn(sheet.GetRow(r)) >= 0)
                        return r;
                }
                return -1;
            }
        }

        /// <summary>
        /// Zero-based index of the last column holding data in any row; -1 when the sheet is empty.
        /// </summary>
        public int MaxDataColumn
        {
            get
            {
                int max = -1;
                for (int r = 0; r <= sheet.LastRowNum; r++)
                {
                    int c = LastDataColumn(sheet.GetRow(r));
                    if (c > max)
                        max = c;
                }
                return max;
            }
        }

        /// <summary>
        /// Copies a block of cells into a DataTable of text columns. With exportColumnName the block's
        /// first row gives the column names (an empty or repeated name becomes "Column" + its number)
        /// and the rows after it are the data.
        /// </summary>
        public DataTable ExportDataTableAsString(int firstRow, int firstColumn, int totalRows, int totalColumns, bool exportColumnName)
        {
            DataTable table = new DataTable();
            for (int c = 0; c < totalColumns; c++)
            {
                string name = exportColumnName ? GetText(firstRow, firstColumn + c) : "";
                if (name == "" || table.Columns.Contains(name))
                    name = "Column" + (c + 1);
                table.Columns.Add(name, typeof(string));
            }
            for (int r = exportColumnName ? 1 : 0; r < totalRows; r++)
            {
                DataRow row = table.NewRow();
                for (int c = 0; c < totalColumns; c++)
                    row[c] = GetText(firstRow + r, firstColumn + c);
                table.Rows.Add(row);
            }
            return table;
        }

        private string GetText(int rowIndex, int columnIndex)
        {
            IRow row = sheet.GetRow(rowIndex);
            ICell cell = row == null ? null : row.GetCell(columnIndex);
            return cell == null ? "" : formatter.FormatCellValue(cell, evaluator);
        }

        private int LastDataColumn(IRow row)
        {
            if (row == null)
                return -1;
            for (int c = row.LastCellNum - 1; c >= 0; c--)
            {
                ICell cell = row.GetCell(c);
                if (cell != null && cell.CellType != CellType.Blank)
                    return c;
            }
            return -1;
        }
    }
}
