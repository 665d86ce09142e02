/*
 * Connects over TCP to an ECG device, reads its byte stream asynchronously and turns it into
 * per-lead sample data. Connect opens the socket and starts a read loop in onReceiveData. That
 * loop reuses one buffer and hands each chunk to analyzeData under a lock shared by all instances.
 * analyzeData carries incomplete bytes between reads in _holdData, finds 32-byte frames and passes
 * each 30-byte payload to processData, which splits it into a status word and samples and runs
 * them through ECG_preprocess. Decoded frames go to DataReceived one at a time and, once 40 have
 * collected, to outputData as a batch held in _ecgDataInfo.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Fennemex.Common;
using Workstation.Base.ecg_algorithm;

namespace Workstation.Base.comm
{
    // 链接心电图机
    public partial class ImacClient : RemoteDataComm
    {
        TcpClient _tcpClient;
        /// <summary>
        /// Frames added to _ecgDataInfo since the last batch; compared with _CallbackFrames at the
        /// end of analyzeData.
        /// </summary>
        int _frameCount;
        /// <summary>
        /// Batch size for outputData, set to 40 in the constructor.
        /// </summary>
        readonly int _CallbackFrames;
        /// <summary>
        /// Accumulates raw values, per-lead points, heart rate and lead-off flags between batches;
        /// it is reset after each batch is emitted and whenever a frame arrives while output is not
        /// ready.
        /// </summary>
        EcgDataElement _ecgDataInfo;

        /// <summary>
        /// True when there is no client, no socket, the socket reports it is not connected, or
        /// IsReadyComm is false, which the read loop sets after an end of stream or an error.
        /// </summary>
        public override bool IsDisconnected => _tcpClient == null?true:_tcpClient.Client == null?true:_tcpClient.Connected == false?true:!IsReadyComm;
        bool _newTransferStarted;
        bool _cacheIsDiscarded;
        /// <summary>
        /// Static, so analyzeData calls from every ImacClient instance are serialized, not just
        /// those of one connection.
        /// </summary>
        static object _lockObj;
        static ImacClient()
        {
            _lockObj = new object();
        }

        public ImacClient()
        {
            _CallbackFrames = 40;
            _ecgDataInfo = new EcgDataElement { RawData = new List<int>() };
            // One flag per lead, in the same order as the 18 lead-off checks that processData
            // fills in.
            _ecgDataInfo.LeadStatus = new bool[18];
            _ecgDataInfo.LeadData = new Dictionary<int, List<PointD>>();
        }

        /// <summary>
        /// Returns 1 when the read loop has started, 0 if the socket reports not connected after
        /// Connect, and -1 for an empty address, an exception, or a stream that cannot read.
        /// </summary>
        public int Connect(string ip)
        {
            int result;
            // Disposes the application's current device client, if any, before this instance
            // connects.
            if (FennemexApp.FennemexIMAC != null)
            {
                FennemexApp.FennemexIMAC.Dispose();
            }
            // Init runs before the address check, so even a call with an empty address clears the
            // frame count and batch data.
            Init();
            result = -1;
            if (string.IsNullOrEmpty(ip))
            {
                return result;
            }
            try
            {
                _tcpClient = new TcpClient();
                _tcpClient.Connect(ip, 0x270e);
                if (!_tcpClient.Connected)
                {
                    return 0;
                }
                Console.WriteLine("Connected " + DateTime.Now.ToString("HH:mm:ss:fff") + ", remote: " + _tcpClient.Client.RemoteEndPoint.ToString());
                _tcpClient.ReceiveBufferSize = 0x2000;
                NetworkStream stream = _tcpClient.GetStream();
                if (stream.CanRead)
                {
                    // IsReadyComm must be true before BeginRead, because onReceiveData only starts
                    // the next read while it is true.
                    IsReadyComm = true;
                    byte[] messages = new byte[_tcpClient.ReceiveBufferSize];
                    Array.Clear(messages, 0, messages.Length);
                    // The buffer is passed as the async state so the callback can find it and
                    // reuse it for the next read.
                    stream.BeginRead(messages, 0, _tcpClient.ReceiveBufferSize, new AsyncCallback(onReceiveData), messages);
                    result = 1;
                    FennemexApp.LastImacHost = ((IPEndPoint)_tcpClient.Client.RemoteEndPoint).ToString();
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.ToString() + "\r\n" + exception.StackTrace);
            }
            return result;
        }

        public void Init()
        {
            _frameCount = 0;
            _ecgDataInfo.Reset();
            Reset(false);
        }

        public override void Dispose()
        {
            base.Dispose();
            // The stop-output command is sent while the socket is still open, because
            // DataOutputControl does nothing once the client is not connected; Close comes last.
            DataOutputControl(1);
            _newTransferStarted = false;
            _cacheIsDiscarded = false;
            // Clearing IsReadyComm makes a pending onReceiveData stop instead of starting another
            // read.
            IsReadyComm = false;
            if (_tcpClient != null)
            {
                _tcpClient.Close();
            }
        }

        /// <summary>
        /// 读取回调：解析收到的数据后继续读取，连接断开或出错时停止
        /// </summary>
        void onReceiveData(IAsyncResult ar)
        {
            try
            {
                NetworkStream stream = _tcpClient.GetStream();
                int len = stream.EndRead(ar);
                // A read of zero bytes means the peer closed the connection; clearing IsReadyComm
                // ends the read loop and makes IsDisconnected true.
                if (len <= 0)
                {
                    IsReadyComm = false;
                    return;
                }
                byte[] messages = (byte[])ar.AsyncState;
                lock (_lockObj)
                {
                    analyzeData(messages, len);
                }
                if (IsReadyComm)
                {
                    // The same array is reused; analyzeData copies every byte it keeps into a new
                    // array, so overwriting this one on the next read does not affect held bytes.
                    stream.BeginRead(messages, 0, messages.Length, new AsyncCallback(onReceiveData), messages);
                }
            }
            catch (Exception exception)
            {
                // Any exception, including one from a closed socket, ends the loop by clearing
                // IsReadyComm.
                Console.WriteLine(exception.Message);
                IsReadyComm = false;
            }
        }

        /// <summary>
        /// 数据输出控制：0 开始输出，1 停止输出（命令 @CTC0 / @CTC1）
        /// </summary>
        public void DataOutputControl(int flag)
        {
            try
            {
                if (_tcpClient == null || !_tcpClient.Connected)
                {
                    return;
                }
                // For example, flag 0 sends the five ASCII bytes @CTC0 with no terminator.
                byte[] cmd = System.Text.Encoding.ASCII.GetBytes("@CTC" + flag);
                _tcpClient.GetStream().Write(cmd, 0, cmd.Length);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Joins len bytes from data onto any bytes held from the previous call, handles every
        /// complete frame, and keeps an incomplete tail in _holdData for the next call.
        /// </summary>
        void analyzeData(byte[] data, int len, bool isRealData = true)
        {
            byte[] buffer;
            // Held bytes always go first, and in this branch data is copied as is even when
            // isRealData is false.
            if (_holdData != null)
            {
                buffer = new byte[_holdData.Length + len];
                Buffer.BlockCopy(_holdData, 0, buffer, 0, _holdData.Length);
                Buffer.BlockCopy(data, 0, buffer, _holdData.Length, len);
                _holdData = null;
            }
            else
            {
                buffer = new byte[len];
                if (isRealData)
                {
                    Buffer.BlockCopy(data, 0, buffer, 0, len);
                }
                else if (len >= 0x20)
                {
                    for (int i = 0; i < (len - 2); i += 0x20)
                    {
                        buffer[i] = 170;
                        buffer[i + 1] = 0xbb;
                    }
                }
            }
            // Fewer than 32 bytes cannot hold a frame, so the whole buffer is kept and merged with
            // the next read.
            if (buffer.Length < 0x20)
            {
                _holdData = buffer;
                return;
            }
            int frameState = 0;
            for (int position = 0; position < buffer.Length; position++)
            {
                // If the connection stopped mid-scan, the remaining bytes are dropped rather than
                // held.
                if (!IsReadyComm)
                {
                    Console.WriteLine(string.Format("数据长度为：{1}，时间：{0}", DateTime.Now.ToString("HH:mm:ss:fff"), buffer.Length));
                    break;
                }
                // Stops once fewer bytes remain than the rest of the current 32-byte frame needs.
                // position - frameState points back at the 0xAA byte, so a partial frame is kept
                // with its header. For example, a 40-byte buffer with one frame at offset 0 reaches
                // position = 32 with frameState = 0 and keeps the last 8 bytes.
                if ((buffer.Length - position) < (0x20 - frameState))
                {
                    _holdData = new byte[buffer.Length - (position - frameState)];
                    Array.Copy(buffer, position - frameState, _holdData, 0, _holdData.Length);
                    return;
                }
                if (frameState <= 0)
                {
                    // A frame is 0xAA, 0xBB and then 30 payload bytes, 32 in all. frameState is 0
                    // while searching, 1 on the 0xBB byte, and 2 on the first payload byte.
                    if ((buffer[position] == 170) && ((position + 1) < buffer.Length) && (buffer[position + 1] == 0xbb))
                    {
                        frameState = 1;
                    }
                    continue;
                }
                if (frameState == 1)
                {
                    frameState = 2;
                    continue;
                }
                if (frameState == 2)
                {
                    // Only 30 bytes are copied because position already sits past the two header
                    // bytes. The check above guarantees that 30 bytes are available.
                    byte[] payload = new byte[30];
                    Array.Copy(buffer, position, payload, 0, payload.Length);
                    saveData(payload, 0x20, null, false);
                    int[] result = processData(_ecgDataInfo, payload, isRealData);
                    // When neither flag is set, the frame is still preprocessed but its values are
                    // discarded and the batch restarts from zero.
                    if (IsDataOutputReady || CommonValues.IsReserveFilterLine)
                    {
                        _ecgDataInfo.RawData.AddRange(result);
                        // Each of the 18 leads gets a point from result[i + 1], tagged with the
                        // frame's status word result[0] and the pace flag taken from it.
                        for (int i = 0; i < 18; i++)
                        {
                            int statu = result[0];
                            bool isPace = ECG.CHECK_STATU_PACE(statu);
                            FunctionExtensions.AddData(_ecgDataInfo.LeadData, i, new PointD((short)result[i + 1], statu, isPace));
                        }
                        _frameCount++;
                        if (ECG_preprocess.IsReady)
                        {
                            // Per-frame callback, read into a local before the null check.
                            Action<int[]> dataReceived = DataReceived;
                            if (dataReceived != null)
                            {
                                dataReceived(result);
                            }
                        }
                    }
                    else
                    {
                        _frameCount = 0;
                        _ecgDataInfo.Reset();
                    }
                    // Adding 29 plus the loop's own increment moves position to the byte after the
                    // payload, so the next header search starts there.
                    position += payload.Length - 1;
                    frameState = 0;
                }
            }
            // A batch is emitted at most once per call; an 8192-byte read can hold up to 256
            // frames, so _frameCount may pass 40 well before it is reset.
            if (ECG_preprocess.IsReady && (_frameCount >= _CallbackFrames))
            {
                outputData(_ecgDataInfo);
                _frameCount = 0;
                _ecgDataInfo.Index++;
            }
        }

        short[] processData0(EcgDataElement dataInfo, byte[] frameData)
        {
            short[] leadValues = new short[0x13];
            short rawLeadI = BitConverter.ToInt16(frameData, 0);
            short rawLeadII = BitConverter.ToInt16(frameData, 2);
            leadValues[0] = rawLeadI;
            leadValues[1] = rawLeadII;
            int offset = 4;
            for (int i = 6; i < leadValues.Length; i++)
            {
                leadValues[i] = BitConverter.ToInt16(frameData, offset);
                offset += 2;
            }
            short statu = leadValues[18];
            if (ECG.CHECK_STATU_I_OFF(statu) || ECG.CHECK_STATU_II_OFF(statu))
            {
                leadValues.Initialize();
                leadValues[0] = rawLeadI;
                leadValues[1] = rawLeadII;
            }
            for (int j = 0; j < 2; j++)
            {
                leadValues[j] = doFilter(leadValues[j], j);
            }
            leadValues[2] = (short)(leadValues[1] - leadValues[0]);
            leadValues[3] = (short)((leadValues[0] + leadValues[1]) / -2);
            leadValues[4] = (short)(leadValues[0] - (leadValues[1] / 2));
            leadValues[5] = (short)(leadValues[1] - (leadValues[0] / 2));
            for (int index = 6; index < 18; index++)
            {
                // Chest leads at indices 6 to 17 use filter numbers 2 to 13, after the two
                // limb-lead filters 0 and 1.
                leadValues[index] = doFilter(leadValues[index], index - 4);
            }
            dataInfo.HR = calculateHR(leadValues[1]);
            dataInfo.LeadStatus[0] = ECG.CHECK_STATU_I_OFF(statu);
            dataInfo.LeadStatus[1] = ECG.CHECK_STATU_II_OFF(statu);
            dataInfo.LeadStatus[2] = ECG.CHECK_STATU_III_OFF(statu);
            dataInfo.LeadStatus[3] = ECG.CHECK_STATU_AVR_OFF(statu);
            dataInfo.LeadStatus[4] = ECG.CHECK_STATU_AVL_OFF(statu);
            dataInfo.LeadStatus[5] = ECG.CHECK_STATU_AVF_OFF(statu);
            dataInfo.LeadStatus[6] = ECG.CHECK_STATU_C1_OFF(statu);
            dataInfo.LeadStatus[7] = ECG.CHECK_STATU_C2_OFF(statu);
            dataInfo.LeadStatus[8] = ECG.CHECK_STATU_C3_OFF(statu);
            dataInfo.LeadStatus[9] = ECG.CHECK_STATU_C4_OFF(statu);
            dataInfo.LeadStatus[10] = ECG.CHECK_STATU_C5_OFF(statu);
            dataInfo.LeadStatus[11] = ECG.CHECK_STATU_C6_OFF(statu);
            dataInfo.LeadStatus[12] = ECG.CHECK_STATU_C7_OFF(statu);
            dataInfo.LeadStatus[13] = ECG.CHECK_STATU_C8_OFF(statu);
            dataInfo.LeadStatus[14] = ECG.CHECK_STATU_C9_OFF(statu);
            dataInfo.LeadStatus[15] = ECG.CHECK_STATU_C3r_OFF(statu);
            dataInfo.LeadStatus[16] = ECG.CHECK_STATU_C4r_OFF(statu);
            dataInfo.LeadStatus[17] = ECG.CHECK_STATU_C5r_OFF(statu);
            return leadValues;
        }
        /// <summary>
        /// Splits a 30-byte payload into 15 ints in the machine's byte order: the first 14 byte
        /// pairs become signed samples in rawValues[1] to rawValues[14], and the last pair becomes
        /// the unsigned status word in rawValues[0].
        /// </summary>
        private int[] processData(EcgDataElement dataInfo, byte[] frameData, bool isRealData = true)
        {
            int[] rawValues = new int[frameData.Length / 2];
            int slot = 1;
            int index;
            for (index = 0; index < frameData.Length; index += 2)
            {
                // Only the final pair, at index 28 for a 30-byte payload, takes the else branch;
                // slot has reached 15 there but is not used.
                if (index < (frameData.Length - 2))
                {
                    rawValues[slot] = BitConverter.ToInt16(frameData, index);
                }
                else
                {
                    rawValues[0] = BitConverter.ToUInt16(frameData, index);
                }
                slot++;
            }
            checkLittleSignal(rawValues);
            int[] result = new int[19];
            // For synthetic data the preprocessor's return value is discarded, so result stays 19
            // zeros going into deriveLeadData.
            if (isRealData)
            {
                result = ECG_preprocess.processRawData(rawValues, 1, true);
                // PreprocessedNum counts only real frames.
                int preprocessedCount = PreprocessedNum;
                PreprocessedNum = preprocessedCount + 1;
            }
            else
            {
                ECG_preprocess.processRawData(rawValues, 1, false);
            }
            result = deriveLeadData(result);
            dataInfo.HR = ECG_preprocess.getCurHeartRate();
            // The status used here comes from the derived result, not from rawValues[0];
            // analyzeData reads result[0] the same way and result[1] to result[18] as lead values,
            // so the array must hold at least 19 entries.
            int statu = result[0];
            dataInfo.LeadStatus[0] = ECG.CHECK_STATU_I_OFF(statu);
            dataInfo.LeadStatus[1] = ECG.CHECK_STATU_II_OFF(statu);
            dataInfo.LeadStatus[2] = ECG.CHECK_STATU_III_OFF(statu);
            dataInfo.LeadStatus[3] = ECG.CHECK_STATU_AVR_OFF(statu);
            dataInfo.LeadStatus[4] = ECG.CHECK_STATU_AVL_OFF(statu);
            dataInfo.LeadStatus[5] = ECG.CHECK_STATU_AVF_OFF(statu);
            dataInfo.LeadStatus[6] = ECG.CHECK_STATU_C1_OFF(statu);
            dataInfo.LeadStatus[7] = ECG.CHECK_STATU_C2_OFF(statu);
            dataInfo.LeadStatus[8] = ECG.CHECK_STATU_C3_OFF(statu);
            dataInfo.LeadStatus[9] = ECG.CHECK_STATU_C4_OFF(statu);
            dataInfo.LeadStatus[10] = ECG.CHECK_STATU_C5_OFF(statu);
            dataInfo.LeadStatus[11] = ECG.CHECK_STATU_C6_OFF(statu);
            dataInfo.LeadStatus[12] = ECG.CHECK_STATU_C7_OFF(statu);
            dataInfo.LeadStatus[13] = ECG.CHECK_STATU_C8_OFF(statu);
            dataInfo.LeadStatus[14] = ECG.CHECK_STATU_C9_OFF(statu);
            dataInfo.LeadStatus[15] = ECG.CHECK_STATU_C3r_OFF(statu);
            dataInfo.LeadStatus[16] = ECG.CHECK_STATU_C4r_OFF(statu);
            dataInfo.LeadStatus[17] = ECG.CHECK_STATU_C5r_OFF(statu);
            return result;
        }

        short doFilter(short amp, int leadNum)
        {
            return amp;
        }

        int calculateHR(short amp)
        {
            return 0;
        }
    }
}
