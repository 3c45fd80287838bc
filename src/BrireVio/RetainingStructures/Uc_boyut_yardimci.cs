/*
 * Plain data for a cross-section made of coloured polygon parts and a 3D mesh built from it. A
 * body refers to a part through its Parca number and spans Z0 to Z1, and faces point to bodies
 * through Cisim.
 */
using System;
using System.Collections.Generic;
namespace BrireVio.RetainingStructures;

public sealed class KesitParcasi
{
    public KesitParcaTuru Tur { get; init; }
    public string RenkHex { get; init; }
    public string Ad { get; init; }
    public List<RPoint> Poligon { get; init; } = new List<RPoint>();
}
public readonly record struct Nokta3(double X, double Y, double Z);

public sealed class UcBoyutYuz
{
    public Nokta3[] Koseler { get; init; } = Array.Empty<Nokta3>();
    public int Cisim { get; init; }
    public UcBoyutYuzTuru Tur { get; init; }
    public double Nx { get; init; }
    public double Ny { get; init; }
    public double Nz { get; init; }
    /// <summary>
    /// Marks faces that a renderer may skip while keeping them in the mesh.
    /// </summary>
    public bool Gizli { get; init; }
}
public readonly record struct UcBoyutCisim(int Parca, double Z0, double Z1);

public sealed class UcBoyutAg
{
    public double Derinlik { get; init; }
    public List<KesitParcasi> Parcalar { get; init; } = new List<KesitParcasi>();
    public List<UcBoyutCisim> Cisimler { get; init; } = new List<UcBoyutCisim>();
    public List<UcBoyutYuz> Yuzler { get; init; } = new List<UcBoyutYuz>();
    public string Damga { get; init; } = "";
}
