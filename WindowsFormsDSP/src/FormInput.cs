/*
 * Builds a dialog of input calibration editors, one group control per input channel, and writes
 * each edit back into a Calibration object. The product constructor picks that Calibration out of
 * the product's mode parameters according to the DSP mode string. ParaUpdata then lays out the
 * groups on the UI thread. Editors are addressed by an index where even values mean a channel's
 * level and odd values its delay. ChangeVaule decodes that index through VistVaule, stores the
 * value and notifies the product. Language messages relabel the built groups using the channel
 * number kept in each group's TabIndex.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace WindowsFormsDSP
{
    public class FormInput : Form
    {
        private ProductDspBase product;
        private Calibration calibration;
        public WindowsFormsDSP.UserMessage.UserBaseMsgEvent MessageEvent;
        private System.ComponentModel.IContainer components;
        private GroupButtonUion groupTemplate;
        private List<GroupButtonUion> listUion = new List<GroupButtonUion>();
        public FormInput()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // With no product, the form edits a Calibration it creates itself rather than one
            // owned by a product.
            calibration = new Calibration(4, 4);
            this.ParaUpdata();
        }
        public FormInput(ref ProductDspBase prod)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            product = prod;
            // The mode string decides which concrete product type to cast to. DSP-D, DSP-Lite and
            // DSPMini all share the ProductDspd cast. An unknown mode throws, so the form is never
            // built.
            switch (prod.DspMode)
            {
                case "DSP-D":
                case "DSP-Lite":
                case "DSPMini": calibration = ((ProductDspd)product).paraArea.modePara.calibration; break;
                case "DSP-PRO": calibration = ((ProductDspp)product).paraArea.modePara.calibration; break;
                case "DSP-T": calibration = ((ProductDspt)product).paraArea.modePara.calibration; break;
                case "DSP-X": calibration = ((ProductDspx)product).paraArea.modePara.calibration; break;
                default: throw new Exception(String.Format("未能处理的DSP型号:{0}", product.DspClass));
            }
            this.ParaUpdata();
        }

        public void ParaUpdata()
        {
            // When called from another thread, the call re-enters itself through Invoke so that
            // controls are only touched on the form's own thread.
            if (this.InvokeRequired)
            {
                ModifyPara d = new ModifyPara(ParaUpdata);
                this.Invoke(d);
            }
            else
            {
                BuildingForm();
                Text = Resource.IntputSignal;
                this.Activated += _actived;
            }

        }
        /// <summary>
        /// Runs on every activation, so focus returns to the first group each time the form is
        /// brought forward.
        /// </summary>
        void _actived(object sender, EventArgs e)
        {
            // Focuses the first group when at least one has been built.
            if (this.listUion.Count > 0)
                this.listUion[0].label[0].Focus();
        }
        /// <summary>
        /// Channels are visited digital first, then analog. Index i covers 0 to countDgi+countAna-1
        /// across both kinds.
        /// </summary>
        private void BuildingForm()
        {
            int countDgi = calibration.CountDigital;
            int countAna = calibration.CountAnalog;
            // The designer's placeholder group is removed before the real groups are added.
            this.Controls.Remove(groupTemplate);
            for (int i = 0; i < countDgi + countAna; i++)
            {
                // A channel array whose length disagrees with the two counts fails on the first
                // pass. The message is shown and no group is built.
                if (calibration.calichan.Length != (countDgi + countAna))
                {
                    MessageBox.Show("输入补偿发现错误");
                    return;
                }
                // Channels with no values get no group, but their index is still consumed.
                if (calibration.calichan[i].Count == 0)
                    continue;

                GroupButtonUion t_uion = new GroupButtonUion(calibration.calichan[i].Count);
                int tmpW = ((i < countDgi) ? 100 : 400);
                // Digital groups go in the column at x=100 and analog groups in the column at
                // x=400, each column stacking by its own channel number. For example, with a form
                // height of 600, digital channel 2 sits at 50+600*2/5 = 290.
                int tmpH = (i < countDgi) ? (50 + Size.Height * i / 5) : (50 + Size.Height * (i - countDgi) / 5);
                string tmpText = String.Format("{0} {1}", (i < countDgi) ? Resource.DigitalSignal : Resource.AnalogSignal, (i < countDgi) ? (i + 1) : (i - countDgi + 1));
                t_uion.Location = new System.Drawing.Point(tmpW, tmpH);
                t_uion.SetText(Resource.IntputAlign, tmpText);
                t_uion.Event(new EventHandler(this.FormInput_Click), new SyveTro.UionValueChange(ChangeVaule));
                // The offset of 100 lets ChangeLanguage recover the channel index i from TabIndex.
                t_uion.TabIndex = 100 + i;
                int labelindex = 0;
                CaliValue caliTmp = calibration.calichan[i].caliLevel;
                if (caliTmp != null)
                {
                    t_uion.label[labelindex].Text = caliTmp.GetLable();
                    // i*2 here and i*2+1 for delay match the level/delay index that VistVaule
                    // decodes.
                    t_uion.panel[labelindex].SetTabIndex(i, i * 2, caliTmp.GetFormat, caliTmp.GetUnit);
                    t_uion.panel[labelindex].SetMaxMin(24, 0, 0.1f);
                    t_uion.panel[labelindex].Value = caliTmp.value;
                    labelindex++;
                }
                caliTmp = calibration.calichan[i].caliDelay;
                if (caliTmp != null)
                {
                    t_uion.label[labelindex].Text = caliTmp.GetLable();
                    t_uion.panel[labelindex].SetTabIndex(i, i * 2 + 1, caliTmp.GetFormat, caliTmp.GetUnit);
                    t_uion.panel[labelindex].SetMaxMin(GetDelayMax(i), 0, 0.00001f);
                    t_uion.panel[labelindex].Av = 1000;
                    t_uion.panel[labelindex].Value = caliTmp.value;
                    labelindex++;
                }
                listUion.Add(t_uion);
                this.Controls.Add(t_uion);
            }
        }
        /// <summary>
        /// Looks up the CalibrationDelay unit for channel no+1 and divides it by the sample rate.
        /// For example, 4800 at 48000 gives 0.1. Products of other types, such as ProductDspx,
        /// leave z at 0, so the limit is 0.
        /// </summary>
        private float GetDelayMax(int no)
        {
            int z = 0;
            ProductDspd dspd = product as ProductDspd;
            if (dspd != null)
            {
                z = dspd.paraArea.funcList.FindUnit(FuncName.CalibrationDelay, no + 1);
            }
            ProductDspp dspp = product as ProductDspp;
            if (dspp != null)
            {
                z = dspp.paraArea.funcList.FindUnit(FuncName.CalibrationDelay, no + 1);
            }
            ProductDspt dspt = product as ProductDspt;
            if (dspt != null)
            {
                z = dspt.paraArea.funcList.FindUnit(FuncName.CalibrationDelay, no + 1);
            }
            return (float)z / (float)product.SampleRate;
        }
        private void ChangeLanguage()
        {
            int countDgi = calibration.CountDigital;
            int countAna = calibration.CountAnalog;

            for (int i = 0; i < listUion.Count; i++)
            {
                GroupButtonUion uion = listUion[i];
                // Undoes the 100+i offset set in BuildingForm, so labels follow the original
                // channel numbering even when empty channels were skipped.
                int ch = uion.TabIndex - 100;
                string tmpText = String.Format("{0} {1}", (ch < countDgi) ? Resource.DigitalSignal : Resource.AnalogSignal, (ch < countDgi) ? (ch + 1) : (ch - countDgi + 1));
                uion.SetText(Resource.IntputAlign, tmpText);
            }
        }

        /// <summary>
        /// Only language messages are handled, and 0 is returned for every message.
        /// </summary>
        public int MessageProcess(WindowsFormsDSP.UserMessage.P2P p, WindowsFormsDSP.UserMessage.MSG_TYPE cmd, WindowsFormsDSP.UserMessage.BaseMessage msg)
        {

            if (cmd == WindowsFormsDSP.UserMessage.MSG_TYPE.Language)
            {
                ChangeLanguage();
            }
            return 0;
        }

        private float VistVaule(int no, float val, bool write)
        {
            // Indexes past the last channel's delay return 0 and change nothing.
            if (no >= (calibration.calichan.Length * 2))
            {
                return 0;
            }
            // For example, no=5 gives grp 2 and mod 1, which is channel 2's delay.
            int grp = no / 2;
            int mod = no % 2;
            CaliValue caliTmp = null;
            if (mod == 0)
            {
                caliTmp = calibration.calichan[grp].caliLevel;

            }
            if (mod == 1)
            {
                caliTmp = calibration.calichan[grp].caliDelay;
            }
            if (write)
            {
                caliTmp.value = val;
            }
            return caliTmp.value;
        }
        void ChangeVaule(int no, float temp)
        {
            // An unchanged value returns early, so the product is only notified on a real change.
            if (this.VistVaule(no, 0, false) == temp)
                return;
            this.VistVaule(no, temp, true);
            ((ProductInterface)this.product).UpdataCali(0, no);
        }

        /// <summary>
        /// Clicking the form background moves focus to the first group's first label.
        /// </summary>
        void FormInput_Click(object sender, EventArgs e)
        {
            if (listUion.Count > 0)
                listUion[0].label[0].Focus();
        }

        private void FormInput_Load(object sender, EventArgs e)
        {
            Icon = PublicVar.Icon_Big;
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
        /// Designer-generated layout. groupTemplate is only a placeholder, and BuildingForm removes
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupTemplate = new GroupButtonUion();
            this.SuspendLayout();
            // 
            // groupTemplate
            // 
            this.groupTemplate.BorderColor = System.Drawing.Color.Gray;
            this.groupTemplate.Font = new System.Drawing.Font("黑体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupTemplate.ForeColor = System.Drawing.Color.LightGray;
            this.groupTemplate.Location = new System.Drawing.Point(30, 30);
            this.groupTemplate.Name = "groupTemplate";
            this.groupTemplate.Size = new System.Drawing.Size(215, 145);
            this.groupTemplate.TabIndex = 0;
            this.groupTemplate.TabStop = false;
            this.groupTemplate.Text = "groupTemplate";
            // 
            // FormInput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(28)))), ((int)(((byte)(27)))), ((int)(((byte)(23)))));
            this.ClientSize = new System.Drawing.Size(800, 578);
            this.Controls.Add(this.groupTemplate);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormInput";
            this.Load += new System.EventHandler(this.FormInput_Load);
            this.Click += new System.EventHandler(this.FormInput_Click);
            this.ResumeLayout(false);
        }

        private delegate void CallBackChangeVaule(int no, SyveTro.Change op);
        /// <summary>
        /// Matches ParaUpdata's signature so it can be passed to Invoke.
        /// </summary>
        private delegate void ModifyPara();
    }
}
