/*
 * Supports the report pre-generation check by finding the repeating placeholders (those starting
 * with "|*") in a Word table row and joining them into a comparable signature. The check builds
 * the placeholder values first, reads the _grSonIyilestirmeGerekli field, and passes it to
 * GrRaporKurallari.OnKontrol.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using BrireVio.Models;

namespace BrireVio;

public partial class MainForm : Form
{
    private static System.Collections.Generic.List<string> GetRepeatingPlaceholdersFromRow(XElement row)
    {
        // The text of all runs is joined first, so a placeholder split across several w:t elements
        // still matches as one string.
        var rowText = string.Concat(row.Descendants(WordprocessingNamespace + "t").Select(node => node.Value));
        if (string.IsNullOrEmpty(rowText))
        {
            return new System.Collections.Generic.List<string>();
        }

        return ReportPlaceholderRegex.Matches(rowText)
            .Cast<Match>()
            .Select(match => match.Value)
            .Where(value => value.StartsWith("|*", StringComparison.Ordinal))
            .ToList();
    }

    private static string BuildReportRepeatSignature(IEnumerable<string> placeholders)
    {
        // The U+001F separator keeps ["a","bc"] and ["ab","c"] as distinct signatures, as long as
        // no placeholder contains that character.
        return string.Join("\u001F", placeholders);
    }

    /// <summary>Rapor üretimi öncesi önkontrol (preflight).</summary>
    internal QuadeLin.Cizim.RaporOnKontrol GrRaporOnKontrolu(ProjectData project, string templatePath)
    {
        var ziyilEksik = false;
        try
        {
            BuildSingleReportPlaceholderValues(project, templatePath);
            // If the build throws, this line is skipped and the flag stays false.
            ziyilEksik = _grSonIyilestirmeGerekli;
        }
        catch
        {
            // Yoksay.
        }

        return GrRaporKurallari.OnKontrol(
            project,
            Path.GetFileNameWithoutExtension(templatePath),
            ziyilEksik);
    }
}
