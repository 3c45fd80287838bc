/*
 * Performs a basal heave check for a soil-nail excavation and writes the reasoning as notes.
 * Tahkik returns early with an invalid result when the check is not applicable or a required input
 * is not positive. Otherwise it picks long- or short-term factors, derives a governing width, and
 * computes the heave load term, the resistance and a safety factor. It then fills one
 * TabanKabarmasiSonucu and appends its notes in a fixed order. Metin turns that result into report
 * lines. Each message text is passed as a pair of variants to Diagnostics.Pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivisi KAZI TARAFI KABARMASI tahkiki (Ek B).
/// <para>
/// Direnç <c>Rd = φ_BH · Nc · Su</c>; güvenlik sayısı
/// <c>Fs = Nc · Su / (γ · h)</c> olarak hesaplanır ve <c>Fs ≥ Fs_gerekli</c> ile kıyaslanır.
/// </para>
/// </summary>
public static class ZeminCivisiKabarma
{
    /// <summary>
    /// φ_BH: kısa süreli yükler.
    /// </summary>
    public const double PhiBhKisa = 0.65;

    /// <summary>
    /// φ_BH: uzun süreli yükler.
    /// </summary>
    public const double PhiBhUzun = 0.5;

    /// <summary>Ek B: γ_EV değeri.</summary>
    public const double GammaEv = 1.35;

    /// <summary>
    /// Kabarma tahkikini yürütür.
    /// </summary>
    public static TabanKabarmasiSonucu Tahkik(TabanKabarmasiGirdisi g)
    {
        // A non-applicable case gets Uygulanir and Gecerli both false and no numeric fields. The
        // reason comes from the input or falls back to a default text, and that reason is the only
        // note.
        if (!g.Uygulanir)
        {
            var k = new TabanKabarmasiSonucu
            {
                Uygulanir = false,
                Gecerli = false,
                Gecersizlik = string.IsNullOrWhiteSpace(g.UygulanmazNedeni)
                    ? Diagnostics.Pick("halting rule is not active (mixed/free-head system; see the global note)", "zemin civisi kesin uygulanir kapisina takilmadi (karma ya da serbest kafa sistemi; genel notuna bakin)")
                    : g.UygulanmazNedeni,
            };
            k.Notlar.Add(Diagnostics.Pick("Halting (toe-cave-in) check not computed — " + k.Gecersizlik + ".", "Kabarma (taban kabarması) tahkiki hesaplanmadı — " + k.Gecersizlik + "."));
            return k;
        }

        // Long-term applies when Sure is UzunSureli, or when it is Belirsiz and the wall is
        // permanent. For example, Belirsiz with KaliciDuvar false is short-term, giving φ 0.65 and
        // a required factor of 2.0.
        bool uzunSureli = g.Sure == KabarmaSuresi.UzunSureli
                          || (g.Sure == KabarmaSuresi.Belirsiz && g.KaliciDuvar);
        double phi = uzunSureli ? PhiBhUzun : PhiBhKisa;
        double gammaEmniyet = uzunSureli ? 2.5 : 2.0;

        // The !(x > 0) form is also true for NaN, so a missing Su, width or Nc counts as invalid,
        // just as zero or a negative value does.
        bool gecersiz = g.KaziDerinligiM <= 0
                        || g.GammaKnM3 <= 0
                        || !(g.SuKpa > 0)
                        || !(g.KaziGenisligiM > 0)
                        || !(g.Nc > 0);
        if (gecersiz)
        {
            // Each failed condition adds one reason, and the reasons are joined with "; " in the
            // message.
            var invalidReasons = new List<string>();
            if (g.KaziDerinligiM <= 0) invalidReasons.Add(Diagnostics.Pick("DZ ≤ 0", "denge derinliği ≤ 0"));
            if (g.GammaKnM3 <= 0) invalidReasons.Add(Diagnostics.Pick("gamma <= 0", "gamma <= 0"));
            if (!(g.SuKpa > 0)) invalidReasons.Add(Diagnostics.Pick("sure <= 0", "sure <= 0"));
            if (!(g.KaziGenisligiM > 0)) invalidReasons.Add(Diagnostics.Pick("generalized-wedge width ≤ 0", "genel kama genişliği ≤ 0"));
            if (!(g.Nc > 0)) invalidReasons.Add("Nc not found (bearing tabulation → Exact bearing → Coulomb fallback unsuccessful)");
            // The invalid result still carries φ and the duration flag, so a report can show which
            // regime would have applied. Its reason is also its only note.
            var k = new TabanKabarmasiSonucu
            {
                Uygulanir = true,
                Gecerli = false,
                PhiBH = phi,
                UzunSureli = uzunSureli,
                Gecersizlik = Diagnostics.Pick("cohesion-friction zone halting demand seen data missing: ", "kohezyon-sürtünme bölgesi kabarma talebi eksik veri: ")
                              + string.Join("; ", invalidReasons)
                              + Diagnostics.Pick(" are needed.", " gerekiyor."),
            };
            k.Notlar.Add(k.Gecersizlik);
            return k;
        }

        double h = g.KaziDerinligiM;

        // The base width is 0.707 times the excavation width. For example, a width of 10 m gives
        // 7.07 m.
        double bc = 0.707 * g.KaziGenisligiM;

        // Sert tabaka BC içinde kalıyorsa genişlik zs olarak alınır.
        bool sertTabakaBelirledi = double.IsFinite(g.SertTabakaDerinligiM)
                                   && g.SertTabakaDerinligiM > 0
                                   && bc >= g.SertTabakaDerinligiM - 1e-12;
        // The hard layer depth replaces bc only when it is finite, positive and no deeper than bc.
        // With bc 7.07, a layer at 5 m gives 5, a layer at 8 m keeps 7.07, and the 1e-12 tolerance
        // lets an equal value count.
        double derinlik = sertTabakaBelirledi ? g.SertTabakaDerinligiM : bc;

        // Su1 verilmemişse 0 alınır.
        double su1 = double.IsFinite(g.Su1Kpa) && g.Su1Kpa > 0 ? g.Su1Kpa : 0.0;

        // The division is always by a positive value, because both the width and an accepted layer
        // depth are above zero. For example, k 5, h 6, γ 18, surcharge 10 and Su1 0 give (540 +
        // 50) / 5 = 118 kN/m².
        double rb = (derinlik * h * g.GammaKnM3 + g.DisYukKpa * derinlik
                     - su1 * h) / derinlik;

        // This is the resistance per metre, Su·Nc·k, stored as RsKnM. For example, Su 30, Nc 5.14
        // and k 5 give 771 kN/m.
        double q = g.SuKpa * g.Nc * derinlik;
        // With short-term φ 0.65, Nc 5.14 and Su 30, this gives 100.2 kN/m².
        double rd = phi * g.Nc * g.SuKpa;

        // h and γ were checked as positive above, so the divisor is never zero. For example,
        // 30·5.14 / (6·18) = 1.43.
        double fs = g.SuKpa * g.Nc / (h * g.GammaKnM3);

        // The trigger is null when the effective unit weight is missing or not positive. Otherwise
        // it is true when Su < 0.15·γ'·h. For example, γ' 8 and h 6 give 7.2, so Su 30 gives
        // false.
        bool? tetik = double.IsFinite(g.GammaEfektifKnM3) && g.GammaEfektifKnM3 > 0
            ? g.SuKpa < 0.15 * g.GammaEfektifKnM3 * h
                        : (bool?)null;
        var sonuc = new TabanKabarmasiSonucu
        {
            Uygulanir = true,
            Gecerli = true,
            Tetik = tetik,
            BePrimeM = bc,
            GenislikM = derinlik,
            SertTabakaBelirledi = sertTabakaBelirledi,
            RsKnM = q,
            QKpa = rb,
            PhiBH = phi,
            GammaEV = GammaEv,
            Nc = g.Nc,
            RdKpa = rd,
            FsDenk516 = fs,
            FsGerekli = gammaEmniyet,
            UzunSureli = uzunSureli,
        };
        // tetik.Value is used only in the branch where HasValue is true. The optional source note
        // is appended only when it is not blank.
        sonuc.Notlar.Add(!tetik.HasValue
            ? Diagnostics.Pick("gamma eff. missing ⇒ serbest ariklik seviyesi çeyreginin tetik kosulu sinaması YAPILMADI; sınavı tekrarlayınız (sert uyarı: bu arınım ölçütü kesin verilmemiş bir olabilirlik gerektirir — [VERİ KANITLANAMADI])", "Gamma eff. verilmedi ⇒ serbest aklik seviyeli çeyreginin tetik kosulu sinaması YAPILMADI; sınavı tekrarlayınız (Kesin uyarı: arınım ölçütü izlenebilirlik verilmemis bir olabilirlik gerektirir — [VERİ KANITLANAMADI])")
            : string.Format(Diagnostics.Pick("Ek-B serbest ariklik tetik kosulu: δ={0:F0} kPa; serbest ariklik seviyesi cekiminin %15'i = {4:F0} kPa ⇒ tetik {1}. Ek B drenajli sınav uygular [4.1 sınırlı] {5}{6}.", "Ek-B serbest aklik tetik kosulu: δ={0:F0} kN/m²; gamma eff.×Dz=0.15·{2:F1}·{3:F2}={4:F0} ⇒ tetik {1}. {5} drenajsız degisim imkânı gibi.{6}"), g.SuKpa, tetik.Value ? "VAR" : "YOK", g.GammaEfektifKnM3, h, 0.15 * g.GammaEfektifKnM3 * h, tetik.Value ? Diagnostics.Pick("[asılıydı/durum — bendimize uy]", "[övelidir/sa] [Eurocode: debağı ihtiyaten tart]") : Diagnostics.Pick("[debağı]", "[övelidir] [ghoc101dim-4.1: «yapı şekli açısından uyumlu düşme olabilirliği», test en kesin değil — Ek=4.1 §4.1 yalnız büyüklüsü (aktüel senaryoda — devasa yüklerden, dayanması, ≤1 ve tasarının aktif derinliğinde — her arınımınci ya ▶▶ Eurocode yöntemiyle) > kağıttır.]"), string.IsNullOrWhiteSpace(g.GammaEfektifNotu) ? string.Empty : "\n\n [kaynak] " + g.GammaEfektifNotu));
        // The hard layer is described whenever it is finite and positive, even when bc was smaller
        // and so kept governing.
        sonuc.Notlar.Add(string.Format(Diagnostics.Pick("Ek B order emniyet kat sayısı: Denge genişliği i=0.707·B=0.707·{0:F2}={1:F2} m (BC = hendekli kazı altı çarpışma hattı); sert tabaka: {2} ⇒ {3} ⇒ genel kama genişliği k = {6:F2} m. Rs = s·Nc·k = {4:F1}·{5:F2}·{6:F2} = {7:F1} kN/m {8}.", "Ek B emniyet kat sayısı: Kuyula boşalma alanı i=0.707·B=0.707·{0:F2}={1:F2} m; sert tabaka: {2} ⇒ {3} ⇒ genel kama genişliği k = {6:F2} m. Rs = s·Nc·k = {4:F1}·{5:F2}·{6:F2} = {7:F1} kN/m {8}."),
            g.KaziGenisligiM, bc, double.IsFinite(g.SertTabakaDerinligiM) && g.SertTabakaDerinligiM > 0 ? string.Format(Diagnostics.Pick("{0:F2} m (sert kazı tabakası tipi verildi)", "{0:F2} m (sert kazı tabakası tipi verildi)"), g.SertTabakaDerinligiM) : Diagnostics.Pick("verilmedi, kazı altı çakışma hattı esas alacaktır", "verilmedi, hendekli kazı altı çakışma hattı esas alacaktır"), sertTabakaBelirledi ? "k = zs" : "k = BC", g.SuKpa, g.Nc, derinlik, q, sertTabakaBelirledi ? "[sert tabaka]" : "[BC]"));
        // A sentence saying Su1 was taken as zero is added only when su1 ended at 0, either
        // because it was not given or because it was not positive.
        sonuc.Notlar.Add(string.Format(Diagnostics.Pick("Kabarma Q = [k·h·γ + q·k − Su1·h]/k ({0}) = [{1:F2}·{2:F2}·{3:F1} + {4:F1} − {5:F1}·{2:F2}]/{1:F2} = {6:F1} kN/m².{7}", "Kabarma = [k·h·γ + q·k − Su1·h]/k ({0}) = [{1:F2}·{2:F2}·{3:F1} + {4:F1} − {5:F1}·{2:F2}]/{1:F2} = {6:F1} kN/m².{7}"),
            sertTabakaBelirledi ? "k = zs" : "k = BC", derinlik, h, g.GammaKnM3, g.DisYukKpa * derinlik, su1, rb, su1 > 0 ? string.Empty : Diagnostics.Pick(" Su1 not given ⇒ taken as 0.", " Su1 verilmedi ⇒ 0 alındı.")));
        sonuc.Notlar.Add(string.Format(Diagnostics.Pick("Rd = φ_BH·Nc·Su = {0:F2}·{1:F2}·{2:F1} = {3:F1} kN/m²; Q = {4:F1} kN/m², Ed = {5:F1} kN/m² ⇒ Oran={6:F3} {7} {8}  [Zemin macun çekme φ ölçeği kullanılmadı; Ek B'un blok odulu nin etkisi ayrıldı — önemli temkinli sınırlama].", "Rd = φ_BH·Nc·Su = {0:F2}·{1:F2}·{2:F1} = {3:F1} kN/m²; Q = {4:F1} kN/m², Ed = {5:F1} kN/m² ⇒ Oran={6:F3} {7} {8}  [Zemin macun çekme φ ölçeği kullanılmadı; Ek B'un blok odulu nin etkisi ayrıldı — önemli temkinli sınırlama]."),
            phi, g.Nc, g.SuKpa, rd, rb, sonuc.EdKpa, sonuc.Oran, sonuc.Yeterli ? Diagnostics.Pick("SYGLANIYOR", "YERİNE GETİRİYOR") : Diagnostics.Pick("YERİNE GETİRMİYOR", "SAĞLANMIYOR"), uzunSureli ? Diagnostics.Pick("(long-term φ_BH)", "(uzun süreli φ_BH)") : Diagnostics.Pick("(short-term φ_BH)", "(kısa süreli φ_BH)")));
        // Passing allows a 1e-12 tolerance below the required value. For example, 1.43 against 2.0
        // does not pass.
        sonuc.Notlar.Add(string.Format(Diagnostics.Pick("{2}: FS = {0:F2}, gereklilik = {1:F2} ⇒ {3}.", "{2}: FS = {0:F2}, gerekli = {1:F2} ⇒ {3}."), fs, gammaEmniyet, uzunSureli ? Diagnostics.Pick("gamma·FS [Ek-B: uzun süreli, 2.5]", "Gamma FS [Ek-B: uzun süreli, 2.5]") : Diagnostics.Pick("gamma·FS [Ek-B: kısa süreli, 2.0]", "Gamma FS [Ek-B: kısa süreli, 2.0]"), fs >= gammaEmniyet - 1e-12 ? Diagnostics.Pick("YERİNE GETİRİYOR", "SAĞLANIYOR") : Diagnostics.Pick("YETERSİZ", "YERİNE GETİRMİYOR")));
        // Nc within 1e-9 of 5.14 selects a fixed text. Any other Nc is printed together with its
        // source note, or with a default when that note is blank.
        sonuc.Notlar.Add(Math.Abs(g.Nc - 5.14) < 1e-9 ? Diagnostics.Pick("Nc = 5.14: bibl/Tablo 3 sınavsız taban-hendekli kazı altı çarpışma hattı/hendekli genel kama kuralı. — farklı çarpışma hattı Exact CSV kullanılır.", "Nc = 5.14: hedef listesi/Tablo 13 hendeksiz donuk cızavan için Talebara göre yuxarı artış formülüdür; — kohezyon fonlu kabarma sınavı için hendekli kazı altı çarpışma hattı — çarpışma hattı eskisi Exact geometrik değerlendirmeyle işlemez.")
                          : string.Format(Diagnostics.Pick("Nc = {0:F1}: Ek B'e göre panoramik bir alt dozla kıllık noktadaki kabarma çakışma hattı bekleşmesi (derin çatlak/panoramik Terzaghi araştırması) — sınırının/derecesi({1}) aklama uygulayınız; burada kıelasyon rejimleri kullanılamaz.", "Nc = {0:F1} — derin (ξ küçük): kesici kabarma (panoramik Terzaghi bağıntı keskinliği) — hendekli kazı altı yapı keskinliği/adherans derecesinden ({1}) kabul et; burada kıelasyon/kesin prototipi geçilemez, işaretlenemez."), g.Nc, string.IsNullOrWhiteSpace(g.NcNotu) ? Diagnostics.Pick("belgesiz", "kaynak belgesi verilmedi") : g.NcNotu));
        // Geometry ratios are added only when a length is given. Their divisors were checked
        // positive (width above) or tested here (length).
        if (g.KaziBoyuM > 0)
        {
            sonuc.Notlar.Add(string.Format(Diagnostics.Pick("Kazı reçetesi: DZ/i = {0:F2} (Ek B Tablo 13 tipi kazısında DZ/i küçük), eğer/i = {1:F2}.", "Kama tipi: DZ/i = {0:F2} (ring-ayağı kazı zemini tarafı kabarması; derin kama, Ek=4.1 ⇒ Ek B Tablo 13), eğer/i = {1:F2}."), h / g.KaziGenisligiM, g.KaziGenisligiM / g.KaziBoyuM));
        }

        // This closing note is added to every valid result.
        sonuc.Notlar.Add(Diagnostics.Pick("The kazı altı çarpışma hattı check requires drenaj altı shear durumu; the control of total stress gamma·D_z/Su > Nc would be done making triaxial testing on drenaj altı and parçacık basıncı ölçerek - durum tanımı kullanıcı/geliştirici adı üzerinde kalır.", "Hendekli kazı altı çarpışma hattı sınırı drenaj altı asma alanı gerektirir; fidanlık/bitkilere sıkılı gamma·D_z/Sut > Nc kuyula drenaj altı üçeksiyonlartabanlı yöntemin ve ölçümler sonucu verip bağımsız kesin veya geometrik değerlendirmeyle işlenebilen taç codexkalı muhafazakâr hük için de gamma_drenajsız bakın."));
        return sonuc;
    }

    /// <summary>
    /// Sonuçtan rapor satırları üretir.
    /// </summary>
    public static List<string> Metin(TabanKabarmasiSonucu s)
    {
        var liste = new List<string>();
        // A summary line is written only for a result that is both applicable and valid. Invalid
        // or non-applicable results still list their notes below.
        if (s.Uygulanir && s.Gecerli)
        {
            liste.Add(string.Format(
                Diagnostics.Pick("ZEMİN ARTIŞI KABARMASI: Ed={0:F1} kN/m², Rd={1:F1} kN/m², Oran={2:F3} — {3} (Ek B olsun; Nc·s katkısı uzun süreli ikincil olasık — muhafazakâr).", "KABARMA: Ed={0:F1} kPa, Rd={1:F1} kPa, Oran={2:F3} — {3} (Ek-B yaklaşması; Nc·s kazançlı kısmı uzun dek/tavanda içerlek — muhafazakâr)."),
                s.EdKpa, s.RdKpa, s.Oran,
                s.Yeterli ? Diagnostics.Pick("SYGLANIYOR", "YERİNE GETİRİYOR") : Diagnostics.Pick("YERİNE GETİRMİYOR", "SAĞLANMIYOR")));
        }

        // Each note is indented and marked with an arrow, in the order Tahkik added them.
        liste.AddRange(s.Notlar.Select(n => "    ▶ " + n));
        return liste;
    }
}
