using QuadeLin.Ortak;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Proje;

/// <summary>
/// Proje hesap ayarları: yönetmelik, zemin ve beton katsayıları, donatı ayrıntıları, maliyet ve
/// pafta seçenekleri ile bunların aralık denetimi.
/// </summary>
public sealed class HesapAyarlari : ITasarimYonetmeligiSahibi
{
    /// <summary>
    /// Same value as the initial BetonBirimAgirligiKnM3. The property does not read this constant,
    /// so the two only stay equal if both are edited together.
    /// </summary>
    public const double VarsayilanBetonBirimAgirligiKnM3 = 24.0;

    /// <summary>Tasarım yönetmeliği kodu.</summary>
    public string TasarimYonetmeligi { get; set; } = "DEK";

    /// <summary>
    /// Explicit implementation, so the scope is visible only through the interface and not on
    /// HesapAyarlari itself.
    /// </summary>
    string ITasarimYonetmeligiSahibi.YonetmelikKapsami => QuadeLin.Ortak.YonetmelikKapsami.Kazik;

    /// <summary>Kil için kalıcı azaltma oranı (0.70-0.90 aralığı, varsayılan 0.8).</summary>
    public double KilKaliciOran { get; set; } = 0.8;

    /// <summary>P çarpanı kaynağı: 0 = Mvs11 (varsayılan), 1 = MVS.</summary>
    public int PCarpaniKaynagi { get; set; } = 0;

    /// <summary>PCarpaniKaynagi değerini motora uygular.</summary>
    public void PCarpaniKaynaginiUygula()
    {
        // Any value other than 1 falls back to Mvs11, so out-of-range integers still give a
        // source. Dogrula does not check PCarpaniKaynagi.
        PCarpani.Kaynak = PCarpaniKaynagi == 1
            ? KazikTemelleri.Hesap.PCarpaniKaynagi.MVS
            : KazikTemelleri.Hesap.PCarpaniKaynagi.Mvs11;
        // This method also pushes YanYanaEtkilesim and KayaUcZM to the engine. Changing these
        // properties later has no effect on the engine until it is called again.
        KazikTemelleri.Hesap.GrupGolgelenmesi.YanYanaEtkin = YanYanaEtkilesim;
        // Dogrula accepts KayaUcZM down to 0.0002. A value between 0.0002 and 0.0005 is therefore
        // used as is, and only zero or negative values are replaced.
        TzQz.KayaUcZMEtkin = KayaUcZM > 0 ? KayaUcZM : 0.0005;
    }

    /// <summary>Radye hesabında beton Poisson oranı. Varsayılan 0.2.</summary>
    public double RadyePoisson { get; set; } = 0.2;

    /// <summary>Kaya uç eşiği [m]. Varsayılan 0.0005; sıfır veya altındaysa 0.0005 kullanılır.</summary>
    public double KayaUcZM { get; set; } = 0.0005;

    /// <summary>Kaya için kritik z eşiği [m]. Varsayılan 0.0005.</summary>
    public double KayaZKritM { get; set; } = 0.0005;

    /// <summary>Donatı paspayı [cm]. Varsayılan 7.5.</summary>
    public double PaspayiCm { get; set; } = 7.5;

    /// <summary>Donatılar arasındaki en az net aralık [cm]. Varsayılan 4.</summary>
    public double EnAzNetAralikCm { get; set; } = 4.0;

    /// <summary>Boyuna donatıda en az çubuk adedi. Varsayılan 6.</summary>
    public int EnAzCubukAdedi { get; set; } = 6;

    /// <summary>Distorsiyon sınırı paydası (L / payda). Varsayılan 500.</summary>
    public double DistorsiyonSinirPayda { get; set; } = 500.0;

    /// <summary>Düşey kazıkta burulmanın sıfırlanıp sıfırlanmayacağı. Varsayılan açık.</summary>
    public bool DuseydeBurulmayiSifirla { get; set; } = true;

    /// <summary>Düşey kazıkta burulma sıfırlama eşiği [tf-m]. Varsayılan 0,05.</summary>
    public double DuseyBurulmaEsigi { get; set; } = 0.05;

    /// <summary>Hayali kazık ölçü boyu [m]; 0 ise L/dt kullanılır.</summary>
    public double DistorsiyonOlcuBoyuM { get; set; }

    public bool ZarfDogrusalOlmayanKalibrasyon { get; set; } = true;

    /// <summary>Zarf kalibrasyon deney sayısı (1-5). Varsayılan 1.</summary>
    public int ZarfKalibrasyonAdedi { get; set; } = 1;

    public bool KolonMomentleriniPlagaUygula { get; set; } = true;

    public bool CiftTemel { get; set; } = false;

    /// <summary>Çift temelde üst plak kalınlığı [m] (0-5).</summary>
    public double CiftTemelUstKalinlikM { get; set; }

    /// <summary>Çift temelde üst plak taşma miktarı [m] (0-5).</summary>
    public double CiftTemelUstTasmaM { get; set; } = 0.5;

    /// <summary>Üst plağın beton sınıfı (<see cref="KazikTemelleri.Hesap.Beton"/> katalog anahtarı).</summary>
    public string CiftTemelUstBetonSinifi { get; set; } = "C35";

    public bool RadyeGrupEtkilesimiKvAzalt { get; set; } = false;

    public bool RadyeUcgenGecisAnahtari { get; set; } = false;

    /// <summary>Kolon momentleri plağa uygulanacak ve çift temel değilse açık.</summary>
    public bool KolonMomentiPlagaGirer
        => KolonMomentleriniPlagaUygula && !CiftTemel;

    /// <summary>Radye tabanı sürtünme oranı (0-0.5).</summary>
    public double RadyeTabaniSurtunmeOrani { get; set; }

    /// <summary>Radye tabanı tan δ değeri (0.1-0.8). Varsayılan 0.35.</summary>
    public double RadyeTabanTanDelta { get; set; } = 0.35;

    public AnkrajCozumu Ankraj { get; set; } = AnkrajCozumu.Kanca90;

    /// <summary>Kanca azaltma çarpanı (0.4-1.0). Varsayılan 0.7.</summary>
    public double KancaAzaltmaCarpani { get; set; } = 0.7;

    /// <summary>Başlıklı ankraj azaltma çarpanı (0.3-1.0). Varsayılan 0.6.</summary>
    public double BaslikliAzaltmaCarpani { get; set; } = 0.6;

    public BirlesimKurali BirlesimKurali { get; set; }

    public double TYapiS { get; set; }

    public double TZeminS { get; set; }

    public bool KinematikBetaGCiftYonZarf { get; set; } = true;

    public CatlamisEiKipi CatlamisEiKipi { get; set; }

    /// <summary>İç halka boyuna çubuk adedi; 0 kapalı, aksi halde 3-40.</summary>
    public int IcHalkaAdedi { get; set; }

    /// <summary>İç halka çapı [mm]; 0 kapalı, aksi halde 10-40.</summary>
    public double IcHalkaCapiMm { get; set; }

    /// <summary>Rijitlik azaltma çarpanı (0.1-1.0). Varsayılan 1.0.</summary>
    public double RijitlikAzaltmaCarpani { get; set; } = 1.0;

    /// <summary>M-κ kipinde 1; diğer kiplerde 0.1-1.0 aralığına sınırlanmış rijitlik azaltma çarpanı.</summary>
    public double EtkinRijitlikCarpani
        => CatlamisEiKipi != CatlamisEiKipi.MKappa
            ? System.Math.Clamp(RijitlikAzaltmaCarpani, 0.1, 1.0)
            : 1.0;

    public bool YanYanaEtkilesim { get; set; } = true;

    /// <summary>Donatı birim fiyatı [TL/ton].</summary>
    public double DonatiFiyatiTlTon { get; set; }

    /// <summary>Beton birim fiyatı [TL/m³].</summary>
    public double BetonFiyatiTlM3 { get; set; }

    /// <summary>Delgi birim fiyatı [TL/m].</summary>
    public double DelgiFiyatiTlM { get; set; }

    /// <summary>Stok çubuk boyu [m]. Varsayılan 12.</summary>
    public double StokCubukBoyuM { get; set; } = 12;

    /// <summary>Bindirme boyu çap katı. Varsayılan 60.</summary>
    public double BindirmeCapKati { get; set; } = 60;

    public BindirmeKipi BindirmeKipi { get; set; }

    /// <summary>Aynı kesitte eklenen donatı oranı [%]. Varsayılan 100.</summary>
    public double BindirmeAyniKesitOraniYuzde { get; set; } = 100.0;

    public double BindirmeAlfa1Elle { get; set; }

    public BindirmeGerilmeDurumu BindirmeGerilmeDurumu { get; set; }

    public bool BindirmeKancali { get; set; } = false;

    /// <summary>Çelik fire oranı [%]. Varsayılan 3.</summary>
    public double CelikFireYuzde { get; set; } = 3.0;

    /// <summary>Beton fire oranı [%]. Varsayılan 5.</summary>
    public double BetonFireYuzde { get; set; } = 5.0;

    /// <summary>Ring donatısı çapı [mm]. Varsayılan 16.</summary>
    public double RingCapiMm { get; set; } = 16.0;

    /// <summary>Ring aralığı [m]. Varsayılan 4.</summary>
    public double RingAraligiM { get; set; } = 4.0;

    /// <summary>İlk ringin başlangıç mesafesi [m]. Varsayılan 2.</summary>
    public double RingBaslangicM { get; set; } = 2.0;

    /// <summary>Ring kaynak payı çap katı. Varsayılan 10.</summary>
    public double RingKaynakPayiCapKati { get; set; } = 10.0;

    /// <summary>Fret sık bölge aralığı [cm]. Varsayılan 10.</summary>
    public double FretSikAraligiCm { get; set; } = 10.0;

    /// <summary>Baştaki fret sık bölgesi uzunluğu (çap katı). Varsayılan 2.</summary>
    public double FretBasSikBolgeCapKati { get; set; } = 2.0;

    /// <summary>Uçtaki fret sık bölgesi uzunluğu [m]. Varsayılan 1.</summary>
    public double FretUcSikBolgeM { get; set; } = 1.0;

    /// <summary>Z demiri çapı [mm]. Varsayılan 16.</summary>
    public double ZDemiriCapiMm { get; set; } = 16.0;

    /// <summary>Z demiri aralığı [m]. Varsayılan 5.</summary>
    public double ZDemiriAraligiM { get; set; } = 5.0;

    /// <summary>İlk Z demirinin başlangıç mesafesi [m]. Varsayılan 3.</summary>
    public double ZDemiriBaslangicM { get; set; } = 3.0;

    /// <summary>Bölge başına Z demiri adedi. Varsayılan 2.</summary>
    public int ZDemiriBolgeBasiAdet { get; set; } = 2;

    /// <summary>Z demiri kol boyu [cm]. Varsayılan 40.</summary>
    public double ZDemiriKolCm { get; set; } = 40.0;

    /// <summary>Kancanın radye üst donatısı altındaki mesafesi [cm]. Varsayılan 10.</summary>
    public double KancaRadyeUstAltiCm { get; set; } = 10.0;

    /// <summary>Radye paspayı [cm]. Varsayılan 5.</summary>
    public double RadyePaspayiCm { get; set; } = 5.0;

    /// <summary>Radye üst donatı çapı [mm]. Varsayılan 20.</summary>
    public double RadyeUstDonatiCapiMm { get; set; } = 20.0;

    public bool KancaYonu360 { get; set; } = true;

    /// <summary>Paftada beton taraması çizilsin mi.</summary>
    public bool PaftaBetonTaramasi { get; set; } = true;

    /// <summary>Kazık adlarının öneki.</summary>
    public string KazikAdiOnek { get; set; } = "K";

    /// <summary>Paftada beton tarama deseni.</summary>
    public string PaftaBetonDeseni { get; set; } = "ANSI31";

    /// <summary>Paftada beton tarama ölçeği. Varsayılan 15.</summary>
    public double PaftaTaramaOlcegi { get; set; } = 15.0;

    /// <summary>Paftada akslar çizilsin mi.</summary>
    public bool PaftaAkslar { get; set; } = true;

    /// <summary>Paftada ölçüler çizilsin mi.</summary>
    public bool PaftaOlculer { get; set; } = true;

    /// <summary>Paftada boyuna açılım çizilsin mi.</summary>
    public bool PaftaBoyunaAcilim { get; set; } = true;

    /// <summary>Paftada grobeton kalınlığı [cm]. Varsayılan 10.</summary>
    public double PaftaGrobetonCm { get; set; } = 10.0;

    /// <summary>Paftada su yalıtımı çizilsin mi.</summary>
    public bool PaftaSuYalitimi { get; set; } = true;

    public UcNqYontemi UcNqYontemi { get; set; }

    public double KritikDerinlikCarpani { get; set; }

    public bool ApiTavanlari { get; set; } = true;

    public double SabitFsTavaniKpa { get; set; } = 100.0;

    public double SabitQuTavaniKpa { get; set; } = 15000.0;

    public double TomlinsonForeAlfa { get; set; } = 0.45;

    public AlfaYontemi AlfaYontemi { get; set; }

    public double DeltaOranFore { get; set; } = 1.0;

    public double DeltaOranCelik { get; set; } = 2.0 / 3.0;

    public double DeltaOranPrekast { get; set; } = 0.75;

    public double KOranFore { get; set; } = 1.0;

    public double KOranPrekast { get; set; } = 1.5;

    public double KOranCelik { get; set; } = 1.0;

    public double BetonBirimAgirligiKnM3 { get; set; } = 24.0;

    public double CekmeCeperAzaltma { get; set; } = 0.75;

    /// <summary>Kısa soket uç çarpanı (0.3-1.0). Varsayılan 0.7.</summary>
    public double KisaSoketUcCarpani { get; set; } = 0.7;

    /// <summary>Kısa soket L/ds sınırı (0-6). Varsayılan 2.</summary>
    public double KisaSoketLDSiniri { get; set; } = 2.0;

    /// <summary>
    /// Returns the hook break depth in cm together with a text that explains which of the two
    /// limits governed. The larger of the two depths wins.
    /// </summary>
    public (double Derinlik, string Aciklama) KancaKirilmaDerinligi()
    {
        // Both depths are in cm. The bar diameter is in mm, so 2 × diameter / 10 gives cm. With
        // the defaults, 5 + 2 × 20 / 10 = 9 cm over the bar. Negative inputs count as 0 here even
        // though Dogrula would reject them.
        double ust = System.Math.Max(0, RadyePaspayiCm) + 2 * System.Math.Max(0, RadyeUstDonatiCapiMm) / 10.0;
        double taban = System.Math.Max(0, KancaRadyeUstAltiCm);
        // The 1e-9 tolerance sends a tie to the fill-depth branch. With the defaults, 9 cm ≤ 10
        // cm, so the result is (10, …).
        if (ust <= taban + 1e-9)
            return (taban, $"kırılma derinliği radye ust donatısı üzerinde dolgu altı boyu (L = {taban:F0} cm)");
        return (ust, $"kırılma derinliği radye kenetlenmesi korunarak donatı üzerinde: " +
            $"paspayı {RadyePaspayiCm:F0} + 2 D_d {RadyeUstDonatiCapiMm:F0} mm" + " (L cm)");
    }

    /// <summary>Ayarların izin verilen aralıklarda olduğunu denetler; ilk hatayı döndürür.</summary>
    public (bool Gecerli, string Hata) Dogrula()
    {
        // The 1e-9 margins let boundary values such as 0.7 or 0.9 pass even when they arrive with
        // rounding error. Checks without a margin compare exactly.
        if (KilKaliciOran < 0.7 - 1e-9 || KilKaliciOran > 0.9 + 1e-9)
            return (false, "kil azaltma oranı 0.7-0.9 aralığında olmalı");
        if (RadyePoisson < 0 || RadyePoisson > 0.49)
            return (false, "radye Poisson oranı 0 ile 0.49 aralığında olmalı");
        // The lower bound equals the default 0.0005 and has no margin, so the default passes only
        // because the comparison is strict.
        if (KayaZKritM < 0.0005 || KayaZKritM > 0.0254)
            return (false, "z_Mérték tespitine çatmalı (5e-4–2.54e-2 m)");
        // The upper margin here is 1e-12, not the 1e-9 used for the lower bound.
        if (KayaUcZM < 0.0002 - 1e-9 || KayaUcZM > 0.0254 + 1e-12)
            return (false, "kaya UÇ eşiği 2.0e-4–2.54e-2 m aralığında olmalı");
        if (PaspayiCm < 2 || PaspayiCm > 15)
            return (false, "paspayı 2-15 cm aralığında olmalı");
        if (EnAzNetAralikCm < 2 || EnAzNetAralikCm > 15)
            return (false, "en az net aralık 2-15 cm aralığında olmalı");
        if (EnAzCubukAdedi < 3 || EnAzCubukAdedi > 40)
            return (false, "en az çubuk adedi 3-40 aralığında olmalı");
        if (DistorsiyonSinirPayda < 50 || DistorsiyonSinirPayda > 5000)
            return (false, "yerinde-basınç sınır paydası 50-5000 aralığında olmalı (P-Nc_F5-SF max F₅ mm= L/paydamax)");
        if (CiftTemelUstKalinlikM < 0 || CiftTemelUstKalinlikM > 5)
            return (false, "çift temel üst kalınlığı 0-5 m aralığında olmalı");
        if (CiftTemelUstTasmaM < 0 || CiftTemelUstTasmaM > 5)
            return (false, "çift temel üst tasma oranı 0-5 m aralığında olmalı");
        // The class name must be a key of the Beton catalog. This is checked even when CiftTemel
        // is off.
        if (!KazikTemelleri.Hesap.Beton.Tanimli(CiftTemelUstBetonSinifi))
            return (false, "çift temel üst beton sınıfı katalogda tanımlı olmalı");
        // Zero means the inner ring is off and skips the range. Any other count must lie in 3-40.
        if (IcHalkaAdedi != 0 && (IcHalkaAdedi < 3 || IcHalkaAdedi > 40))
            return (false, "iç spiral boyuna çubuk adedi 0 (kapalı) veya 3-40 aralığında olmalı");
        // Same rule as the count: zero is off, otherwise 10-40 mm. The count and the diameter are
        // checked independently of each other.
        if (IcHalkaCapiMm != 0 && (IcHalkaCapiMm < 10 || IcHalkaCapiMm > 40))
            return (false, "iç spiral çapı 0 (kapalı) veya 10-40 mm aralığında olmalı");
        if (RijitlikAzaltmaCarpani < 0.1 - 1e-9 || RijitlikAzaltmaCarpani > 1.0 + 1e-9)
            return (false, "rijitlik azaltma çarpanı 0.1-1.0 aralığında olmalı");
        if (KancaAzaltmaCarpani < 0.4 - 1e-9 || KancaAzaltmaCarpani > 1.0 + 1e-9)
            return (false, "kanca azaltma çarpanı 0.4-1.0 aralığında olmalı");
        if (BaslikliAzaltmaCarpani < 0.3 - 1e-9 || BaslikliAzaltmaCarpani > 1.0 + 1e-9)
            return (false, "başlıkla etkileşim azaltma çarpanı 0.3-1.0 aralığında olmalı");
        // Zero selects L/dt. Negative values are rejected, and so are positive values below 0.5 m
        // or above 30 m. For example, 0.3 fails and 0.5 passes.
        if (DistorsiyonOlcuBoyuM < 0 || (DistorsiyonOlcuBoyuM > 0 && (DistorsiyonOlcuBoyuM < 0.5 || DistorsiyonOlcuBoyuM > 30)))
            return (false, "hayali kazık ölçü boyu 0 (L/dt kullan) veya 0,5-30 m aralığında olmalı");
        if (ZarfKalibrasyonAdedi < 1 || ZarfKalibrasyonAdedi > 5)
            return (false, "zarf kalibrasyon deney sayısı 1-5 aralığında olmalı");
        if (RadyeTabaniSurtunmeOrani < 0 || RadyeTabaniSurtunmeOrani > 0.5 + 1e-9)
            return (false, "radye taban sürtünme oranı 0-0.5 aralığında olmalı");
        if (RadyeTabanTanDelta < 0.1 || RadyeTabanTanDelta > 0.8)
            return (false, "radye özbet tanG son veş təhsili eşiğinin 0.1-0.8 aralığ da olmalı");
        if (DuseyBurulmaEsigi < 0 || DuseyBurulmaEsigi > 1)
            return (false, "düşey burulma sıfırlama eşiği 0-1 tf-m aralığında olmalı");
        // The range is checked even though KancaKirilmaDerinligi already clamps negative values to
        // zero.
        if (KancaRadyeUstAltiCm < 0 || KancaRadyeUstAltiCm > 100)
            return (false, "kanca kırılma derinliği 0-100 cm aralığında olmalı");
        if (RadyePaspayiCm < 0 || RadyePaspayiCm > 20)
            return (false, "radye paspayı 0-20 cm aralığında olmalı");
        if (RadyeUstDonatiCapiMm < 0 || RadyeUstDonatiCapiMm > 50)
            return (false, "radye üst donatı çapı 0-50 mm aralığında olmalı");
        if (PaftaTaramaOlcegi < 0.05 || PaftaTaramaOlcegi > 100)
            return (false, "pafta beton taraması ölçeği 0.05-100 (ölçek 1/x) aralığında olmalı");
        if (PaftaGrobetonCm < 0 || PaftaGrobetonCm > 50)
            return (false, "pafta grobeton kalınlığı 0-50 cm aralığında olmalı");
        // Zero is allowed as a separate case. Any value in (0, 5) or above 40 fails, so 3 is
        // rejected while 0 and 5 pass.
        if (KritikDerinlikCarpani < 0 || KritikDerinlikCarpani > 40 || (KritikDerinlikCarpani > 0 && KritikDerinlikCarpani < 5))
            return (false, "kritik derinlik çarpanı 0 veya 5–40 dışmı (gerçek prul bucning menz grub usta</i>)");
        if (SabitFsTavaniKpa < 20 || SabitFsTavaniKpa > 500)
            return (false, "sabit Fs üst sınırı 20-500 kPa aralığında");
        if (SabitQuTavaniKpa < 1000 || SabitQuTavaniKpa > 30000)
            return (false, "sabit Qu üst sınırı 1000–30000 kPa aralığında");
        if (TomlinsonForeAlfa < 0.3 || TomlinsonForeAlfa > 1.0)
            return (false, "Tomlinson kazık alfa katsayısı 0.3-1.0 aralığında");
        // All three ratios share one message, so the text does not say which pile type failed. The
        // steel default 2/3 lies inside 0.5-1.0.
        if (DeltaOranFore < 0.5 || DeltaOranFore > 1.0 || DeltaOranCelik < 0.5 || DeltaOranCelik > 1.0 ||
            DeltaOranPrekast < 0.5 || DeltaOranPrekast > 1.0)
            return (false, "Δ/φ oranları 0.5–1.0 aralığında olmalı");
        // As with the delta ratios, one message covers fore, precast and steel.
        if (KOranFore < 0.5 || KOranFore > 2.0 || KOranPrekast < 0.5 || KOranPrekast > 2.0 || KOranCelik < 0.5 || KOranCelik > 2.0)
            return (false, "Kₛ oranları 0.5–2.0 aralığında olmalı");
        if (BetonBirimAgirligiKnM3 < 20 || BetonBirimAgirligiKnM3 > 27)
            return (false, "beton birim hacim ağırlığı 20-27 kN/m³ aralığında olmalı");
        if (CekmeCeperAzaltma < 0.5 || CekmeCeperAzaltma > 1.0)
            return (false, "çekme ceper azaltma katsayısı 0.5–1.0 aralığında olmalı");
        // Zero is inside the allowed range.
        if (KisaSoketLDSiniri < 0 || KisaSoketLDSiniri > 6)
            return (false, "kısa soket L/ds sınırı 0-6 arası olmalı");
        if (KisaSoketUcCarpani < 0.3 || KisaSoketUcCarpani > 1.0)
            return (false, "kısa soket uç çarpanı 0.3-1.0 aralığında olmalı");
        return (true, "");
    }
}
