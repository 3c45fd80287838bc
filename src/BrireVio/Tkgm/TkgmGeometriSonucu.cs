namespace BrireVio.Tkgm;

/// <summary>Parsel poligonu (WGS84) üzerinde yaklaşık alan + merkez + minimum sınır dikdörtgeni özeti.</summary>
public sealed class TkgmGeometriSonucu
{
    /// <summary>
    /// Oner reads no other member of this object unless this flag is true.
    /// </summary>
    public bool Gecerli { get; set; }
    /// <summary>Küresel WGS84 alanı (m²); yaklaşık.</summary>
    public double AlanM2 { get; set; }
    /// <summary>Poligonun alan ağırlık merkezi.</summary>
    public double MerkezEnlem { get; set; }
    public double MerkezBoylam { get; set; }
    /// <summary>Minimum sınır dikdörtgeninin kenarları — yaklaşık, parselin gerçek sınır kenarlarının
    /// tam kendisi değildir; kullanıcıya aktarılırken açıkça yaklaşık olarak sunulur.</summary>
    public double KisaKenar { get; set; }
    /// <summary>
    /// Oner proposes an edge only when it is above zero, so zero here means no edge value.
    /// </summary>
    public double UzunKenar { get; set; }
    /// <summary>Sınır dikdörtgeninin dönme açısı (derece).</summary>
    public double DonmeAcisiDerece { get; set; }
    public int ParcaSayisi { get; set; }
    /// <summary>TKGM'nin kendi tescilli alanına göre WGS84 alanının sapması; okunmadıysa null.</summary>
    public double? TkgmAlanFarkiYuzde { get; set; }
    public List<string> Uyarilar { get; } = new();
}
