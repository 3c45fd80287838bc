/*
 * Builds a PLAXIS command script for one retaining wall, writes it to a text file under the user
 * root's PLAXIS folder and returns that path with the export's warnings. The settings choose the
 * plate, interface, load, safety-phase and mesh options, and the wall gives the title and the file
 * name.
 */
using BrireVio.RetainingStructures;

namespace QuadeLin.Korelasyon.Plaxis;

/// <summary>Bir PLAXIS aktarımının sonucu: yazılan komut dosyası ve uyarılar.</summary>
public sealed class PlaxisAktarimSonucu
{
    public string ProjeDosyasi { get; init; } = string.Empty;
    public List<string> Uyarilar { get; } = new();
}

/// <summary>
/// Modüllerden PLAXIS 2D'ye aktarım: komut betiği kullanıcı kökünde "PLAXIS" altına duvar adıyla
/// yazılır (Plaxis Input › komut satırında çalıştırılır).
/// </summary>
public static class PlaxisBridge
{
    public static PlaxisAktarimSonucu RetainingWallToPlaxis(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        var betik = RetainingPlaxisExport.Build(wall, settings, new RetainingPlaxisExportOptions
        {
            Title = wall.Name,
            WallAsPlate = settings.PlaxisDuvarPlate,
            PlateInterfaces = settings.PlaxisArayuz,
            IncludeLoads = settings.PlaxisYukler,
            IncludeSafetyPhase = settings.PlaxisSafetyFazi,
            MeshCoarseness = settings.PlaxisAgYogunlugu,
            WarningsAsComments = true,
        });

        string klasor = QuadeLin.Ortak.OrtakKullaniciKoku.Alt("PLAXIS");
        Directory.CreateDirectory(klasor);
        // A blank name becomes "Duvar" and each invalid file name character becomes '_', so "A/B"
        // is written as "A_B_plaxis.txt"; an existing file of that name is overwritten, and the
        // file has no byte order mark.
        string ad = string.IsNullOrWhiteSpace(wall.Name) ? "Duvar" : wall.Name.Trim();
        foreach (char c in Path.GetInvalidFileNameChars()) ad = ad.Replace(c, '_');
        string dosya = Path.Combine(klasor, ad + "_plaxis.txt");
        File.WriteAllText(dosya, betik.Script, new System.Text.UTF8Encoding(false));

        var sonuc = new PlaxisAktarimSonucu { ProjeDosyasi = dosya };
        sonuc.Uyarilar.AddRange(betik.Warnings);
        return sonuc;
    }
}
