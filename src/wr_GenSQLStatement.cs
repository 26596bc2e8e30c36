/*
 * Builds SQL statement text in memory and carries it, with its parameters, as one serializable
 * object. Statements are queued directly with AddStatement, or generated by createSelect,
 * createInsert, createUpdate and createDelete from field and value pairs queued by AddField; each
 * create call consumes and clears those pairs. getStatement then replaces the markers @01, @02 and
 * so on in each statement with the matching entries of aPara. The running-number settings are only
 * stored here; no method of this class reads them.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using System.Security;
using System.Text.RegularExpressions;

namespace wr_DBPSRU1
{
	/// <summary>
	/// Summary description for wr_GenSQLStatement.
	/// </summary>
	public class wr_GenSQLStatement
	{
		// Running No
		public	String     cHeadRun;
		/// <summary>
		/// These settings and cHeadRun start as "$0", "", "", 0, 6 and 1 through InitRunning, and
		/// setRunning overwrites all six at once.
		/// </summary>
		public	String     cRunSelect;
		public	String     cRunUpdate;
		public	int        nFieldRun;
		public	int        nPadRun;
		public	int        nStepRun;

		/// <summary>
		/// Under XmlSerializer this list is written as an element named aStmt.
		/// </summary>
		[XmlArray("aStmt")]
		public ArrayList   Statements;
		public ArrayList   aPara;
		
		/// <summary>
		/// aCreateField and aCreateValue are parallel: the i-th entry of each forms one pair, so
		/// they are added and cleared together.
		/// </summary>
		private ArrayList aCreateField;
		private ArrayList aCreateValue;

		public wr_GenSQLStatement()
		{
			Statements    = new ArrayList();
			aPara         = new ArrayList();
			aCreateField  = new ArrayList();
			aCreateValue  = new ArrayList();
			InitRunning();
		}

		public wr_GenSQLStatement(int nPara)
		{
			Statements    = new ArrayList();
			// Pre-fills aPara with nPara null entries so setParameter can fill positions in any
			// order.
			aPara         = new ArrayList(new Object[nPara]);
			aCreateField  = new ArrayList();
			aCreateValue  = new ArrayList();
			InitRunning();
		}

		private void InitRunning()
		{
			cHeadRun      = "$0";
			cRunSelect    = "";
			cRunUpdate    = "";
			nFieldRun     = 0;
			nPadRun       = 6;
			nStepRun      = 1;
		}

		public	void setRunning(String cHead, String cSelect, String cUpdate, int nField, int nPad, int nStep)
		{
			cHeadRun      = cHead;
			cRunSelect    = cSelect;
			cRunUpdate    = cUpdate;
			nFieldRun     = nField;
			nPadRun       = nPad;
			nStepRun      = nStep;
		}

		/// <summary>
		/// ClearStatement - เครียค่าของ SQL Statement เป็นค่าว่าง
		/// </summary>
		public	void ClearStatement()
		{
			Statements.Clear();
		}
		/// <summary>
		/// ClearParameter - เครียค่าของ Parameter เป็นค่าว่าง
		/// </summary>
		public	void ClearParameter()
		{
			aPara.Clear();
		}
		/// <summary>
		///  AddStatement - สำหรับ Add Sql Statement
		/// </summary>
		/// <param name="cStmt">SQL Statement</param>
		public	void AddStatement(String cStmt)
		{
			Statements.Add(cStmt);
		}
		/// <summary>
		/// AddParameter - สำหรับ เพิ่ม Parameter
		/// </summary>
		/// <param name="oPara">Object Parameter</param>
		public	void AddParameter(Object oPara)
		{
			aPara.Add(oPara);
		}
		public	void setParameter(int nPos, Object oPara)
		{
			// Positions outside the current list are ignored; with three parameters,
			// setParameter(3, x) does nothing.
			if(nPos >= 0 && nPos < aPara.Count){
				aPara[nPos]    = oPara;
			}
		}

		public	void AddField(String cField, Object oPara)
		{
			aCreateField.Add(cField);
			aCreateValue.Add(oPara);
		}

		public void createSelect(String cTable, String cWhere)
		{
			String cField   = "";
			// For example fields a and b, table t and where "x=1" give "select a,b from t where
			// x=1"; queued values are ignored, and with no fields nothing is added.
			if(aCreateField.Count > 0){
				for(int i=0;i<aCreateField.Count;i++){
					if(i > 0){
						cField    += ",";
					}
					cField        += aCreateField[i].ToString();
				}
				if(cField.Length > 0){
					if(cWhere.Trim().Length > 0){
						cField    = "select " + cField + " from " + cTable + " where " + cWhere;
					}else{
						cField    = "select " + cField + " from " + cTable;
					}
					Statements.Add(cField);
				}
				aCreateField.Clear();
				aCreateValue.Clear();
			}
		}

		public void createInsert(String cTable)
		{
			String cField   = "";
			String cValue   = "";
			if(aCreateField.Count > 0){
				String cVType = "";
				for(int i=0;i<aCreateField.Count;i++){
					if(i > 0){
						cField    += ",";
						cValue    += ",";
					}
					cField        += aCreateField[i].ToString();
					cVType        = (aCreateValue[i] == null) ? "" : aCreateValue[i].GetType().Name;
					// Integer, Double and Boolean values are written bare through ToString, so
					// true becomes True; every other value goes through SQLValue. For example a=5
					// and b="O'Neil" give "insert into t (a,b) values (5,'O''Neil')".
					if(cVType.Equals("Int32") || cVType.Equals("Int16") || cVType.Equals("Int64") || cVType.Equals("Double") || cVType.Equals("Boolean")){
						cValue    += aCreateValue[i].ToString().Trim();
					}else{
						cValue    += SQLValue(aCreateValue[i]);
					}
				}
				if(cField.Length > 0){
					cField = "insert into " + cTable + " (" + cField + ") values (" + cValue + ")";
					Statements.Add(cField);
				}
				aCreateField.Clear();
				aCreateValue.Clear();
			}
		}

		public void createUpdate(String cTable, String cWhere)
		{
			String cField   = "";
			String cValue   = "";
			if(aCreateField.Count > 0){
				String cVType = "";
				for(int i=0;i<aCreateField.Count;i++){
					if(i > 0){
						cValue    += ",";
					}
					cVType        = (aCreateValue[i] == null) ? "" : aCreateValue[i].GetType().Name;
					// Unlike createInsert, Boolean is not in this list, so true is written as
					// 'True'; for example a=5 and b=null give "update t set a=5,b=null".
					if(cVType.Equals("Int32") || cVType.Equals("Int16") || cVType.Equals("Int64") || cVType.Equals("Double")){
						cValue    += aCreateField[i].ToString() + "=" + aCreateValue[i].ToString().Trim();
					}else{
						cValue    += aCreateField[i].ToString() + "=" + SQLValue(aCreateValue[i]);
					}
				}
				if(cValue.Length > 0){
					if(cWhere.Trim().Length > 0){
						cField = "update " + cTable + " set " + cValue + " where " + cWhere;
					}else{
						cField = "update " + cTable + " set " + cValue;
					}
					Statements.Add(cField);
				}
				aCreateField.Clear();
				aCreateValue.Clear();
			}
		}

		public void createDelete(String cTable, String cWhere)
		{
			String cField   = "";
			// Adds a statement even when no fields are queued, and discards any pairs that are.
			if(cWhere.Trim().Length > 0){
				cField = "delete from " + cTable + " where " + cWhere;
			}else{
				cField = "delete from " + cTable;
			}
			Statements.Add(cField);
			aCreateField.Clear();
			aCreateValue.Clear();
		}

		/// <summary>
		/// SQLValue - a value as SQL: null, a @ name, or one whole quoted literal stands as it is; other text is quoted
		/// </summary>
		private String SQLValue(Object oValue)
		{
			if(oValue == null){
				return "null";
			}
			String cValue = oValue.ToString();
			// For example "@name", "@@x" and "'it''s'" pass through unchanged, while "it's"
			// becomes "'it''s'" and the text "5" becomes "'5'".
			if(Regex.IsMatch(cValue, "^(@@?\\w+|'([^']|'')*')$")){
				return cValue;
			}
			return "'" + cValue.Replace("'", "''") + "'";
		}

		/// <summary>
		/// SQL Statement ที่ Add เข้าไป
		/// </summary>
		public ArrayList getStatement()
		{
			// Every parameter is substituted into each statement: aPara[0] replaces "@01",
			// aPara[9] "@10", aPara[99] "@100"; strings and nulls go through SQLValue, other
			// values through ToString. With no parameters the Statements list itself is returned,
			// not a copy.
			if(aPara.Count > 0){
				ArrayList aSplit     = new ArrayList();
				String    cTemp;
				for(int i=0;i<Statements.Count;i++){
					cTemp            = Statements[i].ToString();
					try
					{
						for(int j=0;j<aPara.Count;j++){
 							cTemp    = cTemp.Replace("@" + (j+1).ToString().Trim().PadLeft(2, '0'), (aPara[j] == null || aPara[j] is String) ? SQLValue(aPara[j]) : aPara[j].ToString());
						}
					}
					catch(Exception ex){}
					aSplit.Add(cTemp);
				}
				return aSplit;
			}else{
				return Statements;
			}
		}

		public	String Serialization()
		{
			AllowDLL o1   = new AllowDLL();
			// The serializer is built with a key from AllowDLL.getKey1, and Deserialization builds
			// it the same way, so text made here is read back with that same key.
			wr_Lib1.Xml.Serializtion.wr_XmlSerialization o2 = new wr_Lib1.Xml.Serializtion.wr_XmlSerialization(o1.getKey1());
			return o2.SerialString(this);
		}

		public	wr_GenSQLStatement Deserialization(String xData)
		{
			AllowDLL o1   = new AllowDLL();
			wr_Lib1.Xml.Serializtion.wr_XmlSerialization o2 = new wr_Lib1.Xml.Serializtion.wr_XmlSerialization(o1.getKey1());
			wr_GenSQLStatement o3 = (wr_GenSQLStatement) o2.DeserialString(xData, this);
			return o3;
		}
    }
}
