namespace KazikTemelleri.Proje;

/// <summary>Kazık analiz senaryosu; 0 senaryo seçilmemiş demektir.</summary>
public enum KazikSenaryo
{
    Hareketsiz,
    DepremYokStatik,
    Konvansiyonel,
    KestirimliDeprem,
    DepremliKinematik,
    Kazancil,
    Dairesel7,
    Dairesel10
}
