using QuadeLin.Ortak;

namespace VeriRaporu.Hesap;

/// <summary>
/// TS 1500+A1 Ek-5 tanımlama tabloları.
///
/// Eşik değerleri her sınır değeri dahil (inclusive) olarak kullanılmıştır; örn. Kivam(15) = "sert",
/// Sikilik(10) = "gevşek".
/// </summary>
public static class Ek5Siniflar
{
    /// <summary>Killerde kıvam — N (SPT) değerine göre Ek-5 kıvam sınıfı.</summary>
    public static string Kivam(int n) => n switch
    {
        <= 2 => OrtakDil.Sec("çok yumuşak", "very soft"),
        <= 4 => OrtakDil.Sec("yumuşak", "soft"),
        <= 8 => OrtakDil.Sec("orta kıvam", "medium stiff"),
        <= 15 => OrtakDil.Sec("sert", "stiff"),
        <= 30 => OrtakDil.Sec("çok sert", "very stiff"),
        _ => OrtakDil.Sec("çok ince (aşırı sert)", "hard"),
    };

    /// <summary>Kum/çakılda sıkılık — N (SPT) değerine göre Ek-5 sıkılık sınıfı.</summary>
    public static string Sikilik(int n) => n switch
    {
        <= 4 => OrtakDil.Sec("çok gevşek", "very loose"),
        <= 10 => OrtakDil.Sec("gevşek", "loose"),
        <= 30 => OrtakDil.Sec("orta sıkılık", "medium dense"),
        <= 50 => OrtakDil.Sec("sıkı", "dense"),
        _ => OrtakDil.Sec("çok sıkı", "very dense"),
    };

    /// <summary>
    /// Refü durumunda kullanılacak en üst sınıf.
    /// <paramref name="inceDaneli"/> true ise kıvamın, false ise sıkılığın en üst sınıfı.
    /// </summary>
    public static string RefuSozcugu(bool inceDaneli) => inceDaneli ? Kivam(int.MaxValue) : Sikilik(int.MaxValue);

    /// <summary>Bileşen oranı (%) → Ek-5 sınıfı.</summary>
    public static string Oran(double yuzde) => yuzde switch
    {
        < 10 => OrtakDil.Sec("iz veya az bileşenli", "trace or few"),
        < 20 => OrtakDil.Sec("az bileşenli", "some"),
        < 35 => OrtakDil.Sec("orta bileşenli", "much/mostly"),
        _ => OrtakDil.Sec("çok bileşenli", "abundant/mainly"),
    };

    /// <summary>
    /// Kaya dokusu — kırık sıklığı (30 cm başına kırık sayısı) → Ek-5 sınıfı.
    /// </summary>
    public static string KirikSikligi(double kirikPer30Cm) => kirikPer30Cm switch
    {
        < 1 => OrtakDil.Sec("çok yakın dizilimli (katmanlı)", "very closely spaced (layered)"),
        <= 2 => OrtakDil.Sec("Orta", "medium"),
        <= 10 => OrtakDil.Sec("az kırıklı", "few"),
        <= 20 => OrtakDil.Sec("çok sayıda kırıklı", "numerous"),
        _ => OrtakDil.Sec("çok küçük parçalı", "very small"),
    };

    /// <summary>Dayanımlılık (uniaksiyel) — Ek-5 tablo no 1..5 → sınıf açıklaması.</summary>
    public static string Dayanimlilik(int sinif) => sinif switch
    {
        1 => OrtakDil.Sec("zayıf", "very low"),
        2 => OrtakDil.Sec("orta", "low"),
        3 => OrtakDil.Sec("Orta", "medium"),
        4 => OrtakDil.Sec("dayanımlı", "high"),
        5 => OrtakDil.Sec("çok dayanımlı", "very high"),
        _ => "?",
    };

    /// <summary>Ayrışma — Ek-5 tablo no 1..6 → sınıf açıklaması.</summary>
    public static string Ayrisma(int sinif) => sinif switch
    {
        1 => OrtakDil.Sec("ayrışmamış", "unweathered/fresh"),
        2 => OrtakDil.Sec("az ayrışmış", "slightly weathered"),
        3 => OrtakDil.Sec("ayrışmış", "moderately weathered"),
        4 => OrtakDil.Sec("tamamen ayrışmış", "highly weathered"),
        5 => OrtakDil.Sec("toprak haline gelmiş", "completely weathered"),
        6 => OrtakDil.Sec("kalıntı toprak", "soil residual"),
        _ => "?",
    };

    /// <summary>Sınıf numarası 1..6 → Roma rakamı.</summary>
    public static string Roma(int n) => n switch
    {
        1 => "I",
        2 => "II",
        3 => "III",
        4 => "IV",
        5 => "V",
        6 => "VI",
        _ => "?",
    };

    /// <summary>RQD sınıfı — RQD % → Çok zayıf / Zayıf / Orta / İyi / Mükemmel.</summary>
    public static string RqdSinifi(double rqdYuzde) => rqdYuzde switch
    {
        < 25 => OrtakDil.Sec("Çok zayıf", "Very poor"),
        < 50 => OrtakDil.Sec("Zayıf", "Poor"),
        < 75 => OrtakDil.Sec("Orta", "Fair"),
        < 90 => OrtakDil.Sec("İyi", "Good"),
        _ => OrtakDil.Sec("Mükemmel", "Excellent"),
    };

    /// <summary>
    /// Ek-5 kod tablosunun ALT LEJANDI — tablo sütun kodlarının anlamı.
    /// </summary>
    public static IReadOnlyList<(string Tablo, IReadOnlyList<(string Kod, string Anlam)> Satirlar)> AltLejant() =>
        new (string Tablo, IReadOnlyList<(string Kod, string Anlam)> Satirlar)[]
    {
        // Killer — kıvam
        (OrtakDil.Sec("Killer — kıvam", "Cohesive — consistency"), new (string Kod, string Anlam)[]
        {
            ("VYMN — çok yumuşak, 1. indis ince tanelerin %5'inden az", Kivam(1)),
            ("YMN — yumuşak, 2. indis ince tanelerin %5–10'u", Kivam(3)),
            ("OrK — orta kıvam", Kivam(6)),
            ("SRT — sert", Kivam(10)),
            ("ÇS — çok sert", Kivam(20)),
            ("C.ÇS — çok ince (aşırı sert)", Kivam(40)),
        }),
        // Kum/Çakıl Topraklar — sıkılık
        (OrtakDil.Sec("Kum ve çakıl toprakları — sıkılık", "Granular — relative density/firmness"), new (string Kod, string Anlam)[]
        {
            ("ÇG — çok gevşek", Sikilik(2)),
            ("G — gevşek", Sikilik(7)),
            ("OrS — orta sıkılık", Sikilik(20)),
            ("SN — sıkı", Sikilik(40)),
            ("ÇS — çok sıkı", Sikilik(60)),
        }),
        // Bileşim oranları
        (OrtakDil.Sec("Arazide tanımlanan, tüm toprak birimleri veya kaya biriminin bileşim oranları", "Component composition ratios (all soil/rock)"), new (string Kod, string Anlam)[]
        {
            ("< %10", Oran(5)),
            ("%10–20", Oran(15)),
            ("%20–35", Oran(30)),
            ("≥ %35", Oran(40)),
        }),
        // Dokuluk (Kaya) — kırık sıklığı (30 cm'de)
        (OrtakDil.Sec("Dokuluk (Kaya) — kırık sıklığı (30 cm'de)", "Texture (Rock) — fracture frequency (per 30 cm)"), new (string Kod, string Anlam)[]
        {
            ("< 1", KirikSikligi(0.5)),
            ("1–2", KirikSikligi(2)),
            ("2–10", KirikSikligi(5)),
            ("10–20", KirikSikligi(15)),
            ("> 20", KirikSikligi(25)),
        }),
        // Dayanımlılık
        (OrtakDil.Sec("Dayanımlılık — parmak basıncı/darbe/pas deliği", "Strength (uniaxial) — finger pressure/impact/corrosion hole"), new (string Kod, string Anlam)[]
        {
            (Roma(1), Dayanimlilik(1)),
            (Roma(2), Dayanimlilik(2)),
            (Roma(3), Dayanimlilik(3)),
            (Roma(4), Dayanimlilik(4)),
            (Roma(5), Dayanimlilik(5)),
        }),
        // Ayrışma
        (OrtakDil.Sec("Ayrışma (nüfuz/batma davranışı/toprak haline gelme)", "Weathering — penetration/sinking behaviour/soil-like"), new (string Kod, string Anlam)[]
        {
            (Roma(1), Ayrisma(1)),
            (Roma(2), Ayrisma(2)),
            (Roma(3), Ayrisma(3)),
            (Roma(4), Ayrisma(4)),
            (Roma(5), Ayrisma(5)),
            (Roma(6), Ayrisma(6)),
        }),
        // RQD kaya kalitesi sınıfı
        (OrtakDil.Sec("RQD kaya kalitesi sınıfı", "RQD rock quality class"), new (string Kod, string Anlam)[]
        {
            ("Çok zayıf — RQD < %25", RqdSinifi(10)),
            ("Zayıf — %25 ≤ RQD < %50", RqdSinifi(30)),
            ("Orta — %50 ≤ RQD < %75", RqdSinifi(60)),
            ("İyi — %75 ≤ RQD < %90", RqdSinifi(80)),
            ("Mükemmel — RQD ≥ %90", RqdSinifi(95)),
        }),
        (OrtakDil.Sec("Araç", "Symbol"), new (string Kod, string Anlam)[]
        {
            ($"{GeoSimge.Sin(90)}", OrtakDil.Sec("Doğada doğal kesit", "Natural vertical cut")),
            ($"{GeoSimge.Sin(180)}", OrtakDil.Sec("Sondaj Kaide Karot Çakısı", "Core shoe / core barrel cutter")),
            ($"{GeoSimge.Kare}", OrtakDil.Sec("Maden kaide", "Core shoe")),
            ($"{GeoSimge.Is}", OrtakDil.Sec("Burgu sondaj çakısı", "Auger cutter")),
            ($"{GeoSimge.Alti}", OrtakDil.Sec("Tüp numuneli kesici çakı", "Thin-walled tube cutter")),
            ($"{GeoSimge.DCikma}", OrtakDil.Sec("Burgulu sondaj", "Auger drilling")),
            ($"{GeoSimge.Elimas}", OrtakDil.Sec("Eziklerin arası toprak dolgulu", "Soil-filled voids among debris")),
            ($"{GeoSimge.HG_Egik}", OrtakDil.Sec("Dolgu", "Fill")),
            ($"{GeoSimge.HG_Yatay}", OrtakDil.Sec("Dayanıklı üzeri kaplayan dolgu", "Fill covering bedrock")),
            ("Çırak " + GeoSimge.Noktali2, OrtakDil.Sec("Zemin indis özellikleri deneyimi için, testlik numuneler düzenle", "Test specimens for soil index properties test")),
        }),
    };
}
