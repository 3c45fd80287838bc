namespace VeriRaporu.Rapor;

/// <summary>Bir aralığa conditional-formatting veri çubuğu.</summary>
public sealed record VeriCubugu(
    int Satir1, int Sutun,
    int Satir2,
    double En,
    double EnCok,
    string Renk,
    bool DegerGoster);
