/*
 * Builds semicolon-separated CSV tables with comma decimals from the project model and from the
 * liquefaction, settlement, drainage, material and cost results. Each public method fills a fresh
 * StringBuilder with a header row and then data rows. Rows go through the row helper
 * A(StringBuilder, ...), which escapes every field with A(string). Numbers are turned to text
 * first by A(double) using the shared read-only format, so no mutable state is shared between
 * calls.
 */
using System.Globalization;
using System.Linq;
using System.Text;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Rapor;

/// <summary>
/// Hesap tablolarını CSV olarak dışa verir.
///
/// Noktalı virgül ayraçlı, ondalık virgüllü.
/// </summary>
public static class CsvDisaAktar
{
    /// <summary>
    /// The empty group separator means patterns such as "#,0" still print no thousands mark, so a
    /// field can never carry an extra separator.
    /// </summary>
    private static readonly NumberFormatInfo tb = new NumberFormatInfo
    {
        NumberDecimalSeparator = ",",
        NumberGroupSeparator = "",
    };

    /// <summary>
    /// The default "0.###" keeps at most three decimals and drops trailing zeros, so 2.5 gives
    /// "2,5" and 1.23456 gives "1,235".
    /// </summary>
    private static string A(double b, string c = "0.###") => b.ToString(c, tb);

    private static string A(string b)
    {
        // Fields with a semicolon, double quote or line feed are wrapped in quotes, with inner
        // quotes doubled: a"b becomes "a""b". Other text is returned as is.
        if (!b.Contains(';') && !b.Contains('"') && !b.Contains('\n')) return b;
        return "\"" + b.Replace("\"", "\"\"") + "\"";
    }

    /// <summary>
    /// Numbers already formatted by A(double) also pass through escaping, but a comma decimal
    /// triggers no quoting.
    /// </summary>
    private static void A(StringBuilder b, params string[] alanlar)
        => b.AppendLine(string.Join(";", alanlar.Select(A)));

    /// <summary>Kolon listesi: No, yöntem, konum, çap, kotlar, hacim.</summary>
    public static string Kolonlar(ProjeModeli p)
    {
        var b = new StringBuilder();
        A(b, "No", "Yöntem", "X (m)", "Y (m)", "Çap (cm)", "Üst kot (m)", "Alt kot (m)", "Boy (m)", "Boşdelgi (m)", "Hacim (m³)", "Kademe");
        // Rows are sorted by No. The last column stays empty when Kademe is zero or negative.
        foreach (var k in p.Kolonlar.OrderBy(k => k.No))
            A(b, k.No.ToString(), YontemAdlari.Ad(k.Yontem), A(k.X, "0.00"), A(k.Y, "0.00"), A(k.CapM * 100, "0.0"), A(k.UstKotM), A(k.AltKotM), A(k.BoyM), A(k.BosDelgiM), A(k.HacimM3, "0.00"), k.Kademe > 0 ? k.Kademe.ToString() : "");
        return b.ToString();
    }

    /// <summary>Sıvılaşma tablosu.</summary>
    public static string Sivilasma(SivilasmaSonucu sv, double ustKotM = 0)
    {
        var b = new StringBuilder();
        A(b, "Derinlik (m)", "Tabaka", "N(60)", "İyileştirilmiş", "K_g Baez", "K_g Rayamajhi", "K_g (seçilen)", "ω", "τr (kPa)", "τd (kPa)", "τd,azaltılmış (kPa)", "FS önce", "FS sonra", "Durum", "Not");
        // Depth is ustKotM minus the row level: with ustKotM 0 and KotM -3.5 the column shows
        // "3,5".
        foreach (var s in sv.Satirlar)
            A(b, A(ustKotM - s.KotM), s.TabakaAdi, A(s.N, "0.0"), s.IyilestirilmisBolgede ? "Evet" : "Hayır", A(s.KgBaez, "0.000"), A(s.KgRayamajhi, "0.000"), A(s.Kg, "0.000"), A(s.Omega, "0.00"), A(s.TrKpa), A(s.TDepremKpa), A(s.TDepremAzaltilmisKpa), A(s.FsOnce, "0.00"), A(s.FsSonra, "0.00"), s.Durum, s.Not);
        return b.ToString();
    }

    /// <summary>Sıvılaşma oturması tablosu.</summary>
    public static string SliqOturma(Iyilestirme.SivilasmaOturmasi.Sonuc so, double ustKotM = 0)
    {
        var b = new StringBuilder();
        A(b, "Derinlik (m)", "Tabaka", "N(60)", "Kalınlık (m)", "FS önce", "ev önce (%)", "Oturma önce (cm)", "FS sonra", "ev sonra (%)", "Oturma sonra (cm)", "İyileştirilmiş", "Not");
        foreach (var s in so.Satirlar)
            A(b, A(ustKotM - s.KotM), s.Tabaka, A(s.N, "0.0"), A(s.KalinlikM), A(s.FsOnce, "0.00"), A(s.EvOnce * 100, "0.00"), A(s.OturmaOnceCm, "0.00"), A(s.FsSonra, "0.00"), A(s.EvSonra * 100, "0.00"), A(s.OturmaSonraCm, "0.00"), s.BolgeIcinde ? "Evet" : "Hayır", s.Not);
        // The totals sit under the before and after settlement columns (the 7th and 10th fields).
        // The reduction percentage goes into the last, Not, column.
        A(b, "TOPLAM", "", "", "", "", "", A(so.ToplamOnceCm), "", "", A(so.ToplamSonraCm), "", "Azalma (%" + A(so.AzalmaYuzde, "0.0"));
        return b.ToString();
    }

    /// <summary>Taş kolon konsolidasyon gidişatı.</summary>
    public static string Dren(Iyilestirme.TasKolonDren.Sonuc dr)
    {
        var b = new StringBuilder();
        A(b, "T (yıl)", "Kolonsuz U (%)", "Kolonlu U (%)");
        foreach (var s in dr.Satirlar)
            A(b, A(s.TYil), A(s.KolonsuzU * 100, "0.0"), A(s.KolonluU * 100, "0.0"));
        // The T90 row reuses the two U columns for the times without and with columns.
        A(b, "T90", A(dr.T90KolonsuzYil, "0.00"), A(dr.T90KolonluYil, "0.000"));
        return b.ToString();
    }

    /// <summary>Metraj ve maliyet tablosu — cetvel kalemleri, denenmesi zorunlu kolonlar, karot adedi.</summary>
    public static string MetrajVeMaliyet(ProjeModeli p)
    {
        var b = new StringBuilder();
        // A waste percentage of 10 gives a factor of 1.1 on the loose volume.
        double fire = 1 + p.Ayarlar.FireYuzdesi / 100.0;

        A(b, "Kalem", "Miktar", "Birim");
        A(b, "Kolon adedi", p.Kolonlar.Count.ToString(), "adet");
        A(b, "İmalat boyu", A(p.ToplamImalatBoyuM), "m");
        A(b, "Toplam boşdelgi", A(p.Kolonlar.Sum(k => k.BosDelgiM)), "m");
        A(b, "Gevşek hacim", A(p.ToplamHacimM3), "m³");
        A(b, "Fire dahil", A(p.ToplamHacimM3 * fire), "m³");
        A(b, "Alan", A(p.Alan.AlanM2), "m²");

        var malzeme = MalzemeMetraji.Hesapla(p);
        // Material rows appear only when the calculation succeeded. Quantities at or below 1e-9
        // are left out.
        if (malzeme.Hesaplandi)
        {
            if (malzeme.CimentoTon > 1e-9) A(b, "Çimento", A(malzeme.CimentoTon), "ton");
            if (malzeme.SuM3 > 1e-9) A(b, "Su", A(malzeme.SuM3), "m³");
            if (malzeme.SerbetM3 > 1e-9) A(b, "Serbet", A(malzeme.SerbetM3), "m³");
            if (malzeme.CakilGevsekM3 > 1e-9) A(b, "Çakıl (gevşek)", A(malzeme.CakilGevsekM3), "m³");
            if (malzeme.CakilTon > 1e-9) A(b, "Çakıl", A(malzeme.CakilTon), "ton");
        }

        var maliyet = MaliyetHesabi.Hesapla(p);
        // Trial and core counts are written even when the cost calculation did not succeed.
        A(b, "Denenmesi zorunlu kolon", maliyet.DenemeAdet.ToString(), "adet");
        A(b, "Toplam karot", maliyet.ToplamKarotAdet.ToString(), "adet");

        if (maliyet.Hesaplandi)
        {
            // A blank line separates the five-column cost table from the three-column quantity
            // table above.
            b.AppendLine();
            A(b, "Maliyet kalemi", "Miktar", "Birim", "Birim fyt", "Tutar (TL)");
            foreach (var k in maliyet.Kalemler)
                A(b, k.Ad, A(k.Miktar), k.Birim, A(k.BirimFiyatTl) + " TL/" + k.FiyatBirimi, A(k.TutarTl, "#,0"));
            A(b, "TOPLAM", "", "", "", A(maliyet.ToplamTl, "#,0"));
            // The per-square-metre row is left out when its value is zero or negative.
            if (maliyet.BirimTlM2 > 1e-9)
                A(b, "Birim (TL/m²)", A(maliyet.BirimTlM2, "#,0"), "TL/m²");
        }

        return b.ToString();
    }
}
