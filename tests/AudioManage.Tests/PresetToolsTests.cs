using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SOLLATIA;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.SQLite.Dspp;
using Xunit;
using Xunit.Abstractions;

namespace AudioManage.Tests
{
    public class PresetToolsTests : IDisposable
    {
        private readonly ITestOutputHelper output;
        private readonly string dir;

        public PresetToolsTests(ITestOutputHelper output)
        {
            this.output = output;
            dir = Path.Combine(Path.GetTempPath(), "i6-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static readonly string DataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data") + Path.DirectorySeparatorChar;

        private static FieldInfo FieldOf(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }
        private static object Field(object o, string name) => FieldOf(o.GetType(), name).GetValue(o);
        private static void SetField(object o, string name, object value) => FieldOf(o.GetType(), name).SetValue(o, value);
        private static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        private static string Text(object form, string box) => ((Control)Field(form, box)).Text;

        /// <summary>
        /// A fresh copy of the shipped store, opened by both stores' Check as Program.Main does.
        /// </summary>
        private void OpenStore()
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.db"), dir + "AudioManage.db");
            Assert.Null(WindowsFormsDSP.SQLite.PresetFiles.Check(dir, "AudioManage.db"));
            Assert.Null(WindowsFormsDSP.PresetFiles.Check(dir, "AudioManage.db"));
        }

        private FormPresetDspp AnalyseDspp()
        {
            FormPresetDspp form = new FormPresetDspp();
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-PRO 2IN-4OUT.xml");
            SetField(form, "ramFileName", "DSP-PRO 2IN-4OUT_IC_1_PARAM.h");
            Call(form, "BtnAnalysis_Click", null, EventArgs.Empty);
            output.WriteLine(Text(form, "richTextBoxMessage"));
            return form;
        }

        [Fact]
        public void DsppDesignExportGivesSchemeAndPresetThatTheStoreFinds()
        {
            FormPresetDspp form = AnalyseDspp();
            DsppSchmeArea schme = (DsppSchmeArea)Field(form, "schmeArea");
            DsppParaArea para = (DsppParaArea)Field(form, "paraArea");
            Assert.Equal(2, para.modePara.CountIntMid);
            Assert.Equal(4, para.modePara.CountOutPut);
            Assert.Equal("DSP-PRO 2IN-4OUTM", schme.name3);
            Assert.Equal(schme.crcData, para.crcSche);

            // What BtnExportSchmeAndPara writes for the base name chosen in its dialog.
            File.WriteAllBytes(dir + "DSP-PRO 2IN-4OUT.schme", schme.arry);
            File.WriteAllBytes(dir + "DSP-PRO 2IN-4OUT.preset", para.arry);
            ImExportBinary io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportSchme(dir, "DSP-PRO 2IN-4OUT.schme"));
            io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportPara(dir, "DSP-PRO 2IN-4OUT.preset"));

            OpenStore();
            FormSQLiteDspp sqlite = new FormSQLiteDspp();
            Call(sqlite, "AddOneFile", dir, "DSP-PRO 2IN-4OUT.schme");
            Assert.Equal("文件导入成功! DSP-PRO 2IN-4OUT.schme", Text(sqlite, "textBoxLog"));
            Call(sqlite, "AddOneFile", dir, "DSP-PRO 2IN-4OUT.preset");
            Assert.Equal("文件导入成功! DSP-PRO 2IN-4OUT.preset", Text(sqlite, "textBoxLog"));

            Assert.Equal(schme.arry, PresetOpearDspp.FindSchme(schme.crcData, null));
            byte[] sche = null, pre = null;
            PresetOpearDspp.FindSchme(null, ref sche, ref pre);
            Assert.Equal(schme.arry, sche);
            Assert.Equal(para.arry, pre);
        }

        [Fact]
        public void DspdDesignExportGivesAPresetThatImportsBack()
        {
            FormPresetDspd form = new FormPresetDspd();
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-D DM3004PFC4 2IN-3OUT.xml");
            ((ComboBox)Field(form, "cbDSP")).Text = "DSP-D";
            ((ComboBox)Field(form, "cbDevice")).Text = "DigiMod3004PFC4";
            form.BtnAnalysis_Click(null, EventArgs.Empty);
            output.WriteLine(Text(form, "richTextBoxMessage"));
            DspdParaArea area = (DspdParaArea)Field(form, "storageArea");
            Assert.Equal("DSP-D DM3004PFC4 2IN-3OUTM", area.name3);
            Assert.Equal(2, area.modePara.CountIntMid);
            Assert.Equal(3, area.modePara.CountOutPut);

            // What BtnExport writes through ExportPreset.
            File.WriteAllBytes(dir + "a.preset", area.arry);
            ImExportBinary io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportPreset(dir, "a.preset"));
            DspdParaArea back = new DspdParaArea();
            Buffer.BlockCopy((byte[])io.tag, 0, back.arry, 0, DspdParaArea.Size);
            Assert.Null(back.ArryToData());
            Assert.Equal(area.ToString(), back.ToString());
        }

        [Fact]
        public void DspxDesignExportGivesSchemeAndPreset()
        {
            FormPresetDspx form = new FormPresetDspx();
            SetField(form, "strFilePath", DataDir);
            SetField(form, "strFileName", "DSP-X 4IN-4OUT.xml");
            Call(form, "BtnAnalysis_Click", null, EventArgs.Empty);
            output.WriteLine(Text(form, "richTextBoxMessage"));
            DspxSchmeArea schme = (DspxSchmeArea)Field(form, "schmeArea");
            DspxParaArea para = (DspxParaArea)Field(form, "paraArea");
            Assert.Equal(4, para.modePara.CountOutPut);
            Assert.Equal(schme.dacrc, para.shcrc);

            File.WriteAllBytes(dir + "ADSP21489.schme", schme.arry);
            File.WriteAllBytes(dir + "ADSP21489.preset", para.arry);
            ImExportBinary io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportSchme(dir, "ADSP21489.schme"));
            io = new ImExportBinary();
            Assert.Equal(ImExResult.Successful, io.ImportPara(dir, "ADSP21489.preset"));
            DspxSchmeArea back = new DspxSchmeArea();
            Array.Copy(File.ReadAllBytes(dir + "ADSP21489.schme"), back.arry, DspxSchmeArea.Size);
            Assert.Null(back.ArryToData());
            Assert.Equal(schme.funcList.ToString(), back.funcList.ToString());
        }
    }
}
