/*
 * Draws a lateral earth pressure depth profile with one curve per pressure component and a heavier
 * total curve, plotting horizontal pressure against depth. Data arrive through either Goster
 * overload, and Icerik paints from the stored result. Each paint rebuilds the legend hit boxes,
 * which OnMouseClick then tests to toggle a series name in the hidden set. Hidden series are
 * dropped from the plot and from the pressure scale and are greyed in the legend. The hidden set
 * is cleared only when a prebuilt result is passed in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Yapı Girdisi alt sekmesi: yanal toprak basıncının TÜM bileşenleri + toplam, derinlik gövdesi.
    /// Bileşen göstergelerine tıklanınca o bileşen kaybolur (gizli kümesi).
    /// </summary>
    internal sealed class RetainingBasincCizim : GrafikKontrol
    {
        private RetainingBasincBilesenleri.Sonuc _s;
        /// <summary>
        /// Holds the names of hidden series, including the literal "TOPLAM" for the total curve;
        /// comparison is ordinal, so names must match each series' Ad exactly.
        /// </summary>
        private readonly HashSet<string> _gizli = new HashSet<string>(StringComparer.Ordinal);
        /// <summary>
        /// Rebuilt on every Icerik call, so clicks are tested against the legend as it was last
        /// painted.
        /// </summary>
        private readonly List<(RectangleF Kutu, string Ad)> _gostergeKutulari = new List<(RectangleF, string)>();

        public RetainingBasincCizim()
        {
            Baslik = "Yatay basınç p(z) — her yük ayrı";
            BosMesaj = "Basınç profili yok.";
            Cursor = Cursors.Hand;
        }

        public void Goster(RetainingWallAlternative wall, RetainingModuleSettings settings, bool deprem = true)
        {
            // Any exception leaves _s null, so VeriVar turns false; unlike the other overload,
            // this one keeps the hidden set.
            try { _s = RetainingBasincBilesenleri.Kur(wall, settings, deprem); }
            catch { _s = null; }
            Invalidate();
        }

        public void BaslikYaz(string baslik)
        {
            Baslik = baslik;
            Invalidate();
        }

        public void Goster(RetainingBasincBilesenleri.Sonuc s)
        {
            _s = s;
            _gizli.Clear();
            Invalidate();
        }

        protected override bool VeriVar => _s != null && _s.Z != null && _s.Z.Length >= 2;

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (var k in _gostergeKutulari)
            {
                if (k.Kutu.Contains(e.Location))
                {
                    // Add returns false when the name is already hidden, so a second click on the
                    // same row removes it again.
                    if (!_gizli.Add(k.Ad)) _gizli.Remove(k.Ad);
                    Invalidate();
                    return;
                }
            }
        }

        protected override void Icerik(Graphics g, RectangleF alan)
        {
            var s = _s;
            double zMax = s.Z.Max();
            var gorunen = s.Seriler.Where(x => !_gizli.Contains(x.Ad)).ToList();
            bool gorunurToplam = !_gizli.Contains("TOPLAM");
            // The 1e-6 floor keeps the axis range nonzero when everything is hidden or zero, and
            // the factor adds 8% headroom: a visible component maximum of 10 with a visible total
            // of 25 gives 27.
            double pMax = Math.Max(1e-6, Math.Max(gorunen.Select(x => x.P.Max()).DefaultIfEmpty(0).Max(),
                                                 gorunurToplam ? s.Toplam.Max() : 0)) * 1.08;
            // Stays at zero unless a visible component goes negative; a minimum of -2 gives -2.16,
            // and the total is not considered here.
            double pMin = Math.Min(0, gorunen.Select(x => x.P.Min()).DefaultIfEmpty(0).Min()) * 1.08;
            var e = GrafikEksen.Kur(alan, "yatay basınç p [t/m²]", "derinlik z [m]", pMin, pMax, Math.Min(0, s.Z.Min()), zMax, true);
            e.Cerceve(g);
            foreach (var sr in gorunen)
            {
                // Points are paired by index, so each series' P must have at least as many entries
                // as Z.
                var noktalar = s.Z.Select((z, i) => (sr.P[i], z));
                e.Egri(g, noktalar, sr.Renk, sr.Tip, sr.Ad == "Zemin", 2.2f * Ciz.O);
            }
            if (gorunurToplam)
                e.Egri(g, s.Z.Select((z, i) => (s.Toplam[i], z)), Ciz.Koyu, System.Drawing.Drawing2D.DashStyle.Solid, false, 3f * Ciz.O);

            _gostergeKutulari.Clear();
            using (var yaz = Ciz.Kucuk)
            using (var sari = new SolidBrush(Ciz.Koyu))
            using (var gruKucuk = new SolidBrush(Ciz.Gri))
            using (var zeminArka = new SolidBrush(Ciz.YaziZemini(215)))
            {
                float o = Ciz.O, satir = yaz.GetHeight(g) + 3 * o;
                // göstergeler (tıklanabilir): toplam + satırlar
                var kalemler = s.Seriler.Select(x => (x.Ad, x.Renk, x.Tip, kalinlik: 2.2f))
                                  .Append(("TOPLAM", Ciz.Koyu, System.Drawing.Drawing2D.DashStyle.Solid, 3f)).ToList();
                // The legend box is sized to the widest translated label and anchored to the
                // plot's right edge.
                float maxg = kalemler.Max(x => g.MeasureString(OrtakDil.Metin(x.Item1), yaz).Width);
                float baslangicX = e.Alan.Right - maxg - 34 * o;
                float y = e.Alan.Top + 6 * o;
                g.FillRectangle(zeminArka, baslangicX - 4 * o, y - 2 * o, maxg + 34 * o, satir * kalemler.Count + 4 * o);
                foreach (var (ad, renk, tip, kalin) in kalemler)
                {
                    bool gizli = _gizli.Contains(ad);
                    using (var k = Ciz.Kalem(gizli ? Ciz.Izgara : renk, kalin * o, tip))
                        g.DrawLine(k, baslangicX, y + satir / 2, baslangicX + 22 * o, y + satir / 2);
                    g.DrawString(OrtakDil.Metin(ad), yaz, gizli ? gruKucuk : sari, baslangicX + 26 * o, y);
                    // The hit box spans the whole row, swatch and label, matching the background
                    // rectangle's width.
                    _gostergeKutulari.Add((new RectangleF(baslangicX - 4 * o, y, maxg + 34 * o, satir), ad));
                    y += satir;
                }
                // Shows the last Toplam entry as the base value, even when the total curve is
                // hidden.
                g.DrawString(OrtakDil.Metin("tabanda toplam " + Ciz.S(s.Toplam[s.Toplam.Length - 1], 2) + " t/m²"), yaz, gruKucuk,
                    e.Alan.Right - 150 * o, e.Alan.Bottom - 16 * o);
            }
        }
    }
}
