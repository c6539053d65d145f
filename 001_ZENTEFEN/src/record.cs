using System;

namespace ZENTEFEN
{
    /// <summary>
    /// Tracciato dei record inviati dal server: per ogni campo posizione e lunghezza.
    /// </summary>
    public static class TRACCIATO
    {
        // record di archivio
        public static readonly int[] ARC_PRIMARIO = { 0, 6 };
        public static readonly int[] ARC_MINSAN = { 6, 9 };
        public static readonly int[] ARC_DESCRIZIONE = { 15, 30 };
        public static readonly int[] ARC_MOVIMENTATO = { 45, 1 };
        public static readonly int[] ARC_NOTA_GU = { 46, 5 };
        public static readonly int[] ARC_EAN = { 51, 13 };
        public const int ARC_LUNGHEZZA = 64;

        // record di magazzino e di inventario
        public static readonly int[] MAG_PRIMARIO = { 0, 6 };
        public static readonly int[] MAG_GIACENZA = { 6, 5 };
        public static readonly int[] MAG_POSIZIONE = { 11, 10 };
        public static readonly int[] MAG_NOTA_GU = { 21, 5 };
        public static readonly int[] MAG_LIVELLO = { 26, 2 };
        public const int MAG_LUNGHEZZA = 28;

        /// <summary>
        /// Legge il campo indicato dal record
        /// </summary>
        public static string Leggi(byte[] record, int[] campo)
        {
            byte[] b = new byte[campo[1]];
            Array.Copy(record, campo[0], b, 0, campo[1]);
            return util.bytearray_to_string(b);
        }

        /// <summary>
        /// Scrive il valore nel campo indicato del record, troncato o completato con spazi
        /// </summary>
        public static void Scrivi(byte[] record, int[] campo, string valore)
        {
            byte[] b = new byte[campo[1]];
            util.string_to_bytearray(valore, ref b);
            Array.Copy(b, 0, record, campo[0], campo[1]);
        }

        /// <summary>
        /// Record vuoto (tutti spazi) della lunghezza indicata
        /// </summary>
        public static byte[] Vuoto(int lunghezza)
        {
            return System.Text.Encoding.ASCII.GetBytes(new string(' ', lunghezza));
        }
    }

    /// <summary>
    /// Record di archivio: i byte come li ha inviati il server e i campi letti dalle loro posizioni
    /// </summary>
    public class RECORD_ARCHIVIO
    {
        public int totale_record;
        public int numero_record;
        public bool aperto;
        public string primario = "";
        public string movimentato = "";
        public string nota_gu = "";
        private byte[] dati = TRACCIATO.Vuoto(TRACCIATO.ARC_LUNGHEZZA);

        public void Carica(byte[] record)
        {
            dati = record;
            primario = TRACCIATO.Leggi(dati, TRACCIATO.ARC_PRIMARIO);
            movimentato = TRACCIATO.Leggi(dati, TRACCIATO.ARC_MOVIMENTATO);
            nota_gu = TRACCIATO.Leggi(dati, TRACCIATO.ARC_NOTA_GU);
        }

        public byte[] Scarica()
        {
            TRACCIATO.Scrivi(dati, TRACCIATO.ARC_PRIMARIO, primario);
            TRACCIATO.Scrivi(dati, TRACCIATO.ARC_MOVIMENTATO, movimentato);
            TRACCIATO.Scrivi(dati, TRACCIATO.ARC_NOTA_GU, nota_gu);
            return dati;
        }
    }

    /// <summary>
    /// Record di magazzino: i byte come li ha inviati il server
    /// </summary>
    public class RECORD_MAGAZZINO
    {
        public int totale_record;
        public int numero_record;
        public bool aperto;
        private byte[] dati = TRACCIATO.Vuoto(TRACCIATO.MAG_LUNGHEZZA);

        public void Carica(byte[] record)
        {
            dati = record;
        }

        public byte[] Scarica()
        {
            return dati;
        }
    }

    /// <summary>
    /// Record di magazzino restituito dall'inventario, con lo stesso tracciato
    /// </summary>
    public class RECORD_INVMAG : RECORD_MAGAZZINO
    {
    }
}
