/*
 * Four members, implicitly numbered 0 to 3, so Karelaj is the default value.
 */
namespace ZeminIyilestirme.Domain;

/// <summary>Kolon yerleşim şablonu.</summary>
public enum YerlesimTipi
{
    Karelaj,
    Ucgenleme,
    EnjeksiyonKademeli,
    KutuCevreleyici
}
