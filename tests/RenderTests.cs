/*
 * Renders a test job's layers at known scales and checks the results pixel by pixel, through both
 * the converter window and the static ClsRvConverter calls. The Pixels helper reads ARGB colours
 * from saved bitmap files and raw bytes from the library's unmanaged image buffer. The window
 * tests set controls by name and then invoke handlers by name, comparing the message texts each
 * action returns. The library tests pass ref variables that the call fills with width, height and
 * stride, then read the buffer or the written file. At 254 DPI one millimetre is ten pixels, which
 * is where most expected coordinates come from.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace TestRvConverter.Tests
{
    static class Pixels
    {
        /// <summary>
        /// These are ARGB values in the form Color.ToArgb returns. The unchecked casts are needed
        /// because the hex literals exceed int.MaxValue, and White is -1 because 0xFFFFFFFF wraps
        /// to -1. The Copper channels B8, 73 and 33 match the bytes checked in the 24-bit buffer
        /// test, where they appear in B, G, R order.
        /// </summary>
        public const int Copper = unchecked((int)0xFFB87333), Green = unchecked((int)0xFF008000), White = -1, Black = unchecked((int)0xFF000000);

        /// <summary>
        /// Reports the file's pixel format and size along with the colour. The bitmap is disposed
        /// before returning, so the file is not left open.
        /// </summary>
        public static int At(string bmpFile, int x, int y, out PixelFormat format, out Size size)
        {
            using (var bmp = new Bitmap(bmpFile))
            {
                format = bmp.PixelFormat;
                size = bmp.Size;
                return bmp.GetPixel(x, y).ToArgb();
            }
        }

        public static byte Byte(IntPtr start, int stride, int x, int y)
        {
            // The offset is y * stride + x in bytes, so x is a byte index. It equals the pixel
            // index only for 8-bit images; callers scale it by 3 for 24-bit images or pick the
            // byte that holds the pixel for 1-bit images.
            return Marshal.ReadByte(start, y * stride + x);
        }
    }

    /// <summary>The pcb step is 10 x 20 mm; at 254 DPI that is 100 x 200 pixels. Its top layer has a
    /// line at y = 1 mm (row 190) from x = 1 to 9 mm and a pad at (5, 10) mm (pixel 50, 100).</summary>
    public class RenderWindowTests
    {
        [Fact]
        public void Render_Image_shows_the_highlighted_layer_and_its_figures()
        {
            using (var window = new Window())
            {
                window.Open(Data.Job, "254");
                Assert.Empty(Dialogs.Answer(() => window.Get<CheckedListBox>("ckbxLyrs").SelectedItem = "top"));
                // Width 10 mm × 10 = 100 and height 20 mm × 10 = 200. A stride of 100 means one
                // byte per pixel, and the size is 100 × 200 = 20000 bytes.
                Assert.Equal(new[] { "100", "200", "100", "20000" },
                    new[] { "tbxImgW", "tbxImgH", "tbxImgStride", "tbxImgSize" }.Select(b => window.Get<TextBox>(b).Text));
                // The window shows the buffer address as hexadecimal text, which is parsed into a
                // pointer so the rendered bytes can be read directly.
                var start = new IntPtr(Convert.ToInt64(window.Get<TextBox>("tbxMemStart0").Text, 16));
                // The pad centre is lit (255), while (20, 20) lies on empty board and stays 0.
                Assert.Equal(255, Pixels.Byte(start, 100, 50, 100));
                Assert.Equal(0, Pixels.Byte(start, 100, 20, 20));
                Assert.Equal(200, window.Get<Bitmap>("FDummyBmp").Height);

                // Halving the DPI to 127 gives 5 pixels per millimetre, so the 10 mm width becomes
                // 50.
                window.Get<TextBox>("tbxImgDPI").Text = "127";
                Assert.Empty(window.Click("btnRenderInMem_Click"));
                Assert.Equal("50", window.Get<TextBox>("tbxImgW").Text);
            }
        }

        [Fact]
        public void SaveBmp_also_saves_the_preview()
        {
            var file = Path.Combine(Data.NewFolder(), "render.bmp");
            using (var window = new Window())
            {
                window.Open(Data.Job, "254");
                window.Get<CheckBox>("ckbxSave2Bmp").Checked = true;
                window.Get<TextBox>("tbRndBmpFn").Text = file;
                // The render writes to the path in tbRndBmpFn because ckbxSave2Bmp is checked; the
                // saved height of 200 shows the full image was written.
                Assert.Empty(window.Click("btnRenderInMem_Click"));
                using (var saved = new Bitmap(file))
                    Assert.Equal(200, saved.Height);
            }
        }

        [Fact]
        public void SaveSimRealityBmp_writes_a_side_in_24_bits_and_sold_is_mirrored()
        {
            var folder = Data.NewFolder();
            using (var window = new Window())
            {
                window.Open(Data.Job, "254");
                window.Get<CheckBox>("ckbxSaveSimRealityBmp").Checked = true;
                window.Get<TextBox>("tbRndBmpFn").Text = Path.Combine(folder, "comp.bmp");
                // Two renders in the same window: the first writes the component side, then rbSold
                // switches to the solder side and the file name is changed so the first file is
                // not overwritten.
                Assert.Empty(window.Click("btnRenderInMem_Click"));
                window.Get<RadioButton>("rbSold").Checked = true;
                window.Get<TextBox>("tbRndBmpFn").Text = Path.Combine(folder, "sold.bmp");
                Assert.Empty(window.Click("btnRenderInMem_Click"));
            }
            string comp = Path.Combine(folder, "comp.bmp"), sold = Path.Combine(folder, "sold.bmp");
            Assert.Equal(Pixels.Copper, Pixels.At(comp, 50, 100, out var format, out var size));
            Assert.Equal(PixelFormat.Format24bppRgb, format);
            Assert.Equal(new Size(100, 200), size);
            // The top pad is not drawn on the solder side, so its position shows bare board.
            Assert.Equal(Pixels.Green, Pixels.At(sold, 50, 100, out format, out size));
            // The bot pad at (2, 18) mm is drawn at x = 79 on the mirrored solder side.
            Assert.Equal(Pixels.Copper, Pixels.At(sold, 79, 20, out format, out size));
            // Unmirrored, the bot pad would land at pixel 20; green there shows the image really
            // is flipped.
            Assert.Equal(Pixels.Green, Pixels.At(sold, 20, 20, out format, out size));
        }

        [Fact]
        public void ReverseRender_swaps_black_and_white_in_the_next_render()
        {
            using (var window = new Window())
            {
                window.Open(Data.Job, "254");
                window.Get<CheckBox>("ckbxReverseRender").Checked = true;
                try
                {
                    // The reverse setting only takes effect once its click handler runs, so
                    // setting Checked alone is not enough.
                    Assert.Empty(window.Click("ckbxReverseRender_Click"));
                    var start = new IntPtr(Convert.ToInt64(window.Get<TextBox>("tbxMemStart0").Text, 16));
                    // Reversed, the empty area at (20, 20) now reads 255 instead of 0, and the lit
                    // area at (80, 20) reads 0.
                    Assert.Equal(255, Pixels.Byte(start, 100, 20, 20));
                    Assert.Equal(0, Pixels.Byte(start, 100, 80, 20));
                }
                finally
                {
                    // The reverse flag is set on ClsRvConverter, not on the window, so it outlives
                    // the window. Resetting it in finally keeps later tests from rendering
                    // inverted even when an assertion fails.
                    ClsRvConverter.Image_Reverse(false);
                }
            }
        }

        [Fact]
        public void StrechDraw_switches_the_preview_between_stretched_and_actual_size()
        {
            using (var window = new Window())
            {
                window.Open(Data.Job, "254");
                var box = window.Get<PictureBox>("pictureBox1");
                // A fixed box size makes pixel (200, 50) land at a known place in both modes.
                box.Size = new Size(368, 446);
                Func<int> paintedAt200x50 = () =>
                {
                    using (var shot = new Bitmap(box.Width, box.Height))
                    {
                        box.DrawToBitmap(shot, new Rectangle(Point.Empty, box.Size));
                        return shot.GetPixel(200, 50).ToArgb();
                    }
                };
                // Stretch drawing is on by default, so the 100-pixel-wide image is scaled across
                // the whole box and (200, 50) falls on black image background.
                Assert.Equal(Pixels.Black, paintedAt200x50());
                window.Get<CheckBox>("ckbxStrechDraw").Checked = false;
                // At actual size the image covers only x < 100, so x = 200 shows the box's own
                // GreenYellow colour.
                Assert.Equal(Color.GreenYellow.ToArgb(), paintedAt200x50());
            }
        }

        [Fact]
        public void Output_Files_writes_an_image_a_checked_layer_and_shows_progress()
        {
            var folder = Data.NewFolder();
            using (var window = new Window())
            {
                window.Open(Data.Job, "254");
                var layers = window.Get<CheckedListBox>("ckbxLyrs");
                // Unchecking item 0 and checking items 1 and 2 selects the two layers whose files
                // are expected, bot.bmp and top.bmp.
                layers.SetItemChecked(0, false);
                layers.SetItemChecked(1, true);
                layers.SetItemChecked(2, true);
                // Index 0 of the pixel format list yields 1-bit indexed files, as the format
                // assertion below confirms.
                window.Get<ComboBox>("cbPxlFmt").SelectedIndex = 0;
                // The * in the pattern is replaced by each layer's name.
                window.Get<ComboBox>("cbxOutputDirFn").Text = Path.Combine(folder, "*.bmp");
                // The width box is cleared to show that the output refills it with the computed
                // width of 100.
                window.Get<TextBox>("tbxImgW").Text = "";
                Assert.Empty(window.Click("btnOutput_Click"));

                Assert.Equal(new[] { "bot.bmp", "top.bmp" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(Pixels.White, Pixels.At(Path.Combine(folder, "top.bmp"), 50, 100, out var format, out var size));
                Assert.Equal(PixelFormat.Format1bppIndexed, format);
                Assert.Equal("100", window.Get<TextBox>("tbxImgW").Text);
                Assert.Equal("Output image", window.Get<Label>("label1").Text);
                Assert.Equal(Path.Combine(folder, "bot.bmp"), window.Get<Label>("label2").Text);
                // At the end of the run, label1 shows the step text, label2 shows the last written
                // file and the progress bar is full.
                Assert.Equal(100, window.Get<ProgressBar>("progressBar1").Value);
            }
        }

        [Fact]
        public void Output_Files_needs_a_checked_layer()
        {
            using (var window = new Window())
            {
                // With nothing checked the handler refuses to run, and this needs no DPI value.
                window.Open(Data.Job);
                window.Get<CheckedListBox>("ckbxLyrs").SetItemChecked(0, false);
                Assert.Equal(new[] { "Please select at least one layer." }, window.Click("btnOutput_Click"));
            }
        }

        [Fact]
        public void Output_Files_reports_an_output_folder_that_does_not_exist()
        {
            var tgz = Data.Tgz();
            var missing = Path.Combine(Data.NewFolder(), "none");
            using (var window = new Window())
            {
                window.Open(tgz);
                window.Get<ComboBox>("cbxOutputDirFn").Text = Path.Combine(missing, "*.bmp");
                // The message is compared verbatim, including its trailing space.
                Assert.Equal(new[] { tgz + " may not be a ODB TGZ File. Or Output Path(" + missing + ") not allowed! " }, window.Click("btnOutput_Click"));
            }
        }

        [Fact]
        public void Import_Export_outputs_through_VectorImportExport()
        {
            var folder = Data.NewFolder();
            using (var window = new Window())
            {
                window.Open(Data.Job, "254");
                // Index 2 yields a 24-bit RGB file, as checked after the window is closed.
                window.Get<ComboBox>("cbPxlFmt").SelectedIndex = 2;
                window.Get<ComboBox>("cbxOutputDirFn").Text = Path.Combine(folder, "*.bmp");
                // The returned text "Successs" is compared exactly as the handler reports it.
                Assert.Equal(new[] { "Successs" }, window.Click("button2_Click"));
            }
            Assert.Equal(Pixels.Black, Pixels.At(Path.Combine(folder, "sst.bmp"), 50, 100, out var format, out var size));
            Assert.Equal(PixelFormat.Format24bppRgb, format);
            Assert.Equal(new Size(100, 200), size);
        }

        [Fact]
        public void Draw_Bitmap2PictureBox_paints_the_bitmap_on_the_box()
        {
            using (var window = new Window())
            using (var red = new Bitmap(20, 20))
            {
                using (var graphics = Graphics.FromImage(red))
                    graphics.Clear(Color.Red);
                window.Form.WindowState = FormWindowState.Normal;
                // Showing the form raises its missing-path message, which Dialogs.Answer absorbs.
                // DoEvents then lets the form paint before the test draws on it.
                Dialogs.Answer(() => window.Form.Show());
                var box = window.Get<PictureBox>("pictureBox1");
                Application.DoEvents();
                window.Form.Draw_Bitmap2PictureBox(red, ref box);
                using (var screen = new Bitmap(box.Width, box.Height))
                using (var copy = Graphics.FromImage(screen))
                {
                    // The check reads real screen pixels, so the box must be visible and
                    // uncovered. The corner keeps GreenYellow while the middle of the box shows
                    // red.
                    copy.CopyFromScreen(box.PointToScreen(Point.Empty), Point.Empty, box.Size);
                    Assert.Equal(Color.GreenYellow.ToArgb(), screen.GetPixel(2, 2).ToArgb());
                    Assert.Equal(Color.Red.ToArgb(), screen.GetPixel(box.Width / 2, 100).ToArgb());
                }
            }
        }

        [Fact]
        public void FormOnLogInfo_shows_the_text()
        {
            using (var window = new Window())
            {
                // The text is passed as an unmanaged UTF-16 pointer and freed right after the
                // call, so the label must hold its own copy.
                var text = Marshal.StringToHGlobalUni("log line");
                window.Form.FormOnLogInfo(text);
                Marshal.FreeHGlobal(text);
                Assert.Equal("log line", window.Get<Label>("slLogInfo1").Text);
            }
        }

        [Fact]
        public void Texts_from_a_worker_thread_are_shown_as_they_were_during_the_call()
        {
            using (var window = new Window())
            {
                // With its handle created, the window queues calls from other threads.
                var handle = window.Form.Handle;
                // The delegate the form hands to the library takes the main and child percentages
                // by ref and two text pointers.
                var progress = window.Get<OnRunningProgressHandler>("FCallBackRunPrg");
                IntPtr main = Marshal.StringToHGlobalUni("main"), sub = Marshal.StringToHGlobalUni("sub"), log = Marshal.StringToHGlobalUni("log");
                var worker = new System.Threading.Thread(() =>
                {
                    byte mainPercent = 40, childPercent = 60;
                    progress(ref mainPercent, ref childPercent, main, sub);
                    window.Form.FormOnLogInfo(log);
                    // The library reuses its text buffers once the call has returned.
                    foreach (var text in new[] { main, sub, log })
                        Marshal.Copy("xyz".ToCharArray(), 0, text, 3);
                });
                worker.Start();
                // Join makes sure the worker has already overwritten the buffers. DoEvents then
                // runs the queued updates, which must show the texts captured during the call
                // rather than "xyz".
                worker.Join();
                Application.DoEvents();
                Assert.Equal(new[] { "main", "sub", "log" }, new[] { "label1", "label2", "slLogInfo1" }.Select(l => window.Get<Label>(l).Text));
                // The bar follows the main percentage (40), not the child one.
                Assert.Equal(40, window.Get<ProgressBar>("progressBar1").Value);
                foreach (var text in new[] { main, sub, log })
                    Marshal.FreeHGlobal(text);
            }
        }
    }

    public class RenderLibraryTests
    {
        [Fact]
        public void RenderImageInMemory_renders_a_layer_and_saves_it()
        {
            var file = Path.Combine(Data.NewFolder(), "mem.bmp");
            IntPtr start = IntPtr.Zero;
            int mb = 0, stride = 0, w = 0, h = 0;
            // The trailing 1 asks for a 1-bit image: 100 bits need 13 bytes, and the stride is
            // padded to a multiple of 4, giving 16.
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.RenderImageInMemory(Data.Job, "pcb", "top", 0, 0, 10, 20, 254,
                ref start, ref mb, ref stride, ref w, ref h, 1, file), out var ok));
            Assert.True(ok);
            Assert.Equal(new[] { 100, 200, 16, 1 }, new[] { w, h, stride, mb });
            // Row 190 holds the line from x = 10 to 90; 1 bit a pixel, most significant first.
            Assert.Equal(0x3F, Pixels.Byte(start, stride, 1, 190));
            Assert.Equal(0, Pixels.Byte(start, stride, 1, 20));
            // Pixel 10 on row 190 is the first lit pixel of the line in the saved file.
            Assert.Equal(Pixels.White, Pixels.At(file, 10, 190, out var format, out var size));
        }

        [Fact]
        public void RenderImageInMemory_SimulateRealityA_draws_a_side_on_the_board()
        {
            IntPtr start = IntPtr.Zero;
            int mb = 0, stride = 0, w = 0, h = 0;
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.RenderImageInMemory_SimulateRealityA(Data.Job, "pcb", TVectSide.vsComp, -1, 0, 10, 20, 254,
                ref start, ref mb, ref stride, ref w, ref h, 24), out var ok));
            Assert.True(ok);
            // 110 pixels × 3 bytes = 330, padded up to 332. With the window starting at x = -1 mm,
            // the pad at 5 mm lands on pixel 60 instead of 50, and pixel 5 falls outside the
            // board.
            Assert.Equal(new[] { 110, 200, 332 }, new[] { w, h, stride });
            // B, G, R: outside the profile black, inside green, the top pad copper.
            Assert.Equal(new byte[] { 0, 0, 0 }, new[] { 0, 1, 2 }.Select(i => Pixels.Byte(start, stride, 5 * 3 + i, 20)));
            Assert.Equal(new byte[] { 0, 0x80, 0 }, new[] { 0, 1, 2 }.Select(i => Pixels.Byte(start, stride, 30 * 3 + i, 20)));
            Assert.Equal(new byte[] { 0x33, 0x73, 0xB8 }, new[] { 0, 1, 2 }.Select(i => Pixels.Byte(start, stride, 60 * 3 + i, 100)));
        }

        [Fact]
        public void OutputImageFile_writes_the_layers_together_without_a_star()
        {
            var file = Path.Combine(Data.NewFolder(), "both.bmp");
            int w = 0, h = 0;
            // "top,sst" renders both layers into one image, with the sst feature at (80, 20) lit
            // alongside the top pad.
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.OutputImageFile(Data.Job, "pcb", "top,sst", 0, 0, 10, 20, 254, file, ref w, ref h, 8), out var ok));
            Assert.True(ok);
            Assert.Equal(new[] { 100, 200 }, new[] { w, h });
            Assert.Equal(Pixels.White, Pixels.At(file, 50, 100, out var format, out var size));
            Assert.Equal(Pixels.White, Pixels.At(file, 80, 20, out format, out size));
            Assert.Equal(PixelFormat.Format8bppIndexed, format);
            // 54 bytes of file and info header, 256 palette entries × 4 = 1024 bytes, and 100 ×
            // 200 pixel bytes. A 100-byte row is already a multiple of 4, so no padding is added.
            Assert.Equal(54 + 1024 + 100 * 200, new FileInfo(file).Length);
        }

        [Fact]
        public void OutputImageFileA_takes_centre_size_and_mm_per_pixel()
        {
            var file = Path.Combine(Data.NewFolder(), "a.bmp");
            int w = 0, h = 0;
            // Centre (5, 10) mm and size 10 × 20 mm at 0.2 mm per pixel give 50 × 100 pixels, and
            // the pad at the centre lands on (25, 50).
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.OutputImageFileA(Data.Job, "pcb", "top", 5, 10, 10, 20, 0.2, file, ref w, ref h), out var ok));
            Assert.True(ok);
            Assert.Equal(new[] { 50, 100 }, new[] { w, h });
            Assert.Equal(Pixels.White, Pixels.At(file, 25, 50, out var format, out var size));
        }

        [Fact]
        public void OutputImageFile_SimulateReality_draws_the_layers_in_copper_on_green()
        {
            var file = Path.Combine(Data.NewFolder(), "sim.bmp");
            int w = 0, h = 0;
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.OutputImageFile_SimulateReality(Data.Job, "pcb", "top", 0, 0, 10, 20, 254, file, ref w, ref h), out var ok));
            Assert.True(ok);
            Assert.Equal(Pixels.Copper, Pixels.At(file, 50, 100, out var format, out var size));
            Assert.Equal(Pixels.Green, Pixels.At(file, 20, 20, out format, out size));
            Assert.Equal(PixelFormat.Format24bppRgb, format);
        }

        [Fact]
        public void OutputImageFile_SimulateRealityA_takes_the_step_profile()
        {
            var file = Path.Combine(Data.NewFolder(), "side.bmp");
            int w = 0, h = 0;
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.OutputImageFile_SimulateRealityA(Data.Job, "array", TVectSide.vsComp, 25.4, file, ref w, ref h, 24), out var ok));
            Assert.True(ok);
            // At 25.4 DPI one pixel is one millimetre, so the size comes from the array step's
            // profile rather than from given bounds.
            Assert.Equal(new[] { 26, 26 }, new[] { w, h });
            Assert.Equal(Pixels.Green, Pixels.At(file, 20, 20, out var format, out var size));
        }

        [Fact]
        public void VectorImportExport_fails_on_a_text_of_another_form()
        {
            var file = Path.Combine(Data.NewFolder(), "*.bmp");
            // The layer and format are joined into the path texts with @. The call answers "Fail"
            // and returns false.
            Assert.Equal(new[] { "Fail" }, Dialogs.Answer(() => ClsRvConverter.VectorImportExport(Data.Job + "@pcb@top", file + "@8bit", false), out var ok));
            Assert.False(ok);
        }
    }
}
