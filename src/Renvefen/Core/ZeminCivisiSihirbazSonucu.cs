/*
 * Carries the wizard's output: a base slope model, a nail wall, notes and errors, valid when no
 * errors are recorded.
 */
namespace Renvefen.Core;

public sealed class ZeminCivisiSihirbazSonucu
{
    public SlopeModel Taban { get; init; } = new SlopeModel();
    public ZeminCivisiDuvari Duvar { get; init; } = new ZeminCivisiDuvari();
    public List<string> Notlar { get; } = new();
    public List<string> Hatalar { get; } = new();
    public bool Gecerli => Hatalar.Count == 0;
}
