namespace KazikTemelleri.Hesap;

public sealed class NoktaBirlesimSonucu
{
    public bool Hesaplandi { get; set; }
    public List<string> Notlar { get; } = [];
}
