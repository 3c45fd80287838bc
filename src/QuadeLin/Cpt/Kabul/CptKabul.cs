/*
 * Compares CPT readings with a Baldi-type target qc. BaldiQcMPa solves Rc = A + B·Dr for the
 * target Dr and turns it into qc using EfektifGerilme. Degerlendir classifies the depth-sorted
 * readings into a KabulSonucu, and OnceSonra resamples two soundings on a common grid through
 * DeğerCek. All parameters come from KabulAyari, and the methods share no state.
 */
using QuadeLin.Cpt.Veri;

namespace QuadeLin.Cpt.Kabul;

public static class CptKabul
{
    /// <summary>
    /// Returns NaN for no target when the settings are null, z is below IyilestirmeDerinligi or B
    /// is zero, and 0 where stress is not positive, e.g. z = 0. Example: RcYuzde 95, A 50, B 0.5
    /// gives Dr 90, which enters as exp(0.9·C2).
    /// </summary>
    public static double BaldiQcMPa(double zM, KabulAyari a)
    {
        if (a == null || zM > a.IyilestirmeDerinligi || a.RcB == 0) return double.NaN;
        double drHedef = (a.RcYuzde - a.RcA) / a.RcB;
        double sigmaV = EfektifGerilme(zM, a);
        if (sigmaV <= 0) return 0;
        double qcta = (a.C0 / 1000.0) * Math.Pow(sigmaV, a.C1) * Math.Exp(a.C2 * drHedef / 100.0);
        return qcta;
    }

    public static KabulSonucu Degerlendir(CptSondaj sondaj, KabulAyari ayar)
    {
        var s = new KabulSonucu();
        try
        {
            // B is checked first because every target depends on it. A null ayar throws here and
            // ends as Belirsiz via the catch.
            if (ayar.RcB == 0)
            {
                s.Hukum = "Belirsiz";
                s.Uyarilar.Add("Rc = A + B·Dr bağıntısındaki B sıfır. Baldi denklemi hedef Qc'yi üretemez.");
                return s;
            }

            s.DrHedefYuzde = (ayar.RcYuzde - ayar.RcA) / ayar.RcB;
            if (s.DrHedefYuzde <= 0 || s.DrHedefYuzde > 100)
                s.Uyarilar.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "Hesaplanan Dr = {0} %, Baldi bağıntısının anlamlı aralığının dışında ([0, 100]).", s.DrHedefYuzde.ToString("F1", System.Globalization.CultureInfo.CurrentCulture)));

            if (sondaj == null || sondaj.Okumalar.Count == 0)
            {
                s.Hukum = "Belirsiz";
                s.Uyarilar.Add("Kabul için okuma bulunamadı.");
                return s;
            }

            // With no base or influence depth set, the foundation band widens to [0, MaxValue].
            bool temelUygula = ayar.TemelGerekliQcMPa.HasValue && ayar.TemelGerekliQcMPa.Value > 0;
            double taban = ayar.TemelTabanDerinligi ?? 0;
            double etki = ayar.TemelEtkiDerinligi ?? double.MaxValue;

            var liste = sondaj.Okumalar.OrderBy(x => x.Z).ToList();

            double? saglamayanBas = null;
            KabulSatiri? onceki = null;
            double oncekiZ = 0;

            foreach (var o in liste)
            {
                var sat = new KabulSatiri { Z = o.Z, QcMPa = o.QcMPa };
                double qctaBaldi = BaldiQcMPa(o.Z, ayar);
                sat.BaldiQcMPa = double.IsNaN(qctaBaldi) ? (double?)null : qctaBaldi;

                double? hedef = sat.BaldiQcMPa;
                // Inside the band the target is the larger of Baldi and the requirement, or the
                // requirement alone where Baldi gave none.
                if (temelUygula && o.Z >= taban && o.Z <= etki)
                    hedef = Math.Max(hedef ?? ayar.TemelGerekliQcMPa!.Value, ayar.TemelGerekliQcMPa!.Value);
                sat.HedefQcMPa = hedef;

                double sigmaV = EfektifGerilme(o.Z, ayar);
                // Inverts the Baldi formula for every reading with qc, whatever its later status.
                // The guards avoid a log of zero or a division by zero.
                if (o.QcVar && sigmaV > 0 && ayar.C0 > 0 && ayar.C2 != 0)
                {
                    sat.DrYuzde = (100.0 / ayar.C2) *
                        Math.Log((o.QcMPa!.Value * 1000.0) / (ayar.C0 * Math.Pow(sigmaV, ayar.C1)));
                    sat.RcYuzde = ayar.RcA + ayar.RcB * sat.DrYuzde;
                }

                // Check order sets the category: missing qc, then shallower than
                // SigDerinlikSiniri, then no target. Only the remaining readings count toward
                // KontrolEdilen and the smallest margin.
                if (!o.QcVar) { sat.Durum = "Veri yok"; s.VeriYok++; }
                else if (o.Z < ayar.SigDerinlikSiniri) { sat.Durum = "SiG (kabul dışı)"; s.SigSayilmayan++; }
                else if (!hedef.HasValue) { sat.Durum = "İyileştirme alta"; s.IyilestirmeAlti++; }
                else
                {
                    sat.PayMPa = o.QcMPa!.Value - hedef.Value;
                    s.KontrolEdilen++;
                    if (o.QcMPa!.Value >= hedef.Value) { sat.Durum = "Sağlar"; s.Saglayan++; }
                    else { sat.Durum = "Sağlamıyor"; s.Saglamayan++; }

                    if (s.EnKucukPayMPa is null || sat.PayMPa < s.EnKucukPayMPa)
                    {
                        s.EnKucukPayMPa = sat.PayMPa;
                        s.EnKucukPayDerinligi = o.Z;
                    }
                }

                // A failing run starts midway between the previous row of any status and the first
                // failure, and ends midway to the next non-failing row. For example, 1.0 passes,
                // 1.5 fails and 2.0 passes gives (1.25, 1.75). A run still open after the loop
                // ends at the deepest reading.
                if (sat.Durum == "Sağlamıyor")
                {
                    saglamayanBas ??= (onceki == null ? o.Z : (onceki.Z + o.Z) / 2.0);
                }
                else if (saglamayanBas.HasValue)
                {
                    double bas = saglamayanBas.Value;
                    double bit = (oncekiZ + o.Z) / 2.0;
                    s.SaglamayanAraliklar.Add((bas, bit));
                    saglamayanBas = null;
                }

                s.Satirlar.Add(sat);
                onceki = sat;
                oncekiZ = o.Z;
            }

            if (saglamayanBas.HasValue)
            {
                double bas = saglamayanBas.Value;
                s.SaglamayanAraliklar.Add((bas, oncekiZ));
            }

            s.SaglamayanKalinlik = s.SaglamayanAraliklar.Sum(x => Math.Max(0, x.BitisM - x.BaslangicM));

            if (s.KontrolEdilen == 0)
            {
                s.Hukum = "Belirsiz";
                s.Uyarilar.Add("Hiçbir okuma için geçerli Baldi hedefi hesaplanamadı.");
            }
            else
            {
                s.Hukum = s.Saglamayan == 0 ? "Sağlar" : "Sağlamıyor";
                if (s.Saglamayan > 0) s.Uyarilar.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "{0} okuma hedefi sağlamıyor. Sağlamama kalınlığı = {1} m.", s.Saglamayan, s.SaglamayanKalinlik.ToString("F2", System.Globalization.CultureInfo.CurrentCulture)));
            }
            if (s.SigSayilmayan > 0) s.Uyarilar.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "{0} okuma {1} m altında — dr için SiG sayılmıyor.", s.SigSayilmayan, ayar.SigDerinlikSiniri.ToString("F1", System.Globalization.CultureInfo.CurrentCulture)));
            if (s.VeriYok > 0) s.Uyarilar.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} satırda Qc boş — kabul kontrolü yapılmadı.", s.VeriYok));
        }
        catch (Exception ex)
        {
            s.Hukum = "Belirsiz";
            s.Uyarilar.Add("Kabul değerlendirmesi başarısız: " + ex.Message);
        }
        return s;
    }

    /// <summary>
    /// Readings without qc are dropped, so DeğerCek can dereference QcMPa. Oran is the after/before
    /// ratio, computed only when the before qc is positive.
    /// </summary>
    public static List<(double DerinlikM, double? QcOnce, double? QcSonra, double? Oran)> OnceSonra(
        CptSondaj once, CptSondaj sonra, double aralik)
    {
        var sonuc = new List<(double, double?, double?, double?)>();
        if (once == null || sonra == null || aralik <= 0) return sonuc;
        double max = Math.Max(once.SonDerinlik, sonra.SonDerinlik);
        if (max <= 0) return sonuc;

        var o1 = once.Okumalar.Where(x => x.QcVar).OrderBy(x => x.Z).ToList();
        var o2 = sonra.Okumalar.Where(x => x.QcVar).OrderBy(x => x.Z).ToList();

        // The 1e-9 keeps 10 / 0.1 = 99.999… from flooring to 99 and losing the last point.
        // Rounding z removes accumulated error.
        int n = (int)Math.Floor(max / aralik + 1e-9);
        for (int i = 0; i <= n; i++)
        {
            double z = Math.Round(i * aralik, 6);
            double? q1 = DeğerCek(o1, z, 2.5 * aralik);
            double? q2 = DeğerCek(o2, z, 2.5 * aralik);
            double? oran = (q1.HasValue && q1.Value > 0 && q2.HasValue) ? q2.Value / q1.Value : (double?)null;
            sonuc.Add((z, q1, q2, oran));
        }
        return sonuc;
    }

    /// <summary>
    /// Needs Z-sorted readings. Returns an exact match within 1e-9, and null outside the data or
    /// across a gap wider than maksAralik. Otherwise it interpolates: 1.0 m qc 4 and 1.2 m qc 6
    /// give 5 at 1.1 m.
    /// </summary>
    private static double? DeğerCek(List<CptOkuma> okumalar, double z, double maksAralik)
    {
        if (okumalar.Count == 0) return null;
        int idx = okumalar.FindIndex(x => x.Z >= z - 1e-9);
        if (idx < 0) return null;
        if (Math.Abs(okumalar[idx].Z - z) <= 1e-9) return okumalar[idx].QcMPa;
        if (idx == 0) return null;
        var alt = okumalar[idx - 1];
        var ust = okumalar[idx];
        if (ust.Z - alt.Z > maksAralik + 1e-9) return null;
        double t = (z - alt.Z) / (ust.Z - alt.Z);
        return alt.QcMPa!.Value + t * (ust.QcMPa!.Value - alt.QcMPa!.Value);
    }

    /// <summary>
    /// Full unit weight down to YassDerinligi, and saturated minus water weight below it. Example:
    /// 18, depth 2, 20, 10 at z 5 gives 36 + 30 = 66.
    /// </summary>
    private static double EfektifGerilme(double z, KabulAyari ayar) => ayar.GammaKNm3 * Math.Min(z, ayar.YassDerinligi) +
        (ayar.GammaSatKNm3 - ayar.GammaSuKNm3) * Math.Max(0, z - ayar.YassDerinligi);
}
