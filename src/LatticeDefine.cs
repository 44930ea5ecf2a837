using System.Drawing;

namespace Lattice
{
    /// <summary>
    /// 文字/图象点阵取模的定义(模式枚举与配置信息)
    /// </summary>
    public class LatticeDefine
    {
        #region 枚举定义
        /// <summary>
        /// 扫描模式
        /// </summary>
        public enum SCAN_MODE
        {
            /// <summary>
            /// 横扫(逐行扫描)
            /// </summary>
            Horizontal = 0,
            /// <summary>
            /// 竖扫(逐列扫描)
            /// </summary>
            Vertical = 1
        }

        /// <summary>
        /// 采样顺序
        /// </summary>
        public enum FILL_MODE
        {
            /// <summary>
            /// 高位在前
            /// </summary>
            FirstHighBit = 0,
            /// <summary>
            /// 低位在前
            /// </summary>
            FirstLowBit = 1
        }

        /// <summary>
        /// 采样模式
        /// </summary>
        public enum IDENTIFY_MODE
        {
            /// <summary>
            /// 正白反黑(按绘制的点取值)
            /// </summary>
            BLACK_IDENTIFY = 0,
            /// <summary>
            /// 取反(点阵值按位取反)
            /// </summary>
            BLANK_IDENTIFY = 1
        }

        /// <summary>
        /// 点阵大小(值即为点数)
        /// </summary>
        public enum LATTICE_SIZE
        {
            /// <summary>
            /// 随机的(使用 RandomSizeWidth x RandomSizeHeight)
            /// </summary>
            RANDOM = 0,
            /// <summary>
            /// 8x8
            /// </summary>
            SIZE_8 = 8,
            /// <summary>
            /// 10x10
            /// </summary>
            SIZE_10 = 10,
            /// <summary>
            /// 12x12
            /// </summary>
            SIZE_12 = 12,
            /// <summary>
            /// 14x14
            /// </summary>
            SIZE_14 = 14,
            /// <summary>
            /// 16x16
            /// </summary>
            SIZE_16 = 16
        }

        /// <summary>
        /// 图像二值化模式
        /// </summary>
        public enum PHOTO_IDENTIFY_MODE
        {
            /// <summary>
            /// 灰度图
            /// </summary>
            BY_GRAY = 0,
            /// <summary>
            /// 黑白图
            /// </summary>
            BY_BLACKWHITE = 1
        }
        #endregion

        /// <summary>
        /// 文字/图象点阵取模类的配置信息
        /// </summary>
        public class FontLatticeSetting
        {
            #region 构造函数
            private FontLatticeSetting()
            {
                #region 设置默认参数
                ScanMode = SCAN_MODE.Horizontal;
                IdentifyMode = IDENTIFY_MODE.BLACK_IDENTIFY;
                FillMode = FILL_MODE.FirstHighBit;
                HorizontalOffset = 0;
                VerticalOffset = 0;
                LatticeSize = LATTICE_SIZE.RANDOM;
                LatticeFontFamilyName = "宋体";
                FontStyle = FontStyle.Regular;
                CharZoomScale = 1;
                RandomSizeWidth = 8;
                RandomSizeHeight = 16;
                PhotoZoomScale = 1;
                PhotoIdentifyMode = PHOTO_IDENTIFY_MODE.BY_GRAY;
                MinPhotoIdentifyColor = 128;
                ViewString = "*";
                BlankString = "_";
                DivisionString = ",";
                #endregion
            }

            /// <summary>
            /// 创建一个带默认参数的配置信息实例
            /// </summary>
            public static FontLatticeSetting Create()
            {
                return new FontLatticeSetting();
            }
            #endregion

            #region 配置信息
            /// <summary>
            /// 扫描模式(默认为横扫)
            /// </summary>
            public SCAN_MODE ScanMode { get; set; }
            /// <summary>
            /// 采样模式(默认为正白反黑)
            /// </summary>
            public IDENTIFY_MODE IdentifyMode { get; set; }
            /// <summary>
            /// 采样顺序(默认为高位在前)
            /// </summary>
            public FILL_MODE FillMode { get; set; }
            /// <summary>
            /// 文字抗锯齿模式
            /// </summary>
            public System.Drawing.Text.TextRenderingHint TextRenderingHint { get; set; }
            /// <summary>
            /// 呈现质量
            /// </summary>
            public System.Drawing.Drawing2D.CompositingQuality CompositingQuality { get; set; }
            /// <summary>
            /// 抗锯齿模式
            /// </summary>
            public System.Drawing.Drawing2D.SmoothingMode SmoothingMode { get; set; }
            /// <summary>
            /// 水平定位点(默认为0)
            /// </summary>
            public int HorizontalOffset { get; set; }
            /// <summary>
            /// 垂直定位点(默认为0)
            /// </summary>
            public int VerticalOffset { get; set; }
            /// <summary>
            /// 点阵大小(默认为随机的)
            /// </summary>
            public LATTICE_SIZE LatticeSize { get; set; }
            /// <summary>
            /// 字体系列(默认为宋体)
            /// </summary>
            public string LatticeFontFamilyName { get; set; }
            /// <summary>
            /// 字体样式(默认为常规)
            /// </summary>
            public FontStyle FontStyle { get; set; }
            /// <summary>
            /// 字体点阵缩放比例(默认为1)
            /// </summary>
            public float CharZoomScale { get; set; }
            /// <summary>
            /// 随机点阵时的宽度(默认为8)
            /// </summary>
            public int RandomSizeWidth { get; set; }
            /// <summary>
            /// 随机点阵时的高度(默认为16)
            /// </summary>
            public int RandomSizeHeight { get; set; }
            /// <summary>
            /// 图像点阵化时的缩放比例(默认为1)
            /// </summary>
            public float PhotoZoomScale { get; set; }
            /// <summary>
            /// 图像二值化模式(默认为灰度图)
            /// </summary>
            public PHOTO_IDENTIFY_MODE PhotoIdentifyMode { get; set; }
            /// <summary>
            /// 图像点阵识别颜色最小值(默认为128)
            /// </summary>
            public int MinPhotoIdentifyColor { get; set; }
            /// <summary>
            /// 点阵显示字符串(默认为“*”)
            /// </summary>
            public string ViewString { get; set; }
            /// <summary>
            /// 点阵空白显示字符串(默认为“_”)
            /// </summary>
            public string BlankString { get; set; }
            /// <summary>
            /// 点阵呈现分隔符(默认为“,”)
            /// </summary>
            public string DivisionString { get; set; }
            #endregion
        }
    }
}
