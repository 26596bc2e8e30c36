/*
 * Configures a DB_SQLServer2_WS proxy for class DB_MIS0 with extra argument MIS62.
 */
namespace wr_DBPSRU1
{
    public class DB_MIS62_WS : DB_SQLServer2_WS
    {
        public DB_MIS62_WS()
        {
            setClass("WS_JALVORO1", "DB_MIS0", "MIS62");
        }
    }
}
