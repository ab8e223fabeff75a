// Stand-in for the ASG61 scale's firmware: keeps what the PC writes and answers its requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ScaleDevice
{
    class Scale
    {
        // Command bytes (the PC's MyCommWaitCmd values).
        public const byte CMD_SEARCH_ADDR = 0x03;
        public const byte CMD_MODIFY_ADDR = 0xF7;
        public const byte CMD_TIME = 0x50;
        public const byte CMD_READ_SYS_PARA = 0x5F;
        public const byte CMD_WRITE_SYS_PARA = 0x5C;
        public const byte CMD_WIPE = 0x48;
        public const byte CMD_ASK_SALE_REQUEST = 0x5D;
        public const byte CMD_ASK_SALE = 0x6A;
        public const byte CMD_ASK_RETURN = 0x6B;
        public const byte CMD_READ_SHORTKEY = 0x4B;
        public const byte CMD_WRITE_SHORT_KEY = 0x4C;
        public const byte CMD_WRITE_PLU = 0x56;
        public const byte CMD_READ_PLU = 0x55;
        public const byte CMD_WRITE_PAPER_PARA = 0x5B;
        public const byte CMD_WRITE_SPECIAL = 0x58;
        public const byte CMD_READ_SPECIAL = 0x57;
        public const byte CMD_WRITE_TXT = 0x5A;
        public const byte CMD_READ_TXT = 0x59;
        public const byte CMD_ACK_UP_LAB_FUN = 0x53;
        public const byte CMD_ACK_UP_LAB_TXT = 0x51;
        public const byte CMD_ACK_DOWN_LAB_FUN = 0x54;
        public const byte CMD_ACK_DOWN_LAB_TXT = 0x52;
        public const byte CMD_JUMP_UP_BOX_PRG = 0x49;
        public const byte CMD_WRITE_LAB_PARA = 0x4E;
        public const byte CMD_READ_LAB_PARA = 0x4D;
        public const byte CMD_READ_PAPER_PARA = 0x4F;
        public const byte CMD_UP_PRG = 0xF1;
        public const byte CMD_UP_FONT_DATA_BASE = 0xF2;
        public const byte CMD_JUMP_BOOTLOADER = 0x5E;
        public const byte FACTORY_ID = 0x3D;

        public int Address = 1;
        public int HardId = 1;
        public string EthUpdateFlag = "1";
        public int UsbVendorId = 0x2017;
        public int UsbProductId = 0x0302;
        public int DropCmd = -1;
        public int DropCount;
        // Bytes of a TCP reply sent in a first write, the rest in a second (0 = one write).
        public int TcpSplit;

        // What the PC wrote, kept as the payload bytes of its frames.
        private readonly Dictionary<int, byte[]> plus = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, byte[]> key_pages = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, byte[]> lab_texts = new Dictionary<int, byte[]>();
        private readonly Dictionary<int, byte[]> paper_texts = new Dictionary<int, byte[]>();
        private byte[] lab_fun_info;
        private byte[] lab_txt_info;
        private byte[] lab_para = Ascii("00");
        // Receipt fonts by row: 0 = title, 1-4 header lines, 5-8 footer lines.
        private readonly byte[] paper_fonts = Ascii("000000000000000000");
        // System parameters as the write frame carries them (bytes 3..41 of "21 30 5C").
        private byte[] sys_para = Ascii(new string('0', 39));
        private string time_str = "";
        private readonly List<SaleRecord> sales = new List<SaleRecord>();

        // Program / font update state.
        private bool boot_mode;
        private uint update_sum;
        private int update_frames;
        private int update_last_frame = -1;//a frame sent again after a late answer is counted once

        public int SaleCount
        {
            get { return sales.Count; }
        }

        public void LoadSaleRecords(string file)
        {
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                sales.Add(SaleRecord.Parse(line));
            }
        }

        // Whether a USB binary frame (its first 6 bytes at least) is a bootloader program frame "68 n n 68": only after the
        // jump to the bootloader, and not a font frame 0 ("68 00 00 68 00 04", where a program frame 0 has its file name).
        public bool IsProgramFrame(byte[] f)
        {
            lock (this)
            {
                return boot_mode && f[1] == f[2] && !(f[1] == 0 && f[4] == 0);
            }
        }

        // Handles one complete request frame; returns the reply, or null when the scale does not answer.
        public byte[] Handle(byte[] f, string link)
        {
            lock (this)
            {
                if (f[0] == 0x68)
                {
                    return HandleBinary(f, link);
                }
                byte cmd = f[2];
                if (cmd == DropCmd && DropCount > 0)
                {
                    DropCount--;
                    Program.Log(link + " dropped request 0x" + cmd.ToString("X2") + " (no answer, on purpose)");
                    return null;
                }
                if (cmd == CMD_UP_PRG)
                {
                    return HandleTcpUpdate(f, link);
                }
                boot_mode = false;
                int end = IndexOfCrLf(f);
                byte[] p = Slice(f, 3, end - 3);
                return HandleAscii(cmd, p, link);
            }
        }

        private byte[] HandleAscii(byte cmd, byte[] p, string link)
        {
            int n;
            switch (cmd)
            {
                case CMD_SEARCH_ADDR:
                    Program.Log(link + " identify: scale " + Address);
                    // address(3) factory id(3) hard id(3) small version(2 raw) box version(4 raw, big-endian)
                    return Reply(cmd, Ascii(Address.ToString("D3") + FACTORY_ID.ToString("D3") + HardId.ToString("D3") + "10"),
                        new byte[] { 0, 0, 0, 1 });
                case CMD_WRITE_PLU:
                    n = Digits(p, 0, 4);
                    plus[n] = p;
                    Program.Log(link + " write PLU " + n + " " + PluName(p));
                    return Reply(cmd, Slice(p, 0, 4));
                case CMD_READ_PLU:
                    n = Digits(p, 0, 4);
                    if (plus.ContainsKey(n))
                    {
                        Program.Log(link + " read PLU " + n + " " + PluName(plus[n]));
                        return Reply(cmd, plus[n]);
                    }
                    Program.Log(link + " read PLU " + n + ": noplu");
                    return Reply(cmd, Slice(p, 0, 4), Ascii("Anoplu"));
                case CMD_WRITE_SHORT_KEY:
                    n = Digits(p, 0, 2);
                    key_pages[n] = p;
                    Program.Log(link + " write short keys, page " + n);
                    return Reply(cmd, Slice(p, 0, 2));
                case CMD_READ_SHORTKEY:
                    n = Digits(p, 0, 2);
                    Program.Log(link + " read short keys, page " + n);
                    if (key_pages.ContainsKey(n))
                    {
                        return Reply(cmd, key_pages[n]);
                    }
                    return Reply(cmd, Slice(p, 0, 2), Ascii("A" + new string('0', 144) + "B"));
                case CMD_ACK_DOWN_LAB_FUN:
                    lab_fun_info = p;
                    Program.Log(link + " write label layout (items 1-24)");
                    return Reply(cmd);
                case CMD_ACK_DOWN_LAB_TXT:
                    lab_txt_info = p;
                    Program.Log(link + " write label layout (texts 1-32)");
                    return Reply(cmd);
                case CMD_WRITE_TXT:
                    n = Digits(p, 0, 2);
                    lab_texts[n] = TextOf(p);
                    Program.Log(link + " write label text " + n);
                    return Reply(cmd, Slice(p, 0, 2));
                case CMD_WRITE_LAB_PARA:
                    lab_para = Slice(p, 0, 2);
                    Program.Log(link + " write label code set " + Encoding.ASCII.GetString(lab_para));
                    return Reply(cmd);
                case CMD_ACK_UP_LAB_FUN:
                    Program.Log(link + " read label layout (items 1-24)");
                    return Reply(cmd, lab_fun_info ?? Ascii("00A6040" + new string('0', 153) + "7"));
                case CMD_ACK_UP_LAB_TXT:
                    Program.Log(link + " read label layout (texts 1-32)");
                    return Reply(cmd, lab_txt_info ?? Ascii("00A" + new string('0', 192)));
                case CMD_READ_TXT:
                    n = Digits(p, 0, 2);
                    Program.Log(link + " read label text " + n);
                    return Reply(cmd, Slice(p, 0, 2), Ascii("A"), lab_texts.ContainsKey(n) ? lab_texts[n] : Ascii(n <= 16 ? "0101" : "032"),
                        Ascii("B"));
                case CMD_READ_LAB_PARA:
                    Program.Log(link + " read label code set");
                    return Reply(cmd, lab_para, Ascii("B"));
                case CMD_WRITE_PAPER_PARA:
                    // The frame carries header lines 1-4, footer lines 1-4, then the title; kept by row.
                    Array.Copy(p, 0, paper_fonts, 2, 16);
                    Array.Copy(p, 16, paper_fonts, 0, 2);
                    Program.Log(link + " write receipt fonts " + Encoding.ASCII.GetString(paper_fonts));
                    return Reply(cmd);
                case CMD_READ_PAPER_PARA:
                    // Sent title first, then header and footer lines.
                    Program.Log(link + " read receipt fonts");
                    return Reply(cmd, paper_fonts);
                case CMD_WRITE_SPECIAL:
                    n = Digits(p, 0, 2);
                    paper_texts[n] = TextOf(p);
                    Program.Log(link + " write receipt text " + n);
                    return Reply(cmd, Slice(p, 0, 2));
                case CMD_READ_SPECIAL:
                    n = Digits(p, 0, 2);
                    Program.Log(link + " read receipt text " + n);
                    return Reply(cmd, Slice(p, 0, 2), Ascii("A"), paper_texts.ContainsKey(n) ? paper_texts[n] : new byte[0], Ascii("B"));
                case CMD_WRITE_SYS_PARA:
                    sys_para = Slice(p, 0, Math.Min(39, p.Length));
                    Program.Log(link + " write system parameters " + Encoding.ASCII.GetString(sys_para));
                    return Reply(cmd);
                case CMD_READ_SYS_PARA:
                    // address(2), the written fields up to LI, 4 reserved digits, wipe range, key print, time.
                    Program.Log(link + " read system parameters");
                    return Reply(cmd, Ascii((Address % 100).ToString("D2")), Slice(sys_para, 0, 28), Ascii("0000"),
                        Slice(sys_para, 28, sys_para.Length - 28), Ascii("B"));
                case CMD_TIME:
                    time_str = Encoding.ASCII.GetString(p, 0, Math.Min(12, p.Length));
                    Program.Log(link + " set time " + time_str);
                    return Reply(cmd);
                case CMD_ASK_SALE_REQUEST:
                    n = Digits(p, 0, 5);
                    if (n >= 1 && n <= sales.Count)
                    {
                        Program.Log(link + " sale record " + n + " of " + sales.Count);
                        return sales[n - 1].Encode(n);
                    }
                    Program.Log(link + " sale record " + n + ": end of records");
                    return Reply(CMD_ASK_SALE, Slice(p, 0, 5), Ascii("ac"));
                case CMD_WIPE:
                    Program.Log(link + " wipe sale records (" + sales.Count + ")");
                    sales.Clear();
                    return Reply(cmd);
                case CMD_MODIFY_ADDR:
                    // Three digits, raw (0-9) or ASCII.
                    Address = (p[0] & 0x0F) * 100 + (p[1] & 0x0F) * 10 + (p[2] & 0x0F);
                    Program.Log(link + " set scale number " + Address);
                    return Reply(cmd);
                case CMD_JUMP_UP_BOX_PRG:
                    update_sum = 0;
                    update_frames = 0;
                    Program.Log(link + " QX box update: start");
                    return Reply(cmd);
                case CMD_JUMP_BOOTLOADER:
                    boot_mode = true;
                    Program.Log(link + " jump to bootloader (no answer)");
                    return null;
                default:
                    Program.Log(link + " unknown request 0x" + cmd.ToString("X2") + ", no answer");
                    return null;
            }
        }

        // Binary frames "68 ..": bootloader query and program frames (USB), font and QX box frames (USB and TCP).
        private byte[] HandleBinary(byte[] f, string link)
        {
            if (f[1] == 0x00 && f[2] == 0xFF)
            {
                boot_mode = true;
                update_sum = 0;
                update_frames = 0;
                Program.Log(link + " bootloader query: factory id 61, hard id " + HardId);
                return new byte[] { 0x68, 0x00, 0xFF, 0x68, FACTORY_ID, (byte)HardId, 0x16 };
            }
            if (IsProgramFrame(f))
            {
                if (f[1] == 0xFF && f[2] == 0xFF)
                {
                    uint sum = (uint)(f[4] | (f[5] << 8) | (f[6] << 16) | (f[7] << 24));
                    Program.Log(link + " program update: end, " + update_frames + " frames, checksum "
                        + (sum == update_sum ? "ok" : "differs"));
                    boot_mode = false;
                }
                else if (f[1] == 0 && f[2] == 0)
                {
                    int z = Array.IndexOf(f, (byte)0, 4);
                    Program.Log(link + " program update: file " + Encoding.ASCII.GetString(f, 4, z - 4));
                }
                else if (f[1] != update_last_frame)
                {
                    for (int i = 4; i < 4 + 1024; i++)
                    {
                        update_sum += f[i];
                    }
                    update_frames++;
                    if (update_frames % 50 == 1)
                    {
                        Program.Log(link + " program update: frame " + f[1]);
                    }
                }
                update_last_frame = f[1];
                return new byte[] { 0x68, f[1], f[1], 0x68, 0x16 };
            }
            boot_mode = false;
            int len = f[4] | (f[5] << 8);
            int frame = f[1] | (f[2] << 8);
            if (CheckSum(f, 6 + len) != f[6 + len])
            {
                Program.Log(link + " font frame " + frame + ": bad checksum, no answer");
                return null;
            }
            if (frame == 0xFFFF)
            {
                uint sum = (uint)(f[6] | (f[7] << 8) | (f[8] << 16) | (f[9] << 24));
                Program.Log(link + " font/QX update: end, " + update_frames + " frames, checksum "
                    + (sum == update_sum ? "ok" : "differs"));
                update_sum = 0;
                update_frames = 0;
            }
            else if (frame == 0 || frame != update_last_frame)
            {
                if (frame == 0)
                {
                    update_sum = 0;
                    update_frames = 0;
                }
                for (int i = 6; i < 6 + len; i++)
                {
                    update_sum += f[i];
                }
                update_frames++;
                if (update_frames % 50 == 1)
                {
                    Program.Log(link + " font/QX update: frame " + frame);
                }
            }
            update_last_frame = frame;
            return new byte[] { 0x68, f[1], f[2], 0x68, CMD_UP_FONT_DATA_BASE, 0x00, 0x16 };
        }

        // TCP program update: "21 30 F1 nlo nhi lenlo lenhi data sum 16"; frame 0 is the file header, 0xFFFF the end.
        private byte[] HandleTcpUpdate(byte[] f, string link)
        {
            int frame = f[3] | (f[4] << 8);
            int len = f[5] | (f[6] << 8);
            bool bad = false;
            if (frame == 0)
            {
                update_sum = 0;
                update_frames = 0;
                bad = f[7] != FACTORY_ID || f[8] != HardId;
                Program.Log(link + " program update: header " + (bad ? "does not fit this scale" : "ok"));
            }
            else if (frame == 0xFFFF)
            {
                uint sum = (uint)((f[7] << 24) | (f[8] << 16) | (f[9] << 8) | f[10]);
                bad = sum != update_sum;
                Program.Log(link + " program update: end, " + update_frames + " frames, checksum " + (bad ? "differs" : "ok"));
            }
            else if (frame != update_last_frame)
            {
                for (int i = 7; i < 7 + len; i++)
                {
                    update_sum += f[i];
                }
                update_frames++;
                if (update_frames % 50 == 1)
                {
                    Program.Log(link + " program update: frame " + frame);
                }
            }
            update_last_frame = frame;
            // The frame number as 4 "digits" ('0'+n/1000 unreduced, so 65535 is "q535"), then '0' ok / '1' error.
            byte[] no = new byte[] { (byte)('0' + frame / 1000), (byte)('0' + frame / 100 % 10), (byte)('0' + frame / 10 % 10),
                (byte)('0' + frame % 10), (byte)(bad ? '1' : '0') };
            return Reply(CMD_UP_PRG, no);
        }

        // "30 cmd parts... 0D 0A 03"
        private static byte[] Reply(byte cmd, params byte[][] parts)
        {
            List<byte> r = new List<byte>();
            r.Add(0x30);
            r.Add(cmd);
            foreach (byte[] part in parts)
            {
                r.AddRange(part);
            }
            r.Add(0x0D);
            r.Add(0x0A);
            r.Add(0x03);
            return r.ToArray();
        }

        // The text digits of a label or receipt text frame ("NN A digits 0000 B"), without the "0000" before 'B'.
        private static byte[] TextOf(byte[] p)
        {
            int b = Array.LastIndexOf(p, (byte)'B');
            if (b < 3)
            {
                b = p.Length;
            }
            int end = b;
            if (end - 4 >= 3 && Encoding.ASCII.GetString(p, end - 4, 4) == "0000")
            {
                end -= 4;
            }
            return Slice(p, 3, end - 3);
        }

        // The PLU name for the log, decoded from its GB2312 区位 pairs.
        private static string PluName(byte[] p)
        {
            try
            {
                List<byte> gb = new List<byte>();
                for (int i = Array.IndexOf(p, (byte)'B', 70) + 1; i + 3 < p.Length && p[i] != (byte)'C'; i += 4)
                {
                    int a = (p[i] - '0') * 10 + (p[i + 1] - '0');
                    int b = (p[i + 2] - '0') * 10 + (p[i + 3] - '0');
                    if (a == 1 && b == 1)
                    {
                        gb.Add(32);
                    }
                    else if (a == 3)
                    {
                        gb.Add((byte)(32 + b));
                    }
                    else
                    {
                        gb.Add((byte)(a + 160));
                        gb.Add((byte)(b + 160));
                    }
                }
                return "\"" + Encoding.GetEncoding(936).GetString(gb.ToArray()) + "\"";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static byte CheckSum(byte[] f, int len)
        {
            byte s = 0;
            for (int i = 0; i < len; i++)
            {
                s += f[i];
            }
            return s;
        }

        public static int IndexOfCrLf(byte[] f)
        {
            for (int i = 0; i + 1 < f.Length; i++)
            {
                if (f[i] == 0x0D && f[i + 1] == 0x0A)
                {
                    return i;
                }
            }
            return f.Length;
        }

        private static int Digits(byte[] p, int start, int count)
        {
            int v = 0;
            for (int i = start; i < start + count && i < p.Length; i++)
            {
                v = v * 10 + (p[i] - '0');
            }
            return v;
        }

        private static byte[] Slice(byte[] a, int start, int count)
        {
            if (count < 0)
            {
                count = 0;
            }
            byte[] r = new byte[count];
            Array.Copy(a, start, r, 0, count);
            return r;
        }

        private static byte[] Ascii(string s)
        {
            return Encoding.ASCII.GetBytes(s);
        }
    }
}
