using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;
using ZENTEFEN.Utilities;
using ZENTEFEN.WIN;
using ZentefenServer;

namespace Tests
{
    /// <summary>
    /// Classi WIN e Utilities della libreria come le usa GarvoRo. Le finestre vogliono un display
    /// (xvfb-run) e l'anteprima la stampante PDF di CUPS.
    /// </summary>
    public class WinTests
    {
        [Fact]
        public void InitLock_RifiutaUnaSecondaIstanzaInUnAltroProcesso()
        {
            // The first instance takes the lock in this process and keeps it while the second
            // process runs.
            win_zentefen primo = new win_zentefen("127.0.0.1", 8877);
            Assert.True(primo.InitLock("WinTests.InitLock"));

            // La seconda istanza e' un altro processo, compilato qui con la libreria accanto.
            string dir = Path.Combine(Path.GetTempPath(), "WinTests.InitLock");
            Directory.CreateDirectory(dir);
            string dll = Path.Combine(dir, "ZENTEFEN.dll");
            // The library is copied next to the executable so the child process can load it.
            File.Copy(typeof(win_zentefen).Assembly.Location, dll, true);
            CompilerParameters par = new CompilerParameters(new[] { dll }, Path.Combine(dir, "seconda.exe"));
            par.GenerateExecutable = true;
            // The child exits with 10 if it gets the lock and 20 if it is refused, so 20 shows the
            // lock holds across processes.
            CompilerResults cr = new CSharpCodeProvider().CompileAssemblyFromSource(par,
                "class Seconda { static int Main(string[] a) { return new ZENTEFEN.WIN.win_zentefen(\"127.0.0.1\", 8877).InitLock(a[0]) ? 10 : 20; } }");
            Assert.False(cr.Errors.HasErrors);

            Process p = Process.Start(new ProcessStartInfo(par.OutputAssembly, "WinTests.InitLock") { UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(20, p.ExitCode);
        }

        [Fact]
        public void ControllaVersione_ChiedeAlServerLUltimaVersione()
        {
            string dati = Path.GetTempFileName();
            File.WriteAllText(dati, "VERSIONE;GarvoRo;1.2.0.0\n");
            Server server = new Server(dati);
            // Port 0 lets the server pick a free port, which Avvia returns.
            int porta = server.Avvia(0);
            // This is the WinForms timer, so its ticks run on the UI thread while a modal dialog's
            // message loop is pumping.
            Timer t = new Timer();
            t.Interval = 100;
            try
            {
                win_zentefen z = new win_zentefen("127.0.0.1", porta);
                Assert.True(z.ConOpen("127.0.0.1", porta), z.err_msg);

                // Chiude ogni avviso all'utente appena compare, che altrimenti aspetterebbe un clic;
                // le finestre gia' aperte (Mono tiene nascosta quella di stato della stampa) no.
                List<string> avvisi = new List<string>();
                List<Form> giaAperte = Application.OpenForms.Cast<Form>().ToList();
                t.Tick += (s, e) =>
                {
                    // Forms open before the test are skipped. ToList takes a snapshot because
                    // Close changes OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Except(giaAperte).ToList())
                    {
                        avvisi.Add(f.Text);
                        f.Close();
                    }
                };
                t.Start();
                Assert.True(z.ControllaVersione("GarvoRo", "1.1.0.0"));
                Assert.Equal(new[] { "Nuova versione" }, avvisi);

                // An equal version and an unknown program both return false.
                Assert.False(z.ControllaVersione("GarvoRo", "1.2.0.0"));
                Assert.False(z.ControllaVersione("Sconosciuto", "1.0.0.0"));
                z.ConClose();
                // After ConClose the check returns false, and Assert.Single shows that no further
                // notice appeared.
                Assert.False(z.ControllaVersione("GarvoRo", "1.1.0.0"));
                Assert.Single(avvisi);
            }
            finally
            {
                t.Stop();
                server.Ferma();
                File.Delete(dati);
            }
        }

        [Fact]
        public void Licenza_SenzaLicenzaSalvataNonSiContinua()
        {
            LicenseData l = LicenseData.Load(TipoControlloChiave.Locale);
            Assert.False(l.PossoContinuare());
            Assert.Equal("", l.codice_licenza);
        }

        /// <summary>
        /// Anteprima di un documento di tre pagine, contate come fa FormPreviewLabs.
        /// </summary>
        private class AnteprimaTrePagine : FormPrintPreview
        {
            public bool orizzontale;
            public bool inAnteprima;

            public AnteprimaTrePagine()
            {
                Pd = new PrintDocument();
                Pd.DocumentName = "WinTests";
                // BeginPrint resets the count, so the preview run and the later print run each
                // count their own pages. It also records whether the current controller is a
                // preview.
                Pd.BeginPrint += (s, e) => { noOfPages = 0; inAnteprima = Pd.PrintController.IsPreview; };
                Pd.PrintPage += (s, e) =>
                {
                    noOfPages++;
                    orizzontale = e.PageSettings.Landscape;
                    e.Graphics.DrawString("Pagina " + noOfPages, SystemFonts.DefaultFont, Brushes.Black, 100, 100);
                    // Pages are requested until three have been drawn.
                    e.HasMorePages = noOfPages < 3;
                };
                setupPreview();
                txtPrintPage.Text = "1";
                // KeyPreview routes key presses to the form's handler before any control gets
                // them.
                this.KeyPreview = true;
                this.KeyPress += new KeyPressEventHandler(FormPrintPreview_KeyPress);
            }

            public int Pagine { get { return noOfPages; } }

            public void Tasto(char c)
            {
                // OnKeyPress is raised directly, so no real keyboard input is needed.
                OnKeyPress(new KeyPressEventArgs(c));
            }
        }

        private static void Attendi(Func<bool> condizione)
        {
            // DoEvents keeps the preview and print work moving. The time limit stops a hang, and
            // the caller's assertion then reports the failure.
            DateTime limite = DateTime.Now.AddSeconds(20);
            while (!condizione() && DateTime.Now < limite)
                Application.DoEvents();
        }

        [Fact]
        public void FormPrintPreview_ScorreLeTrePagineCambiaOrientamentoEStampa()
        {
            Assert.True(new PrinterSettings().IsValid, "manca la stampante predefinita (la coda PDF di CUPS)");
            using (AnteprimaTrePagine f = new AnteprimaTrePagine())
            {
                Func<string, Button> btn = nome => (Button)f.Controls.Find(nome, true)[0];
                TextBox pagina = (TextBox)f.Controls.Find("txtPrintPage", true)[0];
                PrintPreviewControl anteprima = f.Controls.Find("ppcAnteprima", true).OfType<PrintPreviewControl>().First();

                f.Show();
                // The preview renders in the background, so the test waits until all three pages
                // are counted.
                Attendi(() => f.Pagine == 3);
                Assert.Equal(3, f.Pagine);
                Assert.True(f.inAnteprima);
                Assert.Equal("Anteprima di Stampa WinTests", f.Text);
                Assert.Equal("1", pagina.Text);

                btn("btnPrintNext").PerformClick();
                Assert.Equal("2", pagina.Text);
                // The text box counts pages from 1, while StartPage counts from 0.
                Assert.Equal(1, anteprima.StartPage);
                btn("btnPrintLast").PerformClick();
                // Next does not move past the last page.
                btn("btnPrintNext").PerformClick();
                Assert.Equal("3", pagina.Text);
                Assert.Equal(2, anteprima.StartPage);
                btn("btnPrintPrev").PerformClick();
                Assert.Equal("2", pagina.Text);
                btn("btnPrintFirst").PerformClick();
                // Previous does not move before the first page.
                btn("btnPrintPrev").PerformClick();
                Assert.Equal("1", pagina.Text);
                Assert.Equal(0, anteprima.StartPage);
                f.Tasto('+');
                Assert.Equal("2", pagina.Text);
                f.Tasto('-');
                Assert.Equal("1", pagina.Text);
                // Changing the page text by itself moves the preview.
                pagina.Text = "3";
                Assert.Equal(2, anteprima.StartPage);

                btn("btnOrizzontale").PerformClick();
                // The new orientation shows up only once the preview runs PrintPage again.
                Attendi(() => f.orizzontale);
                Assert.True(f.orizzontale);

                // La coda PDF di CUPS scrive le pagine stampate in un file in ~/PDF.
                string pdf = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
                Func<int> stampati = () => Directory.Exists(pdf) ? Directory.GetFiles(pdf, "*.pdf").Length : 0;
                int prima = stampati();
                btn("btnStampaStampa").PerformClick();
                // Printing runs with a non-preview controller, and BeginPrint resets the page
                // count again.
                Assert.False(f.inAnteprima);
                Assert.Equal(3, f.Pagine);
                // CUPS writes the PDF asynchronously, so the file count is polled.
                Attendi(() => stampati() > prima);
                Assert.True(stampati() > prima);
            }
        }
    }
}
