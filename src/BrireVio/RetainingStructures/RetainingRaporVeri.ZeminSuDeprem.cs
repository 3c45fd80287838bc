/*
 * Builds the string values for the retaining wall report sections: geometry for each wall type,
 * the soil profile, backfill, water and drainage, surcharges, seismic parameters and earth
 * pressure coefficients. Each method writes single values into `t` under pipe-wrapped keys, and
 * adds repeating rows to `tablolar` under a table name such as "d_z", where the row keys carry a
 * "|*" prefix. Values are read from the wall alternative, the module settings and the analysis
 * results. Derived quantities, such as strip placement, wedge checks and dynamic water pressure,
 * come from RetainingGeometry, RetainingAnalysisService and RetainingDonati. Several keys are
 * built by appending text to a base value, so in those methods the first assignment must come
 * before the appends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures
{
    public static partial class RetainingRaporVeri
    {
        /// <summary>
        /// Writes geometry keys for the given `tip`, using the parameter rather than the wall's own
        /// type. There are two separate if-chains, and Stone appears in both, so a stone wall gets
        /// its section keys and also its concrete-base reinforcement keys. A type not tested in
        /// either chain adds no keys.
        /// </summary>
        private static void TipeOzelGeometri(
            Dictionary<string, string> t,
            Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
            RetainingWallAlternative wall,
            RetainingModuleSettings settings,
            RetainingWallType tip)
        {
            // Ortak payanda betimlemesi (önden ve gerideki payandaya ayrı ayrı kullanılır).
            string PayandaMetni(bool onde)
            {
                string cikma = S(onde ? wall.FrontButtressProjection : wall.RearButtressProjection, 2);
                string et = S(onde ? wall.FrontButtressWebThickness : wall.RearButtressWebThickness, 2);
                string aralik = S(onde ? wall.FrontButtressSpacing : wall.RearButtressSpacing, 2);
                // With no end-connection data, or with BaglantiVar false, the short text with
                // projection, web thickness and spacing is returned. Otherwise the step (basamak)
                // and tab sizes are added to it.
                var uc = RetainingGeometry.Payanda(wall, onde);
                if (uc == null || !uc.BaglantiVar) return OrtakDil.K("Var — çıkma {0} m, et {1} m, aralık {2} m", cikma, et, aralik);
                return OrtakDil.K("Var — çıkma {0} m, et {1} m, aralık {2} m, uç bağlantı bölgesi: basamak {3} m, tab {4} m",
                    cikma, et, aralik, S(uc.Basamak, 2), S(uc.Tab, 2));
            }
            if (tip == RetainingWallType.ReinforcedConcrete)
            {
                t["|d_govdeUst|"] = S(wall.StemThicknessTop, 2);
                // The bottom stem thickness is the top thickness plus both widenings. For example,
                // 0.30 + 0.10 + 0.20 gives 0.60 m.
                t["|d_govdeAlt|"] = S(wall.StemThicknessTop + wall.RcStemFrontWiden + wall.RcStemRearWiden, 2);
                t["|d_govdeOnGenisleme|"] = S(wall.RcStemFrontWiden, 2);
                t["|d_govdeArkaGenisleme|"] = S(wall.RcStemRearWiden, 2);
                t["|d_onPabuc|"] = S(wall.ToeWidth, 2);
                t["|d_arkaPabuc|"] = S(wall.RcHeelWidth, 2);
                t["|d_tabanKalinlik|"] = S(wall.BaseThickness, 2);
                t["|d_govdeOnEgim|"] = S(wall.StemFrontBatterDeg, 1);
                t["|d_disVar|"] = VY(wall.HasBaseKey);
                // The base key width and depth are reported only when HasBaseKey is set; otherwise
                // both show a dash.
                t["|d_disGenislik|"] = wall.HasBaseKey ? S(wall.BaseKeyWidth, 2) : "—";
                t["|d_disDerinlik|"] = wall.HasBaseKey ? S(wall.BaseKeyDepth, 2) : "—";
                // Payandalar ön ve arka yüzlerde ayrı ayrı betimlenir.
                t["|d_onPayanda|"] = wall.HasFrontButtress ? PayandaMetni(true) : "Yok";
                t["|d_arkaPayanda|"] = wall.HasRearButtress ? PayandaMetni(false) : "Yok";
                // The relief slab is reported as one sentence with depth, length and thickness, or
                // as "Yok" when it is absent.
                t["|d_azaltmaDosemesi|"] = wall.HasReliefSlab ? "Var — derinlik " + S(wall.ReliefSlabDepth, 2) + " m, boy " + S(wall.ReliefSlabLength, 2) + " m, kalınlık " + S(wall.ReliefSlabThickness, 2) + " m" : "Yok";
            }
            else if (tip == RetainingWallType.Stone)
            {
                // This flag gates every KGM-specific key below. For other templates those keys
                // show a dash.
                bool kgm = wall.Template == RetainingTemplate.StoneKgm;
                t["|d_tasOnEgim|"] = S(wall.StoneFrontBatterDeg, 1);
                t["|d_tasArkaEgim|"] = S(wall.StoneRearBatterDeg, 1);
                // The signed base slope is clamped at zero, so a back-tilted base such as −3° is
                // reported as 0.
                t["|d_tasTabanEgimi|"] = S(Math.Max(0, RetainingGeometry.TabanEgimiIsaretliDeg(wall)), 1);
                // A template outside the three listed ones falls back to the enum name as text.
                t["|d_tasKesitKaynagi|"] = wall.Template switch { RetainingTemplate.StoneKgm => "Karayolları tip kesit (abak)", RetainingTemplate.StoneBasamakli => "Arka yüzü basamaklı kesit", RetainingTemplate.StoneManual => "Elle tanımlanmış kesit", _ => wall.Template.ToString() };
                // An abak value outside the four listed shows a dash, even for a KGM template.
                t["|d_kgmAbak|"] = kgm ? wall.KgmAbak switch { RetainingKgmAbak.Sekil415 => "Şekil 4.15 (harçlı, normal dolgu)", RetainingKgmAbak.Sekil418 => "Şekil 4.18 (harçlı iksa)", RetainingKgmAbak.Sekil419A => "Şekil 4.19-A (kuru, sert/akmayan arazi)", RetainingKgmAbak.Sekil419B => "Şekil 4.19-B (kuru, yumuşak/akmayan arazi)", _ => "—" } : "—";
                // The K value read from the abak is requested only for the KGM template, so
                // KgmOkunanK is not called for other templates.
                t["|d_kgmK|"] = kgm ? S3(RetainingGeometry.KgmOkunanK(wall)) : "—";
                // Slope height applies only to the wet abaks Şekil 4.18 and 4.15. For the other
                // abaks, and for non-KGM templates, a dash is shown.
                t["|d_kgmRenvefenYuksekligi|"] = (kgm && (wall.KgmAbak == RetainingKgmAbak.Sekil418 || wall.KgmAbak == RetainingKgmAbak.Sekil415)) ? S(wall.KgmRenvefenYuksekligi, 2) : "—";
                // H is taken from the KGM table through RetainingGeometry, not from the wall
                // height fields.
                t["|d_kgmH|"] = kgm ? S(RetainingGeometry.KgmTabloH(wall), 2) : "—";
                // Step height and width are meaningful only for the stepped-back template; all
                // other templates show a dash.
                bool basamakli = wall.Template == RetainingTemplate.StoneBasamakli;
                t["|d_basamakYuksekligi|"] = basamakli ? S(wall.TasBasamakYuksekligi, 2) : "—";
                t["|d_basamakGenisligi|"] = basamakli ? S(wall.TasBasamakGenisligi, 2) : "—";
                t["|d_tasGama|"] = S(settings.StoneUnitWeight, 2);
                t["|d_betonTemelVar|"] = VY(wall.HasConcreteBase);
                // Thickness and the toe and heel extensions of the concrete base are dashed
                // together when HasConcreteBase is false.
                t["|d_betonTemelKalinlik|"] = wall.HasConcreteBase ? S(wall.ConcreteBaseThickness, 2) : "—";
                t["|d_betonTemelOn|"] = wall.HasConcreteBase ? S(wall.ConcreteBaseToeExt, 2) : "—";
                t["|d_betonTemelArka|"] = wall.HasConcreteBase ? S(wall.ConcreteBaseHeelExt, 2) : "—";
            }
            if (tip == RetainingWallType.Stone)
            {
                // Cikma is called for every stone wall, even one without a concrete base; its
                // result is used only when a base exists.
                RetainingTasTemel.CikmaHukmu ck = RetainingTasTemel.Cikma(wall);
                t["|d_betonTemelDonati|"] = !wall.HasConcreteBase ? "—" : (wall.BetonTemelDonatisiz ? "Donatısız (düz beton)" : "Betonarme");
                // When ck.Uygulanir is true, the report carries the reason text from Gerekce.
                // Otherwise it states that toe and heel were checked as cantilevers in bending and
                // shear.
                t["|d_betonTemelCikma|"] = !wall.HasConcreteBase ? "—" : (ck.Uygulanir
                    ? ck.Gerekce
                    : "Betonarme temel: burun ve topuk konsol olarak eğilme ve kesmede tahkik edildi (Betonarme Tasarım).");
            }
            else if (tip == RetainingWallType.ReinforcedSoil)
            {
                // Vertical spacing is floored at 0.10 m, so an entered 0.05 is reported as 0.10.
                double sv = Math.Max(0.10, wall.MseStripVerticalSpacing);
                t["|d_mseSeritBoyu|"] = S(wall.MseStripLength, 2);
                t["|d_mseSv|"] = S(sv, 2);
                t["|d_mseSh|"] = S(wall.MseStripHorizontalSpacing, 2);
                // The row count is the number of strips BuildMseStrips actually places. It is not
                // derived here from height and spacing, so it follows any placement rules inside
                // that method.
                int yerlesen = RetainingGeometry.BuildMseStrips(wall).Count;
                t["|d_mseSiraSayisi|"] = S0(yerlesen);
                // Any facing other than Panel or BlockFacing is reported as wrap-around
                // geosynthetic.
                t["|d_mseYuzTipi|"] = wall.MseFacingType switch { RetainingMseFacing.Panel => "Ön üretimli beton panel", RetainingMseFacing.BlockFacing => "Beton blok (segmental)", _ => "Sarma (wrap-around) geosentetik yüz" };
                t["|d_mseYuzEgimi|"] = S(wall.MseFacingBatterDeg, 1);
                t["|d_mseYuzKalinlik|"] = S3(wall.MseFacingThickness);
                t["|d_mseYuzYukseklik|"] = S(wall.MseFacingHeight, 2);
                t["|d_mseDolguGama|"] = S(settings.ReinforcedFillUnitWeight, 2);
                t["|d_mseDolguPhi|"] = S(settings.MseDolguPhi, 1);
            }
            else if (tip == RetainingWallType.Gabion)
            {
                t["|d_kutuGenislik|"] = S(wall.GabionBoxWidth, 2);
                t["|d_kutuYukseklik|"] = S(wall.GabionBoxHeight, 2);
                t["|d_kutuUzunluk|"] = S(wall.GabionBoxLength, 2);
                t["|d_siraSayisi|"] = S0(wall.GabionRows.Count);
                // Sums BoxCount divided by BoxLength over the rows, with the length floored at 0.1
                // so a zero length cannot divide by zero. For example, rows of 4 boxes at 2.0 m
                // and 3 boxes at 1.5 m give 2 + 2 = 4.0.
                t["|d_sepetSayisi|"] = S(wall.GabionRows.Sum(x => x.BoxCount / Math.Max(0.1, x.BoxLength)), 1);
                t["|d_gabionProfil|"] = wall.GabionProfileMode switch { RetainingGabionProfileMode.FrontSlope => "Ön yüz kademeli", RetainingGabionProfileMode.RearSlope => "Arka yüz kademeli", _ => "Elle hizalanmış" };
                t["|d_gabionGama|"] = S(settings.GabionDolguGama, 2);
                var gr = new List<IReadOnlyDictionary<string, string>>();
                // Rows are numbered in reverse, so with 3 rows the first in the list is labelled 3
                // and the last is labelled 1.
                for (int i = 0; i < wall.GabionRows.Count; i++)
                {
                    RetainingGabionRow s = wall.GabionRows[i];
                    // An ordinal comparer makes the row keys match the template placeholders
                    // exactly and case-sensitively.
                    gr.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                    {
                        ["|*d_gr_no|"] = S0(wall.GabionRows.Count - i),
                        ["|*d_gr_adet|"] = S0(s.BoxCount),
                        ["|*d_gr_genislik|"] = S(s.BoxWidth, 2),
                        ["|*d_gr_yukseklik|"] = S(s.BoxHeight, 2),
                        ["|*d_gr_hizalama|"] = RetainingGeometry.EtkinYerlesim(wall, s) switch { RetainingGabionAlignment.Left => "Sola (ön yüz)", RetainingGabionAlignment.Right => "Sağa (arka yüz)", _ => "Ortalı" }
                    });
                }
                // Assigning by key replaces any "d_gr" table already in the dictionary.
                tablolar["d_gr"] = gr;
            }
        }

        // ---------------- Zemin profili ----------------

        private static void ZeminProfili(Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingWallAlternative wall)
        {
            // The general soil list is used when it has entries; otherwise the retained-soil list
            // is reported.
            List<RetainingSoil> soils = wall.Soils.Count > 0 ? wall.Soils : wall.RetainedSoils;
            t["|d_tabakaSayisi|"] = S0(soils.Count);
            t["|d_profilDerinligi|"] = S(RetainingGeometry.ProfilDerinligi(wall), 2);
            double zTaban = RetainingGeometry.TemelTabanDerinligi(wall);
            // Picks the layer whose half-open interval [TopDepth, BottomDepth) contains the
            // foundation base depth. With layers 0–2 and 2–5 and a base at 2.0, the second layer
            // is chosen. A base below all layers falls back to the last layer, and only an empty
            // list leaves null, which prints a dash.
            RetainingSoil altindaki = soils.FirstOrDefault(z => zTaban >= z.TopDepth && zTaban < z.BottomDepth) ?? soils.LastOrDefault();
            t["|d_tabanZemini|"] = altindaki == null ? "—" : $"{Bos(altindaki.Name, "—")} ({Bos(altindaki.SoilCode, "—")}) — γ={S(altindaki.Gamma, 2)} t/m³, φ={S(altindaki.Phi, 1)}°, c={S(altindaki.Cohesion, 2)} t/m²";
            var zt = new List<IReadOnlyDictionary<string, string>>();
            // Layer rows are numbered from 1 in list order; unlike the gabion table, the numbering
            // is not reversed.
            for (int i = 0; i < soils.Count; i++)
            {
                RetainingSoil z = soils[i];
                zt.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_z_no|"] = S0(i + 1),
                    ["|*d_z_ad|"] = Bos(z.Name, "—"),
                    ["|*d_z_kod|"] = Bos(z.SoilCode, "—"),
                    ["|*d_z_ust|"] = S(z.TopDepth, 2),
                    ["|*d_z_alt|"] = S(z.BottomDepth, 2),
                    ["|*d_z_gama|"] = S(z.Gamma, 2),
                    ["|*d_z_gamadoy|"] = S(z.GammaSat, 2),
                    ["|*d_z_phi|"] = S(z.Phi, 1),
                    ["|*d_z_c|"] = S(z.Cohesion, 2),
                    ["|*d_z_cu|"] = S(z.Cu, 2),
                    ["|*d_z_delta|"] = S(z.DeltaEtkin, 1),
                    ["|*d_z_es|"] = S0(z.Es),
                    ["|*d_z_ocr|"] = S(z.Ocr, 1)
                });
            }
            // The layer table is stored under "d_z", replacing any earlier table with that name.
            tablolar["d_z"] = zt;
        }

        private static void Dolgu(Dictionary<string, string> t, RetainingWallAlternative wall)
        {
            t["|d_dolguVar|"] = VY(wall.HasBackfill);
            // Backfill is read once, but its members are touched only behind HasBackfill checks.
            // When HasBackfill is false, every backfill field prints a dash.
            RetainingSoil d = wall.Backfill;
            t["|d_dolguAd|"] = wall.HasBackfill ? Bos(d.Name, "—") : "—";
            t["|d_dolguKod|"] = wall.HasBackfill ? Bos(d.SoilCode, "—") : "—";
            t["|d_dolguGama|"] = wall.HasBackfill ? S(d.Gamma, 2) : "—";
            t["|d_dolguPhi|"] = wall.HasBackfill ? S(d.Phi, 1) : "—";
            t["|d_dolguC|"] = wall.HasBackfill ? S(d.Cohesion, 2) : "—";
            t["|d_dolguDelta|"] = wall.HasBackfill ? S(d.DeltaEtkin, 1) : "—";
            t["|d_dolguRenvefenAcisi|"] = wall.HasBackfill ? S(wall.BackfillCutSlopeDeg, 1) : "—";
            t["|d_dolguMinGenislik|"] = wall.HasBackfill ? S(wall.BackfillMinWidth, 2) : "—";
            // Aktif kamanın dolgu geometrisinden taşıp taşmadığı RetainingGeometry.DolguKamaDenetimi ile denetlenir.
            RetainingGeometry.DolguKamaSonucu kama = RetainingGeometry.DolguKamaDenetimi(wall);
            // There are three outcomes. If the wedge was not checked, a dash is shown. If the
            // wedge cuts through the backfill, the warning text from DolguKamaUyarisi is used.
            // Otherwise the wedge and backfill widths at the surface are compared together with ρ.
            t["|d_dolguKama|"] = !kama.Denetlendi
                ? "—"
                : (kama.Kesiyor
                    ? RetainingGeometry.DolguKamaUyarisi(wall)
                    : OrtakDil.Sec(
                        "Aktif kama dolgu içinde kalıyor: yüzeyde kama " + S(kama.KamaGenisligi, 2) + " m ≤ dolgu " + S(kama.DolguGenisligi, 2) + " m (ρ ≈ 45° + φ/2 = " + S(kama.Rho, 1) + "°)",
                        "The active wedge stays within the backfill: wedge " + S(kama.KamaGenisligi, 2) + " m ≤ backfill " + S(kama.DolguGenisligi, 2) + " m at the surface (ρ ≈ 45° + φ/2 = " + S(kama.Rho, 1) + "°)"));
        }

        // ---------------- Su ve çatlak İşleri ----------------

        private static void Su(Dictionary<string, string> t, RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingAnalysisResult r)
        {
            // A minimum base force at or below 1e-6 is treated as zero and printed with a note
            // that the base did not engage.
            t["|d_minTabanPayi|"] = r.MinimumTabanKuvvet > 1.0e-6 ? S(r.MinimumTabanKuvvet, 2) : "0 (taban devreye girmedi)";
            t["|d_yassVar|"] = VY(wall.HasGroundwater);
            t["|d_yassArka|"] = wall.HasGroundwater ? S(wall.WaterDepthRetained, 2) : "—";
            t["|d_yassOn|"] = wall.HasGroundwater ? S(wall.WaterDepthPassive, 2) : "—";
            t["|d_gamaSu|"] = S3(settings.GammaWater);
            // This base text is extended below, so this assignment must stay ahead of the appends.
            t["|d_dinamikGecirimlilik|"] = wall.DinamikGecirimlilik == RetainingDinamikGecirimlilik.Gecirimli
                ? OrtakDil.Sec("Geçirimli (TBDY 16.12.3.2-c)", "Permeable (TBDY 16.12.3.2-c)")
                : OrtakDil.Sec("Geçirimsiz (TBDY 16.12.3.2-b)", "Impermeable (TBDY 16.12.3.2-b)");
            // With deprem set to true, the dynamic water data is computed. A resultant above 1e-9
            // appends the worked formula with Kh, γw and the submerged depth, and the point of
            // action at 0.6·dsu. For example, a 2.00 m depth gives 1.20 m below the water surface.
            var d = RetainingAnalysisService.DinamikSuBilgisi(wall, settings, deprem: true);
            if (d.Resultant > 1e-9)
            {
                t["|d_dinamikGecirimlilik|"] += OrtakDil.Sec(" — ek dinamik su (Denk. 16.19–16.20): Δpsu(z) = 7/8·(0,4·SDS)·γw·√(z·dsu); ΔPsu = 7/12·(0,4·SDS)·γw·dsu² = 7/12·" + S3(d.Kh) + "·" + S(settings.GammaWater, 2) + "·" + S(d.SubmergedDepth, 2) + "² = " + S(d.Resultant, 2) + " t/m, su yüzeyinden 0,6·dsu = " + S(0.6 * d.SubmergedDepth, 2) + " m derinlikte; su için r azaltması uygulanmaz", " — additional hydrodynamic water pressure (Eq. 16.19–16.20): Δpsu(z) = 7/8·(0.4·SDS)·γw·√(z·dsu); ΔPsu = 7/12·(0.4·SDS)·γw·dsu² = 7/12·" + S3(d.Kh) + "·" + S(settings.GammaWater, 2) + "·" + S(d.SubmergedDepth, 2) + "² = " + S(d.Resultant, 2) + " t/m, acting at 0.6·dsu = " + S(0.6 * d.SubmergedDepth, 2) + " m below the water surface; no r reduction is applied to water");
            }
            else if (wall.HasGroundwater && wall.DinamikGecirimlilik != RetainingDinamikGecirimlilik.Gecirimli)
            {
                // This note is reached only when there is no dynamic resultant, groundwater exists
                // and the permeability is not Gecirimli. It states that ΔPsu is zero and θ is
                // amplified instead.
                t["|d_dinamikGecirimlilik|"] += OrtakDil.Sec(" — ek dinamik su ΔPsu = 0 (16.26b; θ, γd/(γd − γsu) ile büyütüldü)", " — additional hydrodynamic water ΔPsu = 0 (16.26b; θ amplified with γd/(γd − γsu))");
            }
            // The warning is appended only when it is non-empty. Reading Length needs
            // GecirimlilikUyarisi to return a non-null string.
            string gecUyari = RetainingAnalysisService.GecirimlilikUyarisi(wall);
            if (gecUyari.Length > 0) t["|d_dinamikGecirimlilik|"] += " — UYARI: " + gecUyari;
            // For undrained bases, the user-approved cu = c′ note takes precedence over the
            // missing-cu note; when neither flag is set, no suffix is added.
            t["|d_tabanDrenaji|"] = wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz
                ? "Drenajsız — Ac·cu (16.8.4.4)" + (r.CuEsitCKullanildi ? " — kullanıcı onayıyla cu = c′" : (r.CuEksik ? " — cu = 0: KAYMA TAHKİKİ YAPILAMADI (cu girilmeli)" : ""))
                : "Drenajlı — sürtünme (16.8.4.2)";
            // The tension crack depth comes from the analysis result and is shown only when cracks
            // are enabled in the settings.
            t["|d_cekmeCatlagi|"] = settings.TensionCrackEnabled ? S(r.TensionCrackDepth, 2) : "Hesaba katılmadı";
            // Çatlak suyu her yükleme durumunda statik alınır; ek dinamik su uygulanmaz.
            t["|d_catlakSulu|"] = OrtakDil.Sec(EH(settings.FillTensionCrackWithWater), settings.FillTensionCrackWithWater ? "Yes" : "No");
            var catlak = RetainingAnalysisService.CatlakSuyuGeometrisi(wall, settings);
            // The crack water note is added only for a wet length above 1e-9. The force is
            // 0.5·γw·L², so γw = 1.00 with L = 2.00 gives 2.00 t/m.
            if (catlak.SuluBoy > 1e-9)
            {
                string pw = S(0.5 * settings.GammaWater * catlak.SuluBoy * catlak.SuluBoy, 2);
                t["|d_catlakSulu|"] += OrtakDil.Sec(
                    " — zc = " + S(catlak.Zc, 2) + " m, suyla dolu çatlak boyu " + S(catlak.SuluBoy, 2) + " m, çatlak suyu ½·γw·zc² = " + pw + " t/m " +
                    "(bütün yükleme durumlarında statik hidrostatik; Westergaard ek dinamik su çatlak suyuna uygulanmaz — dar çatlakta hidrodinamik etki ihmal edildi)",
                    " — zc = " + S(catlak.Zc, 2) + " m, water-filled crack depth " + S(catlak.SuluBoy, 2) + " m, tension-crack water ½·γw·zc² = " + pw + " t/m " +
                    "(static hydrostatic in all load cases; the Westergaard additional hydrodynamic pressure is not applied to tension-crack water — the hydrodynamic effect in a narrow crack is neglected)");
            }

            // Invariant formatting keeps a dot as the decimal separator in diameters and spacings.
            // The row count comes from the drain holes that RetainingDonati.Barbakanlar lays out.
            t["|d_barbakan|"] = settings.BarbakanVar ? FormattableString.Invariant($"Ø{settings.BarbakanCapMm:0} mm, yatay {settings.BarbakanYatayAralik:0.00} m × düşey {settings.BarbakanDuseyAralik:0.00} m{(settings.BarbakanSasirtmali ? ", şaşırtmalı" : "")}; ilk sıra kazı kotu +{settings.BarbakanIlkSiraKotu:0.00} m ({RetainingDonati.Barbakanlar(wall, settings).Count} sıra)") : "Öngörülmedi";
            t["|d_drenajBorusu|"] = settings.DrenajBorusuVar ? FormattableString.Invariant($"Ø{settings.DrenajBorusuCapMm:0} mm delikli, taban plağı üstü +{settings.DrenajBorusuKotu:0.00} m") : "Öngörülmedi";
            // The filter text is reported only when drain holes are provided.
            t["|d_barbakanFiltre|"] = settings.BarbakanVar ? settings.BarbakanFiltre : "—";
            t["|d_drenajParagraf|"] = RetainingDonati.DrenajParagrafi(wall, settings);
        }

        // ---------------- Sürşarj ----------------

        private static void Sursarj(Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            t["|d_sursarjSayisi|"] = S0(wall.Surcharges.Count);
            string tanim = RetainingMinimumYanal.Tanim(settings);
            // A null or empty definition from RetainingMinimumYanal.Tanim is reported as "no floor
            // (OFF)".
            t["|d_minYanalBasinc|"] = !string.IsNullOrEmpty(tanim) ? tanim : OrtakDil.Sec("taban yok (KAPALI)", "no floor (OFF)");
            // The crack-zone remark is appended only when the minimum pressure mode is not Kapali.
            // Its wording depends on whether the floor also applies inside the tension crack zone.
            if (settings.MinimumYanalMod != RetainingMinimumYanalMod.Kapali)
                t["|d_minYanalBasinc|"] += settings.MinimumBasincCatlakBolgesinde ? OrtakDil.Sec(" — çekme çatlağı bölgesinde de uygulanır (taban σ′v ile zemin tarafında; çatlak suyu ayrıca)", " — also applied in the tension crack zone (floor σ′v on the soil side; crack water separately)") : OrtakDil.Sec(" — zc'nin üstünde sıfır; duvarın tamamı çatlak bölgesindeyse bütün yükseklikte uygulanır", " — zero above zc; applied over the full height if the whole wall is within the crack zone");
            t["|d_cizgiselGenislik|"] = S(settings.CizgiselEsdegerGenislik, 2);
            t["|d_tekilUzunluk|"] = S(settings.TekilEtkiUzunlugu, 2);
            var d = new List<IReadOnlyDictionary<string, string>>();
            for (int i = 0; i < wall.Surcharges.Count; i++)
            {
                RetainingSurcharge s = wall.Surcharges[i];
                d.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_s_no|"] = S0(i + 1),
                    ["|*d_s_ad|"] = Bos(s.Name, "—"),
                    ["|*d_s_tip|"] = s.Type switch
                    {
                        RetainingLoadType.Infinite => "Sonsuz yayılı",
                        RetainingLoadType.Strip => "Şerit",
                        RetainingLoadType.Line => "Çizgisel",
                        _ => "Tekil"
                    },
                    ["|*d_s_deger|"] = S(s.Value, 2),
                    ["|*d_s_birim|"] = RetainingCizimBirim(s.Type),
                    ["|*d_s_mesafe|"] = S(s.Distance, 2),
                    ["|*d_s_genislik|"] = s.GenislikAnlamli ? S(s.Width, 2) : "—",
                    ["|*d_s_derinlik|"] = S(s.DepthFromWallTop, 2)
                });
            }
            tablolar["d_s"] = d;
        }

        /// <summary>
        /// Area loads (infinite and strip) use t/m², line loads use t/m, and any other type uses t.
        /// </summary>
        private static string RetainingCizimBirim(RetainingLoadType tip)
        {
            return tip switch
            {
                RetainingLoadType.Infinite => "t/m²",
                RetainingLoadType.Strip => "t/m²",
                RetainingLoadType.Line => "t/m",
                _ => "t"
            };
        }

        // ---------------- Deprem ----------------

        private static void Deprem(Dictionary<string, string> t, RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingSeismic eq)
        {
            // Kuyu temelde deprem analizi kapalıysa tüm deprem satırları "Dikkate alınmadı" / "—"
            // olarak işaretlenir; SDS/R/Kh/Kv/θ değerleri rapora yazılmaz.
            if (wall.KuyuDepremKapali(settings))
            {
                // When the seismic analysis is disabled for a caisson foundation, the SDS row
                // carries the explanation and every other seismic key gets a dash. The return then
                // skips reading `eq`.
                const string medeni = "Dikkate alınmadı (kuyu temelde deprem analizi kapalı)";
                t["|d_sds|"] = medeni;
                t["|d_r|"] = "—";
                t["|d_kh|"] = "—";
                t["|d_kv|"] = "—";
                t["|d_thetaEksi|"] = "—";
                t["|d_thetaArti|"] = "—";
                t["|d_tablo167_15|"] = "—";
                t["|d_tablo167_20|"] = "—";
                return;
            }
            // SDS and R are read from the wall, while Kh, Kv and both θ angles come from the
            // seismic object passed in.
            t["|d_sds|"] = S3(wall.Sds);
            t["|d_r|"] = S(wall.R, 2);
            t["|d_kh|"] = S3(eq.Kh);
            t["|d_kv|"] = S3(eq.Kv);
            t["|d_thetaEksi|"] = S(eq.ThetaMinusKvDeg, 2);
            t["|d_thetaArti|"] = S(eq.ThetaPlusKvDeg, 2);
            t["|d_tablo167_15|"] = S(settings.Tablo167_R15, 2);
            t["|d_tablo167_20|"] = S(settings.Tablo167_R20, 2);
        }

        // ---------------- Katsayılar ----------------

        private static void Katsayilar(Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar, RetainingWallAlternative wall, RetainingModuleSettings settings, IReadOnlyList<RetainingAnalysisResult> sonuclar)
        {
            // The soil used for coefficients is the backfill when present, otherwise the first
            // general soil, otherwise the first retained soil. When all are missing, the result is
            // null and the dependent keys print dashes.
            RetainingSoil d = wall.HasBackfill ? wall.Backfill : null;
            if (d == null) d = wall.Soils.Count > 0 ? wall.Soils[0] : wall.RetainedSoils.FirstOrDefault();
            t["|d_k0|"] = d == null ? "—" : S3(RetainingAnalysisService.SukunetKatsayisi(d));
            // K0 stem design is reported as on only when the setting is enabled and the wall is
            // reinforced concrete.
            t["|d_k0Modu|"] = EH(settings.GovdeTasarimiK0 && wall.WallType == RetainingWallType.ReinforcedConcrete);
            string k0Not = RetainingAnalysisService.DrenajsizKesitNotu(wall, settings);
            // A non-empty undrained section note from DrenajsizKesitNotu is appended after the K0
            // mode text.
            if (!string.IsNullOrEmpty(k0Not)) t["|d_k0Modu|"] += " — " + k0Not;
            t["|d_pasifKatilsin|"] = EH(settings.IncludePassiveResistance);
            // Prints the selected δ rule and then the effective δ of the soil. Any selection other
            // than 2φ/3 or φ/3 is labelled frictionless.
            t["|d_deltaSecimi|"] = d == null ? "—" : (d.DeltaSecim switch { RetainingDeltaSecim.IkiBolucPhi => "δ = 2φ/3", RetainingDeltaSecim.BirBolucPhi => "δ = φ/3", _ => "δ = 0 (sürtünmesiz)" }) + "  →  δ = " + S(d.DeltaEtkin, 1) + "°";
            var kt = new List<IReadOnlyDictionary<string, string>>();
            // One row is added per analysis result, in the order given, with that load case's
            // coefficients and forces.
            foreach (RetainingAnalysisResult x in sonuclar)
                kt.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_k_durum|"] = x.CaseName,
                    ["|*d_k_ka|"] = S3(x.Ka),
                    ["|*d_k_kp|"] = S3(x.Kp),
                    ["|*d_k_pa|"] = S(x.ActiveForce, 2),
                    ["|*d_k_pad|"] = S(x.DynamicForce, 2),
                    ["|*d_k_pq|"] = S(x.SurchargeForce, 2),
                    ["|*d_k_pw|"] = S(x.WaterForce, 2),
                    ["|*d_k_pp|"] = S(x.PassiveForce, 2)
                });
            // The coefficient table is stored under "d_k", replacing any earlier table with that
            // name.
            tablolar["d_k"] = kt;
        }
    }
}
