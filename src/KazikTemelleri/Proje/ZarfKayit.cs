/*
 * Plain data holders: a named list of depth and UM points, plus separate depth and OturmaM pairs.
 */
namespace KazikTemelleri.Proje;

public sealed class ZarfKayit
{
    public string Ad { get; set; } = string.Empty;

    public List<ZarfNokta> Noktalar { get; set; } = new();
}

public sealed class ZarfNokta
{
    public double DerinlikM { get; set; }
    public double UM { get; set; }
}

public sealed class OturmaNokta
{
    public double DerinlikM { get; set; }
    public double OturmaM { get; set; }
}
