/*
 * Holds a generated triangle mesh as a list of Nk nodes, (I, J, Atk) integer triples, area
 * figures, a target edge length and notes. Gecerli needs at least three nodes and one triangle,
 * and EnYakin looks up the closest node.
 */
using Nk = QuadeLin.Garnerex.Ag.Nk;

namespace QuadeLin.Garnerex.Ag;

/// <summary>
/// Üretilmiş ağ.
/// </summary>
public sealed class UcgenAgi
{
public List<Nk> Dugumler { get; set; } = new();

public List<(int I, int J, int Atk)> Ucgenler { get; set; } = new();

public double KapsananAlanM2 { get; set; }

public double GercekAlanM2 { get; set; }

public double HedefKenarM { get; set; }

public bool Gecerli => Dugumler.Count >= 3 && Ucgenler.Count >= 1;

public List<string> Notlar { get; set; } = new();

/// <summary>
/// Scans every node comparing squared distances and takes a single square root at the end. A tie
/// keeps the lower index, and an empty node list returns (-1, NaN).
/// </summary>
public (int Dugum, double MesafeM) EnYakin(double x, double y)
{
    var en = -1;
    var enKare = double.MaxValue;
    for (var i = 0; i < Dugumler.Count; i++)
    {
        var dx = Dugumler[i].X - x;
        var dy = Dugumler[i].Y - y;
        var kare = (dx * dx) + (dy * dy);
        if (kare < enKare)
        {
            enKare = kare;
            en = i;
        }
    }

    return (en, en < 0 ? double.NaN : Math.Sqrt(enKare));
}
}
