namespace KazikTemelleri.Plan;

/// <summary>
/// Dünya (metre) ↔ ekran (piksel) dönüşümü. Dünyada Y yukarı, ekranda Y aşağı — <see cref="Ekrana(double, double)"/>
/// ve <see cref="Dunyaya"/> Y ekseni çevrimini burada yapar; görselleştirme başka yerde Y çevirmez.
/// Kriter 14: navigasyon (kaydır/yakınlaş/sığdır).
/// </summary>
public sealed class GorunumDonusumu
{
    /// <summary>Olçek: 1 m = kaç piksel.</summary>
    public double Olcek { get; private set; } = 20.0;
    /// <summary>Ekran kaydırması (piksel); dünya <see cref="Nk.Sifir"/> noktası ekranda
    /// (<see cref="KaydirmaX"/>, <see cref="Yukseklik"/> - <see cref="KaydirmaY"/>) konumuna düşer.</summary>
    public double KaydirmaX { get; private set; }
    /// <inheritdoc cref="KaydirmaX"/>
    public double KaydirmaY { get; private set; }
    public int Genislik { get; private set; } = 100;
    public int Yukseklik { get; private set; } = 100;

    public const double EnKucukOlcek = 0.02;
    public const double EnBuyukOlcek = 4000;

    public void BoyutAyarla(int genislik, int yukseklik)
    {
        Genislik = Math.Max(1, genislik);
        Yukseklik = Math.Max(1, yukseklik);
    }

    public (double px, double py) Ekrana(Nk d) => Ekrana(d.X, d.Y);
    /// <summary>
    /// Screen Y grows downward, so world Y is subtracted from Yukseklik. For example, with Olcek
    /// 20, KaydirmaY 0 and Yukseklik 100, y = 1 m lands at py 80.
    /// </summary>
    public (double px, double py) Ekrana(double xm, double ym)
        => (xm * Olcek + KaydirmaX, Yukseklik - (ym * Olcek + KaydirmaY));

    /// <summary>
    /// This is the exact inverse of Ekrana. Olcek only ever takes 20 or a value clamped to at least
    /// EnKucukOlcek, so the division never meets zero.
    /// </summary>
    public Nk Dunyaya(double px, double py)
        => new((px - KaydirmaX) / Olcek, (Yukseklik - py - KaydirmaY) / Olcek);

    public double PikselMetre(double piksel) => piksel / Olcek;
    public double MetrePiksel(double metre) => metre * Olcek;

    /// <summary>İmleci sabit tutarak yakınlaş/uzaklaş (fare tekerleği).</summary>
    public void Yakinlastir(double capaPx, double capaPy, double carpan)
    {
        var onceki = Dunyaya(capaPx, capaPy); // imlecin altındaki dünya noktası sabit kalacak
        Olcek = Math.Clamp(Olcek * carpan, EnKucukOlcek, EnBuyukOlcek);
        // Solves Ekrana(onceki) == anchor under the new scale, so the world point under the cursor
        // stays fixed even when the clamp limits the factor.
        KaydirmaX = capaPx - onceki.X * Olcek;
        KaydirmaY = Yukseklik - capaPy - onceki.Y * Olcek;
    }

    public void Kaydir(double dxPiksel, double dyPiksel)
    {
        KaydirmaX += dxPiksel;
        // Because screen Y is flipped, dragging down by dy must lower KaydirmaY.
        KaydirmaY -= dyPiksel;
    }

    /// <summary>Verilen dünya sınır kutusu ekrana sığsın; <paramref name="payPx"/> kenarlarda boşluk.</summary>
    public void Sigdir(double minX, double minY, double maxX, double maxY, double payPx = 30)
    {
        double gen = maxX - minX, yuk = maxY - minY;
        // A single point or an empty box has no extent to fit, so the default scale is kept and
        // (minX, minY) is centred.
        if (gen <= 1e-9 && yuk <= 1e-9)
        {
            Olcek = 20;
            KaydirmaX = Genislik / 2.0 - minX * Olcek;
            KaydirmaY = Yukseklik / 2.0 - minY * Olcek;
            return;
        }
        // A 1 mm floor stops a flat box from dividing by zero, so the axis with real extent sets
        // the scale.
        gen = Math.Max(gen, 1e-3);
        yuk = Math.Max(yuk, 1e-3);
        var olcekX = (Genislik - 2 * payPx) / gen;
        var olcekY = (Yukseklik - 2 * payPx) / yuk;
        Olcek = Math.Clamp(Math.Min(olcekX, olcekY), EnKucukOlcek, EnBuyukOlcek);
        // Half of the space left inside the margins by the scaled box is added on each axis, which
        // centres the box.
        KaydirmaX = payPx - minX * Olcek + (Genislik - 2 * payPx - gen * Olcek) / 2;
        KaydirmaY = payPx - minY * Olcek + (Yukseklik - 2 * payPx - yuk * Olcek) / 2;
    }

    /// <summary>Izgara aralığı (metre): en az ~<paramref name="enAzPiksel"/> pikselde, 1-2-5 dizisinden.</summary>
    public double IzgaraAraligi(double enAzPiksel = 45)
    {
        var hedef = enAzPiksel / Olcek;
        // With Olcek 20 and 45 px the target is 2.25 m; the base is 1, and the first step reaching
        // the target is 5, giving 5 m.
        var taban = Math.Pow(10, Math.Floor(Math.Log10(Math.Max(hedef, 1e-9))));
        foreach (var c in new[] { 1.0, 2.0, 5.0, 10.0 })
            if (taban * c >= hedef) return taban * c;
        return taban * 10;
    }
}
