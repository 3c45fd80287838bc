/*
 * Holds worksheet data for writing and reading workbooks: RetainingXlsxSayfa collects styled cell
 * values keyed by (row, column), along with layout settings and images to place on the sheet.
 * RetainingXlsxOkunanSayfa holds the text of each cell read back, and RetainingXlsxKitap groups
 * read sheets in a list.
 */
using System.IO.Compression;

namespace BrireVio.RetainingStructures;

/// <summary>
/// <para>Sayfaya yerlestirilecek PNG resim ve kapladigi hucre araligi
/// (baslangic ve bitis sutun/satiri).</para>
/// </summary>
internal sealed record RetainingXlsxResim(byte[] Png, string Ad, int SutunBas, int SatirBas, int SutunBit, int SatirBit);

/// <summary>Yazilacak <c>.xlsx</c> calisma kitabinda tek bir sayfa: hucreler, gizli satirlar, sutun genislikleri, birlesik alanlar ve resimler.</summary>
internal sealed class RetainingXlsxSayfa
{
    public RetainingXlsxSayfa(string ad)
    {
        Ad = ad;
    }

    public string Ad { get; }
    /// <summary>
    /// Each (row, column) key holds one value and style, so a later Yaz to the same cell replaces
    /// the earlier one.
    /// </summary>
    public Dictionary<(int Satir, int Sutun), (object? Deger, RetainingXlsxStil Stil)> Hucreler { get; } = new();
    public HashSet<int> GizliSatirlar { get; } = new();
    public Dictionary<int, double> SutunGenislikleri { get; } = new();
    public List<(int SatirBas, int SutunBas, int SatirBit, int SutunBit)> Birlesik { get; } = new();
    public int DondurSatir { get; set; }
    public List<RetainingXlsxResim> Resimler { get; } = new();

    public void Yaz(int satir, int sutun, object? deger, RetainingXlsxStil stil = RetainingXlsxStil.Normal)
    {
        // A null value deletes the cell rather than storing it, so Yaz never puts a null into
        // Hucreler.
        if (deger is null)
        {
            Hucreler.Remove((satir, sutun));
            return;
        }

        Hucreler[(satir, sutun)] = (deger, stil);
    }

    /// <summary>
    /// Scans every key on each read and returns 0 for an empty sheet; cells at (3,1) and (7,2) give
    /// 7.
    /// </summary>
    public int EnSonSatir => Hucreler.Count == 0 ? 0 : Hucreler.Keys.Max(k => k.Satir);
    public int EnSonSutun => Hucreler.Count == 0 ? 0 : Hucreler.Keys.Max(k => k.Sutun);
}

/// <summary>Acilmis <c>.xlsx</c> calisma kitabindaki metin hucreleri ve satir satir okuma.</summary>
internal sealed class RetainingXlsxOkunanSayfa
{
    public RetainingXlsxOkunanSayfa(string ad)
    {
        Ad = ad;
    }

    public string Ad { get; }
    public Dictionary<(int Satir, int Sutun), string> Metin { get; } = new();
    public HashSet<(int Satir, int Sutun)> SayiHucresi { get; } = new();

    /// <summary>
    /// An absent cell and a cell holding empty text both come back as an empty string.
    /// </summary>
    public string Hucre(int satir, int sutun) => Metin.TryGetValue((satir, sutun), out var metin) ? metin : string.Empty;

    public bool SatirBosMu(int satir, int sutunBas, int sutunBit)
    {
        // Both column bounds are inclusive; if sutunBas is greater than sutunBit, the loop is
        // skipped and the row counts as empty.
        for (var sutun = sutunBas; sutun <= sutunBit; sutun++)
        {
            // Cells holding only whitespace count as empty.
            if (!string.IsNullOrWhiteSpace(Hucre(satir, sutun)))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Like the write side, this returns 0 when no text was read.
    /// </summary>
    public int EnSonSatir => Metin.Count == 0 ? 0 : Metin.Keys.Max(k => k.Satir);
}

/// <summary>Acilmis <c>.xlsx</c> calisma kitabi; sayfa sayfa okuma.</summary>
internal sealed class RetainingXlsxKitap
{
    public List<RetainingXlsxOkunanSayfa> Sayfalar { get; } = new();
}
