using System.Collections.Generic;

namespace QuadeLin.Garnerex.Fem;

/// <summary>Zaman adımlarının birinde kaydedilen sızma sonucu.</summary>
public sealed class ZamanAni
{
    /// <summary>Zaman (gün).</summary>
    public double ZamanGun { get; set; }
    /// <summary>
    /// Starts as an empty result, so a newly created time step never holds null here. The public
    /// setter can still replace it, including with null.
    /// </summary>
    public SizmaSonucu Sonuc { get; set; } = new();
}

/// <summary>Zaman bağımlı konsolidasyon çözümü sonucu.</summary>
public sealed class ZamanSonucu
{
    /// <summary>
    /// Defaults to false, so a result whose flag is never set reads as a failed solution. Other
    /// fields such as the water level or the 95 % time then stay NaN or empty rather than holding
    /// zeros.
    /// </summary>
    public bool Basarili { get; set; }
    /// <summary>
    /// Starts empty, so notes can be appended without a null check. An empty list means no notes
    /// were recorded.
    /// </summary>
    public List<string> Notlar { get; set; } = new();

    /// <summary>Başlangıçtaki su kotu (m).</summary>
    public double BaslangicSuKotuM { get; set; } = double.NaN;

    /// <summary>Zaman adımlarındaki sonuçlar.</summary>
    public List<ZamanAni> Anlar { get; set; } = new();

    /// <summary>(zaman_gun, [(bolum_adi, debi)]) — CSV yazımına uygun debi dizisi.</summary>
    public List<(double zaman, List<(string bolum, double debi)> bolum_debileri)> DebiSerisi { get; set; } = new();

    /// <summary>(zaman_gun, [değerler]) — izleme noktalarının değer serisi.</summary>
    public List<(double zaman, List<double> nokta_degerleri)> IzlemeSerisi { get; set; } = new();

    /// <summary>İzleme noktaları ve etiketleri.</summary>
    public List<(double indeks, double tam_eleman, string etiket)> IzlemeNoktalari { get; set; } = new();

    /// <summary>Son kararlı durum — son zaman anında.</summary>
    public SizmaSonucu? Kararli { get; set; }

    /// <summary>Başlangıç durumu (t=0).</summary>
    public SizmaSonucu? Baslangic { get; set; }

    /// <summary>95%-konsolidasyonuna ulaşma süresi (gün) — tahmini.</summary>
    public double Yuzde95SuresiGun { get; set; } = double.NaN;

    /// <summary>Toplam zaman adımı sayısı.</summary>
    public int ToplamAdim { get; set; }

    /// <summary>Su dengesi kontrolü (kütle korunumu) — son zaman adımında.</summary>
    public SuDengesi? Denge { get; set; }
}

/// <summary>Su dengesi kontrolü.</summary>
public sealed class SuDengesi
{
    /// <summary>Uygulanan toplam debi (m³/gün).</summary>
    public double UygulananM3M { get; set; }

    /// <summary>Atmosferden giren debi (m³/gün).</summary>
    public double AtmosferGirenM3M { get; set; }

    /// <summary>Yüzey akışı (m³/gün).</summary>
    public double YuzeyAkisiM3M { get; set; }

    /// <summary>Buharlaşma eksiği (m³/gün).</summary>
    public double BuharlasmaEksigiM3M { get; set; }

    /// <summary>Sınırdaki net debi (m³/gün).</summary>
    public double SinirNetM3M { get; set; }

    /// <summary>Sabit debi (m³/gün).</summary>
    public double SabitDebiM3M { get; set; }

    /// <summary>Depolama değişimi (m³/gün).</summary>
    public double DepolamaDegisimiM3M { get; set; }

    /// <summary>Bağıl hata (%).</summary>
    public double BagilHata { get; set; }
}
