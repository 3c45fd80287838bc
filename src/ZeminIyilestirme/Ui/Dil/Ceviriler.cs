namespace ZeminIyilestirme.UI.Dil;

/// <summary>
/// Text table of the analysis notes, read by key. Its texts are in no file of this repository,
/// so every key serves an empty string.
/// </summary>
internal static class Ceviriler
{
    internal static string OtrAlanYok => string.Empty;
    internal static string OtrOncekiOturmaYok => string.Empty;
    internal static string OtrDaginaMuh => string.Empty;
    internal static string OtrFarkYontemi => string.Empty;

    internal static class Oturma
    {
        internal static string OtrModulOrani => string.Empty;
        internal static string OtrPaylasimYok => string.Empty;
        internal static string OtrKapasiteYetersiz => string.Empty;
        internal static string OtrKapasiteSiniri => string.Empty;
        internal static string OtrOturmaAzaltimi => string.Empty;
        internal static string OtrIyilestirilmisBolge => string.Empty;
        internal static string OtrBolgesizZemin => string.Empty;
        internal static string OtrAlanOzeti => string.Empty;
        internal static string OtrBoussinesqTabak => string.Empty;
        internal static string OtrJakin75deg => string.Empty;
        internal static string OtrBolgesindeOran => string.Empty;
        internal static string OtrEsdegerKolonPaylasim => string.Empty;
        internal static string OtrRijitlikOzet => string.Empty;
    }

    internal static class Sivillasma
    {
        internal static string SvSvRVAR => string.Empty;
        internal static string SvSvRYOK => string.Empty;
        internal static string SvUnsvRDurVisu => string.Empty;
    }

    internal static class Iyilestirme
    {
        internal static string IyKgBaez => string.Empty;
        internal static string IyKgRayamajhi => string.Empty;
        internal static string IyKgAraDeger => string.Empty;
        internal static string IyKgHibrit => string.Empty;
        internal static string IyArKolon => string.Empty;
        internal static string IyArBolge => string.Empty;
        internal static string IyArTanimToplam => string.Empty;
        internal static string IyArTanimKarelaj => string.Empty;
        internal static string IyArTanimKolon => string.Empty;
    }
}
