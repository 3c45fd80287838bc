namespace KazikTemelleri.Hesap;

/// <summary>
/// Bir kazığın tasarım zarfı: kot ızgarasında atalet, kinematik ve birleşik moment/kesme
/// dizileri, en büyük değerler ve yöneten pay.
/// </summary>
public sealed class KazikTasarimZarfi
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public string Kombinasyon { get; set; } = string.Empty;
    public string Durum { get; set; } = string.Empty;
    public double[] KotM { get; set; } = [];

    public double BetaG { get; set; } = 1.0;
    public int KinematikSiraNo { get; set; }
    public int KinematikToplamSira { get; set; } = 1;

    public double[] MAtaletKnM { get; set; } = [];
    public double[] MKinematikKnM { get; set; } = [];
    public double[] MBirlesikKnM { get; set; } = [];
    public double MaksAtaletKnM { get; set; }
    public double MaksKinematikKnM { get; set; }
    public double MaksBirlesikKnM { get; set; }
    public double MaksBirlesikDerinlikM { get; set; }

    public double[] VAtaletKn { get; set; } = [];
    public double[] VKinematikKn { get; set; } = [];
    public double[] VBirlesikKn { get; set; } = [];
    public double MaksVAtaletKn { get; set; }
    public double MaksVKinematikKn { get; set; }
    public double MaksVBirlesikKn { get; set; }

    /// <summary>Tepe momentindeki kinematik payı (0–1).</summary>
    public double KinematikPayi { get; set; }
    /// <summary>Tepe momentini yöneten pay (atalet / kinematik / eşit).</summary>
    public string YonetenPay { get; set; } = string.Empty;
    /// <summary>Kazık boyu kinematik analizdeki boydan farklı mı?</summary>
    public bool BoyUyusmuyor { get; set; }
}
