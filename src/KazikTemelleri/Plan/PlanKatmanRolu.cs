namespace KazikTemelleri.Plan;

/// <summary>Katman eşlemesinde bir DXF katmanının rolü. Pencerenin adları (Yok, RadyeDiseKenari, …) aynı rollerin ikinci adlarıdır.</summary>
public enum PlanKatmanRolu
{
    Yoksay,
    Radye,
    Kolon,
    Perde,
    Etiket,
    Kazik,
    Yok = Yoksay,
    RadyeDiseKenari = Radye,
    Eleman = Kolon,
    Dikme = Perde,
    Akis = Etiket,
    AkisYazisi = Kazik
}
