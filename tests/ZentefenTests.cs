/*
 * Runs the zentefen client end to end over TCP against a server object that each test instance
 * creates, and checks the client's calls for connection, archive, warehouse, tables, inventory,
 * configuration, login, speed and the report stream, plus two failure paths. Each test either gets
 * a connected client from server.Collega() or builds one from host and port and calls ConOpen
 * itself. Results are read from the client's public fields such as arc, mag, inv, err_msg and Par.
 * Fixed-width records are decoded through Campo. xUnit creates a new class instance per test, so
 * no server data is shared between tests.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;
using ZENTEFEN;

namespace Tests
{
    /// <summary>
    /// Lavori 1-9 della libreria ZENTEFEN contro il sostituto del server avviato in processo
    /// </summary>
    public class ZentefenTests : IDisposable
    {
        /// <summary>
        /// Listens on the port exposed as Porta. Writes made by one test never reach another test,
        /// because each instance gets its own server.
        /// </summary>
        private readonly ServerStandIn server = new ServerStandIn();

        /// <summary>
        /// xUnit calls this after every test, including failed ones, so the server's port is
        /// released each time.
        /// </summary>
        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// Trims the field that TRACCIATO.Leggi extracts, so padded fixed-width values compare
        /// equal to short literals such as "12".
        /// </summary>
        private static string Campo(byte[] record, int[] campo)
        {
            return TRACCIATO.Leggi(record, campo).Trim();
        }

        [Fact]
        public void CollegaDalFileDiConfigurazioneEScollega()
        {
            string conf = Path.GetTempFileName();
            // The key=value lines give the loopback host and the server's dynamic port. The file
            // is deleted before any connection is made, so the test passes only if the constructor
            // has already read its settings.
            File.WriteAllText(conf, "server=127.0.0.1\nporta=" + server.Porta + "\n");
            zentefen z = new zentefen(conf);
            File.Delete(conf);

            // err_msg is the assertion message, so a failed connection shows the client's own
            // reason.
            Assert.True(z.CollegaFull(), z.err_msg);
            Assert.True(z.Connesso);
            Assert.Equal("TOSCANA", z.regione);
            // After Scollega, Connesso reports false, and the same object must still open a new
            // connection through CollegaBd.
            Assert.True(z.Scollega());
            Assert.False(z.Connesso);
            // una seconda connessione dopo la chiusura
            Assert.True(z.CollegaBd("CASSA1"));
            Assert.True(z.ConClose());
        }

        [Fact]
        public void ArchivioContaLeggeCercaScriveEChiude()
        {
            zentefen z = server.Collega();
            // The count of 3 comes from the server's data set, and ArcNumRec succeeding shows that
            // Collega left the archive open.
            Assert.Equal(3, z.arc.totale_record);
            Assert.True(z.ArcNumRec());

            Assert.True(z.ArcRead(3, 1, z.codice_regione));
            Assert.Equal("000103", z.arc.primario);
            Assert.Equal("N0055", z.arc.nota_gu);

            // prefisso della descrizione: primo e successivo
            Assert.True(z.Cerca("ASPI", 0));
            Assert.Equal(1, z.arc.numero_record);
            // Mode 1 continues from the current record. With three records, "ASPI" matches records
            // 1 and 2, so a third call finds nothing and returns false.
            Assert.True(z.Cerca("ASPI", 1));
            Assert.Equal(2, z.arc.numero_record);
            Assert.False(z.Cerca("ASPI", 1));

            // Only nota_gu is changed before ArcWrite(2). Rereading record 2 proves the change
            // reached the server.
            z.arc.nota_gu = "N0001";
            Assert.True(z.ArcWrite(2));
            Assert.True(z.ArcRead(2, 1, z.codice_regione));
            Assert.Equal("N0001", z.arc.nota_gu);

            // After ArcClose, archive calls return false and set err_msg instead of succeeding.
            Assert.True(z.ArcClose());
            Assert.False(z.ArcNumRec());
            Assert.Equal("Archivio non aperto", z.err_msg);
        }

        [Fact]
        public void CercaSceglieLIndiceDallaChiave()
        {
            zentefen z = server.Collega();
            // Keys of different shapes (six digits, nine digits, thirteen digits, a leading slash)
            // all resolve to the same product 000103, whichever index each shape selects.
            foreach (string chiave in new[] { "000103", "034567891", "8000000000031", "/CILLINA" })
            {
                Assert.True(z.Cerca(chiave, 0), chiave);
                Assert.Equal("000103", z.arc.primario);
            }
            // chiave vuota: indice della descrizione, primo record
            Assert.True(z.Cerca("", 0));
            Assert.Equal("000101", z.arc.primario);
        }

        [Fact]
        public void CercaSenzaCorrispondenzaOConIndiceNonDisponibile()
        {
            zentefen z = server.Collega();
            // On no match, Cerca returns false and err_msg quotes the key.
            Assert.False(z.Cerca("ZZZ", 0));
            Assert.Equal("Nessun prodotto trovato per ZZZ", z.err_msg);
            // A leading minus selects index 5, which the server does not offer, and the error
            // names that index.
            Assert.False(z.Cerca("-DBAYER", 0));
            Assert.Equal("Indice di ricerca 5 non disponibile", z.err_msg);
        }

        [Fact]
        public void MagazzinoContaLeggeCercaScriveEChiude()
        {
            zentefen z = server.Collega();
            Assert.Equal(2, z.mag.totale_record);
            Assert.True(z.MagNumRec());

            Assert.True(z.MagRead(2, 1));
            // Scarica returns the raw record bytes, and Campo decodes the MAG_PRIMARIO field from
            // them.
            Assert.Equal("000103", Campo(z.mag.Scarica(), TRACCIATO.MAG_PRIMARIO));
            Assert.True(z.MagFind("000101", 1));
            Assert.Equal(1, z.mag.numero_record);
            Assert.Equal("12", Campo(z.mag.Scarica(), TRACCIATO.MAG_GIACENZA));

            // Position is written into the bytes Scarica returns, then MagWrite(1) stores record
            // 1. Rereading shows "Z-99" was kept.
            TRACCIATO.Scrivi(z.mag.Scarica(), TRACCIATO.MAG_POSIZIONE, "Z-99");
            Assert.True(z.MagWrite(1));
            Assert.True(z.MagRead(1, 1));
            Assert.Equal("Z-99", Campo(z.mag.Scarica(), TRACCIATO.MAG_POSIZIONE));

            Assert.True(z.MagClose());
            Assert.False(z.MagNumRec());
        }

        [Fact]
        public void MagRettCampoCambiaNotaGUOLivello()
        {
            zentefen z = server.Collega();
            // Only NOTA_GU and LIVELLO are accepted here; a GIACENZA change is refused with false.
            Assert.True(z.MagRettCampo(1, 1, "NOTA_GU", "N0055"));
            Assert.True(z.MagRettCampo(1, 1, "LIVELLO", "05"));
            Assert.False(z.MagRettCampo(1, 1, "GIACENZA", "0"));

            Assert.True(z.MagRead(1, 1));
            Assert.Equal("N0055", Campo(z.mag.Scarica(), TRACCIATO.MAG_NOTA_GU));
            Assert.Equal("05", Campo(z.mag.Scarica(), TRACCIATO.MAG_LIVELLO));
        }

        [Fact]
        public void TabelleRegioneENotaGU()
        {
            zentefen z = new zentefen("127.0.0.1", server.Porta);
            Assert.True(z.ConOpen());
            // Tables must be opened with TabOpen(0) on a manually opened connection before region
            // or note lookups. After TabClose, TabGetRegion fails.
            Assert.True(z.TabOpen(0));
            Assert.True(z.TabGetRegion());
            Assert.Equal("090", z.codice_regione);
            Assert.Equal("TOSCANA", z.regione);
            Assert.True(z.TabGetNotaGU("N0055", z.codice_regione));
            Assert.Equal("Nota 55: antibiotici", z.nota_gu);
            Assert.True(z.TabClose());
            Assert.False(z.TabGetRegion());
        }

        [Fact]
        public void InventarioDaCodiceABarre()
        {
            zentefen z = server.Collega();
            // InvMag adds the quantity to stock: the nine-digit code with 3 takes giacenza from 12
            // to 15, then the EAN with 1 takes it to 16 and sets position X-02. MagFind on 000101
            // confirms that both codes hit that record.
            Assert.True(z.InvMag("012345678", 3, "X-01"));
            Assert.Equal("15", Campo(z.inv.Scarica(), TRACCIATO.MAG_GIACENZA));
            Assert.True(z.InvMag("8000000000017", 1, "X-02"));
            Assert.Equal("16", Campo(z.inv.Scarica(), TRACCIATO.MAG_GIACENZA));
            Assert.Equal("X-02", Campo(z.inv.Scarica(), TRACCIATO.MAG_POSIZIONE));

            Assert.True(z.MagFind("000101", 1));
            Assert.Equal("16", Campo(z.mag.Scarica(), TRACCIATO.MAG_GIACENZA));
            // prodotto senza record di magazzino
            Assert.False(z.InvMag("023456789", 1, "X-03"));
        }

        [Fact]
        public void ConfigurazioneScriveIFileCsv()
        {
            zentefen z = new zentefen("127.0.0.1", server.Porta);
            Assert.True(z.ConOpen());

            // Each Cfg call sets a client field and writes a CSV under util.tmp_dir. Each line
            // holds one entry, with code and name separated by a semicolon.
            Assert.True(z.CfgGetNomeFarm());
            Assert.Equal("Farmacia di Prova", z.nome_farmacia);
            Assert.Equal(new[] { "Farmacia di Prova" }, File.ReadAllLines(util.tmp_dir + @"\farmacia.csv"));

            Assert.True(z.CfgGetNomiFornitori());
            Assert.Equal(2, z.fornitori.numero_record);
            Assert.Equal(new[] { "01;Deposito Nord", "DD;Acquisti diretti" }, File.ReadAllLines(util.tmp_dir + @"\fornitori.csv"));

            Assert.True(z.CfgGetNomiOperatori());
            Assert.Equal(new[] { "01;ROSSI" }, File.ReadAllLines(util.tmp_dir + @"\operatori.csv"));
        }

        [Fact]
        public void LoginControllaOperatoreEPassword()
        {
            zentefen z = new zentefen("127.0.0.1", server.Porta);
            Assert.True(z.ConOpen());
            // Login returns true for both passwords. The verdict is in Par[0]: "1" accepted, "0"
            // rejected.
            Assert.True(z.Login("GARVORO", "01", "rossi01"));
            Assert.Equal("1", util.bytearray_to_string(z.Par[0]));
            Assert.True(z.Login("GARVORO", "01", "sbagliata"));
            Assert.Equal("0", util.bytearray_to_string(z.Par[0]));
        }

        [Fact]
        public void SpeedContaIRecordLetti()
        {
            zentefen z = new zentefen("127.0.0.1", server.Porta);
            Assert.True(z.ConOpen());
            // speed prints its totals to the console, so output is captured in a StringWriter. The
            // finally block restores the real console even if speed throws.
            TextWriter console = Console.Out;
            StringWriter uscita = new StringWriter();
            Console.SetOut(uscita);
            try
            {
                z.speed(4);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("Totale Rec Archivio : 3", uscita.ToString());
            Assert.Contains("Totale Rec Magazzino: 2", uscita.ToString());
            Assert.Contains("Totale Note Gu      : 1", uscita.ToString());
        }

        [Fact]
        public void ReportStreamatoDalServer()
        {
            zentefen z = new zentefen("127.0.0.1", server.Porta);
            Assert.True(z.ConOpen());
            // RPGI starts the report. The progress value is polled until it reaches 100 before the
            // tab header is read.
            Assert.True(z.WriteCommand("RPGI", ""));
            while (z.leggiAvanzamento() < 100)
            {
            }
            string[] tabs = z.leggiTabsHeader();
            // The tab header starts with the tab count, followed by the tab names.
            Assert.Equal(new[] { "2", "Giacenze", "Note GU" }, new[] { tabs[0], tabs[1], tabs[2] });

            string[] totali = new string[2];
            for (int t = 0; t < 2; t++)
            {
                // For each tab, a column header comes first, then rows until one of type "2",
                // whose fourth cell is the tab total. Rows of type "1" are details.
                string[][] colonne = z.leggiIntestazioneColonne();
                Assert.Equal("N", colonne[0][2]);
                Assert.Equal("Giacenza", colonne[1][2]);
                string[] riga;
                do
                {
                    riga = z.leggiRiga();
                    if (riga[0] == "1")
                        Assert.Equal(new[] { "N0055", "4" }, new[] { riga[1], riga[3] });
                }
                while (riga[0] != "2");
                totali[t] = riga[3];
            }
            Assert.Equal(new[] { "16", "4" }, totali);
        }

        [Fact]
        public void RispostaEDaFalseConIlMessaggioDelServer()
        {
            zentefen z = server.Collega();
            // A server-side error makes the call return false, with the server's text copied into
            // err_msg.
            Assert.False(z.ArcRead(99, 1, z.codice_regione));
            Assert.Equal("Record 99 inesistente", z.err_msg);
        }

        [Fact]
        public void ServerCheChiudeLaConnessione_ErroreSenzaAttesaInfinita()
        {
            // Port 0 lets the system choose a free port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            // ConOpen runs on a task so the test thread can play the server: it accepts, reads the
            // request and closes without replying.
            System.Threading.Tasks.Task<bool> apertura = System.Threading.Tasks.Task.Run(() => new zentefen("127.0.0.1", porta).ConOpen());
            // il server legge la richiesta e chiude senza rispondere
            using (Socket s = l.AcceptSocket())
                s.Receive(new byte[1024]);
            l.Stop();

            // The task must end within 10 seconds and must fault with IOException, so the closed
            // connection surfaces as an exception rather than as false.
            Assert.True(((IAsyncResult)apertura).AsyncWaitHandle.WaitOne(10000), "il client resta in attesa");
            Assert.IsType<IOException>(apertura.Exception.InnerException);
        }

        [Fact]
        public void NessunServerInAscolto()
        {
            // Listening starts and stops at once, leaving a free port with nothing behind it, so
            // ConOpen must return false with the fixed message.
            TcpListener libera = new TcpListener(IPAddress.Loopback, 0);
            libera.Start();
            int porta = ((IPEndPoint)libera.LocalEndpoint).Port;
            libera.Stop();

            zentefen z = new zentefen("127.0.0.1", porta);
            Assert.False(z.ConOpen());
            Assert.Equal("Impossibile connettersi alla macchina Linux! Controllare la configurazione.", z.err_msg);
        }
    }
}
