/*
 * Draws one product label onto a Graphics surface, in a layout chosen by the format's label type.
 * stampaEtichetta picks one of four layouts: standard, elongated (also used for Cartello),
 * barcode, and barcode with price. Each layout first resolves the texts from
 * DatiProdottiEtichette, preferring the user overrides. When the sale price does not parse as
 * positive it falls back to the national price, and it derives a discount percentage when the sale
 * price is below the national one. On the first call setupPrint sizes every font field to the
 * current format and clears primaVolta, and later labels reuse those fonts. Each drawing helper
 * measures its string, then draws at coordinates offset from curPoint.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZENTEFEN;

using System.Drawing.Drawing2D;
using DSBarCode;

// classe per la gestione delle etichette
namespace GarvoRo
{
    /// <summary>
    /// Holds one set of fonts shared by every label drawn through an instance. The fonts stay null
    /// until a layout method finds primaVolta true and calls setupPrint, so their sizes follow the
    /// format of the first label drawn.
    /// </summary>
    public class LibEtichette
    {
        // dichiarazione corpi font
        Font fnPrezzo;
        /// <summary>
        /// Standard-layout fonts. Their sizes are a base point value times the factor from
        /// calcolaIncremento, then times the per-field multiplier of the format.
        /// </summary>
        Font fnDescrizione;
        Font fnPrezzoUnitario;
        Font fnMinsan;
        Font fnSconto;
        Font fnPrezzoNONScontato;
        Font fnEuro;
        Font fnFrase;

        /// <summary>
        /// Elongated-layout fonts. Price and unit price are shrunk in setupPrint until sample text
        /// fits the format, and the euro size is derived from that shrink.
        /// </summary>
        Font fnPrezzoAllungata;
        Font fnEuroAllungata;
        Font fnPrezzoUnitarioAllungata;
        Font fnDescrAllungata;
        /// <summary>
        /// Public, so a caller can set it back to true to make the next label rebuild all fonts for
        /// a different format. Every layout method tests it before its first measurement.
        /// </summary>
        public bool primaVolta = true;

        /// <summary>
        /// Builds nothing. Fonts are created lazily by setupPrint on the first label.
        /// </summary>
        public LibEtichette()
        {
        }

        /// <summary>
        /// Coordinate in millimetri con una trasformazione dall'unita' in cui la superficie scrive
        /// il testo (il pixel su immagini e video, il punto sulla stampante), non con la sola
        /// PageUnit: sotto Mono il testo non la segue, mentre misure e disegno seguono la trasformazione.
        /// </summary>
        public static void impostaMillimetri(Graphics g, GraphicsUnit unita, float unitaPerPollice)
        {
            // PageUnit is set before the scale, so the scale converts from this unit.
            // ScaleTransform multiplies into the current transform, so calling this twice on the
            // same Graphics compounds the scale.
            g.PageUnit = unita;
            // With unitaPerPollice 72 (printer points) the factor is 72 / 25.4 ≈ 2.835, so one
            // logical unit is one millimetre. With 96 pixels per inch the factor is ≈ 3.78.
            g.ScaleTransform(unitaPerPollice / 25.4F, unitaPerPollice / 25.4F);
        }
        /// <summary>
        /// Builds every font field in three stages. First, base sizes are scaled by a factor fitted
        /// to the label. Second, the elongated price and unit price are shrunk in 0.01 steps until
        /// sample prices fit. Third, every font is rebuilt with the family, style and multiplier
        /// that the format gives for its field. All callers pass the same Graphics as srcG and g.
        /// The method ends by clearing primaVolta.
        /// </summary>
        private void setupPrint(Graphics srcG, Graphics g, FormatoEtichetta formato_et)
        {
            // Copy of the format size. calcolaIncremento takes it by ref but only reads it.
            SizeF szFormato1        = formato_et.szFormato;
            // The fitting sample is eight lines of twenty bold 'm', so base fonts are sized to
            // fill the label with eight such lines.
            int numRighe = 8;
            // A factor above 1 means the 10-point sample had room to grow. For example, 1.2 gives
            // a price font of 32 × 1.2 = 38.4 on a narrow label.
            float Ingrandimento = calcolaIncremento(srcG, ref szFormato1, numRighe);
            // Wide labels get a smaller price. A 60 × 30 format has ratio 2.0 and takes 25 ×
            // Ingrandimento, while a 40 × 30 format (ratio 1.33) takes 32 × Ingrandimento.
            if (szFormato1.Width / szFormato1.Height > 1.9)
            {
                this.fnPrezzo = new Font(formato_et.fontfam_prezzo_vend, 25*Ingrandimento, formato_et.fontst_prezzo_vend);
            }
            else
            {
                this.fnPrezzo = new Font(formato_et.fontfam_prezzo_vend, 32*Ingrandimento, formato_et.fontst_prezzo_vend);
            }
            // Base sizes before scaling: description and unit price 10, the code below 8, discount
            // and undiscounted price 12.
            this.fnDescrizione    = new Font(formato_et.fontfam_descrizione, 10 * Ingrandimento, formato_et.fontst_descrizione);
            this.fnPrezzoUnitario = new Font(formato_et.fontfam_prezzoUN, 10 * Ingrandimento, formato_et.fontst_prezzoUN);
            this.fnMinsan         = new Font(formato_et.fontfam_minsan, 8 * Ingrandimento, formato_et.fontst_minsan);
            this.fnSconto         = new Font(formato_et.fontfam_sconto, 12 * Ingrandimento, formato_et.fontst_sconto);
            this.fnPrezzoNONScontato = new Font(formato_et.fontfam_prezzo, 12 * Ingrandimento, formato_et.fontst_prezzo);
            // fnPrezzo.Size already includes Ingrandimento, so the euro sign is 70% of the price.
            // With Ingrandimento 1.2 and a narrow label, fnPrezzo is 38.4 and fnEuro is 38.4 * 0.7
            // = 26.88.
            this.fnEuro           = new Font(formato_et.fontfam_prezzo_vend, fnPrezzo.Size * 0.7f, formato_et.fontst_prezzo_vend);
            // The elongated price starts at twice the standard price size and is shrunk by the
            // loop below.
            this.fnPrezzoAllungata = new Font(formato_et.fontfam_prezzo_vend, fnPrezzo.Size * 2f, formato_et.fontst_prezzo_vend);
            // Total points removed by the shrink loops. Its value after the first loop sets how
            // much smaller the elongated euro sign gets.
            float diff = 0;
            // The sample "10,00" must be lower than the format height minus 1 unit. Twice its
            // width must also be at most half the format width. For a 100-unit-wide format the
            // sample may be at most 25 wide. Each pass removes 0.01 point.
            while (g.MeasureString("10,00", this.fnPrezzoAllungata).Height > szFormato1.Height - 1f ||
                g.MeasureString("10,00", this.fnPrezzoAllungata).Width * 2f > szFormato1.Width / 2f)
            {
                // The previous font is disposed only after its replacement exists, because the new
                // size is read from it.
                Font fnPrecedente = this.fnPrezzoAllungata;
                this.fnPrezzoAllungata = new Font(formato_et.fontfam_prezzo_vend, this.fnPrezzoAllungata.Size - 0.01f, formato_et.fontst_prezzo_vend);
                fnPrecedente.Dispose();
                diff += 0.01f;
            }
            // Keeps the euro sign in proportion with the shrunk price. fnEuro is 0.7 of fnPrezzo,
            // so the size ratio is about 1.4286 and diff / ratio equals 0.7 × diff. For example,
            // fnPrezzo 32 gives fnEuro 22.4, doubled to 44.8. A price shrink of 10 (64 to 54)
            // takes 7 off the euro, giving 37.8, which is 0.7 × 54.
            this.fnEuroAllungata = new Font(formato_et.fontfam_prezzo_vend, fnEuro.Size * 2f - (diff / (fnPrezzo.Size / fnEuro.Size)), formato_et.fontst_prezzo_vend);
            // Size of the sample price in the fitted elongated font. It bounds the unit-price loop
            // below.
            SizeF strMisure = g.MeasureString("10,00", this.fnPrezzoAllungata);
            // The elongated unit price starts from the already-scaled standard unit-price size.
            this.fnPrezzoUnitarioAllungata = new Font(formato_et.fontfam_prezzoUN, fnPrezzoUnitario.Size, formato_et.fontst_prezzoUN);
            // The phrase font starts at four times the description size. It is not fitted here:
            // stampaFraseAllungata shrinks a clone of it at draw time.
            this.fnDescrAllungata = new Font(formato_et.fontfam_descrizione, fnDescrizione.Size * 4f, formato_et.fontst_descrizione);
            // l'aumento del prezzo unitario non interferisce, blocco l'aumento
            while (g.MeasureString("10,00", this.fnPrezzoUnitarioAllungata).Height > szFormato1.Height -(strMisure.Height)+(strMisure.Height/5))
            {
                Font fnPrecedente = this.fnPrezzoUnitarioAllungata;
                this.fnPrezzoUnitarioAllungata = new Font(formato_et.fontfam_prezzoUN, this.fnPrezzoUnitarioAllungata.Size - 0.01f, formato_et.fontst_prezzoUN);
                fnPrecedente.Dispose();
                diff += 0.01f;
            }

            // A second factor, fitted to a single sample line, sizes the phrase font, which fills
            // the label with one large line.
            Ingrandimento = calcolaIncremento(srcG, ref szFormato1, 1);
            // Very wide formats (width over four times the height) use base 10 for the phrase;
            // others use 20.
            if (szFormato1.Width / szFormato1.Height > 4)
            {
                this.fnFrase = new Font(formato_et.fontfam_descrizione, 10 * Ingrandimento, formato_et.fontst_descrizione);
            }
            else
            {
                this.fnFrase = new Font(formato_et.fontfam_descrizione, 20 * Ingrandimento, formato_et.fontst_descrizione);
            }

            // Final stage: each font is rebuilt once with its multiplier from the format. For
            // example, molt_prezzo_vend 1.2 turns fnPrezzo 38.4 into 46.08. Price and euro fonts
            // share one multiplier, so their proportion from the stages above is kept.
            fnPrezzo = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzo_vend), fnPrezzo.Size * formato_et.molt_prezzo_vend, formato_et.fontst_prezzo_vend);
            fnPrezzoAllungata = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzo_vend), fnPrezzoAllungata.Size * formato_et.molt_prezzo_vend, formato_et.fontst_prezzo_vend);
            fnEuroAllungata = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzo_vend), fnEuroAllungata.Size * formato_et.molt_prezzo_vend, formato_et.fontst_prezzo_vend);
            fnDescrizione = new Font(new System.Drawing.FontFamily(formato_et.fontfam_descrizione), fnDescrizione.Size * formato_et.molt_descrizione, formato_et.fontst_descrizione);
            fnPrezzoUnitario = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzoUN), fnPrezzoUnitario.Size * formato_et.molt_prezzoUN, formato_et.fontst_prezzoUN);
            fnMinsan = new Font(new System.Drawing.FontFamily(formato_et.fontfam_minsan), fnMinsan.Size * formato_et.molt_minsan, formato_et.fontst_minsan);
            fnSconto = new Font(new System.Drawing.FontFamily(formato_et.fontfam_sconto), fnSconto.Size * formato_et.molt_sconto, formato_et.fontst_sconto);
            fnPrezzoNONScontato = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzo), fnPrezzoNONScontato.Size * formato_et.molt_prezzo, formato_et.fontst_prezzo);
            fnEuro = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzo_vend), fnEuro.Size * formato_et.molt_prezzo_vend, formato_et.fontst_prezzo_vend);
            // The phrase font is rebuilt with the sale-price family, style and multiplier,
            // replacing the description family chosen above.
            fnFrase = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzo_vend), fnFrase.Size * formato_et.molt_prezzo_vend, formato_et.fontst_prezzo_vend);
            fnPrezzoUnitarioAllungata = new Font(new System.Drawing.FontFamily(formato_et.fontfam_prezzoUN), fnPrezzoUnitarioAllungata.Size * formato_et.molt_prezzoUN, formato_et.fontst_prezzoUN);
            fnDescrAllungata = new Font(new System.Drawing.FontFamily(formato_et.fontfam_descrizione), fnDescrAllungata.Size * formato_et.molt_descrizione, formato_et.fontst_descrizione);
            // From here on the layout methods skip setupPrint and reuse these sizes for every
            // label.
            primaVolta = false;
        }

        /// <summary>
        /// Finds the multiplier for a 10-point bold Arial sample of numRighe lines so the sample
        /// just fits inside szFormato, measured in srcG's units. If the sample already fits at 1.0,
        /// it grows in 0.01 steps until it overflows, then steps back one. Otherwise it shrinks in
        /// 0.01 steps until it fits or drops below 0.1.
        /// </summary>
        private static float calcolaIncremento(Graphics srcG, ref SizeF szFormato,int numRighe)
        {
            float Ingrandimento = 1; // moltiplicatore 
            float step = 0.01F;
            Boolean Ingrandisco = false;
            SizeF mis;
            // Twenty 'm', a wide glyph, so the sample's width stands for a full line of wide text.
            string test = "mmmmmmmmmmmmmmmmmmmm";
            string test2 = "";
            // Each line ends with a newline, so numRighe 8 gives eight stacked lines.
            for (int i = 0; i < numRighe; i++)
            {
                test2 = test2 + test + "\n";
            }
            // First measurement at factor 1, which picks the branch below.
            using (Font fnProva = new Font("Arial", 10 * Ingrandimento, FontStyle.Bold))
                mis = srcG.MeasureString(test2, fnProva);
            // Both dimensions must be strictly smaller for the sample to count as fitting.
            if (mis.Width < szFormato.Width && mis.Height < szFormato.Height)
            {
                Ingrandisco = true;
            }
            if (Ingrandisco)
            {
                // Grow branch. If the sample fits at 1.37 but overflows at 1.38, the factor is
                // reduced back to 1.37 and returned. Growing text always reaches an overflow, so
                // the loop ends.
                while (true)
                {
                    using (Font fnProva = new Font("Arial", 10 * Ingrandimento, FontStyle.Bold))
                        mis = srcG.MeasureString(test2, fnProva);
                    if (mis.Width > szFormato.Width || mis.Height > szFormato.Height)
                    {
                        Ingrandimento -= step;
                        break;
                    }
                    else
                    {
                        Ingrandimento += step;
                    }
                }
            }
            else
            {
                // Shrink branch. It returns the first factor that fits. For a tiny format it stops
                // at the first value under 0.1 (about 0.09), even if that still does not fit.
                while (true)
                {
                    using (Font fnProva = new Font("Arial", 10 * Ingrandimento, FontStyle.Bold))
                        mis = srcG.MeasureString(test2, fnProva);
                    // && binds tighter than ||, so the 0.1 floor ends the loop on its own.
                    if (mis.Width < szFormato.Width && mis.Height < szFormato.Height || Ingrandimento < 0.1)
                    {
                        break;
                    }
                    else
                    {
                        Ingrandimento -= step;
                    }
                }
            }
            // The result multiplies base point sizes in setupPrint.
            return Ingrandimento;
        }

        /// <summary>
        /// Public entry point for one label. The label's real size comes from the selected format
        /// plus its margins, and the call is passed to the layout matching tipo_etichetta. curPoint
        /// is a by-value copy, so the ref passing below never moves the caller's point. A type
        /// matching none of the five branches draws nothing.
        /// </summary>
        public void stampaEtichetta(FormatoEtichetta curFormatoEtichette,           // formato etichetta selezionato
                                    DatiProdottiEtichette dpe,                      // dati del prodotto da stapare
                                    Graphics                srcG,                   // grafica sul quale stampare il prodotto
                                    PointF                  curPoint,               // punto in cui partire a stampare
                                    SizeF                   szFormato,              // dimensioni del formato etichetta
                                    coloreEtichetta         colEt,                  // oggetto per definire i colori di sfondo, scritte, ecc...
                                    Boolean                 stampa_posizione        // se a TRUE stampa la posizione "espositore"
                                   )
        {
            // Inner margins built from the format's horizontal and vertical margins. The helpers
            // read them as Left, Right, Top and Bottom when offsetting text.
            MarginF margini_interni = new MarginF(0, 0 + curFormatoEtichette.margineOrizzontale, 0, 0 + curFormatoEtichette.margineVerticale);
            
            // Drawing area is the format size plus its margins. For example, 50 × 30 with margins
            // 2 and 1 gives 52 × 31.
            SizeF dimensioneRealeEt = new SizeF((curFormatoEtichette.szFormato.Width + curFormatoEtichette.margineOrizzontale),
                                              (curFormatoEtichette.szFormato.Height + curFormatoEtichette.margineVerticale));
           
            // Cartello shares the elongated layout; the other types each have their own method.
            if (curFormatoEtichette.tipo_etichetta == tiplogieEtichette.Normale)
                this.etichettaStd(curFormatoEtichette, dpe, srcG, ref curPoint, colEt, margini_interni, ref dimensioneRealeEt,stampa_posizione);
            else if (curFormatoEtichette.tipo_etichetta == tiplogieEtichette.Allungata)
                this.etichettaAllungata(curFormatoEtichette, dpe, srcG, ref curPoint, colEt, margini_interni, ref dimensioneRealeEt, stampa_posizione);
            else if (curFormatoEtichette.tipo_etichetta == tiplogieEtichette.Barcode)
                this.etichettaBarcode(curFormatoEtichette, dpe, srcG, ref curPoint, colEt, margini_interni, ref dimensioneRealeEt, stampa_posizione);
            else if (curFormatoEtichette.tipo_etichetta == tiplogieEtichette.BarcodePrezzo)
                this.etichettaBarcodePrezzo(curFormatoEtichette, dpe, srcG, ref curPoint, colEt, margini_interni, ref dimensioneRealeEt, stampa_posizione);
            else if (curFormatoEtichette.tipo_etichetta == tiplogieEtichette.Cartello)
                this.etichettaAllungata(curFormatoEtichette, dpe, srcG, ref curPoint, colEt, margini_interni, ref dimensioneRealeEt, stampa_posizione);
        }

       
        /// <summary>
        /// Barcode-with-price layout. It resolves texts and prices like the other layouts and
        /// paints the background, frame and crop marks. It then hands the drawing to
        /// BarCodeCtrl.stampa_bar with the code, description and resolved price, using
        /// fnDescrizione for all three texts.
        /// </summary>
        private void etichettaBarcodePrezzo(FormatoEtichetta curFormatoEtichette,           // formato etichetta selezionato
                                             DatiProdottiEtichette dpe,                      // dati del prodotto da stapare
                                             Graphics srcG,                                  // grafica sul quale stampare il prodotto
                                             ref PointF curPoint,                             // punto in cui partire a stampare
                                             coloreEtichetta colEt,                          // oggetto per definire i colori di sfondo, scritte, ecc...
                                             MarginF marginiInterni,                       // margini interni all'area dell'etichetta
                                             ref SizeF dimensioneRealeEt,                  // sono le dimensioni dell'etichetta (incluse di margini se presenti),
                                             Boolean stampa_posizione                        // se a TRUE stampa la posizione "espositore"
                                            )
        {
            // A non-empty user description replaces the stored one, with every "/" turned into a
            // line break. Unit price and unit follow the same override rule, without the
            // replacement.
            string minsan = dpe.minsan;
            string descrizione = (dpe.descrizioneUser != "" ? dpe.descrizioneUser.Replace("/", "\n") : dpe.descrizione);
            string prezzoUN = (dpe.prezzoUNUser != "" ? dpe.prezzoUNUser : dpe.prezzoUN);
            string unitaMis = (dpe.unitaUser != "" ? dpe.unitaUser : dpe.unita);

            #region ** prezzi **
            string prezzoVend = "";
            float prezzoVendVal = 0f;
            float prezzoNationaleVal = 0f;
            // The sale price is used only if it parses (current culture number format) to a value
            // above zero. "0", "" or unparsable text fall back to the national price.
            if (float.TryParse(dpe.prezzoVendita, out prezzoVendVal) && prezzoVendVal > 0)
            {
                prezzoVend = dpe.prezzoVendita;
            }
            if (prezzoVend == "")
            {
                prezzoVend = dpe.prezzoNazionale;
                // In the fallback "/" becomes a line break, so a national value with a slash
                // prints on two lines.
                prezzoVend = prezzoVend.Replace("/", "\r\n");
            }
            string prezzoValStr = prezzoVend;

            // -- dati per lo sconto (sempre uguali)
            string   prezzoNONScontato = "";
            string   scritta = "";
            string   sconto = "";
           
            RectangleF boundsEtichettaF;
            // Discount applies only when the sale price parsed positive, the national price
            // parses, and sale < national. For example, sale 8 and national 10 give 100 − 80 = 20,
            // printed "20%". 7.4 prints as "7%" with the single-digit format.
            if (prezzoVendVal != 0 && float.TryParse(dpe.prezzoNazionale, out prezzoNationaleVal) && prezzoVendVal < prezzoNationaleVal)
            {
                prezzoNONScontato = dpe.prezzoNazionale;
                float percentuale = 100 - ((prezzoVendVal * 100) / prezzoNationaleVal);
                sconto = (percentuale < 10 ? percentuale.ToString("0") : percentuale.ToString("00")) + "%";
            }
            #endregion

            // Label rectangle at the start point with the real size including margins.
            boundsEtichettaF = new RectangleF(new PointF(curPoint.X, curPoint.Y), dimensioneRealeEt);

            // First label only: builds the shared fonts from this format.
            if (primaVolta) setupPrint(srcG, srcG, curFormatoEtichette);
            // stampo in questo ordine
            float currentYdw = dimensioneRealeEt.Height;

            #region ** misurazioni textbox **
            // -- misura e stampa del prezzo di vendita
            SizeF textboxSzPrezzo;
            // Measured with the standard price font.
            textboxSzPrezzo = srcG.MeasureString(prezzoValStr, fnPrezzo);
            #endregion

            #region ** fonts **

            // Background fill comes first so the frame, marks and barcode are drawn over it.
            srcG.FillRectangle(new SolidBrush(colEt.sfondo), boundsEtichettaF);
            if (colEt.rettangolo)
                // stampa la cornice rettangolare
                srcG.DrawRectangle(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.Width, boundsEtichettaF.Height);
            if (colEt.tratteggio)
                // stampa i bordi e gli angoli di taglio
                boundsEtichettaF = LibEtichette.stampaBordoAngoliEt(srcG, boundsEtichettaF);

            // -- stampa del barcode
            DSBarCode.BarCodeCtrl bar1 = new DSBarCode.BarCodeCtrl();
            bar1.VertAlign = BarCodeCtrl.AlignType.Bottom;
            // Barcode height is the label height truncated to an integer, so 31.8 becomes 31.
            bar1.BarCodeHeight = (int)(dimensioneRealeEt.Height)   ;
            bar1.ShowFooter = false;
            bar1.ShowHeader = false;
            bar1.BarCode = minsan;
            bar1.stampa_bar(ref srcG, curPoint, dimensioneRealeEt, fnDescrizione,
                minsan, dpe.descrizione, colEt.minsan, colEt.descrizione, prezzoValStr,fnDescrizione,fnDescrizione
            );

            #endregion
            
        }

         /// <summary>
         /// Barcode-only layout. Same preparation as etichettaBarcodePrezzo, but it calls
         /// stampa_bar_no_prezzo, which receives the code and description and no price.
         /// </summary>
         private void etichettaBarcode(FormatoEtichetta curFormatoEtichette,
                                                    DatiProdottiEtichette dpe,
                                                    Graphics srcG,
                                                    ref PointF curPoint,
                                                    coloreEtichetta colEt,
                                                    MarginF marginiInterni,
                                                    ref SizeF dimensioneRealeEt,
                                                    Boolean stampa_posizione)
        {
            // User overrides win when non-empty; "/" in the user description becomes a line break.
            string minsan = dpe.minsan;
            string descrizione = (dpe.descrizioneUser != "" ? dpe.descrizioneUser.Replace("/", "\n") : dpe.descrizione);
            string prezzoUN = (dpe.prezzoUNUser != "" ? dpe.prezzoUNUser : dpe.prezzoUN);
            string unitaMis = (dpe.unitaUser != "" ? dpe.unitaUser : dpe.unita);

            #region ** prezzi **
            string prezzoVend = "";
            float prezzoVendVal = 0f;
            float prezzoNationaleVal = 0f;
            // Positive parsed sale price, otherwise the national price with "/" as line breaks.
            if (float.TryParse(dpe.prezzoVendita, out prezzoVendVal) && prezzoVendVal > 0)
            {
                prezzoVend = dpe.prezzoVendita;
            }
            if (prezzoVend == "")
            {
                prezzoVend = dpe.prezzoNazionale;
                prezzoVend = prezzoVend.Replace("/", "\r\n");
            }
            string prezzoValStr = prezzoVend;

            // -- dati per lo sconto (sempre uguali)
            string prezzoNONScontato = "";
            string scritta           = "";
            string sconto            = "";

            RectangleF boundsEtichettaF;
            // Discount test: sale price positive and below a parsable national price.
            if (prezzoVendVal != 0 && float.TryParse(dpe.prezzoNazionale, out prezzoNationaleVal) && prezzoVendVal < prezzoNationaleVal)
            {
                prezzoNONScontato = dpe.prezzoNazionale;
                float percentuale = 100 - ((prezzoVendVal * 100) / prezzoNationaleVal);
                sconto = (percentuale < 10 ? percentuale.ToString("0") : percentuale.ToString("00")) + "%";
            }
            #endregion

            boundsEtichettaF = new RectangleF(new PointF(curPoint.X, curPoint.Y), dimensioneRealeEt);

            // Shared fonts are built on the first label drawn by any layout.
            if (primaVolta) setupPrint(srcG, srcG, curFormatoEtichette);
            // stampo in questo ordine
            float currentYdw = dimensioneRealeEt.Height;

            #region ** misurazioni textbox **
            // -- misura e stampa del prezzo di vendita
            SizeF textboxSzPrezzo;
            textboxSzPrezzo = srcG.MeasureString(prezzoValStr, fnPrezzo);
            #endregion

            #region ** fonts **

            // Background, optional frame and optional crop marks are drawn before the barcode.
            srcG.FillRectangle(new SolidBrush(colEt.sfondo), boundsEtichettaF);
            if (colEt.rettangolo)
                // stampa la cornice rettangolare
                srcG.DrawRectangle(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.Width, boundsEtichettaF.Height);
            if (colEt.tratteggio)
                // stampa i bordi e gli angoli di taglio
                boundsEtichettaF = LibEtichette.stampaBordoAngoliEt(srcG, boundsEtichettaF);

            // -- stampa del barcode
            DSBarCode.BarCodeCtrl bar1 = new DSBarCode.BarCodeCtrl();
            bar1.VertAlign = BarCodeCtrl.AlignType.Bottom;
            // Integer cast truncates the label height.
            bar1.BarCodeHeight = (int)(dimensioneRealeEt.Height);
            bar1.ShowFooter = false;
            bar1.ShowHeader = false;
            bar1.BarCode = minsan;
            bar1.stampa_bar_no_prezzo(ref srcG, curPoint, dimensioneRealeEt, fnDescrizione,
                minsan, dpe.descrizione, colEt.minsan, colEt.descrizione
            );

            #endregion

        }

         /// <summary>
         /// Elongated layout, also used for Cartello, drawn right to left with a horizontal cursor
         /// currentXsx. A phrase fills the whole width. Otherwise the price and euro sign go at the
         /// right edge, then the struck national price to their left if discounted, then the
         /// description in the remaining width from the left edge. The unit price goes last, under
         /// the price, ending at the right edge of the digits.
         /// </summary>
         private void etichettaAllungata(FormatoEtichetta curFormatoEtichette,
                                            DatiProdottiEtichette dpe,
                                            Graphics srcG,
                                            ref PointF curPoint,
                                            coloreEtichetta colEt,
                                            MarginF marginiInterni,
                                            ref SizeF dimensioneRealeEt,
                                            Boolean stampa_posizione)
        {
            // User overrides win when non-empty; "/" in the user description becomes a line break.
            string minsan = dpe.minsan;
            string descrizione = (dpe.descrizioneUser != "" ? dpe.descrizioneUser.Replace("/", "\n") : dpe.descrizione);
            string prezzoUN = (dpe.prezzoUNUser != "" ? dpe.prezzoUNUser : dpe.prezzoUN);
            string unitaMis = (dpe.unitaUser != "" ? dpe.unitaUser : dpe.unita);

            #region ** prezzi **
            string prezzoVend = "";
            float prezzoVendVal = 0f;
            float prezzoNationaleVal = 0f;
            // Same price choice as the other layouts: positive sale price, else the national one.
            if (float.TryParse(dpe.prezzoVendita, out prezzoVendVal) && prezzoVendVal > 0)
            {
                prezzoVend = dpe.prezzoVendita;
            }
            if (prezzoVend == "")
            {
                prezzoVend = dpe.prezzoNazionale;
                prezzoVend = prezzoVend.Replace("/", "\r\n");
            }
            string prezzoValStr = prezzoVend;

            // -- dati per lo sconto (sempre uguali)
            string prezzoNONScontato = "";
            string scritta           = "";
            string sconto            = "";
            
            RectangleF boundsEtichettaF;
            if (prezzoVendVal != 0 && float.TryParse(dpe.prezzoNazionale, out prezzoNationaleVal) && prezzoVendVal < prezzoNationaleVal)
            {
                // In this layout "Sconto" is never printed. It only marks that the struck national
                // price must be drawn.
                scritta = "Sconto";
                prezzoNONScontato = dpe.prezzoNazionale;
                float percentuale = 100 - ((prezzoVendVal * 100) / prezzoNationaleVal);
                sconto = (percentuale < 10 ? percentuale.ToString("0") : percentuale.ToString("00")) + "%";
            }
            #endregion
            boundsEtichettaF = new RectangleF(new PointF(curPoint.X, curPoint.Y), dimensioneRealeEt);

            // Builds the shared fonts on the first label, including the elongated ones used below.
            if (primaVolta) setupPrint(srcG, srcG, curFormatoEtichette);
            // Zero, passed as the vertical position of the struck price, which that helper derives
            // from the label height instead.
            float singoloMargineVert = 0;
            float currentYdw = dimensioneRealeEt.Height;
            float currentXsx = 0;

            #region ** misurazioni textbox **
            // -- misura e stampa del prezzo di vendita
            SizeF textboxSzPrezzo;
            textboxSzPrezzo = srcG.MeasureString(prezzoValStr, fnPrezzo);
            #endregion

            #region ** fonts **

            // Background and optional frame and crop marks come before any text.
            srcG.FillRectangle(new SolidBrush(colEt.sfondo), boundsEtichettaF);
            if (colEt.rettangolo)
                // stampa la cornice rettangolare
                srcG.DrawRectangle(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.Width, boundsEtichettaF.Height);
            if (colEt.tratteggio)
                // stampa i bordi e gli angoli di taglio
                boundsEtichettaF = LibEtichette.stampaBordoAngoliEt(srcG, boundsEtichettaF);

            // Phrase labels print the resolved price string as centred text across the full label
            // width, then stop: no unit price or description.
            if (dpe.isFrase())
            {
                currentXsx = dimensioneRealeEt.Width;
                this.stampaFraseAllungata(prezzoValStr, srcG, curPoint, curFormatoEtichette.szFormato,
                   currentYdw, 0.5f, boundsEtichettaF, colEt, currentXsx);
                return;
            }
            else
            {
                // The price block ends 1 unit inside the right edge.
                currentXsx = dimensioneRealeEt.Width - 1;

                SizeF szEuro1 = new SizeF(0, 0);
                // Returns the price size widened by the euro sign and passes the euro size back
                // through szEuro1 for the unit-price alignment below.
                textboxSzPrezzo = this.stampaPrezzoAllungata(prezzoValStr, srcG, curPoint, curFormatoEtichette.szFormato,
                    textboxSzPrezzo, currentYdw, 0.5f, colEt, currentXsx, ref szEuro1);
                // The cursor moves to the left end of the price block. For example, width 100 and
                // block 30 give 70.
                currentXsx = dimensioneRealeEt.Width - textboxSzPrezzo.Width;


                // -- stampa dei valori dello sconto (se presenti)
                if (scritta != "")
                {
                    // -- stampa delle info sullo sconto e il prezzo non scontato
                    SizeF textboxSzPrezzoNONScontato = this.stampaPrezzoNONScontatoAllungata(prezzoNONScontato,
                        srcG, curPoint, dimensioneRealeEt, singoloMargineVert, marginiInterni, colEt, currentXsx);
                    // Moves the cursor further left by the struck price's width, so the
                    // description gets only the space left of it.
                    currentXsx = currentXsx - textboxSzPrezzoNONScontato.Width;
                }

                // stampo la descrizione
                this.stampaDescrizioneAllungata(descrizione, srcG, curPoint, curFormatoEtichette.szFormato,
                    currentYdw, 0.5f, boundsEtichettaF, colEt, currentXsx);
                // The cursor moves back to the right edge of the price digits, width minus euro
                // width, with or without the old price, so the unit price ends flush with them.
                currentXsx = dimensioneRealeEt.Width - szEuro1.Width;
                // stampa del prezzo unitario
                this.stampaPrezzoUnitarioAllungata(prezzoUN + " €/" + unitaMis.Trim(), srcG, curPoint, dimensioneRealeEt,
                    boundsEtichettaF, marginiInterni, prezzoUN, colEt, currentXsx,textboxSzPrezzo.Height);
            }

            #endregion
        }

        /// <summary>
        /// Draws the elongated unit price right-aligned at currentXsx near the bottom. The font is
        /// rebuilt on every call at 0.7 of fnPrezzoNONScontato, so the size fitted in setupPrint is
        /// replaced: 14.4 gives 10.08. The returned size adds the margins whether or not the text
        /// was drawn.
        /// </summary>
        private SizeF stampaPrezzoUnitarioAllungata(string prezzoUnitario,
                                                Graphics srcG,
                                                PointF curPoint,
                                                SizeF szFormato,
                                                RectangleF bounds,
                                                MarginF margini,
                                                string prezzoValStr,
                                                coloreEtichetta colEt,
                                                float currentXsx,float prezzo_height)
        {

            // The old font is disposed before the field is reassigned, and the next call disposes
            // this one in turn.
            this.fnPrezzoUnitarioAllungata.Dispose();
            this.fnPrezzoUnitarioAllungata = new Font(this.fnPrezzoNONScontato.Name, this.fnPrezzoNONScontato.Size * 0.7f, this.fnPrezzoNONScontato.Style);

           SizeF textboxSizePrezzoUN = srcG.MeasureString(prezzoUnitario, this.fnPrezzoUnitarioAllungata);
            float valTest;
            // Drawn only for a unit price that parses to a non-zero number.
            if (float.TryParse(prezzoValStr, out valTest) && valTest != 0)
            {
                // Top of the text sits one text height above the inner bottom. With height 31,
                // margins 1 and 0, and text height 4, that is 26. It is pushed down to one text
                // height if that would leave less than a line above.
                float currentYup = szFormato.Height - margini.Bottom - margini.Top - textboxSizePrezzoUN.Height;
                if (currentYup - textboxSizePrezzoUN.Height < 0)
                    currentYup = textboxSizePrezzoUN.Height;
                // stampa del prezzo unitario
                srcG.DrawString(prezzoUnitario, this.fnPrezzoUnitarioAllungata, new SolidBrush(colEt.prezzoUnitario),
                    new RectangleF(new PointF(curPoint.X + currentXsx - textboxSizePrezzoUN.Width, curPoint.Y + szFormato.Height-(szFormato.Height-currentYup)), bounds.Size));
            }

            return new SizeF(textboxSizePrezzoUN.Width + margini.Right, textboxSizePrezzoUN.Height + margini.Bottom);
        }
        /// <summary>
        /// Draws the elongated phrase centred in a box that is currentXsx wide and as high as the
        /// format. It starts from a clone of the phrase font and shrinks it 0.05 point at a time
        /// until the wrapped text fits that height.
        /// </summary>
        private SizeF stampaFraseAllungata(string descrizione,
                                            Graphics srcG,
                                            PointF curPoint,
                                            SizeF szFormato,
                                            float currentYdw,
                                            float singoloMargine,
                                            RectangleF bounds,
                                            coloreEtichetta colEt,
                                            float currentXsx)
        {
            StringFormat stringFormat = new StringFormat();
            Font fnDescrCodice = (Font)this.fnDescrAllungata.Clone();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            // The second Trimming assignment replaces the first, so lines are trimmed at word
            // boundaries.
            stringFormat.Trimming = StringTrimming.Word;

            //Attenzione ai seguenti modifichini, prima di togliere controllare il perchè sulla la finestrella che
            //spunta sulle etichette grandi (grandi come dimensioni o come sforamento della pagina)
            float xpoint = curPoint.X;
            float ypoint = curPoint.Y;
            // xpoint is curPoint.X, so the box starts at the label's own corner.
            PointF textPointF = new PointF((float)((double)xpoint < (double)curPoint.X ? (double)curPoint.X : (double)xpoint), (float)ypoint);
            SizeF szDescrizione = new SizeF(currentXsx, szFormato.Height);
            // The wrap width is the integer part of currentXsx, so 99.6 wraps at 99.
            while ((double)srcG.MeasureString(descrizione, fnDescrCodice, (int)szDescrizione.Width, stringFormat).Height
                > (double)szDescrizione.Height)
            {
                // Each pass makes a new font from the previous one; the loop ends only once the
                // wrapped height fits.
                fnDescrCodice = new Font(fnDescrCodice.Name, fnDescrCodice.Size - 0.05f, fnDescrCodice.Style);
            }
            srcG.DrawString(descrizione, fnDescrCodice, new System.Drawing.SolidBrush(colEt.descrizione), new RectangleF(textPointF, szDescrizione), stringFormat);
            return szDescrizione;
        }
        /// <summary>
        /// Draws the elongated description centred in a box from the label's left edge to
        /// currentXsx. It starts at the fitted price size, shrinks 0.01 point at a time until the
        /// wrapped text fits the height, then cuts a further 30% if still above 70% of the price
        /// size.
        /// </summary>
        private SizeF stampaDescrizioneAllungata(string descrizione,
                                                    Graphics srcG,
                                                    PointF curPoint,
                                                    SizeF szFormato,
                                                    float currentYdw,
                                                    float singoloMargine,
                                                    RectangleF bounds,
                                                    coloreEtichetta colEt,
                                                    float currentXsx)
        {
            StringFormat stringFormat = new StringFormat();
            Font fnDescrCodice = (Font)this.fnPrezzoAllungata.Clone();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.Trimming = StringTrimming.Word;

            //Attenzione ai seguenti modifichini, prima di togliere controllare il perchè sulla la finestrella che
            //spunta sulle etichette grandi (grandi come dimensioni o come sforamento della pagina)
            float xpoint = curPoint.X;
            float ypoint = curPoint.Y;
            PointF textPointF = new PointF((float)((double)xpoint < (double)curPoint.X ? (double)curPoint.X : (double)xpoint), (float)ypoint);
            SizeF szDescrizione = new SizeF(currentXsx, szFormato.Height);
            // Wrapping uses the integer part of the box width, matching the phrase helper.
            while ((double)srcG.MeasureString(descrizione, fnDescrCodice, (int)szDescrizione.Width, stringFormat).Height
                > (double)szDescrizione.Height)
            {
                fnDescrCodice = new Font(fnDescrCodice.Name, fnDescrCodice.Size - 0.01f, fnDescrCodice.Style);
            }
            // Caps the description at 70% of the price font. With price 40, a fitted 35 becomes
            // 24.5 and a fitted 25 stays. Since the clone starts at the price size, the result
            // never exceeds 28 here.
            if (fnDescrCodice.Size> fnPrezzoAllungata.Size - 0.3 * fnPrezzoAllungata.Size)
            {
                fnDescrCodice = new Font(fnDescrCodice.Name, fnDescrCodice.Size - 0.3f * fnDescrCodice.Size, fnDescrCodice.Style);
            }
            srcG.DrawString(descrizione, fnDescrCodice, new System.Drawing.SolidBrush(colEt.descrizione), new RectangleF(textPointF, szDescrizione), stringFormat);
            return szDescrizione;
        }
        /// <summary>
        /// Draws the elongated price so that price plus euro ends at currentXsx, centred vertically
        /// on the format height. The euro sign sits lower, near the digits' baseline. It returns
        /// the price size widened by " €" and sets szEuro, which stays zero for text that does not
        /// parse as a number.
        /// </summary>
        private SizeF stampaPrezzoAllungata(string prezzo,
                                             Graphics srcG,
                                             PointF curPoint,
                                             SizeF szFormato,
                                             SizeF szPrezzo,
                                             float currentYdw,
                                             float singoloMargine,
                                             coloreEtichetta colEt,
                                             float currentXsx, ref SizeF szEuro)
        {
            // -- stampa del prezzo
            szPrezzo = srcG.MeasureString(prezzo, fnPrezzoAllungata);
            // Digits-only size, kept before the euro width is added.
            SizeF proprioPrezzoF = new SizeF(szPrezzo);
            szEuro = new SizeF(0, 0);
            float valTest;
            if (float.TryParse(prezzo, out valTest))
            {
                // The width of " €", leading space included, is reserved to the right of the
                // digits.
                szEuro = srcG.MeasureString(" €", fnEuroAllungata);
                szPrezzo.Width += szEuro.Width;
            }
            float newXsx = currentXsx;


            // stampa del prezzo
            srcG.DrawString(prezzo, fnPrezzoAllungata, new SolidBrush(colEt.prezzo),
                new PointF(curPoint.X + newXsx - proprioPrezzoF.Width- szEuro.Width, 
               (szFormato.Height < 20 ? curPoint.Y - 0.5f: curPoint.Y +0) + ((szFormato.Height / 2) - (proprioPrezzoF.Height / 2))));
            if (float.TryParse(prezzo, out valTest))
            {
                // Euro left edge is one and a third euro widths left of currentXsx. Its top is H/2
                // + priceH/2.5 − euroH: with H 30, price height 20 and euro height 12, that is 15
                // + 8 − 12 = 11.
                srcG.DrawString("€", fnEuroAllungata, new SolidBrush(colEt.prezzo),
                    new PointF(curPoint.X + newXsx - (szEuro.Width) - (szEuro.Width/3) ,
                        curPoint.Y + ((szFormato.Height / 2) + (proprioPrezzoF.Height / 2.5f)- szEuro.Height)));
            }
            return szPrezzo;
        }
        /// <summary>
        /// Draws the national price, at 0.8 of the elongated price and euro sizes, so its block
        /// ends at currentXsx. The digits sit above mid-height, and two diagonal strokes cross over
        /// the block. It returns the block width plus the right margin.
        /// </summary>
        private SizeF stampaPrezzoNONScontatoAllungata(string prezzoNONScontato,               // valore del prezzo non scontato
                                                   Graphics srcG,                           // graphics
                                                   PointF curPoint,                         // punto in cui stampare l'etichetta
                                                   SizeF szFormato,                         // dimensioni dell'etichetta
                                                   float currentYup,                      // punto Y in cui partire per stampare dal basso
                                                   MarginF margini,                        // margini interni all'area di stampa
                                                   coloreEtichetta colEt,
                                                   float currentXsx)
        {
            // -- stampa del prezzo
            Font fnPrezzoNONScontatoAlla = new Font(this.fnPrezzoAllungata.Name, this.fnPrezzoAllungata.Size * 0.8f, this.fnPrezzoAllungata.Style);
            Font fnPrezzoNONScontatoEURINI = new Font(this.fnEuroAllungata.Name, this.fnEuroAllungata.Size * 0.8f, this.fnEuroAllungata.Style);
            SizeF textboxSzprezzoNONScontato = srcG.MeasureString(prezzoNONScontato, fnPrezzoNONScontatoAlla);
            SizeF proprioPrezzoF = new SizeF(textboxSzprezzoNONScontato);
            SizeF szEuro=new SizeF(0,0);
            float valTest;
            // currentXsxAUX = W − currentXsx, so W − currentXsxAUX below is currentXsx again. For
            // example, W 100 and cursor 70 give 30, and the right edge lands at 70.
            float currentXsxAUX = szFormato.Width - currentXsx;

            if (float.TryParse(prezzoNONScontato, out valTest))
            {
                // Euro width is measured with the full elongated euro font, not the 0.8 one, and
                // reserved after the digits.
                szEuro = srcG.MeasureString(" €", fnEuroAllungata);
                textboxSzprezzoNONScontato.Width += szEuro.Width;
            }

            // Digits top is 0.8 of their height above the middle of the inner height.
            srcG.DrawString(prezzoNONScontato, fnPrezzoNONScontatoAlla, new SolidBrush(colEt.prezzo),
                new PointF(curPoint.X + szFormato.Width - currentXsxAUX - proprioPrezzoF.Width- szEuro.Width, 
                    curPoint.Y + (((szFormato.Height) - margini.Bottom - margini.Top) /2) - (proprioPrezzoF.Height*0.8f)));
            // Euro top is the middle plus 0.3 of the price height minus the euro height, so it
            // sits near the digits' bottom.
            srcG.DrawString("€", fnPrezzoNONScontatoEURINI, new SolidBrush(colEt.prezzo),
               new PointF(curPoint.X + szFormato.Width - currentXsxAUX  - szEuro.Width - szEuro.Width/3,
                      curPoint.Y + ((szFormato.Height - margini.Bottom - margini.Top)/2)+( proprioPrezzoF.Height * 0.3f)-szEuro.Height));

            // First diagonal runs from the digits' top-left down to mid-height near the euro sign.
            // Pen width is size/50, so a 32-point font strokes 0.64.
            srcG.DrawLine(new Pen(colEt.barraPrezzoNONScontato, fnPrezzoNONScontatoAlla.Size / 50),
                // piccola linea di sottolineatura
                new PointF(curPoint.X + szFormato.Width - currentXsxAUX -  proprioPrezzoF.Width- szEuro.Width, 
                    curPoint.Y + (((szFormato.Height) - margini.Bottom - margini.Top) /2) - (proprioPrezzoF.Height*0.8f)),
                 new PointF(curPoint.X + szFormato.Width - currentXsxAUX  - (szEuro.Width / 1.5f),
                    curPoint.Y + ((szFormato.Height - margini.Bottom - margini.Top) / 2)) );
            // Second diagonal runs from the top near the euro sign down to mid-height at the
            // block's left end, crossing the first.
            srcG.DrawLine(new Pen(colEt.barraPrezzoNONScontato, fnPrezzoNONScontatoAlla.Size / 50),
                // piccola linea di sottolineatura
                new PointF(curPoint.X + szFormato.Width - currentXsxAUX  - margini.Right - (szEuro.Width / 1.5f),
                   curPoint.Y + (((szFormato.Height) - margini.Bottom - margini.Top) / 2) - (proprioPrezzoF.Height * 0.8f)),
                new PointF(curPoint.X + szFormato.Width - currentXsxAUX  - margini.Right - textboxSzprezzoNONScontato.Width,
                   curPoint.Y + (((szFormato.Height) - margini.Bottom - margini.Top) / 2)));
            return new SizeF(textboxSzprezzoNONScontato.Width + margini.Right, textboxSzprezzoNONScontato.Height + margini.Top);
        }
        /// <summary>
        /// Standard layout, filled from the edges inward. The unit price goes bottom-right and the
        /// code bottom-left. "Sconto" goes top-left with the percentage under it, and the struck
        /// national price top-right. The vertical espositore text runs on the right side when
        /// requested. The price and description then share the space left between the top items
        /// (currentYup) and the bottom items (currentYdw).
        /// </summary>
        private void etichettaStd(FormatoEtichetta curFormatoEtichette,
                                            DatiProdottiEtichette dpe,
                                            Graphics srcG,
                                            ref PointF curPoint,
                                            coloreEtichetta colEt,
                                            MarginF marginiInterni,
                                            ref SizeF dimensioneRealeEt,
                                            Boolean stampa_posizione)
        {
            // User overrides win when non-empty; "/" in the user description becomes a line break.
            string minsan = dpe.minsan;
            string descrizione = (dpe.descrizioneUser != "" ? dpe.descrizioneUser.Replace("/", "\n") : dpe.descrizione);
            string prezzoUN = (dpe.prezzoUNUser != "" ? dpe.prezzoUNUser : dpe.prezzoUN);
            string unitaMis = (dpe.unitaUser != "" ? dpe.unitaUser : dpe.unita);

            #region ** prezzi **
            string prezzoVend = "";
            float prezzoVendVal = 0f;
            float prezzoNationaleVal = 0f;
            // Positive sale price, else the national price with "/" as line breaks.
            if (float.TryParse(dpe.prezzoVendita, out prezzoVendVal) && prezzoVendVal > 0)
            {
                prezzoVend = dpe.prezzoVendita;
            }
            if (prezzoVend == "")
            {
                prezzoVend = dpe.prezzoNazionale;
                prezzoVend = prezzoVend.Replace("/", "\r\n");
            }
            string prezzoValStr = prezzoVend;

            // -- dati per lo sconto (sempre uguali)
            string prezzoValStr2 = "";
            string scritta = "";
            string sconto = "";

            RectangleF boundsEtichettaF;
            // Discount test: positive sale price below a parsable national price.
            if (prezzoVendVal != 0 && float.TryParse(dpe.prezzoNazionale, out prezzoNationaleVal) && prezzoVendVal < prezzoNationaleVal)
            {
                scritta = "Sconto";
                // The euro sign is appended here, so the struck price is drawn as one string
                // without a separate euro.
                prezzoValStr2 = dpe.prezzoNazionale + " €";
                // Sale 8 against national 10 gives 20, printed "20%".
                float percentuale = 100 - ((prezzoVendVal * 100) / prezzoNationaleVal);
                sconto = (percentuale < 10 ? percentuale.ToString("0") : percentuale.ToString("00")) + "%";
            }
            #endregion
            boundsEtichettaF = new RectangleF(new PointF(curPoint.X, curPoint.Y), dimensioneRealeEt);

            // Builds the shared fonts on the first label.
            if (primaVolta) setupPrint(srcG,srcG, curFormatoEtichette);

            // stampo in questo ordine
            float currentYdw = dimensioneRealeEt.Height;

            #region ** misurazioni textbox **
            // -- misura e stampa del prezzo di vendita
            SizeF textboxSzPrezzo;
            // Price size measured here sets the spacing; stampaPrezzo measures again when drawing.
            textboxSzPrezzo = srcG.MeasureString(prezzoValStr, fnPrezzo);

            #endregion

            #region ** fonts **

            // Background and optional frame and crop marks come before any text.
            srcG.FillRectangle(new SolidBrush(colEt.sfondo), boundsEtichettaF);
            if (colEt.rettangolo)
                // stampa la cornice rettangolare
                srcG.DrawRectangle(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.Width, boundsEtichettaF.Height);
            if (colEt.tratteggio)
                // stampa i bordi e gli angoli di taglio
                boundsEtichettaF = LibEtichette.stampaBordoAngoliEt(srcG, boundsEtichettaF);

            // -- stampa del prezzo unitario
            // --   (fondo dx)
            SizeF textboxSizePrezzoUN = this.stampaPrezzoUnitario(prezzoUN + " €/" + unitaMis.Trim(),
                srcG, curPoint, dimensioneRealeEt, boundsEtichettaF, marginiInterni, prezzoUN, colEt);
            // The bottom limit rises by the unit-price height plus margin, even when the unit
            // price is not drawn.
            currentYdw -= textboxSizePrezzoUN.Height;
            
            // -- stampa del minsan
            // --   (fondo sx)
            SizeF textboxSizeMinsan = this.stampaMinsan(minsan,
                srcG, curPoint, dimensioneRealeEt, marginiInterni, colEt);

            // -- stampa dei valori dello sconto (se presenti)
            SizeF textboxSizeScritta;
            SizeF textboxSizeSconto;
            SizeF textboxSizePrezzoNONScontato;
            float currentYup = 0f;
            // Discount branch: "Sconto", the percentage and the struck price. Otherwise the same
            // helper is called with "a" so only the espositore column is drawn.
            if (scritta != "")
            {
                // -- stampa della dicitura 'sconto'
                textboxSizeScritta = this.stampaScritta(scritta,
                    srcG, curPoint, marginiInterni, colEt);
                // The top limit drops below "Sconto"; the percentage is drawn starting there.
                currentYup += textboxSizeScritta.Height;

                // -- se c'è anche una percentuale di sconto allora...
                if (sconto != "")
                {
                    // -- stampa delle caratteristiche dello sconto (se supportati dalla differenza di prezzo)
                    textboxSizeSconto = this.stampaValoreSconto(sconto,
                        srcG, curPoint, textboxSizeScritta, currentYup, marginiInterni, colEt);

                    // -- stampa delle info sul prezzo non scontato

                    textboxSizePrezzoNONScontato = this.stampaPrezzoNONScontato(prezzoValStr2,
                        srcG, curPoint, dimensioneRealeEt, currentYup, marginiInterni, colEt, stampa_posizione, dpe.espositore);

                    // --- sposto il cursore se necessario
                    if ((textboxSizeScritta.Width + textboxSizePrezzoNONScontato.Width + textboxSzPrezzo.Width) > dimensioneRealeEt.Width)
                    {
                        currentYup += textboxSizeSconto.Height;
                    }
                }
            }
            else
            {
                 // "a" tells the helper to skip the price and strike and draw only the optional
                 // espositore text.
                 this.stampaPrezzoNONScontato("a",
                        srcG, curPoint, dimensioneRealeEt, currentYup, marginiInterni, colEt, stampa_posizione, dpe.espositore);
            }
            // guardo dov'è giunto il cursore per vedere dove stampare la descrizione e il prezzo        
            float spazioDisponibile = currentYdw - currentYup;
            // Description measured wrapped at the format width, truncated to an integer.
            SizeF textboxSzDescrizione = srcG.MeasureString(descrizione, this.fnDescrizione, System.Convert.ToInt32(curFormatoEtichette.szFormato.Width));
            // Leftover space is split into three equal gaps. With space 28, description 8 and
            // price 14 each gap is 2. It goes negative when the content is taller than the space.
            float margineInterno = (spazioDisponibile - textboxSzDescrizione.Height - textboxSzPrezzo.Height) / 3;
            // Phrase labels print the resolved price text centred over the whole format with
            // fnFrase, instead of price and description.
            if (dpe.isFrase())
            {
                this.stampaFrase(prezzoVend, srcG, curPoint, curFormatoEtichette.szFormato, textboxSzPrezzo, currentYdw,
                    margineInterno, colEt, this.fnFrase);
            }
            else
            { 
                // stampo il prezzo e la descrizione
                if (!curFormatoEtichette.PrezzoInAlto && scritta == "")
                {// -- stampa del prezzo di vendita
                    this.stampaPrezzo(prezzoVend, srcG, curPoint, curFormatoEtichette.szFormato, textboxSzPrezzo, currentYdw,
                        margineInterno, colEt);
                    // Moves the bottom limit above the price and one gap. For example, 24 − 14 − 2
                    // = 8, and the description ends there.
                    currentYdw = currentYdw - textboxSzPrezzo.Height - margineInterno;
                    // stampo la descrizione
                    this.stampaDescrizione(descrizione, srcG, curPoint, curFormatoEtichette.szFormato,
                        ref textboxSzDescrizione, currentYdw, margineInterno, boundsEtichettaF, colEt);
                }
                else
                {
                    // stampo la descrizione
                    this.stampaDescrizione(descrizione, srcG, curPoint, curFormatoEtichette.szFormato,
                        ref textboxSzDescrizione, currentYdw, margineInterno, boundsEtichettaF, colEt);
                    // Moves the bottom limit above the description and one gap, so the price is
                    // drawn above it.
                    currentYdw = currentYdw - textboxSzDescrizione.Height - margineInterno;
                    // -- stampa del prezzo di vendita
                    this.stampaPrezzo(prezzoVend, srcG, curPoint, curFormatoEtichette.szFormato, textboxSzPrezzo, currentYdw,
                        margineInterno, colEt);
                }
            }

            #endregion
        }

        #region ** metodi di stampa **
        /// <summary>
        /// Draws crop marks as a small cross at each of the four corners. Two 5-unit strokes run
        /// along the edges inward and two run outward past the corner, in the surface's units
        /// (millimetres after impostaMillimetri). It returns the rectangle unchanged.
        /// </summary>
        private static RectangleF stampaBordoAngoliEt(Graphics srcG, RectangleF boundsEtichettaF)
        {
            #region ** stampa del bordo tratteggiato **
            // angolo alto sx
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.X + 5, boundsEtichettaF.Y);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.X, boundsEtichettaF.Y + 5);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.X, boundsEtichettaF.Y - 5);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y, boundsEtichettaF.X - 5, boundsEtichettaF.Y);
            // angolo basso dx
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y + boundsEtichettaF.Height,
                boundsEtichettaF.X + boundsEtichettaF.Width - 5, boundsEtichettaF.Y + boundsEtichettaF.Height);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y + boundsEtichettaF.Height,
                boundsEtichettaF.X + boundsEtichettaF.Width + 5, boundsEtichettaF.Y + boundsEtichettaF.Height);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y + boundsEtichettaF.Height,
                boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y + boundsEtichettaF.Height - 5);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y + boundsEtichettaF.Height,
                boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y + boundsEtichettaF.Height + 5);
            // angolo alto dx
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y, boundsEtichettaF.X + boundsEtichettaF.Width - 5, boundsEtichettaF.Y);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y, boundsEtichettaF.X + boundsEtichettaF.Width + 5, boundsEtichettaF.Y);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y, boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y - 5);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y, boundsEtichettaF.X + boundsEtichettaF.Width, boundsEtichettaF.Y + 5);
            // angolo basso sx
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y + boundsEtichettaF.Height, boundsEtichettaF.X - 5, boundsEtichettaF.Y + boundsEtichettaF.Height);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y + boundsEtichettaF.Height, boundsEtichettaF.X + 5, boundsEtichettaF.Y + boundsEtichettaF.Height);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y + boundsEtichettaF.Height, boundsEtichettaF.X, boundsEtichettaF.Y - 5 + boundsEtichettaF.Height);
            srcG.DrawLine(new Pen(new SolidBrush(Color.Black), 0.1f), boundsEtichettaF.X, boundsEtichettaF.Y + boundsEtichettaF.Height, boundsEtichettaF.X, boundsEtichettaF.Y + 5 + boundsEtichettaF.Height);
            #endregion
            return boundsEtichettaF;
        }
        /// <summary>
        /// Draws the standard price centred horizontally with its bottom at currentYdw minus the
        /// gap, and a smaller euro sign centred on the same vertical middle. It returns the size
        /// widened by " €" when the price parses as a number.
        /// </summary>
        private SizeF stampaPrezzo(string          prezzo, 
                                    Graphics        srcG, 
                                    PointF          curPoint,
                                    SizeF           szFormato,
                                    SizeF           szPrezzo,
                                    float           currentYdw,
                                    float           singoloMargine,
                                    coloreEtichetta colEt)
        {
            // -- stampa del prezzo
            szPrezzo = srcG.MeasureString(prezzo, fnPrezzo);
            SizeF proprioPrezzoF = new SizeF(szPrezzo);
            SizeF szEuro = new SizeF(0, 0);
            float valTest;
            // Only numeric prices get a euro sign; other text is centred alone.
            if (float.TryParse(prezzo, out valTest))
            {
                szEuro = srcG.MeasureString(" €", fnEuro);
                szPrezzo.Width += szEuro.Width;
            }
            // stampa 
            srcG.DrawString(prezzo, fnPrezzo, new System.Drawing.SolidBrush(colEt.prezzo),

                new PointF(curPoint.X + ((szFormato.Width / 2) - (szPrezzo.Width / 2)),
                            curPoint.Y + currentYdw - szPrezzo.Height - singoloMargine));
            if (float.TryParse(prezzo, out valTest))
            {
                // The euro string, leading space included, starts at 25 + 10 − 6 = 29 in that
                // example. Its vertical centre matches the price's, half the price height above
                // its bottom.
                srcG.DrawString(" €", fnEuro, new System.Drawing.SolidBrush(colEt.prezzo),
                    new PointF(curPoint.X + ((szFormato.Width / 2) + (proprioPrezzoF.Width / 2) - szEuro.Width),
                                curPoint.Y + currentYdw - ((szPrezzo.Height / 2) + (szEuro.Height / 2)) - singoloMargine));
            }
            return szPrezzo;
        }
        /// <summary>
        /// Draws phrase text centred across the format width and vertically centred on the format
        /// height. If the wrapped text is taller than the format, the font is scaled once by the
        /// height ratio and measured again for centring.
        /// </summary>
        private void stampaFrase(string prezzo,
                                   Graphics srcG,
                                   PointF curPoint,
                                   SizeF szFormato,
                                   SizeF szPrezzo,
                                   float currentYdw,
                                   float singoloMargine,
                                   coloreEtichetta colEt,
                                   Font fnFrase)
        {
            float posy = 0;
            Font newFnFrase = fnFrase;
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            szPrezzo = srcG.MeasureString(prezzo, fnFrase, System.Convert.ToInt32(szFormato.Width));
            // For example, measured height 45 on a 30-high format gives ratio 1.5, and a 20-point
            // font becomes 13.33.
            double ratio = szPrezzo.Height / szFormato.Height;
            if (ratio > 1)
            {
                newFnFrase = new Font(fnFrase.Name, fnFrase.Size / (float)ratio, fnFrase.Style);
                szPrezzo = srcG.MeasureString(prezzo, newFnFrase, System.Convert.ToInt32(szFormato.Width));
            }
            float posx = szFormato.Width / 2;
            // Vertical offset that centres the measured block, e.g. (30 − 24) / 2 = 3.
            posy = (szFormato.Height - szPrezzo.Height)/ 2;
            srcG.DrawString(prezzo, newFnFrase, new System.Drawing.SolidBrush(colEt.prezzo),
                    new RectangleF(new PointF(curPoint.X, curPoint.Y + posy), new SizeF(szFormato.Width, szFormato.Height)), stringFormat);
        }
        /// <summary>
        /// Draws the description in a band ending at currentYdw whose height is the measured
        /// description plus the gap, centred both ways and trimmed with an ellipsis. For example,
        /// currentYdw 20, height 8 and gap 2 give a band from 10 to 20.
        /// </summary>
        private void stampaDescrizione(string        descrizione,
                                        Graphics     srcG,
                                        PointF       curPoint,
                                        SizeF        szFormato,
                                        ref SizeF    szDescrizione,
                                        float        currentYdw,
                                        float        singoloMargine,
                                        RectangleF   bounds,
                                        coloreEtichetta colEt)
        {
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;

            //Attenzione ai seguenti modifichini, prima di togliere controllare il perchè sulla la finestrella che
            //spunta sulle etichette grandi (grandi come dimensioni o come sforamento della pagina)
            float xpoint = curPoint.X;
            // Band top, relative to curPoint, one description height and one gap above currentYdw.
            float ypoint = curPoint.Y + currentYdw - szDescrizione.Height - singoloMargine;
            PointF textPointF = new PointF((float)((double)xpoint < (double)curPoint.X ? (double)curPoint.X : (double)xpoint), (float)ypoint);
            // Band height is currentYdw minus the top, i.e. description height plus gap.
            SizeF szDescrizione1 = new SizeF(szFormato.Width, (curPoint.Y + currentYdw - ypoint));
            srcG.DrawString(descrizione, fnDescrizione, new SolidBrush(colEt.descrizione), new RectangleF(textPointF, szDescrizione1), stringFormat);
        }
        /// <summary>
        /// Draws the struck national price right-aligned at the right margin, with its top at
        /// margin.Top + currentYup/2, and a diagonal stroke across it. When stampa_posizione is set
        /// it also draws the espositore text vertically along the right side at half the font size.
        /// It returns the measured size plus margins even for the "a" sentinel.
        /// </summary>
        private SizeF stampaPrezzoNONScontato(string          prezzoNONScontato,               // valore del prezzo non scontato
                                                   Graphics   srcG,                           // graphics
                                                   PointF     curPoint,                         // punto in cui stampare l'etichetta
                                                   SizeF      szFormato,                         // dimensioni dell'etichetta
                                                   float      currentYup,                      // punto Y in cui partire per stampare dal basso
                                                   MarginF    margini,                        // margini interni all'area di stampa
                                                   coloreEtichetta colEt,
                                                   Boolean    stampa_posizione,
                                                   string     espositore)
        {
            // -- stampa del prezzo
            SizeF textboxSzprezzoNONScontato = srcG.MeasureString(prezzoNONScontato, fnPrezzoNONScontato);
            // "a" marks a label without discount, so only the espositore part may be drawn.
            if (prezzoNONScontato != "a")
            {
                srcG.DrawString(prezzoNONScontato, fnPrezzoNONScontato, new System.Drawing.SolidBrush(colEt.prezzoNONScontato),
                new PointF(curPoint.X + szFormato.Width - margini.Right - textboxSzprezzoNONScontato.Width,
                    curPoint.Y + margini.Top + (currentYup / 2)));
                // Stroke from the text's bottom-left to its top-right, 0.5 inside; pen width
                // size/20, so 14.4 gives 0.72.
                srcG.DrawLine(new Pen(colEt.barraPrezzoNONScontato, fnPrezzoNONScontato.Size / 20),
                    // piccola linea di sottolineatura
                    new PointF(curPoint.X + szFormato.Width - margini.Right - textboxSzprezzoNONScontato.Width,
                        curPoint.Y + margini.Top + (currentYup / 2) + textboxSzprezzoNONScontato.Height - 0.5f),
                    new PointF(curPoint.X + szFormato.Width - margini.Right - textboxSzprezzoNONScontato.Width
                        + textboxSzprezzoNONScontato.Width - 0.5f,
                        curPoint.Y + margini.Top + (currentYup / 2)));
            }
            if (stampa_posizione)
            {
                // Vertical text: the measured width becomes the drawn height. The column is placed
                // one measured height left of the right margin and centred on half the label
                // height.
                StringFormat stringFor = new StringFormat(StringFormatFlags.DirectionVertical);
                SizeF textboxSzprezzoNONScontato2 = srcG.MeasureString(espositore, new Font(fnPrezzoNONScontato.FontFamily, fnPrezzoNONScontato.Size / 2f, fnPrezzoNONScontato.Style));
                srcG.DrawString(espositore, new Font(fnPrezzoNONScontato.FontFamily, fnPrezzoNONScontato.Size/2f, fnPrezzoNONScontato.Style), new System.Drawing.SolidBrush(colEt.prezzoNONScontato),
                new PointF(curPoint.X + szFormato.Width - margini.Right - textboxSzprezzoNONScontato2.Height,
                    curPoint.Y + szFormato.Height / 2 - textboxSzprezzoNONScontato2.Width / 2), stringFor);
            }
            return new SizeF(textboxSzprezzoNONScontato.Width + margini.Right, textboxSzprezzoNONScontato.Height + margini.Top);
        }
        /// <summary>
        /// Draws the percentage centred under "Sconto", using the word's returned width, margin
        /// included, as the span to centre in. Its top is currentYup below the top margin.
        /// </summary>
        private SizeF stampaValoreSconto(string           sconto,                // valore sconto in base 100
                                            Graphics      srcG,                 // graphics
                                            PointF        curPoint,            // punto in cui stampare l'etichetta
                                            SizeF         szScritta,          // area occupata dalla textbox della scritta
                                            float         currentYup,        // punto Y in cui partire per stampare dal basso
                                            MarginF       margini,          // margini interni all'area di stampa
                                            coloreEtichetta colEt)
        {
            // -- stampa del valore dello sconto
            SizeF textboxSzsconto = srcG.MeasureString(sconto, fnSconto);
            srcG.DrawString(sconto, fnSconto, new System.Drawing.SolidBrush(colEt.sconto),
                new PointF(curPoint.X + margini.Left + (szScritta.Width / 2) - (textboxSzsconto.Width / 2), curPoint.Y + margini.Top + currentYup));
            return new SizeF(textboxSzsconto.Width + margini.Left, textboxSzsconto.Height + margini.Top);
        }
        /// <summary>
        /// Draws "Sconto" in the discount font at the top-left, 1 unit inside the margins; its
        /// returned height sets the top limit in etichettaStd.
        /// </summary>
        private SizeF stampaScritta(string          scritta, 
                                      Graphics      srcG,
                                      PointF        curPoint,
                                      MarginF       margini,
                                      coloreEtichetta colEt)
        {
            // -- stampa della scritta
            SizeF textboxSzscritta = srcG.MeasureString(scritta, fnSconto);
            srcG.DrawString(scritta, fnSconto, new System.Drawing.SolidBrush(colEt.scritta),
                new PointF(curPoint.X + margini.Left + 1, curPoint.Y + margini.Top + 1));
            return new SizeF(textboxSzscritta.Width + margini.Left, textboxSzscritta.Height + margini.Top);
        }
        /// <summary>
        /// Draws the code at the bottom-left, 1 unit inside the margins. It returns its size plus
        /// the left and bottom margins.
        /// </summary>
        private SizeF stampaMinsan(string             minsan,
                                    Graphics          srcG,
                                    PointF            curPoint,
                                    SizeF             szFormato,
                                    MarginF           margini,
                                    coloreEtichetta   colEt)
        {
            // -- stampa del minsan
            SizeF textboxSizeMinsan = srcG.MeasureString(minsan, fnMinsan);
            srcG.DrawString(minsan, fnMinsan, new System.Drawing.SolidBrush(colEt.minsan),
                new PointF(curPoint.X + margini.Left + 1, curPoint.Y + szFormato.Height - textboxSizeMinsan.Height - margini.Bottom - 1));
            return new SizeF(textboxSizeMinsan.Width + margini.Left, textboxSizeMinsan.Height + margini.Bottom);
        }
        /// <summary>
        /// Draws the standard unit price at the bottom-right, 1 unit inside the margins, only when
        /// prezzoValStr (the raw unit price) parses to a non-zero number. It always returns the
        /// measured size plus margins, which etichettaStd subtracts from the bottom limit.
        /// </summary>
        private SizeF stampaPrezzoUnitario(string             prezzoUnitario,
                                              Graphics        srcG,
                                              PointF          curPoint,
                                              SizeF           szFormato,
                                              RectangleF      bounds,
                                              MarginF         margini,
                                              string          prezzoValStr,
                                              coloreEtichetta colEt)
        {
            // -- stampa del prezzo unitario
            SizeF textboxSizePrezzoUN = srcG.MeasureString(prezzoUnitario, fnPrezzoUnitario);
            float valTest;
            if (float.TryParse(prezzoValStr, out valTest) && valTest != 0)
            {
                // The layout rectangle takes the label bounds' size from the computed corner, so
                // the single line never wraps or clips.
                srcG.DrawString(prezzoUnitario, fnPrezzoUnitario, new System.Drawing.SolidBrush(colEt.prezzoUnitario),
                    new RectangleF(new PointF(curPoint.X + szFormato.Width - textboxSizePrezzoUN.Width - margini.Right - 1, curPoint.Y + szFormato.Height - textboxSizePrezzoUN.Height - margini.Bottom - 1), bounds.Size));
            }
            return new SizeF(textboxSizePrezzoUN.Width + margini.Right, textboxSizePrezzoUN.Height + margini.Bottom);
        }

        #endregion
    }
}
