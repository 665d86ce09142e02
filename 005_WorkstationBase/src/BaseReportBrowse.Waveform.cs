/*
 * Lays out and draws the ECG waveform view of the report browser, and copies report data into
 * patient and diagnosis records. setLeadDataInfo gives each related lead a cell on picBoard and
 * stores it in _graphicsInfo keyed by lead index. It then calls setCanvas, which draws the shared
 * grid background and gives every cell an EcgCanvas holding its slice of that grid. drawWaveData
 * renders _ecgData into those canvases through drawWave, starting at the horizontal scroll bar
 * position, and sizes the scroll bar; refreshWaveform repeats this on demand. The layout must be
 * built before any drawing, because drawWave looks up each lead's cell by index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.DAL;
using Fennemex.Utilities;

namespace Workstation.Base
{
    /// <summary>
    /// Description: 查看基类
    /// </summary>
    public partial class BaseReportBrowse : BaseDialogForm
    {
        #region 右侧视图
        #region 设置画布
        /// <summary>
        /// Rebuilds the per-lead layout from scratch. It must run before drawWave, which indexes
        /// _graphicsInfo by every related lead's Index.
        /// </summary>
        protected virtual void setLeadDataInfo()
        {
            /**释放原有画布*/
            if (_graphicsInfo != null && _graphicsInfo.Count > 0)
            {
                // Disposes the canvases of the previous layout before the map is cleared, since
                // setCanvas creates new ones for every cell.
                foreach (KeyValuePair<int, GraphicsInfo> item in _graphicsInfo)
                {
                    if (item.Value != null && item.Value.Canvas != null)
                        item.Value.Canvas.Dispose();
                }
            }
            _graphicsInfo.Clear();

            /**设置参数*/
            var pixelTimeRatio = _waveSettings.ScanSpeed;          //一秒种在波形图上所需像素的个数，与走纸速度有关
            var pixelWaveRatio = pixelTimeRatio / _reportInfo.EcgFileInfo.SamplingRate;  //导联波形幅值与时间之间的比例

            /**计算layout*/
            _layout = CommonFuns.GetLayoutTuple(_waveSettings.GetLayoutIndex(_sampleSettings.LeadMode));
            int xLimit = _layout.Item1;
            int yLimit = _layout.Item2;
            int yCount = _layout.Item3;
            // The layout tuple is read as rows per column, number of columns, and extra full-width
            // rows below the grid. Board height is split over grid rows plus extra rows, so a
            // layout of (6, 2, 1) on a 700-pixel board gives cells 100 pixels high.
            int cellWidth = picBoard.Width / yLimit;
            int cellHeight = picBoard.Height / (xLimit + yCount);

            /**确定画布最大容量*/
            _capacity = (int)(picBoard.Width / (pixelWaveRatio * SysConstants.PIX_SCALE)); //最小比例1：0.25，即1mm仅容纳一个点坐标

            /**设置图形显示信息*/
            int xAxis = 0, yAxis = 0;
            bool inGrid;
            // Leads fill the grid column by column in list order, and every lead after the last
            // grid cell gets a full-width row of its own. With (6, 2, 1) and 13 leads, leads 1-6
            // go to column 0, leads 7-12 to column 1, and the 13th spans row 6.
            foreach (Lead leadIndex in _sampleSettings.RelatedLeads)
            {
                inGrid = xAxis < xLimit;
                GraphicsInfo info = new GraphicsInfo();
                info.LeadIndex = leadIndex.Index;
                info.RowIndex = xAxis;
                info.ColIndex = yAxis;

                // Keyed by the lead's full Index, which setCanvas and drawWave use to find this
                // entry again; a duplicate index would overwrite the earlier cell.
                _graphicsInfo[leadIndex.Index] = info;

                info.Rect = new Rectangle((yAxis * cellWidth),
                                          xAxis * cellHeight, inGrid ? cellWidth : picBoard.Width,
                                          cellHeight);

                // A lead placed outside the grid moves the cursor to the next full-width row.
                // Otherwise the cursor moves down, then to the top of the next column, and after
                // the last grid cell it jumps to row xLimit, the first full-width row.
                if (!inGrid)
                {
                    yAxis = 0;
                    xAxis++;
                }
                else if (xAxis < xLimit - 1)
                    xAxis++;
                else if (yAxis < yLimit - 1)
                {
                    yAxis++;
                    xAxis = 0;
                }
                else
                {
                    xAxis++;
                    yAxis = 0;
                }
            }

            setCanvas();
        }
        /// <summary>
        /// 设置画布
        /// </summary>
        protected virtual void setCanvas()
        {
            /**设置画布的最大容量*/
            _capacity = (int)Math.Ceiling(_waveSettings.ChannelWidth * 25 * _waveSettings.ScanSpeed * SysConstants.PIX_SCALE);

            //是否画网格线
            if (_hideGrid)
            {
                // With the grid hidden the background is a blank bitmap of the board size, so the
                // per-cell slices below still have a source to copy from.
                _backGridImage = new Bitmap(picBoard.Width, picBoard.Height);
            }
            else
            {
                List<GridMark> grid1, grid2;
                _backGridImage = EcgCanvas.DrawGridLines(picBoard.Width, picBoard.Height, out grid1, out grid2, true);
            }
            picBoard.BackgroundImage = _backGridImage;

            //设置画布
            if (_graphicsInfo == null || _graphicsInfo.Count <= 0)
                return;
            // Each cell gets its own canvas placed at its rectangle. First throws if a key has no
            // matching lead, which holds only while _graphicsInfo was built from this same
            // RelatedLeads list.
            foreach (KeyValuePair<int, GraphicsInfo> item in _graphicsInfo)
            {
                GraphicsInfo graphicItem = item.Value;

                if (graphicItem == null)
                    continue;

                Lead lead = _sampleSettings.RelatedLeads.First(x => x.Index == item.Key);
                Rectangle rect = graphicItem.Rect;
                EcgCanvas canvas = new EcgCanvas(lead, rect.Width, rect.Height, _capacity, rect.Location);
                canvas.BackColor = picBoard.BackColor;
                Bitmap bmp = new Bitmap(rect.Width, rect.Height);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // This overload copies the part of the shared background lying under rect to
                    // the origin of the cell bitmap, so each canvas's grid lines up with the
                    // board's.
                    g.DrawImage(_backGridImage, 0, 0, rect, GraphicsUnit.Pixel);
                }
                canvas.BaseGridImage = bmp;
                canvas.DeviceType = (EcgDeviceType)_reportInfo.EcgFileInfo.MachineType;
                canvas.UseNormalAnalyze = _sampleSettings.IsUseNormalAnalyze == 1;
                graphicItem.Canvas = canvas;    //各个图形的画布
            }
        }
        #endregion

        #region 绘制波形
        /// <summary>
        /// 绘制波形图
        /// </summary>       
        /// <param name="waveData">存储波形数据的对象.
        /// key: 导联索引, value: 是该导联波形的所有坐标点
        /// </param>
        protected virtual void drawWaveData(Dictionary<int, PointD[]> waveData)
        {
            if (_graphicsInfo.Count <= 0)
                return;
            if (waveData == null || waveData.Count <= 0)
                return;

            // The render limit comes from the first cell's rectangle alone and is used below only
            // to size the scroll bar's large step.
            int renderCount = EcgCanvas.CalculateRenderLimit(_graphicsInfo.ElementAt(0).Value.Rect, _waveSettings.ScanSpeed,
                _reportInfo.EcgFileInfo.SamplingRate, SysConstants.PIX_SCALE);
            this.drawWave(waveData, hScrollBar.Value);

            // The scroll bar is shown only when AcquisitionDurationVal exceeds 5. LargeChange
            // works out to renderCount / timeLeftMin, since the /100 and *100 cancel. With extra
            // full-width rows the divisor is 8; without them 8 is split over the columns, so a
            // render count of 2500 on 2 columns gives 8 / 2 = 4 and a LargeChange of 625.
            if (this._reportInfo.AcquisitionDurationVal > 5)
            {
                double timeLeftMin;
                if (this._layout.Item3 > 0)
                    timeLeftMin = 8;
                else
                {
                    timeLeftMin = 8d / this._layout.Item2;
                }
                this.hScrollBar.LargeChange = (int)(renderCount / 100d * 100 / timeLeftMin);
                this.tlpScroller.Visible = true;
            }
            else
            {
                this.tlpScroller.Visible = false;
            }

            this.picBoard.Invalidate();
        }

        /// <summary>
        /// Renders each lead from sample index offset onward. Returns the point count of the last
        /// lead rendered, or 0 when there is no data; in the second mode, leads with Index of 100
        /// or more don't update it.
        /// </summary>
        private int drawWave(Dictionary<int, PointD[]> waveData, int offset = 0)
        {
            int lastOne = 0;

            if (waveData == null || waveData.Count <= 0)
                return 0;
            // count is the number of grid columns, falling back to 1 before a layout exists.
            int count = _layout != null ? _layout.Item2 : 1;
            if (CommonValues.EcgSettings.DisplayMode == DisplayMode.Mode1)//不等长模式
            {
                foreach (Lead lead in _sampleSettings.RelatedLeads)
                {
                    // waveData is keyed by Index % 100, so a lead with Index 101 draws the data of
                    // key 1, while its full Index still selects its own cell.
                    int leadVal = lead.Index % 100;
                    if (waveData.ContainsKey(leadVal))
                    {
                        var pointDs = waveData[leadVal];
                        GraphicsInfo graphicItem = this._graphicsInfo[lead.Index];
                        EcgCanvas childCanvas = graphicItem.Canvas;

                        if (pointDs.Length != 0)
                        {
                            // In this mode every lead is cut at offset and drawn with no render
                            // limit (-1), so all cells start at the same sample.
                            PointD[] newPoints = new PointD[pointDs.Length - offset];
                            Array.Copy(pointDs, offset, newPoints, 0, newPoints.Length);
                            bool needMove = false;
                            var renderInfo = childCanvas.Render(newPoints, this._waveSettings.Gain,
                                this._waveSettings.ScanSpeed, out needMove,
                                this._reportInfo.EcgFileInfo.SamplingRate, SysConstants.PIX_SCALE, true, -1);
                            graphicItem.CurrentRenderInfo = renderInfo;
                            lastOne = renderInfo.Points.Count;
                        }
                    }
                }
            }
            else
            {
                // rowLengthPerLine holds, per column, how many samples that column shows. It is
                // created at the first lead with data and lets later columns start where earlier
                // ones end.
                int[] rowLengthPerLine = null;
                bool isFirstOne = false;
                int renderLimit = -1;
                foreach (Lead lead in this._sampleSettings.RelatedLeads)
                {
                    int leadVal = lead.Index % 100;
                    if (waveData.ContainsKey(leadVal))
                    {
                        var pointDs = waveData[leadVal];
                        GraphicsInfo graphicItem = this._graphicsInfo[lead.Index];
                        EcgCanvas childCanvas = graphicItem.Canvas;
                        int colIndex = graphicItem.ColIndex;
                        if (pointDs.Length != 0)
                        {
                            if (rowLengthPerLine == null)
                            {
                                rowLengthPerLine = new int[count];
                                // When fewer samples remain after offset than one canvas holds,
                                // the remainder is split evenly over the columns and each lead is
                                // limited to its share: 5000 remaining samples on 2 columns gives
                                // 2500 each. Otherwise the slots start at 0 and are filled from
                                // actual render counts below.
                                if (pointDs.Length - offset < this._capacity)
                                {
                                    isFirstOne = true;
                                    for (int index = 0; index < rowLengthPerLine.Length; index++)
                                    {
                                        rowLengthPerLine[index] = (int)(1.0f * (pointDs.Length - offset) / count);
                                    }
                                    renderLimit = rowLengthPerLine[colIndex];
                                }
                            }

                            RenderUnitInfo renderInfo = null;
                            // Leads with Index of 100 or more always draw from offset with no
                            // limit and leave the per-column lengths and the return value alone.
                            if (lead.Index >= 100)
                            {
                                PointD[] newPoints = new PointD[pointDs.Length - offset];
                                Array.Copy(pointDs, offset, newPoints, 0, newPoints.Length);
                                bool needMove = false;
                                renderInfo = childCanvas.Render(newPoints, this._waveSettings.Gain,
                                  this._waveSettings.ScanSpeed, out needMove,
                                  this._reportInfo.EcgFileInfo.SamplingRate, SysConstants.PIX_SCALE, true, -1);
                            }
                            else
                            {
                                // A lead's start is offset plus the lengths of all columns left of
                                // it. With offset 0 and column 0 having rendered 2500 points, a
                                // column-1 lead starts at sample 2500. setLeadDataInfo fills
                                // columns in list order, so column-0 leads have already recorded
                                // their length when a column-1 lead is reached.
                                int newOffset = offset;
                                if (colIndex > 0)
                                {
                                    for (int rowIndex = colIndex - 1; rowIndex >= 0; rowIndex--)
                                    {
                                        newOffset += rowLengthPerLine[rowIndex];
                                    }
                                }

                                PointD[] newPoints = new PointD[pointDs.Length - newOffset];
                                Array.Copy(pointDs, newOffset, newPoints, 0, newPoints.Length);
                                bool needMove = false;
                                renderInfo = childCanvas.Render(newPoints, this._waveSettings.Gain,
                                    this._waveSettings.ScanSpeed, out needMove,
                                    this._reportInfo.EcgFileInfo.SamplingRate, SysConstants.PIX_SCALE, true, renderLimit);
                                if (renderInfo != null)
                                {
                                    lastOne = renderInfo.Points.Count;
                                    // Outside the even split, the column's length is what this
                                    // lead actually rendered, so the next column continues from
                                    // there; each later lead in the same column overwrites it.
                                    if (!isFirstOne)
                                    {
                                        rowLengthPerLine[colIndex] = renderInfo.Points.Count;
                                    }
                                }
                            }
                            graphicItem.CurrentRenderInfo = renderInfo;
                        }
                    }
                }
            }

            return lastOne;
        }

        /// <summary>
        /// Passing true first rebuilds the background and every lead canvas through setCanvas,
        /// which is where _hideGrid and the board size are read. Refresh then repaints at once,
        /// where drawWaveData only invalidated.
        /// </summary>
        protected virtual void refreshWaveform(bool refreshBackground = false)
        {
            if (refreshBackground)
            {
                setCanvas();
            }
            drawWaveData(_ecgData);
            picBoard.Refresh();
        }
        #endregion
        #endregion
        #region 辅助方法
        private void refetchPatientInfo()
        {
            // Returns at once when the window handle already exists, so _patientInfo is only
            // rebuilt before the handle is created.
            if (this.IsHandleCreated) return;

            this._patientInfo = new patientInfo
            {
                pid = this._reportInfo.PId,
                name = this._reportInfo.Name,
                age = this._reportInfo.Age
            };
            // A null bed number stays null; otherwise every occurrence of DictionaryTypes.BED_NO
            // is removed, just as TECH is removed from the technician value below.
            this._patientInfo.bedNo = this._reportInfo.BedNo == null ? null : this._reportInfo.BedNo
                .Replace(DictionaryTypes.BED_NO, "");
            this._patientInfo.patientIp_id = this._reportInfo.AdNum;
            this._patientInfo.tid = this._reportInfo.AcquisitionTech.Replace(DictionaryTypes.TECH, "");
            this._patientInfo.height = this._reportInfo.Height;
            this._patientInfo.weight = this._reportInfo.Weight;
            this._patientInfo.department = this._reportInfo.Department;
        }

        /// <summary>
        /// 更新心电图基本信息和分析结果信息，不更改其他信息。
        /// </summary>
        /// <param name="rptContent"></param>
        /// <param name="diagData"></param>
        private void updateReportContent(ReportContent rptContent, ecgdiagnosis diagData)
        {
            // Patient fields are overwritten from _reportInfo, with PAT_ID text removed from the
            // ID and TECH text from the technician; other parts of rptContent are left as they
            // were.
            if (rptContent == null)
                return;

            rptContent.patientInfo.age = this._reportInfo.Age;
            rptContent.patientInfo.pid = ((string)this._reportInfo.PId).Replace(DictionaryTypes.PAT_ID, "");
            rptContent.patientInfo.bedNo = this._reportInfo.BedNo;
            rptContent.patientInfo.department = (string)this._reportInfo.Department;
            rptContent.patientInfo.patientIp_id = this._reportInfo.AdNum;
            rptContent.patientInfo.tid = this._reportInfo.AcquisitionTech.Replace(DictionaryTypes.TECH, "");
            rptContent.patientInfo.height = this._reportInfo.Height;
            rptContent.patientInfo.weight = this._reportInfo.Weight;

            if (diagData == null) return; //如果没有心电图分析结果,则以下内容直接跳过不设置为 0

            // Each measurement passes through ConvertInvalidValue, minnesotaCode is copied as is,
            // and setCommentInfo then fills the comment part from the same analysis.
            rptContent.diagnosisInfo.pAxis = CommonFuns.ConvertInvalidValue(diagData.pAxis);
            rptContent.diagnosisInfo.hr = CommonFuns.ConvertInvalidValue(diagData.heartRate);
            rptContent.diagnosisInfo.pr = CommonFuns.ConvertInvalidValue(diagData.prInterval);
            rptContent.diagnosisInfo.qrs = CommonFuns.ConvertInvalidValue(diagData.qrs);
            rptContent.diagnosisInfo.qtc = CommonFuns.ConvertInvalidValue(diagData.qtcInterval);
            rptContent.diagnosisInfo.qt = CommonFuns.ConvertInvalidValue(diagData.qtInterval);
            rptContent.diagnosisInfo.qrsAxis = CommonFuns.ConvertInvalidValue(diagData.qrsAxis);
            rptContent.diagnosisInfo.tAxis = CommonFuns.ConvertInvalidValue(diagData.tAxis);
            rptContent.diagnosisInfo.p = CommonFuns.ConvertInvalidValue(diagData.pWaveDuration);
            rptContent.diagnosisInfo.sv1 = CommonFuns.ConvertInvalidValue(diagData.sv1);
            rptContent.diagnosisInfo.rv5 = CommonFuns.ConvertInvalidValue(diagData.rv5);
            rptContent.diagnosisInfo.minnesotaCode = diagData.minnesotaCode;
            this.setCommentInfo(rptContent.diagnosisInfo, diagData);
        }

        /// <summary>
        /// Reverse lookup in SysConstants.Genders: returns the first key, in dictionary enumeration
        /// order, whose value equals genderStr by string comparison.
        /// </summary>
        private string getGender(string genderStr)
        {
            foreach (string key in SysConstants.Genders.Keys)
            {
                if (SysConstants.Genders[key] == genderStr)
                {
                    return key;
                }
            }
            return "-1"; //未定义
        }
        #endregion

    }
}
