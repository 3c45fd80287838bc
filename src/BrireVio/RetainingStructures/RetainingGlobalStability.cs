/*
 * Builds a slice-stability model of a retaining wall and its surrounding ground, runs it through
 * ShoringStability.Run, and converts the raw result into a RetainingGlobalStabilityResult. Run
 * first picks a default search density and calls RetainingGeometry.EnsureGround and ProjectSoils
 * on the wall. It then calls BuildRequest, which turns the wall into boundary and water segments,
 * materials, region assignments and surcharges. BuildRequest also adds explanatory notes to a list
 * that Run places ahead of the solver diagnostics. The remaining public helpers format the density
 * label, the search summary and a warning about spread between methods. IcindeMi is the
 * point-in-polygon test BuildRequest uses to place rigid-block assignments inside the wall body.
 */
using QuadeLin.Ortak;
using BrireVio;
using Renvefen.Core.Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Dayanma duvarı toptan göçme analizi: Renvefen.Core.Integration köprüsü kullanılır; dilim/fi/cu hesap hattı
    /// yeniden yazılmaz. Arka zemin yalnız duvarın ARKASINDA, ön zemin duvarın ÖNÜNDE modellenir; duvar gövdesi
    /// rijit blok olarak alınır.
    /// </summary>
    public static class RetainingGlobalStability
    {
        /// <summary>
        /// Passed to the analysis as CuArtisiVarsayilan for every request; each soil's own CuArtisi
        /// travels separately on its material, clamped to at least zero.
        /// </summary>
        public const double CuArtisiVarsayilanTM = 0.050983991026817575;

        /// <summary>
        /// A null or whitespace density falls back to YogunlukAyari. EnsureGround and ProjectSoils
        /// run on the wall before BuildRequest reads its RetainedGround and Soils. Cancellation and
        /// progress are attached after the request is built, so BuildRequest itself cannot be
        /// cancelled.
        /// </summary>
        public static RetainingGlobalStabilityResult Run(RetainingWallAlternative wall, RetainingModuleSettings settings,
            string density = null, CancellationToken iptal = default, Action<double, string> ilerleme = null)
        {
            if (string.IsNullOrWhiteSpace(density))
                density = YogunlukAyari(settings);
            RetainingGeometry.EnsureGround(wall);
            RetainingGeometry.ProjectSoils(wall);
            var notes = new List<string>();
            var request = BuildRequest(wall, settings, density, notes);
            request.Iptal = iptal;
            request.Ilerleme = ilerleme;

            // Everything after this call only copies the solver's points, slices, surfaces and
            // method results into this module's types, field for field in the same order.
            var raw = ShoringStability.Run(request);
            var critical = raw.CriticalSurface.Select(p => new RPoint(p.X, p.Y)).ToList();
            // BuildRequest's modelling notes come first and the solver's diagnostics follow them.
            var notlar = notes.Concat(raw.Diagnostics).ToList();
            var dilimler = raw.Slices.Select(d => new RetainingGocmeDilim(d.Number, d.X1, d.X2,
                d.YTopLeft, d.YTopRight, d.YBaseLeft, d.YBaseRight, d.Weight, d.DrivingForce,
                d.ResistingForce, d.AlphaRad, d.BaseLength, d.Cohesion, d.TanPhi, d.PoreWaterPressure, d.MAlpha)).ToList();
            var yuzeyler = raw.AllSurfaces.Select(t => new RetainingGocmeYuzey(t.F,
                t.Surf.Select(p => new RPoint(p.X, p.Y)).ToList())).ToList();
            var yontemler = raw.MethodResults.Select(mr => new RetainingGocmeYontem(mr.Method,
                mr.Equilibrium, mr.Converged, mr.Applicable, mr.FactorOfSafety)).ToList();
            // Known case names sort by their index here. Any other name gets 99 and then sorts
            // ordinally. For keys {"deprem -kv", "x", "statik"} the order is statik, deprem -kv,
            // x.
            var durumSira = new string[] { "statik", "deprem +kv", "deprem -kv" };
            var durumlar = new List<RetainingGocmeDurum>();
            // When the solver returns no case details, durumlar stays empty and the last result
            // argument becomes 0.
            if (raw.CaseDetails != null && raw.CaseDetails.Count > 0)
            {
                foreach (var d in raw.CaseDetails.Keys
                    .OrderBy(a => { int i = Array.IndexOf(durumSira, a); return i >= 0 ? i : 99; })
                    .ThenBy(a => a, StringComparer.Ordinal))
                {
                    var cd = raw.CaseDetails[d];
                    durumlar.Add(new RetainingGocmeDurum(cd.Case, cd.FactorOfSafety, cd.RequiredFactor, cd.Passed,
                        cd.XEntry, cd.XExit, cd.Generator, cd.SliceCount, cd.TotalGenerated, cd.TotalValid,
                        cd.CriticalSurface.Select(p => new RPoint(p.X, p.Y)).ToList(),
                        cd.Slices.Select(d => new RetainingGocmeDilim(d.Number, d.X1, d.X2,
                            d.YTopLeft, d.YTopRight, d.YBaseLeft, d.YBaseRight, d.Weight, d.DrivingForce,
                            d.ResistingForce, d.AlphaRad, d.BaseLength, d.Cohesion, d.TanPhi, d.PoreWaterPressure, d.MAlpha)).ToList(),
                        cd.AllSurfaces.Select(t => new RetainingGocmeYuzey(t.F, t.Surf.Select(p => new RPoint(p.X, p.Y)).ToList())).ToList(),
                        cd.MethodResults.Select(mr => new RetainingGocmeYontem(mr.Method, mr.Equilibrium,
                            mr.Converged, mr.Applicable, mr.FactorOfSafety)).ToList(),
                        cd.GoverningMethod, cd.TbdyFactorOfSafety,
                        cd.TbdyCriticalSurface.Select(p => new RPoint(p.X, p.Y)).ToList(),
                        cd.TouchesModelBoundary, cd.ModelBoundaryPlace));
                }
            }
            // The final argument is the largest UretilenYuzey among the mapped cases, or 0 when
            // there are none. The TBDY flag and the density actually used are recorded with the
            // result.
            return new RetainingGlobalStabilityResult(raw.Success, raw.Message, raw.FactorOfSafety,
                raw.GoverningCase, raw.RequiredFactor, raw.Passed, critical, notlar,
                InputStamp(wall, settings), raw.AllCases, dilimler, yuzeyler, yontemler,
                raw.XEntry, raw.XExit, raw.Generator, durumlar,
                raw.GoverningMethod, raw.TbdyFactorOfSafety,
                raw.TbdyCriticalSurface.Select(p => new RPoint(p.X, p.Y)).ToList(),
                raw.TouchesModelBoundary, raw.ModelBoundaryPlace, raw.ModelBoundaryWarning,
                settings.ToptanGocmeTbdyYonetir, density,
                durumlar.Count > 0 ? durumlar.Max(d => d.UretilenYuzey) : 0);
        }

        /// <summary>
        /// Arama yoğunluğu seçimi: ayarda açıkça "Normal" seçilmişse "Normal", aksi halde "Duvar".
        /// </summary>
        public static string YogunlukAyari(RetainingModuleSettings settings)
            => string.Equals(settings.ToptanGocmeYogunlugu?.Trim(), "Normal", StringComparison.OrdinalIgnoreCase)
                ? "Normal"
                : "Duvar";

        /// <summary>
        /// Matches on the trimmed, invariant-lowercased code. "normal" is labelled as detailed and
        /// "detayli"/"detaylı" as very detailed. Null or blank input gives "—", and any unknown
        /// code is returned unchanged, untrimmed.
        /// </summary>
        public static string YogunlukAdi(string yogunluk) => (yogunluk ?? "").Trim().ToLowerInvariant() switch
        {
            "duvar" => OrtakDil.Sec("Duvar (hızlı)", "Wall (fast)"),
            "normal" => OrtakDil.Sec("Detaylı", "Detailed"),
            "detayli" or "detaylı" => OrtakDil.Sec("Çok detaylı", "Very detailed"),
            "hizli" or "hızlı" => OrtakDil.Sec("Hızlı (doğrulama)", "Fast (verification)"),
            "" => "—",
            _ => yogunluk,
        };

        /// <summary>
        /// Sonuç özeti için arama yoğunluğu ve durum başına aday yüzey sayısı metni.
        /// </summary>
        public static string AramaOzeti(RetainingGlobalStabilityResult r)
            => !string.IsNullOrEmpty(r.AramaYogunlugu)
                ? OrtakDil.K("Arama yoğunluğu: {0} · durum başına {1} aday yüzey",
                    YogunlukAdi(r.AramaYogunlugu), r.AdaySayisi)
                : "";

        /// <summary>
        /// Yöntemler arası fark uyarısı. Uygulanabilir ve yakınsamış yöntemlerin (varsa TBDY dahil) Fs
        /// değerlerinin aralığı yöneten Fs'ye oranla %10'u aşarsa uyarı metni, aksi halde null döner.
        /// </summary>
        public static string YontemFarkUyarisi(IReadOnlyList<RetainingGocmeYontem> yontemler,
            double yonetenFs, double tbdyFs, double hedefFs,
            string yonetenYontem, bool tbdyYonetir = false)
        {
            // The governing Fs is the divisor of the spread, so it must be finite and positive or
            // no warning is produced.
            if (yontemler == null || !double.IsFinite(yonetenFs) || yonetenFs <= 1e-9) return null;
            // Only methods that are applicable, converged and have a finite positive Fs take part;
            // a single ill-behaved method cannot trigger the warning.
            var fss = new List<(string Yontem, double Fs)>(
                yontemler.Where(y => y.Uygulanabilir && y.Yakinsadi && double.IsFinite(y.Fs) && y.Fs > 0)
                    .Select(y => (y.Yontem, y.Fs)));
            // The TBDY value joins the comparison as one more entry. Its label depends only on
            // whether TBDY governs.
            if (double.IsFinite(tbdyFs) && tbdyFs > 0)
                fss.Add((OrtakDil.Metin(tbdyYonetir
                    ? "TBDY 2018 (16.30) — yöneten çözücü"
                    : "TBDY 2018 (16.30) — ayrı dairesel arama (bilgi)"), tbdyFs));
            // With fewer than two values there is no spread to report.
            if (fss.Count < 2) return null;
            var enDusuk = fss.OrderBy(x => x.Fs).First();
            var enYuksek = fss.OrderByDescending(x => x.Fs).First();
            // The spread is taken relative to the governing Fs, not to the lowest value. For
            // values 1.40 and 1.62 with governing 1.50: (1.62 − 1.40) / 1.50 ≈ 0.147, which
            // exceeds 0.10, so the message reports 15%.
            double fark = (enYuksek.Fs - enDusuk.Fs) / yonetenFs;
            // A spread of exactly 10% still returns null.
            if (fark <= 0.10) return null;
            string msg = OrtakDil.K(
                "YÖNTEMLER ARASI FARK %{0:0}: en düşük {1} = {2:0.000}, en yüksek {3} = {4:0.000}, yöneten {5} = {6:0.000}. Janbu dilimler arası kesme kuvvetini yok sayar; kayma yüzeyinin üst ucu çok dik olduğunda (α büyük) kesin yöntemlerden (Spencer) belirgin düşük çıkması beklenir. Yöneten GK değişmedi; yine de kesit ve yüzey geometrisi gözle denetlenmelidir.",
                fark * 100.0, enDusuk.Yontem, enDusuk.Fs, enYuksek.Yontem, enYuksek.Fs, yonetenYontem, yonetenFs);
            // The extra caution is added only when the lowest value misses the target while the
            // governing value meets it.
            if (enDusuk.Fs < hedefFs && yonetenFs >= hedefFs)
                msg += " " + OrtakDil.K("DİKKAT: en düşük yöntem değeri ({0:0.000}) hedef GK'nın ({1:0.00}) altında kalıyor; yöneten yöntem hedefi sağlıyor.",
                    enDusuk.Fs, hedefFs);
            return msg;
        }

        public static string InputStamp(RetainingWallAlternative wall, RetainingModuleSettings settings)
            => DayanmaGirdiDamgasi.Hesapla(wall, settings);

        /// <summary>
        /// The wall body gets one unit weight, used as both its dry and saturated weight. Any wall
        /// type not listed here uses ConcreteUnitWeight.
        /// </summary>
        private static double GovdeBirimAgirlik(RetainingWallAlternative wall, RetainingModuleSettings settings) => wall.WallType switch
        {
            RetainingWallType.Stone => settings.StoneUnitWeight,
            RetainingWallType.Gabion => settings.GabionDolguGama,
            RetainingWallType.ReinforcedSoil => settings.ReinforcedFillUnitWeight,
            _ => settings.ConcreteUnitWeight,
        };

        /// <summary>
        /// Works in wall coordinates with y pointing up; all depths are measured down from the wall
        /// top yUst. Notes are appended to notlar, which the caller owns. Materials are indexed
        /// with the wall body at 0 and soil i at 1 + i, and the assignments below rely on that
        /// numbering.
        /// </summary>
        internal static ShoringStabilityRequest BuildRequest(RetainingWallAlternative wall,
            RetainingModuleSettings settings, string density, List<string> notlar)
        {
            double yUst = RetainingGeometry.WallTopY(wall);
            double hRet = wall.RetainedSurfaceDepth;
            double hPas = RetainingGeometry.PassiveSurfaceDepth(wall);
            double c = RetainingGeometry.WallBaseDepth(wall);
            // With an empty wall polygon the base defaults to x = 0, BaseWidth on the right, and
            // yUst − c for its level.
            double xBaz = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.X) : 0.0;
            double xBazSag = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Max(p => p.X) : wall.BaseWidth;
            double yAlt = wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.Y) : yUst - c;   // duvar tabanı kotu
            double yKritik = yUst - hPas;                 // ön zemin yüzey kotu
            double yUstK = yUst - hRet;                   // arka zemin yüzey kotu
            // model kutusu: alt sınır duvar üstünden derinlik kadar aşağıda, sol sınır duvar tabanının solunda
            double derinlik = c + Math.Max(2.0 * c, 6.0);
            double yEtki = yUst - derinlik;
            // For a depth of 12 the left boundary lies max(24, 12) = 24 left of the wall base.
            double xSol = xBaz - Math.Max(2.0 * derinlik, 12.0);
            var arka = wall.RetainedGround.OrderBy(p => p.X).ToList();
            // An empty retained profile is replaced by one point at the retained face, at the
            // retained surface level.
            if (arka.Count == 0) arka.Add(new RPoint(RetainingGeometry.RetainedFaceX(wall), yUstK));
            // Model sağ sınırı: duvar tabanının ve arka zemin profilinin sağında.
            double xSagSinir = Math.Max(xBazSag + Math.Max(2.5 * derinlik, 15.0), arka[arka.Count - 1].X + 2.0);

            var seg = new List<SegmentSpec>();
            // Segments whose two ends coincide within 1e-9 are dropped; every segment kept is
            // tagged as a boundary.
            void Sinir(double x1, double y1, double x2, double y2)
            {
                if (Math.Abs(x1 - x2) < 1e-9 && Math.Abs(y1 - y2) < 1e-9) return;
                seg.Add(new SegmentSpec { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Role = "Boundary" });
            }
            // model kutusu: sol + alt + sağ
            Sinir(xSol, yKritik, xSol, yEtki);
            Sinir(xSol, yEtki, xSagSinir, yEtki);
            double yArkaTabani = arka[arka.Count - 1].Y;
            Sinir(xSagSinir, yEtki, xSagSinir, yArkaTabani);
            // ön zemin yüzeyi: sol sınırdan duvar ön yüzüne
            Sinir(xSol, yKritik, RetainingGeometry.PassiveBoundaryXAtY(wall, yKritik - 1e-6), yKritik);

            // ---------- Duvar gövdesi sınırı ----------
            for (int i = 0; i < wall.WallPolygon.Count; i++)
            {
                var sinir = wall.WallPolygon[i];
                var sonraki = wall.WallPolygon[(i + 1) % wall.WallPolygon.Count];
                Sinir(sinir.X, sinir.Y, sonraki.X, sonraki.Y);
            }
            // If the retained profile stops short of the right boundary, it is extended
            // horizontally at the last point's elevation.
            for (int i = 0; i < arka.Count - 1; i++) Sinir(arka[i].X, arka[i].Y, arka[i + 1].X, arka[i + 1].Y);
            if (arka[arka.Count - 1].X < xSagSinir - 1e-6) Sinir(arka[arka.Count - 1].X, yArkaTabani, xSagSinir, yArkaTabani);

            // ---------- Tabaka yatay sınırları ----------
            // Duvar tabanının altında model genişliğince, üstünde duvarın önünde ve arkasında ayrı ayrı çizilir.
            var tabakaKotlari = new List<double>();
            // Every soil except the last yields a layer line at its bottom. Lines within 0.25 of
            // the model bottom, and repeats within 1e-6, are skipped. The kept elevations are
            // reused for the slab and wall-slice splitting below.
            foreach (var s in wall.Soils.Take(Math.Max(0, wall.Soils.Count - 1)))
            {
                double yL = yUst - s.BottomDepth;
                if (yL <= yEtki + 0.25) continue;
                if (tabakaKotlari.Any(k => Math.Abs(k - yL) < 1e-6)) continue;
                tabakaKotlari.Add(yL);
                // Below the wall base a layer line spans the whole model. Above it, the line is
                // drawn in front only if it lies below the front surface, and behind only if it
                // lies below the retained surface.
                if (yL <= yAlt + 1e-6)
                    Sinir(xSol, yL, xSagSinir, yL);                                      // duvar tabanı altında tam genişlik
                else
                {
                    if (yL < yKritik - 1e-6) Sinir(xSol, yL, RetainingGeometry.PassiveBoundaryXAtY(wall, yL), yL);   // duvarın önünde
                    if (yL < yUstK - 1e-6) Sinir(RetainingGeometry.RetainedBoundaryXAtY(wall, yL), yL, xSagSinir, yL); // duvarın arkasında
                }
            }

            // ---------- Yük azaltma döşemesi ----------
            // Döşeme arka zemin yüzeyinin altındaysa duvarla birlikte rijit blok alınır; kayma yüzeyi döşemeyi kesemez.
            var kakList = new List<(double X, double Y)>();
            var govdeEk = new List<(double X, double Y)>();
            // Only a four-point slab polygon is used. Point 0 gives its top level, point 2 its
            // bottom level, and point 1 its far x.
            var YukAzaltmaPoligonu = RetainingUcBoyutAg.YukAzaltmaPoligonu(wall);
            bool KotaCakisik(double y) => tabakaKotlari.Any(k => Math.Abs(k - y) < 1e-4);
            if (YukAzaltmaPoligonu.Count == 4)
            {
                double yUstD = YukAzaltmaPoligonu[0].Y, yAltD = YukAzaltmaPoligonu[2].Y;
                double x1D = YukAzaltmaPoligonu[1].X;
                double xUst0 = RetainingGeometry.RetainedBoundaryXAtY(wall, yUstD - 1e-6);
                double xAlt0 = RetainingGeometry.RetainedBoundaryXAtY(wall, yAltD + 1e-6);
                // The slab counts as buried when its top is more than 1 mm below the retained
                // surface and every profile point within its x span lies above its top.
                bool dolguAltinda = yUstD < yUstK - 0.001 &&
                    arka.All(p => p.X < xUst0 - 1e-6 || p.X > x1D + 1e-6 || p.Y > yUstD + 0.001);
                // The slab must also reach more than 0.05 past the wall's retained boundary to be
                // modelled.
                if (dolguAltinda && x1D > Math.Max(xUst0, xAlt0) + 0.05)
                {
                    // These corners are appended to the wall body polygon sent as DuvarGovdesi.
                    govdeEk.AddRange(new[] { (xUst0, yUstD), (x1D, yUstD), (x1D, yAltD), (xAlt0, yAltD) });
                    // Horizontal slab edges that coincide within 1e-4 with a layer line already
                    // drawn are not drawn again.
                    if (!KotaCakisik(yUstD)) Sinir(xUst0, yUstD, x1D, yUstD);
                    Sinir(x1D, yUstD, x1D, yAltD);
                    if (!KotaCakisik(yAltD)) Sinir(x1D, yAltD, xAlt0, yAltD);
                    // The slab is cut at any layer lines between its top and bottom, and each band
                    // gets one rigid-block point at mid-height. A slab from −1.5 to −1.0 with a
                    // layer at −1.2 gives points at y = −1.35 and −1.1.
                    var kotlar = new List<double> { yAltD, yUstD };
                    kotlar.AddRange(tabakaKotlari.Where(k => k > yAltD + 1e-4 && k < yUstD - 1e-4));
                    kotlar.Sort();
                    double xKol = 0.5 * (Math.Max(xUst0, xAlt0) + x1D);
                    for (int i = 0; i < kotlar.Count - 1; i++)
                        kakList.Add((xKol, 0.5 * (kotlar[i] + kotlar[i + 1])));
                    notlar.Add(OrtakDil.Sec("Yük azaltma döşemesi toptan göçmede duvarla birlikte RİJİT blok alındı; kayma yüzeyi döşemeyi kesemez.",
                        "The relief slab was taken as a RIGID block together with the wall in overall stability; the slip surface cannot cut the slab."));
                }
                else notlar.Add(OrtakDil.Sec("Yük azaltma döşemesi arka zemin yüzeyinin altında kalmadığı için toptan göçme modeline alınmadı.",
                    "The relief slab is not below the retained ground surface and was not included in the overall stability model."));
            }

            // ---------- Su sınırları ----------
            if (wall.HasGroundwater)
            {
                // Each water level is capped at the ground surface on its side. The line runs at
                // the front level to just left of the wall centre, steps across a 0.02 gap, then
                // continues at the back level to the right boundary.
                var (suArka, suOn) = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);
                double yArkSu = Math.Min(yUst - suArka, yUstK), yOnSu = Math.Min(yUst - suOn, yKritik);
                double xOrtaSu = 0.5 * (xBaz + xBazSag);
                void Su(double x1, double y1, double x2, double y2)
                    => seg.Add(new SegmentSpec { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Role = "Water" });
                Su(xSol, yOnSu, xOrtaSu - 0.01, yOnSu);
                Su(xOrtaSu - 0.01, yOnSu, xOrtaSu + 0.01, yArkSu);
                Su(xOrtaSu + 0.01, yArkSu, xSagSinir, yArkSu);
            }

            // ---------- Malzemeler ----------
            var materyaller = new List<MaterialSpec>
            {
                new MaterialSpec { Name = "Duvar Gövdesi", Kind = "RetainingStructure",
                    UnitWeight = GovdeBirimAgirlik(wall, settings), SaturatedUnitWeight = GovdeBirimAgirlik(wall, settings),
                    Cohesion = 0.0, FrictionAngle = 0.0 },
            };
            foreach (var s in wall.Soils)
            {
                // A soil is solved undrained only when phi ≤ 0.01, c ≤ 0.001 and cu > 0.001.
                // Otherwise it is drained even if a cu value is given.
                bool drenajsiz = s.Phi <= 0.01 && s.Cohesion <= 0.001 && s.Cu > 0.001;
                materyaller.Add(new MaterialSpec
                {
                    Name = string.IsNullOrWhiteSpace(s.Name) ? "Zemin" : s.Name,
                    Kind = "Soil", UnitWeight = s.Gamma, SaturatedUnitWeight = s.GammaSat,
                    Cohesion = s.Cohesion, FrictionAngle = s.Phi,
                    UndrainedShearStrength = s.Cu,
                    StrengthModel = drenajsiz ? "Undrained" : "Drained",
                    UndrainedStrengthIncrease = Math.Max(0.0, s.CuArtisi),
                });
                if (drenajsiz) notlar.Add(OrtakDil.K("Tabaka \"{0}\" toptan göçmede DRENAJSIZ çözüldü (fi=0, c=cu={1:0.##} t/m²).", s.Name, s.Cu));
            }
            if (wall.HasBackfill)
                notlar.Add("Seçilmiş geri dolgu toptan göçmede modellenmedi; duvar arkası doğal profille temsil edildi (güvenli taraf).");

            // ---------- Atamalar: duvar gövdesi dilimleri + zemin dilimleri ----------
            // Duvar gövdesi kot aralıklarına bölünür ve her parça rijit blok olarak atanır. İç nokta
            // bulunamayan parça atlanır ve not düşülür.
            var ayristirma = new List<AssignmentSpec>();
            // The wall is sliced at its vertex levels and at layer lines strictly inside its
            // height. Rounding to 6 decimals lets the SortedSet merge near-equal levels.
            var kotKumesi = new SortedSet<double>();
            foreach (var p in wall.WallPolygon) kotKumesi.Add(Math.Round(p.Y, 6));
            foreach (var t in tabakaKotlari) if (t > yAlt + 1e-6 && t < yUst - 1e-6) kotKumesi.Add(Math.Round(t, 6));
            var dKotlari = kotKumesi.ToList();
            for (int i = 0; i < dKotlari.Count - 1; i++)
            {
                double y0 = dKotlari[i], y1 = dKotlari[i + 1], yk = 0.5 * (y0 + y1);
                double xDis = RetainingGeometry.PassiveBoundaryXAtY(wall, yk);
                double xIc = RetainingGeometry.RetainedBoundaryXAtY(wall, yk);
                // Bands where the retained boundary is not at least 1e-4 right of the passive
                // boundary get no assignment.
                if (xIc - xDis < 1e-4) continue;
                double x = 0.5 * (xDis + xIc);
                // If the midpoint falls outside the polygon, about six fractions from 0.15 to 0.85
                // in steps of 0.14 are tried. The first point inside is used.
                if (!IcindeMi(wall.WallPolygon, x, yk))
                {
                    bool bulundu = false;
                    for (double oran = 0.15; oran <= 0.86 && !bulundu; oran += 0.14)
                    {
                        double xt = xDis + (xIc - xDis) * oran;
                        if (IcindeMi(wall.WallPolygon, xt, yk)) { x = xt; bulundu = true; }
                    }
                    if (!bulundu) { notlar.Add(OrtakDil.K("Duvar parçası (y≈{0:0.##}) için iç nokta bulunamadı.", yk)); continue; }
                }
                ayristirma.Add(new AssignmentSpec { X = x, Y = yk, Kind = "RigidBlock", MaterialIndex = 0 });
            }
            // Slab bands are assigned to material 0, the same rigid body as the wall.
            foreach (var (px, py) in kakList) ayristirma.Add(new AssignmentSpec { X = px, Y = py, Kind = "RigidBlock", MaterialIndex = 0 });
            // Each soil gets up to two points: one 0.5 inside the right boundary and one 0.5
            // inside the left. Each sits at mid-height of the part of the layer below that side's
            // surface. The last layer extends down to the model bottom.
            for (int i = 0; i < wall.Soils.Count; i++)
            {
                var s = wall.Soils[i];
                double ys = yUst - s.TopDepth;
                double yss = i == wall.Soils.Count - 1 ? yEtki : Math.Max(yUst - s.BottomDepth, yEtki);
                if (ys - yss < 0.001) continue;
                // With yUst = 0, a retained surface at 0, a front surface at −1.5 and a layer from
                // 0 to 3 m, the back point is at y ≈ −1.5005 and the front point at ≈ −2.2505.
                double ysk = Math.Min(ys, yUstK - 0.001);
                if (ysk - yss > 0.001) ayristirma.Add(new AssignmentSpec { X = xSagSinir - 0.5, Y = 0.5 * (ysk + yss), Kind = "Soil", MaterialIndex = 1 + i });
                double ysv = Math.Min(ys, yKritik - 0.001);
                if (ysv - yss > 0.001) ayristirma.Add(new AssignmentSpec { X = xSol + 0.5, Y = 0.5 * (ysv + yss), Kind = "Soil", MaterialIndex = 1 + i });
            }

            // ---------- Yükler (yalnız arka zemin üzerindekiler) ----------
            var surcharges = new List<SurchargeSpec>();
            // Surcharge positions are measured from the retained face; zero or negative values are
            // skipped.
            double xSurcharge = RetainingGeometry.RetainedFaceX(wall);
            foreach (var s in wall.Surcharges)
            {
                if (s.Value <= 1e-9) continue;
                // A buried surcharge is skipped unless the setting allows it; when allowed, it is
                // applied at the surface and its depth is ignored.
                bool gomulu = RetainingGeometry.SursarjGomulu(wall, s);
                if (gomulu && !settings.GomuluYukToptanGocmede)
                {
                    notlar.Add(OrtakDil.K("Gömülü sürşarj \"{0}\" (kot {1:0.##} m) toptan göçmede ATLANDI. Ayarlardan \"gömülü yük toptan göçmede\" açılırsa yüzey yükü gibi katılır (yaklaşım).", s.Name, s.DepthFromWallTop));
                    continue;
                }
                if (gomulu)
                    notlar.Add(OrtakDil.K("Gömülü sürşarj \"{0}\" YÜZEY yükü gibi katıldı (kot {1:0.##} m yok sayıldı) — YAKLAŞIMDIR. DİKKAT: sürşarj kritik dairenin DİRENÇ bölgesine düşerse GK'yı YÜKSELTİR; yani gömülü yükü katmak otomatik olarak güvenli taraf değildir. İki durumu da koşup karşılaştırın.", s.Name, s.DepthFromWallTop));
                switch (s.Type)
                {
                    case RetainingLoadType.Infinite:
                        // An infinite load covers the ground from the retained face to the right
                        // boundary.
                        surcharges.Add(new SurchargeSpec { Name = s.Name, StartX = xSurcharge, EndX = xSagSinir, Q1 = s.Value });
                        break;
                    case RetainingLoadType.Strip:
                        surcharges.Add(new SurchargeSpec { Name = s.Name, StartX = xSurcharge + RetainingGeometry.SurchargeBackDistance(wall, s), EndX = xSurcharge + RetainingGeometry.SurchargeBackDistance(wall, s) + s.Width, Q1 = s.Value });
                        break;
                    case RetainingLoadType.Line:
                    {
                        // A line load is spread over a strip whose width is clamped to 0.05–2.0,
                        // centred on the load. For 3 t/m over 0.5 m, q = 6 t/m² from the position
                        // − 0.25 to the position + 0.25.
                        double genislik = Math.Clamp(settings.CizgiselEsdegerGenislik, 0.05, 2.0);
                        double x0 = xSurcharge + RetainingGeometry.SurchargeBackDistance(wall, s) - genislik / 2.0;
                        surcharges.Add(new SurchargeSpec { Name = s.Name, StartX = x0, EndX = x0 + genislik, Q1 = s.Value / genislik });
                        notlar.Add(OrtakDil.K("Çizgisel yük \"{0}\" {1:0.##} t/m, {2:0.##} m genişliğinde eşdeğer şeride yayıldı (q = {3:0.##} t/m²). Toplam kuvvet korunur.", s.Name, s.Value, genislik, s.Value / genislik));
                        break;
                    }
                    case RetainingLoadType.Point:
                    {
                        // Eşdeğer şiddet = tekil yük / (etki uzunluğu × eşdeğer şerit genişliği).
                        double genislik = Math.Clamp(settings.CizgiselEsdegerGenislik, 0.05, 2.0);
                        double uzunluk = Math.Clamp(settings.TekilEtkiUzunlugu, 0.2, 20.0);
                        // With 10 t, a 0.5 m strip and a 5 m length, q = 10 / 2.5 = 4 t/m².
                        double q = s.Value / (genislik * uzunluk);
                        double x0 = xSurcharge + RetainingGeometry.SurchargeBackDistance(wall, s) - genislik / 2.0;
                        surcharges.Add(new SurchargeSpec { Name = s.Name, StartX = x0, EndX = x0 + genislik, Q1 = q });
                        notlar.Add(OrtakDil.K("Tekil yük \"{0}\" {1:0.##} t, duvar boyunca {2:0.##} m etki uzunluğuna ve {3:0.##} m şeride yayıldı (q = {4:0.##} t/m²). ETKİ UZUNLUĞU KULLANICI KARARIDIR — gerçek aks aralığı farklıysa ayarlardan düzeltin.", s.Name, s.Value, uzunluk, genislik, q));
                        break;
                    }
                }
            }
            // Donatılı zemin duvarında sürşarjlar duvar arka yüzünden önce başlayamaz; boyu kalmayanlar çıkarılır.
            if (wall.WallType == RetainingWallType.ReinforcedSoil)
            {
                // A strip that starts before the face is cut back to start at the face. Strips
                // left with no width after the cut are removed.
                foreach (var s in surcharges)
                    if (s.StartX < xSurcharge) s.StartX = xSurcharge;
                surcharges.RemoveAll(s => s.EndX - s.StartX <= 1e-6);
            }

            // The static and seismic targets are floored at 1.5 and 1.1, so a setting of 1.3 still
            // requires 1.5. Seismic cases are enabled only when Sds is positive, and St is fixed
            // at 1.0.
            return new ShoringStabilityRequest
            {
                Segments = seg, Materials = materyaller, Assignments = ayristirma, Surcharges = surcharges,
                DefaultSoilMaterialIndex = -1,
                Settings = new AnalysisSpec
                {
                    SeismicEnabled = wall.Sds > 1e-9, Sds = wall.Sds, St = 1.0,
                    WaterUnitWeight = settings.GammaWater,
                    MinimumSliceCount = 30,
                    RequiredFactorStatic = Math.Max(1.5, settings.GlobalFsStatic),
                    RequiredFactorSeismic = Math.Max(1.1, settings.GlobalFsSeismic),
                    SearchDensity = density,
                    Tbdy2018CompliantOnly = settings.ToptanGocmeTbdyYonetir,
                    CuArtisiVarsayilan = CuArtisiVarsayilanTM,
                    SpencerOtomatikYedek = true,
                    // Duvar gövdesi poligonu; varsa rijit alınan yük azaltma döşemesinin köşeleriyle birlikte.
                    DuvarGovdesi = wall.WallPolygon.Select(p => (p.X, p.Y))
                        .Concat(govdeEk).ToList(),
                    DuvarKamaAltiniOyma = settings.ToptanGocmeKamaAltiniOyma,
                },
            };
        }

        /// <summary>Noktanın poligonun içinde olup olmadığını ışın kesişim testiyle belirler.</summary>
        internal static bool IcindeMi(IReadOnlyList<RPoint> poly, double x, double y)
        {
            // Even-odd ray casting: each edge that straddles the horizontal line through y,
            // crossed to the right of x, flips the result. The strict comparison means an edge
            // that straddles never has equal end y values, so the division is never by zero. An
            // empty polygon returns false.
            bool ic = false;
            int j = poly.Count - 1;
            for (int i = 0; i < poly.Count; j = i++)
            {
                var pi = poly[i]; var pj = poly[j];
                if ((pi.Y > y) != (pj.Y > y)
                    && x < (pj.X - pi.X) * (y - pi.Y) / (pj.Y - pi.Y) + pi.X) ic = !ic;
            }
            return ic;
        }
    }
}
