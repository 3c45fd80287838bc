using System;
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// The small types that the DXF sheets share: the other half of the MSE drawing options, the MSE
/// data block, and the 3D vector, face and solid of the isometric view.
/// </summary>
public static partial class RetainingDxfExport
{
    /// <summary>Which MSE details a section draws: labels, wedge, bedding pad, panel numbers, short labels.</summary>
    private readonly partial struct MseAyar
    {
        public MseAyar(bool Etiket, bool Kama, bool Yastik, bool PanelNo, bool Kisa)
        {
            this.Etiket = Etiket;
            this.Kama = Kama;
            this.Yastik = Yastik;
            this.PanelNo = PanelNo;
            this.Kisa = Kisa;
        }

        public bool Etiket { get; }
        public bool Kama { get; }
        public bool Yastik { get; }
        public bool PanelNo { get; }
        public bool Kisa { get; }

        public bool Equals(MseAyar o)
            => Etiket == o.Etiket && Kama == o.Kama && Yastik == o.Yastik && PanelNo == o.PanelNo && Kisa == o.Kisa;

        public override bool Equals(object? obj) => obj is MseAyar o && Equals(o);

        public override int GetHashCode() => HashCode.Combine(Etiket, Kama, Yastik, PanelNo, Kisa);

        public static bool operator ==(MseAyar a, MseAyar b) => a.Equals(b);

        public static bool operator !=(MseAyar a, MseAyar b) => !a.Equals(b);
    }

    /// <summary>
    /// Strips (level Y, start X, end X), facing panels and clamped dimensions of a reinforced-soil
    /// wall, with the internal-stability result and the row matched to each strip (null where no
    /// row lies within 5 cm).
    /// </summary>
    private sealed class MseVeri
    {
        /// <summary>Strips bottom up: level Y, front end X0 at the facing, back end X1.</summary>
        public List<(double Y, double X0, double X1)> Seritler { get; set; } = new();
        public List<RPoint[]> Paneller { get; set; } = new();
        public double TopY { get; set; }
        public double TabanY { get; set; }
        public double H { get; set; }
        public double L { get; set; }
        public double Sv { get; set; }
        public double Sh { get; set; }
        public double T { get; set; }
        public double Hp { get; set; }
        public RetainingMseIcSonucu? IcSonuc { get; set; }
        public RetainingMseSira?[] Ic { get; set; } = Array.Empty<RetainingMseSira?>();
        public int N => Seritler.Count;

        /// <summary>Label number of strip i: strips count from the bottom, so the top strip is S{N}.</summary>
        public int No(int i) => i + 1;
    }

    /// <summary>3D vector of the isometric view.</summary>
    private readonly record struct V3(double X, double Y, double Z)
    {
        public double Nokta(V3 o) => X * o.X + Y * o.Y + Z * o.Z;

        public V3 Carp(V3 o) => new(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);

        public V3 Birim()
        {
            double m = Math.Sqrt(Nokta(this));
            return m < 1e-12 ? this : new V3(X / m, Y / m, Z / m);
        }
    }

    /// <summary>A planar face: its corners, its outward normal and whether it is a side face.</summary>
    private sealed record IzoYuz(V3[] Koseler, V3 N, bool Yan);

    /// <summary>A solid: its faces, its centre, its draw order (colour group) and whether it is a strip.</summary>
    private sealed record IzoCisim(List<IzoYuz> Yuzler, V3 Merkez, int Sira, bool Serit);

    private struct IzoCizgiYazici
    {
        public Pafta p;
    }

    private struct YatayDonatiDurumu
    {
        public double net;
        public double stok;
        public double pas;
        public double etiketY;
    }
}
