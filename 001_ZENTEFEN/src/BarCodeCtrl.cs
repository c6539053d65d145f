using System.Drawing;
using System.Drawing.Drawing2D;

namespace DSBarCode
{
    /// <summary>
    /// Disegna un codice a barre Code 39 con descrizione ed eventuale prezzo dentro il rettangolo
    /// di un'etichetta. Le misure sono nelle unita' della Graphics ricevuta (anche millimetri):
    /// le barre prendono la larghezza dal rettangolo, non dai pixel.
    /// </summary>
    public class BarCodeCtrl
    {
        /// <summary>
        /// Posizione verticale delle barre nello spazio lasciato libero dai testi
        /// </summary>
        public enum AlignType
        {
            Top,
            Bottom
        }

        // caratteri Code 39 e, per ciascuno, le 9 larghezze (barra, spazio, barra, ...): 1 = larga
        private const string caratteri = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. *$/+%";
        private static readonly string[] sequenze =
        {
            "000110100", "100100001", "001100001", "101100000", "000110001",
            "100110000", "001110000", "000100101", "100100100", "001100100",
            "100001001", "001001001", "101001000", "000011001", "100011000",
            "001011000", "000001101", "100001100", "001001100", "000011100",
            "100000011", "001000011", "101000010", "000010011", "100010010",
            "001010010", "000000111", "100000110", "001000110", "000010110",
            "110000001", "011000001", "111000000", "010010001", "110010000",
            "011010000", "010000101", "110000100", "011000100", "010010100",
            "010101000", "010100010", "010001010", "000101010"
        };
        // un elemento largo vale 3 stretti, ogni carattere 6 stretti e 3 larghi
        private const int larghezzaLarga = 3;
        private const int moduliCarattere = 6 + 3 * larghezzaLarga;
        // zona di silenzio a destra e a sinistra, in moduli stretti
        private const int moduliMargine = 10;

        /// <summary>
        /// Allineamento verticale delle barre
        /// </summary>
        public AlignType VertAlign { get; set; }
        /// <summary>
        /// Altezza massima delle barre, nelle unita' della Graphics
        /// </summary>
        public int BarCodeHeight { get; set; }
        /// <summary>
        /// Se vero scrive il codice sopra le barre
        /// </summary>
        public bool ShowHeader { get; set; }
        /// <summary>
        /// Se vero scrive il codice sotto le barre
        /// </summary>
        public bool ShowFooter { get; set; }
        /// <summary>
        /// Codice da rappresentare con le barre
        /// </summary>
        public string BarCode { get; set; }

        /// <summary>
        /// Disegna descrizione, prezzo e barre nel rettangolo dell'etichetta
        /// </summary>
        public void stampa_bar(ref Graphics g, PointF punto, SizeF dimensione, Font fnCodice,
                               string codice, string descrizione, Color coloreCodice, Color coloreDescrizione,
                               string prezzo, Font fnDescrizione, Font fnPrezzo)
        {
            RectangleF rettangolo = new RectangleF(punto, dimensione);
            float y = scriviRiga(g, rettangolo, rettangolo.Y, descrizione, fnDescrizione, coloreDescrizione);
            y = scriviRiga(g, rettangolo, y, prezzo, fnPrezzo, coloreDescrizione);
            disegnaBarre(g, rettangolo, y, fnCodice, codice, coloreCodice);
        }

        /// <summary>
        /// Disegna descrizione e barre nel rettangolo dell'etichetta
        /// </summary>
        public void stampa_bar_no_prezzo(ref Graphics g, PointF punto, SizeF dimensione, Font carattere,
                                         string codice, string descrizione, Color coloreCodice, Color coloreDescrizione)
        {
            RectangleF rettangolo = new RectangleF(punto, dimensione);
            float y = scriviRiga(g, rettangolo, rettangolo.Y, descrizione, carattere, coloreDescrizione);
            disegnaBarre(g, rettangolo, y, carattere, codice, coloreCodice);
        }

        /// <summary>
        /// Scrive il testo centrato da y in giu', andando a capo nella larghezza del rettangolo,
        /// e restituisce la y sotto il testo. Il testo e' riempito come percorso: cosi' segue
        /// le unita' della Graphics anche dove DrawString e MeasureString lavorano in pixel (Mono).
        /// </summary>
        private static float scriviRiga(Graphics g, RectangleF rettangolo, float y, string testo, Font carattere, Color colore)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            RectangleF area = new RectangleF(rettangolo.X, y, rettangolo.Width, rettangolo.Bottom - y);
            // altezza dell'em nelle unita' della Graphics
            FontFamily famiglia = carattere.FontFamily;
            float em = carattere.GetHeight(g) * famiglia.GetEmHeight(carattere.Style) / famiglia.GetLineSpacing(carattere.Style);
            // il percorso e' costruito 100 volte piu' grande e poi ridotto: a misure di pochi
            // millimetri le lettere escono deformate
            GraphicsPath percorso = new GraphicsPath();
            percorso.AddString(testo, famiglia, (int)carattere.Style, em * 100,
                new RectangleF(area.X * 100, area.Y * 100, area.Width * 100, area.Height * 100), sf);
            if (percorso.PointCount == 0)
                return y;
            Matrix riduzione = new Matrix();
            riduzione.Scale(0.01f, 0.01f);
            percorso.Transform(riduzione);
            g.FillPath(new SolidBrush(colore), percorso);
            // sotto il testo un quarto di riga di distanza
            return percorso.GetBounds().Bottom + carattere.GetHeight(g) / 4;
        }

        /// <summary>
        /// Disegna le barre di BarCode, con il codice sopra e sotto se richiesto, nello spazio del
        /// rettangolo che va da y al fondo
        /// </summary>
        private void disegnaBarre(Graphics g, RectangleF rettangolo, float y, Font carattere, string codice, Color colore)
        {
            float altezzaTesto = carattere.GetHeight(g);
            float testa = ShowHeader ? altezzaTesto : 0;
            float piede = ShowFooter ? altezzaTesto : 0;
            float altezza = rettangolo.Bottom - y - testa - piede;
            if (altezza > BarCodeHeight)
                altezza = BarCodeHeight;
            // lo spazio che avanza resta sopra o sotto le barre
            if (VertAlign == AlignType.Bottom)
                y += rettangolo.Bottom - y - testa - piede - altezza;

            if (ShowHeader)
                scriviRiga(g, rettangolo, y, codice, carattere, colore);
            y += testa;

            // sequenza completa con start e stop; i caratteri che Code 39 non ha sono tralasciati
            string completo = "*";
            foreach (char c in BarCode)
            {
                if (c != '*' && caratteri.IndexOf(c) >= 0)
                    completo += c;
            }
            completo += "*";

            // fra un carattere e l'altro uno spazio stretto
            int moduli = completo.Length * moduliCarattere + (completo.Length - 1) + 2 * moduliMargine;
            float modulo = rettangolo.Width / moduli;
            float x = rettangolo.X + moduliMargine * modulo;
            SolidBrush pennello = new SolidBrush(colore);
            foreach (char c in completo)
            {
                string sequenza = sequenze[caratteri.IndexOf(c)];
                for (int i = 0; i < 9; i++)
                {
                    float larghezza = (sequenza[i] == '1' ? larghezzaLarga : 1) * modulo;
                    // posizioni pari barre, dispari spazi
                    if (i % 2 == 0)
                        g.FillRectangle(pennello, x, y, larghezza, altezza);
                    x += larghezza;
                }
                x += modulo;
            }
            y += altezza;

            if (ShowFooter)
                scriviRiga(g, rettangolo, y, codice, carattere, colore);
        }
    }
}
