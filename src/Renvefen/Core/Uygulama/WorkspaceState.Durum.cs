namespace Renvefen.Core.Uygulama;

/// <summary>
/// Çalışma alanının oturum durumu: ad, dosya yolu, son hesap ve arama sonucu, düzenleme sayaçları,
/// deprem durum anahtarları ve not panosu. Girdi damgası (<see cref="RenvefenGirdiDamgasi"/>) bu
/// alanları girdi saymaz.
/// </summary>
public sealed partial class WorkspaceState
{
    public string Name { get; set; } = string.Empty;
    public string LoadPath { get; set; } = string.Empty;
    /// <summary>Son hesabın metin çıktısı.</summary>
    public string CalculationText { get; set; } = string.Empty;
    /// <summary>Son hesabın kimliği; hesap yoksa null.</summary>
    public Guid? CalculationId { get; set; }
    /// <summary>Son hesabın sonucu (yük durumu → arama sonucu).</summary>
    public Dictionary<AnalysisCase, SearchResult>? Result { get; set; }
    /// <summary>Gösterilen arama sonucu.</summary>
    public SearchResult? SearchResult { get; set; }
    public bool HasResults => Result is { Count: > 0 } || SearchResult != null;
    public bool IsSolved => HasResults && CalculationId.HasValue;
    /// <summary>Deplasman hesabı için referans derinlik; verilmemişse null.</summary>
    public double? DeflectionDatumDepth { get; set; }
    public int WorkspaceEditCount { get; set; }
    public int WorkspaceResultsEditCount { get; set; }
    public bool LastMutationWasResultInvalidating { get; set; }
    public int? RestoredMutationToken { get; set; }
    public string SeismicStatusKey { get; set; } = string.Empty;
    public string SeismicWarningKey { get; set; } = string.Empty;
    public string BoardPath { get; set; } = string.Empty;
    public bool HasBoardPath => !string.IsNullOrWhiteSpace(BoardPath);
    public string BoardText { get; set; } = string.Empty;
    public bool HasBoard => !string.IsNullOrWhiteSpace(BoardText);
}
