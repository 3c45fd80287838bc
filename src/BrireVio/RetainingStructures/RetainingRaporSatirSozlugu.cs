using System.Collections.Generic;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Rapordaki tek bir satir: cinsi, etiketi, sembolu, motora verilen anahtar
    /// (<see cref="Token"/>) ve gosterilecek birim (<see cref="Birim"/>).
    /// </summary>
    public sealed record RaporSatir(RaporSatirCinsi Cins, string Etiket, string Sembol, string Token, string Birim);

    /// <summary>Bir tablo kolonu: baslik, anahtar ve birim.</summary>
    public sealed record RaporKolon(string Baslik, string Token, string Birim);

    /// <summary>
    /// Rapordaki bir tablo: baslik, grup, kolonlar ve tablo bos oldugunda gosterilecek mesaj.
    /// </summary>
    public sealed record RaporTablo(string Baslik, string Grup, IReadOnlyList<RaporKolon> Kolonlar, string BosMesaj);

    /// <summary>Rapordaki bir bolum: satirlari, tablolari, gorsel alanlari ve gecerli oldugu duvar tipleri.</summary>
    public sealed record RaporBolum(string Baslik, string Aciklama, IReadOnlyList<RaporSatir> Satirlar, IReadOnlyList<RaporTablo> Tablolar, IReadOnlyList<string> GorselAlanlari, IReadOnlyList<RetainingWallType> Tipler);
}
