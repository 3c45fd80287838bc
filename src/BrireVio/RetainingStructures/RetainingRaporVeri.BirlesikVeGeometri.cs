/*
 * Builds the retaining-structure section of the combined inspection document as a token map plus
 * two tables. It also holds helpers that fill the identity and geometry tokens of a single-wall
 * report. For each wall, BirlesikHazirla runs the analyses, the global stability and Newmark
 * results and the check list, and reduces them to one pass/fail row. It adds a quantity/cost row
 * per wall and accumulates grand totals only for walls whose total length is known. Counters
 * gathered in the loop drive the closing summary sentence, and any template token still unset
 * afterwards is filled with a dash and reported as a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures
{
    public static partial class RetainingRaporVeri
    {
        #region birleşik doküman

        /// <summary>
        /// Birleşik denetim dokümanındaki dayanma bölümünün veri paketi: künye, kabuller,
        /// duvar genel sonuç tablosu, metraj / maliyet tablosu ve topluluk sonucu.
        /// </summary>
        public static RetainingRaporPaketi BirlesikHazirla(ProjectData project,
            IReadOnlyList<RetainingWallAlternative> duvarlar, RetainingModuleSettings settings,
            IReadOnlyList<IReadOnlyList<RetainingTahkikMaddesi>> duvarTahkikleri = null,
            RetainingRaporSecenek secenek = null)
        {
            // Warnings collected here go into the package; the loop at the end adds one per
            // template token that no step produced.
            var uyarilar = new List<string>();
            var t = new Dictionary<string, string>(StringComparer.Ordinal);
            var tablolar = new Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>>(StringComparer.Ordinal);

            var site = project?.Site;
            var rep = project?.Report?.General;
            t["|d_proje|"] = Bos(site?.ProjectName);
            // Blank parts are dropped before joining, so a city with no district gives just the
            // city, with no dangling separator.
            t["|d_ililce|"] = Bos(string.Join(" / ", new[] { site?.City, site?.District }.Where(x => !string.IsNullOrWhiteSpace(x))));
            t["|d_mahalle|"] = Bos(site?.Neighborhood);
            t["|d_adaparsel|"] = Bos(string.Join(" / ", new[] { site?.Block, site?.Parcel }.Where(x => !string.IsNullOrWhiteSpace(x))));
            // Falls back to today's date when the report has none, formatted day.month.year with
            // the shared culture.
            t["|d_tarih|"] = (rep?.ReportDate ?? DateTime.Today).ToString("dd.MM.yyyy", Tr);
            t["|d_firma|"] = Bos(rep?.ReportCompany);
            t["|d_geo|"] = Bos(rep?.GeotechnicalAuthor);
            t["|d_isveren|"] = Bos(rep?.Employer);
            t["|d_duvarSayisi|"] = S0(duvarlar.Count);
            t["|d_yonetmelik|"] = YonetmelikMetni(settings.TasarimYonetmeligi);
            t["|d_birimSistemi|"] = "ton — metre (1 tf = " + S3(9.807) + " kN)";
            Kabuller(t, settings);
            // Called only for the tokens it writes into t: the tables dictionary passed here is a
            // throwaway and the result list is empty, so no table from this call reaches the
            // package.
            Kayma(t, new Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>>(), settings, Array.Empty<RetainingAnalysisResult>());
            t["|d_gRtasima|"] = S(settings.GammaRBearing, 2);
            t["|d_tasimaYontemi|"] = settings.TasimaYontemi switch
            {
                RetainingTasimaYontemi.Meyerhof => "Meyerhof (1963)",
                RetainingTasimaYontemi.Hansen => "Hansen (1970)",
                _ => "Vesic (1973)",
            };
            // When the Ngamma option is on, the relation used is appended to the method name after
            // a semicolon.
            if (settings.NgammaYontemeGore) t["|d_tasimaYontemi|"] += "; " + RetainingAnalysisService.NgammaBagintisi(settings);
            t["|d_gamaSu|"] = S3(settings.GammaWater);

            // Duvar genel sonuç tablosu + metraj / maliyet dökümü
            var sonTb = new List<IReadOnlyDictionary<string, string>>();
            var kmTb = new List<IReadOnlyDictionary<string, string>>();
            // Grand totals for concrete, formwork, reinforcement, stone, basket, length and cost;
            // they only ever receive walls whose full-length quantities exist.
            double gBet = 0, gKal = 0, gDon = 0, gTas = 0, gSep = 0, gUzun = 0, gMaliyet = 0;
            bool gMaliyetVar = false; var metrajsizlar = new List<string>();
            string gPara = "TL";
            // sagramayan counts failing walls, girdiLakunasi counts walls with an input error
            // (each also counted in sagramayan), and tahkikLakunasi counts otherwise passing walls
            // with at least one check not performed.
            int sagramayan = 0; int girdiLakunasi = 0; int tahkikLakunasi = 0;
            int duvarSayisi = duvarlar.Count;

            // Starts at -1 and is incremented first in the loop, so the first wall uses index 0 in
            // duvarTahkikleri.
            int wiE = -1;
            foreach (var w in duvarlar)
            {
                wiE++;
                // Both calls run on the wall before the analyses, costs and checks below read it.
                RetainingGeometry.EnsureGround(w);
                RetainingGeometry.ProjectSoils(w);
                var results = RetainingAnalysisService.AnalyzeAll(w, settings, true);
                // Safety ratios keep the minimum over load cases and bearing utilization keeps the
                // maximum, so each cell shows the governing case; with no results the ratios stay
                // at double.MaxValue.
                double worstRo = double.MaxValue, worstRk = double.MaxValue, worstBear = 0;
                bool wallOk = true;
                foreach (var r in results)
                {
                    // Load cases whose name contains "DEPREM" use the seismic overturning factor,
                    // all others the static one.
                    double gRd = r.CaseName.Contains("DEPREM") ? settings.GammaRDev : settings.GammaRDevStatic;
                    worstRo = Math.Min(worstRo, r.OverturningRatio);
                    worstRk = Math.Min(worstRk, r.SlidingRatio);
                    worstBear = Math.Max(worstBear, r.BearingUtilization);
                    if (!r.OverturningOk(gRd) || !r.SlidingOk || !r.BearingOk) wallOk = false;
                }
                var global = DayanmaGirdiDamgasi.GuncelToptanGocme(w, settings);
                // A global stability run that did not succeed neither fails the wall nor shows a
                // value; only a successful run that did not pass fails it.
                if (global != null && global.Success && !global.Passed) wallOk = false;
                double worstFs = global?.FactorOfSafety ?? 0;
                var nm = RetainingNewmark.OnbellektenAl(w, settings, true);
                // The Newmark displacement fails the wall only when its computation succeeded and
                // the usage ratio exceeds 1.
                if (nm?.Basarili == true && nm.KullanimOrani > 1) wallOk = false;

                IReadOnlyList<RetainingTahkikMaddesi> tahkikler;
                {
                    // Precomputed checks are used by position when the caller supplied one for
                    // this index; a shorter list or a null entry makes the wall's own report build
                    // them.
                    IReadOnlyList<RetainingTahkikMaddesi> _dt = null; if (duvarTahkikleri != null && wiE < duvarTahkikleri.Count) _dt = duvarTahkikleri[wiE]; tahkikler = _dt ?? DuvarTahkikleri(project, w, settings);
                }
                // Sağlanmadı: değeri false olan tahkik; girdi hatası ayrıca sayılır.
                bool wallTahkikOk = !tahkikler.Any(m => m.Saglandi.HasValue && m.Saglandi.Value == false && !m.GirdiHatasi);
                if (!wallTahkikOk) wallOk = false;
                bool wallTahkikLak = tahkikler.Any(m => m.GirdiHatasi);
                // Counts checks that could not be performed: no result and no input error.
                int adet = tahkikler.Count(m => !m.Saglandi.HasValue && !m.GirdiHatasi);
                // An input error fails the wall as well, so such walls count in both girdiLakunasi
                // and sagramayan.
                if (wallTahkikLak) { wallOk = false; girdiLakunasi++; }
                if (!wallOk) sagramayan++;
                else if (adet > 0) tahkikLakunasi++;
                sonTb.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_ko_ad|"] = Bos(w.Name),
                    ["|*d_ko_tip|"] = RetainingRaporSablon.TipAdi(w.WallType),
                    ["|*d_ko_h|"] = S(w.Height, 2),
                    ["|*d_ko_b|"] = S(RetainingGeometry.BaseWidthFromPolygon(w), 2),
                    ["|*d_ko_df|"] = S(w.Embedment, 2),
                    ["|*d_ko_devrilme|"] = Oran(worstRo),
                    ["|*d_ko_kayma|"] = Oran(worstRk),
                    ["|*d_ko_tasima|"] = S(worstBear, 2),
                    ["|*d_ko_fs|"] = global != null && global.Success ? S(worstFs, 2) : "—",
                    ["|*d_ko_otelenme|"] = nm?.Basarili == true ? S(nm.TasarimMm, 1) : "—",
                    ["|*d_ko_sonuc|"] = wallTahkikLak ? OrtakDil.Sec("GİRDİ HATASI", "INPUT ERROR") : OrtakDil.Metin(Uygun(wallOk)) + (wallOk && adet > 0 ? OrtakDil.Sec($" ({adet} tahkik yapılamadı)", $" ({adet} check(s) not performed)") : ""),
                });

                // Metraj ve maliyet: L girilmişse duvarın tamamı, girilmemişse 1 m şerit ("/m").
                MetrajMaliyetSonucu m = null;
                // Any exception from the cost calculation is swallowed, leaving m null so the row
                // shows dashes and the wall is listed as lacking quantities.
                try { m = RetainingMaliyet.Hesapla(w, settings, null, true); } catch { m = null; }
                // Gruplar(m, true) holds the whole-wall groups; when it has no value, the
                // per-metre groups from Gruplar(m, false) are used for display only.
                var nGrup = m == null ? null : RetainingMaliyet.Gruplar(m, true);
                var gGrup = nGrup ?? (m == null ? null : RetainingMaliyet.Gruplar(m, false));
                string ekK = nGrup.HasValue ? "" : "/m";
                // The currency of the last wall with a cost result labels the grand total.
                if (m != null) gPara = m.ParaBirimi;

                if (nGrup.HasValue)
                {
                    var grup = nGrup.Value;
                    // Only whole-wall groups enter the totals; e.g. walls of L = 12 and 8 m with
                    // 30 and 20 m³ concrete give 20 m and 50 m³, while a wall without L is
                    // skipped.
                    gUzun += m.DuvarUzunlukM.GetValueOrDefault();
                    gBet += grup.Item1; gKal += grup.Item2;
                    gDon += grup.Item3; gTas += grup.Item4; gSep += grup.Item5;
                    // The total cost is shown only if at least one whole-wall cost value was
                    // added.
                    if (m.MaliyetVar) { if (m.MaliyetToplam is double tt) { gMaliyet += tt; gMaliyetVar = true; } }
                }
                else
                {
                    // Names listed here feed the warning note saying these rows are per 1 m strip
                    // and excluded from the grand total.
                    metrajsizlar.Add(Bos(w.Name));
                }

                var kmr = new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_km_ad|"] = Bos(w.Name),
                };
                kmr["|*d_km_l|"] = m?.DuvarUzunlukM is double ul ? S(ul, 2) : OrtakDil.Sec("girilmedi (1 m)", "not entered (1 m)");
                kmr["|*d_km_beton|"] = gGrup.HasValue ? S(gGrup.Value.Item1, 3) : "—";
                kmr["|*d_km_kalip|"] = gGrup.HasValue ? S(gGrup.Value.Item2, 2) : "—";
                kmr["|*d_km_donati|"] = gGrup.HasValue ? S(gGrup.Value.Item3, 0) : "—";
                kmr["|*d_km_tas|"] = gGrup.HasValue ? S(gGrup.Value.Item4, 3) : "—";
                kmr["|*d_km_sepet|"] = gGrup.HasValue ? S(gGrup.Value.Item5, 0) : "—";
                // Cost cell: a dash without cost data, the whole-wall total when L is known,
                // otherwise the per-metre cost marked "/m".
                if (m == null || !m.MaliyetVar) kmr["|*d_km_maliyet|"] = "—";
                else if (nGrup.HasValue && m.MaliyetToplam is double mt) kmr["|*d_km_maliyet|"] = S(mt, 2) + " " + m.ParaBirimi;
                else kmr["|*d_km_maliyet|"] = S(m.MaliyetMetre, 2) + " " + m.ParaBirimi + "/m";
                kmTb.Add(kmr);
            }
            tablolar["d_ko"] = sonTb;

            // Genel toplam satırı: L girilmemiş duvarlar toplama girmez.
            if (duvarSayisi > 0) kmTb.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_km_ad|"] = OrtakDil.Sec("GENEL TOPLAM", "GRAND TOTAL"),
                ["|*d_km_l|"] = S(gUzun, 2),
                ["|*d_km_beton|"] = S(gBet, 3),
                ["|*d_km_kalip|"] = S(gKal, 2),
                ["|*d_km_donati|"] = S(gDon, 0),
                ["|*d_km_tas|"] = S(gTas, 3),
                ["|*d_km_sepet|"] = S(gSep, 0),
                ["|*d_km_maliyet|"] = gMaliyetVar ? S(gMaliyet, 2) + " " + gPara : "—",
            });
            tablolar["d_km"] = kmTb;
            // With every wall measured the note explains what the totals include; otherwise it
            // names the walls left out of the total.
            t["|d_kmNot|"] = metrajsizlar.Count == 0
                ? OrtakDil.Sec(
                    "Genel toplam metraj tablosundaki değerler her duvarın TAMAMI içindir (duvar toplam uzunluğu L ile); beton grobeton, hatıl ve payandayı, kalıp hatıl ve payandayı, donatı yatay bindirmeleri içerir.",
                    "The grand total quantity table gives each wall in FULL (with its total length L); concrete includes blinding, tie beams and buttresses, formwork includes tie beams and buttresses, reinforcement includes horizontal laps.")
                : OrtakDil.Sec(
                    "UYARI — Duvar toplam uzunluğu (L) girilmemiş duvarlar: " + string.Join(", ", metrajsizlar) + ". Bu duvarların satırı 1 m şerit içindir (\"/m\") ve GENEL TOPLAMA girmez. Diğer satırlar duvarın tamamı içindir.",
                    "WARNING — Walls without a total length (L): " + string.Join(", ", metrajsizlar) + ". Their rows are per 1 m strip (\"/m\") and are NOT included in the GRAND TOTAL. The other rows are for the whole wall.");
            t["|d_sagramayanSayisi|"] = S0(sagramayan);
            // Summary branches in order: no walls, everything satisfied, nothing failed but some
            // checks not performed, and at least one failing wall, with input-error and
            // unperformed counts appended when nonzero.
            t["|d_toplulukSonuc|"] = duvarSayisi == 0
                ? OrtakDil.Sec("Projede tanımlı dayanma yapısı yok.", "There is no retaining structure defined in the project.")
                : sagramayan == 0 && tahkikLakunasi == 0
                    ? OrtakDil.Sec("Projedeki " + duvarSayisi + " dayanma yapısının tamamında bütün tahkikler sağlanmıştır.", "All checks are satisfied in all " + duvarSayisi + " retaining structures of the project.")
                    : sagramayan == 0
                        ? OrtakDil.Sec("Projedeki " + duvarSayisi + " dayanma yapısında tahkik edilen maddelerin hepsi sağlanmıştır; " + tahkikLakunasi + " yapıda en az bir tahkik yapılamamıştır (gerekçesi ilgili duvarın sonuç listesinde) — bu yapıların uygunluğu o tahkikler tamamlanmadan kesinleşmez.", "In the " + duvarSayisi + " retaining structures of the project, all the checks performed are satisfied; at least one check could not be performed in " + tahkikLakunasi + " structure(s) (the reason is given in the result list of the relevant wall) — the compliance of these structures is not established until those checks are completed.")
                        : OrtakDil.Sec(sagramayan + " yapıda en az bir tahkik sağlanmamıştır" + (girdiLakunasi > 0 ? " ya da girdi denetiminde HATA vardır (" + girdiLakunasi + " yapı)" : "") + "; ilgili bölümlerde hangi tahkikin sağlanmadığı ve ne yapılması gerektiği yazılıdır." + (tahkikLakunasi > 0 ? " Ayrıca " + tahkikLakunasi + " yapıda en az bir tahkik yapılamamıştır." : ""), "At least one check is not satisfied in " + sagramayan + " structure(s)" + (girdiLakunasi > 0 ? " or there is an ERROR in the input check (" + girdiLakunasi + " structure(s))" : "") + "; the relevant sections state which check is not satisfied and what must be done." + (tahkikLakunasi > 0 ? " In addition, at least one check could not be performed in " + tahkikLakunasi + " structure(s)." : ""));
            // Every single-value token the template expects gets at least a dash, and each one
            // filled this way is logged as a warning.
            foreach (var k in RetainingRaporSablon.BirlesikTekilTokenlar())
                if (!t.ContainsKey(k)) { t[k] = "—"; uyarilar.Add("Değer üretilmedi: " + k); }
            // The exclusion list stays null when no options are given or all sections are on;
            // otherwise the excluded sections are copied into a list.
            return new RetainingRaporPaketi(RetainingWallType.ReinforcedConcrete,
                "AADayanmaBirlesik.docx", t, tablolar,
                Array.Empty<string>(), uyarilar, null, null, null,
                secenek == null || secenek.HepsiAcik ? null : secenek.Haric.ToList());
        }

        /// <summary>
        /// Builds the wall's full single-wall package only to take its check list; a null list
        /// becomes empty so the counting above needs no null test.
        /// </summary>
        private static IReadOnlyList<RetainingTahkikMaddesi> DuvarTahkikleri(ProjectData project, RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            var p = Hazirla(project, wall, settings, null);
            return p.Tahkikler ?? Array.Empty<RetainingTahkikMaddesi>();
        }

        /// <summary>
        /// Writes the same identity tokens as the combined document plus the wall name, type and
        /// template; the regulation text is read from the project's own retaining settings, not
        /// from a passed-in settings object.
        /// </summary>
        private static void Kunye(Dictionary<string, string> t, ProjectData p, RetainingWallAlternative wall, RetainingWallType tip)
        {
            var site = p?.Site;
            var rep = p?.Report?.General;
            t["|d_proje|"] = Bos(site?.ProjectName);
            t["|d_ililce|"] = Bos(string.Join(" / ", new[] { site?.City, site?.District }.Where(x => !string.IsNullOrWhiteSpace(x))));
            t["|d_mahalle|"] = Bos(site?.Neighborhood);
            t["|d_adaparsel|"] = Bos(string.Join(" / ", new[] { site?.Block, site?.Parcel }.Where(x => !string.IsNullOrWhiteSpace(x))));
            t["|d_tarih|"] = (rep?.ReportDate ?? DateTime.Today).ToString("dd.MM.yyyy", Tr);
            t["|d_firma|"] = Bos(rep?.ReportCompany);
            t["|d_geo|"] = Bos(rep?.GeotechnicalAuthor);
            t["|d_isveren|"] = Bos(rep?.Employer);
            t["|d_duvarAdi|"] = Bos(wall.Name);
            t["|d_duvarTipi|"] = RetainingRaporSablon.TipAdi(tip);
            t["|d_sablon|"] = wall.Template.ToString();
            t["|d_yonetmelik|"] = YonetmelikMetni(p?.RetainingStructures?.Settings?.TasarimYonetmeligi);
            t["|d_birimSistemi|"] = "ton — metre (1 tf = " + S3(9.807) + " kN)";
        }

        private static void Geometri(Dictionary<string, string> t, RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingAnalysisResult r, double B, double Ht)
        {
            // The retained-surface depth is clamped between 0 and H − 0.10 m (floored at 0); e.g.
            // H = 3.00 and a depth of 5.00 give 2.90.
            double hp = Math.Clamp(wall.RetainedSurfaceDepth, 0, Math.Max(0, wall.Height - 0.10));
            t["|d_H|"] = S(wall.Height, 2);
            t["|d_B|"] = S(B, 2);
            t["|d_Bust|"] = S(wall.TopWidth, 2);
            t["|d_Df|"] = S(wall.Embedment, 2);
            t["|d_tabanDerinlik|"] = S(Ht, 2);
            t["|d_arkaYuzeyDerinlik|"] = S(hp, 2);
            // Pressure height is the base depth minus that surface depth, never negative; e.g. Ht
            // = 3.50 and hp = 0.50 give 3.00.
            t["|d_basincYuksekligi|"] = S(Math.Max(0, Ht - hp), 2);
            t["|d_beta|"] = S(RetainingAnalysisService.EffectiveBeta(wall), 1);
            t["|d_araziBicimi|"] = wall.GroundShape switch
            {
                RetainingGroundShape.Duz => "Düz",
                RetainingGroundShape.Egimli => "Eğimli",
                RetainingGroundShape.DuzSonraEgimli => "Önce düz (" + S(wall.GroundFlatLength, 2) + " m), sonra eğimli",
                RetainingGroundShape.EgimliSonraDuz => "Önce eğimli, sonra düz (banket " + S(wall.BenchRise, 2) + " m)",
                _ => wall.GroundShape.ToString(),
            };
            t["|d_derinlik3B|"] = S(RetainingGeometry.Depth3D(wall), 2);
            t["|d_duvarAlan|"] = S(r.WallArea, 2);
            t["|d_govdeAgirligi|"] = S(r.GovdeAgirligi, 2);
            string not = "";
            // A soil weight at or near zero gets an explanatory suffix; arm order matters, since
            // the setting-off cases must match before the generic no-heel and no-step cases.
            if (r.ZeminAgirligi <= 1e-9)
                not = wall.WallType switch
                {
                    // 0 olan DEĞER (takip) ile 0 olan AYAR (bilgi iletici) ayrılır
                    RetainingWallType.Stone when !settings.BasamakZeminiTasta =>
                        OrtakDil.Sec(" (basamak üstü zemin ayarı KAPALI)", " (soil-above-step setting is OFF)"),
                    RetainingWallType.Gabion when !settings.BasamakZeminiGabionda =>
                        OrtakDil.Sec(" (basamak üstü zemin ayarı KAPALI)", " (soil-above-step setting is OFF)"),
                    RetainingWallType.ReinforcedConcrete when wall.RcHeelWidth <= 1e-9 && !settings.BurunUstuZeminDahil =>
                        OrtakDil.Sec(" (topuk yok; burun üstü zemin ayarı KAPALI)", " (no heel; soil-above-toe setting is OFF)"),
                    RetainingWallType.ReinforcedConcrete when wall.RcHeelWidth <= 1e-9 =>
                        OrtakDil.Sec(" (topuk yok; burun kolonu yok)", " (no heel; no toe soil column)"),
                    RetainingWallType.Stone or RetainingWallType.Gabion =>
                        OrtakDil.Sec(" (kesitte basamak yok)", " (no step in the section)"),
                    _ => "",
                };
            // The suffix is appended after the formatted value, so the cell reads as the number
            // followed by its reason.
            t["|d_zeminAgirligi|"] = S(r.ZeminAgirligi, 2) + not;
            t["|d_duvarAgirlik|"] = S(r.WallWeight, 2);
        }

        #endregion
    }
}
