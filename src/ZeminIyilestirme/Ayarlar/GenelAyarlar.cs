/*
 * Holds every single-valued input setting for the ground improvement analysis as mutable
 * properties with ready-made defaults, so a new instance is usable without further setup. Two
 * helpers derive values from these settings: the stress concentration ratio, with the limits
 * applied, and the per-method manufacturing price per metre. The design code name is a free string
 * that YonetmelikDuzelt brings back into the shared earthquake code list exposed through
 * ITasarimYonetmeligiSahibi. Kopyala produces an independent copy for editing, separating the list
 * and table members that a plain clone would share.
 */
using System;
using System.Collections.Generic;

using ZeminIyilestirme.Domain.Yontemler;
using ZeminIyilestirme.Iyilestirme;
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Ayarlar;

/// <summary>
/// Tüm girdi sekmesinin tek değerli alanlarını taşıyan ana parametre modeli.
/// </summary>
public sealed class GenelAyarlar : ITasarimYonetmeligiSahibi
{
    // ─── Mevzuat ──────────────────────────────────────────────
    public MevzuatSecimi Mevzuat { get; set; }
    /// <summary>
    /// Backing field for TasarimYonetmeligi; the setter stores any string as given, so an unknown
    /// name stays until YonetmelikDuzelt is called.
    /// </summary>
    private string tasarimYonetmeligi = "TBDY 2018";
    public string TasarimYonetmeligi
    {
        get => tasarimYonetmeligi;
        set => tasarimYonetmeligi = value;
    }

    // ─── Ortak sahadan gelen deprem analiz ayarı kapsayıcısı ──
    string ITasarimYonetmeligiSahibi.YonetmelikKapsami => OrtakYonetmelik.DepremYonetmelikleri;
    /// <summary>
    /// Passes the earthquake code scope and the current name to OrtakYonetmelik.Duzelt and stores
    /// whatever it returns, overwriting the current value.
    /// </summary>
    public void YonetmelikDuzelt() => TasarimYonetmeligi = OrtakYonetmelik.Duzelt(OrtakYonetmelik.DepremYonetmelikleri, TasarimYonetmeligi);

    public double SuBirimAgirligiKnM3 { get; set; } = 9.807;
    public double YercekimiMs2 { get; set; } = 9.807;

    // ─── Emniyet katsayıları ──────────────────────────────────
    public double TasimaGucuGkStatik { get; set; } = 3.0;
    public double TasimaGucuGkDeprem { get; set; } = 2.0;
    public double SivilasmaGerekliFs { get; set; } = 1.1;
    public double KolonYapisalGk { get; set; } = 2.0;
    public double IzinVerilenToplamOturmaMm { get; set; } = 25.0;
    public double IzinVerilenFarkliOturmaMm { get; set; } = 15.0;
    public double AcisalDonmeSiniriPayda { get; set; } = 500.0;

    // ─── Deprem ───────────────────────────────────────────────
    public bool DepremEtkisiHesabaKatilsin { get; set; } = true;
    public double Sds { get; set; } = 0.80;
    public double Sd1 { get; set; } = 0.40;
    public double PgaG { get; set; } = 0.32;
    public double Mw { get; set; } = 7.5;
    public string ZeminSinifi { get; set; } = "ZD";

    /// <summary>
    /// These three method selections have no initializer, so a new instance starts each at the
    /// enum's zero value.
    /// </summary>
    public SivilasmaYontemi Sivilasma { get; set; }
    public TasimaGucuYontemi TasimaGucu { get; set; }
    public YataklanmaYontemi Yataklanma { get; set; }

    public bool KaymaGerilmesiAzaltmasiUygulansin { get; set; } = true;
    public double GerilmeYogunlasmaOrani { get; set; } = 0;    // 0 = oran Ec/Es'ten hesaplanır
    public double GerilmeYogunlasmaUstSiniri { get; set; } = 8.0;
    public double GerilmeYogunlasmaAltSiniri { get; set; } = 1.0;

    /// <summary>
    /// Gerilme yoğunlaşma oranını döner: elle girilmişse o değer, değilse Ec/Es oranı;
    /// sonuç alt/üst sınırlar arasına çekilir ve kelepçelenip kelepçelenmediği bildirilir.
    /// </summary>
    public (double, bool, string) GerilmeYogunlasmasi(double ecKpa, double esKpa)
    {
        // Any ratio at or below 1e-9, including the default 0 and negative entries, counts as not
        // entered, and the ratio is then derived.
        bool elle = GerilmeYogunlasmaOrani > 1e-9;
        // When the ratio is derived and Es is effectively zero, the lower limit is used instead of
        // dividing. Example: Ec = 2,000,000 kPa and Es = 10,000 kPa give a raw ratio of 200.
        double ham = elle ? GerilmeYogunlasmaOrani : esKpa > 1e-9 ? ecKpa / esKpa : GerilmeYogunlasmaAltSiniri;
        // With the default limits the raw ratio of 200 becomes 8, and a derived 0.5 becomes 1.
        double oran = Math.Clamp(ham, GerilmeYogunlasmaAltSiniri, GerilmeYogunlasmaUstSiniri);
        // The tolerance keeps rounding noise from being reported as clamping. In the 200 example
        // this is true, while the Es-zero fallback of exactly the lower limit reports false.
        bool kelepcelendi = Math.Abs(oran - ham) > 1e-9;
        // Derived text shows the raw ratio, whereas entered text already shows the clamped value,
        // so only the derived case shows both numbers when clamped.
        string aciklama = !elle
            ? $"n = Ec/Es = {ham:0.00}"
            : $"n = {oran:0.00} (elle girildi)";
        // For the 200 example the text gains an arrow to 8 followed by the 1 to 8 limits, each
        // formatted to two decimals.
        if (kelepcelendi)
            aciklama += $" → n = {oran:0.00}" + " (sınırlar: " + $"{GerilmeYogunlasmaAltSiniri:0.00} – {GerilmeYogunlasmaUstSiniri:0.00})";
        return (oran, kelepcelendi, aciklama);
    }

    public NqYontemi NqYontemi { get; set; }
    public double JanbuEtaDerece { get; set; } = 90;
    public double UcKohezyonCarpani { get; set; } = 3.0;
    public bool KritikDerinlikKolonUstundenOlculsun { get; set; } = true;
    public KgYontemi KgYontemi { get; set; } = KgYontemi.IkisiDe;
    public bool IkisiDeIkenRayamajhiBelirleyici { get; set; } = true;
    public double KgAraDegerLambda { get; set; }
    public double KolonCekmeOrani { get; set; } = 0.25;
    public double KolonYapisalKontrolFs { get; set; } = 1.5;
    public bool EksenelKatkiSayilsin { get; set; }
    public YayilimYontemi Yayilim { get; set; } = YayilimYontemi.Boussinesq;
    public OturmaYaklasimi OturmaYaklasim { get; set; }
    public double EtkiDerinligiOrani { get; set; } = 0.10;
    public double EtkiDerinligiTavanCarpani { get; set; } = 4.0;
    public bool NKolonKapasitesiyleSinirlansin { get; set; } = true;
    public double EsdegerAyakSekilFaktoru { get; set; } = 0.88;
    public bool AcilistaAnalizEt { get; set; } = false;
    public ArTanimi ArTanimi { get; set; }
    public ArPaydasi ArPaydasi { get; set; } = ArPaydasi.ToplamAlan;
    public bool IcAgHesabaKat { get; set; }
    /// <summary>
    /// The coefficient and SPT tables start as fresh instances, so they are not null unless a
    /// caller sets them that way.
    /// </summary>
    public OturmaKatsayiTablosu OturmaKatsayilari { get; set; } = new();
    public BustamanteSptTablosu BustamanteSpt { get; set; } = new();

    // ─── Jet Grout ────────────────────────────────────────────
    public double JetCapKalibrasyon { get; set; } = 1.0;
    public JetCapTablosu JetCapTablosu { get; set; } = new();
    public bool CapBekcisiAcik { get; set; } = true;

    // ─── Vs hedef katsayısı ───────────────────────────────────
    public double VsHedefKatsayisi { get; set; } = 1.10;
    /// <summary>Vs hedef katsayısı 1.10–1.30 aralığına sınırlanarak kullanılır.</summary>
    public double EtkinVsHedefKatsayisi => Math.Clamp(VsHedefKatsayisi, 1.10, 1.30);

    // ─── Rapor kesit şablonu ──────────────────────────────────
    public List<string> KapaliRaporBolumleri { get; set; } = new();

    // ─── 2.3 Proje kuralları ──────────────────────────────────
    public double FireYuzdesi { get; set; } = 5;
    public int DenemeKolonuEnAzAdet { get; set; } = 3;
    public double DenemeKolonuOraniYuzde { get; set; } = 1;
    public double KarotOraniYuzde { get; set; } = 2;
    public int KolonBasinaKarotAdedi { get; set; } = 3;
    public double PitOraniYuzde { get; set; } = 2;
    public double DuseydenSapmaSiniriYuzde { get; set; } = 1;
    public double YataySapmaSiniriM { get; set; } = 0.05;
    public double GunlukImalatMGun { get; set; } = 120;
    public int MakineAdedi { get; set; } = 1;
    public double MobilizasyonGun { get; set; } = 3;

    // ─── 2.4 Maliyet ──────────────────────────────────────────
    public double ImalatTlM { get; set; }
    /// <summary>
    /// YontemImalatTlM uses each of these method prices only while it is above 1e-9. Setting one to
    /// zero makes that method fall back to ImalatTlM, whose default is 0, and a method other than
    /// these three always gets ImalatTlM.
    /// </summary>
    public double JetImalatTlM { get; set; } = 1500;
    public double DsmImalatTlM { get; set; } = 1100;
    public double TasKolonImalatTlM { get; set; } = 900;

    /// <summary>
    /// Seçili ıslah yöntemine göre imalat birim metre fiyatını (TL/m) döner.
    /// Yöntem başına ayrı bir fiyat tanımlanmamışsa <see cref="ImalatTlM"/> kullanılır.
    /// </summary>
    public double YontemImalatTlM(ZeminIyilestirme.Domain.IyilestirmeYontemi y) => y switch
    {
        ZeminIyilestirme.Domain.IyilestirmeYontemi.JetGrout => JetImalatTlM > 1e-9 ? JetImalatTlM : ImalatTlM,
        ZeminIyilestirme.Domain.IyilestirmeYontemi.Dsm => DsmImalatTlM > 1e-9 ? DsmImalatTlM : ImalatTlM,
        ZeminIyilestirme.Domain.IyilestirmeYontemi.TasKolon => TasKolonImalatTlM > 1e-9 ? TasKolonImalatTlM : ImalatTlM,
        _ => ImalatTlM,
    };
    /// <summary>
    /// The remaining cost inputs are flat unit prices per metre, tonne, cubic metre, piece or lump
    /// sum. None of them is switched by method the way the manufacturing prices are.
    /// </summary>
    public double BosDelgiTlM { get; set; } = 250;
    public double CimentoTlTon { get; set; } = 3200;
    public double SuTlM3 { get; set; } = 60;
    public double CakilTlTon { get; set; } = 750;
    public double DenemeKolonuTlAdet { get; set; } = 25000;
    public double KarotTlAdet { get; set; } = 3500;
    public double MobilizasyonTl { get; set; } = 350000;

    // ─── Sondaj/plan sahası genel çizim olcekleri (Plan Olcegi · Kesit Olcegi · Numaralari Sürekli Yaz) ──
    public bool NumaralarSurekli { get; set; } = true;
    public int PlanOlcegi { get; set; } = 50;
    public int KesitOlcegi { get; set; } = 50;
    public double ZeminDesenOlcegi { get; set; } = 1;


    // ─── Birim gösterimi ──────────────────────────────────────
    public ZeminIyilestirme.Birim.BirimTercihleri Birimler { get; set; } = new();

    // ─── Şablon dosya yolları ─────────────────────────────────
    public string FirmaAdi { get; set; } = string.Empty;
    /// <summary>
    /// Empty strings stand for no template or company name, so consumers must test for emptiness
    /// rather than null.
    /// </summary>
    public string JetSablonYolu { get; set; } = string.Empty;
    public string DsmSablonYolu { get; set; } = string.Empty;
    public string TasKolonSablonYolu { get; set; } = string.Empty;
    public string EnjeksiyonSablonYolu { get; set; } = string.Empty;

    // ─── Sonuç damgası ────────────────────────────────────────
    public bool SonucDamgasiAcik { get; set; } = true;

    public GenelAyarlar Kopyala()
    {
        // MemberwiseClone copies value properties and strings directly but leaves reference
        // members pointing at the original objects.
        var k = (GenelAyarlar)MemberwiseClone();
        // A new list is created, so adding or removing closed report sections on the copy does not
        // change the original. The unit preferences and the three tables are then replaced by
        // their own Kopyala results.
        k.KapaliRaporBolumleri = new List<string>(KapaliRaporBolumleri);
        k.Birimler = Birimler.Kopyala();
        k.BustamanteSpt = BustamanteSpt.Kopyala();
        k.OturmaKatsayilari = OturmaKatsayilari.Kopyala();
        k.JetCapTablosu = JetCapTablosu.Kopyala();
        return k;
    }
}
