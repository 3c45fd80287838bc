/*
 * Draws a vertical section of a pile foundation on a custom Windows Forms control. Each paint
 * rebuilds the scene from the current project via KazikKesitKurucu.Kur, then maps scene metres to
 * pixels with one uniform scale inside a 60-pixel margin. Rectangles, lines, labels and the level
 * ruler are drawn in that order, so later items sit on top. With no state set only the background
 * is cleared, and an empty scene shows its first note instead.
 */
namespace KazikTemelleri.Ui;

using System;
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;
using KazikTemelleri.Plan;

/// <summary>
/// Kazık temelinin düşey kesiti: zemin tabakaları, kazıklar, destek ve kabarma notları,
/// yön çizgileri, yazılar ve solda kot cetveli.
/// </summary>
public sealed class KesitTuvali : Control
{
    public KazikPlanDurumu? Durum { get; set; }

    public KesitTuvali()
    {
        // Double buffering stops flicker, and ResizeRedraw repaints on every size change because
        // the scale depends on Width and Height.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        BackColor = Tema.TuvalZemin;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(Tema.TuvalZemin);
        if (Durum == null) return;

        KesitSahnesi s = KazikKesitKurucu.Kur(Durum.Proje);
        if (!s.Var)
        {
            using var m = new SolidBrush(Tema.SolukMetin);
            g.DrawString(OrtakDil.Metin(s.Notlar.Count > 0 ? s.Notlar[0] : "—"), Tema.Normal, m, 20, 20);
            return;
        }

        // Each axis leaves 120 px for the margins; for example, a 600×400 control with a 24 m
        // wide, 20 m tall scene gives dX = 20 and dY = 14, so 14 px/m is used for both.
        float dX = (Width - 120f) / (float)s.GenislikM;
        float dY = (Height - 120f) / (float)s.YukseklikM;
        float Olcek = Math.Min(dX, dY);
        float X(double x) => 60f + (float)((x - s.SolM) * Olcek);
        // Higher levels sit higher on screen, so UstKotM maps to y = 60.
        float Y(double kot) => 60f + (float)((s.UstKotM - kot) * Olcek);

        foreach (KesitDikdortgeni d in s.Dikdortgenler)
        {
            (Color dolgu, Color cerceve, float kal) = d.Tur switch
            {
                KesitOgesiTuru.Kazik => (Color.FromArgb(150, Tema.Kazik), Tema.Kazik, 1.4f),
                KesitOgesiTuru.Destek => (Color.FromArgb(210, 205, 210, 216), Color.FromArgb(60, 66, 74), 2f),
                KesitOgesiTuru.KabarmaNotu => (Color.FromArgb(40, 120, 130, 145), Color.FromArgb(120, 128, 138), 1f),
                _ => (Tema.ZeminRengi(d.Sinif), Tema.Cerceve, 1f)
            };
            using var f = new SolidBrush(dolgu);
            using var p = new Pen(cerceve, kal);
            float x1 = X(d.X1), y1 = Y(d.UstKotM), w = X(d.X2) - x1, h = Y(d.AltKotM) - y1;
            g.FillRectangle(f, x1, y1, w, h);
            g.DrawRectangle(p, x1, y1, w, h);
            if (d.Tur == KesitOgesiTuru.Destek && w > 4 && h > 3)
            {
                using var st = new Pen(Color.FromArgb(70, 60, 66, 74), 1f);
                // Diagonal hatch strokes start every 9 px along the bottom edge and rise to the
                // top edge, with their end x held at the right edge.
                for (float sx = x1 + 6; sx < x1 + w; sx += 9) g.DrawLine(st, sx, y1 + h, Math.Min(sx + h, x1 + w), y1);
            }
        }
        foreach (KesitCizgisi c in s.Cizgiler)
        {
            // East–west direction lines are drawn dashed, blue and slightly thicker; other lines
            // are solid grey.
            bool ew = c.Tur == KesitOgesiTuru.EwYonu;
            using var p = new Pen(ew ? Color.FromArgb(60, 120, 200) : Color.FromArgb(90, 98, 108),
                ew ? 1.6f : 1.2f)
            { DashStyle = ew ? System.Drawing.Drawing2D.DashStyle.Dash : System.Drawing.Drawing2D.DashStyle.Solid };
            g.DrawLine(p, X(c.X1), Y(c.Kot1M), X(c.X2), Y(c.Kot2M));
        }
        using var mt = new SolidBrush(Tema.Metin);
        foreach ((double ox, double okot, string yz) in s.Yazilar)
            g.DrawString(OrtakDil.Metin(yz), Tema.Kucuk, mt, X(ox), Y(okot) - 7);
        using var cet = new Pen(Tema.SolukMetin, 1f);
        using var ceb = new SolidBrush(Tema.SolukMetin);
        double kot0 = s.UstKotM - 1d;
        // Steps down 1 m from one metre below the top; every fifth step gets a 14 px tick and the
        // value of k, the others a 7 px tick.
        for (double k = 0; k <= s.UstKotM - s.AltKotM; k++)
        {
            double kot = kot0 - k;
            if (kot < s.AltKotM) break;
            bool ana = Math.Abs(k % 5d) < 1e-9;
            g.DrawLine(cet, 60 - (ana ? 14 : 7), Y(kot), 60, Y(kot));
            if (ana) g.DrawString($"{k}", Tema.Kucuk, ceb, 22, Y(kot) - 7);
        }
    }
}
