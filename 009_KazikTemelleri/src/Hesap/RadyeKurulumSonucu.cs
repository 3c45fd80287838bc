namespace KazikTemelleri.Hesap;

public sealed class RadyeKurulumSonucu
{
    public bool Hesaplandi { get; set; }
    public List<string> Notlar { get; } = [];
}
