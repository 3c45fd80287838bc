/*
 * Builds the stability part of a retaining-wall report by filling two shared outputs: `t` holds
 * single placeholder values, and `tablolar` holds row lists stored under fixed keys such as d_ktk,
 * d_p, d_y, d_b, d_dv, d_ky and d_tg. Each key is overwritten, so calling a method again replaces
 * its table. Each row is an ordinal-keyed dictionary that maps placeholder tokens to formatted
 * strings. The check methods read one analysis result per load case from `sonuclar`, treat a case
 * as seismic when its name contains "DEPREM", and pass an overall verdict and summary text to
 * Tahkik under order numbers 10, 20, 30 and 35.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static partial class RetainingRaporVeri
{
    /// <summary>
    /// Tabaka bazlı aktif ve pasif toprak basınç katsayıları; deprem etkisi varsa depremli katsayılar ayrıca hesaplanır.
    /// </summary>
    private static void TabakaKatsayilari(Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingSeismic eq)
    {
        // Formats a coefficient to three decimals and shows "—" for NaN, so a coefficient that
        // could not be evaluated appears as a dash.
        string Say(double x) => double.IsNaN(x) ? "—" : S(x, 3);
        var satirlar = new List<IReadOnlyDictionary<string, string>>();
        // Seismic coefficients are computed only when the wall's seismic option is not switched
        // off and Kh is above 1e-9. Otherwise kaDeprem equals ka and the increment column shows
        // zero.
        bool depremVar = !wall.KuyuDepremKapali(settings) && eq.Kh > 1e-9;
        // Passed as the seismic angle argument of the coefficient functions. Zero gives the static
        // value.
        double tamDv = depremVar ? eq.ThetaMinusKvDeg : 0d;
        double deltaBase = RetainingAnalysisService.EffectiveBeta(wall);
        var basinc = RetainingGeometry.PsiProfili(wall);
        // The wall height, floored at 0.1, limits how deep an active layer is taken to extend.
        double f = Math.Max(0.1, wall.Height);

        foreach (var z in wall.RetainedSoils ?? new List<RetainingSoil>())
        {
            double zt = z.TopDepth;
            // Keeps the layer at least 1 cm thick and clips its bottom to the wall height.
            // Example: top 2, bottom 10, height 6 gives min(max(10, 2.01), max(6, 2.01)) = 6. A
            // bottom of 2 becomes 2.01.
            double zb = Math.Min(Math.Max(z.BottomDepth, zt + 0.01), Math.Max(f, zt + 0.01));
            double zm = (zt + zb) * 0.5;
            // The wall angle is sampled at the layer's mid-depth from the profile built once
            // before the loop.
            double psi = RetainingGeometry.PsiAtDepth(wall, zm, basinc);
            double deltaA = z.DeltaEtkin;
            double ka = RetainingAnalysisService.ActiveCoefficient(z.Phi, z.DeltaEtkin, deltaBase, 0d, psi);
            // Uses the same function with the seismic angle. The "kad" column is kaDeprem − ka,
            // the dynamic increment.
            double kaDeprem = depremVar
                ? RetainingAnalysisService.ActiveCoefficient(z.Phi, z.DeltaEtkin, deltaBase, tamDv, psi)
                : ka;
            satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_ktk_taraf|"] = "Aktif",
                ["|*d_ktk_ad|"] = Bos(z.Name, "—"),
                ["|*d_ktk_z|"] = $"{S(zt, 2)} – {S(zb, 2)}",
                ["|*d_ktk_gama|"] = S(z.Gamma, 2),
                ["|*d_ktk_phi|"] = S(z.Phi, 1),
                ["|*d_ktk_c|"] = S(z.Cohesion, 2),
                ["|*d_ktk_delta|"] = S(deltaA, 1),
                ["|*d_ktk_psi|"] = S(psi, 1),
                ["|*d_ktk_kas|"] = Say(ka),
                ["|*d_ktk_kat|"] = Say(kaDeprem),
                ["|*d_ktk_kad|"] = Say(kaDeprem - ka),
                ["|*d_ktk_k0|"] = Say(RetainingAnalysisService.SukunetKatsayisi(z)),
                ["|*d_ktk_kp|"] = "—"
            });
        }

        // Passive layers only get the 1 cm minimum thickness. They are not clipped to the wall
        // height.
        foreach (var z in wall.PassiveSoils ?? new List<RetainingSoil>())
        {
            double zt = z.TopDepth;
            double zb = Math.Max(z.BottomDepth, zt + 0.01);
            // Both passive values go into one cell as "static / seismic". The rest of the
            // active-only columns show dashes.
            double kp = RetainingAnalysisService.PassiveCoefficient(z.Phi, 0d, 0d, 90d);
            double kpDeprem = depremVar
                ? RetainingAnalysisService.PassiveCoefficient(z.Phi, 0d, tamDv, 90d)
                : kp;
            satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_ktk_taraf|"] = "Pasif",
                ["|*d_ktk_ad|"] = Bos(z.Name, "—"),
                ["|*d_ktk_z|"] = $"{S(zt, 2)} – {S(zb, 2)}",
                ["|*d_ktk_gama|"] = S(z.Gamma, 2),
                ["|*d_ktk_phi|"] = S(z.Phi, 1),
                ["|*d_ktk_c|"] = S(z.Cohesion, 2),
                ["|*d_ktk_delta|"] = S(z.DeltaEtkin, 1),
                ["|*d_ktk_psi|"] = "—",
                ["|*d_ktk_kas|"] = "—",
                ["|*d_ktk_kat|"] = "—",
                ["|*d_ktk_kad|"] = "—",
                ["|*d_ktk_k0|"] = "—",
                ["|*d_ktk_kp|"] = $"{Say(kp)} / {Say(kpDeprem)}"
            });
        }

        // Replaces any earlier coefficient table.
        tablolar["d_ktk"] = satirlar;
    }

    private static void BasincProfili(Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // Each profile point carries the depth (Item1), then soil, water, surcharge, dynamic soil
        // and crack components (Item2–Item6).
        var profil = RetainingAnalysisService.BasincProfiliAyrintili(wall, settings);
        var su = RetainingAnalysisService.BasincProfiliSuEkleri(wall, settings);
        // The dynamic-water list is indexed with the same i as the profile, so crack and
        // dynamic-water values are read only when both lists have equal length. Otherwise those
        // columns are written as 0.
        bool tamAyrim = su.Count == profil.Count;

        // Interpolates linearly within the first segment whose lower end is at or below z.
        // Example: depths 1 and 3 with values 4 and 8 give 6 at z = 2. A depth past the last point
        // returns the last value. The loop needs at least two points, which the Count > 1 check
        // below ensures.
        double ProfilDegeri(Func<int, double> sec, double z)
        {
            for (int i = 1; i < profil.Count; i++)
            {
                double z0 = profil[i - 1].Item1, z1 = profil[i].Item1;
                if (z <= z1 + 1e-9)
                {
                    // A zero-length segment marks a jump, such as a layer boundary. The value
                    // after the jump is returned.
                    if (z1 - z0 < 1e-9)
                        return sec(i);
                    double u = (z - z0) / (z1 - z0);
                    return sec(i - 1) + u * (sec(i) - sec(i - 1));
                }
            }
            return sec(profil.Count - 1);
        }

        var satirlar = new List<IReadOnlyDictionary<string, string>>();
        if (profil.Count > 1)
        {
            double zIlk = profil[0].Item1, zSon = profil[^1].Item1;
            var ozel = new SortedSet<double>();
            // Starts at the first multiple of 0.5 at or above the top depth (0.3 gives 0.5, 1.0,
            // …). Rounding to three decimals lets the SortedSet merge near-equal depths.
            for (double pm = Math.Ceiling(zIlk / 0.5) * 0.5;
                 pm <= zSon + 1e-9; pm += 0.5)
                ozel.Add(Math.Round(pm, 3)); // 0.5 m grid + üst/alt zorunlu satırlar
            ozel.Add(Math.Round(zIlk, 3));
            ozel.Add(Math.Round(zSon, 3));
            // Adds layer boundaries, the water level and the retained surface, so the table shows
            // rows exactly at pressure jumps.
            foreach (var z in wall.RetainedSoils ?? new List<RetainingSoil>())
            {
                ozel.Add(Math.Round(z.TopDepth, 3));
                ozel.Add(Math.Round(z.BottomDepth, 3));
            }
            if (wall.HasGroundwater)
                ozel.Add(Math.Round(RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item1, 3));
            ozel.Add(Math.Round(wall.RetainedSurfaceDepth, 3));

            var derinlikler = new List<double>();
            // Keeps only depths inside the profile range and drops any depth less than 0.05 m
            // below the previous kept one. Example: 1.0 kept, 1.02 dropped, 1.5 kept. The last
            // profile depth is always kept.
            foreach (double z in ozel.Where(z => z >= zIlk - 1e-9 && z <= zSon + 1e-9))
            {
                if (derinlikler.Count == 0 || z - derinlikler[^1] >= 0.05 || Math.Abs(z - zSon) < 1e-9)
                    derinlikler.Add(z);
            }

            foreach (var z in derinlikler)
            {
                double zemin = ProfilDegeri(i => profil[i].Item2, z);
                double suA = ProfilDegeri(i => profil[i].Item3, z);
                double sarj = ProfilDegeri(i => profil[i].Item4, z);
                double dinZemin = ProfilDegeri(i => profil[i].Item5, z);
                double catlak = tamAyrim ? ProfilDegeri(i => profil[i].Item6, z) : 0d;
                double dinSu = tamAyrim ? ProfilDegeri(i => su[i].Item2, z) : 0d;
                // The total column is the sum of all six components at that depth.
                satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_p_z|"] = S(z, 2),
                    ["|*d_p_zemin|"] = S(zemin, 2),
                    ["|*d_p_su|"] = S(suA, 2),
                    ["|*d_p_sursarj|"] = S(sarj, 2),
                    ["|*d_p_dinamik|"] = S(dinZemin, 2),
                    ["|*d_p_catlak|"] = S(catlak, 2),
                    ["|*d_p_dinsu|"] = S(dinSu, 2),
                    ["|*d_p_toplam|"] = S(zemin + suA + sarj + dinZemin + catlak + dinSu, 2)
                });
            }
        }
        // The table is empty when the profile has fewer than two points.
        tablolar["d_p"] = satirlar;
    }

    private static void Yukler(Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingWallAlternative wall, IReadOnlyList<RetainingAnalysisResult> sonuclar, RetainingAnalysisResult yoneten, double B)
    {
        t["|d_yonetenDurum|"] = yoneten.CaseName;
        // A null force list yields an empty table instead of an exception.
        IReadOnlyList<RetainingKuvvetOku> kuvvetOlu = yoneten.KuvvetOklari ?? Array.Empty<RetainingKuvvetOku>();
        var b = RetainingGeometry.WallBounds(wall);

        var satirlar = new List<IReadOnlyDictionary<string, string>>();
        int no = 1;
        foreach (var k in kuvvetOlu)
        {
            // Horizontal forces (Yon 0 or 1) take their lever arm as the vertical distance from
            // bound Item3. The others take the horizontal distance from bound Item1. Any Yon
            // outside 0–2 is labelled as upward vertical.
            double kol = k.Yon is 0 or 1
                ? Math.Abs(k.Y - b.Item3)
                : Math.Abs(k.X - b.Item1);
            satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_y_no|"] = S0(no++),
                ["|*d_y_ad|"] = k.Ad,
                ["|*d_y_yon|"] = k.Yon switch
                {
                    0 => "Yatay — etkiyen",
                    1 => "Yatay — direnç",
                    2 => "Düşey — aşağı",
                    _ => "Düşey — yukarı",
                },
                ["|*d_y_deger|"] = S(k.Deger, 2),
                ["|*d_y_x|"] = S(k.X, 2),
                ["|*d_y_y|"] = S(k.Y, 2),
                ["|*d_y_kol|"] = S(kol, 2),
            });
        }
        tablolar["d_y"] = satirlar;

        var birlesim = new List<IReadOnlyDictionary<string, string>>();
        // Adds one combination row per load case, in the order given.
        foreach (var x in sonuclar)
        {
            birlesim.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_b_durum|"] = x.CaseName,
                ["|*d_b_yatay|"] = S(x.HorizontalDemand, 2),
                ["|*d_b_dusey|"] = S(x.VerticalResultant, 2),
                ["|*d_b_pv|"] = S(x.VerticalNet - x.VerticalResultant + x.UpliftForce, 2),
                ["|*d_b_kaldirma|"] = S(x.UpliftForce, 2),
                ["|*d_b_duseyNet|"] = S(x.VerticalNet, 2),
                ["|*d_b_devirici|"] = S(x.OverturningMoment, 2),
                ["|*d_b_koruyucu|"] = S(x.ResistingMoment, 2),
            });
        }
        tablolar["d_b"] = birlesim;
    }

    private static void Devrilme(Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingModuleSettings settings, IReadOnlyList<RetainingAnalysisResult> sonuclar)
    {
        t["|d_gRdevStatik|"] = S(settings.GammaRDevStatic, 2);
        t["|d_gRdev|"] = S(settings.GammaRDev, 2);
        t["|d_devrilmedePasif|"] = EH(settings.DevrilmedePasifKatilsin);

        var satirlar = new List<IReadOnlyDictionary<string, string>>();
        foreach (var s in sonuclar)
        {
            // The seismic target applies when the case name contains "DEPREM", using an ordinal,
            // case-sensitive match. All other cases use the static target.
            double hedef = s.CaseName.Contains("DEPREM") ? settings.GammaRDev : settings.GammaRDevStatic;
            satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_dv_durum|"] = s.CaseName,
                ["|*d_dv_devirici|"] = S(s.OverturningMoment, 2),
                ["|*d_dv_koruyucu|"] = S(s.ResistingMoment, 2),
                ["|*d_dv_oran|"] = Oran(s.OverturningRatio),
                ["|*d_dv_hedef|"] = S(hedef, 2),
                ["|*d_dv_sonuc|"] = Uygun(s.OverturningOk(hedef)),
            });
        }
        tablolar["d_dv"] = satirlar;

        if (sonuclar.Count > 0)
        {
            // The summary text reports the case with the smallest ratio, checked against its own
            // target. The verdict instead requires every case to pass its own target, so the two
            // can refer to different cases.
            var en = sonuclar.OrderBy(x => x.OverturningRatio).First();
            double hedefEn = en.CaseName.Contains("DEPREM") ? settings.GammaRDev : settings.GammaRDevStatic;
            Tahkik(10, "Devrilme", "Overturning",
                sonuclar.All(z => z.OverturningOk(z.CaseName.Contains("DEPREM") ? settings.GammaRDev : settings.GammaRDevStatic)),
                $"{YonetenDurum(en.CaseName)}R/E = {Oran(en.OverturningRatio)} {Kiyas(en.OverturningOk(hedefEn), "≥", "<")} {S(hedefEn, 2)}");
        }
    }

    private static void Kayma(Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingModuleSettings settings, IReadOnlyList<RetainingAnalysisResult> sonuclar)
    {
        // Any interface value not listed is shown as user-defined.
        t["|d_tabanArayuzu|"] = settings.TabanArayuzu switch
        {
            RetainingTabanArayuzu.YerindeDokmeBeton_Zemin => "Yerinde dökme beton – zemin",
            RetainingTabanArayuzu.OnuretimliBeton_Zemin => "Ön üretimli beton – zemin",
            RetainingTabanArayuzu.Beton_Beton => "Beton – beton",
            RetainingTabanArayuzu.Beton_TabanKayasi => "Beton – taban kayası",
            _ => "Kullanıcı tanımlı",
        };
        t["|d_tabanTanDelta|"] = S(settings.EtkinTanDelta(), 2);
        // When the shared wall field is set and TabanTanDelta returns a non-empty type label, that
        // label and its tanδ (three decimals) replace the settings-based values written above.
        var eslesti = _duvarKayma;
        if (eslesti != null)
        {
            var (tan, tip) = RetainingAnalysisService.TabanTanDelta(eslesti, settings);
            if (tip.Length > 0)
            {
                t["|d_tabanArayuzu|"] = tip;
                t["|d_tabanTanDelta|"] = S3(tan);
            }
        }
        t["|d_adezyonOrani|"] = S(settings.AdezyonOrani, 2);
        t["|d_gRkaymaStatik|"] = S(settings.GammaRSlidingStatic, 2);
        t["|d_gRkayma|"] = S(settings.GammaRSliding, 2);
        t["|d_gRpasif|"] = S(settings.GammaRPassive, 2);

        var satirlar = new List<IReadOnlyDictionary<string, string>>();
        foreach (var s in sonuclar)
        {
            satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_ky_durum|"] = s.CaseName,
                ["|*d_ky_istem|"] = S(s.HorizontalDemand, 2),
                ["|*d_ky_direnc|"] = S(s.SlidingResistance, 2),
                ["|*d_ky_pasif|"] = double.IsNaN(s.KaymaPasifKatki) ? S(s.PassiveForce, 2) : S(s.KaymaPasifKatki, 2),
                ["|*d_ky_taban|"] = double.IsNaN(s.KaymaTabanDirenci) ? "—" : S(s.KaymaTabanDirenci, 2),
                ["|*d_ky_oran|"] = Oran(s.SlidingRatio),
                ["|*d_ky_hedef|"] = "1,00",
                ["|*d_ky_sonuc|"] = Uygun(s.SlidingOk),
            });
        }
        tablolar["d_ky"] = satirlar;

        if (sonuclar.Count > 0)
        {
            // Only the case with the smallest sliding ratio decides the overall sliding verdict
            // and text.
            var en = sonuclar.OrderBy(x => x.SlidingRatio).First();
            Tahkik(20, "Kayma", "Sliding", en.SlidingOk,
                $"{YonetenDurum(en.CaseName)}Rd/Hd = {Oran(en.SlidingRatio)} {Kiyas(en.SlidingOk, "≥", "<")} 1,00");
        }
    }

    private static void Tasima(Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingModuleSettings settings, IReadOnlyList<RetainingAnalysisResult> sonuclar)
    {
        // The governing case has the highest bearing utilization. First needs at least one case,
        // and this call runs before the Count check further down.
        var yoneten = sonuclar.OrderByDescending(x => x.BearingUtilization).First();

        t["|d_tasimaYontemi|"] = settings.TasimaYontemi switch
        {
            RetainingTasimaYontemi.Meyerhof => "Meyerhof (1963)",
            RetainingTasimaYontemi.Hansen => "Hansen (1970)",
            _ => "Vesic (1973)"
        };
        // Appends the Nγ relation to the method label when that option is enabled.
        if (settings.NgammaYontemeGore)
            t["|d_tasimaYontemi|"] += "; " + RetainingAnalysisService.NgammaBagintisi(settings);
        t["|d_derinlikFaktoru|"] = EH(settings.UseBearingDepthFactors);
        t["|d_egimFaktoru|"] = EH(settings.TasimaEgimFaktorleri);
        t["|d_egiklikStatik|"] = EH(settings.TasimaEgiklikStatikYuklerle);
        t["|d_netKontrol|"] = settings.TasimaNetKontrol ? "Net (örtü yükü düşülür)" : "Brüt";
        t["|d_gRtasima|"] = S(settings.GammaRBearing, 2);
        t["|d_qt|"] = S(yoneten.BearingDesignResistance, 2);
        // The characteristic value is the design resistance times γR. Example: qt 20 with γR 1.4
        // gives 28.
        t["|d_qk|"] = S(yoneten.BearingDesignResistance * settings.GammaRBearing, 2);
        t["|d_eksantrisiteSiniri|"] = settings.DepremEksantrisiteSiniri switch
        {
            RetainingEksantrisiteSiniri.AltidaBir => "e ≤ B/6",
            RetainingEksantrisiteSiniri.DortteBir => "e ≤ B/4",
            _ => "e ≤ B/3"
        };
        // This divisor matches the label above but applies only to seismic cases. Static cases
        // always use 6.
        double bolen = settings.DepremEksantrisiteSiniri switch
        {
            RetainingEksantrisiteSiniri.AltidaBir => 6.0,
            RetainingEksantrisiteSiniri.DortteBir => 4.0,
            _ => 3.0,
        };

        var satirlar = new List<IReadOnlyDictionary<string, string>>();
        foreach (var s in sonuclar)
        {
            bool dep = s.CaseName.Contains("DEPREM");
            // Sums the effective width and twice |e|. Example: B' 2.4 and e 0.3 give 3.0, so the
            // static limit is 3.0 / 6 = 0.5.
            double olan = s.EffectiveBaseWidth + 2.0 * Math.Abs(s.Eccentricity);
            double sinir = dep ? bolen : 6.0;
            double esinir = sinir > 0.0 ? olan / sinir : 0.0;
            satirlar.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_tg_durum|"] = s.CaseName,
                ["|*d_tg_n|"] = S(s.VerticalNet, 2),
                ["|*d_tg_e|"] = S3(s.Eccentricity),
                ["|*d_tg_esinir|"] = S3(esinir),
                ["|*d_tg_bef|"] = S(s.EffectiveBaseWidth, 2),
                ["|*d_tg_qmax|"] = S(s.QMax, 2),
                ["|*d_tg_qmin|"] = S(s.QMin, 2),
                ["|*d_tg_qort|"] = S(s.QAverage, 2),
                ["|*d_tg_qt|"] = S(s.BearingDesignResistance, 2),
                ["|*d_tg_oran|"] = S(s.BearingUtilization, 2),
                ["|*d_tg_sonuc|"] = Uygun(s.BearingOk),
            });
        }
        tablolar["d_tg"] = satirlar;

        if (sonuclar.Count > 0)
        {
            // The text uses the first failing case in list order. If no case fails, it uses the
            // governing case.
            var kritik = sonuclar.FirstOrDefault(x => !x.BearingOk) ?? yoneten;
            string tasmaMetin = $"{YonetenDurum(kritik.CaseName)}qmax = {S(kritik.QMax, 2)} t/m², qt = {S(kritik.BearingDesignResistance, 2)} t/m², {OrtakDil.Sec("kullanım oranı", "utilization")} = {S(kritik.BearingUtilization, 2)} {Kiyas(kritik.BearingUtilization <= 1.0, "≤", ">")} 1,00";
            // A qmin below −1e-6 adds a base-tension note to the summary.
            if (kritik.QMin < -1e-6)
                tasmaMetin += "; qmin = " + S(kritik.QMin, 2) + " t/m² < 0 (" + OrtakDil.Sec("tabanda çekme", "tension at the base") + ")";
            // Passes only when every case passes bearing.
            Tahkik(30, "Taban gerilmesi / taşıma gücü", "Base pressure / bearing capacity", sonuclar.All(x => x.BearingOk), tasmaMetin);

            // Recomputes each case's eccentricity limit with the same divisor rule as the table
            // and keeps a "B/n" label for the text.
            var ek = sonuclar.Select(r =>
            {
                double bol = r.CaseName.Contains("DEPREM") ? bolen : 6.0;
                return (r, sinir: (r.EffectiveBaseWidth + 2.0 * Math.Abs(r.Eccentricity)) / bol, oran: "B/" + S0(bol));
            }).ToList();
            // Reports the case with the largest |e| relative to its limit, with 1e-9 guarding
            // against a zero limit. The verdict requires every case to stay within its limit, with
            // a 1e-9 tolerance.
            var en = ek.OrderByDescending(x => Math.Abs(x.r.Eccentricity) / Math.Max(1e-9, x.sinir)).First();
            Tahkik(35, "Eksantrisite", "Eccentricity", ek.All(x => Math.Abs(x.r.Eccentricity) <= x.sinir + 1e-9),
                $"{YonetenDurum(en.r.CaseName)}e = {S3(Math.Abs(en.r.Eccentricity))} m {Kiyas(Math.Abs(en.r.Eccentricity) <= en.sinir + 1e-9, "≤", ">")} {en.oran} = {S3(en.sinir)} m");
        }

        // The bearing breakdown is built for the highest-utilization case, not the case named in
        // the summary text.
        TasimaAcilimi(t, tablolar, yoneten);
    }
}
