/*
 * Shows and edits the settings of one ProductCCnD as a child panel docked inside its parent. A
 * fader and a step button panel both edit Option.Volume over 0 to 15, a combo box picks
 * Option.Source, and an optional grid lists the linked devices held in alisArea. The constructor
 * wires both volume controls to ChangeObj, then ParaUpdata sets the control ranges, builds the
 * grid rows and fills every control from ccnd. User edits go through SetVolume or SetSource, which
 * write the option, call UpDataToArry and send it with UpdataData to dest. Outside code drives the
 * form through MessageProcess, and the refresh methods marshal onto the UI thread with Invoke.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SOLLATIA;
using WindowsFormsDSP.UserMessage;
using SyveTro;

namespace WindowsFormsDSP
{
    public partial class FormCCnD : Form, WindowsFormsDSP.UserMessage.IBaseMsg
    {
        public FormCCnD(ref ProductCCnD ccnd)
        {
            InitializeComponent();

            Location = new Point(0, 0);
            // Not top-level, so the form can be hosted as a control and filled by its parent; Show
            // at the end makes it visible there.
            TopLevel = false;
            this.Dock = DockStyle.Fill;

            panelAv__.SetTabIndex(100, 100, "{0}{1}", "");
            // ChangeObj tells the two volume controls apart by code, so 101 here must match the
            // case that maps to EventSource.Second.
            panelFadr.Code = 101;

            this.panelFadr.ValueChange += new SyveTro.PictureBoxFader.ValueChangeDelegate(this.ChangeObj);
            
            this.panelAv__.ValueChange += new UionValueChange(this.ChangeObj);

            this.ccnd = ccnd;
            this.MsgSource = this.ccnd.GroupType;
            this.Text = this.ccnd.TextTwo;

            // The handler is detached while the items are rebuilt, so the rebuild cannot reach
            // SetSource and write a source to the product.
            this.cbSignal_.SelectedIndexChanged -= new System.EventHandler(this.CbSignal__SelectedIndexChanged);
            this.cbSignal_.Items.Clear();
            // Five blank placeholders; ChangeLanguage overwrites indexes 0 to 4 in place, so fewer
            // items would make it throw.
            this.cbSignal_.Items.Add("");
            this.cbSignal_.Items.Add("");
            this.cbSignal_.Items.Add("");
            this.cbSignal_.Items.Add("");
            this.cbSignal_.Items.Add("");
            this.cbSignal_.SelectedIndexChanged += new System.EventHandler(this.CbSignal__SelectedIndexChanged);

            this.EnBinDingShow = false;

            ParaUpdata();
            Show();
        }

        private void FormGroup_Click(object sender, EventArgs e)
        {
            labelVolume.Focus();
        }

        public void ParaUpdata()
        {
            // Any thread may call this; Invoke reruns it on the UI thread and blocks until it
            // finishes.
            if (this.InvokeRequired)
            {
                CallBackPara fnc = new CallBackPara(ParaUpdata);
                this.Invoke(fnc);
                return;
            }
            // dest is set here, before any edit can call SetVolume or SetSource, which send to it.
            this.dest = DestGrop.OutMid;
            this.panelFadr.SetMaxMin(15, 0, 1, new float[] { 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 }, "");
            this.panelAv__.SetMaxMin(15, 0, 1);

            this.dgvBinDing.Rows.Clear();
            // One row per linked device; UpdataUI2 indexes these rows by the same count, so the
            // rows must exist before it runs.
            this.dgvBinDing.Rows.Add(this.ccnd.alisArea.linkLen);
            // 0x03 sets both flag bits, so volume, source and the binding grid are all refreshed.
            this.UpdataUI(0x03);

            this.ChangeLanguage();
            this.ControlUpdata();
        }

        /// <summary>
        /// flag is a bit set: 0x01 refreshes the volume and source controls, 0x02 refreshes the
        /// binding grid; other bits are ignored.
        /// </summary>
        private void UpdataUI(int flag)
        {
            if (this.InvokeRequired)
            {
                CallBackParaInt fnc = new CallBackParaInt(UpdataUI);
                this.Invoke(fnc, flag);
                return;
            }

            if ((flag & 0x01) != 0)
            {
                this.UpdataUI1();
            }

            if ((flag & 0x02) != 0)
            {
                this.UpdataUI2();
            }
        }

        private void UpdataUI1()
        {
            this.panelFadr.Value = ccnd.Option.Volume;
            this.panelAv__.Value = ccnd.Option.Volume;

            // Detached so that showing the stored source does not fire SetSource and send the same
            // value back to the product.
            this.cbSignal_.SelectedIndexChanged -= new System.EventHandler(this.CbSignal__SelectedIndexChanged);
            this.cbSignal_.SelectedIndex = ccnd.Option.Source;
            this.cbSignal_.SelectedIndexChanged += new System.EventHandler(this.CbSignal__SelectedIndexChanged);
        }

        private void UpdataUI2()
        {
            for (int i = 0; i < ccnd.alisArea.linkLen; i++)
            {
                string prodName;
                var linkDev = ccnd.alisArea.link[i];
                String textNN;
                // The name comes from the linked product if there is one, else from the MAC, else
                // it is empty when the MAC is zero.
                if(linkDev.prod!=null)
                {
                    prodName = linkDev.prod.TextTwo;
                }
                else
                {
                    if(0!=linkDev.mac)
                    {
                        // Only the first six of the bytes from GetBytes are printed, in the byte
                        // order GetBytes returns, as hyphen-separated hex pairs followed by a
                        // label chosen by whether the type is CCND.
                        byte[] mac = BitConverter.GetBytes(linkDev.mac) ;
                        prodName = String.Format("{0:X2}-{1:X2}-{2:X2}-{3:X2}-{4:X2}-{5:X2} {6}",
                            mac[0], mac[1], mac[2], mac[3], mac[4], mac[5],
                            ((linkDev.type == Protocol.DEVTYPE.CCND) ? "CCnD" : "DA4x00"));
                    }
                    else
                    {
                        prodName = "";
                    }
                }
                uint chFlag = linkDev.chanFlag;
                // Bits 0 to 3 show as channel numbers 1 to 4, and a clear bit shows a blank so the
                // columns stay aligned; e.g. chFlag 0x05 gives "1   3  ".
                textNN = String.Format("{0} {1} {2} {3}", 
                        ((chFlag & 0x01) == 0 ? " " : "1"),
                        ((chFlag & 0x02) == 0 ? " " : "2"),
                        ((chFlag & 0x04) == 0 ? " " : "3"),
                        ((chFlag & 0x08) == 0 ? " " : "4") );

                this.dgvBinDing.Rows[i].Cells[0].Value = i+1;
                this.dgvBinDing.Rows[i].Cells[1].Value = prodName;
                this.dgvBinDing.Rows[i].Cells[2].Value = textNN;
            }
        }

        private void ControlUpdata()
        {
            if (this.InvokeRequired)
            {
                CallBackPara fnc = new CallBackPara(ControlUpdata);
                this.Invoke(fnc);
                return;
            }

            // With the grid hidden the controls move right to x = 240; with it shown they sit at
            // 75, left of the grid at x = 200.
            int OneLeft = EnBinDingShow ? 75 : 240;

            int tmp;

            // The controls stack up from the bottom. With Height 590 the button top is 590-35-15 =
            // 540, the combo top is 590-50-29-5 = 506, the button panel top is 506-35-5 = 466, and
            // the fader spans y = 50 with height 466-55 = 411.
            this.btnTest.Location = new Point(OneLeft, this.Height - btnTest.Height - 15);

            this.cbSignal_.Location = new Point(OneLeft, this.Height - 50 - cbSignal_.Height - 5);

            this.panelAv__.Location = new Point(OneLeft, cbSignal_.Top - panelAv__.Height - 5);

            tmp = this.panelAv__.Top - 50 - 5;

            this.panelFadr.Location = new Point(OneLeft, 50);
            this.panelFadr.Size = new Size(113, tmp);
            this.panelFadr.ReDraw();

            // Each label is right-aligned 5 px left of its control and centred on it, so a label's
            // width after a language change moves it.
            this.labelVolume.Location = new Point(OneLeft - labelVolume.Width - 5, this.panelAv__.Top + (this.panelAv__.Height - labelVolume.Height) / 2);
            this.labelSource.Location = new Point(OneLeft - labelSource.Width - 5, cbSignal_.Top + (cbSignal_.Height - labelSource.Height) / 2);

            dgvBinDing.Visible = EnBinDingShow;
            this.dgvBinDing.Location = new Point(200, 50);            
            this.dgvBinDing.Columns[0].Width = 40;
            this.dgvBinDing.Columns[1].Width = 220;
            this.dgvBinDing.Columns[2].Width = 60;
            this.dgvBinDing.Height = 550;

            btnTest.Text = EnBinDingShow ? "隐藏绑定" : "显示绑定";
        }

        private object GetPast()
        {
            // Raises a PAST request whose handler is expected to fill msg.value; with no
            // subscriber the result is null.
            var p = new P2P(this.MsgSource);
            var msg = new OneValueMessage<object>(null);

            if(this.MessageEvent!=null)
            {
                this.MessageEvent(p, MSG_TYPE.PAST, msg);
            }

            return msg.value;
        }

        private void ChangeLanguage()
        {
            this.labelSource.Text = Resource.SignalSource;
            this.labelVolume.Text = Resource.Volume;
            this.cbSignal_.Items[0] = "Null";
            // Items 1 to 4 are the resource prefix plus the digit, e.g. prefix + "2" for index 2;
            // index 0 is the no-source entry.
            this.cbSignal_.Items[1] = Resource.IntputSignal + 1.ToString();
            this.cbSignal_.Items[2] = Resource.IntputSignal + 2.ToString();
            this.cbSignal_.Items[3] = Resource.IntputSignal + 3.ToString();
            this.cbSignal_.Items[4] = Resource.IntputSignal + 4.ToString();
        }

        #region 接口相关
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    // Layout is redone because the new label texts change the label widths used
                    // for positioning.
                    ControlUpdata();
                    break;

                case MSG_TYPE.COPY:
                    Console.WriteLine("MSG_TYPE.COPY 1");
                    if (p.source == MsgSource.Main)
                    {
                    }
                    break;

                case MSG_TYPE.UPDATAUI:
                    // Only an int payload is accepted, and its value is used as UpdataUI's flag
                    // bits; any other message type is ignored.
                    OneValueMessage<int> msgFlag = msg as OneValueMessage<int>;
                    if (msgFlag != null)
                        this.UpdataUI(msgFlag.value);
                    break;

                case MSG_TYPE.PAST:
                    break;

                case MSG_TYPE.PAST_PEQ:
                    break;
                   
            }
            // Every command returns 0.
            return 0;
        }

        /// <summary>
        /// The controller's tab is veiled while it is read (ProductCCnD.BusyShow/BusyHide).
        /// </summary>
        public void BusyShow()
        {
            FormDSP.ShowBusy(this, true);
        }

        public void BusyHide()
        {
            FormDSP.ShowBusy(this, false);
        }
        #endregion

        #region 具体控件处理

        /// <summary>
        /// Code 100 is treated as the button panel (First_) and 101 as the fader (Second); other
        /// codes are ignored.
        /// </summary>
        private void ChangeObj(int code, float value)
        {
            switch(code)
            {
                case 100:
                    this.SetVolume(EventSource.First_, value);
                    break;

                case 101:
                    this.SetVolume(EventSource.Second, value);
                    break;
            }
        }

        private void SetVolume(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat fnc = new DelegateFloat(SetVolume);
                this.Invoke(fnc,es,val);
                return;
            }
            // No update and no send when the stored volume already equals val.
            if (ccnd.Option.Volume == val)
                return;

            // Only the control that did not raise the change is set, so both controls end up
            // showing val.
            if (es != EventSource.First_)
            {
                this.panelAv__.Value = val;
            }

            if (es != EventSource.Second)
            {
                this.panelFadr.Value = val;
            }

            // The cast to byte truncates val; SetMaxMin limits both controls to 0 to 15.
            // UpDataToArry is called after the field is set, and before UpdataData sends, so it
            // works from the new value.
            this.ccnd.Option.Volume = (byte)val;
            this.ccnd.Option.UpDataToArry();
            this.ccnd.UpdataData(this.dest);
        }

        private void SetSource(EventSource es, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat fnc = new DelegateFloat(SetSource);
                this.Invoke(fnc, es, val);
                return;
            }
            // SelectedIndex 0 to 4 is stored as the source; an unchanged index sends nothing.
            if (ccnd.Option.Source == val)
                return;

            this.ccnd.Option.Source = (byte)val;
            this.ccnd.Option.UpDataToArry();
            this.ccnd.UpdataData(this.dest);
        }

        private void SetBtnPast(bool en)
        {
            if (this.InvokeRequired)
            {
                CallBackBool fnc = new CallBackBool(SetBtnPast);
                this.Invoke(fnc, en);
                return;
            }
        }

        private void SetPast(EventSource es, Object val)
        {
            if (this.InvokeRequired)
            {
                CallBackArry fnc = new CallBackArry(SetPast);
                this.Invoke(fnc, es, val);
                return;
            }
        }
        
        #endregion
        //界面响应

        #region 事件响应
        public void Form1_SizeChanged(object sender, EventArgs e)
        {
            // Re-lays out the controls whenever the docked form is resized.
            this.ControlUpdata();
        }

        #endregion

        #region 数据成员
        private ProductCCnD ccnd;

        /// <summary>
        /// Set from ccnd.GroupType in the constructor and used as the source of the messages this
        /// form raises.
        /// </summary>
        private WindowsFormsDSP.UserMessage.MsgSource MsgSource;

        private DestGrop dest;

        /// <summary>
        /// Starts false; btnTest flips it and ControlUpdata shows or hides the grid, moves the
        /// controls and sets the button caption to match.
        /// </summary>
        private bool EnBinDingShow;
        #endregion

        /// <summary>
        /// Subscribers answer requests the form raises; GetPast checks it for null before calling.
        /// </summary>
        public WindowsFormsDSP.UserMessage.UserBaseMsgEvent MessageEvent;

        private void btnTest_Click(object sender, EventArgs e)
        {
            EnBinDingShow = !EnBinDingShow;
            ControlUpdata();
        }

        private void BtnSource_Click(object sender, EventArgs e)
        {

        }

        private void CbSignal__SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            this.SetSource(EventSource.First_, cb.SelectedIndex);
        }

        #region 代理
        /// <summary>
        /// Signature that SetVolume and SetSource use to re-invoke themselves on the UI thread.
        /// </summary>
        private delegate void DelegateFloat(EventSource es, float val);
        private delegate void DelegateNone(EventSource es);
        #endregion

        #region 回调
        private delegate void CallBackPara();
        private delegate void CallBackParaInt(int ch);
        private delegate void CallBackBool(bool en);
        private delegate void CallBackArry(EventSource es, object val);
        #endregion
    }
}
