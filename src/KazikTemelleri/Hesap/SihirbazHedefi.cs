/*
 * Members have the default enum values 0 to 5 in declaration order.
 */
namespace KazikTemelleri.Hesap;

/// <summary>Tasarım sihirbazının hedefi.</summary>
public enum SihirbazHedefi
{
    MalzemeEmniyetSd,
    Guvenli,
    Dengeli,
    EnKisaBoy,
    EnAzAdet,
    EnAzBeton
}
