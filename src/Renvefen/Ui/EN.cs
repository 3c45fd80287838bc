/*
 * Serves the texts read through EN as 73 static, get-only properties, each of which returns
 * string.Empty, so every member yields the same non-null, zero-length value whichever one is read.
 */
namespace Renvefen.Ui;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class EN
{
    /// <summary>
    /// Each getter is expression-bodied. It keeps no field, needs no setup before the first read,
    /// and computes its value anew on every access, which for all of these members is string.Empty.
    /// The static class has no constructor or state whose order could matter, and being internal it
    /// is visible across this assembly and to no other.
    /// </summary>
    internal static string AciklayacakSonucYok => string.Empty;
    /// <summary>
    /// Because the value has zero length, a check such as string.IsNullOrEmpty or Length &gt; 0
    /// treats the member as absent. Concatenating it adds nothing to the other parts, and passing
    /// it as the format to string.Format returns an empty string whatever arguments follow.
    /// </summary>
    internal static string Ad => string.Empty;
    internal static string AramaBasligi => string.Empty;
    internal static string AramaDus => string.Empty;
    internal static string AramaKalitesi => string.Empty;
    internal static string AramaYuksek => string.Empty;
    internal static string BantDegistir => string.Empty;
    internal static string BantGoster => string.Empty;
    internal static string BantHic => string.Empty;
    internal static string BantNotu => string.Empty;
    internal static string BantTitle => string.Empty;
    internal static string BilC => string.Empty;
    internal static string Bilgi => string.Empty;
    internal static string Bilinmeyen => string.Empty;
    internal static string BilPhi => string.Empty;
    internal static string Calisiyor => string.Empty;
    internal static string Calistir => string.Empty;
    internal static string CiftKabul => string.Empty;
    internal static string CiftSec => string.Empty;
    internal static string CikisX => string.Empty;
    internal static string CMaks => string.Empty;
    internal static string DenemeHata => string.Empty;
    internal static string DenemeKesiti => string.Empty;
    internal static string DenemeSonucYok => string.Empty;
    internal static string DenemeYuzeyYok => string.Empty;
    internal static string DerinlikVar => string.Empty;
    internal static string Dogrula => string.Empty;
    internal static string DogrulamaBasligi => string.Empty;
    internal static string DogrulamaSonucu => string.Empty;
    internal static string Dogrulaniyor => string.Empty;
    internal static string Etaplar => string.Empty;
    internal static string GeriCikti => string.Empty;
    internal static string GerilmeNotu => string.Empty;
    internal static string GirisCikisAyni => string.Empty;
    internal static string GirisX => string.Empty;
    internal static string HataDurum => string.Empty;
    internal static string HataMesaji => string.Empty;
    internal static string Hedef => string.Empty;
    internal static string HedefBasligi => string.Empty;
    internal static string HedefDk => string.Empty;
    internal static string HedefGk => string.Empty;
    internal static string Hedefler => string.Empty;
    internal static string HedefSecim => string.Empty;
    internal static string Iptal => string.Empty;
    internal static string IptalEdildi => string.Empty;
    internal static string IptalKapat => string.Empty;
    internal static string Kapat => string.Empty;
    internal static string KesitModelYok => string.Empty;
    internal static string LabAd => string.Empty;
    internal static string LabTitle => string.Empty;
    internal static string Malzeme => string.Empty;
    internal static string MalzemeSecilmedi => string.Empty;
    internal static string MesajBasligi => string.Empty;
    internal static string ModelAcik => string.Empty;
    internal static string ModelYok => string.Empty;
    internal static string NoktaSure => string.Empty;
    internal static string NotSolver => string.Empty;
    internal static string Ozet => string.Empty;
    internal static string OzetYok => string.Empty;
    internal static string PhiAdim => string.Empty;
    internal static string PhiBas => string.Empty;
    internal static string PhiSon => string.Empty;
    internal static string Rapor => string.Empty;
    internal static string RaporBaslik => string.Empty;
    internal static string SaveErr => string.Empty;
    internal static string SaveOk => string.Empty;
    internal static string Sonuclar => string.Empty;
    internal static string Tamamlandi => string.Empty;
    internal static string TamamRapor => string.Empty;
    internal static string Taslak => string.Empty;
    internal static string Ulasilmadi => string.Empty;
    internal static string Uygulandi => string.Empty;
    /// <summary>
    /// No code here depends on the order of the members. Callers bind to each name at compile time,
    /// so renaming one breaks its readers, while reordering or adding members changes no value.
    /// </summary>
    internal static string UygulaSoru => string.Empty;
}
