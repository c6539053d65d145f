using System.Collections.Generic;

namespace GarvoRo
{
    /// <summary>
    /// Elementi dell'etichetta che hanno un colore proprio nello schema colori
    /// </summary>
    public enum elemEtich
    {
        minsan,
        sconto,
        scritta,
        prezzo,
        prezzoNONScont,
        descrizione,
        unitario,
        sfondo,
        barraPrezzoNonScontato
    }

    /// <summary>
    /// Tipologie di impaginazione dell'etichetta
    /// </summary>
    public enum tiplogieEtichette
    {
        Normale,
        Allungata,
        Barcode,
        BarcodePrezzo,
        Cartello
    }

    /// <summary>
    /// Ordina i formati di etichetta per nome
    /// </summary>
    public class EtichettaComparer : IComparer<Etichetta>
    {
        public int Compare(Etichetta x, Etichetta y)
        {
            return string.Compare(x.Nome, y.Nome);
        }
    }
}
