// Stand-in for an internet time server: the daytime protocol (RFC 867) in NIST's format, on 127.0.0.1.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Daytime
{
    public class DaytimeServer
    {
        readonly Func<DateTime> clock;
        TcpListener listener;

        public int Port { get; private set; }

        public DaytimeServer(Func<DateTime> clock)
        {
            this.clock = clock;
        }

        public DaytimeServer(DateTime time) : this(() => time)
        {
        }

        /// <summary>"\nJJJJJ YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) * \n", JJJJJ the Modified Julian Date.</summary>
        static string Format(DateTime t)
        {
            int mjd = (int)(t.Date - new DateTime(1858, 11, 17)).TotalDays;
            return "\n" + mjd + " " + t.ToString("yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " 00 0 0 0.0 UTC(NIST) * \n";
        }

        /// <summary>Listens on 127.0.0.1 at the port (0: a free one, then read Port).</summary>
        public void Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            TcpListener l = listener;
            Thread thread = new Thread(() => Serve(l));
            thread.IsBackground = true;
            thread.Start();
        }

        void Serve(TcpListener l)
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = l.AcceptTcpClient())
                    {
                        byte[] line = Encoding.ASCII.GetBytes(Format(clock()));
                        client.GetStream().Write(line, 0, line.Length);
                    }
                }
            }
            catch (Exception)
            {
                // Stop() closed the listener.
            }
        }

        public void Stop()
        {
            listener.Stop();
        }
    }
}
