/*
 * Turns one or more sheets of element-by-combination load rows into a KombinasyonSonucu. For each
 * sheet, Coz takes as its header the first of the top 20 rows where Bul finds both an element-name
 * column and an N column, then reads every later row through Hucre and Sayi. Element positions are
 * fixed by the first row that resolves each name and are shared across all sheets. Hesaplandi is
 * set only when at least one load row was read.
 */
using System.Globalization;
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Kopru;

public static partial class KombinasyonOkuyucu
{
    // Başlık eşleşmeleri (büyük harf, Türkçe karakterler sadeleştirilmiş).
    private static readonly string[] ElemanAd = { "ELEMAN", "ELEMENT", "KOLON", "COLUMN", "LABEL", "UNIQUE NAME", "DUGUM", "JOINT", "AD", "NAME" };
    /// <summary>
    /// Each list is matched for exact equality against the normalized header text, so "XM" does not
    /// match the X list entry "X" and vice versa.
    /// </summary>
    private static readonly string[] KombAd = { "KOMBINASYON", "COMBINATION", "COMBO", "LOAD CASE/COMBO", "OUTPUT CASE", "YUK DURUMU", "LOAD CASE" };
    private static readonly string[] XAd = { "X", "XM", "GLOBAL X" };
    private static readonly string[] YAd = { "Y", "YM", "GLOBAL Y" };
    private static readonly string[] NAd = { "N", "P", "FZ", "F3", "EKSENEL" };
    private static readonly string[] VxAd = { "VX", "FX", "F1" };
    private static readonly string[] VyAd = { "VY", "FY", "F2" };
    private static readonly string[] MxAd = { "MX", "M1" };
    private static readonly string[] MyAd = { "MY", "M2" };
    private static readonly string[] TAd = { "T", "MZ", "M3" };

    /// <summary>
    /// Eleman × kombinasyon yük tablosunu okur. Başlık satırı ilk 20 satırda aranır; eleman ve N
    /// sütunu zorunludur. Konumlar dosyada yoksa verilen plan elemanlarından alınır; ikisi de
    /// yoksa okuma reddedilir. Adı zarf gösteren kombinasyonlar <see cref="ZarfMi"/> ile işaretlenir.
    /// </summary>
    public static KombinasyonSonucu Coz(IReadOnlyList<(string Ad, IReadOnlyList<IReadOnlyList<string>> Tablo)> tablolar,
        IReadOnlyList<UstYapiElemani>? planElemanlari)
    {
        var s = new KombinasyonSonucu();
        if (tablolar == null || tablolar.Count == 0) { s.Notlar.Add(OrtakDil.K("UYARI: Kombinasyon tablosu boş.")); return s; }
        // Keys ignore case, so rows for "k1" and "K1" share one entry, and both loads are stored
        // under the Ad of whichever element registered first.
        var elemanlar = new Dictionary<string, UstYapiElemani>(StringComparer.OrdinalIgnoreCase);
        foreach (var (sayfa, tablo) in tablolar)
        {
            int hr = -1;
            // Math.Min keeps short tables in range; a header below row 20 is never found, and the
            // whole sheet is skipped without a note.
            for (int i = 0; i < Math.Min(20, tablo.Count); i++)
                if (Bul(tablo[i], ElemanAd) >= 0 && Bul(tablo[i], NAd) >= 0) { hr = i; break; }
            if (hr < 0) continue;
            var b = tablo[hr];
            // A missing column gives -1; Hucre then returns "" and Sayi returns null, so optional
            // force and moment values fall back to 0.
            int iE = Bul(b, ElemanAd), iK = Bul(b, KombAd), iX = Bul(b, XAd), iY = Bul(b, YAd), iN = Bul(b, NAd),
                iVx = Bul(b, VxAd), iVy = Bul(b, VyAd), iMx = Bul(b, MxAd), iMy = Bul(b, MyAd), iT = Bul(b, TAd);
            for (int r = hr + 1; r < tablo.Count; r++)
            {
                var satir = tablo[r];
                string ad = Hucre(satir, iE);
                double? n = Sayi(Hucre(satir, iN));
                // Rows without a name or a numeric N are skipped, which also drops blank lines and
                // unit rows such as "kN" under the header.
                if (ad.Length == 0 || n is null) continue;
                // Without a combination column, the sheet name becomes the combination of every
                // row on that sheet.
                string komb = iK >= 0 ? Hucre(satir, iK) : sayfa;
                if (!elemanlar.ContainsKey(ad))
                {
                    // A plan element of the same name, matched ignoring case, takes precedence
                    // over the X and Y read from the file.
                    var plan = planElemanlari?.FirstOrDefault(e => string.Equals(e.Ad, ad, StringComparison.OrdinalIgnoreCase));
                    double? x = Sayi(Hucre(satir, iX)), y = Sayi(Hucre(satir, iY));
                    if (plan != null) elemanlar[ad] = plan;
                    else if (x != null && y != null) elemanlar[ad] = new UstYapiElemani { Ad = ad, Tip = ElemanTipi.Kolon, XM = x.Value, YM = y.Value };
                    else { s.Notlar.Add(OrtakDil.K("UYARI: '{0}' elemanının konumu yok (dosyada ve planda).", ad)); continue; }
                }
                s.Yukler.Add(new KombinasyonYuku
                {
                    Eleman = elemanlar[ad].Ad,
                    Kombinasyon = komb,
                    Zarf = ZarfMi(komb),
                    NKn = n.Value,
                    VxKn = Sayi(Hucre(satir, iVx)) ?? 0,
                    VyKn = Sayi(Hucre(satir, iVy)) ?? 0,
                    MxKnM = Sayi(Hucre(satir, iMx)) ?? 0,
                    MyKnM = Sayi(Hucre(satir, iMy)) ?? 0,
                    TKnM = Sayi(Hucre(satir, iT)) ?? 0,
                });
            }
        }
        // Hesaplandi stays false here, so callers can tell an empty read from a successful one.
        if (s.Yukler.Count == 0)
        {
            s.Notlar.Add(OrtakDil.K("UYARI: Kombinasyon tablosunda eleman ve N sütunu olan satır bulunamadı."));
            return s;
        }
        s.Elemanlar.AddRange(elemanlar.Values);
        // Combinations are counted case-sensitively, unlike element names, so "G+Q" and "g+q"
        // count as two.
        int kombAdet = s.Yukler.Select(y => y.Kombinasyon).Distinct(StringComparer.Ordinal).Count();
        s.Notlar.Add(OrtakDil.K("{0} eleman, {1} kombinasyon, {2} yük satırı okundu.", s.Elemanlar.Count, kombAdet, s.Yukler.Count));
        s.Hesaplandi = true;
        return s;
    }

    /// <summary>
    /// Upper-cases with the invariant culture before replacing Turkish letters, so "Düğüm" becomes
    /// "DÜĞÜM" and then "DUGUM", matching ElemanAd; a null header becomes "".
    /// </summary>
    private static string Normal(string h) => (h ?? "").Trim().ToUpperInvariant()
        .Replace("İ", "I").Replace("Ş", "S").Replace("Ç", "C").Replace("Ü", "U").Replace("Ğ", "G").Replace("Ö", "O");

    private static int Bul(IReadOnlyList<string> baslik, string[] adlar)
    {
        for (int c = 0; c < baslik.Count; c++)
        {
            string h = Normal(baslik[c]);
            // A unit suffix is cut off, so "FZ [kN]" becomes "FZ"; p > 0 leaves a header that
            // starts with a bracket unchanged.
            int p = h.IndexOfAny(new[] { '(', '[' });
            if (p > 0) h = h.Substring(0, p).Trim();
            // The leftmost matching column wins, regardless of which name in the list it matched.
            if (adlar.Contains(h)) return c;
        }
        return -1;
    }

    /// <summary>
    /// Any index outside the row, including -1, yields "", so short rows read as empty cells.
    /// </summary>
    private static string Hucre(IReadOnlyList<string> s, int i) => i >= 0 && i < s.Count ? (s[i] ?? "").Trim() : "";

    /// <summary>
    /// NumberStyles.Float has no thousands separator, so "1,5" fails the invariant parse and then
    /// reads as 1.5 under tr-TR, while "1.234,5" fails both parses and gives null.
    /// </summary>
    private static double? Sayi(string h)
    {
        if (h.Length == 0) return null;
        if (double.TryParse(h, NumberStyles.Float, CultureInfo.InvariantCulture, out double v)) return v;
        if (double.TryParse(h, NumberStyles.Float, CultureInfo.GetCultureInfo("tr-TR"), out v)) return v;
        return null;
    }
}
