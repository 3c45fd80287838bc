/*
 * Prepares retaining-module data loaded from storage for use and gives soil layers default
 * colours. EnsureDefaults runs once after deserialization: it fills null collections, seeds a
 * default soil library and wall, and moves anchor drill diameters to a single setting. It then
 * upgrades each wall according to the stored SchemaVersion and fills any empty soil list.
 * Migration messages collect in YuklemeNotlari, and SchemaVersion is stamped to 11 only at the
 * end. RetainingPalette turns an index or user text into a fixed 7-character hex colour, and the
 * trailing records are plain value carriers.
 */
using System.Globalization;

namespace BrireVio.RetainingStructures;

public sealed class RetainingModuleData
{
    /// <summary>
    /// A newly constructed instance starts at the current version, so EnsureDefaults applies none
    /// of the version-gated upgrades to it.
    /// </summary>
    public int SchemaVersion { get; set; } = 11;
    public RetainingModuleSettings Settings { get; set; } = new();
    public List<RetainingWallAlternative> Alternatives { get; set; } = new();
    public List<RetainingSoil> SoilLibrary { get; set; } = new();
    public Guid? ActiveAlternativeId { get; set; }

    /// <summary>
    /// Load notes are rebuilt on every EnsureDefaults call and are never written to JSON.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public List<string> YuklemeNotlari { get; } = new();

    /// <summary>
    /// The report selection is omitted from the output only when it is null.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
    public RetainingRaporSecimi? RaporSecimi { get; set; }

    /// <summary>
    /// The sds argument is used only when the file has no walls and a starter wall is created.
    /// </summary>
    public void EnsureDefaults(double sds = 1.0)
    {
        // Notes from an earlier load are cleared so warnings do not pile up across repeated calls.
        YuklemeNotlari.Clear();
        Settings ??= new RetainingModuleSettings();
        // Yönetmelik kimliği her yüklemede normalize edilir; geçersiz/boşsa varsayılana düşer.
        Settings.TasarimYonetmeligi = QuadeLin.Ortak.OrtakYonetmelik.Duzelt("dayanma", Settings.TasarimYonetmeligi);
        Alternatives ??= new List<RetainingWallAlternative>();
        SoilLibrary ??= new List<RetainingSoil>();
        // This runs before the wall loop, which relies on SoilLibrary[0] existing.
        EnsureSoilLibraryDefaults();
        // Sürüm 7 öncesi kayıtlarda devrilmede pasif katkı açılır.
        if (SchemaVersion < 7) Settings.DevrilmedePasifKatilsin = true;
        // An empty file gets one stone template wall, which also becomes the active one.
        if (Alternatives.Count == 0)
        {
            var wall = new RetainingWallAlternative { Name = "D-01", Sds = sds };
            RetainingMalzeme.YeniDuvaraUygula(wall);
            RetainingGeometry.ApplyTemplate(wall, RetainingTemplate.StoneKgm);
            Alternatives.Add(wall);
            ActiveAlternativeId = wall.Id;
        }

        // Delgi çapı tek değerdir (Ayarlar › Ankraj D); tüm ankraj satırları bu değere taşınır.
        var tumAnkrajlar = Alternatives.SelectMany(w => w.Ankrajlar ?? new()).ToList();
        if (Settings.AnkrajDelgiCapiM is null)
        {
            // Eski dosya: ilk geçerli çap tek değer olarak alınır; birden çok farklı çap varsa kullanıcıya bildirilir.
            var gecerlici = tumAnkrajlar.Select(a => a.DelgiCapiM).Where(d => d > 1e-9).Distinct().ToList();
            Settings.AnkrajDelgiCapiM = gecerlici.Count > 0 ? gecerlici[0] : 0.15;
            if (gecerlici.Count > 1)
                YuklemeNotlari.Add(QuadeLin.Ortak.OrtakDil.Sec(
                    FormattableString.Invariant($"Ankraj delgi çapı artık Ayarlar › Ankraj'da TEK değerdir; dosyadaki farklı çaplar yerine D = {gecerlici[0]:0.###} m kullanılıyor — kontrol edin."),
                    FormattableString.Invariant($"The anchor drill diameter is now a SINGLE value in Settings › Anchor; D = {gecerlici[0]:0.###} m is used instead of the different diameters in the file — please check.")));
        }
        // Every anchor row on every wall is overwritten with the single effective diameter, and
        // its steel area is then recomputed from the strand.
        foreach (var ankrajSatiri in tumAnkrajlar)
        {
            ankrajSatiri.DelgiCapiM = Settings.EtkinAnkrajDelgiCapiM;
            ankrajSatiri.HalattanCelikAlaniYaz();
        }

        foreach (var wall in Alternatives)
        {
            // Nulls are replaced before any migration step below dereferences these members.
            wall.WallPolygon ??= new List<RPoint>();
            wall.RetainedGround ??= new List<RPoint>();
            wall.PassiveGround ??= new List<RPoint>();
            wall.Soils ??= new List<RetainingSoil>();
            wall.RetainedSoils ??= new List<RetainingSoil>();
            wall.PassiveSoils ??= new List<RetainingSoil>();
            wall.Backfill ??= new RetainingSoil { Name = QuadeLin.Ortak.OrtakDil.Sec("Seçilmiş Dolgu", "Selected Backfill") };
            wall.Surcharges ??= new List<RetainingSurcharge>();
            wall.MigrateLegacyWater();

            wall.BetonSinifi ??= RetainingMalzeme.BetonSinifiAdi(Settings.Fck);
            wall.DonatiSinifi ??= RetainingMalzeme.DonatiSinifiAdi(Settings.Fyk);
            wall.PasPayiCm ??= System.Math.Round(Settings.PasPayi * 100, 1);
            // An older single buttress value is copied to both the front and rear members and then
            // cleared, so the copy happens only once.
            if (wall.LegacyButtressThickness is double legacyTw)
            {
                wall.FrontButtressWebThickness = legacyTw;
                wall.RearButtressWebThickness = legacyTw;
                wall.LegacyButtressThickness = null;
            }
            if (wall.LegacyButtressTopDepth is double legacyTop)
            {
                wall.FrontButtressTopDepth = legacyTop;
                wall.RearButtressTopDepth = legacyTop;
                wall.LegacyButtressTopDepth = null;
            }
            // SchemaVersion is not updated until after the loop, so every wall is checked against
            // the version the file was loaded with.
            if (SchemaVersion < 4)
                wall.GroundShape = wall.BackfillSlopeDeg > 1e-9 ? RetainingGroundShape.Egimli : RetainingGroundShape.Duz;
            // A stone wall from before version 6 that already has a polygon with at least 3 points
            // becomes manual, so the KGM template will not redraw its geometry.
            if (SchemaVersion < 6 && wall.Template == RetainingTemplate.StoneKgm &&
                wall.WallPolygon?.Count >= 3)
                wall.Template = RetainingTemplate.StoneManual;
            if (SchemaVersion < 5)
            {
                foreach (var soil in wall.Soils.Concat(wall.RetainedSoils).Concat(wall.PassiveSoils))
                    soil.DeltaSecim = RetainingDeltaSecim.IkiBolucPhi;
                wall.Backfill.DeltaSecim = RetainingDeltaSecim.IkiBolucPhi;
            }
            if (SchemaVersion < 8)
            {
                // Sürüm 8 öncesi su derinlikleri mutlak kaydedilmişti; yüzeyden itibaren derinliğe dönüştürülür.
                wall.WaterDepthRetained = System.Math.Max(0d, wall.WaterDepthRetained - System.Math.Max(0d, wall.RetainedSurfaceDepth));
                wall.WaterDepthPassive = System.Math.Max(0d, wall.WaterDepthPassive - RetainingGeometry.PassiveSurfaceDepth(wall));
            }
            // The version 10 step runs before the version 9 step, so a file older than 9 uses the
            // enlarged Height when its stem widening is computed.
            if (SchemaVersion < 10 && wall.WallType == RetainingWallType.ReinforcedConcrete)
                wall.Height += wall.BaseThickness;
            if (SchemaVersion < 9 && wall.WallType == RetainingWallType.ReinforcedConcrete)
            {
                // Eski betonarme geometride gövde genişlemeleri ve topuk genişliği eğim ve kalınlıklardan türetilir.
                double eski = System.Math.Max(0d, wall.Height * System.Math.Tan(
                    System.Math.Clamp(wall.StemFrontBatterDeg, 0d, 20d) * System.Math.PI / 180d));
                double front = System.Math.Min(eski, System.Math.Max(0d, wall.StemThicknessBottom - wall.StemThicknessTop));
                wall.RcStemFrontWiden = front;
                wall.RcStemRearWiden = System.Math.Max(0d, wall.StemThicknessBottom - wall.StemThicknessTop - front);
                wall.RcHeelWidth = System.Math.Max(0d, wall.BaseWidth - wall.ToeWidth - wall.StemThicknessBottom);
            }
            // Taş gövde iç kuvvetlerinde kh·W artık Ayarlar'a bağlıdır (AtaletKhWDahil); kapalıysa eski kayıtlar için kullanıcı uyarılır.
            if (SchemaVersion < 11 && !Settings.AtaletKhWDahil && wall.WallType == RetainingWallType.Stone)
                YuklemeNotlari.Add(QuadeLin.Ortak.OrtakDil.K("\"{0}\": taş gövde iç kuvvetlerinde ve derz kaymasında kh·W artık Ayarlar'daki kh·W seçeneğine bağlıdır (bu projede KAPALI). Eski sürüm gövdede kh·W'yi her zaman katıyordu; depremli gövde ve derz sonuçları değişebilir.", wall.Name));
            foreach (var soil in wall.Soils)
                soil.MigrateLegacyDepths();
            foreach (var soil in wall.RetainedSoils)
                soil.MigrateLegacyDepths();
            foreach (var soil in wall.PassiveSoils)
                soil.MigrateLegacyDepths();
            wall.Backfill.MigrateLegacyDepths();
            foreach (var surcharge in wall.Surcharges)
            {
                // The note is written with the width as loaded, before Normalize runs on the
                // surcharge.
                if (!surcharge.GenislikAnlamli && surcharge.Width > 1e-9)
                    YuklemeNotlari.Add(QuadeLin.Ortak.OrtakDil.K("\"{0}\" / \"{1}\": {2} tipi yükte genişlik ({3:0.##} m) girilmiş — bu tipte genişlik ANLAMSIZDIR ve sıfırlandı. Hesap bu değeri zaten kullanmıyordu; sonuçlar DEĞİŞMEZ.", wall.Name, surcharge.Name, surcharge.Type, surcharge.Width));
                surcharge.Normalize();
            }
            // Ortak zemin listesi boşsa eski tutulan/pasif taraf zeminlerinden kopyalanır.
            if (wall.Soils.Count == 0)
            {
                // Retained-side soils are preferred over passive ones. They are cloned so the
                // lists do not share objects.
                var legacy = wall.RetainedSoils.Count > 0 ? wall.RetainedSoils : wall.PassiveSoils;
                if (legacy.Count > 0) wall.Soils = legacy.Select(x => x.Clone()).ToList();
            }
            if (wall.Soils.Count == 0)
            {
                // The library is non-empty at this point, so index 0 exists. The clone gets a 0–6
                // m layer.
                var zemin = SoilLibrary[0].Clone();
                zemin.TopDepth = 0; zemin.BottomDepth = 6;
                wall.Soils.Add(zemin);
            }
            // A polygon with fewer than 3 points cannot describe a section, so it is rebuilt from
            // the wall's template.
            if (wall.WallPolygon.Count < 3)
                RetainingGeometry.ApplyTemplate(wall, wall.Template);
            RetainingGeometry.ProjectSoils(wall);
        }
        // Alternatives cannot be empty here, so falling back to the first wall is always possible.
        if (ActiveAlternativeId is null || !Alternatives.Any(x => x.Id == ActiveAlternativeId))
            ActiveAlternativeId = Alternatives[0].Id;
        SchemaVersion = 11;
    }

    private void EnsureSoilLibraryDefaults()
    {
        // Kütüphane zeminleri derinlikten bağımsız 0–1 m şablon olarak tutulur.
        if (SoilLibrary.Count == 0)
        {
            SoilLibrary.Add(new RetainingSoil
            {
                Name = "Geri Dolgu",
                SoilCode = "SM",
                ColorHex = "#D9C68F",
                Gamma = 1.8, GammaSat = 2.0, Phi = 30, Cohesion = 0, Cu = 0
            });
            SoilLibrary.Add(new RetainingSoil
            {
                Name = "Doğal Zemin",
                SoilCode = "CL",
                ColorHex = "#B9C58F",
                Gamma = 1.9, GammaSat = 2.0, Phi = 24, Cohesion = 1, Cu = 5
            });
        }
        // Colours are filled by position, and the depths set by the legacy migration are then
        // overwritten with the 0–1 m template range.
        for (int i = 0; i < SoilLibrary.Count; i++)
        {
            SoilLibrary[i].MigrateLegacyDepths();
            if (string.IsNullOrWhiteSpace(SoilLibrary[i].ColorHex))
                SoilLibrary[i].ColorHex = RetainingPalette.HexFor(i);
            SoilLibrary[i].TopDepth = 0;
            SoilLibrary[i].BottomDepth = 1;
        }
    }
}

public static class RetainingPalette
{
    private static readonly string[] Colors =
    {
        "#D9C68F", "#B9C58F", "#D6A978", "#B8B7D7", "#95C8C1", "#D7B6A5",
        "#A8BCD8", "#C7A6C8", "#C8C39B", "#A9C69B", "#D0A2A2", "#AAB6A3"
    };

    /// <summary>
    /// The index wraps over the 12 entries by its magnitude: 13 gives the second entry, and −1 also
    /// gives the second.
    /// </summary>
    public static string HexFor(int index) => Colors[Math.Abs(index) % Colors.Length];

    /// <summary>
    /// Any empty or malformed input falls back to the first palette colour instead of failing.
    /// </summary>
    public static string NormalizeHex(string? value)
    {
        if (string.IsNullOrWhiteSpace(value)) return Colors[0];
        string raw = value.Trim();
        if (!raw.StartsWith('#')) raw = "#" + raw;
        // Only a '#' followed by exactly six hex digits passes. For example, "abc123" becomes
        // "#ABC123", while "#12345" is rejected.
        if (raw.Length != 7 || !int.TryParse(raw.AsSpan(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _))
            return Colors[0];
        return raw.ToUpperInvariant();
    }
}

/// <summary>
/// Seismic coefficients kh and kv, with two angles in degrees for the minus-kv and plus-kv cases.
/// </summary>
public sealed record RetainingSeismic(double Kh, double Kv, double ThetaMinusKvDeg, double ThetaPlusKvDeg);
public sealed record RetainingKuvvetOku(string Ad, double Deger, double X, double Y, int Yon);
public sealed record RetainingDerzNokta(double Z, double Oran);
