/*
 * Shows one shoring section's overall slope stability result and its Newmark seismic displacement
 * check, and runs either calculation on a background task when the user asks. Bind takes the
 * project plus callbacks that read and write per-section stored results; a stored stability result
 * is drawn at once, and the Newmark summary is then layered over whatever is shown. While a run is
 * in flight, its button becomes its own cancel button, because its CancellationTokenSource field
 * is non-null, and the other button stays disabled until the run ends. A run's result is stored
 * only if the section's input signature still matches the one taken when the run started;
 * otherwise it is shown with a data-changed verdict. The option controls write back to the
 * project's AnalysisOptions through SaveOptions, except while LoadOptions is filling them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Dil = Iksa.Core.Services.Dil;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen.Core;
using Renvefen.Core.Integration;

namespace Iksa.Ui.DesignerPilot
{
    /// <summary>
    /// Bölüm başına genel şev stabilitesi sekmesi.
    /// </summary>
    public sealed class OverallStabilitySectionControl : UserControl
    {
        /// <summary>
        /// Project given to Bind; every handler and LoadOptions return early while it is null.
        /// </summary>
        private ProjectModel? _project;
        /// <summary>
        /// Latest stability result, read from the stored callback in Bind or produced by the last
        /// run, even when the input changed during that run; RenderResult draws only this field and
        /// LastResult exposes it.
        /// </summary>
        private ShoringStabilityResult? _result;
        /// <summary>
        /// Reinforcement entry picked from the last request in OnRunClicked; RenderResult uses it
        /// only when its ShearCapacity is positive, and Bind clears it.
        /// </summary>
        private ReinforcementSpec? _reinforcementSpec;
        /// <summary>
        /// Per-section storage callbacks supplied by the host; either may be null, in which case
        /// nothing is read or stored.
        /// </summary>
        private Func<ShoringSection, ShoringStabilityResult?>? _getStored;
        private Action<ShoringSection, ShoringStabilityResult?>? _setStored;
        /// <summary>
        /// Non-null only while a stability run is in flight, so a second click on the run button
        /// cancels instead of starting another run.
        /// </summary>
        private CancellationTokenSource? _cts;
        /// <summary>
        /// Same role as _cts for the Newmark run.
        /// </summary>
        private CancellationTokenSource? _newmarkCts;
        private Func<ShoringSection, IksaNewmarkSonucu?>? _getNewmark;
        private Action<ShoringSection, IksaNewmarkSonucu?>? _setNewmark;

        private Func<PileRebar?>? _getPileRebar;
        /// <summary>
        /// Returns the stored Newmark result and whether it still matches the current input;
        /// RenderNewmark does nothing when this callback is null.
        /// </summary>
        private Func<ShoringSection, (IksaNewmarkSonucu? Sonuc, bool Guncel)>? _newmarkDurumu;
        /// <summary>
        /// True while LoadOptions sets controls, so the change handlers do not write half-loaded
        /// values back through SaveOptions.
        /// </summary>
        private bool _loading;

        private System.ComponentModel.IContainer? components;
        private Button _btnRun;
        private Button _btnNewmark;
        private CheckBox _chkSeismic;
        private CheckBox _chkShowAllSurfaces;
        private CheckBox _chkSlices;
        private CheckBox _chkStirrups;
        private CheckBox _chkTbdyOnly;
        private Label _lblDensity;
        private ComboBox _cbDensity;
        private Panel _bannerPanel;
        private Label _lblVerdict;
        private Label _lblMeta;
        private ToolTip _tip;
        private DataGridView _gridCases;
        private DataGridViewTextBoxColumn _colCase;
        private DataGridViewTextBoxColumn _colFactor;
        private DataGridViewTextBoxColumn _colLimit;
        private DataGridViewTextBoxColumn _colStatus;
        private TextBox _txtDetail;
        /// <summary>
        /// Draws the section with the critical surface, and optionally all trial surfaces and
        /// slices, from the last successful result.
        /// </summary>
        private OverallStabilityPreview _preview;

        public OverallStabilitySectionControl()
        {
            InitializeComponent();
            // InitializeComponent already selects index 1; this only reapplies it if nothing is
            // selected and the list has at least two entries.
            if (_cbDensity.SelectedIndex < 0 && _cbDensity.Items.Count > 1)
                _cbDensity.SelectedIndex = 1;  // Standart
        }

        /// <summary>Son genel stabilite sonucu.</summary>
        public ShoringStabilityResult? LastResult => _result;

        private void OnShowAllSurfacesToggled(object? sender, EventArgs e) => _preview.ShowAllSurfaces = _chkShowAllSurfaces.Checked;

        private void OnShowSlicesChanged(object? sender, EventArgs e) => _preview.ShowSlices = _chkSlices.Checked;

        /// <summary>
        /// Every saved option control routes here, so each change is copied into the project's
        /// AnalysisOptions unless _loading is set.
        /// </summary>
        private void OnOptionChanged(object? sender, EventArgs e) => SaveOptions();

        private void LayoutContent()
        {
            // Leaves 14 px margins on both sides plus room for a vertical scroll bar; a 1280 px
            // client with a 17 px scroll bar gives 1235.
            int contentWidth = ClientSize.Width - 28 - SystemInformation.VerticalScrollBarWidth;
            // Below 800 px the designer positions and sizes are kept unchanged.
            if (contentWidth < 800)
                return;

            _bannerPanel.Left = 14;
            _bannerPanel.Width = contentWidth;
            _gridCases.Left = 14;
            _gridCases.Width = 430;
            _txtDetail.Left = 14;
            _txtDetail.Width = 430;
            _preview.Left = 456;
            // The preview fills what remains right of the 430 px column and its 12 px gap; for
            // 1235 that is 793 px.
            _preview.Width = contentWidth - 430 - 12;

            int available = ClientSize.Height - 14;
            // Heights change only when more than 300 px remain below the preview top; a 700 px
            // client gives 686 available, so the preview gets 490 px and the detail box, starting
            // at 320, gets 366.
            if (available - _preview.Top > 300)
            {
                _preview.Height = available - _preview.Top;
                _txtDetail.Height = available - _txtDetail.Top;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutContent();
        }

        /// <summary>
        /// <paramref name="getPileRebar"/> — kazık boyuna donatısını verir; yalnız donatılı duvar tiplerinde kullanılır.
        /// <paramref name="getStored"/> — bölüm başına saklanan stabilite sonucunu verir.
        /// </summary>
        public void Bind(ProjectModel project,
                         Func<PileRebar?>? getPileRebar = null,
                         Func<ShoringSection, ShoringStabilityResult?>? getStored = null,
                         Action<ShoringSection, ShoringStabilityResult?>? setStored = null,
                         Func<ShoringSection, IksaNewmarkSonucu?>? getNewmark = null,
                         Action<ShoringSection, IksaNewmarkSonucu?>? setNewmark = null,
                         Func<ShoringSection, (IksaNewmarkSonucu? Sonuc, bool Guncel)>? newmarkDurumu = null)
        {
            // Each call replaces every callback, and any omitted one becomes null.
            _project = project;
            _newmarkDurumu = newmarkDurumu;
            _getPileRebar = getPileRebar;
            _getStored = getStored;
            _setStored = setStored;
            _getNewmark = getNewmark;
            _setNewmark = setNewmark;
            // Options are loaded before rendering because RenderResult reads the stirrup and
            // TBDY-only check boxes when it builds the report.
            LoadOptions();
            // Önce bu bölüm için saklanan sonuç gösterilir.
            _reinforcementSpec = null;
            _result = _getStored?.Invoke(project.ActiveSection);
            if (_result != null)
            {
                RenderResult();
                // The Newmark summary is appended after the stability detail in this path.
                RenderNewmark(project.ActiveSection);
                return;
            }

            // With no stored result, the seismic box follows the project's earthquake setting.
            // Setting it raises CheckedChanged, and because _loading is already false, SaveOptions
            // copies this value into StabilitySeismic.
            _chkSeismic.Checked = project.AnalysisOptions.EarthquakeEnabled;
            _gridCases.Rows.Clear();
            _bannerPanel.BackColor = Color.FromArgb(238, 241, 245);
            _lblVerdict.ResetForeColor();
            _lblVerdict.Text = IksaDilMetinleri.LblVerdictIlk;
            _lblMeta.Text = IksaDilMetinleri.LblMetaIlk;
            _txtDetail.Text = string.Empty;
            // Bound with no surfaces, the preview shows only the section.
            _preview.Bind(project, null, null, null);
            RenderNewmark(project.ActiveSection);
        }

        /// <summary>
        /// Saklanan Newmark sonucunun özeti; genel stabilite sonucu varsa onun önüne eklenir.
        /// </summary>
        private void RenderNewmark(ShoringSection section)
        {
            // Nothing changes when the host gave no status callback or no Newmark result is stored
            // for the section.
            if (_newmarkDurumu == null)
                return;
            (IksaNewmarkSonucu? nm, bool guncel) = _newmarkDurumu(section);
            if (nm == null)
                return;

            // The banner colours, verdict and detail text are captured before RenderNewmarkCore
            // overwrites them, so a shown stability result can be put back.
            bool yaklasiklar = _result != null;
            Color eskiKutu = _bannerPanel.BackColor;
            Color eskiYazi = _lblVerdict.ForeColor;
            string eskiBaslik = _lblVerdict.Text;
            string eskiDetay = _txtDetail.Text;
            RenderNewmarkCore(nm);

            string uyari = Dil.C(IksaDilMetinleri.NewmarkBayatUyari);
            // Restores the stability banner, then builds the detail as old detail, a blank line,
            // the stale warning when guncel is false, and finally the Newmark text
            // RenderNewmarkCore just wrote.
            if (yaklasiklar)
            {
                _bannerPanel.BackColor = eskiKutu;
                _lblVerdict.ForeColor = eskiYazi;
                _lblVerdict.Text = eskiBaslik;
                _txtDetail.Text = eskiDetay + Environment.NewLine + Environment.NewLine
                                + (guncel ? IksaDilMetinleri.Bos : uyari + Environment.NewLine + Environment.NewLine)
                                + _txtDetail.Text;
            }
            else if (!guncel)
            {
                _bannerPanel.BackColor = Color.FromArgb(248, 246, 236);
                _lblVerdict.ForeColor   = Color.FromArgb(120, 100, 40);
                _lblVerdict.Text        = Dil.C(IksaDilMetinleri.NewmarkGuncelDegil);
                _txtDetail.Text        = uyari + Environment.NewLine + Environment.NewLine + _txtDetail.Text;
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Cancelling both runs when the handle goes away lets background work stop; an
            // ObjectDisposedException is ignored so teardown continues.
            try { _cts?.Cancel(); }
            catch (ObjectDisposedException) { }
            try { _newmarkCts?.Cancel(); }
            catch (ObjectDisposedException) { }
            base.OnHandleDestroyed(e);
        }

        private void RenderNewmarkCore(IksaNewmarkSonucu nm)
        {
            // When the seismic outcome is missing or unsuccessful, only the reason text Gerekce is
            // shown and no numbers are printed.
            var s = nm.Deprem;
            if (s == null || !s.Basarili)
            {
                _bannerPanel.BackColor = Color.FromArgb(248, 246, 236);
                _lblVerdict.ForeColor = Color.FromArgb(120, 100, 40);
                _lblVerdict.Text = IksaDilMetinleri.NewmarkVeriGerekli;
                _txtDetail.Text = nm.Gerekce;
                return;
            }
            bool gecti = s.Gecti;
            // Pass or fail comes from s.Gecti alone; the verdict shows R followed by the pass or
            // fail text.
            _bannerPanel.BackColor = gecti ? Color.FromArgb(235, 247, 238) : Color.FromArgb(253, 235, 235);
            _lblVerdict.ForeColor   = gecti ? Color.FromArgb(28, 122, 72) : Color.Firebrick;
            _lblVerdict.Text = IksaDilMetinleri.NewmarkRBasi + nm.R.ToString(IksaDilMetinleri.SayiR)
                + (gecti ? IksaDilMetinleri.NewmarkGecti : IksaDilMetinleri.NewmarkKaldi);

            var sb = new System.Text.StringBuilder();
            sb.AppendLine(IksaDilMetinleri.NewmarkOzet);
            sb.AppendLine();
            sb.AppendLine(IksaDilMetinleri.NewmarkSds + nm.Sds.ToString(IksaDilMetinleri.SayiIvme));
            sb.AppendLine(IksaDilMetinleri.NewmarkR + nm.R.ToString(IksaDilMetinleri.SayiR) + IksaDilMetinleri.NewmarkRDayanak + nm.RDayanagi + IksaDilMetinleri.Kapanis);
            sb.AppendLine(IksaDilMetinleri.NewmarkGammaRk + nm.GerekliGammaRk.ToString(IksaDilMetinleri.SayiIvme) + IksaDilMetinleri.NewmarkGammaRkSon);
            sb.AppendLine();
            sb.AppendLine(IksaDilMetinleri.NewmarkKc + s.Kc.ToString(IksaDilMetinleri.Sayi4) + IksaDilMetinleri.NewmarkKSon);
            sb.AppendLine(IksaDilMetinleri.NewmarkKmax + s.Kmax.ToString(IksaDilMetinleri.Sayi4) + IksaDilMetinleri.NewmarkKSon);
            sb.AppendLine(IksaDilMetinleri.NewmarkOran + s.Oran.ToString("0.000"));
            sb.AppendLine(IksaDilMetinleri.NewmarkKh + s.KhTasarim.ToString(IksaDilMetinleri.Sayi4) + IksaDilMetinleri.NewmarkKSon);
            sb.AppendLine();
            // Kritik ivme en büyük ivmeye ulaşıyorsa kayma oluşmaz; yerdeğiştirme satırları yazılmaz.
            if (s.Kmax > 1e-9 && s.Kc >= s.Kmax - 1e-9)
            {
                sb.AppendLine(IksaDilMetinleri.NewmarkAsilmazliOzeti);
            }
            else
            {
                sb.AppendLine(IksaDilMetinleri.NewmarkAmbraseys + s.AmbraseysMm.ToString(IksaDilMetinleri.Sayi1) + IksaDilMetinleri.NewmarkMmSon);
                sb.AppendLine(IksaDilMetinleri.NewmarkJibson + s.JibsonMm.ToString(IksaDilMetinleri.Sayi1) + IksaDilMetinleri.NewmarkMmSon);
                sb.AppendLine(IksaDilMetinleri.NewmarkTasarim + s.TasarimMm.ToString(IksaDilMetinleri.Sayi1) + IksaDilMetinleri.NewmarkMmSon);
            }
            sb.AppendLine(IksaDilMetinleri.NewmarkIzinVerilen + s.IzinVerilenMm.ToString(IksaDilMetinleri.Sayi1) + IksaDilMetinleri.NewmarkMmSon);
            // The usage ratio is printed as a percentage, so 0.42 becomes 42 in the Sayi0 format.
            sb.AppendLine(IksaDilMetinleri.NewmarkKullanimOrani + (s.KullanimOrani * 100.0).ToString(IksaDilMetinleri.Sayi0));
            sb.AppendLine();
            sb.AppendLine(IksaDilMetinleri.Madde + s.Mesaj);
            if (nm.RiskliTabakalar.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine(IksaDilMetinleri.NewmarkRiskliTabakalar
                              + string.Join(", ", nm.RiskliTabakalar));
            }
            foreach (string not in s.Notlar)
                sb.AppendLine(IksaDilMetinleri.NewmarkNot + not);

            sb.AppendLine();
            sb.AppendLine(IksaDilMetinleri.NewmarkCozumSayisi + nm.CozumSayisi + IksaDilMetinleri.NewmarkCozumSayisiSon);
            // With 12 solutions of which 3 were full searches, the line reports 3 and the
            // remaining 9.
            if (nm.TamAramaSayisi > 0)
                sb.AppendLine(IksaDilMetinleri.Madde + Dil.Sec(
                    IksaDilMetinleri.NewmarkTamAramaTr + nm.TamAramaSayisi + IksaDilMetinleri.NewmarkTamAramaTrAra + (nm.CozumSayisi - nm.TamAramaSayisi) + IksaDilMetinleri.Kapanis,
                    IksaDilMetinleri.NewmarkTamAramaEn + nm.TamAramaSayisi + IksaDilMetinleri.NewmarkTamAramaEnAra + (nm.CozumSayisi - nm.TamAramaSayisi) + IksaDilMetinleri.Kapanis));
            sb.AppendLine(IksaDilMetinleri.NewmarkAdimBasligi);
            // One row per step: Kh padded to 8 characters, the safety factor to 10, then whether
            // that step used a full or approximate search.
            foreach (var a in nm.Adimlar)
                sb.AppendLine(IksaDilMetinleri.NewmarkAdimOnEki + a.Kh.ToString(IksaDilMetinleri.Sayi4).PadLeft(8) +
                              IksaDilMetinleri.NewmarkAdimAyirac + a.GuvenlikOrani.ToString("0.000").PadLeft(10) +
                              (a.TamArama ? IksaDilMetinleri.NewmarkAdimAyirac + Dil.Sec(IksaDilMetinleri.NewmarkTamTr, IksaDilMetinleri.NewmarkTamEn) : IksaDilMetinleri.NewmarkAdimAyirac + Dil.Sec(IksaDilMetinleri.NewmarkYaklasikTr, IksaDilMetinleri.NewmarkYaklasikEn)));

            _txtDetail.Text = sb.ToString();
        }

        /// <summary>
        /// This async void event handler resumes on the WinForms context after the await, so all
        /// control updates below run on the UI thread.
        /// </summary>
        private async void OnNewmarkHesapla(object? sender, EventArgs e)
        {
            if (_project == null) return;
            // A second click only requests cancellation and disables the button; the running call
            // ends through its own catch and finally blocks, which re-enable both buttons.
            if (_newmarkCts != null) { _newmarkCts.Cancel(); _btnNewmark.Enabled = false; _lblVerdict.Text = "Newmark iptal ediliyor..."; return; }

            // Project and section are captured so a later change of active section does not
            // redirect the running calculation or where its result is stored.
            var project = _project;
            var section = project.ActiveSection;
            // Signature of the inputs at start, compared after the run to decide whether the
            // result may be stored.
            string imza = InputSignature.Design(project, section);
            // Disposed when the method returns, after finally has already cleared _newmarkCts.
            using var token = new CancellationTokenSource();
            _newmarkCts = token;
            _btnRun.Enabled = false;
            string btnNm = _btnNewmark.Text;
            _btnNewmark.Text = IksaDilMetinleri.NewmarkIptal;
            _lblVerdict.ForeColor = Color.FromArgb(60, 60, 60);
            _lblVerdict.Text = IksaDilMetinleri.NewmarkHesapliyor;
            _txtDetail.Text = IksaDilMetinleri.NewmarkAciklama;
            try
            {
                // Called from the worker thread. It checks the handle and cancellation before
                // marshalling with BeginInvoke, and swallows exceptions because the handle can be
                // destroyed between the check and the call.
                void Ilerleme(double oran)
                {
                    try
                    {
                        if (!IsHandleCreated || IsDisposed || token.IsCancellationRequested) return;
                        BeginInvoke(new Action(() =>
                        {
                            if (!IsDisposed && !token.IsCancellationRequested)
                                _btnNewmark.Text = IksaDilMetinleri.NewmarkIlerleme + (oran * 100.0).ToString(IksaDilMetinleri.Sayi0) + IksaDilMetinleri.IlerlemeSon;
                        }));
                    }
                    catch { }
                }
                // Passing the token to Task.Run also makes a cancel that happens before the task
                // starts surface as OperationCanceledException.
                IksaNewmarkSonucu sonuc = await Task.Run<IksaNewmarkSonucu>(() => IksaNewmark.Hesapla(project, section, Ilerleme, token.Token, true), token.Token);
                // The control may have been disposed while awaiting; in that case no control is
                // touched.
                if (IsDisposed) return;
                // The result is always displayed but stored only when the inputs still match, so a
                // stored Newmark result never belongs to data edited during the run.
                if (InputSignature.Design(project, section) == imza) _setNewmark?.Invoke(section, sonuc);
                RenderNewmarkCore(sonuc);
                if (InputSignature.Design(project, section) != imza)
                {
                    _lblVerdict.ForeColor = Color.FromArgb(120, 100, 40);
                    _lblVerdict.Text = IksaDilMetinleri.NewmarkVeriDegisti;
                }
            }
            catch (OperationCanceledException)
            {
                if (IsDisposed) return;
                _bannerPanel.BackColor = Color.FromArgb(248, 246, 236);
                _lblVerdict.ForeColor = Color.FromArgb(120, 100, 40);
                _lblVerdict.Text = IksaDilMetinleri.NewmarkIptalEdildi;
                _txtDetail.Text = IksaDilMetinleri.NewmarkIptalAciklama;
            }
            catch (Exception ex)
            {
                if (IsDisposed) return;
                _bannerPanel.BackColor = Color.FromArgb(253, 235, 235);
                _lblVerdict.ForeColor = Color.Firebrick;
                _lblVerdict.Text = IksaDilMetinleri.NewmarkHata;
                _txtDetail.Text = IksaDilMetinleri.HataDetay + ex.Message;
            }
            finally
            {
                // Cleared in every outcome so the next click starts a new run instead of
                // cancelling.
                _newmarkCts = null;
                if (!IsDisposed) { _btnNewmark.Text = btnNm; _btnNewmark.Enabled = true; _btnRun.Enabled = true; }
            }
        }

        private async void OnRunClicked(object? sender, EventArgs e)
        {
            if (_project == null) return;
            // Same cancel-on-second-click pattern as the Newmark button, with the Newmark button
            // disabled for the duration.
            if (_cts != null) { _cts.Cancel(); _btnRun.Enabled = false; _lblVerdict.Text = IksaDilMetinleri.StabiliteIptalEdiliyor; return; }

            string btnText = _btnRun.Text;
            _lblVerdict.ForeColor = Color.FromArgb(60, 65, 75);
            _lblVerdict.Text = IksaDilMetinleri.StabiliteHesapliyor;
            _bannerPanel.BackColor = Color.FromArgb(238, 241, 245);
            using var cts = new CancellationTokenSource();
            _cts = cts;
            _btnNewmark.Enabled = false;
            _btnRun.Text = IksaDilMetinleri.StabiliteIptal;
            try
            {
                // Progress carries a fraction and a stage message, and both go to the UI thread;
                // for example 0.35 shows 35 on the button in the Sayi0 format.
                void Ilerleme(double oran, string mesaj)
                {
                    try
                    {
                        if (!IsHandleCreated || IsDisposed || cts.IsCancellationRequested) return;
                        BeginInvoke(new Action(() =>
                        {
                            if (IsDisposed || cts.IsCancellationRequested) return;
                            _btnRun.Text = IksaDilMetinleri.StabiliteIlerleme + (oran * 100.0).ToString(IksaDilMetinleri.Sayi0) + IksaDilMetinleri.IlerlemeSon;
                            _lblVerdict.Text = IksaDilMetinleri.StabiliteAsama + mesaj;
                        }));
                    }
                    catch { }
                }

                // Controls are copied into AnalysisOptions first, because the search density below
                // is read back from the project rather than from the combo box.
                SaveOptions();
                var project = _project;
                var section = _project.ActiveSection;
                string imza = InputSignature.Design(project, section);
                string yogunluk = _project.AnalysisOptions.StabilitySearchDensity;
                // Rebar is fetched only for diaphragm and soldier beam walls; other wall types
                // pass null to the adapter.
                bool donatili = _project.ActiveSection.WallType is WallType.Diaphragm or WallType.SoldierBeamLagging;
                PileRebar? donati = donatili ? _getPileRebar?.Invoke() : null;
                var request = OverallStabilityAdapter.Build(_project, _project.ActiveSection, null, _chkSeismic.Checked,
                                                            yogunluk, donati, _chkStirrups.Checked, _chkTbdyOnly.Checked);
                // First reinforcement whose Kind equals DonatiTuru, or null; it is kept for the
                // shear-capacity lines in RenderResult.
                _reinforcementSpec = request.Reinforcements.FirstOrDefault(r => r.Kind == IksaDilMetinleri.DonatiTuru);
                // Cancellation and progress travel inside the request to ShoringStability.Run.
                request.Iptal = cts.Token;
                request.Ilerleme = Ilerleme;
                ShoringStabilityResult result = await Task.Run(() => ShoringStability.Run(request), cts.Token);
                if (IsDisposed) return;
                // The result replaces _result even when stale; only storing is skipped, and the
                // verdict then reports changed data.
                _result = result;
                bool guncel = InputSignature.Design(project, section) == imza;
                if (_result != null && guncel)
                    _setStored?.Invoke(section, _result);
                RenderResult();
                if (!guncel)
                {
                    _lblVerdict.ForeColor = Color.FromArgb(120, 100, 40);
                    _lblVerdict.Text = IksaDilMetinleri.StabiliteVeriDegisti;
                }
            }
            catch (OperationCanceledException)
            {
                if (IsDisposed) return;
                _bannerPanel.BackColor = Color.FromArgb(248, 246, 236);
                _lblVerdict.ForeColor = Color.FromArgb(120, 100, 40);
                _lblVerdict.Text = IksaDilMetinleri.StabiliteIptalEdildi;
                _txtDetail.Text = IksaDilMetinleri.StabiliteIptalAciklama;
            }
            catch (Exception ex)
            {
                if (IsDisposed) return;
                _bannerPanel.BackColor = Color.FromArgb(253, 235, 235);
                _lblVerdict.ForeColor = Color.Firebrick;
                _lblVerdict.Text = IksaDilMetinleri.StabiliteHata;
                _txtDetail.Text = IksaDilMetinleri.HataDetay + ex.Message;
            }
            finally
            {
                _cts = null;
                if (!IsDisposed) { _btnRun.Text = btnText; _btnRun.Enabled = true; _btnNewmark.Enabled = true; }
            }
        }

        private void LoadOptions()
        {
            if (_project == null) return;
            _loading = true;
            try
            {
                var o = _project.AnalysisOptions;
                // A saved density that is not among the combo items leaves the current selection
                // unchanged.
                int idx = _cbDensity.Items.IndexOf(o.StabilitySearchDensity);
                if (idx >= 0)
                    _cbDensity.SelectedIndex = idx;
                // Setting Checked here still fires the other handlers, such as
                // OnShowAllSurfacesToggled updating the preview; only SaveOptions is blocked by
                // _loading.
                _chkSeismic.Checked         = o.StabilitySeismic;
                _chkTbdyOnly.Checked        = o.StabilityTbdyCompliantOnly;
                _chkStirrups.Checked        = o.StabilityIncludeStirrups;
                _chkShowAllSurfaces.Checked = o.StabilityShowAllSurfaces;
            }
            finally
            {
                _loading = false;
            }
        }

        private void SaveOptions()
        {
            if (_loading || _project == null) return;
            var o = _project.AnalysisOptions;
            // With nothing selected, the density falls back to YogunlukStandart.
            o.StabilitySearchDensity              = _cbDensity.SelectedItem?.ToString() ?? IksaDilMetinleri.YogunlukStandart;
            o.StabilitySeismic                    = _chkSeismic.Checked;
            o.StabilityTbdyCompliantOnly          = _chkTbdyOnly.Checked;
            o.StabilityIncludeStirrups            = _chkStirrups.Checked;
            o.StabilityShowAllSurfaces            = _chkShowAllSurfaces.Checked;
        }

        private void RenderResult()
        {
            // Rows are cleared first, so a null result leaves an empty grid while the banner and
            // detail keep their previous text.
            _gridCases.Rows.Clear();
            if (_result == null) return;

            // On an unsuccessful run, the message and diagnostics are listed, the all-surfaces
            // toggle is disabled and the preview shows the bare section.
            if (!_result.Success)
            {
                _bannerPanel.BackColor = Color.FromArgb(253, 235, 235);
                _lblVerdict.ForeColor   = Color.Firebrick;
                _lblVerdict.Text        = IksaDilMetinleri.Hesaplanamadi;
                _txtDetail.Text        = _result.Message + Environment.NewLine + Environment.NewLine +
                                         string.Join(Environment.NewLine, _result.Diagnostics);
                _chkShowAllSurfaces.Enabled = false;
                _preview.Bind(_project!, null, null, null);
                return;
            }

            bool gecti = _result.Passed;
            _bannerPanel.BackColor = gecti ? Color.FromArgb(233, 246, 236) : Color.FromArgb(253, 235, 235);
            _lblVerdict.ForeColor   = gecti ? Color.FromArgb(0, 110, 40) : Color.Firebrick;
            _lblVerdict.Text        = Dil.C(IksaDilMetinleri.GenelEmniyetBasligi,
                                           _result.FactorOfSafety,
                                           _result.RequiredFactor,
                                           gecti ? Dil.C(IksaDilMetinleri.Yeterli) : Dil.C(IksaDilMetinleri.Yetersiz));

            // uretici is true for the two known generators. For those, motor formats the generator
            // with GoverningMethod; any other generator text is shown as is.
            bool uretici = _result.Generator == IksaDilMetinleri.UreticiRiven || _result.Generator == IksaDilMetinleri.UreticiLe;
            string motor = _result.Generator == IksaDilMetinleri.UreticiRiven
                ? Dil.C(IksaDilMetinleri.MotorRiven, _result.GoverningMethod)
                : _result.Generator == IksaDilMetinleri.UreticiLe ? Dil.C(IksaDilMetinleri.MotorLe, _result.GoverningMethod) : _result.Generator;
            // The meta line also prints FactorOfSafety divided by 1.35, so 1.62 gives 1.20. The
            // full text goes into a tooltip because AutoEllipsis can truncate the label.
            _lblMeta.Text = Dil.C(IksaDilMetinleri.MetaDurum, _result.GoverningCase)
                + Dil.C(IksaDilMetinleri.MetaAkmaOrani, _result.FactorOfSafety / 1.35)
                + Dil.C(IksaDilMetinleri.MetaMotor, motor)
                + Dil.C(IksaDilMetinleri.MetaYuzeySayisi, _result.TotalValid, _result.TotalGenerated)
                + Dil.C(IksaDilMetinleri.MetaSon);
            _lblMeta.AutoEllipsis = true;
            _tip.SetToolTip(_lblMeta, _lblMeta.Text);

            foreach (var kvp in _result.AllCases)
            {
                // Case names containing "pasde" in any letter case are checked against 1.1, and
                // all others against RequiredFactor; a value of 1.25 passes a 1.1 limit but fails
                // a 1.5 limit.
                double limit = kvp.Key.Contains("pasde", StringComparison.OrdinalIgnoreCase) ? 1.1 : _result.RequiredFactor;
                var row = _gridCases.Rows[_gridCases.Rows.Add(kvp.Key, kvp.Value.ToString("0.000"), limit.ToString("0.00"),
                                                    kvp.Value >= limit ? Dil.C(IksaDilMetinleri.Yeterli) : Dil.C(IksaDilMetinleri.Yetersiz))];
                row.DefaultCellStyle.ForeColor = kvp.Value >= limit ? Color.FromArgb(0, 110, 40) : Color.Firebrick;
                // The governing case row is made bold by a case-insensitive name match.
                if (string.Equals(kvp.Key, _result.GoverningCase, StringComparison.OrdinalIgnoreCase))
                    row.DefaultCellStyle.Font = new Font(_gridCases.Font, FontStyle.Bold);
            }

            double akmaOrani = _result.FactorOfSafety / 1.35;
            // IksaDilMetinleri.Bos entries act as separators, and marker prefixes in these lines
            // later decide where the extra blocks are inserted.
            var lines = new List<string>
            {
                IksaDilMetinleri.RaporBasligi,
                Dil.C(IksaDilMetinleri.RaporEmniyet, _result.FactorOfSafety, _result.RequiredFactor, _result.FactorOfSafety >= _result.RequiredFactor ? Dil.C(IksaDilMetinleri.Yeterli) : Dil.C(IksaDilMetinleri.Yetersiz)),
                Dil.C(IksaDilMetinleri.RaporYontem, _result.GoverningMethod),
                double.IsFinite(_result.TbdyFactorOfSafety) ? Dil.C(IksaDilMetinleri.RaporTbdy, _result.TbdyFactorOfSafety) : Dil.C(IksaDilMetinleri.RaporTbdyYok),
                _result.TouchesModelBoundary ? IksaDilMetinleri.OnBosluk + Renvefen.Core.ModelSiniri.Uyari + IksaDilMetinleri.Ayirac + _result.ModelBoundaryPlace + IksaDilMetinleri.Kapanis : IksaDilMetinleri.Bos,
                double.IsNaN(_result.PileIntactFactor) ? IksaDilMetinleri.RaporKazikSaglamYok : Dil.C(IksaDilMetinleri.RaporKazikSaglam, _result.PileIntactFactor),
                double.IsNaN(_result.PileIntactFactor) ? Dil.C(IksaDilMetinleri.RaporKazikDegerlendirmeYok)
                : _result.PileIntactFactor >= _result.RequiredFactor
                    ? Dil.C(IksaDilMetinleri.RaporKazikYeterli, _result.PileIntactFactor)
                    : Dil.C(IksaDilMetinleri.RaporKazikYetersiz, _result.PileIntactFactor, _result.RequiredFactor),
                Dil.C(IksaDilMetinleri.RaporAkmaOrani, akmaOrani, akmaOrani >= 1.0 ? Dil.C(IksaDilMetinleri.Yeterli) : Dil.C(IksaDilMetinleri.Yetersiz)),
                IksaDilMetinleri.Bos,
                IksaDilMetinleri.AramaBasligi,
                uretici
                    ? Dil.C(IksaDilMetinleri.AramaUretici, _result.GoverningMethod)
                    : Dil.C(IksaDilMetinleri.AramaMotor, _result.Generator),
                Dil.C(IksaDilMetinleri.AramaGirisCikis, _result.XEntry, _result.XExit),
                Dil.C(IksaDilMetinleri.AramaDerinlik, _result.MaxDepth, _result.SliceCount),
                _chkTbdyOnly.Checked
                    ? Dil.C(IksaDilMetinleri.AramaTbdyUyumlu)
                    : IksaDilMetinleri.Bos,
                IksaDilMetinleri.Bos,
                IksaDilMetinleri.KazikBasligi,
                Dil.C(IksaDilMetinleri.KazikKesilen, _result.PileCutCount),
                Dil.C(IksaDilMetinleri.KazikSaglam, _result.PileIntactCount),
                Dil.C(IksaDilMetinleri.DuvarYuksekligi, _project!.ActiveSection.Wall.Height),
                IksaDilMetinleri.Bos,
                IksaDilMetinleri.DestekBasligi,
                Dil.C(IksaDilMetinleri.AktifAnkraj, _result.ActiveAnchorCount),
                _result.SupportCriterionIsForce
                    ? Dil.C(IksaDilMetinleri.DestekKuvvet, _result.SupportContributionHorizontal)
                    : Dil.C(IksaDilMetinleri.AnkrajKatki, _result.AnchorResistingContribution),
                Dil.C(IksaDilMetinleri.Etriye, _chkStirrups.Checked ? IksaDilMetinleri.Dahil : IksaDilMetinleri.HaricTutuldu),
                IksaDilMetinleri.Bos,
                IksaDilMetinleri.CozucuBasligi
            };

            // Solver lines are the diagnostics starting with CozucuOnEki, shown with that prefix
            // removed and a bullet added; when none exist, a single placeholder line is added.
            var solver = _result.Diagnostics
                .Where(d => d.StartsWith(IksaDilMetinleri.CozucuOnEki, StringComparison.Ordinal))
                .Select(d => IksaDilMetinleri.Madde + d[IksaDilMetinleri.CozucuOnEki.Length..])
                .ToList();
            lines.AddRange(solver.Count > 0 ? solver : new List<string> { Dil.C(IksaDilMetinleri.CozucuSatiriYok) });
            lines.AddRange(new[]
            {
                IksaDilMetinleri.Bos,
                IksaDilMetinleri.KarsilastirmaBasligi,
                Dil.C(IksaDilMetinleri.SonsuzRenvefen, _result.InfiniteSlopeFactor),
                Dil.C(IksaDilMetinleri.YuzeySayisi, _result.AllSurfaces.Count)
            });

            // Kesme kapasitesi: Vr ≤ min(Vp1, Vp2); Vp2 = 2·Mp/s.
            if (_reinforcementSpec != null && _reinforcementSpec.ShearCapacity > 0.0)
            {
                double vp1Max = _reinforcementSpec.ShearCapacity;
                double mp     = _reinforcementSpec.MomentCapacity;
                double span   = _reinforcementSpec.HingeSpacing;
                // Vp2 is NaN when either span or moment is not above 1e-9, which selects the
                // no-plastic line for non-elastic walls.
                double vp2Max = (span > 1e-9 && mp > 1e-9) ? 2.0 * mp / span : double.NaN;

                // The block goes before the first line starting with DonatiEkNoktasi, or at the
                // end when there is none, and is followed by one separator.
                int idx = lines.FindIndex(l => l.StartsWith(IksaDilMetinleri.DonatiEkNoktasi));
                if (idx < 0) idx = lines.Count;

                // For diaphragm and soldier beam walls, only Vp1 and the elastic notes are
                // printed, whatever Vp2 is.
                bool elastik = _project!.ActiveSection.WallType is WallType.Diaphragm or WallType.SoldierBeamLagging;
                var ekle = new List<string>
                {
                    IksaDilMetinleri.DonatiKesme + vp1Max.ToString(IksaDilMetinleri.SayiKuvvet) + IksaDilMetinleri.DonatiKesmeSon
                };
                if (elastik)
                {
                    ekle.Add(IksaDilMetinleri.DonatiElastik1);
                    ekle.Add(Dil.C(IksaDilMetinleri.DonatiElastikVp, vp1Max));
                    ekle.Add(IksaDilMetinleri.Bos);
                    ekle.Add(IksaDilMetinleri.DonatiElastik2);
                    ekle.Add(IksaDilMetinleri.DonatiElastik3);
                    ekle.Add(IksaDilMetinleri.DonatiElastik4);
                }
                else if (double.IsNaN(vp2Max))
                {
                    ekle.Add(IksaDilMetinleri.DonatiPlastikYok);
                }
                else
                {
                    ekle.Add(Dil.C(IksaDilMetinleri.DonatiVp2, vp2Max, mp, span));
                    // With MomentCapacity 300 and HingeSpacing 2.0, Vp2 is 300. A ShearCapacity of
                    // 250 makes Vp1 govern with Vr 250; a ShearCapacity of 400 makes Vp2 govern,
                    // and the two plastic notes follow.
                    bool baglayan2 = vp1Max <= vp2Max;
                    string kim = Dil.C(baglayan2 ? IksaDilMetinleri.DonatiBaglayanVp1 : IksaDilMetinleri.DonatiBaglayanVp2);
                    ekle.Add(Dil.C(IksaDilMetinleri.DonatiVr, kim, System.Math.Min(vp1Max, vp2Max)));
                    if (!baglayan2)
                    {
                        ekle.Add(IksaDilMetinleri.Bos);
                        ekle.Add(IksaDilMetinleri.DonatiPlastik1);
                        ekle.Add(IksaDilMetinleri.DonatiPlastik2);
                    }
                }
                lines.InsertRange(idx, ekle);
                lines.Insert(idx + ekle.Count, IksaDilMetinleri.Bos);
            }

            // Ankraj tanımlı olduğu hâlde hiçbiri hesaba girmediyse bilgi ver.
            ShoringSection activeForMsg = _project!.ActiveSection;
            // Shown when the section defines anchors but the result counted none as active.
            if (_result.ActiveAnchorCount == 0 && activeForMsg.Anchors.Count > 0)
            {
                lines.Add(IksaDilMetinleri.Bos);
                lines.Add(IksaDilMetinleri.AnkrajYok1);
                lines.Add(IksaDilMetinleri.AnkrajYok2);
                lines.Add(IksaDilMetinleri.AnkrajYok3);
                lines.Add(IksaDilMetinleri.AnkrajYok4);
                lines.Add(IksaDilMetinleri.AnkrajYok5);
            }

            if (_result.MethodResults.Count > 0)
            {
                // Tüm yöntemlerin emniyet katsayıları ve aralarındaki yayılım.
                int yorumEkle = lines.FindIndex(s => s.StartsWith(IksaDilMetinleri.YontemEkNoktasi));
                var newLines = new List<string>
                {
                    Dil.C(IksaDilMetinleri.YontemBasligi, _result.GoverningMethod)
                };
                foreach (var m in _result.MethodResults)
                {
                    // Inapplicable and non-converged methods get a one-line note and are left out
                    // of the spread below.
                    if (!m.Applicable) { newLines.Add(Dil.C(IksaDilMetinleri.YontemUygulanamaz, m.Method)); continue; }
                    if (!m.Converged || double.IsNaN(m.FactorOfSafety)) { newLines.Add(Dil.C(IksaDilMetinleri.YontemYakinsamadi, m.Method)); continue; }
                    newLines.Add(IksaDilMetinleri.Madde + Dil.C(m.Method).PadRight(26) + IksaDilMetinleri.YontemAyirac
                                 + m.FactorOfSafety.ToString("0.000").PadLeft(6) + IksaDilMetinleri.YontemDengeAc
                                 + Dil.C(m.Equilibrium) + IksaDilMetinleri.YontemDengeKapa);
                }
                var ffss = _result.MethodResults.Where(m => m.Applicable && m.Converged && !double.IsNaN(m.FactorOfSafety)).Select(m => m.FactorOfSafety).ToList();
                if (ffss.Count > 1)
                {
                    // The spread is the range relative to the smallest factor: 1.30 and 1.60 give
                    // 0.30 / 1.30 × 100 ≈ 23.1 %, which is above 20, so the warning is appended.
                    // The 1e-9 floor avoids division by zero.
                    double spread = (ffss.Max() - ffss.Min()) / Math.Max(ffss.Min(), 1e-9) * 100.0;
                    newLines.Add(IksaDilMetinleri.Bos);
                    newLines.Add(Dil.C(IksaDilMetinleri.YontemYayilim, ffss.Min(), ffss.Max(), spread) + (spread > 20.0 ? IksaDilMetinleri.OnBosluk + Dil.C(IksaDilMetinleri.YontemYayilimUyari) : string.Empty));
                    newLines.Add(Dil.C(IksaDilMetinleri.YontemBelirleyici, _result.GoverningMethod, _result.FactorOfSafety));
                }
                if (yorumEkle >= 0)
                    lines.InsertRange(yorumEkle, newLines.Append(string.Empty));
            }

            // Only active surcharges are listed; Strip loads are labelled with SursarjFaktorlu and
            // all other types with SursarjFaktorsuz.
            var aktifYukler = _project!.ActiveSection.Surcharges
                .Where(q => q.Active)
                .ToList();
            if (aktifYukler.Count > 0)
            {
                lines.Add(IksaDilMetinleri.Bos);
                lines.Add(IksaDilMetinleri.SursarjBasligi);
                foreach (var q in aktifYukler)
                {
                    bool faktsiz = q.Type != SurchargeType.Strip;
                    lines.Add(IksaDilMetinleri.Madde + q.Name + IksaDilMetinleri.Ayirac + DisplayText.SurchargeType(q.Type)
                              + ", " + q.Load.ToString(IksaDilMetinleri.SayiKuvvet) + IksaDilMetinleri.SursarjBirim
                              + (faktsiz ? IksaDilMetinleri.SursarjFaktorsuz : IksaDilMetinleri.SursarjFaktorlu));
                }
                // Each of the two strip notes is added once when at least one active strip load
                // exists.
                if (aktifYukler.Any(q => q.Type == SurchargeType.Strip))
                    lines.Add(IksaDilMetinleri.SursarjSeritNotu1);
                if (aktifYukler.Any(q => q.Type == SurchargeType.Strip))
                    lines.Add(IksaDilMetinleri.SursarjSeritNotu2);
            }

            if (_project!.ActiveSection.WallType is WallType.SheetPile or WallType.SoilNail)
            {
                lines.Add(IksaDilMetinleri.Bos);
                lines.Add(IksaDilMetinleri.DuvarNotu1);
                lines.Add(IksaDilMetinleri.DuvarNotu2);
                lines.Add(IksaDilMetinleri.DuvarNotu3);
                lines.Add(IksaDilMetinleri.DuvarNotu4);
                lines.Add(IksaDilMetinleri.DuvarNotu5);
            }

            if (_result.Diagnostics.Count > 0)
            {
                lines.Add(IksaDilMetinleri.Bos);
                lines.Add(IksaDilMetinleri.TanilarBasligi);
                // Every diagnostic is listed here, including the solver lines already shown
                // earlier without their prefix.
                foreach (string d in _result.Diagnostics) lines.Add(IksaDilMetinleri.Madde + d);
            }
            // Keeps each non-empty line, and an empty line only when the line before it is
            // non-empty. Runs of empty lines therefore collapse to one and an empty first line is
            // dropped: ["A", "", "", "B"] becomes ["A", "", "B"].
            _txtDetail.Lines = lines.Where((s, i) => s.Length > 0 || (i > 0 && lines[i - 1].Length > 0)).ToArray();

            // The toggles are enabled only when the result has surfaces or slices to draw, and the
            // preview flags follow the current check states.
            _chkShowAllSurfaces.Enabled = _result.AllSurfaces.Count > 0;
            _chkSlices.Enabled       = _result.Slices.Count > 0;
            _preview.ShowSlices      = _chkSlices.Checked;
            _preview.Bind(_project!, _result.CriticalSurface, _result.AllSurfaces, _result.Slices);
            _preview.ShowAllSurfaces = _chkShowAllSurfaces.Checked;
        }

        /// <summary>
        /// Only the designer container is disposed here; child controls are disposed by
        /// base.Dispose through the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: two run buttons at the left, option check boxes and the density
        /// combo to their right, then the verdict banner, case grid, detail box and preview below,
        /// which LayoutContent later resizes. Seismic, all-surfaces, stirrup, TBDY and density
        /// controls are wired to OnOptionChanged, while the slices box is not saved. The density
        /// defaults to index 1, and the surfaces and slices boxes start disabled until RenderResult
        /// enables them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _btnRun = new Button();
            _btnNewmark = new Button();
            _chkSeismic = new CheckBox();
            _chkShowAllSurfaces = new CheckBox();
            _chkSlices = new CheckBox();
            _chkStirrups = new CheckBox();
            _chkTbdyOnly = new CheckBox();
            _lblDensity = new Label();
            _cbDensity = new ComboBox();
            _bannerPanel = new Panel();
            _lblVerdict = new Label();
            _lblMeta = new Label();
            _tip = new ToolTip();
            _gridCases = new DataGridView();
            _colCase = new DataGridViewTextBoxColumn();
            _colFactor = new DataGridViewTextBoxColumn();
            _colLimit = new DataGridViewTextBoxColumn();
            _colStatus = new DataGridViewTextBoxColumn();
            _txtDetail = new TextBox();
            _preview = new OverallStabilityPreview();
            ((System.ComponentModel.ISupportInitialize)_gridCases).BeginInit();
            _bannerPanel.SuspendLayout();
            SuspendLayout();

            _btnRun.Text = IksaDilMetinleri.BtnStabiliteHesapla;
            _btnRun.Location = new Point(14, 12);
            _btnRun.Size = new Size(290, 38);
            _btnRun.Font = new Font(IksaDilMetinleri.ArayuzYaziTipi, 9.5f, FontStyle.Bold);
            _btnRun.BackColor = Color.FromArgb(28, 86, 148);
            _btnRun.ForeColor = Color.White;
            _btnRun.FlatStyle = FlatStyle.Flat;
            _btnRun.Name = nameof(_btnRun);
            _btnRun.TabIndex = 0;
            _btnRun.FlatAppearance.BorderSize = 0;
            _btnRun.Click += OnRunClicked;

            _btnNewmark.Text = IksaDilMetinleri.BtnNewmark;
            _btnNewmark.Location = new Point(14, 56);
            _btnNewmark.Size = new Size(290, 34);
            _btnNewmark.Font = new Font(IksaDilMetinleri.ArayuzYaziTipi, 9.5f, FontStyle.Bold);
            _btnNewmark.BackColor = Color.FromArgb(96, 64, 140);
            _btnNewmark.ForeColor = Color.White;
            _btnNewmark.FlatStyle = FlatStyle.Flat;
            _btnNewmark.Name = nameof(_btnNewmark);
            _btnNewmark.TabIndex = 1;
            _btnNewmark.FlatAppearance.BorderSize = 0;
            _btnNewmark.Click += OnNewmarkHesapla;

            _chkSeismic.Text = IksaDilMetinleri.ChkDeprem;
            _chkSeismic.Location = new Point(318, 14);
            _chkSeismic.Size = new Size(340, 20);
            _chkSeismic.AutoSize = false;
            _chkSeismic.Name = nameof(_chkSeismic);
            _chkSeismic.TabIndex = 2;
            _chkSeismic.CheckedChanged += OnOptionChanged;

            _chkShowAllSurfaces.Text = IksaDilMetinleri.ChkTumYuzeyler;
            _chkShowAllSurfaces.Location = new Point(318, 34);
            _chkShowAllSurfaces.Size = new Size(340, 20);
            _chkShowAllSurfaces.AutoSize = false;
            _chkShowAllSurfaces.Enabled = false;
            _chkShowAllSurfaces.Name = nameof(_chkShowAllSurfaces);
            _chkShowAllSurfaces.TabIndex = 3;
            _chkShowAllSurfaces.CheckedChanged += OnShowAllSurfacesToggled;
            _chkShowAllSurfaces.CheckedChanged += OnOptionChanged;

            _chkSlices.Text = IksaDilMetinleri.ChkDilimler;
            _chkSlices.Location = new Point(318, 54);
            _chkSlices.Size = new Size(340, 20);
            _chkSlices.AutoSize = false;
            _chkSlices.Enabled = false;
            _chkSlices.Name = nameof(_chkSlices);
            _chkSlices.TabIndex = 4;
            _chkSlices.CheckedChanged += OnShowSlicesChanged;

            _chkStirrups.Text = IksaDilMetinleri.ChkEtriye;
            _chkStirrups.Location = new Point(318, 74);
            _chkStirrups.Size = new Size(520, 20);
            _chkStirrups.AutoSize = false;
            _chkStirrups.Name = nameof(_chkStirrups);
            _chkStirrups.TabIndex = 5;
            _chkStirrups.CheckedChanged += OnOptionChanged;

            _chkTbdyOnly.Text = IksaDilMetinleri.ChkTbdy;
            _chkTbdyOnly.Location = new Point(318, 94);
            _chkTbdyOnly.Size = new Size(520, 20);
            _chkTbdyOnly.AutoSize = false;
            _chkTbdyOnly.Name = nameof(_chkTbdyOnly);
            _chkTbdyOnly.TabIndex = 6;
            _chkTbdyOnly.CheckedChanged += OnOptionChanged;

            _lblDensity.Text = IksaDilMetinleri.LblYogunluk;
            _lblDensity.Location = new Point(672, 14);
            _lblDensity.Size = new Size(110, 20);
            _lblDensity.AutoSize = false;
            _lblDensity.Name = nameof(_lblDensity);
            _lblDensity.TabIndex = 7;

            _cbDensity.Location = new Point(786, 11);
            _cbDensity.Size = new Size(150, 23);
            _cbDensity.DropDownStyle = ComboBoxStyle.DropDownList;
            _cbDensity.Name = nameof(_cbDensity);
            _cbDensity.TabIndex = 8;
            _cbDensity.Items.AddRange(new object[]
            {
                IksaDilMetinleri.YogunlukKaba,
                IksaDilMetinleri.YogunlukStandart,
                IksaDilMetinleri.YogunlukSik,
                IksaDilMetinleri.YogunlukCokSik
            });
            _cbDensity.SelectedIndex = 1;
            _cbDensity.SelectedIndexChanged += OnOptionChanged;

            _bannerPanel.Location = new Point(14, 124);
            _bannerPanel.Size = new Size(1180, 62);
            _bannerPanel.BackColor = Color.FromArgb(238, 241, 245);
            _bannerPanel.Name = nameof(_bannerPanel);
            _bannerPanel.TabIndex = 9;
            _bannerPanel.Controls.Add(_lblVerdict);
            _bannerPanel.Controls.Add(_lblMeta);

            _lblVerdict.Location = new Point(14, 8);
            _lblVerdict.Size = new Size(1150, 30);
            _lblVerdict.AutoSize = false;
            _lblVerdict.Font = new Font(IksaDilMetinleri.ArayuzYaziTipi, 14f, FontStyle.Bold);
            _lblVerdict.TextAlign = ContentAlignment.MiddleLeft;
            _lblVerdict.Text = IksaDilMetinleri.LblVerdictIlk;
            _lblVerdict.Name = nameof(_lblVerdict);
            _lblVerdict.TabIndex = 0;

            _lblMeta.Location = new Point(16, 38);
            _lblMeta.Size = new Size(1150, 20);
            _lblMeta.AutoSize = false;
            _lblMeta.ForeColor = Color.FromArgb(90, 95, 105);
            _lblMeta.Text = IksaDilMetinleri.LblMetaIlk;
            _lblMeta.Name = nameof(_lblMeta);
            _lblMeta.TabIndex = 1;

            _gridCases.Location = new Point(14, 196);
            _gridCases.Size = new Size(430, 116);
            _gridCases.AllowUserToAddRows = false;
            _gridCases.AllowUserToDeleteRows = false;
            _gridCases.AllowUserToOrderColumns = false;
            _gridCases.AllowUserToResizeRows = false;
            _gridCases.ReadOnly = true;
            _gridCases.EditMode = DataGridViewEditMode.EditProgrammatically;
            _gridCases.RowHeadersVisible = false;
            _gridCases.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _gridCases.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _gridCases.BackgroundColor = Color.White;
            _gridCases.BorderStyle = BorderStyle.FixedSingle;
            _gridCases.Name = nameof(_gridCases);
            _gridCases.TabIndex = 10;
            _gridCases.Columns.AddRange(new DataGridViewColumn[] { _colCase, _colFactor, _colLimit, _colStatus });
            _colCase.HeaderText = IksaDilMetinleri.KolonDurum;
            _colCase.Name = nameof(_colCase);
            _colFactor.HeaderText = IksaDilMetinleri.KolonFs;
            _colFactor.Name = nameof(_colFactor);
            _colLimit.HeaderText = IksaDilMetinleri.KolonSinir;
            _colLimit.Name = nameof(_colLimit);
            _colStatus.HeaderText = IksaDilMetinleri.KolonSonuc;
            _colStatus.Name = nameof(_colStatus);

            _txtDetail.Location = new Point(14, 320);
            _txtDetail.Multiline = true;
            _txtDetail.Size = new Size(430, 300);
            _txtDetail.ReadOnly = true;
            _txtDetail.ScrollBars = ScrollBars.Vertical;
            _txtDetail.BackColor = Color.White;
            _txtDetail.Font = new Font(IksaDilMetinleri.SabitYaziTipi, 8.5f);
            _txtDetail.BorderStyle = BorderStyle.FixedSingle;
            _txtDetail.Name = nameof(_txtDetail);
            _txtDetail.TabIndex = 11;

            _preview.Location = new Point(456, 196);
            _preview.Size = new Size(738, 424);
            _preview.Name = nameof(_preview);
            _preview.TabIndex = 12;

            Dock = DockStyle.Fill;
            BackColor = Color.FromArgb(241, 244, 248);
            Padding = new Padding(10);
            Size = new Size(150, 150);
            Controls.Add(_btnRun);
            Controls.Add(_btnNewmark);
            Controls.Add(_chkSeismic);
            Controls.Add(_chkShowAllSurfaces);
            Controls.Add(_chkSlices);
            Controls.Add(_chkStirrups);
            Controls.Add(_chkTbdyOnly);
            Controls.Add(_lblDensity);
            Controls.Add(_cbDensity);
            Controls.Add(_bannerPanel);
            Controls.Add(_gridCases);
            Controls.Add(_txtDetail);
            Controls.Add(_preview);
            Name = nameof(OverallStabilitySectionControl);
            ((System.ComponentModel.ISupportInitialize)_gridCases).EndInit();
            _bannerPanel.ResumeLayout(false);
            _bannerPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
