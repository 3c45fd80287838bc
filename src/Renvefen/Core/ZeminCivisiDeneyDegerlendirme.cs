
/*
 * Evaluates soil-nail pullout test records, then summarises a set of them into characteristic and
 * design friction values. Degerlendir checks a single record and groups its readings into load
 * steps. It finds the first step that fails each criterion, takes the ultimate load as the
 * smallest of these candidates, and converts that load into a bond stress over π·D·L. Takim runs
 * Degerlendir over every record and keeps only valid Kd results that have a finite τ. From those
 * it derives the average, the lowest, the characteristic and the design values. TabakayaAktar
 * copies the chosen τ into a SihirbazTabakasi, and Metin turns a set result into report lines; the
 * two classes at the end carry the inputs and the init-only result of a base-sliding check.
 */
namespace Renvefen.Core;

/// <summary>
/// Zemin çivisi çekme deneyi sonuçlarının değerlendirmesi.
/// <para>Her yük kademesinde deplasman farkı ve krip değeri bulunur; P_ult = min(en büyük yük, P_Δ, P_Kip);
/// τ_bu = P_ult/(π·D·L).</para>
/// </summary>
public static class ZeminCivisiDeneyDegerlendirme
{

    /// <summary>Çivi çubuğu elastisite modülü (N/mm²).</summary>
    public const double CelikEMpa = 200000.0;
    /// <summary>
    /// Returns an invalid result at once when the record has no diameter, no root length or fewer
    /// than two readings. Otherwise it builds the steps, the candidate loads, τbu, the optional
    /// acceptance decision and one or two notes.
    /// </summary>
    public static CekmeDeneyiSonucu Degerlendir(CekmeDeneyiKaydi k)
    {
        // All reasons are collected first so that a single rejection message lists every missing
        // input together.
        var gecersizlik = new List<string>();
        // The negated comparison rejects NaN as well as zero and negative values.
        if (!(k.DelgiCapiM > 0)) gecersizlik.Add("çivi çapı girilmedi");
        if (!(k.KokBoyuM > 0)) gecersizlik.Add("kök boyu girilmedi");
        if (k.Okumalar.Count < 2) gecersizlik.Add(Diagnostics.Pick(
            "at least two load records (first one at zero load) are required",
            "en az iki yük kaydı (ilki sıfır yükte) gerekir"));
        if (gecersizlik.Count > 0)
        {
            // The rejected result keeps its name and type so that Metin can still label it.
            var boş = new CekmeDeneyiSonucu
            {
                Ad = k.Ad,
                Tur = k.Tur,
                Gecerli = false,
                Gecersizlik = Diagnostics.Pick("Test rejected: ", "Deney geçersiz: ") + string.Join("; ", gecersizlik) + ".",
            };
            // The reason is also stored as a note, so a caller that reads only Notlar still sees
            // why the test was rejected.
            boş.Notlar.Add(boş.Gecersizlik);
            return boş;
        }

        // The maximum is taken over every reading, not per step, and is the upper bound for P_ult.
        var enBuyukYuk = k.Okumalar.Max(o => o.YukKn);
        var gruplar = new List<List<DeneyOkumasi>>();
        foreach (var o in k.Okumalar)
        {
            // A new step starts whenever a reading's load differs by more than 1e-9 from the first
            // reading of the current step. Only consecutive readings merge, so loads
            // 0,0,50,50,100,50 give the steps [0,0], [50,50], [100] and [50].
            if (gruplar.Count == 0 || Math.Abs(gruplar[^1][0].YukKn - o.YukKn) > 1e-9)
                gruplar.Add(new List<DeneyOkumasi>());
            gruplar[^1].Add(o);
        }

        var kademeler = new List<DeneyKademeSonucu>();
        foreach (var grup in gruplar)
        {
            // The step's displacement difference is taken between its last two readings; a step
            // with one reading gets NaN.
            var delta = grup.Count >= 2 ? Math.Abs(grup[^1].DeplasmanMm - grup[^2].DeplasmanMm) : double.NaN;
            // Readings at time zero are skipped because they cannot appear in a logarithmic time
            // ratio.
            var ilk = grup.FirstOrDefault(o => o.ZamanDk > 1e-12);
            var son = grup[^1];
            // Creep is the displacement change per log-cycle of time. For example, 10.0 mm at 1
            // min and 10.4 mm at 10 min give 0.4/log10(10) = 0.4 mm. It is NaN when there is no
            // positive-time reading or the last reading is not later than that one.
            var krip = ilk != null && son.ZamanDk > ilk.ZamanDk + 1e-12
                ? Math.Abs(son.DeplasmanMm - ilk.DeplasmanMm) / Math.Log10(son.ZamanDk / ilk.ZamanDk)
                : double.NaN;
            kademeler.Add(new DeneyKademeSonucu
            {
                YukKn = grup[0].YukKn,
                DeltaMm = delta,
                KripMm = krip,
                SonDeplasmanMm = son.DeplasmanMm,
            });
        }

        // NaN means the criterion never failed; each value is set only once, at the first failing
        // step, as reported by DeltaSaglandi and KripSaglandi.
        var pres = double.NaN; var pcr = double.NaN; var pcrOnceki = double.NaN;
        for (var i = 0; i < kademeler.Count; i++)
        {
            var s = kademeler[i];
            if (double.IsNaN(pres) && !s.DeltaSaglandi) pres = s.YukKn;
            if (double.IsNaN(pcr) && !s.KripSaglandi)
            {
                // When the very first step fails creep, there is no earlier step, so pcrOnceki
                // stays NaN.
                pcr = s.YukKn;
                // Krip ölçütünün sağlanamadığı kademeden bir önceki yük kademesi.
                pcrOnceki = i > 0 ? kademeler[i - 1].YukKn : double.NaN;
            }
        }

        // P_ult starts at the largest load and is lowered only by the candidates that were
        // reached. For example, max 120 kN with P_Δ = 100 kN and no P_Kip gives 100 kN.
        var pult = enBuyukYuk;
        if (double.IsFinite(pres)) pult = Math.Min(pult, pres);
        if (double.IsFinite(pcr)) pult = Math.Min(pult, pcr);

        // For example, 100 kN with D = 0.1 m and L = 3 m gives 100/(π·0.1·3) ≈ 106.1 kPa.
        var tauBu = pult / (Math.PI * k.DelgiCapiM * k.KokBoyuM); // kN/m² = kPa
        // LastOrDefault picks the later step when the maximum load is held in more than one step.
        var sonGecerliKademe = kademeler.LastOrDefault(s => Math.Abs(s.YukKn - enBuyukYuk) < 1e-9);

        // Serbest boyun elastik uzamasının %80'i olarak en az kalıcı uzama sınırı [kN, m, mm²].
        var deltaNMin = k.SerbestBoyM > 0 && k.DonatiAlaniMm2 > 0
            ? 0.8 * enBuyukYuk * 1000.0 * k.SerbestBoyM * 1000.0 / (CelikEMpa * k.DonatiAlaniMm2)
            : double.NaN;
        // ΔN is the last displacement recorded in the maximum-load step, and NaN when no such step
        // is found.
        var deltaN = sonGecerliKademe?.SonDeplasmanMm ?? double.NaN;
        bool? kabul = null;
        // A decision is made only for Kd tests or when the minimum elongation limit exists;
        // otherwise Kabul stays null and no second note is written. For example, 100 kN, a free
        // length of 2 m and 500 mm² give 0.8·100·1000·2000/(200000·500) = 1.6 mm.
        if (k.Tur == CiviDeneyTuru.Kd || double.IsFinite(deltaNMin))
        {
            // A missing maximum-load step does not count against creep.
            var kripTam = sonGecerliKademe == null || sonGecerliKademe.KripSaglandi;
            // Without a limit, elongation passes; with a limit, ΔN must be finite and must not
            // fall below the limit by more than 1e-9.
            var deltaYeterli = !double.IsFinite(deltaNMin)
                || (double.IsFinite(deltaN) && deltaN >= deltaNMin - 1e-9);
            kabul = kripTam && deltaYeterli;
        }

        // NaN fields in the valid result mean "not reached" or "not computed", and the notes below
        // print them that way.
        var sonuc = new CekmeDeneyiSonucu
        {
            Ad = k.Ad,
            Tur = k.Tur,
            Gecerli = true,
            EnBuyukYukKn = enBuyukYuk,
            PresKn = pres,
            PcrKn = pcr,
            PcrOncekiKn = pcrOnceki,
            PultKn = pult,
            TauBuKpa = tauBu,
            EnBuyukYukteKripMm = sonGecerliKademe?.KripMm ?? double.NaN,
            DeltaNMinMm = deltaNMin,
            DeltaNMm = deltaN,
            Kabul = kabul,
        };
        sonuc.Kademeler.AddRange(kademeler);
        // The unreached P_Δ or P_Kip is written as text instead of a number, and the failed-step
        // suffix appears only when pcrOnceki is finite.
        sonuc.Notlar.Add(string.Format(
            Diagnostics.Pick(
                "{0} ({1}): max. load {2:F1} kN, P_Δ = {3}, P_Kip = {4}{5}, ult. pullout = {6:F1} kN; D = {7:F3} m, L = {8:F3} m → τbu = {9:F1} kPa.",
                "{0} ({1}): en büyük yük {2:F1} kN, P_Δ = {3}, P_Kip = {4}{5}, P_ult = {6:F1} kN; D = {7:F3} m, L = {8:F3} m → τbu = {9:F1} kPa."),
            string.IsNullOrWhiteSpace(k.Ad) ? "—" : k.Ad,
            k.Tur == CiviDeneyTuru.Kd ? "Kripli" : "Kripsiz",
            enBuyukYuk,
            double.IsFinite(pres) ? pres.ToString("F1") + " kN" : Diagnostics.Pick("not reached", "kademe yok"),
            double.IsFinite(pcr) ? pcr.ToString("F1") + " kN" : Diagnostics.Pick("not reached", "kademe yok"),
            double.IsFinite(pcrOnceki) ? string.Format(Diagnostics.Pick(" (pull-out failed during the {0:F1} kN step)", " (pullout {0:F1} kN kademesinde bozuldu)"), pcrOnceki) : string.Empty,
            pult, k.DelgiCapiM, k.KokBoyuM, tauBu));
        if (kabul.HasValue)
        {
            // Written only when a decision exists; the elongation part is added only when the
            // limit is finite.
            sonuc.Notlar.Add(string.Format(
                Diagnostics.Pick(
                    "For the creep class, the tail elastic length at the final step is {0} mm; the sampled uncreeped region up to the pin-lock point must also be inspected{1}; decision: {2}.",
                    "Kripli sınıfta son kademedeki kuyruk elastik boyu {0} mm'dir; pim kilidine kadar olan örneklenmiş kripsiz bölge ayrıca incelenmiştir{1}; karar: {2}."),
                double.IsFinite(sonuc.EnBuyukYukteKripMm) ? sonuc.EnBuyukYukteKripMm.ToString("F1") + " mm" : Diagnostics.Pick("none", "yok"),
                double.IsFinite(deltaNMin) ? string.Format(Diagnostics.Pick(" (KibrisEN: DeltaN,min = {0:F1} mm, DeltaN = {1:F1} mm)", " (KibrisEN: DeltaN,min = {0:F1} mm, DeltaN = {1:F1} mm)"), deltaNMin, deltaN) : string.Empty,
                kabul.Value ? Diagnostics.Pick("acceptable", "kabul edilebilir") : Diagnostics.Pick("insufficient", "yetersiz")));
        }
        return sonuc;
    }

    /// <summary>
    /// Deney takımının karakteristik ve tasarım sürtünme değerlerini belirler.
    /// Esas τ, ortalama (ksi = 1,3) veya en düşük (ksi = 1,1) kripli deney sonucudur; τ_bk = τ/ksi.
    /// İri daneli zeminde γ = 1,3, orta/yüksek plastik zeminde γ = 1,7 ile τ_bd = τ_bk/γ;
    /// τ_Dd = τ/(ksi·γ_D).
    /// </summary>
    public static DeneyDegerlendirmeSonucu Takim(
        IEnumerable<CekmeDeneyiKaydi> kayitlar,
        DeneyKsiEsasi esas = DeneyKsiEsasi.EnDusukSonuc,
        DeneyZeminSinifi zemin = DeneyZeminSinifi.Secilmedi,
        double gammaD = 2.0)
    {
        // Every record is evaluated and kept in Deneyler, but only valid Kd results with a finite
        // τbu feed the statistics.
        var sonuclar = kayitlar.Select(Degerlendir).ToList();
        var tauValues = sonuclar.Where(s => s.Gecerli && s.Tur == CiviDeneyTuru.Kd && double.IsFinite(s.TauBuKpa))
            .Select(s => s.TauBuKpa).ToList();
        // Both values are NaN when no test qualifies, and so are every value derived from them.
        var ortalama = tauValues.Count > 0 ? tauValues.Average() : double.NaN;
        var enDusuk = tauValues.Count > 0 ? tauValues.Min() : double.NaN;
        // ksi is 1.3 only for the average basis; any other basis, including the default, uses 1.1
        // with the lowest τ.
        var ksi = esas == DeneyKsiEsasi.Ortalama ? 1.3 : 1.1;
        var esasTau = esas == DeneyKsiEsasi.Ortalama ? ortalama : enDusuk;
        // For example, τ values of 100 and 120 kPa on the average basis give 110/1.3 ≈ 84.6 kPa.
        var tauBk = esasTau / ksi;
        // An unselected soil class leaves γ as NaN, so TauBdKpa also becomes NaN instead of an
        // error.
        var gammaRb = zemin switch
        {
            DeneyZeminSinifi.KabaDaneli => 1.3,
            DeneyZeminSinifi.OrtaYuksekPlastik => 1.7,
            _ => double.NaN,
        };
        // TauDB332Kpa does not depend on the soil class. For example, the lowest τ of 100 kPa with
        // ksi 1.1 and the default γ_D of 2 gives 100/2.2 ≈ 45.5 kPa.
        var s = new DeneyDegerlendirmeSonucu
        {
            KbdSayisi = tauValues.Count,
            OrtalamaTauBuKpa = ortalama,
            EnKucukTauBuKpa = enDusuk,
            Esas = esas,
            Ksi = ksi,
            EsasTauBuKpa = esasTau,
            TauBkKpa = tauBk,
            GammaRb = gammaRb,
            TauBdKpa = double.IsFinite(gammaRb) ? tauBk / gammaRb : double.NaN,
            GammaD = gammaD,
            TauDB332Kpa = esasTau / (ksi * gammaD),
            Zemin = zemin,
        };
        s.Deneyler.AddRange(sonuclar);

        // With no qualifying test, the result is returned with a single note and NaN values, and
        // the summary notes are skipped.
        if (tauValues.Count == 0)
        {
            s.Notlar.Add(Diagnostics.Pick(
                "There is no valid creep-pullout (KBD) test in the set; sustainable test is verified first.",
                "Takımda geçerli bir kripli çekme (KBD) deneyi yok; sürdürülebilir deney ilk olarak doğrulanır."));
            return s;
        }

        s.Notlar.Add(string.Format(
            Diagnostics.Pick(
                "Set of {0} KBD test(s): average τbu = {1:F1} kPa, lowest τbu = {2:F1} kPa.",
                "{0} kbd deneyli takım: ortalama τbu = {1:F1} kPa, en düşük τbu = {2:F1} kPa."),
            tauValues.Count, ortalama, enDusuk));
        // When γ is NaN, the τbd text gives guidance instead of a computed value.
        s.Notlar.Add(string.Format(
            Diagnostics.Pick(
                "Evaluation basis: {3} = {0:F1} kPa; ksi = {1:F1}; τbk = {2:F1} kPa; τbd = {4}.",
                "Esas seçimi: {3} = {0:F1} kPa; ksi = {1:F1}; τbk = {2:F1} kPa; τbd = {4}."),
            esasTau, ksi, tauBk,
            esas == DeneyKsiEsasi.Ortalama ? Diagnostics.Pick("average", "ortalama") : Diagnostics.Pick("lowest", "en düşük"),
            double.IsFinite(gammaRb)
                ? string.Format("{0:F1}/{1} = {2:F1} kPa", tauBk, gammaRb, tauBk / gammaRb)
                : Diagnostics.Pick(
                    "not computed (if the class is kivamlı, γm = 1.7 → τbd = τbk/1.7; in the SLIDE 6 sandy examples 1.3 applies)",
                    "hesaplanmadı (sınıf kıvamlı ise γm = 1,7 → τbd = τbk/1,7; SLIDE 6 kumlu örneklerde 1,3 uygulanmıştır)")));
        s.Notlar.Add(string.Format(
            Diagnostics.Pick(
                "Design friction, also defined in ISSD/20: τDd = τ_Db/(ksi·γ_D) = {0:F1}/({1:F1}·{2:F2}) = {3:F1} kPa.",
                "Çekme güvenlik kıyaslaması için ISSD/20'de de tanımlanan tasarım sürtünmesi τDd = τ_Db/(ksi·γ_D) = {0:F1}/({1:F1}·{2:F2}) = {3:F1} kPa."),
            esasTau, ksi, gammaD, s.TauDB332Kpa));
        return s;
    }

    /// <summary>
    /// Takım değerlendirmesinin esas τbu değerini, deney kaynağı olarak sihirbaz tabakasına aktarır.
    /// Esas değer geçerli değilse hiçbir şey değiştirmez.
    /// </summary>
    public static bool TabakayaAktar(SihirbazTabakasi t, DeneyDegerlendirmeSonucu s)
    {
        // NaN, infinite, zero and negative values are all refused, and the layer is left
        // untouched.
        if (!double.IsFinite(s.EsasTauBuKpa) || s.EsasTauBuKpa <= 0)
            return false;
        // The layer receives the basis τbu together with the basis and soil class that produced
        // it, and is marked as test-sourced.
        t.TauBuKpa = s.EsasTauBuKpa;
        t.Kaynak = QsKaynagi.Deney;
        t.DeneyKsi = s.Esas;
        t.DeneyZemini = s.Zemin;
        t.KaynakNotu = string.Format(
            Diagnostics.Pick(
                "{0} valid KBD test(s) summarized as characteristic design friction ({1}); summary τbk = {2:F1} kPa.",
                "{0} geçerli kbd deneyi takımın karakteristik tasarım sürtünmesi olarak özetlendi ({1}); özet τbk = {2:F1} kPa."),
            s.KbdSayisi,
            s.Esas == DeneyKsiEsasi.Ortalama ? Diagnostics.Pick("average", "ortalama") : Diagnostics.Pick("lowest", "en düşük"),
            s.EsasTauBuKpa);
        return true;
    }

    /// <summary>Panelde ve raporda gösterilecek değerlendirme cümlelerini üretir.</summary>
    public static List<string> Metin(DeneyDegerlendirmeSonucu s)
    {
        // The report always opens with the fixed quality-class table, even when the set has no
        // tests.
        var satirlar = new List<string>
        {
            Diagnostics.Pick("Quality classes of tabanda kaymaya uygunluk (ISSD/7):\n  0,70 ≥ τDd ≥ 0,60 → IYI (γD = 1,1)\n  0,60 > τDd ≥ 0,50 → ORTA (1,3)\n  0,50 > τDd ≥ 0,40 → ORTA (1,5)\n  0,40 > τDd ≥ 0,30 → ZAYIF (1,7)",
                "Tabanda kaymaya uygunluk kalite sınıfları (ISSD/7):\n  0,70 ≥ τDd ≥ 0,60 → IYI (γD = 1,1)\n  0,60 > τDd ≥ 0,50 → ORTA (1,3)\n  0,50 > τDd ≥ 0,40 → ORTA (1,5)\n  0,40 > τDd ≥ 0,30 → ZAYIF (1,7)"),
        };
        // One line is written for each evaluated test; a rejected test shows only its name and the
        // rejection reason.
        foreach (var d in s.Deneyler)
        {
            // The decision column shows a dash when no decision was made for that test.
            satirlar.Add(d.Gecerli
                ? string.Format(
                    "{0} ({1}): en büyük yük {2:F1} kN (P_Δ {3}, P_Kip {4}, P_ult {5:F1} kN) → τbu = {6:F1} kPa [{7}].",
                    string.IsNullOrWhiteSpace(d.Ad) ? "—" : d.Ad,
                    d.Tur == CiviDeneyTuru.Kd ? "Kripli" : "Kripsiz",
                    d.EnBuyukYukKn,
                    double.IsFinite(d.PresKn) ? d.PresKn.ToString("F1") : "—",
                    double.IsFinite(d.PcrKn) ? d.PcrKn.ToString("F1") : "—",
                    d.PultKn, d.TauBuKpa,
                    !d.Kabul.HasValue ? "—" : d.Kabul.Value ? Diagnostics.Pick("KABUL", "KABUL") : Diagnostics.Pick("RED", "RED"))
                : "Deney " + d.Ad + ": " + d.Gecersizlik);
        }

        // Notes of rejected tests are skipped here because their reason is already printed above;
        // the set's own notes follow.
        satirlar.AddRange(s.Deneyler.SelectMany(d => d.Gecerli ? (IEnumerable<string>)d.Notlar : new List<string>())
            .Select(n => "Değerlendirme: " + n));
        satirlar.AddRange(s.Notlar.Select(n => "Değerlendirme: " + n));
        return satirlar;
    }
}

/// <summary>
/// Zemin çivisi tabanda kaymaya karşı duraylılık girdileri.
/// </summary>
public sealed class TabandaKaymaGirdisi
{
    /// <summary>Kazı derinliği (m).</summary>
    public double KaziDerinligiM { get; set; }

    /// <summary>Blok genişliği L (m).</summary>
    public double BlokGenisligiM { get; set; }

    /// <summary>Blok zemini birim hacim ağırlığı γ (kN/m³).</summary>
    public double BlokGammaKnM3 { get; set; }

    /// <summary>Arkadaki zemin birim hacim ağırlığı γ (kN/m³).</summary>
    public double ArkaGammaKnM3 { get; set; }

    /// <summary>Aktif itki katsayısı K_a.</summary>
    public double Ka { get; set; }

    /// <summary>Arkadaki zeminin iç sürtünme açısı φ (°).</summary>
    public double ArkaPhiDerece { get; set; }

    /// <summary>Taban zeminin iç sürtünme açısı φ (°).</summary>
    public double TabanPhiDerece { get; set; }

    /// <summary>Taban zeminin kohezyonu c (kPa).</summary>
    public double TabanKohezyonKpa { get; set; }

    /// <summary>Sürşarj (kPa).</summary>
    public double SurarjKpa { get; set; }

    /// <summary>Deprem katsayısı k_h.</summary>
    public double Kh { get; set; }

    /// <summary>Kısmi esas uygulanıp uygulanmadığı.</summary>
    public bool KismiEsas { get; set; }

    /// <summary>Gerekli güvenlik sayısı.</summary>
    public double GerekliGuvenlik { get; set; } = 1.50;

    /// <summary>Duvar yüz eğimi (dikey = 0).</summary>
    public double YuzEgimiDerece { get; set; }

    /// <summary>Arkadaki zeminin eşdeğer eğim açısı β_eq (°).</summary>
    public double ArkaEgimEsdegerDerece { get; set; }

    /// <summary>β_eq açıklayan not — rapora taşınır.</summary>
    public string ArkaEgimNotu { get; set; } = string.Empty;

    /// <summary>Uygulanan tabanda kayma yöntemi.</summary>
    public KaymaKaYontemi KaYontemi { get; set; }

    /// <summary>Sürşarjın türü.</summary>
    public LoadKind SursarjTuru { get; set; } = LoadKind.Variable;

    /// <summary>Sürşarjın blok üzerindeki genişliği (m); NaN ise girilmemiştir.</summary>
    public double SursarjBlokUstuGenislikM { get; set; } = double.NaN;

    /// <summary>Proje deprem düzeyi.</summary>
    public KaymaDepremKipi DepremKipi { get; set; }

    /// <summary>Zemin direnci katsayısı γ_Re.</summary>
    public double ZeminDirenciGammaRe { get; set; } = 1.0;

    /// <summary>Duvarın tasarlandığı yönetmelik.</summary>
    public CiviYonetmeligi Yonetmelik { get; set; }

    /// <summary>Blok üst genişliği (m); NaN ise girilmemiştir.</summary>
    public double BlokUstGenislikM { get; set; } = double.NaN;

    /// <summary>Blok alanı (m²/m); NaN ise girilmemiştir.</summary>
    public double BlokAlaniM2 { get; set; } = double.NaN;
}

/// <summary>Tabanda kayma kontrolünün sonucu ve ara değerleri.</summary>
public sealed class TabandaKaymaSonucu
{
    /// <summary>
    /// Backing fields for the init-only properties; values that are not always computed default to
    /// NaN so that readers can tell they are absent.
    /// </summary>
    private readonly bool _gecerli;
    private readonly string _gecersizlik = string.Empty;
    private readonly double _blokGenisligiM;
    private readonly double _blokAgirligiKnM;
    private readonly double _kaKullanilan;
    private readonly double _deviriciKnM;
    private readonly double _direncKnM;
    private readonly double _h1M = double.NaN;
    private readonly double _betaEqDerece;
    private readonly double _deltaDerece;
    private readonly double _paKnM = double.NaN;
    private readonly double _kaeKullanilan = double.NaN;
    private readonly double _paeKnM = double.NaN;
    private readonly double _esKnM;
    private readonly double _ataletKnM;
    private readonly double _sursarjDuseyKnM;
    private readonly double _rsKnM = double.NaN;
    /// <summary>
    /// The default of 1.0 leaves the resistance unreduced when no γ_Re is given.
    /// </summary>
    private readonly double _gammaRe = 1.0;
    /// <summary>
    /// Notlar returns this same list, so callers add notes into it directly while the reference
    /// itself stays fixed.
    /// </summary>
    private readonly List<string> _notlar = new();

    /// <summary>Hesap gerçekten tamamlandı mı.</summary>
    public bool Gecerli { get => _gecerli; init => _gecerli = value; }
    /// <summary>Sonuç geçersizse nedeni.</summary>
    public string Gecersizlik { get => _gecersizlik; init => _gecersizlik = value; }

    /// <summary>Blok genişliği L (m).</summary>
    public double BlokGenisligiM { get => _blokGenisligiM; init => _blokGenisligiM = value; }

    /// <summary>Blok ağırlığı W (kN/m).</summary>
    public double BlokAgirligiKnM { get => _blokAgirligiKnM; init => _blokAgirligiKnM = value; }

    /// <summary>Hesapta kullanılan K_a.</summary>
    public double KaKullanilan { get => _kaKullanilan; init => _kaKullanilan = value; }

    /// <summary>Yatay devirici kuvvetlerin toplamı ΣT (kN/m).</summary>
    public double DeviriciKnM { get => _deviriciKnM; init => _deviriciKnM = value; }

    /// <summary>Zemin direnci kuvveti (kN/m).</summary>
    public double DirencKnM { get => _direncKnM; init => _direncKnM = value; }

    /// <summary>Güvenlik sayısı direnç/ΣT; ΣT sıfırsa NaN.</summary>
    public double GuvenlikSayisi => _deviriciKnM > 1e-9 ? _direncKnM / _deviriciKnM : double.NaN;
    /// <summary>En az aranan güvenlik sayısı.</summary>
    public double GerekliGuvenlik { get => _gerekliGuvenlik; init => _gerekliGuvenlik = value; }
    /// <summary>Sonuç geçerli ve güvenlik sayısı gerekli sınırı sağlıyor.</summary>
    public bool Yeterli => Gecerli && double.IsFinite(GuvenlikSayisi) && GuvenlikSayisi >= GerekliGuvenlik - 1e-9;

    /// <summary>Üstteki zemin tabakası kalınlığı h_1 (m).</summary>
    public double H1M { get => _h1M; init => _h1M = value; }
    /// <summary>Arkadaki zeminin eşdeğer eğim açısı β_eq (°).</summary>
    public double BetaEqDerece { get => _betaEqDerece; init => _betaEqDerece = value; }
    /// <summary>Zemin-duvar arası sürtünme açısı δ (°).</summary>
    public double DeltaDerece { get => _deltaDerece; init => _deltaDerece = value; }
    /// <summary>Aktif itki P_a (kN/m).</summary>
    public double PaKnM { get => _paKnM; init => _paKnM = value; }
    /// <summary>Kullanılan K_ae.</summary>
    public double KaeKullanilan { get => _kaeKullanilan; init => _kaeKullanilan = value; }
    /// <summary>Deprem itkisi P_ae (kN/m).</summary>
    public double PaeKnM { get => _paeKnM; init => _paeKnM = value; }
    /// <summary>Deprem nedeniyle itki artışı E_s (kN/m).</summary>
    public double EsKnM { get => _esKnM; init => _esKnM = value; }
    /// <summary>Atalet kuvveti (kN/m).</summary>
    public double AtaletKnM { get => _ataletKnM; init => _ataletKnM = value; }
    /// <summary>Sürşarjdan gelen kuvvet (kN/m).</summary>
    public double SursarjDuseyKnM { get => _sursarjDuseyKnM; init => _sursarjDuseyKnM = value; }
    /// <summary>R_s kuvveti (kN/m).</summary>
    public double RsKnM { get => _rsKnM; init => _rsKnM = value; }

    /// <summary>Zemin direnci indirgeme katsayısı γ_Re.</summary>
    public double GammaRe { get => _gammaRe; init => _gammaRe = value; }

    /// <summary>Denetim ve ara değerleri açıklayan kısa notlar.</summary>
    public List<string> Notlar => _notlar;

    /// <summary>
    /// Backs GerekliGuvenlik; if it is not initialised it stays 0, and then Yeterli only needs a
    /// finite safety factor.
    /// </summary>
    private readonly double _gerekliGuvenlik;
}
