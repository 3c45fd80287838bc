namespace KazikTemelleri.Hesap;

public sealed class TasarimZarfiSonucu
{
    public bool Hesaplandi { get; set; }
    public List<string> Notlar { get; } = [];
}
