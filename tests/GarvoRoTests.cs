/*
 * Runs GarvoRo end to end through its forms, its database, its label drawing and its saved
 * settings. The shared fixture points XDG_DATA_HOME at a new temporary folder, so the
 * LocalApplicationData folder used for the database and setting files lands there. The tests run
 * one after another in that one folder, so each test that needs an empty database calls DbNuovo
 * first. Form tests find controls by name with Trova and click them. Rispondi answers a modal
 * window by waiting on Application.Idle for a new visible form, and it is set up before the click
 * that opens that window.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarvoRo;
using Xunit;

// i test di Windows Forms e del disegno non reggono l'esecuzione in parallelo sotto Mono
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Cartella dati di prova (LocalApplicationData) per tutti i test di GarvoRo, che girano in serie.
    /// </summary>
    public class CartellaGarvoRo
    {
        /// <summary>
        /// xUnit builds this fixture once for the "GarvoRo" collection. The GUID in the folder name
        /// keeps one run's files apart from any other run.
        /// </summary>
        public CartellaGarvoRo()
        {
            string dir = Path.Combine(Path.GetTempPath(), "garvoro-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // On Unix, .NET reads LocalApplicationData from XDG_DATA_HOME. PathDb and the colour
            // file therefore resolve inside the temporary folder, not the user's real data.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
        }

        /// <summary>
        /// It is worked out again on each read, so it always follows the current value of the
        /// environment variable.
        /// </summary>
        public static string PathDb
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GarvoRo"); }
        }

        /// <summary>
        /// Deletes the folder and everything in it, and does nothing if it is missing. The next Db
        /// or Form1 then starts with no saved data.
        /// </summary>
        public static void DbNuovo()
        {
            if (Directory.Exists(PathDb))
                Directory.Delete(PathDb, true);
        }

        /// <summary>
        /// Searches all nested controls by Name and takes the first match. If none is found,
        /// indexing the empty array throws and the test fails; a match of another type fails the
        /// cast.
        /// </summary>
        public static T Trova<T>(Control c, string nome) where T : Control
        {
            return (T)c.Controls.Find(nome, true)[0];
        }

        /// <summary>
        /// Alla prossima finestra modale che si apre esegue la risposta (come farebbe l'utente)
        /// </summary>
        public static void Rispondi(Action<Form> risposta)
        {
            // Takes a snapshot of the forms open now, so only a form that opens later counts as
            // the one to answer.
            List<Form> aperte = Application.OpenForms.Cast<Form>().ToList();
            // The handler is set to null first so the lambda can refer to itself when it
            // unsubscribes.
            EventHandler h = null;
            h = (s, e) =>
            {
                // Requiring Visible means the answer acts on a window already on screen. On idle
                // cycles where no such form exists yet, the handler returns and keeps waiting.
                Form nuova = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !aperte.Contains(f));
                if (nuova == null)
                    return;
                // Unsubscribes before calling the answer, so it runs once. A Rispondi called
                // inside the answer, as in the print test, then gets its own new handler.
                Application.Idle -= h;
                risposta(nuova);
            };
            Application.Idle += h;
        }
    }

    /// <summary>
    /// Ties the fixture to every test class marked with the "GarvoRo" collection, so they share one
    /// data folder.
    /// </summary>
    [CollectionDefinition("GarvoRo")]
    public class CollezioneGarvoRo : ICollectionFixture<CartellaGarvoRo>
    {
    }

    [Collection("GarvoRo")]
    public class GarvoRoTests
    {
        /// <summary>
        /// In SQLite, COUNT(*) comes back from ExecuteScalar as a 64-bit integer, which is why the
        /// result is cast to long.
        /// </summary>
        private static long Conta(Db db, string sql)
        {
            DbCommand c = db.db.CreateCommand();
            c.CommandText = sql;
            return (long)c.ExecuteScalar();
        }

        /// <summary>
        /// Fills the three ingredient fields and presses add, the same steps a user would take.
        /// </summary>
        private static void Ingrediente(Form1 f, string nome, string quantita, string um)
        {
            CartellaGarvoRo.Trova<ComboBox>(f, "cmbIngrNome").Text = nome;
            CartellaGarvoRo.Trova<TextBox>(f, "txtIngrQuantita").Text = quantita;
            CartellaGarvoRo.Trova<ComboBox>(f, "cmbIngrUM").Text = um;
            CartellaGarvoRo.Trova<Button>(f, "btnIngrAggiungi").PerformClick();
        }

        [Fact]
        public void Registro_NuovaModificaElimina()
        {
            CartellaGarvoRo.DbNuovo();
            Form1 f = new Form1();
            f.Show();
            CartellaGarvoRo.Trova<Button>(f, "btnNuovo").PerformClick();
            CartellaGarvoRo.Trova<TextBox>(f, "txtNome").Text = "Pomata rossore";
            CartellaGarvoRo.Trova<TextBox>(f, "txtBarcode").Text = "123456789";
            // ToString uses the current culture's decimal separator, so the text box gets 1.5
            // written the way the form will read it back.
            CartellaGarvoRo.Trova<TextBox>(f, "txtCostoSostanze").Text = (1.5).ToString();
            CartellaGarvoRo.Trova<TextBox>(f, "txtCostoOnorari").Text = "2";
            CartellaGarvoRo.Trova<CheckBox>(f, "chkUsoEsterno").Checked = true;
            CartellaGarvoRo.Trova<ComboBox>(f, "cmbImmagine").SelectedIndex = 0;
            Ingrediente(f, "Acido salicilico", "10", "g");
            Ingrediente(f, "Vaselina bianca", "90", "g");
            CartellaGarvoRo.Trova<Button>(f, "btnSalva").PerformClick();

            Prodotto p = f.db.GetAllProducts()[0];
            Assert.Equal("Pomata rossore", p.generale.nome);
            // The expected total of 3.5 is the substance cost of 1.5 plus the fee of 2.
            Assert.Equal(3.5M, p.generale.totale);
            Assert.Equal("1", p.generale.uso_esterno);
            Assert.NotNull(p.generale.img);
            Assert.Equal(new[] { "Acido salicilico", "Vaselina bianca" }, p.ingredienti.ConvertAll(i => i.nome).ToArray());
            Assert.Contains("Pomata rossore", CartellaGarvoRo.Trova<ListBox>(f, "lstProdotti").Items.Cast<string>());

            // modifica: un ingrediente aggiunto e uno tolto
            ListView lv = CartellaGarvoRo.Trova<ListView>(f, "lvIngredienti");
            // Row 0 is "Acido salicilico", so after removing it the expected order is the
            // remaining ingredient, then the new one.
            lv.Items[0].Selected = true;
            CartellaGarvoRo.Trova<Button>(f, "btnIngrRimuovi").PerformClick();
            Ingrediente(f, "Acido borico", "1", "g");
            CartellaGarvoRo.Trova<TextBox>(f, "txtMedico").Text = "Dott. Rossi";
            CartellaGarvoRo.Trova<Button>(f, "btnSalva").PerformClick();

            p = f.db.GetAllProducts()[0];
            Assert.Equal("Dott. Rossi", p.generale.medico);
            Assert.Equal(new[] { "Vaselina bianca", "Acido borico" }, p.ingredienti.ConvertAll(i => i.nome).ToArray());
            // Only two rows may remain in Ingrediente, which shows the removed ingredient was
            // deleted from the table.
            Assert.Equal(2L, Conta(f.db, "SELECT COUNT(*) FROM Ingrediente"));

            f.eliminaProdotto();
            Assert.Empty(f.db.GetAllProducts());
            // Deleting the product must also leave no ingredient rows behind.
            Assert.Equal(0L, Conta(f.db, "SELECT COUNT(*) FROM Ingrediente"));
        }

        [Fact]
        public void Stampa_TreCopieSuDuePagine()
        {
            CartellaGarvoRo.DbNuovo();
            Form1 f = new Form1();
            // The format is saved through a first Form1, which is then disposed, so the new Form1
            // can offer "Due per pagina" in its combo box.
            Etichetta et = new Etichetta("fake");
            et.Nome = "Due per pagina";
            et.height = 150;
            et.dimensione = "0,80";
            f.db.NewEtichetta(et);
            f.Dispose();
            f = new Form1();
            f.Show();
            CartellaGarvoRo.Trova<Button>(f, "btnNuovo").PerformClick();
            CartellaGarvoRo.Trova<TextBox>(f, "txtNome").Text = "Sciroppo";
            CartellaGarvoRo.Trova<TextBox>(f, "txtCostoSostanze").Text = "10";
            CartellaGarvoRo.Trova<ComboBox>(f, "cmbEtichetta").SelectedItem = "Due per pagina";
            CartellaGarvoRo.Trova<Button>(f, "btnSalva").PerformClick();
            CartellaGarvoRo.Trova<NumericUpDown>(f, "numCopie").Value = 3;

            // nell'anteprima: ultima pagina, poi Stampa e Ok nel dialogo di stampa (stampante PDF)
            string ultima = null;
            // The answer must be registered before btnStampa is clicked, because the click opens
            // the preview as a modal window.
            CartellaGarvoRo.Rispondi(anteprima =>
            {
                // come l'utente, si aspetta che l'anteprima abbia disegnato le pagine
                System.Reflection.FieldInfo pagine = typeof(ZENTEFEN.Utilities.FormPrintPreview).GetField("noOfPages", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // Polls up to 200 times, 20 ms apart (about 4 seconds), pumping messages until the
                // preview's private page count is no longer zero.
                for (int i = 0; i < 200 && (int)pagine.GetValue(anteprima) == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                CartellaGarvoRo.Trova<Button>(anteprima, "btnPrintLast").PerformClick();
                ultima = CartellaGarvoRo.Trova<TextBox>(anteprima, "txtPrintPage").Text;
                // The answer for the print dialog is registered before btnStampaStampa opens it,
                // and it accepts the dialog with OK.
                CartellaGarvoRo.Rispondi(dialogo => dialogo.DialogResult = DialogResult.OK);
                CartellaGarvoRo.Trova<Button>(anteprima, "btnStampaStampa").PerformClick();
                anteprima.Close();
            });
            CartellaGarvoRo.Trova<Button>(f, "btnStampa").PerformClick();

            // Three copies of a format that fits two per page must take two pages.
            Assert.Equal("2", ultima);
            // num_stampate must count every copy printed, here 3.
            Assert.Equal(3M, f.db.GetAllProducts()[0].generale.num_stampate);
        }

        [Fact]
        public void Password_Regole()
        {
            CartellaGarvoRo.DbNuovo();
            Db db = new Db(CartellaGarvoRo.PathDb);
            // With no password set, the test expects code 3 for an empty entry.
            Assert.Equal(3, db.check_password(""));
            db.UpdatePassword("Segreta");
            // The check ignores case: "SEGRETA" matches "Segreta" and gives 0, while a different
            // word gives 1.
            Assert.Equal(0, db.check_password("SEGRETA"));
            Assert.Equal(1, db.check_password("altra"));
            Utente u = db.GetUtenteById(1);
            // The date the password was set is stored as the string form of DateTime.ToBinary.
            // Moving it back 91 days must make the correct password return 2.
            u.data_impostazione = DateTime.Now.AddDays(-91).ToBinary().ToString();
            db.UpdateUser(u);
            Assert.Equal(2, db.check_password("Segreta"));
        }

        [Fact]
        public void Db_AggiornamentoDallaVersione1()
        {
            // copia di un archivio nuovo riportata alla versione 1: senza la colonna wb e senza utenti
            CartellaGarvoRo.DbNuovo();
            // Builds a database at the current version, so the copy below starts from a full
            // schema.
            new Db(CartellaGarvoRo.PathDb);
            string dir1 = CartellaGarvoRo.PathDb + "1";
            Directory.CreateDirectory(dir1);
            File.Copy(Path.Combine(CartellaGarvoRo.PathDb, "garvoro.db"), Path.Combine(dir1, "garvoro.db"), true);
            using (SQLiteConnection cn = new SQLiteConnection("Data Source=" + Path.Combine(dir1, "garvoro.db")))
            {
                cn.Open();
                // Takes the copy back to version 1 by dropping the wb column and the Utente table
                // and setting versione to 1.
                new SQLiteCommand("ALTER TABLE Conf DROP COLUMN wb; DROP TABLE Utente; UPDATE Conf SET versione = 1", cn).ExecuteNonQuery();
            }

            // Opening the old copy must upgrade it to version 8, add wb with "0", keep the files
            // garvoro.db1 and garvoro.db7 next to it, and create the index idx_ingr_generale_id.
            Db db = new Db(dir1);
            Assert.Equal(8M, db.GetConfById(1).versione);
            Assert.Equal("0", db.GetConfById(1).wb);
            Assert.True(File.Exists(Path.Combine(dir1, "garvoro.db1")));
            Assert.True(File.Exists(Path.Combine(dir1, "garvoro.db7")));
            Assert.Equal(1L, Conta(db, "SELECT COUNT(*) FROM sqlite_master WHERE name = 'idx_ingr_generale_id'"));
        }

        /// <summary>
        /// Draws a 60x30 mm label at 5,5 mm on a gray bitmap, so any pixel the label does not paint
        /// stays gray.
        /// </summary>
        private static Bitmap Disegna(tiplogieEtichette tipo, DatiProdottiEtichette dpe)
        {
            FormatoEtichetta fe = new FormatoEtichetta("prova");
            fe.tipo_etichetta = tipo;
            fe.szFormato = new SizeF(60, 30);
            Bitmap b = new Bitmap(400, 200);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.Gray);
                // After this call, coordinates and sizes passed to the drawing code are in
                // millimetres, converted with the bitmap's DPI.
                LibEtichette.impostaMillimetri(g, GraphicsUnit.Pixel, g.DpiX);
                new LibEtichette().stampaEtichetta(fe, dpe, g, new PointF(5, 5), fe.szFormato, new coloreEtichetta(), false);
            }
            return b;
        }

        /// <summary>
        /// Punti del colore indicato, a meno della sfumatura dei bordi del testo
        /// </summary>
        private static int Conta(Bitmap b, Color c)
        {
            // A pixel counts when the sum of its channel differences from the colour is under 60.
            // For pure red, (230,20,10) gives 25+20+10=55 and counts, so softened text edges are
            // included.
            int n = 0;
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                {
                    Color p = b.GetPixel(x, y);
                    if (Math.Abs(p.R - c.R) + Math.Abs(p.G - c.G) + Math.Abs(p.B - c.B) < 60)
                        n++;
                }
            return n;
        }

        [Fact]
        public void LibEtichette_NormaleAllungataFrase()
        {
            foreach (tiplogieEtichette tipo in new[] { tiplogieEtichette.Normale, tiplogieEtichette.Allungata })
            {
                Bitmap b = Disegna(tipo, new DatiProdottiEtichette());
                // sfondo bianco sull'etichetta, prezzo rosso, descrizione blu; fuori resta grigio
                Assert.True(Conta(b, Color.White) > 0, tipo.ToString());
                Assert.True(Conta(b, Color.Red) > 0, tipo.ToString());
                Assert.True(Conta(b, Color.Blue) > 0, tipo.ToString());
                // The bottom-right corner of the 400x200 bitmap must still be gray, so nothing is
                // drawn past the label.
                Assert.Equal(Color.Gray.ToArgb(), b.GetPixel(399, 199).ToArgb());
            }

            // A personal product with no minsan and text in both price fields counts as a phrase.
            DatiProdottiEtichette frase = new DatiProdottiEtichette();
            frase.Personale = true;
            frase.minsan = "";
            frase.prezzoNazionale = frase.prezzoVendita = "Offerta del mese";
            Assert.True(frase.isFrase());
            Bitmap bf = Disegna(tiplogieEtichette.Allungata, frase);
            // la frase occupa l'etichetta, senza prezzo
            Assert.True(Conta(bf, Color.Blue) > 0);
            // A phrase is drawn in the description colour only, so no red price pixels may appear.
            Assert.Equal(0, Conta(bf, Color.Red));
        }

        [Fact]
        public void LibEtichette_EuroSettantaPercentoDelPrezzoSuEtichettaGrande()
        {
            FormatoEtichetta fe = new FormatoEtichetta("grande");
            fe.szFormato = new SizeF(200, 100);
            LibEtichette le = new LibEtichette();
            using (Bitmap b = new Bitmap(900, 500))
            using (Graphics g = Graphics.FromImage(b))
            {
                LibEtichette.impostaMillimetri(g, GraphicsUnit.Pixel, g.DpiX);
                le.stampaEtichetta(fe, new DatiProdottiEtichette(), g, new PointF(0, 0), fe.szFormato, new coloreEtichetta(), false);
            }
            // Reads the private fonts through reflection after a 200x100 mm label has been drawn.
            // The euro sign must be 0.7 times the price size, checked to two decimal places.
            System.Reflection.BindingFlags privato = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            Font prezzo = (Font)typeof(LibEtichette).GetField("fnPrezzo", privato).GetValue(le);
            Font euro = (Font)typeof(LibEtichette).GetField("fnEuro", privato).GetValue(le);
            Assert.Equal(0.7, euro.Size / prezzo.Size, 2);
        }

        [Fact]
        public void DatiProdottiEtichette_PrezzoEArray()
        {
            DatiProdottiEtichette d = new DatiProdottiEtichette();
            // By default the price is prezzoVendita. A value of "0" or "n.d." makes it fall back
            // to prezzoNazionale.
            Assert.Equal(d.prezzoVendita, d.prezzo);
            d.prezzoVendita = "0";
            Assert.Equal(d.prezzoNazionale, d.prezzo);
            d.prezzoVendita = "n.d.";
            Assert.Equal(d.prezzoNazionale, d.prezzo);

            d.prezzoVendita = "70,00";
            d.descrizioneUser = "Mia descrizione";
            // The array has ten text values, and a description entered by the user gets a leading
            // "~".
            Assert.Equal(new[] { "123456789", "~Mia descrizione", "123456789", "", "100,00", "70,00", "10,00", "KG", "1", "" }, d.array);
            d.Personale = true;
            d.numCopy = 2;
            // With Personale set, element 2 gets the "~" mark, and element 8 shows numCopy with
            // the same mark.
            Assert.Equal("~123456789", d.array[2]);
            Assert.Equal("~2", d.array[8]);
        }
    
        [Fact]
        public void Formati_ModificaNuovoElimina()
        {
            CartellaGarvoRo.DbNuovo();
            Db db = new Db(CartellaGarvoRo.PathDb);
            FormFormati ff = new FormFormati(db);
            ff.Show();
            ListBox lst = CartellaGarvoRo.Trova<ListBox>(ff, "lstFormati");
            // Selecting an existing format loads its values into the fields before they are edited
            // and saved.
            lst.SelectedItem = "Dymo 11354";
            long id = db.GetAllEtichetta().Find(et => et.Nome == "Dymo 11354").id;
            CartellaGarvoRo.Trova<TextBox>(ff, "txtWidth").Text = (52.5F).ToString();
            CartellaGarvoRo.Trova<TextBox>(ff, "txtDimensione").Text = "0,80";
            CartellaGarvoRo.Trova<Button>(ff, "btnSalva").PerformClick();
            Assert.Equal(52.5F, db.GetEtichettaById(id).width);
            Assert.Equal("0,80", db.GetEtichettaById(id).dimensione);

            CartellaGarvoRo.Trova<Button>(ff, "btnNuovo").PerformClick();
            CartellaGarvoRo.Trova<TextBox>(ff, "txtNome").Text = "Mia";
            CartellaGarvoRo.Trova<Button>(ff, "btnSalva").PerformClick();
            // After saving, the new format must be the selected item in the list and be stored
            // with a width of 45.
            Assert.Equal("Mia", (string)lst.SelectedItem);
            Assert.Contains(db.GetAllEtichetta(), et => et.Nome == "Mia" && et.width == 45);

            // Answers Yes to the confirmation window that the delete button opens.
            CartellaGarvoRo.Rispondi(m => m.DialogResult = DialogResult.Yes);
            CartellaGarvoRo.Trova<Button>(ff, "btnElimina").PerformClick();
            Assert.DoesNotContain(db.GetAllEtichetta(), et => et.Nome == "Mia");
            Assert.DoesNotContain("Mia", lst.Items.Cast<string>());
        }

        [Fact]
        public void Impostazioni_ApplicateAllaStampa()
        {
            CartellaGarvoRo.DbNuovo();
            Form1 f = new Form1();
            FormImpostazioni fi = new FormImpostazioni(f.db);
            fi.Show();
            CartellaGarvoRo.Trova<CheckBox>(fi, "chkBordo").Checked = true;
            CartellaGarvoRo.Trova<CheckBox>(fi, "chkBiancoNero").Checked = true;
            CartellaGarvoRo.Trova<Button>(fi, "btnOk").PerformClick();
            Conf c = f.db.GetConfById(1);
            // The settings are stored as "1"/"0" strings: border on, trim off, black and white on.
            Assert.Equal(new[] { "1", "0", "1" }, new[] { c.bordo, c.ritaglio, c.wb });

            // etichetta in bianco e nero con la cornice
            coloreEtichetta ce = f.coloriStampa();
            FormatoEtichetta fe = new FormatoEtichetta("prova");
            Bitmap b = new Bitmap(300, 150);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.Gray);
                LibEtichette.impostaMillimetri(g, GraphicsUnit.Pixel, g.DpiX);
                new LibEtichette().stampaEtichetta(fe, new DatiProdottiEtichette(), g, new PointF(5, 5), fe.szFormato, ce, false);
            }
            Assert.Equal(0, Conta(b, Color.Red) + Conta(b, Color.Blue));
            Assert.True(Conta(b, Color.Black) > 0);
            // cornice sul bordo alto dell'etichetta (5 mm, 19 punti)
            Assert.Contains(Enumerable.Range(17, 5), y => b.GetPixel(100, y).GetBrightness() < 0.3F);
        }

        [Fact]
        public void Colori_SchemaNuovoSalvatoEUltimoNonEliminabile()
        {
            // Deletes the saved colour file, so the dialog starts with a single scheme.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZENTEFENColoriEtichetteCfg.xml"));
            FormEtichColori fc = new FormEtichColori(new coloreEtichetta(true), true);
            fc.Show();
            ComboBox cmb = CartellaGarvoRo.Trova<ComboBox>(fc, "cmbSchemi");

            // l'unico schema non si elimina
            string avviso = null;
            // Records the title of the warning window and closes it, standing in for the user.
            CartellaGarvoRo.Rispondi(m => { avviso = m.Text; m.Close(); });
            CartellaGarvoRo.Trova<Button>(fc, "btnElimina").PerformClick();
            Assert.Equal("Impossibile eliminare", avviso);
            Assert.Single(cmb.Items);

            // Types "Verde" into the name window and confirms with OK.
            CartellaGarvoRo.Rispondi(m =>
            {
                ((ZENTEFEN.WIN.FormInputBox)m).txtNome.Text = "Verde";
                m.DialogResult = DialogResult.OK;
            });
            CartellaGarvoRo.Trova<Button>(fc, "btnNuovo").PerformClick();
            Assert.Equal("Verde", (string)cmb.SelectedItem);
            // The current scheme is indexed by label element; here the price colour is set to
            // green.
            fc.CurrentSchema[elemEtich.prezzo] = Color.Green;
            CartellaGarvoRo.Trova<CheckBox>(fc, "chkBordo").Checked = true;
            // l'anteprima ridisegnata non riporta indietro la casella
            CartellaGarvoRo.Trova<Panel>(fc, "pnlEtichetta").Refresh();
            Assert.True(CartellaGarvoRo.Trova<CheckBox>(fc, "chkBordo").Checked);
            CartellaGarvoRo.Trova<Button>(fc, "btnOk").PerformClick();

            // Loading from file must return both schemes, the first one and "Verde", with the
            // green price and the border setting kept.
            coloreEtichetta verde = schemiColoriEtich.Load()["Verde"];
            Assert.Equal(Color.Green.ToArgb(), verde.prezzo.ToArgb());
            Assert.True(verde.rettangolo);
            Assert.Equal(2, schemiColoriEtich.Load().Count);
        }

        [Fact]
        public void FormatiEtichette_SalvaECarica()
        {
            FormatiEtichette fe = new FormatiEtichette();
            FormatoEtichetta f = fe.Add("Scaffale");
            f.szFormato = new SizeF(70, 25);
            f.tipo_etichetta = tiplogieEtichette.BarcodePrezzo;
            f.fontst_minsan = FontStyle.Italic;
            // Saves the formats and reads them back with Load, so size, label type and minsan font
            // style must survive the round trip.
            fe.Save();

            FormatoEtichetta letto = FormatiEtichette.Load()["Scaffale"];
            Assert.Equal(new SizeF(70, 25), letto.szFormato);
            Assert.Equal(tiplogieEtichette.BarcodePrezzo, letto.tipo_etichetta);
            Assert.Equal(FontStyle.Italic, letto.fontst_minsan);
        }
    }
}
