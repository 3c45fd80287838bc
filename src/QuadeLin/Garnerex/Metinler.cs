// Text table of the seepage module: its texts are in no file of this repository, so every
// accessor serves an empty string. Members that the code uses as codes in
// switch patterns or comparisons are constants holding their own name, so that they stay distinct.
namespace QuadeLin.Garnerex;

/// <summary>
/// Holds message and label texts for the seepage checks as parameterless methods, plus nine
/// compile-time constants at the end; no member keeps state, so calls may come in any order.
/// </summary>
internal static class Metinler
{
    /// <summary>
    /// Both lookups take an integer key and ignore it: any kimlik, including zero or a negative
    /// value, yields an empty string, so the key decides nothing about the result.
    /// </summary>
    public static string AlVarsayilan(int kimlik) => string.Empty;
    public static string Al(int kimlik) => string.Empty;
    /// <summary>
    /// Each validation message from here down returns string.Empty, so joining several of them into
    /// one warning text also yields an empty string.
    /// </summary>
    public static string TabakaYok() => string.Empty;
    public static string GenislikGecersiz() => string.Empty;
    public static string KaziGecersiz() => string.Empty;
    public static string KaziKenaraDegiyor() => string.Empty;
    public static string PerdeGenislikDisinda() => string.Empty;
    public static string PerdeKaziIcinde() => string.Empty;
    public static string PerdeBoyuSifir() => string.Empty;
    public static string PerdeAltiKirpildi() => string.Empty;
    public static string ZeminYuzeyi() => string.Empty;
    public static string OrtakSuYuzeyi() => string.Empty;
    public static string SuKotlariAraziUstunde() => string.Empty;
    public static string SolSuYuzeyi() => string.Empty;
    public static string SagSuYuzeyi() => string.Empty;
    public static string TabakaUstteKaldi() => string.Empty;
    public static string KaziTabani() => string.Empty;
    public static string PerdeDerinligiKullanilmadi() => string.Empty;
    public static string PerdeUcuKirpildi() => string.Empty;
    public static string SolKaziPerdesi() => string.Empty;
    public static string SagKaziPerdesi() => string.Empty;
    public static string IcSuKirpildi() => string.Empty;
    public static string KaziIciSu() => string.Empty;
    public static string KaziIciSuBilgisi() => string.Empty;
    // Flow-regime codes of the option table (AyarKaydi.AkisRejimi), compared with the project's.
    public static string RejimDoygun() => uj.wa.jO();
    /// <summary>
    /// RejimDoygun above and this accessor are the only two in the class whose result does not come
    /// from string.Empty; this one forwards whatever uj.wa.jC() returns.
    /// </summary>
    public static string RejimSerbestYuzey() => uj.wa.jC();
    /// <summary>
    /// These two regime-change texts return string.Empty like the messages around them, unlike the
    /// two codes just above.
    /// </summary>
    public static string RejimIcSuIcinDegisti() => string.Empty;
    public static string RejimKaziYuzuIcinDegisti() => string.Empty;
    public static string Ozet() => string.Empty;
    public static string AcikKaziBilgisi() => string.Empty;
    public static string PerdeliKaziBilgisi() => string.Empty;
    public static string PerdeBoyuYokBilgisi() => string.Empty;
    public static string SerbestPerdeBilgisi() => string.Empty;
    public static string TabakaSuKotuBilgisi() => string.Empty;
    public static string SabitYukYok() => string.Empty;
    public static string AraziNoktasiYetersiz() => string.Empty;
    public static string TabanAraziUstunde() => string.Empty;
    public static string SolSinir() => string.Empty;
    public static string SolSizmaYuzu() => string.Empty;
    public static string SagSinir() => string.Empty;
    public static string SagSizmaYuzu() => string.Empty;
    public static string TarafSol() => string.Empty;
    public static string TarafSag() => string.Empty;
    public static string AraziSizmaYuzu() => string.Empty;
    /// <summary>
    /// The Akissiz texts come as two parallel sets of five, the second set carrying the En suffix;
    /// both sets return string.Empty.
    /// </summary>
    public static string AkissizOnEk() => string.Empty;
    public static string AkissizIkiYan() => string.Empty;
    public static string AkissizSol() => string.Empty;
    public static string AkissizSag() => string.Empty;
    public static string AkissizSonEk() => string.Empty;
    public static string AkissizOnEkEn() => string.Empty;
    public static string AkissizIkiYanEn() => string.Empty;
    public static string AkissizSolEn() => string.Empty;
    public static string AkissizSagEn() => string.Empty;
    public static string AkissizSonEkEn() => string.Empty;
    public static string SuAltiYuzeyBilgisi() => string.Empty;
    public static string RejimSizmaYuzuIcinDegisti() => string.Empty;
    public static string RenvefenOzet() => string.Empty;
    public static string KaziSolYuzu() => string.Empty;
    public static string KaziSagYuzu() => string.Empty;
    /// <summary>
    /// From here to the end the texts are const fields rather than methods, so each value is copied
    /// into every calling site at compile time; all nine hold the same empty string, so comparing
    /// any two with == gives true.
    /// </summary>
    public const string Sizma_SiniriAgHatasi = "";
    public const string Sizma_AgNoktaSiniri = "";
    public const string Sizma_AgUretiliyorN = "";
    public const string Sizma_ZorunluNokta = "";
    public const string Sizma_GecirimsizCizgiEksendenUzak = "";
    public const string Sizma_GecirimsizCizgiBolnur = "";
    public const string Sizma_AgPerdeyiKesti = "";
    public const string Sizma_AgSinir = "";
    public const string Sizma_AgMalzemesiz = "";
}
