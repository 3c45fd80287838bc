/*
 * Turns a solved multi-pile result into report text in three forms: one string row per pile, a few
 * summary sentences, and a CSV that combines both. Satirlar fixes the column order, which must
 * stay aligned with the headers in Basliklar. Csv calls Satirlar and then Ozet on the same result,
 * so all three views describe the same piles. Columns for lateral or axial results are filled only
 * when the pile has that kind of result; otherwise they get a shared placeholder text.
 */
using System.Text;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Rapor;

/// <summary>
/// Çözülmüş kazık grubunu tablo olarak verir: kazık başına konum, durum, kombinasyon, yükler,
/// yanal sonuçlar (moment, kesme, yer değiştirme) ve eksenel sonuçlar (oturma, uç ve çevre yükü).
/// </summary>
public static class KazikTablosu
{
    /// <summary>
    /// Column headers; the Csv method writes them as the first line, so their count and order must
    /// match the arrays built in Satirlar.
    /// </summary>
    public static readonly string[] Basliklar =
    {
        "Kazık No", "X (m)", "Y (m)", "Durum", "Kombinasyon", "Açı (°, GB=0, KB=+)", "Sıra No", "p çarpanı",
        "N (kN)", "N servis (kN)", "H (kN)", "M₀ gereken (kN·m)", "V₀ gereken (kN)", "y₀ (mm)",
        "Oturma b (mm)", "U (kN)", "Ufg (kN)", "η (%)", "Kopya"
    };

    /// <summary>Kazık satırları — kazık numarasına göre sıralı.</summary>
    public static List<string[]> Satirlar(CokluCozumSonucu s)
    {
        // OrderBy is a stable sort, so piles that share a number keep their input order.
        var siraSirasiyla = s.Kaziklar.OrderBy(k => k.No).ToList();
        var satirlar = new List<string[]>();
        foreach (var k in siraSirasiyla)
        {
            // Every number is formatted with an argument taken from the resource class. Lengths
            // are scaled from metres to millimetres, so a Y0M of 0.0123 is shown as 12.3 before
            // formatting. UcMobilizasyon is scaled by 100, so 0.35 becomes 35. Lateral columns
            // depend on YanalVar and axial columns on EksenelVar. The copy column uses the lateral
            // flag as well, so a pile with no lateral result gets its own text there whatever
            // Kopyalandi holds.
            satirlar.Add(new[]
            {
                k.No.ToString(Resources.KazikTemelleriCoreStringsTr.cI()), k.X.ToString(Resources.KazikTemelleriCoreStringsTr.EN()), k.Y.ToString(Resources.KazikTemelleriCoreStringsTr.EN()),
                k.Durum, k.Kombinasyon, k.AciDerece.ToString(Resources.KazikTemelleriCoreStringsTr.cI()), k.SiraNo.ToString(Resources.KazikTemelleriCoreStringsTr.cI()), k.PCarpani.ToString(Resources.KazikTemelleriCoreStringsTr.ci()),
                k.NKn.ToString(Resources.KazikTemelleriCoreStringsTr.e()), k.NServisKn.ToString(Resources.KazikTemelleriCoreStringsTr.e()), k.HKn.ToString(Resources.KazikTemelleriCoreStringsTr.e()),
                k.YanalVar ? k.MaksMKnM.ToString(Resources.KazikTemelleriCoreStringsTr.e()) : Resources.KazikTemelleriCoreStringsTr.cK(),
                k.YanalVar ? k.MaksVKn.ToString(Resources.KazikTemelleriCoreStringsTr.e()) : Resources.KazikTemelleriCoreStringsTr.cK(),
                k.YanalVar ? (k.Y0M * 1000).ToString(Resources.KazikTemelleriCoreStringsTr.j()) : Resources.KazikTemelleriCoreStringsTr.cK(),
                k.EksenelVar ? (k.OturmaBasM * 1000).ToString(Resources.KazikTemelleriCoreStringsTr.j()) : Resources.KazikTemelleriCoreStringsTr.cK(),
                k.EksenelVar ? k.UcYukuKn.ToString(Resources.KazikTemelleriCoreStringsTr.e()) : Resources.KazikTemelleriCoreStringsTr.cK(),
                k.EksenelVar ? k.CevreYukuKn.ToString(Resources.KazikTemelleriCoreStringsTr.e()) : Resources.KazikTemelleriCoreStringsTr.cK(),
                k.EksenelVar ? (k.UcMobilizasyon * 100).ToString(Resources.KazikTemelleriCoreStringsTr.e()) : Resources.KazikTemelleriCoreStringsTr.cK(),
                k.YanalVar ? (k.Kopyalandi ? Resources.KazikTemelleriCoreStringsTr.Kg() : Resources.KazikTemelleriCoreStringsTr.KG()) : Resources.KazikTemelleriCoreStringsTr.CO()
            });
        }
        return satirlar;
    }

    /// <summary>Çözümün okunabilir özet satırlarını verir.</summary>
    public static List<string> Ozet(CokluCozumSonucu s)
    {
        var o = new List<string>();
        // With no piles, the method returns a single resource line and skips every statistic
        // below.
        if (s.Kaziklar.Count == 0)
        {
            o.Add(Resources.KazikTemelleriCoreStringsTr.KH());
            return o;
        }
        // Two separate subsets are built: piles with a lateral result and piles with an axial
        // result. The sections that follow use only their own subset.
        var kabul = s.Kaziklar.Where(k => k.YanalVar).ToList();
        var kabulEks = s.Kaziklar.Where(k => k.EksenelVar).ToList();
        o.Add(Resources.KazikTemelleriCoreStringsTr.Kh() + s.Kaziklar.Count +
              Resources.KazikTemelleriCoreStringsTr.KI() + kabul.Count +
              Resources.KazikTemelleriCoreStringsTr.DI() +
              Resources.KazikTemelleriCoreStringsTr.Ki() + kabulEks.Count +
              Resources.KazikTemelleriCoreStringsTr.KJ() +
              Resources.KazikTemelleriCoreStringsTr.Kj());
        if (kabulEks.Count > 0)
        {
            // The largest values are found with OrderByDescending followed by First, so on a tie
            // the earliest pile in input order wins.
            var enYuk = kabulEks.OrderByDescending(k => k.NKn).First();
            var enCok = kabulEks.OrderByDescending(k => k.OturmaBasM).First();
            // The closing phrase depends on whether the pile with the largest N is also the pile
            // with the largest settlement.
            o.Add(Resources.KazikTemelleriCoreStringsTr.KK() + enYuk.No +
                  Resources.KazikTemelleriCoreStringsTr.Kk() + enYuk.NKn.ToString(Resources.KazikTemelleriCoreStringsTr.e()) +
                  Resources.KazikTemelleriCoreStringsTr.KL() +
                  Resources.KazikTemelleriCoreStringsTr.Kl() + enYuk.Kombinasyon +
                  Resources.KazikTemelleriCoreStringsTr.KM() + enCok.No +
                  Resources.KazikTemelleriCoreStringsTr.DI() + (enCok.OturmaBasM * 1000).ToString(Resources.KazikTemelleriCoreStringsTr.j()) +
                  Resources.KazikTemelleriCoreStringsTr.Km() +
                  (enYuk.No == enCok.No ? Resources.KazikTemelleriCoreStringsTr.Kn() : Resources.KazikTemelleriCoreStringsTr.KN()));
        }
        if (kabul.Count > 0)
        {
            var enBuyk = kabul.OrderByDescending(k => k.MaksMKnM).First();
            // Displacement is ranked by absolute value, so a pile at -15 mm is chosen over one at
            // +12 mm.
            var enKayma = kabul.OrderByDescending(k => Math.Abs(k.Y0M)).First();
            o.Add(Resources.KazikTemelleriCoreStringsTr.KO() + enBuyk.No +
                  Resources.KazikTemelleriCoreStringsTr.Ko() + enBuyk.MaksMKnM.ToString(Resources.KazikTemelleriCoreStringsTr.e()) +
                  Resources.KazikTemelleriCoreStringsTr.Fc() +
                  Resources.KazikTemelleriCoreStringsTr.KP() + enBuyk.AciDerece.ToString(Resources.KazikTemelleriCoreStringsTr.cI()) +
                  Resources.KazikTemelleriCoreStringsTr.Kp() + enBuyk.PCarpani.ToString(Resources.KazikTemelleriCoreStringsTr.ci()) +
                  Resources.KazikTemelleriCoreStringsTr.KQ() +
                  Resources.KazikTemelleriCoreStringsTr.Kq() + enKayma.No +
                  Resources.KazikTemelleriCoreStringsTr.KR() + (enKayma.Y0M * 1000).ToString(Resources.KazikTemelleriCoreStringsTr.j()) +
                  Resources.KazikTemelleriCoreStringsTr.Km());
            // This line appears only when at least one lateral result was copied. It gives the
            // copied count and the remainder, for example 3 and 5 out of 8.
            int kopya = kabul.Count(k => k.Kopyalandi);
            if (kopya > 0)
                o.Add(Resources.KazikTemelleriCoreStringsTr.Kr() + kopya + Resources.KazikTemelleriCoreStringsTr.KS() + (kabul.Count - kopya) + Resources.KazikTemelleriCoreStringsTr.a() + Resources.KazikTemelleriCoreStringsTr.Ks());
            // Multipliers are rounded to 3 decimals before counting distinct values, so 0.8001 and
            // 0.8004 count as one value. A count of 0 or 1 gives the single-value sentence.
            var farkliPCarpani = kabul.Select(k => Math.Round(k.PCarpani, 3)).Distinct().Count();
            o.Add(farkliPCarpani <= 1 ? Resources.KazikTemelleriCoreStringsTr.KT()
                : Resources.KazikTemelleriCoreStringsTr.Kt() + farkliPCarpani + Resources.KazikTemelleriCoreStringsTr.KU() + Resources.KazikTemelleriCoreStringsTr.Ku());
        }
        return o;
    }

    /// <summary>Excel'e girilecek biçim: ondalık ayracı virgül olan CSV.</summary>
    public static string Csv(CokluCozumSonucu s)
    {
        var sb = new StringBuilder();
        // The same resource string is used as the field separator for the header line and for
        // every data line.
        sb.AppendLine(string.Join(Resources.KazikTemelleriCoreStringsTr.KV(), Basliklar));
        foreach (var sat in Satirlar(s))
            sb.AppendLine(string.Join(Resources.KazikTemelleriCoreStringsTr.KV(), sat.Select(x => x.Replace('.', ','))));
        // A blank line separates the data rows from the summary lines.
        sb.AppendLine();
        foreach (var o in Ozet(s))
            sb.AppendLine(Resources.KazikTemelleriCoreStringsTr.Kv() + o.Replace(Resources.KazikTemelleriCoreStringsTr.KV(), Resources.KazikTemelleriCoreStringsTr.KW()));
        return sb.ToString();
    }
}
