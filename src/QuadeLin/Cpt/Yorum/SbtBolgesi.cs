namespace QuadeLin.Cpt.Yorum;

/// <summary>Zemin davranış tipi (SBT) bölge numaraları; 1–9 Robertson bölgeleridir.</summary>
public static class SbtBolgesi
{
    /// <summary>Ic türetilemedi (<see cref="YorumSatiri.SbtBolgesi"/> = 0).</summary>
    public const int VeriYetersiz = 0;
}
