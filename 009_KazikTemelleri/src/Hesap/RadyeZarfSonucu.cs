namespace KazikTemelleri.Hesap;

public sealed class RadyeZarfSonucu
{
    public bool Hesaplandi { get; set; }
    public List<string> Notlar { get; } = [];
}
