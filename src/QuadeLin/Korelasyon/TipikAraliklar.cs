/*
 * Filters the library's typical-range rows by soil type and formats a row's range as text. Karisik
 * matches rows that list any of three soil types, and Sartname rows are dropped unless
 * sartnameDahil is true.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Korelasyon;

/// Zemin tipine göre tipik aralıklar — korelasyon kütüphanesinden.
public static class TipikAraliklar
{
    public static IReadOnlyList<TipikSatir> Getir(ZeminTipi z, bool sartnameDahil = false)
    {
        IEnumerable<TipikSatir> q = KorelasyonKutuphanesi.Ornek.Tipikler;
        q = z == ZeminTipi.Karisik ? q.Where(b => b.Zeminler.Contains(ZeminTipi.KumSiltliKilli) || b.Zeminler.Contains(ZeminTipi.KilDusuk) || b.Zeminler.Contains(ZeminTipi.KilYuksek)) : q.Where(b => b.Zeminler.Contains(z));
        if (!sartnameDahil) { q = q.Where(b => !b.Sartname); }
        return q.ToList();
    }

    public static string AralikMetni(TipikSatir t)
    {
        // Equal bounds print a single number; a missing Maks prints Min after a prefix.
        if (t.Maks.HasValue) { return t.Maks.Value == t.Min ? Bicim.Sayi(t.Min) : Bicim.Sayi(t.Min) + fm.ga.ey() + Bicim.Sayi(t.Maks.Value); }
        return fm.ga.eZ() + Bicim.Sayi(t.Min);
    }
}
