/*
 * A styled worksheet model that keeps cells in a row-keyed sorted map of column-keyed sorted maps,
 * along with merges, sizes and print settings. Yaz, Birlestir and DisCerceve all reach cells
 * through Hucre, which creates them on demand.
 */
using System.Collections.Generic;
using System.Linq;
namespace VeriRaporu.Rapor;
public sealed class StilliSayfa
{
    public string Ad { get; set; } = "Sayfa1";
    public SortedDictionary<int, SortedDictionary<int, StilliHucre>> Hucreler { get; } = new();
    public List<(int r1, int c1, int r2, int c2)> Birlesikler { get; } = new();
    public Dictionary<int, double> Genislik { get; } = new();
    public Dictionary<int, double> Yukseklik { get; } = new();
    public List<VeriCubugu> Cubuklar { get; } = new();
    public int DonukSatir { get; set; }
    public int DonukSutun { get; set; }
    public (int s1, int s2)? YazdirmaBasliklari { get; set; }
    public bool Yatay { get; set; }
    /// <summary>Yazdırmada sayfayı genişliğe sığdır (Excel'den dönüşümlerde true).</summary>
    public bool GenisligeSigdir { get; set; } = true;
    public string UstBilgi { get; set; } = "";
    public string AltBilgi { get; set; } = "";
    public (int r1, int c1, int r2, int c2)? Suzgec { get; set; }
    public bool KilavuzCizgileri { get; set; } = true;

    public StilliHucre Hucre(int r, int c)
    {
        // Missing rows and cells are created rather than returned as null, so merely reading a
        // cell adds it and can raise SonSatir and SonSutun.
        if (!Hucreler.TryGetValue(r, out var s)) Hucreler[r] = s = new();
        if (!s.TryGetValue(c, out var h)) s[c] = h = new();
        return h;
    }

    public void Yaz(int r, int c, object? deger, Stil stil)
    {
        var h = Hucre(r, c); h.Deger = deger; h.Stil = stil;
    }

    public void Birlestir(int r1, int c1, int r2, int c2, object? deger, Stil stil)
    {
        // birleşik kapsamındaki iç hücrelerde veri olmasın (Excel kuralı: yalnız sol-üst tutar)
        for (int r = r1; r <= r2; r++)
            for (int c = c1; c <= c2; c++)
            {
                var h = Hucre(r, c);
                h.Stil = stil;
                h.Deger = null;
            }
        Hucre(r1, c1).Deger = deger;
        // A one-cell range such as (2,2,2,2) is still written but is not recorded as a merge.
        if (r2 > r1 || c2 > c1) Birlesikler.Add((r1, c1, r2, c2));
    }

    public void DisCerceve(int r1, int c1, int r2, int c2, KenarCizgi cizgi = KenarCizgi.Orta)
    {
        for (int r = r1; r <= r2; r++)
            for (int c = c1; c <= c2; c++)
            {
                // Only border cells are touched; in a 1..3 by 1..3 range, the cell (2,2) is
                // skipped.
                if (r != r1 && r != r2 && c != c1 && c != c2) continue;
                var h = Hucre(r, c);
                var k = h.Stil.Kenar ?? Kenarlar.Yok;
                // Sides not on this edge keep their old line, and a corner such as (r1,c1) gets
                // both Sol and Ust; `with` gives this cell its own new Stil.
                var yeni = h.Stil with
                {
                    Kenar = new Kenarlar(
                        c == c1 ? cizgi : k.Sol,
                        c == c2 ? cizgi : k.Sag,
                        r == r1 ? cizgi : k.Ust,
                        r == r2 ? cizgi : k.Alt)
                };
                h.Stil = yeni;
            }
    }

    public int SonSatir => Hucreler.Count == 0 ? 0 : Hucreler.Keys.Max();
    /// <summary>
    /// Empty rows are filtered out and DefaultIfEmpty gives 0, so Max never runs on an empty
    /// sequence.
    /// </summary>
    public int SonSutun => Hucreler.Count == 0 ? 0 : Hucreler.Values.Where(s => s.Count > 0).Select(s => s.Keys.Max()).DefaultIfEmpty(0).Max();
}
