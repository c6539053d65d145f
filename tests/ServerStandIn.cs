using System;
using System.IO;
using Xunit;
using ZENTEFEN;
using ZentefenServer;

namespace Tests
{
    /// <summary>
    /// Avvia in processo il sostituto del server ZENTEFEN (stubs/ZentefenServer) su una porta libera
    /// di 127.0.0.1, con i dati di prova scritti in un file temporaneo
    /// </summary>
    public sealed class ServerStandIn : IDisposable
    {
        private const string Dati =
            "FARMACIA;Farmacia di Prova\n" +
            "REGIONE;090;TOSCANA\n" +
            "ARCHIVIO;000101;012345678;ASPIRINA 500MG 20 COMPRESSE;;8000000000017\n" +
            "ARCHIVIO;000102;023456789;ASPIRINA C 400MG 10 CPR EFF;;8000000000024\n" +
            "ARCHIVIO;000103;034567891;AMOXICILLINA 1G 12 COMPRESSE;N0055;8000000000031\n" +
            "MAGAZZINO;000101;12;A-01;01\n" +
            "MAGAZZINO;000103;4;B-03;02\n" +
            "NOTAGU;N0055;Nota 55: antibiotici\n" +
            "FORNITORE;01;Deposito Nord\n" +
            "OPERATORE;01;ROSSI;rossi01\n";

        private readonly Server server;
        private readonly string file = Path.GetTempFileName();
        public readonly int Porta;

        public ServerStandIn()
        {
            File.WriteAllText(file, Dati);
            server = new Server(file);
            Porta = server.Avvia(0);
        }

        /// <summary>
        /// Client collegato con archivio, magazzino e tabelle aperti
        /// </summary>
        public zentefen Collega()
        {
            zentefen z = new zentefen("127.0.0.1", Porta);
            Assert.True(z.Collega(), z.err_msg);
            return z;
        }

        public void Dispose()
        {
            server.Ferma();
            File.Delete(file);
        }
    }
}
