// Stand-in for UsbLibrary.DataRecievedEventArgs and its handler delegate (an input report from the device).
using System;

namespace UsbLibrary
{
    public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);

    public class DataRecievedEventArgs : EventArgs
    {
        // The input report: report id at [0], then 64 payload bytes.
        public byte[] data;

        public DataRecievedEventArgs(byte[] data)
        {
            this.data = data;
        }
    }
}
