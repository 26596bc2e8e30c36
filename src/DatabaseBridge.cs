/*
 * Lets a caller pick a database back end by class name and run SQL on it through reflection,
 * keeping query results for later reading. Connect checks the key and resets the queued statement
 * and parameter state. It then builds the full type name from the namespace, the given class and a
 * _WS or _LN suffix, and creates one instance held in _obj1. Each SQL method calls a back-end
 * method named by a string through wr_getObject, and either stores the returned DataSet in ds1 or
 * returns a count or text. The count and value accessors read only ds1, so they reflect the last
 * select. The Auto methods take their input from ap1 or gs1, which the AP_ and GS_ forwards fill,
 * so those must be filled before the Auto call.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlTypes;
using System.Security;

namespace wr_DBPSRU1
{
	/// <summary>
	/// Summary description for DatabaseBridge.
	/// </summary>
	public class DatabaseBridge
	{
		/// <summary>
		/// Joined with a dot to the class given to Connect, so the back-end type must be found by
		/// that full name in the assembly that holds wr_getObject.
		/// </summary>
		private	String      cNamespace        = "wr_DBPSRU1";
		/// <summary>
		/// Set by Connect before the instance is created, so it holds the new name even when
		/// creation then fails.
		/// </summary>
		private	String		cClassName        = "";
		/// <summary>
		/// Only the exact text "0" counts as the web-service port; the Temp selects check it again
		/// to decide whether to send a temp file name.
		/// </summary>
		private	String		cPortType         = "";
		/// <summary>
		/// The back-end instance made by Connect; every call installs it into a fresh wr_getObject
		/// with setObject, so all calls reach this same object.
		/// </summary>
		private	Object		_obj1             = null;
		/// <summary>
		/// Replaced by every select, including one whose call fails; the accessor methods read
		/// whatever it holds at that moment.
		/// </summary>
		private DataSet     ds1               = new DataSet();    // DataSet หลักที่ใช้งาน
		/// <summary>
		/// Statement builder filled through the GS_ forwards and sent, serialized, by
		/// SQLExecuteRunAuto and SQLExecuteRun2Auto, which then clear its statements and
		/// parameters.
		/// </summary>
		private wr_GenSQLStatement gs1        = new wr_GenSQLStatement();
		/// <summary>
		/// Parameter list filled through the AP_ forwards; SQLSelectAuto and SQLExecuteAuto send
		/// only its first item, the Set variants send the whole list serialized, and each of them
		/// clears it after the call.
		/// </summary>
		private wr_ArrayParameter  ap1        = new wr_ArrayParameter();

		/// <summary>
		/// Holds the result of the last key check; within this class only Connect sets and reads
		/// it.
		/// </summary>
		private	Boolean		lAllow            = false;
		public DatabaseBridge()
		{
		}

		/// <summary>
		/// connect with class 
		/// </summary>
		/// <param name="cClass">Class Initialize ex. +DBPSRU1</param>
		/// <param name="cPort">Port ex. 0 = Web Service, 1 = Local Dll</param>
		/// <param name="cKey">Class key</param>
		public	Boolean Connect(String cClass, String cPort, String cKey)
		{
			// Check Key
			lAllow   = new GalsalorCheck().Check(cKey);
			// A rejected key returns false at once, leaving the class name, back-end instance and
			// queued state from any earlier Connect in place.
			if(!lAllow){ return lAllow; }
			// Send Key
			UserAuthen.cKey  = cKey;

			// Queued statements and parameters are dropped so nothing prepared before this Connect
			// is sent to the new back end.
			gs1.ClearStatement();
			gs1.ClearParameter();
			ap1.Clear();
			// For example cClass "Abc" with port "0" gives "wr_DBPSRU1.Abc_WS", and with port "1"
			// gives "wr_DBPSRU1.Abc_LN".
			cClassName       = cNamespace + "." + cClass;
			cPortType        = cPort;
			Boolean	lResult  = false;
			try
			{
				// Any port other than "0", not just "1", picks the _LN class; a null port throws
				// here and Connect returns false.
				if(cPortType.Equals("0")){
					cClassName += "_WS";
					// wr_getObject's constructor throws when no type has this name, so lResult
					// stays false.
					_obj1      = new wr_getObject(cClassName).getObject();
					lResult    = true;
				}else{
					cClassName += "_LN";
					_obj1      = new wr_getObject(cClassName).getObject();
					lResult    = true;
				}
			}
			catch(Exception ex){}
			return lResult;
		}

		/// <summary>
		/// SQL Statement For Query Data
		/// </summary>
		public	int  SQLSelect(String cStmt)
		{
			int nTable    = 0;
			// Earlier results are discarded before the call, so the accessors never mix tables
			// from two selects.
			ds1           = new DataSet();
			try
			{
				// The constructor makes a throwaway instance of the class; setObject then swaps in
				// _obj1 so the call reaches the instance made by Connect.
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(cStmt);
				// runMethod finds the public method by name on _obj1's type and passes the
				// statement as its single argument; the result must be a DataSet.
				ds1                    = (DataSet) o1.runMethod("SQLSelect", ap.getArray());
				// The table count is the return value; any failure yields 0.
				nTable                 = ds1.Tables.Count;
			}
			catch(Exception ex){}
			return nTable;
		}
		/// <summary>
		/// Same flow as SQLSelect but invokes the back end's SQLSelectSet; SQLSelectSetAuto passes
		/// the serialized ap1 list here.
		/// </summary>
		public	int  SQLSelectSet(String xStmt)
		{
			int nTable    = 0;
			ds1           = new DataSet();
			try
			{
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(xStmt);
				ds1                    = (DataSet) o1.runMethod("SQLSelectSet", ap.getArray());
				nTable                 = ds1.Tables.Count;
			}
			catch(Exception ex){}
			return nTable;
		}

		/// <summary>
		/// จำนวน Table ที่ Query ออกมา
		/// </summary>
		public	int TablesCount()
		{
			int nTable    = 0;
			try
			{
				// Reads ds1 without querying; an exception while reading gives 0.
				nTable    = ds1.Tables.Count;
			}
			catch(Exception ex){}
			return nTable;
		}
		/// <summary>
		/// จำนวน Row ของ Table ที่กำหนด
		/// </summary>
		public	int RowsCount(int nTable)
		{
			int nRow    = 0;
			// An index at or beyond the table count gives 0; for example with two tables,
			// RowsCount(2) returns 0 and RowsCount(1) the row count of the second table.
			if(nTable    < ds1.Tables.Count){
				if(ds1.Tables.Count > 0){
					nRow    = ds1.Tables[nTable].Rows.Count;
				}
			}
			return nRow;
		}
		/// <summary>
        /// จำนวน Column ของ Table ที่กำหนด
		/// </summary>
		public	int ColumnCount(int nTable)
		{
			// Same bounds rule as RowsCount: ColumnCount(5) on a one-table result returns 0.
			int nColumn    = 0;
			if(nTable      < ds1.Tables.Count){
				if(ds1.Tables.Count > 0){
					nColumn    = ds1.Tables[nTable].Columns.Count;
				}
			}
			return nColumn;
		}
		/// <summary>
		/// ชื่อ Table ที่กำหนด
		/// </summary>
		public	String TableName(int nTable)
		{
			// The text "Table" comes back when the index is out of range.
			String cName    = "Table";
			if(nTable    < ds1.Tables.Count){
				if(ds1.Tables.Count > 0){
					cName    = ds1.Tables[nTable].TableName;
				}
			}
			return cName;
		}
		/// <summary>
		/// ชื่อ Field ในรายการ Column ที่กำหนด
		/// </summary>
		public	String ColumnName(int nTable, int nField)
		{
			// Both the table index and the column index are checked against their counts; either
			// one out of range returns "Field".
			String cName    = "Field";
			if(nTable       < ds1.Tables.Count){
				if(ds1.Tables.Count > 0){
					if(nField    < ds1.Tables[nTable].Columns.Count){
						if(ds1.Tables[nTable].Columns.Count > 0){
							cName        = ds1.Tables[nTable].Columns[nField].ColumnName;
						}
					}
				}
			}
			return cName;
		}
		/// <summary>
		/// ชนิดของ Field ที่กำหนด
		/// </summary>
		public	String ColumnType(int nTable, Object oField)
		{
			String cType  = "C";    // C = Character, N = Numeric, D = Date, L = Logical การ์การณ์ 0 - OFF, 1 - ON
			// A string oField is a column name; an unknown name makes the lookup throw, which is
			// caught and leaves "C".
			if(oField.GetType().ToString().Equals("System.String")){
				try
				{
					cType     = ds1.Tables[nTable].Columns[(String) oField].DataType.ToString();
				}
				catch(Exception ex){}
			}else{
				// Any other oField must be a boxed Int32 column index, otherwise this cast throws.
				Int32 nField  = (Int32) oField;	// Column Index=0,1,2,...
				if(nTable    < ds1.Tables.Count){
					if(ds1.Tables.Count > 0){
						if(nField    < ds1.Tables[nTable].Columns.Count){
							if(ds1.Tables[nTable].Columns.Count > 0){
								cType    = ds1.Tables[nTable].Columns[nField].DataType.ToString();
							}
						}
					}
				}
			}
			// Collapses .NET type names to one-letter codes: Int16, Int32, Int64, Double and
			// Decimal give "N"; types not listed, such as System.Single or System.Byte, fall to
			// "C".
			switch(cType)
			{
				case "System.String":
					cType    = "C";
					break;
				case "System.Int32":
					cType    = "N";
					break;
				case "System.Int64":
					cType    = "N";
					break;
				case "System.Int16":
					cType    = "N";
					break;
				case "System.Double":
					cType    = "N";
					break;
				case "System.Decimal":
					cType    = "N";
					break;
				case "System.DateTime":
					cType    = "D";
					break;
				case "System.Boolean":
					cType    = "L";
					break;
				default:
					cType    = "C";
					break;						
			}
			return cType;
		}
		/// <summary>
		/// ความยาว Field ที่กำหนด
		/// </summary>
		public	int ColumnLength(int nTable, Object oField)
		{
			// Gives 0 when the column can't be found; DataColumn.MaxLength is -1 for a column with
			// no set limit, so callers can also get -1.
			int tFieldLen = 0;
			if(oField.GetType().ToString().Equals("System.String")){
				try
				{
					tFieldLen = ds1.Tables[nTable].Columns[(String) oField].MaxLength;
				}
				catch(Exception ex){}
			}else{
				Int32 nField  = (Int32) oField;	// Column Index=0,1,2,...
				if(nTable    < ds1.Tables.Count){
					if(ds1.Tables.Count > 0){
						if(nField    < ds1.Tables[nTable].Columns.Count){
							if(ds1.Tables[nTable].Columns.Count > 0){
								tFieldLen    = ds1.Tables[nTable].Columns[nField].MaxLength;			// maximum length
							}
						}
					}
				}
			}
			return tFieldLen;
		}
		/// <summary>
		/// ค่าของ Field ที่กำหนด
		/// </summary>
		public	Object FieldValue(int nTable, int nRow, Object oField)
		{
			// Stays the empty string when an index is out of range or the lookup throws; a
			// database null comes back as DBNull, not as the empty string.
			Object oResult = "";
			if(oField.GetType().ToString().Equals("System.String")){
				try
				{
					if(nTable     < ds1.Tables.Count){
						if(ds1.Tables.Count > 0){
							if(nRow    < ds1.Tables[nTable].Rows.Count){
								if(ds1.Tables[nTable].Rows.Count > 0){
									// An unknown column name throws inside the row indexer and is
									// caught, leaving "" as the result.
									oResult    = ds1.Tables[nTable].Rows[nRow][(String) oField];
								}
							}
						}
					}
				}
				catch(Exception ex){}
			}else{
				Int32 nField   = (Int32) oField;	// Column Index=0,1,2,...
				try
				{
					if(nTable     < ds1.Tables.Count){
						if(ds1.Tables.Count > 0){
							if(nRow    < ds1.Tables[nTable].Rows.Count){
								if(ds1.Tables[nTable].Rows.Count > 0){
                               // Only checks that the table has columns; a column index past the
                               // end throws and is caught, so "" is returned.
                               if(ds1.Tables[nTable].Columns.Count > 0){
										oResult    = ds1.Tables[nTable].Rows[nRow][nField];
									}
								}
							}
						}
					}
				}
				catch(Exception ex){}
			}
			return oResult;
		}

		/// <summary>
		/// SQL Statement For Execute
		/// </summary>
		public	int  SQLExecute(String cStmt)
		{
			// The back end's return value is unboxed to int; a null or non-int result throws and
			// yields 0.
			int nExecute  = 0;
			try
			{
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(cStmt);
				nExecute               = (int) o1.runMethod("SQLExecute", ap.getArray());
			}
			catch(Exception ex){}
			return nExecute;
		}
		/// <summary>
		/// Invokes the back end's SQLExecuteSet; SQLExecuteSetAuto passes the serialized ap1 list
		/// here.
		/// </summary>
		public	int  SQLExecuteSet(String xStmt)
		{
			int nExecute  = 0;
			try
			{
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(xStmt);
				nExecute               = (int) o1.runMethod("SQLExecuteSet", ap.getArray());
			}
			catch(Exception ex){}
			return nExecute;
		}
		/// <summary>
		/// Invokes the back end's SQLExecuteRun; SQLExecuteRunAuto passes the serialized gs1
		/// builder here.
		/// </summary>
		public	int  SQLExecuteRun(String xStmt)
		{
			int nExecute  = 0;
			try
			{
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(xStmt);
				nExecute               = (int) o1.runMethod("SQLExecuteRun", ap.getArray());
			}
			catch(Exception ex){}
			return nExecute;
		}
		public	String SQLExecuteRun2(String xStmt)
		{
			String cResult = "";
			try
			{
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(xStmt);
				string xResult         = (String) o1.runMethod("SQLExecuteRun2", ap.getArray());
				// The reply is split at every comma, and the second part is kept only when the
				// first part, a count, is above zero. For example "1,ABC" gives "ABC", "0,ABC"
				// gives "", "2,A,B" gives "A" and "5" alone gives "".
				string[] xTemp		   = xResult.Split(new char[]{','});
				if(xTemp.Length >= 2){
					// A first part that isn't an integer throws, so the method returns "".
					int nExec          = Convert.ToInt32(xTemp[0].Trim());
					if(nExec > 0){
						cResult        = xTemp[1];
					}
				}
			}
			catch(Exception ex){}
			return cResult;
		}

		public	int  SQLSelectAuto()
		{
			int nResult = 0;
			try
			{
				// Only the first queued item is sent, as text; any further items are discarded by
				// the Clear below.
				Object[] oTemp    = ap1.getArray();
				if(oTemp.Length > 0){
					nResult       = SQLSelect(oTemp[0].ToString());
				}
				// Cleared even when nothing was queued, so the next Auto call starts empty.
				ap1.Clear();
			}
			catch (Exception ex){}
			return nResult;
		}

		public	int  SQLSelectSetAuto()
		{
			int nResult = 0;
			try
			{
				// The whole ap1 list goes to the back end as one serialized string rather than as
				// a single statement.
				nResult   = SQLSelectSet(ap1.Serialization());
				ap1.Clear();
			}
			catch (Exception ex){}
			return nResult;
		}

		public	int  SQLExecuteAuto()
		{
			int nResult = 0;
			try
			{
				// As in SQLSelectAuto, only the first queued item runs as the statement.
				Object[] oTemp    = ap1.getArray();
				if(oTemp.Length > 0){
					nResult       = SQLExecute(oTemp[0].ToString());
				}
				ap1.Clear();
			}
			catch (Exception ex){}
			return nResult;
		}

		public	int  SQLExecuteSetAuto()
		{
			int nResult = 0;
			try
			{
				// Sends all queued parameters serialized, then empties ap1.
				nResult   = SQLExecuteSet(ap1.Serialization());
				ap1.Clear();
			}
			catch (Exception ex){}
			return nResult;
		}

		public	int  SQLExecuteRunAuto()
		{
			int nResult = 0;
			try
			{
				// The whole gs1 builder is serialized and sent; statements and parameters are
				// cleared afterwards, but the running-number settings stay.
				nResult   = SQLExecuteRun(gs1.Serialization());
				gs1.ClearStatement();
				gs1.ClearParameter();
			}
			catch (Exception ex){}
			return nResult;
		}

		public	String SQLExecuteRun2Auto()
		{
			String cResult = "";
			try
			{
				// Same as SQLExecuteRunAuto but goes through SQLExecuteRun2, so the caller gets
				// the text after the count.
				cResult   = SQLExecuteRun2(gs1.Serialization());
				gs1.ClearStatement();
				gs1.ClearParameter();
			}
			catch (Exception ex){}
			return cResult;
		}

		/// <summary>
		/// The GS_ methods only forward to gs1, building up what SQLExecuteRunAuto or
		/// SQLExecuteRun2Auto later sends.
		/// </summary>
		public	void GS_SetRunning(String cHead, String cSelect, String cUpdate, int nField, int nPad, int nStep)
		{
			gs1.setRunning(cHead, cSelect, cUpdate, nField, nPad, nStep);
		}
		public	void GS_ClearStatement()
		{
			gs1.ClearStatement();
		}
		public	void GS_ClearParameter()
		{
			gs1.ClearParameter();
		}
		public	void GS_AddStatement(String cStmt)
		{
			gs1.AddStatement(cStmt);
		}
		public	void GS_AddParameter(Object oPara)
		{
			gs1.AddParameter(oPara);
		}
		public	void GS_SetParameter(int nPos, Object oPara)
		{
			gs1.setParameter(nPos, oPara);
		}
		public	void GS_AddField(String cField, Object oPara)
		{
			gs1.AddField(cField, oPara);
		}
		public	void GS_CreateSelect(String cTable, String cWhere)
		{
			gs1.createSelect(cTable, cWhere);
		}
		public	void GS_CreateInsert(String cTable)
		{
			gs1.createInsert(cTable);
		}
		public	void GS_CreateUpdate(String cTable, String cWhere)
		{
			gs1.createUpdate(cTable, cWhere);
		}
		public	void GS_CreateDelete(String cTable, String cWhere)
		{
			gs1.createDelete(cTable, cWhere);
		}
		public	String GS_Serialization()
		{
			String cResult = "";
			// The same serialized text that the Run Auto methods send.
			cResult   = gs1.Serialization();
			return cResult;
		}
		public	Boolean GS_Deserialization(String xData)
		{
			Boolean lResult = false;
			try
			{
				// gs1 is replaced only when deserialization succeeds; on failure the current
				// builder is kept and false is returned.
				gs1       = gs1.Deserialization(xData);
				lResult   = true;
			}
			catch (Exception ex){}
			return lResult;
		}

		/// <summary>
		/// The AP_ methods fill ap1 for the Auto select and execute methods.
		/// </summary>
		public	void AP_Clear()
		{
			ap1.Clear();
		}
		public	void AP_Add(Object _Obj)
		{
			ap1.Add(_Obj);
		}
		public	String AP_Serialization()
		{
			String cResult = "";
			cResult   = ap1.Serialization();
			return cResult;
		}
		public	Boolean AP_Deserialization(String xData)
		{
			Boolean lResult = false;
			try
			{
				// As with gs1, ap1 is replaced only on success.
				ap1       = ap1.Deserialization(xData);
				lResult   = true;
			}
			catch (Exception ex){}
			return lResult;
		}

		public	int  SQLSelectTemp(String cStmt, String cTempFile)
		{
			int nTable    = 0;
			ds1           = new DataSet();
			try
			{
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(cStmt);
				// Only the web-service port sends the temp file name and calls SQLSelectTemp; on
				// the other port cTempFile is ignored and plain SQLSelect runs.
				if(cPortType.Equals("0")){
					ap.Add(cTempFile);
					ds1                = (DataSet) o1.runMethod("SQLSelectTemp", ap.getArray());
				}else{
					ds1                = (DataSet) o1.runMethod("SQLSelect", ap.getArray());
				}
				nTable                 = ds1.Tables.Count;
			}
			catch(Exception ex){}
			return nTable;
		}
		public	int  SQLSelectSetTemp(String xStmt, String cTempFile)
		{
			int nTable    = 0;
			ds1           = new DataSet();
			try
			{
				wr_getObject o1        = new wr_getObject(cClassName);
				o1.setObject(_obj1);
				wr_ArrayParameter ap   = new wr_ArrayParameter();
				ap.Add(xStmt);
				// Same port rule as SQLSelectTemp, falling back to SQLSelectSet.
				if(cPortType.Equals("0")){
					ap.Add(cTempFile);
					ds1                = (DataSet) o1.runMethod("SQLSelectSetTemp", ap.getArray());
				}else{
					ds1                = (DataSet) o1.runMethod("SQLSelectSet", ap.getArray());
				}
				nTable                 = ds1.Tables.Count;
			}
			catch(Exception ex){}
			return nTable;
		}

		public	int  SQLSelectAutoTemp(string cTempFile)
		{
			int nResult = 0;
			try
			{
				Object[] oTemp    = ap1.getArray();
				if(oTemp.Length > 0){
					// Temp form of SQLSelectAuto: the first queued item is the statement, and ap1
					// is cleared after.
					nResult       = SQLSelectTemp(oTemp[0].ToString(), cTempFile);
				}
				ap1.Clear();
			}
			catch (Exception ex){}
			return nResult;
		}

		public	int  SQLSelectSetAutoTemp(string cTempFile)
		{
			int nResult = 0;
			try
			{
				// Temp form of SQLSelectSetAuto: the whole serialized ap1 list is sent with the
				// file name.
				nResult   = SQLSelectSetTemp(ap1.Serialization(), cTempFile);
				ap1.Clear();
			}
			catch (Exception ex){}
			return nResult;
		}
	}
}
