/*
 * Checks the relief slab of a reinforced-concrete retaining wall in two ways. Yeterli decides
 * whether the slab counts toward reducing earth thrust by comparing its length with the heel width
 * plus a failure wedge below it. KonsolTahkiki designs the slab as a cantilever carrying cover
 * soil, surcharge and self weight. KonsolTahkiki calls Yeterli only to get the required length for
 * an informational note, and the two checks share no state beyond the wall object. Both return
 * records whose bilingual notes are picked through OrtakDil.Sec.
 */
using QuadeLin.Ortak;
using System.Globalization;
namespace BrireVio.RetainingStructures;

public static class RetainingYukAzaltma
{
    /// <summary>Lp/t oranının sınırı (en büyük Lp/t = 10).</summary>
    public const double EnBuyukLpOrani = 10.0;

    /// <summary>Lp, gerekli uzunluğun 1,5 katı üstünde olduğunda bilgi notu yazılır
    /// (palye modelinde Lp artışı itkiyi DAHA FAZLA azaltmaz, yalnız döşeme momentini büyütür).</summary>
    public const double FazlaUzunlukNotOrani = 1.5;

    /// <summary>
    /// Yük azaltma döşemesinin betonarme tahkiki: eğilme M = γ_f·w·Lp²/2 (konsol statiği),
    /// kesme V = γ_f·w·Lp; w = örtü yükü + sürşarj + döşeme öz ağırlığı.
    /// Duvar betonarme değilse null döner.
    /// </summary>
    public static DosemeTahkik? KonsolTahkiki(
        RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // Yük azaltma döşemesi yalnız betonarme istinat duvarında vardır.
        if (wall is null || !wall.HasReliefSlab || wall.WallType != RetainingWallType.ReinforcedConcrete)
            return null;
        // The settings passed in are replaced by the result of MalzemeIle for this wall before any
        // material value below is read.
        settings = settings.MalzemeIle(wall);
        var H = Math.Max(0.1, wall.Height);
        // Hp here is the retained surface depth, kept at least 0.1 m above the wall base. Hd, the
        // slab depth, is kept at least 0.2 m above it. Both have a floor of 0, so a wall lower
        // than these margins collapses them to 0.
        var Hp = Math.Clamp(wall.RetainedSurfaceDepth, 0, Math.Max(0, H - 0.1));
        var Hd = Math.Clamp(wall.ReliefSlabDepth, 0, Math.Max(0, H - 0.2));
        // Length has a floor of 0.3 m and thickness is held between 0.15 and 1.0 m, so zero or
        // negative inputs still give a finite check.
        var Lp = Math.Max(0.3, wall.ReliefSlabLength);
        var t = Math.Clamp(wall.ReliefSlabThickness, 0.15, 1.0);
        // Only surcharges of infinite type load the slab, and negative values are dropped from the
        // sum.
        var fa = wall.Surcharges.Where(s => s.Type == RetainingLoadType.Infinite).Sum(s => Math.Max(0, s.Value));
        // Cover soil counts only when the slab lies below the surface, and the unit-weight range
        // is widened to at least 0.01 m. Example: 1 m of cover at 1.8 t/m³, a 1 t/m² surcharge and
        // a 0.4 m slab at 2.5 t/m³ give w = 1.8 + 1 + 1 = 3.8 t/m².
        var w = Math.Max(0, Hd - Hp) * RetainingRcDesign.OrtuGamasi(wall, Hp, Math.Max(Hp + 0.01, Hd), settings) + fa + t * settings.ConcreteUnitWeight;
        double gF = settings.YukKatsayisiStatik;
        // Per metre strip, with gF = 1.4, w = 3.8 and Lp = 2 m: M = 1.4·3.8·4/2 = 10.64 t·m/m and
        // V = 1.4·3.8·2 = 10.64 t/m.
        var M = gF * w * Lp * Lp / 2.0;
        var V = gF * w * Lp;
        var pas = Math.Clamp(settings.PasPayi, 0.025, 0.100);
        // Effective depth subtracts the clamped cover and a further 0.01 m, with a 0.05 m floor; t
        // = 0.4 m with 0.05 m cover gives dM = 0.34 m.
        var dM = Math.Max(0.05, t - pas - 0.01);
        var rc = RetainingRcDesign.Kesit("Yük azaltma döşemesi", "STATİK", M, V, 1.0, dM, settings, "");
        var k = settings.Fck / FazlaUzunlukNotOrani;
        // K converts M from t·m to N·mm (×9.807·10⁶) over a 1000 mm width with d in mm. It is only
        // reported in the result and note; the bending verdict comes from the section note
        // returned by Kesit.
        var Kbb = M * 9.807 * 1e6 / (1000.0 * Math.Pow(dM * 1000.0, 2.0) * k);
        var egilmeOk = !rc.Not.StartsWith("KESİT YETERSİZ", StringComparison.Ordinal);
        var kesmeOk = rc.KesmeOk;
        // Lp may be up to 10·t, so a 0.3 m slab may be at most 3.0 m long; the 1e-9 absorbs
        // rounding at equality.
        var oranOk = Lp <= EnBuyukLpOrani * t + 1e-9;
        // Yeterli is used here only for the required length behind the info note.
        var r = Yeterli(wall);
        var fmt = CultureInfo.InvariantCulture;
        var notlar = new List<string>();
        if (!egilmeOk)
            notlar.Add(OrtakDil.Sec(
                string.Format(fmt, "Döşeme eğilmede YETERSİZ: K = {0:0.000} ≥ 0,425 (tek sıra donatıyla taşınamaz) — kalınlığı artırın ya da Lp'yi kısaltın.", Kbb),
                string.Format(fmt, "Slab INADEQUATE in bending: K = {0:0.000} ≥ 0.425 (not carried with a single layer) — increase the thickness or shorten Lp.", Kbb)));
        if (!kesmeOk)
            notlar.Add(OrtakDil.Sec(
                string.Format(fmt, "Döşeme kesmede YETERSİZ: Vd = {0:0.00} t/m > Vcr = {1:0.00} t/m — kalınlığı artırın.", V, rc.VcrTon),
                string.Format(fmt, "Slab INADEQUATE in shear: Vd = {0:0.00} t/m > Vcr = {1:0.00} t/m — increase the thickness.", V, rc.VcrTon)));
        if (!oranOk)
            notlar.Add(OrtakDil.Sec(
                string.Format(fmt, "Lp/t = {0:0.0} > 10 — döşeme uzunluğu 10·t ile sınırlıdır.", Lp / t),
                string.Format(fmt, "Lp/t = {0:0.0} > 10 — the slab length is limited to 10·t.", Lp / t)));
        // When Yeterli gives no required length (0), the note is skipped. Otherwise, with a
        // required length of 2.0 m, any Lp above 3.0 m adds it.
        if (r.GerekliLM > 1e-9 && Lp > FazlaUzunlukNotOrani * r.GerekliLM)
            notlar.Add(OrtakDil.Sec(
                string.Format(fmt, "Bilgi: Lp = {0:0.00} m, gerekli uzunluğun ({1:0.00} m) çok üstünde. Palye modelinde gerekli uzunluğun ötesi itkiyi DAHA FAZLA azaltmaz; yalnız döşeme momentini (Lp² ile) büyütür.", Lp, r.GerekliLM),
                string.Format(fmt, "Info: Lp = {0:0.00} m is well above the required length ({1:0.00} m). In the relief-shelf model the part beyond the required length does NOT reduce the thrust further; it only increases the slab moment (with Lp²).", Lp, r.GerekliLM)));
        // Overall adequacy needs bending, shear and ratio all satisfied, and every collected note
        // is joined by spaces into one string.
        return new DosemeTahkik(Lp, t, w, M, V, rc.VcrTon, Kbb, egilmeOk, kesmeOk, oranOk,
            egilmeOk && kesmeOk && oranOk, r.GerekliLM, string.Join(" ", notlar));
    }

    /// <summary>Yük azaltma döşemesinin derinliği: Hd girdisi 0 ile max(0,2; Hp − 0,2) arasında
    /// sınırlandırılır.</summary>
    public static double DosemeKotu(RetainingWallAlternative wall, double Hp)
        => Math.Clamp(wall.ReliefSlabDepth, 0, Math.Max(0.2, Hp - 0.2));

    /// <summary>
    /// Yük azaltma döşemesinin itki azaltmasında sayılıp sayılmadığını belirler (palye modeli).
    /// Duvar betonarme değilse ya da döşeme zemin yüzeyinin üstünde veya temel tabanının altında kalıyorsa sayılmaz.
    /// </summary>
    public static Hukum Yeterli(RetainingWallAlternative wall)
    {
        // Null or unsuitable walls return an uncounted verdict with zero required length and an
        // empty reason.
        if (wall is null)
            return new Hukum(false, 0, string.Empty);
        if (!wall.HasReliefSlab || wall.WallType != RetainingWallType.ReinforcedConcrete)
            return new Hukum(false, 0, string.Empty);
        // Here Hp is the foundation base depth from the geometry, not the retained-surface depth
        // of the same name in KonsolTahkiki.
        var Hp = RetainingGeometry.TemelTabanDerinligi(wall);
        var zt = DosemeKotu(wall, Hp);
        var zp = Math.Max(0, wall.RetainedSurfaceDepth);
        // A 0.05 m margin on both sides means the slab must sit clearly between the surface and
        // the base to cut any soil mass.
        if (zt <= zp + 0.05 || zt >= Hp - 0.05)
            return new Hukum(false, 0,
                OrtakDil.Sec("Yük azaltma döşemesi zemin yüzeyinin üstünde ya da temel tabanının altında kalıyor; kesecek bir kütle yok, azaltma sayılmadı.",
                    "The relieving slab lies above the ground surface or below the foundation base; there is no soil mass to cut, no reduction was counted."));
        var phi = Math.Clamp(RetainingAnalysisService.DosemeAltiPhi(wall, zt), 1, 60);
        // Wedge width is the soil height under the slab times tan(45 − φ/2). For Hp = 4 m, zt =
        // 1.5 m and φ = 30° this gives 2.5·0.577 ≈ 1.44 m, and a 1.0 m heel makes the required
        // length about 2.44 m.
        var wedge = Math.Max(0, Hp - zt) * Math.Tan((45.0 - phi / 2.0) * Math.PI / 180.0);
        var heel = wall.WallType == RetainingWallType.ReinforcedConcrete ? Math.Max(0, wall.RcHeelWidth) : 0;
        var gereken = heel + wedge;
        var kotFormul = OrtakDil.Sec(
            FormattableString.Invariant($"Lp = {wall.ReliefSlabLength:0.00} m, gerekli {gereken:0.00} m (topuk {heel:0.00} m + kama {wedge:0.00} m, fi = {phi:0.#} derece)"),
            FormattableString.Invariant($"Lp = {wall.ReliefSlabLength:0.00} m, required {gereken:0.00} m (heel {heel:0.00} m + wedge {wedge:0.00} m, phi = {phi:0.#} degrees)"));
        // The 1e-6 tolerance lets a length equal to the requirement count as adequate.
        if (wall.ReliefSlabLength < gereken - 1e-6)
        {
            var relief = wall.ReliefSlabLength - heel;
            // The failure plane from the slab tip descends at tan(45 + φ/2). Continuing the
            // example, Lp = 1.8 m leaves 0.8 m past the heel, so zKirma = 1.5 + 0.8·1.732 ≈ 2.89
            // m.
            var zKirma = zt + Math.Max(0, relief) * Math.Tan((45.0 + phi / 2.0) * Math.PI / 180.0);
            // A slab ending within 0.05 m past the heel gives no reduction, but the required
            // length is still returned for reporting.
            if (relief <= 0.05 || zKirma <= zt + 0.05)
                return new Hukum(false, gereken,
                    OrtakDil.Sec("Yük azaltma döşemesi KISA: " + kotFormul
                        + ". Döşeme topuk genişliğinin ötesine geçmiyor; itki azaltması SAYILMADI. Döşeme çizilmeye ve betonarme tasarımı yapılmaya devam eder.",
                        "Relieving slab TOO SHORT: " + kotFormul
                        + ". The slab does not extend beyond the heel; the thrust reduction was NOT COUNTED. The slab is still drawn and its reinforced concrete design continues."));
            // This depth is formatted with OrtakDil.Kultur, unlike the invariant formatting of the
            // formula text.
            var zKr = zKirma.ToString("0.00", OrtakDil.Kultur);
            // Passing the return depth as ZDonus makes this verdict partial.
            return new Hukum(true, gereken,
                OrtakDil.Sec("Yük azaltma döşemesi KISA: " + kotFormul
                    + ". KADEMELİ azaltma uygulandı: döşeme altında basınç sıfırdan başlar, döşeme ucundan geçen kırılma düzlemi duvara vardığı z = "
                    + zKr + " m kotunda tam üçgene doğrusal döner (geometrik kuruluş, kaynak teyidi yok).",
                    "Relieving slab SHORT: " + kotFormul
                    + ". GRADED reduction applied: below the slab the pressure starts from zero and returns linearly to the full triangle at z = "
                    + zKr + " m where the failure plane through the slab tip meets the wall (geometric construction, not source-verified)."),
                zKirma);
        }
        // Full adequacy leaves ZDonus at positive infinity, so Kismi stays false.
        return new Hukum(true, gereken,
            OrtakDil.Sec("Yük azaltma döşemesi yeterli: " + kotFormul
                + ". Palye modeli uygulandı: döşeme altında yanal basınç, yüzey döşeme kotundaymış gibi sıfırdan büyür.",
                "Relieving slab adequate: " + kotFormul
                + ". Pile-slab (palye) model applied: below the slab the lateral pressure grows from zero as if the surface were at the slab level."));
    }

    /// <summary>
    /// Verdict of Yeterli: whether the reduction counts, the required length in metres, the reason
    /// text, and the depth where graded pressure rejoins the full triangle.
    /// </summary>
    public readonly record struct Hukum(bool Sayiliyor, double GerekliLM, string Gerekce, double ZDonus = double.PositiveInfinity)
    {
        /// <summary>
        /// True only in the graded short-slab case, where a counted verdict carries a finite return
        /// depth.
        /// </summary>
        public bool Kismi => Sayiliyor && double.IsFinite(ZDonus);
    }

    /// <summary>
    /// Yük azaltma döşemesinin betonarme tahkik sonucu:
    /// eğilme M = γ_f·w·Lp²/2 (konsol statiği), kesme V = γ_f·w·Lp.
    /// </summary>
    public sealed record DosemeTahkik(
        double LpM, double TM, double WTonM2,
        double MdTonM, double VdTon, double VcrTon,
        double K, bool EgilmeOk, bool KesmeOk, bool OranOk, bool Yeterli,
        double GerekliLM, string Not);
}
