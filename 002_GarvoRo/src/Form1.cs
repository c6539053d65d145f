/*
 * Main window of a register of galenic preparations: it lists the preparations read from Db, edits
 * the selected one and prints its labels. Controls in pnlCampi are tied to fields of Generale by
 * their Tag and copied through reflection, both into the form by mostraProdotto and back by
 * leggiProdotto. The editing state is held in corrente and ingredientiEliminati, and both are
 * written to the database only on save or delete. caricaProdotti reloads from the database and
 * leads to mostraProdotto, either directly or through the list's selection event. For printing,
 * btnStampa_Click stores the preparation, format and copy count, and the printDocument1_ methods
 * share stampate and coloriPagina across the pages of one run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using GarvoRo.Properties;

namespace GarvoRo
{
    /// <summary>
    /// Finestra principale: registro delle preparazioni galeniche con i loro ingredienti e
    /// stampa delle etichette della preparazione scelta.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        public Db db;
        /// <summary>
        /// Parallel to lstProdotti.Items: a list index is also the index here, which
        /// lstProdotti_SelectedIndexChanged relies on.
        /// </summary>
        private List<Prodotto> prodotti = new List<Prodotto>();
        /// <summary>
        /// Parallel to cmbEtichetta.Items, indexed the same way.
        /// </summary>
        private List<Etichetta> etichette = new List<Etichetta>();
        /// <summary>
        /// Parallel to cmbImmagine.Items; the FileName of each entry names the resource loaded when
        /// that entry is chosen.
        /// </summary>
        private List<Immagine> immagini;
        /// <summary>
        /// Preparation shown in the fields; a new one has generale.id 0 until it is saved.
        /// </summary>
        private Prodotto corrente;
        /// <summary>
        /// Ids of stored ingredients removed from corrente since it was shown; they are deleted
        /// from the database only on save or delete, and mostraProdotto clears them.
        /// </summary>
        private List<long> ingredientiEliminati = new List<long>();

        // stampa
        private LibEtichette le = new LibEtichette();
        /// <summary>
        /// Colour scheme chosen in this session, starting from the first loaded scheme;
        /// coloriStampa derives the print colours from it.
        /// </summary>
        private coloreEtichetta colori;
        /// <summary>
        /// Print colours fixed when a run begins, so every page of the run uses the same ones.
        /// </summary>
        private coloreEtichetta coloriPagina;
        /// <summary>
        /// Snapshot taken by btnStampa_Click for the print methods, so later edits in the form do
        /// not change a run already started.
        /// </summary>
        private Prodotto prodottoStampa;
        private Etichetta etichettaStampa;
        private int copieStampa;
        /// <summary>
        /// Labels drawn so far in the current run; it carries over between pages, so each page
        /// resumes where the last one stopped.
        /// </summary>
        private int stampate;

        private System.Windows.Forms.ListBox lstProdotti;
        private System.Windows.Forms.Button btnNuovo;
        private System.Windows.Forms.Button btnSalva;
        private System.Windows.Forms.Button btnElimina;
        private System.Windows.Forms.Button btnStampa;
        private System.Windows.Forms.NumericUpDown numCopie;
        private System.Windows.Forms.Button btnFormati;
        private System.Windows.Forms.Button btnImpostazioni;
        private System.Windows.Forms.Button btnColori;
        private System.Windows.Forms.Button btnEsci;
        private System.Windows.Forms.Panel pnlCampi;
        private System.Windows.Forms.Label lblTotali;
        private System.Windows.Forms.ListView lvIngredienti;
        private System.Windows.Forms.ComboBox cmbIngrNome;
        private System.Windows.Forms.TextBox txtIngrQuantita;
        private System.Windows.Forms.ComboBox cmbIngrUM;
        private System.Windows.Forms.Button btnIngrAggiungi;
        private System.Windows.Forms.Button btnIngrRimuovi;
        private System.Windows.Forms.Label lblEtichetta;
        private System.Windows.Forms.ComboBox cmbEtichetta;
        private System.Windows.Forms.Label lblImmagine;
        private System.Windows.Forms.ComboBox cmbImmagine;
        private System.Windows.Forms.PictureBox picImmagine;
        private System.Windows.Forms.Label lblStampate;
        private System.Windows.Forms.TextBox txtNome;
        private System.Windows.Forms.Label lblNome;
        private System.Windows.Forms.TextBox txtMedico;
        private System.Windows.Forms.Label lblMedico;
        private System.Windows.Forms.TextBox txtPaziente;
        private System.Windows.Forms.Label lblPaziente;
        private System.Windows.Forms.TextBox txtLotto;
        private System.Windows.Forms.Label lblLotto;
        private System.Windows.Forms.TextBox txtLotto1;
        private System.Windows.Forms.Label lblLotto1;
        private System.Windows.Forms.TextBox txtDataCreazione;
        private System.Windows.Forms.Label lblDataCreazione;
        private System.Windows.Forms.TextBox txtDataScadenza;
        private System.Windows.Forms.Label lblDataScadenza;
        private System.Windows.Forms.ComboBox cmbTipologia;
        private System.Windows.Forms.Label lblTipologia;
        private System.Windows.Forms.TextBox txtQuantita;
        private System.Windows.Forms.Label lblQuantita;
        private System.Windows.Forms.TextBox txtBarcode;
        private System.Windows.Forms.Label lblBarcode;
        private System.Windows.Forms.ComboBox cmbAvvertenze;
        private System.Windows.Forms.Label lblAvvertenze;
        private System.Windows.Forms.CheckBox chkUsoEsterno;
        private System.Windows.Forms.CheckBox chkDopante;
        private System.Windows.Forms.ComboBox cmbPosologia;
        private System.Windows.Forms.Label lblPosologia;
        private System.Windows.Forms.ComboBox cmbSomministrazione;
        private System.Windows.Forms.Label lblSomministrazione;
        private System.Windows.Forms.ComboBox cmbConservazione;
        private System.Windows.Forms.Label lblConservazione;
        private System.Windows.Forms.TextBox txtCostoSostanze;
        private System.Windows.Forms.Label lblCostoSostanze;
        private System.Windows.Forms.TextBox txtCostoOnorari;
        private System.Windows.Forms.Label lblCostoOnorari;
        private System.Windows.Forms.TextBox txtCostoContenitore;
        private System.Windows.Forms.Label lblCostoContenitore;
        private System.Windows.Forms.TextBox txtCostoDirittoAddizionale;
        private System.Windows.Forms.Label lblCostoDirittoAddizionale;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Label lblNote;

        /// <summary>
        /// Button images are set after the designer layout. Label formats are loaded before
        /// preparations so that mostraProdotto can select the format of the preparation it shows.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            btnNuovo.Image = Resources._new;
            btnSalva.Image = Resources.edit;
            btnElimina.Image = Resources.delete;
            btnStampa.Image = Resources.print;
            btnFormati.Image = Resources.ruler2;
            btnImpostazioni.Image = Resources.settings;
            btnEsci.Image = Resources.exit;

            db = new Db(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\GarvoRo");
            colori = schemiColoriEtich.Load()[0];
            // The order of this list fixes the order of the cmbImmagine items, which are matched
            // to it by index.
            immagini = db.GetAllImmProdotto();
            foreach (Immagine im in immagini)
                cmbImmagine.Items.Add(im.Nome);
            caricaEtichette();
            caricaProdotti(0);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lstProdotti = new System.Windows.Forms.ListBox();
            this.btnNuovo = new System.Windows.Forms.Button();
            this.btnSalva = new System.Windows.Forms.Button();
            this.btnElimina = new System.Windows.Forms.Button();
            this.btnStampa = new System.Windows.Forms.Button();
            this.numCopie = new System.Windows.Forms.NumericUpDown();
            this.btnFormati = new System.Windows.Forms.Button();
            this.btnImpostazioni = new System.Windows.Forms.Button();
            this.btnColori = new System.Windows.Forms.Button();
            this.btnEsci = new System.Windows.Forms.Button();
            this.pnlCampi = new System.Windows.Forms.Panel();
            this.lblTotali = new System.Windows.Forms.Label();
            this.lvIngredienti = new System.Windows.Forms.ListView();
            this.cmbIngrNome = new System.Windows.Forms.ComboBox();
            this.txtIngrQuantita = new System.Windows.Forms.TextBox();
            this.cmbIngrUM = new System.Windows.Forms.ComboBox();
            this.btnIngrAggiungi = new System.Windows.Forms.Button();
            this.btnIngrRimuovi = new System.Windows.Forms.Button();
            this.lblEtichetta = new System.Windows.Forms.Label();
            this.cmbEtichetta = new System.Windows.Forms.ComboBox();
            this.lblImmagine = new System.Windows.Forms.Label();
            this.cmbImmagine = new System.Windows.Forms.ComboBox();
            this.picImmagine = new System.Windows.Forms.PictureBox();
            this.lblStampate = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.lblNome = new System.Windows.Forms.Label();
            this.txtMedico = new System.Windows.Forms.TextBox();
            this.lblMedico = new System.Windows.Forms.Label();
            this.txtPaziente = new System.Windows.Forms.TextBox();
            this.lblPaziente = new System.Windows.Forms.Label();
            this.txtLotto = new System.Windows.Forms.TextBox();
            this.lblLotto = new System.Windows.Forms.Label();
            this.txtLotto1 = new System.Windows.Forms.TextBox();
            this.lblLotto1 = new System.Windows.Forms.Label();
            this.txtDataCreazione = new System.Windows.Forms.TextBox();
            this.lblDataCreazione = new System.Windows.Forms.Label();
            this.txtDataScadenza = new System.Windows.Forms.TextBox();
            this.lblDataScadenza = new System.Windows.Forms.Label();
            this.cmbTipologia = new System.Windows.Forms.ComboBox();
            this.lblTipologia = new System.Windows.Forms.Label();
            this.txtQuantita = new System.Windows.Forms.TextBox();
            this.lblQuantita = new System.Windows.Forms.Label();
            this.txtBarcode = new System.Windows.Forms.TextBox();
            this.lblBarcode = new System.Windows.Forms.Label();
            this.cmbAvvertenze = new System.Windows.Forms.ComboBox();
            this.lblAvvertenze = new System.Windows.Forms.Label();
            this.chkUsoEsterno = new System.Windows.Forms.CheckBox();
            this.chkDopante = new System.Windows.Forms.CheckBox();
            this.cmbPosologia = new System.Windows.Forms.ComboBox();
            this.lblPosologia = new System.Windows.Forms.Label();
            this.cmbSomministrazione = new System.Windows.Forms.ComboBox();
            this.lblSomministrazione = new System.Windows.Forms.Label();
            this.cmbConservazione = new System.Windows.Forms.ComboBox();
            this.lblConservazione = new System.Windows.Forms.Label();
            this.txtCostoSostanze = new System.Windows.Forms.TextBox();
            this.lblCostoSostanze = new System.Windows.Forms.Label();
            this.txtCostoOnorari = new System.Windows.Forms.TextBox();
            this.lblCostoOnorari = new System.Windows.Forms.Label();
            this.txtCostoContenitore = new System.Windows.Forms.TextBox();
            this.lblCostoContenitore = new System.Windows.Forms.Label();
            this.txtCostoDirittoAddizionale = new System.Windows.Forms.TextBox();
            this.lblCostoDirittoAddizionale = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.pnlCampi.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstProdotti
            // 
            this.lstProdotti.Location = new System.Drawing.Point(12, 45);
            this.lstProdotti.Name = "lstProdotti";
            this.lstProdotti.Size = new System.Drawing.Size(220, 570);
            this.lstProdotti.TabIndex = 0;
            this.lstProdotti.SelectedIndexChanged += new System.EventHandler(this.lstProdotti_SelectedIndexChanged);
            // 
            // btnNuovo
            // 
            this.btnNuovo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNuovo.Location = new System.Drawing.Point(12, 8);
            this.btnNuovo.Name = "btnNuovo";
            this.btnNuovo.Size = new System.Drawing.Size(85, 28);
            this.btnNuovo.Text = "Nuovo";
            this.btnNuovo.Click += new System.EventHandler(this.btnNuovo_Click);
            // 
            // btnSalva
            // 
            this.btnSalva.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSalva.Location = new System.Drawing.Point(103, 8);
            this.btnSalva.Name = "btnSalva";
            this.btnSalva.Size = new System.Drawing.Size(85, 28);
            this.btnSalva.Text = "Salva";
            this.btnSalva.Click += new System.EventHandler(this.btnSalva_Click);
            // 
            // btnElimina
            // 
            this.btnElimina.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnElimina.Location = new System.Drawing.Point(194, 8);
            this.btnElimina.Name = "btnElimina";
            this.btnElimina.Size = new System.Drawing.Size(85, 28);
            this.btnElimina.Text = "Elimina";
            this.btnElimina.Click += new System.EventHandler(this.btnElimina_Click);
            // 
            // btnStampa
            // 
            this.btnStampa.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStampa.Location = new System.Drawing.Point(285, 8);
            this.btnStampa.Name = "btnStampa";
            this.btnStampa.Size = new System.Drawing.Size(85, 28);
            this.btnStampa.Text = "Stampa";
            this.btnStampa.Click += new System.EventHandler(this.btnStampa_Click);
            // 
            // numCopie
            // 
            this.numCopie.Location = new System.Drawing.Point(376, 12);
            this.numCopie.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numCopie.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numCopie.Name = "numCopie";
            this.numCopie.Size = new System.Drawing.Size(55, 20);
            this.numCopie.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnFormati
            // 
            this.btnFormati.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFormati.Location = new System.Drawing.Point(450, 8);
            this.btnFormati.Name = "btnFormati";
            this.btnFormati.Size = new System.Drawing.Size(85, 28);
            this.btnFormati.Text = "Formati";
            this.btnFormati.Click += new System.EventHandler(this.btnFormati_Click);
            // 
            // btnImpostazioni
            // 
            this.btnImpostazioni.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImpostazioni.Location = new System.Drawing.Point(541, 8);
            this.btnImpostazioni.Name = "btnImpostazioni";
            this.btnImpostazioni.Size = new System.Drawing.Size(85, 28);
            this.btnImpostazioni.Text = "Stampa...";
            this.btnImpostazioni.Click += new System.EventHandler(this.btnImpostazioni_Click);
            // 
            // btnColori
            // 
            this.btnColori.Location = new System.Drawing.Point(632, 8);
            this.btnColori.Name = "btnColori";
            this.btnColori.Size = new System.Drawing.Size(85, 28);
            this.btnColori.Text = "Colori";
            this.btnColori.Click += new System.EventHandler(this.btnColori_Click);
            // 
            // btnEsci
            // 
            this.btnEsci.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEsci.Location = new System.Drawing.Point(893, 8);
            this.btnEsci.Name = "btnEsci";
            this.btnEsci.Size = new System.Drawing.Size(85, 28);
            this.btnEsci.Text = "Esci";
            this.btnEsci.Click += new System.EventHandler(this.btnEsci_Click);
            // 
            // pnlCampi
            // 
            this.pnlCampi.Location = new System.Drawing.Point(245, 45);
            this.pnlCampi.Name = "pnlCampi";
            this.pnlCampi.Size = new System.Drawing.Size(733, 360);
            this.pnlCampi.Controls.Add(this.lblNome);
            this.pnlCampi.Controls.Add(this.txtNome);
            this.pnlCampi.Controls.Add(this.lblMedico);
            this.pnlCampi.Controls.Add(this.txtMedico);
            this.pnlCampi.Controls.Add(this.lblPaziente);
            this.pnlCampi.Controls.Add(this.txtPaziente);
            this.pnlCampi.Controls.Add(this.lblLotto);
            this.pnlCampi.Controls.Add(this.txtLotto);
            this.pnlCampi.Controls.Add(this.lblLotto1);
            this.pnlCampi.Controls.Add(this.txtLotto1);
            this.pnlCampi.Controls.Add(this.lblDataCreazione);
            this.pnlCampi.Controls.Add(this.txtDataCreazione);
            this.pnlCampi.Controls.Add(this.lblDataScadenza);
            this.pnlCampi.Controls.Add(this.txtDataScadenza);
            this.pnlCampi.Controls.Add(this.lblTipologia);
            this.pnlCampi.Controls.Add(this.cmbTipologia);
            this.pnlCampi.Controls.Add(this.lblQuantita);
            this.pnlCampi.Controls.Add(this.txtQuantita);
            this.pnlCampi.Controls.Add(this.lblBarcode);
            this.pnlCampi.Controls.Add(this.txtBarcode);
            this.pnlCampi.Controls.Add(this.lblAvvertenze);
            this.pnlCampi.Controls.Add(this.cmbAvvertenze);
            this.pnlCampi.Controls.Add(this.chkUsoEsterno);
            this.pnlCampi.Controls.Add(this.chkDopante);
            this.pnlCampi.Controls.Add(this.lblPosologia);
            this.pnlCampi.Controls.Add(this.cmbPosologia);
            this.pnlCampi.Controls.Add(this.lblSomministrazione);
            this.pnlCampi.Controls.Add(this.cmbSomministrazione);
            this.pnlCampi.Controls.Add(this.lblConservazione);
            this.pnlCampi.Controls.Add(this.cmbConservazione);
            this.pnlCampi.Controls.Add(this.lblCostoSostanze);
            this.pnlCampi.Controls.Add(this.txtCostoSostanze);
            this.pnlCampi.Controls.Add(this.lblCostoOnorari);
            this.pnlCampi.Controls.Add(this.txtCostoOnorari);
            this.pnlCampi.Controls.Add(this.lblCostoContenitore);
            this.pnlCampi.Controls.Add(this.txtCostoContenitore);
            this.pnlCampi.Controls.Add(this.lblCostoDirittoAddizionale);
            this.pnlCampi.Controls.Add(this.txtCostoDirittoAddizionale);
            this.pnlCampi.Controls.Add(this.lblNote);
            this.pnlCampi.Controls.Add(this.txtNote);
            this.pnlCampi.Controls.Add(this.lblTotali);
            // 
            // lblTotali
            // 
            this.lblTotali.Location = new System.Drawing.Point(370, 305);
            this.lblTotali.Name = "lblTotali";
            this.lblTotali.Size = new System.Drawing.Size(350, 20);
            // 
            // lblNome
            // 
            this.lblNome.Location = new System.Drawing.Point(0, 11);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(110, 20);
            this.lblNome.Text = "Nome:";
            // 
            // txtNome
            // 
            this.txtNome.Location = new System.Drawing.Point(110, 8);
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(240, 20);
            this.txtNome.TabIndex = 0;
            this.txtNome.Tag = "nome";
            // 
            // lblMedico
            // 
            this.lblMedico.Location = new System.Drawing.Point(0, 38);
            this.lblMedico.Name = "lblMedico";
            this.lblMedico.Size = new System.Drawing.Size(110, 20);
            this.lblMedico.Text = "Medico:";
            // 
            // txtMedico
            // 
            this.txtMedico.Location = new System.Drawing.Point(110, 35);
            this.txtMedico.Name = "txtMedico";
            this.txtMedico.Size = new System.Drawing.Size(240, 20);
            this.txtMedico.TabIndex = 1;
            this.txtMedico.Tag = "medico";
            // 
            // lblPaziente
            // 
            this.lblPaziente.Location = new System.Drawing.Point(0, 65);
            this.lblPaziente.Name = "lblPaziente";
            this.lblPaziente.Size = new System.Drawing.Size(110, 20);
            this.lblPaziente.Text = "Paziente:";
            // 
            // txtPaziente
            // 
            this.txtPaziente.Location = new System.Drawing.Point(110, 62);
            this.txtPaziente.Name = "txtPaziente";
            this.txtPaziente.Size = new System.Drawing.Size(240, 20);
            this.txtPaziente.TabIndex = 2;
            this.txtPaziente.Tag = "paziente";
            // 
            // lblLotto
            // 
            this.lblLotto.Location = new System.Drawing.Point(0, 92);
            this.lblLotto.Name = "lblLotto";
            this.lblLotto.Size = new System.Drawing.Size(110, 20);
            this.lblLotto.Text = "Lotto:";
            // 
            // txtLotto
            // 
            this.txtLotto.Location = new System.Drawing.Point(110, 89);
            this.txtLotto.Name = "txtLotto";
            this.txtLotto.Size = new System.Drawing.Size(240, 20);
            this.txtLotto.TabIndex = 3;
            this.txtLotto.Tag = "lotto";
            // 
            // lblLotto1
            // 
            this.lblLotto1.Location = new System.Drawing.Point(0, 119);
            this.lblLotto1.Name = "lblLotto1";
            this.lblLotto1.Size = new System.Drawing.Size(110, 20);
            this.lblLotto1.Text = "Lotto 2:";
            // 
            // txtLotto1
            // 
            this.txtLotto1.Location = new System.Drawing.Point(110, 116);
            this.txtLotto1.Name = "txtLotto1";
            this.txtLotto1.Size = new System.Drawing.Size(240, 20);
            this.txtLotto1.TabIndex = 4;
            this.txtLotto1.Tag = "lotto1";
            // 
            // lblDataCreazione
            // 
            this.lblDataCreazione.Location = new System.Drawing.Point(0, 146);
            this.lblDataCreazione.Name = "lblDataCreazione";
            this.lblDataCreazione.Size = new System.Drawing.Size(110, 20);
            this.lblDataCreazione.Text = "Data creazione:";
            // 
            // txtDataCreazione
            // 
            this.txtDataCreazione.Location = new System.Drawing.Point(110, 143);
            this.txtDataCreazione.Name = "txtDataCreazione";
            this.txtDataCreazione.Size = new System.Drawing.Size(240, 20);
            this.txtDataCreazione.TabIndex = 5;
            this.txtDataCreazione.Tag = "data_creazione";
            // 
            // lblDataScadenza
            // 
            this.lblDataScadenza.Location = new System.Drawing.Point(0, 173);
            this.lblDataScadenza.Name = "lblDataScadenza";
            this.lblDataScadenza.Size = new System.Drawing.Size(110, 20);
            this.lblDataScadenza.Text = "Data scadenza:";
            // 
            // txtDataScadenza
            // 
            this.txtDataScadenza.Location = new System.Drawing.Point(110, 170);
            this.txtDataScadenza.Name = "txtDataScadenza";
            this.txtDataScadenza.Size = new System.Drawing.Size(240, 20);
            this.txtDataScadenza.TabIndex = 6;
            this.txtDataScadenza.Tag = "data_scadenza";
            // 
            // lblTipologia
            // 
            this.lblTipologia.Location = new System.Drawing.Point(0, 200);
            this.lblTipologia.Name = "lblTipologia";
            this.lblTipologia.Size = new System.Drawing.Size(110, 20);
            this.lblTipologia.Text = "Tipologia:";
            // 
            // cmbTipologia
            // 
            this.cmbTipologia.Location = new System.Drawing.Point(110, 197);
            this.cmbTipologia.Name = "cmbTipologia";
            this.cmbTipologia.Size = new System.Drawing.Size(240, 20);
            this.cmbTipologia.TabIndex = 7;
            this.cmbTipologia.Tag = "tipologia";
            // 
            // lblQuantita
            // 
            this.lblQuantita.Location = new System.Drawing.Point(0, 227);
            this.lblQuantita.Name = "lblQuantita";
            this.lblQuantita.Size = new System.Drawing.Size(110, 20);
            this.lblQuantita.Text = "Quantita':";
            // 
            // txtQuantita
            // 
            this.txtQuantita.Location = new System.Drawing.Point(110, 224);
            this.txtQuantita.Name = "txtQuantita";
            this.txtQuantita.Size = new System.Drawing.Size(240, 20);
            this.txtQuantita.TabIndex = 8;
            this.txtQuantita.Tag = "quantita";
            // 
            // lblBarcode
            // 
            this.lblBarcode.Location = new System.Drawing.Point(0, 254);
            this.lblBarcode.Name = "lblBarcode";
            this.lblBarcode.Size = new System.Drawing.Size(110, 20);
            this.lblBarcode.Text = "Codice a barre:";
            // 
            // txtBarcode
            // 
            this.txtBarcode.Location = new System.Drawing.Point(110, 251);
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new System.Drawing.Size(240, 20);
            this.txtBarcode.TabIndex = 9;
            this.txtBarcode.Tag = "barcode";
            // 
            // lblAvvertenze
            // 
            this.lblAvvertenze.Location = new System.Drawing.Point(0, 281);
            this.lblAvvertenze.Name = "lblAvvertenze";
            this.lblAvvertenze.Size = new System.Drawing.Size(110, 20);
            this.lblAvvertenze.Text = "Avvertenze:";
            // 
            // cmbAvvertenze
            // 
            this.cmbAvvertenze.Location = new System.Drawing.Point(110, 278);
            this.cmbAvvertenze.Name = "cmbAvvertenze";
            this.cmbAvvertenze.Size = new System.Drawing.Size(240, 20);
            this.cmbAvvertenze.TabIndex = 10;
            this.cmbAvvertenze.Tag = "avvertenze";
            // 
            // chkUsoEsterno
            // 
            this.chkUsoEsterno.Location = new System.Drawing.Point(0, 305);
            this.chkUsoEsterno.Name = "chkUsoEsterno";
            this.chkUsoEsterno.Size = new System.Drawing.Size(240, 20);
            this.chkUsoEsterno.TabIndex = 11;
            this.chkUsoEsterno.Tag = "uso_esterno";
            this.chkUsoEsterno.Text = "Uso esterno";
            // 
            // chkDopante
            // 
            this.chkDopante.Location = new System.Drawing.Point(0, 332);
            this.chkDopante.Name = "chkDopante";
            this.chkDopante.Size = new System.Drawing.Size(240, 20);
            this.chkDopante.TabIndex = 12;
            this.chkDopante.Tag = "dopante";
            this.chkDopante.Text = "Dopante";
            // 
            // lblPosologia
            // 
            this.lblPosologia.Location = new System.Drawing.Point(370, 11);
            this.lblPosologia.Name = "lblPosologia";
            this.lblPosologia.Size = new System.Drawing.Size(110, 20);
            this.lblPosologia.Text = "Posologia:";
            // 
            // cmbPosologia
            // 
            this.cmbPosologia.Location = new System.Drawing.Point(480, 8);
            this.cmbPosologia.Name = "cmbPosologia";
            this.cmbPosologia.Size = new System.Drawing.Size(240, 20);
            this.cmbPosologia.TabIndex = 13;
            this.cmbPosologia.Tag = "posologia";
            // 
            // lblSomministrazione
            // 
            this.lblSomministrazione.Location = new System.Drawing.Point(370, 38);
            this.lblSomministrazione.Name = "lblSomministrazione";
            this.lblSomministrazione.Size = new System.Drawing.Size(110, 20);
            this.lblSomministrazione.Text = "Somministrazione:";
            // 
            // cmbSomministrazione
            // 
            this.cmbSomministrazione.Location = new System.Drawing.Point(480, 35);
            this.cmbSomministrazione.Name = "cmbSomministrazione";
            this.cmbSomministrazione.Size = new System.Drawing.Size(240, 20);
            this.cmbSomministrazione.TabIndex = 14;
            this.cmbSomministrazione.Tag = "somministrazione";
            // 
            // lblConservazione
            // 
            this.lblConservazione.Location = new System.Drawing.Point(370, 65);
            this.lblConservazione.Name = "lblConservazione";
            this.lblConservazione.Size = new System.Drawing.Size(110, 20);
            this.lblConservazione.Text = "Conservazione:";
            // 
            // cmbConservazione
            // 
            this.cmbConservazione.Location = new System.Drawing.Point(480, 62);
            this.cmbConservazione.Name = "cmbConservazione";
            this.cmbConservazione.Size = new System.Drawing.Size(240, 20);
            this.cmbConservazione.TabIndex = 15;
            this.cmbConservazione.Tag = "conservazione";
            // 
            // lblCostoSostanze
            // 
            this.lblCostoSostanze.Location = new System.Drawing.Point(370, 92);
            this.lblCostoSostanze.Name = "lblCostoSostanze";
            this.lblCostoSostanze.Size = new System.Drawing.Size(110, 20);
            this.lblCostoSostanze.Text = "Costo sostanze:";
            // 
            // txtCostoSostanze
            // 
            this.txtCostoSostanze.Location = new System.Drawing.Point(480, 89);
            this.txtCostoSostanze.Name = "txtCostoSostanze";
            this.txtCostoSostanze.Size = new System.Drawing.Size(240, 20);
            this.txtCostoSostanze.TabIndex = 16;
            this.txtCostoSostanze.Tag = "costo_sostanze";
            this.txtCostoSostanze.TextChanged += new System.EventHandler(this.costo_TextChanged);
            // 
            // lblCostoOnorari
            // 
            this.lblCostoOnorari.Location = new System.Drawing.Point(370, 119);
            this.lblCostoOnorari.Name = "lblCostoOnorari";
            this.lblCostoOnorari.Size = new System.Drawing.Size(110, 20);
            this.lblCostoOnorari.Text = "Onorari:";
            // 
            // txtCostoOnorari
            // 
            this.txtCostoOnorari.Location = new System.Drawing.Point(480, 116);
            this.txtCostoOnorari.Name = "txtCostoOnorari";
            this.txtCostoOnorari.Size = new System.Drawing.Size(240, 20);
            this.txtCostoOnorari.TabIndex = 17;
            this.txtCostoOnorari.Tag = "costo_onorari";
            this.txtCostoOnorari.TextChanged += new System.EventHandler(this.costo_TextChanged);
            // 
            // lblCostoContenitore
            // 
            this.lblCostoContenitore.Location = new System.Drawing.Point(370, 146);
            this.lblCostoContenitore.Name = "lblCostoContenitore";
            this.lblCostoContenitore.Size = new System.Drawing.Size(110, 20);
            this.lblCostoContenitore.Text = "Costo contenitore:";
            // 
            // txtCostoContenitore
            // 
            this.txtCostoContenitore.Location = new System.Drawing.Point(480, 143);
            this.txtCostoContenitore.Name = "txtCostoContenitore";
            this.txtCostoContenitore.Size = new System.Drawing.Size(240, 20);
            this.txtCostoContenitore.TabIndex = 18;
            this.txtCostoContenitore.Tag = "costo_contenitore";
            this.txtCostoContenitore.TextChanged += new System.EventHandler(this.costo_TextChanged);
            // 
            // lblCostoDirittoAddizionale
            // 
            this.lblCostoDirittoAddizionale.Location = new System.Drawing.Point(370, 173);
            this.lblCostoDirittoAddizionale.Name = "lblCostoDirittoAddizionale";
            this.lblCostoDirittoAddizionale.Size = new System.Drawing.Size(110, 20);
            this.lblCostoDirittoAddizionale.Text = "Diritto addizionale:";
            // 
            // txtCostoDirittoAddizionale
            // 
            this.txtCostoDirittoAddizionale.Location = new System.Drawing.Point(480, 170);
            this.txtCostoDirittoAddizionale.Name = "txtCostoDirittoAddizionale";
            this.txtCostoDirittoAddizionale.Size = new System.Drawing.Size(240, 20);
            this.txtCostoDirittoAddizionale.TabIndex = 19;
            this.txtCostoDirittoAddizionale.Tag = "costo_diritto_addizionale";
            this.txtCostoDirittoAddizionale.TextChanged += new System.EventHandler(this.costo_TextChanged);
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(370, 200);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(110, 20);
            this.lblNote.Text = "Note:";
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(480, 197);
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(240, 90);
            this.txtNote.TabIndex = 20;
            this.txtNote.Tag = "note";
            this.txtNote.Multiline = true;
            // 
            // lvIngredienti
            // 
            this.lvIngredienti.Columns.Add("Ingrediente", 200);
            this.lvIngredienti.Columns.Add("Quantita'", 70);
            this.lvIngredienti.Columns.Add("U.M.", 60);
            this.lvIngredienti.FullRowSelect = true;
            this.lvIngredienti.HideSelection = false;
            this.lvIngredienti.Location = new System.Drawing.Point(245, 412);
            this.lvIngredienti.MultiSelect = false;
            this.lvIngredienti.Name = "lvIngredienti";
            this.lvIngredienti.Size = new System.Drawing.Size(350, 145);
            this.lvIngredienti.View = System.Windows.Forms.View.Details;
            // 
            // cmbIngrNome
            // 
            this.cmbIngrNome.Location = new System.Drawing.Point(245, 563);
            this.cmbIngrNome.Name = "cmbIngrNome";
            this.cmbIngrNome.Size = new System.Drawing.Size(200, 20);
            // 
            // txtIngrQuantita
            // 
            this.txtIngrQuantita.Location = new System.Drawing.Point(451, 563);
            this.txtIngrQuantita.Name = "txtIngrQuantita";
            this.txtIngrQuantita.Size = new System.Drawing.Size(70, 20);
            // 
            // cmbIngrUM
            // 
            this.cmbIngrUM.Location = new System.Drawing.Point(527, 563);
            this.cmbIngrUM.Name = "cmbIngrUM";
            this.cmbIngrUM.Size = new System.Drawing.Size(68, 20);
            // 
            // btnIngrAggiungi
            // 
            this.btnIngrAggiungi.Location = new System.Drawing.Point(245, 590);
            this.btnIngrAggiungi.Name = "btnIngrAggiungi";
            this.btnIngrAggiungi.Size = new System.Drawing.Size(100, 25);
            this.btnIngrAggiungi.Text = "Aggiungi";
            this.btnIngrAggiungi.Click += new System.EventHandler(this.btnIngrAggiungi_Click);
            // 
            // btnIngrRimuovi
            // 
            this.btnIngrRimuovi.Location = new System.Drawing.Point(351, 590);
            this.btnIngrRimuovi.Name = "btnIngrRimuovi";
            this.btnIngrRimuovi.Size = new System.Drawing.Size(100, 25);
            this.btnIngrRimuovi.Text = "Rimuovi";
            this.btnIngrRimuovi.Click += new System.EventHandler(this.btnIngrRimuovi_Click);
            // 
            // lblEtichetta
            // 
            this.lblEtichetta.Location = new System.Drawing.Point(615, 415);
            this.lblEtichetta.Name = "lblEtichetta";
            this.lblEtichetta.Size = new System.Drawing.Size(110, 20);
            this.lblEtichetta.Text = "Formato etichetta:";
            // 
            // cmbEtichetta
            // 
            this.cmbEtichetta.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEtichetta.Location = new System.Drawing.Point(725, 412);
            this.cmbEtichetta.Name = "cmbEtichetta";
            this.cmbEtichetta.Size = new System.Drawing.Size(253, 20);
            // 
            // lblImmagine
            // 
            this.lblImmagine.Location = new System.Drawing.Point(615, 442);
            this.lblImmagine.Name = "lblImmagine";
            this.lblImmagine.Size = new System.Drawing.Size(110, 20);
            this.lblImmagine.Text = "Immagine:";
            // 
            // cmbImmagine
            // 
            this.cmbImmagine.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbImmagine.Location = new System.Drawing.Point(725, 439);
            this.cmbImmagine.Name = "cmbImmagine";
            this.cmbImmagine.Size = new System.Drawing.Size(253, 20);
            this.cmbImmagine.SelectedIndexChanged += new System.EventHandler(this.cmbImmagine_SelectedIndexChanged);
            // 
            // picImmagine
            // 
            this.picImmagine.Location = new System.Drawing.Point(725, 466);
            this.picImmagine.Name = "picImmagine";
            this.picImmagine.Size = new System.Drawing.Size(120, 120);
            this.picImmagine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // lblStampate
            // 
            this.lblStampate.Location = new System.Drawing.Point(615, 595);
            this.lblStampate.Name = "lblStampate";
            this.lblStampate.Size = new System.Drawing.Size(363, 20);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(990, 627);
            this.Controls.Add(this.lstProdotti);
            this.Controls.Add(this.btnNuovo);
            this.Controls.Add(this.btnSalva);
            this.Controls.Add(this.btnElimina);
            this.Controls.Add(this.btnStampa);
            this.Controls.Add(this.numCopie);
            this.Controls.Add(this.btnFormati);
            this.Controls.Add(this.btnImpostazioni);
            this.Controls.Add(this.btnColori);
            this.Controls.Add(this.btnEsci);
            this.Controls.Add(this.pnlCampi);
            this.Controls.Add(this.lvIngredienti);
            this.Controls.Add(this.cmbIngrNome);
            this.Controls.Add(this.txtIngrQuantita);
            this.Controls.Add(this.cmbIngrUM);
            this.Controls.Add(this.btnIngrAggiungi);
            this.Controls.Add(this.btnIngrRimuovi);
            this.Controls.Add(this.lblEtichetta);
            this.Controls.Add(this.cmbEtichetta);
            this.Controls.Add(this.lblImmagine);
            this.Controls.Add(this.cmbImmagine);
            this.Controls.Add(this.picImmagine);
            this.Controls.Add(this.lblStampate);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GarvoRo - Laboratorio galenico";
            this.pnlCampi.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region registro delle preparazioni
        /// <summary>
        /// Ricarica l'elenco delle preparazioni e seleziona quella con l'id indicato (0: la prima)
        /// </summary>
        private void caricaProdotti(long id)
        {
            // sel starts at the first item, moves to the preparation whose id matches, and stays
            // -1 only when the list is empty. Example: ids 4, 7, 9 with id 7 give sel 1, while id
            // 0 or an unknown id gives sel 0.
            prodotti = db.GetAllProducts();
            lstProdotti.Items.Clear();
            int sel = prodotti.Count > 0 ? 0 : -1;
            foreach (Prodotto p in prodotti)
            {
                if (p.generale.id == id)
                    sel = lstProdotti.Items.Count;
                lstProdotti.Items.Add(p.generale.nome);
            }
            // Suggestions are refreshed on every reload, so values entered in a just-saved
            // preparation appear in the combos.
            caricaSuggerimenti();
            // Setting SelectedIndex to the value it already has raises no change event, so that
            // case shows the preparation directly; otherwise the selection handler shows it.
            if (sel == -1)
                mostraProdotto(new Prodotto());
            else if (lstProdotti.SelectedIndex == sel)
                mostraProdotto(prodotti[sel]);
            else
                lstProdotti.SelectedIndex = sel;
        }

        /// <summary>
        /// Suggerimenti dei campi tratti dalle preparazioni gia' registrate
        /// </summary>
        private void caricaSuggerimenti()
        {
            riempi(cmbTipologia, db.GetAllTipologiaProdotto());
            riempi(cmbAvvertenze, db.GetAllAvvertenzeProdotto());
            riempi(cmbPosologia, db.GetAllStdProdotto("posologia"));
            riempi(cmbSomministrazione, db.GetAllStdProdotto("somministrazione"));
            riempi(cmbConservazione, db.GetAllStdProdotto("conservazione"));
            riempi(cmbIngrNome, db.GetAllIngredienteProdotto());
            riempi(cmbIngrUM, db.GetAllIngredienteUMProdotto());
        }

        /// <summary>
        /// The typed or selected text is saved before the items are cleared and put back
        /// afterwards, so a refresh keeps what the user was editing.
        /// </summary>
        private static void riempi(ComboBox cmb, List<string> voci)
        {
            string testo = cmb.Text;
            cmb.Items.Clear();
            cmb.Items.AddRange(voci.ToArray());
            cmb.Text = testo;
        }

        /// <summary>
        /// Elenco dei formati di etichetta; la scelta resta sul formato della preparazione
        /// </summary>
        private void caricaEtichette()
        {
            etichette = db.GetAllEtichetta();
            cmbEtichetta.Items.Clear();
            foreach (Etichetta et in etichette)
                cmbEtichetta.Items.Add(et.Nome);
            if (corrente != null)
                selezionaEtichetta(corrente.generale.etichetta_id);
        }

        /// <summary>
        /// An id of 0 or less means no stored format, so the database's preferred format is used.
        /// FindIndex gives -1 for an id not in the list, and then the first format is chosen if
        /// there is one.
        /// </summary>
        private void selezionaEtichetta(long id)
        {
            if (id <= 0)
                id = db.etichetta_preferita;
            cmbEtichetta.SelectedIndex = etichette.FindIndex(et => et.id == id);
            if (cmbEtichetta.SelectedIndex == -1 && etichette.Count > 0)
                cmbEtichetta.SelectedIndex = 0;
        }

        /// <summary>
        /// Mostra nei campi la preparazione: ogni controllo con Tag e' il campo di Generale di quel nome
        /// </summary>
        private void mostraProdotto(Prodotto p)
        {
            corrente = p;
            ingredientiEliminati.Clear();
            foreach (Control c in pnlCampi.Controls)
            {
                if (c.Tag == null)
                    continue;
                // Each tagged control must name a public field of Generale; otherwise GetField
                // returns null and the call throws.
                object v = typeof(Generale).GetField((string)c.Tag).GetValue(p.generale);
                // Check boxes map to "1" and "0", decimal fields are shown with two decimals, and
                // every other tagged field must hold a string for the cast.
                if (c is CheckBox)
                    ((CheckBox)c).Checked = (string)v == "1";
                else if (v is decimal)
                    c.Text = ((decimal)v).ToString("0.00");
                else
                    c.Text = (string)v;
            }
            lvIngredienti.Items.Clear();
            foreach (Ingrediente i in p.ingredienti)
                lvIngredienti.Items.Add(new ListViewItem(new string[] { i.nome, i.quantita, i.unita_misura }));
            // Clearing the image choice leaves the stored image in place, because
            // cmbImmagine_SelectedIndexChanged ignores index -1.
            cmbImmagine.SelectedIndex = -1;
            picImmagine.Image = p.generale.img;
            selezionaEtichetta(p.generale.etichetta_id);
            lblStampate.Text = "Etichette stampate: " + p.generale.num_stampate.ToString("0");
            aggiornaTotali();
        }

        /// <summary>
        /// Riporta i campi nella preparazione corrente
        /// </summary>
        private void leggiProdotto()
        {
            // Mirror of mostraProdotto, writing into corrente.generale; save and print call it
            // first so that edits in the fields are not lost.
            Generale g = corrente.generale;
            foreach (Control c in pnlCampi.Controls)
            {
                if (c.Tag == null)
                    continue;
                FieldInfo f = typeof(Generale).GetField((string)c.Tag);
                if (c is CheckBox)
                    f.SetValue(g, ((CheckBox)c).Checked ? "1" : "0");
                else if (f.FieldType == typeof(decimal))
                    f.SetValue(g, leggiImporto(c.Text));
                else
                    f.SetValue(g, c.Text);
            }
            // The total is recomputed from the four costs; for example, 10.00 + 5.50 + 1.20 + 0.30
            // gives 17.00.
            g.totale = g.costo_sostanze + g.costo_onorari + g.costo_contenitore + g.costo_diritto_addizionale;
            if (cmbEtichetta.SelectedIndex != -1)
                g.etichetta_id = etichette[cmbEtichetta.SelectedIndex].id;
        }

        private static decimal leggiImporto(string testo)
        {
            decimal d;
            // Parsing uses the current culture; text that does not parse, including an empty box,
            // leaves d at 0.
            decimal.TryParse(testo, out d);
            return d;
        }

        private void aggiornaTotali()
        {
            // A throwaway Generale only carries the summed total so that totale_iva and
            // totale_ivato can be called, and the shown totals follow the fields without touching
            // corrente.
            Generale g = new Generale();
            g.totale = leggiImporto(txtCostoSostanze.Text) + leggiImporto(txtCostoOnorari.Text) + leggiImporto(txtCostoContenitore.Text) + leggiImporto(txtCostoDirittoAddizionale.Text);
            lblTotali.Text = "Totale: " + g.totale.ToString("0.00") + "  IVA: " + g.totale_iva().ToString("0.00") + "  Ivato: " + g.totale_ivato().ToString("0.00");
        }

        private void costo_TextChanged(object sender, EventArgs e)
        {
            // Wired to all four cost boxes, so the totals change as the user types.
            aggiornaTotali();
        }

        private void lstProdotti_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 occurs while the list is being cleared and on Nuovo, and then the fields
            // are left as they are.
            if (lstProdotti.SelectedIndex != -1)
                mostraProdotto(prodotti[lstProdotti.SelectedIndex]);
        }

        private void cmbImmagine_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbImmagine.SelectedIndex == -1)
                return;
            // Loads the program resource named by the FileName of the entry at the combo's index.
            corrente.generale.img = (Image)Resources.ResourceManager.GetObject(immagini[cmbImmagine.SelectedIndex].FileName);
            picImmagine.Image = corrente.generale.img;
        }

        private void btnIngrAggiungi_Click(object sender, EventArgs e)
        {
            // Blank names are ignored; quantity and unit are taken as typed, even when empty.
            if (cmbIngrNome.Text.Trim() == "")
                return;
            Ingrediente i = new Ingrediente();
            i.nome = cmbIngrNome.Text;
            i.quantita = txtIngrQuantita.Text;
            i.unita_misura = cmbIngrUM.Text;
            // Saving inserts only ingredients whose id is 0, so this one is stored on the next
            // save.
            corrente.ingredienti.Add(i);
            lvIngredienti.Items.Add(new ListViewItem(new string[] { i.nome, i.quantita, i.unita_misura }));
        }

        private void btnIngrRimuovi_Click(object sender, EventArgs e)
        {
            if (lvIngredienti.SelectedIndices.Count == 0)
                return;
            // Indexes in the list view and in corrente.ingredienti match, because both are filled
            // and removed in the same order.
            int n = lvIngredienti.SelectedIndices[0];
            // quelli gia' registrati si eliminano al salvataggio
            if (corrente.ingredienti[n].id != 0)
                ingredientiEliminati.Add(corrente.ingredienti[n].id);
            corrente.ingredienti.RemoveAt(n);
            lvIngredienti.Items.RemoveAt(n);
        }

        private void btnNuovo_Click(object sender, EventArgs e)
        {
            // Deselecting first fires the list handler with -1, which shows nothing; then a blank
            // preparation with id 0 is shown.
            lstProdotti.SelectedIndex = -1;
            mostraProdotto(new Prodotto());
        }

        private void btnSalva_Click(object sender, EventArgs e)
        {
            leggiProdotto();
            // An id of 0 means insert; otherwise the preparation is updated and pending deletions
            // are applied. Ingredients with id 0 are then inserted one at a time through
            // db.new_ingredienti, whose parameters must be named "@" plus each public field of
            // Ingrediente.
            if (corrente.generale.id == 0)
            {
                db.NewProdotto(corrente);
            }
            else
            {
                db.UpdateProdotto(corrente);
                foreach (long id in ingredientiEliminati)
                    db.DeleteIngredienteById(id);
                // gli ingredienti aggiunti durante la modifica non hanno ancora un id
                foreach (Ingrediente i in corrente.ingredienti)
                {
                    if (i.id != 0)
                        continue;
                    foreach (FieldInfo f in i.GetType().GetFields())
                        db.new_ingredienti.Parameters["@" + f.Name].Value = f.GetValue(i);
                    db.new_ingredienti.ExecuteScalar();
                }
            }
            // If the id is still 0 after saving, the highest id in the database is taken as the
            // new one (for example, ids 3, 8, 5 give 8), and caricaProdotti reselects it.
            long salvato = corrente.generale.id;
            if (salvato == 0)
                foreach (Prodotto p in db.GetAllProducts())
                    salvato = Math.Max(salvato, p.generale.id);
            caricaProdotti(salvato);
        }

        private void btnElimina_Click(object sender, EventArgs e)
        {
            // An unsaved preparation has nothing in the database to delete.
            if (corrente.generale.id == 0)
                return;
            if (MessageBox.Show("Eliminare la preparazione " + corrente.generale.nome + "?", "Elimina", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                eliminaProdotto();
        }

        internal void eliminaProdotto()
        {
            // Deletes the ingredients still listed and those removed earlier in this edit, then
            // the preparation itself, and reloads showing the first preparation.
            foreach (Ingrediente i in corrente.ingredienti)
                db.DeleteIngredienteById(i.id);
            foreach (long id in ingredientiEliminati)
                db.DeleteIngredienteById(id);
            db.DeleteGeneraleById(corrente.generale.id);
            caricaProdotti(0);
        }

        private void btnEsci_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region formati, impostazioni e colori
        private void btnFormati_Click(object sender, EventArgs e)
        {
            new FormFormati(db).ShowDialog();
            // Formats may have changed in the dialog, so the list is rebuilt and the current
            // preparation's format is selected again.
            caricaEtichette();
        }

        private void btnImpostazioni_Click(object sender, EventArgs e)
        {
            new FormImpostazioni(db).ShowDialog();
        }

        private void btnColori_Click(object sender, EventArgs e)
        {
            FormEtichColori fc = new FormEtichColori(colori, true);
            // The scheme is replaced only when the dialog closes with OK.
            if (fc.ShowDialog() == DialogResult.OK)
                colori = fc.CurrentSchema;
        }

        /// <summary>
        /// Colori di stampa: lo schema scelto con le impostazioni di bordo, ritaglio e bianco e nero
        /// </summary>
        internal coloreEtichetta coloriStampa()
        {
            // Settings come from configuration row 1. A value of "1" turns on black and white, the
            // border and the cut line; with |= these only add, so an option already set in the
            // scheme stays on when its setting is off.
            Conf conf = db.GetConfById(1);
            coloreEtichetta ce = new coloreEtichetta(colori);
            if (conf.wb == "1")
                ce.makeBW();
            ce.rettangolo |= conf.bordo == "1";
            ce.tratteggio |= conf.ritaglio == "1";
            return ce;
        }
        #endregion

        #region stampa delle etichette
        private void btnStampa_Click(object sender, EventArgs e)
        {
            // Only a saved preparation with a chosen format is printed; the fields are read first,
            // so the labels also show edits not yet saved.
            if (corrente.generale.id == 0 || cmbEtichetta.SelectedIndex == -1)
                return;
            leggiProdotto();
            prodottoStampa = corrente;
            etichettaStampa = etichette[cmbEtichetta.SelectedIndex];
            copieStampa = (int)numCopie.Value;
            FormPreviewLabs fp = new FormPreviewLabs(this, this, true);
            fp.ShowDialog();
            // prodottoStampa is the same object as corrente, so a count raised in
            // printDocument1_EndPrint is shown here.
            lblStampate.Text = "Etichette stampate: " + corrente.generale.num_stampate.ToString("0");
        }

        /// <summary>
        /// Formato di stampa dal formato etichetta: misure senza i margini interni, caratteri,
        /// stili e moltiplicatori per la scala in dimensione ("0,80")
        /// </summary>
        internal static FormatoEtichetta formatoDa(Etichetta et)
        {
            // The scale is parsed with the Italian culture, so a comma is the decimal separator:
            // "0,80" gives 0.8, and an empty value gives 1.
            float scala = string.IsNullOrEmpty(et.dimensione) ? 1F : float.Parse(et.dimensione, new CultureInfo("it-IT"));
            FormatoEtichetta fe = new FormatoEtichetta(et.Nome);
            // Copies each field of Etichetta whose name matches a public field of
            // FormatoEtichetta. FontStyle values are parsed from their stored names, and fields
            // starting with molt_ are multiplied by the scale; for example, 1.5 at "0,80" becomes
            // 1.2.
            foreach (FieldInfo f in typeof(FormatoEtichetta).GetFields())
            {
                FieldInfo s = typeof(Etichetta).GetField(f.Name);
                if (s == null)
                    continue;
                object v = s.GetValue(et);
                if (f.FieldType == typeof(FontStyle))
                    v = Enum.Parse(typeof(FontStyle), (string)v);
                else if (f.Name.StartsWith("molt_"))
                    v = (float)v * scala;
                f.SetValue(fe, v);
            }
            // Margins and size are set after the loop, so they override any value copied by name.
            // The drawn size is the label minus its inner margins; for example, 70 by 36 with
            // margins 4 and 2 gives 66 by 34.
            fe.margineOrizzontale = et.margineEtOrizzontale;
            fe.margineVerticale = et.margineEtVerticale;
            fe.szFormato = new SizeF(et.width - et.margineEtOrizzontale, et.height - et.margineEtVerticale);
            return fe;
        }

        /// <summary>
        /// Dati in etichetta: il nome della preparazione, il codice a barre e il prezzo ivato
        /// </summary>
        internal static DatiProdottiEtichette datiDa(Generale g)
        {
            DatiProdottiEtichette dpe = new DatiProdottiEtichette();
            // The barcode fills both the primary code and minsan, and both prices show
            // totale_ivato with two decimals.
            dpe.primario = g.barcode;
            dpe.descrizione = g.nome;
            dpe.minsan = g.barcode;
            dpe.prezzoNazionale = g.totale_ivato().ToString("0.00");
            dpe.prezzoVendita = dpe.prezzoNazionale;
            dpe.prezzoUN = "";
            dpe.unita = "";
            return dpe;
        }

        public void printDocument1_BeginPrint(PrintDocument pd)
        {
            // Resets the count and the first-time flag of LibEtichette, and fixes the colours for
            // the whole run.
            stampate = 0;
            le.primaVolta = true;
            coloriPagina = coloriStampa();
        }

        /// <summary>
        /// Dispone le copie sul foglio in millimetri, a partire dai margini del formato; true se
        /// restano etichette per un'altra pagina
        /// </summary>
        public bool printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Labels are placed left to right, then top to bottom, in millimetres from marginLeft
            // and marginTop. Each step adds the width plus the horizontal gap, or the height plus
            // the vertical gap.
            Etichetta et = etichettaStampa;
            FormatoEtichetta fe = formatoDa(et);
            DatiProdottiEtichette dpe = datiDa(prodottoStampa.generale);
            // l'anteprima disegna su un'immagine in centesimi di pollice, la stampante in punti
            if (((PrintDocument)sender).PrintController.IsPreview)
                LibEtichette.impostaMillimetri(e.Graphics, GraphicsUnit.Display, 100F);
            else
                LibEtichette.impostaMillimetri(e.Graphics, GraphicsUnit.Point, 72F);
            // PageBounds is in hundredths of an inch and 0.254 converts it to millimetres; a width
            // of 827 gives about 210 mm.
            float larghezza = e.PageBounds.Width * 0.254F;
            float altezza = e.PageBounds.Height * 0.254F;
            float x = et.marginLeft;
            float y = et.marginTop;
            int sullaPagina = 0;
            while (stampate < copieStampa)
            {
                // Moves to the next row when a label would pass the right edge. Example: page 210,
                // marginLeft 0, width 70, no gap: labels fit at x 0, 70 and 140, since 140 + 70 =
                // 210 is not past the edge, and the fourth wraps.
                if (x + et.width > larghezza)
                {
                    x = et.marginLeft;
                    y += et.height + et.margineVerticale;
                }
                // The page ends when the next row would pass the bottom. Another page is asked for
                // only if this one drew a label, so a label taller than the page ends the run
                // instead of producing empty pages.
                if (y + et.height > altezza)
                    return sullaPagina > 0;
                le.stampaEtichetta(fe, dpe, e.Graphics, new PointF(x, y), fe.szFormato, coloriPagina, false);
                stampate++;
                sullaPagina++;
                x += et.width + et.margineOrizzontale;
            }
            // All copies are drawn, so no further page is needed.
            return false;
        }

        /// <summary>
        /// Dopo una stampa vera, non un'anteprima, conta le etichette stampate
        /// </summary>
        public void printDocument1_EndPrint(PrintDocument pd)
        {
            // Preview runs are not counted. After a real print, the drawn labels are added to the
            // stored count and the preparation is updated, which also stores the fields read by
            // leggiProdotto before printing.
            if (pd.PrintController.IsPreview)
                return;
            prodottoStampa.generale.num_stampate += stampate;
            db.UpdateProdotto(prodottoStampa);
        }
        #endregion
    }
}
