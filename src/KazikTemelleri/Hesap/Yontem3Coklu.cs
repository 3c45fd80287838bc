/*
 * Runs the kinematic analysis once for each record in an envelope set and combines the runs.
 * Records whose trimmed names match three fixed labels or two prefixes are excluded. Each
 * remaining record goes through Yontem3Kinematik.Hesapla, and its peak moment and elevation are
 * kept while its absolute moment, displacement and shear profiles are summed element by element.
 * The first failed record stops the run and returns its notes without Hesaplandi.
 * CokluKinematikSonucu holds the averaged profiles, the mean and worst peak moments and the
 * derived design moment.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

public static class Yontem3Coklu
{
    public static CokluKinematikSonucu Kos(KazikProjesi p, ZarfTakimi takim)
    {
        var sonuc = new CokluKinematikSonucu();
        // With no envelope set, its own notes are passed on and nothing is run.
        if (!takim.Var) { sonuc.Notlar.Add(Metinler.YY042); sonuc.Notlar.AddRange(takim.Notlar); return sonuc; }
        var aktifIdx = new List<int>();
        for (int i = 0; i < takim.KayitAdlari.Count; i++)
        {
            string ad = takim.KayitAdlari[i].Trim();
            // Names are compared case-insensitively after trimming; matches are listed in
            // DislananKayitlar instead of being run.
            if (ad.Equals(Metinler.YY041, StringComparison.OrdinalIgnoreCase) || ad.Equals(Metinler.YY040, StringComparison.OrdinalIgnoreCase)
                || ad.Equals(Metinler.YY039, StringComparison.OrdinalIgnoreCase) || ad.StartsWith(Metinler.YY068(), StringComparison.OrdinalIgnoreCase) || ad.StartsWith(Metinler.YY069(), StringComparison.OrdinalIgnoreCase))
            { sonuc.DislananKayitlar.Add(ad); continue; }
            aktifIdx.Add(i);
        }
        if (sonuc.DislananKayitlar.Count > 0) sonuc.Notlar.Add(Metinler.YY038 + string.Join(", ", sonuc.DislananKayitlar) + Metinler.YY038Son);
        if (aktifIdx.Count == 0) { sonuc.Notlar.Add(OrtakDil.K(Metinler.YY037)); return sonuc; }
        // Fewer than 11 active records adds a warning note that carries the count.
        if (aktifIdx.Count < 11) sonuc.Notlar.Add(OrtakDil.K(Metinler.HY059, aktifIdx.Count));

        double[]? kotM = null, momOrt = null, yOrt = null, uffviOrt = null, vOrt = null;
        foreach (int i in aktifIdx)
        {
            var k = Yontem3Kinematik.Hesapla(p, takim.Zarf(i), 0);
            // The first failure aborts the whole run; records already in Kayitlar remain, but
            // Hesaplandi stays false.
            if (!k.Hesaplandi) { sonuc.Notlar.Add(OrtakDil.K(Metinler.YY036, takim.KayitAdlari[i])); sonuc.Notlar.AddRange(k.Notlar); return sonuc; }
            sonuc.Kayitlar.Add((takim.KayitAdlari[i], k.MaksMomentKnM, k.MaksMomentKotM));
            // The first successful record fixes the elevation grid and the sizes of the
            // accumulators.
            if (kotM == null)
            {
                kotM = k.KotM;
                momOrt = new double[k.MomentKnM.Length]; yOrt = new double[k.YM.Length]; uffviOrt = new double[k.UffM.Length]; vOrt = new double[k.KesmeKn.Length];
            }
            // Absolute values are summed so that profiles of opposite sign do not cancel. If any
            // record has a different length, that accumulator becomes null and the average is
            // dropped; losing momOrt drops every profile.
            if (momOrt != null && k.MomentKnM.Length == momOrt.Length) for (int j = 0; j < momOrt.Length; j++) momOrt[j] += Math.Abs(k.MomentKnM[j]); else momOrt = null;
            if (yOrt != null && k.YM.Length == yOrt.Length) for (int j = 0; j < yOrt.Length; j++) yOrt[j] += Math.Abs(k.YM[j]); else yOrt = null;
            if (uffviOrt != null && k.UffM.Length == uffviOrt.Length) for (int j = 0; j < uffviOrt.Length; j++) uffviOrt[j] += Math.Abs(k.UffM[j]); else uffviOrt = null;
            if (vOrt != null && k.KesmeKn.Length == vOrt.Length) for (int j = 0; j < vOrt.Length; j++) vOrt[j] += Math.Abs(k.KesmeKn[j]); else vOrt = null;
        }
        // For peaks of 300, 400 and 500 kN·m, the mean is 400, the worst is 500, the design moment
        // is 160 and the reported ratio is 1.25.
        sonuc.OrtalamaMaksKnM = sonuc.Kayitlar.Average(k => k.maksMomentKnM);
        sonuc.EnKotuKnM = sonuc.Kayitlar.Max(k => k.maksMomentKnM);
        if (kotM != null && momOrt != null)
        {
            sonuc.KotM = kotM;
            sonuc.OrtalamaMKnM = momOrt.Select(v => v / sonuc.Kayitlar.Count).ToArray();
            int n = sonuc.Kayitlar.Count;
            // Each secondary profile is kept only if it survived and its length equals the
            // elevation grid.
            if (yOrt != null && yOrt.Length == kotM.Length) sonuc.OrtalamaYM = yOrt.Select(v => v / n).ToArray();
            if (uffviOrt != null && uffviOrt.Length == kotM.Length) sonuc.OrtalamaUffM = uffviOrt.Select(v => v / n).ToArray();
            if (vOrt != null && vOrt.Length == kotM.Length) sonuc.OrtalamaVKn = vOrt.Select(v => v / n).ToArray();
            // Maximum averaged displacements are reported in millimetres.
            if (sonuc.OrtalamaYM.Length > 1) sonuc.Notlar.Add(OrtakDil.K(Metinler.YY035, sonuc.OrtalamaYM.Max() * 1000, sonuc.OrtalamaUffM.Length > 1 ? sonuc.OrtalamaUffM.Max() * 1000 : 0));
            sonuc.Notlar.Add(OrtakDil.K(Metinler.HY009, sonuc.KotM.Length));
        }
        else sonuc.Notlar.Add(OrtakDil.K(Metinler.YY034));
        // The worst-to-mean ratio floors its denominator at 1e-9.
        sonuc.Notlar.Add(OrtakDil.K(Metinler.YY033, sonuc.Kayitlar.Count, sonuc.OrtalamaMaksKnM, sonuc.TasarimMomentKnM, sonuc.EnKotuKnM, sonuc.EnKotuKnM / Math.Max(1e-9, sonuc.OrtalamaMaksKnM)));
        sonuc.Hesaplandi = true;
        return sonuc;
    }
}

public sealed class CokluKinematikSonucu
{
    public bool Hesaplandi { get; set; }
    /// <summary>
    /// Holds one tuple per successful record, in run order.
    /// </summary>
    public List<(string ad, double maksMomentKnM, double kotM)> Kayitlar { get; } = new();
    public double OrtalamaMaksKnM { get; set; }
    /// <summary>Tasarım momenti = ortalama maksimum moment / 2,5.</summary>
    public double TasarimMomentKnM => OrtalamaMaksKnM / 2.5;
    public double EnKotuKnM { get; set; }
    public double[] KotM { get; set; } = System.Array.Empty<double>();
    public double[] OrtalamaMKnM { get; set; } = System.Array.Empty<double>();
    public double[] OrtalamaYM { get; set; } = System.Array.Empty<double>();
    public double[] OrtalamaUffM { get; set; } = System.Array.Empty<double>();
    public double[] OrtalamaVKn { get; set; } = System.Array.Empty<double>();
    /// <summary>
    /// BetaG, SiraNo and ToplamSira are not set by Kos and keep their defaults of 1.0, 0 and 1.
    /// </summary>
    public double BetaG { get; set; } = 1.0;
    public int SiraNo { get; set; }
    public int ToplamSira { get; set; } = 1;
    public List<string> DislananKayitlar { get; } = new();
    public List<string> Notlar { get; } = new();
}
