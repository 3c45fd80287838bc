// Stand-in for GMap.NET (the map control the dashboard embeds), with the members it calls: a control that
// draws its overlays' markers on a plain background in Web-Mercator position. No tiles, no network.
using System.Collections.ObjectModel;

namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng) { Lat = lat; Lng = lng; }
        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    public enum AccessMode { ServerOnly, ServerAndCache, CacheOnly }

    public enum MouseWheelZoomType { MousePositionAndCenter, MousePositionWithoutCenter, ViewCenter }

    public sealed class GMaps
    {
        public static GMaps Instance { get; } = new();
        /// <summary>
        /// Mode is only stored here; in GMap.NET it decides whether tiles come from the server, the
        /// cache or both.
        /// </summary>
        public AccessMode Mode { get; set; } = AccessMode.ServerAndCache;
    }
}

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
        public static string UserAgent { get; set; } = "";
        public abstract string Name { get; }
    }

    public sealed class GoogleHybridMapProvider : GMapProvider
    {
        public static GoogleHybridMapProvider Instance { get; } = new();
        public override string Name => "GoogleHybridMap";
    }
}

namespace GMap.NET.WindowsForms
{
    using GMap.NET.MapProviders;

    public enum HelperLineOptions { DontShow, ShowAlways, ShowOnModifierKey }

    public enum ScaleModes { Integer, Fractional }

    public abstract class GMapMarker
    {
        protected GMapMarker(PointLatLng position) { Position = position; }
        public PointLatLng Position { get; set; }
        public string ToolTipText { get; set; } = "";
        public GMapOverlay? Overlay { get; internal set; }
    }

    public sealed class GMapOverlay
    {
        public GMapOverlay(string id)
        {
            Id = id;
            Markers.CollectionChanged += (_, _) => Control?.Invalidate();
        }

        public string Id { get; }
        public ObservableCollection<GMapMarker> Markers { get; } = new();
        internal GMapControl? Control { get; set; }
    }

    public class GMapControl : UserControl
    {
        private double _zoom;

        public GMapControl()
        {
            DoubleBuffered = true;
            Overlays.CollectionChanged += (_, e) =>
            {
                if (e.NewItems != null)
                    foreach (GMapOverlay o in e.NewItems) o.Control = this;
                Invalidate();
            };
        }

        public ObservableCollection<GMapOverlay> Overlays { get; } = new();
        public GMapProvider? MapProvider { get; set; }
        public PointLatLng Position { get; set; }
        public int MinZoom { get; set; }
        public int MaxZoom { get; set; } = 17;
        public double Zoom
        {
            get => _zoom;
            set { _zoom = Math.Max(MinZoom, Math.Min(MaxZoom, value)); Invalidate(); }
        }
        /// <summary>
        /// Bearing is only stored; GMap.NET rotates the map by it, but this stub never does.
        /// </summary>
        public float Bearing { get; set; }
        public bool CanDragMap { get; set; }
        public Color EmptyTileColor { get; set; } = Color.Navy;
        public bool GrayScaleMode { get; set; }
        public HelperLineOptions HelperLineOption { get; set; }
        public int LevelsKeepInMemory { get; set; }
        public bool MarkersEnabled { get; set; } = true;
        public bool MouseWheelZoomEnabled { get; set; }
        public MouseWheelZoomType MouseWheelZoomType { get; set; }
        public bool NegativeMode { get; set; }
        public bool PolygonsEnabled { get; set; }
        public int RetryLoadTile { get; set; }
        public bool RoutesEnabled { get; set; }
        public ScaleModes ScaleMode { get; set; }
        public Color SelectedAreaFillColor { get; set; }
        public bool ShowTileGridLines { get; set; }

        /// <summary>Screen point of a position: Web-Mercator world pixels (256 × 2^zoom) around the centre.</summary>
        public Point FromLatLngToLocal(PointLatLng p)
        {
            double olcek = 256 * Math.Pow(2, Zoom);
            (double x, double y) Dunya(PointLatLng q)
            {
                double sin = Math.Sin(q.Lat * Math.PI / 180);
                return ((q.Lng + 180) / 360 * olcek, (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * olcek);
            }
            var m = Dunya(Position);
            var n = Dunya(p);
            return new Point((int)Math.Round(Width / 2.0 + n.x - m.x), (int)Math.Round(Height / 2.0 + n.y - m.y));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the EmptyTileColor background is painted and MapProvider is never read, unlike
            // GMap.NET, which draws map tiles from the provider.
            e.Graphics.Clear(EmptyTileColor);
            if (!MarkersEnabled) return;
            using var firca = new SolidBrush(Color.Red);
            foreach (var o in Overlays)
                foreach (var m in o.Markers)
                {
                    var p = FromLatLngToLocal(m.Position);
                    // Every marker is drawn as the same red 10-pixel circle centred on its point,
                    // whatever its GMarkerGoogleType, whereas GMap.NET draws each marker's own
                    // image.
                    e.Graphics.FillEllipse(firca, p.X - 5, p.Y - 5, 10, 10);
                }
        }
    }
}

namespace GMap.NET.WindowsForms.Markers
{
    public enum GMarkerGoogleType { red_pushpin, blue_pushpin, green_pushpin, red_dot, blue_dot, green_dot }

    public class GMarkerGoogle : GMapMarker
    {
        public GMarkerGoogle(PointLatLng p, GMarkerGoogleType type) : base(p) { Type = type; }
        public GMarkerGoogleType Type { get; }
    }
}
