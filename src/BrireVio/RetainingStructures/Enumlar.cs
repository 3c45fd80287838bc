/*
 * Enumerations for the retaining-structure part of the program. Most members carry explicit
 * integers, which pins the number each one stores or casts to. The last four enums rely on
 * declaration order instead, so inserting or moving a member there renumbers every member after
 * it.
 */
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

public enum RetainingCepheDurum
{
    Bilinmiyor = 0,
    Saglandi = 1,
    Kaldi = 2,
}

/// <summary>
/// The numbers here do not line up with RetainingDeltaSecim: Zero is 3 here while Sifir is 2 there,
/// and Manual has no counterpart. Converting between the two by integer cast therefore lands on a
/// different member.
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

/// <summary>
/// The order follows the type combo (Taş, Betonarme, Gabion, Toprakarme); an unknown index reads
/// as Stone.
/// </summary>
public enum RetainingWallType
{
    Stone = 0,
    ReinforcedConcrete = 1,
    Gabion = 2,
    ReinforcedSoil = 3,
}

/// <summary>
/// Nine members numbered 0 through 8, with Dxf as the highest.
/// </summary>
public enum RetainingTemplate
{
    StoneKgm = 0,
    StoneManual = 1,
    StoneBasamakli = 2,
    RcCantilever = 3,
    KuyuTemel = 4,
    GabionStack = 5,
    MseStrip = 6,
    Manual = 7,
    Dxf = 8,
}

public enum RetainingLoadType
{
    Infinite = 0,
    Strip = 1,
    Line = 2,
    Point = 3,
}

/// <summary>The order follows the ground-shape combo.</summary>
public enum RetainingGroundShape
{
    Duz = 0,
    Egimli = 1,
    DuzSonraEgimli = 2,
    EgimliSonraDuz = 3,
}

/// <summary>KGM charts in the order of the chart combo: wet 4.15, 4.18, dry 4.19-A, 4.19-B.</summary>
public enum RetainingKgmAbak
{
    Sekil415 = 0,
    Sekil418 = 1,
    Sekil419A = 2,
    Sekil419B = 3,
}

public enum RetainingGabionAlignment
{
    Right = 0,
    Left = 1,
    Center = 2,
}

/// <summary>The order follows the gabion profile combo.</summary>
public enum RetainingGabionProfileMode
{
    FrontSlope = 0,
    RearSlope = 1,
    Manual = 2,
}

public enum RetainingMseDonati
{
    CelikSerit = 0,
    CelikHasir = 1,
    Geosentetik = 2,
}

public enum RetainingMseFacing
{
    Panel = 0,
    BlockFacing = 1,
    WrapAround = 2,
}

public enum RetainingMseYontem
{
    ASD = 0,
    LRFD = 1,
}

public enum RetainingMsePolimer
{
    PET = 0,
    PP = 1,
    HDPE = 2,
}

public enum RetainingTasimaYontemi
{
    Meyerhof = 0,
    Hansen = 1,
    Vesic = 2,
}

public enum RetainingEksantrisiteSiniri
{
    AltidaBir = 0,
    DortteBir = 1,
    UcteBir = 2,
}

public enum RetainingTabanArayuzu
{
    YerindeDokmeBeton_Zemin = 0,
    OnuretimliBeton_Zemin = 1,
    Beton_Beton = 2,
    Beton_TabanKayasi = 3,
    KullaniciTanimli = 4,
}

public enum RetainingMinimumYanalMod
{
    Kapali = 0,
    Sabit = 1,
    Oran = 2,
    EsdegerAkiskan = 3,
}

public enum RetainingTabanDrenaji
{
    Drenajli = 0,
    Drenajsiz = 1,
}

public enum RetainingSahaTarihcesi
{
    Yarma = 0,
    Dolgu = 1,
}

public enum RetainingKotReferansi
{
    DuvarUstu = 0,
    ArkaZemin = 1,
    OnZemin = 2,
}

public enum RetainingTopluToptanDurum
{
    Hesaplandi = 0,
    Atlandi = 1,
    Hata = 2,
    Iptal = 3,
}

/// <summary>
/// Members take 0, 1, 2 and so on in declaration order, so No is 0 and Sursarj is 17. If these
/// numbers serve as positions, inserting a member shifts every later one.
/// </summary>
public enum RetainingExcelSutun
{
    No,
    Ad,
    Yukseklik,
    Kalinlik,
    TemelKalinlik,
    OnMin,
    ArkaMin,
    OnMax,
    ArkaMax,
    UstKot,
    GammaDolgu,
    GammaZemin,
    Df,
    ArkaZemin,
    Boy,
    DolguC,
    DolguPhi,
    Sursarj,
}

/// <summary>
/// Implicitly numbered from Sds = 0 to ZeminMv = 5 in declaration order.
/// </summary>
public enum RetainingExcelOrtakAlan
{
    Sds,
    R,
    ZeminPhi,
    ZeminC,
    ZeminE,
    ZeminMv,
}

/// <summary>
/// Implicitly numbered from Normal = 0 to Sarili = 8 in declaration order.
/// </summary>
public enum RetainingXlsxStil
{
    Normal,
    Kalin,
    Baslik,
    Birim,
    Anahtar,
    Girdi,
    GirdiMetin,
    Sayi,
    Sarili,
}

/// <summary>
/// Implicitly numbered from Yan = 0 to KapaliUcgen = 3 in declaration order.
/// </summary>
public enum UcBoyutYuzTuru
{
    Yan,
    OnKapak,
    ArkaKapak,
    KapaliUcgen,
}
