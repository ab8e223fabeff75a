namespace UsbApp
{
    //通信模式:0 USB,1 以太网
    public enum Comm_In
    {
        USB_MODE = 0,
        ETH_MODE = 1
    }
}
