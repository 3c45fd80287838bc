/*
 * Computes the drawdown around a group of wells placed freely in plan by superposing each well
 * and, when a straight boundary is given, its mirror image. Hesapla validates inputs through Ortak
 * into an AkiferModeli, copies or generates wells, optionally iterates the radius of influence,
 * and sets equal discharges with Dagit. Degerlendir then fills well results, control points, the
 * grid and the smallest drawdown inside the excavation, and Besalti traces contours from that
 * grid. Etki sums discharge-weighted BirimEtki values in a quantity linear in discharge and
 * converts once with DusumeCevir, which lets all discharges be rescaled by a single ratio.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Hesap;

/// <summary>
/// Plana serbestçe yerleştirilmiş kuyu grubu — süperpozisyon çözümü.
///
/// Formülasyon:
///  · Kararlı akım: basınçlıda $s=Q\,\ln(R/r)/(2\pi K m)$, serbestte $H^2-h^2=Q\,\ln(R/r)/(\pi K)$.
///  · Geçici akım (süre ve depolama verilmişse): $s=Q\,W(u)/(4\pi T)$, $u=r^2S/(4Tt)$.
///  · Düz sınır (besleme / geçirimsiz) ayna kuyularla temsil edilir.
///  · Tüm etkiler süperpoze edilir: $h(x,y)=\sum_i h_i$.
///  · Tasarımda kuyular kazı çokgeninin ötelenmiş çevresine eşit aralıkla dizilir; eşit debi,
///    kontrol noktalarında hedef düşümü sağlayacak biçimde belirlenir.
/// </summary>
public static class KuyuGrubu
{
    private const double GunSaniye = 86400d;

    /// <summary>Theis kuyu fonksiyonu $W(u)=E_1(u)$: u &lt; 1 için seri, aksi halde sürekli kesir.</summary>
    public static double W(double u)
    {
        // W grows without bound as u falls to zero, so a non-positive u returns positive infinity
        // instead of taking the logarithm of a non-positive number.
        if (u <= 0) return double.PositiveInfinity;
        if (u < 1.0)
        {
            // Below 1 the series E1(u) = −γ − ln u − Σ (−u)^k/(k·k!) is used, and the constant is
            // Euler's γ. For u = 0.01, −γ − ln u ≈ 4.0280; the k = 1 term adds 0.0100 and k = 2
            // subtracts 0.000025, so W ≈ 4.0379.
            double toplam = -0.5772156649015329 - Math.Log(u);
            double terim = 1.0;
            for (int k = 1; k < 200; k++)
            {
                // terim carries (−u)^k/k! forward step by step, so no factorial is ever formed.
                terim *= -u / k;
                double katki = -terim / k;
                toplam += katki;
                // Stops once a term no longer changes the sum at double precision. With u < 1 the
                // terms shrink factorially, so the 200-pass cap only acts as a guard.
                if (Math.Abs(katki) < 1e-16 * Math.Abs(toplam)) break;
            }
            return toplam;
        }

        // For u ≥ 1, a continued fraction for e^u·E1(u) is evaluated by a Lentz-style recurrence.
        // c starts huge to stand for infinity, and d and h start at 1/(u+1).
        double b = u + 1.0, c = 1e300, d = 1.0 / b, h = d;
        for (int i = 1; i < 500; i++)
        {
            // The partial numerators are −i² and the denominators advance by 2 from u+1. Each pass
            // multiplies h by c·d, which tends to 1 as the fraction converges.
            double an = -(double)i * i;
            b += 2.0;
            d = 1.0 / (an * d + b);
            c = b + an / c;
            double carpan = c * d;
            h *= carpan;
            if (Math.Abs(carpan - 1.0) < 1e-15) break;
        }
        // Multiplying back by e^−u gives E1(u); for example W(1) ≈ 0.2194, and for large u the
        // value behaves like e^−u/u.
        return h * Math.Exp(-u);
    }

    private static double Uzaklik(Nk a, Nk b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

    /// <summary>p noktasının a→b doğrusuna göre tarafı (çapraz çarpım).</summary>
    private static double Taraf(Nk a, Nk b, Nk p) => (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);

    /// <summary>p noktasının a–b doğrusuna göre aynası.</summary>
    private static Nk Yansit(Nk a, Nk b, Nk p)
    {
        // u is the projection parameter of p on the line through a and b, so (x, y) is the foot of
        // the perpendicular and the mirror is twice the foot minus p. This needs a ≠ b, which
        // Ortak checks before any boundary is used.
        double dx = b.X - a.X, dy = b.Y - a.Y;
        double u = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy);
        double x = a.X + u * dx, y = a.Y + u * dy;
        return new Nk(2.0 * x - p.X, 2.0 * y - p.Y);
    }

    /// <summary>
    /// Even–odd ray test: each edge crossed by a ray from p towards +X flips the result, so an odd
    /// count means inside. Starting j at the last vertex closes the ring implicitly.
    /// </summary>
    public static bool IcindeMi(IReadOnlyList<Nk> cok, Nk p)
    {
        bool iceride = false;
        int j = cok.Count - 1;
        for (int i = 0; i < cok.Count; i++)
        {
            // True only when the edge straddles p's Y with exactly one end strictly above it.
            // Horizontal edges never pass, so the division on the next line never divides by zero.
            if (cok[i].Y > p.Y != cok[j].Y > p.Y)
            {
                // This is the X where the edge meets the horizontal line through p; only crossings
                // to the right of p are counted.
                double x = (cok[j].X - cok[i].X) * (p.Y - cok[i].Y) / (cok[j].Y - cok[i].Y) + cok[i].X;
                if (p.X < x) iceride = !iceride;
            }
            j = i;
        }
        return iceride;
    }

    /// <summary>Tek kuyunun birim debi (1 m³/s) için p noktasındaki etkisi; sınır varsa ayna kuyusu dahil.
    /// Basınçlıda düşüm, serbestte $H^2-h^2$ cinsindendir.</summary>
    private static double BirimEtki(AkiferModeli e, PlanKuyusu k, Nk p)
    {
        // r is clamped to the well radius, so points inside the bore, including the well's own
        // centre, get the face value instead of ln of zero.
        var kuyu = new Nk(k.XM, k.YM);
        double r = Math.Max(k.YaricapM, Uzaklik(kuyu, p));
        bool ayna = e.SinirTuru != SinirTuruPlan.Yok;
        double rAyna = double.NaN;
        // The image is the real well mirrored in the boundary line, and its distance is clamped
        // the same way.
        if (ayna) rAyna = Math.Max(k.YaricapM, Uzaklik(Yansit(e.SinirA, e.SinirB, kuyu), p));
        // A recharge boundary holds the head, so its image gets the opposite sign. An impermeable
        // boundary's image gets the same sign.
        double isaret = e.SinirTuru == SinirTuruPlan.Besleme ? -1.0 : 1.0;

        // A NaN time selects steady flow; Ortak sets a time only when a positive duration and a
        // positive storage were given.
        if (!double.IsNaN(e.ZamanSaniye))
        {
            // Transmissivity uses the confined thickness m for confined aquifers and the saturated
            // thickness H otherwise. The unconfined transient value is therefore a linearised
            // drawdown, which DusumeCevir converts afterwards.
            double iletim = e.KMs * (e.Tur == AkiferTuru.Basincli ? e.UstKalinlikM : e.AkiferKalinligiM);
            double Theis(double rr) => W(rr * rr * e.Depolama / (4.0 * iletim * e.ZamanSaniye));
            // Per 1 m³/s this gives s = W(u)/(4πT) for the well plus the signed image term.
            return (Theis(r) + (ayna ? isaret * Theis(rAyna) : 0.0)) / (4.0 * Math.PI * iletim);
        }

        // Beyond the radius of influence ln(R/r) would turn negative, so each term is clamped to
        // zero: a point farther than R from a well gets nothing from it.
        double Kararli(double rr) => Math.Max(0.0, Math.Log(e.EtkiYaricapiM / rr));
        // With a recharge boundary R cancels out: ln(R/r) − ln(R/r') = ln(r'/r). For r = 10 and r'
        // = 50, n = ln 5 ≈ 1.609. On the well's own side of the line r' exceeds r, so the value is
        // positive there.
        double n = e.SinirTuru == SinirTuruPlan.Besleme ? Math.Log(rAyna / r) : Kararli(r) + (ayna ? Kararli(rAyna) : 0.0);
        // Unconfined steady results are in H² − h² per m³/s (divided by πK); confined results are
        // drawdowns per m³/s (divided by 2πKm).
        if (e.Tur != AkiferTuru.Basincli) return n / (Math.PI * e.KMs);
        return n / (2.0 * Math.PI * e.KMs * e.UstKalinlikM);
    }

    private static double Etki(AkiferModeli e, IReadOnlyList<PlanKuyusu> kuyular, Nk p)
    {
        // SinirZarfDeger holds the wells' side as a cross-product value. A point strictly on the
        // other side returns NaN, while points within 1e-9 of the line are still evaluated.
        if (e.SinirTuru != SinirTuruPlan.Yok && Math.Sign(Taraf(e.SinirA, e.SinirB, p)) != Math.Sign(e.SinirZarfDeger) && Math.Abs(Taraf(e.SinirA, e.SinirB, p)) > 1e-9)
            return double.NaN; // sınırın öbür tarafında

        double v = 0.0;
        // DebiLs is in L/s, hence the division by 1000 to reach the m³/s that BirimEtki is
        // normalised to. Summing before conversion keeps unconfined effects additive in H² − h².
        foreach (var k in kuyular) v += k.DebiLs / 1000.0 * BirimEtki(e, k, p);

        return DusumeCevir(e, v);
    }

    /// <summary>Süperpoze edilmiş etkiyi düşüme çevirir (serbestte $H-\sqrt{H^2-v}$).</summary>
    private static double DusumeCevir(AkiferModeli e, double v)
    {
        // Confined values are already drawdowns.
        if (e.Tur == AkiferTuru.Basincli) return v;

        double kalinlik = e.AkiferKalinligiM;
        if (!double.IsNaN(e.ZamanSaniye))
        {
            // In transient unconfined flow, v is the linearised drawdown s' = s − s²/(2H), and s =
            // H − √(H² − 2H·s') inverts it. For H = 10 and v = 1.8: √(100 − 36) = 8, so s = 2.
            double suKotu = kalinlik * kalinlik - 2.0 * kalinlik * v;
            // Once v reaches H/2 the root has no real value, and the result is capped at the full
            // thickness.
            return suKotu <= 0 ? kalinlik : kalinlik - Math.Sqrt(suKotu);
        }

        // In steady unconfined flow, v = H² − h², so s = H − √(H² − v). For H = 10 and v = 36, s =
        // 2. When v ≥ H² the result is capped at H.
        double kare = kalinlik * kalinlik - v;
        return kare <= 0 ? kalinlik : kalinlik - Math.Sqrt(kare);
    }

    /// <summary>
    /// Inverse of DusumeCevir: turns a wanted drawdown into the linear quantity that Etki sums, so
    /// ratios of these values are ratios of discharges. For H = 10 and s = 2: steady unconfined
    /// gives 100 − 64 = 36, transient unconfined 2 − 4/20 = 1.8, and confined 2.
    /// </summary>
    private static double KuyuyaVerilmesiGereken(AkiferModeli e, double dusum)
    {
        if (e.Tur == AkiferTuru.Basincli) return dusum;
        if (!double.IsNaN(e.ZamanSaniye)) return dusum - dusum * dusum / (2.0 * e.AkiferKalinligiM);
        return e.AkiferKalinligiM * e.AkiferKalinligiM - (e.AkiferKalinligiM - dusum) * (e.AkiferKalinligiM - dusum);
    }

    /// <summary>Tek noktada grubun düşümü (NaN = fiziksel anlamsız / sınırın öbür tarafında).</summary>
    public static double NoktadaDusum(KuyuGrubuTanimi t, double x, double y, double etkiYaricapiM)
    {
        // Rebuilds the model on every call from the definition's own wells and the given radius,
        // discarding the error text, so any invalid input yields NaN.
        var e = Ortak(t, etkiYaricapiM, t.Kuyular, out _);
        return e is null ? double.NaN : Etki(e, t.Kuyular, new Nk(x, y));
    }

    /// <summary>
    /// Validates the definition and builds the AkiferModeli shared by later calls; on failure it
    /// returns null with a text key in hata. The checks run in a fixed order, so only the first
    /// failing one is reported.
    /// </summary>
    private static AkiferModeli? Ortak(KuyuGrubuTanimi t, double etkiYaricapiM, IReadOnlyList<PlanKuyusu> kuyular, out string hata)
    {
        hata = null;
        if (double.IsNaN(t.KMs) || t.KMs <= 0) { hata = "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P2e2c0920"; return null; }
        if (double.IsNaN(t.SuKotuM) || double.IsNaN(t.TabanKotuM) || t.SuKotuM <= t.TabanKotuM) { hata = "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P43fb19f7"; return null; }
        // H is the water level above the base. It serves as the saturated thickness in unconfined
        // flow.
        double akifer = t.SuKotuM - t.TabanKotuM;
        double ustKalinlik = double.NaN;
        if (t.Tur == AkiferTuru.Basincli)
        {
            if (double.IsNaN(t.UstKotuM) || t.UstKotuM <= t.TabanKotuM) { hata = "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P3fd273b4"; return null; }
            // The confined thickness m runs from the base to the aquifer top, so the top must lie
            // above the base.
            ustKalinlik = t.UstKotuM - t.TabanKotuM;
        }

        double zaman = double.NaN;
        if (!double.IsNaN(t.ZamanGun))
        {
            if (t.ZamanGun <= 0) { hata = "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P967c8ad7"; return null; }
            if (double.IsNaN(t.Depolama) || t.Depolama <= 0)
            { hata = t.Tur == AkiferTuru.Basincli ? "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P10c4cf68" : "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P17d9ccd0"; return null; }
            // Days become seconds for use in u = r²S/(4Tt).
            zaman = t.ZamanGun * GunSaniye;
        }

        // sinirDeger stays 0 without a boundary, and also when the well list is empty.
        double sinirDeger = 0.0;
        if (t.SinirTuru != SinirTuruPlan.Yok)
        {
            if (Uzaklik(t.SinirA, t.SinirB) < 1e-6) { hata = "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P2fba5e7c"; return null; }
            foreach (var k in kuyular)
            {
                double d = Taraf(t.SinirA, t.SinirB, new Nk(k.XM, k.YM));
                // Tüm kuyular sınırın aynı tarafında ve sınırın üzerinde olmamalı.
                if (Math.Abs(d) < 1e-9 || (sinirDeger != 0.0 && Math.Sign(d) != Math.Sign(sinirDeger)))
                { hata = OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P8de120b9", k.Ad); return null; }
                // Every accepted well shares one sign, so the last value stands for all of them.
                // Etki compares point sides against it.
                sinirDeger = d;
            }
        }
        // Storage is passed only for transient runs, so a NaN time and a NaN storage always go
        // together.
        return new AkiferModeli(t.Tur, t.KMs, akifer, ustKalinlik, double.IsNaN(zaman) ? double.NaN : t.Depolama, zaman,
            etkiYaricapiM, t.SinirTuru, t.SinirA, t.SinirB, sinirDeger);
    }

    /// <summary>Tasarım modunda aday kuyuları üretip hedef debiyi dağıtır; denetim modunda verilen
    /// kuyuları olduğu gibi kullanır. Ardından düşüm ızgarası, kontrol noktaları ve eş düşüm çizgileri üretilir.</summary>
    public static KuyuGrubuSonucu Hesapla(KuyuGrubuTanimi t)
    {
        var s = new KuyuGrubuSonucu();

        // Wells given for checking are copied into new objects because later scaling writes
        // DebiLs, so the caller's list is left unchanged.
        var aday = t.Tasarim ? TasarimAdayi(t, s) : t.Kuyular.Select(k => new PlanKuyusu { Ad = k.Ad, XM = k.XM, YM = k.YM, DebiLs = k.DebiLs, YaricapM = k.YaricapM }).ToList();
        if (aday.Count == 0)
        {
            s.Notlar.Add(Metin(t.Tasarim ? "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P18cf3074" : "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P0e465060"));
            return s;
        }
        // A positive radius is needed because distances are clamped to it and capacities scale
        // with it.
        if (aday.Any(k => k.YaricapM <= 0)) { s.Notlar.Add(Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P9e660f59")); return s; }
        if (t.Tasarim && double.IsNaN(t.HedefSuKotuM)) { s.Notlar.Add(Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pf72be16b")); return s; }

        bool sarfiyat = !double.IsNaN(t.ZamanGun);
        // R is iterated only for steady runs with no given radius and no recharge boundary, since
        // Theis and the recharge image do not use R. 100 m serves as the starting value and as the
        // placeholder passed when R is unused.
        bool etkiOtomatik = !sarfiyat && t.SinirTuru != SinirTuruPlan.Besleme && double.IsNaN(t.EtkiYaricapiM);
        double etkiR = double.IsNaN(t.EtkiYaricapiM) ? 100.0 : t.EtkiYaricapiM;
        if (!sarfiyat && !double.IsNaN(t.EtkiYaricapiM) && t.EtkiYaricapiM <= 0)
        { s.Notlar.Add(Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pcf0e03db")); return s; }

        var e = Ortak(t, etkiR, aday, out var hata);
        if (e is null) { s.Notlar.Add(Metin(hata)); return s; }

        // The target drawdown is the lowering from the current water level to the required level.
        double hedef = double.IsNaN(t.HedefSuKotuM) ? double.NaN : t.SuKotuM - t.HedefSuKotuM;
        s.HedefDusumM = hedef;
        if (!double.IsNaN(hedef) && hedef <= 0) s.Notlar.Add(Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P34c0db4b"));
        // An unconfined target at or beyond H would require a fully dry aquifer, so the run stops
        // here.
        if (t.Tur == AkiferTuru.Serbest && !double.IsNaN(hedef) && hedef >= e.AkiferKalinligiM)
        { s.Notlar.Add(Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pe718a8c2")); return s; }

        // Control points depend only on the excavation polygon, so they are built once before the
        // loop.
        var kontrol = KontrolNoktaAdaylari(t);

        // Etki yarıçapı otomatik: Sichardt bağıntısı ile kuyu düşümü arasında iterasyonla sabitlenir.
        for (int it = 0; it < (etkiOtomatik ? 40 : 1); it++)
        {
            // Each pass redistributes discharges for the current R, takes the largest well-face
            // drawdown s and forms R = 3000·s·√K. s is capped at H, and R is floored at ten well
            // radii.
            e = e with { EtkiYaricapiM = etkiR };
            if (t.Tasarim) Dagit(e, aday, kontrol, t, hedef, s);
            if (!etkiOtomatik) break;
            double enBuyukKuyuDusumu = aday.Max(k => Etki(e, aday, new Nk(k.XM + k.YaricapM, k.YM)));
            double enKotu = Math.Max(10.0 * aday.Max(k => k.YaricapM), 3000.0 * Math.Min(enBuyukKuyuDusumu, e.AkiferKalinligiM) * Math.Sqrt(t.KMs));
            // Stops when the new R is within 0.1% of the old one; otherwise it averages the two to
            // damp oscillation. For R = 100, s = 2 m and √K = 0.01 the candidate is 60, so the
            // next R is 80.
            if (Math.Abs(enKotu - etkiR) < 0.001 * etkiR) { etkiR = enKotu; break; }
            etkiR = 0.5 * (etkiR + enKotu);
        }
        // Applied again after the loop because the last averaged R has not yet been used for a
        // distribution.
        e = e with { EtkiYaricapiM = etkiR };
        if (t.Tasarim) Dagit(e, aday, kontrol, t, hedef, s);

        // The reported R is NaN whenever it does not enter the formulas.
        s.EtkiYaricapiM = sarfiyat || t.SinirTuru == SinirTuruPlan.Besleme ? double.NaN : etkiR;
        s.EtkiYaricapiKaynagi = sarfiyat ? Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P88d8c99c")
                              : t.SinirTuru == SinirTuruPlan.Besleme ? Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pe3ffc3d5")
                              : etkiOtomatik ? Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P0eeff739") : Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pae78247e");

        // Fills well results, control points, the grid and the smallest drawdown inside the
        // excavation.
        Degerlendir(e, aday, kontrol, t, s);

        // Tasarımda kazı içindeki en az düşüm hedefin altında kaldıysa debiler oransal ölçeklenir.
        if (t.Tasarim && !double.IsNaN(hedef) && hedef > 0 && s.EnAzKaziDusumuM > 0 && s.EnAzKaziDusumuM < hedef - 1e-9)
        {
            // Summed values are proportional to the discharges, and the conversion to drawdown is
            // monotonic. Scaling all rates by the ratio of required linear values therefore brings
            // the weakest point to the target, within the unclamped range. Confined example:
            // target 3 m, minimum 2.4 m, ratio 1.25.
            double oran = KuyuyaVerilmesiGereken(e, hedef) / KuyuyaVerilmesiGereken(e, s.EnAzKaziDusumuM);
            foreach (var k in aday) k.DebiLs *= oran;
            // Every stored result was computed with the old rates, so it must be recomputed.
            Degerlendir(e, aday, kontrol, t, s);
        }

        // Contours are traced from the final grid only.
        Besalti(s);
        s.Basarili = true;

        string akifTur = t.Tur switch
        {
            AkiferTuru.Basincli => sarfiyat ? Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P11a6f667") : Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pdcc24bf0"),
            AkiferTuru.Serbest when !sarfiyat => Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P981197b5"),
            _ => Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P388da6b9"),
        };
        s.Notlar.Add(OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Paf309a22", akifTur, aday.Count, s.ToplamDebiLs));
        if (!sarfiyat && t.SinirTuru != SinirTuruPlan.Besleme)
            s.Notlar.Add(OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P12311e2b", etkiR, s.EtkiYaricapiKaynagi));

        if (t.SinirTuru != SinirTuruPlan.Yok)
            s.Notlar.Add(Metin(t.SinirTuru == SinirTuruPlan.Besleme ? "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P45c6fc2f" : "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P9c4306d9"));
        if (s.Kuyular.Any(k => k.Kurur)) s.Notlar.Add(OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pf707aea0", s.Kuyular.Count(k => k.Kurur)));
        // These are wells asked for more than the face capacity computed in Degerlendir. The note
        // reports their count and the smallest such capacity.
        var asiri = s.Kuyular.Where(k => k.DebiLs > k.KapasiteLs + 1e-9).ToList();
        if (asiri.Count > 0) s.Notlar.Add(OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P92477ba0", asiri.Count, asiri.Min(k => k.KapasiteLs)));
        if (t.Tur == AkiferTuru.Basincli && !double.IsNaN(t.UstKotuM))
        {
            // This is the drawdown available before the head falls below the confining top; the
            // largest well-face drawdown is compared against it.
            double izinUstKalinlik = t.SuKotuM - t.UstKotuM;
            double enBuyukGereksinme = s.Kuyular.Count == 0 ? 0.0 : s.Kuyular.Max(k => k.DusumM);
            if (enBuyukGereksinme > izinUstKalinlik) s.Notlar.Add(OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Paeb045c6", enBuyukGereksinme, izinUstKalinlik));
        }
        if (!double.IsNaN(hedef) && hedef > 0 && !double.IsNaN(s.EnAzKaziDusumuM))
            s.Notlar.Add(s.HedefSaglandi ? OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P45d88b87", s.EnAzKaziDusumuM, hedef) : OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P1ff8f409", s.EnAzKaziDusumuM, hedef));

        s.Notlar.Add(Metin("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P0f20aa17"));
        return s;
    }

    /// <summary>Kuyu sonuçları, kontrol noktaları, düşüm ızgarası ve kazı içindeki en az düşüm.</summary>
    private static void Degerlendir(AkiferModeli e, List<PlanKuyusu> aday, List<(string Ad, Nk P)> kontrol, KuyuGrubuTanimi t, KuyuGrubuSonucu s)
    {
        // The lists are cleared first because this method runs again after rescaling.
        s.Kuyular.Clear();
        s.KontrolNoktalari.Clear();
        foreach (var k in aday)
        {
            // Well drawdown is read at the well face, one radius towards +X from the centre, with
            // every well including this one contributing.
            double dusum = Etki(e, aday, new Nk(k.XM + k.YaricapM, k.YM));
            // The wetted length is the confined thickness m, or the saturated thickness left after
            // the drawdown.
            double islakBoy = t.Tur == AkiferTuru.Basincli ? e.UstKalinlikM : Math.Max(0.0, e.AkiferKalinligiM - dusum);
            // Capacity is 2π·r·h·√K/15 in m³/s, times 1000 for L/s. For r = 0.15, h = 8 and K =
            // 1e-4 this gives about 0.005 m³/s, roughly 5 L/s.
            double kapasite = 2.0 * Math.PI * k.YaricapM * islakBoy * Math.Sqrt(t.KMs) / 15.0 * 1000.0;
            // A well counts as dry only in unconfined flow, once its drawdown reaches H, the cap
            // DusumeCevir applies.
            bool kurur = t.Tur == AkiferTuru.Serbest && dusum >= e.AkiferKalinligiM - 1e-9;
            s.Kuyular.Add(new KuyuSonucu(k.Ad, k.XM, k.YM, k.DebiLs, dusum, kapasite, kurur));
        }
        s.ToplamDebiLs = aday.Sum(k => k.DebiLs);
        foreach (var (ad, p) in kontrol)
            s.KontrolNoktalari.Add(new KontrolNoktasi(ad, p.X, p.Y, Etki(e, aday, p)));

        IzgaraDusumu(e, aday, t, s);

        s.EnAzKaziDusumuM = double.NaN;
        // The sample is the control points plus the grid nodes inside the polygon; NaN values from
        // beyond a boundary are skipped.
        if (t.KaziCokgeni.Count >= 3)
        {
            var degerler = new List<double>(s.KontrolNoktalari.Select(k => k.DusumM).Where(v => !double.IsNaN(v)));
            for (int j = 0; j < s.Ny; j++)
                for (int i = 0; i < s.Nx; i++)
                {
                    var q = new Nk(s.X0 + i * s.Adim, s.Y0 + j * s.Adim);
                    // The grid is stored row by row with index j·Nx + i, matching IzgaraDusumu.
                    double v = s.Izgara[(long)j * s.Nx + i];
                    if (IcindeMi(t.KaziCokgeni, q) && !double.IsNaN(v)) degerler.Add(v);
                }
            // The value is NaN when nothing valid was sampled; Hesapla then skips both the
            // rescaling and the target note.
            s.EnAzKaziDusumuM = degerler.Count == 0 ? double.NaN : degerler.Min();
        }
    }

    private static List<PlanKuyusu> TasarimAdayi(KuyuGrubuTanimi t, KuyuGrubuSonucu s)
    {
        var cok = t.KaziCokgeni;
        // At least a triangle and one well are required. An empty list makes Hesapla stop with a
        // note.
        if (cok.Count < 3 || t.TasarimKuyuSayisi < 1) return new List<PlanKuyusu>();

        // Çokgenin dönüş yönü alan işaretinden bulunur (CCW olmak zorunda değil).
        double alan = 0;
        // The shoelace sum gives twice the signed area: positive for counter-clockwise order, so o
        // is +1 for CCW and −1 for clockwise rings.
        for (int i = 0; i < cok.Count; i++)
        {
            var a = cok[i]; var b = cok[(i + 1) % cok.Count];
            alan += a.X * b.Y - b.X * a.Y;
        }
        double o = alan > 0 ? 1.0 : -1.0;

        double uzak = t.TasarimKenarUzakligiM;
        var poli = new List<Nk>();
        for (int i = 0; i < cok.Count; i++)
        {
            var prev = cok[(i - 1 + cok.Count) % cok.Count];
            var cur = cok[i];
            var next = cok[(i + 1) % cok.Count];

            // IcNormal returns (o·dy, −o·dx)/l, and the factor o makes this point away from the
            // interior for either winding. With a positive distance, the offset ring lies outside
            // the excavation.
            var iu = IcNormal(prev, cur, o);
            var s1 = IcNormal(cur, next, o);
            double tx = iu.nx + s1.nx, ty = iu.ny + s1.ny;
            // oran is the cosine of half the angle between the two edge normals, so moving
            // uzak/oran along their bisector keeps the vertex uzak from both edges. At a square
            // corner the cosine is 1/√2 and the shift is √2·uzak. The 0.2 floor caps the shift at
            // 5·uzak.
            double len = Math.Sqrt(tx * tx + ty * ty);
            // Sivri köşelerde açıortay boyunca öteleme sınırlanır
            double oran = Math.Max(0.2, (iu.nx * tx + iu.ny * ty) / Math.Max(1e-12, len));
            // Opposite normals, from an edge that folds back, leave no bisector, so the previous
            // edge's normal is used.
            poli.Add(len < 1e-9 ? new Nk(cur.X + iu.nx * uzak, cur.Y + iu.ny * uzak)
                                : new Nk(cur.X + tx / len * uzak / oran, cur.Y + ty / len * uzak / oran));
        }

        // Kuyular ötelenmiş çevre boyunca eşit aralıkla dizilir.
        double tumX = 0.0;
        for (int i = 0; i < poli.Count; i++) tumX += Uzaklik(poli[i], poli[(i + 1) % poli.Count]);
        // The spacing is perimeter over well count, and well i sits at arc length (i +
        // 0.5)·spacing. A perimeter of 200 with 4 wells puts them at 25, 75, 125 and 175.
        double eksen = tumX / t.TasarimKuyuSayisi;

        var ilk = new List<PlanKuyusu>();
        for (int i = 0; i < t.TasarimKuyuSayisi; i++)
        {
            double ara = (i + 0.5) * eksen, d = 0;
            for (int j = 0; j < poli.Count; j++)
            {
                var a = poli[j];
                var b = poli[(j + 1) % poli.Count];
                double len = Uzaklik(a, b);
                // Walks the edges, accumulating length until it reaches the one containing that
                // arc length, then interpolates along it. The tolerance keeps a point that lands
                // exactly on a vertex from being skipped.
                if (d + len >= ara - 1e-9)
                {
                    double u = (ara - d) / len;
                    // The name is a fixed text key followed by the 1-based index; the discharge is
                    // not set here and is assigned by Dagit.
                    ilk.Add(new PlanKuyusu { Ad = "Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pb4a87c60" + (i + 1).ToString(), XM = a.X + (b.X - a.X) * u, YM = a.Y + (b.Y - a.Y) * u, YaricapM = t.TasarimYaricapM });
                    break;
                }
                d += len;
            }
        }
        s.Notlar.Add(OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.Pe437dd37", ilk.Count, uzak, eksen));
        return ilk;
    }

    /// <summary>Kontrol noktaları: çokgen köşeleri + kenar ortaları + (çokgenin içindeyse) ağırlık merkezi.</summary>
    private static List<(string Ad, Nk P)> KontrolNoktaAdaylari(KuyuGrubuTanimi t)
    {
        var pts = new List<(string, Nk)>();
        var cok = t.KaziCokgeni;
        if (cok.Count < 3) return pts;
        for (int i = 0; i < cok.Count; i++)
        {
            pts.Add((OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P933af787", i + 1), cok[i]));
            var nx = cok[(i + 1) % cok.Count];
            pts.Add((OrtakDil.K("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P8f9ea952", i + 1, (i + 1) % cok.Count + 1), new Nk((cok[i].X + nx.X) / 2, (cok[i].Y + nx.Y) / 2)));
        }
        // This is the average of the vertices, not the area centroid. It is used only if it falls
        // inside, which a concave polygon may prevent.
        var cg = new Nk(cok.Average(v => v.X), cok.Average(v => v.Y));
        if (IcindeMi(cok, cg)) pts.Add((OrtakDil.C("Hesap.Her.Atalar.KGrubu.OrtakKutu.Bölme.P5ee16f35"), cg));
        return pts;
    }

    /// <summary>Tüm kuyulara eşit debi verilir; kontrol noktalarındaki en küçük birim etki hedefi
    /// sağlayacak biçimde ölçeklenir.</summary>
    private static void Dagit(AkiferModeli e, List<PlanKuyusu> aday, List<(string Ad, Nk P)> kontrol, KuyuGrubuTanimi t, double hedef, KuyuGrubuSonucu s)
    {
        // Without a positive target or any control point, every well gets zero discharge.
        if (double.IsNaN(hedef) || hedef <= 0 || kontrol.Count == 0)
        {
            foreach (var k in aday) k.DebiLs = 0;
            return;
        }
        foreach (var k in aday) k.DebiLs = 1.0;
        double sumDusumMin = double.PositiveInfinity;
        // For each control point, the linear effects of all wells at 1 L/s each (0.001 m³/s) are
        // summed, without checking boundary sides. The smallest positive sum marks the weakest
        // point, which sets the rate.
        foreach (var (_, p) in kontrol)
        {
            double sum = 0.0;
            foreach (var k in aday)
            {
                var etki = BirimEtki(e, k, p);
                sum += 0.001 * etki;
            }
            if (sum > 0) sumDusumMin = Math.Min(sumDusumMin, sum);
        }
        // Because effects are linear, the required linear value divided by the per-L/s sum is the
        // common rate in L/s. Confined example: a 2 m target and a weakest sum of 0.05 m per L/s
        // give 40 L/s per well. If no sum was positive, the rate is zero.
        double oran = double.IsInfinity(sumDusumMin) ? 0.0 : KuyuyaVerilmesiGereken(e, hedef) / sumDusumMin;
        foreach (var k in aday) k.DebiLs = oran;
    }

    /// <summary>Noktaların ağırlık merkezinin sınır doğrusu üzerindeki izdüşümü. Sınır yoksa, sınır
    /// noktasalsa ya da izdüşüm noktaların kapsamına göre çok uzaktaysa null.</summary>
    public static Nk? SinirYakinNoktasi(KuyuGrubuTanimi t, IReadOnlyList<Nk> pts)
    {
        if (t.SinirTuru == SinirTuruPlan.Yok || pts.Count == 0) return null;
        double dx = t.SinirB.X - t.SinirA.X;
        double dy = t.SinirB.Y - t.SinirA.Y;
        double cap = dx * dx + dy * dy;
        if (cap < 1e-12) return null;
        double cx = pts.Average(p => p.X), cy = pts.Average(p => p.Y);
        // u parameterises the line a→b, so the result is the foot of the perpendicular from the
        // mean of the points.
        double u = ((cx - t.SinirA.X) * dx + (cy - t.SinirA.Y) * dy) / cap;
        var izdusum = new Nk(t.SinirA.X + u * dx, t.SinirA.Y + u * dy);
        double buyukYaricap = Math.Max(pts.Max(p => p.X) - pts.Min(p => p.X), pts.Max(p => p.Y) - pts.Min(p => p.Y));
        // The foot is kept only within max(60, 3·extent) of the mean; with an extent of 50 the
        // limit is 150. The negated comparison also rejects a NaN distance.
        if (!(Math.Sqrt((izdusum.X - cx) * (izdusum.X - cx) + (izdusum.Y - cy) * (izdusum.Y - cy)) <= Math.Max(60.0, 3.0 * buyukYaricap))) return null;
        return izdusum;
    }

    /// <summary>Kuyuları, kazı köşelerini ve (varsa) sınır izdüşümünü pay bırakarak kapsayan düşüm ızgarası.</summary>
    private static void IzgaraDusumu(AkiferModeli e, List<PlanKuyusu> kuyular, KuyuGrubuTanimi t, KuyuGrubuSonucu s)
    {
        // The grid covers all wells, the excavation vertices and, when near enough, the boundary
        // foot point, so the boundary area appears on the grid.
        var pts = new List<Nk>(kuyular.Select(k => new Nk(k.XM, k.YM)).Concat(t.KaziCokgeni));
        var izdusum = SinirYakinNoktasi(t, pts);
        if (izdusum is { } p0) pts.Add(p0);
        double minX = pts.Min(p => p.X), maxX = pts.Max(p => p.X);
        double minY = pts.Min(p => p.Y), maxY = pts.Max(p => p.Y);
        double hacim = Math.Max(maxX - minX, maxY - minY);
        // The margin on every side is the larger of 20 and 0.6 times the extent, and the step is
        // the longer padded side over 120. For an extent of 100: margin 60, side 220, step ≈ 1.83,
        // and 121 nodes along that side.
        double pay = Math.Max(20.0, 0.6 * hacim);
        minX -= pay; maxX += pay; minY -= pay; maxY += pay;
        double izgaraAdim = Math.Max(maxX - minX, maxY - minY) / 120.0;

        s.X0 = minX; s.Y0 = minY; s.Adim = izgaraAdim;
        // Rounding up and adding one keeps both end nodes; the long product sizes the array
        // without int overflow.
        s.Nx = (int)Math.Ceiling((maxX - minX) / izgaraAdim) + 1;
        s.Ny = (int)Math.Ceiling((maxY - minY) / izgaraAdim) + 1;
        s.Izgara = new double[(long)s.Nx * s.Ny];
        double en = 0;
        for (int j = 0; j < s.Ny; j++)
            for (int i = 0; i < s.Nx; i++)
            {
                var p = new Nk(minX + i * izgaraAdim, minY + j * izgaraAdim);
                double v = Etki(e, kuyular, p);
                s.Izgara[(long)j * s.Nx + i] = v;
                // The maximum ignores NaN nodes and stays 0 when no node is positive, in which
                // case Besalti does nothing.
                if (!double.IsNaN(v)) en = Math.Max(en, v);
            }
        s.EnBuyukDusumM = en;
    }

    private static void Besalti(KuyuGrubuSonucu s)
    {
        if (s.EnBuyukDusumM <= 0) return;
        // Aims at about twelve levels: the raw step max/12 is rounded up to 1, 2, 2.5, 5 or 10
        // times a power of ten. For a maximum of 7.3 the raw step is 0.608, the power 0.1 and the
        // step 1.0, giving levels 1 to 7.
        double eksen = s.EnBuyukDusumM / 12.0;
        double tanim = Math.Pow(10, Math.Floor(Math.Log10(eksen)));
        double adim = new[] { 1.0, 2.0, 2.5, 5.0, 10.0 }.Select(c => c * tanim).First(c => c >= eksen);
        for (double seviye = adim; seviye < s.EnBuyukDusumM; seviye += adim)
        {
            var segmentler = new List<(Nk, Nk)>();
            // Marching squares over each cell; a cell with any NaN corner is skipped, so contours
            // stop at the boundary.
            for (int j = 0; j + 1 < s.Ny; j++)
                for (int i = 0; i + 1 < s.Nx; i++)
                {
                    double v00 = s.Izgara[(long)j * s.Nx + i];
                    double v10 = s.Izgara[(long)j * s.Nx + i + 1];
                    double v11 = s.Izgara[(long)(j + 1) * s.Nx + i + 1];
                    double v01 = s.Izgara[(long)(j + 1) * s.Nx + i];
                    if (double.IsNaN(v00) || double.IsNaN(v10) || double.IsNaN(v11) || double.IsNaN(v01)) continue;
                    double x0 = s.X0 + i * s.Adim, y0 = s.Y0 + j * s.Adim, dx = s.Adim;
                    var p = new List<Nk>();
                    // Edges are visited in corner order 00, 10, 11, 01, so crossings come out in
                    // that edge order.
                    KesisimEkle(v00, v10, new Nk(x0, y0), new Nk(x0 + dx, y0), seviye, ref p);
                    KesisimEkle(v10, v11, new Nk(x0 + dx, y0), new Nk(x0 + dx, y0 + dx), seviye, ref p);
                    KesisimEkle(v11, v01, new Nk(x0 + dx, y0 + dx), new Nk(x0, y0 + dx), seviye, ref p);
                    KesisimEkle(v01, v00, new Nk(x0, y0 + dx), new Nk(x0, y0), seviye, ref p);
                    // Two crossings form one segment. Four, a saddle, are paired first with second
                    // and third with fourth, in edge order.
                    if (p.Count == 2) segmentler.Add((p[0], p[1]));
                    else if (p.Count == 4)
                    {
                        segmentler.Add((p[0], p[1]));
                        segmentler.Add((p[2], p[3]));
                    }
                }
            // Levels are built by repeated addition, so rounding to six decimals removes floating
            // drift from the stored level.
            if (segmentler.Count > 0) s.EsDusumler.Add((Math.Round(seviye, 6), segmentler));
        }
    }

    private static void KesisimEkle(double a, double b, Nk p1, Nk p2, double seviye, ref List<Nk> sonuc)
    {
        // Only a strict change of sign across the edge counts, so an end lying exactly on the
        // level adds nothing. The crossing is found by linear interpolation.
        if ((a - seviye) * (b - seviye) >= 0) return;
        double t = (seviye - a) / (b - a);
        sonuc.Add(new Nk(p1.X + (p2.X - p1.X) * t, p1.Y + (p2.Y - p1.Y) * t));
    }

    internal static string Metin(string eDeger) => OrtakDil.C(eDeger);

    /// <summary>a→b kenarının, dönüş yönü s ile içe bakan birim normali.</summary>
    private static (double nx, double ny) IcNormal(Nk a, Nk b, double s) { double dx = b.X - a.X, dy = b.Y - a.Y, l = Math.Sqrt(dx * dx + dy * dy); return (s * dy / l, -s * dx / l); }

    /// <summary>
    /// Holds the validated inputs. A NaN ZamanSaniye selects the steady formulas, and Depolama is
    /// NaN then too. UstKalinlikM is NaN for unconfined aquifers. SinirZarfDeger is the wells' side
    /// of the boundary as a cross product.
    /// </summary>
    private sealed record AkiferModeli(
        AkiferTuru Tur, double KMs, double AkiferKalinligiM, double UstKalinlikM, double Depolama, double ZamanSaniye,
        double EtkiYaricapiM, SinirTuruPlan SinirTuru, Nk SinirA, Nk SinirB, double SinirZarfDeger);
}
