/*
 * Copies an imported data record into the project model: it replaces soil layers and SPT records,
 * sets the water level, prior-state values and design parameters, places the foundation geometry
 * and area, fills the identification fields and clears any existing column layout. Uygula builds a
 * log while it runs, resolves each layer's soil class through SinifCoz and counts CPT borings
 * through CptSondajSayisi. KunyeTazele is a separate, lighter path that refreshes only the
 * identification fields, leaves geometry and columns untouched, and reports whether anything
 * changed.
 */
using ZeminIyilestirme.Domain;
using static QuadeLin.Ortak.OrtakDil;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Kopru;

/// <summary>
/// <see cref="DisVeri"/> (XML/JSON çıktısı) proje modeline **uygular**: tabakalar/SPT/su oturur, önceki-durum ve tasarım
/// parametreleri (Rv, Sds, Mw) yazılır, temel geometrisi ve alan (poligon ya da dikdörtgen) yerleşir, künye ve
/// proje firması (Ayarlar.FirmaAdi) alınır. Mevcut kolon yerleşimi temizlenir.
/// </summary>
public static class DisVeriUygula
{
    /// <summary>Dış veriyi modele uygular; uygulanan/atlanan her şey günlüğe geçirilir.</summary>
    public static List<string> Uygula(ProjeModeli p, DisVeri v)
    {
        // Messages are appended in step order; the summary line and the source's warnings are put
        // in front of them at the end.
        var gunluk = new List<string>();

        // 1) Tabakalar (üst derinlik sırasıyla); önceki tabakalar temizlenir.
        p.Zemin.Tabakalar.Clear();
        // Layers are added in ascending top depth, so the list runs from the surface downward
        // whatever order the source used.
        foreach (DisTabaka t in v.Tabakalar.OrderBy(o => o.UstDerinlikM))
        {
            // Thickness is floored at 0.01 m, so equal or inverted depths (top 3, bottom 3) still
            // give a positive 0.01 m layer. A blank name falls back to the soil code.
            var z = new ZeminTabakasi
            {
                Ad = string.IsNullOrWhiteSpace(t.Ad) ? t.ZeminKodu : t.Ad,
                Sinif = SinifCoz(t.ZeminKodu, gunluk),
                KalinlikM = Math.Max(0.01, t.AltDerinlikM - t.UstDerinlikM),
                GamaKnM3 = t.GamaDogalKnM3,
                GamaDoyguKnM3 = t.GamaDoygunKnM3,
                EKpa = t.EKpa,
                Poisson = t.Poisson,
                Idi = t.InceDaneYuzde,
                CvM2Yil = t.CvM2Yil,
                // Null = girilmemiş.
                SivilasmazKodu = t.SivilasmazKodu == null
                    ? null : Iyilestirme.SivilasmaDuyarliligi.Temizle(t.SivilasmazKodu),
            };
            // A friction angle of 1° or more counts as a frictional layer: φ and cohesion are
            // copied as given, and any Cu supplied alongside them is only logged, not used.
            if (t.SurtunmeAcisiDerece >= 1)
            {
                z.SurtunmeAcisiDerece = t.SurtunmeAcisiDerece;
                z.KohezyonKpa = t.KohezyonKpa;
                if (t.CuKpa > 1e-9)
                    gunluk.Add(K(rn.sz.IV(), ZiDil.C(z.Ad), t.SurtunmeAcisiDerece, t.CuKpa));
            }
            else // φ yok: Cu varsa kohezyon olarak alınır
            {
                // With no φ, a positive Cu becomes the cohesion; otherwise the source cohesion is
                // kept.
                z.SurtunmeAcisiDerece = 0;
                z.KohezyonKpa = t.CuKpa > 1e-9 ? t.CuKpa : t.KohezyonKpa;
            }
            // SPT is set only when positive; otherwise the layer keeps the value it was created
            // with.
            if (t.TemsiliN60 > 1e-9) z.Spt = t.TemsiliN60;
            p.Zemin.Tabakalar.Add(z);
        }
        // Runs once, after every layer has been added, with 0 as its argument.
        p.Zemin.KotlariZincirle(0);

        // 2) SPT kayıtları — N1,60 varsa o, yoksa N60
        p.Zemin.SptKayitlari.Clear();
        // The counter is incremented before use, so records are numbered 1, 2, 3… in depth order.
        int snum = 0;
        // Depth becomes a negative level (4.5 m → KotM −4.5), and N1,60 is used when it is
        // positive, otherwise N60.
        foreach (DisSpt s in v.SptKayitlari.OrderBy(o => o.DerinlikM))
            p.Zemin.SptKayitlari.Add(new SptKaydi
            {
                // 1-tabanlı sıra numarası
                No = ++snum,
                KotM = -s.DerinlikM, N = s.N1_60F > 1e-9 ? s.N1_60F : s.N60, TrKpa = s.TrKpa,
                TDepremKpa = s.TDepremKpa,
                SivilasmazKodu = s.SivilasmazKodu == null ? null
                    : Iyilestirme.SivilasmaDuyarliligi.Temizle(s.SivilasmazKodu),
            });

        // 3) Su: kot, su derinliğinden
        p.Zemin.SuKotuM = v.SuVar ? -v.SuDerinligiM : double.NaN;

        // 4) Önceki-durum referansı + tasarım parametreleri (Rv/Sds/Mw)
        p.OncekiAniOturmaCm = v.OncekiAniOturmaCm;
        p.OncekiKonsolidasyonOturmaCm = v.OncekiKonsolidasyonOturmaCm;
        // The total prior settlement is the sum of its two parts, e.g. 2.1 + 3.4 = 5.5 cm.
        p.OncekiOturmaCm = v.OncekiAniOturmaCm + v.OncekiKonsolidasyonOturmaCm;
        p.OncekiTasimaGucuKpa = v.OncekiTasimaGucuKpa;
        p.OncekiYataklanmaKnM3 = v.OncekiYataklanmaKnM3;
        // Values at or below 1e-9 are treated as not supplied, and the model keeps its current
        // value.
        if (v.TasimaGamaRv > 1e-9) p.TasimaGamaRv = v.TasimaGamaRv;
        if (v.Sds > 1e-9)
        {
            p.Ayarlar.Sds = v.Sds;
            // PGA is derived only when Sds is given; Sds 1.0 gives 0.4 g.
            p.Ayarlar.PgaG = 0.4 * v.Sds; // PGA ≈ 0.4·Sds
        }
        if (v.Mw > 1e-9) p.Ayarlar.Mw = v.Mw;

        // 5) Yapı/temel geometrisi
        if (v.YapiYukuKpa > 1e-9) p.YapiYukuKpa = v.YapiYukuKpa;
        // Depth is stored as a negative level, like the water level.
        if (v.TemelDerinligiM > 1e-9) p.Temel.TemelAltKotuM = -v.TemelDerinligiM;
        if (v.TemelKalinligiM > 1e-9) p.Temel.TemelKalinligiM = v.TemelKalinligiM;
        // The flag is always overwritten, so zero basements clears it while the stored count stays
        // as it was.
        p.Temel.BodrumVar = v.BodrumKatAdedi > 0;
        if (v.BodrumKatAdedi > 0) p.Temel.BodrumKatAdedi = v.BodrumKatAdedi;

        // 6) Alan: poligon (en az 3 köşe) → yoksa dikdörtgen
        if (v.TemelPoligonu.Count >= 3)
        {
            // The polygon is tidied with a 1e-6 tolerance before it replaces the area. Without
            // three vertices the rectangle is used, and if either side is missing the area is left
            // unchanged.
            var alan = new TemelAlani { Kaynak = AlanKaynagi.ElleKoordinat };
            foreach (var n in v.TemelPoligonu) alan.Koseler.Add(new Nk(n.X, n.Y));
            alan.Duzelt(1e-6);
            p.Alan = alan;
            gunluk.Add(K(rn.sz.Iv(), v.TemelPoligonu.Count, alan.AlanM2));
        }
        else if (v.TemelEnM > 1e-9 && v.TemelBoyM > 1e-9)
        {
            p.Alan = TemelAlani.Dikdortgen(v.TemelEnM, v.TemelBoyM);
            gunluk.Add(K(rn.sz.IW(), v.TemelEnM, v.TemelBoyM));
        }

        // 7) Oturma eşdeğer yükü (elle)
        if (v.OturmaEsKpa > 1e-9)
        {
            p.EsElleKpa = v.OturmaEsKpa;
            // The logged figure is the value divided by 1000.
            gunluk.Add(K(rn.sz.Iw(), v.OturmaEsKpa / 1000.0));
        }

        // 8) Künye
        var k = v.Kunye;
        // These fields are overwritten even with empty values, unlike the guarded ones below and
        // unlike KunyeTazele, which never clears a field.
        p.Kunye.Il = k.Il;
        p.Kunye.Ilce = k.Ilce;
        p.Kunye.Mahalle = k.Mahalle;
        p.Kunye.Pafta = k.Pafta;
        p.Kunye.Ada = k.Ada;
        p.Kunye.Parsel = k.Parsel;
        p.Kunye.Enlem = k.Enlem;
        p.Kunye.Boylam = k.Boylam;
        if (!string.IsNullOrWhiteSpace(k.AraziEgimi)) p.Kunye.AraziEgimi = k.AraziEgimi;
        p.Kunye.Imar = k.Imar;
        p.Kunye.ProjeAdi = k.ProjeAdi;
        if (!string.IsNullOrWhiteSpace(k.ProjeAdi)) p.Ad = k.ProjeAdi;
        p.Kunye.MalSahibi = k.MalSahibi;
        p.Kunye.GeoMuhendis = k.GeoMuhendis;
        if (!string.IsNullOrWhiteSpace(k.Firma)) p.Ayarlar.FirmaAdi = k.Firma;
        if (!string.IsNullOrWhiteSpace(k.TemelTipi)) p.Kunye.TemelTipi = k.TemelTipi;
        if (k.KatAdedi > 0) p.Kunye.KatAdedi = k.KatAdedi;
        p.Kunye.KapakFotoYolu = v.KapakFotoYolu;
        if (!string.IsNullOrWhiteSpace(v.KapakFotoYolu)) gunluk.Add(K(rn.sz.IX()));

        // Mevcut kolon yerleşimi yeni veriyle geçersiz kalır — temizlenir.
        if (p.Kolonlar.Count > 0)
        {
            gunluk.Add(K(rn.sz.Ix(), p.Kolonlar.Count));
            // The columns are counted into the log before they are cleared.
            p.Kolonlar.Clear();
        }

        // 9) CPT verisi (JSON) saklanır; sondaj sayısı günlüğe yazılır.
        p.VeriKaynagi = v.Kaynak;
        // CPT data is replaced only when present. The log shows the boring count, or a fixed
        // message when the count is 0.
        if (v.CptJson is not null)
        {
            p.CptJson = v.CptJson;
            int konı = CptSondajSayisi(v.CptJson);
            gunluk.Add(konı > 0 ? K(rn.sz.Iy(), konı) : C(rn.sz.IY()));
        }

        // Both inserts go at index 0 and the summary is inserted last, so the order is summary,
        // then source warnings, then step messages.
        gunluk.InsertRange(0, v.Uyarilar);
        // Bearing capacity is divided by 9.807 (kN per tonne-force) for the summary.
        gunluk.Insert(0, rn.sz.IZ() + v.Kaynak + rn.sz.cR() + p.Zemin.Tabakalar.Count + rn.sz.Iz() + p.Zemin.SptKayitlari.Count
            + rn.sz.iA() + p.OncekiOturmaCm.ToString(rn.sz.I()) + rn.sz.ia() + v.OncekiAniOturmaCm.ToString(rn.sz.I())
            + rn.sz.hO() + rn.sz.iB() + v.OncekiKonsolidasyonOturmaCm.ToString(rn.sz.I()) + rn.sz.ib()
            + (p.OncekiTasimaGucuKpa / 9.807).ToString(rn.sz.I()) + rn.sz.iC());
        return gunluk;
    }

    /// <summary>CPT JSON'undaki sondaj sayısı (dizi yoksa ya da okunamazsa 0).</summary>
    public static int CptSondajSayisi(string cptJson)
    {
        // Blank input, a parse failure, a missing property or a non-array value all yield 0.
        if (string.IsNullOrWhiteSpace(cptJson)) return 0;
        try
        {
            // The using declaration disposes the parsed document on return.
            using var d = System.Text.Json.JsonDocument.Parse(cptJson);
            return d.RootElement.TryGetProperty(rn.sz.ic(), out var w) && w.ValueKind == System.Text.Json.JsonValueKind.Array
                ? w.GetArrayLength() : 0;
        }
        catch { return 0; }
    }

    /// <summary>
    /// Künye alanlarını yeni veriden tazeler — **yalnız yeni değeri dolu olan alanlar güncellenir; boş gelen
    /// alanlarda kullanıcının değeri SİLİNMEZ**. Geometri/kolon/iyileştirme **DOKUNULMAZ**. Değişiklik varsa true.
    /// </summary>
    public static bool KunyeTazele(ProjeModeli p, DisKunye k)
    {
        if (k is null) return false;
        bool degisti = false;
        // Keeps the old value when the new one is blank; otherwise returns the trimmed new value.
        // A change is flagged only if the trimmed value differs, so " A " over "A" counts as no
        // change.
        static string? Kullan(string? eski, string? yeni, ref bool degisti)
        {
            if (string.IsNullOrWhiteSpace(yeni)) return eski;     // yeni veride yok → dokunma (silinmez)
            string t = yeni.Trim();
            if (t != eski) degisti = true;                        // boş ya da farklı → güncelle
            return t;
        }
        var ky = p.Kunye;
        ky.Il = Kullan(ky.Il, k.Il, ref degisti);
        ky.Ilce = Kullan(ky.Ilce, k.Ilce, ref degisti);
        ky.Mahalle = Kullan(ky.Mahalle, k.Mahalle, ref degisti);
        ky.Pafta = Kullan(ky.Pafta, k.Pafta, ref degisti);
        ky.Ada = Kullan(ky.Ada, k.Ada, ref degisti);
        ky.Parsel = Kullan(ky.Parsel, k.Parsel, ref degisti);
        ky.Enlem = Kullan(ky.Enlem, k.Enlem, ref degisti);
        ky.Boylam = Kullan(ky.Boylam, k.Boylam, ref degisti);
        ky.AraziEgimi = Kullan(ky.AraziEgimi, k.AraziEgimi, ref degisti);
        ky.Imar = Kullan(ky.Imar, k.Imar, ref degisti);
        ky.ProjeAdi = Kullan(ky.ProjeAdi, k.ProjeAdi, ref degisti);
        ky.MalSahibi = Kullan(ky.MalSahibi, k.MalSahibi, ref degisti);
        ky.GeoMuhendis = Kullan(ky.GeoMuhendis, k.GeoMuhendis, ref degisti);
        ky.TemelTipi = Kullan(ky.TemelTipi, k.TemelTipi, ref degisti);
        // Floor count and firm name use the same keep-when-empty rule, with zero or negative
        // counts treated as empty.
        if (k.KatAdedi > 0 && k.KatAdedi != ky.KatAdedi) { ky.KatAdedi = k.KatAdedi; degisti = true; }
        if (!string.IsNullOrWhiteSpace(k.Firma) && k.Firma.Trim() != p.Ayarlar.FirmaAdi) { p.Ayarlar.FirmaAdi = k.Firma.Trim(); degisti = true; }
        return degisti;
    }

    /// <summary>Zemin kodundan zemin sınıfını çözer; tanınmayan kodlar Silt sayılır ve nota eklenir.</summary>
    public static ZeminSinifi SinifCoz(string? kod, List<string>? notlar = null)
    {
        // Null becomes empty and falls through every check to Silt with a note. Checks run in
        // order and the first match wins.
        string k = (kod ?? string.Empty).Trim().ToUpperInvariant();
        if (k.StartsWith(rn.sz.iD())) return ZeminSinifi.Cakil;
        if (k.StartsWith(rn.sz.id())) return ZeminSinifi.Kum;
        if (k.StartsWith(rn.sz.iE())) return ZeminSinifi.Silt;
        if (k.StartsWith(rn.sz.ie())) return ZeminSinifi.Kil;
        // These codes are also classed as Silt but get a note, with wording that differs from the
        // unknown-code note.
        if (k.StartsWith(rn.sz.iF()) || k == rn.sz.@if()) { notlar?.Add(rn.sz.iG() + kod + rn.sz.ig()); return ZeminSinifi.Silt; }
        // Unlike the prefix checks above, this one matches anywhere in the code.
        if (k.Contains(rn.sz.iH()) || k == rn.sz.ih()) return ZeminSinifi.Kaya;
        notlar?.Add(rn.sz.iG() + kod + rn.sz.iI()); return ZeminSinifi.Silt;
    }
}
