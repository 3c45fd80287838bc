/*
 * Fills the retaining-wall report's flat key/value dictionary t and its named row tables for four
 * sections: the bearing-capacity expansion, the weak underlying layer check, settlement, and
 * overall stability. Scalar keys are wrapped in pipes, and table row keys start with "|*". Each
 * method either writes a result or, when its report option is off or no result exists, writes "—"
 * into the same scalar keys and stores an empty list under its table name, so the template never
 * meets a missing key. Failures and incomplete inputs go into the shared uyarilar warning list.
 * Each section also records one Tahkik entry (38, 60 or 50) with a pass value, or null when no
 * verdict is given.
 */
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// İstinat yapıları rapor verisini (anahtar/değer + tablo) düz sözlüklere dönüştürür.
/// </summary>
public static partial class RetainingRaporVeri
{
    /// <summary>
    /// Taşıma gücü açılım tablosu: çarpan aileleri (N, s, d, i, g, b) ve terim satırı.
    /// </summary>
    private static void TasimaAcilimi(System.Collections.Generic.Dictionary<string, string> t,
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyList<
            System.Collections.Generic.IReadOnlyDictionary<string, string>>> tablolar,
        RetainingAnalysisResult yoneten)
    {
        // The governing analysis result may carry no bearing-capacity detail. The section is then
        // still filled, so every placeholder below resolves.
        RetainingTasimaAyrinti? ayr = yoneten.TasimaAyrinti;
        if (ayr is null)
        {
            t["|d_tgaDurum|"] = "Taşıma gücü açılımı üretilmedi.";
            // This key list matches the scalar keys written on the full path below, apart from
            // d_tgaDurum, which is set just above. A key added there must be added here too, or it
            // stays unreplaced when no detail exists.
            foreach (string anahtar in new[] { "d_tgaPhi", "d_tgaC", "d_tgaQ", "d_tgaBef", "d_tgaTeta", "d_tgaGamaNg",
                "d_tgaQult", "d_tgaQultHam", "d_tgaGammaR", "d_tgaQt", "d_tgaSerh", "d_tgaYontem" })
                t["|" + anahtar + "|"] = "—";
            // An empty list is stored rather than leaving "d_tga" absent, so the table key exists
            // on this path as well.
            tablolar["d_tga"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            return;
        }

        // On the full path the status text is the governing case name passed in as yoneten, not a
        // fixed message.
        t["|d_tgaDurum|"] = OrtakDil.Metin(yoneten.CaseName);
        t["|d_tgaYontem|"] = ayr.Yontem;
        t["|d_tgaPhi|"] = S(ayr.PhiDeg, 1);
        t["|d_tgaC|"] = S(ayr.Kohezyon, 2);
        t["|d_tgaQ|"] = S3(ayr.OrtuQ);
        t["|d_tgaBef|"] = S3(ayr.EtkinB);
        t["|d_tgaTeta|"] = S(ayr.TetaDeg, 1);
        t["|d_tgaGamaNg|"] = S3(ayr.GamaNg);
        t["|d_tgaQultHam|"] = S(ayr.QultDuzeltmesiz, 2);
        t["|d_tgaQult|"] = S(ayr.Qult, 2);
        t["|d_tgaGammaR|"] = S(ayr.GammaR, 2);
        t["|d_tgaQt|"] = S(ayr.Qt, 2);
        t["|d_tgaSerh|"] = ayr.Serh;

        // The rows are the six factor families in call order, followed by one total-term row.
        var acilim = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyDictionary<string, string>>();
        // The local function captures acilim and appends one row per call. Its h, q and i
        // arguments fill the c, q and γ columns, and the note is built through Atif with the
        // localized family name as its heading.
        void Aile(string ad, string sembol, double h, double q, double i, string not) => acilim.Add(
            new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                ["|*d_tga_aile|"] = ad,
                ["|*d_tga_sembol|"] = sembol,
                ["|*d_tga_c|"] = S3(h),
                ["|*d_tga_q|"] = S3(q),
                ["|*d_tga_g|"] = S3(i),
                ["|*d_tga_not|"] = Atif(OrtakDil.K("Taşıma gücü açılımı — {0}", OrtakDil.Metin(ad)), not, "d_tga"),
            });
        // The call order below fixes the row order of the table. The N row is first and the
        // base-inclination row is last before the term row.
        Aile("Taşıma gücü katsayısı", "N", ayr.Nc, ayr.Nq, ayr.Ng,
             "TBDY 16.8b — yönteme bağlı DEĞİLDİR; yalnız φ'ye bağlıdır.");
        Aile("Şekil", "s", ayr.Sc, ayr.Sq, ayr.Sg, "Şerit temelde (B/L → 0) üçü de 1'dir; duvar metre şeridi olarak çözülür.");
        Aile("Derinlik", "d", ayr.Dc, ayr.Dq, ayr.Dg, "Df/B ile büyür; ayarlardan kapatılabilir (kapalıyken üçü de 1).");
        Aile("Eğiklik", "i", ayr.Ic, ayr.Iq, ayr.Ig, "θ = atan(H/V) ile küçülür. qt'yi en çok küçülten aile genellikle budur.");
        Aile("Arazi eğimi", "g", ayr.Gc, ayr.Gq, ayr.Gg, "Temel önündeki zemin yüzeyi eğimliyse 1'in altına iner.");
        Aile("Taban eğimi", "b", ayr.Bc, ayr.Bq, ayr.Bg, "Temel tabanı yatay değilse 1'in altına iner (eğik tabanlı taş duvar).");
        // The closing term row passes its three values through S with argument 2, while the factor
        // rows above go through S3.
        acilim.Add(new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
        {
            ["|*d_tga_aile|"] = "TERİM (bütün çarpanlar dahil)",
            ["|*d_tga_sembol|"] = "t",
            ["|*d_tga_c|"] = S(ayr.TerimC, 2),
            ["|*d_tga_q|"] = S(ayr.TerimQ, 2),
            ["|*d_tga_g|"] = S(ayr.TerimG, 2),
            ["|*d_tga_not|"] = Atif(OrtakDil.K("Taşıma gücü açılımı — {0}", OrtakDil.Metin("terimler")),
                "c·Nc·sc·dc·ic·gc·bc   |   q·Nq·…   |   0,5·γ·B'·Nγ·…   [t/m²]", "d_tga"),
        });
        // The table is stored only after all seven rows have been added.
        tablolar["d_tga"] = acilim;
    }

    /// <summary>
    /// Zayıf alt tabaka kontrolü (<see cref="RetainingAltTabaka"/>); <paramref name="secenek"/>'in
    /// o bayrağı kapalıyken hesap atlanır ve alanlar boşaltılır.
    /// </summary>
    private static void AltTabaka(System.Collections.Generic.Dictionary<string, string> t,
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyList<
            System.Collections.Generic.IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings,
        RetainingAnalysisResult yoneten, RetainingRaporSecenek secenek,
        System.Collections.Generic.List<string> uyarilar)
    {
        // The spread ratio is written before the option check, so it shows even when the check is
        // turned off.
        t["|d_altYayilma|"] = S(settings.AltTabakaYayilma, 1) + "V : 1H";
        // With the option off, RetainingAltTabaka.Hesapla is never called. The three result keys
        // get "—", and table "d_at" is left empty.
        if (!secenek.AltTabaka)
        {
            t["|d_altDurum|"] = "Rapor seçeneğinden kapatıldı.";
            t["|d_altEnKritikTabaka|"] = "—";
            t["|d_altEnKritikZ|"] = "—";
            t["|d_altEnKritikOran|"] = "—";
            tablolar["d_at"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            // Check 38 is recorded with null instead of a pass value, together with the localized
            // reason that it was disabled.
            Tahkik(38, "Zayıf alt tabaka", "Weak underlying layer", null, OrtakDil.Sec(
                "rapor seçeneğinden kapatıldı", "disabled in the report options"));
            return;
        }

        // The check takes the governing analysis result as input, alongside the wall and settings.
        RetainingAltTabakaSonucu a = RetainingAltTabaka.Hesapla(wall, settings, yoneten);
        // The result leads to one of three outcomes. On failure, check 38 is recorded as null with
        // the message. On success with a critical depth above 1e-6, it passes when the ratio is at
        // most 1.0; for example, 0.85 gives true with "≤", and 1.12 gives false with ">". On
        // success with a depth at or below 1e-6, no check entry is written at all.
        if (!a.Basarili)
            Tahkik(38, "Zayıf alt tabaka", "Weak underlying layer", null,
                Bos(a.Mesaj, "hesap yapılmadı"));
        else if (a.EnKritikZ > 1e-6)
            Tahkik(38, "Zayıf alt tabaka", "Weak underlying layer", a.EnKritikOran <= 1.0,
                $"\"{a.EnKritikTabaka}\", z = {S(a.EnKritikZ, 2)} m: Δσ/qt,net = {S(a.EnKritikOran, 2)} "
                + $"{Kiyas(a.EnKritikOran <= 1.0, "≤", ">")} 1,00");

        // The four scalar fields show values only on success. On failure they show "—", and the
        // status falls back through Bos.
        t["|d_altDurum|"] = a.Basarili ? "Kontrol edildi" : Bos(a.Mesaj, "Yapılmadı");
        t["|d_altEnKritikTabaka|"] = a.Basarili ? Bos(a.EnKritikTabaka, "—") : "—";
        t["|d_altEnKritikZ|"] = a.Basarili ? S(a.EnKritikZ, 2) : "—";
        t["|d_altEnKritikOran|"] = a.Basarili ? S(a.EnKritikOran, 2) : "—";
        // The warning is added from a.Mesaj directly, not through the Bos fallback used for the
        // status.
        if (!a.Basarili)
            uyarilar.Add("Alt tabaka kontrolü: " + a.Mesaj);

        var liste = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyDictionary<string, string>>();
        // Rows are built from a.Satirlar whatever Basarili is, so a failed result still fills the
        // table with any rows it carries.
        foreach (RetainingAltTabakaSatiri s in a.Satirlar)
            liste.Add(new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                ["|*d_at_tabaka|"] = Bos(s.Tabaka, "—"),
                ["|*d_at_z|"] = S(s.Z, 2),
                ["|*d_at_kot|"] = S(s.Kot, 2),
                ["|*d_at_bef|"] = S(s.BEsdeger, 2),
                ["|*d_at_df|"] = S(s.DfEsdeger, 2),
                ["|*d_at_ortu|"] = S(s.OrtuYuku, 2),
                ["|*d_at_dsigma|"] = S(s.DeltaSigma, 2),
                ["|*d_at_sigma|"] = S(s.SigmaBrut, 2),
                ["|*d_at_qt|"] = S(s.Qt, 2),
                ["|*d_at_qtnet|"] = S(s.QtNet, 2),
                ["|*d_at_oran|"] = S(s.Oran, 2),
            });
        tablolar["d_at"] = liste;
    }

    /// <summary>
    /// Oturma (<see cref="RetainingSettlement"/>): burun/orta/ökçe, dönme, net taban basıncı ve
    /// tabaka katkıları; <paramref name="secenek"/>'in o bayrağı kapalıyken alanlar boşaltılır.
    /// </summary>
    private static void Oturma(System.Collections.Generic.Dictionary<string, string> t,
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyList<
            System.Collections.Generic.IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings,
        RetainingRaporSecenek secenek,
        System.Collections.Generic.List<string> uyarilar)
    {
        // With the option off, RetainingSettlement.Hesapla is skipped, and all eleven value keys
        // plus table "d_ot" are blanked.
        if (!secenek.Oturma)
        {
            t["|d_oturmaDurum|"] = "Rapor seçeneğinden kapatıldı.";
            foreach (string anahtar in new[] { "d_oturmaBurun", "d_oturmaOrta", "d_oturmaOkce", "d_oturmaDonme",
                "d_oturmaDonme1n", "d_oturmaDegerlendirme", "d_oturmaQnet", "d_oturmaKesme", "d_oturmaQmaks",
                "d_oturmaQmin", "d_oturmaNotlar" })
                t["|" + anahtar + "|"] = "—";
            tablolar["d_ot"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            Tahkik(60, "Oturma", "Settlement", null, OrtakDil.Sec(
                "rapor seçeneğinden kapatıldı", "disabled in the report options"));
            return;
        }

        // Unlike the weak-layer check, settlement is computed from the wall and settings only,
        // without the governing analysis result.
        RetainingOturmaSonucu o = RetainingSettlement.Hesapla(wall, settings);
        t["|d_oturmaDurum|"] = o.Basarili ? "Hesaplandı" : Bos(o.Mesaj, "Yapılmadı");
        t["|d_oturmaBurun|"] = o.Basarili ? S(o.BurunMm, 1) : "—";
        t["|d_oturmaOrta|"] = o.Basarili ? S(o.OrtaMm, 1) : "—";
        t["|d_oturmaOkce|"] = o.Basarili ? S(o.OkceMm, 1) : "—";
        // The rotation in radians is shown with five decimals.
        t["|d_oturmaDonme|"] = o.Basarili ? o.DonmeRad.ToString("0.00000", Tr) : "—";
        // The absolute rotation is computed even on failure. Every use below pairs it with
        // o.Basarili, apart from the final success branch.
        double mutlak = System.Math.Abs(o.DonmeRad);
        // The 1e-7 floor keeps the reciprocal from being taken of a near-zero rotation. For
        // example, 0.0025 rad gives 1/0.0025 = 400, shown as "1 / 400".
        t["|d_oturmaDonme1n|"] = o.Basarili && mutlak > 1e-7 ? "1 / " + S0(1.0 / mutlak) : "—";
        // The bands are tested from the smallest up. For example, 0.0025 is above 1/500 (0.002)
        // and at most 1/300 (about 0.00333), so it reads as acceptable. A value of 0.005 falls in
        // the 1/300–1/150 band.
        t["|d_oturmaDegerlendirme|"] = !o.Basarili ? "—"
            : mutlak <= 1.0 / 500 ? "Dönme çok küçük (≤ 1/500)"
            : mutlak <= 1.0 / 300 ? "Dönme kabul edilebilir mertebede (≤ 1/300)"
            : mutlak <= 1.0 / 150 ? "Dönme belirgin (1/300 – 1/150): kesit büyütülmesi değerlendirilmeli"
            : "Dönme büyük (> 1/150): taban zemini iyileştirmesi ya da kesit değişikliği gerekir";
        if (!o.Basarili)
            uyarilar.Add("Oturma hesabı: " + o.Mesaj);
        // A null list of layers without contribution is treated as empty, so the Count checks
        // below work.
        System.Collections.Generic.IReadOnlyList<string> katkisizTabakalar = o.KatkisizTabakalar ?? System.Array.Empty<string>();
        // This overwrites the rotation-band text set just above. The assignment order matters:
        // with missing Es and mv, the report says the result was not assessed instead of showing a
        // band.
        if (o.Basarili && katkisizTabakalar.Count > 0)
        {
            t["|d_oturmaDegerlendirme|"] =
                OrtakDil.Sec("Değerlendirilemedi — Es ve mv girilmemiş tabaka: ",
                             "Not assessed — layer(s) without Es and mv: ")
                    + string.Join(", ", katkisizTabakalar);
            // The warning lists the same layer names and states that the settlement is incomplete.
            uyarilar.Add("Oturma: Es ve mv girilmemiş tabaka (" + string.Join(", ", katkisizTabakalar)
                + ") — oturma eksik hesaplandı.");
        }
        // Check 60 is null on failure, and also null when layers lack Es and mv. Otherwise it
        // passes when the rotation is at most 1/300. So a rotation in the 1/300–1/150 band fails
        // here, even though the band text only calls for review.
        if (!o.Basarili)
            Tahkik(60, "Oturma", "Settlement", null, Bos(o.Mesaj, "hesap yapılmadı"));
        else if (katkisizTabakalar.Count > 0)
            Tahkik(60, "Oturma", "Settlement", null,
                OrtakDil.Sec("etki derinliğindeki tabakada Es ve mv girilmemiş (",
                             "Es and mv not entered for layer(s) within the influence depth (")
                + string.Join(", ", katkisizTabakalar)
                + OrtakDil.Sec(") — hesaplanan oturma eksiktir; Es/mv girilip hesap yenilenmeli",
                               ") — computed settlement is incomplete; enter Es/mv and recompute"));
        else
            Tahkik(60, "Oturma", "Settlement", mutlak <= 1.0 / 300,
                OrtakDil.Sec("burun / orta / ökçe", "toe / middle / heel")
                + $" = {S(o.BurunMm, 1)} / {S(o.OrtaMm, 1)} / {S(o.OkceMm, 1)} mm; "
                + OrtakDil.Sec("dönme", "rotation") + $" {(mutlak > 1e-7 ? "1/" + S0(1.0 / mutlak) : "≈ 0")} "
                + $"{Kiyas(mutlak <= 1.0 / 300, "≤", ">")} 1/300 (Bjerrum)");

        // The average net base pressure is shown only on success and only when it is positive.
        // Zero or negative values show "—".
        t["|d_oturmaQnet|"] = o.Basarili && o.QNetOrt > 0 ? S(o.QNetOrt, 2) : "—";
        // The base-pressure maximum and minimum use Item2 of each TabanBasinci tuple. They depend
        // only on the list being non-null and non-empty, not on Basarili.
        t["|d_oturmaQmaks|"] = o.TabanBasinci is { Count: > 0 }
            ? S(o.TabanBasinci.Max(d => d.Item2), 2) : "—";
        t["|d_oturmaQmin|"] = o.TabanBasinci is { Count: > 0 }
            ? S(o.TabanBasinci.Min(d => d.Item2), 2) : "—";
        // The cut depth is the deepest bottom minus the shallowest top across all contributing
        // layers. For example, layers 0–1.5 m and 1.5–4.0 m give 4.00.
        t["|d_oturmaKesme|"] = o.Basarili && o.Katkilar.Count > 0
            ? S(o.Katkilar.Max(k => k.AltDerinlik) - o.Katkilar.Min(k => k.UstDerinlik), 2) : "—";
        // Notes are joined with a bullet separator and shown whether or not the calculation
        // succeeded.
        t["|d_oturmaNotlar|"] = o.Notlar.Count > 0 ? string.Join("  •  ", o.Notlar) : "—";

        var liste = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyDictionary<string, string>>();
        // There is one row per contributing layer, with its depth range, mean stress increase and
        // the elastic and consolidation parts.
        foreach (RetainingOturmaKatki k in o.Katkilar)
            liste.Add(new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                ["|*d_ot_tabaka|"] = Bos(k.Tabaka, "—"),
                ["|*d_ot_ust|"] = S(k.UstDerinlik, 2),
                ["|*d_ot_alt|"] = S(k.AltDerinlik, 2),
                ["|*d_ot_dsigma|"] = S(k.DeltaSigmaOrt, 2),
                ["|*d_ot_elastik|"] = S(k.ElastikMm, 1),
                ["|*d_ot_konsolidasyon|"] = S(k.KonsolidasyonMm, 1),
            });
        tablolar["d_ot"] = liste;
    }

    /// <summary>
    /// Toptan göçme sonucu bulunmadığında gösterilen metin.
    /// </summary>
    public static string HesaplanmadiMetni => OrtakDil.Sec(
        "Toptan göçme hesaplanmadı (TOPTAN GÖÇME ile hesaplayın).", "Overall stability was not computed (run OVERALL STABILITY).");

    /// <summary>
    /// Toptan göçme (Fş) özeti, durum sonuçları, yöntem karşılaştırması ve dilim tablosu.
    /// <paramref name="secenek"/>'in o bayrağı kapalıyken alanlar ve tablolar boşaltılır.
    /// </summary>
    private static void ToptanGocme(System.Collections.Generic.Dictionary<string, string> t,
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyList<
            System.Collections.Generic.IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings,
        RetainingRaporSecenek secenek,
        System.Collections.Generic.List<string> uyarilar)
    {
        // The required static and seismic factors come from the settings. They are written before
        // the option check, so they appear on every path.
        t["|d_globalFsStatik|"] = S(settings.GlobalFsStatic, 2);
        t["|d_globalFsSismik|"] = S(settings.GlobalFsSeismic, 2);

        // Overall stability fills three tables (d_ty, d_tdu, d_td). Every early return must empty
        // all three, along with the five scalar keys.
        if (!secenek.ToptanGocme)
        {
            t["|d_tgsDurum|"] = "Rapor seçeneğinden kapatıldı.";
            foreach (string anahtar in new[] { "d_tgsYonetenDurum", "d_tgsFs", "d_tgsHedef", "d_tgsSonuc", "d_tgsGirisCikis" })
                t["|" + anahtar + "|"] = "—";
            tablolar["d_ty"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            tablolar["d_tdu"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            tablolar["d_td"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            Tahkik(50, "Toptan göçme", "Overall stability", null, OrtakDil.Sec(
                "rapor seçeneğinden kapatıldı", "disabled in the report options"));
            return;
        }

        // A null result is reported as not computed. That path adds a warning, unlike the disabled
        // path above.
        RetainingGlobalStabilityResult? global = DayanmaGirdiDamgasi.GuncelToptanGocme(wall, settings);
        if (global is null)
        {
            t["|d_tgsDurum|"] = HesaplanmadiMetni;
            foreach (string anahtar in new[] { "d_tgsYonetenDurum", "d_tgsFs", "d_tgsHedef", "d_tgsSonuc", "d_tgsGirisCikis" })
                t["|" + anahtar + "|"] = "—";
            tablolar["d_ty"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            tablolar["d_tdu"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            tablolar["d_td"] = new System.Collections.Generic.List<
                System.Collections.Generic.IReadOnlyDictionary<string, string>>();
            uyarilar.Add(OrtakDil.Metin("Toptan göçme: ") + HesaplanmadiMetni);
            Tahkik(50, "Toptan göçme", "Overall stability", null, OrtakDil.Sec(
                "hesaplanmadı — TOPTAN GÖÇME ile hesaplayın", "not computed — run OVERALL STABILITY"));
            return;
        }

        // The status string is built by appending segments in order: the governing method, the
        // search summary and then the model-boundary warning. Each segment is added only when the
        // analysis succeeded.
        t["|d_tgsDurum|"] = global.Success ? "Analiz edildi" : Bos(global.Message, "Yapılmadı");
        if (global.Success && !string.IsNullOrEmpty(global.YonetenYontem))
            t["|d_tgsDurum|"] += OrtakDil.K(" · GK yöntemi: {0}", global.YonetenYontem);
        if (global.Success)
        {
            string? ozeti = RetainingGlobalStability.AramaOzeti(global);
            // The null-conditional Length test skips both a null and an empty summary.
            if (ozeti?.Length > 0)
                t["|d_tgsDurum|"] += " · " + ozeti;
        }
        if (global.Success && global.ModelSinirinaDegiyor)
        {
            // The model-boundary notice goes into the status text and the warning list. The
            // location in parentheses comes from the result.
            string girdi = Renvefen.Core.ModelSiniri.Uyari + " (" + global.ModelSiniriYeri + ")";
            t["|d_tgsDurum|"] += " · ⚠ " + girdi;
            uyarilar.Add(OrtakDil.Metin("Toptan göçme: ") + girdi);
        }
        if (global.Success)
        {
            // Only diagnostics that contain "cu(z)" under an ordinal match are passed on as
            // warnings. All other diagnostics stay out of the report.
            foreach (string yerel in global.Diagnostics.Where(x => x.Contains("cu(z)", System.StringComparison.Ordinal)))
                uyarilar.Add(OrtakDil.Metin("Toptan göçme: ") + yerel);
        }
        // The governing case is shown even when the analysis failed. The four keys below show "—"
        // in that case.
        t["|d_tgsYonetenDurum|"] = Bos(global.GoverningCase, "—");
        t["|d_tgsFs|"] = global.Success ? S(global.FactorOfSafety, 2) : "—";
        t["|d_tgsHedef|"] = global.Success ? S(global.RequiredFactor, 2) : "—";
        t["|d_tgsSonuc|"] = global.Success ? Uygun(global.Passed) : "—";
        t["|d_tgsGirisCikis|"] = global.Success ? S(global.XGiris, 2) + " / " + S(global.XCikis, 2) : "—";
        if (!global.Success)
            uyarilar.Add("Toptan göçme: " + global.Message);

        // On success, check 50 takes its verdict from global.Passed. The text compares the factor
        // of safety with the required one, and Kiyas picks the "≥" or "<" sign.
        if (!global.Success)
            Tahkik(50, "Toptan göçme", "Overall stability", null, Bos(global.Message, "hesap yapılmadı"));
        else
            Tahkik(50, "Toptan göçme", "Overall stability", global.Passed,
                YonetenDurum(global.GoverningCase)
                + $"GS = {S(global.FactorOfSafety, 2)} {Kiyas(global.Passed, "≥", "<")} {S(global.RequiredFactor, 2)}");

        var durumlar = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyDictionary<string, string>>();
        // Null collections on the result are treated as empty. A non-finite per-case safety factor
        // is shown as "—" instead of a number.
        foreach (RetainingGocmeDurum durum in global.DurumSonuclari ?? System.Array.Empty<RetainingGocmeDurum>())
            durumlar.Add(new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                ["|*d_tdu_ad|"] = Bos(durum.Ad, "—"),
                ["|*d_tdu_fs|"] = double.IsFinite(durum.Fs) ? S(durum.Fs, 2) : "—",
                ["|*d_tdu_gerekli|"] = S(durum.GerekliFs, 2),
                ["|*d_tdu_sonuc|"] = Uygun(durum.Saglandi),
                ["|*d_tdu_xgc|"] = S(durum.XGiris, 2) + " / " + S(durum.XCikis, 2),
            });
        tablolar["d_tdu"] = durumlar;

        var yontemler = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyDictionary<string, string>>();
        // One row is added per solver method, and its factor is shown only when the method is
        // applicable.
        foreach (RetainingGocmeYontem yontem in global.Yontemler ?? System.Array.Empty<RetainingGocmeYontem>())
            yontemler.Add(new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                ["|*d_ty_yontem|"] = yontem.Yontem,
                ["|*d_ty_denge|"] = yontem.Denge,
                ["|*d_ty_yakinsadi|"] = EH(yontem.Yakinsadi),
                ["|*d_ty_uygulanabilir|"] = EH(yontem.Uygulanabilir),
                ["|*d_ty_fs|"] = yontem.Uygulanabilir ? S(yontem.Fs, 2) : "—",
            });
        // A further row follows the solver rows, labelled by TbdyYonetir. Both its converged and
        // its applicable columns come from whether TbdyFs is finite.
        if (global.Success)
            yontemler.Add(new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                ["|*d_ty_yontem|"] = OrtakDil.Metin(global.TbdyYonetir
                    ? "TBDY 2018 (16.30) — yöneten çözücü" : "TBDY 2018 (16.30) — ayrı dairesel arama (bilgi)"),
                ["|*d_ty_denge|"] = "moment",
                ["|*d_ty_yakinsadi|"] = EH(double.IsFinite(global.TbdyFs)),
                ["|*d_ty_uygulanabilir|"] = EH(double.IsFinite(global.TbdyFs)),
                ["|*d_ty_fs|"] = double.IsFinite(global.TbdyFs) ? S(global.TbdyFs, 2) : "—",
            });
        tablolar["d_ty"] = yontemler;
        if (global.Success)
        {
            // The method-difference warning is built from the method list, the two factors of
            // safety and the required value. A null or empty result adds nothing.
            string farkUyarisi = RetainingGlobalStability.YontemFarkUyarisi(
                global.Yontemler, global.FactorOfSafety, global.TbdyFs, global.RequiredFactor,
                global.YonetenYontem, global.TbdyYonetir);
            if (farkUyarisi?.Length > 0)
                uyarilar.Add(OrtakDil.Metin("Toptan göçme: ") + farkUyarisi);
        }

        var dilimler = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyDictionary<string, string>>();
        // Slice angles are stored in radians and shown in degrees. For example, 0.5236 rad becomes
        // 30.0.
        foreach (RetainingGocmeDilim dilim in global.Dilimler ?? System.Array.Empty<RetainingGocmeDilim>())
            dilimler.Add(new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal)
            {
                ["|*d_td_no|"] = S0(dilim.No),
                ["|*d_td_x1|"] = S(dilim.X1, 2),
                ["|*d_td_x2|"] = S(dilim.X2, 2),
                ["|*d_td_agirlik|"] = S(dilim.Agirlik, 2),
                ["|*d_td_alpha|"] = S(dilim.AlphaRad * 180.0 / System.Math.PI, 1),
                ["|*d_td_taban|"] = S(dilim.TabanBoyu, 2),
                ["|*d_td_c|"] = S(dilim.Kohezyon, 2),
                ["|*d_td_tanphi|"] = S3(dilim.TanPhi),
                ["|*d_td_u|"] = S(dilim.BoslukSuyu, 2),
                ["|*d_td_kaydirici|"] = S(dilim.Kaydirici, 2),
                ["|*d_td_koruyucu|"] = S(dilim.Koruyucu, 2),
            });
        // The slice table is stored last. Even on a failed analysis, the three tables hold
        // whatever rows the result carries.
        tablolar["d_td"] = dilimler;
    }
}
