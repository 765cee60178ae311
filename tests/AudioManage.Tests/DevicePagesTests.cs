using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WindowsFormsDSP;
using WindowsFormsDSP.Communication;
using SyveTro;
using Xunit;

namespace AudioManage.Tests
{
    /// <summary>
    /// The device pages of the scheme, mixer, limiter, outputs and information, and the product's
    /// own jobs, on a stand-in device scanned and opened as the program does (DeviceSetup): each
    /// edit made on a page must show in the device's store at the address the program computes.
    /// A DSP-PRO keeps the running preset in its edit cache, so after an edit the cache must hold
    /// the parameter area's mode bytes as the program lays them out.
    /// </summary>
    public class DevicePagesTests
    {
        #region 界面
        private static IEnumerable<T> Find<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t)
                {
                    yield return t;
                }
                foreach (T d in Find<T>(c))
                {
                    yield return d;
                }
            }
        }

        /// <summary>
        /// The page in view in a device window.
        /// </summary>
        private static Form Shown(FormDSP win)
        {
            TabControl tabs = Find<TabControl>(win).First();
            return tabs.SelectedTab.Controls.OfType<Form>().First();
        }

        /// <summary>
        /// The page of a kind open in a device window.
        /// </summary>
        private static T Page<T>(FormDSP win) where T : Form
        {
            return Find<TabControl>(win).First().TabPages.Cast<TabPage>().SelectMany(t => t.Controls.OfType<T>()).FirstOrDefault();
        }

        /// <summary>
        /// Clicks a block button of the scheme page, with its tab brought up first as the user
        /// does.
        /// </summary>
        private static void Jump(FormDSP win, ButtonFuncCode func, int chan)
        {
            Find<TabControl>(win).First().SelectedIndex = 0;
            Find<ButtonMode>(win).First(b => b.Func == func && b.Chan == chan).PerformClick();
        }

        /// <summary>
        /// Raises a control's own event handler as the user's click, key or mouse does.
        /// </summary>
        private static void Raise(Control c, string on, EventArgs e)
        {
            typeof(Control).GetMethod(on, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        private static void Click(Control c)
        {
            Raise(c, "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Types text into a value box and presses Enter.
        /// </summary>
        private static void Type(TextBox box, string text)
        {
            box.Text = text;
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        private static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }
        #endregion

        #region 设备
        /// <summary>
        /// True once the DSP-PRO's edit cache holds the mode bytes of the product's parameter area.
        /// </summary>
        private static bool CacheHolds(DeviceSetup s, ProductDspp prod)
        {
            return DeviceSetup.WaitFor(() =>
            {
                byte[] mode = prod.paraArea.modePara.GetBytes();
                return s.Device.Read(PackDspp.AddrCache, mode.Length).SequenceEqual(mode);
            });
        }

        private static byte[] CacheAt(DeviceSetup s, int addr, int count)
        {
            return s.Device.Read((uint)(PackDspp.AddrCache + addr - DsppParaTable.para.addres), count);
        }
        #endregion

        [Fact]
        public void SchemeButtonsOpenTheirPages()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                Assert.IsType<FormSchme>(s.OnUi(() => Shown(win)));
                s.OnUi(() => Jump(win, ButtonFuncCode.OutPut, 2));
                Assert.IsType<FormPEQOutPut>(s.OnUi(() => Shown(win)));
                s.OnUi(() => Jump(win, ButtonFuncCode.Limiter, 3));
                Assert.IsType<FormLimit>(s.OnUi(() => Shown(win)));
                s.OnUi(() => Jump(win, ButtonFuncCode.MixNM, 0));
                Assert.IsType<FormMixer>(s.OnUi(() => Shown(win)));
            }
        }

        [Fact]
        public void MixerCellsReachTheCacheAndItsButtonsJump()
        {
            using (DeviceSetup s = new DeviceSetup(DeviceSetup.Dspp()))
            {
                ProductDspp prod = s.Scan<ProductDspp>();
                FormDSP win = s.Open(prod);
                s.OnUi(() => Jump(win, ButtonFuncCode.MixNM, 0));
                FormMixer mixer = s.OnUi(() => Page<FormMixer>(win));
                MixerIn cell = prod.paraArea.modePara.mixerNM.mixer[5];
                Assert.Equal(1, cell.mute);
                // Concise view: the cell's switch unmutes it.
                s.OnUi(() => Click(Find<ButtonCheck>(mixer).First(b => b.TabIndex == 205)));
                Assert.Equal(0, cell.mute);
                Assert.True(CacheHolds(s, prod));
                // Detailed view: gain typed, phase turned.
                s.OnUi(() => Find<Button>(mixer).First(b => b.Text == Resource.Concise).PerformClick());
                PanelGain panel = s.OnUi(() => Find<PanelGain>(mixer).First(p => p.TabIndex == PanelGain.TabIndexStart + 5 * PanelGain.TabIndexStep));
                Assert.True(s.OnUi(() => panel.Visible));
                s.OnUi(() => Type(panel.textbx, "-12.5"));
                s.OnUi(() => Click(panel.phase));
                Assert.Equal(-12.5f, cell.gain);
                Assert.Equal(1, cell.phase);
                Assert.True(CacheHolds(s, prod));
                Assert.Equal(cell.GetBytes(), CacheAt(s, prod.paraArea.modePara.mixerNM.Addr + 1 + 5 * 6, 6));
                s.OnUi(() => Find<Button>(mixer).First(b => b.Text == "IN 2").PerformClick());
                Assert.IsType<FormPEQIntPut>(s.OnUi(() => Shown(win)));
            }
        }
    }
}
