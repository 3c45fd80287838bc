/*
 * Works out, for each anchor row on a retaining wall alternative, its design capacities, required
 * free length, Kranz block check, quantities and drawing points. Hukum sets steel capacity (area ×
 * strength / γ) against grout-bond capacity from OrtakAnkraj and divides the governing value by
 * the horizontal spacing to get forces per metre of wall. It also writes an explanatory text.
 * Bilesenler later splits those forces into horizontal and vertical parts. KranzKoseleri supplies
 * the block corners whose coordinates feed a KranzGirdi for Kranz. Safety factors come from module
 * settings only for stone walls with passive anchors; otherwise the class constants apply.
 */
using System.Runtime.Versioning;
using Iksa.Core.Services;

namespace BrireVio.RetainingStructures;

/// <summary>RetainingAnkraj — duvar alternatifine eklenen ankraj sıralarının kapasite, serbest boy, Kranz, metraj ve çizim hesapları.</summary>
public static class RetainingAnkraj
{
    public const double VarsayilanDelgiCapiM = 0.15;
    /// <summary>
    /// Fallback steel safety factor, used by Hukum when no positive override is passed and by
    /// GammaCelikFor outside the stone-passive case.
    /// </summary>
    public const double GammaCelik = 1.15;
    public const double GammaAderans = 1.5;
    /// <summary>
    /// Default required Kranz safety factor. Kranz also falls back to it when the passed value is
    /// not positive or is NaN.
    /// </summary>
    public const double GerekliKranzGs = 1.5;
    public const double TasVarsayilanGammaCelik = 1.15;
    public const double TasVarsayilanGammaAderans = 1.98;
    public const double TasVarsayilanKranzGs = 1.5;

    /// <summary>Ankraj hesabı betonarme duvarda ve pasif ankrajı açık taş duvarda, en az bir ankraj sırası varsa etkindir.</summary>
    public static bool Etkin(RetainingWallAlternative wall) => (wall.WallType == RetainingWallType.ReinforcedConcrete || TasPasifGecerli(wall)) && wall.Ankrajlar.Count > 0;

    /// <summary>
    /// A stone wall counts only when its passive-anchor flag is set. Etkin further requires at
    /// least one anchor row.
    /// </summary>
    public static bool TasPasifGecerli(RetainingWallAlternative wall) => wall.WallType == RetainingWallType.Stone && wall.TasPasifAnkraj;

    /// <summary>Öngermesiz kopya: aynı veri, öngerme sıfırlanır.</summary>
    public static RetainingAnkrajSirasi PasifKopya(RetainingAnkrajSirasi a)
    {
        // Prestress is zeroed on the object returned by Kopyala. The argument itself is not
        // modified here.
        var k = a.Kopyala();
        k.OngermeTon = 0;
        return k;
    }

    /// <summary>İksa'nın halat kütüphanesindeki halat adları.</summary>
    public static IReadOnlyList<string> HalatCaplari => EngineeringLibrary.StrandTypes.Select(x => x.Name).ToList();

    /// <summary>Halat adından kopma yükü (kN), İksa'nın halat kütüphanesinden; bilinmeyen ya da boş adda 0.</summary>
    public static double HalatKopmaYukuKn(string? ad)
    {
        // Null or whitespace names give 0 without querying the library. Other names are trimmed
        // and compared exactly, and the first match wins.
        if (string.IsNullOrWhiteSpace(ad)) return 0;
        var t = EngineeringLibrary.StrandTypes.FirstOrDefault(x => x.Name == ad.Trim());
        // A negative library breaking strength is clamped to 0. An unknown name also yields 0.
        return t != null ? Math.Max(0, t.BreakingStrength) : 0;
    }

    /// <summary>Halat adından kesit alanı (cm²) — kütüphanedeki Area alanı m² birimindedir, cm²'ye ×10000.</summary>
    public static double HalatAlaniCm2(string? ad)
    {
        if (string.IsNullOrWhiteSpace(ad)) return 0;
        var t = EngineeringLibrary.StrandTypes.FirstOrDefault(x => x.Name == ad.Trim());
        // Converts m² to cm². For example, an Area of 1.4e-4 m² gives 1.4 cm².
        return t != null ? t.Area * 10000 : 0;
    }

    /// <summary>Taş duvar pasif ankrajında güvenlik katsayıları modül ayarlarından (sınırlanarak) alınır; diğer durumlarda sabit değerler geçerlidir.</summary>
    public static double GammaCelikFor(RetainingWallAlternative wall, RetainingModuleSettings? s)
        => TasPasifGecerli(wall) && s != null ? Math.Clamp(s.TasAnkrajGammaCelik, 1.0, 3.0) : GammaCelik;

    /// <summary>
    /// Same pattern as GammaCelikFor, but clamped to 1.0–5.0. A setting of 7 becomes 5, and null
    /// settings give the constant.
    /// </summary>
    public static double GammaAderansFor(RetainingWallAlternative wall, RetainingModuleSettings? s)
        => TasPasifGecerli(wall) && s != null ? Math.Clamp(s.TasAnkrajGammaAderans, 1.0, 5.0) : GammaAderans;

    public static double GerekliKranzGsFor(RetainingWallAlternative wall, RetainingModuleSettings? s)
        => TasPasifGecerli(wall) && s != null ? Math.Clamp(s.TasAnkrajKranzGs, 1.0, 5.0) : GerekliKranzGs;

    /// <summary>
    /// Returns the design bond capacity along the wall body, the body length actually crossed, and
    /// whether that capacity covers tasarimTon. The flag is null when no demand is given.
    /// </summary>
    public static (double, double, bool?) GovdeSiyrilma(RetainingWallAlternative wall, RetainingAnkrajSirasi a, double delgiCapiM, double tauBagKpa, double gammaAderans, double tasarimTon)
    {
        // The head elevation is the wall top minus the row depth. A negative depth is treated as
        // 0, so the head never lies above the top.
        var yBaslik = RetainingGeometry.WallTopY(wall) - Math.Max(0, a.DerinlikM);
        var (solX, sagX, kesiyor) = RetainingGeometry.YatayKesim(wall, yBaslik);
        // The crossed length is the wall's horizontal width at the head level. It is 0 when that
        // level misses the wall.
        var gercekK = kesiyor ? Math.Max(0, sagX - solX) : 0;
        // A near-zero bond strength, length or diameter returns NaN capacity with a null verdict
        // rather than dividing out a meaningless value.
        if (tauBagKpa <= 1e-9 || gercekK <= 1e-9 || delgiCapiM <= 1e-9) return (double.NaN, gercekK, null);
        var kuramsal = Ortak.OrtakAnkraj.KokSiyrilmaKapasitesi(delgiCapiM, gercekK, Birim.KnToTon(tauBagKpa));
        // The divisor is at least 1, so a safety factor below 1 cannot raise the capacity above
        // its theoretical value.
        var tasarim = kuramsal / Math.Max(1, gammaAderans);
        // The 1e-9 tolerance lets a capacity equal to the demand count as sufficient.
        return (tasarim, gercekK, tasarimTon <= 1e-9 ? null : (bool?)(tasarim + 1e-9 >= tasarimTon));
    }

    public static double KamaOtelemesiM(double duvarYuksekligiM) => Ortak.OrtakAnkraj.KamaOtelemesi(duvarYuksekligiM);

    /// <summary>Kökün aktif kamanın gerisinde başlaması için ankraj doğrultusunda gereken serbest boy.</summary>
    public static double GerekenSerbestBoy(double duvarYuksekligiM, double baslikDerinligiM, double phiDerece, double egimDerece)
    {
        // Worked case: H = 6 m, head depth 2 m, φ = 30° gives θ = 60°. The horizontal term is 4 /
        // 1.732 = 2.31 m plus KamaOtelemesiM(6). It is then divided by cos of the anchor slope.
        var H = Math.Max(0, duvarYuksekligiM);
        var h = Math.Clamp(baslikDerinligiM, 0, H);
        // The wedge angle is 45° + φ/2 from horizontal. With φ clamped to 0–45°, θ stays between
        // 45° and 67.5°.
        var teta = (45 + Math.Clamp(phiDerece, 0, 45) / 2) * Math.PI / 180;
        var tanTeta = Math.Max(1e-6, Math.Tan(teta));
        // A head deeper than H is clamped to H, which leaves only the offset term.
        var yatay = (H - h) / tanTeta + KamaOtelemesiM(H);
        var eg = Math.Clamp(egimDerece, 0, 60) * Math.PI / 180;
        var cosEg = Math.Max(0.2, Math.Cos(eg));
        return yatay / cosEg;
    }

    /// <summary>
    /// Overrides for drill diameter and safety factors are used only when positive. Otherwise the
    /// row's own diameter and the class constants apply.
    /// </summary>
    public static AnkrajHukmu Hukum(RetainingAnkrajSirasi a, double duvarYuksekligiM, double phiDerece, double? delgiCapiM = null, double? gammaCelik = null, double? gammaAderans = null)
    {
        var gCelik = gammaCelik is { } gcV && gcV > 0 ? gcV : GammaCelik;
        var gAderans = gammaAderans is { } gaV && gaV > 0 ? gaV : GammaAderans;
        var ci = System.Globalization.CultureInfo.CurrentCulture;
        var D = delgiCapiM is { } dc && dc > 0 ? dc : Math.Max(0, a.DelgiCapiM);
        // Çelik alanı ya da dayanımı sıfırsa kapasite sıfır çıkar ve ankraj hesaba katılmaz.
        var celikKap = Math.Max(0, a.CelikAlaniCm2) * Math.Max(0, a.CelikFykTonCm2) / gCelik;
        // The bond capacity uses the row's AderansTonM2. Negative diameters, lengths and bond
        // values are clamped to 0 first.
        var siyrilmaKap = Ortak.OrtakAnkraj.KokSiyrilmaKapasitesi(D, Math.Max(0, a.KokBoyuM), Math.Max(0, a.AderansTonM2)) / gAderans;
        // If either capacity is effectively zero, every force below becomes 0, and the text
        // reports the anchor as excluded.
        var veriEksik = celikKap <= 1e-9 || siyrilmaKap <= 1e-9;
        var tasarimFi = veriEksik ? 0 : Math.Min(celikKap, siyrilmaKap);
        // Metre şeridine yatay aralığa bölünür.
        var aralik = Math.Max(0.1, a.YatayAralikM);
        // Worked case: capacity 40 t, prestress 50 t, spacing 2 m. An active row gives min(50, 40)
        // / 2 = 20 t/m, and a passive row gives 40 / 2 = 20 t/m. The spacing floor of 0.1 m keeps
        // the division bounded.
        var tasarimKuvvetiM = veriEksik ? 0 : (a.Aktif ? Math.Min(a.OngermeTon, tasarimFi) : tasarimFi) / aralik;
        // Stabilite kuvveti her zaman tasarım kapasitesidir; taban kuvveti yalnız aktif ankrajda öngermeyle sınırlı kapasitedir.
        var stabilitetKuvveti = veriEksik ? 0 : tasarimFi / aralik;
        // Passive rows contribute nothing to base pressure. Active rows contribute prestress
        // capped by capacity.
        var temelTabanKuvveti = veriEksik ? 0 : (a.Aktif ? Math.Min(a.OngermeTon, tasarimFi) : 0) / aralik;
        var gerekenSerbestBoy = GerekenSerbestBoy(duvarYuksekligiM, a.DerinlikM, phiDerece, a.EgimDerece);
        // The 1e-6 tolerance stops rounding from failing a free length that equals the
        // requirement.
        var serbestBoyYeterli = a.SerbestBoyM >= gerekenSerbestBoy - 1e-6;
        // The utilisation is prestress over capacity, for active rows only. In the case above it
        // is 50 / 40 = 1.25, which triggers the warning text.
        var oran = tasarimFi > 1e-9 && a.Aktif ? a.OngermeTon / tasarimFi : 0;
        // The strand breakdown is shown only when a strand count is set and the strand name
        // resolves to a known area.
        var celikAciklama = a.HalatAdedi > 0 && HalatAlaniCm2(a.HalatCapi) > 0
            ? $"{a.HalatAdedi}×{a.HalatCapi} halat, As = {a.CelikAlaniCm2.ToString("0.00", ci)} cm²; "
            : string.Empty;
        // The text is built from fixed Turkish parts plus Turkish/English pairs passed to
        // OrtakDil.Sec. Numbers are formatted with the current culture.
        var aciklama =
            $"Ankraj {a.No} ({(a.Aktif ? "AKTİF — öngermeli" : "PASİF — öngermesiz")}): " +
            celikAciklama +
            $"çelik kapasitesi {celikKap.ToString("0.#", ci)} t (As·fyk/γs), kök sıyrılma kapasitesi {siyrilmaKap.ToString("0.#", ci)} t " +
            $"(Rk = π·D·τ·Lkök/γa; D = {D.ToString("0.###", ci)} m, τ = {a.SiyrilmaDirenciKpa.ToString("0.#", ci)} kPa, " +
            $"Lkök = {a.KokBoyuM.ToString("0.##", ci)} m) → " +
            (veriEksik
                ? QuadeLin.Ortak.OrtakDil.Sec(
                    "tasarım kapasitesi DOĞRULANMADI — girdi eksik (çelik alanı/dayanımı ya da delgi çapı/kök boyu/aderans girilmedi); bu ankraj HESABA KATILMADI. ",
                    "design capacity NOT VERIFIED — input missing (steel area/strength or drill diameter/bond length/bond strength not entered); this anchor was NOT included in the analysis. ")
                : $"tasarım {tasarimFi.ToString("0.#", ci)} t. ") +
            (veriEksik
                ? string.Empty
                : !a.Aktif
                    ? QuadeLin.Ortak.OrtakDil.Sec(
                        "Öngerme yoktur; kuvvet duvar hareket ettikçe doğan bir TEPKİdir. ",
                        "No prestress; the force is a REACTION that develops as the wall moves. ")
                    : $"Öngerme {a.OngermeTon.ToString("0.#", ci)} t, kullanım oranı {oran.ToString("0.00", ci)}. " +
                      (oran > 1.0 + 1e-9
                          ? QuadeLin.Ortak.OrtakDil.Sec(
                              "UYARI: öngerme tasarım kapasitesini AŞIYOR; duvara giren kuvvet tasarım kapasitesiyle (" + tasarimFi.ToString("0.#", ci) + " t) SINIRLANDI. ",
                              "WARNING: the prestress EXCEEDS the design capacity; the force applied to the wall was LIMITED to the design capacity (" + tasarimFi.ToString("0.#", ci) + " t). ")
                          : string.Empty)) +
            (veriEksik
                ? string.Empty
                : QuadeLin.Ortak.OrtakDil.Sec(
                    "Kullanılan kuvvet (metre duvar): stabilite (kayma/devrilme) Td = " + stabilitetKuvveti.ToString("0.##", ci) + " t/m [kapasite]; " +
                    (a.Aktif
                        ? "taban basıncı " + temelTabanKuvveti.ToString("0.##", ci) + " t/m (aktif: öngerme); kesit kuvvetleri: ankrajlı/ankrajsız evre zarfı. "
                        : "taban basıncı 0 (pasif — tepki kuvveti, sayılmaz); kesit kuvvetlerine girmez. "),
                    "Force used (per metre of wall): stability (sliding/overturning) Td = " + stabilitetKuvveti.ToString("0.##", ci) + " t/m [capacity]; " +
                    (a.Aktif
                        ? "base pressure " + temelTabanKuvveti.ToString("0.##", ci) + " t/m (active: prestress); section forces: envelope of anchored/unanchored stages. "
                        : "base pressure 0 (passive — reaction force, not counted); not included in section forces. "))) +
            (serbestBoyYeterli
                ? $"Serbest boy {a.SerbestBoyM.ToString("0.##", ci)} m ≥ gereken {gerekenSerbestBoy.ToString("0.##", ci)} m — kök aktif kamanın GERİSİNDE başlıyor."
                : $"UYARI: serbest boy {a.SerbestBoyM.ToString("0.##", ci)} m, gereken {gerekenSerbestBoy.ToString("0.##", ci)} m'den KISA. Kök aktif kamanın İÇİNDE kalıyor; " +
                  "böyle bir ankraj tuttuğu kamayı kendisi taşır ve gerçekte kuvvet üretmez.");
        // The stability and base forces are set through initializers; Bilesenler reads them from
        // here.
        return new AnkrajHukmu(a.No, tasarimKuvvetiM, celikKap, siyrilmaKap, tasarimFi, oran, serbestBoyYeterli, gerekenSerbestBoy, a.Aktif, aciklama) { StabiliteKuvvetiTonM = stabilitetKuvveti, TabanKuvvetiTonM = temelTabanKuvveti };
    }

    /// <summary>Kranz bloğunun dört köşesi. A = tutulan sınırın temel taban kotundaki noktası, B = kök orta noktası, C = B'nin duvar üst kotundaki izdüşümü, D = A'nın duvar üst kotundaki izdüşümü.</summary>
    public static (RPoint A, RPoint B, RPoint C, RPoint D) KranzKoseleri(RetainingWallAlternative wall, RetainingAnkrajSirasi a)
    {
        var ustY = RetainingGeometry.WallTopY(wall);
        // The foundation base depth has a floor of 0.1 m, so A always lies below the wall top.
        var tabanDerinlik = Math.Max(0.1, RetainingGeometry.TemelTabanDerinligi(wall));
        var tabanX = RetainingGeometry.RetainedBoundaryXAtY(wall, ustY - tabanDerinlik);
        var tabanY = ustY - tabanDerinlik;
        var teta = Math.Clamp(a.EgimDerece, 0, 60) * Math.PI / 180;
        // Kök orta noktası B — serbest boy artı kök boyunun yarısı kadar ankraj doğrultusunda.
        var rootMidDist = Math.Max(0, a.SerbestBoyM) + Math.Max(0, a.KokBoyuM) / 2;
        // B starts at the retained boundary at head level and advances along the anchor direction.
        // Worked case: free length 8 m, root 6 m, slope 15° gives a distance of 11 m, so Bx grows
        // by 10.63 m and By drops by 2.85 m.
        var Bx = RetainingGeometry.RetainedBoundaryXAtY(wall, ustY - Math.Max(0, a.DerinlikM)) + rootMidDist * Math.Cos(teta);
        var By = ustY - Math.Max(0, a.DerinlikM) - rootMidDist * Math.Sin(teta);
        // C and D project B and A vertically up to the wall-top elevation.
        return (new RPoint(tabanX, tabanY), new RPoint(Bx, By), new RPoint(Bx, ustY), new RPoint(tabanX, ustY));
    }

    public static KranzSonuc Kranz(KranzGirdi g, double gercekAnkrajKuvvetiTonM, double gerekliGs = GerekliKranzGs)
    {
        if (!(gerekliGs > 0)) gerekliGs = GerekliKranzGs;
        var ci = System.Globalization.CultureInfo.CurrentCulture;
        var dx = g.BxM - g.AxM; var dy = g.ByM - g.AyM;
        var AB = Math.Sqrt(dx * dx + dy * dy);
        // A zero-length AB has no slip-plane direction, so the check stops before any angle is
        // computed.
        if (AB < 1e-6) return new KranzSonuc(false, 0, 0, 0, 0, "Kranz çözülemedi: kök orta noktası duvar alt noktasıyla çakışıyor.");
        // θ is the slip-plane angle of A→B from horizontal and is positive when B lies above A.
        var thetaDeg = Math.Atan2(dy, dx) * (180.0 / Math.PI);
        // Kayma düzlemi aktif kamanın içinde kalırsa Kranz ilişkisi geçersizdir.
        if (thetaDeg > g.AktifKamaAcisiDerece + 1e-9)
            return new KranzSonuc(false, 0, 0, thetaDeg, 0, $"Kök orta noktası AKTİF KAMANIN İÇİNDE kalıyor (kayma düzlemi θ = {thetaDeg.ToString("0.#", ci)}° > aktif kama açısı {g.AktifKamaAcisiDerece.ToString("0.#", ci)}°). Kranz blok analizi bu geometride GEÇERLİ DEĞİLDİR ve hesap YAPILMAMIŞTIR. Serbest boyu uzatarak ya da eğimi değiştirerek kökü kamanın gerisine taşıyın.");

        // The cohesion force per metre is cohesion times slip-plane length. Negative cohesion is
        // clamped to 0.
        var c = Math.Max(0, g.KohezyonTonM2) * AB;
        var tetaRad = thetaDeg * (Math.PI / 180.0);
        var alfaRad = g.AlfaDerece * (Math.PI / 180.0);
        // The reaction angle passed to the equilibrium solver is 90° + φ − θ, converted to radians
        // like the other angles.
        var cRad = (90.0 + g.PhiDerece - thetaDeg) * (Math.PI / 180.0);
        var kranz = Ortak.OrtakAnkraj.KranzDengesi(alfaRad, cRad, tetaRad, g.EaTonM, g.DeltaDerece * (Math.PI / 180.0), c, g.EaiTonM, g.DeltaiDerece * (Math.PI / 180.0), g.BlokAgirligiTonM, g.DigerAnkrajYatayTonM, g.DigerAnkrajDuseyTonM);
        if (!kranz.Cozuldu)
            return new KranzSonuc(false, 0, 0, thetaDeg, 0, $"Kranz çözülemedi: denge sistemi tekil (ankraj eğimi ile kayma düzlemi birbirine paralel). Eğimi ya da serbest boyu değiştirin.");
        var izinVerilenAnkrajKuvveti = kranz.Fi;
        var reaksiyon = kranz.Qi;
        // A non-positive allowed force still returns the computed Fi and Qi, with a failed status
        // and zero safety factor.
        if (izinVerilenAnkrajKuvveti <= 1e-9)
            return new KranzSonuc(false, izinVerilenAnkrajKuvveti, reaksiyon, thetaDeg, 0, "Kranz bloğu, ankraj kuvveti OLMADAN da dengede değildir (izin verilen kuvvet sıfır ya da negatif çıktı). Geometri ya da zemin parametreleri gözden geçirilmelidir.");
        // Worked case: Fi = 30 t/m and an actual force of 15 t/m give GS = 2.0, which is YETERLİ
        // against 1.5. A zero actual force gives GS = 0 and reports YETERSİZ.
        var guvenlik = gercekAnkrajKuvvetiTonM > 1e-9 ? izinVerilenAnkrajKuvveti / gercekAnkrajKuvvetiTonM : 0;
        var sonuc = guvenlik >= gerekliGs ? "YETERLİ" : "YETERSİZ";
        return new KranzSonuc(true, izinVerilenAnkrajKuvveti, reaksiyon, thetaDeg, guvenlik,
            $"Kranz (ABCD blok tam kuvvet dengesi): kayma düzlemi θ = {thetaDeg.ToString("0.#", ci)}°, " +
            $"blok ağırlığı {g.BlokAgirligiTonM.ToString("0.#", ci)} t/m, " +
            $"izin verilen ankraj kuvveti Fi = {izinVerilenAnkrajKuvveti.ToString("0.#", ci)} t/m, " +
            $"reaksiyon Qi = {reaksiyon.ToString("0.#", ci)} t/m. " +
            $"Gerçek tesir {gercekAnkrajKuvvetiTonM.ToString("0.#", ci)} t/m → " +
            $"GS = {guvenlik.ToString("0.00", ci)} (gereken {gerekliGs.ToString("0.00", ci)}) — {sonuc}. " +
            $"Kayma yüzeyi A ile B'yi birleştiren TEK bir düzlem kabul edilmiştir; çok tabakalı zeminde gerçek kritik yüzey farklı çıkabilir, o durumda toptan göçme analizi esastır.")
        { GerekliGs = gerekliGs };
    }

    public static AnkrajMetraj Metraj(RetainingWallAlternative wall)
    {
        double delgiM = 0, celikKg = 0, enjM3 = 0;
        foreach (var a in wall.Ankrajlar)
        {
            var aralik = Math.Max(0.1, a.YatayAralikM);
            var serbest = Math.Max(0, a.SerbestBoyM);
            var kok = Math.Max(0, a.KokBoyuM);
            // Drilled length per metre is (free + root) / spacing. For example, 8 + 6 m at 2 m
            // spacing gives 7 m.
            delgiM += (serbest + kok) / aralik;
            // The steel area in cm² times 1e-4 gives m². The length gets an extra 1.0 m, and the
            // density is 7850 kg/m³. For 5.6 cm², 14 m and 2 m spacing this gives 5.6e-4 × 15 ×
            // 7850 / 2 ≈ 32.97 kg.
            celikKg += Math.Max(0, a.CelikAlaniCm2) * 1e-4 * (serbest + kok + 1.0) * 7850.0 / aralik;
            // The diameter floor of 0.01 m applies only to the grout volume, not to the drilled
            // length.
            var delgiCapi = Math.Max(0.01, a.DelgiCapiM);
            // Enjeksiyon yalnız kök boyunca sayılır; serbest boy kılıflıdır.
            enjM3 += Ortak.OrtakAnkraj.KokEnjeksiyonHacmi(delgiCapi, kok) / aralik;
        }
        // A wall with no anchor rows gets an empty explanation and zero quantities.
        var gerekce = wall.Ankrajlar.Count == 0 ? string.Empty
            : $"{wall.Ankrajlar.Count} sıra ankraj, metre şeridine yatay aralıkla bölünerek. " +
              "Enjeksiyon YALNIZ kök boyunca sayıldı (serbest boy kılıflıdır, zemine yapışmaz). Çelikte başlık arkası için 1,0 m germe/kilitleme payı eklendi. Serbest boyu yetersiz sıra da metraja girer: hesaba katkı vermese de sahada imal edilir.";
        return new AnkrajMetraj(delgiM, celikKg, enjM3, gerekce);
    }

    /// <summary>Ankraj gövdesi: baş, kök başı ve kök ucu; başlık kotu duvarı kesmiyorsa çizilmez.</summary>
    public static AnkrajCizim Cizim(RetainingWallAlternative wall, RetainingAnkrajSirasi a)
    {
        var yBaslik = RetainingGeometry.WallTopY(wall) - Math.Max(0, a.DerinlikM);
        // The anchor head is placed at the right edge of the wall's horizontal cut at head level.
        var (_, sagX, kesiyor) = RetainingGeometry.YatayKesim(wall, yBaslik);
        // When the head level misses the wall, all points are the origin and Var is false, so
        // callers should check Var before drawing.
        if (!kesiyor) return new AnkrajCizim(new RPoint(0, 0), new RPoint(0, 0), new RPoint(0, 0), false);
        var teta = Math.Clamp(a.EgimDerece, 0, 60) * Math.PI / 180;
        var serbest = Math.Max(0, a.SerbestBoyM);
        var kok = Math.Max(0, a.KokBoyuM);
        var bas = new RPoint(sagX, yBaslik);
        // The slope is clamped to 0–60°. Positive slopes run the anchor rightward and downward,
        // because y decreases along it.
        var kokBasi = new RPoint(sagX + serbest * Math.Cos(teta), yBaslik - serbest * Math.Sin(teta));
        var kokUcu = new RPoint(kokBasi.X + kok * Math.Cos(teta), kokBasi.Y - kok * Math.Sin(teta));
        return new AnkrajCizim(bas, kokBasi, kokUcu, true);
    }

    /// <summary>Ankraj kuvvetinin yatay ve düşey bileşenleri (t/m); stabilite için Td, taban için öngerme kuvveti kullanılır. Serbest boy yetersizse sıfır.</summary>
    public static (double yatayTonM, double dusey) Bilesenler(AnkrajHukmu h, RetainingAnkrajSirasi a, AnkrajEtkisi etki)
    {
        // A row with insufficient free length contributes no force to either check, whatever its
        // capacity.
        if (!h.SerbestBoyYeterli) return (0, 0);
        var buyukluk = etki == AnkrajEtkisi.Stabilite ? h.StabiliteKuvvetiTonM : h.TabanKuvvetiTonM; // t/m
        var aci = Math.Clamp(a.EgimDerece, 0, 60) * Math.PI / 180;
        // Worked case: 20 t/m at 15° splits into 19.32 t/m horizontal and 5.18 t/m vertical.
        return (buyukluk * Math.Cos(aci), buyukluk * Math.Sin(aci));
    }

    /// <summary>
    /// Quantities are per metre of wall: drilling in metres, steel in kilograms, grout in cubic
    /// metres, plus the explanation text.
    /// </summary>
    public sealed record AnkrajMetraj(double DelgiM, double CelikKg, double EnjeksiyonM3, string Gerekce);
    /// <summary>
    /// Var is false when the anchor head level does not cut the wall; the points are then
    /// placeholders at the origin.
    /// </summary>
    public sealed record AnkrajCizim(RPoint Bas, RPoint KokBasi, RPoint KokUcu, bool Var);
}
