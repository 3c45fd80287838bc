/*
 * Holds the project data that is read and written as JSON with System.Text.Json, where each class
 * keeps unrecognized JSON properties in its Ek dictionary so they are not lost. SondajBul and
 * NumuneBul do exact, case-insensitive lookups over the boreholes. NumuneDerinligi tries NumuneBul
 * first, then compares normalized identifiers across boreholes and then pits. AdlariTamamla fills
 * in blank borehole and pit names.
 */
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

public sealed class VeriRaporuProjesi
{
    /// <summary>Şema sürümü.</summary>
    public int SemaSurumu { get; set; } = 1;
    public ProjeKunyesi Kunye { get; set; } = new();
    public Muellifler Muellifler { get; set; } = new();
    public VeriRaporuAyarlari Ayarlar { get; set; } = new();
    public List<Sondaj> Sondajlar { get; set; } = new();
    public List<ArastirmaCukuru> Cukurlar { get; set; } = new();
    public List<JeofizikSerimi> Jeofizik { get; set; } = new();

    /// <summary>Jeofizik cihaz kaydı.</summary>
    public JeofizikCihazKaydi? JeofizikEkipmani { get; set; }

    public VaziyetPlani Vaziyet { get; set; } = new();
    public List<LabSonucu> LabSonuclari { get; set; } = new();
    public List<Fotograf> Fotograflar { get; set; } = new();
    public CevreBilgileri Cevre { get; set; } = new();

    /// <summary>Serbest uzun metinler (anahtar → metin).</summary>
    public Dictionary<string, string> Metinler { get; set; } = new();

    /// <summary>Bilinmeyen alanları DÖNÜŞTÜRMEZ, yutmaz (ileri uyumluluk).</summary>
    [JsonExtensionData]
    public Dictionary<string, System.Text.Json.JsonElement>? Ek { get; set; }

    /// <summary>İsimle sondaj (büyük/küçük duyarsız).</summary>
    public Sondaj? SondajBul(string ad)
    {
        // Blank input returns null without scanning. Only the argument is trimmed, so a stored
        // name with surrounding spaces will not match, and with duplicate names the first in list
        // order wins.
        if (string.IsNullOrWhiteSpace(ad)) return null;
        var hedef = ad.Trim();
        foreach (var s in Sondajlar)
            if (string.Equals(s.Ad, hedef, StringComparison.OrdinalIgnoreCase)) return s;
        return null;
    }

    /// <summary>Kimliğiyle numune (büyük/küçük duyarsız).</summary>
    public (Sondaj? Sondaj, Numune? Numune) NumuneBul(string kimlik)
    {
        // Only borehole samples are searched here, not pit samples. The first matching
        // borehole/sample pair in list order is returned.
        if (string.IsNullOrWhiteSpace(kimlik)) return (null, null);
        var hedef = kimlik.Trim();
        foreach (var s in Sondajlar)
            foreach (var n in s.Numuneler)
                if (string.Equals(n.Kimlik(s), hedef, StringComparison.OrdinalIgnoreCase))
                    return (s, n);
        return (null, null);
    }

    /// <summary>Numunenin üst/alt derinliği: önce kimlik eşleşmesi, yoksa
    /// sayılar düzleştirilerek sondaj ve çukur numunelerinde aranır. Yoksa null.</summary>
    public (double ustM, double altM)? NumuneDerinligi(string kimlik)
    {
        if (string.IsNullOrWhiteSpace(kimlik)) return null;

        // An exact, case-insensitive identifier match takes precedence over the looser normalized
        // comparison below.
        var (_, n) = NumuneBul(kimlik);
        if (n is not null) return (n.UstM, n.AltM);

        // Sayısal parçalardaki baştaki sıfırlar yok sayılarak eşlenir
        // ("4/SONDAJ-001" → "4/SONDAJ-1").
        var hedef = AnlamsizSayiyiDüzleştir(kimlik);
        // Boreholes are scanned before pits, so if a borehole sample and a pit sample normalize to
        // the same text, the borehole sample's depths are returned.
        foreach (var s in Sondajlar)
            foreach (var nn in s.Numuneler)
                if (AnlamsizSayiyiDüzleştir(nn.Kimlik(s)) == hedef)
                    return (nn.UstM, nn.AltM);
        // Pit samples get their identifier from KimlikCukur instead of Kimlik.
        foreach (var ç in Cukurlar)
            foreach (var nn in ç.Numuneler)
                if (AnlamsizSayiyiDüzleştir(nn.KimlikCukur(ç)) == hedef)
                    return (nn.UstM, nn.AltM);
        return null;
    }

    /// <summary>
    /// Both the query and every candidate pass through this, so they are compared in the same
    /// canonical form.
    /// </summary>
    private static string AnlamsizSayiyiDüzleştir(string ad)
    {
        var parçalar = ad.Trim().ToUpperInvariant().Replace('İ', 'I').Replace('–', '-').Replace('—', '-').Replace('\\', '/').Replace(" ", "").Split('/');
        for (var i = 0; i < parçalar.Length; i++)
        {
            var p = parçalar[i];
            // j walks back over the trailing run of digits, so only the digits at the end of a
            // segment are affected. A segment such as "A01B" ends in a letter and stays unchanged.
            var j = p.Length;
            while (j > 0 && char.IsDigit(p[j - 1])) j--;
            // Leading zeros are stripped from that trailing run, and PadLeft keeps a single "0" if
            // the run was all zeros. For example, "SONDAJ-001" gives j=7 and becomes "SONDAJ-1",
            // while "SK-000" becomes "SK-0".
            if (j < p.Length) parçalar[i] = p[..j] + p[j..].TrimStart('0').PadLeft(1, '0');
        }
        return string.Join("/", parçalar);
    }

    /// <summary>Boş kalan adları <c>Sondaj-N</c> / <c>Cukur-N</c> olarak tamamlar.</summary>
    public void AdlariTamamla()
    {
        // The number comes from the item's 1-based position in the list. Only blank names are
        // replaced, and existing names are left as they are.
        for (var i = 0; i < Sondajlar.Count; i++)
            if (string.IsNullOrWhiteSpace(Sondajlar[i].Ad)) Sondajlar[i].Ad = "Sondaj-" + (i + 1);
        for (var i = 0; i < Cukurlar.Count; i++)
            if (string.IsNullOrWhiteSpace(Cukurlar[i].Ad)) Cukurlar[i].Ad = "Cukur-" + (i + 1);
    }
}

public sealed class ProjeKunyesi
{
    public string ProjeAdi { get; set; } = "";
    public string Isveren { get; set; } = "";
    public string YukleniciFirma { get; set; } = "";
    public string RaporNo { get; set; } = "";
    public string RaporTarihi { get; set; } = "";

    /// <summary>
    /// Location and parcel values, including the area, are kept as free text and are not parsed.
    /// </summary>
    public string Il { get; set; } = ""; public string Ilce { get; set; } = ""; public string Mahalle { get; set; } = ""; public string Pafta { get; set; } = ""; public string Ada { get; set; } = ""; public string Parsel { get; set; } = ""; public string AlanM2 { get; set; } = "";
    public string Enlem { get; set; } = ""; public string Boylam { get; set; } = "";
    public string ImarDurumu { get; set; } = "";
    /// <summary>1/2/3 — etüt kategorisi.</summary>
    public int EtutKategorisi { get; set; } = 2;
    /// <summary>Yapı kullanımı (serbest metin).</summary>
    public string YapiKullanimi { get; set; } = "";
    public string TasiyiciSistem { get; set; } = "";
    public int KatAdedi { get; set; } public int BodrumAdedi { get; set; } public double TemelDerinligiM { get; set; } public double OturumAlaniM2 { get; set; } public double KisaKenarM { get; set; } public double UzunKenarM { get; set; } public double KaziDerinligiM { get; set; }
    /// <summary>Yerleşime uygunluk (serbest metin).</summary>
    public string YerlesimeUygunluk { get; set; } = ""; public List<string> OnlemliAlanTurleri { get; set; } = new(); public string UygunlukAciklamasi { get; set; } = "";
    /// <summary>
    /// Null means the zero elevation is not given, which is distinct from an elevation of 0.
    /// </summary>
    public double? SifirKotuDenizM { get; set; }
    public DepremVerileri Deprem { get; set; } = new();

    /// <summary>Bilinmeyen alanları DÖNÜŞTÜRMEZ, yutmaz (ileri uyumluluk).</summary>
    [JsonExtensionData]
    public Dictionary<string, System.Text.Json.JsonElement>? Ek { get; set; }
}

public sealed class DepremDuzeyi
{
    /// <summary>
    /// A new level is labeled "DD-2" by default.
    /// </summary>
    public string Duzey { get; set; } = "DD-2";
    /// <summary>
    /// Each parameter is nullable, so a missing value stays null instead of becoming 0.
    /// </summary>
    public double? Ss { get; set; }
    public double? S1 { get; set; }
    public double? Pga { get; set; }
    /// <summary>cm/sn.</summary>
    public double? PgvCmS { get; set; }

    /// <summary>Bilinmeyen alanları DÖNÜŞTÜRMEZ, yutmaz (ileri uyumluluk).</summary>
    [JsonExtensionData]
    public Dictionary<string, System.Text.Json.JsonElement>? Ek { get; set; }
}

public sealed class DepremVerileri
{
    public List<DepremDuzeyi> Duzeyler { get; set; } = new();
    /// <summary>Serbest metin.</summary>
    public string ZeminSinifi { get; set; } = "";
    /// <summary>Serbest metin.</summary>
    public string Kaynak { get; set; } = "";

    /// <summary>Bilinmeyen alanları DÖNÜŞTÜRMEZ, yutmaz (ileri uyumluluk).</summary>
    [JsonExtensionData]
    public Dictionary<string, System.Text.Json.JsonElement>? Ek { get; set; }
}
