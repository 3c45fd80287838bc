/*
 * Sizes the upper footing of a double footing from the plan extent of the superstructure elements.
 * It then works out that footing's self-weight and spreads the weight over the lower raft area as
 * an extra uniform pressure. Hesapla does the checks and geometry and calls Oneri for explanatory
 * notes. AltPlagaEkKpa and PlakNotlari each call Hesapla again and use only its numbers, while
 * Metraj works from the raft outline alone. All of them return empty or zero results when the
 * double-footing option is off.
 */
using System.Collections.Generic;
using KazikTemelleri.Proje;
using KazikTemelleri.Domain;
using K = QuadeLin.Ortak.OrtakDil;

namespace KazikTemelleri.Hesap;

public static class CiftTemelUstTemel
{
    /// <summary>
    /// Hesaplandi stays false when an input check fails; the other fields then stay zero and Notlar
    /// carries the reason.
    /// </summary>
    public sealed class Sonuc
    {
        public bool Hesaplandi { get; set; }
        public double CxM, CyM;
        public double BxM, ByM, HM;
        public double AlanM2;
        public double GovdeKn;
        public double GovdeKpa;
        public double AltMevcutAnkrajM;
        public double AltAlanM2;
        public double AltPlagaKpa;
        public List<string> Notlar { get; } = new();
    }

    public sealed record MetrajKalemi(string Poz, string Ad, string Birim, double Miktar, string Aciklama);

    /// <summary>
    /// Fixed 420 MPa steel value passed to TamLbM for the required bar length.
    /// </summary>
    private const double DonatiAkmaMpa = 420.0;

    public static Sonuc Hesapla(KazikProjeModeli m)
    {
        var r = new Sonuc();
        var h = m.Ayarlar;
        if (!h.CiftTemel)
            return r;
        if (h.CiftTemelUstKalinlikM <= 1e-9)
        {
            r.Notlar.Add(K.K("Çift temel üst temelinde yük hesabı için kalınlık (H) gereklidir; stok değer her malzeme, yük ve şartname dökümü için tek başına yeterli olmadığı varsayılamaz. Sürecin tamamlanması için gereken bilgileri kullanıcı tarafından eksiksiz olarak doldurulması zorunludur."));
            return r;
        }
        if (!Beton.Tanimli(h.CiftTemelUstBetonSinifi))
        {
            r.Notlar.Add(K.K("Çift temel üst temelinde beton sınıfı ({0}) tanımlı değil; üst temel alanı ve plak üzerindeki ek yayılı yük hesaplanmadı.", h.CiftTemelUstBetonSinifi));
            return r;
        }
        if (m.UstYapiElemanlari.Count == 0)
        {
            r.Notlar.Add(K.K("Çift temel üst temeli: uygun üst yapı elemanı bulunamadı; üst temel birim görmez."));
            return r;
        }

        // Bounding box of all elements: footprint half-widths are added when an element has one,
        // otherwise only its centre point counts.
        var x0 = double.MaxValue;
        var x1 = double.MinValue;
        var y0 = double.MaxValue;
        var y1 = double.MinValue;
        foreach (var e in m.UstYapiElemanlari)
        {
            var hx = e.AyakIziVar ? e.BxM / 2 : 0;
            var hy = e.AyakIziVar ? e.ByM / 2 : 0;
            x0 = System.Math.Min(x0, e.XM - hx);
            x1 = System.Math.Max(x1, e.XM + hx);
            y0 = System.Math.Min(y0, e.YM - hy);
            y1 = System.Math.Max(y1, e.YM + hy);
        }
        var ta = h.CiftTemelUstTasmaM;
        // Adds the overhang on both sides with a 0.5 m minimum; e.g. an 8 × 6 m box with 0.5 m
        // overhang gives 9 × 7 = 63 m².
        r.BxM = System.Math.Max(0.5, x1 - x0 + 2 * ta);
        r.ByM = System.Math.Max(0.5, y1 - y0 + 2 * ta);
        r.CxM = (x0 + x1) / 2;
        r.CyM = (y0 + y1) / 2;
        r.HM = h.CiftTemelUstKalinlikM;
        r.AlanM2 = r.BxM * r.ByM;
        // With H = 0.6 m and 25 kN/m³ those 63 m² weigh 945 kN; GovdeKpa is that weight per m² of
        // the upper footing itself.
        r.GovdeKn = r.AlanM2 * r.HM * h.BetonBirimAgirligiKnM3;
        r.GovdeKpa = r.HM * h.BetonBirimAgirligiKnM3;
        // Raft thickness less cover converted from cm to m, e.g. 0.80 − 5/100 = 0.75 m.
        r.AltMevcutAnkrajM = m.RadyeKalinlikM - h.RadyePaspayiCm / 100.0;
        r.AltAlanM2 = m.Alan.Var ? m.Alan.AlanM2 : 0;
        // The weight is spread over the whole lower raft, not the upper footing: 945 kN on 200 m²
        // adds 4.725 kPa; with no raft area it stays 0.
        r.AltPlagaKpa = r.AltAlanM2 > 1e-9 ? r.GovdeKn / r.AltAlanM2 : 0;
        r.Hesaplandi = true;

        Oneri(m, r);
        return r;
    }

    public static double AltPlagaEkKpa(KazikProjeModeli m)
    {
        if (!m.Ayarlar.CiftTemel)
            return 0;
        var r = Hesapla(m);
        return r.Hesaplandi ? r.AltPlagaKpa : 0;
    }

    /// <summary>
    /// Notes appear only when Hesapla succeeds with a positive raft pressure; the second one only
    /// when a separate uniform load is passed in.
    /// </summary>
    public static List<string> PlakNotlari(KazikProjeModeli m, double ekYayiliKpa)
    {
        var notlar = new List<string>();
        if (!m.Ayarlar.CiftTemel)
            return notlar;
        var r = Hesapla(m);
        if (!r.Hesaplandi || r.AltPlagaKpa <= 1e-12)
            return notlar;
        notlar.Add(K.K("Çift temel üst temel: gövde yükü G = {0:0.0} kN (alan {1:0.00} m²) alt radye plağına katılır; zemine {2:0.0} kPa",
            r.GovdeKn, r.AltAlanM2, r.AltPlagaKpa));
        if (ekYayiliKpa > 1e-9)
            notlar.Add(K.K("Çift temel: toplam plak yayılı = tekil {0:0.0} + gövde {1:0.0} kPa", ekYayiliKpa, r.AltPlagaKpa));
        return notlar;
    }

    private static void Oneri(KazikProjeModeli m, Sonuc r)
    {
        var h = m.Ayarlar;
        var n = r.Notlar;
        n.Add(K.K("Çift temel üst temeli: {0:0.00} × {1:0.00} m (taşma {2:0.00} m), H = {3:0.00} m, beton {4}, γ = {5:0.0} kN/m²",
            r.BxM, r.ByM, h.CiftTemelUstTasmaM, r.HM, h.CiftTemelUstBetonSinifi, h.BetonBirimAgirligiKnM3, r.GovdeKn, r.GovdeKpa));
        n.Add(r.AltPlagaKpa > 1e-12
            ? K.K("Gövde ≈ {0:0.0} kN (ağırlık); alt alan {1:0.00} m² üzerinden {2:0.0} kPa alt plağa eklenir"
                , r.GovdeKn, r.AltAlanM2, r.AltPlagaKpa)
            : K.K("Alt radye alanı yok; gövde ≈ {0:0.0} kN tekil yükler içinde üst yapı olarak sayıldı", r.GovdeKn));
        n.Add(K.K("Üst temel toplantısı referansta sadece yükü iner; ayrı bir kazık takviyesi hesap edilmez (senet tedir dışı)"));
        // The anchorage check runs only when the pile rebar exists and has an inner ring.
        var d = m.Kazik.Donati;
        if (d is { Var: true, IcHalkaVar: true })
        {
            var fcd = Beton.FckMpa(m.RadyeBetonSinifi);
            var lbd = KancaAcilimi.TamLbM(d.IcHalkaCapiEtkin, fcd, DonatiAkmaMpa);
            var lha = r.AltMevcutAnkrajM;
            // Required length is the larger of the computed one and 20 bar diameters, the diameter
            // being in mm; a 16 mm bar needs at least 0.32 m.
            var min = System.Math.Max(lbd, 20 * d.IcHalkaCapiEtkin / 1000.0);
            // When the available length is short, the note shows the required length times the
            // hook factor for Kanca or UKanca, the headed-bar factor for BaslikliBar, or unchanged
            // otherwise.
            n.Add(K.K("Çift temel, alt radye: iç {0:0} mm — Lbd (standart) = {1:0.00} m; üst temel dibinden sonra mevcut ankraj ≈ {2:0.00} m{3}",
                d.IcHalkaCapiEtkin, min, lha,
                min > lha + 1e-9
                    ? K.K("({0:0.00} m yetersiz; üst temel / daha derin dolgu / 50 mm yukarı; indirilerek gözden geçirin)",
                        min * (m.Ayarlar.Ankraj is AnkrajCozumu.Kanca or AnkrajCozumu.UKanca ? m.Ayarlar.KancaAzaltmaCarpani : m.Ayarlar.Ankraj == AnkrajCozumu.BaslikliBar ? m.Ayarlar.BaslikliAzaltmaCarpani : 1.0))
                    : "(ankraj, üst alt temel dibinden başlatılır)"));
        }
    }

    public static List<MetrajKalemi> Metraj(KazikProjeModeli m)
    {
        var l = new List<MetrajKalemi>();
        if (!m.Ayarlar.CiftTemel)
            return l;
        // An area needs at least three corners; raft volume is that area times raft thickness, and
        // formwork is perimeter times thickness.
        var r = m.Alan.Koseler.Count >= 3 ? m.Alan.AlanM2 : 0;
        if (r > 1e-9)
        {
            l.Add(new MetrajKalemi("101.5001.07", K.K("Alt plak (drenaj taşı üzeri) betonu"), "m³", r * m.RadyeKalinlikM,
                $"{m.RadyeBetonSinifi}, canlı alan {r:0.00} m², H = {m.RadyeKalinlikM:0.00} m"));
            l.Add(new MetrajKalemi("105.1002", K.K("3 m genişlikte YCB kalıbı (çevre)"), "m²",
                (KazikTemelleri.Plan.Geometri.Cevre(m.Alan.Koseler) * m.RadyeKalinlikM),
                K.K("Çevre {0:0.0} m × H {1:0.00} m", KazikTemelleri.Plan.Geometri.Cevre(m.Alan.Koseler), m.RadyeKalinlikM)));
        }
        return l;
    }
}
