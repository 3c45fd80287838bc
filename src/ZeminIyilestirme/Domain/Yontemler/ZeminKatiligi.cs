/*
 * Three members, implicitly numbered 0 to 2, so GevsekYumusak is the default.
 */
namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Zeminin gevşek/orta/sıkı ayrımı.</summary>
public enum ZeminKatiligi
{
    GevsekYumusak,
    Orta,
    SikiKati
}
