// Stand-in for Aspose.Cells.Workbook (a paid library not used here): only the members that
// SydeRa.MKW_LGC_MyKeyWord.ReadExcel calls. The file is read with NPOI (.xls and .xlsx).
using System.IO;
using NPOI.SS.UserModel;

namespace Aspose.Cells
{
    public class Workbook
    {
        private WorksheetCollection worksheets = new WorksheetCollection();

        public WorksheetCollection Worksheets
        {
            get { return worksheets; }
        }

        /// <summary>
        /// Reads the workbook file; its sheets replace those held.
        /// </summary>
        public void Open(string fileName)
        {
            IWorkbook book;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                book = WorkbookFactory.Create(stream);
            }
            worksheets = new WorksheetCollection();
            IFormulaEvaluator evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                worksheets.Add(new Worksheet(new Cells(book.GetSheetAt(i), evaluator)));
            }
        }
    }
}
