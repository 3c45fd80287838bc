/*
 * Declares a fixed registry of seven SecenekTanimi option definitions, each built from three uj.wa
 * texts, an array of Secenek entries marked Gercek or Yarim, a default code and a true flag. Every
 * definition's default code is the code of its first option. HesapAyarlari reads these fields for
 * its property defaults, for repair in Duzelt and for its report rows, and Tumu exposes them
 * together.
 */
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ayarlar;

/// <summary>
/// Uygulamanın öğrenebildiği bütün rejim, çözücü ve kapı türlerinin tek
/// kaydı.
/// </summary>
public static class AyarKaydi
{
/// <summary>
/// Returns the same seven-element array on every call, in the order written in Tanimlar.
/// </summary>
public static IReadOnlyList<SecenekTanimi> Tumu => Tanimlar;

/// <summary>
/// Each definition's default code is one of its own Gercek options, and HesapAyarlari uses that
/// default as its property initializer.
/// </summary>
public static readonly SecenekTanimi AkisRejimi = new(
  uj.wa.so(), uj.wa.Hc(), uj.wa.sP(),
  new[]
  {
new Secenek(uj.wa.jO(), uj.wa.sp(), uj.wa.sQ(), SecenekDurumu.Gercek, uj.wa.sq()),
new Secenek(uj.wa.jC(), uj.wa.sR(), uj.wa.sr(), SecenekDurumu.Gercek, uj.wa.sS()),
new Secenek(uj.wa.Fh(), uj.wa.ss(), uj.wa.sT(), SecenekDurumu.Gercek, uj.wa.st())
  }, uj.wa.jO(), true);

/// <summary>
/// Only the first of the two options is Gercek and the second is Yarim, and the default is the
/// first one's code. AgTuru follows the same pattern.
/// </summary>
public static readonly SecenekTanimi Cozucu = new(
  uj.wa.sU(), uj.wa.su(), uj.wa.sV(),
  new[]
  {
new Secenek(uj.wa.sv(), uj.wa.sW(), uj.wa.sw(), SecenekDurumu.Gercek, uj.wa.A()),
new Secenek(uj.wa.sX(), uj.wa.sx(), uj.wa.sY(), SecenekDurumu.Yarim, uj.wa.A())
  }, uj.wa.sv(), true);

public static readonly SecenekTanimi AgTuru = new(
  uj.wa.sy(), uj.wa.sZ(), uj.wa.sz(),
  new[]
  {
new Secenek(uj.wa.TA(), uj.wa.Ta(), uj.wa.TB(), SecenekDurumu.Gercek, uj.wa.Tb()),
new Secenek(uj.wa.TC(), uj.wa.Tc(), uj.wa.TD(), SecenekDurumu.Yarim, uj.wa.A())
  }, uj.wa.TA(), true);

/// <summary>
/// Of the three options only the first is Gercek, and that first option is the default.
/// </summary>
public static readonly SecenekTanimi KuyuYontemi = new(
  uj.wa.Td(), uj.wa.TE(), uj.wa.Te(),
  new[]
  {
new Secenek(uj.wa.TF(), uj.wa.Tf(), uj.wa.TG(), SecenekDurumu.Gercek, uj.wa.A()),
new Secenek(uj.wa.Tg(), uj.wa.TH(), uj.wa.Th(), SecenekDurumu.Yarim, uj.wa.TI()),
new Secenek(uj.wa.Ti(), uj.wa.TJ(), uj.wa.Tj(), SecenekDurumu.Yarim, uj.wa.TK())
  }, uj.wa.TF(), true);

public static readonly SecenekTanimi KabarmaOlcutu = new(
  uj.wa.Tk(), uj.wa.TL(), uj.wa.Tl(),
  new[]
  {
new Secenek(uj.wa.TM(), uj.wa.Tm(), uj.wa.TN(), SecenekDurumu.Gercek, uj.wa.Tn()),
new Secenek(uj.wa.DN(), uj.wa.TO(), uj.wa.To(), SecenekDurumu.Gercek, uj.wa.TP())
  }, uj.wa.TM(), true);

/// <summary>
/// All four options are Gercek, and the default is the first.
/// </summary>
public static readonly SecenekTanimi DusurmeOturmasi = new(
  uj.wa.Tp(), uj.wa.GL(), uj.wa.TQ(),
  new[]
  {
new Secenek(uj.wa.FK(), uj.wa.Tq(), uj.wa.TR(), SecenekDurumu.Gercek, uj.wa.A()),
new Secenek(uj.wa.Pp(), uj.wa.Tr(), uj.wa.TS(), SecenekDurumu.Gercek, uj.wa.Ts()),
new Secenek(uj.wa.PQ(), uj.wa.TT(), uj.wa.Tt(), SecenekDurumu.Gercek, uj.wa.TU()),
new Secenek(uj.wa.LP(), uj.wa.Tu(), uj.wa.TV(), SecenekDurumu.Gercek, uj.wa.A())
  }, uj.wa.FK(), true);

public static readonly SecenekTanimi HasarOlcutu = new(
  uj.wa.Tv(), uj.wa.TW(), uj.wa.Tw(),
  new[]
  {
new Secenek(uj.wa.TX(), uj.wa.Tx(), uj.wa.TY(), SecenekDurumu.Gercek, uj.wa.Ty()),
new Secenek(uj.wa.Ou(), uj.wa.TZ(), uj.wa.Tz(), SecenekDurumu.Gercek, uj.wa.tA())
  }, uj.wa.TX(), true);

/// <summary>
/// This must stay below the seven fields. Static initializers run in textual order, so moving it
/// above them would fill the array with nulls.
/// </summary>
private static readonly IReadOnlyList<SecenekTanimi> Tanimlar = new[]
{
    AkisRejimi, Cozucu, AgTuru, KuyuYontemi, KabarmaOlcutu, DusurmeOturmasi,
    HasarOlcutu
};
}
