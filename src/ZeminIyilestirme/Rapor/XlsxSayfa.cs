namespace ZeminIyilestirme.Rapor;

/// <summary>XLSX çıktısı için bir sayfa: adı ve hücre satırları.</summary>
public sealed class XlsxSayfa
{
    public string Ad { get; set; } = "Sayfa";
    public List<object?[]> Satirlar { get; } = new();
    /// <summary>
    /// Each call appends one row. A call with no arguments adds an empty spacer row.
    /// </summary>
    public void Satir(params object?[] hucreler) => Satirlar.Add(hucreler);

    /// <summary>Charts described on this sheet (the pile report adds them); the record is the data report's.</summary>
    public List<VeriRaporu.Rapor.XlsxGrafik> Grafikler { get; } = [];

    public void GrafikEkle(string baslik, string xBaslik, string yBaslik, int kategoriSutun, params int[] seriSutunlari)
        => Grafikler.Add(new VeriRaporu.Rapor.XlsxGrafik(baslik, xBaslik, yBaslik, kategoriSutun, seriSutunlari));
}
