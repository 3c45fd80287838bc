namespace KazikTemelleri.Proje;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class YerellesmisMetinler
{
    // The design-code scope identifier that HesapAyarlari fixes (ITasarimYonetmeligiSahibi.YonetmelikKapsami).
    public static string TasarimYonetmeligi => QuadeLin.Ortak.YonetmelikKapsami.Kazik;
}
