/*
 * Holds, as plain mutable properties, a set of drawing values: a lead index, row and column
 * indices, a status flag, a rectangle, a name label, a canvas, render settings and an array of
 * data points. Every property passes straight through to its private field with no checks or
 * logic.
 */
using System.Drawing;
using System.Windows.Forms;
using Fennemex.Utilities;

namespace Fennemex.Common
{
    public class GraphicsInfo
    {
        private int lead_index;
        public int LeadIndex
        {
            get { return lead_index; }
            set { lead_index = value; }
        }

        private int row_index;
        public int RowIndex
        {
            get { return row_index; }
            set { row_index = value; }
        }

        private int col_index;
        public int ColIndex
        {
            get { return col_index; }
            set { col_index = value; }
        }

        private bool lead_status;
        public bool LeadStatus
        {
            get { return lead_status; }
            set { lead_status = value; }
        }

        private Rectangle rect;
        public Rectangle Rect
        {
            get { return rect; }
            set { rect = value; }
        }

        private Label lead_name_label;
        public Label LeadNameLabel
        {
            get { return lead_name_label; }
            set { lead_name_label = value; }
        }

        private EcgCanvas canvas;
        public EcgCanvas Canvas
        {
            get { return canvas; }
            set { canvas = value; }
        }

        /// <summary>
        /// Only a reference is kept. This class never disposes the RenderUnitInfo even though that
        /// type is disposable, so its owner must do so.
        /// </summary>
        private RenderUnitInfo render_info;
        public RenderUnitInfo CurrentRenderInfo
        {
            get { return render_info; }
            set { render_info = value; }
        }

        /// <summary>
        /// Arrays are reference types, so the stored array is the caller's own instance. Changes
        /// made through another reference show up here.
        /// </summary>
        private PointD[] ecg_data;
        public PointD[] DataList
        {
            get { return ecg_data; }
            set { ecg_data = value; }
        }

        /// <summary>
        /// Leaves references null, indices zero, the status false and Rect empty until callers
        /// assign them.
        /// </summary>
        public GraphicsInfo()
        {

        }
    }
}
