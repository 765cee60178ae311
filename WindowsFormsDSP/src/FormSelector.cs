/*
 * Builds a borderless popup panel that sits inside a parent control and offers one of several
 * button lists, chosen by the chan number passed to the constructor: device types, routing
 * choices, operating modes, numbers 1 to 254 on the IP page, a factory preset tree, or status
 * options. The constructor calls one Cread* builder, which appends buttons to PanelBtns in a fixed
 * order. It then sizes the form, places it above the given point and paints a callout outline
 * whose pointer aims back at that point. Type, Rout and IP selections are kept as indexes into
 * PanelBtns, so they rely on that build order, and clicks on those buttons raise BtnClick. The
 * preset tree expands and collapses rows in a scrolling panel and raises MessageEvent with a LOAD
 * message when a leaf row or the options button is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using SyveTro;
using WindowsFormsDSP.UserMessage;
namespace WindowsFormsDSP {

	public class FormSelector : Form, IBaseMsg {

		/// <summary>
		/// Raised after a type, routing or IP button is clicked, with that PanelBtn as sender so
		/// handlers can read its Chan.
		/// </summary>
		public event EventHandler BtnClick;

		/// <summary>
		/// Selector kind passed to the constructor; it picks the builder and the title
		/// MainTexts[Chan - 1].
		/// </summary>
		public int Chan;
		/// <summary>
		/// Horizontal position of the caller's point relative to the form's left edge; OnPaint
		/// draws the outline's pointer tip there.
		/// </summary>
		private int mx;
		private PanelBtnImage BtnClose;
		/// <summary>
		/// All buttons of the chosen page in creation order. Setters and click handlers address
		/// them by fixed position, so the order of Add calls in each builder matters.
		/// </summary>
		private List<PanelBtn> PanelBtns;
		/// <summary>
		/// Group headings for the operating page, and the y at which each heading's bottom edge is
		/// drawn; both stay null on other pages, which OnPaint checks through groupT.
		/// </summary>
		private string[] groupT;
		private int[] groupY;
		private static readonly string[] NetworkMode = { "Redundancy Disabled", "Redundancy  Enabled" };
		private static readonly string[] NetworkRSTP = { "RSTP Disabled", "RSTP  Enabled" };
		private static readonly string[] P1_Media = { "P1 Media Player Disabled", "P1 Media Player  Enabled" };
		private static readonly string[] P1_Mic = { "P1 Live Mode Disabled", "Mic 1", "Mic 1-2", "Mic 1-3", "Mic 1-4" };
		private static readonly string[] LA2Xi = { "SE|SE|SE|SE", "BTL|SE|SE", "SE|SE|BTL", "BTL|BTL", "PBTL" };

		private readonly string[] Types = { "LA4", "LA8", "LA2Xi", "LA4X", "LA12X", "LA7.16i" };
		private int type;
		/// <summary>
		/// The setter unchecks the previously selected button and checks PanelBtns[value]. It is
		/// valid only on pages built by CreadType, where the six type buttons are the first
		/// entries, so value must be 0 to 5.
		/// </summary>
		public int Type {
			set {
				PanelBtns[type].Checked = false;
				type = value;
				PanelBtns[type].Checked = true;
			}
			get { return type; }
		}
		/// <summary>
		/// Selects the type whose name matches exactly; an unknown name leaves the selection
		/// unchanged.
		/// </summary>
		public void SetType(string value) {
			for (int i = 0; i < Types.Length; ++i) {
				if (string.Equals(Types[i], value)) {
					Type = i;
					return;
				}
			}
		}
		/// <summary>
		/// Stacks one button per type, with rounded corners on the first and last. Example: W = 160
		/// gives buttons 120 wide at x = 20 and y = 30, 60, ... 180, and H = 30 + 30 + 30 * 6 =
		/// 240, which leaves 30 px above and below the column.
		/// </summary>
		private void CreadType(int W, out int H) {
			int count = Types.Length;

			int w = W - 40, h = 30; ;
			int x = (W - w) / 2, y;
			H = 30 + 30 + 30 * count;
			for (int i = 0; i < count; ++i){
				PanelBtn btn = PanelBtn.RectangleB(w, h, UserColor.DspxChanEn, BtnType_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.CheckedEnable = false;
				btn.Text = Types[i];
				btn.Chan = i;

				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_DW;
				y = 30 + h * i;
				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
			}
		}
		/// <summary>
		/// Moves the check mark to the clicked button, using its Chan as the new type index, then
		/// forwards the click to BtnClick subscribers. Clicking the current type keeps it checked.
		/// </summary>
		private void BtnType_Click(object sender, EventArgs e) {
			int k = ((PanelBtn)sender).Chan;
			if(type!=k){
				PanelBtns[type].Checked = false;
			}
			type = k;
			((PanelBtn)sender).Checked = true;

			if (BtnClick != null) BtnClick(sender, e);
		}

		/// <summary>
		/// Display labels for the routing buttons; RoutingSample is a public short form with the
		/// same nine positions.
		/// </summary>
		static readonly string[] Routing = new string[] { "A", "B", "A + B", "A - B", "C", "D", "C + D", "C - D", "A + B + C + D" };
		public static readonly string[] RoutingSample = new string[] { "A", "B", "A+", "A-", "C", "D", "C+", "C-", "X" };

		private int rout;
		/// <summary>
		/// Same rule as Type: it is valid only on routing pages, where PanelBtns[0..8] are the
		/// routing buttons.
		/// </summary>
		public int Rout {
			set {
				PanelBtns[rout].Checked = false;
				rout = value;
				PanelBtns[rout].Checked = true;
			}
			get { return rout; }
		}
		/// <summary>
		/// Same layout as CreadType for the nine routing labels: W = 210 gives 170-px buttons at x
		/// = 20 and H = 60 + 30 * 9 = 330.
		/// </summary>
		private void CreadRouting(int W, out int H) {
			int count = Routing.Length;

			int w = W - 40, h = 30; ;
			int x = (W - w) / 2, y;
			H = 30 + 30 + 30 * count;
			for (int i = 0; i < count; ++i) {
				PanelBtn btn = PanelBtn.RectangleB(w, h, UserColor.DspxChanEn, BtnRouting_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.CheckedEnable = false;
				btn.Text = Routing[i];
				btn.Chan = i;

				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_DW;
				y = 30 + h * i;
				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
			}
		}
		private void BtnRouting_Click(object sender, EventArgs e) {
			int k = ((PanelBtn)sender).Chan;
			if (rout != k)
			{
				PanelBtns[rout].Checked = false;
			}
			rout = k;
			((PanelBtn)sender).Checked = true;

			if (BtnClick != null) BtnClick(sender, e);
		}

		/// <summary>
		/// Lays out five centred 220-px button groups under three headings. PanelBtns ends up as
		/// 0-1 network mode, 2-3 RSTP, 4-5 media player, 6-10 live mode and 11-15 output modes, and
		/// the click handlers below depend on these indexes. Tracing y: network rows are at 50 and
		/// 80 and RSTP rows at 118 and 148. The media heading and rows are at 202 and 232, live
		/// mode at 270 and 300, and the output heading at 355. Its five rows end at 505, inside the
		/// 535 height set by the constructor.
		/// </summary>
		private void CreadOperating(int W, int H) {
			const int width = 220, height = 30;
			int x = (W - width) / 2, y;

			groupT = new string[] { "Network Mode", "P1 MPLand Live Mode", "LA2Xi Output Modes"};
			groupY = new int[3];
			string[] STL;
			int count;
			groupY[0] = 50;
			STL = NetworkMode;
			count = STL.Length;
			y = 50;
			for (int i = 0; i < count; ++i) {
				PanelBtn btn = PanelBtn.RectangleB(width, height, UserColor.DspxChanEn, BtnRedundancy_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.CheckedEnable = false;
				btn.Text = STL[i];
				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_DW;

				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
				y += height;
			}
			STL = NetworkRSTP;
			count = STL.Length;
			y += 8;
			for (int i = 0; i < count; ++i) {
				PanelBtn btn = PanelBtn.RectangleB(width, height, UserColor.DspxChanEn, BtnRSTP_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.CheckedEnable = false;
				btn.Text = STL[i];
				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_DW;

				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
				y += height;
			}

			STL = P1_Media;
			count = STL.Length;
			groupY[1] = y + 24;
			y = y + 24;
			for (int i = 0; i < count; ++i)
			{
				PanelBtn btn = PanelBtn.RectangleB(width, height, UserColor.DspxChanEn, BtnMedia_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.Text = STL[i];
				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_DW;

				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
				y += height;
			}
			STL = P1_Mic;
			count = STL.Length;
			y += 8;
			for (int i = 0; i < count; ++i) {
				PanelBtn btn = PanelBtn.RectangleB(width, height, UserColor.DspxChanEn, Btn_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.Text = STL[i];

				// Entries after the first form a second row of four 55-px buttons, and 4 * 55 =
				// 220 fills the group width. This loop does not advance y, which is why the next
				// group starts 85 px down, covering both 30-px rows plus a gap.
				if (i > 0) btn.Font = new Font("微软雅黑", 8.5f);
				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == 1) btn.RoundStyle = RoundStyle.RD_LF;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_RT;

				if (i == 0)
				{
					btn.Location = new Point(x, y);
				}
				else
				{
					btn.Location = new Point(x + 55 * (i - 1), y + height);
					btn.Width = 55;
				}
				PanelBtns.Add(btn);
			}

			STL = LA2Xi;
			count = STL.Length;
			groupY[2] = y + 85;
			y = y + 85;
			for (int i = 0; i < count; ++i) {
				PanelBtn btn = PanelBtn.RectangleB(width, height, UserColor.DspxChanEn, BtnOutput_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.CheckedEnable = false;
				btn.Text = STL[i];
				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_DW;

				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
				y += height;
			}
		}
		/// <summary>
		/// 被冗余模式
		/// </summary>
		private void BtnRedundancy_Click(object sender, EventArgs e) {
			// Acts as a radio pair: the clicked one of PanelBtns[0] and [1] is checked and the
			// other cleared. Nothing changes while the first is disabled.
			if (PanelBtns[0].Enabled) {
				PanelBtns[0].Checked = (sender == PanelBtns[0]);
				PanelBtns[1].Checked = (sender == PanelBtns[1]);
			}
		}
		/// <summary>
		/// rstp模式
		/// </summary>
		private void BtnRSTP_Click(object sender, EventArgs e) {
			// Same radio-pair rule for the RSTP buttons at indexes 2 and 3.
			if (PanelBtns[2].Enabled) {
				PanelBtns[2].Checked = (sender == PanelBtns[2]);
				PanelBtns[3].Checked = (sender == PanelBtns[3]);
			}
		}
		/// <summary>
		/// Media模式
		/// </summary>
		private void BtnMedia_Click(object sender, EventArgs e)
		{
            // Same radio-pair rule for the media buttons at indexes 4 and 5.
            if (PanelBtns[4].Enabled)
            {
                PanelBtns[4].Checked = (sender == PanelBtns[4]);
                PanelBtns[5].Checked = (sender == PanelBtns[5]);
            }
        }
		/// <summary>
		/// LA2x
		/// </summary>
		private void BtnOutput_Click(object sender, EventArgs e) {
            // Five-way radio group over the output-mode buttons 11 to 15, gated on the first one
            // being enabled.
            if (PanelBtns[11].Enabled)
            {
                PanelBtns[11].Checked = (sender == PanelBtns[11]);
                PanelBtns[12].Checked = (sender == PanelBtns[12]);
                PanelBtns[13].Checked = (sender == PanelBtns[13]);
                PanelBtns[14].Checked = (sender == PanelBtns[14]);
                PanelBtns[15].Checked = (sender == PanelBtns[15]);
            }
        }

		/// <summary>
		/// Selected number from 1 to 254, or 0 before any selection; the button for value n sits at
		/// PanelBtns[n - 1].
		/// </summary>
		private int ip;
		public int IP {
			set {
				// Only a nonzero previous value has a button to clear. The new value must be 1 to
				// 254, or the index is out of range.
				if (ip > 0) PanelBtns[ip - 1].Checked = false;
				ip = value;
				PanelBtns[ip - 1].Checked = true;
			}
			get { return ip; }
		}
		/// <summary>
		/// Grid of 254 numbered 32-px buttons on a 34-px pitch, 20 per row across 13 rows. Example:
		/// number 254 is i = 253, so x = 25 + 13 * 34 = 467 and y = 45 + 12 * 34 = 453.
		/// </summary>
		private void CreadIp(int W, int H) {
			for (int i = 0; i < 254; ++i) {
				PanelBtn btn = PanelBtn.RectangleB(32, 32, UserColor.DspxChanEn, BtnIP_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.CheckedEnable = false;
				btn.Chan = i + 1;
				btn.Text = (i + 1).ToString();

				int x = 25 + i % 20 * 34, y = 45 + i / 20 * 34;
				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
			}
		}
		/// <summary>
		/// Chan holds the number itself, so the previous button is at ip - 1; the ip &gt; 0 test
		/// skips clearing when nothing was selected yet.
		/// </summary>
		private void BtnIP_Click(object sender, EventArgs e) {
			int k = ((PanelBtn)sender).Chan;
			if (ip > 0 && ip != k) {
				PanelBtns[ip - 1].Checked = false;
			}
			ip = k;
			((PanelBtn)sender).Checked = true;

			if (BtnClick != null) BtnClick(sender, e);
		}

		/// <summary>
		/// FactPresetBtns mirrors FactPresetPanel.Controls one to one and in the same order, so a
		/// list index is also a child index. Each row's Chan gives its tree depth: 0 top level, 1
		/// second level, 2 leaf preset.
		/// </summary>
		private TreeNode[] RootNodes;
		private List<PanelBtn> FactPresetBtns;
		private FlowLayoutPanel FactPresetPanel;
		/// <summary>
		/// Places the options button at the top, then a scrolling flow panel from y = 70 to 30 px
		/// above the bottom. The panel holds one collapsed "+ name" row per tree root, each 25 px
		/// narrower than the panel.
		/// </summary>
		private void CreadPreset(int W, int H) {
			int w = W - 40, h = 30; ;
			int x = (W - w) / 2, y;

			PanelBtn btn;
			btn = PanelBtn.RectangleB(w, h, UserColor.DspxChanEn, BtnPreset_Click);
			btn.BackColor = UserColor.DspxFormBack;
			btn.CheckedEnable = false;
			btn.Text = "More Preset Options";
			btn.Location = new Point(x, 30); PanelBtns.Add(btn);

			y = 70;
			FactPresetBtns = new List<PanelBtn>();
			FactPresetPanel = new FlowLayoutPanel();
			FactPresetPanel.Margin = new Padding(0);
			FactPresetPanel.AutoSize = false;
			FactPresetPanel.AutoScroll = true;

			FactPresetPanel.Location = new Point(x, y);
			FactPresetPanel.Size = new Size(w, H - y - 30);
			w = W - 40 - 25; h = 20;
			RootNodes = FormLoader.CreateFactPresetTree();
			for (int i = 0; i < RootNodes.Length; ++i) {
				btn = PanelBtn.RectangleB(w, h, UserColor.DspxPreset, BtnFactor_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.ForeColor = UserColor.DspxPanlFore;
				btn.BorderColor = UserColor.DspxLpstLine;
				btn.CheckColor = UserColor.DspxPageLine;
				btn.TextAlign = ContentAlignment.MiddleLeft;
				btn.Margin = new Padding(0);
				btn.CheckedEnable = false;
				btn.Chan = 0;
				btn.Text = "+ " + RootNodes[i].Text;
				FactPresetBtns.Add(btn);
				FactPresetPanel.Controls.Add(btn);
			}
		}
		/// <summary>
		/// Sends the clicked button's text as a LOAD message; the options button and every leaf
		/// preset row both use this handler.
		/// </summary>
		private void BtnPreset_Click(object sender, EventArgs e) {
			string txt = ((PanelBtn)sender).Text;
			if (MessageEvent != null) MessageEvent(new P2P(MsgSource.Null), MSG_TYPE.LOAD, new OneValueMessage<string>(txt));
		}
		/// <summary>
		/// Finds the root whose text equals factor and inserts one "  + name" row per child
		/// directly after row index, in both the list and the panel's child order, then scrolls.
		/// Rows copy their size from FactPresetBtns[0]. An unknown factor adds nothing.
		/// </summary>
		private void AddSpeaker(int index, string factor) {
			TreeNode speaker = null;
			foreach (TreeNode root in RootNodes) {
				if (root.Text == factor) {
					speaker = root;
					break;
				}
			}
			if (speaker == null) return;

			FactPresetPanel.SuspendLayout();
			int w = FactPresetBtns[0].Width, h = FactPresetBtns[0].Height;
			PanelBtn btn;
			for (int i = 0; i < speaker.Nodes.Count; ++i) {
				btn = PanelBtn.RectangleB(w, h, UserColor.DspxPreset, BtnSpeaker_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.ForeColor = UserColor.DspxPanlFore;
				btn.BorderColor = UserColor.DspxLpstLine;
				btn.CheckColor = UserColor.DspxPageLine;
				btn.TextAlign = ContentAlignment.MiddleLeft;
				btn.Margin = new Padding(0);
				btn.CheckedEnable = false;
				btn.Chan = 1;
				btn.Text = "  + " + speaker.Nodes[i].Text;
				FactPresetPanel.Controls.Add(btn);
				FactPresetPanel.Controls.SetChildIndex(btn, index + 1 + i);

				FactPresetBtns.Insert(index + 1 + i, btn);
			}
			FactPresetPanel.ResumeLayout(true);
			FactPresetPanel_ScrollEnd();
		}
		/// <summary>
		/// Removes each row after index whose Chan is above 0, which is the whole run of
		/// second-level and leaf rows under one top-level row. It stops at the next top-level row
		/// or the end.
		/// </summary>
		private void DelSpeaker(int index) {
			++index;
			FactPresetPanel.SuspendLayout();
			while (index < FactPresetBtns.Count && FactPresetBtns[index].Chan > 0) {
				PanelBtn btn = FactPresetBtns[index];
				FactPresetBtns.RemoveAt(index);
				FactPresetPanel.Controls.RemoveAt(index);
				btn.Dispose();
			}
			FactPresetPanel.ResumeLayout(true);
		}
		/// <summary>
		/// Finds the root named factor, then its child named speaker, and inserts that child's
		/// children as leaf rows with Chan 2 after row index. These rows are wired to
		/// BtnPreset_Click, so clicking one loads it.
		/// </summary>
		private void AddSpeakerPreset(int index, string factor, string speaker) {
			TreeNode speakerPreset = null;
			foreach (TreeNode root in RootNodes) {
				if (root.Text == factor) {
					speakerPreset = root;
					break;
				}
			}
			if (speakerPreset == null) return;
			foreach (TreeNode speakerChil in speakerPreset.Nodes) {
				if (speakerChil.Text == speaker) {
					speakerPreset = speakerChil;
					break;
				}
			}
			if (speakerPreset == null) return;

			FactPresetPanel.SuspendLayout();

			int w = FactPresetBtns[0].Width, h = FactPresetBtns[0].Height;
			PanelBtn btn;
			for (int i = 0; i < speakerPreset.Nodes.Count; ++i) {
				btn = PanelBtn.RectangleB(w, h, UserColor.DspxPreset, BtnPreset_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.ForeColor = UserColor.DspxPanlFore;
				btn.BorderColor = UserColor.DspxLpstLine;
				btn.CheckColor = UserColor.DspxPageLine;
				btn.Margin = new Padding(0);
				btn.CheckedEnable = false;
				btn.Chan = 2;
				btn.Text = speakerPreset.Nodes[i].Text;
				FactPresetPanel.Controls.Add(btn);
				FactPresetPanel.Controls.SetChildIndex(btn, index + 1 + i);
				FactPresetBtns.Insert(index + 1 + i, btn);
			}
			FactPresetPanel.ResumeLayout(true);
			FactPresetPanel_ScrollEnd();
		}
		/// <summary>
		/// Like DelSpeaker, but keeps second-level rows: removal stops at the first row with Chan 0
		/// or 1.
		/// </summary>
		private void DelSpeakerPreset(int index) {
			++index;
			FactPresetPanel.SuspendLayout();
			while (index < FactPresetBtns.Count && FactPresetBtns[index].Chan > 1) {
				PanelBtn btn = FactPresetBtns[index];
				FactPresetBtns.RemoveAt(index);
				FactPresetPanel.Controls.RemoveAt(index);
				btn.Dispose();
			}
			FactPresetPanel.ResumeLayout(true);
		}
		/// <summary>
		/// Moves the scroll position using the current position and the visible height, so freshly
		/// inserted rows come into view.
		/// </summary>
		private void FactPresetPanel_ScrollEnd() {
			int y = FactPresetPanel.AutoScrollPosition.Y;
			int h = FactPresetPanel.ClientRectangle.Height;
			FactPresetPanel.AutoScrollPosition = new Point(0, y + h);
		}
		/// <summary>
		/// Keeps at most one top-level row expanded: an expanded row other than the clicked one is
		/// collapsed first and its children removed. Only after that removal is the clicked row's
		/// index looked up, because deleting rows above it shifts its position. The clicked row
		/// then toggles; when expanding, Substring(2) cuts the "- " prefix to get the root name.
		/// </summary>
		private void BtnFactor_Click(object sender, EventArgs e) {
			PanelBtn btn1 = (PanelBtn)sender;
			PanelBtn btn0 = FactPresetBtns.Find(a => a.Chan == 0 && a.Checked);
			int index;
			if (btn0 != null && btn0 != btn1) {
				btn0.Checked = false;
				btn0.Text = btn0.Text.Replace('-', '+');
				btn0.Refresh();
				index = FactPresetBtns.FindIndex(a => a == btn0);
				DelSpeaker(index);
			}
			btn1.Checked = !btn1.Checked;
			index = FactPresetBtns.FindIndex(a => a == btn1);
			if (btn1.Checked) {
				btn1.Text = btn1.Text.Replace('+', '-');
				AddSpeaker(index, btn1.Text.Substring(2));
			}
			else {
				btn1.Text = btn1.Text.Replace('-', '+');
				btn1.Refresh();
				DelSpeaker(index);
			}
		}
		/// <summary>
		/// Same one-open rule one level down. The expanded top-level row supplies the first name,
		/// and cutting the clicked row's four-character "  - " prefix gives the second. A
		/// second-level row only exists under an expanded top-level row, so factor is found.
		/// </summary>
		private void BtnSpeaker_Click(object sender, EventArgs e) {
			PanelBtn btn1 = (PanelBtn)sender;
			PanelBtn btn0 = FactPresetBtns.Find(a => a.Chan == 1 && a.Checked);
			PanelBtn factor = FactPresetBtns.Find(a => a.Chan == 0 && a.Checked);
			int index;
			if (btn0 != null && btn0 != btn1) {
				btn0.Checked = false;
				btn0.Text = btn0.Text.Replace('-', '+');
				btn0.Refresh();
				index = FactPresetBtns.FindIndex(a => a == btn0);
				DelSpeakerPreset(index);
			}
			btn1.Checked = !btn1.Checked;
			index = FactPresetBtns.FindIndex(a => a == btn1);
			if (btn1.Checked) {
				btn1.Text = btn1.Text.Replace('+', '-');
				AddSpeakerPreset(index, factor.Text.Substring(2), btn1.Text.Substring(4));
			}
			else {
				btn1.Text = btn1.Text.Replace('-', '+');
				btn1.Refresh();
				DelSpeakerPreset(index);
			}
		}
		/// <summary>
		/// Depth-first search that compares text only on leaf nodes, so a node with children is
		/// never returned even if its text matches. It returns the first match or null; the
		/// overload below does the same for a TreeNodeCollection.
		/// </summary>
		private TreeNode NodeFind(TreeNode[] nodes, string txt) {
			foreach (TreeNode node in nodes) {
				if (node.Nodes.Count > 0) {
					TreeNode t = NodeFind(node.Nodes, txt);
					if (t != null) return t;
				}
				else {
					if (node.Text == txt) return node;
				}
			}
			return null;
		}
		private TreeNode NodeFind(TreeNodeCollection nodes, string txt) {
			foreach (TreeNode node in nodes) {
				if (node.Nodes.Count > 0) {
					TreeNode t = NodeFind(node.Nodes, txt);
					if (t == null) continue;
					return t;
				}
				else {
					if (node.Text == txt) return node;
				}
			}
			return null;
		}
		/// <summary>
		/// Expands the tree path down to the leaf named name. The leaf's grandparent and parent
		/// give the top-level and second-level names, whose rows are found by substring match on
		/// their text and expanded in turn. The leaf must sit exactly two levels below a root,
		/// since node.Parent.Parent is read. An unknown name does nothing.
		/// </summary>
		public void SetPreset(string name) {
			TreeNode node = NodeFind(RootNodes, name);
			if (node != null) {
				string factor = node.Parent.Parent.Text;
				string speaker = node.Parent.Text;
				Predicate<PanelBtn> pFactor = a => a.Text.Contains(factor);
				Predicate<PanelBtn> pSpeaker = a => a.Text.Contains(speaker);
				int index;
				index = FactPresetBtns.FindIndex(pFactor);
				FactPresetBtns[index].Checked = true;
				AddSpeaker(index, factor);
				index = FactPresetBtns.FindIndex(pSpeaker);
				AddSpeakerPreset(index, factor, speaker);
			}
		}

		/// <summary>
		/// Stacks the eight status buttons from y = 65 in groups split after entries 1, 2, 4 and 6,
		/// with an 8-px gap and rounded corners at each group edge: the groups are {0,1}, {2},
		/// {3,4}, {5,6} and {7}. Example: 8 rows of 30 plus 4 gaps of 8 end at y = 337, under the
		/// 365 height. A PIN label, a text box preset to "0000" and a small ✕ button sit above the
		/// list and go straight into Controls, not PanelBtns.
		/// </summary>
		private void CreadStatus(int W, int H) {
			var STL = Status;
			int count = STL.Length;
			int w = W - 40, h = 30;
			int x = (W - w) / 2, y = 65;
			for (int i = 0; i < count; ++i) {
				PanelBtn btn = PanelBtn.RectangleB(w, h, UserColor.DspxChanEn, Btn_Click);
				btn.BackColor = UserColor.DspxFormBack;
				btn.Text = STL[i];
				int idx = i - 1;
				if (i == 0) btn.RoundStyle = RoundStyle.RD_UP;
				if (i == count - 1) btn.RoundStyle = RoundStyle.RD_DW;

				if (i == 1 || i == 2 || i == 4 || i == 6) btn.RoundStyle |= RoundStyle.RD_DW;
				if (idx == 1 || idx == 2 || idx == 4 || idx == 6) btn.RoundStyle |= RoundStyle.RD_UP;

				btn.Location = new Point(x, y);
				PanelBtns.Add(btn);
				y = y + h;
				if (i == 1 || i == 2 || i == 4 || i == 6) y += 8;
			}

			PanelBtn OUI = PanelBtn.RectangleB(32, 28, UserColor.DspxChanEn, Btn_Click);
			OUI.Font = new Font("微软雅黑", 9);
			OUI.Text = " ✕";
			OUI.Location = new Point(W - 25 - 28, 33);

			TextBox txt = new TextBox();
			txt.AutoSize = false;
			txt.Text = "0000";
			txt.Size = new Size(85, 28);
			txt.Location = new Point(W / 2, 33);
			Label lb = new Label();
			lb.AutoSize = true;
			lb.Text = "PIN :";
			lb.Location = new Point(65, 35);
			this.Controls.Add(lb);
			this.Controls.Add(OUI);
			this.Controls.Add(txt);
		}
		private static readonly string[] Status = { "Protection Disabled", "Protection  Enabled", "Reboot", "Online", "Standby", "Display Unlocked", "Display   Locked", "LED & Backlight Mode" };

		/// <summary>
		/// Titles indexed by chan - 1 for chan 1 to 13; the entries for 10 to 12 are empty, and no
		/// builder case in the constructor matches them.
		/// </summary>
		private static readonly string[] MainTexts = {
			"Type Selector", "Operating Mode Selector",
			"IP Selector", "Preset Selector", "Input Mode Selector",
			"Routing Selector", "Routing Selector",
			"Routing Selector", "Routing Selector", "", "", "",
			"Status Selector"
		};
		/// <summary>
		/// Builds the page for chan; each case fixes the width and either gets the height through
		/// the builder's out parameter or sets it directly. The form goes 8 px above point and is
		/// centred on its x. It is pulled in to 12 px from the control's right edge if it would
		/// overflow, and is then held at x = 80 or more, which wins when both rules apply. Example:
		/// point.X = 100 with width 280 gives x = -40, raised to 80.
		/// </summary>
		public FormSelector(Control control, Point point, int chan) {
			SuspendLayout();
			BtnClose = PanelBtnImage.Square32(null, BtnClose_Click, "btnClose");
			BtnClose.Size = new Size(18, 18);
			BtnClose.DrawImage = BtnClose.Close;
			PanelBtns = new List<PanelBtn>();
			Chan = chan;
			int Width = 0, Height = 0;
			switch (chan) {
			case 1: CreadType(Width = 160, out Height); break;
			case 2: CreadOperating(Width = 280, Height = 535); break;
			case 3: CreadIp(Width = 730, Height = 530); break;
			case 4: CreadPreset(Width = 260, Height = 570); break;
			case 5: CreadType(Width = 280, out Height); break;
			case 6: CreadRouting(Width = 210, out Height); break;
			case 7: CreadRouting(Width = 210, out Height); break;
			case 8: CreadRouting(Width = 210, out Height); break;
			case 9: CreadRouting(Width = 210, out Height); break;
			case 13: CreadStatus(Width = 280, Height = 365); break;
			}
			int y = point.Y - Height - 8;
			int x = point.X - Width / 2;
			if (point.X + Width / 2 > control.Width) {
				x = control.Width - Width - 12;
			}
			if (point.X - Width / 2 < 80) {
				x = 80;
			}

			AutoScaleMode = AutoScaleMode.None;
			BackColor = UserColor.DspxFormBack;
			FormBorderStyle = FormBorderStyle.None;
			this.Text = MainTexts[chan - 1];
			Font = new Font("微软雅黑", 10);
			this.Size = new Size(Width, Height);
			this.Location = new Point(x, y);
			// Puts the close button in the bottom-right corner, 6 px from the right and 4 px from
			// the bottom.
			BtnClose.Location = new Point(Width - BtnClose.Width - 6, this.Height - BtnClose.Height - 4);
			Controls.Add(BtnClose);
			Controls.AddRange(PanelBtns.ToArray());
			Controls.Add(FactPresetPanel);
			ResumeLayout(true);
			// TopLevel must be false for the form to be added as a child of control below.
			TopLevel = false;
			TopMost = false;


			this.Parent = control;
			this.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			control.Controls.Add(this);
			// Recorded after clamping, so the pointer still aims at the caller's point even when
			// the form was shifted.
			mx = point.X - this.Left;
		}
		/// <summary>
		/// Draws the title centred at the top, the operating page's group headings with their
		/// bottoms at groupY, and a light inner frame 2 px in. Then it draws a callout outline that
		/// leaves a gap for the title between X2 and X3 and runs down both sides to 24 px above the
		/// bottom. The outline dips in a 36-px-wide V whose tip is at mx, 6 px above the bottom
		/// edge.
		/// </summary>
		protected override void OnPaint(PaintEventArgs ev) {
			Graphics g = ev.Graphics;
			g.Clear(BackColor);
			SizeF sizef = g.MeasureString(Text, Font);
			g.DrawString(Text, Font, new SolidBrush(ForeColor), (Width - sizef.Width) * 0.5f + 3, 6);
			if (groupT != null) {
				for(int i = 0; i < groupT.Length; i++) {
					SizeF szfg = g.MeasureString(groupT[i], Font);
					g.DrawString(groupT[i], Font, new SolidBrush(ForeColor), (Width - szfg.Width) * 0.5f + 3, groupY[i] - szfg.Height);
				}
			}
			g.DrawRectangle(new Pen(Color.FromArgb(230, 230, 230), 1f), new Rectangle(2, 2, this.ClientRectangle.Width - 4 - 1, this.ClientRectangle.Height - 4 - 1));
			int X1 = 8, X2 = (Width - (int)sizef.Width) / 2,
				X3 = Width - X2, X4 = this.Width - X1,
				Xm = mx, XmL = Xm - 18, XmR = Xm + 18,
				Y1 = 6 + (int)sizef.Height / 2,
				Y2 = this.Height - 24, Y3 = this.Height - 6;
			Point[] pts = {
				new Point(X3,Y1), new Point(X4,Y1),
				new Point(X4,Y2), new Point(XmR,Y2),
				new Point(Xm,Y3), new Point(XmL,Y2),
				new Point(X1,Y2), new Point(X1,Y1),
				new Point(X2,Y1)
			};
			g.DrawLines(new Pen(UserColor.DspxFormLine, 1), pts);
			base.OnPaint(ev);
		}

		/// <summary>
		/// Returns 0 without acting on the message.
		/// </summary>
		public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg) {
			return 0;
		}

		private void BtnClose_Click(object sender, EventArgs e) {
			Close();
		}
		/// <summary>
		/// Handler for the live-mode, status and ✕ buttons; a click on them changes nothing in this
		/// form.
		/// </summary>
		private void Btn_Click(object sender, EventArgs e) {

		}
		public UserBaseMsgEvent MessageEvent;
	}
}
