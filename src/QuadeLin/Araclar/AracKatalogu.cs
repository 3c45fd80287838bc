/*
 * Keeps a fixed list of ten tool definitions in a set order and finds one by its key.
 */
namespace QuadeLin.Araclar;

/// <summary>GeoteknikPro'daki araçların sabit listesi.</summary>
public static class AracKatalogu
{
    private static readonly IReadOnlyList<IAracTanim> liste = new IAracTanim[]
    {
        new ElekAnaliziTanim(),
        new BirimCeviriciTanim(),
        new FazDonusumuTanim(),
        new AtterbergTanim(),
        new ProktorTanim(),
        new EdometreTanim(),
        new GerilmeTanim(),
        new SptTanim(),
        new MakaslamaTanim(),
        new TbdyZeminSinifiTanim(),
    };

    public static IReadOnlyList<IAracTanim> Hepsi { get { return liste; } }

    /// <summary>Aracı anahtarıyla arar.</summary>
    public static IAracTanim Bul(string anahtar)
    {
        // Returns the first entry in list order with an equal key, or null when none matches.
        return Hepsi.FirstOrDefault(a => a.Anahtar == anahtar);
    }
}
