using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Iksa.Ui.Controls;

/// <summary>Change of a library value against the previous edition.</summary>
public enum CeperDegisim { Yok, Artti, Azaldi }

/// <summary>One row of the anchor shaft-friction library: soil, density and the tf range (kN/m²).</summary>
public sealed class CeperSatiri
{
    public string Zemin { get; set; } = string.Empty;
    public string Siklik { get; set; } = string.Empty;
    public double? TfMin { get; set; }
    public double? TfMaks { get; set; }
    public string Hatirlatma { get; set; } = string.Empty;
    public CeperDegisim Degisim { get; set; }
    /// <summary>Whether a value range is given.</summary>
    public bool DegerVar => TfMin.HasValue && TfMaks.HasValue;
    /// <summary>Middle of the range; 0 without a value.</summary>
    public double OrtaDeger => DegerVar ? (TfMin!.Value + TfMaks!.Value) / 2.0 : 0.0;
}

/// <summary>A group of rows under one code table.</summary>
public sealed class CeperGrubu
{
    public string KdyyTablo { get; set; } = string.Empty;
    public string Ad { get; set; } = string.Empty;
    public List<CeperSatiri> Satirlar { get; set; } = new();
}

/// <summary>The library as loaded.</summary>
public sealed class CeperPaketi
{
    public bool Dogrulandi { get; set; }
    public string Kaynak { get; set; } = string.Empty;
    public string GecerlilikNotu { get; set; } = string.Empty;
    public List<CeperGrubu> Gruplar { get; set; } = new();
}

/// <summary>
/// Anchor shaft-friction library, read from <c>EngineeringData/anchor_skin_friction.json</c>
/// beside the program. Without the file the library is empty and unverified, so no value can be
/// transferred.
/// </summary>
public static class AnkrajCeperKutuphanesi
{
    private const string Klasor = "EngineeringData";
    private const string Dosya = "anchor_skin_friction.json";
    private static CeperPaketi? _paket;
    private static string _durum = string.Empty;

    public static CeperPaketi Yukle()
    {
        if (_paket is not null) return _paket;
        string yol = Path.Combine(System.AppContext.BaseDirectory, Klasor, Dosya);
        try
        {
            if (File.Exists(yol))
            {
                _paket = JsonSerializer.Deserialize<CeperPaketi>(File.ReadAllText(yol),
                    new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                _durum = yol;
            }
        }
        catch (System.Exception ex)
        {
            _durum = ex.Message;
        }
        return _paket ??= new CeperPaketi();
    }

    /// <summary>Where the library came from, or why it could not be read.</summary>
    public static string Durum()
    {
        Yukle();
        return _durum;
    }

    /// <summary>A row may be transferred when the library is verified and the row has a value.</summary>
    public static bool AktarilabilirMi(CeperSatiri satir) => Yukle().Dogrulandi && satir.DegerVar;
}
