using KazikTemelleri.Domain;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class KazikPlanSekmesi
{
    /// <summary>Çelik sınıfı aramasının kapanışı: bulunan sınıfın listedeki sırasını arar.</summary>
    private sealed class CelikSinifiAramasi
    {
        public CelikSinifi? Aranan;
        public bool AynisiMi(CelikSinifi s) => s == Aranan;
    }
}
