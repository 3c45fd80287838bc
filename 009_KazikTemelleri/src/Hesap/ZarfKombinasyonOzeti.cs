namespace KazikTemelleri.Hesap;

public sealed class ZarfKombinasyonOzeti
{
    public bool Hesaplandi { get; set; }
    public List<string> Notlar { get; } = [];
}
