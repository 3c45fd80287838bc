/*
 * The module's window texts come from parameterless static methods, each returning string.Empty on
 * every call. They share the partial class Dil with the Tr flag, but none of them reads it, so the
 * result is the same whichever language OrtakDil reports. Callers get a non-null value they can
 * concatenate or show without a null check.
 */
namespace ZeminIyilestirme;

/// <summary>
/// Interface texts of the module's window. Their texts are in no file of this repository, so every
/// member serves an empty string.
/// </summary>
internal static partial class Dil
{
    /// <summary>
    /// These are methods rather than properties, so each call runs at its call site with no
    /// caching. None takes arguments, so any values a message needs must be joined by the caller.
    /// </summary>
    internal static string AlanOzetiAyirici() => string.Empty;
    internal static string AlanYokUyarisi() => string.Empty;
    internal static string BilgiBaslik() => string.Empty;
    internal static string BirimCm() => string.Empty;
    internal static string Bolucu() => string.Empty;
    internal static string BrutAlanEtiketi() => string.Empty;
    internal static string CekmeUygulandi() => string.Empty;
    internal static string CizimBaslik() => string.Empty;
    internal static string CizimTemelSilinsin() => string.Empty;
    internal static string ElemanOlcusuBaslik() => string.Empty;
    internal static string IcAgAralikXBaslik() => string.Empty;
    internal static string IcAgAralikYBaslik() => string.Empty;
    internal static string IcAgCapBaslik() => string.Empty;
    internal static string IcAgMetni() => string.Empty;
    internal static string IcAgTipiBaslik() => string.Empty;
    internal static string IcAgUcgen() => string.Empty;
    internal static string IcAgUcgenKenarBaslik() => string.Empty;
    internal static string Kare() => string.Empty;
    internal static string KazikCapiBaslik() => string.Empty;
    internal static string KenarEki() => string.Empty;
    internal static string KullanilabilirAlanGecersiz() => string.Empty;
    internal static string KuralIcinAlanGerekli() => string.Empty;
    internal static string MetreEki() => string.Empty;
    internal static string MetrekareEki() => string.Empty;
    internal static string ModSatiriSilinen() => string.Empty;
    internal static string NetAlanEtiketi() => string.Empty;
    internal static string Nokta() => string.Empty;
    internal static string NotAyirici() => string.Empty;
    internal static string OncedenUret() => string.Empty;
    /// <summary>
    /// SayiBicimi, YaziTipi, BirimCm, MetreEki and MetrekareEki return a zero-length string like
    /// the rest, so anything built from them gets no text from this class.
    /// </summary>
    internal static string SayiBicimi() => string.Empty;
    internal static string SeritKarelaj() => string.Empty;
    internal static string TasirmaUygulandi() => string.Empty;
    internal static string TemelCizim() => string.Empty;
    internal static string TemelTumuTemizlenirHaVazgecerSecenegiyleIptalEditinAlanArazikotuTemel() => string.Empty;
    internal static string TemelZincirGecersiz() => string.Empty;
    internal static string TemelZincirGecersizSon() => string.Empty;
    internal static string TemizleBaslik() => string.Empty;
    internal static string Ucgen() => string.Empty;
    internal static string Uyari() => string.Empty;
    internal static string YaziTipi() => string.Empty;
}
