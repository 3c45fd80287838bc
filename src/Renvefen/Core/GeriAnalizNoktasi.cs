/*
 * Plain data holders for back analysis results: GeriAnalizNoktasi stores one target with the phi
 * and c found for it, status flags and an optional GeriAnalizYuzey with the surface's points and
 * circle data, and GeriAnalizLabNoktasi carries a named c and phi pair. None of the classes
 * compute anything; all values are set from outside.
 */
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>Tek bir geri analiz verisini tutan nokta (hedef GK, sonuç, üretici yüzey).</summary>
public sealed class GeriAnalizNoktasi
{
    private double _hedef;
    private double _phi;
    /// <summary>
    /// C starts as NaN, so a point whose c was never set is distinguishable from one with c equal
    /// to 0.
    /// </summary>
    private double _c = double.NaN;
    private bool _ulasildi;
    private bool _sifirYeterli;
    /// <summary>
    /// Stays NaN until a check value is stored.
    /// </summary>
    private double _dogrulamaGk = double.NaN;
    /// <summary>
    /// Starts true, so a point counts as verified unless something sets it to false.
    /// </summary>
    private bool _dogrulandi = true;
    private GeriAnalizYuzey? _yuzey;

    public double Hedef { get => _hedef; set => _hedef = value; }
    public double Phi { get => _phi; set => _phi = value; } 
    public double C { get => _c; set => _c = value; }
    public bool Ulasildi { get => _ulasildi; set => _ulasildi = value; }
    public bool SifirYeterli { get => _sifirYeterli; set => _sifirYeterli = value; }
    public double DogrulamaGk { get => _dogrulamaGk; set => _dogrulamaGk = value; }
    public bool Dogrulandi { get => _dogrulandi; set => _dogrulandi = value; }
    public GeriAnalizYuzey? Yuzey { get => _yuzey; set => _yuzey = value; }
}

/// <summary>Üretici yüzey bilgileri (giriş/çıkış, merkez, yarıçap, noktalar).</summary>
public sealed class GeriAnalizYuzey
{
    private double _xGiris;
    private double _yGiris;
    private double _maksD;
    /// <summary>
    /// Centre and radius start as NaN rather than 0, so a surface without circle data is not
    /// mistaken for one centred at the origin with zero radius.
    /// </summary>
    private double _merkezX = double.NaN;
    private double _merkezY = double.NaN;
    private double _yaricap = double.NaN;
    private SurfaceGenerator? _uretec;
    public SurfaceGenerator? Uretec { get => _uretec; set => _uretec = value; }
    public double XGiris { get => _xGiris; set => _xGiris = value; }
    public double YGiris { get => _yGiris; set => _yGiris = value; }
    /// <summary>
    /// Exit coordinates are auto-properties that default to 0, unlike the NaN defaults of the
    /// centre fields above.
    /// </summary>
    public double XCikis { get; set; }
    public double YCikis { get; set; }
    public double MaksDerinlik { get => _maksD; set => _maksD = value; }
    public double MerkezX { get => _merkezX; set => _merkezX = value; }
    public double MerkezY { get => _merkezY; set => _merkezY = value; }
    public double Yaricap { get => _yaricap; set => _yaricap = value; }
    /// <summary>
    /// Starts as an empty list, so it is not null unless a caller assigns null.
    /// </summary>
    public List<double[]> Noktalar { get; set; } = new();
}

/// <summary>Geri analiz raporu için malzeme değerleri.</summary>
public sealed class GeriAnalizLabNoktasi
{
    /// <summary>
    /// Defaults to an empty string, so Ad is not null unless null is assigned.
    /// </summary>
    private string _ad = string.Empty;
    public string Ad { get => _ad; set => _ad = value; }
    public double C { get; set; }
    public double Phi { get; set; }
}
