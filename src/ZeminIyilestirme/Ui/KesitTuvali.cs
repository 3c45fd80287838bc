/*
 * Draws a KesitSahnesi vertical section on a panel, mapping scene metres to pixels with one shared
 * scale whose vertical part is multiplied by DuseyAbartma. SahneyiAyarla stores the scene and
 * invalidates the panel. OnPaint then draws the element groups in a fixed order, so later groups
 * cover earlier ones, and adds the lines, an elevation ruler and notes. The static Paylar and
 * RaporBoyutu apply the same margin rules, so an image sized by RaporBoyutu matches what OnPaint
 * lays out at that text scale.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZeminIyilestirme.Plan;
using KesitSahnesi = KazikTemelleri.Plan.KesitSahnesi;
using KesitOgesiTuru = KazikTemelleri.Plan.KesitOgesiTuru;

namespace ZeminIyilestirme.Ui;

/// <summary>
/// Düşey kesit görünümü: zemin katmanları, bodrum, temel, iyileştirme blokları, su ve aks çizgileri ile kot cetveli.
/// </summary>
public sealed class KesitTuvali : Panel
{
    /// <summary>
    /// Null until SahneyiAyarla is called; while it is null or has no content, OnPaint shows only a
    /// hint message.
    /// </summary>
    private KesitSahnesi? _sahne;

    /// <summary>Düşey abartma oranı (1 = gerçek ölçek).</summary>
    public double DuseyAbartma { get; set; } = 1.0;

    /// <summary>Yazı ve kalem ölçeği; kesit yazıları bu oranda büyür.</summary>
    public float YaziOlcegi { get; set; } = 1f;

    /// <summary>
    /// Fonts and offsets clamp YaziOlcegi to at least 0.5. Pen widths grow at 0.6 of the scale but
    /// never drop below 1, so a scale of 2 gives 1.2.
    /// </summary>
    private Font Yazi(float baz) => Tema.Govde(baz * Math.Max(0.5f, YaziOlcegi));
    private float OlcekU() => Math.Max(0.5f, YaziOlcegi);
    private float KalemU() => Math.Max(1f, YaziOlcegi * 0.6f);

    /// <summary>Sol, üst ve alt kenar payları (px); yazı ölçeğiyle büyür.</summary>
    public static (float Sol, float Ust, float Alt) Paylar(float yaziOlcegi)
    {
        float o = Math.Max(0.5f, yaziOlcegi);
        // The bottom margin grows from 30 to 44 above scale 1.01 because OnPaint then wraps the
        // notes inside that margin. Scale 1 gives (46, 14, 30).
        return (46f * o, 14f * o, (yaziOlcegi > 1.01f ? 44f : 30f) * o);
    }

    /// <summary>Rapor görseli boyutu: en genPx, yükseklik kesit oranından; enFazlaBoyPx aşılırsa en daraltılır (en az 1200).</summary>
    public static Size RaporBoyutu(KesitSahnesi? sahne, double abartma, float yaziOlcegi, int genPx = 2200, int enFazlaBoyPx = 2400)
    {
        var (sol, ust, alt) = Paylar(yaziOlcegi);
        if (sahne is null || !sahne.Var) return new Size(genPx, 1300);
        // Drawing height per unit of drawing width. The left margin is applied on both sides, as
        // in OnPaint.
        double oran = sahne.YukseklikM * Math.Max(0.01, abartma) / sahne.GenislikM;
        float cizimAlani = genPx - 2f * sol;
        double toplam = ust + alt + cizimAlani * oran;
        // With scale 1, genPx 2200, a 100 m wide by 150 m high scene and abartma 1, oran is 1.5
        // and the total is 14+30+2108·1.5=3206. That is over 2400, so the width shrinks to
        // ceil(92+2356/1.5)=1663 and the size is 1663×2400.
        if (toplam > enFazlaBoyPx)
        {
            float cizimYuksek = enFazlaBoyPx - ust - alt;
            int en = (int)Math.Ceiling(2f * sol + cizimYuksek / oran);
            return new Size(Math.Max(1200, en), enFazlaBoyPx);
        }
        // Short scenes still get at least 600 px of height.
        return new Size(genPx, (int)Math.Ceiling(Math.Max(600, toplam)));
    }

    public KesitTuvali()
    {
        DoubleBuffered = true;
        BackColor = Tema.TuvalZemin;
        BorderStyle = BorderStyle.FixedSingle;
        // ResizeRedraw matters because the scale depends on the panel size, so every resize needs
        // a full repaint.
        SetStyle(ControlStyles.ResizeRedraw, true);
    }

    public void SahneyiAyarla(KesitSahnesi sahne)
    {
        _sahne = sahne;
        Invalidate();
    }

    /// <summary>
    /// The properties above do not invalidate on their own, so callers repaint through this.
    /// </summary>
    public void Yenile() => Invalidate();

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        if (_sahne is null || !_sahne.Var)
        {
            using var f = Tema.Govde(9.5f);
            using var d = new SolidBrush(Tema.SolukMetin);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(
                "Görsel düzenleyicide ilgili kesit üzerindeki temeli, zemini veya kabini izleyin."), f, d, 14f, 14f);
            return;
        }

        var s = _sahne;
        var (solPayPx, ustPayPx, altPayPx) = Paylar(YaziOlcegi);
        float soluPx = solPayPx, ustPx = ustPayPx, altPx = altPayPx;
        // duseyPx is the horizontal drawing width: the panel width minus the left margin on both
        // sides.
        float duseyPx = base.Width - 2f * soluPx;
        float yukseklikPx = base.Height - ustPx - altPx;

        // Yatay ve düşey ölçekler ayrı hesaplanır; küçük olan ortak ölçek olur.
        float genislikOlcegi = duseyPx / (float)s.GenislikM;
        float dusenOlcek = yukseklikPx / (float)(s.YukseklikM * Math.Max(0.01, DuseyAbartma));
        // A panel too small for its margins gives non-positive scales, and then nothing is drawn.
        if (genislikOlcegi <= 0 || dusenOlcek <= 0) return;

        // Düşey ölçek abartma oranıyla büyütülür; kesit yatayda ortalanır.
        float olcek = Math.Min(genislikOlcegi, dusenOlcek);
        // For a 600×400 panel at scale 1 showing a 50 m wide, 20 m high scene with abartma 2:
        // 508/50=10.16 and 356/40=8.9, so olcek is 8.9 and dusey 17.8. The centering offset is
        // (508-445)/2=31.5. Y maps UstKotM to y=14 and AltKotM to 14+20·17.8=370, the top of the
        // bottom margin.
        float dusey = (float)(olcek * Math.Max(0.01, DuseyAbartma));
        float solaYaslanma = Math.Max(0f, (base.Width - 2f * soluPx - (float)(s.GenislikM * olcek)) / 2f);
        float X(double x) => soluPx + solaYaslanma + (float)((x - s.SolM) * olcek);
        float Y(double k) => ustPx + (float)((s.UstKotM - k) * dusey);

        // 1) Zemin katmanları
        foreach (var d in s.Dikdortgenler.Where(d => d.Tur == KesitOgesiTuru.Tabaka))
        {
            float us = Y(d.UstKotM), alt = Y(d.AltKotM);
            // The stored class is cast to the domain soil class to pick the fill color.
            using var firca = new SolidBrush(Tema.ZeminRengi((Domain.ZeminSinifi)d.Sinif));
            using var kalem = new Pen(Color.FromArgb(160, 165, 170), 1f * KalemU());
            g.FillRectangle(firca, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(1, alt - us));
            g.DrawRectangle(kalem, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(1, alt - us));
            // The label is drawn only when the band is at least 14 scaled pixels tall.
            if (alt - us >= 14f * OlcekU())
            {
                using var etiket = Yazi(7.5f);
                using var fra = new SolidBrush(Tema.Metin);
                g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(d.Etiket), etiket, fra, X(d.X1) + 4f * OlcekU(), us + 2f * OlcekU());
            }
        }

        // 2) Bodrum
        foreach (var d in s.Dikdortgenler.Where(d => d.Tur == KesitOgesiTuru.Bodrum))
        {
            float us = Y(d.UstKotM), alt = Y(d.AltKotM);
            using var firca = new SolidBrush(Tema.KesitBodrum);
            using var kalem = new Pen(Color.FromArgb(120, 130, 140), 1.2f * KalemU());
            g.FillRectangle(firca, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(1, alt - us));
            g.DrawRectangle(kalem, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(1, alt - us));
        }

        // 3) Kabin
        foreach (var d in s.Dikdortgenler.Where(d => d.Tur == KesitOgesiTuru.Dolgu))
        {
            float us = Y(d.UstKotM), alt = Y(d.AltKotM);
            using var firca = new SolidBrush(Color.FromArgb(210, 190, 140));
            using var kalem = new Pen(Color.FromArgb(150, 130, 80), 1.2f * KalemU());
            g.FillRectangle(firca, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(1, alt - us));
            g.DrawRectangle(kalem, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(1, alt - us));
            using var etiket = Yazi(7.5f);
            using var fra = new SolidBrush(Tema.Metin);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(d.Etiket), etiket, fra, X(d.X1) + 4f * OlcekU(), us + 2f * OlcekU());
        }

        // 4) Kaya temel sınırları (noktalı) ve zemin blokları
        foreach (var d in s.Dikdortgenler.Where(d => d.Tur is KesitOgesiTuru.Kolon or KesitOgesiTuru.BosDelgi))
        {
            // Width is at least 1.5 px so thin blocks stay visible. BosDelgi items get only a
            // dotted outline.
            float us = Y(d.UstKotM), alt = Y(d.AltKotM), x = X(d.X1), w = Math.Max(1.5f, X(d.X2) - X(d.X1));
            if (d.Tur == KesitOgesiTuru.BosDelgi)
            {
                using var sinirKalem = new Pen(Color.FromArgb(150, 150, 155), 1f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };
                g.DrawRectangle(sinirKalem, x, us, w, Math.Max(1, alt - us));
                continue;
            }
            // Alpha 120 keeps the soil layers visible beneath the blocks.
            using var firca = new SolidBrush(Color.FromArgb(120, 40, 130, 60));
            using var kalem = new Pen(Color.FromArgb(40, 130, 60), 1.2f * KalemU());
            g.FillRectangle(firca, x, us, w, Math.Max(1, alt - us));
            g.DrawRectangle(kalem, x, us, w, Math.Max(1, alt - us));
        }

        // 5) Temel
        foreach (var d in s.Dikdortgenler.Where(d => d.Tur == KesitOgesiTuru.Temel))
        {
            float us = Y(d.UstKotM), alt = Y(d.AltKotM);
            using var firca = new SolidBrush(Tema.KesitTemel);
            using var kalem = new Pen(Color.FromArgb(70, 75, 80), 1.5f * KalemU());
            // Foundations are kept at least 2 px tall.
            g.FillRectangle(firca, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(2, alt - us));
            g.DrawRectangle(kalem, X(d.X1), us, X(d.X2) - X(d.X1), Math.Max(2, alt - us));
        }

        // 6) Arazi, su ve aks çizgileri + etiketleri
        using var yaziFontu = Yazi(7.5f);
        foreach (var cizgi in s.Cizgiler)
        {
            float renkYukseliyor = 1.4f;
            bool kesikli = false;
            Color renk = cizgi.Tur switch
            {
                KesitOgesiTuru.SuCizgisi => Tema.KesitSu,
                KesitOgesiTuru.KaziTabani => Tema.Uyari,
                _ => Tema.KesitArazi,
            };
            // Water and excavation-base lines are dashed at 1.4 width; all other lines are solid
            // at 1.8 in the ground color. Each label sits 13 scaled px above the line's start.
            if (cizgi.Tur == KesitOgesiTuru.KaziTabani || cizgi.Tur == KesitOgesiTuru.SuCizgisi) kesikli = true;
            else renkYukseliyor = 1.8f;
            using var kalem = new Pen(renk, renkYukseliyor * KalemU());
            if (kesikli) kalem.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            g.DrawLine(kalem, X(cizgi.X1), Y(cizgi.Kot1M), X(cizgi.X2), Y(cizgi.Kot2M));
            using var yaziRenk = new SolidBrush(renk);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(cizgi.Etiket), yaziFontu, yaziRenk, X(cizgi.X1) + 4f * OlcekU(), Y(cizgi.Kot1M) - 13f * OlcekU());
        }

        // 7) Düşey kot cetveli
        using var kotFonu = Yazi(7f);
        using var kotFra = new SolidBrush(Tema.SolukMetin);
        using var kotKalem = new Pen(Tema.Cerceve, 1f);
        double adim = KotCetveliAdimi(s.YukseklikM);
        // Ticks start at the first step multiple at or above AltKotM. The 1e-9 allowance keeps the
        // top tick despite floating-point drift from repeated addition.
        double baslangic = Math.Ceiling(s.AltKotM / adim) * adim;
        for (double k = baslangic; k <= s.UstKotM + 1e-9; k += adim)
        {
            float py = Y(k);
            float cetvelX = X(s.SolM);
            g.DrawLine(kotKalem, cetvelX - 4f * OlcekU(), py, cetvelX, py);
            string etiket = $"{k:0.##}";
            float genlik = g.MeasureString(etiket, kotFonu).Width;
            // The label is right-aligned against the tick at the scene's left edge, but never
            // placed left of x=2.
            g.DrawString(etiket, kotFonu, kotFra, Math.Max(2f, cetvelX - 6f * OlcekU() - genlik), py - 7f * OlcekU());
        }

        // 8) Notlar
        using var notFonu = Yazi(7.5f);
        using var notFra = new SolidBrush(Tema.SolukMetin);
        string not = string.Join(QuadeLin.Ortak.OrtakDil.SatirAyraci(), s.Notlar);
        // A line showing the exaggeration is added in front of the notes only when it differs from
        // 1.
        if (Math.Abs(DuseyAbartma - 1.0) > 1e-9) not = $"Düşey rapor oranı: {DuseyAbartma:0.##}{QuadeLin.Ortak.OrtakDil.SatirAyraci()}{not}";
        // Above scale 1.01 the notes wrap inside the enlarged bottom margin; otherwise they are
        // drawn from a point 18 px above the bottom.
        if (YaziOlcegi > 1.01f)
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(not), notFonu, notFra, new RectangleF(6f * OlcekU(), base.Height - altPx + 6f * OlcekU(), base.Width - 12f * OlcekU(), altPx - 6f * OlcekU()));
        else
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(not), notFonu, notFra, 6, base.Height - 18f);
    }

    /// <summary>Kot cetveli adımı: yükseklik boyunca yaklaşık 12 aralık.</summary>
    private static double KotCetveliAdimi(double yukseklikM)
    {
        // Takes the power of ten below height/12 and picks the first of 1, 2, 5 or 10 times it
        // that reaches the target. A height of 30 gives a target of 2.5 and a step of 5, and a
        // height of 100 gives 8.33 and a step of 10. The 1e-9 floor keeps Log10 defined for zero
        // height.
        var hedef = yukseklikM / 12.0;
        double kat = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(hedef, 1e-9))));
        double[] adaylar = { 1, 2, 5, 10 };
        foreach (double aday in adaylar)
            if (kat * aday >= hedef) return kat * aday;
        return kat * 10;
    }
}
