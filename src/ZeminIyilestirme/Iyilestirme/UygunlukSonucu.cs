/*
 * Mutable holder for a suitability status, a value N, message lines and summary text.
 */
namespace ZeminIyilestirme.Iyilestirme;

using QuadeLin.Ortak;

public sealed class UygunlukSonucu
{
    public UygunlukDurumu Durum { get; set; }
    public double N { get; set; }
    public List<string> Mesajlar { get; } = new();
    public string Ozet { get; set; } = string.Empty;
}
