/*
 * Sends SQL statements for one named remote database class through wr_WS1.Port10 and converts the
 * replies into DataSets or integer codes. Derived classes call setClass in their constructors so
 * every request is addressed to namespace plus a dot plus class. Select replies arrive as a
 * serialized list of schema XML and optional data XML and are loaded into a DataSet, with every
 * failure ending in an empty DataSet. The Temp variants read a CPU-keyed encrypted cache file
 * first and only call the service when that file gives no tables, then store the new reply in it.
 */
using System;
using System.Collections;
using System.IO;
using wr_Lib1;
using wr_Lib1.Security;
using System.Data;

namespace wr_DBPSRU1
{
    /// <summary>
    /// Base for the SQL Server classes such as DB_EDOC_WS and DB_HR_WS; no connection is held, each
    /// method builds its own wr_WS1.
    /// </summary>
    public class DB_SQLServer_WS
    {
        /// <summary>
        /// Default namespace, replaced by setClass.
        /// </summary>
        string cNamespace = "WS_JALVORO1";
        /// <summary>
        /// Stays empty until setClass runs, leaving the target as "WS_JALVORO1." with no class.
        /// </summary>
        string cClass = "";

        #region Set Class, Name Space
        /// <summary>
        /// Stores the namespace and class that all select and execute calls combine into their
        /// target.
        /// </summary>
        public void setClass(string cNamespaceName, string cClassName)
        {
            cNamespace = cNamespaceName;
            cClass = cClassName;
        }
        #endregion

        #region SELECT

        /// <summary>
        /// Calls the remote SQLSelectSchema method with one statement. An error reply, the text "0"
        /// or a parse failure all give a DataSet with no tables, so Tables.Count is the caller's
        /// success test.
        /// </summary>
        public DataSet SQLSelect(string cStmt)
        {
            DataSet dsReturn = new DataSet();

            // Each call constructs wr_WS1, which rereads Server.dat and the CPU id.
            wr_WS1 wr = new wr_WS1();
            ArrayList aWhereP = new ArrayList();

            aWhereP.Add(cStmt);

            // The data argument is empty; the statement rides in the parameter list and the method
            // name picks the operation.
            string cReturn1 = wr.Port10(cNamespace + "." + cClass, "", "SQLSelectSchema", aWhereP);
            // Only replies over five characters that begin with "Error" are rejected here; short
            // odd replies go on to parsing.
            if (!wr.CheckError(cReturn1))
            {
                // "0" means no result and leaves the DataSet empty.
                if (!cReturn1.Trim().Equals("0"))
                {
                    try
                    {
                        wr_ArrayParameter wPort = new wr_ArrayParameter();

                        wPort = wPort.Deserialization(cReturn1);
                        // Item 0 of the reply list is schema XML and item 1, if present, data XML.
                        aWhereP = wPort.getObject();

                        // Reading the schema first makes ReadXml load into those tables; with no
                        // item 1 the tables have no rows.
                        dsReturn.ReadXmlSchema(new StringReader(aWhereP[0].ToString()));
                        if (aWhereP.Count > 1)
                        {
                            dsReturn.ReadXml(new StringReader(aWhereP[1].ToString()));
                        }
                    }
                    catch
                    {
                        // Any exception discards the partly filled DataSet.
                        dsReturn = new DataSet();
                    }
                }
            }

            return dsReturn;
        }
        /// <summary>
        /// Same as SQLSelect but calls the remote SQLSelectSchemaSet method.
        /// </summary>
        public DataSet SQLSelectSet(string xStmt)
        {
            DataSet dsReturn = new DataSet();

            wr_WS1 wr = new wr_WS1();
            ArrayList aWhereP = new ArrayList();

            aWhereP.Add(xStmt);

            string cReturn1 = wr.Port10(cNamespace + "." + cClass, "", "SQLSelectSchemaSet", aWhereP);
            if (!wr.CheckError(cReturn1))
            {
                if (!cReturn1.Trim().Equals("0"))
                {
                    try
                    {
                        wr_ArrayParameter wPort = new wr_ArrayParameter();

                        wPort = wPort.Deserialization(cReturn1);
                        aWhereP = wPort.getObject();

                        dsReturn.ReadXmlSchema(new StringReader(aWhereP[0].ToString()));
                        if (aWhereP.Count > 1)
                        {
                            dsReturn.ReadXml(new StringReader(aWhereP[1].ToString()));
                        }
                    }
                    catch
                    {
                        dsReturn = new DataSet();
                    }
                }
            }

            return dsReturn;
        }
        /// <summary>
        /// Tries the encrypted cache in cTempFile first and returns it if it yields at least one
        /// table; otherwise it fetches through SQLSelectSchema, returns that result and rewrites
        /// the cache with the raw reply. The CPU id is the key material on both sides.
        /// </summary>
        public DataSet SQLSelectTemp(string cStmt, string cTempFile)
        {
            string cCPU = new wr_Lib1.wr_GetHardwareInfo().GetCPUId();
            DataSet dsReturn = new DataSet();

            if (File.Exists(cTempFile))
            {
                try
                {
                    string cReturn1 = "";
                    // Failures while reading or decrypting are ignored, leaving cReturn1 empty so
                    // the fetch below runs.
                    try
                    {
                        byte[] byteReader = new byte[0];

                        // The file is opened read-only and read in one call sized from its length.
                        using (FileStream fStreamReader = new FileStream(cTempFile, FileMode.Open, FileAccess.Read))
                        {
                            long iFileLengthReader = fStreamReader.Length;
                            byteReader = new byte[iFileLengthReader];
                            fStreamReader.Read(byteReader, 0, ((int)iFileLengthReader));
                        }

                        byte[] byteKeys = new wr_Encrypt1(new AllowDLL().getKey1()).ConvertStringToByteArray(cCPU);

                        cReturn1 = new wr_Encrypt1(new AllowDLL().getKey1()).DecryptBinString(byteReader, byteKeys);

                    }
                    catch
                    {

                    }
                    // Only a non-empty decrypt result is parsed.
                    if (cReturn1.Length > 0)
                    {
                        wr_ArrayParameter wPort = new wr_ArrayParameter();

                        wPort = wPort.Deserialization(cReturn1);
                        ArrayList aData = wPort.getObject();

                        dsReturn.ReadXmlSchema(new StringReader(aData[0].ToString()));
                        if (aData.Count > 1)
                        {
                            dsReturn.ReadXml(new StringReader(aData[1].ToString()));
                        }
                    }
                }
                catch
                {
                    // A cached text that cannot be parsed resets dsReturn so the remote path runs.
                    dsReturn = new DataSet();
                }
            }
            // No tables means a cache miss, whether the file was absent or could not be read,
            // decrypted or parsed.
            if (dsReturn.Tables.Count == 0)
            {
                wr_WS1 wr = new wr_WS1();
                ArrayList aWhereP = new ArrayList();

                aWhereP.Add(cStmt);

                string cReturn1 = wr.Port10(cNamespace + "." + cClass, "", "SQLSelectSchema", aWhereP);

                if (!wr.CheckError(cReturn1))
                {
                    if (!cReturn1.Trim().Equals("0"))
                    {
                        try
                        {
                            wr_ArrayParameter wPort = new wr_ArrayParameter();

                            wPort = wPort.Deserialization(cReturn1);
                            aWhereP = wPort.getObject();

                            dsReturn.ReadXmlSchema(new StringReader(aWhereP[0].ToString()));
                            if (aWhereP.Count > 1)
                            {
                                dsReturn.ReadXml(new StringReader(aWhereP[1].ToString()));
                            }

                            // Caching happens only after a successful parse and stores the reply
                            // text itself; a failed write is ignored and the result is still
                            // returned.
                            try
                            {
                                byte[] byteWriter = new wr_Encrypt1(new AllowDLL().getKey1()).EncryptBinByte(cReturn1, cCPU);

                                // FileMode.Create overwrites the previous cache file.
                                using (FileStream fStreamWriter = new FileStream(cTempFile, FileMode.Create))
                                {
                                    fStreamWriter.Write(byteWriter, 0, byteWriter.Length);
                                }

                            }
                            catch
                            {

                            }

                        }
                        catch
                        {
                            // A reply that fails to parse is neither cached nor returned.
                            dsReturn = new DataSet();
                        }
                    }
                }
            }

            return dsReturn;
        }
        /// <summary>
        /// Cache-first form of SQLSelectSet, with the same flow as SQLSelectTemp but the remote
        /// SQLSelectSchemaSet method.
        /// </summary>
        public DataSet SQLSelectSetTemp(string xStmt, string cTempFile)
        {
            string cCPU = new wr_Lib1.wr_GetHardwareInfo().GetCPUId();
            DataSet dsReturn = new DataSet();

            if (File.Exists(cTempFile))
            {
                try
                {
                    string cReturn1 = "";
                    try
                    {
                        byte[] byteReader = new byte[0];

                        using (FileStream fStreamReader = new FileStream(cTempFile, FileMode.Open, FileAccess.Read))
                        {
                            long iFileLengthReader = fStreamReader.Length;
                            byteReader = new byte[iFileLengthReader];
                            fStreamReader.Read(byteReader, 0, ((int)iFileLengthReader));
                        }

                        byte[] byteKeys = new wr_Encrypt1(new AllowDLL().getKey1()).ConvertStringToByteArray(cCPU);

                        cReturn1 = new wr_Encrypt1(new AllowDLL().getKey1()).DecryptBinString(byteReader, byteKeys);

                    }
                    catch
                    {

                    }
                    if (cReturn1.Length > 0)
                    {
                        wr_ArrayParameter wPort = new wr_ArrayParameter();

                        wPort = wPort.Deserialization(cReturn1);
                        ArrayList aData = wPort.getObject();

                        dsReturn.ReadXmlSchema(new StringReader(aData[0].ToString()));
                        if (aData.Count > 1)
                        {
                            dsReturn.ReadXml(new StringReader(aData[1].ToString()));
                        }
                    }
                }
                catch
                {
                    dsReturn = new DataSet();
                }
            }
            // No tables after the cache step means the service is called.
            if (dsReturn.Tables.Count == 0)
            {
                wr_WS1 wr = new wr_WS1();
                ArrayList aWhereP = new ArrayList();

                aWhereP.Add(xStmt);

                string cReturn1 = wr.Port10(cNamespace + "." + cClass, "", "SQLSelectSchemaSet", aWhereP);

                if (!wr.CheckError(cReturn1))
                {
                    if (!cReturn1.Trim().Equals("0"))
                    {
                        try
                        {
                            wr_ArrayParameter wPort = new wr_ArrayParameter();

                            wPort = wPort.Deserialization(cReturn1);
                            aWhereP = wPort.getObject();

                            dsReturn.ReadXmlSchema(new StringReader(aWhereP[0].ToString()));
                            if (aWhereP.Count > 1)
                            {
                                dsReturn.ReadXml(new StringReader(aWhereP[1].ToString()));
                            }

                            try
                            {
                                byte[] byteWriter = new wr_Encrypt1(new AllowDLL().getKey1()).EncryptBinByte(cReturn1, cCPU);

                                using (FileStream fStreamWriter = new FileStream(cTempFile, FileMode.Create))
                                {
                                    fStreamWriter.Write(byteWriter, 0, byteWriter.Length);
                                }

                            }
                            catch
                            {

                            }
                        }
                        catch
                        {
                            dsReturn = new DataSet();
                        }
                    }
                }

            }

            return dsReturn;
        }
        #endregion

        #region Execute
        /// <summary>
        /// Sends a non-query to the remote SQLExecute method and returns the reply as an integer,
        /// or -1 when it is not a number, as with "Error: Can't Decrypt.".
        /// </summary>
        public int SQLExecute(string cStmt)
        {
            wr_WS1 wr = new wr_WS1();
            ArrayList aWhereP = new ArrayList();

            aWhereP.Add(cStmt);

            string cReturn = wr.Port10(cNamespace + "." + cClass, "", "SQLExecute", aWhereP);

            int nReturn = 0;
            try
            {
                // A reply such as "12" returns 12; any parse exception turns into -1.
                nReturn = int.Parse(cReturn);
            }
            catch
            {
                nReturn = -1;
            }
            return nReturn;
        }
        /// <summary>
        /// SQLExecute contract through the remote SQLExecuteSet method.
        /// </summary>
        public int SQLExecuteSet(string xStmt)
        {
            wr_WS1 wr = new wr_WS1();
            ArrayList aWhereP = new ArrayList();

            aWhereP.Add(xStmt);

            string cReturn = wr.Port10(cNamespace + "." + cClass, "", "SQLExecuteSet", aWhereP);

            int nReturn = 0;
            try
            {
                nReturn = int.Parse(cReturn);
            }
            catch
            {
                nReturn = -1;
            }
            return nReturn;
        }

        
        /// <summary>
        /// SQLExecute contract through the remote SQLExecuteRun method.
        /// </summary>
        public int SQLExecuteRun(string xStmt)
        {
            wr_WS1 wr = new wr_WS1();
            ArrayList aWhereP = new ArrayList();

            aWhereP.Add(xStmt);

            string cReturn = wr.Port10(cNamespace + "." + cClass, "", "SQLExecuteRun", aWhereP);

            int nReturn = 0;
            try
            {
                nReturn = int.Parse(cReturn);
            }
            catch
            {
                nReturn = -1;
            }
            return nReturn;
        }
        /// <summary>
        /// Hands back the raw SQLExecuteRun2 reply, errors included, without parsing.
        /// </summary>
        public string SQLExecuteRun2(string xStmt)
        {
            wr_WS1 wr = new wr_WS1();
            ArrayList aWhereP = new ArrayList();

            aWhereP.Add(xStmt);

            string cReturn = wr.Port10(cNamespace + "." + cClass, "", "SQLExecuteRun2", aWhereP);

            return cReturn;
        }
        #endregion
    }
}
