using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Jeofizik ölçüm verisinden hesaplanan türemiş parametreler: Vp ve Vs'ten birim hacim ağırlık,
/// Vp sökülebilirlik sınıfı, katman bazlı mekanik sabitler ve Vs₃₀ üzerinden serim düzeyindeki
/// zemin parametreleri. MASW seviyelerinden tabaka listesi de burada türetilir.
/// </summary>
public static class JeofizikParametreleri
{
    /// <summary>Yoğunluk (T/m³) = 0,31 × Vp^0,25 (Vp m/s) — Gardner.</summary>
    public static double? YogunlukVp(double vp)
        => vp > 0 ? 0.31 * Math.Pow(vp, 0.25) : null;

    /// <summary>Yoğunluk (T/m³) = 0,44 × Vs^0,25 (Vs m/s).</summary>
    public static double? YogunlukVs(double vs)
        => vs > 0 ? 0.44 * Math.Pow(vs, 0.25) : null;

    /// <summary>
    /// Vp'ye (m/s) göre sökülebilirlik sınıfı; sınıfın tanımı için bkz.
    /// <see cref="SokulebilirlikTanimi"/>.
    /// </summary>
    public static string Sokulebilirlik(double vp) => vp switch
    {
        <= 0 => AdanaDili.Metni("Yok", "None"),
        <= 670 => AdanaDili.Metni("Çok Zor", "Very Hard"),
        <= 1000 => AdanaDili.Metni("Zor", "Hard"),
        <= 1700 => AdanaDili.Metni("Orta", "Moderate"),
        <= 2300 => AdanaDili.Metni("Kolay", "Easy"),
        <= 2700 => AdanaDili.Metni("Çok Kolay", "Very Easy"),
        _ => AdanaDili.Metni("Çok Hızlı", "Very Fast"),
    };

    /// <summary>
    /// <see cref="Sokulebilirlik"/> sınıfının karşılık gelen tanımı; tanınmayan sınıf için
    /// varsayılan metin döner.
    /// </summary>
    public static string SokulebilirlikTanimi(string derece)
    {
        // Each text pair here must match the corresponding arm of Sokulebilirlik exactly. Any
        // unmatched class falls through to the none text.
        if (derece == AdanaDili.Metni("Çok Zor", "Very Hard")) return AdanaDili.Metni("Çok Sert", "Very Stiff");
        if (derece == AdanaDili.Metni("Zor", "Hard")) return AdanaDili.Metni("Sert", "Stiff");
        if (derece == AdanaDili.Metni("Orta", "Moderate")) return AdanaDili.Metni("Orta Sıkı", "Medium Dense");
        if (derece == AdanaDili.Metni("Kolay", "Easy")) return AdanaDili.Metni("Gevşek", "Loose");
        if (derece == AdanaDili.Metni("Çok Kolay", "Very Easy")) return AdanaDili.Metni("Çok Gevşek", "Very Loose");
        if (derece == AdanaDili.Metni("Çok Hızlı", "Very Fast")) return AdanaDili.Metni("Çok Yumuşak", "Very Soft");
        return AdanaDili.Metni("Yok", "None");
    }

    /// <summary>
    /// Tek tabakanın (ham serim verisi <see cref="JeofizikTabaka"/>) türemiş parametreleri.
    /// <paramref name="ustDerinlikM"/> son katmanın kalınlığını 30 m derinliğe tamamlamak için.
    /// </summary>
    public static JeofizikKatman Katman(
        int no, JeofizikTabaka t, bool son, double ustDerinlikM)
    {
        double? vp = t.VpMs > 0 ? t.VpMs : null;
        double? vs = t.VsMs > 0 ? t.VsMs : null;
        // The last layer never takes its recorded thickness. It is always filled down to 30 m
        // below.
        double? kalinlik = !son && t.KalinlikM > 0 ? t.KalinlikM : null;
        // The last layer's thickness completes 30 m. With 22 m of layers above, it is 8 m. At 30 m
        // or deeper it stays null, and no settlement is derived.
        double? k = kalinlik
            ?? (son && ustDerinlikM < 30 ? 30 - ustDerinlikM : (double?)null);
        double? rho = vp is { } vpm ? YogunlukVp(vpm) : null;
        double? rhoS = vs is { } vsm ? YogunlukVs(vsm) : null;
        double? oran = null, nu = null, gmax = null, elastisite = null, yenilenme = null,
            edin = null, vpTerimi = null, oturma = null, kapasite = null;
        if (vp is { } a && vs is { } b)
        {
            oran = a / b;
            var r2 = oran.Value * oran.Value;
            // Requiring Vp/Vs > √2 keeps Poisson's ratio positive and the denominator non-zero.
            // For example, Vp/Vs = 2 gives r2 = 4 and ν = (2−1)/3 ≈ 0.33.
            if (r2 > 2)
                nu = (0.5 * r2 - 1) / (r2 - 1);
        }
        if (vs is { } c && rhoS is { } d)
        {
            // Every modulus term is divided by 100, so new terms must use the same scaling. For
            // example, ρ = 2.0 and Vs = 300 give Gmax = 2·90000/100 = 1800.
            gmax = d * c * c / 100.0;
            edin = d * c / 100.0;
            if (vp is { } e)
            {
                var p2 = e * e;
                var s2 = c * c;
                // Vp must exceed Vs, or the denominator becomes zero or negative.
                if (p2 > s2)
                    elastisite = gmax * (3 * p2 - 4 * s2) / (p2 - s2);
                var lame = d * (p2 - 4.0 / 3.0 * s2) / 100.0;
                // Lamé's constant is kept only when Vp² > 4/3·Vs². Otherwise it stays null.
                if (lame > 0)
                    yenilenme = lame;
                vpTerimi = d * s2 / e / 100.0;
                kapasite = 40 * (edin.Value + vpTerimi.Value) * 10;
                if (elastisite is { } el && el > 0 && k is { } h)
                    oturma = (edin.Value + vpTerimi.Value) / el * h;
            }
        }
        return new JeofizikKatman(no, son, kalinlik, k, vp, vs, oran, rho, rhoS,
            nu, gmax, elastisite, yenilenme, Sokulebilirlik(vp ?? 0),
            edin, vpTerimi, oturma, kapasite);
    }

    /// <summary>
    /// Tüm serimin türemiş parametreleri: katman başına <see cref="Katman"/> ile, Vs₃₀
    /// üzerinden hakim dönem, büyütme katsayısı ve zemin sınıfı.
    /// </summary>
    public static JeofizikSerimSonucu Hesapla(JeofizikSerimi s)
    {
        var katmanlar = new List<JeofizikKatman>();
        // This is the depth to the top of the current layer. It is added to only after Katman, and
        // negative thicknesses count as zero.
        double ust = 0;
        for (var i = 0; i < s.Tabakalar.Count; i++)
        {
            var son = i == s.Tabakalar.Count - 1;
            katmanlar.Add(Katman(i + 1, s.Tabakalar[i], son, ust));
            ust += Math.Max(0, s.Tabakalar[i].KalinlikM);
        }
        // With no Vs30, the period and amplification stay null and the soil class shows the none
        // text.
        var vs30 = JeofizikHesabi.Vs30(s);
        return new JeofizikSerimSonucu(katmanlar, vs30,
            vs30 is { } v ? T0(v) : null,
            vs30 is { } w ? Buyutme(w) : null,
            vs30 is { } x ? DepremSpektrumu.Vs30Sinifi(x) : AdanaDili.Metni("Yok", "None"));
    }

    /// <summary>Hakim dönem T₀ = 120/Vs₃₀.</summary>
    public static double T0(double vs30) => 120.0 / vs30;

    /// <summary>Spektrum büyütme katsayısı — Vs₃₀ üzerinden.</summary>
    public static double Buyutme(double vs30) => vs30 < 1100 ? 68.0 * Math.Pow(vs30, -0.6) : 1.0;

    /// <summary>
    /// Kırılma seviyelerinden bir derinlik aralığının kalınlık-ağırlıklı ortalama Vp'si.
    /// <paramref name="alt"/> null ise veya <paramref name="ust"/>'ten büyük değilse
    /// <paramref name="ust"/> derinliğine düşen seviyenin hızı döner. Hızı olan seviye yoksa null.
    /// </summary>
    public static double? KirilmaVp(IReadOnlyList<JeofizikSeviye> kirilma, double ust, double? alt)
    {
        // Levels without a speed are dropped entirely. Their thickness is then not counted toward
        // depth, so later levels move up.
        var segmentler = kirilma.Where(b => b.HizMs > 0).ToList();
        if (segmentler.Count == 0) return null;
        var cursor = 0.0;
        if (alt is null || alt.Value <= ust)
        {
            for (var i = 0; i < segmentler.Count; i++)
            {
                // A last or zero-thickness level extends without limit. A depth that falls exactly
                // on a boundary belongs to the lower level because of the 1e-9 tolerance.
                if (i == segmentler.Count - 1 || segmentler[i].KalinlikM <= 0
                    || ust < cursor + segmentler[i].KalinlikM - 1e-9)
                    return segmentler[i].HizMs;
                cursor += segmentler[i].KalinlikM;
            }
            return segmentler[^1].HizMs;
        }
        double toplamKalinlik = 0, toplamHizKalinlik = 0;
        for (var i = 0; i < segmentler.Count; i++)
        {
            var sonuncu = i == segmentler.Count - 1 || segmentler[i].KalinlikM <= 0;
            var a = cursor;
            var b = sonuncu ? double.PositiveInfinity : cursor + segmentler[i].KalinlikM;
            // This is the overlap of the level with [ust, alt]. Take levels of 5 m at 500 and
            // unbounded at 1500, over 3–8 m: (2·500 + 3·1500)/5 = 1100.
            var kesisim = Math.Min(b, alt!.Value) - Math.Max(a, ust);
            if (kesisim > 1e-9)
            {
                toplamHizKalinlik += kesisim * segmentler[i].HizMs;
                toplamKalinlik += kesisim;
            }
            if (sonuncu)
                break;
            cursor = b;
        }
        // This also rejects NaN totals.
        if (!(toplamKalinlik > 0))
            return null;
        return toplamHizKalinlik / toplamKalinlik;
    }

    /// <summary>
    /// MASW seviyelerinden tabaka listesi: her tabakanın kalınlığı ve Vs'i MASW seviyesinden,
    /// Vp'si aynı derinlik aralığındaki kırılma seviyelerinin <see cref="KirilmaVp"/> ortalamasından.
    /// </summary>
    public static List<JeofizikTabaka> SeviyelerdenTabakalar(JeofizikSerimi s)
    {
        var bazlar = s.MaswSeviyeleri
            .Where(b => b.HizMs > 0).ToList();
        var sonuc = new List<JeofizikTabaka>();
        var cursor = 0.0;
        for (var i = 0; i < bazlar.Count; i++)
        {
            // A zero-thickness level closes the list, and any MASW levels after it are ignored.
            var sonuncu = i == bazlar.Count - 1 || bazlar[i].KalinlikM <= 0;
            var ust = cursor;
            var alt = sonuncu ? (double?)null : cursor + bazlar[i].KalinlikM;
            var ortalama = KirilmaVp(s.KirilmaSeviyeleri, ust, alt);
            // The last layer gets thickness 0, so Katman fills it down to 30 m. Vp 0 means no
            // refraction speed covers the interval, and Katman treats that as missing.
            sonuc.Add(new JeofizikTabaka { KalinlikM = sonuncu ? 0 : bazlar[i].KalinlikM,
                VsMs = bazlar[i].HizMs, VpMs = Math.Round(ortalama ?? 0, MidpointRounding.AwayFromZero) });
            if (sonuncu)
                break;
            cursor = alt!.Value;
        }
        return sonuc;
    }
}
