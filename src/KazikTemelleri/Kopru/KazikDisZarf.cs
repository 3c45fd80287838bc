namespace KazikTemelleri.Kopru;

/// <summary>Dış veriden gelen bir gerilme (yer değiştirme) zarfı kaydı: adı ve derinlik noktaları.</summary>
public sealed class KazikDisZarf
{
    public string Ad { get; set; } = string.Empty;
    public System.Collections.Generic.List<KazikDisZarfNokta> Noktalar { get; set; } = new();
}

/// <summary>Zarf kaydının bir noktası: derinlik (m) ve yer değiştirme (m).</summary>
public readonly record struct KazikDisZarfNokta(double DerinlikM, double UM);
