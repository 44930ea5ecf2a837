/*
 * Turns a single character or a bitmap into a dot matrix, either as packed bytes or as a text
 * picture for display. CharToBmp first draws a character in black onto a transparent bitmap. From
 * there both output paths share the same steps: an optional rescale by PhotoZoomScale, an optional
 * conversion through the delegate picked by PhotoIdentifyMode, a pixel walk in row or column
 * order, and, for bytes, packing one bit per dot in the chosen bit order. A pixel counts as a dot
 * whenever its ARGB value is nonzero, so only fully transparent black reads as empty. All settings
 * live in one settings object that Dispose clears, so no member that reads it may be used
 * afterwards.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;

namespace Lattice
{
    /// <summary>
    /// Shared rendering and placement settings. Every setter in LEDFontLattice writes straight
    /// through to one settings object, so a change applies to the next call of any generation
    /// method.
    /// </summary>
    public interface IBaseLattice
    {
        /// <summary>
        /// 获取或设置扫描模式(默认为横扫)
        /// </summary>
        LatticeDefine.SCAN_MODE ScanMode{ get;set;}
        /// <summary>
        /// 获取或设置采样模式(默认为正白反黑)
        /// </summary>
        LatticeDefine.IDENTIFY_MODE IdentifyMode{ get;set;}
        /// <summary>
        /// 获取或设置采样顺序(默认为高位在前)
        /// </summary>
        LatticeDefine.FILL_MODE FillMode{ get;set;}
        /// <summary>
        /// 获取或设置呈现质量(默认为高质量呈现)
        /// </summary>
        System.Drawing.Drawing2D.CompositingQuality CompositingQuality{ get;set;}
        /// <summary>
        /// 获取或设置文字抗锯齿模式(默认为高抗性)
        /// </summary>
        System.Drawing.Text.TextRenderingHint TextRenderingHint{ get;set;}
        /// <summary>
        /// 获取或设置抗锯齿模式(默认为高抗锯齿模式)
        /// </summary>
        System.Drawing.Drawing2D.SmoothingMode SmoothingMode{ get;set;}
        /// <summary>
        /// 获取或设置水平定位点(默认为0)
        /// </summary>
        int HorizontalOffset{ get;set;}
        /// <summary>
        /// 获取或设置垂直定位点(默认为0)
        /// </summary>
        int VerticalOffset{ get;set;}
    }

    /// <summary>
    /// Character drawing settings that CharToBmp uses to size the canvas and the font.
    /// </summary>
    public interface ICharLattice : IBaseLattice
    {
        
        /// <summary>
		/// 获取或设置点阵大小(8,10,12,14,16或0位随机的)(已默认为随机的)
		/// </summary>
        LatticeDefine.LATTICE_SIZE LatticeSize { get; set; }
        /// <summary>
		/// 获取或设置字体系列
		/// </summary>
        string LatticeFontFamilyName { get; set; }
        /// <summary>
		/// 获取或设置字体样式
		/// </summary>
        FontStyle FontSytle { get; set; }
        /// <summary>
		/// 获取或设置横向随机点阵时的宽度(默认为8x16)
		/// </summary>
        int RandomSizeWidth { get; set; }
        /// <summary>
		/// 获取或设置横向随机点阵时的高度(默认为8x16)
		/// </summary>
        int RandomSizeHeight { get; set; }
        /// <summary>
        /// 获取或设置字体点阵缩放比例
        /// 注意：缩放后图像大小为 (点阵大小 * 缩放比例)
        /// </summary>
        float CharZoomScale { get; set; }
        /// <summary>
		/// 设置默认呈现质量
		/// </summary>
        void SetDefaultQuality();
        /// <summary>
		/// 根据指定字符生成字符图像
		/// </summary>
		/// <param name="cWord">要生成的欲字符</param>
		/// <returns>返回根据字符生成的字符图像</returns>
        Bitmap CharToBmp(char cWord);
    }


    /// <summary>
    /// Byte-array output. GetCharLattice is CharToBmp followed by GetImageLattice without
    /// conversion.
    /// </summary>
    public interface IFontLattice : ICharLattice, IBaseLattice
    {
        /// <summary>
		/// 根据字符生成其二值化数组
		/// </summary>
		/// <param name="cWord">要生成点阵的字符</param>
		/// <returns>返回生成的点阵数组</returns>
        byte[] GetCharLattice(char cWord);
      
        /// <summary>
		/// 根据图像生成其二值化数组
		/// </summary>
		/// <param name="image">要生成点阵的图像</param>
		/// <returns>返回生成的点阵数组</returns>
        byte[] GetImageLattice(Bitmap image);
         /// <summary>
		/// 根据图像生成其二值化数组
		/// </summary>
		/// <param name="image">要生成点阵的图像</param>
        /// <param name="toConvert">是否对图像进行二值化</param>
		/// <returns>返回生成的点阵数组</returns>
        byte[] GetImageLattice(Bitmap image, bool toConvert);

    }

    /// <summary>
    /// Text-picture output. The view methods follow the same scaling, conversion and scan order as
    /// the byte methods, but emit one string cell per dot instead of one bit.
    /// </summary>
    public interface ILatticeView : ICharLattice, IPhotoLattice, IBaseLattice
    {
        /// <summary>
		/// 获取或设置字符点阵显示字符串
		/// 
		/// 字符串值说明：
		///		“1” 代表生成字符点阵值为 BLACK_IDENTIFY 时各个点位置替换的字
		///		“2” 代表生成字符点阵值为 WHITE_IDENTIFY 时各个点位置替换的字
		/// 
		/// 注意：设置此值时重设“1”这个字符的值
		/// </summary>
        string ViewString { get; set; }
        /// <summary>
		/// 获取或设置字符点阵空白显示字符串
		/// 
		/// 注意：设置此值时重设“2”这个字符的值
		/// </summary>
        string BlankString { get; set; }
        /// <summary>
		/// 获取或设置字符点阵呈现分隔符
		/// </summary>
        string DivisionString { get; set; }
        /// <summary>
		/// 根据字符生成灯箱显示字符串
		/// </summary>
		/// <param name="cWord">要生成点阵显示的字符</param>
		/// <returns>返回生成的灯箱显示字符串</returns>
        string GetCharLatticeView(char cWord);

        /// <summary>
        /// 根据自定义点阵显示“1”字符字符串,“2” 空白字符串根据字符生成灯箱显示字符串
        /// </summary>
        /// <param name="cWord">要生成点阵显示的字符</param>
        /// <param name="viewStr">要点阵呈示的字符</param>
        /// <returns>返回生成的灯箱显示字符串</returns>
        string GetCharLatticeView(char cWord, string viewStr);
  
        /// <summary>
		/// 根据图像生成灯箱显示字符串
		/// </summary>
		/// <param name="image">要生成点阵显示的图像</param>
		/// <returns>返回生成的灯箱显示字符串</returns>
        string GetImageLatticeView(Bitmap image);

        /// <summary>
        /// 根据图像生成灯箱显示字符串
        /// </summary>
        /// <param name="image">要生成点阵显示的图像</param>
        /// <param name="toConvert">是否对图像进行二值化</param>
        /// <returns>返回生成的灯箱显示字符串</returns>
        string GetImageLatticeView(Bitmap image, bool toConvert);

        /// <summary>
        /// 根据图像生成灯箱显示字符串
        /// </summary>
        /// <param name="image">要生成点阵显示的图像</param>
        /// <param name="toConvert">是否对图像进行二值化</param>
        /// <param name="viewStr">要点阵呈示的字符</param>
        /// <returns>返回生成的灯箱显示字符串</returns>
        string GetImageLatticeView(Bitmap image, bool toConvert,string viewStr);
    }

    public interface IPhotoLattice : IBaseLattice
    {

        /// <summary>
        /// Picks the conversion run when toConvert is true. BY_BLACKWHITE selects
        /// ImageToBlackWhite; any other value selects ImageToGray.
        /// </summary>
        LatticeDefine.PHOTO_IDENTIFY_MODE PhotoIdentifyMode { get; set; }
        /// <summary>
		/// 获取或设置图像点阵识别颜色最小值
		/// </summary>
        int MinPhotoIdentifyColor { get; set; }
        /// <summary>
		/// 获取或设置图像点阵化时的缩放比例(默认为1)
		/// </summary>
        float PhotoZoomScale { get; set; }

    }


    /// <summary>
	/// 文字/图象点阵取模类
	/// * 默认组合点集为 0-横扫/高位在前/正白反黑 组合
	/// * 默认点阵大小为随机
	/// * 默认图像二值化模式为灰度图
	/// * 图像点阵化缩放比例默认为 1
	/// * 字符点阵化缩放比例默认为 1
	/// * 默认呈现显示字符 “*” 代表生成点阵值为 BLACK_IDENTIFY 时各个点位置呈现的字
	/// * 默认呈现显示字符 “_” 代表生成点阵值为 WHITE_IDENTIFY 时各个点位置呈现的字
	/// * 默认呈现分隔符 “,”
	/// * 默认字体 GDI+ 的 宋体
	/// * 默认呈现质量 TextRenderingHint.AntiAliasGridFit | CompositingQuality.HighQuality  | SmoothingMode.HighQuality
	/// </summary>
	public class LEDFontLattice : IFontLattice, ILatticeView, IDisposable
	{
        #region 内部属性
        /// <summary>
		/// 文字/图象点阵取模类的配置信息实例
		/// </summary>
		private LatticeDefine.FontLatticeSetting	m_Setting = null;

        /// <summary>
		/// 对象是否已被释放
		/// </summary>
		private bool							m_IsDisposed = false;


        /// <summary>
		/// 图像处理方法委托类型
		/// </summary>
		/// <param name="image">正在处理的图像</param>
		/// <returns>返回处理后的图像</returns>
		public delegate Bitmap ImageConvertHandler(Bitmap image);
		/// <summary>
		/// 图像处理方法
		/// </summary>
		private ImageConvertHandler				ImageConvertMethod = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// Private, so instances are made only through the static Create methods below.
        /// </summary>
        private LEDFontLattice()
		{
			#region 初始化所有的配置对象
			m_Setting = LatticeDefine.FontLatticeSetting.Create();
			#endregion
			#region 初始化取码方法委托
			// The delegate is chosen here from the initial mode and afterwards only by the
			// PhotoIdentifyMode setter. GetImageLattice and GetImageLatticeView call it without
			// checking the mode again, so the two must stay in step.
			switch(m_Setting.PhotoIdentifyMode)
			{
				case LatticeDefine.PHOTO_IDENTIFY_MODE.BY_BLACKWHITE :
					ImageConvertMethod = new ImageConvertHandler(ImageToBlackWhite);
					break;
				default :
					ImageConvertMethod = new ImageConvertHandler(ImageToGray);
					break;
			}
			#endregion

			#region 设置默认参数
			// Runs after Create, so the three rendering settings always start at the
			// SetDefaultQuality values, whatever Create stored.
			SetDefaultQuality();
			#endregion
		}
		/// <summary>
		/// 析构函数
		/// </summary>
		~LEDFontLattice()
		{
			// The finalizer delegates to Dispose; the m_IsDisposed flag makes a second call after
			// an explicit Dispose do nothing.
			Dispose();
		}
        #endregion
        #region  公开方法
        /// <summary>
        /// Each factory returns a fresh, independent instance typed as one interface; they differ
        /// only in which view of the object they hand out.
        /// </summary>
        public static IBaseLattice CreateBaseLattice()
        {
            return new LEDFontLattice();
        }
        public static ICharLattice CreateCharattice()
        {
            return new LEDFontLattice();
        }
        public static IPhotoLattice CreatePhotoLattice()
        {
            return new LEDFontLattice();
        }
        public static IFontLattice CreateFontLattice()
        {
            return new LEDFontLattice();
        }
        public static ILatticeView CreateLatticeView()
        {
            return new LEDFontLattice();
        }
        #endregion

        #region IBaseLattice 成员

        public LatticeDefine.SCAN_MODE ScanMode
        {
            get
            {
                return m_Setting.ScanMode;
            }
            set
            {
                m_Setting.ScanMode = value;
            }
        }

        public LatticeDefine.IDENTIFY_MODE IdentifyMode
        {
            get
            {
                return m_Setting.IdentifyMode;
            }
            set
            {
                m_Setting.IdentifyMode = value;
            }
        }

        public LatticeDefine.FILL_MODE FillMode
        {
            get
            {
                return m_Setting.FillMode;
            }
            set
            {
                m_Setting.FillMode = value;
            }
        }

        public System.Drawing.Text.TextRenderingHint TextRenderingHint
        {
            get
            {
                return m_Setting.TextRenderingHint;
            }
            set
            {
                m_Setting.TextRenderingHint=value;
            }
        }

        public System.Drawing.Drawing2D.CompositingQuality CompositingQuality
        {
            get
            {
                return m_Setting.CompositingQuality;
            }
            set
            {
                m_Setting.CompositingQuality = value;
            }
        }

        public System.Drawing.Drawing2D.SmoothingMode SmoothingMode
        {
            get
            {
                return m_Setting.SmoothingMode;
            }
            set
            {
                m_Setting.SmoothingMode = value;
            }
        }

        public int HorizontalOffset
        {
            get
            {
                return m_Setting.HorizontalOffset;
            }
            set
            {
                 m_Setting.HorizontalOffset = value;
            }
        }

        public int VerticalOffset
        {
            get
            {
                return m_Setting.VerticalOffset;
            }
            set
            {
                m_Setting.VerticalOffset = value;
            }
        }
        #endregion

        #region ICharLattice 成员

        public LatticeDefine.LATTICE_SIZE LatticeSize
        {
            get
            {
                return m_Setting.LatticeSize;
            }
            set
            {
                m_Setting.LatticeSize = value;
            }
        }

        public string LatticeFontFamilyName
        {
            get
            {
                return m_Setting.LatticeFontFamilyName;
            }
            set
            {
                // A null name and a name equal to the current one are both ignored, so this setter
                // never stores null.
                if (value != null && !value.Equals(m_Setting.LatticeFontFamilyName))
                {
                    m_Setting.LatticeFontFamilyName = value;
                }
            }
        }

        public FontStyle FontSytle
        {
            get
            {
                return m_Setting.FontStyle;
            }
            set
            {
                m_Setting.FontStyle = value;
            }
        }

        public float CharZoomScale
        {
            get
            {
                return m_Setting.CharZoomScale;
            }
            set
            {
                m_Setting.CharZoomScale = value;
            }
        }

        public int RandomSizeWidth
        {
            get
            {
                return m_Setting.RandomSizeWidth;
            }
            set
            {
                m_Setting.RandomSizeWidth = value;
            }
        }

        public int RandomSizeHeight
        {
            get
            {
                return m_Setting.RandomSizeHeight;
            }
            set
            {
                m_Setting.RandomSizeHeight = value;
            }
        }

        /// <summary>
        /// The caller owns the returned bitmap and must dispose it, as GetCharLattice and
        /// GetCharLatticeView do.
        /// </summary>
        public Bitmap CharToBmp(char cWord)
        {

            int width = 0;
            int height = 0;
            if (m_Setting.LatticeSize != LatticeDefine.LATTICE_SIZE.RANDOM)
            {
                // The enum value itself is cast and used as the side length in pixels, for both
                // width and height.
                width = height = (int)m_Setting.LatticeSize;
            }
            else
            {
                // For RANDOM, the separate width and height settings give a possibly non-square
                // cell such as 8 by 16.
                width = m_Setting.RandomSizeWidth;
                height = m_Setting.RandomSizeHeight;
            }

            int maxSize = Math.Max(width, height);
            // The font size in pixels is the larger side times CharZoomScale. With an 8 by 16 cell
            // it is 16 at scale 1, or 12 at scale 0.75.
            float fontSize = maxSize * m_Setting.CharZoomScale;

            // Drawing always happens on a square canvas of the larger side. A new Bitmap starts
            // fully transparent, so untouched pixels later read as ARGB 0, which counts as empty.
            Bitmap bigMap = new Bitmap(maxSize, maxSize);
            Graphics g = Graphics.FromImage(bigMap);
            g.TextRenderingHint = m_Setting.TextRenderingHint;
            g.CompositingQuality = m_Setting.CompositingQuality;
            g.SmoothingMode = m_Setting.SmoothingMode;

            Font cFont = new Font(m_Setting.LatticeFontFamilyName, fontSize, m_Setting.FontStyle,GraphicsUnit.Pixel);

            // The measured box is used only to center the glyph.
            SizeF cSize = g.MeasureString(cWord.ToString(), cFont);



            float cWidth = 0;
            float cHeight = 0;


            if (width != height)
            {
                // Centers the measured box inside the font square, then the font square inside the
                // canvas. Example: maxSize 16, fontSize 12 and measured width 8 give (12-8)/2 +
                // (16-12)/2 = 2 + 2 = 4.
                cWidth = ((fontSize - cSize.Width) / 2) + (maxSize - fontSize) / 2;
                // When the measured height exceeds the font size, the vertical centering term is
                // 0. The text top then sits at (maxSize - fontSize)/2 rather than being pushed
                // upward.
                cHeight = ((fontSize < cSize.Height) ? 0 : (fontSize - cSize.Height) / 2) + (maxSize - fontSize) / 2;
                g.DrawString(cWord.ToString(), cFont, Brushes.Black, cWidth, cHeight);
                cFont.Dispose();
                g.Dispose();

                Bitmap smallMap = new Bitmap(width, height);
                g = Graphics.FromImage(smallMap);
                // DrawImage with a destination rectangle scales the whole square canvas into width
                // by height. For an 8 by 16 cell, the 16 by 16 drawing is squeezed to 8 wide. Here
                // the offsets move that rectangle instead of the text.
                g.DrawImage(bigMap, new Rectangle(new Point(m_Setting.HorizontalOffset, m_Setting.VerticalOffset), new Size(smallMap.Width, smallMap.Height)));
                g.Dispose();
                bigMap.Dispose();
                g = null;
                return smallMap;
            }
            else
            {
                // In the square case no resampling follows, so the offsets are added directly to
                // the text position.
                cWidth = m_Setting.HorizontalOffset
                    + ((fontSize - cSize.Width) / 2)
                    + (maxSize - fontSize) / 2;

                cHeight = m_Setting.VerticalOffset
                    + ((fontSize < cSize.Height) ? 0 : (fontSize - cSize.Height) / 2)
                    + (maxSize - fontSize) / 2;

                g.DrawString(cWord.ToString(), cFont, Brushes.Black, cWidth, cHeight);
                cFont.Dispose();
                g.Dispose();
                g = null;
                // The drawing canvas itself is the result; only the font and graphics are
                // released.
                return bigMap;
            }
        }
        #endregion

        #region IFontLattice 成员

        public void SetDefaultQuality()
        {
            m_Setting.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            m_Setting.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            m_Setting.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        }

        public float PhotoZoomScale
        {
            get
            {
                return m_Setting.PhotoZoomScale;
            }
            set
            {
                m_Setting.PhotoZoomScale = value;
            }
        }

        public LatticeDefine.PHOTO_IDENTIFY_MODE PhotoIdentifyMode
        {
            get
            {
                return m_Setting.PhotoIdentifyMode;
            }
            set
            {
                if (m_Setting.PhotoIdentifyMode != value)
                {
                    m_Setting.PhotoIdentifyMode = value;
                    #region 设置二值化方法
                    switch (m_Setting.PhotoIdentifyMode)
                    {
                        case LatticeDefine.PHOTO_IDENTIFY_MODE.BY_BLACKWHITE:
                            ImageConvertMethod = new ImageConvertHandler(ImageToBlackWhite);
                            break;
                        default:
                            ImageConvertMethod = new ImageConvertHandler(ImageToGray);
                            break;
                    }
                    #endregion
                }
            }
        }

        public int MinPhotoIdentifyColor
        {
            get 
            {
                return m_Setting.MinPhotoIdentifyColor;
            }
            set
            {
                m_Setting.MinPhotoIdentifyColor = value;
            }
        }

        /// <summary>
        /// Reads the character picture without running the conversion delegate, then disposes the
        /// temporary bitmap.
        /// </summary>
        public byte[] GetCharLattice(char cWord)
        {
            Bitmap bitmap = CharToBmp(cWord);
            byte[] Lattice = GetImageLattice(bitmap);
            bitmap.Dispose();
            bitmap = null;
            return Lattice;
        }

        /// <summary>
		/// 根据图像生成其二值化数组
		/// </summary>
		/// <param name="image">要生成点阵的图像</param>
		/// <returns>返回生成的点阵数组</returns>
        public byte[] GetImageLattice(Bitmap image)
        {
            return GetImageLattice(image, false);
        }

		/// <summary>
		/// 根据图像生成其二值化数组
		/// </summary>
		/// <param name="image">要生成点阵的图像</param>
        /// <param name="toConvert">是否对图像进行二值化</param>
		/// <returns>返回生成的点阵数组</returns>
		public byte[] GetImageLattice(Bitmap image, bool toConvert)
		{
			// A null image yields null, not an empty array.
			if(image == null)
			{
				return null;
			}
			// Only a scale other than exactly 1 makes a resized copy. Sizes truncate, so a 10 by
			// 10 image at 0.75 becomes 7 by 7. The copy is disposed at the end, and the caller's
			// bitmap is not touched by the scaling.
			if(m_Setting.PhotoZoomScale != 1)
			{
				int width = (int)(image.Width*m_Setting.PhotoZoomScale);
				int height = (int)(image.Height*m_Setting.PhotoZoomScale);

                Bitmap image2 = new Bitmap(width,height);
				Graphics g = Graphics.FromImage(image2);
				g.DrawImage(image,new Rectangle(new Point(0,0),new Size(image2.Width,image2.Height)));
				g.Dispose();
				g = null;
				image = image2;
			}
			if(toConvert)
			{
				// Both converters rewrite pixels in place and return the same bitmap. With a scale
				// of exactly 1, this alters the caller's image.
				image = ImageConvertMethod(image);	
			}
			// Byte count for one bit per pixel, rounded up. Example: 8x16 gives (128-1)/8 = 15,
			// plus 1 = 16 bytes; 5x5 gives (25-1)/8 = 3, plus 1 = 4 bytes.
			int count = (image.Width * image.Height - 1) / 8 + 1;
			byte[] Lattice = new byte[count];
			ArrayList DianArray = new ArrayList();
			// Horizontal reads rows top to bottom, each row left to right. Any other mode reads
			// columns left to right, each column top to bottom.
			switch(m_Setting.ScanMode)
			{
				case LatticeDefine.SCAN_MODE.Horizontal :
					for(int y =0;y < image.Height;y++)
					{
						for(int x =0;x < image.Width ;x++)
						{
							// Any nonzero ARGB value is a dot, including opaque black text and
							// faint anti-aliased edges; only transparent black is empty.
							if (image.GetPixel(x,y).ToArgb() != 0)
							{
								DianArray.Add(true);
							}
                            else
							{
								DianArray.Add(false);
							}
						}
					}
					break;
				default :
					for(int x = 0;x < image.Width ; x++)
					{
						for(int y =0 ;y < image.Height; y++)
						{
							if (image.GetPixel(x,y).ToArgb() != 0)
							{
								DianArray.Add(true);
							}
							else
							{
								DianArray.Add(false);
							}
						}
					}
					break;
			}
			#region 开始采样字符
			int index = 0;
			byte bitpos = 8;
			switch(m_Setting.FillMode)
			{
				case LatticeDefine.FILL_MODE.FirstHighBit :
					// FirstHighBit places the first dot of each group of eight in bit 8 (0x80) and
					// moves down to bit 1. Example: dots on, off, on give 0xA0.
					for(int i=0;i<DianArray.Count;i++)
					{
						Lattice[index] = SetByteBit(Lattice[index],bitpos , (bool)DianArray[i]);
						bitpos--;
						if (bitpos==0)
						{
							index++;
							bitpos = 8;
						}
					}
					break; 

				default :
					// Other modes fill from bit 1 (0x01) upward, so the same dots on, off, on give
					// 0x05.
					index = 0;
					bitpos = 1;
					for(int i=0;i<DianArray.Count;i++)
					{
						Lattice[index] =  SetByteBit(Lattice[index],bitpos , (bool)DianArray[i]);
						bitpos++;
						if (bitpos > 8)
						{
							index++;
							bitpos = 1;
						}
					}
					break; 
			}
			
			// BLANK_IDENTIFY inverts every byte after packing. This includes the unused padding
			// bits of the last byte, which then become 1. Example: 0xA0 becomes 0x5F.
			if (m_Setting.IdentifyMode == LatticeDefine.IDENTIFY_MODE.BLANK_IDENTIFY)
			{
				for(int i = 0; i < Lattice.Length; i++)
				{
					Lattice[i] = (byte)(Lattice[i] ^ 255);
				}
			}
			// Disposes only the scaled copy; when the scale is 1, image is still the caller's
			// bitmap.
			if(m_Setting.PhotoZoomScale != 1)
			{
				image.Dispose();
			}
			return Lattice;
			#endregion
		}

        #endregion

        #region ILatticeView 成员

        public string ViewString
        {
            get
            {
                return m_Setting.ViewString;
            }
            set
            {
                m_Setting.ViewString = value;

            }
        }

        public string BlankString
        {
            get
            {
                return m_Setting.BlankString;

            }
            set
            {

                m_Setting.BlankString = value;
            }
        }

        public string DivisionString
        {
            get
            {
                return m_Setting.DivisionString;
            }
            set
            {
                m_Setting.DivisionString = value;
            }
        }

        public string GetCharLatticeView(char cWord)
        {
            // Uses the stored ViewString as the dot text.
            return GetCharLatticeView(cWord, m_Setting.ViewString);
        }
        /// <summary>
        /// viewStr replaces ViewString for this call only; BlankString still comes from the
        /// settings.
        /// </summary>
        public string GetCharLatticeView(char cWord,string viewStr)
        {
            Bitmap bitmap = CharToBmp(cWord);
            string Lattice = GetImageLatticeView(bitmap,false,viewStr);
            bitmap.Dispose();
            bitmap = null;
            return Lattice;
        }

        public string GetImageLatticeView(Bitmap image)
        {
            return GetImageLatticeView(image, false);
        }

        public string GetImageLatticeView(Bitmap image, bool toConvert)
        {
            return GetImageLatticeView(image, toConvert, m_Setting.ViewString);
        }
        public string GetImageLatticeView(Bitmap image,bool toConvert,string viewStr)
		{
			// Same null rule as GetImageLattice: null in, null out.
			if(image == null)
			{
				return null;
			}
			// Same scaling and conversion as GetImageLattice, with the same effect on the caller's
			// bitmap when the scale is 1.
			if(m_Setting.PhotoZoomScale != 1)
			{
				int width = (int)(image.Width*m_Setting.PhotoZoomScale);
				int height = (int)(image.Height*m_Setting.PhotoZoomScale);

                Bitmap image2 = new Bitmap(width,height);
				Graphics g = Graphics.FromImage(image2);
				g.DrawImage(image,new Rectangle(new Point(0,0),new Size(image2.Width,image2.Height)));
				g.Dispose();
				g = null;
				image = image2;
			}
			if(toConvert)
			{
				image = ImageConvertMethod(image);	
			}
			StringBuilder Builder = new StringBuilder();
			string rowString = null;
            string offString = m_Setting.BlankString;        
            string onString = viewStr;
            // This initial value is overwritten for every pixel before it is used.
            string strResult = offString;
			// In Horizontal mode each output line is one image row; otherwise each line is one
			// image column read top to bottom, so the text picture is the image transposed.
			switch(m_Setting.ScanMode)
			{
				case LatticeDefine.SCAN_MODE.Horizontal :
					for(int y = 0; y < image.Height; y++)
					{
                        rowString = null;
						for(int x = 0; x < image.Width; x ++)
						{
							// Under BLANK_IDENTIFY the two strings trade places: dots show
							// BlankString and empty pixels show viewStr. Repeating the swap for
							// every pixel yields the same pair each time.
							if(m_Setting.IdentifyMode == LatticeDefine.IDENTIFY_MODE.BLANK_IDENTIFY)
							{
								offString = viewStr;
                                onString = m_Setting.BlankString;
							}
							if (image.GetPixel(x,y).ToArgb() != 0)
							{
								strResult = onString;
							}
							else
							{	
								strResult = offString;
							}
							
							switch(m_Setting.FillMode)
							{
								case LatticeDefine.FILL_MODE.FirstHighBit :
									// FirstHighBit builds rows left to right, one cell per dot,
									// with a separator between cells and a line break after the
									// last.
									rowString = rowString + (x == 0 ? null : m_Setting.DivisionString) + strResult;
									if (x == image.Width - 1)
									{
										rowString = rowString + "\r\n";
									}
									break;
								default :
									// Other fill modes prepend each cell, so the line reads right
									// to left. Example: dots on, off, off with "*", "_" and ","
									// give "_,_,*" plus a line break, where FirstHighBit gives
									// "*,_,_".
									rowString = strResult + (x == 0 ? null : m_Setting.DivisionString) + rowString;
									if (x == image.Width - 1)
									{
										rowString = rowString + "\r\n";
									}
									break;
							}
							
						}
                        // rowString is reset to null before each row so cells never carry over.
                        // Concatenating null adds nothing, so the first cell starts the string.
                        Builder.Append(rowString);
					}
					break;
				default :
					// Column order applies the same cell and separator rules per column.
					for(int x = 0;x < image.Width ; x++)
					{
                        rowString = null;
						for(int y =0; y < image.Height ; y++)
						{
							if(m_Setting.IdentifyMode == LatticeDefine.IDENTIFY_MODE.BLANK_IDENTIFY)
							{
                                offString = viewStr;
                                onString = m_Setting.BlankString;                               
							}
							if (image.GetPixel(x,y).ToArgb() != 0)
							{
								strResult = onString;
							}
							else
							{
                                strResult = offString;
							}
							switch(m_Setting.FillMode)
							{
								case LatticeDefine.FILL_MODE.FirstHighBit :
									rowString = rowString + (y == 0 ? null : m_Setting.DivisionString) + strResult;
									if (y == image.Height - 1)
									{
										rowString = rowString + "\r\n";
									}
									break;
								default :
									rowString = strResult + (y == 0 ? null : m_Setting.DivisionString) + rowString;
									if (y == image.Height - 1)
									{
										rowString = rowString + "\r\n";
									}
									break;
							}
						}
                        Builder.Append(rowString);
					}
					break;
			}
			if(m_Setting.PhotoZoomScale != 1)
			{
				image.Dispose();
			}
			// Every line, including the last, ends with a CR LF pair.
			return Builder.ToString();
		}
        
        #endregion

        #region IDisposable 成员
        /// <summary>
        /// Clears the settings and delegate under a lock on the instance. After this, every
        /// property and generation method dereferences a null settings object and throws.
        /// </summary>
        public void Dispose()
		{
			lock(this)
			{
				if(m_IsDisposed) return;	
				ImageConvertMethod = null;
				m_Setting = null;
				m_IsDisposed = true;	
			}	
		}
        #endregion
    
		#region 内部方法
		/// <summary>
		/// bitPos counts from 1 (lowest bit, 0x01) to 8 (highest, 0x80); 0 or anything above 8
		/// returns data unchanged. The target bit is cleared first and then set from value, so an
		/// existing 1 can be turned off. Example: data 0x00, bitPos 8, true gives 0x80.
		/// </summary>
		private static byte SetByteBit(byte data,byte bitPos,bool value)
		{
			if(bitPos == 0 || bitPos >8) return data;
			return (byte)((~(1 << (bitPos - 1))) & data | ((value == true ? 1:0) << (bitPos - 1)));
		}
        # endregion
        /// <summary>
		/// 将指定图像转变成二值化图像
		/// </summary>
		/// <param name="image">需要处理的图像</param>
		/// <returns>返回处理后的图像</returns>
		public Bitmap ImageToBlackWhite(Bitmap image)
		{
			// A null image is returned as null and nothing else happens.
			if(image == null)
			{
				return null;
			}
			for(int x = 0;x < image.Width;x++)
			{
				for(int y = 0;y < image.Height;y++)
				{
					int r,g,b;			
					Color newColor;
					r = image.GetPixel(x,y).R ;				
					g = image.GetPixel(x,y).G ;
					b = image.GetPixel(x,y).B ;           
					// Averages with integer division before widening to double, so 100, 101, 101
					// gives 100, not 100.67.
					double gray =(r+ g+ b) / 3;
					// Pixels strictly brighter than MinPhotoIdentifyColor become opaque white,
					// which the lattice reads as a dot; the rest become ARGB 0 and read as empty.
					// So bright areas, not dark ones, become dots.
					if(gray > m_Setting.MinPhotoIdentifyColor)
					{
						newColor = Color.FromArgb(255,255,255,255);
					}
					else
					{
						newColor = Color.FromArgb(0,0,0,0);
					}
					image.SetPixel(x,y, newColor);
				}
			}
			return image; 
		}
      
        /// <summary>
		/// 将指定图像转变成灰度图像
		/// </summary>
		/// <param name="image">需要处理的图像</param>
		/// <returns>返回处理后的图像</returns>
		public Bitmap ImageToGray(Bitmap image)
		{
			// A null image is returned as null and nothing else happens.
			if(image == null)
			{
				return null;
			}
			for(int x = 0;x < image.Width;x++)
			{
				for(int y = 0;y < image.Height;y++)
				{

					int r,g,b;			
					Color newColor;
					r = image.GetPixel(x,y).R ;				
					g = image.GetPixel(x,y).G ;
					b = image.GetPixel(x,y).B ;           
					// Weighted luma, truncated. Example: 200, 100, 50 gives 59.8 + 58.7 + 5.7 =
					// 124.2, stored as 124.
					int gray = (int)(0.299 * r + 0.587 * g + 0.114 * b);
					// Every kept pixel has alpha 255 and so reads as a dot. For the lattice, this
					// conversion is therefore a threshold on weighted luma, where
					// ImageToBlackWhite thresholds the plain average; only the stored gray levels
					// differ further.
					if(gray > m_Setting.MinPhotoIdentifyColor)
					{
						newColor = Color.FromArgb(255,gray,gray,gray);
					}
					else
					{
						newColor = Color.FromArgb(0,0,0,0);
					}
					image.SetPixel(x,y, newColor);
				}
			}
			return image;
			
		}
       
	}
}
