/*
 * Reads and writes rows of the PresetFilesDspd SQLite table. Each row holds a file name, a binary
 * content blob, four 16-bit check values kept as hex text, a scheme string and a Stop flag. All
 * methods are static and get their command or reader from the PresetFiles.sql member; only
 * GetPresetData also takes the shared locker. Check values go in through X04 formatting as four
 * uppercase hex digits and come back through hex parsing, while names, contents and schemes are
 * bound as named parameters. Listing filters on Stop = 0, and writes address a row by ID, or by
 * file name when deleting.
 */
namespace WindowsFormsDSP.SQLite.Dspd
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Holds the static SQL for this table; the sql helper and the locker come from the PresetFiles
    /// base, and an instance carries no state.
    /// </summary>
    public class PresetFilesDspd : PresetFiles
    {
        /// <summary>
        /// Several SELECT paths spell the column names as literals (FileName, CRCA, Schme and
        /// others) instead of using these constants, so renaming a column means changing both.
        /// </summary>
        public const string TableName = "PresetFilesDspd";
        public const string ColIDNo = "ID";
        public const string ColName = "FileName";
        public const string ColCent = "FileContent";
        public const string ColTime = "CreateTime";
        public const string ColCRCA = "CRCA";
        public const string ColCRCB = "CRCB";
        public const string ColCRCC = "CRCC";
        public const string ColCRCD = "CRCD";
        public const string ColSche = "Schme";
        public const string ColStop = "Stop";

        public PresetFilesDspd()
        {
        }

        /// <summary>
        /// Returns the names of rows whose Stop is 0 and whose FileName contains every non-empty
        /// entry of keytxt. A null array, an empty one or one with only empty entries lists every
        /// row with Stop = 0. Each key becomes its own LIKE clause, and these are joined by AND.
        /// </summary>
        public static string[] GetPresetFileNames(string[] keytxt)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            // When sql gives no command, an empty array is returned rather than null, so callers
            // can iterate without a check.
            if (command == null)
            {
                return new string[0];
            }
            string tableName = PresetFilesDspd.TableName;
            string text = "SELECT FileName FROM " + tableName + " WHERE ";
            // flag records whether a LIKE clause has been written yet; it decides whether AND goes
            // before the next clause and before the closing Stop test.
            bool flag = false;
            if ((keytxt != null) && (keytxt.Length > 0))
            {
                for (int i = 0; i < keytxt.Length; i++)
                {
                    if (!string.IsNullOrEmpty(keytxt[i]))
                    {
                        string paramName = "Key" + i;
                        // In LIKE an underscore matches any single character, so each one gets the
                        // escape character | in front and the clause declares escape '|'. Example:
                        // the key bass_1 gives the pattern %bass|_1%, which matches MyBass_1 but
                        // not bassX1 (SQLite LIKE ignores ASCII case by default).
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
            // Trace for keytxt {bass_1, empty, live}: WHERE FileName Like :Key0 escape '|' AND
            // FileName Like :Key2 AND Stop = 0. The parameter names keep the array index, so the
            // skipped entry leaves a harmless gap. With no usable keys the text is WHERE Stop = 0.
            text += flag ? " AND  Stop = 0" : " Stop = 0";
            command.CommandText = text;
            command.CommandType = System.Data.CommandType.Text;
            SQLiteDataReader reader = command.ExecuteReader();
            List<string> list = new List<string>();
            while (reader.Read())
            {
                // Replace drops every occurrence of .preset, not only a trailing one;
                // a.preset.preset becomes a.
                list.Add(reader.GetString(reader.GetOrdinal("FileName")).Replace(".preset", ""));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Loads the first row whose column named by key equals value; returns null when sql gives
        /// no command or no row matches. key goes into the SQL text as a column name, so it must be
        /// a real column; value is bound as :Value, with null sent as an empty string.
        /// </summary>
        public static PresetRecordDspd GetPresetData(string key, string value)
        {
            PresetRecordDspd presetData = null;
            // The returns inside the lock still release it.
            lock (PresetFilesDspd.locker)
            {
                SQLiteCommand command = PresetFiles.sql.GetCommand();
                if (command == null)
                {
                    return null;
                }
                string tableName = PresetFilesDspd.TableName;
                string commandText = "SELECT * FROM " + tableName + " WHERE " + key + " = :Value";
                command.Parameters.AddWithValue("Value", value ?? "");
                command.CommandText = commandText;
                command.CommandType = System.Data.CommandType.Text;
                SQLiteDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    presetData = new PresetRecordDspd();
                    presetData.ID = reader.GetInt32(reader.GetOrdinal("ID"));
                    // A missing or malformed hex value makes GetString or Parse throw, and the
                    // empty catch leaves that field at 0. Example: stored text 1A2B parses to
                    // 0x1A2B, which is 6699. Stop below is read the same way and stays false on
                    // failure.
                    try
                    {
                        presetData.CRCA = ushort.Parse(reader.GetString(reader.GetOrdinal("CRCA")), NumberStyles.HexNumber);
                    }
                    catch { }
                    try
                    {
                        presetData.CRCB = ushort.Parse(reader.GetString(reader.GetOrdinal("CRCB")), NumberStyles.HexNumber);
                    }
                    catch { }
                    try
                    {
                        presetData.CRCC = ushort.Parse(reader.GetString(reader.GetOrdinal("CRCC")), NumberStyles.HexNumber);
                    }
                    catch { }
                    try
                    {
                        presetData.CRCD = ushort.Parse(reader.GetString(reader.GetOrdinal("CRCD")), NumberStyles.HexNumber);
                    }
                    catch { }
                    try
                    {
                        presetData.Stop = reader.GetBoolean(reader.GetOrdinal(PresetFilesDspd.ColStop));
                    }
                    catch { }
                    // FileName, Schme and FileContent are read without a guard, so any exception
                    // from these reads reaches the caller.
                    presetData.FileName = reader.GetString(reader.GetOrdinal("FileName"));
                    presetData.SchmeMode = reader.GetString(reader.GetOrdinal("Schme"));
                    presetData.FileContent = (byte[])reader["FileContent"];
                }
            }
            return presetData;
        }

        /// <summary>
        /// Returns the scheme of the first row whose CRCB text equals crcProg as four hex digits,
        /// or null; 0x00A3 is compared as '00A3'. The plain text goes to sql.ExecuteQuery, without
        /// the locker.
        /// </summary>
        public static string GetPresetSchme(ushort crcProg)
        {
            string tableName = PresetFilesDspd.TableName;
            string commandText = "SELECT Schme FROM " + tableName + " WHERE CRCB  = '" + crcProg.ToString("X04") + "'";
            SQLiteDataReader reader = PresetFiles.sql.ExecuteQuery(commandText);
            if (reader.Read())
            {
                return reader.GetString(reader.GetOrdinal("Schme"));
            }
            return null;
        }

        /// <summary>
        /// Sets FileName and Schme on the row with record.ID. Null strings are written as empty.
        /// </summary>
        public static bool SetPresetSchme(PresetRecordDspd record)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            command.Parameters.AddWithValue(PresetFilesDspd.ColName, record.FileName ?? "");
            command.Parameters.AddWithValue(PresetFilesDspd.ColSche, record.SchmeMode ?? "");
            string str = "";
            str = str + string.Format("UPDATE {0} SET  ", PresetFilesDspd.TableName);
            str = str + string.Format("       {0}={1}", PresetFilesDspd.ColName, ":FileName");
            str = str + string.Format("     , {0}={1}", PresetFilesDspd.ColSche, ":Schme");
            str = str + string.Format(" WHERE {0}='{1}'", PresetFilesDspd.ColIDNo, record.ID);
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            // The UPDATE runs through ExecuteReader, and RecordsAffected then counts changed rows,
            // so false means no row has this ID.
            SQLiteDataReader reader = command.ExecuteReader();
            if (reader == null)
            {
                return false;
            }
            return reader.RecordsAffected > 0;
        }

        /// <summary>
        /// Writes only CRCA to the row with record.ID; CRCA 0x0010 with ID 7 gives SET CRCA='0010'
        /// WHERE ID='7'. A null reader or no matched row returns false.
        /// </summary>
        public static bool SetPresetCRCA(PresetRecordDspd record)
        {
            string str = "";
            str = str + string.Format("UPDATE {0} SET  ", PresetFilesDspd.TableName);
            str = str + string.Format("       {0}='{1:X04}'", PresetFilesDspd.ColCRCA, record.CRCA);
            str = str + string.Format(" WHERE {0}='{1}'", PresetFilesDspd.ColIDNo, record.ID);
            SQLiteDataReader reader = PresetFiles.sql.ExecuteQuery(str);
            if (reader == null)
            {
                return false;
            }
            return reader.RecordsAffected > 0;
        }

        /// <summary>
        /// Overwrites every column except ID and CreateTime, whether or not it changed. FileName
        /// and FileContent are bound as they stand, without the empty-string fallback used for
        /// Schme. Returns true when ExecuteNonQuery reports at least one changed row.
        /// </summary>
        public static bool PresetUpdate(PresetRecordDspd record)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            SQLiteParameter parameter = command.CreateParameter();
            parameter.DbType = System.Data.DbType.String;
            parameter.ParameterName = PresetFilesDspd.ColName;
            parameter.Direction = System.Data.ParameterDirection.Input;
            parameter.Value = record.FileName;
            command.Parameters.Add(parameter);

            SQLiteParameter parameter2 = command.CreateParameter();
            parameter2.DbType = System.Data.DbType.Binary;
            parameter2.ParameterName = PresetFilesDspd.ColCent;
            parameter2.Direction = System.Data.ParameterDirection.Input;
            parameter2.Value = record.FileContent;
            command.Parameters.Add(parameter2);

            command.Parameters.AddWithValue(PresetFilesDspd.ColSche, record.SchmeMode ?? "");

            string str = string.Format("UPDATE {0} SET ", PresetFilesDspd.TableName);
            str = str + string.Format("  {0}={1}", PresetFilesDspd.ColName, ":FileName");
            str = str + string.Format(", {0}={1}", PresetFilesDspd.ColCent, ":FileContent");
            str = str + string.Format(", {0}='{1:X04}'", PresetFilesDspd.ColCRCA, record.CRCA);
            str = str + string.Format(", {0}='{1:X04}'", PresetFilesDspd.ColCRCB, record.CRCB);
            str = str + string.Format(", {0}='{1:X04}'", PresetFilesDspd.ColCRCC, record.CRCC);
            str = str + string.Format(", {0}='{1:X04}'", PresetFilesDspd.ColCRCD, record.CRCD);
            str = str + string.Format(", {0}={1}", PresetFilesDspd.ColSche, ":Schme");
            // A bool prints as True or False, and the X04 specifier does not change that, so the
            // text is Stop=True or Stop=False, unquoted.
            str = str + string.Format(", {0}={1:X04}", PresetFilesDspd.ColStop, record.Stop);
            str = str + string.Format(" WHERE {0}='{1}'", PresetFilesDspd.ColIDNo, record.ID);
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            if (command.ExecuteNonQuery() <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes only the fields in which record differs from recold; both must be non-null, since
        /// their fields are read directly. Example: if only CRCB moved from 0x0010 to 0x0011 for ID
        /// 7, the text is SET CRCB='0011' WHERE ID='7' and no parameter is added.
        /// </summary>
        public static bool PresetUpdate(PresetRecordDspd record, PresetRecordDspd recold)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            List<string> listUpdate = new List<string>();
            // A parameter is added only together with the clause that names it.
            if (!string.Equals(record.FileName, recold.FileName))
            {
                SQLiteParameter parameter = command.CreateParameter();
                parameter.DbType = System.Data.DbType.String;
                parameter.ParameterName = PresetFilesDspd.ColName;
                parameter.Direction = System.Data.ParameterDirection.Input;
                parameter.Value = record.FileName;
                command.Parameters.Add(parameter);
                listUpdate.Add(string.Format("{0}={1}", PresetFilesDspd.ColName, ":FileName"));
            }
            // object.Equals on arrays compares references, so a new array with the same bytes
            // still counts as changed and is rewritten.
            if (!object.Equals(record.FileContent, recold.FileContent))
            {
                SQLiteParameter parameter2 = command.CreateParameter();
                parameter2.DbType = System.Data.DbType.Binary;
                parameter2.ParameterName = PresetFilesDspd.ColCent;
                parameter2.Direction = System.Data.ParameterDirection.Input;
                parameter2.Value = record.FileContent;
                command.Parameters.Add(parameter2);
                listUpdate.Add(string.Format("{0}={1}", PresetFilesDspd.ColCent, ":FileContent"));
            }
            if (record.CRCA != recold.CRCA)
            {
                listUpdate.Add(string.Format("{0}='{1:X04}'", PresetFilesDspd.ColCRCA, record.CRCA));
            }
            if (record.CRCB != recold.CRCB)
            {
                listUpdate.Add(string.Format("{0}='{1:X04}'", PresetFilesDspd.ColCRCB, record.CRCB));
            }
            if (record.CRCC != recold.CRCC)
            {
                listUpdate.Add(string.Format("{0}='{1:X04}'", PresetFilesDspd.ColCRCC, record.CRCC));
            }
            if (record.CRCD != recold.CRCD)
            {
                listUpdate.Add(string.Format("{0}='{1:X04}'", PresetFilesDspd.ColCRCD, record.CRCD));
            }
            if (!string.Equals(record.SchmeMode, recold.SchmeMode))
            {
                command.Parameters.AddWithValue(PresetFilesDspd.ColSche, record.SchmeMode ?? "");
                listUpdate.Add(string.Format("{0}={1}", PresetFilesDspd.ColSche, ":Schme"));
            }
            if (record.Stop != recold.Stop)
            {
                listUpdate.Add(string.Format("{0}={1:X04}", PresetFilesDspd.ColStop, record.Stop));
            }

            // With nothing changed, ID=ID keeps the SET list non-empty so the statement is valid;
            // it still matches the row, so the result is true whenever the ID exists.
            if (listUpdate.Count == 0)
            {
                listUpdate.Add(string.Format("{0}={0}", PresetFilesDspd.ColIDNo));
            }

            string cmd = string.Format("UPDATE {0} SET {1} WHERE {2}='{3}'", 
                        PresetFilesDspd.TableName, string.Join(", ", listUpdate),
                        PresetFilesDspd.ColIDNo, record.ID);

            command.CommandText = cmd;
            command.CommandType = System.Data.CommandType.Text;
            if (command.ExecuteNonQuery() <= 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// ID and CreateTime are left out, so the autoincrement key and the CURRENT_TIMESTAMP
        /// default fill them. The VALUES follow the order of the column list, with the check values
        /// as four hex digits. Returns true when the row is inserted.
        /// </summary>
        public static bool PresetInsert(PresetRecordDspd record)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            SQLiteParameter parameter = command.CreateParameter();
            parameter.DbType = System.Data.DbType.String;
            parameter.ParameterName = PresetFilesDspd.ColName;
            parameter.Direction = System.Data.ParameterDirection.Input;
            parameter.Value = record.FileName;
            command.Parameters.Add(parameter);

            SQLiteParameter parameter2 = command.CreateParameter();
            parameter2.DbType = System.Data.DbType.Binary;
            parameter2.ParameterName = PresetFilesDspd.ColCent;
            parameter2.Direction = System.Data.ParameterDirection.Input;
            parameter2.Value = record.FileContent;
            command.Parameters.Add(parameter2);

            command.Parameters.AddWithValue(PresetFilesDspd.ColSche, record.SchmeMode ?? "");

            string str = "";
            str = str + string.Format("INSERT    INTO {0} (", PresetFilesDspd.TableName);
            str = str + string.Format(" {0}, {1}, {2}, {3},", PresetFilesDspd.ColName, PresetFilesDspd.ColCent, PresetFilesDspd.ColCRCA, PresetFilesDspd.ColCRCB);
            str = str + string.Format(" {0}, {1}, {2}, {3})", PresetFilesDspd.ColCRCC, PresetFilesDspd.ColCRCD, PresetFilesDspd.ColSche, PresetFilesDspd.ColStop);
            str = str + string.Format(" VALUES (:FileName, :FileContent,");
            str = str + string.Format(" '{0:X04}', '{1:X04}', '{2:X04}', '{3:X04}',", record.CRCA, record.CRCB, record.CRCC, record.CRCD);
            str = str + string.Format(" :Schme, {0})", record.Stop);
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            if (command.ExecuteNonQuery() <= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes every row with this FileName; a null filename matches rows with an empty name. A
        /// DELETE yields no result rows, so Read is false and true is returned whenever the
        /// statement runs, whether or not a row matched.
        /// </summary>
        public static bool PresetDelete(string filename)
        {
            SQLiteCommand command = PresetFiles.sql.GetCommand();
            if (command == null)
            {
                return false;
            }
            command.Parameters.AddWithValue(PresetFilesDspd.ColName, filename ?? "");
            string str = "";
            str = str + string.Format("DELETE FROM {0} ", PresetFilesDspd.TableName);
            str = str + string.Format(" WHERE {0}={1}", PresetFilesDspd.ColName, ":FileName");
            command.CommandText = str;
            command.CommandType = System.Data.CommandType.Text;
            SQLiteDataReader reader = command.ExecuteReader();
            if (reader == null)
            {
                return false;
            }
            return !reader.Read();
        }

        /// <summary>
        /// Gives the name and SQL definition of each column. The CHARACTER(6) check-value columns
        /// hold the four-digit hex text written through X04.
        /// </summary>
        public static readonly Field[] Column = new Field[]
        {
            new Field("ID", "INTEGER primary key autoincrement"),
            new Field("FileName", "VARCHAR not null"),
            new Field("FileContent", "BLOB not null"),
            new Field("CreateTime", "timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP"),
            new Field("CRCA", "CHARACTER(6)"),
            new Field("CRCB", "CHARACTER(6)"),
            new Field("CRCC", "CHARACTER(6)"),
            new Field("CRCD", "CHARACTER(6)"),
            new Field("Schme", "VARCHAR(15)"),
            new Field("Stop", "BOOLEAN")
        };

    }

}
