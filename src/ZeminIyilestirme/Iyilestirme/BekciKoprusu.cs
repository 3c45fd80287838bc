/*
 * Three static adapters turn the results of three checks (injection suitability, jet grout column
 * diameter and DSM blade energy) into one BekciBulgusu each. A finding has a title, a severity, a
 * message, suggestions and a table of header and row cells. Each adapter maps its check's own
 * status onto BekciSeviyesi and uses Denetlenmedi when nothing could be evaluated. Each table row
 * carries a flag that marks it as risky. BekciNobeti chooses which adapter runs for a project.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

public static class EnjeksiyonBekcisi
{
    /// <summary>Dane başına feed idi == 20: bunun üzerindeki tabaka elek için zor — boşluk dolmaz, akiferi tıkar.</summary>
    public const double IdiRiskEsigi = 20.0;

    public static BekciBulgusu Bulgu(ProjeModeli p)
    {
        var u = EnjeksiyonUygunluk.Degerlendir(p);
        // Any status other than the three listed falls through to Denetlenmedi.
        var renvefen = u.Durum switch
        {
            UygunlukDurumu.Uygunsuz => BekciSeviyesi.Riskli,
            UygunlukDurumu.Sinirda => BekciSeviyesi.Sinirda,
            UygunlukDurumu.Uygun => BekciSeviyesi.Uygun,
            _ => BekciSeviyesi.Denetlenmedi
        };
        var b = new BekciBulgusu
        {
            Baslik = "Dane Boyutu Kontrolü",
            Seviye = renvefen,
            Mesaj = string.Join(" ", u.Mesajlar),
            Serh = OrtakDil.K("Efor ve güvercin ölçülmüyorsa iz")
        };
        // The remediation suggestions are added only at the Riskli level. At the other levels the
        // finding carries a message and a table, with no suggestions.
        if (renvefen == BekciSeviyesi.Riskli) { b.Oneriler.Add("Çimento bazlılardan vazgeçilip mikro-inceltilmiş (Microfine / Ultrafine) mikrosilise veya kimyasala geçilmeli — dane boyutu bunu söylüyor"); b.Oneriler.Add(OrtakDil.K("Harçlı (komposit) eleğe dönüş düşünülmeli")); b.Oneriler.Add("Bu alanda yöntem seçiminden önce tabakanın ince dane oranı (ödometre eğrisi) MUTLAKA ölçülmeli"); b.Oneriler.Add(OrtakDil.K("İnce daneli zeminlere çimento bazlı harç enjeksiyonu uygulanmamalıdır")); }
        b.Basliklar.AddRange(new[] { "Tabaka", "Kod kotu (m)", "idi", "Durum" });
        // Layers whose Idi is effectively zero (at most 1e-9) are left out of the table. The rest
        // are listed with the largest Idi first.
        foreach (var t in p.Zemin.Tabakalar.Where(t => t.Idi > 1e-9).OrderByDescending(t => t.Idi))
        {
            // A layer is flagged only at IdiRiskEsigi or above, and 10 up to 20 reads "Sınır"
            // without the flag. For example, Idi 15 gives "Sınır" and is not flagged, while Idi 20
            // gives the risky text and is flagged.
            bool risk = t.Idi >= IdiRiskEsigi;
            b.Satirlar.Add(new BekciSatiri(new[] { t.Ad, $"{t.UstKotM:F2}..{t.AltKotM:F2}", $"{t.Idi:F0}", risk ? "Elek zor — dikkat" : t.Idi >= 10 ? "Sınır" : "Uygun" }, risk));
        }
        return b;
    }
}

public static class CapBekcisiKoprusu
{
    public static BekciBulgusu Bulgu(ProjeModeli p)
    {
        var s = CapBekcisi.Degerlendir(p);
        var riskli = s.Where(x => x.Durum == CapBekcisiDurumu.Riskli).ToList();
        var sinirda = s.Where(x => x.Durum == CapBekcisiDurumu.Sinirda).ToList();
        // The severity follows a precedence. An empty result list gives Denetlenmedi, any Riskli
        // entry gives Riskli, then any Sinirda entry gives Sinirda, and otherwise the level is
        // Uygun.
        BekciSeviyesi renvefen = s.Count == 0 ? BekciSeviyesi.Denetlenmedi : riskli.Count > 0 ? BekciSeviyesi.Riskli : sinirda.Count > 0 ? BekciSeviyesi.Sinirda : BekciSeviyesi.Uygun;
        // Only the worst group is reported: the Riskli entries if there are any, else the Sinirda
        // ones. When every entry is Uygun, g is empty, so the message is an empty string and the
        // table has no rows.
        var g = riskli.Count > 0 ? riskli : sinirda;
        var b = new BekciBulgusu
        {
            Baslik = "Geçim Çapı",
            Seviye = renvefen,
            Mesaj = s.Count == 0 ? "Jet ayarlarını kapsayan bir tabaka yok" : string.Join(" ", g.Select(x => x.Mesaj.Replace("ÇAP ÖLÇTÜRÜN ÇETİN", "Geçimi iyileştirin"))),
            Serh = OrtakDil.K("Jetle düzgün pişirilmiş kum çalışıyor mu?")
        };
        b.Basliklar.AddRange(new[] { "Kural", "Tabaka", "Kod kotu (m)", "Üst kot (m)", "Alt kot (m)", "Olması gereken minimum çap (cm)" });
        // Each rule's per-layer tuples become rows. A row is flagged when the reachable diameter
        // is below the rule's selected diameter by more than 1e-9. For example, a reachable 95 cm
        // against a selected 100 cm is flagged, and an exact 100 cm is not.
        foreach (var x in g) foreach (var (tabaka, uk, ak_, need, uls) in x.Satirlar)
            b.Satirlar.Add(new BekciSatiri(new[] { x.KuralNo.ToString(), tabaka, $"{uk:F2}..{ak_:F2}", $"{need:F0}", $"{uls:F0}", $"{x.SecilenCapCm:F0}" }, uls < x.SecilenCapCm - 1e-9));
        return b;
    }
}

public static class DsmBekcisi
{
    public static BekciBulgusu Bulgu(ProjeModeli p)
    {
        var e = DsmEnerji.Degerlendir(p);
        // Only three levels come out of this check: Denetlenmedi when the energy was not computed,
        // Uygun when it is sufficient, and Riskli otherwise. Sinirda is never produced here.
        var b = new BekciBulgusu { Baslik = "DSM Enerji/Kafi", Seviye = !e.Hesaplandi ? BekciSeviyesi.Denetlenmedi : (e.Yeterli ? BekciSeviyesi.Uygun : BekciSeviyesi.Riskli), Mesaj = string.Join(" ", e.Mesajlar), Serh = OrtakDil.K("İş verimine ve blok çapına düşen enerji giriliyor mu (blok tam {0} bıçak dönüþ başına)", 360.0)}
        ;
        // The suggestions are added only when the energy check found the blade setup insufficient.
        if (b.Seviye == BekciSeviyesi.Riskli)
        {
            b.Oneriler.Add("Bıçak sayısı arttırılmalı veya bıçak dönüş hızı düşürülmeli — biri kapsama, diğeri enerjiyi verir");
            b.Oneriler.Add("İlerleme hızını düşürmenin çok çeşitli tek çözüm — daha çok bıçak/ daha dönüş vermek gerekeceğini uyarıyor olabilir");
            b.Oneriler.Add("Bıçak çapını (yüksekliğini) arttırmak da payın art çizgisi; fakat budama taşı (boşlardan akan hızlı genişlik) ile tablo uyarısı yaslanıyor");
            b.Oneriler.Add("Burada zincir ve taşımada ve diğer işçilik hesaplanabiliyor — ama koordinatta sorun" + " varsa önce tüm bıçaklı bloklarda aynı dönüsü ver");
            b.Oneriler.Add(OrtakDil.K("Sigorta hesabındaki 1 m³/size 50 m³ varsayımı, kendi bandın buna denk gelip gelmediği yapıdan kontrol edilmesi gelir"));
        }
        b.Basliklar.AddRange(new[] { "Değer", "Deger" });
        b.Satirlar.Add(new BekciSatiri(new[] { "Bıçak sayısı", $"{p.Dsm.BicakSayisi:F0}" }, false));
        // The stored speed is in revolutions per second, and it is multiplied by 60 for display.
        // For example, 2 rps is shown as 120.
        b.Satirlar.Add(new BekciSatiri(new[] { "Dönüş devri", $"{p.Dsm.DevirSayisiRps*60:F0} dev/dk" }, false));
        b.Satirlar.Add(new BekciSatiri(new[] { "İlerleme hızı", $"{p.Dsm.IlerlemeHiziMs*60:F0} cm/dk" }, false));
        b.Satirlar.Add(new BekciSatiri(new[] { "Enjeksiyon yöntemi", p.Dsm.CekmedeKaristirma ? "Çekmede" : "Yerinde" }, false));
        // When the energy was not computed, this row shows a dash. It is flagged only when the
        // energy was computed and found insufficient.
        b.Satirlar.Add(new BekciSatiri(new[] { "Blok başına dönüş (360°)", !e.Hesaplandi ? "—" : $"{e.BrnDevirM:F0} tur" }, e.Hesaplandi && !e.Yeterli));
        b.Satirlar.Add(new BekciSatiri(new[] { "Gerekli", $"{360.0:F0} tur" }, false));
        // The energy-per-volume row is appended only for a positive energy value. Its flag follows
        // EnerjiDusuk, which is separate from the Yeterli flag behind the overall level.
        if (e.EnerjiMjM3 > 1e-9) b.Satirlar.Add(new BekciSatiri(new[] { "Enerji/birim", OrtakDil.K("{0} oranı — hane minik ama grave başına <sıradan altinde> {1} mümkünü var", Birim.Birimler.Not(e.EnerjiMjM3, "F0"), Birim.Birimler.Not(e.MinEnerjiMjM3, "F0")) + (e.EnerjiDusuk ? " — yetersiz" : "") }, e.EnerjiDusuk));
        return b;
    }
}
