/*
 * Exercises the lattice interfaces with xunit: glyph size and offsets, the bit packing of small
 * drawn images under each scan, fill and identify mode, zoom, the photo thresholds, null input and
 * the text previews. Image builds the test bitmaps from strings and LeftmostSetColumn finds where
 * ink starts. Each test gets its own lattice or view from the LEDFontLattice factories, so
 * settings never carry over between tests.
 */
using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace Lattice.Tests
{
    public class LatticeTests
    {
        /// <summary>
        /// Builds a bitmap from rows of '#' (opaque black, a set dot) and '.' (left all-zero).
        /// </summary>
        internal static Bitmap Image(params string[] rows)
        {
            // Width comes from the first row, so every row should be that long; unset pixels keep
            // a new bitmap's ARGB 0.
            Bitmap image = new Bitmap(rows[0].Length, rows.Length);
            for (int y = 0; y < rows.Length; y++)
                for (int x = 0; x < rows[y].Length; x++)
                    if (rows[y][x] == '#') image.SetPixel(x, y, Color.Black);
            return image;
        }

        /// <summary>
        /// Returns the first column, left to right, that holds any non-zero ARGB pixel, or -1 for
        /// an empty image, so a glyph's blank background must be ARGB 0 for the result to mean
        /// anything.
        /// </summary>
        static int LeftmostSetColumn(Bitmap image)
        {
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    if (image.GetPixel(x, y).ToArgb() != 0) return x;
            return -1;
        }

        [Fact]
        public void SquareSizeDrawsThatSizeAndOffsetMovesTheGlyph()
        {
            IFontLattice lattice = LEDFontLattice.CreateFontLattice();
            lattice.LatticeSize = LatticeDefine.LATTICE_SIZE.SIZE_16;
            Bitmap glyph = lattice.CharToBmp('汉');
            Assert.Equal(new Size(16, 16), glyph.Size);
            byte[] bytes = lattice.GetCharLattice('汉');
            // 16 x 16 dots are 256 bits, which is 32 bytes.
            Assert.Equal(32, bytes.Length);
            Assert.Contains(bytes, b => b != 0);

            lattice.HorizontalOffset = 3;
            Assert.True(LeftmostSetColumn(lattice.CharToBmp('汉')) > LeftmostSetColumn(glyph));
        }

        [Fact]
        public void RandomSizeIsEightBySixteenAndOffsetLeavesBlankEdges()
        {
            IFontLattice lattice = LEDFontLattice.CreateFontLattice();
            // The default RANDOM size uses the 8 by 16 random width and height, so each row is one
            // byte and the glyph is 16 bytes.
            Assert.Equal(new Size(8, 16), lattice.CharToBmp('A').Size);
            byte[] bytes = lattice.GetCharLattice('A');
            Assert.Equal(16, bytes.Length);
            Assert.Contains(bytes, b => b != 0);

            lattice.HorizontalOffset = 2;
            lattice.VerticalOffset = 3;
            bytes = lattice.GetCharLattice('A');
            // A vertical offset of 3 leaves the first three row bytes zero, and with the default
            // high-bit-first order a horizontal offset of 2 clears the two leftmost dots, bits
            // 0xC0, in every row.
            Assert.Equal(new byte[3], bytes.Take(3).ToArray());
            Assert.All(bytes, b => Assert.Equal(0, b & 0xC0));
            Assert.Contains(bytes, b => b != 0);
        }

        [Theory]
        [InlineData(LatticeDefine.SCAN_MODE.Horizontal, LatticeDefine.FILL_MODE.FirstHighBit, LatticeDefine.IDENTIFY_MODE.BLACK_IDENTIFY, 0x98)]
        [InlineData(LatticeDefine.SCAN_MODE.Horizontal, LatticeDefine.FILL_MODE.FirstLowBit, LatticeDefine.IDENTIFY_MODE.BLACK_IDENTIFY, 0x19)]
        [InlineData(LatticeDefine.SCAN_MODE.Vertical, LatticeDefine.FILL_MODE.FirstHighBit, LatticeDefine.IDENTIFY_MODE.BLACK_IDENTIFY, 0xD0)]
        [InlineData(LatticeDefine.SCAN_MODE.Vertical, LatticeDefine.FILL_MODE.FirstLowBit, LatticeDefine.IDENTIFY_MODE.BLACK_IDENTIFY, 0x0B)]
        [InlineData(LatticeDefine.SCAN_MODE.Horizontal, LatticeDefine.FILL_MODE.FirstHighBit, LatticeDefine.IDENTIFY_MODE.BLANK_IDENTIFY, 0x67)]
        public void ImageLatticePacksDotsByScanFillAndIdentifyMode(LatticeDefine.SCAN_MODE scan, LatticeDefine.FILL_MODE fill, LatticeDefine.IDENTIFY_MODE identify, int expected)
        {
            IFontLattice lattice = LEDFontLattice.CreateFontLattice();
            lattice.ScanMode = scan;
            lattice.FillMode = fill;
            lattice.IdentifyMode = identify;
            // Six dots fill one zero-padded byte: across the rows high-bit-first reads 100110 as
            // 0x98, low-bit-first sets bits 0, 3 and 4 as 0x19; down the columns it reads 110100
            // as 0xD0 or 0x0B; BLANK_IDENTIFY inverts all eight bits of 0x98, padding included,
            // giving 0x67.
            Assert.Equal(new[] { (byte)expected }, lattice.GetImageLattice(Image("#..", "##.")));
        }

        [Fact]
        public void PhotoZoomScaleResizesBeforePacking()
        {
            IFontLattice lattice = LEDFontLattice.CreateFontLattice();
            ((IPhotoLattice)lattice).PhotoZoomScale = 2;
            // At scale 2 the 3 x 2 image becomes 6 x 4, so its 24 dots fill exactly 3 bytes.
            Assert.Equal(3, lattice.GetImageLattice(Image("#..", "##.")).Length);
        }

        [Theory]
        [InlineData(LatticeDefine.PHOTO_IDENTIFY_MODE.BY_GRAY, 128, 0x80)]
        [InlineData(LatticeDefine.PHOTO_IDENTIFY_MODE.BY_BLACKWHITE, 128, 0x00)]
        [InlineData(LatticeDefine.PHOTO_IDENTIFY_MODE.BY_BLACKWHITE, 90, 0x40)]
        public void ConversionKeepsDotsAboveTheThresholdByMode(LatticeDefine.PHOTO_IDENTIFY_MODE mode, int threshold, int expected)
        {
            IFontLattice lattice = LEDFontLattice.CreateFontLattice();
            IPhotoLattice photo = (IPhotoLattice)lattice;
            photo.PhotoIdentifyMode = mode;
            photo.MinPhotoIdentifyColor = threshold;
            // Pure green: luma 149 but a plain mean of 85; the grey: 100 either way.
            Bitmap image = new Bitmap(2, 1);
            image.SetPixel(0, 0, Color.FromArgb(255, 0, 255, 0));
            image.SetPixel(1, 0, Color.FromArgb(255, 100, 100, 100));
            // At threshold 128 only the green dot passes in BY_GRAY, where it counts as 149, and
            // none passes in BY_BLACKWHITE, where it counts as 85; at 90 only the grey dot at 100
            // passes, as the second bit, 0x40.
            Assert.Equal(new[] { (byte)expected }, lattice.GetImageLattice(image, true));
        }

        [Fact]
        public void NullImageGivesNull()
        {
            Assert.Null(LEDFontLattice.CreateFontLattice().GetImageLattice(null, true));
            Assert.Null(LEDFontLattice.CreateLatticeView().GetImageLatticeView(null, true));
        }

        [Fact]
        public void BlankIdentifySwapsViewAndBlankStrings()
        {
            ILatticeView view = LEDFontLattice.CreateLatticeView();
            // Cells are joined by the division string and each row ends with CRLF; BLANK_IDENTIFY
            // swaps which string marks a set dot, and a passed view string replaces only the view
            // string, so the unset dot shows it.
            Assert.Equal("*,_\r\n", view.GetImageLatticeView(Image("#.")));
            view.IdentifyMode = LatticeDefine.IDENTIFY_MODE.BLANK_IDENTIFY;
            Assert.Equal("_,*\r\n", view.GetImageLatticeView(Image("#.")));
            Assert.Equal("_,#\r\n", view.GetImageLatticeView(Image("#."), false, "#"));
        }

        [Fact]
        public void CharViewShowsTheGivenViewString()
        {
            string preview = LEDFontLattice.CreateLatticeView().GetCharLatticeView('A', "#");
            // The passed string must take the place of the default view string throughout.
            Assert.Contains("#", preview);
            Assert.DoesNotContain("*", preview);
        }

        [Theory]
        [InlineData(LatticeDefine.SCAN_MODE.Horizontal, LatticeDefine.FILL_MODE.FirstHighBit, "*,_,_\r\n*,*,_\r\n")]
        [InlineData(LatticeDefine.SCAN_MODE.Horizontal, LatticeDefine.FILL_MODE.FirstLowBit, "_,_,*\r\n_,*,*\r\n")]
        [InlineData(LatticeDefine.SCAN_MODE.Vertical, LatticeDefine.FILL_MODE.FirstHighBit, "*,*\r\n_,*\r\n_,_\r\n")]
        [InlineData(LatticeDefine.SCAN_MODE.Vertical, LatticeDefine.FILL_MODE.FirstLowBit, "*,*\r\n*,_\r\n_,_\r\n")]
        public void PreviewRowsHoldOneCellPerDot(LatticeDefine.SCAN_MODE scan, LatticeDefine.FILL_MODE fill, string expected)
        {
            ILatticeView view = LEDFontLattice.CreateLatticeView();
            view.ScanMode = scan;
            view.FillMode = fill;
            // Vertical makes each image column a preview row and FirstLowBit reverses the dots
            // within each row, so the middle column reads "_,*" high-bit-first and "*,_"
            // low-bit-first.
            Assert.Equal(expected, view.GetImageLatticeView(Image("#..", "##.")));
        }

        [Fact]
        public void GrayConversionKeepsOpaqueGrey()
        {
            Bitmap image = new Bitmap(1, 1);
            image.SetPixel(0, 0, Color.FromArgb(255, 200, 200, 200));
            LEDFontLattice.CreateFontLattice().GetImageLattice(image, true);
            // A grey of 200 is over the default threshold of 128, so the conversion, which edits
            // the image it is given, must leave this pixel exactly as it was.
            Assert.Equal(Color.FromArgb(255, 200, 200, 200).ToArgb(), image.GetPixel(0, 0).ToArgb());
        }
    }
}
