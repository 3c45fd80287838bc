/*
 * Keeps the project's well-group definition and these controls in sync in both directions. Bagla
 * supplies a getter for the current project model and a change callback, and until it is called
 * every handler returns early. Tazele copies the model into the controls under the _tazeleniyor
 * flag, so events raised by those programmatic changes are ignored, and then recalculates. User
 * edits go through Proje_KuyuDegisti: KuyuGrubuAl writes every control back into the model,
 * EtkinleriAyarla updates which controls are enabled, and Hesapla refreshes the canvas, the result
 * grid and the notes before the callback fires. The last result is kept in _sonuc, which gates the
 * DXF export and the button that turns designed wells into given ones.
 */
namespace QuadeLin.Garnerex.Ui.Sekmeler;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Ortak;

/// <summary>
/// Kuyu grubu (plan) sekmesi.
/// Solda girdi denetimleri; sagda plan tuvali, kuyu sonuc tablosu ve notlar.
/// Tasarim kipinde kuyu yerlesimi ve DXF disa aktarma.
/// </summary>
public sealed partial class KuyuGrubuSekmesi : UserControl
{
    /// <summary>
    /// Invoked on each use, so every read and write goes to whatever model the host currently
    /// holds.
    /// </summary>
    private Func<GarnerexProjeModeli>? _proje;
    private Action? _bildir;
    /// <summary>
    /// Set while Tazele fills the controls so the change handler does not write half-loaded values
    /// back into the model.
    /// </summary>
    private bool _tazeleniyor;
    /// <summary>
    /// Result of the last Hesapla; it is null when there is no well group or before the first
    /// calculation.
    /// </summary>
    private KuyuGrubuSonucu? _sonuc;

    public KuyuGrubuSekmesi()
    {
        InitializeComponent();
        // Keeps the result grid at 55% of the width, for example 1000 px gives 550, but only once
        // the split is wider than 300 px.
        _anaSplit.SizeChanged += (_, _) => { if (_anaSplit.Width > 300) _anaSplit.SplitterDistance = (int)(_anaSplit.Width * 0.55); };
        // Gives the canvas 66% of the height, for example 600 px gives 396, but only once the
        // split is taller than 300 px.
        _ustSplit.SizeChanged += (_, _) => { if (_ustSplit.Height > 300) _ustSplit.SplitterDistance = (int)(_ustSplit.Height * 0.66); };
    }

    public void Bagla(Func<GarnerexProjeModeli> proje, Action bildir)
    {
        _proje = proje;
        _bildir = bildir;
    }

    public KuyuGrubuSonucu? Sonuc => _sonuc;

    /// <summary>Model değiştiginde çağrılır.</summary>
    public void Tazele()
    {
        if (_proje == null) return;
        // When the project has no group, a default definition is used only for display and is not
        // attached to the project.
        var g = _proje().KuyuGrubu ?? new KuyuGrubuTanimi();
        _tazeleniyor = true;
        try
        {
            // Index 1 means Serbest and every other type shows as index 0; KuyuGrubuAl maps the
            // index back the same way.
            _cbTur.SelectedIndex = g.Tur == AkiferTuru.Serbest ? 1 : 0;
            _nbKM.Text = !double.IsNaN(g.KMs) ? g.KMs.ToString(OrtakDil.TabloSayiFormati, OrtakDil.Kultur) : Sabitler.YerTutucu;
            _nbSu.Text = Fmt(g.SuKotuM); _nbTaban.Text = Fmt(g.TabanKotuM);
            _nbUst.Text = Fmt(g.UstKotuM);
            _nbR.Text = Fmt(g.EtkiYaricapiM); _nbT.Text = Fmt(g.ZamanGun);
            _nbDep.Text = Fmt(g.Depolama, Sabitler.TA8F990A007);
            _nbHedef.Text = Fmt(g.HedefSuKotuM);
            _rbTasarim.Checked = g.Tasarim;
            _rbVerilen.Checked = !g.Tasarim;
            _nbKuyuSayisi.Text = g.TasarimKuyuSayisi.ToString(CultureInfo.InvariantCulture);
            _nbKenar.Text = Fmt(g.TasarimKenarUzakligiM);
            _nbYaricap.Text = Fmt(g.TasarimYaricapM);
            _gKazi.Rows.Clear();
            // The "R" format round-trips the value, so 12.3456 reloads as 12.3456 instead of the
            // 12.35 that the default format would write back.
            foreach (var k in g.KaziCokgeni) _gKazi.Rows.Add(Fmt(k.X, "R"), Fmt(k.Y, "R"));
            _gKuyu.Rows.Clear();
            foreach (var k in g.Kuyular)
                _gKuyu.Rows.Add(k.Ad, Fmt(k.XM, "R"), Fmt(k.YM, "R"), Fmt(k.DebiLs, "R"), Fmt(k.YaricapM, "R"));
            // This relies on the combo items being in the same order as the SinirTuruPlan values.
            _cbSinir.SelectedIndex = (int)g.SinirTuru;
            _nbAx.Text = Fmt(g.SinirA.X); _nbAy.Text = Fmt(g.SinirA.Y);
            _nbBx.Text = Fmt(g.SinirB.X); _nbBy.Text = Fmt(g.SinirB.Y);
            EtkinleriAyarla(g);
        }
        finally { _tazeleniyor = false; }
        // Runs after the flag is cleared; the callback is not invoked because loading does not
        // change the model.
        Hesapla();
    }

    /// <summary>
    /// Enablement is derived from the definition rather than from the controls, so callers pass the
    /// model they have just loaded or written.
    /// </summary>
    private void EtkinleriAyarla(KuyuGrubuTanimi g)
    {
        bool serbest = g.Tur == AkiferTuru.Serbest;
        _nbUst.Enabled = serbest;
        _nbDep.Enabled = !double.IsNaN(g.ZamanGun);
        // Radius is editable only for a steady case with a boundary: a NaN time with a boundary
        // type other than Yok enables it, and any numeric time disables it.
        _nbR.Enabled = double.IsNaN(g.ZamanGun) && g.SinirTuru != SinirTuruPlan.Yok;
        _nbKuyuSayisi.Enabled = _nbKenar.Enabled = _nbYaricap.Enabled = g.Tasarim;
        _gKuyu.ReadOnly = g.Tasarim;
        _gKuyu.AllowUserToAddRows = !g.Tasarim;
        _bDegiskenYap.Enabled = g.Tasarim && _sonuc?.Basarili == true;
        _nbAx.Enabled = _nbAy.Enabled = _nbBx.Enabled = _nbBy.Enabled = g.SinirTuru != SinirTuruPlan.Yok;
    }

    /// <summary>
    /// Writes into the project's own definition, creating and attaching one if needed, and returns
    /// that same instance.
    /// </summary>
    private KuyuGrubuTanimi KuyuGrubuAl()
    {
        var p = _proje!();
        var g = p.KuyuGrubu ?? (p.KuyuGrubu = new KuyuGrubuTanimi());
        g.Tur = _cbTur.SelectedIndex == 1 ? AkiferTuru.Serbest : AkiferTuru.Basincli;
        g.KMs = Al(_nbKM.Text); g.SuKotuM = Al(_nbSu.Text); g.TabanKotuM = Al(_nbTaban.Text);
        g.UstKotuM = Al(_nbUst.Text); g.EtkiYaricapiM = Al(_nbR.Text); g.ZamanGun = Al(_nbT.Text);
        g.Depolama = Al(_nbDep.Text);
        g.HedefSuKotuM = Al(_nbHedef.Text);
        g.Tasarim = _rbTasarim.Checked;
        // Count is rounded and capped at 200, so "3.6" becomes 4 and "250" becomes 200; blank or
        // below 1 keeps the previous count, as do the invalid edge and radius entries below.
        double ks = Al(_nbKuyuSayisi.Text); if (!double.IsNaN(ks) && ks >= 1) g.TasarimKuyuSayisi = (int)Math.Round(Math.Min(ks, 200));
        double kn = Al(_nbKenar.Text); if (!double.IsNaN(kn) && kn >= 0) g.TasarimKenarUzakligiM = kn;
        double yr = Al(_nbYaricap.Text); if (!double.IsNaN(yr) && yr > 0) g.TasarimYaricapM = yr;
        // The polygon is rebuilt from the rows each time, and a row whose X or Y is not numeric is
        // dropped silently.
        g.KaziCokgeni.Clear();
        foreach (DataGridViewRow r in _gKazi.Rows)
        {
            if (r.IsNewRow) continue;
            double x = Al(r.Cells[_kXK.Index].Value), y = Al(r.Cells[_kYK.Index].Value);
            if (!double.IsNaN(x) && !double.IsNaN(y)) g.KaziCokgeni.Add(new Nk(x, y));
        }
        // In design mode the grid is read-only, so the model's well list is left as it is.
        if (!g.Tasarim)
        {
            g.Kuyular.Clear();
            foreach (DataGridViewRow r in _gKuyu.Rows)
            {
                if (r.IsNewRow) continue;
                double x = Al(r.Cells[_kXK2.Index].Value), y = Al(r.Cells[_kYK2.Index].Value);
                if (double.IsNaN(x) || double.IsNaN(y)) continue;
                double q = Al(r.Cells[_kQ.Index].Value), r2 = Al(r.Cells[_kR.Index].Value);
                string ad = (r.Cells[_kAd.Index].Value?.ToString() ?? Sabitler.YerTutucu).Trim();
                g.Kuyular.Add(new PlanKuyusu
                {
                    Ad = ad.Length > 0 ? ad : Sabitler.YerTutucu + (g.Kuyular.Count + 1),
                    XM = x, YM = y, DebiLs = double.IsNaN(q) ? 0.0 : q,
                    YaricapM = double.IsNaN(r2) || r2 <= 0 ? 0.15 : r2,
                });
            }
        }
        // Math.Max maps "no selection" (-1) to the first enum value.
        g.SinirTuru = (SinirTuruPlan)Math.Max(0, _cbSinir.SelectedIndex);
        // The inner Al parses the text, returning NaN if it is not a number, and the outer Al
        // turns NaN into 0.0, so a blank boundary point becomes 0.
        g.SinirA = new Nk(Al(Al(_nbAx.Text)), Al(Al(_nbAy.Text)));
        g.SinirB = new Nk(Al(Al(_nbBx.Text)), Al(Al(_nbBy.Text)));
        return g;
    }

    private void Proje_KuyuDegisti(object? sender, EventArgs e)
    {
        // Order matters here: the model is written before enablement and calculation read it, and
        // the callback fires last.
        if (_tazeleniyor || _proje == null) return;
        var g = KuyuGrubuAl();
        EtkinleriAyarla(g);
        Hesapla();
        _bildir?.Invoke();
    }

    private void B_Hesapla_Click(object? sender, EventArgs e)
    {
        // Recalculates from the current controls without notifying the host.
        if (_proje == null) return;
        KuyuGrubuAl();
        Hesapla();
    }

    /// <summary>Kesitten su kotu, taban kotu, hedef su kotu ve kM türetir.</summary>
    private void B_KesittenTureti_Click(object? sender, EventArgs e)
    {
        if (_proje == null) return;
        var p = _proje();
        var tanim = p.Kesit.Tanim;
        // The section needs layers and a left water level; otherwise an information message is
        // shown and nothing changes.
        if (tanim == null || tanim.Tabakalar.Count == 0 || double.IsNaN(tanim.SolSuKotuM))
        {
            Mesaj.Goster(this, OrtakDil.C(D4.UYG), OrtakDil.C(D4.UYG2), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Pending edits are saved first so that the Tazele call below does not reload stale values
        // over them.
        var g = KuyuGrubuAl();
        g.SuKotuM = tanim.SolSuKotuM;
        g.TabanKotuM = tanim.Tabakalar.Min(t => t.AltKotuM);

        // kM: suya doygun tabaka kalinliklariyla agirlikli Kx ortalamasi.
        double ust = tanim.AraziKotuM;
        double kmToplam = 0, kaToplam = 0;
        // Layers are walked top-down from ground level, and each contributes from the lower of its
        // top and the water level down to its bottom. Example: ground 10, water 8, bottoms 5 (Kx
        // 1e-4) and 0 (Kx 1e-5) give 3 m and 5 m, so kM = (3e-4+5e-5)/8 = 4.375e-5.
        foreach (var t in tanim.Tabakalar.OrderByDescending(t => t.AltKotuM))
        {
            double a = Math.Min(ust, g.SuKotuM), b = t.AltKotuM;
            // Dry layers, invalid material indexes and NaN Kx are skipped, but ust still advances
            // to the layer bottom.
            if (a > b && t.MalzemeIndeksi >= 0 && t.MalzemeIndeksi < p.Kesit.Malzemeler.Count
                && !double.IsNaN(p.Kesit.Malzemeler[t.MalzemeIndeksi].KxMs))
            {
                kmToplam += p.Kesit.Malzemeler[t.MalzemeIndeksi].KxMs * (a - b);
                kaToplam += a - b;
            }
            ust = t.AltKotuM;
        }
        // If no saturated layer qualifies, the previous KMs is kept.
        if (kaToplam > 0) g.KMs = kmToplam / kaToplam;

        // Kazi varsa kazi cokgeni dikdortgen olarak kurulur; kazi ici su kotu
        // verilmemisse hedef su kotu kazi tabaninin 0.5 m altidir.
        if (tanim.KaziVar)
        {
            double w = tanim.KaziSagXM - tanim.KaziSolXM;
            // The length comes from the project, or equals the width (a square) when it is not
            // given.
            double h = double.IsNaN(p.KaziUzunluguM) ? w : p.KaziUzunluguM;
            g.KaziCokgeni.Clear();
            g.KaziCokgeni.AddRange(new[] { new Nk(0, 0), new Nk(w, 0), new Nk(w, h), new Nk(0, h) });
            g.HedefSuKotuM = double.IsNaN(tanim.KaziIciSuKotuM)
                ? tanim.KaziTabanKotuM - 0.5 : tanim.KaziIciSuKotuM;
        }
        Tazele();
        _bildir?.Invoke();
        // Prepended after Tazele because Hesapla rewrites the notes box.
        _lBilgi.Text = OrtakDil.C(D4.UYG3) + Environment.NewLine + Environment.NewLine + _lBilgi.Text;
    }

    /// <summary>Tasarim sonucundaki kuyulari verilen kuyular olarak degerlendirir (kalici).</summary>
    private void B_DegistenYap_Click(object? sender, EventArgs e)
    {
        // Rounds coordinates and flows to 2 decimals and gives every well the design radius;
        // Tazele then shows the editable given-well grid.
        if (_proje == null || _sonuc?.Basarili != true) return;
        var g = _proje().KuyuGrubu!;
        g.Kuyular.Clear();
        foreach (var k in _sonuc.Kuyular)
            g.Kuyular.Add(new PlanKuyusu
            {
                Ad = k.Ad, XM = Math.Round(k.XM, 2), YM = Math.Round(k.YM, 2),
                DebiLs = Math.Round(k.DebiLs, 2), YaricapM = g.TasarimYaricapM,
            });
        g.Tasarim = false;
        Tazele();
        _bildir?.Invoke();
    }

    /// <summary>DXF'e aktar.</summary>
    private void B_Dxf_Click(object? sender, EventArgs e)
    {
        var g = _proje?.Invoke().KuyuGrubu;
        // Only a successful result can be exported; a write error is shown as a warning and leaves
        // the notes unchanged.
        if (g == null || _sonuc?.Basarili != true) return;
        using var sfd = new SaveFileDialog
        {
            Filter = OrtakDil.C(D5.U4),
            FileName = D4.Kuyu,
            Title = OrtakDil.C(D4.Bk),
        };
        if (sfd.ShowDialog(this) != DialogResult.OK) return;
        try
        {
            string uyari = KuyuGrubuCizim.DxfYaz(sfd.FileName, g, _sonuc);
            _lBilgi.Text = OrtakDil.K(Sabitler.T61B7183E, sfd.FileName, uyari) + Environment.NewLine + Environment.NewLine
                + string.Join(Environment.NewLine + Environment.NewLine, _sonuc.Notlar);
        }
        catch (Exception ex)
        {
            Mesaj.Goster(this, ex.Message, OrtakDil.C(D4.Bk), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>Kuyu grubu hesabini yapar; tuvali, sonuc tablosunu ve notlari yeniler.</summary>
    private void Hesapla()
    {
        var g = _proje?.Invoke().KuyuGrubu;
        // With no group both the result and the canvas input are null.
        _sonuc = g == null ? null : KuyuGrubu.Hesapla(g);
        _tali.Goster(g, _sonuc);

        _gSonuc.Rows.Clear();
        _lBilgi.Text = _sonuc == null ? OrtakDil.C(D4.UYG4) : string.Join(Environment.NewLine + Environment.NewLine, _sonuc.Notlar);
        if (_sonuc?.Basarili == true)
        {
            foreach (var k in _sonuc.Kuyular)
            {
                // A dry well takes priority; otherwise flow above capacity by more than a 1e-9
                // tolerance is flagged, and anything else is ok.
                string durum = k.Kurur ? OrtakDil.C(D4.BR)
                    : k.DebiLs > k.KapasiteLs + 1e-9 ? OrtakDil.C(D4.BQ) : OrtakDil.C(D4.UYG3);
                int i = _gSonuc.Rows.Add(k.Ad, Fmt(k.DebiLs), Fmt(k.DusumM), Fmt(k.KapasiteLs), durum);
                // The colour is chosen by comparing the status text with the ok string.
                _gSonuc.Rows[i].Cells[_kDurum.Index].Style.ForeColor =
                    durum == OrtakDil.C(D4.UYG3) ? Tema.Basari : Tema.Uyari;
            }
        }
        if (g != null)
            _bDegiskenYap.Enabled = g.Tasarim && _sonuc?.Basarili == true;
        _bDxf.Enabled = _sonuc?.Basarili == true;
    }

    /// <summary>Metni sayiya cevirir; virgul ondalik ayirici sayilir. Sayi degilse NaN dondurur.</summary>
    private static double Al(string s)
    {
        // Commas become points, so "1,5" parses as 1.5, but "1,234.5" becomes "1.234.5" and yields
        // NaN.
        if (!double.TryParse((s ?? Sabitler.YerTutucu).Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double v))
            return double.NaN;
        return v;
    }
    private static double Al(object? o)
    {
        // Grid cell values go through ToString, and a null cell takes the same path as an empty
        // text.
        double v = Al(o?.ToString() ?? Sabitler.YerTutucu);
        return v;
    }
    private static double Al(double v) => double.IsNaN(v) ? 0.0 : v;
    /// <summary>
    /// NaN shows as the placeholder, and the default format prints at most two decimals.
    /// </summary>
    private static string Fmt(double v, string f = "0.##") => double.IsNaN(v) ? Sabitler.YerTutucu : v.ToString(f, OrtakDil.Kultur);
}
