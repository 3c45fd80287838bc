using System.Globalization;
using System.Text.RegularExpressions;

namespace QuadeLin.Ortak;

/// <summary>
/// Bütün modüllerin ortak dil katmanı: etkin arayüz dili, sayı kültürü ve metin çevirisi.
/// Metinler etkin dilin sözlüğünde aranır; sözlük dosyası yoksa ya da metin sözlükte yoksa metin
/// olduğu gibi kalır. <see cref="Sec"/> Türkçe/İngilizce çiftinden etkin dile uyanı seçer.
/// Dil ve ondalık tercihi kullanıcı ayar klasöründeki <see cref="AyarDosyasi"/> dosyasında durur.
/// </summary>
public static class OrtakDil
{
    /// <summary>Ondalık ayırıcı tercihi; sıra Ayarlar penceresindeki seçenek sırasıdır.</summary>
    public enum OndalikTercihi
    {
        DileGore,
        HerZamanNokta,
        HerZamanVirgul
    }

    private static readonly object _kilit = new();
    private static ArayuzDili _aktif = ArayuzDili.Turkce;
    private static OndalikTercihi _ondalik = OndalikTercihi.DileGore;
    private static Dictionary<string, string>? _sozluk;
    private static Dictionary<string, string>? _ters;
    private static bool _yuklendi;

    /// <summary>Dil ya da ondalık tercihi değişince çağrılır.</summary>
    public static event Action? Degisti;

    /// <summary>Dil ayarlarının saklandığı dosya.</summary>
    public static string AyarDosyasi => Path.Combine(OrtakKullaniciKoku.Conf, "dil.json");

    /// <summary>Etkin arayüz dili; ilk okumada kayıtlı ayar yüklenir.</summary>
    public static ArayuzDili Aktif
    {
        get { IlkYukle(); return _aktif; }
    }

    public static OndalikTercihi Ondalik
    {
        get { IlkYukle(); return _ondalik; }
    }

    public static bool IngilizceMi => Aktif == ArayuzDili.Ingilizce;
    public static bool TurkceSeciliMi => Aktif == ArayuzDili.Turkce;

    /// <summary>Türkçe ve İngilizce dışında bir hedef dil (İspanyolca, Rusça) seçili mi?</summary>
    public static bool HedefDilMi => Aktif is ArayuzDili.Ispanyolca or ArayuzDili.Rusca;

    /// <summary>Metinlerin çevrildiği (Türkçe olmayan) bir dil seçili mi?</summary>
    public static bool CeviriMi => !TurkceSeciliMi;

    /// <summary>Etkin dilin iki harfli kodu.</summary>
    public static string Kod => Aktif switch
    {
        ArayuzDili.Ingilizce => "en",
        ArayuzDili.Ispanyolca => "es",
        ArayuzDili.Rusca => "ru",
        _ => "tr"
    };

    /// <summary>Etkin dilin kültür adı.</summary>
    public static string DilKodu => Aktif switch
    {
        ArayuzDili.Ingilizce => "en-US",
        ArayuzDili.Ispanyolca => "es-ES",
        ArayuzDili.Rusca => "ru-RU",
        _ => "tr-TR"
    };

    /// <summary>
    /// Sayı ve tarih biçimi kültürü: etkin dilin kültürü, ondalık ayırıcısı tercihe göre.
    /// </summary>
    public static CultureInfo Kultur
    {
        get
        {
            var k = (CultureInfo)CultureInfo.GetCultureInfo(DilKodu).Clone();
            if (Ondalik == OndalikTercihi.HerZamanNokta) { k.NumberFormat.NumberDecimalSeparator = "."; k.NumberFormat.NumberGroupSeparator = ","; }
            else if (Ondalik == OndalikTercihi.HerZamanVirgul) { k.NumberFormat.NumberDecimalSeparator = ","; k.NumberFormat.NumberGroupSeparator = "."; }
            return k;
        }
    }

    /// <summary>Hesaplanmamış değer için tire.</summary>
    public static string HesapsizTire => "—";
    public static string Bos => string.Empty;
    public static string Aralik => " ";
    public static string AyraçA => " / ";
    public static string Ayir => ", ";
    public static string Ayrac() => " / ";
    public static string SatirAyraci() => Environment.NewLine;
    public static string TabloSayiFormati => "0.###";
    public static string N3 => "0.###";
    public static string Nokta => "0.##";
    public static string Dt => "0.###";
    public static string M => "0.00";
    /// <summary>Anahtarla gelen gizli metin (biçim kalıpları): tablo verisi bu depoda yok, boş döner.</summary>
    public static string S(string? anahtar = null) => string.Empty;

    /// <summary>Formlarda kullanılan yazı tipi.</summary>
    public static string FormFontAdi() => "Segoe UI";
    public static string Fontu => FormFontAdi();

    /// <summary>Sabit (çevrilmeyen) bir ad; çevrilmeden olduğu gibi döner.</summary>
    public static string Sabit(string ad) => ad;

    /// <summary>Türkçe sözlük (ters çeviri tablosu): çevrilmiş metin → Türkçe metin.</summary>
    public static IReadOnlyDictionary<string, string> TurkceGlossary
    {
        get { Yukle(); return _ters!; }
    }

    /// <summary>Türkçe metni etkin dile çevirir; karşılığı yoksa metni aynen döndürür.</summary>
    public static string Metin(string? turkce)
    {
        if (string.IsNullOrEmpty(turkce)) return turkce ?? string.Empty;
        if (TurkceSeciliMi) return turkce;
        Yukle();
        if (_sozluk!.TryGetValue(turkce, out var c)) return c;
        var kirpik = turkce.Trim();
        if (kirpik.Length != turkce.Length && _sozluk.TryGetValue(kirpik, out c))
            return turkce.Substring(0, turkce.IndexOf(kirpik, StringComparison.Ordinal)) + c
                + turkce.Substring(turkce.IndexOf(kirpik, StringComparison.Ordinal) + kirpik.Length);
        return turkce;
    }

    /// <summary>Kısa adı: <see cref="Metin"/>.</summary>
    public static string C(string? turkce) => Metin(turkce);
    public static string Cevir(string? turkce) => Metin(turkce);
    public static string T(string? turkce) => Metin(turkce);

    /// <summary>Çevrilen kalıbı etkin kültürle doldurur; değer yoksa kalıp biçimlenmez.</summary>
    public static string K(string kalip, params object?[] degerler)
    {
        string c = Metin(kalip);
        return degerler == null || degerler.Length == 0 ? c : string.Format(Kultur, c, degerler);
    }

    public static string C(string kalip, params object?[] degerler) => K(kalip, degerler);
    public static string Bicimle(string kalip, params object?[] degerler) => K(kalip, degerler);
    public static string F(string kalip, params object?[] degerler) => K(kalip, degerler);

    /// <summary>Gizli metin tablosundan kodla gelen kalıp: tablo verisi bu depoda yok, boş döner.</summary>
    public static string K(int kod, params object?[] degerler) => string.Empty;
    public static string C(int kod) => string.Empty;

    /// <summary>Türkçe/İngilizce çiftinden etkin dile uyanı seçer.</summary>
    public static string Sec(string turkce, string ingilizce) => TurkceSeciliMi ? turkce : EnVeyaHedef(turkce, ingilizce);

    /// <summary>İngilizce metni ya da hedef dil seçiliyse Türkçe metnin hedef dildeki karşılığını verir.</summary>
    public static string EnVeyaHedef(string turkce, string ingilizce) =>
        HedefDilMi ? HedefBul(turkce) ?? HedefBul(ingilizce) ?? ingilizce : ingilizce;

    /// <summary>Metnin hedef dil sözlüğündeki karşılığı; yoksa null.</summary>
    public static string? HedefBul(string? metin)
    {
        if (string.IsNullOrEmpty(metin) || !HedefDilMi) return null;
        Yukle();
        return _sozluk!.TryGetValue(metin, out var c) ? c : null;
    }

    /// <summary>Ekranda görünen (çevrilmiş) metni Türkçe aslına döndürür; aslı bulunamazsa aynen verir.</summary>
    public static string Geri(string? gorunen)
    {
        if (string.IsNullOrEmpty(gorunen)) return gorunen ?? string.Empty;
        if (TurkceSeciliMi) return gorunen;
        Yukle();
        return _ters!.TryGetValue(gorunen, out var tr) ? tr : gorunen;
    }

    /// <summary>Sözlükte tam karşılığı bulunmayan metindeki sözcükleri tek tek çevirir.</summary>
    public static string KalanSozcukCevir(string? metin)
    {
        if (string.IsNullOrEmpty(metin) || TurkceSeciliMi) return metin ?? string.Empty;
        Yukle();
        if (_sozluk!.Count == 0) return metin;
        return Regex.Replace(metin, @"[\p{L}]+", m => _sozluk.TryGetValue(m.Value, out var c) ? c : m.Value);
    }

    /// <summary>Metin Türkçeye özgü harf içeriyor mu?</summary>
    public static bool TurkceMi(string? metin) =>
        !string.IsNullOrEmpty(metin) && metin.IndexOfAny("çğıöşüÇĞİÖŞÜ".ToCharArray()) >= 0;

    /// <summary>Hesabın yazdığı sağlama sonucu metnini etkin dile çevirir.</summary>
    public static string Yeterlilik(string? sonuc) => Metin(sonuc);

    /// <summary>Ondalık tercihi nokta ise metindeki sayıların ondalık virgülünü noktaya çevirir.</summary>
    public static string OndalikNokta(string? metin)
    {
        if (string.IsNullOrEmpty(metin)) return metin ?? string.Empty;
        return Kultur.NumberFormat.NumberDecimalSeparator == "."
            ? Regex.Replace(metin, @"(?<=\d),(?=\d)", ".")
            : metin;
    }

    /// <summary>İki adlı anahtardan etkin dile uyanı çevirip verir.</summary>
    public static string Pick(string turkceAnahtar, string ingilizceAnahtar) =>
        Metin(TurkceSeciliMi ? turkceAnahtar : ingilizceAnahtar);

    /// <summary>Dili değiştirir; <paramref name="kaydet"/> ise ayar dosyasına yazar.</summary>
    public static void Ayarla(ArayuzDili dil, bool kaydet)
    {
        IlkYukle();
        lock (_kilit)
        {
            _aktif = dil;
            _sozluk = null;
            _ters = null;
        }
        if (kaydet) AyarlariYaz();
        Degisti?.Invoke();
    }

    /// <summary>Bir modülün kendi dil seçimini ortak katmana iletir (İngilizce ya da Türkçe).</summary>
    public static void ModulDiliAyarla(bool ingilizce, bool kaydet)
    {
        var dil = ingilizce ? ArayuzDili.Ingilizce : ArayuzDili.Turkce;
        if (dil != Aktif) Ayarla(dil, kaydet);
    }

    public static void Kaydet(ArayuzDili dil) => Ayarla(dil, true);

    /// <summary>Ayar dosyasında kayıtlı dil.</summary>
    public static ArayuzDili KayitliDil() => AyarlariOku().dil;

    public static void OndalikKaydet(OndalikTercihi tercih)
    {
        IlkYukle();
        _ondalik = tercih;
        AyarlariYaz();
        Degisti?.Invoke();
    }

    private static void IlkYukle()
    {
        if (_yuklendi) return;
        lock (_kilit)
        {
            if (_yuklendi) return;
            _yuklendi = true;
            (_aktif, _ondalik) = AyarlariOku();
        }
    }

    private static (ArayuzDili dil, OndalikTercihi ondalik) AyarlariOku()
    {
        try
        {
            if (!File.Exists(AyarDosyasi)) return (ArayuzDili.Turkce, OndalikTercihi.DileGore);
            using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(AyarDosyasi));
            var kok = doc.RootElement;
            var dil = kok.TryGetProperty("Dil", out var d) && Enum.TryParse(d.GetString(), out ArayuzDili ad) ? ad : ArayuzDili.Turkce;
            var ondalik = kok.TryGetProperty("Ondalik", out var o) && Enum.TryParse(o.GetString(), out OndalikTercihi ot) ? ot : OndalikTercihi.DileGore;
            return (dil, ondalik);
        }
        catch (Exception)
        {
            return (ArayuzDili.Turkce, OndalikTercihi.DileGore);
        }
    }

    private static void AyarlariYaz()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(AyarDosyasi)!);
        File.WriteAllText(AyarDosyasi, System.Text.Json.JsonSerializer.Serialize(
            new Dictionary<string, string> { ["Dil"] = _aktif.ToString(), ["Ondalik"] = _ondalik.ToString() }));
    }

    /// <summary>
    /// Etkin dilin sözlüğü: kullanıcı ayar klasöründe <c>dil.{kod}.json</c> (Türkçe metin → çeviri).
    /// Dosya yoksa sözlük boştur ve metinler olduğu gibi kalır.
    /// </summary>
    private static void Yukle()
    {
        if (_sozluk != null && _ters != null) return;
        lock (_kilit)
        {
            var sozluk = new Dictionary<string, string>(StringComparer.Ordinal);
            try
            {
                string yol = Path.Combine(OrtakKullaniciKoku.Conf, "dil." + Kod + ".json");
                if (!TurkceSeciliMi && File.Exists(yol))
                    sozluk = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(yol)) ?? sozluk;
            }
            catch (Exception)
            {
                // Bozuk sözlük dosyası: metinler olduğu gibi kalır.
            }
            var ters = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var kv in sozluk) ters[kv.Value] = kv.Key;
            _sozluk = sozluk;
            _ters = ters;
        }
    }


    // Gizli metin tablosunun kodlu erişimcileri: tablo verisi bu depoda yok, hepsi boş döner.
    public static string es => string.Empty;
    public static string kx => string.Empty;
    public static string kv => string.Empty;
    public static string ky => string.Empty;
    public static string ki => string.Empty;
    public static string kz => string.Empty;
    public static string la => string.Empty;
    public static string lb => string.Empty;
    public static string lf => string.Empty;
    public static string kk => string.Empty;
    public static string em => string.Empty;
    public static string ej => string.Empty;
    public static string op => string.Empty;
    public static string un => string.Empty;
    public static string ev => string.Empty;
    public static string hy => string.Empty;
    public static string ak => string.Empty;
    public static string ih => string.Empty;
    public static string bf => string.Empty;
    public static string lc => string.Empty;
    public static string li => string.Empty;
    public static string ig => string.Empty;
    public static string be => string.Empty;
    public static string ld => string.Empty;
    public static string lj => string.Empty;
    public static string lk => string.Empty;
    public static string ll => string.Empty;
    public static string lq => string.Empty;
    public static string lr => string.Empty;
    public static string me => string.Empty;
    public static string if_ => string.Empty;
    public static string ib => string.Empty;
    public static string lp => string.Empty;
    public static string lo => string.Empty;
    public static string kl => string.Empty;
    public static string ks => string.Empty;
    public static string lt => string.Empty;
    public static string kt => string.Empty;
    public static string P => string.Empty;
    public static string P2 => string.Empty;
    public static string P3 => string.Empty;
    public static string P4 => string.Empty;
    public static string Q => string.Empty;
    public static string R => string.Empty;
    public static string U => string.Empty;
    public static string V => string.Empty;
    public static string W => string.Empty;
    public static string X => string.Empty;
    public static string Y => string.Empty;
    public static string Z => string.Empty;
    public static string U2 => string.Empty;
    public static string A() => string.Empty;
    public static string a() => string.Empty;
    public static string bU() => string.Empty;
    public static string bv() => string.Empty;
    public static string Bv() => string.Empty;
    public static string nz() => string.Empty;
    public static string OB() => string.Empty;
    public static string ny() => string.Empty;
    public static string nZ() => string.Empty;
    public static string nu() => string.Empty;
    public static string Ob() => string.Empty;
    public static string OA() => string.Empty;
    public static string Oa() => string.Empty;

    /// <summary>Geometri zinciri iletilerinin çeviri anahtarları.</summary>
    public static class Txt
    {
        public const string Kopuk = nameof(Kopuk);
        public const string ZincirIciTanimsizAtlanir = nameof(ZincirIciTanimsizAtlanir);
        public const string ZincirOldu = nameof(ZincirOldu);
        public const string ZincirSonBaglantinMi = nameof(ZincirSonBaglantinMi);
        public const string ZincirTanimsiz = nameof(ZincirTanimsiz);
        public const string ZincirUcDisi = nameof(ZincirUcDisi);
    }

    /// <summary>Pafta etiketlerinin çeviri anahtarları.</summary>
    public static class Anahtar
    {
        public const string Beton = "Beton";
        public const string Donati = "Donatı";
        public const string Celik = "Çelik";
    }
}
