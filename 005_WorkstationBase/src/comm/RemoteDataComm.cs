/*
 * Base for a remote ECG data link that paces processed data blocks out to listeners at a fixed
 * rate and can log raw frames to disk. Subclasses hand finished elements to outputData, which
 * copies each one into a concurrent queue; a timer created by Start fires every CB_INTERVAL ms on
 * a thread-pool thread and dequeues one element per tick, raising DataOutput. While IsReadyComm is
 * false, every tick throws the queue away. saveData writes raw frames as text lines into
 * timestamped files under Log/, which open lazily and close whenever ShouldSaveData is cleared.
 * Start must run before output, signal checking or pacing happen; Stop halts the timer, Reset
 * clears subscribers and counters, and Dispose does both.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Workstation.Base.ecg_algorithm;
using Fennemex.Common;
using Fennemex.Utilities;
using Fennemex.DAL;
using System.Globalization;

namespace Workstation.Base.comm
{
    public abstract class RemoteDataComm
    {
        // ConcurrentQueue是线程安全的队列。
        protected ConcurrentQueue<EcgDataElement> _outputQueue = new ConcurrentQueue<EcgDataElement>();

        /// <summary>
        /// This is also the timer period; one element leaves the queue per tick, so output is at
        /// most 1000 / 40 = 25 elements per second.
        /// </summary>
        public const int CB_INTERVAL = 40; //数据块间隔时间，ms

        private FileStream _fsSave = null; //保存数据文件
        private FileStream _fsPackLoss = null; //保存丢包数据文件
        private StreamWriter _swSave = null;
        private StreamWriter _swPackLoss = null;
        /// <summary>
        /// Zero-based number of the next line in the save file; saveData writes it to the
        /// packet-loss file to mark which line belongs to a lost packet.
        /// </summary>
        private int _saveLineIndex = 0;
        private Timer _timer;
        /// <summary>
        /// A byte, so it wraps from 255 back to 0.
        /// </summary>
        private byte _lastOuputIndex = 0; //上一次输出的二包序号
        private CancellationTokenSource _cts;
        protected byte[] _holdData;
        /// <summary>
        /// Stays null until Start runs, so checkLittleSignal ignores blocks that arrive before
        /// Start.
        /// </summary>
        protected List<int[]> _signalCheckData;

        /// <summary>
        /// Both locks are static, so they are shared by every instance of every subclass: two links
        /// serialize their enqueues and dequeues against each other.
        /// </summary>
        private static object _lockInObj = new object();
        private static object _lockOutObj = new object();

        /// <summary>
        /// Raised on the timer thread while _lockOutObj is held, so a slow handler delays the next
        /// tick's output for every instance.
        /// </summary>
        public Action<EcgDataElement> DataOutput;
        public Action<int[]> DataReceived;
        public Action<bool> OutputStatusChanged;

        private bool _isReady = false;
        /// <summary>
        /// 通讯是否连接
        /// </summary>
        public bool IsReadyComm
        {
            get { return _isReady; }
            // Listeners are notified before _isReady is stored, so a handler that reads
            // IsReadyComm still sees the old value. The event fires on every assignment, even when
            // the value does not change.
            set
            {
                var temp = OutputStatusChanged;
                temp?.Invoke(value);
                _isReady = value;
            }
        }
        /// <summary>
        /// 数据输出是否可用。
        /// 由于滤波导致输出数据有延时，如果还没出到足够个数的数据，不允许输出
        /// </summary>
        public bool IsDataOutputReady
        {
            // PreprocessedNum is only reset here (by Reset), so it must reach
            // ECG_preprocess.TotalDelayNum after each reset before this reports true again.
            get { return PreprocessedNum >= ECG_preprocess.TotalDelayNum; }
        }
        private bool _isDataOutputBusy = false;
        /// <summary>
        /// 数据输出是否正在忙
        /// </summary>
        public bool IsDataOutputBusy
        {
            get { return _isDataOutputBusy; }
            private set { _isDataOutputBusy = value; }
        }

        private EcgDerivation _derivationType;
        public EcgDerivation DerivationType
        {
            get { return _derivationType; }
            set
            {
                if (_derivationType == value)
                    return;

                _derivationType = value;
            }
        }
        private EcgDeviceType _deviceType;

        public EcgDeviceType DeviceType
        {
            get { return _deviceType; }
            set
            {
                if (_deviceType == value)
                    return;

                _deviceType = value;
            }
        }

        private readonly bool _isDisconnected = false;

        /// <summary>
        /// The backing field is readonly false, so in this class the property always returns false
        /// unless a subclass overrides it.
        /// </summary>
        public virtual bool IsDisconnected
        {
            get { return _isDisconnected; }
        }

        private bool _packetLost = false;

        public bool PacketLost
        {
            get { return _packetLost; }
            set { _packetLost = value; }
        }

        private int _preprocessedNum = 0;
        public int PreprocessedNum
        {
            get { return _preprocessedNum; }
            set { _preprocessedNum = value; }
        }
        private bool _shouldSaveData = false;
        public bool ShouldSaveData
        {
            get { return _shouldSaveData; }
            set
            {
                // Setting true only raises the flag; the files are opened by the next saveData
                // call. Setting false closes them and restarts line numbering, so the next session
                // gets new files.
                _shouldSaveData = value;
                if (_shouldSaveData)
                    return;

                disposeFileStream();
                _saveLineIndex = 0;
            }
        }

        public RemoteDataComm()
        {
            _cts = new CancellationTokenSource();
        }
        private void timer_callback(Object state)
        {
            // While not ready, the queue is replaced rather than drained, so anything queued
            // before the link is ready is lost.
            if (_isReady == false)
            {
                _outputQueue = new ConcurrentQueue<EcgDataElement>();
                return;
            }
            if (_outputQueue.Count <= 0)
            {
                return;
            }
            lock (_lockOutObj)
            {
                try
                {
                    IsDataOutputBusy = true;
                    EcgDataElement outputData = null;
                    // Another thread may have emptied the queue after the Count check, so a null
                    // result is possible; finally still clears the busy flag.
                    outputData = outputControl(1);
                    if (outputData == null)
                        return;

                    // The comparison is with a counter that goes up once per emitted element, not
                    // with the previous element's Index; a match only writes a console message and
                    // the element is still sent.
                    if (outputData.Index > 0 && outputData.Index == _lastOuputIndex)
                        Console.WriteLine(string.Format("序列号不得行 {0}", outputData.Index));
                    _lastOuputIndex++;
                    var temp = DataOutput;

                    temp?.Invoke(outputData);
                }
                finally
                {
                    IsDataOutputBusy = false;
                }
            }
        }
        public void Start()
        {
            _outputQueue = new ConcurrentQueue<EcgDataElement>();
            _signalCheckData = new List<int[]>();
            // Due time 0 fires the first tick at once, then every 40 ms.
            _timer = new System.Threading.Timer(timer_callback, null, 0, CB_INTERVAL);
            _cts = new CancellationTokenSource();
            _holdData = null;
            ECG_check_littleSingals.Init(1000, 8);
            ECG_check_littleSingals.SetPPthreshold(190);
            ECG_check_littleSingals.SetDurationThreshold(2000);
        }
        public void Stop(bool waitExit = false)
        {
            // Clearing ShouldSaveData goes through its setter, which flushes and closes both save
            // files.
            ShouldSaveData = false;
            if (_timer != null)
                _timer.Change(-1, -1);
            _cts.Cancel();
        }
        /// <summary>
        /// 重置全部设置
        /// </summary>
        public void Reset(bool resetAll = true)
        {
            // With resetAll false, subscribers are kept and only the queue, counters and flags are
            // reset.
            if (resetAll)
            {
                if (DataReceived != null)
                {
                    var invokeList = DataReceived.GetInvocationList();
                    // Removes each delegate in the invocation list one by one, so the event ends
                    // up null.
                    for (int i = invokeList.Length - 1; i >= 0; i--)
                    {
                        DataReceived -= (Action<int[]>)invokeList[i];
                    }
                }

                if (DataOutput != null)
                {
                    var invokeList = DataOutput.GetInvocationList();
                    for (int i = invokeList.Length - 1; i >= 0; i--)
                    {
                        DataOutput -= (Action<EcgDataElement>)invokeList[i];
                    }
                }

                if (OutputStatusChanged != null)
                {
                    var invokeList = OutputStatusChanged.GetInvocationList();
                    for (int i = invokeList.Length - 1; i >= 0; i--)
                    {
                        OutputStatusChanged -= (Action<bool>)invokeList[i];
                    }
                }
            }
            PacketLost = false;
            _saveLineIndex = 0;
            _outputQueue = new ConcurrentQueue<EcgDataElement>();
            PreprocessedNum = 0;
            IsDataOutputBusy = false;
            _holdData = null;
        }

        public virtual void Dispose()
        {
            try
            {
                // Exceptions from stopping or disposing the timer are swallowed so Reset(true)
                // below always runs.
                Stop(true);

                if (_timer != null)
                    _timer.Dispose();
            }
            catch (Exception) { }

            Reset(true);
        }

        public void ClearDataOutput()
        {
            // At one element per 40 ms tick, 125 queued elements is a 5 s backlog; below that
            // nothing is dropped. Above it, the queue is drained down to a single element, e.g.
            // 200 queued leaves 1. The timer may dequeue at the same time, so the final count can
            // be 0.
            if (_outputQueue.Count <= 125)
                return;

            outputControl(1);

            while (true)
            {
                if (_outputQueue.Count <= 1) break;

                outputControl(1);
            }
        }

        /// <summary>
        /// Base links accept no commands; subclasses override to send one and report success.
        /// </summary>
        public virtual bool SendCommand(string cmd)
        {
            return false;
        }

        /// <summary>
        /// For None or any unknown derivation, the input array itself is returned, not a copy.
        /// </summary>
        protected int[] deriveLeadData(int[] preprocessedData)
        {
            int[] leadData;
            // Case order has no effect here: default still applies only when no named case
            // matches.
            switch (DerivationType)
            {
                case EcgDerivation.From8To15:
                    leadData = ECG_derivation.ProcessData_8To15(preprocessedData);
                    break;
                case EcgDerivation.None:
                default:
                    leadData = preprocessedData;
                    break;
                case EcgDerivation.From10To18:
                    leadData = ECG_derivation.ProcessData_10To18(preprocessedData);
                    break;
            }
            return leadData;
        }
        protected void checkLittleSignal(int[] rawData)
        {
            if (_signalCheckData == null)
                return;
            // The array reference is kept, not copied, until the batch is checked, so the caller's
            // later changes to it are seen by the check.
            _signalCheckData.Add(rawData);
            // Blocks are checked in batches of 10 and the batch is emptied afterwards, e.g. the
            // 10th, 20th and 30th calls each run the check.
            if (_signalCheckData.Count < 10)
            {
                return;
            }
            ECG_check_littleSingals.CheckLittleSingals(CommonValues.EcgSettings, _signalCheckData, DeviceType);
            _signalCheckData.Clear();
        }
        protected void outputData(EcgDataElement ecgDataInfo)
        {
            // Enqueueing uses a different lock from the timer's dequeue, so producers and the
            // output tick do not wait on each other.
            lock (_lockInObj)
            {
                EcgDataElement outputData = null;
                outputData = new EcgDataElement()
                {
                    HR = ecgDataInfo.HR
                };
                //必须转储，以免后续操作原ecgDataInfo的LeadData
                outputData.LeadData = new Dictionary<int, List<PointD>>();
                // The dictionary is new, but each List<PointD> value is the same instance held by
                // ecgDataInfo.
                foreach (var item in ecgDataInfo.LeadData.Keys)
                {
                    outputData.LeadData[item] = ecgDataInfo.LeadData[item];
                }
                outputData.LeadStatus = ecgDataInfo.LeadStatus;
                outputData.RawData = ecgDataInfo.RawData.Clone<int>();

                // The copy is queued before ecgDataInfo.Reset() runs, so the caller can refill its
                // element right away.
                outputControl(0, outputData);
                ecgDataInfo.Reset();
            }
        }

        private void showData(EcgDataElement dataInfo)
        {
            var leadData = dataInfo.LeadData;
            if (leadData.Count <= 0)
                return;

            var sb = new StringBuilder();
            foreach (var point in leadData[0])
            {
                sb.Append(point.Val).Append(" ");
            }
        }

        /// <summary>
        /// Flag 0 enqueues ecgDataInfo and returns null; any other flag dequeues and returns the
        /// head, or null if the queue is empty.
        /// </summary>
        private EcgDataElement outputControl(int outputFlag, EcgDataElement ecgDataInfo = null)
        {
            EcgDataElement ret = null;
            switch (outputFlag)
            {
                case 0:
                    _outputQueue.Enqueue(ecgDataInfo);
                    break;
                case 1:
                default:
                    _outputQueue.TryDequeue(out ret);
                    break;
            }
            return ret;
        }

        protected void saveData(byte[] bys, int frameLength, byte[] header = null, bool packetIsLossing = false)
        {
            if (ShouldSaveData == false)
            {
                disposeFileStream();
                return;
            }
            else
            {
                // Frame layout: two header bytes, then bys from index 2. bys must fit in
                // frameLength - 2 bytes or CopyTo throws; shorter input leaves trailing zero
                // bytes. For example, frameLength 20 holds exactly 18 data bytes.
                var buf = new byte[frameLength];
                if (header == null)
                {
                    // Without a caller header the frame is marked with 0xAA 0xBB.
                    buf[0] = 0xAA;
                    buf[1] = 0xBB;
                }
                else
                {
                    buf[0] = header[0];
                    buf[1] = header[1];
                }
                bys.CopyTo(buf, 2);

                // Both files share one second-resolution timestamp name, and the pack-loss file is
                // only opened together with a new data file.
                if (_fsSave == null)
                {
                    var dataDir = PubFuns.GetAbsolutePath("Log/", true, true);
                    var fileName = DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
                    _fsSave = File.Open(Path.Combine(dataDir, fileName + ".csv"), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                    _swSave = new StreamWriter(_fsSave, Encoding.UTF8);
                    if (_fsPackLoss == null)
                    {
                        _fsPackLoss = File.Open(Path.Combine(dataDir, fileName + "_pack.csv"), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                        _swPackLoss = new StreamWriter(_fsPackLoss, Encoding.UTF8);
                    }
                }
                var str = buf.ToHexStr(" ");
                _swSave.WriteLine(str);
                // Each line is flushed at once, so the file stays current if the program stops.
                _swSave.Flush();
                if (packetIsLossing)
                {
                    var temp = _swPackLoss;
                    if (temp != null)
                    {
                        // Records the index of the line just written. For example, if the third
                        // frame is marked lost, the pack file gets "2".
                        temp.WriteLine(_saveLineIndex.ToString());
                    }
                    var temp1 = _swPackLoss;
                    if (temp1 != null)
                    {
                        temp1.Flush();
                    }
                }
                _saveLineIndex++;
            }
        }
        /// <summary>
        /// Unlike the array overload, this one never opens the packet-loss file, writes with no
        /// line break, does not flush, and does not advance _saveLineIndex. Consecutive frames
        /// therefore run together on one line until disposeFileStream flushes them.
        /// </summary>
        protected void saveData(List<byte> bys, int frameLength, byte[] header = null)
        {
            if (ShouldSaveData == false)
            {
                disposeFileStream();
                return;
            }
            var buf = new byte[frameLength];
            if (header == null)
            {
                buf[0] = 0xAA;
                buf[1] = 0xBB;
            }
            else
            {
                buf[0] = header[0];
                buf[1] = header[1];
            }
            bys.CopyTo(buf, 2);

            if (_fsSave == null)
            {
                var dataDir = PubFuns.GetAbsolutePath("Log/", true, true);
                _fsSave = File.Open(Path.Combine(dataDir, DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".csv"), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                _swSave = new StreamWriter(_fsSave, Encoding.UTF8);
            }
            var str = buf.ToHexStr(" ");
            _swSave.Write(str);
        }

        private void disposeFileStream()
        {
            if (_fsSave != null)
            {
                // The writer is flushed first so its buffered text reaches the stream before the
                // stream is closed. The writers themselves are not disposed; the next lazy open
                // replaces them.
                if (_swSave != null)
                    _swSave.Flush();
                _fsSave.Flush();
                _fsSave.Dispose();
                _fsSave = null;
            }

            if (_fsPackLoss != null)
            {
                _fsPackLoss.Flush();
                _fsPackLoss.Dispose();
                _fsPackLoss = null;
            }
        }
    }
}
