/*
 * Configures a DB_SQLServer2_WS proxy for class DB_MIS0 with extra argument Mis57.
 */
namespace wr_DBPSRU1
{
    public class DB_MIS57_WS : DB_SQLServer2_WS
    {
        public DB_MIS57_WS()
        {
            setClass("WS_JALVORO1", "DB_MIS0", "Mis57");
        }
    }
}
