/*
 * Lays out and drives a borderless four-channel page: a group panel on the left, four input signal
 * meters in the middle and four faders on the right, all stretched together by one width scale
 * factor that is recalculated on resize. Channel parameters live in chanPara, which ParaUpdata
 * takes from the product's output parameter area. The Set methods write into that shared array and
 * then ask the product to send the one changed value to the device. Changes come either from this
 * window's controls through ChangeObj or from other pages through MessageProcess, and only the
 * former rebroadcast mute and polarity, so a received message is not sent back out.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using SyveTro;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public class FormOnlyBase : Form
    {
        /// <summary>
        /// Width scale factor shared by the three Rechange methods; it stays 1 while the form is
        /// narrower than Width_Deft, see FormOnlyBase_Resize.
        /// </summary>
        protected double XBili = 1.0;
        protected int Width_Deft = 914;
        /// <summary>
        /// Horizontal gaps in pixels: MarginG before the group panel, MarginS before the meters,
        /// MarginF before the faders and MarginE after the last fader. At scale 1 these 58 pixels
        /// plus 304, 4×46 and 4×92 add up to exactly Width_Deft, 914.
        /// </summary>
        protected int MarginG = 12;
        protected int MarginS = 21;
        protected int MarginF = 19;
        protected int MarginE = 6;
        protected int WidthG_Deft = 304;
        protected int WidthS_Deft = 46;
        protected int WidthF_Deft = 92;
        protected Rectangle[] Area_Deft = new Rectangle[4] { new Rectangle(0, 0, 93, 0), 
                     new Rectangle(93, 0, 93, 0), 
                     new Rectangle(186, 0, 250, 0), 
                     new Rectangle(436, 0, 478, 0), };
        protected Rectangle[] Area_Real = new Rectangle[4] { new Rectangle(0, 0, 93, 0), 
                     new Rectangle(93, 0, 93, 0), 
                     new Rectangle(186, 0, 250, 0), 
                     new Rectangle(436, 0, 478, 0), };
        protected int LineMargin = 10;
        protected int[] LineX_Default = new int[3] { 93, 186, 436 };
        protected int[] LineX = new int[3] { 93, 186, 436 };
        protected bool enReDraw = true;
        protected bool enReDrawBack = true;

        protected SyveTro.PanelGroups PanelG;  //组
        protected SyveTro.PanelAnalog PanelAB;
        protected SyveTro.PanelAnalog PanelCD;
        protected SyveTro.SignalDisplayX[] Signal;
        protected SyveTro.SignalDisplayXandFader[] Fader;

        protected ProductDspBase product;
        protected OutPrePara[] chanPara;

        protected MsgSource MsgSource;
        protected DestGrop dest;

        public UserBaseMsgEvent MessageEvent;

        private System.ComponentModel.IContainer components = null;

        public FormOnlyBase()
        {
        }
        /// <summary>
        /// Empty here; AddFaders relies on an override to create the control for slot ch and store
        /// it through the ref argument, because each slot's Text is set right after these calls.
        /// </summary>
        protected virtual void CreatFader(ref SignalDisplayXandFader fader,int ch)
        {

        }
        protected void AddGroups()
        {
            PanelG = new PanelGroups();
            Controls.Add(PanelG);

            RechangeGroups();
        }
        protected void AddSignal()
        {
            // PanelAB sits behind meters 0 and 1 and PanelCD behind meters 2 and 3; RechangeSignal
            // keeps them aligned.
            PanelAB = new PanelAnalog();
            PanelCD = new PanelAnalog();
            Controls.Add(PanelAB);
            Controls.Add(PanelCD);

            Signal = new SignalDisplayX[4];
            Signal[0] = new SignalDisplayX();
            Signal[1] = new SignalDisplayX();
            Signal[2] = new SignalDisplayX();
            Signal[3] = new SignalDisplayX();
            Signal[0].Text = "IN_A";
            Signal[1].Text = "IN_B";
            Signal[2].Text = "IN_C";
            Signal[3].Text = "IN_D";
            this.Controls.AddRange(Signal);
            
            RechangeSignal();
        }
        protected void AddFaders()
        {
            Fader = new SignalDisplayXandFader[4];
            CreatFader(ref Fader[0], 0);
            CreatFader(ref Fader[1], 1);
            CreatFader(ref Fader[2], 2);
            CreatFader(ref Fader[3], 3);

            Fader[0].Text = "SB_A";
            Fader[1].Text = "SB_B";
            Fader[2].Text = "SB_C";
            Fader[3].Text = "SB_D";
            RechangeFaders();
        }
        protected void SetDefaultChanPara()
        {

        }
        public delegate void DelegateFloat(EventSource es ,int chan, float val);  //注意必须是public
        /// <summary>
        /// Marshals itself onto the UI thread, then points chanPara at the product's live parameter
        /// array, so later Set calls edit the product's own data rather than a separate store.
        /// </summary>
        public void ParaUpdata()
        {
            if (this.InvokeRequired)
            {
                ModifyPara dl = new ModifyPara(ParaUpdata);
                this.Invoke(dl);
            }
            else
            {
                // Only the DSPX model is handled; any other DspClass throws and leaves chanPara
                // unchanged.
                if (product.DspClass == DspClass.DSPX)
                {
                    chanPara = ((ProductDspx)product).paraArea.modePara.OutPrePart;
                }
                else
                {
                    throw new Exception(string.Format("未能处理的DSP型号:{0}",product.DspClass));
                }
                ChangeLanguage();
            }
        }
        delegate void ModifyPara();
        protected void ReChangeControls()
        {
            int Margin = 20;
            int ControlWidth = this.Width / 3 - (Margin + Margin);
            int Height = this.Height;

            // Re-applies all three column layouts at the current XBili, in left-to-right order.
            RechangeGroups();
            RechangeSignal();
            RechangeFaders();
        }
        protected void RechangeGroups()
        {
            // The top offset of 10 with height Height-20 leaves 10 pixels above and below; meters
            // and faders use the same vertical box.
            int x = MarginG;
            int y = 10;
            int width = (int)(WidthG_Deft * XBili);
            this.PanelG.Size = new Size(width, this.Height - 20);
            this.PanelG.Location = new Point(x, y);
        }
        protected void RechangeSignal()
        {
            // Meters start after the scaled group panel. At XBili 2.0: 12 + 608 + 21 = 641, with
            // each meter 92 wide.
            int x = (int)(MarginG + WidthG_Deft * XBili + MarginS);
            int width = (int)(WidthS_Deft * XBili);
            int y = 10;
            Signal[0].Location = new Point(x, y);
            Signal[1].Location = new Point(x + width, y);
            Signal[2].Location = new Point(x + width * 2, y);
            Signal[3].Location = new Point(x + width * 3, y);
            Signal[0].Size = new Size(width, this.Height - 20);
            Signal[1].Size = new Size(width, this.Height - 20);
            Signal[2].Size = new Size(width, this.Height - 20);
            Signal[3].Size = new Size(width, this.Height - 20);

            // Each backdrop panel is two meters wide, so PanelCD starts at the third meter.
            PanelAB.Location = new Point(x, y);
            PanelCD.Location = new Point(x + width * 2, y);
            PanelAB.Width = width * 2;
            PanelCD.Width = width * 2;
        }
        protected void RechangeFaders()
        {
            // Faders start after the four scaled meters. At XBili 2.0: 641 + 368 + 19 = 1028, and
            // four faders of 184 end at 1764, leaving MarginE on a 1770-wide form.
            int x = (int)(MarginG + WidthG_Deft * XBili + MarginS + WidthS_Deft * XBili * 4 + MarginF);
            int width = (int)(WidthF_Deft * XBili);
            int y = 10;
            Fader[0].Location = new Point(x, y);
            Fader[1].Location = new Point(x + width, y);
            Fader[2].Location = new Point(x + width * 2, y);
            Fader[3].Location = new Point(x + width * 3, y);
            Fader[0].Size = new Size(width, this.Height - 20);
            Fader[1].Size = new Size(width, this.Height - 20);
            Fader[2].Size = new Size(width, this.Height - 20);
            Fader[3].Size = new Size(width, this.Height - 20);
        }
        protected void ChangeLanguage()
        {

        }
        /// <summary>
        /// Entry point for messages from other pages. Mute and polarity are applied with
        /// EventSource.Msg, so they only update the fader display. Other message types are ignored,
        /// and the result is always 0.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case MSG_TYPE.PEQ_MUTE:
                    // value1 carries the channel and value2 the new state; a message of any other
                    // type is dropped.
                    TwoValueMessage<int, float> msgm = msg as TwoValueMessage<int, float>; 
                    if (msgm != null)
                        SetMute(EventSource.Msg, (int)msgm.value1, msgm.value2);
                    break;
                case MSG_TYPE.PEQ_POLA:
                    TwoValueMessage<int, float> msgp = msg as TwoValueMessage<int, float>; 
                    if (msgp != null)
                        SetPola(EventSource.Msg, (int)msgp.value1, msgp.value2);
                    break;
            }
            return 0;
        }

        protected void FormOnlyBase_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
        /// <summary>
        /// Maps control codes to setters: 100 and 101 to gain, 102 and 103 to delay, 105 to mute
        /// and 106 to polarity. Each is tagged as a local change, and any other code does nothing.
        /// </summary>
        protected void ChangeObj(int code, int chan, float value)
        {
            int c = code;
            if (code == 100) { SetAv__(EventSource.First_, chan, value); }
            if (c == 101) { SetAv__(EventSource.First_, chan, value); }
            if (c == 103) { SetDely(EventSource.First_, chan, value); }
            if (c == 102) { SetDely(EventSource.First_, chan, value); }
            if (c == 105) { SetMute(EventSource.First_, chan, value); }
            if (c == 106) { SetPola(EventSource.First_, chan, value); }
        }
        protected void SetAv__(EventSource es, int chan, float val)
        {
            // Invoke blocks the caller until the UI thread has run this same method with the same
            // arguments, where InvokeRequired is then false.
            if (this.InvokeRequired)
            {
                DelegateFloat dl = new DelegateFloat(this.SetAv__);
                this.Invoke(dl, es, chan, val);
            }
            else
            {
                // Returning on an unchanged value skips a device write that would have no effect.
                if (chanPara[chan].gain.gain == val) return;
                chanPara[chan].gain.gain = val;
                product.UpdataGain(dest, 0, chan, GainOp.OpGain_);
            }
        }
        protected void SetDely(EventSource es, int chan, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat dl = new DelegateFloat(this.SetDely);
                this.Invoke(dl, es, chan, val);
            }
            else
            {
                // Unlike mute and polarity, gain and delay changes are written to the device but
                // not broadcast to other pages.
                if (chanPara[chan].gain.delay == val) return;
                chanPara[chan].gain.delay = val;
                product.UpdataGain(dest, 0, chan, GainOp.OpDelay);
            }
        }
        protected void SetMute(EventSource es, int chan, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat dl = new DelegateFloat(this.SetMute);
                this.Invoke(dl, es, chan, val);
            }
            else
            {
                // The float is truncated, so 1.0 gives 1 (muted) while 0.0 or 0.7 gives 0.
                byte v = (byte)val;
                // A change from another page only updates the fader's mute display; one from this
                // window's own controls sets chanPara, tells the other pages and writes the device.
                if (es != EventSource.First_)
                {
                    Fader[chan].Mute = (v == 1);
                }
                else
                {
                    if (chanPara[chan].gain.mute == v) return;
                    chanPara[chan].gain.mute = v;
                    // The broadcast comes after chanPara is updated and before the device write.
                    // BeginInvoke runs the handlers asynchronously, so this setter does not wait
                    // for other pages.
                    TwoValueMessage<int, float> tvmsg = new TwoValueMessage<int, float>(chan, val);
                    if (MessageEvent != null)
                        MessageEvent.BeginInvoke(new P2P(MsgSource), MSG_TYPE.PEQ_MUTE, tvmsg, null, null);
                    product.UpdataGain(dest, 0, chan, GainOp.OpMute_);
                }
            }
        }
        protected void SetPola(EventSource es, int chan, float val)
        {
            if (this.InvokeRequired)
            {
                DelegateFloat dl = new DelegateFloat(this.SetPola);
                this.Invoke(dl, es , chan, val );
            }
            else
            {
                byte v = (byte)val;
                if (es != EventSource.First_)
                {
                    // As with mute, a change from another page only updates the fader display,
                    // and only 1 counts as inverted.
                    Fader[chan].Pola = (v == 1);
                }
                else
                {
                    // Same order as SetMute: compare, store, broadcast PEQ_POLA, then write
                    // OpPhase to the device.
                    if (chanPara[chan].gain.phase == v) return;
                    chanPara[chan].gain.phase = v;
                    TwoValueMessage<int, float> tvmsg = new TwoValueMessage<int, float>(chan, val);
                    if (MessageEvent != null)
                        MessageEvent.BeginInvoke(new P2P(MsgSource),MSG_TYPE.PEQ_POLA,tvmsg,null,null);
                    product.UpdataGain(dest, 0, chan, GainOp.OpPhase);
                }
            }
        }

        protected void FormOnlyBase_Resize(object sender, EventArgs e)
        {
            // The fixed margins are excluded so that only the panel and control widths stretch.
            // For example, a width of 1770 gives (1770-58)/(914-58) = 2.0, while any width below
            // 914 keeps the scale at 1.
            int tmp = MarginG + MarginS + MarginF + MarginE;
            XBili = this.Width < Width_Deft ? 1 : (double)(this.Width - tmp) / ((double)(Width_Deft - tmp));

            RechangeGroups();
            RechangeSignal();
            RechangeFaders();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Makes the form borderless, manually placed and without automatic scaling, so sizing
        /// comes only from XBili. It also hooks Resize to the layout handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormGainDelay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Gain | Delay";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormOnlyBase_FormClosed);
            this.Resize += new System.EventHandler(this.FormOnlyBase_Resize);
            this.ResumeLayout(false);
        }
    }
}
