/*
 * Drives report and drawing output for retaining walls according to wall type. A single wall goes
 * through WordUretTurkce, which checks the type and picks the template path from the user's
 * repository slot or the bundled default. It then builds the data package with RetainingRaporVeri
 * and renders it with RetainingRaporMotoru. The batch path repeats this for each wall into a
 * temporary folder, collects every wall's check items for a combined cover, and merges the cover
 * and the wall documents into one file. Background variants report progress and check a
 * CancellationToken between stages, deleting the output when cancelled. The DXF and PNG exporters
 * catch exceptions and return a flag with a user-facing message.
 */
using QuadeLin.Cizim;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Duvar türüne göre rapor üretim hattı. Word çekirdeğine (<see cref="RetainingRaporMotoru"/>) dokunmadan:
/// paketleme → şablon seçimi → üretim.
/// </summary>
public static class RetainingRaporKopru
{
    /// <summary>"Kaydet" son klasör anahtarları — Word ve DXF ayrı klasör hatırlasın.</summary>
    public const string SonKlasorWord = "Dayanma_Word";
    public const string SonKlasorDxf = "Dayanma_Dxf";

    /// <summary>Arka planda rapor üretirken iptal denildiyse — dosya yazılmadı, eksik dosya kalmadı.</summary>
    public const string IptalMesaji = "Rapor üretimi iptal edildi; dosya yazılmadı.";

    /// <summary>
    /// Stage labels used in progress messages; both are passed through D before they are shown.
    /// </summary>
    public const string AsamaPafta = "paftalar çiziliyor";

    public const string AsamaWord = "Word yazılıyor";

    /// <summary>Bu türün Word raporu var mı?</summary>
    public static bool RaporUretilebilir(RetainingWallType tip) =>
        tip is RetainingWallType.ReinforcedConcrete or RetainingWallType.ReinforcedSoil
            or RetainingWallType.Stone or RetainingWallType.Gabion;

    /// <summary>Şablon deposundaki bu türün yuva anahtarı.</summary>
    public static string SablonYuvasi(RetainingWallType tip) => "Dayanma." + tip;

    /// <summary>Bu türün rapor şablon dosyası.</summary>
    public static string SablonYolu(RetainingWallType tip)
    {
        // A template the user selected for slot "Dayanma." plus the type wins; for example, Gabion
        // looks up "Dayanma.Gabion".
        string? secili = OrtakSablonDeposu.Secili(SablonYuvasi(tip));
        // Otherwise falls back to the bundled template named by RetainingRaporSablon for this
        // type; whether the file exists is checked by the caller.
        return secili ?? GeoGurur.SablonYolu(RetainingRaporSablon.SablonAdi(tip));
    }

    /// <summary>Tür rapor şablonundaki resim alanları.</summary>
    public static IReadOnlyList<string> GorselAlanlari(RetainingWallType tip) =>
        RetainingRaporSablon.Bolumler(tip).SelectMany(b => b.GorselAlanlari)
            .Concat(tip == RetainingWallType.ReinforcedConcrete
                ? ["elemantesirleri"]
                : [])
            .Concat(tip == RetainingWallType.ReinforcedConcrete
                ? RetainingElemanTesir.Kodlar.Select(k => "elemantesir_" + k)
                : Array.Empty<string>())
            .Distinct()
            .ToList();

    /// <summary>
    /// Rapor seçenekleriyle süzülmüş <see cref="GorselAlanlari(RetainingWallType)"/>: rapora dahil edilmeyen
    /// görseller için pafta üretmeye gerek kalmaz.
    /// </summary>
    public static IReadOnlyList<string> GorselAlanlari(RetainingWallType tip, RetainingRaporSecenek secenek) =>
        GorselAlanlari(tip).Where(g => RetainingRaporBolumKatalogu.GorselDahil(secenek, tip, g)).ToList();

    /// <summary>
    /// Returns the last folder remembered under the key, defaulting to the Word key.
    /// </summary>
    public static string CikisKlasoru(string anahtar = SonKlasorWord)
    {
        // Any failure reading the stored folder gives an empty string, so callers never see an
        // exception here.
        try { return OrtakSonKlasor.OkuVeyaBos(anahtar); }
        catch { return string.Empty; }
    }

    /// <summary>
    /// Stores the folder for the key; unlike CikisKlasoru, exceptions from the store are not
    /// caught.
    /// </summary>
    public static void SonKlasoruHatirla(string anahtar, string dosyaYolu) =>
        OrtakSonKlasor.Yaz(anahtar, dosyaYolu);

    /// <summary>Dosya adında Windows'un reddettiği karakterleri '_' ile değiştirir.</summary>
    public static string GuvenliAd(string ad)
    {
        // GetInvalidFileNameChars depends on the platform, so the replaced set follows the running
        // OS.
        char[] gecersiz = Path.GetInvalidFileNameChars();
        // Null becomes empty and each invalid character maps to '_'; for example, "A/B:1" becomes
        // "A_B_1" on Windows.
        string temiz = new(string.Concat(ad ?? string.Empty).Select(c => gecersiz.Contains(c) ? '_' : c).ToArray());
        // An empty or whitespace-only result falls back to "Duvar"; otherwise surrounding spaces
        // are trimmed.
        return string.IsNullOrWhiteSpace(temiz) ? "Duvar" : temiz.Trim();
    }

    /// <summary>
    /// The timestamp, down to the second, gives distinct names to exports made in different
    /// seconds.
    /// </summary>
    public static string VarsayilanRaporAdi(RetainingWallAlternative wall) =>
        $"{GuvenliAd(wall.Name)}_DAYANMA_RAPORU_{DateTime.Now:yyyyMMdd_HHmmss}.docx";

    /// <summary>
    /// There is no timestamp, so exporting the same wall's section again produces the same name.
    /// </summary>
    public static string VarsayilanDxfAdi(RetainingWallAlternative wall) =>
        GuvenliAd(wall.Name) + "_KESIT.dxf";

    /// <summary>Senkron üretim: şablon seçilir, rapor üretilir.</summary>
    public static RetainingRaporCikti WordUret(
        BrireVio.Models.ProjectData proje,
        RetainingWallAlternative wall,
        RetainingModuleSettings settings,
        string cikisYolu,
        IReadOnlyDictionary<string, byte[]>? paftalar,
        RetainingRaporSecenek? secenek = null)
    {
        // Single-wall entry: no check collector is passed, only the selection options.
        var sonuc = WordUretTurkce(proje, wall, settings, cikisYolu, paftalar, secenek: secenek);
        // The file is handed to OrtakBelgeCevirici.Dosya only after a successful generation.
        if (sonuc.Basarili)
            OrtakBelgeCevirici.Dosya(cikisYolu);
        return sonuc;
    }

    /// <summary>
    /// Shared worker for single and batch output; failures come back as results with zero counts,
    /// not as exceptions.
    /// </summary>
    private static RetainingRaporCikti WordUretTurkce(
        BrireVio.Models.ProjectData proje,
        RetainingWallAlternative wall,
        RetainingModuleSettings settings,
        string cikisYolu,
        IReadOnlyDictionary<string, byte[]>? paftalar,
        List<IReadOnlyList<RetainingTahkikMaddesi>>? tahkikToplayici = null,
        RetainingRaporSecenek? secenek = null)
    {
        // Types without a Word template, meaning anything other than reinforced concrete,
        // reinforced soil, stone or gabion, stop here.
        if (!RaporUretilebilir(wall.WallType))
            return new RetainingRaporCikti(false, "Bu duvar tipi için rapor şablonu bulunmuyor.",
                string.Empty, 0, 0, 0, Array.Empty<string>());

        string sablon = SablonYolu(wall.WallType);
        // A missing template file stops the run before any data is computed; the message includes
        // the path that was searched.
        if (!File.Exists(sablon))
            return new RetainingRaporCikti(false,
                "Rapor şablonu bulunamadı:\n" + sablon + "\n\nTemplates klasörünü kontrol edin.",
                string.Empty, 0, 0, 0, Array.Empty<string>());

        RetainingRaporPaketi paket = RetainingRaporVeri.Hazirla(proje, wall, settings, secenek);
        // Only the batch path supplies a collector; it receives each wall's check items in wall
        // order for the combined cover.
        tahkikToplayici?.Add(paket.Tahkikler);
        return RetainingRaporMotoru.Uret(sablon, cikisYolu, paket, paftalar, 15.5);
    }

    /// <summary>
    /// Every progress message and stage label passes through OrtakDil.Metin via this helper.
    /// </summary>
    private static string D(string tr) => OrtakDil.Metin(tr);

    /// <summary>
    /// Çok Alternatifli ekranından: her dolu duvar türü için bağımsız şablon + paftaları geçici klasöre
    /// üretir, birleşik <c>Dayanma.Birlesik</c> kapağı ile TEK .docx'e birleştirir
    /// ve yardımcı dosyaları siler.
    /// </summary>
    public static RetainingBirlestirmeSonucu TumDuvarlarWordUret(
        BrireVio.Models.ProjectData proje,
        IReadOnlyList<RetainingWallAlternative> duvarlar,
        RetainingModuleSettings settings,
        string cikisYolu,
        Func<RetainingWallAlternative, IReadOnlyDictionary<string, byte[]>?>? paftaUretici = null,
        Action<int, string>? ilerleme = null,
        CancellationToken iptal = default,
        RetainingRaporSecimi? secim = null)
    {
        // Walls whose types have no template are dropped silently; only an empty remainder is an
        // error.
        var dolu = duvarlar.Where(d => RaporUretilebilir(d.WallType)).ToList();
        if (dolu.Count == 0)
            return new RetainingBirlestirmeSonucu(false, "Rapor üretilebilecek duvar bulunamadı.",
                string.Empty, 0, 0);

        // Per-wall document paths, kept in the same order as dolu and merged after the cover.
        var yardimci = new List<string>();
        // Intermediate files live in a temporary folder that the finally block deletes on every
        // exit, including early returns.
        string klasor = OrtakKullaniciKoku.GeciciKlasor("dayanma_toplu");
        try
        {
            Directory.CreateDirectory(klasor);
            int sira = 0;
            // Collects each wall's check list for the combined cover package.
            var tahkiklerim = new List<IReadOnlyList<RetainingTahkikMaddesi>>();
            foreach (var d in dolu)
            {
                iptal.ThrowIfCancellationRequested();
                sira++;
                // Walls share the 5..85 progress band. With 4 walls the starts are 5, 25, 45 and
                // 65 and pay is 20, so the Word stage reports 15, 35, 55 and 75.
                int gun = 5 + (int)(80.0 * (sira - 1) / dolu.Count);
                int pay = (int)(80.0 / dolu.Count);

                ilerleme?.Invoke(gun, $"{sira}/{dolu.Count} — {d.Name}: {D(AsamaPafta)}");
                // Drawings are produced before the document; a null producer or a null result
                // means this wall gets no pictures.
                IReadOnlyDictionary<string, byte[]>? paftalar = paftaUretici?.Invoke(d);

                // Checked again after drawing, before the Word step starts.
                iptal.ThrowIfCancellationRequested();
                ilerleme?.Invoke(gun + pay / 2, $"{sira}/{dolu.Count} — {d.Name}: {D(AsamaWord)}");
                // The two-digit index, for example duvar01.docx, keeps part names unique within
                // the folder.
                var p = Path.Combine(klasor, $"duvar{sira:D2}.docx");
                // Per-wall options come from the selection by wall Id; without a selection they
                // are null.
                var sonuc = WordUretTurkce(proje, d, settings, p, paftalar, tahkiklerim, secim?.DuvarIcin(d.Id));
                // The first failing wall aborts the batch; its message is prefixed with the wall
                // name, and cikisYolu has not been written yet.
                if (!sonuc.Basarili)
                    return new RetainingBirlestirmeSonucu(false,
                        d.Name + " raporu üretilemedi.\n\n" + sonuc.Mesaj, string.Empty, 0, 0);
                yardimci.Add(p);
            }

            iptal.ThrowIfCancellationRequested();
            ilerleme?.Invoke(88, D("Kapak ve karşılaştırma özeti hazırlanıyor…"));
            // Cover template: the user's choice for the "Dayanma.Birlesik" slot, otherwise the
            // bundled file.
            string kapakSablon = OrtakSablonDeposu.Secili("Dayanma.Birlesik")
                ?? GeoGurur.SablonYolu("AADayanmaBirlesik.docx");
            if (!File.Exists(kapakSablon))
                return new RetainingBirlestirmeSonucu(false,
                    "Birleşik rapor kapak şablonu bulunamadı:\n" + kapakSablon, string.Empty, 0, 0);

            // Cover data is built from all included walls plus the collected checks, using the
            // selection's cover options.
            var kapakPaket = RetainingRaporVeri.BirlesikHazirla(proje, dolu, settings, tahkiklerim, secim?.Kapak());
            string kapakYol = Path.Combine(klasor, "00_kapak.docx");
            // The cover is rendered without any pictures.
            var kapak = RetainingRaporMotoru.Uret(kapakSablon, kapakYol, kapakPaket, null, 15.5);
            if (!kapak.Basarili)
                return new RetainingBirlestirmeSonucu(false, kapak.Mesaj, string.Empty, 0, 0);

            iptal.ThrowIfCancellationRequested();
            ilerleme?.Invoke(94, D("Belgeler birleştiriliyor…"));
            // The cover goes first, followed by the wall documents in wall order.
            var parcalar = new List<string> { kapakYol };
            parcalar.AddRange(yardimci);
            // Titles line up by index with the parts: null for the cover, then "name — type name"
            // for each wall, with blank names replaced by DuvarBaslikAdi.
            var basliklar = new List<string?> { null };
            basliklar.AddRange(dolu.Select(d => DuvarBaslikAdi(d) + " — " + RetainingRaporSablon.TipAdi(d.WallType)));
            var birlesik = RetainingRaporBirlestir.Birlestir(parcalar, cikisYolu, basliklar);
            // The merge has no checkpoint of its own, so a cancel that arrives during it is
            // handled afterwards by deleting the merged file.
            if (iptal.IsCancellationRequested)
            {
                YarimDosyayiSil(cikisYolu);
                return new RetainingBirlestirmeSonucu(false, IptalMesaji, string.Empty, 0, 0);
            }
            if (birlesik.Basarili)
                OrtakBelgeCevirici.Dosya(cikisYolu);
            // 100 is reported even when the merge failed; the caller reads birlesik for the
            // outcome.
            ilerleme?.Invoke(100, D("Toplu rapor hazır."));
            return birlesik;
        }
        catch (OperationCanceledException)
        {
            // Every checkpoint throw lands here; deleting cikisYolu does nothing when it was never
            // written, because YarimDosyayiSil checks that the file exists.
            YarimDosyayiSil(cikisYolu);
            return new RetainingBirlestirmeSonucu(false, IptalMesaji, string.Empty, 0, 0);
        }
        catch (Exception ex)
        {
            // This catch comes after the cancellation catch, so cancellations are not reported as
            // generic failures.
            return new RetainingBirlestirmeSonucu(false,
                "Toplu rapor üretilemedi.\n\n" + ex.Message, string.Empty, 0, 0);
        }
        finally
        {
            // Deletes the temporary folder recursively; failures are ignored so that cleanup never
            // replaces the returned result.
            try { if (Directory.Exists(klasor)) Directory.Delete(klasor, true); } catch { /* yardımcı geçici */ }
        }
    }

    /// <summary>
    /// Blank or null names become "Dayanma Yapısı"; other names are trimmed.
    /// </summary>
    private static string DuvarBaslikAdi(RetainingWallAlternative d) =>
        string.IsNullOrWhiteSpace(d.Name) ? "Dayanma Yapısı" : d.Name.Trim();

    public static void YarimDosyayiSil(string? yol)
    {
        // Skips blank paths and missing files, and swallows delete errors.
        try { if (!string.IsNullOrWhiteSpace(yol) && File.Exists(yol)) File.Delete(yol); }
        catch { /* kısmi dosya temizliği zorunlu değil */ }
    }

    /// <summary>
    /// Arka planda üretim: önce grafikler (<paramref name="paftaUretici"/>), sonra Word.
    /// İlerleme 0..1. İptal kontrol noktalarında yarım dosya silinir.
    /// </summary>
    public static RetainingRaporCikti WordUretArkaPlan(
        BrireVio.Models.ProjectData proje,
        RetainingWallAlternative wall,
        RetainingModuleSettings settings,
        string cikisYolu,
        Func<RetainingWallAlternative, IReadOnlyDictionary<string, byte[]>?>? paftaUretici,
        Action<double, string>? ilerleme,
        CancellationToken iptal,
        RetainingRaporSecenek? secenek = null)
    {
        // Only OperationCanceledException is caught here; other exceptions reach the caller.
        try
        {
            iptal.ThrowIfCancellationRequested();
            ilerleme?.Invoke(0.05, wall.Name + ": " + D(AsamaPafta));
            // Drawing runs first, covering 0.05 to 0.55 of progress, and Word follows.
            IReadOnlyDictionary<string, byte[]>? paftalar = paftaUretici?.Invoke(wall);

            iptal.ThrowIfCancellationRequested();
            ilerleme?.Invoke(0.55, wall.Name + ": " + D(AsamaWord));
            // The token is not passed into WordUret, so a cancel during Word writing is noticed
            // only after it returns.
            var sonuc = WordUret(proje, wall, settings, cikisYolu, paftalar, secenek);

            // If cancellation was requested by then, the written file is deleted and the result is
            // replaced with IptalMesaji.
            if (iptal.IsCancellationRequested)
            {
                YarimDosyayiSil(cikisYolu);
                return new RetainingRaporCikti(false, IptalMesaji,
                    string.Empty, 0, 0, 0, Array.Empty<string>());
            }
            // 1.0 is reported for any returned result, successful or not.
            ilerleme?.Invoke(1.0, D("Rapor hazır."));
            return sonuc;
        }
        catch (OperationCanceledException)
        {
            YarimDosyayiSil(cikisYolu);
            return new RetainingRaporCikti(false, IptalMesaji,
                string.Empty, 0, 0, 0, Array.Empty<string>());
        }
    }

    public static string VarsayilanTopluRaporAdi(BrireVio.Models.ProjectData proje)
    {
        // A null project or site, or a blank name, falls back to "Dayanma".
        string ana = string.IsNullOrWhiteSpace(proje?.Site?.ProjectName) ? "Dayanma" : proje.Site.ProjectName;
        return $"{GuvenliAd(ana)}_DAYANMA_TOPLU_RAPOR_{DateTime.Now:yyyyMMdd_HHmmss}.docx";
    }

    /// <summary>Paketi önizleme için hesaplar (şablon üretimi yok).</summary>
    public static RetainingRaporPaketi Paketle(
        BrireVio.Models.ProjectData proje, RetainingWallAlternative wall, RetainingModuleSettings settings) =>
        RetainingRaporVeri.Hazirla(proje, wall, settings, null);

    public static (bool Tamam, string Mesaj) DxfYaz(
        BrireVio.Models.ProjectData proje, RetainingWallAlternative wall, RetainingModuleSettings settings,
        string cikisYolu)
    {
        try
        {
            // The drawing title is the trimmed project name upper-cased with the invariant
            // culture, or a fixed default title.
            string proje0 = string.IsNullOrWhiteSpace(proje?.Site?.ProjectName)
                ? "DAYANMA YAPISI KESİTİ" : proje!.Site!.ProjectName!.Trim().ToUpperInvariant();
            // Title-block identity built from the project plus a fixed heading and standards text.
            var kim = PaftaKimligiKaynagi.Kur(proje, "DAYANMA YAPISI UYGULAMA PROJESİ",
                "TBDY 2018 · TS 7994 · KGM");
            var dxf = RetainingDxfExport.Olustur(wall, settings, new RetainingDxfSecenek
            {
                Baslik = proje0,
                Kimlik = kim,
            });
            // Written as UTF-8 without a byte-order mark.
            OrtakDosyaYaz.Metin(cikisYolu, dxf.Icerik, new System.Text.UTF8Encoding(false));
            // Runs only after a successful write, because a write exception jumps to the catch.
            OrtakBelgeCevirici.Dosya(cikisYolu);
            // The summary lists the entity count, layers and sheet names; a null sheet list prints
            // as empty.
            return (true,
                "DXF kesit yazıldı.\n\n"
                + $"Varlık sayısı : {dxf.VarlikSayisi}\n"
                + $"Katmanlar     : {string.Join(", ", dxf.Katmanlar)}\n"
                + $"Pafta         : {string.Join(", ", dxf.Paftalar ?? Array.Empty<string>())}\n"
                + "Kagit         : A1 (841 x 594 mm) — olcek her paftanin antetinde yazili\n\n"
                + cikisYolu);
        }
        catch (Exception ex)
        {
            // Any failure, whether in drawing or writing, becomes a false flag carrying the
            // exception message.
            return (false, "DXF yazılamadı.\n\n" + ex.Message);
        }
    }

    /// <summary>Çok Alternatifli: her duvar TEK DXF'e, paftalar yan yana.</summary>
    public static (bool Tamam, string Mesaj) DxfYazToplu(
        BrireVio.Models.ProjectData proje, IReadOnlyList<RetainingWallAlternative> duvarlar,
        RetainingModuleSettings settings, string cikisYolu)
    {
        try
        {
            // An empty list returns before any drawing or file is made.
            if (duvarlar.Count == 0) return (false, "Çizilecek duvar yok.");
            string proje0 = string.IsNullOrWhiteSpace(proje?.Site?.ProjectName)
                ? "DAYANMA YAPISI KESİTİ" : proje!.Site!.ProjectName!.Trim().ToUpperInvariant();
            var kim = PaftaKimligiKaynagi.Kur(proje, "DAYANMA YAPISI UYGULAMA PROJESİ",
                "TBDY 2018 · TS 7994 · KGM");
            // All walls go into one drawing, with their sheets placed side by side.
            var dxf = RetainingDxfExport.OlusturToplu(duvarlar, settings, new RetainingDxfSecenek
            {
                Baslik = proje0,
                Kimlik = kim,
            });
            OrtakDosyaYaz.Metin(cikisYolu, dxf.Icerik, new System.Text.UTF8Encoding(false));
            OrtakBelgeCevirici.Dosya(cikisYolu);
            // The sheet count falls back to 0 when the exporter returns no list.
            return (true,
                $"{duvarlar.Count} duvar tek DXF dosyasına yazıldı.\n\n"
                + $"Varlık sayısı : {dxf.VarlikSayisi}\n"
                + $"Pafta         : {dxf.Paftalar?.Count ?? 0} adet (yan yana)\n"
                + "Kagit         : A1 (841 x 594 mm) — olcek her paftanin antetinde yazili\n\n"
                + cikisYolu);
        }
        catch (Exception ex)
        {
            return (false, "Toplu DXF yazılamadı.\n\n" + ex.Message);
        }
    }

    /// <summary>Grafik anahtarlarını pafta PNG'si olarak diske yazar.</summary>
    public static (bool Tamam, string Mesaj) PaftalariYaz(
        RetainingWallAlternative wall, string klasor, IReadOnlyDictionary<string, byte[]> paftalar)
    {
        try
        {
            // Creates the target folder if it is missing.
            Directory.CreateDirectory(klasor);
            var liste = new List<string>();
            foreach (var (anahtar, bayt) in paftalar)
            {
                // Empty images are skipped and not counted.
                if (bayt.Length == 0) continue;
                // The file name is the safe wall name, an underscore and the key; for example, key
                // "kesit" gives "Duvar_kesit.png" for a blank-named wall.
                string yol = Path.Combine(klasor, GuvenliAd(wall.Name) + "_" + anahtar + ".png");
                OrtakDosyaYaz.Bayt(yol, bayt);
                liste.Add(Path.GetFileName(yol));
            }
            // Writing nothing counts as a failure even when no exception occurred.
            return liste.Count == 0
                ? (false, "Yazılabilecek pafta üretilemedi.")
                : (true, $"{liste.Count} pafta kaydedildi:\n" + string.Join("\n", liste));
        }
        catch (Exception ex)
        {
            // Files already written before the error stay on disk.
            return (false, "Paftalar kaydedilemedi.\n\n" + ex.Message);
        }
    }
}
