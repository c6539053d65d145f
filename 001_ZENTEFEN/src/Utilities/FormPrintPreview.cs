/*
 * Hosts a PrintPreviewControl below a panel of commands docked at the top, and moves its StartPage
 * from the page buttons, the page box and the '+'/'-' key handler. A derived form assigns Pd,
 * calls setupPreview to bind it to the preview, and keeps noOfPages current, because every page
 * move is clamped to the range 1..noOfPages. Pd must be set before the form loads, since the Load
 * handler reads its DocumentName. Printing and the orientation buttons act on that same Pd.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ZENTEFEN.Utilities
{
    /// <summary>
    /// Anteprima di stampa di Pd con i comandi per scorrere le pagine, stampare e cambiare
    /// l'orientamento. Chi la deriva imposta Pd, chiama setupPreview() e conta le pagine in
    /// noOfPages dall'evento PrintPage di Pd.
    /// </summary>
    public class FormPrintPreview : System.Windows.Forms.Form
    {
        /// <summary>
        /// Documento mostrato e stampato.
        /// </summary>
        protected PrintDocument Pd;
        /// <summary>
        /// Dialogo di stampa mostrato prima di stampare quando visualizzaDialogo e' true.
        /// </summary>
        protected System.Windows.Forms.PrintDialog PrintDialog1;
        /// <summary>
        /// Se true btnStampaStampa apre PrintDialog1 prima di stampare.
        /// </summary>
        protected bool visualizzaDialogo;
        /// <summary>
        /// Numero di pagine del documento, contate da chi deriva durante la stampa o l'anteprima.
        /// </summary>
        protected int noOfPages;

        protected System.Windows.Forms.Label lblInfo;
        protected System.Windows.Forms.TextBox txtPrintPage;
        protected System.Windows.Forms.Button btnPrintFirst;
        protected System.Windows.Forms.Button btnPrintPrev;
        protected System.Windows.Forms.Button btnPrintNext;
        protected System.Windows.Forms.Button btnPrintLast;
        protected System.Windows.Forms.Button btnStampaStampa;
        protected System.Windows.Forms.Button btnVerticale;
        protected System.Windows.Forms.Button btnOrizzontale;
        /// <summary>
        /// Only the first row of buttons gets Click handlers in this class; these second-row
        /// buttons and the search box are protected so that a derived form can wire them.
        /// </summary>
        protected System.Windows.Forms.Button btnPrint;
        protected System.Windows.Forms.Button btnCambiaPeriodo;
        protected System.Windows.Forms.Button btnCambiaPeriodoNuovaF;
        protected System.Windows.Forms.Button btnCSV;
        protected System.Windows.Forms.Button btnConfronto;
        protected System.Windows.Forms.Button btnVisMain;
        protected System.Windows.Forms.Button btnGrafico;
        protected System.Windows.Forms.Button btnCerca;
        protected System.Windows.Forms.TextBox txtCerca;
        protected System.Windows.Forms.Label lblCerca;
        private System.Windows.Forms.Panel pnlComandi;
        private System.Windows.Forms.PrintPreviewControl ppcAnteprima;

        /// <summary>
        /// Costruttore
        /// </summary>
        public FormPrintPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// pnlComandi docks Top and ppcAnteprima docks Fill. The preview is added to Controls
        /// before the panel, so the panel is docked first and the preview fills the area below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlComandi = new System.Windows.Forms.Panel();
            this.btnPrintFirst = new System.Windows.Forms.Button();
            this.btnPrintPrev = new System.Windows.Forms.Button();
            this.txtPrintPage = new System.Windows.Forms.TextBox();
            this.btnPrintNext = new System.Windows.Forms.Button();
            this.btnPrintLast = new System.Windows.Forms.Button();
            this.btnStampaStampa = new System.Windows.Forms.Button();
            this.btnVerticale = new System.Windows.Forms.Button();
            this.btnOrizzontale = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCambiaPeriodo = new System.Windows.Forms.Button();
            this.btnCambiaPeriodoNuovaF = new System.Windows.Forms.Button();
            this.btnCSV = new System.Windows.Forms.Button();
            this.btnConfronto = new System.Windows.Forms.Button();
            this.btnVisMain = new System.Windows.Forms.Button();
            this.btnGrafico = new System.Windows.Forms.Button();
            this.lblCerca = new System.Windows.Forms.Label();
            this.txtCerca = new System.Windows.Forms.TextBox();
            this.btnCerca = new System.Windows.Forms.Button();
            this.ppcAnteprima = new System.Windows.Forms.PrintPreviewControl();
            this.PrintDialog1 = new System.Windows.Forms.PrintDialog();
            this.pnlComandi.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlComandi
            // 
            this.pnlComandi.Controls.Add(this.btnPrintFirst);
            this.pnlComandi.Controls.Add(this.btnPrintPrev);
            this.pnlComandi.Controls.Add(this.txtPrintPage);
            this.pnlComandi.Controls.Add(this.btnPrintNext);
            this.pnlComandi.Controls.Add(this.btnPrintLast);
            this.pnlComandi.Controls.Add(this.btnStampaStampa);
            this.pnlComandi.Controls.Add(this.btnVerticale);
            this.pnlComandi.Controls.Add(this.btnOrizzontale);
            this.pnlComandi.Controls.Add(this.lblInfo);
            this.pnlComandi.Controls.Add(this.btnPrint);
            this.pnlComandi.Controls.Add(this.btnCambiaPeriodo);
            this.pnlComandi.Controls.Add(this.btnCambiaPeriodoNuovaF);
            this.pnlComandi.Controls.Add(this.btnCSV);
            this.pnlComandi.Controls.Add(this.btnConfronto);
            this.pnlComandi.Controls.Add(this.btnVisMain);
            this.pnlComandi.Controls.Add(this.btnGrafico);
            this.pnlComandi.Controls.Add(this.lblCerca);
            this.pnlComandi.Controls.Add(this.txtCerca);
            this.pnlComandi.Controls.Add(this.btnCerca);
            this.pnlComandi.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlComandi.Location = new System.Drawing.Point(0, 0);
            this.pnlComandi.Name = "pnlComandi";
            this.pnlComandi.Size = new System.Drawing.Size(784, 62);
            this.pnlComandi.TabIndex = 0;
            // 
            // btnPrintFirst
            // 
            this.btnPrintFirst.Location = new System.Drawing.Point(5, 5);
            this.btnPrintFirst.Name = "btnPrintFirst";
            this.btnPrintFirst.Size = new System.Drawing.Size(32, 23);
            this.btnPrintFirst.TabIndex = 0;
            this.btnPrintFirst.Text = "<<";
            this.btnPrintFirst.UseVisualStyleBackColor = true;
            this.btnPrintFirst.Click += new System.EventHandler(this.btnPrintFirst_Click);
            // 
            // btnPrintPrev
            // 
            this.btnPrintPrev.Location = new System.Drawing.Point(40, 5);
            this.btnPrintPrev.Name = "btnPrintPrev";
            this.btnPrintPrev.Size = new System.Drawing.Size(32, 23);
            this.btnPrintPrev.TabIndex = 1;
            this.btnPrintPrev.Text = "<";
            this.btnPrintPrev.UseVisualStyleBackColor = true;
            this.btnPrintPrev.Click += new System.EventHandler(this.btnPrintPrev_Click);
            // 
            // txtPrintPage
            // 
            this.txtPrintPage.Location = new System.Drawing.Point(76, 6);
            this.txtPrintPage.Name = "txtPrintPage";
            this.txtPrintPage.Size = new System.Drawing.Size(40, 20);
            this.txtPrintPage.TabIndex = 2;
            this.txtPrintPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtPrintPage.TextChanged += new System.EventHandler(this.txtPrintPage_TextChanged);
            // 
            // btnPrintNext
            // 
            this.btnPrintNext.Location = new System.Drawing.Point(120, 5);
            this.btnPrintNext.Name = "btnPrintNext";
            this.btnPrintNext.Size = new System.Drawing.Size(32, 23);
            this.btnPrintNext.TabIndex = 3;
            this.btnPrintNext.Text = ">";
            this.btnPrintNext.UseVisualStyleBackColor = true;
            this.btnPrintNext.Click += new System.EventHandler(this.btnPrintNext_Click);
            // 
            // btnPrintLast
            // 
            this.btnPrintLast.Location = new System.Drawing.Point(155, 5);
            this.btnPrintLast.Name = "btnPrintLast";
            this.btnPrintLast.Size = new System.Drawing.Size(32, 23);
            this.btnPrintLast.TabIndex = 4;
            this.btnPrintLast.Text = ">>";
            this.btnPrintLast.UseVisualStyleBackColor = true;
            this.btnPrintLast.Click += new System.EventHandler(this.btnPrintLast_Click);
            // 
            // btnStampaStampa
            // 
            this.btnStampaStampa.Location = new System.Drawing.Point(200, 5);
            this.btnStampaStampa.Name = "btnStampaStampa";
            this.btnStampaStampa.Size = new System.Drawing.Size(75, 23);
            this.btnStampaStampa.TabIndex = 5;
            this.btnStampaStampa.Text = "Stampa";
            this.btnStampaStampa.UseVisualStyleBackColor = true;
            this.btnStampaStampa.Click += new System.EventHandler(this.btnStampaStampa_Click);
            // 
            // btnVerticale
            // 
            this.btnVerticale.Location = new System.Drawing.Point(280, 5);
            this.btnVerticale.Name = "btnVerticale";
            this.btnVerticale.Size = new System.Drawing.Size(75, 23);
            this.btnVerticale.TabIndex = 6;
            this.btnVerticale.Text = "Verticale";
            this.btnVerticale.UseVisualStyleBackColor = true;
            this.btnVerticale.Click += new System.EventHandler(this.btnVerticale_Click);
            // 
            // btnOrizzontale
            // 
            this.btnOrizzontale.Location = new System.Drawing.Point(358, 5);
            this.btnOrizzontale.Name = "btnOrizzontale";
            this.btnOrizzontale.Size = new System.Drawing.Size(80, 23);
            this.btnOrizzontale.TabIndex = 7;
            this.btnOrizzontale.Text = "Orizzontale";
            this.btnOrizzontale.UseVisualStyleBackColor = true;
            this.btnOrizzontale.Click += new System.EventHandler(this.btnOrizzontale_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(450, 10);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 13);
            this.lblInfo.TabIndex = 8;
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(5, 33);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(60, 23);
            this.btnPrint.TabIndex = 9;
            this.btnPrint.Text = "Stampa";
            this.btnPrint.UseVisualStyleBackColor = true;
            // 
            // btnCambiaPeriodo
            // 
            this.btnCambiaPeriodo.Location = new System.Drawing.Point(68, 33);
            this.btnCambiaPeriodo.Name = "btnCambiaPeriodo";
            this.btnCambiaPeriodo.Size = new System.Drawing.Size(60, 23);
            this.btnCambiaPeriodo.TabIndex = 10;
            this.btnCambiaPeriodo.Text = "Periodo";
            this.btnCambiaPeriodo.UseVisualStyleBackColor = true;
            // 
            // btnCambiaPeriodoNuovaF
            // 
            this.btnCambiaPeriodoNuovaF.Location = new System.Drawing.Point(131, 33);
            this.btnCambiaPeriodoNuovaF.Name = "btnCambiaPeriodoNuovaF";
            this.btnCambiaPeriodoNuovaF.Size = new System.Drawing.Size(90, 23);
            this.btnCambiaPeriodoNuovaF.TabIndex = 11;
            this.btnCambiaPeriodoNuovaF.Text = "Periodo (nuova)";
            this.btnCambiaPeriodoNuovaF.UseVisualStyleBackColor = true;
            // 
            // btnCSV
            // 
            this.btnCSV.Location = new System.Drawing.Point(224, 33);
            this.btnCSV.Name = "btnCSV";
            this.btnCSV.Size = new System.Drawing.Size(45, 23);
            this.btnCSV.TabIndex = 12;
            this.btnCSV.Text = "CSV";
            this.btnCSV.UseVisualStyleBackColor = true;
            // 
            // btnConfronto
            // 
            this.btnConfronto.Location = new System.Drawing.Point(272, 33);
            this.btnConfronto.Name = "btnConfronto";
            this.btnConfronto.Size = new System.Drawing.Size(70, 23);
            this.btnConfronto.TabIndex = 13;
            this.btnConfronto.Text = "Confronto";
            this.btnConfronto.UseVisualStyleBackColor = true;
            // 
            // btnVisMain
            // 
            this.btnVisMain.Location = new System.Drawing.Point(345, 33);
            this.btnVisMain.Name = "btnVisMain";
            this.btnVisMain.Size = new System.Drawing.Size(60, 23);
            this.btnVisMain.TabIndex = 14;
            this.btnVisMain.Text = "Menu";
            this.btnVisMain.UseVisualStyleBackColor = true;
            // 
            // btnGrafico
            // 
            this.btnGrafico.Location = new System.Drawing.Point(408, 33);
            this.btnGrafico.Name = "btnGrafico";
            this.btnGrafico.Size = new System.Drawing.Size(60, 23);
            this.btnGrafico.TabIndex = 15;
            this.btnGrafico.Text = "Grafico";
            this.btnGrafico.UseVisualStyleBackColor = true;
            // 
            // lblCerca
            // 
            this.lblCerca.AutoSize = true;
            this.lblCerca.Location = new System.Drawing.Point(478, 38);
            this.lblCerca.Name = "lblCerca";
            this.lblCerca.Size = new System.Drawing.Size(38, 13);
            this.lblCerca.TabIndex = 16;
            this.lblCerca.Text = "Cerca:";
            // 
            // txtCerca
            // 
            this.txtCerca.Location = new System.Drawing.Point(520, 34);
            this.txtCerca.Name = "txtCerca";
            this.txtCerca.Size = new System.Drawing.Size(120, 20);
            this.txtCerca.TabIndex = 17;
            // 
            // btnCerca
            // 
            this.btnCerca.Location = new System.Drawing.Point(645, 33);
            this.btnCerca.Name = "btnCerca";
            this.btnCerca.Size = new System.Drawing.Size(60, 23);
            this.btnCerca.TabIndex = 18;
            this.btnCerca.Text = "Cerca";
            this.btnCerca.UseVisualStyleBackColor = true;
            // 
            // ppcAnteprima
            // 
            this.ppcAnteprima.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ppcAnteprima.Location = new System.Drawing.Point(0, 62);
            this.ppcAnteprima.Name = "ppcAnteprima";
            this.ppcAnteprima.Size = new System.Drawing.Size(784, 499);
            this.ppcAnteprima.TabIndex = 1;
            // 
            // FormPrintPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.ppcAnteprima);
            this.Controls.Add(this.pnlComandi);
            this.Name = "FormPrintPreview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Anteprima di Stampa";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmStdStat_Load);
            this.pnlComandi.ResumeLayout(false);
            this.pnlComandi.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Mostra Pd nell'anteprima dalla prima pagina.
        /// </summary>
        protected void setupPreview()
        {
            ppcAnteprima.Document = Pd;
            ppcAnteprima.StartPage = 0;
            ppcAnteprima.InvalidatePreview();
        }

        /// <summary>
        /// Mostra la pagina passata (contata da 1), tenuta tra la prima e l'ultima.
        /// </summary>
        /// <param name="pagina">pagina da mostrare</param>
        private void mostraPagina(int pagina)
        {
            // The order of the two tests matters: with noOfPages at 0 the first gives 0 and the
            // second raises it to 1, so StartPage never goes negative. Typing 9 with 5 pages shows
            // page 5.
            if (pagina > noOfPages)
                pagina = noOfPages;
            if (pagina < 1)
                pagina = 1;
            ppcAnteprima.StartPage = pagina - 1;
            // Writing the clamped number back raises TextChanged, which parses it and calls this
            // method again with a value already in range.
            txtPrintPage.Text = pagina.ToString();
        }

        private void txtPrintPage_TextChanged(object sender, EventArgs e)
        {
            int pagina;
            if (int.TryParse(txtPrintPage.Text, out pagina))
                mostraPagina(pagina);
        }

        private void btnPrintFirst_Click(object sender, EventArgs e)
        {
            mostraPagina(1);
        }

        /// <summary>
        /// On page 3 StartPage is 2, so page 2 is requested. On page 1 the request is 0, which is
        /// clamped to 1.
        /// </summary>
        private void btnPrintPrev_Click(object sender, EventArgs e)
        {
            // StartPage conta da 0: la pagina mostrata e' StartPage + 1.
            mostraPagina(ppcAnteprima.StartPage);
        }

        private void btnPrintNext_Click(object sender, EventArgs e)
        {
            // StartPage + 1 is the current page, so + 2 asks for the next one; on the last page
            // the clamp keeps it at noOfPages.
            mostraPagina(ppcAnteprima.StartPage + 2);
        }

        private void btnPrintLast_Click(object sender, EventArgs e)
        {
            mostraPagina(noOfPages);
        }

        private void btnStampaStampa_Click(object sender, EventArgs e)
        {
            // With visualizzaDialogo false the dialog is skipped and printing starts at once; with
            // it true, any answer but OK cancels.
            if (visualizzaDialogo && PrintDialog1.ShowDialog() != DialogResult.OK)
                return;
            // Sotto Mono l'anteprima lascia in Pd il proprio controller, che stamperebbe di nuovo
            // nell'anteprima: per la stampante serve quello standard.
            Pd.PrintController = new StandardPrintController();
            Pd.Print();
        }

        private void btnVerticale_Click(object sender, EventArgs e)
        {
            Pd.DefaultPageSettings.Landscape = false;
            // Rebuilds the preview pages with the new orientation, which runs Pd's page rendering
            // again.
            ppcAnteprima.InvalidatePreview();
        }

        private void btnOrizzontale_Click(object sender, EventArgs e)
        {
            Pd.DefaultPageSettings.Landscape = true;
            ppcAnteprima.InvalidatePreview();
        }

        /// <summary>
        /// Scorre le pagine da tastiera: '+' la successiva, '-' la precedente.
        /// </summary>
        protected void FormPrintPreview_KeyPress(object sender, KeyPressEventArgs e)
        {
            // InitializeComponent does not attach this handler. Setting Handled marks the '+' or
            // '-' key as consumed.
            if (e.KeyChar == '+')
            {
                btnPrintNext_Click(sender, e);
                e.Handled = true;
            }
            else if (e.KeyChar == '-')
            {
                btnPrintPrev_Click(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Eseguito al caricamento della finestra: mette nel titolo il nome del documento.
        /// </summary>
        protected virtual void FrmStdStat_Load(object sender, EventArgs e)
        {
            // Pd must already be assigned here; otherwise reading DocumentName throws.
            this.Text = "Anteprima di Stampa " + Pd.DocumentName;
        }
    }
}
