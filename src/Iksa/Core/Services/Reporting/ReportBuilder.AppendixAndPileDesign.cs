/*
 * Appends the report blocks for an anchor proof-load test program, the appendix, a Newmark sliding
 * check for a shoring section and a bored pile reinforcement design to this builder. Each method
 * calls the builder's Add* methods in sequence, so the order of the calls is the order the blocks
 * appear in the report. The proof-load block draws every value from GlobalSettings and
 * AnkrajDeneyProgrami. The Newmark section takes its data from newmarkResolver and stops early
 * when there is no result or no successful run. The pile design derives bar and section areas,
 * then hands scaled loads to AddPileCase once, or twice when a confinement zone is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting
{
    public sealed partial class ReportBuilder
    {
        /// <summary>
        /// Loads GlobalSettings on each call; the chosen test type and root soil decide the
        /// multiplier, the stage rows, the wait times, the reading times and the observation limits
        /// taken from AnkrajDeneyProgrami.
        /// </summary>
        private void AddProofLoadBlock()
        {
            GlobalSettings gs = GlobalSettings.Load();
            AnkrajDeneyTuru tur = gs.AnkrajDeneyTuruSecimi;
            AnkrajKokZemini kok = gs.AnkrajKokZeminiSecimi;
            // Any test type other than Uygunluk or Arastirma falls through to the standard name.
            string turAd = tur == AnkrajDeneyTuru.Uygunluk ? Tr.DeneyTuruUygunluk
                : tur == AnkrajDeneyTuru.Arastirma ? Tr.DeneyTuruArastirma : Tr.DeneyTuruStandart;
            string kokAd = Dil.C(kok == AnkrajKokZemini.Siksistirilmis
                ? Tr.PyYukKokSiksistirilmis : Tr.PyYukKokSiksmayan);
            this.AddHeading2(turAd);
            double carpan = AnkrajDeneyProgrami.IspatYukuCarpani(tur);
            // A multiplier of zero or less selects the wording without a multiplier; only a
            // positive value is shown in the text.
            if (carpan > 0)
            {
                this.AddParagraph(Dil.C(Tr.PyYukCarpanliMetin, carpan, kokAd));
            }
            else
            {
                this.AddParagraph(Dil.C(Tr.PyYukCarpansiz, kokAd));
            }

            IReadOnlyList<DeneyKademesi> kademeler = AnkrajDeneyProgrami.Kademeler(tur, kok);
            bool surelerBelli = AnkrajDeneyProgrami.SurelerBelli(tur, kok);
            List<IReadOnlyList<string>> satirlar = new List<IReadOnlyList<string>>();
            foreach (DeneyKademesi k in kademeler)
            {
                // The load ratio is printed with up to two decimals, so 1.25 gives "1.25" and 0.5
                // gives "0.5". A NaN wait time is shown as Tr.Tire instead of a number.
                satirlar.Add(Row(new[] { k.No.ToString(), k.YukOrani.ToString("0.##"),
                    double.IsNaN(k.BeklemeDk) ? Tr.Tire : k.BeklemeDk.ToString(Tr.K0) }));
            }

            this.AddTable(Row(new[] { Tr.PyYukHeDongu, Tr.PyYukHeKademe, Tr.PyYukHeBekleme }), satirlar,
                Dil.C(Tr.PyYukBaslikFormat, kokAd));
            this.AddParagraph(Dil.C(Tr.PyYukAraBeklemeFormat, AnkrajDeneyProgrami.AraKademeBeklemeDk(tur)));
            // The note is added only when AnkrajDeneyProgrami reports that the stage durations are
            // not fixed for this type and soil.
            if (!surelerBelli)
            {
                this.AddNote(Tr.PpBilgi, Dil.C(Tr.PyYukSureBelirsiz, kokAd));
            }

            GozlemOlcutu goz = AnkrajDeneyProgrami.Gozlem(tur, kok);
            IReadOnlyList<double> okumaZamanlari = AnkrajDeneyProgrami.OkumaZamanlari(tur, kok);
            // With an empty list the paragraph is skipped entirely; otherwise the times are joined
            // with Tr.PyYukOkumaAyraci, so 1, 2 and 5 become a single line.
            if (okumaZamanlari.Count > 0)
            {
                this.AddParagraph(Dil.C(Tr.PyYukOkumaZamanlariFormat,
                    string.Join(Tr.PyYukOkumaAyraci, okumaZamanlari.Select(t => t.ToString(Tr.K0)))));
            }

            // Each NaN observation value becomes Tr.Tire. The displacement limit fills only the
            // second column and the creep limit only the third; the other cell is always Tr.Tire.
            // The creep limit is formatted without a NaN check.
            List<IReadOnlyList<string>> gozlem = new List<IReadOnlyList<string>>
            {
                Row(new[] { Tr.PyYukGozTaaDk,
                    double.IsNaN(goz.TaDk) ? Tr.Tire : goz.TaDk.ToString(Tr.K0),
                    double.IsNaN(goz.UzatilmisTaDk) ? Tr.Tire : goz.UzatilmisTaDk.ToString(Tr.K0) }),
                Row(new[] { Tr.PyYukGozTbbDk,
                    double.IsNaN(goz.TbDk) ? Tr.Tire : goz.TbDk.ToString(Tr.K0),
                    double.IsNaN(goz.UzatilmisTbDk) ? Tr.Tire
                        : $"{Tr.PyYukGozUzaTbbOnEk}{goz.UzatilmisTbDk.ToString(Tr.K0)}" }),
                Row(new[] { Tr.PyYukGozDeplasmanSiniri, double.IsNaN(goz.DeplasmanSiniriMm) ? Tr.Tire
                    : $"{Tr.PyYukUcGozDeplasmanSiniri}{goz.DeplasmanSiniriMm.ToString(Tr.K2)}",
                    Tr.Tire }),
                Row(new[] { Tr.PyYukGozKripSiniri, Tr.Tire,
                    $"{Tr.PyYukUcGozDeplasmanSiniri}{goz.KripSiniriMm.ToString(Tr.K1)}" }),
            };
            this.AddTable(Row(new[] { Tr.Oaa, Tr.PyYukGozBekleme, Tr.PyYukUcGoz }), gozlem,
                Tr.PyYukGozlemTablo);
            AddListItem(Tr.PyYukBoruKoprusu);
            // The creep limit is shown again in running text after the table.
            this.AddParagraph(Dil.C(Tr.PyYukGozDevamMetin, goz.KripSiniriMm));
            this.AddHeading2(Tr.PyYukLitMetin1);
            AddListItem(Tr.PyYukLitMetin2);
            AddListItem(Tr.PyYukLitMetin3);
            this.AddParagraph(Tr.PyYukLitMetin4);
        }

        /// <summary>
        /// Starts with a break block, so the appendix begins after the main body.
        /// BuildAnchorTestBlocks runs before the Tr.Po heading, so its blocks come first.
        /// </summary>
        private void AddAppendix()
        {
            this.AddBlock(ReportBlock.Break());
            BuildAnchorTestBlocks();
            this.AddHeading1(Tr.Po);
            // The photo subsection is emitted only when entries exist. Its heading still appears
            // even if none of the photos has an image.
            if (this.photoEntries.Count > 0)
            {
                this.AddHeading2(Tr.FOekKut);
                foreach ((SitePhoto photo, string key) in this.photoEntries)
                {
                    // Entries without an image produce no figure and no caption.
                    if (!photo.HasImage)
                    {
                        continue;
                    }

                    try
                    {
                        byte[] png = Convert.FromBase64String(photo.Base64Jpeg);
                        // A blank caption leaves only the key; otherwise the key and caption are
                        // joined with Tr.EslemeAyraci, for example key "F1" with caption "north"
                        // gives "F1" + separator + "north".
                        string caption = string.IsNullOrWhiteSpace(photo.Caption) ? key : key + Tr.EslemeAyraci + photo.Caption;
                        this.AddBlock(ReportBlock.Figure(new ReportImage
                        {
                            Key = key, Caption = caption, Png = png, Width = 0, Height = 0
                        }));
                    }
                    catch
                    {
                        // Bozuk gorsel raporu durdurmaz; metin gecidi korunur.
                    }
                }
            }

            this.AddHeading2(Tr.Av);
            // A constant two-column table of eleven rows that does not depend on project data.
            this.AddTable(Row(new[] { Tr.VH, Tr.VQ }),
                new[]
                {
                    Row(new[] { Tr.FOekKagitakdenci, Tr.H }),
                    Row(new[] { Tr.FOekZemsekmeyakos, Tr.S }),
                    Row(new[] { Tr.SaarliOyunluCivcivfetroller, Tr.V }),
                    Row(new[] { Tr.SzKolonunZItasiyla, Tr.Y }),
                    Row(new[] { Tr.En, Tr.Z }),
                    Row(new[] { Tr.SekantSasirtali, Tr.X }),
                    Row(new[] { Tr.Nnov, Tr.AA }),
                    Row(new[] { Tr.H, Tr.AC }),
                    Row(new[] { Tr.N, Tr.AD }),
                    Row(new[] { Tr.Sv, Tr.AE }),
                    Row(new[] { Tr.SuV, Tr.AF }),
                },
                Tr.Av);
            // Both subsections open with the same paragraph,
            // Tr.FOekGirilenVeriDogruHesaplanmisDeger, before their own items.
            this.AddHeading2(Tr.FOekOtdt);
            this.AddParagraph(Tr.FOekGirilenVeriDogruHesaplanmisDeger);
            AddListItem(Tr.FOekOtdtTdps);
            AddListItem(Tr.FOekSgey);
            AddListItem(Tr.FOekAkad);
            AddListItem(Tr.FOekAsilo);
            AddListItem(Tr.FOekM);
            AddListItem(Tr.FOekFevk);
            this.AddHeading2(Tr.FOekOteduO);
            this.AddParagraph(Tr.FOekGirilenVeriDogruHesaplanmisDeger);
            this.AddParagraph(Tr.FOekOteduOiT);
        }

        private void AddNewmarkSection(int madde, ShoringSection tabaka)
        {
            // A null result from the resolver means the section is omitted entirely, including its
            // heading.
            IksaNewmarkSonucu? n = this.newmarkResolver(tabaka);
            if (n is null)
            {
                return;
            }

            this.AddCalculationHeading(madde, Tr.FOekShNewmark);
            Ortak.OrtakDepremSonucu? data = n.Deprem;
            // When there is no earthquake result or the run did not succeed, only the heading and
            // the Gerekce text appear, with no tables or notes.
            if (data is null || !data.Basarili)
            {
                this.AddParagraph(Dil.C(n.Gerekce));
                return;
            }

            // True only when TamAramaSayisi lies strictly between zero and CozumSayisi: 3 of 10
            // gives true, while 0 or 10 of 10 gives false. This flag picks the intro text, the
            // count shown in the last count row, the KcYontemi paragraph and the closing note.
            bool tamAramali = n.TamAramaSayisi > 0 && n.TamAramaSayisi < n.CozumSayisi;
            this.AddParagraph((tamAramali ? Tr.FOekShTamsayiliMetin : Tr.FOekShSurekliGarantiMetin) + Tr.FOekShOveryada);
            AddListItem(Tr.FOekShMetin1);
            AddListItem(Tr.FOekShMetin2);

            // An infinite design displacement replaces the usage ratio row with
            // Tr.PpKullanimOraniSinirsiz. Otherwise the ratio is multiplied by 100, so 0.874 is
            // printed as 87.4 with Tr.K1 after the Tr.K9 prefix.
            bool sinirsiz = double.IsInfinity(data.TasarimMm);
            IReadOnlyList<string> header = Row(new[] { Tr.Bc, Tr.AG });
            IReadOnlyList<IReadOnlyList<string>> params_ = new IReadOnlyList<string>[]
            {
                Row(new[] { Tr.FOekShSdsGirilenVeri, $"{n.Sds:0.###}" }),
                Row(new[] { Tr.FOekShOtPgaGenlik, $"{n.R:0.###}" }),
                Row(new[] { Tr.FOekShOgerekliGamma, $"{n.GerekliGammaRk:0.###}" }),
                Row(new[] { Tr.FOekShMaksimumDaireselFrekans, $"{data.Kc:0.###}" }),
                Row(new[] { Tr.FOekShMaksimumFrekans, $"{data.Kmax:0.###}" }),
                Row(new[] { Tr.FOekShOran, $"{data.Oran:0.###}" }),
                Row(new[] { Tr.FOekShH, $"{data.KhTasarim:0.###}" }),
                Row(new[] { Tr.FOekShA, DisplacementText(data.AmbraseysMm) }),
                Row(new[] { Tr.FOekShJ, DisplacementText(data.JibsonMm) }),
                Row(new[] { Tr.FOekShT, DisplacementText(data.TasarimMm) }),
                Row(new[] { Tr.FOekShO, $"{data.IzinVerilenMm:0.###}" }),
                Row(new[] { Tr.FOekShKkullanimOrani, sinirsiz ? Tr.PpKullanimOraniSinirsiz : $"{Tr.K9}{(data.KullanimOrani * 100.0).ToString(Tr.K1)}" }),
                Row(new[] { Tr.FOekShE, n.CozumSayisi.ToString() }),
                Row(new[] { Tr.FOekShIPQ, tamAramali ? n.TamAramaSayisi.ToString() : n.CozumSayisi.ToString() }),
                Row(new[] { Tr.FOekShTanimSonucu, data.Gecti ? Tr.FOekShYucgj : Tr.L }),
            };
            this.AddTable(header, params_, Tr.Av);
            if (tamAramali && !string.IsNullOrWhiteSpace(n.KcYontemi))
            {
                this.AddParagraph(n.KcYontemi);
            }

            // At most one of three paragraphs is added. Kc at or below 1e-12 counts as zero and Kc
            // from 1.999999999 counts as reaching 2. Otherwise, with a positive Kmax, a Kc within
            // 1e-9 of Kmax triggers the third: Kc = Kmax = 0.3 selects Tr.PpKcUstSinir.
            if (data.Kc <= 1E-12)
            {
                this.AddParagraph(Tr.PpKcIstemYok);
            }
            else if (data.Kc >= 1.999999999)
            {
                this.AddParagraph(Tr.PpKcAsimi);
            }
            else if (data.Kmax > 1E-9 && data.Kc >= data.Kmax - 1E-9)
            {
                this.AddParagraph(Tr.PpKcUstSinir);
            }

            // RAykiri takes precedence and lists RiskliTabakalar with R. The note is checked only
            // when RAykiri is false and fires when the allowed displacement is effectively zero
            // while the design displacement is positive.
            if (data.RAykiri)
            {
                AddWarning(Tr.FOekShOtPga0aIn, Dil.C(Tr.PpZeminSinifi, string.Join(Tr.AcMayiSetirAraligi, n.RiskliTabakalar), n.R));
            }
            else if (data.IzinVerilenMm <= 1E-9 && data.TasarimMm > 1E-9)
            {
                this.AddNote(Tr.FOekShOdPgaOl, Tr.FOekShHedKjtm);
            }

            // Every successful run ends with a note under Tr.Khe; only its text depends on
            // tamAramali.
            if (tamAramali)
            {
                this.AddNote(Tr.Khe, Tr.FOekShEActst);
            }
            else
            {
                this.AddNote(Tr.Khe, Tr.FOekShKTanm);
            }
        }

        private void AddBoredPileDesign(int madde, Iksa.Core.Domain.ShoringSection tabaka, Iksa.Core.Domain.SectionReinforcement secim,
                       double asilFlcGerekliCm2, double kalanGerekliCm2, double kalanFlckMm2, StagedAnalysisResult staged)
        {
            int donati_sirasi = madde;
            double cap = tabaka.Wall.PileDiameter;
            // The spacing is clamped to at least 0.1, so a zero or negative input is shown and
            // passed to Scale as 0.1.
            double aralik = Math.Max(0.1, tabaka.DonatiliKazikAraligi);
            AddFormula(Dil.C(Tr.FOekKGotdT, donati_sirasi));

            if (tabaka.SekantSasirtmaliEtkin)
            {
                this.AddParagraph(Dil.C(Tr.FOekKGqqkl, aralik));
            }

            this.AddParagraph(Tr.FOekKGpjvp);
            AddListItem(Dil.C(Tr.FOekKGjVyOtde, aralik, kalanFlckMm2));
            IReadOnlyList<string> baslik = Row(new[] { Tr.Bc, Tr.AG, Tr.ATe });
            IReadOnlyList<IReadOnlyList<string>> params_ = new IReadOnlyList<string>[]
            {
                Row(new[] { Tr.FOekKGtVSd, $"{aralik:0.##}", Tr.GmD }),
                Row(new[] { Tr.FOekKGumP, $"{kalanFlckMm2:0.##}", Tr.Tire }),
                Row(new[] { Tr.FOekKGtgVOtdp, $"{asilFlcGerekliCm2:0.#}", Tr.FOekKGvfKlope }),
                Row(new[] { Tr.FOekKGwyOtp, $"{kalanGerekliCm2:0.#}", Tr.FOekKGfdLlaakN }),
            };
            this.AddTable(baslik, params_, Tr.Av);

            // The bar diameter is converted from mm to m, so the areas are in m². For 20 mm the
            // bar area is π·0.02²/4 ≈ 3.14e-4 m², which prints as 3.1 cm² after multiplying by
            // 10000.
            double barAlani = Math.PI * Math.Pow(secim.PileBarDiameterMm / 1000.0, 2.0) / 4.0;
            double toplamDonatiAlani = secim.PileBarCount * barAlani;
            // The pile diameter is used without conversion, and the result is labelled with Tr.M2.
            double kesitAlani = Math.PI * cap * cap / 4.0;
            // A zero diameter gives a ratio of 0 instead of dividing by zero. Example: 8 bars of
            // 20 mm (25.1 cm²) in a 0.8 pile (5026.5 cm²) give 0.50%.
            double donatiOrani = kesitAlani > 1E-9 ? toplamDonatiAlani / kesitAlani : 0.0;

            this.AddMechanismFigure(SemaKimlik.EgilmeMafsal);
            this.AddMechanismFigure(SemaKimlik.KesmeGocmesi);

            AddFormula(Dil.C(Tr.FOekKGbjhuLye, donati_sirasi));
            AddReinfSection(secim);

            IReadOnlyList<string> baslikLe = Row(new[] { Tr.Bc, Tr.AG, Tr.ATe });
            IReadOnlyList<IReadOnlyList<string>> pozisyonlarLe = new IReadOnlyList<string>[]
            {
                Row(new[] { Tr.FOekKGmVTbFni, $"{cap:0.##}", Tr.GmD }),
                Row(new[] { Tr.FOekKGtVSd, $"{aralik:0.##}", Tr.GmD }),
                Row(new[] { Tr.FOekKGskgvOtp, $"{kesitAlani:0.###}", Tr.M2 }),
                Row(new[] { Tr.FOekKGfkkfip, $"{secim.PileCoverCm:0.#}", Tr.FOekKGsklnzkfdfip }),
                Row(new[] { Tr.FOekKGzfKmeOop, Dil.C(Tr.FOekKGifvFeeUsttipp, secim.PileBarCount, secim.PileBarDiameterMm), Tr.T }),
                Row(new[] { Tr.FOekKGaVCkyup, $"{barAlani * 10000.0:0.#}", Tr.Cm2 }),
                Row(new[] { Tr.FOekKGftgVCkyup, $"{toplamDonatiAlani * 10000.0:0.#}", Tr.Cm2 }),
                Row(new[] { Tr.FOekKGstg0057, $"{donatiOrani * 100.0:0.##}", Tr.K9 }),
                Row(new[] { Tr.FOekKGstg0057, "1", Tr.K9 }),
                Row(new[] { Tr.FOekKGFedutgVdegll, donatiOrani >= 0.009999999999 ? Tr.FOekKGtg0057 : Tr.FOekzn, Tr.T }),
            };
            this.AddTable(baslikLe, pozisyonlarLe, Tr.Av);

            AddListItem($"{Tr.FOekKGkkS}{secim.PileBarCount}{YUTE_CATISI}{barAlani * 10000.0:0.#}{Tr.FOekKGyln}{toplamDonatiAlani * 10000.0:0.#}{Tr.FOekKGwzCm2}");
            AddListItem($"{Tr.FOekKGynSgkkS}{toplamDonatiAlani * 10000.0:0.#}{Tr.FOekKGmCm2}{kesitAlani * 10000.0:0.#}{Tr.FOekKGyln}{donatiOrani * 100.0:0.##}{Tr.K9}");
            // Uses the same threshold as the table row, so the warning appears exactly when that
            // row shows Tr.FOekzn; the 1.0 passed along is the limit in percent.
            if (donatiOrani < 0.009999999999)
            {
                AddWarning(Tr.FOekKGwlpJolog, Dil.C(Tr.FOekKGkkSiet, donatiOrani * 100.0, 1.0));
            }

            // With a confinement zone, Zoned returns two force sets. Item1 is checked with the
            // confinement stirrup spacing and a true flag, and Item2 with the general spacing and
            // a false flag. Both are scaled by the clamped spacing and kalanFlckMm2 before
            // AddPileCase.
            if (secim.PileCreateConfinementZone)
            {
                this.AddParagraph(Tr.FOekKGscgvgOckesf);
                System.ValueTuple<Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Forces, Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Forces> fvyrq =
                    Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Zoned(this.project, tabaka, staged);
                Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Forces yukGozGucluk = fvyrq.Item1;
                Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Forces yukKarsiTarafk = fvyrq.Item2;
                this.AddPileCase(Dil.C(Tr.FOekKGry0025, donati_sirasi),
                    Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Scale(yukGozGucluk, aralik, kalanFlckMm2), true,
                    secim.PileStirrupSpacingConfinementCm, Tr.FOekKGtg0026, tabaka, secim, cap, aralik, kalanFlckMm2);
                this.AddPileCase(Dil.C(Tr.FOekKGry0010, donati_sirasi),
                    Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Scale(yukKarsiTarafk, aralik, kalanFlckMm2), false,
                    secim.PileStirrupSpacingGeneralCm, Tr.FOekKGtg0009, tabaka, secim, cap, aralik, kalanFlckMm2);
            }
            else
            {
                // Without a confinement zone there is a single case: the whole-pile forces with
                // the general stirrup spacing, a false flag and an empty label.
                this.AddParagraph(Tr.FOekKGdduNaanAsgcvv);
                this.AddPileCase(Dil.C(Tr.FOekKGpDa, donati_sirasi),
                    Iksa.Core.Services.ConcreteDesign.PileDesignLoads.Scale(
                        Iksa.Core.Services.ConcreteDesign.PileDesignLoads.WholePile(this.project, tabaka, staged), aralik, kalanFlckMm2),
                    false, secim.PileStirrupSpacingGeneralCm, string.Empty, tabaka, secim, cap, aralik, kalanFlckMm2);
            }
        }
    }
}
