/*
 * A mutable result object with a success flag, string and count properties, and string lists that
 * start empty rather than null; nothing in it is computed, so the producer fills each field.
 */
using System.IO.Compression;
using QuadeLin.Cizim;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;
using QuadeLin.Cpt.Sivilasma;

namespace QuadeLin.Cpt.Rapor;

public sealed class RaporSonucu
{
    public bool Basarili { get; set; }
    public string Yol { get; set; } = string.Empty;
    public List<string> Notlar { get; set; } = new();
    public string SablonYolu { get; set; } = string.Empty;
    public int DoldurulanAdet { get; set; }
    public int SekilAdet { get; set; }
    public List<string> KapaliBolumler { get; set; } = new();
    public List<string> Yedekler { get; set; } = new();
    public List<string> EksikTokenlar { get; set; } = new();
}
