/*
 * Shows a device product's alias, identity, key mode, calculation parameters, MCU file, scheme and
 * preset slots as rows of an embedded grid, and turns the user's checkbox and button choices into
 * product changes and request parameters. Set(product) rebuilds every row for the product's class
 * and fixes linStart and nums, which every later method uses to map rows to preset indices; the
 * EnMcu setter then swaps the MCU row's cell types. Clicks on the column 3 and 4 buttons either
 * edit the product directly or call the delegates stored by Set(bool, ...), and names come back in
 * through SetMcuName, SetSchName and SetPresetName. GetIdent writes edited identity text back to
 * the product, and GetRequestIdent and GetRequestAll read the column 0 checkboxes into a Param.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SOLLATIA;

namespace WindowsFormsDSP
{
	public partial class FormInformationGrid : Form
	{
		/// <summary>
		/// Product shown by the grid, assigned by Set(product); most methods dereference it, so
		/// Set(product) has to run first.
		/// </summary>
		private ProductDspBase product = null;
		/// <summary>
		/// One past the last grid row in use: linStart plus the preset count, or linStart alone
		/// when the product has no presets (6 for CCnD).
		/// </summary>
		private int nums = 0;
		/// <summary>
		/// Row of the first preset. Rows 0 to 4 hold alias, the two idents, key mode and
		/// calculation parameters, row 5 the MCU, and for DSPP and DSPT row 6 the scheme, so
		/// presets start at 6 or 7.
		/// </summary>
		private int linStart = 0;
		/// <summary>
		/// Fixed row of the MCU entry for every product class.
		/// </summary>
		private int linMcu = 5;

		/// <summary>
		/// Preset names and areas taken from the product by Set(product); these are array
		/// references, so they are the product's own arrays. Both are null for CCnD and unknown
		/// classes, which skips the preset fill.
		/// </summary>
		private string[] paraName = null;
		private ParaAreaBass[] area = null;

		/// <summary>
		/// Whether the MCU row shows a checkbox and buttons; writing this field alone, as Set(bool,
		/// ...) does, leaves the grid unchanged until the EnMcu property is assigned.
		/// </summary>
		private bool enMcu = false;

		/// <summary>
		/// Picks the label of every import/export button: true gives 导出, false 导入. Labels only
		/// change when Set(product) or the EnMcu setter writes them.
		/// </summary>
		private bool read_nwrite = false;

		/// <summary>
		/// Callbacks for the MCU, scheme and preset import/export buttons, stored by Set(bool, ...)
		/// and invoked without a null check; clickPar receives the zero-based preset index.
		/// </summary>
		ClickVoid clickMcu;
		ClickVoid clickSch;
		ClickPara clickPar;
		/// <summary>
		/// The single calculation-parameter editor; BtnEdit_Click reuses it while it exists, and
		/// Set(product) refreshes it or, for CCnD, disposes it.
		/// </summary>
		FormCalcEdit form = null;

		/// <summary>
		/// The setter resolves the MCU object of whichever of the four product types is loaded
		/// (null otherwise), then rebuilds cells 0, 3 and 4 of row 5 as checkbox and buttons when
		/// enabled, or as blank read-only text cells when not. The field is written first because
		/// SetMcuName checks the property to decide what to show.
		/// </summary>
		public bool EnMcu
		{
			set
			{
				this.enMcu = value;
				McuUpdata mcu = null;
				ProductDspd dspd = this.product as ProductDspd;
				if (dspd != null)
				{
					mcu = dspd.mcu;
				}
				ProductDspp dspp = this.product as ProductDspp;
				if (dspp != null)
				{
					mcu = dspp.mcu;
				}
				ProductDspt dspt = this.product as ProductDspt;
				if (dspt != null)
				{
					mcu = dspt.mcu;
				}
				ProductCCnD dspx = this.product as ProductCCnD;
				if (dspx != null)
				{
					mcu = dspx.mcu;
				}
				if (this.enMcu == true)
				{
					this.SetCell(this.linMcu, 0, new DataGridViewCheckBoxCell());
					this.SetCell(this.linMcu, 3, new DataGridViewButtonCell());
					this.SetCell(this.linMcu, 4, new DataGridViewButtonCell());
					this.dataGridView.Rows[this.linMcu].Cells[1].Value = "MCU";
					this.dataGridView.Rows[this.linMcu].Cells[3].Value = read_nwrite ? "导出" : "导入";
					this.dataGridView.Rows[this.linMcu].Cells[4].Value = "复位";
					this.dataGridView.Rows[this.linMcu].Cells[0].ReadOnly = false;

					// A null MCU shows an empty name, which SetMcuName turns into an unticked box.
					SetMcuName(mcu == null ? "" : mcu.file);
				}
				else
				{
					this.SetCell(this.linMcu, 0, new DataGridViewTextBoxCell());
					this.SetCell(this.linMcu, 3, new DataGridViewTextBoxCell());
					this.SetCell(this.linMcu, 4, new DataGridViewTextBoxCell());
					this.dataGridView.Rows[this.linMcu].Cells[1].Value = "";
					this.dataGridView.Rows[this.linMcu].Cells[3].Value = "";
					this.dataGridView.Rows[this.linMcu].Cells[4].Value = "";
					this.dataGridView.Rows[this.linMcu].Cells[0].ReadOnly = true;

					SetMcuName("");
				}
			}
			get
			{
				return this.enMcu;
			}
		}

		public FormInformationGrid()
		{
			this.InitializeComponent();
			// Not top level so the form can be hosted as a child control, placed at its
			// container's top-left corner.
			this.TopLevel = false;
			this.Location = new Point(0, 0);			
		}

		/// <summary>
		/// Puts a new cell in place of a row's cell. Mono's cell collection inserts an assigned
		/// cell before the old one instead of replacing it, so there the old one is taken out.
		/// </summary>
		private void SetCell(int row, int col, DataGridViewCell cell)
		{
			DataGridViewCellCollection cells = this.dataGridView.Rows[row].Cells;
			DataGridViewCell old = cells[col];
			cells[col] = cell;
			// Each row should have one cell per column (five), so an extra cell means the
			// assignment inserted rather than replaced.
			if (cells.Count > this.dataGridView.Columns.Count)
			{
				cells.Remove(old);
			}
		}

		/// <summary>
		/// Rebuilds the grid for a product: fills the fixed rows 0 to 4, then per class sets
		/// linStart and nums, adds rows up to nums, reapplies EnMcu, fills the scheme row where
		/// there is one, and finally the preset rows and their initial ticks. For example DSPP
		/// gives linStart 7 and nums 49, so rows 7 to 48 hold presets 1 to 42. For an unknown class
		/// only paraName and area are cleared, and linStart and nums keep their previous values.
		/// </summary>
		public void Set(ProductDspBase product)
		{
			this.product = product;
			this.dataGridView.Rows.Clear();
			// Five rows exist before the per-class part adds more, so the fixed rows can be
			// written directly.
			this.dataGridView.Rows.Add(5);

			this.dataGridView.Rows[0].Cells[1].Value = "别名";
			this.SetCell(0, 3, new DataGridViewTextBoxCell());
			this.SetCell(0, 4, new DataGridViewTextBoxCell());
			this.dataGridView.Rows[0].Cells[3].ReadOnly = true;
			this.dataGridView.Rows[0].Cells[4].ReadOnly = true;
			this.dataGridView.Rows[0].Cells[3].Value = "";
			this.dataGridView.Rows[0].Cells[4].Value = "";

			this.dataGridView.Rows[1].Cells[1].Value = "标识1";
			this.dataGridView.Rows[1].Cells[2].Value = product.Ident1;
			// Column 0 of the ident rows becomes a blank read-only text cell, so the select
			// buttons skip them and the request methods never read them as "True".
			this.SetCell(1, 0, new DataGridViewTextBoxCell());
			this.SetCell(1, 3, new DataGridViewTextBoxCell());
			this.SetCell(1, 4, new DataGridViewTextBoxCell());
			this.dataGridView.Rows[1].Cells[0].ReadOnly = true;
			this.dataGridView.Rows[1].Cells[3].ReadOnly = true;
			this.dataGridView.Rows[1].Cells[4].ReadOnly = true;
			this.dataGridView.Rows[1].Cells[0].Value = "";
			this.dataGridView.Rows[1].Cells[3].Value = "";
			this.dataGridView.Rows[1].Cells[4].Value = "";

			this.dataGridView.Rows[2].Cells[1].Value = "标识2";
			this.dataGridView.Rows[2].Cells[2].Value = product.Ident2;
			this.SetCell(2, 0, new DataGridViewTextBoxCell());
			this.SetCell(2, 3, new DataGridViewTextBoxCell());
			this.SetCell(2, 4, new DataGridViewTextBoxCell());
			this.dataGridView.Rows[2].Cells[0].ReadOnly = true;
			this.dataGridView.Rows[2].Cells[3].ReadOnly = true;
			this.dataGridView.Rows[2].Cells[4].ReadOnly = true;
			this.dataGridView.Rows[2].Cells[0].Value = "";
			this.dataGridView.Rows[2].Cells[3].Value = "";
			this.dataGridView.Rows[2].Cells[4].Value = "";
			// The serial follows the rows it rewrites (Ident2), so they exist when it changes.
			this.numSn.Value = product.sn;

			// Writes the key-mode text into row 3, column 2 from the product's keyDir.
			SetKey();

			this.dataGridView.Rows[3].Cells[1].Value = "开关";
			this.dataGridView.Rows[3].Cells[3].Value = "切换";
			this.SetCell(3, 4, new DataGridViewTextBoxCell());
			this.dataGridView.Rows[3].Cells[4].ReadOnly = true;
			this.dataGridView.Rows[3].Cells[4].Value = "";

			this.dataGridView.Rows[4].Cells[1].Value = "参数";
			this.dataGridView.Rows[4].Cells[2].Value = "计算参数";
			this.dataGridView.Rows[4].Cells[3].Value = "编辑";
			this.SetCell(4, 4, new DataGridViewTextBoxCell());
			this.dataGridView.Rows[4].Cells[4].ReadOnly = true;
			this.dataGridView.Rows[4].Cells[4].Value = "";
			switch (product.DspClass)
			{
				case DspClass.DSPD:
					ProductDspd dspd = (ProductDspd)product;
					this.dataGridView.Rows[0].Cells[2].Value = dspd.alisArea.Alias1;
					this.paraName = dspd.paraName;
					this.area = dspd.paraArry;
					// DSPD has no scheme row, so presets start right after the MCU row and
					// ParaMaxSize of them follow.
					this.linStart = 6;
					this.nums = ProductDspd.ParaMaxSize + linStart;

					// After Rows.Clear and Add(5) there are five rows and nums is at least 6, so
					// rows are always added here.
					if (this.dataGridView.Rows.Count < this.nums)
					{
						this.dataGridView.Rows.Add(this.nums - this.dataGridView.Rows.Count);
					}

					// An open editor is switched to the new product's calculation parameters.
					if (this.form != null && this.form.Visible == true)
					{
						this.form.SetParameters(dspd.calcPara);
					}

					// Reassigning the property rebuilds row 5, which only exists now that the rows
					// were added.
					this.EnMcu = enMcu;
					break;
				case DspClass.DSPP:
					ProductDspp dspp = (ProductDspp)product;
					this.dataGridView.Rows[0].Cells[2].Value = dspp.alisArea.Alias1;
					this.paraName = dspp.paraName;
					this.area = dspp.paraAreaArray;
					// DSPP keeps row 6 for its scheme, so its 42 presets fill rows 7 to 48.
					this.linStart = 7;
					this.nums = 42 + linStart;

					if (this.dataGridView.Rows.Count < this.nums)
					{
						this.dataGridView.Rows.Add(this.nums - this.dataGridView.Rows.Count);
					}

					if (this.form != null && this.form.Visible == true)
					{
						this.form.SetParameters(dspp.calcPara);
					}

					this.EnMcu = enMcu;

					this.dataGridView.Rows[this.linStart - 1].Cells[1].Value = "方案";
					// Shows the scheme's file name if one is loaded, otherwise name3.
					this.dataGridView.Rows[this.linStart - 1].Cells[2].Value = dspp.schmeArea.file == null ? dspp.schmeArea.name3 : dspp.schmeArea.file;
					this.dataGridView.Rows[this.linStart - 1].Cells[3].Value = read_nwrite ? "导出" : "导入";
					this.dataGridView.Rows[this.linStart - 1].Cells[4].Value = "复位";
					break;
				case DspClass.DSPT:
					ProductDspt dspt = (ProductDspt)product;
					this.dataGridView.Rows[0].Cells[2].Value = dspt.alisArea.Alias1;
					this.paraName = dspt.paraName;
					this.area = dspt.paraAreaArray;
					// DSPT also has its scheme at row 6, followed by 32 presets in rows 7 to 38.
					this.linStart = 7;
					this.nums = 32 + linStart;

					if (this.dataGridView.Rows.Count < this.nums)
					{
						this.dataGridView.Rows.Add(this.nums - this.dataGridView.Rows.Count);
					}

					if (this.form != null && this.form.Visible == true)
					{
						this.form.SetParameters(dspt.calcPara);
					}

					this.EnMcu = enMcu;

					this.dataGridView.Rows[this.linStart - 1].Cells[1].Value = "方案";
					this.dataGridView.Rows[this.linStart - 1].Cells[2].Value = dspt.schmeArea.file == null ? dspt.schmeArea.name3 : dspt.schmeArea.file;
					this.dataGridView.Rows[this.linStart - 1].Cells[3].Value = read_nwrite ? "导出" : "导入";
					this.dataGridView.Rows[this.linStart - 1].Cells[4].Value = "复位";
					break;

				case DspClass.CCnD:
					// CCnD has no key mode or calculation parameters: rows 3 and 4 get fresh empty
					// text cells in columns 1 to 4, which drops the labels written above, and
					// every cell of both rows becomes read-only.
					this.SetCell(3, 1, new DataGridViewTextBoxCell());
					this.SetCell(3, 2, new DataGridViewTextBoxCell());
					this.SetCell(3, 3, new DataGridViewTextBoxCell());
					this.SetCell(3, 4, new DataGridViewTextBoxCell());

					this.dataGridView.Rows[3].Cells[0].ReadOnly = true;
					this.dataGridView.Rows[3].Cells[1].ReadOnly = true;
					this.dataGridView.Rows[3].Cells[2].ReadOnly = true;
					this.dataGridView.Rows[3].Cells[3].ReadOnly = true;
					this.dataGridView.Rows[3].Cells[4].ReadOnly = true;

					this.SetCell(4, 1, new DataGridViewTextBoxCell());
					this.SetCell(4, 2, new DataGridViewTextBoxCell());
					this.SetCell(4, 3, new DataGridViewTextBoxCell());
					this.SetCell(4, 4, new DataGridViewTextBoxCell());

					this.dataGridView.Rows[4].Cells[0].ReadOnly = true;
					this.dataGridView.Rows[4].Cells[1].ReadOnly = true;
					this.dataGridView.Rows[4].Cells[2].ReadOnly = true;
					this.dataGridView.Rows[4].Cells[3].ReadOnly = true;
					this.dataGridView.Rows[4].Cells[4].ReadOnly = true;
					ProductCCnD dspx = (ProductCCnD)product;
					this.dataGridView.Rows[0].Cells[2].Value = dspx.alisArea.Alias1;
					this.paraName = null;
					this.area = null;
					// No presets: nums equals linStart, so the preset loops run zero times and the
					// Param size is 0.
					this.linStart = 6;
					this.nums = this.linStart;
					if (this.dataGridView.Rows.Count < this.nums)
					{
						this.dataGridView.Rows.Add(this.nums - this.dataGridView.Rows.Count);
					}

					// The calculation editor has nothing to show for CCnD, so an open one is
					// disposed.
					if (this.form != null && this.form.Visible == true)
					{
						this.form.Dispose();
						this.form = null;
					}

					this.EnMcu = enMcu;
					break;
				default:
					this.paraName = null;
					this.area = null;
					break;
			}

			if (this.paraName != null)
			{
				// Presets stop at whichever ends first, the product's name array or the rows up to
				// nums.
				for (int i = 0; i < this.paraName.Length && this.linStart + i < this.nums; i++)
				{
					this.dataGridView.Rows[this.linStart + i].Cells[1].Value = "预设" + (i + 1).ToString();
					// Falls back to the preset's stored name when the areas (none after a read),
					// the area entry or its file is null.
					this.dataGridView.Rows[this.linStart + i].Cells[2].Value = (this.area == null || this.area[i] == null || this.area.Length < i || this.area[i].file == null) ? this.paraName[i] : this.area[i].file;
					this.dataGridView.Rows[this.linStart + i].Cells[3].Value = read_nwrite ? "导出" : "导入";
					this.dataGridView.Rows[this.linStart + i].Cells[4].Value = "复位";
				}
				// Initial ticks: each row with a checkbox is ticked when its name column is
				// non-empty. Rows 3 and 4 always hold text there, so they start ticked; the MCU
				// row is skipped while MCU is disabled, since its column 0 is then a text cell.
				for (int i = 0; i < this.nums; i++)
				{
					if (i != linMcu || EnMcu)
					{
						string tmp = this.dataGridView.Rows[i].Cells[2].EditedFormattedValue.ToString();
						this.dataGridView.Rows[i].Cells[0].Value = (string.IsNullOrEmpty(tmp) ? "False" : "True");
					}
					// Jumps from row 0 past the ident rows 1 and 2, whose column 0 is a blank text
					// cell; after the loop's increment i is 3.
					if (i == 0)
					{
						i += 2;
					}
				}
			}
		}

		public bool Read_NWrite
		{
			set
			{
				this.read_nwrite = value;
			}
			get
			{
				return this.read_nwrite;
			}
		}

		/// <summary>
		/// Shows an MCU file name and ticks its box when the name is non-empty; with MCU disabled
		/// both cells are blanked, which also keeps the select buttons off that row.
		/// </summary>
		public void SetMcuName(string name)
		{
			if (this.EnMcu == true)
			{
				this.dataGridView.Rows[this.linMcu].Cells[0].Value = (string.IsNullOrEmpty(name) ? "False" : "True");
				this.dataGridView.Rows[this.linMcu].Cells[2].Value = name;
			}
			else
			{
				this.dataGridView.Rows[this.linMcu].Cells[0].Value = "";
				this.dataGridView.Rows[this.linMcu].Cells[2].Value = "";
			}
		}

		/// <summary>
		/// Writes the scheme row at linStart - 1, unticking it for a null or empty name; the
		/// callers here use it only for DSPP and DSPT, where that row is 6.
		/// </summary>
		public void SetSchName(string name)
		{
			this.dataGridView.Rows[this.linStart - 1].Cells[0].Value = (((name == null) || (name == "")) ? "False" : "True");
			this.dataGridView.Rows[this.linStart - 1].Cells[2].Value = name;
		}

		/// <summary>
		/// no is the zero-based preset index, so preset 0 is at row linStart; a null or empty name
		/// unticks the row.
		/// </summary>
		public void SetPresetName(int no, string name)
		{
			this.dataGridView.Rows[this.linStart + no].Cells[0].Value = (((name == null) || (name == "")) ? "False" : "True");
			this.dataGridView.Rows[this.linStart + no].Cells[2].Value = name;
		}

		/// <summary>
		/// Stores the MCU flag and the three button callbacks without touching the grid.
		/// </summary>
		public void Set(bool mcu, ClickVoid clickMcu, ClickVoid clickSch, ClickPara clickPara)
		{
			this.enMcu = mcu;
			this.clickMcu = clickMcu;
			this.clickSch = clickSch;
			this.clickPar = clickPara;
		}

		/// <summary>
		/// Copies the grid's edits back into the product: the serial from the spin box (the uint
		/// cast fits, as the control's maximum is uint.MaxValue), the trimmed ident texts, and the
		/// alias from row 0 for the four known types.
		/// </summary>
		public void GetIdent()
		{
			this.product.id = 0;
			// Clears the id and points the address at the scan's target (the limited broadcast
			// address unless the ScanAddress setting names one) on port 8002.
			this.product.ip = PublicVar.ScanTarget + ":8002";
			this.product.SnSet((uint)this.numSn.Value);
			this.product.Ident1 = this.dataGridView.Rows[1].Cells[2].EditedFormattedValue.ToString().Trim();
			this.product.Ident2 = this.dataGridView.Rows[2].Cells[2].EditedFormattedValue.ToString().Trim();
			ProductDspd dspd = this.product as ProductDspd;
			if (dspd != null)
			{
				dspd.alisArea.Alias1 = this.dataGridView.Rows[0].Cells[2].EditedFormattedValue.ToString().Trim();
			}
			ProductDspp dspp = this.product as ProductDspp;
			if (dspp != null)
			{
				dspp.alisArea.Alias1 = this.dataGridView.Rows[0].Cells[2].EditedFormattedValue.ToString().Trim();
			}
			ProductDspt dspt = this.product as ProductDspt;
			if (dspt != null)
			{
				dspt.alisArea.Alias1 = this.dataGridView.Rows[0].Cells[2].EditedFormattedValue.ToString().Trim();
			}
			ProductCCnD dspx = this.product as ProductCCnD;
			if (dspx != null)
			{
				dspx.alisArea.Alias1 = this.dataGridView.Rows[0].Cells[2].EditedFormattedValue.ToString().Trim();
			}
		}
		/// <summary>
		/// Refreshes rows 0 to 2 from the product; the alias is reloaded for DSPD and DSPP
		/// products.
		/// </summary>
		public void SetIdent()
		{
			ProductDspd dspd = this.product as ProductDspd;
			if (dspd != null)
			{
				this.dataGridView.Rows[0].Cells[2].Value = dspd.alisArea.Alias1;
			}
			ProductDspp dspp = this.product as ProductDspp;
			if (dspp != null)
			{
				this.dataGridView.Rows[0].Cells[2].Value = dspp.alisArea.Alias1;
			}
			this.dataGridView.Rows[1].Cells[2].Value = this.product.Ident1;
			this.dataGridView.Rows[2].Cells[2].Value = this.product.Ident2;
		}

		/// <summary>
		/// keyDir stays 0 for DSPX, CCnD and other classes, so they show 两点一脉冲; any nonzero keyDir
		/// shows 一点一脉冲.
		/// </summary>
		public void SetKey()
		{
			byte keyDir = 0;
			switch (this.product.DspClass)
			{
				case DspClass.DSPD:
					keyDir = ((ProductDspd)this.product).alisArea.keyDir;
					break;
				case DspClass.DSPP:
					keyDir = ((ProductDspp)this.product).alisArea.keyDir;
					break;
				case DspClass.DSPT:
					keyDir = ((ProductDspt)this.product).alisArea.keyDir;
					break;
				case DspClass.DSPX:
					break;
				case DspClass.CCnD:
					break;
				default:
					break;
			}
			this.dataGridView.Rows[3].Cells[2].Value = (keyDir == 0 ? "两点一脉冲" : "一点一脉冲");
		}

		/// <summary>
		/// Builds a write request (Write_NRead true) covering only identity, key mode and
		/// calculation parameters, with nums - linStart preset slots (42 for DSPP, 0 for CCnD). A
		/// ticked checkbox's edited value prints as "True", while blank text cells never match.
		/// </summary>
		public Param GetRequestIdent()
		{
			return new Param(nums - linStart)
			{
				Write_NRead = true,
				requestIdent = (this.dataGridView.Rows[0].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false),
				requestKey = (this.dataGridView.Rows[3].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false),
				requestCalc = (this.dataGridView.Rows[4].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false)
			};
		}

		/// <summary>
		/// Builds the read request: the same three flags, the preset and erase options from the two
		/// check boxes, the MCU and scheme flags, and one flag per preset row.
		/// </summary>
		public Param GetRequestAll()
		{
			Param param = new Param(nums - linStart);

			param.Write_NRead = false;

			param.requestIdent = (this.dataGridView.Rows[0].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false);
			param.requestKey = (this.dataGridView.Rows[3].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false);
			param.requestCalc = (this.dataGridView.Rows[4].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false);

			param.requestPreset = this.cbPreset.Checked;
			param.requestParaErase = this.cbErase.Checked;
			// linStart stays 0 until Set(product) has run for a known class, and then there are no
			// MCU or scheme rows to read.
			if (this.linStart == 0)
			{
				param.requestMcu = false;
				param.requestParaCache = false;
				param.requestSch = false;
			}
			else
			{
				// With linStart 6 (DSPD, CCnD), row linStart - 1 is the MCU row itself, so
				// requestSch carries the MCU checkbox state.
				param.requestMcu = (this.dataGridView.Rows[this.linMcu].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false);
				param.requestSch = (this.dataGridView.Rows[this.linStart - 1].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false);
			}
			// i runs from 0 to nums - linStart - 1, matching the count passed to Param.
			for (int i = 0; (this.linStart + i) < this.nums; i++)
			{
				param.requestPresetNo[i] = (this.dataGridView.Rows[this.linStart + i].Cells[0].EditedFormattedValue.ToString() == "True" ? true : false);
			}

			return param;
		}

		/// <summary>
		/// Opens the calculation editor only if none exists or the previous one was disposed; an
		/// existing one is left as it is. It gets the calcPara of a DSPD, DSPP or DSPT product
		/// (null otherwise) and shares this form's MDI parent.
		/// </summary>
		private void BtnEdit_Click()
		{
			if (this.form == null || this.form.IsDisposed == true)
			{
				object calcPara = null;
				ProductDspd dspd = this.product as ProductDspd;
				if (dspd != null)
				{
					calcPara = dspd.calcPara;
				}
				ProductDspp dspp = this.product as ProductDspp;
				if (dspp != null)
				{
					calcPara = dspp.calcPara;
				}
				ProductDspt dspt = this.product as ProductDspt;
				if (dspt != null)
				{
					calcPara = dspt.calcPara;
				}
				this.form = new FormCalcEdit();
				this.form.SetParameters(calcPara);
				this.form.MdiParent = this.MdiParent;		
				this.form.Show();
			}
		}

		/// <summary>
		/// Stores the new serial in the product and rewrites the serial suffix of Ident2 in row 2:
		/// "AB|12" with serial 34 becomes "AB|34", and "AB" becomes "AB|34". It reads the product,
		/// so it depends on Set(product) having run.
		/// </summary>
		private void NumSn_ValueChanged(object sender, EventArgs e)
		{
			this.product.sn = (uint)this.numSn.Value;
			string res = this.dataGridView.Rows[2].Cells[2].EditedFormattedValue.ToString().Trim();
			int pos = res.LastIndexOf("|");
			if (pos >= 0)
			{
				res = res.Substring(0, pos + 1) + this.product.sn.ToString();
			}
			else
			{
				res = res + "|" + this.product.sn.ToString();
			}
			this.dataGridView.Rows[2].Cells[2].Value = res;
		}

		/// <summary>
		/// Handles button presses in columns 3 and 4. Row 3 toggles key mode and row 4 opens the
		/// editor for any product, and rows 0 to 4 then stop. From row 5 on, column 3 calls the
		/// MCU, scheme or preset callback for that row, and column 4 resets that item and unticks
		/// it.
		/// </summary>
		private void DataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			int row = e.RowIndex;
			int col = e.ColumnIndex;
			if (((col >= 3) && (col <= 4)) == false)
			{
				return;
			}
			if (row == 3 && col == 3)
			{
				ProductDspd dspd = this.product as ProductDspd;
				if (dspd != null)
				{
					// Flips bit 0 and drops the others: keyDir 0 gives 1, 1 gives 0, 2 gives 1.
					dspd.alisArea.keyDir = (byte)((dspd.alisArea.keyDir ^ 1) & 1);
				}
				ProductDspp dspp = this.product as ProductDspp;
				if (dspp != null)
				{
					dspp.alisArea.keyDir = (byte)((dspp.alisArea.keyDir ^ 1) & 1);
				}
				ProductDspt dspt = this.product as ProductDspt;
				if (dspt != null)
				{
					dspt.alisArea.keyDir = (byte)((dspt.alisArea.keyDir ^ 1) & 1);
				}
				// Redraws the key-mode text from the toggled value.
				SetKey();
			}
			if (row == 4 && col == 3)
			{
				this.BtnEdit_Click();
			}
			// For DSPD, row 5 is the MCU and presets start at row 6, so each row matches at most
			// one of the branches below.
			if (this.product is ProductDspd)
			{
				if (row < this.linMcu)
				{
					return;
				}
				if (col == 3)
				{
					if (row == this.linMcu && this.enMcu == true)
					{
						this.clickMcu();
					}
					if (row >= this.linStart)
					{
						this.clickPar(row - linStart);
					}
				}
				if (col == 4)
				{
					ProductDspd dspd = (ProductDspd)this.product;
					this.dataGridView.Rows[row].Cells[0].Value = "False";
					if (row == this.linMcu && this.enMcu == true)
					{
						// Clearing the file and then calling SetMcuName(null) unticks and blanks
						// the MCU row.
						dspd.mcu.file = null;
						this.SetMcuName(null);
					}
					if (row >= this.linStart)
					{
						// A preset reset clears its area (when present) and its name in the
						// product, then its row in the grid.
						dspd.paraArry[row - linStart]?.ArrayReset();
						dspd.paraName[row - linStart] = "";
						this.SetPresetName(row - linStart, null);
					}
				}
			}
			if (this.product is ProductDspp)
			{
				if (row < this.linMcu)
				{
					return;
				}
				if (col == 3)
				{
					if (row == this.linMcu && this.enMcu == true)
					{
						this.clickMcu();
					}
					// Row 6 is the scheme row for DSPP.
					if (row == this.linStart - 1)
					{
						this.clickSch();
					}
					if (row >= this.linStart)
					{
						this.clickPar(row - linStart);
					}
				}
				if (col == 4)
				{
					this.dataGridView.Rows[row].Cells[0].Value = "False";
					ProductDspp dspp = (ProductDspp)this.product;
					if (row == this.linMcu && this.enMcu == true)
					{
						dspp.mcu.file = null;
						this.SetMcuName(null);
					}
					// Resetting the scheme also resets every preset through AllParaReset.
					if (row == this.linStart - 1)
					{
						dspp.schmeArea.file = null;
						this.SetSchName(null);
						this.AllParaReset();
					}
					if (row >= this.linStart)
					{
						dspp.paraAreaArray[row - linStart]?.ArrayReset();
						dspp.paraName[row - linStart] = "";
						this.SetPresetName(row - linStart, null);
					}
				}
			}
			if (this.product is ProductDspt)
			{
				if (row < this.linMcu)
				{
					return;
				}
				if (col == 3)
				{
					if (row == this.linMcu && this.enMcu == true)
					{
						this.clickMcu();
					}
					if (row == this.linStart - 1)
					{
						this.clickSch();
					}
					if (row >= this.linStart)
					{
						this.clickPar(row - linStart);
					}
				}
				if (col == 4)
				{
					this.dataGridView.Rows[row].Cells[0].Value = "False";
					ProductDspt dspt = (ProductDspt)this.product;
					if (row == this.linMcu && this.enMcu == true)
					{
						dspt.mcu.file = null;
						this.SetMcuName(null);
					}
					if (row == this.linStart - 1)
					{
						dspt.schmeArea.file = null;
						this.SetSchName(null);
						this.AllParaReset();
					}
					if (row >= this.linStart)
					{
						dspt.paraAreaArray[row - linStart]?.ArrayReset();
						dspt.paraName[row - linStart] = "";
						this.SetPresetName(row - linStart, null);
					}
				}
			}
			// CCnD has only the MCU row to handle past row 4.
			if (this.product is ProductCCnD)
			{
				if (row < this.linMcu)
				{
					return;
				}
				if (col == 3)
				{
					if (row == this.linMcu && this.enMcu == true)
					{
						this.clickMcu();
					}
				}
				if (col == 4)
				{
					this.dataGridView.Rows[row].Cells[0].Value = "False";
					ProductCCnD dspx = (ProductCCnD)this.product;
					if (row == this.linMcu && this.enMcu == true)
					{
						dspx.mcu.file = null;
						this.SetMcuName(null);
					}
				}
			}
		}

		/// <summary>
		/// Resets every preset of a DSPP or DSPT product: areas (skipping null entries), names and
		/// grid rows, leaving each row unticked. Other classes are left unchanged.
		/// </summary>
		public void AllParaReset()
		{
			ProductDspp dspp = this.product as ProductDspp;
			if (dspp != null)
			{
				for (int i = this.linStart; i < this.nums; i++)
				{
					dspp.paraAreaArray[i - this.linStart]?.ArrayReset();
					dspp.paraName[i - this.linStart] = "";
					this.SetPresetName(i - this.linStart, null);
				}
			}
			ProductDspt dspt = this.product as ProductDspt;
			if (dspt != null)
			{
				for (int i = this.linStart; i < this.nums; i++)
				{
					dspt.paraAreaArray[i - this.linStart]?.ArrayReset();
					dspt.paraName[i - this.linStart] = "";
					this.SetPresetName(i - this.linStart, null);
				}
			}
		}

		/// <summary>
		/// For DSPD only the presets are reset and the MCU file is kept; for DSPP and DSPT the MCU
		/// file and the scheme are cleared too, then all presets through AllParaReset.
		/// </summary>
		private void BtnAllReset_Click(object sender, EventArgs e)
		{
			if (this.product is ProductDspd)
			{
				ProductDspd dspd = (ProductDspd)this.product;
				for (int i = this.linStart; i < this.nums; i++)
				{
					dspd.paraArry[i - linStart].ArrayReset();
					dspd.paraName[i - this.linStart] = "";
					this.SetPresetName(i - this.linStart, null);

					this.dataGridView.Rows[i].Cells[0].Value = "False";
				}
			}
			if (this.product is ProductDspp)
			{
				ProductDspp dspp = (ProductDspp)this.product;
				dspp.mcu.file = null;
				// With MCU disabled, SetMcuName only blanks row 5.
				this.SetMcuName(null);
				dspp.schmeArea.file = null;
				this.SetSchName(null);
				this.AllParaReset();
			}
			if (this.product is ProductDspt)
			{
				ProductDspt dspt = (ProductDspt)this.product;
				dspt.mcu.file = null;
				this.SetMcuName(null);
				dspt.schmeArea.file = null;
				this.SetSchName(null);
				this.AllParaReset();
			}
		}

		/// <summary>
		/// Cycles the button through three modes, acting on its current text: 全部选中 ticks every
		/// selectable row, 非空选中 ticks only rows whose name column is non-empty, and 全部取消 unticks
		/// all. Rows whose column 0 value is null or empty, such as the ident rows and a disabled
		/// MCU row, are skipped.
		/// </summary>
		private void BtnAllSelect_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			bool engSelctAll = false;
			bool engSelctNempty = false;
			bool engSelectEmpty = false;

			engSelctAll = button.Text == "全部选中" ? true : false;
			engSelctNempty = button.Text == "非空选中" ? true : false;
			engSelectEmpty = button.Text == "全部取消" ? true : false;

			for (int i = 0; i < this.nums; i++)
			{
				DataGridViewCellCollection row = this.dataGridView.Rows[i].Cells;

				if (engSelctAll == true)
				{
					if ((row[0].Value?.ToString() ?? "") != "")
						row[0].Value = "True";
				}

				if (engSelectEmpty == true)
				{
					if ((row[0].Value?.ToString() ?? "") != "")
						row[0].Value = "False";
				}

				if (engSelctNempty == true)
				{
					if ((row[0].Value?.ToString() ?? "") != "")
					{
						string tmp = row[2].EditedFormattedValue.ToString();
						row[0].Value = (tmp == null || tmp == "") ? "False" : "True";
					}
				}
			}
			// The text advances after the loop, so the next click performs the next mode.
			if (button.Text == "全部选中")
			{
				button.Text = "非空选中";
			}
			else if (button.Text == "非空选中")
			{
				button.Text = "全部取消";
			}
			else if (button.Text == "全部取消")
			{
				button.Text = "全部选中";
			}
		}
	}
}
