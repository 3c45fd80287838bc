/*
 * Immutable record holding two strings, two flags and Fs, compared by value.
 */
namespace BrireVio.RetainingStructures
{
    public sealed record RetainingGocmeYontem(
        string Yontem,
        string Denge,
        bool Yakinsadi,
        bool Uygulanabilir,
        double Fs);
}
