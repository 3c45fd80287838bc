/*
 * Turns an ASCII DXF file into straight segments with layer names and a unit-to-metre factor, all
 * collected in a CizimOkumaSonucu that Oku always returns. Oku rejects missing or DWG content and
 * splits the text into trimmed group-code/value pairs. It hands that pair list to
 * BirimVeMetreCarpani for the header unit and to Varliklar for the ENTITIES section. Each entity
 * reader collects values up to the next code-0 pair, polyline points go through NoktalariBagla,
 * and every segment passes DogruEkle. Failures are reported through Hata instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Iksa.Core.Services.Drawing;

/// <summary>
/// ASCII DXF dosyasından temel geometriyi (LINE/LWPOLYLINE/POLYLINE) okur.
/// Diğer varlıklar atlanır; birim ($INSUNITS) okunur. Okunamayan/tanınmayan dosyada
/// sonuç hata metniyle döner.
/// </summary>
public static class DxfOkuyucu
{
    /// <summary>
    /// Every early exit and the catch block set Hata and return the partly filled result, so
    /// callers must check Hata rather than catch exceptions.
    /// </summary>
    public static CizimOkumaSonucu Oku(string yol)
    {
        var sonuc = new CizimOkumaSonucu();
        try
        {
            if (!File.Exists(yol)) { sonuc.Hata = "DXF dosyası bulunamadı."; return sonuc; }
            // DXF uzantısıyla gelen DWG: ilk baytlar "AC10" ile başlar
            using (var sezici = File.OpenRead(yol))
            {
                // Only the first six bytes are checked; a shorter file skips the DWG test and goes
                // on to the text parse.
                Span<byte> bas = stackalloc byte[6];
                if (sezici.Read(bas) == 6 && Encoding.ASCII.GetString(bas).StartsWith("AC10", StringComparison.Ordinal))
                {
                    sonuc.Hata = "Dosya DWG biçiminde (DXF bekleniyordu) — DWG, DXF'e çevrilerek okunabilir.";
                    return sonuc;
                }
            }
            // Türkçe CAD çizimlerindeki metinler Windows-1254 olarak okunur
            string[] tumKod = Renvefen.Core.DxfWriter.Cp1254String(File.ReadAllBytes(yol))
                // Ctrl-Z (\x1A) boşlukla değiştirilir
                .Replace("\x1A", " ")
                .Split('\n');
            // Tek sayıda satır varsa son satır atılır
            if (tumKod.Length < 4 || tumKod.Length % 2 != 0)
                if (tumKod.Length % 2 != 0) Array.Resize(ref tumKod, tumKod.Length - 1);
            // Each pair is a group-code line followed by its value line; Trim also strips the
            // carriage return left when CRLF text is split on '\n'.
            var cift = new List<(string kod, string deger)>(tumKod.Length / 2 + 1);
            for (int i = 0; i + 1 < tumKod.Length; i += 2)
                cift.Add((tumKod[i].Trim(), tumKod[i + 1].Trim()));
            // Without any '0/SECTION' pair the file is treated as non-DXF, and neither units nor
            // entities are read.
            if (cift.Count == 0 || !cift.Any(c => c.kod == "0" && c.deger == "SECTION"))
            { sonuc.Hata = "Dosya DXF biçiminde okunamadı."; return sonuc; }

            BirimVeMetreCarpani(cift, sonuc);
            Varliklar(cift, sonuc);

            // Units are already set here, so a file with no usable segments still reports its unit
            // alongside the error.
            if (sonuc.Dogrular.Count == 0)
                sonuc.Hata = "DXF'te çizgisel geometri bulunamadı.";
        }
        catch (Exception ex)
        {
            sonuc.Hata = "DXF okunamadı: " + ex.Message;
        }
        return sonuc;
    }

    /// <summary>
    /// Takes the first '9/$INSUNITS' pair and parses the unit from the following pair without
    /// checking that pair's code; a parse failure leaves kod at -1. For example 4 gives 'mm' with
    /// 0.001 metres per drawing unit, while 0, a missing variable or any unlisted code gives factor
    /// 1.0 with BirimBelirsiz set.
    /// </summary>
    private static void BirimVeMetreCarpani(
        List<(string kod, string deger)> cift, CizimOkumaSonucu sonuc)
    {
        int kod = -1;
        for (int i = 0; i + 1 < cift.Count; i++)
        {
            if (cift[i].kod != "9" || cift[i].deger != "$INSUNITS") continue;
            if (!int.TryParse(cift[i + 1].deger, NumberStyles.Any,
                    CultureInfo.InvariantCulture, out int birim)) break;
            kod = birim;
            break;
        }
        (sonuc.Birim, sonuc.MetreCarpani) = kod switch
        {
            1 => ("inç", 0.0254),
            2 => ("feet", 0.3048),
            4 => ("mm", 0.001),
            5 => ("cm", 0.01),
            6 => ("m", 1.0),
            _ => ("belirtilmemiş", 1.0),
        };
        sonuc.BirimBelirsiz = kod is not (1 or 2 or 4 or 5 or 6);
    }

    private static void Varliklar(
        List<(string kod, string deger)> cift, CizimOkumaSonucu sonuc)
    {
        var katmanlar = new HashSet<string>(StringComparer.Ordinal);
        int index = 0;
        // Advances to the '2/ENTITIES' section name; if it is absent the scan stops on the last
        // pair, so at most that pair is examined below.
        while (index + 1 < cift.Count && !(cift[index].kod == "2" && cift[index].deger == "ENTITIES"))
            index++;
        for (; index < cift.Count; index++)
        {
            if (cift[index].kod != "0") continue;
            string tur = cift[index].deger;
            if (tur == "ENDSEC") break;
            if (tur == "LINE")
                LineOku(cift, index, sonuc, katmanlar);
            else if (tur == "LWPOLYLINE")
                LwPolylineOku(cift, index, sonuc, katmanlar);
            else if (tur == "POLYLINE")
                PolylineOku(cift, ref index, sonuc, katmanlar);
        }
        // The set keeps each layer once and the ordinal sort makes Katmanlar case-sensitive and
        // stable; layers whose segments were all dropped as zero-length are still listed.
        foreach (var katman in katmanlar.OrderBy(static s => s, StringComparer.Ordinal))
            sonuc.Katmanlar.Add(katman);
    }

    /// <summary>
    /// Unparsable text becomes 0, so a malformed coordinate turns into the origin instead of
    /// failing the read.
    /// </summary>
    private static double Deger(string degerMetni)
    {
        return double.TryParse(degerMetni, NumberStyles.Any,
            CultureInfo.InvariantCulture, out var d) ? d : 0;
    }

    /// <summary>
    /// Codes 10/20 give the start and 11/21 the end up to the next entity; Z values are ignored,
    /// missing codes stay 0 and the layer defaults to "0".
    /// </summary>
    private static void LineOku(List<(string kod, string deger)> cift, int index,
        CizimOkumaSonucu sonuc, HashSet<string> katmanlar)
    {
        double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
        string katman = "0";
        for (int k = index + 1; k < cift.Count && cift[k].kod != "0"; k++)
        {
            switch (cift[k].kod)
            {
                case "8": katman = cift[k].deger; break;
                case "10": x1 = Deger(cift[k].deger); break;
                case "20": y1 = Deger(cift[k].deger); break;
                case "11": x2 = Deger(cift[k].deger); break;
                case "21": y2 = Deger(cift[k].deger); break;
            }
        }
        katmanlar.Add(katman);
        DogruEkle(sonuc, x1, y1, x2, y2, katman);
    }

    private static void LwPolylineOku(List<(string kod, string deger)> cift, int index,
        CizimOkumaSonucu sonuc, HashSet<string> katmanlar)
    {
        string katman = "0";
        bool kapali = false;
        var noktalar = new List<(double x, double y)>();
        double? bekleyenX = null;
        for (int j = index + 1; j < cift.Count && cift[j].kod != "0"; j++)
        {
            switch (cift[j].kod)
            {
                case "8": katman = cift[j].deger; break;
                // Bit 1 of the flag marks a closed polyline: 1 or 129 give closed, 0 or 128 give
                // open.
                case "70": kapali = Deger(cift[j].deger) % 2 == 1; break;
                // A point is stored only when a 20 follows a 10; a repeated 10 replaces the
                // pending X and a 20 without a pending X is ignored.
                case "10": bekleyenX = Deger(cift[j].deger); break;
                case "20":
                    if (bekleyenX.HasValue)
                    {
                        noktalar.Add((bekleyenX.Value, Deger(cift[j].deger)));
                        bekleyenX = null;
                    }
                    break;
            }
        }
        katmanlar.Add(katman);
        NoktalariBagla(sonuc, noktalar, kapali, katman);
    }

    private static void PolylineOku(List<(string kod, string deger)> cift, ref int index,
        CizimOkumaSonucu sonuc, HashSet<string> katmanlar)
    {
        string katman = "0";
        bool kapali = false;
        for (int j = index + 1; j < cift.Count && cift[j].kod != "0"; j++)
        {
            if (cift[j].kod == "8") katman = cift[j].deger;
            if (cift[j].kod == "70") kapali = Deger(cift[j].deger) % 2 == 1;
        }
        var noktalar = new List<(double x, double y)>();
        int i = index + 1;
        while (i < cift.Count)
        {
            if (cift[i].kod != "0") { i++; continue; }
            if (cift[i].deger == "SEQEND" || cift[i].deger != "VERTEX") break;
            double x = 0, y = 0;
            for (int m = i + 1; m < cift.Count && cift[m].kod != "0"; m++)
            {
                if (cift[m].kod == "10") x = Deger(cift[m].deger);
                if (cift[m].kod == "20") y = Deger(cift[m].deger);
            }
            noktalar.Add((x, y));
            i++;
            while (i < cift.Count && cift[i].kod != "0") i++;
        }
        // Leaves index on the pair that ended the vertex run, normally SEQEND, so the caller's
        // loop increment continues past it.
        index = i;
        katmanlar.Add(katman);
        NoktalariBagla(sonuc, noktalar, kapali, katman);
    }

    /// <summary>
    /// Joins consecutive points; the closing segment back to the first point needs three or more
    /// points, so a closed four-point ring gives 3 + 1 = 4 segments and one point gives none.
    /// </summary>
    private static void NoktalariBagla(CizimOkumaSonucu sonuc, List<(double x, double y)> noktalar,
        bool kapali, string katman)
    {
        for (int k = 1; k < noktalar.Count; k++)
            DogruEkle(sonuc, noktalar[k - 1].x, noktalar[k - 1].y, noktalar[k].x, noktalar[k].y, katman);
        if (kapali && noktalar.Count > 2)
            DogruEkle(sonuc, noktalar[^1].x, noktalar[^1].y, noktalar[0].x, noktalar[0].y, katman);
    }

    private static void DogruEkle(CizimOkumaSonucu sonuc, double x1, double y1, double x2, double y2,
        string katman)
    {
        // Segments whose ends differ by less than 1e-9 on both axes are dropped.
        if (Math.Abs(x2 - x1) < 1e-9 && Math.Abs(y2 - y1) < 1e-9) return;
        sonuc.Dogrular.Add(new CizimDogrusu(x1, y1, x2, y2, katman));
    }
}
