/*
 * Builds a grid of checkboxes, one row per channel in an EQOPtionSum, for choosing which gain,
 * phase and delay sums each channel joins. Each checkbox's TabIndex encodes both its row and its
 * column, and the single click handler decodes it to write the matching flag back into the shared
 * EQOPtionSum. After each change it notifies the optional callback asynchronously. ChangeLanguage
 * relabels the designer's column headers and centres them over the checkbox columns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public partial class FormViewOption : Form
    {
        List<Label> label = new List<Label>();
        List<CheckBox> checkBoxGainAll = new List<CheckBox>();
        List<CheckBox> checkBoxGain = new List<CheckBox>();
        List<CheckBox> checkBoxPhaseAll = new List<CheckBox>();
        List<CheckBox> checkBoxPhaseSelect = new List<CheckBox>();
        List<CheckBox> checkBoxDelay = new List<CheckBox>();
        /// <summary>
        /// Column x for column k is baseX + stepX * k, with k from 0 to 4. Both the checkboxes and
        /// the header centring depend on these values.
        /// </summary>
        int baseX = 55;
        int stepX = 50;
        /// <summary>
        /// Called with the changed row index after each click; it may be null.
        /// </summary>
        private ClickFunc func;
        /// <summary>
        /// Shared flag set: the checkboxes are initialised from it and write back into it.
        /// </summary>
        private EQOPtionSum eo;
        public UserBaseMsgEvent MessageEvent;

        public FormViewOption()
        {
            InitializeComponent();
            // Without a caller-supplied set, a local one is built and no callback exists, so
            // clicks change only this instance.
            eo = new EQOPtionSum(2, 0);
            ParaUpdata();
            ChangeLanguage();
        }

        public FormViewOption(EQOPtionSum eo, ClickFunc func)
        {
            InitializeComponent();
            this.eo = eo;
            this.func = func;
            ParaUpdata();
            ChangeLanguage();
        }

        private void ParaUpdata()
        {
            for (int index = 0; index < eo.everyone.Count; index++)
            {
                // Rows start at y = 40, below the headers, and are 30 px apart.
                int baseY = 40 + 30 * index;
                Label lb = new Label();
                {
                    lb.AutoSize = true;
                    lb.ForeColor = System.Drawing.SystemColors.ButtonFace;
                    lb.Location = new System.Drawing.Point(10, baseY);
                    lb.Name = "label" + (index + 1).ToString();
                    lb.Size = new System.Drawing.Size(23, 12);
                    // TabIndex equals index * 6 + column, with the label as column 0.
                    // checkBox_Click relies on this encoding, so new controls must not reuse these
                    // values.
                    lb.TabIndex = index * 6;
                    lb.Text = "CH" + (index + 1).ToString();
                    Controls.Add(lb);
                    label.Add(lb);
                }

                CheckBox cb = new CheckBox();
                {
                    cb.AutoSize = true;
                    cb.Checked = eo.everyone[index].SumGain_;
                    // On the row at eo.Index this box is disabled, and that row alone gets the
                    // select-phase box.
                    if (index == eo.Index) cb.Enabled = false;
                    cb.Location = new System.Drawing.Point(baseX + 0, baseY);
                    cb.Name = "cbGainAll" + (index + 1).ToString();
                    cb.Size = new System.Drawing.Size(15, 14);
                    cb.TabIndex = 1 + index * 6;
                    cb.UseVisualStyleBackColor = true;
                    cb.Click += new System.EventHandler(this.checkBox_Click);
                    Controls.Add(cb);
                    checkBoxGainAll.Add(cb);                    
                }

                cb = new CheckBox();
                {
                    cb.AutoSize = true;
                    cb.Checked = eo.everyone[index].AvGain_;
                    cb.Location = new System.Drawing.Point(baseX + stepX, baseY);
                    cb.Name = "cbGianAv" + (index + 1).ToString();
                    cb.Size = new System.Drawing.Size(15, 14);
                    cb.TabIndex = 2 + index * 6;
                    cb.UseVisualStyleBackColor = true;
                    cb.Click += new System.EventHandler(this.checkBox_Click);
                    Controls.Add(cb);
                    checkBoxGain.Add(cb);
                }

                cb = new CheckBox();
                {
                    cb.AutoSize = true;
                    cb.Checked = eo.everyone[index].SumPhase;
                    cb.Location = new System.Drawing.Point(baseX + stepX * 2, baseY);
                    cb.Name = "cbPhaseAll" + (index + 1).ToString();
                    cb.Size = new System.Drawing.Size(15, 14);
                    cb.TabIndex = 3 + index * 6;
                    cb.UseVisualStyleBackColor = true;
                    cb.Click += new System.EventHandler(this.checkBox_Click);
                    Controls.Add(cb);
                    checkBoxGain.Add(cb);
                }

                if (index == eo.Index)
                {
                    cb = new CheckBox();
                    {
                        cb.AutoSize = true;
                        cb.Checked = eo.everyone[index].FtPhase;
                        cb.Location = new System.Drawing.Point(baseX + stepX * 3, baseY);
                        cb.Name = "cbPhaseSelect" + (index + 1).ToString();
                        cb.Size = new System.Drawing.Size(15, 14);
                        cb.TabIndex = 4 + index * 6;
                        cb.UseVisualStyleBackColor = true;
                        cb.Click += new System.EventHandler(this.checkBox_Click);
                        Controls.Add(cb);
                        checkBoxGain.Add(cb);
                    }
                }

                cb = new CheckBox();
                {
                    cb.AutoSize = true;
                    cb.Checked = eo.everyone[index].AvDelay;
                    cb.Location = new System.Drawing.Point(baseX + stepX * 4, baseY);
                    cb.Name = "cbDelay" + (index + 1).ToString();
                    cb.Size = new System.Drawing.Size(15, 14);
                    cb.TabIndex = 5 + index * 6;
                    cb.UseVisualStyleBackColor = true;
                    cb.Click += new System.EventHandler(this.checkBox_Click);
                    Controls.Add(cb);
                    checkBoxGain.Add(cb);
                }
            }

            // For example, with two channels the form is 55 + 200 + 35 = 290 wide and 80 + 60 =
            // 140 high.
            Size = new Size(baseX + stepX * 4 + 35, 70 + 10 + 30 * eo.everyone.Count);
        }

        private void ChangeLanguage()
        {
            Text = Resource.ViewOption;
            labelLevel.Text = Resource.Magnitude;
            labelGain_.Text = Resource.Gain;
            labelPhase.Text = Resource.Phase;
            labelSelect.Text = Resource.Select;
            labelSPhase.Text = Resource.Phase;
            labelDelay.Text = Resource.Delay;
            // Centres each header over its 15 px checkbox: the column x plus 7, minus half the
            // label width. For example, a 29 px gain label gets 55 + 50 + 7 - 14 = 98.
            labelLevel.Left = baseX + 0 + 7 - (labelLevel.Width >> 1);
            labelGain_.Left = baseX + stepX + 7 - (labelGain_.Width >> 1);
            labelPhase.Left = baseX + stepX * 2 + 7 - (labelPhase.Width >> 1);
            labelDelay.Left = baseX + stepX * 4 + 7 - (labelDelay.Width >> 1);
            // Select and its phase sub-label share column 3 and are separated only by their
            // designer Y positions.
            labelSelect.Left = baseX + stepX * 3 + 7 - (labelSelect.Width >> 1);
            labelSPhase.Left = baseX + stepX * 3 + 7 - (labelSPhase.Width >> 1);
        }

        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            if (cmd == MSG_TYPE.Language) ChangeLanguage();
            return 0;
        }

        private void checkBox_Click(object sender, EventArgs e)
        {
            CheckBox sd = (CheckBox)sender;
            // Decodes the encoding set in ParaUpdata. For example, TabIndex 11 gives row 1, column
            // 5, which is the delay flag. Column 0 matches no case.
            int index = sd.TabIndex / 6;
            int thing = sd.TabIndex % 6;
            bool select = sd.Checked;
            switch (thing)
            {
                case 1:
                    eo.everyone[index].SumGain_ = select;
                    break;
                case 2:
                    eo.everyone[index].AvGain_ = select;
                    break;
                case 3:
                    eo.everyone[index].SumPhase = select;
                    break;
                case 4:
                    eo.everyone[index].FtPhase = select;
                    break;
                case 5:
                    eo.everyone[index].AvDelay = select;
                    break;
            }
            // BeginInvoke runs the callback asynchronously, so the click returns at once.
            if (func != null)
                func.BeginInvoke(index,null,null );
        }
    }
}
