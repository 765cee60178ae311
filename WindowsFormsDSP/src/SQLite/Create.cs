/*
 * Field pairs a column name with its type. PresetFiles.Check confirms that the database file
 * exists under the given folder, opens it into the shared static sql helper, and then checks the
 * two preset tables, creating the second one if it is absent. It returns null when everything is
 * present, or a newline-joined list of problems otherwise.
 */
using System;
using System.Data.SQLite;
using System.IO;

namespace WindowsFormsDSP.SQLite
{
    //字段类型
    public class Field
    {
        public string Name;
        public string Type;

        public Field(string name, string type)
        {
            Name = name;
            Type = type;
        }
    }

    public class PresetFiles
    {
        /// <summary>
        /// SqLiteHelper实例化参数赋值
        /// </summary>
        public static SqLiteHelper sql;

        /// <summary>
        /// 自检查
        /// </summary>
        /// <param name="path"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static String Check(string path, string name)
        {
            String msg = null;

            String connName = Path.Combine(path, name);
            if (!File.Exists(connName))
            {
                return "缺少文件AudioManage.db";
            }
            // sql is replaced on every call that finds the file, and stays set even when tables
            // are reported missing. When the file is absent, sql is left unchanged.
            sql = new SqLiteHelper("Data Source = " + connName);

            String tableName = "PresetFilesDspd";
            if (!sql.IsTable(tableName))
            {
                msg = msg + (msg == null ? "" : "\n") + "数据库缺少表" + tableName;
            }
            tableName = "PresetFilesDspp";
            if (!sql.IsTable(tableName))
            {
                // PresetFilesDspp is created here but still reported as missing, so this call
                // returns a message even though the table now exists.
                sql.CreateTable(tableName, WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.Column);
                msg = msg + (msg == null ? "" : "\n") + "数据库缺少表" + tableName;
            }
            return msg;
        }

        /// <summary>
        /// 多线程
        /// </summary>
        protected static object locker = new object();
    }
}
