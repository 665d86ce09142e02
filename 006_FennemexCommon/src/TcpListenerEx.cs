/*
 * Exposes TcpListener's protected Active flag as a public read-only property, so callers can check
 * whether it is listening.
 */
using System.Net;
using System.Net.Sockets;

namespace Fennemex.Common
{
    public class TcpListenerEx : TcpListener
    {
        public TcpListenerEx(IPEndPoint localEP) : base(localEP) { }
        public TcpListenerEx(IPAddress localaddr, int port) : base(localaddr, port) { } 

        public new bool Active
        {
            get { return base.Active; }
        }
    }
}
