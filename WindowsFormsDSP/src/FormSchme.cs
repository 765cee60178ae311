/*
 * Draws the signal-flow page for a DSP product. It reads the product's mode parameters and creates
 * one button per processing block and channel. It places those buttons on a column grid and paints
 * the connecting lines into a cached bitmap shown behind them. The Product setter and ParaUpdata
 * call BuildingSchemeButton, which works out which stages exist and their columns, rebuilds the
 * button list, then calls ChangeSchemeButton to pick one SchemeX_Y layout from the input and
 * output counts, and ChangeAddiai to set up the bottom panel. Resizing repeats only the layout and
 * panel steps. Clicks open dialogs or raise jumpPage, and extra-parameter edits are written back
 * to the device through the product's pack helpers.
 */
using SyveTro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP.UserMessage;
using WindowsFormsDSP.SQLite.Dspp;

namespace WindowsFormsDSP
{
    public partial class FormSchme : Form
    {
        /// <summary>
        /// Backing field for Product. Dialogs opened from this page receive it by ref, so they work
        /// on the same product reference as this page.
        /// </summary>
        private ProductDspBase product;
        /// <summary>
        /// Assigning a different product reference rebuilds the whole page through ParaUpdata.
        /// Assigning the same object again does nothing, so a caller that changes the current
        /// product's data in place must call ParaUpdata itself.
        /// </summary>
        public ProductDspBase Product 
        {
            set
            {                    
                if (product == value)
                {
                    return;
                }
                product = value;
                ParaUpdata();
            }
            get
            {
                return product;
            }
        }
        /// <summary>
        /// Mode parameters of the current product's paraArea, replaced on every
        /// BuildingSchemeButton. Every layout method reads channel counts and mixer state from it,
        /// the menu handlers read OutPutPart[MenuChan] from it, and ChangeSchemeButton throws while
        /// it is still null.
        /// </summary>
        private ModePara modepara;
        /// <summary>
        /// Extra settings for DSPP, DSPT and DSPX products (signal source and noise value).
        /// BuildingSchemeButton sets it to null for DSPD products, and ChangeVaule returns early in
        /// that case.
        /// </summary>
        private AdditionalParameters additional;
        private Color lineColor = Color.Gray;
        /// <summary>
        /// EnSource and EnNoise are true when the product's function list holds a SignalSelect or
        /// NoiseLimit address. ChangeAddiai uses them to show or hide the matching controls in the
        /// bottom panel.
        /// </summary>
        private bool EnSource;
        private bool EnNoise;		
        /// <summary>
        /// Number of grid columns across the page width. BuildingSchemeButton resets it to the
        /// speaker column plus one, so the speaker buttons never sit on the right edge. The value 5
        /// is only used before the first build.
        /// </summary>
        private int Colums = 5;
        /// <summary>
        /// Created in code rather than in the designer. ChangeSchemeButton re-adds it after every
        /// layout so that it stays behind the buttons, and a double-click on it opens the parameter
        /// dialog.
        /// </summary>
        private PictureBox pictureBoxScheme;
		/// <summary>
		/// Drawing surface for the connecting lines. The layout methods reuse it until the form
		/// size changes and then replace it with a bitmap of the new size.
		/// </summary>
		private Bitmap schMap;
        /// <summary>
        /// Each SchmeFuncUnit holds whether a stage has buttons (enable) and the grid column it
        /// occupies (col). A stage without buttons is given the same column number as the stage
        /// before it, so it takes no space.
        /// </summary>
        private SchmeFuncUnit EnSignal = new SchmeFuncUnit();
        private SchmeFuncUnit EnIntEnv = new SchmeFuncUnit();
        private SchmeFuncUnit EnIntPre = new SchmeFuncUnit();
        private SchmeFuncUnit EnIntMid = new SchmeFuncUnit();
        private SchmeFuncUnit EnIntPst = new SchmeFuncUnit();
        private SchmeFuncUnit EnMixAB_ = new SchmeFuncUnit();
        private SchmeFuncUnit EnMixNM_ = new SchmeFuncUnit();
        private SchmeFuncUnit EnOutPre = new SchmeFuncUnit();
        private SchmeFuncUnit EnOutPut = new SchmeFuncUnit();
        private SchmeFuncUnit EnLimit_ = new SchmeFuncUnit();
        private SchmeFuncUnit EnDamp__ = new SchmeFuncUnit();
        private SchmeFuncUnit EnSpeake = new SchmeFuncUnit();

        /// <summary>
        /// Callback the host supplies to switch to a detail page. A null value makes clicks on
        /// stage buttons do nothing, because each call uses ?.Invoke.
        /// </summary>
        public JumpPage jumpPage;
        FormParaSet FormParaSet;
        /// <summary>
        /// Outgoing link to the host for copy, paste, import, link-group and mode-change messages.
        /// GetPast also uses it to read a reply back through the message object.
        /// </summary>
        public UserMessage.UserBaseMsgEvent MessageEvent;
        private FormInput formInput;
        /// <summary>
        /// Base for button tab order. A per-channel button gets BtnIndexStart + 10*i + offset, so
        /// channel 1 uses 10 to 18 and channel 2 uses 20 to 28. The signal and mixer buttons take 9
        /// and 8, so they come first in tab order.
        /// </summary>
        private int BtnIndexStart = 10;
        /// <summary>
        /// Zero-based channel of the last right-clicked button. The copy, paste, import and export
        /// menu handlers read it to choose which OutPutPart they act on.
        /// </summary>
        protected int MenuChan;
        protected RightMenu menu;
        private FormLink formLink;
        private FormLocked formLocked;
        /// <summary>
        /// Owns every stage button this page creates, in creation order. The layout methods walk
        /// this list, and BuildingSchemeButton disposes all of its buttons before it makes new
        /// ones.
        /// </summary>
        private List<ButtonMode> listButtonMode = new List<ButtonMode>();

		/// <summary>
		/// The form is embedded as a child control: TopLevel is false and it fills its parent.
		/// InitializeComponent must run before the labels and the noise control are touched. The
		/// noise control is set up before Product is assigned, so the first ChangeAddiai already
		/// sees its limits.
		/// </summary>
		public FormSchme(ref ProductDspBase prod)
        {
            this.Location = new Point(0, 0);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Dock = DockStyle.Fill;
            this.TopLevel = false;
            InitializeComponent();
            pictureBoxScheme = new PictureBox();
            pictureBoxScheme.Location = new Point(0, 0);
            pictureBoxScheme.MouseDoubleClick += Form_MouseDoubleClick;
            // ControlLanguage runs before any product is set, while additional is still null. Its
            // cbSignal block, which reads additional, is skipped at this point because cbSignal is
            // not yet visible.
            ControlLanguage();
            pbuNoise.ValueChange += ChangeVaule;
            pbuNoise.SetTabIndex(100, 300, "{0}{1}", "dB");
            // The noise control is limited to -80 and -120 with a step of 1. ChangeVaule stores
            // the value as sbyte, which can hold this whole range.
            pbuNoise.SetMaxMin(-80, -120, 1);
            // Goes through the setter. Because product starts as null, this first assignment
            // always triggers ParaUpdata and so the first build.
            Product = prod;
            this.FormClosing += Form_Close;
            // This explicit call runs a second full rebuild even though the setter already ran
            // one, because it is not subject to the setter's identity check.
            ParaUpdata();
            Show();
        }

        /// <summary>
        /// Opens the parameter dialog when the scheme background is double-clicked, and keeps a
        /// single instance. Only DSPD products whose name1 contains the mini series name are
        /// handled. For those, name0 must equal one fixed string, otherwise a tip box shows the
        /// actual name0 and nothing opens. If the dialog is already open it is brought to the front
        /// instead.
        /// </summary>
        private void Form_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Console.WriteLine("PageScheme_DoubleClick()");
            if (FormParaSet == null || FormParaSet.IsDisposed)
            {
                ProductDspd dspd = Product as ProductDspd;
                if (dspd == null)
                {
                    return;
                }
                if (!dspd.paraArea.name1.Contains("LiteMod-SeriesMini"))
                {
                    return;
                }
                if (!string.Equals("AP v1.0.0.3", dspd.paraArea.name0))
                {
                    MessageBoxEx.Show("此版本的预设不支持参数设置\n" + dspd.paraArea.name0, Resource.Tips, MessageBoxButtons.OK);
                    return;
                }
                // Passes the backing field by ref, so the dialog works on the same product object
                // as this page.
                FormParaSet = new FormParaSet(ref product);
                Form baseForm = (Form)TopLevelControl;
                // Centers the dialog over the top-level form. The `>>` binds looser than `-`, so
                // this is (baseWidth - dialogWidth) / 2 plus the form's screen X. For example, a
                // 1037-wide base form and a 600-wide dialog give 437 >> 1 = 218 pixels from the
                // form's left edge.
                int x = (baseForm.Width - FormParaSet.Width >> 1) + baseForm.Location.X;
                int y = (baseForm.Height - FormParaSet.Height >> 1) + baseForm.Location.Y;
                FormParaSet.Location = new Point(x, y);
                FormParaSet.Show();
            }
            else
            {
                FormParaSet.BringToFront();
            }
        }

        /// <summary>
        /// The parameter dialog is a separate top-level form that this page does not own, so
        /// closing this page must close and dispose it explicitly and clear the reference.
        /// </summary>
        private void Form_Close(object sender, FormClosingEventArgs e)
        {
            if(FormParaSet != null && !FormParaSet.IsDisposed)
            {
                FormParaSet.Close();
                FormParaSet.Dispose();
                FormParaSet = null;
            }
        }
        /// <summary>
        /// Signature used to re-enter ParaUpdata on the UI thread through Control.Invoke.
        /// </summary>
        private delegate void ModifyPara();
        /// <summary>
        /// Refreshes the page after the product's data has changed, and may be called from any
        /// thread. Off the UI thread it re-enters itself through a blocking Invoke, so the caller
        /// waits until the rebuild has finished. It then forwards the refresh to the parameter
        /// dialog if one exists.
        /// </summary>
        public void ParaUpdata()
        {
            if (InvokeRequired)
            {
                ModifyPara o = ParaUpdata;
                Invoke(o);
                return;
            }
            BuildingSchemeButton();
            FormParaSet?.ParaUpdata();
        }
        /// <summary>
        /// Full rebuild, in this order: read the product's parameter areas, decide which stages are
        /// present, assign their grid columns, recreate every button, then lay them out and refresh
        /// the bottom panel. Because the column numbers and Colums are written here, the layout
        /// methods must not run before this method has run once.
        /// </summary>
        void BuildingSchemeButton()
        {
            ParaAreaBass paraArea = null;
            // Picks the parameter area for each product class. DSPD has no additional settings, so
            // additional becomes null for it. Any other class throws, and the message includes the
            // unknown class.
            switch (product.DspClass)
            {
                case DspClass.DSPD:
                    paraArea = ((ProductDspd)Product).paraArea;
                    additional = null;
                    break;
                case DspClass.DSPP:
                    paraArea = ((ProductDspp)Product).paraArea;
                    additional = ((ProductDspp)Product).additional;
                    break;
                case DspClass.DSPT:
                    paraArea = ((ProductDspt)Product).paraArea;
                    additional = ((ProductDspt)Product).additional;
                    break;
                case DspClass.DSPX:
                    paraArea = ((ProductDspx)Product).paraArea;
                    additional = ((ProductDspx)Product).additional;
                    break;
                default: throw new Exception(string.Format("未能处理的DSP型号:{0}", product.DspClass));
            }
            modepara = paraArea.modePara;
            // FindAddr returns -1 when the function is absent from the list, which hides the
            // matching bottom-panel control.
            EnSource = paraArea.funcList.FindAddr(FuncName.SignalSelect, 0) == -1 ? false : true;
            EnNoise = paraArea.funcList.FindAddr(FuncName.NoiseLimit, 0) == -1 ? false : true;
            // A stage is present when its part exists (calibration, mixers) or when its channel
            // count is above zero.
            EnSignal.enable = modepara.calibration == null ? false : true;
            EnMixAB_.enable = modepara.mixerAB == null ? false : true;
            EnMixNM_.enable = modepara.mixerNM == null ? false : true;
            EnIntEnv.enable = modepara.CountIntEnv == 0 ? false : true;
            EnIntMid.enable = modepara.CountIntMid == 0 ? false : true;
            EnOutPre.enable = modepara.CountOutPre == 0 ? false : true;
            EnOutPut.enable = modepara.CountOutPut == 0 ? false : true;
            // The limiter and damping columns are cleared first and then switched on if at least
            // one output has a rmsl or peak part, or a damp part. One such output is enough to
            // give the whole column a place in the grid.
            EnLimit_.enable = false;
            EnDamp__.enable = false;
            for (int i = 0; i < modepara.CountOutPut; i++)
            {
                if(modepara.OutPutPart[i].rmsl != null || modepara.OutPutPart[i].peak != null)
                {
                    EnLimit_.enable = true;
                }
                if(modepara.OutPutPart[i].damp != null)
                {
                    EnDamp__.enable = true;
                }
            }
            // Column assignment. Each present stage moves the counter one step, and an absent
            // stage reuses the previous number. Example with IntEnv, IntMid, OutPut and Limit
            // present and the others absent: Signal=1, MixAB=1, IntEnv=2, IntPre=2, IntMid=3,
            // IntPst=3, MixNM=3, OutPre=3, OutPut=4, Limit=5, Damp=5, Speaker=6, and Colums ends
            // at 7. The signal column is 1 even when there is no signal button.
            EnSpeake.enable = true;
            Colums = 1;
            EnSignal.col = Colums;
            Colums += EnMixAB_.enable == true ? 1 : 0;
            EnMixAB_.col = Colums;
            Colums += EnIntEnv.enable == true ? 1 : 0;
            EnIntEnv.col = Colums;
            Colums += EnIntPre.enable == true ? 1 : 0;
            EnIntPre.col = Colums;
            Colums += EnIntMid.enable == true ? 1 : 0;
            EnIntMid.col = Colums;
            Colums += EnIntPst.enable == true ? 1 : 0;
            EnIntPst.col = Colums;
            Colums += EnMixNM_.enable == true ? 1 : 0;
            EnMixNM_.col = Colums;
            Colums += EnOutPre.enable == true ? 1 : 0;
            EnOutPre.col = Colums;
            Colums += EnOutPut.enable == true ? 1 : 0;
            EnOutPut.col = Colums;
            Colums += EnLimit_.enable == true ? 1 : 0;
            EnLimit_.col = Colums;
            Colums += EnDamp__.enable == true ? 1 : 0;
            EnDamp__.col = Colums;
            // The speaker always takes the next column, and Colums ends one past it. A button x
            // position is width*col/Colums, so the speakers sit at 6/7 of the width in the
            // example, not at the edge.
            Colums++;
            EnSpeake.col = Colums;
            Colums++;

            // Removes and disposes from the end, so RemoveAt never shifts the remaining items and
            // each old button leaves the Controls collection before it is disposed.
            while (listButtonMode.Count > 0)
            {
                int index = listButtonMode.Count - 1;
                this.Controls.Remove(listButtonMode[index]);
                listButtonMode[index].Dispose();
                listButtonMode.RemoveAt(index);
            }
            // The order in which buttons are added here is the order every layout method walks.
            // Channel numbers (Chan) start at 1, and 0 marks the single signal, mixer and route
            // buttons.
            ButtonMode btnMode;
            if (EnSignal.enable)
            {
                btnMode = new ButtonMode();
                btnMode.Col = EnSignal.col;
                btnMode.Chan = 0;
                btnMode.Func = ButtonFuncCode.IntSignal;
                btnMode.TabIndex = BtnIndexStart - 1;
                btnMode.Text = BtnSignalName;
                listButtonMode.Add(btnMode);
            }
            if (EnMixAB_.enable)
            {
                btnMode = new ButtonMode();
                btnMode.Col = EnMixAB_.col;
                btnMode.Chan = 0;
                btnMode.Func = ButtonFuncCode.MixAB;
                btnMode.TabIndex = BtnIndexStart - 2;
                btnMode.Text = BtnMixerName;
                listButtonMode.Add(btnMode);
            }
            // One input-use button per IntEnv channel, all in the IntEnv column, with one row per
            // channel.
            for (int i = 0; i < modepara.CountIntEnv; i++)
            {
                btnMode = new ButtonMode();
                btnMode.Col = EnIntEnv.col;
                btnMode.Chan = i + 1;
                btnMode.Func = ButtonFuncCode.IntEnv;
                btnMode.TabIndex = (BtnIndexStart + 10 * i);
                btnMode.Text = BtnIntUseName;
                listButtonMode.Add(btnMode);
            }
            // One mid-input button per IntMid channel. Offset +2 inside the channel's block of ten
            // keeps the tab order going from input to output.
            for (int i = 0; i < modepara.CountIntMid; i++)
            {
                btnMode = new ButtonMode();
                btnMode.Col = EnIntMid.col;
                btnMode.Chan = i + 1;
                btnMode.Func = ButtonFuncCode.IntMid;
                btnMode.TabIndex = (BtnIndexStart + 10 * i + 2);
                btnMode.Text = BtnIntputName;
                listButtonMode.Add(btnMode);
            }
            if (EnMixNM_.enable)
            {
                btnMode = new ButtonMode();
                btnMode.Col = EnMixNM_.col;
                btnMode.Chan = 0;
                btnMode.Func = ButtonFuncCode.MixNM;
                btnMode.TabIndex = (BtnIndexStart + 4);
                btnMode.Text = BtnRouteName;
                listButtonMode.Add(btnMode);
            }
            // Output pre and output stages each add one button per channel in their own column.
            for (int i = 0; i < modepara.CountOutPre; i++)
            {
                btnMode = new ButtonMode();
                btnMode.Col = EnOutPre.col;
                btnMode.Chan = i + 1;
                btnMode.Func = ButtonFuncCode.OutPre;
                btnMode.TabIndex = (BtnIndexStart + 10 * i + 5);
                btnMode.Text = BtnOutPreName;
                listButtonMode.Add(btnMode);
            }
            for (int i = 0; i < modepara.CountOutPut; i++)
            {
                btnMode = new ButtonMode();
                btnMode.Col = EnOutPut.col;
                btnMode.Chan = i + 1;
                btnMode.Func = ButtonFuncCode.OutPut;
                btnMode.TabIndex = (BtnIndexStart + 10 * i + 5);
                btnMode.Text = BtnOutputName;
                listButtonMode.Add(btnMode);
            }
            // A limiter button exists only for outputs that have a rmsl or peak part, so the
            // limiter column can have gaps. Each button keeps the Chan of its own output, so it
            // still lines up with that output's row.
            for (int i = 0; i < modepara.CountOutPut; i++)
            {
                if (modepara.OutPutPart[i].rmsl != null || modepara.OutPutPart[i].peak != null)
                {
                    btnMode = new ButtonMode();
                    btnMode.Col = EnLimit_.col;
                    btnMode.Chan = i + 1;
                    btnMode.Func = ButtonFuncCode.Limiter;
                    btnMode.TabIndex = (BtnIndexStart + 10 * i + 6);
                    btnMode.Text = BtnLimitName;
                    listButtonMode.Add(btnMode);
                }
            }
            // Damping buttons follow the same rule, keyed on each output's damp part.
            for (int i = 0; i < modepara.CountOutPut; i++)
            {
                if (modepara.OutPutPart[i].damp != null)
                {
                    btnMode = new ButtonMode();
                    btnMode.Col = EnDamp__.col;
                    btnMode.Chan = i + 1;
                    btnMode.Func = ButtonFuncCode.Damp;
                    btnMode.TabIndex = (BtnIndexStart + 10 * i + 7);
                    btnMode.Text = BtnDampName;
                    listButtonMode.Add(btnMode);
                }
            }
            // Speaker buttons use the ButtonSpeaker subclass and are the only buttons that get the
            // right-click menu. Their text is Resource.Output followed by the 1-based channel
            // number, which ChangeLanguage rebuilds the same way.
            for (int i = 0; i < modepara.CountOutPut; i++)
            {
                btnMode = new ButtonSpeaker();
                btnMode.Col = EnSpeake.col;
                btnMode.Chan = i + 1;
                btnMode.Func = ButtonFuncCode.Speaker;
                btnMode.TabIndex = (BtnIndexStart + 10 * i + 8);
                btnMode.Text = Resource.Output + (i + 1).ToString();
                listButtonMode.Add(btnMode);
            }

            // Handlers are attached only to the newly created buttons. The old buttons were
            // disposed above, so no button is subscribed twice.
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                btnMode = listButtonMode[i];
                btnMode.Click += new EventHandler(BtnSch_Click);
                btnMode.MouseDown += new MouseEventHandler(BtnSch_MouseDown);
                this.Controls.Add(btnMode);
            }

            // Layout comes after all buttons exist, because the layout methods set Visible, Size
            // and Location on every button in the list. The panel update follows, and Refresh then
            // repaints the page.
            ChangeSchemeButton();
            ChangeAddiai();
            this.Refresh();
        }

        /// <summary>
        /// Chooses one layout method from the number of mid inputs, the number of outputs, the
        /// mixer kind and the mini-series flag. It then puts the line picture back behind the
        /// buttons. The whole pass runs inside SuspendLayout and ResumeLayout.
        /// </summary>
        void ChangeSchemeButton()
        {
            if(modepara == null)
            {
                // Guards against being called before BuildingSchemeButton has set modepara, for
                // example by SizeChanged.
                throw new Exception("Modepara is null");
            }
            bool LiteMini;
            ProductDspd dspd = Product as ProductDspd;
            LiteMini = dspd == null ? false : dspd.paraArea.name1.Contains("LiteMod-SeriesMini");
            // 0 means no mixer, 1 means an AB mixer, 2 means an NM route. NM is tested last, so a
            // product that has both mixers gets 2.
            int EnMixer = 0;
            if(modepara.mixerAB != null)
            {
                EnMixer = 1;
            }
            if (modepara.mixerNM != null)
            {
                EnMixer = 2;
            }
            int countIntEnv = modepara.CountIntEnv;
            int countMid = modepara.CountIntMid;
            int countSpk = modepara.CountOutPut;
            this.SuspendLayout();

            // The first matching test wins, so the order matters. For example, two mid inputs with
            // four outputs and EnMixer 1 goes to Scheme2_4_AB, while EnMixer 0 or 2 falls through
            // to Scheme2_4_NxM. Three outputs pick the mini layout only when the product name
            // marks the mini series.
            if (countMid == 1 && countSpk == 1)
            {
                Scheme1_1();
            }
            else if (countMid == 1 && countSpk == 2)
            {
                Scheme1_2();
            }
            else if (countMid == 1 && countSpk == 4)
            {
                Scheme1_4();
            }
            else if (countMid == 1 && countSpk == 3 && LiteMini == false)
            {
                Scheme1_3();
            }
            else if (countMid == 1 && countSpk == 3 && LiteMini == true)
            {
                Scheme1_3_Mini();
            }
            else if (countMid == 2 && countSpk == 2 && EnMixer == 0)
            {
                Scheme2_2();
            }
            else if (countMid == 2 && countSpk == 2 && EnMixer == 1)
            {
                Scheme2_2_AB();
            }
            else if (countMid == 2 && countSpk == 2 && EnMixer == 2)
            {
                Scheme2_2_NxM();
            }
            else if (countMid == 2 && countSpk == 3 && EnMixer == 0)
            {
                Scheme2_3();
            }
            else if (countMid == 2 && countSpk == 3 && EnMixer == 1)
            {
                Scheme2_3_AB();
            }
            else if (countMid == 2 && countSpk == 3 && EnMixer == 2)
            {
                Scheme2_3_NxM();
            }
            else if (countMid == 2 && countSpk == 4 && EnMixer == 1)
            {
                Scheme2_4_AB();
            }
            else if (countMid == 2 && countSpk == 4)
            {
                Scheme2_4_NxM();
            }
            else if (countMid == 4 && countSpk == 4)
            {
                Scheme4_4_NxM();
            }
            else //处理一个音频输入，多个输出(4输出，2输出，单输出通道)
            {
                // Reached when the mid-input count matches no case above. The layout is then
                // chosen from the input-use count and the output-mode code. If neither this test
                // nor the ones below match, no layout method runs, and the buttons keep their old
                // positions and the bitmap its old drawing.
                if (countIntEnv == 1 && countSpk == 4)
                {
                    DspOutMode outMode = ((ProductDspt)product).paraArea.modePara.outMode;
                    switch (modepara.outMode.Code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            Scheme1_4();
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            Scheme1_3();
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            Scheme1_2();
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            Scheme1_2();
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            Scheme1_2();
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            Scheme1_1();
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            Scheme1_1();
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            Scheme1_1();
                            break;
                    }

                }
                else if (countIntEnv == 2 && countSpk == 4)
                {
                    DspOutMode outMode = ((ProductDspt)product).paraArea.modePara.outMode;
                    switch (modepara.outMode.Code)
                    {
                        case OutMode.Code.Schme_4xSE___:
                            Scheme2_4_NxM();
                            break;
                        case OutMode.Code.Schme_2xSE_BT:
                            Scheme2_3_NxM();
                            break;
                        case OutMode.Code.Schme_2xSE___:
                            Scheme2_2_NxM();
                            break;
                        case OutMode.Code.Schme_2xPTL__:
                            Scheme2_2_NxM();
                            break;
                        case OutMode.Code.Schme_2xBTL__:
                            Scheme2_2_NxM();
                            break;
                        case OutMode.Code.Schme_1xBTL__:
                            Scheme2_1_NxM();
                            break;
                        case OutMode.Code.Schme_1xPBTL_:
                            Scheme2_1_NxM();
                            break;
                        case OutMode.Code.Schme_1xSE___:
                            Scheme2_1_NxM();
                            break;
                    }
                }
                else if (countSpk == 4)
                {
                    Scheme4_4_NxM();
                }
            }
            // Controls.Add appends at the end of the collection, and the last child is drawn at
            // the back of the z-order. Removing and re-adding the picture box after each layout
            // keeps the line drawing behind the buttons and labels that were added after it.
            this.Controls.Remove(this.pictureBoxScheme);
            this.Controls.Add(this.pictureBoxScheme);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// One input to one output. Every stage button sits on row 1 of a three-row grid, and a
        /// single line joins the input side to the speaker column.
        /// </summary>
        void Scheme1_1() 
        {
            ButtonMode MainMode;
            // Uses the outer form size. The form has no border, so this matches the client area.
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = 1;
            int col1 = 1;
            // Rows are the larger of the input and output counts plus 2, which leaves a margin
            // above and below. Here that is 1 + 2 = 3 rows.
            int row = (row1 > col1 ? row1 : col1) + 2; 
            // The input label sits above the first column center, 25 px above row 1. It is shown
            // only when there is no signal button to take its place.
            labelIn1.Location = new Point(ClientSie.X / Colums - btnSize.Width / 2, ClientSie.Y / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Hide( );
            labelIn3.Hide( );
            labelIn4.Hide( );
            int x,y;
            for (int i = 0; i < listButtonMode.Count; i ++)
            {
                MainMode = listButtonMode[i];
                MainMode.Visible = true;
                if (MainMode.Func == ButtonFuncCode.IntSignal)
                {
                    // Centers a 100 px button on its column. With width 1037, Colums 7 and col 6:
                    // 1037*6/7 = 888, minus 50 gives x = 838.
                    x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                    y = ClientSie.Y / row - btnSize.Height / 2;
                    MainMode.Location = new Point(x, y);
                }
                else
                {
                    x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                    // Centers a 60 px button on its channel's row. With height 635 and 3 rows,
                    // channel 1 gets 211 - 30 = 181.
                    y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                    MainMode.Location = new Point(x, y);
                    // Buttons for channels beyond the layout's output count are hidden.
                    MainMode.Visible = MainMode.Chan <= col1; 
                }
            }
            // A new bitmap is made only when none exists or the form size has changed. Otherwise
            // the old one is cleared and redrawn.
            if (schMap == null || schMap.Size != this.Size)
            {
				schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            // The background image is reassigned only when a new bitmap was just created.
            if(pictureBoxScheme.BackgroundImage != schMap)
            {
				pictureBoxScheme.BackgroundImage = schMap;
            }
            // The Graphics and Pen are disposed at the end of the method, and Refresh then shows
            // the redrawn bitmap.
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            // With a signal button, the line starts at the first column center. Without one, it
            // starts 50 px from the left edge, under labelIn1.
            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 
            y = ClientSie.Y / (col1 + 2);

            // One horizontal line on row 1 from the input start to the speaker column.
            g.DrawLine(pen, nIn, y, nOut, y);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// One input fans out to two outputs. Input-side buttons sit halfway between the two output
        /// rows (row 1.5 of 4), and output-side buttons sit on their own channel row.
        /// </summary>
        void Scheme1_2()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = 1;
            int col1 = 2;
            int row = (row1 > col1 ? row1 : col1) + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            // The label is placed at row 1.5. With height 635 and 4 rows, 635*1.5/4 = 238, minus
            // 25 gives 213.
            labelIn1.Location = new Point(x, (int)(ClientSie.Y * 1.5 / row) - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Hide();
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            Pen pen;
            int nIn,nOut, Yo_L, Yo_R;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                MainMode.Visible = true;
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            // Integer steps: height 635 gives 1905 / 2 = 952, then / 4 = 238,
                            // minus 30 gives 208. The input button is centered between the two
                            // output rows.
                            y = ClientSie.Y * 3 / 2 / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            break;
                        }
                    case ButtonFuncCode.IntEnv:
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * 3 / 2 / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            MainMode.Visible = MainMode.Chan <= col1;
                            break;
                        }
                    // Output-side buttons (output EQ, limiter, damping, speaker) follow their
                    // channel row. Any channel above 2 is hidden.
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            MainMode.Visible = MainMode.Chan <= col1;
                        }
                        break;
                }

            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            nOut = ClientSie.X * EnSpeake.col / Colums;
            Yo_L = ClientSie.Y / (col1 + 2);
            Yo_R = ClientSie.Y * col1 / (col1 + 2);
            // The fork point lies half a column before the output column. With output column 4 of
            // 7 and width 1037, that is 1037*3.5/7 = 518.
            x = (int)(ClientSie.X * (EnOutPut.col - 0.5) / Colums);
            y = (int)(ClientSie.Y * 1.5) / (col1 + 2);

            // Draws the input line to the fork, both output lines from the fork to the speakers,
            // and the vertical bar that joins them at the fork.
            g.DrawLine(pen, nIn, y, x, y);
            g.DrawLine(pen, x, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, x, Yo_R, nOut, Yo_R);
            g.DrawLine(pen, x, Yo_L, x, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// One input feeds three outputs. Input buttons sit on the middle row (row 2 of 5). Output
        /// channels 1 and 2 go to rows 1 and 3, and channel 3 goes to the middle row between them.
        /// </summary>
        void  Scheme1_3()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = 1;
            int col1 = 3;
            int row = (row1 > col1 ? row1 : col1) + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Hide();
            labelIn3.Hide();
            labelIn4.Hide();
            int y; 
            Pen pen;
            int nIn, nOut, Yo_L, Yo_R;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                MainMode.Visible = true;
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            break;
                        }
                    case ButtonFuncCode.IntEnv:
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            break;
                        }
                    default:
                        {

                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            // Chan 1 maps to row 1, Chan 2 to row 3 and Chan 3 to row 2, so the
                            // straight-through path belongs to output 3. Any other channel stays
                            // at y = 0 and is hidden below.
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                y = ClientSie.Y * 3 / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 3)
                            {
                                y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);
                            MainMode.Visible = MainMode.Chan <= col1;
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            pen = new Pen(lineColor, 3);

            g.Clear(this.BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            nIn = EnSignal.enable == true ? (ClientSie.X / Colums) : 50;
            nOut = ClientSie.X * EnSpeake.col / Colums;
            Yo_L = ClientSie.Y / (col1 + 2);
            Yo_R = ClientSie.Y * col1 / (col1 + 2);
            // The fork point is again half a column before the output column. y is the middle row,
            // where output 3 continues straight on.
            x = (int)(ClientSie.X * (EnOutPut.col - 0.5) / Colums);
            y = ClientSie.Y * 2 / (col1 + 2);

            g.DrawLine(pen, x, Yo_L, nOut, Yo_L);
            // The middle line runs the full width. The top and bottom branches start at the fork,
            // and the vertical bar spans rows 1 to 3.
            g.DrawLine(pen, nIn, y, nOut, y);
            g.DrawLine(pen, x, Yo_R, nOut, Yo_R);
            g.DrawLine(pen, x, Yo_L, x, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Three-output layout for mini-series products. Grid size comes from the real mid-input
        /// and output counts, the input label is always shown, and unlike the other one-input
        /// layouts no button visibility is changed.
        /// </summary>
        void  Scheme1_3_Mini()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row = (row1 > col1 ? row1 : col1) + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn1.Show();
            labelIn2.Hide();
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            Pen pen;
            int nIn, nOut, Yo_L, Yo_R, Yout;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            // Mid-input buttons share the middle row. All other buttons, including
                            // any without a channel, follow the Chan * height / row rule.
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            break;
                        }
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            pen = new Pen(lineColor, 3);

            g.Clear(this.BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            nIn = 50;
            nOut = ClientSie.X * EnSpeake.col / Colums;
            Yo_L = ClientSie.Y / (col1 + 2);
            Yo_R = ClientSie.Y * col1 / (col1 + 2);
            x = (int)(ClientSie.X * (EnIntMid.col - 0.5) / Colums);
            // Here y holds an x coordinate: half a column before the output column. x is half a
            // column before the mid-input column.
            y = (int)(ClientSie.X * (EnOutPut.col - 0.5) / Colums);
            Yout = ClientSie.Y * 2 / (col1 + 2);

            // The main line runs on row 2. Output 1 branches upward at the output column, and
            // output 3 branches downward earlier, at the mid-input column.
            g.DrawLine(pen, y, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nIn, Yout, nOut, Yout);
            g.DrawLine(pen, x, Yo_R, nOut, Yo_R);
            g.DrawLine(pen, y, Yo_L, y, Yout);
            g.DrawLine(pen, x, Yout, x, Yo_R);
            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// One input fans out to four outputs on rows 1 to 4 of a six-row grid. Input buttons sit
        /// at row 2.5, between the two middle outputs.
        /// </summary>
        void Scheme1_4()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = 1;
            int col1 = 4;
            int row = (row1 > col1 ? row1 : col1) + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            // The floating-point product is cast before dividing. For height 635: (int)(1587.5) =
            // 1587, divided by 6 gives 264, minus 25 gives a label y of 239.
            labelIn1.Location = new Point(x, (int)(ClientSie.Y * 2.5) / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Hide();
            labelIn3.Hide();
            labelIn4.Hide();
            int y, labY1, labY2;
            Pen pen;
            int nIn, nOut, Yo_L, Yo_R;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                MainMode.Visible = true;
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * 5 / 2 / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            break;
                        }
                    case ButtonFuncCode.IntEnv:
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * 5 / 2 / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            break;
                        }
                    default:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                            MainMode.Visible = MainMode.Chan <= col1;
                        }
                        break;
                }

            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            nOut = ClientSie.X * EnSpeake.col / Colums;
            Yo_L = ClientSie.Y / (col1 + 2);
            Yo_R = ClientSie.Y * col1 / (col1 + 2);
            x = (int)(ClientSie.X * (EnOutPut.col - 0.5) / Colums);
            // The input line sits at row 2.5. labY1 and labY2 are rows 2 and 3, which are the two
            // inner output lines.
            y = (int)(ClientSie.Y * 2.5) / (col1 + 2);
            labY1 = ClientSie.Y * 2 / (col1 + 2);
            labY2 = ClientSie.Y * 3 / (col1 + 2);

            // The input line goes to the fork, four output lines run from the fork to the
            // speakers, and one vertical bar joins rows 1 to 4.
            g.DrawLine(pen, nIn, y, x, y);
            g.DrawLine(pen, x, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, x, labY1, nOut, labY1);
            g.DrawLine(pen, x, labY2, nOut, labY2);
            g.DrawLine(pen, x, Yo_R, nOut, Yo_R);
            g.DrawLine(pen, x, Yo_L, x, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs go straight to two outputs without a mixer. Every button goes to its own
        /// column and channel row, and input labels 1 and 2 are shown on rows 1 and 2.
        /// </summary>
        void  Scheme2_2()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            // The row count takes the larger of the input-use and mid-input counts, compared
            // against the output count.
            int row1 = modepara.CountIntEnv > modepara.CountIntMid ? modepara.CountIntEnv : modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row = (row1 > col1 ? row1 : col1) + 2; 
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn1.Show();
            labelIn2.Show();
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i ++)
            {
                MainMode = listButtonMode[i];
                x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                MainMode.Location = new Point(x, y);
            }
            if (schMap == null || schMap.Size != this.Size)
            {
				schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if(pictureBoxScheme.BackgroundImage != schMap)
            {
				pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            // Both lanes start at 50 px and run to the speaker column as parallel lines.
            int nIn  = 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 

            g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs and two outputs with an AB mixer that the user can switch by clicking the
        /// mixer button. The mixer button and the lines change shape depending on mixerAB.enable.
        /// </summary>
        void Scheme2_2_AB()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x =  ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location  = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn1.Show();
            labelIn2.Show();
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i ++)
            {
                MainMode = listButtonMode[i];
                
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.MixAB:
                        {
                            if(  modepara.mixerAB.enable == 1 )
                            {
                                // When the mixer is on, the button stretches from row 1 across the
                                // other rows. With height 635, row0 2 and row 4: 60 + 635*1/4 =
                                // 218 px tall, with its top at 158 - 30 = 128.
                                MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                                // The mixer is fixed at column 2 here and does not use its col
                                // value.
                                x =  ClientSie.X * 2 / Colums - btnSize.Width / 2;
                                y = ClientSie.Y / row - btnSize.Height / 2;
                                MainMode.Location = new Point(x, y);
                            }else
                            {
                                MainMode.Size = btnSize;
                                x =  ClientSie.X * 2 / Colums - btnSize.Width / 2;
                                // When the mixer is off, the button keeps its normal size and sits
                                // halfway between the two lanes at row 1.5.
                                y = (int)(ClientSie.Y * 1.5 / row - btnSize.Height / 2);
                                MainMode.Location = new Point(x, y);
                            }
                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
				schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if(pictureBoxScheme.BackgroundImage != schMap)
            {
				pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            int nIn  = 50;
            int nR1, nR2;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 
            // Off (enable 0): two parallel lines. On: both lanes stop at column 2, one short line
            // joins the mixer to column 2.5 at the middle height, and a vertical bar at 2.5 feeds
            // both lanes again. Any other enable value draws the "on" form.
            if(modepara.mixerAB.enable == 0 )
            {
                g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
                g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);
            }else
            {
                 nR1  = (int)(ClientSie.X * 2.0 / Colums);
                 nR2  = (int)(ClientSie.X * 2.5 / Colums);
                g.DrawLine(pen, nIn, Yo_L, nR1, Yo_L);
                g.DrawLine(pen, nIn, Yo_R, nR1, Yo_R);
                g.DrawLine(pen, nR2, Yo_L, nOut, Yo_L);
                g.DrawLine(pen, nR2, Yo_R, nOut, Yo_R);
                g.DrawLine(pen, nR1, (Yo_L + Yo_R)/2, nR2, (Yo_L + Yo_R)/2);
                g.DrawLine(pen, nR2, Yo_L, nR2, Yo_R);
            }
            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs and two outputs through an NM route. The signal button and the route button
        /// both stretch over all rows. The output count is fixed at 2, so the grid always has at
        /// least 4 rows.
        /// </summary>
        void Scheme2_2_NxM()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntEnv > modepara.CountIntMid ? modepara.CountIntEnv : modepara.CountIntMid;
            int col1 = 2;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location  = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Visible = EnSignal.enable == false;
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i ++)
            {
                MainMode = listButtonMode[i];
                // Visibility is set by channel number. Single buttons have Chan 0 and stay
                // visible, and channels above 2 are hidden.
                MainMode.Visible =  MainMode.Chan <= col1;
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                                // Same stretch rule as the AB mixer: 60 px plus (row0 - 1) rows,
                                // starting from row 1.
                                MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                                x =  ClientSie.X / Colums - btnSize.Width / 2;
                                y = ClientSie.Y / row - btnSize.Height / 2;
                                MainMode.Location = new Point(x, y);
                            }
                        break;
                    case ButtonFuncCode.MixNM:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            // The route button is fixed at column 3 here, not at its assigned col.
                            x =  ClientSie.X * 3 / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
				schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if(pictureBoxScheme.BackgroundImage != schMap)
            {
				pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            // Two full-length parallel lanes. The stretched buttons cover the places where they
            // cross the signal and route columns.
            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 

            g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs merge through the NM route into one output. Input-side buttons stay on rows 1
        /// and 2. Output-side buttons move down half a row, so output 1 sits between the two
        /// inputs.
        /// </summary>
        void Scheme2_1_NxM()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntEnv > modepara.CountIntMid ? modepara.CountIntEnv : modepara.CountIntMid;
            int col1 = 1;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location  = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Visible = EnSignal.enable == false;
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i ++)
            {
                MainMode = listButtonMode[i];
                MainMode.Visible = true;
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                                MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                                x =  ClientSie.X / Colums - btnSize.Width / 2;
                                y = ClientSie.Y / row - btnSize.Height / 2;
                                MainMode.Location = new Point(x, y);
                            }
                        break;
                    case ButtonFuncCode.MixNM:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x =  ClientSie.X * 3 / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.IntEnv:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            // Shifts output buttons by half a row. With height 635 and 4 rows,
                            // channel 1 gives 635*1.5/4 = 238, minus 30 gives 208. Channels above
                            // 1 are hidden.
                            y = (int)(ClientSie.Y * (MainMode.Chan + .5) / row - btnSize.Height / 2);
                            MainMode.Location = new Point(x, y);
                            MainMode.Visible = MainMode.Chan <= col1;
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
				schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if(pictureBoxScheme.BackgroundImage != schMap)
            {
				pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nMix = ClientSie.X * EnMixNM_.col / Colums;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            // Rows are measured with row0 + 2, the same grid as the buttons. Yo_M is row 1.5,
            // where the single output line runs.
            int Yo_L = ClientSie.Y / (row0 + 2);
            int Yo_M = (int)(ClientSie.Y * 1.5 / (row0 + 2)); 
            int Yo_R = ClientSie.Y * 2 / (row0 + 2); 

            // Both input lanes end at the route column, and one line from there carries the merged
            // signal to the speaker.
            g.DrawLine(pen, nIn, Yo_L, nMix, Yo_L);
            g.DrawLine(pen, nIn, Yo_R, nMix, Yo_R);
            g.DrawLine(pen, nMix, Yo_M, nOut, Yo_M);
 
            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs to three outputs with no mixer. Mid-input channel 1 sits at row 1.5 and
        /// channel 2 at row 3. Input 1 forks to output rows 1 and 2, and input 2 runs straight to
        /// row 3.
        /// </summary>
        void Scheme2_3()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row = (row1 > col1 ? row1 : col1) + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, (int)(ClientSie.Y * 1.5 / row - 25));
            labelIn2.Location = new Point(x, ClientSie.Y * 3 / row - 25);
            labelIn1.Show();
            labelIn2.Show();
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                switch(MainMode.Func)
                {
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            // Mid-input rows are Chan * 1.5, so channel 1 is at row 1.5 and
                            // channel 2 at row 3. This matches the two input labels.
                            y = (int)(ClientSie.Y * MainMode.Chan * 1.5 / row - btnSize.Height / 2);
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }

            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear(this.BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int nIn = 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2);
            // nMixT is the fork point, half a column before the output column. Yo_Mix1 is the
            // input 1 row (1.5) and Yo_Mix2 is output row 2.
            int nMixT = (int)(ClientSie.X * (EnOutPut.col - 0.5) / Colums);
            int Yo_Mix1 = (int)(ClientSie.Y * 1.5 / (col1 + 2));
            int Yo_Mix2 = (int)(ClientSie.Y * 2.0 / (col1 + 2));

            // Input 1 runs to the fork at row 1.5 and splits to rows 1 and 2. The vertical bar
            // spans those two rows, and input 2's row 3 line runs the full width.
            g.DrawLine(pen, nIn, Yo_Mix1, nMixT, Yo_Mix1);
            g.DrawLine(pen, nMixT, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nMixT, Yo_Mix2, nOut, Yo_Mix2);
            g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);
            g.DrawLine(pen, nMixT, Yo_L, nMixT, Yo_Mix2);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs to three outputs with an AB mixer. Output 3 is fed by a summing symbol at
        /// column 3.5 that takes the output-side signals of rows 1 and 3.
        /// </summary>
        void Scheme2_3_AB()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location = new Point(x, ClientSie.Y * 3 / row - 25);
            labelIn1.Show();
            labelIn2.Show();
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.MixAB:
                        {
                            // Mixer on: a button stretched from row 1. Mixer off: a normal button
                            // on the middle row (row 2), between the two lanes.
                            if (modepara.mixerAB.enable == 1)
                            {
                                MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                                x = ClientSie.X * 2 / Colums - btnSize.Width / 2;
                                y = ClientSie.Y / row - btnSize.Height / 2;
                                MainMode.Location = new Point(x, y);
                            }
                            else
                            {
                                MainMode.Size = btnSize;
                                x = ClientSie.X * 2 / Colums - btnSize.Width / 2;
                                y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                                MainMode.Location = new Point(x, y);
                            }
                        }
                        break;
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            // Mid-input channel 1 is on row 1 and channel 2 on row 3. Any other
                            // channel stays at y = 0.
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                y = ClientSie.Y * 3 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            // Outputs 1, 2 and 3 go to rows 1, 3 and 2, matching the summed output
                            // in the middle.
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                y = ClientSie.Y * 3 / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 3)
                            {
                                y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear(this.BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int nIn = 50;
            int nR1, nR2, nRo;    
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2);
            // nR1 and nR2 bound the mixer gap (columns 2 to 2.5). nRo is the summing circle's
            // center at column 3.5, and y is its row (row 2).
            nR1 = ClientSie.X * 2 / Colums;
            nR2 = (int)(ClientSie.X * 2.5 / Colums);
            nRo = (int)(ClientSie.X * 3.5 / Colums);
            y = ClientSie.Y * 2 / (col1 + 2);

            // Mixer on: both lanes break across the mixer, a short line joins column 2 to 2.5 on
            // row 2, and a bar at 2.5 feeds both lanes. Mixer off: two straight lanes. In both
            // cases vertical lines from rows 1 and 3 stop at the circle's edge.
            if (modepara.mixerAB.enable == 1)
            {
                g.DrawLine(pen, nIn, Yo_L, nR1, Yo_L);
                g.DrawLine(pen, nR2, Yo_L, nOut, Yo_L);
                g.DrawLine(pen, nR1, y, nR2, y);
                // Starts 10 px to the right of the circle center, which is the circle's radius, so
                // the line begins on its edge.
                g.DrawLine(pen, nRo + 10, y, nOut, y);
                g.DrawLine(pen, nIn, Yo_R, nR1, Yo_R);
                g.DrawLine(pen, nR2, Yo_R, nOut, Yo_R);
                g.DrawLine(pen, nR2, Yo_L, nR2, Yo_R);
                g.DrawLine(pen, nRo, Yo_L, nRo, y - 10);
                g.DrawLine(pen, nRo, Yo_R, nRo, y + 10);
            }
            else
            {
                g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
                g.DrawLine(pen, nRo + 10, y, nOut, y);
                g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);
                g.DrawLine(pen, nRo, Yo_L, nRo, y - 10);
                g.DrawLine(pen, nRo, Yo_R, nRo, y + 10);
            }
            // Draws a 20 px circle with a 10 px plus sign inside at the summing point.
            g.DrawArc(pen, nRo - 10, y-10, 20, 20, 0, 360);
            g.DrawLine(pen, nRo - 5, y, nRo + 5, y);
            g.DrawLine(pen, nRo, y-5, nRo, y+5);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs to three outputs through the NM route. The output count is fixed at 3. Inputs
        /// sit on rows 1 and 3, and outputs 1, 2 and 3 on rows 1, 3 and 2.
        /// </summary>
        void Scheme2_3_NxM()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntEnv > modepara.CountIntMid ? modepara.CountIntEnv : modepara.CountIntMid;
            int col1 = 3;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location = new Point(x, ClientSie.Y * 3 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Visible = EnSignal.enable == false;
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                // Channels above 3 are hidden. Single buttons with Chan 0 stay visible.
                MainMode.Visible = MainMode.Chan <= col1;
                switch(MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.MixNM:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X * 3 / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                y = ClientSie.Y * 3 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                y = ClientSie.Y * 3 / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 3)
                            {
                                y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 
            // The middle output line starts at the route column (column 3), because that output
            // exists only after the route.
            int nIM = ClientSie.X * 3 / Colums;
            int Yo_M2 = ClientSie.Y * 2 / (col1 + 2);

            // Rows 1 and 3 run the full width, and row 2 runs from the route column to the
            // speaker.
            g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nIM, Yo_M2, nOut, Yo_M2);
            g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs on rows 2 and 3, four outputs on rows 1 to 4, with an AB mixer between them.
        /// The outer outputs branch from the inner lanes through a vertical bar half a column
        /// before the output column.
        /// </summary>
        void Scheme2_4_AB()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn2.Location = new Point(x, ClientSie.Y * 3 / row - 25);
            // Labels 3 and 4 get positions on rows 1 and 4 but are hidden below. Only the two real
            // inputs get labels.
            labelIn3.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn4.Location = new Point(x, ClientSie.Y * 4 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Visible = EnSignal.enable == false;
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.MixAB:
                        {
                            if (modepara.mixerAB.enable == 1)
                            {
                                // Mixer on: the button spans the two inner rows. With row0 4 and 6
                                // rows: 60 + 635*1/6 = 165 px tall, starting at row 2.
                                MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 3) / row);
                                x = ClientSie.X * 2 / Colums - btnSize.Width / 2;
                                y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                                MainMode.Location = new Point(x, y);
                            }
                            else
                            {
                                MainMode.Size = btnSize;
                                x = (int)(ClientSie.X * 2.0f / Colums) - btnSize.Width / 2;
                                // Mixer off: a normal button at row 2.5, between the two lanes.
                                y = (int)(ClientSie.Y * 2.5f / row - btnSize.Height / 2);
                                MainMode.Location = new Point(x, y);
                            }
                        }
                        break;
                    case ButtonFuncCode.IntEnv:
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            // Input-side channel 1 goes to row 2 and channel 2 to row 3. Other
                            // channels stay at y = 0.
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y * 2 / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                y = ClientSie.Y * 3 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);

                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L,Yo_R, NxL, NxR, NxO;
            int o, p;
            Yo_L = ClientSie.Y / (col1 + 2);
            Yo_R = ClientSie.Y * col1 / (col1 + 2);
            // NxO is the fork point half a column before the output column. NxL and NxR are rows 2
            // and 3, and NxM is midway between them for the mixer join.
            NxO = (int)(ClientSie.X * (EnOutPut.col - 0.5f) / Colums);
            NxL = ClientSie.Y * 2 / (col1 + 2);
            NxR = ClientSie.Y * 3 / (col1 + 2);
            int NxM = (NxL + NxR) / 2;
            // Four output lines run from the fork to the speakers. The vertical bars join row 1 to
            // row 2 and row 3 to row 4.
            g.DrawLine(pen, NxO, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, NxO, NxL, nOut, NxL);
            g.DrawLine(pen, NxO, NxR, nOut, NxR);
            g.DrawLine(pen, NxO, Yo_R, nOut, Yo_R);
            g.DrawLine(pen, NxO, Yo_L, NxO, NxL);
            g.DrawLine(pen, NxO, NxR, NxO, Yo_R);
            // Small 6 px circles mark the junctions where the inner lanes meet the vertical bars.
            g.DrawArc(pen, NxO - 3, NxL - 3, 6, 6, 0, 360);
            g.DrawArc(pen, NxO - 3, NxR - 3, 6, 6, 0, 360);
            // o and p are the mixer gap edges at columns 2 and 2.5. The lanes run from the input
            // to o and from p to the fork.
            o = ClientSie.X * 2 / Colums;
            p = (int)(ClientSie.X * 2.5 / Colums);
            g.DrawLine(pen, p, NxL, NxO, NxL);
            g.DrawLine(pen, p, NxR, NxO, NxR);
            g.DrawLine(pen, nIn, NxL, o, NxL);
            g.DrawLine(pen, nIn, NxR, o, NxR);
            // Mixer on: a short line at the middle height crosses the gap, a bar at p feeds both
            // lanes again, and a junction dot marks the join. Mixer off: each lane crosses the gap
            // straight.
            if (modepara.mixerAB.enable == 1)
            {
                g.DrawLine(pen, o, NxM, p, NxM);
                g.DrawLine(pen, p, NxL, p, NxR);
                g.DrawArc(pen, p - 3, NxM - 3, 6, 6, 0, 360);
            }else
            {
                g.DrawLine(pen, o, NxL, p, NxL);
                g.DrawLine(pen, o, NxR, p, NxR);
            }
            pen.Dispose();
            g.Dispose();
            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Two inputs on rows 1 and 4, four outputs on rows 1 to 4. The signal and route buttons
        /// are stretched across all rows, and the two inner outputs start at the route column.
        /// </summary>
        void Scheme2_4_NxM()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntEnv > modepara.CountIntMid ? modepara.CountIntEnv : modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location = new Point(x, ClientSie.Y * 4 / row - 25);
            labelIn3.Location = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn4.Location = new Point(x, ClientSie.Y * 3 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Visible = EnSignal.enable == false;
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                MainMode.Visible = true;
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.MixNM:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.IntEnv:
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                // Input channel 2 is placed on row 4, level with the last output,
                                // not on row 2.
                                y = ClientSie.Y * 4 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 
            // nMixO is the route column. The two inner output lines start there, because those
            // outputs exist only after the route.
            int nMixO = (int)(ClientSie.X * EnMixNM_.col / Colums);
            int Yo_MixO1 = (int)(ClientSie.Y * 2.0 / (col1 + 2));
            int Yo_MixO2 = (int)(ClientSie.Y * 3.0 / (col1 + 2));

            // The outer lanes run full width, and rows 2 and 3 run from the route to the speakers.
            g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nMixO, Yo_MixO1, nOut, Yo_MixO1);
            g.DrawLine(pen, nMixO, Yo_MixO2, nOut, Yo_MixO2);
            g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        /// <summary>
        /// Four inputs straight to four outputs. The signal and route buttons stretch across all
        /// rows, each other button sits on its channel row, and labels 1 to 4 show only when there
        /// is no signal button.
        /// </summary>
        void Scheme4_4_NxM()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntEnv > modepara.CountIntMid ? modepara.CountIntEnv : modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn3.Location = new Point(x, ClientSie.Y * 3 / row - 25);
            labelIn4.Location = new Point(x, ClientSie.Y * 4 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Visible = EnSignal.enable == false;
            labelIn3.Visible = EnSignal.enable == false;
            labelIn4.Visible = EnSignal.enable == false;
            int y;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                            // Stretch rule: 60 px plus (row0 - 1) rows from row 1. With 4 rows of
                            // content, 6 grid rows and height 635: 60 + 635*3/6 = 377 px.
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.MixNM:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            // Four parallel lanes from the input start to the speaker column, one per channel row.
            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 
            int Yo_M2 = ClientSie.Y * 2 / (col1 + 2);
            int Yo_M3 = ClientSie.Y * 3 / (col1 + 2);

            g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nIn, Yo_M2, nOut, Yo_M2);
            g.DrawLine(pen, nIn, Yo_M3, nOut, Yo_M3);
            g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        void Scheme2Env_4xSE_NxM()
        {
            ButtonMode MainMode;
            Point ClientSie = new Point(this.Size.Width, this.Size.Height);
            Size btnSize = new Size(100, 60);
            int row1 = modepara.CountIntEnv > modepara.CountIntMid ? modepara.CountIntEnv : modepara.CountIntMid;
            int col1 = modepara.CountOutPut;
            int row0 = row1 > col1 ? row1 : col1;
            int row = row0 + 2;
            int x = ClientSie.X / Colums - btnSize.Width / 2;
            labelIn1.Location = new Point(x, ClientSie.Y / row - 25);
            labelIn2.Location = new Point(x, ClientSie.Y * 4 / row - 25);
            labelIn3.Location = new Point(x, ClientSie.Y * 2 / row - 25);
            labelIn4.Location = new Point(x, ClientSie.Y * 3 / row - 25);
            labelIn1.Visible = EnSignal.enable == false;
            labelIn2.Visible = EnSignal.enable == false;
            labelIn3.Hide();
            labelIn4.Hide();
            int y;
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                MainMode = listButtonMode[i];
                switch (MainMode.Func)
                {
                    case ButtonFuncCode.IntSignal:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.MixNM:
                        {
                            MainMode.Size = new Size(btnSize.Width, btnSize.Height + ClientSie.Y * (row0 - 1) / row);
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    case ButtonFuncCode.IntEnv:
                    case ButtonFuncCode.IntPre:
                    case ButtonFuncCode.IntMid:
                    case ButtonFuncCode.IntPst:
                        {
                            y = 0;
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            if (MainMode.Chan == 1)
                            {
                                y = ClientSie.Y / row - btnSize.Height / 2;
                            }
                            if (MainMode.Chan == 2)
                            {
                                y = ClientSie.Y * 4 / row - btnSize.Height / 2;
                            }
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                    default:
                        {
                            x = ClientSie.X * MainMode.Col / Colums - btnSize.Width / 2;
                            y = ClientSie.Y * MainMode.Chan / row - btnSize.Height / 2;
                            MainMode.Location = new Point(x, y);
                        }
                        break;
                }
            }
            if (schMap == null || schMap.Size != this.Size)
            {
                schMap = new Bitmap(ClientSie.X, ClientSie.Y);
            }
            if (pictureBoxScheme.Size != this.Size)
            {
                pictureBoxScheme.Size = this.Size;
            }
            if (pictureBoxScheme.BackgroundImage != schMap)
            {
                pictureBoxScheme.BackgroundImage = schMap;
            }
            Graphics g = Graphics.FromImage(schMap);
            Pen pen = new Pen(lineColor, 3);

            g.Clear( this.BackColor);
            g.SmoothingMode= SmoothingMode.AntiAlias;

            int nIn  = EnSignal.enable == true  ? ClientSie.X / Colums : 50;
            int nOut = ClientSie.X * EnSpeake.col / Colums;
            int Yo_L = ClientSie.Y / (col1 + 2);
            int Yo_R = ClientSie.Y * col1 / (col1 + 2); 
            int nMixO = (int)(ClientSie.X * EnMixNM_.col / Colums);
            int Yo_MixO1 = (int)(ClientSie.Y * 2.0 / (col1 + 2));
            int Yo_MixO2 = (int)(ClientSie.Y * 3.0 / (col1 + 2));

            g.DrawLine(pen, nIn, Yo_L, nOut, Yo_L);
            g.DrawLine(pen, nMixO, Yo_MixO1, nOut, Yo_MixO1);
            g.DrawLine(pen, nMixO, Yo_MixO2, nOut, Yo_MixO2);
            g.DrawLine(pen, nIn, Yo_R, nOut, Yo_R);

            pen.Dispose();
            g.Dispose();

            pictureBoxScheme.Refresh();
        }
        
        /// <summary>
        /// Resizing only lays out and redraws the existing buttons and the panel. modepara must
        /// already be set, which the constructor ensures by building before the form is shown.
        /// </summary>
        private void FormSchme_SizeChanged(object sender, EventArgs e)
        {
            ChangeSchemeButton();
            ChangeAddiai();
        }
        /// <summary>
        /// These names read Resource on every access, so the texts follow the current language each
        /// time ChangeLanguage or a rebuild uses them.
        /// </summary>
        private string BtnSignalName => Resource.IntputSignal;
        private string BtnIntUseName => Resource.IntputEqualizerUse;
        private string BtnIntPreName => Resource.IntputEqualizerPre;
        private string BtnIntputName => Resource.IntputEqualizer;
        private string BtnIntPstName => Resource.IntputEqualizerPst;
        private string BtnOutPreName => Resource.OutputEqualizerPre;
        private string BtnOutputName => Resource.OutputEqualizer;
        private string BtnLimitName => Resource.Limiter;
        private string BtnDampName => Resource.Damp;
        private string BtnRouteName => Resource.SignalRoute;
        private string BtnMixerName => Resource.Mixer;
        /// <summary>
        /// Applies translated texts to the fixed controls. Input labels become the signal name plus
        /// a number, for example the signal name followed by "1". The other fixed controls and the
        /// context menu items get their translated texts too.
        /// </summary>
        private void ControlLanguage()
        {
            labelIn1.Text = BtnSignalName + 1.ToString();
            labelIn2.Text = BtnSignalName + 2.ToString();
            labelIn3.Text = BtnSignalName + 3.ToString();
            labelIn4.Text = BtnSignalName + 4.ToString();

            labelSignal.Text = Resource.SignalSource;
            labelNoise.Text = Resource.NoiseThreshold;
            btnLock.Text = Resource.Locking;
            btnLink.Text = Resource.LinkGroup;
            // With AutoSize, a label's width follows its translated text. Recomputing Left keeps
            // each label 5 px to the left of the control it names.
            labelSignal.Left = cbSignal.Left - labelSignal.Width - 5;
            labelNoise.Left = pbuNoise.Left - labelNoise.Width - 5;
            // The handler is unhooked while items and SelectedIndex are set, so filling the box
            // does not write to the device through CbSignal_SelectedIndexChanged. The index comes
            // from the SignalSelect value, so that value must lie between 0 and 3.
            if (cbSignal.Visible)
            {
                cbSignal.SelectedIndexChanged -= CbSignal_SelectedIndexChanged;
                cbSignal.Items[0] = Resource.OnlyAnalog;
                cbSignal.Items[1] = Resource.OnlyDigital;
                cbSignal.Items[2] = Resource.MasterAnalog;
                cbSignal.Items[3] = Resource.MasterDigital;
                cbSignal.SelectedIndex = (int)additional.signal;
                cbSignal.SelectedIndexChanged += CbSignal_SelectedIndexChanged;
            }

            // The menu exists only after the first right-click on a speaker. Items 0 to 3 are in
            // the order the menu was built in BtnSch_MouseDown.
            if (menu != null && !menu.IsDisposed)
            {
                menu.Items[0].Text = Resource.OpCopy;
                menu.Items[1].Text = Resource.OpPaste;
                menu.Items[2].Text = Resource.OpImport;
                menu.Items[3].Text = Resource.OpExport;
            }
        }
        /// <summary>
        /// Re-labels every stage button from its function code, then the fixed controls. It then
        /// forwards the language change to the input dialog if one exists.
        /// </summary>
        private void ChangeLanguage()
        {
            for (int i = 0; i < listButtonMode.Count; i++)
            {
                ButtonMode b = listButtonMode[i];
                switch (b.Func)
                {
                    case ButtonFuncCode.IntSignal: b.Text = BtnSignalName; break;
                    case ButtonFuncCode.MixAB: b.Text = BtnMixerName; break;
                    case ButtonFuncCode.MixNM: b.Text = BtnRouteName; break;
                    case ButtonFuncCode.IntEnv: b.Text = BtnIntUseName; break;
                    case ButtonFuncCode.IntPre: b.Text = BtnIntPreName; break;
                    case ButtonFuncCode.IntMid: b.Text = BtnIntputName; break;
                    case ButtonFuncCode.IntPst: b.Text = BtnIntPstName; break;
                    case ButtonFuncCode.OutPre: b.Text = BtnOutPreName; break;
                    case ButtonFuncCode.OutPut: b.Text = BtnOutputName; break;
                    case ButtonFuncCode.Limiter: b.Text = BtnLimitName; break;
                    case ButtonFuncCode.Damp: b.Text = BtnDampName; break;
                    // Chan is 1-based, which gives the same text the speaker buttons received when
                    // they were created.
                    case ButtonFuncCode.Speaker: b.Text = Resource.Output + b.Chan.ToString(); break;
                }
            }
            ControlLanguage();
            formInput?.MessageProcess(null, UserMessage.MSG_TYPE.Language, null);
        }
        /// <summary>
        /// Message entry point for this page. Language triggers re-labelling. LINK_GROUP is passed
        /// up through MessageEvent, because FormLink sends its result back here. Other messages are
        /// ignored, and the return value is always 0.
        /// </summary>
        public int MessageProcess(UserMessage.P2P p, UserMessage.MSG_TYPE cmd, UserMessage.BaseMessage msg)
        {
            switch (cmd)
            {
                case UserMessage.MSG_TYPE.Language:
                    ChangeLanguage();
                    break;
                case UserMessage.MSG_TYPE.LINK_GROUP:
                    if(MessageEvent != null)
                    {
                        MessageEvent(p, cmd, msg);
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Dispatches a stage button click by its function code. Detail stages ask the host through
        /// jumpPage with a zero-based channel. The signal button opens a modal input dialog, and
        /// the AB mixer button toggles the mixer in place.
        /// </summary>
        private void BtnSch_Click(object sender, EventArgs e)
        {
            ButtonMode mode = (ButtonMode)sender;
            // Converts the 1-based Chan to a 0-based index. Buttons with Chan 0 give -1, but their
            // branches do not use it.
            int chan = mode.Chan - 1;
            switch (mode.Func)
            {
                case ButtonFuncCode.IntSignal:
                    {
                        // The dialog is disposed after every ShowDialog, so in practice a new one
                        // is made on each click.
                        if (formInput == null || formInput.IsDisposed)
                        {
                            formInput = new FormInput(ref product);
                        }
                        Form baseForm = (Form)TopLevelControl;
                        // Centers the dialog over the top-level form, with the same shift-by-one
                        // halving as the other dialogs.
                        int x = (baseForm.Width - formInput.Width >> 1) + baseForm.Location.X;
                        int y = (baseForm.Height - formInput.Height >> 1) + baseForm.Location.Y;
                        formInput.Location = new Point(x, y);
                        formInput.ShowDialog();
                        formInput.Dispose();
                    }
                    break;
                case ButtonFuncCode.MixAB:
                    if (modepara.mixerAB == null)
                    {
                        return;
                    }
                    // Only DSPD products toggle the mixer here. Other product classes return
                    // without changing anything.
                    if(Product is ProductDspd)
                    {
                        ProductDspd dspd = (ProductDspd)Product;
                        // XOR with 1 flips bit 0, switching enable between 0 and 1. The AB layouts
                        // compare enable with these two values. The page is redrawn before
                        // UpdataMixAB sends the change.
                        modepara.mixerAB.enable ^= 0x01;
                        ChangeSchemeButton();
                        dspd.UpdataMixAB(0);
                    }
                    else
                    {
                        return;
                    }
                    break;
                case ButtonFuncCode.MixNM:
                    if (modepara.mixerNM == null)
                    {
                        return;
                    }
                    // The route page always opens with channel 0, whichever button was clicked.
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.MixNM, 0));
                    break;
                case ButtonFuncCode.IntEnv:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.IntEnv, chan));
                    break;
                case ButtonFuncCode.IntPre:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.IntPre, chan));
                    break;
                case ButtonFuncCode.IntMid:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.IntMid, chan));
                    break;
                case ButtonFuncCode.IntPst:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.IntPst, chan));
                    break;
                case ButtonFuncCode.OutPre:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.OutPre, chan));
                    break;
                case ButtonFuncCode.OutPut:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.OutPut, chan));
                    break;
                case ButtonFuncCode.Limiter:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.Limiter, chan));
                    break;
                case ButtonFuncCode.Damp:
                    jumpPage?.Invoke(new PageClass(ButtonFuncCode.Limiter, chan));
                    break;
            }
        }
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Sends a synchronous PAST_REQUEST with an empty holder. A handler is expected to put the
        /// current clipboard object into msg.value. The result is null when nobody is subscribed or
        /// nothing was supplied.
        /// </summary>
        private object GetPast()
        {
            UserMessage.P2P p = new UserMessage.P2P(UserMessage.MsgSource.Schme);
            UserMessage.OneValueMessage<object> msg = new UserMessage.OneValueMessage<object>(null);
            MessageEvent?.Invoke(p, UserMessage.MSG_TYPE.PAST_REQUEST, msg);
            return msg.value;
        }
        /// <summary>
        /// Opens the copy, paste, import and export menu for speaker buttons on a right mouse
        /// press. Other buttons and other mouse buttons return early.
        /// </summary>
        private void BtnSch_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            ButtonMode mode = (ButtonMode)sender;
            // MenuChan is updated for any right-clicked button, even though the menu opens only
            // for speaker buttons.
            MenuChan = mode.Chan - 1;
            if (mode.Func != ButtonFuncCode.Speaker)
            {
                return;
            }
            // The menu is built once and reused. The item order (copy, paste, import, export) is
            // relied on by ControlLanguage and by the paste check below.
            if (menu == null || menu.IsDisposed)
            {
                menu = new RightMenu();
                menu.Add(Resource.OpCopy, MenuCopy);
                menu.Add(Resource.OpPaste, MenuPase);
                menu.Add(Resource.OpImport, MenuImpt);
                menu.Add(Resource.OpExport, MenuExpt);
            }
            object o = GetPast();
            // Paste is enabled only when the host currently holds an OutPutPara.
            menu.Items[1].Enabled = o is OutPutPara;
            // e.X and e.Y are relative to the button, so the button's location is added to place
            // the menu in this form's coordinates.
            menu.Show(this, new Point(e.X + mode.Location.X, e.Y + mode.Location.Y));
        }
        /// <summary>
        /// Sends the result of Clone() on the chosen output's parameters to the host as a COPY
        /// message. The send is asynchronous, through the delegate's BeginInvoke.
        /// </summary>
        private void MenuCopy(object sender, EventArgs e)
        {
            UserMessage.P2P p = new UserMessage.P2P(UserMessage.MsgSource.Schme);
            MessageEvent?.BeginInvoke(p, UserMessage.MSG_TYPE.COPY, new UserMessage.OneValueMessage<object>(modepara.OutPutPart[MenuChan].Clone()), null, null);
        }
        /// <summary>
        /// Sends only the target channel. The host already holds the copied data and applies it.
        /// </summary>
        private void MenuPase(object sender, EventArgs e)
        {
            UserMessage.P2P p = new UserMessage.P2P(UserMessage.MsgSource.Schme);
            MessageEvent?.BeginInvoke(p, UserMessage.MSG_TYPE.PAST, new UserMessage.OneValueMessage<int>(MenuChan), null, null);
        }
        /// <summary>
        /// Imports one output channel from a file. GetType fills the expected block type from the
        /// channel's parameters before the dialog runs. The method returns early if the import
        /// fails or is cancelled, if no data came back, or if the parsed block is not an
        /// OutPutPara. Otherwise the channel and the parsed data go to the host as IMPORT.
        /// </summary>
        private void MenuImpt(object sender, EventArgs e)
        {
            ImExportBinary a = new ImExportBinary();
            ExportBlock.GetType(modepara.OutPutPart[MenuChan], true, ref a.type);
            if (!a.Import())
            {
                return;
            }
            if (a.tag == null)
            {
                return;
            }
            ChanPara chan = ExportBlock.ArrayToData((byte[])a.tag, false);
            if (!(chan is OutPutPara))
            {
                return;
            }
            UserMessage.P2P p = new UserMessage.P2P(UserMessage.MsgSource.Schme);
            MessageEvent?.BeginInvoke(p, UserMessage.MSG_TYPE.IMPORT, new UserMessage.TwoValueMessage<int, object>(MenuChan, chan), null, null);
        }
        /// <summary>
        /// Serializes the chosen output channel, together with its index, into bytes and hands them
        /// to the export helper, which writes the file.
        /// </summary>
        private void MenuExpt(object sender, EventArgs e)
        {
            byte[] buff = null;
            ImExportBinary a = new ImExportBinary();
            ExportBlock.GetBytes(modepara.OutPutPart[MenuChan], MenuChan, true, ref buff, ref a.type);
            a.tag = buff;
            a.Export();
        }

		
        /// <summary>
        /// Places the bottom panel and shows only the extra controls that the current product
        /// supports. DSPT products additionally get the output-mode and input-mode boxes.
        /// </summary>
        private void ChangeAddiai()
        {
            // Centers the panel horizontally, with its bottom edge 50 px above the page bottom.
            // Width 1037 and panel width 880 give x = 157 >> 1 = 78, and height 635 gives y = 635
            // - 45 - 50 = 540.
            panelLock.Location = new Point(this.Width - panelLock.Width >> 1, this.Height - panelLock.Height - 50);
            if (EnSource)
            {
                labelSignal.Show();
                cbSignal.Show();
                // The handler is unhooked while items and SelectedIndex are set, so refreshing the
                // panel does not write the signal source back to the device.
                cbSignal.SelectedIndexChanged -= CbSignal_SelectedIndexChanged;
                cbSignal.Items[0] = Resource.OnlyAnalog;
                cbSignal.Items[1] = Resource.OnlyDigital;
                cbSignal.Items[2] = Resource.MasterAnalog;
                cbSignal.Items[3] = Resource.MasterDigital;
                cbSignal.SelectedIndex = (int)additional.signal;
                cbSignal.SelectedIndexChanged += CbSignal_SelectedIndexChanged;
                labelSignal.Focus();
            }
            else
            {
                labelSignal.Hide();
                cbSignal.Hide();
            }
            if (EnNoise)
            {
                labelNoise.Show();
                pbuNoise.Show();
                // Shows the stored noise value on the control.
                pbuNoise.Value = additional.noise;
            }
            else
            {
                labelNoise.Hide();
                pbuNoise.Hide();
            }

            ProductDspt dspt = product as ProductDspt;
            if (dspt != null)
            {
                // DropDown style is used so that Text can be set directly to the current mode
                // name. The handler is detached while the list is refilled, so this does not count
                // as a user change.
                string outMode = modepara.outMode.Name;
                comboBoxModeOut.SelectedIndexChanged -= ComboBoxModeOut_SelectedIndexChanged;
                comboBoxModeOut.DropDownStyle = ComboBoxStyle.DropDown;
                comboBoxModeOut.Items.Clear();
                comboBoxModeOut.Items.AddRange(OutMode.Name);
                comboBoxModeOut.Text = outMode;
                comboBoxModeOut.SelectedIndexChanged += ComboBoxModeOut_SelectedIndexChanged;
                comboBoxModeOut.Visible = true;
                // Input mode derivation: one input-use channel gives 0. With more channels, no
                // second SignalSelect address gives 1. Otherwise bit 0x0200 of state.fault picks 2
                // (clear) or 3 (set). This matches the bit that
                // ComboBoxModeInt_SelectedIndexChanged sets and clears.
                int intMode = 0;
                if(modepara.CountIntEnv == 1)
                {
                    intMode = 0;
                }
                else
                {
                    if(dspt.schmeArea.funcList.FindAddr(FuncName.SignalSelect, 1) == -1)
                    {
                        intMode = 1;
                    }
                    else
                    {
                        if((dspt.state.fault & 0x0200) == 0)
                        {
                            intMode = 2;
                        }
                        else
                        {
                            intMode = 3;
                        }
                    }
                }
                comboBoxModeInt.SelectedIndexChanged -= ComboBoxModeInt_SelectedIndexChanged;
                comboBoxModeInt.DropDownStyle = ComboBoxStyle.DropDown;
                comboBoxModeInt.Items.Clear();
                comboBoxModeInt.Items.AddRange(new object[] { "1-IN",
                                                            "2-IN",
                                                            "2-IN-QSC DIS",
                                                            "2-IN-QSC EN",
                                                });
                comboBoxModeInt.SelectedIndex = intMode;
                comboBoxModeInt.SelectedIndexChanged += ComboBoxModeInt_SelectedIndexChanged;
                // comboBoxModeOut sits inside panelLock, so its location is shifted by the panel's
                // location to get form coordinates. comboBoxModeInt, a direct child of the form,
                // is placed 35 px above it.
                Point point = this.comboBoxModeOut.Location;
                point.Offset(comboBoxModeOut.Parent.Location);
                point.Offset(0, -35);
                comboBoxModeInt.Location = point;
                // The input-mode box is shown only when the product entity is virtual.
                comboBoxModeInt.Visible = dspt.EntityState == EntityState.Virtual;

                // For DSPT products this overrides the EnSource decision above. The signal-source
                // controls are visible only while bit 512 (0x0200) of state.fault is clear.
                bool vir = (dspt.state.fault & 512) == 0;
                labelSignal.Visible = vir;
                cbSignal.Visible = vir;
            }
        }
        /// <summary>
        /// Stores the chosen index as the SignalSelect value and writes the extra parameters to the
        /// device.
        /// </summary>
        private void CbSignal_SelectedIndexChanged(object sender, EventArgs e)
        {
            labelSignal.Focus();
            additional.signal = (SignalSelect)cbSignal.SelectedIndex;
            UpdataAdditi();
        }
        /// <summary>
        /// Switches a DSPT product to another input configuration. It loads three stored records by
        /// name (scheme, parameter and environment), decompresses them, and parses them into the
        /// product's areas. It then queues a full rebuild on the host form.
        /// </summary>
        private void ComboBoxModeInt_SelectedIndexChanged(object sender, EventArgs e)
        {
            ProductDspt dspt = (ProductDspBase)product as ProductDspt;
            if (dspt != null)
            {
                byte[] sche = null;
                byte[] para = null;
                byte[] envr = null;
                PresetRecordDspp data;
                // Indexes 0 to 3 match the intMode values that ChangeAddiai computes. Cases 2 and
                // 3 load the same records and differ only in whether bit 0x0200 of state.fault is
                // set.
                switch (((ComboBox)sender).SelectedIndex)
                {
                    case 0:
                        // Masking with 0xFDFF clears only bit 0x0200 and keeps the other low 16
                        // bits.
                        dspt.state.fault &= 0xFDFF;
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 1IN-4OUT 2025.03.12.schme");
                        // A missing record leaves its array null, and the parse below then handles
                        // the null array.
                        sche = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 1IN-4OUT 2025.03.12.preset");
                        para = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 1IN-4OUT 2025.03.12.envr");
                        envr = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        break;
                    case 1:
                        dspt.state.fault &= 0xFDFF;
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.05.21.schme");
                        sche = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.05.21.preset");
                        para = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.05.21.envr");
                        envr = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        break;
                    case 2:
                        dspt.state.fault &= 0xFDFF;
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.07.15 QSC.schme");
                        sche = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.07.15 QSC.preset");
                        para = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.07.15 QSC.envr");
                        envr = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        break;

                    case 3:
                        dspt.state.fault |= 0x0200;
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.07.15 QSC.schme");
                        sche = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.07.15 QSC.preset");
                        para = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        data = PresetFilesDspp.GetPresetData("FileName", "DSPT 2IN-4OUT 2024.07.15 QSC.envr");
                        envr = data == null ? null : ZipHelper.Decompress(data.FileContent);
                        break;
                }

                // Each ArryToData returns a non-empty string on failure, which stops the sequence.
                // Areas already replaced before the failing step keep their new arrays. Thrown
                // exceptions are only written to the console.
                try
                {
                    dspt.schmeArea.arry = sche;
                    if (!string.IsNullOrEmpty(dspt.schmeArea.ArryToData()))
                    {
                        return;
                    }
                    // The new parameter area takes the function list parsed from the scheme, so
                    // its addresses match the newly loaded scheme.
                    dspt.paraArea = new DsptParaArea();
                    dspt.paraArea.arry = para;
                    dspt.paraArea.funcList = dspt.schmeArea.funcList;
                    dspt.paraArea.InitFromAddrList();
                    if (!string.IsNullOrEmpty(dspt.paraArea.ArryToData()))
                    {
                        return;
                    }
                    dspt.envrArea.arry = envr;
                    // The environment area is bound to the input-use parts of the newly parsed
                    // parameters, so the parameter area must be loaded first.
                    dspt.envrArea.IntEnvPart = dspt.paraArea.modePara.IntEnvPart;
                    if (!string.IsNullOrEmpty(dspt.envrArea.ArryToData()))
                    {
                        return;
                    }
                    dspt.SchmeMode = "4xSE";
                    // After the preset name is copied, the host form's ParaUpdata is queued with
                    // BeginInvoke, so this handler returns before that rebuild runs.
                    dspt.paraName[0] = dspt.paraArea.name3;
                    ((FormDSP)dspt.form).BeginInvoke(new Action(() => { ((FormDSP)dspt.form).ParaUpdata(); }));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0}", ex.Message);
                }
            }
        }
        /// <summary>
        /// Applies a new output mode to a DSPT product. It stores the code, lets the product update
        /// its mode, re-lays out the page, and tells the host with SCH_MODE carrying the index.
        /// </summary>
        private void ComboBoxModeOut_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = comboBoxModeOut.SelectedIndex;
            // Repaints the page immediately and then pauses 50 ms on the UI thread before changing
            // the mode.
            this.Refresh();
            System.Threading.Thread.Sleep(50);
            // The index is cast straight to OutMode.Code, so the list items must be in the same
            // order as the codes. The next line asks the DSPT product to update its mode from that
            // code.
            modepara.outMode.Code = (OutMode.Code)index;
            ((ProductDspt)product).UpdataMode();
            // The fallback layout branch in ChangeSchemeButton reads outMode.Code, so the page is
            // laid out again after the change.
            ChangeSchemeButton();
            //形成新消息发送给
            UserMessage.P2P p2p = new UserMessage.P2P(UserMessage.MsgSource.Schme);
            if (MessageEvent != null)
            {
                MessageEvent(p2p, UserMessage.MSG_TYPE.SCH_MODE, new UserMessage.OneValueMessage<int>(index));
            }
            Console.WriteLine(modepara.outMode.Name);
        }

        /// <summary>
        /// Handles value changes from the noise control. Nothing happens when the product has no
        /// extra parameters or the value is unchanged. A changed value is truncated to sbyte,
        /// stored, and written to the device.
        /// </summary>
        private void ChangeVaule(int code, float temp)
        {
            if (additional == null)
            {
                return;
            }
            if (additional.noise == temp)
            {
                return;
            }
            // The float is truncated toward zero, so -80.7 is stored as -80.
            additional.noise = (sbyte)temp;
            UpdataAdditi();
        }
        /// <summary>
        /// Writes the extra parameters to their byte array, then sends a write for DSPP or DSPT
        /// products. Any other product class sends nothing.
        /// </summary>
        private void UpdataAdditi()
        {
            additional.UpDataToArry();
            ProductDspp dspp = Product as ProductDspp;
            if (dspp != null)
            {
                PackDspp.NewPackAdditi(ref dspp, OpCode.Writ);
            }
            ProductDspt dspt = Product as ProductDspt;
            if (dspt != null)
            {
                PackDspt.NewPackAdditi(ref dspt, OpCode.Writ);
            }
        }

        /// <summary>
        /// Opens the link-group dialog as a modal window. The dialog first receives the product's
        /// input count, output count and current link bytes. Its replies come back through
        /// MessageProcess, which passes LINK_GROUP on to the host.
        /// </summary>
        private void BtnLink_Click(object sender, EventArgs e)
        {
            if (formLink == null || formLink.IsDisposed)
            {
                formLink = new FormLink();
            }
            Form baseForm = (Form)TopLevelControl;
            int x = (baseForm.Width - formLink.Width >> 1) + baseForm.Location.X;
            int y = (baseForm.Height - formLink.Height >> 1) + baseForm.Location.Y;
            formLink.Location = new Point(x, y);
            formLink.MessageEvent = MessageProcess;
            UserMessage.ThreeValueMessage<int, int, byte[]> msg = new UserMessage.ThreeValueMessage<int, int, byte[]>
            (
                product.Link.CountInt, product.Link.CountOut, product.Link.GetBytes()
            );
            formLink.MessageProcess(new UserMessage.P2P(UserMessage.MsgSource.Schme), UserMessage.MSG_TYPE.LINK_GROUP, msg);
            formLink.ShowDialog();
            // The dialog is disposed but the reference is kept. IsDisposed is then true, so the
            // next click creates a new dialog.
            formLink.Dispose();
            Console.WriteLine("SchmePage FormLink Disposed is {0}", formLink.IsDisposed);
        }

        /// <summary>
        /// Opens the lock dialog as a modal window for the current product and disposes it when it
        /// closes, so each click gets a fresh dialog.
        /// </summary>
        private void BtnLock_Click(object sender, EventArgs e)
        {
            if (formLocked == null || formLocked.IsDisposed)
            {
                formLocked = new FormLocked();
            }
            Form baseForm = (Form)TopLevelControl;
            int x = (baseForm.Width - formLocked.Width >> 1) + baseForm.Location.X;
            int y = (baseForm.Height - formLocked.Height >> 1) + baseForm.Location.Y;
            formLocked.Location = new Point(x, y);
            formLocked.Set(Product);
            formLocked.ShowDialog();
            formLocked.Dispose();
        }
    }
}
