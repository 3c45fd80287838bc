/*
 * Shows a back-analysis result as a picture. Assigning Sonuc renders it once into a cached bitmap,
 * and OnPaint scales that bitmap to fit and centres it, or draws the hint text when there is no
 * bitmap.
 */
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>Geri analiz sonucunun c–φ grafiğini (<see cref="GeriAnalizGrafik.Render"/>) ölçekleyerek çizen tuval.</summary>
public sealed class SlopeCanvas : Control
{
    private GeriAnalizSonucu? sonuc;
    private Image? resim;
    private string ipucu = string.Empty;

    /// <summary>Sonuç yokken tuvalin ortasında gösterilen açıklama.</summary>
    public void Show(string metin)
    {
        ipucu = metin ?? string.Empty;
        Show();
        Invalidate();
    }

    public SlopeCanvas()
    {
        DoubleBuffered = true;
        BackColor = Color.White;
        SetStyle(ControlStyles.ResizeRedraw, true);
    }

    /// <summary>Çizilen sonuç; atanınca grafik yeniden üretilir.</summary>
    public GeriAnalizSonucu? Sonuc
    {
        get => sonuc;
        set
        {
            sonuc = value;
            resim?.Dispose();
            resim = null;
            // An empty point list or a null render leaves resim null, so OnPaint shows the hint
            // instead.
            if (value != null && value.Noktalar.Count > 0)
            {
                byte[]? png = GeriAnalizGrafik.Render(value, out _);
                if (png != null)
                {
                    using var ms = new MemoryStream(png);
                    using var img = Image.FromStream(ms);
                    // Image.FromStream needs its stream alive, so the image is copied into an
                    // independent Bitmap before the stream and the source image are disposed.
                    resim = new Bitmap(img);
                }
            }
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (resim == null)
        {
            if (ipucu.Length > 0)
                TextRenderer.DrawText(e.Graphics, ipucu, Font, ClientRectangle, Color.DimGray,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            return;
        }
        // k keeps the aspect ratio. For example, a 400×300 client and an 800×400 image give k =
        // min(0.5, 0.75) = 0.5, so the image is drawn at 400×200 at (0, 50).
        float k = Math.Min((float)ClientSize.Width / resim.Width, (float)ClientSize.Height / resim.Height);
        // A zero-sized client gives k = 0, and painting stops here.
        if (k <= 0) return;
        int w = (int)(resim.Width * k), h = (int)(resim.Height * k);
        e.Graphics.DrawImage(resim, (ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) resim?.Dispose();
        base.Dispose(disposing);
    }
}
