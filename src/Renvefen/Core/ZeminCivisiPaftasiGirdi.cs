/*
 * Bundles a sheet's inputs: required wizard input and built result, optional run and design
 * outputs, and a default sheet identity.
 */
using QuadeLin.Cizim;

namespace Renvefen.Core;

public sealed class ZeminCivisiPaftasiGirdi
{
    public required ZeminCivisiSihirbazGirdisi Girdi { init; get; }

    public required ZeminCivisiSihirbazSonucu Kurulan { init; get; }

    public ZeminCivisiKosumSonucu? Kosum { init; get; }

    public ZeminCivisiTasarimCiktisi? Cikti { init; get; }

    public PaftaKimligi Kimlik { init; get; } = new();
}
