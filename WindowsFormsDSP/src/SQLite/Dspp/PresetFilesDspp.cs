/*
 * Reads and writes rows of the PresetFilesDspp SQLite table. Each row holds a file name, a content
 * blob, three 16-bit check values kept as four-digit hex text (CRCA, CRCD and CRCS) and a Stop
 * flag. PresetRecordDspp carries one row between the table and the callers. All methods are static
 * and get their command or reader from the PresetFiles.sql member, and only GetPresetData holds
 * the shared locker. Name listing skips rows whose Stop is set, lookups read the first matching
 * row, and writes address a row by ID, or by file name when deleting.
 */
namespace WindowsFormsDSP.SQLite.Dspp
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Holds one table row; unlike the Dspd record it has no scheme field, and its check values are
    /// CRCA, CRCD and CRCS.
    /// </summary>
    public class PresetRecordDspp
    {
        public int ID;
        /// <summary>
        /// Kept as numbers here and stored as four uppercase hex digits, so 0x00FF is written as
        /// '00FF'.
        /// </summary>
        public ushort CRCA;
        public ushort CRCD;
        public ushort CRCS;
        public bool Stop;
        public string FileName;
        public byte[] FileContent;

    }

    /// <summary>
    /// Holds the static SQL for this table; the sql helper and the locker are inherited from
    /// PresetFiles.
    /// </summary>
    public class PresetFilesDspp : PresetFiles
    {
        /// <summary>
        /// The SELECT paths use literal column names rather than these constants, so a rename has
        /// to change both.
        /// </summary>
        public const string TableName = "PresetFilesDspp";
        public const string ColIDNo = "ID";
        public const string ColName = "FileName";
        public const string ColCent = "FileContent";
        public const string ColTime = "CreateTime";
        public const string ColCRCA = "CRCA";
        public const string ColCRCD = "CRCD";
        public const string ColCRCS = "CRCS";
        public const string ColStop = "Stop";

        public PresetFilesDspp()
        {
        }

        /// <summary>
        /// Returns the names of rows with Stop = 0 that contain every non-empty keytxt entry, with
        /// .preset removed. A null array, an empty one or one with only empty entries lists every
        /// row with Stop = 0, and an empty array comes back when sql gives no command.
        /// </summary>
        public static string[] GetPresetFileNames(string[] keytxt)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return new string[0];
            }
            string tableName = PresetFilesDspp.TableName;
            string text = "SELECT FileName FROM " + tableName + " WHERE ";
            bool flag = false;
            if ((keytxt != null) && (keytxt.Length > 0))
            {
                for (int i = 0; i < keytxt.Length; i++)
                {
                    if (!string.IsNullOrEmpty(keytxt[i]))
                    {
                        string paramName = "Key" + i;
                        // An underscore would act as a one-character LIKE wildcard, so it gets |
                        // in front and the clause names | as the escape. Example: mix_2 becomes
                        // %mix|_2%, which matches LiveMix_2 but not mixA2.
                        if (keytxt[i].Contains<char>('_'))
                        {
                            string str3 = keytxt[i].Replace("_", @"|_");
                            if (flag)
                            {
                                text = text + " AND ";
                            }
                            text = text + " FileName Like :" + paramName + @" escape '|'";
                            command.Parameters.AddWithValue(paramName, "%" + str3 + "%");
                            flag = true;
                        }
                        else
                        {
                            if (flag)
                            {
                                text = text + " AND ";
                            }
                            text = text + " FileName Like :" + paramName;
                            command.Parameters.AddWithValue(paramName, "%" + keytxt[i] + "%");
                            flag = true;
                        }
                    }
                }
            }
            // flag is true once any clause was written, which decides between AND Stop = 0 and
            // Stop = 0 alone. Keys {a, b} give FileName Like :Key0 AND FileName Like :Key1 AND
            // Stop = 0.
            text += flag ? " AND  Stop = 0" : " Stop = 0";
            command.CommandText = text;
            command.CommandType = System.Data.CommandType.Text;
            SQLiteDataReader reader = command.ExecuteReader();
            List<string> list = new List<string>();
            while (reader.Read())
            {
                list.Add(reader.GetString(reader.GetOrdinal("FileName")).Replace(".preset", ""));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Returns the first row whose column named by key equals value, or null. key is pasted
        /// into the text as a column name, while value is bound and null becomes an empty string.
        /// </summary>
        public static PresetRecordDspp GetPresetData(string key, string value)
        {
            PresetRecordDspp presetData = null;
            lock (PresetFilesDspp.locker)
            {
                SQLiteCommand command = PresetFiles.sql.GetCommand();
                if (command == null)
                {
                    return null;
                }
                string tableName = PresetFilesDspp.TableName;
                string commandText = "SELECT * FROM " + tableName + " WHERE " + key + " = :Value";
                command.Parameters.AddWithValue("Value", value ?? "");
                command.CommandText = commandText;
                command.CommandType = System.Data.CommandType.Text;
                SQLiteDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    presetData = new PresetRecordDspp();
                    presetData.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    // An unreadable or non-hex check value is swallowed and leaves the field at 0;
                    // text 00A3 parses to 163. Stop falls back to false the same way.
                    try
                    {
                        presetData.CRCA = ushort.Parse(reader.GetString(reader.GetOrdinal("CRCA")), NumberStyles.HexNumber);
                    }
                    catch { }
                    try
                    {
                        presetData.CRCD = ushort.Parse(reader.GetString(reader.GetOrdinal("CRCD")), NumberStyles.HexNumber);
                    }
                    catch { }
                    try
                    {
                        presetData.CRCS = ushort.Parse(reader.GetString(reader.GetOrdinal("CRCS")), NumberStyles.HexNumber);
                    }
                    catch { }
                    try
                    {
                        presetData.Stop = reader.GetBoolean(reader.GetOrdinal(PresetFilesDspp.ColStop));
                    }
                    catch { }
                    // FileName and FileContent have no guard, so an exception from these reads
                    // reaches the caller.
                    presetData.FileName = reader.GetString(reader.GetOrdinal("FileName"));
                    presetData.FileContent = (byte[])reader["FileContent"];
                }
            }
            return presetData;
        }

        /// <summary>
        /// Returns Schme from the first row whose CRCB text equals crcProg in X04 form, or null,
        /// using plain text through sql.ExecuteQuery.
        /// </summary>
        public static string GetPresetSchme(ushort crcProg)
        {
            string tableName = PresetFilesDspp.TableName;
            string commandText = "SELECT Schme FROM " + tableName + " WHERE CRCB  = '" + crcProg.ToString("X04") + "'";
            SQLiteDataReader reader = PresetFiles.sql.ExecuteQuery(commandText);
            if (reader.Read())
            {
                return reader.GetString(reader.GetOrdinal("Schme"));
            }
            return null;
        }

        /// <summary>
        /// Only FileName is updated here. This table has no scheme column.
        /// </summary>
        public static bool SetPresetSchme(PresetRecordDspp record)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            command.Parameters.AddWithValue(PresetFilesDspp.ColName, record.FileName ?? "");
            string str = "";
            str = str + string.Format("UPDATE {0} SET  ", PresetFilesDspp.TableName);
            str = str + string.Format("       {0}={1}", PresetFilesDspp.ColName, ":FileName");
            str = str + string.Format(" WHERE {0}='{1}'", PresetFilesDspp.ColIDNo, record.ID);
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            // RecordsAffected reflects the UPDATE, so false means no row with record.ID.
            SQLiteDataReader reader = command.ExecuteReader();
            if (reader == null)
            {
                return false;
            }
            return reader.RecordsAffected > 0;
        }

        /// <summary>
        /// Writes CRCA alone as hex text to the row with record.ID; false when the reader is null
        /// or no row matched.
        /// </summary>
        public static bool SetPresetCRCA(PresetRecordDspp record)
        {
            string str = "";
            str = str + string.Format("UPDATE {0} SET  ", PresetFilesDspp.TableName);
            str = str + string.Format("       {0}='{1:X04}'", PresetFilesDspp.ColCRCA, record.CRCA);
            str = str + string.Format(" WHERE {0}='{1}'", PresetFilesDspp.ColIDNo, record.ID);
            SQLiteDataReader reader = PresetFiles.sql.ExecuteQuery(str);
            if (reader == null)
            {
                return false;
            }
            return reader.RecordsAffected > 0;
        }

        /// <summary>
        /// Rewrites FileName, FileContent, the three check values and Stop for record.ID, all
        /// unconditionally. Returns true when at least one row changed.
        /// </summary>
        public static bool PresetUpdate(PresetRecordDspp record)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            SQLiteParameter parameter = command.CreateParameter();
            parameter.DbType = System.Data.DbType.String;
            parameter.ParameterName = PresetFilesDspp.ColName;
            parameter.Direction = System.Data.ParameterDirection.Input;
            parameter.Value = record.FileName;
            command.Parameters.Add(parameter);

            SQLiteParameter parameter2 = command.CreateParameter();
            parameter2.DbType = System.Data.DbType.Binary;
            parameter2.ParameterName = PresetFilesDspp.ColCent;
            parameter2.Direction = System.Data.ParameterDirection.Input;
            parameter2.Value = record.FileContent;
            command.Parameters.Add(parameter2);

            string str = string.Format("UPDATE {0} SET ", PresetFilesDspp.TableName);
            str = str + string.Format("  {0}={1}", PresetFilesDspp.ColName, ":FileName");
            str = str + string.Format(", {0}={1}", PresetFilesDspp.ColCent, ":FileContent");
            str = str + string.Format(", {0}='{1:X04}'", PresetFilesDspp.ColCRCA, record.CRCA);
            str = str + string.Format(", {0}='{1:X04}'", PresetFilesDspp.ColCRCD, record.CRCD);
            str = str + string.Format(", {0}='{1:X04}'", PresetFilesDspp.ColCRCS, record.CRCS);
            // The X04 format has no effect on a bool, so this renders as Stop=True or Stop=False.
            str = str + string.Format(", {0}={1:X04}", PresetFilesDspp.ColStop, record.Stop);
            str = str + string.Format(" WHERE {0}='{1}'", PresetFilesDspp.ColIDNo, record.ID);
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            if (command.ExecuteNonQuery() <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a SET clause only for the fields in which record differs from recold; both
        /// records must be non-null. Example: a changed CRCS of 0x1234 on ID 3 alone yields SET
        /// CRCS='1234' WHERE ID='3'.
        /// </summary>
        public static bool PresetUpdate(PresetRecordDspp record, PresetRecordDspp recold)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            List<string> listUpdate = new List<string>();
            if (!string.Equals(record.FileName, recold.FileName))
            {
                SQLiteParameter parameter = command.CreateParameter();
                parameter.DbType = System.Data.DbType.String;
                parameter.ParameterName = PresetFilesDspp.ColName;
                parameter.Direction = System.Data.ParameterDirection.Input;
                parameter.Value = record.FileName;
                command.Parameters.Add(parameter);
                listUpdate.Add(string.Format("{0}={1}", PresetFilesDspp.ColName, ":FileName"));
            }
            // Arrays compare by reference here, so equal content in a different array object is
            // still rewritten.
            if (!object.Equals(record.FileContent, recold.FileContent))
            {
                SQLiteParameter parameter2 = command.CreateParameter();
                parameter2.DbType = System.Data.DbType.Binary;
                parameter2.ParameterName = PresetFilesDspp.ColCent;
                parameter2.Direction = System.Data.ParameterDirection.Input;
                parameter2.Value = record.FileContent;
                command.Parameters.Add(parameter2);
                listUpdate.Add(string.Format("{0}={1}", PresetFilesDspp.ColCent, ":FileContent"));
            }
            if (record.CRCA != recold.CRCA)
            {
                listUpdate.Add(string.Format("{0}='{1:X04}'", PresetFilesDspp.ColCRCA, record.CRCA));
            }
            if (record.CRCD != recold.CRCD)
            {
                listUpdate.Add(string.Format("{0}='{1:X04}'", PresetFilesDspp.ColCRCD, record.CRCD));
            }
            if (record.CRCS != recold.CRCS)
            {
                listUpdate.Add(string.Format("{0}='{1:X04}'", PresetFilesDspp.ColCRCS, record.CRCS));
            }
            if (record.Stop != recold.Stop)
            {
                listUpdate.Add(string.Format("{0}={1:X04}", PresetFilesDspp.ColStop, record.Stop));
            }
            // The no-op ID=ID keeps the UPDATE valid when nothing differs, and it still reports
            // the matched row, giving true.
            if (listUpdate.Count == 0)
            {
                listUpdate.Add(string.Format("{0}={0}", PresetFilesDspp.ColIDNo));
            }

            string cmd = string.Format("UPDATE {0} SET {1} WHERE {2}='{3}'",
                        PresetFilesDspp.TableName, string.Join(", ", listUpdate),
                        PresetFilesDspp.ColIDNo, record.ID);

            command.CommandText = cmd;
            command.CommandType = System.Data.CommandType.Text;
            if (command.ExecuteNonQuery() <= 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Inserts a row, leaving ID and CreateTime to the autoincrement key and the column
        /// default. The check values go in as four-digit hex in the same order as the column list.
        /// Returns true when the row is inserted.
        /// </summary>
        public static bool PresetInsert(PresetRecordDspp record)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            SQLiteParameter parameter = command.CreateParameter();
            parameter.DbType = System.Data.DbType.String;
            parameter.ParameterName = PresetFilesDspp.ColName;
            parameter.Direction = System.Data.ParameterDirection.Input;
            parameter.Value = record.FileName;
            command.Parameters.Add(parameter);

            SQLiteParameter parameter2 = command.CreateParameter();
            parameter2.DbType = System.Data.DbType.Binary;
            parameter2.ParameterName = PresetFilesDspp.ColCent;
            parameter2.Direction = System.Data.ParameterDirection.Input;
            parameter2.Value = record.FileContent;
            command.Parameters.Add(parameter2);
            string str = "";
            str = str + string.Format("INSERT    INTO {0} (", PresetFilesDspp.TableName);
            str = str + string.Format(" {0}, {1}, {2}, ", PresetFilesDspp.ColName, PresetFilesDspp.ColCent, PresetFilesDspp.ColCRCA);
            str = str + string.Format(" {0}, {1}, {2} )", PresetFilesDspp.ColCRCD, PresetFilesDspp.ColCRCS, PresetFilesDspp.ColStop);
            str = str + string.Format(" VALUES (:FileName, :FileContent,");
            str = str + string.Format(" '{0:X04}', '{1:X04}', '{2:X04}',", record.CRCA, record.CRCD, record.CRCS);
            // Stop is written as bool text, as in PresetUpdate, so that Stop = 0 finds it.
            str = str + string.Format(" {0})", record.Stop);
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            if (command.ExecuteNonQuery() <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes all rows with this FileName, treating null as an empty name.
        /// </summary>
        public static bool PresetDelete(string filename)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            command.Parameters.AddWithValue(PresetFilesDspp.ColName, filename ?? "");
            string str = "";
            str = str + string.Format("DELETE FROM {0} ", PresetFilesDspp.TableName);
            str = str + string.Format(" WHERE {0}={1}", PresetFilesDspp.ColName, ":FileName");
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            SQLiteDataReader reader = command.ExecuteReader();
            if (reader == null)
            {
                return false;
            }
            // A DELETE returns no rows, so this is true whenever the statement ran, even when
            // nothing matched.
            return !reader.Read();
        }

        /// <summary>
        /// Gives the column definitions for this table; it has no Schme or CRCB column, and Stop is
        /// declared BOOLEAN.
        /// </summary>
        public static readonly Field[] Column = new Field[]
        {
            new Field("ID", "INTEGER primary key autoincrement"),
            new Field("FileName", "VARCHAR not null"),
            new Field("FileContent", "BLOB not null"),
            new Field("CreateTime", "timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP"),
            new Field("CRCA", "CHARACTER(6)"),
            new Field("CRCD", "CHARACTER(6)"),
            new Field("CRCS", "CHARACTER(6)"),
            new Field("Stop", "BOOLEAN")
        };

    }

}
