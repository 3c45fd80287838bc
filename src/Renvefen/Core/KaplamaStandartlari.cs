namespace Renvefen.Core;

/// <summary>Kaplama için seçilebilen beton sınıfları (TS EN 206 dayanım sınıfları).</summary>
public static class KorelasyonBetonSinifi
{
    public static IReadOnlyList<string> Standart { get; } = new[]
    {
        "C20/25", "C25/30", "C30/37", "C35/45", "C40/50"
    };
}

/// <summary>Kaplama için seçilebilen kaynaklı hasır adları (Q serisi, boyuna/enine mm²/m).</summary>
public static class SnfWire
{
    public static IReadOnlyList<string> StandartHasirlar { get; } = new[]
    {
        "Q131/131", "Q158/158", "Q188/188", "Q221/221", "Q257/257", "Q295/295",
        "Q317/317", "Q335/335", "Q378/378", "Q443/443", "Q513/513", "Q589/589"
    };
}
