/*
 * Carries the page and header-band top that Grup needs to draw group captions.
 */
namespace VeriRaporu.Cizim;

internal readonly struct SutunCizimGeometrisi
{
    public CizimSayfasi Sayfa { get; }
    public double UstBas { get; }
    public SutunCizimGeometrisi(CizimSayfasi sayfa, double ustBas)
    {
        Sayfa = sayfa;
        UstBas = ustBas;
    }
}
