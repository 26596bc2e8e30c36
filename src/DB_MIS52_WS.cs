/*
 * Points the SQL Server proxy at remote class WS_JALVORO1.DB_MIS52.
 */
namespace wr_DBPSRU1
{
    public class DB_MIS52_WS : DB_SQLServer_WS
    {
        public DB_MIS52_WS()
        {
            setClass("WS_JALVORO1", "DB_MIS52");
        }
    }
}
