/*
 * Shows a fixed-size dialog telling the user the license is expired or missing, with a read-only
 * box holding the installation code computed by LicenseData. The constructor picks the message
 * from its two flags and then appends the request line. Ok is both the accept and the cancel
 * button, so Enter and Esc close the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Dice all'utente che la licenza manca o e' scaduta e mostra il codice da mandare al
    /// produttore per averne una. Non accetta licenze: Ok lo chiude e basta.
    /// </summary>
    public class FormLicense : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblMessaggio;
        private System.Windows.Forms.Label lblCodice;
        private System.Windows.Forms.TextBox txtCodice;
        private System.Windows.Forms.Button btnOk;

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="scaduta">true quando si sa che la licenza e' scaduta</param>
        /// <param name="mancante">true quando si sa che la licenza manca</param>
        public FormLicense(bool scaduta, bool mancante)
        {
            InitializeComponent();
            // Expired wins when both flags are true; with neither set, one message covers both
            // cases.
            if (scaduta)
                lblMessaggio.Text = "La licenza di questo programma e' scaduta.";
            else if (mancante)
                lblMessaggio.Text = "Manca la licenza di questo programma.";
            else
                lblMessaggio.Text = "La licenza di questo programma manca o e' scaduta.";
            lblMessaggio.Text += "\nPer averne una comunicare al produttore il codice di questa installazione.";
            txtCodice.Text = LicenseData.Load(TipoControlloChiave.Locale).CodeToSend;
        }

        private void InitializeComponent()
        {
            this.lblMessaggio = new System.Windows.Forms.Label();
            this.lblCodice = new System.Windows.Forms.Label();
            this.txtCodice = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessaggio
            // 
            this.lblMessaggio.Location = new System.Drawing.Point(12, 12);
            this.lblMessaggio.Name = "lblMessaggio";
            this.lblMessaggio.Size = new System.Drawing.Size(360, 48);
            this.lblMessaggio.TabIndex = 0;
            // 
            // lblCodice
            // 
            this.lblCodice.AutoSize = true;
            this.lblCodice.Location = new System.Drawing.Point(12, 70);
            this.lblCodice.Name = "lblCodice";
            this.lblCodice.Size = new System.Drawing.Size(120, 13);
            this.lblCodice.TabIndex = 1;
            this.lblCodice.Text = "Codice installazione:";
            // 
            // txtCodice
            // 
            this.txtCodice.Location = new System.Drawing.Point(140, 67);
            this.txtCodice.Name = "txtCodice";
            this.txtCodice.ReadOnly = true;
            this.txtCodice.Size = new System.Drawing.Size(232, 20);
            this.txtCodice.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(297, 100);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // FormLicense
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(384, 135);
            this.Controls.Add(this.lblMessaggio);
            this.Controls.Add(this.lblCodice);
            this.Controls.Add(this.txtCodice);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Licenza";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
