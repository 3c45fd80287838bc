/*
 * Denetlenmedi is 0, so default(UygunlukDurumu) and any unset field read as it.
 */
namespace ZeminIyilestirme.Iyilestirme;

public enum UygunlukDurumu
{
    /// <summary>Denetlenmedi.</summary>
    Denetlenmedi = 0,
    Uygun = 1,
    Sinirda = 2,
    Uygunsuz = 3
}
