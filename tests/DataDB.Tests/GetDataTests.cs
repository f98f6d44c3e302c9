/*
 * Runs the SQLite GetData helpers against the folder of a TempStore class fixture, which xUnit
 * builds once for these tests; every call takes its Site path. The tests cover parameter binding,
 * multi-statement transactions with rollback and error logging, and the separate monthly history
 * store reached through GetDataHis.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Xunit;

namespace DataDB.Tests
{
    public class GetDataTests : IClassFixture<TempStore>
    {
        readonly string path;
        public GetDataTests(TempStore store) { path = store.Site; }

        [Fact]
        public void ParameterUpdateOfSeededRowIsReadBack()
        {
            var ps = new List<ParamInfo> { new ParamInfo { myname = "@type", mytype = DbType.String, value = "1" } };
            // ExecNoQ returns the affected row count, so 1 shows that the seeded istryoverdue row
            // exists and that @type was bound.
            Assert.Equal(1, GetData.ExecNoQ("update t_p1 set m2=@type where m1='istryoverdue'", ps, path));
            DataSet ds = GetData.GetDataSet("select m2 from t_p1 where m1='istryoverdue'", path);
            Assert.Equal("1", ds.Tables["table1"].Rows[0]["m2"]);
        }

        [Fact]
        public void TransactionWritesEveryStatement()
        {
            var sqls = new List<SqlAndPrarams>();
            foreach (long keyid in new[] { 11L, 12L })
                sqls.Add(new SqlAndPrarams
                {
                    sql = "insert into t_task_keylist(taskid,keyid,keyword) values(@taskid,@keyid,@keyword)",
                    myparas = new List<ParamInfo> {
                        new ParamInfo { myname = "@taskid", mytype = DbType.Int32, value = 7 },
                        new ParamInfo { myname = "@keyid", mytype = DbType.Int64, value = keyid },
                        new ParamInfo { myname = "@keyword", mytype = DbType.String, value = "鲜花" + keyid } }
                });
            Assert.True(GetData.EXECtrance(sqls, path));
            // Two queries yield the tables table1 and table2, and SQLite's count(*) comes back as
            // a long, hence 2L.
            DataSet ds = GetData.GetDataSet("select keyword from t_task_keylist where taskid=7 order by keyid",
                "select count(*) from t_task_keylist where taskid=7", path);
            Assert.Equal("鲜花11", ds.Tables["table1"].Rows[0]["keyword"]);
            Assert.Equal(2L, ds.Tables["table2"].Rows[0][0]);
        }

        [Fact]
        public void TransactionRollsBackWhenOneStatementFails()
        {
            // The second insert names a missing column, so EXECtrance returns false, the first
            // insert is undone, and the error text is written to weblog.txt in the store folder.
            bool ok = GetData.EXECtrance(new[] {
                "insert into t_log(descript,detail) values('rollback','x')",
                "insert into t_log(no_such_column) values(1)" }, path);
            Assert.False(ok);
            DataSet ds = GetData.GetDataSet("select count(*) from t_log where descript='rollback'", path);
            Assert.Equal(0L, ds.Tables[0].Rows[0][0]);
            Assert.Contains("no_such_column", File.ReadAllText(Path.Combine(path, "weblog.txt")));
        }

        [Fact]
        public void HistoryStoreIsItsOwnFile()
        {
            string table = "t_historyprice_" + DateTime.Now.Year + "_" + DateTime.Now.Month;
            Assert.Equal(1, GetDataHis.ExecNoQ("insert into " + table + "(keyid,price,oldprc,sdate) values(5,1.5,2,'2024-03-01 10:00:00')", path));
            // The history lives in GetDataHis's own file, where oldprc − price reads 2 − 1.5 =
            // 0.5. The same table queried through GetData yields a DataSet with no tables.
            DataSet his = GetDataHis.GetDataSet("select oldprc-price from " + table + " where keyid=5", path);
            Assert.Equal(0.5, his.Tables[0].Rows[0][0]);
            Assert.Empty(GetData.GetDataSet("select * from " + table, path).Tables);
        }
    }
}
