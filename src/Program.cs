using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Lattice
{
	/// <summary>
	/// 程序入口：取文字或图像的点阵，输出点阵呈现并在数据显示窗口中显示其数据
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// 应用程序的主入口点
		/// </summary>
		/// <param name="args">要取模的文字，或图像文件的路径</param>
		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: Lattice <text | image file>");
				Environment.ExitCode = 1;
				return;
			}
			ILatticeView view = LEDFontLattice.CreateLatticeView();
			IFontLattice lattice = LEDFontLattice.CreateFontLattice();
			List<byte> data = new List<byte>();
			if (File.Exists(args[0]))
			{
				// The conversion changes the bitmap it is handed and turns a dot off with alpha 0,
				// so each call gets a fresh 32-bit ARGB copy of the file, whatever its format.
				using (Bitmap file = new Bitmap(args[0]))
				{
					using (Bitmap image = new Bitmap(file))
					{
						Console.WriteLine(view.GetImageLatticeView(image, true));
					}
					using (Bitmap image = new Bitmap(file))
					{
						data.AddRange(lattice.GetImageLattice(image, true));
					}
				}
			}
			else
			{
				foreach (char cWord in args[0])
				{
					Console.WriteLine(view.GetCharLatticeView(cWord));
					data.AddRange(lattice.GetCharLattice(cWord));
				}
			}
			Application.Run(new frmDataView(data.ToArray()));
		}
	}
}
