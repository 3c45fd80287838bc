/*
 * Finds pipe-delimited tokens in a text and returns each one with its pipes.
 */
using System;
using System.Collections.Generic;

namespace VeriRaporu.Rapor;

public static partial class VeriRaporuSablon
{
    /// <summary>
    /// Scanning resumes after the closing pipe, so "|a b|x|" skips "|a b|" for its space and yields
    /// nothing more.
    /// </summary>
    public static IEnumerable<string> LimitlerN(string metin) { int i = 0; while (true) { int c = metin.IndexOf('|', i); if (c < 0) break; int dd = metin.IndexOf('|', c + 1); if (dd < 0) break; string t = metin.Substring(c, dd - c + 1); i = dd + 1; if (t.Length <= 2 || t.Contains(' ')) continue; yield return t; } }
}
