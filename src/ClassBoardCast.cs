/*
 * Sends short text messages over a UdpClient supplied by the caller, always to port 6000. A
 * "search" probe and a ":QUIT:" notice carrying the stored local IP go to the broadcast address.
 * The "receiv" answer goes directly to one given IP. All text is encoded with Encoding.Default.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace UsbApp
{
    class ClassBoardCast
    {   //此类完成局域网内UDP广播功能   
        UdpClient bcUdpClient;
        /// <summary>
        /// This is built during construction, so a missing or malformed BroadcastAddress setting
        /// makes the constructor throw.
        /// </summary>
        IPEndPoint bcIPEndPoint = new IPEndPoint((IPAddress.Parse(System.Configuration.ConfigurationManager.AppSettings["BroadcastAddress"])), 6000);

        public string localIP = "";

        public ClassBoardCast(string strIP, UdpClient lUdpClient)
        {
            localIP = strIP;
            bcUdpClient = lUdpClient;
        }

        public void BoardCast()
        {   //广播搜索消息
            byte[] BCmessage = System.Text.Encoding.Default.GetBytes("search");
            try
            {
                // Send failures are swallowed here, whereas in UserQuit and BCReply they reach the
                // caller.
                bcUdpClient.Send(BCmessage, BCmessage.Length, bcIPEndPoint);
            }
            catch { }
        }

        public void UserQuit()
        {   //退出时广播ip地址
            //广播发送              
            string strSend = ":QUIT:" + localIP;
            Byte[] sendBufferBC = System.Text.Encoding.Default.GetBytes(strSend);
            bcUdpClient.Send(sendBufferBC, sendBufferBC.Length, bcIPEndPoint);

        }

        public void BCReply(string ipReply)
        {   //监听到广播消息 做出反馈
            IPEndPoint remoteIpendpoint = new IPEndPoint(IPAddress.Parse(ipReply), 6000);
            byte[] BCmessage = System.Text.Encoding.Default.GetBytes("receiv");
            bcUdpClient.Send(BCmessage, BCmessage.Length, remoteIpendpoint);
        }
    }
}
