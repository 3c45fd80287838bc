/*
 * Holds the results of a pile calculation: KazikCozumu stores one pile's position, geometry and
 * loads along with its axial, lateral and kinematic result arrays and maxima, and CokluCozumSonucu
 * collects many of them. Every member of KazikCozumu is a plain get/set over its field, so filling
 * in and keeping results consistent is left to the callers. CokluCozumSonucu adds three derived
 * views over its list: the pile with the largest axial load, the pile with the largest head
 * settlement (both null for an empty list and both re-sorting on every read), and a per-elevation
 * envelope of lateral moment and shear.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Tek bir kazık konumu için yapılan hesabın sonuçlarını tutar.
/// </summary>
public sealed class KazikCozumu
{
    // --- Konum ve temel -------------------------------------------------------
    private int _no;
    private double _x;
    private double _y;
    private double _capM;
    private double _boyM;
    private double _nKn;
    /// <summary>
    /// Text fields are initialised per instance from the baa.bdw.A() call instead of being left
    /// null; _durum, _kombinasyon and _yonetenPay start the same way.
    /// </summary>
    private string _nKaynak = baa.bdw.A();
    private double _hKn;
    private double _nServisKn;

    /// <summary>Kazık numarası.</summary>
    public int No { get => _no; set => _no = value; }

    /// <summary>Koordinat X, metre.</summary>
    public double X { get => _x; set => _x = value; }

    /// <summary>Koordinat Y, metre.</summary>
    public double Y { get => _y; set => _y = value; }

    /// <summary>Kazık çapı, metre.</summary>
    public double CapM { get => _capM; set => _capM = value; }

    /// <summary>Kazık boyu, metre.</summary>
    public double BoyM { get => _boyM; set => _boyM = value; }

    /// <summary>Eksenel yük, kN.</summary>
    public double NKn { get => _nKn; set => _nKn = value; }

    /// <summary>NKn değerinin kaynağı.</summary>
    public string NKaynak { get => _nKaynak; set => _nKaynak = value; }

    /// <summary>Yatay yük, kN.</summary>
    public double HKn { get => _hKn; set => _hKn = value; }

    /// <summary>Servis eksenel yükü, kN.</summary>
    public double NServisKn { get => _nServisKn; set => _nServisKn = value; }

    /// <summary>Notlar.</summary>
    public System.Collections.Generic.List<string> Notlar => _notlar;

    // --- Durum ve kombinasyon (metin) ----------------------------------------
    private string _durum = baa.bdw.A();
    private string _kombinasyon = baa.bdw.A();

    public string Durum { get => _durum; set => _durum = value; }

    public string Kombinasyon { get => _kombinasyon; set => _kombinasyon = value; }

    // --- Eğim ve sıra ---------------------------------------------------------
    private double _aciDerece;
    /// <summary>
    /// The row number starts at 1, not 0.
    /// </summary>
    private int _siraNo = 1;
    /// <summary>
    /// The multiplier starts at 1 rather than the default 0; PCarpaniX and PCarpaniY start the same
    /// way.
    /// </summary>
    private double _pCarpani = 1d;

    /// <summary>Kazık eğim açısı, derece.</summary>
    public double AciDerece { get => _aciDerece; set => _aciDerece = value; }

    /// <summary>Kazık sıra numarası.</summary>
    public int SiraNo { get => _siraNo; set => _siraNo = value; }

    public double PCarpani { get => _pCarpani; set => _pCarpani = value; }

    // --- Eksenel sonuçlar -----------------------------------------------------
    private bool _eksenelVar;
    /// <summary>
    /// Every result array starts as an empty array rather than null, so reading Length or iterating
    /// works before any result is stored.
    /// </summary>
    private double[] _eksenelKotM = Array.Empty<double>();
    private double[] _wM = Array.Empty<double>();
    private double[] _nzKn = Array.Empty<double>();
    private double[] _tKapKn = Array.Empty<double>();
    private double[] _tKn = Array.Empty<double>();
    private double[] _mobilizasyon = Array.Empty<double>();
    private double _oturmaBasM;
    private double _oturmaUcM;
    private double _ucYukuKn;
    private double _cevreYukuKn;
    private double _ucMobilizasyon;

    /// <summary>
    /// Nothing in this class ties the flag to the arrays below, so callers must set it and the
    /// arrays together.
    /// </summary>
    public bool EksenelVar { get => _eksenelVar; set => _eksenelVar = value; }

    public double[] EksenelKotM { get => _eksenelKotM; set => _eksenelKotM = value; }

    public double[] WM { get => _wM; set => _wM = value; }

    public double[] NzKn { get => _nzKn; set => _nzKn = value; }

    public double[] TKapKn { get => _tKapKn; set => _tKapKn = value; }

    public double[] TKn { get => _tKn; set => _tKn = value; }

    public double[] Mobilizasyon { get => _mobilizasyon; set => _mobilizasyon = value; }

    /// <summary>Kazık başı oturması, metre.</summary>
    public double OturmaBasM { get => _oturmaBasM; set => _oturmaBasM = value; }

    /// <summary>Kazık ucu oturması, metre.</summary>
    public double OturmaUcM { get => _oturmaUcM; set => _oturmaUcM = value; }

    /// <summary>Uç yükü, kN.</summary>
    public double UcYukuKn { get => _ucYukuKn; set => _ucYukuKn = value; }

    /// <summary>Çevre yükü, kN.</summary>
    public double CevreYukuKn { get => _cevreYukuKn; set => _cevreYukuKn = value; }

    public double UcMobilizasyon { get => _ucMobilizasyon; set => _ucMobilizasyon = value; }

    // --- Yanal sonuçlar -------------------------------------------------------
    private bool _yanalVar;
    /// <summary>
    /// For a pile with YanalVar set, Zarf reads MKnM and VKn at each index of YanalKotM, so those
    /// two arrays must be at least as long as YanalKotM or Zarf throws IndexOutOfRangeException.
    /// </summary>
    private double[] _yanalKotM = Array.Empty<double>();
    private double[] _yM = Array.Empty<double>();
    private double[] _mKnM = Array.Empty<double>();
    private double[] _vKn = Array.Empty<double>();
    private double _y0M;
    private bool _ikiEksenli;
    private double[] _yxM = Array.Empty<double>();
    private double[] _yyM = Array.Empty<double>();
    private double[] _mxzKnM = Array.Empty<double>();
    private double[] _myzKnM = Array.Empty<double>();
    private double _otelenmeAcisiDerece;
    private double _pCarpaniX = 1d;
    private double _pCarpaniY = 1d;

    public bool YanalVar { get => _yanalVar; set => _yanalVar = value; }

    public double[] YanalKotM { get => _yanalKotM; set => _yanalKotM = value; }

    public double[] YM { get => _yM; set => _yM = value; }

    public double[] MKnM { get => _mKnM; set => _mKnM = value; }

    public double[] VKn { get => _vKn; set => _vKn = value; }

    public double Y0M { get => _y0M; set => _y0M = value; }

    public bool IkiEksenli { get => _ikiEksenli; set => _ikiEksenli = value; }

    public double[] YxM { get => _yxM; set => _yxM = value; }

    public double[] YyM { get => _yyM; set => _yyM = value; }

    public double[] MxzKnM { get => _mxzKnM; set => _mxzKnM = value; }

    public double[] MyzKnM { get => _myzKnM; set => _myzKnM = value; }

    public double OtelenmeAcisiDerece { get => _otelenmeAcisiDerece; set => _otelenmeAcisiDerece = value; }

    public double PCarpaniX { get => _pCarpaniX; set => _pCarpaniX = value; }

    public double PCarpaniY { get => _pCarpaniY; set => _pCarpaniY = value; }

    // --- Kinematik sonuçlar ---------------------------------------------------
    private double[] _mKinKnM = Array.Empty<double>();
    private double[] _mBirlesikKnM = Array.Empty<double>();
    private double[] _yKinM = Array.Empty<double>();
    private double[] _uffM = Array.Empty<double>();
    private double _kinematikAciDerece;
    private double[] _vKinKn = Array.Empty<double>();
    private double[] _vBirlesikKn = Array.Empty<double>();
    private double _maksVKinKn;
    private double _maksVBirlesikKn;
    /// <summary>
    /// _betaG starts at 1 while the other kinematic scalars start at 0.
    /// </summary>
    private double _betaG = 1d;
    private int _kinematikSiraNo;
    private double _maksMKinKnM;
    private double _maksMBirlesikKnM;
    private string _yonetenPay = baa.bdw.A();
    private double _maksMKnM;
    private double _maksVKn;
    private bool _kopyalandi;
    /// <summary>
    /// The note list is created once and is readonly, so the Notlar property always returns this
    /// same list; callers add to it but cannot replace it.
    /// </summary>
    private readonly System.Collections.Generic.List<string> _notlar = new System.Collections.Generic.List<string>();

    public double[] MKinKnM { get => _mKinKnM; set => _mKinKnM = value; }

    public double[] MBirlesikKnM { get => _mBirlesikKnM; set => _mBirlesikKnM = value; }

    public double[] YKinM { get => _yKinM; set => _yKinM = value; }

    public double[] UffM { get => _uffM; set => _uffM = value; }

    public double KinematikAciDerece { get => _kinematikAciDerece; set => _kinematikAciDerece = value; }

    public double[] VKinKn { get => _vKinKn; set => _vKinKn = value; }

    public double[] VBirlesikKn { get => _vBirlesikKn; set => _vBirlesikKn = value; }

    public double MaksVKinKn { get => _maksVKinKn; set => _maksVKinKn = value; }

    public double MaksVBirlesikKn { get => _maksVBirlesikKn; set => _maksVBirlesikKn = value; }

    public double BetaG { get => _betaG; set => _betaG = value; }

    public int KinematikSiraNo { get => _kinematikSiraNo; set => _kinematikSiraNo = value; }

    public double MaksMKinKnM { get => _maksMKinKnM; set => _maksMKinKnM = value; }

    public double MaksMBirlesikKnM { get => _maksMBirlesikKnM; set => _maksMBirlesikKnM = value; }

    public string YonetenPay { get => _yonetenPay; set => _yonetenPay = value; }

    public double MaksMKnM { get => _maksMKnM; set => _maksMKnM = value; }

    public double MaksVKn { get => _maksVKn; set => _maksVKn = value; }

    public bool Kopyalandi { get => _kopyalandi; set => _kopyalandi = value; }
}

/// <summary>
/// Birden çok kazığın çözüm sonuçlarını bir arada tutar.
/// </summary>
public sealed class CokluCozumSonucu
{
    private bool _hesaplandi;
    /// <summary>
    /// The list is created once and exposed without a setter, so piles are added by mutating
    /// Kaziklar and the list reference itself never changes.
    /// </summary>
    private readonly List<KazikCozumu> _kaziklar = new List<KazikCozumu>();
    private int _yanalKosuAdedi;
    private int _eksenelKosuAdedi;
    private bool _yanalHepsiAyni;
    private bool _eksenelHepsiAyni;
    private readonly List<string> _notlar = new List<string>();
    private bool _iptalEdildi;

    public bool Hesaplandi { get => _hesaplandi; set => _hesaplandi = value; }
    /// <summary>
    /// EnYuklu and EnCokOturan use OrderByDescending, which is stable, so when two piles tie the
    /// one earlier in this list is returned.
    /// </summary>
    public List<KazikCozumu> Kaziklar => _kaziklar;

    public int YanalKosuAdedi { get => _yanalKosuAdedi; set => _yanalKosuAdedi = value; }

    public int EksenelKosuAdedi { get => _eksenelKosuAdedi; set => _eksenelKosuAdedi = value; }

    public bool YanalHepsiAyni { get => _yanalHepsiAyni; set => _yanalHepsiAyni = value; }
    public bool EksenelHepsiAyni { get => _eksenelHepsiAyni; set => _eksenelHepsiAyni = value; }
    public List<string> Notlar => _notlar;
    public bool IptalEdildi { get => _iptalEdildi; set => _iptalEdildi = value; }

    /// <summary>Eksenel yükü (NKn) en büyük olan kazık.</summary>
    public KazikCozumu EnYuklu => Kaziklar.Count > 0 ? Kaziklar.OrderByDescending(c => c.NKn).First() : null;

    /// <summary>Baş oturması (OturmaBasM) en büyük olan kazık.</summary>
    public KazikCozumu EnCokOturan => Kaziklar.Count > 0 ? Kaziklar.OrderByDescending(c => c.OturmaBasM).First() : null;

    /// <summary>Yanal sonucu olan kazıkların kot başına en büyük mutlak moment ve kesme zarfı.</summary>
    public (double[], double[], double[]) Zarf()
    {
        // The first pile with lateral results sets the reference elevation grid for the whole
        // envelope.
        var ilk = Kaziklar.FirstOrDefault(c => c.YanalVar);
        // With no lateral results at all, all three returned arrays are empty, so callers can read
        // Length without a null check.
        if (ilk == null) return (Array.Empty<double>(), Array.Empty<double>(), Array.Empty<double>());
        int n = ilk.YanalKotM.Length;
        // Both envelopes start at zero and only grow through absolute values, so every entry is
        // non-negative.
        var m = new double[n]; var v = new double[n];
        // Piles whose elevation array length differs from the reference pile are skipped without
        // any note; only the length is compared, not the elevation values themselves.
        foreach (var c in Kaziklar.Where(c => c.YanalVar && c.YanalKotM.Length == n))
        {
            for (int i = 0; i < n; i++)
            {
                // For example, two piles with MKnM {-30, 10} and {20, -40} give m = {30, 40}, the
                // largest magnitude at each elevation regardless of sign.
                m[i] = Math.Max(m[i], Math.Abs(c.MKnM[i]));
                v[i] = Math.Max(v[i], Math.Abs(c.VKn[i]));
            }
        }
        // The elevations returned are the reference pile's own YanalKotM array, not a copy, so
        // writing to it also changes that pile's data.
        return (ilk.YanalKotM, m, v);
    }
}
