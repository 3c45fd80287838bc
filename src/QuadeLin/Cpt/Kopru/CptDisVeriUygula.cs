/*
 * Copies values fetched from an external CPT source onto a project model in five sections: soil
 * layers, Yass depth, PGA, Mw and foundation. Each section is skipped when its key sits in the
 * project's ElleKilitli set, unless locks are ignored. Otherwise it uses only filled, in-range
 * values. Every branch adds one Turkish note to the returned summary list, followed by any shell
 * notes. Identity fields and the import trail are written last. The sections read KilitAnahtarlari
 * by position, so that array's order must stay layers, Yass, PGA, Mw, foundation.
 */
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;

namespace QuadeLin.Cpt.Kopru;

/// <summary>
/// Çekilmiş verinin (<see cref="CptDisVeri"/>) CPT PRO projesine uygulanması.
/// </summary>
public static class CptDisVeriUygula
{
    /// <summary>Çekimden oluşturulan temel tanımının adı.</summary>
    public const string GrTemelAdi = "GR temeli";

    /// <summary>Elle kilit anahtarları.</summary>
    public const string KilitTabakalar = "Tabakalar";
    public const string KilitYass = "Yass";
    /// <summary>
    /// These strings are the entries looked up in ElleKilitli, so renaming one silently unlocks
    /// projects saved with the old value.
    /// </summary>
    public const string KilitPga = "Sivilasma.PgaG";
    public const string KilitMw = "Mw";
    public const string KilitTemel = "Temel";

    /// <summary>
    /// Çekilmiş veriyi projeye uygular; her madde yalnız dolu alandan doldurulur.
    /// Elle kilitli anahtarlar (bkz. <see cref="KilitAnahtarlari"/>) çekimle ezilmez.
    /// </summary>
    public static List<string> Uygula(CptProjeModeli p, CptDisVeri v) =>
        Uygula(p, v, kilitleriYoksay: false);

    /// <summary>
    /// Aynı iş; <paramref name="kilitleriYoksay"/> true ise elle kilitli
    /// anahtarlar da çekimle ezilir.
    /// </summary>
    public static List<string> Uygula(CptProjeModeli p, CptDisVeri v, bool kilitleriYoksay)
    {
        var ozet = new List<string>();
        // A null project or null data returns a one-note list and changes nothing.
        if (p is null || v is null) { ozet.Add("Veri boş."); return ozet; }
        // Used only to format the import timestamp at the end.
        var ic = System.Globalization.CultureInfo.InvariantCulture;
        // Guarantees KilitliMi can call Contains without a null set.
        p.ElleKilitli ??= new HashSet<string>();

        // Zemin tabakaları + γ'ler
        if (KilitliMi(KilitAnahtarlari[0], ref p, kilitleriYoksay))
            ozet.Add("Zemin tabakaları el ile belirlendi — çekimden ezilmedi.");
        else if (v.Tabakalar is { Count: > 0 })
        {
            // Builds new layer objects so the project does not share instances with the fetched
            // data; only the listed properties are carried over.
            p.Yorum.Tabakalar = v.Tabakalar.Select(t => new ZeminTabakasi {
                Ad = t.Ad, UstDerinlik = t.UstDerinlik, AltDerinlik = t.AltDerinlik,
                GammaKNm3 = t.GammaKNm3, GammaSatKNm3 = t.GammaSatKNm3,
                PlastisiteIndisi = t.PlastisiteIndisi, InceDaneYuzdesi = t.InceDaneYuzdesi }).ToList();
            p.Yorum.GammaKaynagi = BirimAgirlikKaynagi.Tabakalar;
            ozet.Add($"{v.Tabakalar.Count} zemin tabakası ve γ sondaj çekiminden aktarıldı ({(string.IsNullOrEmpty(v.SondajAdi)? "?" : v.SondajAdi)}).");
            // The first (top) layer's unit weights seed the foundation and acceptance settings; a
            // value of zero or less leaves the existing weight.
            var ilk = v.Tabakalar[0];
            if (ilk.GammaKNm3 > 0) { p.Temel.GammaKNm3 = ilk.GammaKNm3; p.Kabul.GammaKNm3 = ilk.GammaKNm3; }
            if (ilk.GammaSatKNm3 > 0) { p.Temel.GammaSatKNm3 = ilk.GammaSatKNm3; p.Kabul.GammaSatKNm3 = ilk.GammaSatKNm3; }
        }
        else ozet.Add("Sondaj çekiminde zemin tabakaları yok — panelden el ile veri girilmesi gerekir.");

        // Yass
        if (KilitliMi(KilitAnahtarlari[1], ref p, kilitleriYoksay))
            ozet.Add("Yass derinliği el ile belirlendi.");
        else if (v.YassDerinligi is { } yass && yass >= 0)
        {
            // One depth is written to the interpretation, foundation and acceptance settings so
            // the three stay consistent.
            p.Yorum.YassDerinligi = yass;
            p.Temel.YassDerinligi = yass;
            p.Kabul.YassDerinligi = yass;
            ozet.Add("Yass derinliği " + Bicim(yass) + " m.");
        }
        else ozet.Add("Yass derinliği çekimden alınamadı.");

        // PGA / Mw
        if (KilitliMi(KilitAnahtarlari[2], ref p, kilitleriYoksay))
            ozet.Add("PGAg el ile belirlendi.");
        else if (v.PgaG is { } pga && pga > 0)
        {
            p.Sivilasma.PgaG = pga;
            ozet.Add("PGAg " + Bicim(pga) + " g aktarıldı.");
        }
        else if (v.Sds is { } sds && sds > 0)
        {
            // Fallback when PGA is missing; for example, Sds 1.0 gives PGA 0.4 g.
            p.Sivilasma.PgaG = sds / 2.5;
            ozet.Add("SDS " + Bicim(sds) + " g — PGAg ≈ SDS/2.5 = " + Bicim(sds / 2.5) + " g (panelden doğrulayın).");
        }
        else ozet.Add("PGAg için değer yok — sıvılaşma sayfasından girilmeli.");

        // Mw has its own lock and is handled independently of the PGA branch.
        if (KilitliMi(KilitAnahtarlari[3], ref p, kilitleriYoksay))
            ozet.Add("Mw el ile belirlendi.");
        else if (v.Mw is { } mw && mw > 0)
        {
            p.Sivilasma.Mw = mw;
            ozet.Add("Deprem büyüklüğü Mw " + Bicim(mw, "0.0") + " aktarıldı.");
        }
        else ozet.Add("Mw çekimden alınamadı — PGAg/Mw panelden girilmeli.");

        // Temel
        if (KilitliMi(KilitAnahtarlari[4], ref p, kilitleriYoksay))
            ozet.Add("Temel boyutları el ile belirlendi.");
        else if (v.TemelB is { } b && b > 0 && v.TemelDf is { } df && df >= 0
              && v.TabanBasinciKPa is { } q && q > 0)
        {
            // Reuses the definition named GrTemelAdi, so repeated imports update that one entry
            // instead of adding duplicates.
            var tanim = p.Temeller.FirstOrDefault(t => t.Ad == GrTemelAdi);
            bool yeni = tanim is null;
            tanim ??= new TemelTanimi { Ad = GrTemelAdi };
            tanim.B = b;
            // A missing or non-positive L falls back to B; for example, B=2 with no L gives 2×2.
            tanim.L = v.TemelL is { } l && l > 0 ? l : b;
            tanim.Df = df;
            tanim.QBrutKPa = q;
            // Without a positive allowable settlement, the definition keeps its previous value.
            if (v.IzinVerilenOturmaMm is { } susm && susm > 0) tanim.IzinVerilenOturmaMm = susm;
            if (yeni) p.Temeller.Add(tanim);
            ozet.Add($"{(yeni ? "Temel tanımı eklendi" : "Temel tanımı güncellendi")}: {GrTemelAdi} — B×L={Bicim(tanim.B)}×{Bicim(tanim.L)} m, Df={Bicim(tanim.Df)} m, q={Bicim(tanim.QBrutKPa)} kPa, izin verilen oturma={Bicim(tanim.IzinVerilenOturmaMm)} mm.");
        }
        else ozet.Add("Temel tanımı için yeterli değer yok.");

        // Shell notes are appended after all section notes.
        if (v.KabukNotlari is { Count: > 0 })
            ozet.AddRange(v.KabukNotlari);

        // Runs without checking any lock key.
        KunyeyiYaz(p, v);

        // Joins the source, project name, borehole name and local time with " · ", dropping blank
        // parts; for example, an empty ProjeAdi leaves three items.
        p.AktarimOzeti = string.Join(" · ", new[] {
            v.Kaynak, v.ProjeAdi, v.SondajAdi, DateTime.Now.ToString("yyyy-MM-dd HH:mm", ic)
        }.Where(s => !string.IsNullOrWhiteSpace(s)));
        return ozet;
    }

    /// <summary>
    /// Çekimden dolu gelen künye alanlarını projenin künyesine yazar; boş gelen
    /// alanlarda mevcut değer kalır.
    /// </summary>
    public static void KunyeyiYaz(CptProjeModeli p, CptDisVeri v)
    {
        if (p is null || v is null) return;
        // Creates the identity block when absent; each field below is overwritten only by
        // non-blank, trimmed input.
        p.Kunye ??= new CptKunye();
        if (!string.IsNullOrWhiteSpace(v.ProjeAdi)) p.Kunye.ProjeAdi = v.ProjeAdi.Trim();
        if (!string.IsNullOrWhiteSpace(v.IlIlce)) p.Kunye.IlIlce = v.IlIlce.Trim();
        if (!string.IsNullOrWhiteSpace(v.AdaParsel)) p.Kunye.AdaParsel = v.AdaParsel.Trim();
        if (!string.IsNullOrWhiteSpace(v.Isveren)) p.Kunye.Isveren = v.Isveren.Trim();
        if (!string.IsNullOrWhiteSpace(v.Muellif)) p.Kunye.Muellif = v.Muellif.Trim();
    }

    /// <summary>Elle kilitlenebilen maddelerin anahtarları.</summary>
    public static readonly string[] KilitAnahtarlari =
        { KilitTabakalar, KilitYass, KilitPga, KilitMw, KilitTemel };

    /// <summary>Kilitler yok sayılmıyorsa ve anahtar elle kilitliyse true.</summary>
    private static bool KilitliMi(string anahtar, ref CptProjeModeli p, bool kilitleriYoksay) =>
        !kilitleriYoksay && p.ElleKilitli.Contains(anahtar);

    /// <summary>
    /// No format provider is passed, so the current culture decides the decimal separator; "0.##"
    /// drops trailing zeros, e.g. 2.50 gives 2.5.
    /// </summary>
    internal static string Bicim(double b, string f = "0.##") => b.ToString(f);
}
