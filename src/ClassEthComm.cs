/*
 * Keeps a file path and a destination IP address, both given to its constructor, in private
 * fields.
 */
using System.Windows.Forms;
using System.Net.Sockets;

namespace UsbApp
{
    class ClassEthComm
    {
        string sendFilePath;
        string desIP;
        public ClassEthComm(string sFilePath, string ip)
        {
            sendFilePath = sFilePath;
            desIP = ip;
        }
    }
}
