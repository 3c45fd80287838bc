using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public static class SurekliPerdeOlculeri
{
        /// <summary>Palplanş sistem genişliği bulunamadığında
    /// kullanılan yedek genişlik.</summary>
public const double PalplansYedekGenislikM = 0.60;

        /// <summary>
    /// Palplanş profilini kütüphaneden bulur. Bulunamazsa null döner;
    /// çağıran yeri kendi yedek genişliğiyle güvenle devam edebilsin diye.
    /// </summary>
    public static SheetPileSection? PalplansProfili(WallGeometry duvar)
    {
        ArgumentNullException.ThrowIfNull(duvar);
        // The name match ignores case and takes the first matching section.
        return EngineeringLibrary.SheetPileSections
            .FirstOrDefault(p => string.Equals(p.Name, duvar.SheetProfile, StringComparison.OrdinalIgnoreCase));
    }

        /// <summary>Tek palplanş elemanının sistem genişliği (m/eleman).
    /// Profil yoksa <see cref="PalplansYedekGenislikM"/> döner.</summary>
public static double PalplansSistemGenisligiM(WallGeometry duvar)
    {
        var profil = PalplansProfili(duvar);
        double b = profil?.WidthPerElement ?? 0;
        // A missing or near-zero width falls back to 0.60. A found width is raised to at least
        // 0.200.
        return b > 1e-6 ? Math.Max(0.200, b) : PalplansYedekGenislikM;
    }

        /// <summary>Profil adına göre çift teslim palplanş
    /// kurulumunu tespit eder.</summary>
public static bool PalplansCiftTeslim(WallGeometry duvar) =>
        duvar.SheetProfile.StartsWith(RenvefenBasarim.Strings.Surekl1, StringComparison.OrdinalIgnoreCase);

        /// <summary>Diyafram duvar panel genişliği (genel
    /// ayarlardan).</summary>
public static double DiyaframPanelGenisligiM()
        => GlobalSettings.Load().DiyaframPanelGenisligiGecerli;

        /// <summary>
    /// <b>Küsuratlı bir boyu panel genişliğine bölerken, son panel yalnızca
    /// iki hassas sayı arasındaki sayısal kayan noktalı artığı sebebiyle tek
    /// ekstra panel üretmeyecektir.</b>
    /// </summary>
    public static int Adet(double boyM, double genislikM)
        => boyM <= 1e-9 || genislikM <= 1e-9 ? 0 :
            Math.Max(1, (int)Math.Ceiling(boyM / genislikM - 1e-9));

        /// <summary>
    /// Boyu panellere böler; her panelin merkezini ve genişliğini sırasıyla
    /// verir. kapanisDaralir ise son panel kalan boya göre daraltılır,
    /// değilse tam genişlikte kalır.
    /// </summary>
    public static List<(double XM, double GenislikM)> Dizilim(double boyM,
        double genislikM, bool kapanisDaralir)
    {
        // A non-positive length or width gives zero panels and an empty list.
        int adet = Adet(boyM, genislikM);
        var sonuc = new List<(double, double)>(adet);
        for (int i = 0; i < adet; i++)
        {
            // Panels are laid from zero at a fixed pitch, so every centre except possibly the last
            // sits at (i + 0.5) × width.
            double baslangic = i * genislikM;
            double genislik = genislikM;
            if (i == adet - 1 && kapanisDaralir)
                genislik = Math.Max(1e-3, Math.Min(genislikM, boyM - baslangic));
            sonuc.Add((baslangic + genislik / 2.0, genislik));
        }
        return sonuc;
    }

        /// <summary>Paneli sorulan cephe için eleman genişliği.
    /// Yalnızca sürekli perdelerde anlamlı, diğerlerinde [0].</summary>
public static double ElemanGenisligiM(ShoringSection cephe) => cephe.WallType switch
        {
            WallType.DiaphragmWall => DiyaframPanelGenisligiM(),
            WallType.SheetPileWall => PalplansSistemGenisligiM(cephe.Wall),
            _ => 0,
        };

        /// <summary>Duvar tipinin aralıksız (sürekli) perde olup
    /// olmadığını döner.</summary>
public static bool Araliksiz(WallType tip) =>
        tip is WallType.DiaphragmWall or WallType.SheetPileWall;
}
