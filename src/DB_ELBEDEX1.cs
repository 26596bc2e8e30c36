/*
 * Gives a COM client one database object. Connect checks a key and picks a backend class whose
 * name is the requested class plus a port suffix, and each SQL method forwards its statement to
 * that backend by method name. Select results land in the shared DataSet ds1, which the
 * TablesCount, RowsCount, ColumnName, ColumnType, ColumnLength and FieldValue readers index by
 * table, row and column. Between calls, statements and parameters can be built up as a plain list
 * in ap1 or as a generated statement in gs1; the Auto methods send that content and then clear it.
 * Most methods swallow failures and report 0, an empty string or a default value, while the
 * base64, zip and RTF helpers at the end stand apart from the database state.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using wr_Lib1;
using wr_Lib1.Xml.Serializtion;
using wr_Lib1.Security;
using wr_Lib1.Zip;

namespace wr_DBPSRU1 {
	[GuidAttribute("35C8F534-EA26-4173-9746-78F6E92D4A61")]
	[ClassInterfaceAttribute(ClassInterfaceType.None)]
	[ProgId("DB_ELBEDEX1")]
	public class DB_ELBEDEX1 : iDB_ELBEDEX1 {
		/// <summary>
		/// Prefix joined to the class name passed to Connect, so Connect("DB_SQLServer2","0",key)
		/// yields "wr_DBPSRU1.DB_SQLServer2_WS".
		/// </summary>
		String cNamespace = "wr_DBPSRU1";
		String cClassName = "";
		/// <summary>
		/// Port code from Connect: "0" selects the web-service backend and the Temp select
		/// variants, and any other value selects the "_LN" backend.
		/// </summary>
		String cPortType = "";
		/// <summary>
		/// Backend object created in Connect and handed to every SQL call; it stays null until
		/// Connect gets past the key check and creates it.
		/// </summary>
		Object _obj1 = null;
		/// <summary>
		/// Result of the latest select. Every select replaces it before the call, so a failed
		/// select leaves an empty DataSet rather than the previous result.
		/// </summary>
		DataSet ds1 = new System.Data.DataSet();
		/// <summary>
		/// Statement builder filled through the GS_ methods and sent by SQLExecuteRunAuto and
		/// SQLExecuteRun2Auto.
		/// </summary>
		wr_GenSQLStatement gs1 = new wr_GenSQLStatement();
		/// <summary>
		/// Parameter list filled through the AP_ methods and used by the select and execute Auto
		/// methods.
		/// </summary>
		wr_ArrayParameter ap1 = new wr_ArrayParameter();
		bool lAllow = false;

		/// <summary>
		/// Returns false when the key check fails, before the builders or class name change. The
		/// SQL methods depend on cClassName and _obj1 set here, so this must run first; before it,
		/// they work with an empty class name and a null object.
		/// </summary>
		public bool Connect(String cClass,String cPort,String cKey)
		{
			lAllow = new GalsalorCheck().Check(cKey);
			if (!lAllow) {
				return(false);
			}
			UserAuthen.cKey = cKey;
			// Clears both builders so content queued for a previous connection is not sent to the
			// new backend.
			gs1.ClearStatement();
			gs1.ClearParameter();
			ap1.Clear();
			cClassName = cNamespace+"."+cClass;
			cPortType = cPort;
			bool ret = false;
			try {
				// Only the exact string "0" counts as web service; "1", "" or any other value
				// takes the "_LN" branch.
				if (cPortType.Equals("0")) { // Web Service Port
					cClassName += "_WS";
					_obj1 = new wr_getObject(cClassName).getObject();
					ret = true;
				}
				else {
					cClassName += "_LN";
					_obj1 = new wr_getObject(cClassName).getObject();
					ret = true;
				}
			}
			catch {
			}
			// Also false when creating the backend throws; cClassName keeps the composed name
			// either way.
			return(ret);
		}

		/// <summary>
		/// Returns the number of tables in the result, or 0 when the call throws or returns
		/// something that is not a DataSet.
		/// </summary>
		public int SQLSelect(String cStmt)
		{
			int ret = 0;
			ds1 = new System.Data.DataSet();
			try {
				// A fresh wrapper per call carries the class name and the stored backend into
				// runMethod, together with the method name and the one-element argument array.
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(cStmt);
				ds1 = (DataSet) tmpObj.runMethod("SQLSelect",aPara.getArray());
				ret = ds1.Tables.Count;
			}
			catch {
			}
			return(ret);
		}

		/// <summary>
		/// Works like SQLSelect but forwards to the backend's SQLSelectSet, whose argument is a
		/// serialized statement set such as the one SQLSelectSetAuto builds from ap1.
		/// </summary>
		public int SQLSelectSet(String xStmt)
		{
			int ret = 0;
			ds1 = new System.Data.DataSet();
			try {
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(xStmt);
				ds1 = (DataSet) tmpObj.runMethod("SQLSelectSet",aPara.getArray());
				ret = ds1.Tables.Count;
			}
			catch {
			}
			return(ret);
		}

		public int TablesCount()
		{
			int ret = 0;
			try {
				ret = ds1.Tables.Count;
			} 
			catch {
			}
			return(ret);
		}

		/// <summary>
		/// Returns 0 when nTable is not below the table count, including when ds1 has no tables.
		/// </summary>
		public int RowsCount(int nTable)
		{
			int ret = 0;
			if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
				ret = ds1.Tables[nTable].Rows.Count;
			} 
			return(ret);
		}

		public int ColumnCount(int nTable)
		{
			int ret = 0;
			if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
				ret = ds1.Tables[nTable].Columns.Count;
			}
			return(ret);
		}

		/// <summary>
		/// Falls back to "Table" when the index is out of range.
		/// </summary>
		public String TableName(int nTable)
		{
			String ret = "Table";
			if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
				ret = ds1.Tables[nTable].TableName;
			}
			return(ret);
		 
		}

		/// <summary>
		/// Falls back to "Field" when the table or column index is out of range.
		/// </summary>
		public String ColumnName(int nTable,int nField)
		{
			String ret = "Field"; 
			if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
				if (nField<ds1.Tables[nTable].Columns.Count && ds1.Tables[nTable].Columns.Count>0) {
					ret = ds1.Tables[nTable].Columns[nField].ColumnName;
				}
			}
			return(ret);
		}
		
		/// <summary>
		/// oField may be a column name or an int index. The result is a one-letter code: string
		/// columns give "C", the integer, double and decimal types give "N", DateTime gives "D",
		/// Boolean gives "L" and every other type gives "C".
		/// </summary>
		public String ColumnType(int nTable,Object oField)
		{
			String ret = "C";
			if (oField.GetType().ToString().Equals("System.String")) {
				// An unknown column name makes the name lookup return null, so reading DataType
				// throws and the default "C" stays.
				try {
					ret = ds1.Tables[nTable].Columns[(String) oField].DataType.ToString();
				}
				catch {
				}
			}
			else {
				// An oField that is not a string must be a boxed int; any other type throws here,
				// since this branch has no catch.
				int nField = (int) oField;
				if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
					if (nField<ds1.Tables[nTable].Columns.Count && ds1.Tables[nTable].Columns.Count>0) {
						ret = ds1.Tables[nTable].Columns[nField].DataType.ToString();
					}
				}
			}
			// Example: a column of type System.Int64 yields "N", while one of System.Byte falls to
			// the default and yields "C".
			switch (ret) {
				case "System.String":
					ret = "C";
					break;
				case "System.Int32":
					ret = "N";
					break;
				case "System.Int64":
					ret = "N";
					break;
				case "System.Int16":
					ret = "N";
					break;
				case "System.Double":
					ret = "N";
					break;
				case "System.Decimal":
					ret = "N";
					break;
				case "System.DateTime":
					ret = "D";
					break;
				case "System.Boolean":
					ret = "L";
					break;
				default:
					ret = "C";
					break;
			}
			return(ret);
		}

		/// <summary>
		/// Returns the column's MaxLength, which DataColumn reports as -1 when no limit is set, or
		/// 0 when the table or column cannot be found.
		/// </summary>
		public int ColumnLength(int nTable,Object oField)
		{
			int ret = 0;
			if (oField.GetType().ToString().Equals("System.String")) {
				try {
					ret = ds1.Tables[nTable].Columns[(String) oField].MaxLength;
				}
				catch {
				}
			}
			else {
				int nField = (int) oField;
				if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
					if (nField<ds1.Tables[nTable].Columns.Count && ds1.Tables[nTable].Columns.Count>0) {
						ret = ds1.Tables[nTable].Columns[nField].MaxLength;
					}
				}
			}
			return(ret);
		}

		/// <summary>
		/// Returns "" when the table, row or column cannot be found; a database null comes back as
		/// DBNull.Value, not as "".
		/// </summary>
		public Object FieldValue(int nTable,int nRow,Object oField)
		{
			Object ret = "";
			if (oField.GetType().ToString().Equals("System.String")) {
				try {
					if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
						if (nRow<ds1.Tables[nTable].Rows.Count && ds1.Tables[nTable].Rows.Count>0) {
							ret = ds1.Tables[nTable].Rows[nRow][(String) oField];
						}
					}
				}
				catch {
				}
			}
			else {
				int nField = (int) oField;
				try {
					if (nTable<ds1.Tables.Count && ds1.Tables.Count>0) {
						if (nRow<ds1.Tables[nTable].Rows.Count && ds1.Tables[nTable].Rows.Count>0) {
							if (ds1.Tables[nTable].Columns.Count>0) {
								// A column index at or past the column count throws and is caught,
								// leaving "".
								ret = ds1.Tables[nTable].Rows[nRow][nField];
							}
						}
					}
				}
				catch {
				}
			}
			return(ret);
		}

		/// <summary>
		/// The backend's result is unboxed as int; a non-int result or an exception yields 0, so 0
		/// also stands for failure.
		/// </summary>
		public int SQLExecute(String cStmt)
		{
			int ret = 0;
			try {
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(cStmt);
				ret = (int) tmpObj.runMethod("SQLExecute",aPara.getArray());
			} 
			catch {
			}
			return(ret);
		}

		public int SQLExecuteSet(String xStmt)
		{
			int ret = 0;
			try {
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(xStmt);
				ret = (int) tmpObj.runMethod("SQLExecuteSet",aPara.getArray());
			} 
			catch {
			}
			return(ret);
		}

		/// <summary>
		/// Forwards a serialized gs1 statement, as SQLExecuteRunAuto sends it.
		/// </summary>
		public int SQLExecuteRun(String xStmt)
		{
			int ret = 0;
			try {
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(xStmt);
				ret = (int) tmpObj.runMethod("SQLExecuteRun",aPara.getArray());
			} 
			catch {
			}
			return(ret);
		}

		public String SQLExecuteRun2(String xStmt)
		{
			String ret = "";
			try {
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(xStmt);
				// The backend answer is read as "count,value". For example, "1,ABC" returns "ABC",
				// while "0,ABC", a single field or a non-numeric count returns "".
				String tmp = (String) tmpObj.runMethod("SQLExecuteRun2",aPara.getArray());
				String[] sList = tmp.Split(new char[]{','});
				if (sList.Length>=2) {
					if (int.Parse(sList[0].Trim())>0) {
						ret = sList[1];
					}
				}
			} catch {
			}
			return(ret);
		}

		/// <summary>
		/// Sends only the first queued parameter as the statement text; the rest of the list is
		/// discarded when the list is cleared.
		/// </summary>
		public int SQLSelectAuto()
		{
			int ret = 0;
			try {
				Object[] aList = ap1.getArray();
				if (aList.Length>0) {
					ret = SQLSelect(aList[0].ToString());
				}
				ap1.Clear();
			} 
			catch {
			}
			return(ret);
		}

		/// <summary>
		/// Unlike SQLSelectAuto, sends the whole parameter list serialized as one argument.
		/// </summary>
		public int SQLSelectSetAuto()
		{
			int ret = 0;
			try {
				ret = SQLSelectSet(ap1.Serialization());
				ap1.Clear();
			} 
			catch {
			}
			return(ret);
		}

		public int SQLExecuteAuto()
		{
			int ret = 0;
			try {
				Object[] aList = ap1.getArray();
				if (aList.Length>0) {
					ret = SQLExecute(aList[0].ToString());
				}
				ap1.Clear();
			} 
			catch {
			}
			return(ret);
		}

		public int SQLExecuteSetAuto()
		{
			int ret = 0;
			try {
				ret = SQLExecuteSet(ap1.Serialization());
				ap1.Clear();
			} 
			catch {
			}
			return(ret);
		}

		public int SQLExecuteRunAuto()
		{
			int ret = 0;
			try {
				// The builder is cleared after sending, so the next statement starts from an empty
				// gs1.
				ret = SQLExecuteRun(gs1.Serialization());
				gs1.ClearStatement();
				gs1.ClearParameter();
			} 
			catch {
			}
			return(ret);
		}
		
		public String SQLExecuteRun2Auto()
		{
			String ret = "";
			try {
				ret = SQLExecuteRun2(gs1.Serialization());
				gs1.ClearStatement();
				gs1.ClearParameter();
			} 
			catch {
			}
			return(ret);
		}

		/// <summary>
		/// This and the GS_ methods below pass straight to gs1; their content takes effect only
		/// when an Auto method or GS_Serialization reads the builder.
		/// </summary>
		public void GS_SetRunning(String cHead,String cSelect,String cUpdate,int nField,int nPad,int nStep)
		{
			gs1.setRunning(cHead,cSelect,cUpdate,nField,nPad,nStep);
		}

		public void GS_ClearStatement()
		{
			gs1.ClearStatement();
		}

		public void GS_ClearParameter()
		{
			gs1.ClearParameter();
		}

		public void GS_AddStatement(String cStmt)
		{
			gs1.AddStatement(cStmt);
		}

		public void GS_AddParameter(Object oPara)
		{
			gs1.AddParameter(oPara);
		}

		public void GS_SetParameter(int nPos,Object oPara)
		{
			gs1.setParameter(nPos,oPara);
		}

		public void GS_AddField(String cField,Object oPara)
		{
			gs1.AddField(cField,oPara);
		}

		public void GS_CreateSelect(String cTable,String cWhere)
		{
			gs1.createSelect(cTable,cWhere);
		}

		public void GS_CreateInsert(String cTable)
		{
			gs1.createInsert(cTable);
		}

		public void GS_CreateUpdate(String cTable,String cWhere)
		{
			gs1.createUpdate(cTable,cWhere);
		}

		public void GS_CreateDelete(String cTable,String cWhere)
		{
			gs1.createDelete(cTable,cWhere);
		}

		public String GS_Serialization()
		{
			String ret = "";
			ret = gs1.Serialization();
			return(ret);
		}		

		/// <summary>
		/// Replaces gs1 with the deserialized builder; on failure gs1 is kept and false is
		/// returned.
		/// </summary>
		public bool GS_Deserialization(String xData)
		{
			bool ret = false; 
			try {
				gs1 = gs1.Deserialization(xData);
				ret = true;
			}
			catch {
			}
			return(ret);
		}

		public void AP_Clear()
		{
			ap1.Clear();
		}

		public void AP_Add(Object _Obj)
		{
			ap1.Add(_Obj);
		}
		
		public String AP_Serialization()
		{
			String ret = "";
			ret = ap1.Serialization();
			return(ret);
		}

		/// <summary>
		/// Same pattern as GS_Deserialization, applied to ap1.
		/// </summary>
		public bool AP_Deserialization(String xData)
		{
			bool ret = false; 
			try {
				ap1 = ap1.Deserialization(xData);
				ret = true;
			}
			catch {
			}
			return(ret);
		}

		/// <summary>
		/// On the web-service port the temp file path goes along and the backend's SQLSelectTemp is
		/// called; on any other port the path is ignored and a plain SQLSelect is made.
		/// </summary>
		public int SQLSelectTemp(String cStmt,String cTempFile)
		{
			int ret = 0;
			ds1 = new System.Data.DataSet();
			try {
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(cStmt);
				if (cPortType.Equals("0")) { // Web Service Port
					aPara.Add(cTempFile);
					ds1 = (DataSet) tmpObj.runMethod("SQLSelectTemp",aPara.getArray());
				}
				else {
					ds1 = (DataSet) tmpObj.runMethod("SQLSelect",aPara.getArray());
				}				
				ret = ds1.Tables.Count;
			}
			catch {
			}
			return(ret);
		}

		public int SQLSelectSetTemp(String xStmt,String cTempFile)
		{
			int ret = 0;
			ds1 = new System.Data.DataSet();
			try {
				wr_getObject tmpObj = new wr_getObject(cClassName);
				tmpObj.setObject(_obj1);
				wr_ArrayParameter aPara = new wr_ArrayParameter();
				aPara.Add(xStmt);
				if (cPortType.Equals("0")) { // Web Service Port
					aPara.Add(cTempFile);
					ds1 = (DataSet) tmpObj.runMethod("SQLSelectSetTemp",aPara.getArray());
				}
				else {
					ds1 = (DataSet) tmpObj.runMethod("SQLSelectSet",aPara.getArray());
				}				
				ret = ds1.Tables.Count;
			}
			catch {
			}
			return(ret);
		}
	
		/// <summary>
		/// Uses the first queued parameter as the statement, as SQLSelectAuto does, then clears the
		/// list.
		/// </summary>
		public int SQLSelectAutoTemp(String cTempFile)
		{
			int ret = 0;
			try {
				Object[] aList = ap1.getArray();
				if (aList.Length>0) {
					ret = SQLSelectTemp(aList[0].ToString(),cTempFile);
				}
				ap1.Clear();
			} 
			catch {
			}
			return(ret);
		}

		public int SQLSelectSetAutoTemp(String cTempFile)
		{
			int ret = 0;
			try {
				ret = SQLSelectSetTemp(ap1.Serialization(),cTempFile);
				ap1.Clear();
			} 
			catch {
			}
			return(ret);
		}

		/// <summary>
		/// Decodes base64 into bytes, turns them into a string, loads that as RTF and returns the
		/// plain text; exceptions here are not caught and reach the caller.
		/// </summary>
		public String RTF64(String b64)
		{
			wr_Zip1 wZ1 = new wr_Zip1(new AllowDLL().getKey1());
			using (RichTextBox rtf1 = new RichTextBox()) {
				rtf1.Rtf = wZ1.ConvertByteArrayToString(wZ1.String64ToByteArray(b64));
				return(rtf1.Text);
			}
		}

		/// <summary>
		/// Same as RTF64, except the decoded bytes are decompressed before being loaded as RTF.
		/// </summary>
		public String RTF64z(String b64)
		{
			wr_Zip1 wZ1 = new wr_Zip1(new AllowDLL().getKey1());
			using (RichTextBox rtf1 = new RichTextBox()) {
				rtf1.Rtf = wZ1.DecompressString(System.Convert.FromBase64String(b64));
				return(rtf1.Text);
			}
		}

		/// <summary>
		/// Compresses the string and returns the result as base64; UnZipString64 undoes the base64
		/// step and then decompresses.
		/// </summary>
		public String ZipString64(String b64)
		{
			wr_Zip1 wZ1 = new wr_Zip1(new AllowDLL().getKey1());
			return(System.Convert.ToBase64String(wZ1.CompressString(b64)));
		}

		public String UnZipString64(String b64)
		{
			wr_Zip1 wZ1 = new wr_Zip1(new AllowDLL().getKey1());
			return(wZ1.DecompressString(System.Convert.FromBase64String(b64)));
		}
	}
}
