/*
 * Four members, implicitly numbered 0 to 3, so JetGrout is the default value.
 */
namespace ZeminIyilestirme.Domain;

/// <summary>Zemin iyileştirme yöntemleri.</summary>
public enum IyilestirmeYontemi
{
    JetGrout,
    Dsm,
    TasKolon,
    Enjeksiyon
}
