using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// <b>Dayanma (istinat) duvarı</b> toptan göçme sonucu için girdi damgası.
///
/// Damga, duvar ve modül ayarlarından mühendislik dışı alanlar çıkarılarak
/// hesaplanır. Kayıtlı sonucun damgası güncel damgayla eşleşmiyorsa sonuç
/// eskimiş sayılır.
/// </summary>
public static class DayanmaGirdiDamgasi
{
    // Kimlik, çizim adı, 3B sahne derinliği ve toplam uzunluk toptan göçme
    // sonucunu değiştirmez; damgaya girmez.
    private static readonly string[] DuvardanCikarilan =
    {
        "Id",
        "DxfName",
        "SceneDepth3D",
        "DuvarToplamUzunlukM"
    };

    /// <summary>
    /// These cost, quantity, PLAXIS export, drawing-grid and global-stability mesh/drawing fields
    /// are left out of the stamp, so editing any of them keeps a saved result current.
    /// </summary>
    private static readonly string[] AyardanCikarilan =
    {
        // Çizim ızgarası.
        "SnapToGrid",
        "GridStep",
        // Birim fiyatlar ve para birimi.
        "FiyatBetonM3",
        "FiyatDonatiTon",
        "FiyatKalipM2",
        "FiyatTasM3",
        "FiyatImalatM3",
        "ParaBirimi",
        // Metraj ayarları.
        "DonatiTicariBoyM",
        "GovdeCirozu",
        "CirozAdetM2",
        "CirozCapMm",
        "DosemeCirozu",
        "TemelCirozu",
        "SehpaVar",
        "SehpaCapMm",
        "SehpaAdetM2",
        "KancaIndirimi",
        "SarimIndirimi",
        // PLAXIS aktarım ayarları.
        "PlaxisDuvarPlate",
        "PlaxisArayuz",
        "PlaxisYukler",
        "PlaxisSafetyFazi",
        "PlaxisAgYogunlugu",
        // Toptan göçme çizim/ağ ayarları.
        "ToptanGocmeYogunlugu",
        "ToptanGocmeKamaAltiniOyma"
    };

    // Ad ve renk yalnız görünümdür; her düzeyden çıkarılır.
    private static readonly string[] HerYerdenCikarilan = { "Name", "ColorHex" };

    /// <summary>
    /// Duvar ve ayarlar için girdi damgasını hesaplar.
    /// </summary>
    public static string Hesapla(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        ArgumentNullException.ThrowIfNull(wall);
        ArgumentNullException.ThrowIfNull(settings);

        // Each branch gets its own exclusion list, so a field name is dropped only from the branch
        // whose list names it.
        var root = new JsonObject
        {
            ["Duvar"] = OrtakDamga.Dugum(wall, DuvardanCikarilan),
            ["Ayarlar"] = OrtakDamga.Dugum(settings, AyardanCikarilan),
        };
        // This runs after both branches are built, so Name and ColorHex are removed at every depth
        // in wall and settings alike, and renaming or recolouring never stales a result.
        OrtakDamga.HerYerdenCikar(root, HerYerdenCikarilan);
        return OrtakDamga.Ozet(root);
    }

    /// <summary>Toptan göçme sonucu raporlanmadan önce bunu sorun.</summary>
    /// <remarks>
    /// Sonuç yoksa GÜNCEL sayılmaz — "henüz yok" ile "eskimiş" ayrımı için
    /// <see cref="ToptanGocmeEskimis"/> ayrıca ele alınır.
    /// </remarks>
    public static bool ToptanGocmeGuncel(
        RetainingWallAlternative wall,
        RetainingModuleSettings settings)
    {
        // A missing result is never current, and any difference in the stamp string marks it out
        // of date.
        var stab = wall.GlobalStability;
        return stab != null && stab.InputStamp == Hesapla(wall, settings);
    }

    /// <summary>
    /// Bu duvarda bir analiz sonucu var AMA model o sonuçtan sonra değişmiş mi.
    /// </summary>
    public static bool ToptanGocmeEskimis(
        RetainingWallAlternative wall,
        RetainingModuleSettings settings)
    {
        // Stale requires an existing result, so a wall with no result is neither current nor stale
        // and is not returned by Eskimisler.
        return wall.GlobalStability != null
            && !ToptanGocmeGuncel(wall, settings);
    }

    /// <summary>
    /// Yalnız geçerli toptan göçme sonucu. Eskimiş ya da olmayan sonuç için null.
    /// </summary>
    public static RetainingGlobalStabilityResult? GuncelToptanGocme(
        RetainingWallAlternative wall,
        RetainingModuleSettings settings)
    {
        // Null covers both "no result" and "stale result"; use ToptanGocmeEskimis to tell them
        // apart.
        return ToptanGocmeGuncel(wall, settings)
            ? wall.GlobalStability
            : null;
    }

    /// <summary>
    /// Sonucu eskimiş duvarlar.
    /// </summary>
    public static IReadOnlyList<RetainingWallAlternative> Eskimisler(
        IEnumerable<RetainingWallAlternative> duvarlar,
        RetainingModuleSettings settings)
        => duvarlar.Where(w => ToptanGocmeEskimis(w, settings)).ToList();

    /// <summary>
    /// Eskimiş sonuç uyarısı, oturum diline göre.
    /// </summary>
    public static string EskimisMetni
        => OrtakDil.Sec(
            "⚠ ESKİMİŞ SONUÇ — model değişti, yeniden analiz edin.",
            "⚠ STALE RESULT — the model has changed, run the analysis again.");
}
