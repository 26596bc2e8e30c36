/*
 * Checks the members that need no service: RTF to plain text, zip round trips, GS and AP
 * serialization round trips, and parameter substitution in wr_GenSQLStatement.
 */
using System;
using System.Text;
using Xunit;
using wr_DBPSRU1;

// The jobs that need no server.
public class LocalJobsTests
{
    const string cRtf = @"{\rtf1\ansi{\fonttbl\f0\fswiss Helvetica;}\f0\pard Hello {\b world}.\par}";

    [Fact]
    public void RTF64_and_RTF64z_give_the_plain_text()
    {
        DB_ELBEDEX1 o1 = new DB_ELBEDEX1();

        // RTF64 takes the RTF as Base64 of its UTF-8 bytes, and RTF64z takes what ZipString64
        // gives, so the two chain.
        Assert.Equal("Hello world.", o1.RTF64(Convert.ToBase64String(Encoding.UTF8.GetBytes(cRtf))).Trim());
        Assert.Equal("Hello world.", o1.RTF64z(o1.ZipString64(cRtf)).Trim());
    }

    [Fact]
    public void ZipString64_and_UnZipString64_give_back_the_string()
    {
        DB_ELBEDEX1 o1 = new DB_ELBEDEX1();
        string cText = "สวัสดีครับ Hello " + new string('x', 200);

        string cZip = o1.ZipString64(cText);

        // The 200 repeated x make the zipped bytes fewer than the UTF-8 text.
        Assert.True(Convert.FromBase64String(cZip).Length < Encoding.UTF8.GetByteCount(cText));
        Assert.Equal(cText, o1.UnZipString64(cZip));
    }

    [Fact]
    public void GS_and_AP_serialization_give_back_what_was_built()
    {
        DB_ELBEDEX1 o1 = new DB_ELBEDEX1();
        o1.GS_AddField("name", "@01");
        o1.GS_AddField("qty", 5);
        o1.GS_AddField("note", "O'Neil");
        o1.GS_CreateInsert("item");
        o1.GS_AddStatement("update item set name=@02 where qty=@03");
        o1.GS_AddParameter("'สมชาย'");
        o1.GS_AddParameter("x");
        o1.GS_AddParameter(5);
        o1.GS_SetParameter(1, "'Somsri'");
        o1.GS_SetRunning("$0", "select lastno from runno", "update runno set lastno=$0", 0, 6, 1);
        string xGS = o1.GS_Serialization();

        DB_ELBEDEX1 o2 = new DB_ELBEDEX1();
        Assert.True(o2.GS_Deserialization(xGS));
        Assert.Equal(xGS, o2.GS_Serialization());
        Assert.Contains("<aStmt>", xGS);
        // In the insert, @01 and 5 go in bare, while O'Neil is quoted with its apostrophe doubled.
        Assert.Contains("insert into item (name,qty,note) values (@01,5,'O''Neil')", xGS);
        Assert.Contains("'Somsri'", xGS);
        // Input that isn't XML gives false instead of throwing.
        Assert.False(o2.GS_Deserialization("<not xml"));

        DatabaseBridge b1 = new DatabaseBridge();
        b1.AP_Add("select * from item");
        b1.AP_Add(42);
        b1.AP_Add(3.5);
        b1.AP_Add(true);
        b1.AP_Add(new DateTime(2026, 1, 2));
        b1.AP_Add("ภาษาไทย");
        string xAP = b1.AP_Serialization();

        DatabaseBridge b2 = new DatabaseBridge();
        Assert.True(b2.AP_Deserialization(xAP));
        Assert.Equal(xAP, b2.AP_Serialization());
        Assert.Contains("ภาษาไทย", xAP);
    }

    [Fact]
    public void wr_GenSQLStatement_made_for_a_parameter_count_takes_setParameter()
    {
        wr_GenSQLStatement gs = new wr_GenSQLStatement(2);
        gs.AddStatement("update item set name=@01 where qty=@02");
        gs.setParameter(0, "'Somsri'");
        gs.setParameter(1, 5);

        // setParameter(0) fills @01 and setParameter(1) fills @02, and getStatement gives the
        // statement with them substituted.
        Assert.Equal("update item set name='Somsri' where qty=5", gs.getStatement()[0]);
    }
}
