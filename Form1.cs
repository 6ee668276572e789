/*
 * Provides a form that drives an external converter class, ClsRvConverter, over a job chosen as a
 * folder or file path: it lists steps and layers, reads a step's extents, exports vector or image
 * files, and renders one layer into native memory for preview. The step and layer lists cascade,
 * because selecting a step reloads the extents and re-renders, and selecting a layer re-renders.
 * Every render reads the extent and DPI text boxes, so they must hold numbers. Progress arrives
 * through a callback registered in the constructor and is marshalled to the UI thread; the
 * rendered image lives in FDummyBmp until Paint draws it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using TOnRunningProgress = TestRvConverter.OnRunningProgressHandler;
using System.IO;

namespace TestRvConverter
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Path taken from cbOdbTgz at the last steps-and-layers load.
        /// </summary>
        string fileName;
        /// <summary>
        /// Latest rendered bitmap; replaced by IntPtr2Bitmap and drawn by pictureBox1_Paint, null
        /// until the first successful render.
        /// </summary>
        Bitmap FDummyBmp;
        /// <summary>
        /// The delegate is kept in a field so it stays reachable for the form's whole lifetime
        /// rather than only during the constructor.
        /// </summary>
        TOnRunningProgress FCallBackRunPrg;

        public Form1()
        {
            InitializeComponent();
            FCallBackRunPrg = new TOnRunningProgress(this.RV_OnProgress);
            // Registered once, after InitializeComponent, because the callback writes to labels
            // and progress bars that must already exist.
            ClsRvConverter.CS_DLL_AssignCallBackFunc(FCallBackRunPrg);
        }
        ~Form1()
        {
            // Releases the last rendered bitmap when the form is finalized.
            if(FDummyBmp != null)
                FDummyBmp.Dispose();
        }
        /// <summary>
        /// BeginInvoke posts the action without waiting, so a call from a worker thread returns
        /// before the UI updates; on the UI thread the action runs at once.
        /// </summary>
        private void UpdateUI(Action action)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(action);
            else
                action();
        }
        /// <summary>
        /// Native progress callback. The ref bytes are copied to locals first because C# lambdas
        /// cannot capture ref parameters, and the texts are read before the callback returns
        /// because the library may free or reuse their memory after that.
        /// </summary>
        void RV_OnProgress(ref byte aMainPercent, ref byte aChildPercent, IntPtr sMainTask, IntPtr sSubTask)
        {
            int iMain = aMainPercent;
            int iSub = aChildPercent;
            string sMain = Marshal.PtrToStringUni(sMainTask);
            string sSub = Marshal.PtrToStringUni(sSubTask);

            UpdateUI(() => {
                try
                {
                    label1.Text = sMain;
                    label2.Text = sSub;
                    // ProgressBar throws when Value exceeds Maximum, so the byte is clamped: a
                    // report of 120 against the default Maximum of 100 shows 100. Bytes are never
                    // negative, so the default Minimum of 0 needs no clamp.
                    progressBar1.Value = Math.Min(iMain, progressBar1.Maximum);
                    progressBar2.Value = Math.Min(iSub, progressBar2.Maximum);
                }
                finally
                {
                }
            });
        }

        public void FormOnLogInfo(IntPtr sLogInfo)
        {
            // The text is read before the UI update is posted, for the same reason as in
            // RV_OnProgress.
            string st = Marshal.PtrToStringUni(sLogInfo);
            UpdateUI(() => {
                try
                {
                    slLogInfo1.Text = st;
                }
                finally
                {
                }
            });
        }

        private void btnGetStepsLyrs_Click(object sender, EventArgs e)
        {
            // An empty path box does nothing; a path that is neither an existing folder nor file
            // shows a message.
            if (cbOdbTgz.Text != "")
            {
                fileName = cbOdbTgz.Text;
                if ((Directory.Exists(fileName))||(File.Exists(fileName)))
                { }
                else
                {
                    MessageBox.Show("File not exist.");
                    return;
                }
                ClsRvConverter.OdbStepLayers sStepLyrs = ClsRvConverter.GetOdbStepLayers(fileName);
                listSteps.Items.Clear();
                // Layers are filled before a step is selected, because selecting a step fires
                // listSteps_SelectedIndexChanged, which reads the layer list.
                listSteps.Items.AddRange(sStepLyrs.Steps.ToArray());
                ckbxLyrs.Items.Clear();
                ckbxLyrs.Items.AddRange(sStepLyrs.Layers.ToArray());
                if(listSteps.Items.Count > 0)
                    listSteps.SelectedIndex = listSteps.Items.Count - 1;
                if (ckbxLyrs.Items.Count > 0)
                {
                    // Selecting the first layer fires ckbxLyrs_SelectedIndexChanged, which renders
                    // that layer with the extents just loaded.
                    ckbxLyrs.SelectedIndex = 0;
                    ckbxLyrs.SetItemChecked(ckbxLyrs.SelectedIndex, true);
                }

                // Clears the progress display left by the loads and renders above.
                label1.Text = "";
                label2.Text = "";
                progressBar1.Value = 0;
                progressBar2.Value = 0;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            StringBuilder sFilein = new StringBuilder();
            StringBuilder sFileout = new StringBuilder();

            string sPath = cbOdbTgz.Text;
            // Returns silently when the path exists neither as a file nor as a folder.
            if ((File.Exists(sPath)) || (Directory.Exists(sPath)))
            { }
            else
                return;
            
            string sStepSel = "";
            if (listSteps.SelectedIndex >= 0)
                sStepSel = listSteps.Items[listSteps.SelectedIndex].ToString();
            string sCkLyrs = "";
            string sDstfn = cbxOutputDirFn.Text;
            byte uBtPxl = 8;
            // SelectedIndex is -1 when the combo text was typed or set only through Text, as the
            // designer does with "8 bit", so that case falls to the default of 8 bits.
            switch (cbPxlFmt.SelectedIndex)
            {
                case 0: uBtPxl = 1; break;
                case 1: uBtPxl = 8; break;
                case 2: uBtPxl = 24; break;
                default: uBtPxl = 8; break;
            }
            // Each checked layer is followed by a comma, so checking top and bot gives "top,bot,";
            // none checked gives an empty string.
            for (int i=0; i < ckbxLyrs.Items.Count; i++)
            {
                if (ckbxLyrs.GetItemChecked(i))
                    sCkLyrs = sCkLyrs + ckbxLyrs.Items[i]?.ToString() + ",";
            }
            double dMinX = System.Convert.ToDouble(tbStpMinX.Text);
            double dMinY = System.Convert.ToDouble(tbStpMinY.Text);
            double dMaxX = System.Convert.ToDouble(tbStpMaxX.Text);
            double dMaxY = System.Convert.ToDouble(tbStpMaxY.Text);
            double dDpi= System.Convert.ToDouble(tbxImgDPI.Text);

            // For example, path C:\job, step pcb and layers "top,bot," give "C:\job@pcb@top,bot,".
            sFilein.AppendFormat("{0}@{1}@{2}", sPath, sStepSel, sCkLyrs);
            // For example, a destination of d:\out\*.bmp, 8 bits, DPI 100 and extents 0, 0, 10, 20
            // give "d:\out\*.bmp@b8@rdpi100@omm,0,0,10,20".
            sFileout.AppendFormat("{0}@b{1}@rdpi{2}@omm,{3},{4},{5},{6}", sDstfn, uBtPxl, dDpi, dMinX, dMinY, dMaxX, dMaxY);
            if (ClsRvConverter.VectorImportExport(sFilein.ToString(), sFileout.ToString(), false))
            {
                // Path.GetDirectoryName drops the file pattern, so d:\out\*.bmp opens d:\out.
                System.Diagnostics.Process.Start("explorer.exe", Path.GetDirectoryName(sDstfn));
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Loads steps and layers for the designer's default path at startup.
            btnGetStepsLyrs_Click(sender, e);
        }

        private void btnGetStepMinMax_Click(object sender, EventArgs e)
        {
            string sPath = cbOdbTgz.Text;
            // Needs a selected step; on a false result the four extent boxes keep their previous
            // values.
            if (listSteps.SelectedIndex < 0)
                return;
            string sStepSel = listSteps.Items[listSteps.SelectedIndex].ToString();
            if ((File.Exists(sPath)) || (Directory.Exists(sPath)))
            { }
            else
                return;

            double dstpMinX = 0;
            double dstpMinY = 0;
            double dstpMaxX = 0;
            double dstpMaxY = 0;
            if (ClsRvConverter.GetOdbStepMinMax(sPath, sStepSel, ref dstpMinX, ref dstpMinY, ref dstpMaxX, ref dstpMaxY))
            {
                tbStpMinX.Text = dstpMinX.ToString();
                tbStpMinY.Text = dstpMinY.ToString();
                tbStpMaxX.Text = dstpMaxX.ToString();
                tbStpMaxY.Text = dstpMaxY.ToString();
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Odb TGZ File (*.tgz)|*.tgz";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is added to the combo each time, so choosing the same file twice
                // lists it twice; steps and layers are then reloaded explicitly.
                if (File.Exists(openFileDialog1.FileName))
                {
                    cbOdbTgz.Text = openFileDialog1.FileName;
                    cbOdbTgz.Items.Add(openFileDialog1.FileName);
                    btnGetStepsLyrs_Click(sender, e);
                }
            }
        }

        private void btnGetOdb_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                if (Directory.Exists(folderBrowserDialog1.SelectedPath))
                {
                    cbOdbTgz.Text = folderBrowserDialog1.SelectedPath;
                    cbOdbTgz.Items.Add(folderBrowserDialog1.SelectedPath);
                    btnGetStepsLyrs_Click(sender, e);
                }
            }
        }

        private void cbOdbTgz_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads steps and layers, then extents, passing the buttons as senders as if they
            // were clicked.
            btnGetStepsLyrs_Click(btnGetStepsLys, e);
            btnGetStepMinMax_Click(btnGetStepMinMax, e);
        }

        private void btnGetCamFiles_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Cam File (*.gbx;*.dxf;*.rar;*.zip;*.nc)|*.*";
            // Unlike the TGZ and ODB pickers, this one only stores the path and does not reload
            // steps or layers.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(openFileDialog1.FileName))
                {
                    cbOdbTgz.Text = openFileDialog1.FileName;
                    cbOdbTgz.Items.Add(openFileDialog1.FileName);
                }
            }
        }

        private void btnOutput_Click(object sender, EventArgs e)
        {
            string sPath = cbOdbTgz.Text;
            if ((File.Exists(sPath)) || (Directory.Exists(sPath)))
            { }
            else
                return;

            if (listSteps.SelectedIndex < 0)
                return;
            string sStepSel = listSteps.Items[listSteps.SelectedIndex].ToString();
            string sCkLyrs = "";
            string sDstfn = cbxOutputDirFn.Text;
            byte uBtPxl = 8;
            int iImgW = 0, iImgH = 0;
            switch (cbPxlFmt.SelectedIndex)
            {
                case 0: uBtPxl = 1; break;
                case 1: uBtPxl = 8; break;
                case 2: uBtPxl = 24; break;
                default: uBtPxl = 8; break;
            }
            for (int i = 0; i < ckbxLyrs.Items.Count; i++)
            {
                if (ckbxLyrs.GetItemChecked(i))
                    sCkLyrs = sCkLyrs + ckbxLyrs.Items[i]?.ToString() + ",";
            }
            // Unlike Import/Export, this output refuses to run with no checked layer.
            if(sCkLyrs == "")
            {
                MessageBox.Show("Please select at least one layer.");
                return;
            }
            double dMinX = System.Convert.ToDouble(tbStpMinX.Text);
            double dMinY = System.Convert.ToDouble(tbStpMinY.Text);
            double dMaxX = System.Convert.ToDouble(tbStpMaxX.Text);
            double dMaxY = System.Convert.ToDouble(tbStpMaxY.Text);
            double dDpi = System.Convert.ToDouble(tbxImgDPI.Text);
            
            // The thread count comes from the combo text, so a non-integer entry throws
            // FormatException; width and height come back by ref and are shown only on success.
            if (ClsRvConverter.OutputImageFile(sPath, sStepSel, sCkLyrs, dMinX, dMinY, dMaxX, dMaxY, dDpi, sDstfn, ref iImgW, ref iImgH,
                uBtPxl, System.Convert.ToInt32(cbThreadCount.Text)))
            {
                tbxImgW.Text = iImgW.ToString();
                tbxImgH.Text = iImgH.ToString();
                System.Diagnostics.Process.Start("explorer.exe", Path.GetDirectoryName(sDstfn));
            }
        }

        private void listSteps_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Extents are fetched before rendering because the render reads them from the text
            // boxes.
            btnGetStepMinMax_Click(btnGetStepMinMax, e);
            btnRenderInMem_Click(btnRenderInMem, e);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            
            // The message is shown only when the call returns true.
            if (ClsRvConverter.CleanUnZipBuffer(ref sErrMsg))
            {
                MessageBox.Show(sErrMsg);
            }
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            for (int i = 0; i < ckbxLyrs.Items.Count; i++)
            {
                ckbxLyrs.SetItemChecked(i, true);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < ckbxLyrs.Items.Count; i++)
            {
                ckbxLyrs.SetItemChecked(i, false);
            }
        }

        private void btnRenderInMem_Click(object sender, EventArgs e)
        {
            // Display fields are reset first, so any early return or failed render leaves "null"
            // and 0 showing.
            tbxMemStart0.Text = "null";
            tbxImgStride.Text = " 0";
            tbxImgSize.Text = " 0";

            string sPath = cbOdbTgz.Text;
            if ((File.Exists(sPath)) || (Directory.Exists(sPath)))
            { }
            else
                return;
            if (listSteps.SelectedIndex < 0)
                return;
            // The render uses the highlighted layer, not the checked ones, and always 8 bits,
            // whatever cbPxlFmt shows.
            if (ckbxLyrs.SelectedIndex < 0)
                return;
            string sStepSel = listSteps.Items[listSteps.SelectedIndex].ToString();
            string sLyr = ckbxLyrs.Items[ckbxLyrs.SelectedIndex].ToString();
            byte uBitPxl = 8;
            int iImgW = 0, iImgH = 0;
            IntPtr pImageStart0 = IntPtr.Zero;
            int iImgDataSize = 0;
            int iStride = 0;
            double dMinX = System.Convert.ToDouble(tbStpMinX.Text);
            double dMinY = System.Convert.ToDouble(tbStpMinY.Text);
            double dMaxX = System.Convert.ToDouble(tbStpMaxX.Text);
            double dMaxY = System.Convert.ToDouble(tbStpMaxY.Text);
            double dOdbDpi = System.Convert.ToDouble(tbxImgDPI.Text);

            // This branch writes a 24-bit file for the chosen side and does not use the layer,
            // extents or preview.
            if (ckbxSaveSimRealityBmp.Checked)
            {
                string sDstBmpfn = tbRndBmpFn.Text;
                TVectSide sSide = TVectSide.vsComp;
                if (rbComp.Checked)
                    sSide = TVectSide.vsComp;
                else
                    sSide = TVectSide.vsSold;

                if (ClsRvConverter.OutputImageFile_SimulateRealityA(sPath, sStepSel, sSide, dOdbDpi, sDstBmpfn, ref iImgW, ref iImgH, 24  ))
                {
                    System.Diagnostics.Process.Start("explorer.exe", Path.GetDirectoryName(sDstBmpfn));
                }
            }
            else
            {
                if (ClsRvConverter.RenderImageInMemory(sPath, sStepSel, sLyr, dMinX, dMinY, dMaxX, dMaxY, dOdbDpi,
                ref pImageStart0, ref iImgDataSize, ref iStride, ref iImgW, ref iImgH, uBitPxl, ""))
                {
                    // The native buffer address is shown in hexadecimal.
                    tbxMemStart0.Text = pImageStart0.ToString("X");
                    // The total buffer size: for example, stride 1000 and height 500 give 500000.
                    int iImgSizeBytes = iStride * iImgH;
                    tbxImgStride.Text = iStride.ToString();
                    tbxImgSize.Text = iImgSizeBytes.ToString();
                    tbxImgW.Text = iImgW.ToString();
                    tbxImgH.Text = iImgH.ToString();
                    // FDummyBmp is passed by ref, so the previous bitmap is disposed and replaced
                    // inside IntPtr2Bitmap.
                    if (IntPtr2Bitmap(pImageStart0, iImgW, iImgH, iStride, uBitPxl, ref FDummyBmp))
                    {
                        // Invalidate schedules pictureBox1_Paint, which draws the new bitmap.
                        pictureBox1.Invalidate();
                        if (ckbxSave2Bmp.Checked)
                        {
                            string sDstBmpfn = tbRndBmpFn.Text;
                            FDummyBmp.Save(sDstBmpfn, System.Drawing.Imaging.ImageFormat.Bmp);
                            System.Diagnostics.Process.Start("explorer.exe", Path.GetDirectoryName(sDstBmpfn));
                        }
                    }
                }
            }
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if(FDummyBmp != null)
                Draw_Bitmap2Graphics(FDummyBmp, e.Graphics, pictureBox1.Width, pictureBox1.Height);
        }

        private void ckbxStrechDraw_CheckedChanged(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        private void pictureBox1_Resize(object sender, EventArgs e)
        {
            pictureBox1.Invalidate();
        }

        public bool IntPtr2Bitmap(IntPtr pImgStart0, int imgWidth, int imgHeight, Int32 imgStrideBytes, int imgBitPerPxl, ref Bitmap bmp)
        {
            System.Drawing.Imaging.PixelFormat pxlFmt;
            int icopySize;
            if (bmp != null)
                bmp.Dispose();
            // Any bit depth other than 1, 8 or 24 is treated as 8-bit indexed.
            pxlFmt = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
            switch (imgBitPerPxl)
            {
                case 1:
                    pxlFmt = System.Drawing.Imaging.PixelFormat.Format1bppIndexed;
                    break;
                case 8:
                    pxlFmt = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
                    break;
                case 24:
                    pxlFmt = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
                    break;
                default:
                    pxlFmt = System.Drawing.Imaging.PixelFormat.Format8bppIndexed;
                    break;
            }
            // The row size is rounded up to a multiple of imgBitPerPxl, and the pixel width
            // follows from it: stride 1000 at 8 bits gives width 1000, stride 3000 at 24 bits
            // gives 1000, and stride 1001 at 8 bits rounds to 1008 and gives width 1008.
            if(imgStrideBytes%imgBitPerPxl != 0)
                icopySize = ((imgStrideBytes/imgBitPerPxl) + 1)*imgBitPerPxl;
            else
                icopySize = imgStrideBytes;
            bmp = new Bitmap(icopySize / imgBitPerPxl * 8, imgHeight, pxlFmt);
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            System.Drawing.Imaging.BitmapData bmpData = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, bmp.PixelFormat);
            IntPtr ptrData = bmpData.Scan0;
            // Staging buffer for one row; it is at least imgStrideBytes long, since icopySize is
            // never smaller.
            byte[] buf = new byte[icopySize];
            IntPtr pSrc = pImgStart0;
            // Each row copies imgStrideBytes bytes. The source advances by the native stride and
            // the destination by the bitmap's own stride.
            for (int i=0; i<imgHeight; i++)
            {
                Marshal.Copy(pSrc, buf, 0, imgStrideBytes);
                Marshal.Copy(buf, 0, ptrData, imgStrideBytes);

                pSrc += imgStrideBytes;
                ptrData += bmpData.Stride;

            }

            // Unlocking commits the copied rows to the bitmap; the native buffer is only read,
            // never freed, here.
            bmp.UnlockBits(bmpData);
            return true;
        }

        public void Draw_Bitmap2Graphics(Bitmap bmp, Graphics g, int pbxWidth, int pbxHeight)
        {
            // A missing or zero-width bitmap or a null Graphics draws nothing.
            if (bmp == null || bmp.Width <= 0) return;
            if (g == null) return;

            SolidBrush solidBrush = new SolidBrush(Color.GreenYellow);
            // The box is first filled green-yellow so areas the image doesn't cover stay visible.
            Rectangle rect = new Rectangle(0, 0, pbxWidth - 1, pbxHeight - 1);
            g.FillRectangle(solidBrush, rect);
            solidBrush.Dispose();

            int presv_pxl = 5;
            // Stretch mode scales to the box width minus 5-pixel margins and keeps the aspect
            // ratio: a 368-pixel box gives width 358, and a 1000x500 bitmap then draws 179 pixels
            // high; otherwise the bitmap is drawn at full size at (5, 5).
            if (ckbxStrechDraw.Checked)
            {
                float iratio = (float)bmp.Height / (float)bmp.Width;
                int iW = pbxWidth - presv_pxl * 2;
                g.DrawImage(bmp, new Rectangle(presv_pxl, presv_pxl, iW, (int)Math.Round(iW * iratio)),
                                                    rect = new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
            }
            else
                g.DrawImage(bmp, new Point(presv_pxl, presv_pxl));
        }

        public void Draw_Bitmap2PictureBox(Bitmap bmp, ref PictureBox pbx)
        {
            if (bmp == null || bmp.Width <= 0) return;
            if (pbx == null) return;
            Graphics cont_;
            // Draws at once through a temporary Graphics; the next Paint redraws over it.
            cont_ = pbx.CreateGraphics();
            Draw_Bitmap2Graphics(bmp, cont_, pbx.Width, pbx.Height);
            cont_.Dispose();
        }

        private void ckbxLyrs_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnRenderInMem_Click(btnRenderInMem, e);
        }

        private void ckbxReverseRender_Click(object sender, EventArgs e)
        {
            // CheckBox toggles Checked before raising Click, so the new state is passed, then the
            // current layer is rendered again.
            ClsRvConverter.Image_Reverse(ckbxReverseRender.Checked);
            btnRenderInMem_Click(btnRenderInMem, e);
        }
    }
}
