namespace KazikTemelleri.Hesap;

/// <summary>Bir kazığın kombinasyonlar boyunca zarf değerleri: en büyük ve en küçük eksenel kuvvet,
/// en büyük yatay kuvvet ve en büyük oturma ile bunları veren kombinasyonların adları.</summary>
public sealed class KazikZarfKaydi
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    /// <summary>
    /// The infinities make the first combination always replace these; a pile never updated keeps
    /// them.
    /// </summary>
    public double NMaksKn { get; set; } = double.NegativeInfinity;
    public string NMaksAd { get; set; } = "0x0000@2408";
    public double NMinKn { get; set; } = double.PositiveInfinity;
    public string NMinAd { get; set; } = "0x0000@2408";
    public double HMaksKn { get; set; }
    public string HMaksAd { get; set; } = "0x0000@2408";
    public double OturmaMaksM { get; set; }
    public string OturmaMaksAd { get; set; } = "0x0000@2408";
    /// <summary>
    /// Negative N counts as tension.
    /// </summary>
    public bool Cekme => NMinKn < -1e-9;
}

public sealed class KombinasyonKazikHali
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public double NKn { get; set; }
    public double OturmaM { get; set; }
    public double VxKn { get; set; }
    public double VyKn { get; set; }
    /// <summary>
    /// Resultant of both shear components, e.g. 3 and 4 kN give 5 kN.
    /// </summary>
    public double HKn => Math.Sqrt(VxKn * VxKn + VyKn * VyKn);
}
