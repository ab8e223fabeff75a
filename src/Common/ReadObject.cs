/*
 * Bundles a NetworkStream with its own buffer of bufferSize bytes, so a read callback receives
 * both from one object.
 */
using System.Net.Sockets;

namespace UsbApp
{
    //异步读网络流的状态对象
    public class ReadObject
    {
        public NetworkStream netStream;
        public byte[] bytes;
        public ReadObject(NetworkStream netStream, int bufferSize)
        {
            this.netStream = netStream;
            bytes = new byte[bufferSize];
        }
    }
}
