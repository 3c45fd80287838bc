/*
 * Immutable record grouping a layer name, top and bottom elevations, and a pattern string.
 */
namespace QuadeLin.Cizim;
public sealed record ZeminTabakaCizimi(string Ad, double UstKot, double AltKot, string Desen);
