/*
 * Points the Oracle proxy at remote class WS_JALVORO1.DB_TABIAN.
 */
namespace wr_DBPSRU1
{
    public class DB_TABIAN_WS : DB_ORACLE_WS
    {
        public DB_TABIAN_WS()
        {
            setClass("WS_JALVORO1", "DB_TABIAN");
        }
    }
}
