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

    /// <summary>Baş kuvvetinin metre başına değeri (kN/m).</summary>
    public double ForcePerMetre => HorizontalSpacing > 1e-9 ? DesignForce / HorizontalSpacing : 0.0;

    /// <summary>Kesme kapasitesinin metre başına değeri (kN/m).</summary>
    public double ShearPerMetre => HorizontalSpacing > 1e-9 ? ShearCapacity / HorizontalSpacing : 0.0;

    /// <summary>Eleman iksa duvarına bağlıysa duvar ayağının kotu; değilse NaN.</summary>
    public double WallToeY { get; set; } = double.NaN;

    /// <summary>Yanal zemin direncinin başladığı kot; NaN ise zemin yüzeyi.</summary>
    public double SoilLimitTopY { get; set; } = double.NaN;

    /// <summary>Basınç elemanı: kuvvet doğrultusu terstir.</summary>
    public bool Compression { get; set; }

    /// <summary>
    /// Yanal zemin direnci için eleman genişliği (m): kesme elemanı, kazık ve mikro kazıkta girilen
    /// kesme kesitinin çapı; öbür türlerde 0.
    /// </summary>
    public double LateralWidth =>
        Kind is SupportKind.Shear or SupportKind.Pile or SupportKind.Micropile && Shear is { Entered: true } s && s.DiameterCm > 0
            ? s.DiameterCm / 100.0 : 0.0;

    /// <summary>Baştan kök ucuna birim doğrultu (x, y).</summary>
    public (double Ux, double Uy) Direction()
    {
        double a = AngleDeg * Math.PI / 180.0;
        return (PointsLeft ? -Math.Cos(a) : Math.Cos(a), -Math.Sin(a));
    }

    /// <summary>Baştan eleman ekseni boyunca <paramref name="s"/> uzaklıktaki nokta.</summary>
    public Pt PointAt(double s)
    {
        var (ux, uy) = Direction();
        return new Pt(HeadX + ux * s, HeadY + uy * s);
    }

    /// <summary>Kök ucu.</summary>
    public Pt Tip() => PointAt(TotalLength);

    /// <summary>Kök başlangıcı (serbest boyun sonu).</summary>
    public Pt BondStart() => PointAt(FreeLength);

    /// <summary>PLAXIS aktarımında kullanılan delgi çapı (m); girilmemişse 0,15.</summary>
    public double BondDiameterForExport() => BondDiameter > 1e-9 ? BondDiameter : 0.15;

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
