using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Integration;

namespace BrireVio.RetainingStructures;

/// <summary>PLAXIS 2D komut betiği seçenekleri (dayanma duvarı).</summary>
public sealed class RetainingPlaxisExportOptions
{
    public string Title { get; set; } = "DAYANMA DUVARI";
    public bool WallAsPlate { get; set; }
    public bool PlateInterfaces { get; set; } = true;
    public bool IncludeLoads { get; set; } = true;
    public bool IncludeSafetyPhase { get; set; } = true;
    public double MeshCoarseness { get; set; } = 0.06;
    /// <summary>Uyarılar betiğin başına "#" yorum satırı olarak yazılır.</summary>
    public bool WarningsAsComments { get; set; }
}

/// <summary>PLAXIS 2D komut betiği ve dışa aktarım uyarıları.</summary>
public sealed class RetainingPlaxisExportResult
{
    public string Script { get; init; } = string.Empty;
    public List<string> Warnings { get; } = new();
}

/// <summary>
/// Dayanma duvarını PLAXIS 2D komut betiğine çevirir: toptan göçmedeki kesit (duvar → ShoringStabilityRequest,
/// <see cref="RetainingGlobalStability.BuildRequest"/>) Renvefen.Core'da bölge modeline kurulur ve
/// <see cref="PlaxisExport.Build"/> ile yazılır. Duvar formları ton/m birimlidir; PLAXIS kN/m ister.
/// </summary>
public static class RetainingPlaxisExport
{
    public static RetainingPlaxisExportResult Build(RetainingWallAlternative wall, RetainingModuleSettings settings,
        RetainingPlaxisExportOptions options)
    {
        RetainingGeometry.EnsureGround(wall);
        RetainingGeometry.ProjectSoils(wall);
        var request = RetainingGlobalStability.BuildRequest(wall, settings, RetainingGlobalStability.YogunlukAyari(settings), new List<string>());
        var model = ShoringStability.BuildModel(request, new List<string>(), out string neden)
            ?? throw new InvalidOperationException(neden);

        var uyarilar = new List<string>();
        // Materials are the wall body (0) followed by the wall's soils in order (1 + i).
        for (int i = 0; i < wall.Soils.Count && 1 + i < model.Layers.Count; i++)
        {
            var katman = model.Layers[1 + i];
            var s = wall.Soils[i];
            if (s.Es > 1e-9)
            {
                katman.ElasticModulusMpa = s.Es;
                katman.PoissonRatio = SoilLayer.VarsayilanPoissonExport;
                uyarilar.Add(string.Format(OrtakDil.Sec("{0}: Poisson oranı duvar formunda yok; ν = {1:0.00} alındı.",
                    "{0}: the wall form has no Poisson's ratio; ν = {1:0.00} was used."), katman.Name, SoilLayer.VarsayilanPoissonExport));
            }
        }
        // The wall body (material 0) is linear elastic concrete of the wall's class (ν = 0.20).
        model.Layers[0].ElasticModulusMpa = RetainingMalzeme.EcMpa(settings.MalzemeIle(wall).Fck);
        model.Layers[0].PoissonRatio = 0.2;
        foreach (var katman in model.Layers)
        {
            katman.UnitWeight = Birim.TonM3ToKnM3(katman.UnitWeight);
            katman.SaturatedUnitWeight = Birim.TonM3ToKnM3(katman.SaturatedUnitWeight);
            katman.Cohesion = Birim.TonM2ToKpa(katman.Cohesion);
            katman.UndrainedShearStrength = Birim.TonM2ToKpa(katman.UndrainedShearStrength);
        }
        foreach (var y in model.Surcharges)
        {
            y.Q1 = Birim.TonM2ToKpa(y.Q1);
            y.Q2 = Birim.TonM2ToKpa(y.Q2);
        }

        var sonuc = PlaxisExport.Build(model, new PlaxisExportOptions
        {
            Title = options.Title,
            RetainingAsPlate = options.WallAsPlate,
            IncludeLoads = options.IncludeLoads,
            IncludePhases = options.IncludeSafetyPhase,
            MeshCoarseness = options.MeshCoarseness,
        });
        if (!sonuc.Produced)
            throw new InvalidOperationException(string.Join(Environment.NewLine, sonuc.Blockers));
        uyarilar.AddRange(sonuc.Warnings);

        string betik = sonuc.Script;
        if (options.WarningsAsComments && uyarilar.Count > 0)
            betik = string.Concat(uyarilar.Select(u => "# " + u + Environment.NewLine)) + betik;
        var cikti = new RetainingPlaxisExportResult { Script = betik };
        cikti.Warnings.AddRange(uyarilar);
        return cikti;
    }
}
