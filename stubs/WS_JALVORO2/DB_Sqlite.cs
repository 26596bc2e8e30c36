// Part of the stand-in web service: SQLite through Mono.Data.Sqlite stands in for SQL Server and Oracle.
// WS_JALVORO1.DB_<name> uses <name>.db in the data folder, DB_MIS0 the database name sent with it.
using System;
using System.Collections;
using System.Data;
using Mono.Data.Sqlite;
using wr_DBPSRU1;

namespace WS_JALVORO1
{
    public class DB_Sqlite
    {
        string cFile;

        public DB_Sqlite(string cDbFile)
        {
            cFile = cDbFile;
        }

        public string SQLSelectSchema(string cStmt)
        {
            return Select(new ArrayList(new object[] { cStmt }));
        }
        public string SQLSelectSchemaSet(string xStmt)
        {
            return Select(new wr_ArrayParameter().Deserialization(xStmt).getObject());
        }
        public string SQLExecute(string cStmt)
        {
            return Execute(new ArrayList(new object[] { cStmt }), new wr_GenSQLStatement(), false);
        }
        public string SQLExecuteSet(string xStmt)
        {
            return Execute(new wr_ArrayParameter().Deserialization(xStmt).getObject(), new wr_GenSQLStatement(), false);
        }
        public string SQLExecuteRun(string xStmt)
        {
            wr_GenSQLStatement gs = new wr_GenSQLStatement().Deserialization(xStmt);
            return Execute(gs.getStatement(), gs, false);
        }
        public string SQLExecuteRun2(string xStmt)
        {
            wr_GenSQLStatement gs = new wr_GenSQLStatement().Deserialization(xStmt);
            return Execute(gs.getStatement(), gs, true);
        }

        // One table a statement: "Table", "Table1", ...; answers [schema XML, data XML].
        string Select(ArrayList aStmt)
        {
            try
            {
                using (SqliteConnection conn = new SqliteConnection("Data Source=" + cFile))
                {
                    conn.Open();
                    DataSet ds = new DataSet();
                    for (int i = 0; i < aStmt.Count; i++)
                    {
                        SqliteDataAdapter da = new SqliteDataAdapter(aStmt[i].ToString(), conn);
                        da.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        da.Fill(ds, i == 0 ? "Table" : "Table" + i);
                    }
                    wr_ArrayParameter wrap = new wr_ArrayParameter();
                    wrap.Add(ds.GetXmlSchema());
                    wrap.Add(ds.GetXml());
                    return wrap.Serialization();
                }
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }

        // The statements in one transaction, answering rows affected. Where cRunSelect is set, the running
        // number (column nFieldRun of its first row plus nStepRun, padded to nPadRun digits) stands for
        // cHeadRun in each statement and in cRunUpdate, which runs after them; Run2 answers "rows,number".
        string Execute(ArrayList aStmt, wr_GenSQLStatement gs, bool lRun2)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + cFile))
            {
                conn.Open();
                SqliteTransaction tr = conn.BeginTransaction();
                try
                {
                    string cRun = "";
                    if (gs.cRunSelect.Length > 0)
                    {
                        using (SqliteDataReader dr = new SqliteCommand(gs.cRunSelect, conn, tr).ExecuteReader())
                        {
                            dr.Read();
                            cRun = (Convert.ToInt64(dr[gs.nFieldRun]) + gs.nStepRun).ToString().PadLeft(gs.nPadRun, '0');
                        }
                    }
                    int nRows = 0;
                    foreach (object oStmt in aStmt)
                    {
                        nRows += new SqliteCommand(Running(oStmt.ToString(), gs, cRun), conn, tr).ExecuteNonQuery();
                    }
                    if (gs.cRunUpdate.Length > 0)
                    {
                        new SqliteCommand(Running(gs.cRunUpdate, gs, cRun), conn, tr).ExecuteNonQuery();
                    }
                    tr.Commit();
                    return lRun2 ? nRows + "," + cRun : nRows.ToString();
                }
                catch (Exception ex)
                {
                    tr.Rollback();
                    return "Error: " + ex.Message;
                }
            }
        }
        string Running(string cStmt, wr_GenSQLStatement gs, string cRun)
        {
            return cRun.Length > 0 ? cStmt.Replace(gs.cHeadRun, cRun) : cStmt;
        }
    }
}
