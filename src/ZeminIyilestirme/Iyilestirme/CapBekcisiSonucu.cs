/*
 * Holds one jet grout diameter rule's outcome. CapBekcisiKoprusu reads its rule number, status,
 * message, selected diameter and per-layer rows to build its finding.
 */
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Iyilestirme;

public sealed class CapBekcisiSonucu
{
    public int KuralNo { get; set; }
    public JetSistemi Sistem { get; set; }
    public double SecilenCapCm { get; set; }
    public CapBekcisiDurumu Durum { get; set; }
    public double EnKucukUlasilabilirCm { get; set; }
    public string KritikTabaka { get; set; } = string.Empty;
    public double KritikUstKotM { get; set; }
    public double KritikAltKotM { get; set; }
    public double KritikN { get; set; }
    /// <summary>
    /// CapBekcisiKoprusu flags a tuple as a risky row when its UlasilabilirCm falls below
    /// SecilenCapCm.
    /// </summary>
    public List<(string Tabaka, double UstKotM, double AltKotM, double N, double UlasilabilirCm)> Satirlar { get; } = [];
    public string Mesaj { get; set; } = string.Empty;
}
