using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık hesabına uygulanacak yük seti: sabit (G), hareketli (Q) ve iki yöndeki deprem (Ex, Ey) yükleri.
/// </summary>
public sealed class YukSeti
{
    public YapiYuku G { get; set; } = new();
    public YapiYuku Q { get; set; } = new();
    public YapiYuku Ex { get; set; } = new();
    public YapiYuku Ey { get; set; } = new();

    public double SdsG { get; set; }

    /// <summary>Yatay kol [m].</summary>
    public double YatayKolM { get; set; }

    public YatayKolKaynagi KolKaynagi { get; set; }

    /// <summary>SdsG tanımlıysa ya da Ex/Ey yüklerinde sıfırdan farklı bir bileşen varsa deprem var kabul edilir.</summary>
    public bool DepremVar => SdsG > 1e-9
        || (Math.Abs(Ex.HxKn) + Math.Abs(Ex.HyKn) + Math.Abs(Ex.MxKnM) + Math.Abs(Ex.MyKnM) +
            Math.Abs(Ey.HxKn) + Math.Abs(Ey.HyKn) + Math.Abs(Ey.MxKnM) + Math.Abs(Ey.MyKnM)) > 1e-9;
}

/// <summary>Adlandırılmış yük kombinasyonu; Servis, servis kombinasyonu olup olmadığını belirtir.</summary>
public sealed record Kombinasyon(string Ad, YapiYuku Yuk, bool Servis);

/// <summary>Kazık bazında kombinasyon zarfı: uç kuvvetler ve bunları veren kombinasyonlar.</summary>
public sealed class KazikZarfi
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    /// <summary>
    /// The infinite starting values let the first combination always replace them; with no
    /// combination they stay infinite.
    /// </summary>
    public double NMaksKn { get; set; } = double.NegativeInfinity;
    public string NMaksKombinasyon { get; set; } = "";
    public double NMinKn { get; set; } = double.PositiveInfinity;
    public string NMinKombinasyon { get; set; } = "";
    public double HMaksKn { get; set; }
    public string HMaksKombinasyon { get; set; } = "";
    public double NServisKn { get; set; }
    public double KhKnM { get; set; }
    public double KvKnM { get; set; }
    public KazikDurumCifti Durumlar { get; set; }
}
