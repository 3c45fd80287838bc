namespace BrireVio.RetainingStructures;

public enum AnkrajEtkisi
{
    Stabilite = 0,
    Taban = 1,
    Kesit = 2,
}

public enum DonatiDetayDurum
{
    Yok = 0,
    Saglandi = 1,
    KancaGerekli = 2,
    Saglanmadi = 3,
}

public enum FilizKarari
{
    DuzYeter = 0,
    KancaGerekli = 1,
    KancaSarimGerekli = 2,
    Yetersiz = 3,
}

public enum KesitParcaTuru
{
    Zemin = 0,
    Dolgu = 1,
    Duvar = 2,
    BetonTemel = 3,
    Payanda = 4,
    YukAzaltma = 5,
}

public enum RaporSatirCinsi
{
    Deger = 0,
    Metin = 1,
    Not = 2,
}

public enum RetainingBulguDuzeyi
{
    Bilgi = 0,
    Uyari = 1,
    Hata = 2,
}

/// <summary>
/// An unset value reads as Bilinmiyor, not Saglandi.
/// </summary>
public enum RetainingCepheDurum
{
    Bilinmiyor = 0,
    Saglandi = 1,
    Kaldi = 2,
}

/// <summary>
/// Here 0 is Manual, while in RetainingDeltaSecim 0 is IkiBolucPhi. The two enums do not share
/// numbering, so values cannot be cast between them.
/// </summary>
public enum RetainingDeltaMode
{
    Manual = 0,
    TwoThirdsPhi = 1,
    HalfPhi = 2,
    Zero = 3,
}

public enum RetainingDeltaSecim
{
    IkiBolucPhi = 0,
    BirBolucPhi = 1,
    Sifir = 2,
}

public enum RetainingDinamikDagilim
{
    Duzgun = 0,
    Gobekli = 1,
    SeedWhitman = 2,
}

public enum RetainingDinamikGecirimlilik
{
    Gecirimsiz = 0,
    Gecirimli = 1,
}
