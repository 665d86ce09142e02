/*
 * Holds the data for a background grid without drawing anything. GridMark describes one grid line
 * by its position, colour and whether it is dashed. BackgroundGrid groups an image with one list
 * of marks for the X axis and one for the Y axis. Every property is a plain field wrapper with no
 * checks, so any value, including null lists, is accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Newtonsoft.Json;

namespace Fennemex.Common
{
    public class GridMark
    {
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        private float position;

        public float Position
        {
            get { return position; }
            set { position = value; }
        }
        private Color gridColor;

        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }
        private bool dashedLine;

        public bool DashedLine
        {
            get { return dashedLine; }
            set { dashedLine = value; }
        }

        /// <summary>
        /// Every new mark starts with the shared SAMPLE_GRID_COLOR, and Index keeps its default of
        /// 0 until a caller sets it.
        /// </summary>
        public GridMark(float pos, bool dashedLine = false)
        {
            Position = pos;
            DashedLine = dashedLine;
            GridColor = SysConstants.SAMPLE_GRID_COLOR;
        }
    }

    public class BackgroundGrid
    {
        private Image gridImage;

        public Image GridImage
        {
            get { return gridImage; }
            set { gridImage = value; }
        }

        private List<GridMark> xMarkList;

        public List<GridMark> XMarkList
        {
            get { return xMarkList; }
            set { xMarkList = value; }
        }
        private List<GridMark> yMarkList;

        public List<GridMark> YMarkList
        {
            get { return yMarkList; }
            set { yMarkList = value; }
        }

        /// <summary>
        /// GridImage and both mark lists stay null here, so callers must assign them before adding
        /// marks or reading them.
        /// </summary>
        public BackgroundGrid()
        {
        }
    }
}
