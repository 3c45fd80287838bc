using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// SPT sonucunun ekranda/raporda gösterilen biçimleri.
/// </summary>
public static class SptGosterim
{
    public static string NMetni(SptKaydi s)
    {
        // N is written with invariant culture, so it never gains grouping separators.
        if (!s.Refu)
            return s.N.ToString(System.Globalization.CultureInfo.InvariantCulture);
        // Penetration of zero or less shows only the refusal word.
        return s.RefuPenetrasyonCm > 0
            ? AdanaDili.Metni("Refü/", "Refusal/") + s.RefuPenetrasyonCm + " cm"
            : AdanaDili.Metni("Refü", "Refusal");
    }

    /// <summary>Grafikte refü 50 darbe olarak çizilir; yoksa düpedüz N.</summary>
    public static int GrafikN(SptKaydi s) => s.Refu ? 50 : s.N;

    /// <summary>
    /// Sonucun sınıflandırma sözcüğü: ince daneli zeminde kıvam, kaba daneli zeminde sıkılık;
    /// refüde refü sözcüğü — bkz. <see cref="Ek5Siniflar"/>.
    /// </summary>
    public static string Sozcuk(SptKaydi s, bool inceDaneli)
        => s.Refu
            ? Ek5Siniflar.RefuSozcugu(inceDaneli)
            : (inceDaneli ? Ek5Siniflar.Kivam(s.N) : Ek5Siniflar.Sikilik(s.N));

    /// <summary>Başlangıç ve bitiş derinliğini virgüllü ondalıkla gösteren aralık metni.</summary>
    public static string Aralik(SptKaydi s)
        => s.DerinlikM.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Replace('.', ',')
           + " ± " + s.BitisM.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture).Replace('.', ',');

    /// <summary>Üç kademede SPT darbe sayıları/metni (0/15, 15/30, 30/45).</summary>
    public static string Kademe(SptKaydi s, int kademe)
    {
        (string? Metin, int Ham) deger = kademe switch { 0 => (s.N0_15Metin, s.N0_15), 1 => (s.N15_30Metin, s.N15_30), _ => (s.N30_45Metin, s.N30_45) };
        var metin = deger.Metin;
        // Text that is only whitespace falls back to the raw count. Other text is shown trimmed.
        return string.IsNullOrWhiteSpace(metin) ? deger.Ham.ToString(System.Globalization.CultureInfo.InvariantCulture) : metin!.Trim();
    }

    /// <summary>
    /// <see cref="Kademe"/>'nin hücre karşılığı: metin varsa kırpılmış metin, yoksa tam sayı.
    /// </summary>
    public static object KademeHucre(SptKaydi s, int kademe)
    {
        // This returns an int when no text is present, so the cell's type differs between calls.
        var metin = kademe switch { 0 => s.N0_15Metin, 1 => s.N15_30Metin, _ => s.N30_45Metin };
        return string.IsNullOrWhiteSpace(metin)
            ? (kademe switch { 0 => s.N0_15, 1 => s.N15_30, _ => s.N30_45 })
            : metin!.Trim();
    }

    /// <summary>Üç kademenin ayırıcıyla birleştirilmiş metni.</summary>
    public static string Darbeler(SptKaydi s)
        => Kademe(s, 0) + "-" + Kademe(s, 1) + "-" + Kademe(s, 2);

    /// <summary>
    /// Kademe metnini çözer: boş metin (true, 0), düz sayı (true, sayı), refü (true, 0, true, 0),
    /// "A/B" biçimi (true, A, true, B); tanınmayan metinde Parse false döner.
    /// </summary>
    public static (bool Parse, int Deger, bool NValBasliyor, int NVal) KademeCoz(string? metin)
    {
        // Null counts as empty. Dots are removed before parsing, so a dotted entry parses as its
        // digits joined together.
        var t = (metin ?? AdanaDili.Metni("", "")).Trim().Replace(".", AdanaDili.Metni("", ""));
        if (t.Length == 0)
            return (true, 0, false, 0); // tabakada hiç kademe kaydı yok

        // NumberStyles.Integer also accepts a leading sign, so negative counts pass as parsed.
        if (int.TryParse(t, System.Globalization.NumberStyles.Integer,
            System.Globalization.CultureInfo.InvariantCulture, out var sayi))
            return (true, sayi, false, 0);
        // The match ignores case, so "refü" and "RED" are recognised as well.
        if (t.Equals(AdanaDili.Metni("Refü", "Refusal"), StringComparison.OrdinalIgnoreCase)
            || t.Equals(AdanaDili.Metni("Refu", "Refusal"), StringComparison.OrdinalIgnoreCase)
            || t.Equals(AdanaDili.Metni("Red", "Refusal"), StringComparison.OrdinalIgnoreCase))
            return (true, 0, true, 0);

        // There must be a number before the slash, so "/10" fails. For example, "50/12" gives
        // (true, 50, true, 12).
        var bolu = t.IndexOf('/');
        if (bolu > 0 && int.TryParse(t[..bolu], System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var pay)
            && int.TryParse(t[(bolu + 1)..], System.Globalization.NumberStyles.Integer,
                System.Globalization.CultureInfo.InvariantCulture, out var nVal))
            return (true, pay, true, nVal);
        return (false, 0, false, 0);
    }
}
