/*
 * Builds the ordered list of output sheets for a project, each paired with a file name: the site
 * plan first, then one sheet per section line in project order, then the fence diagram. Each
 * drawing is built inside its own try/catch, so a null result or a thrown exception just leaves
 * that sheet out.
 */
using VeriRaporu.Model;

namespace VeriRaporu.Cizim;

/// <summary>Çıktı paftalarını (vaziyet planı, kesitler, çit diyagramı) dosya adlarıyla birlikte toplar.</summary>
public static class PaftaListesi
{
    public static List<(string DosyaAdi, CizimSayfasi Sayfa)> Kur(VeriRaporuProjesi p)
    {
        var sonuc = new List<(string, CizimSayfasi)>();

        try
        {
            var v = VaziyetCizimi.Kur(p);
            if (v is not null) sonuc.Add(("Vaziyet_Plani", v.Sayfa));
        }
        catch { }

        foreach (var k in p.Vaziyet.KesitHatlari)
        {
            try
            {
                var kp = KesitCizimi.Kur(p, k);
                if (kp is not null) sonuc.Add((KesitAdi(k), kp.Sayfa));
            }
            catch { }
        }

        try
        {
            var cit = CitDiyagrami.Kur(p);
            // A fence diagram is listed only when it has at least two panels.
            if (cit is not null && cit.PanelSayisi >= 2) sonuc.Add(("Cit_Diyagrami", cit.Sayfa));
        }
        catch { }

        return sonuc;
    }

    /// <summary>Kesit hattının adından üretilen pafta dosya adı.</summary>
    public static string KesitAdi(KesitHatti h) => "Kesit_" + DosyaAdi(h.Ad);

    public static string DosyaAdi(string ad)
    {
        // Any character that is not a letter, digit or '-' becomes '_', and underscores are
        // trimmed from the ends, so "A/B 1" becomes "A_B_1". A null name, or one that trims to
        // empty, yields "Pafta".
        var temiz = new string((ad ?? "Pafta").Select(c => char.IsLetterOrDigit(c) || c == '-' ? c : '_').ToArray()).Trim('_');
        return temiz.Length > 0 ? temiz : "Pafta";
    }
}
