using System.Collections.Generic;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Çizim için normalize edilmiş üst yapı kesiti — <c>(XM, YM)</c> merkez, <c>(BxM, ByM)</c>
/// boyutlar, <c>NKn</c> eksenel yük. Opsiyonel <see cref="Cokgen"/> köşeleri ve
/// <see cref="Dairesel"/> bayrağı kesitin şeklini belirtir.
/// </summary>
public sealed record UstYapiCizim(
    string Ad,
    bool Perde,
    double XM,
    double YM,
    double BxM,
    double ByM,
    double NKn,
    bool YukVar,
    IReadOnlyList<(double X, double Y)>? Cokgen = null,
    bool Dairesel = false);
