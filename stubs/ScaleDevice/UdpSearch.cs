// Stand-in for the ASG61 scale's network search answer (UDP port 6000).
//
// A datagram whose text is "search" is answered, to the sender's address and port, with the plain text
//   dev_id,factory_id,hard_id,eth_update_prg_flag        e.g. "1,61,1,1"
// (scale number, factory id 61, hardware/software id, 1 = the program may be updated over Ethernet). Anything else is
// ignored. The scale listens on its own address (e.g. 127.0.0.2:6000) and, on loopback, also on the broadcast address
// 127.255.255.255 of the same port, so that one search sent there reaches every scale stand-in.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ScaleDevice
{
    class UdpSearch
    {
        private readonly Scale scale;
        private readonly IPEndPoint ep;
        private Socket own;

        public UdpSearch(Scale s, string address)
        {
            scale = s;
            ep = Program.ParseEndPoint(address);
        }

        public void Start()
        {
            own = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            own.Bind(ep);
            StartReader(own);
            Program.Log("udp: search answered on " + ep);
            if (ep.Address.GetAddressBytes()[0] == 127)
            {
                try
                {
                    Socket bc = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    bc.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    bc.Bind(new IPEndPoint(IPAddress.Parse("127.255.255.255"), ep.Port));
                    StartReader(bc);
                    Program.Log("udp: and on 127.255.255.255:" + ep.Port);
                }
                catch (Exception e)
                {
                    Program.Log("udp: no broadcast listener: " + e.Message);
                }
            }
        }

        private void StartReader(Socket s)
        {
            Thread t = new Thread(() => Run(s));
            t.IsBackground = true;
            t.Start();
        }

        private void Run(Socket s)
        {
            byte[] buf = new byte[1500];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try
                {
                    n = s.ReceiveFrom(buf, ref from);
                }
                catch (Exception e)
                {
                    Program.Log("udp: " + e.Message);
                    Thread.Sleep(200);
                    continue;
                }
                string text = Encoding.ASCII.GetString(buf, 0, n).Trim('\0', ' ', '\r', '\n');
                if (text != "search")
                {
                    continue;
                }
                string answer = scale.Address + "," + (int)Scale.FACTORY_ID + "," + scale.HardId + "," + scale.EthUpdateFlag;
                // Answered from the scale's own address, so the PC sees where the scale is.
                own.SendTo(Encoding.ASCII.GetBytes(answer), from);
                Program.Log("udp: search from " + from + " answered " + answer);
            }
        }
    }
}
