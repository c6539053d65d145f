using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Splash della libreria.
    /// </summary>
    public static class SplashScreen
    {
        /// <summary>
        /// Splash mostrato, null quando non ce n'e' uno.
        /// </summary>
        private static Form frmSplash;

        /// <summary>
        /// Chiude lo splash della libreria se e' mostrato.
        /// </summary>
        public static void CloseForm()
        {
            if (frmSplash != null)
            {
                frmSplash.Close();
                frmSplash = null;
            }
        }
    }
}
