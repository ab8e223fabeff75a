// Stand-in for the ASG61 scale's sale-record memory: records read from a plain text file, encoded as the scale sends them.
//
// File format: one record a line, fields separated by commas; blank lines and lines starting with '#' are skipped.
//   date time, PLU no., pricing mode, weight kg, unit price, total [, wipe-zero amount [, discount [, S|R]]]
//   2024-03-15 14:30:05,1,0,1.234,12.50,15.43
//   2024-03-15 14:31:10,2,1,0.000,3.00,6.00,0.00,0.00,R
// PLU no. 0 is a temporary item. Pricing mode: 0 weighed, 1 by piece, 2 fixed weight. S = sale (default), R = return.
using System;
using System.Globalization;
using System.Text;

namespace ScaleDevice
{
    class SaleRecord
    {
        public DateTime Time;
        public int Plu;
        public int Mode;
        public int WeightGrams;
        public int PriceCents;
        public int TotalCents;
        public int WipeCents;
        public int DiscountCents;
        public bool Return;

        public static SaleRecord Parse(string line)
        {
            string[] f = line.Split(',');
            if (f.Length < 6)
            {
                throw new FormatException("a sale record needs at least 6 fields: " + line);
            }
            SaleRecord r = new SaleRecord();
            r.Time = DateTime.ParseExact(f[0].Trim(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            r.Plu = int.Parse(f[1].Trim());
            r.Mode = int.Parse(f[2].Trim());
            r.WeightGrams = Scaled(f[3], 1000);
            r.PriceCents = Scaled(f[4], 100);
            r.TotalCents = Scaled(f[5], 100);
            r.WipeCents = f.Length > 6 ? Scaled(f[6], 100) : 0;
            r.DiscountCents = f.Length > 7 ? Scaled(f[7], 100) : 0;
            r.Return = f.Length > 8 && f[8].Trim().ToUpperInvariant() == "R";
            return r;
        }

        static int Scaled(string s, int scale)
        {
            return (int)Math.Round(decimal.Parse(s.Trim(), CultureInfo.InvariantCulture) * scale);
        }

        // The 64-byte reply to "21 30 5D nnnnn": 30, 6A (sale) or 6B (return), nnnnn, '0', yy, 16*mode+month, dd, hh, mm, ss,
        // "00", PLU(4), weight g(5), price(6), reference total(7), total(7), wipe-zero as value*512+200 (7), discount(3),
        // 0D 0A 03. The reference total equals the total, which tells the PC the wipe-zero field has no rounding part.
        public byte[] Encode(int no)
        {
            StringBuilder s = new StringBuilder();
            s.Append(no.ToString("D5"));
            s.Append('0');
            s.Append((Time.Year % 100).ToString("D2"));
            s.Append((16 * Mode + Time.Month).ToString("D2"));
            s.Append(Time.Day.ToString("D2"));
            s.Append(Time.Hour.ToString("D2"));
            s.Append(Time.Minute.ToString("D2"));
            s.Append(Time.Second.ToString("D2"));
            s.Append("00");
            s.Append(Plu.ToString("D4"));
            s.Append(WeightGrams.ToString("D5"));
            s.Append(PriceCents.ToString("D6"));
            s.Append(TotalCents.ToString("D7"));
            s.Append(TotalCents.ToString("D7"));
            s.Append((WipeCents * 512 + 200).ToString("D7"));
            s.Append(DiscountCents.ToString("D3"));
            byte[] body = Encoding.ASCII.GetBytes(s.ToString());
            byte[] r = new byte[body.Length + 5];
            r[0] = 0x30;
            r[1] = Return ? Scale.CMD_ASK_RETURN : Scale.CMD_ASK_SALE;
            Array.Copy(body, 0, r, 2, body.Length);
            r[r.Length - 3] = 0x0D;
            r[r.Length - 2] = 0x0A;
            r[r.Length - 1] = 0x03;
            return r;
        }
    }
}
