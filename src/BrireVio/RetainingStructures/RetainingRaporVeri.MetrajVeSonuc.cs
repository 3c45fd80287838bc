/*
 * Fills a report's placeholder dictionary (keys of the form |d_...|) and its row tables for one
 * retaining wall. The values cover material strengths, quantity take-offs, input-check findings,
 * design assumptions, the result and recommendation texts, and a summary. Member force tables are
 * appended to the shared _ekBloklar list and check items to the shared _tahkikler list, and code
 * that writes to either does nothing while that list is null. Order matters: OzetBolumu copies
 * |d_genelSonuc|, which Sonuc writes. CaprazDenetim scans whatever fields and tables exist when it
 * runs, so it is meant to run after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static partial class RetainingRaporVeri
{
    /// <summary>
    /// Adds one appendix block per member group. Each block has a 12-column table with one row per
    /// panel, showing the governing case, forces, shear ratio, required, minimum and provided
    /// steel, and a verdict.
    /// </summary>
    private static void ElemanBloklari(RetainingWallAlternative wall,
        IReadOnlyList<RetainingElemanTesir.Satir> satirlar, IReadOnlyList<RetainingDonatiPoz> pozlar)
    {
        // With no appendix list in place, the groups are not built at all.
        if (_ekBloklar is null) return;
        foreach (var g in RetainingElemanTesir.Gruplar(wall, satirlar, pozlar))
        {
            var baslik = new[]
            {
                OrtakDil.Sec("Doğrultu", "Direction"), OrtakDil.Sec("Yöneten durum", "Governing case"),
                "d [m]", OrtakDil.Sec("Md,maks [t·m/m]", "Md,max [t·m/m]"), OrtakDil.Sec("Vd,maks [t/m]", "Vd,max [t/m]"),
                "Vcr [t/m]", "Vd/Vcr", "K", OrtakDil.Sec("As gerekli [cm²/m]", "As req. [cm²/m]"),
                "As,min [cm²/m]", OrtakDil.Sec("As mevcut [cm²/m]", "As prov. [cm²/m]"), OrtakDil.Sec("Hüküm", "Verdict"),
            };
            // Rows are built in panel order, and the footnote below walks the same panels in the
            // same order.
            var satirBloglari = g.Panolar.Select(p =>
            {
                var st = p.Satir;
                // A panel with no reinforcement verdict (null) counts as adequate, so only the
                // section check can fail it.
                var ok = st.Yeterli && (p.DonatiYeterli ?? true);
                // Vcr is floored at 1e-9 so a zero shear capacity gives a very large ratio instead
                // of a division by zero. A NaN minimum or provided steel prints as "—".
                return (IReadOnlyList<string>)new[]
                {
                    st.Dogrultu, Bos(st.Kaynak.YonetenDurum, "—"), S3(st.D), S(st.Md, 2), S(st.Vd, 2),
                    S(st.Vcr, 2), S(st.Vd / Math.Max(1e-9, st.Vcr), 2), st.K.ToString("0.000", Tr),
                    S(p.AsGerekli, 1), double.IsNaN(p.AsMin) ? "—" : S(p.AsMin, 1),
                    double.IsNaN(p.AsMevcut) ? "—" : S(p.AsMevcut, 1) + " (" + p.Donati + ")",
                    ok ? OrtakDil.Sec("YETERLİ", "ADEQUATE") : OrtakDil.Sec("YETERSİZ", "INADEQUATE"),
                };
            }).ToList();
            // The "diger" group gets no diagram key (null). Every other group gets "elemantesir_"
            // plus its code. The note ends by listing each panel's direction with its main
            // reinforcement face.
            _ekBloklar.Add(new RetainingRaporEkBlok("Gövde Kesit Kuvvetleri Zarfı",
                g.Kod == "diger" ? (string?)null : "elemantesir_" + g.Kod,
                g.Ad + " — " + OrtakDil.Sec("kesme V(s) ve moment M(s) diyagramları", "shear V(s) and moment M(s) diagrams"),
                g.Ad + " — " + OrtakDil.Sec("Kesit Tesirleri ve Donatı", "Internal Forces and Reinforcement"), baslik, satirBloglari,
                OrtakDil.Sec("s: eleman boyunca konum (gövde ve pabuçlarda serbest uçtan, dişte kökten). As gerekli = max(As,ger; As,min), ana donatı yüzü: ",
                    "s: position along the member (from the free end for the stem and the toe/heel, from the root for the key). " +
                    "As req. = max(As,req; As,min), main reinforcement face: ")
                + string.Join("; ", g.Panolar.Select(p =>
                    OrtakDil.Metin(p.Satir.Dogrultu) + " → " + OrtakDil.Metin(p.AnaYuz))) + "."));
        }
    }

    /// <summary>
    /// Design strengths use partial factors 1.5 for concrete and 1.15 for steel. Example: fck = 30
    /// gives fcd = 20, fctd = 0.35·√30/1.5 ≈ 1.28, and fyk = 420 gives fyd ≈ 365.
    /// </summary>
    private static void Malzeme(Dictionary<string, string> t, RetainingModuleSettings settings)
    {
        double fck = settings.Fck, fyk = settings.Fyk;
        t["|d_fck|"] = S0(fck);
        t["|d_fyk|"] = S0(fyk);
        t["|d_fcd|"] = S(fck / 1.5, 2);
        // A negative fck is clamped to 0 so the square root never yields NaN.
        t["|d_fctd|"] = S(0.35 * Math.Sqrt(Math.Max(0.0, fck)) / 1.5, 2);
        t["|d_fyd|"] = S0(fyk / 1.15);
        // Cover is multiplied by 100 before display.
        t["|d_pasPayi|"] = S(settings.PasPayi * 100.0, 1);
        t["|d_betonGama|"] = S(settings.ConcreteUnitWeight, 2);
        t["|d_yukKatStatik|"] = S(settings.YukKatsayisiStatik, 2);
        t["|d_yukKatDeprem|"] = S(settings.YukKatsayisiDeprem, 2);
    }

    private static void MalzemeBolum(Dictionary<string, string> t, RetainingWallAlternative wall,
        RetainingModuleSettings settings, RetainingWallType tip)
    {
        // Material values are taken from the wall-adjusted settings, not the module-wide ones
        // passed in.
        settings = settings.MalzemeIle(wall);
        // Gabions show the fill unit weight, and every other type shows the stone unit weight.
        t["|d_govdeGama|"] = S(tip == RetainingWallType.Gabion
            ? settings.GabionDolguGama : settings.StoneUnitWeight, 2);
        // fck is shown only for a stone wall on a concrete base, otherwise "—". This key is also
        // written by Malzeme, so whichever runs last wins.
        t["|d_fck|"] = tip == RetainingWallType.Stone && wall.HasConcreteBase
            ? S0(settings.Fck) : "—";
    }

    /// <summary>
    /// Computes quantities per metre run from the wall polygon, then reinforcement figures from the
    /// RC detailing when available, falling back to an estimate.
    /// </summary>
    private static void Metraj(Dictionary<string, string> t, RetainingWallAlternative wall,
        RetainingModuleSettings settings, RetainingWallType tip)
    {
        // The absolute value makes the area independent of the polygon's winding direction.
        var alan = Math.Abs(RetainingGeometry.PolygonAreaCentroid(wall.WallPolygon).Item1);
        double temelAlan = 0.0;
        if (tip == RetainingWallType.Stone && wall.HasConcreteBase)
            temelAlan = Math.Abs(RetainingGeometry.BetonTemelBilgisi(wall).Item1);
        var taban = RetainingGeometry.BaseWidthFromPolygon(wall);
        var gomulme = Math.Max(0.0, wall.Embedment);
        // Excavation is (base width + 1.2) × embedment, with negative embedment treated as 0.
        // Example: base 3.0, embedment 1.5 gives 4.2 × 1.5 = 6.3.
        var kazi = (taban + 1.2) * gomulme;
        var dolgu = RetainingMaliyet.ArkaDolguAlani(wall);
        if (tip == RetainingWallType.ReinforcedConcrete)
        {
            // For RC walls the body is the area above the cut level. That level is the lowest
            // polygon point plus the key depth (if any) plus the base thickness, so the base slab
            // and key are excluded.
            var kesimKotu = (wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.Y) : 0.0)
                + (wall.HasBaseKey ? wall.BaseKeyDepth : 0.0) + wall.BaseThickness;
            t["|d_metrajGovde|"] = S(RetainingTasTemel.UstAlan(wall.WallPolygon, kesimKotu), 2);
        }
        else
        {
            // For the remaining types the concrete base area, which is 0 unless stone with a base,
            // is subtracted from the whole section.
            t["|d_metrajGovde|"] = S(alan - temelAlan, 2);
        }
        // Reinforced soil overrides the branch above and counts the whole section as body.
        if (tip == RetainingWallType.ReinforcedSoil)
            t["|d_metrajGovde|"] = S(alan, 2);
        // Concrete volume is the base area for stone walls with a base and the whole section for
        // RC walls. It is "—" otherwise.
        t["|d_metrajBeton|"] = tip == RetainingWallType.Stone
            ? (wall.HasConcreteBase ? S(temelAlan, 2) : "—")
            : tip == RetainingWallType.ReinforcedConcrete ? S(alan, 2) : "—";
        t["|d_metrajKazi|"] = S(kazi, 2);
        t["|d_metrajDolgu|"] = wall.HasBackfill ? S(dolgu, 2) : "—";
        if (tip == RetainingWallType.ReinforcedSoil)
        {
            var seritSayisi = RetainingGeometry.BuildMseStrips(wall).Count;
            var seritYogunlugu = 1.0 / Math.Max(0.1, wall.MseStripHorizontalSpacing);
            // Strip length is count × length × strips per metre, with spacing floored at 0.1.
            // Geosynthetics skip the density factor. Example: 10 strips of 5 m at 0.5 m spacing
            // give 10 × 5 × 2 = 100.
            t["|d_metrajSerit|"] = S(seritSayisi * wall.MseStripLength
                * (wall.MseDonatiTipi == RetainingMseDonati.Geosentetik ? 1.0 : seritYogunlugu), 1);
            // Face area per metre run equals the wall height, clamped at 0.
            t["|d_metrajYuzAlani|"] = S(Math.Max(0.0, wall.Height), 1);
        }
        else
        {
            t["|d_metrajSerit|"] = "—";
            t["|d_metrajYuzAlani|"] = "—";
        }
        // Basket count per metre is the sum of BoxCount / BoxLength over rows, with length floored
        // at 0.1.
        t["|d_metrajSepet|"] = tip == RetainingWallType.Gabion
            ? S(wall.GabionRows.Sum(x => x.BoxCount / Math.Max(0.1, x.BoxLength)), 1) : "—";
        // Reinforced means an RC wall, or a stone wall on a concrete base not flagged as
        // unreinforced.
        var donatili = tip == RetainingWallType.ReinforcedConcrete
            || (tip == RetainingWallType.Stone && wall.HasConcreteBase && !wall.BetonTemelDonatisiz);
        RetainingMetraj? metraj = null;
        if (donatili)
        {
            try
            {
                // Bar positions are passed only when detailing succeeded. Otherwise the take-off
                // is computed without them.
                var detay = RetainingRcDetay.Hesapla(wall, settings);
                IReadOnlyList<RetainingDonatiPoz>? donatiPozlari = detay.Basarili
                    ? RetainingDonati.Pozlar(wall, detay, settings) : null;
                metraj = RetainingDonati.Metraj(wall, settings, donatiPozlari);
            }
            catch
            {
                metraj = null;
            }
        }
        else
        {
            try
            {
                metraj = RetainingDonati.Metraj(wall, settings, null);
            }
            catch
            {
                metraj = null;
            }
        }
        // Lean concrete is suppressed for gabion and reinforced soil walls and when it is
        // effectively zero.
        t["|d_metrajGrobeton|"] = metraj is not null && metraj.GrobetonM3 > 1e-9
            && tip != RetainingWallType.Gabion && tip != RetainingWallType.ReinforcedSoil
            ? S(metraj.GrobetonM3, 3) : "—";
        t["|d_metrajKalip|"] = metraj is not null && metraj.KalipM2 > 1e-9 ? S(metraj.KalipM2, 2) : "—";
        if (metraj is not null && metraj.DonatiKg > 1e-9)
        {
            t["|d_metrajDonati|"] = S0(metraj.DonatiKg);
            // The steel ratio divides by the section concrete plus both buttress volumes, with the
            // denominator floored at 1e-6. The early return skips the estimate branch.
            var payandaBeton = RetainingMaliyet.PayandaMetraji(wall, false).Item1
                + RetainingMaliyet.PayandaMetraji(wall, true).Item1;
            t["|d_metrajDonatiOran|"] = S0(metraj.DonatiKg / Math.Max(1e-6, metraj.BetonM3 + payandaBeton));
            t["|d_metrajNot|"] = string.Join(" ", metraj.Notlar.Select(n => OrtakDil.Metin(n)));
            return;
        }
        // Without a usable steel weight, RC walls get 100 kg per m³ of section. Example: an area
        // of 4.5 gives 450 kg.
        t["|d_metrajDonati|"] = tip == RetainingWallType.ReinforcedConcrete ? S0(alan * 100.0) : "—";
        t["|d_metrajDonatiOran|"] = tip == RetainingWallType.ReinforcedConcrete ? "100 (tahmin)" : "—";
        t["|d_metrajNot|"] = tip == RetainingWallType.ReinforcedConcrete
            ? "Donatı ağırlığı, betonarme tasarım yapılmadığı için 100 kg/m³ ön tasarım tahminidir."
            : "";
    }

    private static void EkMetraj(Dictionary<string, string> t, RetainingWallAlternative wall,
        RetainingModuleSettings settings, IReadOnlyList<RetainingAnalysisResult> sonuclar)
    {
        // Formats a pair of values as "a / b", printing "—" for any side at or below 1e-9, and a
        // single "—" when both are negligible.
        string Cift(double a, double b, int ond)
            => a + b <= 1e-9 ? "—" : (a > 1e-9 ? S(a, ond) : "—") + " / " + (b > 1e-9 ? S(b, ond) : "—");
        if (wall.Template == RetainingTemplate.KuyuTemel)
        {
            // Shaft levels come from the first result that has any. Reinforcement is computed only
            // when levels exist, but the take-off runs even with null levels.
            var seviyeler = sonuclar.FirstOrDefault(x => x.KuyuSeviyeleri is { Count: > 0 })?.KuyuSeviyeleri;
            var donati = seviyeler is null ? null : RetainingKuyuTemel.Donati(seviyeler, settings);
            var kuyu = RetainingKuyuTemel.Metraj(wall, seviyeler, donati);
            t["|d_kuyuMetrajBeton|"] = S(kuyu.BetonM3, 3);
            t["|d_kuyuMetrajDonati|"] = kuyu.DonatiKg > 1e-9 ? S0(kuyu.DonatiKg) : "—";
            t["|d_kuyuMetrajKalip|"] = S(kuyu.KalipM2, 2);
            t["|d_kuyuMetrajNot|"] = kuyu.Gerekce;
        }
        else
        {
            t["|d_kuyuMetrajBeton|"] = "—";
            t["|d_kuyuMetrajDonati|"] = "—";
            t["|d_kuyuMetrajKalip|"] = "—";
            t["|d_kuyuMetrajNot|"] = string.Empty;
        }
        if (RetainingAnkraj.Etkin(wall))
        {
            var ankraj = RetainingAnkraj.Metraj(wall);
            t["|d_ankrajMetrajDelgi|"] = S(ankraj.DelgiM, 2);
            t["|d_ankrajMetrajCelik|"] = S(ankraj.CelikKg, 2);
            t["|d_ankrajMetrajEnjeksiyon|"] = S(ankraj.EnjeksiyonM3, 3);
            t["|d_ankrajMetrajNot|"] = ankraj.Gerekce;
        }
        else
        {
            t["|d_ankrajMetrajDelgi|"] = "—";
            t["|d_ankrajMetrajCelik|"] = "—";
            t["|d_ankrajMetrajEnjeksiyon|"] = "—";
            t["|d_ankrajMetrajNot|"] = string.Empty;
        }
        // The two calls with false and true give the two buttress variants shown side by side.
        var (beton1, kalip1) = RetainingMaliyet.PayandaMetraji(wall, false);
        var (beton2, kalip2) = RetainingMaliyet.PayandaMetraji(wall, true);
        t["|d_payandaMetrajBeton|"] = Cift(beton1, beton2, 3);
        t["|d_payandaMetrajKalip|"] = Cift(kalip1, kalip2, 2);
        // Tie-beam quantities apply only to stone walls with tie beams. The return skips the reset
        // to "—" below.
        if (wall.WallType == RetainingWallType.Stone && wall.HatilVar)
        {
            var hatilSeviyeleri = RetainingHatil.Seviyeler(wall);
            // Concrete is the sum of the piece areas returned for the wall.
            var hatilBeton = RetainingHatil.Parcalar(wall).Sum(p => p.AlanM2);
            t["|d_hatilAdet|"] = hatilSeviyeleri.Count.ToString();
            t["|d_hatilMetrajBeton|"] = S(hatilBeton, 3);
            t["|d_hatilMetrajKalip|"] = S(RetainingMaliyet.HatilKalibi(wall), 2);
            var sinif = RetainingMalzeme.HatilBetonuEtkin(settings, wall);
            t["|d_hatilMetrajNot|"] = "Hatıl betonu, her seviyede kesitin O KOTTAKİ genişliği × hatıl yüksekliği ile; " +
                "kalıbı ön + arka yüz (2 × hatıl yüksekliği). Toplam metraj ve maliyette ayrı satırdır; beton ve " +
                "kalıp maliyetine eklenir. Ano derzlerinde kesilir; kesilen boylar metre şeridinde görünmez."
                + (!string.IsNullOrEmpty(sinif) ? " Hatıl beton sınıfı: " + sinif + "." : string.Empty);
            return;
        }
        t["|d_hatilAdet|"] = "—";
        t["|d_hatilMetrajBeton|"] = "—";
        t["|d_hatilMetrajKalip|"] = "—";
        t["|d_hatilMetrajNot|"] = string.Empty;
    }

    /// <summary>
    /// Runs the input checks and fills the count, a summary (or "Bulgu yok." when empty) and the
    /// d_bg table with one row per finding.
    /// </summary>
    private static void Denetim(Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        var bulgular = RetainingGirdiDenetim.Denetle(wall, settings);
        t["|d_bulguSayisi|"] = S0(bulgular.Count);
        t["|d_bulguOzet|"] = Bos(RetainingGirdiDenetim.Ozet(bulgular), "Bulgu yok.");
        var satirlar = new List<IReadOnlyDictionary<string, string>>();
        foreach (var bulgu in bulgular)
            satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_bg_duzey|"] = bulgu.Duzey switch
                { RetainingBulguDuzeyi.Uyari => "UYARI", RetainingBulguDuzeyi.Hata => "HATA", _ => "Bilgi" },
                ["|*d_bg_alan|"] = bulgu.Alan,
                ["|*d_bg_mesaj|"] = bulgu.Mesaj,
            });
        tablolar["d_bg"] = satirlar;
        var hatalar = bulgular.Where(b => b.Duzey == RetainingBulguDuzeyi.Hata).ToList();
        // Error-level findings add one unsatisfied item with order key 1 to the check list.
        // Warnings and info do not.
        if (hatalar.Count > 0)
            _tahkikler?.Add((1, new RetainingTahkikMaddesi(OrtakDil.Sec("Girdi denetimi", "Input check"), false,
                OrtakDil.Sec(hatalar.Count + " HATA: ", hatalar.Count + " ERROR(S): ")
                + string.Join("; ", hatalar.Select(b => b.Alan + " — " + b.Mesaj)), true)));
    }

    private static void Kabuller(Dictionary<string, string> t, RetainingModuleSettings settings)
    {
        // Each pair shows the static value first, then the seismic one.
        t["|d_ozetDevrilme|"] = $"{S(settings.GammaRDevStatic, 2)} / {S(settings.GammaRDev, 2)}";
        t["|d_ozetKayma|"] = $"{S(settings.GammaRSlidingStatic, 2)} / {S(settings.GammaRSliding, 2)}";
        t["|d_ozetToptan|"] = $"{S(settings.GlobalFsStatic, 2)} / {S(settings.GlobalFsSeismic, 2)}";
        t["|d_cekmeCatlagiAcik|"] = EH(settings.TensionCrackEnabled);
        t["|d_ataletDahil|"] = EH(settings.AtaletKhWDahil);
        t["|d_itkiDusey|"] = EH(settings.ItkiDuseyBileseniTasta);
        t["|d_gomuluYuk|"] = EH(settings.GomuluYukToptanGocmede);
    }

    /// <summary>Teslim öncesi çapraz denetim: ara tablo/alanlarda olumsuz hüküm varken sonuç listesinde
    /// sağlanmayan madde yoksa listeye bir madde ve uyarı ekler.</summary>
    private static void CaprazDenetim(Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, List<string> uyarilar)
    {
        // The check runs only when the list exists and has no unsatisfied item yet, since an
        // adverse verdict is then already reported.
        if (_tahkikler is null || _tahkikler.Any(x => x.Madde.Saglandi == false))
            return;
        // d_bg and d_ozk are skipped because they hold the findings and the check list themselves.
        var kapsanan = new HashSet<string>(StringComparer.Ordinal) { "d_bg", "d_ozk" };
        var supheli = new List<string>();
        // Field names are stored without the surrounding pipes so they read like table names.
        foreach (var (anahtar, deger) in t)
            if (OlumsuzHukumMu(deger)) supheli.Add(anahtar.Trim('|'));
        foreach (var (anahtar, satirlar) in tablolar)
            if (!kapsanan.Contains(anahtar)
                && satirlar.Any(s => s.Values.Any(OlumsuzHukumMu)))
                supheli.Add(anahtar);
        if (supheli.Count == 0)
            return;
        // At most six distinct names are listed, and an ellipsis is added when more than six
        // entries were found.
        var ozet = string.Join(", ", supheli.Distinct().Take(6)) + (supheli.Count > 6 ? " …" : "");
        Tahkik(999, "Teslim öncesi çapraz denetim", "Pre-issue cross-check", null,
            OrtakDil.Sec("ara tablo/alanlarda olumsuz hüküm var ancak sonuç listesine yansımamış (" + ozet + ") — "
                + "ilgili bölüm gözden geçirilmeli",
                "intermediate tables/fields contain an adverse verdict that is not reflected in the result list ("
                + ozet + ") — review the relevant section"));
        uyarilar.Add("Çapraz denetim: ara tabloda olumsuz hüküm var, sonuç listesinde karşılığı yok — " + ozet);
    }

    private static void Sonuc(Dictionary<string, string> t, RetainingWallAlternative wall, RetainingModuleSettings settings,
        IReadOnlyList<RetainingAnalysisResult> sonuclar, RetainingWallType tip)
    {
        // Only items with Saglandi == false count as unsatisfied. Items with a null status are not
        // counted here.
        var maddeler = TahkikListesi();
        int uygunsuz = maddeler.Count(m => m.Saglandi == false);
        t["|d_genelSonuc|"] = GenelSonucMetni(maddeler);
        // Items are numbered from 1 in list order and joined into one paragraph.
        t["|d_sonucMetni|"] = maddeler.Count == 0 ? "—"
            : string.Join(" ",
                maddeler.Select((m, i) => (i + 1) + ". " + MaddeMetni(m)));
        // The recommendation has three parts: remedial advice (only when a check fails), a
        // construction note chosen by wall type, and the governing message of the result with the
        // lowest sliding ratio. First() requires at least one result.
        var oneri = (uygunsuz == 0 ? "" : OrtakDil.Sec(
                "Sağlanmayan tahkikler için kesit büyütülmeli, taban dişi eklenmeli ya da taban zemini iyileştirilerek hesap yenilenmelidir. ",
                "For the checks that are not satisfied, the section must be enlarged, a shear key added or " +
                "the foundation soil improved, and the calculation repeated. "))
            + OrtakDil.Metin(tip switch
            {
                RetainingWallType.ReinforcedConcrete => "İmalat sırasında taban plağı ile gövde arasındaki " +
                    "filiz donatısının bindirme boyu ve temizlik betonu kalınlığı projeye uygun olmalı; " +
                    "genleşme derzleri en çok 20 m, büzülme derzleri en çok 8 m aralıkla teşkil edilmelidir.",
                RetainingWallType.Stone => "Taş örgüde bağlantı (kenet) taşları her m²'de en az bir adet " +
                    "olacak biçimde yerleştirilmeli, derzler şaşırtmalı örülmeli ve duvar üst kotunda " +
                    "harpuşta yapılmalıdır.",
                RetainingWallType.Gabion => "Sepetler sıra sıra doldurulmalı, komşu sepetler kenarlarından " +
                    "bağlama teliyle dikilmeli ve her sıra arasında geotekstil ayırıcı serilerek dolgu " +
                    "malzemesinin sepet içine göçü önlenmelidir.",
                RetainingWallType.ReinforcedSoil => "Donatılı dolgu en çok 30 cm'lik tabakalar hâlinde " +
                    "serilip standart Proctor'un %95'ine sıkıştırılmalı; ön yüzün ilk 1,5 m'lik şeridinde " +
                    "ağır silindir kullanılmamalı, donatı serilmeden önce taban gergin ve düzgün olmalıdır. " +
                    "Şerit bağlantı elemanları ve ön yüz panel derz açıklıkları projedeki toleransta tutulmalıdır.",
                _ => "İmalat, proje ve teknik şartnameye uygun yapılmalıdır.",
            }) + " " + RetainingAnalysisService.MesajDilde(
                Bos(sonuclar.OrderBy(x => x.SlidingRatio).First().GoverningMessage, ""));
        t["|d_oneriMetni|"] = oneri;
    }

    private static void OzetBolumu(Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingModuleSettings settings, IReadOnlyList<RetainingAnalysisResult> sonuclar)
    {
        // Reads the overall result written by Sonuc, and shows "—" if it is not there yet.
        t["|d_ozetGenel|"] = t.TryGetValue("|d_genelSonuc|", out var gs) ? gs : "—";
        var durumlar = new List<IReadOnlyDictionary<string, string>>();
        foreach (var x in sonuclar)
        {
            // Cases whose name contains "DEPREM" use the seismic overturning factor, and all
            // others the static one.
            var gamma = x.CaseName.Contains("DEPREM") ? settings.GammaRDev : settings.GammaRDevStatic;
            // A case passes only if overturning, sliding and bearing all pass. The sliding limit
            // is shown as a fixed 1,00.
            var ok = x.OverturningOk(gamma) && x.SlidingOk && x.BearingOk;
            durumlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_oz_durum|"] = x.CaseName,
                ["|*d_oz_dev|"] = Oran(x.OverturningRatio),
                ["|*d_oz_devH|"] = S(gamma, 2),
                ["|*d_oz_kay|"] = Oran(x.SlidingRatio),
                ["|*d_oz_kayH|"] = "1,00",
                ["|*d_oz_tas|"] = S(x.BearingUtilization, 2),
                ["|*d_oz_sonuc|"] = Uygun(ok),
            });
        }
        tablolar["d_oz"] = durumlar;
        // The d_ozk table mirrors the check list, one row per item, with blank details shown as
        // "—".
        tablolar["d_ozk"] = TahkikListesi().Select(m => (IReadOnlyDictionary<string, string>)
            new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_ozk_ad|"] = m.Ad,
                ["|*d_ozk_hukum|"] = HukumMetni(m),
                ["|*d_ozk_ayrinti|"] = string.IsNullOrWhiteSpace(m.Ayrinti) ? "—" : m.Ayrinti.Trim(),
            }).ToList();
    }

    /// <summary>Genel sonuç metni. <paramref name="girdiHatasi"/> — HATA düzeyi girdi bulgusu sayısı.</summary>
    public static string GenelSonucMetni(int saglanmayan, int yapilamayan, int girdiHatasi = 0)
    {
        // Parts are built in a fixed order: input error, then failed checks or an all-clear. An
        // input error suppresses the all-clear text.
        var parcalar = new List<string>();
        if (girdiHatasi > 0)
            parcalar.Add(OrtakDil.Sec($"GİRDİ HATASI ({girdiHatasi}) — sonuçlar güvenilmez", $"INPUT ERROR ({girdiHatasi}) — results are not reliable"));
        // Example: 0 failed, 2 not performed and no input errors yields "All performed checks are
        // satisfied" plus the note about 2 unperformed checks.
        if (saglanmayan > 0)
            parcalar.Add(OrtakDil.Sec($"{saglanmayan} tahkik SAĞLANMAMIŞTIR", $"{saglanmayan} check(s) NOT satisfied"));
        else if (girdiHatasi == 0 && yapilamayan == 0)
            parcalar.Add(OrtakDil.Sec("Bütün tahkikler sağlanmıştır", "All checks are satisfied"));
        else if (girdiHatasi == 0)
            parcalar.Add(OrtakDil.Sec("Tahkik edilen maddelerin hepsi sağlanmıştır", "All performed checks are satisfied"));
        var metin = string.Join("; ", parcalar);
        // The unperformed note is appended after the joined parts, without a separator, whatever
        // else was reported.
        if (yapilamayan > 0)
            metin += OrtakDil.Sec($" ({yapilamayan} tahkik yapılamadı — gerekçesi listede; uygunluk bu tahkikler tamamlanmadan kesinleşmez)",
                         $" ({yapilamayan} check(s) not performed — reason in the list; compliance is not established until they are completed)");
        return metin;
    }
}
