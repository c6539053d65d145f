using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

namespace ZENTEFEN
{
    /// <summary>
    /// classe di utility.
    /// </summary>
    public static class util
    {
        //variabile in cui viene copiato il percorso temporaneo.
        public static string tmp_dir = Path.GetTempPath();

        /// <summary>
        /// Scrive un messaggio nel file di log nella cartella temporanea dell'utenza.
        /// </summary>
        /// <param name="messaggio">Messaggio da scrivere nel file di log.</param>
        /// <returns>Ritorna sempre il valore 0.</returns>
        public static int Log(params string[] messaggio)
        {
            // FileMode.Append creates the log file if it is missing; the stream is closed at once
            // so the writer below can open the same file.
            FileStream fs = new FileStream(tmp_dir + @"\error_log.txt", FileMode.Append, FileAccess.Write, FileShare.Write);
            fs.Close();

            // ASCII writes characters above 127, such as accented letters, as '?'. I/O errors are
            // not caught and reach the caller.
            StreamWriter sw = new StreamWriter(tmp_dir + @"\error_log.txt", true, System.Text.Encoding.ASCII);
            DateTime dt = DateTime.Now;

            // All messages of one call share one timestamp, one "timestamp:message" line each; an
            // empty call writes nothing.
            foreach (var msg in messaggio) sw.WriteLine("{0}:{1}", dt, msg);
            sw.Close();
            
            return 0;
        }

        /// <summary>
        /// Scrive un'eccezione nel file di log nella cartella temporanea dell'utenza.
        /// </summary>
        /// <param name="e">Eccezione da scirvere nel file.</param>
        /// <returns>Ritorna sempre il valore 0.</returns>
        public static int LogExceptions(Exception e)
        {
            FileStream fs = new FileStream(tmp_dir + @"\error_log.txt", FileMode.Append, FileAccess.Write, FileShare.Write);
            fs.Close();

            StreamWriter sw = new StreamWriter(tmp_dir + @"\error_log.txt", true, System.Text.Encoding.ASCII);
            DateTime dt = DateTime.Now;
            sw.WriteLine("{0}:{1}", dt, e.Message);
            sw.WriteLine("Trace:\r\n{0}", e.StackTrace);
            sw.Close();

            return 0;
        }

        /// <summary>
        /// Convert un pacchetto in un array di bytes.
        /// </summary>
        /// <param name="anything">Struttura da convertire.</param>
        /// <returns>Array di bytes.</returns>
        public static byte[] struct_to_byte(object anything)
        {
            int RawsSize = Marshal.SizeOf(anything);
            IntPtr buffer = Marshal.AllocHGlobal(RawsSize);
            Marshal.StructureToPtr(anything, buffer, false);
            byte[] rawdatas = new byte[RawsSize];
            Marshal.Copy(buffer, rawdatas, 0, RawsSize);
            Marshal.FreeHGlobal(buffer);
            return rawdatas;
        }

        /// <summary>
        /// Converte un array di bytes in un oggetto di tipo struttura.
        /// </summary>
        /// <param name="rawdatas">Array di bytes.</param>
        /// <param name="anytype">Tipo di struttura.</param>
        /// <returns>Struttura risultante.</returns>
        public static object byte_to_struct(byte[] rawdatas, Type anytype)
        {
            int rawsize = Marshal.SizeOf(anytype);
            // Too few bytes return null; bytes past the structure size are ignored.
            if (rawsize > rawdatas.Length)
            {
                return null;
            }

            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawdatas, 0, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, anytype);
            Marshal.FreeHGlobal(buffer);

            return retobj;
        }

        /// <summary>
        /// Copia una stringa dentro un array di bytes di lunghezza specifica.
        /// </summary>
        /// <param name="s">Stringa sorgente.</param>
        /// <param name="b">Array di bytes di destinazione.</param>
        public static void string_to_bytearray(string s, ref byte[] b)
        {
            // calculate the array length
            int len = b.Length;

            // Truncates or pads with spaces to b's old length and replaces b: with length 5, "AB"
            // gives "AB   " and "ABCDEFG" gives "ABCDE".
            b = System.Text.Encoding.ASCII.GetBytes(s.Substring(0, Math.Min(len, s.Length)).PadRight(len));
        }

        /// <summary>
        /// Converte un array di bytes in una stringa.
        /// </summary>
        /// <param name="b">array di bytes.</param>
        /// <returns>stringa convertita.</returns>
        public static string bytearray_to_string(byte[] b)
        {
            return System.Text.Encoding.ASCII.GetString(b, 0, b.Length);
        }

        /// <summary>
        /// Converte un array di bytes in un double.
        /// </summary>
        /// <param name="b">Byte.</param>
        /// <returns>Double da ritornare.</returns>
        public static double bytearray_to_double(byte[] b)
        {
            // Both '.' and ',' become the current decimal separator; under it-IT "  12.50 "
            // becomes "12,50" and parses as 12.5.
            Regex regex = new Regex("[0-9]");
            string s;
            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                s = System.Text.Encoding.ASCII.GetString(b, 0, b.Length).Trim().Replace(".", ",");
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                s = System.Text.Encoding.ASCII.GetString(b, 0, b.Length).Trim().Replace(",", ".");
            }
            else
            {
                s = System.Text.Encoding.ASCII.GetString(b, 0, b.Length).Trim().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }

            //Controllo che l'ultimo carattere rientri nel range '0','9'.
            if (s.Length > 0)
            {
                // Only one trailing non-digit is dropped, e.g. "12,5-" becomes "12,5".
                if (!(regex.Match(s[s.Length - 1].ToString()).Success))
                {
                    s = s.Substring(0, s.Length - 1);
                }
            }
          

            // Blank or unparsable text is logged and returns 0, so a failure looks like a real
            // zero.
            try
            {
                return Convert.ToDouble(s);
            }
            catch (Exception ex)
            {
                LogExceptions(ex);
                return 0;
            }
        }

        /// <summary>
        /// Converte un double in un array di bytes.
        /// </summary>
        /// <param name="d">Double.</param>
        /// <param name="b">Byte Array.</param>
        public static void double_to_bytearray(double d, ref byte[] b)
        {
            int len = b.Length;
            // Zero becomes spaces of the buffer length; other values take their current-culture
            // text completed or truncated to it, e.g. 12.5 under it-IT in 6 bytes gives "12,5  ".
            if (d == 0)
            {
                b = System.Text.Encoding.ASCII.GetBytes((new string(' ', len)));
            }
            else
            {
                string_to_bytearray(d.ToString(), ref b);
            }
        }

        /// <summary>
        /// Converte una stringa in un solo byte.
        /// </summary>
        /// <param name="s">Stringa da convertire.</param>
        /// <param name="b">Byte da ritornare.</param>
        public static void string_to_byte(string s, ref byte b)
        {
            if (s.Length == 0)
            {
                b = 0x20;/* char(32) */
            }
            else
            {
                byte[] bo = System.Text.Encoding.ASCII.GetBytes(s.Substring(0, 1));
                b = bo[0];
            }
        }

        /// <summary>
        /// Trasforma un byte in una stringa.
        /// </summary>
        /// <param name="b">Byte da trasformare.</param>
        /// <returns>Risultato della trasformazione.</returns>
        public static string byte_to_string(byte b)
        {
            // A direct cast keeps codes 0-255, unlike ASCII decoding, which turns bytes over 127
            // into '?'.
            return ((char)b).ToString();
        }

        /// <summary>
        /// Converte un codice minsan in base 32 in un codice numerico di 9 cifre.
        /// </summary>
        /// <param name="minsan32">Codice minsan in base 32.</param>
        /// <returns>Codice minsan di 9 cifre.</returns>
        public static string Minsan10(string minsan32)
        {
            int i;
            int n = 0;
            string minsan_alpha = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";
            //calcola il valore della parte alfanumerica
            for (i = 0; i < 6; i++)
            {
                // Reads the first six characters as base-32 digits; lowercase or any character
                // outside the table returns null, fewer than six throws.
                int d = minsan_alpha.IndexOf(minsan32.Substring(i,  1));
                if (d == -1)
                {
                    return null;
                }

                // "00000B" is 10 and "000010" is 32, padded to "000000032". The largest, 32^6 - 1
                // = 1073741823, fits in int but has 10 digits, which PadLeft leaves unchanged.
                n = (n * 32) + d;
            }

            return n.ToString().PadLeft(9, '0');
        }

        static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0);

        public static DateTime DateTimeFromUnixTimestamp(long seconds)
        {
            DateTime ret = UnixEpoch;
            ret = ret.AddSeconds(seconds);
            // The epoch has Unspecified kind, so ToLocalTime treats it as UTC and returns local
            // time.
            return ret.ToLocalTime();
        }

        public static uint UnixTimestampFromDateTime(DateTime time)
        {
            // time is brought to UTC (Local and Unspecified are read as local clock time, with the
            // offset of their own date); the cast drops fractional seconds.
            return (uint)((time.ToUniversalTime() - UnixEpoch).TotalSeconds);
        }
    }
}
