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
        /// prima riga e la scadenza (yyyy-MM-dd) nella seconda.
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
            if (righe.Length >= 2 && DateTime.TryParseExact(righe[1].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                l.codice_licenza = righe[0].Trim();
                l.scadenza = dt;
            }
            return l;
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
