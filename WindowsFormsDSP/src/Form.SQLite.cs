/*
 * Manages DSP preset files stored in the SQLite table PresetFilesDspp through the shared
 * PresetFiles.sql helper and the PresetFilesDspp record functions. Find turns space-separated
 * keywords from textBoxKey into a LIKE query and binds the result to the grid. AddOneFile reads a
 * file from disk and picks its layout by byte length. It parses the file to get its CRC values,
 * compresses the bytes and then inserts a new record or updates the one with the same file name.
 * Files arrive through the open dialog or by dragging onto the grid; deletion and double-click
 * editing both work from the file name in grid column 0. ButtonCheck_Click recomputes the CRCs of
 * every stored record and prints them to the console beside the stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using System.Data.Common;
using System.Data.SQLite;

using SOLLATIA;
using SyveTro;
using WindowsFormsDSP.SQLite;
using WindowsFormsDSP.SQLite.Dspp;

namespace WindowsFormsDSP
{
    public partial class FormSQLiteDspp : Form
    {
        public FormSQLiteDspp()
        {
            InitializeComponent();

            // buttonCheck is created by InitializeComponent, so it can only be hidden after that
            // call; its click handler stays attached.
            buttonCheck.Visible = false;
        }

        /// <summary>
        /// Opens test.db in the current directory, creates the student table if it is absent and
        /// inserts three fixed rows. The table has no key, so each call appends the same three rows
        /// again.
        /// </summary>
        private void TestDirectDDB()
        {
            SQLiteConnection sqliteConn = null;
            sqliteConn = new SQLiteConnection("Data Source =" + System.Environment.CurrentDirectory + "/" + "test.db");
            sqliteConn.Open();

            string createtable = "CREATE TABLE IF NOT EXISTS student(id integer, name varchar(20), sex varchar(2));";
            new SQLiteCommand(createtable, sqliteConn).ExecuteNonQuery();

            DbCommand command;
            command = new SQLiteCommand(sqliteConn);
            command.CommandText = "INSERT INTO student VALUES(1, '小红', '男')";
            command.ExecuteNonQuery();

            command.CommandText = "INSERT INTO student VALUES(2, '小李', '女')";
            command.ExecuteNonQuery();

            command.CommandText = "INSERT INTO student VALUES(3, '小明', '男')";
            command.ExecuteNonQuery();

            sqliteConn.Close();
        }

        /// <summary>
        /// Splits on single spaces and drops the empty entries that repeated spaces leave. Each
        /// remaining keyword becomes a FileName LIKE '%kw%' clause, and the clauses are joined with
        /// AND, so a row must contain every keyword. For example, "DSPD  _v2" gives keys DSPD and
        /// _v2, which produce Like '%DSPD%' AND Like '%|_v2%' escape '|'.
        /// </summary>
        private void Find(string keytxt)
        {
            List<string> keys = new List<string>();
            keys.AddRange(keytxt.Split(' '));
            keys.RemoveAll(A => A == "");

            string tableone = "PresetFilesDspp";

            string sqlstr = "SELECT FileName, CRCA, CRCD, CRCS, Stop FROM " + tableone;
            if (keys != null && keys.Count != 0)
            {
                sqlstr += " WHERE";
                for (int i = 0; i < keys.Count; i++)
                {
                    if (i != 0)
                    {
                        sqlstr += " AND";
                    }

                    // In LIKE, an underscore matches any single character. Prefixing each
                    // underscore with | and declaring | as the escape character makes it match
                    // only a literal underscore. Single quotes are doubled so the keyword stays
                    // inside the SQL string literal.
                    if (keys[i].Contains('_'))
                    {
                        string key = keys[i].Replace("'", "''").Replace("_", "|_");

                        sqlstr += " FileName Like '%" + key + "%' escape '|'";
                    }
                    else
                    {
                        sqlstr += " FileName Like '%" + keys[i].Replace("'", "''") + "%'";
                    }
                }
            }

            System.Data.DataSet ds = new System.Data.DataSet();
            // When the query fails, the grid is emptied row by row from the end, and the method
            // returns without touching the columns.
            if (PresetFiles.sql.GetDataSet(sqlstr, ref ds) == false)
            {
                while (dataGridView1.Rows.Count > 0)
                {
                    dataGridView1.Rows.RemoveAt(dataGridView1.Rows.Count - 1);
                }
                return;
            }

            // The designer's columns are cleared, so the grid shows the columns generated from the
            // table. There are five: FileName, CRCA, CRCD, CRCS and Stop. The widths below assume
            // that order.
            dataGridView1.Columns.Clear();
            dataGridView1.DataSource = ds.Tables[0];
            dataGridView1.Columns[0].Width = 390;
            dataGridView1.Columns[1].Width = 50;
            dataGridView1.Columns[2].Width = 50;
            dataGridView1.Columns[3].Width = 50;
            dataGridView1.Columns[4].Width = 50;

            dataGridView1.ReadOnly = true;
            // 30 * 13 = 390 pixels, which is thirteen rows at the 30-pixel row height set in the
            // designer.
            dataGridView1.Height = 30 * 13;
        }

        /// <summary>
        /// All IDs are collected before any record is loaded, so the reader has been read to the
        /// end before the per-record queries start. Only records whose decompressed length equals
        /// DspdParaArea.Size are parsed. A record that fails to parse is reported on the console
        /// and skipped. For the others, CRCA is overwritten with the parsed crcStop and saved back.
        /// </summary>
        private void UpdataCrcStop()
        {
            List<Int32> idlist = new List<Int32>();
            string sqlstr = "SELECT ID FROM PresetFilesDspp";

            SQLiteDataReader sqlite = PresetFiles.sql.ExecuteQuery(sqlstr);
            if (sqlite != null && sqlite.HasRows)
            {
                while (sqlite.Read())
                {
                    int id = sqlite.GetInt32(sqlite.GetOrdinal("ID"));
                    idlist.Add(id);
                }
            }

            if (idlist.Count == 0)
            {
                Console.WriteLine("未取得预设ID");
                return;
            }

            foreach (var pid in idlist)
            {
                PresetRecordDspp presetRecord = PresetFilesDspp.GetPresetData("ID", pid.ToString());

                byte[] bin = ZipHelper.Decompress(presetRecord.FileContent);
                if (bin.Length != DspdParaArea.Size)
                {
                    continue;
                }

                DspdParaArea para = new DspdParaArea();
                // This copy relies on the constructor giving para.arry at least DspdParaArea.Size
                // bytes; BlockCopy throws when the destination is too short.
                Buffer.BlockCopy(bin, 0, para.arry, 0, DspdParaArea.Size);
                // A non-empty result from ArryToData marks a parse failure; null or empty lets the
                // CRC update go ahead.
                string str = para.ArryToData();

                if (!string.IsNullOrEmpty(str))
                {
                    Console.WriteLine(str);
                    continue;
                }

                presetRecord.CRCA = para.crcStop;
                PresetFilesDspp.SetPresetCRCA(presetRecord);
            }
        }


        private void TextBoxKey_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Enter key starts a search; all other keys are ignored here.
            if (e.KeyCode != Keys.Return)
            {
                return;
            }

            Find(textBoxKey.Text);
        }

        /// <summary>
        /// Passes two name patterns to GetPresetFileNames and prints each name it returns. The grid
        /// is not changed. A null result is reported as "not find".
        /// </summary>
        private void BtnFind_Click(object sender, EventArgs e)
        {
            string[] filenames = PresetFilesDspp.GetPresetFileNames(new string[] { "DSPD_", "_DM3004P2_" });

            if (filenames == null)
            {
                Console.WriteLine("not find");
                return;
            }

            for (int i = 0; i < filenames.Length; i++)
            {
                Console.WriteLine("find " + filenames[i]);
            }
        }

        /// <summary>
        /// Uses a fixed keyword and the same underscore escaping as Find, without doubling quotes.
        /// It reads every column and prints the ID, file name and creation time of each matching
        /// row.
        /// </summary>
        private void BtnFindooo_Click(object sender, EventArgs e)
        {
            string keytxt = "_LiteMod_";

            string tableone = "PresetFilesDspp";

            string sqlstr = "SELECT * FROM " + tableone;

            if (!string.IsNullOrEmpty(keytxt))
            {
                if (keytxt.Contains('_'))
                {
                    string key = keytxt.Replace("_", "|_");

                    sqlstr += " WHERE FileName Like '%" + key + "%' escape '|'";
                }
                else
                {
                    sqlstr += " WHERE FileName Like '%" + keytxt + "%'";
                }
            }

            SQLiteDataReader sqlite = PresetFiles.sql.ExecuteQuery(sqlstr);
            while (sqlite.Read())
            {
                int id = sqlite.GetInt32(sqlite.GetOrdinal("ID"));
                string filename1 = sqlite.GetString(sqlite.GetOrdinal("FileName"));
                byte[] filecontent = (byte[])sqlite["FileContent"];
                string createtime = sqlite.GetString(sqlite.GetOrdinal("CreateTime"));

                Console.WriteLine(string.Format("{0} {1} {2}", id, filename1, createtime));
            }
        }


        private void BtnAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Multiselect = true;
            open.Filter = "Schme File|*.schme|Preset File|*.preset|Envr File|*.envr|All Files|*.*";
            // The dialog result is not checked. A cancelled dialog leaves SafeFileNames empty, and
            // the length test below then returns.
            open.ShowDialog();

            if (open.SafeFileNames == null || open.SafeFileNames.Length == 0)
            {
                return;
            }

            // The folder is taken by removing the first selected file's name from its full path.
            // For example, "C:\p\a.preset" minus "a.preset" leaves "C:\p\". Every selected file is
            // imported from that one folder.
            string path1 = open.FileName.Replace(open.SafeFileName, "");
            foreach (var item in open.SafeFileNames)
            {
                AddOneFile(path1, item);
            }
        }

        /// <summary>
        /// Imports one file through ImportBin, which leaves the raw bytes in export.tag. A failed
        /// import only sets the log text.
        /// </summary>
        private void AddOneFile(string path, string name)
        {
            ImExportBinary export = new ImExportBinary();
            if (export.ImportBin(path, name) != ImExResult.Success)
            {
                textBoxLog.Text = "文件导入失败!";
                return;
            }

            string str = null;
            byte[] bin = (Byte[])export.tag;

            // 存储记录
            PresetRecordDspp record = new PresetRecordDspp();
            record.FileContent = ZipHelper.Compress(bin);
            record.FileName = name;
            record.Stop = false;
            // The byte length selects the layout. The four known sizes are tested in order and the
            // first match wins. The parsed CRC fields fill CRCA, CRCD and CRCS.
            if (bin.Length == DsppSchmeArea.Size)
            {
                DsppSchmeArea schme = new DsppSchmeArea();
                schme.arry = bin;
                str = schme.ArryToData();
                record.CRCA = schme.crcArea;
                record.CRCD = schme.crcData;
                record.CRCS = schme.crcNull;
            }
            else if (bin.Length == DsppParaArea.Size)
            {
                DsppParaArea dspd = new DsppParaArea();
                dspd.arry = bin;
                str = dspd.ArryToData();
                record.CRCA = dspd.crcArea;
                record.CRCD = dspd.crcData;
                record.CRCS = dspd.crcSche;
            }
            else if (bin.Length == DsptParaArea.Size)
            {
                DsptParaArea dspt = new DsptParaArea();
                dspt.arry = bin;
                str = dspt.ArryToData();
                record.CRCA = dspt.crcArea;
                record.CRCD = dspt.crcData;
                record.CRCS = dspt.crcSche;
            }
            else if (bin.Length == DsptEnvrArea.Size)
            {
                DsptEnvrArea envr = new DsptEnvrArea();
                envr.arry = bin;
                str = envr.ArryToData();
                record.CRCA = envr.crcArea;
                record.CRCD = envr.crcData;
                // This layout has no third CRC, so CRCS is stored as 0.
                record.CRCS = 0;
            }
            else
            {
                // Any other length is stored in str as an error message, so the check below
                // rejects it like a parse error.
                str = "文件长度不符!";
            }

            // ArryToData returns null on success. Any non-null string, including the length
            // message, stops the import before anything is written.
            if (str != null)
            {
                textBoxLog.Text = "文件解析错误!";
                return;
            }

            // CRCA and CRCD are printed as four-digit hex.
            Console.WriteLine("{0} {1:X04} {2:X04} {3} ", name, record.CRCA, record.CRCD, record.CRCS);

            // 是否存在更新同名
            PresetRecordDspp oldrecord = PresetFilesDspp.GetPresetData("FileName", name);

            // A record with the same file name is replaced in place and keeps its ID; otherwise a
            // new record is inserted.
            if (oldrecord != null)
            {
                record.ID = oldrecord.ID;
                PresetFilesDspp.PresetUpdate(record, oldrecord);
            }
            else
            {
                PresetFilesDspp.PresetInsert(record);
            }

            textBoxLog.Text = "文件导入成功! " + name;
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            // Several selected cells can belong to one row. Their row indexes are collected and
            // then made distinct, so each row appears only once in the confirmation and the
            // delete.
            DataGridViewSelectedCellCollection cells = dataGridView1.SelectedCells;

            if (cells.Count <= 0)
            {
                return;
            }

            List<int> selects = new List<int>();
            for (int i = 0; i < cells.Count; i++)
            {
                selects.Add(cells[i].RowIndex);
            }

            selects = selects.Distinct().ToList();

            string txt = "确定要删除以下文件吗?\n";
            for (int i = 0; i < selects.Count; i++)
            {
                // Column 0 holds FileName. Its values are listed for confirmation and then used as
                // the delete key.
                txt += this.dataGridView1.Rows[selects[i]].Cells[0].Value?.ToString() + "\n";
            }

            if (MessageBoxEx.Show(txt, "删除文件",
                MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }

            for (int i = 0; i < selects.Count; i++)
            {
                PresetFilesDspp.PresetDelete(dataGridView1.Rows[selects[i]].Cells[0].Value.ToString());
            }

            // Running Find again with the current keywords reloads the grid without the deleted
            // rows.
            Find(textBoxKey.Text);
        }


        /// <summary>
        /// Loads each record by ID, decompresses it and recomputes its CRCs with the layout that
        /// matches its length. It prints one line per record comparing the stored CRCs with the
        /// computed ones. Records whose parse returns a message have that message printed instead.
        /// </summary>
        private void ButtonCheck_Click(object sender, EventArgs e)
        {
            List<Int32> idlist = new List<Int32>();
            string sqlstr = "SELECT ID FROM PresetFilesDspp";

            SQLiteDataReader sqlite = PresetFiles.sql.ExecuteQuery(sqlstr);
            if (sqlite != null && sqlite.HasRows)
            {
                while (sqlite.Read())
                {
                    int id = sqlite.GetInt32(sqlite.GetOrdinal("ID"));
                    idlist.Add(id);
                }
            }

            if (idlist.Count == 0)
            {
                Console.WriteLine("未取得预设ID");
                return;
            }

            // 循环检查每一行
            ushort crcA = 0;
            ushort crcD = 0;
            ushort crcS = 0;
            string str = null;
            StringBuilder sb = new StringBuilder();
            foreach (var pid in idlist)
            {
                PresetRecordDspp record = PresetFilesDspp.GetPresetData("ID", pid.ToString());
                byte[] bin = ZipHelper.Decompress(record.FileContent);

                sb.Clear();
                sb.Append(string.Format("{0} {1}", record.ID, record.FileName));

                if (bin.Length == DsppSchmeArea.Size)
                {
                    DsppSchmeArea schme = new DsppSchmeArea() { arry = bin };
                    str = schme.ArryToData();
                    crcA = schme.crcArea;
                    crcD = schme.crcData;
                    crcS = schme.crcNull;
                }
                else if (bin.Length == DsppParaArea.Size)
                {
                    DsppParaArea dspd = new DsppParaArea() { arry = bin };
                    str = dspd.ArryToData();
                    crcA = dspd.crcArea;
                    crcD = dspd.crcData;
                    crcS = dspd.crcSche;
                }
                else if (bin.Length == DsptParaArea.Size)
                {
                    DsptParaArea dspt = new DsptParaArea() { arry = bin };
                    str = dspt.ArryToData();
                    crcA = dspt.crcArea;
                    crcD = dspt.crcData;
                    crcS = dspt.crcSche;
                }
                else if (bin.Length == DsptEnvrArea.Size)
                {
                    DsptEnvrArea envr = new DsptEnvrArea() { arry = bin };
                    str = envr.ArryToData();
                    crcA = envr.crcArea;
                    crcD = envr.crcData;
                    crcS = 0;
                }

                if (!string.IsNullOrEmpty(str))
                {
                    Console.WriteLine(str);
                    continue;
                }

                // When the values match, only the stored value appears, e.g. " CRCA(1A2B)". When
                // they differ, the computed value follows, e.g. " CRCA(1A2B) != 3C4D".
                sb.Append(string.Format(" CRCA({0:X4}){1}", record.CRCA, record.CRCA == crcA ? "" : string.Format(" != {0:X4}", crcA)));
                sb.Append(string.Format(" CRCD({0:X4}){1}", record.CRCD, record.CRCD == crcD ? "" : string.Format(" != {0:X4}", crcD)));
                sb.Append(string.Format(" CRCS({0:X4}){1}", record.CRCS, record.CRCS == crcS ? "" : string.Format(" != {0:X4}", crcS)));

                Console.WriteLine(sb.ToString());
            }
        }

        private void ButtonPassWord_Click(object sender, EventArgs e)
        {
            // The boolean result is only printed to the console.
            bool ret = PresetFiles.sql.ChangePassword(null, "CHANGE_ME");
            Console.WriteLine("ChangePassword {0}", ret);
        }

        private void TestPath()
        {

        }

        /// <summary>
        /// Reads every row of the student table into one text block, one line per row. It then
        /// passes that block to TestFiles to store as test.txt.
        /// </summary>
        private void TestContext()
        {
            string alltxt = string.Empty;

            Console.WriteLine("read student");
            SQLiteDataReader sqlite1 = PresetFiles.sql.ReadFullTable("student");
            while (sqlite1.Read())
            {
                int id = sqlite1.GetInt32(sqlite1.GetOrdinal("id"));
                string name = sqlite1.GetString(sqlite1.GetOrdinal("name"));
                string sex = sqlite1.GetString(sqlite1.GetOrdinal("sex"));
                string str = string.Format("{0} {1} {2}\n", id, name, sex);
                alltxt += str;
                Console.WriteLine(str);
            }

            Console.WriteLine("files");
            TestFiles("test.txt", alltxt);
        }

        /// <summary>
        /// Creates the Files table with an autoincrement ID and a CreateTime that defaults to the
        /// current timestamp. It inserts the text as bytes and then prints every stored row.
        /// Content is encoded and decoded with Encoding.Default, so both sides use the same system
        /// code page.
        /// </summary>
        private void TestFiles(string filename, string txt)
        {
            string tableName = "Files";
            string[] colName = new string[4] { "ID", "FileName", "FileContent", "CreateTime" };
            string[] colType = new string[4] { "INTEGER primary key autoincrement", "VARCHAR not null", "BLOB not null", "timestamp NOT NULL DEFAULT CURRENT_TIMESTAMP" };

            // 创建表
            SQLiteDataReader sqlite1 = PresetFiles.sql.CreateTable(tableName, colName, colType);
            bool ret = PresetFiles.sql.FileInsert(filename, Encoding.Default.GetBytes(txt));

            Console.WriteLine("FileInsert {0}", ret);
            if (ret != true)
            {
                return;
            }

            // SQLite table names are not case-sensitive, so "files" reads the Files table created
            // above.
            sqlite1 = PresetFiles.sql.ReadFullTable("files");

            while (sqlite1.Read())
            {
                int id = sqlite1.GetInt32(sqlite1.GetOrdinal("ID"));
                string filename1 = sqlite1.GetString(sqlite1.GetOrdinal("FileName"));
                byte[] filecontent = (byte[])sqlite1["FileContent"];
                string createtime = sqlite1.GetString(sqlite1.GetOrdinal("CreateTime"));

                Console.WriteLine(string.Format("{0} {1} {2}", id, filename1, createtime));
                Console.WriteLine(Encoding.Default.GetString(filecontent));
            }
        }


        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row or column index means a header was double-clicked, and there is no
            // record to open.
            if (e.RowIndex < 0)
            {
                return;
            }

            if (e.ColumnIndex < 0)
            {
                return;
            }

            string v = this.dataGridView1.Rows[e.RowIndex].Cells[0].Value?.ToString() ?? "";
            PresetRecordDspp oldrecord = PresetFilesDspp.GetPresetData("FileName", v);

            // The record is looked up by the file name in column 0 and passed by ref to the edit
            // form. It is saved with SetPresetSchme only when the form returns OK.
            FormSchmeModeDspp form1 = new FormSchmeModeDspp(ref oldrecord);
            if (DialogResult.OK != form1.ShowDialog())
            {
                return;
            }

            PresetFilesDspp.SetPresetSchme(oldrecord);
        }

        private void dataGridView1_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Only the first dropped file is imported, even when several are dropped.
                string str = ((System.Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                // The path is split after the last directory separator. For example, "C:\a\b.preset" gives
                // "C:\a\" and "b.preset".
                int i = str.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                string path1 = str.Substring(0, i + 1);
                string name1 = str.Substring(i + 1);

                AddOneFile(path1, name1);

                // After the import, the search box gets the file name without ".preset" and Find
                // runs, so the grid shows the file just added. Any exception from the import or
                // the search is shown in a message box.
                this.textBoxKey.Text = name1.Replace(".preset", "");
                Find(this.textBoxKey.Text);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message);
            }
        }

        private void dataGridView1_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get an effect. Anything else is refused, so DragDrop never receives
            // data in another format.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
    }
}
