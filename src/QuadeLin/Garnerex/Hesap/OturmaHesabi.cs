/*
 * Estimates ground settlement along a cross-section caused by the change from an initial water
 * level to the pore pressures of a seepage result. `Hesapla` places stations across the model
 * outline, walks each station downward in thin slices, and sums elastic and/or consolidation
 * compression according to the chosen method. It stores each result in an `OturmaIstasyonu` inside
 * an `OturmaSonucu`, which can later interpolate settlement at any x through `SMm`.
 * `ToplamGerilmeDegisimi`, `UstKesit` and `UstKot` share the sorted layers and the section through
 * a `Goruntunun` value that `Hesapla` fills before the station loop.
 */
namespace QuadeLin.Garnerex.Hesap;

using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Fem;

/// <summary>Kesit üzerindeki bir oturma istasyonu ve sonucu.</summary>
public sealed class OturmaIstasyonu
{
    /// <summary>
    /// Station position along the section, in the same x units as the model outline.
    /// </summary>
    public double X { get; set; }
    /// <summary>
    /// Ground-surface level at this station, taken from `UstKot`.
    /// </summary>
    public double UstKotM { get; set; }
    /// <summary>Komşu yapının temel kotu (m); yalnızca bunun altındaki zemin oturmaya katılır. NaN: yok.</summary>
    private double temelKotuM = double.NaN;
    public double TemelKotuM
    {
        get => temelKotuM;
        set => temelKotuM = value;
    }

    /// <summary>Elastik (kum) sıkışma toplamı (mm, pozitif aşağı).</summary>
    private double elastikMm = double.NaN;
    public double ElastikMm
    {
        get => elastikMm;
        set => elastikMm = value;
    }

    /// <summary>Konsolidasyon sıkışma toplamı (mm, pozitif aşağı).</summary>
    private double konsolidasyonMm = double.NaN;
    public double KonsolidasyonMm
    {
        get => konsolidasyonMm;
        set => konsolidasyonMm = value;
    }

    /// <summary>Seçili yönteme göre birleşik oturma (mm) — profil/şema için burası okunur.</summary>
    private double secilenMm = double.NaN;
    public double SecilenMm
    {
        get => secilenMm;
        set => secilenMm = value;
    }
    /// <summary>
    /// Largest effective-stress increase (kPa) among slices that reached the compression step, so
    /// slices above a foundation level are excluded; it starts at 0 and therefore never drops below
    /// 0.
    /// </summary>
    public double EnBuyukDeltaSigmaKpa { get; set; }
    /// <summary>(tabaka adı, elastik mm, konsolidasyon mm) dökümü.</summary>
    private System.Collections.Generic.List<(string Ad, double ElastikMm, double KonsolidasyonMm)> katkilar = new();
    public System.Collections.Generic.List<(string Ad, double ElastikMm, double KonsolidasyonMm)> Katkilar
    {
        get => katkilar;
        set => katkilar = value;
    }
}

/// <summary>Dışarıya oturma sonucu; <see cref="SMm"/> her X'te istenen yönteme göre seçilen değeri verir.</summary>
public sealed class OturmaSonucu
{
    /// <summary>
    /// Set true only when at least one station ends with a non-NaN `SecilenMm`; early returns leave
    /// it false.
    /// </summary>
    private bool basarili;
    public bool Basarili
    {
        get => basarili;
        set => basarili = value;
    }
    /// <summary>Hesabın yapıldığı yöntem kodu (<see cref="GarnerexMotoru.YontemElastik"/> vb.).</summary>
    private string yontem = CevrilebilirMetin.Bos;
    public string Yontem
    {
        get => yontem;
        set => yontem = value;
    }
    private double baslangicSuKotuM;
    public double BaslangicSuKotuM
    {
        get => baslangicSuKotuM;
        set => baslangicSuKotuM = value;
    }
    private System.Collections.Generic.List<OturmaIstasyonu> istasyonlar = new();
    public System.Collections.Generic.List<OturmaIstasyonu> Istasyonlar
    {
        get => istasyonlar;
        set => istasyonlar = value;
    }
    private System.Collections.Generic.List<string> notlar = new();
    public System.Collections.Generic.List<string> Notlar
    {
        get => notlar;
        set => notlar = value;
    }

    /// <summary>En büyük SecilenMm (mm, pozitif aşağı).</summary>
    public double EnBuyukMm =>
        Istasyonlar.Count == 0
            ? double.NaN
            : Istasyonlar.Max(static c => double.IsNaN(c.SecilenMm) ? double.NegativeInfinity : c.SecilenMm);

    /// <summary>
    /// NaN stations sort as negative infinity, so a real maximum wins; on ties `OrderByDescending`
    /// keeps list order and returns the first such station.
    /// </summary>
    public OturmaIstasyonu? EnBuyukIstasyon =>
        Istasyonlar.Count == 0
            ? null
            : Istasyonlar.OrderByDescending(static c => double.IsNaN(c.SecilenMm) ? double.NegativeInfinity : c.SecilenMm).First();

    /// <summary>Verilen x'teki oturma (mm) — istasyonların SecilenMm değerinden doğrusal enterpolasyon; aralık dışında NaN.</summary>
    public double SMm(double x)
    {
        // Only stations with a value take part, sorted by x, so stations skipped in the hybrid or
        // single methods leave gaps that are bridged linearly.
        var s = Istasyonlar
            .Where(static c => !double.IsNaN(c.SecilenMm))
            .OrderBy(static c => c.X)
            .ToList();
        // Queries more than 1e-9 beyond the first or last valued station return NaN rather than
        // extrapolating.
        if (s.Count == 0 || x < s[0].X - 1e-9 || x > s[^1].X + 1e-9)
            return double.NaN;
        for (int i = 0; i + 1 < s.Count; i++)
        {
            if (x >= s[i].X - 1e-9 && x <= s[i + 1].X + 1e-9)
            {
                // A zero-width segment (duplicate x) takes the left value. For stations at x=0 (10
                // mm) and x=2 (20 mm), x=0.5 gives oran=0.25 and 12.5 mm.
                double oran = s[i + 1].X - s[i].X < 1e-12 ? 0 : (x - s[i].X) / (s[i + 1].X - s[i].X);
                return s[i].SecilenMm + oran * (s[i + 1].SecilenMm - s[i].SecilenMm);
            }
        }
        // This is reached when only one valued station exists, so the loop never runs and x lies
        // within tolerance of that station.
        return s[^1].SecilenMm;
    }
}

/// <summary>
/// Kesit boyunca istasyonlarda, su kotu değişiminin yarattığı efektif gerilme artışından oturma hesaplar:
/// elastik (E_s, kum) ve/veya konsolidasyon (Cc/Cr/e0, ön konsolidasyon basıncı ile, kil); seçili
/// <see cref="YgyParametreleri.DusurmeOturmasi"/> yöntemine göre sonucu döndürür. Komşu yapı varsa yalnızca
/// temel kotunun altındaki zemin hesaba katılır. Çıkan değer kesin değil, yaklaşık bir tahmindir.
/// </summary>
public static class OturmaHesabi
{
    /// <summary>
    /// Holds the section and its layers sorted top to bottom, and is passed by ref so the helpers
    /// read the same sorted list.
    /// </summary>
    private struct Goruntunun
    {
        public System.Collections.Generic.List<KesitTabakasi> Tabakalar;
        public KesitTanimi Kesit;
    }

    public static OturmaSonucu Hesapla(SizmaModeli m, SizmaSonucu s, double baslangicSuKotuM, System.Collections.Generic.IReadOnlyList<KomsuYapi>? yapilar = null)
    {
        var goruntu = default(Goruntunun);
        // The method code is recorded even for early returns, so the caller can see which method
        // was requested.
        var sonuc = new OturmaSonucu { BaslangicSuKotuM = baslangicSuKotuM, Yontem = m.Ayarlar.DusurmeOturmasi };
        // Without a successful seepage result or a section definition, the result carries only a
        // note and `Basarili` stays false.
        if (!s.Basarili || m.Tanim == null)
        {
            sonuc.Notlar.Add(OrtakDil.C("Oturma hesabı için geçerli bir sızma sonucu yok."));
            return sonuc;
        }
        if (m.Ayarlar.DusurmeOturmasi == GarnerexMotoru.YontemYok)
        {
            sonuc.Notlar.Add(OrtakDil.C("Oturma hesabı tercih edilmedi (Yok)."));
            return sonuc;
        }
        var kesit = m.Tanim;
        goruntu.Kesit = kesit;
        bool elastik = m.Ayarlar.DusurmeOturmasi == GarnerexMotoru.YontemElastik || m.Ayarlar.DusurmeOturmasi == GarnerexMotoru.YontemHibrit;
        bool konso = m.Ayarlar.DusurmeOturmasi == GarnerexMotoru.YontemKonsolidasyon || m.Ayarlar.DusurmeOturmasi == GarnerexMotoru.YontemHibrit;
        // The floors on slice thickness (0.02 m) and station spacing (0.1 m) prevent a zero or
        // negative setting from stalling the downward walk or the station loop.
        double dh = Math.Max(0.02, m.Ayarlar.OturmaAltTabakaM);
        double istAraligi = Math.Max(0.1, m.Ayarlar.OturmaIstasyonAraligiM);
        // The lowest Y of the outline is the depth where each station's slice walk stops.
        double haydiX = m.EtkinDisHat.Min(static n => n.Y);
        var d = kesit.Tabakalar.OrderByDescending(static t => t.AltKotuM).ToList();
        goruntu.Tabakalar = d;
        var eksikUyari = new System.Collections.Generic.HashSet<string>();
        bool okuNemliMevcut = false;
        int okuUstKotunuAsanAtlanan = 0;
        double kuzey = m.EtkinDisHat.Min(static n => n.X);
        double guney = m.EtkinDisHat.Max(static n => n.X);
        var xListesi = new System.Collections.Generic.List<double>();
        // The stations step from the left edge by the spacing. With edges 0 and 1.05 and a spacing
        // of 0.5, this gives 0, 0.5 and 1.0, so the right edge becomes a station only if it lands
        // on the grid.
        for (double x = kuzey; x <= guney + 1e-9; x += istAraligi)
            xListesi.Add(Math.Min(x, guney));
        // Komşu yapı kenarları da istasyon olarak eklenir.
        foreach (var k in yapilar ?? System.Array.Empty<KomsuYapi>())
        {
            // Both building edges are added when they lie inside the outline and are not within
            // 1e-6 of an existing station. Sorting afterwards restores x order.
            foreach (double aks in new[] { Math.Min(k.X1M, k.X2M), Math.Max(k.X1M, k.X2M) })
            {
                if (aks < kuzey - 1e-9 || aks > guney + 1e-9 || xListesi.Any(x => Math.Abs(x - aks) <= 1e-6))
                    continue;
                xListesi.Add(aks);
            }
        }
        xListesi.Sort();
        int ketaakanGecmisYapi = 0;

        foreach (double x in xListesi)
        {
            Ilerleme.Denetle();
            // The progress fraction runs from 0 to 1, and the `Math.Max` avoids division by zero
            // when the outline has no width.
            Ilerleme.Bildir((x - kuzey) / Math.Max(1e-9, guney - kuzey));
            double ust = UstKot(x, ref goruntu);
            // A NaN surface, which happens outside the terrain points of a `Renvefen` section,
            // skips the station entirely.
            if (double.IsNaN(ust))
                continue;
            // Kazı kesitinde kazı çukuru içindeki istasyonlar atlanır.
            if (kesit.Tur == KesitTuru.Kazi && kesit.KaziVar && x >= kesit.KaziSolXM - 1e-9 && x <= kesit.KaziSagXM + 1e-9)
            {
                // Skipped pit stations are counted for the note added at the end.
                okuUstKotunuAsanAtlanan++;
                continue;
            }
            var i = new OturmaIstasyonu { X = x, UstKotM = ust };
            // The first building whose span covers x and which has a foundation level is used. The
            // level applies only when it lies more than 1e-6 below the ground surface.
            var yapi = yapilar?.FirstOrDefault(k => !double.IsNaN(k.TemelKotuM) && x >= Math.Min(k.X1M, k.X2M) - 1e-9 && x <= Math.Max(k.X1M, k.X2M) + 1e-9);
            i.TemelKotuM = yapi != null && yapi.TemelKotuM < ust - 1e-6 ? yapi.TemelKotuM : double.NaN;
            if (!double.IsNaN(i.TemelKotuM))
                ketaakanGecmisYapi++;
            // Pore pressure is sampled 1 mm inside the outline at its two end stations rather than
            // exactly on the edge.
            double xh = Math.Abs(x - kuzey) < 1e-9 ? x + 1e-3 : Math.Abs(x - guney) < 1e-9 ? x - 1e-3 : x;
            double e = 0, kon = 0, birlesik = 0, ds = 0, dsEsIcin = 0;
            var katkEs = new System.Collections.Generic.Dictionary<string, (double Es, double K)>();
            bool esLlendi = false; bool konsoLLendi = false;

            // The slice centres start half a slice below the surface and step down by dh while
            // they stay above the outline bottom.
            double renvefen = ust - dh / 2d;
            while (renvefen > haydiX)
            {
                var t = UstKesit(renvefen, ust, ref goruntu);
                if (t != null && t.MalzemeIndeksi >= 0 && t.MalzemeIndeksi < m.Malzemeler.Count)
                {
                    var mal = m.Malzemeler[t.MalzemeIndeksi];
                    // A missing saturated unit weight defaults to 19 kN/m³ with a warning, and a
                    // missing moist weight falls back to the saturated one.
                    double gamaDoygun = double.IsNaN(mal.GamaDoygunKnM3) ? 19d : mal.GamaDoygunKnM3;
                    if (double.IsNaN(mal.GamaDoygunKnM3))
                    {
                        eksikUyari.Add(mal.Ad + " doygun hacim ağırlığı yok; tipik değer varsayıldı.");
                    }
                    double gamaNemli = double.IsNaN(mal.GamaNemliKnM3) ? gamaDoygun : mal.GamaNemliKnM3;
                    if (double.IsNaN(mal.GamaNemliKnM3)) okuNemliMevcut = true;

                    double qHava = mal.EtkinHavaGirisKpa;
                    // Initial pore pressure is hydrostatic from the starting water level, with
                    // suction floored at minus the air-entry value. With water at 10 and a slice
                    // at 7, this gives 9.807·3 ≈ 29.4 kPa; at 12 with an air-entry value of 5 kPa,
                    // it gives −19.6, which is raised to −5.
                    double hedefOnce = Math.Max(-qHava, 9.807 * (baslangicSuKotuM - renvefen));
                    double hedefAfter = s.UKpa(xh, renvefen);
                    if (double.IsNaN(hedefAfter)) hedefAfter = hedefOnce;
                    hedefAfter = Math.Max(-qHava, hedefAfter);

                    // Slices within the capillary rise (air-entry value / 9.807) above the initial
                    // water level weigh as saturated. The total stress is added in two halves so
                    // `oncekiDs` is the value at the slice centre.
                    double etki = renvefen <= baslangicSuKotuM + qHava / 9.807 ? gamaDoygun : gamaNemli;
                    ds += etki * dh / 2d;
                    double oncekiDs = ds;
                    ds += etki * dh / 2d;

                    // The initial effective stress is the total stress minus the initial pore
                    // pressure, floored at 1 kPa so the logarithms below stay defined.
                    double oncekiRenvefenZemin = Math.Max(1d, oncekiDs - hedefOnce);
                    // The effective-stress change is the total-stress change from overlying slices
                    // that become saturated or drained, minus the pore-pressure change. A negative
                    // result produces negative compression, which is upward movement.
                    double deltaSigma = ToplamGerilmeDegisimi(xh, renvefen, ust, baslangicSuKotuM, s, m, goruntu.Kesit, goruntu.Tabakalar, dh) - (hedefAfter - hedefOnce);
                    double sonrakiRenvefen = Math.Max(1d, oncekiRenvefenZemin + deltaSigma);

                    // This is the fraction of the slice lying below the foundation level. For
                    // dh=0.5, a centre at 4.0 and a foundation at 4.1, the slice bottom is 3.75
                    // and the fraction is 0.35/0.5=0.7. Slices entirely above the foundation still
                    // add weight to the total stress but are not compressed.
                    double temelEtki = double.IsNaN(i.TemelKotuM) ? 1d : Math.Clamp((i.TemelKotuM - (renvefen - dh / 2d)) / dh, 0d, 1d);
                    if (temelEtki <= 0d) { renvefen -= dh; continue; }
                    dsEsIcin = Math.Max(dsEsIcin, deltaSigma);

                    double mElastik = double.NaN;
                    double mKonso = double.NaN;

                    if (elastik)
                    {
                        if (!double.IsNaN(mal.EsKpa) && mal.EsKpa > 0)
                        {
                            // Elastic compression in metres is the stress change times the
                            // thickness divided by the modulus.
                            mElastik = deltaSigma * dh / mal.EsKpa;
                            esLlendi = true;
                        }
                        else
                        {
                            eksikUyari.Add(mal.Ad + " elastik modül (E_s) girilmemiş; bu katman elastik oturmaya katılmadı.");
                        }
                    }
                    if (konso)
                    {
                        if (!double.IsNaN(mal.Cc) && mal.Cc > 0 && !double.IsNaN(mal.E0) && mal.E0 > 0)
                        {
                            // When Cr is missing, recompression uses Cc and a warning is added.
                            double cTefek = double.IsNaN(mal.Cr) || mal.Cr <= 0 ? mal.Cc : mal.Cr;
                            if (double.IsNaN(mal.Cr) || mal.Cr <= 0) eksikUyari.Add(mal.Ad + " konsolidasyon Cr'si girilmemiş; tesirlendi Cc'den.");

                            // The preconsolidation pressure is never taken below the current
                            // effective stress.
                            double onArazi = double.IsNaN(mal.OnKonsolidasyonKpa) ? oncekiRenvefenZemin : Math.Max(oncekiRenvefenZemin, mal.OnKonsolidasyonKpa);
                            if (sonrakiRenvefen <= onArazi + 1e-9)
                            {
                                // If the final stress stays at or below the preconsolidation
                                // pressure, only the recompression index applies over the whole
                                // stress range.
                                mKonso = dh / (1d + mal.E0) * cTefek * Math.Log10(sonrakiRenvefen / oncekiRenvefenZemin);
                            }
                            else
                            {
                                // Once the final stress passes the preconsolidation pressure,
                                // recompression applies up to that pressure and Cc applies beyond
                                // it.
                                mKonso = dh / (1d + mal.E0) * (cTefek * Math.Log10(onArazi / oncekiRenvefenZemin) + mal.Cc * Math.Log10(sonrakiRenvefen / onArazi));
                            }
                            konsoLLendi = true;
                        }
                        else
                        {
                            eksikUyari.Add(mal.Ad + " konsolidasyon parametreleri (Cc/e0) girilmemiş; bu katman konso oturmasına katılmadı.");
                        }
                    }

                    mElastik *= temelEtki;
                    mKonso *= temelEtki;

                    // In hybrid mode each slice contributes the larger of its two values, or
                    // whichever one exists.
                    double katkiUni = double.IsNaN(mElastik) ? mKonso : double.IsNaN(mKonso) ? mElastik : Math.Max(mElastik, mKonso);
                    if (!double.IsNaN(katkiUni)) birlesik += katkiUni;
                    if (!double.IsNaN(mElastik)) e += mElastik;
                    if (!double.IsNaN(mKonso)) kon += mKonso;

                    // Contributions are totalled per layer name, so layers that share a name are
                    // merged into one entry.
                    var (me, mk) = katkEs.TryGetValue(t.Ad, out var puan) ? puan : (0, 0);
                    katkEs[t.Ad] = (me + (double.IsNaN(mElastik) ? 0 : mElastik), mk + (double.IsNaN(mKonso) ? 0 : mKonso));
                }
                renvefen -= dh;
            }
            // Totals are converted from metres to millimetres. A value stays NaN when no slice had
            // the needed parameters.
            i.ElastikMm = elastik && esLlendi ? e * 1000d : double.NaN;
            i.KonsolidasyonMm = konso && konsoLLendi ? kon * 1000d : double.NaN;
            // Any method code other than elastic or consolidation, including hybrid, uses the
            // per-slice maximum sum.
            i.SecilenMm = m.Ayarlar.DusurmeOturmasi switch
            {
                GarnerexMotoru.YontemElastik => i.ElastikMm,
                GarnerexMotoru.YontemKonsolidasyon => i.KonsolidasyonMm,
                _ => esLlendi || konsoLLendi ? birlesik * 1000d : double.NaN
            };
            i.EnBuyukDeltaSigmaKpa = dsEsIcin;
            i.Katkilar.AddRange(katkEs.Select(static kv => (kv.Key, kv.Value.Es * 1000d, kv.Value.K * 1000d)));
            sonuc.Istasyonlar.Add(i);
        }

        // The result counts as successful if any station produced a value.
        sonuc.Basarili = sonuc.Istasyonlar.Any(static i => !double.IsNaN(i.SecilenMm));

        // Hibrit yöntemde malzemenin iki parametre takımından biri yeterlidir; diğerinin eksikliği uyarılmaz.
        if (elastik && konso)
        {
            foreach (var mal in m.Malzemeler)
            {
                bool physE = !double.IsNaN(mal.EsKpa) && mal.EsKpa > 0;
                bool physK = !double.IsNaN(mal.Cc) && mal.Cc > 0 && !double.IsNaN(mal.E0) && mal.E0 > 0;
                // A material that has one complete parameter set loses the warning about the other
                // set.
                if (physE) eksikUyari.Remove(mal.Ad + " konsolidasyon parametreleri (Cc/e0) girilmemiş; bu katman konso oturmasına katılmadı.");
                if (physK) eksikUyari.Remove(mal.Ad + " elastik modül (E_s) girilmemiş; bu katman elastik oturmaya katılmadı.");
            }
        }

        // The warnings are listed alphabetically. Those about assumed weights or consolidation
        // parameters use one message key, and the others use a second key.
        foreach (var uyari in eksikUyari.OrderBy(static a => a))
            sonuc.Notlar.Add(uyari.Contains("varsayıldı", StringComparison.Ordinal) || uyari.Contains("konsolidasyon", StringComparison.Ordinal) ? OrtakDil.K("g6w", uyari) : OrtakDil.K("aIr", uyari));
        // This counts the stations where a foundation level limited the compressible zone.
        if (ketaakanGecmisYapi > 0)
            sonuc.Notlar.Add(OrtakDil.K("aIs", ketaakanGecmisYapi));
        if (okuUstKotunuAsanAtlanan > 0)
            sonuc.Notlar.Add(OrtakDil.K("INV", okuUstKotunuAsanAtlanan));
        if (okuNemliMevcut)
            sonuc.Notlar.Add(OrtakDil.C("Bazı malzemelerde nemli hacim ağırlığı yok; doygun değer kullanıldı."));
        // A summary note records the station count, spacing, slice thickness, initial water level
        // and method.
        sonuc.Notlar.Add(OrtakDil.K("g6x", sonuc.Istasyonlar.Count, istAraligi, dh, baslangicSuKotuM, sonuc.Yontem));
        if (sonuc.Basarili)
            sonuc.Notlar.Add(OrtakDil.K("INQ", sonuc.EnBuyukMm, sonuc.EnBuyukIstasyon!.X));
        if (sonuc.Basarili)
            sonuc.Notlar.Add(OrtakDil.C("Oturma: bu sonuçlar yaklaşık tahmindir."));
        return sonuc;
    }

    /// <summary>
    /// Verilen kotun üstündeki zeminde, su kotu değişimiyle doygun/nemli durumu değişen dilimlerin
    /// toplam düşey gerilmede yarattığı fark (kPa).
    /// </summary>
    private static double ToplamGerilmeDegisimi(double x, double renvefen, double ust, double baslangicSuKotuM, SizmaSonucu s, SizmaModeli m, KesitTanimi kesit, System.Collections.Generic.List<KesitTabakasi> tabakalar, double dh)
    {
        // This walks the slices from the surface down to just above renvefen. It relies on the layers
        // being sorted from top to bottom, because sira only moves forward. Materials missing
        // either unit weight are ignored here, with no default applied.
        double fark = 0d;
        int sira = 0;
        for (double z = ust - dh / 2d; z > renvefen; z -= dh)
        {
            // The index moves past every layer whose bottom is at or above the slice centre.
            while (sira < tabakalar.Count && z <= tabakalar[sira].AltKotuM - 1e-9)
                sira++;
            if (sira >= tabakalar.Count)
                break;
            var tabaka = tabakalar[sira];
            if (tabaka.MalzemeIndeksi < 0 || tabaka.MalzemeIndeksi >= m.Malzemeler.Count)
                continue;
            var mal = m.Malzemeler[tabaka.MalzemeIndeksi];
            if (double.IsNaN(mal.GamaNemliKnM3) || double.IsNaN(mal.GamaDoygunKnM3))
                continue;
            double qHava = mal.EtkinHavaGirisKpa;
            // A slice counts as saturated before if it lies within the capillary rise of the
            // initial water level, and after if its pore pressure exceeds minus the air-entry
            // value. A NaN pressure keeps its initial state.
            bool onceDoygun = z <= baslangicSuKotuM + qHava / 9.807;
            double u = s.UKpa(x, z);
            bool sonraDoygun = double.IsNaN(u) ? onceDoygun : u > -qHava + 1e-9;
            // Drying lowers the overburden by the difference in unit weights times dh, and wetting
            // raises it. For weights of 20 and 18 and dh=0.5, the change is 1 kPa.
            if (onceDoygun && !sonraDoygun)
                fark -= (mal.GamaDoygunKnM3 - mal.GamaNemliKnM3) * dh;
            else if (!onceDoygun && sonraDoygun)
                fark += (mal.GamaDoygunKnM3 - mal.GamaNemliKnM3) * dh;
        }
        return fark;
    }

    /// <summary>Verilen kotu içeren tabaka (tabakalar yukarıdan aşağı sıralı).</summary>
    private static KesitTabakasi? UstKesit(double renvefen, double ust, ref Goruntunun goruntu)
    {
        double ustKot = ust;
        foreach (var t in goruntu.Tabakalar)
        {
            // The layer whose interval runs from the previous layer's bottom (the ground surface
            // for the first layer) down to its own bottom contains the level. A level below every
            // layer returns null, and such a slice is skipped.
            if (renvefen <= ustKot + 1e-9 && renvefen > t.AltKotuM - 1e-9) return t;
            ustKot = t.AltKotuM;
        }
        return null;
    }

    /// <summary>Verilen x'teki zemin yüzü kotu — Şev'de arazi noktalarından enterpolasyon, diğer kesitte kazı içinde taban kotu, dışında arazi kotu.</summary>
    private static double UstKot(double x, ref Goruntunun goruntu)
    {
        // A `Renvefen` section interpolates its terrain points sorted by x, and an x outside them
        // yields NaN.
        if (goruntu.Kesit.Tur == KesitTuru.Renvefen)
        {
            var noktalar = goruntu.Kesit.AraziNoktalari.OrderBy(static p => p.X).ToList();
            for (int i = 0; i + 1 < noktalar.Count; i++)
            {
                if (x >= noktalar[i].X - 1e-9 && x <= noktalar[i + 1].X + 1e-9)
                    return noktalar[i + 1].X - noktalar[i].X < 1e-12 ? noktalar[i].Y : noktalar[i].Y + (noktalar[i + 1].Y - noktalar[i].Y) * (x - noktalar[i].X) / (noktalar[i + 1].X - noktalar[i].X);
            }
            return double.NaN;
        }
        // Other section types use the excavation base only strictly inside the pit, and the
        // terrain level elsewhere, including on the pit edges.
        return goruntu.Kesit.KaziVar && x > goruntu.Kesit.KaziSolXM + 1e-9 && x < goruntu.Kesit.KaziSagXM - 1e-9
            ? goruntu.Kesit.KaziTabanKotuM
            : goruntu.Kesit.AraziKotuM;
    }
}
