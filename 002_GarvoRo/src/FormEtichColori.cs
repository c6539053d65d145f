/*
 * Lets the user pick, create, delete and recolour named label colour schemes, with a live preview.
 * The constructor tags each colour swatch with the element it edits, loads the scheme collection
 * and fills the combo box in the same order, so a combo index is also an index into scCol. Picking
 * a scheme sets CurrentSchema and builds the preview object ce from it. Swatch clicks and
 * checkboxes change CurrentSchema and ce, then repaint, and each paint draws a sample label from
 * ce and pushes its colours back onto the swatches. Ok saves the whole collection; Annulla closes
 * without saving.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZENTEFEN.WIN;
using System.Data.SQLite;

namespace GarvoRo
{
	public class FormEtichColori : System.Windows.Forms.Form
	{
		private LibEtichette le = new LibEtichette();
		private FormatoEtichetta fe = new FormatoEtichetta("prova");
		private DatiProdottiEtichette dpe = new DatiProdottiEtichette();
		private coloreEtichetta ce = new coloreEtichetta();
		/// <summary>
		/// Public so the caller can read the chosen scheme once the dialog closes; swatch clicks
		/// and checkboxes write into this object, while painting reads ce.
		/// </summary>
		public coloreEtichetta CurrentSchema = new coloreEtichetta();
		private schemiColoriEtich scCol;
		private float dpi = 96;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnlEtichetta;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnAnnulla;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbSchemi;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblScritta;
		private System.Windows.Forms.Label lblSconto;
		private System.Windows.Forms.Label lblPrezzoNONScontato;
		private System.Windows.Forms.Label lblBarraPrezzo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label lblPrezzoUnitario;
		private System.Windows.Forms.Label lblMinsan;
		private System.Windows.Forms.Label lblDescrizione;
		private System.Windows.Forms.Label lblPrezzo;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Button btnElimina;
		private System.Windows.Forms.Button btnNuovo;
		private System.Windows.Forms.Panel pnlColori;
		private System.Windows.Forms.CheckBox chkBordo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblSfondo;
		private System.Windows.Forms.CheckBox chkTratteggio;

		/// <summary>
		/// schema only supplies the name to preselect; if no loaded scheme has that name, the first
		/// one is chosen, and elimina decides whether the delete button can be used.
		/// </summary>
		public FormEtichColori( coloreEtichetta schema , bool elimina)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// lblScritta_Click, shared by all nine swatches, reads these Tags back to know which
			// element's colour to edit.
			lblBarraPrezzo.Tag = elemEtich.barraPrezzoNonScontato;
			lblDescrizione.Tag = elemEtich.descrizione;
			lblMinsan.Tag = elemEtich.minsan;
			lblPrezzo.Tag = elemEtich.prezzo;
			lblPrezzoNONScontato.Tag = elemEtich.prezzoNONScont;
			lblPrezzoUnitario.Tag = elemEtich.unitario;
			lblSconto.Tag = elemEtich.sconto;
			lblScritta.Tag = elemEtich.scritta;
			lblSfondo.Tag = elemEtich.sfondo;

			scCol = schemiColoriEtich.Load();
			foreach(coloreEtichetta c in scCol)
			{
				cmbSchemi.Items.Add(c.Nome);
				// Setting SelectedItem or SelectedIndex fires cmbSchemi_SelectedIndexChanged,
				// which loads CurrentSchema and ce and repaints the preview.
				if (c.Nome == schema.Nome) 
				{
					cmbSchemi.SelectedItem = c.Nome;
				}
			}

			if (cmbSchemi.SelectedIndex == -1 && cmbSchemi.Items.Count > 0) 
			{
				cmbSchemi.SelectedIndex = 0;
			}

			btnElimina.Enabled = elimina;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlEtichetta = new System.Windows.Forms.Panel();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnAnnulla = new System.Windows.Forms.Button();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbSchemi = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lblScritta = new System.Windows.Forms.Label();
			this.lblSconto = new System.Windows.Forms.Label();
			this.lblPrezzoNONScontato = new System.Windows.Forms.Label();
			this.lblBarraPrezzo = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.lblPrezzoUnitario = new System.Windows.Forms.Label();
			this.lblMinsan = new System.Windows.Forms.Label();
			this.lblDescrizione = new System.Windows.Forms.Label();
			this.lblPrezzo = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.btnElimina = new System.Windows.Forms.Button();
			this.btnNuovo = new System.Windows.Forms.Button();
			this.pnlColori = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.lblSfondo = new System.Windows.Forms.Label();
			this.chkBordo = new System.Windows.Forms.CheckBox();
			this.chkTratteggio = new System.Windows.Forms.CheckBox();
			this.pnlColori.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlEtichetta
			// 
			this.pnlEtichetta.Location = new System.Drawing.Point(12, 81);
			this.pnlEtichetta.Name = "pnlEtichetta";
			this.pnlEtichetta.Size = new System.Drawing.Size(230, 115);
			this.pnlEtichetta.TabIndex = 0;
			this.pnlEtichetta.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlEtichetta_Paint);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(27, 406);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "Ok";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnAnnulla
			// 
			this.btnAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnAnnulla.Location = new System.Drawing.Point(173, 406);
			this.btnAnnulla.Name = "btnAnnulla";
			this.btnAnnulla.Size = new System.Drawing.Size(75, 23);
			this.btnAnnulla.TabIndex = 1;
			this.btnAnnulla.Text = "Annulla";
			this.btnAnnulla.UseVisualStyleBackColor = true;
			this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(49, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Schema:";
			// 
			// cmbSchemi
			// 
			this.cmbSchemi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSchemi.FormattingEnabled = true;
			this.cmbSchemi.Location = new System.Drawing.Point(12, 25);
			this.cmbSchemi.Name = "cmbSchemi";
			this.cmbSchemi.Size = new System.Drawing.Size(176, 21);
			this.cmbSchemi.TabIndex = 3;
			this.cmbSchemi.SelectedIndexChanged += new System.EventHandler(this.cmbSchemi_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(10, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(66, 28);
			this.label2.TabIndex = 6;
			this.label2.Text = "Scritta (sconto):";
			// 
			// lblScritta
			// 
			this.lblScritta.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblScritta.ForeColor = System.Drawing.Color.Black;
			this.lblScritta.Location = new System.Drawing.Point(82, 9);
			this.lblScritta.Name = "lblScritta";
			this.lblScritta.Size = new System.Drawing.Size(20, 20);
			this.lblScritta.TabIndex = 7;
			this.lblScritta.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblScritta.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblScritta.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// lblSconto
			// 
			this.lblSconto.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblSconto.ForeColor = System.Drawing.Color.Black;
			this.lblSconto.Location = new System.Drawing.Point(82, 46);
			this.lblSconto.Name = "lblSconto";
			this.lblSconto.Size = new System.Drawing.Size(20, 20);
			this.lblSconto.TabIndex = 8;
			this.lblSconto.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblSconto.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblSconto.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// lblPrezzoNONScontato
			// 
			this.lblPrezzoNONScontato.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblPrezzoNONScontato.ForeColor = System.Drawing.Color.Black;
			this.lblPrezzoNONScontato.Location = new System.Drawing.Point(82, 83);
			this.lblPrezzoNONScontato.Name = "lblPrezzoNONScontato";
			this.lblPrezzoNONScontato.Size = new System.Drawing.Size(20, 20);
			this.lblPrezzoNONScontato.TabIndex = 9;
			this.lblPrezzoNONScontato.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblPrezzoNONScontato.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblPrezzoNONScontato.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// lblBarraPrezzo
			// 
			this.lblBarraPrezzo.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblBarraPrezzo.ForeColor = System.Drawing.Color.Black;
			this.lblBarraPrezzo.Location = new System.Drawing.Point(82, 123);
			this.lblBarraPrezzo.Name = "lblBarraPrezzo";
			this.lblBarraPrezzo.Size = new System.Drawing.Size(20, 20);
			this.lblBarraPrezzo.TabIndex = 10;
			this.lblBarraPrezzo.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblBarraPrezzo.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblBarraPrezzo.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(10, 46);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(66, 28);
			this.label6.TabIndex = 11;
			this.label6.Text = "Valore sconto:";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(10, 83);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(66, 28);
			this.label7.TabIndex = 12;
			this.label7.Text = "Prezzo non scontato:";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(10, 123);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(66, 28);
			this.label8.TabIndex = 13;
			this.label8.Text = "Barra prezzo (non sc.):";
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(139, 123);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(66, 28);
			this.label9.TabIndex = 21;
			this.label9.Text = "Prezzo unitario:";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(139, 83);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(66, 28);
			this.label10.TabIndex = 20;
			this.label10.Text = "Codice minsan:";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(139, 55);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(66, 28);
			this.label11.TabIndex = 19;
			this.label11.Text = "Descrizione:";
			// 
			// lblPrezzoUnitario
			// 
			this.lblPrezzoUnitario.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblPrezzoUnitario.ForeColor = System.Drawing.Color.Black;
			this.lblPrezzoUnitario.Location = new System.Drawing.Point(211, 123);
			this.lblPrezzoUnitario.Name = "lblPrezzoUnitario";
			this.lblPrezzoUnitario.Size = new System.Drawing.Size(20, 20);
			this.lblPrezzoUnitario.TabIndex = 18;
			this.lblPrezzoUnitario.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblPrezzoUnitario.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblPrezzoUnitario.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// lblMinsan
			// 
			this.lblMinsan.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblMinsan.ForeColor = System.Drawing.Color.Black;
			this.lblMinsan.Location = new System.Drawing.Point(211, 83);
			this.lblMinsan.Name = "lblMinsan";
			this.lblMinsan.Size = new System.Drawing.Size(20, 20);
			this.lblMinsan.TabIndex = 17;
			this.lblMinsan.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblMinsan.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblMinsan.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// lblDescrizione
			// 
			this.lblDescrizione.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblDescrizione.ForeColor = System.Drawing.Color.Black;
			this.lblDescrizione.Location = new System.Drawing.Point(211, 46);
			this.lblDescrizione.Name = "lblDescrizione";
			this.lblDescrizione.Size = new System.Drawing.Size(20, 20);
			this.lblDescrizione.TabIndex = 16;
			this.lblDescrizione.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblDescrizione.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblDescrizione.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// lblPrezzo
			// 
			this.lblPrezzo.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblPrezzo.ForeColor = System.Drawing.Color.Black;
			this.lblPrezzo.Location = new System.Drawing.Point(211, 9);
			this.lblPrezzo.Name = "lblPrezzo";
			this.lblPrezzo.Size = new System.Drawing.Size(20, 20);
			this.lblPrezzo.TabIndex = 15;
			this.lblPrezzo.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblPrezzo.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblPrezzo.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(139, 9);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(66, 28);
			this.label16.TabIndex = 14;
			this.label16.Text = "Prezzo vendita:";
			// 
			// btnElimina
			// 
			this.btnElimina.Location = new System.Drawing.Point(194, 52);
			this.btnElimina.Name = "btnElimina";
			this.btnElimina.Size = new System.Drawing.Size(75, 23);
			this.btnElimina.TabIndex = 27;
			this.btnElimina.Text = "Elimina";
			this.btnElimina.UseVisualStyleBackColor = true;
			this.btnElimina.Click += new System.EventHandler(this.btnElimina_Click);
			// 
			// btnNuovo
			// 
			this.btnNuovo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnNuovo.Location = new System.Drawing.Point(194, 23);
			this.btnNuovo.Name = "btnNuovo";
			this.btnNuovo.Size = new System.Drawing.Size(75, 23);
			this.btnNuovo.TabIndex = 26;
			this.btnNuovo.Text = "Nuovo";
			this.btnNuovo.UseVisualStyleBackColor = true;
			this.btnNuovo.Click += new System.EventHandler(this.btnNuovo_Click);
			// 
			// pnlColori
			// 
			this.pnlColori.Controls.Add(this.label3);
			this.pnlColori.Controls.Add(this.lblSfondo);
			this.pnlColori.Controls.Add(this.label9);
			this.pnlColori.Controls.Add(this.label10);
			this.pnlColori.Controls.Add(this.label11);
			this.pnlColori.Controls.Add(this.lblPrezzoUnitario);
			this.pnlColori.Controls.Add(this.lblMinsan);
			this.pnlColori.Controls.Add(this.lblDescrizione);
			this.pnlColori.Controls.Add(this.lblPrezzo);
			this.pnlColori.Controls.Add(this.label16);
			this.pnlColori.Controls.Add(this.label8);
			this.pnlColori.Controls.Add(this.label7);
			this.pnlColori.Controls.Add(this.label6);
			this.pnlColori.Controls.Add(this.lblBarraPrezzo);
			this.pnlColori.Controls.Add(this.lblPrezzoNONScontato);
			this.pnlColori.Controls.Add(this.lblSconto);
			this.pnlColori.Controls.Add(this.lblScritta);
			this.pnlColori.Controls.Add(this.label2);
			this.pnlColori.Location = new System.Drawing.Point(2, 205);
			this.pnlColori.Name = "pnlColori";
			this.pnlColori.Size = new System.Drawing.Size(255, 191);
			this.pnlColori.TabIndex = 29;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(10, 160);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(66, 28);
			this.label3.TabIndex = 23;
			this.label3.Text = "Sfondo:";
			// 
			// lblSfondo
			// 
			this.lblSfondo.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.lblSfondo.ForeColor = System.Drawing.Color.Black;
			this.lblSfondo.Location = new System.Drawing.Point(82, 160);
			this.lblSfondo.Name = "lblSfondo";
			this.lblSfondo.Size = new System.Drawing.Size(20, 20);
			this.lblSfondo.TabIndex = 22;
			this.lblSfondo.MouseLeave += new System.EventHandler(this.lblScritta_MouseLeave);
			this.lblSfondo.Click += new System.EventHandler(this.lblScritta_Click);
			this.lblSfondo.MouseHover += new System.EventHandler(this.lblScritta_MouseHover);
			// 
			// chkBordo
			// 
			this.chkBordo.AutoSize = true;
			this.chkBordo.Location = new System.Drawing.Point(12, 52);
			this.chkBordo.Name = "chkBordo";
			this.chkBordo.Size = new System.Drawing.Size(54, 17);
			this.chkBordo.TabIndex = 30;
			this.chkBordo.Text = "Bordo";
			this.chkBordo.UseVisualStyleBackColor = true;
			this.chkBordo.CheckedChanged += new System.EventHandler(this.chkBordo_CheckedChanged);
			// 
			// chkTratteggio
			// 
			this.chkTratteggio.AutoSize = true;
			this.chkTratteggio.Location = new System.Drawing.Point(72, 52);
			this.chkTratteggio.Name = "chkTratteggio";
			this.chkTratteggio.Size = new System.Drawing.Size(61, 17);
			this.chkTratteggio.TabIndex = 31;
			this.chkTratteggio.Text = "Ritaglio";
			this.chkTratteggio.UseVisualStyleBackColor = true;
			this.chkTratteggio.CheckedChanged += new System.EventHandler(this.chkTratteggio_CheckedChanged);
			// 
			// FormEtichColori
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnAnnulla;
			this.ClientSize = new System.Drawing.Size(276, 439);
			this.ControlBox = false;
			this.Controls.Add(this.chkTratteggio);
			this.Controls.Add(this.chkBordo);
			this.Controls.Add(this.pnlColori);
			this.Controls.Add(this.btnElimina);
			this.Controls.Add(this.btnNuovo);
			this.Controls.Add(this.cmbSchemi);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnAnnulla);
			this.Controls.Add(this.pnlEtichetta);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FormEtichColori";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Schema Colori";
			this.pnlColori.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void pnlEtichetta_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			dpi = e.Graphics.DpiX;
			LibEtichette.impostaMillimetri(e.Graphics, GraphicsUnit.Pixel, e.Graphics.DpiX);
			// Draws the sample label at the panel origin, sized by the test format and coloured
			// from ce.
			le.stampaEtichetta( fe , dpe , e.Graphics , new PointF(0,0) , fe.szFormato , ce, false );

			lblBarraPrezzo.BackColor = ce.barraPrezzoNONScontato;
			lblDescrizione.BackColor = ce.descrizione;
			lblMinsan.BackColor = ce.minsan;
			lblPrezzo.BackColor = ce.prezzo;
			lblPrezzoNONScontato.BackColor = ce.prezzoNONScontato;
			lblPrezzoUnitario.BackColor = ce.prezzoUnitario;
			lblSconto.BackColor = ce.sconto;
			lblScritta.BackColor = ce.scritta;
			lblSfondo.BackColor = ce.sfondo;
			// Setting Checked raises the CheckedChanged handlers only when the value changes; they
			// write the same value back and invalidate once more, and the next paint finds nothing
			// to change, so the repaints stop.
			chkBordo.Checked = ce.rettangolo;
			chkTratteggio.Checked = ce.tratteggio;
		}

		private void cmbSchemi_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cmbSchemi.SelectedIndex != -1) {
				// With no selection (-1) the previous CurrentSchema stays.
				CurrentSchema = scCol[cmbSchemi.SelectedIndex];
			}
			// A new object, so ce and CurrentSchema are never the same instance and both must be
			// updated on edits.
			ce = new coloreEtichetta(CurrentSchema);

			pnlEtichetta.Refresh();
		}

		private void btnNuovo_Click(object sender, System.EventArgs e)
		{
			FormInputBox myBox = new FormInputBox("Nuovo schema", "Inserire il nome del nuovo schema colori:", null);
			if(myBox.ShowDialog() == DialogResult.OK)
			{
				// The combo must stay in scCol's order: selecting the last combo entry makes
				// SelectedIndexChanged read scCol at that same index.
				var el= scCol.Add(myBox.txtNome.Text);

				cmbSchemi.Items.Add(el.Nome);

				cmbSchemi.SelectedIndex = cmbSchemi.Items.Count-1;
			}
			myBox.Dispose();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			WaitCursor.Wait();
			// Saves every scheme in the collection, not only the selected one.
			scCol.Save();
			Close();
		}

		private void btnAnnulla_Click(object sender, System.EventArgs e)
		{
			// Edits already made to the schemes in memory are not saved.
			WaitCursor.Wait();
			Close();
		}

		private void lblScritta_MouseHover(object sender, System.EventArgs e)
		{
			((Label)sender).BorderStyle = BorderStyle.FixedSingle;
		}

		private void lblScritta_MouseLeave(object sender, System.EventArgs e)
		{
			((Label)sender).BorderStyle = BorderStyle.None;
		}

		private void lblScritta_Click(object sender, System.EventArgs e)
		{
			// The Tag set in the constructor picks the element; every swatch wired to this handler
			// has one.
			elemEtich el = (elemEtich)((Label)sender).Tag;

			colorDialog1.Color = CurrentSchema[el];
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				CurrentSchema[el] = colorDialog1.Color;
			}
			// Rebuilt even when the dialog is cancelled, which only reloads unchanged colours.
			ce = new coloreEtichetta(CurrentSchema);
			pnlEtichetta.Refresh();
		}

		private void btnElimina_Click(object sender, System.EventArgs e)
		{
			// At least one scheme must remain, and only a Yes answer deletes.
			if (scCol.Count != 1) {
				if (MessageBox.Show("Eliminare lo schema " + CurrentSchema.Nome + "?", "Eliminazione schema", MessageBoxButtons.YesNoCancel,
					MessageBoxIcon.Question) == DialogResult.Yes) {
					scCol.Remove(CurrentSchema);
					cmbSchemi.Items.Remove(CurrentSchema.Nome);
					// Selecting the first entry fires SelectedIndexChanged, which reloads
					// CurrentSchema and ce from the schemes left.
					cmbSchemi.SelectedIndex = 0;
				}
			}
			else 
			{
				MessageBox.Show("Impossibile eliminare tutti gli schemi, almeno uno schema deve rimanere", "Impossibile eliminare", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void chkBordo_CheckedChanged(object sender, System.EventArgs e)
		{
			CurrentSchema.rettangolo = chkBordo.Checked;
			// the preview copy follows, so the next repaint keeps the box as the user left it
			ce.rettangolo = chkBordo.Checked;
			pnlEtichetta.Invalidate();
		}

		private void chkTratteggio_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same pattern as chkBordo_CheckedChanged, for the tratteggio flag: stored scheme and
			// preview copy both follow the box.
			CurrentSchema.tratteggio = chkTratteggio.Checked;
			ce.tratteggio = chkTratteggio.Checked;
			pnlEtichetta.Invalidate();
		}
	}
}
