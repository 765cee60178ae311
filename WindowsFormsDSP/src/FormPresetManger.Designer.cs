namespace WindowsFormsDSP
{
    partial class FormPresetManger
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.scTwo = new System.Windows.Forms.SplitContainer();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDn = new System.Windows.Forms.Button();
            this.labelFolder = new System.Windows.Forms.Label();
            this.btnFolderOpen = new System.Windows.Forms.Button();
            this.btnFolder = new System.Windows.Forms.Button();
            this.labelDownload = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.presetColumnSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.presetColumnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.presetColumnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.presetColumnText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.presetColumnOp1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.presetColumnOp2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.presetColumnOp3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.dataGridViewDevice = new System.Windows.Forms.DataGridView();
            this.deviceColumnSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.deviceColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceColumnModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceColumnProgress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceColumnActions = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceColumnState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnApplySelected = new System.Windows.Forms.Button();
            this.btnStopSelected = new System.Windows.Forms.Button();
            this.btnStopAll = new System.Windows.Forms.Button();
            this.btnApplyAll = new System.Windows.Forms.Button();
            this.scOne = new System.Windows.Forms.SplitContainer();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.rbWrite = new System.Windows.Forms.RadioButton();
            this.rbRead = new System.Windows.Forms.RadioButton();
            this.labelSeries = new System.Windows.Forms.Label();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.scTwo)).BeginInit();
            this.scTwo.Panel1.SuspendLayout();
            this.scTwo.Panel2.SuspendLayout();
            this.scTwo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scOne)).BeginInit();
            this.scOne.Panel1.SuspendLayout();
            this.scOne.Panel2.SuspendLayout();
            this.scOne.SuspendLayout();
            this.SuspendLayout();
            // 
            // scTwo
            // 
            this.scTwo.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.scTwo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.scTwo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scTwo.Location = new System.Drawing.Point(0, 0);
            this.scTwo.Margin = new System.Windows.Forms.Padding(2);
            this.scTwo.Name = "scTwo";
            this.scTwo.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.scTwo.Panel1.Controls.Add(this.buttonUp);
            this.scTwo.Panel1.Controls.Add(this.buttonDn);
            this.scTwo.Panel1.Controls.Add(this.labelFolder);
            this.scTwo.Panel1.Controls.Add(this.btnFolderOpen);
            this.scTwo.Panel1.Controls.Add(this.btnFolder);
            this.scTwo.Panel1.Controls.Add(this.labelDownload);
            this.scTwo.Panel1.Controls.Add(this.dataGridView);
            this.scTwo.Panel1.Controls.Add(this.btnImport);
            this.scTwo.Panel1.Controls.Add(this.btnExport);
            this.scTwo.Panel1.Controls.Add(this.btnReset);
            this.scTwo.Panel1MinSize = 192;
            this.scTwo.Panel2.Controls.Add(this.dataGridViewDevice);
            this.scTwo.Panel2.Controls.Add(this.btnApplySelected);
            this.scTwo.Panel2.Controls.Add(this.btnStopSelected);
            this.scTwo.Panel2.Controls.Add(this.btnStopAll);
            this.scTwo.Panel2.Controls.Add(this.btnApplyAll);
            this.scTwo.Panel2MinSize = 192;
            this.scTwo.Size = new System.Drawing.Size(758, 547);
            this.scTwo.SplitterDistance = 285;
            this.scTwo.SplitterWidth = 3;
            this.scTwo.TabIndex = 1;
            this.scTwo.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.scTwo_SplitterMoving);
            this.scTwo.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.scTwo_SplitterMoved);
            // 
            // buttonUp
            // 
            this.buttonUp.BackColor = System.Drawing.Color.DimGray;
            this.buttonUp.FlatAppearance.BorderSize = 0;
            this.buttonUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUp.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonUp.ForeColor = System.Drawing.Color.LightGray;
            this.buttonUp.Location = new System.Drawing.Point(195, 3);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(65, 24);
            this.buttonUp.TabIndex = 50;
            this.buttonUp.Text = "⇧";
            this.buttonUp.UseVisualStyleBackColor = false;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDn
            // 
            this.buttonDn.BackColor = System.Drawing.Color.DimGray;
            this.buttonDn.FlatAppearance.BorderSize = 0;
            this.buttonDn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonDn.ForeColor = System.Drawing.Color.LightGray;
            this.buttonDn.Location = new System.Drawing.Point(266, 3);
            this.buttonDn.Name = "buttonDn";
            this.buttonDn.Size = new System.Drawing.Size(65, 24);
            this.buttonDn.TabIndex = 49;
            this.buttonDn.Text = "⇩";
            this.buttonDn.UseVisualStyleBackColor = false;
            this.buttonDn.Click += new System.EventHandler(this.buttonDn_Click);
            // 
            // labelFolder
            // 
            this.labelFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelFolder.AutoSize = true;
            this.labelFolder.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelFolder.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelFolder.Location = new System.Drawing.Point(118, 257);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new System.Drawing.Size(0, 17);
            this.labelFolder.TabIndex = 48;
            // 
            // btnFolderOpen
            // 
            this.btnFolderOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFolderOpen.BackColor = System.Drawing.Color.DimGray;
            this.btnFolderOpen.FlatAppearance.BorderSize = 0;
            this.btnFolderOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFolderOpen.ForeColor = System.Drawing.Color.LightGray;
            this.btnFolderOpen.Location = new System.Drawing.Point(618, 254);
            this.btnFolderOpen.Name = "btnFolderOpen";
            this.btnFolderOpen.Size = new System.Drawing.Size(135, 24);
            this.btnFolderOpen.TabIndex = 47;
            this.btnFolderOpen.Text = Resource.OpenFolder;
            this.btnFolderOpen.UseVisualStyleBackColor = false;
            this.btnFolderOpen.Click += new System.EventHandler(this.btnFolderOpen_Click);
            // 
            // btnFolder
            // 
            this.btnFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFolder.BackColor = System.Drawing.Color.DimGray;
            this.btnFolder.FlatAppearance.BorderSize = 0;
            this.btnFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFolder.ForeColor = System.Drawing.Color.LightGray;
            this.btnFolder.Location = new System.Drawing.Point(478, 254);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(135, 24);
            this.btnFolder.TabIndex = 21;
            this.btnFolder.Text = Resource.SelectFolder;
            this.btnFolder.UseVisualStyleBackColor = false;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // labelDownload
            // 
            this.labelDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelDownload.AutoSize = true;
            this.labelDownload.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelDownload.ForeColor = System.Drawing.Color.DarkGray;
            this.labelDownload.Location = new System.Drawing.Point(8, 257);
            this.labelDownload.Name = "labelDownload";
            this.labelDownload.Size = new System.Drawing.Size(106, 17);
            this.labelDownload.TabIndex = 46;
            this.labelDownload.Text = "Download folder";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.BackgroundColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeight = 30;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.presetColumnSelect,
            this.presetColumnIndex,
            this.presetColumnStatus,
            this.presetColumnText,
            this.presetColumnOp1,
            this.presetColumnOp2,
            this.presetColumnOp3});
            this.dataGridView.EnableHeadersVisualStyles = false;
            this.dataGridView.Location = new System.Drawing.Point(3, 32);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 51;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(63, 127, 63);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.DarkGray;
            this.dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.RowTemplate.Height = 23;
            this.dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(750, 216);
            this.dataGridView.TabIndex = 24;
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellClick);
            this.dataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dataGridView_CellPainting);
            // 
            // presetColumnSelect
            // 
            this.presetColumnSelect.HeaderText = Resource.Select;
            this.presetColumnSelect.MinimumWidth = 50;
            this.presetColumnSelect.Name = "presetColumnSelect";
            this.presetColumnSelect.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.presetColumnSelect.Width = 50;
            // 
            // presetColumnIndex
            // 
            this.presetColumnIndex.HeaderText = Resource.Index;
            this.presetColumnIndex.MaxInputLength = 100;
            this.presetColumnIndex.MinimumWidth = 80;
            this.presetColumnIndex.Name = "presetColumnIndex";
            this.presetColumnIndex.ReadOnly = true;
            this.presetColumnIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.presetColumnIndex.Width = 80;
            // 
            // presetColumnStatus
            // 
            this.presetColumnStatus.HeaderText = Resource.Status;
            this.presetColumnStatus.MinimumWidth = 80;
            this.presetColumnStatus.Name = "Status";
            this.presetColumnStatus.ReadOnly = true;
            this.presetColumnStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.presetColumnStatus.Width = 80;
            // 
            // presetColumnText
            // 
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Blue;
            this.presetColumnText.DefaultCellStyle = dataGridViewCellStyle3;
            this.presetColumnText.HeaderText = Resource.NName;
            this.presetColumnText.MinimumWidth = 355;
            this.presetColumnText.Name = "presetColumnText";
            this.presetColumnText.ReadOnly = true;
            this.presetColumnText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.presetColumnText.Width = 355;
            // 
            // presetColumnOp1
            // 
            this.presetColumnOp1.HeaderText = "1";
            this.presetColumnOp1.MinimumWidth = 70;
            this.presetColumnOp1.Name = "presetColumnOp1";
            this.presetColumnOp1.Text = Resource.Reset;
            this.presetColumnOp1.UseColumnTextForButtonValue = true;
            this.presetColumnOp1.Width = 70;
            // 
            // presetColumnOp2
            // 
            this.presetColumnOp2.HeaderText = "2";
            this.presetColumnOp2.MinimumWidth = 70;
            this.presetColumnOp2.Name = "presetColumnOp2";
            this.presetColumnOp2.Text = Resource.OpImport;
            this.presetColumnOp2.UseColumnTextForButtonValue = true;
            this.presetColumnOp2.Width = 70;
            // 
            // presetColumnOp3
            // 
            this.presetColumnOp3.HeaderText = "3";
            this.presetColumnOp3.MinimumWidth = 70;
            this.presetColumnOp3.Name = "presetColumnOp3";
            this.presetColumnOp3.Text = Resource.OpExport;
            this.presetColumnOp3.UseColumnTextForButtonValue = true;
            this.presetColumnOp3.Width = 70;
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.DimGray;
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.ForeColor = System.Drawing.Color.LightGray;
            this.btnImport.Location = new System.Drawing.Point(478, 3);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(135, 24);
            this.btnImport.TabIndex = 23;
            this.btnImport.Text = Resource.ListImport;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.DimGray;
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.ForeColor = System.Drawing.Color.LightGray;
            this.btnExport.Location = new System.Drawing.Point(619, 3);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(135, 24);
            this.btnExport.TabIndex = 22;
            this.btnExport.Text = Resource.ListExport;
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.Color.DimGray;
            this.btnReset.FlatAppearance.BorderSize = 0;
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReset.ForeColor = System.Drawing.Color.LightGray;
            this.btnReset.Location = new System.Drawing.Point(337, 3);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(135, 24);
            this.btnReset.TabIndex = 21;
            this.btnReset.Text = Resource.ListReset;
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // dataGridViewDevice
            // 
            this.dataGridViewDevice.AllowUserToAddRows = false;
            this.dataGridViewDevice.AllowUserToDeleteRows = false;
            this.dataGridViewDevice.AllowUserToResizeColumns = false;
            this.dataGridViewDevice.AllowUserToResizeRows = false;
            this.dataGridViewDevice.BackgroundColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.dataGridViewDevice.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridViewDevice.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.DarkGray;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewDevice.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewDevice.ColumnHeadersHeight = 30;
            this.dataGridViewDevice.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewDevice.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.deviceColumnSelect,
            this.deviceColumnName,
            this.deviceColumnModel,
            this.deviceColumnProgress,
            this.deviceColumnActions,
            this.deviceColumnState});
            this.dataGridViewDevice.EnableHeadersVisualStyles = false;
            this.dataGridViewDevice.Location = new System.Drawing.Point(3, 32);
            this.dataGridViewDevice.Name = "dataGridViewDevice";
            this.dataGridViewDevice.RowHeadersVisible = false;
            this.dataGridViewDevice.RowHeadersWidth = 51;
            this.dataGridViewDevice.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.dataGridViewDevice.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.DarkGray;
            this.dataGridViewDevice.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.dataGridViewDevice.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.DarkGray;
            this.dataGridViewDevice.RowTemplate.Height = 23;
            this.dataGridViewDevice.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewDevice.Size = new System.Drawing.Size(750, 191);
            this.dataGridViewDevice.TabIndex = 20;
            // 
            // deviceColumnSelect
            // 
            this.deviceColumnSelect.HeaderText = Resource.Select;
            this.deviceColumnSelect.MinimumWidth = 50;
            this.deviceColumnSelect.Name = "deviceColumnSelect";
            this.deviceColumnSelect.Width = 50;
            // 
            // deviceColumnName
            // 
            this.deviceColumnName.HeaderText = Resource.NName;
            this.deviceColumnName.MinimumWidth = 120;
            this.deviceColumnName.Name = "deviceColumnName";
            this.deviceColumnName.ReadOnly = true;
            this.deviceColumnName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.deviceColumnName.Width = 120;
            // 
            // deviceColumnModel
            // 
            this.deviceColumnModel.HeaderText = Resource.Model;
            this.deviceColumnModel.MinimumWidth = 225;
            this.deviceColumnModel.Name = "deviceColumnModel";
            this.deviceColumnModel.ReadOnly = true;
            this.deviceColumnModel.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.deviceColumnModel.Width = 225;
            // 
            // deviceColumnProgress
            // 
            this.deviceColumnProgress.HeaderText = Resource.Progress;
            this.deviceColumnProgress.MinimumWidth = 180;
            this.deviceColumnProgress.Name = "deviceColumnProgress";
            this.deviceColumnProgress.ReadOnly = true;
            this.deviceColumnProgress.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.deviceColumnProgress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.deviceColumnProgress.Width = 180;
            // 
            // deviceColumnActions
            // 
            this.deviceColumnActions.HeaderText = Resource.Actions;
            this.deviceColumnActions.MinimumWidth = 75;
            this.deviceColumnActions.Name = "deviceColumnActions";
            this.deviceColumnActions.ReadOnly = true;
            this.deviceColumnActions.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.deviceColumnActions.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.deviceColumnActions.Width = 75;
            // 
            // deviceColumnState
            // 
            this.deviceColumnState.HeaderText = Resource.State;
            this.deviceColumnState.MinimumWidth = 75;
            this.deviceColumnState.Name = "deviceColumnState";
            this.deviceColumnState.ReadOnly = true;
            this.deviceColumnState.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.deviceColumnState.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.deviceColumnState.Width = 75;
            // 
            // btnApplySelected
            // 
            this.btnApplySelected.BackColor = System.Drawing.Color.DimGray;
            this.btnApplySelected.FlatAppearance.BorderSize = 0;
            this.btnApplySelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApplySelected.ForeColor = System.Drawing.Color.LightGray;
            this.btnApplySelected.Location = new System.Drawing.Point(478, 3);
            this.btnApplySelected.Name = "btnApplySelected";
            this.btnApplySelected.Size = new System.Drawing.Size(135, 24);
            this.btnApplySelected.TabIndex = 7;
            this.btnApplySelected.Text = Resource.ApplySelected;
            this.btnApplySelected.UseVisualStyleBackColor = false;
            this.btnApplySelected.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnStopSelected
            // 
            this.btnStopSelected.BackColor = System.Drawing.Color.DimGray;
            this.btnStopSelected.FlatAppearance.BorderSize = 0;
            this.btnStopSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStopSelected.ForeColor = System.Drawing.Color.LightGray;
            this.btnStopSelected.Location = new System.Drawing.Point(618, 3);
            this.btnStopSelected.Name = "btnStopSelected";
            this.btnStopSelected.Size = new System.Drawing.Size(135, 24);
            this.btnStopSelected.TabIndex = 6;
            this.btnStopSelected.Text = Resource.StopSelected;
            this.btnStopSelected.UseVisualStyleBackColor = false;
            this.btnStopSelected.Click += new System.EventHandler(this.btnStopSelected_Click);
            // 
            // btnStopAll
            // 
            this.btnStopAll.BackColor = System.Drawing.Color.DimGray;
            this.btnStopAll.FlatAppearance.BorderSize = 0;
            this.btnStopAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStopAll.ForeColor = System.Drawing.Color.LightGray;
            this.btnStopAll.Location = new System.Drawing.Point(144, 3);
            this.btnStopAll.Name = "btnStopAll";
            this.btnStopAll.Size = new System.Drawing.Size(135, 24);
            this.btnStopAll.TabIndex = 5;
            this.btnStopAll.Text = Resource.StopAll;
            this.btnStopAll.UseVisualStyleBackColor = false;
            this.btnStopAll.Click += new System.EventHandler(this.btnStopAll_Click);
            // 
            // btnApplyAll
            // 
            this.btnApplyAll.BackColor = System.Drawing.Color.DimGray;
            this.btnApplyAll.FlatAppearance.BorderSize = 0;
            this.btnApplyAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApplyAll.ForeColor = System.Drawing.Color.LightGray;
            this.btnApplyAll.Location = new System.Drawing.Point(3, 3);
            this.btnApplyAll.Name = "btnApplyAll";
            this.btnApplyAll.Size = new System.Drawing.Size(135, 24);
            this.btnApplyAll.TabIndex = 4;
            this.btnApplyAll.Text = Resource.ApplyAll;
            this.btnApplyAll.UseVisualStyleBackColor = false;
            this.btnApplyAll.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // scOne
            // 
            this.scOne.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.scOne.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.scOne.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scOne.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scOne.IsSplitterFixed = true;
            this.scOne.Location = new System.Drawing.Point(0, 0);
            this.scOne.Margin = new System.Windows.Forms.Padding(2);
            this.scOne.Name = "scOne";
            this.scOne.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.scOne.Panel1.BackColor = System.Drawing.Color.FromArgb(28, 27, 23);
            this.scOne.Panel1.Controls.Add(this.labelPassword);
            this.scOne.Panel1.Controls.Add(this.textBoxPassword);
            this.scOne.Panel1.Controls.Add(this.rbWrite);
            this.scOne.Panel1.Controls.Add(this.rbRead);
            this.scOne.Panel1.Controls.Add(this.labelSeries);
            this.scOne.Panel1.Controls.Add(this.cbDevice);
            this.scOne.Panel2.Controls.Add(this.scTwo);
            this.scOne.Size = new System.Drawing.Size(758, 596);
            this.scOne.SplitterDistance = 46;
            this.scOne.SplitterWidth = 3;
            this.scOne.TabIndex = 2;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelPassword.ForeColor = System.Drawing.Color.DarkGray;
            this.labelPassword.Location = new System.Drawing.Point(283, 13);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(64, 17);
            this.labelPassword.TabIndex = 49;
            this.labelPassword.Text = Resource.Password;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.BackColor = System.Drawing.Color.FromArgb(76, 83, 90);
            this.textBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxPassword.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxPassword.ForeColor = System.Drawing.Color.LightGray;
            this.textBoxPassword.Location = new System.Drawing.Point(350, 9);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(120, 26);
            this.textBoxPassword.TabIndex = 48;
            this.textBoxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TextBoxPassword_KeyDown);
            this.textBoxPassword.Leave += new System.EventHandler(this.TextBoxPassword_Leave);
            // 
            // rbWrite
            // 
            this.rbWrite.AutoSize = true;
            this.rbWrite.Checked = true;
            this.rbWrite.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbWrite.ForeColor = System.Drawing.Color.DarkGray;
            this.rbWrite.Location = new System.Drawing.Point(500, 12);
            this.rbWrite.Margin = new System.Windows.Forms.Padding(2);
            this.rbWrite.Name = "rbWrite";
            this.rbWrite.Size = new System.Drawing.Size(57, 21);
            this.rbWrite.TabIndex = 47;
            this.rbWrite.TabStop = true;
            this.rbWrite.Text = Resource.Write;
            this.rbWrite.UseVisualStyleBackColor = true;
            this.rbWrite.CheckedChanged += new System.EventHandler(this.rbWrite_CheckedChanged);
            // 
            // rbRead
            // 
            this.rbRead.AutoSize = true;
            this.rbRead.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbRead.ForeColor = System.Drawing.Color.DarkGray;
            this.rbRead.Location = new System.Drawing.Point(592, 12);
            this.rbRead.Margin = new System.Windows.Forms.Padding(2);
            this.rbRead.Name = "rbRead";
            this.rbRead.Size = new System.Drawing.Size(56, 21);
            this.rbRead.TabIndex = 46;
            this.rbRead.Text = Resource.Read;
            this.rbRead.UseVisualStyleBackColor = true;
            // 
            // labelSeries
            // 
            this.labelSeries.AutoSize = true;
            this.labelSeries.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelSeries.ForeColor = System.Drawing.Color.DarkGray;
            this.labelSeries.Location = new System.Drawing.Point(3, 12);
            this.labelSeries.Name = "labelSeries";
            this.labelSeries.Size = new System.Drawing.Size(43, 17);
            this.labelSeries.TabIndex = 45;
            this.labelSeries.Text = "Series";
            // 
            // cbDevice
            // 
            this.cbDevice.BackColor = System.Drawing.Color.Black;
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbDevice.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbDevice.ForeColor = System.Drawing.Color.DarkGray;
            this.cbDevice.FormattingEnabled = true;
            this.cbDevice.Location = new System.Drawing.Point(55, 11);
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.Size = new System.Drawing.Size(200, 21);
            this.cbDevice.TabIndex = 44;
            this.cbDevice.SelectedIndexChanged += new System.EventHandler(this.cbDevice_SelectedIndexChanged);
            // 
            // FormPresetManger
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(63, 63, 63);
            this.ClientSize = new System.Drawing.Size(758, 596);
            this.Controls.Add(this.scOne);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormPresetManger";
            this.Text = "Preset Manager";
            this.SizeChanged += new System.EventHandler(this.Form_SizeChanged);
            this.scTwo.Panel1.ResumeLayout(false);
            this.scTwo.Panel1.PerformLayout();
            this.scTwo.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scTwo)).EndInit();
            this.scTwo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewDevice)).EndInit();
            this.scOne.Panel1.ResumeLayout(false);
            this.scOne.Panel1.PerformLayout();
            this.scOne.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scOne)).EndInit();
            this.scOne.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer scTwo;
        private System.Windows.Forms.Button btnApplyAll;
        private System.Windows.Forms.Button btnApplySelected;
        private System.Windows.Forms.Button btnStopSelected;
        private System.Windows.Forms.Button btnStopAll;
        private System.Windows.Forms.DataGridView dataGridViewDevice;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.SplitContainer scOne;
        private System.Windows.Forms.Label labelSeries;
        private System.Windows.Forms.ComboBox cbDevice;
        private System.Windows.Forms.RadioButton rbWrite;
        private System.Windows.Forms.RadioButton rbRead;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.Label labelDownload;
        private System.Windows.Forms.Button btnFolderOpen;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.DataGridViewCheckBoxColumn deviceColumnSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceColumnModel;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceColumnProgress;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceColumnActions;
        private System.Windows.Forms.DataGridViewTextBoxColumn deviceColumnState;
        private System.Windows.Forms.DataGridViewCheckBoxColumn presetColumnSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn presetColumnIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn presetColumnStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn presetColumnText;
        private System.Windows.Forms.DataGridViewButtonColumn presetColumnOp1;
        private System.Windows.Forms.DataGridViewButtonColumn presetColumnOp2;
        private System.Windows.Forms.DataGridViewButtonColumn presetColumnOp3;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDn;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
