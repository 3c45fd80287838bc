/*
 * Groups one border line for each of a cell's four sides into an immutable value, with presets
 * giving all four sides the same line.
 */
namespace VeriRaporu.Rapor;

public readonly record struct Kenarlar(
    KenarCizgi Sol,
    KenarCizgi Sag,
    KenarCizgi Ust,
    KenarCizgi Alt)
{
    public static readonly Kenarlar Yok = new(
        KenarCizgi.Yok, KenarCizgi.Yok, KenarCizgi.Yok, KenarCizgi.Yok);

    public static readonly Kenarlar Ince = new(
        KenarCizgi.Ince, KenarCizgi.Ince, KenarCizgi.Ince, KenarCizgi.Ince);

    public static readonly Kenarlar Orta = new(
        KenarCizgi.Orta, KenarCizgi.Orta, KenarCizgi.Orta, KenarCizgi.Orta);
}
