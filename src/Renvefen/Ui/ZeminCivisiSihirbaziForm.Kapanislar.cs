/*
 * Helper types for ZeminCivisiSihirbaziForm: one shared object whose small methods the form passes
 * as LINQ filters, projections and text builders, and holder classes whose public fields the form
 * fills before wiring their methods as event handlers, progress callbacks or background work. The
 * holders keep references to the form or its controls and write results back into them, so the
 * progress handlers first return early if the form is disposed or being disposed. A background
 * design run is split across ape and apf: apf reads the model, wall, case, inputs and cancellation
 * token stored in ape, and routes progress through ape to an IProgress. apn does the same for the
 * length optimisation run. Callbacks passed to long runs are created on first use and cached with
 * ??=, so later calls reuse the same delegate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Ortak;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    private sealed partial class SuzgecVeDonusumler
    {
        /// <summary>The one instance whose methods the form passes as list filters and maps.</summary>
        internal static readonly SuzgecVeDonusumler Ornek = new();

        /// <summary>Cached delegate of <see cref="f"/>.</summary>
        private static Func<string, bool>? cle;

        internal string d(string metin) => ama.apx.St() + OrtakDil.Metin(metin);

        internal string E(string metin) =>
            ama.apx.Cc() + OrtakDil.Metin(metin);

        /// <summary>
        /// Matches results whose Hukum is false.
        /// </summary>
        internal bool A(KademeKosumSonucu sonuc) => !sonuc.Hukum;

        /// <summary>
        /// Matches only results whose KdyyYeterli compares equal to false.
        /// </summary>
        internal bool A(CiviSirasiSonucu sonuc) => sonuc.KdyyYeterli == false;

        /// <summary>
        /// Matches solved results with Lambda strictly above 1.001; for example Lambda 1.0005 does
        /// not match, while 1.002 does, and an unsolved result never matches.
        /// </summary>
        internal bool A(KademeGerekliKuvvet kuvvet) =>
            kuvvet.Cozuldu && kuvvet.Lambda > 1.001;

        internal string e(string metin) =>
            ama.apx.aIZ() + OrtakDil.Metin(metin);

        internal object F(string metin) => OrtakDil.Metin(metin);

        /// <summary>
        /// Drops blank entries, passes the rest through OrtakDil.Metin, joins them with an ama.apx
        /// separator and adds an ama.apx prefix; an empty or all-blank array yields the prefix
        /// alone. The filter delegate for f is created once and kept in cle.
        /// </summary>
        internal string A(string[] metinler) =>
            ama.apx.B()
            + string.Join(
                ama.apx.XO(),
                metinler
                    .Where(cle ??= Ornek.f)
                    .Select(OrtakDil.Metin));

        /// <summary>
        /// Null, empty and whitespace-only texts fail this test.
        /// </summary>
        internal bool f(string metin) => !string.IsNullOrWhiteSpace(metin);
        internal string G(string metin) =>
            ama.apx.alT() + OrtakDil.Metin(metin);

        internal string g(string metin) =>
            ama.apx.alT() + OrtakDil.Metin(metin);

        internal string H(string metin) =>
            ama.apx.alT() + OrtakDil.Metin(metin);

        internal string h(string metin) =>
            ama.apx.alT() + OrtakDil.Metin(metin);

        internal string I(string metin) =>
            ama.apx.alT() + OrtakDil.Metin(metin);

        /// <summary>
        /// Excludes the grid's new-row placeholder.
        /// </summary>
        internal bool c(DataGridViewRow satir) => !satir.IsNewRow;

        /// <summary>
        /// double.IsFinite fails for NaN and both infinities, so only layers with a finite SptN160
        /// match; b, C, c, D and d apply the same test to the other fields they read.
        /// </summary>
        internal bool B(SihirbazTabakasi tabaka) => double.IsFinite(tabaka.SptN160);

        internal bool b(SihirbazTabakasi tabaka) =>
            double.IsFinite(tabaka.PlastisiteIndisi);

        internal bool C(SihirbazTabakasi tabaka) =>
            double.IsFinite(tabaka.LikitlikIndisi);

        internal bool c(SihirbazTabakasi tabaka) => double.IsFinite(tabaka.SptN160);

        internal bool D(SihirbazTabakasi tabaka) =>
            double.IsFinite(tabaka.PlastisiteIndisi);

        internal bool d(SihirbazTabakasi tabaka) =>
            double.IsFinite(tabaka.LikitlikIndisi);

        /// <summary>
        /// The rock UCS must be finite and strictly positive; a value of 0.0 fails.
        /// </summary>
        internal bool E(SihirbazTabakasi tabaka) =>
            double.IsFinite(tabaka.KayaUcsKpa)
            && tabaka.KayaUcsKpa > 0.0;

        /// <summary>
        /// Matches non-placeholder rows whose P1Derinlik cell, read by SayiOku with 0.0 as its
        /// second argument, is above zero.
        /// </summary>
        internal bool D(DataGridViewRow satir) =>
            !satir.IsNewRow
            && ZeminCivisiSihirbaziForm.SayiOku(
                   satir.Cells["P1Derinlik"].Value,
                   0.0)
               > 0.0;

        /// <summary>
        /// Reads the same P1Derinlik cell as D but does not check IsNewRow.
        /// </summary>
        internal double d(DataGridViewRow satir) =>
            ZeminCivisiSihirbaziForm.SayiOku(satir.Cells["P1Derinlik"].Value, 0.0);
        /// <summary>
        /// Unlike the text builders above, i, J and j add their ama.apx prefix to the raw input
        /// without passing it through OrtakDil.Metin.
        /// </summary>
        internal string i(string metin) =>
            ama.apx.alD() + metin;

        internal string J(string metin) =>
            ama.apx.alD() + metin;

        internal string j(string metin) =>
            ama.apx.alD() + metin;
        internal double A(CiviSirasi sira) => sira.BoyM;
        internal double A(Pt nokta) => nokta.Y;
        internal (double, double) a(Pt nokta) => (
            nokta.X,
            nokta.Y);
        /// <summary>
        /// On (x, y) tuples, A, a, b and C return the first item and B, c and D return the second.
        /// </summary>
        internal double A((double, double) q) => q.Item1;
        internal double a((double, double) q) => q.Item1;
        internal double B((double, double) q) => q.Item2;
        internal (double, double) B(Pt nokta) => (
            nokta.X,
            nokta.Y);
        internal double b((double, double) q) => q.Item1;
        internal double C((double, double) q) => q.Item1;
        internal double c((double, double) q) => q.Item2;
        internal double D((double, double) q) => q.Item2;
    }

    /// <summary>
    /// Event-handler holder for the form, one combo box and one button; A and a both refresh the
    /// form through HasirDegerlendirmeleriniGuncelle.
    /// </summary>
    private sealed class apa
    {
        public ZeminCivisiSihirbaziForm cmk;
        public ComboBox cmm;
        public Button cml;

        internal void A(object? sender, EventArgs e) => this.cmk.HasirDegerlendirmeleriniGuncelle();

        internal void a(object? sender, EventArgs e) => this.cmk.HasirDegerlendirmeleriniGuncelle();

        /// <summary>
        /// Copies the button's Tag into the combo box text only when the Tag is a string; any other
        /// Tag, including null, leaves the text unchanged.
        /// </summary>
        internal void B(object? sender, EventArgs e)
        {
            if (this.cml.Tag is string etiket)
                this.cmm.Text = etiket;
        }
    }

    /// <summary>
    /// Event-handler holder for the form and one split container.
    /// </summary>
    private sealed class apb
    {
        public ZeminCivisiSihirbaziForm cmn;
        public SplitContainer cmo;

        internal void A(object? sender, PaintEventArgs e)
        {
            this.cmn.SonucCiz(e.Graphics);
        }

        /// <summary>
        /// Invalidate on cht schedules a repaint of that control.
        /// </summary>
        internal void A(object? sender, EventArgs e) => this.cmn.cht.Invalidate();

        internal void a(object? sender, EventArgs e) { this.cmn.TasarimiBaslat();
        }

        internal void B(object? sender, EventArgs e)
        {
            // Cancel on a disposed token source throws ObjectDisposedException; it is caught so
            // that the steps below still run, and the null-conditional skips the call when no
            // source exists.
            try { this.cmn.iptalKaynagi?.Cancel();
            }
            catch (ObjectDisposedException) { }

            // Disables chz, stores a status text in cie and then refreshes the time label through
            // sureEtiketiniGuncelle.
            this.cmn.chz.Enabled = false;
            this.cmn.cie = U.Pick(
                ama.apx.alt(),
                ama.apx.alU());
            this.cmn.sureEtiketiniGuncelle();
        }

        internal void b(object? sender, EventArgs e) => this.cmn.sureEtiketiniGuncelle();

        internal void C(object? sender, EventArgs e)
        {
            this.cmn.CizelgeyiGuncelle();
        }

        /// <summary>
        /// Centres the splitter only when the container is wider than 400 px; for example a width
        /// of 900 puts it at 450, while at 400 or less it stays where it is.
        /// </summary>
        internal void c(object? sender, EventArgs e)
        {
            if (this.cmo.Width > 400)
                this.cmo.SplitterDistance = this.cmo.Width / 2;
        }
    }

    /// <summary>
    /// Adapts a parameterless Action to an EventHandler signature; apd does the same.
    /// </summary>
    private sealed class apc
    {
        public Action cmp;

        internal void A(object? sender, EventArgs e) => this.cmp();
    }

    private sealed class apd
    {
        public Action cmq;

        internal void A(object? sender, EventArgs e) => this.cmq();
    }

    /// <summary>
    /// State for one background design run, read by apf. cmz caches the (int, int) callback built
    /// from A so the run receives the same delegate each time.
    /// </summary>
    private sealed class ape
    {
        public ZeminCivisiSihirbaziForm cmr;
        public SlopeModel cms;
        public ZeminCivisiDuvari cmt;
        public AnalysisCase cmu;
        public IProgress<(int Geldi, int Toplam)> cmv;
        public CancellationToken cmw;
        public ZeminCivisiSihirbazGirdisi cmx;
        public ZeminCivisiSihirbazSonucu cmy;
        public Action<int, int> cmz;

        /// <summary>
        /// Progress handler. Maximum is at least 1, so a total of 0 gives Maximum 1, and Value is
        /// clamped into 0..Maximum. For example Geldi 7 with Toplam 5 sets Maximum 5 and Value 5
        /// and picks the completion text because 7 &gt;= 5, while Geldi 2 with Toplam 5 builds a
        /// text from both counts.
        /// </summary>
        internal void A((int Geldi, int Toplam) p)
        {
            if (this.cmr.IsDisposed || this.cmr.Disposing)
                return;
            this.cmr.chy.Maximum = Math.Max(1, p.Toplam);
            this.cmr.chy.Value = Math.Clamp(p.Geldi, 0, this.cmr.chy.Maximum);
            this.cmr.cie = p.Geldi >= p.Toplam
                ? U.Pick(
                    ama.apx.alu(),
                    ama.apx.alV())
                : U.Pick(
                    ama.apx.alv()
                    + p.Geldi
                    + ama.apx.SH()
                    + p.Toplam
                    + ama.apx.alW(),
                    ama.apx.alw()
                    + p.Geldi
                    + ama.apx.SH()
                    + p.Toplam
                    + ama.apx.alX());
            this.cmr.sureEtiketiniGuncelle();
        }

        /// <summary>
        /// Forwards the two counts as one tuple to the IProgress in cmv.
        /// </summary>
        internal void A(int geldi, int toplam) => this.cmv.Report((geldi, toplam));
    }

    private sealed class apf
    {
        public SearchSettings cna;
        public ZeminCivisiSihirbaziForm.ape cnb;

        /// <summary>
        /// Runs ZeminCivisiKosum.Kos with the state held in ape, then throws
        /// OperationCanceledException if cancellation was requested, so no design is prepared for a
        /// cancelled run. A design is prepared only when the run reports no errors; otherwise the
        /// second item is null.
        /// </summary>
        internal (ZeminCivisiKosumSonucu, ZeminCivisiTasarimCiktisi?) A()
        {
            var kosum = ZeminCivisiKosum.Kos(
                this.cnb.cms,
                this.cnb.cmt,
                this.cnb.cmu,
                this.cna,
                this.cnb.cmz ??= this.cnb.A,
                true,
                this.cnb.cmw);
            this.cnb.cmw.ThrowIfCancellationRequested();

            ZeminCivisiTasarimCiktisi? tasarim =
                kosum.Hatalar.Count == 0
                    ? ZeminCivisiTasarim.Hazirla(
                        this.cnb.cmx,
                        this.cnb.cmy,
                        kosum,
                        this.cnb.cmu,
                        this.cna,
                        true)
                    : null;
            return (
                kosum,
                tasarim);
        }
    }

    private sealed class aph
    {
        public CultureInfo cnc;

        /// <summary>
        /// Formats each value with an ama.apx format in culture cnc and joins them with an ama.apx
        /// separator; an empty sequence yields an empty string.
        /// </summary>
        internal string A(IEnumerable<double> degerler) =>
            string.Join(
                ama.apx.Nx(),
                degerler.Select(this.A));

        internal string A(double deger) =>
            deger.ToString(ama.apx.CB(), this.cnc);
    }

    private sealed class apj
    {
        public CiviGrAktarimi cnd;
        public ZeminCivisiSihirbaziForm cne;

        /// <summary>
        /// Acts only when YassDerinligiM has a value: it ticks cfk and sets cfl clamped to that
        /// control's range. The decimal cast throws OverflowException for NaN, infinity or values
        /// beyond decimal range.
        /// </summary>
        internal void A()
        {
            if (!this.cnd.YassDerinligiM.HasValue)
                return;
            double derinlik = this.cnd.YassDerinligiM.Value;
            this.cne.cfk.Checked = true;
            this.cne.cfl.Value = Math.Clamp(
                (decimal)derinlik,
                this.cne.cfl.Minimum,
                this.cne.cfl.Maximum);
        }
    }

    private sealed class apk
    {
        public DataGridView cnf;
        public CiviCeperKutuphanesi cng;
        public NumericUpDown cnh;
        public ZeminCivisiSihirbaziForm cni;
        public Form cnj;

        /// <summary>
        /// Takes the current library row index, or -1 with no current row, and copies that row's
        /// OrtaDeger into cnh, clamped to its range, only when the index is in range and the row
        /// has DegerVar set.
        /// </summary>
        internal void A(object? sender, EventArgs e)
        {
            int kutuphaneIndeksi = (this.cnf.CurrentRow as DataGridViewBand)?.Index ?? -1;
            if (
                kutuphaneIndeksi >= 0
                && kutuphaneIndeksi < this.cng.Satirlar.Count
                && this.cng.Satirlar[kutuphaneIndeksi].DegerVar
            )
                this.cnh.Value = Math.Clamp(
                    (decimal)this.cng.Satirlar[kutuphaneIndeksi].OrtaDeger,
                    this.cnh.Minimum,
                    this.cnh.Maximum);
        }

        /// <summary>
        /// Needs both a current library row and a current nail row that is not the new-row
        /// placeholder; if either is missing, it shows a message and changes nothing.
        /// </summary>
        internal void a(object? sender, EventArgs e)
        {
            int kutuphaneIndeksi = (this.cnf.CurrentRow as DataGridViewBand)?.Index ?? -1;
            int civiIndeksi =
                this.cni.cfj.CurrentRow is { IsNewRow: false } r
                    ? ((DataGridViewBand)r).Index
                    : -1;
            if (kutuphaneIndeksi < 0 || civiIndeksi < 0)
            {
                QuadeLin.Ortak.Mesaj.Show(
                    U.Pick(
                        ama.apx.alx(),
                        ama.apx.alY()));
                return;
            }

            CiviCeperSatiri satir = this.cng.Satirlar[kutuphaneIndeksi];
            var sira = new CiviSirasi();
            // Applies the library row to a temporary CiviSirasi at the value in cnh. Only a
            // resulting Kaynak of Kutuphane counts as success; any other source shows the returned
            // message and leaves the grid untouched.
            string mesaj = ZeminCivisiCeperKutuphanesi.Uygula(
                sira,
                satir,
                (double)this.cnh.Value);
            if (sira.Kaynak != QsKaynagi.Kutuphane)
            {
                QuadeLin.Ortak.Mesaj.Show(OrtakDil.Metin(mesaj));
                return;
            }

            // Writes TBu in the current culture, along with the source text and note, into the
            // chosen nail row, then closes the dialog cnj.
            DataGridViewRow hedef = this.cni.cfj.Rows[civiIndeksi];
            hedef.Cells["TBu"].Value = sira.TauBuKpa.ToString(
                ama.apx.Cb(),
                CultureInfo.CurrentCulture);
            hedef.Cells["TKaynak"].Value = U.Pick(
                ama.apx.aEO(),
                ama.apx.aEo());
            hedef.Cells["TKaynakNotu"].Value = sira.KaynakNotu;
            this.cnj.Close();
        }
    }

    private sealed class apl
    {
        /// <summary>
        /// Dialog state for deriving TBu for row cnk. Every field is nullable and is dereferenced
        /// with !, so each must be set before any method that reads it runs.
        /// </summary>
        public DataGridViewRow? cnk;
        public Form? cnl;
        public CultureInfo? cnm;
        public TableLayoutPanel? cnn;
        public SihirbazTabakasi? cno;
        public NumericUpDown? cnp;
        public ComboBox? cnq;
        public List<double>? cnr;
        public NumericUpDown? cns;
        public ComboBox? cnt;
        public ZeminCivisiSihirbaziForm? cnu;
        public SihirbazTabakasi? cnv;
        public ComboBox? cnw;
        public ComboBox? cnx;

        /// <summary>
        /// Matches rows above the current row, by smaller index, whose TKalinlik cell reads above zero.
        /// The new-row placeholder is excluded.
        /// </summary>
        internal bool A(DataGridViewRow satir) =>
            !satir.IsNewRow
            && ((DataGridViewBand)satir).Index
                < ((DataGridViewBand)this.cnk!).Index
            && ZeminCivisiSihirbaziForm.SayiOku(
                   satir.Cells["TKalinlik"].Value,
                   0.0)
               > 0.0;

        /// <summary>
        /// On an invalid result it shows Hata under the dialog title and leaves the row unchanged;
        /// on a valid one it fills TBu, TKaynak and TKaynakNotu and closes the dialog.
        /// </summary>
        internal void A(TauTuretmeSonucu? sonuc)
        {
            if (!sonuc!.Gecerli)
            {
                QuadeLin.Ortak.Mesaj.Show(OrtakDil.Metin(sonuc.Hata), this.cnl!.Text);
                return;
            }

            this.cnk!.Cells["TBu"].Value =
                sonuc.TauBuKpa.ToString(
                    ama.apx.Cb(),
                    this.cnm!);
            // Spt and KayaUcs each get their own label, and any other source gets the same text
            // pair that apk.a writes for a library value.
            this.cnk.Cells["TKaynak"].Value =
                sonuc.Kaynak switch
                {
                    QsKaynagi.Spt     => U.Pick(ama.apx.aER(), ama.apx.aEr()),
                    QsKaynagi.KayaUcs => U.Pick(ama.apx.aES(), ama.apx.aEs()),
                    _                 => U.Pick(ama.apx.aEO(), ama.apx.aEo())
                };
            this.cnk.Cells["TKaynakNotu"].Value = sonuc.KaynakNotu;
            this.cnl!.Close();
        }

        /// <summary>
        /// Adds a section heading that spans two columns of cnn.
        /// </summary>
        internal void A(string baslik)
        {
            var etiket = new Label
            {
                Text = baslik,
                AutoSize = true,
                ForeColor = Color.FromArgb(31, 56, 100),
                Padding = new Padding(0, 8, 0, 2),
            };
            this.cnn!.Controls.Add(etiket);
            this.cnn.SetColumnSpan(etiket, 2);
        }

        internal void A() =>
            this.A(ZeminCivisiTauYardimci.AlfaU(
                this.cno!.CuKpa,
                (double)this.cnp!.Value));

        /// <summary>
        /// The selected index picks the value from cnr, so cnr must list its values in the same
        /// order as cnq's items; with no selection, a message is shown instead.
        /// </summary>
        internal void a()
        {
            if (this.cnq!.SelectedIndex < 0)
            {
                QuadeLin.Ortak.Mesaj.Show(
                    U.Pick(
                        ama.apx.aly(),
                        ama.apx.alZ()),
                    this.cnl!.Text);
                return;
            }

            this.A(ZeminCivisiTauYardimci.Efektif(
                this.cnr![this.cnq.SelectedIndex],
                this.cno!.SurtunmeAcisiDerece,
                (double)this.cns!.Value));
        }

        /// <summary>
        /// cnt's SelectedIndex is cast straight to SptZeminSinifi, so the combo item order must
        /// match the enum values. The layer's SptNotu is appended to the note only for a valid
        /// result and a nonblank note.
        /// </summary>
        internal void B()
        {
            TauTuretmeSonucu sonuc =
                ZeminCivisiTauYardimci.Spt(
                    (SptZeminSinifi)this.cnt!.SelectedIndex,
                    this.cno!.SptN160,
                    this.cnu!.girdi.DelgiCapiM);
            if (sonuc.Gecerli && !string.IsNullOrWhiteSpace(this.cnv!.SptNotu))
                sonuc = new TauTuretmeSonucu
                {
                    Gecerli = true,
                    TauBuKpa = sonuc.TauBuKpa,
                    Kaynak = sonuc.Kaynak,
                    KaynakNotu =
                        sonuc.KaynakNotu + ama.apx.alz() + this.cnv.SptNotu,
                };
            this.A(sonuc);
        }

        internal void b()
        {
            // Index 1 selects Efektif and any other index selects Toplam; for cnx, 1 and 2 map to
            // their own classes and anything else, including -1, to KilDuraySiniri. The preview is
            // then deferred and the dialog closed.
            this.cnv!.DeneyKsi =
                this.cnw!.SelectedIndex == 1
                    ? DeneyKsiEsasi.Efektif
                    : DeneyKsiEsasi.Toplam;
            this.cnv.DeneyZemini =
                this.cnx!.SelectedIndex switch
                {
                    1 => DeneyZeminSinifi.AtesliKayaMargi,
                    2 => DeneyZeminSinifi.TasheraHazirZemin,
                    _ => DeneyZeminSinifi.KilDuraySiniri,
                };
            this.cnu!.OnizlemeyiErtele();
            this.cnl!.Close();
        }
    }

    private sealed class apm
    {
        public CultureInfo cny;

        /// <summary>
        /// Divides KatsayiKpa by 1000 before formatting; for example 25000 is shown from the value
        /// 25.
        /// </summary>
        internal string A(SptRijitlikSatiri satir) =>
            ama.apx.B()
            + satir.Tanim
            + ama.apx.aMA()
            + (satir.KatsayiKpa / 1000.0).ToString(
                ama.apx.bJ(),
                this.cny)
            + ama.apx.aMa();
    }

    /// <summary>
    /// State for the length optimisation run, with progress callbacks for messages (coc) and counts
    /// (cof).
    /// </summary>
    private sealed class apn
    {
        public ZeminCivisiSihirbaziForm cnz;
        public ZeminCivisiSihirbazGirdisi coa;
        public AnalysisCase cob;
        public IProgress<string> coc;
        public CancellationToken cod;
        public FhwaRDeseni coe;
        public IProgress<(int Geldi, int Toplam)> cof;
        public Action<string> cog;
        public Action<int, int> coh;

        internal void A(string mesaj)
        {
            if (
                this.cnz.IsDisposed
                || this.cnz.Disposing
            )
                return;
            this.cnz.chw.Text = OrtakDil.Metin(mesaj);
        }

        internal void A((int Geldi, int Toplam) p)
        {
            if (
                this.cnz.IsDisposed
                || this.cnz.Disposing
            )
                return;
            this.cnz.chy.Maximum = Math.Max(1, p.Toplam);
            this.cnz.chy.Value = Math.Clamp(p.Geldi, 0, this.cnz.chy.Maximum);
            this.cnz.cie = U.Pick(
                ama.apx.aMB()
                + p.Geldi
                + ama.apx.SH()
                + p.Toplam
                + ama.apx.aMb(),
                ama.apx.aMC()
                + p.Geldi
                + ama.apx.SH()
                + p.Toplam
                + ama.apx.aMc());
            this.cnz.sureEtiketiniGuncelle();
        }

        /// <summary>
        /// Calls BoyOptimize with fast (Hizli) and Pro search settings. The message and count
        /// callbacks are built once, kept in cog and coh, and forward to coc and cof.
        /// </summary>
        internal ZeminCivisiTasarim.BoyOptimizasyonu A() =>
            ZeminCivisiTasarim.BoyOptimize(
                this.coa,
                this.cob,
                SearchSettings.ForQuality(SearchQuality.Hizli),
                SearchSettings.ForQuality(SearchQuality.Pro),
                true,
                this.cog ??= this.a,
                this.cod,
                this.coe,
                this.coh ??= this.A);

        internal void a(string mesaj) => this.coc.Report(mesaj);

        internal void A(int geldi, int toplam) =>
            this.cof.Report((geldi, toplam));
    }

    private sealed class apo
    {
        public CultureInfo coi;

        internal string A(double deger) =>
            deger.ToString(ama.apx.Cb(), this.coi);
    }

    private sealed class app
    {
        public ComboBox coj;
        public CheckBox cok;
        public NumericUpDown col;
        public Label com;

        /// <summary>
        /// Index 3 unticks cok and disables cok and col. Otherwise col is clamped into the range
        /// for that index: 0 gives 0.15–0.30, 2 gives 0.30–0.45, and any other index gives
        /// 0.25–0.40. For example 0.35 at index 0 becomes 0.30. Only Value changes, not the
        /// control's Minimum or Maximum.
        /// </summary>
        internal void A()
        {
            bool devreDisi = this.coj.SelectedIndex == 3;
            if (devreDisi)
                this.cok.Checked = false;

            this.cok.Enabled = this.col.Enabled = !devreDisi;
            if (!devreDisi)
            {
                (decimal, decimal) aralik;
                switch (this.coj.SelectedIndex)
                {
                    case 0:
                        aralik = (
                            0.15m,
                            0.30m);
                        break;
                    case 2:
                        aralik = (
                            0.30m,
                            0.45m);
                        break;
                    default:
                        aralik = (
                            0.25m,
                            0.40m);
                        break;
                }
                (decimal enAz, decimal enCok) = aralik;
                this.col.Value = Math.Clamp(
                    this.col.Value,
                    enAz,
                    enCok);
            }

            this.com.Text = devreDisi
                ? U.Pick(
                    ama.apx.aMD(),
                    ama.apx.aMd())
                : this.coj.SelectedIndex switch
                {
                    0 => U.Pick(
                        ama.apx.aME(),
                        ama.apx.aMe()),
                    2 => U.Pick(
                        ama.apx.aMF(),
                        ama.apx.aMf()),
                    _ => U.Pick(
                        ama.apx.aMG(),
                        ama.apx.aMg()),
                };
        }

        internal void A(object? sender, EventArgs e) => this.A();
    }

    private sealed class apq
    {
        public CultureInfo con;

        internal string A(double deger) =>
            deger.ToString(ama.apx.Cb(), this.con);
    }

    private sealed class apr
    {
        public ZeminCivisiPlaxisSonucu coo;

        /// <summary>
        /// Copies Komutlar to the clipboard; any exception from Clipboard.SetText is caught and
        /// ignored, so the click then has no effect.
        /// </summary>
        internal void A(object? sender, EventArgs e)
        {
            try { Clipboard.SetText(this.coo.Komutlar);
            }
            catch {
            }
        }
    }

    /// <summary>
    /// Maps model coordinates to preview pixels: coq offsets both axes, cor is the x origin, B the
    /// top y and a the scale.
    /// </summary>
    private sealed class aps
    {
        public SlopeModel cop;
        public int coq;
        public double cor;
        public double a;
        public double B;
        public ZeminCivisiSihirbaziForm.OnizlemeVurgusu cos;

        /// <summary>
        /// Returns the ground surface height at the tuple's x.
        /// </summary>
        internal double A((double, double) q) =>
            this.cop.GroundSurface.YAt(q.Item1);

        /// <summary>
        /// Flips y so that larger model y is higher on screen. With coq 20, cor 0, a 10 and B 15,
        /// the point (3, 5) maps to (50, 120).
        /// </summary>
        internal PointF A(double x, double y) =>
            new PointF(
                (float)(this.coq + (x - this.cor) * this.a),
                (float)(this.coq + (this.B - y) * this.a));

        /// <summary>
        /// Multiplies the stroke width by 2.2 only when tur equals the highlight in cos; for
        /// example 1.5 becomes 3.3.
        /// </summary>
        internal float A(float kalinlik, ZeminCivisiSihirbaziForm.OnizlemeVurgusu tur) =>
            this.cos != tur ? kalinlik : kalinlik * 2.2f;
    }

    [StructLayout(LayoutKind.Auto)]
    private partial struct apu : IAsyncStateMachine
    {
        public int A;
        /// <summary>
        /// cou is the AsyncVoidMethodBuilder that drives the method, cov its form, and coz the
        /// awaiter for the BoyOptimizasyonu task.
        /// </summary>
        public AsyncVoidMethodBuilder cou;
        public ZeminCivisiSihirbaziForm cov;
        private apo? cow;
        private CancellationTokenSource? cox;
        private aou coy;
        private TaskAwaiter<ZeminCivisiTasarim.BoyOptimizasyonu> coz;
    }
}
