using System;
using System.IO;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Client ZENTEFEN per i programmi Windows Forms: istanza unica e controllo della versione.
    /// </summary>
    public class win_zentefen : zentefen
    {
        /// <summary>
        /// File di blocco tenuto aperto finche' il processo vive (statico, cosi' non lo chiude il
        /// garbage collector): il suo lock lo rilascia il sistema all'uscita del processo.
        /// </summary>
        private static FileStream fsLock;

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="host">macchina sul quale avviene la connessione</param>
        /// <param name="port">porta di connessione</param>
        public win_zentefen(String host, Int32 port)
            : base(host, port)
        {
        }

        /// <summary>
        /// Blocca il nome passato per questo processo, cosi' che un'altra istanza dello stesso
        /// programma avviata sulla macchina lo trovi occupato.
        /// </summary>
        /// <param name="nome">nome del programma</param>
        /// <returns>true per la prima istanza in esecuzione, false se un altro processo lo tiene gia'</returns>
        public bool InitLock(string nome)
        {
            // Il lock di un intervallo del file vale tra processi anche sotto Mono, dove un Mutex
            // con nome non e' condiviso tra processi.
            FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), nome + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                fs.Lock(0, 1);
            }
            catch (IOException)
            {
                fs.Close();
                return false;
            }
            fsLock = fs;
            return true;
        }

        /// <summary>
        /// Chiede al server l'ultima versione del programma; se e' piu' recente di quella in uso
        /// lo dice all'utente.
        /// </summary>
        /// <param name="programma">nome del programma</param>
        /// <param name="versione">versione in uso</param>
        /// <returns>true se esiste una versione piu' recente, false se aggiornato, non connessi o su risposta di errore</returns>
        public bool ControllaVersione(string programma, string versione)
        {
            if (!Connesso)
                return false;
            if (!CommandNoTry("SSVE", programma))
                return false;
            string ultima = util.bytearray_to_string(Par[0]).Trim();
            if (new Version(ultima) <= new Version(versione))
                return false;
            MessageBox.Show("E' disponibile la versione " + ultima + " di " + programma + " (in uso la " + versione + ").\nAggiornare il programma prima di usarlo.", "Nuova versione", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }
    }
}
