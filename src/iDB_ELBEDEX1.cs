/*
 * The contract a client drives: Connect first; the SQLSelect calls fill numbered result tables
 * that the reading members take by table index, and the SQLExecute calls run statements. The GS_
 * members build a statement set and the AP_ members a list, which the Auto variants send in place
 * of an argument; the Temp variants also name a cache file.
 */
using System;

namespace wr_DBPSRU1 {
	public interface iDB_ELBEDEX1 {
		bool Connect(String cClass,String cPort,String cKey);
		int SQLSelect(String cStmt);
		int SQLSelectSet(String xStmt);
		int TablesCount();
		int RowsCount(int nTable);
		int ColumnCount(int nTable);
		String TableName(int nTable);
		String ColumnName(int nTable,int nField);
		/// <summary>
		/// oField takes either a column index or a column name, and the tests use both.
		/// </summary>
		String ColumnType(int nTable,Object oField);
		int ColumnLength(int nTable,Object oField);
		Object FieldValue(int nTable,int nRow,Object oField);
		int SQLExecute(String cStmt);
		int SQLExecuteSet(String xStmt);
		int SQLExecuteRun(String xStmt);
		/// <summary>
		/// Answers a string, which is empty on failure, where its siblings answer a number.
		/// </summary>
		String SQLExecuteRun2(String xStmt);
		int SQLSelectAuto();
		int SQLSelectSetAuto();
		int SQLExecuteAuto();
		int SQLExecuteSetAuto();
		int SQLExecuteRunAuto();
		String SQLExecuteRun2Auto();
		void GS_SetRunning(String cHead,String cSelect,String cUpdate,int nField,int nPad,int nStep);
		void GS_ClearStatement();
		void GS_ClearParameter();
		void GS_AddStatement(String cStmt);
		void GS_AddParameter(Object oPara);
		void GS_SetParameter(int nPos,Object oPara);
		void GS_AddField(String cField,Object oPara);
		void GS_CreateSelect(String cTable,String cWhere);
		void GS_CreateInsert(String cTable);
		void GS_CreateUpdate(String cTable,String cWhere);
		void GS_CreateDelete(String cTable,String cWhere);
		String GS_Serialization();
		bool GS_Deserialization(String xData);
		void AP_Clear();
		void AP_Add(Object _Obj);
		String AP_Serialization();
		bool AP_Deserialization(String xData);
		int SQLSelectTemp(String cStmt,String cTempFile);
		int SQLSelectSetTemp(String xStmt,String cTempFile);
		int SQLSelectAutoTemp(String cTempFile);
		int SQLSelectSetAutoTemp(String cTempFile);
		String RTF64(String b64);
		String RTF64z(String b64);
		String ZipString64(String b64);
		String UnZipString64(String b64);
	}
}
