/*
 * Positional record pairing a shared earthquake result with two numbers and notes.
 */
using System.Collections.Generic;

namespace Renvefen.Core
{
public sealed record RenvefenNewmarkSonucu(Ortak.OrtakDepremSonucu Deprem, double St, double KhTasarimRenvefen, IReadOnlyList<string> Notlar);
}
