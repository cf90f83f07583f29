using System;
using System.Text;
using System.Windows.Forms;

namespace A3000
{
    /// <summary>
    /// Hilfsfunktionen: Hex-Darstellung von Telegrammen und Zahlen aus Texten
    /// </summary>
    public static class Tools
    {
        // "0A 1B FF" (spaced) bzw. "0A1BFF"; ohne ';' und '|', da GetSaveString damit trennt
        public static string HexDump(byte[] data, bool spaced)
        {
            return HexDump(data, 0, data.Length - 1, spaced);
        }

        // to ist der letzte Index (inklusive)
        public static string HexDump(byte[] data, int from, int to, bool spaced)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = from; i <= to && i < data.Length; i++)
            {
                if (spaced && sb.Length > 0)
                    sb.Append(' ');
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        // Umkehrung von HexDump; Leerzeichen und Trenner werden ignoriert ("0A 0B", "0A0B", "0A-0B").
        // Ungueltiger Text wirft eine FormatException (die Aufrufer fangen sie).
        public static byte[] DeDump(string hex)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in hex)
                if (!char.IsWhiteSpace(c) && c != '-' && c != ',')
                    sb.Append(c);
            if (sb.Length % 2 != 0)
                throw new FormatException("Hex-Text mit ungerader Laenge: " + hex);
            byte[] result = new byte[sb.Length / 2];
            for (int i = 0; i < result.Length; i++)
                result[i] = Convert.ToByte(sb.ToString(2 * i, 2), 16);
            return result;
        }

        // Wert im Bereich min..max, sonst der Defaultwert
        public static int ToInteger(byte value, int defaultValue, int min, int max)
        {
            return (value < min || value > max) ? defaultValue : value;
        }

        // Die Ziffern des Textes als Zahl ("00042" -> 42, "Gruppe 3" -> 3); ohne Ziffern 0
        public static int ToInteger(string text)
        {
            StringBuilder digits = new StringBuilder();
            if (text != null)
                foreach (char c in text)
                    if (c >= '0' && c <= '9')
                        digits.Append(c);
            int result;
            return int.TryParse(digits.ToString(), out result) ? result : 0;
        }

        public static int ToInteger(object value)
        {
            return value == null ? 0 : ToInteger(value.ToString());
        }

        // ans Ende scrollen
        public static void ScrollDown(RichTextBox box)
        {
            box.SelectionStart = box.TextLength;
            box.ScrollToCaret();
        }
    }
}
