/*
 * Edits three print flags of the Conf record with id 1, which stores them as the strings "1" and
 * "0". The constructor reads the record into the check boxes. Only Ok writes them back, through
 * UpdateConf; Annulla closes without saving.
 */
using System;
using System.Windows.Forms;

namespace GarvoRo
{
    /// <summary>
    /// Impostazioni di stampa (Conf 1): bordo, segni di ritaglio, bianco e nero
    /// </summary>
    public class FormImpostazioni : System.Windows.Forms.Form
    {
        private Db db;
        private Conf conf;

        private System.Windows.Forms.CheckBox chkBordo;
        private System.Windows.Forms.CheckBox chkRitaglio;
        private System.Windows.Forms.CheckBox chkBiancoNero;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnAnnulla;

        public FormImpostazioni(Db db)
        {
            InitializeComponent();
            this.db = db;
            conf = db.GetConfById(1);
            // Any stored value other than "1" shows as unchecked.
            chkBordo.Checked = conf.bordo == "1";
            chkRitaglio.Checked = conf.ritaglio == "1";
            chkBiancoNero.Checked = conf.wb == "1";
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.chkBordo = new System.Windows.Forms.CheckBox();
            this.chkRitaglio = new System.Windows.Forms.CheckBox();
            this.chkBiancoNero = new System.Windows.Forms.CheckBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkBordo
            // 
            this.chkBordo.Location = new System.Drawing.Point(12, 12);
            this.chkBordo.Name = "chkBordo";
            this.chkBordo.Size = new System.Drawing.Size(200, 20);
            this.chkBordo.TabIndex = 0;
            this.chkBordo.Text = "Bordo";
            // 
            // chkRitaglio
            // 
            this.chkRitaglio.Location = new System.Drawing.Point(12, 38);
            this.chkRitaglio.Name = "chkRitaglio";
            this.chkRitaglio.Size = new System.Drawing.Size(200, 20);
            this.chkRitaglio.TabIndex = 1;
            this.chkRitaglio.Text = "Segni di ritaglio";
            // 
            // chkBiancoNero
            // 
            this.chkBiancoNero.Location = new System.Drawing.Point(12, 64);
            this.chkBiancoNero.Name = "chkBiancoNero";
            this.chkBiancoNero.Size = new System.Drawing.Size(200, 20);
            this.chkBiancoNero.TabIndex = 2;
            this.chkBiancoNero.Text = "Bianco e nero";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(12, 96);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.Location = new System.Drawing.Point(137, 96);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(75, 23);
            this.btnAnnulla.TabIndex = 4;
            this.btnAnnulla.Text = "Annulla";
            // 
            // FormImpostazioni
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new System.Drawing.Size(224, 131);
            this.Controls.Add(this.chkBordo);
            this.Controls.Add(this.chkRitaglio);
            this.Controls.Add(this.chkBiancoNero);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnAnnulla);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormImpostazioni";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Impostazioni di stampa";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Runs before the dialog closes, because btnOk's DialogResult closes the form after the
        /// click.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            conf.bordo = chkBordo.Checked ? "1" : "0";
            conf.ritaglio = chkRitaglio.Checked ? "1" : "0";
            conf.wb = chkBiancoNero.Checked ? "1" : "0";
            db.UpdateConf(conf);
        }
    }
}
