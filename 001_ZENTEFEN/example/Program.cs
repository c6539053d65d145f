using System;
using System.IO;
using ZENTEFEN;

namespace ZentefenEsempio
{
    /// <summary>
    /// Esempio d'uso della libreria: collega, cerca un prodotto, ne legge il magazzino, ne cambia la
    /// giacenza con l'inventario, esegue il test di velocita' e scollega
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Argomenti: chiave di ricerca (come per Cerca: codice, minsan, EAN, descrizione o /testo)
        /// e file di configurazione (zentefen.conf accanto all'eseguibile se manca)
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Uso: ZentefenEsempio.exe chiave [file di configurazione]");
                return 2;
            }
            string fileconf = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zentefen.conf");
            zentefen z = new zentefen(fileconf);

            if (!z.CollegaFull())
            {
                z.printerr();
                return 1;
            }
            Console.WriteLine("Farmacia: {0} - Regione: {1}", z.nome_farmacia, z.regione);

            if (!z.Cerca(args[0], 0))
                z.printerr();
            else
            {
                Console.Write("Prodotto: ");
                z.printdesc();
                byte[] arc = z.arc.Scarica();
                Console.WriteLine("Codice {0} Minsan {1} EAN {2}", z.arc.primario, TRACCIATO.Leggi(arc, TRACCIATO.ARC_MINSAN), TRACCIATO.Leggi(arc, TRACCIATO.ARC_EAN));

                if (!z.MagFind(z.arc.primario, 1))
                    z.printerr();
                else
                {
                    byte[] mag = z.mag.Scarica();
                    Console.WriteLine("Magazzino (record {0}): giacenza {1} posizione {2} nota GU {3} livello {4}", z.mag.numero_record,
                        TRACCIATO.Leggi(mag, TRACCIATO.MAG_GIACENZA), TRACCIATO.Leggi(mag, TRACCIATO.MAG_POSIZIONE),
                        TRACCIATO.Leggi(mag, TRACCIATO.MAG_NOTA_GU), TRACCIATO.Leggi(mag, TRACCIATO.MAG_LIVELLO));

                    // inventario: un pezzo in piu' nella stessa posizione
                    if (z.InvMag(TRACCIATO.Leggi(arc, TRACCIATO.ARC_MINSAN), 1, TRACCIATO.Leggi(mag, TRACCIATO.MAG_POSIZIONE).Trim()))
                        Console.WriteLine("Inventario: nuova giacenza {0}", TRACCIATO.Leggi(z.inv.Scarica(), TRACCIATO.MAG_GIACENZA));
                    else
                        z.printerr();
                }
            }

            // test di velocita' su tutti i record dell'archivio
            if (z.ArcNumRec())
                z.speed(z.arc.totale_record);
            else
                z.printerr();
            z.Scollega();
            return 0;
        }
    }
}
