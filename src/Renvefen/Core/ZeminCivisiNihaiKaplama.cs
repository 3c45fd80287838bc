/*
 * Checks a final shotcrete cladding for bending, punching and headed-stud steel, and reports each
 * result as a localized note. Missing or non-positive inputs are collected as messages first. If
 * any message exists, an invalid result is returned, carrying the bending result if that was
 * computed. Otherwise it derives punching geometry and capacity, stud areas, stud steel resistance
 * and head-proportion checks. These values go into a valid result, and the notes show each formula
 * with its numbers.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Renvefen.Core;

/// <summary>Nihai kaplama tahkiki.</summary>
public static class ZeminCivisiNihaiKaplama
{
    public static NihaiKaplamaSonucu Tahkik(
        PuskurtmeBetonKaplama kaplama,
        double tmaksKn,
        double yatayAralikM,
        double duseyAralikM,
        CiviKismiKatsayilari? katsayilar = null)
    {
        // When no final-cladding definition is attached, a default-constructed one is used, so the
        // checks below run against its default values instead of throwing.
        var n = kaplama.Nihai ?? new NihaiKaplamaTanimi();
        double h = kaplama.KaliciKalinlikM;
        var notlar = new List<string>();
        double fck = ZeminCivisiTasarim.FckOku(n.BetonSinifi);
        var hasir = HasirKatalogu.Oku(n.HasirTanimi, n.HasirBoyunaDusey);
        if (!(h > 0.0))
        {
            notlar.Add(Diagnostics.Pick("Behind the cladding face, a positive cast thickness for the final cladding must be entered.",
                @"Ürün arkasında nihai kaplama için pozitif bir dökülmüş kalınlık girilmelidir."));
        }
        if (!double.IsFinite(fck)) notlar.Add(Diagnostics.Pick("Normal-weight concrete class is outside the 0.5 mm table bounds.", @"Normal ağırlıklı beton sınıfı 0,5 mm tablo sınırları dışında."));
        // The catalogue error text is appended in parentheses only when a screen was actually
        // entered but rejected; an empty selection gets just the base message.
        if (!hasir.Gecerli) notlar.Add(Diagnostics.Pick("A steel screen size must be selected for the final cladding.", @"Nihai kaplama için çelik saçma boyu seçilmelidir.") + (hasir.Bos ? string.Empty : " (" + hasir.Hata + ")"));
        if (n.SaplamaSayisi <= 0) notlar.Add(Diagnostics.Pick("At least one heading row (NSap) is needed for anchorage.", @"Dayanım için en az bir başlık sırası (NSap) gerekiyor."));
        if (n.SaplamaGovdeCapiMm <= 0.0) notlar.Add(Diagnostics.Pick("A positive heading shank diameter is required.", @"Pozitif bir başlık gövde çapı gereklidir."));
        if (n.SaplamaBasCapiMm <= 0.0) notlar.Add(Diagnostics.Pick("A positive heading-head diameter is required.", @"Pozitif bir başlık baş çapı gereklidir."));
        if (n.SaplamaBoyuMm <= 0.0) notlar.Add(Diagnostics.Pick("A positive heading length is required.", @"Pozitif bir başlık boyu gereklidir."));
        if (n.SaplamaBasKalinligiMm <= 0.0) notlar.Add(Diagnostics.Pick("A positive cladding-side head thickness is required.", @"Pozitif bir kaplama tarafı baş kalınlığı gereklidir."));
        if (n.SaplamaFyMpa <= 0.0) notlar.Add(Diagnostics.Pick("A positive heading steel yield strength is required.", @"Pozitif bir başlık çelik akma dayanımı gereklidir."));
        if (n.SaplamaAraligiMm <= 0.0) notlar.Add(Diagnostics.Pick("A positive heading spacing Lh is required.", @"Pozitif bir başlık aralığı Lh gereklidir."));
        if (kaplama.PlakaKalinligiMm <= 0.0) notlar.Add(Diagnostics.Pick("Relief slab thickness cannot be negative.", @"Yardım plağı kalınlığı negatif olamaz."));
        if (!(tmaksKn > 0.0)) notlar.Add(Diagnostics.Pick("The combined ultimate heading load Tmaks must be positive.", @"Birleşik nihai başlık yükü Tmaks pozitif olmalıdır."));
        // Stays null unless every input the bending check needs is usable, so both the invalid and
        // valid results may carry a null bending result.
        KaplamaSonucu? eg = null;
        var g0 = new KaplamaGirdisi
        {
            KalinlikM = h,
            FckMpa = double.IsFinite(fck) ? fck : 0.0,
            PasPayiMm = n.PasPayiMm,
            PlakaKenarM = kaplama.PlakaKenarM,
        };
        g0.HasirUygula(hasir);
        // Spacings are not validated into the message list, so this gate alone keeps non-positive
        // spacings away from the head-force definition.
        if (h > 0.0 && double.IsFinite(fck) && tmaksKn > 0.0 && yatayAralikM > 0.0 && duseyAralikM > 0.0)
        {
            g0.ZimbalamayiTuret();
            eg = ZeminCivisiTahkik.Kaplama(
                g0,
                BaslikKuvvetiTanimi.Kdyy(yatayAralikM, duseyAralikM),
                tmaksKn,
                yatayAralikM,
                duseyAralikM);
        }
        // Any collected message aborts the remaining checks; the messages are joined with
        // semicolons into one sentence after a localized prefix.
        if (notlar.Count > 0)
        {
            return new NihaiKaplamaSonucu
            {
                Gecerli = false,
                Egilme = eg,
                KalinlikM = h,
                Gecersizlik = Diagnostics.Pick("The final cladding check could not be carried out: ", @"Nihai kaplama tahkiki yapılamadı: ") + string.Join("; ", notlar) + Diagnostics.Pick(".", @"."),
            };
        }
        // Punching cone height in mm: stud length plus relief plate thickness minus head
        // thickness, e.g. 100 + 10 − 8 = 102 mm.
        double hcMm = n.SaplamaBoyuMm + kaplama.PlakaKalinligiMm - n.SaplamaBasKalinligiMm;
        // With spacing 150 mm and Hc 102 mm, Dc = min(252, 204) = 204 mm.
        double dcMm = System.Math.Min(n.SaplamaAraligiMm + hcMm, 2.0 * hcMm); // Dc, 2.Hc'yi aşamaz
        // Reaching here with non-positive spacings means the gated branch was skipped, so punching
        // resistance must still be derived before it is read.
        if (!(yatayAralikM > 0.0 && duseyAralikM > 0.0)) g0.ZimbalamayiTuret();
        double dayanim = g0.ZimbalamaDayanimiMpa;
        // MPa times mm² gives newtons, so dividing by 1000 yields kN; e.g. π·204·102·σ/1000.
        double kapasiteKn = System.Math.PI * dcMm * hcMm * dayanim / 1000.0;
        double yukKn = tmaksKn;
        double ab = System.Math.PI * n.SaplamaGovdeCapiMm * n.SaplamaGovdeCapiMm / 4.0;
        double ah = System.Math.PI * n.SaplamaBasCapiMm * n.SaplamaBasCapiMm / 4.0;
        // Total stud steel resistance in kN: count × shank area × yield strength / 1000.
        double rfh = n.SaplamaSayisi * ab * n.SaplamaFyMpa / 1000.0;
        // A default coefficient set is used when none is passed.
        double gammaS = (katsayilar ?? new CiviKismiKatsayilari()).GammaSEtkin;
        // The 1e-9 tolerance keeps exact equality from failing on rounding; e.g. a 16 mm shank
        // gives Ab ≈ 201.06 mm², so a 25.4 mm head (Ah ≈ 506.71 mm²) passes the 502.65 mm² limit.
        bool basOlcu = ah >= 2.5 * ab - 1e-9;
        // Head thickness must be at least half the head's radial overhang, (head diameter − shank
        // diameter)/2, with the same tolerance.
        bool basKalinlik = n.SaplamaBasKalinligiMm >= 0.5 * (n.SaplamaBasCapiMm - n.SaplamaGovdeCapiMm) - 1e-9;
        var s = new NihaiKaplamaSonucu
        {
            Gecerli = true,
            Egilme = eg,
            KalinlikM = h,
            HcMm = hcMm,
            DcMm = dcMm,
            ZimbalamaDayanimiMpa = dayanim,
            ZimbalamaKapasitesiKn = kapasiteKn,
            ZimbalamaYukuKn = yukKn,
            SaplamaSayisi = n.SaplamaSayisi,
            SaplamaAsMm2 = ab,
            SaplamaAhMm2 = ah,
            RfhKn = rfh,
            GammaS = gammaS,
            SaplamaYukuKn = tmaksKn,
            BasAlaniYeterli = basOlcu,
            BasKalinligiYeterli = basKalinlik,
        };
        s.Notlar.Add(string.Format(Diagnostics.Pick("Cast thickness h = {0} m (field-controlled), normal-weight concrete {1}: fck = {2:0.#} MPa (EN 206 Tablo 11). Screen {3} (As,v = {4} mm²/m; As,h = {5} mm²/m); pitch concrete cover c = {6} mm. Silo note: σt,prob = 0.40·fck (proposed) and σt,prob = 0.57·fck (final cladding). Combined ultimate heading load Tmaks = {7} kN (ΣTd; Tdy, Tdğ fm are added individually and not duplicated).", @"Dökme kalınlık h = {0} m (saha-denetimli), normal ağırlıklı beton {1}: fck = {2:0.#} MPa (EN 206 Tablo 11). Saçma {3} (As,v = {4} mm²/m; As,h = {5} mm²/m); paket betonu sıva payı c = {6} mm. Silo notu: σt,prob = 0,40·fck (önerilen) ve σt,prob = 0,57·fck (son kaplama). Birleşik nihai başlık yükü Tmaks = {7} kN (ΣTd; Tdy ve Tdğ gerektiğinde ayrı ayrı eklenir, yinelenmez)."),
                h, n.BetonSinifi, fck, string.Format(CultureInfo.InvariantCulture, "{0} ({1:0}; {2:0})", g0.HasirAdi, g0.HasirAsDuseyMm2PerM, g0.HasirAsYatayMm2PerM), n.PasPayiMm, tmaksKn));
        s.Notlar.Add(string.Format(Diagnostics.Pick("Punching: Hc = {0} + {1} − {2} = {3} mm; Dc = min({4}; {5}) = {6} mm; punching resistance = {7} MPa; capacity π·Dc·Hc·σ = {8} kN; load = {9} kN.", @"Zımbalama: Hc = {0} + {1} − {2} = {3} mm; Dc = min({4}; {5}) = {6} mm; zımbalama dayanımı = {7} MPa; kapasite π·Dc·Hc·σ = {8} kN; yük = {9} kN."),
                n.SaplamaBoyuMm, kaplama.PlakaKalinligiMm, n.SaplamaBasKalinligiMm, hcMm, n.SaplamaAraligiMm + hcMm, 2.0 * hcMm, dcMm, dayanim, kapasiteKn, yukKn));
        s.Notlar.Add(string.Format(Diagnostics.Pick("Heading steel: NSap = {0}, As = {1} mm², fy = {2} MPa → RFH = {3} kN; RFH/γs = {4} kN (γs = {5}); Tmaks = {6} kN.", @"Başlık çeliği: NSap = {0}, As = {1} mm², fy = {2} MPa → RFH = {3} kN; RFH/γs = {4} kN (γs = {5}); Tmaks = {6} kN."),
                n.SaplamaSayisi, ab, n.SaplamaFyMpa, rfh, rfh / System.Math.Max(gammaS, 1e-9), gammaS, tmaksKn));
        s.Notlar.Add(string.Format(Diagnostics.Pick("Nail-head area Ah = {0} mm² ≥ 2.5·As = {1} mm² → {2}; head thickness T = {3} mm ≥ 0.5·(Ah − Ab)ov = {4} mm → {5}. Silo also requires the nail's exposed length to be embedded in concrete; this definition-sketch script does not infer that installation quantity silently.", @"Çivi başı alanı Ah = {0} mm² ≥ 2,5·As = {1} mm² → {2}; baş kalınlığı T = {3} mm ≥ 0,5·(Ah − Ab)ov = {4} mm → {5}. Silo ayrıca çivi açıkta bırakılan boyunun betonla kapanmış olmasını ister; bu tanım taslağı betonzippy bu kurulum niceliğini sessizce çıkarmaz."),
                ah, 2.5 * ab, basOlcu ? Diagnostics.Pick("adequate", @"yeterli") : Diagnostics.Pick("NOT adequate", @"yetersiz"), n.SaplamaBasKalinligiMm, 0.5 * (n.SaplamaBasCapiMm - n.SaplamaGovdeCapiMm), basKalinlik ? Diagnostics.Pick("adequate", @"yeterli") : Diagnostics.Pick("NOT adequate", @"yetersiz")));
        s.Notlar.Add(HasirKatalogu.KabulMetni(n.HasirBoyunaDusey));
        // h is in metres and converted to mm; the note is added when stud length plus plate
        // thickness exceeds cast thickness minus 50.8 mm, and it does not make the result invalid.
        if (n.SaplamaBoyuMm + kaplama.PlakaKalinligiMm > h * 1000.0 - 50.8 + 1e-9)
        {
            s.Notlar.Add(Diagnostics.Pick("To satisfy its own heading head length + its own relief plate thickness < own cast thickness − 50.8 mm condition, the solution must be re-established by the user from the SiMBETON / Silo data.", @"Kendi başlık boyu + kendi yardım plağı kalınlığı < kendi dökme kalınlığı − 50,8 mm koşulunu sağlayabilmek için çözüm SiMBETON/Silo verileriyle kullanıcı tarafından tekrar kurulmalıdır."));
        }
        return s;
    }
}
