namespace QuadeLin.Korelasyon;

// Enums and small types that the correlation engine, its form and the slope module's back analysis use.
// Members under a second name (Kil, Kum, Cptu, Dmt, SptKohezyonsuz, ...) are that same value, so
// each caller keeps its own spelling.

/// <summary>Zemin tipi (kod: <see cref="ZeminBilgi.Kod"/>).</summary>
public enum ZeminTipi
{
    Cakil,
    KumTemiz,
    KumSiltliKilli,
    Silt,
    KilDusuk,
    KilYuksek,
    Karisik,

    Kum = KumTemiz,
    Kil = KilDusuk,
    NormalKonsolide = KilDusuk,
    AsiriKonsolide = KilYuksek,
}

/// <summary>Ana deney; bir formülün deneyi de (girdilerinden) bu türdendir.</summary>
public enum Deney
{
    Spt,
    Cpt,
    Indeks,

    Cptu = Cpt,
    Dmt = Indeks,
    SptKohezyonsuz = Spt,
    SptKohezyonlu = Cpt,
    Bilinmeyen = Indeks,
}

/// <summary>Zemin adlandırması: USCS ya da AASHTO adları.</summary>
public enum Adlandirma
{
    Yerel,
    Uscs,
    Teknik,
}

/// <summary>Adlandırma yöntemi (rapordaki satır).</summary>
public static class AdlandirmaYontemi
{
    public const Adlandirma Oto = Adlandirma.Yerel;
}

/// <summary>Gerilim birimi.</summary>
public enum GerilimBirimi
{
    kPa,
    MPa,
    KgfCm2,
    TonM2,

    KPa = kPa,
}

/// <summary>σ'vo düzeltme (Cn) yöntemi.</summary>
public enum CnYontemi
{
    Tbdy,
    LiaoWhitman,
    Skempton,

    PeckHansonThornburn = Tbdy,
}

/// <summary>Bir girdi değişkeninin türü (birimi ve giriş biçimi).</summary>
public enum DegiskenTuru
{
    Boyutsuz,
    Metre,
    Mm,
    KNm3,
    Gerilim,
    CptDirenci,
    Yuzde,
    Derece,
    Yil,
    Serbest,
    Tam,
    KesinPoz,
    Pozitif,
    PozitifKesir,
    Aci,
    OranDisinda,
    Sira,
}

/// <summary>Kaynağın güvenilirlik rozeti.</summary>
public enum Rozet
{
    KullaniciKaynagi,
    Teyitli,
    Teyitsiz,
}

/// <summary>Bir sonuç satırının durumu.</summary>
public enum SatirDurumu
{
    Hesaplandi,
    EksikGirdi,
    Tanimsiz,

    Gecerli = Hesaplandi,
    Eksik = EksikGirdi,
}

/// <summary>Sonuç durumu adları.</summary>
public static class SonucDurumu
{
    public const SatirDurumu Tamam = SatirDurumu.Hesaplandi;
}

/// <summary>Rapor bloğunun türü.</summary>
public enum BlokTuru
{
    Paragraf,
    Baslik,
    Tablo,
}

/// <summary>Bir formülün deneyini belirleyen girdi adları (bkz. <see cref="KorelasyonKutuphanesi"/>).</summary>
public static class NormalGirdi
{
    // SPT: ham N, N60, (N1)60 ve ince dane düzeltmeli (N1)60.
    public const string KonusmaReçel = Kn.KO;
    public const string merkezi = Kn.Ce;
    public const string d = Kn.Cc;
    public const string j = Kn.Qt1;

    // CPT: qt, Qtn ve Ic.
    public const string SptKohezyonluDbne = Kn.Kf;
    public const string CptHansenDbne = Kn.Dr;
    public const string K = Kn.CycleNo;
}

/// <summary>Türetilen bir satırın ya da grubun değer türü.</summary>
public static class TuretilenTurleri
{
    public const string Sayisal = "Sayisal";
    public const string Gerilim = "Gerilim";
    public const string Gerilim2 = "Gerilim2";
    public const string Boy = "Boy";
    public const string Derece = "Derece";
}

/// <summary>Gömülü tabloların (<see cref="Ham"/>) kayıt ve alan ayraçları.</summary>
public static class Ayrac
{
    public const char Kayit = '\n';
    public const char Alan = '|';
}
