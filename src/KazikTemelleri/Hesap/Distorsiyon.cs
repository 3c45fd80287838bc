
namespace KazikTemelleri.Hesap;

/// <summary>Distorsiyon kontrolünde kullanılan bir noktanın konumu ve oturması.</summary>
/// <param name="XM">Konum X (m)</param>
/// <param name="YM">Konum Y (m)</param>
/// <param name="OturmaM">O noktadaki oturma miktarı (m)</param>
public readonly record struct DistorsiyonNoktasi(double XM, double YM, double OturmaM);

/// <summary>
/// Komşu nokta distorsiyon (çarpıklık) sonucu. <see cref="Hesaplandi"/> false iken sınır kontrolü geçmiş sayılır.
/// </summary>
public sealed class DistorsiyonSonucu
{
    /// <summary>
    /// While this is false, SinirIcinde reports true whatever the other values are.
    /// </summary>
    public bool Hesaplandi { get; set; }

    /// <summary>Karşılaştırılan iki noktanın konumları (m).</summary>
    public double X1M { get; set; }
    public double Y1M { get; set; }
    public double X2M { get; set; }
    public double Y2M { get; set; }

    public double DeltaM { get; set; }
    public double UzaklikM { get; set; }
    public double Beta { get; set; }
    /// <summary>
    /// A Beta at or below 1e-12 gives 0 instead of dividing; Beta 0.002 gives 500.
    /// </summary>
    public double TersBeta => Beta > 1e-12 ? 1.0 / Beta : 0.0;
    public double EgimX { get; set; }
    public double EgimY { get; set; }

    public double OlcuBoyuM { get; set; }

    public string OlcuKaynagi { get; set; } = Dil.A();

    /// <summary>Sınır açısının paydası; <see cref="Sinir"/> = 1 / <see cref="SinirPayda"/>.</summary>
    public double SinirPayda { get; set; } = 500.0;

    /// <summary>
    /// The default 500 gives a limit of 0.002, and a denominator at or below 1e-9 gives 0.
    /// </summary>
    public double Sinir => SinirPayda > 1e-9 ? 1.0 / SinirPayda : 0.0;

    /// <summary>
    /// The 1e-15 margin lets a Beta equal to the limit pass.
    /// </summary>
    public bool SinirIcinde => !Hesaplandi || Beta <= Sinir + 1e-15;

    public bool KomsuYontemine_Dusuldu { get; set; }

    public List<string> Notlar { get; } = new();
}
