/*
 * Turns spreadsheet wall rows into reinforced-concrete cantilever wall alternatives and summarises
 * the results. Kos keeps only the transferable rows and names each one through AdSec. It then
 * builds each wall with Kur, which combines foundation soil from TemelZemini and backfill from
 * GeriDolgu, sizes the geometry with RetainingSihirbaz within the row's toe and heel limits, and
 * runs the analysis to fill the summary ratios. Values missing from the spreadsheet are taken from
 * the active wall, then from fixed defaults, and each such substitution is recorded as a note.
 * Ozet turns the finished result list into a text report.
 */
using System.Text;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

internal static class RetainingExcelListeKurucu
{
    /// <summary>
    /// Seismic Sds and R come from the active wall itself, while φ, c, E and mv come from the layer
    /// under its base; with no active wall all six fields are null.
    /// </summary>
    public static RetainingExcelListeSema.OrtakVarsayilan OrtakVarsayilanlar(RetainingWallAlternative? aktif)
    {
        if (aktif == null)
            return new RetainingExcelListeSema.OrtakVarsayilan(null, null, null, null, null, null);
        var temel = TemelAltiTabaka(aktif);
        return new RetainingExcelListeSema.OrtakVarsayilan(aktif.Sds, aktif.R, temel?.Phi, temel?.Cohesion, temel?.Es, temel?.Mv);
    }

    /// <summary>
    /// Looks for the layer that contains the depth equal to the wall Height, clamped to at least 0.
    /// The 1e-6 tolerance puts a boundary lying exactly at the base in the lower layer: with Height
    /// 4 and layers 0–4 and 4–10, the 4–10 layer is chosen. If no layer contains that depth, the
    /// layer with the greatest TopDepth is used.
    /// </summary>
    private static RetainingSoil? TemelAltiTabaka(RetainingWallAlternative w)
    {
        if (w.Soils.Count == 0)
            return null;
        var tabanD = Math.Max(0, w.Height);
        var t = w.Soils.FirstOrDefault(s => s.TopDepth <= tabanD + 1e-6 && s.BottomDepth > tabanD + 1e-6);
        return t ?? w.Soils.OrderBy(s => s.TopDepth).Last();
    }

    /// <summary>Aktif duvarın zemin profili kopyalanır ve bütün tabakalara seçilen γ, φ,
    ///  c, E, mv atanır (katman yapısı korunur) — temel zemini, duvarın aktif tabakalarını
    ///  birebir kullanarak çözülür.</summary>
    public static List<RetainingSoil> TemelZemini(RetainingExcelListeBaglam baglam, RetainingExcelOrtakBlok ortak,
        RetainingExcelDuvarSatiri satir, List<string> notlar)
    {
        var aktif = baglam.AktifDuvar;
        // 1) Tabaka yapısı: aktif duvarın profili (yoksa satırın γ'sıyla tek tabaka).
        List<RetainingSoil>? tabakalar = aktif?.Soils.Count > 0
            ? aktif.Soils.Select(s => s.Clone()).ToList()
            : null;
        // The layer under the active wall's base only supplies fallback values; the layer
        // structure itself comes from the copied profile.
        var temelTabaka = aktif == null ? null : TemelAltiTabaka(aktif);
        // 2) Değerler: Excel'deki temel satırı → yoksa aktif zeminden → yoksa standart.
        var phi = ortak.ZeminPhi ?? temelTabaka?.Phi ?? 30.0;
        var c = ortak.ZeminC ?? temelTabaka?.Cohesion ?? 0.0;
        var e = ortak.ZeminE ?? temelTabaka?.Es ?? 0.0;
        var mv = ortak.ZeminMv ?? temelTabaka?.Mv ?? 0.0;
        // Only a missing φ produces a note here; c, E and mv fall back without one.
        if (ortak.ZeminPhi == null)
            notlar.Add(OrtakDil.K("Zemin φ Excel'de yok: {0}° alındı ({1}).", phi.ToString("0.#", OrtakDil.Kultur),
                temelTabaka == null ? OrtakDil.Sec("varsayılan", "default") : OrtakDil.Sec("aktif duvardan", "from active wall")));
        if (e <= 1e-9)
            notlar.Add(OrtakDil.K("Zemin E = 0: oturma hesabında tabaka atlanır ve uyarılır."));
        // This branch is also taken when an active wall exists but has no soil layers.
        if (tabakalar == null) // aktif duvarda zemin profili yok: tek tabaka (0-30 m, γ = satırın zemin γ'sı)
        {
            notlar.Add(OrtakDil.K("Aktif duvarda zemin profili yok: tek tabaka (0–30 m) kuruldu; γ = {0} t/m³, φ = {1}°, c′ = {2} t/m².", satir.GammaZemin.ToString("0.00", OrtakDil.Kultur), phi.ToString("0.#", OrtakDil.Kultur), c.ToString("0.##", OrtakDil.Kultur)));
            var tek = new RetainingSoil
            {
                Name = OrtakDil.Sec("Temel zemini", "Foundation soil"), SoilCode = "SC", ColorHex = RetainingPalette.HexFor(0), TopDepth = 0,
                BottomDepth = 30, Gamma = satir.GammaZemin, GammaSat = satir.GammaZemin,
                Phi = phi, Cohesion = c, Cu = 0, Es = e, Mv = mv, DeltaSecim = RetainingDeltaSecim.IkiBolucPhi,
            };
            tek.Normalize();
            return new List<RetainingSoil> { tek };
        }
        // Every layer gets the same γ, φ, c, E and mv, so only the names and depth ranges of the
        // profile stay distinct.
        foreach (var t in tabakalar)
        {
            t.Gamma = satir.GammaZemin;
            t.GammaSat = satir.GammaZemin;
            t.Phi = phi;
            t.Cohesion = c;
            t.Es = e;
            t.Mv = mv;
            t.Normalize();
        }
        // Alt tabaka en az 3·max(H;1) m derine uzatılır (yanal/oturma kürelerinin güvenliği).
        var hedefAlt = satir.Yukseklik + satir.TemelKalinlik + 3 * Math.Max(1.0, satir.Yukseklik);
        // Only the deepest layer is extended, and it is never shortened when it already reaches
        // the target.
        var son = tabakalar.OrderBy(t => t.BottomDepth).Last();
        if (son.BottomDepth < hedefAlt) son.BottomDepth = hedefAlt;
        notlar.Add(OrtakDil.K("Temel zemini: aktif duvarın {0} tabakalı profili kopyalandı; bütün tabakalara γ = γsat = {1} t/m³, φ = {2}°, c′ = {3} t/m², E = {4} MPa, mv = {5} cm²/kg yazıldı (tabaka adları/kalınlıkları korundu).",
            tabakalar.Count, satir.GammaZemin.ToString("0.00", OrtakDil.Kultur), phi.ToString("0.#", OrtakDil.Kultur), c.ToString("0.##", OrtakDil.Kultur), e.ToString("0.#", OrtakDil.Kultur), mv.ToString("0.###", OrtakDil.Kultur)));
        return tabakalar;
    }

    /// <summary>Excel duvar adı: varsa Excel sütunundaki ad, yoksa D-xx (mevcut duvar
    ///  sayısının üstüne sıra numarası); çakışmada "-2", "-3"… eklenir.</summary>
    public static string AdSec(string? excelAd, int siraNo, RetainingExcelListeBaglam baglam, ISet<string> kullanilan)
    {
        // Example: with 5 existing walls and siraNo 3 the base name is "D-08"; a name from the
        // spreadsheet is trimmed.
        var taban = string.IsNullOrWhiteSpace(excelAd)
            ? $"D-{baglam.MevcutDuvarSayisi + siraNo:00}"
            : excelAd.Trim();
        var aday = taban;
        // Existing wall names are compared case-insensitively; names in kullanilan are compared by
        // that set's own comparer, which Kos creates as OrdinalIgnoreCase.
        if (!baglam.MevcutAdlar.Contains(aday, StringComparer.OrdinalIgnoreCase) && !kullanilan.Contains(aday))
        {
            kullanilan.Add(aday);
            return aday;
        }
        var n = 2;
        // The empty loop body is intentional: the condition assigns and tests each candidate in
        // turn, so if "D-08" is taken the loop tries "D-08-2", then "D-08-3", and so on until one
        // is free.
        while (baglam.MevcutAdlar.Contains(aday = $"{taban}-{n++}", StringComparer.OrdinalIgnoreCase) || kullanilan.Contains(aday)) { }
        kullanilan.Add(aday);
        return aday;
    }

    /// <summary>
    /// γsat is set equal to γ, which is consistent with Kur building the wall without groundwater.
    /// </summary>
    public static RetainingSoil GeriDolgu(RetainingExcelDuvarSatiri s) => new()
    {
        Name = OrtakDil.Sec("Seçilmiş Dolgu", "Selected Backfill"),
        SoilCode = "GW",
        ColorHex = "#E2D3A4",
        Phi = s.DolguPhi,
        Cohesion = s.DolguC,
        Cu = 0,
        Gamma = s.GammaDolgu,
        GammaSat = s.GammaDolgu,
        DeltaSecim = RetainingDeltaSecim.IkiBolucPhi,
    };

    /// <summary>Tek bir Excel satırından: (1) duvarı kurar — program varsayılanları + belgenin
    ///  kendi değerleri (zemin katmanı: satırın zemin γ'sı, taban: φ/c, tüm tabakalara E, mv);
    ///  (2) sihirbazı hedef tahkiklerle çözer (geometriyi o yönetir); duvar sınırları içinde
    ///  çözüm yoksa ampatmanla eklenir ve uyarılır; (3) Analiz'i yapar ve özet satırlarını hesaplar.
    ///  Böylece bütün hesap hattı tek kaynak kalır.</summary>
    public static RetainingExcelListeSonuc Kur(RetainingExcelDuvarSatiri s, RetainingExcelOrtakBlok ortak,
        RetainingExcelListeBaglam baglam, string ad, CancellationToken iptal, Action<int, int>? adimIlerleme = null)
    {
        var aktif = baglam.AktifDuvar;
        var not = new List<string>();
        // Default values are Sds 0.8 and R 2.0; the wall clamps them to at least 0 and 0.1.
        var sds = ortak.Sds ?? aktif?.Sds ?? 0.8;
        var r = ortak.R ?? aktif?.R ?? 2.0;
        if (ortak.Sds == null)
            not.Add(OrtakDil.K("SDS Excel'de yok: {0} alındı ({1}).", sds.ToString("0.###", OrtakDil.Kultur), aktif == null ? OrtakDil.Sec("varsayılan", "default") : OrtakDil.Sec("aktif duvardan", "from active wall")));
        if (ortak.R == null)
            not.Add(OrtakDil.K("r Excel'de yok: {0} alındı ({1}).", r.ToString("0.##", OrtakDil.Kultur), aktif == null ? OrtakDil.Sec("varsayılan", "default") : OrtakDil.Sec("aktif duvardan", "from active wall")));
        // TemelZemini appends its notes to the same list, so soil notes come before the wizard's
        // notes in the result.
        var soils = TemelZemini(baglam, ortak, s, not);
        var dolgu = GeriDolgu(s);

        // The total Height includes the base slab, and the starting toe and heel widths are the
        // row minimums, kept at no less than 0.2 m and 0.3 m.
        var w = new RetainingWallAlternative
        {
            Name = ad,
            WallType = RetainingWallType.ReinforcedConcrete,
            Template = RetainingTemplate.RcCantilever,
            Sds = Math.Max(0, sds), R = Math.Max(0.1, r),
            Height = s.Yukseklik + s.TemelKalinlik,
            Embedment = s.Df,
            StemThicknessTop = s.Kalinlik,
            RcStemFrontWiden = 0, RcStemRearWiden = 0,
            BaseThickness = s.TemelKalinlik,
            ToeWidth = Math.Max(0.2, s.OnMin),
            RcHeelWidth = Math.Max(0.3, s.ArkaMin),
            HasBaseKey = false, HasFrontButtress = false, HasRearButtress = false, HasReliefSlab = false,
            HasBackfill = true, Backfill = dolgu, RetainedSurfaceDepth = s.ArkaZeminDerinligi,
            HasGroundwater = false,
            // Excel'in duvar/boy ve üst kotu satırı (varsa) → L duvar metrajı + maliyet satırı.
            DuvarToplamUzunlukM = Math.Max(0, s.Boy), KotReferansDegeriM = s.UstKot ?? 0,
            KotReferansi = RetainingKotReferansi.DuvarUstu, MevcutDuvar = false,
        };
        // Malzeme program varsayılanı (C30/37, B420C, örtü 5 cm) — Excel'de karşılığı yok.
        RetainingMalzeme.YeniDuvaraUygula(w);
        // Only with an active wall are drainage, site history and 3D depth inherited; otherwise
        // the values set by YeniDuvaraUygula and the initialiser stay in place.
        if (aktif != null)
        {
            // Excel'in belirlemediği tercihler: taban drenajı, saha tarihçesi, 3B derinlik.
            w.TabanDrenaji = aktif.TabanDrenaji;
            w.SahaTarihcesi = aktif.SahaTarihcesi;
            w.SceneDepth3D = aktif.SceneDepth3D;
            not.Add(OrtakDil.K("Excel'de olmayan tercihler aktif duvardan alındı: taban drenajı, saha tarihçesi, 3B derinlik; malzeme program varsayılanı (C30/37 · B420C · 5 cm)."));
        }
        // The wall gets its own Clone of each layer, while the soils list itself is what is passed
        // to the wizard.
        w.Soils = soils.Select(x => x.Clone()).ToList();
        // Surcharges of about zero (≤ 1e-9) are not added.
        if (s.Sursarj > 1e-9)
            w.Surcharges.Add(new RetainingSurcharge { Name = OrtakDil.Sec("Sonsuz sürşarj", "Infinite surcharge"), Type = RetainingLoadType.Infinite, Value = s.Sursarj, Width = 0 });
        if (s.UstKot == null)
            not.Add(OrtakDil.K("Duvar üst kotu Excel'de yok: göreli (±0,00) gösterim."));
        if (s.Boy <= 1e-9)
            not.Add(OrtakDil.K("L duvar boyu Excel'de yok: toplam metraj / maliyet üretilmez."));

        RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
        RetainingGeometry.EnsureGround(w);
        RetainingGeometry.ProjectSoils(w);

        var sonuc = new RetainingExcelListeSonuc(s, w);
        sonuc.Notlar.AddRange(not);

        // --- Tasarım Ara Yüzü prensibi: geometriyi sihirbaz yönetir; kayma ve devrilme
        // istenir, ampatman sınırları ve minimum kalınlıklar Excel satırından gelir.
        var hedef = new RetainingSihirbazGirdi(
            RetainingWallType.ReinforcedConcrete, s.Hnet, sds, r,
            OnAmpatman: true, ArkaAmpatman: true,
            OnSinir: s.OnMax, ArkaSinir: s.ArkaMax,
            GeriDolguVar: true, TasTemelVar: true,
            GabionKutuGenislik: 1.0, GabionKutuYukseklik: 1.0, GabionKutuUzunluk: 1.0, DfBuyut: false,
            DfSinir: 0, DonatiSecimleri: null, TepeSinir: 0, SonsuzSursarj: s.Sursarj,
            MinKalinlik: new RetainingSihirbazMinKalinlik(s.Kalinlik, s.TemelKalinlik, true, s.Yukseklik),
            OnBaslangic: s.OnMin, ArkaBaslangic: s.ArkaMin, GeriDolgu: dolgu, DfBaslangic: s.Df,
            ArkaZeminDerinligi: s.ArkaZeminDerinligi, DisOnerisi: false);
        // Cancellation is checked only before the wizard and before the analysis, because neither
        // call receives the token.
        iptal.ThrowIfCancellationRequested();
        RetainingSihirbazSonuc cozum;
        // Any exception from the wizard is turned into a failed result with no steps and no best
        // candidate, so the row still produces a wall and falls into the fallback branch.
        try { cozum = RetainingSihirbaz.Coz(hedef, baglam.Ayar, soils, adimIlerleme); }
        catch (Exception ex) { cozum = new RetainingSihirbazSonuc(false, OrtakDil.K("Sihirbaz çalışmadı: {0}", ex.Message), "", null, Array.Empty<RetainingSihirbazAdim>(), Array.Empty<string>(), null); }
        sonuc.SihirbazMesaji = cozum.Mesaj;
        sonuc.YonetenTahkik = cozum.YonetenTahkik;
        sonuc.Notlar.AddRange(cozum.Notlar);
        // Success requires both the Basarili flag and a returned wall.
        if (cozum.Basarili && cozum.Duvar != null)
        {
            sonuc.Cozuldu = true;
            RetainingSihirbaz.Uygula(w, cozum.Duvar, true);
        }
        else
        {
            // Bulunamazsa: maksimum ampatmanla eklenir + uyarı.
            sonuc.Cozuldu = false;
            var son = cozum.Adimlar.Count > 0 ? cozum.Adimlar[^1] : null;
            // A positive row maximum wins; otherwise the toe from the last wizard step is used,
            // and without steps the current toe is kept. Example: OnMax 0 and a last-step toe of
            // 1.2 give 1.2 m.
            var onFinal = s.OnMax > 1e-9 ? s.OnMax : son?.On ?? w.ToeWidth;
            var backFinal = s.ArkaMax > 1e-9 ? s.ArkaMax : son?.Arka ?? w.RcHeelWidth;
            // The best candidate gets the limited widths and has its template reapplied before its
            // geometry is copied onto w.
            if (cozum.EnIyiAday is { } en)
            {
                // En iyi denenen geometri, ampatmanları sınırlanarak duvara uygulanır.
                en.ToeWidth = onFinal;
                en.RcHeelWidth = backFinal;
                RetainingGeometry.ApplyTemplate(en, RetainingTemplate.RcCantilever);
                RetainingSihirbaz.Uygula(w, en, true);
            }
            else
            {
                w.ToeWidth = onFinal;
                w.RcHeelWidth = backFinal;
                RetainingGeometry.ApplyTemplate(w, RetainingTemplate.RcCantilever);
                RetainingGeometry.EnsureGround(w);
                RetainingGeometry.ProjectSoils(w);
            }
            sonuc.Uyarilar.Add(OrtakDil.K("★ Sihirbaz sınırlar içinde çözüm bulamadı: duvar ön {0} m / arka {1} m ampatmanla eklendi; tahkikleri sağlamayabilir — elle düzenleyin. {2}", onFinal.ToString("0.00", OrtakDil.Kultur), backFinal.ToString("0.00", OrtakDil.Kultur), cozum.Mesaj));
        }

        // Analiz raporundan özet kutularının eşleşeceği sonuçlar.
        iptal.ThrowIfCancellationRequested();
        // If the analysis throws, AnalizKostu stays false, so Ozet leaves out this wall's ratios.
        try
        {
            RetainingAnalysisService.AnalyzeAll(w, baglam.Ayar, true);
            var analiz = RetainingAnalysisService.Governing(w, baglam.Ayar);
            sonuc.AnalizKostu = true;
            sonuc.B = RetainingGeometry.BaseWidthFromPolygon(w);
            sonuc.Kayma = analiz.SlidingRatio;
            sonuc.Devrilme = analiz.OverturningRatio;
            // A solved wall is flagged when sliding is below 1, bearing use is above 1 (both with
            // a 1e-6 tolerance), or QMax reaches 9998.
            sonuc.Tasima = analiz.BearingUtilization;
            // The eccentricity is compared with the middle-third limit B/6: B = 3 m and e = 0.4 m
            // give 0.4 / 0.5 = 0.8. A base width of about zero yields 0.
            sonuc.EOrani = sonuc.B > 1e-6 ? Math.Abs(analiz.Eccentricity) / (sonuc.B / 6.0) : 0;
            // Sihirbaz ile analiz aynı kanunla hesaplar; tutarsızlık olursa dürüstçe işaretle.
            if (sonuc.Cozuldu && (analiz.SlidingRatio < 0.999999 || analiz.BearingUtilization > 1.000001 || analiz.QMax >= 9998))
                sonuc.Uyarilar.Add(OrtakDil.K("★ Analiz sihirbazla aynı sonucu vermedi (kayma {0}, q/qt {1}) — duvarı ANALİZ ile gözden geçirin.", analiz.SlidingRatio.ToString("0.00", OrtakDil.Kultur), analiz.BearingUtilization.ToString("0.00", OrtakDil.Kultur)));
        }
        catch (Exception ex)
        {
            // The wall keeps whatever result the wizard step gave; only the summary ratios are
            // missing.
            sonuc.Uyarilar.Add(OrtakDil.K("★ Analiz koşulamadı: {0}", ex.Message));
        }
        // Sihirbazın "ön şart" uyarıları (zemin E = 0 gibi) özet panelinde de görünsün.
        foreach (var n in cozum.Notlar.Where(n => n.StartsWith("★", StringComparison.Ordinal)))
            sonuc.Uyarilar.Add(n);
        // The result is always returned, whether or not the wizard or the analysis succeeded.
        return sonuc;
    }

    /// <summary>İş listesindeki aktarılabilir satırları sırayla hesaplar; ilerleme ve iptal
    ///  ayrı kanallarla gelir.</summary>
    public static void Kos(IReadOnlyList<RetainingExcelDuvarSatiri> satirlar, RetainingExcelOrtakBlok ortak,
        RetainingExcelListeBaglam baglam, List<RetainingExcelListeSonuc> hedef, CancellationToken iptal,
        Action<double, string>? ilerleme = null)
    {
        // One case-insensitive set is shared by all rows in the run, so two spreadsheet rows
        // cannot get the same name.
        var kullanilan = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // Rows that are not transferable are skipped, and the sequence number passed to AdSec is
        // the position among the selected rows, so default names are numbered without gaps.
        var secili = satirlar.Where(s => s.Aktarilabilir).ToList();
        for (var i = 0; i < secili.Count; i++)
        {
            iptal.ThrowIfCancellationRequested();
            var satir = secili[i];
            var ad = AdSec(satir.Ad, i + 1, baglam, kullanilan);
            // The lambda captures this per-iteration copy rather than the loop variable.
            var i0 = i;
            ilerleme?.Invoke(i / (double)Math.Max(1, secili.Count), OrtakDil.K("{0}/{1} — {2}", i + 1, secili.Count, ad));
            // Example: 4 rows, row index 1, step 3 of 10 gives (1 + 0.3) / 4 = 0.325. The share
            // within a row is capped at 0.95, so it never reaches the next row's starting value.
            var sonuc = Kur(satir, ortak, baglam, ad, iptal, (adim, tavan) =>
                ilerleme?.Invoke((i0 + Math.Min(0.95, adim / (double)Math.Max(1, tavan))) / Math.Max(1, secili.Count),
                    OrtakDil.K("{0}/{1} — {2} (adım {3})", i0 + 1, secili.Count, ad, adim)));
            // A cancellation throws out of the loop, and the results added so far stay in hedef.
            hedef.Add(sonuc); // başarısız olanlar da listeye uyarıyla girer
        }
        // The count is taken from hedef, so it also includes any entries the caller's list already
        // held.
        ilerleme?.Invoke(1, OrtakDil.K("{0} duvar işlendi.", hedef.Count));
    }

    public static string Ozet(IReadOnlyList<RetainingExcelListeSonuc> sonuclar, int atlanan, bool iptalEdildi)
    {
        // A wall is counted as unsolved or as solved-with-warnings, never both.
        var cozulemeyen = sonuclar.Count(s => !s.Cozuldu);
        var uyarili = sonuclar.Count(s => s.Cozuldu && s.UyariVar);
        var sb = new StringBuilder();
        sb.AppendLine(OrtakDil.K("{0} duvar eklendi.", sonuclar.Count));
        if (cozulemeyen > 0) sb.AppendLine(OrtakDil.K("{0} duvarda çözüm sınırlar içinde BULUNAMADI (maks ampatmanla eklendi, uyarılı).", cozulemeyen));
        if (uyarili > 0) sb.AppendLine(OrtakDil.K("{0} duvar çözüldü ama uyarı var (notlara bakın).", uyarili));
        if (atlanan > 0) sb.AppendLine(OrtakDil.K("{0} satır zorunlu alan eksik/geçersiz olduğu için aktarılmadı.", atlanan));
        if (iptalEdildi) sb.AppendLine(OrtakDil.K("İşlem iptal edildi; o ana kadar çözülen duvarlar listede kaldı."));
        foreach (var so in sonuclar)
        {
            sb.Append("• ").Append(so.Duvar.Name).Append(": ");
            sb.Append(so.Cozuldu ? OrtakDil.K("çözüldü") : OrtakDil.K("ÇÖZÜLEMEDİ"));
            if (so.AnalizKostu)
                sb.Append(OrtakDil.K(" — B = {0} m · kayma {1} · R/E {2} · q/qt {3}", so.B.ToString("0.00", OrtakDil.Kultur), so.Kayma.ToString("0.00", OrtakDil.Kultur), so.Devrilme.ToString("0.00", OrtakDil.Kultur), so.Tasima.ToString("0.00", OrtakDil.Kultur)));
            // Warnings from the wall and from parsing its spreadsheet row are counted together.
            var uyari = so.Uyarilar.Count + so.Satir.Uyarilar.Count;
            if (uyari > 0) sb.Append(OrtakDil.K(" · {0} uyarı", uyari));
            sb.AppendLine();
        }
        // TrimEnd removes the newline left by the last AppendLine.
        return sb.ToString().TrimEnd();
    }
}
