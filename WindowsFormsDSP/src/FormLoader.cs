/*
 * Builds a borderless loader panel for preset files with three framed columns. The first column
 * lists the user files found in a folder, the second is a collapsible factory preset list built
 * from a fixed tree, and the third depends on the mode passed as chan: 2 gives numbered unit
 * slots, 3 custom preset entries and 4 preset bank slots. Each mode's Create method builds its
 * controls and subscribes its Change method to ControlChange, which OnSizeChanged calls on every
 * resize. The three PresetBtn_Mouse handlers share the drag state fields: a file or preset button
 * is dragged as a floating copy and, on release, its name is written into the slot under the
 * pointer. In unit mode that drop also raises MessageEvent with a LOAD message, and SetUnitPreset
 * fills a slot from outside and opens the matching factory group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SyveTro;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    /// <summary>
    /// A form placed as a child inside a host control. Chan selects which third column the
    /// constructor builds, and OnPaint reads the same value to decide whether the third frame is
    /// drawn and which extra labels appear.
    /// </summary>
    public class FormLoader : Form, IBaseMsg
    {
        /// <summary>上下文标识</summary>
        public int Chan;
        /// <summary>标题文本字体 微软雅黑 10</summary>
        private Font FontLabel;
        /// <summary>画板/关闭按钮</summary>
        private PanelBtnImage BtnClose;
        
        /// <summary>大小位置改变事件</summary>
        private ChangeEvent ControlChange;
        /// <summary>标题文本</summary>
        private string[] Labels;
        /// <summary>标题文本位置</summary>
        private Rectangle[] Rects;
        /// <summary>上传下载按钮</summary>
        private List<PanelBtn> PanelBtns;

        /// <summary>用户文件列表</summary>
        private List<PanelBtn> UserPresetBtns;
        /// <summary>工厂预制列表</summary>
        private List<PanelBtn> FactPresetBtns;
        /// <summary>单元预制列表</summary>
        private List<PanelBtn> UnitPresetBtns;
        /// <summary>自定义预制列表</summary>
        private List<PanelPresetCustom> CustPresetBtns;
        /// <summary>存储体预制按钮</summary>
        private List<PanelPresetBank> BankPresetBtns;
        /// <summary>用户文件列表</summary>
        private FlowLayoutPanel UserPresetPanel;
        /// <summary>工厂预制列表</summary>
        private FlowLayoutPanel FactPresetPanel;
        /// <summary>单元预制列表</summary>
        private FlowLayoutPanel UnitPresetPanel;
        /// <summary>组切换按钮</summary>
        private PanelXGroup PanelXGroup;
        /// <summary>自定义按钮的文件名</summary>
        private TextBox textBoxName;

        /// <summary>工厂预制列表的节点树</summary>
        private TreeNode[] RootNodes;

        /// <summary>Loader按钮文本</summary>
        private static readonly string[] LoaderBtns = new string[] { "...", "Inspector", "ShowFiles", "Help", "Store", "Rename" };

        /// <summary>工厂预制列表的按钮生成</summary>
        /// <returns></returns>
        public static TreeNode[] CreateFactPresetTree()
        {
            // Three levels, and every leaf sits at the same depth: a root group, then a speaker
            // entry, then the preset names. SetUnitPreset relies on each leaf having exactly two
            // ancestors, and NodeFind only matches childless nodes, so only leaf names can be
            // found and loaded. Each call builds new node objects, so each form gets its own tree.
            TreeNode[] rootNodes = new TreeNode[]
            {
                new TreeNode("WST",
                    new TreeNode[]{ new TreeNode("ARCS", new TreeNode[]{  new TreeNode("ARCS_HI"),
                                         new TreeNode("ARCS_HI_100"),
                                         new TreeNode("ARCS_HI_60"),
                                         new TreeNode("ARCS_LO"),
                                         new TreeNode("ARCS_LO_100"),
                                         new TreeNode("ARCS_LO_60"),
                                    }),
                                    new TreeNode("ARCS_WF", new TreeNode[]{
                                         new TreeNode("ARCS_WIFO"),
                                         new TreeNode("ARCS_WIFO_FI"),
                                    }),
                                    new TreeNode("KIVA", new TreeNode[] {
                                         new TreeNode("KIVA"),
                                         new TreeNode("KIVA_FI"),
                                    })}),

                    new TreeNode("HYBRID",
                    new TreeNode[]{ new TreeNode("SB15KIVA", new TreeNode[]{
                                         new TreeNode("KIVA_SB15"),
                                    }),
                                    new TreeNode("KILOKIVA", new TreeNode[]{
                                         new TreeNode("KIVA_KILO"),
                                    }),
                                    new TreeNode("FLAT", new TreeNode[]{
                                         new TreeNode("FLAT_LA4"),
                                         new TreeNode("FLAT_LA8"),
                                         new TreeNode("FLAT_LA4X"),
                                         new TreeNode("FLAT_LA12X"),
                                         new TreeNode("FLAT_LA2X"),
                                    })}),

                    new TreeNode("SUB",
                    new TreeNode[]{ new TreeNode("K1-SB", new TreeNode[]{
                                         new TreeNode("K1SB_60"),
                                         new TreeNode("K1SB_X"),
                                         new TreeNode("K1SB_X K2"),
                                    }),
                                    new TreeNode("dV-SUB", new TreeNode[]{
                                         new TreeNode("dV-S_100"),
                                         new TreeNode("dV-S_60_100"),
                                         new TreeNode("dV-S_60_X"),
                                         new TreeNode("dV-S_X"),
                                    }),
                                    new TreeNode("KS28", new TreeNode[]{
                                         new TreeNode("KS28_60"),
                                         new TreeNode("KS28_100"),
                                         new TreeNode("KS28_60_C"),
                                         new TreeNode("KS28_100_C"),
                                         new TreeNode("KS28_60_Cx"),
                                         new TreeNode("KS28_100_Cx"),
                                    }),
                                    new TreeNode("SB28", new TreeNode[]{
                                         new TreeNode("SB28_60"),
                                         new TreeNode("SB28_100"),
                                         new TreeNode("SB28_60_C"),
                                         new TreeNode("SB28_100_C"),
                                         new TreeNode("SB28_60_Cx"),
                                         new TreeNode("SB28_100_Cx"),
                                    }),
                                    new TreeNode("KS21", new TreeNode[]{
                                         new TreeNode("KS21_60"),
                                         new TreeNode("KS21_100"),
                                         new TreeNode("KS21_60_C"),
                                         new TreeNode("KS21_100_C"),
                                         new TreeNode("KS21_60_Cx"),
                                         new TreeNode("KS21_100_Cx"),
                                    }),
                                    new TreeNode("SB218", new TreeNode[]{
                                         new TreeNode("SB218_60"),
                                         new TreeNode("SB218_100"),
                                         new TreeNode("SB218_X"),
                                    }),
                                    new TreeNode("SB18", new TreeNode[]{
                                         new TreeNode("SB18_60"),
                                         new TreeNode("SB18_100"),
                                         new TreeNode("SB18_60_C"),
                                         new TreeNode("SB18_100_C"),
                                         new TreeNode("SB18_60_Cx"),
                                         new TreeNode("SB18_100_Cx"),
                                    }),
                                    new TreeNode("SB118", new TreeNode[]{
                                         new TreeNode("SB118_60"),
                                         new TreeNode("SB118_100"),
                                         new TreeNode("SB118_60_C"),
                                         new TreeNode("SB118_100_C"),
                                    }),
                                    new TreeNode("SB15", new TreeNode[]{
                                         new TreeNode("SB15_100"),
                                         new TreeNode("SB15_100_C"),
                                         new TreeNode("SB15_100_Cx"),
                                    }),
                                    new TreeNode("SB10", new TreeNode[]{
                                         new TreeNode("SB10_60"),
                                         new TreeNode("SB10_100"),
                                         new TreeNode("SB10_200"),
                                    }),
                                    new TreeNode("SB6", new TreeNode[]{
                                         new TreeNode("SB6_60"),
                                         new TreeNode("SB6_100"),
                                         new TreeNode("SB6_200"),
                                    }),
                                    new TreeNode("KILO", new TreeNode[]{
                                         new TreeNode("KILO"),
                                    }),
                                    new TreeNode("SYVA_LOW", new TreeNode[]{
                                         new TreeNode("SYVA_LOW_100"),
                                    }),
                                    new TreeNode("SYVA_SUB", new TreeNode[]{
                                         new TreeNode("SYVA_SUB_100"),
                                         new TreeNode("SYVA_SUB_200"),
                                    })}),

                    new TreeNode("COAXIAL",
                    new TreeNode[]{ new TreeNode("X15HiQ", new TreeNode[]{
                                         new TreeNode("X15"),
                                         new TreeNode("X15_MO"),
                                    }),
                                    new TreeNode("X12", new TreeNode[]{
                                         new TreeNode("X12"),
                                         new TreeNode("X12_MO"),
                                    }),
                                    new TreeNode("X8", new TreeNode[]{
                                         new TreeNode("X8"),
                                         new TreeNode("X8_MO"),
                                    }),
                                    new TreeNode("115XTHiQ", new TreeNode[]{
                                         new TreeNode("HiQ_Fi"),
                                         new TreeNode("HiQ_Fi_100"),
                                         new TreeNode("HiQ_FR"),
                                         new TreeNode("HiQ_FR_100"),
                                         new TreeNode("HiQ_MO"),
                                         new TreeNode("HiQ_MO_100"),
                                    }),
                                    new TreeNode("12XTA", new TreeNode[]{
                                         new TreeNode("12XTA_Fi"),
                                         new TreeNode("12XTA_Fi_100"),
                                         new TreeNode("12XTA_FR"),
                                         new TreeNode("12XTA_FR_100"),
                                         new TreeNode("12XTA_MO"),
                                         new TreeNode("12XTA_MO_100"),
                                    }),
                                    new TreeNode("12XTP", new TreeNode[]{
                                         new TreeNode("12XTP_Fi"),
                                         new TreeNode("12XTP_Fi_100"),
                                         new TreeNode("12XTP_FR"),
                                         new TreeNode("12XTP_FR_100"),
                                         new TreeNode("12XTP_MO"),
                                         new TreeNode("12XTP_MO_100"),
                                    }),
                                    new TreeNode("8XT", new TreeNode[]{
                                         new TreeNode("8XT_Fi"),
                                         new TreeNode("8XT_Fi_100"),
                                         new TreeNode("8XT_FR"),
                                         new TreeNode("8XT_FR_100"),
                                         new TreeNode("8XT_MO"),
                                         new TreeNode("8XT_MO_100"),
                                    }),
                                    new TreeNode("5XT", new TreeNode[]{
                                         new TreeNode("5XT"),
                                         new TreeNode("5XT_MO"),
                                    }),
                                    new TreeNode("X4", new TreeNode[]{
                                         new TreeNode("X4"),
                                         new TreeNode("X4_60"),
                                         new TreeNode("X4_MO"),
                                    }),
                                    new TreeNode("115XT", new TreeNode[]{
                                         new TreeNode("115XT_Fi"),
                                         new TreeNode("115XT_Fi_100"),
                                         new TreeNode("115XT_FR"),
                                         new TreeNode("115XT_FR_100"),
                                         new TreeNode("115XT_MO"),
                                         new TreeNode("115XT_MO_100"),
                                    }),
                                    new TreeNode("112XT", new TreeNode[]{
                                         new TreeNode("112XT_Fi"),
                                         new TreeNode("112XT_Fi_100"),
                                         new TreeNode("112XT_FR"),
                                         new TreeNode("112XT_FR_100"),
                                         new TreeNode("112XT_MO"),
                                         new TreeNode("112XT_MO_100"),
                                    }),
                                    new TreeNode("MTD115bA", new TreeNode[]{
                                         new TreeNode("115bA_Fi"),
                                         new TreeNode("115bA_Fi_100"),
                                         new TreeNode("115bA_FR"),
                                         new TreeNode("115bA_FR_100"),
                                         new TreeNode("115bA_MO"),
                                         new TreeNode("115bA_MO_100"),
                                    }),
                                    new TreeNode("MTD115bP", new TreeNode[]{
                                         new TreeNode("115bP_Fi"),
                                         new TreeNode("115bP_Fi_100"),
                                         new TreeNode("115bP_FR"),
                                         new TreeNode("115bP_FR_100"),
                                         new TreeNode("115bP_MO"),
                                         new TreeNode("115bP_MO_100"),
                                    }),
                                    new TreeNode("MTD112b", new TreeNode[]{
                                         new TreeNode("112b_Fi"),
                                         new TreeNode("112b_Fi_100"),
                                         new TreeNode("112b_FR"),
                                         new TreeNode("112b_FR_100"),
                                         new TreeNode("112b_MO"),
                                         new TreeNode("112b_MO_100"),
                                    }),
                                    new TreeNode("MTD108a", new TreeNode[]{
                                         new TreeNode("108a_Fi"),
                                         new TreeNode("108a_Fi_100"),
                                         new TreeNode("108a_FR"),
                                         new TreeNode("108a_FR_100"),
                                         new TreeNode("108a_MO"),
                                         new TreeNode("108a_MO_100"),
                                    })}),
            };

            return rootNodes;
        }

        /// <summary>文件路径</summary>
        private TextBox textBoxPath;
        /// <summary>用户文件列表的按钮生成</summary>
        private void UserAreaCreat()
        {
            // 用户文件路径
            string path = "C:\\Users\\Administrator\\Desktop";
            // The search pattern passed to Directory.GetFiles; FolderBrowserDialog passes the same
            // pattern when it rebuilds the list.
            string name = "*.lpst";
            // AutoSize is off so that the fixed 32 px height set by the Change methods applies to
            // this single-line box.
            textBoxPath = new TextBox();
            textBoxPath.AutoSize = false;
            textBoxPath.Text = path;
            // Loader按钮参数
            EventHandler[] Btn_handlers = new EventHandler[]{ BtnFolderSelect_Click, BtnInsPector_Click, BtnFolderShow_Click,
                    BtnHelp_Click, BtnStore_Click, BtnRename_Click };
            // LoaderBtns and Btn_handlers are paired by index, so both must keep the same length
            // and order. The layout methods address the buttons by position: 0 sits left of the
            // path box, 1 to 3 sit below the user column, and 4 and 5 go in the third column,
            // where CustCreate and BankCreate rename 4 and hide 5.
            for (int i = 0; i < LoaderBtns.Length; i++)
            {
                // The 40×32 starting size holds only until the first layout pass, because every
                // Change method sets each button's size again.
                PanelBtn pbtn = PanelBtn.RectangleB(40, 32, UserColor.DspxChanEn, Btn_handlers[i]);
                pbtn.BackColor = UserColor.DspxFormBack;
                pbtn.CheckedEnable = false;
                pbtn.Text = LoaderBtns[i];
                PanelBtns.Add(pbtn);
            }
            // 用户文件创建
            UserPresetBtnCreate(path, name);
        }
        /// <summary>
        /// Builds one button per matching file and adds the whole list to the user panel. The list
        /// and the panel are created only on the first call, so a rebuild keeps the same panel.
        /// Callers must empty UserPresetBtns first, as FolderBrowserDialog does; otherwise the old
        /// buttons stay in the list next to the new ones.
        /// </summary>
        private void UserPresetBtnCreate(string path, string name)
        {
            if (UserPresetBtns == null)
            {
                UserPresetBtns = new List<PanelBtn>();
                UserPresetPanel = new FlowLayoutPanel();
                UserPresetPanel.Margin = new Padding(0);
                UserPresetPanel.AutoSize = false;
            }
            // A missing folder gives an empty array instead of an exception, so the panel is left
            // with no buttons. Only the folder itself is searched, not its subfolders.
            string[] files = Directory.Exists(path) ? Directory.GetFiles(path, name, SearchOption.TopDirectoryOnly) : new string[0];

            if (files != null && files.Length > 0)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    // Each file button gets the three drag handlers, so a file can be dropped onto
                    // a unit or bank slot. Its text keeps the extension; PresetBtn_MouseUp strips
                    // it when the file is dropped.
                    PanelBtn btn2 = PanelBtn.RectangleB(40, 20, UserColor.DspxPreset, Btn_Click);
                    btn2.BackColor = UserColor.DspxFormBack;
                    btn2.ForeColor = UserColor.DspxPanlFore;
                    btn2.BorderColor = UserColor.DspxLpstLine;
                    btn2.MouseDown += PresetBtn_MouseDown;
                    btn2.MouseMove += PresetBtn_MouseMove;
                    btn2.MouseUp += PresetBtn_MouseUp;
                    btn2.Margin = new Padding(0);
                    btn2.CheckedEnable = false;
                    btn2.Text = Path.GetFileName(files[i]);
                    UserPresetBtns.Add(btn2);
                }
            }
            this.UserPresetPanel.Controls.AddRange(UserPresetBtns.ToArray());
        }

        /// <summary>用户文件列表 修改大小位置</summary>
        /// <param name="W">控件宽度</param>
        /// <param name="H">控件高度</param>
        private void UserPresetBtnChange(int W, int H)
        {
            // 45 is the frames' top edge and 50 the space kept below them for the button row, the
            // same values the Change methods use; H 600 gives 505.
            int user_h = H - 45 - 50;
            // The 120 subtracted from W is the 20 px outer margin on each side plus two 40 px gaps
            // between columns. The extra 10 keeps the list 5 px inside each side of its frame.
            // Example: W 900 gives (900 − 120) / 3 − 10 = 250.
            int user_w = (W - 20 - 40 - 40 - 20) / 3 - 10;
            int user_y = 20;

            // Reads Rects, so the mode's Change method must fill it before calling this.
            int x = Rects[0].X + 5;
            // The list starts under the path row: 5 px of frame padding, the 32 px row and a 10 px
            // gap, 47 px below the frame top. With the frame at 45 that is y 92.
            int y = Rects[0].Y + 5 + 32 + 10;
            this.UserPresetPanel.Location = new Point(x, y);
            // The height subtracts the same 47 px, so the list ends on the frame's bottom edge: 92
            // + (505 − 47) = 550 = 45 + 505.
            this.UserPresetPanel.Size = new Size(user_w, user_h - 5 - 32 - 10);
            for (int i = 0; i < UserPresetBtns.Count; i++)
            {
                // Each file button spans the full list width, so the flow panel places one file
                // per 20 px row.
                this.UserPresetBtns[i].Size = new Size(user_w, user_y);
            }
            return;
        }
        /// <summary>文件树上查找文件名</summary>
        /// <param name="nodes">根节点</param>
        /// <param name="txt">被搜索文本</param>
        /// <returns></returns>
        private TreeNode NodeFind(TreeNode[] nodes, string txt)
        {
            // Depth-first search that compares text only on childless nodes, so a group whose text
            // equals a preset name is never returned. The first match in tree order wins, and null
            // means no leaf has that text. This overload walks the root array, and the collection
            // overload recurses below it.
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    TreeNode n = NodeFind(node.Nodes, txt);
                    if (n != null)
                    {
                        return n;
                    }
                }
                else if (node.Text == txt)
                {
                    return node;
                }
            }
            return null;
        }
        /// <summary>
        /// The same search over a node's children. A subtree without a match falls through to the
        /// next sibling.
        /// </summary>
        private TreeNode NodeFind(TreeNodeCollection nodes, string txt)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Nodes.Count > 0)
                {
                    var n = NodeFind(node.Nodes, txt);
                    if (n != null)
                    {
                        return n;
                    }
                    continue;
                }
                else if (node.Text == txt)
                {
                    return node;
                }
            }
            return null;
        }
        /// <summary>设置单元文件预置</summary>
        /// <param name="index">单元号</param>
        /// <param name="name">文件名</param>
        public void SetUnitPreset(int index, string name)
        {
            // index is zero-based: slot 0 uses UnitPresetBtns 0 and 1 and is shown as 001. A name
            // that is not a factory preset skips the tree update and only fills the slot.
            var node = NodeFind(this.RootNodes, name);
            if (node != null)
            {
                // Every leaf sits two levels below a root, so Parent.Parent is its root group and
                // Parent is its speaker entry.
                var factor = node.Parent.Parent.Text;
                var speaker = node.Parent.Text;
                // 设置工厂预制的文件树更新
                // An open group is closed first, as BtnFactor_Click does, so that only this
                // group is open and its rows are not added twice.
                int indexOf = FactPresetBtns.FindIndex(a => a.Chan == 0 && a.Checked);
                if (indexOf >= 0)
                {
                    FactPresetBtns[indexOf].Checked = false;
                    FactPresetBtns[indexOf].Text = FactPresetBtns[indexOf].Text.Replace("-", "+");
                    DelSpeaker(indexOf);
                }
                // With the previous group closed, only root rows remain in the list. factor comes
                // from the same tree that built those rows, so a root row matches, and AddSpeaker
                // inserts its speaker rows right after it.
                indexOf = FactPresetBtns.FindIndex(a => a.Text.Contains(factor));
                FactPresetBtns[indexOf].Checked = true;
                AddSpeaker(indexOf, factor);
                // This is searched after AddSpeaker, so the speaker buttons that were just
                // inserted are present in the list. The speaker row is matched by its whole name
                // after its "  + " prefix, as a speaker name can be part of an earlier one.
                indexOf = FactPresetBtns.FindIndex(a => a.Chan == 1 && a.Text.Substring(4) == speaker);
                FactPresetBtns[indexOf].Checked = true;
                AddSpeakerPreset(indexOf, factor, speaker);
            }
            // 设置单元预制的按钮更新
            UnitPresetBtns[index * 2].Checked = true;
            UnitPresetBtns[index * 2 + 1].Text = name;
            // 设置单元预制的组名更新
            PanelXGroup.Text = string.Format("{0:D3}:{1}", index + 1, name);
        }
        private void FactPresetBtnCreate()
        {
            // Starts the flat list with one row per root group, each with Chan 0 and the text "+ "
            // plus the name. AddSpeaker and AddSpeakerPreset later insert child rows at the same
            // position in both this list and the panel, so a list index and a panel child index
            // always refer to the same row.
            FactPresetBtns = new List<PanelBtn>();
            FactPresetPanel = new FlowLayoutPanel();
            FactPresetPanel.Margin = new Padding(0);
            FactPresetPanel.AutoSize = false;
            // AutoScroll lets the list grow past the frame as groups and speakers are opened.
            FactPresetPanel.AutoScroll = true;

            // RootNodes is kept for NodeFind, AddSpeaker and AddSpeakerPreset, which take names
            // from the tree rather than from the button texts.
            RootNodes = FormLoader.CreateFactPresetTree();
            for (int i = 0; i < RootNodes.Length; i++)
            {
                PanelBtn b1 = PanelBtn.RectangleB(40, 20, UserColor.DspxPreset, BtnFactor_Click);
                b1.BackColor = UserColor.DspxFormBack;
                b1.ForeColor = UserColor.DspxPanlFore;
                b1.BorderColor = UserColor.DspxLpstLine;
                b1.CheckColor = UserColor.DspxPageLine;
                b1.TextAlign = ContentAlignment.MiddleLeft;
                b1.Margin = new Padding(0);
                b1.CheckedEnable = false;
                // Chan holds a row's depth in the tree: 0 for a root, 1 for a speaker, 2 for a
                // preset. DelSpeaker and DelSpeakerPreset stop at the first following row that is
                // not deeper than the row being closed.
                b1.Chan = 0;
                b1.Text = "+ " + RootNodes[i].Text;
                FactPresetPanel.Controls.Add(b1);
                FactPresetBtns.Add(b1);
            }
        }
        private void FactPresetBtnChange(int W, int H)
        {
            int user_h = H - 45 - 50;
            int user_w = (W - 20 - 40 - 40 - 20) / 3 - 10;
            int user_y = 20;

            // Unlike the user list, this one starts only 5 px below the frame top, as the factory
            // column has no path row. Its height of 505 − 10 = 495 ends 5 px above the frame
            // bottom.
            int x = Rects[1].X + 5;
            int y = Rects[1].Y + 5;
            this.FactPresetPanel.Location = new Point(x, y);
            this.FactPresetPanel.Size = new Size(user_w, user_h - 5 - 5);

            for (int i = 0; i < FactPresetBtns.Count; i++)
            {
                // Rows are 25 px narrower than the panel, which leaves width beside them for a
                // vertical scroll bar when AutoScroll shows one. This loop also resizes every row
                // that AddSpeaker or AddSpeakerPreset inserted.
                this.FactPresetBtns[i].Size = new Size(user_w - 25, user_y);
            }
        }

        private void UnitPresetBtnCreate()
        {
            UnitPresetBtns = new List<PanelBtn>();
            UnitPresetPanel = new FlowLayoutPanel();
            UnitPresetPanel.Margin = new Padding(0);
            UnitPresetPanel.AutoSize = false;
            // Shows the active slot as a zero-padded number and a name, for example 003:name; its
            // two buttons are wired to GroupBtnL_Click and GroupBtnR_Click.
            PanelXGroup = new PanelXGroup();
            PanelXGroup.BackColor = Color.Transparent;
            PanelXGroup.ForeColor = Color.Transparent;
            PanelXGroup.EnableBtnMP = false;
            PanelXGroup.Event(GroupBtnL_Click, GroupBtnR_Click, null, null);

            // Ten slots, each a pair of buttons appended in order: a number button with an even
            // Chan and a draggable name button with an odd Chan. Chan equals the button's list
            // index, so the drop code gets from a name button to its number button with − 1. Slot
            // k (1-based) uses indexes 2(k − 1) and 2(k − 1) + 1.
            for (int i = 0; i < 10; i++)
            {
                PanelBtn b1 = PanelBtn.RectangleB(40, 20, UserColor.DspxPreset, Btn_Click);
                b1.BackColor = UserColor.DspxFormBack;
                b1.BorderColor = UserColor.DspxFormBack;
                b1.CheckColor = UserColor.DspxPageLine;
                b1.ForeColor = UserColor.DspxPanlFore;
                b1.None_Color = new Color[]{ UserColor.DspxFormBack, UserColor.DspxFormBack};
                b1.Margin = new Padding(0);
                // The number button is disabled and has no drag handlers; only its Checked state
                // changes, marking the slot that last received a preset.
                b1.Enabled = false;
                b1.BorderEnable = false;
                b1.CheckedEnable = false;
                b1.Chan = i + i;
                // Labels are 1-based and zero-padded: i 0 gives 001 and i 9 gives 010.
                b1.Text = string.Format("{0:D3}", i + 1);
                this.UnitPresetPanel.Controls.Add(b1);
                UnitPresetBtns.Add(b1);

                b1 = PanelBtn.RectangleB(40, 20, UserColor.DspxPreset, Btn_Click);
                b1.BackColor = UserColor.DspxFormBack;
                b1.ForeColor = UserColor.DspxPanlFore;
                b1.BorderColor = UserColor.DspxLpstLine;
                b1.MouseDown += PresetBtn_MouseDown;
                b1.MouseMove += PresetBtn_MouseMove;
                b1.MouseUp += PresetBtn_MouseUp;
                b1.Margin = new Padding(0);
                b1.CheckedEnable = false;
                b1.Chan = i + i + 1;
                // Empty text marks a free slot, and PresetBtn_MouseDown does not start a drag from
                // a button with empty text.
                b1.Text = "";
                this.UnitPresetPanel.Controls.Add(b1);
                UnitPresetBtns.Add(b1);
            }
        }
        private void UnitPresetBtnChange(int W, int H)
        {
            int user_w = (W - 20 - 40 - 40 - 20) / 3 - 10;
            int user_y = 20;

            // Centers the group box in the part of the frame right of the 44 px number column.
            // With X 620, width 260 and a 100 px wide group: 620 + 5 + 44 + (211 − 100) / 2 = 724.
            int x = Rects[2].X + 5 + 44 + ((Rects[2].Width - 5 - 44) - this.PanelXGroup.Width) / 2;
            int y = Rects[2].Y + 10;
            this.PanelXGroup.Location = new Point(x, y);

            x = Rects[2].X + 5;
            // The slot list starts at the same height as the user file list, 47 px below the frame
            // top.
            y = Rects[0].Y + 5 + 32 + 10;
            // Layout is suspended so that the flow panel arranges its rows once, after every size
            // has been set.
            this.UnitPresetPanel.SuspendLayout();
            this.UnitPresetPanel.Location = new Point(x, y);
            // Ten 20 px rows plus 10 px spare: 210 px, so with the panel at y 92 the list ends at
            // 302.
            this.UnitPresetPanel.Size = new Size(user_w, user_y * 10 + 10);
            for (int i = 0; i < UnitPresetBtns.Count; i += 2)
            {
                // A 44 px number plus a name of width user_w − 44 exactly fill the panel width, so
                // each pair wraps onto a row of its own. Changing either width breaks the pairing
                // of numbers and names.
                this.UnitPresetBtns[i].Size = new Size(44, user_y);
                this.UnitPresetBtns[i + 1].Size = new Size(user_w - 44, user_y);
            }
            this.UnitPresetPanel.ResumeLayout(true);
        }

        private void UnitCreate(int W, int H)
        {
            // Frame titles drawn by OnPaint; entries 0 to 2 are centered above the three frames.
            Labels = new string[] { "User Files", "Factory Presets", "Unit Presets" };
            Rects = new Rectangle[3];

            // Order matters: UserAreaCreat fills PanelBtns, which every Change method indexes, and
            // all three lists must exist before UnitChange sizes them.
            UserAreaCreat();
            
            FactPresetBtnCreate();
            
            UnitPresetBtnCreate();

            ControlChange += UnitChange;
            // The first layout uses the size computed by the constructor, before the form's own
            // Size is set.
            UnitChange(W, H);
        }
        private void UnitChange(int W, int H)
        {
            // Keeps the 18×18 close button 4 px in from the bottom-right corner.
            BtnClose.Location = new Point(W - BtnClose.Width - 4, H - BtnClose.Height - 4);

            int user_w, user_h;
            // Three equal columns separated by 40 px, with 20 px outer margins. W 900 gives 260
            // and frames at x 20, 320 and 620, the last ending at 880.
            user_w = (W - 20 - 40 - 40 - 20) / 3;
            // The 45 px above the frames hold the title and the column labels, which OnPaint draws
            // at y 25; the 50 px below hold the row of buttons.
            user_h = H - 45 - 50;
            // A new array on each pass. OnPaint and the list helpers read Rects, so it must be set
            // before they run.
            Rects = new Rectangle[3];
            Rects[0] = new Rectangle(20 +   0, 45, user_w, user_h);
            Rects[1] = new Rectangle(20 + (user_w + 40) * 1, 45, user_w, user_h);
            Rects[2] = new Rectangle(20 + (user_w + 40) * 2, 45, user_w, user_h);

            // The path box sits right of the 40 px folder button with 5 px gaps and ends 5 px
            // inside the frame: it starts at X + 50 and is user_w − 55 wide.
            this.textBoxPath.Location = new Point(Rects[0].X + 5 + 40 + 5, Rects[0].Y + 5);
            this.textBoxPath.Size = new Size(user_w - 5 - 40 - 5 - 5, 32);
            this.PanelBtns[0].Location = new Point(Rects[0].X + 5, Rects[0].Y + 5);
            this.PanelBtns[0].Size = new Size(40, 32);


            int x, s;
            // Three buttons share the column width with small gaps below the user frame. For 260,
            // s = 85, and the buttons start 0, 87 and 175 px from the frame's left edge.
            s = (user_w - 4) / 3;
            x = 32;
            this.PanelBtns[1].Location = new Point(Rects[0].X + 0, Rects[0].Bottom + 10);
            this.PanelBtns[2].Location = new Point(Rects[0].X + (s + 2), Rects[0].Bottom + 10);
            this.PanelBtns[3].Location = new Point(Rects[0].Right - s, Rects[0].Bottom + 10);
            // In unit mode the store and rename buttons sit at a fixed y of 325, below the slot
            // list, which ends at 302. Store starts 49 px inside the third frame and Rename ends 5
            // px inside its right edge.
            this.PanelBtns[4].Location = new Point(Rects[2].X + 44 + 5, 325);
            this.PanelBtns[5].Location = new Point(Rects[2].Right - s - 5, 325);

            this.PanelBtns[4].Size = new Size(s, x);
            this.PanelBtns[1].Size = new Size(s, x);
            this.PanelBtns[2].Size = new Size(s, x);
            this.PanelBtns[3].Size = new Size(s, x);
            this.PanelBtns[5].Size = new Size(s, x);

           
            // The list helpers run last because they read the Rects computed above.
            UserPresetBtnChange(W, H);
            FactPresetBtnChange(W, H);
            UnitPresetBtnChange(W, H);

            return;
        }

        private void CustPresetBtnCreate()
        {
            // textBoxName holds the file name for a custom preset; with AutoSize off, the 25 px
            // layout height applies.
            this.textBoxName = new TextBox();
            this.textBoxName.AutoSize = false;
            CustPresetBtns = new List<PanelPresetCustom>();
            
            // Four entries are added straight to the form rather than to a flow panel, so
            // CustPresetBtnChange places each one itself.
            for (int i = 0; i < 4; i++)
            {
                PanelPresetCustom pbtn = PanelPresetCustom.RectangleB(null);
                CustPresetBtns.Add(pbtn);
            }

            this.Controls.AddRange(CustPresetBtns.ToArray());
        }
        private void CustPresetBtnChange(int W, int H)
        {
            int user_w = (W - 20 - 40 - 40 - 20) / 3;
            int x, y, w, h;
            // An entry is never narrower than its own MinimumSize width; when the column is wider,
            // it takes the column width.
            int d_w = this.CustPresetBtns[0].MinimumSize.Width;
            w = (user_w > d_w) ? user_w : d_w;
            h = this.CustPresetBtns[0].MinimumSize.Height;
            // Right-aligned 20 px from the form's current right edge. That matches the third
            // frame's right edge once the form is W wide: 900 − 20 − 260 = 620.
            x = this.Width - 20 - w;
            y = this.Rects[2].Y;
            for (int i = 0; i < 4; i++)
            {
                // Entries are stacked h + 2 apart from the frame top, and the fourth is pushed 29
                // px further down. For h 40 the y offsets are 0, 42, 84 and 155.
                this.CustPresetBtns[i].Location = new Point(x, y + (h + 2) * i + (i == 3 ? 29 : 0));
                this.CustPresetBtns[i].Size = new Size(w, h);
            }
        }
        private void CustCreate(int W, int H)
        {
            // OnPaint draws label 3 above textBoxName when Chan is 3.
            Labels = new string[] { "User Files", "Factory Presets", "Unit Presets", "Custom Preset File Name" };
            Rects = new Rectangle[3];

            UserAreaCreat();
            // PanelBtns[4] becomes this mode's save button and PanelBtns[5] is hidden; both
            // indexes come from the LoaderBtns order.
            PanelBtns[4].Font = new Font("微软雅黑", 10);
            PanelBtns[4].Text = "Save Custom Preset";
            PanelBtns[5].Visible = false;

            // No unit slots are built in this mode, so UnitPresetPanel, UnitPresetBtns and
            // PanelXGroup stay null. PresetBtn_MouseUp tests UnitPresetPanel before it handles any
            // drop.
            FactPresetBtnCreate();

            CustPresetBtnCreate();

            ControlChange += CustChange;
            CustChange(W, H);
        }
        private void CustChange(int W, int H)
        {
            BtnClose.Location = new Point(W - BtnClose.Width - 4, H - BtnClose.Height - 4);

            int user_w, user_h;
            user_w = (W - 20 - 40 - 40 - 20) / 3;
            user_h = H - 45 - 50;
            Rects = new Rectangle[3];
            Rects[0] = new Rectangle(20 + 0, 45, user_w, user_h);
            Rects[1] = new Rectangle(20 + (user_w + 40) * 1, 45, user_w, user_h);
            Rects[2] = new Rectangle(20 + (user_w + 40) * 2, 45, user_w, user_h);

            this.textBoxPath.Location = new Point(Rects[0].X + 5 + 40 + 5, Rects[0].Y + 5);
            this.textBoxPath.Size = new Size(user_w - 5 - 40 - 5 - 5, 32);
            this.PanelBtns[0].Location = new Point(Rects[0].X + 5, Rects[0].Y + 5);
            this.PanelBtns[0].Size = new Size(40, 32);


            int x, s;
            s = (user_w - 4) / 3;
            x = 32;
            this.PanelBtns[1].Location = new Point(Rects[0].X + 0, Rects[0].Bottom + 10);
            this.PanelBtns[2].Location = new Point(Rects[0].X + (s + 2), Rects[0].Bottom + 10);
            this.PanelBtns[3].Location = new Point(Rects[0].Right - s, Rects[0].Bottom + 10);

            this.PanelBtns[1].Size = new Size(s, x);
            this.PanelBtns[2].Size = new Size(s, x);
            this.PanelBtns[3].Size = new Size(s, x);

            // Third column: the name box and the save button split the width, each (user_w − 10) /
            // 2 wide and 25 high, 17 px below the frame. For 260 each is 125 wide; the box starts
            // at the frame's left edge and the button ends 5 px inside its right edge.
            s = (user_w - 10) / 2;
            x = 25;
            this.PanelBtns[4].Location = new Point(Rects[2].Right- s - 5, Rects[0].Bottom + 10 + 7);
            this.PanelBtns[4].Size = new Size(s, x);

            this.textBoxName.Location = new Point(Rects[2].X, Rects[0].Bottom + 10 + 7);
            this.textBoxName.Size = new Size(s, x);


            UserPresetBtnChange(W, H);
            FactPresetBtnChange(W, H);
            // CustPresetBtnChange reads Rects and the form's current Width.
            CustPresetBtnChange(W, H);

            return;
        }
        

        private void BankPresetBtnCreate()
        {
            // Bank mode reuses UnitPresetPanel for its ten slots, so the drag code that tests
            // UnitPresetPanel covers both modes. It also reuses UnitPresetBtns for five bordered
            // buttons, so that list holds 5 buttons here instead of 20.
            BankPresetBtns = new List<PanelPresetBank>();
            UnitPresetBtns = new List<PanelBtn>();
            UnitPresetPanel = new FlowLayoutPanel();
            UnitPresetPanel.Margin = new Padding(0);
            UnitPresetPanel.AutoSize = false;
            for (int i = 0; i < 10; i++)
            {
                // Each slot's Chan equals its index and it starts empty. BorderEnable off is its
                // normal state; PresetBtn_MouseMove turns it on to mark the slot under the
                // pointer.
                PanelPresetBank b1 = PanelPresetBank.RectangleB(40, 32, UserColor.DspxPreset, BtnBank_Click);
                b1.BorderEnable = false;
                b1.CheckedEnable = false;
                b1.Chan = i;
                b1.Text = "";
                this.UnitPresetPanel.Controls.Add(b1);
                BankPresetBtns.Add(b1);
            }
            for (int i = 0; i < 5; i++)
            {
                PanelBtn b1 = PanelBtn.RectangleB(40, 32, UserColor.DspxPreset, null);
                b1.BorderColor = UserColor.DspxPageLine;
                b1.BorderEnable = true;
                b1.CheckedEnable = false;
                b1.Text = "";
                UnitPresetBtns.Add(b1);
            }
            // The five buttons go directly on the form, because the flow panel holds only the
            // slots.
            this.Controls.AddRange(UnitPresetBtns.ToArray());

            this.textBoxName = new TextBox();
            this.textBoxName.AutoSize = false;
        }
        private void BankPresetBtnChange(int W, int H)
        {
            int user_w = (W - 20 - 40 - 40 - 20) / 3;
            int x, y, w, h;

            // Ten 30 px slots start 5 px below the frame top, in a panel 310 px high that is 5 px
            // inside the frame on each side.
            w = user_w - 10;
            h = 30;
            x = Rects[2].X + 5;
            y = Rects[0].Y + 5;
            this.UnitPresetPanel.SuspendLayout();
            this.UnitPresetPanel.Location = new Point(x, y);
            this.UnitPresetPanel.Size = new Size(w, h * 10 + 10);
            for (int i = 0; i < BankPresetBtns.Count; i ++)
            {
                this.BankPresetBtns[i].Size = new Size(w, h);
            }
            // Five buttons share the column width minus 7 px: (260 − 7) / 5 = 50 each, laid edge
            // to edge from 2 px inside the frame.
            w = (user_w - 7) / 5;
            h = 33;
            for (int i = 0; i < UnitPresetBtns.Count; i++)
            {
                var btn = UnitPresetBtns[i];
                btn.Size = new Size(w, h);
                // The row sits 25 px above the frame bottom: 550 − 33 − 25 = 492, below the label
                // that OnPaint draws at bottom − 75.
                btn.Location = new Point(Rects[2].X + w * i + 2, Rects[2].Bottom - h - 25);
            }
            this.UnitPresetPanel.ResumeLayout(true);
        }

        private void BankCreate(int W, int H)
        {
            // OnPaint draws label 3 above the five compatibility buttons and label 4 above
            // textBoxName.
            Labels = new string[] { "User Files", "Factory Presets", "Preset Bank", "Preset Bank Compatibility","Preset Bank File Name" };
            Rects = new Rectangle[3];

            UserAreaCreat();
            // Only the text of the save button changes in this mode; the custom mode also changes
            // its font.
            PanelBtns[4].Text = "Save Preset Bank";
            PanelBtns[5].Visible = false;

            FactPresetBtnCreate();

            BankPresetBtnCreate();
            
            ControlChange += BankChange;
            BankChange(W, H);
        }
        private void BankChange(int W, int H)
        {
            BtnClose.Location = new Point(W - BtnClose.Width - 4, H - BtnClose.Height - 4);

            int user_w, user_h;
            user_w = (W - 20 - 40 - 40 - 20) / 3;
            user_h = H - 45 - 50;
            Rects = new Rectangle[3];
            Rects[0] = new Rectangle(20 + 0, 45, user_w, user_h);
            Rects[1] = new Rectangle(20 + (user_w + 40) * 1, 45, user_w, user_h);
            Rects[2] = new Rectangle(20 + (user_w + 40) * 2, 45, user_w, user_h);

            this.textBoxPath.Location = new Point(Rects[0].X + 5 + 40 + 5, Rects[0].Y + 5);
            this.textBoxPath.Size = new Size(user_w - 5 - 40 - 5 - 5, 32);
            this.PanelBtns[0].Location = new Point(Rects[0].X + 5, Rects[0].Y + 5);
            this.PanelBtns[0].Size = new Size(40, 32);


            int x, s;
            s = (user_w - 4) / 3;
            x = 32;
            this.PanelBtns[1].Location = new Point(Rects[0].X + 0, Rects[0].Bottom + 10);
            this.PanelBtns[2].Location = new Point(Rects[0].X + (s + 2), Rects[0].Bottom + 10);
            this.PanelBtns[3].Location = new Point(Rects[0].Right - s, Rects[0].Bottom + 10);
            
            this.PanelBtns[1].Size = new Size(s, x);
            this.PanelBtns[2].Size = new Size(s, x);
            this.PanelBtns[3].Size = new Size(s, x);

            s = (user_w - 10) / 2;
            x = 25;
            this.PanelBtns[4].Location = new Point(Rects[2].Right - s - 5, Rects[0].Bottom + 10 + 7);
            this.PanelBtns[4].Size = new Size(s, x);

            this.textBoxName.Location = new Point(Rects[2].X, Rects[0].Bottom + 10 + 7);
            this.textBoxName.Size = new Size(s, x);

            UserPresetBtnChange(W, H);
            FactPresetBtnChange(W, H);
            // BankPresetBtnChange reads Rects, so it runs after they are set above.
            BankPresetBtnChange(W, H);

            return;
        }

        private void BtnBank_Click(object sender, EventArgs e)
        {
            // Clicking a bank slot clears its text, which is where a dropped preset name is kept.
            PanelPresetBank b1 = (PanelPresetBank)sender;

            b1.Text = null;
        }

        #region textbox 拖动事件
        /// <summary>拖动控件什么图形</summary>
        private FormPresetBtn form = null;
        /// <summary>形状显示在控件的位置</summary>
        private Point StartPoint_Form;
        /// <summary>鼠标在控件的位置</summary>
        private Point StartPoint_Mouse;

        /// <summary>
        /// Set on press only when the pressed button has text, so empty slots never start a drag;
        /// cleared on release.
        /// </summary>
        private bool PresetBtn_IsDown;
        /// <summary>
        /// Set on the first move after a press, when the floating copy is created; later moves only
        /// reposition that copy.
        /// </summary>
        private bool PresetBtn_IsDownAndMove;
        /// <summary>
        /// The button being dragged. It is reset to null on release, or by Btn_Click when that
        /// handler ends the drag.
        /// </summary>
        private PanelBtn PresetBtn_Cur;

        /// <summary>文件按钮MouseDown</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetBtn_MouseDown(object sender, MouseEventArgs e)
        {
            // One handler serves file buttons, factory preset rows and unit name buttons;
            // PresetBtn_MouseUp later checks which list the sender belongs to.
            PanelBtn btn = PresetBtn_Cur = (PanelBtn)sender;
            // e.Location is relative to the pressed button and is kept to measure how far the
            // pointer has moved.
            StartPoint_Mouse = e.Location;
            Control control = btn;
            // Sums each control's Location with its parents' up to the outermost window, whose
            // Location is on the screen. The sum is the starting position of the floating copy.
            StartPoint_Form = new Point(0, 0);
            while (control != null)
            {
                StartPoint_Form.Offset(control.Location);
                control = control.Parent;
            }

            PresetBtn_IsDown = !string.IsNullOrEmpty(btn.Text);
        }
        /// <summary>文件按钮MouseMove</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetBtn_MouseMove(object sender, MouseEventArgs e)
        {
            // While the button is held, WinForms keeps sending MouseMove to the pressed button
            // even outside its bounds, so e stays relative to that button throughout the drag.
            if (PresetBtn_Cur == null)
            {
                return;
            }
            if (!PresetBtn_IsDown)
            {
                return;
            }
            // A move event at the press position does not start a drag.
            if (StartPoint_Mouse == e.Location)
            {
                return;
            }
            // The first real move creates the floating copy at the button's position and returns;
            // the copy moves only from the next event on.
            if (!PresetBtn_IsDownAndMove)
            {
                form = new FormPresetBtn(PresetBtn_Cur, StartPoint_Form);
                form.Show();
                form.ClientSize = PresetBtn_Cur.Size;
                Console.WriteLine(string.Format("{0} {1} {2}", "PresetBtn_MouseDown", form.ClientSize, form.Size));
                PresetBtn_IsDownAndMove = true;
                return;
            }

            // The copy follows the pointer by the distance moved since the press. Pressed at (10,
            // 5) and now at (40, 25), it sits 30 px right of and 20 px below its start.
            int X = StartPoint_Form.X + e.X - StartPoint_Mouse.X;
            int Y = StartPoint_Form.Y + e.Y - StartPoint_Mouse.Y;
            form.Location = new Point(X, Y);

            // Bank mode only: highlights the slot under the pointer.
            if (this.BankPresetBtns != null)
            {
                // ClientRectangle starts at 0,0, so the pointer is moved into the slot panel's
                // coordinates. The sum of the pointer's position in the button, the button's
                // position in its list panel and that panel's position reaches form coordinates,
                // because each list panel is a direct child of this form; the slot panel's
                // position is then subtracted.
                var r = this.UnitPresetPanel.ClientRectangle;
                Point p;
                p = e.Location;
                p.Offset(PresetBtn_Cur.Location);
                p.Offset(PresetBtn_Cur.Parent.Location);
                p.Offset(-UnitPresetPanel.Location.X, -UnitPresetPanel.Location.Y);

                // The slot with BorderEnable on is the one highlighted on the previous move, or −1
                // if none is.
                int btnLast = this.BankPresetBtns.FindIndex(a => a.BorderEnable == true);
                if (r.Contains(p))
                {
                    int btnNext = this.BankPresetBtns.FindIndex(a =>
                    {
                        var r2 = a.ClientRectangle;
                        r2.Offset(a.Location);
                        return r2.Contains(p);
                    });
                    // Repaints only when the slot changes: the old slot loses its border, and the
                    // new one gains it if the pointer is over a slot rather than the panel's spare
                    // space.
                    if (btnLast != btnNext)
                    {
                        if (btnLast >= 0)
                        {
                            BankPresetBtns[btnLast].BorderEnable = false;
                            BankPresetBtns[btnLast].Refresh();
                        }
                        if (btnNext >= 0)
                        {
                            BankPresetBtns[btnNext].BorderEnable = true;
                            BankPresetBtns[btnNext].Refresh();
                        }
                    }
                }
                else
                {
                    // Leaving the panel clears the highlight.
                    if (btnLast >= 0)
                    {
                        BankPresetBtns[btnLast].BorderEnable = false;
                        BankPresetBtns[btnLast].Refresh();
                    }
                }
            }
        }
        /// <summary>文件按钮MouseUp</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetBtn_MouseUp(object sender, MouseEventArgs e)
        {
            Console.WriteLine(string.Format("{0} {1}", "PresetBtn_MouseUp", e.Location));
            // A drop is handled only for a drag that actually moved, and only where there are unit
            // or bank slots to drop on (the custom builder has none). The state is reset at the
            // end in every case.
            if (this.PresetBtn_Cur != null &&
                PresetBtn_IsDown &&
                PresetBtn_IsDownAndMove &&
                UnitPresetPanel != null)
            {
                var btn = PresetBtn_Cur;
                // p is the release point in form coordinates, built the same way as in
                // PresetBtn_MouseMove but before the slot panel's position is subtracted.
                Point p = e.Location;
                p.Offset(PresetBtn_Cur.Location);
                p.Offset(PresetBtn_Cur.Parent.Location);
                // The source list decides the branch: files are dropped by name without their
                // extension, factory presets by their plain name, and a unit slot's name is moved
                // to another slot.
                if (UserPresetBtns.Contains(PresetBtn_Cur))
                {
                    
                    // The slot panel's bounds, moved into form coordinates to compare with p.
                    var rect = UnitPresetPanel.ClientRectangle;
                    rect.Offset(UnitPresetPanel.Location);
                    if (rect.Contains(p))
                    {
                        if (BankPresetBtns == null)
                        {
                            // Moved into slot panel coordinates, where each button's Location is
                            // given.
                            p.Offset(-UnitPresetPanel.Location.X, -UnitPresetPanel.Location.Y);
                            // btnLast is the number button of the slot that was active before the
                            // drop, or −1.
                            int btnLast = UnitPresetBtns.FindIndex(a => (a.Chan & 1) == 0 && a.Checked == true);
                            // Only name buttons (odd Chan) are hit-tested. Subtracting 1 turns the
                            // name's index into its number button's index; with no hit, FindIndex
                            // gives −1, so btnNext becomes −2 and nothing changes.
                            int btnNext = UnitPresetBtns.FindIndex(a =>
                            {
                                var r = a.ClientRectangle;
                                r.Offset(a.Location);

                                return (a.Chan & 1) != 0 && r.Contains(p);
                            }) - 1;
                            if (btnNext >= 0)
                            {
                                // The slot number shown and sent is 1-based. A drop on the name at
                                // index 5 gives btnNext 4 and slot 3, so the group box shows 003
                                // with the name.
                                int i = btnNext / 2 + 1;
                                 string s1 = btn.Text.Replace(".lpst", "");

                                UnitPresetBtns[btnNext].Checked = true;
                                UnitPresetBtns[btnNext + 1].Text = s1;
                                PanelXGroup.Text = string.Format("{0:D3}:{1}", i, s1);
                                PanelXGroup.Refresh();
                                // Subscribers get the 1-based slot and the name; a drop on the
                                // panel's spare space below the last row sends nothing.
                                MessageEvent?.Invoke(new P2P(MsgSource.Null), MSG_TYPE.LOAD, new TwoValueMessage<int, string>(i, s1));
                            }
                            // The previously active slot is unchecked and emptied only when a
                            // different slot took the preset, so afterwards only the target slot
                            // is checked. Dropping on the active slot just replaces its name.
                            if (btnNext >= 0 && btnNext != btnLast && btnLast >= 0)
                            {
                                UnitPresetBtns[btnLast].Checked = false;
                                UnitPresetBtns[btnLast + 1].Text = "";
                                UnitPresetBtns[btnLast + 1].Refresh();
                            }
                        }
                        else
                        {
                            // Bank mode: the name goes to whichever slot contains the release
                            // point; a release on the spare space below the slots changes nothing.
                            p.Offset(-UnitPresetPanel.Location.X, -UnitPresetPanel.Location.Y);
                            int btnLast = this.BankPresetBtns.FindIndex(a =>
                            {
                                var r = a.ClientRectangle;
                                r.Offset(a.Location);
                                return r.Contains(p);
                            });
                            if (btnLast >= 0)
                            {
                                string s1 = btn.Text.Replace(".lpst", "");

                                // Clearing BorderEnable removes the highlight that
                                // PresetBtn_MouseMove set during the drag.
                                BankPresetBtns[btnLast].BorderEnable = false;
                                BankPresetBtns[btnLast].Text = s1;
                            }
                        }
                    }
                }
                else if (FactPresetBtns.Contains(PresetBtn_Cur))
                {
                    // Factory presets are dropped only where the point lies inside the slot panel
                    // and outside the user file panel.
                    var rect = UserPresetPanel.ClientRectangle;
                    rect.Offset(UserPresetPanel.Location);
                    var rect2 = UnitPresetPanel.ClientRectangle;
                    rect2.Offset(UnitPresetPanel.Location);
                    if ((!rect.Contains(p)) && rect2.Contains(p))
                    {
                        if (BankPresetBtns == null)
                        {
                            p.Offset(-UnitPresetPanel.Location.X, -UnitPresetPanel.Location.Y);
                            int btnLast = UnitPresetBtns.FindIndex(a => (a.Chan & 1) == 0 && a.Checked == true);
                            int btnNext = UnitPresetBtns.FindIndex(a =>
                                {
                                    var r = a.ClientRectangle;
                                    r.Offset(a.Location);
                                    return (a.Chan & 1) != 0 && r.Contains(p);
                                }) - 1;
                            if (btnNext >= 0)
                            {
                                int i = btnNext / 2 + 1;
                                // Factory names carry no extension, so they are used unchanged.
                                string s1 = btn.Text;

                                UnitPresetBtns[btnNext].Checked = true;
                                UnitPresetBtns[btnNext + 1].Text = s1;
                                PanelXGroup.Text = string.Format("{0:D3}:{1}", i, s1);
                                PanelXGroup.Refresh();
                                MessageEvent?.Invoke(new P2P(MsgSource.Null), MSG_TYPE.LOAD, new TwoValueMessage<int, string>(i, s1));
                            }
                            if (btnNext >= 0 && btnNext != btnLast && btnLast >= 0)
                            {
                                UnitPresetBtns[btnLast].Checked = false;
                                UnitPresetBtns[btnLast + 1].Text = "";
                                UnitPresetBtns[btnLast + 1].Refresh();
                            }
                        }
                        else
                        {
                            p.Offset(-UnitPresetPanel.Location.X, -UnitPresetPanel.Location.Y);
                            int btnLast = this.BankPresetBtns.FindIndex(a =>
                            {
                                var r = a.ClientRectangle;
                                r.Offset(a.Location);
                                return r.Contains(p);
                            });
                            if (btnLast >= 0)
                            {
                                string s1 = btn.Text;

                                BankPresetBtns[btnLast].BorderEnable = false;
                                BankPresetBtns[btnLast].Text = s1;
                                BankPresetBtns[btnLast].Refresh();
                            }
                        }
                    }
                }
                else if (UnitPresetBtns.Contains(PresetBtn_Cur))
                {
                    var rect = UserPresetPanel.ClientRectangle;
                    rect.Offset(UserPresetPanel.Location);
                    var rect2 = UnitPresetPanel.ClientRectangle;
                    rect2.Offset(UnitPresetPanel.Location);
                    if ((!rect.Contains(p)) && rect2.Contains(p))
                    {
                        p.Offset(-UnitPresetPanel.Location.X, -UnitPresetPanel.Location.Y);
                        // The dragged button is a name button, whose odd Chan equals its index, so
                        // Chan − 1 is its own number button.
                        int btnLast = PresetBtn_Cur.Chan - 1;
                        int btnNext = UnitPresetBtns.FindIndex(a =>
                        {
                            var r = a.ClientRectangle;
                            r.Offset(a.Location);

                            return (a.Chan & 1) != 0 && r.Contains(p);
                        }) - 1;
                        // A move needs a different target slot. The name and the check mark go to
                        // the target, a LOAD message is raised for it, and the source slot is
                        // unchecked and emptied. Dropping back on the same row does nothing.
                        if (btnLast != btnNext && btnNext >= 0)
                        {
                            int i = btnNext / 2 + 1;
                            string s1 = btn.Text;

                            UnitPresetBtns[btnNext].Checked = true;
                            UnitPresetBtns[btnNext + 1].Text = s1;
                            PanelXGroup.Text = string.Format("{0:D3}:{1}", i, s1);
                            PanelXGroup.Refresh();
                            MessageEvent?.Invoke(new P2P(MsgSource.Null), MSG_TYPE.LOAD, new TwoValueMessage<int, string>(i, s1));

                            UnitPresetBtns[btnLast].Checked = false;
                            UnitPresetBtns[btnLast + 1].Text = "";
                            UnitPresetBtns[btnLast + 1].Refresh();
                        }

                    }
                }

            }
            // Whatever the drop did, the floating copy is disposed and the drag state cleared, so
            // the next press starts afresh.
            if (form != null)
            {
                form.Dispose();
                form = null;
            }
            PresetBtn_IsDown = false;
            PresetBtn_IsDownAndMove = false;
            PresetBtn_Cur = null;
        }
        #endregion
        
        /// <summary>组切换 左按键事件</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GroupBtnL_Click(object sender, EventArgs e)
        {

        }
        /// <summary>组切换 右按键事件</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GroupBtnR_Click(object sender, EventArgs e)
        {

        }

        /// <summary>添加音响作为目录 工厂预制</summary>
        /// <param name="factor"></param>
        private void AddSpeaker(int index, string factor)
        {
            // The group is found by name among the roots; an unknown name returns without changing
            // the list.
            TreeNode node = null;
            foreach (var root in RootNodes)
            {
                if (root.Text == factor)
                {
                    node = root;
                    break;
                }
            }
            if (node == null)
            {
                return;
            }

            // Layout is suspended during the inserts, so the panel reflows once afterwards.
            this.FactPresetPanel.SuspendLayout();
            int b1_w, b1_h;
            // New rows copy the size of row 0. Rows are only ever inserted after index 0, so row 0
            // is always a root row and the new rows match the current layout until the next
            // resize.
            b1_w = FactPresetBtns[0].Width;
            b1_h = FactPresetBtns[0].Height;
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                PanelBtn b1 = PanelBtn.RectangleB(b1_w, b1_h, UserColor.DspxPreset, BtnSpeaker_Click);
                b1.BackColor = UserColor.DspxFormBack;
                b1.ForeColor = UserColor.DspxPanlFore;
                b1.BorderColor = UserColor.DspxLpstLine;
                b1.CheckColor = UserColor.DspxPageLine;
                b1.TextAlign = ContentAlignment.MiddleLeft;
                b1.Margin = new Padding(0);
                b1.CheckedEnable = false;
                // Chan 1 marks a speaker row. Its text puts two spaces and "+ " before the name,
                // which BtnSpeaker_Click strips with Substring(4).
                b1.Chan = 1;
                b1.Text = "  + " + node.Nodes[i].Text;
                this.FactPresetPanel.Controls.Add(b1);
                // Controls.Add appends the row at the end, and SetChildIndex moves it to the
                // position it gets in FactPresetBtns, right after the group row. This keeps the
                // panel's flow order and the list aligned: a group at 2 with three children gives
                // rows 3, 4 and 5.
                this.FactPresetPanel.Controls.SetChildIndex(b1, index + 1 + i);
                FactPresetBtns.Insert(index + 1 + i, b1);
            }
            this.FactPresetPanel.ResumeLayout(true);

            FactPresetPanel_ScrollEnd();
        }
        private void DelSpeaker(int index)
        {
            // Removes every row after the group row that is deeper than a root (Chan > 0), which
            // means its speakers and any open preset rows. It stops at the next root or at the end
            // of the list.
            index = index + 1;
            this.FactPresetPanel.SuspendLayout();
            while (index < FactPresetBtns.Count && FactPresetBtns[index].Chan > 0)
            {
                PanelBtn btn = FactPresetBtns[index];
                FactPresetBtns.RemoveAt(index);
                // Removes the same index from the panel, which relies on the list and the panel's
                // children being in the same order.
                this.FactPresetPanel.Controls.RemoveAt(index);
                btn.Dispose();
            }
            this.FactPresetPanel.ResumeLayout(true);
        }
        /// <summary>添加编程内容目录 工厂预制</summary>
        /// <param name="factor"></param>
        /// <param name="speaker"></param>
        private void AddSpeakerPreset(int index, string factor, string speaker)
        {
            // Finds the root by factor, then the speaker among its children by exact text, and
            // inserts that speaker's presets right below the speaker row at index.
            TreeNode node = null;
            foreach (var root in RootNodes)
            {
                if (root.Text == factor)
                {
                    node = root;
                    break;
                }
            }
            if (node == null)
            {
                return;
            }
            foreach (TreeNode n in node.Nodes)
            {
                if (n.Text == speaker)
                {
                    node = n;
                    break;
                }
            }
            if (node == null)
            {
                return;
            }
            this.FactPresetPanel.SuspendLayout();
            int b1_w, b1_h;
            b1_w = FactPresetBtns[0].Width;
            b1_h = FactPresetBtns[0].Height;

            for (int i = 0; i < node.Nodes.Count; i++)
            {
                // Preset rows have no click handler; they are only dragged, using the same mouse
                // handlers as file buttons.
                PanelBtn b1 = PanelBtn.RectangleB(b1_w, b1_h, UserColor.DspxPreset, null);
                b1.BackColor = UserColor.DspxFormBack;
                b1.ForeColor = UserColor.DspxPanlFore;
                b1.BorderColor = UserColor.DspxLpstLine;
                b1.CheckColor = UserColor.DspxPageLine;
                b1.MouseDown += PresetBtn_MouseDown;
                b1.MouseMove += PresetBtn_MouseMove;
                b1.MouseUp += PresetBtn_MouseUp;
                b1.Margin = new Padding(0);
                b1.CheckedEnable = false;
                // Chan 2 marks a preset row, the deepest level. Its text is the plain name, so a
                // drop loads it unchanged.
                b1.Chan = 2;
                b1.Text = node.Nodes[i].Text;
                this.FactPresetPanel.Controls.Add(b1);
                this.FactPresetPanel.Controls.SetChildIndex(b1, index + 1 + i);
                FactPresetBtns.Insert(index + 1 + i, b1);
            }
            this.FactPresetPanel.ResumeLayout(true);
            FactPresetPanel_ScrollEnd();
        }
        private void DelSpeakerPreset(int index)
        {
            // Removes the preset rows (Chan > 1) that follow a speaker row, stopping at the next
            // speaker row, the next root row or the end of the list.
            index = index + 1;
            this.FactPresetPanel.SuspendLayout();
            while (index < FactPresetBtns.Count && FactPresetBtns[index].Chan > 1)
            {
                PanelBtn btn = FactPresetBtns[index];
                FactPresetBtns.RemoveAt(index);
                this.FactPresetPanel.Controls.RemoveAt(index);
                btn.Dispose();
            }
            this.FactPresetPanel.ResumeLayout(true);
        }
        /// <summary>工厂预制列表跳到底部</summary>
        private void FactPresetPanel_ScrollEnd()
        {
            // AutoScrollPosition reads back as a negative offset but is set with a positive one,
            // which the panel limits to its scroll range. From the top of a 495 px tall panel,
            // this asks for 495.
            int top = this.FactPresetPanel.AutoScrollPosition.Y;
            int H = this.FactPresetPanel.ClientRectangle.Height;
            this.FactPresetPanel.AutoScrollPosition = new Point(0, top + H);
        }

        private void BtnFactor_Click(object sender, EventArgs e)
        {
            PanelBtn btn3 = (PanelBtn)sender;
            // Only one root group is open at a time, so an open root other than the clicked one is
            // closed and its rows are removed first.
            PanelBtn btn1 = FactPresetBtns.Find(a => a.Chan == 0 && a.Checked);
            if (btn1 != null && btn1 != btn3)
            {
                btn1.Checked = false;
                btn1.Text = btn1.Text.Replace("-", "+");
                btn1.Refresh();
                var index1 = FactPresetBtns.FindIndex(a => a == btn1);
                DelSpeaker(index1);
            }
            btn3.Checked = !btn3.Checked;
            // Looked up after the other group's rows are removed, because removing rows above the
            // clicked one shifts its index.
            var index3 = FactPresetBtns.FindIndex(a => a == btn3);
            if (btn3.Checked)
            {
                btn3.Text = btn3.Text.Replace("+", "-");
                // Substring(2) skips the sign and the space, giving the root name that AddSpeaker
                // searches for.
                AddSpeaker(index3, btn3.Text.Substring(2));
            }
            else
            {
                btn3.Text = btn3.Text.Replace("-", "+");
                btn3.Refresh();
                // Closing removes every speaker and preset row below this root.
                DelSpeaker(index3);
            }
        }

        private void BtnSpeaker_Click(object sender, EventArgs e)
        {
            PanelBtn btn3 = (PanelBtn)sender;
            // btn1 is the open speaker row and btn2 the open root. Speaker rows exist only while
            // their root is open, so btn2 is the clicked row's root.
            PanelBtn btn1 = FactPresetBtns.Find(a => a.Chan == 1 && a.Checked);
            PanelBtn btn2 = FactPresetBtns.Find(a => a.Chan == 0 && a.Checked);
            if (btn1 != null && btn1 != btn3)
            {
                btn1.Checked = false;
                btn1.Text = btn1.Text.Replace("-", "+");
                btn1.Refresh();
                var index1 = FactPresetBtns.FindIndex(a => a == btn1);
                DelSpeakerPreset(index1);
            }
            btn3.Checked = !btn3.Checked;
            // Looked up after the other speaker's presets are removed, as that can shift the
            // clicked row's index.
            var index3 = FactPresetBtns.FindIndex(a => a == btn3);
            if (btn3.Checked)
            {
                btn3.Text = btn3.Text.Replace("+", "-");
                // The root name comes from btn2 after its two-character prefix, and the speaker
                // name from btn3 after its four-character prefix.
                AddSpeakerPreset(index3, btn2.Text.Substring(2), btn3.Text.Substring(4));
            }
            else
            {
                btn3.Text = btn3.Text.Replace("-", "+");
                btn3.Refresh();
                DelSpeakerPreset(index3);
            }
        }


        

        public FormLoader(Control control, int chan, string txt)
        {
            // Layout is suspended while the mode builds its controls and they are added, and it
            // resumes once all of them are on the form.
            this.SuspendLayout();

            this.BtnClose = PanelBtnImage.Square32(null, BtnClose_Click, "btnClose");
            this.BtnClose.Size = new Size(18, 18);
            this.BtnClose.DrawImage = BtnClose.Close;
            // PanelBtns must exist before the mode's Create method runs, because UserAreaCreat
            // adds to it.
            PanelBtns = new List<PanelBtn>();

            Chan = chan;
            // The form sits 8 px in from the host's left edge and 50 px down. It is 16 px narrower
            // and 140 px shorter than the host, so a 916×740 host gives a 900×600 form at (8, 50).
            int kx = 8;
            int ky = 50;
            int kw = control.Width - kx * 2;
            int kh = control.Height - ky - 90;
            // Chan 2 builds unit slots, 3 custom preset entries and 4 a preset bank. Each of these
            // sets ControlChange, which OnSizeChanged calls.
            switch (chan)
            {
                case 2: UnitCreate(kw, kh); break;
                case 3: CustCreate(kw, kh); break;
                case 4: BankCreate(kw, kh); break;
            }
            // style
            this.SetStyle(ControlStyles.UserPaint, true);
            // User painting into a double buffer lets OnPaint redraw the frames and labels without
            // flicker.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // 基本样式设定
            this.AutoScaleMode = AutoScaleMode.None;
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.BackColor = UserColor.DspxFormBack;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Text = txt;
            this.Font = new Font("微软雅黑", 10);
            this.FontLabel = new Font("微软雅黑", 8);
            // Setting Size raises OnSizeChanged when it differs from the current size, so the
            // mode's layout runs again for the final size.
            this.Size = new Size(kw, kh);
            this.Location = new Point(kx, ky);
            this.BtnClose.Location = new Point(kw - BtnClose.Width - 4, kh - BtnClose.Height - 4);
            this.Controls.Add(BtnClose);

            // Controls built by the Create methods are added here; CustPresetBtnCreate and
            // BankPresetBtnCreate have already added their own extra buttons.
            this.Controls.AddRange(PanelBtns.ToArray());
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.UserPresetPanel);
            this.Controls.Add(this.FactPresetPanel);
            this.Controls.Add(this.UnitPresetPanel);
            this.Controls.Add(this.PanelXGroup);
            this.ResumeLayout(true);
            // 窗体级设定
            this.TopLevel = false;
            this.TopMost = false;
            this.Parent = control;
            control.Controls.Add(this);
        }
        protected override void OnPaint(PaintEventArgs ev)
        {
            Graphics g = ev.Graphics;
            g.Clear(this.BackColor);
            var titleSize = g.MeasureString(this.Text, Font);
            // The title is centered at the top, 3 px right of center.
            g.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), (this.Width - titleSize.Width) * 0.5f + 3, 2);

            // The third frame is not drawn in custom mode, where the custom preset entries sit on
            // that side.
            Pen pen1 = new Pen(UserColor.DspxLpstLine);
            g.DrawRectangle(pen1, Rects[0]);
            g.DrawRectangle(pen1, Rects[1]);
            if (Chan != 3)
            {
                g.DrawRectangle(pen1, Rects[2]);
            }
            SizeF size;
            Brush brush1 = new SolidBrush(this.ForeColor);
            size = g.MeasureString(Labels[0], Font);
            g.DrawString(Labels[0], Font, brush1, Rects[0].X + Rects[0].Width / 2 - size.Width * 0.5f, 25);
            size = g.MeasureString(Labels[1], Font);
            g.DrawString(Labels[1], Font, brush1, Rects[1].X + Rects[1].Width / 2 - size.Width * 0.5f, 25);
            // True for all three Labels arrays the Create methods set, which have 3, 4 and 5
            // entries.
            if (Labels.Length >= 3)
            {
                size = g.MeasureString(Labels[2], Font);
                g.DrawString(Labels[2], Font, brush1, Rects[2].X + Rects[2].Width / 2 - size.Width * 0.5f, 25);
            }
            if (Chan == 3)
            {
                size = g.MeasureString(Labels[3], FontLabel);
                // Label 3 in custom mode, like label 4 in bank mode, is centered over textBoxName
                // and drawn just above its top edge.
                g.DrawString(Labels[3], FontLabel, brush1, Rects[2].X + textBoxName.Width / 2 - size.Width * 0.5f, textBoxName.Top - size.Height);

            }
            else if (Chan == 4)
            {
                size = g.MeasureString(Labels[3], FontLabel);
                // The compatibility label sits 75 px above the frame bottom, over the five buttons
                // placed 58 px above it.
                g.DrawString(Labels[3], FontLabel, brush1, Rects[2].X + Rects[2].Width / 2 - size.Width * 0.5f, Rects[2].Bottom - 75);
                size = g.MeasureString(Labels[4], FontLabel);
                g.DrawString(Labels[4], FontLabel, brush1, Rects[2].X + textBoxName.Width / 2 - size.Width * 0.5f, textBoxName.Top - size.Height);

            }

            // The outer border is an open polyline that leaves a gap for the title. It starts
            // right of the title, runs round the right, bottom and left sides 2 px inside the
            // form, and ends left of the title, at half the title's height plus 2. Width 900 and a
            // 100 px title give a gap from x 400 to 500.
            int LX, RX, KX, stringW, centerY, k;
            stringW = (int)titleSize.Width;
            LX = 2;
            KX = (this.Width - stringW) / 2;
            RX = this.Width - KX;
            centerY = (int)titleSize.Height * 2 / 4 + LX;
            k = this.Width - LX;

            Point[] p = new Point[]
                {
                    new Point(RX, centerY),
                    new Point(k , centerY),
                    new Point(k , this.Height - LX),
                    new Point(LX, this.Height - LX),
                    new Point(LX, centerY),
                    new Point(KX, centerY),
                };
            g.DrawLines(new Pen(UserColor.DspxFormLine, 1), p);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // Every resize reruns the active mode's layout with the new size before the base
            // method raises SizeChanged.
            ControlChange.Invoke(this.Width, this.Height);
            base.OnSizeChanged(e);
        }
        #region Interfaces
        /// <summary>
        /// Raised on unit-mode drops with MSG_TYPE.LOAD, carrying the 1-based slot number and the
        /// preset name. The null-conditional call sends nothing when no handler is attached.
        /// </summary>
        public UserBaseMsgEvent MessageEvent;

        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            return 0;
        }
        #endregion

        /// <summary>大小位置改变事件</summary>
        /// <param name="W"></param>
        /// <param name="H"></param>
        public delegate void ChangeEvent(int W, int H);
        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>预设文件按钮的点击事件</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Click(object sender, EventArgs e)
        {
            // Mono raises Click on every release, also on one away from the button that ends a
            // drag, where .NET raises it only over the button; that drop is PresetBtn_MouseUp's.
            MouseEventArgs me = e as MouseEventArgs;
            if (me != null && !((Control)sender).ClientRectangle.Contains(me.Location))
            {
                return;
            }
            // If a drag is live, a release over the button ends it here: the floating copy goes
            // away and the state is cleared. If PresetBtn_MouseUp runs afterwards, it finds no
            // current button and drops nothing. A plain click without a drag does nothing.
            if (this.form != null)
            {
                this.form.Dispose();
                this.form = null;
                this.PresetBtn_Cur = null;
                PresetBtn_IsDown = false;
                PresetBtn_IsDownAndMove = false;
            }
        }

        private void FolderBrowserDialog()
        {
            // Starts in the current path and, on OK, replaces the user file list with the files of
            // the chosen folder.
            var folder = new System.Windows.Forms.FolderBrowserDialog();
            folder.Description = "请选择文件路径";
            folder.SelectedPath = this.textBoxPath.Text;
            if (folder.ShowDialog(this) == DialogResult.OK)
            {
                string name = "*.lpst";
                string path = folder.SelectedPath;
                this.textBoxPath.Text = folder.SelectedPath;
                this.SuspendLayout();
                // Buttons are removed from the end, so RemoveAt never shifts entries still to be
                // visited. Disposing a button also takes it out of the user panel.
                for (int i = this.UserPresetBtns.Count - 1; i >= 0; i--)
                {
                    var btn = UserPresetBtns[i];
                    btn.Dispose();
                    UserPresetBtns.RemoveAt(i);
                    this.Controls.Remove(btn);
                }
                // The list is empty now, so UserPresetBtnCreate keeps the panel and fills it with
                // new buttons. ControlChange then sizes them, as new buttons start at 40×20.
                UserPresetBtnCreate(path, name);
                ControlChange(this.Width, this.Height);
                this.ResumeLayout(true);
            }
            folder.Dispose();
            folder = null;
        }
        private void OpenFileDialog()
        {
            var dlg = new OpenFileDialog();
            dlg.Title = "Please select a directory for Custom Preset files you want to load...";
            dlg.FileName = "";
            dlg.Filter = "Folder|";
            dlg.CheckFileExists = true;
            dlg.ValidateNames = true;
            dlg.InitialDirectory = this.textBoxPath.Text;
            dlg.CheckPathExists = true;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                string name = "*.lpst";
                string path = Path.GetDirectoryName(dlg.FileName);
                if (!string.IsNullOrEmpty(path))
                {
                    this.textBoxPath.Text = path;
                    this.SuspendLayout();
                    for (int i = this.UserPresetBtns.Count - 1; i >= 0; i--)
                    {
                        var btn = UserPresetBtns[i];
                        btn.Dispose();
                        UserPresetBtns.RemoveAt(i);
                        this.Controls.Remove(btn);
                    }
                    UserPresetBtnCreate(path, name);
                    this.Controls.AddRange(UserPresetBtns.ToArray());
                    ControlChange(this.Width, this.Height);
                    this.ResumeLayout(true);
                }
            }
            dlg.Dispose();
            dlg = null;

        }


        // 选择文件路径
        private void BtnFolderSelect_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog();
        }
        // 从PC上插入预设文件
        private void BtnInsPector_Click(object sender, EventArgs e)
        {
        }
        // 显示在资源管理器
        private void BtnFolderShow_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(this.textBoxPath.Text))
            {
                // The path is quoted so that a folder name with spaces reaches Explorer as a
                // single argument.
                System.Diagnostics.Process.Start("Explorer.exe", "\"" + this.textBoxPath.Text + "\"");
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("文件夹无效", "Error");
            }
        }
        private void BtnHelp_Click(object sender, EventArgs e)
        {

        }

        /// <summary>下载预制</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnStore_Click(object sender, EventArgs e)
        {
            // Routed through Btn_Click, whose only effect is to end a drag that is still live.
            Btn_Click(sender, e);
        }
        // 重命名预制
        private void BtnRename_Click(object sender, EventArgs e)
        {
        }
    }
}
