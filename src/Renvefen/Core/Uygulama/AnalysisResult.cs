namespace Renvefen.Core.Uygulama;

/// <summary>
/// Kayıtlı analiz sonucunun girdi damgasında karşılaştırılan alanları. Sonuç tabloları eksiksiz
/// kaydedildiyse <see cref="TablesComplete"/> doğrudur.
/// </summary>
public sealed class AnalysisResult
{
    public bool TablesComplete { get; set; }
}
