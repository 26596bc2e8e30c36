// What a COM client of DB_ELBEDEX1 does: Connect, SQLSelect, then each row's fields.
// Usage: mono example.exe <class> <key> <SQL statement>   (Server.dat in the working directory)
using System;
using wr_DBPSRU1;

class Example
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("Usage: example <class> <key> <SQL statement>");
            return 2;
        }
        iDB_ELBEDEX1 db = new DB_ELBEDEX1();
        if (!db.Connect(args[0], "0", args[1]))
        {
            Console.WriteLine("Connect refused: the key is not accepted.");
            return 1;
        }
        db.SQLSelect(args[2]);
        for (int nRow = 0; nRow < db.RowsCount(0); nRow++)
        {
            string cLine = "";
            for (int nField = 0; nField < db.ColumnCount(0); nField++)
            {
                cLine += db.ColumnName(0, nField) + "=" + db.FieldValue(0, nRow, nField) + "  ";
            }
            Console.WriteLine(cLine.TrimEnd());
        }
        return 0;
    }
}
