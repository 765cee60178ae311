/*
 * Opens one SQLite connection at construction and keeps it open, and every command, reader and
 * adapter here is bound to that shared connection. Identifiers go through Quote into the SQL text,
 * while values such as the table name in IsTable or the file data in FileInsert are passed as
 * parameters. ExecuteQuery, ReadFullTable and both CreateTable overloads return an open
 * SQLiteDataReader that the caller owns. GetDataSet and FileInsert turn SQLite errors into false,
 * and ChangePassword turns any error into false; the other methods let exceptions reach the
 * caller.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Text;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 数据库连接及常用操作。构造时打开连接，所有命令共用这一连接。
    /// 表名、字段名和字段类型只能拼进SQL文本(带引号)，数据都走参数。
    /// </summary>
    public class SqLiteHelper
    {
        private SQLiteConnection connection;

        public SQLiteConnection Connection
        {
            get { return connection; }
        }

        /// <param name="connStr">如 "Data Source = AudioManage.db"</param>
        public SqLiteHelper(string connStr)
        {
            connection = new SQLiteConnection(connStr);
            connection.Open();
        }

        //标识符加双引号
        private static string Quote(string name)
        {
            // Doubling any embedded quote keeps the whole name one identifier, e.g. a"b becomes
            // "a""b", so the name cannot end the quoted part early.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// 表是否存在(表名不分大小写，与SQLite一致)
        /// </summary>
        public bool IsTable(string tableName)
        {
            SQLiteCommand cmd = GetCommand();
            if (cmd == null) return false;
            // COLLATE NOCASE makes the lookup match how SQLite compares table names, so asking for
            // "files" finds a table created as "Files".
            cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name COLLATE NOCASE";
            cmd.Parameters.AddWithValue("@name", tableName);
            return Convert.ToInt64(cmd.ExecuteScalar()) > 0;
        }

        /// <summary>
        /// 新命令，连接未打开时返回null
        /// </summary>
        public SQLiteCommand GetCommand()
        {
            // Callers check for null rather than catching an exception, so a connection closed
            // through the Connection property makes IsTable return false and FileInsert return
            // false.
            if (connection == null || connection.State != ConnectionState.Open) return null;
            return new SQLiteCommand(connection);
        }

        public SQLiteDataReader ExecuteQuery(string sql)
        {
            // The reader keeps the command and connection in use until the caller reads and
            // disposes it.
            SQLiteCommand cmd = new SQLiteCommand(sql, connection);
            return cmd.ExecuteReader();
        }

        public SQLiteDataReader CreateTable(string tableName, WindowsFormsDSP.SQLite.Field[] fields)
        {
            // Splits the Field array into parallel name and type arrays for the string overload;
            // index i in both refers to the same column.
            string[] names = new string[fields.Length];
            string[] types = new string[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                names[i] = fields[i].Name;
                types[i] = fields[i].Type;
            }
            return CreateTable(tableName, names, types);
        }

        /// <summary>
        /// 建表(已存在则不动)，names[i] 的类型为 types[i]
        /// </summary>
        public SQLiteDataReader CreateTable(string tableName, string[] names, string[] types)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE IF NOT EXISTS ").Append(Quote(tableName)).Append(" (");
            // types must have at least names.Length entries, and types are appended unquoted, e.g.
            // names {"Id","Name"} with types {"INTEGER","TEXT"} give CREATE TABLE IF NOT EXISTS
            // "T" ("Id" INTEGER, "Name" TEXT).
            for (int i = 0; i < names.Length; i++)
            {
                if (i != 0) sb.Append(", ");
                sb.Append(Quote(names[i])).Append(' ').Append(types[i]);
            }
            sb.Append(")");
            return ExecuteQuery(sb.ToString());
        }

        /// <summary>
        /// 查询结果填入ds，SQL出错返回false
        /// </summary>
        public bool GetDataSet(string sql, ref DataSet ds)
        {
            try
            {
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, connection))
                {
                    // Fill adds the result table to the DataSet the caller passed, so ds must
                    // already be created.
                    adapter.Fill(ds);
                }
                return true;
            }
            catch (SQLiteException err)
            {
                Console.WriteLine("GetDataSet: {0}", err.Message);
                return false;
            }
        }

        public SQLiteDataReader ReadFullTable(string tableName)
        {
            return ExecuteQuery("SELECT * FROM " + Quote(tableName));
        }

        /// <summary>
        /// 向表Files插入一个文件(名称和内容)
        /// </summary>
        public bool FileInsert(string name, byte[] content)
        {
            SQLiteCommand cmd = GetCommand();
            if (cmd == null) return false;
            cmd.CommandText = "INSERT INTO Files (FileName, FileContent) VALUES (@FileName, @FileContent)";
            cmd.Parameters.AddWithValue("@FileName", name);
            // Typing the parameter as Binary stores the byte array as a BLOB instead of leaving
            // its type to be inferred.
            cmd.Parameters.Add("@FileContent", DbType.Binary).Value = content;
            try
            {
                // ExecuteNonQuery returns the number of affected rows, so one inserted row gives
                // true.
                return cmd.ExecuteNonQuery() > 0;
            }
            catch (SQLiteException err)
            {
                Console.WriteLine("FileInsert: {0}", err.Message);
                return false;
            }
        }

        /// <summary>
        /// 修改数据库密码。oldPassword 非空时先用它重新打开连接。
        /// 所用的SQLite库不带加密时库会报错，此时返回false。
        /// </summary>
        public bool ChangePassword(string oldPassword, string newPassword)
        {
            try
            {
                if (oldPassword != null)
                {
                    // The password is set only while the connection is closed, hence close, set,
                    // reopen; a null oldPassword skips this and rekeys the connection as it is.
                    connection.Close();
                    connection.SetPassword(oldPassword);
                    connection.Open();
                }
                connection.ChangePassword(newPassword);
                return true;
            }
            catch (Exception err)
            {
                Console.WriteLine("ChangePassword: {0}", err.Message);
                return false;
            }
        }
    }
}
