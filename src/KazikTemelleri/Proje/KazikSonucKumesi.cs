namespace KazikTemelleri.Proje;

/// <summary>Girdi damgasıyla korunan hesap sonucu kümesi.</summary>
public enum KazikSonucKumesi
{
    AktifKip,
    Coklu,
    YukZarfi,
    Radye,
    RadyeTekKombinasyon,
    Kinematik,
    KinematikDagitim,
    TasarimZarfi,
    BetaG
}
