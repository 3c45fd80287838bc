using KazikTemelleri.Domain;
using ZeminTabakasi = KazikTemelleri.Domain.ZeminTabakasi;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık çevresi (t-z) ve ucu (q-z) için normalize edilmiş eksenel yük–yerdeğiştirme oranları:
/// kil, kum/çakıl ve kaya için tam dirence oranı yerdeğiştirmeye göre verir.
/// </summary>
public static class TzQz
{
    /// <summary>Kilde büyük yerdeğiştirmede kalan kalıcı çevre direnci oranı.</summary>
    public const double KilKaliciVarsayilan = 0.80;

    /// <summary>Kaya eğrisinin kaynak metni.</summary>
    public const string KayaKaynakMetni = "TBDY 2018 Ek 16E, Şekil 16E.7 / 16E.8 örneği";

    /// <summary>Kaya çevresinde tam dirence ulaşılan yerdeğiştirme (m).</summary>
    public const double KayaZKritM = 0.0005;

    /// <summary>Kum/çakılda tam çevre direncine ulaşılan yerdeğiştirme (m).</summary>
    public const double KumZKritM = 0.00254;

    /// <summary>Kaya ucunda tam dirence ulaşılan varsayılan yerdeğiştirme (m).</summary>
    public const double KayaUcZM = 0.0005;

    /// <summary>
    /// This is one process-wide value. Changing it alters UcOran, UcOranZ and UcZMaks for every
    /// caller.
    /// </summary>
    private static double kayaUcZMEtkin = 0.0005;

    /// <summary>Kil çevre eğrisi: z/D noktaları.</summary>
    private static readonly double[] kilZOranlari = [0.0, 0.0016, 0.0031, 0.0057, 0.0080, 0.0100];

    /// <summary>Kil çevre eğrisi: z/D noktalarına karşı gelen direnç oranları.</summary>
    private static readonly double[] kilDirencOranlari = [0.0, 0.30, 0.50, 0.75, 0.90, 1.00];

    /// <summary>Uç eğrisi: z/D noktaları.</summary>
    private static readonly double[] ucZOranlari = [0.0, 0.002, 0.013, 0.042, 0.073, 0.100];

    /// <summary>Uç eğrisi: z/D noktalarına karşı gelen direnç oranları.</summary>
    private static readonly double[] ucDirencOranlari = [0.0, 0.25, 0.50, 0.75, 0.90, 1.00];

    /// <summary>Kaya ucu için etkin tam direnç yerdeğiştirmesi (m).</summary>
    public static double KayaUcZMEtkin
    {
        get => kayaUcZMEtkin;
        set => kayaUcZMEtkin = value;
    }

    /// <summary>Kil çevre oranı: z/D ≤ 0.01 için tablo, 0.01–0.02 arasında kalıcı orana doğrusal düşüş, 0.02 ve üstünde kalıcı oran.</summary>
    public static double KilOran(double zOverB, double kalici = KilKaliciVarsayilan)
    {
        // Zero or negative displacement gives zero resistance.
        if (zOverB <= 0)
        {
            return 0.0;
        }
        // Past the softening range the ratio stays at the residual value.
        if (zOverB >= 0.02)
        {
            return kalici;
        }
        if (zOverB >= 0.01)
        {
            // 0.01 ≤ z/D < 0.02: 1.0'dan kalıcı orana doğrusal düşüş
            return 1.0 - (1.0 - kalici) * (zOverB - 0.01) / 0.01;
        }
        // Example: z/D 0.0044 lies between 0.0031 (0.50) and 0.0057 (0.75), so t = 0.5 and the
        // ratio is 0.625.
        return Dogrusal(kilZOranlari, kilDirencOranlari, zOverB);
    }

    /// <summary>Kum/çakıl çevre oranı: Z/Z_kritik ile doğrusal artar, 1 ile sınırlıdır.</summary>
    public static double KumOran(double zM)
    {
        if (zM <= 0)
        {
            return 0.0;
        }
        // Example: 1.27 mm gives 0.00127 / 0.00254 = 0.5.
        return Math.Min(1.0, zM / KumZKritM);
    }

    /// <summary>Kaya çevre oranı: Z/Z_kritik ile doğrusal artar, 1 ile sınırlıdır.</summary>
    public static double KayaOran(double zM, double zKritM = KayaZKritM)
    {
        if (zM <= 0)
        {
            return 0.0;
        }
        return Math.Min(1.0, zM / zKritM);
    }

    /// <summary>Zemin sınıfına göre çevre direnci oranı.</summary>
    public static double Oran(ZeminTabakasi t, double zM, double capM,
                              double kilKalici = KilKaliciVarsayilan, double kayaZKritM = KayaZKritM)
    {
        // Classes other than rock, sand and gravel follow the sand curve when cohesionless.
        // Otherwise they use the clay curve with z/D, so capM must be nonzero.
        return t.Sinif switch
        {
            ZeminSinifi.Kaya => KayaOran(zM, kayaZKritM),
            ZeminSinifi.Kum or ZeminSinifi.Cakil => KumOran(zM),
            _ => t.Durum == GerilmeDurumu.Drenajli ? KumOran(zM) : KilOran(zM / capM, kilKalici)
        };
    }

    /// <summary>Çevre eğrisinin tam dirence ulaştığı yerdeğiştirme: kaya, kum/çakıl ve kil için 0.01·D.</summary>
    public static double CevreZMaks(ZeminTabakasi t, double capM, double kayaZKritM = KayaZKritM)
    {
        return t.Sinif switch
        {
            ZeminSinifi.Kaya => kayaZKritM,
            ZeminSinifi.Kum or ZeminSinifi.Cakil => KumZKritM,
            _ => t.Durum == GerilmeDurumu.Drenajli ? KumZKritM : 0.01 * capM
        };
    }

    /// <summary>Uç direnci oranı: z/D ≥ 0.1 için 1, altında tablo; kaya ucunda z = (z/D)·D etkin yerdeğiştirmeye göre doğrusal.</summary>
    public static double UcOran(double zOverB, bool ucKaya = false, double capM = 1.0)
    {
        if (zOverB <= 0)
        {
            return 0.0;
        }
        if (ucKaya)
        {
            return Math.Min(1.0, zOverB * capM / KayaUcZMEtkin);
        }
        if (zOverB >= 0.10)
        {
            return 1.0;
        }
        return Dogrusal(ucZOranlari, ucDirencOranlari, zOverB);
    }

    /// <summary>Yerdeğiştirmeye göre uç direnci oranı; kaya ucunda verilen ya da etkin yerdeğiştirme kullanılır.</summary>
    public static double UcOranZ(double zM, double capM, bool ucKaya, double kayaUcZM = double.NaN)
    {
        if (zM <= 0)
        {
            return 0.0;
        }
        if (ucKaya)
        {
            // A NaN or non-positive override falls back to the shared effective value.
            double z = double.IsNaN(kayaUcZM) || kayaUcZM <= 0 ? KayaUcZMEtkin : kayaUcZM;
            return Math.Min(1.0, zM / z);
        }
        // The Max keeps a zero diameter from dividing by zero.
        return UcOran(zM / Math.Max(1e-9, capM));
    }

    /// <summary>Uç eğrisinin tam dirence ulaştığı yerdeğiştirme: kaya ucunda etkin değer, diğerlerinde 0.1·D.</summary>
    public static double UcZMaks(bool ucKaya, double capM)
    {
        return ucKaya ? KayaUcZMEtkin : 0.10 * capM;
    }

    /// <summary>Tablo noktaları arasında doğrusal enterpolasyon; son noktanın ötesinde son değer.</summary>
    private static double Dogrusal(double[] xs, double[] ys, double x)
    {
        // Assumes xs ascend and x > xs[0]; every caller passes only positive x.
        for (int i = 1; i < xs.Length; i++)
        {
            if (x <= xs[i])
            {
                return ys[i - 1] + (ys[i] - ys[i - 1]) * (x - xs[i - 1]) / (xs[i] - xs[i - 1]);
            }
        }
        return ys[^1];
    }
}
