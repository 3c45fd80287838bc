/*
 * Estimates settlement of a ground improvement zone from a user-given unimproved settlement.
 * Hesapla clips the soil layers to the influence depth under the foundation and splits them at the
 * column top and bottom. It then scales each slice's raw settlement so the slices sum to
 * OncekiOturmaCm. Next it calls GerilmePaylasimi, which splits the structure load between column
 * and soil by modulus ratio and an optional column capacity, and reduces the improved slices by
 * the resulting factor. The same result also gets an immediate-settlement ratio, an
 * equivalent-footing settlement and approximate spring stiffnesses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZeminIyilestirme.Domain;
using QuadeLin.Ortak;
using rc = ZeminIyilestirme.UI.Dil.Ceviriler;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// İyileştirme sonrası bölge oturmasını hesaplar. Doğal zeminde beklenen toplam oturma
/// tabakalara dağıtılır; iyileştirilmiş bölgedeki tabakalar kolon–zemin gerilme paylaşımıyla azaltılır.
/// </summary>
public static class Oturma
{
    /// <summary>
    /// Kolon ile zemin arasındaki gerilme paylaşımını hesaplar; kolon gerilmesi gerekirse
    /// kolon kapasitesiyle sınırlanır.
    /// </summary>
    public static GerilmePaylasim GerilmePaylasimi(ProjeModeli proje, double ar)
    {
        double q = proje.YapiYukuKpa;
        double ek = KolonModuluKpa(proje);
        double ez = ZeminModuluKpa(proje);
        // A zero soil or column modulus gives a ratio of 1, so no stress concentration.
        double modulOrani = ez < 1e-9 || ek < 1e-9 ? 1d : ek / ez;
        double n = modulOrani;
        bool sinirlandi = false;
        string not = ZiDil.K(rc.Oturma.OtrModulOrani, modulOrani);

        // With no replacement ratio or no load there is nothing to share, so both stresses equal q
        // and the reduction factor is 1.
        if (ar <= 1e-12 || q <= 1e-9)
        {
            return new GerilmePaylasim(q, q, q, 1d, modulOrani, false, 1d, ZiDil.K(rc.Oturma.OtrPaylasimYok));
        }

        // Equilibrium q = ar·σc + (1−ar)·σs with σc = n·σs; e.g. q=100, ar=0.2, n=11 gives σs =
        // 100/3 ≈ 33.3 and σc ≈ 366.7 kPa.
        double zeminKpa = q / (1d + ar * (n - 1d));
        double kolonKpa = n * zeminKpa;
        // Keeps the uncapped column stress for reporting after any capping below.
        double elastikKolonKpa = kolonKpa;
        double izinKpa = 0d;

        var kapasiteler = KolonKapasitesi.Hepsi(proje);
        if (kapasiteler.Count > 0)
        {
            // The allowable column stress is the first capacity entry's design load over its area.
            // For stone columns it is replaced by the stone-column allowable pressure, or by 0 if
            // that was not computed.
            izinKpa = kapasiteler[0].AlanM2 < 1e-9 ? 0d : kapasiteler[0].TasarimKn / kapasiteler[0].AlanM2;
            if (proje.Yontem == IyilestirmeYontemi.TasKolon)
            {
                var tasKolon = TasKolonKapasitesi.Hesapla(proje);
                izinKpa = tasKolon.Hesaplandi ? tasKolon.QizinKpa : 0d;
            }
        }

        if (proje.Ayarlar.NKolonKapasitesiyleSinirlansin && izinKpa > 1e-9 && kolonKpa > izinKpa)
        {
            kolonKpa = izinKpa;
            // Soil takes the remainder so equilibrium still holds; e.g. q=100, ar=0.2 and a cap of
            // 200 give σs = 75 and n ≈ 2.67.
            zeminKpa = (q - ar * izinKpa) / Math.Max(1e-9, 1d - ar);
            // If the remainder is not positive, the split falls back to q on both parts with n=1.
            if (zeminKpa < 1e-9)
            {
                zeminKpa = q;
                kolonKpa = q;
                n = 1d;
                not += ZiDil.K(rc.Oturma.OtrKapasiteYetersiz);
            }
            else
            {
                n = kolonKpa / zeminKpa;
                not += ZiDil.K(rc.Oturma.OtrKapasiteSiniri, izinKpa, n);
            }
            sinirlandi = true;
        }

        // This equals σs/q in both branches, since 1+ar(n−1) = q/σs; the capped example gives
        // 0.75.
        double azaltim = 1d / (1d + ar * (n - 1d));
        not += ZiDil.K(rc.Oturma.OtrOturmaAzaltimi, azaltim);

        return new GerilmePaylasim(q, zeminKpa, kolonKpa, n, modulOrani, sinirlandi, azaltim, not)
        {
            ElastikKolonKpa = elastikKolonKpa,
            IzinKpa = izinKpa,
        };
    }

    /// <summary>Seçilen iyileştirme yönteminin kolon elastisite modülü (kPa).</summary>
    public static double KolonModuluKpa(ProjeModeli proje) => proje.Yontem switch
    {
        IyilestirmeYontemi.JetGrout => proje.Jet.EKpa,
        IyilestirmeYontemi.Dsm => proje.Dsm.EKpa,
        IyilestirmeYontemi.TasKolon => proje.TasKolon.EKpa,
        _ => 0d,
    };

    /// <summary>Zemin modülü: elle girilmişse o, yoksa kolon boyunca kalınlık ağırlıklı Es.</summary>
    public static double ZeminModuluKpa(ProjeModeli proje)
    {
        if (proje.EsElleKpa > 1e-9) return proje.EsElleKpa;
        return AgirlikliEsKpa(proje);
    }

    /// <summary>Kolon boyunca kalan tabakaların kalınlık ağırlıklı Es ortalaması (kPa).</summary>
    public static double AgirlikliEsKpa(ProjeModeli proje)
    {
        // Without columns or soil there is no column range, so 0 is returned, which makes the
        // modulus ratio 1 when no manual value is set.
        if (proje.Kolonlar.Count == 0 || !proje.Zemin.Var) return 0d;

        double kolonUst = proje.Kolonlar.Max(k => k.UstKotM);
        double kolonAlt = proje.Kolonlar.Min(k => k.AltKotM);
        double toplamKalinlik = 0d;
        double toplamEs = 0d;
        foreach (var tab in proje.Zemin.Tabakalar)
        {
            // Each layer is clipped to the highest column top and the lowest column bottom; e.g. 2
            // m at 10000 kPa and 3 m at 20000 kPa average to 16000 kPa.
            double ust = Math.Min(tab.UstKotM, kolonUst);
            double alt = Math.Max(tab.AltKotM, kolonAlt);
            if (alt >= ust - 1e-9) continue;
            toplamKalinlik += ust - alt;
            toplamEs += (ust - alt) * tab.EKpa;
        }
        return toplamKalinlik > 1e-9 ? toplamEs / toplamKalinlik : 0d;
    }

    /// <summary>
    /// İyileştirme sonrası bölge oturmasını hesaplar.
    /// </summary>
    public static OturmaSonucu Hesapla(ProjeModeli proje)
    {
        var s = new OturmaSonucu { QKpa = proje.YapiYukuKpa, Yayilim = proje.Ayarlar.Yayilim };

        // Early returns only add a note and never reach the Hesaplandi assignment at the end.
        if (proje.Kolonlar.Count == 0 || !proje.Zemin.Var || !proje.Alan.Var)
        {
            s.Notlar.Add(rc.OtrAlanYok);
            return s;
        }

        // Oturma, doğal zeminde beklenen toplam oturmaya göre ölçeklendiğinden bu değer olmadan hesap yapılmaz.
        if (proje.OncekiOturmaCm < 1e-9)
        {
            s.Notlar.Add(rc.OtrOncekiOturmaYok);
            return s;
        }

        // A non-null text from KompozitEngeli blocks the calculation and becomes the note.
        string engel = AlanDegistirme.KompozitEngeli(proje);
        if (engel is not null)
        {
            s.Notlar.Add(engel);
            return s;
        }

        var (xMin, yMin, xMax, yMax) = proje.Alan.Kutu();
        // Plan sides come from the area's bounding box, each at least 0.5 m.
        s.EnM = Math.Max(0.5, xMax - xMin);
        s.BoyM = Math.Max(0.5, yMax - yMin);
        // Kısa kenar en, uzun kenar boy olarak alınır.
        if (s.EnM > s.BoyM) (s.EnM, s.BoyM) = (s.BoyM, s.EnM);

        var (etkiM, etkiNot) = GerilmeDagilimi.EtkiDerinligi(proje, s.QKpa,
                                                            s.EnM, s.BoyM,
                                                            s.Yayilim, proje.Ayarlar.EtkiDerinligiOrani,
                                                            proje.Ayarlar.EtkiDerinligiTavanCarpani);
        s.EtkiDerinligiM = etkiM;
        s.EtkiDerinligiNotu = etkiNot;

        double temelAlt = proje.Temel.TemelAltKotuM;
        double kolonAlt = proje.Kolonlar.Min(k => k.AltKotM);
        double kolonUst = proje.Kolonlar.Max(k => k.UstKotM);
        // Layers count only between the foundation base and the influence depth below it.
        double etkiAlt = temelAlt - etkiM;

        // Top-down order lists the slices from shallow to deep.
        foreach (var tab in proje.Zemin.Tabakalar.OrderByDescending(t => t.UstKotM))
        {
            double ust = Math.Min(tab.UstKotM, temelAlt);
            double alt = Math.Max(tab.AltKotM, etkiAlt);
            if (alt >= ust - 1e-9) continue;

            // Tabaka, kolon üstü ve altı kotlarında iyileştirilmiş/iyileştirilmemiş parçalara bölünür.
            var parcalar = new List<double> { ust };
            // Split points are added only when strictly inside the clipped layer, so a layer
            // yields one to three slices.
            if (kolonUst < ust - 1e-9 && kolonUst > alt + 1e-9) parcalar.Add(kolonUst);
            if (kolonAlt < ust - 1e-9 && kolonAlt > alt + 1e-9) parcalar.Add(kolonAlt);
            parcalar.Add(alt);

            var adimlar = new List<(double u, double a, bool i)>();
            for (int i = 0; i + 1 < parcalar.Count; i++)
            {
                double u = parcalar[i], a = parcalar[i + 1];
                // A slice counts as improved when it lies within the column top and bottom range.
                adimlar.Add((u, a, a >= kolonAlt - 1e-9 && u <= kolonUst + 1e-9));
            }
            foreach (var adim in adimlar)
            {
                if (adim.a >= adim.u - 1e-9) continue;
                // z is the slice midpoint depth below the foundation base, where the stress
                // increase is taken.
                double z = temelAlt - (adim.u + adim.a) / 2;
                // The improved or unimproved suffix is added to the name only when the layer was
                // split.
                s.Tabakalar.Add(new OturmaTabakasi
                {
                    Ad = ZiDil.C(tab.Ad) + (adimlar.Count > 1 ? (adim.i ? ZiDil.C(rc.Oturma.OtrIyilestirilmisBolge) : ZiDil.C(rc.Oturma.OtrBolgesizZemin)) : ""),
                    UstKotM = adim.u,
                    AltKotM = adim.a,
                    EsKpa = tab.EKpa,
                    BolgedeMi = adim.i,
                    DeltaSigmaKpa = GerilmeDagilimi.ArtisKpa(s.QKpa, s.EnM, s.BoyM, z, s.Yayilim),
                });
            }
        }

        // Raw settlements serve only as weights; if they total zero, the known settlement cannot
        // be distributed.
        double ham = s.Tabakalar.Sum(t => t.HamOturmaM);
        if (ham <= 1e-12)
        {
            s.Notlar.Add(rc.OtrDaginaMuh);
            return s;
        }

        // Doğal zemindeki toplam oturma, tabakaların ham oturmalarına oranla dağıtılır.
        s.OncekiToplamCm = proje.OncekiOturmaCm;
        // E.g. a raw total of 5 cm and a known 10 cm give a scale of 2, so each slice doubles and
        // the slices sum to 10 cm.
        double olcek = proje.OncekiOturmaCm / (ham * 100d);
        foreach (var t in s.Tabakalar)
        {
            t.OncekiCm = t.HamOturmaM * 100d * olcek;
        }

        s.Notlar.Add(OrtakDil.K(rc.Oturma.OtrAlanOzeti, s.EnM, s.BoyM, s.QKpa,
            s.Yayilim == YayilimYontemi.Boussinesq ? rc.Oturma.OtrBoussinesqTabak : rc.Oturma.OtrJakin75deg));
        s.Notlar.Add(etkiNot);
        s.Notlar.Add(OrtakDil.K(rc.OtrFarkYontemi, ham * 100, proje.OncekiOturmaCm, olcek));

        // --- Bölgedeki oturma: kolonun gerilme paylaşımından ------------------
        {
            // The replacement ratio comes from AlanDegistirme, the same source AlanOrani uses.
            var gp = Oturma.GerilmePaylasimi(proje, AlanDegistirme.Hesapla(proje).Ar);
            s.Paylasim = gp;
            s.Notlar.Add(gp.Not);

            // Only improved slices are reduced, e.g. 4 cm with factor 0.75 becomes 3 cm;
            // unimproved slices keep their value.
            foreach (var t in s.Tabakalar)
                t.SonrakiCm = t.BolgedeMi ? t.OncekiCm * gp.OturmaAzaltimi : t.OncekiCm;

            string nota = OrtakDil.K(rc.Oturma.OtrBolgesindeOran, gp.OturmaAzaltimi, s.OncekiAltCm);
            s.Notlar.Add(nota);

            // --- Ani oran ------------------------------------------------------
            // İyileştirilmiş bölgede Ar ile kolon ve zemin modüllerinin doğrusal birleşimi kullanılır.
            double ar = AlanDegistirme.Hesapla(proje).Ar;
            double ec = KolonModuluKpa(proje);
            double sTop = 0, sBol = 0;
            foreach (var t in s.Tabakalar)
            {
                // A manual soil modulus overrides each layer's own Es here as well.
                double ez = proje.EsElleKpa > 1e-9 ? proje.EsElleKpa : t.EsKpa;
                if (ez < 1e-9) continue;
                // The composite modulus ar·Ec + (1−ar)·Es applies only to improved slices, so
                // unimproved slices add equal terms to both sums.
                double eBol = t.BolgedeMi ? ar * ec + (1 - ar) * ez : ez;
                sTop += t.DeltaSigmaKpa * t.KalinlikM / ez;
                sBol += t.DeltaSigmaKpa * t.KalinlikM / Math.Max(1e-9, eBol);
            }
            // The ratio is left unset when there is no elastic settlement or no column modulus.
            if (sTop > 1e-15 && ec > 1e-9)
            {
                s.AniOran = sBol / sTop;
                s.AniOranHesaplandi = true;
            }

            // --- Eşdeğer modül ve eşdeğer ayak oturması ---------------------------
            double arO = AlanOrani(proje);
            double kKol = KolonModuluKpa(proje), zEs = ZeminModuluKpa(proje);
            // A zero column modulus adds no stiffness, as in the stress sharing above.
            s.EsdegerModulKpa = kKol < 1e-9 ? zEs : zEs + (kKol - zEs) * arO;
            double pois = 0.3;
            // Elastic footing formula q·B·(1−ν²)·If/E with ν=0.3 and B the short side, converted
            // to cm; e.g. q=100, B=10, If=1 and E=50000 give 1.82 cm.
            s.EsdegerAyakCm = s.EsdegerModulKpa < 1e-9 ? 0
                : s.QKpa * s.EnM * (1d - pois * pois) * proje.Ayarlar.EsdegerAyakSekilFaktoru / s.EsdegerModulKpa * 100d;

            // Moduli are divided by 1000 for display, from kPa to MPa.
            s.Notlar.Add(OrtakDil.K(rc.Oturma.OtrEsdegerKolonPaylasim, zEs / 1000d, kKol / 1000d, zEs / 1000d, arO,
                                   s.EsdegerModulKpa / 1000d, s.EsdegerAyakCm));

            // --- Yaklaşık rijitlikler ---
            double om = s.SonrakiToplamCm / 100d; // m
            // Stiffnesses divide stress or force by the total improved settlement in metres, and
            // are skipped when that settlement is zero.
            if (om > 1e-9)
            {
                // Column area uses the first column's diameter, so the spring stiffness is per
                // column in kN/m.
                double kolonAlanM2 = proje.Kolonlar.Count > 0 ? Math.PI * proje.Kolonlar[0].CapM * proje.Kolonlar[0].CapM / 4 : 0;
                s.KolonYayiKnM = gp.KolonKpa * kolonAlanM2 / om;
                s.ZeminYatagiKnM3 = gp.ZeminKpa / om;
                s.OrtalamaKsKnM3 = s.QKpa / om;
                s.Notlar.Add(OrtakDil.K(rc.Oturma.OtrRijitlikOzet, s.KolonYayiKnM, s.ZeminYatagiKnM3, s.OrtalamaKsKnM3));
            }

            s.Hesaplandi = true;
            return s;
        }
    }

    /// <summary>
    /// Shorthand for the replacement ratio from AlanDegistirme, used for the equivalent modulus.
    /// </summary>
    public static double AlanOrani(ProjeModeli proje)
    {
        return AlanDegistirme.Hesapla(proje).Ar;
    }
}
