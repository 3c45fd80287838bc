/*
 * Solves lateral and axial response for every pile location of a foundation and gathers per-pile
 * results and summary notes into one CokluCozumSonucu. Coz finds each pile's load row by No and
 * builds a per-pile project copy with TipProjesi. It then runs the two-axis or single-axis lateral
 * solver and the axial settlement solver. Each solver's results go into a dictionary keyed on
 * rounded diameter, length/head-drop and load values, so piles with equal keys share one run and
 * add only once to the run counters. UygulaEksenel expands axial displacements into per-elevation
 * resistance and force, and KesmeTuretimi turns two-axis moment curves into shear.
 */
using KazikTemelleri.Proje;
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Koordinatlı çoklu kazık çözücü: her kazık için yanal (tek veya iki eksenli) ve eksenel yük çözümü yapılır.
/// Aynı tipteki (çap, boy, baş düşüşü, yük) kazıkların çözümü önbelleklenir; özet notlar üretilir.
/// </summary>
public static class CokluKazikCozumu
{
    /// <summary>
    /// Load row for one pile. A P multiplier left at 0 means the value given to Coz is used
    /// instead.
    /// </summary>
    public sealed record KazikYuku2(
        int No, // kazık No (KazikYeri.No ile eşleşir)
        double NKn,
        double HKn,
        double NServisKn,
        string Kaynak,
        double PCarpani = 0,
        string Durum = "",
        string Kombinasyon = "",
        double AciDerece = 0,
        int SiraNo = 1,
        double PCarpaniX = 0,
        double PCarpaniY = 0);

    /// <summary>
    /// Each early return yields a result holding only one note, with Hesaplandi left at its
    /// default. Cancellation noticed inside the loop also clears the piles already collected.
    /// </summary>
    public static CokluCozumSonucu Coz(
        KazikProjesi p,
        IReadOnlyList<KazikYeri> kaziklar,
        IReadOnlyList<KazikYuku2> yukler,
        double pCarpani = 1,
        bool? basSabit = null,
        double m0KnM = 0,
        double kilKalici = 0.8,
        double kayaZKritM = 0.0005,
        bool yanalKos = true,
        bool eksenelKos = true,
        bool ikiEksenli = true,
        double pCarpaniX = 0,
        double pCarpaniY = 0,
        CancellationToken belirtec = default)
    {
        var c = new CokluCozumSonucu();
        if (belirtec.IsCancellationRequested) { c.IptalEdildi = true; c.Notlar.Add("Hesap iptal edildi."); return c; }
        if (kaziklar.Count == 0) { c.Notlar.Add("Kazik yerleri (koordinatlar) girilmemis."); return c; }
        if (!p.Zemin.Var) { c.Notlar.Add("Zemin profili girilmemis - once zemin sondaj kesitini/profilini girin."); return c; }
        if (yukler.Count == 0) { c.Notlar.Add(OrtakDil.K("Kazik yuku (tasiyici) tablosu bos.")); return c; }
        double boyM = p.Kazik.BoyM;
        // OTOMATİK kopya (önbellek)
        var yanalCache = new Dictionary<(double, double, long, long, long, long), YanalSonucu>();
        var eksenelCache = new Dictionary<(double, double, long), (double[] w, double oBas, double oUc)>();
        var ikiEksenliCache = new Dictionary<(double, double, long, long, long, long), IkiEksenliSonuc>();
        foreach (var k in kaziklar)
        {
            if (belirtec.IsCancellationRequested)
            {
                c.Hesaplandi = false; c.IptalEdildi = true; c.Kaziklar.Clear();
                c.Notlar.Add("Hesap iptal edildi."); c.Notlar.Add(OrtakDil.K("Note: Kolon mantigi kaldirildi; her P:Delik ayri tip kazik.")); return c;
            }
            // A missing or non-positive location diameter falls back to the project pile diameter.
            double capM = k.CapM > 1e-9 ? k.CapM : p.Kazik.CapM;
            double etkBoyM = k.EtkinBoyM(boyM);
            double basDus = Math.Max(0, k.BasDususuM);
            // ÖNBELLEK ANAHTARI (boy + baş düşüşü)
            double anahtarBoyKot = Math.Round(etkBoyM, 4) + 10000.0 * Math.Round(basDus, 4);
            // Only the first row with a matching No is used; later rows with the same No are
            // ignored.
            var kazYuk = yukler.FirstOrDefault(u => u.No == k.No);
            var d = new KazikCozumu { No = k.No, X = k.X, Y = k.Y, CapM = capM, BoyM = etkBoyM };
            // A pile with no load row still appears in the results, carrying only this note.
            if (kazYuk is null) { d.Notlar.Add(OrtakDil.K("No {0}: bu kazik icin yuk bilgisi (N,H) bulunamadi.", k.No)); c.Kaziklar.Add(d); continue; }
            d.NKn = kazYuk.NKn; d.HKn = kazYuk.HKn; d.NServisKn = kazYuk.NServisKn; d.NKaynak = kazYuk.Kaynak;
            d.Durum = kazYuk.Durum; d.Kombinasyon = kazYuk.Kombinasyon; d.AciDerece = kazYuk.AciDerece; d.SiraNo = kazYuk.SiraNo;
            // Fallback order is row value, then argument; X and Y also fall back to the scalar,
            // e.g. row 0, argument 0, scalar 0.8 gives PCarpaniX 0.8.
            d.PCarpani = kazYuk.PCarpani > 1e-9 ? kazYuk.PCarpani : pCarpani;
            d.PCarpaniX = kazYuk.PCarpaniX > 1e-9 ? kazYuk.PCarpaniX : (pCarpaniX > 1e-9 ? pCarpaniX : d.PCarpani);
            d.PCarpaniY = kazYuk.PCarpaniY > 1e-9 ? kazYuk.PCarpaniY : (pCarpaniY > 1e-9 ? pCarpaniY : d.PCarpani);
            var tip = TipProjesi(p, capM, etkBoyM, basDus);
            if (basDus > 1e-9) d.Notlar.Add(OrtakDil.K("No {0}: kademe tipi {1} - base {2:F2} m yalitli ustte (eksenel yoldan kayma/zorlama YOK); boy {3:F2} m.", k.No, k.KademeAdi, basDus, etkBoyM));
            // YANAL ÇÖZÜM (m0 ve H varsa)
            if (yanalKos && (Math.Abs(d.HKn) + Math.Abs(m0KnM)) > 1e-9)
            {
                double alfa = d.AciDerece * Math.PI / 180;
                double HxServis = d.HKn * Math.Cos(alfa);
                double HyServis = d.HKn * Math.Sin(alfa);
                // Example: H 100 kN at 30° gives Hx 86.60 and Hy 50.00, so the two-axis path runs.
                // At 0° Hy is 0 and the single-axis path takes H directly.
                bool ikiEksenliKosu = ikiEksenli && Math.Abs(HxServis) > 1e-6 && Math.Abs(HyServis) > 1e-6;
                if (ikiEksenliKosu)
                {
                    // m0KnM and basSabit are absent from the key because they are the same for
                    // every pile in one call.
                    var anahtar = (Math.Round(capM, 4), anahtarBoyKot, (long)Math.Round(HxServis * 1000), (long)Math.Round(HyServis * 1000),
                        (long)Math.Round(d.PCarpaniX * 10000), (long)Math.Round(d.PCarpaniY * 10000));
                    if (!ikiEksenliCache.TryGetValue(anahtar, out var bs))
                    {
                        bs = IkiEksenliYanal.Coz(tip, HxServis, HyServis, 0, m0KnM, basSabit, d.PCarpaniX, d.PCarpaniY);
                        ikiEksenliCache[anahtar] = bs; c.YanalKosuAdedi++;
                    }
                    else d.Kopyalandi = true; // KESİN ÖZDEŞ anahtar - çözüm KESİN AYNI
                    // On failure the solver notes are kept and ikiEksenliKosu becomes false, so
                    // the single-axis block below runs as a fallback.
                    if (bs.Hesaplandi)
                    {
                        d.YanalVar = true; d.IkiEksenli = true; d.YanalKotM = bs.KotM; d.YM = bs.RM; d.MKnM = bs.MBileskeKnM;
                        d.YxM = bs.YxM; d.YyM = bs.YyM; d.MxzKnM = bs.MxKnM; d.MyzKnM = bs.MyKnM;
                        d.Y0M = bs.R0M; d.MaksMKnM = bs.MaksMBileskeKnM; d.OtelenmeAcisiDerece = bs.BasAciDerece;
                        // KESME: bileşke M(z) eğrisinden dM/dz ile türetilir.
                        d.VKn = KesmeTuretimi(bs.KotM, bs.MBileskeKnM);
                        d.MaksVKn = d.VKn.Length == 0 ? 0 : d.VKn.Max(Math.Abs);
                        d.Notlar.Add(OrtakDil.K("İKİ EKSENLİ yanal - yük {0:F2} kN (eksen {1:F1}°) ⇒ bileşenler Hx{2:F2}/Hy{3:F2} kN (X çarpanı {4:F2}/Y {5:F2}), |M| maks {6:F2} kN·m, baş {7:F2}° (doğrultu sapması {8:F1}°).",
                            d.HKn, d.AciDerece, HxServis, HyServis, d.PCarpaniX, d.PCarpaniY, d.MaksMKnM, d.OtelenmeAcisiDerece, bs.DogrultuSapmasiDerece));
                    }
                    else { d.Notlar.AddRange(bs.Notlar); ikiEksenliKosu = false; }
                }
                if (!ikiEksenliKosu)
                {
                    // MKappa kipinde eksenel yük (N) M-κ çözümüne ve önbellek anahtarına girer; lineer kipte 0.
                    double momentKappaKn = p.Ayarlar.CatlamisEiKipi == CatlamisEiKipi.MKappa ? d.NKn : 0;
                    var anahtar = (Math.Round(capM, 4), anahtarBoyKot, (long)Math.Round(d.HKn * 1000), (long)Math.Round(m0KnM * 1000), (long)Math.Round(d.PCarpani * 10000), (long)Math.Round(momentKappaKn * 1000));
                    if (!yanalCache.TryGetValue(anahtar, out var yj))
                    {
                        yj = YanalYukCozucu.Coz(tip, d.HKn, m0KnM, basSabit, d.PCarpani, 0, momentKappaKn);
                        yanalCache[anahtar] = yj; c.YanalKosuAdedi++;
                    }
                    else d.Kopyalandi = true; // KESİN ÖZDEŞ anahtar - çözüm KESİN AYNI
                    if (yj.Hesaplandi)
                    {
                        d.YanalVar = true; d.YanalKotM = yj.KotM; d.YM = yj.YM; d.MKnM = yj.MomentKnM; d.VKn = yj.KesmeKn;
                        d.Y0M = yj.Y0M;
                        d.MaksMKnM = yj.MaksMomentKnM;
                        d.MaksVKn = yj.KesmeKn.Length == 0 ? 0 : yj.KesmeKn.Max(Math.Abs);
                    }
                    else d.Notlar.AddRange(yj.Notlar); // çözülemediyse NEDENİYLE birlikte (varsayımla doldurma yok)
                }
            }
            // EKSENEL ÇÖZÜM (m0-bağımsız)
            if (eksenelKos && d.NKn > 1e-9)
            {
                // kilKalici and kayaZKritM are absent from the key because they are the same for
                // every pile in one call.
                var anahtar = (Math.Round(capM, 4), anahtarBoyKot, (long)Math.Round(d.NKn * 1000));
                if (!eksenelCache.TryGetValue(anahtar, out var ex))
                {
                    var (basarili, w, oBas, oUc) = EksenelYukOturma.Coz(tip, d.NKn, kilKalici, 0, kayaZKritM);
                    // A failed run is not cached, so a later pile with the same key calls the
                    // solver again.
                    if (!basarili) { d.Notlar.Add(OrtakDil.K("No {0}: eksenel çözüm başarısız (tabaka sınıfı/yük) - N={1:F0} kN.", k.No, d.NKn)); c.Kaziklar.Add(d); continue; }
                    ex = (w, oBas, oUc); eksenelCache[anahtar] = ex; c.EksenelKosuAdedi++;
                }
                // This runs for cached results too, so every pile gets its own arrays built from
                // the shared displacements.
                UygulaEksenel(d, tip, ex.w, ex.oBas, ex.oUc, kilKalici, kayaZKritM);
            }
            c.Kaziklar.Add(d);
        }
        // ÖZET: tekillik
        int yanalVar = c.Kaziklar.Count(x => x.YanalVar), eksenelVar = c.Kaziklar.Count(x => x.EksenelVar);
        // True only when more than one pile was solved and exactly one solver run served them all.
        c.YanalHepsiAyni = yanalVar > 1 && c.YanalKosuAdedi == 1;
        c.EksenelHepsiAyni = eksenelVar > 1 && c.EksenelKosuAdedi == 1;
        c.Notlar.Add(OrtakDil.K("Toplam {0} kazik; {1} yanal (coz. {2} kosu), {3} eksenel (coz. {4} kosu).", kaziklar.Count, yanalVar, c.YanalKosuAdedi, eksenelVar, c.EksenelKosuAdedi));
        if (c.YanalHepsiAyni) c.Notlar.Add(OrtakDil.K("Tüm kazıklar AYNI boy+zemin profili+servis yükü+yanal yükünde ⇒ çözüm özdeş (önbellek)."));
        if (c.EksenelHepsiAyni) c.Notlar.Add(OrtakDil.K("Tüm kazıklar AYNI boy+zemin profili+servis yükünde ⇒ eksenel çözüm özdeş (önbellek)."));
        else if (eksenelVar > 1)
        {
            // Head settlement spread over piles with axial results, reported in millimetres.
            double minW = c.Kaziklar.Where(x => x.EksenelVar).Min(x => x.OturmaBasM), maxW = c.Kaziklar.Where(x => x.EksenelVar).Max(x => x.OturmaBasM);
            c.Notlar.Add(OrtakDil.K("Eksenel oturma en düşük {0:F2} mm / en yüksek {1:F2} mm (fark {2:F2} mm).", minW * 1000, maxW * 1000, (maxW - minW) * 1000));
        }
        // Succeeds if at least one pile received a lateral or axial solution.
        c.Hesaplandi = yanalVar > 0 || eksenelVar > 0;
        if (!c.Hesaplandi) c.Notlar.Add("Note: Uygun kumeler belirsiz kalacak kapasite kuma erozide [0.1 cu/Nkr-1.7 cu/Nkr) - SKS <2.03.f> / Tablo C.1 satir D.");
        return c;
    }


    /// <summary>
    /// Kazık tipi projesi: zemin, katsayılar, DTS ve ayarlar aynı kalır; kazık çap + uygulanan boy
    /// (+ baş düşüşü) ile kopyalanır.
    /// </summary>
    public static KazikProjesi TipProjesi(KazikProjesi p, double capM, double boyM, double basDususuM = 0)
    {
        // Only Kazik is replaced, by TipKopyasi with the given diameter, length and head drop; the
        // other members are assigned from p as they are.
        return new KazikProjesi
        {
            Ad = p.Ad,
            Zemin = p.Zemin,
            Katsayilar = p.Katsayilar,
            Dts = p.Dts,
            GrupAdet = p.GrupAdet,
            GrupAralikM = p.GrupAralikM,
            Ayarlar = p.Ayarlar,
            Kazik = p.Kazik.TipKopyasi(capM, boyM, basDususuM),
        };
    }


    /// <summary>M(z) eğrisinden her kotta merkezi fark ile kesme V = dM/dz türetir.</summary>
    private static double[] KesmeTuretimi(double[] kotM, double[] mKnM)
    {
        // With fewer than two points or mismatched lengths the result is empty, which makes
        // MaksVKn 0.
        if (kotM.Length < 2 || mKnM.Length != kotM.Length) return Array.Empty<double>();
        var v = new double[mKnM.Length];
        for (int i = 0; i < mKnM.Length; i++)
        {
            // Interior points use central differences and the ends use one-sided ones, e.g.
            // elevations 0,-1,-2 and M 0,10,30 give -10, -15, -20.
            int ip = Math.Max(0, i - 1), ik = Math.Min(mKnM.Length - 1, i + 1);
            double dz = kotM[ik] - kotM[ip];
            // Zero spacing gives 0 instead of a division by zero.
            v[i] = Math.Abs(dz) < 1e-12 ? 0 : (mKnM[ik] - mKnM[ip]) / dz;
        }
        return v;
    }

    /// <summary>Eksenel çözüm sonucunu (w, uç/çevre yükü) kazık sonucuna yazar; t-z mobilizasyonu ve N(z) hesaplanır.</summary>
    private static void UygulaEksenel(KazikCozumu c, KazikProjesi p, double[] w, double oBas, double oUc, double kilKalici, double kayaZKritM)
    {
        var k = p.Kazik;
        int seg = w.Length;            // n = kot sayısı (m=n−1)
        int m = seg - 1;
        // With fewer than two displacement points nothing is written and EksenelVar stays false.
        if (m < 1) return;
        // Elevations are evenly spaced, e.g. 20 m with 21 points gives 1 m.
        double le = k.BoyM / m;
        double ea = k.EaKn;
        c.EksenelVar = true; c.WM = w; c.OturmaBasM = w[0]; c.OturmaUcM = w[^1];
        c.UcYukuKn = oBas;
        c.CevreYukuKn = oUc;
        c.EksenelKotM = new double[seg];
        c.TKapKn = new double[seg]; c.TKn = new double[seg]; c.Mobilizasyon = new double[seg];
        for (int i = 0; i < seg; i++)
        {
            // Node i lies i spacings below the top elevation.
            double kot = k.UstKotM - i * le;
            c.EksenelKotM[i] = kot;
            // The layer is read just above each node, and never above the top, so the top node
            // uses the first layer below the pile top.
            var ta = p.Zemin.KottakiTabaka(Math.Min(kot - 1e-6, k.UstKotM - 1e-6)); // üste yaklaşan taraf tabaka
            // Nodes with no layer or with negative skin friction keep zero capacity and
            // mobilization.
            if (ta == null || ta.NegatifSurtunme) continue;
            // End nodes carry half a segment, so the tributary lengths add up to the full pile
            // length.
            double seglenBoy = (i == 0 || i == m) ? le / 2 : le;
            double fs = DuseyKapasite.TabakaFs(p, ta, kot).Item1;
            c.TKapKn[i] = fs * k.CevreM * seglenBoy;
            if (c.TKapKn[i] <= 1e-12) continue;
            // Displacement is floored at 1e-9 so the t-z ratio never receives zero or negative
            // movement.
            double wi = Math.Max(1e-9, w[i]);
            double oran = TzQz.Oran(ta, wi, k.CapM, kilKalici, kayaZKritM);
            c.TKn[i] = c.TKapKn[i] * oran;
            c.Mobilizasyon[i] = oran;
        }
        c.NzKn = new double[m];
        // Axial force per segment comes from the shortening between adjacent nodes, e.g. EA 1e7
        // kN, difference 0.0001 m and spacing 1 m give 1000 kN.
        for (int i = 0; i < m; i++) c.NzKn[i] = ea * (w[i] - w[i + 1]) / le;
        // The tip layer is read 0.01 m above the bottom elevation.
        var ucTab = p.Zemin.KottakiTabaka(k.AltKotM + 0.01);
        double qbU = DuseyKapasite.Hesapla(p, 0).QuKn;
        // Base mobilization is computed only when the base capacity is positive, treating the tip
        // as rock when that layer is rock class.
        c.UcMobilizasyon = qbU > 1e-9 ? TzQz.UcOranZ(Math.Max(1e-9, w[^1]), k.CapM, ucTab?.Sinif == ZeminSinifi.Kaya, double.NaN) : 0;
    }


}
