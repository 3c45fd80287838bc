/*
 * Builds the slope analysis model from the workspace's drawing and assignments. BuildModel checks
 * its inputs in order (graph, materials, derived ground surface) and returns null with a reason at
 * the first one missing. Otherwise it fills a SlopeModel with layers, settings, water, the
 * validated region profile, surcharges, active anchors and the coating input. Both warning lists
 * are cleared at the start of every build and refilled during it. The sampled gap scan runs only
 * after the profile is attached, because it reads model.Profile.
 */
using Renvefen.Core;

namespace Renvefen.Core.Uygulama;

public sealed partial class WorkspaceState
{
    /// <summary>Su düzeyi olarak işaretli çizgilerden su poligonunu kurar; yoksa null.</summary>
    public Polyline? BuildWaterLevel()
    {
        // Collects indices into Segments rather than segments, because ChainToPolyline takes the
        // full list together with the chosen indices.
        var water = new List<int>();
        for (int i = 0; i < Segments.Count; i++)
        {
            if (Segments[i].Role == SegmentRole.Water)
            {
                water.Add(i);
            }
        }
        // With no Water-role lines this returns null, which BuildModel reads as "water disabled".
        return water.Count == 0 ? null : EditTools.ChainToPolyline(Segments, water);
    }

    /// <summary>
    /// Zemin yüzeyini bölge grafından türetir; graf yoksa null.
    /// </summary>
    public Polyline? BuildGroundSurface()
    {
        // The ground surface comes from the region graph, not from the drawn lines, so it reflects
        // the last RebuildRegions.
        return Graph == null ? null : RegionProfile.DeriveGroundSurface(Graph);
    }

    /// <summary>Model kurulurken toplanan uyarılar.</summary>
    public List<string> BuildWarnings => buildWarnings;
    /// <summary>Yapı yükü uyarıları.</summary>
    public List<string> YapiYukUyarilari => yapiYukUyarilari;

    /// <summary>Çizim ve atamalardan analiz modelini kurar; bir şey eksikse nedenini verir.</summary>
    public SlopeModel? BuildModel(out string reason)
    {
        // The reason stays empty on success. The warning lists are cleared here, so a failed build
        // leaves both empty.
        reason = string.Empty;
        BuildWarnings.Clear();
        YapiYukUyarilari.Clear();
        if (Graph == null)
        {
            reason = baa.bdm.aNa();
            return null;
        }
        if (Materials.Count == 0)
        {
            reason = baa.bdm.aNB();
            return null;
        }
        // This check is separate from the Graph check because the graph can exist while
        // RegionProfile finds no ground surface in it.
        Polyline? ground = BuildGroundSurface();
        if (ground == null)
        {
            reason = baa.bdm.aNb();
            return null;
        }
        var model = new SlopeModel { Name = baa.bdm.aNC(), GroundSurface = ground };
        model.Layers.AddRange(Materials);
        model.Settings = Settings;
        model.Seismic = Seismic;
        Polyline? water = BuildWaterLevel();
        // Without water lines, Level is set to an empty polyline rather than null. UAlaniniKullan
        // holds only when the flag is set and a field is actually present.
        model.Water = new WaterTable
        {
            Enabled = water != null,
            WaterUnitWeight = WaterUnitWeight,
            Level = water ?? new Polyline(),
            UAlani = SizmaUAlani,
            UAlaniniKullan = SizmaUAlaniniKullan && SizmaUAlani != null,
        };
        // Kullanıcı tanımlı U alanı kullanılıyorsa su hesabı da etkinleştirilir.
        if (model.Water.UAlaniniKullan)
        {
            model.Water.Enabled = true;
        }
        var profile = new RegionProfile(Graph, Materials);
        profile.SetGroundSurface(ground);
        // A profile that fails validation discards the half-built model and passes back the
        // profile's own reason.
        if (!profile.Validate(out string profileReason))
        {
            reason = profileReason;
            return null;
        }
        model.Profile = profile;
        // Profile surcharges are added first, then the profile's structure-load warnings, then the
        // gap scan, and only then the user line loads.
        model.Surcharges.AddRange(profile.BuildSurcharges());
        YapiYukUyarilari.AddRange(profile.YapiYukuUyarilari());
        AceDikmeKusaklariniMesafeyeGoreYaz(model);
        // Inactive line loads are skipped, as are inactive anchors below.
        foreach (Surcharge load in LineLoads)
        {
            if (load.Active)
            {
                model.Surcharges.Add(load);
            }
        }
        model.Anchors.AddRange(Anchors.Where(a => a.Active));
        model.Kaplama = Kaplama.Etkin ? Kaplama.Kopya() : null;
        return model;
    }

    /// <summary>Zemin kolonlarındaki bantlar arasında kalan en büyük boşluğu tarar; belirginse uyarı ekler.</summary>
    private void AceDikmeKusaklariniMesafeyeGoreYaz(SlopeModel model)
    {
        // Only a RegionProfile can be scanned; any other profile type adds no warning.
        if (model.Profile is not RegionProfile profile)
        {
            return;
        }
        // Lower depth bound is minY − (maxY − minY) − 1. For example, ground Y from 10 to 30 gives
        // 10 − 20 − 1 = −11.
        double mesafelendirmeBaslangici = model.GroundSurface.MinX;
        double derinlikAltSiniri = model.GroundSurface.Points.Min(p => p.Y)
            - (model.GroundSurface.Points.Max(p => p.Y) - model.GroundSurface.Points.Min(p => p.Y)) - 1.0;
        double maxBosluk = 0;
        double maxBoslukX = double.NaN;
        // Samples 61 evenly spaced x positions from MinX to MaxX inclusive. For example, MinX 0
        // and MaxX 120 gives a step of 2.
        for (int i = 0; i <= 60; i++)
        {
            double x = mesafelendirmeBaslangici + (model.GroundSurface.MaxX - mesafelendirmeBaslangici) * i / 60.0;
            double groundY = model.GroundSurface.YAt(x);
            // Positions where the ground has no height are skipped.
            if (double.IsNaN(groundY))
            {
                continue;
            }
            List<ColumnBand> band = new List<ColumnBand>();
            model.Profile!.ColumnBands(x, derinlikAltSiniri, groundY, band);
            // A gap needs at least two bands in the column.
            if (band.Count < 2)
            {
                continue;
            }
            for (int b = 0; b + 1 < band.Count; b++)
            {
                // The gap is positive when band b+1 tops out below the bottom of band b. For
                // example, YLow 5.0 and next YHigh 4.9 gives 0.1.
                double gap = band[b].YLow - band[b + 1].YHigh;
                if (gap > maxBosluk) { maxBosluk = gap; maxBoslukX = x; }
            }
        }
        // Only the single largest gap over all samples is reported, with its x, and only if it
        // exceeds 0.05.
        if (maxBosluk > 0.05)
        {
            BuildWarnings.Add(baa.bdm.amZ()
                + maxBoslukX.ToString(baa.bdm.cU())
                + baa.bdm.amz()
                + maxBosluk.ToString(baa.bdm.cU())
                + baa.bdm.abb()
                + baa.bdm.aNA());
        }
    }
}
