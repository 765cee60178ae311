/*
 * A row of filter buttons with optional low-cut, high-cut and FIR buttons, rebuilt by
 * SetFilterNum. Each button's TabIndex identifies it: filters are 0 to numFt−1, low-cut numFt,
 * high-cut numFt+1 and FIR numFt+2. The list holds the filters first, then low-cut, high-cut and
 * FIR. A press or click focuses a button and reports its TabIndex through ButtonFilterClickEvent.
 * Dragging a filter or FIR button moves it between the raised and lowered rows and reports that
 * through ButtonFilterMovedEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SyveTro
{
    public class PanelFilter : Panel
    {
        /// <summary>
        /// Number of plain filter buttons; CountBt counts all buttons, including the optional ones.
        /// </summary>
        private int countFt;
        public int CountFt { get { return countFt; } }
        public int CountBt { get { return listBtn.Count; } }
        private List<ButtonFilter> listBtn = new List<ButtonFilter>();
       
        public PanelFilter()
        {
            countFt = 0;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "panelFilter";
            this.Size = new System.Drawing.Size(750, 72);
            this.TabIndex = 0;
            this.TabStop = false;
        }
        /// <summary>
        /// LastIndex is the list position of the focused button. TimeIndex is the TabIndex of the
        /// last pressed button, which MouseMove compares against.
        /// </summary>
        private int LastIndex = -1;
        private int TimeIndex = -1;
        private bool lastLc, lastHc, lastFir;
        // The width the panel had before its first layout, which every layout divides.
        private int fullWidth;
        public void SetFilterNum(int numFt)
        {
            SetFilterNum(numFt, false, false, false);
        }
        public void SetFilterNum(int numFt, bool enlc, bool enhc, bool enfir)
        {
            // Total buttons: 10 filters with low-cut and FIR enabled make 12.
            int count = numFt + (enlc ? 1 : 0) + (enhc ? 1 : 0) + (enfir ? 1 : 0);
            // Layout is redone only when the counts or the enabled buttons change.
            if (countFt == numFt && listBtn.Count == count && lastLc == enlc && lastHc == enhc && lastFir == enfir)
                return;
            countFt = numFt;
            lastLc = enlc; lastHc = enhc; lastFir = enfir;
            // Extra buttons are removed from the end and disposed. Missing ones are appended with
            // the click and two mouse handlers attached.
            while (listBtn.Count > count)
            {
                ButtonFilter filterBtn = listBtn[listBtn.Count - 1];
                listBtn.Remove(filterBtn);
                this.Controls.Remove(filterBtn);
                filterBtn.Dispose();
            }
            while (listBtn.Count < count)
            {
                ButtonFilter filterBtn = new ButtonFilter();
                filterBtn.Click += Button_Click;
                filterBtn.MouseDown += Button_MouseDown;
                filterBtn.MouseMove += Button_MouseMove;
                listBtn.Add(filterBtn);
                this.Controls.Add(filterBtn);
            }
            int width = 45;
            // Example: 750 / 12 = 62, clamped to 54, with buttons 45 wide. 750 / 18 = 41, so
            // buttons are 39 wide.
            if (fullWidth == 0) fullWidth = this.Width;
            int btw = fullWidth / Math.Max(count, 1);
            if (btw < 40) btw = 40;
            if (btw > 54) btw = 54;
            if (btw < 47)
                width = btw - 2;
            // Filters start after the FIR and low-cut slots to their left. With both enabled and
            // btw at 54, the first filter is at x = 110.
            int dx = 2 + (enlc ? btw : 0) + (enfir ? btw : 0);
            for (int i = 0; i < numFt; i++)
            {
                // Filters start in the lowered row at y = 12.
                listBtn[i].Location = new Point(dx + btw * i, 12);
                listBtn[i].Width = width;
                listBtn[i].TabIndex = i;
            }


            // Low-cut sits just right of FIR, and high-cut comes right after the last filter; both
            // are 68 tall from y = 2. FIR is leftmost at x = 2.
            dx = 2 + (enfir ? btw : 0);
            // ix walks the list past the filters. High-cut's list position is therefore numFt or
            // numFt+1, depending on low-cut, while its TabIndex stays numFt+1.
            int ix = numFt;
            if (enlc)
            {
                listBtn[ix].TabIndex = numFt;
                listBtn[ix].Location = new Point(dx, 2);
                listBtn[ix].Size = new Size(width, 68);
                ix++;
            }
            if (enhc)
            {
                listBtn[ix].TabIndex = numFt + 1;
                listBtn[ix].Location = new Point(dx + btw * (numFt + (enlc ? 1 : 0)), 2);
                listBtn[ix].Size = new Size(width, 68);
                ix++;
            }
            if (enfir)
            {
                listBtn[ix].Location = new Point(2, 12);
                listBtn[ix].Width = width;
                listBtn[ix].TabIndex = numFt + 2;
            }
            dx = 2 + btw * (listBtn.Count - 1) + width + 2;
            // The panel shrinks to fit the buttons: 12 buttons of 54/45 give 2 + 594 + 45 + 2 =
            // 643. A later call still divides the first width, 750.
            this.Size = new Size(dx, 72);
        }
        public ButtonFilterClick ButtonFilterClickEvent;
        public ButtonFilterMoved ButtonFilterMovedEvent;
       
        /// <summary>
        /// Removing before adding keeps a handler from being attached twice when this is called
        /// again with the same delegates.
        /// </summary>
        public void SetFilterBtn(ButtonFilterClick click, ButtonFilterMoved moved)
        {
            ButtonFilterClickEvent -= click;
            ButtonFilterMovedEvent -= moved;
            ButtonFilterClickEvent += click;
            ButtonFilterMovedEvent += moved;
        }
        private void Button_Click(object sender, EventArgs e)
        {
            TimeIndex = ((Button)sender).TabIndex;
            FocusBtn(TimeIndex);
            ButtonFilterClickEvent?.Invoke(TimeIndex);
        }
        private Point pt;
        /// <summary>
        /// Both a press and a click report the TabIndex, so the handler runs on press as well. The
        /// press also records the cursor position that drags are measured from.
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
            // Only a left-button drag that started on this same button is handled.
            if (e.Button == MouseButtons.Left)
            {
                if (((ButtonFilter)sender).TabIndex != TimeIndex) return;
            }
            else
            {
                return;
            }
            // Low-cut and high-cut (TabIndex CountFt and CountFt+1) cannot be dragged.
            if (TimeIndex < 0 || TimeIndex > CountFt + 2)
                return;
            if (TimeIndex == CountFt || TimeIndex == CountFt + 1)
                return;
            ButtonFilter btn = (ButtonFilter)sender;
            const int dis = 7;
            int dy = Cursor.Position.Y - pt.Y;
            // A lowered button (top 12) dragged more than 12 pixels up is raised to top 2 and
            // reported as true. A raised button dragged more than 12 pixels down is lowered and
            // reported as false. The start point is reset, so the next move is measured from here.
            if (btn.Location.Y > dis && dy < -12)
            {
                btn.Top = 2;
                pt = Cursor.Position;
                ButtonFilterMovedEvent?.Invoke(TimeIndex, true);
                return;
            }
            if (btn.Location.Y < dis && dy > 12)
            {
                btn.Top = 12;
                pt = Cursor.Position;
                ButtonFilterMovedEvent?.Invoke(TimeIndex, false);
                return;
            }
        }
        public void FocusBtn(int dec)
        {
            // dec is a TabIndex, as the click event reports it; find that button in the list.
            dec = listBtn.FindIndex(b => b.TabIndex == dec);
            // The previous focus is cleared only when it is a different button. An unknown
            // TabIndex gives −1, which clears focus and focuses nothing.
            if (LastIndex >= 0 && LastIndex < CountBt && LastIndex != dec)
            {
                listBtn[LastIndex].Focused = false;
                listBtn[LastIndex].Refresh();
            }
            if (dec >= 0 && dec < CountBt)
            {
                listBtn[dec].Focused = true;
                listBtn[dec].Refresh();
            }
            LastIndex = dec;
        }
        /// <summary>
        /// index is a list position. Only filter and FIR buttons move: en true raises them to top 2
        /// and false lowers them to 12, matching the drag states. Low-cut and high-cut keep their
        /// tall position.
        /// </summary>
        public void SetBtn(int index, string text, bool en)
        {
            if (listBtn[index].TabIndex < CountFt || listBtn[index].TabIndex >= CountFt + 2)
                listBtn[index].Top = en ? 2 : 12;
            listBtn[index].Text = text;
            listBtn[index].Refresh();
        }
        
        public void SetBtn(int index, bool en)
        {
            // Out-of-range positions are ignored.
            if (index < 0 || index >= CountBt)
                return;
            listBtn[index].Enabled = en;
        }
    }
}
