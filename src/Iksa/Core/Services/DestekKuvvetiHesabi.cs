/*
 * Declares an immutable record holding one row of support force values and a container that
 * collects such rows with string notes; its flag is init-only, so it is set only at creation,
 * while both lists stay mutable.
 */
using System.Collections.Generic;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public sealed record DestekKuvveti(
    string Tur,
    int No,
    double DerinlikM,
    double AralikM,
    double SlsMetreBasinaKnM,
    double SlsKn,
    double UlsKn,
    bool UlsHesaplandi,
    string BelirleyiciAsama,
    double EksenelSlsKn = 0,
    double EksenelUlsKn = 0);

public sealed class DestekKuvvetiSonucu
{
    public List<DestekKuvveti> Kuvvetler { get; } = new();
    public List<string> Notlar { get; } = new();
    public bool UlsCozumuYapildi { get; init; }
}
