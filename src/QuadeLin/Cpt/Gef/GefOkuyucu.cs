using System.Globalization;
using System.Text;
using QuadeLin.Cpt.Veri;

namespace QuadeLin.Cpt.Gef;

/// <summary>
/// GEF (Geotechnical Exchange Format) CPT dosyası okuyucu. Başlık satırları <c>#ANAHTAR= değerler</c>
/// biçimindedir ve <c>#EOH=</c> ile biter; ardından veri kayıtları gelir. Sütunlar
/// <c>#COLUMNINFO= sütun, birim, ad, büyüklük no</c> ile tanımlanır (1 sondaj boyu, 2 qc,
/// 3 fs, 6 u2, 8 eğim, 11 düzeltilmiş derinlik); boş değerler <c>#COLUMNVOID</c> ile verilir.
/// Derinlik ya da qc sütunu olmayan dosya hata verir; okunamayan sayılar satırı atlatır ve
/// sonuçta sayılır.
/// </summary>
public static class GefOkuyucu
{
    private const int BuyuklukSondajBoyu = 1;
    private const int BuyuklukQc = 2;
    private const int BuyuklukFs = 3;
    private const int BuyuklukU2 = 6;
    private const int BuyuklukEgim = 8;
    private const int BuyuklukDerinlik = 11;

    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Klasördeki (isteğe bağlı alt klasörlerdeki) .gef dosyalarını ad sırasıyla okur.
    /// Okunamayan dosyalar ilk okunan sondajın uyarılarına yazılır; hiçbiri okunamazsa hata verir.</summary>
    public static List<GefSonuc> KlasoruOku(string klasor, bool altKlasorler)
    {
        var dosyalar = Directory.GetFiles(klasor, "*.gef",
                altKlasorler ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
            .OrderBy(d => d, StringComparer.OrdinalIgnoreCase)
            .ToList();
        var sonuclar = new List<GefSonuc>();
        var hatalar = new List<string>();
        foreach (var yol in dosyalar)
        {
            try { sonuclar.Add(Oku(yol)); }
            catch (Exception ex) { hatalar.Add(Path.GetFileName(yol) + ": " + ex.Message); }
        }
        if (hatalar.Count > 0)
        {
            if (sonuclar.Count == 0)
                throw new InvalidDataException("GEF dosyaları okunamadı:" + Environment.NewLine + string.Join(Environment.NewLine, hatalar));
            foreach (var hata in hatalar)
                sonuclar[0].Uyarilar.Add("Okunamayan dosya — " + hata);
        }
        return sonuclar;
    }

    /// <summary>Tek bir GEF dosyasını okur.</summary>
    public static GefSonuc Oku(string yol)
    {
        string metin = File.ReadAllText(yol, Encoding.Default);
        var sonuc = Coz(metin, Path.GetFileNameWithoutExtension(yol));
        sonuc.DosyaYolu = yol;
        sonuc.Sondaj.Kaynak = yol;
        return sonuc;
    }

    private static GefSonuc Coz(string metin, string varsayilanAd)
    {
        var sonuc = new GefSonuc();
        var sondaj = sonuc.Sondaj;
        sondaj.Ad = varsayilanAd;

        var satirlar = metin.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        // Sütun no (1 tabanlı) → (birim, büyüklük no); sütun no → boş değer.
        var sutunlar = new Dictionary<int, (string Birim, int Buyukluk)>();
        var bosDegerler = new Dictionary<int, double>();
        int? sutunSayisi = null;
        string? sutunAyirici = null, kayitAyirici = null;
        int i = 0;
        bool eoh = false;
        for (; i < satirlar.Length; i++)
        {
            string satir = satirlar[i].Trim();
            if (satir.Length == 0) continue;
            if (!satir.StartsWith("#", StringComparison.Ordinal))
                throw new InvalidDataException(string.Format(Inv, "GEF başlığı bozuk: {0}. satır '#' ile başlamıyor.", i + 1));
            int esit = satir.IndexOf('=');
            string anahtar = (esit < 0 ? satir.Substring(1) : satir.Substring(1, esit - 1)).Trim().ToUpperInvariant();
            string deger = esit < 0 ? string.Empty : satir.Substring(esit + 1).Trim();
            string[] p = deger.Split(',').Select(x => x.Trim()).ToArray();
            switch (anahtar)
            {
                case "EOH":
                    eoh = true;
                    break;
                case "GEFID":
                    sonuc.Surum = (int)(Sayi(p, 0) ?? 0) * 100 + (int)(Sayi(p, 1) ?? 0) * 10 + (int)(Sayi(p, 2) ?? 0);
                    break;
                case "TESTID":
                    if (deger.Length > 0) sondaj.Ad = deger;
                    break;
                case "PROJECTNAME":
                    if (deger.Length > 0) sondaj.ProjeAdi = deger;
                    break;
                case "PROJECTID":
                    if (sondaj.ProjeAdi == null && deger.Length > 0) sondaj.ProjeAdi = string.Join(" ", p.Where(x => x.Length > 0));
                    break;
                case "COMPANYID":
                    if (p.Length > 0 && p[0].Length > 0) sondaj.Operator = p[0];
                    break;
                case "XYID":
                    sondaj.Easting = Sayi(p, 1);
                    sondaj.Northing = Sayi(p, 2);
                    break;
                case "ZID":
                    sondaj.ZeminKotu = Sayi(p, 1);
                    break;
                case "STARTDATE":
                case "FILEDATE":
                    if ((anahtar == "STARTDATE" || sondaj.Tarih == null)
                        && Sayi(p, 0) is double yil && Sayi(p, 1) is double ay && Sayi(p, 2) is double gun)
                    {
                        try { sondaj.Tarih = new DateTime((int)yil, (int)ay, (int)gun); }
                        catch (ArgumentOutOfRangeException) { sonuc.Uyarilar.Add("Geçersiz tarih: #" + anahtar + "= " + deger); }
                    }
                    break;
                case "COLUMN":
                    sutunSayisi = (int?)Sayi(p, 0);
                    break;
                case "COLUMNINFO":
                    if (Sayi(p, 0) is double no && Sayi(p, p.Length - 1) is double buyukluk)
                        sutunlar[(int)no] = (p.Length > 1 ? p[1] : string.Empty, (int)buyukluk);
                    else
                        throw new InvalidDataException("Okunamayan sütun tanımı: #COLUMNINFO= " + deger);
                    break;
                case "COLUMNVOID":
                    if (Sayi(p, 0) is double vno && Sayi(p, 1) is double bos)
                        bosDegerler[(int)vno] = bos;
                    break;
                case "COLUMNSEPARATOR":
                    if (deger.Length > 0) sutunAyirici = deger;
                    break;
                case "RECORDSEPARATOR":
                    if (deger.Length > 0) kayitAyirici = deger;
                    break;
                case "MEASUREMENTTEXT":
                    if (Sayi(p, 0) == 4 && p.Length > 1) sondaj.KoniTipi = string.Join(", ", p.Skip(1));
                    break;
                case "MEASUREMENTVAR":
                    if (Sayi(p, 0) == 3 && Sayi(p, 1) is double a && a > 0 && a <= 1) sondaj.KoniAlanOrani = a;
                    if (Sayi(p, 0) == 13 && Sayi(p, 1) is double onDelgi && onDelgi >= 0) sondaj.OnDelgi = onDelgi;
                    break;
            }
            if (eoh) { i++; break; }
        }
        if (!eoh) throw new InvalidDataException("GEF başlığı #EOH= ile bitmiyor; dosya GEF değil ya da eksik.");
        if (sutunlar.Count == 0) throw new InvalidDataException("GEF dosyasında #COLUMNINFO sütun tanımı yok.");
        if (sutunSayisi is int beyan && beyan != sutunlar.Count)
            sonuc.Uyarilar.Add(string.Format(Inv, "#COLUMN= {0} bildiriyor, {1} sütun tanımlı.", beyan, sutunlar.Count));
        int toplamSutun = Math.Max(sutunSayisi ?? 0, sutunlar.Keys.Max());

        foreach (var s in sutunlar)
            if (!sonuc.SutunHaritasi.ContainsKey(s.Value.Buyukluk))
                sonuc.SutunHaritasi[s.Value.Buyukluk] = s.Key - 1;
        int derinlikSutunu = sonuc.SutunHaritasi.TryGetValue(BuyuklukDerinlik, out var dz) ? dz
            : sonuc.SutunHaritasi.TryGetValue(BuyuklukSondajBoyu, out var sb) ? sb : -1;
        if (derinlikSutunu < 0)
            throw new InvalidDataException("GEF dosyasında derinlik sütunu yok (büyüklük 1 ya da 11).");
        if (!sonuc.SutunHaritasi.ContainsKey(BuyuklukQc))
            throw new InvalidDataException("GEF dosyasında koni ucu direnci qc sütunu yok (büyüklük 2).");

        // Veri bölümü: kayıt ayırıcı varsa kayıtlar ona göre, yoksa satır satır bölünür.
        string veri = string.Join("\n", satirlar.Skip(i));
        IEnumerable<string> kayitlar = kayitAyirici != null
            ? veri.Split(new[] { kayitAyirici }, StringSplitOptions.None)
            : veri.Split('\n');
        char[] ayiricilar = sutunAyirici != null
            ? sutunAyirici.ToCharArray().Concat(new[] { ' ', '\t', '\n' }).ToArray()
            : new[] { ' ', '\t', '\n', ',', ';' };
        int kayitNo = 0;
        foreach (string hamKayit in kayitlar)
        {
            string kayit = hamKayit.Trim();
            if (kayit.Length == 0) continue;
            kayitNo++;
            string[] alanlar = kayit.Split(ayiricilar, StringSplitOptions.RemoveEmptyEntries);
            if (alanlar.Length < toplamSutun)
            {
                sonuc.AtilanSatir++;
                sonuc.Uyarilar.Add(string.Format(Inv, "{0}. veri kaydında {1} değer var, {2} bekleniyor; kayıt atlandı.", kayitNo, alanlar.Length, toplamSutun));
                continue;
            }
            var degerler = new double?[toplamSutun];
            bool bozuk = false;
            for (int k = 0; k < toplamSutun; k++)
            {
                if (!double.TryParse(alanlar[k], NumberStyles.Float, Inv, out double d) || double.IsNaN(d) || double.IsInfinity(d))
                {
                    sonuc.Uyarilar.Add(string.Format(Inv, "{0}. veri kaydında {1}. sütun sayı değil ('{2}'); kayıt atlandı.", kayitNo, k + 1, alanlar[k]));
                    bozuk = true;
                    break;
                }
                degerler[k] = bosDegerler.TryGetValue(k + 1, out double bos) && Math.Abs(d - bos) < 1e-9 ? null : d;
            }
            if (bozuk) { sonuc.AtilanSatir++; continue; }
            if (degerler[derinlikSutunu] is not double z)
            {
                sonuc.AtilanSatir++;
                sonuc.Uyarilar.Add(string.Format(Inv, "{0}. veri kaydında derinlik boş; kayıt atlandı.", kayitNo));
                continue;
            }

            var okuma = new CptOkuma
            {
                Z = Math.Abs(z),
                QcMPa = Deger(sonuc, sutunlar, degerler, BuyuklukQc, "MPa"),
                FsKPa = Deger(sonuc, sutunlar, degerler, BuyuklukFs, "kPa"),
                U2KPa = Deger(sonuc, sutunlar, degerler, BuyuklukU2, "kPa"),
                EgimDeg = sonuc.SutunHaritasi.TryGetValue(BuyuklukEgim, out int eg) ? degerler[eg] : null,
            };
            if (okuma.QcMPa == null) sonuc.BosOkuma++;
            sondaj.Okumalar.Add(okuma);
        }
        if (sondaj.Okumalar.Count == 0)
            throw new InvalidDataException("GEF dosyasında okunabilir veri kaydı yok.");
        for (int k = 1; k < sondaj.Okumalar.Count; k++)
        {
            if (sondaj.Okumalar[k].Z < sondaj.Okumalar[k - 1].Z)
            {
                sonuc.Uyarilar.Add(string.Format(Inv, "Derinlik {0:0.###} m'de azalıyor; okumalar dosya sırasıyla bırakıldı.", sondaj.Okumalar[k].Z));
                break;
            }
        }
        return sonuc;
    }

    /// <summary>
    /// Büyüklüğün değeri hedef birime çevrilir. GEF'in standart birimi MPa'dır; sütun birimi kPa
    /// yazılmışsa ona göre çevrilir.
    /// </summary>
    private static double? Deger(GefSonuc sonuc, Dictionary<int, (string Birim, int Buyukluk)> sutunlar,
        double?[] degerler, int buyukluk, string hedefBirim)
    {
        if (!sonuc.SutunHaritasi.TryGetValue(buyukluk, out int sutun) || degerler[sutun] is not double d) return null;
        bool kpa = sutunlar[sutun + 1].Birim.Trim().Equals("kPa", StringComparison.OrdinalIgnoreCase);
        double mpa = kpa ? d / 1000.0 : d;
        return hedefBirim == "kPa" ? mpa * 1000.0 : mpa;
    }

    private static double? Sayi(string[] p, int indeks)
        => indeks >= 0 && indeks < p.Length && double.TryParse(p[indeks], NumberStyles.Float, Inv, out double d) ? d : null;
}
