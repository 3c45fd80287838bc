using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Cpt.Kabul;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;

namespace QuadeLin.Cpt.Proje;

/// <summary>
/// CPT PRO proje dosyasının (.cptpro) okunması, yazılması ve bütünlük damgası hesabı.
/// </summary>
public static class CptProjeDosyasi
{
    /// <summary>Proje metninin yazımında ve okunmasında kullanılan ortak JSON seçenekleri.</summary>
    public static readonly JsonSerializerOptions JsonAyarlari = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Converters = { new JsonStringEnumConverter() },
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };

    /// <summary>Projeyi metin olarak yazar (kaydederken çağrılır).</summary>
    public static string MetneYaz(CptProjeModeli p) =>
        JsonSerializer.Serialize(p, JsonAyarlari);

    /// <summary>Proje metninden modeli geri okur.</summary>
    public static CptProjeModeli MetindenOku(string metin)
    {
        // Blank text gives an empty model instead of a JSON exception. A literal null document is
        // handled the same way below.
        if (string.IsNullOrWhiteSpace(metin))
            return new CptProjeModeli();
        return JsonSerializer.Deserialize<CptProjeModeli>(metin, JsonAyarlari)
            ?? new CptProjeModeli();
    }

    /// <summary>
    /// Projenin damgasını hesaplar. İki kaynaktan oluşur:
    /// 1) her sondaj için (ad | okuma sayısı | son derinlik | qc toplamı) satırı;
    /// 2) sondaj dışı modelin (örnekleme, yorum, sıvılaşma, temel, kabul, eşleme,
    ///    aktif sondaj) JSON yazımı.
    /// Rapor dosyasının hash'i değil, kaynak projenin hash'idir.
    /// </summary>
    public static string Damga(CptProjeModeli p)
    {
        // Soundings enter in list order with only name, reading count, last depth and qc sum.
        // Reordering soundings changes the stamp, but editing other reading values does not.
        var kanon = new StringBuilder();
        foreach (var s in p.Sondajlar)
        {
            // A reading without qc adds 0 to the sum.
            double qcToplam = 0;
            foreach (var o in s.Okumalar)
                qcToplam += o.QcMPa ?? 0;
            kanon.Append(s.Ad).Append('|')
                 .Append(s.OkumaSayisi).Append('|')
                 .Append(s.SonDerinlik.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append('|')
                 .Append(qcToplam.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
        }
        // Sondaj dışı model: yeniden örnekleme, yorum ayarları, sıvılaşma ayarı,
        // temel tanımları/ayarı, kabul ayarı, eşleme, aktif sondaj.
        string digerJson = JsonSerializer.Serialize(new
        {
            p.Ornekleme,
            p.Yorum,
            p.Sivilasma,
            p.Temeller,
            p.Temel,
            p.Kabul,
            p.Eslesmeler,
            p.AktifSondaj,
        }, JsonAyarlari);
        // Any change to JsonAyarlari or to the anonymous property list above changes every stamp.
        byte[] bytes = Encoding.UTF8.GetBytes(kanon.ToString() + digerJson);
        byte[] hash = SHA256.HashData(bytes);
        // Keeps the first 16 hex characters, that is 8 of the 32 hash bytes, in upper case. Stamps
        // are compared as this text.
        return Convert.ToHexString(hash)[..16]; // ilk 16 hane
    }
}
