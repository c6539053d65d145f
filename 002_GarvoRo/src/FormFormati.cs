/*
 * Lets the user browse, create, edit and delete label formats through Db. carica fills the list
 * box from the database and selects a record, which raises SelectedIndexChanged and loads that
 * record into the panel through mostra. mostra and btnSalva both use reflection to pair each
 * tagged text box with the Etichetta field its Tag names. corrente is the record being edited and
 * is shared by display, save and delete. Saving and deleting both end with carica, so the list and
 * the panel stay in step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace GarvoRo
{
    /// <summary>
    /// Formati delle etichette: elenco, modifica, nuovo ed eliminazione
    /// </summary>
    public class FormFormati : System.Windows.Forms.Form
    {
        private Db db;
        /// <summary>
        /// Kept in the same order as the list box items, so item i is etichette[i]; it is replaced
        /// on every carica.
        /// </summary>
        private List<Etichetta> etichette;
        /// <summary>
        /// Record shown in the panel, null until the first selection; btnSalva writes into this
        /// object, and an id of 0 marks a record not yet in the database.
        /// </summary>
        private Etichetta corrente;

        private System.Windows.Forms.ListBox lstFormati;
        private System.Windows.Forms.Panel pnlCampi;
        private System.Windows.Forms.Button btnNuovo;
        private System.Windows.Forms.Button btnSalva;
        private System.Windows.Forms.Button btnElimina;
        private System.Windows.Forms.Button btnChiudi;
        private System.Windows.Forms.Label lblNome;
        private System.Windows.Forms.TextBox txtNome;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.TextBox txtWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.TextBox txtHeight;
        private System.Windows.Forms.Label lblMarginTop;
        private System.Windows.Forms.TextBox txtMarginTop;
        private System.Windows.Forms.Label lblMarginLeft;
        private System.Windows.Forms.TextBox txtMarginLeft;
        private System.Windows.Forms.Label lblMargineOrizzontale;
        private System.Windows.Forms.TextBox txtMargineOrizzontale;
        private System.Windows.Forms.Label lblMargineVerticale;
        private System.Windows.Forms.TextBox txtMargineVerticale;
        private System.Windows.Forms.Label lblMargineEtOrizzontale;
        private System.Windows.Forms.TextBox txtMargineEtOrizzontale;
        private System.Windows.Forms.Label lblMargineEtVerticale;
        private System.Windows.Forms.TextBox txtMargineEtVerticale;
        private System.Windows.Forms.Label lblDimensione;
        private System.Windows.Forms.TextBox txtDimensione;

        public FormFormati(Db db)
        {
            // Controls must exist and db must be set before carica runs, because it uses both.
            InitializeComponent();
            this.db = db;
            carica(0);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lstFormati = new System.Windows.Forms.ListBox();
            this.pnlCampi = new System.Windows.Forms.Panel();
            this.btnNuovo = new System.Windows.Forms.Button();
            this.btnSalva = new System.Windows.Forms.Button();
            this.btnElimina = new System.Windows.Forms.Button();
            this.btnChiudi = new System.Windows.Forms.Button();
            this.lblNome = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.lblWidth = new System.Windows.Forms.Label();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.lblHeight = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.lblMarginTop = new System.Windows.Forms.Label();
            this.txtMarginTop = new System.Windows.Forms.TextBox();
            this.lblMarginLeft = new System.Windows.Forms.Label();
            this.txtMarginLeft = new System.Windows.Forms.TextBox();
            this.lblMargineOrizzontale = new System.Windows.Forms.Label();
            this.txtMargineOrizzontale = new System.Windows.Forms.TextBox();
            this.lblMargineVerticale = new System.Windows.Forms.Label();
            this.txtMargineVerticale = new System.Windows.Forms.TextBox();
            this.lblMargineEtOrizzontale = new System.Windows.Forms.Label();
            this.txtMargineEtOrizzontale = new System.Windows.Forms.TextBox();
            this.lblMargineEtVerticale = new System.Windows.Forms.Label();
            this.txtMargineEtVerticale = new System.Windows.Forms.TextBox();
            this.lblDimensione = new System.Windows.Forms.Label();
            this.txtDimensione = new System.Windows.Forms.TextBox();
            this.pnlCampi.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstFormati
            // 
            this.lstFormati.Location = new System.Drawing.Point(12, 12);
            this.lstFormati.Name = "lstFormati";
            this.lstFormati.Size = new System.Drawing.Size(200, 280);
            this.lstFormati.TabIndex = 0;
            this.lstFormati.SelectedIndexChanged += new System.EventHandler(this.lstFormati_SelectedIndexChanged);
            // 
            // pnlCampi
            // 
            this.pnlCampi.Location = new System.Drawing.Point(225, 12);
            this.pnlCampi.Name = "pnlCampi";
            this.pnlCampi.Size = new System.Drawing.Size(295, 280);
            this.pnlCampi.Controls.Add(this.lblNome);
            this.pnlCampi.Controls.Add(this.txtNome);
            this.pnlCampi.Controls.Add(this.lblWidth);
            this.pnlCampi.Controls.Add(this.txtWidth);
            this.pnlCampi.Controls.Add(this.lblHeight);
            this.pnlCampi.Controls.Add(this.txtHeight);
            this.pnlCampi.Controls.Add(this.lblMarginTop);
            this.pnlCampi.Controls.Add(this.txtMarginTop);
            this.pnlCampi.Controls.Add(this.lblMarginLeft);
            this.pnlCampi.Controls.Add(this.txtMarginLeft);
            this.pnlCampi.Controls.Add(this.lblMargineOrizzontale);
            this.pnlCampi.Controls.Add(this.txtMargineOrizzontale);
            this.pnlCampi.Controls.Add(this.lblMargineVerticale);
            this.pnlCampi.Controls.Add(this.txtMargineVerticale);
            this.pnlCampi.Controls.Add(this.lblMargineEtOrizzontale);
            this.pnlCampi.Controls.Add(this.txtMargineEtOrizzontale);
            this.pnlCampi.Controls.Add(this.lblMargineEtVerticale);
            this.pnlCampi.Controls.Add(this.txtMargineEtVerticale);
            this.pnlCampi.Controls.Add(this.lblDimensione);
            this.pnlCampi.Controls.Add(this.txtDimensione);
            // 
            // lblNome
            // 
            this.lblNome.Location = new System.Drawing.Point(0, 11);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(140, 20);
            this.lblNome.Text = "Nome:";
            // 
            // txtNome
            // 
            this.txtNome.Location = new System.Drawing.Point(140, 8);
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(150, 20);
            this.txtNome.TabIndex = 0;
            this.txtNome.Tag = "Nome";
            // 
            // lblWidth
            // 
            this.lblWidth.Location = new System.Drawing.Point(0, 38);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(140, 20);
            this.lblWidth.Text = "Larghezza (mm):";
            // 
            // txtWidth
            // 
            this.txtWidth.Location = new System.Drawing.Point(140, 35);
            this.txtWidth.Name = "txtWidth";
            this.txtWidth.Size = new System.Drawing.Size(150, 20);
            this.txtWidth.TabIndex = 1;
            this.txtWidth.Tag = "width";
            // 
            // lblHeight
            // 
            this.lblHeight.Location = new System.Drawing.Point(0, 65);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(140, 20);
            this.lblHeight.Text = "Altezza (mm):";
            // 
            // txtHeight
            // 
            this.txtHeight.Location = new System.Drawing.Point(140, 62);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.Size = new System.Drawing.Size(150, 20);
            this.txtHeight.TabIndex = 2;
            this.txtHeight.Tag = "height";
            // 
            // lblMarginTop
            // 
            this.lblMarginTop.Location = new System.Drawing.Point(0, 92);
            this.lblMarginTop.Name = "lblMarginTop";
            this.lblMarginTop.Size = new System.Drawing.Size(140, 20);
            this.lblMarginTop.Text = "Margine foglio alto:";
            // 
            // txtMarginTop
            // 
            this.txtMarginTop.Location = new System.Drawing.Point(140, 89);
            this.txtMarginTop.Name = "txtMarginTop";
            this.txtMarginTop.Size = new System.Drawing.Size(150, 20);
            this.txtMarginTop.TabIndex = 3;
            this.txtMarginTop.Tag = "marginTop";
            // 
            // lblMarginLeft
            // 
            this.lblMarginLeft.Location = new System.Drawing.Point(0, 119);
            this.lblMarginLeft.Name = "lblMarginLeft";
            this.lblMarginLeft.Size = new System.Drawing.Size(140, 20);
            this.lblMarginLeft.Text = "Margine foglio sinistro:";
            // 
            // txtMarginLeft
            // 
            this.txtMarginLeft.Location = new System.Drawing.Point(140, 116);
            this.txtMarginLeft.Name = "txtMarginLeft";
            this.txtMarginLeft.Size = new System.Drawing.Size(150, 20);
            this.txtMarginLeft.TabIndex = 4;
            this.txtMarginLeft.Tag = "marginLeft";
            // 
            // lblMargineOrizzontale
            // 
            this.lblMargineOrizzontale.Location = new System.Drawing.Point(0, 146);
            this.lblMargineOrizzontale.Name = "lblMargineOrizzontale";
            this.lblMargineOrizzontale.Size = new System.Drawing.Size(140, 20);
            this.lblMargineOrizzontale.Text = "Spazio orizzontale:";
            // 
            // txtMargineOrizzontale
            // 
            this.txtMargineOrizzontale.Location = new System.Drawing.Point(140, 143);
            this.txtMargineOrizzontale.Name = "txtMargineOrizzontale";
            this.txtMargineOrizzontale.Size = new System.Drawing.Size(150, 20);
            this.txtMargineOrizzontale.TabIndex = 5;
            this.txtMargineOrizzontale.Tag = "margineOrizzontale";
            // 
            // lblMargineVerticale
            // 
            this.lblMargineVerticale.Location = new System.Drawing.Point(0, 173);
            this.lblMargineVerticale.Name = "lblMargineVerticale";
            this.lblMargineVerticale.Size = new System.Drawing.Size(140, 20);
            this.lblMargineVerticale.Text = "Spazio verticale:";
            // 
            // txtMargineVerticale
            // 
            this.txtMargineVerticale.Location = new System.Drawing.Point(140, 170);
            this.txtMargineVerticale.Name = "txtMargineVerticale";
            this.txtMargineVerticale.Size = new System.Drawing.Size(150, 20);
            this.txtMargineVerticale.TabIndex = 6;
            this.txtMargineVerticale.Tag = "margineVerticale";
            // 
            // lblMargineEtOrizzontale
            // 
            this.lblMargineEtOrizzontale.Location = new System.Drawing.Point(0, 200);
            this.lblMargineEtOrizzontale.Name = "lblMargineEtOrizzontale";
            this.lblMargineEtOrizzontale.Size = new System.Drawing.Size(140, 20);
            this.lblMargineEtOrizzontale.Text = "Margine interno orizz.:";
            // 
            // txtMargineEtOrizzontale
            // 
            this.txtMargineEtOrizzontale.Location = new System.Drawing.Point(140, 197);
            this.txtMargineEtOrizzontale.Name = "txtMargineEtOrizzontale";
            this.txtMargineEtOrizzontale.Size = new System.Drawing.Size(150, 20);
            this.txtMargineEtOrizzontale.TabIndex = 7;
            this.txtMargineEtOrizzontale.Tag = "margineEtOrizzontale";
            // 
            // lblMargineEtVerticale
            // 
            this.lblMargineEtVerticale.Location = new System.Drawing.Point(0, 227);
            this.lblMargineEtVerticale.Name = "lblMargineEtVerticale";
            this.lblMargineEtVerticale.Size = new System.Drawing.Size(140, 20);
            this.lblMargineEtVerticale.Text = "Margine interno vert.:";
            // 
            // txtMargineEtVerticale
            // 
            this.txtMargineEtVerticale.Location = new System.Drawing.Point(140, 224);
            this.txtMargineEtVerticale.Name = "txtMargineEtVerticale";
            this.txtMargineEtVerticale.Size = new System.Drawing.Size(150, 20);
            this.txtMargineEtVerticale.TabIndex = 8;
            this.txtMargineEtVerticale.Tag = "margineEtVerticale";
            // 
            // lblDimensione
            // 
            this.lblDimensione.Location = new System.Drawing.Point(0, 254);
            this.lblDimensione.Name = "lblDimensione";
            this.lblDimensione.Size = new System.Drawing.Size(140, 20);
            this.lblDimensione.Text = "Dimensione caratteri:";
            // 
            // txtDimensione
            // 
            this.txtDimensione.Location = new System.Drawing.Point(140, 251);
            this.txtDimensione.Name = "txtDimensione";
            this.txtDimensione.Size = new System.Drawing.Size(150, 20);
            this.txtDimensione.TabIndex = 9;
            this.txtDimensione.Tag = "dimensione";
            // 
            // btnNuovo
            // 
            this.btnNuovo.Location = new System.Drawing.Point(12, 305);
            this.btnNuovo.Name = "btnNuovo";
            this.btnNuovo.Size = new System.Drawing.Size(75, 23);
            this.btnNuovo.Text = "Nuovo";
            this.btnNuovo.Click += new System.EventHandler(this.btnNuovo_Click);
            // 
            // btnSalva
            // 
            this.btnSalva.Location = new System.Drawing.Point(93, 305);
            this.btnSalva.Name = "btnSalva";
            this.btnSalva.Size = new System.Drawing.Size(75, 23);
            this.btnSalva.Text = "Salva";
            this.btnSalva.Click += new System.EventHandler(this.btnSalva_Click);
            // 
            // btnElimina
            // 
            this.btnElimina.Location = new System.Drawing.Point(174, 305);
            this.btnElimina.Name = "btnElimina";
            this.btnElimina.Size = new System.Drawing.Size(75, 23);
            this.btnElimina.Text = "Elimina";
            this.btnElimina.Click += new System.EventHandler(this.btnElimina_Click);
            // 
            // btnChiudi
            // 
            this.btnChiudi.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnChiudi.Location = new System.Drawing.Point(445, 305);
            this.btnChiudi.Name = "btnChiudi";
            this.btnChiudi.Size = new System.Drawing.Size(75, 23);
            this.btnChiudi.Text = "Chiudi";
            // 
            // FormFormati
            // 
            this.AcceptButton = this.btnChiudi;
            this.ClientSize = new System.Drawing.Size(532, 340);
            this.Controls.Add(this.lstFormati);
            this.Controls.Add(this.pnlCampi);
            this.Controls.Add(this.btnNuovo);
            this.Controls.Add(this.btnSalva);
            this.Controls.Add(this.btnElimina);
            this.Controls.Add(this.btnChiudi);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormFormati";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Formati etichette";
            this.pnlCampi.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Ricarica l'elenco e seleziona il formato con l'id indicato (0: il primo)
        /// </summary>
        private void carica(long id)
        {
            etichette = db.GetAllEtichetta();
            lstFormati.Items.Clear();
            foreach (Etichetta et in etichette)
                lstFormati.Items.Add(et.Nome);
            // Example: an id of 0, or one no longer present, gives -1, so the first item is
            // selected; with an empty list the index stays -1 and the panel is not refreshed.
            int sel = etichette.FindIndex(et => et.id == id);
            lstFormati.SelectedIndex = sel == -1 && etichette.Count > 0 ? 0 : sel;
        }

        /// <summary>
        /// Mostra il formato: ogni casella con Tag e' il campo di Etichetta di quel nome
        /// </summary>
        private void mostra(Etichetta et)
        {
            corrente = et;
            foreach (Control c in pnlCampi.Controls)
            {
                // Only tagged controls are fields, since the labels have no Tag. Each Tag must
                // match a public field name of Etichetta exactly, case included, or GetField
                // returns null and the next call fails.
                if (c.Tag != null)
                    c.Text = Convert.ToString(typeof(Etichetta).GetField((string)c.Tag).GetValue(et));
            }
        }

        private void lstFormati_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 comes from btnNuovo or an empty list. The record is read again from
            // db by id rather than taken from etichette.
            if (lstFormati.SelectedIndex != -1)
                mostra(db.GetEtichettaById(etichette[lstFormati.SelectedIndex].id));
        }

        private void btnNuovo_Click(object sender, EventArgs e)
        {
            // Clearing the selection first makes the handler skip loading, and the list no longer
            // highlights a saved record while the new one is edited.
            lstFormati.SelectedIndex = -1;
            Etichetta et = new Etichetta();
            et.Nome = "Nuovo formato";
            // dimensione takes text here, as does every field that is not a float.
            et.dimensione = "1";
            mostra(et);
        }

        private void btnSalva_Click(object sender, EventArgs e)
        {
            foreach (Control c in pnlCampi.Controls)
            {
                if (c.Tag == null)
                    continue;
                FieldInfo f = typeof(Etichetta).GetField((string)c.Tag);
                // Float fields are parsed with the current culture; any other field receives the
                // raw text.
                if (f.FieldType == typeof(float))
                {
                    float v;
                    // On bad input, e.g. "abc", the save stops with no database call, but fields
                    // from earlier boxes have already been written into corrente.
                    if (!float.TryParse(c.Text, out v))
                    {
                        MessageBox.Show("Valore non valido: " + c.Text, "Formati etichette", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    f.SetValue(corrente, v);
                }
                else
                    f.SetValue(corrente, c.Text);
            }
            // The id returned by NewEtichetta is stored, so a second save of the same record
            // updates it instead of inserting it again.
            if (corrente.id == 0)
                corrente.id = db.NewEtichetta(corrente);
            else
                db.UpdateEtichetta(corrente);
            // Reloading by id selects the saved record again, even if its position in the list has
            // changed.
            carica(corrente.id);
        }

        private void btnElimina_Click(object sender, EventArgs e)
        {
            // There is nothing to delete when no record is shown or the shown one was never saved.
            if (corrente == null || corrente.id == 0)
                return;
            if (MessageBox.Show("Eliminare il formato " + corrente.Nome + "?", "Formati etichette", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                db.DeleteEtichettaById(corrente.id);
                // After deletion the first remaining format is selected.
                carica(0);
            }
        }
    }
}
