using System;

namespace ZENTEFEN
{
    /// <summary>
    /// Classe stringa data rifatta
    /// </summary>
    public class GesData
    {
        /// <summary>
        /// Index 0 is empty so dt.Month, which runs 1 to 12, picks the Italian month name directly;
        /// e.g. mesi[3] is "Marzo".
        /// </summary>
        public static string[] mesi = { "", "Gennaio", "Febbraio", "Marzo", "Aprile", "Maggio", "Giugno", "Luglio", "Agosto", "Settembre", "Ottobre", "Novembre", "Dicembre" };
        /// <summary>
        /// Enumerazione dei tipi di periodo utilizzati nella chiamata.
        /// </summary>
        public enum periodi
        {
            /// <summary>
            /// Valore usato per i dati del periodo annuale.
            /// </summary>
            Annuale = 0,
            /// <summary>
            /// Valore usato per i dati del periodo mensile.
            /// </summary>
            Mensile = 1,
            /// <summary>
            /// Valore usato per i dati del periodo intervallo di date.
            /// </summary>
            Intervallo = 2,
            /// <summary>
            /// Valore usato per i dati del periodo giornaliero.
            /// </summary>
            Giornaliero = 3,
            /// <summary>
            /// Valore usato per i dati del periodo intervallo di mesi.
            /// </summary>
            IntervalloMesi = 4,

            /// <summary>
            /// Default of Periodo; every formatter that switches on the period returns an empty
            /// string for it.
            /// </summary>
            Nessuno = 9,
        };

        /// <summary>
        /// Data di inizio della chiamata.
        /// </summary>
        public DateTime DtInizio;
        /// <summary>
        /// Data di fine chiamata.
        /// </summary>
        public DateTime DtFine;
        /// <summary>
        /// Tipo di periodo sulla chiamata.
        /// </summary>
        public periodi Periodo = periodi.Nessuno;
        /// <summary>
        /// Se estrarre solo mese e anno di inizio periodo.
        /// </summary>
        public bool Solo_meseanno;

        public GesData()
        {
        }

        /// <summary>
        /// Metodo di inizializzazione della classe tramite stringa di date.
        /// </summary>
        /// <param name="data">Stringa delle date da impostare in formato 'aaaammgg' o 'aaaaMMaaaaMM'.</param>
        public GesData(string data)
        {
            // Strings shorter than 8 characters set nothing, so both dates stay DateTime.MinValue.
            // No constructor sets Periodo, which stays Nessuno until assigned.
            if (data.Length >= 8)
            {
                // Exactly 12 characters are read as two 'aaaaMM' months on day 1; e.g.
                // "202401202403" gives 1 January 2024 to 1 March 2024. Any other length from 8 up
                // is read as 'aaaammgg'.
                if (data.Length == 12)
                {
                    DtInizio = new DateTime(Convert.ToInt32(data.Substring(0, 4)), Convert.ToInt32(data.Substring(4, 2)), 1);
                    DtFine = new DateTime(Convert.ToInt32(data.Substring(6, 4)), Convert.ToInt32(data.Substring(10, 2)), 1);
                }
                else
                {
                    // Non-digit text makes Convert.ToInt32 throw FormatException; an impossible
                    // date such as month 13 makes the DateTime constructor throw
                    // ArgumentOutOfRangeException.
                    DtInizio = new DateTime(Convert.ToInt32(data.Substring(0, 4)), Convert.ToInt32(data.Substring(4, 2)), Convert.ToInt32(data.Substring(6, 2)));
                    // Only from 16 characters is a second date read; lengths 9 to 11 and 13 to 15
                    // take the current local date and time, clock included, as end.
                    if (data.Length >= 16)
                        DtFine = new DateTime(Convert.ToInt32(data.Substring(8, 4)), Convert.ToInt32(data.Substring(12, 2)), Convert.ToInt32(data.Substring(14, 2)));
                    else
                        DtFine = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Metodo di inizializzazione della classe tramite anno,mese e giorno.
        /// </summary>
        /// <param name="annoInizio">Anno inizio.</param>
        /// <param name="meseInizio">Mese inizio.</param>
        /// <param name="gironoInizio">Giorno inizio.</param>
        public GesData(string annoInizio, string meseInizio, string gironoInizio)
        {
            DtInizio = new DateTime(Convert.ToInt32(annoInizio), Convert.ToInt32(meseInizio), Convert.ToInt32(gironoInizio));
        }
        /// <summary>
        /// Only the start is set; DtFine stays DateTime.MinValue.
        /// </summary>
        public GesData(DateTime dataInizio)
        {
            DtInizio = dataInizio;
        }
        /// <summary>
        /// Metodo di inizializzazione della classe tramite anno,mese e giorno.
        /// </summary>
        /// <param name="annoInizio">Anno inizio.</param>
        /// <param name="meseInizio">Mese inizio.</param>
        /// <param name="giornoInizio">Giorno inizio.</param>
        public GesData(int annoInizio, int meseInizio, int giornoInizio)
        {
            DtInizio = new DateTime(annoInizio, meseInizio, giornoInizio);
        }

        #region Generazione

        #region statiche

        /// <summary>
        /// Restituisce una data nel formato 'aaaammgg' oppure 'aaaa0101' per i periodi annuali.
        /// </summary>
        /// <param name="dt">Data da convertire.</param>
        /// <param name="per">Tipo del periodo da utilizzare.</param>
        /// <returns>Date nel formato 'aaaammgg'.</returns>
        public static string GeneraData01(DateTime dt, periodi per)
        {
            // Monthly and annual periods move to their first day, and IntervalloMesi gives six
            // characters; for 15 March 2024: "20240315" daily, "20240301" monthly, "20240101"
            // annual, "202403" IntervalloMesi.
            switch (per)
            {
                case periodi.Intervallo:
                case periodi.Giornaliero:
                    return dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00");
                case periodi.Mensile:
                    return dt.Year.ToString() + dt.Month.ToString("00") + "01";
                case periodi.Annuale:
                    return dt.Year.ToString() + "0101";
                case periodi.IntervalloMesi:
                    return dt.Year.ToString() + dt.Month.ToString("00");
                default:
                    return "";
            }
        }
        /// <summary>
        /// Ignores per and always writes the full date, e.g. "20240315".
        /// </summary>
        public static string GeneraData01x(DateTime dt, periodi per)
        {
            return dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00");
        }

        /// <summary>
        /// Restituisce la data in formato 'aaaammgg' con l'indicazione dei giorni a 0 nel caso di periodi mensili o annuali.
        /// </summary>
        /// <param name="dt">Data da convertire.</param>
        /// <param name="per">Tipo periodo in cui viene utilizzata.</param>
        /// <returns>Date nel formato 'aaaammgg' con l'indicazione dei giorni a 0 nel caso di periodi mensili o annuali.</returns>
        public static string GeneraData00(DateTime dt, periodi per)
        {
            // A zero day or month marks the part the period does not use, so these are not valid
            // dates: 15 March 2024 gives "20240300" monthly and "20240000" annual.
            switch (per)
            {
                case periodi.Intervallo:
                case periodi.Giornaliero:
                    return dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00");
                case periodi.Mensile:
                    return dt.Year.ToString() + dt.Month.ToString("00") + "00";
                case periodi.Annuale:
                    return dt.Year.ToString() + "0000";
                case periodi.IntervalloMesi:
                    return dt.Year.ToString() + dt.Month.ToString("00");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Restituisce la data in formato 'aaaa/mm/gg' in caso di mensile o annuale in formato 'aaaa/mm' o 'aaaa'.
        /// </summary>
        /// <param name="dt">Data da convertire.</param>
        /// <param name="per">Tipo del periodo.</param>
        /// <param name="sep">Separatore.</param>
        /// <returns>Ritorna una stringa in formato 'aaaa/mm/gg'.</returns>
        public static string GeneraData(DateTime dt, periodi per, string sep)
        {
            // Annuale returns the bare year with no separator; with "/" and 15 March 2024,
            // Giornaliero gives "2024/03/15" and Mensile "2024/03".
            switch (per)
            {
                case periodi.Intervallo:
                case periodi.Giornaliero:
                    return dt.Year.ToString() + sep + dt.Month.ToString("00") + sep + dt.Day.ToString("00");
                case periodi.Mensile:
                    return dt.Year.ToString() + sep + dt.Month.ToString("00");
                case periodi.Annuale:
                    return dt.Year.ToString();
                case periodi.IntervalloMesi:
                    return dt.Year.ToString() + sep + dt.Month.ToString("00");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Restituisce la data in formato 'gg/mm/aaaa' in caso di mensile 'Mese mm/aaaa' o 'Anno aaaa' in caso di annuale.
        /// </summary>
        /// <param name="dt">Data da convertire.</param>
        /// <param name="per">Tipo del periodo.</param>
        /// <param name="sep">Separatore.</param>
        /// <returns>Ritorna una stringa in formato 'gg/mm/aaaa'.</returns>
        public static string GeneraDataInv(DateTime dt, periodi per, string sep)
        {
            // IntervalloMesi has no case here and falls to the empty string. For 15 March 2024
            // with "/": "15/03/2024", "Mese 03/2024", "Anno 2024".
            switch (per)
            {
                case periodi.Intervallo:
                case periodi.Giornaliero:
                    return dt.Day.ToString("00") + sep + dt.Month.ToString("00") + sep + dt.Year.ToString();
                case periodi.Mensile:
                    return "Mese " + dt.Month.ToString("00") + sep + dt.Year.ToString();
                case periodi.Annuale:
                    return "Anno " + dt.Year.ToString();
                default:
                    return "";
            }
        }

        /// <summary>
        /// The weekday name follows CurrentCulture but the month always comes from the Italian mesi
        /// table; under it-IT 15 March 2024 gives "Venerdì 15 Marzo 2024". IntervalloMesi returns
        /// an empty string.
        /// </summary>
        public static string GeneraTxtDataInv(DateTime dt, periodi per)
        {
            switch (per)
            {
                case periodi.Intervallo:
                case periodi.Giornaliero:
                    return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dt.DayOfWeek)) + " " + dt.Day.ToString("00") + " " + mesi[dt.Month] + " " + dt.Year.ToString();
                case periodi.Mensile:
                    return mesi[dt.Month] + " " + dt.Year.ToString();
                case periodi.Annuale:
                    return "Anno " + dt.Year.ToString();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Restituisce la data in formato 'aaaa/mm/gg'.
        /// </summary>
        /// <param name="dt">Data da convertire.</param>
        /// <param name="per">Tipo del periodo.</param>
        /// <returns>Ritorna una stringa in formato 'aaaa/mm/gg'.</returns>
        public static string GeneraData(DateTime dt, periodi per)
        {
            // An empty separator gives compact text: "20240315" daily, "202403" monthly, "2024"
            // annual.
            return GeneraData(dt, per, "");
        }

        #endregion statiche


        #region dati attuali

        /// <summary>
        /// Instance getters format with Periodo; while it is Nessuno they all return an empty
        /// string.
        /// </summary>
        public string GetDataInizio00() { return GeneraData00(DtInizio, Periodo); }
        public string GetDataInizio01() { return GeneraData01(DtInizio, Periodo); }

        public string GetTxtDataInizio(string separatore) { return GeneraData(DtInizio, Periodo, separatore); }

        public string GetTxtDataInizioInv() { return GeneraTxtDataInv(DtInizio, Periodo); }

        public string GetDataInizioInv(string separatore) { return GeneraDataInv(DtInizio, Periodo, separatore); }

        public string GetDataInizio() { return GeneraData(DtInizio, Periodo); }



        /// <summary>
        /// DtFine is set only by the string constructor or direct assignment; otherwise these
        /// format DateTime.MinValue.
        /// </summary>
        public string GetDataFine00() { return GeneraData00(DtFine, Periodo); }
        public string GetDataFine01() { return GeneraData01(DtFine, Periodo); }

        public string GetDataFine() { return GeneraData(DtFine, Periodo); }


        public string GetTxtDataFine(string separatore) { return GeneraData(DtFine, Periodo, separatore); }

        public string GetDataFineInv(string separatore) { return GeneraDataInv(DtFine, Periodo, separatore); }
        public string GetTxtDataFineInv() { return GeneraTxtDataInv(DtFine, Periodo); }

        /// <summary>
        /// Only Intervallo adds the end date, as "dal ... al ..."; other periods show the start
        /// alone, and IntervalloMesi yields an empty string.
        /// </summary>
        public string GetTxtData()
        {
            string ret = GetTxtDataInizioInv();

            if (Periodo == periodi.Intervallo)
            {
                ret = "dal " + ret + " al " + GetTxtDataFineInv();
            }

            return ret;
        }

        /// <summary>
        /// Same rule as GetTxtData with numeric dates, e.g. "dal 15/03/2024 al 31/03/2024" with
        /// separator "/".
        /// </summary>
        public string GetData(string separatore)
        {
            string ret = GetDataInizioInv(separatore);

            if (Periodo == periodi.Intervallo)
            {
                ret = "dal " + ret + " al " + GetDataFineInv(separatore);
            }

            return ret;
        }

        /// <summary>
        /// Ritorna il numero di giorni dell'intervallo se il periodo e' di tipo 'Intervallo'.
        /// </summary>
        /// <returns>Ritorna il numero di giorni del periodo.</returns>
        public TimeSpan GetIntervallo()
        {
            // Any other period, Nessuno included, throws a plain Exception.
            if (Periodo != periodi.Intervallo) throw (new Exception("Errore giorni disponibili solo per l'intervallo"));
            // Time of day counts, so an end taken from DateTime.Now adds a fraction of a day; an
            // end before the start gives a negative span.
            return new TimeSpan((DtFine - DtInizio).Ticks);
        }

        #endregion dati attuali

        #endregion Generazione
    }
}
