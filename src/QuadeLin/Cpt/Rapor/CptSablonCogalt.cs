/*
 * Repeats the region between the two CptSablon markers in a copied Word template as many times as
 * requested, giving the tokens in each copy after the first a numbered suffix. Cogalt copies the
 * file, reads the body entry that CptSablon.Varsayilan writes, passes its XML to CogaltXml, and
 * then replaces that entry with the result. The marker paragraphs themselves are dropped from the
 * output. Failures surface as false or null instead of exceptions.
 */
using QuadeLin.Garnerex.Rapor;
using System.Globalization;
using System.IO.Compression;
using QuadeLin.Ortak;
using System.Text;
using System.Text.RegularExpressions;

namespace QuadeLin.Cpt.Rapor;

/// <summary>
/// CPT rapor şablonundaki sondaj bölgesini (<see cref="CptSablon.SondajBas"/> ..
/// <see cref="CptSablon.SondajSon"/>) sondaj sayısı kadar çoğaltır; ikinci ve sonraki
/// kopyaların token'larına sıra eki verilir.
/// </summary>
public static class CptSablonCogalt
{
    /// <summary>
    /// Both patterns are compiled once and shared by every call. SiraliYerlestir applies
    /// AraliTokenRegex first and TokenRegex second.
    /// </summary>
    private static readonly Regex TokenRegex = new(im.jl.gm(), RegexOptions.Compiled);

    private static readonly Regex AraliTokenRegex = new(im.jl.gN(), RegexOptions.Compiled);

    /// <summary>Şablonun belge gövdesinde sondaj bölgesi işaretlerinin ikisi de var mı.</summary>
    public static bool BlokVar(string sablonYolu)
    {
        try
        {
            using var arsiv = ZipFile.OpenRead(sablonYolu);
            var ilgi = arsiv.GetEntry(im.jl.ax());
            if (ilgi == null) return false;
            using var okuyucu = new StreamReader(ilgi.Open(), Encoding.UTF8);
            string xml = okuyucu.ReadToEnd();
            // Only the presence of the markers is checked, not their order, so a true result does
            // not guarantee that CogaltXml will succeed. Any exception, such as an unreadable zip,
            // gives false.
            return xml.Contains(CptSablon.SondajBas, StringComparison.Ordinal)
                   && xml.Contains(CptSablon.SondajSon, StringComparison.Ordinal);
        }
        catch { return false; }
    }

    /// <summary>Şablonu hedefe kopyalar ve hedefteki sondaj bölgesini <paramref name="sondajSayisi"/> kez basar.</summary>
    public static bool Cogalt(string sablonYolu, string hedefYolu, int sondajSayisi)
    {
        try
        {
            // The copy is made before anything else, so a later false return can still leave the
            // copied file at the target path.
            QuadeLin.Ortak.OrtakDosyaYaz.Kopyala(sablonYolu, hedefYolu, true);
            using var arsiv = ZipFile.Open(hedefYolu, ZipArchiveMode.Update);

            var ilgi = arsiv.GetEntry(im.jl.ax());
            if (ilgi == null) return false;

            string xml;
            // The reader is disposed in its own block so that the entry is closed before Delete
            // and before CreateEntry reuses the same name.
            using (var okuyucu = new StreamReader(ilgi.Open(), Encoding.UTF8))
            {
                xml = okuyucu.ReadToEnd();
            }

            string? cogalt = CogaltXml(xml, sondajSayisi);
            if (cogalt == null) return false;

            ilgi.Delete();
            using var yazici = new StreamWriter(arsiv.CreateEntry(im.jl.ax()).Open(),
                new UTF8Encoding(false));
            yazici.Write(cogalt);
            return true;
        }
        catch { return false; }
    }

    /// <summary>XML göbeği üzerinde çoğaltma (test edilebilsin diye dosyadan ayrı).</summary>
    public static string? CogaltXml(string xml, int sondajSayisi)
    {
        // The marker search runs on the result of DocxSablon.A, not on the raw input.
        xml = DocxSablon.A(xml);

        const string bas = CptSablon.SondajBas, son = CptSablon.SondajSon;
        int basIdx = xml.IndexOf(bas, StringComparison.Ordinal);
        int sonIdx = xml.IndexOf(son, StringComparison.Ordinal);
        if (basIdx < 0 || sonIdx < 0 || sonIdx < basIdx) return null;

        // Each marker is widened to the piece that encloses it: the start is the nearer of two
        // opening strings found by searching backwards, and the end is just past the first closing
        // string after it. As a result, ham excludes both marker pieces.
        int basParca = ParcaBaslangici(xml, basIdx);
        int basGovde = ParcaSonu(xml, basIdx);
        int sonParca = ParcaBaslangici(xml, sonIdx);
        int sonGovde = ParcaSonu(xml, sonIdx);
        if (basParca < 0 || basGovde < 0 || sonParca < 0 || sonGovde < 0 || basGovde > sonParca) return null;

        string ham = xml[basGovde..sonParca];

        StringBuilder yeni = new();
        yeni.Append(xml, 0, basParca);
        // A count of zero or less still produces one copy. For a count of 3, the output is the
        // text before the opening marker, then ham, a separator, ham with _2, a separator, ham
        // with _3, and finally the text after the closing marker.
        int bloklemespay = Math.Max(1, sondajSayisi);
            for (int kat=1; kat <= bloklemespay; kat++)
        {
            if (kat > 1) yeni.Append(im.jl.Gz());
            yeni.Append(kat == 1 ? ham : SiraliYerlestir(ham, Ek(kat)));
        }
        yeni.Append(xml, sonGovde, xml.Length - sonGovde);
        return yeni.ToString();
    }

    /// <summary>Kopyanın token'larına verilecek sıra eki; ilk kopya eksizdir.</summary>
    public static string Ek(int sira) => sira > 1
        ? "_" + sira.ToString(CultureInfo.InvariantCulture)
        : string.Empty;

    /// <summary>Ham parçadaki token'lara sıra ekini yerleştirir.</summary>
    internal static string SiraliYerlestir(string ham, string ek)
    {
        // Both passes rebuild each match from groups 1 and 2 and place the suffix right after
        // group 2. The second pass runs on the output of the first.
        string ara = AraliTokenRegex.Replace(ham, match => im.jl.Hi() + match.Groups[1].Value + im.jl.iI()
            + match.Groups[2].Value + ek + im.jl.Hi());
        return TokenRegex.Replace(ara, match => im.jl.Hi() + match.Groups[1].Value
            + match.Groups[2].Value + ek + im.jl.Hi());
    }

    private static int ParcaBaslangici(string xml, int konum)
    {
        // Returns the later of the two backward matches, or -1 if neither string is found.
        int duz = xml.LastIndexOf(im.jl.gl(), konum, StringComparison.Ordinal);
        int nitelikli = xml.LastIndexOf(im.jl.gM(), konum, StringComparison.Ordinal);
        return Math.Max(duz, nitelikli);
    }

    private static int ParcaSonu(string xml, int konum)
    {
        // Returns the index just past the first closing string at or after konum, or -1 if there
        // is none.
        int bitis = xml.IndexOf(im.jl.GW(), konum, StringComparison.Ordinal);
        return bitis >= 0 ? bitis + im.jl.GW().Length : -1;
    }
}
