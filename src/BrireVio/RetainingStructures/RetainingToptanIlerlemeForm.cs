/*
 * Runs a caller-supplied job on a thread-pool task while a modal progress dialog stays responsive.
 * Calistir builds the form and blocks in ShowDialog. OnShown then starts the job and passes it the
 * cancellation token and a progress callback, and that callback forwards updates to the UI thread.
 * When the job ends, its result, exception or cancellation is stored in fields and the form closes
 * itself. Calistir reads those fields only after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Toptan göçme gibi yüklü saymalarda ana thread kilitlenmesin diye arka planda çalıştırıp ilerleme gösterir; İptal ile durdurur.</summary>
public sealed class RetainingToptanIlerlemeForm : Form
{
    private readonly Func<CancellationToken, Action<double, string>, object?> _is;
    private readonly CancellationTokenSource _kaynak = new CancellationTokenSource();
    private readonly string _onEk;
    /// <summary>
    /// Filled by OnShown before Close; read by Calistir once the dialog has returned.
    /// </summary>
    private object? _sonuc;
    private Exception? _hata;
    /// <summary>
    /// Set only when the await throws OperationCanceledException; a job that sees the token but
    /// returns normally leaves this false.
    /// </summary>
    private bool _iptalEdildi;
    private Label _metin = null!;
    private ProgressBar _cubuk = null!;
    private Button _iptal = null!;

    private RetainingToptanIlerlemeForm(string baslik, Func<CancellationToken, Action<double, string>, object?> isFn, string? ilerlemeOnEki = null)
    {
        _is = isFn;
        InitializeComponent();
        Text = baslik;
        _onEk = OrtakDil.Metin(ilerlemeOnEki ?? "Toptan göçme hesaplanıyor…");
        _metin.Text = _onEk;
        _iptal.Text = OrtakDil.Metin("İptal");
    }

    /// <summary>
    /// Disabling the button prevents repeat cancels; the job stops only if it checks the token
    /// itself.
    /// </summary>
    private void _iptal_Click(object? sender, EventArgs e)
    {
        _iptal.Enabled = false;
        _metin.Text = OrtakDil.Metin("İptal ediliyor…");
        _kaynak.Cancel();
    }

    /// <summary>
    /// async void is acceptable here because every exception is caught and stored rather than
    /// escaping the UI event.
    /// </summary>
    protected override async void OnShown(EventArgs e)
    {
        base.OnShown(e);
        CancellationToken tok = _kaynak.Token;
        try
        {
            _sonuc = await Task.Run(() => _is(tok, (oran, metin) =>
            {
                try
                {
                    // BeginInvoke needs a live handle, so stale or cancelled updates are dropped,
                    // and the empty catch absorbs a race with disposal.
                    if (!IsHandleCreated || IsDisposed || tok.IsCancellationRequested) return;
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || tok.IsCancellationRequested) return;
                        // Maps a 0–1 fraction onto the 0–1000 bar, for example 0.4567 becomes 457
                        // and 1.3 clamps to 1000.
                        _cubuk.Value = Math.Clamp((int)Math.Round(oran * 1000.0), 0, 1000);
                        _metin.Text = _onEk + " " + metin;
                    }));
                }
                catch { }
            }), tok);
        }
        catch (OperationCanceledException) { _iptalEdildi = true; }
        catch (Exception ex) { _hata = ex; }
        finally { if (!IsDisposed) Close(); }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) _kaynak.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>Toptan göçmeyi arka planda yapar (ilerleme gösterir). <paramref name="isFn"/>ndaki token iptal edilince <paramref name="iptalEdildi"/> true döner.</summary>
    public static T? Calistir<T>(IWin32Window sahip, string baslik, Func<CancellationToken, Action<double, string>, T?> isFn, out bool iptalEdildi, string? ilerlemeOnEki = null) where T : class
    {
        using RetainingToptanIlerlemeForm form = new RetainingToptanIlerlemeForm(baslik, (t, b) => isFn(t, b), ilerlemeOnEki);
        form.ShowDialog(sahip);
        iptalEdildi = form._iptalEdildi;
        // Rethrows the job's failure with the original exception kept as the inner exception.
        if (form._hata != null) throw new InvalidOperationException(form._hata.Message, form._hata);
        return form._sonuc as T;
    }

    private void InitializeComponent()
    {
        _metin = new Label();
        _cubuk = new ProgressBar();
        _iptal = new Button();
        SuspendLayout();
        _metin.Location = new Point(14, 12);
        _metin.Name = "_metin";
        _metin.Size = new Size(432, 36);
        _metin.TabIndex = 0;
        _metin.Text = "Toptan göçme hesaplanıyor…";
        _cubuk.Location = new Point(14, 52);
        _cubuk.Maximum = 1000;
        _cubuk.Minimum = 0;
        _cubuk.Name = "_cubuk";
        _cubuk.Size = new Size(432, 20);
        _cubuk.Style = ProgressBarStyle.Continuous;
        _cubuk.TabIndex = 1;
        _iptal.Location = new Point(346, 84);
        _iptal.Name = "_iptal";
        _iptal.Size = new Size(100, 28);
        _iptal.TabIndex = 2;
        _iptal.Text = "İptal";
        _iptal.Click += _iptal_Click;
        ClientSize = new Size(460, 124);
        ControlBox = false;
        Controls.Add(_metin);
        Controls.Add(_cubuk);
        Controls.Add(_iptal);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RetainingToptanIlerlemeForm";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
    }
}
