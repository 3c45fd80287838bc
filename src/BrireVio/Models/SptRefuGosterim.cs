using System;
using System.Globalization;

namespace BrireVio.Models
{
    /// <summary>
    /// SPT'de REFÜ GÖSTERİM metinleri — tek doğruluk noktası.
    /// Refü olan satırda vuruş sayısı yerine "R" yazılır.
    /// </summary>
    internal static class SptRefuGosterim
    {
        internal const string Isaret = "R";

        /// <summary>Vuruş metni: refü ise "R".</summary>
        internal static string VurusMetni(bool refu, int vurus) =>
            refu ? Isaret : vurus.ToString(CultureInfo.InvariantCulture);

        /// <summary>Ham satır düzenleme metni: refü ise "R".</summary>
        internal static string VurusMetniHam(bool refu, object? hamDeger)
        {
            if (refu) return Isaret;
            return hamDeger is null
                ? string.Empty
                : (Convert.ToString(hamDeger, CultureInfo.CurrentCulture) ?? string.Empty);
        }

        /// <summary>Etkin N metni: refü ise "R (N)".</summary>
        internal static string EtkinNMetni(bool refu, decimal etkinN) =>
            refu
                ? string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##})", Isaret, etkinN)
                : etkinN.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
