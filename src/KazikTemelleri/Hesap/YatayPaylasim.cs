/*
 * Sums one combination's stored section loads into Vx, Vy and a torsion about the pile-group
 * centroid, and can move a share of the shear to the raft base. The rest is split over the piles,
 * either by row P-multipliers or equally. When P-multipliers are used, the centre and torsion are
 * recomputed about the weighted centre. Torsion is checked against |ΣV| times the farthest pile
 * distance, and outside earthquake combinations the settings can flag or zero it. Each pile gets a
 * direct share plus a torsional share of w·T·distance/Σw·d², and notes record each decision.
 */
using System.Text.RegularExpressions;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Kopru;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Grubun atılan üst yapı kesitlerindeki Vx / Vy / tork yüklerini grup merkezine
/// indirger, mümkünse rijitlik katsayıları, yoksa eşit paylar üzerinden kazıklara dağıtır.
/// </summary>
public static class YatayPaylasim
{
  /// <summary>
  /// Returns true when the name contains uppercase DEPREM with no lowercase letter (ASCII or the
  /// listed Turkish ones) directly before or after it. The match is case-sensitive, so "G+Q+DEPREM"
  /// matches but "deprem" and "xDEPREM" do not. Null or blank names give false.
  /// </summary>
  public static bool DepremVar(string ad)
  {
    if (string.IsNullOrWhiteSpace(ad)) return false;
    return Regex.IsMatch(ad, @"(?<![a-zğüşöçı])DEPREM(?![a-zğüşöçı])",
      RegexOptions.CultureInvariant);
  }

  public static YatayPaySonucu Dagit(KazikProjeModeli m, string kombinasyon)
  {
    var s = new YatayPaySonucu { Kombinasyon = kombinasyon };
    // With no piles there is nothing to average or divide by, so the method returns before
    // Hesaplandi is set to true.
    if (m.Kaziklar.Count == 0)
    {
      s.Notlar.Add("Önce kazık planı girilmelidir.");
      return s;
    }
    var yukler = m.KombinasyonYuku(kombinasyon);
    if (yukler.Count == 0)
    {
      s.Notlar.Add(OrtakDil.K("'{0}' kombinasyonunda kayıtlı kesit yükü bulunmadı.", kombinasyon));
      return s;
    }

    int n = m.Kaziklar.Count;
    double xOrt = m.Kaziklar.Average(d => d.X);
    double yOrt = m.Kaziklar.Average(d => d.Y);

    // Grup merkezine indirgeme: atılan tork = üst yapının grup merkezine göre olan momenti.
    double sumVx = 0, sumVy = 0, tork = 0;
    foreach (var ky in yukler)
    {
      var el = m.ElemanBul(ky.Eleman);
      sumVx += ky.VxKn;
      sumVy += ky.VyKn;
      tork += ky.TKnM;
      // A shear acting at an element offset from the centroid adds the moment Vy·dx − Vx·dy.
      // Elements that are not found add only their own torque.
      if (el != null) tork += ky.VyKn * (el.XM - xOrt) - ky.VxKn * (el.YM - yOrt);
    }

    // Radye tabanı boyunca yan sürtünme: atılan yatay yükün belli bir bölümü
    // taban sürtünmesiyle taşınır kabul edilir. O bölüm kazıklara dağıtılacak
    // toplamdan düşülür.
    double pak = Math.Max(0, Math.Min(0.5, m.Ayarlar.RadyeTabaniSurtunmeOrani));
    // The ratio is clamped to [0, 0.5]; for example, a setting of 0.7 becomes 0.5. With Vx=100 kN
    // and Vy=0, the base then takes 50 kN and 50 kN goes to the piles.
    s.SurtunmePayiAcik = pak > 1e-9;
    double buyukluk = Math.Sqrt(sumVx * sumVx + sumVy * sumVy);
    if (s.SurtunmePayiAcik && buyukluk > 1e-9)
    {
      double sumN = yukler.Sum(y => Math.Max(0, y.NKn));
      // The tanδ·ΣN ceiling counts only positive axial loads. It is only reported: the shear is
      // reduced by the full share even when that share exceeds the ceiling.
      double ust = m.Ayarlar.RadyeTabanTanDelta * sumN;
      s.SurtunmeUstSiniriKn = ust;
      double tab = pak * buyukluk;
      s.TabanaVerilenKn = tab;
      sumVx *= 1 - pak;
      sumVy *= 1 - pak;
      s.Notlar.Add(
        $"Radye tabanı yan sürtünmesi açık: atılan yatay yükün %{pak * 100:F0} payı (yaklaşık {tab:F1} kN) topuk sürtünmesiyle taşınıyor kabul edildi; kazıklara yalnız kalan {buyukluk - tab:F1} kN dağıtıldı."
        + " Sürtünme üst sınırı (tanδ · ΣN): "
        + $"{m.Ayarlar.RadyeTabanTanDelta:F2} · {sumN:F1} kN = {ust:F1} kN"
        + ". "
        + (!(tab > ust)
          ? $"Taşınan pay bu sınırın %{tab / Math.Max(1e-9, ust) * 100:F1} kadarıdır"
          : "Taşınan pay bu sınırı aşıyor")
        + ".");
      s.Notlar.Add(OrtakDil.K("Radye tabanı sürtünme payı en çok %50 ile sınırlandırılır."));
      if (s.DepremliKombinasyon || DepremVar(kombinasyon))
        s.Notlar.Add(OrtakDil.K("Deprem kombinasyonunda radye tabanı yan sürtünmesinin çevreleyici zemin sınırlarıyla birleşik katkısı görsel kontrol gerektirir."));
    }

    s.SigmaVxKn = sumVx;
    s.SigmaVyKn = sumVy;
    s.BurulmaKnM = tork;
    // The loading angle is taken from the shears after the friction reduction, and it drives the
    // row ordering below.
    double aci = GrupOtomatik.Aci(sumVx, sumVy);
    s.YuklemeAcisi = aci;

    var rijitligeGoreP = new Dictionary<int, double>();
    var siralarRijitlikDagilimSirasina = new Dictionary<int, int>();
    double t = m.Kazik.CapM;
    // Row multipliers are requested only when both the pile diameter and the remaining shear are
    // non-zero.
    if (t > 1e-9 && Math.Abs(sumVx) + Math.Abs(sumVy) > 1e-9)
    {
      var rijitlikAyar = GrupOtomatik.SiralarDogrultuda(m.Kaziklar, t, aci, false, null);
      foreach (var sRij in rijitlikAyar)
      {
        // Multipliers at or below 1e-6 are replaced by 1.0, so no pile gets a zero or negative
        // weight.
        rijitligeGoreP[sRij.No] = sRij.PCarpani > 1e-6 ? sRij.PCarpani : 1.0;
        siralarRijitlikDagilimSirasina[sRij.No] = sRij.Sira;
      }
    }
    // Weighting is used only if every pile received a multiplier and at least one differs from 1,
    // since all-1 factors are the same as equal shares.
    s.RijitligeGoreDagitildi = rijitligeGoreP.Count == m.Kaziklar.Count
      && rijitligeGoreP.Count > 0
      && rijitligeGoreP.Values.Any(d => Math.Abs(d - 1.0) > 1e-9);

    // P-indirgeme sonrası rijitlik-ağırlıklı yük-payı katsayısı.
    double rijitlikToplami = m.Kaziklar.Sum(d => (rijitligeGoreP.TryGetValue(d.No, out var p) ? p : 1.0));
    // Guards the divisions below by falling back to the pile count and equal shares.
    if (rijitlikToplami <= 1e-9)
    {
      rijitlikToplami = n;
      s.RijitligeGoreDagitildi = false;
    }

    double xMer = xOrt, yMer = yOrt;
    if (s.RijitligeGoreDagitildi)
    {
      // Weighted centre example: piles at x=0 and x=2 with weights 1 and 0.5 give xMer = (0 +
      // 1)/1.5 ≈ 0.67 m.
      xMer = m.Kaziklar.Sum(d => (rijitligeGoreP.TryGetValue(d.No, out var p) ? p : 1.0) * d.X) / rijitlikToplami;
      yMer = m.Kaziklar.Sum(d => (rijitligeGoreP.TryGetValue(d.No, out var p) ? p : 1.0) * d.Y) / rijitlikToplami;

      // Burulma rijitlik-ağırlıklı merkeze göre yeniden hesaplanır.
      tork = 0;
      foreach (var ky in yukler)
      {
        var el = m.ElemanBul(ky.Eleman);
        tork += ky.TKnM;
        if (el != null) tork += ky.VyKn * (el.XM - xMer) - ky.VxKn * (el.YM - yMer);
      }
      s.BurulmaKnM = tork;
    }
    s.RijitlikMerkeziXM = xMer;
    s.RijitlikMerkeziYM = yMer;

    // Burulma üst sınırı: |ΣV| × merkeze en büyük kazık uzaklığı.
    s.DepremliKombinasyon = DepremVar(kombinasyon);
    // The distance is measured from whichever centre is in use, weighted or plain.
    double maxUzaklik = 0;
    foreach (var d in m.Kaziklar)
    {
      double dx = d.X - xMer, dy = d.Y - yMer;
      maxUzaklik = Math.Max(maxUzaklik, Math.Sqrt(dx * dx + dy * dy));
    }
    // This bound uses the full shears before base friction, like the torsion it is compared with.
    double burulmaUstSiniri = buyukluk * maxUzaklik;
    s.BurulmaUstSiniriKnM = burulmaUstSiniri;
    // Depremsiz kombinasyonda atılan burulma, üst sınırın ayardaki eşik katıyla
    // belirlenen değeri aşıyorsa tutarsız sayılır; ayar açıksa sıfırlanır.
    if (!s.DepremliKombinasyon)
    {
      // The threshold never drops below 1 kN·m, so small geometric bounds do not flag tiny
      // torsions. A negative setting counts as 0.
      double esik = Math.Max(1, burulmaUstSiniri * Math.Max(0, m.Ayarlar.DuseyBurulmaEsigi));
      if (Math.Abs(tork) > esik)
      {
        s.BurulmaTutarsiz = true;
        s.AtilanBurulmaKnM = tork;
        // Zeroing clears both the local torsion used for distribution and the reported BurulmaKnM,
        // while AtilanBurulmaKnM keeps the value as thrown.
        if (m.Ayarlar.DuseydeBurulmayiSifirla)
        {
          tork = 0;
          s.BurulmaKnM = 0;
          s.Notlar.Add(OrtakDil.K(
            "{0}: atılan burulma {1:F0} kN·m; grup geometrisinden doğan üst sınırın (±{2:F0} kN·m) %{3:F0} katı — düzlem projeksiyonlarında aşırı burulma aktarıldığı anlaşıldı. Düşey (statik/sürekli) hesapta burulmanın kazık zemin sınırlarına etkisi sıfırlandı; P-çarpanları ve Yük/Kapasite (eksenel dağılım) akışına aynen aktarıldı. Yük/Kapasite sayfasındaki kart, asıl atılan değeri ayrı gösterir.",
            kombinasyon, s.AtilanBurulmaKnM, burulmaUstSiniri,
            burulmaUstSiniri > 1e-9 ? Math.Abs(s.AtilanBurulmaKnM) / burulmaUstSiniri * 100 : 0));
        }
        else
        {
          s.Notlar.Add(OrtakDil.K(
            "{0}: atılan burulma {1:F0} kN·m, grup geometrisinden doğan üst sınırı belirgin aşıyor — gerçek kaynaktır; P-çarpanları ve zemin sınırları çalıştırıldı, lütfen üst yapı düşey kesitini gözden geçirin.",
            kombinasyon, tork));
        }
      }
    }
    else if (burulmaUstSiniri > 1e-9 && Math.Abs(tork) > burulmaUstSiniri * 1.5)
    {
      // In earthquake combinations torsion is never zeroed; only a note is added once it passes
      // 1.5 times the bound.
      s.Notlar.Add(OrtakDil.K(
        "{0} kN·m: burulma, grup merkezi yükünün çok belirgin bir çarpanı (merkez uzağına bağlı üst sınırın %150'si). Dinamik H-katsayı deprem moduyla ek onay gerekli.",
        tork, burulmaUstSiniri));
    }

    // Rijitlik-Ağırlıklı merkeze göre Σ(w·dist²)
    double jIl = 0;
    foreach (var d in m.Kaziklar)
    {
      double dx = d.X - xMer, dy = d.Y - yMer;
      jIl += (rijitligeGoreP.TryGetValue(d.No, out var p) ? p : 1.0) * (dx * dx + dy * dy);
    }
    s.JM2 = jIl;
    // Below 1e-6·max(1,n) the piles sit practically on the centre, and dividing by jIl would
    // inflate the torsional shares.
    s.BurulmaDagitildi = jIl > 1e-6 * Math.Max(1, n);

    foreach (var d in m.Kaziklar)
    {
      double w = (rijitligeGoreP.TryGetValue(d.No, out var p) ? p : 1.0);
      double dx = d.X - xMer, dy = d.Y - yMer;
      // Direct share example: with four equal piles and ΣVx=100 kN, each pile gets 25 kN.
      double katsayi = w / rijitlikToplami;
      double vx = sumVx * katsayi;
      double vy = sumVy * katsayi;
      if (s.BurulmaDagitildi && Math.Abs(tork) > 1e-9)
      {
        // Torsional share example: piles at x=±1 m with w=1, T=10 kN·m and jIl=2 m² get Vy=+5 kN
        // and −5 kN, which together give back the 10 kN·m.
        vx += -w * tork * dy / jIl;
        vy += +w * tork * dx / jIl;
      }
      s.Kaziklar.Add(new YatayPayKaydi
      {
        No = d.No, X = d.X, Y = d.Y, VxKn = vx, VyKn = vy, YayOrani = w,
        SiraNo = siralarRijitlikDagilimSirasina.TryGetValue(d.No, out var sira) ? sira : 1
      });
    }
    s.Hesaplandi = true;

    s.Notlar.Add(OrtakDil.K(
      "{0}: grup merkezine indirgenmiş üst yapı atış yükleri: Vx={1:F1} kN, Vy={2:F1} kN, √(Vx²+Vy²)={3:F1} kN.",
      kombinasyon, sumVx, sumVy, s.SigmaVKn));
    if (!s.BurulmaDagitildi)
      s.Notlar.Add(OrtakDil.K(
        "Kazıklar merkeze çok yakın (Σw·d²={0:F2} m²): burulmadan gelen {1:F1} kN·m ek yatay yük dağıtılmadı.",
        jIl, tork));
    else if (Math.Abs(tork) > 1e-9)
      s.Notlar.Add(OrtakDil.K(
        "Burulmadan ek yatay yük kazıklara dağıtıldı: T={0:F1} kN·m, Σw·d²={1:F2} m².",
        tork, jIl));

    if (s.RijitligeGoreDagitildi)
    {
      // Row 1 is reported as the front row and higher rows as rear rows. Either group may be
      // empty, so an average is taken only when the group has members.
      var dusenler = s.Kaziklar.Where(k => k.SiraNo == 1).ToList();
      var varsayilan = s.Kaziklar.Where(k => k.SiraNo > 1).ToList();
      s.Notlar.Add(
        $"Rijitlik-ağırlıklı dağıtıldı: yükleme açısı {aci:F1}. "
        + $"P aralığı: {s.Kaziklar.Min(k => k.YayOrani):F2}–{s.Kaziklar.Max(k => k.YayOrani):F2}. "
        + (dusenler.Count <= 0
          ? "Ön sırada kazık yok. "
          : $"Ön sıra: {dusenler.Count} kazık (ortalama H={dusenler.Average(k => k.HKn):F0} kN). ")
        + (varsayilan.Count <= 0
          ? ""
          : $"Arka sıralar: {varsayilan.Count} kazık (ortalama H={varsayilan.Average(k => k.HKn):F0} kN). ")
        + $"Kazık başına ortalama yatay yük: {s.SigmaVKn / n:F0} kN. "
        + "Burulma rijitlik merkezine göre dağıtıldı; "
        + $"rijitlik merkezi: ({xMer:F2} m, {yMer:F2} m).");
    }
    else
    {
      s.Notlar.Add(OrtakDil.K(
        "P-çarpanları uygulanmadı; her kazığa eşit yük payı verildi."));
    }
    s.Notlar.Add(OrtakDil.K("Dikme planındaki üst yapı ağırlık merkezi GRUP MERKEZİ referans olarak kabul edildi."));

    return s;
  }
}
