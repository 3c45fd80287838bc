/*
 * Builds a DXF drawing as text in two stages. The drawing methods append each entity's
 * group-code/value pairs to a shared buffer, and each call records the entity's layer. Bitir then
 * writes the header and table sections, with one layer record per recorded layer, copies the
 * buffered entities into the entities section and closes the file. Bitir does not clear the buffer
 * or the layer set, so each call returns everything drawn so far.
 */
using System.Text;

namespace QuadeLin.Garnerex.Cizim;

/// <summary>
/// Paftaya asılan varlıkları (<see cref="GeoteknikPro.Cizim.IPaftaYuzeyi"/>) DXF metnine çevirir.
/// </summary>
public sealed class DxfYazici : QuadeLin.Cizim.IPaftaYuzeyi
{
    /// <summary>
    /// Entity body only; Bitir wraps it with the header, tables and section markers.
    /// </summary>
    private readonly StringBuilder _g = new StringBuilder();
    /// <summary>
    /// Each layer used by any entity, mapped to the colour that Bitir writes into its layer record.
    /// </summary>
    private readonly Dictionary<string, int> _katmanlar = new Dictionary<string, int>(StringComparer.Ordinal);
    private static readonly System.Globalization.CultureInfo V = System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>Katman tablosuna yazılacak katman renkleri; listede olmayan katman 7 rengini alır.</summary>
    private static readonly Dictionary<string, int> KatmanRenkleri = new Dictionary<string, int>(StringComparer.Ordinal)
    {
        [uj.wa.RO()] = 8,
        [uj.wa.RP()] = 8,
        [uj.wa.Rp()] = 7,
        [uj.wa.Ry()] = 7,
        [uj.wa.Rq()] = 5,
        [uj.wa.Rr()] = 4,
        [uj.wa.RR()] = 150,
        [uj.wa.RS()] = 250,
        [uj.wa.Rs()] = 1,
        [uj.wa.RT()] = 5,
        [uj.wa.RV()] = 5,
        [uj.wa.Rv()] = 250,
        [uj.wa.RQ()] = -9,
        [uj.wa.Rw()] = 250,
        [uj.wa.RZ()] = 250,
        [uj.wa.SA()] = 250,
        [uj.wa.Sa()] = 250,
        [uj.wa.SB()] = 1
    };

    /// <summary>Üretilen varlık sayısı.</summary>
    public int VarlikSayisi { get; private set; }

    public DxfYazici()
    {
    }

    /// <summary>
    /// Every value passes through here: the group code line, a separator, the value line, then
    /// another separator.
    /// </summary>
    private void Kod(int kod, string deger)
    {
        _g.Append(kod.ToString(V)).Append(uj.wa.Mn()).Append(deger).Append(uj.wa.Mn());
    }

    /// <summary>
    /// Invariant culture keeps the decimal separator a dot on any machine locale.
    /// </summary>
    private void Kod(int kod, double deger)
    {
        Kod(kod, deger.ToString(uj.wa.rI(), V));
    }

    private void Kod(int kod, int deger)
    {
        Kod(kod, deger.ToString(V));
    }

    private void KatmanEkle(string katman)
    {
        // The first use of a layer fixes its colour: a listed name takes its table colour and any
        // other name gets 7.
        if (!_katmanlar.ContainsKey(katman)) { _katmanlar[katman] = KatmanRenkleri.TryGetValue(katman, out var renk) ? renk : 7; }
    }

    /// <summary>
    /// Shared start of every entity: type (code 0), layer (code 8) and an optional colour (code
    /// 62). The default 256 is DXF's by-layer colour, so no code 62 is written for it.
    /// </summary>
    private void Varlik(string tur, string katman, int renk = 256)
    {
        KatmanEkle(katman);
        Kod(0, tur);
        Kod(8, katman);
        if (renk != 256)
        {
            Kod(62, renk);
        }

        // Counts entities, not records, so a polyline with its vertices adds one.
        VarlikSayisi++;
    }

    public void Cizgi(string katman, double x1,
double y1,
double x2,
double y2)
    {
        Varlik(uj.wa.ri(), katman);
        Kod(10, x1);
        Kod(20, y1);
        Kod(30, 0d);
        Kod(11, x2);
        Kod(21, y2);
        Kod(31, 0d);
    }

    public void Poli(string katman, IReadOnlyList<(double X, double Y)> n, bool kapali, double genislik = 0, int renk = 256)
    {
        // With fewer than two points, nothing is written and nothing is counted, and the layer is
        // not registered.
        if (n.Count < 2)
        {
            return;
        }

        Varlik(uj.wa.rJ(), katman, renk);
        // Code 66 = 1 means vertex records follow. The 10/20/30 point here is a zero placeholder,
        // and code 70 = 1 marks the polyline as closed.
        Kod(66, 1);
        Kod(10, 0d);
        Kod(20, 0d);
        Kod(30, 0d);
        Kod(70, kapali ? 1 : 0);
        // Codes 40 and 41 are the start and end widths. They are written only for a positive
        // width, so zero or negative leaves the width unset.
        if (genislik > 0)
        {
            Kod(40, genislik);
            Kod(41, genislik);
        }

        // Each point becomes its own vertex record on the same layer. The closing record after the
        // loop ends the sequence.
        foreach (var (x, y) in n)
        {
            Kod(0, uj.wa.rj());
            Kod(8, katman);
            Kod(10, x);
            Kod(20, y);
            Kod(30, 0d);
        }

        Kod(0, uj.wa.rK());
        Kod(8, katman);
    }

    /// <summary>Dolu dörtgen; köşeler [a, b, d, c] sırasıyla yazılır.</summary>
    public void Solid(string katman, int renk, (double X, double Y) a, (double X, double Y) b, (double X, double Y) c, (double X, double Y) d)
    {
        Varlik(uj.wa.rk(), katman, renk);
        Kod(10, a.X);
        Kod(20, a.Y);
        Kod(30, 0d);
        Kod(11, b.X);
        Kod(21, b.Y);
        Kod(31, 0d);
        // Corners 3 and 4 are written as d then c because a DXF SOLID takes them in swapped order.
        // Corners given in perimeter order a-b-c-d therefore fill as one quad and not a bow-tie.
        Kod(12, d.X);
        Kod(22, d.Y);
        Kod(32, 0d);
        Kod(13, c.X);
        Kod(23, c.Y);
        Kod(33, 0d);
    }

    public void Daire(string katman, double x, double y,
double r)
    {
        Varlik(uj.wa.rL(), katman);
        Kod(10, x);
        Kod(20, y);
        Kod(30, 0d);
        Kod(40, r);
    }

    public void Yazi(string katman, double x, double y,
double h,
string metin,
int hiza = 0,
int renk = 256)
    {
        // Null or empty text produces no entity and does not register the layer.
        if (string.IsNullOrEmpty(metin))
        {
            return;
        }

        Varlik(uj.wa.rl(), katman, renk);
        Kod(10, x);
        Kod(20, y);
        Kod(30, 0d);
        Kod(40, h);
        Kod(1, Kacir(metin));
        Kod(7, uj.wa.rM());
        // For a non-zero alignment, code 72 holds the alignment and the alignment point (11/21/31)
        // is set to the insertion point, so both coordinates match.
        if (hiza != 0)
        {
            Kod(72, hiza);
            Kod(11, x);
            Kod(21, y);
            Kod(31, 0d);
        }
    }

    public void Metin(string katman, double x, double y, double yukseklik, string metin)
    {
        // Fixed defaults: left alignment (0) and by-layer colour (256).
        Yazi(katman, x, y, yukseklik, metin, 0, 256);
    }

    /// <summary>Satır sonlarını boşluğa çevirir; ASCII dışı karakterleri kaçış dizisiyle yazar.</summary>
    public static string Kacir(string s)
    {
        // A null string throws here at s.Length.
        StringBuilder sonuc = new StringBuilder(s.Length + 16);
        string kaynak = s;
        for (int i = 0; i < kaynak.Length; i++)
        {
            char ch = kaynak[i];
            // Each CR and each LF becomes one space, so "a\r\nb" becomes "a  b" with two spaces.
            if (ch == '\r' || ch == '\n')
            {
                sonuc.Append(' ');
            }
            else if (ch < 128)
            {
                sonuc.Append(ch);
            }
            else
            {
                // Characters from 128 up are written as a prefix and their UTF-16 code value. A
                // surrogate pair is therefore escaped as two separate codes.
                sonuc.Append(uj.wa.rm()).Append(((int)ch).ToString(uj.wa.rN(), V));
            }
        }

        return sonuc.ToString();
    }

    public string Bitir()
    {
        var cikti = new StringBuilder();

        // Same record layout as Kod, but written to the output builder.
        void Ekle(int kod, string deger)
        {
            cikti.Append(kod.ToString(V)).Append(uj.wa.Mn()).Append(deger).Append(uj.wa.Mn());
        }

        Ekle(0, uj.wa.rn());
        Ekle(2, uj.wa.rO());
        Ekle(9, uj.wa.ro());
        Ekle(1, uj.wa.rP());
        Ekle(9, uj.wa.rp());
        Ekle(3, uj.wa.rQ());
        Ekle(9, uj.wa.rq());
        Ekle(10, uj.wa.DG());
        Ekle(20, uj.wa.DG());
        Ekle(30, uj.wa.DG());
        Ekle(9, uj.wa.rR());
        Ekle(70, uj.wa.rr());
        Ekle(9, uj.wa.rS());
        Ekle(70, uj.wa.rs());
        Ekle(0, uj.wa.rT());
        Ekle(0, uj.wa.rn());
        Ekle(2, uj.wa.rt());
        Ekle(0, uj.wa.rU());
        Ekle(2, uj.wa.ru());
        Ekle(70, uj.wa.rs());
        Ekle(0, uj.wa.ru());
        Ekle(2, uj.wa.rV());
        Ekle(70, uj.wa.bI());
        Ekle(3, uj.wa.rv());
        Ekle(72, uj.wa.rW());
        Ekle(73, uj.wa.bI());
        Ekle(40, uj.wa.DG());
        Ekle(0, uj.wa.rw());
        Ekle(0, uj.wa.rU());
        Ekle(2, uj.wa.rX());
        // The layer count equals the distinct layers recorded by the drawing calls made so far.
        Ekle(70, _katmanlar.Count.ToString(V));
        foreach (var (ad, renk) in _katmanlar)
        {
            Ekle(0, uj.wa.rX());
            Ekle(2, ad);
            Ekle(70, uj.wa.bI());
            Ekle(62, renk.ToString(V));
            Ekle(6, uj.wa.rV());
        }

        Ekle(0, uj.wa.rw());
        Ekle(0, uj.wa.rU());
        Ekle(2, uj.wa.rx());
        Ekle(70, uj.wa.rs());
        Ekle(0, uj.wa.rx());
        Ekle(2, uj.wa.rM());
        Ekle(70, uj.wa.bI());
        Ekle(40, uj.wa.DG());
        Ekle(41, uj.wa.lJ());
        Ekle(50, uj.wa.DG());
        Ekle(71, uj.wa.bI());
        Ekle(42, uj.wa.rY());
        Ekle(3, uj.wa.ry());
        Ekle(4, uj.wa.A());
        Ekle(0, uj.wa.rw());
        Ekle(0, uj.wa.rT());
        Ekle(0, uj.wa.rn());
        Ekle(2, uj.wa.rZ());
        // Buffered entities are copied unchanged between the entities section start and its end
        // marker.
        cikti.Append(_g);
        Ekle(0, uj.wa.rT());
        Ekle(0, uj.wa.rz());
        return cikti.ToString();
    }
}
