using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Kopru;

namespace QuadeLin.Garnerex.Proje;

/// <summary>
/// Pencerenin "Örnekler" menüsündeki hazır projeler: iş şablonlarından kurulan kazı ve şev
/// örnekleri ile kıyas (benchmark) örnekleri.
/// </summary>
public static class OrnekProjeler
{
    private static List<SablonTabakasi> KaziTabakalari() =>
    [
        new SablonTabakasi { Ad = "Kum", AltKotuM = -14, Sinif = ZeminSinifi.Kum, GamaDoygunKnM3 = 20, GamaNemliKnM3 = 18 },
        new SablonTabakasi { Ad = "Kil", AltKotuM = -30, Sinif = ZeminSinifi.Kil, GamaDoygunKnM3 = 19, GamaNemliKnM3 = 18 },
    ];

    /// <summary>Şablon malzemelerine sınıflarından literatür geçirgenliği atanır.</summary>
    private static GarnerexProjeModeli KAta(GarnerexProjeModeli p)
    {
        foreach (var m in p.Kesit.Malzemeler) ZeminSinifiTahmini.KAta(m);
        return p;
    }

    /// <summary>İki aşamalı perdeli kazı; yeraltı suyu arazinin 2 m altında.</summary>
    public static GarnerexProjeModeli Kazi() => KAta(IsSablonu.Iksa(new IksaSablonu
    {
        AraziKotuM = 0, YassDerinligiM = 2, KaziGenisligiM = 20, AsamaDerinlikleriM = [4, 8], GommeM = 6,
        SuTabanAltiM = 0.5, Tabakalar = KaziTabakalari()
    }));

    /// <summary>Aynı kazı; yeraltı suyu son kazı tabanının altında.</summary>
    public static GarnerexProjeModeli KaziSuTabanAltinda() => KAta(IsSablonu.Iksa(new IksaSablonu
    {
        AraziKotuM = 0, YassDerinligiM = 10, KaziGenisligiM = 20, AsamaDerinlikleriM = [4, 8], GommeM = 6,
        SuTabanAltiM = 2, Tabakalar = KaziTabakalari()
    }));

    /// <summary>10 m yüksekliğinde 2:1 şev; tepede ve topukta su.</summary>
    public static GarnerexProjeModeli Renvefen() => KAta(IsSablonu.Renvefen(new RenvefenSablonu
    {
        TopukKotuM = 0, YukseklikM = 10, EgimYatayDusey = 2, TepeSuKotuM = 7, TopukSuKotuM = 0,
        Tabakalar = [new SablonTabakasi { Ad = "Kil", AltKotuM = -10, Sinif = ZeminSinifi.Kil, GamaDoygunKnM3 = 19, GamaNemliKnM3 = 18 }]
    }));

    public static GarnerexProjeModeli BenchmarkPalplans() => OrnekProjelerKiyas.Geo5Palplans();

    public static GarnerexProjeModeli BenchmarkBaraj() => OrnekProjelerKiyas.SeepwBaraj(false);
}
