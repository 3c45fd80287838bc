using Renvefen.Core;
using System.Text.Json;
using System.IO.Compression;
using QuadeLin.Cizim;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Numerics;


namespace Renvefen.Core;

/// <summary>Analiz ayarları: AnalysisSettings.</summary>
public sealed class AnalysisSettings
{
    /// <summary>Tasarım esası.</summary>
    public DesignBasis Basis { get; set; }

    /// <summary>Kısmi katsayılar.</summary>
    public PartialFactors Factors { get; set; } = PartialFactors.Kdyy();

    /// <summary>Verilen analiz durumu için gereken güvenlik sayısı.</summary>
    public double RequiredFactorFor(AnalysisCase analysisCase)
    {
        // Under the partial-factor basis this returns 1.0. Otherwise Static uses
        // RequiredFactorStaticTemporary (1.5 by default), and every other case uses
        // RequiredFactorSeismic (1.1).
        if (Basis == DesignBasis.PartialFactors)
            return 1.0;
        return analysisCase == AnalysisCase.Static
            ? RequiredFactorStaticTemporary
            : RequiredFactorSeismic;
    }

    /// <summary>Çekme çatlağı kipi.</summary>
    public CekmeCatlagiKipi CekmeCatlagi { get; set; }

    public double CekmeCatlagiDerinligiM { get; set; } = 0.0;

    public bool CekmeCatlagiSuDolu { get; set; } = false;

    /// <summary>En az dilim sayısı (30).</summary>
    public int MinimumSliceCount { get; set; } = 30;

    public double InitialFactor { get; set; } = 10.0;

    public double ConvergenceTolerance { get; set; } = 1e-6;

    public int MaximumIterations { get; set; } = 200;

    public double MinimumMAlpha { get; set; } = 0.15;

    public CohezyonTerimi KohezyonTerimi { get; set; }

    public double MinimumSliceWidthRatio { get; set; } = 1e-4;

    public HcMethod HcMethod { get; set; } =
        HcMethod.HalfMeanHeight;

    public double RequiredFactorStaticTemporary { get; set; } = 1.5;

    public double RequiredFactorSeismic { get; set; } = 1.1;

    /// <summary>Varsayılan Cu artışı (kPa/m).</summary>
    public double CuArtisiVarsayilan { get; set; } = CuArtisiVarsayilanKpaM;

    public const double CuArtisiVarsayilanKpaM = 0.5;

    /// <summary>
    /// The copy is shallow, so the clone and the original share the same PartialFactors instance in
    /// Factors.
    /// </summary>
    public AnalysisSettings Clone() => (AnalysisSettings)MemberwiseClone();
}

/// <summary>Kayma yüzeyi: merkez (Cx, Cy) ve yarıçap R.</summary>
public sealed class SlipCircle
{
    public SlipCircle(double centerX, double centerY, double radius)
    {
        CenterX = centerX;
        CenterY = centerY;
        Radius = radius;
    }

    public double CenterX { get; }
    public double CenterY { get; }
    public double Radius { get; }

    public double LowerArcY(double x) =>
        CircleGeometry.LowerArcY(CenterX, CenterY, Radius, x);

    public override string ToString() =>
        $"Cx={CenterX:G}, Cy={CenterY:G}, R={Radius:G}";
}

/// <summary>Yamaç modeli: SlopeModel.</summary>
public sealed partial class SlopeModel
{
    public string Name { get; set; } = "Yamaç";
    /// <summary>Zemin yüzeyi.</summary>
    public Polyline GroundSurface { get; set; } = new();
    /// <summary>Üstten alta katmanlar (varsayılan fiziksel profil bunlardan türer).</summary>
    public List<SoilLayer> Layers { get; } = new();
    public WaterTable Water { get; set; } = new();
    public List<Surcharge> Surcharges { get; } = new();
    public List<Anchor> Anchors { get; } = new();
    public SeismicParameters Seismic { get; set; } = new();
    public AnalysisSettings Settings { get; set; } = new();

    private RenvefenKaplamaGirdisi? _kaplama;

    /// <summary>Renvefen sekmesi kaplama girdisi: Kaplama (null = kaplama yok).</summary>
    public RenvefenKaplamaGirdisi? Kaplama
    {
        get => _kaplama;
        set => _kaplama = value;
    }

    public SlopeModel Clone()
    {
        var c = new SlopeModel
        {
            Name = Name, GroundSurface = GroundSurface.Clone(),
            Water = Water.Clone(), Seismic = Seismic.Clone(), Settings = Settings.Clone(),
            Kaplama = Kaplama?.Kopya()
        };
        foreach (var l in Layers) c.Layers.Add(l.Clone());
        foreach (var s in Surcharges) c.Surcharges.Add(s.Clone());
        foreach (var a in Anchors) c.Anchors.Add(a.Clone());
        // Only a RegionProfile is carried over, rebound to the copy. Any other profile is left
        // null, so the copy's getter builds a fresh StackedLayerProfile over the copy's own
        // Layers.
        if (_profile is RegionProfile rp) c.Profile = rp.CloneWith(c);
        return c;
    }

    private ISoilProfile? _profile;

    /// <summary>Varsayılan olarak Layers üzerinden fiziksel profili üretir.</summary>
    public ISoilProfile Profile
    {
        // The profile is built on first read and kept. A Layers change after that does not replace
        // it.
        get => _profile ??= new StackedLayerProfile(this);
        set => _profile = value;
    }

    /// <summary>Noktanın katman indeksi; katman yoksa veya nokta yüzeyin üstündeyse -1.</summary>
    public int LayerIndexAt(double x, double y)
    {
        if (Layers.Count == 0) return -1;
        // A point more than 1e-9 above the ground surface counts as outside every layer.
        if (y > GroundSurface.YAt(x) + 1e-9) return -1;
        int idx = 0;
        // Layers must be ordered top to bottom. The result is the deepest layer whose top lies at
        // or above y, so a point below every boundary gets the last layer and one above layer 1's
        // top gets layer 0.
        for (int i = 1; i < Layers.Count; i++)
        {
            double topBound = Layers[i].TopBoundary.YAt(x);
            if (y > topBound + 1e-12) break; else idx = i;
        }
        return idx;
    }

    /// <summary>Tüm sınırlar (zemin yüzeyi ve katman üst sınırları).</summary>
    public IEnumerable<Polyline> AllBoundaries()
    {
        yield return GroundSurface;
        // The ground surface comes first, then each layer's top in list order.
        for (int i = 0; i < Layers.Count; i++) yield return Layers[i].TopBoundary;
    }
}
