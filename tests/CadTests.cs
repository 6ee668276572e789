/*
 * Checks the CAD entry points of ClsRvConverter against the two small Gerber files that the class
 * summary describes. It covers extents in mm, rendering to a BMP and to memory, conversion from an
 * ODB++ job and between Gerber files, and the parse the library keeps between calls. Extents wraps
 * GetOdbStepMinMax, asserts its single Successs box and returns the four bounds as one array.
 */
using System;
using System.IO;
using Xunit;

namespace TestRvConverter.Tests
{
    /// <summary>mm.gbx draws (1,1)-(9,1)-(9,5) mm and flashes (5,3); inch.gbx draws (0,0)-(1,0) in and flashes (0.5,0.5).</summary>
    public class CadTests
    {
        static readonly string Mm = Path.Combine(Data.Dir, "mm.gbx"), Inch = Path.Combine(Data.Dir, "inch.gbx");

        static double[] Extents(string cam, out bool ok)
        {
            double minX = 0, minY = 0, maxX = 0, maxY = 0;
            Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.GetOdbStepMinMax(cam, ref minX, ref minY, ref maxX, ref maxY), out ok));
            return new[] { minX, minY, maxX, maxY };
        }

        [Fact]
        public void GetOdbStepMinMax_of_a_CAM_file_gives_its_extents_in_mm()
        {
            Assert.Equal(new[] { 1.0, 1, 9, 5 }, Extents(Mm, out var ok));
            Assert.True(ok);
            // Inch extents come back in mm: 1 in is 25.4, and the flash at 0.5 in gives 12.7.
            Assert.Equal(new[] { 0, 0, 25.4, 12.7 }, Extents(Inch, out ok));
        }

        [Fact]
        public void OutputImageFile_CAD_draws_the_file()
        {
            var file = Path.Combine(Data.NewFolder(), "cad.bmp");
            int w = 0, h = 0;
            // A 10 x 6 mm window at 254 DPI is 10 / 25.4 * 254 = 100 by 60 pixels, or 10 pixels
            // per mm: (90, 30) sits on the x = 9 mm segment, (50, 30) on the flash at (5, 3), and
            // (30, 30) on neither.
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.OutputImageFile_CAD(Mm, 0, 0, 10, 6, 254, file, ref w, ref h), out var ok));
            Assert.True(ok);
            Assert.Equal(new[] { 100, 60 }, new[] { w, h });
            Assert.Equal(Pixels.White, Pixels.At(file, 90, 30, out var format, out var size));
            Assert.Equal(Pixels.White, Pixels.At(file, 50, 30, out format, out size));
            Assert.Equal(Pixels.Black, Pixels.At(file, 30, 30, out format, out size));
        }

        [Fact]
        public void RenderImageInMemory_CAD_draws_the_file_in_memory()
        {
            IntPtr start = IntPtr.Zero;
            int mb = 0, stride = 0, w = 0, h = 0;
            // 25.4 x 12.7 mm at 100 DPI gives 100 x 50 pixels; the stride equals the width, so
            // each pixel is one byte and the rows need no padding.
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.RenderImageInMemory_CAD(Inch, 0, 0, 25.4, 12.7, 100,
                ref start, ref mb, ref stride, ref w, ref h), out var ok));
            Assert.True(ok);
            Assert.Equal(new[] { 100, 50, 100 }, new[] { w, h, stride });
            Assert.Equal(255, Pixels.Byte(start, stride, 50, 0));
            Assert.Equal(0, Pixels.Byte(start, stride, 50, 10));
        }

        [Fact]
        public void A_file_that_is_no_CAD_file_is_reported()
        {
            var matrix = Path.Combine(Data.Job, "matrix", "matrix");
            int w = 0, h = 0;
            // The ODB++ matrix file is text but not Gerber, so the call fails with a message
            // naming the path.
            var texts = Dialogs.Answer(() => ClsRvConverter.OutputImageFile_CAD(matrix, 0, 0, 10, 10, 100, Path.Combine(Data.NewFolder(), "x.bmp"), ref w, ref h), out var ok);
            Assert.False(ok);
            Assert.Equal(new[] { matrix + " may not be a CAD File." }, texts);
        }

        [Fact]
        public void FileConvert_Odb2CAD_writes_the_layers_as_Gerber()
        {
            var folder = Data.NewFolder();
            // The * in the output name is replaced by each layer name, giving top.gbx and bot.gbx.
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.FileConvert_Odb2CAD(Data.Job, "pcb", "top,bot", Path.Combine(folder, "*.gbx")), out var ok));
            Assert.True(ok);
            Assert.Equal(new[] { 1.0, 1, 9, 10 }, Extents(Path.Combine(folder, "top.gbx"), out ok));
            Assert.Equal(new[] { 2.0, 18, 2, 18 }, Extents(Path.Combine(folder, "bot.gbx"), out ok));
        }

        [Fact]
        public void FileConvert_CAD2CAD_writes_Gerber_in_mm()
        {
            var file = Path.Combine(Data.NewFolder(), "out.gbx");
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.FileConvert_CAD2CAD(Inch, file), out var ok));
            Assert.True(ok);
            // The output carries the Gerber mm unit command, while the extents stay the same.
            Assert.Contains("%MOMM*%", File.ReadAllText(file));
            Assert.Equal(new[] { 0, 0, 25.4, 12.7 }, Extents(file, out ok));
        }

        [Fact]
        public void ClearCamData_drops_the_parsed_file_kept_for_the_next_call()
        {
            var file = Path.Combine(Data.NewFolder(), "changing.gbx");
            File.Copy(Mm, file);
            Assert.Equal(9, Extents(file, out var ok)[2]);
            // Overwriting the file does not change the answer, because the second call reuses the
            // parse from the first; only after ClearCamData is the new inch content read, giving
            // 25.4.
            File.Copy(Inch, file, true);
            Assert.Equal(9, Extents(file, out ok)[2]);
            Assert.True(ClsRvConverter.ClearCamData());
            Assert.Equal(25.4, Extents(file, out ok)[2]);
        }

        [Fact]
        public void IsAuthorized_is_refused_by_the_licence_check()
        {
            // The test expects the check to return false here.
            Assert.False(ClsRvConverter.IsAuthorized());
        }
    }
}
