/*
 * Static business-layer helpers that forward calls to NRM_DAL_KeyWordNaturalRanking and shape its
 * results into strings. They produce status messages, a pipe-joined record, an HTML option list,
 * or a SQL filter fragment for the paging query.
 */
using DB.BU;
using System.Data;
using System.Text;

namespace SydeRa
{
   public class NRM_BO_KeyWordNaturalRanking
    {
          
       public NRM_BO_KeyWordNaturalRanking()
        {
        }

       public static string SetUpList(string strlist)
       {
           // Only a return value of exactly 1 gives the success message. Any other value, such as
           // 0 or 2, gives the failure text.
           int res = NRM_DAL_KeyWordNaturalRanking.UpListInfor(strlist, 16);
           if (res==1)
           {
               return "数据添加成功";
           }
           else
           {
               return "数据添加失败";
           }
       }

       public static string GetList(int type)
       {
           string restr = "";
           DataSet ds = NRM_DAL_KeyWordNaturalRanking.SetUpList(type);
           if (ds!=null&&ds.Tables!=null&&ds.Tables.Count>0&&ds.Tables[0].Rows.Count>0)
           {
               // Only the first row is read, as "taskcontent;|tyid|state", for example "abc;|5|1".
               // With no rows the result stays an empty string.
               restr = ds.Tables[0].Rows[0]["taskcontent"] + ";|" + ds.Tables[0].Rows[0]["tyid"] + "|" + ds.Tables[0].Rows[0]["state"];
           }

           return restr.ToString();
       }

       public static string Getkeyword()
       {
           StringBuilder str = new StringBuilder();
           DataSet ds = NRM_DAL_KeyWordNaturalRanking.Getkeyword();
           // A fixed option with value -1 is added first, so the list has an entry even when no
           // tags exist.
           str.Append("<option  value='-1'>选择标签</option>");
           foreach (DataRow dr in ds.Tables[0].Rows)
           {
               str.Append(" <option value='" + dr["id"] + "'>");
               // Tag names are HTML-encoded, while ids are inserted as they are.
               str.Append(System.Web.HttpUtility.HtmlEncode(dr["tagName"].ToString()) + "</option>");
           }
           return str.ToString();
       }

       public static DataSet Get_KeyWordNaturalRanking_Infor(int accountid, string strSort, string strvlue, int isid,
         string keyword, int selvalue, int pagesize, int pageindex, int engineid, out int conAll)
       {
           string str = " ";
           // A selvalue of 1 keeps rows where mypos is below despos, and 2 keeps the reverse. Any
           // other value adds no position clause.
           if (selvalue == 1)
               str += "  AND mypos < despos  ";
           if (selvalue == 2)
               str += "  AND mypos > despos  ";
           if (keyword != "")
           {
               // Doubling single quotes keeps the keyword inside the SQL literal, so O'Neil
               // becomes O''Neil. It then matches as a substring in keyword, myweb or desweb.
               keyword = keyword.Replace("'", "''");
               str += " and ( keyword like '%" + keyword + "%'";
               str += " OR myweb  like '%" + keyword + "%'";
               str += " OR desweb  like '%" + keyword + "%'";
               str += " )";
           }
           return NRM_DAL_KeyWordNaturalRanking.Get_KeyWordNaturalRanking_Infor(accountid, strSort, strvlue, isid, str, pagesize, pageindex, engineid, out conAll);
       }

       public static string Get_state(int tykeyid)
       {
           return NRM_DAL_KeyWordNaturalRanking.Get_state(tykeyid);
       }

       public static string TagContrast(string tag)
       {
           string restr = "";
           DataSet ds = NRM_DAL_KeyWordNaturalRanking.TagContrast(tag);
           // Any matching row produces the exists message. An empty string means the tag is
           // unused.
           if (ds!=null&&ds.Tables!=null&&ds.Tables.Count>0&&ds.Tables[0].Rows.Count>0)
           {
              restr = "标签已存在"; 
           }

           return restr;
       }
    }
    
}
