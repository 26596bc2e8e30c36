// Stand-in for the back-end web service WS_JALVORO2/Service1.asmx, which can't be had here.
// It answers SOAP Port10 on System.Net.HttpListener at http://127.0.0.1:<port>/WS_JALVORO2/Service1.asmx;
// SQLite files in a data folder stand in for the databases (see DB_Sqlite.cs).
// Start: mono WS_JALVORO2.exe <port> <data folder>
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text;
using System.Xml;
using wr_DBPSRU1;
using wr_Lib1.Security;
using wr_Lib1.Zip;

namespace WS_JALVORO2
{
    public class Service1
    {
        string cKey;
        string cFolder;

        public static void Main(string[] args)
        {
            int nPort = int.Parse(args[0]);
            string cData = Path.GetFullPath(args.Length > 1 ? args[1] : "data");
            Directory.CreateDirectory(cData);

            Service1 ws = new Service1(cData);
            HttpListener hl = new HttpListener();
            hl.Prefixes.Add("http://127.0.0.1:" + nPort + "/WS_JALVORO2/");
            hl.Start();
            Console.WriteLine("WS_JALVORO2 stand-in: http://127.0.0.1:" + nPort + "/WS_JALVORO2/Service1.asmx, data in " + cData);
            while (true)
            {
                ws.Answer(hl.GetContext());
            }
        }

        public Service1(string cData)
        {
            cFolder = cData;
            // The protocol key, read from the project's own client at run time.
            cKey = (string)typeof(wr_WS1).GetField("cKey", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new wr_WS1());
        }

        void Answer(HttpListenerContext ctx)
        {
            string cBody;
            try
            {
                XmlDocument xd = new XmlDocument();
                xd.Load(ctx.Request.InputStream);
                XmlNode xn = xd.GetElementsByTagName("bBlock", "http://tempuri.org/")[0];
                if (xn == null || xn.ParentNode.LocalName != "Port10")
                {
                    throw new Exception("Only Port10 is served.");
                }
                byte[] bReturn = Port10(Convert.FromBase64String(xn.InnerText));
                cBody = "<Port10Response xmlns=\"http://tempuri.org/\"><Port10Result>" + Convert.ToBase64String(bReturn) + "</Port10Result></Port10Response>";
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                cBody = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
            }
            byte[] bOut = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + cBody + "</soap:Body></soap:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(bOut, 0, bOut.Length);
            ctx.Response.Close();
        }

        // The block is [CPU id, class, SP folder, method, parameter list, database name]; the answer goes back
        // encrypted with the protocol key followed by the CPU id.
        byte[] Port10(byte[] bBlock)
        {
            wr_Zip1 wrz = new wr_Zip1("");
            wr_Encrypt1 wre = new wr_Encrypt1("");
            ArrayList aBlock = new wr_ArrayParameter().Deserialization(wrz.DecompressString(wre.DecryptBin(bBlock, wre.ConvertStringToByteArray(cKey)))).getObject();

            ArrayList aPara = aBlock.Count > 4 ? (ArrayList)aBlock[4] : new ArrayList();
            string cDB = aBlock.Count > 5 ? aBlock[5].ToString() : "";
            string cReturn = Run(aBlock[1].ToString(), aBlock[3].ToString(), aPara, cDB);

            return wre.EncryptBin(wrz.CompressString(cReturn), wre.ConvertStringToByteArray(cKey + aBlock[0]));
        }

        string Run(string cClass, string cMethod, ArrayList aPara, string cDB)
        {
            try
            {
                object oClass;
                if (cClass.Equals("WS_JALVORO1.wr_WebClient"))
                {
                    oClass = new WS_JALVORO1.wr_WebClient();
                }
                else if (cClass.StartsWith("WS_JALVORO1.DB_"))
                {
                    string cName = cClass.Substring("WS_JALVORO1.DB_".Length);
                    if (cName.Equals("MIS0"))
                    {
                        cName = cDB;
                    }
                    oClass = new WS_JALVORO1.DB_Sqlite(Path.Combine(cFolder, cName + ".db"));
                }
                else
                {
                    return "Error: Unknown class " + cClass;
                }
                MethodInfo mi = oClass.GetType().GetMethod(cMethod);
                if (mi == null)
                {
                    return "Error: Unknown method " + cMethod;
                }
                return (string)mi.Invoke(oClass, aPara.ToArray());
            }
            catch (Exception ex)
            {
                return "Error: " + (ex.InnerException ?? ex).Message;
            }
        }
    }
}
