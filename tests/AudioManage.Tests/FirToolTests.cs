using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsDSP;
using WindowsFormsDSP.UserMessage;
using Xunit;

namespace AudioManage.Tests
{
    /// <summary>
    /// Tools > FIR (FormFirTool): the bands are edited as a user edits them, the taps are read
    /// from the window's own SHOW_FIR_HN message, and the expectations come from the bands'
    /// definitions, not from the design code.
    /// </summary>
    public class FirToolTests : IDisposable
    {
        private readonly string dir;

        public FirToolTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "i6b-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The tool's window as Tools > FIR shows it, with its taps as it sends them.
        /// </summary>
        private sealed class Tool
        {
            public readonly FormFirTool Form = new FormFirTool();
            private readonly List<TwoValueMessage<int, double[]>> sent = new List<TwoValueMessage<int, double[]>>();

            public Tool()
            {
                Form.MessageEvent = (p, cmd, msg) =>
                {
                    lock (sent)
                    {
                        sent.Add((TwoValueMessage<int, double[]>)msg);
                    }
                    return 0;
                };
                Form.Show();
            }

            /// <summary>
            /// The taps once the design thread has gone quiet with this many taps at this rate.
            /// </summary>
            public double[] Taps(int count, int rate)
            {
                int seen = -1;
                DateTime quiet = DateTime.Now;
                Assert.True(PeqSetup.Pump(() =>
                {
                    lock (sent)
                    {
                        if (sent.Count != seen)
                        {
                            seen = sent.Count;
                            quiet = DateTime.Now;
                        }
                        return seen > 0 && sent.Last().value2.Length == count && sent.Last().value1 == rate
                            && (DateTime.Now - quiet).TotalMilliseconds > 700;
                    }
                }), "the design did not end");
                lock (sent)
                {
                    return (double[])sent.Last().value2.Clone();
                }
            }

            public void Enter(string box, string text)
            {
                TextBox tb = PeqSetup.Ctl<TextBox>(Form, box);
                tb.Text = text;
                PeqSetup.Call(Form, box + "_KeyDown", tb, new KeyEventArgs(Keys.Return));
            }

            /// <summary>
            /// Clicks a band's button, then the enable button when its state is to change.
            /// </summary>
            public void Select(int band, bool enable)
            {
                PeqSetup.Call(Form, "ButtonFilter_Click", band);
                if (((List<FilterBase>)PeqSetup.Field(Form, "Filters"))[band].enable != (enable ? 1 : 0))
                {
                    PeqSetup.Ctl<Button>(Form, "btn_enable").PerformClick();
                }
            }
        }

        /// <summary>
        /// |H(f)| in dB of taps h at rate fs, summed here from the taps.
        /// </summary>
        private static double Db(double[] h, double f, int fs)
        {
            double re = 0, im = 0;
            for (int n = 0; n < h.Length; n++)
            {
                re += h[n] * Math.Cos(2 * Math.PI * f / fs * n);
                im -= h[n] * Math.Sin(2 * Math.PI * f / fs * n);
            }
            return 10 * Math.Log10(re * re + im * im);
        }

        /// <summary>
        /// 256 taps at 96 kHz; of the four raised-cosine low shelves (2 kHz, 2 octaves wide) one
        /// is left, at -12 dB: full cut below 1 kHz, none above 4 kHz. Its FIR is linear-phase
        /// (symmetric about tap 127), its taps sum to the DC gain 10^(-12/20), and the drawn
        /// response shows it. An IIR peaking band added at 10 kHz, +6 dB, puts its peak there. The
        /// export writes the taps as the FIR import reads them back.
        /// </summary>
        [Fact]
        public void DesignFromBandsGivesTheirResponseAndExports()
        {
            PeqSetup.RunUi(() =>
            {
                Tool tool = new Tool();
                tool.Enter("tbNum", "256");
                tool.Enter("tbSample", "96000");
                for (int band = 1; band < 4; band++)
                {
                    tool.Select(band, false);
                }
                tool.Select(0, true);
                PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(tool.Form, "panelGain"), "-12");
                double[] h = tool.Taps(256, 96000);

                for (int k = 0; k < 127; k++)
                {
                    Assert.Equal(h[127 - k], h[127 + k], 12);
                }
                Assert.Equal(Math.Pow(10, -12 / 20.0), h.Sum(), 9);
                Assert.Equal(-12, Db(h, 200, 96000), 1);
                Assert.Equal(0, Db(h, 20000, 96000), 1);
                // The combined response drawn last on the magnitude plot, from 10 Hz up.
                List<WaveFltr> waves = ((SumWave)PeqSetup.Field(tool.Form, "sumWaveMage")).WaveFt;
                Assert.Equal(-12, waves[4].gain_[0], 1);

                PeqSetup.Ctl<Button>(tool.Form, "btnAddIIR").PerformClick();
                // The fifth band's button is as wide as the first four, as the panel has room.
                Assert.All(PeqSetup.Ctl<SyveTro.PanelFilter>(tool.Form, "panelFilter").Controls.Cast<Control>(), b => Assert.Equal(45, b.Width));
                tool.Select(4, true);
                PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(tool.Form, "panelFa"), "10000");
                PeqSetup.Type(PeqSetup.Ctl<SyveTro.PanelBtnUion>(tool.Form, "panelGain"), "6");
                Filter peak = (Filter)((List<FilterBase>)PeqSetup.Field(tool.Form, "Filters"))[4];
                Assert.Equal(new float[] { 0, 10000, 6 }, new float[] { peak.code, peak.f0, peak.gain });
                h = tool.Taps(256, 96000);
                Assert.Equal(6, Db(h, 10000, 96000), 0);
                Assert.Equal(-12, Db(h, 200, 96000), 1);

                // Exported and imported where the decimal separator is a comma.
                System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                using (new Modals(dir + "design.csv"))
                {
                    PeqSetup.Ctl<Button>(tool.Form, "btnFirExport").PerformClick();
                }
                Assert.StartsWith("Taps:256 - Sample Rate:96KHz", File.ReadAllText(dir + "design.csv"));
                ImExportBinary io = new ImExportBinary { path = dir + "design.csv" };
                int count = 384, rate = 48000;
                Assert.Equal(SOLLATIA.ImExResult.Successful, io.ImportFIR(ref count, ref rate));
                Thread.CurrentThread.CurrentCulture = culture;
                Assert.Equal(new[] { 256, 96000 }, new[] { count, rate });
                double[] back = (double[])io.tag;
                for (int i = 0; i < h.Length; i++)
                {
                    Assert.InRange(back[i] - h[i], -1e-15, 1e-15);
                }
                tool.Form.Close();
            });
        }

        /// <summary>
        /// The tool's 64-tap export is taken by an output's FIR settings (FormFirSet: import, then
        /// Apply) on an offline DSP-PRO: the output's FIR holds the taps at 24 fraction bits. The
        /// 384-tap export is refused with the tap count, and a cancelled import changes nothing.
        /// </summary>
        [Fact]
        public void ExportedTapsLoadIntoAnOutputFir()
        {
            PeqSetup.RunUi(() =>
            {
                Tool tool = new Tool();
                tool.Taps(384, 48000);
                using (new Modals(dir + "fir384.csv"))
                {
                    PeqSetup.Ctl<Button>(tool.Form, "btnFirExport").PerformClick();
                }
                tool.Enter("tbNum", "64");
                double[] taps = tool.Taps(64, 48000);
                using (new Modals(dir + "fir64.csv"))
                {
                    PeqSetup.Ctl<Button>(tool.Form, "btnFirExport").PerformClick();
                }
                tool.Form.Close();

                FormDSP form = PresetToolsTests.OpenOffline(dir, out MainForm main, out ProductDspp prod);
                FormPEQOutPut page = PeqSetup.Jump<FormPEQOutPut>(form, ButtonFuncCode.OutPut, 2);
                OutPutPara para = prod.paraArea.modePara.OutPutPart[1];
                Assert.Equal(64, para.fir.Count);
                double[] before = (double[])para.fir.HnDsp.Clone();
                PeqSetup.Call(page, "ButtonFilter_Click", para.CountFt + 2);
                PeqSetup.Click(PeqSetup.Ctl<Button>(page, "btnFIRImpt"));
                FormFirSet set = PeqSetup.Ctl<FormFirSet>(page, "formFirSet");
                List<Fir> firs = (List<Fir>)PeqSetup.Field(set, "Firs");

                using (Modals modals = new Modals(dir + "fir384.csv"))
                {
                    PeqSetup.Ctl<Button>(set, "btnFIRImport").PerformClick();
                    Assert.Equal(2, modals.Boxes.Count);
                    Assert.Equal(string.Format("{0}\nTaps={1}\n", Resource.ImportCancel, 384), modals.Boxes[1]);
                    modals.Refuse = true;
                    PeqSetup.Ctl<Button>(set, "btnFIRImport").PerformClick();
                    Assert.Equal(3, modals.Boxes.Count);
                }
                Assert.Single(firs);

                using (Modals modals = new Modals(dir + "fir64.csv"))
                {
                    PeqSetup.Ctl<Button>(set, "btnFIRImport").PerformClick();
                    Assert.Single(modals.Boxes);
                }
                Assert.Equal(2, firs.Count);
                Assert.Equal(before, para.fir.HnDsp);
                PeqSetup.Call(set, "PanelFir_Click", ((List<SyveTro.PanelFir2>)PeqSetup.Field(set, "PanelFirs"))[1], EventArgs.Empty);
                PeqSetup.Click(PeqSetup.Ctl<Button>(set, "btnApply"));
                for (int i = 0; i < 64; i++)
                {
                    Assert.InRange(para.fir.HnDsp[i] - taps[i], -2.0 / (1 << 24), 2.0 / (1 << 24));
                }
                set.Close();
                main.Dispose();
            });
        }
    }
}
