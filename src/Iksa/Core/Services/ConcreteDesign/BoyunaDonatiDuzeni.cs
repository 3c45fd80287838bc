/*
 * Builds a list of longitudinal bar points inside a rectangular core. The core size and the fixed
 * points come from an `EtriyeDuzeni.Sonuc`. `Yerlestir` works from bar counts: it fills the top
 * and bottom rows up to given counts, then spaces side bars evenly along the two vertical faces.
 * `Coz` works from a required steel area: it adds bars to the top and bottom rows in turn until
 * the total bar area covers that area. Both share the same point-matching helpers and return a
 * `Sonuc` with per-row counts and area totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

public static class BoyunaDonatiDuzeni
{
    private const double EslesmeToleransiCm = 0.5;

    public static BoyunaDonatiDuzeni.Sonuc Yerlestir(EtriyeDuzeni.Sonuc etriye, double barCapMm, int ustAdet, int altAdet, int yanAdetTekYuz)
    {
        // Diameter in mm is converted to metres, so the area is in m²; a 16 mm bar gives
        // π·0.016²/4 ≈ 2.011e-4. The diameter is floored at 1 mm so the area is never zero.
        double barAlaniM2 = 3.1415926535897931 * Math.Pow(Math.Max(1.0, barCapMm) / 1000.0, 2.0) / 4.0;
        double cekirdekEn = etriye.CekirdekEnCm;
        double cekirdekBoy = etriye.CekirdekBoyCm;
        IReadOnlyList<(double XCm, double YCm, int StirupIsimIcYonX, int StirupIsimIcYonY)> zorunluNoktalar = etriye.ZorunluNoktalar;
        List<BoyunaDonatiDuzeni.Donati> donatilar = zorunluNoktalar.Select(k => new BoyunaDonatiDuzeni.Donati(k.XCm, k.YCm, Zorunlu: true, k.StirupIsimIcYonX, k.StirupIsimIcYonY)).ToList();
        // Rows are taken at the lowest and highest fixed Y. With no fixed points, they fall back
        // to 0 and the core height.
        double altY = ((zorunluNoktalar.Count > 0) ? zorunluNoktalar.Min(k => k.YCm) : 0.0);
        double ustY = ((zorunluNoktalar.Count > 0) ? zorunluNoktalar.Max(k => k.YCm) : cekirdekBoy);

        // Re-queried on every call because `donatilar` grows while rows are filled. Bars count as
        // on the row when their Y is within 0.5, and they come back sorted by X.
        List<BoyunaDonatiDuzeni.Donati> Sira(double siraY)
        {
            return donatilar.Where(e => BoyunaDonatiDuzeni.Yakin(e.YCm, siraY)).OrderBy(e => e.XCm).ToList();
        }

        void SirayiTamamla(double siraY, int hedefAdet)
        {
            int deneme = 0;
            // `deneme` caps the additions at 60 per row, so the loop ends even if a target cannot
            // be reached.
            while (Sira(siraY).Count < hedefAdet && deneme++ < 60)
            {
                List<BoyunaDonatiDuzeni.Donati> sira = Sira(siraY);
                int icYonY = sira.Count > 0 ? sira[0].IcYonY : 0;
                // An empty row gets a bar at mid-width. A row with one bar gets one at the
                // opposite face; otherwise the widest gap is split.
                if (sira.Count == 0)
                {
                    donatilar.Add(new BoyunaDonatiDuzeni.Donati(cekirdekEn / 2.0, siraY, Zorunlu: false, 0, icYonY));
                }
                else if (sira.Count == 1)
                {
                    double x = BoyunaDonatiDuzeni.Yakin(sira[0].XCm, 0.0) ? cekirdekEn : 0.0;
                    // The inward sign points from the chosen face toward the other one: -1 at the
                    // far face, +1 at X = 0.
                    donatilar.Add(new BoyunaDonatiDuzeni.Donati(x, siraY, Zorunlu: false, x > 0.5 ? (-1) : 1, icYonY));
                }
                else
                {
                    double enBuyukAralik = -1.0;
                    double ortaX = cekirdekEn / 2.0;
                    for (int i = 1; i < sira.Count; i++)
                    {
                        double aralik = sira[i].XCm - sira[i - 1].XCm;
                        // Only a strictly larger gap replaces the best, so ties go to the leftmost
                        // gap. With bars at 0 and 30 and a target of 4, bars are added at 15 and
                        // then at 7.5.
                        if (aralik > enBuyukAralik)
                        {
                            enBuyukAralik = aralik;
                            ortaX = (sira[i].XCm + sira[i - 1].XCm) / 2.0;
                        }
                    }
                    donatilar.Add(new BoyunaDonatiDuzeni.Donati(ortaX, siraY, Zorunlu: false, 0, icYonY));
                }
            }
        }

        // The target never drops below the row's current count, so existing bars are kept.
        SirayiTamamla(ustY, Math.Max(ustAdet, Sira(ustY).Count));
        SirayiTamamla(altY, Math.Max(altAdet, Sira(altY).Count));
        // Snapshot taken before side bars are added, so it counts only the non-row bars that
        // already exist on each face.
        List<BoyunaDonatiDuzeni.Donati> aradakiler = donatilar.Where(delegate(BoyunaDonatiDuzeni.Donati e)
        {
            if (!BoyunaDonatiDuzeni.Yakin(e.YCm, altY))
            {
                return !BoyunaDonatiDuzeni.Yakin(e.YCm, ustY);
            }
            return false;
        }).ToList();
        double[] yanlar = new double[2] { 0.0, cekirdekEn };
        foreach (double yanX in yanlar)
        {
            List<BoyunaDonatiDuzeni.Donati> yandakiler = aradakiler.Where((BoyunaDonatiDuzeni.Donati e) => BoyunaDonatiDuzeni.Yakin(e.XCm, yanX)).OrderBy((BoyunaDonatiDuzeni.Donati e) => e.YCm).ToList();
            int eksikAdet = Math.Max(0, yanAdetTekYuz - yandakiler.Count);
            for (int l = 1; l <= eksikAdet; l++)
            {
                double oran = (double)l / (double)(eksikAdet + 1);
                // Missing bars are spread evenly between the rows. With two missing and rows at Y
                // 0 and 40, they go at about 13.33 and 26.67.
                double yanY = altY + (ustY - altY) * oran;
                // Checked against every bar, not just the snapshot, so a position is never filled
                // twice.
                if (!donatilar.Any((BoyunaDonatiDuzeni.Donati e) => BoyunaDonatiDuzeni.Yakin(e.XCm, yanX) && BoyunaDonatiDuzeni.Yakin(e.YCm, yanY)))
                {
                    donatilar.Add(new BoyunaDonatiDuzeni.Donati(yanX, yanY, Zorunlu: false, yanX < 0.5 ? 1 : (-1)));
                }
            }
        }
        // Every bar off both rows is counted, and the per-face figure is half, rounded up: 3 gives
        // 2.
        int yanToplam = donatilar.Count((BoyunaDonatiDuzeni.Donati e) => !BoyunaDonatiDuzeni.Yakin(e.YCm, altY) && !BoyunaDonatiDuzeni.Yakin(e.YCm, ustY));
        string gerekce = (etriye.Cift ? (Dil.C(aya.bcb.aOm(), zorunluNoktalar.Count) + aya.bcb.aON()) : aya.bcb.aOM());
        // `AlanGeregiAdet` is set to the final count here, so `ZorunluFazlaAdet` is always 0 for
        // this result.
        return new BoyunaDonatiDuzeni.Sonuc(Donatilar: donatilar, UstAdet: Sira(ustY).Count, AltAdet: Sira(altY).Count, YanAdetTekYuz: (int)Math.Ceiling(yanToplam / 2.0), ZorunluAdet: zorunluNoktalar.Count, ToplamAlanM2: donatilar.Count * barAlaniM2, GerekenAlanM2: 0.0, Gerekce: gerekce)
        {
            AlanGeregiAdet = donatilar.Count
        };
    }

    public static BoyunaDonatiDuzeni.Sonuc Coz(EtriyeDuzeni.Sonuc etriye, double barCapMm, double gerekenAlanM2)
    {
        double barAlaniM2 = 3.1415926535897931 * Math.Pow(Math.Max(1.0, barCapMm) / 1000.0, 2.0) / 4.0;
        double cekirdekEn = etriye.CekirdekEnCm;
        double cekirdekBoy = etriye.CekirdekBoyCm;
        IReadOnlyList<(double XCm, double YCm)> zorunluDonatiNoktalari = etriye.ZorunluDonatiNoktalari;
        List<BoyunaDonatiDuzeni.Donati> donatilar = zorunluDonatiNoktalari.Select(k => new BoyunaDonatiDuzeni.Donati(k.XCm, k.YCm, Zorunlu: true)).ToList();
        double altY = ((zorunluDonatiNoktalari.Count > 0) ? zorunluDonatiNoktalari.Min(k => k.YCm) : 0.0);
        double ustY = ((zorunluDonatiNoktalari.Count > 0) ? zorunluDonatiNoktalari.Max(k => k.YCm) : cekirdekBoy);

        int AltSayisi()
        {
            return donatilar.Count((BoyunaDonatiDuzeni.Donati k) => BoyunaDonatiDuzeni.KotYakin(k.YCm, altY));
        }

        int UstSayisi()
        {
            return donatilar.Count((BoyunaDonatiDuzeni.Donati k) => BoyunaDonatiDuzeni.KotYakin(k.YCm, ustY));
        }

        // Minimum bar count for the area, rounded up. Example: 1e-3 m² with 16 mm bars gives 4.97,
        // so 5.
        int alanGeregiAdet = (int)Math.Ceiling(Math.Max(0.0, gerekenAlanM2) / barAlaniM2);
        int eklenenAdet = 0;
        // The 1e-12 slack stops float rounding from adding an extra bar, and at most 40 bars are
        // added.
        while (donatilar.Count * barAlaniM2 < gerekenAlanM2 - 1E-12 && eklenenAdet < 40)
        {
            // Additions alternate between rows, and the top row wins ties. A row with fewer than
            // two bars gets its new bar at mid-width, since there is no gap to split.
            double siraY = ((UstSayisi() <= AltSayisi()) ? ustY : altY);
            List<BoyunaDonatiDuzeni.Donati> sira = donatilar.Where((BoyunaDonatiDuzeni.Donati k) => BoyunaDonatiDuzeni.KotYakin(k.YCm, siraY)).OrderBy((BoyunaDonatiDuzeni.Donati k) => k.XCm).ToList();
            double enBuyukAralik = -1.0;
            double ortaX = cekirdekEn / 2.0;
            for (int i = 1; i < sira.Count; i++)
            {
                double aralik = sira[i].XCm - sira[i - 1].XCm;
                if (aralik > enBuyukAralik)
                {
                    enBuyukAralik = aralik;
                    ortaX = (sira[i].XCm + sira[i - 1].XCm) / 2.0;
                }
            }
            donatilar.Add(new BoyunaDonatiDuzeni.Donati(ortaX, siraY, Zorunlu: false));
            eklenenAdet++;
        }
        int yanAdetTekYuz = (int)Math.Ceiling((double)donatilar.Count((BoyunaDonatiDuzeni.Donati k) => !BoyunaDonatiDuzeni.KotYakin(k.YCm, altY) && !BoyunaDonatiDuzeni.KotYakin(k.YCm, ustY)) / 2.0);
        string gerekce = (etriye.Cift ? Dil.C(aya.bcb.aOO(), zorunluDonatiNoktalari.Count, eklenenAdet) : Dil.C(aya.bcb.aOn(), eklenenAdet));
        return new BoyunaDonatiDuzeni.Sonuc(donatilar, UstSayisi(), AltSayisi(), yanAdetTekYuz, zorunluDonatiNoktalari.Count, donatilar.Count * barAlaniM2, gerekenAlanM2, gerekce)
        {
            AlanGeregiAdet = alanGeregiAdet
        };
    }

    /// <summary>
    /// The match is strict, so points exactly 0.5 apart do not match.
    /// </summary>
    internal static bool Yakin(double birinci, double ikinci)
    {
        return Math.Abs(birinci - ikinci) < 0.5;
    }

    internal static bool KotYakin(double birinci, double ikinci)
    {
        return Math.Abs(birinci - ikinci) < 0.5;
    }

    /// <summary>
    /// `IcYonX` and `IcYonY` hold -1, 0 or +1. Side bars and bars placed by `Coz` keep 0 for
    /// `IcYonY`.
    /// </summary>
    public readonly record struct Donati(double XCm, double YCm, bool Zorunlu, int IcYonX = 0, int IcYonY = 0);

    public readonly record struct Sonuc(IReadOnlyList<BoyunaDonatiDuzeni.Donati> Donatilar, int UstAdet, int AltAdet, int YanAdetTekYuz, int ZorunluAdet, double ToplamAlanM2, double GerekenAlanM2, string Gerekce)
    {
        public int Adet => Donatilar.Count;

        /// <summary>
        /// Counts how many fixed bars exceed the count needed for area, and is never negative.
        /// </summary>
        public int ZorunluFazlaAdet => Math.Max(0, ZorunluAdet - AlanGeregiAdet);

        public int AlanGeregiAdet { get; init; }
    }
}
