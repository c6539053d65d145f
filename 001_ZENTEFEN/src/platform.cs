using System;

namespace ZENTEFEN
{
    /// <summary>
    /// x32 is 0, so it is the default of an unassigned platform value.
    /// </summary>
    public enum platform
    {
        x32 = 0,
        x64 = 1
    }

    /// <summary>
    /// Piattaforma del processo in esecuzione.
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Restituisce la piattaforma del processo corrente.
        /// </summary>
        /// <returns>platform.x64 in un processo a 64 bit, altrimenti platform.x32</returns>
        public static platform GetPlatform()
        {
            return Environment.Is64BitProcess ? platform.x64 : platform.x32;
        }
    }
}
