/*
 * Reads a CAD drawing converted to metres and builds a foundation plan result with a raft outline,
 * a list of columns and walls (name, centre, size) and a running list of notes. Coz sets the
 * order. Labels are parsed first, and unnamed dimension labels are attached to nearby named ones.
 * The raft boundary is taken as the largest closed chain on the raft layer. Element rings, taken
 * from filled polygons and from closed chains of loose lines, are then matched to the labels
 * inside them, and labels still unmatched are sized from parallel axis lines on either side. Every
 * helper writes into the same UstYapiPlanSonucu, adding to its counters and notes in call order,
 * and overlaps between accepted elements are summed last.
 */
using System.Globalization;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using CizimBirimiUzantilari = ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Plan;

/// <summary>
/// CAD çiziminden radye sınırını, kolon ve perde elemanlarını okuyup yük toplama programına hazır
/// bir <see cref="UstYapiPlanSonucu"/> üretir.
/// <para>
/// Radye sınırı, radye katmanındaki çizgilerden kurulan en geniş kapalı zincirdir. Kolon ve perdeler
/// dolu poligonlardan ya da çizgi zincirlerinden oluşan kapalı halkalardan, halkanın içindeki eleman
/// etiketiyle eşleştirilerek okunur. Halkası bulunamayan etiketler için etiketin iki yanındaki paralel
/// eksen çizgilerinden boyut çıkarılır. Çakışık/yinelenen çizgiler <see cref="Tekilleştir"/> ile ayıklanır.
/// </para>
/// </summary>
public static class UstYapiPlani
{
    /// <summary>Yeni epsilon'larla uyumlu tek şablon: AutoCAD alt-pikseli / double şaşması &lt; 5 mm varsayılır.</summary>
    public const double ToleransM = 0.005;

    /// <summary>Bir beton elemanının kabul edilebilir en küçük KENAR boyu.</summary>
    public const double EnKucukKenarM = 0.15;

    /// <summary>Bir beton elemanının kabul edilebilir en büyük KENAR boyu (yanlış etiketlenmiş dev poligonlar burada elenir).</summary>
    public const double EnBuyukKenarM = 12;

    /// <summary>Bir beton elemanının kabul edilebilir üst sınır alanı (metrekare).</summary>
    public const double EnBuyukAlanM2 = 30;

    /// <summary>Ölçü yazısının eleman etiketine en fazla uzaklığı (m).</summary>
    public const double OlcuYaziMesafesiM = 3.0;

    /// <summary>Ham CAD çiziminden üst yapı planını çözer.</summary>
    public static UstYapiPlanSonucu Coz(CizimOkumaSonucu cizim, CizimBirimi birim, string kolonKatman = "Kolon", string perdeKatman = "Panel", string radyeKatman = "Radye")
    {
        var sonuc = new UstYapiPlanSonucu();
        // With no lines the result is returned at once, carrying only this note, and Hesaplandi is
        // never set.
        if (!cizim.Var) { sonuc.Notlar.Add("CAD dosyasında çizgi yok → üst yapı planı hesaplanamadı."); return sonuc; }
        var metreCarpan = CizimBirimiUzantilari.MetreCarpani(birim);
        // Label positions are scaled by the same factor used for the lines, so labels and geometry
        // share one metric coordinate system.
        var dogrular = cizim.Metreye(birim);
        var etiketler = cizim.Etiketler.Select(h => Etiket(h, metreCarpan)).ToList();
        // Labels with a name become element labels. Labels with no name but with a size become
        // free dimension labels. Labels with neither are dropped here.
        var boyDogrulari = etiketler.Where(h => h.Ad.Length > 0).ToList();
        var olcuEtiketleri = etiketler.Where(h => h.Ad.Length == 0 && h.OlcuVar).ToList();
        sonuc.Notlar.Add($"{dogrular.Count} düz çizgi + {boyDogrulari.Count} eleman etiketi okundu ({CizimBirimiUzantilari.Ad(birim)}" + (cizim.BirimDosyadanOkundu ? ", birim dosyadan)." : ", birim varsayıldı)."));

        // Layer matching is a case-insensitive substring test, so a layer such as "Radye-2" also
        // counts as the raft layer.
        var radyeAdaylari = Cizgiler(dogrular, radyeKatman);
        RadyeSiniriniOku(sonuc, radyeAdaylari, radyeKatman);

        // Kolon + perde halkaları
        var ustYapiAdaylari = new List<Dogru>();
        ustYapiAdaylari.AddRange(Cizgiler(dogrular, kolonKatman));
        ustYapiAdaylari.AddRange(Cizgiler(dogrular, perdeKatman));
        var ustYapiAciklama = $"{kolonKatman}+{perdeKatman} katmanı";
        // The fallback applies only when neither the column layer nor the wall layer has a line
        // longer than 5 mm. Every other line that is not a raft candidate and is longer than 5 mm
        // is then treated as structure.
        if (ustYapiAdaylari.Count == 0)
        {
            var temelIclereri = radyeAdaylari.ToHashSet();
            ustYapiAdaylari = dogrular.Where(h => !temelIclereri.Contains(h) && h.Boy > ToleransM).ToList();
            ustYapiAciklama = "radye dışındaki bütün çizgiler";
            sonuc.Notlar.Add(OrtakDil.K(
                "«{0}» / «{1}» katmanlarının hiçbiri bulunamadı; radye katmanı dışındaki {2} çizgi üst yapı çizgisi sayıldı.",
                kolonKatman, perdeKatman, ustYapiAdaylari.Count));
        }
        // Must run before ElemanlariOku, because it writes sizes into the named labels that
        // OlcuyuKarsilastir later compares against the measured sizes.
        OlculeriEslestir(boyDogrulari, olcuEtiketleri, sonuc);
        // Polygons on a layer whose name contains the raft layer name are left out, so the raft
        // outline itself is not read as an element.
        var elemanPoligonlari = cizim.PoligonlarMetreye(birim).Where(h => !h.Katman.Contains(radyeKatman, StringComparison.OrdinalIgnoreCase)).ToList();
        ElemanlariOku(sonuc, ustYapiAdaylari, elemanPoligonlari, boyDogrulari, ustYapiAciklama);

        // Runs after all elements are in the list, including those added from axis lines.
        OrtusmeyiRaporla(sonuc);

        // A raft boundary alone does not mark the plan as calculated; at least one accepted
        // element is required.
        sonuc.Hesaplandi = sonuc.Elemanlar.Count > 0;
        if (!sonuc.Hesaplandi)
        {
            sonuc.Notlar.Add("Dosyada hesaplanacak kapalı beton eleman bulunamadı → katman isimleri kontrol edin: " + string.Join(", ", cizim.Katmanlar));
        }
        else
        {
            sonuc.Notlar.Add(OrtakDil.K("Üst yapı planı: {0} kolon, {1} perde bulundu.", sonuc.Elemanlar.Count(h => h.Tip == ElemanTipi.Kolon), sonuc.Elemanlar.Count(h => h.Tip == ElemanTipi.Perde)));
        }
        return sonuc;
    }

    // --------------------------------------------------------------------
    private static void RadyeSiniriniOku(UstYapiPlanSonucu sonuc, List<Dogru> dogrular, string aciklama)
    {
        // An empty raft layer leaves RadyeSiniri empty and RadyeAlanM2 untouched.
        if (dogrular.Count == 0) { sonuc.Notlar.Add(OrtakDil.K("«{0}» katmanında çizgi yok → temel sınırı hesaplanamadı (katman adını kontrol edin).", aciklama)); return; }
        // The removed duplicate count is added to the shared YinelenenKenar counter, which
        // ElemanlariOku also adds to.
        var tekil = Tekilleştir(dogrular, out var yinelenen);
        sonuc.YinelenenKenar += yinelenen;
        if (yinelenen > 0) sonuc.Notlar.Add(OrtakDil.K("{0} çizgiden {1} adet çakışık/yinelenen çizgi ayıklandı ({2} çizgi kaldı).", dogrular.Count, yinelenen, tekil.Count));

        var halkalar = Halkalar(tekil);
        // Open chains are discarded. The closed ones are sorted by area, largest first, so index 0
        // is the outer boundary and inner closed chains lose.
        var kapaliAdaylari = halkalar.Where(h => h.Kapali).OrderByDescending(h => Geometri.Alan(h.Noktalar)).ToList();
        if (kapaliAdaylari.Count == 0)
        {
            sonuc.Notlar.Add(OrtakDil.K("«{0}» çizgi parçalarından kapalı bir sınır oluşturulamadı ({1} açık zincir) → dosyadaki dış sınırı kontrol edin.", aciklama, halkalar.Count));
            return;
        }
        // Only the largest closed chain is copied. The others show up only in the count in the
        // note.
        sonuc.RadyeSiniri.AddRange(kapaliAdaylari[0].Noktalar);
        sonuc.RadyeAlanM2 = Geometri.Alan(kapaliAdaylari[0].Noktalar);
        sonuc.Notlar.Add($"Temel sınırı → {sonuc.RadyeSiniri.Count} köşe, {sonuc.RadyeAlanM2:0.00} m²"
            + (kapaliAdaylari.Count > 1 ? $" [{kapaliAdaylari.Count} adet kapalı zincir bulundu; en geniş olan alındı" + ", diğerleri görmezden gelindi]" : ""));
    }

    /// <summary>
    /// Turns candidate lines and polygons into elements. It first builds the list of rings, then
    /// matches each ring to the labels inside it, and finally tries to size the labels that are
    /// still unmatched from axis lines.
    /// </summary>
    private static void ElemanlariOku(UstYapiPlanSonucu sonuc, List<Dogru> dogrular, List<CizimPoligonu> temelPoligonlari, List<PlanEtiketi> boyDogrulari, string aciklama)
    {
        if (dogrular.Count == 0 && temelPoligonlari.Count == 0) { sonuc.Notlar.Add("Üst yapı çizgileri (eksenler/sınır) yok → eleman bulunamadı."); return; }
        if (boyDogrulari.Count == 0) sonuc.Notlar.Add(OrtakDil.K("Dosyada eleman etiketi yok → eleman adı ve boyutu eşleştirilemez."));

        var tekil = Tekilleştir(dogrular, out var yinelenen);
        sonuc.YinelenenKenar += yinelenen;
        var dolgulu = new List<List<Nk>>();
        foreach (var p in temelPoligonlari)
        {
            // A polygon qualifies directly when it has at least 3 points and an area above 1e-6
            // m².
            if (p.Noktalar.Count >= 3 && Geometri.Alan(p.Noktalar) > 1e-6) dolgulu.Add(p.Noktalar);
        }
        // The count is kept before chain rings are appended, so the note can separate polygon
        // elements from ring elements.
        var dolguSayisi = dolgulu.Count;

        // Collects every polygon edge, including the closing edge from the last point back to the
        // first through the modulo index.
        var poligonKenarlar = new List<Dogru>();
        foreach (var p in temelPoligonlari)
        {
            for (var i = 0; i < p.Noktalar.Count; i++)
                poligonKenarlar.Add(new Dogru(p.Noktalar[i], p.Noktalar[(i + 1) % p.Noktalar.Count], p.Katman));
        }
        // Lines that match a polygon edge in either direction, within 5 mm at both ends, are
        // removed so that an outline drawn both as a polygon and as lines is not counted twice.
        var serbest = tekil.Where(h => !poligonKenarlar.Any(k => Ayni(k.A, h.A) && Ayni(k.B, h.B) || Ayni(k.A, h.B) && Ayni(k.B, h.A))).ToList();
        var halkalar = Halkalar(serbest);
        foreach (var h in halkalar)
            if (h.Kapali && Geometri.Alan(h.Noktalar) > 1e-6) dolgulu.Add(h.Noktalar);
        // KapaliHalka counts polygon elements and chain rings together, including rings that are
        // later rejected by size.
        sonuc.KapaliHalka += dolgulu.Count;
        sonuc.AcikHalka += halkalar.Count(h => !h.Kapali);
        sonuc.Notlar.Add($"«{aciklama}» → {dogrular.Count} çizgi"
            + (yinelenen > 0 ? $" ({yinelenen} adet çakışık, tekilleştirildi)" : "")
            + $" → {dolguSayisi} dolu eleman poligonu"
            + (dolgulu.Count > dolguSayisi ? $" + {serbest.Count} serbest çizgiden {dolgulu.Count - dolguSayisi} kapalı halka" + " (çizgi zincirinden)" : "")
            + $", {halkalar.Count(h => !h.Kapali)} açık zincir (eleman sayılmaz).");

        // Holds indices into boyDogrulari of labels consumed by a ring. The labels not in it go on
        // to the axis-line fallback.
        var boyLabelUsed = new HashSet<int>();
        var uygunsuzOlcu = new List<string>();
        var uygunsuzSayisi = 0;
        var kacirilan = new List<string>();
        for (var hi = 0; hi < dolgulu.Count; hi++)
        {
            var hk = dolgulu[hi];
            var (bx, by, cx, cy, duze) = KutuOlcusu(hk);
            // Size gate on the bounding box. A 0.30x0.60 ring passes. A 0.10x0.60 ring fails the
            // 0.15 m minimum. A 5x7 ring has sides under 12 m but fails because 35 m² is over 30
            // m².
            if (bx < EnKucukKenarM || by < EnKucukKenarM || bx > EnBuyukKenarM || by > EnBuyukKenarM || bx * by > EnBuyukAlanM2)
            {
                uygunsuzSayisi++;
                uygunsuzOlcu.Add($"@{cx:0.00},{cy:0.00}: {bx * 100:0}x{by * 100:0} cm");
                continue;
            }
            // Finds every element label whose position lies inside the ring.
            var olaylar = Enumerable.Range(0, boyDogrulari.Count)
                .Where(i => Geometri.Iceride(boyDogrulari[i].Konum, hk))
                .ToList();
            if (olaylar.Count == 0) { kacirilan.Add($"@{cx:0.00},{cy:0.00}: {bx * 100:0}x{by * 100:0} cm"); continue; }
            // When several different names fall in one ring, the ring is skipped and its labels
            // stay unused, so they can still be sized from axes later. A single name repeated only
            // adds the extra copies to YinelenenEtiket.
            if (olaylar.Count > 1)
            {
                var distinct = olaylar.Select(i => boyDogrulari[i].Ad).Distinct().ToList();
                if (distinct.Count > 1)
                {
                    sonuc.Notlar.Add($"{cx:0.00},{cy:0.00} konumundaki halkada birden çok farklı eleman adı var ({string.Join(", ", distinct)})" + " → eleman atlandı, etiketleri el ile kontrol edin.");
                    continue;
                }
                sonuc.YinelenenEtiket += olaylar.Count - 1;
            }
            // Labels are marked used before the rectangle check. A label inside a non-rectangular
            // ring therefore produces no element and is also kept out of the axis fallback.
            foreach (var olay in olaylar) boyLabelUsed.Add(olay);
            var etiket = boyDogrulari[olaylar[0]];
            if (!duze)
            {
                sonuc.Notlar.Add(OrtakDil.K("'{0}' halkası eksenlere paralel bir dikdörtgen değil → eleman eklenmedi.", etiket.Ad));
            }
            else
            {
                var not = "kapalı halkadan ölçüldü";
                // Adds an agreement suffix to the note when a written size exists and matches, or
                // a separate mismatch note when it does not. The measured size is used in both
                // cases.
                OlcuyuKarsilastir(sonuc, etiket, bx, by, ref not);
                var (tip, tipNotu) = TipiSec(etiket.Ad, bx, by);
                ElemanEkle(sonuc, etiket, tip, cx, cy, bx, by, not + ", " + tipNotu);
            }
        }
        // At most eight offending rings are listed, and an ellipsis marks the rest.
        if (uygunsuzSayisi > 0)
            sonuc.Notlar.Add($"{uygunsuzSayisi} halka eleman ölçü sınırları dışında ({EnKucukKenarM:0.00}–{EnBuyukKenarM:0.0} m kenar, en çok {EnBuyukAlanM2:0} m²)"
                + " → eleman sayılmadı: " + string.Join(", ", uygunsuzOlcu.Take(8)) + (uygunsuzOlcu.Count > 8 ? " …" : "") + ".");
        if (kacirilan.Count > 0)
            sonuc.Notlar.Add($"{kacirilan.Count} kapalı halkanın içinde eleman etiketi bulunamadı: " + string.Join(", ", kacirilan.Take(10)) + (kacirilan.Count > 10 ? " …" : "") + ".");

        var kullanilmayan = Enumerable.Range(0, boyDogrulari.Count).Where(i => !boyLabelUsed.Contains(i)).Select(i => boyDogrulari[i]).ToList();
        // An unused label whose name already belongs to an element is counted as a duplicate and
        // is not sized again from axes.
        var yinelenenAd = kullanilmayan.Where(h => sonuc.Elemanlar.Any(e => e.Ad == h.Ad)).ToList();
        if (yinelenenAd.Count > 0)
        {
            sonuc.YinelenenEtiket += yinelenenAd.Count;
            sonuc.Notlar.Add($"{yinelenenAd.Count} etiket zaten eklenmiş bir elemanın adını taşıyor" + " → yinelenen sayıldı: " + string.Join(", ", yinelenenAd.Select(h => h.Ad).Distinct().Take(10)) + ".");
        }
        // Counted over the raw candidate lines before duplicates are removed, so a doubled slanted
        // line is counted twice.
        var duzeceBilinmiyor = dogrular.Count(h => !EksenParalel(h));
        if (duzeceBilinmiyor > 0) sonuc.Notlar.Add(OrtakDil.K("{0} çizgi yatay/dikey değil → eksenlerden boyut çıkarılırken kullanılmadı.", duzeceBilinmiyor));

        var eslesmeyen = kullanilmayan.Where(h => !sonuc.Elemanlar.Any(e => e.Ad == h.Ad)).ToList();
        // Axis candidates come from the deduplicated lines, including lines that were removed from
        // ring building because they match polygon edges.
        var eksenler = tekil.Where(EksenParalel).ToList();
        var eksendenEklenen = 0;
        var bulunamayan = new List<PlanEtiketi>();
        foreach (var etiket in eslesmeyen)
        {
            // Checked again inside the loop because an earlier label in this same loop with the
            // same name may already have added an element.
            if (sonuc.Elemanlar.Any(e => e.Ad == etiket.Ad)) continue;
            var boyut = EksenlerdenBoyut(eksenler, etiket);
            if (boyut is null) { bulunamayan.Add(etiket); continue; }
            var (ex, ey, ebx, eby, enot) = boyut.Value;
            // Sizes that fail the side limits send the label to the not-found list, not to the
            // out-of-range note.
            if (ebx < EnKucukKenarM || eby < EnKucukKenarM || ebx > EnBuyukKenarM || eby > EnBuyukKenarM) { bulunamayan.Add(etiket); continue; }
            OlcuyuKarsilastir(sonuc, etiket, ebx, eby, ref enot);
            var (tip, tipNotu) = TipiSec(etiket.Ad, ebx, eby);
            ElemanEkle(sonuc, etiket, tip, ex, ey, ebx, eby, enot + ", " + tipNotu);
            eksendenEklenen++;
        }
        if (eksendenEklenen > 0) sonuc.Notlar.Add(OrtakDil.K("{0} eleman, etiketin iki yanındaki paralel eksen çizgilerinden ölçülerek eklendi.", eksendenEklenen));
        // Each label that could not be placed gets its own note, quoting its written size when it
        // has one.
        foreach (var etiket in bulunamayan)
        {
            sonuc.Notlar.Add("'" + etiket.Ad + "' etiketi için eleman bulunamadı"
                + (etiket.OlcuVar ? $" (yazılı ölçü {etiket.BxM * 100:0}x{etiket.ByM * 100:0} cm)" + " → eleman eklenmedi." : " → ölçü de yok, eleman eklenmedi."));
        }
    }

    /// <summary>Eleman tipini seçer: adı 'P'/'W' ile başlayan perde, 'C'/'K'/'S' ile başlayan kolon sayılır;
    /// aksi halde uzun kenarın kısa kenara oranı 3 ve üstündeyse perde, altındaysa kolondur.</summary>
    public static (ElemanTipi, string) TipiSec(string ad, double bxM, double byM)
    {
        var ozel = (ad ?? "").Trim().ToUpperInvariant();
        if (ozel.Length > 0)
        {
            if (ozel[0] is 'P' or 'W') return (ElemanTipi.Perde, "adı 'P'");
            if (ozel[0] is 'C' or 'K' or 'S') return (ElemanTipi.Kolon, "adı 'K'");
        }
        var en = Math.Max(bxM, byM);
        var kisa = Math.Min(bxM, byM);
        // A zero short side gives a ratio of 1, which means column. For example, 0.25x1.00 gives
        // 4.0, a wall, and 0.40x0.60 gives 1.5, a column.
        var oran = kisa > 1e-9 ? en / kisa : 1;
        return oran >= 3
            ? (ElemanTipi.Perde, $"uzun-dar oranı {oran:0.0}x ≥ 3 → perde")
            : (ElemanTipi.Kolon, $"uzun-dar oranı {oran:0.0}x < 3 → kolon");
    }

    private static void OlcuyuKarsilastir(UstYapiPlanSonucu sonuc, PlanEtiketi boy, double bx, double by, ref string not)
    {
        // With no written size the note is left unchanged and nothing is reported.
        if (!boy.OlcuVar) return;
        var tx = Math.Abs(bx - boy.BxM);
        var ty = Math.Abs(by - boy.ByM);
        // The allowed difference is 5 cm or 5% of the written size, whichever is larger. With a
        // written 0.30 m and a measured 0.36 m, the 0.06 m gap exceeds 0.05 m and a mismatch is
        // reported. With a written 2.00 m the allowance is 0.10 m.
        if (tx > Math.Max(0.05, 0.05 * boy.BxM) || ty > Math.Max(0.05, 0.05 * boy.ByM))
        {
            sonuc.Notlar.Add(OrtakDil.K(
                "'{0}': çizimden ölçülen {1:0}x{2:0} cm, yazılı ölçü {3:0}x{4:0} cm ile uyuşmuyor → çizimdeki ölçü kullanıldı.",
                boy.Ad, bx * 100, by * 100, boy.BxM * 100, boy.ByM * 100));
            return;
        }
        not += $" (yazılı ölçü {boy.BxM * 100:0}x{boy.ByM * 100:0} cm ile uyumlu)";
    }

    /// <summary>
    /// Looks for the nearest horizontal lines below and above the label, and if that fails, the
    /// nearest vertical lines to its left and right. The gap between the two lines becomes the
    /// thickness and the longer line gives the length. Example: a label at (5,3) with lines y=2.9
    /// (x 4–6) and y=3.15 (x 4.2–5.8) gives a 0.25 m gap, a 2.0 m length, bx=2.0, by=0.25 and a
    /// centre of (5, 3.025).
    /// </summary>
    private static (double cx, double cy, double bx, double by, string not)? EksenlerdenBoyut(List<Dogru> tekil, PlanEtiketi etiketi)
    {
        foreach (var yatayAra in new[] { true, false })
        {
            var adaylar = tekil.Where(h => yatayAra ? Yatay(h) : Dikey(h)).ToList();
            var sagPri = yatayAra ? etiketi.Konum.Y : etiketi.Konum.X;
            var testekiPri = yatayAra ? etiketi.Konum.X : etiketi.Konum.Y;
            Dogru? solYan = null, sagYan = null;
            var solUzaklik = double.MaxValue;
            var sagUzaklik = double.MaxValue;
            foreach (var h in adaylar)
            {
                var hPri = yatayAra ? h.A.Y : h.A.X;
                var hBase = yatayAra ? Math.Min(h.A.X, h.B.X) : Math.Min(h.A.Y, h.B.Y);
                var hUst = yatayAra ? Math.Max(h.A.X, h.B.X) : Math.Max(h.A.Y, h.B.Y);
                // A line counts only if its extent along its own direction covers the label's
                // coordinate, within 5 mm.
                if (testekiPri < hBase - ToleransM || testekiPri > hUst + ToleransM) continue;
                var fark = hPri - sagPri;
                // Lines within 5 mm of the label's own coordinate fall into neither branch and are
                // ignored.
                if (fark < -ToleransM && -fark < solUzaklik) { solUzaklik = -fark; solYan = h; }
                else if (fark > ToleransM && fark < sagUzaklik) { sagUzaklik = fark; sagYan = h; }
            }
            // If either side is missing, the other orientation is tried. After both orientations
            // fail, null is returned.
            if (solYan is null || sagYan is null) continue;
            var bx = solUzaklik + sagUzaklik;
            // The thickness must be between 0.05 and 2.0 m, and the length must be at least the
            // thickness.
            if (bx < 0.05 || bx > 2.0) continue;
            var uzun = solYan.Boy >= sagYan.Boy ? solYan : sagYan;
            var by = uzun.Boy;
            if (by < bx) continue;
            var mSag = yatayAra ? uzun.Orta.X : uzun.Orta.Y;
            // The cross-direction centre is the average of the two lines' first-endpoint
            // coordinates. The along-direction centre comes from the midpoint of the longer line.
            var mUst = yatayAra ? (solYan.A.Y + sagYan.A.Y) / 2 : (solYan.A.X + sagYan.A.X) / 2;
            var cx = yatayAra ? mSag : mUst;
            var cy = yatayAra ? mUst : mSag;
            // Horizontal lines mean the element runs along X, so the length becomes bx and the gap
            // becomes by. Vertical lines swap them.
            var bxSonuc = yatayAra ? by : bx;
            var bySonuc = yatayAra ? bx : by;
            var yön = yatayAra ? "yatay" : "dikey";
            return (cx, cy, bxSonuc, bySonuc, $"etiketin iki yanındaki {yön} eksenlerden ölçüldü: {bx * 100:0} x {by * 100:0} cm");
        }
        return null;
    }

    /// <summary>Birbirinin üstüne binen elemanların örtüşme alanını toplar ve not olarak raporlar.</summary>
    private static void OrtusmeyiRaporla(UstYapiPlanSonucu sonuc)
    {
        var toplam = 0.0;
        var ornekler = new List<string>();
        for (var m = 0; m < sonuc.Elemanlar.Count; m++)
        {
            for (var n = m + 1; n < sonuc.Elemanlar.Count; n++)
            {
                var a = sonuc.Elemanlar[m];
                var b = sonuc.Elemanlar[n];
                // Axis-aligned box intersection from centre and half-sizes. For two 0.4x0.4 boxes
                // centred at (0,0) and (0.3,0), dx = min(0.2,0.5) − max(−0.2,0.1) = 0.1 and dy =
                // 0.4, giving 0.04 m².
                var dx = Math.Min(a.XM + a.BxM / 2, b.XM + b.BxM / 2) - Math.Max(a.XM - a.BxM / 2, b.XM - b.BxM / 2);
                var dy = Math.Min(a.YM + a.ByM / 2, b.YM + b.ByM / 2) - Math.Max(a.YM - a.ByM / 2, b.YM - b.ByM / 2);
                // Boxes that only touch, or are separate, give a width of zero or less and are
                // skipped.
                if (dx <= 1e-9 || dy <= 1e-9) continue;
                var alan = dx * dy;
                toplam += alan;
                // Every overlapping pair adds to the total, but only the first eight are named in
                // the note.
                if (ornekler.Count < 8) ornekler.Add($"{a.Ad}–{b.Ad}: {alan:0.000} m²");
            }
        }
        sonuc.OrtusmeAlanM2 = toplam;
        if (toplam <= 1e-9) return;
        var elemanAlani = sonuc.Elemanlar.Sum(h => h.AlanM2);
        // The ratio is taken against the summed element areas. Above 25% an extra warning is
        // appended.
        var oran = elemanAlani > 1e-9 ? toplam / elemanAlani : 0;
        sonuc.Notlar.Add($"Üst üste binen elemanlar: toplam {toplam:0.000} m² (eleman alanının %{100 * oran:0.0}'i): {string.Join(", ", ornekler)}"
            + (ornekler.Count < 8 ? "" : " …") + "."
            + (oran > 0.25 ? " Örtüşme çok yüksek; katmanları ve etiketleri kontrol edin." : ""));
    }

    private static void ElemanEkle(UstYapiPlanSonucu sonuc, PlanEtiketi etiket, ElemanTipi tip, double x, double y, double bx, double by, string not)
    {
        // Names are unique in the element list. The first element added under a name is kept, and
        // later ones only produce a note. The same place means within 5 cm on both axes.
        var mevcut = sonuc.Elemanlar.FirstOrDefault(h => h.Ad == etiket.Ad);
        if (mevcut is not null)
        {
            var ayniYer = Math.Abs(mevcut.XM - x) < 0.05 && Math.Abs(mevcut.YM - y) < 0.05;
            sonuc.Notlar.Add("'" + etiket.Ad + "' adı ikinci kez bulundu"
                + (ayniYer ? " (aynı konumda)" : $" ({mevcut.XM:0.00},{mevcut.YM:0.00} ve {x:0.00},{y:0.00})" + ", farklı konumlarda")
                + " → ikincisi eklenmedi.");
            return;
        }
        sonuc.Elemanlar.Add(new UstYapiElemani { Ad = etiket.Ad, Tip = tip, XM = x, YM = y, BxM = bx, ByM = by });
        sonuc.Notlar.Add($"Eleman {etiket.Ad} ({(tip == ElemanTipi.Kolon ? "kolon" : "perde")}) @{x:0.00},{y:0.00}: {bx * 100:0}x{by * 100:0} cm — {not}");
    }

    /// <summary>
    /// Keeps lines whose layer name contains the given text, ignoring case, and drops lines not
    /// longer than 5 mm.
    /// </summary>
    private static List<Dogru> Cizgiler(List<Dogru> dogrular, string katman)
        => dogrular.Where(h => h.Katman.Contains(katman, StringComparison.OrdinalIgnoreCase) && h.Boy > ToleransM).ToList();

    /// <summary>Adsız ölçü etiketlerini en yakın eleman etiketine bağlar (ölçüsü henüz yoksa).</summary>
    private static List<PlanEtiketi> OlculeriEslestir(List<PlanEtiketi> boylari, List<PlanEtiketi> olcuEtiketleri, UstYapiPlanSonucu sonuc)
    {
        // Each dimension label goes to the closest named label by straight-line distance. Beyond 3
        // m, or with no named labels at all, it counts as unmatched. A label that already has a
        // size, from its own text or an earlier dimension label, is left as it is and the
        // dimension label counts neither way.
        var eslesen = 0;
        var eslesemeyen = 0;
        foreach (var olcu in olcuEtiketleri)
        {
            PlanEtiketi? en = null;
            var enUz = double.MaxValue;
            foreach (var bk in boylari)
            {
                var uz = bk.Konum.Uzaklik(olcu.Konum);
                if (uz < enUz) { enUz = uz; en = bk; }
            }
            if (en is null || enUz > 3.0) { eslesemeyen++; continue; }
            if (en.OlcuVar) continue;
            // Writes into the shared label objects in place, which is how the sizes reach
            // ElemanlariOku.
            en.BxM = olcu.BxM; en.ByM = olcu.ByM;
            eslesen++;
        }
        if (olcuEtiketleri.Count > 0)
            sonuc.Notlar.Add($"Ölçü etiketleri: {olcuEtiketleri.Count} adet, {eslesen} adedi en yakın eleman etiketine bağlandı" + " (yazılı ölçü olarak)"
                + (eslesemeyen > 0 ? $", {eslesemeyen} adedi {3.0:0.0} m içinde eleman etiketi bulamadı" + " (kullanılmadı)" : "")
                + ".");
        return boylari;
    }

    /// <summary>
    /// Ham <see cref="CizimEtiketi"/>'den <see cref="PlanEtiketi"/> üretir. Metinde "en/boy" (cm; örn. <c>30/60</c>)
    /// biçiminde bir parça bulunursa <see cref="PlanEtiketi.BxM"/> / <see cref="PlanEtiketi.ByM"/> atanır; harf ve rakam
    /// içeren ilk parça (örn. "K12") eleman adı olur. Ad ve ölçü yoksa en çok 12 karakterlik metnin tamamı ad sayılır.
    /// </summary>
    public static PlanEtiketi Etiket(CizimEtiketi ham, double metreCarpani)
    {
        var etiket = new PlanEtiketi { Konum = new Nk(ham.X * metreCarpani, ham.Y * metreCarpani) };
        var metin = (ham.Metin ?? "").Trim();
        if (metin.Length == 0) return etiket;

        // Each whitespace-separated part is tested. Every size part overwrites the previous one,
        // so the last size wins, while only the first part with both a letter and a digit becomes
        // the name. For example, "K12 30/60" gives the name "K12" and the size 0.30x0.60, and
        // "(K5)" becomes "K5".
        foreach (var parca in metin.Split(new[] { ' ', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var olcu = OlcuCoz(parca);
            if (olcu is not null)
            {
                etiket.BxM = olcu.Value.bx;
                etiket.ByM = olcu.Value.by;
            }
            else if (etiket.Ad.Length == 0 && parca.Any(char.IsLetter) && parca.Any(char.IsDigit))
            {
                etiket.Ad = parca.Trim(',', ';', ':', '(', ')');
            }
        }
        // Text such as "KOLON", with no digit and no size and at most 12 characters, becomes the
        // name as it stands.
        if (etiket.Ad.Length == 0 && !etiket.OlcuVar && metin.Length <= 12)
            etiket.Ad = metin;
        return etiket;
    }

    /// <summary>"en/boy" (cm) parçasını metreye çevirir; uygun değilse null döner.</summary>
    private static (double bx, double by)? OlcuCoz(string parca)
    {
        // The first slash must have text on both sides. With "30/60/90" the right side "60/90"
        // fails to parse and the result is null.
        var i = parca.IndexOf('/');
        if (i <= 0 || i >= parca.Length - 1) return null;
        // Invariant culture means "30.5/60" parses while "30,5/60" does not.
        if (!double.TryParse(parca[..i], NumberStyles.Float, CultureInfo.InvariantCulture, out var bx)) return null;
        if (!double.TryParse(parca[(i + 1)..], NumberStyles.Float, CultureInfo.InvariantCulture, out var by)) return null;
        // Accepts 5 to 5000 cm per side, so "25/120" becomes (0.25, 1.20) m and "3/60" is
        // rejected.
        if (bx < 5 || by < 5 || bx > 5000 || by > 5000) return null;
        return (bx / 100.0, by / 100.0);
    }

    // ---------------------------------------------------------------------
    // İç yardımcılar — halka kurma / tekilleştirme

    private static bool Yatay(Dogru h) => Math.Abs(h.A.Y - h.B.Y) <= ToleransM;
    /// <summary>
    /// A line shorter than 5 mm on both axes counts as both horizontal and vertical.
    /// </summary>
    private static bool Dikey(Dogru h) => Math.Abs(h.A.X - h.B.X) <= ToleransM;
    private static bool EksenParalel(Dogru h) => Yatay(h) || Dikey(h);

    /// <summary>Uç noktaları aynı olan çizgilerin tekrarını atar. <paramref name="yinelenen"/> atılan çizgi sayısıdır.</summary>
    public static List<Dogru> Tekilleştir(IReadOnlyList<Dogru> ham, out int yinelenen)
    {
        // Compares each line against every kept line, so the cost grows with the square of the
        // count. The first occurrence is kept, and direction does not matter.
        var sonuc = new List<Dogru>();
        foreach (var h in ham)
            if (!sonuc.Any(s => Ayni(s.A, h.A) && Ayni(s.B, h.B) || Ayni(s.A, h.B) && Ayni(s.B, h.A))) sonuc.Add(h);
        yinelenen = ham.Count - sonuc.Count;
        return sonuc;
    }

    /// <summary>
    /// Points within 5 mm count as equal. This is not transitive, so a chain of points each 4 mm
    /// apart can link points further apart than 5 mm.
    /// </summary>
    private static bool Ayni(Nk a, Nk b) => a.Uzaklik(b) <= ToleransM;

    /// <summary>Uç noktalarından birbirine bağlanan çizgileri gruplayıp her grup için bir zincir kurar.</summary>
    public static List<Geometri.ZincirSonucu> Halkalar(IReadOnlyList<Dogru> dogrular)
    {
        // Groups lines into connected sets by shared endpoints. Passes repeat until one adds
        // nothing, because a line can join only after a neighbour joined. The backward loop lets
        // RemoveAt run without skipping entries.
        var zincirler = new List<Geometri.ZincirSonucu>();
        var kalan = dogrular.ToList();
        while (kalan.Count > 0)
        {
            var bagl = new List<Dogru> { kalan[0] };
            kalan.RemoveAt(0);
            bool degisti = true;
            while (degisti)
            {
                degisti = false;
                for (var i = kalan.Count - 1; i >= 0; i--)
                {
                    var h = kalan[i];
                    if (bagl.Any(b => Ayni(b.A, h.A) || Ayni(b.A, h.B) || Ayni(b.B, h.A) || Ayni(b.B, h.B)))
                    {
                        bagl.Add(h);
                        kalan.RemoveAt(i);
                        degisti = true;
                    }
                }
            }
            // Each group becomes one chain result, whether it closes or not. The join tolerance
            // passed is 0.01, looser than the 5 mm used for grouping.
            zincirler.Add(Geometri.ZincirKur(bagl, 0.01));
        }
        return zincirler;
    }

    // ---------------------------------------------------------------------

    /// <summary>Poligonun sınır kutusunu çıkarır. Döner: (en, boy, merkezX, merkezY, eksenlere paralel dikdörtgen mi?).</summary>
    private static (double, double, double, double, bool) KutuOlcusu(IReadOnlyList<Nk> p)
    {
        var (xMin, yMin, xMax, yMax) = Geometri.SinirKutusu(p);
        var en = xMax - xMin;
        var boy = yMax - yMin;
        var mx = (xMin + xMax) / 2;
        var my = (yMin + yMax) / 2;
        var alan = Geometri.Alan(p);
        var kutu = en * boy;
        // The shape counts as a box when its area is within 2% of its bounding box. A 0.30x0.60
        // rectangle fills its box exactly, while a square rotated 45° fills only half of it and
        // fails.
        var kapalı = kutu > 1e-12 && Math.Abs(alan - kutu) <= 0.02 * kutu;

        var ortDuze = true;
        for (var i = 0; i < p.Count; i++)
        {
            var a = p[i];
            var b = p[(i + 1) % p.Count];
            // Any edge that moves more than 5 mm in both X and Y is slanted, so the ring is not
            // axis-parallel.
            if (Math.Abs(a.X - b.X) > ToleransM && Math.Abs(a.Y - b.Y) > ToleransM) { ortDuze = false; break; }
        }
        return (en, boy, mx, my, kapalı && ortDuze);
    }
}
