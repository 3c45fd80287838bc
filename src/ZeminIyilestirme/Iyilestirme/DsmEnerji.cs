namespace ZeminIyilestirme.Iyilestirme;

using QuadeLin.Ortak;

using ZeminIyilestirme.Birim;
using ZeminIyilestirme.Domain;

/// <summary>DSM enerji analizi — kanat donus sayisi ve karistirma enerjisi denetimi. Sinirda deger (=360)
/// YETERLI sayilir (`>=`).</summary>
public sealed class DsmEnerjiSonucu
{
    public bool Hesaplandi { get; set; }
    /// <summary>Metre basina kanat donus sayisi (cekmede de karistiriliyorsa iki kat).</summary>
    public double BrnDevirM { get; set; }
    /// <summary>Kanat donus sayisi yeterlilik esigi.</summary>
    public const double Esik = 360.0;
    /// <summary>
    /// The tolerance lets a value that lands just under 360 through rounding still count as
    /// sufficient.
    /// </summary>
    public bool Yeterli => Hesaplandi && BrnDevirM >= Esik - 1e-9;
    public List<string> Mesajlar { get; } = new();

    /// <summary>Karistirma enerjisi [MJ/m³].</summary>
    public double EnerjiMjM3 { get; set; }

    /// <summary>Karistirma enerjisi alt kabul degeri [MJ/m³].</summary>
    public double MinEnerjiMjM3 { get; set; }

    /// <summary>Enerji hesaplanmis ve alt kabul degerinin altinda.</summary>
    public bool EnerjiDusuk => EnerjiMjM3 > 1e-9 && EnerjiMjM3 < MinEnerjiMjM3 - 1e-9;
}

public static class DsmEnerji
{
    /// <summary>
    /// With a zero blade count, speed or advance rate, the result comes back with Hesaplandi false
    /// and one message, before any division.
    /// </summary>
    public static DsmEnerjiSonucu Degerlendir(ProjeModeli p)
    {
        var d = p.Dsm;
        var s = new DsmEnerjiSonucu();
        if (d.BicakSayisi <= 0 || d.DevirSayisiRps < 1e-9 || d.IlerlemeHiziMs < 1e-9)
        { s.Mesajlar.Add(QuadeLin.Ortak.OrtakDil.K(rn.sz.Jv())); return s; }

        // Rotations per metre = blades × rev/s ÷ m/s. Four blades at 1 rps and 0.02 m/s give 200,
        // or 400 when mixing also on retraction, which passes 360.
        double n = d.BicakSayisi * d.DevirSayisiRps / d.IlerlemeHiziMs;
        s.BrnDevirM = n * (d.CekmedeKaristirma ? 2 : 1);
        s.Hesaplandi = true;

        s.Mesajlar.Add(rn.sz.EE() + d.BicakSayisi + rn.sz.JW()
            + (d.DevirSayisiRps * 60).ToString(rn.sz.aK()) + rn.sz.Jw()
            + (d.IlerlemeHiziMs * 60).ToString(rn.sz.I()) + rn.sz.Jg()
            + (d.CekmedeKaristirma ? rn.sz.Jx() : rn.sz.JX())
            + rn.sz.fc() + s.BrnDevirM.ToString(rn.sz.aK()) + rn.sz.JY());

        s.Mesajlar.Add(!s.Yeterli
            ? rn.sz.Jy() + 360.0.ToString(rn.sz.aK()) + rn.sz.JZ() + rn.sz.Jz()
            : rn.sz.jA() + 360.0.ToString(rn.sz.aK()) + rn.sz.ja() + rn.sz.jB());

        // Mixing energy uses only the first rule's diameter, even when several rules exist.
        double dkkMetre = p.Kurallar.Count > 0 ? p.Kurallar[0].CapM : 0.8;   // kural yoksa 0,8 m cap varsayilir
        s.EnerjiMjM3 = d.KaristirmaEnerjisiMjM3(dkkMetre);
        s.MinEnerjiMjM3 = d.MinEnerjiMjM3;
        // An energy of zero or less is never reported as low.
        if (s.EnerjiDusuk)                                      // alt kabul degerinin altinda
            s.Mesajlar.Add(QuadeLin.Ortak.OrtakDil.K(rn.sz.jb(), Birimler.Not(s.EnerjiMjM3, rn.sz.h()), Birimler.Not(s.MinEnerjiMjM3, rn.sz.aK()), Birimler.Not(dkkMetre, rn.sz.I())));

        return s;
    }
}
