/*
 * Data holders for a spring report. YayDugumu carries per-node depth, level, layer, spring and
 * capacity values plus flags and a note. YayRaporuSonucu gathers Yanal and Cevre node lists, an
 * optional Uc node, counts and notes.
 */
namespace KazikTemelleri.Hesap;

public sealed class YayDugumu
{
  public int No { get; set; }
  public double DerinlikM { get; set; }
  public double KotM { get; set; }
  public string Tabaka { get; set; } = "";
  public YayAilesi Aile { get; set; }
  public double EsdegerDerinlikM { get; set; }
  public double PultKnM { get; set; }
  public double TepeYM { get; set; }
  public double PcModelKnM { get; set; }
  public double K0KnM2 { get; set; }
  public double Y50M { get; set; }
  public string Model { get; set; } = "";
  public double FsKpa { get; set; }
  public double TMaksKnM { get; set; }
  public double ZMaksM { get; set; }
  public double QuKpa { get; set; }
  public double QuKn { get; set; }
  public bool Sivilasmis { get; set; }
  public bool NegatifSurtunme { get; set; }
  public string Not { get; set; } = "";
}

public sealed class YayRaporuSonucu
{
  public bool Hesaplandi { get; set; }
  /// <summary>
  /// The lists are get-only and start empty, so they are never null; callers add items to them
  /// instead of replacing them.
  /// </summary>
  public List<YayDugumu> Yanal { get; } = new();
  public List<YayDugumu> Cevre { get; } = new();
  /// <summary>
  /// Uc is nullable, so readers must handle a report that has no such node.
  /// </summary>
  public YayDugumu? Uc { get; set; }
  public int YanalDugumSayisi { get; set; }
  public int EksenelParcaSayisi { get; set; }
  public List<string> Notlar { get; } = new();
}
