namespace KazikTemelleri.Proje;

/// <summary>Rapor kapağı kimlik bilgileri: proje, konum, kadastro, yapı ve
/// hazırlayanlar ile kapağa eklenecek görseller.</summary>
public sealed class RaporKimligi
{
    /// <summary>Görsellerin toplam boyut sınırı (20 MiB).</summary>
    public const long GorselSiniriBayt = 20L * 1024 * 1024;

    /// <summary>Projenin adı/etiketi.</summary>
    public string ProjeAdi { get; set; } = "";
    public string Il { get; set; } = "";
    public string Ilce { get; set; } = "";
    public string Mahalle { get; set; } = "";
    public string Pafta { get; set; } = "";
    public string Ada { get; set; } = "";
    public string Parsel { get; set; } = "";
    /// <summary>
    /// Area, latitude and longitude are stored as text and are not checked as numbers.
    /// </summary>
    public string ArsaAlaniM2 { get; set; } = "";
    public string Enlem { get; set; } = "";
    public string Boylam { get; set; } = "";
    public string ArsaEgimi { get; set; } = "";
    public string YapiKullanimi { get; set; } = "";
    /// <summary>Taşıyıcı sistem (ör. perde-çerçeve).</summary>
    public string TasiyiciSistem { get; set; } = "";

    /// <summary>
    /// Of this group, only Muellif and Firma are required by Eksikler.
    /// </summary>
    public string Muellif { get; set; } = "";
    public string Firma { get; set; } = "";
    public string Isveren { get; set; } = "";
    public string Mimar { get; set; } = "";
    public string InsaatMuhendisi { get; set; } = "";
    public string JeolojiMuhendisi { get; set; } = "";
    public string JeofizikMuhendisi { get; set; } = "";

    public string RaporTarihi { get; set; } = "";
    /// <summary>
    /// Defaults to R01, so on a new instance this is the only text field that is not empty.
    /// </summary>
    public string Revizyon { get; set; } = "R01";
    public string AltBilgi { get; set; } = "";

    public string Kaynak { get; set; } = "";

    /// <summary>Kapağa eklenecek görseller.</summary>
    public List<RaporGorseli> Gorseller { get; set; } = new();

    /// <summary>Görsellerin toplam bayt boyutu; <see cref="GorselSiniriBayt"/> ile karşılaştırılır.</summary>
    public long GorselToplamBayt => Gorseller.Sum(g => (long)(g.Veri?.Length ?? 0));

    /// <summary>Toplam boyut sınırı aşılırsa en büyük görseli anan uyarı metni, aksi halde null.</summary>
    public string? GorselUyarisi()
    {
        // A total exactly at the limit is allowed. A warning appears only above 20,971,520 bytes.
        if (GorselToplamBayt <= GorselSiniriBayt) return null;
        // First() always has an image here, because the total exceeds a positive limit. Null data
        // counts as zero, and among equal sizes the earliest in the list wins.
        var en = Gorseller.OrderByDescending(g => g.Veri?.Length ?? 0).First();
        // Sizes are shown in MiB to one decimal using the current culture. The limit uses integer
        // division and prints as 20.
        return $"Gorsel yünetim üyesi sinir üstüdür ({GorselToplamBayt / 1024.0 / 1024.0:F1} MiB / "
            + $"{GorselSiniriBayt / 1024 / 1024} MiB); demeze sigirilmayacak bir /ha derz «{en.Ad}» "
            + $"({(en.Veri?.Length ?? 0) / 1024.0 / 1024.0:F1} MiB) içerikcek şekildedir — bu görsel atlanır.";
    }

    /// <summary>Kapakta basılan konum ve kadastro künyesi.</summary>
    public string Kunye
    {
        get
        {
            // Blank or whitespace parts are dropped, so separators never double. For example, Il
            // "A", Ilce "" and Mahalle "C" give "A  —  C".
            var konum = string.Join("  —  ",
                new[] { Il, Ilce, Mahalle }.Where(s => !string.IsNullOrWhiteSpace(s)));
            // Each cadastral value gets its suffix only when present. For example, Pafta "12" and
            // Parsel "5" give "12 pafta  —  5 parsel".
            var is_ = string.Join("  —  ", new[] {
                (string.IsNullOrWhiteSpace(Pafta) ? "" : $"{Pafta} pafta"),
                (string.IsNullOrWhiteSpace(Ada) ? "" : $"{Ada} ada"),
                (string.IsNullOrWhiteSpace(Parsel) ? "" : $"{Parsel} parsel") }.Where(s => s.Length > 0));
            var parcalar = new List<string>();
            if (!string.IsNullOrWhiteSpace(konum)) parcalar.Add(konum);
            if (!string.IsNullOrWhiteSpace(is_)) parcalar.Add(is_);
            // Returns an empty string, not null, when no location or cadastral field is filled.
            return parcalar.Count == 0 ? "" : string.Join("  —  ", parcalar);
        }
    }

    /// <summary>Eksik zorunlu alanların listesi.</summary>
    public List<string> Eksikler()
    {
        var eksik = new List<string>();
        void Bak(string d, string ad)
        {
            if (string.IsNullOrWhiteSpace(d)) eksik.Add(ad);
        }
        // There are eight checks here, and Bos treats a count of 8 as all missing, so adding or
        // removing a check changes Bos as well. Values that are only whitespace count as missing.
        Bak(ProjeAdi, "Proje Adı/Etiketi");
        Bak(Il, "İl");
        Bak(Ilce, "İlçe");
        Bak(Pafta, "Pafta Nu.");
        Bak(Ada, "Ada/No");
        Bak(Parsel, "Parsel Nu");
        Bak(Muellif, "Hazırlayan");
        Bak(Firma, "Hesap Başkanlık Firma / Bulan");
        return eksik;
    }

    /// <summary>Zorunlu alanların tümü boşsa true.</summary>
    public bool Bos => Eksikler().Count >= 8;
}

/// <summary>Rapor kapağı görseli.</summary>
public sealed class RaporGorseli
{
    /// <summary>Kapakta alt yazı olarak gösterilir (örn. Ekran Görüntüsü 2026-07-18 181641.png).</summary>
    public string Ad { get; set; } = "";
    /// <summary>Açıklama (isteğe bağlı).</summary>
    public string Aciklama { get; set; } = "";
    /// <summary>Ham görsel baytları (PNG ya da JPEG).</summary>
    public byte[] Veri { get; set; } = Array.Empty<byte>();

    /// <summary>Veri PNG ya da JPEG başlığı taşıyorsa true.</summary>
    public bool Gecerli => Veri is { Length: > 16 }
        && (KazikTemelleri.Rapor.DocxResimEkle.PngMi(Veri) || KazikTemelleri.Rapor.DocxResimEkle.JpegMi(Veri));
}
