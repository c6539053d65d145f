using System;
using System.Collections.Generic;

          
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Xml.Serialization;

using System.Runtime.Serialization.Formatters.Binary;


namespace GarvoRo
{
    #region coloreEtichetta
    /// <summary>
    /// Questa classe contiene tutti i dati relativi ai colori degli oggetti in etichetta
    /// </summary>
    [Serializable()]
    public class coloreEtichetta
    {
        /// <summary>
        /// schemiColoriEtich.Save writes these fields with BinaryFormatter. Renaming or retyping
        /// one makes saved schemes unreadable, and Load then deletes the user file and starts over.
        /// </summary>
        public Color prezzo,descrizione,minsan,prezzoUnitario,sconto,prezzoNONScontato,barraPrezzoNONScontato,scritta,sfondo;
        /// <summary>
        /// Indica se si vuole un rettangolo di delimitazione attorno alla descrizione
        /// </summary>
        public bool rettangolo,tratteggio;       
        
        /// <summary>
        /// Questa proprietà serve a identificare lo specifico colore tra tutti,
        /// impostata dal costruttore quando viene createo il colore
        /// </summary>
        public string Nome;
        #region indexer

        /// <summary>
        /// Maps each label element to its colour field. For an element without a case, the getter
        /// returns White and the setter does nothing.
        /// </summary>
        public Color this[elemEtich ee]
        {
            get
            {

                switch (ee)
                {
                    case elemEtich.minsan:
                        return minsan;
      
                    case elemEtich.sconto:
                        return sconto;

                    case elemEtich.scritta:
                        return scritta;

                    case elemEtich.prezzo:
                        return prezzo;

                    case elemEtich.prezzoNONScont:
                        return prezzoNONScontato;

                    case elemEtich.descrizione:
                        return descrizione;
                    case elemEtich.unitario:
                        return prezzoUnitario;
                    case elemEtich.sfondo:
                        return sfondo;
                    case elemEtich.barraPrezzoNonScontato:
                        return this.barraPrezzoNONScontato;
                    default:
                        return Color.White;
                }
            }
            set
            {
                switch (ee)
                {
                    case elemEtich.minsan:
                        minsan = value;
                        break;

                    case elemEtich.sconto:
                        sconto = value;
                        break;

                    case elemEtich.scritta:
                        scritta = value;
                        break;

                    case elemEtich.prezzo:
                        prezzo = value;
                        break;

                    case elemEtich.prezzoNONScont:
                        prezzoNONScontato = value;
                        break;

                    case elemEtich.descrizione:
                        descrizione = value;
                        break;
                    case elemEtich.unitario:
                        prezzoUnitario = value;
                        break;
                    case elemEtich.sfondo:
                        sfondo = value;
                        break;
                    case elemEtich.barraPrezzoNonScontato:
                        barraPrezzoNONScontato = value;
                        break;
                }
            }
        }
        #endregion
        /// <summary>
        /// Con il nome indica il nome dello schema di colori
        /// </summary>
        /// <param name="nome"></param>
        public coloreEtichetta(string nome) : this()
        {
           
            this.Nome = nome;
        }
        /// <summary>
        /// Usato per dipilcare uno scheme di colori
        /// </summary>
        /// <param name="ce"></param>
        public coloreEtichetta(coloreEtichetta ce)
        {
            
            // Copies every field, Nome included. If the copy is added to the same collection, name
            // lookup returns whichever of the two comes first. Color is a struct, so the copy's
            // colours change independently.
            this.Nome = ce.Nome;
            this.prezzo = ce.prezzo;
            this.descrizione = ce.descrizione;
            this.minsan = ce.minsan;
            this.prezzoUnitario = ce.prezzoUnitario;
            this.sconto = ce.sconto;
            this.prezzoNONScontato = ce.prezzoNONScontato;
            this.barraPrezzoNONScontato = ce.barraPrezzoNONScontato;
            this.scritta = ce.scritta;
            this.rettangolo = ce.rettangolo;
            this.tratteggio = ce.tratteggio;
            this.sfondo = ce.sfondo;
        }

        #region costruttori
        /// <summary>
        /// se sceglie il bianco e nero lo crea subito
        /// </summary>
        /// <param name="biancoNero"></param>
        public coloreEtichetta(bool biancoNero)
            : this()
        {
            // Passing false keeps the traditional colours set by this(). Either way Nome stays "",
            // which the collection's name indexer treats as the first scheme.
            if(biancoNero == true)                        
            {
                this.Nome = "";
                this.prezzo = Color.Black;
                this.descrizione = Color.Black;
                this.minsan = Color.Black;
                this.prezzoUnitario = Color.Black;
                this.sconto = Color.Black;
                this.prezzoNONScontato = Color.Black;
                this.barraPrezzoNONScontato = Color.Black;
                this.scritta = Color.Black;
                this.rettangolo = false;
                this.tratteggio = false;
                this.sfondo = Color.White;
            }
        }
        /// <summary>
        /// crea lo scheme come quello tradizionale
        /// </summary>
        public coloreEtichetta()
        { 
            // A scheme built here has Nome "". schemiColoriEtich[""] returns the first scheme when
            // none is named "".
            this.Nome = "";
            this.prezzo = Color.Red;
            this.descrizione = Color.Blue;
            this.minsan = Color.Blue;
            this.prezzoUnitario = Color.Blue;
            this.sconto = Color.Red;
            this.prezzoNONScontato = Color.Red;
            this.barraPrezzoNONScontato = Color.Blue;
            this.scritta = Color.Red;
            this.rettangolo = false;
            this.tratteggio = false;
            this.sfondo = Color.White;
        }
        #endregion


        /// <summary>
        /// Replaces every colour and also clears both border flags; Nome is left unchanged.
        /// </summary>
        public void coloriEtichettaZENTEFEN()
        {
            this.prezzo = Color.Green;
            this.descrizione = Color.GreenYellow;
            this.minsan = Color.GreenYellow;
            this.prezzoUnitario = Color.GreenYellow;
            this.sconto = Color.Green;
            this.prezzoNONScontato = Color.Green;
            this.barraPrezzoNONScontato = Color.GreenYellow;
            this.scritta = Color.Green;
            this.sfondo = Color.White;
            this.rettangolo = false;
            this.tratteggio = false;
        }

        /// <summary>
        /// Unlike the black-and-white constructor, this keeps rettangolo, tratteggio and Nome as
        /// they are.
        /// </summary>
        public void makeBW()
        {
            this.prezzo = Color.Black;
            this.descrizione = Color.Black;
            this.minsan = Color.Black;
            this.prezzoUnitario = Color.Black;
            this.sconto = Color.Black;
            this.prezzoNONScontato = Color.Black;
            this.barraPrezzoNONScontato = Color.Black;
            this.sfondo = Color.White;
            this.scritta = Color.Black;
        }
      
    }

    /// <summary>
    /// Questa classe contiene una collezione di colori di etichette e consente di manutenerle e salvarle
    /// </summary>
    [Serializable()]
    public class schemiColoriEtich : ICollection
    {
        /// <summary>
        /// Holds only coloreEtichetta, since both Add overloads take nothing else. The indexers and
        /// Load rely on that when they cast.
        /// </summary>
        private ArrayList tabArray = new ArrayList();
        /// <summary>
        /// Restituisce lo schema di colore a seconda del nome
        /// </summary>
        public coloreEtichetta this[string nome]
        {
            get
            {
                // Duplicate names are allowed, so the first match wins.
                foreach (coloreEtichetta t in tabArray)
                {
                    if (t.Nome == nome)
                        return t;
                }
                // "" falls back to the first scheme, and null comes back only when the collection
                // is empty.
                if (nome == "" && tabArray.Count > 0) return (coloreEtichetta)tabArray[0];
                return null;
            }
        }
        /// <summary>
        /// Restituisce lo schema di colore a se
        /// </summary>
        public coloreEtichetta this[int index]
        {
            get
            {
                // Only index >= Count yields null; a negative index reaches ArrayList and throws.
                if(index<this.Count)
                    return (coloreEtichetta)tabArray[index];
                return null;
            }
        }

        #region ICollection Members
        /// <summary>
        /// Questo metodo è richiesto da System.Collections.ICollection
        /// </summary>
        /// <param name="a"></param>
        /// <param name="index"></param>
        public void CopyTo(Array a, int index)
        {
            tabArray.CopyTo(a,index);
        }
        /// <summary>
        /// Restituisce il numero di scheme di colori contenuti nella collezione
        /// </summary>
        public int Count
        {
            get 
            {
                return tabArray.Count;
            }
        }

        public object SyncRoot { get { return this; } }

        public bool IsSynchronized { get { return false; } }
        #endregion
        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            return tabArray.GetEnumerator();
        }
        #endregion
        #region Add e Remove
        /// <summary>
        /// Aggiunge alla collezione un nuovo scheme di colori, in questo caso passando il nome, il rtorna l'istanza del nuovo oggetto
        /// </summary>
        public coloreEtichetta Add(string nome){
            // The name is not checked for duplicates, so a repeated name hides the later scheme
            // from name lookup.
            coloreEtichetta nuovo = new coloreEtichetta(nome);
            tabArray.Add(nuovo);
            return nuovo;
        }
        /// <summary>
        /// Aggiunge alla collezione un nuovo scheme di colori, in questo caso passando come parametro l'oggetto da aggiungere,
        /// in modo particolare con i dati preimpostati, il metodo restituisce l'istanza del nuovo oggetto
        /// </summary>
        public coloreEtichetta Add(coloreEtichetta  f)
        {
            tabArray.Add(f);
            return f;
        }
        /// <summary>
        /// Elimina l'oggetto passato alla collezione restituendo l'oggetto rimosso
        /// </summary>
        public coloreEtichetta Remove(coloreEtichetta f)
        {
            // coloreEtichetta does not override Equals, so this removes the first occurrence of
            // this exact instance. An absent instance is ignored, and f is returned either way.
            tabArray.Remove(f);
            return f;
        }
        #endregion
        #region Save and Load
        public void Save()
        {

            // The file is binary despite the .xml extension. Load reads it back with
            // BinaryFormatter from the same LocalApplicationData path.
            BinaryFormatter bf = new BinaryFormatter();
            BinaryWriter w = new BinaryWriter(File.OpenWrite(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\ZENTEFENColoriEtichetteCfg.xml"));
            bf.Serialize(w.BaseStream, this);
            w.Close();
        }

        /// <summary>
        /// Carica tutti gli schemi di colori da file e li salva in una nuova collezzione e la restisutisce al chimanante
        /// </summary>
        public static schemiColoriEtich Load()
        {
            #region Load File
            // The user's file in LocalApplicationData is read first. The file beside the
            // executable only adds schemes whose name is not already present, so user edits win on
            // any clash.
            schemiColoriEtich fe;
            BinaryFormatter bf = new BinaryFormatter();

            string sName = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\ZENTEFENColoriEtichetteCfg.xml";
            //name for new file in appdata
            string userFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\ZENTEFENColoriEtichetteCfg.xml";

            //controll if file exists
            if (File.Exists(userFile))
            {
                //load file 
                BinaryReader r = new BinaryReader(File.OpenRead(userFile));
                try
                {
                    fe = (schemiColoriEtich)bf.Deserialize(r.BaseStream);
                    r.Close();
                }
                catch
                {
                    // A user file that cannot be read is deleted so the next start does not fail
                    // on it again. Schemes from it are lost.
                    r.Close();
                    File.Delete(userFile);
                    fe = new schemiColoriEtich();
                }
            }
            else
            {
                //create empty collection
                fe = new schemiColoriEtich();
            }

            if (File.Exists(sName))
            {
                BinaryReader br = new BinaryReader(File.OpenRead(sName));
                schemiColoriEtich pList = (schemiColoriEtich)bf.Deserialize(br.BaseStream);
                br.Close();

                foreach (coloreEtichetta t in pList)
                {
                    // A default scheme named "" is skipped whenever the user file already has any
                    // scheme, because the "" lookup falls back to the first one.
                    if (fe[t.Nome] == null)
                        fe.Add(t);
                }
            }

            // This guarantees Load never returns an empty collection, so the "" lookup always
            // finds a scheme.
            if (fe.Count == 0)
                fe.Add(new coloreEtichetta(true));
            #endregion

            return fe;
        }
        #endregion
    }
    #endregion




    #region formatoEtichetta
    /// <summary>
    /// Contiene tutte le informazioni riguardanti un determinato formato di etichetta
    /// </summary>
    public class FormatoEtichetta            
    {        
        /// <summary>
        /// Dimensione dell'etichetta
        /// </summary>
        public SizeF szFormato;
        /// <summary>
        /// indica se il prezzo verra' stampato in alto
        /// </summary>
        public bool PrezzoInAlto;
        /// <summary>
        /// Indica il nome del formato 
        /// </summary>
        public string Nome;

        /// <summary>
        /// moltiplicatore per il carattere dello sconto
        /// </summary>
        public float molt_sconto = 1;
        /// <summary>
        /// moltiplicatore per il carattere del valore dello sconto
        /// </summary>
        public float molt_val_sconto = 1;
        /// <summary>
        /// moltiplicatore per il carattere del prezzo
        /// </summary>
        public float molt_prezzo = 1;
        /// <summary>
        /// moltiplicatore per il carattere del prezzo di vendita
        /// </summary>
        public float molt_prezzo_vend = 1;
        /// <summary>
        /// moltiplicatore per il carattere del prezzo unitario
        /// </summary>
        public float molt_prezzoUN = 1;
        /// <summary>
        /// moltiplicatore per il carattere della descrizione
        /// </summary>
        public float molt_descrizione = 1;
        /// <summary>
        /// moltiplicatore per il carattere del minsan
        /// </summary>
        public float molt_minsan = 1;
        
        /// <summary>
        /// nome del carattere per lo sconto
        /// </summary>
        public string fontfam_sconto = "Arial";
        /// <summary>
        /// nome del carattere per il valore dello sconto
        /// </summary>
        public string fontfam_val_sconto = "Arial";
        /// <summary>
        /// nome del carattere per il prezzo
        /// </summary>
        public string fontfam_prezzo = "Arial";
        /// <summary>
        /// nome del carattere per il prezzo di vendita
        /// </summary>
        public string fontfam_prezzo_vend = "Arial";
        /// <summary>
        /// nome del carattere per il prezzo unitario
        /// </summary>
        public string fontfam_prezzoUN = "Arial";
        /// <summary>
        /// nome del carattere per la descrizione
        /// </summary>
        public string fontfam_descrizione = "Arial";
        /// <summary>
        /// nome del carattere per il minsan
        /// </summary>
        public string fontfam_minsan = "Arial";


        /// <summary>
        /// stile del carattere per lo sconto
        /// </summary>
        public FontStyle fontst_sconto;
        /// <summary>
        /// stile del carattere per il valore dello sconto
        /// </summary>
        public FontStyle fontst_val_sconto = FontStyle.Bold;
        /// <summary>
        /// stile del carattere per il valore del prezzo
        /// </summary>
        public FontStyle fontst_prezzo = FontStyle.Bold;
        /// <summary>
        /// stile del carattere per il valore del prezzo
        /// </summary>
        public FontStyle fontst_prezzo_vend = FontStyle.Bold;
        /// <summary>
        /// stile del carattere per il prezzo unitario
        /// </summary>
        public FontStyle fontst_prezzoUN;
        /// <summary>
        /// stile del carattere per la descrizione
        /// </summary>
        public FontStyle fontst_descrizione = FontStyle.Bold;
        /// <summary>
        /// stile del carattere per il minsan
        /// </summary>
        public FontStyle fontst_minsan;

       
        /// <summary>
        /// alrtri margini non in uso
        /// </summary>
        public float marginTop, marginLeft, marginBottom, marginRight;
        /// <summary>
        /// margine sinistro
        /// </summary>
        public float margineOrizzontale ;
        /// <summary>
        /// margine superiore
        /// </summary>
        public float margineVerticale;        
        /// <summary>
        /// moltiplicatore per eventuali rimepimenti
        /// </summary>
        public float moltiplicatore_carattere = 1;

        /// <summary>
        /// XmlSerializer stores this by member name, so renaming an enum member makes saved formats
        /// fail to load, and the user file is then deleted.
        /// </summary>
        public tiplogieEtichette tipo_etichetta ;



        /// <summary>
        /// Crea un nuovo oggetto con i parametri di default
        /// </summary>
        public FormatoEtichetta(){
        }
         /// <summary>
        /// Crea un nuovo oggetto impostando il valore Nome al valore del paramentro
        /// </summary>
        /// <param name="nome"></param>
        public FormatoEtichetta(string nome)
        {
            // A format created by name starts at 60 by 30 with every margin at zero.
            this.Nome = nome;
            this.szFormato = new SizeF(60, 30);

            this.PrezzoInAlto = false;
            this.marginBottom = 0;
            this.marginLeft = 0;
            this.marginRight = 0;
            this.marginTop = 0;
            this.margineOrizzontale = 0;
            this.margineVerticale = 0;

            this.moltiplicatore_carattere = 1;

            tipo_etichetta = tiplogieEtichette.Normale;
        }
    }
    #endregion

    #region formatiEtichette
    /// <summary>
    /// Questa classe contiene le informazioni riguardati un insieme di formati di etichette,
    /// questa classe puo' anche essere serializzata
    /// </summary>
    [Serializable()]
    public class FormatiEtichette : ICollection
    {
        /// <summary>
        /// XmlSerializer handles this ICollection through the int indexer and
        /// Add(FormatoEtichetta). Both must stay public with these signatures, or Save and Load
        /// stop working.
        /// </summary>
        private ArrayList tabArray = new ArrayList();
        /// <summary>
        /// Indicizzatore per la collezione, il metodo restituisce l'istanza del paramento richiesto grazie al suo indice
        /// </summary>
        public FormatoEtichetta this[int index]  
        {
            get
            {
                if (index < this.Count)
                    return (FormatoEtichetta)tabArray[index];
                return null;
            }
        }
        /// <summary>
        /// Indicizzatore per la collezione, il metodo restituisce l'istanza del paramento richiesto grazie al suo nome
        /// </summary>
        public FormatoEtichetta this[string nome]
        {
            // First match wins and a missing name gives null. Unlike the colour schemes, there is
            // no fallback for "".
            get
            {
                foreach (FormatoEtichetta t in tabArray)
                { 
                    if (t.Nome == nome)
                        return t;
                }
                return null;
            }
        }
        #region ICollection Members

        /// <summary>
        /// Metodo richiesto da ICollection, restituisce la copia del paramentro richiesto
        /// </summary>
        /// <param name="a"></param>
        /// <param name="index"></param>
        public void CopyTo(Array a, int index)
        {
            tabArray.CopyTo(a, index);
        }
        /// <summary>
        /// Restituisce con un intero il numero di istanze di FormatoEtichetta contenute nella collezione
        /// </summary>
        public int Count
        {
            get
            {
                return tabArray.Count;
            }
        }
        /// <summary>
        /// Richiesto da ICollection
        /// </summary>
        public object SyncRoot { get { return this; } }
        /// <summary>
        /// Richiesto da ICollection
        /// </summary>
        public bool IsSynchronized { get { return false; } }
        #endregion

        #region IEnumerable Members
        /// <summary>
        /// Metodo di enumerazione richiesto da IEnumerable
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return tabArray.GetEnumerator();
        }
        #endregion
        #region Add e Remove

        /// <summary>
        /// Aggiunge una nuovo parametro alla collezione, il metodo prende un solo parametro che è il nome 
        /// Il metodo restituisce l'istanza del nuovo parametro creato
        /// </summary>
        public FormatoEtichetta Add( string nome)
        {
            FormatoEtichetta nuovo = new FormatoEtichetta( nome);
            tabArray.Add(nuovo);
            return nuovo;
        }
        /// <summary>
        /// Aggiunge il parametro passato alla collezione, Il metodo restituisce l'istanza del parametro aggiunto
        /// </summary>
        public FormatoEtichetta Add(FormatoEtichetta f)
        {
            tabArray.Add(f);
            return f;
        }
        /// <summary>
        /// Rimuove il parametro passato alla collezione, Il metodo restituisce l'istanza del parametro rimosso
        /// </summary>
        public FormatoEtichetta Remove(FormatoEtichetta f)
        {
            tabArray.Remove(f);
            return f;
        }
        #endregion
        #region Save and Load

        /// <summary>
        /// Salva su file la collezione di FormatiEtichette
        /// </summary>
        public void Save()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FormatiEtichette));


            // StreamWriter replaces any existing file. The name differs from the defaults file
            // beside the executable, which Save never writes.
            TextWriter writer = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\ZENTEFENFormatiEtichetteCfg.xml");
            serializer.Serialize(writer, this);
            writer.Close();
        }

        /// <summary>
        /// Carica tutti i formati di Etichetta da file e li salva in una nuova collezzione e la restisutisce al chimanante
        /// </summary>
        public static FormatiEtichette Load()
        {
            #region Load File
            // Same merge order as the colour schemes: the user file first, then defaults only for
            // names it lacks. Unlike the schemes, the result can be empty.
            FormatiEtichette fe;

            string sName = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + @"\ZENTEFENEtichetteCfg.xml";
            //name for new file in appdata
            string userFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"\ZENTEFENFormatiEtichetteCfg.xml";

            //controll if file exists
            if (File.Exists(userFile))
            {
                //load file 
                XmlSerializer s = new XmlSerializer(typeof(FormatiEtichette));
                TextReader w = new StreamReader(userFile);
                try
                {
                    fe = (FormatiEtichette)s.Deserialize(w);
                    w.Close();
                }
                catch
                {
                    w.Close();
                    // A user file that fails to deserialize is deleted, so every format saved in
                    // it is lost.
                    File.Delete(userFile);
                    fe = new FormatiEtichette();
                }
            }
            else
            {
                //create empty collection
                fe = new FormatiEtichette();
            }

            if (File.Exists(sName))
            {
                XmlSerializer s = new XmlSerializer(typeof(FormatiEtichette));
                TextReader r = new StreamReader(sName);
                FormatiEtichette pList = (FormatiEtichette)s.Deserialize(r);
                r.Close();

                foreach (FormatoEtichetta t in pList)
                {
                    if (fe[t.Nome] == null)
                        fe.Add(t);
                }
            }

            #endregion

            return fe;
        }
        #endregion
    }
    #endregion

    #region Dati dei prodotti
    /// <summary>
    /// contiene tutti i dati relativi ad un singolo prodotto in etichetta
    /// </summary>
    public class DatiProdottiEtichette
    {
        /// <summary>
        /// indica se questo prodotto e' attivo nella listview
        /// </summary>
        public bool attivo;
        /// <summary>
        /// codice a barre primario
        /// </summary>
        public string primario;
        /// <summary>
        /// descrizione ditta farmacia (se non in Personale)
        /// </summary>
        public string descrizione;
        /// <summary>
        /// descrizione in Personale
        /// </summary>
        public string descrizioneUser;
        /// <summary>
        /// minsan della ditta (se non in Personale)
        /// </summary>
        public string minsan;
        /// <summary>
        /// indica il numero dell'espositore a cui appartiene il prodotto
        /// </summary>
        public string espositore;
        /// <summary>
        /// prezzo al pubblico ditta (se non in Personale)
        /// </summary>
        public string prezzoNazionale;
        /// <summary>
        /// prezzo di vendita in farmacia (se non in Personale)
        /// </summary>
        public string prezzoVendita;
        /// <summary>
        /// prezzo unitario (se non in Personale)
        /// </summary>
        public string prezzoUN;
        /// <summary>
        /// prezzo unitario in personale
        /// </summary>
        public string prezzoUNUser;
        /// <summary>
        /// unita di misura della ditta (se non in Personal)
        /// </summary>
        public string unita;
        /// <summary>
        /// unita di misura in Personale
        /// </summary>
        public string unitaUser;
        /// <summary>
        /// indica se visualizare il pezzo in etichetta, si puo' settare dal menu contestuale sul testo
        /// </summary>
        public bool visualizza;
        /// <summary>
        /// numero di copie in Personale
        /// </summary>
        public int numCopy;
        /// <summary>
        /// indica se il prodotto si trova nel catalogo Personale
        /// </summary>
        public bool Personale;

        /// <summary>
        /// indica se il prodotto e' no presente nel db ma E' una frase personale, stampata al posto del ean
        /// </summary>
        /// <returns></returns>
        public bool isFrase()
        {
            // A free-text line is a Personale entry with its descriptive fields empty and both
            // price fields holding the same non-numeric text. Example: both "Offerta" gives true;
            // both "7,50" parses as a number and gives false. The fields must be "", since null
            // does not match.
            float t;
            return (this.Personale== true && 
                this.descrizioneUser == "" && 
                this.unitaUser == "" && 
                this.minsan == "" && 
                this.prezzoUNUser == "" && 
                this.prezzoNazionale == prezzoVendita &&
                !float.TryParse(this.prezzoVendita,out t));
        }

        /// <summary>
        /// Restituisce il prezzo migliore per il prodotto:
        /// se non sono dati per il prodotto i dati relativi al prezzoVENDITA 
        /// utilizza i dati relativi al prezzoNazionale(prezzo al pubblico)
        /// </summary>
        public string prezzo
        {
            // float.TryParse uses the current culture. With comma decimals, "70,00" gives 70 and
            // returns prezzoVendita; "0,00", "" or a negative value returns prezzoNazionale.
            get {
                float a;
                if (!float.TryParse(this.prezzoVendita, out a))
                {
                    return this.prezzoNazionale;
                }
                else
                {
                    if (a > 0f)
                        return this.prezzoVendita;
                    else
                        return this.prezzoNazionale;
                }
            }
            
        }

        public string ean;
        /// <summary>
        /// Restituisce un array di stringhe per l'utilizzo all'interno della listview
        /// </summary>
        public string[] array
        {
            // There are always 10 columns: primario, description, minsan, espositore,
            // prezzoNazionale, prezzoVendita, unit price, unit, copies, ean. "~" is prefixed to
            // values taken from user data and to a copy count other than 1. A free-text line puts
            // its text in column 1 and leaves ean empty.
            get 
            {
                if ( isFrase())
                    return new string[10] { primario,"~"+prezzoVendita,"","~" +espositore,
                        "", "", "", "",numCopy != 1 ? "~"+numCopy.ToString():numCopy.ToString(),"" };
                else
{                if (this.Personale == true)
                    return new string[10] { primario, descrizioneUser != "" ? "~" + descrizioneUser : descrizione, 
                        "~" + minsan, "~" + espositore, 
                        "~" + prezzoNazionale, "~" + prezzoVendita,
                        prezzoUNUser != "" ? "~" + prezzoUNUser : prezzoUN, unitaUser != "" ? "~" + unitaUser : unita
                        ,numCopy != 1 ? "~"+numCopy.ToString():numCopy.ToString(),ean }; 
                else
                    return new string[10] { primario, 
                        descrizioneUser != "" ? "~" + descrizioneUser : descrizione,
                        minsan, espositore, prezzoNazionale, prezzoVendita,
                        prezzoUNUser != "" ? "~" + prezzoUNUser : prezzoUN, 
                        unitaUser != "" ? "~" + unitaUser : unita,numCopy != 1 ? "~"+numCopy.ToString():numCopy.ToString()
                        ,ean };
}
            }
        }
        /// <summary>
        /// Contruttore di base per l'oggetto, Usato quando si aggiungono i dati ad una listview trascinando prodotti dalle griglie del database
        /// </summary>
        public DatiProdottiEtichette()
        {
            // Every string starts non-null, which isFrase and array need for their comparisons
            // with "". Personale starts false and numCopy starts at 1.
            this.attivo = true;
            this.primario = "123456789";
            this.descrizione = "Descrizione abcabc Descrizione 123123";
            this.descrizioneUser = "";
            this.minsan = "123456789";
            this.espositore = "";
            this.prezzoNazionale = "100,00";
            this.prezzoVendita = "70,00";
            this.prezzoUN = "10,00";
            this.prezzoUNUser = "";
            this.unita = "KG";
            this.unitaUser = "";
            this.ean = "";
            this.visualizza = true;
            this.numCopy = 1;
        }
        /// <summary>
        /// Contruttore di base per l'oggetto, accetta un array di stringhe, Usato quando si aggiungono i dati ad una listview trascinando prodotti dalle griglie del database
        /// </summary>
        public DatiProdottiEtichette(string[] s)
        {
            // s must have at least 10 elements; s[0] is ignored and s[1] to s[9] are read. The
            // order is shifted by one from the array property, so espositore comes from s[4] but
            // is written at index 3.
            this.attivo = true;
            this.primario = s[1];
            this.descrizione = s[2];
            this.descrizioneUser = "";
            this.minsan = s[3];
            this.espositore = s[4];
            this.prezzoNazionale = s[5];
            this.prezzoVendita = s[6];
            this.prezzoUN = s[7];
            this.prezzoUNUser = "";
            this.unita = s[8];
            this.ean = s[9];
            this.unitaUser = "";
            this.visualizza = true;
            this.numCopy = 1;
        }

    }
    #endregion
}
