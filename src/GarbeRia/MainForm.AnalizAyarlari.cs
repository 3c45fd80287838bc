/*
 * Holds the data types MainForm uses for analysis settings, imported layer rectangles, bore points
 * with their samples and notes, a cached bitmap and view bounds. All are plain holders: their
 * properties store values with no validation, so keeping values consistent falls to the code that
 * fills and reads them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace GarbeRia;

public partial class MainForm : Form
{
    private sealed partial class AnalysisSettings : QuadeLin.Ortak.ITasarimYonetmeligiSahibi
    {
        /// <summary>
        /// Each property here reads and writes its own private field directly. Setters accept any
        /// value, including null for the list properties, which replaces the list reference rather
        /// than its contents.
        /// </summary>
        public string ProjectTitle { get => projectTitle; set => projectTitle = value; }
        public double PeakGroundAcceleration { get => peakGroundAcceleration; set => peakGroundAcceleration = value; }
        public double SoilFactor { get => soilFactor; set => soilFactor = value; }
        public List<ProfileEntry> Zones { get => zones; set => zones = value; }
        public bool IsDesignSafe { get => isDesignSafe; set => isDesignSafe = value; }
        public double DesignDepth { get => designDepth; set => designDepth = value; }
        public int ZoneCount { get => zoneCount; set => zoneCount = value; }
        public double Damping { get => damping; set => damping = value; }
        public double Period { get => period; set => period = value; }
        public bool IsLocalSoil { get => isLocalSoil; set => isLocalSoil = value; }
        public double ShearWaveSpeed { get => shearWaveSpeed; set => shearWaveSpeed = value; }
        public int SampleCount2 { get => sampleCount; set => sampleCount = value; }
        public double Ratio2 { get => ratio; set => ratio = value; }
        public int LayerCount { get => layerCount; set => layerCount = value; }
        public int MinIndex { get => minIndex; set => minIndex = value; }
        public int MaxIndex { get => maxIndex; set => maxIndex = value; }
        public List<string> Notes { get => notes; set => notes = value; }
        public bool IsApproved { get => isApproved; set => isApproved = value; }
        public int ColumnCount { get => columnCount; set => columnCount = value; }
        public int RowCount { get => rowCount; set => rowCount = value; }
        public int StartIndex2 { get => startIndex; set => startIndex = value; }
        public int EndIndex { get => endIndex; set => endIndex = value; }
        public int Priority { get => priority; set => priority = value; }
        public List<ChannelSettings> Boreholes { get => boreholes; set => boreholes = value; }
        public List<List<string>> Headers2 { get => headers; set => headers = value; }
        public List<List<string>> Rows2 { get => rows; set => rows = value; }
    }

    private sealed class Layer
    {
        /// <summary>
        /// Nothing enforces Left &lt;= Right or Top &lt;= Bottom, so readers must not assume
        /// ordered edges.
        /// </summary>
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    private sealed class ImportResult
    {
        /// <summary>
        /// The defaults come from Resources.Messages calls made at construction, so each new
        /// instance gets the values those calls return.
        /// </summary>
        public string Code { get; set; } = Resources.Messages.aCz();
        public string Description { get; set; } = Resources.Messages.BWF();
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add items or enumerate them
        /// without a null check.
        /// </summary>
        public List<Layer> Items { get; set; } = new List<Layer>();
    }

    private sealed class OrderedItem
    {
        public string Label { get; set; } = string.Empty;
        public double Easting { get; set; }
        public double Northing { get; set; }
    }

    private sealed class BorePoint
    {
        public bool HasData { get; set; }
        /// <summary>
        /// Get-only, so the list instance is fixed for the object's life; callers change its
        /// contents, not the reference.
        /// </summary>
        public List<OrderedItem> Samples { get; } = new List<OrderedItem>();
        /// <summary>
        /// NaN marks "not set". Any comparison with NaN is false, so test it with double.IsNaN.
        /// </summary>
        public double Depth { get; set; } = double.NaN;
        public string Description { get; set; } = string.Empty;
        public double Elevation { get; set; } = double.NaN;
        public List<string> Notes { get; } = new List<string>();
        public bool IsSaved { get; set; }
        public bool IsLocked { get; set; }
        /// <summary>
        /// Looks only at Samples and Notes and ignores HasData. For example, one note and no
        /// samples gives true, whatever HasData holds.
        /// </summary>
        public bool HasAnyItems => Samples.Count > 0 || Notes.Count > 0;
    }

    private sealed class CachedImage
    {
        public Bitmap Snapshot { get; init; }
        /// <summary>
        /// Set apart from Snapshot rather than read from it, so the two are not guaranteed to
        /// match.
        /// </summary>
        public Size ImageSize { get; init; }
    }

    private sealed class ViewBounds
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Depth { get; set; }
        public double Offset { get; set; }
    }
}
