/*
 * A pre-sizing wizard that builds a starting retaining wall from the wizard input and grows it in
 * 0.05 m steps until every analysis case passes. Coz drives the loop. Baslangic creates the first
 * section, Degerlendir analyzes it and reports the governing check, and Buyut enlarges one
 * dimension in place. The loop stops on success, when Buyut has nothing left to grow, or after 240
 * steps. Along the way it keeps a deep clone of the best section so far. Uygula copies a found
 * section's geometry onto an existing wall, and the surcharge helpers compare infinite surcharges
 * between the two walls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Kesit sihirbazı (ön boyutlandırma): girdideki tip ve yükseklikten kesit kurallarına uyan bir
/// başlangıç duvarı kurar, sonra bütün yükleme durumlarında devrilme, kayma, taşıma (ve taş
/// duvarda derz kayması) sağlanana kadar tabanı 5 cm adımlarla büyütür: betonarmede önce topuk
/// sonra burun, taşta tepe genişliği, gabionda taban sıraları, toprakarmede donatı boyu.
/// </summary>
public static class RetainingSihirbaz
{
    /// <summary>
    /// Every growth step and the rounding of starting thicknesses use this 0.05 m increment.
    /// </summary>
    private const double Adim = 0.05;
    /// <summary>
    /// Caps the loop at 240 evaluations, which also bounds how many times the full analysis is
    /// rerun.
    /// </summary>
    private const int EnCokAdim = 240;

    /// <summary>
    /// Only infinite surcharges count, and negative values are clamped to zero before summing.
    /// </summary>
    public static double SonsuzSursarjToplami(RetainingWallAlternative wall)
        => wall.Surcharges.Where(s => s.Type == RetainingLoadType.Infinite).Sum(s => Math.Max(0, s.Value));

    /// <summary>
    /// Üretilen duvarın sonsuz sürşarjını hedef duvarınkine eşitler; farklıysa uyarı metni, aynıysa
    /// boş metin döner.
    /// </summary>
    public static string SonsuzSursarjEsitle(RetainingWallAlternative hedef, RetainingWallAlternative uretilen)
    {
        // Compares the two totals with a 1e-9 tolerance and returns the formatted warning only
        // when they differ. Neither wall is modified here, and a null generated wall gives an
        // empty string.
        if (uretilen == null) return string.Empty;
        double h = SonsuzSursarjToplami(hedef), u = SonsuzSursarjToplami(uretilen);
        if (Math.Abs(h - u) <= 1e-9) return string.Empty;
        return OrtakDil.K("Sihirbaz q = {0:0.##} t/m² sonsuz sürşarjla çözdü; duvarda q = {1:0.##} t/m² tanımlı. Duvara uygulanınca sonuçlar değişebilir — yeniden çözün.", u, h);
    }

    /// <summary>
    /// Üretilen duvarın tipini, şablonunu, yüksekliğini, gömülmesini, kesit ölçülerini ve
    /// poligonunu hedef duvara aktarır; adı, kimliği, zeminleri ve yükleri hedefte kalır.
    /// tumu ise deprem (SDS, r) ve donatı seçimleri de aktarılır.
    /// </summary>
    public static void Uygula(RetainingWallAlternative hedef, RetainingWallAlternative uretilen, bool tumu = false)
    {
        // Copies dimensions field by field. Gabion rows, the polygon and, with tumu, the
        // reinforcement choices are cloned, so later edits to the generated wall don't reach the
        // target.
        if (hedef == null || uretilen == null) return;
        hedef.WallType = uretilen.WallType;
        hedef.Template = uretilen.Template;
        RetainingGeometry.SablonGeometrisiniKopyala(uretilen, hedef);
        hedef.Height = uretilen.Height;
        hedef.Embedment = uretilen.Embedment;
        hedef.BaseWidth = uretilen.BaseWidth;
        hedef.TopWidth = uretilen.TopWidth;
        hedef.ToeWidth = uretilen.ToeWidth;
        hedef.RcHeelWidth = uretilen.RcHeelWidth;
        hedef.BaseThickness = uretilen.BaseThickness;
        hedef.StemThicknessTop = uretilen.StemThicknessTop;
        hedef.StemThicknessBottom = uretilen.StemThicknessBottom;
        hedef.RcStemFrontWiden = uretilen.RcStemFrontWiden;
        hedef.RcStemRearWiden = uretilen.RcStemRearWiden;
        hedef.HasConcreteBase = uretilen.HasConcreteBase;
        hedef.HasBackfill = uretilen.HasBackfill;
        // When the generated wall has no backfill object, the target keeps its existing backfill
        // instance.
        if (uretilen.HasBackfill && uretilen.Backfill != null) hedef.Backfill = uretilen.Backfill.Clone();
        hedef.MseStripLength = uretilen.MseStripLength;
        hedef.GabionRows = uretilen.GabionRows.Select(r => r.Clone()).ToList();
        hedef.WallPolygon = uretilen.WallPolygon.Select(p => new RPoint(p.X, p.Y)).ToList();
        if (tumu)
        {
            hedef.Sds = uretilen.Sds;
            hedef.R = uretilen.R;
            hedef.DonatiSecimleri = uretilen.DonatiSecimleri.Select(d => d.Clone()).ToList();
        }
        // Ground lines and soil projection are rebuilt after the new polygon is in place, because
        // they depend on the copied geometry.
        RetainingGeometry.EnsureGround(hedef);
        RetainingGeometry.ProjectSoils(hedef);
    }

    private static RetainingWallAlternative Baslangic(RetainingSihirbazGirdi g, IReadOnlyList<RetainingSoil> zemin)
    {
        // The default embedment is 0.15·Hnet clamped to 0.8–1.5 m; for example, Hnet = 6 m gives
        // 0.9 m. The total height adds the embedment and the retained surface depth.
        double df = g.DfBaslangic ?? Math.Max(0.8, Math.Min(1.5, 0.15 * g.Hnet));
        double h = Math.Max(0.5, g.Hnet) + Math.Max(0, df) + Math.Max(0, g.ArkaZeminDerinligi);
        var w = new RetainingWallAlternative
        {
            Name = OrtakDil.Sec("Sihirbaz", "Wizard"),
            WallType = g.Tip,
            Sds = Math.Max(0, g.Sds),
            R = Math.Max(0.1, g.R),
            Height = h,
            Embedment = df,
            RetainedSurfaceDepth = Math.Max(0, g.ArkaZeminDerinligi),
            HasBackfill = g.GeriDolguVar,
        };
        if (g.GeriDolgu != null) w.Backfill = g.GeriDolgu.Clone();
        if (zemin != null && zemin.Count > 0) w.Soils = zemin.Select(z => z.Clone()).ToList();
        if (g.SonsuzSursarj > 1e-9)
            w.Surcharges.Add(new RetainingSurcharge { Name = OrtakDil.Sec("Sonsuz sürşarj", "Infinite surcharge"), Type = RetainingLoadType.Infinite, Value = g.SonsuzSursarj, Width = 0 });
        if (g.DonatiSecimleri != null) w.DonatiSecimleri = g.DonatiSecimleri.Select(d => d.Clone()).ToList();
        RetainingMalzeme.YeniDuvaraUygula(w);
        switch (g.Tip)
        {
            case RetainingWallType.ReinforcedConcrete:
            {
                var mk = g.MinKalinlik;
                double c1 = Math.Max(RetainingSihirbazMinKalinlik.EnAzKalinlik, mk?.C1Min ?? 0.25);
                // The base thickness is h/12 rounded to the 0.05 m grid, raised to the minimums.
                // For h = 6 m that gives 0.50 m.
                double tb = Math.Max(RetainingSihirbazMinKalinlik.EnAzTemelKalinligi, Math.Max(mk?.TbMin ?? 0, Math.Round(h / 12 / Adim) * Adim));
                w.StemThicknessTop = c1;
                w.RcStemFrontWiden = 0;
                // A straight stem (Duz) gets no rear widening. Otherwise the stem widens at the
                // back to about h/12; for h = 6 m and c1 = 0.25, the rear widening is 0.25 and the
                // bottom thickness is 0.50.
                w.RcStemRearWiden = mk?.Duz == true ? 0 : Math.Max(0, Math.Round((h / 12 - c1) / Adim) * Adim);
                w.StemThicknessBottom = c1 + w.RcStemRearWiden;
                w.BaseThickness = tb;
                // Disabled toe or heel starts at 0. Enabled ones start at no less than 0.2 m (toe)
                // and 0.3 m (heel).
                w.ToeWidth = g.OnAmpatman ? Math.Max(0.2, g.OnBaslangic) : 0;
                w.RcHeelWidth = g.ArkaAmpatman ? Math.Max(0.3, g.ArkaBaslangic) : 0;
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
                break;
            }
            case RetainingWallType.Stone:
                w.HasConcreteBase = g.TasTemelVar;
                w.TopWidth = 0.6;
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.StoneManual);
                break;
            case RetainingWallType.Gabion:
            {
                w.GabionBoxWidth = Math.Max(0.2, g.GabionKutuGenislik);
                w.GabionBoxHeight = Math.Max(0.2, g.GabionKutuYukseklik);
                w.GabionBoxLength = Math.Max(0.2, g.GabionKutuUzunluk);
                // The small tolerance keeps an exact multiple of box height from adding an extra
                // row. Box counts per row are ceil((n − i)/2); for n = 3 that gives 2, 1, 1 from
                // the bottom.
                int n = Math.Max(1, (int)Math.Ceiling(h / w.GabionBoxHeight - 1e-9));
                w.GabionRows = Enumerable.Range(0, n).Select(i => new RetainingGabionRow
                {
                    BoxCount = Math.Max(1, (int)Math.Ceiling((n - i) * 0.5)),
                    Alignment = RetainingGabionAlignment.Right,
                    BoxWidth = w.GabionBoxWidth, BoxHeight = w.GabionBoxHeight, BoxLength = w.GabionBoxLength,
                }).ToList();
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.GabionStack);
                break;
            }
            default:
                // The starting strip length is 0.7·h, but never less than 2.4 m.
                w.MseStripLength = Math.Max(2.4, 0.7 * h);
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.MseStrip);
                break;
        }
        RetainingGeometry.EnsureGround(w);
        RetainingGeometry.ProjectSoils(w);
        return w;
    }

    private static (bool Tamam, string Yoneten, RetainingSihirbazAdim Adim) Degerlendir(RetainingWallAlternative w, RetainingModuleSettings ayar, int no)
    {
        var sonuclar = RetainingAnalysisService.AnalyzeAll(w, ayar);
        double kay = sonuclar.Min(r => r.SlidingRatio);
        // The overturning ratio is divided by the seismic or static resistance factor, chosen by
        // whether the case name contains "DEPREM". A value of 1 or more then means it passes with
        // the factor applied.
        double dev = sonuclar.Min(r => r.OverturningRatio / Math.Max(1e-9, r.CaseName.Contains("DEPREM") ? ayar.GammaRDev : ayar.GammaRDevStatic));
        double tas = sonuclar.Max(r => r.BearingUtilization);
        // Non-stone walls get 999 so joint sliding can never govern them.
        double derz = w.WallType == RetainingWallType.Stone ? sonuclar.Min(r => r.JointShearRatio) : 999;
        var (_, _, _, _) = RetainingGeometry.WallBounds(w);
        double b = Math.Max(1e-9, RetainingGeometry.BaseWidthFromPolygon(w));
        // The eccentricity ratio is taken against the base width measured from the polygon,
        // floored at 1e-9.
        double eOran = sonuclar.Max(r => Math.Abs(r.Eccentricity) / b);
        bool cekme = sonuclar.Any(r => r.QMin < -1e-6);
        // Bearing utilization is inverted into a reserve so all four checks read "≥ 1 passes". The
        // smallest reserve names the governing check.
        var yoneten = new List<(string Ad, double Pay)>
        {
            (OrtakDil.Sec("kayma", "sliding"), kay),
            (OrtakDil.Sec("devrilme", "overturning"), dev),
            (OrtakDil.Sec("taşıma", "bearing"), tas > 1e-9 ? 1.0 / tas : 999),
            (OrtakDil.Sec("derz kayması", "joint sliding"), derz),
        }.OrderBy(x => x.Pay).First();
        // Tension under the base (QMin below −1e-6) fails the section even though it never appears
        // as the governing check.
        bool tamam = kay >= 1.0 && dev >= 1.0 && tas <= 1.0 && !cekme && derz >= 1.0;
        string durum = tamam ? OrtakDil.Sec("SAĞLANDI", "SATISFIED") : OrtakDil.K("yetersiz: {0}", yoneten.Ad);
        double on = w.WallType == RetainingWallType.ReinforcedConcrete ? w.ToeWidth : 0;
        double arka = w.WallType == RetainingWallType.ReinforcedConcrete ? w.RcHeelWidth : 0;
        return (tamam, yoneten.Ad, new RetainingSihirbazAdim(no, b, on, arka, eOran, kay, dev, tas, derz, durum, w.Embedment));
    }

    /// <summary>Bir sonraki adımı uygular; büyütülecek ölçü kalmadıysa false.</summary>
    private static bool Buyut(RetainingWallAlternative w, RetainingSihirbazGirdi g, int adim)
    {
        // A limit of zero or less means no user limit, and 3·height is used instead.
        double hudut(double sinir) => sinir > 1e-9 ? sinir : 3.0 * w.Height;
        switch (w.WallType)
        {
            case RetainingWallType.ReinforcedConcrete:
            {
                bool topukOlur = g.ArkaAmpatman && w.RcHeelWidth + Adim <= hudut(g.ArkaSinir) + 1e-9;
                bool burunOlur = g.OnAmpatman && w.ToeWidth + Adim <= hudut(g.OnSinir) + 1e-9;
                // Two heel steps for one toe step: the heel carries soil weight and works harder.
                if (topukOlur && (!burunOlur || adim % 3 != 2)) w.RcHeelWidth += Adim;
                else if (burunOlur) w.ToeWidth += Adim;
                else return false;
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
                break;
            }
            case RetainingWallType.Stone:
                if (g.TepeSinir > 1e-9 && w.TopWidth + Adim > g.TepeSinir + 1e-9) return false;
                // Stone growth stops at the user's top-width limit or once the top width exceeds
                // the wall height.
                if (w.TopWidth > w.Height) return false;
                w.TopWidth += Adim;
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.StoneManual);
                break;
            case RetainingWallType.Gabion:
            {
                // Widen the lowest row that is not wider than the one below it allows.
                var satirlar = w.GabionRows;
                if (satirlar.Count == 0) return false;
                int i = adim % satirlar.Count;
                // Gabion growth stops once the bottom row's width (box count × box width) is above
                // the limit.
                if (satirlar[0].BoxCount * satirlar[0].BoxWidth > hudut(g.ArkaSinir)) return false;
                for (int k = 0; k <= i; k++) if (k == 0 || satirlar[k].BoxCount < satirlar[k - 1].BoxCount) { satirlar[k].BoxCount++; break; }
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.GabionStack);
                break;
            }
            default:
                if (w.MseStripLength + Adim > hudut(g.ArkaSinir) + 1e-9) return false;
                w.MseStripLength += Adim;
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.MseStrip);
                break;
        }
        // Ground and soil projection are refreshed after every successful enlargement so the next
        // analysis sees consistent geometry.
        RetainingGeometry.EnsureGround(w);
        RetainingGeometry.ProjectSoils(w);
        return true;
    }

    public static RetainingSihirbazSonuc Coz(RetainingSihirbazGirdi girdi, RetainingModuleSettings ayar, IReadOnlyList<RetainingSoil> zemin,
        Action<int, int>? ilerleme = null)
    {
        var notlar = new List<string>();
        var adimlar = new List<RetainingSihirbazAdim>();
        // The negated test also rejects NaN heights.
        if (!(girdi.Hnet > 0))
            return new RetainingSihirbazSonuc(false, OrtakDil.Sec("Duvar yüksekliği girilmedi.", "No wall height given."), "", null!, adimlar, notlar);
        var w = Baslangic(girdi, zemin);
        RetainingWallAlternative? enIyi = null;
        double enIyiPay = double.NegativeInfinity;
        for (int i = 0; i < EnCokAdim; i++)
        {
            // Progress is reported as (step index, 240) before each evaluation, so it never
            // reaches 240 itself.
            ilerleme?.Invoke(i, EnCokAdim);
            var (tamam, yoneten, adim) = Degerlendir(w, ayar, i + 1);
            adimlar.Add(adim);
            // The same smallest-reserve measure as Degerlendir. A deep clone is kept because w
            // keeps changing in place.
            double pay = new[] { adim.Kayma, adim.Devrilme, adim.Tasima > 1e-9 ? 1 / adim.Tasima : 999, adim.Derz }.Min();
            if (pay > enIyiPay) { enIyiPay = pay; enIyi = w.DeepClone(); }
            if (tamam)
            {
                notlar.Add(OrtakDil.K("{0} adımda bulundu; yöneten tahkik: {1}.", i + 1, yoneten));
                if (girdi.Sds > 1e-9)
                    notlar.Add(OrtakDil.Sec("Kesit bulunduktan sonra Newmark ötelenmesini seçilen r ile doğrulayın.", "After sizing, check the Newmark displacement for the chosen r."));
                // On success the working wall itself, not a clone, is returned as both the section
                // and the best section.
                return new RetainingSihirbazSonuc(true, OrtakDil.K("Kesit bulundu: taban B = {0:0.00} m.", adim.B), yoneten, w, adimlar, notlar, w);
            }
            if (!Buyut(w, girdi, i))
            {
                notlar.Add(OrtakDil.Sec("Büyütülecek ölçü sınırlara ulaştı.", "The dimensions reached their limits."));
                // On failure no section is returned, and enIyi holds the best-scoring clone seen
                // so far, which may be null if no evaluation ran.
                return new RetainingSihirbazSonuc(false, OrtakDil.K("Sınırlar içinde kesit bulunamadı; yöneten: {0}.", yoneten), yoneten, null!, adimlar, notlar, enIyi);
            }
        }
        // Reached only after 240 steps with neither a pass nor a growth limit. The last step's
        // status is used as the governing text.
        return new RetainingSihirbazSonuc(false, OrtakDil.Sec("Adım sınırına ulaşıldı; kesit bulunamadı.", "Step limit reached; no section found."),
            adimlar.Count > 0 ? adimlar[^1].Durum : "", null!, adimlar, notlar, enIyi);
    }
}
