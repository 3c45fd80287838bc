/*
 * Suggests a depth for the next support in a section and checks a candidate depth against every
 * anchor and strut already in it. Both methods read only the section's Anchors and Struts lists
 * and keep no state, so a suggested depth can be passed straight to IsDepthValid.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Ankraj ve çelik boru desteklerinin düşey aralığını denetler ve yeni
/// destek için derinlik önerir. İki destek arasındaki düşey mesafe en az
/// <see cref="MinimumVerticalClearance"/> olmalıdır.
/// </summary>
public static class SupportSpacingValidator
{
    public const double MinimumVerticalClearance = 1.5;
    public const double DefaultVerticalIncrement = 2.50;

    public static double SuggestNextDepth(ProjectModel project, ShoringSection section)
    {
        var existing = section.Anchors.Select(a => a.Depth)
            .Concat(section.Struts.Select(s => s.Depth))
            .ToList();
        // With no supports the first suggestion is 3.00; otherwise it is the deepest anchor or
        // strut plus 2.50, so supports at 3.0 and 5.5 give 8.0.
        return existing.Count == 0
            ? 3.00
            : existing.Max() + DefaultVerticalIncrement;
    }

    public static bool IsDepthValid(ProjectModel project, ShoringSection section, double depth,
        object? exclude, out string? conflictMessage)
    {
        foreach (var anchor in section.Anchors)
        {
            // Passing the support being edited as exclude stops it from conflicting with its own
            // current depth; the match is by reference, not by value.
            if (ReferenceEquals(anchor, exclude)) continue;
            // A support whose depth differs by at least the clearance is skipped, and the 1e-9
            // slack lets an exact 1.5 gap pass, so an anchor at 3.0 accepts 4.5 but rejects 4.4;
            // anchors are checked before struts and the first conflict ends the check.
            if (Math.Abs(anchor.Depth - depth) >= MinimumVerticalClearance - 1e-9) continue;
            conflictMessage = Dil.C(RenvefenBasarim.Strings.Yardim34, anchor.Number,
                anchor.Depth, MinimumVerticalClearance);
            return false;
        }
        foreach (var strut in section.Struts)
        {
            if (ReferenceEquals(strut, exclude)) continue;
            if (Math.Abs(strut.Depth - depth) >= MinimumVerticalClearance - 1e-9) continue;
            conflictMessage = Dil.C(RenvefenBasarim.Strings.Yardim35, strut.Number,
                strut.Depth, MinimumVerticalClearance);
            return false;
        }

        conflictMessage = null;
        return true;
    }
}
