/*
 * Reads ECG samples from a serial port and splits the byte stream into packets of fixed size,
 * which carry either a plain AA BB header or an AA CC header with an AES-encrypted payload. Each
 * packet becomes two sample frames: one averaged with the previous packet, then the packet itself.
 * The SerialPort DataReceived event posts each chunk of bytes to CommonValues.MainTreadContext,
 * where ig runs analyzeData under the static _lockObj; onReceiveData and fooHandleData call the
 * same parser under the same lock. analyzeData keeps bytes it has not parsed in _holdData between
 * calls. dealData checks frame-index continuity, dataProcess scales the samples and reads lead
 * status, and dealData_patch stores the results in _ecgDataInfo. StartComm opens the port and
 * calls init to clear parse state, and Dispose unhooks the event and closes the port.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Utilities;

namespace Workstation.Base.comm
{
    /// <summary>
    /// 蓝牙客户端类
    /// </summary>
    public partial class BluetoothClient : RemoteDataComm
    {
        /// <summary>
        /// Index 0 is the configured rate and is tried first. Index 1 is the fallback that Open
        /// switches to when opening at index 0 throws ArgumentOutOfRangeException.
        /// </summary>
        private readonly int[] COM_BAUDRATE = { CommonValues.CommBaudRate, 115200 }; // 两种蓝牙波特率

        #region 私有变量

        /// <summary>
        /// 数据包头
        /// </summary>
        private readonly byte[] DataHeader = { 0xAA, 0xBB };
        /// <summary>
        /// Header of packets whose payload is two 16-byte AES blocks. With it a packet is 35 bytes,
        /// against 30 for the plain header.
        /// </summary>
        private readonly byte[] DataHeader_Encrypt = { 0xAA, 0xCC };

        /// <summary>
        /// UTF-8 bytes of a fixed text, handed to the AESDecryptor in the constructor.
        /// </summary>
        private readonly byte[] ZqKey = Encoding.UTF8.GetBytes("AES_KEY_16_BYTES");

        /// <summary>
        /// 每次输出的数据帧数
        /// </summary>
        private readonly int TargetFrames = 40;
        /// <summary>
        /// Accumulates raw data, per-lead points, lead-off flags and heart rate until outputData is
        /// called, then is reset.
        /// </summary>
        private EcgDataElement _ecgDataInfo;
        /// <summary>
        /// The previous 28-byte payload, used for the frame-index continuity check and for
        /// averaging. init sets it to null, so the first packet after a start is averaged with
        /// itself.
        /// </summary>
        private byte[] _lastByteList = null;
        private SerialPort _comm;
        private ClientState _state;
        private AESDecryptor _aesDecrypt;
        private readonly ConcurrentQueue<byte[]> _dataQueue = new ConcurrentQueue<byte[]>();
        /// <summary>
        /// Allows at most one release, because its maximum count is 1.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(0, 1);
        /// <summary>
        /// Static, so a parse in any BluetoothClient instance excludes parses in every other
        /// instance, not just in this one.
        /// </summary>
        private static object _lockObj = new object();

        #endregion 私有变量

        #region 属性

        /// <summary>
        /// 获取指示是否断开的值
        /// </summary>
        public override bool IsDisconnected
        {
            get
            {
                // A null port counts as disconnected, through the ?? false fallback.
                return (!(_comm?.IsOpen ?? false));
            }
        }

        #endregion 属性

        #region 构造函数

        /// <summary>
        /// The per-port baud rate map in CommonValues remembers which rate worked before. A port
        /// seen for the first time starts at the configured rate, and that rate is recorded for it.
        /// </summary>
        public BluetoothClient(string portName)
        {
            if (CommonValues.BluetoothBaudRates.ContainsKey(portName))
            {
                _comm = new SerialPort(portName)
                {
                    BaudRate = CommonValues.BluetoothBaudRates[portName]
                };
            }
            else
            {
                _comm = new SerialPort(portName);
                _comm.BaudRate = COM_BAUDRATE[0];
                CommonValues.BluetoothBaudRates[portName] = COM_BAUDRATE[0];
            }
            // DataReceived fires once 300 bytes are buffered, which is 10 plain packets of 30
            // bytes or about 8.6 encrypted packets of 35 bytes.
            _comm.ReceivedBytesThreshold = 300;

            _state = new ClientState();

            _aesDecrypt = new AESDecryptor(ZqKey);

            // LeadStatus has one flag per lead, for the 18 leads that dataProcess writes.
            _ecgDataInfo = new EcgDataElement
            {
                RawData = new List<int>(),
                LeadStatus = new bool[18],
                LeadData = new Dictionary<int, List<PointD>>()
            };

            // Kept as a delegate so that fooHandleData can be started asynchronously, with
            // fooCallBack ending the call.
            _dataHandler = fooHandleData;
        }

        #endregion 构造函数

        #region 公共方法

        /// <summary>
        /// 使用当前连接参数打开到端口连接。
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            // Returns false if the port is already open, because only a real open attempt sets
            // opened to true.
            bool opened = false;
            if (_comm == null)
            {
                return opened;
            }
            if (!_comm.IsOpen)
            {
                try
                {
                    opened = OpenSerialPort();
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The key used here is whatever _comm.PortName holds by now, and
                    // OpenSerialPort has already replaced it with the settings port. The retry is
                    // outside the try, so if the second attempt throws, the exception reaches the
                    // caller.
                    _comm.BaudRate = COM_BAUDRATE[1];
                    CommonValues.BluetoothBaudRates[_comm.PortName] = COM_BAUDRATE[1];
                    opened = OpenSerialPort();
                }
                catch (Exception ex)
                {
                    Fennemex.Common.Logger.CreateLog(ex.ToString(), "exception");
                }
            }
            return opened;
        }

        private bool OpenSerialPort()
        {
            // The port opened is the one in CommonValues.EcgSettings, not the name passed to the
            // constructor.
            string portName = CommonValues.EcgSettings.CommPort;
            _comm.PortName = portName;
            _comm.Open();
            Console.WriteLine(portName + " 打开蓝牙串口 " + DateTime.Now.ToString(CultureInfo.InvariantCulture));
            // A short pause after opening, then both buffers are discarded, so bytes that arrived
            // before the handler is attached are not parsed.
            Thread.Sleep(50);
            _comm.DiscardInBuffer();
            _comm.DiscardOutBuffer();
            // Attached only after the buffers are cleared. Each successful call adds the handler
            // again, and Dispose removes it once.
            _comm.DataReceived += commDataReceived;

            _state.IsCommOpened = true;
            return true;
        }

        /// <summary>
        /// 启动数据采集。
        /// </summary>
        /// <returns></returns>
        public bool StartComm()
        {
            // Opens the port on first use. If the open fails, IsCommStarted is returned unchanged,
            // so a client that was never started reports false.
            if (!_state.IsCommOpened)
            {
                _state.IsCommOpened = Open();
            }
            if (!_state.IsCommOpened)
            {
                return _state.IsCommStarted;
            }
            _state.IsCommStarted = true;
            IsReadyComm = true;

            // Clears the held bytes, the last payload and the header, so that a new session never
            // joins bytes left over from a previous one.
            init();

            return _state.IsCommStarted;
        }

        /// <summary>
        /// 停止数据采集并发送“关机”指令。
        /// </summary>
        public void StopComm()
        {
            // Only writes the command text. The port stays open until Close or Dispose.
            SendCommand("@CTC1");
        }

        /// <summary>
        /// 禁用当前连接端口。
        /// </summary>
        public void Close()
        {
            if (_comm == null || !_comm.IsOpen)
            {
                return;
            }

            _comm.Close();
            _comm.Dispose();
        }

        /// <summary>
        /// Unhooks DataReceived before closing, so the handler cannot run on a port that is being
        /// closed. It then releases the decryptor and sets CacheIsDiscarded and IsReadyComm back to
        /// false.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            if (_comm != null)
            {
                _comm.DataReceived -= commDataReceived;
            }
            Close();
            if (_aesDecrypt != null)
            {
                _aesDecrypt.Dispose();
            }
            _state.CacheIsDiscarded = false;
            IsReadyComm = false;
            GC.Collect();
        }

        #endregion 公共方法

        #region new function

        /// <summary>
        /// 向设备发送指令。
        /// </summary>
        /// <param name="cmdText">指令。</param>
        /// <returns></returns>
        public override bool SendCommand(string cmdText)
        {
            bool sent = false;
            if (_comm == null || !_comm.IsOpen)
            {
                return sent;
            }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " 发送指令 " + cmdText);
            // Both buffers are discarded before the write, so any received bytes not yet read are
            // lost whenever a command is sent.
            _comm.DiscardInBuffer();
            _comm.DiscardOutBuffer();
            byte[] byteData = Encoding.ASCII.GetBytes(cmdText);
            _comm.Write(byteData, 0, byteData.Length);
            sent = true;
            return sent;
        }

        /// <summary>
        /// 给客户端状态初始化参数。
        /// </summary>
        private void init()
        {
            // Sets Header to null, which makes analyzeData detect the header again from the
            // incoming packets before it decodes any.
            _holdData = null;

            _lastByteList = null;

            _state.FrameCount = 0;

            _state.Header = null;

            _ecgDataInfo.Reset();

            Reset(false);
        }

        /// <summary>
        /// Callback of a BeginRead chain. Each completed read is parsed and then starts the next
        /// read into the same buffer, so the chain ends on a read of length 0 or on an exception
        /// that is not an IOException.
        /// </summary>
        private void onReceiveData(IAsyncResult ar)
        {
            if (_comm == null || !_comm.IsOpen)
            {
                return;
            }
            try
            {
                lock (_lockObj)
                {
                    byte[] readBuffer = (byte[])ar.AsyncState;
                    // Done inside the lock, so the bytes are parsed in the order they were read.
                    int length = _comm.BaseStream.EndRead(ar);
                    if (length <= 0)
                    {
                        IsReadyComm = false;
                        Console.WriteLine("蓝牙串口未读取到数据");
                        return;
                    }
                    byte[] data = new byte[length];
                    Buffer.BlockCopy(readBuffer, 0, data, 0, length);
                    // A successful read resets the count, so only consecutive IOExceptions can
                    // reach the limit of 10 below.
                    _state.ExceptionTimes = 0;
                    analyzeData(data);
                    Array.Clear(readBuffer, 0, readBuffer.Length);
                    _comm.BaseStream.BeginRead(readBuffer, 0, readBuffer.Length, onReceiveData, readBuffer);
                }
                // Set only after the first chunk has been parsed. On this path the frames of the
                // first chunk therefore go through preprocessing with false, and dataProcess
                // returns all-zero arrays for them.
                _state.CacheIsDiscarded = true;
            }
            catch (IOException)
            {
                _state.ExceptionTimes++;
                // The 11th consecutive IOException ends the chain without another read and marks
                // the link as not ready.
                if (_state.ExceptionTimes > 10)
                {
                    IsReadyComm = false;
                    return;
                }

                Thread.Sleep(10);
                _comm.DiscardInBuffer();
                _comm.DiscardOutBuffer();

                try
                {
                    // Retries with a new 4096-byte buffer. Any failure of the retry is swallowed,
                    // which also ends the chain.
                    byte[] cache = new byte[4096];
                    _comm.BaseStream.BeginRead(cache, 0, cache.Length, onReceiveData, cache);
                }
                catch { }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + " " + ex.StackTrace);
                Fennemex.Common.Logger.CreateLog(ex, "exception", false);
                IsReadyComm = false;
            }
        }

        /// <summary>
        /// Runs on the SerialPort event thread. It reads everything that is buffered, and the
        /// parsing is handed to the main context through Post.
        /// </summary>
        private void commDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                while (_comm.BytesToRead > 0)
                {
                    if (!_comm.IsOpen)
                    {
                        IsReadyComm = false;
                        break;
                    }
                    // Each pass takes exactly the bytes available now. Bytes that arrive during
                    // the read cause another pass of the loop.
                    int length = _comm.BytesToRead;
                    byte[] bytes = new byte[length];
                    _comm.Read(bytes, 0, length);
                    CommonValues.MainTreadContext.Post(ig, bytes);
                    _state.CacheIsDiscarded = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("通信异常 " + ex.Message + Environment.NewLine + ex.StackTrace);
                IsReadyComm = false;
            }
        }

        /// <summary>
        /// Drains _dataQueue until it is empty. Each chunk is parsed under the shared lock, so this
        /// path cannot interleave with ig or onReceiveData.
        /// </summary>
        private void fooHandleData()
        {
            while (true)
            {
                byte[] bytes;
                if (!_dataQueue.TryDequeue(out bytes))
                {
                    return;
                }
                var lockObject = _lockObj;
                var gotLock = false;
                try
                {
                    Monitor.Enter(lockObject, ref gotLock);
                    analyzeData(bytes);
                }
                finally
                {
                    if (gotLock)
                        Monitor.Exit(lockObject);
                }
            }
        }

        private delegate void AsyncFoo();

        private AsyncFoo _dataHandler;

        /// <summary>
        /// Completes an asynchronous invoke of the delegate held in AsyncState. The delegate that
        /// was started must be passed as the state.
        /// </summary>
        private void fooCallBack(IAsyncResult ar)
        {
            ((AsyncFoo)ar.AsyncState).EndInvoke(ar);
        }

        /// <summary>
        /// Joins the bytes held from the last call with the new chunk. It then consumes whole
        /// packets while at least 37 bytes remain, which is enough to check the header of the next
        /// packet even after a 35-byte encrypted packet. Whatever remains goes back into _holdData.
        /// Example: 100 bytes of plain packets parse at offsets 0, 30 and 60. At offset 90 only 10
        /// bytes remain, so those 10 are held, and the last complete packet always waits for more
        /// data.
        /// </summary>
        private void analyzeData(byte[] recvData)
        {
            byte[] tempData;
            int srcLen;

            #region 拼接数据包

            if (_holdData != null)
            {
                srcLen = recvData.Length + _holdData.Length;
                tempData = new byte[srcLen];
                Buffer.BlockCopy(_holdData, 0, tempData, 0, _holdData.Length);
                Buffer.BlockCopy(recvData, 0, tempData, _holdData.Length, recvData.Length);
            }
            else
            {
                srcLen = recvData.Length;
                tempData = recvData;
            }

            #endregion 拼接数据包

            int srcOffset = 0;
            try
            {
                while (srcLen - srcOffset >= 37)
                {
                    // Leaves the loop without consuming anything. All bytes from srcOffset on are
                    // kept in _holdData, so the held buffer grows while collection is not ready.
                    if (!IsReadyComm)
                    {
                        Console.WriteLine(string.Format("{0} 采集未就绪，缓存数据 {1} 字节", DateTime.Now.ToString("HH:mm:ss.fff"), tempData.Length));
                        break;
                    }

                    // 兼容两个数据包头，分别进行解析
                    if (tempData[srcOffset] == DataHeader[0] &&
                        tempData[srcOffset + 1] == DataHeader[1])
                    {
                        // A packet counts as valid only if another header starts right after it,
                        // 30 bytes later. A lone AA BB inside sample data is skipped by moving 2
                        // bytes and searching again.
                        if (tempData[srcOffset + 30] != DataHeader[0] ||
                            tempData[srcOffset + 30 + 1] != DataHeader[1])
                        {
                            srcOffset += 2;
                            checkUnexpectedData(tempData, ref srcOffset);
                            continue;
                        }

                        // While Header is null, the first verified packets are only counted. The
                        // one that brings the count to 10 sets Header but is not decoded itself.
                        // init does not reset these counters, so after a restart the first
                        // verified packet sets Header at once.
                        if (_state.Header == null)
                        {
                            if (_state.TimesOfAABB < 10)
                            {
                                _state.TimesOfAABB++;
                            }
                            if (_state.TimesOfAABB >= 10)
                            {
                                _state.Header = DataHeader;
                            }
                        }
                        else
                        {
                            // Payload layout: 8 groups of 3 bytes after a 3-byte status prefix,
                            // with the frame index in the last byte, index 27.
                            byte[] byteList = new byte[28];
                            Buffer.BlockCopy(tempData, srcOffset + 2, byteList, 0, byteList.Length);
                            bool lostFrameFlag;
                            dealData(byteList, byteList[byteList.Length - 1], out lostFrameFlag);
                            saveData(byteList, 30, _state.Header, lostFrameFlag);
                            // Stored only after dealData has compared its frame index with the
                            // previous one.
                            _lastByteList = byteList;
                        }
                        srcOffset += 30;
                    }
                    else if (tempData[srcOffset] == DataHeader_Encrypt[0] &&
                        tempData[srcOffset + 1] == DataHeader_Encrypt[1])
                    {
                        // Same check as for plain packets, but the next header is expected 35
                        // bytes later.
                        if (tempData[srcOffset + 35] != DataHeader_Encrypt[0] ||
                            tempData[srcOffset + 35 + 1] != DataHeader_Encrypt[1])
                        {
                            srcOffset += 2;
                            checkUnexpectedData(tempData, ref srcOffset);
                            continue;
                        }

                        if (_state.Header == null)
                        {
                            if (_state.TimesOfAACC < 10)
                            {
                                _state.TimesOfAACC++;
                            }
                            if (_state.TimesOfAACC >= 10)
                            {
                                _state.Header = DataHeader_Encrypt;
                            }
                        }
                        else
                        {
                            // Byte 34 of the packet is the frame index. It is not encrypted and
                            // follows the two cipher blocks at offsets 2 to 17 and 18 to 33.
                            byte frameIndex = tempData[srcOffset + 35 - 1];

                            byte[] encryptData = new byte[16];
                            Buffer.BlockCopy(tempData, srcOffset + 2, encryptData, 0, encryptData.Length);
                            byte[] decryptData = _aesDecrypt.Decrypt(encryptData);

                            byte[] encryptData2 = new byte[16];
                            Buffer.BlockCopy(tempData, srcOffset + 2 + 16, encryptData2, 0, encryptData2.Length);
                            byte[] decryptData2 = _aesDecrypt.Decrypt(encryptData2);

                            // If either block fails to decrypt, the packet is skipped but the
                            // offset still moves 35 bytes. _lastByteList then stays at the older
                            // packet, so the next index usually shows as a loss.
                            if (decryptData != null && decryptData2 != null)
                            {
                                byte[] byteList = new byte[28];
                                Buffer.BlockCopy(decryptData, 0, byteList, 0, decryptData.Length);
                                // 16 bytes from the first block plus 11 from the second make up
                                // bytes 0 to 26. Byte 27 is then overwritten with the clear-text
                                // frame index.
                                Buffer.BlockCopy(decryptData2, 0, byteList, 16, 11);
                                byteList[byteList.Length - 1] = frameIndex;
                                bool lostFrameFlag;
                                dealData(byteList, frameIndex, out lostFrameFlag);
                                saveData(byteList, 30, _state.Header, lostFrameFlag);
                                _lastByteList = byteList;
                            }
                        }
                        srcOffset += 35;
                    }
                    else
                    {
                        // No header at this offset, so the next search starts here and srcOffset
                        // moves forward to wherever checkUnexpectedData puts it.
                        checkUnexpectedData(tempData, ref srcOffset);
                    }
                }

                // 向暂存器赋值
                int holdLen = srcLen - srcOffset;
                _holdData = new byte[holdLen];
                Buffer.BlockCopy(tempData, srcOffset, _holdData, 0, holdLen);

                // Checked once per chunk, so the count can pass 40. Each packet adds 2 frames
                // through the two dataProcess calls, so a chunk of 20 packets raises the count by
                // 40 and triggers the output after that chunk.
                if (_state.FrameCount >= TargetFrames)
                {
                    outputData(_ecgDataInfo);
                    _state.FrameCount = 0;
                }
            }
            catch (Exception ex)
            {
                Fennemex.Common.Logger.CreateLog(ex.ToString(), "exception");
            }
        }

        /// <summary>
        /// 解析数据包
        /// </summary>
        /// <param name="byteList">数据包内容</param>
        /// <param name="frameIndex">帧序号</param>
        /// <param name="packIsLost">是否丢包</param>
        private void dealData(byte[] byteList, byte frameIndex, out bool packIsLost)
        {
            byte frameTemp; // 上一帧序号
            byte[] lastBytes;

            // Index 0xFF wraps to 0. Example: last 5, current 6 is fine. Last 5, current 7 is a
            // loss. Last 255 needs current 0.
            packIsLost = false;

            if (_lastByteList != null && _lastByteList.Length != 0)
            {
                lastBytes = _lastByteList;
                frameTemp = _lastByteList[27];
                if (frameTemp != 0xff)
                {
                    if (frameIndex != frameTemp + 1)
                    {
                        packIsLost = true;
                    }
                }
                else if (frameIndex != 0)
                {
                    packIsLost = true;
                }
            }
            else
            {
                // With no previous payload, the packet is averaged with itself, so the middle
                // frame has the same samples, since (x + x) / 2 = x.
                lastBytes = byteList;
            }
            if (packIsLost) PacketLost = true;

            // 与上一帧取平均，生成中间帧
            byte[] middleBytes = new byte[byteList.Length];
            // The status bytes of the middle frame come from the current packet. Byte 27 stays 0.
            Buffer.BlockCopy(byteList, 0, middleBytes, 0, 3);
            for (int i = 3; i <= byteList.Length - 3; i += 3)
            {
                int current = byteToInt(byteList[i], byteList[i + 1], byteList[i + 2]);
                int last = byteToInt(lastBytes[i], lastBytes[i + 1], lastBytes[i + 2]);
                // Integer division truncates toward zero: 5 and 2 give 3, and -5 and -2 give -3.
                current = (current + last) / 2;
                byte[] adcByte = intToByte(current);
                Buffer.BlockCopy(adcByte, 0, middleBytes, i, adcByte.Length);
            }

            // The averaged frame is processed before the real one, so each packet yields two
            // frames in time order.
            int[] middleData = dataProcess(_ecgDataInfo, middleBytes);
            int[] adcDatas = dataProcess(_ecgDataInfo, byteList.ToArray());

            dealData_patch(middleData);
            dealData_patch(adcDatas);
        }

        /// <summary>
        /// 处理一帧已解析的数据
        /// </summary>
        /// <param name="frameData"></param>
        private void dealData_patch(int[] frameData)
        {
            // Frames are stored only when output is ready or the filter line is kept. Otherwise
            // the buffers are cleared each frame, so nothing accumulates before collection is
            // ready.
            if (IsDataOutputReady || CommonValues.IsReserveFilterLine)
            {
                // 存储原始数据
                _ecgDataInfo.RawData.AddRange(frameData);
                // 实时处理
                for (int i = 0; i < 18; i++)
                {
                    // All 18 points share the status word in element 0 and its pace flag. Samples
                    // are taken from elements 1 to 18, which needs a result of at least 19
                    // elements.
                    int status = frameData[0];
                    bool pace = ECG.CHECK_STATU_PACE(status);
                    _ecgDataInfo.LeadData.AddData(i, new PointD((short)frameData[i + 1], status, pace));
                }
                if (ECG_preprocess.IsReady)
                {
                    // Copied to a local before the null check, so an unsubscribe between the check
                    // and the call cannot leave the call with null.
                    Action<int[]> handler = DataReceived;
                    if (handler != null) handler(frameData);
                }
            }
            else
            {
                _state.FrameCount = 0;
                _ecgDataInfo.Reset();
            }
        }

        /// <summary>
        /// 改变采集状态并获取数据
        /// </summary>
        /// <param name="dataInfo">输出的数据对象</param>
        /// <param name="sourceData">数据包内容</param>
        private int[] dataProcess(EcgDataElement dataInfo, byte[] sourceData)
        {
            int srcOffset;
            byte srcByteLow;
            byte srcByteMid;
            byte srcByteHigh;
            double cof;

            int outOffset;
            int[] outResult;

            int adc;
            int status;

            // The scale factor depends on the detected header in _state, not on the header of the
            // packet being processed.
            cof = 0.157;
            // 如果是加密数据包头
            if (_state.Header != null &&
                _state.Header[0] == DataHeader_Encrypt[0] &&
                _state.Header[1] == DataHeader_Encrypt[1])
            {
                cof = -0.143;
            }

            // Only elements 1 to 8 are filled, from the 8 three-byte groups at offsets 3 to 24.
            // Elements 9 to 14 stay 0.
            int[] adcAll = new int[15];
            outOffset = 1;
            for (srcOffset = 3; srcOffset <= sourceData.Length - 3; srcOffset += 3)
            {
                srcByteLow = sourceData[srcOffset];
                srcByteMid = sourceData[srcOffset + 1];
                srcByteHigh = sourceData[srcOffset + 2];

                adc = byteToInt(srcByteLow, srcByteMid, srcByteHigh);
                // Example: a raw value of 10 gives 1.57 with the plain factor and rounds to 2. A
                // value of -10 gives -1.57 and rounds to -2.
                adcAll[outOffset] = (int)System.Math.Round(adc * cof, MidpointRounding.AwayFromZero);
                outOffset++;
            }

            // The status is built from byte 2 and the low nibble of byte 0 moved into the upper
            // nibble. Byte 1 is not used.
            status = ByteUtils.ByteToShort(new byte[] { sourceData[2], (byte)((sourceData[0] & 0x0F) << 4) }, 0);
            adcAll[0] = status;

            checkLittleSignal(adcAll);

            // Stays a zero array of 19 elements unless CacheIsDiscarded is true. In that case the
            // preprocessor's result replaces it and PreprocessedNum is increased by one.
            outResult = new int[adcAll.Length + 4];
            if (_state.CacheIsDiscarded)
            {
                outResult = ECG_preprocess.processRawData(adcAll, 1, true);
                int preprocessedCount = PreprocessedNum;
                PreprocessedNum = preprocessedCount + 1;
            }
            else
            {
                ECG_preprocess.processRawData(adcAll, 1, false);
            }

            // A lead-off state keeps NLeadStatus true for up to 30 consecutive frames, which is 15
            // packets. From the 31st frame on it is false, and the counter is held at 30.
            if (ECG_bluetooth.CHECK_STATU_N_OFF(status))
            {
                _state.LeadOffTimes = 0;
                ECG_bluetooth.NLeadStatus = true;
            }
            else
            {
                _state.LeadOffTimes += 1;
                if (_state.LeadOffTimes <= 30)
                {
                    ECG_bluetooth.NLeadStatus = true;
                }
                else
                {
                    ECG_bluetooth.NLeadStatus = false;
                    _state.LeadOffTimes = 30;
                }
            }

            dataInfo.HR = ECG_preprocess.getCurHeartRate();
            dataInfo.LeadStatus[0] = ECG_bluetooth.CHECK_STATU_I_OFF(status);
            dataInfo.LeadStatus[1] = ECG_bluetooth.CHECK_STATU_II_OFF(status);
            dataInfo.LeadStatus[2] = ECG_bluetooth.CHECK_STATU_III_OFF(status);
            dataInfo.LeadStatus[3] = ECG_bluetooth.CHECK_STATU_AVR_OFF(status);
            dataInfo.LeadStatus[4] = ECG_bluetooth.CHECK_STATU_AVL_OFF(status);
            dataInfo.LeadStatus[5] = ECG_bluetooth.CHECK_STATU_AVF_OFF(status);
            dataInfo.LeadStatus[6] = ECG_bluetooth.CHECK_STATU_C1_OFF(status);
            dataInfo.LeadStatus[7] = ECG_bluetooth.CHECK_STATU_C2_OFF(status);
            dataInfo.LeadStatus[8] = ECG_bluetooth.CHECK_STATU_C3_OFF(status);
            dataInfo.LeadStatus[9] = ECG_bluetooth.CHECK_STATU_C4_OFF(status);
            dataInfo.LeadStatus[10] = ECG_bluetooth.CHECK_STATU_C5_OFF(status);
            dataInfo.LeadStatus[11] = ECG_bluetooth.CHECK_STATU_C6_OFF(status);
            dataInfo.LeadStatus[12] = ECG_bluetooth.CHECK_STATU_C7_OFF(status);
            dataInfo.LeadStatus[13] = ECG_bluetooth.CHECK_STATU_C8_OFF(status);
            dataInfo.LeadStatus[14] = ECG_bluetooth.CHECK_STATU_C9_OFF(status);
            dataInfo.LeadStatus[15] = ECG_bluetooth.CHECK_STATU_C3r_OFF(status);
            dataInfo.LeadStatus[16] = ECG_bluetooth.CHECK_STATU_C4r_OFF(status);
            dataInfo.LeadStatus[17] = ECG_bluetooth.CHECK_STATU_C5r_OFF(status);

            // Runs twice per packet, once for the averaged frame and once for the real one.
            _state.FrameCount++;

            return outResult;
        }

        /// <summary>
        /// 检查发送不尽或者解析不一致的未知数据包
        /// </summary>
        /// <param name="dataArray">数据缓存</param>
        /// <param name="offset">第一个包头出现的位置</param>
        private void checkUnexpectedData(byte[] dataArray, ref int offset)
        {
            int length = dataArray.Length;

            // With a known header, the search looks only for that header. If the buffer ends with
            // its first byte, that byte is kept so that a header split across chunks can still be
            // found.
            if (_state.Header != null)
            {
                // A result of -1 means no match from offset onward.
                int index = Fennemex.Utilities.PubFuns.FindSubArray(dataArray, _state.Header, offset);
                if (index != -1)
                {
                    offset = index;
                }
                else if (dataArray[length - 1] == _state.Header[0])
                {
                    offset = length - 1;
                }
                else
                {
                    offset = length;
                }
                return;
            }

            // 找到数据缓存里面第一次出现包头的位置
            int index1 = Fennemex.Utilities.PubFuns.FindSubArray(dataArray, DataHeader, offset);
            // Before the header is known, AA BB is preferred even if an AA CC occurs earlier in
            // the buffer.
            if (index1 >= 0)
            {
                offset = index1;
                return;
            }
            int index2 = Fennemex.Utilities.PubFuns.FindSubArray(dataArray, DataHeader_Encrypt, offset);
            if (index2 >= 0)
            {
                offset = index2;
            }
            else
            {
                // No header found, so every remaining byte is dropped and none is held.
                offset = length;
            }
        }

        /// <summary>
        /// 3字节数组转Int32
        /// </summary>
        /// <param name="b1">数据1</param>
        /// <param name="b2">数据2</param>
        /// <param name="b3">数据3</param>
        private int byteToInt(byte b1, byte b2, byte b3)
        {
            // Reads a big-endian 24-bit two's-complement value and sign-extends it by filling the
            // top byte. Example: FF FF FE gives -2, and 00 01 00 gives 256.
            int value = 0;
            if ((b1 & 0x80) != 0) // 是否为负数
                value = 0xFF << 24;
            value |= b1 << 16;
            value |= b2 << 8;
            value |= b3;
            return value;
        }

        /// <summary>
        /// int转3字节数组
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private byte[] intToByte(int value)
        {
            // Inverse of byteToInt for values in the 24-bit range. Example: -2 is FFFFFFFE and
            // gives FF FF FE. Higher bits are dropped.
            return new byte[]{
                    (byte)((value & 0xFF0000) >> 16),
                    (byte)((value & 0xFF00) >> 8),
                    (byte)(value & 0xFF)
            };
        }

        /// <summary>
        /// Post callback that runs on the main context. It parses one chunk from commDataReceived
        /// under the shared lock.
        /// </summary>
        private void ig(object state)
        {
            var lockObject = _lockObj;
            var gotLock = false;
            try
            {
                Monitor.Enter(lockObject, ref gotLock);
                byte[] bytes = (byte[])state;
                analyzeData(bytes);
            }
            finally
            {
                if (gotLock)
                    Monitor.Exit(lockObject);
            }
        }

        /// <summary>
        /// 客户端状态
        /// </summary>
        private class ClientState
        {
            private bool _isCommOpened;
            private bool _isCommStarted;
            private int _frameCount;
            private byte[] _header;
            private bool _cacheIsDiscarded;
            private int _leadOffTimes;
            private ushort _timesOfAABB;
            private ushort _timesOfAACC;
            private int _exceptionTimes;

            /// <summary>
            /// 获取或设置一个值，该值指示串口是否已经打开。
            /// </summary>
            public bool IsCommOpened
            {
                get { return _isCommOpened; }
                set
                {
                    _isCommOpened = value;
                }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示数据采集是否已经开始。
            /// </summary>
            public bool IsCommStarted
            {
                get { return _isCommStarted; }
                set { _isCommStarted = value; }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示数据包计数器。
            /// </summary>
            public int FrameCount
            {
                get { return _frameCount; }
                set { _frameCount = value; }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示当前协议包头。
            /// </summary>
            public byte[] Header
            {
                get { return _header; }
                set { _header = value; }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示是否丢弃上次的缓存数据。
            /// </summary>
            public bool CacheIsDiscarded
            {
                get { return _cacheIsDiscarded; }
                set { _cacheIsDiscarded = value; }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示导联脱落的计数。
            /// </summary>
            public int LeadOffTimes
            {
                get { return _leadOffTimes; }
                set { _leadOffTimes = value; }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示收到 AA BB 包头的次数。
            /// </summary>
            public ushort TimesOfAABB
            {
                get { return _timesOfAABB; }
                set { _timesOfAABB = value; }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示收到 AA CC 包头的次数。
            /// </summary>
            public ushort TimesOfAACC
            {
                get { return _timesOfAACC; }
                set { _timesOfAACC = value; }
            }

            /// <summary>
            /// 获取或设置一个值，该值指示读取异常的次数。
            /// </summary>
            public int ExceptionTimes
            {
                get { return _exceptionTimes; }
                set { _exceptionTimes = value; }
            }

            /// <summary>
            /// 初始化 <see cref="ClientState"/> 类的新实例。
            /// </summary>
            public ClientState()
            {
                // Starts with the plain header, so decoding works before init runs. init then sets
                // Header to null, and detection starts again.
                _header = new byte[] { 0xAA, 0xBB };
            }
        }

        #endregion new function
    }
}
