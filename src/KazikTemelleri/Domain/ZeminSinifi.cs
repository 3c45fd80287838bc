namespace KazikTemelleri.Domain;

/// <summary>Geoteknik zemin sınıfı (ZeminIyilestirme.Domain.ZeminSinifi üyeleri ve kazık modülünün ek sınıfları). Ya…Ze temanın aynı sınıflar için adlarıdır.</summary>
public enum ZeminSinifi
{
    Kum,
    Silt,
    Kil,
    Cakil,
    Dolgu,
    Kaya,
    KilMarn,
    KumCokSiki,
    Caquot,
    Ya = Kum,
    Zb = Silt,
    Zc = Kil,
    Zd = Cakil,
    Ze = Kaya
}
