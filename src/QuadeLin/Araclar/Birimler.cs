/*
 * Holds a fixed table of units, each tied to a category and a factor to that category's base unit,
 * and converts values only between units of the same category. Bul finds a unit by code. Cevir and
 * the tool's Hesapla both scale by the source factor over the target factor. KategoriAdi turns a
 * category code into a localized title. BirimCeviriciTanim exposes the table as a tool: its
 * parameters offer every unit as a choice, and Hesapla converts one input value into every unit of
 * the chosen unit's category, filling a table, result rows, notes and warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;

namespace QuadeLin.Araclar;

/// <summary>Birim dönüştürme tabloları ve yardımcıları.</summary>
public static class Birimler
{
    /// <summary>
    /// Several table entries use this directly as their factor, and one uses it scaled by 10.
    /// </summary>
    public const double G = 9.80665;                 // m/s²
    private const double Lbf = 4.4482216152605;      // N / lbf
    private const double Ft = 0.3048;                // m / ft

    /// <summary>Bir birimi, temel birimine oranıyla tanımlar: temel = değer * Katsayi.</summary>
    public sealed record Birim(string Kategori, string Kod, string AdTr, string AdEn, double Katsayi);

    /// <summary>
    /// Entry order sets the order of the choice list and of the output rows. Each category has at
    /// least one entry with factor 1, which acts as its base. Every other factor says how many base
    /// units one of that unit equals.
    /// </summary>
    public static readonly IReadOnlyList<Birim> Hepsi = new List<Birim>
    {
        new(MF.y(), MF.ah(), MF.ah(), MF.ah(), 1),
        new(MF.y(), MF.aI(), MF.aI(), MF.aI(), 1),
        new(MF.y(), MF.ai(), MF.ai(), MF.ai(), 1000),
        new(MF.y(), MF.aJ(), MF.aJ(), MF.aJ(), G * 1e1),
        new(MF.y(), MF.aj(), MF.aK(), MF.aK(), G),
        new(MF.y(), MF.ak(), MF.ak(), MF.ak(), 6.894757293168361),
        new(MF.y(), MF.aL(), MF.aL(), MF.aL(), 1e0 / (1e-2)),
        new(MF.y(), MF.al(), MF.al(), MF.al(), 1e0 / (1e3)),
        new(MF.y(), MF.aM(), MF.aM(), MF.aM(), 0.047880258980335835),
        new(MF.y(), MF.am(), MF.aN(), MF.an(), 95.76051796067166),
        new(MF.Z(), MF.aO(), MF.aO(), MF.aO(), 1),
        new(MF.Z(), MF.ao(), MF.aP(), MF.aP(), G),
        new(MF.Z(), MF.ap(), MF.ap(), MF.ap(), G),
        new(MF.Z(), MF.aQ(), MF.aQ(), MF.aQ(), 0.00980665),
        new(MF.Z(), MF.aq(), MF.aR(), MF.aR(), 0.15708746384624617),
        new(MF.z(), MF.ar(), MF.ar(), MF.ar(), 1),
        new(MF.z(), MF.aS(), MF.aS(), MF.aS(), Ft),
        new(MF.z(), MF.@as(), MF.@as(), MF.@as(), 0.0254),
        new(MF.z(), MF.aT(), MF.aT(), MF.aT(), 1e-2),
        new(MF.z(), MF.at(), MF.at(), MF.at(), 1e-3),
        new(MF.z(), MF.aU(), MF.aU(), MF.aU(), 0.9144),
        new(MF.aA(), MF.au(), MF.aV(), MF.av(), 1),
        new(MF.aA(), MF.aW(), MF.aW(), MF.aW(), 57.29577951308232),
        new(MF.aA(), MF.aw(), MF.aX(), MF.aX(), 0.9),
        new(MF.aa(), MF.ax(), MF.ax(), MF.ax(), 1e-2),
        new(MF.aa(), MF.aY(), MF.aY(), MF.aY(), 1e0),
        new(MF.aa(), MF.ay(), MF.ay(), MF.ay(), 1e-3),
        new(MF.aa(), MF.aZ(), MF.aZ(), MF.az(), 1.1574074074074073e-05),
        new(MF.aa(), MF.BA(), MF.BA(), MF.Ba(), 3.527777777777778e-06),
        new(MF.aB(), MF.BB(), MF.BB(), MF.BB(), 1),
        new(MF.aB(), MF.Bb(), MF.Bb(), MF.Bb(), 0.001),
        new(MF.aB(), MF.BC(), MF.Bc(), MF.BD(), G),
        new(MF.aB(), MF.Bd(), MF.Bd(), MF.Bd(), 0.00980665),
        new(MF.aB(), MF.BE(), MF.BE(), MF.BE(), 0.004448221615260499),
        new(MF.aB(), MF.Be(), MF.BF(), MF.BF(), Lbf),
    };

    /// <summary>Kategorinin görünür adı.</summary>
    public static string KategoriAdi(string k) => k switch
    {
        _ when k == MF.y() => D.T(MF.ab(), MF.aC()),
        _ when k == MF.Z() => D.T(MF.ac(), MF.aD()),
        _ when k == MF.z() => D.T(MF.ad(), MF.aE()),
        _ when k == MF.aA() => D.T(MF.ae(), MF.aF()),
        _ when k == MF.aa() => D.T(MF.af(), MF.aG()),
        _ when k == MF.aB() => D.T(MF.ag(), MF.aH()),
        _ => k,
    };

    /// <summary>
    /// Searches the list in order. It returns null for an unknown code, and if codes repeat, the
    /// first match wins.
    /// </summary>
    public static Birim? Bul(string kod)
        => Hepsi.FirstOrDefault(b => b.Kod == kod);

    /// <summary>Değeri bir birimden diğerine çevirir.
    /// Farklı kategoriler için null döner (otomatik dönüşüm yok).</summary>
    public static double? Cevir(double v, string from, string to)
    {
        Birim? f = Bul(from), t = Bul(to);
        // Units in different categories share no base, so their factors cannot be mixed. Null
        // tells the caller that no conversion exists, just as for an unknown code.
        if (f == null || t == null || f.Kategori != t.Kategori) { return null; }
        // Converts through the base unit: from a factor-1000 unit to a factor-1 unit, 2 becomes 2
        // * 1000 / 1 = 2000.
        return v * f.Katsayi / t.Katsayi;
    }
}

/// <summary>
/// Profesyonel birim dönüştürücü: seçilen birimdeki değeri aynı kategorideki
/// tüm birimlere çevirir.
/// </summary>
public sealed class BirimCeviriciTanim : AracTanimBase
{
    public override string Anahtar => MF.GE();
    public override string Ad => D.T(MF.Ge(), MF.GF());
    public override string Aciklama => D.T(MF.Gf(), MF.GG());
    public override bool Canli => true;

    /// <summary>
    /// Builds a new array on each read. The unit parameter defaults to the first table entry's
    /// code, and each option label puts the category title before the unit's localized name.
    /// </summary>
    public override IReadOnlyList<ParamTanim> Parametreler => new ParamTanim[]
    {
        new()
        {
            Anahtar = MF.Gg(), Etiket = D.T(MF.E(), MF.e()), Varsayilan = MF.GH(),
        },
        new()
        {
            Anahtar = MF.GE(), Etiket = D.T(MF.F(), MF.f()), Varsayilan = MF.ah(),
            Secenekler = Birimler.Hepsi.Select(b => (b.Kod, Birimler.KategoriAdi(b.Kategori) + MF.QR() + D.T(b.AdTr, b.AdEn))).ToArray(),
        },
    };

    public override AracCiktisi Hesapla(AracGirdi g)
    {
        AracCiktisi c = new();
        double? vIn = g.Sayi(MF.Gg());
        Birimler.Birim? from = Birimler.Bul(g.Secim(MF.GE(), MF.ah()));
        // The value is checked before the unit, so a missing value gives only its own warning even
        // when the unit is also unknown.
        if (!vIn.HasValue) { c.Uyar(D.T(MF.Gh(), MF.GI())); return c; }
        if (from == null) { c.Uyar(D.T(MF.Gi(), MF.GJ())); return c; }

        AracTablo tblKategori = new()
        {
            Baslik = Birimler.KategoriAdi(from.Kategori),
            Sutunlar = [D.T(MF.F(), MF.f()), D.T(MF.E(), MF.e())],
        };
        // The source unit belongs to its own category, so it also gets a row, scaled by the ratio
        // of its factor to itself.
        foreach (Birimler.Birim to in Birimler.Hepsi.Where(b => b.Kategori == from.Kategori))
        {
            double vOut = vIn.Value * from.Katsayi / to.Katsayi;
            tblKategori.Satirlar.Add(new[] { D.T(to.AdTr, to.AdEn), D.S(vOut, MF.Gj()) });
            // Records each conversion as a result row as well, so the same numbers appear both in
            // the table and in the result list.
            c.Ekle(Birimler.KategoriAdi(from.Kategori),
                D.S(vIn.Value, MF.Gj()) + MF.BY() + D.T(from.AdTr, from.AdEn) + MF.GK(),
                D.S(vOut, MF.Gj()), D.T(to.AdTr, to.AdEn), MF.L());
        }
        c.Tablolar.Add(tblKategori);

        // Only these three categories get the extra note; every other category gets none.
        switch (from.Kategori)
        {
            case var _ when from.Kategori == MF.y() || from.Kategori == MF.Z() || from.Kategori == MF.aB():
                c.Notlar.Add(D.T(MF.Gk(), MF.GL()));
                break;
        }
        // Checks only the aA category. A source magnitude above 1000, such as -1500, adds a
        // warning, but the converted results are still returned.
        if (from.Kategori == MF.aA() && Math.Abs(vIn.Value) > 1000)
        {
            c.Uyar(D.T(MF.Gl(), MF.GM()));
        }
        return c;
    }
}
