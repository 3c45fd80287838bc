/*
 * A Windows Forms control that draws one page of a borehole log at a time and maps mouse positions
 * back to depths in metres. Its pages come either from SondajLoguPlani.Kur for a project and
 * borehole (Goster) or as a ready list (GosterPaftalar). Every drawing and hit test goes through
 * Yerlesim, which turns the fit scale, the zoom factor and the pixel pan offset into a scale and a
 * page origin. OnPaint, DerinlikTuvalde and OnMouseDoubleClick all use that same mapping, so paint
 * and hit tests agree. KaydirmayiSinirla limits the pan after wheel scrolling, dragging and
 * resizing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VeriRaporu.Cizim;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;
namespace VeriRaporu.Ui
{
    /// <summary>
    /// Sondaj logu paftalarını gösteren tuval: sayfa gezinme, sığdır/zoom ve sürükleyerek kaydırma.
    /// Ctrl+tekerlek yakınlaştırır/uzaklaştırır, tekerlek dikey kaydırır. Çift tıklamada ve sağ
    /// tıklamada derinlik iletilir; fare üzerindeyken o derinlikteki bilgiler ipucu olarak gösterilir.
    /// </summary>
    public sealed class SondajLoguTuvali : Control
    {
        /// <summary>
        /// Pages being shown. The empty array stands for "nothing to show", and every method that
        /// indexes it checks Count first.
        /// </summary>
        private IReadOnlyList<CizimSayfasi> _sayfalar = Array.Empty<CizimSayfasi>();
        private int _sayfa;
        /// <summary>
        /// Multiplier applied on top of the fit scale from SigdirTaban. The zoom buttons keep it
        /// between 0.4 and 6.
        /// </summary>
        private float _zoom = 1f;
        /// <summary>
        /// Pan offset in screen pixels, added to the page origin in Yerlesim.
        /// </summary>
        private PointF _kaydir;
        /// <summary>
        /// Mouse position where a left-button drag started. It is null while no drag is in
        /// progress, which switches OnMouseMove between tooltip mode and pan mode.
        /// </summary>
        private Point? _surukleme;
        private PointF _surukBaslangic;
        private readonly ToolTip _ipucu = new ToolTip { InitialDelay = 250, ReshowDelay = 100, AutoPopDelay = 12000 };
        private VeriRaporuProjesi _proje;
        private Sondaj _sondaj;
        /// <summary>
        /// Last tooltip text that was set. OnMouseMove compares against it so SetToolTip is only
        /// called when the text actually changes.
        /// </summary>
        private string _sonIpucu = Localization.UiText.be();
        /// <summary>
        /// Message shown when there are no pages. When it is empty, OnPaint falls back to a shared
        /// default text.
        /// </summary>
        private string _bosMesaj = Localization.UiText.be();

        public event Action<double> DerinlikCiftTiklandi;
        public event Action SayfaDegisti;
        public event Action<double, Point> DerinlikSagTiklandi;

        /// <summary>
        /// Highlighted depth range in metres (start, end). OnPaint clips it to the current page's
        /// depth range.
        /// </summary>
        private (double XDas, double XBit)? _vurgu;

        /// <summary>
        /// Verilen derinlik aralığını işaretler. null verilirse işaret kaldırılır. Aralığın
        /// başı şu anki sayfada değilse önce o sayfaya geçer.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public (double XDas, double XBit)? Vurgu
        {
            get => _vurgu;
            set
            {
                _vurgu = value;
                // Page switching only happens when there is more than one page. The search picks
                // the first page whose half-open range [DerinlikBasM, DerinlikSonM) holds the
                // start depth. Example: with pages 0–10 and 10–20, d = 10 fails 10 < 10 − 1e-9 on
                // the first page and lands on index 1.
                if (value is (double d, double _) && _sayfalar.Count > 1)
                {
                    var hedef = _sayfalar.ToList().FindIndex(p =>
                        d < p.DerinlikSonM - 1e-9 && d >= p.DerinlikBasM - 1e-9);
                    if (hedef >= 0 && hedef != _sayfa)
                    {
                        _sayfa = hedef;
                        SayfaDegisti?.Invoke();
                    }
                }
                // Repaints even for null, so a removed highlight disappears.
                Invalidate();
            }
        }

        public SondajLoguTuvali()
        {
            DoubleBuffered = true;
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and double
            // buffering avoids flicker while dragging.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.FromArgb(226, 231, 236);
            Cursor = Cursors.Hand;
        }

        [System.ComponentModel.Browsable(false)]
        public int Sayfa { get => _sayfa; set { _sayfa = Math.Clamp(value, 0, Math.Max(0, _sayfalar.Count - 1)); Invalidate(); SayfaDegisti?.Invoke(); } }
        [System.ComponentModel.Browsable(false)]
        public int SayfaSayisi => _sayfalar.Count;
        [System.ComponentModel.Browsable(false)]
        public IReadOnlyList<CizimSayfasi> Sayfalar => _sayfalar;

        /// <summary>
        /// Rebuilds the pages from the project and borehole and keeps the current zoom and pan. A
        /// null borehole gives an empty page list. The project and borehole are stored for the
        /// tooltip text in LogHucreBilgisi.
        /// </summary>
        public void Goster(VeriRaporuProjesi p, Sondaj s)
        {
            _bosMesaj = Localization.UiText.be();
            _sayfalar = s is null ? Array.Empty<CizimSayfasi>() : SondajLoguPlani.Kur(p, s);
            _proje = p;
            _sondaj = s;
            _sonIpucu = Localization.UiText.be();
            // The old page index is kept when it is still valid, so redrawing the same borehole
            // stays on the same page.
            if (_sayfa >= _sayfalar.Count) _sayfa = 0;
            Invalidate();
            SayfaDegisti?.Invoke();
        }

        /// <summary>
        /// Clears only the pages and the page index. Zoom, pan, project and borehole keep their
        /// values.
        /// </summary>
        public void Temizle() { _sayfalar = Array.Empty<CizimSayfasi>(); _sayfa = 0; Invalidate(); SayfaDegisti?.Invoke(); }

        public void GosterPaftalar(IReadOnlyList<CizimSayfasi> paftalar, string bosMesaj)
        {
            // Zoom and pan are kept only when the previous content was also a plain page list (no
            // borehole) with the same page count. Anything else starts fitted at the top.
            var ayni = _sondaj is null && _sayfalar.Count == paftalar.Count;
            _sayfalar = paftalar;
            // Clearing the borehole makes LogHucreBilgisi return empty text, so plain page lists
            // show no depth tooltips.
            _proje = null;
            _sondaj = null;
            _sonIpucu = Localization.UiText.be();
            _bosMesaj = bosMesaj;
            _vurgu = null;
            if (_sayfa >= _sayfalar.Count) _sayfa = 0;
            if (!ayni) {
                _zoom = 1f;
                _kaydir = PointF.Empty;
            }
            Invalidate();
            SayfaDegisti?.Invoke();
        }

        /// <summary>Log'da sigdir zoom ve kaydirma baslangic konumuna doner.</summary>
        public void SigdirUstteBaslat()
        {
            _zoom = 1f;
            _kaydir = PointF.Empty;
            Invalidate();
        }

        /// <summary>Log tuvalini 1.25 kat yakinlastirir (en fazla 6 kat).</summary>
        public void Yakinlastir() { _zoom = Math.Min(6f, _zoom * 1.25f); Invalidate(); }

        /// <summary>Log tuvalini 1.25 kat uzaklastirir (en az 0.4 kat).</summary>
        public void Uzaklastir() { _zoom = Math.Max(0.4f, _zoom / 1.25f); Invalidate(); }

        /// <summary>
        /// Fit scale in pixels per millimetre: the smaller of the width and height ratios, leaving
        /// an 8 px margin on each side, and never below 0.3. Example: a 816×600 client and a
        /// 200×290 mm page give min(800/200, 584/290) ≈ 2.01.
        /// </summary>
        private float SigdirTaban()
        {
            if (_sayfalar.Count == 0) return 1f;
            var p = _sayfalar[_sayfa];
            return Math.Max(0.3f, Math.Min((ClientSize.Width - 16) / (float)p.GenislikMm, (ClientSize.Height - 16) / (float)p.YukseklikMm));
        }

        /// <summary>
        /// Returns the drawing scale and the page's top-left corner in client pixels.
        /// </summary>
        private (float olcek, float xBas, float yBas) Yerlesim()
        {
            var taban = SigdirTaban();
            var olcek = taban * _zoom;
            var p = _sayfalar[_sayfa];
            // Horizontal position is the page centred in the client area, shifted by the
            // horizontal pan.
            var x = (ClientSize.Width - (float)p.GenislikMm * olcek) / 2f + _kaydir.X;
            var y = 8f + _kaydir.Y;
            // When the scaled page fits the width, the horizontal pan is ignored and the page
            // stays centred. Example: width 816 and a 200 mm page at scale 2 give 400 px, so x =
            // (816 − 400) / 2 = 208.
            if ((float)p.GenislikMm * olcek <= ClientSize.Width) x = (ClientSize.Width - (float)p.GenislikMm * olcek) / 2f;
            return (olcek, x, y);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.Clear(BackColor);
            if (_sayfalar.Count == 0)
            {
                using var font = new Font(Localization.UiText.n(), 10f);
                using var brush = new SolidBrush(Color.FromArgb(110, 120, 130));
                // Centred using Width/Height, so the message sits in the middle of the whole
                // control.
                var msg = _bosMesaj.Length > 0 ? _bosMesaj : QuadeLin.Ortak.OrtakDil.Metin(Localization.UiText.GP());
                var bos = g.MeasureString(msg, font);
                g.DrawString(msg, font, brush, (Width - bos.Width) / 2f, (Height - bos.Height) / 2f);
                return;
            }

            var (olcek, xBas, yBas) = Yerlesim();
            var sayfa = _sayfalar[_sayfa];
            LogCizici.Ciz(g, sayfa, olcek, xBas, yBas);

            if (_vurgu is (double v1, double v2))
            {
                // Clipping the highlight to this page's depth range means a range entirely on
                // another page gives bitM ≤ dasM and nothing is drawn.
                var dasM = Math.Max(v1, sayfa.DerinlikBasM);
                var bitM = Math.Min(v2, sayfa.DerinlikSonM);
                if (bitM > dasM)
                {
                    var yA = yBas + (float)(sayfa.YMm(dasM) * olcek);
                    var yB = yBas + (float)(sayfa.YMm(bitM) * olcek);
                    // The highlight box is inset 10 mm from both page edges.
                    var govdeSol = xBas + (float)(10d * olcek);
                    var govdeSag = xBas + (float)((sayfa.GenislikMm - 10d) * olcek);
                    using var dolgu = new SolidBrush(Color.FromArgb(46, 39, 120, 181));
                    using var kalem = new Pen(Color.FromArgb(39, 120, 181), 2f);
                    g.FillRectangle(dolgu, govdeSol, yA, govdeSag - govdeSol, yB - yA);
                    g.DrawRectangle(kalem, govdeSol, yA, govdeSag - govdeSol, yB - yA);
                }
            }
        }

        /// <summary>
        /// Inverse of Yerlesim for the vertical axis. It converts a client Y into page millimetres
        /// and returns null when the point is above or below the log body. The horizontal position
        /// is not checked.
        /// </summary>
        private double? DerinlikTuvalde(Point tuval)
        {
            if (_sayfalar.Count == 0) return null;
            var (olcek, _, yBas) = Yerlesim();
            var sayfa = _sayfalar[_sayfa];
            var yMm = (tuval.Y - yBas) / olcek;
            if (yMm < sayfa.GovdeUstMm || yMm > sayfa.GovdeAltMm) return null;
            return sayfa.DerinlikM(yMm);
        }

        /// <summary>
        /// Builds the tooltip text for a depth: the depth itself, the layer at that depth, and any
        /// SPT, sample and core intervals it falls in. It returns empty when no borehole is loaded.
        /// </summary>
        private string LogHucreBilgisi(double derinlik)
        {
            if (_sondaj is null) return Localization.UiText.be();
            var cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(Localization.UiText.bJ());
            var sonuc = new System.Text.StringBuilder();
            sonuc.Append(Metre(derinlik)).Append(Localization.UiText.Y());
            if (_sondaj.TabakaBul(derinlik) is LogTabakasi tabaka)
            {
                var lejant = Ek6Lejant.Bul(tabaka.LejantId);
                sonuc.Append(Localization.UiText.bI()).Append(Metre(tabaka.UstM)).Append(Localization.UiText.Gp()).Append(Metre(tabaka.AltM))
                    .Append(Localization.UiText.GQ()).Append(lejant?.Kod ?? Localization.UiText.be())
                    .Append(tabaka.KullaniciBirimAdi.Length > 0 ? Localization.UiText.P() + tabaka.KullaniciBirimAdi : Localization.UiText.be())
                    .Append(tabaka.Uscs.Length > 0 ? Localization.UiText.P() + tabaka.Uscs : Localization.UiText.be());
                // An empty layer description is replaced by one generated from the borehole, layer
                // and lab results, but only when a project is available.
                var aciklama = string.IsNullOrWhiteSpace(tabaka.Tanim) && _proje is not null
                    ? VeriRaporu.Hesap.Deskripsiyon.Uret(_sondaj, tabaka, _proje.LabSonuclari)
                    : tabaka.Tanim;
                // Descriptions longer than 120 characters are cut to 117 characters plus a suffix.
                if (aciklama.Length > 0)
                    sonuc.Append(Localization.UiText.bI()).Append(aciklama.Length > 120 ? aciklama.Substring(0, 117) + Localization.UiText.DS() : aciklama);
            }
            // SPT and sample intervals match within 0.05 m of either end, so a pointer just
            // outside an interval still lists it.
            foreach (var s in _sondaj.Sptler.Where(x => derinlik >= x.DerinlikM - 0.05 && derinlik <= x.BitisM + 0.05))
                sonuc.Append(Localization.UiText.Gq()).Append(SptGosterim.Aralik(s)).Append(Localization.UiText.GR()).Append(SptGosterim.Darbeler(s)).Append(Localization.UiText.Gr()).Append(SptGosterim.NMetni(s));
            foreach (var n in _sondaj.Numuneler.Where(x => derinlik >= x.UstM - 0.05 && derinlik <= x.AltM + 0.05))
                sonuc.Append(Localization.UiText.bI()).Append(QuadeLin.Ortak.OrtakDil.Metin(Localization.UiText.GS())).Append(' ').Append(n.Kimlik(_sondaj)).Append(Localization.UiText.Gs()).Append(Metre(n.UstM)).Append(Localization.UiText.Gp()).Append(Metre(n.AltM)).Append(Localization.UiText.GT());
            // Core runs use the half-open range [UstM, AltM) with no tolerance, so a depth on a
            // boundary between runs lists only the lower run.
            foreach (var k in _sondaj.Karotlar.Where(x => derinlik >= x.UstM && derinlik < x.AltM))
                sonuc.Append(Localization.UiText.bI()).Append(QuadeLin.Ortak.OrtakDil.Metin(Localization.UiText.Gt())).Append(' ').Append(Metre(k.UstM)).Append(Localization.UiText.Gp()).Append(Metre(k.AltM))
                    .Append(Localization.UiText.GU()).Append(k.TcrYuzde.ToString(Localization.UiText.Gu(), cultureInfo)).Append(Localization.UiText.GV()).Append(k.RqdYuzde.ToString(Localization.UiText.Gu(), cultureInfo));
            // The end-of-hole note appears within 0.25 m of SonGarnerexM.
            if (_sondaj.SonGarnerexM is double limit && Math.Abs(limit - derinlik) < 0.25)
                sonuc.Append(Localization.UiText.Gv()).Append(Metre(limit)).Append(Localization.UiText.Y());
            return sonuc.ToString();
        }

        private string Metre(double deger)
            => deger.ToString(Localization.UiText.bn(), System.Globalization.CultureInfo.GetCultureInfo(Localization.UiText.bJ()));

        /// <summary>
        /// A plain wheel scrolls a fixed 60 px per event, whatever the size of Delta. With Ctrl
        /// held it zooms one step instead.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_sayfalar.Count == 0) return;
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (e.Delta > 0) Yakinlastir();
                else Uzaklastir();
            }
            else
            {
                _kaydir.Y += e.Delta > 0 ? 60 : -60;
                KaydirmayiSinirla();
                Invalidate();
            }
        }

        /// <summary>
        /// Keeps the pan inside the scaled page plus a 16 px margin. Vertically the offset lies
        /// between ClientHeight − contentHeight and 0; horizontally it lies within ± half the
        /// excess width, because the page is centred. Example: 1000 px of content in a 600 px
        /// client gives Y in [−400, 0].
        /// </summary>
        private void KaydirmayiSinirla()
        {
            if (_sayfalar.Count == 0) return;
            var olcek = SigdirTaban() * _zoom;
            var yukseklikPx = (float)_sayfalar[_sayfa].YukseklikMm * olcek + 16f;
            var genislikPx = (float)_sayfalar[_sayfa].GenislikMm * olcek + 16f;
            if (yukseklikPx <= ClientSize.Height) _kaydir.Y = 0;
            else _kaydir.Y = Math.Clamp(_kaydir.Y, ClientSize.Height - yukseklikPx, 0);
            if (genislikPx <= ClientSize.Width) _kaydir.X = 0;
            else _kaydir.X = Math.Clamp(_kaydir.X, (ClientSize.Width - genislikPx) / 2f, (genislikPx - ClientSize.Width) / 2f);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right)
            {
                var d = DerinlikTuvalde(e.Location);
                // Right-click depths are rounded to centimetres and passed on together with the
                // click location.
                if (d is double dr)
                    DerinlikSagTiklandi?.Invoke(Math.Round(dr, 2), e.Location);
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Stores the drag anchor and the pan at that moment, so OnMouseMove can compute
                // the pan from the total mouse movement.
                _surukleme = e.Location;
                _surukBaslangic = _kaydir;
                Cursor = Cursors.SizeAll;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_surukleme is null)
            {
                var d = DerinlikTuvalde(e.Location);
                // The depth is rounded to 0.1 m before building the text. The tooltip therefore
                // changes in 0.1 m steps rather than at every pixel.
                var ipucu = d is null ? Localization.UiText.be() : LogHucreBilgisi(Math.Round(d.Value * 10d) / 10d);
                if (ipucu != _sonIpucu) { _sonIpucu = ipucu; _ipucu.SetToolTip(this, ipucu); }
            }
            else
            {
                // New pan is the pan at drag start plus the mouse movement since then, clamped
                // before repainting.
                _kaydir = new PointF(_surukBaslangic.X + e.X - _surukleme.Value.X, _surukBaslangic.Y + e.Y - _surukleme.Value.Y);
                KaydirmayiSinirla();
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _surukleme = null; Cursor = Cursors.Hand; }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (_sayfalar.Count == 0) return;
            var (olcek, _, yBas) = Yerlesim();
            var sayfa = _sayfalar[_sayfa];
            var yMm = (e.Y - yBas) / olcek;
            // Same body test as DerinlikTuvalde; clicks outside the log body raise no event.
            if (yMm < sayfa.GovdeUstMm || yMm > sayfa.GovdeAltMm) return;
            DerinlikCiftTiklandi?.Invoke(Math.Round(sayfa.DerinlikM(yMm), 2));
        }

        /// <summary>
        /// A resize changes the fit scale and client size, so the pan is clamped again to the new
        /// limits.
        /// </summary>
        protected override void OnResize(EventArgs e) { base.OnResize(e); KaydirmayiSinirla(); }

        protected override void Dispose(bool disposing)
        {
            // The ToolTip is a component owned by this control and is disposed along with it.
            if (disposing) _ipucu.Dispose();
            base.Dispose(disposing);
        }
    }
}
