/*
 * Keeps a local SQLite database of products, their ingredients, labels, one configuration row and
 * one user row. Each entity class maps to a table with the class name, and its public fields map
 * to columns of the same names. The constructor opens or creates the file and runs numbered
 * upgrade steps, each backed up first, until the stored version reaches the target. It then builds
 * one reusable parameterized command per operation from sample objects. New, Update, Get and
 * Delete copy fields into those shared commands or read columns back by field name. Suggestion
 * lists merge stored values with built-in lists.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Data;
using GarvoRo.Properties;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using System.Reflection;

namespace GarvoRo
{
    /// <summary>
    /// Every command field below is built once in connectDB and then reused. Each call overwrites
    /// the parameter values on the shared command, so values from one call stay in place until the
    /// next call replaces them. The public fields of each entity class must match its table columns
    /// one for one, because both the command text and the row readers are built from GetFields.
    /// </summary>
    public class Db
    {
        /// <summary>
        /// Connection shared by every command. connectDB assigns and opens it only while it is
        /// still null, and no method here closes it, so it stays open for the object's lifetime.
        /// </summary>
        public DbConnection db;
        /// <summary>
        /// Folder passed to the constructor. The database file garvoro.db and its numbered backup
        /// copies are created inside it.
        /// </summary>
        private string PathEtichette;
        /// <summary>
        /// Command created from the connection in connectDB. createTable reuses it and only changes
        /// its CommandText before each CREATE TABLE.
        /// </summary>
        private DbCommand cmdDb;

        /// <summary>
        /// Built-in lists filled at the end of connectDB. They live only in memory and are merged
        /// with stored values by the GetAll suggestion methods.
        /// </summary>
        public List<Immagine> imgs;
        public List<string> lst_sostanze;
        public List<string> lst_UM;
        public List<string> lst_preparazioni;

        public SQLiteCommand new_generale;
        public SQLiteCommand new_ingredienti;
        public SQLiteCommand new_etichetta;
        public SQLiteCommand get_all_generale;
        public SQLiteCommand get_all_ingredienti;
        public SQLiteCommand get_all_etichetta;
        public SQLiteCommand get_all_generale_param;
        public SQLiteCommand get_by_id_generale;
        public SQLiteCommand get_by_id_etichetta;
        public SQLiteCommand update_generale;
        public SQLiteCommand update_ingrediente;
        public SQLiteCommand update_etichetta;
        public SQLiteCommand new_conf;
        public SQLiteCommand new_user;
        public SQLiteCommand update_conf;
        public SQLiteCommand update_user;
        public SQLiteCommand get_by_id_conf;
        public SQLiteCommand get_by_id_user;
        public SQLiteCommand delete_by_id_generale;
        public SQLiteCommand delete_by_id_ingrediente;
        public SQLiteCommand delete_by_id_etichetta;
        public SQLiteCommand get_all_ingredienti_by_id;

        /// <summary>
        /// Label id used by the most products, set by the constructor from scegli_etichetta_pref.
        /// It stays -1 when no product exists.
        /// </summary>
        public long etichetta_preferita = -1;

        private List<string> lst_txt_ingr = new List<string>();
        
        private List<Ingrediente> lst_ingr = new List<Ingrediente>();

        /// <summary>
        /// The order matters. connectDB must finish first, because scegli_etichetta_pref reads
        /// products through get_all_generale and the ingredient query, and connectDB is what
        /// creates both.
        /// </summary>
        public Db(string path_etichette)
        {
            PathEtichette = path_etichette;
            connectDB();
            etichetta_preferita = scegli_etichetta_pref();
        }

        /***** per la feature delle stampe successive *****/
        private long scegli_etichetta_pref()
        {
            // For each product, counts how many products share its label id, using a double loop
            // over the same list. It keeps the id of the first product whose count is strictly
            // higher than the best so far. Example: label ids [3, 5, 3] give counts 2, 1, 2. The
            // first product sets 3 with max 2, and the third, also at 2, does not replace it, so 3
            // is returned. An empty table returns -1.
            long id_etich_pref = -1;
            int frequenza = 0; int max = 0;
            // GetAllProducts runs one ingredient query per product and fills every ingredient
            // list, but only generale.etichetta_id is read here.
            List<Prodotto> p = GetAllProducts();
            foreach (Prodotto prod in p)
            {
                // Reset for each outer product. The inner loop also counts the product itself, so
                // every count is at least 1, and max is at least 1 whenever the list is not empty.
                frequenza = 0;
                foreach (Prodotto _prod in p)
                {
                    if (_prod.generale.etichetta_id == prod.generale.etichetta_id)
                        frequenza++;
                }
                // Strictly greater, so an equal count later in the name-ordered list never
                // replaces the current choice; on ties the earliest product wins.
                if (frequenza > max)
                {
                    // Only the label id is kept, not the product. Two products with the same label
                    // id produce the same count, so it does not matter which of them set it.
                    id_etich_pref = prod.generale.etichetta_id;
                    max = frequenza;
                }
            }
            return id_etich_pref;
        }

        #region init dei cam
        /// <summary>
        /// Returns a new list on each call, holding the nineteen fixed preparation types. Entries
        /// are kept exactly as written, so one with a trailing space stays distinct from the same
        /// word without it in Contains checks and sorting.
        /// </summary>
        private List<string> InitPreparazioni()
        {
            List<string> lst_preparazioni = new List<string>(new string[] {   "Prep. liquide",
                        "Emulsioni ",
                        "Pomate",
                        "Polveri comp.",
                        "Cartine",
                        "Pillole",
                        "Boli",
                        "Suppositori",
                        "Fiale",
                        "Semp.Dispens.",
                        "Cachet",
                        "Sospensioni",
                        "Cerotti",
                        "Empiastri",
                        "Granuli",
                        "Pastiglie",
                        "Compresse",
                        "Capsule",
                        "Shampoo",});
            return lst_preparazioni;
        }
        /// <summary>
        /// Fixed unit codes appended by GetAllIngredienteUMProdotto after the stored units, without
        /// removing codes already present.
        /// </summary>
        private List<string> InitUm()
        {
            List<string> lst_um = new List<string>(new string[] {
                    "mg","ml","g","l","dg","dl","cc","cl"});
            return lst_um;
        }
        /// <summary>
        /// Fixed substance names offered as ingredient suggestions. The list is not deduplicated:
        /// several names appear twice and some end in a space. GetAllIngredienteProdotto appends it
        /// with AddRange after the stored names, so a repeated entry shows more than once in the
        /// suggestions.
        /// </summary>
        private List<string> InitSostanze()
        {
            List<string> lst_subst = new List<string>(new string[] {
                "Acido acetilsalicilico",
                "Acido ascorbico",
                "Acido benzoico",
                "Acido borico",
                "Acido citrico",
                "Acido cloridrico (diluito)",
                "Acido fosforico",
                "Acido glutammico",
                "Acido lattico",
                "Acido pirogallico",
                "Acido salicilico",
                "Acido tannico",
                "Acido tartarico",
                "Acido tricloro-acetico",
                "Acqua depurata",
                "Acqua sterile per preparazioni iniettatili",
                "Agar agar",
                "Alcool etilico a 95 gradi",
                "Allume",
                "Aloe polvere",
                "Altea (radice) polvere",
                "Altea estratto fluido",
                "Amido di mais",
                "Amido di riso",
                "Ammoniaca",
                "Ammonio carbonato",
                "Ammonio cloruro",
                "Ammonio solfoittiolato",
                "Anice",
                "Anice stellato",
                "Antimonio e potassio tartrato",
                "Argento nitrato",
                "Argento proteinato",
                "Atropina solfato",
                "Benzalconio cloruro",
                "Bergamotto essenza",
                "Bismuto canfocarbonato neutro",
                "Bismuto carbonato basico",
                "Bismuto nitrato basico (magistero)",
                "Bismuto salicilato basico",
                "Bismuto gallato basico",
                "Blu di metilene",
                "Boldo polvere",
                "Boldo estratto fluido",
                "Borace",
                "Bromoformio",
                "Burro di cacao",
                "Caffeina",
                "Caffeina e sodio benzoato",
                "Calcio carbonato (precipitato)",
                "Calcio cloruro (cristalli)",
                "Calcio fosfato bibasico",
                "Calcio glicerofosfato",
                "Calcio idrossido",
                "Calcio lattato",
                "Camomilla comune",
                "Canfora",
                "Caolino ",
                "Carbone attivo",
                "Carbone vegetale",
                "Carbonio tetracloruro",
                "Cascara estratto secco",
                "Cedro essenza",
                "Cera bianca",
                "China rossa corteccia",
                "China estratto fluido",
                "Chinidina solfato",
                "Chinina cloridrato",
                "Chinina solfato",
                "Cloralio idrato",
                "Cloroformio",
                "Codeina fosfato",
                "Collodio",
                "Creosoto",
                "Difenidramina",
                "Efedrina base",
                "Efedrina cloridrato",
                "Esametilentetramina (cristalli)",
                "Esametilentetramina anidro metilencitrato",
                "Etere etilico (anestetico)",
                "Eucaliptolo",
                "Eucalipto essenza",
                "Fenile salicilato",
                "Fenolftaleina",
                "Fenolo",
                "Fenolo liquido",
                "Ferro ridotto",
                "Finocchio essenza",
                "Formaldeide soluz.A acquosa al 40%",
                "Frangula estratto secco",
                "Garofano essenza",
                "Gelatina",
                "Genziana estratto fluido",
                "Genziana tintura",
                "Ginepro essenza",
                "Glicerina",
                "Glicole propilenico",
                "Glucosio",
                "Gomma adragante",
                "Gomma arabica",
                "Guaiacolo",
                "Iodio ",
                "Iodio soluzione alcoolica",
                "Iodoformio",
                "Ipecacuana (radice)",
                "Ipecacuana polvere titolata",
                "Ipecacuana estratto fluido",
                "Lanolina anidra",
                "Lattosio",
                "Lidocaina",
                "Lidocaina cloridrato",
                "Limone essenza",
                "Lino semi",
                "Lino farina",
                "Liquirizia",
                "Litio carbonato",
                "Magnesio carbonato",
                "Magnesio ossido",
                "Magnesio solfato eptaidrato",
                "Magnesio stearato",
                "Manna",
                "Mannitolo ",
                "Menta (foglie)",
                "Menta essenza",
                "Mentolo naturale",
                "Meprobamato",
                "Mercurio cloruro (sublim.A corrosivo)",
                "Mercurio ossido giallo",
                "Cloruro mercuroso",
                "Metile-p-idrossibenzoato",
                "Metile salicilato",
                "Metionina",
                "Morfina cloridrato",
                "Morfina solfato",
                "Niaouli essenza ",
                "Nicotinammide",
                "Nichetammide",
                "Noce vomica estratto fluido",
                "Olio di arachidi",
                "Olio di mandorle dolci",
                "Olio di oliva",
                "Olio di ricino",
                "Olio di sesamo",
                "Omatropina bromidrato",
                "Oppio polvere titolata",
                "Ossicodone cloridrato",
                "Ossigeno gassoso (litri)",
                "Ossigeno liquido (litri)",
                "Pancreatina",
                "Papaina",
                "Papaverina cloridrato",
                "Paracetamolo",
                "Paraffina solida",
                "Paraffina liquida",
                "Pepsina (1: 100)",
                "Perossido di idrogeno 100 vol.A",
                "Perossido di idrogeno 10 vol.A",
                "Pilocarpina cloridrato",
                "Pino essenza",
                "Pino gemme",
                "Piombo acetato",
                "Piperazina adipato",
                "Poligala",
                "Poligala estratto liquido",
                "Polivinilpirrolidone",
                "Potassio bromuro",
                "Potassio cloruro",
                "Potassio ioduro",
                "Potassio permanganato",
                "Potassio sulfoguaiacolato",
                "Procaina cloridrato",
                "Rabarbaro polvere",
                "Rabarbaro estratto fluido",
                "Ratania",
                "Resorcina",
                "Saccarina",
                "Saccarosio",
                "Senna foglia",
                "Senna frutti",
                "Sodio benzoato",
                "Sodio bicarbonato",
                "Sodio bromuro",
                "Sodio citrato",
                "Sodio cloruro",
                "Sodio fosfato bibasico",
                "Sodio glicerofosfato",
                "Sodio ioduro",
                "Sodio salicilato",
                "Sodio solfato anidro",
                "Sodio solfato decaidrato",
                "Sodio stearato",
                "Sodio e potassio tartrato",
                "Sodio tiosolfato",
                "Solfadiazina",
                "Solfaguanidina",
                "Solfamerazina",
                "Solfametazina",
                "Solfanilammide",
                "Solfo precipitato (magistero)",
                "Solfo sublimato (fiori)",
                "Sorbitolo puro",
                "Sorbitolo soluzione al 70%",
                "Spermaceti",
                "Stearina",
                "Stricnina nitrato",
                "Sulfatiazolo",
                "Talco",
                "Teobromina",
                "Teofillina",
                "Terpina idrata",
                "Timolo",
                "Valeriana polvere",
                "Valeriana tintura",
                "Vaselina bianca",
                "Zinco ossido",
                "Zinco solfato",
                "19-norandostenediolo",
                "19-norandrostenedione",
                "19-nortestosterone",
                "Acebutololo",
                "Acetazolamide",
                "Acido etacrinico",
                "Acth",
                "Adrenalina",
                "Alfentanile",
                "Alprenololo",
                "Amfepramone",
                "Amfetamine - derivati e complessi",
                "Amifenazolo",
                "Amiloride",
                "Amineptina",
                "Aminoglutetimide",
                "Anastrozolo",
                "Androstenedione",
                "Androstenodiolo",
                "Articaina",
                "Atenololo",
                "Bambuterolo",
                "Bendroflumetiazide",
                "Benzocaina",
                "Benzotiazide",
                "Betametasone",
                "Betaxololo",
                "Bisoprololo",
                "Bitolterolo",
                "Bolasterone",
                "Boldenone",
                "Brinzolamide",
                "Bromantan",
                "Budesonide",
                "Bumetanide",
                "Bunololo",
                "Bupivacaina",
                "Buprenorfina",
                "Buserelina",
                "Butizide",
                "Butorfanolo",
                "Canrenone",
                "Carfedon",
                "Carteololo",
                "Carvedilolo",
                "Catina",
                "Celiprololo",
                "Cetrorelix",
                "Chinetazone",
                "Ciclofenil",
                "Clenbuterolo",
                "Clobenzorex",
                "Clomifene",
                "Clortalidone",
                "Clostebol",
                "Cocaina",
                "Cortisone",
                "Cropropamide",
                "Crotetamide",
                "Danazolo",
                "Darpoietina",
                "Deflazacort",
                "Deidroclormetiltestosterone",
                "Deidroepiandrosterone",
                "Desametasone",
                "Desossicortone",
                "Destromoramide",
                "Dhea",
                "Diamorfina",
                "Diclofenamide",
                "Diidrotestosterone",
                "Dimetofrina",
                "Dobutamina",
                "Dopamina",
                "Drostanolone",
                "Epitestosterone",
                "Epoetina alfa",
                "Epoetina beta",
                "Eptaminolo",
                "Eritropoietina",
                "Eritropoietina alfa",
                "Eritropoietina beta",
                "Eroina",
                "Esmololo",
                "Etamivan",
                "Etidocaina",
                "Etilefrina",
                "Etilestrenolo",
                "Etozolina",
                "Exemestan",
                "Fencamfamina",
                "Fendimetrazina",
                "Fenetillina",
                "Fenfluramina",
                "Fenilpropanolamina",
                "Fenmetrazina",
                "Fenoldopam",
                "Fenoterolo",
                "Fenproporex",
                "Fenquizone",
                "Fentanil",
                "Fentermina",
                "Fludrocortisone",
                "Fluocortolone",
                "Fluossimesterone",
                "Fluprednisone",
                "Foledrina",
                "Follitropina alfa",
                "Follitropina beta",
                "Formebolone",
                "Formoterolo",
                "Furosemide",
                "Ganirelix",
                "Gestrinone",
                "Gonadorelina",
                "Gonadotropina corionica",
                "Goserelina",
                "Hgh",
                "Hhcg",
                "Ibopamina",
                "Idroclorotiazide",
                "Idrocodone",
                "Idrocortisone",
                "Idroflumetiazide",
                "Idromorfone",
                "Idrossietilamido",
                "Igf1",
                "Indapamide",
                "Indenololo",
                "Insulina aspart",
                "Insulina glargine",
                "Insulina isofano umana",
                "Insulina lispro",
                "Insulina umana",
                "Insulina zinco-umana",
                "Insuline di origine animale",
                "Insuline sintetiche",
                "Isoprenalina",
                "Istrelina",
                "Labetalolo",
                "Letrozolo",
                "Leuprorelina",
                "Levobunololo",
                "Levorfanolo",
                "Lh",
                "Lutropina alfa",
                "Mefenorex",
                "Mefentermina",
                "Menotropina",
                "Mepivacaina",
                "Mersalile",
                "Mesocarbo",
                "Mesterolone",
                "Metadone",
                "Metandienone",
                "Metandriolo",
                "Metenolone",
                "Metilclortiazide",
                "Metilefedrina",
                "Metilfenidato",
                "Metilprednisolone",
                "Metiltestosterone",
                "Metipranololo",
                "Metolazone",
                "Metoprololo",
                "Metossifenamina",
                "Mibolerone",
                "Midodrina",
                "Morfina",
                "Nadololo",
                "Nafarelina",
                "Nafazolina",
                "Nandrolone",
                "Nebivololo",
                "Niketamide",
                "Noradrenalina",
                "Norboletone",
                "Noretrandolone",
                "Norfenfluramina",
                "Orciprenalina",
                "Ossandrolone",
                "Ossicodone",
                "Ossimesterone",
                "Ossimetolone",
                "Ossimorfone",
                "Oxedrina",
                "Oximetazolina",
                "Oxprenololo",
                "Parametasone",
                "Pemolina",
                "Penbutololo",
                "Pentazocina",
                "Pentetrazolo",
                "Petidina",
                "Pindololo",
                "Pipradolo",
                "Pipradrolo",
                "Piretanide",
                "Politiazide",
                "Potassio canrenoato",
                "Prasterone",
                "Prednisolone",
                "Prednisone",
                "Prilocaina",
                "Probenecid",
                "Procaina",
                "Procaterolo",
                "Prolintano",
                "Propilesedrina",
                "Propranololo",
                "Pseudoefedrina",
                "Raloxifene",
                "Remifentanil",
                "Reproterolo",
                "Ritodrina",
                "Ropivacaina",
                "Salbutamolo",
                "Salmeterolo",
                "Selegilina",
                "Somatorelina",
                "Somatropina",
                "Sotalolo",
                "Spironolattone",
                "Stanozololo",
                "Stricnina",
                "Sulfentanil",
                "Tamoxifene",
                "Terbutalina",
                "Testosterone",
                "Tetracaina",
                "Tetracosactide",
                "Tetracosactide (acth)",
                "Tetrizolina",
                "Timololo",
                "Torasemide",
                "Toremifene",
                "Tramazolina",
                "Tranilcipromina",
                "Trenbolone",
                "Triamcinolone",
                "Triamterene",
                "Triclormetiazide",
                "Triptorelina",
                "Tuaminoeptano",
                "Urofollitropina",
                "Xilometazolina",
                "Xipamide",
                "Norandostenediolo (19)",
                "Norandrostenedione (19)",
                "Nortestosterone (19)",
                "Acamprosato calcico ",
                "Acebutololo cloridrato",
                "Aceclofenac",
                "Acetilcisteina",
                "Acetilcolina ",
                "Acetilcolina cloruro",
                "Acetildiidrocodeina ",
                "Aciclovir",
                "Acido amidotrizoico ",
                "Acido amminocaproico",
                "Acido chenodesossicolico",
                "Acido deidrocolico",
                "Acido folico",
                "Acido fusidico",
                "Acido iopanoico ",
                "Acido iotalamico",
                "Acido mefenamico",
                "Acido nalidixico",
                "Acido nicotinico",
                "Acido ossolinico ",
                "Acido tiaprofenico",
                "Acido tranexamico ",
                "Acido tricloroacetico",
                "Acido undecilenico",
                "Acido ursodesossicolico",
                "Acido valproico",
                "Acitretina ",
                "Aconitina",
                "Adenina",
                "Adenosina ",
                "Adrenalina cloridrato",
                "Adrenalina tartrato acido",
                "Ajmalina",
                "Ajmalina monoetanolato",
                "Alanina",
                "Albendazolo ",
                "Alcool isopropilico",
                "Alcuronio cloruro",
                "Alfacalcidolo ",
                "Alfentanile cloridrato ",
                "Alfuzosina cloridrato ",
                "Alofantrina idrocloruro",
                "Allobarbital",
                "Allopurinolo",
                "Alluminio cloruro esaidrato",
                "Alluminio ossido idrato",
                "Aloe",
                "Aloperidolo",
                "Aloperidolo decanoato ",
                "Alotano",
                "Alprazolam",
                "Alprenololo benzoato",
                "Alprenololo cloridrato",
                "Alprostadil",
                "Alteplase per preparazione iniettabile ",
                "Amantadina cloridrato ",
                "Ambroxolo cloridrato ",
                "Amfetamina solfato",
                "Amfotericina B ",
                "Amikacina",
                "Amikacina solfato",
                "Amile nitrito",
                "Amiloride cloridrato",
                "Aminofenazone",
                "Aminofillina",
                "Aminosidina solfato",
                "Amiodarone cloridrato ",
                "Amisulpride",
                "Amitriptilina cloridrato",
                "Amlodipina besilato",
                "Amobarbital",
                "Amobarbital sodico",
                "Amoxicillina",
                "Amoxicillina sodica ",
                "Amoxicillina triidrato",
                "Ampicillina",
                "Ampicillina sodica",
                "Ampicillina triidrato",
                "Antazolina cloruro",
                "Antazolina solfato ",
                "Antitrombina III umana concentrata ",
                "Apomorfina cloridrato ",
                "Aprotinina ",
                "Arginina",
                "Arginina cloridrato",
                "Ascorbile palmitato",
                "Astemizolo",
                "Atracurio besilato",
                "Azatioprina ",
                "Bacampicillina cloridrato",
                "Bacitracina ",
                "Bacitracina zinco ",
                "Baclofene",
                "Bambuterolo cloridrato ",
                "Barbital",
                "Barbital sodico",
                "Beclometasone dipropionato ",
                "Belladonna estratto secco",
                "Belladonna foglia",
                "Benfluorex cloridrato",
                "Benperidolo ",
                "Benserazide cloridrato ",
                "Benzbromarone",
                "Benzetonio cloruro",
                "Benzilpenicillina benzatinica",
                "Benzilpenicillina potassica ",
                "Benzilpenicillina sodica",
                "Benzilpenicillina procainica",
                "Benzoile perossido idrato",
                "Betacarotene",
                "Betaistina mesilato",
                "Betametasone acetato",
                "Betametasone dipropionato ",
                "Betametasone sodio fosfato",
                "Betametasone valerato",
                "Betanidina solfato ",
                "Betaxololo cloridrato",
                "Bezafibrato",
                "Bifonazolo",
                "Biotina",
                "Biperidene cloridrato",
                "Bisacodile",
                "Bleomicina solfato",
                "Bralobarbital",
                "Bromazepam ",
                "Bromexina cloridrato",
                "Bromfeniramina maleato",
                "Bromocriptina mesilato ",
                "Bromosolfoftaleina sodica ",
                "Bromperidolo ",
                "Bromperidolo decanoato",
                "Bufexamac",
                "Buflomedil cloridrato",
                "Bumetanide ",
                "Bupivacaina cloridrato ",
                "Buprenorfina cloridrato ",
                "Busulfano ",
                "Butalbarbital",
                "Butobarbital",
                "Calcifediolo ",
                "Calciferolo",
                "Calcio bromuro",
                "Calcio cloruro",
                "Calcio dobesilato monoidrato",
                "Calcio folinato",
                "Calcio fosfato dibasico",
                "Calcio fosfato tribasico",
                "Calcio gluconato",
                "Calcio p-aminosalicilato",
                "Calcio pantotenato",
                "Calcitonina di salmone",
                "Calcitonina porcina",
                "Calcitriolo",
                "Canfora racemica",
                "Captopril",
                "Carbacolo",
                "Carbamazepina ",
                "Carbarsone",
                "Carbasalato calcico",
                "Carbenicillina ",
                "Carbenicillina sodica ",
                "Carbidopa",
                "Carbimazolo",
                "Carbocisteina",
                "Carboplatino",
                "Carisoprodolo ",
                "Carmustina",
                "Cascara sagrada estratto fluido",
                "Cefaclor",
                "Cefadroxile",
                "Cefadroxile monoidrato ",
                "Cefalexina",
                "Cefalexina sodica",
                "Cefaloridina",
                "Cefalotina",
                "Cefalotina sodica ",
                "Cefamandolo nafato",
                "Cefapirina",
                "Cefapirina sodica ",
                "Cefatrizina glicolepropilenico",
                "Cefazolina",
                "Cefazolina sodica ",
                "Cefixima",
                "Cefoperazone sodico",
                "Cefotaxima sodica",
                "Cefoxitina sodica",
                "Cefradina",
                "Ceftazidima",
                "Ceftriaxone disodico",
                "Cefuroxima acetile ",
                "Cetilpiridinio cloruro",
                "Cetirizina dicloridrato",
                "Cetrimide",
                "Chimotripsina",
                "Cianocobalamina",
                "Ciclizina cloridrato",
                "Ciclobarbital",
                "Ciclofosfamide ",
                "Ciclopentolato cloridrato",
                "Ciclopirox olamina",
                "Ciclopropano",
                "Cicloserina",
                "Ciclosporina ",
                "Cilastatina sodica",
                "Cilazapril",
                "Cimetidina ",
                "Cincocaina cloridrato",
                "Cincofene",
                "Cinnarizina",
                "Ciproeptadina cloridrato",
                "Ciprofloxacina",
                "Ciproterone acetato ",
                "Cisapride tartrato",
                "Cisplatino",
                "Cistina",
                "Citarabina ",
                "Clebopride malato",
                "Clemastina fumarato",
                "Clenbuterolo cloridrato",
                "Clindamicina",
                "Clindamicina cloridrato",
                "Clindamicina fosfato ",
                "Clobetasone butirrato",
                "Clofenotano ",
                "Clofibrato",
                "Clomifene citrato",
                "Clomipramina cloridrato",
                "Clonazepam",
                "Clonidina cloridrato ",
                "Clorambucile",
                "Cloramfenicolo",
                "Cloramfenicolo palmitato",
                "Cloramfenicolo sodio succinato",
                "Cloramina",
                "Clorazepato dipotassico",
                "Clorciclizina cloridrato",
                "Clordiazepossido ",
                "Clordiazepossido cloridrato",
                "Clorexidina acetato",
                "Clorexidina dicloridrato",
                "Clorexidina gluconato",
                "Clorexidina diacetato",
                "Clorfenamina maleato ",
                "Cloridrato",
                "Clorochina fosfato",
                "Clorotiazide",
                "Clorpromazina cloridrato",
                "Clorpropamide",
                "Clorprotixene cloridrato",
                "Clortetraciclina cloridrato",
                "Clotrimazolo",
                "Cloxacillina",
                "Cloxacillina sodica",
                "Clozapina",
                "Codeina ",
                "Codeina cloridrato diidrato",
                "Codeina fosfato sesquidrato",
                "Codeina fosfato emiidrato ",
                "Colchicina",
                "Colecalciferolo",
                "Colecalciferolo dispersibile in acqua",
                "Colina cloruro",
                "Colistina solfato ",
                "Corticotropina",
                "Cortisone acetato",
                "Crotamiton",
                "Dalteparina sodica",
                "Dapsone",
                "Daunorubicina cloridrato",
                "Decametonio ioduro",
                "Deferoxamina mesilato",
                "Demeclociclina",
                "Deptoprina citrato",
                "Dequalinio cloruro",
                "Desametasone acetato ",
                "Desametasone sodio fosfato",
                "Desclorfeniramina maleato",
                "Desipramina cloridrato ",
                "Deslanoside",
                "Desmopressina",
                "Desossicorticosterone acetato",
                "Destrano per iniezione",
                "Destrometorfano bromidrato",
                "Destromoramide tartrato",
                "Destropropoxifene",
                "Destropropoxifene cloridrato",
                "Dexpantenolo ",
                "Dextrano 1 per preparazioni iniettabili",
                "Diazepam ",
                "Diazossido ",
                "Dicicloverina cloridrato",
                "Diclofenac potassio",
                "Diclofenac sodico ",
                "Dicloxacillina",
                "Dicloxacillina sodica ",
                "Dienestrolo ",
                "Dietilamide nicotinica",
                "Dietilcarbamazina citrato ",
                "Dietilstilbestrolo ",
                "Difenidramina cloridrato",
                "Difenoxilato cloridrato (con atropina)",
                "Diflunisal ",
                "Digitale foglia ",
                "Digitossina ",
                "Digossina ",
                "Diidralazina solfato (idrato)",
                "Diidrocodeina",
                "Diidroergocristina mesilato",
                "Diidroergotamina cloridrato ",
                "Diidroergotamina tartrato ",
                "Diidrostreptomicina solfato",
                "Diltiazem cloridrato",
                "Dimenidrinato",
                "Dimentidene maleato",
                "Dimercaprolo",
                "Dimeticone",
                "Dimetilsolfossido",
                "Dinoprost trometamolo",
                "Dinoprostone ",
                "Dipiridamolo ",
                "Diprofillina",
                "Diritromicina",
                "Disopiramide ",
                "Disopiramide fosfato",
                "Disulfiram ",
                "Ditranolo",
                "Dobutamina cloridrato",
                "Docusato sodico",
                "Domperidone",
                "Dopamina cloridrato",
                "Dosulepina cloridrato ",
                "Doxapram cloridrato",
                "Doxilamina succinato",
                "Doxorubicina cloridrato",
                "Doxepina cloridrato",
                "Doxiciclina",
                "Doxiciclina iclato ",
                "Droperidolo",
                "Econazolo nitrato ",
                "Efedrina racemica cloridrato ",
                "Emetina cloridrato pentaidrato ",
                "Enalapril maleato",
                "Enoxaparina sodica",
                "Enoxolone",
                "Eparina calcica",
                "Eparina sodica",
                "Epirubicina cloridrato ",
                "Eptabarbital",
                "Ergometrina maleato",
                "Ergotamina tartrato",
                "Eritromicina",
                "Eritromicina estolato",
                "Eritromicina etilsuccinato ",
                "Eritromicina lattobionato",
                "Eritromicina stearato ",
                "Eritropoietina soluzione concentrata",
                "Esametilentetrammina",
                "Esetidina",
                "Esilresorcina",
                "Esilresorcinolo",
                "Esobarbital",
                "Esteri etilici degli acidi omega-3 ",
                "Estradiolo benzoato",
                "Estradiolo emiidrato",
                "Estradiolo valerato",
                "Estriolo ",
                "Estrogeni coniugati",
                "Estrone ",
                "Etambutolo",
                "Etambutolo cloridrato ",
                "Etamsilato ",
                "Etere",
                "Etilbiscumacetato",
                "Etilefrina cloridrato",
                "Etilmorfina cloridrato",
                "Etinamato",
                "Etinilestradiolo",
                "Etionamide",
                "Etisterone",
                "Etodolac",
                "Etofenamato",
                "Etofillina",
                "Etomidato",
                "Etoposide",
                "Etosuccimide",
                "Etretinato ",
                "Eugenolo",
                "Famotidina",
                "Felce maschio estratto",
                "Felodipina",
                "Fenacetina",
                "Fenazone",
                "Fenbufen ",
                "Fenilbutazone",
                "Fenilalanina",
                "Fenilefrina",
                "Fenilefrina cloridrato ",
                "Fenilpropanolamina cloridrato ",
                "Feniramina maleato ",
                "Fenitoina",
                "Fenitoina sodica",
                "Fenobarbital",
                "Fenobarbital sodico",
                "Fenofibrato",
                "Fenolsolfonftaleina",
                "Fenossietanolo",
                "Fenossimetilpenicillina",
                "Fenoterolo bromidrato",
                "Fenticonazolo nitrato",
                "Fentolamina mesilato",
                "Ferro citrato ammoniacale",
                "Ferroso fumarato",
                "Ferroso gluconato",
                "Ferroso solfato",
                "Fisostigmina salicilato ",
                "Fisostigmina solfato",
                "Fitomenadione",
                "Flecainide",
                "Flucitosina ",
                "Flucloxacillina sodica",
                "Fludrocortisone acetato ",
                "Flufenazina cloridrato",
                "Flufenazina decanoato",
                "Flufenazina enantato",
                "Flumazenil",
                "Flumequina",
                "Flumetasone pivalato",
                "Flunitrazepam ",
                "Fluocinolone acetonide",
                "Fluocortolone pivalato",
                "Fluoresceina sodica ",
                "Fluorouracile",
                "Fluoxetina cloridrato",
                "Flurazepam monocloridrato",
                "Flurbiprofen",
                "Flutamide",
                "Folcodina",
                "Foscarnet sodico esaidrato",
                "Fosfomicina calcica",
                "Fosfomicina calcica monoidrato",
                "Fosfomicina sodica",
                "Fosfomicina trometamolo",
                "Framicetina solfato",
                "Frangola estratto fluido",
                "Ftalilsulfatiazolo",
                "Furazolidone",
                "Furosemide ",
                "G-strofantina",
                "Gallamina triiodoetilato ",
                "Gentamicina ",
                "Gentamicina solfato",
                "Giusquiamo foglia",
                "Giusquiamo estratto fluido",
                "Glibenclamide",
                "Glicerolo trinitrato soluzione",
                "Glicina",
                "Gliclazide",
                "Glipizide",
                "Glucagone",
                "Glutetimide",
                "Gonadorelina acetato",
                "Gonadotropina corionica",
                "Gonadotropina corionica umana",
                "Gramicidina (in associazione)",
                "Griseofulvina",
                "Guaifenesina",
                "Guanetidina monosolfato ",
                "Guar galattomannano ",
                "Ialuronidasi",
                "Ibuprofene",
                "Ictammolo",
                "Idoxuridina",
                "Idralazina cloridrato",
                "Idraste estratto fluido",
                "Idrastina cloridrato",
                "Idrocortisone sodio succinato",
                "Idrossietil salicilato",
                "Idroxizina cloridrato",
                "Idroxocobalamina",
                "Idroxocobalamina acetato",
                "Ifosfamide ",
                "Imipenem",
                "Imipramina cloridrato",
                "Immunoglobulina umana anti-epatite B per uso endovenoso",
                "Indometacina",
                "Insulina",
                "Insulina protamina zinco",
                "Interferone alfa- 2-a soluzione concentrata",
                "Interferone alfa- 2-b soluzione concentrata",
                "Interferone gamma-1b soluzione concentrata",
                "Iodo clorossichinolina",
                "Ioexolo",
                "Iopamidolo ",
                "Iosciamina solfato",
                "Ioscina butilbtomuro",
                "Ipecacuana polvere o estratto fluido ",
                "Ipofisi posteriore polvere",
                "Ipratropio bromuro",
                "Isoconazolo",
                "Isoconazolo nitrato",
                "Isoleucina",
                "Isoniazide",
                "Isoprenalina cloridrato",
                "Isoprenalina solfato",
                "Isosorbide dinitrato",
                "Isosorbide mononitrato diluito",
                "Isotretinoina",
                "Isoxsuprina cloridrato",
                "Itraconazolo",
                "Ivermectina ",
                "Kanamicina solfato",
                "Ketamina cloridrato",
                "Ketoconazolo",
                "Ketoprofene",
                "Labetalolo cloridrato",
                "Lanatoside C",
                "Lattitolo monoidrato ",
                "Lattulosio",
                "Lattulosio soluzione",
                "Lefetamina",
                "Leucina",
                "Levamisolo cloridrato",
                "Levocabastina cloridrato",
                "Levocarnitina",
                "Levodopa ",
                "Levodropropizina",
                "Levomepromazina cloridrato",
                "Levomepromazina maleato",
                "Levonorgestrel",
                "Levotiroxina sodica",
                "Limeciclina",
                "Lincomicina ",
                "Lincomicina cloridrato ",
                "Lindano",
                "Linestrenolo",
                "Liotironina ",
                "Lipressina",
                "Lisinopril diidrato",
                "Litio citrato",
                "Lobelina cloridrato ",
                "Lomustina",
                "Loperamide cloridrato",
                "Lorajmina cloridrato",
                "Lorazepam",
                "Lovastatina",
                "Magaldrato",
                "Magnesio cloruro",
                "Magnesio solfato",
                "Magnesio trisilicato",
                "Malathion",
                "Maprotilina cloridrato",
                "Mazindolo",
                "Mebendazolo",
                "Meclozina cloridrato ",
                "Medrossiprogesterone acetato",
                "Mefenesina",
                "Mefloquina cloridrato ",
                "Menadione",
                "Mepacrina",
                "Mepacrina cloridrato",
                "Meperidina cloridrato",
                "Mepiramina maleato",
                "Mepivacaina cloridrato",
                "Meprobamato",
                "Merbromina",
                "Mercaptopurina ",
                "Mercurio fenilnitrato",
                "Mercuroso cloruro",
                "Mestranolo ",
                "Metacolina cloruro",
                "Metadone cloridrato",
                "Metamizolo sodico ",
                "Metaqualone",
                "Metenamina",
                "Metformina cloridrato",
                "Meticillina sodica",
                "Metilatropina bromuro",
                "Metilatropina nitrato",
                "Metildopa",
                "Metilfenobarbital",
                "Metilprednisolone acetato ",
                "Metilprednisolone idrogeno succinato",
                "Metilscopolamina nitrato",
                "Metiltiouracile",
                "Metimazolo",
                "dl-Metionina",
                "Metiprilone",
                "Metixene cloridrato",
                "Metoclopramide ",
                "Metoprololo tartrato",
                "Metotrexato",
                "Metronidazolo ",
                "Metrifonato",
                "Metronidazolo benzoato ",
                "Mexiletina cloridrato",
                "Mianserina cloridrato",
                "Miconazolo nitrato",
                "Midazolam",
                "Minociclina cloridrato",
                "Minoxidil",
                "Mitoxantrone cloridrato",
                "Mometasone furoato",
                "Mupirocina",
                "Mupirocina calcica",
                "Nabumetone",
                "Nadroparina calcica",
                "Nafazolina cloridrato",
                "Nafazolina nitrato",
                "Nalorfina bromidrato",
                "Naloxone cloridrato",
                "Naproxene",
                "Neoarsfenamina",
                "Neomicina solfato",
                "Neostigmina metilso",
                "Neostigmina bromuro",
                "Netilmicina solfato",
                "Nicetamide",
                "Niclosamide",
                "Nicotina",
                "Nicotinamide",
                "Nifedipina ",
                "Nimesulide",
                "Nimodipina",
                "Nimorazolo",
                "Niridazolo ",
                "Nistatina",
                "Nitrazepam",
                "Nitrendipina",
                "Nitrofurale",
                "Nitrofurantoina",
                "Nitrofural",
                "Nitroglicerina",
                "Nizatidina",
                "Noce vomica polvere",
                "Noce vomica tintura",
                "Nomegestrol acetato ",
                "Noradrenalina cloridrato ",
                "Noradrenalina tartrato ",
                "Noretandrolone",
                "Noretinodrel ",
                "Noretisterone ",
                "Noretisterone acetato ",
                "Norfloxacina",
                "Norgestrel ",
                "Nortriptilina cloridrato",
                "Noscapina",
                "Noscapina cloridrato",
                "Novobiocina sodica",
                "Octatropina metilbromuro",
                "Ofloxacina",
                "Olsalazina sodico",
                "Omatropina metilbromuro",
                "Omeprazolo sodico",
                "Oppio polvere",
                "Orciprenalina solfato",
                "Orfenadrina citrato",
                "Orfenadrina cloridrato",
                "Ossibuprocaina cloridrato",
                "Ossibutinina cloridrato",
                "Ossigeno",
                "Ossimetazolina cloridrato",
                "Ouabaina ",
                "Oxazepam",
                "Oxicodone cloridrato ",
                "Oxifenbutazone ",
                "Oxitetraciclina diidrato",
                "Oxitetraciclina cloridrato",
                "Oxitocina ",
                "Oxprenololo cloridrato",
                "Pancreas polvere",
                "Pancuronio bromuro",
                "Paraldeide",
                "Parnaparina sodica",
                "Pefloxacina mesilato diidrato",
                "Penbutololo solfato",
                "Penicillamina",
                "Pentachina fosfato",
                "Pentaeritrile tetranitrato diluito",
                "Pentametilentetrazolo",
                "Pentamidina diisetionato",
                "Pentazocina cloridrato",
                "Pentobarbital",
                "Pentobarbital sodico",
                "Pentossiverina idrogeno citrato",
                "Pentoxifillina",
                "Perfenazina",
                "Pergolide mesilato",
                "Petidina cloridrato",
                "Picotamide monoidrato",
                "Picrotossina",
                "Pilocarpina nitrato",
                "Pimozide",
                "Pipenzolato bromuro",
                "Piperacillina",
                "Piperacillina sodica",
                "Piperazina citrato ",
                "Piperazina idrato",
                "Pirazinamide",
                "Pirenzepina dicloridrato ",
                "Piridossina cloridrato",
                "Piridostigmina bromuro",
                "Pirimetamina",
                "Piroxicam",
                "Pivampicillina",
                "Pivmecillina cloridrato",
                "Podofillina",
                "Poligala radice",
                "Polimixina B solfato",
                "Polvere del Dover",
                "Potassio clavulanato",
                "Potassio solfoguaiacolato",
                "Povidone-iodio",
                "Pralidossima metilsolfato ",
                "Prazepam",
                "Praziquantel",
                "Prazosin cloridrato",
                "Prednicarbato",
                "Prednisolone acetato",
                "Prednisolone sodio fosfato",
                "Prilocaina ",
                "Prilocaina cloridrato ",
                "Primachina fosfato",
                "Primidone",
                "Procainamide cloridrato",
                "Proclorperazina",
                "Proclorperazina maleato ",
                "Progesterone",
                "Proguanile cloridrato",
                "Prolina",
                "Promazina cloridrato",
                "Prometazina cloridrato",
                "Propacetamolo cloridrato ",
                "Propantelina bromuro",
                "Propifenazone",
                "Propiltiouracile",
                "Propofol",
                "Propranololo cloridrato ",
                "Protamina cloridrato",
                "Protamina solfato ",
                "Protirelina",
                "Proxifillina",
                "Pseudoefedrina cloridrato",
                "Ramipril",
                "Ranitidina cloridrato",
                "Ratania radice",
                "Rauwolfia serpentina (polvere)",
                "Reserpina",
                "Retinolo",
                "Riboflavina sodio fosfato",
                "Rifamicina",
                "Rifamicina sale di sodio",
                "Rifampicina",
                "Risperidone ",
                "Rolitetraciclina",
                "Roxitromicina",
                "RRR-alfa-Tocoferil acetato",
                "RRR-alfa-Tocoferolo",
                "RRR-alfa-Tocoferil idrogenosuccinato",
                "DL-alfa-Tocoferil idrogenosuccinato",
                "Salbutamolo",
                "Salbutamolo solfato",
                "Santonina",
                "Scopolamina bromidrato",
                "Scopolamina butilbromuro ",
                "Secbutobarbital",
                "Secobarbital",
                "Segale cornuta",
                "Selegilina cloridrato",
                "Selenio disolfuro",
                "Senna",
                "Serina",
                "Simeticone",
                "Simvastatina",
                "Sinefrina tartrato",
                "Sobrerolo",
                "Sodio alendronato ",
                "Sodio amidotrizoato",
                "Sodio calcioedetato",
                "Sodio colistimetato ",
                "Sodio cromoglicato",
                "Sodio deidrocolato",
                "Sodio edetato",
                "Sodio fluoruro",
                "Sodio fosfato dibasico",
                "Sodio ialuronato",
                "Sodio indigotindisolfonato",
                "Sodio metilarsinato",
                "Sodio molibdato diidrato ",
                "Sodio nitrito",
                "Sodio nitroprussiato",
                "Sodio p-aminosalicilato",
                "Sodio picosolfato",
                "Sodio solfato",
                "Sodio stibogluconato",
                "Sodio valproato",
                "Solapsone ",
                "Solfarsfenamina",
                "Solfisomidina",
                "Solfo precipitato",
                "Solfo sublimato",
                "Somatostatina",
                "Somatotropina umana",
                "Sorbitolo",
                "Sparteina solfato",
                "Spectinomicina ",
                "Spectinomicina cloridrato ",
                "Spiramicina",
                "Stibofene",
                "Stilbestrolo ",
                "Stramonio foglia",
                "Stramonio polvere",
                "Streptochinasi ",
                "Streptomicina solfato",
                "Strofantina K",
                "Succinilcolina cloruro",
                "Succinilsulfatiazolo",
                "Sufentanil citrato",
                "Sulfacetamide sodica",
                "Sulfadiazina",
                "Sulfadimetoxina",
                "Sulfadimidina",
                "Sulfadoxina",
                "Sulfafurazolo",
                "Sulfaguanidina",
                "Sulfamerazina",
                "Sulfametizolo",
                "Sulfametopirazina",
                "Sulfametoxazolo",
                "Sulfametoxipiridazina",
                "Sulfasalazina",
                "Sulfinpirazone",
                "Sulindac",
                "Sulpiride",
                "Sumatriptan succinato",
                "Suramina sodica",
                "Suxametonio cloridrato",
                "Suxibuzone",
                "Tamoxifene citrato",
                "Tecnezio (99m Tc) gluconato p.i.",
                "Temazepam",
                "Tenoxicam",
                "Teofillina-etilendiammina",
                "Teofillina monoidrata",
                "Terbutalina solfato",
                "Terconazolo",
                "Terfenadina",
                "Terpina idrata",
                "Tetracaina cloridrato",
                "Tetraciclina",
                "Tetraciclina cloridrato",
                "Tetrazepam",
                "Tiabendazolo",
                "Tiamfenicolo",
                "Tiamfenicolo glicinato sodico",
                "Tiamina cloridrato",
                "Tiamina nitrato",
                "Tiapride cloridrato",
                "Ticarcillina sodica",
                "Ticlopidina cloridrato",
                "Timololo maleato ",
                "Tinidazolo",
                "Tinzaparina sodica",
                "Tiomersal",
                "Tiopentale sodico",
                "Tioridazina cloridrato ",
                "Tiroide secca",
                "Tiroxina ",
                "Tobramicina",
                "Tolazolina cloridrato",
                "Tolbutamide",
                "Tolnaftato",
                "Tomazepam",
                "Trapidil",
                "Tretinoina",
                "Triamcinolone acetonide",
                "Triamcinolone esacetonide",
                "Triesifendile cloridrato",
                "Trifluoperazina ",
                "Trifluoperazina cloridrato ",
                "Triflusal",
                "Trigliceridi di acidi omega 3",
                "Triiodotironina sodica",
                "Trimetadione",
                "Trimetafano camsilato",
                "Trimetoprim ",
                "Trimipramina maleato",
                "Triparsamide ",
                "Tripsina",
                "Triptofano ",
                "Trolamina",
                "Trometamolo",
                "Tropicamide",
                "Tubocurarina cloruro",
                "Ubidecarenone",
                "Urea",
                "Uretano",
                "Urochinasi",
                "Valeriana estratto idroalcoolico molle",
                "Valina",
                "Vancomicina cloridrato",
                "Vasopressina",
                "Verapamil cloridrato",
                "Vinblastina solfato ",
                "Vincristina solfato ",
                "Vindesina solfato",
                "Violetto di genziana ",
                "Vitamina A ",
                "Vitamina E acetato",
                "Warfarin sodico ",
                "Warfarin sodico clatrato",
                "Xilometazolina cloridrato",
                "Xiloso",
                "Zidovudina",
                "Zinco acetato diidrato",
                "Zinco cloruro",
                "Zinco undecilenato",
                "Zolfo",
                "Zolpidem tartrato",
                "Zopiclone",
                "Zuclopentixolo decanoato",
                "Adrafinile",
                "Amfetaminile",
                "Benzfetamina",
                "Dimetilamfetamina",
                "Etilamfetamina",
                "Furfenorex",
                "Metamfetamina",
                "Metilamfetamina",
                "Metilendiossiamfetamina",
                "Modafinile",
                "Paraidrossiamfetamina",
                "Androstadienone",
                "Boldione",
                "Delta1-androspene-3,17-dione",
                "Drostanediolo",
                "4-idrossitestosterone",
                "4-idrossi-19-nortestosterone",
                "Mestanolone",
                "Oxabolone",
                "Quinbolone",
                "Stenbolone",
                "1-testosterone ( delta1-diidro-testosterone )",
                "Zeranol",
                "Clorotiazide",

        });
            return lst_subst;
        }
        /// <summary>
        /// Each entry pairs a display string with a key string passed to the Immagine constructor.
        /// The list is created once in connectDB, and GetAllImmProdotto hands out that same
        /// instance. A few keys appear on two entries, so a key does not identify a single display
        /// string.
        /// </summary>
        private List<Immagine> InitImg()
        {
            List<Immagine> lst_imgs = new List<Immagine>(new Immagine[] {
                new Immagine("Abies alba Miller","koeh_001"),
                new Immagine("Abrus precatorius L.","koeh_002"),
                new Immagine("Acacia catechu (L. f.) Willd.","koeh_003"),
                new Immagine("Acacia senegal (L.) Willd.","koeh_004"),
                new Immagine("Achillea millefolium L.","koeh_149"),
                new Immagine("Acokanthera abyssinica K. Schum.","koeh_150"),
                new Immagine("Aconitum ferox Wall. ex Ser.","koeh_005"),
                new Immagine("Aconitum napellus L.","koeh_151"),
                new Immagine("Acorus calamus L.","koeh_006"),
                new Immagine("Adonis vernalis L.","koeh_152"),
                new Immagine("Aethusa cynapium L.","koeh_153"),
                new Immagine("Agathis dammara (Lamb.) Rich.","koeh_154"),
                new Immagine("Agathosma betulina (P. J.  Bergius) Pillans","koeh_020"),
                new Immagine("Alcea rosea  L.","koeh_009"),
                new Immagine("Aloe succotrina Lam.","koeh_007"),
                new Immagine("Alpinia officinarum Hance","koeh_155"),
                new Immagine("Althaea officinalis L.","koeh_008"),
                new Immagine("Anacardium occidentale L.","koeh_010"),
                new Immagine("Anacyclus pyrethrum (L.) Link","koeh_011"),
                new Immagine("Anamirta cocculus (L.) Wight &  Arn.","koeh_156"),
                new Immagine("Angelica archangelica  L.","koeh_157"),
                new Immagine("Anthemis arvensis L.","koeh_158"),
                new Immagine("Anthemis cotula L.","koeh_159"),
                new Immagine("Anthriscus sylvestris (L.) Hoffm.","koeh_160"),
                new Immagine("Arachis hypogaea L.","koeh_161"),
                new Immagine("Artemisia absinthium L.","koeh_162"),
                new Immagine("Artemisia cina O. Berg","koeh_163"),
                new Immagine("Arctostaphylos uva-ursi (L.) Spreng.","koeh_013"),
                new Immagine("Areca catechu L.","koeh_014"),
                new Immagine("Arnica montana L.","koeh_015"),
                new Immagine("Artemisia vulgaris L","koeh_016"),
                new Immagine("Aspidosperma quebracho-blanco  Schltdl.","koeh_017"),
                new Immagine("Astragalus adscendens  Boiss. & Hausskn.","koeh_164"),
                new Immagine("Atropa  belladonna L.","koeh_018"),
                new Immagine("Beta vulgaris  var. rapa Dum.","koeh_165"),
                new Immagine("Betula  lenta L.","koeh_021"),
                new Immagine("Boswellia sacra  Flueck.","koeh_022"),
                new Immagine("Brassica juncea  (L.) Czern.","koeh_166"),
                new Immagine("Brassica napus  L. var. napus","koeh_167"),
                new Immagine("Brassica  nigra (L.) W. D. J. Koch","koeh_168"),
                new Immagine("Calendula  officinalis L.","koeh_024"),
                new Immagine("Camellia  sinensis (L.) Kuntze var. sinensis","koeh_025"),
                new Immagine("Canarium indicum L.","koeh_169"),
                new Immagine("Cannabis sativa L.","koeh_026"),
                new Immagine("Capsicum annuum L.","koeh_027"),
                new Immagine("Carex arenaria L.","koeh_170"),
                new Immagine("Carica papaya L. (whole plant,  flowers)","koeh_028"),
                new Immagine("Carica papaya L.  (whole plant, fruits)","koeh_029"),
                new Immagine("Carum  carvi L.","koeh_171"),
                new Immagine("Castanea sativa  Mill.","koeh_172"),
                new Immagine("Castilloa elastica  Cerv.","koeh_173"),
                new Immagine("Centaurium erythraea  Rafn.","koeh_058"),
                new Immagine("Cerbera lactaria  Buch.-Ham. ex D. Dietrich","koeh_174"),
                new Immagine("Cerbera  tanghin Hook.","koeh_175"),
                new Immagine("Cetraria  islandica Acharius","koeh_032"),
                new Immagine("Chamaemelum  nobile (L.) All.","koeh_012"),
                new Immagine("Chaerophyllum  bulbosum L.","koeh_176"),
                new Immagine("Chelidonium  majus L.","koeh_033"),
                new Immagine("Chondrus crispus  Lyngb.","koeh_034"),
                new Immagine("Cicuta virosa L.","koeh_038"),
                new Immagine("Cinchona calisaya Wedd.","koeh_178"),
                new Immagine("Cinchona officinalis L.","koeh_179"),
                new Immagine("Cinchona pubescens Vahl.","koeh_180"),
                new Immagine("Cinnamomum aromaticum Nees","koeh_039"),
                new Immagine("Cinnamomum camphora (L.) J. Presl","koeh_181"),
                new Immagine("Cinnamomum verum J. Presl","koeh_182"),
                new Immagine("Citrullus colocynthis (L.)  Schrad.","koeh_040"),
                new Immagine("Citrus aurantium L.","koeh_042"),
                new Immagine("Citrus limon (L.) Burm. f.","koeh_041"),
                new Immagine("Citrus bergamia Risso &  Poit.","koeh_183"),
                new Immagine("Claviceps purpurea","koeh_184"),
                new Immagine("Cnicus benedictus L.","koeh_043"),
                new Immagine("Cochlearia officinalis L.","koeh_185"),
                new Immagine("Cocos nucifera L. (1)","koeh_186"),
                new Immagine("Cocos nucifera L. (2)","koeh_187"),
                new Immagine("Coffea arabica L.","koeh_188"),
                new Immagine("Cola acuminata (P. Beauv.) Schott  & Endl. (1)","koeh_189"),
                new Immagine("Cola acuminata  (P. Beauv.) Schott & Endl. (2)","koeh_190"),
                new Immagine("Colchicum  autumnale L.","koeh_044"),
                new Immagine("Commiphora  myrrha (Nees) Engl.","koeh_019"),
                new Immagine("Conium  maculatum L.","koeh_191"),
                new Immagine("Convallaria  majalis L.","koeh_045"),
                new Immagine("Convolvulus  scammonia L.","koeh_046"),
                new Immagine("Copaifera  officinalis (Jacq.) L.","koeh_047"),
                new Immagine("Coriandrum  sativum L.","koeh_193"),
                new Immagine("Crocus sativus  L.","koeh_194"),
                new Immagine("Croton eluteria (L.) Sw.  (1)","koeh_195"),
                new Immagine("Croton eluteria (L.)  Sw. (2)","koeh_196"),
                new Immagine("Croton tiglium L.","koeh_197"),
                new Immagine("Cumimum cyminum L.","koeh_198"),
                new Immagine("Curcuma longa L.","koeh_199"),
                new Immagine("Curcuma zedoaria (Christm.) Roscoe","koeh_048"),
                new Immagine("Cydonia oblonga Mill.","koeh_049"),
                new Immagine("Cytisus scoparius (L.) Link","koeh_200"),
                new Immagine("Daemonorops draco (Willd.) Blume","koeh_023"),
                new Immagine("Daphne mezereum L.","koeh_050"),
                new Immagine("Datura stramonium L.","koeh_051"),
                new Immagine("Delphinium staphisagria L.","koeh_052"),
                new Immagine("Digitalis purpurea L.","koeh_053"),
                new Immagine("Dipterocarpus retusus Blume","koeh_054"),
                new Immagine("Dorema ammoniacum D. Don","koeh_201"),
                new Immagine("Dryopteris filix-mas (L.) Schott","koeh_202"),
                new Immagine("Duboisia myoporoides R. Br.","koeh_055"),
                new Immagine("Elaeis guineensis Jacq.","koeh_056"),
                new Immagine("Elytrigia repens (L.) Desv. ex  Nevski","koeh_203"),
                new Immagine("Erythroxylum coca  Lam.","koeh_204"),
                new Immagine("Eucalyptus globulus  Labill.","koeh_147"),
                new Immagine("Euphorbia resinifera  O. Berg & C. F. Schmidt","koeh_059"),
                new Immagine("Fagus  sylvatica L.","koeh_060"),
                new Immagine("Ferula gummosa  Boiss.","koeh_205"),
                new Immagine("Ferula scorodosma  Benth. and Hook.","koeh_061"),
                new Immagine("Ficus elastica  Roxb. ex Hornem.","koeh_206"),
                new Immagine("Foeniculum  vulgare Mill.","koeh_148"),
                new Immagine("Frangula  alnus Mill.","koeh_120"),
                new Immagine("Frangula  purshiana (DC.) J. G. Cooper","koeh_121"),
                new Immagine("Fraxinus  ornus L.","koeh_062"),
                new Immagine("Garcinia morella  (Gaertn.) Desr.","koeh_063"),
                new Immagine("Gaultheria  procumbens L.","koeh_064"),
                new Immagine("Gelsemium  sempervirens (L.) J. St.-Hil.","koeh_065"),
                new Immagine("Gentiana  lutea L.","koeh_066"),
                new Immagine("Gigartina  mamillosa J. Ag.","koeh_034"),
                new Immagine("Glycyrrhiza  glabra L.","koeh_207"),
                new Immagine("Gossypium  barbadense L.","koeh_068"),
                new Immagine("Guaiacum  officinale L.","koeh_069"),
                new Immagine("Hagenia  abyssinica (Bruce) J. F. Gmel.","koeh_208"),
                new Immagine("Hamamelis  virginiana L.","koeh_070"),
                new Immagine("Hevea  brasiliensis (Willd. ex A. Juss.) Mull. Arg.","koeh_071"),
                new Immagine("Humulus lupulus L.","koeh_072"),
                new Immagine("Hydrastis canadensis L.","koeh_209"),
                new Immagine("Hyoscyamus niger L.","koeh_073"),
                new Immagine("Icica icicariba DC.","koeh_169"),
                new Immagine("Ilex paraguariensis A. St.-Hil.","koeh_074"),
                new Immagine("Illicium anisatum L.","koeh_075"),
                new Immagine("Indigofera suffruticosa Mill.","koeh_076"),
                new Immagine("Inula conyzae (Griess.) Meikle","koeh_192"),
                new Immagine("Inula helenium L.","koeh_210"),
                new Immagine("Ipomoea purga (Wender.) Hayne","koeh_077"),
                new Immagine("Iris germanica L.","koeh_211"),
                new Immagine("Iris × germanica L. var. florentina  Dykes","koeh_078"),
                new Immagine("Iris pallida Lam.","koeh_079"),
                new Immagine("Jateorhiza palmata (Lam.) Miers","koeh_080"),
                new Immagine("Juglans regia L.","koeh_081"),
                new Immagine("Juniperus communis L.","koeh_082"),
                new Immagine("Juniperus oxycedrus L.","koeh_083"),
                new Immagine("Juniperus sabina L.","koeh_212"),
                new Immagine("Krameria lappacea (Dombey) Burdet  & B. B. Simpson","koeh_084"),
                new Immagine("Lactuca  virosa L.","koeh_213"),
                new Immagine("Laminaria  cloustoni","koeh_214"),
                new Immagine("Landolphia  comorensis (Boy.) K. Sch. var. florida (Benth.) K. Sch.","koeh_085"),
                new Immagine("Landolphia watsoniana Vogtherr","koeh_215"),
                new Immagine("Larix decidua Mill.","koeh_216"),
                new Immagine("Laurus nobilis L.","koeh_086"),
                new Immagine("Lavandula angustifolia Mill.","koeh_087"),
                new Immagine("Levisticum officinale W. D. J. Koch","koeh_217"),
                new Immagine("Linum ussitatissimum L.","koeh_088"),
                new Immagine("Liquidambar orientalis Miller","koeh_089"),
                new Immagine("Lobelia inflata L.","koeh_218"),
                new Immagine("Lycopodium clavatum L.","koeh_219"),
                new Immagine("Macrotomia cephalotes Boiss.","koeh_220"),
                new Immagine("Mallotus philippensis (Lam.) Mull.  Arg.","koeh_221"),
                new Immagine("Malus domestica Borkh.","koeh_108"),
                new Immagine("Malva sylvestris L.","koeh_222"),
                new Immagine("Manihot esculenta Crantz","koeh_090"),
                new Immagine("Manihot glaziovii Müll. Arg.","koeh_223"),
                new Immagine("Marrubium vulgare L.","koeh_224"),
                new Immagine("Matelea denticulata (Vahl) Fontella  & E. A. Schwarz","koeh_067"),
                new Immagine("Matricaria  recutita L.","koeh_091"),
                new Immagine("Melaleuca  leucadendra (L.) L.","koeh_092"),
                new Immagine("Melilotus  officinalis Lam.","koeh_093"),
                new Immagine("Melissa  officinalis L.","koeh_094"),
                new Immagine("Mentha  piperita L.","koeh_095"),
                new Immagine("Mentha spicata  L.","koeh_096"),
                new Immagine("Menyanthes trifoliata L.","koeh_225"),
                new Immagine("Myristica fragrans Houtt.","koeh_097"),
                new Immagine("Myroxylon balsamum (L.) Harms  var. balsamum","koeh_140"),
                new Immagine("Myroxylon  balsamum var. pereirae (Royle) Harms","koeh_141"),
                new Immagine("Nicotiana rustica L.","koeh_226"),
                new Immagine("Nicotiana tabacum L.","koeh_098"),
                new Immagine("Nigella sativa L.","koeh_227"),
                new Immagine("Oenanthe aquatica (L.) Poir.","koeh_228"),
                new Immagine("Olea europaea L.","koeh_229"),
                new Immagine("Ononis spinosa L.","koeh_230"),
                new Immagine("Orchis militaris L.","koeh_231"),
                new Immagine("Oryza sativa L.","koeh_232"),
                new Immagine("Palaquium gutta (Hook.) Baill.","koeh_099"),
                new Immagine("Palaquium oblongifolium Burck","koeh_233"),
                new Immagine("Palaquium treubii Burck.","koeh_100"),
                new Immagine("Papaver rhoeas L.","koeh_101"),
                new Immagine("Papaver somniferum L.","koeh_102"),
                new Immagine("Paullinia cupana Kunth","koeh_234"),
                new Immagine("Petroselinum crispum (Mill.) Nyman  ex A. W. Hill","koeh_103"),
                new Immagine("Peumus boldus  Molina","koeh_104"),
                new Immagine("Payena leeri  (Teijsm. & Binn.) Kurz","koeh_235"),
                new Immagine("Peucedanum  ostruthium (L.) W. D. J. Koch","koeh_236"),
                new Immagine("Physostigma  venenosum Balf.","koeh_237"),
                new Immagine("Picea abies  (L.) H. Karst.","koeh_105"),
                new Immagine("Pilocarpus  pennatifolius Lem.","koeh_238"),
                new Immagine("Pimenta  dioica (L.) Merr.","koeh_239"),
                new Immagine("Pimpinella  anisum L.","koeh_240"),
                new Immagine("Pimpinella  saxifraga L.","koeh_241"),
                new Immagine("Pinus laricio  Poir.","koeh_242"),
                new Immagine("Pinus silvestris L.","koeh_106"),
                new Immagine("Piper angustifolium Lam.","koeh_243"),
                new Immagine("Piper cubeba L. f.","koeh_244"),
                new Immagine("Piper nigrum L.","koeh_107"),
                new Immagine("Piscidia piscipula (L.) Sarg.","koeh_109"),
                new Immagine("Pistacia lentiscus L.","koeh_110"),
                new Immagine("Platanthera bifolia (L.) Rich.","koeh_245"),
                new Immagine("Podophyllum peltatum L.","koeh_246"),
                new Immagine("Polygala senega L.","koeh_247"),
                new Immagine("Polyporus fomentarius Fries.","koeh_111"),
                new Immagine("Populus nigra L.","koeh_112"),
                new Immagine("Potentilla erecta (L.) Raeusch.","koeh_248"),
                new Immagine("Prunus cerasus L.","koeh_113"),
                new Immagine("Prunus dulcis (Mill.) D. A. Webb  var. amara","koeh_250"),
                new Immagine("Prunus  laurocerasus L.","koeh_249"),
                new Immagine("Psychotria  ipecacuanha (Brot.) Stokes [syn.: Cephaelis ipecacuanha (Brot.) A. Rich]","koeh_251"),
                new Immagine("Pterocarpus marsupium Roxb.","koeh_252"),
                new Immagine("Pterocarpus santalinus L. fil.","koeh_114"),
                new Immagine("Punica granatum L. [branch in  flower]","koeh_115"),
                new Immagine("Punica granatum L.  [fruit]","koeh_116"),
                new Immagine("Quassia amara L.","koeh_117"),
                new Immagine("Quercus lusitanica Lam.","koeh_253"),
                new Immagine("Quercus petraea (Matt.) Liebl.","koeh_118"),
                new Immagine("Quercus suber L.","koeh_254"),
                new Immagine("Quillaja saponaria Molina","koeh_119"),
                new Immagine("Rhamnus cathartica L.","koeh_255"),
                new Immagine("Rheum officinale Baill.","koeh_256"),
                new Immagine("Ricinus communis L.","koeh_257"),
                new Immagine("Rosa centifolia L.","koeh_122"),
                new Immagine("Rosmarinus officinalis L.","koeh_258"),
                new Immagine("Rubia tinctorum L.","koeh_123"),
                new Immagine("Rubus idaeus L.","koeh_124"),
                new Immagine("Ruta graveolens L.","koeh_259"),
                new Immagine("Saccharum officinarum L.","koeh_125"),
                new Immagine("Salvia officinalis L.","koeh_126"),
                new Immagine("Sambucus nigra L.","koeh_127"),
                new Immagine("Santalum album L.","koeh_128"),
                new Immagine("Sassafras albidum (Nutt.) Nees","koeh_260"),
                new Immagine("Schleichera oleosa (Lour.) Oken","koeh_261"),
                new Immagine("Schoenocaulon officinale  (Schltdl. & Cham.) A. Gray ex Benth.","koeh_262"),
                new Immagine("Scopolia carniolica Jacq.","koeh_263"),
                new Immagine("Senna alexandrina Mill.","koeh_264"),
                new Immagine("Sesamum indicum L.","koeh_129"),
                new Immagine("Sinapis alba L.","koeh_265"),
                new Immagine("Smilax aristolochiifolia Mill.","koeh_130"),
                new Immagine("Strophanthus hispidus DC.","koeh_131"),
                new Immagine("Strychnos ignatii P. J. Bergius","koeh_132"),
                new Immagine("Strychnos nux-vomica L.","koeh_266"),
                new Immagine("Styrax benzoin Dryand.","koeh_133"),
                new Immagine("Strychnos toxifera M. R. Schomb. ex  Benth.","koeh_267"),
                new Immagine("Symphytum officinale  L.","koeh_268"),
                new Immagine("Syzygium aromaticum (L.)  Merr. & L. M. Perry","koeh_030"),
                new Immagine("Tamarindus  indica L.","koeh_134"),
                new Immagine("Tanacetum  cinerariifolium (Trevir.) Sch. Bip.","koeh_269"),
                new Immagine("Tanacetum coccineum (Willd.)  Grierson [syn.: Chrysanthemum Marschallii Aschers]","koeh_035"),
                new Immagine("Tanacetum coccineum (Willd.)  Grierson [syn.: Chrysanthemum roseum Web. & Mohr.]","koeh_037"),
                new Immagine("Tanacetum parthenium (L.) Sch. Bip.","koeh_036"),
                new Immagine("Taraxacum officinale Weber ex  F. H. Wigg.","koeh_135"),
                new Immagine("Tetraclinis  articulata (Vahl) Mast.","koeh_270"),
                new Immagine("Theobroma  cacao L. (leaf, flower)","koeh_136"),
                new Immagine("Theobroma  cacao L. (fruit, seed)","koeh_137"),
                new Immagine("Thymus  serpyllum L.","koeh_138"),
                new Immagine("Thymus  vulgaris L.","koeh_271"),
                new Immagine("Tilia cordata  Mill.","koeh_139"),
                new Immagine("Toxicodendron succedaneum  (L.) Kuntze","koeh_272"),
                new Immagine("Trigonella  foenum-graecum L.","koeh_273"),
                new Immagine("Tripleurospermum  perforatum (Mérat) Laínz","koeh_177"),
                new Immagine("Triticum  aestivum L. subsp. aestivum","koeh_274"),
                new Immagine("Tussilago farfara L.","koeh_142"),
                new Immagine("Uncaria gambir (W. Hunter) Roxb.","koeh_275"),
                new Immagine("Urceola elastica Roxb.","koeh_276"),
                new Immagine("Urginea maritima (L.) Baker","koeh_277"),
                new Immagine("Valeriana officinalis L.","koeh_143"),
                new Immagine("Vanilla planifolia Jacks.","koeh_278"),
                new Immagine("Veratrum album L.","koeh_279"),
                new Immagine("Verbascum phlomoides L.","koeh_144"),
                new Immagine("Viola tricolor L.","koeh_280"),
                new Immagine("Viscum album L.","koeh_281"),
                new Immagine("Vitis vinifera L.","koeh_145"),
                new Immagine("Willughbeia coriacea Wall.","koeh_282"),
                new Immagine("Zea mays L.","koeh_283"),
                new Immagine("Zingiber officinale Rosc.","koeh_146"),
        });
            return lst_imgs;
        }
        #endregion

        #region creazione, lettura, update ed eliminzione dai cam
        //metodi per inserire, prelevare e riempire le liste
        private void createTable(Object obj)
        {

            // Builds a CREATE TABLE statement named after the runtime class, with one column per
            // public field. A field called id becomes INTEGER PRIMARY KEY, so SQLite uses it as
            // the rowid and assigns it on insert. Example: fields id (long), nome (string) and qta
            // (double) in class X give "CREATE TABLE X ( id INTEGER PRIMARY KEY, nome TEXT, qta
            // NUMERIC);".
            string comando = "CREATE TABLE " + obj.GetType().Name + " (";
            // The column type is chosen by substring tests on the full type name, tried in the
            // order below. For example, a nullable long's type name contains Int64, so it maps to
            // INTEGER at the first test.
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name == "id")
                {
                    comando += " " + f.Name + " INTEGER PRIMARY KEY,";
                }
                else
                {
                    if (f.FieldType.ToString().Contains("Int64"))
                    {
                        comando += " " + f.Name + " INTEGER,";
                    }
                    else
                    {
                        // Booleans are stored as INTEGER, since SQLite has no separate boolean
                        // storage class.
                        if (f.FieldType.ToString().Contains("Boolean"))
                        {
                            comando += " " + f.Name + " INTEGER,";
                        }
                        else
                        {
                            // Int32, and any type name containing Integer, also maps to INTEGER.
                            if (f.FieldType.ToString().Contains("Integer") || f.FieldType.ToString().Contains("Int32"))
                            {
                                comando += " " + f.Name + " INTEGER,";
                            }
                            else
                            {
                                // Double, Single and Decimal all get NUMERIC affinity. The label,
                                // conf and user readers handle Single fields separately by parsing
                                // the value's text.
                                if (f.FieldType.ToString().Contains("Double"))
                                {
                                    comando += " " + f.Name + " NUMERIC,";
                                }
                                else
                                {
                                    if (f.FieldType.ToString().Contains("Single") || f.FieldType.ToString().Contains("Decimal"))
                                    {
                                        comando += " " + f.Name + " NUMERIC,";
                                    }
                                    else
                                    {
                                        // Any type whose name contains String becomes a TEXT
                                        // column.
                                        if (f.FieldType.ToString().Contains("String"))
                                        {
                                            comando += " " + f.Name + " TEXT,";
                                        }
                                        else
                                        {
                                            // Image-typed fields become BLOB columns. The insert
                                            // and update methods fill them with PNG bytes, and
                                            // setCampoProdttoImg decodes them again.
                                            if (f.FieldType.ToString().Contains("Bitmap") || f.FieldType.ToString().Contains("Image"))
                                            {
                                                comando += " " + f.Name + " BLOB,";
                                            }
                                            else
                                            {
                                                // A type that matches none of the tests only raises
                                                // a message box and gets no column. Later inserts,
                                                // updates and reads name every field, so they fail
                                                // at run time on that missing column.
                                                MessageBox.Show("Non so cosa sia: " + f.FieldType.ToString());
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // Removes the comma left after the last column, then closes the column list.
            comando = comando.Remove(comando.Length - 1);
            comando += ");";
            // Runs on the shared cmdDb, which connectDB creates before any upgrade step calls
            // this.
            cmdDb.CommandText = comando;
            cmdDb.ExecuteNonQuery();
        }
        private SQLiteCommand new_cmd(object obj)
        {
            string string_field = "";
            string string_valuefield = "";
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name != "id")
                {
                    string_field += f.Name + ", ";
                    string_valuefield += "@" + f.Name + ", ";
                }

            }
            // Remove at LastIndexOf(",") cuts the trailing ", " left by the loop. If the class has
            // no field besides id, both strings are empty, LastIndexOf returns -1 and Remove
            // throws.
            SQLiteCommand ret = new SQLiteCommand("INSERT INTO " + obj.GetType().Name + " (" + string_field.Remove(string_field.LastIndexOf(",")) + ") values (" +
                string_valuefield.Remove(string_valuefield.LastIndexOf(",")) + ");SELECT last_insert_rowid() AS RecordID;", (SQLiteConnection)db);
            // A parameter is added for every field, id included, although the text has no @id. The
            // New methods set a value for each field by parameter name, so each field needs a
            // matching parameter to look up.
            foreach (FieldInfo c in obj.GetType().GetFields())
            {
                ret.Parameters.Add(new SQLiteParameter("@" + c.Name));
            }
            return ret;
        }
        private SQLiteCommand update_cmd(object obj)
        {
            string string_field = "";
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name != "id")
                {
                    string_field += f.Name + " = @" + f.Name + ", ";
                }
            }
            SQLiteCommand ret = new SQLiteCommand("UPDATE " + obj.GetType().Name + " SET " + string_field.Remove(string_field.LastIndexOf(",")) + " WHERE id = @id;", (SQLiteConnection)db);
            foreach (FieldInfo c in obj.GetType().GetFields())
            {
                // One parameter per field, including @id, which the WHERE clause uses to pick the
                // row.
                ret.Parameters.Add(new SQLiteParameter("@" + c.Name));
            }
            return ret;
        }
        /// <summary>
        /// Returns SELECT * over the whole table ordered by nome, with no parameters. The table
        /// must have a nome column, or the query fails when it is executed.
        /// </summary>
        private SQLiteCommand get_all_cmd(object obj)
        {
            string string_whereclause = "";
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name != "id")
                {
                    string_whereclause += f.Name + " = @" + f.Name + ", ";
                }
            }
            SQLiteCommand ret = new SQLiteCommand("SELECT * FROM " + obj.GetType().Name + " order by nome;", (SQLiteConnection)db);
            return ret;
        }
        private SQLiteCommand get_all_by_id_cmd(object obj)
        {
            string string_whereclause = "";
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name != "id")
                {
                    string_whereclause += f.Name + " = @" + f.Name + ", ";
                }
            }
            SQLiteCommand ret = new SQLiteCommand("SELECT * FROM " + obj.GetType().Name + " WHERE id = @id;", (SQLiteConnection)db);
            ret.Parameters.Add(new SQLiteParameter("@id"));
            return ret;
        }
        private SQLiteCommand get_all_by_id_ingr_cmd(object obj)
        {
            string string_whereclause = "";
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name != "id")
                {
                    string_whereclause += f.Name + " = @" + f.Name + ", ";
                }
            }
            SQLiteCommand ret = new SQLiteCommand("SELECT * FROM " + obj.GetType().Name + " WHERE generale_id = @id;", (SQLiteConnection)db);
            ret.Parameters.Add(new SQLiteParameter("@id"));
            return ret;
        }
        private SQLiteCommand delete_by_id_cmd(object obj)
        {
            string string_whereclause = "";
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name != "id")
                {
                    string_whereclause += f.Name + " = @" + f.Name + ", ";
                }
            }
            SQLiteCommand ret = new SQLiteCommand("DELETE FROM " + obj.GetType().Name + " WHERE id = @id;", (SQLiteConnection)db);
            ret.Parameters.Add(new SQLiteParameter("@id"));
            return ret;
        }
        private SQLiteCommand get_all_cmd_param(object obj)
        {
            string string_whereclause = "";
            foreach (FieldInfo f in obj.GetType().GetFields())
            {
                if (f.Name != "id")
                {
                    string_whereclause += f.Name + " = @" + f.Name + ", ";
                }
            }
            SQLiteCommand ret = new SQLiteCommand("SELECT @param FROM " + obj.GetType().Name + ";", (SQLiteConnection)db);
            return ret;
        }
        #endregion

        #region connessione, creazione ed evoluzione del db
        /// <summary>
        /// Opens the database, brings it to the target version, then prepares every command and the
        /// built-in lists. The file path is the folder followed by \garvoro.db, joined by plain
        /// string concatenation, so the folder should not end with a backslash of its own.
        /// </summary>
        private void connectDB()
        {
            string pathDB = PathEtichette + @"\garvoro.db";
            // Creation runs only when the file is missing. An existing file, even an empty one,
            // goes straight to opening and the version check.
            if (!File.Exists(pathDB))
            {
                try
                {
                    // Errors from creating the directory are ignored here. If the folder is still
                    // unusable, CreateFile fails next and the catch below handles it.
                    Directory.CreateDirectory(PathEtichette);
                }
                catch { }
                try
                {
                    SQLiteConnection.CreateFile(pathDB);
                }
                catch
                {
                    // Without a file the program cannot continue, so it shows the error and ends
                    // the process with exit code 1.
                    MessageBox.Show("Impossibile trovare la cartella di lavoro per il programma", "Impossibile continuare", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(1);
                }
            }
            // db is null only on the first call. The connection is opened here and stays open
            // afterwards.
            if (db == null)
            {
                db = new SQLiteConnection("Data Source=" + pathDB);
                db.Open();
            }

            // cmdDb must exist before the upgrade loop, because createTable runs on it.
            cmdDb = db.CreateCommand();


            // Target schema version. Raising it needs a new case for the previous value that
            // stores the new number. Otherwise the loop reaches the default branch, which ends the
            // process.
            decimal dbVersion = 8;
            // Sample objects whose fields define the tables and commands. p.ingredienti[0] is used
            // as the ingredient sample, so the list Prodotto(true) produces must contain at least
            // one ingredient, or indexing it throws.
            Prodotto p = new Prodotto(true);
            Etichetta e = new Etichetta();
            Utente u = new Utente();
            // This Conf sample is built from dbVersion. Case 0 inserts it, and the loop ends only
            // when controllaVersione reads back the target value.
            Conf c = new Conf(dbVersion);
            // Each pass reads the stored version again and runs exactly one step. Steps 1 to 7
            // each end by writing the next number into Conf row 1. Example: a file at version 5
            // runs cases 5, 6 and 7 and then stops at 8.
            while (controllaVersione(db) != dbVersion)
            {
                // Before each step the current file is copied next to itself with the version
                // appended, for example garvoro.db5, overwriting any older copy of that name. The
                // connection stays open during the copy.
                File.Copy(pathDB, pathDB + controllaVersione(db), true);
                // The decimal version is turned into text and parsed as an int to pick the case.
                switch (int.Parse(controllaVersione(db).ToString()))
                {
                    // Version 0 means there is no Conf table, or it has no row. This step creates
                    // every table and seeds the user row, the conf row and all label presets.
                    // new_user and new_conf are built here because the general command setup only
                    // runs after the loop.
                    case 0:
                        createTable(p.generale);
                        createTable(p.ingredienti[0]);
                        createTable(e);
                        createTable(u);
                        new_user = new_cmd(u);
                        NewUser(u);
                        createTable(c);
                        new_conf = new_cmd(c);
                        NewConf(c);
                        crea_etichette1();
                        crea_etichette2();
                        crea_etichette3();
                        break;
                    // Cases 1 to 7 rebuild get_by_id_conf and update_conf for the same reason,
                    // then read Conf row 1, change its version (and, from case 2 on, wb) and write
                    // it back.
                    case 1:
                        // Case 2 also runs add_col_wb. Its ALTER on a column that already exists
                        // throws and is swallowed, so the second run changes nothing.
                        add_col_wb();
                        crea_etichette1();
                        get_by_id_conf = get_all_by_id_cmd(c);
                        update_conf = update_cmd(c);
                        // Expects the single Conf row to have id 1. GetConfById returns null
                        // otherwise, and the next line would then throw.
                        Conf conf = GetConfById(1);
                        conf.versione = 2;
                        UpdateConf(conf);
                        break;
                    case 2:
                        add_col_wb();
                        get_by_id_conf = get_all_by_id_cmd(c);
                        update_conf = update_cmd(c);
                        Conf conf1 = GetConfById(1);
                        // From this step on, each step resets wb to "0" while raising the version.
                        conf1.wb = "0";
                        conf1.versione = 3;
                        UpdateConf(conf1);
                        break;
                    case 3:
                        // Adds barcode to Generale and dimensione to Etichetta, then inserts the
                        // one-preset batch from crea_etichette2.
                        add_col_barcode();
                        add_col_etichetta_dimensione();
                        crea_etichette2();
                        get_by_id_conf = get_all_by_id_cmd(c);
                        update_conf = update_cmd(c);
                        Conf conf2 = GetConfById(1);
                        conf2.wb = "0";
                        conf2.versione = 4;
                        UpdateConf(conf2);
                        break;
                    case 4:
                        crea_etichette3();
                        get_by_id_conf = get_all_by_id_cmd(c);
                        update_conf = update_cmd(c);
                        Conf conf3 = GetConfById(1);
                        conf3.wb = "0";
                        conf3.versione = 5;
                        UpdateConf(conf3);
                        break;
                    case 5:
                        // createTable issues a plain CREATE TABLE with no existence check, so this
                        // step can only succeed on a database that has no Utente table yet. It
                        // then creates the first user row.
                        createTable(u);
                        new_user = new_cmd(u);
                        NewUser(u);
                        get_by_id_conf = get_all_by_id_cmd(c);
                        update_conf = update_cmd(c);
                        Conf conf4 = GetConfById(1);
                        conf4.wb = "0";
                        conf4.versione = 6;
                        UpdateConf(conf4);
                        break;
                    case 6:
                        // Adds lotto1 and costo_diritto_addizionale to Generale, so the table has
                        // a column for each field that the product reader looks up by name.
                        add_col_lotto1();
                        add_col_diritto_addizionale();
                        get_by_id_conf = get_all_by_id_cmd(c);
                        update_conf = update_cmd(c);
                        Conf conf5 = GetConfById(1);
                        conf5.wb = "0";
                        conf5.versione = 7;
                        UpdateConf(conf5);
                        break;
                    case 7:
                        // Adds the indexes. add_idx catches the failure of each index separately.
                        add_idx();
                        get_by_id_conf = get_all_by_id_cmd(c);
                        update_conf = update_cmd(c);
                        Conf conf6 = GetConfById(1);
                        conf6.wb = "0";
                        conf6.versione = 8;
                        UpdateConf(conf6);
                        break;
                    // Any version without a case, such as one above 8, shows a message and ends
                    // the process.
                    default:
                        MessageBox.Show("Versione " + controllaVersione(db) + " del database non gestita da questo programma", "Impossibile continuare", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.Exit(1);
                        break;

                }
            }


            // With the schema now current, every prepared command is built from the sample
            // objects. These replace the ones assigned during the upgrade steps.
            new_generale = new_cmd(p.generale);
            new_ingredienti = new_cmd(p.ingredienti[0]);
            new_etichetta = new_cmd(e);
            new_conf = new_cmd(c);
            new_user = new_cmd(u);
            get_all_generale = get_all_cmd(p.generale);
            get_all_ingredienti = get_all_cmd(p.ingredienti[0]);
            get_all_ingredienti_by_id = get_all_by_id_ingr_cmd(p.ingredienti[0]);
            get_all_etichetta = get_all_cmd(e);
            get_all_generale_param = get_all_cmd_param(p.generale);
            get_by_id_generale = get_all_by_id_cmd(p.generale);
            get_by_id_etichetta = get_all_by_id_cmd(e);
            get_by_id_conf = get_all_by_id_cmd(c);
            get_by_id_user = get_all_by_id_cmd(u);
            update_generale = update_cmd(p.generale);
            update_ingrediente = update_cmd(p.ingredienti[0]);
            update_etichetta = update_cmd(e);
            update_conf = update_cmd(c);
            update_user = update_cmd(u);
            delete_by_id_generale = delete_by_id_cmd(p.generale);
            delete_by_id_ingrediente = delete_by_id_cmd(p.ingredienti[0]);
            delete_by_id_etichetta = delete_by_id_cmd(e);

            // The built-in lists are loaded last. Nothing in the upgrade steps reads them.
            imgs = InitImg();
            lst_sostanze = InitSostanze();
            lst_UM = InitUm();
            lst_preparazioni = InitPreparazioni();
        }

        /// <summary>
        /// Inserts eight named label presets. new_etichetta is rebuilt first, because case 4 can
        /// call this before the general command setup has run.
        /// </summary>
        private void crea_etichette3()
        {
            Etichetta e = new Etichetta("Dymo 11354 grande");
            new_etichetta = new_cmd(e);
            NewEtichetta(e);
            e = new Etichetta("Dymo 11354 piccola");
            NewEtichetta(e);

            e = new Etichetta("Markin A410 grande");
            NewEtichetta(e);
            e = new Etichetta("Markin A435 grande");
            NewEtichetta(e);
            e = new Etichetta("Markin A406 grande");
            NewEtichetta(e);

            e = new Etichetta("Markin A410 piccola");
            NewEtichetta(e);
            e = new Etichetta("Markin A435 piccola");
            NewEtichetta(e);
            e = new Etichetta("Markin A406 piccola");
            NewEtichetta(e);
        }

        /// <summary>
        /// Inserts one named preset. It is called from case 0 and case 3, and each time it rebuilds
        /// new_etichetta first.
        /// </summary>
        private void crea_etichette2()
        {
            Etichetta e = new Etichetta("Dymo 11354");
            new_etichetta = new_cmd(e);
            NewEtichetta(e);
        }

        /// <summary>
        /// Adds Etichetta.dimensione as TEXT. Any error, such as the column already existing, is
        /// caught and ignored, so the upgrade step goes on.
        /// </summary>
        private void add_col_etichetta_dimensione()
        {
            DbCommand command = db.CreateCommand();
            command.CommandText =
            @"
                ALTER TABLE Etichetta ADD COLUMN dimensione TEXT;
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }
        }

        /// <summary>
        /// Adds Generale.barcode as TEXT, ignoring any error in the same way.
        /// </summary>
        private void add_col_barcode()
        {
            DbCommand command = db.CreateCommand();
            command.CommandText =
            @"
                ALTER TABLE Generale ADD COLUMN barcode TEXT;
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }
        }

        /// <summary>
        /// Adds Conf.wb as TEXT. It runs in both case 1 and case 2, and the second attempt fails
        /// quietly on the existing column.
        /// </summary>
        private void add_col_wb()
        {

            DbCommand command = db.CreateCommand();
            command.CommandText =
            @"
                ALTER TABLE Conf ADD COLUMN wb TEXT;
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }
        }

        /// <summary>
        /// Adds Generale.lotto1 as TEXT, ignoring any error.
        /// </summary>
        private void add_col_lotto1()
        {
            DbCommand command = db.CreateCommand();
            command.CommandText =
            @"
                ALTER TABLE Generale ADD COLUMN lotto1 TEXT;
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }
        }
        /// <summary>
        /// Creates unique indexes on the id of Ingrediente, Generale and Etichetta. It also creates
        /// a plain index on Ingrediente.generale_id, the column filtered by
        /// get_all_ingredienti_by_id. Each statement has its own try, so one failure, for example
        /// an index name that already exists, does not stop the others.
        /// </summary>
        private void add_idx()
        {
            DbCommand command = db.CreateCommand();
            command.CommandText =
            @"
                CREATE UNIQUE INDEX idx_ingr_id ON Ingrediente(id ASC);
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }
            
            // A new command object is used for each statement, so the text of a failed one is not
            // carried over.
            command = db.CreateCommand();
            command.CommandText =
            @"
                CREATE INDEX idx_ingr_generale_id ON Ingrediente(generale_id ASC);
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }

            command = db.CreateCommand();
            command.CommandText =
            @"
                CREATE UNIQUE INDEX idx_generale_id ON Generale(id ASC);
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }

            command = db.CreateCommand();
            command.CommandText =
            @"
                CREATE UNIQUE INDEX idx_etichetta_id ON Etichetta(id ASC);
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }
        }
        /// <summary>
        /// Adds the column as NUMERIC, the same affinity createTable would choose for a Double,
        /// Single or Decimal field.
        /// </summary>
        private void add_col_diritto_addizionale()
        {
            DbCommand command = db.CreateCommand();
            command.CommandText =
            @"
                ALTER TABLE Generale ADD COLUMN costo_diritto_addizionale NUMERIC;
            ";
            try
            {
                command.ExecuteNonQuery();
            }
            catch { }
        }

        /// <summary>
        /// Builds new_etichetta from a blank Etichetta, since only its field set shapes the
        /// command, then inserts three named presets. It runs in case 0 and case 1.
        /// </summary>
        private void crea_etichette1()
        {
            Etichetta e = new Etichetta();
            new_etichetta = new_cmd(e);
            e = new Etichetta("Markin A410");
            NewEtichetta(e);
            e = new Etichetta("Markin A435");
            NewEtichetta(e);
            e = new Etichetta("Markin A406");
            NewEtichetta(e);
        }
        #endregion


        /// <summary>
        /// Copies each public field of c into the matching new_conf parameter, then runs the
        /// insert. Fields whose name contains img are treated as images: a non-null value is
        /// encoded as PNG bytes, and null stores NULL. The Image cast throws if such a field holds
        /// anything else. new_conf must already have been built from a Conf object.
        /// </summary>
        public void NewConf(Conf c)
        {
            foreach (FieldInfo f in c.GetType().GetFields())
            {
                if (f.Name.Contains("img"))
                {
                    if (f.GetValue(c) != null)
                    {
                        // The image is written as PNG into a memory stream, and the stream's
                        // buffer becomes the parameter value.
                        using (MemoryStream stream = new MemoryStream())
                        {
                            ((Image)f.GetValue(c)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            new_conf.Parameters["@" + f.Name].Value = stream.GetBuffer();
                            stream.Close();
                        }
                    }
                    else
                    {
                        new_conf.Parameters["@" + f.Name].Value = null;
                    }

                }
                else
                {
                    new_conf.Parameters["@" + f.Name].Value = f.GetValue(c);
                }
            }
            // ExecuteScalar also runs the trailing SELECT last_insert_rowid(), but its result is
            // discarded here.
            new_conf.ExecuteScalar();
        }
        /// <summary>
        /// Same field-to-parameter copy as NewConf, on new_user. The id SQLite assigns is not
        /// returned.
        /// </summary>
        public void NewUser(Utente c)
        {
            foreach (FieldInfo f in c.GetType().GetFields())
            {
                if (f.Name.Contains("img"))
                {
                    if (f.GetValue(c) != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            ((Image)f.GetValue(c)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            new_user.Parameters["@" + f.Name].Value = stream.GetBuffer();
                            stream.Close();
                        }
                    }
                    else
                    {
                        new_user.Parameters["@" + f.Name].Value = null;
                    }

                }
                else
                {
                    new_user.Parameters["@" + f.Name].Value = f.GetValue(c);
                }
            }
            new_user.ExecuteScalar();
        }
        /// <summary>
        /// Same copy as NewConf, on new_etichetta. It returns the id SQLite assigned, taken from
        /// the last_insert_rowid() result.
        /// </summary>
        public long NewEtichetta(Etichetta p)
        {
            foreach (FieldInfo f in p.GetType().GetFields())
            {
                if (f.Name.Contains("img"))
                {
                    if (f.GetValue(p) != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            ((Image)f.GetValue(p)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            new_etichetta.Parameters["@" + f.Name].Value = stream.GetBuffer();
                            stream.Close();
                        }
                    }
                    else
                    {
                        new_etichetta.Parameters["@" + f.Name].Value = null;
                    }

                }
                else
                {
                    new_etichetta.Parameters["@" + f.Name].Value = f.GetValue(p);
                }
            }
            // The cast to long expects the scalar to arrive as a 64-bit integer.
            return (long)new_etichetta.ExecuteScalar();
        }
        /// <summary>
        /// Inserts the generale row first, because its new id is needed to tie each ingredient to
        /// it. Then every ingredient gets that id in generale_id and is inserted with
        /// new_ingredienti. Example: if the generale insert returns 42, every ingredient in
        /// p.ingredienti is stored with generale_id 42.
        /// </summary>
        public void NewProdotto(Prodotto p)
        {
            foreach (FieldInfo f in p.generale.GetType().GetFields())
            {
                if (f.Name.Contains("img"))
                {
                    if (f.GetValue(p.generale) != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            ((Image)f.GetValue(p.generale)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            new_generale.Parameters["@" + f.Name].Value = stream.GetBuffer();
                            stream.Close();
                        }
                    }
                    else
                    {
                        new_generale.Parameters["@" + f.Name].Value = null;
                    }

                }
                else
                {
                    new_generale.Parameters["@" + f.Name].Value = f.GetValue(p.generale);
                }
            }
            // The new id comes from the last_insert_rowid() part of the INSERT command text.
            long id = (long)new_generale.ExecuteScalar();
            foreach (Ingrediente ingr in p.ingredienti)
            {
                // Overwrites any generale_id the ingredient already had, so the caller's objects
                // are changed in place to point at the new row.
                ingr.generale_id = id;
                foreach (FieldInfo f in ingr.GetType().GetFields())
                {
                    Console.WriteLine(f.Name);
                    // Ingredient fields are copied without image handling or conversion, so each
                    // value must already suit its column.
                    new_ingredienti.Parameters["@" + f.Name].Value = f.GetValue(ingr);
                }
                new_ingredienti.ExecuteScalar();
            }
        }
        /// <summary>
        /// Copies each field of c into update_user, encoding img fields as PNG, and runs the
        /// update. The WHERE clause uses c.id, so only the row with that id is changed.
        /// </summary>
        internal void UpdateUser(Utente c)
        {
            foreach (FieldInfo f in c.GetType().GetFields())
            {
                if (f.Name.Contains("img"))
                {
                    if (f.GetValue(c) != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            ((Image)f.GetValue(c)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            update_user.Parameters["@" + f.Name].Value = stream.GetBuffer();
                            stream.Close();
                        }
                    }
                    else
                    {
                        update_user.Parameters["@" + f.Name].Value = null;
                    }

                }
                else
                {
                    update_user.Parameters["@" + f.Name].Value = f.GetValue(c);
                }
                update_user.ExecuteNonQuery();

            }
        }
        /// <summary>
        /// Same copy and update as UpdateUser, on update_conf. The upgrade steps call it for row 1
        /// after changing the version and wb.
        /// </summary>
        internal void UpdateConf(Conf c)
        {
            foreach (FieldInfo f in c.GetType().GetFields())
            {
                if (f.Name.Contains("img"))
                {
                    if (f.GetValue(c) != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            ((Image)f.GetValue(c)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            update_conf.Parameters["@" + f.Name].Value = stream.GetBuffer();
                            stream.Close();
                        }
                    }
                    else
                    {
                        update_conf.Parameters["@" + f.Name].Value = null;
                    }

                }
                else
                {
                    update_conf.Parameters["@" + f.Name].Value = f.GetValue(c);
                }
                update_conf.ExecuteNonQuery();

            }
        }
        /// <summary>
        /// Same copy and update as UpdateUser, on update_etichetta. The row is chosen by c.id.
        /// </summary>
        internal void UpdateEtichetta(Etichetta c)
        {
            foreach (FieldInfo f in c.GetType().GetFields())
            {
                if (f.Name.Contains("img"))
                {
                    if (f.GetValue(c) != null)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            ((Image)f.GetValue(c)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                            update_etichetta.Parameters["@" + f.Name].Value = stream.GetBuffer();
                            stream.Close();
                        }
                    }
                    else
                    {
                        update_etichetta.Parameters["@" + f.Name].Value = null;
                    }

                }
                else
                {
                    update_etichetta.Parameters["@" + f.Name].Value = f.GetValue(c);
                }
                update_etichetta.ExecuteNonQuery();

            }
        }
        /// <summary>
        /// Updates the generale row and then each ingredient by its own id, inside one transaction.
        /// Commit is reached only if no statement throws; leaving the using block without it
        /// disposes the transaction uncommitted. Ingredients are only updated here, never inserted
        /// or deleted, so an ingredient whose id has no row changes nothing.
        /// </summary>
        internal void UpdateProdotto(Prodotto p)
        {
            using (DbTransaction tran = this.db.BeginTransaction())
            {
                foreach (FieldInfo f in p.generale.GetType().GetFields())
                {
                    if (f.Name.Contains("img"))
                    {
                        if (f.GetValue(p.generale) != null)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                ((Image)f.GetValue(p.generale)).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                update_generale.Parameters["@" + f.Name].Value = stream.GetBuffer();
                                stream.Close();
                            }
                        }
                        else
                        {
                            update_generale.Parameters["@" + f.Name].Value = null;
                        }

                    }
                    else
                    {
                        update_generale.Parameters["@" + f.Name].Value = f.GetValue(p.generale);
                    }
                    update_generale.ExecuteNonQuery();
                }
                foreach (Ingrediente ingr in p.ingredienti)
                {
                    // Links every ingredient to the product being saved before its row is written.
                    ingr.generale_id = p.generale.id;
                    foreach (FieldInfo f in ingr.GetType().GetFields())
                    {
                        update_ingrediente.Parameters["@" + f.Name].Value = f.GetValue(ingr);
                    }
                    update_ingrediente.ExecuteNonQuery();
                }
                // Commit is the last step, so all generale and ingredient changes are applied
                // together.
                tran.Commit();
            }
        }
        /// <summary>
        /// Reads every label row into a new Etichetta, looking up each public field's column by
        /// name. A NULL column leaves the field at the value the constructor gave it. The list is
        /// then sorted with EtichettaComparer, so the final order is the comparer's, not the
        /// query's name order.
        /// </summary>
        public List<Etichetta> GetAllEtichetta()
        {
            Etichetta e = new Etichetta();
            Etichetta p;
            List<Etichetta> ret = new List<Etichetta>();

            using (DbDataReader reader = get_all_etichetta.ExecuteReader(CommandBehavior.SequentialAccess))
                while (reader.Read())
                {
                    p = new Etichetta();
                    foreach (FieldInfo f in p.GetType().GetFields())
                    {
                        // DBNull is detected through the type name. Skipping it keeps a DBNull
                        // from being assigned to a field whose type cannot hold it.
                        if (!reader[f.Name].GetType().ToString().Contains("DBNull"))
                        {
                            // Single fields are parsed from the value's text form, because
                            // SetValue does not convert another boxed numeric type to float. Both
                            // ToString and float.Parse use the current culture, so the decimal
                            // separator matches.
                            if (f.FieldType.ToString().Contains("Single"))
                            {
                                f.SetValue(p, float.Parse(reader[f.Name].ToString()));
                            }
                            else
                            {
                                // Every other field takes the reader value unchanged, so its boxed
                                // type must already match the field type, or SetValue throws.
                                f.SetValue(p, reader[f.Name]);
                            }
                        }
                    }
                    ret.Add(p);
                }
            EtichettaComparer cmpr = new EtichettaComparer();
            ret.Sort(cmpr);
            return ret;
        }
        /// <summary>
        /// Deletes only the label row. Products whose etichetta_id refers to it are not changed
        /// here.
        /// </summary>
        internal void DeleteEtichettaById(long id)
        {
            delete_by_id_etichetta.Parameters["@id"].Value = id;
            delete_by_id_etichetta.ExecuteNonQuery();
        }
        /// <summary>
        /// Deletes only the generale row. Its ingredient rows keep their generale_id and are not
        /// removed by this method.
        /// </summary>
        internal void DeleteGeneraleById(long id)
        {
            delete_by_id_generale.Parameters["@id"].Value = id;
            delete_by_id_generale.ExecuteNonQuery();
        }
        /// <summary>
        /// Deletes a single ingredient row, chosen by its own id.
        /// </summary>
        internal void DeleteIngredienteById(long id)
        {
            delete_by_id_ingrediente.Parameters["@id"].Value = id;
            delete_by_id_ingrediente.ExecuteNonQuery();
        }
        /// <summary>
        /// Returns the first matching row, mapped the same way as in GetAllEtichetta, or null when
        /// no row has that id. Returning inside the loop leaves the using block, which disposes the
        /// reader.
        /// </summary>
        internal Etichetta GetEtichettaById(long id)
        {
            get_by_id_etichetta.Parameters["@id"].Value = id;
            using (DbDataReader reader = get_by_id_etichetta.ExecuteReader(CommandBehavior.SequentialAccess))
                while (reader.Read())
                {
                    Etichetta p = new Etichetta();
                    foreach (FieldInfo f in p.GetType().GetFields())
                    {
                        if (!reader[f.Name].GetType().ToString().Contains("DBNull"))
                        {
                            if (f.FieldType.ToString().Contains("Single"))
                            {
                                f.SetValue(p, float.Parse(reader[f.Name].ToString()));
                            }
                            else
                            {
                                f.SetValue(p, reader[f.Name]);
                            }
                        }
                    }
                    return p;
                }
            return null;
        }
        /// <summary>
        /// Same mapping as GetEtichettaById, for Conf. The upgrade steps always ask for id 1.
        /// </summary>
        internal Conf GetConfById(long id)
        {
            get_by_id_conf.Parameters["@id"].Value = id;
            using (DbDataReader reader = get_by_id_conf.ExecuteReader(CommandBehavior.SequentialAccess))
                while (reader.Read())
                {
                    Conf p = new Conf();
                    foreach (FieldInfo f in p.GetType().GetFields())
                    {
                        if (!reader[f.Name].GetType().ToString().Contains("DBNull"))
                        {
                            if (f.FieldType.ToString().Contains("Single"))
                            {
                                f.SetValue(p, float.Parse(reader[f.Name].ToString()));
                            }
                            else
                            {
                                f.SetValue(p, reader[f.Name]);
                            }
                        }
                    }
                    return p;
                }
            return null;
        }
        /// <summary>
        /// Same mapping, for Utente. UpdatePassword relies on it to fetch row 1.
        /// </summary>
        internal Utente GetUtenteById(long id)
        {
            get_by_id_user.Parameters["@id"].Value = id;
            using (DbDataReader reader = get_by_id_user.ExecuteReader(CommandBehavior.SequentialAccess))
                while (reader.Read())
                {
                    Utente p = new Utente();
                    foreach (FieldInfo f in p.GetType().GetFields())
                    {
                        if (!reader[f.Name].GetType().ToString().Contains("DBNull"))
                        {
                            if (f.FieldType.ToString().Contains("Single"))
                            {
                                f.SetValue(p, float.Parse(reader[f.Name].ToString()));
                            }
                            else
                            {
                                f.SetValue(p, reader[f.Name]);
                            }
                        }
                    }
                    return p;
                }
            return null;
        }
        internal Prodotto GetProdottoById(string id)
        {
            get_by_id_generale.Parameters["@id"].Value = id;
            using (DbDataReader reader = get_by_id_generale.ExecuteReader(CommandBehavior.SequentialAccess))
            while (reader.Read())
            {
                Prodotto p = new Prodotto();
                setCampiProdotto(p, reader);
                return p;
            }
            return null;
        }
        /// <summary>
        /// Maps every generale row, in name order, into a new Prodotto and loads its ingredients.
        /// This runs one ingredient query per product while the product reader is still open on the
        /// same connection.
        /// </summary>
        public List<Prodotto> GetAllProducts()
        {
            Prodotto _p = new Prodotto(true);
            Prodotto p;
            List<Prodotto> ret = new List<Prodotto>();
            //lettura prodotto

            using (DbDataReader reader = get_all_generale.ExecuteReader(CommandBehavior.SequentialAccess))
                while (reader.Read())
                {
                    p = new Prodotto();
                    setCampiProdotto(p, reader);
                    ret.Add(p);
                }
            return ret;
        
        }

        /// <summary>
        /// Fills the general fields first, because the ingredient query needs p.generale.id.
        /// </summary>
        private void setCampiProdotto(Prodotto p,DbDataReader reader)
        { 
            setCampiProdottoProdotto(p, reader);
            setCampiProdottoIngr(p);
        }
        /// <summary>
        /// Runs get_all_ingredienti_by_id with the product id and adds each row to p.ingredienti.
        /// Ingredients are only added, never cleared, so the list keeps whatever the Prodotto
        /// constructor put in it.
        /// </summary>
        private void setCampiProdottoIngr(Prodotto p)
        {
            get_all_ingredienti_by_id.Parameters["@id"].Value = p.generale.id;
            Ingrediente i;
            using (DbDataReader reader_i = get_all_ingredienti_by_id.ExecuteReader(CommandBehavior.SequentialAccess))
                while (reader_i.Read())
                {
                    i = new Ingrediente();
                    setCampiProdottoIngrData(i, reader_i);
                    setCampiProdottoIngrAdd(p, i);
                }
        }
        /// <summary>
        /// Copies each non-NULL column into the ingredient field of the same name with no
        /// conversion, unlike the label, conf and user readers, which parse Single fields.
        /// </summary>
        private static void setCampiProdottoIngrData(Ingrediente i, DbDataReader reader_i)
        {
            foreach (FieldInfo f in i.GetType().GetFields()) 
            {
                if (!reader_i[f.Name].GetType().ToString().Contains("DBNull"))
                { 
                    f.SetValue(i, reader_i[f.Name]);
                }
            }            
        }
        /// <summary>
        /// Adds the ingredient only when its generale_id equals the product id. The query already
        /// filters on that column, so matching rows pass this check.
        /// </summary>
        private static void setCampiProdottoIngrAdd(Prodotto p, Ingrediente i)
        {
            if (i.generale_id == p.generale.id)
            {
                p.ingredienti.Add(i);
            }
        }
        /// <summary>
        /// Copies every non-NULL column of the row into p.generale by field name. Fields whose name
        /// contains img are decoded as images instead of being assigned directly.
        /// </summary>
        private static void setCampiProdottoProdotto(Prodotto p,DbDataReader reader)
        {
            foreach (FieldInfo f in p.generale.GetType().GetFields())
            {
                if (!reader[f.Name].GetType().ToString().Contains("DBNull"))
                {
                    if(f.Name.Contains("img"))
                    {
                        setCampoProdttoImg(p, reader, f);
                    }
                    else
                    {
                        f.SetValue(p.generale, reader[f.Name]);
                    }    
                }
            }
        }
        /// <summary>
        /// Whichever img field matched, the decoded image is stored in p.generale.img. The column
        /// value is cast to byte[], which the BLOB written by the insert and update methods
        /// provides.
        /// </summary>
        private static void setCampoProdttoImg(Prodotto p,DbDataReader reader, FieldInfo f)
        {
            // the stream stays open as long as the image: Image.FromStream needs it to save it again
            MemoryStream stream = new MemoryStream((byte[])reader[f.Name]);
            p.generale.img = Image.FromStream(stream);
        }
        
        /// <summary>
        /// Collects the distinct non-NULL tipologia values of all products, appends the built-in
        /// preparation list and sorts. Stored values are deduplicated only among themselves, so a
        /// stored value equal to a built-in one appears twice. Example: stored "Pomate" and "Gel"
        /// plus the nineteen built-ins give twenty-one entries, with "Pomate" listed twice.
        /// </summary>
        public List<string> GetAllTipologiaProdotto()
        {
            List<string> l = new List<string>();
            using (DbDataReader reader = get_all_generale.ExecuteReader(CommandBehavior.SequentialAccess))
            while (reader.Read())
            {
                // The string cast throws if a non-NULL value is stored as another type.
                if (!reader["tipologia"].GetType().ToString().Contains("DBNull")
                    && !l.Contains((string)reader["tipologia"]))
                    l.Add((string)reader["tipologia"]);
            }
            l.AddRange(lst_preparazioni);
            l.Sort();
            return l;
        }
        /// <summary>
        /// Starts from one fixed warning, so a stored identical text is not added again. Every
        /// other distinct non-NULL avvertenze value follows, and the final sort decides where the
        /// fixed text ends up.
        /// </summary>
        public List<string> GetAllAvvertenzeProdotto()
        {
            List<string> l = new List<string>();
            string[] s = new string[] { "Tenere lontano dalla portata dei bambini" };
            l.AddRange(s);
            using (DbDataReader reader = get_all_generale.ExecuteReader(CommandBehavior.SequentialAccess))
            while (reader.Read())
            {
                if (!reader["avvertenze"].GetType().ToString().Contains("DBNull")
                    && !l.Contains((string)reader["avvertenze"]))
                    l.Add((string)reader["avvertenze"]);
            }
            l.Sort();
            return l;
        }
        /// <summary>
        /// Collects the distinct stored ingredient names across every ingredient row, then appends
        /// the built-in substance list and sorts. Built-ins are appended without checking for names
        /// already present.
        /// </summary>
        public List<string> GetAllIngredienteProdotto()
        {
            List<string> l = new List<string>();
            using (DbDataReader reader = get_all_ingredienti.ExecuteReader(CommandBehavior.SequentialAccess))
            while (reader.Read())
            {
                if (!reader["nome"].GetType().ToString().Contains("DBNull")
                    && !l.Contains((string)reader["nome"]))
                    l.Add((string)reader["nome"]);
            }
            l.AddRange(lst_sostanze);
            l.Sort();
            return l;
        }
        /// <summary>
        /// Same pattern for units of measure with the built-in unit list. For example, a stored "g"
        /// plus the built-in "g" yields two "g" entries.
        /// </summary>
        public List<string> GetAllIngredienteUMProdotto()
        {
            List<string> l = new List<string>();
            using (DbDataReader reader = get_all_ingredienti.ExecuteReader(CommandBehavior.SequentialAccess))
            while (reader.Read())
            {
                if (!reader["unita_misura"].GetType().ToString().Contains("DBNull")
                    && !l.Contains((string)reader["unita_misura"]))
                    l.Add((string)reader["unita_misura"]);
            }
            l.AddRange(lst_UM);
            l.Sort();
            return l;
        }
        /// <summary>
        /// Collects the distinct non-NULL values of the Generale column named by campo, sorted.
        /// campo must name an existing column that holds text, or the reader lookup or the string
        /// cast throws.
        /// </summary>
        public List<string> GetAllStdProdotto(string campo)
        {
            List<string> l = new List<string>();
            using (DbDataReader reader = get_all_generale.ExecuteReader(CommandBehavior.SequentialAccess))
            while (reader.Read())
            {
                if (!reader[campo].GetType().ToString().Contains("DBNull")
                    && !l.Contains((string)reader[campo]))
                    l.Add((string)reader[campo]);
            }
            l.Sort();
            return l;
        }
        /// <summary>
        /// Returns the list object built in connectDB itself, so any change a caller makes is seen
        /// by every later caller.
        /// </summary>
        public List<Immagine> GetAllImmProdotto()
        {
            return imgs;
        }

        /// <summary>
        /// Reads versione from the first Conf row. It returns 0 when the query throws, as it does
        /// while no Conf table exists, and also when the table has no row. connectDB treats 0 as a
        /// database to build from scratch. The cast expects the provider to return the value as a
        /// decimal.
        /// </summary>
        private decimal controllaVersione(DbConnection dbc)
        {
            DbCommand command = dbc.CreateCommand();
            command.CommandText =
            @"
                SELECT versione FROM Conf
            ";
            DbDataReader r;
            try
            {
                r = command.ExecuteReader();
            }
            catch
            {
                return 0;
            }
            // Returning inside the stacked using blocks disposes the reader and the command. The
            // explicit Close and Dispose calls below run only when there was no row.
            using (command)
            using (r)
            if (r.Read())
            {
                Console.WriteLine(r[0]);
                return (decimal)r[0];
            }
            r.Close();
            r.Dispose();
            command.Dispose();
            return 0;
        }

        /// <summary>
        /// Checks the given text against the first Utente row and returns a code. It returns -1
        /// when the query fails and 3 when no password is stored. It returns 1 on a mismatch, and 2
        /// when the password is older than 90 days or its date cannot be read. It returns 0 when
        /// the password matches and is recent, or when the table has no row.
        /// </summary>
        internal int check_password(string p)
        {
            DbCommand command = db.CreateCommand();
            command.CommandText =
            @"
                SELECT password, data_impostazione FROM Utente
            ";
            DbDataReader r;
            try
            {
                r = command.ExecuteReader();
            }
            catch
            {
                return -1;
            }
            using (command)
            using (r)
            if (r.Read())
            {
                // A NULL password is reported before the comparison, so the string cast below
                // never sees DBNull.
                if (r[0].GetType() == typeof(System.DBNull))
                    return 3;
                // The comparison ignores case because both sides are upper-cased. A null p throws
                // here.
                if (((string)r[0]).ToUpper() != p.ToUpper())
                    return 1;
                try
                {
                    
                    // data_impostazione holds DateTime.ToBinary as text, as UpdatePassword writes
                    // it. Example: a password set at noon returns 2 once the time is past noon 90
                    // days later. A NULL date makes the string cast throw, and the catch turns
                    // that into 2.
                    if (System.DateTime.FromBinary(long.Parse((string)r[1])).AddDays(90.0) 
                        < System.DateTime.Now)
                        return 2;
                    else
                        return 0;
                }
                catch 
                {
                    return 2;
                }
            }
            r.Close();
            r.Dispose();
            command.Dispose();
            return 0;
        }

        /// <summary>
        /// Stores the new password on user row 1, together with the current time as
        /// DateTime.ToBinary text, which restarts the 90-day period check_password tests.
        /// GetUtenteById returns null when row 1 is missing, and the next line then throws.
        /// </summary>
        internal void UpdatePassword(string p)
        {
            Utente us = GetUtenteById(1);
            us.password = p;
            // Written as text so check_password can read it back with long.Parse and
            // DateTime.FromBinary.
            us.data_impostazione = System.DateTime.Now.ToBinary().ToString();
            UpdateUser(us);
        }
    }
}
