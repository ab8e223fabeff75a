// Stand-in for UsbLibrary.SpecifiedDevice: the HID device found on the link (writes output reports to it).
using System;
using System.Net.Sockets;

namespace UsbLibrary
{
    public class SpecifiedDevice
    {
        private readonly UsbHidPort port;
        private readonly NetworkStream stream;
        private readonly object send_lock = new object();

        internal SpecifiedDevice(UsbHidPort owner, NetworkStream ns)
        {
            port = owner;
            stream = ns;
        }

        /// <summary>
        /// Fixed at 65 here; the Windows library reads it from the device.
        /// </summary>
        public int OutputReportLength
        {
            get { return UsbHidPort.ReportLength; }
        }

        public int InputReportLength
        {
            get { return UsbHidPort.ReportLength; }
        }

        // Sends one output report: data[0] is the report id; cut or zero-padded to OutputReportLength.
        public void SendData(byte[] data)
        {
            byte[] report = new byte[UsbHidPort.ReportLength];
            Array.Copy(data, report, Math.Min(data.Length, report.Length));
            try
            {
                lock (send_lock)
                {
                    stream.Write(report, 0, report.Length);
                }
            }
            catch (Exception)
            {
                // The cable is gone: the link thread raises the removal events.
                return;
            }
            port.RaiseDataSend();
        }
    }
}
