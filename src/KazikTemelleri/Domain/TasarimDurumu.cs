namespace KazikTemelleri.Domain;

/// <summary>Tasarım durumu (statik/deprem) ve zemin iyileştirme durumu.</summary>
public enum TasarimDurumu
{
    Otomatik,
    Statik,
    Deprem,
    Ikisi,
    Birakilmis,
    Gevsek,
    OrtaSikiDolgu,
    Sikilastirilmis
}
