/*
 * Carriers for parameterised SQL: ParamInfo holds one named, typed parameter value, and
 * SqlAndPrarams pairs a statement with its parameter list.
 */
using System.Collections.Generic;
using System.Data;

namespace DataDB
{
    /// <summary>
    /// 一个SQL参数:参数名(如@id),类型,值
    /// </summary>
    public struct ParamInfo
    {
        public string myname;
        public DbType mytype;
        public object value;
    }
    /// <summary>
    /// 事务中的一条sql和它的参数
    /// </summary>
    public class SqlAndPrarams
    {
        public string sql;
        public List<ParamInfo> myparas;
    }
}
