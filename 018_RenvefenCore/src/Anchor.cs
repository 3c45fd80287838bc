namespace Renvefen.Core;

/// <summary>Kesme kapasitesi girdileri (betonarme ya da çelik kesit).</summary>
public sealed class ShearInputs
{
    /// <summary>Kullanıcı girdileri onayladı mı.</summary>
    public bool Entered { get; set; }
    public double DiameterCm { get; set; } = 80;
    public double DepthFactor { get; set; } = 0.8;
    public double WallThicknessCm { get; set; } = 60;
    public double CoverMm { get; set; } = 50;
    public double StirrupLegsPerMetre { get; set; }
    public double SpiralBarMm { get; set; }
    public double SpiralSpacingMm { get; set; } = 150;
    public double AxialForce { get; set; }
    public string Concrete { get; set; } = "C30/37";
    public string Steel { get; set; } = "B420C";
    public double ShearAreaCm2 { get; set; }
    public double SteelFyMpa { get; set; } = 355;
    public double GammaM0 { get; set; } = DestekKesme.OnerilenGammaM0;

    public ShearInputs Clone() => (ShearInputs)MemberwiseClone();
}

/// <summary>
/// Kesitteki destek elemanı: ankraj, zemin çivisi, kazık, mikro kazık, geogrid, jet grout vb.
/// Başı (HeadX, HeadY), eğimi (AngleDeg, yataydan aşağı), serbest ve kök boyu, tasarım kuvveti,
/// yatay aralığı ve kesme kapasitesiyle tanımlanır.
/// </summary>
public sealed class Anchor
{
    public int Number { get; set; }
    public string Name { get; set; } = string.Empty;
    public SupportKind Kind { get; set; } = SupportKind.GroutInjection;
    public string SubType { get; set; } = string.Empty;
    public bool Active { get; set; } = true;
    /// <summary>Pasif uygulama: kuvvet ön germe ile değil, kayma ile harekete geçer.</summary>
    public bool PassiveApplication { get; set; }
    /// <summary>Eleman dışarıdan (zemin çivisi sihirbazı gibi) üretildi; kesitten düzenlenmez.</summary>
    public bool External { get; set; }
    public double HeadX { get; set; }
    public double HeadY { get; set; }
    /// <summary>Yataydan aşağı doğru eğim (derece).</summary>
    public double AngleDeg { get; set; } = 15;
    /// <summary>Eleman baştan sola doğru uzanır.</summary>
    public bool PointsLeft { get; set; }
    public double FreeLength { get; set; }
    public double BondLength { get; set; }
    public double BondDiameter { get; set; } = 0.15;
    /// <summary>Tasarım çekme kuvveti (kN, metre başına değil eleman başına).</summary>
    public double DesignForce { get; set; }
    public double HorizontalSpacing { get; set; } = 1.0;
    /// <summary>Eleman başına kesme kapasitesi (kN).</summary>
    public double ShearCapacity { get; set; }
    public double ShearAnchorageLength { get; set; }
    /// <summary>Kökte metre başına sıyrılma direnci (kN/m); 0 ise sınırsız.</summary>
    public double BondResistancePerMetre { get; set; }
    public double MomentCapacity { get; set; }
    public double HingeSpacing { get; set; }
    public ShearInputs Shear { get; set; } = new ShearInputs();

    public double TotalLength => FreeLength + BondLength;

    /// <summary>Başlangıçtan kök ucuna birim doğrultu (x, y).</summary>
    public (double Dx, double Dy) Direction
    {
        get
        {
            double a = AngleDeg * Math.PI / 180.0;
            return (PointsLeft ? -Math.Cos(a) : Math.Cos(a), -Math.Sin(a));
        }
    }

    public double TipX => HeadX + Direction.Dx * TotalLength;
    public double TipY => HeadY + Direction.Dy * TotalLength;

    /// <summary>Kök başlangıcı (serbest boyun sonu).</summary>
    public double BondStartX => HeadX + Direction.Dx * FreeLength;
    public double BondStartY => HeadY + Direction.Dy * FreeLength;

    /// <summary>Ankraj türleri (ankraj, enjeksiyonlu ankraj ve diyalogdaki ankraj seçeneği) aktiftir; öbürleri pasif uygulanır.</summary>
    public static bool TureGorePasifMi(SupportKind kind) =>
        kind != SupportKind.Anchor && kind != SupportKind.GroutInjection && kind != SupportKind.Geogrid;

    public Anchor Clone()
    {
        var c = (Anchor)MemberwiseClone();
        c.Shear = Shear?.Clone() ?? new ShearInputs();
        return c;
    }
}
