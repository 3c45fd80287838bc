/*
 * Assembles report content for a shoring project: a per-stage summary line of excavation and
 * installed supports, an anchor spring-stiffness table, a seepage section built from externally
 * produced blocks, and a geotechnical data section. Every method either returns text or appends
 * headings, paragraphs, tables, notes and images through the builder's shared Add* helpers, so the
 * order of calls sets the order of content in the report. JeoteknikBolumu advances the shared
 * _sectionIdx counter. SizmaBolumu numbers its heading from stabilitySubsection and opts, so it
 * relies on those being set before it runs.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Builds one "; "-joined summary for a stage from up to four kinds of part: the excavation
    /// step, the anchors and struts whose numbers are in the given sets, and a seismic-check
    /// marker. If none of these applies, it falls back to a single text built from the current
    /// depth.
    /// </summary>
    private string MetrajSatiri(ShoringSection s, StageAnalysisResult r, double oncekiStageKazi,
        HashSet<int> ankrajAtildi, HashSet<int> payandarAtildi)
    {
        var parcalar = new List<string>();
        double kazi = r.Stage.ExcavationDepth;

        // The 0.01 tolerance keeps floating-point noise from counting as new excavation.
        if (kazi > oncekiStageKazi + 0.01)
        {
            double yeniKaziMiktar = kazi - oncekiStageKazi;
            // Only supports already in the sets count here. The active height is the depth below
            // the deepest of them, clamped at zero. For example, a previous depth of 3.0, a
            // current depth of 5.5 and the deepest support at 2.5 give a new amount of 2.5 and an
            // active height of 3.0.
            double atilmisEnDerin = 0;
            foreach (var a in s.Anchors.Where(k => ankrajAtildi.Contains(k.Number)))
                atilmisEnDerin = Math.Max(atilmisEnDerin, a.Depth);
            foreach (var p in s.Struts.Where(k => payandarAtildi.Contains(k.Number)))
                atilmisEnDerin = Math.Max(atilmisEnDerin, p.Depth);
            double aktif = Math.Max(0, kazi - atilmisEnDerin);
            // If no support has been placed yet (deepest ≤ 0.01), a shorter text without the
            // previous depth and the support depth is used.
            parcalar.Add(atilmisEnDerin > 0.01
                ? Dil.C(Metin.ageMu, oncekiStageKazi, kazi, yeniKaziMiktar, atilmisEnDerin, aktif)
                : Dil.C(Metin.rkMu, kazi, yeniKaziMiktar, aktif));
        }

        // Anchors are listed shallowest first. Passive ones get a text without prestress or strand
        // data.
        foreach (var a in s.Anchors.Where(k => ankrajAtildi.Contains(k.Number)).OrderBy(k => k.Depth).ToList())
        {
            if (a.Passive)
            {
                parcalar.Add(Dil.C(Metin.is317,
                    a.Depth, a.Number, a.FreeLength, a.RootLength, a.Inclination, a.Spacing));
            }
            else
            {
                parcalar.Add(Dil.C(Metin.is788,
                    a.Depth, a.Number, a.PrestressForce,
                    a.FreeLength, a.RootLength, a.Inclination, a.Spacing,
                    a.StrandCount, a.StrandDiameter));
            }
        }

        foreach (var p in s.Struts.Where(k => payandarAtildi.Contains(k.Number)).OrderBy(k => k.Depth).ToList())
        {
            // A preload of 0.01 or less is treated as none, and the text without a preload value
            // is used.
            parcalar.Add(p.Preload > 0.01
                ? Dil.C(Metin.isx, p.Depth, p.Number, p.Preload, p.Diameter, p.Spacing)
                : Dil.C(Metin.ixs, p.Depth, p.Number, p.Diameter, p.Spacing));
        }

        if (r.Stage.IsSeismicCheck)
            parcalar.Add(Metin.dnmC);

        if (parcalar.Count == 0)
            parcalar.Add(Dil.C(Metin.yMu, kazi));

        return string.Join("; ", parcalar);
    }
    /// <summary>
    /// Maps each excavation geometry to its label. Any value not listed falls to the last arm.
    /// </summary>
    private static string Json(ExcavationGeometry g) => g switch
    {
        ExcavationGeometry.Horizontal => Metin.jc,
        ExcavationGeometry.Benched    => Metin.BW,
        ExcavationGeometry.Sloped     => Metin.Nt,
        _                             => Metin.v
    };

    private static string Json(GroundGeometry g) => g switch
    {
        GroundGeometry.Horizontal => Metin.jc,
        GroundGeometry.Sloped     => Metin.Nt,
        GroundGeometry.SingleBench => Metin.dw,
        _                          => Metin.dm
    };

    /// <summary>
    /// Returns the stage of the first envelope node whose selected quantity matches the given value
    /// within 1e-4. If no node matches, or the stage is null, it returns the fallback text.
    /// </summary>
    private static string ZarfAsamasi(StagedAnalysisResult result, Func<EnvelopeNodeResult, double> selector, double value)
    {
        var env = result.Envelope.FirstOrDefault(n => Math.Abs(selector(n) - value) < 1e-4);
        return env?.MaximumDisplacementStage ?? Metin.t;
    }
    /// <summary>
    /// Writes nothing when the section has no active (non-passive) anchors. Otherwise it writes the
    /// settings paragraph, one worked formula taken from the lowest-numbered anchor, then a table
    /// with one row per active anchor in number order.
    /// </summary>
    private void AnkrajRijitlikTablosu(ShoringSection o)
    {
        var ayarlar = GlobalSettings.Load();
        var ankrajlar = o.Anchors.Where(a => !a.Passive).OrderBy(a => a.Number).ToList();
        if (ankrajlar.Count == 0) return;

        AddParagraph(Dil.C(Metin.cB, ayarlar.AnkrajHalatEGpaGecerli, ayarlar.AnkrajSerbetEGpaGecerli,
            ayarlar.AnkrajSerbetBirimAgirlikGecerli, this.project.Materials.RebarE));
        var aciklama = AnkrajRijitligi.YayHesapla(ankrajlar[0], ayarlar);
        AddListItem(AnkrajRijitligi.FormulMetni(aciklama, ayarlar));
        if (ayarlar.AnkrajYayindaKokUzamasiDahil)
            AddParagraph(Dil.C(Metin.cC, ayarlar.AnkrajKokEtkinBoyOraniGecerli));
        if (ayarlar.AnkrajKokEsdegerEKullan)
            AddParagraph(Metin.em);

        var satirlar = new List<IReadOnlyList<string>>();
        foreach (var a in ankrajlar)
        {
            var y = AnkrajRijitligi.YayHesapla(a, ayarlar);
            // Values are scaled for display: the steel E is divided by 1e6 and the area is
            // multiplied by 1e4, so an area of 1.4e-4 prints as "1.40". The root-E cell gets a
            // suffix that depends on KokEDosyadanOzel.
            satirlar.Add(Row(new[]
            {
                a.Number.ToString(),
                $"{y.HalatE / 1e6:F0}",
                $"{y.HalatAlan * 1e4:F2}",
                $"{y.HalatEA:F0}",
                $"{y.SerbestBoy:F2}",
                $"{y.KokE / 1e6:F2}{(AnkrajRijitligi.KokEDosyadanOzel(a) ? Metin.sO : Metin.al)}",
                $"{y.KokEA:F0}",
                !ayarlar.AnkrajYayindaKokUzamasiDahil ? Metin.t : $"{y.KokEtkinBoy:F2}",
                $"{y.SerbestYay:F0}",
                $"{y.ToplamYay:F0}"
            }));
        }
        AddTable(Row(new[] { Metin.C, Metin.ht, Metin.M, Metin.hs, Metin.iIa, Metin.hr, Metin.cJ, Metin.hT, Metin.rg, Metin.cD }),
            satirlar, Metin.dbM);
        AddParagraph(Metin.yz);
        // The closing note appears only if at least one anchor satisfies KokEDosyadanOzel.
        if (ankrajlar.Any(AnkrajRijitligi.KokEDosyadanOzel))
            AddParagraph(Metin.AO);
    }

    /// <summary>
    /// Writes nothing unless the section has a non-empty seepage report and QuadeLin builds at
    /// least one block from it. The non-null assertion on SizmaSu holds because the report was read
    /// through it just above.
    /// </summary>
    private void SizmaBolumu(int bolumNo, ShoringSection sec)
    {
        var raporyon = sec.SizmaSu?.Rapor;
        if (raporyon == null || raporyon.Bos) return;
        var blokyon = QuadeLin.Ortak.SizmaRaporBolumu.Kur(
            raporyon, QuadeLin.Ortak.SizmaRaporKaynagi.GuncelDamga(),
            sec.SizmaSu!.Kullan);
        if (blokyon.Count == 0) return;
        // The seepage heading sits one number after the stability subsection only when stability
        // is included in the options.
        var numara = stabilitySubsection + (this.opts.IncludeStability ? 1 : 0);
        AddBlock(new ReportBlock
        {
            Kind = BlockKind.Heading2,
            Text = $"{bolumNo}.{numara}. {QuadeLin.Ortak.SizmaRaporBolumu.BolumBasligi()}"
        });
        // altyn counts sub-headings for third-level numbering. altlik keeps the latest sub-heading
        // title so that tables following it use that title as their caption.
        var altyn = 0;
        string altlik = string.Empty;
        foreach (var kazik in blokyon)
        {
            // Block kinds not listed in this switch are skipped silently.
            switch (kazik.Tur)
            {
                case QuadeLin.Ortak.SizmaBlokTuru.AltBaslik:
                    altlik = kazik.Baslik;
                    AddBlock(new ReportBlock
                    {
                        Kind = BlockKind.Heading3,
                        Text = $"{bolumNo}.{numara}.{++altyn}. {kazik.Baslik}"
                    });
                    break;
                case QuadeLin.Ortak.SizmaBlokTuru.Paragraf:
                    AddBlock(new ReportBlock { Kind = BlockKind.Paragraph, Text = kazik.Metin });
                    break;
                case QuadeLin.Ortak.SizmaBlokTuru.Madde:
                    AddBlock(new ReportBlock { Kind = BlockKind.Bullet, Text = kazik.Metin });
                    break;
                case QuadeLin.Ortak.SizmaBlokTuru.Uyari:
                    AddBlock(new ReportBlock
                    {
                        Kind = BlockKind.Warning,
                        Title = kazik.Baslik,
                        Text = kazik.Metin
                    });
                    break;
                case QuadeLin.Ortak.SizmaBlokTuru.Tablo:
                    AddBlock(new ReportBlock
                    {
                        Kind = BlockKind.Table,
                        Title = altlik,
                        Headers = kazik.Basliklar,
                        Rows = kazik.Satirlar.Select(s => (IReadOnlyList<string>)s).ToList()
                    });
                    break;
                case QuadeLin.Ortak.SizmaBlokTuru.Sekil:
                    var boyut = OlcuPng(kazik.Png);
                    var gorsel = new ReportImage
                    {
                        Key = $"sizma-{bolumNo}-{altyn}-{this.blocks.Count}",
                        Caption = kazik.Metin,
                        Png = kazik.Png,
                        Width = boyut.Genislik,
                        Height = boyut.Yukseklik
                    };
                    AddBlock(new ReportBlock { Kind = BlockKind.Image, Image = gorsel, Text = kazik.Metin });
                    break;
            }
        }
    }

    /// <summary>
    /// Reads width and height from the PNG header: big-endian 32-bit integers at offsets 16 and 20,
    /// inside the IHDR chunk that follows the 8-byte signature. Data shorter than 24 bytes gives
    /// (0, 0).
    /// </summary>
    private static (int Genislik, int Yukseklik) OlcuPng(byte[] png)
    {
        if (png.Length < 24) return (0, 0);
        static int On(int i, ref byte[] v) => (v[i] << 24) | (v[i + 1] << 16) | (v[i + 2] << 8) | v[i + 3];
        return (On(16, ref png), On(20, ref png));
    }
    /// <summary>
    /// Opens a new top-level section with three parts: soil-report metadata, soil layers and a
    /// section summary. Missing metadata fields show the fallback text.
    /// </summary>
    private void JeoteknikBolumu()
    {
        var dosyacık = this.project.Dossier;
        this._sectionIdx++;
        var bolum = this._sectionIdx;
        AddHeading1(Dil.C(Metin.Oq, bolum));
        AddHeading2(Dil.C(Metin.im, bolum));
        var jeoteknik = Row(new[] { Metin.QT, Metin.mQ });
        var jtsatirlar = new IReadOnlyList<string>[]
        {
            Row(new[] { Metin.kg, OrDash(dosyacık.SoilReportCompany, Metin.t) }),
            Row(new[] { Metin.QZ, OrDash(dosyacık.SoilReportNumber, Metin.t) }),
            Row(new[] { Metin.Qz, OrDash(dosyacık.SoilReportDate, Metin.t) }),
            Row(new[] { Metin.lh, dosyacık.BoreholeCount > 0 ? $"{dosyacık.BoreholeCount}" : Metin.t }),
            Row(new[] { Metin.jj, dosyacık.MaximumBoreholeDepth > 0 ? $"{dosyacık.MaximumBoreholeDepth:F2}{Metin.T}" : Metin.t })
        };
        AddTable(jeoteknik, jtsatirlar, Metin.al);

        // Compares against the deepest excavation height over all sections, or 0 when there are
        // none. For example, boreholes reaching 12 m against a 15 m excavation add a warning note.
        var enDerinSu = this.project.Sections.Count > 0 ? this.project.Sections.Max(s => s.Excavation.Height) : 0d;
        if (dosyacık.MaximumBoreholeDepth > 0 && dosyacık.MaximumBoreholeDepth < enDerinSu)
            AddNote(Metin.mT, Dil.C(Metin.bh, dosyacık.MaximumBoreholeDepth, enDerinSu));
        if (!EngineeringLibrary.SoilLibraryLoadedFromFile)
            AddNote(Metin.Oo, Metin.xg + EngineeringLibrary.SoilLibraryFallbackReason + Metin.Wb);

        AddHeading2(Dil.C(Metin.Hu, bolum));
        var bolumKatmanlari = this.project.Sections
            .Select(s => (Bolum: s, Katmanlar: (IReadOnlyList<SoilLayer>)this.project.SoilFor(s).ToList()))
            .ToList();
        // When at least one section exists and every section has layers, only the first section's
        // layer table is printed. Otherwise each section gets its own label and table, or a note
        // if it has no layers.
        var tüm = bolumKatmanlari.Count > 0 && bolumKatmanlari.All(t => t.Katmanlar.Count > 0);
        AddParagraph(tüm ? Metin.bS : Metin.Ma);
        foreach (var (s, katmanlar) in tüm ? bolumKatmanlari.Take(1) : bolumKatmanlari)
        {
            if (!tüm) AddFormula(Dil.C(Metin.bX, bolum, s.Number, s.Name));
            if (katmanlar.Count == 0)
            {
                AddNote(Metin.dI, Dil.C(Metin.bl, s.Name));
            }
            else
            {
                AddTable(Row(new[] { Metin.C, Metin.eI, Metin.ja, Metin.mP, Metin.dJ, Metin.fw, Metin.W, Metin.P, Metin.q, Metin.ORH, Metin.rJV, Metin.J1d, Metin.WvJ }),
                   katmanlar.Select(KatmanSatiri),
                   Metin.al);
                AddParagraph(Dil.C(Metin.kp, katmanlar.Sum(KatmanKalinligi)) + (tüm ? string.Empty : Metin.hX + s.Name + Metin.HZ));
                AddParagraph(Dil.C(Metin.Iu));
            }
        }

        AddHeading2(Dil.C(Metin.iQ, bolum));
        // Only sections numbered above zero are summarised. With none, a paragraph and a note are
        // written and the method returns before the summary table and its closing notes.
        var parçalar = this.project.Sections.Where(s => s.Number > 0).ToList();
        if (parçalar.Count == 0)
        {
            AddParagraph(Metin.om);
            AddNote(Metin.jR, Metin.kY);
            return;
        }
        AddTable(Row(new[] { Metin.ir, Metin.iN, Metin.zC, Metin.JA }),
           parçalar.Select(BolumOzetSatiri),
           Metin.al);
        AddParagraph(Metin.CF);
        AddListItem(Metin.zb);
        AddNote(Metin.kq, Metin.ke);
    }

}
