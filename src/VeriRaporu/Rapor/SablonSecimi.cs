/*
 * Mutable option bag holding BolumKodlari, header and footer strings, two flags that default to
 * true, a LogSunumu value and optional FirmaKaliplari.
 */
namespace VeriRaporu.Rapor;

public sealed class SablonSecimi
{
    public List<string> BolumKodlari { get; set; } = new();
    public string KurumBasligi { get; set; } = "";
    public string AltBilgi { get; set; } = "";
    public bool TebligNotlariYaz { get; set; } = true;
    public bool EklerAyriSayfa { get; set; } = true;

    public LogSunumu LogSunumu { get; set; }

    public bool MetinKaliplariniGom { get; set; }
    public IReadOnlyDictionary<string, string> FirmaKaliplari { get; set; }
}
