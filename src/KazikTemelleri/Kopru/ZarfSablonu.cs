/*
 * Builds an XLSX input template for a multi-approach settlement envelope and reads the filled
 * table back into envelope records. Uret gets pile depth rows from Derinlikler. It writes a data
 * sheet with a depth column and kayitAdedi empty value columns, plus a second sheet of single-cell
 * text lines. Oku takes the filled sheet as rows of strings and finds the header row. It parses
 * cells with Sayi, accepts only fully filled columns, converts their values from cm to m, and
 * reports everything in Notlar. The step limits and the cm constant are shared by both directions.
 */
using System.Globalization;
using KazikTemelleri.Proje;
using KazikTemelleri.Rapor;
using static QuadeLin.Ortak.OrtakDil;
using XlsxSayfa = ZeminIyilestirme.Rapor.XlsxSayfa;
using XlsxYazici = ZeminIyilestirme.Rapor.XlsxYazici;

namespace KazikTemelleri.Kopru;

/// <summary>
/// Çok yaklaşımlı oturma zarfı için giriş şablonu: kazık boyunca derinlik satırları ve yaklaşım sütunlarından
/// oluşan bir XLSX üretir, doldurulmuş tabloyu da zarf kayıtlarına okur.
/// </summary>
public static class ZarfSablonu
{
    /// <summary>Derinlik adımının alt ve üst sınırı (m).</summary>
    public const double EnAzAdimM = 0.1;
    /// <summary>
    /// Both Derinlikler and Uret clamp the requested step into this range, so 0.01 becomes 0.1 and
    /// 10 becomes 5.
    /// </summary>
    public const double EnCokAdimM = 5.0;

    /// <summary>Beklenen yaklaşım (sütun) sayısı; daha azı bir notla bildirilir.</summary>
    public const int VarsayilanKayitAdedi = 11;

    /// <summary>cm → m çevrimi ve şüpheli büyük değer eşiği (cm).</summary>
    public const double SuphelıUstCm = 100.0;

    /// <summary>Sayıyı şablonun kültürüyle verilen biçimde yazar.</summary>
    private static string A(double b, string c = "0.###") => b.ToString(c, CultureInfo.GetCultureInfo(Dil.fj()));

    /// <summary>
    /// Kazık başından ucuna kadar <paramref name="adimM"/> aralıklı derinlik dizisi; uç her zaman dahildir.
    /// </summary>
    public static List<double> Derinlikler(KazikProjeModeli m, double adimM)
    {
        var d = new List<double>();
        var k = m.Kazik;
        // A pile of zero length gives an empty list, so Uret then writes a data sheet with only
        // its header row.
        if (k.BoyM <= 1e-9) return d;
        adimM = Math.Clamp(adimM, EnAzAdimM, EnCokAdimM);

        // Depths are measured downward from the soil top level when a soil profile exists,
        // otherwise from the pile's own top level, in which case baslik is zero.
        double kazikTepeKot = m.Zemin.Var ? m.Zemin.UstKotM : k.UstKotM;
        double baslik = kazikTepeKot - k.UstKotM;
        double teznahi = kazikTepeKot - k.AltKotM;
        // If the tip is not below the head there is no depth range, and the list stays empty.
        if (teznahi <= baslik + 1e-9) return d;

        // Example: head 1.0 m, tip 3.25 m, step 1.0 gives 1, 2, 3 and then 3.25. The 1e-9 margin
        // stops a loop value equal to the tip from being added twice, and rounding to three
        // decimals removes the error that builds up from repeated addition.
        for (double h = baslik; h < teznahi - 1e-9; h += adimM) d.Add(Math.Round(h, 3));
        d.Add(Math.Round(teznahi, 3)); // ucu her zaman dahil
        return d;
    }

    public static byte[] Uret(KazikProjeModeli m, double adimM, int kayitAdedi = VarsayilanKayitAdedi)
    {
        adimM = Math.Clamp(adimM, EnAzAdimM, EnCokAdimM);
        // The column count is limited to 1..40 regardless of the caller's value.
        kayitAdedi = Math.Clamp(kayitAdedi, 1, 40);

        // The step is already clamped, so the clamp inside Derinlikler changes nothing here.
        var derinlikler = Derinlikler(m, adimM);
        var k = m.Kazik;
        double kazikTepeKot = m.Zemin.Var ? m.Zemin.UstKotM : k.UstKotM;

        // ── veri sayfası: başlık satırı ve her derinlik için boş değer hücreleri
        var veri = new XlsxSayfa { Ad = Dil.yW() };
        var vbasliklar = new List<object> { Dil.bd() };
        for (int sira = 1; sira <= kayitAdedi; sira++) vbasliklar.Add($"{Dil.Bj()}{sira}{Dil.Zf()}");
        veri.Satir(vbasliklar.ToArray());
        foreach (double y in derinlikler)
        {
            // The row holds one depth cell plus one cell per column; the value slots keep their
            // default null and are written as empty cells.
            var vsatir = new object[kayitAdedi + 1];
            vsatir[0] = y; // değer hücreleri boş bırakılır
            veri.Satir(vsatir);
        }

        // ── açıklama sayfası: her satıra tek hücrelik metin
        var cta = new XlsxSayfa { Ad = Dil.ZG() };
        void Yaz(string metin) => cta.Satir(new object[] { metin });
        Yaz(Dil.Zg());
        Yaz(Dil.A());
        Yaz(Dil.ZH() + (string.IsNullOrWhiteSpace(m.Ad) ? Dil.OC() : m.Ad) + Dil.Zh());
        // Depths below the top are printed next to the absolute levels. The diameter is multiplied
        // by the constant 100 to give centimetres.
        Yaz($"{Dil.ZI()}{A(kazikTepeKot - k.UstKotM)}{Dil.Dp()}{A(k.UstKotM)}{Dil.lb()}{Dil.Zi()}" +
          $"{A(kazikTepeKot - k.AltKotM)}{Dil.Dp()}{A(k.AltKotM)}{Dil.lb()}{Dil.ZJ()}{A(k.BoyM)}{Dil.Zj()}{A(k.CapM * SuphelıUstCm, "0.##")}{Dil.DL()}");
        Yaz($"{Dil.ZK()}{A(adimM)}{Dil.Zk()}{derinlikler.Count}{Dil.ZL()}" + Dil.Zl());
        Yaz(Dil.A());
        Yaz(Dil.ZM());
        Yaz(Dil.Zm());
        Yaz(Dil.ZN());
        Yaz(Dil.Zn());
        Yaz(Dil.ZO());
        Yaz(Dil.Zo());
        Yaz(Dil.ZP());
        Yaz(Dil.Zp());
        Yaz(Dil.ZQ());
        Yaz(Dil.Zq());
        Yaz(Dil.ZR());
        Yaz(Dil.Zr());
        Yaz(Dil.ZS());
        Yaz(Dil.Zs());
        Yaz(Dil.ZT());
        Yaz(Dil.Zt());
        Yaz(Dil.ZU());
        Yaz(Dil.Zu());
        Yaz(Dil.ZV());
        Yaz(Dil.A());
        Yaz(Dil.Zv());
        Yaz(Dil.ZW());
        Yaz(Dil.Zw());
        Yaz(Dil.ZX());
        Yaz(Dil.Zx());
        Yaz(Dil.A());
        Yaz(Dil.ZY());
        Yaz(Dil.Zy());
        Yaz(Dil.ZZ());
        Yaz(Dil.Zz());
        Yaz(Dil.zA());

        // The data sheet comes first, the explanation sheet second.
        return XlsxYazici.Uret(new[] { veri, cta });
    }

    // ════════════════════════════════════════════════════════════════ İÇERİ AKTARMA

    public static ZarfIceAktarmaSonucu Oku(IReadOnlyList<IReadOnlyList<string>> satirlar,
        double kazikBasDerinligiM = 0.0, double kazikUcDerinligiM = 0.0)
    {
        var sonuc = new ZarfIceAktarmaSonucu();
        // Fewer than two rows cannot hold both a header and data, so only a note is returned and
        // Hesaplandi stays false.
        if (satirlar.Count < 2) { sonuc.Notlar.Add(Dil.za()); return sonuc; }

        // Başlık satırı: ilk 20 satır içinde ilk hücresi derinlik başlığıyla başlayan ilk satır
        int basH = -1;
        // Only the first 20 rows are searched. The first cell is trimmed and lowercased before the
        // prefix checks, so header case does not matter.
        for (int i = 0; i < Math.Min(20, satirlar.Count); i++)
        {
            string a = (satirlar[i].Count > 0 ? satirlar[i][0] : Dil.A()).Trim().ToLowerInvariant();
            if (a.StartsWith(Dil.zB()) || a.StartsWith(Dil.zb()) || a.StartsWith(Dil.zC())) { basH = i; break; }
        }
        if (basH < 0)
        {
            sonuc.Notlar.Add(K(Dil.zc()));
            return sonuc;
        }
        var basliklar = satirlar[basH];
        var adlar = new List<string>();
        // Names are taken from cell 1 onward. A blank header gets a generated name that carries
        // its column index.
        for (int c = 1; c < basliklar.Count; c++)
        {
            string b = basliklar[c].Trim();
            adlar.Add(b.Length == 0 ? $"{Dil.Bj()}{c}" : b);
        }
        if (adlar.Count == 0) { sonuc.Notlar.Add(Dil.zD()); return sonuc; }

        // ── veri satırları
        var derinlikler = new List<double>();
        var matris = new List<double?[]>();
        for (int h = basH + 1; h < satirlar.Count; h++)
        {
            var s = satirlar[h];
            // Rows whose first cell is not a number are skipped without a note, so blank or
            // comment lines in the table do not stop reading.
            if (s.Count == 0 || !Sayi(s[0], out double y)) continue;
            var dgr = new double?[adlar.Count];
            for (int c = 0; c < adlar.Count; c++)
            {
                // Rows shorter than the header are padded; a missing cell is treated as unparsable
                // and becomes null.
                string hucre = c + 1 < s.Count ? s[c + 1] : Dil.A();
                dgr[c] = Sayi(hucre, out double v) ? v : null;
            }
            derinlikler.Add(y);
            matris.Add(dgr);
        }
        if (derinlikler.Count < 2) { sonuc.Notlar.Add(Dil.zd()); return sonuc; }
        // Depths must rise strictly. i + basH + 2 gives the 1-based sheet row: with the header at
        // index 0 and i = 1, the note names row 3.
        for (int i = 1; i < derinlikler.Count; i++)
            if (derinlikler[i] <= derinlikler[i - 1] + 1e-9)
            {
                sonuc.Notlar.Add(K(Dil.zE(), A(derinlikler[i - 1]), A(derinlikler[i]), i + basH + 2));
                return sonuc;
            }

        // ── nokta adımı: ardışık derinlik farklarının medyanı
        var deltalar = new List<double>();
        for (int i = 1; i < derinlikler.Count; i++) deltalar.Add(derinlikler[i] - derinlikler[i - 1]);
        deltalar.Sort();
        // This is the upper median of the sorted steps. Steps 0.5, 0.5, 1.0 give 0.5; with four
        // steps it is the third smallest. All steps are positive because of the check above.
        sonuc.AdimM = deltalar[deltalar.Count / 2];

        // ── kayıtlar: tamamen boş ya da eksik sütunlar reddedilir, değerler cm'den m'ye çevrilir
        double enBuyuk = 0.0;
        bool negatifVar = false;
        // A column is accepted only if every depth row has a value. A partly filled column is
        // rejected with its missing count and at most five missing depths.
        foreach (var (ad, kol) in adlar.Select((a, i) => (a, i)))
        {
            int dolu = 0;
            var nullDgr = new List<double>();
            for (int h = 0; h < derinlikler.Count; h++)
                if (matris[h][kol].HasValue) dolu++; else nullDgr.Add(derinlikler[h]);
            if (dolu == 0) { sonuc.Reddedilen.Add((ad, Dil.ze())); continue; }
            if (nullDgr.Count > 0)
            {
                sonuc.Reddedilen.Add((ad, $"{nullDgr.Count}{Dil.zF()}" + string.Join(Dil.DI(), nullDgr.Take(5).Select(d => A(d) + Dil.f())) +
                    (nullDgr.Count > 5 ? Dil.UN() : Dil.A()) + Dil.zf()));
                continue;
            }
            var k = new ZarfKayit { Ad = ad };
            for (int h = 0; h < derinlikler.Count; h++)
            {
                double v = matris[h][kol]!.Value;
                if (v < -1e-12) negatifVar = true;
                enBuyuk = Math.Max(enBuyuk, Math.Abs(v));
                // The sign is dropped: −2.5 becomes 0.025 m. A negative value is reported only
                // through negatifVar, and enBuyuk tracks the largest magnitude in input units.
                k.Noktalar.Add(new ZarfNokta { DerinlikM = derinlikler[h], UM = Math.Abs(v) / SuphelıUstCm });
            }
            sonuc.Kayitlar.Add(k);
        }
        // With no accepted column, Hesaplandi stays false and every rejection reason is copied
        // into the notes.
        if (sonuc.Kayitlar.Count == 0)
        {
            sonuc.Notlar.Add(Dil.zG());
            foreach (var (ad, n) in sonuc.Reddedilen) sonuc.Notlar.Add(Dil.zg() + ad + Dil.zH() + n);
            return sonuc;
        }

        sonuc.Notlar.Add(Dil.zh() + sonuc.Kayitlar.Count + Dil.zI() +
            Dil.Kl() + string.Join(Dil.DI(), sonuc.Kayitlar.Take(6).Select(k => k.Ad)) + (sonuc.Kayitlar.Count > 6 ? Dil.UN() : Dil.A()) +
            Dil.lb() + $"{derinlikler.Count}{Dil.WI()}{A(derinlikler[0])}{Dil.OR()}{A(derinlikler[^1])}{Dil.K()}" +
            Dil.zi() + A(sonuc.AdimM) + Dil.zJ());

        foreach (var (ad, n) in sonuc.Reddedilen) sonuc.Notlar.Add(Dil.zj() + ad + Dil.zK() + n + Dil.t());
        if (negatifVar) sonuc.Notlar.Add(K(Dil.zk()));

        // En büyük mutlak değer şüpheli derecede büyük ya da çok küçükse birim uyarısı
        if (enBuyuk > SuphelıUstCm)
            sonuc.Notlar.Add(Dil.zL() + A(enBuyuk, Dil.e()) + Dil.zl() + Dil.zM() + A(enBuyuk / SuphelıUstCm) + Dil.zm() + Dil.zN());
        else if (enBuyuk < 0.01)
            sonuc.Notlar.Add(Dil.zL() + A(enBuyuk, Dil.FZ()) + Dil.zn());

        // Columns whose trimmed names start with one of four prefixes are collected separately and
        // left out of the count checked against the expected column number.
        var buyuk = sonuc.Kayitlar.Where(k => k.Ad.Trim().StartsWith(Dil.asF(), StringComparison.OrdinalIgnoreCase) ||
            k.Ad.Trim().StartsWith(Dil.asf(), StringComparison.OrdinalIgnoreCase) ||
            k.Ad.Trim().StartsWith(Dil.asG(), StringComparison.OrdinalIgnoreCase) ||
            k.Ad.Trim().StartsWith(Dil.yW(), StringComparison.OrdinalIgnoreCase)).ToList();
        if (buyuk.Count > 0) sonuc.Notlar.Add(Dil.zO() + string.Join(Dil.DI(), buyuk.Select(k => k.Ad)) + Dil.zo());

        // Example: 12 accepted columns with 2 matched gives 10, which is below 11, so a note is
        // added.
        if (sonuc.Kayitlar.Count - buyuk.Count < VarsayilanKayitAdedi)
            sonuc.Notlar.Add(K(Dil.zP(), sonuc.Kayitlar.Count - buyuk.Count));

        // Coverage is checked only when the tip is deeper than the head. The default 0 and 0 skip
        // the check.
        if (kazikUcDerinligiM > kazikBasDerinligiM + 1e-9)
        {
            if (derinlikler[0] > kazikBasDerinligiM + 1e-6)
                sonuc.Notlar.Add(K(Dil.zp(), A(derinlikler[0]), A(kazikBasDerinligiM)));
            if (derinlikler[^1] < kazikUcDerinligiM - 1e-6)
                sonuc.Notlar.Add(K(Dil.zQ(), A(derinlikler[^1]), A(kazikUcDerinligiM)));
        }

        sonuc.Notlar.Add(K(Dil.zq()));
        // This is the only path that sets Hesaplandi, after at least one column has been accepted.
        sonuc.Hesaplandi = true;
        return sonuc;
    }

    private static bool Sayi(string? ham, out double v)
    {
        v = 0;
        // Null or blank input is rejected before any replacement.
        string t = (ham ?? Dil.A()).Trim();
        if (t.Length == 0) return false;
        t = t.Replace(Dil.a(), Dil.A());
        // When both a comma and a dot appear, occurrences of Dil.t() are removed first. Any
        // remaining comma then becomes the decimal point, and the text is parsed in invariant
        // culture with a sign and an exponent allowed.
        if (t.Contains(',') && t.Contains('.')) t = t.Replace(Dil.t(), Dil.A());
        t = t.Replace(',', '.');
        return double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }
}
