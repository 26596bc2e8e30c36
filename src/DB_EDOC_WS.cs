/*
 * Points the SQL Server proxy at remote class WS_JALVORO1.DB_EDOC.
 */
namespace wr_DBPSRU1
{
    public class DB_EDOC_WS : DB_SQLServer_WS
    {
        public DB_EDOC_WS()
        {
            setClass("WS_JALVORO1", "DB_EDOC");
        }
    }
}
