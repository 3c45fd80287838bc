/*
 * Defines the input, result-row and result containers for a facing calculation, keyed on
 * thickness, concrete and mesh choices and a list of line segments. RenvefenKaplamaGirdisi owns
 * the segment list and deep-copies it in Kopya. RenvefenKaplamaCizgisi supplies the geometric
 * tests for matching or hitting a segment. The row, quantity and result types are filled elsewhere
 * and derive differences, totals, pass flags and the self-weight load from their stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Korelasyon;

namespace Renvefen.Core;

/// <summary>Renvefen kaplaması ara yüzü v2: çok parçalı bölgeler, ayrı beton/yüzey düzeni ve kabuk tahkiki.</summary>
public sealed class RenvefenKaplamaGirdisi
{
    public bool Etkin { get; set; }
    public double KalinlikCm { get; set; } = 10;
    /// <summary>
    /// Converts centimetres to metres, for example 10 cm gives 0.1 m.
    /// </summary>
    public double KalinlikM => KalinlikCm / 100.0;
    public string BetonSinifi { get; set; } = KorelasyonBetonSinifi.Standart.First();
    public string HasirTanimi { get; set; } = SnfWire.StandartHasirlar.First();
    public bool HasirBoyunaRenvefenDogrultusunda { get; set; } = true;
    public double BirimAgirlikKnM3 { get; set; } = 25.0;
    public double RenvefenYuzuMinEgimDerece { get; set; } = 15.0;
    public double CepAcikligiM { get; set; } = 1.0;
    public bool DrenajYok { get; set; }
    public List<RenvefenKaplamaCizgisi> Cizgiler { get; set; } = new();
    public double RenvefenGenisligiM { get; set; }

    public RenvefenKaplamaGirdisi Kopya()
    {
        var k = (RenvefenKaplamaGirdisi)MemberwiseClone();
        // The memberwise clone shares the list reference, so the list is rebuilt from copied
        // segments; a null list becomes an empty one.
        k.Cizgiler = (Cizgiler ?? new()).Select(c => c.Kopya()).ToList();
        return k;
    }
}

public sealed class RenvefenKaplamaCizgisi
{
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }

    public RenvefenKaplamaCizgisi Kopya() => (RenvefenKaplamaCizgisi)MemberwiseClone();

    /// <summary>
    /// Two segments match if their endpoints agree within tol in either order, so a reversed
    /// segment counts as the same.
    /// </summary>
    public bool Ayni(double x1, double y1, double x2, double y2, double tol = 1e-4)
        => (Math.Abs(X1 - x1) < tol && Math.Abs(Y1 - y1) < tol &&
            Math.Abs(X2 - x2) < tol && Math.Abs(Y2 - y2) < tol)
            || (Math.Abs(X1 - x2) < tol && Math.Abs(Y1 - y2) < tol &&
                Math.Abs(X2 - x1) < tol && Math.Abs(Y2 - y1) < tol);

    public bool Uzerinde(double px, double py, double tol = 1e-3)
    {
        double dx = X2 - X1, dy = Y2 - Y1;
        double len2 = dx * dx + dy * dy;
        // A segment with near-zero length has no direction to project onto and never reports a
        // hit.
        if (len2 < 1e-12) return false;
        // Clamping t to [0,1] measures the distance to the segment rather than the infinite line:
        // for (0,0)-(2,0) and point (3,0), t=1.5 becomes 1, the nearest point is (2,0), and the
        // distance of 1 fails.
        double t = Math.Clamp(((px - X1) * dx + (py - Y1) * dy) / len2, 0, 1);
        double xx = X1 + t * dx - px, yy = Y1 + t * dy - py;
        // Comparing squared distances avoids a square root.
        return xx * xx + yy * yy <= tol * tol;
    }
}

public sealed class RenvefenKaplamaGsSatiri
{
    public AnalysisCase Durum { get; init; }
    public double GsKaplamasiz { get; init; } = double.NaN;
    public double GsKaplamaliAyniYuzey { get; init; } = double.NaN;
    public double GsKaplamali { get; init; } = double.NaN;
    /// <summary>
    /// Either factor left at its NaN default makes Fark NaN, which DurumuDegistiren then treats as
    /// no change.
    /// </summary>
    public double Fark => GsKaplamali - GsKaplamasiz;
    public double FarkAyniYuzey => GsKaplamaliAyniYuzey - GsKaplamasiz;
    public double Gerekli { get; init; }
    /// <summary>The facing changes this case's factor of safety (both factors known and different).</summary>
    public bool DurumuDegistiren => double.IsFinite(Fark) && Math.Abs(Fark) > 1e-9;
}

public sealed class RenvefenKabukTahkikSatiri
{
    public string Ad { get; init; } = string.Empty;
    public double EgimDerece { get; init; }
    public double UzunlukM { get; init; }
    public double KamaDerinligiM { get; init; }
    public double GsKama { get; init; }
    public double GerekliGs { get; init; }
    public double KabukKuvvetiKnM { get; init; }
    public double CekmeKapasitesiKnM { get; init; } = double.NaN;
    public double BasincKapasitesiKnM { get; init; } = double.NaN;
    public double MEdKnm { get; init; } = double.NaN;
    public double VEdKn { get; init; } = double.NaN;
    public double GerekliAsMm2 { get; init; } = double.NaN;
    public double MevcutAsMm2 { get; init; } = double.NaN;
    public double VcrKn { get; init; } = double.NaN;
    public double EnBuyukOran { get; init; } = double.NaN;
    /// <summary>
    /// The NaN default for EnBuyukOran means a row counts as unsuitable until a ratio is set.
    /// </summary>
    public bool Uygun => double.IsFinite(EnBuyukOran) && EnBuyukOran <= 1.0;
    public string Not { get; init; } = string.Empty;
}

public sealed class RenvefenKaplamaMetraj
{
    public double YuzUzunluguM { get; init; }
    /// <summary>
    /// Face length per metre run equals area per metre, since the strip is one metre wide.
    /// </summary>
    public double AlanM2PerM => YuzUzunluguM;
    public double HacimM3PerM { get; init; }
    public double HasirKgPerM2 { get; init; } = double.NaN;
    public double HasirKgPerM { get; init; } = double.NaN;
    public double RenvefenGenisligiM { get; init; }
    /// <summary>
    /// With the default zero width, both totals are zero.
    /// </summary>
    public double ToplamAlanM2 => YuzUzunluguM * RenvefenGenisligiM;
    public double ToplamHacimM3 => HacimM3PerM * RenvefenGenisligiM;
}

public sealed class RenvefenKaplamaSonucu
{
    public RenvefenKaplamaGirdisi Girdi { get; init; } = new();
    public List<RenvefenKaplamaGsSatiri> Gs { get; } = new();
    public List<RenvefenKabukTahkikSatiri> Kabuk { get; } = new();
    public RenvefenKaplamaMetraj? Metraj { get; set; }
    public List<string> Notlar { get; } = new();
    /// <summary>
    /// Self-weight load per area is thickness times unit weight: 0.1 m × 25 kN/m³ gives 2.5 kN/m².
    /// </summary>
    public double YukKnM2 => Girdi.KalinlikM * Girdi.BirimAgirlikKnM3;
}
