/*
 * Holds the outcome of a run and the correlation band data attached to it, as plain mutable
 * property bags with no validation. GeriAnalizSonucu keeps the computed points in Noktalar, each
 * carrying a Hedef, a Phi, a C and an Ulasildi flag, and answers queries by filtering that list on
 * every call. GeriAnalizBandi stores lower and upper limits for φ and C with their counts, and
 * derives from them whether it can be used and shown. GeriAnalizBantUyumu records, for one Hedef,
 * a Durum plus intersection and window limits that start as NaN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;
namespace Renvefen.Core
{
    public sealed class GeriAnalizSonucu
    {
        public Int32 Surum { get; set; } = 1;
        public GeriAnalizKipi Kip { get; set; }
        public GeriAnalizBilinmeyen Bilinmeyen { get; set; }
        public String MalzemeAdi { get; set; } = "";
        public String ModelImzasi { get; set; } = "";
        public Int32 MalzemeIndeksi { get; set; }
        public Double EskiC { get; set; }
        public Double EskiPhi { get; set; }
        public Double[] Hedefler { get; set; } = Array.Empty<Double>();
        /// <summary>
        /// These doubles start as NaN rather than zero, so a value that was never assigned stays
        /// distinguishable from a real zero.
        /// </summary>
        public Double SabitC { get; set; } = Double.NaN;
        public Double GirisX { get; set; } = Double.NaN;
        public Double CikisX { get; set; } = Double.NaN;
        public Double Derinlik { get; set; } = Double.NaN;
        public List<GeriAnalizNoktasi> Noktalar { get; set; } = new List<GeriAnalizNoktasi>();
        public List<GeriAnalizLabNoktasi> LabNoktalari { get; set; } = new List<GeriAnalizLabNoktasi>();
        public GeriAnalizBandi KorelasyonBandi { get; set; }
        public Boolean CiftSecildi { get; set; }
        public Double SeciliC { get; set; } = Double.NaN;
        public Double SeciliPhi { get; set; } = Double.NaN;
        public Double SeciliHedef { get; set; } = Double.NaN;
        public List<SurfaceGenerator> TaranTipler { get; set; } = new List<SurfaceGenerator>();
        public Dictionary<SurfaceGenerator, Int32> KritikTipSayilari { get; set; } = new Dictionary<SurfaceGenerator, Int32>();
        public SurfaceGenerator KritikTip { get; set; }
        public Int32 HavuzYuzeySayisi { get; set; }
        public List<GeriAnalizYuzey> DenemeYuzeyleri { get; set; } = new List<GeriAnalizYuzey>();
        public GeriAnalizYuzey EnSigYuzey { get; set; }
        public GeriAnalizYuzey EnDerinYuzey { get; set; }
        public Double DenemeSolUcMin { get; set; } = Double.NaN;
        public Double DenemeSolUcMax { get; set; } = Double.NaN;
        public Double DenemeSagUcMin { get; set; } = Double.NaN;
        public Double DenemeSagUcMax { get; set; } = Double.NaN;
        public Int32 GercekTaramaSayisi { get; set; }
        public Boolean DerinlikUlasilamadi { get; set; }
        public Boolean SuVar { get; set; }
        public Boolean SizmaKullanildi { get; set; }
        public Boolean DrenajsizTabakaVar { get; set; }
        public Boolean DeprempAcikti { get; set; }
        public String Cozucu { get; set; } = "";
        public Double SureSn { get; set; } = 0;
        public Boolean IptalEdildi { get; set; }
        /// <summary>
        /// Recounted from Noktalar on every read, so it always matches the current list.
        /// </summary>
        public Int32 UlasilamayanSayisi => Noktalar.Count(n => !n.Ulasildi);
        /// <summary>
        /// Points are matched on Hedef within an absolute tolerance of 1e-9, not by exact equality,
        /// and come back sorted by ascending Phi; the query is lazy and reruns each time it is
        /// enumerated.
        /// </summary>
        public IEnumerable<GeriAnalizNoktasi> Egri(Double hedef) =>
            Noktalar.Where(n => Math.Abs(n.Hedef - hedef) < 1e-9).OrderBy(n => n.Phi);
        public Double CAt(Double hedef, Double phi)
        {
            // Only points with Ulasildi set and a finite C take part, so failed or NaN points
            // never enter the interpolation.
            var pts = Egri(hedef).Where(n => n.Ulasildi && double.IsFinite(n.C)).ToList();
            // With no usable points, or a phi more than 1e-9 outside the first and last Phi, the
            // result is NaN; nothing is extrapolated.
            if (pts.Count == 0 || phi < pts[0].Phi - 1e-9 || phi > pts[pts.Count - 1].Phi + 1e-9) return Double.NaN;
            // Finds the first segment whose upper Phi reaches phi and interpolates C linearly; for
            // points (20, 10) and (30, 5), phi 24 gives t = 0.4 and C = 10 + 0.4 × (5 − 10) = 8.
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                if (phi <= pts[i + 1].Phi + 1e-9)
                {
                    // Math.Max keeps the divisor at least 1e-12, so two points with the same Phi
                    // cannot cause a division by zero.
                    var t = (phi - pts[i].Phi) / Math.Max(pts[i + 1].Phi - pts[i].Phi, 1e-12);
                    return pts[i].C + t * (pts[i + 1].C - pts[i].C);
                }
            }
            // Reached when only one point exists, so the loop never runs, or when phi lies just
            // past the last Phi but within the tolerance.
            return pts[pts.Count - 1].C;
        }
    }
    public sealed class GeriAnalizBantKaynagi
    {
        public String Buyukluk { get; set; } = MataforaFarreastResources.sr_KnownSliceHelper;
        public String Id { get; set; } = "";
        public String Formul { get; set; } = "";
        public String KaynakTr { get; set; } = "";
        public String KaynakEn { get; set; } = "";
        public Int32 Rozet { get; set; }
        public Boolean Supheli { get; set; } = false;
        public Double Deger { get; set; } = Double.NaN;
    }
    public sealed class GeriAnalizBantGirdiSatiri
    {
        public String Sembol { get; set; } = "";
        public Double Deger { get; set; } = Double.NaN;
    }
    public sealed class GeriAnalizBandi
    {
        public Int32 Surum { get; set; } = 1;
        public Boolean Aktif { get; set; } = true;
        public Int32 Zemin { get; set; }
        public Int32 Deney { get; set; }
        public String ZeminKodu { get; set; } = "";
        public Boolean TeyitsizDahil { get; set; } = false;
        public Double PhiAlt { get; set; } = Double.NaN;
        public Double PhiUst { get; set; } = Double.NaN;
        public Int32 PhiAdet { get; set; } = 0;
        public Double CAlt { get; set; } = Double.NaN;
        public Double CUst { get; set; } = Double.NaN;
        public Int32 CAdet { get; set; } = 0;
        public Int32 TeyitsizHaricAdet { get; set; } = 0;
        public Int32 AraligaUymayanAdet { get; set; } = 0;
        public Int32 EksikGirdiAdet { get; set; } = 0;
        public String Hata { get; set; } = "";
        /// <summary>
        /// The ordinal comparer makes key lookups case-sensitive and independent of culture.
        /// </summary>
        public Dictionary<String, Double> HamGirdiler { get; set; } = new Dictionary<String, Double>(StringComparer.Ordinal);
        public Int32 Cn { get; set; } = 0;
        public List<GeriAnalizBantGirdiSatiri> Girdiler { get; set; } = new List<GeriAnalizBantGirdiSatiri>();
        public List<GeriAnalizBantKaynagi> Kaynaklar { get; set; } = new List<GeriAnalizBantKaynagi>();
        /// <summary>Bir φ alt ve üst limiti var mı?</summary>
        public Boolean PhiVar => PhiAdet > 0 && double.IsFinite(PhiAlt) && double.IsFinite(PhiUst);
        /// <summary>
        /// Follows the same rule as PhiVar: the count must be positive and both limits finite.
        /// </summary>
        public Boolean CVar => CAdet > 0 && double.IsFinite(CAlt) && double.IsFinite(CUst);
        /// <summary>
        /// A band counts as usable when at least one of the φ or C ranges is complete.
        /// </summary>
        public Boolean Kullanilabilir => PhiVar || CVar;
        /// <summary>Ana ekranda gösterilebilir mi (Aktif + Kullanılabilir)?</summary>
        public Boolean Gorunur => Aktif && Kullanilabilir;
    }
    public sealed class GeriAnalizBantUyumu
    {
        public Double Hedef { get; set; } = 0;
        public GeriAnalizBantDurumu Durum { get; set; }
        /// <summary>
        /// These limits stay NaN until they are filled in; nothing in this class sets them itself.
        /// </summary>
        public Double KesisPhiAlt { get; set; } = Double.NaN;
        public Double KesisPhiUst { get; set; } = Double.NaN;
        public Double KesisCAlt { get; set; } = Double.NaN;
        public Double KesisCUst { get; set; } = Double.NaN;
        public Double PencereCAlt { get; set; } = Double.NaN;
        public Double PencereCUst { get; set; } = Double.NaN;
    }
}
