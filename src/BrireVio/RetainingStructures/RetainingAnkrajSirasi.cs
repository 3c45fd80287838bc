/*
 * Holds one anchor row's inputs as mutable properties with derived values and unit-converting
 * views. HalattanCelikAlaniYaz fills steel area and strength from strand count and HalatCapi,
 * which KopmaYukuTon then multiplies. Kopyala returns a memberwise copy.
 */
using System;
using System.Text.Json.Serialization;

namespace BrireVio.RetainingStructures;

/// <summary>Bir alternatifin ankraj sırası.</summary>
public sealed class RetainingAnkrajSirasi
{
    public double DelgiCapiM { get; set; }
    public double OngermeTon { get; set; }
    public double CelikAlaniCm2 { get; set; }
    public double CelikFykTonCm2 { get; set; }
    public double AderansTonM2 { get; set; }
    /// <summary>
    /// A row counts as active only when its prestress exceeds 1e-9.
    /// </summary>
    public bool Aktif => OngermeTon > 1e-9;
    public int HalatAdedi { get; set; }
    [JsonIgnore] public double SiyrilmaDirenciKpa
    {
        get => Birim.TonM2ToKpa(AderansTonM2);
        // Negative input becomes zero before conversion to tons.
        set => AderansTonM2 = Birim.KnToTon(Math.Max(0.0, value));
    }

    /// <summary>Halat adedi ve çapından çelik alanını, kopma yükü biliniyorsa çelik dayanımını yazar.</summary>
    public bool HalattanCelikAlaniYaz()
    {
        double alan = RetainingAnkraj.HalatAlaniCm2(HalatCapi);
        // Returns false and leaves values unchanged when count or strand area is not positive.
        if (HalatAdedi <= 0 || alan <= 0.0) return false;
        CelikAlaniCm2 = HalatAdedi * alan;
        double kopma = RetainingAnkraj.HalatKopmaYukuKn(HalatCapi);
        // Strength is one strand's break load over its area; an unknown break load keeps the
        // previous value.
        if (kopma > 0.0) CelikFykTonCm2 = Birim.KnToTon(kopma) / alan;
        return true;
    }
    /// <summary>
    /// Negative area or strength counts as zero.
    /// </summary>
    [JsonIgnore] public double KopmaYukuTon => Math.Max(0.0, CelikAlaniCm2) * Math.Max(0.0, CelikFykTonCm2);
    public RetainingAnkrajSirasi Kopyala() => (RetainingAnkrajSirasi)MemberwiseClone();
    public int No { get; set; } = 1;
    public double DerinlikM { get; set; } = 1.5;
    public double SerbestBoyM { get; set; } = 8.0;
    public double KokBoyuM { get; set; } = 8.0;
    public double EgimDerece { get; set; } = 20.0;
    public double YatayAralikM { get; set; } = 2.5;
    public string HalatCapi { get; set; } = string.Empty;
}
