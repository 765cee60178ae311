/*
 * Builds and edits two binary preset areas for a DSP device: a scheme area and a parameter area.
 * Analysis reads an XML project export together with a companion "_IC_1_PARAM.h" text file. XPath
 * queries under the "IC 1" node fill the scheme's function list with records of name, channel,
 * page and address. A walk over the IC's child nodes then loads the program and data memory blocks
 * and the register entries. The parameter area is initialised from that function list, and both
 * areas are serialized and shown. Other handlers export both areas, import saved scheme or preset
 * files by button or drag-and-drop, and push name edits back into the byte arrays, copying the
 * scheme checksum into the parameter area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using WindowsFormsDSP.Communication;

namespace WindowsFormsDSP
{
    public partial class FormPresetDspp : Form
    {
        /// <summary>
        /// Null until an analysis or a scheme import creates one. The compress, export and
        /// scheme-name handlers all return early while it is null. Analysis replaces it before
        /// anything can fail, so a failed load still leaves an empty fresh area here.
        /// </summary>
        DsppSchmeArea schmeArea = null;
        /// <summary>
        /// Built at the end of a successful analysis or replaced by a preset import. Its crcSche is
        /// copied from schmeArea.crcData each time the scheme is reserialized, so the two stay tied
        /// by checksum.
        /// </summary>
        DsppParaArea paraArea = null;

        /// <summary>
        /// Holds the directory including its trailing separator, so that strFilePath + strFileName
        /// and strFilePath + ramFileName in BtnAnalysis_Click form full paths without adding a
        /// separator.
        /// </summary>
        string strFilePath; // 文件路径
        string strFileName; // 方案源文件
        /// <summary>
        /// Always set together with strFileName by replacing ".xml" with "_IC_1_PARAM.h". For
        /// example, "Demo.xml" gives "Demo_IC_1_PARAM.h", which must sit in the same directory for
        /// analysis to proceed.
        /// </summary>
        string ramFileName; // RAM映像文件

        RichTextBox richTextBoxFileString = new RichTextBox();

        /// <summary>
        /// Only builds the designer controls. No area exists yet, which is why every handler below
        /// checks schmeArea or paraArea for null first.
        /// </summary>
        public FormPresetDspp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the user pick the XML export and records its name, the derived header name and its
        /// directory in the fields above. It does not start analysis; the user must press the
        /// analysis button afterwards, while a drag-and-drop of an .xml file does both steps at
        /// once.
        /// </summary>
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgOpenFile = new OpenFileDialog();
            dlgOpenFile.Filter = "xml文件(*.xml)|*.xml|所有文件|*.*";

            // With an empty path box the dialog opens in the shared remembered directory.
            // Otherwise it opens at whatever text the box holds, which after an earlier selection
            // is a full file path rather than a folder.
            if (String.IsNullOrEmpty(this.textBoxFileXml.Text))
            {
                dlgOpenFile.InitialDirectory = PublicVar.Path_DspXml;
            }
            else
            {
                dlgOpenFile.InitialDirectory = this.textBoxFileXml.Text;
            }
            dlgOpenFile.ValidateNames = true;
            dlgOpenFile.CheckPathExists = true;
            dlgOpenFile.CheckFileExists = true;
            dlgOpenFile.RestoreDirectory = false;

            // On cancel nothing is changed, so the previously selected file stays the analysis
            // target.
            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                this.strFileName = dlgOpenFile.SafeFileName;
                this.ramFileName = this.strFileName.Replace(".xml", "_IC_1_PARAM.h");
                // Cuts SafeFileName off the end of the full name to leave the directory. For
                // example, "C:\p\a.xml" with "a.xml" (5 characters) removes the last 5 characters
                // and leaves "C:\p\", separator included.
                this.strFilePath = dlgOpenFile.FileName.Remove(dlgOpenFile.FileName.Length - strFileName.Length, strFileName.Length);

                // Remembered so the next dialog opens here when the path box is empty.
                PublicVar.Path_DspXml = this.strFilePath;
                this.textBoxFileXml.Text = dlgOpenFile.FileName;
            }
        }

        #region ***************************************************************************
        /// <summary>
        /// Runs EnvCompress on the scheme's DM0L block. This is the same step analysis already
        /// applies to each data block as it loads. The scheme text box is not refreshed here.
        /// </summary>
        private void BtnEnvComp_Click(object sender, EventArgs e)
        {
            if (this.schmeArea == null) return;
            this.schmeArea.DM0L.EnvCompress();
        }

        /// <summary>
        /// Counterpart of BtnEnvComp_Click: runs InvCompress on the DM0L block of the current
        /// scheme, doing nothing before a scheme exists.
        /// </summary>
        private void BtnInvComp_Click(object sender, EventArgs e)
        {
            if (this.schmeArea == null) return;
            this.schmeArea.DM0L.InvCompress();
        }

        /// <summary>
        /// Turns the selected XML export and its header into a new scheme area and parameter area.
        /// The order is: load both files; locate IC 1; read the part number; append function
        /// records section by section; walk the IC child nodes for memory blocks and registers;
        /// build the parameter area; adjust names; serialize the scheme, then the parameter area
        /// with the scheme checksum; display both. Missing nodes are mostly reported in the message
        /// box and skipped rather than aborting.
        /// </summary>
        private void BtnAnalysis_Click(object sender, EventArgs e)
        {
            this.richTextBoxMessage.Clear();

            this.schmeArea = new DsppSchmeArea();

            #region 分析
            FuncRecord rec;
            XmlNode node;
            XmlNode setregNode = null;
            XmlNodeList nodeList;
            XmlNodeList childList = null;
            string tmpNodes = "";
            ushort addr;
            ushort dly;
            // Starts at 0 and changes only through FindPage calls, which run only when the part is
            // ADAU1466. For any other part every record built with a page argument gets page 0.
            int page = 0;
            int start;
            int finish;
            string tmpFind;
            // Receives the PartNumber text. It stays empty when that node is missing, which later
            // skips the "ADAU1452" substitution in name2.
            string tmpStr = "";
            // Holds the whole header text. Every FindPage call searches it by the symbol name
            // placed in tmpFind just before.
            string tmpString = "";
            bool flagEnableADAU1466 = false;

            XmlDocument xmldoc = new XmlDocument();
            try
            {
                // If no file was chosen, both fields are null, the concatenation is an empty
                // string, and Load throws into the catch below, so the user only sees the
                // exception text.
                xmldoc.Load(strFilePath + strFileName);

                // The header is opened even when page lookups will not be used. A missing header
                // therefore aborts the whole analysis through the catch, just like a bad XML file.
                FileStream AA = new FileStream(strFilePath + ramFileName, FileMode.Open);
                StreamReader streaRead = new StreamReader(AA);
                tmpString = streaRead.ReadToEnd();

                streaRead.Close();
                streaRead.Dispose();
                AA.Close();
                AA.Dispose();
            }
            catch (Exception ex)
            {
                richTextBoxMessage.AppendText(ex.Message);
                return;
            }

            // The "//" axis searches the whole document for an IC element whose Name child is "IC
            // 1". Every later relative XPath, and the register walk, start from this node.
            node = xmldoc.DocumentElement.SelectSingleNode("//IC[Name='IC 1']");
            if (node == null)
            {
                richTextBoxMessage.AppendText("未找到节点 IC\n");
                return;
            }

            // Records are appended in the order the sections below run, so that section order is
            // also the order of the function list.
            this.schmeArea.funcList.list.Clear();
            //********************************************************************************
            // Part
            try
            {
                tmpNodes = "PartNumber";
                // A missing PartNumber makes SelectSingleNode return null and InnerText throw. The
                // catch reports the node, and the flag keeps its false value, so analysis
                // continues without page lookups.
                tmpStr = node.SelectSingleNode(tmpNodes).InnerText;
                // Only the exact text "ADAU1466" turns page lookups on. Any other text, such as
                // "ADAU1452", leaves every page at 0.
                flagEnableADAU1466 = tmpStr == "ADAU1466";
            }
            catch
            {
                richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
            }

            //********************************************************************************
            // SafeLoad
            tmpNodes = "Register[Name='__SafeLoad_Module__data_SafeLoad']/Address";
            tmpFind = "SAFELOADMODULE_DATA_SAFELOAD0";

            // FindAddr reports through its return value whether the address was found. Only then
            // is a record added; otherwise the path is reported and the section is skipped.
            if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
            {
                if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                // Single-instance functions use channel 0. Looped sections below pass their
                // channel number instead.
                rec = new FuncRecord(FuncName.SafeLoad, 0, page, addr);
                this.schmeArea.funcList.list.Add(rec);
            }
            else
            {
                richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
            }

            //********************************************************************************
            // MasterVol
            bool mastVolFlag = false;
            // The master gain lookup is wrapped so that any exception from it is silently ignored.
            // Whether anything was found is tracked only through mastVolFlag for the combined
            // warning below.
            try
            {
                tmpNodes = "Module[CellName='EQIn.AllGain']/Algorithm/ModuleParameter/Address";
                tmpFind = "EQIN_ALLGAIN_ALG0_TARGET";

                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.AllGain, 0, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                    mastVolFlag = true;
                }
            }
            catch
            {
            }
            bool ExtVolFlag = false;
            // ExtVol algorithms ALG0 to ALG3 are stored under the same AllGain name on channels 1
            // to 4. For example, ALG2 becomes channel 3, while the master gain above holds channel
            // 0.
            for (int alg = 0; alg < 4; alg++)
            {
                try
                {
                    tmpNodes = String.Format("Module[CellName='EQOut.ExtVol']/Algorithm[AlgoName='ALG{0}']/ModuleParameter/Address", alg);
                    tmpFind = String.Format("EQOUT_EXTVOL_ALG{0}_TARGET", alg);
                    if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.AllGain, alg + 1, page, addr);
                        this.schmeArea.funcList.list.Add(rec);
                        ExtVolFlag = true;
                    }
                }
                catch
                {
                }
            }

            // A warning is given only when neither the master gain nor any ExtVol algorithm was
            // found. Finding just one of them is enough to stay quiet.
            if (!mastVolFlag && !ExtVolFlag)
            {
                richTextBoxMessage.AppendText("未找到AllGain 和 ExtVol\n");
            }

            //********************************************************************************
            // ReadBackCompGain
            for (int ch = 1; ch < 5; ch++)
            {
                // Channels 1 to 4. The channel appears twice in the cell name; for ch = 2 the
                // query targets 'Limit2.ReadBackCompGain2'. Only an exception, not a failed
                // lookup, produces a message here.
                try
                {
                    tmpNodes = string.Format("Module[CellName='Limit{0}.ReadBackCompGain{0}']/Algorithm/ModuleParameter/Address", ch);
                    tmpFind = string.Format("LIMIT{0}_READBACKCOMPGAIN{0}_READBACKALGNEWSIGMA3003VALUE", ch);

                    if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.ReadBackCompGain, ch, page, addr);
                        this.schmeArea.funcList.list.Add(rec);
                    }
                }
                catch
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            //********************************************************************************
            // CalibrationLevel
            for (int ch = 1; ch <= 8; ch++)
            {
                // Eight calibration channels. The gain and delay of the same channel are looked up
                // in one iteration, so their records alternate in the function list: gain 1, delay
                // 1, gain 2, and so on.
                tmpNodes = string.Format("Module[CellName='Calibration.CalibrationGain{0}']/Algorithm/ModuleParameter/Address", ch);
                tmpFind = string.Format("CALIBRATION_CALIBRATIONGAIN{0}_ALG0_TARGET", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    // Reads the address again straight from the same node's text, replacing the
                    // value FindAddr returned. Non-numeric text here throws, and there is no
                    // surrounding try.
                    addr = ushort.Parse(node.SelectSingleNode(tmpNodes).InnerText);
                    rec = new FuncRecord(FuncName.CalibrationLevel, ch, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }

                //********************************************************************************
                // CalibrationDelay
                tmpNodes = string.Format("Module[CellName='Calibration.CalibrationDelay{0}']/Algorithm", ch);
                tmpFind = string.Format("CALIBRATION_CALIBRATIONDELAY{0}_DELAYAMT", ch);
                // FindDelay returns both the address and a second value in dly. That value becomes
                // the record's last constructor argument.
                if (AnalysisADAU.FindDelay(node, tmpNodes, out addr, out dly))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.CalibrationDelay, ch, page, addr, dly);
                    this.schmeArea.funcList.list.Add(rec);
                    // A zero dly still produces a record. The message only tells the user that a
                    // delay with zero units was added.
                    if (dly == 0)
                    {
                        this.richTextBoxMessage.AppendText("添加输入补偿延时Unit=0\n");
                    }
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            //********************************************************************************
            // SignalSelect
            tmpNodes = string.Format("Module[CellName='InSelect.SignalSelect']/Algorithm[AlgoName='ALG0']/ModuleParameter/Address");
            // tmpFind carries "[0-9]+" in place of a numeric part of the symbol, as several
            // lookups below do. A missing SignalSelect module is skipped without any message.
            tmpFind = "INSELECT_SIGNALSELECT_DCINPALG145X[0-9]+VALUE";

            if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
            {
                if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                rec = new FuncRecord(FuncName.SignalSelect, 0, page, addr);
                this.schmeArea.funcList.list.Add(rec);
            }

            //********************************************************************************
            // AnalogSelect
            tmpNodes = string.Format("Module[CellName='CompNoise.AnalogSelect']/Algorithm[AlgoName='ALG0']/ModuleParameter/Address");
            // The AnalogSelect and AnalogLimit sections give no message when their modules are
            // missing.
            tmpFind = "COMPNOISE_ANALOGSELECT_DCINPALG145X[0-9]+VALUE";

            if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
            {
                if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                rec = new FuncRecord(FuncName.AnalogSelect, 0, addr);
                this.schmeArea.funcList.list.Add(rec);
            }

            //********************************************************************************
            // AnalogLimit
            tmpNodes = string.Format("Module[CellName='CompNoise.AnalogLimit']/Algorithm[AlgoName='ALG0']/ModuleParameter/Address");
            tmpFind = "COMPNOISE_ANALOGLIMIT_DCINPALG145X[0-9]+VALUE";

            if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
            {
                if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                rec = new FuncRecord(FuncName.AnalogLimit, 0, addr);
                this.schmeArea.funcList.list.Add(rec);
            }

            //********************************************************************************
            // IntputPhase
            for (int ch = 1; ch <= 4; ch++)
            {
                // Four input phase channels. A missing module is reported per channel.
                tmpNodes = string.Format("Module[CellName='Calibration.InPhase{0}']/Algorithm/ModuleParameter/Address", ch);
                tmpFind = string.Format("CALIBRATION_INPHASE{0}_ALG0_TARGET_VALUE", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.IntputPhase, ch, addr, 0);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            //********************************************************************************
            // ReadBackEQInt
            for (int ch = 1; ch <= 8; ch++)
            {
                // Eight read-back channels, matching the eight calibration channels above. Each
                // missing cell is reported by its full XPath.
                tmpNodes = string.Format("Module[CellName='InSelect.ReadBackAFIN{0}']/Algorithm[AlgoName='ALG0']/ModuleParameter/Address", ch);
                tmpFind = string.Format("INSELECT_READBACKAFIN{0}_READBACKALGNEWSIGMA[0-9]+VALUE", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.ReadBackEQInt, ch, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            //********************************************************************************
            // NoiseGain
            tmpNodes = "Module[CellName='Noise2.NoiseGain1']/Algorithm[AlgoName='ALG0']/ModuleParameter/Address";
            // The NoiseGain1 cell is stored under the NoiseLimit function name on channel 0.
            tmpFind = "NOISE2_NOISEGAIN1_GAINALGNS145X[0-9]+GAIN";
            if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
            {
                if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                rec = new FuncRecord(FuncName.NoiseLimit, 0, page, addr);
                this.schmeArea.funcList.list.Add(rec);
            }
            else
            {
                richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
            }
            //********************************************************************************

            // 输入均衡器
            tmpNodes = string.Format("Module[CellName='EQIn.GainIN']/Algorithm[AlgoName='ALG{0}']/ModuleParameter/Address", 0);
            // The input EQ group runs only when GainIN ALG0 exists. Without it, the gain, delay,
            // PEQ and bypass records for all input channels are skipped without any message.
            if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
            {
                for (int ch = 0; ch < 4; ch++)
                {
                    // Gains use algorithm indices 0 to 3 and are stored as channels ch + 1. For
                    // example, ALG0 becomes channel 1, which lines up with the 1-based delay, PEQ
                    // and bypass loops that follow.
                    tmpNodes = string.Format("Module[CellName='EQIn.GainIN']/Algorithm[AlgoName='ALG{0}']/ModuleParameter/Address", ch);
                    // The index is used twice in the symbol; for ch = 1 the search text is
                    // "EQIN_GAININ_ALG1_TARGET1".
                    tmpFind = String.Format("EQIN_GAININ_ALG{0}_TARGET{0}", ch);
                    if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.IntputGain, ch + 1, page, addr);
                        this.schmeArea.funcList.list.Add(rec);
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }

                // IntputDelay
                for (int ch = 1; ch < 5; ch++)
                {
                    tmpNodes = string.Format("Module[CellName='EQIn.DelayIN{0}']/Algorithm", ch);
                    tmpFind = string.Format("EQIN_DELAYIN{0}_DELAYAMT", ch);
                    if (AnalysisADAU.FindDelay(node, tmpNodes, out addr, out dly))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.IntputDelay, ch, page, addr, dly);
                        this.schmeArea.funcList.list.Add(rec);
                        if (dly == 0)
                        {
                            this.richTextBoxMessage.AppendText("添加输入均衡器延时Unit=0\n");
                        }
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }

                // IntputPEQ
                for (int ch = 1; ch < 5; ch++)
                {
                    tmpNodes = string.Format("Module[CellName='EQIn.PEQIN{0}']/Algorithm", ch);
                    tmpFind = String.Format("EQIN_PEQIN{0}_ALG0_STAGE0_B2", ch);
                    // FindPEQ takes the Algorithm node path and returns an address plus a second
                    // value in dly, which is passed on as the record's last argument.
                    if (AnalysisADAU.FindPEQ(node, tmpNodes, out addr, out dly))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.IntputPEQ, ch, page, addr, dly);
                        this.schmeArea.funcList.list.Add(rec);
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }

                // IntputBypass
                for (int ch = 1; ch < 5; ch++)
                {
                    // Among the module's parameters, only the one of type 'HexArray' supplies the
                    // bypass address.
                    tmpNodes = string.Format("Module[CellName='EQIn.BypassIn{0}']/Algorithm/ModuleParameter[Type='HexArray']/Address", ch);
                    tmpFind = String.Format("EQIN_BYPASSIN{0}_ALG0_MONOMUXS300SLEW[0-9]+VOL00", ch);
                    if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.IntputBypass, ch, page, addr);
                        this.schmeArea.funcList.list.Add(rec);
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }
            }
            //********************************************************************************

            // 输出预均衡器
            tmpNodes = string.Format("Module[CellName='EQOutPre.Gain']/Algorithm[AlgoName='ALG{0}']/ModuleParameter/Address", 0);
            // The output pre-EQ group is gated on 'EQOutPre.Gain' ALG0 in the same way as the
            // input group. When that cell is absent, none of its gain, delay, PEQ or bypass
            // records are added.
            if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
            {
                for (int ch = 0; ch < 4; ch++)
                {
                    tmpNodes = string.Format("Module[CellName='EQOutPre.Gain']/Algorithm[AlgoName='ALG{0}']/ModuleParameter/Address", ch);
                    tmpFind = string.Format("EQOUTPRE_GAIN_ALG{0}_TARGET", ch);
                    if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.OutPreGain, ch + 1, page, addr);
                        this.schmeArea.funcList.list.Add(rec);
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }

                // OutPreDelay
                for (int ch = 1; ch < 5; ch++)
                {
                    tmpNodes = string.Format("Module[CellName='EQOutPre.Delay{0}']/Algorithm", ch);
                    tmpFind = String.Format("EQOUTPRE_DELAY{0}_DELAYAMT", ch);
                    if (AnalysisADAU.FindDelay(node, tmpNodes, out addr, out dly))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.OutPreDelay, ch, page, addr, dly);
                        this.schmeArea.funcList.list.Add(rec);
                        if (dly == 0)
                        {
                            this.richTextBoxMessage.AppendText("添加输出均衡器延时Unit=0\n");
                        }
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }

                // OutPrePEQ
                for (int ch = 1; ch < 5; ch++)
                {
                    tmpNodes = string.Format("Module[CellName='EQOutPre.PEQ{0}']/Algorithm", ch);
                    tmpFind = String.Format("EQOUTPRE_PEQ{0}_ALG0_STAGE0_B2", ch);
                    if (AnalysisADAU.FindPEQ(node, tmpNodes, out addr, out dly))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.OutPrePEQ, ch, page, addr, dly);
                        this.schmeArea.funcList.list.Add(rec);
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }

                // OutPreBypass
                for (int ch = 1; ch < 5; ch++)
                {
                    tmpNodes = string.Format("Module[CellName='EQOutPre.Bypass{0}']/Algorithm/ModuleParameter[Type='HexArray']/Address", ch);
                    tmpFind = String.Format("EQOUTPRE_BYPASS{0}_ALG0_MONOMUXS300SLEW[0-9]+VOL00", ch);
                    if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                    {
                        if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                        rec = new FuncRecord(FuncName.OutPreBypass, ch, page, addr);
                        this.schmeArea.funcList.list.Add(rec);
                    }
                    else
                    {
                        richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                    }
                }
            }

            //********************************************************************************

            // 输出均衡器
            for (int ch = 0; ch < 4; ch++)
            {
                // The output EQ sections are not gated on a first lookup. Each of the four
                // channels is tried and reported on its own, with gains again stored as channels
                // ch + 1.
                tmpNodes = string.Format("Module[CellName='EQOut.GainOUT']/Algorithm[AlgoName='ALG{0}']/ModuleParameter/Address", ch);
                tmpFind = string.Format("EQOUT_GAINOUT_ALG{0}_TARGET", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.OutputGain, ch + 1, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // EQOutDelay
            for (int ch = 1; ch < 5; ch++)
            {
                tmpNodes = string.Format("Module[CellName='EQOut.DelayOUT{0}']/Algorithm", ch);
                tmpFind = String.Format("EQOUT_DELAYOUT{0}_DELAYAMT", ch);

                if (AnalysisADAU.FindDelay(node, tmpNodes, out addr, out dly))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.OutputDelay, ch, page, addr, dly);
                    this.schmeArea.funcList.list.Add(rec);
                    // As with the other delays, a zero dly still yields a record plus a notice.
                    if (dly == 0)
                    {
                        this.richTextBoxMessage.AppendText("添加输出均衡器延时Unit=0\n");
                    }
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // EQOutPEQ
            for (int ch = 1; ch < 5; ch++)
            {
                tmpNodes = string.Format("Module[CellName='EQOut.PEQOUT{0}']/Algorithm", ch);
                tmpFind = String.Format("EQOUT_PEQOUT{0}_ALG0_STAGE0_B2", ch);
                if (AnalysisADAU.FindPEQ(node, tmpNodes, out addr, out dly))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.OutputPEQ, ch, page, addr, dly);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // Peak PEQ
            for (int ch = 1; ch < 5; ch++)
            {
                // Peak PEQ records for limiter channels 1 to 4 are stored under the
                // FRmsLimiterAPEQ name. The channel appears twice in the cell name, for example
                // 'Limit3.PEQRms3'.
                tmpNodes = string.Format("Module[CellName='Limit{0}.PEQRms{0}']/Algorithm", ch);
                tmpFind = String.Format("Limit{0}_PEQRMS{0}_ALG0_STAGE0_B2", ch);
                if (AnalysisADAU.FindPEQ(node, tmpNodes, out addr, out dly))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.FRmsLimiterAPEQ, ch, page, addr, dly);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // OutputFIR
            for (int ch = 1; ch < 5; ch++)
            {
                // This path stops at ModuleParameter rather than Address, so FindFIR receives the
                // parameter nodes themselves. It returns an address plus a second value in dly for
                // the record.
                tmpNodes = string.Format("Module[CellName='EQOut.FIR{0}']/Algorithm/ModuleParameter", ch);
                tmpFind = String.Format("EQOUT_FIR{0}_ALG0_FIRSIGMA300ALG4FIRCOEFF0", ch);
                if (AnalysisADAU.FindFIR(node, tmpNodes, out addr, out dly))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.OutputFIR, ch, page, addr, dly);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // OutputBypass
            for (int ch = 1; ch < 5; ch++)
            {
                tmpNodes = string.Format("Module[CellName='EQOut.BypassOut{0}']/Algorithm/ModuleParameter[Type='HexArray']/Address", ch);
                tmpFind = String.Format("EQOUT_BYPASSOUT{0}_ALG0_MONOMUXS300SLEW[0-9]+VOL00", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.OutputBypass, ch, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // OutputPhase
            for (int ch = 1; ch <= 4; ch++)
            {
                tmpNodes = String.Format("Module[CellName='EQOut.Phase{0}']/Algorithm/ModuleParameter/Address", ch);
                tmpFind = string.Format("EQOUT_PHASE{0}_GAINALGNS145X[0-9]+GAIN_VALUE", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.OutputPhase, ch, addr, 0);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // ReadBackEQOut
            for (int ch = 1; ch <= 4; ch++)
            {
                tmpNodes = String.Format("Module[CellName='Noise2.ReadBack{0}']/Algorithm/ModuleParameter/Address", ch);
                tmpFind = String.Format("NOISE2_READBACK{0}_READBACKALGNEWSIGMA[0-9]+VALUE", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.ReadBackEQOut, ch, addr, 0);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // PeakCompress
            for (int ch = 1; ch < 5; ch++)
            {
                // The parameter is chosen by a Name that embeds the channel; for ch = 3 it ends in
                // "FullRangeExpGain3hold".
                tmpNodes = string.Format("Module[CellName='Limit{0}.PeakCompressor{0}']/Algorithm/ModuleParameter[Name='MultiChanPeakExtNoPostGainS300_FullRangeExpGain{0}hold']/Address", ch);
                tmpFind = string.Format("LIMIT{0}_PEAKCOMPRESSOR{0}_ALG0_HOLD", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.PeakCompress, ch, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // PeakLimiter
            for (int ch = 1; ch < 5; ch++)
            {
                // Peak limit cells are stored as PeakLimiterPowerR, and the RMS limit cells
                // further down as RmsLimiterPowerR.
                tmpNodes = string.Format("Module[CellName='Limit{0}.PeakLimitR{0}']/Algorithm/ModuleParameter/Address", ch);
                tmpFind = string.Format("LIMIT{0}_PEAKLIMITR{0}_DCINPALG145X[0-9]+VALUE", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.PeakLimiterPowerR, ch, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // RmsCompress0C
            for (int ch = 1; ch < 5; ch++)
            {
                // Both the parameter Name and the header symbol embed the channel; for ch = 1 the
                // parameter is "MultiChanRMSNoPostGainS300FullRangeExpGainAlg1tc".
                tmpNodes = string.Format("Module[CellName='Limit{0}.RmsCompressor{0}']/Algorithm/ModuleParameter[Name='MultiChanRMSNoPostGainS300FullRangeExpGainAlg{0}tc']/Address", ch);
                tmpFind = string.Format("LIMIT{0}_RMSCOMPRESSOR{0}_ALG0_MULTICHANRMSNOPOSTGAINS300FULLRANGEEXPGAINALG{0}_TC", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.RmsCompress0C, ch, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // RmsLimiter
            for (int ch = 1; ch < 5; ch++)
            {
                tmpNodes = string.Format("Module[CellName='Limit{0}.RmsLimitR{0}']/Algorithm/ModuleParameter/Address", ch);
                tmpFind = string.Format("LIMIT{0}_RMSLIMITR{0}_DCINPALG145X[0-9]+VALUE", ch);
                if (AnalysisADAU.FindAddr(node, tmpNodes, out addr))
                {
                    if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                    rec = new FuncRecord(FuncName.RmsLimiterPowerR, ch, page, addr);
                    this.schmeArea.funcList.list.Add(rec);
                }
                else
                {
                    richTextBoxMessage.AppendText("未找到节点:" + tmpNodes + "\n");
                }
            }

            // MixerNxM EQOut.NxM
            tmpNodes = "Module[CellName='EQOut.NxM Linear1']/Algorithm/ModuleParameter";
            tmpFind = String.Format("EQOUT_NXMLINEAR1_ALG0_STAGE0_TARGET_00_00");
            // The mixer is searched under two cell names, and each one found adds its own MixerNxM
            // record on channel 0. When both exist, the list holds two records with the same name
            // and channel.
            if (AnalysisADAU.FindNxM(node, tmpNodes, out addr, out dly))
            {
                if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                rec = new FuncRecord(FuncName.MixerNxM, 0, page, addr, dly);
                this.schmeArea.funcList.list.Add(rec);
            }
            else
            {
                richTextBoxMessage.AppendText("未找到节点:MixerNxM(EQOut)\n");
            }
            // NxM
            tmpNodes = "Module[CellName='NxM Linear1']/Algorithm/ModuleParameter";
            tmpFind = String.Format("NXMLINEAR1_ALG0_STAGE0_TARGET_00_00");
            if (AnalysisADAU.FindNxM(node, tmpNodes, out addr, out dly))
            {
                if (flagEnableADAU1466) page = AnalysisADAU.FindPage(tmpString, tmpFind);
                rec = new FuncRecord(FuncName.MixerNxM, 0, page, addr, dly);
                this.schmeArea.funcList.list.Add(rec);
            }
            else
            {
                richTextBoxMessage.AppendText("未找到节点:MixerNxM(Schematic)\n");
            }
            //********************************************************************************

            // Start find the Parameters
            bool flag_find_reg = false;
            // The register walk scans the IC's children in document order. Nothing is recorded
            // until a Register whose first child's text contains "SOFT_RESET". That register
            // itself is recorded by the generic branch, and the walk ends at the first Module node
            // after it.
            int now_reg_addr, now_reg_len;
            nodeList = node.ChildNodes;
            if (nodeList == null)
            {
                richTextBoxMessage.AppendText("未找到节点 IC的子节点\n");
                return;
            }

            for (int i = 0; i < nodeList.Count; i++)
            {
                setregNode = nodeList[i];
                childList = setregNode.ChildNodes;

                // Nodes without children are skipped, because every branch below reads children by
                // position.
                if (childList == null) continue;
                if (childList.Count == 0) continue;
                if (setregNode.Name == "Register" &&
                    childList[0].InnerText.IndexOf("SOFT_RESET") != -1)
                {
                    flag_find_reg = true;
                }
                // Before the soft-reset register is seen, every node is ignored, including any
                // Module node, so the break below cannot fire early.
                if (!flag_find_reg) continue;
                // Child positions are fixed: [0] is the name, [1] the start, [3] the finish and
                // [4] the data text. A node with fewer children throws here, which ends the
                // handler.
                if (setregNode.Name == "Program" &&
                childList[0].InnerText == "Program Data")
                {
                    start = (int)uint.Parse(childList[1].InnerText);
                    finish = (int)uint.Parse(childList[3].InnerText);
                    this.schmeArea.Program.StrintToArry(start, finish, "Program", childList[4].InnerText);
                    // Memory blocks go into the register table as Register(id, 0) markers. The ids
                    // are 1 for Program, 2 for DM0 (Data or Lower), 3 for DM1 (Data or Lower), 4
                    // for DM0 Upper and 5 for DM1 Upper. Ordinary registers carry their real
                    // address and length instead.
                    Register reg1 = new Register(1, 0);
                    this.schmeArea.regTable.regList.Add(reg1);
                }
                else if (setregNode.Name == "Register" &&
                childList[0].InnerText == "DM0 Data")
                {
                    start = (int)uint.Parse(childList[1].InnerText);
                    finish = (int)uint.Parse(childList[3].InnerText);
                    this.schmeArea.DM0L.StrintToArry(start, finish, "DM0 Data", childList[4].InnerText);
                    // Each data block is compressed right after loading. BtnInvComp_Click can
                    // expand DM0L again, and BtnEnvComp_Click can compress it again.
                    this.schmeArea.DM0L.EnvCompress();
                    Register reg1 = new Register(2, 0);
                    this.schmeArea.regTable.regList.Add(reg1);
                }
                else if (setregNode.Name == "Register" &&
                childList[0].InnerText == "DM1 Data")
                {
                    start = (int)uint.Parse(childList[1].InnerText);
                    finish = (int)uint.Parse(childList[3].InnerText);
                    DMx dm = new DMx();
                    this.schmeArea.DM1L.StrintToArry(start, finish, "DM1 Data", childList[4].InnerText);
                    this.schmeArea.DM1L.EnvCompress();
                    Register reg1 = new Register(3, 0);
                    this.schmeArea.regTable.regList.Add(reg1);
                }
                else if (setregNode.Name == "Register" &&
                childList[0].InnerText == "DM0 Lower")
                {
                    start = (int)uint.Parse(childList[1].InnerText);
                    finish = (int)uint.Parse(childList[3].InnerText);
                    this.schmeArea.DM0L.StrintToArry(start, finish, "DM0 Lower", childList[4].InnerText);
                    this.schmeArea.DM0L.EnvCompress();
                    Register reg1 = new Register(2, 0);
                    this.schmeArea.regTable.regList.Add(reg1);
                }
                else if (setregNode.Name == "Register" &&
                childList[0].InnerText == "DM1 Lower")
                {
                    start = (int)uint.Parse(childList[1].InnerText);
                    finish = (int)uint.Parse(childList[3].InnerText);
                    this.schmeArea.DM1L.StrintToArry(start, finish, "DM1 Lower", childList[4].InnerText);
                    this.schmeArea.DM1L.EnvCompress();
                    Register reg1 = new Register(3, 0);
                    this.schmeArea.regTable.regList.Add(reg1);
                }
                else if (setregNode.Name == "Register" &&
                childList[0].InnerText == "DM0 Upper")
                {
                    start = (int)uint.Parse(childList[1].InnerText);
                    finish = (int)uint.Parse(childList[3].InnerText);
                    this.schmeArea.DM0H.StrintToArry(start, finish, "DM0 Upper", childList[4].InnerText);
                    this.schmeArea.DM0H.EnvCompress();
                    Register reg1 = new Register(4, 0);
                    this.schmeArea.regTable.regList.Add(reg1);
                }
                else if (setregNode.Name == "Register" &&
                childList[0].InnerText == "DM1 Upper")
                {
                    start = (int)uint.Parse(childList[1].InnerText);
                    finish = (int)uint.Parse(childList[3].InnerText);
                    this.schmeArea.DM1H.StrintToArry(start, finish, "DM1 Upper", childList[4].InnerText);
                    this.schmeArea.DM1H.EnvCompress();
                    Register reg1 = new Register(5, 0);
                    this.schmeArea.regTable.regList.Add(reg1);
                }
                else if (setregNode.Name == "Register")
                {
                    // For an ordinary register, the address is parsed as decimal from child [1].
                    // The length comes from two hex pairs of the value text, at positions 2-3 and
                    // 8-9. For example, "0x00, 0x04" gives "00" + "04" = "0004", a length of 4;
                    // value text shorter than ten characters makes Substring throw.
                    string strValue = childList[4].InnerText;
                    now_reg_addr = ushort.Parse(childList[1].InnerText);
                    now_reg_len = ushort.Parse
                        (
                        strValue.Substring(2, 2) +
                        strValue.Substring(8, 2), System.Globalization.NumberStyles.HexNumber
                        );

                    Register reg2 = new Register((ushort)now_reg_addr, (ushort)now_reg_len);
                    this.schmeArea.regTable.regList.Add(reg2);
                }

                // The first Module node after the soft-reset register ends the walk, after this
                // iteration has already been handled.
                if (setregNode.Name == "Module")
                {
                    break;
                }
            }
            //********************************************************************************
            schmeArea.SetIdent();
            // Set after SetIdent and after every register entry has been added, before the scheme
            // is serialized at the end of the handler.
            this.schmeArea.regTable.Addr = 0xf000;

            //********************************************************************************
            this.paraArea = new DsppParaArea();
            // The parameter area receives the scheme's funcList before InitFromAddrList and
            // InitFromDM0 run, and InitFromDM0 reads the block data loaded into the scheme during
            // the walk above.
            this.paraArea.SetIdent();
            this.paraArea.funcList = this.schmeArea.funcList;
            this.paraArea.InitFromAddrList();
            this.paraArea.InitFromDM0(this.schmeArea);
            //********************************************************************************

            this.schmeArea.EnComp = 1;

            // 根据类型做一些修改
            if (!string.IsNullOrEmpty(tmpStr))
            {
                // With part number "ADAU1466", a name2 containing "ADAU1452" gets that text
                // swapped in. The parameter name2 is built from the scheme's already updated
                // name2, so both end up identical.
                this.schmeArea.name2 = this.schmeArea.name2.Replace("ADAU1452", tmpStr);
                this.paraArea.name2 = this.schmeArea.name2.Replace("ADAU1452", tmpStr);
            }

            if (this.strFileName != null)
            {
                // Copies a model number from the file name into name3. For example, "DSP-PRO8
                // demo.xml" matches "DSP-PRO8 ", which replaces "DSP-PRO " in both areas' name3.
                string regex = @"DSP-PRO\d+ ";
                var mh = System.Text.RegularExpressions.Regex.Match(this.strFileName, regex);
                if (mh.Success)
                {
                    this.schmeArea.name3 = this.schmeArea.name3.Replace("DSP-PRO ", mh.Value);
                    this.paraArea.name3 = this.paraArea.name3.Replace("DSP-PRO ", mh.Value);
                }
            }

            // A nonzero CountIntMid rewrites "4IN" in the scheme names, for example to "6IN" when
            // it is 6. Each parameter name is then taken from the corresponding scheme name that
            // was just rewritten.
            if (this.paraArea.modePara.CountIntMid != 0)
            {
                string countSource = this.paraArea.modePara.CountIntMid.ToString() + "IN";
                this.schmeArea.name2 = this.schmeArea.name2.Replace("4IN", countSource);
                this.schmeArea.name3 = this.schmeArea.name3.Replace("4IN", countSource);
                this.paraArea.name2 = this.schmeArea.name2.Replace("4IN", countSource);
                this.paraArea.name3 = this.schmeArea.name3.Replace("4IN", countSource);
            }
            #endregion

            // The scheme must be serialized first so that crcData is current when it is copied
            // into crcSche. Serializing the parameter area first would embed the checksum value
            // held before this serialization.
            this.schmeArea.UpDataToArry();
            this.paraArea.crcSche = this.schmeArea.crcData;
            this.paraArea.UpDataToArry();

            this.DisplaySchmeArea();
            this.DisplayParaArea();

            // The count includes the memory block markers as well as the ordinary registers.
            this.richTextBoxMessage.AppendText("Register:" + schmeArea.regTable.regList.Count.ToString());
            this.richTextBoxMessage.AppendText("\n");
            this.richTextBoxMessage.AppendText("文件分析已完成");
            this.richTextBoxMessage.AppendText("\n");
            this.richTextBoxMessage.ScrollToCaret();

        }
        #endregion

        #region ***************************************************************************
        /// <summary>
        /// Writes both areas through ImExportBinary, which uses and updates the remembered scheme
        /// path. Only the scheme is reserialized here. The parameter bytes are taken as last
        /// serialized by analysis, a preset import or a name edit, and both text dumps are
        /// converted to CRLF line endings.
        /// </summary>
        public void BtnExportSchmeAndPara_Click(object sender, EventArgs e)
        {
            if (this.schmeArea == null) return;
            if (this.paraArea == null) return;

            this.schmeArea.UpDataToArry();
            string tstr1 = this.schmeArea.ToString().Replace("\n", "\r\n");
            string tstr2 = this.paraArea.ToString().Replace("\n", "\r\n");

            ImExportBinary io = new ImExportBinary();
            io.path = PublicVar.Path_Schme_;
            io.ExportSchmeAndPara(this.schmeArea.arry, this.paraArea.arry, tstr1, tstr2);
            PublicVar.Path_Schme_ = io.path;

            this.richTextBoxMessage.AppendText(io.message);
            return;
        }

        /// <summary>
        /// Exports the parameter area alone, reserializing it first. The designer keeps this button
        /// hidden, so this handler is not reachable from the form as built.
        /// </summary>
        private void BtnExportPara_Click(object sender, EventArgs e)
        {
            if (this.paraArea == null) return;
            this.paraArea.UpDataToArry();
            ImExportBinary io = new ImExportBinary();

            io.tag = this.paraArea.arry;
            io.txt = this.paraArea.ToString().Replace("\n", "\r\n");
            io.path = PublicVar.Path_Schme_;
            io.ExportPara();
            this.richTextBoxMessage.AppendText(io.message);
        }

        /// <summary>
        /// Imports a saved scheme file into a new area and decodes it with ArryToData, which
        /// returns null on success. The current scheme is replaced only after that succeeds. The
        /// parameter area is not touched, so it may still refer to a different scheme.
        /// </summary>
        private void BtnSeeSchme_Click(object sender, EventArgs e)
        {
            ImExportBinary io = new ImExportBinary();
            io.path = PublicVar.Path_Schme_;

            var result = io.ImportSchme();
            this.richTextBoxMessage.AppendText(io.message);

            if (result != SOLLATIA.ImExResult.SUCCEED) return;

            PublicVar.Path_Schme_ = io.path;
            DsppSchmeArea area = new DsppSchmeArea();
            // Exactly DsppSchmeArea.Size bytes are taken from the imported buffer into the new
            // area's array.
            Array.Copy((byte[])io.tag, area.arry, DsppSchmeArea.Size);

            string message = area.ArryToData();
            if (message != null)
            {
                this.richTextBoxMessage.AppendText(message);
                return;
            }

            this.schmeArea = area;
            this.DisplaySchmeArea();
            return;
        }
        /// <summary>
        /// Imports a preset file as the parameter area and makes sure a scheme with a matching
        /// checksum is loaded. Only ERR_NULL and ERR_IO abort; any other result, including a
        /// non-success one, proceeds to decoding.
        /// </summary>
        private void BtnSeePara_Click(object sender, EventArgs ev)
        {
            ImExportBinary io = new ImExportBinary();
            io.path = PublicVar.Path_Schme_;

            var result = io.ImportPara();
            this.richTextBoxMessage.AppendText(io.message);

            if (result == SOLLATIA.ImExResult.ERR_NULL) return;
            if (result == SOLLATIA.ImExResult.ERR_IO) return;

            // The checksum of the scheme this preset was made for is read from the preset bytes at
            // the shcrc field offset.
            ushort crc1 = BitConverter.ToUInt16((byte[])io.tag, (int)DsppParaTable.shcrc.addres);

            // A missing scheme, or one whose crcData differs, is replaced by a stored scheme found
            // through its checksum. If none is found, the import stops before the parameter area
            // changes.
            if (this.schmeArea == null
                || this.schmeArea.crcData != crc1)
            {
                byte[] bs = PresetOpearDspp.FindSchme(crc1, null);
                if (bs == null)
                {
                    this.richTextBoxMessage.AppendText(String.Format("未找到匹配的方案({0:X4})，导入取消\n", crc1));
                    return;
                }
                if (this.schmeArea == null) this.schmeArea = new DsppSchmeArea();
                Array.Copy(bs, this.schmeArea.arry, DsppSchmeArea.Size);
                // The decode result of the fetched scheme is not checked, and DisplaySchmeArea is
                // not called, so the scheme tab keeps showing its earlier text.
                this.schmeArea.ArryToData();
            }


            var area = new DsppParaArea();
            Buffer.BlockCopy((byte[])io.tag, 0, area.arry, 0, DsppParaArea.Size);
            // The function list must be attached, and InitFromAddrList run, before ArryToData
            // decodes the bytes.
            area.funcList = this.schmeArea.funcList;
            area.InitFromAddrList();

            string message = area.ArryToData();

            // The new area is installed and shown even when ArryToData returned a message. The
            // message is only appended afterwards.
            this.paraArea = area;
            this.DisplayParaArea();
            if (message != null)
            {
                this.richTextBoxMessage.AppendText(message);
            }
            return;
        }
        #endregion ***************************************************************************

        private void btnLog_Click(object sender, EventArgs e)
        {
        }
        #region ***************************************************************************
        /// <summary>
        /// Shows the scheme's ToString dump and its four names. With no scheme, the controls keep
        /// their current contents.
        /// </summary>
        private void DisplaySchmeArea()
        {
            if (this.schmeArea != null)
            {
                rtbSch.Text = this.schmeArea.ToString();
                rtbSch.Select(0, 0);//将插入光标移到开始
                rtbSch.ScrollToCaret();

                tbSchVer.Text = schmeArea.name0;
                tbSchName1.Text = schmeArea.name1;
                tbSchName2.Text = schmeArea.name2;
                tbSchName3.Text = schmeArea.name3;
            }
            return;
        }
        /// <summary>
        /// Same as DisplaySchmeArea but for the parameter area and its tab. Nothing happens while
        /// paraArea is null.
        /// </summary>
        private void DisplayParaArea()
        {
            if (this.paraArea != null)
            {
                rtbPara.Text = paraArea.ToString();
                rtbPara.Select(0, 0);//将插入光标移到开始
                rtbPara.ScrollToCaret();

                tbParaVer.Text = paraArea.name0;
                tbParaName1.Text = paraArea.name1;
                tbParaName2.Text = paraArea.name2;
                tbParaName3.Text = paraArea.name3;
            }
            return;
        }

        /// <summary>
        /// When focus leaves the version box, the text is cut to the field's length limit and
        /// written back to the box. An unchanged value stops here. Otherwise the scheme is
        /// reserialized and redisplayed, and the new checksum is pushed into the parameter area,
        /// which is reserialized too.
        /// </summary>
        private void TB_sch_Ver_Leave(object sender, EventArgs e)
        {
            if (this.schmeArea == null) return;
            TextBox box = (TextBox)sender;

            // This takes the smaller of the text length and the field length. For example, with a
            // limit of 8, "V1.2.3-beta" (11 characters) is cut to "V1.2.3-b", while shorter text
            // is kept whole.
            int le = box.Text.Length < DsppSchmeTable.name0.length ? box.Text.Length : DsppSchmeTable.name0.length;
            string ss = box.Text.Substring(0, le);

            this.tbSchVer.Text = ss;
            if (String.Equals(ss, this.schmeArea.name0)) return;
            this.schmeArea.name0 = ss;
            this.schmeArea.UpDataToArry();
            this.rtbSch.Text = this.schmeArea.ToString();

            if (this.paraArea == null) return;
            // A name change can change crcData, so the parameter area's copy is refreshed, and its
            // bytes are rebuilt to stay matched to the scheme.
            this.paraArea.crcSche = this.schmeArea.crcData;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }
        /// <summary>
        /// Same steps as TB_sch_Ver_Leave for name1, with name1's length limit.
        /// </summary>
        private void TB_sch_Name1_Leave(object sender, EventArgs e)
        {
            if (this.schmeArea == null) return;
            TextBox box = (TextBox)sender;

            int le = box.Text.Length < DsppSchmeTable.name1.length ? box.Text.Length : DsppSchmeTable.name1.length;
            string ss = box.Text.Substring(0, le);

            this.tbSchName1.Text = ss;
            if (String.Equals(ss, this.schmeArea.name1)) return;
            this.schmeArea.name1 = ss;
            this.schmeArea.UpDataToArry();
            this.rtbSch.Text = this.schmeArea.ToString();

            if (this.paraArea == null) return;
            this.paraArea.crcSche = this.schmeArea.crcData;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }
        /// <summary>
        /// Same steps as TB_sch_Ver_Leave for name2, with name2's length limit.
        /// </summary>
        private void TB_sch_Name2_Leave(object sender, EventArgs e)
        {
            if (this.schmeArea == null) return;
            TextBox box = (TextBox)sender;

            int le = box.Text.Length < DsppSchmeTable.name2.length ? box.Text.Length : DsppSchmeTable.name2.length;
            string ss = box.Text.Substring(0, le);

            this.tbSchName2.Text = ss;
            if (String.Equals(ss, this.schmeArea.name2)) return;
            this.schmeArea.name2 = ss;
            this.schmeArea.UpDataToArry();
            this.rtbSch.Text = this.schmeArea.ToString();

            if (this.paraArea == null) return;
            this.paraArea.crcSche = this.schmeArea.crcData;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }
        /// <summary>
        /// Same steps as TB_sch_Ver_Leave for name3, with name3's length limit.
        /// </summary>
        private void TB_sch_Name3_Leave(object sender, EventArgs e)
        {
            if (this.schmeArea == null) return;
            TextBox box = (TextBox)sender;

            int le = box.Text.Length < DsppSchmeTable.name3.length ? box.Text.Length : DsppSchmeTable.name3.length;
            string ss = box.Text.Substring(0, le);

            this.tbSchName3.Text = ss;
            if (String.Equals(ss, this.schmeArea.name3)) return;
            this.schmeArea.name3 = ss;
            this.schmeArea.UpDataToArry();
            this.rtbSch.Text = this.schmeArea.ToString();

            if (this.paraArea == null) return;
            this.paraArea.crcSche = this.schmeArea.crcData;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }

        /// <summary>
        /// Parameter names are cut using the scheme table's field lengths. Only the parameter area
        /// is reserialized, and no checksum changes hands.
        /// </summary>
        private void TB_para_Ver_Leave(object sender, EventArgs e)
        {
            if (this.paraArea == null) return;
            TextBox box = (TextBox)sender;

            int le = box.Text.Length < DsppSchmeTable.name0.length ? box.Text.Length : DsppSchmeTable.name0.length;
            string ss = box.Text.Substring(0, le);

            this.tbParaVer.Text = ss;
            if (String.Equals(ss, this.paraArea.name0)) return;
            this.paraArea.name0 = ss;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }
        /// <summary>
        /// Same steps as TB_para_Ver_Leave for the parameter area's name1.
        /// </summary>
        private void TB_para_Name1_Leave(object sender, EventArgs e)
        {
            if (this.paraArea == null) return;
            TextBox box = (TextBox)sender;

            int le = box.Text.Length < DsppSchmeTable.name1.length ? box.Text.Length : DsppSchmeTable.name1.length;
            string ss = box.Text.Substring(0, le);

            this.tbParaName1.Text = ss;
            if (String.Equals(ss, this.paraArea.name1)) return;
            this.paraArea.name1 = ss;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }
        /// <summary>
        /// Same steps as TB_para_Ver_Leave for the parameter area's name2.
        /// </summary>
        private void TB_para_Name2_Leave(object sender, EventArgs e)
        {
            if (this.paraArea == null) return;
            TextBox box = (TextBox)sender;

            int le = box.Text.Length < DsppSchmeTable.name2.length ? box.Text.Length : DsppSchmeTable.name2.length;
            string ss = box.Text.Substring(0, le);

            this.tbParaName2.Text = ss;
            if (String.Equals(ss, this.paraArea.name2)) return;
            this.paraArea.name2 = ss;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }
        /// <summary>
        /// Same steps as TB_para_Ver_Leave for the parameter area's name3.
        /// </summary>
        private void TB_para_Name3_Leave(object sender, EventArgs e)
        {
            if (this.paraArea == null) return;
            TextBox box = (TextBox)sender;

            int le = box.Text.Length < DsppSchmeTable.name3.length ? box.Text.Length : DsppSchmeTable.name3.length;
            string ss = box.Text.Substring(0, le);

            this.tbParaName3.Text = ss;
            if (String.Equals(ss, this.paraArea.name3)) return;
            this.paraArea.name3 = ss;
            this.paraArea.UpDataToArry();
            this.rtbPara.Text = this.paraArea.ToString();
            return;
        }
        #endregion

        private void FormPresetDspp_Load(object sender, EventArgs e)
        {
            this.Icon = PublicVar.Icon_Big;
        }
        #region 拖放文件 ***********************************************************
        /// <summary>
        /// Handles only the first dropped file and dispatches on substrings checked in this order:
        /// ".xml", ".schme", ".preset". A name such as "a.xml.preset" is therefore treated as XML.
        /// Any exception is shown in a message box.
        /// </summary>
        private void FormPresetDspp_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                string filefullname = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                // Splits at the last backslash. With no backslash, p is -1, the directory becomes
                // empty and the whole text is the file name.
                int p = filefullname.LastIndexOf(@"\");
                string filedir = filefullname.Substring(0, p + 1);
                string filename = filefullname.Substring(p + 1);

                if (filename.Contains(".xml"))
                {
                    this.strFileName = filename;
                    // Unlike BtnSelect_Click, this path does not update the remembered XML
                    // directory.
                    this.ramFileName = filename.Replace(".xml", "_IC_1_PARAM.h");
                    this.strFilePath = filedir;
                    this.textBoxFileXml.Text = filefullname;
                    // Runs the same analysis as the button, with null sender and arguments, which
                    // that handler does not use.
                    this.BtnAnalysis_Click(null, null);
                    return;
                }
                if (filename.Contains(".schme"))
                {
                    ImExportBinary io = new ImExportBinary();

                    // Uses the ImportSchme overload that takes an explicit directory and name. The
                    // rest mirrors BtnSeeSchme_Click.
                    var result = io.ImportSchme(filedir, filename);
                    this.richTextBoxMessage.AppendText(io.message);

                    if (result != SOLLATIA.ImExResult.SUCCEED) return;

                    PublicVar.Path_Schme_ = io.path;
                    DsppSchmeArea area = new DsppSchmeArea();
                    Array.Copy((byte[])io.tag, area.arry, DsppSchmeArea.Size);

                    string message = area.ArryToData();
                    if (message != null)
                    {
                        this.richTextBoxMessage.AppendText(message);
                        return;
                    }

                    this.schmeArea = area;
                    this.DisplaySchmeArea();
                    return;
                }
                if (filename.Contains(".preset"))
                {
                    // This is the only place the second path box is filled. It shows the dropped
                    // preset's full path.
                    this.textBox1.Text = filefullname;

                    ImExportBinary io = new ImExportBinary();
                    var result = io.ImportPara(filedir, filename);
                    this.richTextBoxMessage.AppendText(io.message);

                    if (result == SOLLATIA.ImExResult.ERR_NULL) return;
                    if (result == SOLLATIA.ImExResult.ERR_IO) return;

                    // From here the steps mirror BtnSeePara_Click: read the checksum, fetch a
                    // matching scheme if needed, then decode and install the parameter area.
                    ushort crc1 = BitConverter.ToUInt16((byte[])io.tag, (int)DsppParaTable.shcrc.addres);

                    if (this.schmeArea == null
                        || this.schmeArea.crcData != crc1)
                    {
                        byte[] bs = PresetOpearDspp.FindSchme(crc1, null);
                        if (bs == null)
                        {
                            this.richTextBoxMessage.AppendText(String.Format("未找到匹配的方案({0:X4})，导入取消\n", crc1));
                            return;
                        }
                        if (this.schmeArea == null) this.schmeArea = new DsppSchmeArea();
                        Array.Copy(bs, this.schmeArea.arry, DsppSchmeArea.Size);
                        this.schmeArea.ArryToData();
                    }


                    var area = new DsppParaArea();
                    Buffer.BlockCopy((byte[])io.tag, 0, area.arry, 0, DsppParaArea.Size);
                    area.funcList = this.schmeArea.funcList;
                    area.InitFromAddrList();

                    string message = area.ArryToData();

                    this.paraArea = area;
                    this.DisplayParaArea();
                    if (message != null)
                    {
                        this.richTextBoxMessage.AppendText(message);
                    }
                    return;
                }
                return;
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(ex.Message);
            }
        }

        /// <summary>
        /// Offers a drop effect only for file drops. Combined with AllowDrop on the form, this is
        /// what lets DragDrop fire.
        /// </summary>
        private void FormPresetDspp_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.All;
            else
                e.Effect = DragDropEffects.None;
        }
        #endregion
    }
}
