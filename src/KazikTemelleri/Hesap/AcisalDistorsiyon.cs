namespace KazikTemelleri.Hesap;

/// <summary>
/// Açısal distorsiyon (β = Δw / L): plak düğüm oturmalarından, verilen ölçü noktaları
/// (kolonlar / kazıklar) arasında ya da sabit ölçü boyunda en büyük eğim. Ölçü noktası yoksa
/// komşu düğümler arası yönteme düşülür.
/// </summary>
public static class AcisalDistorsiyon
{
    /// <param name="noktalar">Plak düğümleri ve oturmaları.</param>
    /// <param name="olcum">Ölçü noktaları; tam iki noktalı ve ilki (0,0) olan liste sabit ölçü
    /// boyu (profil) sayılır. Null ya da ikiden az nokta: komşu düğüm yöntemi.</param>
    /// <param name="sinirPayda">Sınır açısının paydası (1/500 için 500).</param>
    /// <param name="kaynak">Ölçü noktalarının kaynağı (bilgi).</param>
    public static DistorsiyonSonucu Hesapla(IReadOnlyList<DistorsiyonNoktasi> noktalar,
        IReadOnlyList<(double x, double y)>? olcum, double sinirPayda, string kaynak)
    {
        var s = new DistorsiyonSonucu { SinirPayda = sinirPayda > 1e-9 ? sinirPayda : 500.0, OlcuKaynagi = kaynak ?? "" };
        if (noktalar == null || noktalar.Count < 2) return s;

        double enKisa = EnKisaAralik(noktalar);
        bool profil = olcum != null && olcum.Count == 2 && Math.Abs(olcum[0].x) + Math.Abs(olcum[0].y) < 1e-12;
        if (profil)
        {
            // Sabit ölçü boyu: aralarındaki uzaklık ölçü boyuna yarım düğüm aralığı içinde yakın
            // olan düğüm çiftleri.
            double boy = Math.Sqrt(olcum![1].x * olcum[1].x + olcum[1].y * olcum[1].y);
            s.OlcuBoyuM = boy;
            double tol = Math.Max(0.5 * enKisa, 1e-6);
            for (int i = 0; i < noktalar.Count; i++)
                for (int j = i + 1; j < noktalar.Count; j++)
                {
                    double l = Uzaklik(noktalar[i], noktalar[j]);
                    if (Math.Abs(l - boy) <= tol) Aday(s, noktalar[i], noktalar[j], l);
                }
        }
        else if (olcum != null && olcum.Count >= 2)
        {
            // Ölçü noktaları: her noktanın oturması en yakın düğümden alınır; her nokta en yakın
            // komşularıyla (en yakın uzaklığın 1.5 katına kadar) karşılaştırılır.
            var ol = olcum.Select(o => new DistorsiyonNoktasi(o.x, o.y, EnYakin(noktalar, o.x, o.y).OturmaM)).ToList();
            for (int i = 0; i < ol.Count; i++)
            {
                double enYakin = double.MaxValue;
                for (int j = 0; j < ol.Count; j++)
                    if (j != i) { double l = Uzaklik(ol[i], ol[j]); if (l > 1e-9) enYakin = Math.Min(enYakin, l); }
                if (enYakin == double.MaxValue) continue;
                for (int j = 0; j < ol.Count; j++)
                {
                    if (j == i) continue;
                    double l = Uzaklik(ol[i], ol[j]);
                    if (l > 1e-9 && l <= 1.5 * enYakin + 1e-9) Aday(s, ol[i], ol[j], l);
                }
            }
        }
        else
        {
            s.KomsuYontemine_Dusuldu = true;
            double sinir = 1.5 * enKisa + 1e-9;
            for (int i = 0; i < noktalar.Count; i++)
                for (int j = i + 1; j < noktalar.Count; j++)
                {
                    double l = Uzaklik(noktalar[i], noktalar[j]);
                    if (l > 1e-9 && l <= sinir) Aday(s, noktalar[i], noktalar[j], l);
                }
        }

        if (s.Hesaplandi)
        {
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Açısal distorsiyon β = {0:0.00000} (1/{1:0}), sınır 1/{2:0}: {3}.",
                s.Beta, s.TersBeta, s.SinirPayda, s.SinirIcinde ? "sağlanıyor" : "AŞILIYOR"));
        }
        return s;
    }

    private static void Aday(DistorsiyonSonucu s, DistorsiyonNoktasi a, DistorsiyonNoktasi b, double l)
    {
        double delta = Math.Abs(a.OturmaM - b.OturmaM);
        double beta = delta / l;
        if (s.Hesaplandi && beta <= s.Beta) return;
        s.Hesaplandi = true;
        s.Beta = beta;
        s.DeltaM = delta;
        s.UzaklikM = l;
        s.X1M = a.XM; s.Y1M = a.YM; s.X2M = b.XM; s.Y2M = b.YM;
        s.EgimX = (b.OturmaM - a.OturmaM) * (b.XM - a.XM) / (l * l);
        s.EgimY = (b.OturmaM - a.OturmaM) * (b.YM - a.YM) / (l * l);
        if (s.OlcuBoyuM <= 0) s.OlcuBoyuM = l;
    }

    private static double Uzaklik(DistorsiyonNoktasi a, DistorsiyonNoktasi b)
        => Math.Sqrt((a.XM - b.XM) * (a.XM - b.XM) + (a.YM - b.YM) * (a.YM - b.YM));

    private static DistorsiyonNoktasi EnYakin(IReadOnlyList<DistorsiyonNoktasi> noktalar, double x, double y)
        => noktalar.OrderBy(n => (n.XM - x) * (n.XM - x) + (n.YM - y) * (n.YM - y)).First();

    private static double EnKisaAralik(IReadOnlyList<DistorsiyonNoktasi> noktalar)
    {
        double enKisa = double.MaxValue;
        var a = noktalar[0];
        foreach (var b in noktalar)
        {
            double l = Uzaklik(a, b);
            if (l > 1e-9) enKisa = Math.Min(enKisa, l);
        }
        return enKisa == double.MaxValue ? 1.0 : enKisa;
    }
}
