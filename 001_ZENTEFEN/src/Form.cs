namespace ZENTEFEN
{
    /// <summary>
    /// Values are explicit and not contiguous (Grafico is 110), so code cannot assume they run 1 to
    /// n.
    /// </summary>
    public enum TipologiaForm
    {
        /// <summary>
        /// Tabella.
        /// </summary>
        Tabellare = 1,
        /// <summary>
        /// Magazzino Reglette.
        /// </summary>
        MagazzinoReglette = 2,
        /// <summary>
        /// Grafico Mercato.
        /// </summary>
        GraficoMercato = 3,
        /// <summary>
        /// Tabelle di condizioni.
        /// </summary>
        Condizioni=4,
        /// <summary>
        /// Tabelle con indicatori di status (ristoccaggio).
        /// </summary>
        Tabellare_Starch = 5,
        /// <summary>
        /// Grafico ( vecchio tipo istat form compatibile )
        /// </summary>
        Grafico = 110,
    };

    /// <summary>
    /// Codes are grouped: 90s form header, 104-105 tabs header, 110s tab header, 120 row
    /// transmission, 200 table count.
    /// </summary>
    public enum errori
    {
        form_header_tipologia_form_non_valida = 90,
        form_header_tipo_progressione_non_valida = 91,
        form_header_periodo_non_valido = 92,
        tabs_header_numero_parametri_errato = 104,
        tabs_header_numero_tabs_non_valido = 105,
        tab_header_numero_parametri_errato = 110,
        tab_header_parametro_confronto_non_valido = 111,
        tab_header_numero_righe_non_valido = 112,
        trasmissione_righe_livello_non_valido = 120,
        numero_di_tabelle_non_valido = 200
    };
}
