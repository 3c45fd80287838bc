namespace KazikTemelleri.Hesap;

/// <summary>Bir kombinasyonun kazık bazındaki ham değerleri.</summary>
public sealed class KombinasyonHali
{
    public string Ad { get; set; } = string.Empty;
    public double TabanKesmesiKn { get; set; }
    public List<KombinasyonKazikHali> Kaziklar { get; } = [];
}
