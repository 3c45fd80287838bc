/*
 * Derives the foundation's short and long plan sides for the report from the building's
 * dimensions, chosen by foundation type.
 */
using BrireVio.Models;

namespace BrireVio;

public partial class ReportSetupForm : Form
{
    private (decimal Short, decimal Long) ReportFoundationDimensions()
    {
        var b = _project.Building;
        var type = (b.FoundationType ?? string.Empty).Trim();
        if (type == "Radye" || type == "Kazıklı Radye")
            return (Math.Max(0.01m, b.ShortSide), Math.Max(0.01m, b.LongSide));
        if (type == "Dairesel Tekil")
        {
            var d = Math.Max(0.01m, b.CircularFoundationDiameter);
            var area = (decimal)Math.PI * d * d / 4m;
            // A circular footing becomes the square of equal area: diameter 2 gives area about
            // 3.1416 and side about 1.772.
            var side = (decimal)Math.Sqrt((double)Math.Max(0.000001m, area));
            return (side, side);
        }
        var s = Math.Max(0.01m, b.FoundationShortSide > 0m ? b.FoundationShortSide : b.ShortSide);
        // Sides of zero or less fall back to the building's sides, and the long side is raised to
        // at least the short one.
        var l = Math.Max(s, b.FoundationLongSide > 0m ? b.FoundationLongSide : b.LongSide);
        return (s, l);
    }
}
