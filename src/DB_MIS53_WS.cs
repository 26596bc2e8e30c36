/*
 * Points the SQL Server proxy at remote class WS_JALVORO1.DB_MIS53.
 */
namespace wr_DBPSRU1
{
    public class DB_MIS53_WS : DB_SQLServer_WS
    {
        public DB_MIS53_WS()
        {
            setClass("WS_JALVORO1", "DB_MIS53");
        }
    }
}
