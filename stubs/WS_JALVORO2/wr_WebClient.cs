// Part of the stand-in web service: fetches a URL for wr_DBPSRU1.wr_WebClient and answers the body in Base64.
using System;
using System.Net;
using System.Text;

namespace WS_JALVORO1
{
    public class wr_WebClient
    {
        public string WebGet1(string cUrl)
        {
            try
            {
                return Convert.ToBase64String(new WebClient().DownloadData(cUrl));
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }
        public string WebPost1(string cUrl, string cPara)
        {
            try
            {
                WebClient wc = new WebClient();
                wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return Convert.ToBase64String(wc.UploadData(cUrl, Encoding.UTF8.GetBytes(cPara)));
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }
    }
}
