using System.IO;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using QuadeLin.Ortak;

namespace BrireVio.Tkgm;

/// <summary>
/// TKGM parsel sorgu sayfasını gömülü tarayıcıda (WebView2) açar. Gezinti yalnız
/// <see cref="TkgmHostKurali"/>'nın izin verdiği alanda kalır; parsel cevabı adayı olan yanıtların
/// gövdesi <see cref="KaynakCevabiAlindi"/> ile ana pencereye iletilir. Tarayıcı çalışma zamanı
/// yoksa (ör. Mono) kesit bir uyarı gösterir; aktar düğmesi yine de olay üretir.
/// </summary>
public sealed class TkgmParselSorguControl : UserControl
{
    private readonly Panel _ust;
    private readonly Button _btnAktar;
    private readonly Button _btnBaslangic;
    private readonly Label _lblDurum;
    private readonly Panel _govde;
    private WebView2? _tarayici;
    private bool _kuruldu;

    /// <summary>Sayfa bir parsel cevabı aldığında: (adres, gövde metni). UI iş parçacığında olmayabilir.</summary>
    public event Action<string, string>? KaynakCevabiAlindi;

    /// <summary>"Arsa bilgilerine aktar" düğmesine basıldı.</summary>
    public event EventHandler? AktarIstendi;

    /// <summary>true ise sayfanın başlattığı dosya indirmeleri engellenmez.</summary>
    public bool IndirmeSerbest { get; set; }

    public TkgmParselSorguControl()
    {
        _ust = new Panel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(4) };
        _btnAktar = new Button { Dock = DockStyle.Right, Width = 190, Enabled = false, Name = "btnTkgmAktar" };
        _btnBaslangic = new Button { Dock = DockStyle.Left, Width = 110, Name = "btnTkgmBaslangic" };
        _lblDurum = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true, Name = "lblTkgmDurum" };
        _btnAktar.Click += (_, _) => AktarIstendi?.Invoke(this, EventArgs.Empty);
        _btnBaslangic.Click += (_, _) => Git(TkgmHostKurali.BaslangicAdresi);
        _ust.Controls.Add(_lblDurum);
        _ust.Controls.Add(_btnBaslangic);
        _ust.Controls.Add(_btnAktar);
        _govde = new Panel { Dock = DockStyle.Fill };
        Controls.Add(_govde);
        Controls.Add(_ust);
        DiliUygula();
        OrtakDil.Degisti += DiliUygula;
    }

    private void DiliUygula()
    {
        _btnAktar.Text = OrtakDil.Sec("Arsa bilgilerine aktar", "Transfer to site info");
        _btnBaslangic.Text = OrtakDil.Sec("Başlangıç", "Home");
    }

    /// <summary>Aktar düğmesini açar/kapatır ve yanındaki durum metnini yazar.</summary>
    public void AktarDurumu(bool etkin, string metin)
    {
        _btnAktar.Enabled = etkin;
        _lblDurum.Text = metin ?? string.Empty;
    }

    /// <summary>Sayfada betik çalıştırır; sonuç WebView2'nin JSON'a sarılmış metnidir. Tarayıcı yoksa null.</summary>
    public async Task<string?> BetikCalistirAsync(string betik)
    {
        if (_tarayici?.CoreWebView2 is null) return null;
        return await _tarayici.ExecuteScriptAsync(betik);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        if (_kuruldu || DesignMode) return;
        _kuruldu = true;
        TarayiciyiKur();
    }

    private async void TarayiciyiKur()
    {
        try
        {
            _tarayici = new WebView2 { Dock = DockStyle.Fill, Name = "tkgmTarayici" };
            _govde.Controls.Add(_tarayici);
            await _tarayici.EnsureCoreWebView2Async();
            var core = _tarayici.CoreWebView2;
            core.NavigationStarting += (_, a) =>
            {
                // Gezinti izinli alanın dışına çıkamaz.
                if (!TkgmHostKurali.IzinliMi(a.Uri)) a.Cancel = true;
            };
            core.NewWindowRequested += (_, a) =>
            {
                // Yeni pencere açılmaz: izinli adres aynı kesitte açılır, diğerleri yok sayılır.
                a.Handled = true;
                if (TkgmHostKurali.IzinliMi(a.Uri)) core.Navigate(a.Uri);
            };
            core.DownloadStarting += (_, a) =>
            {
                if (!IndirmeSerbest) a.Cancel = true;
            };
            core.WebResourceResponseReceived += YanitAlindi;
            core.Navigate(TkgmHostKurali.BaslangicAdresi);
        }
        catch (Exception ex)
        {
            // Tarayıcı çalışma zamanı yok: kesit yerine açıklama gösterilir, elle giriş yedektir.
            _tarayici?.Dispose();
            _tarayici = null;
            _govde.Controls.Clear();
            _govde.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = OrtakDil.Sec("TKGM parsel sorgu sayfası açılamadı (WebView2 çalışma zamanı yok).",
                                    "The TKGM parcel query page could not be opened (no WebView2 runtime).")
                       + "\r\n\r\n" + ex.Message
            });
        }
    }

    private void Git(string adres)
    {
        if (_tarayici?.CoreWebView2 is null || !TkgmHostKurali.IzinliMi(adres)) return;
        _tarayici.CoreWebView2.Navigate(adres);
    }

    private async void YanitAlindi(object? sender, CoreWebView2WebResourceResponseReceivedEventArgs a)
    {
        try
        {
            var url = a.Request.Uri;
            var tur = a.Response.Headers.Contains("Content-Type") ? a.Response.Headers.GetHeader("Content-Type") : string.Empty;
            if (!TkgmHostKurali.IzinliMi(url) || !TkgmHostKurali.ParselCevabiAdayiMi(url, tur)) return;
            using var akis = await a.Response.GetContentAsync();
            if (akis is null) return;
            if (akis.CanSeek && akis.Length > TkgmHostKurali.GovdeUstSiniri) return;
            using var okuyucu = new StreamReader(akis);
            var govde = await okuyucu.ReadToEndAsync();
            if (govde.Length > TkgmHostKurali.GovdeUstSiniri) return;
            KaynakCevabiAlindi?.Invoke(url, govde);
        }
        catch (Exception)
        {
            // Okunamayan yanıt yok sayılır; DOM yedek yolu aktar düğmesinde kalır.
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            OrtakDil.Degisti -= DiliUygula;
            _tarayici?.Dispose();
        }
        base.Dispose(disposing);
    }
}
