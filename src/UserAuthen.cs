/*
 * Holds the static key that AllowDLL.getKey1 passes to cipher helpers.
 */
namespace wr_DBPSRU1
{
    public class UserAuthen
    {
        public static string cKey = "YOUR_KEY_HERE";
    }
}
