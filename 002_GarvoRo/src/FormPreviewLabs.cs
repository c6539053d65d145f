/*
 * Shows a print preview whose pages are drawn by the calling Form1. The constructor adjusts the
 * inherited toolbar, creates a PrintDocument named after the caller's title, and routes its
 * BeginPrint, PrintPage and EndPrint events to handlers that forward to the caller. The handlers
 * also keep the inherited noOfPages count, which is reset at the start of each run and raised once
 * per page.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using ZENTEFEN.WIN;
using ZENTEFEN.Utilities;

namespace GarvoRo
{
    public class FormPreviewLabs: FormPrintPreview
    {
        /// <summary>
        /// The form whose printDocument1_* methods render the pages and whose Text names both the
        /// document and the window.
        /// </summary>
        protected Form1 frmCaller;
        public FormPreviewLabs(Form formMain, Form1 frmCaller, bool visualizzaDialogo)
        {
            this.frmCaller = frmCaller;
            this.visualizzaDialogo = visualizzaDialogo;
            this.frmCaller = frmCaller;

            // Hides the search, export, period, comparison and chart buttons, and shows page
            // navigation, orientation and printing controls.
            btnPrint.Visible = false;
            btnCambiaPeriodo.Visible = false;
            btnCambiaPeriodoNuovaF.Visible = false;
            btnCSV.Visible = false;
            btnConfronto.Visible = false;
            btnVisMain.Visible = false;
            btnGrafico.Visible = false;
            btnCerca.Visible = false;
            txtCerca.Visible = false;
            lblCerca.Visible = false;
            btnPrintFirst.Visible = true;
            btnPrintLast.Visible = true;
            btnPrintNext.Visible = true;
            btnPrintPrev.Visible = true;
            btnStampaStampa.Visible = true;
            btnVerticale.Visible = true;
            btnOrizzontale.Visible = true;
            txtPrintPage.Visible = true;

            Application.DoEvents();
            this.Cursor = Cursors.Default;

            Pd = new PrintDocument();
            Pd.DocumentName = frmCaller.Text;

            Pd.BeginPrint += new PrintEventHandler(pd_BeginPrint);
            Pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            Pd.EndPrint += new PrintEventHandler(pd_EndPrint);

            // Portrait is the starting orientation.
            Pd.DefaultPageSettings.Landscape = false;
            PrintDialog1 = new System.Windows.Forms.PrintDialog();
            PrintDialog1.Document = Pd;
            PrintDialog1.Document = Pd;
            PrintDialog1.PrinterSettings = Pd.PrinterSettings;
            PrintDialog1.AllowSelection = false;
            // Page ranges can be chosen; selection, current page and print-to-file cannot.
            PrintDialog1.AllowSomePages = true;
            PrintDialog1.AllowPrintToFile = false;
            PrintDialog1.AllowCurrentPage = false;

            setupPreview();

            txtPrintPage.Text = "1";

            // KeyPreview makes the form receive key presses before its focused control, so the
            // inherited handler sees them.
            this.KeyPreview = true;
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(FormPrintPreview_KeyPress);

            lblInfo.Text = "Anteprima di Stampa";
        }

        private void pd_EndPrint(object sender, PrintEventArgs e)
        {
            frmCaller.printDocument1_EndPrint(Pd);
        }

        private void pd_BeginPrint(object sender, PrintEventArgs e)
        {
            // Resetting here makes the count cover only the pages of the current print pass.
            noOfPages = 0;
            frmCaller.printDocument1_BeginPrint(Pd);
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            noOfPages++;
            // The caller's return value decides whether another PrintPage event follows; false
            // ends the pass.
            e.HasMorePages = frmCaller.printDocument1_PrintPage(sender, e);
        }

        protected override void FrmStdStat_Load(object sender, System.EventArgs e)
        {
            this.Text = "Anteprima di Stampa " + frmCaller.Text;
        }


    }
}
