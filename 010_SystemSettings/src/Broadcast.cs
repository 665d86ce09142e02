/*
 * Finds devices on the network by UDP broadcast. A UdpClient bound to port 6001 sends a scan
 * request to port 6000, and a background loop reports each reply through MessageReceived.
 * Receiving starts in the constructor, so a handler should be attached before Scan is called, and
 * Dispose ends the loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Fennemex.Common;

namespace SystemSettings
{
    class Broadcast
    {
        public static readonly string MsgHead = "<";
        public static readonly string MsgEnd = ">";
        public static readonly string MsgSeparator = ",";
        public static readonly string LocalNetworkName = "ethernet_32770";
        public static readonly string WifiNetworkName = "Wi-Fi";
        private UdpClient _udp;
        /// <summary>
        /// Called on a background thread with the reply text and the sender's IP address.
        /// </summary>
        public Action<string, string> MessageReceived;

        public Broadcast()
        {
            _udp = new UdpClient(6001);
            Task.Run(() => receiveData());
        }

        public void Scan()
        {
            // Produces "<,100,>" because the separator also goes between the markers and the code.
            string message = string.Join(MsgSeparator, new Object[] { MsgHead, 100, MsgEnd });
            sendData(message);
        }

        public void Dispose()
        {
            _udp.Close();
            _udp = null;
        }

        private void sendData(string msg)
        {
            byte[] bufferData = Encoding.UTF8.GetBytes(msg);
            // The send is not awaited, so send failures are never reported here. The address is the
            // setting ImacScanAddress (255.255.255.255 scans the local network).
            _udp.SendAsync(bufferData, bufferData.Length, new IPEndPoint(IPAddress.Parse(CommonValues.EcgSettings.ImacScanAddress), 6000));
        }

        private async void receiveData()
        {
            // Runs until Dispose sets _udp to null. Any receive error, including the one from
            // closing the socket, is dropped and the loop checks again.
            while (_udp != null)
            {
                try
                {
                    UdpReceiveResult result = await _udp.ReceiveAsync();

                    string msg = Encoding.UTF8.GetString(result.Buffer);
                    // Copied to a local first, so a handler removed between the check and the call
                    // is not invoked as null.
                    Action<string, string> action = MessageReceived;
                    if (action != null)
                    {
                        action(msg, result.RemoteEndPoint.Address.ToString());
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
