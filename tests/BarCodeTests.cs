using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GarvoRo;
using Xunit;

namespace Tests
{
    public class BarCodeTests
    {
        // 300 dpi: punti per millimetro
        private const float pxMm = 300f / 25.4f;

        /// <summary>
        /// Disegna l'etichetta in millimetri come il programma, poi legge le barre dai pixel di una
        /// riga vicino al fondo e le decodifica; fuori dall'etichetta non deve esserci inchiostro.
        /// </summary>
        [Theory]
        [InlineData(tiplogieEtichette.Barcode)]
        [InlineData(tiplogieEtichette.BarcodePrezzo)]
        public void Etichetta_BarreDecodificateNelMinsan(tiplogieEtichette tipo)
        {
            FormatoEtichetta formato = new FormatoEtichetta("prova");
            formato.tipo_etichetta = tipo;
            DatiProdottiEtichette dati = new DatiProdottiEtichette();
            PointF punto = new PointF(3, 4);
            Bitmap bmp = new Bitmap((int)(70 * pxMm), (int)(40 * pxMm));
            bmp.SetResolution(300, 300);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                LibEtichette.impostaMillimetri(g, GraphicsUnit.Pixel, g.DpiX);
                new LibEtichette().stampaEtichetta(formato, dati, g, punto, formato.szFormato, new coloreEtichetta(true), false);
            }

            int riga = (int)((punto.Y + formato.szFormato.Height - 1) * pxMm);
            Assert.Equal("123456789", Decodifica(bmp, riga));

            Rectangle etichetta = Rectangle.Round(new RectangleF(punto.X * pxMm, punto.Y * pxMm,
                formato.szFormato.Width * pxMm, formato.szFormato.Height * pxMm));
            etichetta.Inflate(1, 1);
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (Scuro(bmp, x, y))
                        Assert.True(etichetta.Contains(x, y), "inchiostro fuori dall'etichetta in " + x + "," + y);
        }

        private static bool Scuro(Bitmap bmp, int x, int y)
        {
            return bmp.GetPixel(x, y).GetBrightness() < 0.5f;
        }

        /// <summary>
        /// Lettore Code 39 della riga: misura barre e spazi, largo ciò che supera la media fra
        /// il più stretto e il più largo, e legge 9 elementi per carattere saltando lo spazio
        /// fra i caratteri; toglie gli asterischi di start e stop.
        /// </summary>
        private static string Decodifica(Bitmap bmp, int y)
        {
            List<int> larghezze = new List<int>();
            bool prec = false;
            for (int x = 0; x < bmp.Width; x++)
            {
                bool scuro = Scuro(bmp, x, y);
                if (larghezze.Count == 0 && !scuro)
                    continue;
                if (larghezze.Count == 0 || scuro != prec)
                    larghezze.Add(0);
                larghezze[larghezze.Count - 1]++;
                prec = scuro;
            }
            // l'ultimo elemento e' lo spazio bianco dopo lo stop
            larghezze.RemoveAt(larghezze.Count - 1);
            float soglia = (larghezze.Min() + larghezze.Max()) / 2f;

            string tabella = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. *$/+%";
            string[] larghi =
            {
                "000110100", "100100001", "001100001", "101100000", "000110001", "100110000", "001110000", "000100101", "100100100", "001100100",
                "100001001", "001001001", "101001000", "000011001", "100011000", "001011000", "000001101", "100001100", "001001100", "000011100",
                "100000011", "001000011", "101000010", "000010011", "100010010", "001010010", "000000111", "100000110", "001000110", "000010110",
                "110000001", "011000001", "111000000", "010010001", "110010000", "011010000", "010000101", "110000100", "011000100", "010010100",
                "010101000", "010100010", "010001010", "000101010"
            };
            Assert.Equal(0, (larghezze.Count + 1) % 10);
            string testo = "";
            for (int i = 0; i < larghezze.Count; i += 10)
            {
                string sequenza = "";
                for (int j = 0; j < 9; j++)
                    sequenza += larghezze[i + j] > soglia ? "1" : "0";
                int n = System.Array.IndexOf(larghi, sequenza);
                Assert.True(n >= 0, "sequenza sconosciuta " + sequenza);
                testo += tabella[n];
            }
            Assert.StartsWith("*", testo);
            Assert.EndsWith("*", testo);
            return testo.Trim('*');
        }
    }
}
