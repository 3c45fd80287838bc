using Nk = KazikTemelleri.Plan.Nk;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Plan;

/// <summary>
/// Result of one layout rule: the columns it placed plus a count of candidates discarded for each
/// reason (the column twin of the pile module's placement result).
/// </summary>
public sealed class YerlesimSonucu
{
    /// <summary>Placed columns; callers fill this list directly.</summary>
    public List<Kolon> Kolonlar { get; } = new();

    public List<string> Notlar { get; } = new();

    public List<Nk> KullanilabilirAlan { get; set; } = new();

    /// <summary>Moved-by-hand columns that were kept in place.</summary>
    public int KorunanAdet { get; set; }

    /// <summary>Candidates outside the usable area.</summary>
    public int DisaridaElenen { get; set; }

    /// <summary>Candidates too near the edge.</summary>
    public int KenardanElenen { get; set; }

    /// <summary>Candidates overlapping a kept column.</summary>
    public int CakismadanElenen { get; set; }

    /// <summary>Candidates inside a no-go zone.</summary>
    public int YasaktanElenen { get; set; }

    public int Adet => Kolonlar.Count;

    /// <summary>Achieved area replacement ratio: total column area over the given area.</summary>
    public double GerceklesenAr(double alanM2) => alanM2 > 1e-9 ? Kolonlar.Sum(k => k.AlanM2) / alanM2 : 0d;
}
