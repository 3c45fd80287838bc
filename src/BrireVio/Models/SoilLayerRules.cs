/*
 * Classifies soil codes for consolidation, Cn and liquefaction checks, and re-stacks soil layers
 * into a gapless column that starts at zero. The three consolidation checks normalize the code by
 * removing hyphens, trimming and upper-casing it; the liquefaction check only trims and
 * upper-cases it.
 */
namespace BrireVio.Models;

public static class SoilLayerRules
{
    public static bool SupportsConsolidation(string soilCode)
    {
        // Null becomes empty and matches nothing, and stripping hyphens makes "C-L" match "CL".
        string normalized = (soilCode ?? string.Empty).Replace("-", string.Empty).Trim().ToUpperInvariant();
        return normalized is "CL" or "CH" or "ML" or "MH" or "PT" or
                "OH" or "OL" or "CIH" or "CLH" or "SIH" or "CIV" or "CLV" or
                "SIV" or "CIL" or "CLL" or "SIL" or "CIM" or "CLM" or "SIM";
    }

    public static bool CnBirAlinir(string soilCode)
    {
        string normalized = (soilCode ?? string.Empty).Replace("-", string.Empty).Trim().ToUpperInvariant();
        // These four silt codes are excluded here, and every other code falls back to the
        // consolidation set.
        if (normalized is "ML" or "OL" or "SIL" or "SIM")
            return false;
        return SupportsConsolidation(soilCode);
    }

    public static bool IsConsolidatableClay(string soilCode)
    {
        string normalized = (soilCode ?? string.Empty).Replace("-", string.Empty).Trim().ToUpperInvariant();
        // The prefix test also accepts unlisted codes, so "CL-SA" normalizes to "CLSA" and returns
        // true.
        return normalized is "CL" or "CH" or "CIH" or "CLH" or "CIV" or "CLV" or
                "CIL" or "CLL" or "CIM" or "CLM" ||
               normalized.StartsWith("CL", StringComparison.Ordinal);
    }

    public static bool IsLiquefiableSoil(string soilCode, bool useEscs)
    {
        string code = (soilCode ?? string.Empty).Trim().ToUpperInvariant();
        // Hyphens are kept here, so "SP-SM" matches but "SPSM" does not.
        if (!useEscs)
            return code is "SM" or "SC" or "SP" or "SW" or "ML" or
                    "SP-SM" or "SP-SC" or "SW-SM" or "SW-SC";

        return code is "SAW" or "SAM" or "SIM" or "SAP" or "SAU" or "SAG" or
                 "SIL" or "SISA" or "CLSA";
    }

    public static void NormalizeContinuous(IList<SoilLayer> layers)
    {
        if (layers.Count == 0)
            return;

        var ordered = layers.OrderBy(layer => layer.TopElevation).ToList();
        // Each thickness is at least 0.10, so a layer from 2.00 to 1.95 keeps a thickness of 0.10.
        var thicknesses = ordered.Select(layer => Math.Max(0.10m, layer.BottomElevation - layer.TopElevation)).ToList();
        // Each layer starts at the bottom of the previous one, so layers at 0–2 and 3–5 become 0–2
        // and 2–4.
        ordered[0].TopElevation = 0m;
        ordered[0].BottomElevation = ordered[0].TopElevation + thicknesses[0];
        for (int i = 1; i < ordered.Count; i++)
        {
            ordered[i].TopElevation = ordered[i - 1].BottomElevation;
            ordered[i].BottomElevation = ordered[i].TopElevation + thicknesses[i];
        }

        // The caller's list is refilled in sorted order, and the same layer objects are changed in
        // place.
        layers.Clear();
        foreach (var layer in ordered)
            layers.Add(layer);
    }
}
