/*
 * Holds a fixed catalogue of design and reference codes, plus a declaration for each module scope
 * that says which codes it may choose. It formats code names for settings pages and reports, and
 * it builds a seepage report section as an ordered list of typed blocks. OrtakYonetmelik finds
 * codes through Bul, which ignores case, and finds a scope's declaration through Bildirim, which
 * throws on an unknown scope. When a stored choice is not selectable, Duzelt replaces it with the
 * scope default. SizmaRaporBolumu.Kur reads a SizmaRaporOzeti and asks SizmaRaporKaynagi's
 * settable static hooks for a staleness message; it swallows any exception a hook throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Ortak;

/// <summary>
/// Static registry. Both arrays are built once when the type initializes and are exposed read-only
/// through Tumu and Bildirimler.
/// </summary>
public static class OrtakYonetmelik
{
    /// <summary>
    /// These identifiers are the Kimlik keys in the registry and in module option lists. Bul
    /// matches them ignoring case, but SecilebilirMi and DurumNotu compare options ordinally
    /// against the registry's own spelling.
    /// </summary>
    public const string Tbdy2018 = "TBDY2018";
    public const string Kdyy2026 = "KDYY2026";
    public const string Ts500 = "TS500";
    public const string Afad16E = "AFAD16E";
    public const string FhwaGec7 = "FHWA_GEC7_2015";
    public const string En1997_1 = "EN1997_1";
    public const string Bs8006_2 = "BS8006_2";
    public const string Teblig2019 = "TEBLIG2019";

    /// <summary>Deprem yönetmeliklerinin seçildiği kapsam: zemin iyileştirme modülü.</summary>
    public const string DepremYonetmelikleri = YonetmelikKapsami.ZeminIyilestirme;

    /// <summary>
    /// Registry entries. Only entries whose type is Tasarim and whose status is Etkin can pass
    /// SecilebilirMi. DurumNotu gives entries marked Hazirlaniyor an in-preparation note.
    /// </summary>
    private static readonly TasarimYonetmeligi[] _kayit =
    [
        new(Tbdy2018, "2018 Türkiye Bina Deprem Yönetmeliği",
            "2018 Türkiye Bina Deprem Yönetmeliği", "TBDY-2018", "TBDY-2018",
            "Türkiye", "Türkiye", YonetmelikTuru.Tasarim, YonetmelikDurumu.Etkin,
            ["Sistem.DonatiKiriligi", "Sistem.Kaya", "Sistem.PassoHesap", "Hesap.GKMP", "Hesap.NonStatik",
             "Hesap.NonLineerSim", "Hesap.YataySim"], "", "", null),
        new(Kdyy2026, "Kıyı Düzenlemeleri Yönetmeliği", "Kıyı Düzenlemeleri Yönetmeliği",
            "KDYY-2026", "KDYY-2026", "Türkiye", "Türkiye", YonetmelikTuru.Tasarim, YonetmelikDurumu.Etkin,
            ["Hesap.NonLineerSim", "Sistem.PassoHesap", "Sistem.PassoTaban"], "", "", [Tbdy2018]),
        new(Ts500, "TS 500 Betonarme Tasarım ve Yapım Kuralları",
            "TS 500 Betonarme Tasarım ve Yapım Kuralları", "TS 500", "TS 500",
            "Türkiye", "Türkiye", YonetmelikTuru.Basvuru, YonetmelikDurumu.Etkin,
            ["Sistem.Kaya", "Hesap.NonLineerSim", "Hesap.NonStatik"], "", "", null),
        new(Afad16E, "TDY-2019 Toprak ve Dolgu Barajları Yönetmeliği",
            "TDY-2019 Toprak ve Dolgu Barajları Yönetmeliği", "TDY-2019", "TDY-2019",
            "Türkiye", "Türkiye", YonetmelikTuru.Basvuru, YonetmelikDurumu.Etkin,
            ["Hesap.NonStatik"], "", "", null),
        new(FhwaGec7, "FHWA GEC-7 Soil Nail Walls Geotechnical Engineering Circular No. 7",
            "FHWA GEC-7 Soil Nail Walls Geotechnical Engineering Circular No. 7", "FHWA-NHI-14-007", "FHWA GEC-7",
            "ABD", "USA", YonetmelikTuru.Tasarim, YonetmelikDurumu.Hazirlaniyor, ["Sistem.PassoTaban"],
            "-", "-", null),
        new(En1997_1, "EN 1997-1 Geotechnical Design (Eurocode 7)",
            "EN 1997-1 Geotechnical Design (Eurocode 7)", "EN 1997-1 (EC 7)", "EC 7",
            "AB", "EU", YonetmelikTuru.Tasarim, YonetmelikDurumu.Hazirlaniyor,
            ["Sistem.DonatiKiriligi", "Sistem.Kaya", "Sistem.PassoHesap", "Hesap.GKMP", "Hesap.NonStatik",
             "Hesap.NonLineerSim"], "2027", "-", null),
        new(Bs8006_2, "BS 8006-2 Code of practice for strengthened/reinforced soils and other fills",
            "BS 8006-2 Code of practice for strengthened/reinforced soils and other fills", "BS 8006-2", "BS 8006-2",
            "İngiltere", "UK", YonetmelikTuru.Tasarim, YonetmelikDurumu.Hazirlaniyor, ["Sistem.PassoTaban"],
            "2027", "-", null),
        new(Teblig2019, "ÇŞBGM-2019/7 Zemin Araştırmaları, Temel Etüdü ile İnceleme ve " +
             "Değerlendirmelere İlişkin Tebliğ", "ÇŞBGM Circular 2019/7 Soil Surveys, Foundation " +
             "Investigation and Reviews", "ÇŞBGM-2019/7", "ÇŞBGM-2019/7",
            "Türkiye", "Türkiye", YonetmelikTuru.Basvuru, YonetmelikDurumu.Etkin,
            ["Hesap.DinamikTemelErzaq", "Sistem.DonatiKiriligi"], "", "", null),
    ];

    /// <summary>
    /// Returns the backing array itself through the read-only interface, in declaration order.
    /// </summary>
    public static IReadOnlyList<TasarimYonetmeligi> Tumu => _kayit;

    /// <summary>
    /// Scans linearly. Null, empty or whitespace input returns null before the scan. Surrounding
    /// spaces are trimmed before the case-insensitive match, so " ts500 " finds the Ts500 entry.
    /// </summary>
    public static TasarimYonetmeligi? Bul(string? kimlik)
    {
        if (string.IsNullOrWhiteSpace(kimlik)) return null;
        var k = kimlik.Trim();
        foreach (var y in _kayit)
            if (string.Equals(y.Kimlik, k, StringComparison.OrdinalIgnoreCase)) return y;
        return null;
    }

    /// <summary>
    /// Per-scope declarations. Each gives a scope key, Turkish and English titles, a default code
    /// (read back as Varsayilan), the choosable options (Secenekler) and reference codes. Bildirim
    /// returns the first entry whose key matches.
    /// </summary>
    private static readonly ModulYonetmelikBildirimi[] _bildirimler =
    [
        new("Sistem.DonatiKiriligi", "TS 49 ve BS 44'te bulunmayan donatı kırılması menfezi", "Reinforcement Failure Outlet Not in TS 49/BS 44",
            Tbdy2018, [new(Tbdy2018, "", ""), new(En1997_1, "", "")], []),
        new("Sistem.Kaya", "TBDY 2018'de 'Kaya' için taşıma gücü sınırı bulunmadığı için ortalama tanımı yapılmıştır.", "Rock uses mean definition because TBDY 2018 has no 'Rock' configuration-borne capacity limit.",
            Tbdy2018, [new(Tbdy2018, "", ""), new(En1997_1, "", "")], [Ts500]),
        new("Sistem.PassoHesap", "TBDY 2018'de akma deformasyonu karşılığı sistem pasosu gibiye atıf yoktur.", "No TBDY 2018 reference for equivalent-system pass acceptance at yield deformation.",
            Tbdy2018, [new(Tbdy2018, "", ""), new(Kdyy2026, "", ""), new(En1997_1, "", "")], []),
        new("Sistem.PassoTaban", "Kabullenilen CEM Aşağı basitleştirilmiş.", "Simplified CEM sub-base acceptance.",
            Kdyy2026, [new(Kdyy2026, "", ""), new(FhwaGec7, "", ""), new(Bs8006_2, "", "")], []),
        new("Hesap.GKMP", "Tebliğ istekleri (Referans teorileri) tamamlandı.", "Circular requirements (and reference theories) are complete.",
            Tbdy2018, [new(Tbdy2018, "", ""), new(En1997_1, "", "")], []),
        new("Hesap.NonStatik", "Kabullenmiş denge (Equilibrium) ve sınır (Limit) konumlar.", "Accepted equilibrium and limit positions.",
            Tbdy2018, [new(Tbdy2018, "", ""), new(En1997_1, "", "")], [Afad16E, Ts500]),
        new("Hesap.NonLineerSim", "Kabullenmiş zaman tanımı ve ek dolgu menfezi", "Accepted time definition and subgrade failure outlet",
            Kdyy2026, [new(Kdyy2026, "", ""), new(En1997_1, "", "")], [Ts500]),
        new("Hesap.YataySim", "Kabullenilen ek dolgu menfezi.", "Accepted subgrade failure outlet.",
            Tbdy2018, [new(Tbdy2018, "", "")], []),
        new("Hesap.DinamikTemelErzaq", "Kabullenmiş kayma durumu.", "Accepted shear state.",
            Tbdy2018, [new(Tbdy2018, "", ""), new(En1997_1, "", "")], [Teblig2019]),
        // Modüllerin kendi kapsamları (YonetmelikKapsami): modüller ayar sayfalarında bunları sorar.
        Modul(YonetmelikKapsami.BrireVio, "Geoteknik rapor", "Geotechnical report", [Ts500, Teblig2019]),
        Modul(YonetmelikKapsami.Dayanma, "Dayanma yapıları", "Retaining structures", [Ts500]),
        Modul(YonetmelikKapsami.Renvefen, "Şev stabilitesi", "Slope stability", []),
        new(YonetmelikKapsami.ZeminCivisi, "Zemin çivisi", "Soil nails",
            Kdyy2026, [new(Kdyy2026, "", ""), new(FhwaGec7, "", ""), new(Bs8006_2, "", "")], []),
        Modul(YonetmelikKapsami.ZeminIyilestirme, "Zemin iyileştirme", "Ground improvement", []),
        Modul(YonetmelikKapsami.Kazik, "Kazıklı temeller", "Pile foundations", [Ts500]),
        Modul(YonetmelikKapsami.Iksa, "İksa", "Excavation support", [Ts500]),
        Modul(YonetmelikKapsami.Sismik, "Sahaya özel davranış", "Site-specific response", []),
        Modul(YonetmelikKapsami.VeriRaporu, "Veri raporu", "Data report", [Teblig2019]),
        new(YonetmelikKapsamlari.Tum, "İksa (tüm yönetmelikler)", "Excavation support (all codes)",
            Tbdy2018, [new(Tbdy2018, "", ""), new(Kdyy2026, "", ""), new(En1997_1, "", "")], []),
    ];

    /// <summary>TBDY 2018 varsayılanlı, Eurocode 7 seçenekli bir modül kapsamı.</summary>
    private static ModulYonetmelikBildirimi Modul(string kapsam, string adTr, string adEn, string[] basvurular)
        => new(kapsam, adTr, adEn, Tbdy2018, [new(Tbdy2018, "", ""), new(En1997_1, "", "")], basvurular);

    public static IReadOnlyList<ModulYonetmelikBildirimi> Bildirimler => _bildirimler;

    /// <summary>
    /// Matches the scope ordinally and case-sensitively, with no trimming, unlike Bul. An unknown
    /// scope raises ArgumentException, which can reach callers through Varsayilan, SecilebilirMi,
    /// Duzelt and DurumNotu.
    /// </summary>
    public static ModulYonetmelikBildirimi Bildirim(string kapsam)
    {
        foreach (var b in _bildirimler)
            if (string.Equals(b.Kapsam, kapsam, StringComparison.Ordinal)) return b;
        throw new ArgumentException("Bilinmeyen yönetmelik kapsamı: " + kapsam, nameof(kapsam));
    }

    /// <summary>
    /// Throws just as Bildirim does for an unknown scope.
    /// </summary>
    public static string Varsayilan(string kapsam) => Bildirim(kapsam).Varsayilan;

    /// <summary>
    /// A code is selectable for a scope only if it exists, is a design code (Tasarim), is in force
    /// (Etkin), and appears in that scope's options with an empty Turkish module note. For example,
    /// Ts500 is Etkin but is Basvuru, so the method returns false before the scope is looked up;
    /// FhwaGec7 fails because it is Hazirlaniyor.
    /// </summary>
    public static bool SecilebilirMi(string kapsam, string? kimlik)
    {
        var y = Bul(kimlik);
        if (y is null || y.Tur != YonetmelikTuru.Tasarim || y.Durum != YonetmelikDurumu.Etkin)
            return false;

        // The comparison uses y.Kimlik, the registry spelling, so input with different casing
        // still matches here ordinally.
        foreach (var s in Bildirim(kapsam).Secenekler)
            if (string.Equals(s.Kimlik, y.Kimlik, StringComparison.Ordinal))
                return s.ModulNotuTr.Length == 0;
        return false;
    }

    /// <summary>
    /// Normalizes a stored choice. A selectable code comes back in its registry spelling; anything
    /// else gives the scope default. Example: Tbdy2018 on the ZeminCivisi scope is Tasarim and
    /// Etkin but is not among that scope's options, so the result is the default Kdyy2026.
    /// </summary>
    public static string Duzelt(string kapsam, string? kimlik)
        => SecilebilirMi(kapsam, kimlik) ? Bul(kimlik)!.Kimlik : Varsayilan(kapsam);

    /// <summary>
    /// An explicit flag wins. Null falls back to OrtakDil.IngilizceMi, read at the moment of the
    /// call.
    /// </summary>
    private static bool En(bool? ingilizce) => ingilizce ?? OrtakDil.IngilizceMi;

    /// <summary>
    /// An unknown identifier comes back unchanged, or as an empty string for null, so unregistered
    /// codes still render as text.
    /// </summary>
    public static string KisaAd(string kimlik, bool? ingilizce = null)
    {
        var y = Bul(kimlik);
        return y is null ? kimlik ?? string.Empty : En(ingilizce) ? y.KisaAdEn : y.KisaAdTr;
    }

    /// <summary>
    /// Uses the same unknown-code fallback as KisaAd, but returns the long name in the chosen
    /// language.
    /// </summary>
    public static string Ad(string kimlik, bool? ingilizce = null)
    {
        var y = Bul(kimlik);
        return y is null ? kimlik ?? string.Empty : En(ingilizce) ? y.AdEn : y.AdTr;
    }

    /// <summary>
    /// Joins the short name and the trimmed clause with one space. A blank clause gives the short
    /// name alone.
    /// </summary>
    public static string Atif(string kimlik, string? madde = null, bool? ingilizce = null)
    {
        var kisa = KisaAd(kimlik, ingilizce);
        return string.IsNullOrWhiteSpace(madde) ? kisa : kisa + " " + madde.Trim();
    }

    /// <summary>
    /// Each companion code is rendered through KisaAd in the same language, and the results are
    /// joined with commas inside parentheses. A companion missing from the registry shows as its
    /// raw identifier.
    /// </summary>
    public static string KisaAdEslikcili(string kimlik, bool? ingilizce = null)
    {
        var y = Bul(kimlik);
        var ana = KisaAd(kimlik, ingilizce);
        if (y is null || y.EslikciListesi.Count == 0)
            return ana;

        return ana + " (" + string.Join(", ", y.EslikciListesi.Select(e => KisaAd(e, ingilizce))) + ")";
    }

    /// <summary>
    /// Builds an option label: short name with companions, an em dash, then the long name and the
    /// country, all in one language. The language is resolved once and passed down as a concrete
    /// bool so every part agrees.
    /// </summary>
    public static string SecenekMetni(string kimlik, bool? ingilizce = null)
    {
        var y = Bul(kimlik);
        if (y is null) return kimlik ?? string.Empty;
        var en = En(ingilizce);
        return KisaAdEslikcili(kimlik, en) + " — " + (en ? y.AdEn : y.AdTr) + " " + (en ? y.UlkeEn : y.UlkeTr);
    }

    /// <summary>
    /// Returns the first note that applies, in this order: unknown code, in preparation, listed
    /// option with a non-empty module note, code not listed for the scope. Otherwise it returns an
    /// empty string, meaning no note. The first two checks run before the scope lookup, so those
    /// cases never throw for an unknown scope.
    /// </summary>
    public static string DurumNotu(string kapsam, string kimlik, bool? ingilizce = null)
    {
        var en = En(ingilizce);
        var y = Bul(kimlik);
        if (y is null)
            return en ? "Missing code reference" : "Eksik yönetmelik referansı";
        if (y.Durum == YonetmelikDurumu.Hazirlaniyor)
            return en ? "Code in preparation" : "Hazırlanıyor";
        var bulundu = false;
        foreach (var s in Bildirim(kapsam).Secenekler)
            if (string.Equals(s.Kimlik, y.Kimlik, StringComparison.Ordinal))
            {
                bulundu = true;
                // Only the Turkish note field is tested; the language flag alone chooses the
                // English or Turkish text.
                if (s.ModulNotuTr.Length > 0)
                    return en ? "Module accepted" : "Modül kabullenmiş";
            }
        if (!bulundu)
            return en ? "Accepted alternative code" : "Mevcut alternatif yönetmelik";
        return string.Empty;
    }

    /// <summary>
    /// Prefixes a localized label to the text from RaporDegeri.
    /// </summary>
    public static string RaporSatiri(string kimlik, bool? ingilizce = null)
    {
        var en = En(ingilizce);
        return (en ? "Code: " : "Yönetmelik: ") + RaporDegeri(kimlik, en);
    }

    /// <summary>
    /// Uses the same fallback as KisaAd. A known code renders as its short name with companions, an
    /// em dash, and its long name.
    /// </summary>
    public static string RaporDegeri(string kimlik, bool? ingilizce = null)
    {
        var en = En(ingilizce);
        var y = Bul(kimlik);
        return y is null ? kimlik ?? string.Empty : KisaAdEslikcili(kimlik, en) + " — " + (en ? y.AdEn : y.AdTr);
    }

    /// <summary>
    /// Passes the owner's stored code through Duzelt first, so a non-selectable choice is reported
    /// as the scope default. An unknown scope key throws from Bildirim.
    /// </summary>
    public static string RaporSatiri(ITasarimYonetmeligiSahibi sahip, bool? ingilizce = null)
        => RaporSatiri(Duzelt(sahip.YonetmelikKapsami, sahip.TasarimYonetmeligi), ingilizce);
}

/// <summary>
/// One report element. Which fields matter depends on Tur, as Kur builds them: paragraphs and list
/// items use Metin, subheadings use Baslik, tables use Basliklar and Satirlar, figures use Png with
/// Metin as the caption, and warnings use Baslik and Metin.
/// </summary>
public sealed class SizmaRaporBlok
{
    public SizmaBlokTuru Tur { get; init; }
    public string Baslik { get; init; } = string.Empty;
    public string Metin { get; init; } = string.Empty;
    public string[] Basliklar { get; init; } = [];
    /// <summary>
    /// Kur builds every row with as many cells as Basliklar has headers: six for the stage table
    /// and four for the permeability table.
    /// </summary>
    public List<string[]> Satirlar { get; init; } = [];
    public byte[] Png { get; init; } = [];
}

public static class SizmaRaporBolumu
{
    public static string BolumBasligi() => OrtakDil.C("Sızma raporu / Seepage report");

    /// <summary>
    /// Adds blocks in a fixed order: source paragraph, optional stale-stamp warning, optional usage
    /// paragraph, pipe figures, hole figures, stage table, permeability table, engineer items. A
    /// null or Bos summary returns an empty list. A null hesaptaKullanildi leaves out the usage
    /// paragraph.
    /// </summary>
    public static List<SizmaRaporBlok> Kur(SizmaRaporOzeti? ozet, string? guncelDamga, bool? hesaptaKullanildi)
    {
        // Puts a dash placeholder in blank text cells.
        string Bos(string? s) => string.IsNullOrWhiteSpace(s) ? "—" : s;

        var blok = new List<SizmaRaporBlok>();
        if (ozet is null || ozet.Bos) return blok;

        // Numbers use the shared report culture; the transfer time below uses the invariant
        // culture and a fixed pattern instead.
        var kul = OrtakDil.Kultur;

        string Sayi(double v, string f = "0.##") => v.ToString(f, kul);

        // Null and NaN both print as a dash. The default format keeps two decimals, so 1.234
        // prints as 1.23 with the culture's separator.
        string SayiVeyaTire(double? v, string f = "0.00")
            => v.HasValue && !double.IsNaN(v.Value) ? v.Value.ToString(f, kul) : "—";

        // Stamps are cut to their first 12 characters for display only; the comparison below uses
        // the full strings.
        var turDamga = ozet.Damga.Length > 12 ? ozet.Damga[..12] : ozet.Damga;
        blok.Add(P(OrtakDil.K("Delikli boru sızması hesabı için PENG kesitinden aktarılan pasaport: {0} (damga {1}, " +
            "aktarım {2}, kesit {3}). Boru kat " +
            "edilen etkin dikey yol, önceden oturtulmuş kabarma üst taban derinliği baz alınarak hesaplanmıştır " +
            "(ObjectARX'ten aktarılmıştır, ARCHITECTURE.md §5).",
            Bos(ozet.Kaynak), Bos(turDamga), ozet.AktarimZamani == default
                ? "—" : ozet.AktarimZamani.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture),
            Bos(ozet.KesitAdi))));

        // Warns only when both stamps are non-blank and differ ordinally. If either stamp is
        // missing, no warning is added.
        if (!string.IsNullOrWhiteSpace(guncelDamga) && !string.IsNullOrWhiteSpace(ozet.Damga)
            && !string.Equals(guncelDamga, ozet.Damga, StringComparison.Ordinal))
        {
            var guncel = guncelDamga.Length > 12 ? guncelDamga[..12] : guncelDamga;
            // A non-empty message from the hook replaces the built-in text. The call cannot throw
            // here because EskimeIletisi catches exceptions.
            var eskimeIletisisi = SizmaRaporKaynagi.EskimeIletisi();
            blok.Add(new SizmaRaporBlok
            {
                Tur = SizmaBlokTuru.Uyari,
                Baslik = OrtakDil.C("Dayanım aktarım uyarısı / Carrier transfer warning"),
                Metin = eskimeIletisisi.Length > 0
                    ? OrtakDil.K("{0}", eskimeIletisisi)
                    : OrtakDil.K("Aktarılan kapasite aktarım anındaki kesit düzenine aittir (PENG damgası {0}); " +
                        "pasaportun damgası {1}. İlgili somut dayanım bileşenlerinin yeniden aktarılması gerekir.",
                        guncel, Bos(turDamga)),
            });
        }

        if (hesaptaKullanildi.HasValue)
        {
            blok.Add(P(hesaptaKullanildi.Value
                ? OrtakDil.C("Burada öncelikle ActiveDocument anlık kesitinden atılan son aktarım anındaki " +
                  "karşılıklar hesaplanmıştır; sistem kımıltısı bu aktarım geçerliliğindedir.")
                : OrtakDil.C("Aktarım karşılıkları raporlama izoluyonundan okunmuştur; sızma için hesaplarda " +
                  "anlık kesitin kendisi kullanılamayacağından kabarma üst taban derinliği üzere kesit " +
                  "değerleri pasaporttan alınmıştır.")));
        }

        // Figures are split by exact, case-sensitive Tur text, and entries with no image bytes are
        // dropped. A figure with any other Tur value is not rendered.
        var sekiller = ozet.Sekiller.Where(s => s.Tur == "Boru" && s.Png.Length > 0).ToList();
        var delikler = ozet.Sekiller.Where(s => s.Tur == "Delik" && s.Png.Length > 0).ToList();
        if (sekiller.Count > 0)
        {
            blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.AltBaslik, Baslik = OrtakDil.C("Boru şekli") });
            foreach (var s in sekiller)
                blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.Sekil, Png = s.Png,
                    Metin = OrtakDil.K("Kat edilen yol üzerindeki en büyük net ilave basınç: {0} kPa.",
                        SayiVeyaTire(s.EnBuyukKpa)) });
        }

        if (delikler.Count > 0)
        {
            blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.AltBaslik, Baslik = OrtakDil.C("Delik şekli") });
            foreach (var s in delikler)
                blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.Sekil, Png = s.Png,
                    Metin = OrtakDil.K("Delik {0}: kat edilen yol üzerindeki en büyük net ilave basınç {1} kPa.",
                    Bos(s.Ad), SayiVeyaTire(s.EnBuyukKpa)) });
        }

        // Keeps a stage only if it has at least one of the four ratio values; EnBuyukNetKpa alone
        // does not qualify it.
        var asamalar = ozet.Asamalar.Where(a => a.CikisHidrolikEgimi.HasValue || a.KritikEgim.HasValue
            || a.KabarmaGuvenlikSayisi.HasValue || a.HydOrani.HasValue).ToList();
        if (asamalar.Count > 0)
        {
            blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.AltBaslik, Baslik = OrtakDil.C("Hidrolik üst taban geçiş özeti / Hydraulic head transition summary") });
            blok.Add(P(OrtakDil.C("U32 / 4U / 2U aşamalarına, sondaj yarıçapının ve kesit düzeninin tüm kazı " +
                "derinliğinde korunduğu doğrulanamadı; bunlar sondaj kusursuzca yaklaşımıdır, izometrik taramanın " +
                "eşdeğeri değildir. GerçekIsYarıçapıOranı tam izometrik taramanın kapsandığını söylemez.")));
            var tablo = new SizmaRaporBlok
            {
                Tur = SizmaBlokTuru.Tablo,
                Basliklar = [
                    OrtakDil.C("Aşama"), OrtakDil.C("Kazı derinliği (m)"), OrtakDil.C("Çıkış kotu üstündeki basınç(m)"),
                    OrtakDil.C("Kritik basınç(m)"),
                    OrtakDil.C("Gerektirilen duvar güvenlik oranı"),
                    OrtakDil.C("İzin verilen hidrolik oran")],
            };
            // An unnamed stage gets a generic label. A depth of zero or less prints as a dash.
            foreach (var a in asamalar)
                tablo.Satirlar.Add([
                    string.IsNullOrWhiteSpace(a.Ad) ? OrtakDil.C("Aşama") : a.Ad,
                    a.KaziDerinligiM > 0 ? Sayi(a.KaziDerinligiM, "0.##") : "—",
                    SayiVeyaTire(a.CikisHidrolikEgimi), SayiVeyaTire(a.KritikEgim), SayiVeyaTire(a.KabarmaGuvenlikSayisi),
                    SayiVeyaTire(a.HydOrani),
                ]);
            blok.Add(tablo);
        }

        if (ozet.KDegerleri.Count > 0)
        {
            blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.AltBaslik,
                Baslik = OrtakDil.C("AKS 2018/2026 ve PG 2025 yerleşik malzeme kitaplığı karşılıkları / +09.3") });
            blok.Add(P(OrtakDil.C("Kitaplık kartında hangi madde ve yönetmelik dikkate alınarak atıf gösteriliyorsa atıf " +
                "olarak alınır; atıf gösterilmiyorsa her kitaplığın kendi yerleşik karşılığı aynen işletilir. " +
                "Değer Bekliyor ise ilgili kitaplık izoluyonunun yayımladığı değer bekleniyor ve sonuçlar geçerli " +
                "değildir kuralı uygulanır; Atıf var — tez tam değeri ile no-internet temelde bekliyor durumlarının hiçbiri " +
                "değer yazılmış gibi sunulmaz.")));
            var tablo = new SizmaRaporBlok
            {
                Tur = SizmaBlokTuru.Tablo,
                Basliklar = [OrtakDil.C("Kitaplık kartındaki ad"), "Kx (m/s)", "Ky (m/s)",
                              OrtakDil.C("Durum / Kaynak")],
            };
            foreach (var k in ozet.KDegerleri)
            {
                // The status is localized and the source is printed as given. They are joined with
                // an em dash only when both exist; a row with neither gets the dash placeholder.
                var durum = string.IsNullOrWhiteSpace(k.Durum) ? string.Empty : OrtakDil.C(k.Durum);
                var durumVeKaynak = string.IsNullOrWhiteSpace(k.Kaynak) ? durum
                            : durum.Length == 0 ? k.Kaynak
                            : durum + " — " + k.Kaynak;
                // Permeabilities print in scientific form with up to eight decimals and a signed
                // exponent; for example 0.00012 prints as 1.2E-4.
                tablo.Satirlar.Add([Bos(k.Ad),
                    k.KxMs.HasValue ? k.KxMs.Value.ToString("0.########E+0", kul) : "—",
                    k.KyMs.HasValue ? k.KyMs.Value.ToString("0.########E+0", kul) : "—", Bos(durumVeKaynak)]);
            }
            blok.Add(tablo);
        }

        // User assumptions get a label prefix and notes do not; both pass through OrtakDil.Metin.
        if (ozet.KullaniciKabulleri.Count > 0 || ozet.Notlar.Count > 0)
        {
            blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.AltBaslik, Baslik = OrtakDil.C("Mühendis kartı / Engineer certificate") });
            foreach (var k in ozet.KullaniciKabulleri)
                blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.Madde, Metin = OrtakDil.C("Kullanıcı kabulü") + ": " + OrtakDil.Metin(k) });
            foreach (var n in ozet.Notlar)
                blok.Add(new SizmaRaporBlok { Tur = SizmaBlokTuru.Madde, Metin = OrtakDil.Metin(n) });
        }

        return blok;
    }

    private static SizmaRaporBlok P(string metin) => new SizmaRaporBlok { Tur = SizmaBlokTuru.Paragraf, Metin = metin };
}

/// <summary>
/// Transfer summary that Kur reads. Surum starts at GuncelSurum on a new instance, and every list
/// starts empty.
/// </summary>
public sealed class SizmaRaporOzeti
{
    public const int GuncelSurum = 1;

    public int Surum { get; set; } = GuncelSurum;
    public string Hedef { get; set; } = string.Empty;
    public string Kaynak { get; set; } = string.Empty;
    public string Damga { get; set; } = string.Empty;
    public string KesitAdi { get; set; } = string.Empty;
    /// <summary>
    /// default(DateTime) counts as unknown; Kur prints a dash for it.
    /// </summary>
    public DateTime AktarimZamani { get; set; }

    public List<SizmaRaporAsama> Asamalar { get; set; } = [];
    public List<SizmaRaporK> KDegerleri { get; set; } = [];
    public List<string> KullaniciKabulleri { get; set; } = [];
    public List<string> Notlar { get; set; } = [];
    public List<SizmaRaporSekil> Sekiller { get; set; } = [];

    /// <summary>
    /// True only when all five lists are empty. Scalar fields such as Kaynak and Damga are not
    /// checked, so a summary holding only header data produces no report blocks.
    /// </summary>
    public bool Bos => Sekiller.Count == 0 && Asamalar.Count == 0 && KDegerleri.Count == 0
                    && Notlar.Count == 0 && KullaniciKabulleri.Count == 0;
}

public sealed class SizmaRaporAsama
{
    public string Ad { get; set; } = string.Empty;
    /// <summary>
    /// Kur treats zero or less as not given and prints a dash.
    /// </summary>
    public double KaziDerinligiM { get; set; }
    public double? EnBuyukNetKpa { get; set; }
    public double? CikisHidrolikEgimi { get; set; }
    public double? KritikEgim { get; set; }
    public double? KabarmaGuvenlikSayisi { get; set; }
    public double? HydOrani { get; set; }

    /// <summary>
    /// True when any of the five optional values is present.
    /// </summary>
    public bool BilgiVar => EnBuyukNetKpa.HasValue || CikisHidrolikEgimi.HasValue
        || KritikEgim.HasValue || KabarmaGuvenlikSayisi.HasValue || HydOrani.HasValue;
}

public sealed class SizmaRaporK
{
    public string Ad { get; set; } = string.Empty;
    /// <summary>
    /// Permeability in metres per second; Kur prints null as a dash.
    /// </summary>
    public double? KxMs { get; set; }
    public double? KyMs { get; set; }
    public string Durum { get; set; } = string.Empty;
    public string Kaynak { get; set; } = string.Empty;
}

public sealed class SizmaRaporSekil
{
    /// <summary>
    /// Decides the report section. Kur recognizes only the exact values "Boru" and "Delik".
    /// </summary>
    public string Tur { get; set; } = string.Empty;
    public string Ad { get; set; } = string.Empty;
    public double? EnBuyukKpa { get; set; }
    public byte[] Png { get; set; } = [];
}

/// <summary>
/// Static hooks that the host sets, so report code can get the current stamp and the staleness
/// text. The hooks are shared by every caller in the process.
/// </summary>
public static class SizmaRaporKaynagi
{
    public static Func<string?>? GuncelDamgaSaglayici { get; set; }

    public static string? GuncelDamga()
    {
        // An unset hook gives null, and any exception the hook throws is swallowed and also gives
        // null.
        try { return GuncelDamgaSaglayici?.Invoke(); }
        catch { return null; }
    }

    public static Func<string?>? EskimeIletisiSaglayici { get; set; }

    public static string EskimeIletisi()
    {
        // The result is trimmed. An unset hook, a null result or an exception all give an empty
        // string, which Kur takes as a sign to use its built-in warning text.
        try { return EskimeIletisiSaglayici?.Invoke()?.Trim() ?? string.Empty; }
        catch { return string.Empty; }
    }
}
