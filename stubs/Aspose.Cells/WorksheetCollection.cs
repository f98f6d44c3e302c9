// Stand-in for Aspose.Cells' worksheet collection (a paid library not used here): the sheets of a
// Workbook by index, as SydeRa.MKW_LGC_MyKeyWord.ReadExcel reads them.
using System.Collections.Generic;

namespace Aspose.Cells
{
    public class WorksheetCollection
    {
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        public Worksheet this[int index]
        {
            get { return sheets[index]; }
        }

        internal void Add(Worksheet sheet)
        {
            sheets.Add(sheet);
        }
    }
}
