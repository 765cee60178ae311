using System;
using System.Drawing;
using System.Windows.Forms;
using SyveTro;

namespace WindowsFormsDSP
{
    /// <summary>
    /// A framed group of value rows for one input channel of the input calibration dialog: a
    /// heading (SetText) and, per row, a caption label[i] beside a value control panel[i]. The
    /// owner fills the rows and handles their values (Event).
    /// </summary>
    public class GroupButtonUion : GroupBoxEx
    {
        public Label[] label;
        public PanelBtnUion[] panel;
        private Label labelTitle;
        private Label labelName;

        public GroupButtonUion() : this(2)
        {
        }

        /// <summary>
        /// Rows sit 45 px apart under a 45 px heading, so two rows give the 215 x 145 group.
        /// </summary>
        public GroupButtonUion(int count)
        {
            this.Font = new Font("黑体", 12F);
            this.ForeColor = Color.LightGray;
            this.Size = new Size(215, 55 + 45 * count);
            this.TabStop = false;

            labelTitle = new Label();
            labelTitle.AutoSize = true;
            labelTitle.Location = new Point(10, 12);
            labelName = new Label();
            labelName.AutoSize = true;
            labelName.Location = new Point(100, 12);
            this.Controls.Add(labelTitle);
            this.Controls.Add(labelName);

            label = new Label[count];
            panel = new PanelBtnUion[count];
            for (int i = 0; i < count; i++)
            {
                int y = 45 + 45 * i;
                label[i] = new Label();
                label[i].AutoSize = true;
                label[i].Location = new Point(10, y + 8);
                panel[i] = new PanelBtnUion();
                panel[i].Location = new Point(92, y);
                this.Controls.Add(label[i]);
                this.Controls.Add(panel[i]);
            }
        }

        /// <summary>
        /// title is what the group holds, name the channel it belongs to.
        /// </summary>
        public void SetText(string title, string name)
        {
            this.Text = title + " " + name;
            labelTitle.Text = title;
            labelName.Text = name;
            labelName.Left = labelTitle.Right + 6;
            // A long heading widens the group rather than running over its frame.
            this.Width = Math.Max(this.Width, labelName.Right + 10);
        }

        /// <summary>
        /// click is raised by a click on the group or its captions, change by every value control.
        /// </summary>
        public void Event(EventHandler click, UionValueChange change)
        {
            this.Click += click;
            labelTitle.Click += click;
            labelName.Click += click;
            for (int i = 0; i < label.Length; i++)
            {
                label[i].Click += click;
                panel[i].ValueChange += change;
            }
        }
    }
}
