/*
 * Modal prompt: a label shows the question and txtNome holds the answer. The Ok and Annulla
 * buttons close the form with DialogResult OK or Cancel, so the caller reads txtNome.Text after
 * ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Finestra che chiede un testo all'utente.
    /// </summary>
    public class FormInputBox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Testo inserito dall'utente.
        /// </summary>
        public System.Windows.Forms.TextBox txtNome;
        private System.Windows.Forms.Label lblMessaggio;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnAnnulla;

        /// <summary>
        /// Costruttore con il campo vuoto
        /// </summary>
        /// <param name="titolo">titolo della finestra</param>
        /// <param name="messaggio">domanda all'utente</param>
        public FormInputBox(string titolo, string messaggio)
            : this(titolo, messaggio, "")
        {
        }

        /// <summary>
        /// Costruttore con il testo iniziale del campo
        /// </summary>
        /// <param name="titolo">titolo della finestra</param>
        /// <param name="messaggio">domanda all'utente</param>
        /// <param name="testo">testo iniziale, null per il campo vuoto</param>
        public FormInputBox(string titolo, string messaggio, string testo)
        {
            // This must run first, because the label and the text box assigned below are created
            // here.
            InitializeComponent();
            this.Text = titolo;
            lblMessaggio.Text = messaggio;
            txtNome.Text = testo;
        }

        /// <summary>
        /// AcceptButton and CancelButton make Enter act as Ok and Escape act as Annulla.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessaggio = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessaggio
            // 
            this.lblMessaggio.Location = new System.Drawing.Point(12, 9);
            this.lblMessaggio.Name = "lblMessaggio";
            this.lblMessaggio.Size = new System.Drawing.Size(300, 32);
            this.lblMessaggio.TabIndex = 0;
            // 
            // txtNome
            // 
            this.txtNome.Location = new System.Drawing.Point(12, 44);
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(300, 20);
            this.txtNome.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(156, 76);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.Location = new System.Drawing.Point(237, 76);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(75, 23);
            this.btnAnnulla.TabIndex = 3;
            this.btnAnnulla.Text = "Annulla";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            // 
            // FormInputBox
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new System.Drawing.Size(324, 111);
            this.Controls.Add(this.lblMessaggio);
            this.Controls.Add(this.txtNome);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnAnnulla);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInputBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
