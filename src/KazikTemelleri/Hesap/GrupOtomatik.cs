using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Tbdy;

namespace KazikTemelleri.Hesap;

/// <summary>Bir tarama doğrultusu için P-çarpanı, β_G ve sıra özeti.</summary>
public sealed class DogrultuOzeti
{
    public double AciDerece { get; set; }
    public int ToplamSira { get; set; }
    public double SiraAralikM { get; set; }
    public double SDOrani { get; set; }
    public double PCarpani { get; set; } = 1.0;
    public int PCarpaniSirasi { get; set; } = 1;
    public double BetaG { get; set; } = 1.0;
    public int BetaGSirasi { get; set; } = 1;
}

/// <summary>Grup kazık otomatik çözüm özeti — taranan doğrultular + yöneten (en kötü) değerler.</summary>
public sealed class GrupOtomatikSonucu
{
    public bool Hesaplandi { get; set; }
    public List<DogrultuOzeti> Dogrultular { get; } = new();

    /// <summary>Statik (P) hesabına giren — en kötü doğrultu (P-çarpanı min, eşitse ToplamSira max).</summary>
    public DogrultuOzeti? YonetenStatik { get; set; }
    /// <summary>Kinematik kontrole giren — en kötü doğrultu (β min, eşitse ToplamSira max).</summary>
    public DogrultuOzeti? YonetenKinematik { get; set; }

    /// <summary>Statik yönetenin P-çarpanı.</summary>
    public double PCarpani         => YonetenStatik?.PCarpani       ?? 1.0;
    /// <summary>Statik yönetenin P-çarpanı sırası.</summary>
    public int    SiraNo            => YonetenStatik?.PCarpaniSirasi ?? 1;
    /// <summary>Statik yönetenin toplam sırası.</summary>
    public int    ToplamSira        => YonetenStatik?.ToplamSira     ?? 1;
    /// <summary>Statik yönetenin SD oranı.</summary>
    public double SDOrani           => YonetenStatik?.SDOrani        ?? 0.0;
    /// <summary>Kinematik yönetenin açısı.</summary>
    public double KinematikAciDerece => YonetenKinematik?.AciDerece  ?? 0.0;

    public List<string> Notlar { get; } = new();

    public string Ozet => !Hesaplandi || YonetenStatik is null
        ? "Grup kazık otomatik çözüm hesaplanmamıştır."
        : $"Yöneten doğrultu θ={YonetenStatik.AciDerece:F0}°, ToplamSira={YonetenStatik.ToplamSira}, " +
          $"SD/R={YonetenStatik.SDOrani:F2}, P-çarpanı={YonetenStatik.PCarpani:F3} (sıra {YonetenStatik.PCarpaniSirasi})";
}

/// <summary>Bir kazığın grup içindeki konumu — sıra no, doğrultu boyunca toplam sıra, aralık [m].</summary>
public sealed class KazikSirasi
{
    public int No { get; set; }
    /// <summary>Bu doğrultuda 1-tabanlı sıra.</summary>
    public int Sira { get; set; } = 1;
    /// <summary>Bu doğrultudaki toplam sıra sayısı.</summary>
    public int ToplamSira { get; set; } = 1;
    public double SDOrani { get; set; }
    /// <summary>Sıra aralığı [m].</summary>
    public double SiraAralikM { get; set; }
    /// <summary>Sıra gölgelenmesi P-çarpanı.</summary>
    public double PCarpani { get; set; } = 1.0;
    public double BetaG { get; set; } = 1.0;
    /// <summary>Bu kazık için kullanılan doğrultu açısı [°].</summary>
    public double KullanilanAciDerece { get; set; }
    public bool AksaOturtuldu { get; set; }

    public double YanYanaCarpani { get; set; } = 1.0;

    public int ToplamSiraFiziksel { get; set; } = 1;
    public double SiraKesirli  { get; set; } = 1.0;
    public double SiraKesirliHam { get; set; } = 1.0;
}

/// <summary>Grup kazık otomatik çözüm — 0–180° arası dönüp tüm doğrultuları tarar.</summary>
public static class GrupOtomatik
{
    /// <summary>Doğrultu tarama adımı [°].</summary>
    public const double AdimDerece = 15.0;

    /// <summary>Kazık grubunu ardışık 0–180° açılarla döndürüp en kötü doğrultuları seçer.</summary>
    public static GrupOtomatikSonucu Coz(IReadOnlyList<KazikYeri> kaziklar, double capM)
    {
        var s = new GrupOtomatikSonucu();
        // With no piles or a zero diameter, the governing directions stay null, so Ozet reports
        // not computed and KinematigeUygula does nothing.
        if (kaziklar.Count == 0) { s.Notlar.Add(OrtakDil.K("grp.not.no_kazik", [])); return s; }
        if (capM <= 1e-9) { s.Notlar.Add("Çap 0 — otomatik çözüm uygulanamadı."); return s; }

        if (kaziklar.Count == 1)
        {
            // n=1 — grup yok, tek kazık.
            s.Notlar.Add(OrtakDil.K("grp.not.single_kazik", []));
            s.Dogrultular.Add(new DogrultuOzeti { AciDerece = 0.0, ToplamSira = 1 });
            s.YonetenStatik = s.Dogrultular[0];
            s.YonetenKinematik = s.Dogrultular[0];
            s.Hesaplandi = true;
            return s;
        }

        // The scan covers 0–165° in 15° steps, giving 12 directions. 180° would repeat 0° because
        // both senses are evaluated, and the tolerance stops float accumulation from adding it.
        for (double aci = 0.0; aci < 180.0 - 1e-9; aci += AdimDerece)
        {
            s.Dogrultular.Add(DogrultuDegerlendir(kaziklar, capM, aci));
        }

        if (s.Dogrultular.Count == 0)
        {
            s.Notlar.Add("Grup kazık otomatik çözümünde yeterli doğrultu hesaplanamadı; σ(x,y) ile d_x(θ) incelenmeli.");
            return s;
        }

        // Statik (P) yöneten: P-çarpanı en küçük, eşitlikte ToplamSira en büyük.
        s.YonetenStatik = s.Dogrultular
            .OrderBy(d => d.PCarpani)
            .ThenByDescending(d => d.ToplamSira)
            .First();

        // Kinematik yöneten: β_G en küçük, eşitlikte ToplamSira en büyük.
        s.YonetenKinematik = s.Dogrultular
            .OrderBy(d => d.BetaG)
            .ThenByDescending(d => d.ToplamSira)
            .First();

        s.Notlar.Add(OrtakDil.K("grp.not.scan", AdimDerece, s.Dogrultular.Count));
        s.Notlar.Add(OrtakDil.K("grp.not.verdict_static", s.YonetenStatik.AciDerece, s.YonetenStatik.ToplamSira,
            s.YonetenStatik.SiraAralikM, s.YonetenStatik.SDOrani, s.YonetenStatik.PCarpani, s.YonetenStatik.PCarpaniSirasi));
        s.Notlar.Add(OrtakDil.K("grp.not.verdict_kinematic", s.YonetenKinematik.AciDerece,
            s.YonetenKinematik.BetaG, s.YonetenKinematik.BetaGSirasi, s.YonetenKinematik.ToplamSira));

        // ToplamSira 1 means no pile had another more than 0.5·D ahead of it in the governing
        // direction.
        if (s.YonetenStatik.ToplamSira <= 1)
            s.Notlar.Add(OrtakDil.K("grp.not.verdict_all_linear", []));

        s.Hesaplandi = true;
        return s;
    }

    /// <summary>Kinematik yönetenin sıra no, toplam sıra ve sıra aralığını projeye yazar.</summary>
    public static void KinematigeUygula(KazikProjesi p, IReadOnlyList<KazikYeri> kaziklar, GrupOtomatikSonucu g)
    {
        if (!g.Hesaplandi || g.YonetenKinematik is null || kaziklar.Count == 0) return;
        var dogrultu = g.YonetenKinematik;

        p.GrupSiraNo = dogrultu.BetaGSirasi;
        p.GrupToplamSira = Math.Max(1, dogrultu.ToplamSira);
        // Spacing is overwritten only when positive. A governing direction with no shared line
        // keeps the project spacing.
        if (dogrultu.SiraAralikM > 1e-9) p.GrupAralikM = dogrultu.SiraAralikM;
    }

    /// <summary>Verilen doğrultuda grubun kazıklarını sıralara ayırır.</summary>
    public static List<KazikSirasi> SiralarDogrultuda(
        IReadOnlyList<KazikYeri> kaziklar, double capM, double aciDerece, bool ciftYon = false,
        List<string>? notlar = null)
        => GrupGolgelenmesi.Hesapla(kaziklar, capM, aciDerece, ciftYon, notlar);

    /// <summary>
    /// Bir doğrultu için P-çarpanı, β_G ve toplam sıra özeti. Doğrultuya dik bileşeni 1.5·D bandı
    /// içinde kalan kazıklar aynı hatta sayılır; bunlardan doğrultu boyunca 0.5·D'den uzakta
    /// öndekiler sıra numarasını belirler. Her kazık iki yön (+/−) için değerlendirilir.
    /// </summary>
    private static DogrultuOzeti DogrultuDegerlendir(
        IReadOnlyList<KazikYeri> kaziklar, double capM, double aciDerece)
    {
        var d = new DogrultuOzeti { AciDerece = aciDerece };
        var teta = aciDerece * Math.PI / 180.0;
        var cT = Math.Cos(teta); var sT = Math.Sin(teta);
        double siraAralikHedef = 1.5 * capM;                       // aynı hattaki kazıkların dik bant genişliği
        double d_x = 0.5 * capM;                                   // öndeki sıra sayılma eşiği

        // Both values start at MaxValue so the first evaluation sets them. If no pile shares a
        // line they stay there and are reduced to 1 below.
        d.PCarpani = double.MaxValue;
        d.BetaG    = double.MaxValue;

        var toplamSira = 1;
        var secilenAralik = 0.0;
        for (int i = 0; i < kaziklar.Count; i++)
        {
            var normal = kaziklar[i].X * cT + kaziklar[i].Y * sT;          // doğrultu boyunca konum
            var dik = -kaziklar[i].X * sT + kaziklar[i].Y * cT;            // doğrultuya dik konum
            var eslesenNormaller = new List<double>();
            for (int j = 0; j < kaziklar.Count; j++)
            {
                // The band is inclusive: a perpendicular offset of exactly 1.5·D (0.9 m for D =
                // 0.6 m) still shares the line.
                if (j == i || Math.Abs(-kaziklar[j].X * sT + kaziklar[j].Y * cT - dik) > siraAralikHedef) continue;
                eslesenNormaller.Add(kaziklar[j].X * cT + kaziklar[j].Y * sT);
            }
            if (eslesenNormaller.Count == 0) continue;                    // aynı hatta başka kazık yok

            foreach (double yon in new[] { 1.0, -1.0 })
            {
                // A pile counts as in front only when it is more than 0.5·D ahead in sense yon.
                // The leading pile is therefore row 1.
                var ondekiler = eslesenNormaller.Where(x => (x - normal) * yon > d_x).ToList();
                var sira = ondekiler.Count + 1;
                // This counts every pile in the band plus this one, including piles beside or
                // behind it.
                var toplamSiraBu = eslesenNormaller.Count + 1;
                // The spacing is the nearest pile in front, or the nearest pile on the line in
                // either sense when none is in front. For example, piles at 0, 1.8 and 3.6 m with
                // this one at 0 and yon = +1 give sira 3, spacing 1.8 m and, for D = 0.6 m, S/D =
                // 3.0.
                var aralik = ondekiler.Count > 0
                    ? ondekiler.Min(x => Math.Abs(x - normal))
                    : eslesenNormaller.Min(x => Math.Abs(x - normal));
                var sdOrani = capM > 1e-9 ? aralik / capM : 99.0;

                var p = PCarpani.Satir(sira, sdOrani, null);
                // The comparison is strict, so on equal P the first pile and sense found keep the
                // row and spacing. The spacing always follows the P-multiplier choice.
                if (p < d.PCarpani)
                {
                    d.PCarpani = p;
                    d.PCarpaniSirasi = sira;
                    secilenAralik = aralik;
                }
                var anlikBeta = Denk16C1.BetaGZarf(sira, toplamSiraBu, sdOrani);
                if (anlikBeta < d.BetaG)
                {
                    d.BetaG = anlikBeta;
                    d.BetaGSirasi = sira;
                }
                // ToplamSira is the highest row number reached, not the number of piles on a line.
                toplamSira = Math.Max(toplamSira, sira);
            }
        }

        if (d.PCarpani > 1.0) d.PCarpani = 1.0;
        if (d.BetaG > 1.0) d.BetaG = 1.0;
        d.ToplamSira     = toplamSira;
        d.SiraAralikM    = secilenAralik;
        // SDOrani is 0 when no spacing was chosen.
        d.SDOrani        = capM > 1e-9 && secilenAralik > 1e-9 ? secilenAralik / capM : 0.0;
        return d;
    }

    /// <summary>Yatay kuvvet bileşenlerinden doğrultu açısı [°], 0–360 aralığında.</summary>
    public static double Aci(double vxKn, double vyKn)
    {
        // A zero horizontal force returns 0°.
        if (Math.Abs(vxKn) + Math.Abs(vyKn) < 1e-12) return 0.0;
        var a = Math.Atan2(vyKn, vxKn) * 180.0 / Math.PI;
        // Atan2 returns −180° to 180°, and negative values are shifted into 0–360°. For example,
        // vx = 0 and vy = −10 give −90°, which becomes 270°.
        return a < 0 ? a + 360.0 : a;
    }
}
