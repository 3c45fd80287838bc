/*
 * Six members, implicitly numbered 0 to 5, so Kum is the default value.
 */
namespace ZeminIyilestirme.Domain;

/// <summary>Geoteknik zemin sınıfı.</summary>
public enum ZeminSinifi
{
    Kum,
    Silt,
    Kil,
    Cakil,
    Dolgu,
    Kaya
}
