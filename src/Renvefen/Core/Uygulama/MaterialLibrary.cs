/*
 * Maps short JSON keys to material parameters and turns each entry into a SoilLayer.
 * MaterialLibrary loads the entry list once, on first read of Entries. It tries materials.json in
 * the application base directory first, then the first embedded resource whose name ends in
 * materials.json, and falls back to an empty list. Search narrows the cached list by kind, then by
 * a substring match on names folded to plain lowercase Latin letters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Korelasyon;

namespace Renvefen.Core.Uygulama;

/// <summary>Kütüphanedeki tek malzeme parametre seti.</summary>
public sealed class LibraryEntry
{
/// <summary>
/// Yukle sets PropertyNameCaseInsensitive, so these keys also match in other letter cases.
/// </summary>
[JsonPropertyName("ad")]
public string Name { get; set; } = string.Empty;

[JsonPropertyName("tur")]
public string Kind { get; set; } = "Zemin";

[JsonPropertyName("gamma")]
public double UnitWeight { get; set; }

[JsonPropertyName("gammaSat")]
public double SaturatedUnitWeight { get; set; }

[JsonPropertyName("phi")]
public double FrictionAngle { get; set; }

[JsonPropertyName("c")]
public double Cohesion { get; set; }

[JsonPropertyName("cu")]
public double UndrainedStrength { get; set; }

[JsonPropertyName("E")]
public double Stiffness { get; set; }

[JsonPropertyName("nu")]
public double PoissonRatio { get; set; }

/// <summary>
/// Any Kind other than "Kaya", in any letter case, counts as not rock.
/// </summary>
public bool IsRock => Kind.Equals("Kaya", StringComparison.OrdinalIgnoreCase);

/// <summary>
/// The 1e-9 threshold treats zero and near-zero values as no undrained strength given.
/// </summary>
public bool HasUndrained => UndrainedStrength > 1e-9;

/// <summary>Kaya kaydında kohezyon değerinin düşük görünüp görünmediği.</summary>
public bool CohesionLooksLow => IsRock && Cohesion < 400;

public SoilLayer ToMaterial(int number)
{
// Kind and StrengthModel are fixed to Soil and Drained whatever this entry's Kind is. A zero
// saturated weight falls back to UnitWeight. Stiffness is divided by 1000, so 25000 becomes an
// ElasticModulusMpa of 25.
var m = new SoilLayer
{
Number = number,
Name = Name,
Kind = MaterialKind.Soil,
UnitWeight = UnitWeight,
SaturatedUnitWeight = SaturatedUnitWeight > 1e-9 ? SaturatedUnitWeight : UnitWeight,
Cohesion = Cohesion,
FrictionAngle = FrictionAngle,
StrengthModel = StrengthModel.Drained,
ElasticModulusMpa = Stiffness / 1000.0,
PoissonRatio = PoissonRatio
};
// When there is no positive undrained strength, SoilLayer keeps its own default for this property.
if (HasUndrained)
m.UndrainedShearStrength = UndrainedStrength;
return m;
}
}

/// <summary>Projeden bağımsız malzeme kütüphanesi. Çalışma dizinindeki
/// <c>materials.json</c> dosyasından, yoksa derlemeye gömülü kaynaktan yüklenir.</summary>
public static class MaterialLibrary
{
/// <summary>
/// Stays null until Entries is first read. After that, even an empty result is cached, so later
/// changes to the file are not picked up.
/// </summary>
private static List<LibraryEntry>? _liste;

public static IReadOnlyList<LibraryEntry> Entries => _liste ??= Yukle();

private static List<LibraryEntry> Yukle()
{
var opts = new JsonSerializerOptions
{
PropertyNameCaseInsensitive = true,
ReadCommentHandling = JsonCommentHandling.Skip
};

// 1) Çalışma dizininin yanındaki kullanıcı dosyası.
var yerel = Path.Combine(AppContext.BaseDirectory, "materials.json");
// Any read or parse error here is swallowed, and loading moves on to the embedded copy.
try
{
if (File.Exists(yerel))
{
var liste = JsonSerializer.Deserialize<List<LibraryEntry>>(File.ReadAllText(yerel), opts);
// A JSON null or an empty array also falls through to the embedded copy.
if (liste is { Count: > 0 })
return liste;
}
}
catch
{
// Dosya okunamazsa gömülü sürüme düşülür.
}

// 2) Derlemeye gömülü sürüm.
try
{
var asm = typeof(MaterialLibrary).Assembly;
// If several resources end in materials.json, only the first one is used.
var ad = asm.GetManifestResourceNames()
            .FirstOrDefault(n => n.EndsWith("materials.json", StringComparison.OrdinalIgnoreCase));
if (ad is not null)
{
using var akis = asm.GetManifestResourceStream(ad);
if (akis is not null)
{
using var okuyucu = new StreamReader(akis);
var liste = JsonSerializer.Deserialize<List<LibraryEntry>>(okuyucu.ReadToEnd(), opts);
if (liste is { Count: > 0 })
return liste;
}
}
}
catch
{
// Kayıtlı malzeme olmadan boş liste döner.
}

// Reached when both sources are missing, empty or fail to load.
return new List<LibraryEntry>();
}

/// <summary>Aranan metne göre <see cref="Entries"/>'i süzer. Eşleşme büyük/küçük
/// harfe ve yaygın Türkçe biçem farklılıklarına (Ç↔C, Ğ↔G …) duyarsız yapılır.</summary>
public static IEnumerable<LibraryEntry> Search(string text, string? kind = null)
{
IEnumerable<LibraryEntry> seq = Entries;
if (!string.IsNullOrWhiteSpace(kind))
seq = seq.Where(x => x.Kind.Equals(kind, StringComparison.OrdinalIgnoreCase));
if (string.IsNullOrWhiteSpace(text))
return seq;
// The query and each name pass through the same folding. For example, "ÇAKIL" and "Çakıl" both
// become "cakil", so the ordinal Contains matches.
var first = Normalise(text);
return seq.Where(x => Normalise(x.Name).Contains(first, StringComparison.Ordinal));
}

private static string Normalise(string text)
{
var sb = new StringBuilder(text.Length);
// Lowercasing before the switch lets uppercase letters such as 'Ç' reach the lowercase cases
// below.
var lower = text.ToLowerInvariant();
for (var i = 0; i < lower.Length; i++)
{
var c = lower[i];
sb.Append(c switch
{
'ç' => 'c',
'ğ' => 'g',
'ı' => 'i',
'ö' => 'o',
'ş' => 's',
'ü' => 'u',
'â' => 'a',
'î' => 'i',
'û' => 'u',
_ => c
});
}
return sb.ToString();
}
}
