namespace ZeminIyilestirme.Ui;

/// <summary>
/// Texts of the plan canvas. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class IcerikSozlugu
{
    internal static string AlanGirisEtiket => string.Empty;
    internal static string Birim => string.Empty;
    internal static string BodrumEtiket => string.Empty;
    internal static string BosYaz => string.Empty;
    internal static string CanliTasi => string.Empty;
    internal static string CekmeAlaniMahiyetti => string.Empty;
    internal static string CekmeYazisi => string.Empty;
    internal static string CizimBasladi => string.Empty;
    internal static string CizimEngelli => string.Empty;
    internal static string CizimVeriYok => string.Empty;
    internal static string DogruSecErisimleri => string.Empty;
    internal static string DurumImleciMetinleri => string.Empty;
    internal static string DurumIsari => string.Empty;
    internal static string EklenemediKolon => string.Empty;
    internal static string EklenemediKolon2 => string.Empty;
    internal static string EklenemediMetin => string.Empty;
    internal static string ElleCizimIptali => string.Empty;
    internal static string GeriAlindiPlan => string.Empty;
    internal static string GirisTemelAlani => string.Empty;
    internal static string Karekok => string.Empty;
    internal static string KesisenCokgenKonum => string.Empty;
    internal static string KoordinatAyraci => string.Empty;
    internal static string KoordinatBicimi => string.Empty;
    internal static string NizamYazisi => string.Empty;
    internal static string NoktaIslemiNet => string.Empty;
    internal static string NoktaSonucu => string.Empty;
    internal static string NoktaYazisi => string.Empty;
    internal static string NotAyrimi => string.Empty;
    internal static string OlcuBicimi => string.Empty;
    internal static string PlanEtiketFontu => string.Empty;
    internal static string SecimIpucuCizgi => string.Empty;
    internal static string SecimIpucuEkle => string.Empty;
    internal static string SecimIpucuElle => string.Empty;
    internal static string SecimIpucuKenar => string.Empty;
    internal static string SecimIpucuSec => string.Empty;
    internal static string ShiftBasil => string.Empty;
    internal static string SilinenNoktaOnEki => string.Empty;
    internal static string SilinmisKolonSonucu => string.Empty;
    internal static string TEkrarlandiPlasi => string.Empty;
    internal static string ToplamSilinenMetni => string.Empty;
    internal static string YolYazisi => string.Empty;
}
