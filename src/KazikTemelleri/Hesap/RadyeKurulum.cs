/*
 * Sets up and solves a piled raft: it checks the inputs, forms the distributed load, derives one
 * vertical load per pile to build a base pile spring, and copies that spring to every pile
 * location, optionally reducing it for group interaction. It then gathers column point loads and
 * moments and solves the plate repeatedly, updating each pile's Kv from a load-to-Kv table until
 * the changes settle. After the solve it fills a RadyeKurulumSonucu with pile loads and runs
 * capacity, load-balance, subgrade, distortion, optional triangle-mesh, group-settlement and
 * rigidity checks, adding notes throughout. Failures return early with a note and never reach the
 * last step, which sets Hesaplandi to true.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Kopru;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using S = QuadeLin.Ortak.OrtakDil;

namespace KazikTemelleri.Hesap;

/// <summary>Radye temel kurulum orkestratörü.</summary>
public static class RadyeKurulum
{
    /// <summary>
    /// Temel alanının kendi deliklerini (AlanDelikleri) verilen deliklere ekler; ilk köşesi ve köşe sayısı
    /// aynı olan bir delik ikinci kez eklenmez.
    /// </summary>
    public static IReadOnlyList<IReadOnlyList<Nk>> EtkinDelikler(TemelAlani alan, IReadOnlyList<IReadOnlyList<Nk>> delikler, List<string>? notlar = null)
    {
        // When the area has no holes of its own, the given list is returned as it is, with no copy
        // made and no note added.
        var alanDelikleri = alan.AlanDelikleri();
        if (alanDelikleri.Count == 0) return delikler;
        // The input is copied so the caller's list is never changed; a null input starts from an
        // empty list.
        var liste = new List<IReadOnlyList<Nk>>(delikler ?? Array.Empty<IReadOnlyList<Nk>>());
        foreach (var d in alanDelikleri)
        {
            // A hole counts as already present when an existing entry has the same count, is not
            // empty, and its first element lies within 1e-6 of the new hole's first element by
            // Uzaklik. Other elements are not compared.
            if (liste.Any(c => c.Count == d.Count && c.Count > 0 && c[0].Uzaklik(d[0]) < 1e-6)) continue;
            liste.Add(d);
        }
        // The note is added whenever the area has its own holes, even if every one of them was a
        // duplicate and nothing was appended.
        notlar?.Add(S.K("radye.alanKesimi", alan.DaireIcCapM));
        return liste;
    }

    /// <param name="kalinlikM">Radye kalınlığı (m).</param>
    /// <param name="betonEKpa">Radye betonu elastisite modülü (kPa).</param>
    /// <param name="poisson">Radye betonu Poisson oranı.</param>
    /// <param name="yatakKnM3">Zemin yatak katsayısı k (kN/m³).</param>
    /// <param name="pasternakGpKnM">Pasternak kayma katsayısı Gp (kN/m) — 0 = Winkler.</param>
    /// <param name="hedefElemanM">Tercih edilen eleman kenarı (m, ~DxM).</param>
    /// <param name="duzgunYukKpa">Radye üzerindeki toplam düzgün yayılı yük (kPa) — radye ağırlığı hariç.</param>
    /// <param name="kazikBasinaYukKn">İsteğe bağlı kazık başına düşey yük (kN); verilirse kazık Kv'si bu yükle kurulur,
    /// 0 ise kombinasyonlardan ya da yapı yüklerinden hesaplanır.</param>
    /// <param name="toplamYukKn">İsteğe bağlı toplam yapı düşey yükü (kN); başka kaynak yoksa kazık sayısına bölünerek
    /// kullanılır.</param>
    public static RadyeKurulumSonucu Kur(
        KazikProjeModeli m, double kalinlikM, double betonEKpa, double poisson, double yatakKnM3, double pasternakGpKnM, double hedefElemanM, double duzgunYukKpa,
        double kazikBasinaYukKn = 0.0, double toplamYukKn = 0.0,
        IReadOnlyList<IReadOnlyList<Nk>>? delikler = null,
        bool kolonYukleriniUygula = true, bool kvYinelemesi = true,
        IProgress<RadyeIlerleme>? ilerleme = null,
        System.Threading.CancellationToken belirtec = default)
    {
        // r collects every note and result and is returned on every path. tabanKv stays null when
        // there are no piles or their Kv could not be found. plak is only assigned inside the
        // solve loop, and every later use of it comes after that loop.
        var r = new RadyeKurulumSonucu();
        RadyeKazigi? tabanKv = null;
        var kvTablosu = new List<(double yukKn, double kvKnM)>();
        RadyeSonucu plak = null!;

        // Sends progress only when a reporter was given. Any exception from the reporter is
        // swallowed, so a failing UI callback cannot stop the calculation.
        void Bildir(int yuzde, string metin)
        {
            if (ilerleme == null) return;
            try { ilerleme.Report(new RadyeIlerleme(yuzde, metin)); }
            catch { /* arayüz geri çağrısı hesabı bozmamalı */ }
        }

        // Samples Kv at 14 evenly spaced loads between the bounds. For example, with bounds 100
        // and 1300 kN the step is 1200/13 ≈ 92.3 kN. The lower bound is raised to at least 1 kN
        // and the upper to at least 1.5 times the lower, so a zero start gives the range 1 to 1.5
        // kN.
        void KvTablosuKur(double alt, double ust)
        {
            kvTablosu.Clear();
            alt = Math.Max(1.0, alt);
            ust = Math.Max(alt * 1.5, ust);
            var proje = m.HesapProjesi();
            for (int i = 0; i < 14; i++)
            {
                double yuk = alt + (ust - alt) * i / 13.0;
                double kv = KvKoprusu.Kv(proje, yuk, m.Ayarlar.KilKaliciOran, m.Ayarlar.KayaZKritM).Item1;
                // Points with Kv at or below 1e-9 are left out, so the table can end up with fewer
                // than 14 rows or none at all.
                if (kv > 1e-9) kvTablosu.Add((yuk, kv));
            }
            // The reported table range is updated only when at least two points exist; otherwise
            // it keeps its earlier values.
            if (kvTablosu.Count >= 2)
            {
                r.KvTabloAltKn = kvTablosu[0].yukKn;
                r.KvTabloUstKn = kvTablosu[^1].yukKn;
            }
        }

        // Linear interpolation in the Kv table, clamped to the first and last rows. For example,
        // between rows (100 kN, 50000) and (192.3 kN, 46000), a load of 146.15 kN gives 48000
        // kN/m. With an empty table it returns the base spring's Kv.
        double KvTablodan(double yukKn)
        {
            if (kvTablosu.Count == 0) return tabanKv!.KvKnM;
            if (yukKn <= kvTablosu[0].yukKn) return kvTablosu[0].kvKnM;
            if (yukKn >= kvTablosu[^1].yukKn) return kvTablosu[^1].kvKnM;
            for (int i = 1; i < kvTablosu.Count; i++)
            {
                if (yukKn <= kvTablosu[i].yukKn)
                {
                    var (y0, k0) = kvTablosu[i - 1];
                    var (y1, k1) = kvTablosu[i];
                    // The denominator is kept at least 1e-9 so that two rows at the same load
                    // cannot cause a division by zero.
                    return k0 + (k1 - k0) * (yukKn - y0) / Math.Max(1e-9, y1 - y0);
                }
            }
            return kvTablosu[^1].kvKnM;
        }

        // A cancellation requested before any work returns at once with the cancel flag set.
        if (belirtec.IsCancellationRequested) { r.IptalEdildi = true; r.Notlar.Add(S.K("genel.iptal")); return r; }
        Bildir(2, S.K("radye.alanKutusu"));
        // Without a defined area nothing can be meshed, so the method returns with only this note.
        if (!m.Alan.Var) { r.Notlar.Add(S.K("radye.alanYok")); return r; }

        // alanın kendi delikleri de verilen deliklere eklenir
        delikler = EtkinDelikler(m.Alan, delikler, r.Notlar);

        // Thicknesses of 0.05 m or less are rejected before any load is derived.
        if (kalinlikM <= 0.05) { r.Notlar.Add(S.K("radye.kalinligi005")); return r; }
        if (RadyeAgSinirlari.Reddedilir(hedefElemanM)) { r.Notlar.Add(RadyeAgSinirlari.RedMetni(hedefElemanM)); return r; }

        // Slab self-weight pressure is thickness times unit weight; for example, 0.8 m × 25 kN/m³
        // = 20 kPa.
        double betonYk = kalinlikM * m.Ayarlar.BetonBirimAgirligiKnM3;
        double ustTemelYk = CiftTemelUstTemel.AltPlagaEkKpa(m);
        double gKatsayisi; bool gBulundu;
        // Outside KipB the factor is 1 and no combination is read. In KipB a note records either
        // that the factor was not found or that a factor other than 1 was applied.
        if (!m.KipB) { gKatsayisi = 1.0; gBulundu = false; }
        else (gKatsayisi, gBulundu) = GKatsayisi.Oku(m.EtkinKombinasyon());
        if (m.KipB && !gBulundu)
            r.Notlar.Add(S.K("radye.gkBulunamadi", m.EtkinKombinasyon()));
        else if (m.KipB && Math.Abs(gKatsayisi - 1.0) > 1e-9)
            r.Notlar.Add(S.K("radye.gkUygulandi", m.EtkinKombinasyon(), gKatsayisi));
        // Both the slab self-weight and the extra load from CiftTemelUstTemel are scaled by the
        // same factor before they are added to the user's uniform load.
        betonYk *= gKatsayisi;
        ustTemelYk *= gKatsayisi;
        double toplamYayiliKpa = duzgunYukKpa + betonYk + ustTemelYk;
        r.OzAgirlikKpa = betonYk;
        r.UstTemelOzAgirlikKpa = ustTemelYk;
        r.Notlar.Add(S.K("radye.yayiliYuk", kalinlikM, m.Ayarlar.BetonBirimAgirligiKnM3, betonYk, duzgunYukKpa, toplamYayiliKpa));
        r.Notlar.AddRange(CiftTemelUstTemel.PlakNotlari(m, duzgunYukKpa));

        Bildir(8, S.K("radye.kazikYukleri"));
        var kvNotlari = new List<string>();
        // The per-pile load used to build Kv is taken from the first usable source, in this order:
        // an explicit per-pile value; in KipB, the point-load sum of the first service combination
        // (or the active one) divided by the pile count; outside KipB, the vertical G+Q structural
        // loads divided by the pile count; and finally the total given by the caller. For example,
        // 12000 kN over 24 piles gives 500 kN.
        if (m.Kaziklar.Count > 0)
        {
            string yukKaynagi = "";
            double kazikYukuKn = 0;
            if (kazikBasinaYukKn > 1e-9)
            {
                kazikYukuKn = kazikBasinaYukKn;
                yukKaynagi = S.K("radye.kaynakHesi");
            }
            else if (m.KipB)
            {
                string servisKombinasyonu = m.GercekKombinasyonlar().FirstOrDefault(KipBKombinasyon.ServisMi) ?? m.EtkinKombinasyon();
                double tekilToplam = m.KombinasyonTekilleri(servisKombinasyonu, 0.5).Sum(t => t.Item3);
                if (tekilToplam > 1e-9)
                {
                    kazikYukuKn = tekilToplam / m.Kaziklar.Count;
                    yukKaynagi = S.K("radye.dolayliCozum", servisKombinasyonu, tekilToplam, m.Kaziklar.Count);
                }
            }
            if (kazikYukuKn <= 1e-9 && !m.KipB)
            {
                double servisToplam = m.YapiYukleri.G.VKn + m.YapiYukleri.Q.VKn;
                if (servisToplam > 1e-9) { kazikYukuKn = servisToplam / m.Kaziklar.Count; yukKaynagi = S.K("radye.servisToplam", servisToplam, m.Kaziklar.Count); }
            }
            if (kazikYukuKn <= 1e-9 && toplamYukKn > 1e-9) { kazikYukuKn = toplamYukKn / m.Kaziklar.Count; yukKaynagi = S.K("radye.servisVerildi", toplamYukKn, m.Kaziklar.Count); }
            // If no source gives a positive load, Kv cannot be built and the setup stops here.
            if (kazikYukuKn <= 1e-9)
            {
                r.Notlar.Add(S.K("radye.kvSifir"));
                return r;
            }
            r.Notlar.Add(S.K("radye.kvKazik", kazikYukuKn, yukKaynagi));
            // In KipB, a caller total that differs from per-pile load × pile count by more than 5%
            // of max(1, that product) adds a warning. For example, 13000 against 12000 differs by
            // 1000, which exceeds 600, so a warning with ratio 1.083 is added.
            if (m.KipB && toplamYukKn > 1e-9)
            {
                double beklenenToplam = kazikYukuKn * m.Kaziklar.Count;
                if (Math.Abs(toplamYukKn - beklenenToplam) > 0.05 * Math.Max(1.0, beklenenToplam))
                    r.Notlar.Add(S.K("radye.kvNotDikkat", toplamYukKn, beklenenToplam, toplamYukKn / Math.Max(1e-9, beklenenToplam)));
            }
            // KvKoprusu.Uret builds the base spring from the chosen per-pile load; its notes are
            // held back and appended near the end of the note list.
            var (kazikKv, uretimNotlari) = KvKoprusu.Uret(m.HesapProjesi(), kazikYukuKn, 0, 0, m.Ayarlar.KilKaliciOran, m.Ayarlar.KayaZKritM);
            kvNotlari = uretimNotlari;
            // A Kv of zero means the pile cannot take this load. The method then writes a
            // rejection reason from the vertical capacity and returns without solving the plate.
            if (kazikKv.KvKnM <= 1e-9)
            {
                r.Notlar.AddRange(uretimNotlari);
                var kapasite = DuseyKapasite.Hesapla(m.HesapProjesi());
                double kirilmaKn = kapasite.Hesaplandi && kapasite.QtvKn > 1e-9 ? kapasite.QtvKn : 0.0;
                string giris = S.K("radye.redYayili", kazikYukuKn);
                string ayrinti;
                // The explanation has three cases: part of the pile length lies in layers without
                // resistance; no positive failure capacity exists; or a summary comparing the load
                // with Qt and with the failure load Qtv.
                if (kapasite.DayanimsizBoyM > 1e-9)
                {
                    ayrinti = S.K("radye.redRapor", kapasite.QtvKn, m.Kazik.CapM * 100, m.Kazik.BoyM)
                        + S.K("radye.redBoy", kapasite.DayanimsizBoyM)
                        + string.Join(", ", kapasite.DayanimsizTabakalar.Distinct())
                        + S.K("radye.redBoySonuc");
                }
                else if (kirilmaKn <= 1e-9)
                {
                    ayrinti = S.K("radye.redTukenmis");
                }
                else
                {
                    ayrinti = S.K("radye.redOzet", kapasite.QtKn, kapasite.QtvSuruklemesizKn, kapasite.QnKn, kirilmaKn)
                        + (kazikYukuKn > kapasite.QtKn
                            ? S.K("radye.redKarsilasimaz", kapasite.QtKn, kazikYukuKn, kazikYukuKn / Math.Max(1e-9, kapasite.QtKn))
                            : S.K("radye.redAmal", kazikYukuKn, kapasite.QtKn))
                        + S.K("radye.redIkiMertebe")
                        + (kazikYukuKn > kirilmaKn
                            ? S.K("radye.redKirilma", m.Kazik.CapM * 100, m.Kazik.BoyM)
                            : S.K("radye.redIkiMertebeSonuc"));
                }
                r.RedNedeni = giris + ayrinti;
                // For each soil layer that KayaSoketi returns a remark for, the overlap of the
                // layer with the pile's elevation range is found. Layers with no overlap are
                // skipped; others add their remark and the overlap length to the rejection text.
                foreach (var katman in m.Zemin.Tabakalar)
                {
                    string? serh = KayaSoketi.BirimSerhi(katman);
                    if (serh is null) continue;
                    double kotUst = Math.Min(katman.UstKotM, m.Kazik.UstKotM);
                    double kotAlt = Math.Max(katman.AltKotM, m.Kazik.AltKotM);
                    if (kotUst - kotAlt <= 1e-9) continue;
                    r.RedNedeni += " " + serh
                                + S.K("radye.redKayiyok")
                                + $"({kotUst - kotAlt:F1} m)"
                                + S.K("radye.redKaziyokPart2");
                }
                return r;
            }
            tabanKv = kazikKv;
            r.Notlar.Add(S.K("radye.bolunur", m.Kaziklar.Count, kazikKv.KvKnM, kazikKv.KttKnMRad, kazikYukuKn));
        }
        else
        {
            // With no piles, no base spring exists and the plate is solved on soil alone; every
            // later per-pile step then sees an empty list.
            r.Notlar.Add(S.K("radye.kvSifirNot"));
        }

        // her kazık için (K_v, K_tt) yayı
        var yaylar = new List<(double x, double y, RadyeKazigi kazik)>();
        // Every pile gets its own RadyeKazigi copied from the base spring, so later changes to one
        // pile's Kv do not affect the others.
        foreach (var kazikYeri in m.Kaziklar)
            yaylar.Add((kazikYeri.X, kazikYeri.Y, new RadyeKazigi
            {
                KvKnM = tabanKv!.KvKnM,
                KttKnMRad = tabanKv.KttKnMRad,
                MomentAktarir = tabanKv.MomentAktarir,
            }));

        // Group reduction needs at least two piles. Each pile's Kv is divided by its own divisor,
        // and the divisor is stored in GrupBolen so the Kv iteration can keep the same reduction.
        if (m.Ayarlar.RadyeGrupEtkilesimiKvAzalt && yaylar.Count >= 2)
        {
            var grupEtki = GrupEtkilesimAlfa.Hesapla(yaylar.Select(q => (q.x, q.y)).ToList(),
                m.Kazik.CapM, m.Kazik.BoyM, m.AniOturmaPoisson);
            if (grupEtki.Hesaplandi)
            {
                for (int i = 0; i < yaylar.Count; i++)
                {
                    yaylar[i].kazik.GrupBolen = grupEtki.Bolen[i];
                    yaylar[i].kazik.KvKnM /= grupEtki.Bolen[i];
                }
                r.GrupEtkilesimiKvAzaltildi = true;
                r.Notlar.Add(S.K("radye.grupEtki", grupEtki.RmM, grupEtki.Bolen.Min(), grupEtki.Bolen.Max()));
            }
            else r.Notlar.AddRange(grupEtki.Notlar);
        }

        Bildir(14, S.K("radye.ciftKoruk"));
        List<(double x, double y, double nKn)>? tekiller = null;
        // Point loads come from the active combination in KipB, or from the model's column loads
        // otherwise. In KipB the note also counts the Perde elements that have a footprint.
        if (kolonYukleriniUygula && m.KipB)
        {
            var etkinKombinasyon = m.EtkinKombinasyon();
            tekiller = m.KombinasyonTekilleri(etkinKombinasyon, 0.5);
            var elemanSayisi = m.UstYapiElemanlari.Count(u => u.Tip == ElemanTipi.Perde && u.AyakIziVar);
            var yukSayisi = m.KombinasyonYuku(etkinKombinasyon).Count;
            r.Notlar.Add(S.K("radye.tekilOzet", etkinKombinasyon, yukSayisi) +
                S.K("radye.ciftKoruk", tekiller.Sum(t => t.nKn))
                + (elemanSayisi > 0
                    ? S.K("radye.ciftKoruk.zarf", elemanSayisi, tekiller.Count) + S.K("radye.ciftKoruk.zarf2")
                    : S.K("radye.ciftKoruk.noKolon")) + S.K("radye.ciftKorukSonuc"));
            if (m.ZarfKombinasyonlari().Count > 0 && KombinasyonOkuyucu.ZarfMi(etkinKombinasyon))
                r.Notlar.Add(S.K("radye.digeriler", etkinKombinasyon));
        }
        else if (kolonYukleriniUygula && m.KolonYukleri.Count > 0)
        {
            tekiller = new List<(double x, double y, double nKn)>();
            int konumsuzSayisi = 0;
            foreach (var kolonYuku in m.KolonYukleri)
            {
                // A column load at exactly (0, 0) is treated as having no location; it is counted
                // and skipped rather than placed at the origin.
                if (Math.Abs(kolonYuku.XM) < 1e-12 && Math.Abs(kolonYuku.YM) < 1e-12) { konumsuzSayisi++; continue; }
                tekiller.Add((kolonYuku.XM, kolonYuku.YM, kolonYuku.NKn));
            }
            r.Notlar.Add(S.K("radye.tekilHers", tekiller.Count, tekiller.Sum(t => t.nKn))
                + (konumsuzSayisi > 0 ? S.K("radye.tekilHersKonum", konumsuzSayisi) + S.K("radye.tekilHersKonum2") : ""));
        }

        if (tekiller != null && tekiller.Count > 0)
        {
            // The position check compares the point loads with the area corners. When it was
            // computed and is not reliable, all point loads are dropped and the result is marked
            // unreliable.
            var konumDenetimi = YukKonumDenetimi.Denetle(tekiller, m.Alan.Koseler);
            r.KonumDenetimi = konumDenetimi;
            r.Notlar.AddRange(konumDenetimi.Notlar);
            if (konumDenetimi.Hesaplandi && !konumDenetimi.Guvenilir)
            {
                r.TekilYuklerAtlandi = true;
                r.Guvenilir = false;
                tekiller = null;
            }
        }
        // An empty list is turned into null so the plate solver and the later totals see "no point
        // loads" in one form only.
        if (tekiller != null && tekiller.Count == 0) tekiller = null;
        if (kolonYukleriniUygula)
            r.Notlar.AddRange(CiftTemelAktarimi.Notlar(m));
        if (kolonYukleriniUygula && m.KipB)
            r.Notlar.AddRange(m.CiftTemelEksantrikNotlari(null));

        // Kolon momentleri (kombinasyon bazlı M_x/M_y) → plak FEM'ine
        List<(double x, double y, double mxKnM, double myKnM)>? momentler = null;
        // Column moments go to the plate only when the setting allows it, loads are applied, KipB
        // is active, and point loads survived the position check. Otherwise a note may report the
        // moments that were left out.
        if (m.Ayarlar.KolonMomentiPlagaGirer && kolonYukleriniUygula && m.KipB && tekiller is { Count: > 0 })
        {
            var etkinKombinasyon = m.EtkinKombinasyon();
            var momentListesi = m.KombinasyonMomentleri(etkinKombinasyon, 0.5);
            if (momentListesi.Count > 0)
            {
                momentler = momentListesi;
                double mxToplam = momentListesi.Sum(q => Math.Abs(q.Item3));
                double myToplam = momentListesi.Sum(q => Math.Abs(q.Item4));
                double burulmaToplam = m.KombinasyonYuku(etkinKombinasyon).Sum(t => Math.Abs(t.TKnM));
                r.Notlar.Add(S.K("radye.kolonMoment", momentListesi.Count, mxToplam, myToplam));
                if (burulmaToplam > 1e-9)
                    r.Notlar.Add(S.K("radye.kolonMoment2", burulmaToplam));
            }
            else if (m.KombinasyonYuku(etkinKombinasyon).Any(t => Math.Abs(t.MxKnM) > 1e-9 || Math.Abs(t.MyKnM) > 1e-9))
            {
                // This note is used when the combination loads carry Mx or My but no moment list
                // could be formed from them.
                r.Notlar.Add(S.K("radye.kolonEksantrikPlak"));
            }
        }
        else if (!m.Ayarlar.KolonMomentiPlagaGirer)
        {
            // When moments are switched off, the service moments are still summed for the note.
            // Outside KipB the combination name is empty and the list stays empty.
            var etkinKombinasyon = m.KipB ? m.EtkinKombinasyon() : "";
            var servisMomentleri = etkinKombinasyon.Length > 0 ? m.KombinasyonMomentleri(etkinKombinasyon, 0.5) : new List<(double x, double y, double mxKnM, double myKnM)>();
            double mxToplam = servisMomentleri.Sum(q => Math.Abs(q.Item3));
            double myToplam = servisMomentleri.Sum(q => Math.Abs(q.Item4));
            r.Notlar.Add(S.K("radye.kolonMoment.hayir", servisMomentleri.Count, mxToplam, myToplam));
        }

        // kolon/perde konumlarının kazıklarla örtüşme denetimi
        if (yaylar.Count > 0)
        {
            var kolonlar = new List<(string ad, double x, double y, double nKn)>();
            if (m.UstYapiElemanlari.Count > 0)
            {
                // Element loads are summed per name from the column loads. When there are none,
                // KipB falls back to combination loads, using the absolute value of each sum. A
                // null name is stored as an empty key, so unnamed elements share one entry.
                Dictionary<string, double> elemanYukleri = m.KolonYukleri
                    .GroupBy(d => d.Ad ?? "")
                    .ToDictionary(g => g.Key, g => g.Sum(d => d.NKn));
                if (elemanYukleri.Count == 0 && m.KipB)
                    elemanYukleri = m.KombinasyonYuku(m.EtkinKombinasyon())
                        .GroupBy(d => d.Eleman ?? "")
                        .ToDictionary(g => g.Key, g => Math.Abs(g.Sum(d => d.NKn)));
                foreach (var u in m.UstYapiElemanlari)
                    kolonlar.Add((string.IsNullOrWhiteSpace(u.Ad) ? "(adsız eleman)" : u.Ad, u.XM, u.YM,
                        elemanYukleri.TryGetValue(u.Ad ?? "", out double elemanYuku) ? elemanYuku : 0.0));
            }
            else
            {
                foreach (var kolonYuku in m.KolonYukleri)
                    kolonlar.Add((string.IsNullOrWhiteSpace(kolonYuku.Ad) ? "(adsız kolon)" : kolonYuku.Ad, kolonYuku.XM, kolonYuku.YM, kolonYuku.NKn));
            }
            if (kolonlar.Count > 0)
            {
                var kazikNoktalari = new List<(double x, double y, int no)>();
                for (int i = 0; i < yaylar.Count; i++)
                    kazikNoktalari.Add((yaylar[i].x, yaylar[i].y, i < m.Kaziklar.Count ? m.Kaziklar[i].No : i + 1));
                var ortuDenetimi = KazikOrtusuDenetimi.Denetle(kolonlar, kazikNoktalari);
                r.OrtuDenetimi = ortuDenetimi;
                r.Notlar.AddRange(ortuDenetimi.Notlar);
            }
        }

        // The Kv table is built only when iteration is requested and a base spring exists. It
        // spans 0.2 to 2.6 times a start load; for example, a start load of 500 kN gives 100 to
        // 1300 kN. With fewer than two usable rows the table is cleared and the plate is solved
        // once with fixed Kv.
        if (kvYinelemesi && tabanKv != null)
        {
            Bildir(20, "Kazık Kv tablosu kuruluyor…");
            // The start load is the explicit per-pile value, otherwise the caller's total divided
            // by the pile count, otherwise zero. It is not the source-chosen pile load used above.
            double baslangicYukuKn = kazikBasinaYukKn > 1e-9 ? kazikBasinaYukKn
                : toplamYukKn > 1e-9 ? toplamYukKn / Math.Max(1, m.Kaziklar.Count) : 0.0;
            KvTablosuKur(0.2 * baslangicYukuKn, 2.6 * baslangicYukuKn);
            if (kvTablosu.Count < 2)
            {
                kvTablosu.Clear();
                r.Notlar.Add(S.K("radye.kvTablosuYok"));
            }
        }

        // Plak çözümü; kazık Kv'leri yüke bağlı tablodan yakınsayana dek güncellenir
        int yineleme = 0;
        bool yakinsadi = false;
        // Each pass solves the plate with the current springs. The loop stops after one solve
        // without a table, after the eighth solve, on convergence, or when the table cannot cover
        // the loads.
        while (true)
        {
            yineleme++;
            // A cancellation during iteration clears Hesaplandi and returns before any pile
            // results are written.
            if (belirtec.IsCancellationRequested)
            {
                r.Hesaplandi = false;
                r.IptalEdildi = true;
                r.Notlar.Add(S.K("genel.iptal"));
                return r;
            }
            // Progress rises by 8 per pass from 26 and is capped at 74; for example, pass 1
            // reports 34 and pass 6 or later reports 74.
            Bildir(Math.Min(74, 26 + 8 * yineleme), $"Plak çözülüyor (yineleme {yineleme})…");
            plak = RadyePlakFem.CozPoligon(m.Alan.Koseler, delikler, kalinlikM, betonEKpa, poisson, yatakKnM3, hedefElemanM, toplamYayiliKpa, pasternakGpKnM, tekiller, yaylar, momentler);
            // A failed plate solve returns at once with the solver's notes; no later check runs.
            if (!plak.Hesaplandi)
            {
                r.Notlar.AddRange(plak.Notlar);
                return r;
            }
            // A table-refresh pass still counts toward the eight-solve limit, because the counter
            // rises on every pass.
            if (kvTablosu.Count == 0 || yineleme >= 8) break;

            // Pile load is Kv times the plate value WDugum at the pile's I, J. Only positive loads
            // are kept to test the table range.
            var kazikYukleri = yaylar
                .Select(k => k.kazik.KvKnM * plak.WDugum(k.kazik.I, k.kazik.J))
                .Where(n => n > 1e-9)
                .ToList();
            // If the loads fall more than 0.1% outside the table, the table is rebuilt from 0.5 ×
            // smallest to 1.5 × largest load, at most three times in all. Each rebuild is followed
            // by a fresh solve with the Kv values left unchanged.
            if (kazikYukleri.Count > 0 && r.KvTabloTazeleme < 3)
            {
                double enKucukYuk = kazikYukleri.Min();
                double enBuyukYuk = kazikYukleri.Max();
                if (enKucukYuk < kvTablosu[0].yukKn * 0.999 || enBuyukYuk > kvTablosu[^1].yukKn * 1.001)
                {
                    double eskiAlt = kvTablosu[0].yukKn;
                    double eskiUst = kvTablosu[^1].yukKn;
                    KvTablosuKur(0.5 * enKucukYuk, 1.5 * enBuyukYuk);
                    r.KvTabloTazeleme++;
                    if (kvTablosu.Count < 2)
                    {
                        kvTablosu.Clear();
                        r.Notlar.Add("Kv tablosu genişletilemedi; yineleme durduruldu.");
                        break;
                    }
                    // If the rebuilt table's top did not rise more than 1% above the old top while
                    // the largest load still exceeds it by more than 1%, no Kv can be found at
                    // higher loads. The result is then marked unreliable and the iteration stops.
                    if (!(kvTablosu[^1].yukKn > eskiUst * 1.01) && enBuyukYuk > kvTablosu[^1].yukKn * 1.01)
                    {
                        r.Notlar.Add(S.K("radye.kvTabloTavan", enBuyukYuk, kvTablosu[^1].yukKn));
                        r.Guvenilir = false;
                        break;
                    }
                    r.Notlar.Add(S.K("radye.kvTabloTazelendi", r.KvTabloTazeleme, enKucukYuk, enBuyukYuk, eskiAlt, eskiUst,
                        kvTablosu[0].yukKn, kvTablosu[^1].yukKn));
                    continue;
                }
            }

            double enBuyukDegisim = 0.0;
            // Each pile's Kv moves halfway toward the table value divided by its group divisor.
            // The change is measured relative to max(1, current Kv). For example, going from 50000
            // to a target of 46000 gives a change of 0.08 and a new Kv of 48000.
            foreach (var (_, _, kazik) in yaylar)
            {
                double nKn = kazik.KvKnM * plak.WDugum(kazik.I, kazik.J);
                if (nKn <= 1e-9) continue;
                double yeniKv = KvTablodan(nKn);
                enBuyukDegisim = Math.Max(enBuyukDegisim, Math.Abs(yeniKv / kazik.GrupBolen - kazik.KvKnM) / Math.Max(1.0, kazik.KvKnM));
                kazik.KvKnM = 0.5 * kazik.KvKnM + 0.5 * (yeniKv / kazik.GrupBolen);
            }
            // Convergence means no pile changed by 2% or more in this pass.
            if (enBuyukDegisim < 0.02)
            {
                yakinsadi = true;
                break;
            }
        }

        // Kv values are reported as varying between piles only when their spread exceeds 0.5% of
        // max(1, largest Kv).
        if (kvTablosu.Count > 0)
        {
            double enKucukKv = yaylar.Min(k => k.kazik.KvKnM);
            double enBuyukKv = yaylar.Max(k => k.kazik.KvKnM);
            bool kvFarkli = enBuyukKv - enKucukKv > 0.005 * Math.Max(1.0, enBuyukKv);
            r.Notlar.Add($"Kv yinelemesi: {yineleme} adım"
                + (yakinsadi ? " (yakınsadı)" : " (yakınsama sağlanamadı)")
                + $"; tablo aralığı {r.KvTabloAltKn:F0}–{r.KvTabloUstKn:F0} kN"
                + (r.KvTabloTazeleme > 0 ? $", {r.KvTabloTazeleme} kez genişletildi" : "")
                + ". "
                + (kvFarkli
                    ? $"Kazık Kv'leri {enKucukKv:F0}–{enBuyukKv:F0} kN/m arasında." + " Kv yüke göre kazıktan kazığa değişiyor."
                    : $"Tüm kazıklarda Kv ≈ {enKucukKv:F0} kN/m." + " Kv kazıklar arasında değişmiyor."));
        }

        Bildir(78, "Kazık yükleri toplanıyor…");
        r.Plak = plak;
        r.Yaylar.AddRange(yaylar.Select(k => k.kazik));
        // Final pile loads use the last solved plate and the last Kv values. Piles are matched to
        // model numbers by index, so yaylar keeps the same order as Kaziklar.
        for (int i = 0; i < yaylar.Count; i++)
        {
            var (x, y, kazik) = yaylar[i];
            double oturma = plak.WDugum(kazik.I, kazik.J);
            r.KazikYukleri.Add(new KazikYuku { No = m.Kaziklar[i].No, X = x, Y = y, OturmaM = oturma, NKn = kazik.KvKnM * oturma });
        }
        if (r.KazikYukleri.Count > 0)
            r.Notlar.Add(S.K("radye.kazikYukOzet", r.KazikYukleri.Count, r.EnBuyukNKn, r.EnKucukNKn, r.ToplamNKn));

        Bildir(84, "Kazık kapasiteleri denetleniyor…");
        // The capacity check needs both pile loads and soil data.
        if (r.KazikYukleri.Count > 0 && m.Zemin.Var)
        {
            var negatif = m.NegatifSurtunmeyiTazele();
            var hesapProjesi = m.HesapProjesi();
            var kapasite = DuseyKapasite.Hesapla(hesapProjesi);
            if (kapasite.Hesaplandi)
            {
                r.Notlar.Add(!negatif.KararVerildi
                    ? "Negatif sürtünme değerlendirilemedi."
                    : $"Negatif sürtünme: {negatif.NegatifTabakaSayisi} tabaka; uç tabakası '{negatif.UcTabakaAdi}'"
                      + (negatif.UcSert ? " (sert)" : " (sert değil)") + ".");
                // The failure load is Qs + Qu. The working capacity is the drag-free Qtv when that
                // is positive, otherwise Qtv. Loads are compared with a 1e-9 tolerance, and
                // tension is counted from negative loads.
                double kirilmaKn = kapasite.QsKn + kapasite.QuKn;
                double tasimaKn = kapasite.QtvSuruklemesizKn > 1e-9 ? kapasite.QtvSuruklemesizKn : kapasite.QtvKn;
                double qtvKn = kapasite.QtvKn;
                r.KapasiteAsanKazikAdedi = r.KazikYukleri.Count(k => k.NKn > tasimaKn + 1e-9);
                int kirilmayiAsan = r.KazikYukleri.Count(k => k.NKn > kirilmaKn + 1e-9);
                r.CekmeyeGirenKazikAdedi = r.KazikYukleri.Count(k => k.NKn < -1e-9);
                r.Notlar.Add(S.K("radye.kapasiteBaslik"));
                string kapasiteOzeti = $"En büyük kazık yükü {r.EnBuyukNKn:F0} kN; taşıma gücü {tasimaKn:F0} kN; kırılma yükü (Qs+Qu) {kirilmaKn:F0} kN. ";
                string kapasiteSonucu;
                if (r.KapasiteAsanKazikAdedi != 0)
                {
                    kapasiteSonucu = $"{r.KapasiteAsanKazikAdedi} kazık taşıma gücünü aşıyor"
                        + (kirilmayiAsan <= 0
                            ? "."
                            : $"; {kirilmayiAsan} kazık kırılma yükünü de aşıyor" + ".");
                }
                else
                {
                    kapasiteSonucu = "Tüm kazıklar taşıma gücü içinde.";
                }
                r.Notlar.Add(kapasiteOzeti + kapasiteSonucu);
                // The negative-friction note is added only when Qn is positive and the working
                // capacity differs from Qtv.
                if (kapasite.QnKn > 1e-9 && Math.Abs(qtvKn - tasimaKn) > 1e-9)
                    r.Notlar.Add(S.K("radye.negatifSurtunmeKapasite", tasimaKn, kapasite.QnKn, qtvKn));
                // Any pile above the failure load makes the whole result unreliable.
                if (kirilmayiAsan > 0)
                {
                    r.Guvenilir = false;
                    r.Notlar.Add(S.K("radye.kirilmaAsildi"));
                }
                if (r.CekmeyeGirenKazikAdedi > 0)
                {
                    var cekme = DuseyKapasite.Cekme(hesapProjesi);
                    // The largest tension is the negated smallest pile load, and it is compared
                    // directly with the tension capacity's Qtv.
                    double cekmeYukuKn = -r.EnKucukNKn;
                    string cekmeNotu = $"{r.CekmeyeGirenKazikAdedi} kazık çekmeye giriyor; en büyük çekme {cekmeYukuKn:F0} kN; ";
                    string cekmeSonucu = !cekme.Hesaplandi
                        ? "çekme kapasitesi hesaplanamadı"
                        : $"çekme kapasitesi {cekme.QtvKn:F0} kN" + (cekmeYukuKn <= cekme.QtvKn ? " (yeterli)" : " (yetersiz)");
                    r.Notlar.Add(cekmeNotu + cekmeSonucu + ".");
                }
            }
        }

        Bildir(90, "Yük dengesi denetleniyor…");
        // The plate area adds Dx × Dy for each active element, so holes are excluded. Without an
        // activity array the full grid is used; for example, a 40 × 30 grid of 0.5 m elements
        // gives 300 m².
        double plakAlaniM2 = 0.0;
        if (plak.AktifEleman.Length > 0)
        {
            for (int j = 0; j < plak.Ny; j++)
                for (int i = 0; i < plak.Nx; i++)
                    if (plak.Aktif(i, j)) plakAlaniM2 += plak.DxM * plak.DyM;
        }
        else
        {
            plakAlaniM2 = plak.Nx * plak.Ny * plak.DxM * plak.DyM;
        }
        r.YayiliToplamKn = toplamYayiliKpa * plakAlaniM2;
        r.TekilToplamKn = tekiller != null ? tekiller.Sum(t => t.nKn) : 0.0;

        double yapiToplamiKn = 0.0;
        string yapiKaynagi = "";
        // The structural total for the balance check uses the same source order as the pile load:
        // the service combination in KipB, G+Q otherwise.
        if (m.KipB)
        {
            string servisKombinasyonu = m.GercekKombinasyonlar().FirstOrDefault(KipBKombinasyon.ServisMi) ?? m.EtkinKombinasyon();
            yapiToplamiKn = m.KombinasyonTekilleri(servisKombinasyonu, 0.5).Sum(t => t.Item3);
            yapiKaynagi = "'" + servisKombinasyonu + "' kombinasyonu";
        }
        else
        {
            yapiToplamiKn = m.YapiYukleri.G.VKn + m.YapiYukleri.Q.VKn;
            yapiKaynagi = "G+Q yapı yükleri";
        }
        r.Notlar.Add(ustTemelYk > 1e-12
            ? S.K("radye.yukDengesiUstTemel", toplamYayiliKpa, duzgunYukKpa, betonYk, ustTemelYk, plakAlaniM2, r.YayiliToplamKn, r.TekilToplamKn, r.ToplamUygulananKn)
            : S.K("radye.yukDengesi", toplamYayiliKpa, duzgunYukKpa, betonYk, plakAlaniM2, r.YayiliToplamKn, r.TekilToplamKn, r.ToplamUygulananKn));
        // The reaction check compares pile loads plus soil reaction with the total applied load
        // and reports the difference as a percentage, or 0 when nothing was applied.
        r.ZeminTepkisiKn = RadyePlakFem.ZeminTepkisiKn(plak, yatakKnM3);
        double tepkiToplamiKn = r.ToplamNKn + r.ZeminTepkisiKn;
        r.Notlar.Add(S.K("radye.tepkiDengesi", r.ToplamNKn, r.ZeminTepkisiKn, tepkiToplamiKn, r.ToplamUygulananKn,
            r.ToplamUygulananKn > 1e-9 ? 100.0 * Math.Abs(tepkiToplamiKn - r.ToplamUygulananKn) / r.ToplamUygulananKn : 0.0));
        r.OzAgirlikToplamKn = betonYk * plakAlaniM2;
        r.UstTemelOzAgirlikToplamKn = ustTemelYk * plakAlaniM2;
        // The load carried over from the structure is the applied total minus slab and
        // upper-foundation self-weight. For example, against a structural total of 12000 kN, 10800
        // kN gives a 10% deviation and passes. 9000 kN gives 25%, which is reported as 3000 kN
        // missing.
        double aktarilanYapiYukuKn = r.ToplamUygulananKn - r.OzAgirlikToplamKn - r.UstTemelOzAgirlikToplamKn;
        if (r.UstTemelOzAgirlikToplamKn > 1e-9 && yapiToplamiKn > 1e-9)
            r.Notlar.Add(S.K("radye.ustTemelHaric", r.UstTemelOzAgirlikToplamKn));
        if (yapiToplamiKn > 1e-9)
        {
            double sapma = Math.Abs(aktarilanYapiYukuKn - yapiToplamiKn) / yapiToplamiKn;
            string dengeNotu;
            if (sapma <= 0.2)
            {
                dengeNotu = $"Yük denetimi: {yapiKaynagi} toplamı {yapiToplamiKn:F0} kN, radyeye aktarılan yapı yükü {aktarilanYapiYukuKn:F0} kN (fark %{100 * sapma:F1}). "
                    + $"Toplam uygulanan {r.ToplamUygulananKn:F0} kN, öz ağırlık {r.OzAgirlikToplamKn:F0} kN."
                    + " Yükler tutarlı.";
            }
            else if (aktarilanYapiYukuKn <= yapiToplamiKn)
            {
                dengeNotu = "Yük denetimi UYARISI: "
                    + $"{yapiKaynagi} toplamı {yapiToplamiKn:F0} kN, radyeye aktarılan yapı yükü yalnız {aktarilanYapiYukuKn:F0} kN "
                    + $"(%{100 * aktarilanYapiYukuKn / yapiToplamiKn:F1}; eksik {yapiToplamiKn - aktarilanYapiYukuKn:F0} kN)."
                    + " Yüklerin bir kısmı plağa girmemiş olabilir.";
            }
            else
            {
                dengeNotu = "Yük denetimi UYARISI: "
                    + $"{yapiKaynagi} toplamı {yapiToplamiKn:F0} kN, radyeye aktarılan yapı yükü {aktarilanYapiYukuKn:F0} kN "
                    + $"(%{100 * (aktarilanYapiYukuKn / yapiToplamiKn - 1):F1} fazla; "
                    + $"{aktarilanYapiYukuKn / yapiToplamiKn:F2} kat)."
                    + " Yükler çift sayılmış olabilir.";
            }
            r.Notlar.Add(dengeNotu);
        }
        else
        {
            r.Notlar.Add(S.K("radye.yapiYukuYok", yapiKaynagi));
        }

        // The split between piles and soil is noted whenever piles exist and load was applied; a
        // negative soil share adds an extra remark.
        if (r.KazikYukleri.Count > 0 && r.ToplamUygulananKn > 1e-9)
            r.Notlar.Add(S.K("radye.kv.zeminPayi", r.ToplamNKn, 100 * r.KazikPayiOran, r.ZeminPayiKn, 100 * (1 - r.KazikPayiOran), r.ZeminPayiKn < 0 ? S.K("radye.kv.negative") : ""));

        string yatakNotu = S.K("radye.yatagi", yatakKnM3);
        if (yatakKnM3 <= 1e-9)
            yatakNotu += S.K("radye.yatagi.eps005");
        // The given subgrade modulus is compared with the model's value; within 2% it is reported
        // as matching.
        if (m.YataklanmaKnM3 > 1e-9)
            yatakNotu += S.K("radye.yatagi.txt1", m.YataklanmaKnM3) + (Math.Abs(yatakKnM3 - m.YataklanmaKnM3) <= 0.02 * m.YataklanmaKnM3 ? S.K("radye.yatagi.tiSamania") : S.K("radye.yatagi.tamamlan"));
        else
            yatakNotu += S.K("radye.yatagi.medium");
        var (minX, minY, maxX, maxY) = m.Alan.Kutu();
        // The short and long sides come from the area's bounding box, not from the polygon itself.
        double kisaKenar = Math.Min(maxX - minX, maxY - minY); // radye sınır-kutusu kısa kenarı
        double uzunKenar = Math.Max(maxX - minX, maxY - minY);
        // Foundation depth falls back to the slab thickness when the model gives none. The spring
        // suggestion is evaluated at the soil top level minus the thickness.
        double temelDerinligi = m.TemelDerinligiM > 1e-9 ? m.TemelDerinligiM : Math.Max(0.0, kalinlikM);
        var yayOnerisi = RadyeZeminYayi.Oner(m.Zemin, m.Zemin.UstKotM - kalinlikM, kisaKenar,
            m.AniOturmaPoisson, uzunKenar, temelDerinligi, m.AniOturmaEsKpa, m.SikisabilirKalinlikM);
        if (yayOnerisi.Hesaplandi && yayOnerisi.YatakKnM3 > 1e-9)
        {
            yatakNotu += S.K("radye.yatagi.txt2", yayOnerisi.ElastiktenGeldi ? S.K("radye.yatagi.e1") : S.K("radye.yatagi.eDerleme"))
                + $"{yayOnerisi.YatakKnM3:F0}" + S.K("radye.yatagi.txt3")
                + (yayOnerisi.NuRapordan && yayOnerisi.HRapordan
                    ? ""
                    : S.K("radye.yatagi.orkM")
                      + (yayOnerisi.NuRapordan ? "" : S.K("radye.yatagi.teCoz"))
                      + (yayOnerisi.HRapordan ? "" : S.K("radye.yatagi.balH"))
                      + ")");
            double yatakMin = Math.Min(yatakKnM3, yayOnerisi.YatakKnM3);
            double yatakMax = Math.Max(yatakKnM3, yayOnerisi.YatakKnM3);
            // When the given and suggested subgrade moduli differ by more than a factor of 3, a
            // note with the ratio is added; for example, 10000 and 40000 give 4.
            if (yatakMin > 1e-9 && yatakMax > 3 * yatakMin)
                yatakNotu += " " + S.K("radye.yatagi.yapay.txt1", yatakMax / yatakMin) + S.K("radye.yatagi.yapay.txt2");
        }
        else
        {
            yatakNotu += S.K("radye.yatagi.yayHes");
        }
        r.Notlar.Add(yatakNotu);
        if (pasternakGpKnM > 1e-9 && yatakKnM3 > 1e-9)
        {
            var (pMinX, pMinY, pMaxX, pMaxY) = m.Alan.Kutu();
            double kisaKenarP = Math.Min(pMaxX - pMinX, pMaxY - pMinY);
            // The Pasternak length is sqrt(Gp / k); for example, Gp = 20000 and k = 5000 give 2 m.
            // Above a quarter of the short side (1.5 m for a 6 m side) a note gives it as a
            // percentage of that side, here 33%.
            double pasternakBoyu = Math.Sqrt(pasternakGpKnM / yatakKnM3);
            r.Notlar.Add(S.K("radye.pasternakParam", pasternakGpKnM, yatakKnM3, pasternakBoyu, kisaKenarP));
            if (pasternakBoyu > 0.25 * kisaKenarP)
                r.Notlar.Add(S.K("radye.winklerGeriDüşer", 100 * pasternakBoyu / Math.Max(1e-9, kisaKenarP)));
        }

        Bildir(93, S.K("radye.distorsiyonKont"));
        if (plak.Hesaplandi && plak.W.Length > 0)
        {
            var distorsiyonNoktalari = new List<DistorsiyonNoktasi>((plak.Nx + 1) * (plak.Ny + 1));
            for (int j = 0; j <= plak.Ny; j++)
                for (int i = 0; i <= plak.Nx; i++)
                {
                    // yalnız aktif bölgeye değen düğümler (delik kenarındaki ölü düğüm oturması 0 kayıtlanır ve distorsiyonu yapayca şişirirdi)
                    bool aktifeDeger = false;
                    // A node is kept only if one of the up to four elements around it is active.
                    for (int ej = j - 1; ej <= j && !aktifeDeger; ej++)
                        for (int ei = i - 1; ei <= i && !aktifeDeger; ei++)
                            if (ei >= 0 && ej >= 0 && ei < plak.Nx && ej < plak.Ny && plak.Aktif(ei, ej)) aktifeDeger = true;
                    if (aktifeDeger)
                        distorsiyonNoktalari.Add(new DistorsiyonNoktasi(plak.X0M + i * plak.DxM, plak.Y0M + j * plak.DyM, plak.WDugum(i, j)));
                }
            var olcumNoktalari = new List<(double x, double y)>();
            string olcumKaynagi = "";
            // Measurement points come from structural elements when there are at least two,
            // otherwise from located column loads. Pile positions replace them when fewer than two
            // remain.
            if (m.UstYapiElemanlari.Count >= 2)
            {
                foreach (var u in m.UstYapiElemanlari) olcumNoktalari.Add((u.XM, u.YM));
                olcumKaynagi = S.K("radye.distCerceve", olcumNoktalari.Count);
            }
            else if (m.KolonYukleri.Count >= 2)
            {
                foreach (var k in m.KolonYukleri)
                    if (Math.Abs(k.XM) + Math.Abs(k.YM) > 1e-12) olcumNoktalari.Add((k.XM, k.YM));
                olcumKaynagi = S.K("radye.distKolon", olcumNoktalari.Count);
            }
            if (olcumNoktalari.Count < 2 && m.Kaziklar.Count >= 2)
            {
                olcumNoktalari.Clear();
                foreach (var k in m.Kaziklar) olcumNoktalari.Add((k.X, k.Y));
                olcumKaynagi = S.K("radye.distKazik", olcumNoktalari.Count) + S.K("radye.distKaziSecim");
                if (m.Ayarlar.DistorsiyonOlcuBoyuM <= 0.49)
                    r.Notlar.Add(S.K("radye.ridve.uyari"));
            }
            double olcuBoyu = m.Ayarlar.DistorsiyonOlcuBoyuM;
            DistorsiyonSonucu distorsiyon;
            // A gauge length above 0.49 m replaces the measurement points with a two-point profile
            // from (0, 0) to (length, 0). Otherwise the measurement points are used, or none when
            // fewer than two exist.
            if (olcuBoyu > 0.49)
            {
                var profil = new List<(double x, double y)> { (0, 0), (olcuBoyu, 0) };
                distorsiyon = AcisalDistorsiyon.Hesapla(distorsiyonNoktalari, profil, m.Ayarlar.DistorsiyonSinirPayda,
                    S.K("radye.distBilgi", olcuBoyu));
                r.Notlar.Add(S.K("kv.customUslup", olcuBoyu) + (olcumNoktalari.Count >= 2 ? olcumKaynagi + " " : ""));
            }
            else distorsiyon = AcisalDistorsiyon.Hesapla(distorsiyonNoktalari, olcumNoktalari.Count >= 2 ? olcumNoktalari : null, m.Ayarlar.DistorsiyonSinirPayda, olcumKaynagi);
            r.Distorsiyon = distorsiyon;
            r.Notlar.AddRange(distorsiyon.Notlar);
            if (tekiller != null && tekiller.Count > 0 && m.UstYapiElemanlari.Count >= 2 && tekiller.Count > m.UstYapiElemanlari.Count)
                r.Notlar.Add(S.K("radye.kv.kombinSiyahOgret", tekiller.Count, m.UstYapiElemanlari.Count));
            if (distorsiyon.Hesaplandi && !distorsiyon.SinirIcinde)
                r.Notlar.Add(S.K("radye.kv.taliYokama"));
        }

        // The triangle-mesh solve is a comparison run. Its result replaces nothing unless the gate
        // says it is computed and suitable, and any failure except cancellation becomes a note
        // instead of stopping the setup.
        if (m.Ayarlar.RadyeUcgenGecisAnahtari)
        {
            try
            {
                var kazikKvleri = yaylar.Select(k => (k.x, k.y, k.kazik.KvKnM)).ToList();
                IReadOnlyList<(double x, double y, double nKn)>? ucgenTekiller = tekiller;
                // The element size reuses the solved plate's Dx when it is above 1e-6, otherwise
                // the requested size.
                var ucgenSonuc = RadyeUcgenFem.Coz(m.Alan.Koseler, delikler, kalinlikM, betonEKpa, poisson, yatakKnM3,
                    plak.DxM > 1e-6 ? plak.DxM : hedefElemanM, toplamYayiliKpa,
                    ucgenTekiller, kazikKvleri, 20000, 1e-10);
                var gecis = RadyeGecisAnahtari.Degerlendir(
                    plak.MaksWM,
                    ucgenSonuc,
                    pasternakGpKnM,
                    m.Ayarlar.KolonMomentiPlagaGirer,
                    momentler is { Count: > 0 },
                    m.UstYapiElemanlari.Any(u => u.AyakIziVar),
                    kazikKvleri.Count > 0 ? kazikKvleri.Min(c => c.KvKnM) : 0.0,
                    kazikKvleri.Count > 0 ? kazikKvleri.Max(c => c.KvKnM) : 0.0);
                r.GecisKapisi = gecis;
                if (gecis.Hesaplandi && gecis.Uygun) r.SonUcgen = ucgenSonuc;
                foreach (var not in RadyeGecisAnahtari.Notlar(gecis, plak.MaksWM))
                    r.Notlar.Add(S.Metin(not));
            }
            catch (Exception hata) when (hata is not OperationCanceledException)
            {
                r.Notlar.Add(S.K("radye.ucgenFemGecis", hata.Message));
            }
        }

        // Grup oturması (eşdeğer radye) ile plaktaki ortalama kazık oturmasının karşılaştırılması
        if (r.KazikYukleri.Count >= 2 && r.ToplamUygulananKn > 1e-9)
        {
            try
            {
                var grupProjesi = m.HesapProjesi();
                double kazikCapi = grupProjesi.Kazik.CapM;
                // Group dimensions are the span of pile positions plus one diameter. A group
                // settlement larger than the plate's average pile settlement (ratio above 1)
                // raises the group-interaction warning.
                double grupBoyuX = r.KazikYukleri.Max(k => k.X) - r.KazikYukleri.Min(k => k.X) + kazikCapi;
                double grupBoyuY = r.KazikYukleri.Max(k => k.Y) - r.KazikYukleri.Min(k => k.Y) + kazikCapi;
                double ortalamaOturma = r.KazikYukleri.Average(k => k.OturmaM);
                var grupOturmasi = GrupOturmasi.Hesapla(grupProjesi, r.ToplamUygulananKn, grupBoyuX, grupBoyuY);
                if (grupOturmasi.Hesaplandi && ortalamaOturma > 1e-12)
                {
                    r.PlakOrtalamaKazikOturmaM = ortalamaOturma;
                    r.EsdegerRadyeOturmaM = grupOturmasi.OturmaM;
                    double oran = grupOturmasi.OturmaM / ortalamaOturma;
                    r.Notlar.Add(S.K("radye.grupTahmin", ortalamaOturma * 1000, grupOturmasi.OturmaM * 1000, r.ToplamUygulananKn, grupBoyuX, grupBoyuY, oran));
                    if (oran > 1.0)
                    {
                        r.GrupEtkilesimiUyarisi = true;
                        r.Notlar.Add(S.K("radye.grupEtkileUyari"));
                    }
                }
            }
            catch (Exception hata) when (hata is not OperationCanceledException)
            {
                r.Notlar.Add(S.K("radye.grupTahminIstisna", hata.Message));
            }
        }

        Bildir(95, S.K("radye.distorsiyonRijit"));
        var (rMinX, rMinY, rMaxX, rMaxY) = m.Alan.Kutu();
        double enUzunKenar = Math.Max(rMaxX - rMinX, rMaxY - rMinY);
        // Rigidity uses the mean nearest-pile spacing and the longer side of the bounding box;
        // with fewer than two piles the spacing is 0 and the extra plate note is skipped.
        double komsuAralik = OrtalamaKomsuAralik(m.Kaziklar);
        var rijitlik = RadyeRijitligi.Degerlendir(kalinlikM, betonEKpa, poisson, yatakKnM3, komsuAralik, enUzunKenar);
        r.Rijitlik = rijitlik;
        r.Notlar.AddRange(rijitlik.Notlar);
        if (rijitlik.Hesaplandi && komsuAralik > 1e-9 && !rijitlik.RijitBaslikGecerli)
            r.Notlar.Add(S.K("radye.kv.plakGOlabilir"));
        // The Kv-building notes and the plate solver's notes are appended last, after all check
        // notes. Hesaplandi becomes true only when execution reaches this point.
        r.Notlar.AddRange(kvNotlari);
        r.Notlar.AddRange(plak.Notlar);
        r.Notlar.Add(S.K("radye.yuklerTablosu"));
        Bildir(100, S.K("radye.kvTamamlandi"));
        r.Hesaplandi = true;
        return r;
    }

    /// <summary>Her kazığın en yakın komşusuna uzaklıklarının ortalaması (m); toplam kazık sayısına bölünür.</summary>
    public static double OrtalamaKomsuAralik(IReadOnlyList<KazikYeri> kaziklar)
    {
        // With fewer than two piles there is no neighbour, so 0 is returned.
        if (kaziklar.Count < 2) return 0;
        double toplam = 0;
        foreach (var k in kaziklar)
        {
            double enYakin = double.MaxValue;
            foreach (var diger in kaziklar)
            {
                // Piles are skipped by reference, and a second pile at a distance of 1e-9 or less
                // is ignored. A pile with only such neighbours adds nothing to the sum but still
                // counts in the divisor.
                if (ReferenceEquals(k, diger)) continue;
                double mesafe = Math.Sqrt((k.X - diger.X) * (k.X - diger.X) + (k.Y - diger.Y) * (k.Y - diger.Y));
                if (mesafe > 1e-9 && mesafe < enYakin) enYakin = mesafe;
            }
            if (enYakin < double.MaxValue) toplam += enYakin;
        }
        // For example, piles at x = 0, 2 and 5 have nearest distances 2, 2 and 3, which gives 7 /
        // 3 ≈ 2.33 m.
        return toplam / kaziklar.Count;
    }
}
