/*
 * Appends warnings to the caller's sonuc.Uyarilar list in place. Library definitions come first
 * with Bilgi false, filtered by soil type and main test. Computed checks on the values in v then
 * add entries with Bilgi true, one of them comparing against the bounds from BeklenenIc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;


namespace QuadeLin.Korelasyon;

/// Zemin tipine ve girilen deneye göre sınır uyarıları.
public static class Uyarilar
{
    /// Zemin tipine göre beklenen Ic aralığı; sınır olmayan uç null döner.
    public static (double? Alt, double? Ust) BeklenenIc(ZeminTipi z)
    {
        // Cakil and KumTemiz share an upper-only bound. Every soil type not listed, including
        // Karisik, falls to the default two-sided range.
        return z switch
        {
            ZeminTipi.Cakil => (null, 2.05),
            ZeminTipi.KumTemiz => (null, 2.05),
            ZeminTipi.KumSiltliKilli => (2.05, 2.6),
            ZeminTipi.Silt => (2.6, 2.95),
            ZeminTipi.KilDusuk => (2.6, 3.6),
            ZeminTipi.KilYuksek => (2.6, 3.6),
            _ => (2.05, 2.95),
        };
    }

    public static void Uret(HesapGirdisi g, Dictionary<string, double> v, HesapSonucu sonuc)
    {
        List<UyariSatiri> liste = sonuc.Uyarilar;
        // Maps the main test to the string compared with each definition's Deney; any test other
        // than Spt or Cpt maps to a third value.
        string spt = g.AnaDeney == Deney.Spt ? fm.ga.Fa() : g.AnaDeney == Deney.Cpt ? fm.ga.FA() : fm.ga.ez();
        foreach (UyariTanim tanim in KorelasyonKutuphanesi.Ornek.Uyarilar)
        {
            // An empty Zeminler list makes a definition apply to every soil type.
            if (tanim.Zeminler.Count > 0 && !tanim.Zeminler.Contains(g.Zemin)) { continue; }
            // A definition matches either one fixed Deney value or the string chosen for the
            // current test.
            if (tanim.Deney == fm.ga.Dd() || tanim.Deney == spt)
            {
                liste.Add(new UyariSatiri { Metin = tanim.Metin, Bilgi = false });
            }
        }
        bool gerilimsel = v.ContainsKey(fm.ga.aG()) || v.ContainsKey(fm.ga.b()) || v.ContainsKey(fm.ga.d());
        if (g.AnaDeney == Deney.Spt && !gerilimsel)
        {
            liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.FB(), fm.ga.Fb()) });
        }
        // The two Cpt checks here are mutually exclusive. The first fires when one key is missing;
        // the second fires only when that key is present and a second key is missing.
        if (g.AnaDeney == Deney.Cpt && !v.ContainsKey(fm.ga.Bv()))
        {
            liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.FC(), fm.ga.Fc()) });
        }
        if (g.AnaDeney == Deney.Cpt && v.ContainsKey(fm.ga.Bv()) && !v.ContainsKey(fm.ga.E()))
        {
            liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.FD(), fm.ga.Fd()) });
        }
        if (g.AnaDeney == Deney.Cpt && v.TryGetValue(fm.ga.I(), out double qc))
        {
            if (qc > 3.6) { liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.FE() + Bicim.Sayi(qc) + fm.ga.Fe(), fm.ga.FE() + Bicim.Sayi(qc) + fm.ga.FF()) }); }
            (double? Alt, double? Ust) = Uyarilar.BeklenenIc(g.Zemin);
            // && binds tighter than ||, so this reads (Alt set and the value below it) or (Ust set
            // and the value above it). For example, Silt gives (2.6, 2.95), and 3.0 exceeds the
            // upper bound.
            if (Alt.HasValue && qc < Alt.Value || Ust.HasValue && qc > Ust.Value)
            {
                string u; if (Alt.HasValue && Ust.HasValue) { u = Alt.Value.ToString(fm.ga.Cg(), QuadeLin.Ortak.OrtakDil.Kultur) + fm.ga.ey() + Ust.Value.ToString(fm.ga.Cg(), QuadeLin.Ortak.OrtakDil.Kultur); } else if (Alt.HasValue) { u = fm.ga.Ff() + Alt.Value.ToString(fm.ga.Cg(), QuadeLin.Ortak.OrtakDil.Kultur); } else { u = fm.ga.FG() + Ust.Value.ToString(fm.ga.Cg(), QuadeLin.Ortak.OrtakDil.Kultur); }
                liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.FE() + Bicim.Sayi(qc) + fm.ga.Fg() + u + fm.ga.FH(), fm.ga.FE() + Bicim.Sayi(qc) + fm.ga.Fh() + u + fm.ga.FI()) });
            }
        }
        if (v.TryGetValue(fm.ga.BE(), out double ayiksinir))
        {
            // Both clay checks split at 50.0, so a value triggers at most one of them; for
            // example, 50.0 flags only KilDusuk.
            if (g.Zemin == ZeminTipi.KilDusuk && ayiksinir >= 50.0) { liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.Fi() + Bicim.Sayi(ayiksinir) + fm.ga.FJ(), fm.ga.Fi() + Bicim.Sayi(ayiksinir) + fm.ga.Fj()) }); }
            if (g.Zemin == ZeminTipi.KilYuksek && ayiksinir < 50.0) { liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.Fi() + Bicim.Sayi(ayiksinir) + fm.ga.FK(), fm.ga.Fi() + Bicim.Sayi(ayiksinir) + fm.ga.Fk()) }); }
        }
        if (v.TryGetValue(fm.ga.av(), out double phi))
        {
            if (g.Zemin == ZeminTipi.KumTemiz && phi > 12.0) { liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.FL() + Bicim.Sayi(phi) + fm.ga.Fl(), fm.ga.FL() + Bicim.Sayi(phi) + fm.ga.FM()) }); }
            if (g.Zemin == ZeminTipi.KumSiltliKilli && phi >= 35.0) { liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.FL() + Bicim.Sayi(phi) + fm.ga.Fm(), fm.ga.FL() + Bicim.Sayi(phi) + fm.ga.FN()) }); }
            // All three conditions must hold: Karisik soil, the value at least 35.0, and a second
            // key present with a value below 12.0.
            if (g.Zemin == ZeminTipi.Karisik && phi >= 35.0 && v.TryGetValue(fm.ga.e(), out double ic12k) && ic12k < 12.0)
            {
                liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.Fn() + Bicim.Sayi(ic12k) + fm.ga.FO(), fm.ga.Fo() + Bicim.Sayi(ic12k) + fm.ga.FP()) });
            }
        }
        if (g.Zemin == ZeminTipi.Silt && v.TryGetValue(fm.ga.e(), out double ic12s) && ic12s < 15.0)
        {
            liste.Add(new UyariSatiri { Bilgi = true, Metin = Dil.Sec(fm.ga.Fp() + Bicim.Sayi(ic12s) + fm.ga.FQ(), fm.ga.Fp() + Bicim.Sayi(ic12s) + fm.ga.Fq()) });
        }
    }
}
