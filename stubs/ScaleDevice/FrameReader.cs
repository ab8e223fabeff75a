// Stand-in for the ASG61 scale's receive side: cuts the PC's request frames out of the bytes of either link.
using System;
using System.Collections.Generic;

namespace ScaleDevice
{
    // ASCII frames "21 30 cmd ... 0D 0A [03]"; TCP program frames "21 30 F1 nlo nhi lenlo lenhi data sum 16";
    // binary frames "68 ...": the bootloader query (9 bytes), bootloader program frames (USB: frame 0 up to byte 131,
    // then sum 16; data frames 1030 bytes; the end frame 9 bytes) and font/QX frames "68 nlo nhi 68 lenlo lenhi data sum 16".
    class FrameReader
    {
        private readonly Scale scale;
        private readonly List<byte> buf = new List<byte>();

        public FrameReader(Scale s)
        {
            scale = s;
        }

        public bool Open
        {
            get { return buf.Count > 0; }
        }

        public void Clear()
        {
            buf.Clear();
        }

        // Adds bytes; returns the frames completed. With usb set, what follows a completed frame in the same
        // report is stale buffer content of the PC and is dropped, and a report that does not start a frame is ignored.
        public List<byte[]> Add(byte[] data, int offset, int count, bool usb)
        {
            List<byte[]> frames = new List<byte[]>();
            if (usb && buf.Count == 0 && data[offset] != 0x21 && data[offset] != 0x68)
            {
                return frames;
            }
            for (int i = offset; i < offset + count; i++)
            {
                if (buf.Count == 0 && data[i] != 0x21 && data[i] != 0x68)
                {
                    continue;
                }
                buf.Add(data[i]);
                int len = FrameLength();
                if (len > 0 && buf.Count >= len)
                {
                    frames.Add(buf.GetRange(0, len).ToArray());
                    buf.Clear();
                    if (usb)
                    {
                        break;
                    }
                    // A following ETX belongs to this frame; it is skipped as a non-start byte.
                }
                else if (buf.Count > 4096)
                {
                    buf.Clear();
                }
            }
            return frames;
        }

        // The length of the frame in buf, 0 while not yet known.
        private int FrameLength()
        {
            int n = buf.Count;
            if (buf[0] == 0x21)
            {
                if (n >= 3 && buf[2] == Scale.CMD_UP_PRG)
                {
                    return n >= 7 ? 7 + (buf[5] | (buf[6] << 8)) + 2 : 0;
                }
                return n >= 2 && buf[n - 2] == 0x0D && buf[n - 1] == 0x0A ? n : 0;
            }
            if (n < 6)
            {
                return 0;
            }
            if (buf[1] == 0x00 && buf[2] == 0xFF)
            {
                return 9;
            }
            byte[] head = buf.GetRange(0, 6).ToArray();
            if (scale.IsProgramFrame(head))
            {
                if (buf[1] == 0xFF)
                {
                    return 9;
                }
                if (buf[1] != 0)
                {
                    return 1030;
                }
                // Frame 0: name, 00, length digits, zero padding up to byte 131, sum, 16.
                int z = buf.IndexOf(0, 4);
                if (z < 0)
                {
                    return 0;
                }
                int e = z + 1;
                while (e < n && buf[e] >= '0' && buf[e] <= '9')
                {
                    e++;
                }
                if (e == n)
                {
                    return 0;
                }
                return Math.Max(e, 132) + 2;
            }
            return 6 + (buf[4] | (buf[5] << 8)) + 2;
        }
    }
}
