/*
 * A flat two-state button whose Checked property sets both its colours and, optionally, its
 * caption. Setting Checked paints the background and every flat-appearance colour with
 * CheckedColor or UnCheckColor, so hovering or pressing does not change its look. The two colour
 * setters reassign Checked to itself so that the new colour is painted at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public class ButtonCheck : Button
    {
        /// <summary>
        /// Captions for the two states: index 0 is shown when unchecked and index 1 when checked.
        /// The array is ignored unless it holds at least two entries.
        /// </summary>
        public string[] TextArray;

        protected bool check;
        private Color _CheckedColor = UserColor.BtnChecked;
        private Color _UnCheckColor = UserColor.BtnDefault;

        public ButtonCheck()
        {
            this.BackColor = UserColor.BtnDefault;
            FlatAppearance.BorderSize = 0;
            this.FlatAppearance.BorderColor = UserColor.BtnDefault;
            this.FlatAppearance.MouseDownBackColor = UserColor.BtnDefault;
            this.FlatAppearance.MouseOverBackColor = UserColor.BtnDefault;

            this.FlatStyle = FlatStyle.Flat;
            this.ForeColor = Color.LightGray;

            this.Font = new Font("微软雅黑", 6.5f);
            this.Size = new Size(110, 35);
            this.TabIndex = 0;
            this.UseVisualStyleBackColor = false;
        }

        [Browsable(true), Description("Checked颜色"), Category("自定义分组")]
        public Color CheckedColor
        {
            get
            {
                return _CheckedColor;
            }
            set
            {
                _CheckedColor = value;
                Checked = Checked;  //此处刷新按钮颜色
            }
        }
        [Browsable(true), Description("UnCheck颜色"), Category("自定义分组")]
        public Color UnCheckColor
        {
            get
            {
                return _UnCheckColor;
            }
            set
            {
                _UnCheckColor = value;
                Checked = Checked;  //此处刷新按钮颜色
            }
        }
        public bool Checked
        {
            get
            {
                return check;
            }
            set
            {
                check = value;
                Color color = value ? CheckedColor : UnCheckColor;
                this.BackColor = color;
                this.FlatAppearance.BorderColor = color;
                // Hover and press colours are set to the same value as the background, so the flat
                // button keeps one colour under the mouse.
                this.FlatAppearance.MouseDownBackColor = color;
                this.FlatAppearance.MouseOverBackColor = color;
                // Assigning TextArray alone does not change the caption; the caption changes only
                // the next time Checked is set.
                if (null != TextArray && TextArray.Length >= 2)
                {
                    this.Text = TextArray[value ? 1 : 0];
                }
            }
        }
    }
}
