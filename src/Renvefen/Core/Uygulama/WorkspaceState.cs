/*
 * Holds the whole editing state: drawn segments, the region graph built from them, region
 * assignments, materials, loads, analysis inputs and the undo/redo stacks. Segments are the source
 * of truth. Each edit to them pushes an undo snapshot first, then changes the list, marks the
 * state dirty and calls RebuildRegions. RebuildRegions rebuilds the graph from Boundary-role lines
 * and carries earlier region assignments over to the new regions. Selection indices are reset when
 * the graph is rebuilt, since they refer to the old one.
 */
using System.Text.Json;
using QuadeLin.Ortak;
using Renvefen.Core;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Uygulamanın merkezi durumu: çizim, bölgeler, atamalar, malzemeler, analiz ayarları ve
/// geri alma geçmişi.
/// </summary>
/// <remarks>
/// Geri alma: her değiştiren işlemden önce <see cref="PushUndo"/> çağrılır. Yığın 50 düzeyle sınırlıdır.
/// </remarks>
public sealed partial class WorkspaceState : ITasarimYonetmeligiSahibi
{
    /// <summary>
    /// Both stacks keep their top at the end of the list; PushUndo trims the oldest entry at index
    /// 0.
    /// </summary>
    private readonly List<WorkspaceSnapshot> undo = new List<WorkspaceSnapshot>();
    private readonly List<WorkspaceSnapshot> redo = new List<WorkspaceSnapshot>();
    private readonly List<DrawingSegment> drawingSegments = new List<DrawingSegment>();
    private readonly List<SoilLayer> materials = new List<SoilLayer>();
    private readonly List<Anchor> anchors = new List<Anchor>();
    private readonly List<Surcharge> lineLoads = new List<Surcharge>();
    private readonly ReportProjectInfo report = new ReportProjectInfo();
    private readonly List<ReportPhoto> reportPhotos = new List<ReportPhoto>();
    private readonly SensitivitySettings sensitivity = new SensitivitySettings();
    /// <summary>
    /// OpenEnds and gaps are refreshed only by RebuildRegions.
    /// </summary>
    private IReadOnlyList<Pt> openEnds = Array.Empty<Pt>();
    private IReadOnlyList<(Pt p, Pt q, double d)> gaps = Array.Empty<(Pt, Pt, double)>();
    private EditMode mode;
    /// <summary>
    /// -1 means no brush material; PaintRegion refuses any index outside Materials.
    /// </summary>
    private int selectedMaterialIndex = -1;
    private RenvefenGosterilenDurum gosterilenDurum;
    private bool raporDurumYuzeyleriTekSekil;
    private Region? selectedRegion;
    /// <summary>
    /// Both node and segment selection use -1 for none.
    /// </summary>
    private int selectedNode = -1;
    private int selectedSegment = -1;
    private readonly PolylineDraft draft = new PolylineDraft();
    private readonly SeismicParameters seismic = new SeismicParameters();
    private readonly AnalysisSettings settings = new AnalysisSettings();
    private RenvefenKaplamaGirdisi kaplama = new RenvefenKaplamaGirdisi();
    private readonly List<RenvefenAsama> asamalar = new List<RenvefenAsama>();
    private GeriAnalizSonucu? geriAnaliz;
    private readonly SearchSettings search = new SearchSettings
    {
        GleKabulEdilebilirlik = true,
        GleMakullukAltCarpan = 0.8,
        GlePoligonalBantAlt = 0.25,
        RenvefenUyarilari = true,
    };
    /// <summary>
    /// Default value copied into WaterTable.WaterUnitWeight by BuildModel.
    /// </summary>
    private double waterUnitWeight = 9.807;
    private BoslukSuyuAgi? sizmaUAlani;
    private bool sizmaUAlaniniKullan;
    private string zeminCivisiGirdisiJson = string.Empty;
    private ZeminCivisiAyarlari zeminCivisiAyarlari = new ZeminCivisiAyarlari();
    private SlopeWizardSpec? sihirbazGirdisi;
    private PlaxisAktarimAyarlari plaxisAyarlari = new PlaxisAktarimAyarlari();
    private List<Pt>? sihirbazZemini;
    private PlanKesitKaynagi planKaynagi;
    private double planKuzeyAcisi;
    private bool isDirty;
    private string statusMessage = string.Empty;
    /// <summary>
    /// Both lists are cleared and refilled by each BuildModel call.
    /// </summary>
    private readonly List<string> buildWarnings = new List<string>();
    private readonly List<string> yapiYukUyarilari = new List<string>();

    string ITasarimYonetmeligiSahibi.YonetmelikKapsami => baa.bdm.amV();
    string ITasarimYonetmeligiSahibi.TasarimYonetmeligi => GenelTasarimYonetmeligi;

    /// <summary>Geçerli çizim çizgileri (DXF'ten gelenler dahil).</summary>
    public List<DrawingSegment> Segments => drawingSegments;
    public List<SoilLayer> Materials => materials;
    public List<Anchor> Anchors => anchors;
    public List<Surcharge> LineLoads => lineLoads;
    public ReportProjectInfo Report => report;
    public List<ReportPhoto> ReportPhotos => reportPhotos;
    public SensitivitySettings Sensitivity => sensitivity;

    /// <summary>Sınır çizgilerinden son kurulan topoloji grafı.</summary>
    public GeometryGraph? Graph { get; private set; }
    /// <summary>
    /// Yields an empty list instead of null when there is no graph.
    /// </summary>
    public IReadOnlyList<Region> Regions => Graph?.Regions ?? Array.Empty<Region>();
    public IReadOnlyList<Pt> OpenEnds
    {
        get => openEnds;
        private set => openEnds = value;
    }
    public IReadOnlyList<(Pt p, Pt q, double d)> Gaps
    {
        get => gaps;
        private set => gaps = value;
    }

    public EditMode Mode
    {
        get => mode;
        set => mode = value;
    }

    /// <summary>Aktif (fırça) malzeme indeksi; -1 = yok.</summary>
    public int SelectedMaterialIndex
    {
        get => selectedMaterialIndex;
        set => selectedMaterialIndex = value;
    }

    public RenvefenGosterilenDurum GosterilenDurum
    {
        get => gosterilenDurum;
        set => gosterilenDurum = value;
    }

    public bool RaporDurumYuzeyleriTekSekil
    {
        get => raporDurumYuzeyleriTekSekil;
        set => raporDurumYuzeyleriTekSekil = value;
    }

    public Region? SelectedRegion
    {
        get => selectedRegion;
        set => selectedRegion = value;
    }

    public int SelectedNode
    {
        get => selectedNode;
        set => selectedNode = value;
    }

    public int SelectedSegment
    {
        get => selectedSegment;
        set => selectedSegment = value;
    }

    public PolylineDraft Draft => draft;

    public SeismicParameters Seismic => seismic;
    public AnalysisSettings Settings => settings;
    public RenvefenKaplamaGirdisi Kaplama
    {
        get => kaplama;
        set => kaplama = value;
    }
    public List<RenvefenAsama> Asamalar => asamalar;
    public GeriAnalizSonucu? GeriAnaliz
    {
        get => geriAnaliz;
        set => geriAnaliz = value;
    }

    public SearchSettings Search => search;
    public double WaterUnitWeight
    {
        get => waterUnitWeight;
        set => waterUnitWeight = value;
    }
    public BoslukSuyuAgi? SizmaUAlani
    {
        get => sizmaUAlani;
        set => sizmaUAlani = value;
    }
    public bool SizmaUAlaniniKullan
    {
        get => sizmaUAlaniniKullan;
        set => sizmaUAlaniniKullan = value;
    }

    public string ZeminCivisiGirdisiJson
    {
        get => zeminCivisiGirdisiJson;
        set => zeminCivisiGirdisiJson = value;
    }
    public ZeminCivisiAyarlari ZeminCivisiAyarlari
    {
        get => zeminCivisiAyarlari;
        set => zeminCivisiAyarlari = value;
    }

    public SlopeWizardSpec? SihirbazGirdisi
    {
        get => sihirbazGirdisi;
        set => sihirbazGirdisi = value;
    }

    public PlaxisAktarimAyarlari PlaxisAyarlari
    {
        get => plaxisAyarlari;
        set => plaxisAyarlari = value;
    }

    public List<Pt>? SihirbazZemini
    {
        get => sihirbazZemini;
        set => sihirbazZemini = value;
    }
    public PlanKesitKaynagi PlanKaynagi
    {
        get => planKaynagi;
        set => planKaynagi = value;
    }
    public double PlanKuzeyAcisi
    {
        get => planKuzeyAcisi;
        set => planKuzeyAcisi = value;
    }

    public string GenelTasarimYonetmeligi => GenelYonetmelikKimligi(Settings.Basis);

    /// <summary>
    /// PartialFactors maps to one identifier; every other basis maps to the other.
    /// </summary>
    public static string GenelYonetmelikKimligi(DesignBasis esas) =>
        esas == DesignBasis.PartialFactors ? baa.bdm.vs() : baa.bdm.amv();

    public bool IsDirty
    {
        get => isDirty;
        set => isDirty = value;
    }
    public string StatusMessage
    {
        get => statusMessage;
        set => statusMessage = value;
    }

    public int UndoCount => undo.Count;
    public int RedoCount => redo.Count;

    // ------------------------------------------------------------------ çizim

    /// <summary>DXF segmentlerini birim ölçeği ve konum kaydırmasıyla ekler.</summary>
    public void AddFromDxf(IEnumerable<DxfSegment> segments, double unitScale, double offsetX, double offsetY)
    {
        // The snapshot is taken before any line is added, so one undo removes the whole import.
        PushUndo(baa.bdm.amW());
        foreach (DxfSegment d in segments)
        {
            // Scale applies before offset. For example, x=1500, scale 0.001 and offsetX 10 gives
            // 11.5. Every imported line becomes a Boundary line marked fromDxf.
            Segments.Add(new DrawingSegment(
                d.X1 * unitScale + offsetX, d.Y1 * unitScale + offsetY,
                d.X2 * unitScale + offsetX, d.Y2 * unitScale + offsetY,
                SegmentRole.Boundary, fromDxf: true));
        }
        IsDirty = true;
        RebuildRegions();
    }

    /// <summary>Fare ile çizilen çizgileri ekler; sıfır uzunluklu ve zaten var olan çizgileri atlar, atlananların sayısını döndürür.</summary>
    public int AddSegments(IEnumerable<DrawingSegment> segments, string description = "Cizim", double tolerance = 1e-6)
    {
        // The undo snapshot is pushed even if every line turns out to be skipped.
        PushUndo(description);
        int skipped = 0;
        foreach (DrawingSegment s in segments)
        {
            if (s.Length <= tolerance)
            {
                skipped++;
                continue;
            }
            // Segments grows inside this loop, so a duplicate within the same batch is also caught
            // against its earlier copy.
            bool overlaps = Segments.Any(e => Overlaps(e, s, tolerance));
            if (overlaps)
            {
                skipped++;
                continue;
            }
            Segments.Add(s);
        }
        IsDirty = true;
        RebuildRegions();
        return skipped;
    }

    /// <summary>
    /// Two lines match when all four coordinates agree within tol, in either direction, so A→B
    /// equals B→A.
    /// </summary>
    private static bool Overlaps(DrawingSegment a, DrawingSegment b, double tol)
    {
        bool same = Math.Abs(a.X1 - b.X1) <= tol && Math.Abs(a.Y1 - b.Y1) <= tol
            && Math.Abs(a.X2 - b.X2) <= tol && Math.Abs(a.Y2 - b.Y2) <= tol;
        bool reverse = Math.Abs(a.X1 - b.X2) <= tol && Math.Abs(a.Y1 - b.Y2) <= tol
            && Math.Abs(a.X2 - b.X1) <= tol && Math.Abs(a.Y2 - b.Y1) <= tol;
        return same || reverse;
    }

    /// <summary>Çakışan/ters çakışan yinelenen segmentleri siler; sayısını döndürür.</summary>
    public int RemoveDuplicateSegments(double tolerance = 1e-6)
    {
        PushUndo(baa.bdm.amw());
        var keep = new List<DrawingSegment>();
        int removed = 0;
        foreach (DrawingSegment s in Segments)
        {
            // The first occurrence is kept; later copies and near-zero-length lines are dropped.
            if (s.Length <= tolerance || keep.Any(k => Overlaps(k, s, tolerance)))
            {
                removed++;
                continue;
            }
            keep.Add(s);
        }
        // The list is replaced and regions rebuilt only when something was removed.
        if (removed > 0)
        {
            Segments.Clear();
            Segments.AddRange(keep);
            IsDirty = true;
            RebuildRegions();
        }
        return removed;
    }

    public void DeleteSegment(int index)
    {
        // Out-of-range indices return without pushing an undo entry.
        if (index < 0 || index >= Segments.Count)
        {
            return;
        }
        PushUndo(baa.bdm.amX());
        Segments.RemoveAt(index);
        SelectedSegment = -1;
        IsDirty = true;
        RebuildRegions();
    }

    public void DeleteSegments(IEnumerable<int> indices, string description = "Cizgileri sil")
    {
        // Invalid and repeated indices are removed first, so an empty result leaves no undo entry.
        var list = indices.Where(i => IsValidSegmentIndex(i)).Distinct().ToList();
        if (list.Count == 0)
        {
            return;
        }
        // Sorted ascending and removed from the highest index down, so earlier removals don't
        // shift pending ones. For example, [2,5] removes 5, then 2.
        list.Sort();
        PushUndo(description);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            Segments.RemoveAt(list[i]);
        }
        SelectedSegment = -1;
        IsDirty = true;
        RebuildRegions();
    }

    private bool IsValidSegmentIndex(int index)
    {
        return index >= 0 && index < Segments.Count;
    }

    /// <summary>Seçili çizgilerin rolünü değiştirir.</summary>
    public void SetRole(IEnumerable<int> indices, SegmentRole role, string description)
    {
        PushUndo(description);
        foreach (int i in indices)
        {
            // Invalid indices are skipped silently. The rebuild is needed because only Boundary
            // lines enter the graph.
            if (i >= 0 && i < Segments.Count)
            {
                Segments[i].Role = role;
            }
        }
        IsDirty = true;
        RebuildRegions();
    }

    /// <summary>
    /// Topoloji grafını sınır çizgilerinden yeniden kurar; kapanmamış uçları ve boşlukları kaydeder.
    /// </summary>
    public void RebuildRegions(double snapTolerance = 1e-4, double gapReportTolerance = 0.5)
    {
        // The old regions are captured before Graph is replaced, so their assignments can be
        // transferred afterwards.
        var previousRegions = Graph?.Regions.ToList() ?? new List<Region>();
        List<DxfSegment> boundary = Segments
            .Where(s => s.Role == SegmentRole.Boundary && s.Length > 1e-9)
            .Select(s => s.ToDxf())
            .ToList();
        // With fewer than three boundary lines no graph is built, and the open-end and gap reports
        // are cleared.
        if (boundary.Count < 3)
        {
            Graph = null;
            OpenEnds = Array.Empty<Pt>();
            Gaps = Array.Empty<(Pt p, Pt q, double d)>();
            return;
        }
        RegionBuildResult r = RegionBuilder.Build(boundary,
            new RegionBuildOptions { SnapTolerance = snapTolerance, GapReportTolerance = gapReportTolerance });
        OpenEnds = r.OpenEnds;
        Gaps = r.Gaps;
        Graph = r.Graph;
        // The old region and node references would point into the discarded graph.
        SelectedRegion = null;
        SelectedNode = -1;
        if (Graph != null && previousRegions.Count > 0)
        {
            Graph.TransferAssignmentsFrom(previousRegions);
        }
    }

    // ------------------------------------------------------------------ atama

    public void AssignRegion(Region region, RegionKind kind, int materialIndex, double surchargePressure = 0.0)
    {
        // An assignment doesn't change topology, so no rebuild follows.
        PushUndo(baa.bdm.amx());
        region.Kind = kind;
        region.MaterialIndex = materialIndex;
        region.SurchargePressure = surchargePressure;
        IsDirty = true;
    }

    /// <summary>Etkin malzemeyi bu noktadaki bölgeye uygular (tuval fırçası).</summary>
    public bool PaintRegion(double x, double y)
    {
        // Painting needs a graph and a brush index that is valid in Materials.
        if (Graph == null || SelectedMaterialIndex < 0 || SelectedMaterialIndex >= Materials.Count)
        {
            return false;
        }
        Region? region = Graph.RegionAt(x, y);
        if (region == null)
        {
            return false;
        }
        // RetainingStructure materials become rigid blocks and Building materials become
        // structures; all others are soil.
        RegionKind kind = Materials[SelectedMaterialIndex].Kind switch
        {
            MaterialKind.RetainingStructure => RegionKind.RigidBlock,
            MaterialKind.Building => RegionKind.Structure,
            _ => RegionKind.Soil,
        };
        AssignRegion(region, kind, SelectedMaterialIndex);
        return true;
    }

    // ------------------------------------------------------------------ düzenleme

    /// <summary>Seçili çizgiyi bir ucundan uzatır.</summary>
    public void ExtendSegment(int index, bool movedEnd, double x, double y)
    {
        if (index < 0 || index >= Segments.Count)
        {
            return;
        }
        PushUndo(baa.bdm.amY());
        DrawingSegment s = Segments[index];
        // movedEnd true replaces the (X2,Y2) end. The rebuilt line gets the Boundary role whatever
        // its previous role was.
        Segments[index] = movedEnd
            ? new DrawingSegment(s.X1, s.Y1, x, y, SegmentRole.Boundary)
            : new DrawingSegment(x, y, s.X2, s.Y2, SegmentRole.Boundary);
        RebuildRegions();
        IsDirty = true;
    }

    /// <summary>Bir graf düğümünü sürükleyerek taşır.</summary>
    public bool MoveNode(int nodeIndex, double x, double y, bool pushUndo = true)
    {
        if (Graph == null || nodeIndex < 0 || nodeIndex >= Graph.Nodes.Count)
        {
            return false;
        }
        // With pushUndo false, no snapshot is stored for this move.
        if (pushUndo)
        {
            PushUndo(baa.bdm.amy());
        }
        // The old position is read before Graph.MoveNode so matching segment ends can still be
        // found.
        Pt old = Graph.Nodes[nodeIndex];
        Graph.MoveNode(nodeIndex, x, y);
        // Bu düğüme denk tüm çizim uçları birlikte taşınır (kenarlar bağlantılı kalsın).
        foreach (DrawingSegment s in Segments)
        {
            // Each end is matched independently within 1e-7 per coordinate. No RebuildRegions
            // follows; the graph node is moved in place.
            if (Math.Abs(s.X1 - old.X) < 1e-7 && Math.Abs(s.Y1 - old.Y) < 1e-7)
            {
                s.X1 = x;
                s.Y1 = y;
            }
            if (Math.Abs(s.X2 - old.X) < 1e-7 && Math.Abs(s.Y2 - old.Y) < 1e-7)
            {
                s.X2 = x;
                s.Y2 = y;
            }
        }
        IsDirty = true;
        return true;
    }
}
