// Stand-in for the maker's wr_Lib1 library (not served anywhere): only the members that
// wr_DBPSRU1 calls, doing the real work with the framework's own compression, cipher and serializer.
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace wr_Lib1
{
    public class wr_GetHardwareInfo
    {
        // The processor's model name from /proc/cpuinfo (Mono on Linux), else Windows' processor identifier.
        public string GetCPUId()
        {
            string cFile = "/proc/cpuinfo";
            if (File.Exists(cFile))
            {
                foreach (string cLine in File.ReadAllLines(cFile))
                {
                    if (cLine.StartsWith("model name"))
                    {
                        return cLine.Substring(cLine.IndexOf(':') + 1).Trim();
                    }
                }
            }
            return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? "";
        }
    }
}

namespace wr_Lib1.Security
{
    public class wr_Base64
    {
        public byte[] Base64Decoder(string cData)
        {
            return Convert.FromBase64String(cData);
        }
        public string ConvertByteArrayToString(byte[] bData)
        {
            return Encoding.UTF8.GetString(bData);
        }
    }

    // AES-256-CBC with a random IV, then HMAC-SHA256 over IV and cipher text: [mac 32][iv 16][cipher].
    public class wr_Encrypt1
    {
        public wr_Encrypt1(string cKey) { }

        public byte[] ConvertStringToByteArray(string cData)
        {
            return Encoding.UTF8.GetBytes(cData);
        }
        public byte[] EncryptBin(byte[] bData, byte[] bKey)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = DeriveKey(bKey, 1);
                aes.GenerateIV();
                byte[] bCipher;
                using (ICryptoTransform ct = aes.CreateEncryptor())
                {
                    bCipher = ct.TransformFinalBlock(bData, 0, bData.Length);
                }
                byte[] bReturn = new byte[32 + 16 + bCipher.Length];
                Buffer.BlockCopy(aes.IV, 0, bReturn, 32, 16);
                Buffer.BlockCopy(bCipher, 0, bReturn, 48, bCipher.Length);
                Buffer.BlockCopy(Mac(bReturn, bKey), 0, bReturn, 0, 32);
                return bReturn;
            }
        }
        public byte[] DecryptBin(byte[] bData, byte[] bKey)
        {
            if (bData == null || bData.Length < 48)
            {
                throw new CryptographicException("Data too short.");
            }
            byte[] bMac = Mac(bData, bKey);
            int nDiff = 0;
            for (int i = 0; i < 32; i++)
            {
                nDiff |= bMac[i] ^ bData[i];
            }
            if (nDiff != 0)
            {
                throw new CryptographicException("Wrong key or damaged data.");
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = DeriveKey(bKey, 1);
                byte[] bIV = new byte[16];
                Buffer.BlockCopy(bData, 32, bIV, 0, 16);
                aes.IV = bIV;
                using (ICryptoTransform ct = aes.CreateDecryptor())
                {
                    return ct.TransformFinalBlock(bData, 48, bData.Length - 48);
                }
            }
        }
        public byte[] EncryptBinByte(string cData, string cKey)
        {
            return EncryptBin(ConvertStringToByteArray(cData), ConvertStringToByteArray(cKey));
        }
        public string DecryptBinString(byte[] bData, byte[] bKey)
        {
            return Encoding.UTF8.GetString(DecryptBin(bData, bKey));
        }

        // Separate cipher and MAC keys: SHA-256 of a purpose byte followed by the key.
        static byte[] DeriveKey(byte[] bKey, byte nPurpose)
        {
            byte[] bInput = new byte[bKey.Length + 1];
            bInput[0] = nPurpose;
            Buffer.BlockCopy(bKey, 0, bInput, 1, bKey.Length);
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(bInput);
            }
        }
        static byte[] Mac(byte[] bData, byte[] bKey)
        {
            using (HMACSHA256 hmac = new HMACSHA256(DeriveKey(bKey, 2)))
            {
                return hmac.ComputeHash(bData, 32, bData.Length - 32);
            }
        }
    }
}

namespace wr_Lib1.Zip
{
    public class wr_Zip1
    {
        public wr_Zip1(string cKey) { }

        public byte[] CompressString(string cData)
        {
            byte[] bData = Encoding.UTF8.GetBytes(cData);
            MemoryStream ms = new MemoryStream();
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
            {
                gz.Write(bData, 0, bData.Length);
            }
            return ms.ToArray();
        }
        public string DecompressString(byte[] bData)
        {
            MemoryStream ms = new MemoryStream();
            using (GZipStream gz = new GZipStream(new MemoryStream(bData), CompressionMode.Decompress))
            {
                gz.CopyTo(ms);
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }
        public string ConvertByteArrayToString(byte[] bData)
        {
            return Encoding.UTF8.GetString(bData);
        }
        public byte[] String64ToByteArray(string cData)
        {
            return Convert.FromBase64String(cData);
        }
    }
}

namespace wr_Lib1.Xml.Serializtion
{
    public class wr_XmlSerialization
    {
        public wr_XmlSerialization(string cKey) { }

        public string SerialString(object oData)
        {
            StringWriter sw = new StringWriter();
            new XmlSerializer(oData.GetType()).Serialize(sw, oData);
            return sw.ToString();
        }
        public object DeserialString(string cData, object oType)
        {
            return new XmlSerializer(oType.GetType()).Deserialize(new StringReader(cData));
        }
    }
}
