/*
 * Helpers for the form: a labelled Mi option for lists, index-based pickers over value tuples, and
 * scaling of data points into a plot rectangle.
 */
using System.Drawing.Drawing2D;
using System.IO.Compression;
using System.Text.Json;
using BrireVio.Models;
using Iksa.Core.Models;
using Iksa.Core.Services;

namespace BrireVio;

public partial class EngineeringModulesForm : Form
{
    private sealed record RockMiOption(string Name, decimal Mi, decimal Deviation)
    {
        /// <summary>
        /// Rounds both numbers to whole values, so Mi 12.4 and Deviation 2.6 show as "(12±3)".
        /// </summary>
        public override string ToString() => $"{Name} ({Mi:0}±{Deviation:0})";
    }

    /// <summary>
    /// Zone is never returned; 0 gives Su, 1 gives Dur, and any other index, negative included,
    /// gives Ort.
    /// </summary>
    private static decimal Sel((decimal Zone, decimal Su, decimal Dur, decimal Ort) p, int s) => s switch
    {
        0 => p.Su,
        1 => p.Dur,
        _ => p.Ort
    };

    private static decimal Sel((decimal Zone, decimal Su, decimal Dur, decimal Ort, decimal Test) p, int s) => s switch
    {
        0 => p.Su,
        1 => p.Dur,
        2 => p.Ort,
        _ => p.Test
    };

    /// <summary>
    /// Y is subtracted from Bottom because screen Y grows downward: Y 5 with maxY 10 on a
    /// 200-pixel-high plot lands 100 pixels above the bottom.
    /// </summary>
    private static PointF Pf((double X, double Y) p, Rectangle plot, double maxX, double maxY) => new(plot.Left + (float)(p.X / maxX * plot.Width), plot.Bottom - (float)(p.Y / maxY * plot.Height));
}
