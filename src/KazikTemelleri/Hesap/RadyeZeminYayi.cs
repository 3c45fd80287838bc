/*
 * Works out a suggested elastic spring setup for a raft resting on a layered soil profile. Oner
 * first picks an effective depth H, starting from twice the short side. It cuts H at a stiff layer
 * or at the profile bottom, unless a report value overrides it. It then averages the layer moduli
 * inside H, passes that modulus to ElastikYatak.Hesapla to get the subgrade modulus, and falls
 * back to a closed formula if that solution fails. It also derives a Pasternak shear coefficient.
 * Each choice is explained in a list of notes on the returned RadyeYayOnerisi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Result of Oner. When Oner returns early, the numeric fields stay at zero and only Poisson,
/// NuRapordan and Notlar are filled.
/// </summary>
public sealed class RadyeYayOnerisi
{
    /// <summary>
    /// Set to true only as the very last step of Oner, so a false value means one of the early
    /// returns was taken.
    /// </summary>
    public bool Hesaplandi { get; set; }

    public double EtkinDerinlikM { get; set; }

    public double EsKpa { get; set; }

    public double Poisson { get; set; }

    /// <summary>
    /// Comes from the elastic solution when it succeeded, otherwise from Es / (H·(1 − ν²)).
    /// </summary>
    public double YatakKnM3 { get; set; }

    public double PasternakGpKnM { get; set; }

    public bool ElastiktenGeldi { get; set; }

    /// <summary>
    /// Copied from the elastic solution only when it succeeded; otherwise both stay zero.
    /// </summary>
    public double Is { get; set; }
    public double If { get; set; }

    public bool EsRapordan { get; set; }

    public bool HRapordan { get; set; }

    public bool NuRapordan { get; set; }

    /// <summary>
    /// Always holds the thickness-weighted average from the profile, even when EsKpa was taken from
    /// the report.
    /// </summary>
    public double ModulEsKpa { get; set; }

    public List<string> Notlar { get; } = new();
}

public static class RadyeZeminYayi
{
    public static RadyeYayOnerisi Oner(
        ZeminProfili zemin,
        double radyeAltKotM,
        double kisaKenarM,
        double poisson = 0.35,
        double uzunKenarM = 0.0,
        double dfM = 0.0,
        double raporEsKpa = 0.0,
        double raporHM = 0.0)
    {
        // Any ν ≤ 1e-9, including zero or a negative value, counts as "not given" and is replaced
        // by 0.35. Omitting the argument uses the 0.35 default, which is above the threshold and
        // so counts as given.
        bool nuRapordan = poisson > 1e-9;
        if (!nuRapordan) poisson = 0.35;

        RadyeYayOnerisi oneri = new() { Poisson = poisson, NuRapordan = nuRapordan };
        if (!nuRapordan) oneri.Notlar.Add(OrtakDil.K("Poisson oranı raporda yazılmadı; 0,35 varsayıldı."));

        // Without soil layers or a positive short side there is nothing to average, so only the
        // Poisson fields and the note are returned.
        if (!zemin.Var || kisaKenarM <= 1e-9)
        {
            oneri.Notlar.Add("Elastik yatak için zemin ve radye boyu gerekli; denemeler atlandı.");
            return oneri;
        }

        // 1. Etkin derinlik: H ≈ 2B. Üstündeki tabakaların ortalama modülünün
        // 10 katını aşan ilk tabaka kaya sayılır ve H onun üstünde kesilir.
        double hHesap = 2.0 * kisaKenarM;
        double kayaUstKot = double.NaN;
        double esUst = 0.0, esTaban = 0.0, agirlikliE = 0.0, kalinlik = 0.0;
        string anahtarUyarisi = string.Empty;

        // Walks the layers from the top down while keeping a running thickness-weighted modulus of
        // the layers already passed. The walk is not limited to 2B, so a stiff layer deeper than
        // 2B can still be found here; the H cut below ignores it.
        foreach (var t in zemin.Tabakalar.OrderByDescending(b => b.UstKotM))
        {
            // Thickness of the layer that lies below the raft base. A layer entirely above the
            // base gives zero or less and is skipped.
            double cakisma = Math.Min(t.UstKotM, radyeAltKotM) - t.AltKotM;
            if (cakisma <= 1e-9) continue; // radye tabanının üstünde, etkisi yok
            // The stiffness test needs a layer that starts below the base and at least one layer
            // already averaged. The first layer under the raft is therefore never taken as rock.
            if (t.UstKotM <= radyeAltKotM - 1e-9 && kalinlik > 1e-9)
            {
                double ortE = agirlikliE / kalinlik;

                // Kaya esas alınır: E ≥ 10 σ₀.
                if (t.EKpa > 1e-9 && t.EKpa >= 10.0 * ortE)
                {
                    kayaUstKot = t.UstKotM;
                    esUst = t.EKpa;
                    esTaban = ortE;
                    break;
                }

                // Eşik sağlanmadıysa yine de kayanın hemen üstü
                // için uyarı hazırla (yumuşak kaldığı görülsün).
                if (t.Sinif == ZeminSinifi.Kaya && anahtarUyarisi.Length == 0
                    && (radyeAltKotM - t.UstKotM) < hHesap)
                {
                    anahtarUyarisi = t.EKpa > 1e-9
                        ? OrtakDil.Sec(
                            $"'{t.Ad}' kaya tabakasının {(radyeAltKotM - t.UstKotM):0.0} m üstünde, bu tabakanın hemen altındaki radye koşulu ortalamayı kaymakta bıraktı: yatak tepkisi kaya değerine {t.EKpa / 1000.0:0.0} MPa değil, E ≥ {10.0:0}σ₀ sınırının uyguladığı {10.0 * ortE / 1000.0:0.0} MPa üzerinden hesaplanacak.",
                            $"'{t.Ad}' rock layer is {(radyeAltKotM - t.UstKotM):0.0} m above, this membership of the layer just below the plate the criterion covered it in average: the bed response is not the rock value of {t.EKpa / 1000.0:0.0} MPa, computed from the E ≥ {10.0:0}σ₀ limit {10.0 * ortE / 1000.0:0.0} MPa.")
                        : OrtakDil.Sec(
                            "'" + t.Ad + "' kaya tabakasının modülü raporda verilmemiş. Bu boy etkin derinlik içine katılmadı; altındaki tabakaların modülü onun yerine kullandırıldı, bu durumda radyenin Esk değeri rapordaki yatak katsayısıyla uyuşmayabilir.",
                            "'" + t.Ad + "' rock layer modulus though not reported, value of this length can not be in effective depth; layers below's modulus used by instead, in this case of plate esk value report in modulus can not be compatible.");
                }
            }

            // Moduli below 1000 kPa, including a missing zero, are raised to 1000 kPa so that soft
            // or blank layers don't pull the average to zero.
            agirlikliE += Math.Max(1000.0, t.EKpa) * cakisma;
            kalinlik += cakisma;
        }

        // Depth from the raft base to the lowest layer bottom in the whole profile.
        double profilDerinligi = radyeAltKotM - zemin.Tabakalar.Min(b => b.AltKotM);
        double H = hHesap;
        string kaynak = $"2B = {hHesap:0.0} m";
        if (!double.IsNaN(kayaUstKot))
        {
            double kayaaKadar = radyeAltKotM - kayaUstKot;
            // Example: B = 10 m gives 2B = 20 m. With a 20 MPa layer from 0 to −8 m and a 250 MPa
            // layer below it, 250 ≥ 10·20, so rock starts 8 m down. Since 0.2 < 8 < 20, H becomes
            // 8 m.
            if (kayaaKadar > 0.2 && kayaaKadar < H)
            {
                H = kayaaKadar;
                kaynak = OrtakDil.Sec(
                    $"Kaya radyenin {kayaaKadar:0.0} m altında (E = {esUst / 1000.0:0.0} MPa; eşik {10.0:0}σ₀ = {10.0 * esTaban / 1000.0:0.0} MPa) → etkin derinlik yalnız kaya boyu, 2B = {hHesap:0.0} m yerine",
                    $"rock {kayaaKadar:0.0} m below plate (E = {esUst / 1000.0:0.0} MPa; limit {10.0:0}σ₀ = {10.0 * esTaban / 1000.0:0.0} MPa) → effective depth only to rock, instead of 2B = {hHesap:0.0} m");
            }
        }
        // The rock warning is kept only when no report depth is given, because a report H replaces
        // the computed one.
        if (anahtarUyarisi.Length > 0 && raporHM <= 0.2)
        {
            oneri.Notlar.Add(anahtarUyarisi);
        }
        // Applied after the rock cut, so it can only shorten H further. A profile shallower than H
        // caps H at the profile bottom.
        if (profilDerinligi > 0.2 && profilDerinligi < H)
        {
            H = profilDerinligi;
            kaynak = OrtakDil.Sec(
                $"zemin profilinin tabanı ({profilDerinligi:0.0} m)", $"bottom of the soil profile ({profilDerinligi:0.0} m)");
        }
        // Rapordan gelen H varsa o kullanılır.
        if (raporHM > 0.2)
        {
            // A report depth above 0.2 m replaces every computed value. In that case the
            // "suggested H" note is not added.
            H = raporHM;
            kaynak = OrtakDil.Sec(
                $"Etkin derinlik rapordan alındı (H = {raporHM:0.0} m); hesaplanan {hHesap:0.0} m'ye göre.", $"Effective depth taken from the report (H = {raporHM:0.0} m); compared to the computed {hHesap:0.0} m.");
            oneri.HRapordan = true;
        }
        else
        {
            oneri.Notlar.Add(OrtakDil.K("Önerilen etkin derinlik H = {0:0.0} m ({1}).", H, kaynak));
        }

        oneri.EtkinDerinlikM = H;

        // 2. Esk: radye altında H derinliği içindeki tabakaların kalınlık
        //    ağırlıklı ortalama modülü. Rapordan değer geldiyse o kullanılır;
        //    hesapladığımız yalnız kıyas içindir.
        double agirlikliModul = 0.0;
        double modulKalinlik = 0.0;
        // Elevation of the bottom of the averaging window.
        double hizTaban = radyeAltKotM - H;
        foreach (var t in zemin.Tabakalar)
        {
            // Each layer is clipped to the window between the raft base and base − H. For example,
            // a layer from −5 to −15 m with H = 8 m contributes only its 3 m between −5 and −8.
            double ust = Math.Min(t.UstKotM, radyeAltKotM);
            double alt = Math.Max(t.AltKotM, hizTaban);
            double h = ust - alt;
            if (h <= 1e-9) continue;
            agirlikliModul += Math.Max(1000.0, t.EKpa) * h;
            modulKalinlik += h;
        }
        // Reached when no layer overlaps the window. The return leaves EsKpa, YatakKnM3 and
        // Hesaplandi unset.
        if (modulKalinlik <= 1e-9)
        {
            oneri.Notlar.Add("Son 2B boyunda tanımlı zemin yok; Esk değeri hesaplanamadı.");
            return oneri;
        }

        double hesapE = agirlikliModul / modulKalinlik;
        oneri.ModulEsKpa = hesapE;
        // A report modulus above 1e-9 kPa drives all later results; the computed one is kept only
        // in ModulEsKpa for comparison.
        oneri.EsKpa = raporEsKpa > 1e-9 ? raporEsKpa : hesapE;
        oneri.EsRapordan = raporEsKpa > 1e-9;

        // 3. Elastik yatak: uzun kenar kısa kenardan küçük verildiyse
        //    kısa kenar kullanılır.
        double effBoy = uzunKenarM > kisaKenarM ? uzunKenarM : kisaKenarM;
        // The longer of the two sides is used as the length, so a long side given shorter than the
        // short side, or left at zero, falls back to the short side.
        ElastikYatakSonucu yayHesap = ElastikYatak.Hesapla(
            oneri.EsKpa, kisaKenarM, effBoy, H, dfM, poisson);

        // Worked fallback: Es = 20 000 kPa, H = 8 m, ν = 0.35 gives k = 20 000 / (8·0.8775) ≈ 2849
        // kN/m³. The Pasternak value is computed the same way in both branches: Gp = 20 000·8 /
        // (6·1.35) ≈ 19 753 kN/m.
        if (yayHesap.Hesaplandi)
        {
            oneri.YatakKnM3 = yayHesap.YatakKnM3;
            oneri.Is = yayHesap.Is;
            oneri.If = yayHesap.If;
            oneri.ElastiktenGeldi = true;
        }
        else
        {
            // Elastik çözüm yoksa basit yaklaşım: k = Es / (H·(1 − ν²)).
            oneri.YatakKnM3 = oneri.EsKpa / (H * (1.0 - poisson * poisson));
        }

        // Pasternak modelinin kayma katsayısı: Gp = Es·H / (6·(1 + ν)).
        oneri.PasternakGpKnM = oneri.EsKpa * H / (6.0 * (1.0 + poisson));

        string esNotu;
        if (!oneri.EsRapordan)
        {
            esNotu = $"Esk = {oneri.EsKpa / 1000.0:0.0} MPa; "
                + OrtakDil.Sec("tabakaların kalınlık ağırlıklı ortalaması.", "thickness-weighted average of the layers.");
        }
        else
        {
            // The difference is taken relative to the report value. For example, 20 MPa computed
            // against 25 MPa reported gives 20.0%.
            esNotu = $"Esk = {oneri.EsKpa / 1000.0:0.0} MPa; "
                + OrtakDil.Sec("rapordan alındı, deneme için rapor modülü kullanıldı (zeminden hesaplanan ", "from report, report modulus used for the trial (computed from soil ")
                + $"{hesapE / 1000.0:0.0} MPa"
                + OrtakDil.Sec(", fark", ", difference")
                + $" {100.0 * Math.Abs(hesapE - oneri.EsKpa) / oneri.EsKpa:0.0}%"
                + OrtakDil.Sec("); hesaplanan yalnız kıyas içindir.", "); the computed value is for comparison only.");
        }

        // Summary note built for every completed run; an extra remark is appended when ν ≤ 0.25.
        oneri.Notlar.Add(
            OrtakDil.Sec("Etkin derinlik: ", "Effective depth: ")
            + $"H = {H:0.0} m — {kaynak}. "
            + esNotu
            + $" Poisson = {poisson:0.00}"
            + (poisson <= 0.25
                ? OrtakDil.Sec("; killi zeminde tipik değerlerin düşük ucu, piyasa yazılımları genelde 0,3 kullanır", "; at low values for typical clay soil, market softwares uses 0.3")
                : string.Empty)
            + ".");

        // When the elastic solution succeeded, its own notes explain the value; otherwise the
        // fallback formula is noted instead.
        if (oneri.ElastiktenGeldi)
        {
            oneri.Notlar.AddRange(yayHesap.Notlar);
        }
        else
        {
            oneri.Notlar.Add(OrtakDil.K(
                "k = Esk/(ξ·(1−μ²)) ≈ {0:0} kN/m³ (Vesic).", oneri.YatakKnM3));
            oneri.Notlar.Add(OrtakDil.K(
                "Bu değer yaklaşık: dikdörtgen radyenin boyut ve şekil etkileri ML nin kendi elastik yatak formüllerine bırakıldı."));
        }

        oneri.Notlar.Add(OrtakDil.K(
            "Gp (derinlik katsayısı) = Es·ξ/(6·(1 + μ)) ≈ {0:0} kN/m — homojen katı model için; tabakalı katsayıları ayrı.", oneri.PasternakGpKnM));

        oneri.Notlar.Add(OrtakDil.K(
            "Formüller radyenin altındaki ölçüt tutturma, çakışma veya uç tabakasının özgürlük derecesidir (d.o.f), Es etkin bir "
            + "dm — uygulanamadığı yerde bu özgürlük derecesi, proje için "
            + "kararlaştırılan zonundan ayrı değerlendirilmelidir."));
        oneri.Hesaplandi = true;
        return oneri;
    }
}
