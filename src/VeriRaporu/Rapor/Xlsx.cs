/*
 * Holds one worksheet in memory as a name, rows of cell objects and charts that refer to sheet
 * columns by index.
 */
namespace VeriRaporu.Rapor;

public sealed class XlsxSayfa
{
    public string Ad { get; set; } = "Sayfa1";

    public List<object[]> Satirlar { get; } = [];

    public void Satir(params object[] hucreler) => Satirlar.Add(hucreler);

    public List<XlsxGrafik> Grafikler { get; } = [];

    /// <summary>
    /// Takes one category column and any number of series columns; it checks no index against the
    /// rows.
    /// </summary>
    public void GrafikEkle(string baslik, string xBaslik, string yBaslik, int kategoriSutun, params int[] seriSutunlari)
        => Grafikler.Add(new XlsxGrafik(baslik, xBaslik, yBaslik, kategoriSutun, seriSutunlari));
}

public sealed record XlsxGrafik(string Baslik, string XBaslik, string YBaslik, int KategoriSutun, int[] SeriSutunlari);
