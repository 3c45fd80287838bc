namespace KazikTemelleri.Proje;

/// <summary>İş akışının bir adımı: sıra numarası, adı, tamam/erişilebilir durumu ve yönergesi.</summary>
public sealed class AkisAdimi
{
    public int No { get; set; }
    public string Ad { get; set; } = string.Empty;
    public bool Tamam { get; set; }
    public bool Erisilebilir { get; set; }
    public string Yonerge { get; set; } = string.Empty;
}
