// TEMPORARY placeholder so that main compiles: delete this file when stubs/UsbLibrary lands.
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace UsbLibrary
{
    public delegate void DataRecievedEventHandler(object sender, DataRecievedEventArgs args);
    public class DataRecievedEventArgs : EventArgs { public byte[] data; }
    public class SpecifiedDevice { public int OutputReportLength { get { return 65; } } public void SendData(byte[] data) { } }
    public class UsbHidPort : Component
    {
        public UsbHidPort(IContainer c) { }
        public int VendorId { get; set; }
        public int ProductId { get; set; }
        public SpecifiedDevice SpecifiedDevice { get { return null; } }
        public event EventHandler OnSpecifiedDeviceArrived, OnSpecifiedDeviceRemoved, OnDeviceArrived, OnDeviceRemoved, OnDataSend;
        public event DataRecievedEventHandler OnDataRecieved;
        public void CheckDevicePresent() { }
        public void RegisterHandle(IntPtr h) { }
        public void ParseMessages(ref Message m) { }
    }
}
