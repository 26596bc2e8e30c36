/*
 * Sends a web request through a remote call: WebPost1 passes a URL and parameter text, WebGet1
 * only a URL, to wr_WS1.Port10 together with a remote class and method name, and a good reply is
 * Base64 text decoded into a string.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;

namespace wr_DBPSRU1
{
	/// <summary>
	/// Summary description for wr_WebClient.
	/// </summary>
	public class wr_WebClient
	{
		public wr_WebClient()
		{
		}

		public	String WebPost1(String cUrl, String cPara)
		{
			String cResult = "ER : ";
			wr_WS1 o1 = new wr_WS1();
			ArrayList aPara  = new ArrayList();
			aPara.Add(cUrl);
			aPara.Add(cPara);
			cResult    = o1.Port10("WS_JALVORO1.wr_WebClient", "", "WebPost1", aPara);	// Class Path, SP Folder, Method Name, Array Parameter
			// Replies that CheckError flags, and the reply "0", are returned as they are; a decode
			// failure returns "Error: " followed by the message.
			if(!o1.CheckError(cResult)){
				if(!cResult.Trim().Equals("0")){
					try{
						wr_Lib1.Security.wr_Base64 o2	= new wr_Lib1.Security.wr_Base64();
						cResult	   = o2.ConvertByteArrayToString(o2.Base64Decoder(cResult));
					}catch(Exception ex){
						cResult    = "Error: " + ex.Message;
					}
				}
			}
			return cResult;
		}
		public	String WebGet1(String cUrl)
		{
			String cResult = "ER : ";
			wr_WS1 o1 = new wr_WS1();
			ArrayList aPara  = new ArrayList();
			aPara.Add(cUrl);
			cResult    = o1.Port10("WS_JALVORO1.wr_WebClient", "", "WebGet1", aPara);	// Class Path, SP Folder, Method Name, Array Parameter
			// Same reply handling as WebPost1.
			if(!o1.CheckError(cResult)){
				if(!cResult.Trim().Equals("0")){
					try{
						wr_Lib1.Security.wr_Base64 o2	= new wr_Lib1.Security.wr_Base64();
						cResult	   = o2.ConvertByteArrayToString(o2.Base64Decoder(cResult));
					}catch(Exception ex){
						cResult    = "Error: " + ex.Message;
					}
				}
			}
			return cResult;
		}
	}
}
