/*
 * Immutable positional records hold per-depth section results, with value-based equality;
 * KuyuSeviyeHukmu nests the Ankrajli and Ankrajsiz KuyuKesitTesiri values and a KuyuKesmeHukmu
 * beside separate design VtTasarimTon and MtTasarimTonM fields.
 */
namespace BrireVio.RetainingStructures
{
    public sealed record KuyuKesitTesiri(string Yer, double DerinlikM, double VsTon, double MsTonM, double VdTon, double MdTonM, double VtDepremsizTon, double MtDepremsizTonM, double VtDepremliTon, double MtDepremliTonM, string Gerekce);

    public sealed record KuyuAnkraji(double DerinlikM, double YatayTonM, bool Aktif);

    public sealed record KuyuSeviyeHukmu(string Yer, double DerinlikM, double KalinlikM, KuyuKesitTesiri Ankrajli, KuyuKesitTesiri Ankrajsiz, double VtTasarimTon, double MtTasarimTonM, string BelirleyiciDurum, KuyuKesmeHukmu Kesme, string Gerekce);

    /// <summary>
    /// Yeterli is stored as given, not computed from VcTon or VdTon here.
    /// </summary>
    public sealed record KuyuKesmeHukmu(string Yer, double KalinlikM, double dM, double VcrTon, double VcTon, double VdTon, bool Yeterli, string Gerekce);
}
