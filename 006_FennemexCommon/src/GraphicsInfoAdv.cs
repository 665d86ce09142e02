/*
 * Groups what one lead needs on screen: its index, a pixel rectangle, a label for its name, its
 * canvas and its current render info. Each property is a plain field accessor, and nothing here
 * disposes the label, canvas or render info.
 */
namespace Fennemex.Common
{
    public class GraphicsInfoAdv
    {
        int _leadIndex;
        public int LeadIndex { get { return _leadIndex; } set { _leadIndex = value; } }

        System.Drawing.Rectangle _rect;
        public System.Drawing.Rectangle Rect { get { return _rect; } set { _rect = value; } }

        System.Windows.Forms.Label _LeadNameLabel;
        public System.Windows.Forms.Label LeadNameLabel { get { return _LeadNameLabel; } set { _LeadNameLabel = value; } }

        EcgCanvasAdv _EcgCanvas;
        public EcgCanvasAdv Canvas { get { return _EcgCanvas; } set { _EcgCanvas = value; } }

        RenderUnitInfoAdv _currentRenderInfo;
        public RenderUnitInfoAdv CurrentRenderInfo { get { return _currentRenderInfo; } set { _currentRenderInfo = value; } }
    }
}
