/*
 * Calls a remote web service through wr_WS1.Port10, and DB_ELBEDEX1 reaches this class when
 * connected with class "DB_SQLServer2" on port "0". Every call sends "namespace.class", a remote
 * method name, a one-element argument list and the database name set by setClass. Select answers
 * arrive as a serialized wr_ArrayParameter holding an XML schema and optional XML data, which are
 * loaded into a new DataSet. The Temp selects keep such an answer encrypted in a local file and
 * read it back before asking the service, while wr_ArrayParameter serves both as argument carrier
 * and as that answer format.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using wr_Lib1;
using wr_Lib1.Xml.Serializtion;
using wr_Lib1.Security;
using wr_Lib1.Zip;

namespace wr_DBPSRU1 {
	public class DB_SQLServer2_WS {
		/// <summary>
		/// Default remote namespace, which setClass replaces along with the class and database
		/// name. A query made before setClass sends "WS_JALVORO1." with an empty class.
		/// </summary>
		private String cNamespace = "WS_JALVORO1";
		private String cClass = "";
		private String cDB = "";

		public void setClass(String cNamespaceName,String cClassName,String cDb)
		{
			this.cNamespace = cNamespaceName;
			this.cClass = cClassName;	
			this.cDB = cDb;
		}

		/// <summary>
		/// Calls the remote "SQLSelectSchema"; an error answer, the answer "0" or a payload that
		/// fails to load all give an empty DataSet.
		/// </summary>
		public System.Data.DataSet SQLSelect(String cStmt)
		{
			DataSet ds = new System.Data.DataSet();
			wr_WS1 ws1 = new wr_WS1();
			ArrayList aList = new ArrayList();
			aList.Add(cStmt);
			String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLSelectSchema",aList,cDB);
			if (!ws1.CheckError(ans)) {
				if (!ans.Trim().Equals("0")) {
					try {
						wr_ArrayParameter aPara = new wr_ArrayParameter();
						aPara = aPara.Deserialization(ans);
						aList = aPara.getObject();
						// Element 0 is the XML schema, read first so the data in element 1 gets
						// typed columns; with only a schema the tables exist but have no rows.
						ds.ReadXmlSchema(new System.IO.StringReader(aList[0].ToString()));
						if (aList.Count>1) {
							ds.ReadXml(new System.IO.StringReader(aList[1].ToString()));
						}
					}
					catch {
						// The DataSet is replaced rather than returned half-filled, so callers see
						// either all tables or none.
						ds = new System.Data.DataSet();
					}
				}
			}
			return(ds);
		}

		public System.Data.DataSet SQLSelectSet(String xStmt)
		{
			DataSet ds = new System.Data.DataSet();
			wr_WS1 ws1 = new wr_WS1();
			ArrayList aList = new ArrayList();
			aList.Add(xStmt);
			String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLSelectSchemaSet",aList,cDB);
			if (!ws1.CheckError(ans)) {
				if (!ans.Trim().Equals("0")) {
					try {
						wr_ArrayParameter aPara = new wr_ArrayParameter();
						aPara = aPara.Deserialization(ans);
						aList = aPara.getObject();
						ds.ReadXmlSchema(new System.IO.StringReader(aList[0].ToString()));
						if (aList.Count>1) {
							ds.ReadXml(new System.IO.StringReader(aList[1].ToString()));
						}
					}
					catch {
						ds = new System.Data.DataSet();
					}
				}
			}
			return(ds);
		}
		
		/// <summary>
		/// Serves the select from cTempFile when that file exists and yields tables, and only
		/// otherwise asks the service. A cache that loads is not refreshed here, so a new query
		/// happens only once the file is gone or unreadable.
		/// </summary>
		public System.Data.DataSet SQLSelectTemp(String cStmt,String cTempFile)
		{
			// The cache is encrypted and decrypted with a key derived from the CPU id string
			// returned here.
			String hKey = new wr_Lib1.wr_GetHardwareInfo().GetCPUId();
			DataSet ds = new System.Data.DataSet();
			if (File.Exists(cTempFile)) {
				try {
					String ans = "";
					try {
						byte[] _buf = new byte[0];
						using (FileStream fs = new FileStream(cTempFile,FileMode.Open,FileAccess.Read)) {
							long nFileLength = fs.Length;
							_buf = new byte[nFileLength];
							fs.Read(_buf,0,(int)nFileLength);
						}
						byte[] aKey = new wr_Encrypt1(new AllowDLL().getKey1()).ConvertStringToByteArray(hKey);
						ans = new wr_Encrypt1(new AllowDLL().getKey1()).DecryptBinString(_buf,aKey);
					}
					catch {
					}					
					// A missing, unreadable or undecryptable file leaves ans empty, which skips
					// parsing and leads to the remote query below.
					if (ans.Length>0) {
						wr_ArrayParameter aPara = new wr_ArrayParameter();
						aPara = aPara.Deserialization(ans);
						ArrayList aList = aPara.getObject();
						ds.ReadXmlSchema(new System.IO.StringReader(aList[0].ToString()));
						if (aList.Count>1) {
							ds.ReadXml(new System.IO.StringReader(aList[1].ToString()));
						}
					}
				}
				catch {
					// A cache that fails to parse resets ds, so Tables.Count is 0 and the remote
					// path runs.
					ds = new System.Data.DataSet();
				}
			}
			if (ds.Tables.Count==0) {
				wr_WS1 ws1 = new wr_WS1();
				ArrayList aList = new ArrayList();
				aList.Add(cStmt);
				String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLSelectSchema",aList,cDB);
				if (!ws1.CheckError(ans)) {
					if (!ans.Trim().Equals("0")) {
						try {
							wr_ArrayParameter aPara = new wr_ArrayParameter();
							aPara = aPara.Deserialization(ans);
							aList = aPara.getObject();
							ds.ReadXmlSchema(new System.IO.StringReader(aList[0].ToString()));
							if (aList.Count>1) {
								ds.ReadXml(new System.IO.StringReader(aList[1].ToString()));
							}							
							try {
								// The raw serialized answer, not the DataSet, is encrypted and
								// written. FileMode.Create overwrites an older file, and a failed
								// write is ignored because ds is already filled.
								byte[] _tmpData = new wr_Encrypt1(new AllowDLL().getKey1()).EncryptBinByte(ans,hKey);
								using (FileStream fs = new FileStream(cTempFile, FileMode.Create)) {
									fs.Write(_tmpData,0,_tmpData.Length);
								}
							}
							catch {
							}
						}
						catch {
							ds = new System.Data.DataSet();
						}
					}
				}
			}
			return(ds);
		}

		/// <summary>
		/// Same cache logic as SQLSelectTemp, using the remote "SQLSelectSchemaSet" call.
		/// </summary>
		public System.Data.DataSet SQLSelectSetTemp(String xStmt,String cTempFile)
		{
			String hKey = new wr_Lib1.wr_GetHardwareInfo().GetCPUId();
			DataSet ds = new System.Data.DataSet();
			if (File.Exists(cTempFile)) {
				try {
					String ans = "";
					try {
						byte[] _buf = new byte[0];
						using (FileStream fs = new FileStream(cTempFile,FileMode.Open,FileAccess.Read)) {
							long nFileLength = fs.Length;
							_buf = new byte[nFileLength];
							fs.Read(_buf,0,(int)nFileLength);
						}
						byte[] aKey = new wr_Encrypt1(new AllowDLL().getKey1()).ConvertStringToByteArray(hKey);
						ans = new wr_Encrypt1(new AllowDLL().getKey1()).DecryptBinString(_buf,aKey);
					}
					catch {
					}					
					if (ans.Length>0) {
						wr_ArrayParameter aPara = new wr_ArrayParameter();
						aPara = aPara.Deserialization(ans);
						ArrayList aList = aPara.getObject();
						ds.ReadXmlSchema(new System.IO.StringReader(aList[0].ToString()));
						if (aList.Count>1) {
							ds.ReadXml(new System.IO.StringReader(aList[1].ToString()));
						}
					}
				}
				catch {
					ds = new System.Data.DataSet();
				}
			}
			if (ds.Tables.Count==0) {
				wr_WS1 ws1 = new wr_WS1();
				ArrayList aList = new ArrayList();
				aList.Add(xStmt);
				String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLSelectSchemaSet",aList,cDB);
				if (!ws1.CheckError(ans)) {
					if (!ans.Trim().Equals("0")) {
						try {
							wr_ArrayParameter aPara = new wr_ArrayParameter();
							aPara = aPara.Deserialization(ans);
							aList = aPara.getObject();
							ds.ReadXmlSchema(new System.IO.StringReader(aList[0].ToString()));
							if (aList.Count>1) {
								ds.ReadXml(new System.IO.StringReader(aList[1].ToString()));
							}							
							try {
								byte[] _tmpData = new wr_Encrypt1(new AllowDLL().getKey1()).EncryptBinByte(ans,hKey);
								using (FileStream fs = new FileStream(cTempFile, FileMode.Create)) {
									fs.Write(_tmpData,0,_tmpData.Length);
								}
							}
							catch {
							}
						}
						catch {
							ds = new System.Data.DataSet();
						}
					}
				}
			}
			return(ds);
		}

		/// <summary>
		/// Parses the answer as an integer count; an error text or any other non-numeric answer
		/// gives -1.
		/// </summary>
		public int SQLExecute(String cStmt)
		{
			wr_WS1 ws1 = new wr_WS1();
			ArrayList aList = new ArrayList();
			aList.Add(cStmt);
			String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLExecute",aList,cDB);
			int ret = 0;
			try {
				ret = int.Parse(ans);
			}
			catch {
				ret = -1;
			}
			return(ret);
		}

		public int SQLExecuteSet(String xStmt)
		{
			wr_WS1 ws1 = new wr_WS1();
			ArrayList aList = new ArrayList();
			aList.Add(xStmt);
			String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLExecuteSet",aList,cDB);
			int ret = 0;
			try {
				ret = int.Parse(ans);
			}
			catch {
				ret = -1;
			}
			return(ret);
		}

		public int SQLExecuteRun(String xStmt)
		{
			wr_WS1 ws1 = new wr_WS1();
			ArrayList aList = new ArrayList();
			aList.Add(xStmt);
			String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLExecuteRun",aList,cDB);
			int ret = 0;
			try {
				ret = int.Parse(ans);
			}
			catch {
				ret = -1;
			}
			return(ret);
		}
		
		/// <summary>
		/// Returns the raw answer unparsed, and DB_ELBEDEX1.SQLExecuteRun2 splits it as
		/// "count,value".
		/// </summary>
		public String SQLExecuteRun2(String xStmt)
		{
			wr_WS1 ws1 = new wr_WS1();
			ArrayList aList = new ArrayList();
			aList.Add(xStmt);
			String ans = ws1.Port10(cNamespace+"."+cClass,"","SQLExecuteRun2",aList,cDB);
			return(ans);
		}
	}

	/// <summary>
	/// Wraps an ArrayList so argument lists can be serialized to a string and back using a key from
	/// AllowDLL.
	/// </summary>
	public class wr_ArrayParameter {
		public ArrayList aPara;
		
		public wr_ArrayParameter()
		{
			aPara = new ArrayList();
		}

		/// <summary>
		/// Keeps the given list itself, not a copy, so later changes through either reference are
		/// shared; setObject behaves the same way.
		/// </summary>
		public wr_ArrayParameter(ArrayList _AList)
		{
			aPara = _AList;
		}
 
		public wr_ArrayParameter(Object[] _AObject)
		{
			aPara = new ArrayList();
			setArray(_AObject);
		}

		public void setObject(ArrayList _AList)
		{
			aPara = _AList;
		}

		/// <summary>
		/// Replaces the contents with the array's elements, in order.
		/// </summary>
		public void setArray(Object[] _AObject)
		{
			aPara.Clear();
			for (int i=0;i<_AObject.Length;i++) {
				aPara.Add(_AObject[i]);
			}
		}

		/// <summary>
		/// Returns the live list, whereas getArray returns a new array.
		/// </summary>
		public ArrayList getObject()
		{
			return(aPara);
		}

		public Object[] getArray()
		{
			return(aPara.ToArray());
		}

		public void Add(Object _Obj)
		{
			aPara.Add(_Obj);
		}

		public void Clear()
		{
			aPara.Clear();
		}
		
		public String Serialization()
		{
			wr_XmlSerialization ws1 = new wr_XmlSerialization(new AllowDLL().getKey1());
			return(ws1.SerialString(this));
		}

		/// <summary>
		/// Returns the deserialized instance, and callers assign it, as in aPara =
		/// aPara.Deserialization(ans).
		/// </summary>
		public wr_ArrayParameter Deserialization(String xData)
		{
			wr_XmlSerialization ws1 = new wr_XmlSerialization(new AllowDLL().getKey1());
			wr_ArrayParameter ret = (wr_ArrayParameter) ws1.DeserialString(xData,this);
			return(ret);
		}
	}
}
