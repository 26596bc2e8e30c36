/*
 * Points the SQL Server proxy at remote class WS_JALVORO1.DB_TABIAN_SQL.
 */
namespace wr_DBPSRU1
{
    public class DB_TABIAN_SQL_WS : DB_SQLServer_WS
    {
        public DB_TABIAN_SQL_WS()
        {
            setClass("WS_JALVORO1", "DB_TABIAN_SQL");
        }
    }
}
