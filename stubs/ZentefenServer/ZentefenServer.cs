// Sostituto (stand-in) del server ZENTEFEN della farmacia: ascolta solo su 127.0.0.1, legge i dati
// da un file di testo (zentefen_dati.txt accanto all'eseguibile), li tiene in memoria e calcola da
// essi ogni risposta. Parla il protocollo di 001_ZENTEFEN/src/zentefen.cs:
// - richiesta compressa RLE senza lunghezza davanti: comando di 4 lettere, numero dei parametri (3
//   cifre), per parametro lunghezza (4 cifre) e contenuto; SSOP dichiara sempre "0012";
// - risposta: '1' (compressa), un byte con il numero di cifre della lunghezza, la lunghezza, poi
//   "O" + numero valori (3 cifre) + per valore lunghezza (5 cifre) e byte, oppure
//   "E" + errore (3 cifre) + errore di sistema (3 cifre) + lunghezza (5 cifre) + messaggio.
// Campi di MART: "NOTA_GU" (nota GU) o "LIVELLO" (livello terapeutico) del record di magazzino.
// SEOA risponde "1" se operatore (codice o nome) e password corrispondono, altrimenti "0".
// SSVE (programma) risponde la versione piu' recente delle righe VERSIONE di quel programma.
// Report RPGI (nessun parametro da leggere), una risposta "O" dopo l'altra:
// - avanzamento: una percentuale per record di magazzino, l'ultima 100 (leggiAvanzamento);
// - intestazione: numero tab "2", "Giacenze", "Note GU", nome della farmacia (leggiTabsHeader);
// - per tab le colonne "tipo:descrizione" (leggiIntestazioneColonne) e le righe (leggiRiga), il
//   primo valore il livello: 0 prodotto, 1 nota GU con il suo subtotale, 2 totale, l'ultima riga.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ZENTEFEN;

namespace ZentefenServer
{
    /// <summary>
    /// Avvio da riga di comando: porta (8877 se manca) e file dei dati (quello accanto all'eseguibile se manca)
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int porta = args.Length > 0 ? Convert.ToInt32(args[0]) : 8877;
            string fileDati = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zentefen_dati.txt");
            Server server = new Server(fileDati);
            Console.WriteLine("ZentefenServer in ascolto su 127.0.0.1:{0}", server.Avvia(porta));
            Thread.Sleep(Timeout.Infinite);
        }
    }

    /// <summary>
    /// Server in memoria: una connessione per thread, i dati condivisi sotto lock
    /// </summary>
    public class Server
    {
        private readonly List<byte[]> archivio = new List<byte[]>();
        private readonly List<byte[]> magazzino = new List<byte[]>();
        private readonly Dictionary<string, string> noteGu = new Dictionary<string, string>();
        private readonly List<string[]> fornitori = new List<string[]>();
        private readonly List<string[]> operatori = new List<string[]>();
        private readonly List<string[]> versioni = new List<string[]>();
        private readonly List<TcpClient> clienti = new List<TcpClient>();
        private string codiceRegione = "";
        private string regione = "";
        private string farmacia = "";
        private int terminali;
        private TcpListener ascolto;

        /// <summary>
        /// Stato di una connessione: tabelle aperte e ultimo record trovato da ARFN
        /// </summary>
        private class Stato
        {
            public bool archivio;
            public bool magazzino;
            public bool tabelle;
            public int trovato = -1;
        }

        /// <summary>
        /// Carica i dati dal file; il record di archivio e' movimentato ("M") se ha un record di
        /// magazzino, che prende dall'archivio la nota GU
        /// </summary>
        /// <param name="fileDati">file di testo con i dati</param>
        public Server(string fileDati)
        {
            List<string[]> arc = new List<string[]>();
            List<string[]> mag = new List<string[]>();
            foreach (string riga in File.ReadAllLines(fileDati))
            {
                if (riga.Trim() == "" || riga.StartsWith("#"))
                    continue;
                string[] c = Array.ConvertAll(riga.Split(';'), s => s.Trim());
                switch (c[0].ToUpper())
                {
                    case "ARCHIVIO": arc.Add(c); break;
                    case "MAGAZZINO": mag.Add(c); break;
                    case "NOTAGU": noteGu[c[1]] = c[2]; break;
                    case "REGIONE": codiceRegione = c[1]; regione = c[2]; break;
                    case "FARMACIA": farmacia = c[1]; break;
                    case "FORNITORE": fornitori.Add(c); break;
                    case "OPERATORE": operatori.Add(c); break;
                    case "VERSIONE": versioni.Add(c); break;
                }
            }
            foreach (string[] a in arc)
            {
                byte[] r = TRACCIATO.Vuoto(TRACCIATO.ARC_LUNGHEZZA);
                TRACCIATO.Scrivi(r, TRACCIATO.ARC_PRIMARIO, a[1]);
                TRACCIATO.Scrivi(r, TRACCIATO.ARC_MINSAN, a[2]);
                TRACCIATO.Scrivi(r, TRACCIATO.ARC_DESCRIZIONE, a[3]);
                TRACCIATO.Scrivi(r, TRACCIATO.ARC_MOVIMENTATO, mag.Exists(m => m[1] == a[1]) ? "M" : "");
                TRACCIATO.Scrivi(r, TRACCIATO.ARC_NOTA_GU, a[4]);
                TRACCIATO.Scrivi(r, TRACCIATO.ARC_EAN, a[5]);
                archivio.Add(r);
            }
            foreach (string[] m in mag)
            {
                string[] a = arc.Find(x => x[1] == m[1]);
                byte[] r = TRACCIATO.Vuoto(TRACCIATO.MAG_LUNGHEZZA);
                TRACCIATO.Scrivi(r, TRACCIATO.MAG_PRIMARIO, m[1]);
                TRACCIATO.Scrivi(r, TRACCIATO.MAG_GIACENZA, m[2]);
                TRACCIATO.Scrivi(r, TRACCIATO.MAG_POSIZIONE, m[3]);
                TRACCIATO.Scrivi(r, TRACCIATO.MAG_NOTA_GU, a != null ? a[4] : "");
                TRACCIATO.Scrivi(r, TRACCIATO.MAG_LIVELLO, m[4]);
                magazzino.Add(r);
            }
        }

        /// <summary>
        /// Ascolta su 127.0.0.1 alla porta data (0: una libera)
        /// </summary>
        /// <returns>la porta in ascolto</returns>
        public int Avvia(int porta)
        {
            ascolto = new TcpListener(IPAddress.Loopback, porta);
            ascolto.Start();
            new Thread(Accetta) { IsBackground = true }.Start();
            return ((IPEndPoint)ascolto.LocalEndpoint).Port;
        }

        /// <summary>
        /// Smette di ascoltare e chiude le connessioni aperte
        /// </summary>
        public void Ferma()
        {
            ascolto.Stop();
            lock (clienti)
            {
                foreach (TcpClient c in clienti)
                    c.Close();
            }
        }

        private void Accetta()
        {
            try
            {
                while (true)
                {
                    TcpClient cliente = ascolto.AcceptTcpClient();
                    lock (clienti)
                        clienti.Add(cliente);
                    new Thread(() => Sessione(cliente)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Ferma ha chiuso l'ascolto
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Serve una connessione fino a SSCL o alla chiusura del client
        /// </summary>
        private void Sessione(TcpClient cliente)
        {
            Stato stato = new Stato();
            byte[] ricevuti = new byte[80192];
            byte[] richiesta = new byte[80192];
            try
            {
                NetworkStream stream = cliente.GetStream();
                while (true)
                {
                    // la richiesta non porta la sua lunghezza: si legge quanto e' arrivato
                    int n = stream.Read(ricevuti, 0, ricevuti.Length);
                    if (n == 0)
                        break;
                    while (stream.DataAvailable)
                        n += stream.Read(ricevuti, n, ricevuti.Length - n);
                    int lunghezza = RLE.Uncompress(ref ricevuti, ref richiesta, (uint)n);
                    string comando = Encoding.ASCII.GetString(richiesta, 0, 4);
                    if (comando == "SSCL")
                        break;
                    byte[][] par = Parametri(richiesta, lunghezza, comando);
                    if (comando == "RPGI")
                    {
                        foreach (byte[] risposta in Report())
                            Invia(stream, risposta);
                    }
                    else
                        Invia(stream, Esegui(stato, comando, par));
                }
            }
            catch (IOException)
            {
                // il client ha chiuso la connessione
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                cliente.Close();
                lock (clienti)
                    clienti.Remove(cliente);
            }
        }

        /// <summary>
        /// Parametri della richiesta; un byte[] e' l'ultimo parametro e i suoi byte seguono la sua
        /// lunghezza, quindi si legge come gli altri
        /// </summary>
        private static byte[][] Parametri(byte[] richiesta, int lunghezza, string comando)
        {
            byte[][] par = new byte[Convert.ToInt32(Encoding.ASCII.GetString(richiesta, 4, 3))][];
            int po = 7;
            for (int i = 0; i < par.Length; i++)
            {
                int l = Convert.ToInt32(Encoding.ASCII.GetString(richiesta, po, 4));
                po += 4;
                if (comando == "SSOP") // SSOP dichiara sempre 0012
                    l = lunghezza - po;
                par[i] = new byte[l];
                Array.Copy(richiesta, po, par[i], 0, l);
                po += l;
            }
            return par;
        }

        /// <summary>
        /// Esegue un comando e ne restituisce la risposta
        /// </summary>
        private byte[] Esegui(Stato s, string comando, byte[][] par)
        {
            string[] t = Array.ConvertAll(par, p => Encoding.ASCII.GetString(p));
            lock (archivio)
            {
                try
                {
                    if (comando.StartsWith("AR") && comando != "AROP" && !s.archivio)
                        return Errore(2, "Archivio non aperto");
                    if (comando.StartsWith("MA") && comando != "MAOP" && !s.magazzino)
                        return Errore(2, "Magazzino non aperto");
                    if (comando.StartsWith("TA") && comando != "TAOP" && !s.tabelle)
                        return Errore(2, "Tabelle non aperte");
                    switch (comando)
                    {
                        case "SSOP":
                            if (!t[0].StartsWith(":Zentefen-sErVeR:"))
                                return Errore(1, "Richiesta di connessione non valida");
                            return Ok((++terminali).ToString());
                        case "AROP": s.archivio = true; return Ok(archivio.Count.ToString());
                        case "ARNR": return Ok(archivio.Count.ToString());
                        case "ARCL": s.archivio = false; return Ok();
                        case "ARRD": return Ok(archivio[Numero(archivio, t[0])]);
                        case "ARWR": archivio[Numero(archivio, t[0])] = par[1]; return Ok();
                        case "ARFN": return Cerca(s, Convert.ToInt32(t[0]), t[1], t[3] == "1");
                        case "MAOP": s.magazzino = true; return Ok(magazzino.Count.ToString());
                        case "MANR": return Ok(magazzino.Count.ToString());
                        case "MACL": s.magazzino = false; return Ok();
                        case "MARD": return Ok(magazzino[Numero(magazzino, t[0])]);
                        case "MAWR": magazzino[Numero(magazzino, t[0])] = par[1]; return Ok();
                        case "MAFN":
                            int m = magazzino.FindIndex(r => Campo(r, TRACCIATO.MAG_PRIMARIO) == t[0].Trim());
                            if (m < 0)
                                return Errore(4, "Prodotto " + t[0] + " non presente in magazzino");
                            return Ok((m + 1).ToString(), magazzino[m]);
                        case "MART":
                            byte[] rec = magazzino[Numero(magazzino, t[0])];
                            if (t[2] == "NOTA_GU")
                                TRACCIATO.Scrivi(rec, TRACCIATO.MAG_NOTA_GU, t[3]);
                            else if (t[2] == "LIVELLO")
                                TRACCIATO.Scrivi(rec, TRACCIATO.MAG_LIVELLO, t[3]);
                            else
                                return Errore(5, "Campo " + t[2] + " non modificabile");
                            return Ok(rec);
                        case "MAIN": return Inventario(t[0], Convert.ToInt32(t[1]), t[2]);
                        case "TAOP": s.tabelle = true; return Ok();
                        case "TACL": s.tabelle = false; return Ok();
                        case "TARG": return Ok(codiceRegione, regione);
                        case "TAGU":
                            string testo;
                            if (!noteGu.TryGetValue(t[0].Trim(), out testo))
                                return Errore(4, "Nota GU " + t[0] + " inesistente");
                            return Ok(testo);
                        case "CFNF": return Ok(farmacia);
                        case "CFFO": return Ok(fornitori.ConvertAll(f => (object)(f[1].PadRight(2) + f[2])).ToArray());
                        case "CFOP": return Ok(operatori.ConvertAll(o => (object)(o[1].PadRight(2) + o[2])).ToArray());
                        case "SEOA":
                            return Ok(operatori.Exists(o => (o[1] == t[1] || o[2] == t[1]) && o[3] == t[2]) ? "1" : "0");
                        case "SSVE":
                            Version ultima = null;
                            foreach (string[] v in versioni)
                            {
                                if (v[1] == t[0] && (ultima == null || new Version(v[2]) > ultima))
                                    ultima = new Version(v[2]);
                            }
                            if (ultima == null)
                                return Errore(4, "Programma " + t[0] + " sconosciuto");
                            return Ok(ultima.ToString());
                    }
                    return Errore(9, "Comando " + comando + " sconosciuto");
                }
                catch (Exception e)
                {
                    return Errore(3, e.Message);
                }
            }
        }

        /// <summary>
        /// ARFN: primo o successivo record che soddisfa l'indice scelto da Cerca
        /// </summary>
        private byte[] Cerca(Stato s, int indice, string chiave, bool successivo)
        {
            string k = chiave.Trim().ToUpper();
            Predicate<byte[]> trova;
            switch (indice)
            {
                case 1: trova = r => Campo(r, TRACCIATO.ARC_PRIMARIO) == k; break;
                case 2: trova = r => Campo(r, TRACCIATO.ARC_MINSAN) == k; break;
                case 3: trova = r => Campo(r, TRACCIATO.ARC_EAN) == k; break;
                case 4: trova = r => Campo(r, TRACCIATO.ARC_DESCRIZIONE).ToUpper().StartsWith(k); break;
                case 11: trova = r => Campo(r, TRACCIATO.ARC_DESCRIZIONE).ToUpper().Contains(k.Substring(1)); break;
                default: return Errore(6, "Indice di ricerca " + indice + " non disponibile");
            }
            int i = archivio.FindIndex(successivo ? s.trovato + 1 : 0, trova);
            if (i < 0)
                return Errore(4, "Nessun prodotto trovato per " + chiave);
            s.trovato = i;
            return Ok((i + 1).ToString(), archivio[i]);
        }

        /// <summary>
        /// MAIN: trova il prodotto dal codice a barre (minsan o EAN), aggiunge la quantita' alla
        /// giacenza del suo record di magazzino e ne imposta la posizione
        /// </summary>
        private byte[] Inventario(string barcode, int quantita, string posizione)
        {
            byte[] a = archivio.Find(r => Campo(r, TRACCIATO.ARC_MINSAN) == barcode || Campo(r, TRACCIATO.ARC_EAN) == barcode);
            if (a == null)
                return Errore(4, "Codice a barre " + barcode + " non trovato");
            string primario = Campo(a, TRACCIATO.ARC_PRIMARIO);
            byte[] m = magazzino.Find(r => Campo(r, TRACCIATO.MAG_PRIMARIO) == primario);
            if (m == null)
                return Errore(4, "Prodotto " + primario + " non presente in magazzino");
            int giacenza = Convert.ToInt32(Campo(m, TRACCIATO.MAG_GIACENZA)) + quantita;
            TRACCIATO.Scrivi(m, TRACCIATO.MAG_GIACENZA, giacenza.ToString());
            TRACCIATO.Scrivi(m, TRACCIATO.MAG_POSIZIONE, posizione);
            return Ok(m);
        }

        /// <summary>
        /// RPGI: le risposte del report delle giacenze, calcolate dal magazzino
        /// </summary>
        private List<byte[]> Report()
        {
            List<byte[]> r = new List<byte[]>();
            lock (archivio)
            {
                int n = Math.Max(1, magazzino.Count);
                for (int i = 1; i <= n; i++)
                    r.Add(Ok((i * 100 / n).ToString()));
                r.Add(Ok("2", "Giacenze", "Note GU", farmacia));

                r.Add(Ok("S:Codice", "S:Descrizione", "N:Giacenza", "S:Posizione"));
                int totale = 0;
                foreach (byte[] m in magazzino)
                {
                    string primario = Campo(m, TRACCIATO.MAG_PRIMARIO);
                    totale += Convert.ToInt32(Campo(m, TRACCIATO.MAG_GIACENZA));
                    r.Add(Ok("0", primario, Descrizione(primario), Campo(m, TRACCIATO.MAG_GIACENZA), Campo(m, TRACCIATO.MAG_POSIZIONE)));
                }
                r.Add(Ok("2", "", "Totale", totale.ToString(), ""));

                r.Add(Ok("S:Codice", "S:Descrizione", "N:Giacenza"));
                totale = 0;
                foreach (KeyValuePair<string, string> nota in noteGu)
                {
                    List<byte[]> prodotti = magazzino.FindAll(m => Campo(m, TRACCIATO.MAG_NOTA_GU) == nota.Key);
                    int subtotale = 0;
                    foreach (byte[] m in prodotti)
                        subtotale += Convert.ToInt32(Campo(m, TRACCIATO.MAG_GIACENZA));
                    r.Add(Ok("1", nota.Key, nota.Value, subtotale.ToString()));
                    foreach (byte[] m in prodotti)
                        r.Add(Ok("0", Campo(m, TRACCIATO.MAG_PRIMARIO), Descrizione(Campo(m, TRACCIATO.MAG_PRIMARIO)), Campo(m, TRACCIATO.MAG_GIACENZA)));
                    totale += subtotale;
                }
                r.Add(Ok("2", "", "Totale", totale.ToString()));
            }
            return r;
        }

        private string Descrizione(string primario)
        {
            byte[] a = archivio.Find(r => Campo(r, TRACCIATO.ARC_PRIMARIO) == primario);
            return a != null ? Campo(a, TRACCIATO.ARC_DESCRIZIONE) : "";
        }

        private static string Campo(byte[] record, int[] campo)
        {
            return TRACCIATO.Leggi(record, campo).Trim();
        }

        /// <summary>
        /// Indice nella tabella del numero di record (da 1) ricevuto
        /// </summary>
        private static int Numero(List<byte[]> tabella, string numero)
        {
            int n = Convert.ToInt32(numero);
            if (n < 1 || n > tabella.Count)
                throw new Exception("Record " + n + " inesistente");
            return n - 1;
        }

        /// <summary>
        /// Risposta "O" con i valori (stringhe o byte[])
        /// </summary>
        private static byte[] Ok(params object[] valori)
        {
            MemoryStream ms = new MemoryStream();
            Aggiungi(ms, "O" + valori.Length.ToString("000"));
            foreach (object v in valori)
            {
                byte[] b = v as byte[] ?? Encoding.ASCII.GetBytes((string)v);
                Aggiungi(ms, b.Length.ToString("00000"));
                ms.Write(b, 0, b.Length);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Risposta "E" con codice di errore e messaggio
        /// </summary>
        private static byte[] Errore(int codice, string messaggio)
        {
            return Encoding.ASCII.GetBytes("E" + codice.ToString("000") + "000" + messaggio.Length.ToString("00000") + messaggio);
        }

        private static void Aggiungi(MemoryStream ms, string testo)
        {
            byte[] b = Encoding.ASCII.GetBytes(testo);
            ms.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Invia la risposta compressa RLE preceduta da '1', numero di cifre e lunghezza
        /// </summary>
        private static void Invia(NetworkStream stream, byte[] risposta)
        {
            byte[] compressa = new byte[risposta.Length * 2 + 2];
            int n = RLE.Compress(ref risposta, ref compressa, (uint)risposta.Length);
            string lunghezza = n.ToString();
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((byte)'1');
            ms.WriteByte((byte)lunghezza.Length);
            Aggiungi(ms, lunghezza);
            ms.Write(compressa, 0, n);
            stream.Write(ms.ToArray(), 0, (int)ms.Length);
        }
    }
}
