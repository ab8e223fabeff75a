// Stand-in for the scale maker's SearchDev.exe (menu 秤网卡搜索): sends one search and lists the scales that answer.
//
// The search goes to UDP port 6000 at the address in appSettings key BroadcastAddress ("IP" or "IP:port"), taken from
// UsbApp.exe.config beside this exe, else from SearchDev.exe.config. A scale answers "dev_id,factory_id,hard_id,
// eth_update_prg_flag"; every answer within about 1 s is printed, then the program exits.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

namespace SearchDev
{
    class Program
    {
        static int Main(string[] args)
        {
            string address = ReadAddress();
            if (string.IsNullOrEmpty(address))
            {
                Console.WriteLine("SearchDev: no BroadcastAddress setting");
                return 1;
            }
            int port = 6000;
            int colon = address.LastIndexOf(':');
            if (colon > 0)
            {
                port = int.Parse(address.Substring(colon + 1));
                address = address.Substring(0, colon);
            }
            IPEndPoint target = new IPEndPoint(IPAddress.Parse(address), port);

            int found = 0;
            using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                udp.EnableBroadcast = true;
                byte[] search = Encoding.ASCII.GetBytes("search");
                udp.Send(search, search.Length, target);
                Console.WriteLine("SearchDev: search sent to " + target);
                DateTime end = DateTime.Now.AddSeconds(1);
                while (true)
                {
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0)
                    {
                        break;
                    }
                    udp.Client.ReceiveTimeout = left;
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] answer;
                    try
                    {
                        answer = udp.Receive(ref from);
                    }
                    catch (SocketException)
                    {
                        break;
                    }
                    string[] f = Encoding.ASCII.GetString(answer).Split(',');
                    if (f.Length < 4)
                    {
                        continue;
                    }
                    found++;
                    Console.WriteLine("scale " + f[0] + " at " + from.Address + "  factory id " + f[1] + "  hard id " + f[2]
                        + "  Ethernet update " + (f[3] == "1" ? "yes" : "no"));
                }
            }
            Console.WriteLine("SearchDev: " + found + " scale(s) found");
            return 0;
        }

        static string ReadAddress()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string usbapp = Path.Combine(dir, "UsbApp.exe");
            if (File.Exists(usbapp + ".config"))
            {
                try
                {
                    Configuration c = ConfigurationManager.OpenExeConfiguration(usbapp);
                    KeyValueConfigurationElement e = c.AppSettings.Settings["BroadcastAddress"];
                    if (e != null)
                    {
                        return e.Value;
                    }
                }
                catch (ConfigurationErrorsException)
                {
                }
            }
            return ConfigurationManager.AppSettings["BroadcastAddress"];
        }
    }
}
