/*
 * Holds a numeric range from iStart to iEnd, with an iCount tally that starts at zero and a
 * display label built from the bounds: (5,5) gives "5", (10,0xFFFFFF) gives "10+", and (1,4) gives
 * "1-4".
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace DB.BU.ga
{
    class GABlock
    {
        public int iStart;
        public int iEnd;
        public int iCount;
        public string strName;
        public GABlock(int i1, int i2)
        {
            iStart = i1;
            iEnd = i2;
            iCount = 0;
            if (i1 == i2) strName = i1.ToString();
            else if (i2 == 0xFFFFFF) strName = i1.ToString() + "+";
            else strName = i1.ToString() + "-" + i2.ToString();
        }  
    }
}
