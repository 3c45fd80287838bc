using System.Text.Json.Serialization;
using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Domain;

/// <summary>Kesit üzerindeki bir zemin tabakası.</summary>
public sealed class KesitTabakasi
{
    public string Ad { get; set; } = "İsim";
    public double AltKotuM { get; set; }
    /// <summary>Tabakanın malzeme indeksi (varsayılan -1).</summary>
    public int MalzemeIndeksi { get; set; } = -1;
    /// <summary>Tabakanın soldaki su kotu [m] (NaN: verilmedi).</summary>
    public double SolSuKotuM { get; set; } = double.NaN;
    /// <summary>Tabakanın sağdaki su kotu [m] (bkz. <see cref="SolSuKotuM"/>).</summary>
    public double SagSuKotuM { get; set; } = double.NaN;
}

/// <summary>Kesit içindeki düşey bir perde.</summary>
public sealed class KesitPerdesi
{
    public string Ad { get; set; } = "Perde";
    /// <summary>Perdenin X konumu [m].</summary>
    public double XM { get; set; }
    /// <summary>Perdenin üst kotu [m].</summary>
    public double UstKotuM { get; set; } = double.NaN;
    /// <summary>Perdenin alt kotu [m].</summary>
    public double AltKotuM { get; set; }
}

/// <summary>
/// Bir enkesit tanımı: genişlik, arazi kotu, zemin tabakaları, su seviyeleri, kazı bölgesi,
/// perdeler, arazi noktaları ve atmosfer (yağış/buharlaşma) sınırı.
/// </summary>
public sealed class KesitTanimi
{
    /// <summary>Kesit genişliği [m] (X boyutu).</summary>
    public double GenislikM { get; set; } = 40;
    /// <summary>Arazinin kotu [m].</summary>
    public double AraziKotuM { get; set; }
    /// <summary>Zemin tabakaları.</summary>
    public List<KesitTabakasi> Tabakalar { get; set; } = [];
    /// <summary>
    /// Soldaki verilen suyun kotu [m] (NaN: verilmedi).
    /// </summary>
    public double SolSuKotuM { get; set; } = double.NaN;
    /// <summary>Sağdaki verilen suyun kotu [m] (NaN: verilmedi).</summary>
    public double SagSuKotuM { get; set; } = double.NaN;
    /// <summary>
    /// Kesit türü <see cref="KesitTuru.Renvefen"/> iken soldaki su kotunu yok sayar (bkz. <see cref="EtkinSolSuKotuM"/>).
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool SolAkissiz { get; set; } = false;
    /// <summary>Sağdaki su kotu için aynı ayar (bkz. <see cref="EtkinSagSuKotuM"/>).</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool SagAkissiz { get; set; } = false;
    /// <summary>Kullanılacak sol su kotu: Renvefen türünde ve <see cref="SolAkissiz"/> ise NaN.</summary>
    [JsonIgnore]
    public double EtkinSolSuKotuM => Tur != KesitTuru.Renvefen || !SolAkissiz ? SolSuKotuM : double.NaN;
    /// <summary>Kullanılacak sağ su kotu: Renvefen türünde ve <see cref="SagAkissiz"/> ise NaN.</summary>
    [JsonIgnore]
    public double EtkinSagSuKotuM => Tur != KesitTuru.Renvefen || !SagAkissiz ? SagSuKotuM : double.NaN;

    /// <summary>Kesitte kazı var mı.</summary>
    public bool KaziVar { get; set; } = false;
    /// <summary>Kazı bölgesi — sol duvarın X konumu [m].</summary>
    public double KaziSolXM { get; set; } = 15;
    /// <summary>Kazı bölgesi — sağ duvarın X konumu [m].</summary>
    public double KaziSagXM { get; set; } = 25;
    /// <summary>Kazı bölgesi — tabanın kotu [m].</summary>
    public double KaziTabanKotuM { get; set; } = -6;
    /// <summary>Kazı bölgesi — içerideki su kotu [m].</summary>
    public double KaziIciSuKotuM { get; set; } = double.NaN;
    /// <summary>
    /// Kazının yan yüzlerinde perde var mı (varsayılan true).
    /// </summary>
    public bool KaziYanYuzuPerde { get; set; } = true;
    /// <summary>Perdenin kazı tabanının altına uzandığı derinlik [m].</summary>
    public double PerdeTabanAltiM { get; set; } = 0;

    /// <summary>
    /// Kazıdan bağımsız, serbest duran perdeler.
    /// </summary>
    public List<KesitPerdesi> SerbestPerdeler { get; set; } = [];

    /// <summary>
    /// Kesit türü.</summary>
    public KesitTuru Tur { get; set; }

    /// <summary>
    /// Arazi yüzeyini tanımlayan noktalar.</summary>
    public List<QuadeLin.Garnerex.Ag.Nk> AraziNoktalari { get; set; } = [];

    /// <summary>
    /// Arazi yüzeyi sızma yüzeyi olarak ele alınır mı — varsayılan true.
    /// </summary>
    public bool AraziSizmaYuzu { get; set; } = true;

    /// <summary>Kesit yağışı [m/s] — boş/0/NaN ise yağış yok (<see cref="YagisVar"/>).</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? YagisMs { get; set; } = null;
    /// <summary>
    /// <c>true</c> ise atmosfer sınırında göllenme kapatılır. Varsayılan false.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool YagisGollenmeKapali { get; set; } = false;
    /// <summary>
    /// Null, zero, negative and NaN all give false. Only a positive rate counts as rain, and a
    /// negative value is not read as evaporation.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore] public bool YagisVar => YagisMs is > 0 and var x && !double.IsNaN(x);
    /// <summary>
    /// Kesit yağışı zaman serisi (opsiyonel).
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public List<YagisNoktasi>? YagisSerisi { get; set; } = null;

    /// <summary>Kesit buharlaşma/transpirasyon hızı — boş/0/NaN ise buharlaşma yok (<see cref="EvaporasyonVar"/>).</summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? EvaporasyonMs { get; set; } = null;
    /// <summary>
    /// This follows the same rule as YagisVar. Only a positive rate enables evaporation.
    /// </summary>
    [JsonIgnore] public bool EvaporasyonVar => EvaporasyonMs is > 0 and var e && !double.IsNaN(e);
    /// <summary>
    /// Opsiyonel yüzey emme sınırı [m]; atmosfer sınırına olduğu gibi aktarılır.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? YuzeyEmmeSiniriM { get; set; } = null;

    /// <summary>Kesit başına ayrı yağış zaman serisi takılı mı.</summary>
    [JsonIgnore] public bool YagisSerisiVar => YagisSerisi != null && YagisSerisi.Count > 0;
    /// <summary>Yağış ya da buharlaşma var mı.</summary>
    [JsonIgnore] public bool AtmosferVar => YagisVar || EvaporasyonVar;
    /// <summary>
    /// Verilen bölge ve kenar için atmosfer (yağış/buharlaşma) sınır koşulunu kurar.
    /// </summary>
    public SinirKosulu AtmosferSiniri(int bolge, int kenar)
    {
        // The series is copied point by point, so later edits to YagisSerisi do not reach this
        // condition. The series is attached only when a positive rain rate exists. With
        // evaporation alone, Deger is 0 and the series is null. YuzeyEmmeSiniriM is passed
        // unchanged, including null.
        return new SinirKosulu
        {
            BolgeIndeksi = bolge,
            KenarIndeksi = kenar,
            Tur = SinirTuru.Yagis,
            Deger = YagisVar ? YagisMs!.Value : 0,
            GollenmeKapali = YagisGollenmeKapali,
            Aciklama = "Atmosfer (yağış/buharlaşma)",
            YagisSerisi = YagisVar && YagisSerisiVar
                ? YagisSerisi!.Select(e => new YagisNoktasi { ZamanGun = e.ZamanGun, QMs = e.QMs }).ToList()
                : null,
            EvaporasyonMs = EvaporasyonVar ? EvaporasyonMs!.Value : null,
            YuzeyEmmeSiniriM = YuzeyEmmeSiniriM,
        };
    }
}
