/*
 * Public enums of the BrireVio namespace. Every member has an explicit integer, so a stored or
 * cast number keeps its member even if declarations are reordered.
 */
namespace BrireVio;

public enum BraySancioDurumu
{
    Bilinmiyor = 0,
    Duyarli = 1,
    AraBolge = 2,
    DuyarliDegil = 3,
}

public enum MevcutDegerlendirmeAmaci
{
    Durum_Tespiti = 0,
    Guclendirme_Projesine_Esas = 1,
    Kat_Ilavesi_Yuk_Artisi = 2,
    Kullanim_Degisikligi = 3,
}

public enum MevcutHal
{
    Belirsiz = 0,
    Dogrulandi = 1,
    Hasar_Zemin_Disi = 2,
    Aciklanamayan_Pay = 3,
    Performans_Kaybi = 4,
}

public enum MevcutHasarDurumu
{
    Beyan_Edilmedi = 0,
    Hasarsiz = 1,
    Tasiyici_Olmayan_Belirti = 2,
    Tasiyici_Hasar = 3,
}
