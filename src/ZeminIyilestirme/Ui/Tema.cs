/*
 * Holds the shared colors, fonts and control factories for the UI. The static readonly colors are
 * used by the button, label and panel factories and by the tab painter. The two enum switches map
 * domain values to fill colors and fall back to a neutral color for any value they do not list.
 * The font methods create a new Font on every call, so each control built here gets its own font
 * object. SekmeBelirgin turns a TabControl over to owner drawing and attaches a DrawItem handler
 * that paints its tabs with these colors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZeminIyilestirme.Ui
{
    /// <summary>Merkezi görsel dil — açık, profesyonel tasarım merkezi görünümü.</summary>
    public static class Tema
    {
        // Renkler
        public static readonly Color Zemin = Color.FromArgb(247, 248, 250);
        public static readonly Color Yuzey = Color.White;
        public static readonly Color Cerceve = Color.FromArgb(214, 218, 224);
        public static readonly Color Vurgu = Color.FromArgb(28, 86, 148);
        public static readonly Color VurguAcik = Color.FromArgb(226, 236, 246);
        public static readonly Color Metin = Color.FromArgb(32, 36, 42);
        public static readonly Color SolukMetin = Color.FromArgb(118, 126, 136);
        public static readonly Color Uyari = Color.FromArgb(196, 76, 20);
        public static readonly Color Basari = Color.FromArgb(30, 120, 70);
        public static readonly Color TuvalZemin = Color.White;
        public static readonly Color IzgaraCizgi = Color.FromArgb(238, 240, 243);
        public static readonly Color IzgaraAnaCizgi = Color.FromArgb(220, 224, 230);
        public static readonly Color CizimAltlik = Color.FromArgb(203, 206, 211);
        public static readonly Color CizimSecili = Color.FromArgb(232, 124, 24);
        public static readonly Color AlanCizgi = Color.FromArgb(28, 86, 148);
        /// <summary>
        /// The four-argument FromArgb puts alpha first, so this fill has alpha 24 of 255 and stays
        /// mostly transparent over the grid and drawings beneath it.
        /// </summary>
        public static readonly Color AlanDolgu = Color.FromArgb(24, 28, 86, 148);
        public static readonly Color KolonSecili = Color.FromArgb(206, 44, 44);
        public static readonly Color ElleTasinan = Color.FromArgb(150, 60, 160);
        public static readonly Color KesitTemel = Color.FromArgb(150, 150, 155);
        public static readonly Color KesitBodrum = Color.FromArgb(198, 205, 214);
        public static readonly Color KesitSu = Color.FromArgb(40, 110, 190);
        public static readonly Color KesitArazi = Color.FromArgb(70, 80, 90);
        public static readonly Color CekmeCizgisi = Color.FromArgb(196, 76, 20);

        /// <summary>Belirgin metin sekmeleri: ikon yok; aktif sekme vurgu renginde net
        /// ayırt edilir. Mevcut TabControl'ler bunu çağırarak güncellenir.</summary>
        public static void SekmeBelirgin(TabControl tc)
        {
            // OwnerDrawFixed makes DrawItem fire for each tab and gives every tab the same
            // ItemSize, so one width has to fit the longest title.
            tc.DrawMode = TabDrawMode.OwnerDrawFixed;
            tc.Padding = new Point(14, 5);
            // The width starts at 120 and grows to the widest measured title plus 36 pixels. For
            // example, a title measuring 150 gives 186. Pages added after this call are not
            // measured, so a longer later title is cut with an ellipsis.
            int w = 120;
            foreach (TabPage pg in tc.TabPages)
            {
                w = Math.Max(w, TextRenderer.MeasureText(pg.Text, tc.Font).Width + 36);
            }
            tc.ItemSize = new Size(w, 28);
            // Each call subscribes a further handler to the same TabControl.
            tc.DrawItem += (_, e) =>
            {
                // Indexes outside the current page list are skipped, so the TabPages lookup below
                // cannot throw while pages are being changed.
                if (e.Index < 0 || e.Index >= tc.TabPages.Count)
                {
                    return;
                }
                // The selected tab gets the accent fill and white text. The others get a light
                // fill and the body text color.
                bool secili = e.Index == tc.SelectedIndex;
                Rectangle r = tc.GetTabRect(e.Index);
                using (var fon = new SolidBrush(secili ? Vurgu : Color.FromArgb(232, 236, 242)))
                {
                    e.Graphics.FillRectangle(fon, r);
                }
                using (var cizgi = new Pen(Color.FromArgb(120, 130, 145)))
                {
                    // Width - 1 and Height - 1 keep the outline inside r, because DrawRectangle
                    // draws one pixel past the given size.
                    e.Graphics.DrawRectangle(cizgi, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
                TextRenderer.DrawText(e.Graphics, tc.TabPages[e.Index].Text, tc.Font, r,
                    secili ? Color.White : Metin,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter |
                    TextFormatFlags.EndEllipsis);
            };
        }

        public static void OklariGizle(NumericUpDown n)
        {

            // In WinForms the first child of a NumericUpDown is its up-down button pair, so hiding
            // it leaves only the text box. The count check avoids an index error when there are no
            // child controls.
            if (n.Controls.Count > 0)
            {
                n.Controls[0].Hide();
            }
        }

        /// <summary>
        /// Any method value not listed here, including a new enum member, is drawn in DimGray.
        /// </summary>
        public static Color YontemRengi(Domain.IyilestirmeYontemi y)
        {
            switch (y)
            {
                case Domain.IyilestirmeYontemi.JetGrout: return Color.FromArgb(40, 130, 60);
                case Domain.IyilestirmeYontemi.Dsm: return Color.FromArgb(20, 115, 125);
                case Domain.IyilestirmeYontemi.TasKolon: return Color.FromArgb(150, 100, 30);
                case Domain.IyilestirmeYontemi.Enjeksiyon: return Color.FromArgb(120, 90, 170);
                default: return Color.DimGray;
            }
        }

        /// <summary>
        /// Any soil class value not listed here falls back to WhiteSmoke.
        /// </summary>
        public static Color ZeminRengi(Domain.ZeminSinifi s)
        {
            switch (s)
            {
                case Domain.ZeminSinifi.Kum: return Color.FromArgb(238, 226, 186);
                case Domain.ZeminSinifi.Silt: return Color.FromArgb(220, 220, 200);
                case Domain.ZeminSinifi.Kil: return Color.FromArgb(206, 216, 206);
                case Domain.ZeminSinifi.Cakil: return Color.FromArgb(224, 214, 200);
                case Domain.ZeminSinifi.Dolgu: return Color.FromArgb(232, 228, 222);
                case Domain.ZeminSinifi.Kaya: return Color.FromArgb(200, 200, 206);
                default: return Color.WhiteSmoke;
            }
        }

        /// <summary>
        /// Every call returns a new Font instance.
        /// </summary>
        /// <summary>Font family of body text and of headings.</summary>
        public static string YaziFontAdi => QuadeLin.Ortak.OrtakDil.FormFontAdi();
        public static string BaslikFontAdi => QuadeLin.Ortak.OrtakDil.FormFontAdi();

        /// <summary>
        /// The family name comes from the call on ua.vw. Each call allocates a Font that stays with
        /// the control it is assigned to.
        /// </summary>
        public static Font Govde(float boyut = 9f) => new Font(ua.vw.K(), boyut, FontStyle.Regular);
        public static Font Baslik(float boyut = 9f) => new Font(ua.vw.bK(), boyut, FontStyle.Regular);
        public static Font Sabit(float boyut = 8.5f) => new Font(ua.vw.cd(), boyut, FontStyle.Regular);

        public static Label BaslikYazisi(string metin, float boyut = 10f)
        {
            return new Label
            {
                Text = metin,
                Font = Baslik(boyut),
                ForeColor = Vurgu,
                AutoSize = true,
                Margin = new Padding(0, 8, 0, 4)
            };
        }

        /// <summary>
        /// AutoSize is off and Height is fixed at 32, so text that needs more height than that is
        /// clipped instead of growing the label.
        /// </summary>
        public static Label Aciklama(string metin)
        {
            return new Label
            {
                Text = metin,
                Font = Govde(8.25f),
                ForeColor = SolukMetin,
                AutoSize = false,
                Height = 32,
                Dock = DockStyle.Top,
                Margin = new Padding(0, 0, 0, 6)
            };
        }

        /// <summary>
        /// UseVisualStyleBackColor must be false with the Flat style so that BackColor and the
        /// hover color VurguAcik actually show.
        /// </summary>
        public static Button Dugme(string metin, EventHandler tiklama = null, int genislik = 150)
        {
            var btn = new Button
            {
                Text = metin,
                Width = genislik,
                Height = 28,
                FlatStyle = FlatStyle.Flat,
                BackColor = Yuzey,
                ForeColor = Metin,
                Font = Govde(),
                Margin = new Padding(0, 2, 0, 2),
                UseVisualStyleBackColor = false
            };
            btn.FlatAppearance.BorderColor = Cerceve;
            btn.FlatAppearance.MouseOverBackColor = VurguAcik;
            if (tiklama != null)
            {
                btn.Click += tiklama;
            }
            return btn;
        }

        public static Button AnaDugme(string metin, EventHandler tiklama = null, int genislik = 150)
        {
            // Builds the plain button first, which keeps its size, margin and Click handler, then
            // overrides the colors, border and font to make it the accented variant.
            var btn = Dugme(metin, tiklama, genislik);
            btn.BackColor = Vurgu;
            btn.ForeColor = Color.White;
            btn.Font = Baslik();
            btn.FlatAppearance.BorderColor = Vurgu;
            btn.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
            return btn;
        }

        /// <summary>
        /// Minimum and Maximum are set before Value in the initializer, and the value is clamped
        /// first, so setting Value cannot go out of range. For example, deger 12 with a range of 0
        /// to 10 shows 10. A NaN input stays NaN after Clamp and makes the decimal cast throw
        /// OverflowException.
        /// </summary>
        public static NumericUpDown Sayi(double deger, double enAz, double enCok, int ondalik = 2, double adim = 0.1, int genislik = 90)
        {
            return new NumericUpDown
            {
                DecimalPlaces = ondalik,
                Minimum = (decimal)enAz,
                Maximum = (decimal)enCok,
                Increment = (decimal)adim,
                Width = genislik,
                Font = Govde(),
                Margin = new Padding(0, 2, 0, 2),
                Value = (decimal)Math.Clamp(deger, enAz, enCok)
            };
        }

        public static Panel YuzeyPaneli()
        {
            // Fills its parent and adds 10 pixels of padding on every side.
            return new Panel { Dock = DockStyle.Fill, BackColor = Yuzey, Padding = new Padding(10) };
        }

        /// <summary>İnce yatay ayırıcı çizgi.</summary>
        public static Control Ayirici()
        {
            // Height 1 with Dock Top draws a one-pixel line in the frame color. Docking ignores
            // Margin, so the 6-pixel gaps only apply inside flow or table layouts.
            return new Panel { Height = 1, Dock = DockStyle.Top, BackColor = Cerceve, Margin = new Padding(0, 6, 0, 6) };
        }
    }
}
