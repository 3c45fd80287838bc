/*
 * Builds the input model for the seepage solver from one of four sources and reads the solver's
 * results back as water data. The sources are borehole report data, an Iksa shoring section, a
 * Renvefen slope section or a retaining wall. The class is static and holds no state apart from
 * the constant G, so every call depends only on its arguments. VeriKur wraps an already built
 * shoring block (from IksaCephesi) and slope lines together with the borehole and foundation data.
 * A result text goes through CiktiCoz first, and the parsed object then goes to RenvefenSuCizgisi
 * or IksaSuDerinlikleri. DayanmaKesiti builds a closed ground polygon and cuts it into material
 * regions with Kirp, Alan and Ekle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Garnerex.Proje;
using BrireVio.Models;
using BrireVio.RetainingStructures;
using IksaDomain = Iksa.Core.Domain;
using RenvefenCore = Renvefen.Core;
#nullable enable

namespace BrireVio;

/// <summary>Rapor, İksa, Şev ve Dayanma verilerini Sızma modülüne aktarır; Sızma sonuçlarını geri okur.</summary>
public static class GarnerexBridge
{
    /// <summary>
    /// Multiplier applied to report and retaining-wall unit weights, cohesions, undrained
    /// strengths, building weight and pressure, so that they land in the kN-based fields of the
    /// output. Iksa and Renvefen values are copied without it.
    /// </summary>
    private const double G = 9.807;

    /// <summary>
    /// Copies project, site, report and borehole data into a new GarnerexDisVeri. Both Renvefen
    /// lists are copied with ToList, so later changes to the caller's lists do not reach the
    /// result. Only p is null-checked; a null renvefenArazi or renvefenFreatik fails at ToList.
    /// </summary>
    public static GarnerexDisVeri VeriKur(ProjectData p, IReadOnlyList<(double, double)> renvefenArazi, IReadOnlyList<(double, double)> renvefenFreatik, GarnerexDisIksa iksa, string kaynak)
    {
        ArgumentNullException.ThrowIfNull(p);
        // Missing site, building or report-settings objects are replaced with fresh defaults, so
        // the property reads below need no null checks.
        SiteInfo site = p.Site ?? new SiteInfo();
        BuildingInfo bina = p.Building ?? new BuildingInfo();
        ReportGeneralSettings genel = p.Report?.General ?? new ReportGeneralSettings();

        var veri = new GarnerexDisVeri
        {
            Kaynak = kaynak,
            ProjeAdi = site.ProjectName ?? string.Empty,
            IlIlce = Birlestir(" / ", site.City, site.District),
            AdaParsel = Birlestir(" / ", site.Block, site.Parcel),
            Isveren = genel.Employer ?? string.Empty,
            Muellif = genel.GeotechnicalAuthor ?? string.Empty,
            RaporSondaji = YeraltiSuyu.RaporSondaji(p)?.Name ?? string.Empty,
            RenvefenAraziCizgisi = renvefenArazi.ToList(),
            RenvefenFreatik = renvefenFreatik.ToList(),
            Iksa = iksa
        };

        // A null borehole list gives a model with no boreholes instead of an exception.
        foreach (BoreholeData sondaj in p.Boreholes ?? new List<BoreholeData>())
        {
            // A null water depth is kept as null in YassDerinligiM, so "no groundwater" stays
            // distinct from a depth of zero.
            decimal? yass = YeraltiSuyu.Derinlik(p, sondaj);
            var disSondaj = new GarnerexDisSondaj
            {
                Ad = sondaj.Name ?? string.Empty,
                AraziKotuM = (double)sondaj.TopElevation,
                PlanXM = (double)sondaj.PlanX,
                PlanYM = (double)sondaj.PlanY,
                YassDerinligiM = yass.HasValue ? (double)yass.Value : null
            };

            // Layers are emitted in ascending TopElevation order whatever their stored order. A
            // null layer list yields a borehole with no layers.
            foreach (SoilLayer tabaka in (sondaj.Layers ?? new List<SoilLayer>()).OrderBy(x => x.TopElevation))
            {
                disSondaj.Tabakalar.Add(new GarnerexDisTabaka
                {
                    Ad = !string.IsNullOrWhiteSpace(tabaka.Description) ? tabaka.Description.Trim() : tabaka.SoilCode ?? string.Empty,
                    Uscs = tabaka.SoilCode ?? string.Empty,
                    UstDerinlikM = (double)tabaka.TopElevation,
                    AltDerinlikM = (double)tabaka.BottomElevation,
                    GamaDoğalKnM3 = (double)tabaka.NaturalUnitWeight * G,
                    GamaDoygunKnM3 = (double)tabaka.SaturatedUnitWeight * G,
                    SurtunmeAcisiDerece = Pozitif(tabaka.FrictionAngle),
                    KohezyonKpa = tabaka.Cohesion >= 0m ? (double)tabaka.Cohesion * G : null,
                    CuKpa = Pozitif(tabaka.UndrainedStrength),
                    EMpa = Pozitif(tabaka.ElasticModulus),
                    Poisson = Pozitif(tabaka.PoissonRatio),
                    InceOraniYuzde = Pozitif(tabaka.FineContent),
                    CvM2Yil = Pozitif(tabaka.ConsolidationCoefficientCvM2Year),
                    DrenajKosulu = tabaka.ConsolidationDrainageCondition ?? string.Empty,
                    MvCm2Kg = Pozitif(tabaka.VolumetricCompressibility),
                    Cc = Pozitif(tabaka.CompressionIndex),
                    Cr = Pozitif(tabaka.RecompressionIndex),
                    E0 = Pozitif(tabaka.VoidRatio),
                    OnKonsolidasyonKpa = Pozitif(tabaka.PreconsolidationPressure),
                    KMs = null
                });
            }
            veri.Sondajlar.Add(disSondaj);
        }

        // A foundation side that is zero or negative falls back to the building's plan side. For
        // example, FoundationShortSide 0 with ShortSide 12 exports 12 m.
        decimal kisaKenar = bina.FoundationShortSide > 0m ? bina.FoundationShortSide : bina.ShortSide;
        decimal uzunKenar = bina.FoundationLongSide > 0m ? bina.FoundationLongSide : bina.LongSide;
        veri.Temel = new GarnerexDisTemel
        {
            Tip = bina.FoundationType ?? string.Empty,
            KisaKenarM = (double)kisaKenar,
            UzunKenarM = (double)uzunKenar,
            TemelDerinligiM = (double)bina.FoundationDepth,
            EnBuyukKaziDerinligiM = (double)bina.MaxExcavationDepth,
            BodrumSayisi = bina.BasementCount,
            YapiAgirligiKn = (double)bina.BuildingWeight * G,
            OrtalamaTabanBasinciKpa = (double)bina.AveragePressure * G,
            PlanPoligonu = (bina.FoundationPlanPolygon ?? new List<FoundationPlanPoint>())
                .Select(n => ((double)n.X, (double)n.Y)).ToList()
        };
        return veri;
    }

    /// <summary>
    /// Parses solver output JSON with the shared GarnerexProjeDosyasi options. Null, empty or
    /// whitespace text returns null. Malformed JSON is not caught here, so JsonSerializer's
    /// exception reaches the caller.
    /// </summary>
    public static GarnerexCikti? CiktiCoz(string metin)
    {
        if (!string.IsNullOrWhiteSpace(metin))
            return JsonSerializer.Deserialize<GarnerexCikti>(metin, GarnerexProjeDosyasi.JsonAyarlari);
        return null;
    }

    /// <summary>
    /// Turns the solver's phreatic line into a water line for the Renvefen slope section. It
    /// returns null, with an explanatory note, when no usable line exists or the two sections do
    /// not share an x range. notlar is always a new list, even on early returns.
    /// </summary>
    public static List<(double, double)>? RenvefenSuCizgisi(GarnerexCikti? c, IReadOnlyList<(double, double)> renvefenArazi, out List<string> notlar)
    {
        notlar = new List<string>();
        List<(double, double)>? freatik = c?.Alan?.Freatik;
        // A null result, a null field or a line with fewer than two points are all treated the
        // same way: nothing is transferred.
        if (freatik == null || freatik.Count < 2)
        {
            notlar.Add(OrtakDil.C("Sızma çözümünde freatik çizgi yok — önce Sızma sekmesinde çözümü koşun (ÇÖZ)."));
            return null;
        }

        // Sorting by x makes the first and last points the horizontal extent of the line and gives
        // the returned line a left-to-right order.
        List<(double, double)> sirali = freatik.OrderBy(n => n.Item1).ToList();
        // With fewer than two slope ground points the overlap test is skipped and the line is
        // accepted as is.
        if (renvefenArazi.Count >= 2)
        {
            double renvefenMinX = renvefenArazi.Min(n => n.Item1);
            double renvefenMaxX = renvefenArazi.Max(n => n.Item1);
            double sizmaMinX = sirali[0].Item1;
            double sizmaMaxX = sirali[sirali.Count - 1].Item1;
            // Rejects the line when the horizontal overlap is at most 10% of the slope section's
            // width. Example: slope x = 0…50 and seepage x = 45…100 overlap by 50 − 45 = 5 ≤ 0.1 ×
            // 50, so the line is rejected. The 1e-09 floor keeps the threshold positive when all
            // slope points share one x.
            if (Math.Min(renvefenMaxX, sizmaMaxX) - Math.Max(renvefenMinX, sizmaMinX) <= 0.1 * Math.Max(1e-09, renvefenMaxX - renvefenMinX))
            {
                notlar.Add(OrtakDil.K("AKTARILMADI: Sızma kesiti (x = {0:0.##} … {1:0.##} m) ile Şev kesiti (x = {2:0.##} … {3:0.##} m) yatayda örtüşmüyor. İki kesit farklı koordinatlarla çizilmiş; Sızma kesitini Şev'den çekip (Verileri Çek) yeniden çözün.",
                    new object[] { sizmaMinX, sizmaMaxX, renvefenMinX, renvefenMaxX }));
                return null;
            }
        }

        notlar.Add(OrtakDil.K("Freatik çizgi {0} noktayla Şev kesitine su çizgisi olarak yazıldı (eski su çizgisinin yerine).", new object[] { sirali.Count }));
        notlar.Add(OrtakDil.C("KLASİK KABUL: Şev bu çizginin altında boşluk suyu basıncını HİDROSTATİK hesaplar (freatik = piyezometrik). İleri analiz isteyen, Sızma'nın u(x,y) alanını da kullanmayı seçebilir (isteğe bağlı)."));
        // c cannot be null here, because a null c would have made freatik null and returned
        // earlier. Hence the null-forgiving operator.
        if (!string.IsNullOrWhiteSpace(c!.Damga))
            notlar.Add(OrtakDil.K("Kaynak: {0}", new object[] { c.Kaynak }));
        return sirali;
    }

    /// <summary>
    /// Reduces the solver's wall pressure profiles to a pair of depths, behind and in front of the
    /// wall, in that order. onSuYok reports that the front side has no water. It returns null with
    /// a note when no profile exists or there is no pressure behind the wall.
    /// </summary>
    public static (double, double)? IksaSuDerinlikleri(GarnerexCikti? c, out List<string> notlar, out bool onSuYok)
    {
        notlar = new List<string>();
        onSuYok = false;
        // Profiles whose back pressure list is empty are dropped before any choice is made. A null
        // result or a null profile list becomes an empty list.
        List<PerdeSuProfili> profiller = c?.PerdeProfilleri?.Where(x => x.ArkaU.Count > 0).ToList() ?? new List<PerdeSuProfili>();
        if (profiller.Count == 0)
        {
            notlar.Add(OrtakDil.C("Sızma çözümünde İKSA perde profili yok — Sızma'da iş tipi İksa olmalı ve çözüm koşulmuş olmalı."));
            return null;
        }

        // Takes the profile with the greatest excavation depth. When several share that depth,
        // OrderByDescending is stable and keeps the first of them.
        PerdeSuProfili profil = profiller.OrderByDescending(x => x.KaziDerinligiM).First();
        // An explicit phreatic depth from the solver wins. Otherwise the depth is found where
        // pressure first rises above zero, through SifirGecisi.
        double? arkaSu = profil.ArkaFreatikDerinlikM ?? SifirGecisi(profil.ArkaU);
        double? onSu = profil.OnFreatikDerinlikM ?? SifirGecisi(profil.OnU);
        if (!arkaSu.HasValue)
        {
            notlar.Add(OrtakDil.C("Perde arkasında su basıncı hiç sıfırdan büyük değil — su yok görünüyor; İksa'ya aktarılmadı."));
            return null;
        }

        // onSuYok is set only after the back-water check, so a null return always leaves it false.
        onSuYok = !onSu.HasValue;
        // Without front water, the deepest front profile point is used as the front depth. If the
        // front profile is empty, the back depth is used instead.
        double onDerinlik = onSu ?? profil.OnU.Select(n => n.Item1).DefaultIfEmpty(arkaSu.Value).Max();
        string asama = string.IsNullOrWhiteSpace(profil.Asama) ? "ana çözüm" : profil.Asama;
        if (onSuYok)
        {
            notlar.Add(OrtakDil.K("Aşama \"{0}\" (kazı {1:0.00} m): arka su {2:0.00} m (perde üstünden); ön tarafta su yok (İksa'ya ön su seviyesi olarak perde ucu derinliği yazıldı = etkin ön su yok).",
                new object[] { asama, profil.KaziDerinligiM, arkaSu.Value }));
        }
        else
        {
            notlar.Add(OrtakDil.K("Aşama \"{0}\" (kazı {1:0.00} m): arka su {2:0.00} m, ön su {3:0.00} m — ikisi de PERDE ÜSTÜNDEN.",
                new object[] { asama, profil.KaziDerinligiM, arkaSu.Value, onDerinlik }));
        }

        // The uplift note appears only when a safety factor is present. A missing exit gradient
        // prints as NaN.
        if (profil.KabarmaGuvenlikSayisi is double kabarma)
        {
            notlar.Add(OrtakDil.K("Sızma'nın kabarma güvenlik sayısı {0:0.00} (çıkış eğimi {1:0.000}). İksa'nın kendi borulanma tahkiki bu sayıyı henüz KULLANMIYOR.",
                new object[] { kabarma, profil.CikisHidrolikEgimi ?? double.NaN }));
        }

        notlar.Add(OrtakDil.C("KLASİK KABUL: İksa bu iki seviyeden KENDİ su diyagramını kurar. İleri analiz isteyen, Sızma'nın perde boyunca hesapladığı u(z) profilini de kullanmayı seçebilir (isteğe bağlı)."));
        return (arkaSu.Value, onDerinlik);
    }

    /// <summary>
    /// Returns the depth where pore pressure first becomes positive, interpolated linearly between
    /// the two samples around that point; null if no sample exceeds 1e-06. Example: (2, −5), (4, 5)
    /// gives oran = 5 / 10 = 0.5 and depth 3. Points (0, 0), (2, 0), (4, 10) give oran 0, so the
    /// depth is 2.
    /// </summary>
    public static double? SifirGecisi(IReadOnlyList<(double, double)> u)
    {
        List<(double, double)> sirali = u.OrderBy(n => n.Item1).ToList();
        for (int i = 0; i < sirali.Count; i++)
        {
            // Values up to 1e-06 count as dry, so tiny round-off pressures do not create a false
            // water level.
            if (sirali[i].Item2 <= 1e-06)
                continue;
            // When the shallowest sample is already wet there is nothing to interpolate from, so
            // its depth is returned.
            if (i == 0)
                return sirali[0].Item1;
            var (z0, u0) = sirali[i - 1];
            var (z1, u1) = sirali[i];
            // The ratio is clamped to 0…1 so the result stays between the two samples even if the
            // previous value is slightly positive.
            double oran = (0d - u0) / (u1 - u0);
            return z0 + Math.Clamp(oran, 0d, 1d) * (z1 - z0);
        }
        return null;
    }

    /// <summary>
    /// Maps a decimal to double only when it is strictly positive; zero and negatives give null.
    /// </summary>
    private static double? Pozitif(decimal x)
    {
        if (!(x > 0m))
            return null;
        return (double)x;
    }

    /// <summary>
    /// Joins only the parts that have visible text, each trimmed. Example: (" / ", " Ankara ", "")
    /// gives "Ankara" with no dangling separator.
    /// </summary>
    private static string Birlestir(string ayrac, params string[] parcalar)
    {
        return string.Join(ayrac, parcalar.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
    }

    public static string IksaDuvarTipiAdi(IksaDomain.WallType t)
    {
        // Every wall type not listed here, including any value added to the enum later, gets the
        // fourth label.
        return t switch
        {
            IksaDomain.WallType.DiaphragmWall => OrtakDil.C("Diyafram duvar"),
            IksaDomain.WallType.BoredPile => OrtakDil.C("Fore kazıklı perde"),
            IksaDomain.WallType.SheetPile => OrtakDil.C("Palplanş"),
            _ => OrtakDil.C("Berlin (dikme + kaplama)")
        };
    }

    public static bool IksaGecirimsiz(IksaDomain.ShoringSection s)
    {
        // A bored pile wall counts as watertight only when pile spacing does not exceed the
        // diameter (plus a 1e-06 tolerance), i.e. the piles touch or overlap. Soldier pile walls
        // are never watertight, and all other types always are.
        return s.WallType switch
        {
            IksaDomain.WallType.BoredPile => s.Wall.PileSpacing <= s.Wall.PileDiameter + 1e-06,
            IksaDomain.WallType.SoldierPile => false,
            _ => true
        };
    }

    /// <summary>
    /// Builds a one-line summary of section i. An index outside the list returns an empty string
    /// rather than throwing.
    /// </summary>
    public static string IksaOzeti(IksaDomain.ProjectModel p, int i)
    {
        if (i < 0 || i >= p.Sections.Count)
            return string.Empty;

        IksaDomain.ShoringSection cephe = p.Sections[i];
        int asamaSayisi = IksaAsamaDerinlikleri(cephe).Count;
        // Layers of zero or negative thickness are not counted, matching the layers that
        // IksaCephesi exports.
        int tabakaSayisi = p.SoilFor(cephe).Count(t => t.Thickness > 0d);
        string su = cephe.Excavation.HasGroundwater
            ? OrtakDil.K("su arka −{0:0.##} / ön −{1:0.##}", new object[] { cephe.Excavation.BackWaterDepth, cephe.Excavation.FrontWaterDepth })
            : OrtakDil.C("su yok");
        return OrtakDil.K("{0:0.##} m kazı, {1} aşama, {2} tabaka, perde {3:0.##} m ({4}{5}), {6}",
            new object[] { cephe.Excavation.Height, asamaSayisi, tabakaSayisi, cephe.Wall.Height, IksaDuvarTipiAdi(cephe.WallType), IksaGecirimsiz(cephe) ? string.Empty : OrtakDil.C(", geçirimli"), su });
    }

    /// <summary>
    /// Lists the distinct positive excavation depths of active, non-seismic stages in ascending
    /// order. Example: depths 3, 6, 6, 0 give [3, 6].
    /// </summary>
    private static List<double> IksaAsamaDerinlikleri(IksaDomain.ShoringSection s)
    {
        return s.Stages
            .Where(x => x.Active && !x.IsSeismicCheck && x.ExcavationDepth > 0d)
            .Select(x => x.ExcavationDepth)
            .Distinct()
            .OrderBy(x => x)
            .ToList();
    }

    /// <summary>
    /// Builds the shoring block for the seepage model from one section of the Iksa project. The
    /// geometry fields are always copied. Stages, water and support information are copied only
    /// when secim.Grup returns true for "asamalar", "su" and "bilgi". Notes about groups that were
    /// left out are appended to notlar.
    /// </summary>
    public static GarnerexDisIksa IksaCephesi(IksaDomain.ProjectModel p, int i, GarnerexKaynakSecimi secim, List<string> notlar)
    {
        // An out-of-range index is clamped to the first or last section. With no sections the
        // clamp's maximum is −1, below its minimum, and Math.Clamp throws.
        IksaDomain.ShoringSection cephe = p.Sections[Math.Clamp(i, 0, p.Sections.Count - 1)];
        // The wall tip level is the top level minus the wall height. For example, top 100 m and
        // height 18 m give a tip at 82 m.
        double ustKot = cephe.DuvarUstKotu;
        var iksa = new GarnerexDisIksa
        {
            CepheAdi = cephe.Name,
            DuvarTipi = IksaDuvarTipiAdi(cephe.WallType),
            Gecirimsiz = IksaGecirimsiz(cephe),
            DuvarUstKotuM = ustKot,
            DuvarUcKotuM = ustKot - cephe.Wall.Height,
            DuvarBoyuM = cephe.Wall.Height,
            SonKaziDerinligiM = cephe.Excavation.Height,
            CepheUzunluguM = cephe.Length
        };

        // Wall thickness is set only for diaphragm walls and pile size and spacing only for bored
        // piles. Other wall types leave these fields at their defaults.
        switch (cephe.WallType)
        {
            case IksaDomain.WallType.DiaphragmWall:
                iksa.DuvarKalinligiM = cephe.Wall.Thickness;
                break;
            case IksaDomain.WallType.BoredPile:
                iksa.KazikCapiM = cephe.Wall.PileDiameter;
                iksa.KazikAraligiM = cephe.Wall.PileSpacing;
                break;
        }

        // The longest strut, when it is over 0.5 m, is taken as the excavation width.
        if (cephe.Struts.Count > 0 && cephe.Struts.Max(x => x.Length) > 0.5)
        {
            iksa.KaziGenisligiM = cephe.Struts.Max(x => x.Length);
            iksa.KaziGenisligiKaynagi = OrtakDil.C("İksa yatay destek (strut) boyundan");
        }
        else if (p.Plan.Var)
        {
            List<double> xler = p.Plan.Parcalar.SelectMany(q => new[] { q.X1, q.X2 }).ToList();
            List<double> yler = p.Plan.Parcalar.SelectMany(q => new[] { q.Y1, q.Y2 }).ToList();
            double kisaKenar = Math.Min(xler.Max() - xler.Min(), yler.Max() - yler.Min());
            if (kisaKenar > 0.5)
            {
                iksa.KaziGenisligiM = kisaKenar;
                iksa.KaziGenisligiKaynagi = OrtakDil.C("İksa planının sınır kutusu kısa kenarından (yaklaşık)");
            }
        }

        List<double> asamaDerinlikleri = IksaAsamaDerinlikleri(cephe);
        if (secim.Grup("asamalar"))
        {
            // Individual stages are not de-duplicated here, so two stages at the same depth give
            // two entries, while AsamaKaziDerinlikleriM below holds each depth once.
            foreach (IksaDomain.ConstructionStage asama in cephe.Stages
                .Where(x => x.Active && !x.IsSeismicCheck && x.ExcavationDepth > 0d)
                .OrderBy(x => x.ExcavationDepth))
            {
                iksa.Asamalar.Add(new GarnerexDisIksaAsamasi
                {
                    Ad = string.IsNullOrWhiteSpace(asama.Name) ? string.Empty : asama.Name,
                    KaziDerinligiM = asama.ExcavationDepth
                });
            }
            iksa.AsamaKaziDerinlikleriM = asamaDerinlikleri;
        }
        else
        {
            // Without staging, the final excavation height is the only stage depth.
            iksa.AsamaKaziDerinlikleriM = new List<double> { cephe.Excavation.Height };
            notlar.Add(OrtakDil.C("Kazı aşamaları seçilmedi: yalnız son kazı derinliği aktarıldı."));
        }

        if (secim.Grup("su"))
        {
            iksa.SuVar = cephe.Excavation.HasGroundwater;
            iksa.ArkaSuDerinligiM = cephe.Excavation.BackWaterDepth;
            iksa.OnSuDerinligiM = cephe.Excavation.FrontWaterDepth;
        }
        else
        {
            notlar.Add(OrtakDil.C("İksa yeraltı suyu seçilmedi: su GR YASS'ından ya da varsayımla kurulur."));
        }

        // Iksa layers carry thicknesses only, so depths are built by stacking from zero.
        // Thicknesses 2, 0, 3 give layers 0–2 and 2–5, because the zero-thickness layer is skipped
        // without moving the running depth.
        double derinlik = 0d;
        foreach (IksaDomain.SoilLayer tabaka in p.SoilFor(cephe))
        {
            if (tabaka.Thickness <= 0d)
                continue;
            iksa.Tabakalar.Add(new GarnerexDisTabaka
            {
                Ad = tabaka.Name,
                UstDerinlikM = derinlik,
                AltDerinlikM = derinlik + tabaka.Thickness,
                GamaDoğalKnM3 = tabaka.NaturalUnitWeight,
                GamaDoygunKnM3 = tabaka.SaturatedUnitWeight,
                SurtunmeAcisiDerece = tabaka.FrictionAngle > 0d ? tabaka.FrictionAngle : null,
                KohezyonKpa = tabaka.EffectiveCohesion,
                CuKpa = tabaka.UndrainedShearStrength > 0d ? tabaka.UndrainedShearStrength : null,
                Poisson = tabaka.PoissonRatio > 0d ? tabaka.PoissonRatio : null,
                KMs = null
            });
            derinlik += tabaka.Thickness;
        }

        // Anchors and struts are passed on only as text lines sorted by depth; the seepage model
        // gets no geometry for them.
        if (secim.Grup("bilgi"))
        {
            iksa.JetGroutVar = cephe.JetBlok.Var;
            iksa.JetGroutDerinlikM = cephe.JetBlok.DerinlikM;
            iksa.JetGroutGenislikM = cephe.JetBlok.GenislikM;
            foreach (IksaDomain.AnchorModel ankraj in cephe.Anchors.OrderBy(x => x.Depth))
            {
                iksa.DestekBilgisi.Add(OrtakDil.K("Ankraj {0}: {1:0.##} m derinlikte, eğim {2:0.#}°, serbest {3:0.#} + kök {4:0.#} m, aralık {5:0.##} m — sızmaya girmez.",
                    new object[] { ankraj.Number, ankraj.Depth, ankraj.Inclination, ankraj.FreeLength, ankraj.RootLength, ankraj.Spacing }));
            }
            foreach (IksaDomain.StrutModel destek in cephe.Struts.OrderBy(x => x.Depth))
            {
                iksa.DestekBilgisi.Add(OrtakDil.K("Yatay destek {0}: {1:0.##} m derinlikte, boy {2:0.##} m — sızmaya girmez.",
                    new object[] { destek.Number, destek.Depth, destek.Length }));
            }
        }
        return iksa;
    }

    /// <summary>
    /// Summarises a Renvefen workspace. It returns a fixed text when the ground surface is null or
    /// has fewer than two points. Only soil regions with a non-negative material index are counted.
    /// </summary>
    public static string RenvefenOzeti(RenvefenCore.Uygulama.WorkspaceState d)
    {
        int zeminBolgesi = d.Regions.Count(r => r.Kind == RenvefenCore.RegionKind.Soil && !(r.MaterialIndex < 0));
        RenvefenCore.Polyline arazi = d.BuildGroundSurface();
        RenvefenCore.Polyline su = d.BuildWaterLevel();
        if (arazi == null || arazi.Points.Count < 2)
            return OrtakDil.C("Şev kesitinde çizim/bölge yok.");

        double minX = arazi.Points.Min(n => n.X);
        double maxX = arazi.Points.Max(n => n.X);
        double minY = arazi.Points.Min(n => n.Y);
        double maxY = arazi.Points.Max(n => n.Y);
        return OrtakDil.K("Kesit {0:0.#} m genişlik, {1:0.#} m yükseklik, {2} zemin bölgesi, {3} malzeme, {4}",
            new object[] { maxX - minX, maxY - minY, zeminBolgesi, d.Materials.Count, su == null ? OrtakDil.C("su çizgisi yok") : OrtakDil.K("su çizgisi {0} nokta", new object[] { su.Points.Count }) });
    }

    /// <summary>
    /// Converts a Renvefen slope workspace into a seepage section. It returns null when there is no
    /// ground line with at least two points or no regions. Materials are copied in list order, so
    /// region material indices stay valid.
    /// </summary>
    public static GarnerexDisKesit? RenvefenKesiti(RenvefenCore.Uygulama.WorkspaceState d, string ad, GarnerexKaynakSecimi secim, List<string> notlar)
    {
        RenvefenCore.Polyline arazi = d.BuildGroundSurface();
        if (arazi == null || arazi.Points.Count < 2 || d.Regions.Count == 0)
            return null;

        var kesit = new GarnerexDisKesit { Ad = ad, AraziSizmaYuzu = true };
        kesit.AraziCizgisi.AddRange(arazi.Points.Select(n => (n.X, n.Y)));

        // The material list is exported in full and in order, because each exported region refers
        // to its material by position.
        foreach (RenvefenCore.SoilLayer malzeme in d.Materials)
        {
            kesit.Malzemeler.Add(new GarnerexDisTabaka
            {
                Ad = malzeme.Name,
                GamaDoğalKnM3 = malzeme.UnitWeight,
                GamaDoygunKnM3 = malzeme.SaturatedUnitWeight,
                SurtunmeAcisiDerece = malzeme.FrictionAngle > 0d ? malzeme.FrictionAngle : null,
                KohezyonKpa = malzeme.Cohesion,
                CuKpa = malzeme.UndrainedShearStrength > 0d ? malzeme.UndrainedShearStrength : null
            });
        }

        int cikarilan = 0;
        int siniflanmamis = 0;
        foreach (RenvefenCore.Region bolge in d.Regions)
        {
            // A soil region goes through only when its material index is within the material list.
            // It is named by its label, or by its material's name when the label is blank.
            if (bolge.Kind == RenvefenCore.RegionKind.Soil && bolge.MaterialIndex >= 0 && bolge.MaterialIndex < d.Materials.Count)
            {
                kesit.Bolgeler.Add(new GarnerexDisBolge
                {
                    Ad = string.IsNullOrWhiteSpace(bolge.Label) ? d.Materials[bolge.MaterialIndex].Name : bolge.Label,
                    Koseler = bolge.Points.Select(n => (n.X, n.Y)).ToList(),
                    MalzemeIndeksi = bolge.MaterialIndex
                });
            }
            else if (bolge.Kind == RenvefenCore.RegionKind.Unassigned)
            {
                siniflanmamis++;
            }
            else if (bolge.Kind != RenvefenCore.RegionKind.Water)
            {
                cikarilan++;
            }
        }

        if (cikarilan > 0)
            notlar.Add(OrtakDil.K("{0} yapı / rijit blok / boşluk bölgesi Sızma kesitinden ÇIKARILDI (sınırları akışsız = geçirimsiz kabul).", new object[] { cikarilan }));
        if (siniflanmamis > 0)
            notlar.Add(OrtakDil.K("{0} bölge Şev'de sınıflandırılmamış — aktarılmadı.", new object[] { siniflanmamis }));

        List<string> gecilemez = d.Materials.Where(m => m.IsImpenetrable).Select(m => m.Name).ToList();
        if (gecilemez.Count > 0)
            notlar.Add(OrtakDil.K("Şev'de 'kayma yüzeyi geçemez' işaretli malzeme(ler): {0} — Sızma'da sıradan malzeme; k'sını (kaya ise çok küçük) denetleyin.", new object[] { string.Join(", ", gecilemez) }));

        // The water line is exported sorted by x, and only when it has at least two points.
        if (secim.Grup("freatik"))
        {
            RenvefenCore.Polyline su = d.BuildWaterLevel();
            if (su != null && su.Points.Count >= 2)
                kesit.Freatik.AddRange(su.Points.Select(n => (n.X, n.Y)).OrderBy(n => n.Item1));
            else
                notlar.Add(OrtakDil.C("Şev kesitinde su çizgisi yok."));
        }
        else
        {
            notlar.Add(OrtakDil.C("Şev su çizgisi seçilmedi: kenar su kotları GR YASS'ından kurulur."));
        }

        if (d.Anchors.Count > 0 || d.LineLoads.Count > 0)
            notlar.Add(OrtakDil.C("Şev ankrajları ve yükleri sızmaya girmez (aktarılmadı)."));
        // This note is added on every successful call, whatever the selection.
        notlar.Add(OrtakDil.C("Şev modülünde kazı aşaması kavramı yok — Sızma tek (kararlı) durum çözer."));
        return kesit;
    }

    /// <summary>
    /// Any type not listed, including values added to the enum later, is labelled as stone.
    /// </summary>
    public static string DayanmaTipiAdi(RetainingWallType t)
    {
        return t switch
        {
            RetainingWallType.ReinforcedConcrete => OrtakDil.C("betonarme"),
            RetainingWallType.Gabion => OrtakDil.C("gabion"),
            RetainingWallType.ReinforcedSoil => OrtakDil.C("donatılı zemin"),
            _ => OrtakDil.C("taş")
        };
    }

    /// <summary>
    /// Only gabion and reinforced-soil walls let water through their body; the other types are
    /// modelled as watertight.
    /// </summary>
    public static bool DayanmaGecirimli(RetainingWallAlternative w)
    {
        return w.WallType is RetainingWallType.Gabion or RetainingWallType.ReinforcedSoil;
    }

    /// <summary>
    /// Summarises a retaining wall; water depths are measured from the wall top.
    /// </summary>
    public static string DayanmaOzeti(RetainingWallAlternative w)
    {
        string su = w.HasGroundwater
            ? OrtakDil.K("su arka −{0:0.##} / ön −{1:0.##}", new object[] { RetainingGeometry.SuDerinlikleriDuvarUstunden(w).Item1, RetainingGeometry.SuDerinlikleriDuvarUstunden(w).Item2 })
            : OrtakDil.C("su yok");
        return OrtakDil.K("{0}, H {1:0.##} m, taban {2:0.##} m, ön zemin −{3:0.##} m, {4} tabaka{5}, {6}",
            new object[] { DayanmaTipiAdi(w.WallType), w.Height, w.BaseWidth, RetainingGeometry.PassiveSurfaceDepth(w), w.Soils.Count, w.HasBackfill ? OrtakDil.C(", seçilmiş dolgu") : string.Empty, su });
    }

    /// <summary>
    /// Builds a seepage section around a retaining wall, working in the wall's local coordinates.
    /// Every output height is shifted by dz into real levels. A closed ground polygon is formed,
    /// sliced into horizontal bands by layer, and each band is split at the base level, the wall
    /// faces and the backfill cut slope. It needs at least three wall polygon points and at least
    /// one layer of positive thickness, otherwise it returns null with a note.
    /// </summary>
    public static GarnerexDisKesit? DayanmaKesiti(RetainingWallAlternative w, RetainingModuleSettings ayar, GarnerexKaynakSecimi secim, List<string> notlar)
    {
        if (w.WallPolygon.Count < 3)
        {
            notlar.Add(OrtakDil.C("Duvar poligonu yok — duvarı Dayanma sekmesinde bir kez açıp kaydedin."));
            return null;
        }
        // May modify w by building a default retained ground line when fewer than two points
        // exist.
        if (w.RetainedGround.Count < 2)
            RetainingGeometry.EnsureGround(w);

        double ustY = RetainingGeometry.WallTopY(w);
        double tabanY = w.WallPolygon.Min(p => p.Y);
        // dz is the offset from local y to real level. Vertices and water levels computed below
        // get dz added at the end, so all comparisons in between stay in local y.
        double dz = RetainingGeometry.DuvarUstuKotu(w) - ustY;
        double onKot = ustY - RetainingGeometry.PassiveSurfaceDepth(w);
        double arkaKot = ustY - Math.Max(0d, w.RetainedSurfaceDepth);
        bool gecirimli = DayanmaGecirimli(w);
        // The ±1e-06 offsets sample the wall boundaries just above the front ground and just below
        // the back surface, so the returned x values belong to the wall face at those levels.
        double xOn = RetainingGeometry.PassiveBoundaryXAtY(w, onKot + 1e-06);
        double xArka = RetainingGeometry.RetainedBoundaryXAtY(w, arkaKot - 1e-06);
        // For a permeable wall the step sits at the front face, so the wall body is part of the
        // flow domain. For a watertight wall it sits at the back face, and the body above the
        // front ground is left out of the domain.
        double xBasamak = gecirimli ? xOn : xArka;
        // The section extends max(15, 4·H) beyond the wall on each side. For example, H = 5 adds
        // 20 m. The right edge also reaches the end of the retained ground if that lies further
        // out.
        double yukseklik = Math.Max(1d, ustY - tabanY);
        double solX = Math.Min(xOn, w.WallPolygon.Min(p => p.X)) - Math.Max(15d, 4d * yukseklik);
        List<RPoint> arkaZemin = w.RetainedGround.OrderBy(p => p.X).ToList();
        double sagX = Math.Max(arkaZemin[arkaZemin.Count - 1].X, xArka + Math.Max(15d, 4d * yukseklik));

        // Layers come from Soils, or from RetainedSoils when Soils is empty. Layers with zero or
        // negative thickness are dropped, and the rest are sorted from the top down.
        List<RetainingSoil> tabakalar = (w.Soils.Count > 0 ? w.Soils : w.RetainedSoils)
            .Where(s => s.BottomDepth > s.TopDepth)
            .OrderBy(s => s.TopDepth)
            .ToList();
        if (tabakalar.Count == 0)
        {
            notlar.Add(OrtakDil.C("Dayanma duvarında zemin tabakası yok."));
            return null;
        }

        // The bottom of the section is the lower of the last layer's bottom and a point max(5, H)
        // below the wall base. Example: top 0, base −5, H 5 and last layer bottom 8 give min(−8,
        // −10) = −10. Since −8 lies above −10, the note reports that the last layer was extended 5
        // m below the base.
        double altKot = Math.Min(ustY - tabakalar[tabakalar.Count - 1].BottomDepth, tabanY - Math.Max(5d, yukseklik));
        if (ustY - tabakalar[tabakalar.Count - 1].BottomDepth > altKot + 1e-06)
        {
            notlar.Add(OrtakDil.K("En alt tabaka \"{0}\" kesit tabanına (duvar tabanının {1:0.##} m altı) uzatıldı.",
                new object[] { tabakalar[tabakalar.Count - 1].Name, tabanY - altKot }));
        }

        // The ground surface runs left to right: front ground, a vertical step at xBasamak up to
        // the back surface, then the retained ground points to the right of the step.
        var yuzey = new List<(double, double)> { (solX, onKot) };
        if (gecirimli)
        {
            yuzey.Add((xBasamak, onKot));
            yuzey.Add((xBasamak, arkaKot));
        }
        else
        {
            yuzey.Add((xOn, onKot));
            yuzey.Add((xBasamak, onKot));
            yuzey.Add((xBasamak, arkaKot));
        }
        foreach (RPoint nokta in arkaZemin.Where(p => p.X > xBasamak + 1e-06))
            yuzey.Add((nokta.X, nokta.Y));
        if (yuzey[yuzey.Count - 1].Item1 < sagX - 1e-06)
            yuzey.Add((sagX, yuzey[yuzey.Count - 1].Item2));

        // The closed domain goes bottom-left, bottom-right, then back along the surface from right
        // to left, forming one non-self-intersecting ring for the band clipping.
        var kapali = new List<(double, double)> { (solX, altKot), (sagX, altKot) };
        for (int n = yuzey.Count - 1; n >= 0; n--)
            kapali.Add(yuzey[n]);

        var kesit = new GarnerexDisKesit
        {
            Ad = OrtakDil.K("Dayanma — {0}", new object[] { w.Name }),
            AraziSizmaYuzu = true
        };
        // For the ground line the wall crest is skipped: the front toe point at xOn is joined
        // directly to the back top at xBasamak. After that come the surface points to the right of
        // the step.
        var araziCizgisi = new List<(double, double)> { (solX, onKot), (xOn, onKot), (xBasamak, arkaKot) };
        foreach (var nokta in yuzey.Where(p => p.Item1 > xBasamak + 1e-06))
            araziCizgisi.Add(nokta);
        kesit.AraziCizgisi = araziCizgisi.Select(p => (p.Item1, p.Item2 + dz)).ToList();

        foreach (RetainingSoil tabaka in tabakalar)
            kesit.Malzemeler.Add(DayanmaMalzemesi(tabaka));

        // Backfill becomes a region only when the wall has one and the "dolgu" group is selected.
        // Its material index is the next free slot after the layers.
        bool dolguVar = w.HasBackfill && secim.Grup("dolgu");
        int dolguIndeksi = -1;
        if (dolguVar)
        {
            kesit.Malzemeler.Add(DayanmaMalzemesi(w.Backfill));
            dolguIndeksi = kesit.Malzemeler.Count - 1;
        }

        // A permeable wall body gets its own material appended after the layers and the optional
        // backfill. govdeIndeksi stays −1 otherwise, and Ekle ignores it.
        int govdeIndeksi = -1;
        if (gecirimli)
        {
            bool gabion = w.WallType == RetainingWallType.Gabion;
            kesit.Malzemeler.Add(new GarnerexDisTabaka
            {
                Ad = gabion ? OrtakDil.C("Gabion gövdesi (taş dolgu)") : OrtakDil.C("Donatılı dolgu gövdesi"),
                Uscs = gabion ? "GW" : string.IsNullOrWhiteSpace(w.Backfill.SoilCode) ? "GW" : w.Backfill.SoilCode,
                GamaDoğalKnM3 = (gabion ? ayar.GabionTasGama * (1d - ayar.GabionBoslukOrani) : ayar.ReinforcedFillUnitWeight) * G,
                GamaDoygunKnM3 = (gabion ? ayar.GabionTasGama * (1d - ayar.GabionBoslukOrani) + ayar.GabionBoslukOrani : ayar.ReinforcedFillUnitWeight + 0.1) * G
            });
            govdeIndeksi = kesit.Malzemeler.Count - 1;
            notlar.Add(OrtakDil.C("Duvar gövdesi GEÇİRİMLİ (gabion / donatılı zemin): gövde ayrı malzeme bölgesi, ön yüzü sızma yüzü."));
        }

        // The cut slope angle is held between 15° and 90° before conversion to radians.
        double beta = Math.Clamp(w.BackfillCutSlopeDeg, 15d, 90d) * Math.PI / 180d;
        double tabandaArkaX = RetainingGeometry.RetainedBoundaryXAtY(w, tabanY + 1e-06);
        // The foot of the cut slope is placed at base level, at least max(0.1, minimum width)
        // behind the back face.
        double xc0 = Math.Max(tabandaArkaX, xArka + Math.Max(0.1, w.BackfillMinWidth));
        // The first band starts 1 m above the highest surface point, so its upper clip never cuts
        // the ground.
        double tepeKot = Math.Max(arkaKot, yuzey.Max(n => n.Item2)) + 1d;
        // Signed distance from the cut line through (xc0, tabanY) at angle beta; positive on the
        // native-soil side. At beta 90° it reduces to x − xc0.
        Func<(double, double), double> kesimSevi = n => (n.Item1 - xc0) * Math.Sin(beta) - (n.Item2 - tabanY) * Math.Cos(beta);

        // Each layer fills one horizontal band. The first band reaches up to tepeKot and the last
        // down to altKot, so together the bands cover the whole domain.
        for (int t = 0; t < tabakalar.Count; t++)
        {
            double ust = t == 0 ? tepeKot : ustY - tabakalar[t].TopDepth;
            double alt = t == tabakalar.Count - 1 ? altKot : ustY - tabakalar[t].BottomDepth;
            // Bands of zero height and bands whose clipped area is negligible are skipped.
            if (ust <= alt + 1e-06)
                continue;

            List<(double, double)> serit = Kirp(Kirp(kapali, n => ust - n.Item2), n => n.Item2 - alt);
            if (Alan(serit) < 1e-06)
                continue;

            string tabakaAdi = tabakalar[t].Name;
            // The part below the wall base is plain layer material across the full width.
            Ekle(kesit, tabakaAdi, Kirp(serit, n => tabanY - n.Item2), t);
            List<(double, double)> tabanUstu = Kirp(serit, n => n.Item2 - tabanY);
            if (Alan(tabanUstu) < 1e-06)
                continue;

            // Above the base, a permeable wall splits into soil in front of xOn, wall body between
            // xOn and xArka, and the remainder behind xArka.
            if (gecirimli)
            {
                Ekle(kesit, tabakaAdi, Kirp(tabanUstu, n => xOn - n.Item1), t);
                Ekle(kesit, OrtakDil.C("Duvar gövdesi"), Kirp(Kirp(tabanUstu, n => n.Item1 - xOn), n => xArka - n.Item1), govdeIndeksi);
                tabanUstu = Kirp(tabanUstu, n => n.Item1 - xArka);
            }
            else
            {
                // For a watertight wall, the part left of the back face stays layer material, so
                // the embedded part of the wall below the front ground is treated as soil. The
                // vertical impermeable line added later closes it off.
                Ekle(kesit, tabakaAdi, Kirp(tabanUstu, n => xBasamak - n.Item1), t);
                tabanUstu = Kirp(tabanUstu, n => n.Item1 - xBasamak);
            }

            // Behind the wall, the side where kesimSevi is at most zero becomes backfill, and the
            // side where it is at least zero stays native layer.
            if (dolguVar)
            {
                Ekle(kesit, w.Backfill.Name, Kirp(tabanUstu, n => -kesimSevi(n)), dolguIndeksi);
                Ekle(kesit, tabakaAdi, Kirp(tabanUstu, kesimSevi), t);
            }
            else
            {
                Ekle(kesit, tabakaAdi, tabanUstu, t);
            }
        }

        if (dolguVar)
        {
            notlar.Add(OrtakDil.K("Seçilmiş dolgu \"{0}\": duvar arkasından {1:0.#}° kesim şevine kadar ayrı bölge.", new object[] { w.Backfill.Name, w.BackfillCutSlopeDeg }));
        }
        else if (w.HasBackfill)
        {
            notlar.Add(OrtakDil.C("Seçilmiş dolgu seçilmedi: dolgu yerinde doğal profil kabul edildi."));
        }

        // A single vertical no-flow line runs at the back face from the front ground down to the
        // base, shifted to real levels.
        if (!gecirimli)
        {
            kesit.GecirimsizCizgiler.Add(new GarnerexDisGecirimsiz
            {
                Ad = OrtakDil.K("{0} gövde/temel", new object[] { w.Name }),
                XM = xBasamak,
                UstKotuM = onKot + dz,
                AltKotuM = tabanY + dz
            });
            notlar.Add(OrtakDil.K("Duvar ({0}) GEÇİRİMSİZ: ön zeminin üstündeki gövde kesitten çıkarıldı (akışsız); arka yüzde (x = {1:0.##} m) ön kottan temel tabanına düşey geçirimsiz çizgi.",
                new object[] { DayanmaTipiAdi(w.WallType), xBasamak }));
            notlar.Add(OrtakDil.C("TEMSİL EDİLEMEDİ: temel tabanının YATAY geçirimsizliği ve eğik/basamaklı arka yüz (Sızma yalnız düşey geçirimsiz çizgi taşır) — temel altı akış biraz fazla hesaplanabilir."));
        }

        // A permeable wall drains through its front face from the front ground up to the back
        // surface. Weep holes are considered only for watertight walls.
        if (secim.Grup("drenaj"))
        {
            if (gecirimli)
            {
                kesit.DrenajYuzleri.Add(new GarnerexDisDrenajYuzu
                {
                    Ad = OrtakDil.C("Geçirimli ön yüz"),
                    XM = xBasamak,
                    AltKotuM = onKot + dz,
                    UstKotuM = arkaKot + dz
                });
            }
            else if (ayar.BarbakanVar)
            {
                // The seepage face starts one hole radius below the first row, with the radius in
                // metres being diameter/2000. It is capped at the back surface. Example: first row
                // 0.5 m and Ø100 mm give onKot + 0.45.
                double barbakanAltKotu = Math.Min(arkaKot, onKot + Math.Max(0d, ayar.BarbakanIlkSiraKotu - ayar.BarbakanCapMm / 2000d));
                kesit.DrenajYuzleri.Add(new GarnerexDisDrenajYuzu
                {
                    Ad = OrtakDil.C("Barbakanlı arka yüz"),
                    XM = xBasamak,
                    AltKotuM = barbakanAltKotu + dz,
                    UstKotuM = arkaKot + dz
                });
                notlar.Add(OrtakDil.K("Barbakanlar (Ø{0:0} mm, {1:0.##} × {2:0.##} m, filtre: {3}): arka yüz ilk sıra kotundan yukarı SÜREKLİ sızma yüzü kabul edildi (filtre tam çalışır).",
                    new object[] { ayar.BarbakanCapMm, ayar.BarbakanYatayAralik, ayar.BarbakanDuseyAralik, ayar.BarbakanFiltre }));
            }

            if (ayar.DrenajBorusuVar && !gecirimli)
            {
                // The pipe sits above the slab top for reinforced concrete, above the concrete
                // base for other walls that have one, and otherwise at the base. The configured
                // height is then added, with negative values ignored.
                double boruKotu = (w.WallType == RetainingWallType.ReinforcedConcrete
                        ? tabanY + Math.Max(0.1, w.BaseThickness)
                        : w.HasConcreteBase ? tabanY + w.ConcreteBaseThickness : tabanY)
                    + Math.Max(0d, ayar.DrenajBorusuKotu);
                double boruX = xArka + Math.Max(0.15, ayar.DrenajBorusuCapMm / 1000d);
                // A pipe is added only if it lies more than 5 cm below the back surface; otherwise
                // it is left out without a note.
                if (boruKotu < arkaKot - 0.05)
                {
                    kesit.Drenler.Add(new GarnerexDisDren
                    {
                        Ad = OrtakDil.C("Topuk drenaj borusu"),
                        XM = boruX,
                        KotM = boruKotu + dz,
                        CapM = ayar.DrenajBorusuCapMm / 1000d
                    });
                    notlar.Add(OrtakDil.C("Topuk drenaj borusu: kesite dik sürekli dren (atmosfere açık, h = kot) — tıkanmadığı kabul edildi."));
                }
            }
        }
        else
        {
            notlar.Add(OrtakDil.C("Drenaj seçilmedi: duvar arka yüzü akışsız (barbakan/boru yok kabul)."));
        }

        if (secim.Grup("su") && w.HasGroundwater)
        {
            var (arkaSu, onSu) = RetainingGeometry.SuDerinlikleriDuvarUstunden(w);
            // Water depths are measured from the wall top. The back (right) and front (left)
            // boundary levels are converted to real levels with dz.
            kesit.SagSuKotuM = ustY - arkaSu + dz;
            kesit.SolSuKotuM = ustY - onSu + dz;
        }
        else if (!w.HasGroundwater)
        {
            notlar.Add(OrtakDil.C("Dayanma duvarında yeraltı suyu yok işaretli."));
        }

        // Region corners are shifted last, because every clip above compares local y values.
        foreach (GarnerexDisBolge bolge in kesit.Bolgeler)
            bolge.Koseler = bolge.Koseler.Select(n => (n.Item1, n.Item2 + dz)).ToList();

        if (w.Ankrajlar.Count > 0)
            notlar.Add(OrtakDil.C("Duvar ankrajları sızmaya girmez (aktarılmadı)."));
        return kesit;
    }

    /// <summary>
    /// Converts one retaining-wall soil to a seepage material. Unit weights, cohesion and a
    /// positive undrained strength are scaled by G; a friction angle that is not positive becomes
    /// null.
    /// </summary>
    private static GarnerexDisTabaka DayanmaMalzemesi(RetainingSoil s)
    {
        return new GarnerexDisTabaka
        {
            Ad = s.Name,
            Uscs = s.SoilCode ?? string.Empty,
            UstDerinlikM = s.TopDepth,
            AltDerinlikM = s.BottomDepth,
            GamaDoğalKnM3 = s.Gamma * G,
            GamaDoygunKnM3 = s.GammaSat * G,
            SurtunmeAcisiDerece = s.Phi > 0d ? s.Phi : null,
            KohezyonKpa = s.Cohesion * G,
            CuKpa = s.Cu > 0d ? s.Cu * G : null
        };
    }

    /// <summary>
    /// Adds a region only when the material index is valid (not −1), the polygon has at least three
    /// points and its area is at least 1e-06. Empty or degenerate clip results can therefore be
    /// passed in without checks.
    /// </summary>
    private static void Ekle(GarnerexDisKesit k, string ad, List<(double, double)> pol, int malzeme)
    {
        if (malzeme < 0 || pol.Count < 3 || Alan(pol) < 1e-06)
            return;
        k.Bolgeler.Add(new GarnerexDisBolge { Ad = ad, Koseler = pol, MalzemeIndeksi = malzeme });
    }

    /// <summary>Poligonu f(n) ≥ 0 yarı düzlemine kırpar; yinelenen ve geri dönen köşeleri temizler.</summary>
    public static List<(double, double)> Kirp(List<(double, double)> pol, Func<(double, double), double> f)
    {
        // Walks the edges from the last vertex to the first and keeps vertices where f ≥ −1e-12.
        // At each sign change it adds the crossing point from Kesisim, so a convex cut of a simple
        // polygon yields its part on the kept side.
        var kirpilmis = new List<(double, double)>();
        if (pol.Count == 0)
            return kirpilmis;

        (double, double) onceki = pol[pol.Count - 1];
        // Starting with the last vertex as the previous one makes the closing edge count like
        // every other edge.
        double fOnceki = f(onceki);
        foreach ((double, double) nokta in pol)
        {
            double fNokta = f(nokta);
            if (fNokta >= -1e-12)
            {
                if (fOnceki < -1e-12)
                    kirpilmis.Add(Kesisim(onceki, nokta, fOnceki, fNokta));
                kirpilmis.Add(nokta);
            }
            else if (fOnceki >= -1e-12)
            {
                kirpilmis.Add(Kesisim(onceki, nokta, fOnceki, fNokta));
            }
            onceki = nokta;
            fOnceki = fNokta;
        }

        // Clipping can produce coincident points; points within 1e-09 (sum of absolute
        // differences) of the previous kept point are dropped, and so is a final point equal to
        // the first.
        var temiz = new List<(double, double)>();
        foreach ((double, double) nokta in kirpilmis)
        {
            if (temiz.Count == 0 || Math.Abs(temiz[temiz.Count - 1].Item1 - nokta.Item1) + Math.Abs(temiz[temiz.Count - 1].Item2 - nokta.Item2) > 1e-09)
                temiz.Add(nokta);
        }
        if (temiz.Count > 1 && Math.Abs(temiz[0].Item1 - temiz[temiz.Count - 1].Item1) + Math.Abs(temiz[0].Item2 - temiz[temiz.Count - 1].Item2) < 1e-09)
            temiz.RemoveAt(temiz.Count - 1);

        // Removes spike vertices, where the path runs back along itself: zero cross product with a
        // negative dot product. The scan restarts after each removal and stops below three points.
        bool degisti = true;
        while (degisti && temiz.Count >= 3)
        {
            degisti = false;
            for (int i = 0; i < temiz.Count && temiz.Count >= 3; i++)
            {
                (double, double) geri = temiz[(i - 1 + temiz.Count) % temiz.Count];
                (double, double) orta = temiz[i];
                (double, double) ileri = temiz[(i + 1) % temiz.Count];
                double dx1 = orta.Item1 - geri.Item1;
                double dy1 = orta.Item2 - geri.Item2;
                double dx2 = ileri.Item1 - orta.Item1;
                double dy2 = ileri.Item2 - orta.Item2;
                if (Math.Abs(dx1 * dy2 - dy1 * dx2) < 1e-09 && dx1 * dx2 + dy1 * dy2 < 0d)
                {
                    temiz.RemoveAt(i);
                    degisti = true;
                    break;
                }
            }
        }
        return temiz;
    }

    /// <summary>
    /// Shoelace area of the polygon, as an absolute value, so vertex order does not matter. Fewer
    /// than three points give 0.
    /// </summary>
    private static double Alan(List<(double, double)> p)
    {
        double toplam = 0d;
        for (int i = 0; i < p.Count; i++)
        {
            (double, double) a = p[i];
            (double, double) b = p[(i + 1) % p.Count];
            toplam += a.Item1 * b.Item2 - b.Item1 * a.Item2;
        }
        return Math.Abs(toplam) / 2d;
    }

    /// <summary>
    /// Summarises the report borehole and its water depth, or returns a fixed text when there is no
    /// report borehole.
    /// </summary>
    public static string GrOzeti(ProjectData p)
    {
        BoreholeData? sondaj = YeraltiSuyu.RaporSondaji(p);
        if (sondaj == null)
            return OrtakDil.C("Sondaj yok.");

        decimal? yass = YeraltiSuyu.Derinlik(p, sondaj);
        return OrtakDil.K("{0} sondaj · rapor sondajı {1}: {2} tabaka, {3}",
            new object[] { p.Boreholes.Count, sondaj.Name, sondaj.Layers.Count, !yass.HasValue ? OrtakDil.C("su yok") : OrtakDil.K("YASS {0:0.##} m", new object[] { yass.Value }) });
    }

    /// <summary>
    /// Point where f changes sign along a→b, by linear interpolation of the two f values. Example:
    /// fa = 2 and fb = −2 give oran 0.5, the midpoint. Callers pass values of opposite sign, so fa
    /// − fb is not zero.
    /// </summary>
    internal static (double, double) Kesisim((double, double) a, (double, double) b, double fa, double fb)
    {
        double oran = fa / (fa - fb);
        return (a.Item1 + (b.Item1 - a.Item1) * oran, a.Item2 + (b.Item2 - a.Item2) * oran);
    }
}
