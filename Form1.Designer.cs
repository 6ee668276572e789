namespace TestRvConverter
{
    partial class Form1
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

        private void InitializeComponent()
        {
            this.btnGetStepsLys = new System.Windows.Forms.Button();
            this.btnImportExport = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.listSteps = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.btnGetStepMinMax = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.tbxImgDPI = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbxImgW = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbxImgH = new System.Windows.Forms.TextBox();
            this.cbOdbTgz = new System.Windows.Forms.ComboBox();
            this.button5 = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.tbStpMinY = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbStpMinX = new System.Windows.Forms.TextBox();
            this.tbStpMaxX = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbStpMaxY = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.cbPxlFmt = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.cbxOutputDirFn = new System.Windows.Forms.ComboBox();
            this.btnGetCamFiles = new System.Windows.Forms.Button();
            this.btnOutput = new System.Windows.Forms.Button();
            this.ckbxLyrs = new System.Windows.Forms.CheckedListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.cbThreadCount = new System.Windows.Forms.ComboBox();
            this.btnRenderInMem = new System.Windows.Forms.Button();
            this.tbxMemStart0 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.tbxImgStride = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.tbxImgSize = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ckbxSave2Bmp = new System.Windows.Forms.CheckBox();
            this.tbRndBmpFn = new System.Windows.Forms.TextBox();
            this.ckbxStrechDraw = new System.Windows.Forms.CheckBox();
            this.ckbxSaveSimRealityBmp = new System.Windows.Forms.CheckBox();
            this.rbComp = new System.Windows.Forms.RadioButton();
            this.rbSold = new System.Windows.Forms.RadioButton();
            this.ckbxReverseRender = new System.Windows.Forms.CheckBox();
            this.slLogInfo1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnGetStepsLys
            // 
            this.btnGetStepsLys.Location = new System.Drawing.Point(21, 62);
            this.btnGetStepsLys.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnGetStepsLys.Name = "btnGetStepsLys";
            this.btnGetStepsLys.Size = new System.Drawing.Size(99, 22);
            this.btnGetStepsLys.TabIndex = 0;
            this.btnGetStepsLys.Text = "Get Steps/Lyrs";
            this.btnGetStepsLys.UseVisualStyleBackColor = true;
            this.btnGetStepsLys.Click += new System.EventHandler(this.btnGetStepsLyrs_Click);
            // 
            // btnImportExport
            // 
            this.btnImportExport.Location = new System.Drawing.Point(566, 32);
            this.btnImportExport.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnImportExport.Name = "btnImportExport";
            this.btnImportExport.Size = new System.Drawing.Size(86, 22);
            this.btnImportExport.TabIndex = 1;
            this.btnImportExport.Text = "Import/Export";
            this.btnImportExport.UseVisualStyleBackColor = true;
            this.btnImportExport.Click += new System.EventHandler(this.button2_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 493);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 550);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(228, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "label2                                                                 ";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(9, 518);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(997, 22);
            this.progressBar1.TabIndex = 4;
            // 
            // listSteps
            // 
            this.listSteps.FormattingEnabled = true;
            this.listSteps.ItemHeight = 12;
            this.listSteps.Items.AddRange(new object[] {
            "pcb",
            "array",
            "panel"});
            this.listSteps.Location = new System.Drawing.Point(22, 110);
            this.listSteps.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.listSteps.Name = "listSteps";
            this.listSteps.Size = new System.Drawing.Size(114, 148);
            this.listSteps.TabIndex = 2;
            this.listSteps.SelectedIndexChanged += new System.EventHandler(this.listSteps_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(26, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "Steps";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(141, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "Layers";
            // 
            // progressBar2
            // 
            this.progressBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar2.Location = new System.Drawing.Point(7, 574);
            this.progressBar2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(997, 22);
            this.progressBar2.TabIndex = 9;
            // 
            // btnGetStepMinMax
            // 
            this.btnGetStepMinMax.Location = new System.Drawing.Point(140, 62);
            this.btnGetStepMinMax.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnGetStepMinMax.Name = "btnGetStepMinMax";
            this.btnGetStepMinMax.Size = new System.Drawing.Size(99, 22);
            this.btnGetStepMinMax.TabIndex = 10;
            this.btnGetStepMinMax.Text = "Get Step MinMax";
            this.btnGetStepMinMax.UseVisualStyleBackColor = true;
            this.btnGetStepMinMax.Click += new System.EventHandler(this.btnGetStepMinMax_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(21, 5);
            this.button4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 22);
            this.button4.TabIndex = 12;
            this.button4.Text = "Get TGZ";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // tbxImgDPI
            // 
            this.tbxImgDPI.Location = new System.Drawing.Point(512, 142);
            this.tbxImgDPI.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbxImgDPI.Name = "tbxImgDPI";
            this.tbxImgDPI.Size = new System.Drawing.Size(67, 22);
            this.tbxImgDPI.TabIndex = 14;
            this.tbxImgDPI.Text = "100";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(449, 144);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 12);
            this.label5.TabIndex = 15;
            this.label5.Text = "Output DPI";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(360, 246);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 12);
            this.label6.TabIndex = 17;
            this.label6.Text = "Image PxlW";
            // 
            // tbxImgW
            // 
            this.tbxImgW.Location = new System.Drawing.Point(428, 243);
            this.tbxImgW.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbxImgW.Name = "tbxImgW";
            this.tbxImgW.Size = new System.Drawing.Size(57, 22);
            this.tbxImgW.TabIndex = 16;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(507, 246);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 12);
            this.label7.TabIndex = 19;
            this.label7.Text = "Image PxlH";
            // 
            // tbxImgH
            // 
            this.tbxImgH.Location = new System.Drawing.Point(572, 240);
            this.tbxImgH.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbxImgH.Name = "tbxImgH";
            this.tbxImgH.Size = new System.Drawing.Size(57, 22);
            this.tbxImgH.TabIndex = 18;
            // 
            // cbOdbTgz
            // 
            this.cbOdbTgz.FormattingEnabled = true;
            this.cbOdbTgz.Items.AddRange(new object[] {
            "D:\\檔案料號\\RV測試料號\\ODB\\666ga-822a",
            "D:\\檔案料號\\RV測試料號\\A-4453H.gbx",
            "D:\\檔案料號\\RV測試料號\\A-4453H.dxf",
            "D:\\檔案料號\\RV測試料號\\3239DV18.TGZ",
            "D:\\檔案料號\\RV測試料號\\A-4453H.dwg"});
            this.cbOdbTgz.Location = new System.Drawing.Point(21, 32);
            this.cbOdbTgz.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbOdbTgz.Name = "cbOdbTgz";
            this.cbOdbTgz.Size = new System.Drawing.Size(427, 20);
            this.cbOdbTgz.TabIndex = 20;
            this.cbOdbTgz.Text = "D:\\檔案料號\\RV測試料號\\ODB\\666ga-822a\\";
            this.cbOdbTgz.SelectedIndexChanged += new System.EventHandler(this.cbOdbTgz_SelectedIndexChanged);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(102, 5);
            this.button5.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 22);
            this.button5.TabIndex = 21;
            this.button5.Text = "Get ODB";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.btnGetOdb_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(368, 96);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(55, 12);
            this.label8.TabIndex = 24;
            this.label8.Text = "Step MinY";
            // 
            // tbStpMinY
            // 
            this.tbStpMinY.Location = new System.Drawing.Point(362, 110);
            this.tbStpMinY.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbStpMinY.Name = "tbStpMinY";
            this.tbStpMinY.Size = new System.Drawing.Size(81, 22);
            this.tbStpMinY.TabIndex = 23;
            this.tbStpMinY.Text = "0.0";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(272, 96);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(55, 12);
            this.label9.TabIndex = 22;
            this.label9.Text = "Step MinX";
            // 
            // tbStpMinX
            // 
            this.tbStpMinX.Location = new System.Drawing.Point(265, 110);
            this.tbStpMinX.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbStpMinX.Name = "tbStpMinX";
            this.tbStpMinX.Size = new System.Drawing.Size(85, 22);
            this.tbStpMinX.TabIndex = 25;
            this.tbStpMinX.Text = "0.0";
            // 
            // tbStpMaxX
            // 
            this.tbStpMaxX.Location = new System.Drawing.Point(452, 110);
            this.tbStpMaxX.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbStpMaxX.Name = "tbStpMaxX";
            this.tbStpMaxX.Size = new System.Drawing.Size(85, 22);
            this.tbStpMaxX.TabIndex = 29;
            this.tbStpMaxX.Text = "0.0";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(555, 96);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(57, 12);
            this.label10.TabIndex = 28;
            this.label10.Text = "Step MaxY";
            // 
            // tbStpMaxY
            // 
            this.tbStpMaxY.Location = new System.Drawing.Point(548, 110);
            this.tbStpMaxY.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbStpMaxY.Name = "tbStpMaxY";
            this.tbStpMaxY.Size = new System.Drawing.Size(81, 22);
            this.tbStpMaxY.TabIndex = 27;
            this.tbStpMaxY.Text = "0.0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(459, 96);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(57, 12);
            this.label11.TabIndex = 26;
            this.label11.Text = "Step MaxX";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(633, 112);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(25, 12);
            this.lblUnit.TabIndex = 30;
            this.lblUnit.Text = "MM";
            // 
            // cbPxlFmt
            // 
            this.cbPxlFmt.FormattingEnabled = true;
            this.cbPxlFmt.Items.AddRange(new object[] {
            "1 bit",
            "8 bit",
            "24 bit"});
            this.cbPxlFmt.Location = new System.Drawing.Point(349, 142);
            this.cbPxlFmt.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbPxlFmt.Name = "cbPxlFmt";
            this.cbPxlFmt.Size = new System.Drawing.Size(68, 20);
            this.cbPxlFmt.TabIndex = 31;
            this.cbPxlFmt.Text = "8 bit";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(268, 142);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(54, 12);
            this.label12.TabIndex = 32;
            this.label12.Text = "Output Bit";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(263, 174);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(75, 12);
            this.label13.TabIndex = 33;
            this.label13.Text = "Output Path/Fn";
            // 
            // cbxOutputDirFn
            // 
            this.cbxOutputDirFn.FormattingEnabled = true;
            this.cbxOutputDirFn.Items.AddRange(new object[] {
            "d:\\temp\\RvOutput\\Images\\*.bmp",
            "d:\\temp\\RvOutput\\Gerbers\\*.gbx",
            "d:\\temp\\RvOutput\\DXFs\\*.dxf",
            "d:\\temp\\RvOutput\\ExcellonNCs\\*.enc",
            "d:\\temp\\RvOutput\\DPFs\\*.dpf"});
            this.cbxOutputDirFn.Location = new System.Drawing.Point(342, 171);
            this.cbxOutputDirFn.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbxOutputDirFn.Name = "cbxOutputDirFn";
            this.cbxOutputDirFn.Size = new System.Drawing.Size(315, 20);
            this.cbxOutputDirFn.TabIndex = 34;
            this.cbxOutputDirFn.Text = "d:\\temp\\RvOutput\\Images\\*.bmp";
            // 
            // btnGetCamFiles
            // 
            this.btnGetCamFiles.Location = new System.Drawing.Point(484, 32);
            this.btnGetCamFiles.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnGetCamFiles.Name = "btnGetCamFiles";
            this.btnGetCamFiles.Size = new System.Drawing.Size(75, 22);
            this.btnGetCamFiles.TabIndex = 35;
            this.btnGetCamFiles.Text = "Get CamFiles";
            this.btnGetCamFiles.UseVisualStyleBackColor = true;
            this.btnGetCamFiles.Click += new System.EventHandler(this.btnGetCamFiles_Click);
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(265, 240);
            this.btnOutput.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(83, 22);
            this.btnOutput.TabIndex = 36;
            this.btnOutput.Text = "Output Files";
            this.btnOutput.UseVisualStyleBackColor = true;
            this.btnOutput.Click += new System.EventHandler(this.btnOutput_Click);
            // 
            // ckbxLyrs
            // 
            this.ckbxLyrs.FormattingEnabled = true;
            this.ckbxLyrs.Location = new System.Drawing.Point(140, 112);
            this.ckbxLyrs.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.ckbxLyrs.Name = "ckbxLyrs";
            this.ckbxLyrs.Size = new System.Drawing.Size(112, 140);
            this.ckbxLyrs.TabIndex = 37;
            this.ckbxLyrs.SelectedIndexChanged += new System.EventHandler(this.ckbxLyrs_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(546, 342);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(108, 22);
            this.button1.TabIndex = 38;
            this.button1.Text = "CleanUnZipBuffer";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(184, 90);
            this.button2.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(19, 18);
            this.button2.TabIndex = 39;
            this.button2.Tag = "1";
            this.button2.Text = "V";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click_1);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(219, 90);
            this.button3.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(20, 18);
            this.button3.TabIndex = 40;
            this.button3.Tag = "0";
            this.button3.Text = "X";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(270, 210);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(70, 12);
            this.label14.TabIndex = 42;
            this.label14.Text = "Thread Count";
            // 
            // cbThreadCount
            // 
            this.cbThreadCount.FormattingEnabled = true;
            this.cbThreadCount.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "4",
            "8"});
            this.cbThreadCount.Location = new System.Drawing.Point(351, 210);
            this.cbThreadCount.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.cbThreadCount.Name = "cbThreadCount";
            this.cbThreadCount.Size = new System.Drawing.Size(40, 20);
            this.cbThreadCount.TabIndex = 41;
            this.cbThreadCount.Text = "1";
            // 
            // btnRenderInMem
            // 
            this.btnRenderInMem.Location = new System.Drawing.Point(256, 310);
            this.btnRenderInMem.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnRenderInMem.Name = "btnRenderInMem";
            this.btnRenderInMem.Size = new System.Drawing.Size(104, 22);
            this.btnRenderInMem.TabIndex = 43;
            this.btnRenderInMem.Text = "Render Image";
            this.btnRenderInMem.UseVisualStyleBackColor = true;
            this.btnRenderInMem.Click += new System.EventHandler(this.btnRenderInMem_Click);
            // 
            // tbxMemStart0
            // 
            this.tbxMemStart0.Location = new System.Drawing.Point(372, 314);
            this.tbxMemStart0.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbxMemStart0.Name = "tbxMemStart0";
            this.tbxMemStart0.Size = new System.Drawing.Size(87, 22);
            this.tbxMemStart0.TabIndex = 44;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(377, 300);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(67, 12);
            this.label15.TabIndex = 45;
            this.label15.Text = "pImageStart0";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(472, 300);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(32, 12);
            this.label16.TabIndex = 47;
            this.label16.Text = "Stride";
            // 
            // tbxImgStride
            // 
            this.tbxImgStride.Location = new System.Drawing.Point(466, 314);
            this.tbxImgStride.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbxImgStride.Name = "tbxImgStride";
            this.tbxImgStride.Size = new System.Drawing.Size(87, 22);
            this.tbxImgStride.TabIndex = 46;
            this.tbxImgStride.Text = "0";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(562, 300);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(64, 12);
            this.label17.TabIndex = 49;
            this.label17.Text = "Totoal Bytes";
            // 
            // tbxImgSize
            // 
            this.tbxImgSize.Location = new System.Drawing.Point(556, 314);
            this.tbxImgSize.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbxImgSize.Name = "tbxImgSize";
            this.tbxImgSize.Size = new System.Drawing.Size(87, 22);
            this.tbxImgSize.TabIndex = 48;
            this.tbxImgSize.Text = "0";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.pictureBox1.Location = new System.Drawing.Point(675, 42);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(368, 446);
            this.pictureBox1.TabIndex = 50;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.Resize += new System.EventHandler(this.pictureBox1_Resize);
            // 
            // ckbxSave2Bmp
            // 
            this.ckbxSave2Bmp.AutoSize = true;
            this.ckbxSave2Bmp.Location = new System.Drawing.Point(255, 346);
            this.ckbxSave2Bmp.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.ckbxSave2Bmp.Name = "ckbxSave2Bmp";
            this.ckbxSave2Bmp.Size = new System.Drawing.Size(69, 16);
            this.ckbxSave2Bmp.TabIndex = 51;
            this.ckbxSave2Bmp.Text = "SaveBmp";
            this.ckbxSave2Bmp.UseVisualStyleBackColor = true;
            // 
            // tbRndBmpFn
            // 
            this.tbRndBmpFn.Location = new System.Drawing.Point(332, 345);
            this.tbRndBmpFn.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tbRndBmpFn.Name = "tbRndBmpFn";
            this.tbRndBmpFn.Size = new System.Drawing.Size(174, 22);
            this.tbRndBmpFn.TabIndex = 52;
            this.tbRndBmpFn.Text = "d:\\\\temp\\\\render.bmp";
            // 
            // ckbxStrechDraw
            // 
            this.ckbxStrechDraw.AutoSize = true;
            this.ckbxStrechDraw.Checked = true;
            this.ckbxStrechDraw.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbxStrechDraw.Location = new System.Drawing.Point(700, 13);
            this.ckbxStrechDraw.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.ckbxStrechDraw.Name = "ckbxStrechDraw";
            this.ckbxStrechDraw.Size = new System.Drawing.Size(78, 16);
            this.ckbxStrechDraw.TabIndex = 53;
            this.ckbxStrechDraw.Text = "StrechDraw";
            this.ckbxStrechDraw.UseVisualStyleBackColor = true;
            this.ckbxStrechDraw.CheckedChanged += new System.EventHandler(this.ckbxStrechDraw_CheckedChanged);
            // 
            // ckbxSaveSimRealityBmp
            // 
            this.ckbxSaveSimRealityBmp.AutoSize = true;
            this.ckbxSaveSimRealityBmp.Location = new System.Drawing.Point(255, 281);
            this.ckbxSaveSimRealityBmp.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.ckbxSaveSimRealityBmp.Name = "ckbxSaveSimRealityBmp";
            this.ckbxSaveSimRealityBmp.Size = new System.Drawing.Size(120, 16);
            this.ckbxSaveSimRealityBmp.TabIndex = 54;
            this.ckbxSaveSimRealityBmp.Text = "SaveSimRealityBmp";
            this.ckbxSaveSimRealityBmp.UseVisualStyleBackColor = true;
            // 
            // rbComp
            // 
            this.rbComp.AutoSize = true;
            this.rbComp.Checked = true;
            this.rbComp.Location = new System.Drawing.Point(376, 280);
            this.rbComp.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rbComp.Name = "rbComp";
            this.rbComp.Size = new System.Drawing.Size(49, 16);
            this.rbComp.TabIndex = 56;
            this.rbComp.TabStop = true;
            this.rbComp.Text = "comp";
            this.rbComp.UseVisualStyleBackColor = true;
            // 
            // rbSold
            // 
            this.rbSold.AutoSize = true;
            this.rbSold.Location = new System.Drawing.Point(425, 280);
            this.rbSold.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.rbSold.Name = "rbSold";
            this.rbSold.Size = new System.Drawing.Size(42, 16);
            this.rbSold.TabIndex = 57;
            this.rbSold.Text = "sold";
            this.rbSold.UseVisualStyleBackColor = true;
            // 
            // ckbxReverseRender
            // 
            this.ckbxReverseRender.AutoSize = true;
            this.ckbxReverseRender.Location = new System.Drawing.Point(484, 280);
            this.ckbxReverseRender.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.ckbxReverseRender.Name = "ckbxReverseRender";
            this.ckbxReverseRender.Size = new System.Drawing.Size(95, 16);
            this.ckbxReverseRender.TabIndex = 58;
            this.ckbxReverseRender.Text = "ReverseRender";
            this.ckbxReverseRender.UseVisualStyleBackColor = true;
            this.ckbxReverseRender.Click += new System.EventHandler(this.ckbxReverseRender_Click);
            // 
            // slLogInfo1
            // 
            this.slLogInfo1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.slLogInfo1.AutoSize = true;
            this.slLogInfo1.Location = new System.Drawing.Point(7, 456);
            this.slLogInfo1.Name = "slLogInfo1";
            this.slLogInfo1.Size = new System.Drawing.Size(39, 12);
            this.slLogInfo1.TabIndex = 59;
            this.slLogInfo1.Text = "label18";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1052, 606);
            this.Controls.Add(this.slLogInfo1);
            this.Controls.Add(this.ckbxReverseRender);
            this.Controls.Add(this.rbSold);
            this.Controls.Add(this.rbComp);
            this.Controls.Add(this.ckbxSaveSimRealityBmp);
            this.Controls.Add(this.ckbxStrechDraw);
            this.Controls.Add(this.tbRndBmpFn);
            this.Controls.Add(this.ckbxSave2Bmp);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.tbxImgSize);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.tbxImgStride);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.tbxMemStart0);
            this.Controls.Add(this.btnRenderInMem);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.cbThreadCount);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.ckbxLyrs);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.btnGetCamFiles);
            this.Controls.Add(this.cbxOutputDirFn);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.cbPxlFmt);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.tbStpMaxX);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbStpMaxY);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.tbStpMinX);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tbStpMinY);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.cbOdbTgz);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbxImgH);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbxImgW);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbxImgDPI);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.btnGetStepMinMax);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.listSteps);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnImportExport);
            this.Controls.Add(this.btnGetStepsLys);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "Form1";
            this.Text = "TestRvConverterDLL";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnGetStepsLys;
        private System.Windows.Forms.Button btnImportExport;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ListBox listSteps;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Button btnGetStepMinMax;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TextBox tbxImgDPI;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbxImgW;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbxImgH;
        private System.Windows.Forms.ComboBox cbOdbTgz;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbStpMinY;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbStpMinX;
        private System.Windows.Forms.TextBox tbStpMaxX;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbStpMaxY;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblUnit;
        private System.Windows.Forms.ComboBox cbPxlFmt;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbxOutputDirFn;
        private System.Windows.Forms.Button btnGetCamFiles;
        private System.Windows.Forms.Button btnOutput;
        private System.Windows.Forms.CheckedListBox ckbxLyrs;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbThreadCount;
        private System.Windows.Forms.Button btnRenderInMem;
        private System.Windows.Forms.TextBox tbxMemStart0;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbxImgStride;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbxImgSize;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox ckbxSave2Bmp;
        private System.Windows.Forms.TextBox tbRndBmpFn;
        private System.Windows.Forms.CheckBox ckbxStrechDraw;
        private System.Windows.Forms.CheckBox ckbxSaveSimRealityBmp;
        private System.Windows.Forms.RadioButton rbComp;
        private System.Windows.Forms.RadioButton rbSold;
        private System.Windows.Forms.CheckBox ckbxReverseRender;
        private System.Windows.Forms.Label slLogInfo1;
    }
}
