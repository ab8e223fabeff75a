// Stand-in for the ASG61 scale's USB HID interface: a TCP listener that the UsbLibrary stand-in (the PC side) connects to.
//
// On connect the scale sends 4 bytes: vendor id lo, hi, product id lo, hi (default 2017:0302). Then both sides send
// 65-byte reports: byte 0 = report id 0, then 64 payload bytes. A reply is cut contiguously into 64-byte payloads,
// zero padding only at the end of the last one, and the reports go out a few ms apart like interrupt transfers.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ScaleDevice
{
    class UsbLink
    {
        private readonly Scale scale;
        private readonly IPEndPoint ep;

        public UsbLink(Scale s, string address)
        {
            scale = s;
            ep = Program.ParseEndPoint(address);
        }

        public void Start()
        {
            TcpListener listener = new TcpListener(ep);
            listener.Start();
            Program.Log("usb: cable at " + ep + " (vid " + scale.UsbVendorId.ToString("X4") + " pid " + scale.UsbProductId.ToString("X4") + ")");
            Thread t = new Thread(() => Run(listener));
            t.IsBackground = true;
            t.Start();
        }

        // One PC at a time, like a cable.
        private void Run(TcpListener listener)
        {
            while (true)
            {
                TcpClient c = listener.AcceptTcpClient();
                Program.Log("usb: plugged in");
                try
                {
                    Serve(c);
                }
                catch (Exception e)
                {
                    Program.Log("usb: " + e.Message);
                }
                c.Close();
                Program.Log("usb: unplugged");
            }
        }

        private void Serve(TcpClient c)
        {
            c.NoDelay = true;
            NetworkStream ns = c.GetStream();
            ns.Write(new byte[] { (byte)scale.UsbVendorId, (byte)(scale.UsbVendorId >> 8), (byte)scale.UsbProductId,
                (byte)(scale.UsbProductId >> 8) }, 0, 4);
            FrameReader reader = new FrameReader(scale);
            byte[] report = new byte[65];
            while (ReadReport(ns, report))
            {
                foreach (byte[] frame in reader.Add(report, 1, 64, true))
                {
                    byte[] reply = scale.Handle(frame, "usb:");
                    if (reply != null)
                    {
                        Send(ns, reply);
                    }
                }
            }
        }

        private static bool ReadReport(NetworkStream ns, byte[] report)
        {
            int got = 0;
            while (got < report.Length)
            {
                int n = ns.Read(report, got, report.Length - got);
                if (n <= 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }

        private static void Send(NetworkStream ns, byte[] reply)
        {
            for (int start = 0; start < reply.Length; start += 64)
            {
                byte[] report = new byte[65];
                Array.Copy(reply, start, report, 1, Math.Min(64, reply.Length - start));
                ns.Write(report, 0, report.Length);
                Thread.Sleep(10);
            }
        }
    }
}
