/*
 * Holds the scene data handed to the drawing layer. A `Scene` owns get-only lists of polygons,
 * polylines, markers, arrows and legend items that callers fill through `Add`, plus settable
 * bounds, title and status text. Each element class uses init-only properties, so an element is
 * fixed once created and carries its colour as an int `Argb`.
 */
namespace Renvefen.Core;

/// <summary>
/// Çizim katmanına verilen sahne modeli: çokgenler, çizgiler, işaretçiler,
/// oklar, lejant ve sahne sınırları.
/// </summary>
public sealed class Scene
{
    private string _title = string.Empty;
    public string Title { get => _title; set => _title = value; }

    /// <summary>
    /// Get-only lists start empty and are never null; callers can add or remove items but cannot
    /// replace a list.
    /// </summary>
    public List<ScenePolygon> Polygons { get; } = new();
    public List<ScenePolyline> Polylines { get; } = new();
    public List<SceneMarker> Markers { get; } = new();
    public List<SceneArrow> Arrows { get; } = new();
    public List<SceneLegendItem> Legend { get; } = new();
    /// <summary>
    /// Nothing here derives the bounds from the items or keeps `MinX &lt;= MaxX`, so whoever fills
    /// the scene must set them.
    /// </summary>
    public double MinX { get; set; }
    public double MaxX { get; set; }
    public double MinY { get; set; }
    public double MaxY { get; set; }

    /// <summary>Durum çizgisi metni.</summary>
    private string _statusLine = string.Empty;
    public string StatusLine { get => _statusLine; set => _statusLine = value; }
}

public sealed class ScenePolygon
{
    public IReadOnlyList<Pt> Points { get; init; } = Array.Empty<Pt>();
    public int Argb { get; init; }
    public string Label { get; init; } = string.Empty;
    public double LabelX { get; init; }
    public double LabelY { get; init; }

    /// <summary>Çokgenin taralı dolgu ile çizilip çizilmeyeceği.</summary>
    public bool Hatched { get; init; }
}

public sealed class ScenePolyline
{
    public IReadOnlyList<Pt> Points { get; init; } = Array.Empty<Pt>();
    public int Argb { get; init; }
    /// <summary>
    /// Width is 1 unless the initializer sets it.
    /// </summary>
    public double Width { get; init; } = 1;
    /// <summary>
    /// `Dashed` and `Dotted` are separate flags, and nothing stops both being true.
    /// </summary>
    public bool Dashed { get; init; }

    /// <summary>Noktalı çizgi.</summary>
    public bool Dotted { get; init; }

    /// <summary>Çizginin bir kayma yüzeyi olduğunu belirtir.</summary>
    public bool KaymaYuzeyi { get; init; }
}

public sealed class SceneMarker
{
    public double X { get; init; }
    public double Y { get; init; }
    public int Argb { get; init; }
    /// <summary>
    /// Radius is 3 unless the initializer sets it.
    /// </summary>
    public double Radius { get; init; } = 3;
    public string Text { get; init; } = string.Empty;
}

public sealed class SceneArrow
{
    public double X { get; init; }
    public double YTop { get; init; }
    public double YBottom { get; init; }
    public int Argb { get; init; }
}

public sealed class SceneLegendItem
{
    public string Text { get; init; } = string.Empty;
    public int Argb { get; init; }
    public bool Dashed { get; init; }

    /// <summary>Noktalı çizgi örneği.</summary>
    public bool Dotted { get; init; }

    /// <summary>Kalın yazı/çizgi.</summary>
    public bool Bold { get; init; }
}
