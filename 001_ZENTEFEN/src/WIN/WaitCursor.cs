using System;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Cursore di attesa durante un'operazione lunga.
    /// </summary>
    public static class WaitCursor
    {
        /// <summary>
        /// Mostra il cursore di attesa finche' l'applicazione non torna inattiva.
        /// </summary>
        public static void Wait()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Tolto prima di aggiungerlo, cosi' due chiamate di fila non lo registrano due volte.
            Application.Idle -= Application_Idle;
            Application.Idle += Application_Idle;
        }

        private static void Application_Idle(object sender, EventArgs e)
        {
            Application.Idle -= Application_Idle;
            Cursor.Current = Cursors.Default;
        }
    }
}
