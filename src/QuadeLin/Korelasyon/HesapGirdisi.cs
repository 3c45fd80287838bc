/*
 * Collects the settings and symbol values for one calculation and can reduce them, via Imza, to
 * one text signature.
 */
namespace QuadeLin.Korelasyon;

/// <summary>Bir hesabın tüm girdileri.</summary>
public sealed class HesapGirdisi
{
    public ZeminTipi Zemin { get; set; } = ZeminTipi.KumTemiz;
    public Deney AnaDeney { get; set; }
    public Adlandirma Adlandirma { get; set; }
    public GerilimBirimi Gerilim { get; set; }
    public GerilimBirimi CptBirimi { get; set; } = GerilimBirimi.MPa;
    public CnYontemi Cn { get; set; }
    public bool TeyitsizGizle { get; set; }

    /// <summary>Sembol → değer.</summary>
    public Dictionary<string, double> Degerler { get; set; } = new(StringComparer.Ordinal);

    /// <summary>Girdilerden kurulan hesap imzası.</summary>
    public string Imza()
    {
        System.Text.StringBuilder b = new();
        // Enums are written as their integer values, so renumbering an enum changes every
        // signature.
        b.Append((int)Zemin).Append('|')
            .Append((int)AnaDeney).Append('|')
            .Append((int)Gerilim).Append('|')
            .Append((int)CptBirimi).Append('|')
            .Append((int)Cn).Append('|')
            .Append(TeyitsizGizle ? 1 : 0);
        // Sorting keys ordinally makes the signature independent of insertion order: the values
        // {b=2.5, a=1} always end the signature in |a=1|b=2.5.
        foreach (KeyValuePair<string, double> p in Degerler.OrderBy(p => p.Key, StringComparer.Ordinal))
        {
            // The "R" format with invariant culture writes a round-trippable number with a dot as
            // the decimal separator, whatever the current culture.
            b.Append('|').Append(p.Key).Append('=')
                .Append(p.Value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        return b.ToString();
    }
}
