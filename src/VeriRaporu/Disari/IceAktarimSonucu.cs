/*
 * Holds the result of an import: public counters that callers set or increment directly, plus
 * warning and error lists exposed as read-only properties over private lists, so callers can add
 * entries but cannot replace the lists.
 */
using QuadeLin.Ortak;

namespace VeriRaporu.Disari;

/// <summary>
/// İçe aktarımda alınan kayıt sayıları, uyarılar ve hatalar.
/// </summary>
public sealed class IceAktarimSonucu
{
    public int SondajEklenen;
    public int SondajGuncellenen;
    public int Tabaka;
    public int Spt;
    public int Kesit;
    public int ParselKose;
    public int YapiKose;

    public List<string> Uyarilar => uyarilar;
    public List<string> Hatalar => hatalar;

    /// <summary>
    /// True when any counter is positive; warnings or errors alone do not make it true.
    /// </summary>
    public bool BirSeyAlindi =>
        SondajEklenen + SondajGuncellenen + Tabaka + Spt + Kesit + ParselKose + YapiKose > 0;

    public string Ozet() =>
        OrtakDil.K("Sondaj: {0} eklendi, {1} güncellendi · Tabaka: {2} · SPT: {3} · Kesit: {4} · Parsel köşesi: {5} · Yapı köşesi: {6}",
            SondajEklenen, SondajGuncellenen, Tabaka, Spt, Kesit, ParselKose, YapiKose);

    private readonly List<string> uyarilar = new();
    private readonly List<string> hatalar = new();
}
