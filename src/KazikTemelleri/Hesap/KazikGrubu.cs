/*
 * Plain data classes for a pile group. They hold each pile's load state, a pair of such states per
 * pile, a structural load that can be scaled and summed, each pile's share of a distributed load,
 * and the group result that collects those shares. Derived properties are recomputed on every read
 * rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace KazikTemelleri.Hesap
{
    public sealed class KazikDurumu
    {
        public string Ad { get; set; } = baa.bdw.A();

        public int No { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public string Kombinasyon { get; set; } = baa.bdw.A();

        public double NKn { get; set; }

        public double VxKn { get; set; }

        public double VyKn { get; set; }

        /// <summary>
        /// Resultant horizontal force from the two components; for example, Vx=3 and Vy=4 give 5.
        /// </summary>
        public double HKn => Math.Sqrt(VxKn * VxKn + VyKn * VyKn);

        /// <summary>
        /// The direction is delegated to GrupOtomatik.Aci and recomputed from the current
        /// components on every read.
        /// </summary>
        public double AciDerece => GrupOtomatik.Aci(VxKn, VyKn);

        public double OturmaM { get; set; }

        public int SiraNo { get; set; } = 1;

        public int ToplamSira { get; set; } = 1;

        public double SDOrani { get; set; } = 1.0;

        public double PCarpani { get; set; } = 1.0;

        public double BetaG { get; set; } = 1.0;

        /// <summary>
        /// A state counts as filled only once Kombinasyon has at least one character.
        /// </summary>
        public bool Var => Kombinasyon.Length > 0;

        /// <summary>
        /// Builds a one-line text summary; HKn and AciDerece are evaluated fresh inside it.
        /// </summary>
        public string Ozet => $"{Ad} k={Kombinasyon} N={NKn:0.00} H={HKn:0.00} t={AciDerece:0.0} s/d={SiraNo}/{ToplamSira} SD={SDOrani:0.00} pc={PCarpani:0.000} bc={BetaG:0.000}";
    }
    public sealed class KazikDurumCifti
    {
        public int No { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public KazikDurumu NYoneten { get; set; } = new KazikDurumu { Ad = baa.bdw.agK() };

        public KazikDurumu HYoneten { get; set; } = new KazikDurumu { Ad = baa.bdw.agk() };

        /// <summary>
        /// Starts at positive infinity, so Cekme stays false until a smaller value is stored.
        /// </summary>
        public double NMinKn { get; set; } = double.PositiveInfinity;

        public string NMinKombinasyon { get; set; } = baa.bdw.A();

        public double NServisKn { get; set; }

        public double OturmaMaksM { get; set; }

        public string OturmaMaksKombinasyon { get; set; } = baa.bdw.A();

        /// <summary>
        /// Values between -1e-9 and zero do not count, so tiny negative rounding noise is ignored.
        /// </summary>
        public bool Cekme => NMinKn < -1e-9;

        /// <summary>
        /// True only when both states are filled and their combination names match exactly
        /// (ordinal, case-sensitive).
        /// </summary>
        public bool TekDurum => NYoneten.Var && HYoneten.Var &&
                                string.Equals(NYoneten.Kombinasyon, HYoneten.Kombinasyon,
                                              StringComparison.Ordinal);

        /// <summary>
        /// A lazy iterator; TekDurum is checked only when enumeration reaches the second step.
        /// </summary>
        public IEnumerable<KazikDurumu> Durumlar()
        {
            yield return NYoneten;
            // When both states share one combination, it is yielded once rather than twice.
            if (!TekDurum) yield return HYoneten;
        }
    }

    public sealed class YapiYuku
    {
        public double VKn { get; set; }

        public double MxKnM { get; set; }

        public double MyKnM { get; set; }

        public double HxKn { get; set; }

        public double HyKn { get; set; }

        public double TKnM { get; set; }

        /// <summary>
        /// NaN marks an application point that has not been set; the + operator relies on this.
        /// </summary>
        public double UygulamaX { get; set; } = double.NaN;

        public double UygulamaY { get; set; } = double.NaN;

        /// <summary>
        /// Returns a new instance; every field is a double, so nothing is shared with the original.
        /// </summary>
        public YapiYuku Kopyala() => new YapiYuku
        {
            VKn = VKn, MxKnM = MxKnM, MyKnM = MyKnM,
            HxKn = HxKn, HyKn = HyKn, TKnM = TKnM,
            UygulamaX = UygulamaX, UygulamaY = UygulamaY,
        };

        /// <summary>
        /// Scales the six force and moment components but keeps the application point; for example,
        /// k=1.4 turns VKn 100 into 140.
        /// </summary>
        public static YapiYuku operator *(YapiYuku a, double k) => new YapiYuku
        {
            VKn = a.VKn * k, MxKnM = a.MxKnM * k, MyKnM = a.MyKnM * k,
            HxKn = a.HxKn * k, HyKn = a.HyKn * k, TKnM = a.TKnM * k,
            UygulamaX = a.UygulamaX, UygulamaY = a.UygulamaY,
        };

        /// <summary>
        /// Each coordinate of the point is chosen separately: a's value unless it is NaN, otherwise
        /// b's.
        /// </summary>
        public static YapiYuku operator +(YapiYuku a, YapiYuku b) => new YapiYuku
        {
            VKn = a.VKn + b.VKn, MxKnM = a.MxKnM + b.MxKnM, MyKnM = a.MyKnM + b.MyKnM,
            HxKn = a.HxKn + b.HxKn, HyKn = a.HyKn + b.HyKn, TKnM = a.TKnM + b.TKnM,
            UygulamaX = double.IsNaN(a.UygulamaX) ? b.UygulamaX : a.UygulamaX,
            UygulamaY = double.IsNaN(a.UygulamaY) ? b.UygulamaY : a.UygulamaY,
        };
    }

    public sealed class KazikPayi
    {
        public int No { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double NKn { get; set; }

        public double NDuseyKn { get; set; }

        public double NMomentKn { get; set; }

        public double HxKn { get; set; }

        public double HyKn { get; set; }

        public double HKn => Math.Sqrt(HxKn * HxKn + HyKn * HyKn);

        public double KvKnM { get; set; } = 1.0;

        public double KhKnM { get; set; } = 1.0;
    }

    public sealed class GrupDagitimSonucu
    {
        public bool Hesaplandi { get; set; }

        public List<KazikPayi> Paylar { get; } = new();

        public double MerkezX { get; set; }

        public double MerkezY { get; set; }

        public double Ixx { get; set; }

        public double Iyy { get; set; }

        /// <summary>
        /// Polar moment as the sum of the two axis moments.
        /// </summary>
        public double Ip => Ixx + Iyy;

        public double RijitlikMerkeziX { get; set; }

        public double RijitlikMerkeziY { get; set; }

        /// <summary>
        /// Each read scans Paylar with LINQ; an empty list gives 0 instead of throwing.
        /// </summary>
        public double EnBuyukNKn => Paylar.Count > 0 ? Paylar.Max(d => d.NKn) : 0.0;

        public double EnKucukNKn => Paylar.Count > 0 ? Paylar.Min(d => d.NKn) : 0.0;

        public double EnBuyukHKn => Paylar.Count > 0 ? Paylar.Max(d => d.HKn) : 0.0;

        /// <summary>
        /// Uses the same -1e-9 tolerance; because an empty list gives 0, this is false when there
        /// are no shares.
        /// </summary>
        public bool CekmeVar => EnKucukNKn < -1e-9;

        public List<string> Notlar { get; } = new();
    }
}
