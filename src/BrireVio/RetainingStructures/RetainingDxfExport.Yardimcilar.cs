using System;
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    /// <summary>Metni şerit genişliğe göre kelime sınırında keser.</summary>
    private static IEnumerable<string> Sar(string s, int enCok)
    {
        // Words split on single spaces only. Empty input yields no lines, because the lone empty
        // word leaves the buffer empty.
        var satir = new System.Text.StringBuilder();
        foreach (var k in s.Split(' '))
        {
            // A word is never broken, so a word longer than enCok goes on a line of its own. With
            // enCok = 10, "ab cdefgh ij" gives "ab cdefgh" (9 chars, and adding " ij" would make
            // 12) and then "ij".
            if (satir.Length > 0 && satir.Length + 1 + k.Length > enCok)
            {
                yield return satir.ToString();
                satir.Clear();
            }

            if (satir.Length > 0) satir.Append(' ');
            satir.Append(k);
        }

        // Flush the last partial line, which the loop never emits.
        if (satir.Length > 0) yield return satir.ToString();
    }

    /// <summary>
    /// Taş duvarın beton tabanlı olup olmadığı.
    /// </summary>
    private static bool TasPlagi(RetainingWallAlternative w)
        => w.WallType == RetainingWallType.Stone && w.HasConcreteBase;

    private static string PozAdi(RetainingWallAlternative w, RetainingDonatiPoz pz)
    {
        // Footing bars of a stone wall on a concrete base are named by face and direction instead
        // of by position number. YATAY-Y bars are the distribution bars.
        if (TasPlagi(w) && pz.Eleman.StartsWith("TEMEL", StringComparison.Ordinal))
        {
            var ust = pz.Yuz.StartsWith("ÜST", StringComparison.Ordinal);
            var yat = pz.Dogrultu.StartsWith("YATAY-Y", StringComparison.Ordinal);
            return (ust ? "UST" : "ALT") + (yat ? " DAGITMA" : " DONATI");
        }

        return "P" + pz.Poz.ToString(Inv);
    }

    /// <summary>Duvar tipinin kısa etiketi.</summary>
    private static string TipKisa(RetainingWallType t) => t switch
    {
        RetainingWallType.ReinforcedConcrete => "BETONARME KONSOL",
        RetainingWallType.Stone => "TAS (AGIRLIK)",
        RetainingWallType.Gabion => "GABION",
        _ => "TOPRAKARME",
    };

    /// <summary>Sayıyı kültür ayracından bağımsız sabit basamakla yazar.</summary>
    private static string Say(double v, int basamak = 2) =>
        v.ToString("F" + basamak, Inv);

    /// <summary>Sayıyı en çok iki ondalıkla, sondaki sıfırlar olmadan ve virgül ayraçla yazar ("33" / "0,75").</summary>
    private static string Virgul(double v) =>
        v.ToString("0.##", Inv).Replace('.', ',');

    /// <summary>Sayıyı en çok altı ondalıkla kültürden bağımsız yazar.</summary>
    private static string N(double v) =>
        v.ToString("0.######", Inv);

    /// <summary>Metni DXF'e güvenli yazılacak biçime getirir: özel işaretleri DXF kodlarına,
    /// Türkçe ve benzeri karakterleri düz Latin karşılıklarına, kalan ASCII dışı karakterleri
    /// \U+XXXX kaçışına çevirir.</summary>
    private static string Temiz(string s)
    {
        // This is only a starting capacity. Codes and escapes make the output longer than the
        // input.
        var sb = new System.Text.StringBuilder(s.Length);
        foreach (var ch in s)
        {
            // Ø, ° ve ± işaretlerini DXF kontrol kodlarına çevir.
            if (ch == 'Ø' || ch == 'ø' || ch == 'Φ' || ch == 'φ')
                sb.Append("%%c");
            else if (ch == '°')
                sb.Append("%%d");
            else if (ch == '±')
                sb.Append("%%p");
            else
            {
                // Türkçe özel karakterleri ve bazı tipografik işaretleri düz ASCII karşılığına katla.
                sb.Append(ch switch
                {
                    'ı' => 'i', 'İ' => 'I', 'ş' => 's', 'Ş' => 'S',
                    'ğ' => 'g', 'Ğ' => 'G', 'ü' => 'u', 'Ü' => 'U',
                    'ö' => 'o', 'Ö' => 'O', 'ç' => 'c', 'Ç' => 'C',
                    'â' => 'a', 'î' => 'i', 'û' => 'u',
                    '×' => 'x', '·' => '.', '—' => '-', '–' => '-',
                    '’' => '\'', '“' => '"', '”' => '"',
                    _ => ch
                });
                // Eşlenmeden kalan ASCII dışı karakteri \U+XXXX kaçışıyla yaz.
                if (sb[sb.Length - 1] > '~')
                {
                    // Test after the mapping, so only characters the table leaves above '~' are
                    // escaped. 'é' becomes "\U+00E9". A character outside the BMP comes out as two
                    // escapes, one per UTF-16 unit.
                    char kaliti = sb[sb.Length - 1];
                    sb.Length--; // son bırakılanı geri al; \U+XXXX formuyla tamamla
                    sb.Append("\\U+").Append(((int)kaliti).ToString("X4", Inv));
                }
            }
        }

        return sb.ToString();
    }

    private static void Basla(System.Text.StringBuilder sb)
    {
        sb.Append("0\nSECTION\n2\nHEADER\n9\n$ACADVER\n1\nAC1009\n9\n$INSUNITS\n70\n6\n0\nENDSEC\n");
        sb.Append("0\nSECTION\n2\nTABLES\n");
        sb.Append("0\nTABLE\n2\nLTYPE\n70\n1\n0\nLTYPE\n2\nCONTINUOUS\n70\n0\n3\nSolid line\n72\n65\n73\n0\n40\n0\n0\nENDTAB\n");
        // The count written here comes from Katmanlar, so it always matches the LAYER records the
        // loop writes.
        sb.Append("0\nTABLE\n2\nLAYER\n70\n").Append(Katmanlar.Length.ToString(Inv)).Append('\n');
        foreach (var (name, color) in Katmanlar)
            sb.Append("0\nLAYER\n2\n").Append(name).Append("\n70\n0\n62\n")
              .Append(color.ToString(Inv)).Append("\n6\nCONTINUOUS\n");
        sb.Append("0\nENDTAB\n");
        // The 2 must match the number of STYLE records below. Change it whenever a style is added
        // or removed.
        sb.Append("0\nTABLE\n2\nSTYLE\n70\n2\n");
        // Normal metin için Arial, kalın metin için Arial Bold kullanır.
        sb.Append("0\nSTYLE\n2\nGEOPRO\n70\n0\n40\n0\n41\n0.9\n50\n0\n71\n0\n42\n0.2\n3\narial.ttf\n4\n\n");
        sb.Append("0\nSTYLE\n2\nGEOPROB\n70\n0\n40\n0\n41\n0.9\n50\n0\n71\n0\n42\n0.2\n3\narialbd.ttf\n4\n\n");
        sb.Append("0\nENDTAB\n");
        sb.Append("0\nENDSEC\n");
        // The ENTITIES section is left open so the caller can append entities. Bitir must be
        // called afterwards to close it and write EOF.
        sb.Append("0\nSECTION\n2\nENTITIES\n");
    }

    private static void Bitir(System.Text.StringBuilder sb)
    {
        sb.Append("0\nENDSEC\n0\nEOF\n");
    }

    /// <summary>Değer sonlu ve makul büyüklükte mi (NaN/sonsuz değerler çizilmez).</summary>
    private static bool Gecerli(double v) =>
        !double.IsNaN(v) && !double.IsInfinity(v) && Math.Abs(v) < 1e7;

    /// <summary>DXF'e giden duvarın beton/donatı sınıfı — duvara özgü; yoksa modül ayarlarındaki varsayılan.</summary>
    private static string DuvarMalzemeMetni(RetainingWallAlternative wall, RetainingModuleSettings s)
    {
        // Betonarme konsol ya da beton tabanlı veya hatıllı taş duvar beton+donatı taşır.
        if (wall.WallType != RetainingWallType.ReinforcedConcrete
            && !(wall.WallType == RetainingWallType.Stone && (wall.HasConcreteBase || wall.HatilVar)))
            return "";
        // A class set on the wall takes precedence. Only a null value falls back to the name
        // derived from the module's Fck/Fyk.
        var betonSinifi = wall.BetonSinifi ?? RetainingMalzeme.BetonSinifiAdi(s.Fck);
        var donatiSinifi = wall.DonatiSinifi ?? RetainingMalzeme.DonatiSinifiAdi(s.Fyk);
        return QuadeLin.Cizim.PaftaKimligi.MalzemeMetni(betonSinifi, donatiSinifi, null);
    }

    /// <summary>Duvar poligonu izometrik çizim için yeterli mi (en az üç köşe).</summary>
    private static bool IzometrikGerekli(RetainingWallAlternative wall)
        => wall.WallPolygon.Count >= 3;

    /// <summary>Betonarme konsolda ön ya da arka payanda var mı.</summary>
    private static bool IzoPayandali(RetainingWallAlternative wall)
        => wall.WallType == RetainingWallType.ReinforcedConcrete
           && (wall.HasFrontButtress || wall.HasRearButtress);
}
