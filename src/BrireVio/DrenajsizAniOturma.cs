using System;
using System.Globalization;

namespace BrireVio;

/// <summary>Drenajsız ani oturma sonucu. Hesaplanmadıysa nedeni Gerekce alanındadır.</summary>
public sealed record JbkSonucu(bool Hesaplandi, double Mu0, double Mu1, double EuKpa, double Beta, double OturmaCm, string Gerekce);

/// <summary>
/// Drenajsız ani oturma: Janbu, Bjerrum &amp; Kjærnsli (1956), abaklar Christian &amp; Carrier (1978).
///
/// <para>E_u = β·c_u korelasyonu (Duncan &amp; Buchignani 1976) plastisite indisi ve aşırı konsolidasyon oranına
/// bağlıdır ve geniş saçılma taşır. Eu ölçülmüşse doğrudan girilmesi yeğlenir.</para>
/// </summary>
public static class DrenajsizAniOturma
{
  public const string PiYokGerekcesi =
    "Drenajsız ani oturma hesaplanmadı: temel tabanındaki kil tabakasının plastisite indisi (PI) girilmemiştir. " +
    "β = Eu/cu PI bandına bağlıdır (Duncan & Buchignani 1976) ve PI uydurulmaz. Bu yüzden klasik elastik yöntem " +
    "(Steinbrenner Is + Fox If) kullanılmıştır; PI girildiğinde drenajsız yöntemle hesaplanır.";

  /// <summary>β = E_u/c_u, plastisite indisi ve aşırı konsolidasyon oranına göre (Duncan &amp; Buchignani 1976).</summary>
  public static double Beta(double plastisiteIndisi, double ocr)
  {
    // A missing, non-finite or non-positive OCR counts as 1. The clamp to 1..10 keeps the lookup
    // within the OCR breakpoints.
    var t = Math.Clamp(double.IsFinite(ocr) && ocr > 0 ? ocr : 1, 1, 10);
    var ocrlar = new double[] { 1, 2, 4, 6, 8, 10 };

    // PI eşikleri 30 ve 50.
    double[] bant = plastisiteIndisi < 30 ? new double[] { 1500, 900, 600, 450, 380, 320 }
      : plastisiteIndisi <= 50 ? new double[] { 600, 400, 280, 220, 180, 150 }
      : new double[] { 300, 200, 150, 120, 100, 80 };

    // Beta is linear between OCR breakpoints. For example, PI 40 and OCR 3 give (400 + 280)/2 =
    // 340. PI exactly 30 or 50 falls in the middle band.
    return AraDeger(ocrlar, bant, t);
  }

  /// <summary>μ1: sonlu kalınlık katsayısı, H/B ve L/B'ye göre abaktan.</summary>
  public static double Mu1Katsayisi(double hb, double lb, out bool kirpildi)
  {
    // Both ratios are clamped before interpolating. The out flag reports any clamp so the note can
    // warn about it.
    var kirp1 = Kirp(hb, HB[0], HB[^1], out var k1);
    var kirp2 = Kirp(lb, LB[0], LB[^1], out var k2);
    kirpildi = k1 || k2;

    // Önce L/B yönünde doğrusal, sonra H/B yönünde logaritmik interpolasyon.
    var ara = new double[HB.Length];
    for (var i = 0; i < HB.Length; i++)
    {
      var sutun = new double[LB.Length];
      for (var j = 0; j < LB.Length; j++) sutun[j] = Mu1[i, j];
      ara[i] = AraDeger(LB, sutun, kirp2);
    }
    // H/B is interpolated on its logarithm because its breakpoints run from 0.1 to 10. For
    // example, at L/B = 1 and H/B = 3, u = ln1.5/ln2.5 ≈ 0.44, so μ1 ≈ 0.62 + 0.44·0.10 ≈ 0.66.
    return AraDegerLog(HB, ara, kirp1);
  }

  /// <summary>μ0: derinlik düzeltmesi, Janbu (1956).</summary>
  public static double Mu0Katsayisi(double db, out bool kirpildi)
  {
    var kirp = Kirp(db, DB[0], DB[^1], out kirpildi);
    return AraDeger(DB, Mu0, kirp);
  }

  /// <summary>
  /// Drenajsız ani oturmayı hesaplar. euKpa verilmişse β·c_u yerine o kullanılır.
  /// </summary>
  public static JbkSonucu Hesapla(
    double qKpa, double bM, double lM, double hM, double dM,
    double cuKpa, double plastisiteIndisi, double ocr, double euKpa = 0)
  {
    // The negated comparisons also reject NaN, as well as zero and negative values.
    if (!(bM > 1e-9) || !(qKpa > 1e-9))
      return new JbkSonucu(false, 0, 0, 0, 0, 0, "Drenajsız ani oturma hesaplanmadı: temel genişliği ya da taban basıncı sıfır.");

    var beta = Beta(plastisiteIndisi, ocr);

    // Eu girilmemişse β·cu kullanılır; ikisi de yoksa hesap yapılmaz.
    var eu = euKpa > 1e-9 ? euKpa : beta * cuKpa;
    // This catches a zero, negative or NaN cu when no Eu was given, so there is never a division
    // by zero.
    if (!(eu > 1e-9))
      return new JbkSonucu(false, 0, 0, 0, beta, 0, "Drenajsız ani oturma hesaplanmadı: Eu bilinmiyor ve cu girilmemiş. Sıfır bir cu ile bölmek sonsuz oturma demektir; program bu durumda SUSAR.");

    // L/B below 1 is raised to 1, the first column of the chart.
    var mu1 = Mu1Katsayisi(hM / bM, Math.Max(1, lM / bM), out var k1);
    var mu0 = Mu0Katsayisi(dM / bM, out var k2);
    // q in kPa times B in m over Eu in kPa gives metres, and the factor 100 turns that into cm.
    // For example, 0.9·0.5·100·2/20000 = 0.0045 m = 0.45 cm.
    var s = mu0 * mu1 * qKpa * bM / eu * 100; // cm

    // Report numbers use the user's culture so decimal separators match the rest of the interface.
    var ci = CultureInfo.CurrentCulture;
    var digerMetriks =
        $"Drenajsız ani oturma (Janbu, Bjerrum & Kjærnsli 1956; abaklar Christian & Carrier 1978): " +
        $"s = μ0·μ1·q·B/Eu = {mu0.ToString("0.###", ci)}·{mu1.ToString("0.###", ci)}·{qKpa.ToString("0.#", ci)}·{bM.ToString("0.##", ci)}/{eu.ToString("0.#", ci)} = {s.ToString("0.##", ci)} cm. " +
        (euKpa > 1e-9
          ? "Eu doğrudan girilmiştir."
          : $"Eu = β·cu = {beta.ToString("0", ci)}·{cuKpa.ToString("0.#", ci)} = {eu.ToString("0.#", ci)} kPa (Duncan & Buchignani 1976; PI ve OCR'a bağlı). " +
            "Bu korelasyon geniş saçılma taşır; Eu ölçülmüşse ELLE girilmesi yeğlenir.") +
        ((k1 | k2) ? "  UYARI: H/B ya da D/B abağın tanımlı aralığının dışındaydı ve sınıra KIRPILDI; abak dışına taşan bir değer uydurulmamıştır." : string.Empty);

    return new JbkSonucu(true, mu0, mu1, eu, beta, s, digerMetriks);
  }

  // ----- OCR ve girdi ölçüleri -----------------------------------------

  /// <summary>
  /// Aşırı konsolidasyon oranı OCR = σ′p / σ′v0, en çok 10. Ön konsolidasyon basıncı girilmemişse ya da oran
  /// 1'den küçükse 1 döner ve turetildi false kalır.
  /// </summary>
  public static double Ocr(double onKonsolidasyonKpa, double efektifGerilmeKpa, out bool turetildi)
  {
    turetildi = false;
    if (!(efektifGerilmeKpa > 1e-9)) return 1;

    if (!(onKonsolidasyonKpa > 1e-9)) return 1;

    var oran = onKonsolidasyonKpa / efektifGerilmeKpa;
    // A ratio below 1 is treated as normally consolidated, and the flag stays false.
    if (oran < 1) return 1;
    turetildi = true;
    // The cap of 10 matches the last OCR breakpoint used by Beta.
    return Math.Min(oran, 10);
  }

  /// <summary>OCR'nin nasıl elde edildiğini açıklayan rapor notu.</summary>
  public static string OcrNotu(double ocr, bool turetildi, double onKonsolidasyonKpa, double efektifGerilmeKpa)
  {
    var ci = CultureInfo.CurrentCulture;
    if (!turetildi)
      return "OCR = 1,00 VARSAYILDI: ön konsolidasyon basıncı girilmemiştir. Bu kabul GÜVENLİ taraftadır — OCR arttıkça β ve Eu düşer, gerçek oturma hesaplanandan BÜYÜK çıkar. Aşırı konsolide olduğu bilinen bir kilde σ′p girilmesi yeğlenir." +
             "  NOT: OCR yalnız E_u/c_u ORANINI değiştirir, c_u'yu değiştirmez. Bu yüzden c_u sabit tutulup OCR artırılırsa E_u düşer ve oturma BÜYÜR. Gerçekte aşırı konsolide bir kilin c_u'su da büyüktür; ikisi birlikte arttığında zemin daha RİJİT olur. OCR'yi değiştirirken c_u'yu da o zeminin ölçülmüş değerine getirin — yoksa sayı yanlış okunur.";

    return $"OCR = σ′p/σ′v = {onKonsolidasyonKpa.ToString("0.#", ci)}/{efektifGerilmeKpa.ToString("0.#", ci)} = {ocr.ToString("0.##", ci)} " +
           "(ön konsolidasyon basıncı laboratuvardan)." +
           "  NOT: OCR yalnız E_u/c_u ORANINI değiştirir, c_u'yu değiştirmez. Bu yüzden c_u sabit tutulup OCR artırılırsa E_u düşer ve oturma BÜYÜR. Gerçekte aşırı konsolide bir kilin c_u'su da büyüktür; ikisi birlikte arttığında zemin daha RİJİT olur. OCR'yi değiştirirken c_u'yu da o zeminin ölçülmüş değerine getirin — yoksa sayı yanlış okunur.";
  }

  /// <summary>
  /// İçsel sürtünme açısı en çok 1° ve c_u &gt; 0 ise zemin drenajsız kil sayılır.
  /// </summary>
  public static bool DrenajsizKilMi(double frictionAngleDeg, double cuKpa)
    => frictionAngleDeg <= 1 && cuKpa > 1e-9;

  /// <summary>Plastisite indisi metnini önce geçerli kültürle, sonra değişmez kültürle okur; pozitif değilse false döner.</summary>
  public static bool PlastisiteIndisiOku(string? metin, out double pi)
  {
    pi = 0;
    if (string.IsNullOrWhiteSpace(metin)) return false;
    // Current culture is tried first, so text valid in both cultures is read the local way.
    if (!decimal.TryParse(metin.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out var v) &&
        !decimal.TryParse(metin.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
      return false;
    // Zero or negative PI counts as not entered.
    if (v <= 0) return false;
    pi = (double)v;
    return true;
  }

  /// <summary>
  /// Katman verisinden hesaplar: PI metni okunamazsa hesap yapılmaz ve PiYokGerekcesi döner.
  /// </summary>
  public static JbkSonucu KatmandanHesapla(
    double qKpa, double bM, double lM, double hM, double dM,
    decimal cuKpa, string? plastisiteIndisi, double ocr)
  {
    // No PI is assumed when the text is unreadable. The result carries the reason instead.
    if (!PlastisiteIndisiOku(plastisiteIndisi, out var pi))
      return new JbkSonucu(false, 0, 0, 0, 0, 0, PiYokGerekcesi);

    // euKpa=0: Eu, β·cu'dan hesaplanır.
    return Hesapla(qKpa, bM, lM, hM, dM, (double)cuKpa, pi, ocr);
  }

  // ---------------------------------------------------------------- yardımcı

  private static double Kirp(double v, double alt, double ust, out bool kirpildi)
  {
    // A non-finite value goes to the lower bound and is flagged.
    if (!double.IsFinite(v)) { kirpildi = true; return alt; }
    // The 1e-9 tolerance stops values that sit on a bound only through rounding from being
    // flagged.
    kirpildi = v < alt - 1e-9 || v > ust + 1e-9;
    return Math.Clamp(v, alt, ust);
  }

  private static double AraDeger(System.Collections.Generic.IReadOnlyList<double> x, System.Collections.Generic.IReadOnlyList<double> y, double t)
  {
    // x must be ascending. Outside the range, the end values are returned rather than
    // extrapolated.
    if (t <= x[0]) return y[0];
    if (t >= x[^1]) return y[^1];
    for (var i = 0; i + 1 < x.Count; i++)
    {
      if (t > x[i + 1]) continue;
      var u = (t - x[i]) / (x[i + 1] - x[i]);
      return y[i] + u * (y[i + 1] - y[i]);
    }
    return y[^1];
  }

  /// <summary>Log düzlemde interpolasyon.</summary>
  private static double AraDegerLog(System.Collections.Generic.IReadOnlyList<double> x, System.Collections.Generic.IReadOnlyList<double> y, double t)
  {
    if (t <= x[0]) return y[0];
    if (t >= x[^1]) return y[^1];
    for (var i = 0; i + 1 < x.Count; i++)
    {
      if (t > x[i + 1]) continue;
      // Math.Log is defined here because every HB breakpoint and the clamped t are positive.
      var u = (Math.Log(t) - Math.Log(x[i])) / (Math.Log(x[i + 1]) - Math.Log(x[i]));
      return y[i] + u * (y[i + 1] - y[i]);
    }
    return y[^1];
  }

  // ---------------------------- μ1 ve μ0 abakları -----------------

  // Janbu, Bjerrum & Kjærnsli (1956); Christian & Carrier (1978). Sütunlar l/b, satırlar h/b.
  private static readonly double[] HB = { 0.1, 0.2, 0.5, 1, 2, 5, 10 };
  private static readonly double[] LB = { 1, 2, 5, 10, 1000 };
  /// <summary>
  /// The rows follow HB and the columns follow LB, so both dimensions must stay equal to those
  /// arrays' lengths.
  /// </summary>
  private static readonly double[,] Mu1 =
  {
    { 0.09, 0.09, 0.09, 0.09, 0.09 },
    { 0.17, 0.18, 0.18, 0.18, 0.18 },
    { 0.35, 0.39, 0.40, 0.40, 0.41 },
    { 0.50, 0.57, 0.62, 0.63, 0.64 },
    { 0.62, 0.78, 0.90, 0.94, 0.96 },
    { 0.72, 0.97, 1.28, 1.40, 1.50 },
    { 0.76, 1.05, 1.50, 1.70, 1.90 }
  };

  private static readonly double[] DB = { 0, 2, 4, 6, 10, 20 };
  /// <summary>
  /// This must have the same length and order as DB.
  /// </summary>
  private static readonly double[] Mu0 = { 1, 0.90, 0.88, 0.875, 0.87, 0.85 };
}
