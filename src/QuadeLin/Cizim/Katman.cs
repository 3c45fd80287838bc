/*
 * Names the seven layers that sheet drawing uses, as fixed strings.
 */
namespace QuadeLin.Cizim;

/// <summary>Pafta çiziminde kullanılan katman adları.</summary>
public static class Katman
{
    public const string Cerceve = "PAFTA-CERCEVE";
    public const string Antet = "PAFTA-ANTET";
    public const string Yazi = "PAFTA-YAZI";
    public const string Olcu = "PAFTA-OLCU";
    public const string Aks = "PAFTA-AKS";
    public const string Tablo = "PAFTA-TABLO";
    public const string Not = "PAFTA-NOT";

    /// <summary>
    /// Hepsi lists all seven names in declaration order, from the frame to the notes.
    /// </summary>
    public static IReadOnlyList<string> Hepsi { get; } = new[] { Cerceve, Antet, Yazi, Olcu, Aks, Tablo, Not };
}
