/*
 * Applies bulk layout edits to piles: move, place by coordinates, align, spread evenly, mirror,
 * rotate and snap to a grid. Each public command reads the selected piles from the project,
 * computes a dictionary of target points keyed by pile number, and passes it to Uygula. Uygula
 * checks spacing for the whole layout, writes only the moved coordinates back into the shared
 * project piles, and returns a result object with a message and the count of changed piles. No
 * pile is changed unless every pair of piles passes the spacing check.
 */
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Plan;

/// <summary>
/// Kazıkların topluca yerleşimini düzenler: taşı, konumla, hizala, eşit
/// dağıt, aynala, döndür, ızgaraya oturt. Düzenlemeler seçilmiş kazıklara
/// uygulanır.
/// </summary>
public static class KazikDuzenle
{
    /// <summary>
    /// Hedef konumları hesaplanmış bir düzenlemeyi uygular: çakışma denetimi
    /// ve yalnız gerçekten konumu değişen kazıklara yansıtma. Bütün komutlar
    /// bu tek yoldan geçer (tek sorumluluk).
    /// </summary>
    public static KazikDuzenSonucu Uygula(
        KazikProjeModeli proje,
        IReadOnlyCollection<int> secili,
        IReadOnlyDictionary<int, Nk> hedefler,
        string basariMesaji)
    {
        if (secili.Count == 0) return new KazikDuzenSonucu(false, "Düzenlenecek kazık seçin.");
        if (hedefler.Count == 0) return new KazikDuzenSonucu(false, "İşlem uygulanacak kazık yok.");

        // Yerleşim geçerliliği: yeni konumlardaki kazıkların çapları
        // birbirine değiyorsa (net açıklık < en az net açıklık) düzenleme
        // reddedilir.
        double enAzNetAciklik = Math.Max(0, proje.Kural.EnAzNetAciklikM);
        // The check covers every pile in the project, not only the selected ones, because a moved
        // pile can also come too close to one that stays in place.
        List<KazikYeri> taki = proje.Kaziklar.ToList();
        foreach (KazikYeri a in taki)
        {
            // A pile with no target is tested at its current point, so the check sees the layout
            // as it would be after the edit.
            Nk na = hedefler.TryGetValue(a.No, out Nk h) ? h : a.Nokta;
            foreach (KazikYeri b in taki)
            {
                // This skips a pile compared with itself and tests each pair in only one order.
                if (a.No >= b.No) continue;
                Nk nb = hedefler.TryGetValue(b.No, out Nk h2) ? h2 : b.Nokta;
                // The required centre distance is the sum of the two radii plus the net clearance.
                // For example, diameters 0.8 m and 0.6 m with 0.5 m clearance need 0.4 + 0.3 + 0.5
                // = 1.2 m.
                double asgari = (a.CapM + b.CapM) / 2 + enAzNetAciklik;
                double mesafe = na.Uzaklik(nb);
                // The 1e-9 tolerance lets a distance exactly at the limit pass despite rounding in
                // the arithmetic.
                if (mesafe < asgari - 1e-9)
                {
                    // A negative net value means the pile shafts overlap, so the message reports
                    // the overlap depth instead of the reduced clearance.
                    double net = mesafe - (a.CapM + b.CapM) / 2;
                    return new KazikDuzenSonucu(false,
                        net < 0
                            ? $"Bu düzenleme K{a.No} ile K{b.No} kazıklarını çakıştırır ({-net:F3} m örtüşme). İşlem iptal edildi — önce kazık çaplarını azaltın."
                            : $"Bu düzenleme K{a.No} ile K{b.No} kazıkları arasındaki net açıklığı {net:F3} m'ye düşürür (en az {enAzNetAciklik:F3} m). İşlem iptal edildi.");
                }
            }
        }

        // Writing starts only after every pair has passed, so a rejected edit leaves all piles
        // unchanged.
        int degisen = 0;
        foreach (KazikYeri k in taki)
        {
            if (!hedefler.TryGetValue(k.No, out Nk hedef)) continue;
            // A target within 1e-12 of the current point is treated as no move. Such a pile is
            // neither counted nor flagged as moved by hand.
            if (Math.Abs(k.X - hedef.X) < 1e-12 && Math.Abs(k.Y - hedef.Y) < 1e-12)
                continue;
            k.X = hedef.X;
            k.Y = hedef.Y;
            k.ElleTasindi = true;
            degisen++;
        }

        // The call counts as a success only if at least one pile actually moved. A command whose
        // targets all equal the current points, such as mirroring a single pile, reports failure.
        return degisen == 0
            ? new KazikDuzenSonucu(false, "İşlem uygulanacak durumda kazık yok veya seçilen kazıklar zaten bu düzendedir.")
            : new KazikDuzenSonucu(true, $"{basariMesaji} — {degisen} kazık etkilendi.", degisen);
    }

    private static List<KazikYeri> SeciliKaziklar(KazikProjeModeli proje, IReadOnlyCollection<int> secili) =>
        proje.Kaziklar.Where(k => secili.Contains(k.No)).ToList();

    /// <summary>Seçili kazıkları dx/dy kadar taşır.</summary>
    public static KazikDuzenSonucu Tasi(
        KazikProjeModeli p, IReadOnlyCollection<int> secili, double dxM, double dyM)
    {
        // A zero offset on both axes is rejected before any targets are built.
        if (Math.Abs(dxM) < 1e-12 && Math.Abs(dyM) < 1e-12)
            return new KazikDuzenSonucu(false, "Taşımak için bir miktar geçerli değil.");
        var hedefler = SeciliKaziklar(p, secili).ToDictionary(k => k.No, k => new Nk(k.X + dxM, k.Y + dyM));
        return Uygula(p, secili, hedefler, $"Kazıklar taşındı ({dxM:F3}; {dyM:F3} m)");
    }

    /// <summary>
    /// Tek kazığı verilen X/Y konumuna taşır.
    /// </summary>
    public static KazikDuzenSonucu Konumla(
        KazikProjeModeli p, int no, double xM, double yM)
    {
        // The pile number must exist, because Uygula itself would accept a target for an unknown
        // number and then change nothing.
        if (p.Kaziklar.FirstOrDefault(k => k.No == no) is null)
            return new KazikDuzenSonucu(false, $"K{no} bulunamadı.");
        return Uygula(
            p,
            new[] { no },
            new Dictionary<int, Nk> { [no] = new Nk(xM, yM) },
            $"K{no} konum verisiyle taşındı ({xM:F3}; {yM:F3} m)");
    }

    /// <summary>Seçili kazıkları en dış kenara veya ortalama eksene göre hizalar.</summary>
    public static KazikDuzenSonucu Hizala(
        KazikProjeModeli p, IReadOnlyCollection<int> secili, HizaKenari kenar)
    {
        // Only selected numbers that match project piles are used, so unknown numbers in the
        // selection are ignored.
        var kaziklar = SeciliKaziklar(p, secili);
        if (kaziklar.Count < 2) return new KazikDuzenSonucu(false, "Hizalamak için en az 2 kazık seçin.");
        var hedefler = new Dictionary<int, Nk>();
        switch (kenar)
        {
            case HizaKenari.Sol:
                // The left and right cases take the outermost X of the selection and keep each
                // pile's own Y.
                double xMin = kaziklar.Min(d => d.X);
                foreach (var k in kaziklar) hedefler[k.No] = new Nk(xMin, k.Y);
                break;
            case HizaKenari.Sag:
                double xMax = kaziklar.Max(d => d.X);
                foreach (var k in kaziklar) hedefler[k.No] = new Nk(xMax, k.Y);
                break;
            case HizaKenari.Alt:
                double yMin = kaziklar.Min(d => d.Y);
                foreach (var k in kaziklar) hedefler[k.No] = new Nk(k.X, yMin);
                break;
            case HizaKenari.Ust:
                double yMax = kaziklar.Max(d => d.Y);
                foreach (var k in kaziklar) hedefler[k.No] = new Nk(k.X, yMax);
                break;
            case HizaKenari.MerkezX:
                // The centre cases use the mean coordinate of the selection, not the midpoint of
                // its extent.
                double xOrt = kaziklar.Average(d => d.X);
                foreach (var k in kaziklar) hedefler[k.No] = new Nk(xOrt, k.Y);
                break;
            default: // MerkezY
                double yOrt = kaziklar.Average(d => d.Y);
                foreach (var k in kaziklar) hedefler[k.No] = new Nk(k.X, yOrt);
                break;
        }
        return Uygula(p, secili, hedefler, KenarAdi(kenar) + " hizalandı");
    }

    private static string KenarAdi(HizaKenari kenar) => kenar switch
            {
                HizaKenari.Sol => "Sol kenara",
                HizaKenari.Sag => "Sağ kenara",
                HizaKenari.Alt => "Alt kenara",
                HizaKenari.Ust => "Üst kenara",
                HizaKenari.MerkezX => "Merkez X eksenine",
                _ => "Merkez Y eksenine"
            };

    /// <summary>
    /// Seçili kazıkları seçimin uç noktaları arasında eşit aralıklıyla dağıtır.
    /// Eksene dik diğer koordinat korunur.
    /// </summary>
    public static KazikDuzenSonucu EsitDagit(
        KazikProjeModeli p, IReadOnlyCollection<int> secili, EksenSecimi eksen)
    {
        var kaziklar = SeciliKaziklar(p, secili);
        if (kaziklar.Count < 3) return new KazikDuzenSonucu(false, "Eşit dağıtmak için en az 3 kazık seçin.");
        // Sorting along the axis sets the order in which the evenly spaced slots are assigned. The
        // first and last piles keep their positions.
        var siralanmis = eksen == EksenSecimi.X
            ? kaziklar.OrderBy(d => d.X).ToList()
            : kaziklar.OrderBy(d => d.Y).ToList();
        double baslangic = eksen == EksenSecimi.X ? siralanmis[0].X : siralanmis[0].Y;
        double bitis = eksen == EksenSecimi.X ? siralanmis[^1].X : siralanmis[^1].Y;
        if (Math.Abs(bitis - baslangic) < 1e-9)
            return new KazikDuzenSonucu(false, "Seçimin uç kazıkları aynı konumda; aralık belirlenemedi.");
        // For example, X values 0, 1 and 5 give a step of 5 / 2 = 2.5, so the targets are 0, 2.5
        // and 5.
        double adim = (bitis - baslangic) / (siralanmis.Count - 1);
        var hedefler = new Dictionary<int, Nk>();
        for (int i = 0; i < siralanmis.Count; i++)
        {
            double deger = baslangic + i * adim;
            hedefler[siralanmis[i].No] = eksen == EksenSecimi.X
                ? new Nk(deger, siralanmis[i].Y)
                : new Nk(siralanmis[i].X, deger);
        }
        return Uygula(p, secili, hedefler, $"{(eksen == EksenSecimi.X ? "X" : "Y")} ekseninde eşit aralıklandı (aralık {Math.Abs(adim):F3} m)");
    }

    /// <summary>Merkezi tutarak eksene göre ayna (X için sol/sağ, Y için alt/üst).</summary>
    public static KazikDuzenSonucu Aynala(
        KazikProjeModeli p, IReadOnlyCollection<int> secili, EksenSecimi eksen)
    {
        var kaziklar = SeciliKaziklar(p, secili);
        if (kaziklar.Count < 1) return new KazikDuzenSonucu(false, "Düzenlenecek kazık seçin.");
        // Both means are computed, but only the one on the chosen axis is used for the reflection.
        // The other is shown only in the message.
        double mergezX = kaziklar.Average(d => d.X);
        double mergezY = kaziklar.Average(d => d.Y);
        // Each coordinate is reflected about the mean as 2c − v. For example, X values 1 and 4
        // have a centre of 2.5 and swap to 4 and 1.
        var hedefler = kaziklar.ToDictionary(d => d.No, d => eksen == EksenSecimi.X
            ? new Nk(2 * mergezX - d.X, d.Y)
            : new Nk(d.X, 2 * mergezY - d.Y));
        return Uygula(p, secili, hedefler, $"{(eksen == EksenSecimi.X ? "X" : "Y")} eksenine göre aynalandı (merkez {mergezX:F3}; {mergezY:F3} m)");
    }

    /// <summary>Seçili kazıkları seçimin merkezi çevresinde verilen açıyla döndürür.</summary>
    public static KazikDuzenSonucu Dondur(
        KazikProjeModeli p, IReadOnlyCollection<int> secili, double aciDerece)
    {
        var kaziklar = SeciliKaziklar(p, secili);
        if (kaziklar.Count < 2) return new KazikDuzenSonucu(false, "Döndürmek için en az 2 kazık seçin.");
        // In C#, the remainder keeps the sign of the dividend, so 360, 720 and −360 all reduce to
        // 0 and are rejected as no rotation.
        if (Math.Abs(aciDerece % 360.0) < 1e-12)
            return new KazikDuzenSonucu(false, "Döndürme açısı 0° — düzenleme yok.");
        double mergezX = kaziklar.Average(d => d.X);
        double mergezY = kaziklar.Average(d => d.Y);
        double aci = aciDerece * Math.PI / 180.0;
        double cos = Math.Cos(aci), sin = Math.Sin(aci);
        var hedefler = kaziklar.ToDictionary(d => d.No, d =>
        {
            double dx = d.X - mergezX;
            double dy = d.Y - mergezY;
            // This is the standard 2D rotation about the selection mean, anticlockwise for
            // positive angles when Y points up. For example, at 90° an offset of (1, 0) becomes
            // (0, 1).
            return new Nk(mergezX + dx * cos - dy * sin, mergezY + dx * sin + dy * cos);
        });
        return Uygula(p, secili, hedefler, $"{aciDerece:F1}° döndürüldü (merkez {mergezX:F3}; {mergezY:F3} m)");
    }

    /// <summary>Konumları verilen aralığın tam katlarına hizalar (ızgara hizası).</summary>
    public static KazikDuzenSonucu AdimaOturt(
        KazikProjeModeli p, IReadOnlyCollection<int> secili, double adimM)
    {
        if (adimM <= 1e-9)
            return new KazikDuzenSonucu(false, "Izgara aralığı sıfır veya negatif olamaz.");
        var kaziklar = SeciliKaziklar(p, secili);
        if (kaziklar.Count == 0) return new KazikDuzenSonucu(false, "Düzenlenecek kazık seçin.");
        // Math.Round uses banker's rounding by default, so halfway cases go to the even multiple.
        // With a 0.5 m step, X = 1.3 gives 2.6 → 3 → 1.5, and X = 1.25 gives 2.5 → 2 → 1.0.
        var hedefler = kaziklar.ToDictionary(d => d.No, d => new Nk(
            Math.Round(d.X / adimM) * adimM,
            Math.Round(d.Y / adimM) * adimM));
        return Uygula(p, secili, hedefler, $"{adimM:F3} m ızgaraya oturtuldu");
    }
}
