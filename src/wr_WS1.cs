/*
 * Carries a request to the remote service: the caller's class, method and parameter list are
 * serialized with the CPU id, compressed, encrypted and posted through WS_Server1.Port10, and the
 * reply is decrypted and decompressed back to text. The server URL comes from the host passed to
 * the constructor, else the first line of Server.dat, else the built-in default. Connection and
 * decryption failures come back as strings starting with "Error", which CheckError detects.
 * AllowDLL supplies the key for the zip and cipher helpers, and GalsalorString turns short arrays
 * into the request key text.
 */
using System;
using System.Collections;
using System.IO;
using wr_Lib1.Security;
using wr_Lib1.Zip;

namespace wr_DBPSRU1
{
    public class wr_WS1
    {
        /// <summary>
        /// Default endpoint, kept when Server.dat is missing or cannot be read.
        /// </summary>
        string cURL = "http://203.0.113.10/WS_JALVORO2/Service1.asmx";

        /// <summary>
        /// Request key built by GalsalorString.ShortArrayToString; requests are encrypted with it
        /// alone and replies with it followed by the CPU id.
        /// </summary>
        string cKey = new GalsalorString().ShortArrayToString(new short[] { 0 });
        /// <summary>
        /// Replaced by the hardware CPU id in both constructors.
        /// </summary>
        string cCPU = "X";

        public wr_WS1()
        {
            setServer();
            // Read after the URL is set; the id becomes the first item of every request.
            cCPU = new wr_Lib1.wr_GetHardwareInfo().GetCPUId();
        }
        public wr_WS1(string cHost)
        {
            setServer(cHost);
            cCPU = new wr_Lib1.wr_GetHardwareInfo().GetCPUId();
        }
        public void setURL(string cUrl)
        {
            cURL = cUrl;
        }
        public void setServer(string cHost)
        {
            cURL = "http://" + cHost + "/WS_JALVORO2/Service1.asmx";
        }
        /// <summary>
        /// Takes only the first line of Server.dat in the working directory as the host; if the
        /// file is absent or reading throws, cURL keeps its previous value.
        /// </summary>
        public void setServer()
        {
            string cFile = "Server.dat";
            string cHost = "";

            if (File.Exists(cFile))
            {
                try
                {
                    StreamReader sr = new StreamReader(cFile);
                    cHost = sr.ReadLine();
                    sr.Close();
                    cURL = "http://" + cHost + "/WS_JALVORO2/Service1.asmx";
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds a four-item request: CPU id, class, data, method.
        /// </summary>
        public string Port10(string cClass, string cDatas, string cMethod)
        {
            string cReturn = "";
            wr_ArrayParameter wrap = new wr_ArrayParameter();

            wrap.Add(cCPU);
            wrap.Add(cClass);
            wrap.Add(cDatas);
            wrap.Add(cMethod);

            string cBlock = wrap.Serialization();

            cReturn = toPort10(cBlock);

            return cReturn;
        }
        /// <summary>
        /// Passes an empty remark, which keeps the remark out of the request.
        /// </summary>
        public string Port10(string cClass, string cDatas, string cMethod, ArrayList aPara)
        {
            return Port10(cClass, cDatas, cMethod, aPara, "");
        }
        /// <summary>
        /// The request holds CPU id, class, data, method and parameter list in that order, plus the
        /// remark as a sixth item only when it is non-empty.
        /// </summary>
        public string Port10(string cClass, string cDatas, string cMethod, ArrayList aPara, string cRemark)
        {
            string cReturn = "";
            wr_ArrayParameter wrap = new wr_ArrayParameter();

            wrap.Add(cCPU);
            wrap.Add(cClass);
            wrap.Add(cDatas);
            wrap.Add(cMethod);
            wrap.Add(aPara);
            if (cRemark.Length > 0)
            {
                wrap.Add(cRemark);
            }

            string cBlock = wrap.Serialization();

            cReturn = toPort10(cBlock);

            return cReturn;
        }
        /// <summary>
        /// Compresses then encrypts the request with cKey, and decrypts the reply with cKey plus
        /// the CPU id before decompressing it. Returns "Error: Can't Connect." when the call throws
        /// and "Error: Can't Decrypt." when the reply cannot be decoded.
        /// </summary>
        private string toPort10(string cBlock)
        {
            string cReturn = "";
            wr_Zip1 wrz = new wr_Zip1(new AllowDLL().getKey1());
            wr_Encrypt1 wre = new wr_Encrypt1(new AllowDLL().getKey1());

            byte[] aKey = wre.ConvertStringToByteArray(cKey);
            byte[] aKeyCPU = wre.ConvertStringToByteArray(cKey + cCPU);

            byte[] bBlock = wre.EncryptBin(wrz.CompressString(cBlock), aKey);

            try
            {

                // A new proxy is created per call, aimed at cURL, and disposed after the reply
                // arrives.
                WS_Server1 ws = new WS_Server1(cURL);
                byte[] aReturn = ws.Port10(bBlock);
                ws.Dispose();

                try
                {
                    cReturn = wrz.DecompressString(wre.DecryptBin(aReturn, aKeyCPU));
                }
                catch
                {
                    cReturn = "Error: Can't Decrypt.";
                }
            }
            catch
            {
                cReturn = "Error: Can't Connect.";
            }
            return cReturn;
        }
        /// <summary>
        /// True only for text longer than five characters that starts with "Error": "Error: Can't
        /// Connect." gives true, while "Error" alone or "0" gives false.
        /// </summary>
        public bool CheckError(string cData)
        {
            bool xReturn = false;
            if (cData.Length > 5)
            {
                if (cData.Substring(0, 5).Equals("Error"))
                {
                    xReturn = true;
                }
            }
            return xReturn;
        }
    }

    /// <summary>
    /// Converts between text and short arrays through the Windows-874 encoding, offsetting each
    /// byte by the next cGalsalor entry and wrapping to the first entry after the last.
    /// </summary>
    class GalsalorString
    {
        short[] cGalsalor = new short[] { 0 };
        public short[] StringToShortArray(string cStr)
        {
            byte[] bByte = System.Text.Encoding.GetEncoding("Windows-874").GetBytes(cStr);
            short[] xByte = new short[bByte.Length];

            int nLenGalsalor = cGalsalor.Length;
            int iGalsalor = 0;

            short nByte;

            for (int i = 0; i < bByte.Length; i++)
            {
                nByte = bByte[i];
                // Storing in a short lets a byte plus its offset exceed 255 without loss; the
                // reverse methods subtract and cast back to byte.
                nByte = (short)(nByte + cGalsalor[iGalsalor]);
                xByte[i] = nByte;
                iGalsalor++;

                if (iGalsalor >= nLenGalsalor)
                {
                    iGalsalor = 0;
                }
            }
            return xByte;
        }
        public string ShortArrayToString(short[] bByte)
        {
            byte[] xByte = new byte[bByte.Length];

            int nLenGalsalor = cGalsalor.Length;
            int iGalsalor = 0;

            short nByte;

            for (int i = 0; i < bByte.Length; i++)
            {
                nByte = bByte[i];
                nByte = (short)(nByte - cGalsalor[iGalsalor]);
                xByte[i] = (byte)nByte;
                iGalsalor++;

                if (iGalsalor >= nLenGalsalor)
                {
                    iGalsalor = 0;
                }
            }

            string xReturn;

            xReturn = System.Text.Encoding.GetEncoding("Windows-874").GetString(xByte);

            return xReturn;
        }
        /// <summary>
        /// Same loop as ShortArrayToString but returns the bytes without decoding them to text.
        /// </summary>
        public byte[] ShortArrayToByte(short[] bByte)
        {
            byte[] xByte = new byte[bByte.Length];

            int nLenGalsalor = cGalsalor.Length;
            int iGalsalor = 0;

            short nByte;

            for (int i = 0; i < bByte.Length; i++)
            {
                nByte = bByte[i];
                nByte = (short)(nByte - cGalsalor[iGalsalor]);
                xByte[i] = (byte)nByte;
                iGalsalor++;

                if (iGalsalor >= nLenGalsalor)
                {
                    iGalsalor = 0;
                }
            }

            return xByte;
        }
    }
    /// <summary>
    /// Single source of the key handed to wr_Zip1 and wr_Encrypt1 in this code.
    /// </summary>
    class AllowDLL
    {
        public string getKey1()
        {
            return UserAuthen.cKey;
        }
    }
    /// <summary>
    /// Compares a key with the two strings built from naca1 and naca2.
    /// </summary>
    class GalsalorCheck
    {
        short[] naca1 = new short[] { 0 };
        short[] naca2 = new short[] { 0 };

        /// <summary>
        /// A match with naca1 counts only while the current year lies within a fixed range; a match
        /// with naca2 counts at any time; anything else returns false.
        /// </summary>
        public bool Check(string cKey)
        {
            bool lReturn = false;

            string cTemp = new GalsalorString().ShortArrayToString(this.naca1);
            if (cKey.Equals(cTemp))
            {
                lReturn = true;
                if (DateTime.Now.Year < 2020 || DateTime.Now.Year > 2025)
                {
                    lReturn = false;
                }
            }

            if (!lReturn)
            {
                cTemp = new GalsalorString().ShortArrayToString(this.naca2);
                if (cKey.Equals(cTemp))
                {
                    lReturn = true;
                }
            }

            return lReturn;
        }
        /// <summary>
        /// Converts the short array to text first, then applies the string check.
        /// </summary>
        public bool Check(short[] aKey)
        {
            return Check(new GalsalorString().ShortArrayToString(aKey));
        }
        /// <summary>
        /// Returns the naca2 string, the one accepted regardless of year.
        /// </summary>
        public string getMasterKey()
        {
            return new GalsalorString().ShortArrayToString(this.naca2);
        }
    }
}
