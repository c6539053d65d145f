/*
 * Start window showing the logo and info text, with no control box and both buttons disabled until
 * the caller enables them. A button click sets start_ok and closes the window, so the caller can
 * tell that close apart from any other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GarvoRo.Properties;

namespace GarvoRo
{
    /// <summary>
    /// Finestra iniziale: logo, informazioni e avvio. Program abilita i pulsanti a caricamento
    /// finito e attende start_ok.
    /// </summary>
    public class FormSplash : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stays false unless btnStart_Click runs.
        /// </summary>
        public bool start_ok = false;

        private System.Windows.Forms.PictureBox picLogo;
        public System.Windows.Forms.Label lblInfo;
        public System.Windows.Forms.Label lblScad;
        public System.Windows.Forms.Label lblCarica;
        public System.Windows.Forms.Button btnStart;
        public System.Windows.Forms.Button btnEsci;

        public FormSplash()
        {
            InitializeComponent();
            picLogo.Image = Resources.logo_120;
        }

        private void InitializeComponent()
        {
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblScad = new System.Windows.Forms.Label();
            this.lblCarica = new System.Windows.Forms.Label();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnEsci = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Location = new System.Drawing.Point(12, 12);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(120, 120);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(144, 12);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(330, 190);
            // 
            // lblScad
            // 
            this.lblScad.ForeColor = System.Drawing.Color.Red;
            this.lblScad.Location = new System.Drawing.Point(12, 140);
            this.lblScad.Name = "lblScad";
            this.lblScad.Size = new System.Drawing.Size(120, 40);
            this.lblScad.Text = "Licenza scaduta o mancante";
            this.lblScad.Visible = false;
            // 
            // lblCarica
            // 
            this.lblCarica.Location = new System.Drawing.Point(12, 215);
            this.lblCarica.Name = "lblCarica";
            this.lblCarica.Size = new System.Drawing.Size(200, 20);
            this.lblCarica.Text = "Caricamento in corso...";
            // 
            // btnStart
            // 
            this.btnStart.Enabled = false;
            this.btnStart.Location = new System.Drawing.Point(399, 212);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.Text = "Avvia";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnEsci
            // 
            this.btnEsci.Enabled = false;
            this.btnEsci.Location = new System.Drawing.Point(318, 212);
            this.btnEsci.Name = "btnEsci";
            this.btnEsci.Size = new System.Drawing.Size(75, 23);
            this.btnEsci.Text = "Esci";
            this.btnEsci.Visible = false;
            this.btnEsci.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // FormSplash
            // 
            this.ClientSize = new System.Drawing.Size(486, 280);
            this.ControlBox = false;
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblScad);
            this.Controls.Add(this.lblCarica);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnEsci);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FormSplash";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GarvoRo";
            this.ResumeLayout(false);
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            start_ok = true;
            Close();
        }
    }
}
