/*
 * Points the SQL Server proxy at remote class WS_JALVORO1.DB_HR.
 */
namespace wr_DBPSRU1
{
    public class DB_HR_WS : DB_SQLServer_WS
    {
        public DB_HR_WS()
        {
            setClass("WS_JALVORO1", "DB_HR");
        }
    }
}
