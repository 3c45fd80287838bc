/*
 * Computes the kinematic bending moment and shear that free-field ground movement induces in a
 * single pile, and decides when that calculation is required. Hesapla samples the ground-movement
 * envelope at every node and builds soil springs from the p-y initial stiffness, scaled by a group
 * factor. It then repeatedly solves the finite-difference beam system through Coz, replacing each
 * spring with an averaged secant stiffness until the springs stop changing. Moment and shear are
 * recovered from the final deflections by central differences. YontemKapisi separately turns soil
 * class, DTS and BYS inputs into a YontemKapisiSonucu that records whether the method is required
 * and why.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Tbdy;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazıklı Temeller Yönetmeliği Bölüm 16.10.1 — Yöntem III: Zemin-kazık kinematik etkileşimi.
/// Kazıklı temelin serbest-alan zemin hareketine (ug, sismik zarf) zorlanmış olarak kazığın 3B
/// serbest vibrasyonu; sonuç: kazıkta artımsal eğilme momenti/kesme. Sonlu farklı çözüm:
/// yatay denge Eits⁴·u − k(z)·(u − ug) = 0 (kazık ekseni tamamen temas etsin).
/// </summary>
public static class Yontem3Kinematik
{
    /// <summary>KazikTemelleri_Hesap_ve_Yontemler.md §5.9.</summary>
    public static KinematikSonucu Hesapla(KazikProjesi p, IReadOnlyList<(double DerinlikM, double UgM)> zarf,
        int dugum = 0)
    {
        var sonuc = new KinematikSonucu();
        var kz = p.Kazik;
        // At least two envelope points are needed so that ZarftanUg always has a segment to
        // interpolate on.
        if (zarf == null || zarf.Count < 2) { sonuc.Notlar.Add(OrtakDil.K("Yöntem III: sismik serbest-zemin zemin hareketi zarfı gerekli (AGS 13.4).")); return sonuc; }
        if (!p.Zemin.Var || kz.BoyM <= 1e-9) { sonuc.Notlar.Add("Zemin tabakası veya kazık yok — Yöntem III hesabı yapılamaz."); return sonuc; }
        if (!KazikTipiAdlari.CekmeAlir(kz.Tip))
            sonuc.Notlar.Add(OrtakDil.K("UYARI: Yöntem III, 'delme (CFA)' kazıkların temas durumu için code önerdiği bir yöntemdir; enjeksiyonsuz delme ve sürülen tiplerde kabul edilebilir alternatif (EC 8-5 B.2.1) kullanılmalıdır."));

        // Grup-etki oranı (yön-bağlı zarfı — AGS KÖ.(17.3.13) — grup kayıtlıysa) (16.9.1.2, 16.8.2).
        double beta = 1.0;
        if (p.GrupSiraNo > 0)
        {
            // Pile spacing is expressed as a multiple of the diameter, and 6.0 is used when the
            // diameter is zero. For example, 3.0 m spacing with a 0.6 m pile gives g/b = 5.0.
            double gOran = kz.CapM > 1e-9 ? p.GrupAralikM / kz.CapM : 6.0;
            // Clamping the total row count to 1 keeps the factor call valid when no total has been
            // recorded.
            beta = Denk16C1.BetaGZarf(p.GrupSiraNo, Math.Max(1, p.GrupToplamSira), gOran);
            sonuc.Notlar.Add($"Grup-etki oranı (yön-bağlı zarf, uÇ-17.3.13): sıra {p.GrupSiraNo}/{p.GrupToplamSira}, g/b={gOran:0.0} → β = {beta:0.000}" +
                (gOran >= 6.0 ? " (6b ≤ g: 2.sıra ≤ 1.sıra)" : " (6b > g: eski 2.5/6.5 kuralı)"));
        }

        // A caller-supplied node count is raised to at least 21; otherwise the count comes from
        // the pile length.
        int n = dugum > 0 ? Math.Max(21, dugum) : AgSikligi.YanalDugum(kz.BoyM);
        // Nodes include both ends, so a 20 m pile with 21 nodes gives h = 1.0 m.
        double h = kz.BoyM / (n - 1);
        double ei = kz.EKpa * kz.AtaletM4 * p.Ayarlar.EtkinRijitlikCarpani;
        var deriEsd = EsdegerDerinlik.Hesapla(p.Zemin, kz.CapM, 0.05);

        sonuc.KotM = new double[n];
        sonuc.UffM = new double[n];
        var udCz = new double[n];
        for (int i = 0; i < n; i++)
        {
            // Node 0 is the pile head, and each later node lies h lower in elevation.
            double z = kz.UstKotM - i * h;
            sonuc.KotM[i] = z;
            sonuc.UffM[i] = ZarftanUg(zarf, z);
            var tb = p.Zemin.KottakiTabaka(z) ?? p.Zemin.Tabakalar[^1];
            double hd = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(p.Zemin, deriEsd, z));
            // The starting springs are the initial p-y stiffness at each node, multiplied by the
            // group factor.
            udCz[i] = beta * (PyEgrisi.K0(tb, hd, p.Zemin.EfektifGerilmeKpa(z), kz.CapM));
        }

        var u = (double[])sonuc.UffM.Clone();
        // The spring array is copied so that the initial stiffness array udCz is left unchanged by
        // the updates.
        var ud = (double[])udCz.Clone();
        bool basSabit = KazikTipiAdlari.TemeleBaglanir(kz.Tip);
        bool yk = false;
        for (int iter = 1; iter <= 200; iter++)
        {
            // Each pass solves the same free-field load against the springs updated in the
            // previous pass.
            double[]? cozum = Coz(ei, h, ud, sonuc.UffM, basSabit);
            if (cozum == null) { sonuc.Notlar.Add(OrtakDil.K("Yöntem III sayısal çözüm alınamadı.")); sonuc.Hesaplandi = false; return sonuc; }
            u = cozum;
            // Alan yenileme
            double maks = 0;
            for (int i = 0; i < n; i++)
            {
                double fark = Math.Abs(u[i] - sonuc.UffM[i]);
                // Nodes that move with the ground within 1e-6 m keep their current spring, because
                // a secant slope there would divide by nearly zero.
                if (fark < 1e-6) continue;
                var tb = p.Zemin.KottakiTabaka(sonuc.KotM[i]) ?? p.Zemin.Tabakalar[^1];
                double hd = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(p.Zemin, deriEsd, sonuc.KotM[i]));
                // The secant stiffness is the p-y resistance at the relative displacement divided
                // by that displacement.
                double p1 = beta * (PyEgrisi.P(tb, hd, p.Zemin.EfektifGerilmeKpa(sonuc.KotM[i]), kz.CapM, fark)) / fark;
                // Taking half of the old spring and half of the new one damps oscillation between
                // passes.
                double yeni = 0.5 * ud[i] + 0.5 * p1;
                // The change is measured relative to the old spring, using at least 1.0 as the
                // divisor, so that very soft springs do not dominate the test. For example, going
                // from 200 to 199 gives 0.005, which is not yet below the limit.
                maks = Math.Max(maks, Math.Abs(p1 - ud[i]) / Math.Max(1.0, ud[i]));
                ud[i] = yeni;
            }
            sonuc.Iterasyon = iter;
            if (maks < 0.005) { yk = true; break; }
        }
        // If the loop does not converge, the method returns with no deflection, moment or shear
        // arrays.
        if (!yk) { sonuc.Notlar.Add(OrtakDil.K("Yöntem III alan yeniden kurulumu {0} turda yakınsamadı.",200)); return sonuc; }

        sonuc.YM = u;
        sonuc.MomentKnM = new double[n];
        sonuc.KesmeKn = new double[n];
        // Interior moments use EI times the central second difference. End moments stay zero
        // unless the head is fixed.
        for (int i = 1; i < n - 1; i++)
            sonuc.MomentKnM[i] = ei * (u[i - 1] - 2 * u[i] + u[i + 1]) / (h * h);
        // At a fixed head, zero slope implies a mirrored node equal to u[1], so the second
        // difference becomes 2(u1−u0)/h².
        if (basSabit) sonuc.MomentKnM[0] = ei * 2.0 * (u[1] - u[0]) / (h * h);
        for (int i = 1; i < n - 1; i++)
            sonuc.KesmeKn[i] = (sonuc.MomentKnM[i + 1] - sonuc.MomentKnM[i - 1]) / (2 * h);
        int im = 0;
        // Because the comparison is strict, the first node wins when two moments have equal
        // magnitude.
        for (int i = 0; i < n; i++) if (Math.Abs(sonuc.MomentKnM[i]) > Math.Abs(sonuc.MomentKnM[im])) im = i;
        sonuc.MaksMomentKnM = Math.Abs(sonuc.MomentKnM[im]);
        sonuc.MaksMomentKotM = sonuc.KotM[im];
        sonuc.Notlar.Add(OrtakDil.K("Yöntem III tamamlandı ({0} iterasyon): MYmaks ≈ {1:0.0} kN.m (kot {2:0.00} m) — kazık artımsal moment zarfına İVR eklenir; tasarım ≈ {3:0.0} kN.m",
            sonuc.Iterasyon, sonuc.MaksMomentKnM, sonuc.MaksMomentKotM, sonuc.TasarimMomentKnM));
        if (p.GrupSiraNo <= 0)
            sonuc.Notlar.Add(OrtakDil.K("Not: Kinematik etkileşimde grup etkisi (βG) hesaba katılmıştır (16.9.1.2)."));
        sonuc.Notlar.Add(OrtakDil.K("Bölüm 16.14: yalnız moment taşıyan orta kazıklar deprem tasarımında hesaba katılmaz; yer değiştirmeden kaynaklanan moment dış kuvvetlerle birlikte değerlendirilir."));
        sonuc.Hesaplandi = true;
        return sonuc;
    }

    /// <summary>Kot derinliğinde sismik zarftan serbest-alan hareketi (lineer enterpolasyon).</summary>
    private static double ZarftanUg(IReadOnlyList<(double DerinlikM, double UgM)> z, double kot)
    {
        // Envelope depths are compared directly with elevations, so points are ordered from
        // highest to lowest.
        var s = z.OrderByDescending(t => t.DerinlikM).ToList();   // üstten aşağı
        // Elevations outside the envelope take the nearest end value, with no extrapolation.
        if (kot >= s[0].DerinlikM) return s[0].UgM;
        if (kot <= s[^1].DerinlikM) return s[^1].UgM;
        for (int i = 0; i < s.Count - 1; i++)
            if (kot <= s[i].DerinlikM && kot >= s[i + 1].DerinlikM)
            {
                // For example, with points at 0 m (0.10) and −10 m (0.02), kot −4 gives t = 0.4
                // and a movement of 0.068.
                double t = (s[i].DerinlikM - kot) / (s[i].DerinlikM - s[i + 1].DerinlikM);
                return s[i].UgM + t * (s[i + 1].UgM - s[i].UgM);
            }
        return s[^1].UgM;
    }

    /// <summary>EI·u⁗ = k·(u − ug), ucu serbest; baç sabitlenmiş/temel boyunca faktörlü
    /// sistem. Hesap Kitabı §5.9: K_res = EIₛ(AᵀA)²/Δz⁴ + k.</summary>
    public static double[]? Coz(double ei, double h, double[] k, double[] u, bool basSabit)
    {
        int n = k.Length;
        // The matrix combines pile bending stiffness with the spring array k.
        var kM = PentadiyagonalCozucu.Kur(ei, h, k, basSabit);
        var b = new double[n];
        // The right-hand side k·ug makes the solution satisfy (EI·D⁴ + k)·u = k·ug.
        for (int i = 0; i < n; i++) b[i] = k[i] * u[i];
        PentadiyagonalCozucu.SagTarafOlcekle(b);
        return PentadiyagonalCozucu.Coz(kM, b, 1e-10);
    }
}

/// <summary>Yöntem kapısı sonucu — hangi yöntemler hesaplanacak (16.10.1.1, 16.10.1.3 dipnot).</summary>
public sealed class YontemKapisiSonucu
{
    public bool KararVerildi { get; set; }
    /// <summary>Yöntem III (kinematik) hesaplanacak mı?</summary>
    public bool Gerekli { get; set; }
    /// <summary>Zemin sınıfı koşulu (ZD/ZE/ZF) sağlanıyor mu?</summary>
    public bool ZeminKosuluSaglandi { get; set; }
    /// <summary>DTS-BYS koşulu (DTS 1a/2a için BYS ≥ 4; DTS 1/2/3/3a için BYS ≥ 2) sağlanıyor mu?</summary>
    public bool DtsBysKosuluSaglandi { get; set; }
    public string Gerekce { get; set; } = "";
    public List<string> Notlar { get; } = [];
}

/// <summary>
/// Kazıklı Temeller Yönetmeliği Bölüm 16.10.1.1 Tablo 16.5 + 16.10.1.3 — Yöntem III
/// (zemin–kazık kinematik etkileşimi, AGS zarfıyla) kapısı: hangi koşullarda "zorunlu",
/// hangi durumda daima alternatif. Yatay yaklaşım (Yöntem I/II) ise her zaman seçilebilir.
/// </summary>
public static class YontemKapisi
{
    public const string KuralMetni =
        "Tablo 16.5 (modül okuması): Yöntem III kinematik etkileşim, ZD/ZE/ZF yerel zemin " +
        "sınıflarında ve (DTS = 1a · 2a ile BYS ≥ 4) ya da (DTS = 1 · 2 · 3 · 3a ile BYS ≥ 2) olan " +
        "kazıklı binalarda aranır. 16.10.1.3: Yöntem III yerine Yöntem II her zaman seçilebilir.";

    public static YerelZeminSinifi SinifOku(string? metin)
    {
        // Underscores, hyphens and letter case are ignored, so "z-d" is read as ZD. Any other text
        // is read as Belirsiz.
        string t = (metin ?? "").Replace("_","").Replace("-","").ToUpperInvariant();
        return t switch
        {
            "ZA" => YerelZeminSinifi.ZA,
            "ZB" => YerelZeminSinifi.ZB,
            "ZC" => YerelZeminSinifi.ZC,
            "ZD" => YerelZeminSinifi.ZD,
            "ZE" => YerelZeminSinifi.ZE,
            "ZF" => YerelZeminSinifi.ZF,
            _    => YerelZeminSinifi.Belirsiz,
        };
    }

    /// <summary>DTS metnindeki alt çizgileri atar ve küçük harfe çevirir ("1_a" → "1a").</summary>
    public static string DtsOku(string? metin) => (metin ?? "").Replace("_", "").ToLowerInvariant();

    /// <summary>Tablo 16.5: (Z grubu ∧ (DTSs ∈ {1a,2a} ∧ BYS ≥ 4)) ∨ (Z grubu ∧ (DTSs ∈ {1,2,3,3a} ∧ BYS ≥ 2)).</summary>
    public static YontemKapisiSonucu Degerlendir(YerelZeminSinifi zemin, string dtsMetin, int bys)
    {
        var r = new YontemKapisiSonucu();
        r.Notlar.Add("16.10.1: Yöntemler I/II (Yatay Yaklaşım) her zaman seçilebilir (16.10.1.3 dipnotu).");
        string dts = DtsOku(dtsMetin);
        // An unknown soil class, an out-of-range BYS or an empty DTS each return early with
        // KararVerildi left false.
        if (zemin == YerelZeminSinifi.Belirsiz)
        {
            r.Notlar.Add(OrtakDil.K("Yöntem III kapısı: zemin sınıfı (ZA🡒ZF) bilinmiyor — Tablo 16.5'te ESDYZ'de (X) veya zemin etüdüne göre."));
            return r;
        }
        if (bys < 1 || bys > 8)
        {
            r.Notlar.Add(OrtakDil.K("Yöntem III kapısı: Bina Önem Sayısı {0} okunamadı (Tablo 2.6.1 aralığı 1–8).", bys));
            return r;
        }
        if (dts.Length == 0)
        {
            r.Notlar.Add("Yöntem III kapısı: DTS sınıfı girilmemiş — Tablo 16.5 bu sınıf üzerinden karar verir.");
            return r;
        }
        // The flag is set only after all three inputs have passed their checks.
        r.KararVerildi = true;

        r.ZeminKosuluSaglandi = zemin is YerelZeminSinifi.ZD or YerelZeminSinifi.ZE or YerelZeminSinifi.ZF;
        bool dtsBys4 = dts is "1a" or "2a";
        bool dtsBys2 = dts is "1" or "2" or "3" or "3a";
        // For example, DTS "2a" with BYS 3 fails, because it needs BYS ≥ 4 and is not in the BYS ≥
        // 2 group.
        r.DtsBysKosuluSaglandi = (dtsBys4 && bys >= 4) || (dtsBys2 && bys >= 2);
        r.Gerekli = r.ZeminKosuluSaglandi && r.DtsBysKosuluSaglandi;

        string zd = $"Zemin grubu ✓ {zemin}";
        string dd = $"DTS={dts}, BYS={bys}";
        if (r.Gerekli)
        {
            r.Gerekce = OrtakDil.K("Tablo 16.5: {0} ∧ {1} → kinematik etkileşim etkisi araştırılacak (16.10.1.1).", zd, dd);
            r.Notlar.Add(OrtakDil.K("  → {0}", r.Gerekce));
        }
        else
        {
            // The reason names the soil condition when that one failed, and otherwise names the
            // DTS/BYS pair.
            string a = !r.ZeminKosuluSaglandi ? zd + " ✗" : dd + " ✗";
            r.Gerekce = OrtakDil.K("Tablo 16.5 koşulu sağlanmadı ({0}) — kinematik etkileşim etkisi daima alternatif (16.10.1.1).", a);
            r.Notlar.Add(OrtakDil.K("  → {0}", r.Gerekce));
        }
        return r;
    }
}
