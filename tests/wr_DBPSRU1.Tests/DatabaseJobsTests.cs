using System;
using System.Collections;
using System.IO;
using Xunit;
using wr_DBPSRU1;

// The database jobs, through the stand-in web service, behind the licence check.
[Collection("stand-in")]
public class DatabaseJobsTests
{
    StandIn si;

    public DatabaseJobsTests(StandIn oStandIn)
    {
        si = oStandIn;
    }

    [Fact]
    public void Connect_refuses_a_wrong_key_and_the_object_then_answers_0()
    {
        // Kept to show that a refused Connect leaves UserAuthen.cKey as it was.
        string cKey = UserAuthen.cKey;
        DB_ELBEDEX1 o1 = new DB_ELBEDEX1();
        DatabaseBridge b1 = new DatabaseBridge();

        Assert.False(o1.Connect("DB_MIS1", "0", "wrong key"));
        Assert.False(b1.Connect("DB_MIS1", "0", "wrong key"));
        // After a refusal the object answers 0, even from SQLExecute, which otherwise answers -1
        // when a statement fails.
        Assert.Equal(0, o1.SQLSelect("select 1"));
        Assert.Equal(0, o1.TablesCount());
        Assert.Equal(0, b1.SQLExecute("create table refused (n int)"));
        Assert.Equal(cKey, UserAuthen.cKey);

        wr_getObject oBind = new wr_getObject("wr_DBPSRU1.DB_MIS1_WS");
        oBind.setObject(new wr_ArrayParameter(new object[] { "x" }));
        Assert.Equal(new object[] { "x" }, oBind.runMethod("getArray"));
    }

    [Fact]
    public void SQLExecute_then_SQLSelect_reads_the_rows_back()
    {
        DB_ELBEDEX1 o1 = StandIn.Behind(new DB_ELBEDEX1(), "DB_MIS1");

        Assert.Equal(0, o1.SQLExecute("create table person (name varchar(20), age int, born datetime, active bit)"));
        Assert.Equal(1, o1.SQLExecute("insert into person values ('สมชาย', 41, '1985-03-04', 1)"));
        Assert.Equal(1, o1.SQLExecute("insert into person values ('Somsri', 39, '1987-05-06', 0)"));

        Assert.Equal(1, o1.SQLSelect("select * from person order by age"));
        Assert.Equal(1, o1.TablesCount());
        Assert.Equal("Table", o1.TableName(0));
        Assert.Equal(2, o1.RowsCount(0));
        Assert.Equal(4, o1.ColumnCount(0));
        Assert.Equal("born", o1.ColumnName(0, 2));
        // The type letters the test expects are varchar to C, int to N, datetime to D and bit to
        // L; a field can be given by index or by name.
        Assert.Equal("C N D L", o1.ColumnType(0, 0) + " " + o1.ColumnType(0, "age") + " " + o1.ColumnType(0, 2) + " " + o1.ColumnType(0, "active"));
        Assert.Equal(20, o1.ColumnLength(0, 0));
        Assert.Equal(20, o1.ColumnLength(0, "name"));
        Assert.Equal("Somsri", o1.FieldValue(0, 0, 0));
        Assert.Equal("สมชาย", o1.FieldValue(0, 1, "name"));
        Assert.Equal(new DateTime(1985, 3, 4), o1.FieldValue(0, 1, 2));
        Assert.Equal(true, o1.FieldValue(0, 1, "active"));
        // A row or table past the end answers a placeholder instead of throwing: "" for a field
        // value and "Field" for a column name.
        Assert.Equal("", o1.FieldValue(0, 2, 0));
        Assert.Equal("Field", o1.ColumnName(1, 0));

        // A failing select answers 0 and keeps no table from the previous select, so RowsCount(0)
        // drops to 0.
        Assert.Equal(0, o1.SQLSelect("select * from no_such_table"));
        Assert.Equal(0, o1.RowsCount(0));
    }

    [Fact]
    public void Queued_statements_run_through_the_Auto_methods()
    {
        DatabaseBridge b1 = StandIn.Behind(new DatabaseBridge(), "DB_FINANCE");

        // AP_Add queues statements, and each Auto call sends the queue and empties it, as the
        // counts below show.
        b1.AP_Add("create table city (name varchar(30))");
        Assert.Equal(0, b1.SQLExecuteAuto());
        b1.AP_Add("insert into city values ('Bangkok')");
        b1.AP_Add("insert into city values ('Chiang Mai')");
        Assert.Equal(2, b1.SQLExecuteSetAuto());

        b1.AP_Add("insert into city values ('Phuket')");
        b1.AP_Add("insert into no_such_table values (1)");
        // One failing statement rolls back the whole set, and the call answers -1. Phuket is
        // therefore not stored, which the count of 2 further down confirms.
        Assert.Equal(-1, b1.SQLExecuteSetAuto());
        Assert.Equal(-1, b1.SQLExecute("insert into no_such_table values (1)"));

        b1.AP_Add("select name from city order by name");
        b1.AP_Add("select count(*) as n from city");
        Assert.Equal(2, b1.SQLSelectSetAuto());
        Assert.Equal("Table1", b1.TableName(1));
        Assert.Equal(2, b1.RowsCount(0));
        Assert.Equal("Chiang Mai", b1.FieldValue(0, 1, "name"));
        // SQLite's count(*) comes back as a 64-bit integer, hence 2L.
        Assert.Equal(2L, b1.FieldValue(1, 0, 0));

        b1.AP_Add("select name from city where name like 'B%'");
        Assert.Equal(1, b1.SQLSelectAuto());
        Assert.Equal(1, b1.RowsCount(0));
        // The previous call emptied the queue, so nothing is selected and the answer is 0.
        Assert.Equal(0, b1.SQLSelectAuto());
    }

    [Fact]
    public void GS_builder_with_SetRunning_gives_successive_running_numbers()
    {
        DB_ELBEDEX1 o1 = StandIn.Behind(new DB_ELBEDEX1(), "DB_HR");
        o1.SQLExecute("create table runno (id varchar(10), lastno int)");
        o1.SQLExecute("insert into runno values ('DOC', 0)");
        o1.SQLExecute("create table doc (docno varchar(10), name varchar(30), qty int, note varchar(30))");
        // Column 1 (lastno) of the select, plus step 1 and padded to 6 digits, replaces $0 in each
        // statement and in the update, which stores the number back. Starting from lastno 0, the
        // first run gives 000001. The update then writes lastno=000001, which the int column keeps
        // as 1, so the next run gives 000002.
        o1.GS_SetRunning("$0", "select id, lastno from runno where id='DOC'", "update runno set lastno=$0 where id='DOC'", 1, 6, 1);

        string[] aRun = new string[2];
        for (int i = 0; i < 2; i++)
        {
            // Each pass builds one insert: '$0' takes the running number, and @01 and @02 take the
            // parameters. 'Somchai' already carries its quotes, and the 0 set for @02 is replaced
            // by i + 10, giving qty 10 and then 11.
            o1.GS_AddField("docno", "'$0'");
            o1.GS_AddField("name", "@01");
            o1.GS_AddField("qty", "@02");
            // A value that only begins with a quote is taken as text, so the 's-Hertogenbosch note
            // is read back as written. '$0', which is quoted at both ends, goes in as SQL.
            o1.GS_AddField("note", "'t Hooft");
            o1.GS_CreateInsert("doc");
            o1.GS_AddParameter("'Somchai'");
            o1.GS_AddParameter(0);
            o1.GS_SetParameter(1, i + 10);
            aRun[i] = o1.SQLExecuteRun2Auto();
        }
        o1.GS_AddField("name", "@01");
        o1.GS_AddField("note", "'s-Hertogenbosch");
        // This run of two statements affects 1 + 1 = 2 rows: the update changes the qty=11 row and
        // the delete removes the qty=10 row. The run also takes number 3, so lastno ends at 3.
        o1.GS_CreateUpdate("doc", "qty=11");
        o1.GS_CreateDelete("doc", "qty=10");
        o1.GS_AddParameter("O'Neil");
        Assert.Equal(2, o1.SQLExecuteRunAuto());

        Assert.Equal(new string[] { "000001", "000002" }, aRun);
        Assert.Equal(1, o1.SQLSelect("select d.docno, d.name, d.qty, d.note, r.lastno from doc d, runno r"));
        Assert.Equal(1, o1.RowsCount(0));
        Assert.Equal("000002", o1.FieldValue(0, 0, "docno"));
        Assert.Equal(11, o1.FieldValue(0, 0, "qty"));
        Assert.Equal("O'Neil", o1.FieldValue(0, 0, "name"));
        Assert.Equal("'s-Hertogenbosch", o1.FieldValue(0, 0, "note"));
        Assert.Equal(3, o1.FieldValue(0, 0, "lastno"));

        // The statement fails before the runno update, so the transaction is rolled back, Run2Auto
        // answers "" and lastno stays 3.
        o1.GS_AddStatement("insert into no_such_table values ('$0')");
        Assert.Equal("", o1.SQLExecuteRun2Auto());
        Assert.Equal(1, o1.SQLSelect("select lastno from runno"));
        Assert.Equal(3, o1.FieldValue(0, 0, 0));
    }

    [Fact]
    public void SQLSelectTemp_answers_from_its_cache_file()
    {
        DatabaseBridge b1 = StandIn.Behind(new DatabaseBridge(), "DB_EDOC");
        string cTemp = Path.Combine(si.cData, "edoc.tmp");
        string cTempSet = Path.Combine(si.cData, "edoc-set.tmp");
        b1.SQLExecute("create table edoc (title varchar(40))");
        b1.SQLExecute("insert into edoc values ('first')");

        // The first SQLSelectTemp asks the service and writes the cache file, in which the plain
        // text "first" can't be found.
        Assert.Equal(1, b1.SQLSelectTemp("select title from edoc", cTemp));
        b1.AP_Add("select title from edoc");
        b1.AP_Add("select count(*) from edoc");
        Assert.Equal(2, b1.SQLSelectSetAutoTemp(cTempSet));
        Assert.True(File.Exists(cTemp));
        Assert.DoesNotContain("first", File.ReadAllText(cTemp));

        b1.SQLExecute("update edoc set title='changed'");
        // After the update, the Temp calls still answer "first" from their cache files, while a
        // plain SQLSelect sees "changed".
        Assert.Equal(1, b1.SQLSelectTemp("select title from edoc", cTemp));
        Assert.Equal("first", b1.FieldValue(0, 0, 0));
        Assert.Equal(2, b1.SQLSelectSetAutoTemp(cTempSet));
        Assert.Equal("first", b1.FieldValue(0, 0, 0));
        b1.SQLSelect("select title from edoc");
        Assert.Equal("changed", b1.FieldValue(0, 0, 0));

        // A cache file that can't be read is asked for again and written anew.
        foreach (string cClass in new string[] { "DB_TABIAN", "DB_MIS58" })
        {
            DatabaseBridge b2 = StandIn.Behind(new DatabaseBridge(), cClass);
            string cBad = Path.Combine(si.cData, cClass + ".tmp");
            b2.SQLExecute("create table edoc (title varchar(40))");
            b2.SQLExecute("insert into edoc values ('" + cClass + "')");
            File.WriteAllText(cBad, "not a cache file");

            Assert.Equal(1, b2.SQLSelectTemp("select title from edoc", cBad));
            Assert.Equal(cClass, b2.FieldValue(0, 0, 0));
            Assert.NotEqual("not a cache file", File.ReadAllText(cBad));
        }
    }

    [Fact]
    public void DB_MIS56_and_DB_MIS57_reach_their_own_databases()
    {
        DB_ELBEDEX1 o56 = StandIn.Behind(new DB_ELBEDEX1(), "DB_MIS56");
        DB_ELBEDEX1 o57 = StandIn.Behind(new DB_ELBEDEX1(), "DB_MIS57");
        o56.SQLExecute("create table t (db varchar(10))");
        o57.SQLExecute("create table t (db varchar(10))");
        o56.SQLExecute("insert into t values ('56')");
        o57.SQLExecute("insert into t values ('57')");
        Assert.Equal(-1, o56.SQLExecute("insert into no_such_table values (1)"));

        Assert.Equal(1, o56.SQLSelect("select db from t"));
        Assert.Equal(1, o56.RowsCount(0));
        Assert.Equal("56", o56.FieldValue(0, 0, "db"));
        Assert.Equal(1, o57.SQLSelect("select db from t"));
        Assert.Equal("57", o57.FieldValue(0, 0, "db"));
        Assert.True(File.Exists(Path.Combine(si.cData, "Mis56.db")));
        Assert.True(File.Exists(Path.Combine(si.cData, "Mis57.db")));
    }

    [Fact]
    public void No_server_gives_Cant_Connect_and_empty_results()
    {
        File.WriteAllText("Server.dat", "127.0.0.1:" + StandIn.FreePort() + "\n");
        try
        {
            DB_ELBEDEX1 o1 = StandIn.Behind(new DB_ELBEDEX1(), "DB_MIS1");
            Assert.Equal("Error: Can't Connect.", new wr_WS1().Port10("WS_JALVORO1.DB_MIS1", "", "SQLExecute", new ArrayList { "select 1" }));
            Assert.Equal(0, o1.SQLSelect("select 1"));
            Assert.Equal(0, o1.TablesCount());
            Assert.Equal(-1, o1.SQLExecute("create table t (n int)"));
            Assert.Equal("", o1.SQLExecuteRun2("<x/>"));
        }
        finally
        {
            File.WriteAllText("Server.dat", si.cHost + "\n");
        }
    }

    [Fact]
    public void An_answer_that_cant_be_decrypted_gives_Cant_Decrypt()
    {
        int nPort = StandIn.FreePort();
        // The page answers a well-formed SOAP envelope whose result is only zero bytes, so the
        // envelope is read but nothing decrypts with the key.
        using (System.Net.HttpListener hl = StandIn.Page("http://127.0.0.1:" + nPort + "/WS_JALVORO2/", r =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
            + "<Port10Response xmlns=\"http://tempuri.org/\"><Port10Result>" + Convert.ToBase64String(new byte[80]) + "</Port10Result></Port10Response></soap:Body></soap:Envelope>"))
        {
            Assert.Equal("Error: Can't Decrypt.", new wr_WS1("127.0.0.1:" + nPort).Port10("WS_JALVORO1.DB_MIS1", "", "SQLExecute", new ArrayList { "select 1" }));
        }
    }
}
