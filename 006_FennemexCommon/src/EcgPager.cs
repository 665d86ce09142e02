/*
 * Holds the paging state of an ECG view: the page sizes offered under the current lead mode, the
 * chosen page size, the chosen page index and the drawing rectangle. Each setter only stores the
 * value, so callers must keep PageIndex and PageCount in range.
 */
using System.Drawing;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    /// <summary>
    /// 心电页定义
    /// </summary>
    public class EcgPager
    {
        /// <summary>
        /// 不同导联模式下，表示心电页支持的选择的页大小
        /// </summary>
        public int[] PageSizes
        {
            get
            {
                return pageSizes;
            }
            set
            {
                if (pageSizes != value)
                {
                    pageSizes = value;
                }
            }
        }
        /// <summary>
        /// Starts as a one-element array holding zero. For arrays the setter's inequality test
        /// compares references, so any other array instance replaces it, even one with equal
        /// contents.
        /// </summary>
        private int[] pageSizes = new int[1];
        /// <summary>
        /// 选择的心电页大小
        /// </summary>
        public int PageCount
        {
            get
            {
                return pageCount;
            }
            set
            {
                if (pageCount != value)
                {
                    pageCount = value;
                }
            }
        }
        private int pageCount = 1;
        /// <summary>
        /// 选择的心电图页下标
        /// </summary>
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }
            set
            {
                if (pageIndex != value)
                {
                    pageIndex = value;
                }
            }
        }
        private int pageIndex;
        /// <summary>
        /// 心电页的渲染区域
        /// </summary>
        public Rectangle RenderRectangle
        {
            get
            {
                return renderRectangle;
            }
            set
            {
                if (renderRectangle != value)
                {
                    renderRectangle = value;
                }
            }
        }
        /// <summary>
        /// Starts with zero location and size until assigned; Rectangle inequality compares
        /// position and size by value.
        /// </summary>
        private Rectangle renderRectangle;
    }
}
