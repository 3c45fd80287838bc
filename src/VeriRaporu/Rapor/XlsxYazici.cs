namespace VeriRaporu.Rapor;

/// <summary>
/// Düz tablo sayfalarını (<see cref="XlsxSayfa"/>) xlsx olarak yazar: her sayfa stilli sayfaya
/// çevrilip <see cref="StilliXlsx"/> ile yazılır.
/// </summary>
public static class XlsxYazici
{
    public static void Kaydet(string yol, IEnumerable<XlsxSayfa> sayfalar)
        => StilliXlsx.Kaydet(yol, sayfalar.Select(s => VeriRaporuExcelStilli.TablodanSayfa(s)).ToList());
}
