/*
 * Holds one device found by a scan as a row for data binding: its type, serial, institution,
 * software version, addresses and status. Only connectStatus raises PropertyChanged, and only when
 * the new value differs. A bound view therefore sees live changes to that status alone, and shows
 * new values of the other properties only when it reads them again.
 */
using System.ComponentModel;

namespace SystemSettings
{
    class ImacDevice : INotifyPropertyChanged
    {
        private int _displayIndex;
        private string _devType;
        private string _sn;
        private string _institutionName;
        private string _softwareVersion;
        private string _ipAddress;
        private string _wifiIpAddress;
        /// <summary>
        /// Kept as object, but only ever written and read as a string through connectStatus.
        /// </summary>
        private object _connectStatus;
        private string _usageStatus;

        public int displayIndex {
            set
            {
                _displayIndex = value;
            }
            get
            {
                return _displayIndex;
            }
        }

        public string devType
        {
            set
            {
                _devType = value;
            }
            get
            {
                return _devType;
            }
        }

        public string sn
        {
            set
            {
                _sn = value;
            }
            get
            {
                return _sn;
            }
        }

        public string institutionName
        {
            set
            {
                _institutionName = value;
            }
            get
            {
                return _institutionName;
            }
        }

        public string softwareVersion
        {
            set
            {
                _softwareVersion = value;
            }
            get
            {
                return _softwareVersion;
            }
        }

        public string ipAddress
        {
            set
            {
                _ipAddress = value;
            }
            get
            {
                return _ipAddress;
            }
        }

        public string wifiIpAddress
        {
            set
            {
                _wifiIpAddress = value;
            }
            get
            {
                return _wifiIpAddress;
            }
        }

        public string connectStatus
        {
            set
            {
                // Compares as strings, so setting the same text again, or null while it is still
                // null, raises no event.
                if (value != (string)_connectStatus)
                {
                    _connectStatus = value;
                    OnPropertyChanged("connectStatus");
                }
            }
            get
            {
                return (string)_connectStatus;
            }
        }

        public string usageStatus
        {
            set
            {
                _usageStatus = value;
            }
            get
            {
                return _usageStatus;
            }
        }

        /// <summary>
        /// Starts with an empty handler, so it is never null even when nothing has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (s, e) => { };

        /// <summary>
        /// The default empty name tells listeners, by the INotifyPropertyChanged convention, that
        /// all properties may have changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
