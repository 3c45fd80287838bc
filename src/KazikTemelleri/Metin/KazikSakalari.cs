/*
 * Returns one line of text from one of two fixed 32-entry lists, Satirlar or Ingilizce, chosen by
 * a flag, with the index wrapped so any int lands inside the list, whether it is negative or past
 * the end. The single-argument Sirali forwards to the two-argument one with the flag false, so it
 * always reads Satirlar. Both lists are read-only views over arrays built once during static
 * initialization, and nothing here changes them.
 */
using System.Collections.Generic;

namespace KazikTemelleri.Metin;

public static class KazikSakalari
{
    /// <summary>Kazık sırasına göre (0 tabanlı) metni döndürür.</summary>
    public static string Sirali(int sira) => Sirali(sira, false);

    public static string Sirali(int sira, bool ingilizce)
    {
        IReadOnlyList<string> liste = ingilizce ? Ingilizce : Satirlar;
        int boyut = liste.Count;
        // The double modulo keeps the result in 0..boyut-1 even for negative input, because C# %
        // keeps the sign of the dividend. With boyut 32, sira -1 gives -1, then 31, then 31, which
        // is the last entry; sira 33 gives 1, then 33, then 1. Both lists are non-empty arrays, so
        // boyut is never 0.
        int i = ((sira % boyut) + boyut) % boyut;
        return liste[i];
    }

    /// <summary>
    /// Some entries repeat, so different indices can return the same text, and the last four
    /// entries are empty strings, so callers may receive an empty result.
    /// </summary>
    public static readonly IReadOnlyList<string> Satirlar = new[]
    {
        "Güç birliği var",
        "Kuvvet birliğimiz ile gün doğar",
        "Ekmek ver, bize çok fazla ekmek ver",
        " tanrım, bu yağmuru durdur",
        " tanrım, yine mi sis, yine mi karanlık",
        "Kandil vuslatı",
        "Karanlığa gömülmüş, turuncu gözleri kırmızı",
        "Tüm yaraları kanıyor, hala mahzun, hala masum",
        "Böyle durmak yakışmıyor, sana dön",
        "Sürprizlerle dolu bir ömür biziz",
        "Dokunarak gökyüzüne hüküm sürüyoruz",
        "Biz, her şeyin farkındayız",
        "Dokunarak gökyüzüne hüküm sürüyoruz",
        "Alev alev tutuşuyoruz",
        "Güneş huzmesi bundan fazlası oluyor",
        "Daha fazla pray and 2 the universe",
        "Karanlık bir köşede olan aralarına pray and 2 the infinity",
        "Karanlık bir köşede olan aralarına pray and 2 the infinity",
        "Zincir kırarak kör karanlığı",
        "Bedenlerimizi kendimiz tutsak ettik",
        "Bu gece gel bu gece gel yana git utanmasamda orada bitiyor",
        "Olma yine şarkının senin her şeyin olursa",
        "Ben yalnız uyurum her gece",
        "Tabi sen en iyisin hep bizim için",
        "Başkası hayat vermeli bana yetmiyor",
        "Tek isteğim dinmeyen çağrı",
        "Tek isteğim bu dünya kımıldasa",
        "En dipte olan herkesi boğar",
        "",
        "",
        "",
        "",
    };

    /// <summary>
    /// This list also has 32 entries, the last three empty; because its length matches Satirlar, a
    /// given sira maps to the same position in either list.
    /// </summary>
    public static readonly IReadOnlyList<string> Ingilizce = new[]
    {
        "lumen huge itch in my arm",
        "The decibels surround me",
        "Tales of old are told in tunes now",
        "Of nuclear fights",
        "Silver duty and lunar girl",
        "Where pride bars u",
        "Only gimmick",
        "And then you never leave",
        "I know the cities",
        "In a sunlight power pit",
        "A star a hero",
        "Exposure",
        "One is the loneliest number",
        "Darkest days",
        "Closed eyes and trees cry stones",
        "She don't love me after all",
        "Should we be aware",
        "Paint my room red",
        "Throw in the towel",
        "Raindrops from the south fall down",
        "Whose side are you on",
        "Bells become bleak in the heart of this hell",
        "In the end we all forget",
        "Tears disguised as rain",
        "She always called me human",
        "Who wants to lead",
        "Light the gun",
        "My selfish flavor",
        "Moonlight kisses won't always last",
        "",
        "",
        "",
    };
}
