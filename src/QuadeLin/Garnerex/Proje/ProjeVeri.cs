/*
 * Plain settable data for two templates, IksaSablonu and RenvefenSablonu, each carrying its own
 * list of SablonTabakasi layer sections. The classes have no behaviour, and their defaults come
 * only from the property initializers. Several numeric properties default to double.NaN instead of
 * 0, so a reader must test them with double.IsNaN.
 */
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Proje;

/// <summary>Iksa veya renvefen sablonunda kullanilan hazir tabaka kesiti.</summary>
public sealed class SablonTabakasi
{
    public string Ad { get; set; } = uj.wa.gG();
    public double AltKotuM { get; set; }
    /// <summary>
    /// NaN compares unequal to every value, itself included, so an unset weight cannot be found
    /// with == and must be tested with double.IsNaN.
    /// </summary>
    public double GamaDoygunKnM3 { get; set; } = double.NaN;
    public double GamaNemliKnM3 { get; set; } = double.NaN;
    public ZeminSinifi Sinif { get; set; }
}

public sealed class IksaSablonu
{
    public double AraziKotuM { get; set; }
    public double YassDerinligiM { get; set; } = 2.0;
    public double KaziGenisligiM { get; set; } = 20.0;
    /// <summary>
    /// The initializer runs once per instance, so each template gets its own list, starting with
    /// one stage of 10.0.
    /// </summary>
    public List<double> AsamaDerinlikleriM { get; set; } = [10.0];
    public double GommeM { get; set; } = 6.0;
    public double SuTabanAltiM { get; set; } = 0.5;
    /// <summary>
    /// NaN here, as in the water levels of RenvefenSablonu, separates an unset value from a real
    /// zero.
    /// </summary>
    public double KaziUzunluguM { get; set; } = double.NaN;
    public List<SablonTabakasi> Tabakalar { get; set; } = [];
}

public sealed class RenvefenSablonu
{
    public double TopukKotuM { get; set; }
    public double YukseklikM { get; set; } = 10.0;
    public double EgimYatayDusey { get; set; } = 2.0;
    public double TepeSuKotuM { get; set; } = double.NaN;
    public double TopukSuKotuM { get; set; } = double.NaN;
    public List<SablonTabakasi> Tabakalar { get; set; } = [];
}
