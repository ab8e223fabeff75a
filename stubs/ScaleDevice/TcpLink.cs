// Stand-in for the ASG61 scale's Ethernet module: the TCP server on port 4001.
//
// Requests are cut from the byte stream by content (FrameReader). Each reply goes out in one write (at most 255 bytes),
// or, with --split, in two writes 50 ms apart. A session ends with one stray byte from the PC and a close.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ScaleDevice
{
    class TcpLink
    {
        private readonly Scale scale;
        private readonly IPEndPoint ep;

        public TcpLink(Scale s, string address)
        {
            scale = s;
            ep = Program.ParseEndPoint(address);
        }

        public void Start()
        {
            TcpListener listener = new TcpListener(ep);
            listener.Start();
            Program.Log("tcp: listening on " + ep);
            Thread t = new Thread(() =>
            {
                while (true)
                {
                    TcpClient c = listener.AcceptTcpClient();
                    Thread s = new Thread(() => Serve(c));
                    s.IsBackground = true;
                    s.Start();
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        private void Serve(TcpClient c)
        {
            string who = "tcp " + c.Client.RemoteEndPoint + ":";
            try
            {
                c.NoDelay = true;
                NetworkStream ns = c.GetStream();
                FrameReader reader = new FrameReader(scale);
                byte[] buf = new byte[4096];
                int n;
                while ((n = ns.Read(buf, 0, buf.Length)) > 0)
                {
                    foreach (byte[] frame in reader.Add(buf, 0, n, false))
                    {
                        byte[] reply = scale.Handle(frame, who);
                        if (reply != null && scale.TcpSplit > 0 && reply.Length > scale.TcpSplit)
                        {
                            ns.Write(reply, 0, scale.TcpSplit);
                            Thread.Sleep(50);
                            ns.Write(reply, scale.TcpSplit, reply.Length - scale.TcpSplit);
                        }
                        else if (reply != null)
                        {
                            ns.Write(reply, 0, reply.Length);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Program.Log(who + " " + e.Message);
            }
            c.Close();
        }
    }
}
