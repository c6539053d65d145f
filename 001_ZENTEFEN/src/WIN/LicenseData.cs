using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Dove si controlla la licenza.
    /// </summary>
    public enum TipoControlloChiave
    {
        /// <summary>
        /// Licenza salvata su questa macchina.
        /// </summary>
        Locale
    }

    /// <summary>
    /// Licenza del programma su questa macchina. La libreria la legge soltanto: la licenza la
    /// rilascia il produttore a partire da CodeToSend.
    /// </summary>
    public class LicenseData
    {
        /// <summary>
        /// Codice della licenza salvata, "" quando non ce n'e' una.
        /// </summary>
        public string codice_licenza = "";

        /// <summary>
        /// Scadenza della licenza salvata, DateTime.MinValue quando non ce n'e' una.
        /// </summary>
        private DateTime scadenza = DateTime.MinValue;

        /// <summary>
        /// Chiave pubblica con cui si verifica la firma del produttore sulla licenza; la chiave
        /// privata che firma non e' in questo progetto.
        /// </summary>
        private const string chiaveProduttore = "<RSAKeyValue><Modulus>o3YyRMVjmbSdUMT4pKttY/4VPJEhFn3ljw8Mbl7hNgSopTs1zm3/SV3KP50kA2qeLz4fCc5jYuaUi7YJdFMPQGiF92wqzen1vL71+ZbAnFlEY/yIZpsUTSNjzcp7TX8I0TpJ4t1mHQcnMnRiD4rjFueGYZMW5e7a92rxIQnJKPn4b8d9u+GfAhFxygEKfgmeLn6FsdFG6Eg4ozrGWjXLRkedVITh+8Kfb15xCB9ixcLG9SzqxGX6H4nooPXzqXzf1a7qkG5D4Lu9KWubctNUmm+A6/DUsVEDD+V94Pn6sLonJxnpHLF7+5V8nHKU54tLfs0zp0/Tsdb0Lg9UZXjC4Q==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Codice che identifica questa installazione presso il produttore: si ricava dal nome
        /// della macchina.
        /// </summary>
        public string CodeToSend
        {
            get
            {
                byte[] hash;
                using (SHA1 sha = SHA1.Create())
                {
                    hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName.ToUpperInvariant()));
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < 8; i++)
                {
                    if (i > 0 && i % 2 == 0)
                        sb.Append('-');
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Legge la licenza salvata su questa macchina: un file con il codice di licenza nella
        /// prima riga, la scadenza (yyyy-MM-dd) nella seconda e nella terza la firma del produttore
        /// (RSA SHA-256, base64) di "codice;scadenza;CodeToSend". Senza firma valida non c'e' licenza.
        /// </summary>
        /// <param name="tipo">dove si controlla la licenza</param>
        /// <returns>la licenza letta; senza file, codice "" e nessuna scadenza</returns>
        public static LicenseData Load(TipoControlloChiave tipo)
        {
            LicenseData l = new LicenseData();
            string file = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZENTEFEN"), "licenza.txt");
            if (!File.Exists(file))
                return l;
            string[] righe = File.ReadAllLines(file);
            DateTime dt;
            if (righe.Length >= 3 && DateTime.TryParseExact(righe[1].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)
                && firmata(righe[0].Trim() + ";" + righe[1].Trim() + ";" + l.CodeToSend, righe[2].Trim()))
            {
                l.codice_licenza = righe[0].Trim();
                l.scadenza = dt;
            }
            return l;
        }

        /// <summary>
        /// Verifica la firma del produttore sul testo
        /// </summary>
        private static bool firmata(string testo, string firma)
        {
            try
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(chiaveProduttore);
                    return rsa.VerifyData(Encoding.UTF8.GetBytes(testo), "SHA256", Convert.FromBase64String(firma));
                }
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Dice se il programma puo' lavorare.
        /// </summary>
        /// <returns>true solo per una licenza salvata la cui scadenza non e' passata</returns>
        public bool PossoContinuare()
        {
            return codice_licenza != "" && DateTime.Today <= scadenza;
        }
    }
}
