using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// İki eksenli (bileşik) yatay yük çözücüsü — kazığa rastgele yönlü bir yükte:
/// - zemin reaksiyonu yönü kazığın anlık deplasman yönünü izler (izotrop zemin); büyüklüğü P–y eğrisinden;
/// - grup p-çarpanı X ve Y eksenine ayrı uygulanır; her eksen kendi doğrusal sistemiyle çözülür.
/// </summary>
public static class IkiEksenliYanal
{
    /// <param name="pCarpaniX">X eksenindeki grup p-çarpanı (II-GR-04)</param>
    /// <param name="pCarpaniY">Y eksenindeki grup p-çarpanı (II-GR-04)</param>
    /// <param name="hxKn">X yönü yatay yük [kN]</param>
    /// <param name="hyKn">Y yönü yatay yük [kN]</param>
    /// <param name="m0xKnM">(tepeli) baş momenti Mx [kN·m]</param>
    /// <param name="m0yKnM">(tepeli) baş momenti My [kN·m]</param>
    /// <param name="basSabit">null → kazık tipinden türet</param>
    /// <param name="dugum">0 → ağ sıklığından türet</param>
    public static IkiEksenliSonuc Coz(KazikProjesi p, double hxKn, double hyKn,
        double m0xKnM = 0, double m0yKnM = 0, bool? basSabit = null, double pCarpaniX = 1d,
        double pCarpaniY = 1d, int dugum = 0)
    {
        var r = new IkiEksenliSonuc();
        var k = p.Kazik;
        if (!p.Zemin.Var || k.BoyM <= 1e-9)
        {
            r.Notlar.Add("Kazık/zemin yok — iki eksenli çözüm yapılamadı.");
            return r;
        }
        if (Math.Abs(hxKn) < 1e-9 && Math.Abs(hyKn) < 1e-9 && Math.Abs(m0xKnM) < 1e-9 && Math.Abs(m0yKnM) < 1e-9)
        {
            r.Notlar.Add("Yatay yük/moment tanımlanmamış (X ve Y bileşenleri sıfır).");
            return r;
        }
        // The upper bound has a small tolerance so that a multiplier of exactly 1 that picked up
        // rounding error is still accepted.
        if (pCarpaniX is <= 0 or > 1.0000001 || pCarpaniY is <= 0 or > 1.0000001)
        {
            r.Notlar.Add("Grup p-çarpanı 0<x≤1 aralığında olmalı.");
            return r;
        }

        r.BasSabit = basSabit ?? KazikTipiAdlari.TemeleBaglanir(k.Tip);
        // A fixed head takes its moment from the head restraint, so any applied head moments are
        // discarded.
        if (r.BasSabit && (Math.Abs(m0xKnM) > 1e-9 || Math.Abs(m0yKnM) > 1e-9))
        {
            r.Notlar.Add(OrtakDil.K("Temele bağlı kazık → başlık momenti yok sayıldı."));
            m0xKnM = 0;
            m0yKnM = 0;
        }
        // An explicit node count is raised to at least 21. Example: L=20 m, n=41 gives h=0.5 m.
        int n = dugum > 0 ? Math.Max(21, dugum) : AgSikligi.YanalDugum(k.BoyM);
        double h = k.BoyM / (n - 1);
        double ei = k.EKpa * k.AtaletM4 * p.Ayarlar.EtkinRijitlikCarpani;
        var esd = EsdegerDerinlik.Hesapla(p.Zemin, k.CapM, 0.05);

        // ilk varsayılan kx: K0 üzerinden (zemin profiline duyarlı)
        r.KotM = new double[n];
        var kx = new double[n];
        var tab = new ZeminTabakasi[n];
        var hd = new double[n];
        var sg = new double[n];
        for (int i = 0; i < n; i++)
        {
            double kot = k.UstKotM - i * h;
            r.KotM[i] = kot;
            // Levels below the last defined layer use the last layer.
            tab[i] = p.Zemin.KottakiTabaka(kot) ?? p.Zemin.Tabakalar[^1];
            hd[i] = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(p.Zemin, esd, kot));
            sg[i] = p.Zemin.EfektifGerilmeKpa(kot);
            kx[i] = PyEgrisi.K0(tab[i], hd[i], sg[i], k.CapM);
        }
        var py = new double[n];
        for (int i = 0; i < n; i++) py[i] = kx[i];

        // iteratif: X-bileşeni P_x ile, Y-bileşeni P_y ile çözülür (her eksen kendi zemin kuvvetiyle);
        // ÇARPAN EKSEN BAŞINA AYRI (PX→X, PY→Y).
        double[] yx = [], yy = [];
        for (int iter = 1; iter <= 300; iter++)
        {
            var px = new double[n];
            var pyv = new double[n];
            for (int i = 0; i < n; i++)
            {
                px[i] = pCarpaniX * py[i];
                pyv[i] = pCarpaniY * py[i];
            }
            // X deflection is driven by Hx together with My, and Y deflection by Hy together with
            // Mx, because a moment about one axis bends the pile in the other axis.
            var ex = YanalYukCozucu.CozDogrusal(ei, h, px, r.BasSabit, hxKn, m0yKnM);
            var ey = YanalYukCozucu.CozDogrusal(ei, h, pyv, r.BasSabit, hyKn, m0xKnM);
            if (ex is null || ey is null)
            {
                r.Notlar.Add("Doğrusal çözücü başarısız.");
                r.Hesaplandi = false;
                return r;
            }
            yx = ex;
            yy = ey;
            // P-y vektörü: radyal yöne kadar PyEgrisi.P uygula (zemin tepkisi yönü = deplasman yönü)
            double maksFark = 0;
            for (int i = 0; i < n; i++)
            {
                double rd = Math.Sqrt(yx[i] * yx[i] + yy[i] * yy[i]);
                // Nodes with almost no movement keep their previous stiffness and are left out of
                // the convergence check.
                if (rd < 1e-6) continue;
                // The secant stiffness P/δ comes from the resultant deflection, so both axes share
                // one stiffness per node and the reaction follows the displacement direction.
                double pEgri = PyEgrisi.P(tab[i], hd[i], sg[i], k.CapM, rd) / rd; // P/δ (≥0)
                double yeni = pEgri;
                // The change is relative, with the divisor floored at 1, so very small stiffnesses
                // are judged by absolute change.
                maksFark = Math.Max(maksFark, Math.Abs(yeni - kx[i]) / Math.Max(1, kx[i]));
                // Half-step damping. Example: 1000 and 600 give 800.
                kx[i] = 0.5 * kx[i] + 0.5 * yeni; // yakınsama: ortalama
                py[i] = kx[i];
            }
            r.Iterasyon = iter;
            // Converged when every node changes by less than 0.5%, within at most 300 passes.
            if (maksFark < 0.005) { r.Yakinsadi = true; break; }
        }
        // Without convergence the result arrays stay empty and Hesaplandi stays false.
        if (!r.Yakinsadi)
        {
            r.Notlar.Add(OrtakDil.K("İki eksenli p–y iterasyonu {0} adımda yakınsamadı.", 300));
            return r;
        }

        // sonuçlar
        r.YxM = yx;
        r.YyM = yy;
        r.Y0xM = yx[0];
        r.Y0yM = yy[0];
        r.RM = new double[n];
        r.MxKnM = new double[n];
        r.MyKnM = new double[n];
        r.MBileskeKnM = new double[n];
        for (int i = 0; i < n; i++)
            r.RM[i] = Math.Sqrt(yx[i] * yx[i] + yy[i] * yy[i]);
        // Central second difference is used only at interior nodes; the tip moment is left at
        // zero.
        for (int i = 1; i < n - 1; i++)
        {
            // Mx: Y deplasmanından; My: X deplasmanından
            r.MyKnM[i] = ei * (yx[i - 1] - 2 * yx[i] + yx[i + 1]) / (h * h);
            r.MxKnM[i] = ei * (yy[i - 1] - 2 * yy[i] + yy[i + 1]) / (h * h);
        }
        // A fixed head mirrors node 1 about the head (zero slope), which gives 2(y1−y0)/h². A free
        // head reports the applied moment.
        r.MyKnM[0] = r.BasSabit ? ei * 2 * (yx[1] - yx[0]) / (h * h) : m0yKnM;
        r.MxKnM[0] = r.BasSabit ? ei * 2 * (yy[1] - yy[0]) / (h * h) : m0xKnM;
        int maksI = 0;
        for (int i = 0; i < n; i++)
        {
            r.MBileskeKnM[i] = Math.Sqrt(r.MxKnM[i] * r.MxKnM[i] + r.MyKnM[i] * r.MyKnM[i]);
            // Strict comparison keeps the shallowest node when values tie.
            if (r.MBileskeKnM[i] > r.MBileskeKnM[maksI]) maksI = i;
        }
        r.MaksMBileskeKnM = r.MBileskeKnM[maksI];
        r.MaksMKotM = r.KotM[maksI];

        // yük doğrultusu
        double yukAci = Math.Atan2(hyKn, hxKn) * 180.0 / Math.PI;
        r.YukAciDerece = yukAci;
        r.Notlar.Add($"Yanal İki Eksenli (p–y): bas={(r.BasSabit ? "Sabit" : "Serbest")}, iter={r.Iterasyon}, " +
            $"Hx={hxKn:0.0}/Hy={hyKn:0.0} kN (R={Math.Sqrt(hxKn * hxKn + hyKn * hyKn):0.0} kN, açı {yukAci:0.0}°), " +
            $"baş yer değiştirme X={r.Y0xM * 1000:0.00} Y={r.Y0yM * 1000:0.00} mm (R={r.R0M * 1000:0.00} mm, açı {r.BasAciDerece:0.0}°).");
        r.Notlar.Add(OrtakDil.K("Maks. birleşik M = {0:0.0} kN·m (kot {1:0.00} m).", r.MaksMBileskeKnM, r.MaksMKotM));
        r.Notlar.Add(OrtakDil.K("Kazıklar ARASI etkileşim (grup etkisi) İki Eksenli çözülmez — Group Efficiency (MEM-09) verilmiştir."));
        if (Math.Abs(pCarpaniX - pCarpaniY) > 1e-9)
            r.Notlar.Add(OrtakDil.K("Eksen-bazlı p-çarpanı: PX={0:0.00} (X ekseni), PY={1:0.00} (Y ekseni) — doğrultu sapması {2:0.0}° (zemin tepkisi deplasman yönünü izler; mağdur kenar sınırlılığı skew doğurur).",
                pCarpaniX, pCarpaniY, r.DogrultuSapmasiDerece));
        else
            r.Notlar.Add(OrtakDil.K("Tek p-çarpanı uygulandı (PX=PY) — doğrultu sapması {0:0.0}°.", r.DogrultuSapmasiDerece));
        r.Hesaplandi = true;
        return r;
    }
}
