/*
 * These tests cover the library parts that need no server: RLE compression, GesData date
 * formatting and parsing, the util conversions and the fixed-width archive record. AndataRitorno
 * runs data through RLE.Compress and then RLE.Uncompress, so each RLE test checks both the round
 * trip and the exact encoded bytes. ConCultura switches the current culture around one assertion
 * block and restores it, because several results depend on culture-sensitive formatting or
 * parsing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Xunit;
using ZENTEFEN;

namespace Tests
{
    /// <summary>
    /// Prove delle parti della libreria che non usano il server: RLE, GesData, util e record.
    /// </summary>
    public class LibreriaTests
    {
        /// <summary>
        /// Comprime e decomprime con i buffer di 80192 byte usati da zentefen.cs
        /// </summary>
        private static byte[] AndataRitorno(byte[] dati, out byte[] compresso)
        {
            // Both buffers have a fixed size, so the input must fit within them once compressed.
            byte[] buffer = new byte[80192];
            int n = RLE.Compress(ref dati, ref buffer, (uint)dati.Length);
            // Compress returns how many bytes it wrote. Take(n) drops the unused tail, so the
            // decompressor gets exactly n bytes and the test can compare the full encoding.
            compresso = buffer.Take(n).ToArray();
            byte[] ricevuto = new byte[80192];
            int m = RLE.Uncompress(ref compresso, ref ricevuto, (uint)n);
            return ricevuto.Take(m).ToArray();
        }

        /// <summary>
        /// Esegue la prova con la cultura indicata e poi rimette quella di prima
        /// </summary>
        private static void ConCultura(string nome, Action prova)
        {
            // The previous culture is restored in finally, so a failing assertion does not leave
            // the changed culture on the thread for later tests.
            CultureInfo prima = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo(nome);
                prova();
            }
            finally
            {
                CultureInfo.CurrentCulture = prima;
            }
        }

        [Fact]
        public void Rle_SequenzaOltre127Byte_TornaUguale()
        {
            // A run of 300 identical bytes sits between literals, which forces a count above 127.
            byte[] dati = Encoding.ASCII.GetBytes("AB" + new string('x', 300) + "CD");

            byte[] ritorno = AndataRitorno(dati, out byte[] compresso);

            Assert.Equal(dati, ritorno);
            // 300 copie: marcatore, conteggio 299 in due byte (0x81, 0x2B), simbolo
            byte marcatore = compresso[0];
            // 299 is 0x12B, so the pair is 0x01 with its top bit set (0x81) followed by 0x2B. The
            // literals A, B, C and D are copied unchanged.
            Assert.Equal(new byte[] { marcatore, (byte)'A', (byte)'B', marcatore, 0x81, 0x2B, (byte)'x', (byte)'C', (byte)'D' }, compresso);
        }

        [Fact]
        public void Rle_DatiConIlByteMarcatore_TornanoUguali()
        {
            // tutti i 256 valori: il marcatore compare nei dati e va protetto
            byte[] dati = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();

            byte[] ritorno = AndataRitorno(dati, out byte[] compresso);

            Assert.Equal(dati, ritorno);
            // Here the marker is 0, the smallest value, which also appears as the first data byte.
            Assert.Equal(0, compresso[0]);
            // The expected prefix fixes how a data byte equal to the marker is written, before the
            // literal 1.
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, compresso.Take(4).ToArray());
        }

        [Fact]
        public void GesData_OgniPeriodoSullaStessaData()
        {
            DateTime dt = new DateTime(2024, 3, 15);
            GesData.periodi g = GesData.periodi.Giornaliero, i = GesData.periodi.Intervallo,
                m = GesData.periodi.Mensile, a = GesData.periodi.Annuale,
                im = GesData.periodi.IntervalloMesi, n = GesData.periodi.Nessuno;

            // For 2024-03-15 the 01 variant fills a missing day or month with 01 (Mensile gives
            // 20240301), and the 00 variant fills it with 00 (20240300). IntervalloMesi gives only
            // yyyyMM, and Nessuno gives an empty string.
            Assert.Equal(new[] { "20240315", "20240315", "20240301", "20240101", "202403", "" },
                new[] { g, i, m, a, im, n }.Select(p => GesData.GeneraData01(dt, p)));
            Assert.Equal(new[] { "20240315", "20240315", "20240300", "20240000", "202403", "" },
                new[] { g, i, m, a, im, n }.Select(p => GesData.GeneraData00(dt, p)));
            Assert.Equal(new[] { "2024/03/15", "2024/03/15", "2024/03", "2024", "2024/03", "" },
                new[] { g, i, m, a, im, n }.Select(p => GesData.GeneraData(dt, p, "/")));
            Assert.Equal(new[] { "15/03/2024", "15/03/2024", "Mese 03/2024", "Anno 2024", "", "" },
                new[] { g, i, m, a, im, n }.Select(p => GesData.GeneraDataInv(dt, p, "/")));
            // Day and month names follow the current culture, so it-IT is set to get Venerdì and
            // Marzo.
            ConCultura("it-IT", () =>
                Assert.Equal(new[] { "Venerdì 15 Marzo 2024", "Venerdì 15 Marzo 2024", "Marzo 2024", "Anno 2024", "", "" },
                    new[] { g, i, m, a, im, n }.Select(p => GesData.GeneraTxtDataInv(dt, p))));
        }

        [Fact]
        public void GesData_Stringa12Caratteri_IntervalloDiMesi()
        {
            // A 12-character string is read as two yyyyMM halves, each set to day 1. Periodo is
            // assigned by the initializer after the constructor has run.
            GesData d = new GesData("202401202403") { Periodo = GesData.periodi.IntervalloMesi };

            Assert.Equal(new DateTime(2024, 1, 1), d.DtInizio);
            Assert.Equal(new DateTime(2024, 3, 1), d.DtFine);
            Assert.Equal("202401", d.GetDataInizio01());
            Assert.Equal("202403", d.GetDataFine01());
        }

        [Fact]
        public void GesData_Stringa16Caratteri_IntervalloDiDate()
        {
            // A 16-character string is read as two yyyyMMdd halves, a start date and an end date.
            GesData d = new GesData("2024031520240331") { Periodo = GesData.periodi.Intervallo };

            Assert.Equal(new DateTime(2024, 3, 15), d.DtInizio);
            Assert.Equal(new DateTime(2024, 3, 31), d.DtFine);
            Assert.Equal("dal 15/03/2024 al 31/03/2024", d.GetData("/"));
            // The interval is DtFine minus DtInizio: 31 minus 15 gives 16 days, with the end day
            // not counted.
            Assert.Equal(16, d.GetIntervallo().Days);
        }

        [Fact]
        public void GesData_DataImpossibile_Eccezione()
        {
            // Month 13 makes the date constructor throw, and the exception reaches the caller
            // unchanged.
            Assert.Throws<ArgumentOutOfRangeException>(() => new GesData("20241315"));
        }

        [Fact]
        public void Util_BytearrayToDouble_PuntoEVirgola()
        {
            // The surrounding spaces mimic a fixed-width field. Both separators must parse to 12.5
            // whatever the culture.
            byte[] punto = Encoding.ASCII.GetBytes("  12.50 ");
            byte[] virgola = Encoding.ASCII.GetBytes("  12,50 ");

            ConCultura("it-IT", () =>
            {
                Assert.Equal(12.5, util.bytearray_to_double(punto));
                Assert.Equal(12.5, util.bytearray_to_double(virgola));
            });
            ConCultura("en-US", () =>
            {
                Assert.Equal(12.5, util.bytearray_to_double(punto));
                Assert.Equal(12.5, util.bytearray_to_double(virgola));
            });
        }

        [Fact]
        public void Util_Minsan10_Base32ECarattereFuoriTabella()
        {
            // The six characters are read in base 32 and written as nine decimal digits: B in the
            // last place gives 10, and 1 in the second-last place gives 32.
            Assert.Equal("000000010", util.Minsan10("00000B"));
            Assert.Equal("000000032", util.Minsan10("000010"));
            Assert.Equal("012345678", util.Minsan10("0CSSBG"));
            // le vocali non sono nella tabella
            Assert.Null(util.Minsan10("00000A"));
        }

        [Fact]
        public void Util_StringToBytearray_CompletaETronca()
        {
            byte[] b = new byte[5];
            // A shorter string is padded on the right with spaces up to the array length.
            util.string_to_bytearray("AB", ref b);
            Assert.Equal("AB   ", Encoding.ASCII.GetString(b));

            b = new byte[5];
            // A longer string is cut to the array length.
            util.string_to_bytearray("ABCDEFG", ref b);
            Assert.Equal("ABCDE", Encoding.ASCII.GetString(b));
        }

        [Fact]
        public void Util_DoubleToBytearray_LarghezzaDelCampo()
        {
            // en-US fixes the decimal separator as a point.
            ConCultura("en-US", () =>
            {
                byte[] b = new byte[8];
                util.double_to_bytearray(12.5, ref b);
                Assert.Equal("12.5    ", Encoding.ASCII.GetString(b));

                b = new byte[4];
                // The text is cut to the field width without rounding, so 1234.56 keeps only 1234.
                util.double_to_bytearray(1234.56, ref b);
                Assert.Equal("1234", Encoding.ASCII.GetString(b));
            });
        }

        [Fact]
        public void Util_TimestampUnix_OraLegaleEUtc()
        {
            // 1 luglio 2024, 12:00 UTC, con l'ora legale di Roma (UTC+2, l'epoca e' a UTC+1)
            string tz = Environment.GetEnvironmentVariable("TZ");
            // On Unix, .NET reads TZ for the local zone. ClearCachedData makes TimeZoneInfo.Local
            // reload it, both here and when it is reset in finally.
            Environment.SetEnvironmentVariable("TZ", "Europe/Rome");
            TimeZoneInfo.ClearCachedData();
            try
            {
                DateTime locale = util.DateTimeFromUnixTimestamp(1719835200);
                Assert.Equal(14, locale.Hour);
                // Converting a Local-kind value back must remove the two-hour offset to get the
                // same timestamp.
                Assert.Equal(1719835200u, util.UnixTimestampFromDateTime(locale));
                // A Utc-kind value must not be shifted.
                Assert.Equal(1719835200u, util.UnixTimestampFromDateTime(new DateTime(2024, 7, 1, 12, 0, 0, DateTimeKind.Utc)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void RecordArchivio_CaricaModificaScarica()
        {
            // primario, minsan, descrizione, movimentato, nota GU, EAN
            string testo = "000123" + "012345678" + "ASPIRINA 500MG 20 COMPRESSE   " + "M" + "     " + "8001234567890";
            // The field widths are 6, 9, 30, 1, 5 and 13, so nota_gu takes offsets 46 to 50 and
            // EAN starts at 51.
            RECORD_ARCHIVIO arc = new RECORD_ARCHIVIO();

            arc.Carica(Encoding.ASCII.GetBytes(testo));
            Assert.Equal("000123", arc.primario);
            Assert.Equal("M", arc.movimentato);
            Assert.Equal("     ", arc.nota_gu);

            arc.nota_gu = "GU12";
            // GU12 is four characters, so Scarica pads it to five with a space. The fields before
            // and after it stay the same.
            string atteso = testo.Substring(0, 46) + "GU12 " + testo.Substring(51);
            Assert.Equal(atteso, Encoding.ASCII.GetString(arc.Scarica()));
        }
    }
}
