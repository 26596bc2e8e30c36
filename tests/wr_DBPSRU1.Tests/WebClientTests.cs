/*
 * Checks that wr_WebClient returns page bodies for GET and POST, and an error text for an address
 * nobody serves.
 */
using System;
using System.IO;
using System.Net;
using Xunit;
using wr_DBPSRU1;

[Collection("stand-in")]
public class WebClientTests
{
    public WebClientTests(StandIn oStandIn)
    {
    }

    [Fact]
    public void WebGet1_and_WebPost1_give_back_the_page_body()
    {
        string cUrl = "http://127.0.0.1:" + StandIn.FreePort() + "/page/";
        // The answer echoes the method, content type and body, and the non-ASCII text checks UTF-8
        // decoding.
        using (HttpListener hl = StandIn.Page(cUrl, r => r.HttpMethod + " " + r.ContentType + " [" + new StreamReader(r.InputStream).ReadToEnd() + "] สวัสดี"))
        {
            wr_WebClient wc = new wr_WebClient();

            Assert.Equal("GET  [] สวัสดี", wc.WebGet1(cUrl));
            Assert.Equal("POST application/x-www-form-urlencoded [a=1&b=two] สวัสดี", wc.WebPost1(cUrl, "a=1&b=two"));
            // A fresh port with no listener gives text starting "Error: " rather than an
            // exception.
            Assert.StartsWith("Error: ", wc.WebGet1("http://127.0.0.1:" + StandIn.FreePort() + "/none/"));
        }
    }
}
