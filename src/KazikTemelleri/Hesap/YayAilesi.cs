/*
 * Members have the default enum values 0 to 2 in declaration order.
 */
namespace KazikTemelleri.Hesap;

/// <summary>Yay ailesi.</summary>
public enum YayAilesi
{
    Py,
    Tz,
    Qz
}
