/*
 * Maps points from a plan drawing into TM3 Y/X coordinates with a unit-scale, rotation and
 * translation transform, then writes them into a project. VaziyetDonusumu.Kur builds the transform
 * from up to two reference corners. The rotation comes from the angle between the drawing vector
 * and the TM3 vector, and the offsets are solved so that the first corner lands exactly on its TM3
 * value. VaziyetAktarimi.Uygula copies the transform's warnings and converts the parcel and
 * building outlines into named plan corners. It then computes their areas and overwrites the
 * coordinates of the boreholes it finds by name. Problems are collected as warning strings rather
 * than stopping the transfer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VeriRaporu.Hesap;

/// <summary>Plan çiziminden TM3 (Y/X) eşlemesi: <c>XYZ = Cos·(u·ölçek) − Sin·(v·ölçek) + OtelemY , Sin·(u·ölçek) + Cos·(v·ölçek) + OtelemX</c>.</summary>
public sealed class VaziyetDonusumu
{
    /// <summary>Referans köşe yokken ve TM3 uyumlu değilken uygulanan yerel mod uyarısı.</summary>
    public const string YerelUyarisi = "Referans köşe yok ve çizim TM3 değil: koordinatlar YEREL (plan) koordinatı olarak alındı. Vaziyet planı, mesafeler ve kesit çizilir; TM3/WGS84 gerektiren çıktılar (harita, koordinatlı DXF/AGS) için bir köşenin TM3 Y/X'ini girip yeniden uygulayın.";

    /// <summary>Çizim biriminin metreye çarpanı (<see cref="DuzlemAlanlari.BirimMetreCarpani"/>).</summary>
    public double BirimM { get; init; } = 1;
    /// <summary>
    /// Cos = 1 and Sin = 0 by default give an identity rotation, so an unreferenced transform with
    /// zero offsets only multiplies by BirimM.
    /// </summary>
    public double Cos { get; init; } = 1;
    public double Sin { get; init; }
    public double OtelemeY { get; init; }
    public double OtelemeX { get; init; }
    /// <summary>Plan yönünün Kuzey-Saat yönü birim çizimdeki açısı (derece; başvuru amaçlı).</summary>
    public double DonmeDerece => Math.Atan2(Sin, Cos) * 180 / Math.PI;
    /// <summary>Referans köşelere göre kuruldu mu.</summary>
    public bool Referansli { get; init; }
    /// <summary>Kurma aşamasında üretilen uyarılar.</summary>
    public List<string> Uyarilar { get; } = new();

    /// <summary>Çizim noktasını TM3 Y/X'e çevirir.</summary>
    public (double Y, double X) Uygula(double cizimX, double cizimY)
    {
        // Unit scaling happens before rotation, so the rotation and offsets always work in metres.
        var u = cizimX * BirimM;
        var v = cizimY * BirimM;
        return (Cos * u - Sin * v + OtelemeY, Sin * u + Cos * v + OtelemeX);
    }

    /// <summary>İki referans köşeden dönüşüm kurar (ölçek=1, dönme açısı iki çizim noktasının TM3 vektörlerinden çıkarılır, otelemeler birinci köşeden gelir). Köşe yoksa birim Kurulsuz dönüşüm döner.</summary>
    public static VaziyetDonusumu Kur(double birimM, VaziyetReferansi? r1, VaziyetReferansi? r2)
    {
        // With no first corner the result has Referansli false, zero offsets and an empty warning
        // list.
        if (r1 is null)
            return new VaziyetDonusumu { BirimM = birimM };

        double cos = 1, sin = 0;
        var uyarilar = new List<string>();
        if (r2 is not null)
        {
            var cdx = (r2.CizimX - r1.CizimX) * birimM;
            var cdy = (r2.CizimY - r1.CizimY) * birimM;
            // The TM3 Y difference is paired with the drawing X difference, so drawing horizontal
            // corresponds to TM3 Y before any rotation.
            var tdx = r2.Y - r1.Y;
            var tdy = r2.X - r1.X;
            var cuzunluk = Math.Sqrt(cdx * cdx + cdy * cdy);
            var tuzunluk = Math.Sqrt(tdx * tdx + tdy * tdy);
            // A length under 1e-9 m means the two points coincide, so no angle can be taken and
            // the rotation stays identity.
            if (cuzunluk < 1e-9 || tuzunluk < 1e-9)
                uyarilar.Add("Referans köşe çözümünde iki nokta (çizim veya TM3) aynı görünüyor; yalnız otelemeyle devam edildi (dönme/ölçek uygulanmadı).");
            else
            {
                // Example: drawing vector (10, 0) and TM3 vector (Y 0, X 10) give fark = π/2, cos
                // 0 and sin 1, so drawing point u = 10, v = 0 moves by Y 0 and X 10.
                var fark = Math.Atan2(tdy, tdx) - Math.Atan2(cdy, cdx);
                cos = Math.Cos(fark);
                sin = Math.Sin(fark);
                var oran = tuzunluk / cuzunluk;
                // The length ratio only produces a warning above a 0.5% difference and is never
                // applied as a scale.
                if (Math.Abs(oran - 1) > 0.005)
                    uyarilar.Add(string.Format(CultureInfo.InvariantCulture, "Çizim ölçeği TM3'e göre fark ediyor (çizim mesafesi {0:F1} m, TM3 {1:F1} m, oran {2:F3}); ölçek 1 kabul edildi — çizimin birimi/ölçeğini kontrol edin (güvenli çalışma için TM3 konumu çizimin gerçek ölçeğinde olmalı).", cuzunluk, tuzunluk, oran));
            }
        }
        else
            uyarilar.Add("Yalnız bir referans nokta var: yön ve birim ölçeği varsayıldı; yönden sapan veya gerçek uzunlukları farklı çizimlerde konum KAYABİLİR.");

        // The offsets are chosen so that Uygula(r1.CizimX, r1.CizimY) returns exactly (r1.Y,
        // r1.X).
        var u0 = r1.CizimX * birimM;
        var v0 = r1.CizimY * birimM;
        var d = new VaziyetDonusumu
        {
            BirimM = birimM,
            Cos = cos,
            Sin = sin,
            Referansli = true,
            OtelemeY = r1.Y - (cos * u0 - sin * v0),
            OtelemeX = r1.X - (sin * u0 + cos * v0),
        };
        // Uyarilar is get-only, so the collected warnings are added after construction.
        d.Uyarilar.AddRange(uyarilar);
        return d;
    }

    /// <summary>Dönüşüm referanslı mı, değilse çizim noktaları TM3 için makul mü?</summary>
    public bool CizimTm3mu(IEnumerable<(double X, double Y)> noktalar)
        => Referansli || noktalar.All(p => Tm3.Makul(p.X * BirimM, p.Y * BirimM));
}

/// <summary>Plan geometrisini kurulmuş dönüşümle modele taşıyan ince uygulama katmanı.</summary>
public static class VaziyetAktarimi
{
    /// <summary>Aktarım toplu sonucu.</summary>
    public sealed record Sonuc(
        int ParselKose,
        int YapiKose,
        int SondajSayisi,
        double ParselAlanM2,
        double YapiAlanM2,
        List<string> Uyarilar);

    /// <summary>Çizim alanlarını köşe listelerine ve tanımlı sondajları TM3'e çevirip projeye yazar.</summary>
    public static Sonuc Uygula(
        Model.VeriRaporuProjesi proje,
        VaziyetDonusumu d,
        DxfAlan? arsa,
        DxfAlan? yapi,
        IReadOnlyList<(string Ad, double X, double Y)> sondajNoktalari)
    {
        // Starts from a copy, so warnings added here do not change d.Uyarilar.
        var uyarilar = new List<string>(d.Uyarilar);
        var hepsi = (arsa?.Noktalar ?? Array.Empty<(double X, double Y)>())
            .Concat(yapi?.Noktalar ?? Array.Empty<(double X, double Y)>())
            .Concat(sondajNoktalari.Select(q => (q.X, q.Y)))
            .ToList();
        // This check only adds a warning, and it is skipped when there are no points at all.
        if (hepsi.Count > 0 && !d.CizimTm3mu(hepsi))
            uyarilar.Add("Çizim TM3 parametreleriyle matematiksel TM3'ün dışında kalıyor. Dorudan kopyalama yapılmadı; referans köşeler veya proje içi TM3 modeli üzerinden ters kalibrasyon gerekir.");

        var p = proje.Vaziyet;
        var k = CultureInfo.InvariantCulture;
        // A null outline leaves the project's existing corner list untouched.
        if (arsa is not null)
            p.ParselKoseleri = ToPlan(arsa, "K");
        if (yapi is not null)
            p.YapiKoseleri = ToPlan(yapi, "Y");

        // The area is computed from the stored corners, which are already rounded to 2 decimals,
        // and is 0 when the outline is missing.
        var parselAlan = arsa is null ? 0 : VaziyetHesabi.Alan(VaziyetHesabi.Noktalar(p.ParselKoseleri));
        var yapiAlan = yapi is null ? 0 : VaziyetHesabi.Alan(VaziyetHesabi.Noktalar(p.YapiKoseleri));
        // The two areas are compared only when both outlines were supplied.
        if (arsa is not null && yapi is not null && yapiAlan > parselAlan)
            uyarilar.Add("Yapı alanı parsel alanından büyük okundu; ölçek/birim kontrol edilmeli (güvenlik için parsel sınırı geniş varsayılmalıdır).");

        var sayac = 0;
        foreach (var (ad, x, y) in sondajNoktalari)
        {
            // Boreholes are matched by name. Unknown names are skipped with a warning and do not
            // increase sayac.
            var sondaj = proje.SondajBul(ad);
            if (sondaj is null)
            {
                uyarilar.Add("Çizimden gelen nokta var ama projede tanımlı olmayan sondaj atlandı: " + ad);
                continue;
            }

            var (ty, tx) = d.Uygula(x, y);
            // Coordinates are stored as invariant-culture strings with exactly two decimals, so
            // the decimal separator is always a dot.
            sondaj.Y = Math.Round(ty, 2).ToString("F2", k);
            sondaj.X = Math.Round(tx, 2).ToString("F2", k);
            sayac++;
        }

        // Corner counts are 0 for a missing outline, and sayac counts only the boreholes that were
        // updated.
        return new Sonuc(arsa == null ? 0 : p.ParselKoseleri.Count, yapi == null ? 0 : p.YapiKoseleri.Count, sayac, parselAlan, yapiAlan, uyarilar);

        // The local function captures d. Names are the prefix plus a 1-based index, for example
        // K1, K2 for the parcel and Y1 for the building.
        List<Model.PlanNoktasi> ToPlan(DxfAlan alan, string onEk)
            => alan.Noktalar.Select((q, i) =>
            {
                var (planY, planX) = d.Uygula(q.X, q.Y);
                return new Model.PlanNoktasi { Ad = onEk + (i + 1), Y = Math.Round(planY, 2), X = Math.Round(planX, 2) };
            }).ToList();
    }
}

/// <summary>Bir plan konumu: TM3 Y/X ve kaynağı.</summary>
public readonly record struct PlanKonumu(double Y, double X, string Kaynak);
