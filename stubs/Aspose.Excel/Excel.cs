// Stand-in for the paid Aspose.Excel (not to be used): the workbook calls 010 zhoubao.aspx.cs makes
// (open a .xls template, write cells by name such as "B9", add a sheet, save), handed on to NPOI's HSSF.
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Aspose.Excel
{
    public class Excel
    {
        private HSSFWorkbook workbook = new HSSFWorkbook();

        public Worksheets Worksheets
        {
            get { return new Worksheets(workbook); }
        }

        public void Open(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                workbook = new HSSFWorkbook(fs);
        }

        public void Save(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                workbook.Write(fs);
        }
    }

    public class Worksheets
    {
        private readonly HSSFWorkbook workbook;

        internal Worksheets(HSSFWorkbook workbook)
        {
            this.workbook = workbook;
        }

        public Worksheet this[string sheetName]
        {
            get
            {
                ISheet sheet = workbook.GetSheet(sheetName);
                return sheet == null ? null : new Worksheet(sheet);
            }
        }

        /// <summary>Adds a sheet ("SheetN") and returns its index.</summary>
        public int Add()
        {
            workbook.CreateSheet("Sheet" + (workbook.NumberOfSheets + 1));
            return workbook.NumberOfSheets - 1;
        }
    }

    public class Worksheet
    {
        private readonly ISheet sheet;

        internal Worksheet(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public string Name
        {
            get { return sheet.SheetName; }
            set { sheet.Workbook.SetSheetName(sheet.Workbook.GetSheetIndex(sheet), value); }
        }

        public Cells Cells
        {
            get { return new Cells(sheet); }
        }
    }

    public class Cells
    {
        private readonly ISheet sheet;

        internal Cells(ISheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>A cell by its name, e.g. "B9".</summary>
        public Cell this[string cellName]
        {
            get
            {
                CellReference r = new CellReference(cellName);
                IRow row = sheet.GetRow(r.Row) ?? sheet.CreateRow(r.Row);
                return new Cell(row.GetCell(r.Col) ?? row.CreateCell(r.Col));
            }
        }
    }

    public class Cell
    {
        private readonly ICell cell;

        internal Cell(ICell cell)
        {
            this.cell = cell;
        }

        public void PutValue(string value)
        {
            cell.SetCellValue(value);
        }

        public void PutValue(int value)
        {
            cell.SetCellValue(value);
        }

        public void PutValue(double value)
        {
            cell.SetCellValue(value);
        }

        /// <summary>
        /// This stub stores a DateTime, a bool or any other non-numeric value as its ToString text,
        /// while Aspose's PutValue(object) keeps a DateTime as a date value and a bool as a boolean
        /// value. Only the listed numeric types become number cells, converted to double.
        /// </summary>
        public void PutValue(object value)
        {
            if (value is int || value is long || value is short || value is double || value is float || value is decimal)
                cell.SetCellValue(System.Convert.ToDouble(value));
            else
                cell.SetCellValue(value == null ? "" : value.ToString());
        }
    }
}
