/*
 * Plain data holders for one report: photos referenced by disk path, the project header block, one
 * row per analysis case, one per critical slip mechanism and one per method-table line.
 * ReportProjectInfo.CopyFrom lets several report contents carry the same header, which is how
 * KademeliRaporHazirla gives every stage report the caller's revision, date and company. Photo
 * checks read the file system on every access, so they reflect the disk at the moment they are
 * called.
 */
namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Rapor icindeki tek bir fotograf. Dosya diskte saklanir, yalnizca yolu tutulur.
    /// </summary>
    public sealed class ReportPhoto
    {
        /// <summary>Tam disk yolu.</summary>
        public string Path { get; set; } = string.Empty;

        /// <summary>Fotografin altindaki aciklama.</summary>
        public string Caption { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to Appendix, so a photo whose section is never set is listed under the appendix
        /// heading.
        /// </summary>
        public ReportSection Section { get; set; } = ReportSection.Appendix;

        public int Order { get; set; }

        /// <summary>Sayfa genisligine gore yuzde olarak gorsel genisligi.</summary>
        public int WidthPercent { get; set; } = 80;

        /// <summary>
        /// The length test runs first, so an empty path gives false without a file-system call; a
        /// non-empty path is checked on disk each time the property is read.
        /// </summary>
        public bool Exists => Path.Length > 0 && File.Exists(Path);

        /// <summary>
        /// The type is written out in full because the Path property hides System.IO.Path here; for
        /// a stored path such as "C:\foto\a.jpg" this gives "a.jpg", and an empty path gives an
        /// empty string.
        /// </summary>
        public string FileName => Path.Length == 0 ? string.Empty : System.IO.Path.GetFileName(Path);
    }

    /// <summary>
    /// Rapor basligindaki proje bilgileri.
    /// </summary>
    public sealed class ReportProjectInfo
    {
        public string ProjectName { get; set; } = string.Empty;

        public string ProjectNumber { get; set; } = string.Empty;

        public string Client { get; set; } = string.Empty;

        public string Location { get; set; } = string.Empty;

        public string Parcel { get; set; } = string.Empty;

        public string SectionName { get; set; } = string.Empty;

        public string PreparedBy { get; set; } = string.Empty;

        public string CheckedBy { get; set; } = string.Empty;

        public string Company { get; set; } = string.Empty;

        /// <summary>
        /// Set to the local clock when the object is constructed, not when the report is written.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Now;

        public string Revision { get; set; } = R.Pick("Preliminary", "Ilk");

        public string Scope { get; set; } = string.Empty;

        public string Assessment { get; set; } = string.Empty;

        /// <summary>"Soil data source / reference report" — bir rapor satiri.</summary>
        public string SoilReportReference { get; set; } = string.Empty;

        /// <summary>
        /// Not copied by CopyFrom, so a target instance keeps its own value of this flag.
        /// </summary>
        public bool GrGorselOnerisiYapildi { get; set; }

        /// <summary>İçerik ile üst bilgiyi ortak tut (kademeli rapor, tek analizli kısa yolu).</summary>
        public void CopyFrom(ReportProjectInfo other)
        {
            // Each of the other header properties is overwritten from the source; strings are
            // assigned by reference, which is harmless because strings are immutable.
            ProjectName = other.ProjectName;
            Client = other.Client;
            Location = other.Location;
            Parcel = other.Parcel;
            ProjectNumber = other.ProjectNumber;
            SectionName = other.SectionName;
            Revision = other.Revision;
            Company = other.Company;
            PreparedBy = other.PreparedBy;
            CheckedBy = other.CheckedBy;
            SoilReportReference = other.SoilReportReference;
            Scope = other.Scope;
            Assessment = other.Assessment;
            Date = other.Date;
        }
    }

    /// <summary>Bir analiz vakasinin rapor gorunumu.</summary>
    public sealed class ReportCaseResult
    {
        public string Name { get; init; } = string.Empty;

        public AnalysisCase Case { get; init; }

        public double FactorOfSafety { get; init; }

        public double RequiredFactor { get; init; }

        /// <summary>
        /// Uses &gt;=, so a factor exactly equal to the requirement passes, e.g. 1.50 against 1.50
        /// gives true; a NaN factor always gives false.
        /// </summary>
        public bool Passed => FactorOfSafety >= RequiredFactor;

        public SurfaceGenerator Generator { get; init; }

        public double XEntry { get; init; }

        public double XExit { get; init; }

        public double MaxDepth { get; init; }

        public int SliceCount { get; init; }

        public bool IsPolygonal { get; init; }
    }

    /// <summary>Bulunan bir kritik kayma yuzeyi — satir.</summary>
    public sealed class ReportMechanism
    {
        public SurfaceGenerator Generator { get; init; }

        public string Name { get; init; } = string.Empty;

        public string Description { get; init; } = string.Empty;

        public int SurfaceCount { get; init; }

        public double MinimumFactor { get; init; }

        public double XEntry { get; init; }

        public double XExit { get; init; }

        public double MaxDepth { get; init; }

        public bool IsPolygonal { get; init; }

        /// <summary>
        /// Settable after construction, unlike the init-only members, so the figure path can be
        /// filled in once the image has been written.
        /// </summary>
        public string FigurePath { get; set; } = string.Empty;

        /// <summary>Vakanin en dusuk guvenlik sayisini veren mekanizma mi.</summary>
        public bool IsGoverning { get; init; }
    }

    /// <summary>Vakanin yontem tablosundaki bir satir.</summary>
    public sealed class ReportMethodRow
    {
        public string Method { get; init; } = string.Empty;

        public LimitEquilibriumMethod? Key { get; init; }

        public double FactorOfSafety { get; init; }

        public string Note { get; init; } = string.Empty;

        public string Equilibrium { get; init; } = string.Empty;

        /// <summary>Bilgilendirme satiri.</summary>
        public bool Info { get; init; }
    }
}
