/*
 * Per-quantity unit switches, all starting true, with a copy method so a caller can edit one set
 * without changing another.
 */
namespace ZeminIyilestirme.Birim;

public sealed class BirimTercihleri
{
    private bool capVeAralikCm = true;
    private bool dayanimMpa = true;
    private bool kohezyonTonM2 = true;
    private bool agirlikTonM3 = true;
    private bool basincBar = true;

    public bool CapVeAralikCm { get => capVeAralikCm; set => capVeAralikCm = value; }
    public bool DayanimMpa { get => dayanimMpa; set => dayanimMpa = value; }
    public bool KohezyonTonM2 { get => kohezyonTonM2; set => kohezyonTonM2 = value; }
    public bool AgirlikTonM3 { get => agirlikTonM3; set => agirlikTonM3 = value; }
    public bool BasincBar { get => basincBar; set => basincBar = value; }

    /// <summary>
    /// A shallow MemberwiseClone is enough because every field is a bool, so changes to the copy
    /// never reach the original.
    /// </summary>
    public BirimTercihleri Kopyala() => (BirimTercihleri)MemberwiseClone();
}
