/*
 * Declares an immutable record that holds one numbered row of retaining-structure values.
 */
namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Because this is a positional record, two instances are equal when all eight values match.
    /// </summary>
    public sealed record RetainingGabionSira(
        int     Sira,
        double  Kot,
        double  Genislik,
        double  UstAgirlik,
        double  NEfektif,
        double  Itki,
        double  KaymaOrani,
        double  DevrilmeOrani);
}
