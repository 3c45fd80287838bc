/*
 * Drives the analysis tab's single and batch runs and fills its load inputs. A(int, bool)
 * dispatches one section by number. HepsiniRaporla runs every displayed section in one pass: it
 * gives notSatirlari a list, which switches the A(string, IEnumerable) sink into collect mode,
 * then prints a numbered summary above the gathered detail. When a report reaches the sink while
 * the bound plan's AnalizKostu flag is false, the sink sets the flag and raises AnalizKostu.
 * YukGirdileriniDoldur seeds the load boxes from the envelope or raft result that the chosen
 * lateral method reads, and the negative skin friction helpers push form values into the project
 * before recomputing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    /// <summary>
    /// Subscribers are stored in the sonrakiEylem delegate field, which the string overload of A
    /// invokes when a plan first gets a report.
    /// </summary>
    public event Action? AnalizKostu
    {
        add => sonrakiEylem += value;
        remove => sonrakiEylem -= value;
    }

    /// <summary>
    /// Report sink for one section. During a batch run (notSatirlari not null) the title goes to the summary
    /// list ozetBasliklari and the lines to notSatirlari. Otherwise both are written straight to w and bnq.
    /// </summary>
    private void A(string baslik, IEnumerable<string> satirlar)
    {
        // The event fires only when the plan's AnalizKostu flag changes from false to true, so
        // later reports on the same plan stay silent while the flag stays true.
        if (bagliPlan is not null && !bagliPlan.AnalizKostu)
        {
            // The flag is set before the invoke, so a handler that produces another report does
            // not raise the event a second time.
            bagliPlan.AnalizKostu = true;
            sonrakiEylem?.Invoke();
        }

        if (notSatirlari is not null)
        {
            ozetBasliklari.Add(baslik);
            notSatirlari.AddRange(satirlar);
        }
        else
        {
            raporBasligi.Text = baslik;
            raporKutusu.Text = string.Join(Environment.NewLine, satirlar);
        }
    }

    private void HepsiniRaporla()
    {
        // With no plan bound, the text box is left untouched.
        if (bagliPlan is null)
        {
            return;
        }

        Tazele();
        // A non-null notSatirlari puts the string overload of A into collect mode for the whole loop.
        notSatirlari = [];
        ozetBasliklari.Clear();
        // yanalSonuc is reset here, so YpEgrileriniCiz() at the end runs only if a section in this batch set it again.
        yanalSonuc = null;
        // The ground-state notes head the detail of every batch, before any section runs.
        var durum = bagliPlan.Proje.DurumZemini();
        notSatirlari.Add(new string('━', 64));
        notSatirlari.Add($"  🧱  {"DURUM ZEMİNİ (AB~Eldesal/Klasik/Xua/kısmi-emniyet için)"}");
        notSatirlari.Add(new string('━', 64));
        notSatirlari.AddRange(durum.Notlar);
        notSatirlari.Add("");
        // The group section appears only when a group result exists and has notes; an empty notes
        // list adds nothing.
        if (grupSonuc is not null && grupSonuc.Notlar.Count > 0)
        {
            notSatirlari.Add(new string('━', 64));
            notSatirlari.Add($"  📚  {"GRUP KAZIĞI OTOMATİK HESAP_SEKME8"}");
            notSatirlari.Add(new string('━', 64));
            notSatirlari.AddRange(grupSonuc.Notlar);
            notSatirlari.Add("");
        }

        foreach (var kazik in gosterilenAdimlar)
        {
            notSatirlari.Add(new string('━', 64));
            notSatirlari.Add($"  ▣  {bolumBasliklari[kazik]}");
            notSatirlari.Add(new string('━', 64));
            // A section that adds no title to ozetBasliklari still gets a summary line ("ÇALIŞTIRILMADI"), so
            // the summary keeps one entry per section.
            var baslangic = ozetBasliklari.Count;
            // An exception from one section is written into the detail along with a HATA summary
            // line, and the loop moves on to the next section.
            try
            {
                A(kazik, true);
            }
            catch (Exception ex)
            {
                notSatirlari.Add($"  !! Hata: {ex.Message}");
                ozetBasliklari.Add($"{bolumBasliklari[kazik]}: HATA");
            }

            if (ozetBasliklari.Count == baslangic)
            {
                ozetBasliklari.Add($"{bolumBasliklari[kazik]}: ÇALIŞTIRILMADI");
            }

            notSatirlari.Add("");
        }

        // The buffer is detached and notSatirlari is nulled before writing, so any call to the
        // string overload of A after the batch writes to the text box directly again.
        var cikti = notSatirlari;
        notSatirlari = null;
        var ozet = new List<string> { "  ━━━━━  RAPOR ÖZETİ  ━━━━━" };
        for (var i = 0; i < ozetBasliklari.Count; i++)
        {
            ozet.Add($"  {i + 1}. {ozetBasliklari[i]}");
        }

        ozet.Add("");
        ozet.Add("  ━━━━━  DETAY  ━━━━━");
        ozet.Add("");
        // Summary lines come first, numbered from 1, followed by the detail; the caret is moved to
        // the start so the view opens on the summary.
        raporKutusu.Text = string.Join(Environment.NewLine, ozet.Concat(cikti));
        raporKutusu.SelectionStart = 0;
        raporKutusu.ScrollToCaret();
        // The count is the number of summary entries, which can exceed the section count if a
        // section reports through the sink more than once. For example, 5 sections where one gives
        // two titles shows 6.
        raporBasligi.Text = OrtakDil.K("Tüm hesaplar çalıştırıldı: {0} bölüm kuruldu.", new object[] { ozetBasliklari.Count });
        if (yanalSonuc is not null)
        {
            YpEgrileriniCiz();
        }
    }

    /// <summary>
    /// Public entry point for a full batch run.
    /// </summary>
    public void HepsiniKos()
    {
        HepsiniRaporla();
    }

    /// <summary>
    /// Runs one section. Without toplu it drops any batch buffer and summary, so the section writes
    /// straight to the text box. Numbers with no case, such as 8, fall to GrupOturmasiCalistir().
    /// </summary>
    private void A(int bolum, bool toplu = false)
    {
        if (bagliPlan is null)
        {
            return;
        }

        // Outside a batch, the section writes straight to the text box and starts with an empty
        // summary; inside a batch, both are left for HepsiniRaporla to manage.
        if (!toplu)
        {
            notSatirlari = null;
            ozetBasliklari.Clear();
        }

        // Case order has no effect, so 23 listed before 21 still matches by value. A negative
        // number or anything above 23 also reaches the default branch.
        switch (bolum)
        {
            case 0:
                KuvvetOzeti();
                return;
            case 1:
                CekmeAnalizi();
                return;
            case 2:
                PyYanalAnalizi();
                return;
            case 3:
                BromsAnalizi();
                return;
            case 4:
                Yontem3Calistir();
                return;
            case 5:
                PyEgrileriCiz();
                return;
            case 6:
                EgriGoster();
                return;
            case 7:
                TarafsizDuzlemCalistir();
                return;
            case 9:
                KinematikMomentAnalizi();
                return;
            case 10:
                GrupKazikAnalizi();
                return;
            case 11:
                YapisalKosulDenetimi();
                return;
            case 12:
                BodrumPerdesiAnalizi();
                return;
            case 13:
                BasRijitligiAnalizi();
                return;
            case 14:
                BetonarmeKesitAnalizi();
                return;
            case 15:
                ZarfOzeti();
                return;
            case 16:
                A(false);
                return;
            case 17:
                YanalYayilmaAnalizi();
                return;
            case 18:
                KazikRadyeBirlesimi();
                return;
            case 19:
                GrupluOturmaAnalizi();
                return;
            case 20:
                YanalPaneliGos();
                return;
            case 23:
                OzgunAnalizi();
                return;
            case 21:
                S_Saglamlastirma();
                return;
            case 22:
                A_Yanali();
                return;
            default:
                GrupOturmasiCalistir();
                return;
        }
    }

    private double EksenelYukKn()
    {
        // Reads the manually entered axial load, converting the decimal box value to double.
        return (double)yukKutusu.Value;
    }

    /// <summary>
    /// Picks the design axial load in priority order: the pile with the largest NMaksKn in the last
    /// load envelope, then the same in the last raft envelope, then the manual box. A source counts
    /// only if it has piles and its top value exceeds 1e-9 kN, so an envelope whose largest NMaksKn
    /// is 0 falls through to the next. kaynak names the chosen source; on ties, OrderByDescending
    /// keeps list order, so the earlier pile wins.
    /// </summary>
    private double A(out string kaynak)
    {
        var zarf = bagliPlan?.SonYukZarfi;
        if (zarf is not null)
        {
            var kaziklar = zarf.Kaziklar;
            if (kaziklar is not null && kaziklar.Count > 0)
            {
                var en = zarf.Kaziklar.OrderByDescending(k => k.NMaksKn).First();
                if (en.NMaksKn > 1e-9)
                {
                    kaynak = $"Yük zarfı: kazık No{en.No} ({en.NMaksKombinasyon})";
                    return en.NMaksKn;
                }
            }
        }

        var radyeZarfi = bagliPlan?.SonRadyeZarfi;
        if (radyeZarfi is not null)
        {
            var kayitlar = radyeZarfi.Kaziklar;
            if (kayitlar is not null && kayitlar.Count > 0)
            {
                var en = radyeZarfi.Kaziklar.OrderByDescending(k => k.NMaksKn).First();
                if (en.NMaksKn > 1e-9)
                {
                    kaynak = $"Radye zarfı: kazık No{en.No} ({en.NMaksAd})";
                    return en.NMaksKn;
                }
            }
        }

        kaynak = "Elle girilen N";
        return EksenelYukKn();
    }

    private void YukGirdileriniDoldur()
    {
        // Only index 2 lets the user type N and the second value; every other index fills the
        // boxes from results, and some branches below re-enable the second box.
        var secim = yanalYontemKutusu.SelectedIndex;
        yukKutusu.Enabled = secim == 2;
        momentKutusu.Enabled = secim == 2;
        // Index 3 reads the raft envelope. The largest NMaksKn goes to yukKutusu, the smallest
        // NMinKn names the most pulled pile, and the number of distinct NMaksAd names is reported
        // as the load case count.
        if (secim == 3)
        {
            var radye = bagliPlan?.SonRadyeZarfi;
            if (radye is null || radye.Kaziklar.Count == 0)
            {
                basKosuluAciklamasi.Text = OrtakDil.K("Önce Radye Plandan / Manuel Kazık sekmesinde bir plan üretin — radye için kazık zarfı oluşturun.", Array.Empty<object>());
                return;
            }

            var enN = radye.Kaziklar.OrderByDescending(k => k.NMaksKn).First();
            var enK = radye.Kaziklar.OrderBy(k => k.NMinKn).First();
            // Values are clamped into the box range before conversion; for example, 250000 kN is
            // shown as 200000.
            yukKutusu.Value = (decimal)Math.Clamp(enN.NMaksKn, 0, 200000);
            var kombSayisi = radye.Kaziklar.Select(k => k.NMaksAd).Distinct().Count();
            var mesaj = "✔ No" + enN.No + " mesnedi " + $"{enN.NMaksKn:N1} kN ({enN.NMaksAd}) ile radyede en çok basınç yapan {"kazığı"}. En çekilen No" + enK.No + " " + $"{enK.NMinKn:N1} kN/{enK.NMinAd}" + $"kombinasyonda çekme oluşturuyor.";
            var cekmeNotu = radye.CekmeyeGirenKazik > 0
                ? " ⚠ " + $"{radye.CekmeyeGirenKazik}"
                  + " mesnedi iksi de çekmeyi yineliyor."
                : "";
            var sapmaNotu = " İkili2 uğraması: " + $"{radye.Kosulan}" + " kosul denetimi. ";
            var combNot = " Tüm grup altı " + $"{kombSayisi}" + " yük hali denetimi.";
            basKosuluAciklamasi.Text = mesaj + cekmeNotu + sapmaNotu + combNot;
            // The pile with the largest HMaksKn fills momentKutusu. If that value is not above
            // 1e-9, the box is instead re-enabled for manual entry.
            var enH = radye.Kaziklar.OrderByDescending(k => k.HMaksKn).First();
            if (enH.HMaksKn > 1e-9)
            {
                momentKutusu.Value = (decimal)Math.Clamp(enH.HMaksKn, 0, 50000);
                basKosuluAciklamasi.Text += " İksi " + $"{enH.No}"
                                    + " mesnedi " + $"{enH.HMaksKn:N1} kN ({enH.HMaksAd})" + " kayma üzerindeki 2. Po sınıfı tetikler."
                                    + "";
            }
            else
            {
                momentKutusu.Enabled = true;
                basKosuluAciklamasi.Text += " Üretilen zarfın her hali zayıf yörede hayır.";
            }

            return;
        }

        if (secim == 2)
        {
            basKosuluAciklamasi.Text = OrtakDil.K("⚠ Belirsiz = kısmi: yüküste hayır, karışık durumda kısmi: N saysı " +
                                  "Plan durumu kışın yeniedi. ", Array.Empty<object>());
            return;
        }

        // Index 0 reads the load envelope and prefers the result of BuyukKazik; only when that
        // result is null does it fall back to the envelope's most loaded pile.
        if (secim == 0)
        {
            var durum = bagliPlan?.SonYukZarfi;
            if (durum is null || durum.Kaziklar.Count == 0)
            {
                basKosuluAciklamasi.Text = OrtakDil.K("Önce Radye Plandan / Manuel Kazık sekmesinde bir plan üretin.", Array.Empty<object>());
                return;
            }

            var en = durum.EnYuklu;
            var kar = BuyukKazik(durum);
            // The governing result is kept in kazikDurumu for later use, and it is null when A(durum)
            // finds none.
            kazikDurumu = kar;
            if (kar is not null)
            {
                yukKutusu.Value = (decimal)Math.Clamp(kar.NKn, 0, 200000);
                momentKutusu.Value = (decimal)Math.Clamp(kar.HKn, 0, 50000);
                if (kar.HKn <= 1e-9)
                {
                    momentKutusu.Enabled = true;
                }

                // The format placeholders pick their arguments by position in the array.
                yukBirimi.Text = OrtakDil.K("Bu değerler {0} hesabı {1} mesnedi için önerilir./ Kullanılan: N={3:N1} kN · İksi={4:N1} · η={5:N1}",
                    new object[] { kar.Ad, kar.No, kar.Kombinasyon, kar.NKn, kar.HKn, kar.AciDerece, kar.SiraNo, kar.ToplamSira, kar.PCarpani });
                basKosuluAciklamasi.Text = (kaynakNotu.Length > 0 ? kaynakNotu + " · " : "") + "Karar veren " + kar.Ad + " (" + kar.Kombinasyon + ")"
                           + $" · En yüklü kazık No{kar.No} · P grubu: "
                           + $"{kar.PCarpani:N2} çarpanı"
                           + $" · η={kar.AciDerece:N1}°"
                           + $" · kombinasyon {kar.SiraNo}/{kar.ToplamSira} denetim merdiveni"
                           + " · Zarf"
                           + $"ta en büyük servis N {durum.EnBuyukServisNKn:N1} kN"
                           + (durum.CekmeVar ? " · ⚠ bazısında çekme" : "");
                // Here the group total sums each pile's own NMaksKn, while the fallback below sums
                // NServisKn.
                grupKutusu.Value = (decimal)Math.Clamp(durum.Kaziklar.Sum(k => k.NMaksKn), 0, 10000000);
                return;
            }

            yukBirimi.Text = OrtakDil.K("Bu sekme otomatik çalıştırılırken maksimum en yüklü kazık N kN ile okuyor.", Array.Empty<object>());
            yukKutusu.Value = (decimal)Math.Clamp((double)en.NMaksKn, 0, 200000);
            momentKutusu.Value = (decimal)Math.Clamp(durum.EnBuyukHKn, 0, 50000);
            if (durum.EnBuyukHKn <= 1e-9)
            {
                momentKutusu.Enabled = true;
            }

            grupKutusu.Value = (decimal)Math.Clamp(durum.Kaziklar.Sum(k => k.NServisKn), 0, 10000000);
            basKosuluAciklamasi.Text = "En yüklü kazık No" + $"{en.No}" + " (" + $"{en.NMaksKn:N1}" + " kN/" + $"{en.NMaksKombinasyon}" + ") · Yanal İksi " + $"{durum.EnBuyukHKn:N1}" + " · En Az N " + $"{durum.EnKucukNKn:N1}" + " kN (" + $"{durum.EnCokCekilen?.NMinKombinasyon}" + ")" + ": En İskeleli kazıkta Yanal No kullanıldı. "
                       + (durum.CekmeVar ? " · ⚠ bazısında çekme" : "")
                       + $" · En büyük servis N {durum.EnBuyukServisNKn:N1} kN";
            return;
        }

        // Any other index, including -1 when nothing is selected, reads the last raft solution
        // instead of an envelope.
        var radyeSonucu = bagliPlan?.SonRadye;
        if (radyeSonucu is null || radyeSonucu.KazikYukleri.Count == 0)
        {
            basKosuluAciklamasi.Text = OrtakDil.K("Önce Radye Plandan sekmesinde bir radye çözümü kurun.", Array.Empty<object>());
            return;
        }

        var enYuk = radyeSonucu.KazikYukleri.OrderByDescending(k => k.NKn).First();
        yukKutusu.Value = (decimal)Math.Clamp(enYuk.NKn, 0, 200000);
        grupKutusu.Value = (decimal)Math.Clamp(radyeSonucu.ToplamNKn, 0, 10000000);
        basKosuluAciklamasi.Text = OrtakDil.K("En yüklü kazık No{0} (N={1:N1} kN) · En Az N {2:N1} kN · {3} kazık · Toplam N={4:N1} kN",
            new object[] { enYuk.No, enYuk.NKn, radyeSonucu.EnKucukNKn, radyeSonucu.KazikYukleri.Count, radyeSonucu.ToplamNKn });
    }

    /// <summary>
    /// Copies the drag-cause inputs from the form into the project's SuruklemeNedenleri object,
    /// overwriting its values. It does nothing when no plan is bound.
    /// </summary>
    private void SuruklemeNedenleriniAktar()
    {
        if (bagliPlan is null)
        {
            return;
        }

        var n = bagliPlan.Proje.SuruklemeNedenleri;
        n.Belirtildi = kestirimSecenegi.Checked;
        n.YeniDolguKalinligiM = (double)ilkParametreKutusu.Value;
        n.YeniDolguGamaKnM3 = (double)ikinciParametreKutusu.Value;
        n.SuSeviyesiDusumuM = (double)ucuncuParametreKutusu.Value;
        n.SursarjKpa = (double)dorduncuParametreKutusu.Value;
        n.TazeDolguVar = ekSecenek.Checked;
    }

    private Hesap.NegatifSurtunmeSonucu NegatifSurtunmeyiHesapla()
    {
        // The form values are transferred first, so NegatifSurtunmeyiTazele computes from what the
        // user currently sees.
        SuruklemeNedenleriniAktar();
        var sonuc = bagliPlan.Proje.NegatifSurtunmeyiTazele();
        // Settlement is stored in metres and shown in millimetres; for example, 0.0125 m gives
        // 12.50 mm. The settlement part appears only when a profile was produced.
        kestirimOzeti.Text = sonuc.KararVerildi
            ? $"{sonuc.NegatifTabakaSayisi}" + " katman negatif sürtünme / " + $"{sonuc.UcTabakaAdi}" + " " + (sonuc.UcSert ? "(sert)" : "(yumuşak)") + (sonuc.ProfilUretildi
                ? "" + $"{sonuc.YuzeyOturmasiM * 1000.0:F2} mm"
                  + " yüzey oturması"
                : "")
            : "Negatif sürtünme yok (çekilecek oturma dengesi yetersiz).";
        return sonuc;
    }

    /// <summary>
    /// Turns the settlement profile into (depth, settlement) pairs in profile order, or returns
    /// null when no profile was produced.
    /// </summary>
    private System.Collections.Generic.List<System.ValueTuple<double, double>>? A(Hesap.NegatifSurtunmeSonucu sonuc)
    {
        if (!sonuc.ProfilUretildi)
        {
            return null;
        }

        return sonuc.OturmaProfili.Select(n => (n.DerinlikM, n.OturmaM)).ToList();
    }

    /// <summary>
    /// Maps the head condition box to a tri-state: index 1 gives false, 2 gives true, and 0, -1 or
    /// any other index gives null.
    /// </summary>
    private bool? BasKosulu()
    {
        return basKosuluKutusu.SelectedIndex switch
        {
            1 => false,
            2 => true,
            _ => null
        };
    }
}
