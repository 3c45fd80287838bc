/*
 * Computes a Newmark-style seismic result for a slope model and draws a one-sheet DXF section of
 * that model with a results summary. RenvefenNewmark.Hesapla builds a local evaluator that returns
 * the minimum factor of safety at a given horizontal coefficient and hands it to the shared OD
 * core. A pool of candidate surfaces is shared between its full-search and fixed-surface modes.
 * RenvefenPaftasi.Uret draws the model geometry in model coordinates while growing a bounding box.
 * It then picks a scale and sheet size from that box and places the frame, title block and summary
 * table through an offsetting surface.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using QuadeLin.Cizim;
using Renvefen.Core.Integration;
using OD = Ortak.OrtakDeprem;

namespace Renvefen.Core;

/// <summary>
/// v36 M3 — RENVEFEN Newmark'ı ortak sismik çekirdeğin Sliding Block modlarına bağlar.
/// </summary>
public static class RenvefenNewmark
{
    /// <summary>
    /// The site factor is floored at 0.1 and SDS at 0, so with sds=1.0 and st=1.2 this gives
    /// 0.2·1.2·1.0 = 0.24, and with st=0.05 it gives 0.2·0.1·1.0 = 0.02.
    /// </summary>
    public static double KhRenvefen(double sds, double st) => 0.2 * Math.Max(0.1, st) * Math.Max(0, sds);
    /// <summary>
    /// Only st is clamped here; sds goes to OD.Kmax as given, while Hesapla passes an already
    /// clamped sds.
    /// </summary>
    public static double KmaxRenvefen(double sds, double st) => OD.Kmax(sds) * Math.Max(0.1, st);

    /// <summary>
    /// Clamps the site parameters and builds the local Kc evaluator. It runs OD.Degerlendir with
    /// the SDS·ST product, then appends parameter notes after the core's notes and wraps everything
    /// with st and kh.
    /// </summary>
    public static RenvefenNewmarkSonucu Hesapla(
        SlopeModel model,
        double r,
        SearchSettings? searchSettings = null,
        IReadOnlyList<string>? riskliTabakalar = null,
        double katsayiR15 = 80,
        double katsayiR20 = 120,
        int iterasyon = 16,
        // Hızlı modda Kc aramasında tam aramada bulunan aday yüzeyler sabit yüzey olarak da değerlendirilir.
        bool hizli = true)
    {
        ArgumentNullException.ThrowIfNull(model);
        var notlar = new List<string>();
        // Same clamps as KhRenvefen, so kh and the noted parameters agree with the value passed to the
        // core.
        double sds = Math.Max(0, model.Seismic.Sds);
        double st = Math.Max(0.1, model.Seismic.St);
        double kh = KhRenvefen(sds, st);
        // Water counts as present only when it is enabled and its level line has at least two
        // points.
        bool suyVar = model.Water.Enabled && model.Water.Level.Points.Count >= 2;
        // This pool lives across all Kc calls and is filled only by full searches. A fixed-surface
        // call made before any full search finds it empty and returns 0.
        var kcTestEdilenler = new List<SearchCandidate>(); // tam aramada bulunan, birbirinden farklı aday yüzeyler

        double Kc(double c, bool tamArama)
        {
            // Each evaluation works on a clone, so overriding the seismic settings never changes
            // the caller's model.
            SlopeModel m = model.Clone();
            // A coefficient at or below 1e-9 is treated as zero: seismic is switched off and only
            // the static case is run.
            m.Seismic.Enabled = c > 1e-9;
            m.Seismic.KhOverride = c;
            m.Seismic.RoundCoefficients = false;
            // For a nonzero coefficient both vertical-sign cases are evaluated, and the lower
            // factor of safety of the two is kept.
            AnalysisCase[] davalar = c > 1e-9
                ? new[] { AnalysisCase.SeismicPlusKv, AnalysisCase.SeismicMinusKv }
                : new[] { AnalysisCase.Static };
            double en = double.MaxValue;
            foreach (var d in davalar)
            {
                SearchResult ara;
                // In fixed-surface mode every pooled surface is re-evaluated at this coefficient,
                // keeping its own generator, and the minimum valid finite factor is taken.
                if (!tamArama)
                {
                    // Tam aramada toplanan aday yüzeyler bu kh'de doğrudan değerlendirilir
                    var ss = searchSettings ?? new SearchSettings();
                    foreach (var ccs in kcTestEdilenler)
                    {
                        var ccd = SurfaceSearch.Degerlendir(m, ccs.Surface, ccs.Generator, d, CohezyonTerimi.Tbdy2018, ss, null, double.NaN, null);
                        if (ccd.IsValid && double.IsFinite(ccd.FactorOfSafety) && ccd.FactorOfSafety < en) en = ccd.FactorOfSafety;
                    }
                    // This skips the pool update below, so fixed-surface evaluations never add
                    // candidates.
                    continue;
                }
                else
                {
                    ara = SurfaceSearch.Run(m, d, searchSettings);
                }
                // A search with no critical surface contributes nothing to the minimum.
                double v = ara.Critical?.FactorOfSafety ?? double.MaxValue;
                if (v < en) en = v;
                // Kritik yüzey ve en iyi adaylardan en fazla 8 geçerli yüzey aday havuzuna alınır
                int ek = 0;
                // The critical surface is offered first, then the Best list. Only valid, finite
                // surfaces count toward the limit of 8 per case, and duplicates by AyniYuzey still
                // use up a slot without being added.
                foreach (var s in (ara.Critical != null ? new[] { ara.Critical }.Concat(ara.Best) : ara.Best))
                {
                    if (ek >= 8) break;
                    if (s.IsValid && double.IsFinite(s.FactorOfSafety))
                    {
                        ek++;
                        if (!kcTestEdilenler.Any(z => Renvefen.Core.Integration.ShoringStability.AyniYuzey(s, z)))
                            kcTestEdilenler.Add(s);
                    }
                }
            }
            // When no case produced a finite factor, 0 is returned instead of double.MaxValue.
            return en >= double.MaxValue ? 0 : en;
        }

        // The factory exists only in fast mode and gives the core both evaluators: full search and
        // pooled fixed surfaces.
        Func<OD.KcAramaKaydi>? kcFabrika = hizli
            ? () => OD.KcAraSabitYuzeyli(c => Kc(c, true), c => Kc(c, false), 0.01, 10, 2.0, 2)
            : null;

        // The product SDS·ST is passed, e.g. sds=0.8, st=1.2 gives 0.96. The full-search evaluator
        // is always the main Kc function.
        var sonuc = OD.Degerlendir(
            sds * st,
            r,
            c => Kc(c, true),
            riskliTabakalar,
            suyVar,
            katsayiR15,
            katsayiR20,
            iterasyon,
            kcFabrika);

        notlar.AddRange(sonuc.Notlar);
        // Invariant formatting keeps '.' as the decimal separator in the notes regardless of the
        // current culture.
        notlar.Add(FormattableString.Invariant($"Sismik parametreler: ST={st:0.###}, SDS={sds:0.###}g, kh_RENVEFEN=0.2·ST·SDS={kh:0.#####}") + " — RENVEFEN saha katsayısı ortak çekirdeğin taban değerine uygulanır.");
        notlar.Add(FormattableString.Invariant($"Kmax_RENVEFEN = Kmax(SDS) · ST = {KmaxRenvefen(sds, st):0.#####}") + " — ortak çekirdeğin Kmax değeri RENVEFEN saha katsayısıyla ölçeklenir.");
        notlar.Add("M3 v4.7 — RENVEFEN Newmark ortak sismik çekirdeğin Sliding Block modlarına bağlandı. Yöntem metni/amacı bilerek AYNI ('Sliding Block (Newmark)'); üretici sismiği kh=0.20·TA/TB ORTAK çekirdekte tutar. Eşik/raporlama R≥1.5/R≥2.0 = RENVEFEN GKS'nin MEVCUT kalibre eşikleri (GCr eşik DEĞİL); Limitler.Sevup=false iken üretilmiyor (GCr onaylanana kadar invaryant).");
        notlar.Add("Kc araması: hızlı modda tam aramada bulunan aday yüzeyler sabit yüzey olarak yeniden değerlendirilir.");
        return new RenvefenNewmarkSonucu(sonuc, st, kh, notlar);
    }
}

// ============================ RENVEFEN KESİT PAFTASI (v34) ============================

/// <summary>RENVEFEN kesit paftası girdisi.</summary>
public sealed class RenvefenPaftasiGirdi
{
    /// <summary>
    /// Model is the only required input; every other field has an empty or NaN default that the
    /// sheet handles.
    /// </summary>
    public required SlopeModel Model { get; init; }
    /// <summary>
    /// With fewer than two points no surface segment is drawn, and the summary switches to its
    /// failure rows.
    /// </summary>
    public IReadOnlyList<(double x, double y)> KritikYuzey { get; init; } = Array.Empty<(double, double)>();
    public IReadOnlyList<SliceGeometry> Dilimler { get; init; } = Array.Empty<SliceGeometry>();
    /// <summary>Kritik yüzeyin güvenlik katsayısı (yoksa NaN).</summary>
    public double Gk { get; init; } = double.NaN;
    /// <summary>Gerekli güvenlik katsayısı (yoksa NaN).</summary>
    public double GerekliGk { get; init; } = double.NaN;
    /// <summary>Durum metni.</summary>
    public string Durum { get; init; } = "";
    /// <summary>Yöntem özeti.</summary>
    public string Yontem { get; init; } = "";
    /// <summary>Üreteç bilgisi (boşsa varsayılan metin).</summary>
    public string Uretec { get; init; } = "";
    /// <summary>
    /// Blank subject, code, sheet name and number are replaced with defaults when the title block
    /// is drawn, and the scale text is always overwritten.
    /// </summary>
    public PaftaKimligi Kimlik { get; init; } = new();
    /// <summary>Taban çizime ek çizim; ikinci parametre çizilen noktaları sınır kutusuna ekler.</summary>
    public Action<DxfWriter, Action<double, double>>? EkCizim { get; init; }
    /// <summary>Ölçeğe bağlı ek çizim (metin yüksekliği, ölçek paydası); verildiğinde <see cref="EkCizim"/> yerine kullanılır.</summary>
    public Action<DxfWriter, Action<double, double>, double, int>? EkCizimOlcekli { get; init; }
}

/// <summary>
/// RENVEFEN kesit paftası üretici (v34): zemin + tabakalar + su + ankrajlar + kayma yüzeyi +
/// dilimler + sonuç özeti, çerçeve ve antetle birlikte tek paftalık DXF.
/// </summary>
public static class RenvefenPaftasi
{
    /// <summary>
    /// These layers are registered in Uret together with the sheet layers, each with its fixed
    /// colour index.
    /// </summary>
    public const string KatZemin = "RENVEFEN-ZEMIN";
    public const string KatTabaka = "RENVEFEN-TABAKA";
    public const string KatSu = "RENVEFEN-SU";
    public const string KatYuzey = "RENVEFEN-KAYMA-YUZEYI";
    public const string KatDilim = "RENVEFEN-DILIM";
    public const string KatDestek = "RENVEFEN-DESTEK";
    public const string KatSursarj = "RENVEFEN-SURSARJ";

    /// <summary>
    /// This is the upper bound passed to StandartOlcek.SigdiranEnBuyuk for every scale choice.
    /// </summary>
    public const int EnBuyukOlcekPaydasi = 50;

    private const string KatCerceve = "PAFTA-CERCEVE";
    private const string KatAntet = "PAFTA-ANTET";
    private const string KatMetin = "PAFTA-METIN";
    private const string KatBaslik = "PAFTA-BASLIK";
    private const string KatTablo = "PAFTA-TABLO";
    private const string Yok = "—";

    /// <summary>
    /// This is the paper height in mm reserved for the summary. It is subtracted from the usable
    /// height, added to the sheet-size request and included when centring vertically.
    /// </summary>
    private const double sozSagR = 12;

    /// <summary>
    /// Geometry is drawn first in model coordinates while its extent is tracked. The scale and
    /// sheet size then come from that extent, and the sheet items are drawn shifted so the frame
    /// centres on the model.
    /// </summary>
    public static string Uret(RenvefenPaftasiGirdi g)
    {
        ArgumentNullException.ThrowIfNull(g);
        DxfWriter d = new DxfWriter();
        d.AddLayer(KatCerceve, 5); d.AddLayer(KatAntet, 7); d.AddLayer(KatMetin, 7); d.AddLayer(KatBaslik, 6); d.AddLayer(KatTablo, 7);
        d.AddLayer(KatZemin, 42); d.AddLayer(KatTabaka, 8); d.AddLayer(KatSu, 5); d.AddLayer(KatYuzey, 1);
        d.AddLayer(KatDilim, 8); d.AddLayer(KatDestek, 3); d.AddLayer(KatSursarj, 6);

        var gc = new SinirKutusu();
        // 1) Zemin yüzeyi
        var pkt = g.Model.GroundSurface.Points;
        // Both endpoints of each segment go into the box, so a surface with one point adds
        // nothing.
        for (var i = 0; i + 1 < pkt.Count; i++) { d.Line(KatZemin, pkt[i].X, pkt[i].Y, pkt[i + 1].X, pkt[i + 1].Y); gc.Ekle(pkt[i].X, pkt[i].Y); gc.Ekle(pkt[i + 1].X, pkt[i + 1].Y); }
        // 2) Tabakaların üst sınırları (ilk tabaka hariç)
        for (var i = 1; i < g.Model.Layers.Count; i++)
        {
            var pl = g.Model.Layers[i].TopBoundary;
            // Boundaries with fewer than two points are skipped entirely.
            if (pl.Points.Count < 2) continue;
            for (var j = 0; j + 1 < pl.Points.Count; j++) { d.Line(KatTabaka, pl.Points[j].X, pl.Points[j].Y, pl.Points[j + 1].X, pl.Points[j + 1].Y); gc.Ekle(pl.Points[j].X, pl.Points[j].Y); gc.Ekle(pl.Points[j + 1].X, pl.Points[j + 1].Y); }
        }
        // 3) Su seviyesi
        if (g.Model.Water.Enabled && g.Model.Water.Level.Points.Count > 1)
        {
            var wp = g.Model.Water.Level.Points;
            for (var i = 0; i + 1 < wp.Count; i++) { d.Line(KatSu, wp[i].X, wp[i].Y, wp[i + 1].X, wp[i + 1].Y); gc.Ekle(wp[i].X, wp[i].Y); gc.Ekle(wp[i + 1].X, wp[i + 1].Y); }
        }
        // 4) Ankrajlar (baş noktasından açısı doğrultusunda düz çubuk)
        foreach (var a in g.Model.Anchors)
        {
            double th = a.AngleDeg * Math.PI / 180;
            double ddr = a.PointsLeft ? -1 : 1;
            double boy = Math.Max(0.1, a.FreeLength + a.BondLength);
            // The bar points left or right by PointsLeft, and a positive angle points downward.
            // For example, 20 m total length at 15° pointing right ends about 19.32 m right and
            // 5.18 m below the head.
            double x2 = a.HeadX + ddr * boy * Math.Cos(th), y2 = a.HeadY - boy * Math.Sin(th);
            d.Line(KatDestek, a.HeadX, a.HeadY, x2, y2);
            gc.Ekle(a.HeadX, a.HeadY); gc.Ekle(x2, y2);
        }
        // 5) Dilimler
        foreach (var s in g.Dilimler)
        {
            d.Line(KatDilim, s.X1, s.YTopLeft, s.X1, s.YBaseLeft);
            d.Line(KatDilim, s.X2, s.YTopRight, s.X2, s.YBaseRight);
            // Only the left base and right top corners of each slice enter the box.
            gc.Ekle(s.X1, s.YBaseLeft); gc.Ekle(s.X2, s.YTopRight);
        }
        // 6) Kritik kayma yüzeyi
        for (var i = 0; i + 1 < g.KritikYuzey.Count; i++)
        {
            var a = g.KritikYuzey[i]; var b = g.KritikYuzey[i + 1];
            d.Line(KatYuzey, a.x, a.y, b.x, b.y);
            gc.Ekle(a.x, a.y); gc.Ekle(b.x, b.y);
        }

        // With no finite extent, or zero width or height, the DXF holds only the layers and any
        // geometry lines, with no frame or title block.
        if (!gc.Dolu) return d.Build();

        double antetYuk = Antet.YukseklikMm(g.Kimlik);
        // The usable paper size in mm on the reference A1 frame is the frame size minus the
        // margins, title block height, 15 mm and the summary height.
        double uSag = A1.CerceveSag - A1.CerceveSol - 10, vSag = A1.CerceveUst - A1.CerceveAlt - antetYuk - 15 - sozSagR;
        int ol = OlcekBelirle(gc, ref uSag, ref vSag);
        // Text height is 2.5 mm at the current scale, e.g. 0.5 model units at 1:200. A trial draw
        // into a throwaway writer with a copied box is repeated up to four times until the scale
        // stops growing, and only then is it drawn for real.
        if (g.EkCizimOlcekli != null)   // ek çizim ölçeğe bağlı olduğundan ölçek sabitlenene kadar sınama amaçlı yeniden döşenir
        {
            for (int iter = 0; iter < 4; iter++)
            {
                var ggS = gc.Kopya();
                g.EkCizimOlcekli(new DxfWriter(), (x, y) => ggS.Ekle(x, y), 2.5 * ol / 1000.0, ol);
                int yeniOl = OlcekBelirle(ggS, ref uSag, ref vSag);
                if (yeniOl <= ol) break;
                ol = yeniOl;
            }
            g.EkCizimOlcekli(d, (x, y) => gc.Ekle(x, y), 2.5 * ol / 1000.0, ol);
        }
        else g.EkCizim?.Invoke(d, (x, y) => gc.Ekle(x, y));
        // Taking the maximum keeps the scale from dropping below the one the scaled extra drawing
        // was laid out for.
        ol = Math.Max(ol, OlcekBelirle(gc, ref uSag, ref vSag));
        // This is the number of model units per paper mm, so a 40-unit-wide model at 1:200 needs
        // 200 mm.
        double paya = ol / 1000.0;
        var olcek = new Olcek(paya, $"1:{ol.ToString(CultureInfo.InvariantCulture)}");

        double modelU = Math.Max(1e-6, gc.MaxX - gc.MinX) / paya;
        double modelV = Math.Max(1e-6, gc.MaxY - gc.MinY) / paya;
        PaftaBoyu pafta = PaftaBoyu.Sec(modelU + 10, modelV + antetYuk + 15 + sozSagR);
        double solX = pafta.CerceveSol + 5, sagX = pafta.CerceveSag - 5;
        double altY = pafta.CerceveAlt + antetYuk + 10, ustY = pafta.CerceveUst - 5;
        // The origin is shifted so the centre of the usable frame area, including the summary band
        // vertically, lands on the centre of the model box.
        double ox = (gc.MinX + gc.MaxX) / 2 - (solX + sagX) / 2 * paya;
        double oy = (gc.MinY + gc.MaxY) / 2 - (altY + sozSagR + ustY) / 2 * paya;
        // The scale label sits 8 mm below the model box, with a 3.5 mm text height converted to
        // model units.
        d.Text(KatMetin, gc.MinX, gc.MinY - 8 * paya, StandartOlcek.Metin(ol), 3.5 * paya, 0);
        var paftaPy = new GrupPafta(d, ox, oy);
        Antet.Cerceve(paftaPy, olcek, pafta);
        Antet.Ciz(paftaPy, g.Kimlik with
        {
            Konu = string.IsNullOrWhiteSpace(g.Kimlik.Konu) ? "RENVEFEN Newmark Kesit Paftası" : g.Kimlik.Konu,
            Yonetmelik = string.IsNullOrWhiteSpace(g.Kimlik.Yonetmelik) ? "TBDY 2018 / RENVEFEN GKS 2015" : g.Kimlik.Yonetmelik,
            PaftaAdi = string.IsNullOrWhiteSpace(g.Kimlik.PaftaAdi) ? "RENVEFEN Newmark Kesit Paftası" : g.Kimlik.PaftaAdi,
            PaftaNo = string.IsNullOrWhiteSpace(g.Kimlik.PaftaNo) ? "RENVEFEN-K" : g.Kimlik.PaftaNo,
            Olcek = olcek.Metin
        }, olcek, pafta.CerceveSag, pafta.CerceveAlt + 5);
        SonucMetniCiz(paftaPy, g, olcek, solX, altY - 5);
        return d.Build();
    }

    /// <summary>
    /// Builds the label/value rows and sizes a 120 mm wide box downward from yUst by 6 mm per row
    /// plus an 8 mm header. For example, 7 rows give 50 mm and 3 rows give 26 mm.
    /// </summary>
    private static void SonucMetniCiz(IPaftaYuzeyi p, RenvefenPaftasiGirdi g, Olcek ol, double x0, double yUst)
    {
        var ci = CultureInfo.InvariantCulture;
        double R(double v) => ol.Mm(v);
        // NaN values show as the dash; others use three decimals in the invariant culture.
        string F(double v, string fmt = "0.000") => double.IsNaN(v) ? Yok : v.ToString(fmt, ci);
        void Cizgi(double x1, double y1, double x2, double y2) => p.Cizgi(KatTablo, R(x1), R(y1), R(x2), R(y2));
        // (etiket, değer) satırları — etiket sütunu x0+2, değer sütunu x0+52
        var satirlar = new List<(string Etiket, string Deger)>();
        // A missing surface or a NaN factor yields the three failure rows instead of the seven
        // result rows.
        if (g.KritikYuzey.Count < 2 || double.IsNaN(g.Gk))
        {
            satirlar.Add(("SONUÇ:", "Kritik kayma yüzeyi üretilemedi"));
            satirlar.Add((string.Empty, "Geometri geçerlilik koşulunu sağlamıyor"));
            satirlar.Add((string.Empty, "South.pdf Madde 3.1 uyarınca dairesel yüzey TOPUKTAN aşağı doğru AÇILIR"));
        }
        else
        {
            satirlar.Add(("RECETE SONUCU (ty/dmv):", F(g.Gk)));
            satirlar.Add(("Gerekli GK:", F(g.GerekliGk)));
            // Without a required factor there is no comparison; otherwise meeting the required
            // value exactly counts as satisfied.
            satirlar.Add(("Kontrol:", double.IsNaN(g.GerekliGk) ? Yok : g.Gk >= g.GerekliGk ? "SAĞLANIYOR" : "SAĞLANMIYOR"));
            satirlar.Add(("Durum:", string.IsNullOrWhiteSpace(g.Durum) ? Yok : g.Durum));
            satirlar.Add(("Yöntem:", string.IsNullOrWhiteSpace(g.Yontem) ? Yok : g.Yontem));
            satirlar.Add(("Üreteç:", string.IsNullOrWhiteSpace(g.Uretec) ? Yok : g.Uretec));
            satirlar.Add(("Dilim sayısı:", g.Dilimler.Count.ToString(ci)));
        }
        double yToplam = satirlar.Count * 6.0 + 8;   // blok yüksekliği satır sayısına göre büyür
        double yUst0 = yUst - yToplam;
        // Çerçeve + başlık
        Cizgi(x0, yUst0, x0 + 120, yUst0); Cizgi(x0 + 120, yUst0, x0 + 120, yUst0 + yToplam); Cizgi(x0 + 120, yUst0 + yToplam, x0, yUst0 + yToplam); Cizgi(x0, yUst0 + yToplam, x0, yUst0);
        Cizgi(x0, yUst0 + yToplam - 8, x0 + 120, yUst0 + yToplam - 8);
        p.Metin(KatMetin, R(x0 + 2), R(yUst0 + yToplam - 6), R(3.5), "SONUÇ ÖZETİ (kanun dışı ek nüans — kanun köşesi dokunulmaz)");
        double satY = yUst0 + yToplam - 8;
        foreach (var sat in satirlar)
        {
            var (etiket, deger) = sat;
            satY -= 6;
            p.Metin(KatMetin, R(x0 + 2), R(satY + 1.5), R(2.5), etiket);
            // Rows with an empty value still use their 6 mm line but draw only the label.
            if (deger.Length > 0)
                p.Metin(KatMetin, R(x0 + 52), R(satY + 1.5), R(2.5), deger);
        }
    }

    /// <summary>
    /// Zero-width or zero-height extents are raised to 1e-6 so the scale selection never sees a
    /// zero size.
    /// </summary>
    private static int OlcekBelirle(SinirKutusu gc, ref double uSag, ref double vSag) =>
        StandartOlcek.SigdiranEnBuyuk(Math.Max(1e-6, gc.MaxX - gc.MinX), Math.Max(1e-6, gc.MaxY - gc.MinY), uSag, vSag, EnBuyukOlcekPaydasi);

    /// <summary>
    /// Adds the sheet origin to every coordinate, so sheet items can be drawn in local model-scaled
    /// positions; text is always unrotated.
    /// </summary>
    private sealed class GrupPafta : IPaftaYuzeyi
    {
        private readonly DxfWriter g; private readonly double _o; private readonly double _v;
        public GrupPafta(DxfWriter gg, double o, double v) { g = gg; _o = o; _v = v; }
        public void Cizgi(string katman, double x1, double y1, double x2, double y2) => g.Line(katman, _o + x1, _v + y1, _o + x2, _v + y2);
        public void Metin(string katman, double x, double y, double yukseklik, string metin) => g.Text(katman, _o + x, _v + y, metin, yukseklik, 0);
    }

    /// <summary>
    /// The bounds start at ±infinity so the first point sets both limits, and NaN or infinite
    /// points are ignored. Kopya allows a trial layout without changing the real box.
    /// </summary>
    private sealed class SinirKutusu
    {
        public double MinX { get; private set; } = double.PositiveInfinity;
        public double MaxX { get; private set; } = double.NegativeInfinity;
        public double MinY { get; private set; } = double.PositiveInfinity;
        public double MaxY { get; private set; } = double.NegativeInfinity;
        /// <summary>
        /// Requires a positive extent on both axes, so a single point or a purely horizontal line
        /// does not count as filled.
        /// </summary>
        public bool Dolu => MaxX > MinX && MaxY > MinY;
        public SinirKutusu Kopya() => new SinirKutusu { MinX = MinX, MaxX = MaxX, MinY = MinY, MaxY = MaxY };
        public void Ekle(double x, double y)
        {
            if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y)) return;
            if (x < MinX) MinX = x;
            if (x > MaxX) MaxX = x;
            if (y < MinY) MinY = y;
            if (y > MaxY) MaxY = y;
        }
    }
}
