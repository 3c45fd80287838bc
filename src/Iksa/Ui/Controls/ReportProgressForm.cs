/*
 * Shows a fixed progress window with no control box. Callers push percent and stage text through
 * Report, while a timer rotates a detail line every 2.6 seconds, starting from a random message
 * and wrapping around. The timer stops when the form closes.
 */
using Iksa.Core.Services;
using Label = System.Windows.Forms.Label;
using Timer = System.Windows.Forms.Timer;

namespace Iksa.Ui.Controls;

public sealed partial class ReportProgressForm : System.Windows.Forms.Form
{
    private static readonly string[] Messages =
    {
        "Hesap özeti alınıyor",
        "Grafikler çiziliyor: malzeme · wireframe · terzaki",
        "Ek-2A adım adım hesabı",
        "Stabilite · göçme hesabı grafiği",
        "Ek-201.05 §2.4 beton/çelik tasarım grafiği",
        "Metraj (SIMOS) yerleştiriliyor",
        "Ek-2 onay alt bileşenleri hesaplanıyor",
        "Yazılım paketi (IKSA-2 + EK-2A + perde çıktıları) dosyalanıyor",
        "Tasarım standartları ve kod listesi ekleniyor",
        "Ek-2 kesit formu ekleniyor",
        "Bölüm görselleri yerleştiriliyor",
        "Story bölümleri sıkıştırılıyor",
        "PDF yazılıyor",
        "Word yazılıyor",
        "Uygulama destek içeriği sıkıştırılıyor",
    };
    private int _messageIndex;
    private readonly Timer _timer = new() { Interval = 2600 };

    public ReportProgressForm()
    {
        BuildLocal();
        _messageIndex = Random.Shared.Next(Messages.Length);
        _detail.Text = Messages[_messageIndex];
        _timer.Tick += (_, __) =>
        {
            _messageIndex = (_messageIndex + 1) % Messages.Length;
            _detail.Text = Messages[_messageIndex];
        };
        _timer.Start();
        FormClosed += (_, __) => _timer.Stop();
        DilUygulayici.Uygula(this);
    }

    public void Report(int percent, string stage)
    {
        // After disposal, updates are ignored rather than touching disposed controls.
        if (IsDisposed) return;
        // Values outside 0 to 100 are clamped to the bar's range, e.g. 120 shows as 100.
        _bar.Value = Math.Clamp(percent, 0, 100);
        _stage.Text = stage;
        // Pumps the message queue so the bar and labels repaint while the caller keeps the UI
        // thread busy.
        System.Windows.Forms.Application.DoEvents();
    }
}
