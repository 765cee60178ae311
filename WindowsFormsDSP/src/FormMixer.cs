/*
 * Shows a mixer matrix for the product passed in: one input button per column, one output button
 * per row, and for every input/output pair a gain panel, a mute-only toggle and a "+" or "="
 * label, all placed by ChangeControlLocation whenever the form is resized. Cell i of the flat
 * mixer.mixer array is input i % CountInt feeding output i / CountInt, and every handler recovers
 * that index from the sender's TabIndex. Each edit writes the cell's gain, mute or phase into the
 * shared mixer object and then calls UpdataAv, which pushes that single cell through the product's
 * UpdataMixNM. ParaUpdata redraws every cell from the mixer and switches between the detailed view
 * (gain panels and labels) and the concise view (mute toggles). It and ChangeVaule marshal
 * themselves to the UI thread, because the press-and-hold timer fires on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Timers.Timer;
using SyveTro;

namespace WindowsFormsDSP
{
    public partial class FormMixer : Form
    {
        /// <summary>
        /// The device the mixer belongs to; its DspClass picks where mixer is read from, and it
        /// receives every UpdataMixNM send.
        /// </summary>
        ProductDspBase product;
        public MixerNM mixer;
        /// <summary>
        /// System.Timers timer that repeats a gain step while an inc/dec button is held; its
        /// Elapsed runs off the UI thread, which is why ChangeVaule checks InvokeRequired.
        /// </summary>
        Timer timer1 = new Timer();
        /// <summary>
        /// These lists run parallel to mixer.mixer: entry i of listPanel, listBtnmu and listLabel
        /// all belong to cell i, while listBtnInt and listBtnOut are indexed by input and output
        /// channel.
        /// </summary>
        List<PanelGain> listPanel = new List<PanelGain>();
        List<ButtonCheck> listBtnmu = new List<ButtonCheck>();
        List<LabelMixer> listLabel = new List<LabelMixer>();
        List<ButtonInt> listBtnInt = new List<ButtonInt>();
        List<ButtonOut> listBtnOut = new List<ButtonOut>();
        /// <summary>
        /// Called by the input and output buttons with the page to show; while it is null those
        /// buttons do nothing.
        /// </summary>
        public JumpPage jumpPage;
        /// <summary>
        /// false (the default) shows the concise mute-only toggles, true shows the gain panels and
        /// labels.
        /// </summary>
        bool Style;
        /// <summary>
        /// Cell index and step kind captured on mouse-down and replayed by every timer tick.
        /// </summary>
        int opNum;
        Change change;
        /// <summary>
        /// Ticks counted since the last interval change; after more than 10 ticks at 100 ms the
        /// interval drops to 20 ms.
        /// </summary>
        int timerCount;
        /// <summary>
        /// Intervals in milliseconds: the first repeat after 1000, then every 100, then every 20.
        /// </summary>
        const int timer1st = 1000;
        const int timer2nd = 100;
        const int timer3rd = 20;

        public FormMixer(ref ProductDspBase prod)
        {
            // TopLevel false lets the form be hosted as a child control inside another container.
            Location = new Point(0, 0);
            //指定设备位置
            TopLevel = false;
            //设置为非顶级窗体
            InitializeComponent();
            product = prod;
            // Only these four DSP classes are read; any other class throws here, before any
            // control is created.
            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    mixer = (product as ProductDspd)
                        .paraArea.modePara.mixerNM;
                    break;
                case DspClass.DSPP:
                    mixer = (product as ProductDspp)
                        .paraArea.modePara.mixerNM;
                    break;
                case DspClass.DSPT:
                    mixer = (product as ProductDspt)
                        .paraArea.modePara.mixerNM;
                    break;
                case DspClass.DSPX:
                    mixer = (product as ProductDspx)
                        .paraArea.modePara.mixerNM;
                    break;
                default:
                    throw new Exception(
                        string.Format(
                            "未能处理的DSP型号:{0}", product.DspClass));
            }
            
            int countInt = mixer.CountInt;
            int countOut = mixer.CountOut;
            // One cell per input/output pair, e.g. 4 inputs by 4 outputs gives 16 gain panels, 16
            // mute toggles and 16 labels.
            int count = countInt * countOut;

            for (int i = 0; i < countInt; i++)
            {
                ButtonInt btnInt =
                    new ButtonInt(string.Format("IN {0}", i + 1), i);
                // UserColor.Chan is indexed by channel number here and for the outputs below, so
                // it must hold at least as many colours as the larger of CountInt and CountOut.
                btnInt.ForeColor = UserColor.Chan[i];
                btnInt.Click += BtnIn_Click;
                listBtnInt.Add(btnInt);
                this.Controls.Add(btnInt);
            }

            for (int i = 0; i < count; i++)
            {
                PanelGain pg = new PanelGain();
                // The handlers below recover i from the inner controls' TabIndex as (TabIndex -
                // PanelGain.TabIndexStart) / PanelGain.TabIndexStep, so these indices are what
                // ties each control back to its cell.
                pg.SetTabIndex(i);
                pg.mute.Click += BtnMute_Click;
                pg.mute.KeyDown += BtnMP_KeyDown;
                pg.phase.Click += BtnPhase_Click;
                pg.phase.KeyDown += BtnMP_KeyDown;
                pg.btnDec.MouseDown += BtnUion_MouseDown;
                pg.btnDec.MouseUp += BtnUion_MouseUp;
                pg.btnInc.MouseDown += BtnUion_MouseDown;
                pg.btnInc.MouseUp += BtnUion_MouseUp;
                pg.textbx.Enter += TbGain_Enter;
                pg.textbx.Leave += TbGain_Leave;
                pg.textbx.KeyDown += TbGain_KeyDown;
                pg.textbx.MouseWheel += TbGain_MouseWheel;
                listPanel.Add(pg);
                this.Controls.Add(pg);


                //只控制显示Mute功能的按键，为ButtonCheck类。其他的都是ButtonMP类，为Mute和Phase功能。
                ButtonCheck btnMu = new ButtonCheck();
                btnMu.Size = new Size(100, 50);
                btnMu.Text = "";
                // BtnOnlyMute_Click subtracts 200 from this TabIndex to find the cell, so both
                // numbers must change together.
                btnMu.TabIndex = 200 + i;
                btnMu.Click += BtnOnlyMute_Click;
                listBtnmu.Add(btnMu);
                this.Controls.Add(btnMu);


                //对于,=符号的操作使用Label即可，这已经被证明了，不具备任何实现功能需要，纯粹就是一个展示功能。
                LabelMixer label = new LabelMixer(
                    (i % countInt == (countInt - 1)) ? "=" : "+");
                // The label reads "=" for the last input of each output row and "+" otherwise;
                // with 4 inputs, cells 3 and 7 get "=" and the rest "+".
                listLabel.Add(label);
                this.Controls.Add(label);
            }

            for (int i = 0; i < countOut; i++)
            {
                ButtonOut btnOut =
                    new ButtonOut(string.Format("Out CH{0}", i + 1), i);
                btnOut.ForeColor = UserColor.Chan[i];
                btnOut.Click += BtnOut_Click;
                listBtnOut.Add(btnOut);
                this.Controls.Add(btnOut);
            }

            // Style is still false here, so the button starts with Resource.Concise.
            btnStyle.Text = (Style) ? Resource.Detailed : Resource.Concise;

            // Positions depend on the form size and the counts above, so this runs once now and
            // again from FormMixer_SizeChanged.
            ChangeControlLocation();
            // The timer stays disabled until an inc/dec button is pressed.
            timer1.AutoReset = true;
            timer1.Enabled = false;
            timer1.Elapsed += Timer1_Elapsed;
            // Fills every control from the current mixer values and applies the concise view.
            ParaUpdata();
        }



        #region 各种界面相关事件
        /// <summary>
        /// 根据下面这些参数动态修改控件位置
        /// </summary>
        protected void ChangeControlLocation()
        {
            int countInt = mixer.CountInt;
            int countOut = mixer.CountOut;
            int count = countInt * countOut;
            int x = 0, y = 0, width, height, left, top;
            width = 180;//两控件之间X轴间距
            height = 110;//两控件Y轴了间距
            // Centres the matrix horizontally, keeping 240 px on the right for the output buttons
            // and route panel; with Width 1037 and 4 inputs, left = (1037 - 240 - 720) >> 1 = 38.
            left = (Width - 240 - countInt * width) >> 1;//离左边边界的距离
            // Centres countOut + 1 rows (the input row plus one per output) vertically; with
            // Height 635 and 4 outputs, top = (635 - 550) >> 1 = 42.
            top = (Height - (countOut + 1) * height) >> 1;//离上边边界的距离
            //首先输入按钮
            for (int i = 0; i < countInt; i++)
            {
                x = left + i % countInt * width;
                y = top;
                listBtnInt[i].Location = new Point(x, y);
            }
            //每个输入通道对应了多个输出通道
            //MixerNM的列表里每countInt个就对应着一个输出通道
            for (int i = 0; i < count; i++)
            {
                x = left + i % countInt * width;
                // Row 0 holds the input buttons, so output row r = i / countInt sits at top + (r +
                // 1) * height; with 4 inputs, cell 6 lands in column 2 of the second output row.
                y = top + (i / countInt + 1) * height;
                //左边的pg面板表示增益滑块，这里修改了它的坐标
                listPanel[i].Location = new Point(x + 5, y);
                // The mute-only toggle sits over the gain panel's spot; ParaUpdata shows only one
                // of the two at a time.
                listBtnmu[i].Location = new Point(x + 11, y + 9);
                //右面的Label表示与输出通道的运算符
                listLabel[i].Location = new Point(x + 135, y + 15);

            }

            //右边的输出按钮，这里修改了它的坐标
            for (int i = 0; i < countOut; i++)
            {
                // Every output button shares the column just right of the last input column.
                x = left + countInt * width;
                y = top + (i + 1) * height;
                listBtnOut[i].Location = new Point(x, y + 3);
            }
            labelCCnD.Location = new Point(left, top + countOut * height + height * 3 / 4);
            // x still holds the output column from the loop above, so the route panel sits above
            // the output buttons, level with the input row.
            panelRoute.Location = new Point(x, top);
        }


        private void Form1_Load(object sender, EventArgs e)
        {
        }


        private void FormMixer_SizeChanged(object sender, EventArgs e)
        {
            ChangeControlLocation();
        }
        #endregion


        #region 可能会高频调用的函数被标记为调用线程异常的解决参考

        /// <summary>
        /// 操作一个方法要与正在执行的方法或者事件同在一个主线程中时调用，本方法是为了能跨线程访问界面控件
        /// </summary>
        private delegate void ModifyPara();
        /// <summary>
        /// Refreshes the whole view from the mixer without sending anything to the device; callable
        /// from any thread.
        /// </summary>
        public void ParaUpdata()
        {
            if (this.InvokeRequired)
            {
                /** （this.InvokeRequired） 当一个控件的InvokeRequired属性值为真时，
                     * 说明有一个创建它以外的线程想访问它。
                     * */
                ModifyPara modify = ParaUpdata;
                // Invoke blocks until the UI thread has run ParaUpdata again, this time taking the
                // else branch.
                this.Invoke(modify);
            }
            else
            {
                // For DSP-D and DSP-P the mixer object is looked up again, so a replaced paraArea
                // is picked up; DSP-T and DSP-X keep the reference taken in the constructor.
                if (product is ProductDspd)
                {
                    mixer = (product as ProductDspd)
                        .paraArea.modePara.mixerNM;
                }
                if (product is ProductDspp)
                {
                    mixer = (product as ProductDspp)
                        .paraArea.modePara.mixerNM;
                }
                // With no mixer there is nothing to draw, so the form hides itself.
                if (mixer != null)
                {
                    int count = listPanel.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Cell visibility follows Style: detailed shows panel and label, concise
                        // shows only the mute toggle.
                        listPanel[i].Set(mixer.mixer[i]);
                        listPanel[i].Visible = Style;
                        listLabel[i].Visible = Style;
                        // A checked toggle means the cell passes signal: mute 0 is checked, any
                        // other value unchecked.
                        listBtnmu[i].Checked = mixer.mixer[i].mute == 0 ? true : false;
                        listBtnmu[i].Visible = !Style;
                    }
                    //（当功能模式是DA4300或者DA4600或者DA4800）并且（当前产品是DSP-P）
                    labelCCnD.Visible
                        = (product is ProductDspp) &&
                        (product.AmpMode == "DA4300" ||
                         product.AmpMode == "DA4600" ||
                         product.AmpMode == "DA4800");

                    // Runs after the Style loop so that, for DSP-T, hidden outputs override the
                    // visibility just set.
                    UpOutMode();
                    Show();
                }
                else
                {
                    this.Hide();
                }
            }
        }

        /// <summary>
        /// OutMode是Dsp-T产品的特有功能，表示的是通用输出中通道是几进几出的
        /// </summary>
        public void UpOutMode()
        {
            // Only DSP-T products have an output mode; for all others this returns at once.
            ProductDspt pt = product as ProductDspt;
            if (pt == null) { return; }
            int code = (int)pt.paraArea.modePara.outMode.Code;
            // Bit i of the flag marks output i as present; e.g. flag 0b0101 shows outputs 1 and 3
            // and hides 2 and 4.
            uint flag = OutMode.Flag[code];
            for (int i = 0; i < 4; i++)
            {
                //这里主要是为了适配不同的通道个数的结果
                //对应的i下标，有1个或者为0个是代表这个通道不可用
                bool have = ((flag & (1 << i)) != 0);
                listBtnOut[i].Visible = have;
                // Cells 2*i and 2*i+1 are the two cells of output row i only when CountInt is 2;
                // the loop also needs at least four output buttons and eight cells.
                listLabel[2 * i].Visible = have && Style;
                listLabel[2 * i + 1].Visible = have && Style;
                listPanel[2 * i].Visible = have && Style;
                listPanel[2 * i + 1].Visible = have && Style;
                listBtnmu[2 * i].Visible = have && !Style;
                listBtnmu[2 * i + 1].Visible = have && !Style;
            }
        }

        /// <summary>
        /// 跳转到指定的面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnIn_Click(object sender, EventArgs e)
        {
            // The input channel is the button's TabIndex offset from ButtonInt.TabIndexStart.
            int channel = ((Button)sender).TabIndex - ButtonInt.TabIndexStart;
            jumpPage?.Invoke(new PageClass(ButtonFuncCode.IntMid, channel));
        }

        private void BtnOut_Click(object sender, EventArgs e)
        {
            int channel = ((Button)sender).TabIndex - ButtonOut.TabIndexStart;
            jumpPage?.Invoke(new PageClass(ButtonFuncCode.OutPut, channel));
        }

        private void BtnMute_Click(object sender, EventArgs e)
        {
            ButtonMP btn = (ButtonMP)sender;
            int no = (btn.TabIndex - PanelGain.TabIndexStart) / PanelGain.TabIndexStep;
            // XOR with 1 flips bit 0, so 0 becomes 1 (muted) and 1 becomes 0; the button colour
            // then shows muted when mute is 1.
            mixer.mixer[no].mute = (byte)(mixer.mixer[no].mute ^ 0x01);
            btn.SetColorMute(mixer.mixer[no].mute == 1);
            UpdataAv(no);
        }

        private void BtnPhase_Click(object sender, EventArgs e)
        {
            ButtonMP btn = (ButtonMP)sender;
            int no = (btn.TabIndex - PanelGain.TabIndexStart) / PanelGain.TabIndexStep;
            mixer.mixer[no].phase = (byte)(mixer.mixer[no].phase ^ 0x01);
             bool phase = mixer.mixer[no].phase == 1;
            // Phase is either 0 or 180 degrees; text and colour are both refreshed from the new
            // value.
            string phaseStr = (phase) ? "180°" : "  0°";
            btn.SetColorPhase(phase);
            btn.Text = phaseStr;
            UpdataAv(no);
        }

        /// <summary>
        ///  不捕获这个事件就处理不了回车键
        /// </summary>
        /// <param name="sender">input the sender object.</param>
        /// <param name="e">input the key event.</param>
        private void BtnMP_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on the checkbox-style button is handled by hand: Checked is flipped and the
            // click handler runs. A button whose text is "Mute" toggles mute; any other text, such
            // as "180°" or "  0°", is treated as the phase button.
            if (e.KeyCode == Keys.Enter)
            {
                CheckBox btn = (CheckBox)sender;
                btn.Checked = !btn.Checked;
                if (btn.Text == "Mute")
                {
                    BtnMute_Click(sender, null);
                }
                else
                {
                    BtnPhase_Click(sender, null);
                }
            }
        }
        #endregion


        #region 鼠标长按事件定时器
        /// <summary>
        /// Runs on a thread-pool thread. The first tick (at 1000 ms) switches to 100 ms and resets
        /// the count; the eleventh 100 ms tick switches to 20 ms, after which neither branch
        /// matches.
        /// </summary>
        private void Timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            timerCount++;
            if (timer1.Interval >= timer1st)
            {
                timerCount = 0;
                timer1.Interval = timer2nd;
            }
            if (timer1.Interval >= timer2nd && timerCount > 10)
            {
                timerCount = 0;
                timer1.Interval = timer3rd;
            }
            // Every tick, including those that change the interval, applies one more step with the
            // opNum and change set by the mouse-down.
            ChangeVaule(opNum, change);
        }

        /// <summary>
        /// 根据按键事件和起始的界面控件的标号，确定输入或者输出的通道以及功能的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnUion_MouseDown(object sender, MouseEventArgs e)
        {
            // Starting at 1000 ms gives one immediate step (below) and a pause before repeating.
            timer1.Interval = timer1st;
            timer1.Enabled = true;
            timerCount = 0;

            Button btn = (Button)sender;
            // Within the panel's TabIndex block the remainder picks the step: 2 is the decrement
            // button, 4 the increment button, anything else leaves Change.N, which only re-reads
            // the text box.
            opNum = (btn.TabIndex - PanelGain.TabIndexStart) / PanelGain.TabIndexStep;
            //调整Gain值,0123是真正包含数值，每4个为1组，标号一样
            change = Change.N;
            if ((btn.TabIndex - PanelGain.TabIndexStart) % PanelGain.TabIndexStep == 2)
            {
                change = Change.DecBtn;
            }
            if ((btn.TabIndex - PanelGain.TabIndexStart) % PanelGain.TabIndexStep == 4)
            {
                change = Change.IncBtn;
            }
            ChangeVaule(opNum, change);
        }
        private void BtnUion_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing either button stops the repeat.
            timer1.Enabled = false;
        }
        #endregion


        #region 核心功能函数
        private delegate void CallBackChangeVaule(int no, Change op);
        /// <summary>
        /// Applies one step of kind op to cell no, clamps and snaps the gain, writes text box and
        /// mixer, and sends the cell only if the gain changed; calls from the timer thread are
        /// re-run on the UI thread through Invoke.
        /// </summary>
        private void ChangeVaule(int no, Change op)
        {
            if (this.InvokeRequired)
            {
                /** （this.InvokeRequired） 当一个控件的InvokeRequired属性值为真时，
                     * 说明有一个创建它以外的线程想访问它。
                     * */
                CallBackChangeVaule callback = ChangeVaule;
                this.Invoke(callback, no,op);
            }
            else
            {
                float valueOld, valueNew;
                float step = 0.1f;
                valueOld = valueNew = mixer.mixer[no].gain;
                // The text box, not the stored gain, is the base for the step, so typed but
                // uncommitted text takes effect here; if the text does not parse, TryParse leaves
                // valueNew at 0.
                float.TryParse(listPanel[no].textbx.Text.Replace("dB", ""), out valueNew);
                if (op == Change.DecBtn)
                {
                    valueNew -= step;
                }
                if (op == Change.IncBtn)
                {
                    valueNew += step;
                }
                // Ctrl with the wheel steps 1.0 dB; Shift steps 0.1 dB, the same as the plain
                // buttons.
                if (op == Change.Ctrl)
                {
                    valueNew -= step * 10;
                }
                if (op == Change.CtrlUp)
                {
                    valueNew += step * 10;
                }
                if (op == Change.Shift)
                {
                    valueNew -= step;
                }
                if (op == Change.ShiftUp)
                {
                    valueNew += step;
                }
                // Gain is kept within -40 dB to +6 dB.
                if (valueNew > 6) { valueNew = 6; }
                if (valueNew < -40) { valueNew = -40; }

                //算法可能存在精度问题，所以简单限定以下，其实完全可以用int来做，将原来的基础级别提高10倍就行了
                int count;
                // Snaps to a multiple of 0.1 dB by truncating toward zero after a 0.4 bias: 1.27
                // gives 12.7 + 0.4 = 13.1, count 13, 1.3 dB; 1.25 gives 12.9, count 12, 1.2 dB.
                if (valueNew > 0)
                {
                    count = (int)(valueNew / step + 0.4);
                }
                else
                {
                    count = (int)(valueNew / step - 0.4);
                }
                valueNew = step * count;
                mixer.mixer[no].gain = valueNew;
                // Change.N comes from Enter in the focused text box, which shows its value without
                // "dB" while being edited; every other step shows the unit.
                if (op != Change.N)
                {
                    listPanel[no].textbx.Text = valueNew.ToString("0.0") + "dB";
                }
                else
                {
                    listPanel[no].textbx.Text = valueNew.ToString("0.0");
                }

                // The text box and mixer are still rewritten, but an unchanged gain, such as a
                // step at the -40 or +6 limit, sends nothing.
                if (valueOld == valueNew)
                {
                    return;
                }

                UpdataAv(no);
            }
        }
        #endregion


        #region gain文本框相关事件
        /// <summary>
        /// Strips the unit on entering so the number can be typed over directly.
        /// </summary>
        private void TbGain_Enter(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            tb.Text = tb.Text.Replace("dB", "");
            tb.SelectAll();
        }

        private void TbGain_Leave(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            int no = (tb.TabIndex - PanelGain.TabIndexStart) / PanelGain.TabIndexStep;
            float value = mixer.mixer[no].gain;
            // On a parse failure the stored gain is shown again and nothing is sent; on success
            // the clamped value is stored without the 0.1 dB snapping ChangeVaule applies, and the
            // cell is sent even if the value did not change.
            bool success = float.TryParse(tb.Text.Replace("dB", ""), out value);
            if (!success) { value = mixer.mixer[no].gain; }
            if (value > 6) { value = 6; }
            if (value < -40) { value = -40; }
            tb.Text = value.ToString("0.0") + "dB";
            if (success)
            {
                mixer.mixer[no].gain = value;
            }
            else
            {
                return;
            }
            UpdataAv(no);
        }

        /// <summary>
        /// Enter commits the typed value, Up and Down step by 0.1 dB; Handled keeps the keys from
        /// the default text-box handling, and SelectAll leaves the text ready to be typed over.
        /// </summary>
        private void TbGain_KeyDown(object sender, KeyEventArgs e)
        {
            TextBoxValue tb = (TextBoxValue)sender;
            int no = (tb.TabIndex - PanelGain.TabIndexStart) / PanelGain.TabIndexStep;
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                ChangeVaule(no, Change.N);
                tb.SelectAll();
            }
            if (e.KeyCode == Keys.Up)
            {
                e.Handled = true;
                ChangeVaule(no, Change.IncBtn);
                tb.SelectAll();
            }
            if (e.KeyCode == Keys.Down)
            {
                e.Handled = true;
                ChangeVaule(no, Change.DecBtn);
                tb.SelectAll();
            }
        }

        private void TbGain_MouseWheel(object sender, MouseEventArgs e)
        {
            TextBoxValue tb = (TextBoxValue)sender;
            int no = (tb.TabIndex - PanelGain.TabIndexStart) / PanelGain.TabIndexStep;
            Change change;
            Console.WriteLine("{0} {1}", Control.ModifierKeys, e.Delta);
            // ModifierKeys is compared for equality, so only Shift alone or Ctrl alone select
            // their wheel steps; Shift+Ctrl falls to the plain 0.1 dB step. Positive Delta raises
            // the gain.
            if (Control.ModifierKeys == Keys.Shift)
                change = (e.Delta > 0) ? Change.ShiftUp : Change.Shift;
            else if (Control.ModifierKeys == Keys.Control)
                change = (e.Delta > 0) ? Change.CtrlUp : Change.Ctrl;
            else
                change = (e.Delta > 0) ? Change.IncBtn : Change.DecBtn;
            ChangeVaule(no, change);
        }
        #endregion


        #region 底层客户端发送数据 按钮控制状态事件
        /// <summary>
        /// Sends one cell to the device; product must implement ProductInterface or the cast
        /// throws.
        /// </summary>
        private void UpdataAv(int no)
        {
            ((ProductInterface)product).UpdataMixNM(0, no);
        }
        /// <summary>
        /// Flips between concise and detailed views; ParaUpdata applies the new visibility to every
        /// cell.
        /// </summary>
        private void btnStyle_Click(object sender, EventArgs e)
        {
            Style = !Style;
            btnStyle.Text = (Style) ? Resource.Detailed : Resource.Concise;
            ParaUpdata();
        }

        /// <summary>
        /// Route presets: each resets every cell to 0 dB gain and 0° phase, sets its mute, sends
        /// it, and the final ParaUpdata redraws the view. TabIndex 1000 is the style button, which
        /// has its own handler.
        /// </summary>
        private void Btn_Click(object sender, EventArgs e)
        {
            //下面的这些序号对应FormMixer.Designer.cs里面panelRoute中按钮的tabindex
            int num = ((Button)sender).TabIndex;
            switch (num)
            {
                // ON unmutes every cell, so each input reaches every output; OFF below mutes them
                // all.
                case 1001://ON
                    for (int i = 0; i < mixer.mixer.Length; i++)
                    {
                        mixer.mixer[i].gain = 0;
                        mixer.mixer[i].phase = 0;
                        mixer.mixer[i].mute = 0;
                        UpdataAv(i);
                    }
                    break;
                case 1002://OFF  
                    for (int i = 0; i < mixer.mixer.Length; i++)
                    {
                        mixer.mixer[i].gain = 0;
                        mixer.mixer[i].phase = 0;
                        mixer.mixer[i].mute = 1;
                        UpdataAv(i);
                    }
                    break;
                // N routes input k to output k only: with 4 inputs, cell 5 (input 1, output 1) is
                // unmuted and cell 6 (input 2, output 1) muted.
                case 1003://N
                    for (int i = 0; i < mixer.mixer.Length; i++)
                    {
                        int mixer_no = i % mixer.CountInt;//通道
                        int output_no = i / mixer.CountInt;//输出
                        mixer.mixer[i].gain = 0;
                        mixer.mixer[i].phase = 0;
                        mixer.mixer[i].mute = (byte)((mixer_no == output_no) ? 0 : 1);
                        UpdataAv(i);
                    }
                    break;
                // Buttons 1 to 4 route a single input (0 to 3) to every output and mute all other
                // inputs.
                case 1004://1
                    for (int i = 0; i < mixer.mixer.Length; i++)
                    {
                        int mixer_no = i % mixer.CountInt;//通道
                        int output_no = i / mixer.CountInt;//输出
                        mixer.mixer[i].gain = 0;
                        mixer.mixer[i].phase = 0;
                        mixer.mixer[i].mute = (byte)((mixer_no == 0) ? 0 : 1);
                        UpdataAv(i);
                    }
                    break;
                case 1005://2
                    for (int i = 0; i < mixer.mixer.Length; i++)
                    {
                        int mixer_no = i % mixer.CountInt;//通道
                        int output_no = i / mixer.CountInt;//输出
                        mixer.mixer[i].gain = 0;
                        mixer.mixer[i].phase = 0;
                        mixer.mixer[i].mute = (byte)((mixer_no == 1) ? 0 : 1);
                        UpdataAv(i);
                    }
                    break;
                case 1006://3
                    for (int i = 0; i < mixer.mixer.Length; i++)
                    {
                        int mixer_no = i % mixer.CountInt;//通道
                        int output_no = i / mixer.CountInt;//输出
                        mixer.mixer[i].gain = 0;
                        mixer.mixer[i].phase = 0;
                        mixer.mixer[i].mute = (byte)((mixer_no == 2) ? 0 : 1);
                        UpdataAv(i);
                    }
                    break;
                case 1007://4
                    for (int i = 0; i < mixer.mixer.Length; i++)
                    {
                        int mixer_no = i % mixer.CountInt;//通道
                        int output_no = i / mixer.CountInt;//输出
                        mixer.mixer[i].gain = 0;
                        mixer.mixer[i].phase = 0;
                        mixer.mixer[i].mute = (byte)((mixer_no == 3) ? 0 : 1);
                        UpdataAv(i);
                    }
                    break;
            }
            // Runs for any TabIndex, so an unmatched sender just redraws.
            ParaUpdata();
        }
        private void BtnOnlyMute_Click(object sender, EventArgs e)
        {
            ButtonCheck btn = (ButtonCheck)sender;
            // The constructor set this TabIndex to 200 + cell index.
            int no = btn.TabIndex - 200;
            mixer.mixer[no].mute = (byte)(mixer.mixer[no].mute ^ 0x01);
            // Checked shows the cell as passing signal, the same rule ParaUpdata uses.
            btn.Checked = (mixer.mixer[no].mute == 0);
            UpdataAv(no);
        }
        #endregion


    }

}
