// Stand-in for Aspose.Cells.Worksheet (a paid library not used here): only Cells, which
// SydeRa.MKW_LGC_MyKeyWord.ReadExcel reads.
namespace Aspose.Cells
{
    public class Worksheet
    {
        private readonly Cells cells;

        internal Worksheet(Cells cells)
        {
            this.cells = cells;
        }

        public Cells Cells
        {
            get { return cells; }
        }
    }
}
