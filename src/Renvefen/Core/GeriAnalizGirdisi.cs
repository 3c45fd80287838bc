/*
 * Holds the settings for one back analysis as a plain mutable object: the model, material index,
 * mode and unknown, optional entry, exit and depth, the target values, a phi range with a step, a
 * c limit, a fixed c and optional search settings. Every property reads and writes its field
 * directly, with no checks.
 */
namespace Renvefen.Core;

/// <summary>Geri analiz girdisi.</summary>
public sealed class GeriAnalizGirdisi
{
    private SlopeModel? _model;
    private int _malzemeIndeksi;
    private GeriAnalizKipi _kip = GeriAnalizKipi.GlobalDairesel;
    private GeriAnalizBilinmeyen _bilinmeyen;
    /// <summary>
    /// NaN marks entry, exit and depth as not given; comparisons with NaN are always false, so
    /// readers need double.IsNaN to tell unset from set.
    /// </summary>
    private double _girisX = double.NaN;
    private double _cikisX = double.NaN;
    private double _derinlik = double.NaN;
    /// <summary>
    /// Default targets are 0.95, 1.0 and 1.05; the Hedefler getter returns this same array, so
    /// writing into it changes the stored targets.
    /// </summary>
    private double[] _hedefler = new[] { 0.95, 1.0, 1.05 };
    /// <summary>
    /// Phi defaults run from 10 to 40 in steps of 5; the setters accept any value, so keeping start
    /// below end and the step positive is up to the caller.
    /// </summary>
    private double _phiBas = 10;
    private double _phiSon = 40;
    private double _phiAdim = 5;
    private double _cMax = 300;
    private double _sabitC;
    private SearchSettings? _arama;

    public SlopeModel? Model { get => _model; set => _model = value; }
    public int MalzemeIndeksi { get => _malzemeIndeksi; set => _malzemeIndeksi = value; }
    public GeriAnalizKipi Kip { get => _kip; set => _kip = value; }
    public GeriAnalizBilinmeyen Bilinmeyen { get => _bilinmeyen; set => _bilinmeyen = value; }
    public double GirisX { get => _girisX; set => _girisX = value; }
    public double CikisX { get => _cikisX; set => _cikisX = value; }
    public double Derinlik { get => _derinlik; set => _derinlik = value; }
    public double[] Hedefler { get => _hedefler; set => _hedefler = value; }
    public double PhiBas { get => _phiBas; set => _phiBas = value; }
    public double PhiSon { get => _phiSon; set => _phiSon = value; }
    public double PhiAdim { get => _phiAdim; set => _phiAdim = value; }
    public double CMax { get => _cMax; set => _cMax = value; }
    public double SabitC { get => _sabitC; set => _sabitC = value; }
    public SearchSettings? Arama { get => _arama; set => _arama = value; }
}
