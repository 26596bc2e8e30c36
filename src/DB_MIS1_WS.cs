/*
 * Points the SQL Server proxy at remote class WS_JALVORO1.DB_MIS1.
 */
namespace wr_DBPSRU1
{
    public class DB_MIS1_WS : DB_SQLServer_WS
    {
        public DB_MIS1_WS()
        {
            setClass("WS_JALVORO1", "DB_MIS1");
        }
    }
}
