using System;
using System.IO;
using System.Net.Sockets;
using System.Net;

namespace ZENTEFEN
{
	/// <summary>
	/// Parallel arrays: codice[c] and nome[c] describe the same supplier. numero_record, not the
	/// array size, decides how many rows are written, so it must not exceed n.
	/// </summary>
	public class Fornitore
	{
	    /// <summary>
	    /// numero_record - numero di elementi nel vettore del fornitore
	    /// </summary>
		public int numero_record;
	    /// <summary>
	    /// codice - codice del fornitore
	    /// </summary>
		public string[] codice;
	    /// <summary>
	    /// nome - nome del fornitore
	    /// </summary>
		public string[] nome;

	    /// <summary>
	    /// Costruttore. Inizializza gli array
	    /// </summary>
	    /// <param name="n">grandezza degli array</param>
	    public Fornitore(int n)
	    {
	        nome = new string[n];
	        codice = new string[n];
	    }

	    /// <summary>
	    /// scrive in formato csv il file passato
	    /// </summary>
	    /// <param name="filename">nome del file</param>
	    public void WriteCsv(String filename)
	    {
	        // One "codice;nome" line per record; values are not quoted and an existing file is
	        // overwritten.
	        using (var writer = new StreamWriter(filename))
	        {
	            for (int c = 0; c < numero_record; c++)
	            {
	                writer.Write("{0};", codice[c]);
	                writer.WriteLine("{0}", nome[c]);
	            }
	        }
	    }
	}
	
	/// <summary>
	/// Same layout and rules as Fornitore, for operators.
	/// </summary>
	public class Operatore
	{
	    /// <summary>
	    /// numero_record - numero di elementi nel vettore degli operatori
	    /// </summary>
		public int numero_record;
	    /// <summary>
	    /// codice - codice dell'operatore
	    /// </summary>
		public string[] codice;
	    /// <summary>
	    /// nome - nome dell'operatore
	    /// </summary>
		public string[] nome;

	    /// <summary>
	    /// Costruttore. Inizializza gli array.
	    /// </summary>
	    /// <param name="n">grandezza degli array</param>
	    public Operatore(int n)
	    {
	        nome = new string[n];
	        codice = new string[n];
	    }

	    /// <summary>
	    /// scrive in formato csv il file
	    /// </summary>
	    /// <param name="nomefile">nome del file in formato csv</param>
	    public void WriteCsv(String nomefile)
	    {
	        using (var writer = new StreamWriter(nomefile))
	        {
	            for (int c = 0; c < numero_record; c++)
	            {
	                writer.Write("{0};", codice[c]);
	                writer.WriteLine("{0}", nome[c]);
	            }
	        }
	    }		
		
	}

	public class zentefen
	{
	    #region Campi
	    /// <summary>
	    /// Nome dell'applicazione collegata
	    /// </summary>
	    protected String nomeApp;

	    /// <summary>
	    /// Server al quale si è connessi
	    /// </summary>
	    protected String server;

	    /// <summary>
	    /// Porta nella quale di è connessi al server
	    /// </summary>
	    protected Int32 porta;

	    /// <summary>
	    /// Socket utilizzato per la comunicazione col server
	    /// </summary>
	    protected Socket sock;

	    /// <summary>
	    /// Record di magazzino
	    /// </summary>
	    public RECORD_MAGAZZINO mag = new RECORD_MAGAZZINO();
	    /// <summary>
	    /// Record di archivio
	    /// </summary>
	    public RECORD_ARCHIVIO arc = new RECORD_ARCHIVIO();
	    /// <summary>
	    /// Record di magazzino (Inventario)
	    /// </summary>
	    public RECORD_INVMAG inv = new RECORD_INVMAG();

	    /// <summary>
	    /// Indica se si è connessi al server
	    /// </summary>
	    public bool Connesso;
	    /// <summary>
	    /// Record di risposta
	    /// </summary>
	    public byte[][] Par;
	    /// <summary>
	    /// Numero di parametri di risposta
	    /// </summary>
	    public int num_par;
	    /// <summary>
	    /// Numero del terminale restituito dal server all'apertura della connessione
	    /// </summary>
	    private int num_term;
	    /// <summary>
	    /// Codice errore ZENTEFEN
	    /// </summary>
	    private int err_zentefen;
	    /// <summary>
	    /// Codice errore di sistema
	    /// </summary>
	    private int err_sys;
	    /// <summary>
	    /// Messaggio di errore restituito dal server
	    /// </summary>
	    public String err_msg;
	    /// <summary>
	    /// Indica se la tabella è aperta
	    /// </summary>
	    protected bool tab_aperto = false;
	    /// <summary>
	    /// Codice della regione in uso nella comunicazione col server
	    /// </summary>
	    public string codice_regione;
	    /// <summary>
	    /// Regione in uso nella comunicazione col server
	    /// </summary>
	    public string regione;
	    /// <summary>
	    /// Nota GU del record di archivio ricercato
	    /// </summary>
	    public string nota_gu;
	    /// <summary>
	    /// Nome della farmacia
	    /// </summary>
	    public string nome_farmacia;
	    /// <summary>
	    /// Informazioni sui fornitori
	    /// </summary>
	    public Fornitore fornitori;
	    /// <summary>
	    /// Informazioni sugli operatori
	    /// </summary>
	    public Operatore operatori;
	    /// <summary>
	    /// Codice minsan del record di archivio ricercato
	    /// </summary>
	    public string CodiceMinsan;
	    /// <summary>
	    /// Nome da assegnare al terminale di telsan
	    /// </summary>
	    public string uuname;
	    #endregion

        /// <summary>
	    /// Invia il comando passato con i suoi parametri nel formato:
	    /// comando, numero dei parametri (3 cifre) e, per ogni parametro,
	    /// la lunghezza (4 cifre) seguita dal contenuto.
	    /// Alla fine la stringa viene codificata in rle e inviata al server
	    /// </summary>
	    /// <param name="grp_oper">comando da inviare al server</param>
	    /// <param name="fmt">parametri del comando</param>
	    /// <returns>viene richiamata CommandNoTry</returns>
	    protected virtual Boolean Command(String grp_oper, params Object[] fmt)
	    {
	        // Record reads, finds, writes and counts go through this virtual method and so through
	        // any override; open, close, region and configuration calls use CommandNoTry directly.
	        return (CommandNoTry(grp_oper, fmt));
	    }
	
	    /// <summary>
	    /// Invia il comando passato con i suoi parametri nel formato:
	    /// comando, numero dei parametri (3 cifre) e, per ogni parametro,
	    /// la lunghezza (4 cifre) seguita dal contenuto.
	    /// Alla fine la stringa viene codificata in rle e inviata al server.
	    /// Viene controllata la correttezza della risposta
	    /// </summary>
	    /// <param name="grp_oper">comando da eseguire</param>
	    /// <param name="fmt">parametri del comando</param>
	    /// <returns>se true il comando ha avuto risposta</returns>
	    public bool CommandNoTry(String grp_oper, params Object[] fmt)
	    {

	        WriteCommand(grp_oper, fmt);
	        return ReadCommand();
	
	    }
	
	    /// <summary>
	    /// Invia il comando e gli argomenti passati al server
	    /// </summary>
	    /// <param name="grp_oper">comando da elaborare</param>
	    /// <param name="fmt">argomenti del comando</param>
	    /// <returns>restituisce false se la scrittura su socket non è andata a buon fine</returns>
	    public bool WriteCommand(String grp_oper, params Object[] fmt)
	    {
	        int numbyte = 0;
	        Byte[] buffer;
	        Byte[] bufferCompresso;
	
	        NetworkStream stream;
	        try
	        {
	            // A new stream wraps the shared socket on every call; construction fails when sock
	            // is null or not connected, reported as false rather than an exception. The write
	            // below is not guarded and can still throw.
	            stream = new NetworkStream(sock);
	        }
	        catch (Exception)
	        {
	            return false;
	        }
	
	        // Header is the command followed by the parameter count in three digits, and each
	        // Int32 or String is sent as a 4-digit length plus its text. Example: Command("MARD",
	        // 15, 1) builds "MARD" "002" "0002" "15" "0001" "1", i.e. "MARD00200021500011".
	        string data = grp_oper + fmt.Length.ToString("0##");
	        int i = 0;
	        for (; i < fmt.Length; i++)
	        {
	            // A null argument throws here on GetType. Value types other than Int32 are counted
	            // in the header but add nothing; most other reference types fall into
	            // TypeCode.Object and fail the byte[] cast.
	            switch (Type.GetTypeCode(fmt[i].GetType()))
	            {
	
	                case TypeCode.Int32:
	                    string txt = ((Int32)fmt[i]).ToString();
	                    data = data + txt.Length.ToString("0###") + txt;
	                    break;
	                case TypeCode.String:
	
	                    if (grp_oper == "SSOP") //all'apertura della connessione la lunghezza inviata è fissa
	                    {
	                        data = (data + "0012" + ((String)fmt[i]));
	                        break;
	                    }
	                    data = (data + ((String)fmt[i]).Length.ToString("0###") + ((String)fmt[i]));
	                    break;
	
	                case TypeCode.Object:
	                    // Only the length goes into the text; the bytes are appended after the
	                    // whole text, copied from fmt[i - 1], so a byte[] must be the last
	                    // argument and only one is carried.
	                    data = (data + ((Byte[])fmt[i]).Length.ToString("0###"));
	                    numbyte = ((Byte[])fmt[i]).Length;
	                    break;
	            }
	        }
	        if (numbyte == 0)
	            buffer = System.Text.Encoding.Default.GetBytes(data);
	        else
	        {
	            // Sizing by data.Length assumes Encoding.Default gives one byte per header
	            // character.
	            buffer = new Byte[data.Length + numbyte];
	            Array.Copy(System.Text.Encoding.Default.GetBytes(data), buffer, data.Length);
	            Array.Copy((Byte[])fmt[i - 1], 0, buffer, data.Length, numbyte);
	        }
	        // The RLE output must fit in this fixed 80192-byte buffer; only the first 'compresso'
	        // bytes are sent.
	        bufferCompresso = new Byte[80192];
	        int compresso = RLE.Compress(ref buffer, ref bufferCompresso, (uint)buffer.Length);
	        stream.Write(bufferCompresso, 0, compresso);
	
	        return true;
	
	    }
	
	    /// <summary>
	    /// Legge la risposta inviata dal server
	    /// </summary>
	    /// <returns>Restituisce false se sono stati rilevati errori nel comando eseguito, true se la risposta è stata ricevuta correttamente</returns>
	    public bool ReadCommand()
	    {
	        Byte[] buffer;
	        Byte[] receive = new Byte[80192];
	        bool compresso;
	        int len1 = 0;
	        err_zentefen = err_sys = 0;
	        // Preset so that a failure to create the stream (no socket, or socket not connected)
	        // returns false with this message; any parsed reply overwrites it.
	        err_msg = "Connessione non riuscita";
	        int lunghezza;
	        NetworkStream stream;
	        try
	        {
	            stream = new NetworkStream(sock);
	        }
	        catch (Exception)
	        {
	            return false;
	        }
	        // Reply framing: one byte that is '1' when the payload is RLE-compressed, one raw byte
	        // giving how many digits the length has, those digits as decimal text, then the
	        // payload. Example: '1', byte 4, "0123", then 123 compressed bytes.
	        buffer = ReadFully(stream, 1);
	        compresso = System.Text.Encoding.Default.GetString(buffer, 0, 1) == "1";
	        buffer = ReadFully(stream, 1);
	        // The digit count is the byte's numeric value, not a character: byte 4 means four
	        // length digits follow.
	        lunghezza = Convert.ToInt32(buffer[0]);
	        buffer = ReadFully(stream, lunghezza);
	        len1 = Convert.ToInt32(System.Text.Encoding.Default.GetString(buffer, 0, lunghezza));
	        buffer = ReadFully(stream, len1);
	        // The uncompressed reply must fit the 80192-byte receive buffer; when not compressed,
	        // receive becomes the read buffer itself, exactly len1 bytes long.
	        if (compresso)
	            RLE.Uncompress(ref buffer, ref receive, (uint)len1);
	        else receive = buffer;
	
	        // num_par is reset before parsing, but Par is replaced only on an 'O' reply, so after
	        // a false return Par still holds the previous reply; read Par only after a true
	        // result.
	        num_par = 0;
	        int j = 0, po = 4;
	        //se il comando restituisce dati leggi i parametri
	        if (System.Text.Encoding.Default.GetString(receive, 0, 1) == "O")
	        {
	            // Success layout: 'O', a 3-digit parameter count, then for each parameter a
	            // 5-digit length and its bytes. Example: "O002" "00003abc" "00001x" gives Par[0] =
	            // "abc" and Par[1] = "x".
	            num_par = Convert.ToInt32(System.Text.Encoding.Default.GetString(receive, 1, 3));
	            Par = new Byte[num_par][];
	            for (j = 0; j < num_par; j++)
	            {
	                lunghezza = Convert.ToInt32(System.Text.Encoding.Default.GetString(receive, po, 5));
	                po += 5;
	                Par[j] = new Byte[lunghezza];
	                Array.Copy(receive, po, Par[j], 0, lunghezza);
	                po += lunghezza;
	            }
	            err_zentefen = 0;
	            err_sys = 0;
	            err_msg = "";
	        }
	        else
	        {
	            //altrimenti leggi l'errore restituito dal server
	            if (System.Text.Encoding.Default.GetString(receive, 0, 1) == "E")
	            {
	                // Error layout: 'E', 3-digit ZENTEFEN code, 3-digit system code, 5-digit
	                // message length, then the message from offset 12. Example: "E012003" "00005"
	                // "hello" gives 12, 3 and "hello".
	                err_zentefen = Convert.ToInt32(System.Text.Encoding.Default.GetString(receive, 1, 3));
	                err_sys = Convert.ToInt32(System.Text.Encoding.Default.GetString(receive, 4, 3));
	                lunghezza = Convert.ToInt32(System.Text.Encoding.Default.GetString(receive, 7, 5));
	                err_msg = System.Text.Encoding.Default.GetString(receive, 12, lunghezza);
	                return false;
	            }
	            else
	            {
	                err_msg = "REPLY UNKNOWN";
	                return false;
	            }
	        }
	
	        return true;
	    }
	
	    /// <summary>
	    /// legge tutto il buffer che arriva dallo stream passato nel formato 
	    /// indicato dal parametro numByte
	    /// </summary>
	    /// <param name="stream">stream sul quale verranno letti i byte arrivati</param>
	    /// <param name="numByte">numero di byte da leggere</param>
	    /// <returns>byte letti dallo stream</returns>
	    public static byte[] ReadFully(NetworkStream stream, int numByte)
	    {
	        // With numByte 0 the loop still runs once with a zero-length read and returns an empty
	        // array.
	        byte[] buffer = new byte[32768];
	        using (MemoryStream ms = new MemoryStream())
	        {
	
	            long tout = 0;
	            int count = 0;
	            int remaining = numByte;
	            do
	            {
	                int read;
	                try
	                {
	                    // Never asks for more than remaining, so the result is exactly numByte
	                    // bytes and nothing of the following data is consumed.
	                    read = stream.Read(buffer, 0, buffer.Length > remaining  ? remaining: buffer.Length);
	                }
	                catch
	                {
	                    // A failed Read costs 20 units (10 here, 10 below) and any other pass 10,
	                    // so the IOException comes after about 50000 passes, or 25000 failing
	                    // ones, without the full count. An empty read is not taken as end of
	                    // stream; the loop keeps polling until that limit.
	                    tout += 10;
	                    read = 0;
	                }
	                if (read != 0)
	                {
	                    count += read;
	                    remaining -= read;
	                    ms.Write(buffer, 0, read);
	                }
	                tout += 10;
	                if (tout > 500000)
	                {
	                    throw new IOException("Errore di comunicazione con il server");
	                }
	
	            } while (count < numByte);
	
	            return ms.ToArray();
	        }
	    }
	
	    /// <summary>
	    /// Collega zentefen al server restituito da fileconfig
	    /// </summary>
	    /// <returns>Viene richiamato il metodo ConOpen</returns>
	    public bool ConOpen()
	    {
	        return ConOpen(server, porta);
	    }
	
	    /// <summary>
	    /// Effettua la connessione al server in base ai parametri passati
	    /// </summary>
	    /// <param name="server">server al quale collegarsi</param>
	    /// <param name="port">porta a cui collegarsi nel server</param>
	    /// <returns>Richiama il metodo ConOpen(server, port, "")</returns>
	    public bool ConOpen(String server, Int32 port)
	    {
	        return ConOpen(server, port, "");
	    }
	
	    /// <summary>
	    /// effettua la connessione con il server in base ai parametri passati
	    /// </summary>
	    /// <param name="server">server al quale collegarsi</param>
	    /// <param name="port">porta del server</param>
	    /// <param name="uuname">nome da assegnare alla connessione per la telsan</param>
	    /// <returns>Richiama il metodo ConOpen(server, porta, uuname, -1)</returns>
	    public bool ConOpen(String server, Int32 port, String uuname)
	    {
	        return ConOpen(server, port, uuname, -1);
	    }
	
	    /// <summary>
	    /// Effettua la connessione col server in base ai parametri passati
	    /// </summary>
	    /// <param name="server">server al quale collegarsi</param>
	    /// <param name="port">porta del server</param>
	    /// <param name="uuname">nome da assegnare alla connessione per la telsan</param>
	    /// <param name="nterm">numero progressivo di connessione per la telsan</param>
	    /// <returns>true se la connessione è stata aperta</returns>
	    public bool ConOpen(String server, Int32 port, String uuname, Int32 nterm)
	    {
	        // Stored before connecting, so it changes even when the connection fails.
	        this.uuname = uuname;
	        IPAddress ipAddr;
	        IPEndPoint ipEndPoint;
	        try
	        {
	            // Literal address first: a port outside the range IPEndPoint accepts is replaced
	            // by 8877.
	            ipAddr = IPAddress.Parse(server);  //Provo con il formato indirizzo ip
	            try
	            {
	                ipEndPoint = new IPEndPoint(ipAddr, port);
	            }
	            catch
	            {
	                ipEndPoint = new IPEndPoint(ipAddr, 8877);  //Se la porta non e' corretta si prova con la default
	            }
	        }
	        catch  // E' un nome di dominio
	        {
	            try
	            {
	                // Otherwise the name is resolved and only the first returned address is tried;
	                // if resolution fails, a fixed address on port 8877 is used and the given port
	                // is ignored.
	                ipEndPoint = new IPEndPoint(Dns.GetHostEntry(server).AddressList[0], port);
	            }
	            catch  // come fallback si prova con un ip predefinito
	            {
	                ipAddr = IPAddress.Parse("203.0.113.1");
	                ipEndPoint = new IPEndPoint(ipAddr, 8877);
	            }
	        }
	
	        // This local socket hides the field; the field is replaced only once the connect
	        // succeeds.
	        Socket sock = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
	
	        try
	        {
	            sock.Connect(ipEndPoint);
	        }
	        catch
	        {
	            sock.Close();
	            err_msg = "Impossibile connettersi alla macchina Linux! Controllare la configurazione.";
	            return false;
	        }
	        if (sock.Connected)
	            this.sock = sock;
	        else return false;
	
	        bool result;
	        // Handshake text: the marker, uuname padded with spaces to at least 10 characters
	        // (longer names are not cut) and, when nterm is given, the number padded to two
	        // digits. Example: "CASSA1" and 3 give ":Zentefen-sErVeR:CASSA1    03".
	        if (nterm != -1)
	            result = CommandNoTry("SSOP", ":Zentefen-sErVeR:" + uuname.PadRight(10, ' ') + nterm.ToString().PadLeft(2, '0'));
	        else
	            result = CommandNoTry("SSOP", ":Zentefen-sErVeR:" + uuname.PadRight(10, ' '));
	        if (result)
	        {
	            Connesso = true;
	            // The first parameter of the SSOP reply is the terminal number as decimal text.
	            num_term = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	        }
	        else sock.Close();
	        return result;
	
	    }
	
	    /// <summary>
	    /// Scollega il client dal server
	    /// </summary>
	    /// <returns>true se riesce a spedire il comando per la chiusura della connessione</returns>
	    public bool ConClose()
	    {
	        // When not connected nothing is sent and true is returned.
	        bool retval = true;
	        if (Connesso)
	        {
	            try
	            {
	                // SSCL is written without reading a reply; the socket is then closed whatever
	                // the write result.
	                retval = WriteCommand("SSCL", "");
	            }
	            catch
	            { retval = false; }
	            if (sock != null)
	                sock.Close();
	            Connesso = false;
	        }
	        return retval;
	    }
	
	    /// <summary>
	    /// Effettua la connessione con la tabella di archivio del server
	    /// </summary>
	    /// <param name="lOpenMode">apertura in lettura (0) o scrittura (1)</param>
	    /// <returns>se l'operazione ha avuto esito positivo, false altrimenti</returns>
	    public bool ArcOpen(int lOpenMode)
	    {
	        if (CommandNoTry("AROP", lOpenMode))
	        {
	            // Par[0] of the open reply is the total record count as decimal text.
	            arc.totale_record = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	            arc.aperto = true;
	            return true;
	        }
	        return false;
	
	    }
	
	    /// <summary>
	    /// Esegue il conteggio dei record presenti nell'archivio
	    /// </summary>
	    /// <returns>true se il conteggio è stato ottenuto</returns>
	    public bool ArcNumRec()
	    {
	        if (Command("ARNR", ""))
	        {
	            arc.totale_record = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	            return true;
	        }
	        return false;
	
	    }
	
	    /// <summary>
	    /// Chiude la connessione sulla tabella di archivio del server
	    /// </summary>
	    /// <returns>sempre true</returns>
	    public bool ArcClose()
	    {
	        // The reply is ignored: the flag is cleared and true returned even if the server
	        // refused.
	        CommandNoTry("ARCL", "");
	        arc.aperto = false;
	        return true;
	
	    }
	
	    /// <summary>
	    /// Legge il record di archivio alla posizione indicata dal record dalla tabella di archivio
	    /// </summary>
	    /// <param name="lRecNum">record da leggere</param>
	    /// <param name="lUnlock">indicatore di lock/unlock</param>
	    /// <param name="szRegionCode">codice regione assegnata al server</param>
	    /// <returns>true se l'operazione ha avuto esito positivo</returns>
	    public bool ArcRead(Int32 lRecNum, Int32 lUnlock, String szRegionCode)
	    {
	    
	        if (Command("ARRD", lRecNum, lUnlock, szRegionCode))
	        {
	            arc.Carica(Par[0]);
	            arc.numero_record = lRecNum;
	            return true;
	        }
	        // Only the number is reset on failure; the fields from an earlier read stay in arc.
	        arc.numero_record = 0;
	        return false;
	    }
	    
	    /// <summary>
	    /// Ricerca un record sulla tabella di archivio in base all'indice discendente indicato
	    /// </summary>
	    /// <param name="lIndex">indice discendente</param>
	    /// <param name="szKey">chiave di ricerca</param>
	    /// <param name="szCond">condizioni di ricerca</param>
	    /// <param name="lNext">indica se deve essere ricercato il primo record o il successivo</param>
	    /// <param name="lUnlock">indica se il record deve essere letto in pila di aggiornamento (true) o di lettura (false)</param>
	    /// <param name="szRegionCode">codice regione</param>
	    /// <returns>true se il record è stato trovato</returns>
	    public bool ArcFind(Int32 lIndex, String szKey, String szCond, Int32 lNext, Int32 lUnlock, String szRegionCode)
	    {
	      
	        if (Command("ARFN", lIndex, szKey, szCond, lNext, lUnlock, szRegionCode))
	        {
	            // arc is replaced by a new instance, so references to the previous record object
	            // are not updated. Par[0] carries the record number as text and Par[1] the record;
	            // MagFind instead loads into the existing mag.
	            arc = new RECORD_ARCHIVIO();
	            arc.Carica(Par[1]);
	            arc.numero_record = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	            
	            return true;
	        }
	        return false;
	
	    }

        /// <summary>
	    /// Scrive il record in memoria sulla tabella d'archivio sul server
	    /// </summary>
	    /// <param name="lRecNum">posizione alla quale scrivere il record</param>
	    /// <returns>true se l'operazione ha avuto successo</returns>
	    public bool ArcWrite(Int32 lRecNum)
	    {
	        if (Command("ARWR", lRecNum, this.arc.Scarica()))
	        {
	            return (true);
	        }
            return false;
	
	    }

	    /// <summary>
	    /// Apre una connessione alla tabella di magazzino sul server
	    /// </summary>
	    /// <param name="lOpenMode">Lettura (0) o Scrittura (1)</param>
	    /// <returns>true se la connessione ha avuto successo</returns>
	    public bool MagOpen(int lOpenMode)
	    {
	        bool retval = CommandNoTry("MAOP", lOpenMode);
	        if (retval)
	        {
	            mag.totale_record = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	            mag.aperto = true;
	        }
	        return retval;
	    }
	
	    /// <summary>
	    /// Chiude la connessione sulla tabella di magazzino
	    /// </summary>
	    /// <returns>sempre true</returns>
	    public bool MagClose()
	    {
	        CommandNoTry("MACL", "");
	        mag.aperto = false;
	        return true;
	    }
	
	    /// <summary>
	    /// Esegue il conteggio dei record presenti nel magazzino
	    /// </summary>
	    /// <returns>true se il conteggio è stato ottenuto</returns>
	    public bool MagNumRec()
	    {
	        if (Command("MANR", ""))
	        {
	            mag.totale_record = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	            return true;
	        }
	        return false;
	    }   
	
	
	    /// <summary>
	    /// Legge il record di magazzino alla posizione indicata dal record dalla tabella di magazzino
	    /// </summary>
	    /// <param name="lRecNum">record da leggere</param>
	    /// <param name="lUnlock">indicatore di lock/unlock</param>
	    /// <returns>true se l'operazione ha avuto esito positivo</returns>
	    public bool MagRead(Int32 lRecNum, Int32 lUnlock)
	    {
	
	        if (Command("MARD", lRecNum, lUnlock))
	        {
	            mag.Carica(Par[0]);
	            mag.numero_record = lRecNum;
	            return true;
	        }
	        mag.numero_record = 0;
	
	        return false;
	
	    }
	
	    /// <summary>
	    /// Ricerca un record sulla tabella di magazzino in base alla chiave primaria indicata
	    /// </summary>        
	    /// <param name="szPriKey">chiave di ricerca (primaria di archivio)</param>
	    /// <param name="lUnlock">indica se il record deve essere letto in pila di aggiornamento (true) o di lettura (false)</param>
	    /// <returns>true se il record è stato trovato</returns>
	    public bool MagFind(String szPriKey, Int32 lUnlock)
	    {
	        if (Command("MAFN", szPriKey, lUnlock))
	        {
	            mag.Carica(Par[1]);
	            mag.numero_record = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	            
	            return true;
	        }
	        return false;
	
	    }

        /// <summary>
	    /// Scrive il record in memoria sulla tabella di magazzino sul server
	    /// </summary>
	    /// <param name="lRecNum">posizione alla quale scrivere il record</param>
	    /// <returns>true se l'operazione ha avuto successo</returns>
	    public bool MagWrite(int lRecNum)
	    {
	        if (Command("MAWR", lRecNum, this.mag.Scarica()))
	        {
	            return (true);
	        }
            return false;
	
	    }
	
        /// <summary>
	    /// Esegue la retturbazione del codice della nota gu e del livello terapeutico nel record di magazzino
	    /// </summary>
	    /// <param name="MagRecNum">record di magazzino da modificare</param>
	    /// <param name="ArcRecNum">record di archivio selezionato</param>
	    /// <param name="CodiceCampo">campo da retturbare</param>
	    /// <param name="ValoreCampo">valore da retturbare</param>
	    /// <returns>true se l'operazione ha avuto successo</returns>
	    public bool MagRettCampo(int MagRecNum, int ArcRecNum, String CodiceCampo, String ValoreCampo)
	    {
	        if (Command("MART", MagRecNum, ArcRecNum, CodiceCampo, ValoreCampo))
	        {
	            return (true);
	        }
            return false;
	    }
	
	    /// <summary>
	    /// Apre la connessione alla tabella del server
	    /// </summary>
	    /// <param name="lOpenMode">0 modalità lettura / altro modalità scrittura</param>
	    /// <returns>true se riesce a creare la connessione</returns>
	    public bool TabOpen(Int32 lOpenMode)
	    {
	        if (CommandNoTry("TAOP", lOpenMode))
	        {
	            tab_aperto = true;
	            return true;
	        }
	        return false;
	    }
	
	    /// <summary>
	    /// Chiude la connessione alla tabella nel server
	    /// </summary>
	    /// <returns>true se riesce a chiudere la connessione alla tabella</returns>
	    public bool TabClose()
	    {
	        CommandNoTry("TACL", "");
	        tab_aperto = false;
	        return true;
	    }
	
	    /// <summary>
	    /// Ottiene il codice alfanumerico della regione assegnata in fase di installazione
	    /// </summary>
	    /// <returns>true se lo riesce a ricercare</returns>
	    public bool TabGetRegion()
	    {
	        if (CommandNoTry("TARG", ""))
	        {
	            // Par[0] is the region code and Par[1] its name; both stay unchanged if the call
	            // fails.
	            codice_regione = util.bytearray_to_string(Par[0]);
	            regione = util.bytearray_to_string(Par[1]);
	            return true;
	        }
	        return false;
	    }
	
	    /// <summary>
	    /// Ottiene la nota GU del record di archivio indicato dai parametri passati
	    /// </summary>
	    /// <param name="szKey">chiave di ricerca</param>
	    /// <param name="szRegionCode">codice della regione</param>
	    /// <returns>true se l'informazione è stata ottenuta</returns>
	    public bool TabGetNotaGU(String szKey, String szRegionCode)
	    {
	        if (Command("TAGU", szKey, szRegionCode))
	        {
	            nota_gu = util.bytearray_to_string(Par[0]);
	            return true;
	        }
	        return false;
	
	    }

        /// <summary>
	    /// Esegue la modifica sul record di Magazzino (record di inventario).
	    /// Il record di archivio viene identificato dal codice a barre passato con barcode 
	    /// mentre i parametri relativi alla posizione e alla quantità contengono i valori da 
	    /// inserire nel campo posizione e il valore da aggiungere alla quantità inserita precedentemente.
	    /// </summary>
	    /// <param name="BarCode">codice a barre del record di archivio dal quale verrà cercato il record di magazzino</param>
	    /// <param name="quantita">quantità del record di magazzino da aggiungere</param>
	    /// <param name="posizione">posizione da inserire</param>
	    /// <returns>true se il metodo ha esito positivo</returns>
	    public bool InvMag(String BarCode, Int32 quantita, String posizione)
	    {
	        if (Command("MAIN", BarCode, quantita, posizione))
	        {
	            inv.Carica(Par[0]);
	            return true;
	        }
	        return false;
	
	    }
	
	    /// <summary>
	    /// configurazione -  Ottiene il nome della farmacia - sul server
	    /// </summary>
	    /// <returns>true se l'operazione ha avuto esito positivo</returns>
	    public bool CfgGetNomeFarm()
	    {
	        if (CommandNoTry("CFNF", ""))
	        {
	            nome_farmacia = util.bytearray_to_string(Par[0]).Trim(); ;
	            // Overwritten on every call; the path is built with a backslash separator.
	            using (var writer = new StreamWriter(util.tmp_dir + @"\farmacia.csv"))
	            {
	                writer.WriteLine("{0}", nome_farmacia);
	            }
	            return true;
	        }
	        return false;
	    }
	
	    /// <summary>
	    /// configurazione - Ottiene i nomi dei fornitori - sul server
	    /// </summary>
	    /// <returns>true se l'operazione ha avuto esito positivo</returns>
	    public bool CfgGetNomiFornitori()
	    {
	        if (CommandNoTry("CFFO", ""))
	        {
	            // One slot more than the server sends: the last entry, at index num_par, is the
	            // fixed "DD" / "Acquisti diretti" supplier added after the loop.
	            fornitori = new Fornitore(num_par + 1);
	            fornitori.numero_record = num_par + 1; //aggiungo acquisti diretti
	            int c;
	
	            for (c = 0; c < num_par; c++)
	            {
	                // Each parameter is a 2-character code followed by the name: "01ALFA   " gives
	                // "01" and "ALFA". A parameter shorter than 2 characters throws.
	                fornitori.codice[c] = util.bytearray_to_string(Par[c]).Substring(0, 2);
	                fornitori.nome[c] = util.bytearray_to_string(Par[c]).Substring(2).Trim();
	            }
	            fornitori.codice[c] = "DD";
	            fornitori.nome[c] = "Acquisti diretti";
	            fornitori.WriteCsv(util.tmp_dir + @"\fornitori.csv");
	            return true;
	        }
	        return false;
	    }
	
	    /// <summary>
	    /// configurazione - Ottiene i nomi degli operatori - sul server
	    /// </summary>
	    /// <returns>true se l'operazione ha avuto esito positivo</returns>
	    public bool CfgGetNomiOperatori()
	    {
	        
	        if (CommandNoTry("CFOP", ""))
	        {
	            operatori = new Operatore(num_par);
	            operatori.numero_record = num_par;
	
	            for (int c = 0; c < num_par; c++)
	            {
	                // Same split as for suppliers, without the extra entry.
	                operatori.codice[c] = util.bytearray_to_string(Par[c]).Substring(0, 2);
	                operatori.nome[c] = util.bytearray_to_string(Par[c]).Substring(2).Trim();
	            }
	            operatori.WriteCsv(util.tmp_dir + @"\operatori.csv");
	            
	            return true;
	        }
	        return false;
	    }
	
	    /// <summary>
	    /// Stampa su console l'errore zentefen, l'errore di sistema ed il relativo messaggio di errore
	    /// </summary>
	    public void printerr()
	    {
	        // 0## pads the codes to three digits: 7 prints as "007".
	        Console.WriteLine("{3} ZENTEFEN:{0:0##} System:{1:0##} - {2}", err_zentefen, err_sys, err_msg, DateTime.Now);
	    }
	
	    /// <summary>
	    /// Stampa su console l'etichetta prezzo del record ricercato
	    /// </summary>
	    public void printdesc()
	    {
	        // Reads 30 bytes from offset 15 of Par[1], so it needs a reply carrying the record in
	        // Par[1] (ArcFind or MagFind) of at least 45 bytes.
	        Console.WriteLine(System.Text.Encoding.Default.GetString(Par[1], 15, 30));
	    }
	
        /// <summary>
	    /// Esegue test di velocità delle connessioni al server
	    /// </summary>
	    /// <param name="nrec">numero record da eseguire nel test</param>
	    public void speed(int nrec)
	    {
	        DateTime startTime = DateTime.Now;
	        ArcOpen(0);
	        MagOpen(0);
	        TabOpen(0);
	        int totrecarc = 0;
	        int totrecmag = 0;
	        int totrecnote = 0;
	        for (int i = 1; i <= nrec; i++)
	        {
	            // Records are read from number 1 with a single-space region; a five-space nota_gu
	            // means no note, and only "M" records are looked up in the warehouse.
	            if (this.ArcRead(i, 1, " "))
	            {
	                totrecarc++;
	                if (this.arc.movimentato == "M")
	                {
	                    if (this.MagFind(this.arc.primario, 1))
	                        totrecmag++;
	                }
	                if (this.arc.nota_gu != "     ")
	                {
	                    if (this.TabGetNotaGU(this.arc.nota_gu.Trim(), " "))
	                        totrecnote++;
	                }
	            }
	        }
	        TimeSpan elapsedTime = DateTime.Now - startTime;
	        // The rate divides requested reads, not successful ones, by elapsed seconds; the
	        // tables opened above stay open.
	        Console.WriteLine("Tempo:{0} Letture al secondo:{1:####}", elapsedTime.TotalSeconds, (nrec / elapsedTime.TotalSeconds));
	        Console.WriteLine("Letture richieste   : {0}", nrec);
	        Console.WriteLine("Totale Rec Archivio : {0}", totrecarc);
	        Console.WriteLine("Totale Rec Magazzino: {0}", totrecmag);
	        Console.WriteLine("Totale Note Gu      : {0}", totrecnote);
	    }
	
	    /// <summary>
	    /// Costruttore,
	    /// </summary>
	    /// <param name="host">macchina sul quale avviene la connessione</param>
	    /// <param name="port">porta di connessione</param>
	    public zentefen(String host, Int32 port)
	    {
	        server = host;
	        porta = port;
	    }
	
	    /// <summary>
	    /// Costruttore con il nome dell'applicazione collegata
	    /// </summary>
	    /// <param name="host">macchina sul quale avviene la connessione</param>
	    /// <param name="port">porta di connessione</param>
	    /// <param name="nome_app">nome dell'applicazione collegata</param>
	    public zentefen(String host, Int32 port, String nome_app)
	        : this(host, port)
	    {
	        nomeApp = nome_app + " - Inizializzazione";
	    }
	
	    /// <summary>
	    /// Costruttore - inserisce had e porta dal file di configurazione passato
	    /// </summary>
	    /// <param name="fileconf">file di configurazione</param>
	    public zentefen(String fileconf)
	    {
	        String line;
	
	        using (StreamReader sr = new StreamReader(fileconf))
	        {
	            while ((line = sr.ReadLine()) != null)
	            {
	                // Lines are "key=value", key case-insensitive and both sides trimmed; a later
	                // line overrides an earlier one. Text after a second '=' is dropped, a
	                // "server" or "porta" line without '=' throws, and a non-numeric porta throws
	                // FormatException. Missing keys leave server null and porta 0.
	                string[] linea = line.Split(new Char[] { '=' });
	                if (linea[0].Trim().ToLower() == "server")
	                    server = linea[1].Trim();
	                if (linea[0].Trim().ToLower() == "porta")
	                    porta = Convert.ToInt32(linea[1].Trim());
	            }
	        }
	
	    }
	
	    /// <summary>
	    /// Effettua la connessione con tutte le tabelle
	    /// </summary>
	    /// <returns>true se tutte le operazioni hanno avuto esito positivo</returns>
	    public bool CollegaFull()
	    {
	        bool retval = ConOpen(server, porta);
	        if (!retval)
	            return retval;
	        // &= does not short-circuit: every step runs even after a failure, and the result is
	        // true only if all succeed. Tables open in write mode (1).
	        retval &= ArcOpen(1);
	        retval &= MagOpen(1);
	        retval &= TabOpen(1);
	        retval &= TabGetRegion();
	        retval &= CfgGetNomeFarm();
	        retval &= CfgGetNomiFornitori();
	        retval &= CfgGetNomiOperatori();
	        return retval;
	    }
	
        /// <summary>
	    /// Ritorna le connessioni per archivio, tabelle e magazzino
	    /// </summary>
	    /// <returns>true se tutte le operazioni hanno avuto esito positivo</returns>
	    public bool Collega()
	    {
	        // Seven spaces, padded to ten by the handshake in ConOpen.
	        return Collega("       ");
	    }
	
	    /// <summary>
	    /// Ritorna le connessioni per archivio, tabelle e magazzino
	    /// </summary>
	    /// <param name="uuname">nome assegnato al terminale, se specificato registra la connessione</param>
	    /// <returns>true se tutte le operazioni hanno avuto esito positivo</returns>
	    public bool Collega(String uuname)
	    {
	        return Collega(uuname, -1);
	    }
	
	    /// <summary>
	    /// Effettua la sola connessione al server
	    /// </summary>
	    /// <param name="uuname">nome assegnato al terminale</param>
	    /// <returns>true se la connessione è stata aperta</returns>
	    public bool CollegaBd(String uuname)
	    {
	        return ConOpen(server, porta, uuname, -1);
	    }
	
	    /// <summary>
	    /// Ritorna le connessioni per archivio, tabelle e magazzino
	    /// </summary>
	    /// <param name="uuname">nome assegnato al terminale</param>
	    /// <param name="nterm">numero progressivo di connessione</param>
	    /// <returns>true se tutte le operazioni hanno avuto esito positivo</returns>
	    public bool Collega(String uuname, Int32 nterm)
	    {
	        bool retval = ConOpen(server, porta, uuname, nterm);
	        if (!retval)
	            return retval;
	        // Same sequence as CollegaFull without the configuration reads.
	        retval &= ArcOpen(1);
	        retval &= MagOpen(1);
	        retval &= TabOpen(1);
	        retval &= TabGetRegion();
	        return retval;
	    }
	
	    /// <summary>
	    /// Scollega le connessioni aperte al server.
	    /// </summary>
	    /// <returns>true se tutte le chiusure hanno avuto esito positivo</returns>
	    public bool Scollega()
	    {
	        // Single & runs every close; the three table closes always return true, so the result
	        // is the one of ConClose.
	        return (ArcClose() & MagClose() & TabClose() & ConClose());
	    }
	
	    #region Enumeratori
	    /// <summary>
	    /// Indici di ricerca
	    /// </summary>
	    private enum INDEX
	    {
	        CODICE = 1,
	        MINSAN = 2,
	        EAN = 3,
	        DESCR = 4,
	        DITTA = 5,
	        SOST = 6,
	        AVVISO = 7,
	        AVVISO_B = 8,
	        GM = 9,
	        ATC = 10,
	        DESCR_SEQ = 11,
	        RIF = 12
	    }
	    /// <summary>
	    /// Tipo di ricerca da eseguire
	    /// </summary>
	    private enum FIND
	    {
	        /// <summary>
	        /// FIRST = 0 and NEXT = 1 are the values Cerca passes on as lNext.
	        /// </summary>
	        FIRST,
	        NEXT
	    }
	    /// <summary>
	    /// Tipo di blocco
	    /// </summary>
	    public enum LOCK
	    {
	        READ,
	        WRITE
	    }
	    /// <summary>
	    /// Unlock del record trovato sul server
	    /// </summary>
	    private enum UNLOCK
	    {
	        NO,
	        YES
	    }
	
	    /// <summary>
	    /// Tipo di progressione da visualizzare
	    /// </summary>
	    public enum TipoProgressione
	    {
	        SenzaProgressione,
	        ProgressioneIniziale,
	        ProgressionePrimaDiOgniTab
	    }

	    #endregion
	
	    /// <summary>
	    /// Restituisce informazioni sul nome del record di archivio in base alla chiave di ricerca
	    /// </summary>
	    /// <param name="chiave">chiave di ricerca</param>
	    /// <returns>se non trova nulla restituisce 4 altrimenti il numero dell'indice da utilizzare nella ricerca</returns>
	    private int QualeIndice(string chiave)
	    {
	        // Prefixes are tested before the digit rule, so "-D" and similar win over any length
	        // check.
	        if (chiave.StartsWith("/"))
	            return ((int)INDEX.DESCR_SEQ);
	        if (chiave.StartsWith("-D"))
	            return ((int)INDEX.DITTA);
	        if (chiave.StartsWith("-S"))
	            return ((int)INDEX.SOST);
	        if (chiave.StartsWith("-A"))
	            return ((int)INDEX.AVVISO);
	        if (chiave.StartsWith("-B"))
	            return ((int)INDEX.AVVISO_B);
	        if (chiave.StartsWith("-G"))
	            return ((int)INDEX.GM);
	        if (chiave.StartsWith("-T"))
	            return ((int)INDEX.ATC);
	        if (chiave.StartsWith("-H"))
	            return ((int)INDEX.RIF);
	        // Keys starting with a digit choose by length: under 6 DESCR, 6 CODICE, 9 MINSAN, any
	        // other length EAN. Example: "123456" gives 1, "123456789" gives 2, "12345678" gives
	        // 3. Empty or non-digit keys give DESCR (4).
	        if (chiave.Length > 0 && char.IsDigit(chiave, 0))
	        {
	            if (chiave.Length < 6)
	                return ((int)INDEX.DESCR);
	            if (chiave.Length == 6)
	                return (int)INDEX.CODICE;
	            if (chiave.Length == 9)
	                return (int)INDEX.MINSAN;
	            return (int)INDEX.EAN;
	        }
	
	        return ((int)INDEX.DESCR);
	    }
	
	    /// <summary>
	    /// Effettua la ricerca di un record sull'archivio
	    /// </summary>
	    /// <param name="ricerca">chiave e condizioni di ricerca</param>
	    /// <param name="next">Ricerca il primo record di ricerca passato ( FIND.FIRST) o il successivo (FIND.NEXT)</param>
	    /// <returns>Richiama il metodo ArcFind per eseguire il metodo</returns>
	    public bool Cerca(string ricerca, int next)
	    {
	        int pos;
	        int pos1;
	        int pos2;
	        string chiave;
	        string cond = "";
	
	        // Key and conditions split at the first '/' or ';'; a separator at position 0 does not
	        // count. Examples: "abc/xy;10" gives key "abc" and conditions "/xy;10"; "/abc" stays
	        // whole as the key and selects DESCR_SEQ.
	        pos1 = ricerca.IndexOf('/');
	        pos2 = ricerca.IndexOf(';');
	        if (pos1 > 0 && pos2 > 0)
	        {
	            if (pos2 > pos1)
	                pos = pos1;
	            else pos = pos2;
	        }
	        else if (pos1 > 0)
	            pos = pos1;
	        else pos = pos2;

            if (pos > 0)
            {
                chiave = ricerca.Substring(0, pos);
                cond = ricerca.Substring(pos);
            }
            else chiave = ricerca;
            int ind = QualeIndice(chiave);
            // Always searched with lock 1 and the region from TabGetRegion; while codice_regione
            // is null, WriteCommand throws on the null argument. next takes the FIND values: 0
            // first, 1 next.
            return (ArcFind(ind, chiave, cond, next, 1 , this.codice_regione));
	
	    }    

	    /// <summary>
	    /// Invia la richiesta di login e la password al server
	    /// </summary>
	    /// <param name="sec_point">punto di accesso</param>
	    /// <param name="oper">nome dell'operatore</param>
	    /// <param name="pass">password dell'operatore</param>
	    /// <returns>se false la risposta non è arrivata, se true la risposta è arrivata ma il login potrebbe non essere avvenuto. Controllare il campo Par</returns>
	    public bool Login(string sec_point, string oper, string pass)
	    {
	        // Bypasses Command and ignores the write result; when the socket is unusable
	        // ReadCommand fails the same way and returns false.
	        this.WriteCommand("SEOA", sec_point, oper, pass);
	        return this.ReadCommand();
	    }

        /// <summary>
	    /// Legge lo stato di avanzamento (progressione) della ricerca
	    /// </summary>
	    /// <returns>percentuale di avanzamento della ricerca</returns>
	    public int leggiAvanzamento()
	    {
	        int percentuale;
	
	        // Reads a reply without sending anything: valid only while the server is still sending
	        // replies to an earlier request, otherwise the read waits until the ReadFully limit.
	        if (this.ReadCommand())
	            percentuale = Convert.ToInt32((System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length)));
	        else
	            throw (new Exception(this.err_msg));
	        return percentuale;
	    }
	
	    /// <summary>
	    /// Legge l'intestazione delle tabelle
	    /// </summary>
	    /// <returns>numero delle tabelle la descrizione della prima e la descrizione della seconda tabella</returns>
	    public string[] leggiTabsHeader()
	    {
	    	string[] head = new string[6];
	    	if (!this.ReadCommand())
	    	    throw (new Exception(this.err_msg));
	    	try
	        {
	    		// Parameters 0 to 3 are required; a missing 4 becomes "" and a missing or empty 5
	    		// becomes "default". With fewer than four parameters the fallback values below are
	    		// used.
	    		head[0] = System.Text.Encoding.Default.GetString(Par[0], 0, Par[0].Length);
		        head[1] = System.Text.Encoding.Default.GetString(Par[1], 0, Par[1].Length);
		        head[2] = System.Text.Encoding.Default.GetString(Par[2], 0, Par[2].Length);
		        head[3] = System.Text.Encoding.Default.GetString(Par[3], 0, Par[3].Length);
		        if (Par.Length > 4)
		        	head[4] = System.Text.Encoding.Default.GetString(Par[4], 0, Par[4].Length);
		        else head[4] = "";
		        if (Par.Length > 5 && Par[5].Length != 0)
		        	head[5] = System.Text.Encoding.Default.GetString(Par[5], 0, Par[5].Length);
		        else head[5] = "default";
	        }
	        catch
	        {
	        	head[0] = "0";
	        	head[1] = "Errore di comunicazione";
	        	head[2] = "n/a";
	        	head[3] = "";
	        	head[4] = "";
	        	head[5] = "default";
	        }
	        // Only a non-numeric table count raises the error; the fallback "0" passes this check.
	        try{int.Parse(head[0]);}catch { throw new Exception("Errore n. " + ((int)(errori.tabs_header_numero_tabs_non_valido)).ToString() + ", " + errori.tabs_header_numero_tabs_non_valido.ToString().Replace("_", " ") + "."); }        	
	        return head;
	    }
	
	    /// <summary>
	    /// Legge l'intestazione delle colonne per la tabella corrente
	    /// </summary>
	    /// <returns>matrice con il tipo delle colonne e la descrizione delle stesse</returns>
	    public string[][] leggiIntestazioneColonne()
	    {
	        if (!this.ReadCommand())
	            throw (new Exception(this.err_msg));
	        string[][] head = new string[2][];
	        head[0] = new string[Par.Length];
	        head[1] = new string[Par.Length];
	        for (int i = 0; i < Par.Length; i++)
	        {
	            // Each column parameter is a one-character type, one skipped character, then the
	            // description: "N|Prezzo" gives "N" and "Prezzo". A parameter shorter than 2
	            // characters throws.
	            head[0][i] = System.Text.Encoding.Default.GetString(Par[i], 0, Par[i].Length)[0].ToString();
	            head[1][i] = System.Text.Encoding.Default.GetString(Par[i], 0, Par[i].Length).Substring(2);
	        }
	        return head;
	    }
	
	    /// <summary>
	    /// Legge i valori restituiti per la riga corrente
	    /// </summary>
	    /// <returns>array dei valori della riga</returns>
	    public string[] leggiRiga()
	    {
	
	        if (!this.ReadCommand())
	            throw (new Exception(this.err_msg));
	        string[] riga = new String[Par.Length];
	        for (int i = 0; i < Par.Length; i++)
	        {
	            riga[i] = System.Text.Encoding.Default.GetString(Par[i], 0, Par[i].Length);
	        }
	        
	        // The first value is the row level and must be exactly "0", "1" or "2"; a reply with
	        // no parameters fails earlier on riga[0].
	        if(riga[0] != "0" && riga[0] != "1" && riga[0] != "2")
	        	    throw new Exception("Errore n. " + ((int)errori.trasmissione_righe_livello_non_valido).ToString() + ", " + errori.trasmissione_righe_livello_non_valido.ToString().Replace("_"," ") + ".");
	        	        
	        
	        return riga;
	    }
	}
}
