/*
 * Wraps the Service1 web service proxy so its Url can be set from a full address or a host name,
 * using wr_WS1's WS_JALVORO2/Service1.asmx path.
 */
using wr_DBPSRU1.WS_JALVORO1;

namespace wr_DBPSRU1
{
    public class WS_Server1 : Service1
    {
        public WS_Server1() { }
        public WS_Server1(string cUrl)
        {
            setURL(cUrl);
        }
        public void setURL(string cUrl)
        {
            this.Url = cUrl;
        }
        public void setServer(string cHost)
        {
            this.Url = "http://" + cHost + "/WS_JALVORO2/Service1.asmx";
        }
    }
}
