/*
 * Turns oedometer test data into consolidation results: an increment table gives void ratios per
 * stress step, and a time–reading table gives the coefficient of consolidation. Void ratios are
 * entered directly or derived from dial readings. The sorted loading points go to
 * EdometreHesabi.Casagrande for σ'p, Cc and the fitted curve; Cr, OCR, an e–log σ' chart and a
 * results table are built from them. The time readings go to EdometreHesabi.CvKokT and CvLogT, and
 * each method gets its own chart. All values, warnings and charts go into one AracCiktisi, which
 * is marked as calculated only when at least one result value was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Araclar;

/// <summary>TS1900-1 Kısım 4 — Oedometre (konsolidasyon) deneyi: Casagrande (log t) + Taylor (kök-t).</summary>
public sealed class EdometreTanim : AracTanimBase
{
    /// <summary>
    /// These keys link the entries declared in Parametreler and Tablolar to the reads in Hesapla,
    /// so both sides must use the same strings.
    /// </summary>
    private const string AnahtarE0 = "e0";
    private const string AnahtarGs = "Gs";
    private const string AnahtarW = "w";
    private const string AnahtarSr = "Sr";
    private const string AnahtarH0 = "H0";
    private const string AnahtarSigmaV0 = "sigmav0";
    private const string AnahtarYumusatma = "yumusatma";
    private const string AnahtarSigmaP = "sigmap";
    private const string AnahtarVclBaslangic = "vclbaslangic";
    private const string AnahtarNumuneYuk = "hnumune";
    private const string AnahtarDrenaj = "drenaj";
    private const string DrenajCift = "cift";
    private const string DrenajTek = "tek";
    private const string AnahtarKademe = "kademeler";
    private const string AnahtarZaman = "zaman";
    /// <summary>
    /// These two headers are also used as the e–log σ' chart axis labels and as columns of the
    /// increment results table.
    /// </summary>
    private const string SutunSigma = "σ' (kPa)";
    private const string SutunE = "e";

    /// <summary>
    /// The tool key is the class name itself, so renaming the class changes the key.
    /// </summary>
    public override string Anahtar => nameof(EdometreTanim);
    public override string Ad => D.T("Edometre deney hesabı", "Oedometer test calculation");
    public override string Aciklama => D.T("TS1900-1/4 — Sıkışma eğrisi katsayıları (Cc, Cr), ön konsolidasyon basıncı (Casagrande) ve konsolidasyon katsayısı Cv (Taylor Kök-t + Casagrande log√t birlikte).",
        "TS1900-1/4 — Compression curve coefficients (Cc, Cr), preconsolidation pressure (Casagrande) and coefficient of consolidation Cv (Taylor Root-t plus Casagrande log√t yield).");

    /// <summary>
    /// A new array is built on each access. The fallbacks Hesapla uses for yumusatma (0.25) and
    /// hnumune (19) match the defaults declared here.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new[]
    {
        new ParamTanim { Anahtar = AnahtarE0, Etiket = D.T("Başlangıç boşluk oranı e₀", "Initial void ratio e₀"), Ipucu = D.T("Giriş yoksa Gs, w ve Sr ile hesaplanır.", "If not entered, computed from Gs, w and Sr.") },
        new ParamTanim { Anahtar = AnahtarGs, Etiket = "Gs", Varsayilan = "2,70" },
        new ParamTanim { Anahtar = AnahtarW, Etiket = D.T("Su içeriği w", "Water content w"), Birim = "%" },
        new ParamTanim { Anahtar = AnahtarSr, Etiket = "Sr", Birim = "%", Varsayilan = "100" },
        new ParamTanim { Anahtar = AnahtarH0, Etiket = D.T("Başlangıç numune yüksekliği H₀", "Initial specimen height H₀"), Birim = "mm", Varsayilan = "20" },
        new ParamTanim { Anahtar = AnahtarSigmaV0, Etiket = D.T("Mevcut efektif gerilme σ'v0", "Current effective stress σ'v0"), Birim = "kPa" },
        new ParamTanim { Anahtar = AnahtarYumusatma, Etiket = D.T("Eğri yumuşatma katsayısı", "Curve smoothing factor"), Varsayilan = "0,25", Ipucu = D.T("Casagrande eğrisinin yumuşatılması için kullanılır.", "Used to smooth the Casagrande curve.") },
        new ParamTanim { Anahtar = AnahtarSigmaP, Etiket = D.T("Bilinen ön konsolidasyon basıncı σ'p", "Known preconsolidation pressure σ'p"), Birim = "kPa", Ipucu = D.T("Girilirse Casagrande sonucunun yerine kullanılır.", "If entered, it is used instead of the Casagrande result.") },
        new ParamTanim { Anahtar = AnahtarVclBaslangic, Etiket = D.T("Cc doğrusu başlangıç basıncı", "Cc line start pressure"), Birim = "kPa", Ipucu = D.T("Boş bırakılırsa Cc doğrusu son noktalara uydurulur.", "If left empty, the Cc line is fitted to the last points.") },
        new ParamTanim { Anahtar = AnahtarNumuneYuk, Etiket = D.T("Kademe başı numune yüksekliği", "Specimen height at start of increment"), Birim = "mm", Varsayilan = "19" },
        new ParamTanim { Anahtar = AnahtarDrenaj, Etiket = D.T("Drenaj koşulu", "Drainage condition"), Varsayilan = DrenajCift, Secenekler = Sec((DrenajCift, D.T("Çift yönlü drenaj (Hdr = H/2)", "Double drainage (Hdr = H/2)")), (DrenajTek, D.T("Tek yönlü drenaj (Hdr = H)", "Single drainage (Hdr = H)"))) }
    };

    /// <summary>
    /// Hesapla reads increment rows by position: 0 is σ', 1 is e, 2 is Δh and 3 is the mode.
    /// Reordering these columns changes the meaning of the input. The sample rows leave Δh empty
    /// and mark the last three steps as unloading.
    /// </summary>
    public override IReadOnlyList<TabloTanim> Tablolar => new[]
    {
        new TabloTanim { Anahtar = AnahtarKademe, Baslik = D.T("Kademe listesi", "Increment list"), Sutunlar = new[] { SutunSigma, SutunE, D.T("Okuma Δh (mm)", "Reading Δh (mm)"), D.T("Mod (Y/B/T)", "Mode (Y/B/T)") }, OrnekSatirlar = new[] { new[] { "12,5", "0,912", "", "Y" }, new[] { "25", "0,905", "", "Y" }, new[] { "50", "0,893", "", "Y" }, new[] { "100", "0,872", "", "Y" }, new[] { "200", "0,838", "", "Y" }, new[] { "400", "0,781", "", "Y" }, new[] { "800", "0,712", "", "Y" }, new[] { "1600", "0,643", "", "Y" }, new[] { "400", "0,659", "", "B" }, new[] { "100", "0,678", "", "B" }, new[] { "25", "0,701", "", "B" } },
            Ipucu = D.T("e boşsa Δh okuması, e₀ ve H₀ ile hesaplanır. Mod: Y yükleme, B boşaltma, T tekrar yükleme.", "If e is empty it is computed from the Δh reading, e₀ and H₀. Mode: Y loading, B unloading, T reloading.") },
        new TabloTanim { Anahtar = AnahtarZaman, Baslik = D.T("Zaman – okuma verisi", "Time – reading data"), Sutunlar = new[] { "t (dk)", D.T("Okuma (mm)", "Reading (mm)") }, OrnekSatirlar = Array.Empty<string[]>(), Ipucu = D.T("Tek bir kademe için zaman (dk) ve okuma (mm) değerleri girilir.", "Enter time (min) and dial readings (mm) for a single increment.") }
    };

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var c = new AracCiktisi();
        // The smoothing factor is passed on to Casagrande. A non-positive value is replaced by
        // 0.25 and a warning is added.
        double d = g.Sayi(AnahtarYumusatma, 0.25);
        if (d <= 0) { d = 0.25; c.Uyar(D.T("Boşaltma oranı 0 veya 1 idi; 0,25 kabul edildi.", "Rebound ratio was 0 or 1; 0.25 assumed.")); }

        var f = g.Sayi(AnahtarGs);
        var e = g.Sayi(AnahtarE0);
        // When e₀ is not entered but Gs and w are, it is derived as e₀ = w·Gs/Sr, with w and Sr
        // given in percent. For example, w = 30 %, Gs = 2.70 and Sr = 100 % give 0.30·2.70/1.00 =
        // 0.81.
        if (e is null && f is not null) { double mh = f.Value; var s = g.Sayi(AnahtarW); if (s is not null) e = s.Value / 100 * mh / (g.Sayi(AnahtarSr, 100) / 100); }
        var h = g.Sayi(AnahtarH0);
        // Rows are kept in table order, not sorted. Later steps rely on this order to find the row
        // just before the first unloading row.
        var Özet = new List<(double si, double oran, char mod)>();
        foreach (var hk in g.Tablo(AnahtarKademe))
        {
            // Fully blank rows are skipped without a warning. Rows that are only partly filled go
            // through the checks below.
            if (hk.All(string.IsNullOrWhiteSpace)) continue;
            var kd = D.Ayristir(hk.ElementAtOrDefault(0)); var t = D.Ayristir(hk.ElementAtOrDefault(1)); var ed = D.Ayristir(hk.ElementAtOrDefault(2));
            string m = (hk.ElementAtOrDefault(3) ?? "").Trim().ToUpperInvariant();
            // A mode starting with B or U means unloading, and one starting with T or W means
            // reloading. Anything else, including an empty cell, counts as loading.
            char mod = (m.StartsWith("B") || m.StartsWith("U")) ? 'B' : (m.StartsWith("T") || m.StartsWith("W")) ? 'T' : 'Y';
            if (kd is null || kd <= 0) { c.Uyar(D.T("Kademe (σ) boş/sıfır olan satır yok sayıldı.", "Increment (σ) empty/zero row skipped.")); continue; }
            // An entered e always wins. Otherwise e = e₀ − Δh(1+e₀)/H₀. For example, e₀ = 0.9, Δh
            // = 0.5 mm and H₀ = 20 mm give 0.9 − 0.5·1.9/20 = 0.8525.
            if (t is null && ed is not null && e is not null && h is not null && h > 0) t = e.Value - ed.Value * (1 + e.Value) / h.Value;
            // A row without a usable e is dropped with a warning that names its stress.
            if (t is null) { c.Uyar(D.F("{0} kPa: e hesaplanamadı.", "{0} kPa: e could not be computed.", D.S(kd, "0.###"))); continue; }
            Özet.Add((kd.Value, t.Value, mod));
        }
        if (Özet.Count > 0)
        {
            string grup = D.T("Sıkışma eğrisi", "Compression curve");
            var Yükleme = new List<(double pi, double e)>();
            // Only loading rows are used here. A stress within 1e-9 of one already taken is
            // ignored, so the first occurrence wins. The list is then sorted by stress, so
            // reloading rows never enter the Casagrande fit.
            foreach (var k in Özet)
                if (k.mod == 'Y' && !Yükleme.Any(y => Math.Abs(y.pi - k.si) < 1e-9)) Yükleme.Add((k.si, k.oran));
            Yükleme = Yükleme.OrderBy(y => y.pi).ToList();
            if (e is not null) c.Ekle(grup, AnahtarE0, e.Value, "-", "0.###", "");
            // This is only a warning; the non-positive void ratios are still used in every later
            // step.
            if (Özet.Any(y => y.oran <= 0)) c.Uyar(D.T("Sıfır veya negatif boşluk oranı var; e₀, H₀ ve okumaları kontrol edin.", "Zero or negative void ratio found; check e₀, H₀ and the readings."));
            // The check runs on the sorted loading points with a 1e-6 tolerance and issues at most
            // one warning.
            for (int i = 1; i < Yükleme.Count; i++) if (Yükleme[i].e > Yükleme[i - 1].e + 1e-6) { c.Uyar(D.T("Yükleme kolunda boşluk oranı artıyor; verileri kontrol edin.", "Non-monotonic loading data — review sorted table before proceeding.")); break; }
            // A null result means no fit. The message below blames too few points when there are
            // fewer than 4 loading points, and a missing break point otherwise.
            var kasag = EdometreHesabi.Casagrande(Yükleme, d, g.Sayi(AnahtarVclBaslangic));
            var so = g.Sayi(AnahtarSigmaP);
            // These start with the Casagrande values. An entered σ'p replaces sp, and it replaces
            // cc and vcl only when Casagrande gave no result.
            double? sp = null, cc = null; Mat.Dogru? vcl = null;
            if (kasag == null && Yükleme.Count < 4) c.Uyar(D.T("Casagrande hesabı en az 4 yükleme noktası gerektirir.", "Casagrande method requires at least 4 loading points."));
            else if (kasag == null) c.Uyar(D.T("Casagrande grafiğinde geçerli birleşim noktası bulunamadı.", "No valid Casagrande break point could be identified."));
            if (kasag is not null)
            {
                vcl = kasag.Vcl; cc = kasag.Cc; sp = kasag.SigmaP;
                c.Ekle(grup, D.T("σ'p (Casagrande)", "σ'p (Casagrande)"), kasag.SigmaP, "kPa", "0.0", "");
                // XMaksEgrilik is on the log10 stress scale, so it is raised to the power 10 to
                // report it in kPa.
                c.Ekle(grup, D.T("Maksimum eğrilik noktası", "Point of maximum curvature"), Math.Pow(10, kasag.XMaksEgrilik), "kPa", "0.0", "");
                c.Ekle(grup, "Cc", kasag.Cc, "-", "0.###", D.F("R² = {0}", "R² = {0}", D.S(kasag.Vcl.R2, "0.000")));
                if (kasag.VclSonNoktalar) c.Uyar(D.T("Cc doğrusu son noktalara uyduruldu.", "Cc line was fitted to the last points."));
                // Yükleme is sorted, so its first and last entries bound the tested stress range.
                if (kasag.SigmaP < Yükleme[0].pi || kasag.SigmaP > Yükleme[Yükleme.Count - 1].pi) c.Uyar(D.T("σ'p deney kademeleri aralığının dışında çıktı.", "σ'p lies outside the tested increment range."));
                if (Yükleme.Count < 6) c.Uyar(D.T("Casagrande için yükleme noktası az (<6).", "Casagrande curve has fewer than 6 loading points."));
            }
            // An entered σ'p drives the later Cr estimate, OCR and chart lines, but the Casagrande
            // values already reported stay in the output.
            if (so is not null)
            {
                double g0 = so.Value; sp = g0;
                c.Ekle(grup, D.T("σ'p (girilen)", "σ'p (entered)"), g0, "kPa", "0.0", "");
                if (kasag is null && Yükleme.Count >= 2)
                {
                    // Without a Casagrande fit, Cc comes from a regression of e on log σ' over the
                    // points at or above the entered σ'p. If fewer than 2 such points exist, the
                    // last two are used. Cc is the negated slope: for the sample's 800 and 1600
                    // kPa points, (0.643−0.712)/log₁₀2 ≈ −0.229, giving Cc ≈ 0.229.
                    var kr = Yükleme.Where(y => y.pi >= g0).Select(y => (Math.Log10(y.pi), y.e)).ToList();
                    if (kr.Count < 2) kr = Yükleme.Skip(Yükleme.Count - 2).Select(y => (Math.Log10(y.pi), y.e)).ToList();
                    vcl = Mat.Regresyon(kr);
                    cc = vcl is null ? null : -vcl.Egim;
                    c.Ekle(grup, "Cc", cc, "-", "0.###", "");
                }
            }
            // This is the last loading row in table order. If there is none, it is the default
            // tuple with stress 0, which the unloading chart path checks below.
            var pmaks = Özet.LastOrDefault(y => y.mod == 'Y');
            var Boşalt = Özet.Where(y => y.mod == 'B').ToList();
            if (Boşalt.Count >= 1)
            {
                // The unloading branch is anchored at the row just before the first B row, or at
                // that B row itself if it comes first. Points are grouped by log stress and the
                // first of each group is kept, so the anchor wins a tie. Reloading rows are not
                // included. With the sample data, the anchor 1600/0.643 down to 25/0.701 gives a
                // slope of about −0.03, so Cr ≈ 0.03.
                int ki = Özet.FindIndex(y => y.mod == 'B'); var son = ki > 0 ? Özet[ki - 1] : Boşalt[0];
                var nokta = new List<(double, double)> { (Math.Log10(son.si), son.oran) };
                nokta.AddRange(Boşalt.Select(y => (Math.Log10(y.si), y.oran)));
                var krB = Mat.Regresyon(nokta.GroupBy(y => y.Item1).Select(y => y.First()).ToList());
                if (krB is not null) c.Ekle(grup, "Cr", -krB.Egim, "-", "0.###", D.T("boşaltma kolu", "unloading branch"));
                // A positive slope here would mean a negative Cr, so it is flagged.
                if (krB is not null && krB.Egim > 0) c.Uyar(D.T("Cr < 0 — kontrol et", "Cr negative — check"));
            }
            else if (sp is not null)
            {
                // With no unloading rows, Cr is approximated from the loading points below σ'p.
                // This needs at least two such points.
                double csr = sp.Value;
                var nokta = Yükleme.Where(y => y.pi < csr).Select(y => (Math.Log10(y.pi), y.e)).ToList();
                if (nokta.Count >= 2)
                {
                    var krB2 = Mat.Regresyon(nokta);
                    if (krB2 is not null) c.Ekle(grup, "Cr ≈", -krB2.Egim, "-", "0.###", D.T("σ'p öncesi yükleme kolu", "loading branch before σ'p"));
                }
            }
            if (cc is not null && e is not null) c.Ekle(grup, "Cc/(1+e₀)", cc.Value / (1 + e.Value), "-", "0.###", "");
            // OCR = σ'p/σ'v0. Below 0.9 counts as underconsolidated, 0.9 to 1.2 as normally
            // consolidated, and above 1.2 as overconsolidated. For example, σ'p = 300 and σ'v0 =
            // 150 give 2.0, which is overconsolidated.
            if (sp is not null && g.Sayi(AnahtarSigmaV0) is double sv0 && sv0 > 0)
            {
                double g1 = sp.Value / sv0;
                string durum = g1 < 0.9 ? D.T("eksik konsolide", "underconsolidated") : g1 <= 1.2 ? D.T("normal konsolide", "normally consolidated") : D.T("aşırı konsolide", "overconsolidated");
                c.Ekle(grup, D.T("OCR", "OCR"), g1, "-", "0.##", durum);
            }
            else if (sp is not null) c.Notlar.Add(D.T("OCR için mevcut efektif gerilme σ'v0 girilmelidir.", "Enter the current effective stress σ'v0 to obtain OCR."));
            var Grafik = new GrafikTanimi { Baslik = D.T("e – log σ'", "e – log σ'"), XEtiket = SutunSigma, YEtiket = SutunE, XLog = true };
            if (Yükleme.Count > 0) Grafik.Ekle(D.T("Yükleme okumaları", "Loading readings"), Yükleme.Select(y => (y.pi, y.e)), SeriStili.CizgiNokta, 0);
            // Unloading and reloading rows are drawn as one path in table order. The row just
            // before the first non-loading row is added in front so the path joins the loading
            // curve.
            var pTop = Özet.Where(y => y.mod != 'Y').ToList();
            if (pTop.Count > 0)
            {
                var pYol = new List<(double, double)>();
                if (pmaks.si > 0) { int ix = Özet.FindIndex(y => y.mod != 'Y'); if (ix > 0) pYol.Add((Özet[ix - 1].si, Özet[ix - 1].oran)); }
                pYol.AddRange(pTop.Select(y => (y.si, y.oran)));
                Grafik.Ekle(D.T("Boşaltma / tekrar yükleme", "Unloading / reloading"), pYol, SeriStili.CizgiNokta, 3);
            }
            // pBuyuk is the highest loading stress. If there are no loading points it is the
            // highest stress in any row, which is safe because Özet is non-empty in this block.
            double pBuyuk = Yükleme.Count > 0 ? Yükleme[Yükleme.Count - 1].pi : Özet.Max(y => y.si);
            if (kasag != null)
            {
                var doru = new List<(double, double)>();
                // 81 points are spaced evenly in log stress between XMin and XMax, evaluated on
                // the spline, and converted back to kPa for the log axis.
                for (int i = 0; i <= 80; i++) { var v = kasag.XMin + (kasag.XMax - kasag.XMin) * i / 80.0; doru.Add((Math.Pow(10, v), kasag.Spline.Y(v))); }
                Grafik.Ekle(D.T("Casagrande uydurma", "Casagrande — Fitted Curve"), doru, SeriStili.Kesikli, 5);
            }
            if (vcl != null && sp != null)
            {
                double spv = sp.Value, doruM = Math.Log10(pBuyuk * 1.5);
                // The Cc line runs from σ'p to 1.5 × pBuyuk, so it extends past the last loading
                // step.
                Grafik.Ekle(D.T("Cc doğrusu", "Cc line"), new[] { (Math.Pow(10, Math.Log10(spv)), vcl.Y(Math.Log10(spv))), (Math.Pow(10, doruM), vcl.Y(doruM)) }, SeriStili.Cizgi, 2);
                if (kasag != null)
                {
                    // The construction lines start from the maximum-curvature point. The
                    // horizontal line runs from 0.3 log cycles left of it to σ'p. The tangent
                    // spans ±0.3 cycles. The bisector runs from 0.2 cycles left to where the Cc
                    // line meets σ'p.
                    var ekB = Math.Log10(kasag.SigmaP); var yolA = kasag.XMaksEgrilik;
                    Grafik.Ekle(D.T("Yatay doğru", "Horizontal line"), new[] { (Math.Pow(10, yolA - 0.3), kasag.EMaksEgrilik), (Math.Pow(10, ekB), kasag.EMaksEgrilik) }, SeriStili.Kesikli, 4);
                    Grafik.Ekle(D.T("Teğet", "Tangent"), new[] { (Math.Pow(10, yolA - 0.3), kasag.EMaksEgrilik - kasag.TanjantEgim * 0.3), (Math.Pow(10, yolA + 0.3), kasag.EMaksEgrilik + kasag.TanjantEgim * 0.3) }, SeriStili.Kesikli, 4);
                    Grafik.Ekle(D.T("Açıortay", "Bisector"), new[] { (Math.Pow(10, yolA - 0.2), kasag.EMaksEgrilik - kasag.BisektorEgim * 0.2), (Math.Pow(10, ekB), vcl.Y(ekB)) }, SeriStili.Kesikli, 2);
                }
                // The vertical σ'p marker spans the full void-ratio range plus 5 % on each side.
                // For the sample's e values of 0.643 to 0.912, it runs from about 0.630 to 0.925.
                var eMas = Özet.Min(y => y.oran); var dMas = Özet.Max(y => y.oran);
                Grafik.Ekle("σ'p", new[] { (spv, eMas - (dMas - eMas) * 0.05), (spv, dMas + (dMas - eMas) * 0.05) }, SeriStili.Kesikli, 1);
                Grafik.Etiketler.Add(new GrafikEtiket { X = spv, Y = dMas, Metin = "σ'p ≈ " + D.S(spv, "0") + " kPa", Renk = 1 });
            }
            // The σ'v0 marker spans only the void ratios of the loading points.
            if (g.Sayi(AnahtarSigmaV0) is double svCizgi && svCizgi > 0 && Yükleme.Count > 0)
                Grafik.Ekle("σ'v0", new[] { (svCizgi, Yükleme.Min(y => y.e)), (svCizgi, Yükleme.Max(y => y.e)) }, SeriStili.Kesikli, 6);
            c.Grafikler.Add(Grafik);
            // Result rows follow the original table order, including skipped-stress gaps, and show
            // the resolved e for every kept row.
            var doru0 = new AracTablo { Baslik = D.T("Kademe sonuçları", "Increment results"), Sutunlar = new[] { SutunSigma, SutunE, D.T("Mod", "Mode") } };
            foreach (var Oran in Özet) doru0.Satirlar.Add(new[] { D.S(Oran.si, "0.##"), D.S(Oran.oran, "0.0000"), Oran.mod == 'Y' ? D.T("Yükleme", "Loading") : Oran.mod == 'B' ? D.T("Boşaltma", "Unloading") : D.T("Tekrar yükleme", "Reloading") });
            c.Tablolar.Add(doru0);
        }
        // Only rows whose first two columns are both numeric are kept.
        var pKl = g.Sayisal(AnahtarZaman, 2).Where(r => r[0] is not null && r[1] is not null).Select(r => (t: r[0]!.Value, d: r[1]!.Value)).ToList();
        if (pKl.Count > 0)
        {
            string grupCv = D.T("Konsolidasyon katsayısı", "Coefficient of consolidation");
            // The drainage height comes from the increment-start height, not from H₀, and falls
            // back to 19 mm.
            double h0 = g.Sayi(AnahtarNumuneYuk, 19);
            if (h0 <= 0) c.Uyar(D.T("Numune yüksekliği sıfırdan büyük olmalıdır.", "Specimen height must be greater than zero."));
            else
            {
                // Yaz reports one cv method, or on failure adds a warning using the translated
                // reason code. The cv taken from CvBirimleri is shown per year and divided by 365
                // for the per-day note.
                void Yaz(EdometreHesabi.CvSonucu sonuc, string yontem, string tEtiket)
                {
                    if (!sonuc.Basarili) { c.Uyar(D.F("{0} cv hesaplanamadı ({1}).", "{0} cv could not be calculated ({1}).", yontem, MesajCevir(sonuc.Mesaj))); return; }
                    var (_, cv) = EdometreHesabi.CvBirimleri(sonuc.Cv);
                    c.Ekle(grupCv, "cv (" + yontem + ")", cv, "m²/yıl", "0.00", D.S(cv / 365, "0.#####") + " " + D.T("m²/gün", "m²/day"));
                    c.Ekle(grupCv, tEtiket + " (" + yontem + ")", sonuc.T, D.T("dk", "min"), "0.##", "");
                    c.Ekle(grupCv, "d₀ / d₁₀₀ (" + yontem + ")", D.S(sonuc.D0, "0.000") + " / " + D.S(sonuc.D100, "0.000"), "mm", "");
                }

                // Readings are sorted by time, so the first and last readings are the earliest and
                // latest in time, not in table order.
                var sirali = pKl.OrderBy(k => k.t).ToList();
                double ilk = sirali[0].d, sonOkuma = sirali[sirali.Count - 1].d;
                // The mean height subtracts half of the total reading change. For example, h₀ = 19
                // mm with readings 5.000 → 5.400 gives 18.8 mm. Double drainage then halves it to
                // an Hdr of 9.4 mm.
                double hOrt = h0 - (sonOkuma - ilk) / 2;
                double hDr = g.Secim(AnahtarDrenaj, DrenajCift) == DrenajCift ? hOrt / 2 : hOrt;
                c.Ekle(grupCv, D.T("Drenaj yolu Hdr", "Drainage path Hdr"), hDr, "mm", "0.###", D.F("Ortalama yükseklik {0} mm", "Mean height {0} mm", D.S(hOrt, "0.###")));
                // Only readings taken after t = 0 count toward the minimum of 8.
                if (sirali.Count(k => k.t > 0) < 8) c.Uyar(D.T("Zaman okuması az (<8).", "Fewer than 8 time readings."));
                // The mean-height formula treats growing readings as shrinking height, so a final
                // reading below the first is flagged.
                if (sonOkuma < ilk) c.Uyar(D.T("Son okuma ilk okumadan küçük; okuma yönünü kontrol edin.", "Final reading is smaller than the first; check the reading direction."));
                // Both methods get the same time-sorted readings and the same Hdr, so their cv
                // values can be compared below.
                var cko = EdometreHesabi.CvKokT(sirali, hDr); var bk = EdometreHesabi.CvLogT(sirali, hDr);
                Yaz(cko, "√t", "t90");
                Yaz(bk, "log t", "t50");
                // The factor compares the larger cv to the smaller. For example, cv values of 3.0
                // and 1.2 differ by a factor of 2.5, which exceeds 2 and triggers the warning.
                if (cko.Basarili && bk.Basarili) { var pOr = Math.Max(cko.Cv, bk.Cv) / Math.Min(cko.Cv, bk.Cv); if (pOr > 2) c.Uyar(D.F("Taylor ile Casagrande cv sonuçları {0} kat farklı.", "Taylor and Casagrande cv differ by a factor of {0}.", D.S(pOr, "0.0"))); }
                if (cko.Basarili && cko.T > sirali[sirali.Count - 1].t) c.Uyar(D.T("Taylor t₉₀ son okuma süresini aşıyor.", "Taylor t₉₀ exceeds the last reading time."));
                var doruA = new GrafikTanimi { Baslik = D.T("Taylor kök-t grafiği", "Taylor root-t graph"), XEtiket = "√t (√dk)", YEtiket = D.T("Okuma (mm)", "Reading (mm)"), YTers = true };
                // The x axis is √t, so negative times are left out. The reading axis is reversed.
                doruA.Ekle(D.T("Okumalar", "Readings"), sirali.Where(k => k.t >= 0).Select(k => (Math.Sqrt(k.t), k.d)), SeriStili.CizgiNokta, 0);
                if (cko.Dogru1 is not null && cko.Dogru2 is not null)
                {
                    // Kx is the largest √t. The initial line is drawn only to 60 % of it, and the
                    // fitted t₉₀ line runs across the full width.
                    var Kx = sirali.Max(k => Math.Sqrt(k.t));
                    doruA.Ekle(D.T("Başlangıç doğrusu", "Initial line"), new[] { (0.0, cko.Dogru1.Y(0)), (Kx * 0.6, cko.Dogru1.Y(Kx * 0.6)) }, SeriStili.Kesikli, 2);
                    doruA.Ekle(" uydurma (t₉₀)", new[] { (0.0, cko.Dogru2.Y(0)), (Kx, cko.Dogru2.Y(Kx)) }, SeriStili.Kesikli, 4);
                    // The label is placed at the coordinates returned by CvKokT and is added only
                    // on success.
                    if (cko.Basarili) doruA.Etiketler.Add(new GrafikEtiket { X = cko.Konum, Y = cko.DX, Metin = "t₉₀ = " + D.S(cko.T, "0.0") + " dk", Renk = 1 });
                }
                c.Grafikler.Add(doruA);
                var doruB = new GrafikTanimi { Baslik = D.T("Casagrande log t grafiği", "Casagrande log t graph"), XEtiket = "t (dk)", YEtiket = D.T("Okuma (mm)", "Reading (mm)"), XLog = true, YTers = true };
                // The log-time axis cannot show t ≤ 0, so those readings are left off this chart.
                doruB.Ekle(D.T("Okumalar", "Readings"), sirali.Where(k => k.t > 0).Select(k => (k.t, k.d)), SeriStili.CizgiNokta, 0);
                if (bk.Basarili && bk.Son is not null && bk.Dogru1 is not null)
                {
                    // The final line is drawn from 0.7 log cycles before LogT100 to the last time.
                    // The initial line runs from the first positive time to 0.3 cycles past
                    // LogT100. Konum is a log10 time, so it is raised to the power 10 for the
                    // label.
                    var Ta0 = Math.Log10(sirali.First(k => k.t > 0).t); var Tb0 = Math.Log10(sirali[sirali.Count - 1].t);
                    doruB.Ekle(D.T("son doğru", "final line"), new[] { (Math.Pow(10, bk.LogT100 - 0.7), bk.Son.Y(bk.LogT100 - 0.7)), (Math.Pow(10, Tb0), bk.Son.Y(Tb0)) }, SeriStili.Kesikli, 2);
                    doruB.Ekle(D.T("ilk doğru", "initial line"), new[] { (Math.Pow(10, Ta0), bk.Dogru1.Y(Ta0)), (Math.Pow(10, bk.LogT100 + 0.3), bk.Dogru1.Y(bk.LogT100 + 0.3)) }, SeriStili.Kesikli, 4);
                    doruB.Etiketler.Add(new GrafikEtiket { X = Math.Pow(10, bk.Konum), Y = bk.DX, Metin = "t₅₀ = " + D.S(bk.T, "0.0") + " dk", Renk = 1 });
                    doruB.Etiketler.Add(new GrafikEtiket { X = Math.Pow(10, bk.LogT100), Y = bk.D100, Metin = "t₁₀₀", Renk = 2 });
                }
                c.Grafikler.Add(doruB);
            }
        }
        // This warning covers the case where neither table produced usable rows.
        if (Özet.Count == 0 && pKl.Count == 0) c.Uyar(D.T("Ne kademe hem de kalibrasyon sütunlarından sayısal veri yok.", "Neither increment nor calibration-readings columns contain valid numbers."));
        // Warnings and charts alone do not mark the output as calculated; at least one result
        // value is needed.
        c.Hesaplandi = c.Sonuclar.Count > 0;
        return c;
    }

    /// <summary>
    /// Maps the reason codes in CvSonucu.Mesaj to readable text. Codes not listed are returned
    /// unchanged.
    /// </summary>
    private static string MesajCevir(string mesaj) => mesaj switch
    {
        "nokta5" or "nokta6" => D.T("Yeterli okuma noktası yok.", "Not enough reading points."),
        "kesisim" => D.T("Doğruların kesişimi bulunamadı.", "Line intersection could not be found."),
        "pozitif" => D.T("Eğim beklenen işarette değil.", "Slope does not have the expected sign."),
        "d0" => D.T("Başlangıç okuması d₀ belirlenemedi.", "Initial reading d₀ could not be determined."),
        "t50" => D.T("t₅₀ belirlenemedi.", "t₅₀ could not be determined."),
        "son" or "egim0" or "dogru" or "belirsiz" => D.T("Veri bu yöntem için uygun değil.", "Data is not suitable for this method."),
        _ => mesaj
    };
}
