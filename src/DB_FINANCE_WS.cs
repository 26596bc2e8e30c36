/*
 * Points the Oracle proxy at remote class WS_JALVORO1.DB_FINANCE.
 */
namespace wr_DBPSRU1
{
    public class DB_FINANCE_WS : DB_ORACLE_WS
    {
        public DB_FINANCE_WS()
        {
            setClass("WS_JALVORO1", "DB_FINANCE");
        }
    }
}
