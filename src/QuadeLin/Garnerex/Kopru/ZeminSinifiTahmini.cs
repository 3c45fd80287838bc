/*
 * Guesses a soil class from a USCS code, falls back to the soil name, and can then fill in a
 * literature permeability. Bul tries Uscs first and calls Addan only when the code gives
 * Bilinmiyor. Addan folds Turkish letters through Ascii, splits the name into words, and asks Kok
 * to match each word against root and suffix tables. KAta reads the class already stored on the
 * material, so that class must be set before KAta is called.
 */
using System;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Kopru;

/// <summary>
/// USCS kodu + zemin adından zemin sınıfı tahmini ve sınıftan geçirgenlik (k) ataması.
/// </summary>
public static class ZeminSinifiTahmini
{
    public const string KSiniftanAtandiOneki = "k sınıftan atandı";

    /// <summary>USCS öncelikli; çözülemezse zemin adından.</summary>
    public static ZeminSinifi Bul(string? uscs, string? ad) =>
        Uscs(uscs) is { } s && s != ZeminSinifi.Bilinmiyor ? s : Addan(ad);

    /// <summary>
    /// Only the first piece before a dash, slash or space decides the class. For example, "sw-sc"
    /// is trimmed and upper-cased to "SW-SC", which gives "SW" and so Kum from its first letter.
    /// </summary>
    public static ZeminSinifi Uscs(string? kod)
    {
        var b = (kod ?? string.Empty).Trim().ToUpperInvariant();
        if (b.Length == 0) return ZeminSinifi.Bilinmiyor;
        var on = b.Split('-', '/', ' ')[0];
        // A code that starts with a separator, such as "-GC", leaves an empty first piece and is
        // rejected here.
        if (on.Length == 0) return ZeminSinifi.Bilinmiyor;
        // Dual sembol (SW-SC, GC-GM...) ilk sembolün sınıfını verir: SW-SC → kum.
        if (on is UygulamaModUlu.YarisIslak or UygulamaModUlu.YarımIslak or Dil.DzPsKodu)
            return ZeminSinifi.Kil;
        // Pieces longer than three characters are not treated as symbols, and shorter ones are
        // classed by their first letter only.
        if (on.Length > 3) return ZeminSinifi.Bilinmiyor;
        return on[0] switch
        {
            'G' => ZeminSinifi.Cakil,
            'S' => ZeminSinifi.Kum,
            'M' => ZeminSinifi.Silt,
            'C' => ZeminSinifi.Kil,
            _ => ZeminSinifi.Bilinmiyor,
        };
    }

    public static ZeminSinifi Addan(string? ad)
    {
        // Null, empty or blank names return Bilinmiyor without being split.
        if (string.IsNullOrWhiteSpace(ad)) return ZeminSinifi.Bilinmiyor;
        var parca = Ascii(ad).Split(new[] { ' ', ',', ';', '/', '-', '(', ')', '.', '\t' },
            StringSplitOptions.RemoveEmptyEntries);
        var siltIlk = ZeminSinifi.Bilinmiyor;
        var enAgir = ZeminSinifi.Bilinmiyor;
        // Each word is matched on its own, and a later match of the same kind overwrites an
        // earlier one.
        foreach (var p in parca)
        {
            var (sinif, silt) = Kok(p);
            if (sinif == ZeminSinifi.Bilinmiyor) continue;
            if (silt) { enAgir = sinif; continue; }
            siltIlk = sinif;
        }
        // Matches through the first suffix set win over matches through the second, so the second
        // set decides only when no word matched the first way.
        return siltIlk != ZeminSinifi.Bilinmiyor ? siltIlk : enAgir;
    }

    /// <summary>
    /// Maps Turkish letters to ASCII and lower-cases every other character one for one, so roots
    /// can be compared with an ordinal StartsWith regardless of case or dotted and dotless i.
    /// </summary>
    private static string Ascii(string b)
    {
        var s = new System.Text.StringBuilder(b.Length);
        foreach (var c in b)
            s.Append(c switch
            {
                'I' or 'İ' or 'ı' => 'i',
                'Ç' or 'ç' => 'c', 'Ş' or 'ş' => 's', 'Ğ' or 'ğ' => 'g',
                'Ü' or 'ü' => 'u', 'Ö' or 'ö' => 'o',
                _ => char.ToLowerInvariant(c),
            });
        return s.ToString();
    }

    private static (ZeminSinifi, bool) Kok(string w)
    {
        (string kok, ZeminSinifi sinif)[] kokler =
        [
            (ServisMesajlari.ZMKokCakilTr, ZeminSinifi.Cakil),
            (ServisMesajlari.ZMKokCakilEn, ZeminSinifi.Cakil),
            (ServisMesajlari.ZMKokKumTr, ZeminSinifi.Kum),
            (ServisMesajlari.ZMKokKumEn, ZeminSinifi.Kum),
            (ServisMesajlari.ZMKokSiltTr, ZeminSinifi.Silt),
            (ServisMesajlari.ZMKokKilTr, ZeminSinifi.Kil),
            (ServisMesajlari.ZMKokKilEn, ZeminSinifi.Kil),
        ];
        // Roots are tried in table order. A root that prefixes the word but leaves an unlisted
        // remainder does not end the search, so a later root may still match.
        foreach (var (kok, sinif) in kokler)
        {
            if (!w.StartsWith(kok, StringComparison.Ordinal)) continue;
            switch (w[kok.Length..])
            {
                case "" or ServisMesajlari.ZMEkC or ServisMesajlari.ZMEks
                    or ServisMesajlari.ZMEkCakilli:
                    return (sinif, false);
            }
            if (w[kok.Length..] is ServisMesajlari.ZMEkItiMi
                    or "vn" or "vi" or "itio" or "n")
                return (sinif, true);
        }
        return (ZeminSinifi.Bilinmiyor, false);
    }

    /// <summary>
    /// Geçerli k'sı olmayan, sınıfı bilinen zemine literatür k önerisini atar.
    /// </summary>
    public static bool KAta(ZeminMalzemesi m)
    {
        // Returns false and leaves the material untouched when it already has a valid k, its class
        // is unknown, or the suggestion is invalid; true means the material was changed.
        if (m.KGecerli) return false;
        if (m.ZeminSinifi == ZeminSinifi.Bilinmiyor) return false;

        var d = QuadeLin.Garnerex.Domain.KOnerisi.Oner(m.ZeminSinifi, m.InceOraniYuzde, m.PlastisiteIndisi,
            m.LikitLimit, m.D10Mm);
        if (!d.Gecerli) return false;
        // The single suggested value is written to both Kx and Ky, so the assigned permeability is
        // the same in both directions.
        m.KxMs = m.KyMs = d.KOneriMs;
        m.KaynakTuru = KKaynakTuru.Literatur;
        // The source text joins two message pieces with the class name and the suggestion's own
        // source.
        m.Kaynak = ServisMesajlari.ZMAtananEtiket + QuadeLin.Garnerex.Domain.KOnerisi.Ad(m.ZeminSinifi)
            + ServisMesajlari.ZMAtananTerc + d.Kaynak;
        return true;
    }
}
