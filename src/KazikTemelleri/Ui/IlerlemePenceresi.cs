/*
 * Runs a long job behind a modal-style progress dialog and adapts plain delegates to IProgress.
 * The job's reports go through Bildir into fields guarded by one lock, and a UI-thread timer
 * copies them into the bar and labels every 80 ms. When IsBittiIsaretle sets the finished flag,
 * the next tick stops the timer and closes the form. A close attempt made while the job is still
 * running is refused and instead cancels the token source.
 */
namespace KazikTemelleri.Ui;

/// <summary>
/// Uzun suren bir isi ilerleme cubugu, asama metni ve kazik animasyonu ile birlikte calistiran pencere.
/// Is surerken pencere kapatilamaz; kapatma denemesi isi iptal eder. Is bitince pencere kendiliginden kapanir.
/// </summary>
public sealed partial class IlerlemePenceresi : System.Windows.Forms.Form
{
    /// <summary>Metinlerin Ingilizce gosterilip gosterilmeyecegi.</summary>
    public static bool Ingilizce
    {
        get => ingilizce; set => ingilizce = value;
    }

    /// <summary>Son kosumun iptal edilip edilmedigi.</summary>
    public static bool SonKosumIptalEdildi
    {
        get => sonKosumIptalEdildi; private set => sonKosumIptalEdildi = value;
    }

    /// <summary>Verilen isi ilerleme penceresi ile calistirir.</summary>
    /// <param name="sahip">Genellikle cagiran pencere; yoksa null.</param>
    /// <param name="baslik">Pencere basligi.</param>
    /// <param name="is_">Calistirilacak is; ilerleme bildirimi icin yuzde ve asama metni alan bir geri cagirma alir.</param>
    public static T? Kostur<T>(
        System.Windows.Forms.IWin32Window? sahip,
        string baslik,
        System.Func<System.Action<int, string>, T> is_)
    {
        // The job is wrapped in a two-argument delegate that discards its second argument, so it
        // runs through the other Kostur overload.
        return Kostur<T>(sahip, baslik, (bildir, _) => is_(bildir));
    }

    private readonly System.Windows.Forms.Timer zamanlayici = new System.Windows.Forms.Timer { Interval = 80 };
    /// <summary>
    /// Guards sonYuzde, sonAsama and isBitti, which Bildir and IsBittiIsaretle write and the timer
    /// tick reads.
    /// </summary>
    private readonly object kilit = new object();
    private string sonAsama = ahl.akr.GV();
    private readonly System.Threading.CancellationTokenSource iptalKaynagi = new System.Threading.CancellationTokenSource();
    private static bool ingilizce;
    private static bool sonKosumIptalEdildi;
    private int sonYuzde;
    private bool isBitti;
    private int iskeleSirasi;
    private int tikSayaci;
    private bool kapaniyor;
    private System.Windows.Forms.Panel panel;
    private System.Windows.Forms.Label lblIskele;
    private System.Windows.Forms.Label lblYuzde;
    private System.Windows.Forms.ProgressBar cubuk;
    private System.Windows.Forms.Label lblAsama;

    private IlerlemePenceresi(string baslik)
    {
        InitializeComponent();
        Text = baslik;
        // Seeds the animation index from seconds of uptime, so each dialog starts at a different
        // entry; Abs keeps it non-negative if TickCount has wrapped, e.g. 123456 ms gives 123.
        iskeleSirasi = System.Math.Abs(System.Environment.TickCount / 1000);
        // Must come after InitializeComponent, because it writes to lblIskele.
        IskeleyiIlerlet();

        zamanlayici.Tick += Zamanlayici_Tick;
        zamanlayici.Start();
    }

    private void Zamanlayici_Tick(
        object sender,
        System.EventArgs e)
    {
        Guncelle();
    }

    private void IlerlemePenceresi_FormClosing(
        object gonderen,
        System.Windows.Forms.FormClosingEventArgs e)
    {
        bool bitti;
        lock (kilit)
        {
            bitti = isBitti;
        }
        // Is bittiyse kapanmaya izin ver.
        if (bitti)
        {
            return;
        }

        // Is surerken kapatma engellenir; ilk denemede is iptal edilir.
        e.Cancel = true;
        // Only the first refused close cancels the token and replaces the stage text; later
        // attempts are just refused.
        if (kapaniyor)
        {
            return;
        }

        kapaniyor = true;
        try
        {
            iptalKaynagi.Cancel();
        }
        catch
        {
            // ignore
        }
        lock (kilit)
        {
            sonAsama = ahl.akr.Gv();
        }
    }

    private void Bildir(
        int oran,
        string metin)
    {
        lock (kilit)
        {
            // Once cancellation has begun, late reports are dropped so they cannot overwrite the
            // cancellation stage text.
            if (kapaniyor) return;

            // Yuzde yalnizca ileri gider, geri sarmaz.
            if (oran > sonYuzde) sonYuzde = System.Math.Clamp(oran, 0, 100);
            // A null or blank message updates only the percentage and keeps the previous stage
            // text.
            if (!string.IsNullOrWhiteSpace(metin))
            {
                sonAsama = metin;
            }
        }
    }

    private void IsBittiIsaretle()
    {
        lock (kilit)
        {
            // Nothing closes the form here; the next timer tick sees the flag and closes it.
            isBitti = true;
        }
    }

    private void Guncelle()
    {
        // Durumu kilit altinda kopyala.
        int yuzde;
        string asama;
        bool bitti;
        lock (kilit)
        {
            yuzde = sonYuzde;
            asama = sonAsama;
            bitti = isBitti;
        }

        try
        {
            // The value is only written when it changes, which avoids needless repaints every 80
            // ms.
            if (cubuk.Value != yuzde)
            {
                cubuk.Value = yuzde;
            }
            lblYuzde.Text = $"{ahl.akr.GW()}{yuzde}";
            if (lblAsama.Text != asama)
            {
                lblAsama.Text = asama;
            }

            tikSayaci++;
            // 104 ticks of 80 ms is about 8.3 seconds between animation lines.
            if (tikSayaci >= 104)
            {
                tikSayaci = 0;
                IskeleyiIlerlet();
            }
        }
        catch
        {
            // pencere henuz hazir degil
        }

        // The final values are shown before the finished check, so the last report appears before
        // the form closes.
        if (!bitti)
        {
            return;
        }

        // Is bitince animasyonu durdur ve pencereyi kapat
        zamanlayici.Stop();
        // Close raises FormClosing, which now sees isBitti set and lets the form close.
        try { Close(); } catch { }
    }

    private void IskeleyiIlerlet()
    {
        // The post-increment moves the next call on to the following entry.
        lblIskele.Text = KazikTemelleri.Metin.KazikSakalari.Sirali(iskeleSirasi++, Ingilizce);
    }

    private void InitializeComponent()
    {
        panel = new System.Windows.Forms.Panel();
        lblIskele = new System.Windows.Forms.Label();
        lblYuzde = new System.Windows.Forms.Label();
        cubuk = new System.Windows.Forms.ProgressBar();
        lblAsama = new System.Windows.Forms.Label();
        panel.SuspendLayout();
        SuspendLayout();
        // 
        // panel
        // 
        panel.Controls.Add(lblIskele);
        panel.Controls.Add(lblYuzde);
        panel.Controls.Add(cubuk);
        panel.Controls.Add(lblAsama);
        panel.Location = new System.Drawing.Point(0, 0);
        panel.Dock = System.Windows.Forms.DockStyle.Fill;
        panel.Padding = new System.Windows.Forms.Padding(16, 12, 16, 10);
        panel.Size = new System.Drawing.Size(520, 168);
        panel.Name = ahl.akr.Gw();
        panel.TabIndex = 0;
        // 
        // lblIskele
        // 
        lblIskele.Location = new System.Drawing.Point(0, 0);
        lblIskele.Dock = System.Windows.Forms.DockStyle.Bottom;
        lblIskele.Size = new System.Drawing.Size(488, 46);
        lblIskele.Font = new System.Drawing.Font(ahl.akr.K(), 8.5f, System.Drawing.FontStyle.Italic);
        lblIskele.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        lblIskele.Text = ahl.akr.bf();
        lblIskele.Name = ahl.akr.GX();
        lblIskele.TabIndex = 0;
        // 
        // lblYuzde
        // 
        lblYuzde.Location = new System.Drawing.Point(0, 0);
        lblYuzde.Dock = System.Windows.Forms.DockStyle.Top;
        lblYuzde.Size = new System.Drawing.Size(488, 20);
        lblYuzde.Font = new System.Drawing.Font(ahl.akr.K(), 8.5f);
        lblYuzde.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        lblYuzde.Text = ahl.akr.Gx();
        lblYuzde.Name = ahl.akr.GY();
        lblYuzde.TabIndex = 1;
        // 
        // cubuk
        // 
        cubuk.Location = new System.Drawing.Point(0, 0);
        cubuk.Minimum = 0;
        cubuk.Maximum = 100;
        cubuk.Value = 0;
        cubuk.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
        cubuk.Size = new System.Drawing.Size(488, 22);
        cubuk.Dock = System.Windows.Forms.DockStyle.Top;
        cubuk.Name = ahl.akr.Gy();
        cubuk.TabIndex = 2;
        // 
        // lblAsama
        // 
        lblAsama.Location = new System.Drawing.Point(0, 0);
        lblAsama.Dock = System.Windows.Forms.DockStyle.Top;
        lblAsama.Size = new System.Drawing.Size(488, 40);
        lblAsama.Font = new System.Drawing.Font(ahl.akr.fS(), 10f);
        lblAsama.ForeColor = System.Drawing.Color.FromArgb(32, 36, 42);
        lblAsama.Text = ahl.akr.GV();
        lblAsama.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
        lblAsama.Name = ahl.akr.GZ();
        lblAsama.TabIndex = 3;
        // 
        // IlerlemePenceresi
        // 
        ClientSize = new System.Drawing.Size(520, 168);
        Text = ahl.akr.Gz();
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        ControlBox = false;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        BackColor = System.Drawing.Color.White;
        FormClosing += new System.Windows.Forms.FormClosingEventHandler(IlerlemePenceresi_FormClosing);
        Controls.Add(panel);
        Name = ahl.akr.gA();
        panel.ResumeLayout(false);
        panel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}

/// <summary>
/// Calls the action synchronously on the reporting thread and does not post to a synchronization
/// context.
/// </summary>
public sealed class Ileten<T> : System.IProgress<T>
{
    private readonly System.Action<T> eylem;

    public Ileten(System.Action<T> eylem) => this.eylem = eylem;

    public void Report(T deger) => eylem(deger);
}
