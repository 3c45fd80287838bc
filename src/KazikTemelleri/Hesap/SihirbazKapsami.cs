/*
 * Members have the default enum values 0 to 4 in declaration order.
 */
namespace KazikTemelleri.Hesap;

/// <summary>Tasarım sihirbazının kapsamı.</summary>
public enum SihirbazKapsami
{
    StatikBasitDeprem,
    Tam,
    GuvenliAdaylar,
    OnayliTipler,
    TamPlan
}
