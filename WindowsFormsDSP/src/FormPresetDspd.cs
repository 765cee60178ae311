/*
 * Builds and edits a DSP preset held in a DspdParaArea. BtnAnalysis_Click loads the chosen XML
 * project file and records the address of each module found under the IC 1 element as FuncRecord
 * entries. It also copies the register, program and parameter bytes, then sets fixed control bytes
 * and name strings chosen from the DSP and device combo boxes. The area is packed with
 * UpDataToArry and shown by DisplayStorageArea; the name boxes write edits back on Leave, and
 * BtnExport_Click hands the packed bytes to ImExportBinary. Presets come back in through the view
 * button or by dropping a .preset file, and dropping an .xml file runs the analysis. AnalysisAddr
 * and AnalysisData fill the same area from plain text files read into an off-screen buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SOLLATIA;

namespace WindowsFormsDSP
{
    public partial class FormPresetDspd : Form
    {
        #region 成员变量
        /// <summary>
        /// Null until an analysis or a preset load succeeds; the export and name handlers test for
        /// null before using it. An analysis replaces it with a new instance at its start.
        /// </summary>
        private DspdParaArea storageArea; //存储数据
        /// <summary>
        /// Never added to the form's Controls; it serves as a text buffer that Read fills and that
        /// the text-scanning methods search with IndexOf.
        /// </summary>
        RichTextBox richTextBoxFileString = new RichTextBox(); 
        /// <summary>
        /// strFilePath keeps its trailing directory separator, so BtnAnalysis_Click can load the
        /// file by plain concatenation with strFileName. Both are set by BtnSelect_Click or by
        /// dropping an .xml file.
        /// </summary>
        string strFilePath, strFileName;
        #endregion


        public FormPresetDspd()
        {
            // Creates the controls and wires the click, Leave, load and drag handlers. It must run
            // before any handler reads a control.
            InitializeComponent();
        }
        #region xml文件读取
        public void BtnSelect_Click(object sender, EventArgs e) //选择文件
        {
            // A new dialog is built on each click, so no folder choice carries over except through
            // the path text box.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "xml文件(*.xml)|*.xml|所有文件|*.*";//过滤文件
            // The start folder is the path box text when it has any, otherwise a fixed default
            // folder.
            if (openFileDialog.InitialDirectory == "")
            {
                if (textBoxFileXml.Text == "") openFileDialog.InitialDirectory = "D:\\Projects\\DSP-L3\\";//默认路径 
                else openFileDialog.InitialDirectory = textBoxFileXml.Text;
            }
            openFileDialog.ValidateNames = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.RestoreDirectory = false;
            // On cancel the stored path, name and text box are left unchanged.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                strFileName = openFileDialog.SafeFileName; //完整文件名
                // Strips the file name from the end of the full path to get the folder. Example:
                // FileName "C:\a\b.xml" (10 characters) with SafeFileName "b.xml" (5) gives
                // Remove(5, 5), leaving "C:\a\".
                strFilePath = openFileDialog.FileName.Remove(openFileDialog.FileName.Length - strFileName.Length, strFileName.Length);
                textBoxFileXml.Text = openFileDialog.FileName;
            }

        }

        /// <summary>
        /// Fills a new storage area from the selected XML file. Each module lookup sits in its own
        /// try block, so a missing node or an unparsable address only skips that record. The order
        /// of the lookups fixes the order of records in funcList. After that, the DSP/device choice
        /// sets the control bytes and names, and InitFromAddrList and UpDataToArry run before the
        /// display.
        /// </summary>
        public void BtnAnalysis_Click(object sender, EventArgs e) ///分析xml文件
        {
            // Clears only the message box; the area text in richTextBox2 is replaced later by
            // DisplayStorageArea.
            richTextBoxMessage.Clear(); //每次分析清空信息

            string str = "";

            // storageArea is replaced before the file is read, so a failed load or a bad model
            // choice still leaves the newly created area in place.
            storageArea = new DspdParaArea();
            storageArea.SetIdent();


            #region 获取地址，写入存储区

            FuncRecord funcRec;
            XmlNode root = null;
            string cell = "";
            ushort address, unit;
            XmlDocument doc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities while
            // loading.
            doc.XmlResolver = null;

            try
            {
                // If no file was chosen, both parts are null and concatenate to an empty path,
                // which fails here and is reported by the catch below.
                doc.Load(strFilePath + strFileName);
            }
            catch (Exception ex)
            {
                // Reports the load error and returns. storageArea stays the fresh, empty area created above.
                richTextBoxMessage.AppendText("文件读取失败:" + ex.Message + "\n");
                return;
            }
            // The leading "//" searches the whole document for the first IC element whose Name
            // child is "IC 1". All later XPath strings are relative to this node.
            root = doc.DocumentElement.SelectSingleNode("//IC[Name='IC 1']");
            if (root == null)
            {
                richTextBoxMessage.AppendText("未找到节点 IC\n"); return;
            }
            // Records are appended from here on, so the list must start empty.
            storageArea.funcList.list.Clear();

            //输入增益
            for (int i = 1; i <= 2; i++)//查找2个输入增益
            {
                //“Algorithm[AlgoName='ALG0']”为兼容旧版xml文件
                try
                {
                    // Both gain lookups have an empty catch, so a missing input gain adds no
                    // record and no message.
                    cell = string.Format("Module[CellName='EQ.GainIN{0}']/Algorithm[AlgoName='ALG0']/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.IntputGain, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                }
            }
            // Up to this count, the input delay and input PEQ loops below run from channel 1.
            int countChan = storageArea.funcList.FindChan(FuncName.IntputGain);
            //输入延时
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    cell = string.Format("Module[CellName='EQ.DelayIN{0}']/Algorithm/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    // Delay records get a fixed unit of 480 instead of a value read from the file.
                    funcRec = new FuncRecord(FuncName.IntputDelay, i, address, (ushort)480);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch { }
            }
            //输入均衡
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    cell = string.Format("Module[CellName='EQ.PEQIN{0}']/Algorithm", i);
                    // If the module is missing, node is null and the next line throws. The catch
                    // then reports the XPath held in cell.
                    XmlNode node = root.SelectSingleNode(cell);
                    address = ushort.Parse(node.SelectSingleNode("ModuleParameter/Address").InnerText);
                    // Integer division by 5: for example 25 ModuleParameter nodes give a unit of
                    // 5, and 23 give 4.
                    unit = (ushort)(node.SelectNodes("ModuleParameter").Count / 5);
                    funcRec = new FuncRecord(FuncName.IntputPEQ, i, address, unit);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }
            }
            //输出增益
            for (int i = 1; i <= 3; i++)//查找3个输出增益
            {
                try
                {
                    cell = string.Format("Module[CellName='EQ.GainOUT{0}']/Algorithm[AlgoName='ALG0']/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.OutputGain, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                }
            }
            // The output gain count bounds every per-channel loop that follows: output delay,
            // output PEQ, limiters and compressors.
            countChan = storageArea.funcList.FindChan(FuncName.OutputGain);
            //输出延时
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    cell = string.Format("Module[CellName='EQ.DelayOUT{0}']/Algorithm/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.OutputDelay, i, address, (ushort)480);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch 
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }
            }
            //输出均衡
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    cell = string.Format("Module[CellName='EQ.PEQOUT{0}']/Algorithm", i);
                    XmlNode node = root.SelectSingleNode(cell);
                    address = ushort.Parse(node.SelectSingleNode("ModuleParameter/Address").InnerText);
                    unit = (ushort)(node.SelectNodes("ModuleParameter").Count / 5);
                    funcRec = new FuncRecord(FuncName.OutputPEQ, i, address, unit);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }
            }
            //limiter
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    // {0} appears twice, so channel 2 looks up the cell "Limit2.PeakLimit2".
                    cell = string.Format("Module[CellName='Limit{0}.PeakLimit{0}']/Algorithm/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.PeakLimiterPower, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }

            }
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    cell = string.Format("Module[CellName='Limit{0}.PeakLimitR{0}']/Algorithm/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.PeakLimiterPowerR, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }

            }
            //compress
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    // Selects one named parameter of the compressor by Name, rather than the first
                    // ModuleParameter as the limiter lookups do.
                    cell = string.Format("Module[CellName='Limit{0}.PeakCompressor{0}']/Algorithm/ModuleParameter[Name='MonoChannelSeparateDetectNoPost2precExpGain{0}']/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.PeakCompress, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }
            }
            //RMS
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    cell = string.Format("Module[CellName='Limit{0}.RmsLimit{0}']/Algorithm/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.RmsLimiterPower, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }
            }
            for (int i = 1; i <= countChan; i++)
            {
                try
                {
                    cell = string.Format("Module[CellName='Limit{0}.RmsLimitR{0}']/Algorithm/ModuleParameter/Address", i);
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.RmsLimiterPowerR, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }
            }
            for (int i = 1; i <= countChan; i++)
            {
                // Here cell is built outside the try, so the message always shows the path for the
                // current channel.
                cell = string.Format("Module[CellName='Limit{0}.RmsCompressor{0}']/Algorithm/ModuleParameter[Name='MonoAlgDetectInNoPostExpGain{0}']/Address", i);
                try
                {
                    address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                    funcRec = new FuncRecord(FuncName.RmsCompress0C, i, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
                }
            }
            //Mixer
            XmlNodeList xmlNodeList;
            cell = "Module[CellName='EQ.MixerA']/Algorithm/ModuleParameter";
            try
            {
                xmlNodeList = root.SelectNodes(cell);
                // A mixer is recorded only when its module has exactly two ModuleParameter nodes,
                // and only the first one's address is kept. Any other count adds nothing and
                // prints no message.
                if (xmlNodeList != null && xmlNodeList.Count == 2)
                {
                    address = ushort.Parse(xmlNodeList[0].SelectSingleNode("Address").InnerText);
                    funcRec = new FuncRecord(FuncName.MixerA, 0, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
            }
            catch
            {
                richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
            }
            cell = "Module[CellName='EQ.MixerB']/Algorithm/ModuleParameter";
            try
            {
                xmlNodeList = root.SelectNodes(cell);
                if (xmlNodeList != null && xmlNodeList.Count == 2)
                {
                    address = ushort.Parse(xmlNodeList[0].SelectSingleNode("Address").InnerText);
                    funcRec = new FuncRecord(FuncName.MixerB, 0, address, 0);
                    storageArea.funcList.list.Add(funcRec);
                }
            }
            catch
            {
                richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
            }
            // The cell name contains a space, which works inside the quoted XPath literal.
            cell = "Module[CellName='EQ.NxM Linear']/Algorithm/ModuleParameter/Address";
            try
            {
                address = ushort.Parse(root.SelectSingleNode(cell).InnerText);
                funcRec = new FuncRecord(FuncName.MixerNxM, 0, address, 0);
                storageArea.funcList.list.Add(funcRec);
            }
            catch
            {
                richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
            }

            //寄存器
            try
            {
                cell = "Register[Name='IC 1.HWConFiguration']/Data";
                str = root.SelectSingleNode(cell).InnerText;
                // Each byte is two hex digits starting at offset 2 + i * 6. i = 0 reads characters
                // 2-3 and i = 1 reads characters 8-9, so entries are six characters apart. A
                // string too short for 24 entries throws and is reported as a missing node.
                int numReg = 24;
                byte[] numberBuf = new byte[numReg];
                for (int i = 0; i < numReg; i++)
                {
                    numberBuf[i] = byte.Parse(str.Substring(2 + i * 6, 2), System.Globalization.NumberStyles.HexNumber);
                }

                // Copies only selected bytes. Source bytes 0-1 go to controlRegister[2..3], 3-13
                // to [4..14], 16-17 to [15..16] and 22-23 to [17..18]; source bytes 2, 14-15 and
                // 19-21 are skipped. For DSP-D and DSP-L, the switch below replaces
                // controlRegister completely.
                Buffer.BlockCopy(numberBuf, 0, storageArea.controlRegister, 2, 2);
                Buffer.BlockCopy(numberBuf, 3, storageArea.controlRegister, 4, 11);
                Buffer.BlockCopy(numberBuf, 16, storageArea.controlRegister, 15, 2);
                Buffer.BlockCopy(numberBuf, 22, storageArea.controlRegister, 17, 2);

            }
            catch
            {
                richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
            }

            //Program[Name="Program Data"]/Data
            try
            {
                cell = "Program[Name='Program Data']/Data";
                str = root.SelectSingleNode(cell).InnerText;
                // The same six-character layout is used as above. 5120 entries need at least 2 +
                // 5119 * 6 + 2 = 30718 characters of text.
                int numReg = 5120;
                byte[] numberBuf = new byte[numReg];
                for (int i = 0; i < numReg; i++)
                {
                    numberBuf[i] = byte.Parse(str.Substring(2 + i * 6, 2), System.Globalization.NumberStyles.HexNumber);
                }

                Buffer.BlockCopy(numberBuf, 0, storageArea.program, 0, numReg);

            }
            catch
            {
                richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
            }


            //Register[Name="Param"]/Data
            try
            {
                cell = "Register[Name='Param']/Data";
                str = root.SelectSingleNode(cell).InnerText;
                // 4096 entries need at least 24574 characters. Any parse failure leaves parameter
                // as it was and adds a message.
                int numReg = 4096;
                byte[] numberBuf = new byte[numReg];
                for (int i = 0; i < numReg; i++)
                {
                    numberBuf[i] = byte.Parse(str.Substring(2 + i * 6, 2), System.Globalization.NumberStyles.HexNumber);
                }

                Buffer.BlockCopy(numberBuf, 0, storageArea.parameter, 0, numReg);
            }
            catch
            {
                richTextBoxMessage.AppendText("未找到节点:" + cell + "\n");
            }


            #endregion

            #region 根据型号设置名称

            string strXml = cbDSP.Text;
            // Valid pairs are: DSP-D with either DigiMod3004 device; DSP-L with either DigiMod3004
            // device or any LiteMod variant except none other; DSP-Mini with LiteMod only.
            // DSP-PRO, M50QH and any other pairing show a message box and return before
            // InitFromAddrList, so nothing is displayed.
            switch (strXml)
            {
                case "DSP-D":
                    // A fixed 19-byte array replaces the bytes copied from the register data. The
                    // DSP-L array differs only at index 11 (0x22 instead of 0x77) and index 13
                    // (0x02 instead of 0x00).
                    storageArea.controlRegister = new byte[] { 0x00, 0x00, 0x00, 0x18, 0x08, 0x00, 0x00, 0x44, 0x77, 0x44, 0x44, 0x77, 0x44, 0x00, 0x00, 0x80, 0x00, 0x00, 0x00 };     //全局增益         
                    storageArea.name2 = "||";

                    if (cbDevice.Text == "DigiMod3004PFC2")
                    {
                        storageArea.name1 = "|DigiMod-X|DigiModnnnn";
                        storageArea.name3 = "DSP-D DM3004PFC2 nnIN-nnOUT";
                    }
                    else if (cbDevice.Text == "DigiMod3004PFC4")
                    {
                        storageArea.name1 = "|DigiMod-X|DigiModnnnn";
                        storageArea.name3 = "DSP-D DM3004PFC4 nnIN-nnOUT";
                    }
                    else
                    {
                        MessageBox.Show("请选择正确的型号搭配。");
                        return;
                    }
                    break;
                case "DSP-L":
                    storageArea.controlRegister = new byte[] { 0x00, 0x00, 0x00, 0x18, 0x08, 0x00, 0x00, 0x44, 0x77, 0x44, 0x44, 0x22, 0x44, 0x02, 0x00, 0x80, 0x00, 0x00, 0x00 };     //全局增益
                    storageArea.name2 = "||";

                    if (cbDevice.Text == "DigiMod3004PFC2")
                    {
                        storageArea.name1 = "|DigiMod-L|DigiModnnnn";
                        storageArea.name3 = "DSPL3 DM3004PFC2 nnIN-nnOUT";
                    }
                    else if (cbDevice.Text == "DigiMod3004PFC4")
                    {
                        storageArea.name1 = "|DigiMod-L|DigiModnnnn";
                        storageArea.name3 = "DSPL3 DM3004PFC4 nnIN-nnOUT";
                    }
                    else if (cbDevice.Text == "LiteMod HV")
                    {
                        storageArea.name1 = "|LiteMod-Series|LiteModnnnn";
                        storageArea.name3 = "DSPL3 LiteModHV nnIN-nnOUT";
                    }
                    else if (cbDevice.Text == "LiteMod")
                    {
                        storageArea.name1 = "|LiteMod-Series|LiteModnnnn";
                        storageArea.name3 = "DSPL3 LiteMod nnIN-nnOUT";
                    }
                    else if (cbDevice.Text == "LiteMod 4HC")
                    {
                        storageArea.name1 = "|LiteMod-Series|LiteModnnnn";
                        storageArea.name3 = "DSPL3 LiteMod4HC nnIN-nnOUT";
                    }
                    else
                    {
                        MessageBox.Show("请选择正确的型号搭配。");
                        return;
                    }
                    break;
                case "DSP-Mini":
                    // DSP-Mini sets neither controlRegister nor name2, so the values parsed from
                    // the file and the new area's defaults stay.
                    if (cbDevice.Text == "LiteMod")
                    {
                        storageArea.name1 = "|LiteMod-SeriesMini|LiteModnnnn";
                        storageArea.name3 = "DSPMini LiteMod nnIN-nnOUT";
                    }
                    else
                    {
                        MessageBox.Show("请选择正确的型号搭配。");
                        return;
                    }
                    break;
                default://其他情况下，弹出提示框
                    MessageBox.Show("请选择正确的型号搭配。");
                    return;
            }
            // Must run before the suffix lines below, because they read modePara, which this call
            // sets up from the collected records.
            storageArea.InitFromAddrList();

            // The suffixes go after "OUT". Example: "DSPL3 LiteMod nnIN-nnOUT" with both mixer
            // kinds, CountIntMid 2 and CountOutPut 3 becomes "DSPL3 LiteMod 2IN-3OUTMS".
            if (storageArea.modePara.mixerNM != null)
                storageArea.name3 += "M";
            if (storageArea.modePara.mixerAB != null)
                storageArea.name3 += "S";
            // Replacing "nnI" and "nnO" rather than "nn" keeps each count tied to its own side of
            // the name.
            storageArea.name3 = storageArea.name3.Replace("nnI", storageArea.modePara.CountIntMid.ToString() + "I");
            storageArea.name3 = storageArea.name3.Replace("nnO", storageArea.modePara.CountOutPut.ToString() + "O");
            #endregion


            // Packs the fields into arry so the display and a later export reflect this analysis.
            storageArea.UpDataToArry();

            DisplayStorageArea(); //显示寄存区
            richTextBoxMessage.AppendText("文件分析已完成\n");
            richTextBoxMessage.ScrollToCaret();
        }
        #endregion

        #region 预设样式读取
        public void BtnExport_Click(object sender, EventArgs e)
        {
            // Does nothing before an earlier analysis or preset load, since storageArea is null until then.
            // Repacking first makes arry match the current fields.
            if (storageArea == null)
                return;
            storageArea.UpDataToArry();
            ImExportBinary ieb = new ImExportBinary();
            ieb.tag = storageArea.arry;
            // Converts to CRLF line breaks for the text that goes with the binary preset.
            ieb.txt = storageArea.ToString().Replace("\n", "\r\n");
            ieb.ExportPreset();
            // ImExportBinary reports its outcome through message, which is appended whether or not
            // the export went ahead.
            richTextBoxMessage.AppendText(ieb.message);
        }


        #endregion


        /// <summary>
        /// Loads a preset chosen through ImportPreset's own dialog into a new area. The current
        /// area is swapped out only when ArryToData returns null; a non-null string is shown as the
        /// error and the old area stays.
        /// </summary>
        private void ButtonSee_Click(object sender, EventArgs e)  ///读取预设内容
        {
            DspdParaArea snew = new DspdParaArea();
            ImExportBinary ieb = new ImExportBinary();
            ImExResult result = ieb.ImportPreset();
            richTextBoxMessage.AppendText(ieb.message);
            if (result == ImExResult.DlgYes)
            {
                // Copies DspdParaArea.Size bytes from the imported buffer into the new area's
                // arry, which ArryToData then unpacks into fields.
                Buffer.BlockCopy((byte[])ieb.tag, 0, snew.arry, 0, DspdParaArea.Size);
                string message = snew.ArryToData();
                if (message == null)
                {
                    storageArea = snew;
                    DisplayStorageArea(); 
                }
                else
                    richTextBoxMessage.AppendText(message);
            }
        }

        #region 分析地址
        /// <summary>
        /// Searches richTextBoxFileString for find followed by channel numbers 1 to 8, and stops at
        /// the first channel whose name is missing. Example: GainIN1 and GainIN2 present with
        /// GainIN3 absent adds two records and reports "ch num = 2". The text must already have
        /// been loaded by Read.
        /// </summary>
        public void InTextFindAddr(FuncName code, string find)
        {
            for (byte chan = 1; chan <= 8; chan++)
            {
                string name;
                // Mixers have one module, so only channel 1 is searched; at channel 2 the loop
                // reports one found and stops. Their record is stored with chan 0.
                if (code == FuncName.MixerNxM || code == FuncName.MixerA || code == FuncName.MixerB)
                {
                    name = find;//混音只有一个模块，如果查找到，所有通道都相同，不重复查找
                    if (chan > 1)
                    {
                        richTextBoxMessage.Text += "已找到" + code.ToString() + ":ch num = " + (chan - 1) + "\n";
                        break;
                    }
                }
                else
                {
                    name = find + chan;
                }
                ///查找名称
                int index = richTextBoxFileString.Text.IndexOf(name);
                if (index == -1)
                {
                    richTextBoxMessage.Text += "已找到" + code.ToString() + ":ch num = " + (chan - 1) + "\n";
                    break;
                }
                ///查找地址
                index = richTextBoxFileString.Text.IndexOf("ADDR", index);
                if (index == -1)
                {
                    richTextBoxMessage.Text += "已找到" + name + "未找到:ADDR\n";
                    continue;
                }
                // Collects digits from the 100 characters after "ADDR", skipping spaces and
                // stopping at the first other character. Example: "  1234, ..." gives "1234".
                string sub = richTextBoxFileString.Text.Substring(index + 4, 100);
                string substr = "";
                foreach (char oneChr in sub)
                {
                    if (oneChr != ' ')
                    {
                        if (oneChr < '0' || oneChr > '9')
                            break;
                        substr += oneChr;
                    }
                }
                if (substr.Length == 0)
                {
                    richTextBoxMessage.Text += name + "未找到寄存器地址\n";
                    continue;
                }
                FuncRecord addrNLen = new FuncRecord();
                addrNLen.code = (byte)code;
                addrNLen.name = code.ToString();
                if (code == FuncName.MixerNxM || code == FuncName.MixerA || code == FuncName.MixerB)
                    addrNLen.chan = 0;
                else
                    addrNLen.chan = chan;
                // The digits are read as decimal, then cast to ushort.
                addrNLen.addr = (ushort)int.Parse(substr);
                addrNLen.unit = 0;
                bool flagUnit = false;
                // For PEQ modules, the unit comes from the matching PEQIN/PEQOUT n_COUNT value
                // divided by 5. For example, a count of 50 gives a unit of 10.
                if (code == FuncName.IntputPEQ)
                {
                    flagUnit = true;
                    name = "PEQIN" + chan + "_COUNT";
                }
                else if (code == FuncName.OutputPEQ)
                {
                    flagUnit = true;
                    name = "PEQOUT" + chan + "_COUNT";
                }
                if (flagUnit)
                {
                    index = richTextBoxFileString.Text.IndexOf(name);
                    if (index == -1)
                    {
                        richTextBoxMessage.Text += "未找到" + name + "\n";
                        // When the count entry is missing, the whole record is dropped, not only
                        // its unit.
                        continue;
                    }
                    sub = richTextBoxFileString.Text.Substring(index + name.Length, 100);
                    substr = "";
                    foreach (char oneChr in sub)
                    {
                        if (oneChr != ' ')
                        {
                            if (oneChr < '0' || oneChr > '9')
                                break;
                            substr += oneChr;
                        }
                    }
                    addrNLen.unit = (ushort)(int.Parse(substr) / 5);
                }
                storageArea.funcList.list.Add(addrNLen);
            }
        }
        /// <summary>
        /// Sets unit on every record whose code matches name, whatever its channel.
        /// </summary>
        public void ModifyUnit(ushort unit, FuncName name)
        {
            int count = storageArea.funcList.list.Count;
            if (storageArea.funcList == null || count == 0)
                return;
            for (int i = 0; i < count; i++)
            {
                if ((int)name == storageArea.funcList.list[i].code)
                    storageArea.funcList.list[i].unit = unit;
            }
        }
        /// <summary>
        /// 显示地址列表
        /// </summary>
        public void RegAddrListDisplay()
        {
            // Appends to richTextBox2 without clearing it, unlike DisplayStorageArea.
            string str = storageArea.funcList.ToString();
            richTextBox2.AppendText(str);
        }
        /// <summary>
        /// 显示存储区
        /// </summary>
        public void DisplayStorageArea()
        {
            // Clears first, so repeated calls replace the text rather than add to it.
            richTextBox2.Clear();
            richTextBox2.AppendText(storageArea.ToString());
            // Moves the caret to the start so ScrollToCaret shows the top of the dump.
            richTextBox2.Select(0, 0);
            richTextBox2.ScrollToCaret(); //滚动光标
            // Setting Text from code does not raise Leave, so refreshing the boxes does not
            // trigger the Leave handlers again.
            textBoxVer.Text = storageArea.name0;
            textBoxName1.Text = storageArea.name1;
            textBoxName2.Text = storageArea.name2;
            textBoxName3.Text = storageArea.name3;
        }

        #endregion

        #region 文件读取
        /// <summary>
        /// Appends each line and a "\n" to the buffer, reading with Encoding.Default, the system
        /// code page on .NET Framework. Only the four listed exception types are caught and shown;
        /// any other exception reaches the caller.
        /// </summary>
        public void Read(string file)
        {
            try
            {
                StreamReader re = new StreamReader(file, Encoding.Default);
                string line = null;
                while ((line = re.ReadLine()) != null)
                {
                    richTextBoxFileString.AppendText(line.ToString());
                    richTextBoxFileString.AppendText("\n");
                }
            }
            catch (System.ArgumentException ex)
            {
                richTextBoxMessage.Text += ex.ToString() + "\n";
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                richTextBoxMessage.Text += ex.ToString() + "\n";
            }
            catch (System.IO.FileNotFoundException ex)
            {
                richTextBoxMessage.Text += ex.ToString() + "\n";
            }
            catch (System.NotSupportedException ex)
            {
                richTextBoxMessage.Text += ex.ToString() + "\n";
            }
        }
        /// <summary>
        /// Treats the path box text as a text file listing module names and ADDR values, and
        /// rebuilds funcList from it. The order of the InTextFindAddr calls sets the order of the
        /// records. storageArea must already exist, because funcList is read without a null check
        /// on the area.
        /// </summary>
        public void AnalysisAddr()//从寄存器地址文件中找出地址
        {
            string file = textBoxFileXml.Text;
            richTextBoxFileString.Clear();
            this.Read(file);
            if (0 == richTextBoxFileString.Text.Length)
            {
                richTextBoxMessage.Text += "文本为空，取消分析\n";
                return;
            }

            if (storageArea.funcList != null)
            {
                // Resets the list position and removes old records, so the search results are not
                // added after earlier ones.
                storageArea.funcList.start = 1;
                storageArea.funcList.list.Clear();//清除地址长度链表
            }

            this.InTextFindAddr(FuncName.IntputGain, "GainIN");
            this.InTextFindAddr(FuncName.IntputDelay, "DelayIN");
            this.InTextFindAddr(FuncName.IntputPEQ, "PEQIN");
            this.InTextFindAddr(FuncName.OutputGain, "GainOUT");
            this.InTextFindAddr(FuncName.OutputPEQ, "PEQOUT");
            this.InTextFindAddr(FuncName.OutputDelay, "DelayOUT");

            this.InTextFindAddr(FuncName.PeakLimiterPower, "PeakLimit");
            this.InTextFindAddr(FuncName.PeakLimiterPowerR, "PeakLimitR");
            this.InTextFindAddr(FuncName.PeakCompress, "PeakCompressor");
            this.InTextFindAddr(FuncName.RmsLimiterPower, "RmsLimit");
            this.InTextFindAddr(FuncName.RmsLimiterPowerR, "RmsLimitR");
            this.InTextFindAddr(FuncName.RmsCompress0C, "RmsCompressor");
            this.InTextFindAddr(FuncName.Damp, "GainRes");
            this.InTextFindAddr(FuncName.MixerA, "MixerA");
            this.InTextFindAddr(FuncName.MixerB, "MixerB");
            this.InTextFindAddr(FuncName.MixerNxM, "NxM Linear");
            // 0x1E1 is 481, the value the message box reports; it overrides any unit on the output
            // delay records.
            this.ModifyUnit(0x1E1, FuncName.OutputDelay);
            MessageBox.Show("DelayOUT=481", "延时");
        }
        /// <summary>
        /// Reads program and parameter bytes from a text file straight into storageArea's arrays.
        /// numberBuf is the same array object as storageArea.program and storageArea.parameter, not
        /// a copy.
        /// </summary>
        public void AnalysisData()//从数据文件中找出数据
        {
            // The file path is the two text boxes joined with no separator in between.
            string file = textBoxFileXml.Text + textBox1.Text;
            richTextBoxFileString.Clear();
            this.Read(file);//读取文件到文本框
            if (0 == richTextBoxFileString.Text.Length)
            {
                richTextBoxMessage.Text += "文本为空，取消分析\n";
                return;
            }

            string str;
            int index;
            str = "ADI_REG_TYPE Program_Data";
            index = richTextBoxFileString.Text.IndexOf(str);
            if (-1 == index)
            {
                richTextBoxMessage.Text += "未找到Program_Data，取消分析\n";
                return;
            }
            // Parsing starts at the first "0x" after the marker. Each entry is taken as two hex
            // digits two characters past the start of a six-character slot.
            index = richTextBoxFileString.Text.IndexOf("0x", index);
            byte[] numberBuf = storageArea.program;
            try
            {
                // 1024 rows of 5 bytes fill 5120 bytes. The 31-character stride fits five
                // six-character entries plus one line break per row.
                for (int i = 0; i < 1024; i++)
                {
                    int nBegin = 2;
                    string sub = richTextBoxFileString.Text.Substring(index, 31);
                    for (int j = 0; j < 5; j++)
                    {
                        numberBuf[i * 5 + j] = byte.Parse(sub.Substring(nBegin, 2), System.Globalization.NumberStyles.HexNumber);
                        nBegin += 6;
                    }
                    index += 31;
                }
            }
            catch (FormatException f)
            {
                richTextBoxMessage.Text += "Program_Data" + f.ToString() + "\n";
            }

            str = "ADI_REG_TYPE Param_Data";
            index = richTextBoxFileString.Text.IndexOf(str);
            if (-1 == index)
            {
                richTextBoxMessage.Text += "未找到Param_Data，取消分析\n";
                return;
            }
            index = richTextBoxFileString.Text.IndexOf("0x", index);
            numberBuf = storageArea.parameter;
            try
            {
                // 1024 rows of 4 bytes fill 4096 bytes, with a stride of 25, which is 4 * 6 + 1.
                for (int i = 0; i < 1024; i++)
                {
                    int nBegin = 2;
                    string sub = richTextBoxFileString.Text.Substring(index, 25);
                    for (int j = 0; j < 4; j++)
                    {
                        numberBuf[i * 4 + j] = byte.Parse(sub.Substring(nBegin, 2), System.Globalization.NumberStyles.HexNumber);
                        nBegin += 6;
                    }
                    index += 25;
                }
            }
            catch (FormatException f)
            {
                richTextBoxMessage.Text += "Param_Data" + f.ToString() + "\n";
            }

        }
        #endregion

        #region 输入名称
        /// <summary>
        /// Truncates the text to the storage table's limit for name0 and writes the result back to
        /// the box. Example: a limit of 16 and 20 typed characters keeps the first 16. The
        /// truncation happens even with no area loaded; only the area update needs one.
        /// </summary>
        private void TextBoxVer_Leave(object sender, EventArgs e)
        {
            int len = textBoxVer.Text.Length < DspdStorageTable.name0.length ? textBoxVer.Text.Length : DspdStorageTable.name0.length;
            string sub = textBoxVer.Text.Substring(0, len);
            textBoxVer.Text = sub;
            if (storageArea == null)
                return;
            storageArea.name0 = sub;
            // Repacking and redisplaying keep arry and the dump in step with the edited name,
            // which BtnExport_Click relies on.
            storageArea.UpDataToArry();
            DisplayStorageArea();
        }
        /// <summary>
        /// Same truncate, store, repack and redisplay sequence as TextBoxVer_Leave, for name1.
        /// </summary>
        private void TextBoxName1_Leave(object sender, EventArgs e)
        {
            int len = textBoxName1.Text.Length < DspdStorageTable.name1.length ? textBoxName1.Text.Length : DspdStorageTable.name1.length;
            string sub = textBoxName1.Text.Substring(0, len);
            textBoxName1.Text = sub;
            if (storageArea == null)
                return;
            storageArea.name1 = sub;
            storageArea.UpDataToArry();
            DisplayStorageArea();
        }
        /// <summary>
        /// Same sequence for name2.
        /// </summary>
        private void TextBoxName2_Leave(object sender, EventArgs e)
        {
            int len = textBoxName2.Text.Length < DspdStorageTable.name2.length ? textBoxName2.Text.Length : DspdStorageTable.name2.length;
            string sub = textBoxName2.Text.Substring(0, len);
            textBoxName2.Text = sub;
            if (storageArea == null)
                return;
            storageArea.name2 = sub;
            storageArea.UpDataToArry();
            DisplayStorageArea();
        }
        /// <summary>
        /// Same sequence for name3. Any suffix or channel counts set by the analysis are lost if
        /// the edit removes them.
        /// </summary>
        private void TextBoxName3_Leave(object sender, EventArgs e)
        {
            int len = textBoxName3.Text.Length < DspdStorageTable.name3.length ? textBoxName3.Text.Length : DspdStorageTable.name3.length;
            string sub = textBoxName3.Text.Substring(0, len);
            textBoxName3.Text = sub;
            if (storageArea == null)
                return;
            storageArea.name3 = sub;
            storageArea.UpDataToArry();
            DisplayStorageArea();
        }
        #endregion

        private void FormPresetDspd_Load(object sender, EventArgs e)
        {
            this.Icon = PublicVar.Icon_Big;
        }
        /// <summary>
        /// Acts on the first dropped file only. An .xml name sets the stored path and runs the full
        /// analysis; a .preset name is imported from that folder and file, the same way
        /// ButtonSee_Click does it. Any exception is shown in a message box rather than passed on.
        /// </summary>
        private void FormPresetDspd_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string path = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();

                // Splits at the last directory separator and keeps it on filePath, so the pair matches what
                // BtnSelect_Click stores.
                int index = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                string filePath = path.Substring(0, index + 1);
                string fileName = path.Substring(index + 1);

                // This is a substring test, so a name such as "a.xml.bak" is also treated as XML.
                // ".xml" is tested before ".preset".
                if (fileName.Contains(".xml"))
                {
                    strFileName = fileName;
                    strFilePath = filePath;
                    textBoxFileXml.Text = path;
                    BtnAnalysis_Click(null,null);
                }
                else if (fileName.Contains(".preset"))
                {
                    // The preset path goes into textBox1, the same box AnalysisData appends to the
                    // path box.
                    textBox1.Text = path;
                    DspdParaArea snew = new DspdParaArea();
                    ImExportBinary ieb = new ImExportBinary();
                    ImExResult result = ieb.ImportPreset(filePath, fileName);
                    richTextBoxMessage.AppendText(ieb.message);
                    if (result == ImExResult.DlgYes)
                    {
                        Buffer.BlockCopy((byte[])ieb.tag, 0, snew.arry, 0, DspdParaArea.Size);
                        string message = snew.ArryToData();
                        if (message == null)
                        {
                            storageArea = snew;
                            DisplayStorageArea();
                        }
                        else
                            richTextBoxMessage.AppendText(message);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message);
            }
        }
        private void FormPresetDspd_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; AllowDrop is already set on the form, so this decides
            // the cursor effect for each drag.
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
