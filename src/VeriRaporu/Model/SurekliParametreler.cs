/*
 * Keeps the values that are reused across projects as one flat object, saved to the user settings
 * folder as indented UTF-8 JSON. ProjedenAl copies them from a project's Kunye, Muellifler and
 * Ayarlar and from one sondaj, Kaydet writes them, and Yukle reads them back. When the file is
 * missing or cannot be read, Yukle returns an empty object, adding a warning only when reading
 * fails. ProjeyeUygula and SondajaUygula push the values back through Yaz. Yaz never clears a
 * field and counts only real changes. Bos tells whether anything worth applying is held.
 */
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace VeriRaporu.Model;

/// <summary>
/// Sürekli parametreler: her projede aynı kalan firma, müellif, sondaj ekibi/ekipmanı ve SPT
/// bilgileri. Kullanıcı ayar klasöründe saklanır; yeni projeye ve yeni sondaja uygulanır.
/// </summary>
public sealed class SurekliParametreler
{
    /// <summary>
    /// These four are copied to and from the project's Kunye fields of the same names.
    /// </summary>
    public string YukleniciFirma { get; set; } = "";
    public string Isveren { get; set; } = "";
    public string Il { get; set; } = "";
    public string Ilce { get; set; } = "";

    /// <summary>
    /// This group matches the Muellifler fields of the same names one by one.
    /// </summary>
    public string JeolojiMuhendisi { get; set; } = "";
    public string JeolojiOdaSicil { get; set; } = "";
    public string JeofizikMuhendisi { get; set; } = "";
    public string JeofizikOdaSicil { get; set; } = "";
    public string InsaatMuhendisi { get; set; } = "";
    public string InsaatOdaSicil { get; set; } = "";
    public string GeoteknikMuhendisi { get; set; } = "";
    public string KontrolMuhendisi { get; set; } = "";
    public string Laboratuvar { get; set; } = "";
    public string LaboratuvarIzinBelgeNo { get; set; } = "";

    /// <summary>
    /// This group matches Sondaj fields and is applied only through SondajaUygula, never to the
    /// project itself.
    /// </summary>
    public string Sondor { get; set; } = "";
    public string SondorBelgeNo { get; set; } = "";
    public string SorumluJeolojiMuhendisi { get; set; } = "";
    public string MakineTipi { get; set; } = "";
    public string Yontem { get; set; } = "";
    public string UygulamaSekli { get; set; } = "";
    public string DelgiCapiMm { get; set; } = "";
    public string KarotCapi { get; set; } = "";
    public string SptSahmerdanTipi { get; set; } = "";
    /// <summary>
    /// A value of zero or below counts as unset, both in Bos and in SondajaUygula.
    /// </summary>
    public double MuhafazaBorusuM { get; set; }

    /// <summary>
    /// This group matches the VeriRaporuAyarlari fields of the same names.
    /// </summary>
    public string SptStandardi { get; set; } = "";
    public string SptKuyuCapiMm { get; set; } = "";
    public string SptEnerjiOrani { get; set; } = "";
    public string SptNumuneAlici { get; set; } = "";
    public string SptKilif { get; set; } = "";
    public string SablonAdi { get; set; } = "";
    /// <summary>
    /// A value of zero or below counts as unset here too, which matches the settings class, where 0
    /// means the default scale.
    /// </summary>
    public double LogOlcegiMmPerM { get; set; }

    /// <summary>
    /// Keeps JSON fields that this class does not know, so they survive a Yukle and Kaydet round
    /// trip.
    /// </summary>
    [JsonExtensionData] public Dictionary<string, JsonElement>? Ek { get; set; }

    /// <summary>Varsayılan dosya (kullanıcı ayar klasöründe).</summary>
    public static string VarsayilanDosya => Path.Combine(OrtakKullaniciKoku.Ayarlar, "veri_raporu_surekli_parametreler.json");

    /// <summary>Hiçbir değer girilmemiş mi?</summary>
    [JsonIgnore]
    public bool Bos => MuhafazaBorusuM <= 0 && LogOlcegiMmPerM <= 0 && Metinler().All(m => string.IsNullOrWhiteSpace(m));

    /// <summary>
    /// This list holds all 29 text properties. A new text property must be added here as well, or
    /// Bos will call an object that holds only that value empty.
    /// </summary>
    private IEnumerable<string> Metinler() => new[]
    {
        YukleniciFirma, Isveren, Il, Ilce, JeolojiMuhendisi, JeolojiOdaSicil, JeofizikMuhendisi, JeofizikOdaSicil,
        InsaatMuhendisi, InsaatOdaSicil, GeoteknikMuhendisi, KontrolMuhendisi, Laboratuvar, LaboratuvarIzinBelgeNo,
        Sondor, SondorBelgeNo, SorumluJeolojiMuhendisi, MakineTipi, Yontem, UygulamaSekli, DelgiCapiMm, KarotCapi,
        SptSahmerdanTipi, SptStandardi, SptKuyuCapiMm, SptEnerjiOrani, SptNumuneAlici, SptKilif, SablonAdi
    };

    /// <summary>Dosyadan okur; dosya yoksa boş parametreler, okunamazsa boş parametreler ve uyarı.</summary>
    public static SurekliParametreler Yukle(string? yol, out string? uyari)
    {
        // The warning is cleared first, so it stays null on every path that succeeds, including
        // when the file is missing.
        uyari = null;
        yol ??= VarsayilanDosya;
        try
        {
            // A missing file is not an error: the caller gets empty parameters and no warning.
            if (!File.Exists(yol)) return new();
            // A file whose JSON is the literal null gives null, which becomes an empty object
            // here. Properties the file lacks keep their defaults.
            return JsonSerializer.Deserialize<SurekliParametreler>(File.ReadAllText(yol, Encoding.UTF8)) ?? new();
        }
        catch (Exception ex)
        {
            // Any exception, whether from I/O or from malformed JSON, is caught here, and its
            // message follows a prefix in the current language.
            uyari = OrtakDil.Sec("Sürekli parametreler okunamadı: ", "Continuous parameters could not be read: ") + ex.Message;
            return new();
        }
    }

    /// <summary>Dosyaya yazar.</summary>
    public void Kaydet(string? yol)
    {
        yol ??= VarsayilanDosya;
        var klasor = Path.GetDirectoryName(yol);
        // For a bare file name, GetDirectoryName gives an empty string, so no folder is created.
        // Unlike Yukle, Kaydet lets write exceptions reach the caller.
        if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);
        File.WriteAllText(yol, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }), Encoding.UTF8);
    }

    /// <summary>Değerleri projeden (ve seçili sondajdan, yoksa ilk sondajdan) alır.</summary>
    public static SurekliParametreler ProjedenAl(VeriRaporuProjesi p, Sondaj? seciliSondaj)
    {
        var k = p.Kunye; var m = p.Muellifler; var a = p.Ayarlar;
        // If the project has no sondaj, s is null, so every sondaj field becomes "" and
        // MuhafazaBorusuM becomes 0.
        var s = seciliSondaj ?? p.Sondajlar.FirstOrDefault();
        return new SurekliParametreler
        {
            YukleniciFirma = k.YukleniciFirma, Isveren = k.Isveren, Il = k.Il, Ilce = k.Ilce,
            JeolojiMuhendisi = m.JeolojiMuhendisi, JeolojiOdaSicil = m.JeolojiOdaSicil,
            JeofizikMuhendisi = m.JeofizikMuhendisi, JeofizikOdaSicil = m.JeofizikOdaSicil,
            InsaatMuhendisi = m.InsaatMuhendisi, InsaatOdaSicil = m.InsaatOdaSicil,
            GeoteknikMuhendisi = m.GeoteknikMuhendisi, KontrolMuhendisi = m.KontrolMuhendisi,
            Laboratuvar = m.Laboratuvar, LaboratuvarIzinBelgeNo = m.LaboratuvarIzinBelgeNo,
            Sondor = s?.Sondor ?? "", SondorBelgeNo = s?.SondorBelgeNo ?? "", SorumluJeolojiMuhendisi = s?.SorumluJeolojiMuhendisi ?? "",
            MakineTipi = s?.MakineTipi ?? "", Yontem = s?.Yontem ?? "", UygulamaSekli = s?.UygulamaSekli ?? "",
            DelgiCapiMm = s?.DelgiCapiMm ?? "", KarotCapi = s?.KarotCapi ?? "", SptSahmerdanTipi = s?.SptSahmerdanTipi ?? "",
            MuhafazaBorusuM = s?.MuhafazaBorusuM ?? 0,
            SptStandardi = a.SptStandardi, SptKuyuCapiMm = a.SptKuyuCapiMm, SptEnerjiOrani = a.SptEnerjiOrani,
            SptNumuneAlici = a.SptNumuneAlici, SptKilif = a.SptKilif, SablonAdi = a.SablonAdi,
            LogOlcegiMmPerM = a.LogOlcegiMmPerM,
        };
    }

    /// <summary>
    /// Projeye uygular: <paramref name="ustuneYaz"/> ise dolu değerler projedekinin yerine geçer,
    /// değilse yalnız projede boş olan alanlar doldurulur. <paramref name="sondajlaraDa"/> ise
    /// sondaj alanları her sondaja da uygulanır. Değişen alan sayısını döndürür.
    /// </summary>
    public int ProjeyeUygula(VeriRaporuProjesi p, bool ustuneYaz, bool sondajlaraDa)
    {
        // n counts only the fields that were actually changed.
        int n = 0;
        var k = p.Kunye; var m = p.Muellifler; var a = p.Ayarlar;
        n += Yaz(YukleniciFirma, k.YukleniciFirma, v => k.YukleniciFirma = v, ustuneYaz);
        n += Yaz(Isveren, k.Isveren, v => k.Isveren = v, ustuneYaz);
        n += Yaz(Il, k.Il, v => k.Il = v, ustuneYaz);
        n += Yaz(Ilce, k.Ilce, v => k.Ilce = v, ustuneYaz);
        n += Yaz(JeolojiMuhendisi, m.JeolojiMuhendisi, v => m.JeolojiMuhendisi = v, ustuneYaz);
        n += Yaz(JeolojiOdaSicil, m.JeolojiOdaSicil, v => m.JeolojiOdaSicil = v, ustuneYaz);
        n += Yaz(JeofizikMuhendisi, m.JeofizikMuhendisi, v => m.JeofizikMuhendisi = v, ustuneYaz);
        n += Yaz(JeofizikOdaSicil, m.JeofizikOdaSicil, v => m.JeofizikOdaSicil = v, ustuneYaz);
        n += Yaz(InsaatMuhendisi, m.InsaatMuhendisi, v => m.InsaatMuhendisi = v, ustuneYaz);
        n += Yaz(InsaatOdaSicil, m.InsaatOdaSicil, v => m.InsaatOdaSicil = v, ustuneYaz);
        n += Yaz(GeoteknikMuhendisi, m.GeoteknikMuhendisi, v => m.GeoteknikMuhendisi = v, ustuneYaz);
        n += Yaz(KontrolMuhendisi, m.KontrolMuhendisi, v => m.KontrolMuhendisi = v, ustuneYaz);
        n += Yaz(Laboratuvar, m.Laboratuvar, v => m.Laboratuvar = v, ustuneYaz);
        n += Yaz(LaboratuvarIzinBelgeNo, m.LaboratuvarIzinBelgeNo, v => m.LaboratuvarIzinBelgeNo = v, ustuneYaz);
        n += Yaz(SptStandardi, a.SptStandardi, v => a.SptStandardi = v, ustuneYaz);
        n += Yaz(SptKuyuCapiMm, a.SptKuyuCapiMm, v => a.SptKuyuCapiMm = v, ustuneYaz);
        n += Yaz(SptEnerjiOrani, a.SptEnerjiOrani, v => a.SptEnerjiOrani = v, ustuneYaz);
        n += Yaz(SptNumuneAlici, a.SptNumuneAlici, v => a.SptNumuneAlici = v, ustuneYaz);
        n += Yaz(SptKilif, a.SptKilif, v => a.SptKilif = v, ustuneYaz);
        n += Yaz(SablonAdi, a.SablonAdi, v => a.SablonAdi = v, ustuneYaz);
        // Only a positive stored scale is applied. Without ustuneYaz it goes in only when the
        // project value is zero or below. Example: stored 20 and project 0 sets 20 and adds 1,
        // while project 25 stays 25. An equal value is not counted.
        if (LogOlcegiMmPerM > 0 && (ustuneYaz || a.LogOlcegiMmPerM <= 0) && a.LogOlcegiMmPerM != LogOlcegiMmPerM)
        {
            a.LogOlcegiMmPerM = LogOlcegiMmPerM;
            n++;
        }
        // Each sondaj's change count is added to n, so the result can be larger than the number of
        // project fields.
        if (sondajlaraDa)
            foreach (var s in p.Sondajlar) n += SondajaUygula(s, ustuneYaz);
        return n;
    }

    /// <summary>Sondaj ekibi ve ekipman alanlarını bir sondaja uygular; değişen alan sayısını döndürür.</summary>
    public int SondajaUygula(Sondaj s, bool ustuneYaz)
    {
        int n = 0;
        n += Yaz(Sondor, s.Sondor, v => s.Sondor = v, ustuneYaz);
        n += Yaz(SondorBelgeNo, s.SondorBelgeNo, v => s.SondorBelgeNo = v, ustuneYaz);
        n += Yaz(SorumluJeolojiMuhendisi, s.SorumluJeolojiMuhendisi, v => s.SorumluJeolojiMuhendisi = v, ustuneYaz);
        n += Yaz(MakineTipi, s.MakineTipi, v => s.MakineTipi = v, ustuneYaz);
        n += Yaz(Yontem, s.Yontem, v => s.Yontem = v, ustuneYaz);
        n += Yaz(UygulamaSekli, s.UygulamaSekli, v => s.UygulamaSekli = v, ustuneYaz);
        n += Yaz(DelgiCapiMm, s.DelgiCapiMm, v => s.DelgiCapiMm = v, ustuneYaz);
        n += Yaz(KarotCapi, s.KarotCapi, v => s.KarotCapi = v, ustuneYaz);
        n += Yaz(SptSahmerdanTipi, s.SptSahmerdanTipi, v => s.SptSahmerdanTipi = v, ustuneYaz);
        // This follows the same rule as the log scale. Example: stored 3 and sondaj 0 gives 3 and
        // adds 1, while sondaj 2 without ustuneYaz stays 2.
        if (MuhafazaBorusuM > 0 && (ustuneYaz || s.MuhafazaBorusuM <= 0) && s.MuhafazaBorusuM != MuhafazaBorusuM)
        {
            s.MuhafazaBorusuM = MuhafazaBorusuM;
            n++;
        }
        return n;
    }

    /// <summary>Boş parametre hiçbir şeyi silmez; aynı değer sayılmaz.</summary>
    private static int Yaz(string deger, string mevcut, Action<string> ata, bool ustuneYaz)
    {
        // A blank or whitespace-only stored value never overwrites anything, so saved parameters
        // cannot clear a field.
        if (string.IsNullOrWhiteSpace(deger)) return 0;
        // Without ustuneYaz, a field is filled only when its current value is blank.
        if (!ustuneYaz && !string.IsNullOrWhiteSpace(mevcut)) return 0;
        // The comparison is ordinal, so "Ankara" replacing "ankara" counts as a change.
        if (string.Equals(deger, mevcut, StringComparison.Ordinal)) return 0;
        // The setter is passed in as a delegate, so one helper can write fields on Kunye,
        // Muellifler, Ayarlar and Sondaj alike.
        ata(deger);
        return 1;
    }
}
