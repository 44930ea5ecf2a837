/*
 * Drives the Windows Forms side: the data window's hex text and prefix toggle, then the entry
 * point end to end, with console output captured and the window read and closed by a timer so
 * Main's message loop can end.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Lattice.Tests
{
    public class WindowTests
    {
        [Fact]
        public void DataViewShowsHexAndTogglesThePrefix()
        {
            frmDataView form = new frmDataView(new byte[] { 0x0A, 0xFF });
            form.Show();
            // Bytes show as uppercase hex pairs split by single spaces; checking chkFormat
            // prefixes each with 0x.
            Assert.Equal("0A FF", form.Controls["txtDataView"].Text);
            ((CheckBox)form.Controls["chkFormat"]).Checked = true;
            Assert.Equal("0x0A 0xFF", form.Controls["txtDataView"].Text);
            ((Button)form.Controls["cmdExit"]).PerformClick();
            Assert.True(form.IsDisposed);

            form = new frmDataView(new byte[0]);
            form.Show();
            Assert.Equal("", form.Controls["txtDataView"].Text);
            form.Close();
        }

        /// <summary>
        /// Starts the program with one argument, reads the window's text and presses its exit button.
        /// </summary>
        static string RunMain(string argument, out string shown)
        {
            string text = null;
            // A Windows Forms timer ticks only while a message loop runs, here the one in Main's
            // Application.Run; pressing exit ends that loop and lets Invoke return.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                timer.Stop();
                Form form = Application.OpenForms[0];
                text = form.Controls["txtDataView"].Text;
                ((Button)form.Controls["cmdExit"]).PerformClick();
            };
            timer.Start();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Captures the lattice previews and is undone in finally even if Main throws.
            Console.SetOut(output);
            try
            {
                typeof(frmDataView).Assembly.EntryPoint.Invoke(null, new object[] { new[] { argument } });
            }
            finally
            {
                Console.SetOut(console);
            }
            shown = text;
            return output.ToString();
        }

        [Fact]
        public void MainPrintsEachCharacterAndShowsAllTheirBytes()
        {
            string shown;
            string output = RunMain("汉A", out shown);
            // The default 8 x 16 lattice prints 16 rows and gives 16 bytes per character, so two
            // characters give 32 of each.
            Assert.Equal(2 * 16, output.Split('\n').Count(row => row.Contains(",")));
            Assert.Equal(2 * 16, shown.Split(' ').Length);
        }

        [Fact]
        public void MainTakesAnImageFileAndBinarisesIt()
        {
            string path = Path.Combine(Path.GetTempPath(), "lattice-test.png");
            // A plain RGB file, as most pictures are: it has no alpha to hold an "off" dot.
            using (Bitmap image = new Bitmap(2, 1, PixelFormat.Format24bppRgb))
            {
                image.SetPixel(0, 0, Color.White);
                image.SetPixel(1, 0, Color.Black);
                image.Save(path, ImageFormat.Png);
            }
            string shown;
            // Both pixels are opaque, so only the grey conversion turns the black one off.
            Assert.Equal("*,_", RunMain(path, out shown).Trim());
            // White stays on as the first dot and black turns off, so the one padded byte is 0x80.
            Assert.Equal("80", shown);
            File.Delete(path);
        }
    }
}
