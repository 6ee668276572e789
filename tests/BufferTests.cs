/*
 * Exercises the pixel-buffer and view-coordinate routines of ClsRvConverter on tiny images that
 * the tests build in unmanaged memory and check byte by byte. Buffer either allocates a zeroed
 * top-down block of Height rows, Stride bytes each, or wraps a block that a routine returned
 * through ref parameters. Its indexer addresses one byte by in-row offset and row. Calls that
 * report through message boxes run inside Dialogs.Answer, which closes each box and returns its
 * text, so a test can assert "Successs", "Fail" or no box at all. The coordinate tests check the
 * mm-to-pixel mapping, its inverse and the step-repeat transforms.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace TestRvConverter.Tests
{
    /// <summary>Small top-down buffers the tests fill themselves.</summary>
    sealed class Buffer
    {
        /// <summary>
        /// First byte of the top row; the allocating constructor takes it from
        /// Marshal.AllocHGlobal.
        /// </summary>
        public IntPtr Start;
        /// <summary>
        /// Bits is bits per pixel; Stride is the byte length of one row including padding, so it
        /// can exceed Width * Bits / 8.
        /// </summary>
        public int Width, Height, Stride, Bits;

        public Buffer(int width, int height, int bits)
        {
            Width = width;
            Height = height;
            Bits = bits;
            // Rounds the row to whole bytes, then up to a multiple of 4: width 3 at 8 bits gives 3
            // bytes and a stride of 4, width 10 at 1 bit gives 2 bytes and 4, and width 5 at 24
            // bits gives 15 bytes and 16.
            Stride = ((width * bits + 7) / 8 + 3) & ~3;
            Start = Marshal.AllocHGlobal(Stride * height);
            // AllocHGlobal does not clear memory, so every byte, padding included, is zeroed; the
            // assertions count on untouched pixels reading 0.
            for (int i = 0; i < Stride * height; i++)
                Marshal.WriteByte(Start, i, 0);
        }

        /// <summary>
        /// Wraps memory produced by a routine under test, such as a rotated or loaded image,
        /// without allocating or copying it.
        /// </summary>
        public Buffer(IntPtr start, int width, int height, int stride, int bits)
        {
            Start = start;
            Width = width;
            Height = height;
            Stride = stride;
            Bits = bits;
        }

        /// <summary>
        /// Offset is a byte index inside the row, not a pixel index: 24-bit pixel x starts at 3x,
        /// and one byte of a 1-bit row holds eight pixels, leftmost in the high bit.
        /// </summary>
        public byte this[int offset, int row]
        {
            get { return Marshal.ReadByte(Start, row * Stride + offset); }
            set { Marshal.WriteByte(Start, row * Stride + offset, value); }
        }
    }

    public class BufferTests
    {
        [Fact]
        public void Image_FlipX_reverses_the_row_order_in_place()
        {
            var b = new Buffer(3, 2, 8);
            b[1, 0] = 7;
            Assert.True(ClsRvConverter.Image_FlipX(b.Start, b.Stride, 3, 2, 8));
            // FlipX swaps the rows: the 7 moves to row 1 at the same offset, and row 0 is left at
            // 0.
            Assert.Equal(new byte[] { 0, 0, 7 }, new[] { b[1, 0], b[0, 1], b[1, 1] });
            // A depth of 7 bits per pixel is expected to be refused with false.
            Assert.False(ClsRvConverter.Image_FlipX(b.Start, b.Stride, 3, 2, 7));
        }

        [Fact]
        public void Image_FlipY_reverses_each_row_in_place()
        {
            // One 24-bit row of three pixels whose first pixel holds the bytes 1, 2, 3.
            var colour = new Buffer(3, 1, 24);
            colour[0, 0] = 1;
            colour[1, 0] = 2;
            colour[2, 0] = 3;
            Assert.True(ClsRvConverter.Image_FlipY(colour.Start, colour.Stride, 3, 1, 24));
            // Whole 3-byte pixels are reversed, not single bytes: the first pixel lands at offsets
            // 6 to 8 with its byte order kept, and offset 0 takes the zero pixel from the end.
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, new[] { colour[0, 0], colour[6, 0], colour[7, 0], colour[8, 0] });

            var bits = new Buffer(10, 1, 1);
            bits[0, 0] = 0x80;
            Assert.True(ClsRvConverter.Image_FlipY(bits.Start, bits.Stride, 10, 1, 1));
            // Only the 10 real pixels are reversed, not the 32 bits of the padded row: pixel 0
            // (0x80 of byte 0) becomes pixel 9, which is bit 0x40 of byte 1.
            Assert.Equal(new byte[] { 0, 0x40 }, new[] { bits[0, 0], bits[1, 0] });
        }

        [Fact]
        public void Image_Rotate_turns_clockwise_into_a_buffer_sized_to_fit()
        {
            var b = new Buffer(3, 2, 8);
            b[0, 1] = 9;
            IntPtr rot = IntPtr.Zero;
            int stride = 0, w = 0, h = 0;
            // A 90-degree turn swaps the size to 2 x 3, and the new 2-byte rows are padded to a
            // stride of 4; the result comes back as a new buffer through rot.
            Assert.True(ClsRvConverter.Image_Rotate(b.Start, b.Stride, 3, 2, 8, 90, ref rot, ref stride, ref w, ref h));
            Assert.Equal(new[] { 2, 3, 4 }, new[] { w, h, stride });
            // The bottom-left pixel is the top-left one after a quarter turn clockwise.
            Assert.Equal(9, new Buffer(rot, w, h, stride, 8)[0, 0]);
            // At 45 degrees the bounding box grows: each side is about 3 * 0.707 + 2 * 0.707 =
            // 3.54, expected as 4.
            Assert.True(ClsRvConverter.Image_Rotate(b.Start, b.Stride, 3, 2, 8, 45, ref rot, ref stride, ref w, ref h));
            Assert.Equal(new[] { 4, 4 }, new[] { w, h });
            Assert.False(ClsRvConverter.Image_Rotate(IntPtr.Zero, b.Stride, 3, 2, 8, 90, ref rot, ref stride, ref w, ref h));
        }

        [Fact]
        public void Image_Scale_resizes_into_a_new_buffer()
        {
            var b = new Buffer(3, 2, 1);
            // 0x40 sets pixel 1 of row 0 in a 1-bit image.
            b[0, 0] = 0x40;
            IntPtr scaled = IntPtr.Zero;
            int stride = 0, w = 0, h = 0;
            Assert.True(ClsRvConverter.Image_Scale(b.Start, b.Stride, 3, 2, 1, 2, ref scaled, ref stride, ref w, ref h));
            // Factor 2 gives 6 x 4 pixels; 6 bits fit in 1 byte, padded to a stride of 4.
            Assert.Equal(new[] { 6, 4, 4 }, new[] { w, h, stride });
            var s = new Buffer(scaled, w, h, stride, 1);
            // Pixel 1 becomes pixels 2 and 3 (0x20 | 0x10 = 0x30) in rows 0 and 1, and row 2 stays
            // clear.
            Assert.Equal(new byte[] { 0x30, 0x30, 0 }, new[] { s[0, 0], s[0, 1], s[0, 2] });
            Assert.False(ClsRvConverter.Image_Scale(b.Start, b.Stride, 3, 2, 1, 0, ref scaled, ref stride, ref w, ref h));
        }

        [Fact]
        public void Image_Align4Bytes_rounds_the_width_up_to_4_pixels()
        {
            var b = new Buffer(5, 2, 24);
            // Offset 14 is the last byte of pixel 4, the rightmost pixel, in row 1.
            b[14, 1] = 5;
            IntPtr aligned = IntPtr.Zero;
            int w = 0, stride = 0;
            Assert.True(ClsRvConverter.Image_Align4Bytes(b.Start, b.Stride, 5, 2, 24, ref aligned, ref w, ref stride));
            // Width 5 is rounded up to 8 pixels, so the stride is 8 * 3 = 24 bytes.
            Assert.Equal(new[] { 8, 24 }, new[] { w, stride });
            // Existing pixels keep their offsets, so the added pixels sit at the right of each
            // row.
            Assert.Equal(5, new Buffer(aligned, w, 2, stride, 24)[14, 1]);
        }

        [Fact]
        public void SaveImageFromMemory_and_LoadImageInMemory_keep_the_pixels()
        {
            var file = System.IO.Path.Combine(Data.NewFolder(), "buffer.bmp");
            var b = new Buffer(3, 2, 24);
            b[0, 0] = 1;
            b[8, 1] = 2;
            // Saving is expected to open no message box.
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.SaveImageFromMemory(file, b.Start, 1, b.Stride, 3, 2, 24), out var saved));
            Assert.True(saved);

            IntPtr start = IntPtr.Zero;
            int mb = 0, stride = 0, w = 0, h = 0;
            byte bits = 0;
            Assert.Empty(Dialogs.Answer(() => ClsRvConverter.LoadImageInMemory(file, ref start, ref mb, ref stride, ref w, ref h, ref bits), out var loaded));
            Assert.True(loaded);
            // The loaded image matches the saved one: 3 x 2 at 24 bits, with rows of 9 bytes
            // padded to 12.
            Assert.Equal(new[] { 3, 2, 12, 24, 1 }, new[] { w, h, stride, bits, mb });
            var l = new Buffer(start, w, h, stride, bits);
            // Both set bytes read back at the same offset and row, so the load returns the rows in
            // the top-down order they were saved in.
            Assert.Equal(new byte[] { 1, 2 }, new[] { l[0, 0], l[8, 1] });
        }

        [Fact]
        public void LoadImageInMemory_reports_a_file_that_is_no_bmp()
        {
            IntPtr start = IntPtr.Zero;
            int mb = 0, stride = 0, w = 0, h = 0;
            byte bits = 0;
            // A Gerber text file is passed where a BMP is expected; the load returns false after
            // one Fail box.
            var texts = Dialogs.Answer(() => ClsRvConverter.LoadImageInMemory(System.IO.Path.Combine(Data.Dir, "mm.gbx"), ref start, ref mb, ref stride, ref w, ref h, ref bits), out var ok);
            Assert.False(ok);
            Assert.Equal(new[] { "Fail" }, texts);
        }

        /// <summary>A 1 x 2 image, white over black, fitted into a 4 x 4 canvas is drawn 2 x 4 at x = 1.</summary>
        [Fact]
        public void Paint_Home_fits_the_image_keeping_its_aspect()
        {
            var image = new Buffer(1, 2, 8);
            image[0, 0] = 255;
            // Paints the image onto a fresh black canvas with the given canvas and image up-flags,
            // and returns the first byte of canvas pixel 1 for each of the 4 rows.
            Func<bool, bool, byte[]> column1 = (cnvUp, imgUp) =>
            {
                var canvas = new Buffer(4, 4, 24);
                Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.Paint_Home(canvas.Start, canvas.Stride, 4, 4, 24,
                    image.Start, image.Stride, 1, 2, 8, cnvUp, imgUp), out var ok));
                // Pixel 0 lies outside the drawn strip and stays black.
                Assert.Equal(0, canvas[0, 0]);
                return Enumerable.Range(0, 4).Select(row => canvas[3, row]).ToArray();
            };
            // With neither flag the white half is on top; setting either flag alone puts it at the
            // bottom.
            Assert.Equal(new byte[] { 255, 255, 0, 0 }, column1(false, false));
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, column1(true, false));
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, column1(false, true));
        }

        [Fact]
        public void Paint_Zoom_fits_the_image_rectangle()
        {
            var image = new Buffer(2, 2, 24);
            // Offset 3 in row 1 is the first byte of image pixel (1,1); the rest of the image is
            // 0.
            image[3, 1] = 200;
            var canvas = new Buffer(2, 2, 32);
            Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.Paint_Zoom(1, 1, 1, 1, canvas.Start, canvas.Stride, 2, 2, 32,
                image.Start, image.Stride, 2, 2, 24, false, false), out var ok));
            // With region arguments 1, 1, 1, 1, canvas pixels (0,0) and (1,1) both take the 200 of
            // image pixel (1,1); the fourth byte of a 32-bit canvas pixel is expected as 255.
            Assert.Equal(new byte[] { 200, 200, 255 }, new[] { canvas[0, 0], canvas[4, 1], canvas[3, 0] });
            // Raising the last two region arguments to 2 makes the same call show Fail.
            Assert.Equal(new[] { "Fail" }, Dialogs.Answer(() => ClsRvConverter.Paint_Zoom(1, 1, 2, 2, canvas.Start, canvas.Stride, 2, 2, 32,
                image.Start, image.Stride, 2, 2, 24, false, false), out ok));
        }
    }

    public class CoordinateTests
    {
        [Fact]
        public void View_maps_mm_to_pixels_with_y_flipped_and_back()
        {
            int px = 0, py = 0;
            double x = 0, y = 0;
            // 100 x 50 mm shown on 1000 x 500 pixels is 10 pixels per mm; x 10 mm gives 100, and y
            // counts from the top: (50 - 40) * 10 = 100.
            Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.View_Mm2PixelXY(0, 0, 100, 50, 0, 0, 1000, 500, 10, 40, ref px, ref py), out var ok));
            Assert.Equal(new[] { 100, 100 }, new[] { px, py });
            Dialogs.Answer(() => ClsRvConverter.View_Pixel2MmXY(0, 0, 100, 50, 0, 0, 1000, 500, 100, 100, ref x, ref y), out ok);
            Assert.Equal(new[] { 10.0, 40 }, new[] { x, y });
            // A view of zero width cannot be mapped and shows Fail.
            Assert.Equal(new[] { "Fail" }, Dialogs.Answer(() => ClsRvConverter.View_Pixel2MmXY(0, 0, 0, 50, 0, 0, 1000, 500, 1, 1, ref x, ref y), out ok));
        }

        [Fact]
        public void QuickView_converts_with_the_last_updated_view()
        {
            int px = 0, py = 0;
            double x = 0, y = 0;
            // Fail is expected while no view has been stored by QuickView_UpdateView; the library
            // keeps that view for the quick calls.
            Assert.Equal(new[] { "Fail" }, Dialogs.Answer(() => ClsRvConverter.QuickView_Mm2PixelXY(1, 1, ref px, ref py), out var ok));
            Assert.Equal(new[] { "Fail" }, Dialogs.Answer(() => ClsRvConverter.QuickView_Pixel2MmXY(1, 1, ref x, ref y), out ok));
            Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.QuickView_UpdateView(0, 0, 10, 10, 0, 0, 100, 100), out ok));
            Dialogs.Answer(() => ClsRvConverter.QuickView_Mm2PixelXY(2, 3, ref px, ref py), out ok);
            // At 10 pixels per mm, (2, 3) mm gives x 20 and y (10 - 3) * 10 = 70.
            Assert.Equal(new[] { 20, 70 }, new[] { px, py });
            Dialogs.Answer(() => ClsRvConverter.QuickView_Pixel2MmXY(20, 70, ref x, ref y), out ok);
            Assert.Equal(new[] { 2.0, 3 }, new[] { x, y });
        }

        [Fact]
        public void GetReverseStepRepeatXY0_undoes_GetStepRepeatXY0()
        {
            double sx = 0, sy = 0, ox = 0, oy = 0;
            // Point (3, 1) with reference (1, 1), angle 90 and offset (10, 0) is expected at (10,
            // 2); rounding to 9 places absorbs sine and cosine error.
            Assert.Equal(new[] { "Successs" }, Dialogs.Answer(() => ClsRvConverter.GetStepRepeatXY0(3, 1, ref sx, ref sy, 1, 1, 90, false, 10, 0), out var ok));
            Assert.Equal(new[] { 10.0, 2 }, new[] { Math.Round(sx, 9), Math.Round(sy, 9) });
            // The reverse call must return the original point, both with and without mirroring, at
            // an angle that is not a right angle and with a nonzero offset.
            foreach (var mirror in new[] { false, true })
            {
                Dialogs.Answer(() => ClsRvConverter.GetStepRepeatXY0(3, 1, ref sx, ref sy, 1, 1, 30, mirror, 10, 5), out ok);
                Dialogs.Answer(() => ClsRvConverter.GetReverseStepRepeatXY0(sx, sy, ref ox, ref oy, 1, 1, 30, mirror, 10, 5), out ok);
                Assert.Equal(new[] { 3.0, 1 }, new[] { Math.Round(ox, 9), Math.Round(oy, 9) });
            }
            Dialogs.Answer(() => ClsRvConverter.GetStepRepeatXY0(3, 1, ref sx, ref sy, 1, 1, 0, true, 0, 0), out ok);
            // At angle 0 with mirroring and no offset, (3, 1) becomes exactly (-2, 0), so no
            // rounding is needed.
            Assert.Equal(new[] { -2.0, 0 }, new[] { sx, sy });
        }

        [Fact]
        public void Resolution_converts_between_mm_per_pixel_and_DPI()
        {
            double dpi = 0, mm = 0;
            // These two calls return codes directly and show no box, so they run without
            // Dialogs.Answer; 0.0254 mm per pixel is 25.4 / 0.0254 = 1000 DPI.
            Assert.Equal(TReturnCode.rcSuccess, ClsRvConverter.CS_Convert_Resolution_MmPerPixel_To_DPI(0.0254, ref dpi));
            Assert.Equal(1000, dpi, 9);
            Assert.Equal(TReturnCode.rcSuccess, ClsRvConverter.CS_Convert_Resolution_DPI_To_MmPerPixel(500, ref mm));
            // 500 DPI is 25.4 / 500 = 0.0508 mm per pixel; the third argument compares to 9
            // decimal places.
            Assert.Equal(0.0508, mm, 9);
            Assert.Equal(TReturnCode.rcFail, ClsRvConverter.CS_Convert_Resolution_MmPerPixel_To_DPI(0, ref dpi));
            Assert.Equal(TReturnCode.rcFail, ClsRvConverter.CS_Convert_Resolution_DPI_To_MmPerPixel(-1, ref mm));
        }
    }
}
