/*
 * Draws a multi-series X/Y chart on a custom WinForms control. Temizle and SeriEkle change the
 * series list and request a repaint. OnPaint then finds the data bounds, optionally replaces the X
 * bounds with fixed limits, and maps data into a plot rectangle with fixed pixel margins. It draws
 * a grid whose step comes from AdimBul and whose labels come from Etiket, then draws each series
 * in its style and lists the series names in a column at the right. The Y axis can be flipped so
 * that values grow downward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Sistem = System.Math;

namespace KazikTemelleri.Ui;

/// <summary>Çok serili basit X/Y eğri grafiği.</summary>
public sealed class EgriTuvali : Control
{
        /// <summary>
        /// Chooses how OnPaint draws a series. Nokta draws markers only, Cizgi draws a polyline,
        /// and CizgiVeNokta draws both. A line needs at least two points and Dolgu needs at least
        /// three; otherwise only the markers (if any) and the legend name appear.
        /// </summary>
        public enum Bicim
        {
                Cizgi,
                Nokta,
                CizgiVeNokta,
                /// <summary>Kapalı çokgen: noktalar saydam seri rengiyle doldurulup seri kalemiyle kenarlanır.</summary>
                Dolgu
        }

        /// <summary>Grafikteki tek bir seri.</summary>
        public sealed record Seri(string Ad, IReadOnlyList<(double, double)> Noktalar, Color Renk, bool Kesikli = false, Bicim Sekil = Bicim.Cizgi, float IsaretCapi = 8f, IReadOnlyList<string> Etiketler = null);

        /// <summary>
        /// Both titles start from the same Metinler default until a caller sets them.
        /// </summary>
        private string baslikX = Metinler.EksenBasligi();
        private string baslikY = Metinler.EksenBasligi();
        /// <summary>
        /// Insertion order is drawing order, so later series are painted over earlier ones and
        /// listed lower in the legend.
        /// </summary>
        private readonly List<Seri> seriler = [];

        /// <summary>X ekseni başlığı.</summary>
        public string BaslikX
        {
                get => baslikX;
                set => baslikX = value;
        }
        /// <summary>Y ekseni başlığı.</summary>
        public string BaslikY
        {
                get => baslikY;
                set => baslikY = value;
        }
        /// <summary>true ise Y değerleri ekranda aşağı doğru artar.</summary>
        public bool YAsagiPozitif
        {
                get;
                set;
        }
        /// <summary>Verilirse X ekseninin alt sınırı.</summary>
        public double? XSabitMin
        {
                // Applied after the point scan and replaces the data minimum; the Y axis has no
                // matching override.
                get;
                set;
        }
        /// <summary>Verilirse X ekseninin üst sınırı.</summary>
        public double? XSabitMax
        {
                get;
                set;
        }

        /// <summary>
        /// UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer keeps all drawing in
        /// OnPaint without flicker, and ResizeRedraw repaints on every size change.
        /// </summary>
        public EgriTuvali()
        {
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
                BackColor = Tema.TuvalZemin;
        }

        /// <summary>Tüm serileri kaldırıp yeniden çizer.</summary>
        public void Temizle() { seriler.Clear(); Invalidate(); }
        /// <summary>Bir seri ekleyip yeniden çizer.</summary>
        public void SeriEkle(Seri s) { seriler.Add(s); Invalidate(); }

        #region Çizici özel işlemleri
        /// <summary>
        /// Picks a 1-2-5 step that splits the range into about bolum parts; bolum below 2 counts as
        /// 2. For example, 37 gives ham 6.17, kuvvet 1 and oran 6.17, so the step is 5. A range of
        /// 0.8 gives ham 0.133, kuvvet 0.1 and oran 1.33, so the step is 0.1. A zero, negative, NaN
        /// or infinite range returns 1.
        /// </summary>
        internal static double AdimBul(double aralik, int bolum = 6)
        {
                if (aralik <= 0 || double.IsNaN(aralik) || double.IsInfinity(aralik))
                {
                        return 1;
                }
                double ham = aralik / Sistem.Max(2, bolum);
                double kuvvet = Sistem.Pow(10, Sistem.Floor(Sistem.Log10(ham)));
                double oran = ham / kuvvet;
                return (oran < 1.5 ? 1d : oran < 3.5 ? 2d : oran < 7.5 ? 5d : 10d) * kuvvet;
        }

        /// <summary>
        /// The digit count is appended to the Metinler.SayiBicimi() prefix to build the format
        /// string. For example, step 0.05 gives ceiling(1.301 + 0.001) = 2 decimals, and step 0.1
        /// gives ceiling(1.001) = 2 as well.
        /// </summary>
        private static string Etiket(double deger, double adim)
        {
                // Ondalık basamak sayısı adımın büyüklüğüne göre seçilir (en fazla 4).
                int basamak = adim >= 1 ? 0 : (int)Sistem.Ceiling(-Sistem.Log10(adim) + 0.001);
                return deger.ToString(Metinler.SayiBicimi() + Sistem.Min(4, Sistem.Max(0, basamak)).ToString());
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
                Graphics grafik = e.Graphics;
                grafik.SmoothingMode = SmoothingMode.AntiAlias;
                grafik.Clear(Tema.TuvalZemin);
                using SolidBrush metinFirca = new(Tema.Metin);
                // Shows the empty-chart message when there are no series or every series has no
                // points, so the bounds below always see at least one point.
                if (seriler.Count == 0 || seriler.All(s => s.Noktalar.Count == 0))
                {
                        grafik.DrawString(OrtakDil.Metin(Metinler.BosGrafik()), Tema.Normal, metinFirca, 20, 20);
                        return;
                }
                // Veri sınırları.
                double xMin = double.MaxValue, xMax = double.MinValue, yMin = double.MaxValue, yMax = double.MinValue;
                foreach (Seri seri in seriler)
                {
                        foreach ((double, double) nokta in seri.Noktalar)
                        {
                                double x = nokta.Item1;
                                double y = nokta.Item2;
                                xMin = Sistem.Min(xMin, x);
                                xMax = Sistem.Max(xMax, x);
                                yMin = Sistem.Min(yMin, y);
                                yMax = Sistem.Max(yMax, y);
                        }
                }
                if (XSabitMin.HasValue)
                {
                        xMin = XSabitMin.Value;
                }
                if (XSabitMax.HasValue)
                {
                        xMax = XSabitMax.Value;
                }
                // A zero-width span, such as a single point at x = 3, widens to 3..4 so the
                // divisions in EkranX and EkranY never divide by zero.
                if (xMax - xMin < 1E-12)
                {
                        xMax = xMin + 1;
                }
                if (yMax - yMin < 1E-12)
                {
                        yMax = yMin + 1;
                }
                // Çizim alanı ve veri → ekran dönüşümleri.
                float genislik = Sistem.Max(40f, base.Width - 64 - 16);
                float yukseklik = Sistem.Max(40f, base.Height - 28 - 46);
                float EkranX(double x) => 64f + (float)((x - xMin) / (xMax - xMin) * genislik);
                // When YAsagiPozitif is set, yMin sits at the top edge; otherwise it sits at the
                // bottom edge.
                float EkranY(double y) => YAsagiPozitif
                        ? 28f + (float)((y - yMin) / (yMax - yMin) * yukseklik)
                        : 28f + yukseklik - (float)((y - yMin) / (yMax - yMin) * yukseklik);
                PointF EkranNoktasi((double X, double Y) n) => new(EkranX(n.X), EkranY(n.Y));
                // Eksen bölmeleri.
                using Pen cerceveKalem = new(Tema.SolukMetin);
                using Pen izgaraKalem = new(Color.FromArgb(36, Tema.SolukMetin));
                using SolidBrush solukFirca = new(Tema.SolukMetin);
                double xAdim = AdimBul(xMax - xMin);
                // The first tick is the smallest multiple of the step that is not below the
                // minimum; for example, xMin 0.3 with step 0.5 gives 0.5. The 1E-09 slack keeps a
                // tick that lands on xMax despite rounding from repeated addition.
                double xDeger = Sistem.Ceiling(xMin / xAdim) * xAdim;
                while (xDeger <= xMax + 1E-09)
                {
                        float ekranX = EkranX(xDeger);
                        grafik.DrawLine(izgaraKalem, ekranX, 28f, ekranX, 28f + yukseklik);
                        grafik.DrawLine(cerceveKalem, ekranX, 28f + yukseklik, ekranX, 28f + yukseklik + 4f);
                        string text = Etiket(xDeger, xAdim);
                        SizeF boyut = grafik.MeasureString(OrtakDil.Metin(text), Tema.Kucuk);
                        grafik.DrawString(OrtakDil.Metin(text), Tema.Kucuk, solukFirca, ekranX - boyut.Width / 2f, 28f + yukseklik + 6f);
                        xDeger += xAdim;
                }
                double yAdim = AdimBul(yMax - yMin);
                double yDeger = Sistem.Ceiling(yMin / yAdim) * yAdim;
                while (yDeger <= yMax + 1E-09)
                {
                        float ekranY = EkranY(yDeger);
                        grafik.DrawLine(izgaraKalem, 64f, ekranY, 64f + genislik, ekranY);
                        // A short tick sits just left of the frame, and its label is right-aligned
                        // to x = 58 and centred vertically on the grid line.
                        grafik.DrawLine(cerceveKalem, 60f, ekranY, 64f, ekranY);
                        string text2 = Etiket(yDeger, yAdim);
                        SizeF boyut2 = grafik.MeasureString(OrtakDil.Metin(text2), Tema.Kucuk);
                        grafik.DrawString(OrtakDil.Metin(text2), Tema.Kucuk, solukFirca, 58f - boyut2.Width, ekranY - boyut2.Height / 2f);
                        yDeger += yAdim;
                }
                grafik.DrawRectangle(cerceveKalem, 64f, 28f, genislik, yukseklik);
                // Sıfır çizgileri.
                if (xMin < 0 && xMax > 0)
                {
                        using Pen kesikliKalem = new(Color.FromArgb(90, Tema.SolukMetin), 1f) { DashStyle = DashStyle.Dash };
                        // A dashed zero line is drawn only when 0 lies strictly inside the range.
                        grafik.DrawLine(kesikliKalem, EkranX(0), 28f, EkranX(0), 28f + yukseklik);
                }
                if (yMin < 0 && yMax > 0)
                {
                        using Pen kesikliKalem2 = new(Color.FromArgb(90, Tema.SolukMetin), 1f) { DashStyle = DashStyle.Dash };
                        grafik.DrawLine(kesikliKalem2, 64f, EkranY(0), 64f + genislik, EkranY(0));
                }
                // Eksen başlıkları.
                SizeF baslikBoyutu = grafik.MeasureString(OrtakDil.Metin(BaslikX), Tema.Kucuk);
                // The X title is centred under the plot and sits just above the control's bottom
                // edge; the Y title goes in the top-left corner.
                grafik.DrawString(OrtakDil.Metin(BaslikX), Tema.Kucuk, metinFirca, 64f + genislik / 2f - baslikBoyutu.Width / 2f, (float)base.Height - baslikBoyutu.Height - 2f);
                grafik.DrawString(OrtakDil.Metin(BaslikY), Tema.Kucuk, metinFirca, 4f, 6f);
                // Legend names start at y = 34 and move down 15 px per drawn series, in a column
                // 206 px from the right edge. Empty series are skipped before this step, so they
                // get no entry.
                float aciklamaY = 34f;
                foreach (Seri seri in seriler)
                {
                        if (seri.Noktalar.Count == 0)
                        {
                                continue;
                        }
                        bool cizgiCizilebilir = seri.Noktalar.Count >= 2;
                        using Pen seriKalem = new(seri.Renk, 1.8f);
                        if (seri.Kesikli)
                        {
                                seriKalem.DashStyle = DashStyle.Dash;
                        }
                        // Points are converted to screen coordinates once and reused for the line,
                        // fill and markers.
                        PointF[] noktalar = seri.Noktalar.Select(EkranNoktasi).ToArray();
                        using SolidBrush dolguFirca = new(Color.FromArgb(40, seri.Renk));
                        using SolidBrush isaretFirca = new(seri.Renk);
                        // Fills with the series colour at alpha 40 and then outlines the polygon
                        // with the series pen.
                        if (seri.Sekil == Bicim.Dolgu && noktalar.Length >= 3)
                        {
                                grafik.FillPolygon(dolguFirca, noktalar);
                                grafik.DrawPolygon(seriKalem, noktalar);
                        }
                        else if (seri.Sekil is Bicim.Cizgi or Bicim.CizgiVeNokta && cizgiCizilebilir)
                        {
                                grafik.DrawLines(seriKalem, noktalar);
                        }
                        if (seri.Sekil is Bicim.Nokta or Bicim.CizgiVeNokta)
                        {
                                // The marker diameter is at least 3 px, and each marker gets a
                                // white outline so it stands out on the line.
                                float yaricap = Sistem.Max(3f, seri.IsaretCapi) / 2f;
                                for (int sira = 0; sira < noktalar.Length; sira++)
                                {
                                        PointF point = noktalar[sira];
                                        grafik.FillEllipse(isaretFirca, point.X - yaricap, point.Y - yaricap, 2 * yaricap, 2 * yaricap);
                                        grafik.DrawEllipse(Pens.White, point.X - yaricap, point.Y - yaricap, 2 * yaricap, 2 * yaricap);
                                        // Labels match points by index; extra points without a
                                        // label, or empty labels, are skipped.
                                        if (seri.Etiketler != null && sira < seri.Etiketler.Count && seri.Etiketler[sira].Length > 0)
                                        {
                                                grafik.DrawString(OrtakDil.Metin(seri.Etiketler[sira]), Tema.Kucuk, isaretFirca, point.X + yaricap + 2f, point.Y - 7f);
                                        }
                                }
                        }
                        using SolidBrush brush = new(seri.Renk);
                        grafik.DrawString(OrtakDil.Metin(seri.Ad), Tema.Kucuk, brush, (float)base.Width - 16f - 190f, aciklamaY);
                        aciklamaY += 15f;
                }
        }
}
