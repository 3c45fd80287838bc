using QuadeLin.Ortak;

namespace QuadeLin.Cizim;

/// <summary>Bir paftanın künyesi — başlık bloğunun ve damganın metinleri: proje adı, yer (il-ilçe-mahalle,
/// pafta-ada-parsel), işveren/müellif/firma, tarih, konu, yönetmelik, pafta adı, pafta no, ölçek, malzeme,
/// kaynak. Boş alan bilinmeyen demektir.</summary>
public sealed record PaftaKimligi
{
    /// <summary>Standart "beton/donatı/çelik" malzeme satırı — çağıranlar aynı gösterimi kullansın diye tek yerde.
    /// Boş olanlar atlanır.</summary>
    public static string MalzemeMetni(string beton, string donati, string? celik = null)
    {
        var p = new List<string>();
        // Each part is trimmed and labelled, always in the order concrete, rebar, steel; a blank
        // or null value drops its part.
        if (!string.IsNullOrWhiteSpace(beton)) p.Add(OrtakDil.C(OrtakDil.Anahtar.Beton) + ": " + beton.Trim());
        if (!string.IsNullOrWhiteSpace(donati)) p.Add(OrtakDil.C(OrtakDil.Anahtar.Donati) + ": " + donati.Trim());
        if (!string.IsNullOrWhiteSpace(celik)) p.Add(OrtakDil.C(OrtakDil.Anahtar.Celik) + ": " + celik.Trim());
        // With every part blank the result is an empty string, not a lone separator.
        return string.Join(" · ", p);
    }

    public string ProjeAdi { get; init; } = "";
    public string Il { get; init; } = "";
    public string Ilce { get; init; } = "";
    public string Mahalle { get; init; } = "";
    public string Pafta { get; init; } = "";
    public string Ada { get; init; } = "";
    public string Parsel { get; init; } = "";
    public string Isveren { get; init; } = "";
    public string Muellif { get; init; } = "";
    public string Firma { get; init; } = "";
    public string Tarih { get; init; } = "";
    public string Konu { get; init; } = "";
    public string Yonetmelik { get; init; } = "";
    public string PaftaAdi { get; init; } = "";
    public string PaftaNo { get; init; } = "";
    public string Olcek { get; init; } = "";
    public string Malzeme { get; init; } = "";
    public string Kaynak { get; init; } = "";

    /// <summary>Yer satırı: il/ilçe/mahalle ile pafta/ada/parsel. Hiçbir alan yoksa boş döner.</summary>
    public string KunyeSatiri()
    {
        // Blank parts are dropped, so a missing district leaves no doubled separator.
        var yer = string.Join(" · ", new[] { Il, Ilce, Mahalle }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
        var pad = new List<string>();
        if (!string.IsNullOrWhiteSpace(Pafta)) pad.Add(Pafta.Trim() + "-Pafta");
        if (!string.IsNullOrWhiteSpace(Ada)) pad.Add(Ada.Trim() + "-Ada");
        if (!string.IsNullOrWhiteSpace(Parsel)) pad.Add(Parsel.Trim() + "-Parsel");
        var parcalar = new List<string>();
        if (yer.Length > 0) parcalar.Add(yer);
        // Parcel parts join with "/", e.g. Pafta "12" and Parsel "6" give "12-Pafta/6-Parsel".
        if (pad.Count > 0) parcalar.Add(string.Join("/", pad));
        // The two groups join with " · ", so a single group has no leading or trailing separator.
        return string.Join(" · ", parcalar);
    }

    /// <summary>Hiçbir künye alanı dolu değilse true.</summary>
    public bool Bos =>
        string.IsNullOrWhiteSpace(ProjeAdi) && KunyeSatiri().Length == 0
        && string.IsNullOrWhiteSpace(Muellif) && string.IsNullOrWhiteSpace(Firma) && string.IsNullOrWhiteSpace(Isveren);
}
