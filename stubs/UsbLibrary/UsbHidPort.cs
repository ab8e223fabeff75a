// Stand-in for UsbLibrary.UsbHidPort (the HID component): the "USB cable" is a loopback TCP link to the scale stand-in.
using System;
using System.ComponentModel;
using System.Configuration;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace UsbLibrary
{
    // The link: a TCP connection to the address in the program's App.config key UsbScaleAddress (e.g. 127.0.0.1:4100).
    // On connect the scale sends 4 bytes: vendor id lo, hi, product id lo, hi. After that both sides send 65-byte
    // reports (byte 0 = report id 0, 64 payload bytes), as the HID API presents them on Windows.
    public class UsbHidPort : Component
    {
        public const int ReportLength = 65;

        private int vendor_id;
        private int product_id;
        private bool no_address_told;
        private Thread link_thread;
        private readonly object link_lock = new object();
        private TcpClient client;
        private int dev_vid = -1;
        private int dev_pid = -1;
        private SpecifiedDevice specified_device;
        private Control ui;
        private TcpClient announced_client;
        private volatile bool disposed;

        public event EventHandler OnSpecifiedDeviceArrived;
        public event EventHandler OnSpecifiedDeviceRemoved;
        public event EventHandler OnDeviceArrived;
        public event EventHandler OnDeviceRemoved;
        public event EventHandler OnDataSend;
        public event DataRecievedEventHandler OnDataRecieved;

        public UsbHidPort()
        {
        }

        public UsbHidPort(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public int VendorId
        {
            get { return vendor_id; }
            set { vendor_id = value; }
        }

        public int ProductId
        {
            get { return product_id; }
            set { product_id = value; }
        }

        // Null while no device with VendorId/ProductId is on the link.
        public SpecifiedDevice SpecifiedDevice
        {
            get { return specified_device; }
        }

        // Looks for the device now (one connect attempt on the caller's thread) and raises the arrival events
        // if it is there; from then on a background thread keeps watching the link.
        public void CheckDevicePresent()
        {
            bool connected;
            lock (link_lock)
            {
                if (client == null)
                {
                    TryConnect();
                }
                connected = client != null;
                announced_client = client;
            }
            if (connected)
            {
                OnDeviceArrived?.Invoke(this, EventArgs.Empty);
                if (specified_device != null)
                {
                    OnSpecifiedDeviceArrived?.Invoke(this, EventArgs.Empty);
                }
            }
            if (link_thread == null)
            {
                link_thread = new Thread(LinkThread);
                link_thread.IsBackground = true;
                link_thread.Name = "UsbHidPort link";
                link_thread.Start();
            }
        }

        // On Windows this registers for WM_DEVICECHANGE. Here no such message comes; the window is only kept so that
        // arrival and removal events are raised on its thread, as the Windows library raises them from WndProc.
        public void RegisterHandle(IntPtr handle)
        {
            try
            {
                ui = Control.FromHandle(handle);
            }
            catch (Exception)
            {
                ui = null;
            }
        }

        // On Windows this handles WM_DEVICECHANGE. Nothing to do here: the link thread sees the cable come and go.
        public void ParseMessages(ref Message m)
        {
        }

        internal void RaiseDataSend()
        {
            RaiseOnUi(OnDataSend, null);
        }

        // Called with link_lock held. Connects to the address in the program's config (read at each attempt) and reads
        // the 4-byte handshake; leaves client null on failure.
        private void TryConnect()
        {
            string address;
            try
            {
                address = ConfigurationManager.AppSettings["UsbScaleAddress"];
            }
            catch (Exception)
            {
                return;
            }
            if (string.IsNullOrEmpty(address))
            {
                if (!no_address_told)
                {
                    no_address_told = true;
                    Console.WriteLine("UsbLibrary: no UsbScaleAddress in the program's config, no USB device");
                }
                return;
            }
            string host = address;
            int port = 4100;
            int colon = address.LastIndexOf(':');
            if (colon > 0)
            {
                host = address.Substring(0, colon);
                port = int.Parse(address.Substring(colon + 1));
            }
            TcpClient c = new TcpClient();
            try
            {
                c.NoDelay = true;
                IAsyncResult ar = c.BeginConnect(host, port, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(500) || !c.Connected)
                {
                    c.Close();
                    return;
                }
                c.EndConnect(ar);
                NetworkStream ns = c.GetStream();
                ns.ReadTimeout = 1000;
                byte[] ids = new byte[4];
                if (!ReadFull(ns, ids, 4))
                {
                    c.Close();
                    return;
                }
                ns.ReadTimeout = Timeout.Infinite;
                dev_vid = ids[0] | (ids[1] << 8);
                dev_pid = ids[2] | (ids[3] << 8);
                client = c;
                if (dev_vid == vendor_id && dev_pid == product_id)
                {
                    specified_device = new SpecifiedDevice(this, ns);
                }
            }
            catch (Exception)
            {
                c.Close();
                client = null;
            }
        }

        private static bool ReadFull(NetworkStream ns, byte[] buf, int len)
        {
            int got = 0;
            while (got < len)
            {
                int n = ns.Read(buf, got, len - got);
                if (n <= 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }

        private void LinkThread()
        {
            while (!disposed)
            {
                TcpClient c;
                bool announce = false;
                lock (link_lock)
                {
                    if (client == null)
                    {
                        TryConnect();
                    }
                    c = client;
                    if (c != null && announced_client != c)
                    {
                        announced_client = c;
                        announce = true;
                    }
                }
                if (c == null)
                {
                    Thread.Sleep(500);
                    continue;
                }
                if (announce)
                {
                    RaiseOnUi(OnDeviceArrived, specified_device != null ? OnSpecifiedDeviceArrived : null);
                }
                byte[] report = new byte[ReportLength];
                bool ok;
                try
                {
                    ok = ReadFull(c.GetStream(), report, ReportLength);
                }
                catch (Exception)
                {
                    ok = false;
                }
                if (ok)
                {
                    // Raised on this thread, as the Windows library raises it from its read thread.
                    DataRecievedEventHandler h = OnDataRecieved;
                    if (h != null && specified_device != null)
                    {
                        h(this, new DataRecievedEventArgs(report));
                    }
                    continue;
                }
                bool was_specified;
                lock (link_lock)
                {
                    was_specified = specified_device != null;
                    specified_device = null;
                    client = null;
                    c.Close();
                }
                if (disposed)
                {
                    break;
                }
                RaiseOnUi(OnDeviceRemoved, was_specified ? OnSpecifiedDeviceRemoved : null);
            }
        }

        // Arrival, removal and send events go to the registered window's thread, the general event and then the one for
        // the specified device in one go, as the Windows library raises them from WndProc; without a window they are
        // raised here.
        private void RaiseOnUi(EventHandler first, EventHandler second)
        {
            EventHandler both = delegate (object sender, EventArgs e)
            {
                if (first != null)
                {
                    first(sender, e);
                }
                if (second != null)
                {
                    second(sender, e);
                }
            };
            Control c = ui;
            if (c != null && c.IsHandleCreated && !c.IsDisposed)
            {
                try
                {
                    c.BeginInvoke(both, new object[] { this, EventArgs.Empty });
                    return;
                }
                catch (Exception)
                {
                }
            }
            both(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            disposed = true;
            lock (link_lock)
            {
                if (client != null)
                {
                    client.Close();
                    client = null;
                }
                specified_device = null;
            }
            base.Dispose(disposing);
        }
    }
}
