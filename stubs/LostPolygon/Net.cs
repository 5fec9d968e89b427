// Stand-in for LostPolygon's System.Net for Unity (namespaces LostPolygon.System.Net and
// LostPolygon.System.Net.Sockets): thin wrappers that hand on to the real System.Net.
// The environment variable GAME_HOSTS can map host names to addresses on this machine, so a test
// can answer the game's network queries locally, e.g.
//     GAME_HOSTS="pool.ntp.org=127.0.0.1:12300;other.example.org=127.0.0.1"
// An optional port after the address stands in for whatever port the game connects to on that
// host. Names not in the map are looked up in the real DNS. As with .NET's socket, Receive waits
// for an answer for as long as ReceiveTimeout says (0, the default, waits forever).
using System.Collections.Generic;
using RealNet = System.Net;
using RealSockets = System.Net.Sockets;

namespace LostPolygon.System.Net
{
    public class IPAddress
    {
        internal readonly RealNet.IPAddress Address;
        // The port that replaces the game's port for an address mapped with one in GAME_HOSTS.
        internal readonly int? MappedPort;

        internal IPAddress(RealNet.IPAddress address, int? mappedPort) { Address = address; MappedPort = mappedPort; }

        public override string ToString() { return Address.ToString(); }
    }

    public class IPHostEntry
    {
        internal IPHostEntry(IPAddress[] addressList) { AddressList = addressList; }
        public IPAddress[] AddressList { get; private set; }
    }

    public class IPEndPoint
    {
        internal readonly RealNet.IPEndPoint EndPoint;

        public IPEndPoint(IPAddress address, int port)
        {
            EndPoint = new RealNet.IPEndPoint(address.Address, address.MappedPort ?? port);
        }
    }

    public static class Dns
    {
        public static IPHostEntry GetHostEntry(string hostNameOrAddress)
        {
            string mapped;
            if (Hosts().TryGetValue(hostNameOrAddress, out mapped))
            {
                int? port = null;
                string addr = mapped;
                int colon = mapped.LastIndexOf(':');
                if (colon > 0 && mapped.IndexOf(':') == colon)
                {
                    port = int.Parse(mapped.Substring(colon + 1));
                    addr = mapped.Substring(0, colon);
                }
                return new IPHostEntry(new[] { new IPAddress(RealNet.IPAddress.Parse(addr), port) });
            }
            var entry = RealNet.Dns.GetHostEntry(hostNameOrAddress);
            var list = new IPAddress[entry.AddressList.Length];
            for (int i = 0; i < list.Length; i++) list[i] = new IPAddress(entry.AddressList[i], null);
            return new IPHostEntry(list);
        }

        private static Dictionary<string, string> Hosts()
        {
            var map = new Dictionary<string, string>(global::System.StringComparer.OrdinalIgnoreCase);
            var text = global::System.Environment.GetEnvironmentVariable("GAME_HOSTS") ?? string.Empty;
            foreach (var pair in text.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) map[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
            return map;
        }
    }
}

namespace LostPolygon.System.Net.Sockets
{
    public enum AddressFamily { InterNetwork = (int)RealSockets.AddressFamily.InterNetwork }

    public enum SocketType { Dgram = (int)RealSockets.SocketType.Dgram }

    public enum ProtocolType { Udp = (int)RealSockets.ProtocolType.Udp }

    public class Socket
    {
        private readonly RealSockets.Socket socket;

        public Socket(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType)
        {
            socket = new RealSockets.Socket((RealSockets.AddressFamily)addressFamily, (RealSockets.SocketType)socketType,
                                            (RealSockets.ProtocolType)protocolType);
        }

        public int ReceiveTimeout { get { return socket.ReceiveTimeout; } set { socket.ReceiveTimeout = value; } }

        public void Connect(IPEndPoint remoteEP) { socket.Connect(remoteEP.EndPoint); }
        public int Send(byte[] buffer) { return socket.Send(buffer); }
        public int Receive(byte[] buffer) { return socket.Receive(buffer); }
        public void Close() { socket.Close(); }
    }
}
