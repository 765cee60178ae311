/*
 * Lays out a row of filter buttons with optional extras and turns clicks and vertical drags on
 * them into index-based callbacks. SetFilterNum resizes the button list and positions it, setting
 * each button's TabIndex to its list position; the handlers then use that TabIndex as the button's
 * index. Pressing or clicking a button focuses it and raises ButtonFilterClickEvent. Dragging an
 * ordinary button up or down toggles its height and raises ButtonFilterMovedEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public class PanelFilter : Panel
    {
        public int CountFt { get { return countFt; } }
        public int CountBt { get { return listBtn.Count; } }
        private int countFt = 0;

        List<ButtonFilter> listBtn = new List<ButtonFilter>();
        // The width the panel had before its first layout, which every layout divides.
        private int fullWidth;

        public PanelFilter()
        {
            countFt = 0;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "panelFilter";
            this.Size = new System.Drawing.Size(750, 72);
            this.TabIndex = 0;
            this.TabStop = false;
        }

        public void SetFilterNum(int numFt, bool enhlc, bool enfir)
        {
            // List order is the numFt filter buttons, then two buttons sized 68 high when enhlc is
            // set, then one last button when enfir is set.
            int btnNum = numFt + (enhlc ? 2 : 0) + (enfir ? 1 : 0);
            if (countFt == numFt && listBtn.Count == btnNum)
            {
                return;
            }
            countFt = numFt;
            // Surplus buttons are removed from the end and disposed, so lower indices keep their
            // existing buttons and handlers.
            while (listBtn.Count > btnNum)
            {
                ButtonFilter btn = listBtn[listBtn.Count - 1];
                listBtn.Remove(btn);
                this.Controls.Remove(btn);
                btn.Dispose();
            }
            while (listBtn.Count < btnNum)
            {
                ButtonFilter btn = new ButtonFilter();
                btn.Click += Button_Click;
                btn.MouseDown += Button_MouseDown;
                btn.MouseMove += Button_MouseMove;
                listBtn.Add(btn);
                this.Controls.Add(btn);
            }
            int w = 45;
            // Slot width is the panel's first width split across all buttons, clamped to 40..54;
            // a zero button count is treated as one slot.
            if (fullWidth == 0) fullWidth = this.Width;
            int leftW = fullWidth / Math.Max(btnNum, 1);
            if (leftW < 40)
            {
                leftW = 40;
            }
            else if (leftW > 54)
            {
                leftW = 54;
            }
            if (leftW < w + 2)
            {
                w = leftW - 2;
            }
            // Take a 750 first width, numFt 8 and both flags: 750/11 = 68, which clamps to 54, and
            // w stays 45. The enfir button then sits at x 2 and the first enhlc button at 56. The
            // filters run from 110 to 488, the second enhlc button sits at 542, and the panel
            // becomes 2 + 54*10 + 45 + 2 = 589 wide.
            int offL = 2 + (enhlc ? leftW : 0) + (enfir ? leftW : 0);
            for (int i = 0; i < numFt; i++)
            {
                listBtn[i].Location = new Point(offL + leftW * i, 12);
                listBtn[i].Width = w;
                listBtn[i].TabIndex = i;
            }

            //hlc
            offL = 2 + (enfir ? leftW : 0);
            if (enhlc)
            {
                listBtn[numFt].TabIndex = numFt;
                listBtn[numFt].Location = new Point(offL, 2);
                listBtn[numFt].Size = new Size(w, 68);
                listBtn[numFt + 1].TabIndex = numFt + 1;
                listBtn[numFt + 1].Location = new Point(offL + leftW * (numFt + 1), 2);
                listBtn[numFt + 1].Size = new Size(w, 68);
            }

            if (enfir)
            {
                listBtn[btnNum - 1].Location = new Point(2, 12);
                listBtn[btnNum - 1].Width = w;
                listBtn[btnNum - 1].TabIndex = btnNum - 1;
            }

            offL = 2 + leftW * (listBtn.Count - 1) + w + 2;
            this.Size = new Size(offL, 72);
        }

        /// <summary>
        /// Removing before adding keeps a repeated call with the same delegates from subscribing
        /// them twice.
        /// </summary>
        public void SetFilterBtn(ButtonFilterClick click, ButtonFilterMoved moved)
        {
            ButtonFilterClickEvent -= click;
            ButtonFilterMovedEvent -= moved;
            ButtonFilterClickEvent += click;
            ButtonFilterMovedEvent += moved;
        }

        public ButtonFilterClick ButtonFilterClickEvent;
        public ButtonFilterMoved ButtonFilterMovedEvent;

        Point pt;
        private void Button_Click(object sender, EventArgs e)
        {
            TimeIndex = ((Button)sender).TabIndex;
            FocusBtn(TimeIndex);
            ButtonFilterClickEvent?.Invoke(TimeIndex);
        }

        /// <summary>
        /// Remembers the cursor position as the drag origin. A complete click then also reaches
        /// Button_Click, so subscribers get the index from both handlers.
        /// </summary>
        private void Button_MouseDown(object sender, MouseEventArgs e)
        {
            pt = Cursor.Position;
            TimeIndex = ((Button)sender).TabIndex;
            FocusBtn(TimeIndex);
            ButtonFilterClickEvent?.Invoke(TimeIndex);
        }

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (((ButtonFilter)sender).TabIndex != TimeIndex)
            {
                return;
            }
            if (TimeIndex < 0 || TimeIndex >= this.CountBt)
            {
                return;
            }
            // The two enhlc buttons, present when at least two extras follow the filters, cannot
            // be dragged.
            if (CountBt - CountFt >= 2 && (TimeIndex == CountFt || TimeIndex == CountFt + 1))
            {
                return;
            }
            ButtonFilter btn = listBtn[TimeIndex];
            int timeH = 7;
            // This is the screen-space distance since the press or the last toggle. Pressing at Y
            // 300 and moving to 287 gives -13, which lifts a lowered button to Top 2. Resetting pt
            // means another 12 pixels are needed to toggle back.
            int offset = Cursor.Position.Y - pt.Y;
            if ((btn.Location.Y > timeH) && (offset < -12))
            {
                btn.Top = 2;
                pt = Cursor.Position;
                ButtonFilterMovedEvent?.Invoke(TimeIndex, true);
            }
            else if ((btn.Location.Y < timeH) && (offset > 12))
            {
                btn.Top = 12;
                pt = Cursor.Position;
                ButtonFilterMovedEvent?.Invoke(TimeIndex, false);
            }
        }

        int LastIndex = -1;
        public void FocusBtn(int dec)
        {
            // Only one button is shown focused: the previous one is cleared unless it is the same
            // button. An out-of-range dec such as -1 just clears and is still stored.
            if (LastIndex >= 0 && LastIndex < this.CountBt && LastIndex != dec)
            {
                listBtn[LastIndex].Focused = false;
            }
            if (dec >= 0 && dec < this.CountBt)
            {
                listBtn[dec].Focused = true;
            }
            LastIndex = dec;
        }

        public void SetBtn(int index, string text, bool en)
        {
            // The raised or lowered position (Top 2 or 12) applies to every button except the two
            // enhlc ones, matching what a drag would do.
            if (index < CountFt || index >= CountFt + 2 || CountBt - CountFt < 2)
            {
                listBtn[index].Top = en ? 2 : 12;
            }
            listBtn[index].Text = text;
            listBtn[index].Refresh();
        }

        public void SetBtn(int index, bool en)
        {
            if (index < 0 || index >= this.CountBt)
            {
                return;
            }
            listBtn[index].Enabled = en;
        }

        int TimeIndex = -1;
    }
}
