using QuadeLin.Ortak;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using static ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Plan;

/// <summary>
/// Çizimden okunan birimi, geometrinin metre cinsinden boyutuna bakarak denetler:
///  * Referans boy verilmişse, geometriyi bu boya en iyi oturtan aday birim önerilir.
///  * Referans yoksa, okunan boyut makul aralık [3,500] m içindeyse birim kabul edilir.
///  * Aralık dışındaysa, aralığa düşen adaylardan aralığın geometrik ortasına en yakını önerilir.
/// Öneri yalnız bilgidir; koordinatlar burada çevrilmez.
/// </summary>
public static class CizimBirimDenetimi
{
    /// <summary>Makul şantiye boyutu aralığı: [3,500] m.</summary>
    public const double MakulEnAzM = 3, MakulEnCokM = 500;
    /// <summary>Referansa göre önerilen birimin kabulü için boy/referans oranının (her iki yönde) bu çarpanın altında kalması gerekir.</summary>
    private const double OnayOyu = 1.6;
    /// <summary>Okunan birim, boy/referans oranı (her iki yönde) bu çarpanı aştığında referansla uyumsuz sayılır.</summary>
    private const double YakinlikReferansOnu = 3;

    public static readonly CizimBirimi[] Adaylar =
        { CizimBirimi.Metre, CizimBirimi.Santimetre, CizimBirimi.Milimetre, CizimBirimi.Inc, CizimBirimi.Ayak };

    /// <summary>
    /// Okunan birimi doğrular. <paramref name="referansBoyM"/> 0,5 m'den büyük verilmişse geometriyi bu boya en
    /// iyi oturtan aday, okunan birim referansla uyumsuz ve aday yeterince yakınsa önerilir. Referans yoksa okunan
    /// boyut makul aralıktaysa kabul edilir; değilse aralığa düşen en uygun aday önerilir.
    /// </summary>
    public static BirimDenetimSonucu Denetle(double hamGenislik, double hamYukseklik, CizimBirimi okunan,
        double? referansBoyM, string referansAdi = "")
    {
        var bilgi = new BirimDenetimSonucu { Okunan = okunan, Onerilen = okunan };
        var kutu = Math.Max(Math.Abs(hamGenislik), Math.Abs(hamYukseklik));
        bilgi.OkunanBoyM = kutu * okunan.MetreCarpani();
        bilgi.OnerilenBoyM = bilgi.OkunanBoyM;
        bilgi.ReferansBoyM = referansBoyM;
        bilgi.ReferansAdi = referansAdi;
        // A zero-sized box gives no scale. The method returns with Onerilen equal to Okunan, so
        // Suphe stays false.
        if (kutu <= 1e-9) { bilgi.Notlar.Add("DXF boş/çözümsüz geometri — birim denetimi yapılamadı."); return bilgi; }

        // A null reference, or one of 0.5 m or less, skips to the range check below.
        if (referansBoyM is > 0.5)
        {
            var r = referansBoyM.Value;
            // Mismatch is measured as |ln(size/reference)|, so being 10 times too large or too
            // small scores the same (about 2.30). The 1e-12 floor keeps Log away from zero.
            double karesel(CizimBirimi b) => Math.Abs(Math.Log(Math.Max(1e-12, kutu * b.MetreCarpani() / r)));
            var en = Adaylar.OrderBy(karesel).First();
            var okunanK = karesel(okunan);
            var enK = karesel(en);
            // A different unit is suggested only if the read unit is off by more than 3 times (ln
            // 3 ≈ 1.10) and the best unit is within 1.6 times (ln 1.6 ≈ 0.47). For example, a box
            // of 12000 read as metres against a 12 m reference scores 6.9, millimetres score 0, so
            // millimetres are suggested. A mismatch between these bounds keeps the read unit.
            if (en != okunan && okunanK > Math.Log(YakinlikReferansOnu) && enK < Math.Log(OnayOyu))
            {
                bilgi.Onerilen = en;
                bilgi.OnerilenBoyM = kutu * en.MetreCarpani();
                bilgi.Notlar.Add(OrtakDil.K("DXF '{0}' birimine göre geometri {1:F1} m okuyor, ama '{2}' {3:F1} m — birim {4} ok. {5:F1} m.",
                    okunan.Ad(), bilgi.OkunanBoyM, referansAdi, r, en.Ad().ToUpperInvariant(), bilgi.OnerilenBoyM));
            }
            else
                bilgi.Notlar.Add(OrtakDil.K("DXF '{0}' birimine göre geometri {1:F1} m okuyor; '{2}' {3:F1} m — okunan birim eldeki referansla eşleşiyor.",
                    okunan.Ad(), bilgi.OkunanBoyM, referansAdi, r));
            return bilgi;
        }

        // Both bounds are inclusive.
        if (bilgi.OkunanBoyM >= MakulEnAzM && bilgi.OkunanBoyM <= MakulEnCokM)
        { bilgi.Notlar.Add(OrtakDil.K("DXF birimi '{0}' ⇒ geometri {1:F1} m (makul aralık [{2},{3}] m içinde).", okunan.Ad(), bilgi.OkunanBoyM, MakulEnAzM, MakulEnCokM)); return bilgi; }

        // Makul aralığın geometrik ortası: aralığa düşen adaylardan buna en yakını önerilir.
        var log10 = Math.Sqrt(MakulEnAzM * MakulEnCokM);
        // The geometric middle of [3,500] is √1500 ≈ 38.7 m. In log distance, 10 m and 150 m are
        // about equally close to it (about 1.35 each).
        var adaylar = Adaylar.Where(b => { var m = kutu * b.MetreCarpani(); return m >= MakulEnAzM && m <= MakulEnCokM; })
            .OrderBy(b => Math.Abs(Math.Log(kutu * b.MetreCarpani() / log10))).ToList();
        // With no unit in range, the read unit is kept and Suphe stays false.
        if (adaylar.Count == 0)
        { bilgi.Notlar.Add(OrtakDil.K("Birim '{0}' olarak okunuyor ⇒ geometri {1:F1} m — hiçbir birim makul aralık [{2},{3}] m içine düşmüyor; tehlikeli (veya modelle alakasız çizim).", okunan.Ad(), bilgi.OkunanBoyM, MakulEnAzM, MakulEnCokM)); return bilgi; }
        bilgi.Onerilen = adaylar[0];
        bilgi.OnerilenBoyM = kutu * adaylar[0].MetreCarpani();
        bilgi.Notlar.Add(OrtakDil.K("DXF birimi '{0}' ⇒ geometri {1:F1} m — alışılmış şantiye boyutu [{2},{3}] m dışı; en yakın birimi {4} ⇒ {5:F1} m.",
            okunan.Ad(), bilgi.OkunanBoyM, MakulEnAzM, MakulEnCokM, adaylar[0].Ad().ToUpperInvariant(), bilgi.OnerilenBoyM));
        return bilgi;
    }
}

/// <summary>Boyut denetiminin sonucu: okunan ve önerilen birim, metre cinsinden boyutlar ve notlar.</summary>
public sealed class BirimDenetimSonucu
{
    public CizimBirimi Okunan { get; set; }
    public CizimBirimi Onerilen { get; set; }
    /// <summary>
    /// This is true whenever some other unit was suggested.
    /// </summary>
    public bool Suphe => Onerilen != Okunan;
    public double OkunanBoyM { get; set; }
    public double OnerilenBoyM { get; set; }
    /// <summary>Referans boyun metre karşılığı; verilmemişse null.</summary>
    public double? ReferansBoyM { get; set; }
    /// <summary>Referansın adı (ör. eksen metni).</summary>
    public string ReferansAdi { get; set; } = "";
    public List<string> Notlar { get; } = new();
}
