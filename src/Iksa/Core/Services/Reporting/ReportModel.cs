using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Reporting;

/// <summary>
/// The semantic calculation report: title, subtitle and an ordered list of blocks that
/// <see cref="ReportDocumentWriter"/> turns into a Word document.
/// </summary>
public sealed class ReportContent
{
    public string Title { get; set; } = string.Empty;
    public string Subtitle { get; set; } = string.Empty;
    public List<ReportBlock> Blocks { get; } = new();

    public int HeadingCount => Blocks.Count(b => b.Kind is BlockKind.Heading1 or BlockKind.Heading2 or BlockKind.Heading3);
    public int TableCount => Blocks.Count(b => b.Kind == BlockKind.Table);
    public int ImageCount => Blocks.Count(b => b.Kind == BlockKind.Image && b.Image is not null);

    /// <summary>
    /// Rough page count: a cover and contents page, the explicit page breaks, about 45 text blocks
    /// or 3 tables or 2 figures per page.
    /// </summary>
    public int EstimatedPages
    {
        get
        {
            int text = Blocks.Count(b => b.Kind is not (BlockKind.Table or BlockKind.Image or BlockKind.PageBreak));
            double pages = 2 + Blocks.Count(b => b.Kind == BlockKind.PageBreak) + text / 45.0 + TableCount / 3.0 + ImageCount / 2.0;
            return (int)Math.Ceiling(pages);
        }
    }
}

/// <summary>Kind of one report block.</summary>
public enum BlockKind { Heading1, Heading2, Heading3, Paragraph, Formula, Bullet, Note, Warning, Table, Image, PageBreak }

/// <summary>One report block: a heading, paragraph, note, table, figure or page break.</summary>
public sealed class ReportBlock
{
    public BlockKind Kind { get; init; }
    public string Text { get; init; } = string.Empty;
    public string Title { get; init; } = string.Empty;
    public IReadOnlyList<string> Headers { get; init; } = System.Array.Empty<string>();
    public IReadOnlyList<IReadOnlyList<string>> Rows { get; init; } = System.Array.Empty<IReadOnlyList<string>>();
    public ReportImage? Image { get; init; }

    public static ReportBlock H1(string text) => new() { Kind = BlockKind.Heading1, Text = text ?? string.Empty };
    public static ReportBlock H2(string text) => new() { Kind = BlockKind.Heading2, Text = text ?? string.Empty };
    public static ReportBlock H3(string text) => new() { Kind = BlockKind.Heading3, Text = text ?? string.Empty };
    public static ReportBlock P(string text) => new() { Kind = BlockKind.Paragraph, Text = text ?? string.Empty };
    public static ReportBlock F(string text) => new() { Kind = BlockKind.Formula, Text = text ?? string.Empty };
    public static ReportBlock Li(string text) => new() { Kind = BlockKind.Bullet, Text = text ?? string.Empty };
    public static ReportBlock Note(string title, string text) => new() { Kind = BlockKind.Note, Title = title ?? string.Empty, Text = text ?? string.Empty };
    public static ReportBlock Warn(string title, string text) => new() { Kind = BlockKind.Warning, Title = title ?? string.Empty, Text = text ?? string.Empty };
    public static ReportBlock Table(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows, string title = "") =>
        new() { Kind = BlockKind.Table, Headers = headers ?? System.Array.Empty<string>(), Rows = rows?.ToList() ?? new List<IReadOnlyList<string>>(), Title = title ?? string.Empty };
    public static ReportBlock Figure(ReportImage image) => new() { Kind = BlockKind.Image, Image = image, Text = image?.Caption ?? string.Empty };
    public static ReportBlock Break() => new() { Kind = BlockKind.PageBreak };
}

/// <summary>A PNG (or JPEG) picture placed in the report with its key and caption.</summary>
public sealed class ReportImage
{
    public string Key { get; set; } = string.Empty;
    public string Caption { get; set; } = string.Empty;
    public byte[] Png { get; set; } = System.Array.Empty<byte>();
    public int Width { get; set; }
    public int Height { get; set; }
}

/// <summary>Which optional chapters the calculation report holds; all are on by default.</summary>
public sealed class ReportOptions
{
    public bool IncludeIdentity { get; set; } = true;
    public bool IncludeInventory { get; set; } = true;
    public bool IncludeSoil { get; set; } = true;
    public bool IncludeAssumptions { get; set; } = true;
    public bool IncludeStageResults { get; set; } = true;
    public bool IncludeChecks { get; set; } = true;
    public bool IncludeStability { get; set; } = true;
    public bool IncludeConcreteDesign { get; set; } = true;
    public bool IncludeTakeoff { get; set; } = true;
    public bool IncludeMonitoring { get; set; } = true;
    public bool IncludeAppendix { get; set; } = true;
    public bool IncludeEk2A { get; set; } = true;
    public bool IncludeMechanismFigures { get; set; } = true;
    /// <summary>Result charts drawn for each stage; empty means the default list.</summary>
    public List<string> StageResultNames { get; } = new();
}

/// <summary>
/// Draws the report's pictures (result charts, section and perspective drawings). The UI layer
/// registers its implementation in <see cref="RaporGorselBaglantisi.Cizici"/>; each member returns
/// null when it cannot draw.
/// </summary>
public interface IRaporGorselCizici
{
    ReportImage? SonucGrafigi(ProjectModel project, ShoringSection section, StageAnalysisResult stage, string resultName, string caption, string key);
    ReportImage? KesitCizimi(ProjectModel project, ShoringSection section, bool anchorZone);
    ReportImage? PerspektifCizimi(ProjectModel project, ShoringSection section);
}

/// <summary>Colour role of a diagram element (see <see cref="SemaSvg.Renk"/>).</summary>
public enum SemaRenk { Bos, Cizgi, Metin, Zemin, ZeminKoyu, Beton, Celik, Su, SuAcik, Tehlike, Vurgu, Ikincil }

/// <summary>Pen style of a diagram element (see <see cref="SemaSvg.Kalem"/>).</summary>
public enum SemaKalem { Yok, Ince, Normal, Kalin, CokKalin, Kesikli, NoktaKesik }

/// <summary>Identity of a mechanism diagram.</summary>
public enum SemaKimlik
{
    DonmeKonsol, OtelemeAnkrajli, PasifSeferberlik, ToptanGocme, TabanKabarmasi, Borulanma, Kaldirma,
    AnkrajGocmeBicimleri, EksenelTasima, EgilmeMafsal, KesmeGocmesi, KaplamaTahtasi, OturmaProfili,
    DeformasyonBicimleri, SuAkisiDuvarHareketi, KonsolDuvar, DestekliDuvar,
}
