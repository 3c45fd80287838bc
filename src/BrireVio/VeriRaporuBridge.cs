/*
 * Moves data in both directions between a ProjectData model and a VeriRaporuDisVeri exchange
 * object. VeriKur builds the exchange object from deep copies of the module's header and author
 * objects and lays non-blank project values over them. It then converts each borehole, taking its
 * TM3 position from the existing report or computing it from plan X/Y plus an anchor that CapaBul
 * finds. BrireVioaYaz writes non-blank report values back, then updates or creates boreholes by
 * trimmed, case-insensitive name through SondajYaz. It then calls TemelPoligonuYaz, which adopts
 * or compares the building-corner polygon and fills missing plan coordinates. Both directions
 * report skipped or derived data as notes built with OrtakDil.K and OrtakDil.C.
 */
using System.Text.Json;
using BrireVio.Models;
using QuadeLin.Ortak;
using VeriRaporu.Kopru;

namespace BrireVio;

/// <summary>
/// VERİ RAPORU ⟷ ZALVONIX veri köprüsü.
///
/// <para>
/// YÖN A (<see cref="VeriKur"/>) — BrireVio'un künye, müellif, sondaj, tabaka, SPT ve
/// yeraltı suyu bilgileri Veri Raporu verisine aktarılır. Plan koordinatı olan sondajların
/// TM3 konumu çapadan hesaplanır; Veri Raporu'nda zaten var olan konum KORUNUR.
/// </para>
/// <para>
/// YÖN B (<see cref="BrireVioaYaz"/>) — Veri Raporu'ndaki DOLU alanlar BrireVio'a
/// yazılır, boş alan BrireVio'daki değeri SİLMEZ. Sondajlar ada göre eşleşir (varsa
/// GÜNCELLENİR, yoksa YENİ sondaj açılır) — yalnız BrireVio'da olanlara DOKUNULMAZ.
/// Temel poligonu ve sondajların plan koordinatları da aktarılır.
/// </para>
/// </summary>
public static class VeriRaporuBridge
{
    // BrireVio'un yeni projedeki varsayılan enlem/boylamı: bu değerler gerçek bir
    // konumun girildiğini göstermez.
    private const string GrVarsayilanEnlem = "41,2867";
    private const string GrVarsayilanBoylam = "36,3300";

    /// <summary>
    /// Returns a new exchange object and only reads the project. Header and author values start as
    /// JSON copies of the module's objects. A project string that is blank, or a number that is not
    /// positive, therefore leaves the module's value in place instead of clearing it. notlar is
    /// always assigned, starting empty. Passing mevcut lets positions already in the report survive
    /// a re-export. It also supplies the borehole pairs that CapaBul uses to fit an anchor.
    /// </summary>
    public static VeriRaporuDisVeri VeriKur(
        ProjectData p,
        VeriRaporu.Model.ProjeKunyesi modulunKunyesi,
        VeriRaporu.Model.Muellifler modulunMuellifleri,
        string kaynak,
        out List<string> notlar,
        // Veri Raporu'nun var olan verisi: aynı adlı sondajların TM3 konumu korunur.
        VeriRaporuDisVeri? mevcut = null)
    {
        ArgumentNullException.ThrowIfNull(p);

        notlar = [];
        // Kopyala returns null for a null argument, so a missing module object becomes an empty
        // one. Assigning into the copy leaves the caller's instance unchanged.
        var k = Kopyala(modulunKunyesi) ?? new VeriRaporu.Model.ProjeKunyesi();
        var m = Kopyala(modulunMuellifleri) ?? new VeriRaporu.Model.Muellifler();

        // A missing Site, Building or Report section is read as a freshly constructed object, so
        // its defaults pass through the same blank/positive filters instead of throwing.
        var b = p.Site ?? new SiteInfo();
        var c = p.Building ?? new BuildingInfo();
        var g = p.Report?.General ?? new ReportGeneralSettings();

        // Künye
        Yaz(b.ProjectName, v => k.ProjeAdi = v);
        Yaz(g.Employer, v => k.Isveren = v);
        Yaz(b.City, v => k.Il = v);
        Yaz(b.District, v => k.Ilce = v);
        Yaz(b.Neighborhood, v => k.Mahalle = v);
        Yaz(b.Sheet, v => k.Pafta = v);
        Yaz(b.Block, v => k.Ada = v);
        Yaz(b.Parcel, v => k.Parsel = v);
        Yaz(b.Area, v => k.AlanM2 = v);
        // Enlem/boylam GR'nin yeni proje varsayılanıyla birebir aynıysa gerçek bir girdi
        // değil program varsayılanıdır — aktarılmaz.
        if (string.Equals(b.Latitude?.Trim(), GrVarsayilanEnlem, StringComparison.Ordinal) &&
            string.Equals(b.Longitude?.Trim(), GrVarsayilanBoylam, StringComparison.Ordinal))
        {
            notlar.Add(OrtakDil.C("Enlem/boylam AKTARILMADI: BrireVio'daki değerler programın varsayılanı (41,2867 / 36,3300); gerçek konum girilmemiş görünüyor."));
        }
        else
        {
            Yaz(b.Latitude, v => k.Enlem = v);
            Yaz(b.Longitude, v => k.Boylam = v);
        }
        Yaz(b.ZoningInfo, v => k.ImarDurumu = v);
        Yaz(g.BuildingUse, v => k.YapiKullanimi = v);
        Yaz(g.StructuralSystem, v => k.TasiyiciSistem = v);
        // Counts are exported only when positive, so a zero keeps the module's value.
        if (c.FloorCount > 0)
        {
            k.KatAdedi = c.FloorCount;
        }

        if (c.BasementCount > 0)
        {
            k.BodrumAdedi = c.BasementCount;
        }

        // These decimals go through the decimal Yaz overload, which converts them to double and
        // skips zero or negative values.
        Yaz(c.FoundationDepth, v => k.TemelDerinligiM = v);
        Yaz(c.FootprintArea, v => k.OturumAlaniM2 = v);
        Yaz(c.ShortSide, v => k.KisaKenarM = v);
        Yaz(c.LongSide, v => k.UzunKenarM = v);
        Yaz(c.MaxExcavationDepth, v => k.KaziDerinligiM = v);

        // Müellifler
        Yaz(g.Geologist, v => m.JeolojiMuhendisi = v);
        Yaz(g.Geophysicist, v => m.JeofizikMuhendisi = v);
        Yaz(g.CivilEngineer, v => m.InsaatMuhendisi = v);
        Yaz(g.GeotechnicalAuthor, v => m.GeoteknikMuhendisi = v);

        var dis = new VeriRaporuDisVeri { Kaynak = kaynak, Kunye = k, Muellifler = m };

        // ── TM3 çapası: GR'nin DXF temel poligonu ve konumu iki tarafta da bilinen
        //    sondajlar üzerinden bulunur. ──
        List<(double X, double Y)>? grPoligon = GrPoligonu(p);
        (double Mx, double My, string Neref)? capa = CapaBul(p, mevcut, grPoligon, yonA: true, notlar);

        // Existing report boreholes are keyed by trimmed name, ignoring case. GroupBy collects
        // duplicate names and First keeps the earliest, so ToDictionary never sees a duplicate
        // key. A blank name becomes the empty-string key.
        var onceki = (mevcut?.Sondajlar ?? [])
            .GroupBy(x => (x.Ad ?? string.Empty).Trim(), StringComparer.OrdinalIgnoreCase)
            .ToDictionary(grup => grup.Key, grup => grup.First(), StringComparer.OrdinalIgnoreCase);

        // Konum köprüsü sayaçları
        int korundu = 0, hesaplandi = 0, eksikCanpayla = 0;
        // Each project borehole raises at most one of the three location counters. A borehole with
        // neither a stored position nor plan coordinates raises none.
        foreach (var b2 in p.Boreholes ?? [])
        {
            // Yeraltı suyu durumu GR'deki ayarlardan okunur.
            var (suYok, suD) = YeraltiSuyu.Durum(p, b2);

            // Decimal project values are cast to double for the exchange model. The name is
            // trimmed so it matches the keys built above.
            var d = new DisSondaj
            {
                Ad = (b2.Name ?? string.Empty).Trim(),
                AgizKotuM = (double)b2.TopElevation,
                PlanKoordinatVar = b2.PlanCoordinateSet,
                PlanX = (double)b2.PlanX,
                PlanY = (double)b2.PlanY,
                SuYok = suYok,
                SuDerinligiM = (double)suD,
                SptYapilmadi = b2.SptNotPerformed,
                ArastirmaCukuru = b2.TrialPit,
            };

            // Konum: (1) Veri Raporu'nda aynı adlı sondajın TM3'ü varsa KORUNUR;
            // (2) aksi halde çapa + GR plan X/Y'den HESAPLANIR.
            if (onceki.TryGetValue(d.Ad, out var eskiAyni) &&
                eskiAyni.Tm3Y is { } ea && eskiAyni.Tm3X is { } em)
            {
                // A stored position is reused only when both TM3 components exist. Tm3GrHesabi is
                // carried over, so a position that was itself computed earlier stays marked as
                // computed. A name match with only one component falls through to the calculation.
                d.Tm3Y = ea;
                d.Tm3X = em;
                d.Tm3GrHesabi = eskiAyni.Tm3GrHesabi;
                korundu++;
            }
            else if (capa is { } cp && b2.PlanCoordinateSet)
            {
                // Plan X is added to the anchor's Mx to give Tm3Y, and plan Y to My to give Tm3X,
                // rounded to the millimetre. Example: anchor (500000, 4500000) and plan (12.5,
                // -3.0) give Tm3Y 500012.5 and Tm3X 4499997.0.
                d.Tm3Y = Math.Round(cp.Mx + (double)b2.PlanX, 3);
                d.Tm3X = Math.Round(cp.My + (double)b2.PlanY, 3);
                d.Tm3GrHesabi = true;
                hesaplandi++;
            }
            else if (b2.PlanCoordinateSet)
            {
                // Plan coordinates exist but no anchor was found, so the position stays empty and
                // is only counted for the note.
                eksikCanpayla++;
            }

            // Layers are written in ascending top elevation, whatever their stored order.
            foreach (var l in (b2.Layers ?? []).OrderBy(x => x.TopElevation))
            {
                // Atterberg limits and the four numeric lab values are exported only when
                // ElleGirildiMi reports them as manually entered. Otherwise strings become empty
                // and numbers 0. The reverse direction writes only non-blank strings and positive
                // numbers, so it treats these as absent.
                d.Tabakalar.Add(new DisTabaka
                {
                    UstM = (double)l.TopElevation,
                    AltM = (double)l.BottomElevation,
                    Uscs = l.SoilCode ?? string.Empty,
                    Escs = l.UseEscs,
                    // Tanım asla null: boş string.
                    Tanim = l.Description ?? string.Empty,
                    LejantId = l.LithologyId ?? string.Empty,
                    LejantKodu = l.LithologyCode ?? string.Empty,
                    LejantAdi = l.LithologyName ?? string.Empty,
                    LL = l.ElleGirildiMi(nameof(SoilLayer.LiquidLimit)) ? l.LiquidLimit ?? string.Empty : string.Empty,
                    PL = l.ElleGirildiMi(nameof(SoilLayer.PlasticLimit)) ? l.PlasticLimit ?? string.Empty : string.Empty,
                    PI = l.ElleGirildiMi(nameof(SoilLayer.PlasticityIndex)) ? l.PlasticityIndex ?? string.Empty : string.Empty,
                    // Sıfır "hiç yok" demektir — elle girilmemiş değer aktarılmaz.
                    SuMuhtevasiYuzde = l.ElleGirildiMi(nameof(SoilLayer.WaterContent)) ? (double)l.WaterContent : 0,
                    InceOraniYuzde = l.ElleGirildiMi(nameof(SoilLayer.FineContent)) ? (double)l.FineContent : 0,
                    KilOraniYuzde = l.ElleGirildiMi(nameof(SoilLayer.ClayContent)) ? (double)l.ClayContent : 0,
                    GamaNTm3 = l.ElleGirildiMi(nameof(SoilLayer.NaturalUnitWeight)) ? (double)l.NaturalUnitWeight : 0,
                });
            }

            // SPT records are sorted by Elevation, which is exported as the depth DerinlikM.
            foreach (var s in (b2.SptRecords ?? []).OrderBy(x => x.Elevation))
            {
                d.Sptler.Add(new DisSpt
                {
                    DerinlikM = (double)s.Elevation,
                    N0_15 = s.N0_15,
                    N15_30 = s.N15_30,
                    N30_45 = s.N30_45,
                    Refu = s.Refusal,
                });
            }

            // Every project borehole is added, including those with no position, layers or SPT
            // records.
            dis.Sondajlar.Add(d);
        }

        // Notes are added only for non-zero counters. The anchor's Neref text says which of
        // CapaBul's sources was used.
        if (hesaplandi > 0 && capa is { } capaInfo)
        {
            notlar.Add(OrtakDil.K("{0} sondajın vaziyet konumu GR plan koordinatından hesaplandı (TM3 = çapa + plan X/Y; çapa: {1}).", hesaplandi, capaInfo.Neref));
        }

        if (eksikCanpayla > 0)
        {
            notlar.Add(OrtakDil.K("{0} sondajın konumu güvenilir çapa olmadığı için hesaplanmadı.", eksikCanpayla));
        }

        if (korundu > 0)
        {
            notlar.Add(OrtakDil.K("{0} sondajın Veri Raporu'ndaki konumu korundu.", korundu));
        }

        return dis;
    }

    /// <summary>Veri Raporu'nun yapı-köşeleri poligonu BrireVio'daki DXF temel
    /// poligonundan farklı mı? — iki taraftan biri tanımlı değilse false.</summary>
    public static bool TemelPoligonuFarkli(ProjectData p, VeriRaporuDisVeri v)
    {
        var grP = GrPoligonu(p);
        // Report corners are paired as (Y, X), the same order that maps Tm3Y to plan X elsewhere.
        // A null result from Temizle on either side counts as no polygon.
        var vrP = TemelPoligonuEsleme.Temizle((v?.YapiKoseleri ?? []).Select(q => (q.Y, q.X)).ToList());
        if (grP == null || vrP == null)
        {
            return false;
        }

        // Position is removed before comparing. The project polygon is shifted to its area
        // centroid, and GoreliYap makes the report polygon relative to its own centre. Only shape
        // and orientation are then compared, within the 0.05 tolerance. The centre returned
        // through merkez is not used here.
        var a = Merkezle(grP);
        (double, double) merkez = default;
        var goreli = TemelPoligonuEsleme.GoreliYap(vrP, out merkez);
        return !TemelPoligonuEsleme.AyniCokgen(a, goreli, 0.05);
    }

    /// <summary>BrireVio'daki DXF temel poligonu; geometri modu DXF değilse ya da
    /// poligon geçersizse null.</summary>
    private static List<(double X, double Y)>? GrPoligonu(ProjectData p)
    {
        var bld = p.Building;
        // A missing Building, or any geometry mode other than DXF (compared ignoring case), gives
        // null. Such foundations never take part in anchor or polygon matching.
        if (bld is not { FoundationPlanGeometryMode: var gm } || !string.Equals(gm, "DXF", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        // Points are converted from decimal to double before Temizle, and a null result from
        // Temizle is passed through as null.
        var l = TemelPoligonuEsleme.Temizle((bld.FoundationPlanPolygon ?? []).Select(q => ((double)q.X, (double)q.Y)).ToList());
        return l == null ? null : l.Select(q => (q.Item1, q.Item2)).ToList();
    }

    /// <summary>
    /// Shifts a polygon so that its area centroid from AlanMerkezi sits at the origin. Example: a
    /// rectangle with corners (0,0) to (10,4) has centroid (5,2) and becomes corners (-5,-2) to
    /// (5,2).
    /// </summary>
    private static List<(double X, double Y)> Merkezle(List<(double X, double Y)> l)
    {
        var m = TemelPoligonuEsleme.AlanMerkezi(l.Select(q => (q.X, q.Y)).ToList());
        return l.Select(q => (q.X - m.Item1, q.Y - m.Item2)).ToList();
    }

    /// <summary>TM3 çapası sırasıyla: GR'de saklı, poligon imzası tutan çapa; GR plan
    /// koordinatı ile Veri Raporu konumu bilinen tutarlı sondaj eşleri (Yön A'da en az 2);
    /// Yön A'da GR DXF poligonu Veri Raporu yapı köşeleriyle aynıysa merkezlerin farkı.</summary>
    private static (double Mx, double My, string Neref)? CapaBul(
        ProjectData p, VeriRaporuDisVeri? vr, List<(double X, double Y)>? grPoligon, bool yonA, List<string> notlar)
    {
        var bld = p.Building;
        // The stored anchor is used only while the signature saved with it still equals Imza of
        // the current polygon. Editing the DXF polygon after the anchor was saved therefore
        // invalidates it, and the search continues.
        if (grPoligon != null && bld is { FoundationPlanOriginTm3Y: { } oy, FoundationPlanOriginTm3X: { } ox } &&
            string.Equals(bld.FoundationPlanOriginSignature ?? string.Empty,
                TemelPoligonuEsleme.Imza(grPoligon), StringComparison.Ordinal))
        {
            return ((double)oy, (double)ox, OrtakDil.C("GR'de saklı TM3 çapası"));
        }

        // Without report data there are no borehole pairs or corners to fit against.
        if (vr == null)
        {
            return null;
        }

        // Each pair holds the project plan X/Y as source and the report Tm3Y/Tm3X as target.
        // Boreholes are matched by trimmed name, ignoring case, and each project borehole takes
        // only the first report borehole with that name.
        var es = new List<(double Sx, double Sy, double Tx, double Ty)>();
        foreach (var gb in (p.Boreholes ?? []).Where(x => x.PlanCoordinateSet))
        {
            var d = vr.Sondajlar?.FirstOrDefault(x => string.Equals((x.Ad ?? string.Empty).Trim(), (gb.Name ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            if (d?.Tm3Y is { } ty && d.Tm3X is { } tx)
            {
                es.Add(((double)gb.PlanX, (double)gb.PlanY, ty, tx));
            }
        }

        // Direction A needs two pairs because a single pair fixes an offset but cannot reveal a
        // rotated plan; direction B accepts one. With 0.5 passed as tolerance, a null from
        // SondajlardanCapa is reported as inconsistent offsets, and no pair-based anchor is
        // returned.
        int gerekli = yonA ? 2 : 1;
        if (es.Count >= gerekli)
        {
            if (TemelPoligonuEsleme.SondajlardanCapa(es, 0.5) is { } cp)
            {
                return (cp.Item1, cp.Item2, OrtakDil.K("{0} sondajın GR plan koordinatı ile Veri Raporu konumu", es.Count));
            }

            notlar.Add(OrtakDil.C("Sondaj konumları TUTARSIZ: GR plan koordinatları ile Veri Raporu konumları arasındaki kayma sondajdan sondaja 0,5 m'den fazla değişiyor (yanlış girilmiş koordinat ya da DÖNDÜRÜLMÜŞ plan). Konumdan çapa kurulmadı."));
        }
        else if (es.Count > 0 && yonA)
        {
            // Reached only in direction A with exactly one pair. In direction B one pair already
            // satisfies the count above.
            notlar.Add(OrtakDil.C("Konumu iki tarafta da bilinen yalnız 1 sondaj var: tek eş planın dönüklüğünü sınayamaz, çapa kurulmadı (en az 2 tutarlı sondaj eşi gerekir)."));
        }

        // Poligon merkezi: GR poligonu ile VR yapı köşeleri aynı yapı ise merkezlerinin
        // farkı çapa olarak kullanılır — yalnız Yön A'da.
        if (yonA && grPoligon != null)
        {
            // Corners are paired as (Y, X) as in TemelPoligonuFarkli. GoreliYap fills vrMerkez
            // inside the condition, so the value means something only when the shapes match.
            var vrP = TemelPoligonuEsleme.Temizle((vr.YapiKoseleri ?? []).Select(q => ((double)q.Y, (double)q.X)).ToList());
            (double, double) vrMerkez = default;
            if (vrP != null && TemelPoligonuEsleme.AyniCokgen(Merkezle(grPoligon), TemelPoligonuEsleme.GoreliYap(vrP, out vrMerkez), 0.05))
            {
                // The anchor is the report centre minus the project centroid, i.e. the TM3
                // position of the project's plan origin. Example: report centre (500100, 4500050)
                // and project centroid (20, 10) give anchor (500080, 4500040).
                var m = TemelPoligonuEsleme.AlanMerkezi(grPoligon.Select(q => (q.X, q.Y)).ToList());
                return (vrMerkez.Item1 - m.Item1, vrMerkez.Item2 - m.Item2, OrtakDil.C("GR DXF temel poligonu Veri Raporu yapı köşeleriyle aynı"));
            }
        }

        return null;
    }

    /// <summary>
    /// Direction B step for the foundation polygon and plan coordinates. It reads p.Boreholes, so
    /// it must run after the borehole loop in BrireVioaYaz. The polygon falls into one of four
    /// cases. With no project polygon, the report's is adopted. With the same shape, the project
    /// polygon is kept and the centroid offset saved. If the shapes differ and
    /// YapiKoseleriUzerineYaz is set, the polygon is replaced; otherwise it is kept. Adopting or
    /// matching also yields the anchor directly.
    /// </summary>
    private static void TemelPoligonuYaz(ProjectData p, VeriRaporuDisVeri v, List<string> notlar)
    {
        var bld = p.Building;
        var vrPoligon = TemelPoligonuEsleme.Temizle((v.YapiKoseleri ?? []).Select(q => (q.Y, q.X)).ToList());

        var grPoligon = GrPoligonu(p);
        (double Mx, double My, string Neref)? capa = null;
        // Without usable report corners the polygon is left alone, and the anchor can come only
        // from CapaBul below.
        if (vrPoligon != null)
        {
            (double, double) vrMerkez = default;
            var goreli = TemelPoligonuEsleme.GoreliYap(vrPoligon, out vrMerkez);
            var alan = TemelPoligonuEsleme.Alan(vrPoligon);

            if (grPoligon == null)
            {
                // After TemelPoligonunuKur the polygon is stored relative to the report centre.
                // The centre itself is therefore the anchor, and derived plan coordinates are
                // relative to it.
                TemelPoligonunuKur(goreli, vrMerkez, p, bld);
                capa = (vrMerkez.Item1, vrMerkez.Item2, string.Empty);
                notlar.Add(OrtakDil.K("Temel poligonu: Veri Raporu'nun yapı köşelerinden EKLENDİ ({0} köşe, {1:0.0} m²). 2B oturma, sondaj etki alanları ve kesit temel izi artık bu poligonu kullanır (B×L dikdörtgen yerine). Yapı oturumu ile temel sınırı farklıysa 2B Oturma › DXF ile düzeltiniz.", goreli.Count, alan));
            }
            else if (TemelPoligonuEsleme.AyniCokgen(Merkezle(grPoligon), goreli, 0.05))
            {
                // Aynı yapı: poligon değiştirilmez; iki poligonun merkez farkı TM3 çapası
                // olarak kaydedilir.
                var grMerkez = TemelPoligonuEsleme.AlanMerkezi(grPoligon.Select(q => (q.X, q.Y)).ToList());
                // Report centre minus project centroid is the TM3 position of the project's plan
                // origin. It is saved with the polygon signature so CapaBul can reuse it later as
                // the stored anchor.
                var fark = (Mx: vrMerkez.Item1 - grMerkez.Item1, My: vrMerkez.Item2 - grMerkez.Item2);
                bld.FoundationPlanOriginTm3Y = Dec(fark.Mx);
                bld.FoundationPlanOriginTm3X = Dec(fark.My);
                bld.FoundationPlanOriginSignature = TemelPoligonuEsleme.Imza(grPoligon);
                capa = (fark.Mx, fark.My, string.Empty);
                notlar.Add(OrtakDil.C("Temel poligonu: BrireVio'daki poligon Veri Raporu'nun yapı köşeleriyle AYNI — değiştirilmedi, TM3 konumu kaydedildi."));
            }
            else if (v.YapiKoseleriUzerineYaz)
            {
                TemelPoligonunuKur(goreli, vrMerkez, p, bld);
                capa = (vrMerkez.Item1, vrMerkez.Item2, string.Empty);
                notlar.Add(OrtakDil.K("Temel poligonu: Veri Raporu'nun yapı köşeleriyle DEĞİŞTİRİLDİ ({0} köşe, {1:0.0} m²) — kullanıcı seçimi.", goreli.Count, alan));
            }
            else
            {
                // The project polygon stays and the polygons give no anchor; CapaBul may still
                // find one from borehole pairs.
                notlar.Add(OrtakDil.C("Temel poligonu: BrireVio'daki poligon Veri Raporu'ndakinden FARKLI — KORUNDU."));
            }
        }

        // GrPoligonu is read again instead of reusing grPoligon because the polygon may have been
        // replaced above. yonA: false accepts a single borehole pair and skips the centroid
        // fallback. With no anchor, plan coordinates are left untouched.
        capa ??= CapaBul(p, v, GrPoligonu(p), yonA: false, notlar);
        if (capa is not { } cp)
        {
            return;
        }

        int doldurulan = 0;
        var celisenler = new List<string>();
        foreach (var d in v.Sondajlar ?? [])
        {
            // A report borehole without both TM3 components cannot yield a plan position.
            if (d.Tm3Y is not { } rolY || d.Tm3X is not { } rolX)
            {
                continue;
            }
            // Boreholes is non-null here because BrireVioaYaz sets it before calling this
            // method.
            var gb = p.Boreholes!.FirstOrDefault(x => string.Equals((x.Name ?? string.Empty).Trim(), (d.Ad ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase));
            if (gb == null)
            {
                continue;
            }
            // The plan coordinate is report TM3 minus the anchor, with Tm3Y giving X and Tm3X
            // giving Y. Example: anchor (500100, 4500050) and Tm3Y 500112, Tm3X 4500040 give plan
            // (12, -10). An offset above 10 000 m on either axis is skipped.
            double dx = rolY - cp.Mx, dy = rolX - cp.My;
            if (Math.Abs(dx) > 10000 || Math.Abs(dy) > 10000)
            {
                continue;
            }
            // Missing plan coordinates are filled; existing ones are never overwritten. They are
            // only listed when either axis differs by more than 0.1 m. Boreholes whose plan
            // coordinates SondajYaz already copied from the report land in this comparison branch.
            if (!gb.PlanCoordinateSet)
            {
                gb.PlanCoordinateSet = true;
                gb.PlanX = Dec(dx);
                gb.PlanY = Dec(dy);
                doldurulan++;
            }
            else if (Math.Abs((double)gb.PlanX - dx) > 0.1 || Math.Abs((double)gb.PlanY - dy) > 0.1)
            {
                celisenler.Add(gb.Name);
            }
        }

        if (doldurulan > 0)
        {
            notlar.Add(OrtakDil.K("{0} sondajın plan koordinatı (temel merkezine göre) Veri Raporu konumundan dolduruldu.", doldurulan));
        }
        if (celisenler.Count > 0)
        {
            notlar.Add(OrtakDil.K("Plan koordinatı Veri Raporu konumundan 10 cm'den fazla farklı olan sondajlar KORUNDU: {0}.", string.Join(", ", celisenler)));
        }
    }

    // ─────────────────────────────────────────────────────────────────────────────
    // YÖN B — VR sondajı BrireVio'a yazar
    // ─────────────────────────────────────────────────────────────────────────────

    public static List<string> BrireVioaYaz(ProjectData p, VeriRaporuDisVeri v)
    {
        // Writes report data into p in place and returns the notes. Only a null p or v throws;
        // every other missing section is created so later steps can assign without null checks.
        ArgumentNullException.ThrowIfNull(p);
        ArgumentNullException.ThrowIfNull(v);

        // These sections are created here so the assignments below, and TemelPoligonuYaz's
        // p.Boreholes! dereference, always find them.
        p.Site ??= new SiteInfo();
        p.Building ??= new BuildingInfo();
        p.Report ??= new ReportConfiguration();
        p.Report.General ??= new ReportGeneralSettings();
        p.Boreholes ??= [];

        var notlar = new List<string>();
        var k = v.Kunye ?? new VeriRaporu.Model.ProjeKunyesi();
        var m = v.Muellifler ?? new VeriRaporu.Model.Muellifler();
        var g = p.Report.General;

        int kunyeSayisi = 0;
        // Local helper for header and author fields: it skips blank values and trims, writes and
        // counts the rest in kunyeSayisi for the summary note.
        void Ekle(string deger, Action<string> ata)
        {
            if (string.IsNullOrWhiteSpace(deger))
            {
                return;
            }

            ata(deger.Trim());
            kunyeSayisi++;
        }

        Ekle(k.ProjeAdi, x => p.Site.ProjectName = x);
        Ekle(k.Isveren, x => g.Employer = x);
        Ekle(k.Il, x => p.Site.City = x);
        Ekle(k.Ilce, x => p.Site.District = x);
        Ekle(k.Mahalle, x => p.Site.Neighborhood = x);
        Ekle(k.Pafta, x => p.Site.Sheet = x);
        Ekle(k.Ada, x => p.Site.Block = x);
        Ekle(k.Parsel, x => p.Site.Parcel = x);
        Ekle(k.AlanM2, x => p.Site.Area = x);
        Ekle(k.Enlem, x => p.Site.Latitude = x);
        Ekle(k.Boylam, x => p.Site.Longitude = x);
        Ekle(k.ImarDurumu, x => p.Site.ZoningInfo = x);
        Ekle(k.YapiKullanimi, x => g.BuildingUse = x);
        Ekle(k.TasiyiciSistem, x => g.StructuralSystem = x);
        // Numeric header values use > 0 as the test, and Dec converts them to decimal rounded to
        // three places.
        if (k.KatAdedi > 0)
        {
            p.Building.FloorCount = k.KatAdedi;
            kunyeSayisi++;
        }

        if (k.BodrumAdedi > 0)
        {
            p.Building.BasementCount = k.BodrumAdedi;
            kunyeSayisi++;
        }

        if (k.TemelDerinligiM > 0)
        {
            p.Building.FoundationDepth = Dec(k.TemelDerinligiM);
            kunyeSayisi++;
        }

        if (k.KisaKenarM > 0)
        {
            p.Building.ShortSide = Dec(k.KisaKenarM);
            kunyeSayisi++;
        }
        if (k.UzunKenarM > 0)
        {
            p.Building.LongSide = Dec(k.UzunKenarM);
            kunyeSayisi++;
        }
        if (k.KaziDerinligiM > 0)
        {
            p.Building.MaxExcavationDepth = Dec(k.KaziDerinligiM);
            kunyeSayisi++;
        }

        Ekle(m.JeolojiMuhendisi, x => g.Geologist = x);
        Ekle(m.JeofizikMuhendisi, x => g.Geophysicist = x);
        Ekle(m.InsaatMuhendisi, x => g.CivilEngineer = x);
        Ekle(m.GeoteknikMuhendisi, x => g.GeotechnicalAuthor = x);

        notlar.Add(OrtakDil.K("Künye ve müellifler: {0} alan yazıldı (boş alanlar BrireVio'daki değeri silmez).", kunyeSayisi));

        // Sondajlar ada göre eşleşir; Veri Raporu'ndaki adlar, yalnız GR'de olanları
        // bulmak için tutulur.
        var vrAdlari = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // If the report lists two boreholes with the same name, the first creates or updates a
        // project borehole. The second then finds that same borehole and updates it again, giving
        // two notes.
        foreach (var d in v.Sondajlar ?? [])
        {
            var ad = (d.Ad ?? string.Empty).Trim();
            // An empty trimmed name can be neither matched nor created, so it is skipped and not
            // added to vrAdlari.
            if (ad.Length == 0)
            {
                notlar.Add(OrtakDil.C("Adı boş bir sondaj atlandı."));
                continue;
            }

            _ = vrAdlari.Add(ad);
            // BrireVio'da aynı isimde sondaj varsa onun üzerine; yoksa yeni açılır.
            var b = p.Boreholes.FirstOrDefault(x => string.Equals((x.Name ?? string.Empty).Trim(), ad, StringComparison.OrdinalIgnoreCase));
            bool yeni = b == null;
            if (b == null)
            {
                // A new borehole gets only its name and empty lists. Every other property keeps
                // its constructor default unless SondajYaz overwrites it.
                b = new BoreholeData
                {
                    Name = ad,
                    Layers = [],
                    SptRecords = [],
                };
                p.Boreholes.Add(b);
            }

            notlar.Add(SondajYaz(b, d, yeni));
        }

        // Runs after all boreholes exist, so plan coordinates can also be filled for newly created
        // ones.
        TemelPoligonuYaz(p, v, notlar);

        // Project boreholes whose trimmed name is missing from the report are only listed, never
        // changed or removed.
        var tasarisiEsles = p.Boreholes!.Where(b => !vrAdlari.Contains((b.Name ?? string.Empty).Trim())).Select(b => b.Name).ToList();
        if (tasarisiEsles.Count > 0)
        {
            notlar.Add(OrtakDil.K("Yalnız BrireVio'da olan {0} sondaja DOKUNULMADI: {1}.", tasarisiEsles.Count, string.Join(", ", tasarisiEsles)));
        }

        notlar.Add(OrtakDil.C("Veri Raporu'nda olup BrireVio'da karşılığı olmayanlar aktarılmadı: sondaj künyesi (tarih, makine, sondör), numune kimlikleri, karot/RQD, presiyometre, GARNEREX günlüğü, jeofizik serimleri, fotoğraflar ve bölüm metinleri."));

        return notlar;
    }

    private static string SondajYaz(BoreholeData b, DisSondaj d, bool yeni)
    {
        // Updates one project borehole from one report borehole and returns a summary of the form
        // "name (status): part · part". Scalars are overwritten only when the report gives a
        // meaningful value. SPT and layer lists are replaced whole when the report has any, and
        // kept when it has none.
        var parcalar = new List<string>();

        // Araştırma çukuru bilgisi Veri Raporu'ndan alınır.
        b.TrialPit = d.ArastirmaCukuru;

        // Ağız kotu: 0 gelirse GR'deki kot korunur.
        if (Math.Abs(d.AgizKotuM) > 1e-9)
        {
            // Values within 1e-9 of zero count as absent.
            b.TopElevation = Dec(d.AgizKotuM);
        }

        // Plan koordinatı Veri Raporu'nda girildiyse GR'ye de aktarılır; girilmemişse
        // GR'deki değer KORUNUR.
        if (d.PlanKoordinatVar)
        {
            // Once set here, these coordinates are compared, not overwritten, by TemelPoligonuYaz.
            b.PlanCoordinateSet = true;
            b.PlanX = Dec(d.PlanX);
            b.PlanY = Dec(d.PlanY);
        }

        // Ölçülmüş su derinliği sondaja özel atanır; yoksa GR'deki su ayarı değişmez.
        if (!d.SuYok && d.SuDerinligiM > 0)
        {
            // A positive measured depth takes the borehole off the project-wide groundwater
            // setting and clears NoGroundWater. With SuYok set or a depth of zero, all three
            // properties keep their previous values.
            b.UseProjectGroundWater = false;
            b.NoGroundWater = false;
            b.GroundWaterLevel = Dec(d.SuDerinligiM);
            parcalar.Add(OrtakDil.K("YASS {0:0.00} m (sondaja özel)", d.SuDerinligiM));
        }
        else
        {
            parcalar.Add(OrtakDil.C("YASS ölçümü yok — GR'deki su ayarı DEĞİŞMEDİ"));
        }

        if (d.Sptler is { Count: > 0 })
        {
            // The old SPT list is discarded, not merged, and SptNotPerformed is cleared because
            // records now exist.
            b.SptRecords = d.Sptler
                .OrderBy(x => x.DerinlikM)
                .Select(x => new SptRecord
                {
                    Elevation = Dec(x.DerinlikM),
                    N0_15 = x.N0_15,
                    N15_30 = x.N15_30,
                    N30_45 = x.N30_45,
                    Refusal = x.Refu,
                })
                .ToList();
            b.SptNotPerformed = false;
            parcalar.Add(OrtakDil.K("{0} SPT", b.SptRecords.Count));
        }
        else
        {
            parcalar.Add(yeni ? OrtakDil.C("SPT yok") : OrtakDil.C("SPT yok — GR'deki SPT'ler korundu"));
        }

        // Adı "AÇ-" ile başlayan sondaj araştırma çukuru sayılır.
        if (ArastirmaCukuruAdiMi(b.Name))
        {
            // This runs after the SPT block, so the name rule overrides the SptNotPerformed =
            // false set there. Existing SPT records are kept and only flagged in the note.
            b.TrialPit = true;
            b.SptNotPerformed = true;
            parcalar.Add(b.SptRecords is { Count: > 0 }
                ? OrtakDil.C("ad 'AÇ-' → araştırma çukuru + SPT yapılmadı işaretlendi (SPT kaydı VAR — kontrol edin)")
                : OrtakDil.C("ad 'AÇ-' → araştırma çukuru + SPT yapılmadı işaretlendi"));
        }

        if (d.Tabakalar is { Count: > 0 })
        {
            // before is a snapshot of the old layers taken before b.Layers is replaced, so each
            // report layer can still be matched to the old layer it overlaps most. Matched layers
            // are cloned so design parameters carry over without shared objects. Two report layers
            // matching the same old layer each get their own copy.
            var before = (b.Layers ?? new()).ToList();
            var yeniListe = new List<SoilLayer>(d.Tabakalar.Count);
            int overlap = 0, fresh = 0, turetildi = 0, belirsiz = 0;
            foreach (var t in d.Tabakalar.OrderBy(x => x.UstM))
            {
                var eslesenler = EnCokOrtusen(before, t.UstM, t.AltM);
                var l = eslesenler is { } ee ? ee.Clone() : new SoilLayer();
                if (eslesenler == null)
                {
                    fresh++;
                }
                else
                {
                    overlap++;
                }

                l.TopElevation = Dec(t.UstM);
                l.BottomElevation = Dec(t.AltM);

                // Lejant: Veri Raporu'ndan gelen seçim GR'deki eski lejant alanlarının
                // üzerine yazılır; boş gelen alan EZMEZ.
                if (!string.IsNullOrWhiteSpace(t.LejantId))
                {
                    // Code and name are written only together with a non-blank legend id. A legend
                    // code or name without an id is ignored here but still used by
                    // LejanttanZeminKodu.
                    l.LithologyId = t.LejantId;
                    if (!string.IsNullOrWhiteSpace(t.LejantKodu))
                    {
                        l.LithologyCode = t.LejantKodu;
                    }
                    if (!string.IsNullOrWhiteSpace(t.LejantAdi))
                    {
                        l.LithologyName = t.LejantAdi;
                    }
                }

                // Miras zemin kodu ancak lejant hâlâ aynıysa korunur — lejant değiştiyse
                // eski kod kalmasın diye lejantın kendisinden yeniden kurulur.
                var eskiKod = eslesenler?.SoilCode;
                // Compares the old layer's legend id with the id after the update above, trimmed
                // and ignoring case; for a new layer it is false.
                var ayniLejant = eslesenler != null
                    && string.Equals((eslesenler.LithologyId ?? "").Trim(), (l.LithologyId ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

                // Soil code priority is the report's USCS code, then a code derived from the
                // legend, then clearing. When neither code is available, the cloned code stays
                // only if the legend is unchanged and the old layer is not still at constructor
                // defaults.
                if (!string.IsNullOrWhiteSpace(t.Uscs))
                {
                    l.SoilCode = (t.Uscs ?? string.Empty).Trim();
                }
                else
                {
                    var turetilen = LejanttanZeminKodu(t);
                    if (turetilen != null)
                    {
                        l.SoilCode = turetilen;
                        turetildi++;
                    }
                    else if (!ayniLejant || VarsayilanTabakaMi(eslesenler))
                    {
                        l.SoilCode = string.Empty;
                        belirsiz++;
                    }
                }

                eskiKod ??= "";
                // degisim is true when the soil code now differs from the old layer's, so a stale
                // description is not kept next to a new code. Description priority is explicit
                // text, then OtomatikTanim, then YedekTanim. YedekTanim is used for new layers,
                // changed codes, changed legends or default layers; otherwise the cloned
                // description stays.
                var degisim = !string.Equals(eskiKod.Trim(), (l.SoilCode ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
                if (!string.IsNullOrWhiteSpace(t.Tanim))
                {
                    l.Description = t.Tanim.Trim();
                }
                else if (!string.IsNullOrWhiteSpace(t.OtomatikTanim))
                {
                    l.Description = t.OtomatikTanim.Trim();
                }
                else if (eslesenler is null || degisim || !ayniLejant || VarsayilanTabakaMi(eslesenler))
                {
                    l.Description = YedekTanim(t, l.SoilCode);
                }

                l.LabIzlemeyeGecir();

                // Same rule as on export: only non-blank strings and positive numbers are written,
                // and each written value is marked with ElleIsaretle so a later VeriKur exports
                // it. Absent values leave the layer's current value alone.
                if (!string.IsNullOrWhiteSpace(t.LL))
                {
                    l.LiquidLimit = t.LL.Trim();
                    l.ElleIsaretle(nameof(l.LiquidLimit));
                }
                if (!string.IsNullOrWhiteSpace(t.PL))
                {
                    l.PlasticLimit = t.PL.Trim();
                    l.ElleIsaretle(nameof(l.PlasticLimit));
                }
                if (!string.IsNullOrWhiteSpace(t.PI))
                {
                    l.PlasticityIndex = t.PI.Trim();
                    l.ElleIsaretle(nameof(l.PlasticityIndex));
                }
                if (t.SuMuhtevasiYuzde > 0)
                {
                    l.WaterContent = Dec(t.SuMuhtevasiYuzde);
                    l.ElleIsaretle(nameof(l.WaterContent));
                }
                if (t.InceOraniYuzde > 0)
                {
                    l.FineContent = Dec(t.InceOraniYuzde);
                    l.ElleIsaretle(nameof(l.FineContent));
                }
                if (t.KilOraniYuzde > 0)
                {
                    l.ClayContent = Dec(t.KilOraniYuzde);
                    l.ElleIsaretle(nameof(l.ClayContent));
                }
                if (t.GamaNTm3 > 0)
                {
                    l.NaturalUnitWeight = Dec(t.GamaNTm3);
                    l.ElleIsaretle(nameof(l.NaturalUnitWeight));
                }

                yeniListe.Add(l);
            }

            // Tabakalar sürekli hale getirilir: üst 0,00'dan başlar, boşluk/çakışma kapatılır.
            var suret = SurekliYap(yeniListe);
            // SurekliYap has already sorted yeniListe in place and adjusted its elevations, so the
            // list assigned here is continuous.
            b.Layers = yeniListe;
            parcalar.Add(OrtakDil.K("{0} tabaka", yeniListe.Count));
            if (!yeni && overlap > 0)
            {
                parcalar.Add(OrtakDil.K("{0} tabaka tasarım parametrelerini en çok örtüşen eski tabakadan aldı", overlap));
            }
            // fresh counts layers built as new SoilLayer instances, whose design parameters are
            // constructor defaults.
            if (fresh > 0)
            {
                parcalar.Add(OrtakDil.K("{0} tabakada φ/c/E/ν… GR VARSAYILANI — girilmeli", fresh));
            }
            if (turetildi > 0)
            {
                parcalar.Add(OrtakDil.K("{0} tabakada zemin kodu lejanttan türetildi", turetildi));
            }
            if (belirsiz > 0)
            {
                parcalar.Add(OrtakDil.K("{0} tabakada USCS yok ve lejanttan türetilemedi — zemin kodu BOŞ, girilmeli", belirsiz));
            }
            if (suret != null)
            {
                parcalar.Add(suret);
            }
        }
        else
        {
            parcalar.Add(yeni ? OrtakDil.C("tabaka yok") : OrtakDil.C("tabaka yok — GR'deki tabakalar korundu"));
        }

        return OrtakDil.K("{0} {1}: {2}.", b.Name, yeni ? OrtakDil.C("(YENİ)") : OrtakDil.C("(güncellendi)"), string.Join(" · ", parcalar));
    }

    // ─────────────────────────────────────────────────────────────────────────────
    // Yardımcılar
    // ─────────────────────────────────────────────────────────────────────────────
    public static SoilLayer? EnCokOrtusen(IEnumerable<SoilLayer> tabakalar, double ust, double alt)
    {
        // Returns the layer with the largest vertical overlap with ust..alt, computed as the
        // smaller bottom minus the larger top. Example: for 2–5 m, a layer 0–3 overlaps 1 m and a
        // layer 3–8 overlaps 2 m, so the second wins. Touching or disjoint layers never match. On
        // a tie the earlier layer is kept because the test is strict, and an empty input returns
        // null.
        SoilLayer? en = null;
        double enX = 1e-6; // en az 1e-6 m örtüşme gerekir
        foreach (var t in tabakalar)
        {
            var o = Math.Min(alt, (double)t.BottomElevation) - Math.Max(ust, (double)t.TopElevation);
            if (o > enX)
            {
                enX = o;
                en = t;
            }
        }
        return en;
    }

    /// <summary>Tabakaları üst kota göre dizer, ilk tabakayı 0,00'dan başlatır, ardışık
    /// tabakalar arasındaki boşluk/çakışmaları kapatır ve son tabakanın alt kotu üst
    /// kotundan büyük değilse +0,10 m verir. Yapılan düzeltmelerin özetini döndürür
    /// (düzeltme yoksa null).</summary>
    public static string? SurekliYap(List<SoilLayer> l)
    {
        // An empty list is left unchanged and gives no note.
        if (l.Count == 0)
        {
            return null;
        }

        l.Sort((a, b) => a.TopElevation.CompareTo(b.TopElevation));
        var nedenler = new List<string>();
        if (l[0].TopElevation > 0.01m)
        {
            nedenler.Add(OrtakDil.K("ilk tabaka {0:0.00} m'den 0,00'a uzatıldı", (double)l[0].TopElevation));
        }

        // The first top is always set to 0; a negative top is reset too but produces no note.
        l[0].TopElevation = 0m;
        // Example: layers 0.50–2.00, 2.30–4.00 and 3.90–6.00 give three notes: the first is
        // extended to 0.00, a 0.30 m gap at 2.00 is closed and a 0.10 m overlap at 4.00 is closed.
        // Each bottom moves to the next top, giving 0–2.30, 2.30–3.90 and 3.90–6.00. Differences
        // of 0.01 m or less are closed silently.
        for (int i = 0; i < l.Count - 1; i++)
        {
            var bosluk = l[i + 1].TopElevation - l[i].BottomElevation;
            if (Math.Abs(bosluk) > 0.01m)
            {
                nedenler.Add(OrtakDil.K("{0:0.00} m'de {1} {2:0.00} m kapatıldı", (double)l[i].BottomElevation, bosluk > 0 ? OrtakDil.C("boşluk") : OrtakDil.C("çakışma"), (double)Math.Abs(bosluk)));
            }

            l[i].BottomElevation = l[i + 1].TopElevation;
        }

        var son = l[^1];
        // Only the last layer needs this check, because every other bottom comes from the next
        // top.
        if (son.BottomElevation <= son.TopElevation)
        {
            son.BottomElevation = son.TopElevation + 0.10m;
        }

        return nedenler.Count == 0
            ? null
            : OrtakDil.K("SÜREKLİLİK düzeltmesi: {0}", string.Join("; ", nedenler));
    }

    /// <summary>Sondaj adı araştırma çukuru ADI mı? Yalnız ``AÇ-'' öneki.</summary>
    public static bool ArastirmaCukuruAdiMi(string? ad)
    {
        // Names shorter than three characters cannot hold the prefix plus a dash. The prefix test
        // accepts upper or lower case A followed by Ç, ç, C or c, compared exactly.
        var s = (ad ?? string.Empty).Trim();
        if (s.Length < 3)
        {
            return false;
        }

        var oneki = s[..2];
        if (oneki is not ("AÇ" or "Aç" or "aÇ" or "aç" or "AC" or "Ac" or "aC" or "ac"))
        {
            return false;
        }

        // «AÇ-5», «AÇ–5» (en tire) — başka sondaj adlarını engellemesin diye tiresiz GEÇMEZ.
        var son = s[2..].TrimStart();
        return son.StartsWith("-", StringComparison.Ordinal) || son.StartsWith("–", StringComparison.Ordinal);
    }
    /// <summary>
    /// Derives a soil code from a layer's legend when no USCS code was given, or returns null. The
    /// catalog entry is looked up by id, then by code ignoring case, then by name, and the first
    /// hit wins.
    /// </summary>
    public static string? LejanttanZeminKodu(DisTabaka t)
    {
        // Lejant kataloğundan (id, kod, ad sırasıyla) çözülür; kaya, kil/silt ve kum/çakıl
        // kodları sabit eşiklerle belirlenir.
        var kod = (t.LejantKodu ?? string.Empty).Trim();
        var lj = LithologyCatalog.Find(t.LejantId?.Trim())
              ?? (kod.Length > 0 ? LithologyCatalog.Entries.FirstOrDefault(e => string.Equals(e.Code, kod, StringComparison.OrdinalIgnoreCase)) : null)
              ?? LithologyCatalog.FindByName(t.LejantAdi?.Trim());

        // The KayaMi flag, or a catalog group containing "Kayaç", returns the rock label before LL
        // is parsed.
        if (t.KayaMi || (lj?.Group ?? string.Empty).Contains("Kayaç", StringComparison.OrdinalIgnoreCase))
        {
            return "Kayaç Birimi";
        }
        // LL accepts a decimal comma, so "52,5" parses as 52.5. Blank or unparsable text gives
        // null, which makes every ">= 50" comparison false.
        var ll = double.TryParse((t.LL ?? string.Empty).Trim().Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var llOkunan) ? llOkunan : (double?)null;
        // Example: id p01_07 with LL "52" gives CH, and with LL "" gives CL. For p01_09 and
        // p01_10, InceOraniYuzde above 12 picks the M code, while exactly 12 or an absent 0 picks
        // the P code. Ids missing from this switch fall back to a name test lowercased with
        // Turkish casing rules.
        return lj?.Id switch
        {
            "p01_01" => "Nebati Toprak",
            "p03_12" => "Pt",
            "u01_cl" => "CL",
            "u01_ch" => "CH",
            "p01_07" => ll >= 50 ? "CH" : "CL",
            "p01_08" => ll >= 50 ? "MH" : "ML",
            "p01_09" => t.InceOraniYuzde > 12 ? "SM" : "SP",
            "p01_10" => t.InceOraniYuzde > 12 ? "GM" : "GP",
            _ =>
                // Katalogda karşılığı yok: ad bitkisel/nebati içeriyorsa nebati toprak,
                // değilse türetilemedi.
                ((t.LejantAdi ?? string.Empty).ToLower(System.Globalization.CultureInfo.GetCultureInfo("tr-TR")) is var ad &&
                    (ad.Contains("bitkisel") || ad.Contains("nebati")))
                    ? "Nebati Toprak" : null,
        };
    }

    /// <summary>
    /// True when code and description equal those of a freshly constructed SoilLayer; the code is
    /// compared ignoring case, the description ordinally, both after trimming. The callers'
    /// short-circuit checks ensure it only receives a non-null layer.
    /// </summary>
    private static bool VarsayilanTabakaMi(SoilLayer l)
    {
        // Zemin kodu ve tanım yeni bir tabakanın varsayılanlarıyla aynı mı?
        var varsayilan = new SoilLayer();
        return string.Equals((l.SoilCode ?? "").Trim(), varsayilan.SoilCode, StringComparison.OrdinalIgnoreCase)
            && string.Equals((l.Description ?? "").Trim(), varsayilan.Description, StringComparison.Ordinal);
    }

    /// <summary>
    /// Fallback description: the legend name with the code in parentheses, e.g. "Name (CL)".
    /// Otherwise it returns whichever part is non-blank, or an empty string.
    /// </summary>
    private static string YedekTanim(DisTabaka t, string? zeminKodu)
    {
        var lejant = (t.LejantAdi ?? string.Empty).Trim();
        var kod = (zeminKodu ?? string.Empty).Trim();
        if (lejant.Length > 0 && kod.Length > 0)
        {
            return $"{lejant} ({kod})";
        }
        if (lejant.Length > 0)
        {
            return lejant;
        }
        return kod;
    }

    /// <summary>
    /// Writes the trimmed string only when it has non-whitespace content, so a blank source never
    /// erases a target.
    /// </summary>
    private static void Yaz(string? kaynak, Action<string> ata)
    {
        if (!string.IsNullOrWhiteSpace(kaynak))
        {
            ata(kaynak.Trim());
        }
    }

    /// <summary>
    /// Numeric counterpart: only strictly positive decimals are written, converted to double, while
    /// zero and negatives count as not set.
    /// </summary>
    private static void Yaz(decimal kaynak, Action<double> ata)
    {
        if (kaynak > 0)
        {
            ata((double)kaynak);
        }
    }

    // Veri Raporu'ndan gelen değerler 1 mm'ye yuvarlanır; sonlu olmayan değer 0 olur.
    private static decimal Dec(double x)
    {
        if (!double.IsFinite(x))
        {
            return 0m;
        }

        // Midpoints round away from zero, so 0.0005 becomes 0.001 and 2.4996 becomes 2.5.
        return Math.Round((decimal)x, 3, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// With IncludeFields = false, only public properties survive the JSON round trip that Kopyala
    /// uses.
    /// </summary>
    private static readonly JsonSerializerOptions _klonAyari = new() { IncludeFields = false };
    /// <summary>
    /// A null input gives null, which VeriKur replaces with a new object.
    /// </summary>
    private static T? Kopyala<T>(T x) where T : class
    {
        // Derin kopya: modülün kendi nesnesi değiştirilmez.
        return x == null ? null : System.Text.Json.JsonSerializer.Deserialize<T>(System.Text.Json.JsonSerializer.Serialize(x, _klonAyari), _klonAyari);
    }

    /// <summary>
    /// Stores the report polygon as the project's DXF foundation, with points relative to the
    /// report centre, rounded to millimetres.
    /// </summary>
    private static void TemelPoligonunuKur(List<(double X, double Y)> rel, (double, double) merkez, ProjectData p, BuildingInfo b)
    {
        b.FoundationPlanGeometryMode = "DXF";
        b.FoundationPlanDxfName = OrtakDil.C("Veri Raporu vaziyet planı (yapı köşeleri)");
        b.FoundationPlanPolygon = rel.Select(q => new FoundationPlanPoint { X = Dec(q.X), Y = Dec(q.Y) }).ToList();
        // Poligon merkeze göre saklanır; merkezin TM3 konumu çapa olarak kaydedilir.
        b.FoundationPlanOriginTm3Y = Dec(merkez.Item1);
        b.FoundationPlanOriginTm3X = Dec(merkez.Item2);
        // Must come after the mode and polygon are set, because GrPoligonu reads them back. The
        // signature is thus taken from the stored, rounded polygon, and it matches what CapaBul
        // compares later.
        b.FoundationPlanOriginSignature = TemelPoligonuEsleme.Imza(GrPoligonu(p));
    }
}
