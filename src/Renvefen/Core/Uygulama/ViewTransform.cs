using System;

namespace Renvefen.Core.Uygulama;

/// <summary>Dünya (metre) koordinatlarını ekran (piksel) koordinatlarına, zoom ve kaydırmayı hesaba
/// katarak çevirir.
/// <para>Ekran dikey eksenden aşağı doğru büyür; dünya ise yukarı doğru büyür. <see cref="ToScreenY"/>
/// ve <see cref="ToWorldY"/> bu çevrimi üstlenir — çağıranların işaret düzeltmesi yapmasına gerek kalmaz.</para></summary>
public readonly struct ViewTransform
{
    /// <param name="scale">Metre başına piksel.</param>
    /// <param name="offsetX">Dünya başlangıcının (0,0) yatay ekran konumu.</param>
    /// <param name="offsetY">Dünya başlangıcının (0,0) dikey ekran konumu.</param>
    /// <param name="width">Ekran genişliği (piksel).</param>
    /// <param name="height">Ekran yüksekliği (piksel).</param>
    public ViewTransform(double scale, double offsetX, double offsetY, int width, int height)
    {
        Scale = scale;
        OffsetX = offsetX;
        OffsetY = offsetY;
        Width = width;
        Height = height;
    }

    /// <summary>Metre başına piksel.</summary>
    public double Scale { get; }

    /// <summary>Dünyanın (0,0) noktasının yatay ekran konumu.</summary>
    public double OffsetX { get; }

    /// <summary>Dünyanın (0,0) noktasının dikey ekran konumu.</summary>
    public double OffsetY { get; }

    /// <summary>Ekran genişliği (piksel).</summary>
    public int Width { get; }

    /// <summary>Ekran yüksekliği (piksel).</summary>
    public int Height { get; }

    /// <summary>Verilen dünya sınırlarını ekrana ortalayarak sığdırır. Kenarlardan
    /// <paramref name="pad"/> piksel boşluk bırakılır.</summary>
    public static ViewTransform Fit(double minX, double minY, double maxX, double maxY, int width, int height, int pad = 40)
    {
        // The 1e-9 floor stops a zero-size or inverted range from dividing by zero below.
        var ww = Math.Max(maxX - minX, 1e-9);
        var wh = Math.Max(maxY - minY, 1e-9);
        // A window narrower than twice the padding still gets one usable pixel, so the scale stays
        // positive.
        var usableW = Math.Max(width - 2.0 * pad, 1.0);
        var usableH = Math.Max(height - 2.0 * pad, 1.0);
        // The tighter axis sets the scale, and the slack on the other axis is split evenly to
        // centre the area.
        var scale = Math.Min(usableW / ww, usableH / wh);
        var offsetX = pad + (usableW - ww * scale) / 2.0 - minX * scale;
        // This is measured from the bottom edge because screen Y grows downward: height 600, pad
        // 40, no slack and minY 0 give offsetY 560.
        var offsetY = height - pad - (usableH - wh * scale) / 2.0 + minY * scale;
        return new ViewTransform(scale, offsetX, offsetY, width, height);
    }

    /// <summary>Metreyi yatay ekran koordinatına çevirir.</summary>
    public double ToScreenX(double worldX) => worldX * Scale + OffsetX;

    /// <summary>Metreyi dikey ekran koordinatına çevirir (dikey eksen tersi hesaba katılır).</summary>
    public double ToScreenY(double worldY) => OffsetY - worldY * Scale;

    /// <summary>Dünya uzunluğunu (metre) piksele çevirir.</summary>
    public double WorldToPixels(double world) => world * Scale;

    /// <summary>Yatay ekran koordinatını metreye çevirir.</summary>
    public double ToWorldX(double screenX) => (screenX - OffsetX) / Scale;

    /// <summary>Dikey ekran koordinatını metreye çevirir.</summary>
    public double ToWorldY(double screenY) => (OffsetY - screenY) / Scale;

    /// <summary>Ekran pikselini dünya metresine çevirir.</summary>
    public double PixelsToWorld(double pixels) => pixels / Scale;

    /// <summary>İmleç (<paramref name="anchorScreenX"/>,<paramref name="anchorScreenY"/>) ekranda
    /// sabit kalacak şekilde <paramref name="factor"/> kadar yakınlaştırır veya uzaklaştırır.</summary>
    public ViewTransform Zoomed(double factor, double anchorScreenX, double anchorScreenY)
    {
        // The anchor's world point must be read with the old scale, before the scale changes.
        var worldX = ToWorldX(anchorScreenX);
        var worldY = ToWorldY(anchorScreenY);
        // The clamp keeps the scale positive, so a zero or negative factor cannot make the world
        // conversions divide by zero.
        var s = Math.Clamp(Scale * factor, 1e-4, 1e7);
        var ox = anchorScreenX - worldX * s;
        var oy = anchorScreenY + worldY * s;
        return new ViewTransform(s, ox, oy, Width, Height);
    }

    /// <summary>Görünüme <paramref name="dxPixels"/> × <paramref name="dyPixels"/> piksel kaydırma
    /// uygular; ölçek korunur.</summary>
    public ViewTransform Panned(double dxPixels, double dyPixels) => new(Scale, OffsetX + dxPixels, OffsetY + dyPixels, Width, Height);

    /// <summary>Ölçek ve kaydırmayı koruyarak ekran boyutunu günceller.</summary>
    public ViewTransform Resized(int width, int height) => new(Scale, OffsetX, OffsetY, width, height);

    /// <summary>Ekranın şu an gösterdiği dünya sınırları: (minX, minY, maxX, maxY).</summary>
    public (double minX, double minY, double maxX, double maxY) VisibleWorld()
        => (ToWorldX(0), ToWorldY(Height), ToWorldX(Width), ToWorldY(0));

    /// <summary>Yuvarlak bir dünya uzunluğu ve karşılık geldiği ekran piksel sayısı — ölçek
    /// çubuğu için.</summary>
    public (double worldLength, double pixelLength) ScaleBar(double targetPixels = 120)
    {
        // The length rounds to the nearest 1, 2, 5 or 10 times a power of ten: scale 2 px/m gives
        // 60 m, normalized 6, so a 50 m bar of 100 px.
        var target = targetPixels / Scale;
        var magnitude = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(target, 1e-9))));
        var normalized = target / magnitude;
        var nice = (normalized <= 1.5 ? 1 : normalized <= 3.5 ? 2 : normalized <= 7.5 ? 5 : 10) * magnitude;
        return (nice, nice * Scale);
    }

    /// <summary>Izgara çizgileri arasında en az <paramref name="minPixels"/> piksel bırakan yuvarlak adım.</summary>
    public double GridStep(double minPixels = 24)
    {
        // The step rounds up, so lines are never closer than minPixels: scale 2 px/m gives 12 m,
        // normalized 1.2, so a 20 m step.
        var target = minPixels / Scale;
        var magnitude = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(target, 1e-9))));
        var normalized = target / magnitude;
        return (normalized <= 1 ? 1 : normalized <= 2 ? 2 : normalized <= 5 ? 5 : 10) * magnitude;
    }
}
