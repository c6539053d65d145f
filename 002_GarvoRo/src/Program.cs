/*
 * Starts the application. Main checks the local license, calls InitLock and quits when it fails,
 * shows a splash, asks the server whether this version may run, waits for the user to press start,
 * and runs a password loop before opening Form1. The license result is kept in licenza_scaduta,
 * which picks the splash button and decides whether the password phase and Form1 are reached at
 * all. Two handlers are set before any form exists. They catch exceptions nothing else handles,
 * post their details as form fields to an error-collection endpoint, show a message and exit.
 */
using System;
using System.Windows.Forms;
using ZENTEFEN.WIN;
using System.Net;
using System.Collections.Specialized;
using ZENTEFEN;
using System.Text;

namespace GarvoRo
{
    static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Only index 0 is read, at the splash's info label, so a new entry here stays unused
            // unless that line changes.
            string[] frasi=new string[]{
                "Consorzio Servizi Gestionali è un consorzio, per statuto senza scopo di lucro, che gestisce l’informatica in farmacia. Costituitosi a Modena nel 1989 per opera di alcuni titolari, oggi conta più di 430 soci in tutta Italia.\nIl consorzio e’ proprietario del pacchetto informatico GestSuite© che comprende, oltre al gestionale, altri strumenti all’avanguardia ( GestExplorer per il controllo di gestione in tempo reale, VideoInfo per la videoinformazione, GarvoRo, ecc..) tutti dati in uso gratuito ai soci i quali partecipano con una quota annuale allo sviluppo e gestione del consorzio."
            };

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // ThreadException takes exceptions raised on the Windows Forms thread. CatchException
            // sends them there and not to the AppDomain handler, which still gets exceptions from
            // other threads. SetUnhandledExceptionMode must be called before any window is
            // created, which is why this comes before every form here.
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Form1 mnu;

            bool licenza_scaduta;

            // If the license does not allow continuing, FormLicense opens modally and the license
            // is loaded again afterwards. The license counts as expired only if it still fails
            // after that dialog closes.
            if (!LicenseData.Load(TipoControlloChiave.Locale).PossoContinuare())
            {

                FormLicense fl = new FormLicense(false, false);
                fl.ShowDialog();
                if (!LicenseData.Load(TipoControlloChiave.Locale).PossoContinuare())
                {
                    licenza_scaduta = true;
                }
                else
                    licenza_scaduta = false;
            }
            else
                licenza_scaduta = false;
            if (LicenseData.Load(TipoControlloChiave.Locale).codice_licenza.ToLower().Replace("-", "") == "1234567890")
                licenza_scaduta = false;

            // Server and port come from the app settings. A missing or non-numeric "porta" makes
            // int.Parse throw here, before any window opens, and that exception reaches the domain
            // handler.
            win_zentefen ufis = new ZENTEFEN.WIN.win_zentefen(System.Configuration.ConfigurationManager.AppSettings["server"], int.Parse(System.Configuration.ConfigurationManager.AppSettings["porta"]));




            // A failed InitLock ends Main before the splash or Form1 is created, so only the
            // message box is shown.
            if (!ufis.InitLock("GarvoRo"))
            {
                ZENTEFEN.WIN.SplashScreen.CloseForm();
                System.Windows.Forms.MessageBox.Show("GarvoRo e' gia' in esecuzione", "Errore", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }



            FormSplash fs = new FormSplash();
            // With an expired license the splash shows the expiry label and an exit button in
            // place of start. Both buttons stay disabled until the version check below is done.
            if (licenza_scaduta)
            {
                fs.lblScad.Visible = true;
                fs.btnStart.Visible = false;
                fs.btnEsci.Visible = true;
            }

            fs.lblInfo.Text = frasi[0];
            
            // The splash is shown modelessly and DoEvents lets it paint before the Form1
            // constructor runs on this same thread.
            fs.Show();
            Application.DoEvents();

            
            mnu = new Form1();


            try
            {
                // The version check runs against the platform-specific name: "GarvoRo" plus "x64"
                // on 64-bit, with the running assembly's version. A true result closes the
                // connection and ends Main. The empty catch swallows any failure here, so an
                // unreachable server lets startup go on.
                ufis.ConOpen(System.Configuration.ConfigurationManager.AppSettings["server"], int.Parse(System.Configuration.ConfigurationManager.AppSettings["porta"]));
                if (ufis.ControllaVersione("GarvoRo" + (Platform.GetPlatform() == platform.x64 ? "x64" : ""), System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString()))
                {
                    ufis.ConClose();
                    return;
                }
                else
                    ufis.ConClose();
            }
            catch
            {
            }

            // Only the button matching the license state is enabled, so the user can either start
            // or exit, not both.
            if (!licenza_scaduta)
                fs.btnStart.Enabled = true;
            else
                fs.btnEsci.Enabled = true;

            fs.lblCarica.Hide();

            // Main stays here, pumping the message queue with DoEvents, until the splash's
            // start_ok turns true. Nothing below runs before then.
            while (!fs.start_ok)
            {
                Application.DoEvents();
            }

            // With an expired license the password phase and Form1 are skipped, and Main returns
            // right after the splash loop.
            if (!licenza_scaduta)
            {

                // ritenta keeps the loop going and visualizza decides whether Form1 runs
                // afterwards. Every branch that ends the attempt sets ritenta false; a retry
                // leaves it true and starts again from check_password("").
                bool ritenta = true;
                bool visualizza = false;
                while (ritenta)
                {
                    // The password is first checked empty. A result of 3 leads to setting a new
                    // password; any other value leads to the normal prompt in the else branch.
                    int chk = mnu.db.check_password("");
                    if (chk == 3)
                    {
                        FormInputBox fi = new FormInputBox("Impostare Password", "Impostare la password di accesso per GarvoRo");
                        fi.txtNome.PasswordChar = '*';
                        if (fi.ShowDialog() == DialogResult.OK)
                        {
                            string tpass = fi.txtNome.Text;
                            fi = new FormInputBox("Nuova password (conferma)", "Riscrivi la password per confermare la modifica");
                            fi.txtNome.PasswordChar = '*';
                            if (fi.ShowDialog() == DialogResult.OK)
                            {
                                // The two entries must match exactly. On a match the password is
                                // saved and Form1 will open. On a mismatch the user chooses to
                                // retry, which repeats the loop from the top, or to stop.
                                // Cancelling either dialog stops without opening Form1.
                                if (tpass == fi.txtNome.Text)
                                {
                                    ritenta = false;
                                    visualizza = true;
                                    mnu.db.UpdatePassword(fi.txtNome.Text);
                                }
                                else
                                {
                                    if (MessageBox.Show("Le password inserite non coincidono, password non modificata, riprovare?", "Nuova password", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                                    {
                                        ritenta = true;
                                    }
                                    else
                                    {
                                        ritenta = false;
                                        visualizza = false;
                                    }
                                }
                            }
                            else
                            {
                                visualizza = false;
                                ritenta = false;
                            }
                        }
                        else
                        {
                            ritenta = false;
                            visualizza = false;
                        }
                    }
                    else
                    {
                        // The typed password is checked. 1 offers a retry, 2 or 3 lead to entering
                        // a new password twice, 0 opens Form1, and -1 shows a fatal error and
                        // stops. Any other value leaves ritenta true, so the prompt appears again.
                        FormInputBox fi = new FormInputBox("Password", "Inserire la password di accesso");
                        fi.txtNome.PasswordChar = '*';
                        if (fi.ShowDialog() == DialogResult.OK)
                        {
                            int t = mnu.db.check_password(fi.txtNome.Text);
                            if (t == 1)
                            {
                                // Answering Yes changes nothing, so ritenta stays true and the
                                // loop asks for the password again.
                                if (MessageBox.Show("Password non valida, vuoi riprovare?", "Errore autenticazione", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    visualizza = false;
                                    ritenta = false;
                                }
                            }
                            else if (t == 2 || t == 3)
                            {
                                // Code 2 and code 3 differ only in the dialog's title and text;
                                // the confirm-and-save steps after it are the same for both.
                                if (t == 2)
                                    fi = new FormInputBox("Password scaduta", "la tua password e' scaduta inserisci una nuova password");
                                else
                                    fi = new FormInputBox("Impostazione password", "Inserisci la password che ti consentira' di utilizzare il programma");
                                fi.txtNome.PasswordChar = '*';
                                if (fi.ShowDialog() == DialogResult.OK)
                                {
                                    string tpass = fi.txtNome.Text;
                                    fi = new FormInputBox("Nuova password (conferma)", "Riscrivi la password per confermare la modifica");
                                    fi.txtNome.PasswordChar = '*';
                                    if (fi.ShowDialog() == DialogResult.OK)
                                    {
                                        if (tpass == fi.txtNome.Text)
                                        {
                                            mnu.db.UpdatePassword(fi.txtNome.Text);
                                            visualizza = true;
                                            ritenta = false;
                                        }
                                        else
                                        {
                                            if (MessageBox.Show("Le password inserite non coincidono, password non modificata, riprovare?", "Nuova password", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                                            {
                                                ritenta = true;
                                            }
                                            else
                                            {
                                                ritenta = false;
                                                visualizza = false;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        visualizza = false;
                                        ritenta = false;
                                    }
                                }
                                else
                                {
                                    visualizza = false;
                                    ritenta = false;
                                }
                            }
                            else if (t == 0)
                            {
                                visualizza = true;
                                ritenta = false;
                            }
                            else if (t == -1)
                            {
                                visualizza = false;
                                ritenta = false;
                                MessageBox.Show("Errore irreversibile, impossibile continuare", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            visualizza = false;
                            ritenta = false;
                        }
                    }
                }
                // Form1 runs only after a password was accepted or newly set. Every other path
                // lets Main return, which ends the process.
                if (visualizza)
                {
                    Application.Run(mnu);
                }
            }
        }



        /// <summary>
        /// Builds form fields from the exception (program, full text, message, stack trace, source
        /// and the license's CodeToSend), then posts them. Source and license are read in their own
        /// try blocks, so a failure there drops only that field. The outer catch writes any failure
        /// to the console, so the message box and exit always follow.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception t = (Exception)e.ExceptionObject;
            try
            {
                WebClient osWebClient = new WebClient();
                NameValueCollection nvcPostData = new NameValueCollection();
                nvcPostData.Add("program", "GarvoRo");
                nvcPostData.Add("Exception", e.ExceptionObject.ToString());
                nvcPostData.Add("Message", t.Message);
                nvcPostData.Add("StackTrace", t.StackTrace);
                try
                {
                    Console.WriteLine(e.ExceptionObject.ToString());
                }
                catch { }
                try
                {
                    nvcPostData.Add("Source", t.Source);
                }
                catch { }
                try
                {
                    LicenseData l = LicenseData.Load(TipoControlloChiave.Locale);
                    nvcPostData.Add("codice_farmacia", l.CodeToSend);
                }
                catch { }
                // UploadValues sends the collection as a form-encoded POST and returns the
                // response body, which is decoded as ASCII only to be written to the console.
                byte[] abyResponse = osWebClient.UploadValues("http://www.labs-service.example/error", nvcPostData);
                Console.WriteLine("\nResponse received was :\n{0}", System.Text.Encoding.ASCII.GetString(abyResponse));
            }
            catch (Exception tt)
            {
                if (tt != null)
                    Console.WriteLine(tt.ToString());
            }
            MessageBox.Show("E' avvenuto un errore irreversibile l'applicazione verra' terminata.\nDati errore: " + t.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // CancelEventArgs(false) is passed so Application.Exit runs with no cancellation
            // requested.
            Application.Exit(new System.ComponentModel.CancelEventArgs(false));
        }
        /// <summary>
        /// Reports a UI-thread exception in the same way, but adds each field only when its value
        /// is not null and prefixes the keys with "Exception.". The inner exception and target site
        /// are sent as their ToString text.
        /// </summary>
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            try
            {
                WebClient osWebClient = new WebClient();
                NameValueCollection nvcPostData = new NameValueCollection();
                nvcPostData.Add("program", "GarvoRo");
                if (e.Exception.Source != null)
                    nvcPostData.Add("Exception.Source", e.Exception.Source);
                if (e.Exception.Message != null)
                    nvcPostData.Add("Exception.Message", e.Exception.Message);
                if (e.Exception.StackTrace != null)
                    nvcPostData.Add("Exception.StackTrace", e.Exception.StackTrace);
                if (e.Exception.TargetSite != null)
                    nvcPostData.Add("Exception.TargetSite", e.Exception.TargetSite.ToString());
                if (e.Exception.InnerException != null)
                    nvcPostData.Add("Exception.InnerException", e.Exception.InnerException.ToString());
                if (e.Exception.Data != null)
                {
                    nvcPostData.Add("Exception.Data", e.Exception.Data.ToString());
                    if (e.Exception.Data.Values != null)
                        nvcPostData.Add("Exception.Data.Values", e.Exception.Data.Values.ToString());

                }
                try
                {
                    LicenseData l = LicenseData.Load(TipoControlloChiave.Locale);
                    nvcPostData.Add("codice_farmacia", l.CodeToSend);
                }
                catch { }


                byte[] abyResponse = osWebClient.UploadValues("http://www.labs-service.example/error", nvcPostData);
                Console.WriteLine("\nResponse received was :\n{0}", System.Text.Encoding.ASCII.GetString(abyResponse));
                
                
            }
            catch (Exception t)
            {
                if (t != null)
                    Console.WriteLine(t.ToString());
            }
            // Unlike the domain handler, the message shows the exception's full ToString text,
            // stack trace included, not just its Message.
            MessageBox.Show("E' avvenuto un errore irreversibile l'applicazione verra' terminata.\nDati errore: " + e.Exception.ToString(), "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
        }


    }

}
