/*
 * Plain data classes for a preparation record, its ingredients, label sheet presets, settings, a
 * user and an image reference. A Prodotto holds one Generale header and a list of Ingrediente
 * rows, which point back to a header through generale_id. Several constructors take a string
 * switch: "fake" and similar values fill the object with fixed sample data, and any other value
 * leaves the fields at their defaults. Etichetta instead maps a preset name to sheet and label
 * geometry plus a size factor kept as text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GarvoRo {
  public class Prodotto {
    /// <summary>
    /// Both fields are initialized here, so every constructor, including the empty one, yields a
    /// non-null header and a non-null list.
    /// </summary>
    public Generale generale = new Generale();
    public List<Ingrediente> ingredienti = new List<Ingrediente>();

    public Prodotto() { }

    /// <summary>
    /// Only "fake" changes anything: it replaces the header with sample data and adds two sample
    /// ingredients. Any other string, null included, gives the same result as the empty
    /// constructor.
    /// </summary>
    public Prodotto(string op) {
      if (op == "fake") {
        generale = new Generale("fake");
        ingredienti.Add(new Ingrediente("fake"));
        ingredienti.Add(new Ingrediente("fake2"));
      }
    }
    /// <summary>
    /// With true the list gets one ingredient from the empty Ingrediente constructor, so its
    /// strings are null. With false the object matches the parameterless one.
    /// </summary>
    public Prodotto(bool init) {
      if (init) {
        generale = new Generale();
        ingredienti.Add(new Ingrediente());
      }
    }
  }

  /// <summary>
  /// Money fields are decimal, but dates, quantity, barcode and values such as uso_esterno and
  /// dopante are kept as strings.
  /// </summary>
  public class Generale {
    public long id;
    public string nome;
    public string medico;
    public string paziente;
    public string lotto;
    public string data_creazione;
    public string data_scadenza;
    public string tipologia;
    public string quantita;
    public string barcode;
    public string avvertenze;
    public decimal costo_sostanze;
    public decimal costo_onorari;
    public decimal costo_contenitore;
    public decimal totale;
    public string uso_esterno;
    public string dopante;
    public string posologia;
    public string somministrazione;
    public string conservazione;
    public decimal num_stampate;
    public string note;
    public Image img;
    public decimal costo_diritto_addizionale;
    public long etichetta_id;

    /// <summary>
    /// Derived as the difference from totale_ivato, so both methods stay consistent. For totale
    /// 4.53 it returns 4.983 - 4.53 = 0.453.
    /// </summary>
    public decimal totale_iva() {
      return totale_ivato() - totale;
    }

    /// <summary>
    /// Applies a fixed 10% increase to totale with no rounding, so 4.53 gives 4.983 and callers
    /// must round for display.
    /// </summary>
    public decimal totale_ivato() {
      return totale * 1.1M;
    }

    /// <summary>
    /// Sets every string to "" so callers can concatenate or compare without null checks. note and
    /// img are not set here and stay null.
    /// </summary>
    public Generale() {
      num_stampate = 0;
      nome = "";
      medico = "";
      paziente = "";
      lotto = "";
      data_creazione = "";
      data_scadenza = "";
      tipologia = "";
      quantita = "";
      avvertenze = "";
      costo_sostanze = 0;
      costo_onorari = 0;
      costo_contenitore = 0;
      totale = 0;
      uso_esterno = "";
      dopante = "";
      posologia = "";
      somministrazione = "";
      conservazione = "";
      barcode = "";
      lotto1 = "";
      costo_diritto_addizionale = 0;
    }

    /// <summary>
    /// Fields not set below, such as id, note, img and num_stampate, keep their type defaults (null
    /// or 0) instead of the "" the parameterless constructor gives. Any other op leaves every
    /// string null except lotto1. In the sample, totale 4.53 equals the three costs 1.50 + 1.51 +
    /// 1.52.
    /// </summary>
    public Generale(string op) {
      if (op == "fake") {
        avvertenze = "Tenere lontano dalla portata dei bambini";
        conservazione = "Tenere in frigo";
        costo_contenitore = 1.50M;
        costo_onorari = 1.51M;
        costo_sostanze = 1.52M;
        data_creazione = "19/10/2008";
        data_scadenza = "19/10/2009";
        dopante = "1";
        lotto = "1010";
        medico = "Dott. Garibaldi Giuseppe";
        nome = "Pomata rossore";
        paziente = "Anna Neri Conti";
        posologia = "3 volte al di'";
        quantita = "1";
        somministrazione = "Somministrare ...";
        tipologia = "Pomata";
        totale = 4.53M;
        uso_esterno = "1";
        etichetta_id = 2;
        barcode = "123456789";
        lotto1 = "";
        costo_diritto_addizionale = 0;
      }
    }
    /// <summary>
    /// Its initializer runs before either constructor body, so lotto1 is "" even when op is not
    /// "fake".
    /// </summary>
    public String lotto1 = "";
  }

  /// <summary>
  /// quantita is text; the samples write it with a comma as decimal separator, so parsing it
  /// depends on the culture used.
  /// </summary>
  public class Ingrediente {
    public long id;
    public string nome;
    public string quantita;
    public string unita_misura;
    public long generale_id;

    public Ingrediente() { }

    /// <summary>
    /// The two checks are independent. An unmatched op, or null, leaves every field at its default,
    /// and both samples point at header id 1 through generale_id.
    /// </summary>
    public Ingrediente(string op) {
      if (op == "fake") {
        nome = "Acido acetisalicilico";
        quantita = "100,50";
        unita_misura = "mg";
        generale_id = 1;
      };
      if (op == "fake2") {
        nome = "Vaselina bianca";
        quantita = "10,50";
        unita_misura = "mg";
        generale_id = 1;
      };
    }
  }

  /// <summary>
  /// Holds one label format: the label size, the outer sheet margins, spacing between labels, inner
  /// margins, and per-item font settings.
  /// </summary>
  public class Etichetta {
    public long id;
    public float height;
    public float width;
    public string dimensione;
    public string Nome;
    public float marginTop;
    public float marginLeft;
    public float marginBottom;
    public float marginRight;
    //margini interni standard
    public float margineOrizzontale;
    public float margineVerticale;
    public float margineEtOrizzontale;
    public float margineEtVerticale;

    /// <summary>
    /// Each molt_ multiplier pairs with a fontfam_ family and a fontst_ style name for the same
    /// text item (sconto, prezzo, descrizione and so on). Every multiplier starts at 1.
    /// </summary>
    public float molt_sconto = 1F;
    public float molt_val_sconto = 1F;
    public float molt_prezzo = 1F;
    public float molt_prezzo_vend = 1F;
    public float molt_prezzoUN = 1F;
    public float molt_descrizione = 1F;
    public float molt_minsan = 1F;

    public string fontfam_sconto = "Arial";
    public string fontfam_val_sconto = "Arial";
    public string fontfam_prezzo = "Arial";
    public string fontfam_prezzo_vend = "Arial";
    public string fontfam_prezzoUN = "Arial";
    public string fontfam_descrizione = "Arial";
    public string fontfam_minsan = "Arial";

    public string fontst_sconto = "Regular";
    public string fontst_val_sconto = "Bold";
    public string fontst_prezzo = "Bold";
    public string fontst_prezzo_vend = "Bold";
    public string fontst_prezzoUN = "Regular";
    public string fontst_descrizione = "Bold";
    public string fontst_minsan = "Regular";

    public float moltiplicatore_carattere = 1F;

    /// <summary>
    /// Sets only the label size and the two inner margins. Sheet margins and the spacing fields
    /// stay 0, and dimensione and Nome stay null.
    /// </summary>
    public Etichetta() {
      width = 45;
      height = 30;
      margineEtOrizzontale = 2;
      margineEtVerticale = 2;
    }
    /// <summary>
    /// Chooses a preset by exact, case-sensitive name. An unknown name leaves every measure at 0
    /// and Nome and dimensione null, unlike the parameterless constructor's 45 by 30. The test
    /// presets set no dimensione.
    /// </summary>
    public Etichetta(string op)
    {
      if (op == "fake")
      {
        width = 95;
        height = 60;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
      }
      else if (op == "fake2") {
        width = 45;
        height = 30;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
      }
      else if (op == "fake3")
      {
        width = 75;
        height = 90;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
      }
      else if (op == "small") {
        width = 30;
        height = 20;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
      }
      else if (op == "Markin A410")
      {
        width = 63.5F;
        height = 38;
        margineOrizzontale = 2.5F;
        margineVerticale = 0;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 14.5F;
        marginLeft = 6.5F;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "1";
      }
      else if (op == "Markin A435")
      {
        width = 99.1F;
        height = 34;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "1";
      }

      else if (op == "Markin A406")
      {
        width = 47.5F;
        height = 25.5F;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "1";
      }

      else if (op == "Markin A406z")
      {
        width = 47.5F;
        height = 35.5F;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "1";
      }
      
      else if (op == "Dymo 11354")
      {
        width = 57;
        height = 31;
        margineOrizzontale = 0;
        margineVerticale = 0;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 0;
        marginLeft = 0;
        marginBottom = 0;
        marginRight = 0;
        Nome = op;
        dimensione = "1";
      }
      else if (op == "Markin A410 piccola")
      {
        width = 63.5F;
        height = 38;
        margineOrizzontale = 2.5F;
        margineVerticale = 0;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 14.5F;
        marginLeft = 6.5F;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "0,80";
      }
      else if (op == "Markin A435 piccola")
      {
        width = 99.1F;
        height = 34;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "0,80";
      }

      else if (op == "Markin A406 piccola")
      {
        width = 47.5F;
        height = 25.5F;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "0,80";
      }

      else if (op == "Dymo 11354 piccola")
      {
        width = 57;
        height = 31;
        margineOrizzontale = 0;
        margineVerticale = 0;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 0;
        marginLeft = 0;
        marginBottom = 0;
        marginRight = 0;
        Nome = op;
        dimensione = "0,80";
      }
      else if (op == "Markin A410 grande")
      {
        width = 63.5F;
        height = 38;
        margineOrizzontale = 2.5F;
        margineVerticale = 0;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 14.5F;
        marginLeft = 6.5F;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "1,35";
      }
      else if (op == "Markin A435 grande")
      {
        width = 99.1F;
        height = 34;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "1,35";
      }

      else if (op == "Markin A406 grande")
      {
        width = 47.5F;
        height = 25.5F;
        margineOrizzontale = 10;
        margineVerticale = 10;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 5;
        marginLeft = 5;
        marginBottom = 5;
        marginRight = 5;
        Nome = op;
        dimensione = "1,35";
      }

      else if (op == "Dymo 11354 grande")
      {
        width = 57;
        height = 31;
        margineOrizzontale = 0;
        margineVerticale = 0;
        margineEtOrizzontale = 2;
        margineEtVerticale = 2;
        marginTop = 0;
        marginLeft = 0;
        marginBottom = 0;
        marginRight = 0;
        Nome = op;
        dimensione = "1,35";
      }
    }
  }

  /// <summary>
  /// Holds settings; bordo, ritaglio and wb are kept as the string "0" by default.
  /// </summary>
  public class Conf {
    public long id;
    public decimal versione;
    public string intestazione_farmacia;
    public string bordo;
    public string ritaglio;
    public string wb = "0";

    public Conf() {
      intestazione_farmacia = "";
      bordo = "0";
      ritaglio = "0";
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so the string defaults are set before
    /// versione is stored.
    /// </summary>
    public Conf(decimal versione)
      : this() {
      this.versione = versione;
    }
  }

  public class Utente {
    public long id;
    public string password;
    public string data_impostazione;

    public Utente() {
      // Stores the moment 120 days before construction as the text form of the long from
      // DateTime.ToBinary. Reading it back needs long.Parse followed by DateTime.FromBinary, and
      // the value depends on the local clock when the object is built.
      data_impostazione = DateTime.Now.AddDays(-120).ToBinary().ToString();
    }
  }

  public class Immagine {
    public string Nome;
    public string FileName;
    public int Pos;

    /// <summary>
    /// Pos is not set here and starts at 0.
    /// </summary>
    public Immagine(string nome, string file) {
      Nome = nome;
      FileName = file;
    }
  }
}
