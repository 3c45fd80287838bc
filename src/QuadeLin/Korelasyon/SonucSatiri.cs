/*
 * Carries one result row, backed either by a numeric KorelasyonTanim or by a SinifTanim, together
 * with the state filled in during a calculation.
 */
namespace QuadeLin.Korelasyon;

/// <summary>Sonuç listesindeki bir satır.</summary>
public sealed class SonucSatiri
{
    public KorelasyonTanim? Tanim { get; init; }
    public SinifTanim? Sinif { get; init; }
    /// <summary>
    /// Tanim wins when set; otherwise Sinif is used through the null-forgiving operator. A row with
    /// neither set throws NullReferenceException here and in every derived property below.
    /// </summary>
    public string Id => Tanim?.Id ?? Sinif!.Id;
    public string GrupKodu { get; init; } = string.Empty;

    public SatirDurumu Durum { get; set; }

    /// <summary>Saklanan değer.</summary>
    public double Deger { get; set; } = double.NaN;

    /// <summary>Gösterim değeri.</summary>
    public double Gosterim { get; set; } = double.NaN;

    public string Metin { get; set; } = string.Empty;
    public List<string> Eksik { get; } = [];
    public List<string> AraligaUymayan { get; } = [];

    /// <summary>Gövdenin açılmış hâli.</summary>
    public string Kol { get; set; } = string.Empty;

    public bool Secili { get; set; }

    /// <summary>
    /// A row counts as numeric exactly when Tanim is set; rows backed only by Sinif are not.
    /// </summary>
    public bool Sayisal => Tanim is not null;
    /// <summary>
    /// Rows backed by Sinif choose between their two texts through Dil.Sec on every read, as do
    /// Kosul and Formul.
    /// </summary>
    public string Kaynak => Tanim?.Kaynak ?? Dil.Sec(Sinif!.KaynakTr, Sinif.KaynakEn);
    public Rozet Rozet => Tanim?.Rozet ?? Sinif!.Rozet;
    public bool Supheli => Tanim?.Supheli ?? Sinif!.Supheli;
    public string Kosul => Tanim?.Kosul ?? Dil.Sec(Sinif!.KosulTr, Sinif.KosulEn);

    /// <summary>Formülün insan-okunur metni.</summary>
    public string Formul => Tanim?.Formul ?? Dil.Sec(
        "Geçerli sayı değil (NaN) ise " + Sinif!.Girdi + ".",
        "If not a valid number (NaN), " + Sinif.Girdi + ".");
}
