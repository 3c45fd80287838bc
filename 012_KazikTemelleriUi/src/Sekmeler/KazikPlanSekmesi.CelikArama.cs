using KazikTemelleri.Domain;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class KazikPlanSekmesi
{
    /// <summary>Çelik sınıfı aramasının kapanışı: bulunan sınıfın listedeki sırasını arar.</summary>
    private sealed class ajw
    {
        public CelikSinifi? chs;
        public bool A(CelikSinifi s) => s == chs;
    }
}
