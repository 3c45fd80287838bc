/*
 * Works out the compressible layer thickness H below a foundation base at depth df from a set of
 * soil layers. It also averages the modulus and Poisson's ratio over that depth and estimates
 * immediate settlement. Layer TopElevation and BottomElevation are read as depths increasing
 * downward, on the same axis as df. AgirlikliOrtalama walks the depth range layer by layer. HSec
 * calls it repeatedly to find a stiff base, caps H at min(Hσ, 5B) and stores the outcome in a
 * SikisabilirKalinlikKaydi record; Elle builds a manual-H variant of that record. KisaSatir,
 * Aciklama and RaporMetni turn the record into text, and Tara sweeps candidate H values through
 * AniOturmaCm.
 */
using QuadeLin.Ortak;

namespace BrireVio;

public static class SikisabilirKalinlik
{
    /// <summary>
    /// Result of AgirlikliOrtalama. When Hesaplandi is false, E and Nu are 0 and Hata holds the
    /// message. Uzatilan is the thickness taken below the bottom of the last layer. EksikE lists
    /// each skipped layer's name once.
    /// </summary>
    public sealed record Ortalama(bool Hesaplandi, decimal E, decimal Nu, decimal Uzatilan, IReadOnlyList<string> EksikE, string Hata);

    /// <summary>
    /// Any threshold of 1 or less falls back to 10, e.g. Oran(0) = 10, Oran(1) = 10, Oran(1.5) =
    /// 1.5.
    /// </summary>
    public static decimal Oran(decimal k) => k > 1 ? k : 10;

    /// <summary>
    /// Trimming spaces and dashes drops the separator when one part is missing: a null code with
    /// description "Kil" gives " - Kil", which becomes "Kil". Dashes at the ends of the real text
    /// are stripped too.
    /// </summary>
    public static string TabakaAdi(Models.SoilLayer l) =>
        $"{l.SoilCode} - {l.Description}".Trim(' ', '-');

    /// <summary>
    /// A null SoilCode counts as empty, so such a layer is judged only by KayaMi. A code containing
    /// "Dolgu" in any letter case is never rock-named.
    /// </summary>
    public static bool KayaAdli(Models.SoilLayer l) =>
        KayaYatakKatsayisi.KayaMi(l.SoilCode, l.Description) &&
        !(l.SoilCode ?? string.Empty).Contains("Dolgu", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Depth tolerance, so boundaries that differ by less than one millionth of a metre compare as
    /// equal.
    /// </summary>
    const decimal Eps = 0.000001m;

    /// <summary>
    /// Ē is a harmonic thickness average, Σt / Σ(t/E), while ν̄ is an arithmetic thickness average.
    /// Example with df=1, h=3, layer 0–2 (E=10, ν=0.3) and layer 2–6 (E=20, ν=0.35): the segments
    /// are 1 m and 2 m, so Σt/E = 0.1+0.1 = 0.2, Ē = 3/0.2 = 15 and ν̄ = (0.3+0.7)/3 ≈ 0.333.
    /// </summary>
    public static Ortalama AgirlikliOrtalama(IEnumerable<Models.SoilLayer> tabakalar, decimal df, decimal h)
    {
        // A null input counts as empty. Sorting by top makes kalinTab[^1] the layer with the
        // deepest top, which the loop treats as extending downward without end.
        var kalinTab = (tabakalar ?? Enumerable.Empty<Models.SoilLayer>())
            .OrderBy(layer => layer.TopElevation).ToList();
        var eksik = new List<string>();
        if (kalinTab.Count == 0)
            return new Ortalama(false, 0m, 0m, 0m, eksik, OrtakDil.Sec("Zemin tabakaları tanımlanmalıdır.", "Soil layers must be defined."));
        // A negative h is clamped to zero and then rejected by the next check.
        h = Math.Max(0m, h);
        if (h <= 0m)
            return new Ortalama(false, 0m, 0m, 0m, eksik, OrtakDil.Sec("H sıkışabilir tabaka kalınlığı sıfırdan büyük olmalıdır.", "The compressible layer thickness H must be greater than zero."));

        df = Math.Max(0m, df);
        var istenBitis = df + h;
        var saban = kalinTab[^1];
        decimal etkiKalinlik = 0m, sigma = 0m, esnek = 0m, uzatilan = 0m;
        var cursor = df;
        // Each pass moves cursor forward, to sonraki or by 0.001, or leaves the loop, so the loop
        // always ends.
        while (cursor < istenBitis - Eps)
        {
            // A layer holds the cursor on the half-open interval [Top, Bottom), so a boundary
            // depth belongs to the lower layer.
            var hedef = kalinTab.FirstOrDefault(item => cursor >= item.TopElevation - Eps && cursor < item.BottomElevation - Eps);
            if (hedef is null)
            {
                // Below the last layer's bottom, that layer is assumed to continue down to the
                // requested depth.
                if (cursor >= saban.BottomElevation - Eps)
                    hedef = saban;
                else
                {
                    // The cursor sits in a gap between layers, so it jumps to the next layer's
                    // top. The gap thickness is never counted. If the gap runs past the requested
                    // end, the loop stops.
                    hedef = kalinTab.FirstOrDefault(item => item.TopElevation > cursor) ?? saban;
                    if (cursor < hedef.TopElevation) cursor = hedef.TopElevation;
                    if (cursor >= istenBitis - Eps) break;
                }
            }

            // In the extension zone below the last layer, the segment runs to the requested end.
            // Otherwise it ends at whichever comes first, the layer bottom or the requested end.
            var sonraki = ReferenceEquals(hedef, saban) && cursor >= saban.BottomElevation - Eps
                ? istenBitis
                : Math.Min(istenBitis, hedef.BottomElevation);
            // A segment of zero length would stall the loop. The last layer is stretched to the
            // end instead, and any other layer nudges the cursor 1 mm down.
            if (sonraki <= cursor + Eps)
            {
                if (ReferenceEquals(hedef, saban)) sonraki = istenBitis;
                else { cursor += 0.001m; continue; }
            }

            // A layer with no E adds nothing to Σt either, so Ē and ν̄ come only from the layers
            // that have E.
            if (hedef.ElasticModulus <= 0m)
            {
                var ad = TabakaAdi(hedef);
                if (!eksik.Contains(ad)) eksik.Add(ad);
                cursor = sonraki; // rijit varsayılmaz, Ē'ye girmez
                continue;
            }

            var parca = sonraki - cursor;
            esnek            += parca / hedef.ElasticModulus;
            // Each layer's ν is clamped to [0, 0.499] before weighting, so a value entered as 0.5
            // or more still yields a finite result.
            sigma            += parca * Math.Clamp(hedef.PoissonRatio, 0m, 0.499m);
            etkiKalinlik     += parca;
            // Only the part below the last layer's bottom counts as extension. With that bottom at
            // 8, cursor at 7 and sonraki at 10, 2 m is added.
            if (sonraki > saban.BottomElevation)
                uzatilan     += sonraki - Math.Max(cursor, saban.BottomElevation);
            cursor = sonraki;
        }
        // Nothing usable was found. The message names the layers that lack E when there are any,
        // and Uzatilan is still returned.
        if (etkiKalinlik <= 0m || esnek <= 0m)
        {
            var ozet = eksik.Count > 0
                ? OrtakDil.K("H = {0:0.##} m içindeki tabakaların hiçbirinde E girilmemiş ({1}); Ē hesaplanamadı — E'yi girin.",
                    h, string.Join(", ", eksik))
                : OrtakDil.Sec("Ağırlıklı ortalama için yeterli tabaka kalınlığı bulunamadı.", "Insufficient layer thickness for the weighted average.");
            return new Ortalama(false, 0m, 0m, uzatilan, eksik, ozet);
        }
        return new Ortalama(true, etkiKalinlik / esnek, Math.Clamp(sigma / etkiKalinlik, 0m, 0.499m), uzatilan, eksik, string.Empty);
    }

    /// <summary>
    /// Recomputes the automatic H from a stored record with the same rule HSec uses. With HSigma=6,
    /// BesB=10 and RijitH=4 the result is 4; with RijitH=0 it is 6.
    /// </summary>
    public static decimal OtomatikH(Models.SikisabilirKalinlikKaydi s)
    {
        var ustSinir  = Math.Max(0.01m, Math.Min(s.HSigma, s.BesB));
        return s.RijitH > 0m && s.RijitH < ustSinir ? Math.Max(0.01m, s.RijitH) : ustSinir;
    }

    // RijitOrani: rijit taban seçiminde uygulanan E/Ē eşiği (varsayılan 10).
    public const decimal VarsayilanRijitOrani = 10m;

    /// <summary>
    /// Builds a record from Hσ and 5B (b is floored at 0.01) plus a search for a stiff base. The
    /// search runs AgirlikliOrtalama once per candidate layer and once more for the chosen H.
    /// </summary>
    public static Models.SikisabilirKalinlikKaydi HSec(IEnumerable<Models.SoilLayer> tabakalar, decimal df, decimal hSigma, decimal b, decimal k)
    {
        var kalinTab = (tabakalar ?? Enumerable.Empty<Models.SoilLayer>())
            .OrderBy(layer => layer.TopElevation).ToList();
        df = Math.Max(0m, df);
        var sonuc = new Models.SikisabilirKalinlikKaydi { HSigma = Math.Max(0.01m, hSigma), BesB = 5m * Math.Max(0.01m, b), RijitOrani = Oran(k) };
        var ustSinir = Math.Max(0.01m, Math.Min(sonuc.HSigma, sonuc.BesB));

        // Rijit taban: yukarıdan aşağı, üst yüzeyi H içinde kalan ve en az
        // "Rijit oranı" kat rijit olan (E/Ē ≥ RijitOrani) ilk tabaka. Uygun tabaka yoksa
        // H ölçüt sınırında kalır.
        foreach (var tabaka in kalinTab)
        {
            // Layers whose top is at or above the foundation base cannot serve as a stiff base,
            // and neither can tops at or beyond the criterion limit.
            if (tabaka.TopElevation <= df + Eps) continue;
            if (tabaka.TopElevation - df >= ustSinir - Eps) continue;      // rijit aranan bölge = H
            if (tabaka.ElasticModulus <= 0m) continue;
            var ustH = tabaka.TopElevation - df;
            // Ē is taken over the zone between the base and this layer's top. With Ē=15 and
            // RijitOrani=10, a layer with E=200 qualifies because 200 ≥ 150. The break keeps the
            // shallowest match.
            var ort  = AgirlikliOrtalama(kalinTab, df, ustH);
            if (!ort.Hesaplandi || ort.E <= 0m) continue;
            if (tabaka.ElasticModulus >= sonuc.RijitOrani * ort.E)
            {
                sonuc.RijitH   = ustH;
                sonuc.RijitTabaka = TabakaAdi(tabaka);
                sonuc.RijitE   = tabaka.ElasticModulus;
                sonuc.RijitUstE = ort.E;
                break;
            }
        }

        // Kaya adlı ilk tabaka — tanılama için. İlgi: H < ustSinir.
        var kaya = kalinTab.FirstOrDefault(l =>
            l.BottomElevation > df + Eps && l.TopElevation - df < ustSinir - Eps && KayaAdli(l));
        // The rock-named search also accepts a layer that straddles the foundation base, so
        // KayaAdliH is floored at 0. The Ē above it is only computed when it starts below the
        // base.
        if (kaya is not null)
        {
            sonuc.KayaAdliTabaka = TabakaAdi(kaya);
            sonuc.KayaAdliH      = Math.Max(0m, kaya.TopElevation - df);
            sonuc.KayaAdliE      = Math.Max(0m, kaya.ElasticModulus);
            if (sonuc.KayaAdliH > 0m)
            {
                var ort = AgirlikliOrtalama(kalinTab, df, sonuc.KayaAdliH);
                sonuc.KayaAdliUstE = ort.Hesaplandi ? ort.E : 0m;
            }
            // Kaya adlı tabaka ancak E ölçütüyle bulunan rijit tabanın kendisiyse
            // rijit taban sayılır.
            sonuc.KayaAdliRijit = sonuc.RijitH > 0m && sonuc.RijitTabaka == sonuc.KayaAdliTabaka &&
                                  Math.Abs(sonuc.RijitH - sonuc.KayaAdliH) < 0.0001m;
        }

        // Uygulanan H: rijit taban bulunduysa ve H'den küçükse onda rijit varsayılır;
        // aksi hâlde H ölçüt sınırındadır.
        if (sonuc.RijitH > 0m && sonuc.RijitH < ustSinir)
        {
            // A stiff base shallower than the criterion limit governs H, floored at 0.01.
            sonuc.H = Math.Max(0.01m, sonuc.RijitH);
            sonuc.Kural = "Rijit";
        }
        else
        {
            sonuc.H = ustSinir;
            // When Hσ equals 5B, the rule is reported as "Hσ".
            sonuc.Kural = sonuc.HSigma <= sonuc.BesB ? "Hσ" : "5B";
        }
        // This average only supplies the names of layers without E for the chosen H; its E and ν
        // are not kept.
        var ortalama = AgirlikliOrtalama(kalinTab, df, sonuc.H);
        sonuc.EksikETabakalar = ortalama.EksikE.ToList();
        return sonuc;
    }

    // El ile girilen sıkışabilir tabaka kalınlığı: otomatik kaydın ölçüt değerleri
    // korunur, E'si girilmemiş tabakalar bu H için yeniden belirlenir.
    public static Models.SikisabilirKalinlikKaydi Elle(Models.SikisabilirKalinlikKaydi otomatik, IEnumerable<Models.SoilLayer> tabakalar, decimal df, decimal hElle)
    {
        // All criterion and diagnostic fields are copied from the automatic record. Only H, Kural
        // and the list of layers without E are new.
        var sonuc = new Models.SikisabilirKalinlikKaydi
        {
            H = Math.Max(0.01m, hElle),
            Kural = "Elle",
            HSigma = otomatik.HSigma,
            BesB = otomatik.BesB,
            RijitOrani = otomatik.RijitOrani,
            RijitH = otomatik.RijitH,
            RijitTabaka = otomatik.RijitTabaka,
            RijitE = otomatik.RijitE,
            RijitUstE = otomatik.RijitUstE,
            KayaAdliTabaka = otomatik.KayaAdliTabaka,
            KayaAdliH = otomatik.KayaAdliH,
            KayaAdliE = otomatik.KayaAdliE,
            KayaAdliUstE = otomatik.KayaAdliUstE,
            KayaAdliRijit = otomatik.KayaAdliRijit
        };
        // The layers are passed as given, since AgirlikliOrtalama does its own null handling and
        // sorting.
        var ortalama = AgirlikliOrtalama(tabakalar, df, sonuc.H);
        sonuc.EksikETabakalar = ortalama.EksikE.ToList();
        return sonuc;
    }

    private static string K(string s, params object[] a) => OrtakDil.K(s, a);

    /// <summary>
    /// Any Kural value other than "Rijit", "5B" or "Elle", including "Hσ", gets the
    /// stress-criterion label.
    /// </summary>
    public static string KuralAdi(Models.SikisabilirKalinlikKaydi s) => s.Kural switch
    {
        "Rijit" => K("E ölçütüyle rijit taban"),
        "5B" => K("5B belirleyici"),
        "Elle" => K("H elle girildi"),
        _ => K("gerilme ölçütü Hσ belirleyici")
    };

    /// <summary>
    /// One-line summary. Extra notes are joined with " · ", covering the stiff-base ratio, a
    /// rock-named layer that was not accepted, and layers without E.
    /// </summary>
    public static string KisaSatir(Models.SikisabilirKalinlikKaydi s)
    {
        var gz    = OtomatikH(s);
        // The Hrijit term appears only when the stiff base is shallower than min(Hσ, 5B), matching
        // OtomatikH.
        var gzSatiri = s.RijitH > 0m && s.RijitH < Math.Min(s.HSigma, s.BesB)
            ? K("min(Hσ={0:0.00}; 5B={1:0.00}; Hrijit={2:0.00}) = {3:0.00} m", s.HSigma, s.BesB, s.RijitH, gz)
            : K("min(Hσ={0:0.00}; 5B={1:0.00}) = {2:0.00} m", s.HSigma, s.BesB, gz);
        var metin = s.Kural == "Elle"
            ? K("H elle = {0:0.00} m (otomatik: {1})", s.H, gzSatiri)
            : K("H otomatik = {0} · {1}", gzSatiri, KuralAdi(s));
        // The ratio note is added whenever the automatic H is the stiff-base depth, even for a
        // manual H. RijitUstE > 0 guards the division.
        if (s.RijitH > 0m && s.RijitUstE > 0m && OtomatikH(s) == Math.Max(0.01m, s.RijitH))
            metin += $" · {K("rijit: E/Ē={0:0.#} ≥ {1:0.##}", s.RijitE / s.RijitUstE, s.RijitOrani)}";
        // Three variants: a full ratio when all values are present, a missing-E note when E ≤ 0,
        // and otherwise a plain note, e.g. when the layer contains the base.
        if (s.KayaAdliTabaka.Length > 0 && !s.KayaAdliRijit)
            metin += $" · {(s.KayaAdliH > 0m && s.KayaAdliE > 0m && s.KayaAdliUstE > 0m
                ? K("kaya adlı tabaka rijit sayılmadı (E/Ē={0:0.#} < {1:0.##})", s.KayaAdliE / s.KayaAdliUstE, s.RijitOrani)
                : s.KayaAdliE <= 0m ? K("kaya adlı tabakanın E'si girilmedi — rijit sayılmadı") : K("kaya adlı tabaka rijit sayılmadı"))}";
        if (s.EksikETabakalar.Count > 0) metin += $" · {K("⚠ E'si girilmemiş tabaka var")}";
        return metin;
    }

    /// <summary>
    /// Full report explanation, built as sentences joined with single spaces.
    /// </summary>
    public static string Aciklama(Models.SikisabilirKalinlikKaydi s)
    {
        var cumleler = new List<string>();
        var gz       = OtomatikH(s);
        if (s.Kural == "Elle")
            cumleler.Add(K("Sıkışabilir tabaka kalınlığı kullanıcı tarafından H = {0:0.00} m girilmiştir (otomatik kural H = {1:0.00} m verirdi).", s.H, gz));
        // The stiff-base sentence is also written for a manual H when a stiff base would have
        // governed the automatic H.
        if (s.Kural == "Rijit" || (s.Kural == "Elle" && s.RijitH > 0m && s.RijitH < Math.Min(s.HSigma, s.BesB)))
            cumleler.Add(K("Otomatik H = min(Hσ = {0:0.00} m; 5B = {1:0.00} m; Hrijit = {2:0.00} m) = {3:0.00} m. Rijit taban E ölçütüyle bulunmuştur: «{4}» tabakasının E = {5:0.##} MPa değeri, üstündeki bölgenin Ē = {6:0.##} MPa değerinin en az {7:0.##} katıdır (E/Ē = {8:0.##}).",
                s.HSigma, s.BesB, s.RijitH, gz, s.RijitTabaka, s.RijitE, s.RijitUstE, s.RijitOrani, s.RijitUstE > 0m ? s.RijitE / s.RijitUstE : 0m));
        else
            cumleler.Add(K("Otomatik H = min(Hσ = {0:0.00} m; 5B = {1:0.00} m) = {2:0.00} m ({3}). Sıkışabilir bölgede E ölçütünü (E ≥ {4:0.##}·Ē) sağlayan rijit taban yoktur.",
                s.HSigma, s.BesB, gz, s.HSigma <= s.BesB ? K("gerilme ölçütü Hσ belirleyici") : K("5B belirleyici"), s.RijitOrani));
        if (s.KayaAdliTabaka.Length > 0 && !s.KayaAdliRijit)
        {
            // KayaAdliH ≤ 0 means the rock-named layer contains the foundation base.
            if (s.KayaAdliH <= 0m)
                cumleler.Add(K("Temel tabanı «{0}» tabakasındadır; tabaka adı H'yi kesmez, Ē'ye kendi E'siyle (E = {1:0.##} MPa) girer.", s.KayaAdliTabaka, s.KayaAdliE));
            else if (s.KayaAdliE <= 0m)
                cumleler.Add(K("«{0}» tabakası (temel tabanından {1:0.00} m derinde) kaya adlı olduğu hâlde E'si girilmediği için rijit taban SAYILMAMIŞTIR.", s.KayaAdliTabaka, s.KayaAdliH));
            else
                cumleler.Add(K("«{0}» tabakası (temel tabanından {1:0.00} m derinde) kaya adlı olduğu hâlde rijit taban SAYILMAMIŞTIR: E = {2:0.##} MPa, üstündeki bölgenin Ē = {3:0.##} MPa (E/Ē = {4:0.##} < {5:0.##}); Ē'ye kendi E'siyle girer.",
                    s.KayaAdliTabaka, s.KayaAdliH, s.KayaAdliE, s.KayaAdliUstE, s.KayaAdliUstE > 0m ? s.KayaAdliE / s.KayaAdliUstE : 0m, s.RijitOrani));
        }
        if (s.EksikETabakalar.Count > 0)
            cumleler.Add(EksikEUyarisi(s.EksikETabakalar));
        return string.Join(" ", cumleler);
    }

    // E'si olmayan tabaka hem rijit taban (H) hem de Ē hesabından çıkarılır;
    // bu uyarı cümlesinin tek üreticisi buradadır.
    public static string EksikEUyarisi(IEnumerable<string> tabakalar)
        => K("⚠ {0} tabakasının E'si girilmedi: rijit taban sayılmadı ve Ē hesabına katılmadı (Ē, E'si girilmiş tabakalardan hesaplandı) — E'yi girin.",
            string.Join(", ", tabakalar));

    /// <summary>
    /// Returns empty text when there is no settlement result, no H record, or a record with H ≤ 0.
    /// </summary>
    public static string RaporMetni(Models.ProjectData proje)
    {
        var ayar = proje?.Settlement;
        if (ayar is null || ayar.ImmediateSettlementCm <= 0m) return string.Empty;
        var kayit = ayar.HSecimi;
        if (kayit is null || kayit.H <= 0m) return string.Empty; // model henüz çalıştırılmadı
        var metin = K("Sıkışabilir tabaka kalınlığı H = {0:0.00} m alınmıştır.", kayit.H) + " " + Aciklama(kayit);
        // The sweep's upper bound is the larger of min(Hσ, 5B) and H, so a manual H deeper than
        // the criterion still lies within the range.
        if (ayar.SensitivityMaximumSettlementCm > 0m)
            metin += " " + TaramaCumlesi(Math.Max(Math.Min(kayit.HSigma, kayit.BesB), kayit.H), ayar.SensitivityMaximumSettlementCm, ayar.SensitivityCriticalThickness);
        return metin;
    }

    // H seçimi kaydı olmayan ve H'si elle girilmemiş eski oturma hesabında
    // sondajda kaya adlı tabaka varsa hesap yeniden doğrulanmalıdır.
    public static bool EskiHesapKayaRiski(Models.ProjectData proje, Models.BoreholeData sondaj)
    {
        // True only when a settlement was computed, there is no H record and no manual thickness,
        // a borehole is given, and at least one of its layers is rock-named.
        var ayar = proje?.Settlement;
        if (ayar is null || ayar.ImmediateSettlementCm <= 0m) return false;
        if (ayar.HSecimi is not null || ayar.UseManualThickness) return false; // el emeği korunur
        if (sondaj is null) return false; // sondaj yoksa doğrulama cümlesinin zaten anlamı yok
        return sondaj.Layers.Any(KayaAdli);
    }

    public static string TaramaCumlesi(decimal hUst, decimal sMaks, decimal hKritik)
        => K("Oturma duyarlılık taramasında (H = 0 – {0:0.00} m, tam aralık) en büyük ani oturma s = {1:0.###} cm (H = {2:0.00} m) bulunmuştur.",
            hUst, sMaks, hKritik);

    /// <summary>
    /// Factor is the depth factor clamped to [0, 1]; the other values are the intermediate terms.
    /// At zero depth, Factor is 1 and the Y terms are 0.
    /// </summary>
    public sealed record FoxSonucu(double Factor, double Beta1, double Beta2, double Beta3, double Beta4, double Beta5,
                            double R, double R1, double R2, double R3, double R4, double Y1, double Y2, double Y3, double Y4, double Y5);

    /// <summary>
    /// One sweep point: H in metres, the averaged E and ν, the two influence factors, and
    /// settlement in cm.
    /// </summary>
    public sealed record TaramaNoktasi(decimal H, decimal E, decimal Nu, decimal Is, decimal If, decimal SCm);

    // H taraması: 0'dan hUst'a sabit adımlı noktalar (hUst ≤ 50 m için 0.25 m,
    // aksi hâlde hUst/200), tabaka sınırları, ekNoktalar ve hUst birer adaydır;
    // her aday için Ē, ν̄ ve ani oturma hesaplanır.
    public static List<TaramaNoktasi> Tara(IEnumerable<Models.SoilLayer> tabakalar, decimal df, decimal b, decimal l, decimal q0Tm2, decimal hUst,
        IEnumerable<decimal>? ekNoktalar = null)
    {
        var kalinTab = (tabakalar ?? Enumerable.Empty<Models.SoilLayer>())
            .OrderBy(layer => layer.TopElevation).ToList();
        var sonuc = new List<TaramaNoktasi>();
        // With no layers or no load, the sweep returns an empty list.
        if (kalinTab.Count == 0 || q0Tm2 <= 0m) return sonuc;
        df = Math.Max(0m, df);
        hUst = Math.Max(0.01m, hUst);

        var adaylar = new SortedSet<decimal>(); // sıralı; tekil
        // Step example: hUst=30 gives 0.25, and hUst=80 gives round(80/200, 2) = 0.4.
        var adim    = hUst <= 50m ? 0.25m : decimal.Round(hUst / 200m, 2);
        // Rounding to 4 decimals lets the SortedSet merge step values, layer boundaries and extra
        // points that differ only by tiny amounts.
        for (var adayH = adim; adayH < hUst - Eps; adayH += adim) adaylar.Add(decimal.Round(adayH, 4));
        foreach (var tabaka in kalinTab)
            foreach (var ham in new[] { tabaka.TopElevation - df, tabaka.BottomElevation - df })
                if (ham > 0.0001m && ham <= hUst + Eps) adaylar.Add(decimal.Round(ham, 4));
        foreach (var ek in ekNoktalar ?? Enumerable.Empty<decimal>())
            if (ek > 0.0001m && ek <= hUst + Eps) adaylar.Add(decimal.Round(ek, 4));
        adaylar.Add(decimal.Round(hUst, 4));

        foreach (var adayH in adaylar)
        {
            var ort = AgirlikliOrtalama(kalinTab, df, adayH);
            // Candidates where no Ē can be formed are skipped, so the list can have fewer points
            // than candidates.
            if (!ort.Hesaplandi || ort.E <= 0m) continue;
            var q = AniOturmaCm(q0Tm2, b, l, df, adayH, ort.E, ort.Nu, out var Is, out var If);
            sonuc.Add(new TaramaNoktasi(adayH, ort.E, ort.Nu, Is, If, q));
        }
        return sonuc;
    }

    // q₀ (t/m²) → ani oturma (cm).
    public static decimal AniOturmaCm(decimal q0Tm2, decimal b, decimal l, decimal df, decimal h, decimal eMpa, decimal nu, out decimal influenceIs, out decimal influenceIf)
    {
        // B is floored at 0.01 and L is never less than B, so swapping width and length gives the
        // same result.
        var enKucuk = Math.Max(0.01m, b);
        var enBuyuk = Math.Max(enKucuk, l);
        var stein   = Steinbrenner((double)enKucuk, (double)enBuyuk, (double)h, (double)nu);
        var fox     = Fox((double)enKucuk, (double)enBuyuk, (double)Math.Max(0m, df), (double)nu);
        influenceIs = (decimal)stein.Sd;
        influenceIf = (decimal)fox.Factor;
        // Hooke şekil faktörü: 4·Is·If·(1−ν²)·q·(B/2)/E.
        var eKPa    = eMpa * 1000m;
        // With E ≤ 0 the result is 0, but both influence factors have already been set.
        if (eKPa <= 0m) return 0m;
        // The product is q₀·Birim.Gm·(B/2)·(1−ν²)/E·4·Is·If in metres. E is in kPa after the
        // MPa×1000 step. The ×100 then gives cm, floored at 0.
        var sm      = q0Tm2 * Birim.Gm * (enKucuk / 2m) * (1m - nu * nu) / eKPa * 4m * influenceIs * influenceIf;
        return Math.Max(0m, sm * 100m);
    }
    /// <summary>
    /// Dimensions are normalised by the half-width. With b=2, l=4 and h=3: yari=1, x=2 and y=3. The
    /// 1e-6 floors guard the logarithms and divisions.
    /// </summary>
    public static (double Is, double Isf, double Sd, double X, double Y) Steinbrenner(double b, double l, double h, double poisson)
    {
        var yari = Math.Max(0.000001, b / 2d);
        var x    = Math.Max(yari, l / 2d) / yari;
        var y    = Math.Max(0.000001, h / yari);
        var ex   = Math.Sqrt(x * x + 1d);
        var bx   = Math.Sqrt(x * x + y * y);
        var abxy = Math.Sqrt(x * x + y * y + 1d);
        var r1   = Math.Log(Math.Max(0.000001, ((1d + ex) * bx) / (x * (1d + abxy))));
        var r2   = Math.Log(Math.Max(0.000001, (x + ex) * Math.Sqrt(1d + y * y) / (x + abxy)));
        var isDegeri = (x * r1 + r2) / Math.PI;
        var isf  = y / (2 * Math.PI) * Math.Atan(x / Math.Max(0.000001, y * abxy));
        // Sd adds Isf weighted by (1−2ν)/(1−ν), so at ν=0.5 only Is remains. A negative sum is
        // clamped to 0.
        var sd   = isDegeri + ((1d - 2d * poisson) / Math.Max(0.000001, 1d - poisson)) * isf;
        return (isDegeri, isf, Math.Max(0d, sd), x, y);
    }

    // Fox derinlik katsayısı
    public static FoxSonucu Fox(double a, double b, double c, double poisson)
    {
        // a is the short side (floored at 1e-6), b the long side (at least a), and c the depth;
        // the formulas use d2 = 2c.
        a = Math.Max(0.000001, a);
        b = Math.Max(a, b);
        var b1 = 3d - 4d * poisson;
        var b2 = 5d - 12d * poisson + 8d * poisson * poisson;
        var b3 = -4d * poisson * (1d - 2d * poisson);
        var b4 = -1d + 4d * poisson - 8d * poisson * poisson;
        var b5 = -4d * Math.Pow(1d - 2d * poisson, 2d);
        var d2 = Math.Max(0d, 2d * c);
        var r1 = Math.Sqrt(a * a + d2 * d2);
        var r2 = Math.Sqrt(b * b + d2 * d2);
        var r3 = Math.Sqrt(a * a + b * b + d2 * d2);
        var r4 = Math.Sqrt(a * a + b * b);
        // At zero or negative depth the factor is 1, meaning no depth reduction.
        if (c <= 0d) return new FoxSonucu(1d, b1, b2, b3, b4, b5, d2, r1, r2, r3, r4, 0d, 0d, 0d, 0d, 0d);
        var y1 = a * Math.Log((r4 + b) / a) + b * Math.Log((r4 + a) / b) - Math.Abs((Math.Pow(r4, 3d) - Math.Pow(a, 3d) - Math.Pow(b, 3d)) / (3d * a * b));
        var y2 = a * Math.Log((r3 + b) / r1) + b * Math.Log((r3 + a) / r2) - Math.Abs((Math.Pow(r3, 3d) - Math.Pow(r2, 3d) - Math.Pow(r1, 3d) + Math.Pow(d2, 3d)) / (3d * a * b));
        var y3 = (d2 * d2 / a) * Math.Log((b + r2) * r1 / ((b + r3) * d2)) + (d2 * d2 / b) * Math.Log((a + r1) * r2 / ((a + r3) * d2));
        var y4 = d2 * d2 * (r1 + r2 - r3 - d2) / (a * b);
        var y5 = d2 * Math.Atan((a * b) / (d2 * r3));
        var pay   = b1 * y1 + b2 * y2 + b3 * y3 + b4 * y4 + b5 * y5;
        var payda = (b1 + b2) * y1;
        // A near-zero denominator yields 1, and the ratio is clamped to [0, 1].
        var factor = Math.Abs(payda) < 0.000001 ? 1d : pay / payda;
        return new FoxSonucu(Math.Clamp(factor, 0d, 1d), b1, b2, b3, b4, b5, d2, r1, r2, r3, r4, y1, y2, y3, y4, y5);
    }
}
