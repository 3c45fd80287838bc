using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// One depth point of the stone section check. EksantrisiteSiniriM defaults to NaN when no limit is
/// given, and EksantrisiteAsildi then keeps its false default.
/// </summary>
public sealed record TasKesitNokta(
    double DerinlikM,
    double GenislikM,
    double NormalTonM,
    double KesmeTonM,
    double MomentTonM,
    double EksantrisiteM,
    double SigmaMaksTonM2,
    double SigmaMinTonM2,
    bool CekmeVar,
    bool BilesikeDisinda = false,
    double EksantrisiteSiniriM = double.NaN,
    bool EksantrisiteAsildi = false);

/// <summary>
/// Taş kesit kontrolünün derinlik boyunca sonucu: kesit noktaları, en büyük
/// gerilme ve kotu, ezilme oranı, çekmenin başladığı derinlik ve
/// eksantrisite aşımları.
/// </summary>
public sealed record TasKesitSonucu(
    IReadOnlyList<TasKesitNokta> Noktalar,
    double EnBuyukSigmaTonM2,
    double EnBuyukSigmaKotuM,
    double EzilmeOrani,
    double CekmeBaslangiciM,
    string Gerekce,
    double EksantrisiteOrani = 0,
    double EksantrisiteKotuM = double.NaN,
    int EksantrisiteAsimSayisi = 0)
{
    /// <remarks>
    /// En az bir noktada eksantrisite sınırı aşıldıysa true.
    /// </remarks>
    public bool EksantrisiteYonetir => EksantrisiteAsimSayisi > 0;
}
