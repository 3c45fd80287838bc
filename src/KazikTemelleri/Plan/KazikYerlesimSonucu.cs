/*
 * Mutable result holder that pairs a KazikYeri list with KullanilabilirAlan, Notlar text and five
 * integer counters that callers set directly. No member checks the counters or derives them from
 * the list.
 */
using System.Collections.Generic;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Plan;

public sealed class KazikYerlesimSonucu
{
    private readonly List<KazikYeri> kaziklar = new List<KazikYeri>();

    private int korunanAdet;

    private int disaridaElenen;

    private int kenardanElenen;

    private int cakismadanElenen;

    private int yasaktanElenen;

    /// <summary>
    /// Settable and starts as an empty list, so it is non-null unless a caller assigns null.
    /// </summary>
    public List<Nk> KullanilabilirAlan { get; set; } = new List<Nk>();

    public int KorunanAdet
    {
        get
        {
            return korunanAdet;
        }
        set
        {
            korunanAdet = value;
        }
    }

    /// <summary>Merkezi kullanılabilir alanın dışında kalanlar.</summary>
    public int DisaridaElenen
    {
        get
        {
            return disaridaElenen;
        }
        set
        {
            disaridaElenen = value;
        }
    }

    public int KenardanElenen
    {
        get
        {
            return kenardanElenen;
        }
        set
        {
            kenardanElenen = value;
        }
    }

    public int CakismadanElenen
    {
        get
        {
            return cakismadanElenen;
        }
        set
        {
            cakismadanElenen = value;
        }
    }

    public int YasaktanElenen
    {
        get
        {
            return yasaktanElenen;
        }
        set
        {
            yasaktanElenen = value;
        }
    }

    /// <summary>
    /// Returns the same internal list each time, so callers add or remove piles in place. Adet
    /// always follows its Count.
    /// </summary>
    public List<KazikYeri> Kaziklar => kaziklar;

    public List<string> Notlar { get; } = new List<string>();

    public int Adet => Kaziklar.Count;
}
