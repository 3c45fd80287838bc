using QuadeLin.Ortak;

namespace Renvefen.Core.Uygulama;

/// <summary>Raporun veri modeli.</summary>
public sealed class ReportContent
{
    public ReportProjectInfo Info { get; set; } = new();
    /// <summary>Rapordaki fotoğraflar; sırası bölüm etiketine ve <see cref="ReportPhoto.Order"/> değerine göre.</summary>
    public List<ReportPhoto> Photos { get; } = new();
    public List<RenvefenAsama> Asamalar { get; } = new();
    public List<ReportCaseResult> Cases { get; } = new();
    public List<ReportMethodRow> Methods { get; } = new();
    public string MethodsExplanation { get; set; } = string.Empty;
    public string CohesionTermWarning { get; set; } = string.Empty;
    /// <summary>En düşük faktörlü (şev dibi) yüzeyin Fs'i; bulunamadıysa NaN.</summary>
    public double ToeFailureFactor { get; set; } = double.NaN;
    /// <summary>En düşük faktörlü dairesel (genel) yüzeyin Fs'i; bulunamadıysa NaN.</summary>
    public double GlobalFailureFactor { get; set; } = double.NaN;
    public string WaterFigurePath { get; set; } = string.Empty;
    public SensitivityResult? Sensitivity { get; set; }
    public GeriAnalizSonucu? GeriAnaliz { get; set; }
    public int ToeSurfaceCount { get; set; }
    public int GlobalSurfaceCount { get; set; }
    public List<ReportMechanism> Mechanisms { get; } = new();
    public SolverChoice Solver { get; set; }
    public LimitEquilibriumMethod? SelectedMethod { get; set; }
    /// <summary>Seçilen yöntemin <see cref="Methods"/> içindeki Fs'i; yöntem seçilmediyse ya da bulunamadıysa NaN.</summary>
    public double SelectedMethodFactor { get {
        if (SelectedMethod is not { } m) { return double.NaN; }
        // If several rows share the key, the first row's factor is used.
        return Methods.FirstOrDefault(r => r.Key == m)?.FactorOfSafety ?? double.NaN; } }
    public string OverviewFigurePath { get; set; } = string.Empty;
    public List<RenvefenDurumYuzeyi> DurumYuzeyleri { get; } = new();
    public Dictionary<string, string> CaseFigures { get; } = new();
    public Dictionary<string, CircleResult> CaseDetails { get; } = new();
    public string SectionSvg { get; set; } = string.Empty;
    public CircleResult? CriticalDetail { get; set; }
    public SlopeModel? Model { get; set; }
    public List<(string Anahtar, string Deger)> SearchSummary { get; } = new();
    public List<string> Notes { get; } = new();
    public List<string> KaplamaSatirlari { get; } = new();
    public List<string> SaglanmayanTahkikler { get; } = new();

    /// <summary>Yalnız <see cref="ReportPhoto.Exists"/> olanlar; bölüm içinde <see cref="ReportPhoto.Order"/>
    /// sırasında.</summary>
    public IEnumerable<ReportPhoto> PhotosOf(ReportSection section) =>
        Photos.Where(photo => photo.Section == section && photo.Exists).OrderBy(photo => photo.Order);

    /// <summary>Numaralandırma, rapordaki sıra ile aynı: önce <see cref="ReportSectionNames.All"/> sırası, sonra
    /// bölüm içi <see cref="ReportPhoto.Order"/> — bkz. <see cref="PhotosOf"/>.</summary>
    public Dictionary<ReportPhoto, int> NumberPhotos()
    {
        var numbers = new Dictionary<ReportPhoto, int>();
        // Photo numbers start at 1.
        var next = 1;
        foreach (var section in ReportSectionNames.All)
        {
            foreach (var photo in PhotosOf(section))
            {
                // Numbering runs on across sections rather than restarting. Photos that do not
                // exist, or whose section is not in ReportSectionNames.All, get no number and do
                // not use one up.
                numbers[photo] = next++;
            }
        }

        return numbers;
    }
}

/// <summary>Çok dilli tek metin: dil İngilizce seçiliyse İngilizcesi (boşsa Türkçesi), değilse Türkçesi
/// gösterilir (bkz. <see cref="AppLanguage"/>).</summary>
public readonly record struct Rt(string Tr, string En)
{
    /// <summary>
    /// The language option is read on each call rather than stored in the value, so one Rt can show
    /// either language over its lifetime.
    /// </summary>
    public override string ToString() => AppOptions.Language == AppLanguage.English ? OrtakDil.EnVeyaHedef(Tr, En) : Tr;

    /// <summary>
    /// The language is read when the conversion happens. A string taken earlier keeps that language
    /// after the user switches.
    /// </summary>
    public static implicit operator string(Rt text) => text.ToString();

    /// <summary>
    /// Like the conversion, this reads the current language on every access, so it is not cached.
    /// </summary>
    public string S => ToString();
}
