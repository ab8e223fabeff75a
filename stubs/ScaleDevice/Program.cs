// Stand-in for the ASG61 barcode label scale (the device itself): start-up and command-line options.
//
// mono ScaleDevice.exe [--usb HOST:PORT|none] [--tcp HOST:PORT|none] [--udp HOST:PORT|none] [--records FILE]
//                      [--addr N] [--hard-id N] [--eth-update 0|1] [--usb-id VVVV:PPPP] [--drop HEX[:COUNT]]
//                      [--split N]
//
//   --usb        the USB cable: a TCP listener the UsbLibrary stand-in connects to (default 127.0.0.1:4100)
//   --tcp        the Ethernet module's TCP server (default 127.0.0.1:4001)
//   --udp        the search listener (default 127.0.0.1:6000); see UdpSearch.cs for the datagrams
//   --records    sale records to hand out (format: SaleRecord.cs); without it the scale has none
//   --addr       scale (device) number, default 1
//   --hard-id    hardware/software id, byte 1 of a matching program .bin, default 1 (factory id is always 61)
//   --eth-update 1 = the program may be updated over Ethernet (default), 0 = not
//   --usb-id     vendor:product id the scale announces on the USB link, hex, default 2017:0302
//   --drop       ignore the first COUNT (default 1) requests with this command byte (hex), to test resending
//   --split      send each TCP reply in two writes, its first N bytes and 50 ms later the rest, as an Ethernet module may
//
// A second scale for multi-scale Ethernet tests: mono ScaleDevice.exe --usb none --tcp 127.0.0.2:4001
// --udp 127.0.0.2:6000 --addr 2
// It runs until killed. Each request handled prints one line.
using System;
using System.Globalization;
using System.Threading;

namespace ScaleDevice
{
    class Program
    {
        static int Main(string[] args)
        {
            string usb = "127.0.0.1:4100";
            string tcp = "127.0.0.1:4001";
            string udp = "127.0.0.1:6000";
            Scale scale = new Scale();
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string opt = args[i];
                    string val = i + 1 < args.Length ? args[i + 1] : null;
                    if (val == null)
                    {
                        throw new ArgumentException("missing value for " + opt);
                    }
                    i++;
                    switch (opt)
                    {
                        case "--usb": usb = val; break;
                        case "--tcp": tcp = val; break;
                        case "--udp": udp = val; break;
                        case "--records": scale.LoadSaleRecords(val); break;
                        case "--addr": scale.Address = int.Parse(val); break;
                        case "--hard-id": scale.HardId = int.Parse(val); break;
                        case "--eth-update": scale.EthUpdateFlag = val; break;
                        case "--usb-id":
                            string[] ids = val.Split(':');
                            scale.UsbVendorId = int.Parse(ids[0], NumberStyles.HexNumber);
                            scale.UsbProductId = int.Parse(ids[1], NumberStyles.HexNumber);
                            break;
                        case "--drop":
                            string[] d = val.Split(':');
                            scale.DropCmd = int.Parse(d[0], NumberStyles.HexNumber);
                            scale.DropCount = d.Length > 1 ? int.Parse(d[1]) : 1;
                            break;
                        case "--split": scale.TcpSplit = int.Parse(val); break;
                        default:
                            throw new ArgumentException("unknown option " + opt);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("ScaleDevice: " + e.Message);
                Console.Error.WriteLine("usage: ScaleDevice.exe [--usb HOST:PORT|none] [--tcp HOST:PORT|none] [--udp HOST:PORT|none]"
                    + " [--records FILE] [--addr N] [--hard-id N] [--eth-update 0|1] [--usb-id VVVV:PPPP] [--drop HEX[:COUNT]] [--split N]");
                return 2;
            }

            Console.WriteLine("ScaleDevice: scale " + scale.Address + ", factory id 61, hard id " + scale.HardId
                + ", " + scale.SaleCount + " sale records");
            if (usb != "none")
            {
                new UsbLink(scale, usb).Start();
            }
            if (tcp != "none")
            {
                new TcpLink(scale, tcp).Start();
            }
            if (udp != "none")
            {
                new UdpSearch(scale, udp).Start();
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public static System.Net.IPEndPoint ParseEndPoint(string s)
        {
            int colon = s.LastIndexOf(':');
            return new System.Net.IPEndPoint(System.Net.IPAddress.Parse(s.Substring(0, colon)), int.Parse(s.Substring(colon + 1)));
        }

        public static void Log(string s)
        {
            try
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s);
            }
            catch (System.IO.IOException)
            {
                // Nobody reads the log any more; the scale goes on.
            }
        }
    }
}
