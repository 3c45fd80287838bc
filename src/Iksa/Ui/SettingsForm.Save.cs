/*
 * Moves settings between this form and GlobalSettings, covering the bar-diameter grids and the
 * save and cancel buttons. FillDiameterGrids builds one checkbox grid per category from
 * diameterOptions and barDiametersMm, and ticks the diameters found in the lists that
 * DiameterLists maps to option keys. On save, btnKaydet_Click builds a new GlobalSettings from the
 * controls and takes the values this form does not edit from GlobalSettings.Load(). It then folds
 * the grid checkboxes into the lists from DiameterLists and writes the result with Save. The grids
 * must be filled before saving, because saving reads the "C" column and one column per option key.
 */
using QuadeLin.Ortak;
using QuadeLin.Cizim;
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Services;
using ConcreteDes = Iksa.Core.Services.ConcreteDesign;
using System.Windows.Forms;

namespace Iksa.Ui
{
    public sealed partial class SettingsForm : Form
    {
        (DataGridView Grid, string Category)[] DiameterGrids()
        {
            // Pairs each diameter grid with the category text that picks its columns from
            // diameterOptions. No pair here uses the Baslik keys, so those lists are never shown
            // in a grid.
            return new[]
            {
                (gridKazik, "Kazik"),
                (gridDiyafram, "Diyafram"),
                (gridKiris, "Kusak"),
            };
        }

        /// <summary>
        /// Rebuilds all three grids from scratch, so calling it again replaces earlier columns and
        /// rows rather than adding to them.
        /// </summary>
        void FillDiameterGrids(GlobalSettings settings)
        {
            var diameters = DiameterLists(settings);
            foreach (var (gridItem, categoryItem) in DiameterGrids())
            {
                var grid = gridItem;
                var category = categoryItem;
                grid.Columns.Clear();
                // The first column is named "C" and holds the diameter itself. The save handler
                // reads it back by that name.
                grid.Columns.Add("C", "Çap");
                foreach (var option in diameterOptions)
                {
                    var key = option.Key;
                    var label = option.Label;
                    // Only options whose Category matches the grid's category text exactly get a
                    // column. The text must match the strings in DiameterGrids.
                    if (option.Category != category)
                    {
                        continue;
                    }
                    // Each column is named after the option key, so a cell can later be found with
                    // row.Cells[key] using the same key as the settings list.
                    grid.Columns.Add(new DataGridViewCheckBoxColumn
                    {
                        Name = key,
                        HeaderText = label,
                    });
                }

                // There is one row per entry in barDiametersMm. Its checkbox cells follow the same
                // option order and category filter as the columns, so cell positions line up with
                // column positions.
                grid.Rows.Clear();
                foreach (var diameter in barDiametersMm)
                {
                    // The row starts with the diameter as an int, which is what the save handler
                    // casts back from the "C" cell.
                    var cells = new List<object> { diameter };
                    foreach (var rowOption in diameterOptions)
                    {
                        var rowKey = rowOption.Key;
                        if (rowOption.Category != category)
                        {
                            continue;
                        }
                        // The dictionary indexer throws KeyNotFoundException unless every option
                        // key in these categories is one of the ten keys from DiameterLists. For
                        // example, a list holding 16 and 20 ticks rows 16 and 20 in that key's
                        // column.
                        cells.Add(diameters[rowKey].Contains(diameter));
                    }
                    grid.Rows.Add(cells.ToArray());
                }
            }
        }

        /// <summary>
        /// Maps each option key to the diameter list on the given settings object. The save handler
        /// edits and sorts these lists before calling Save on that same settings object.
        /// </summary>
        static Dictionary<string, List<int>> DiameterLists(GlobalSettings settings)
        {
            return new Dictionary<string, List<int>>
            {
                ["Kazik_Boyuna"] = settings.PileLongitudinalDiametersMm,
                ["Kazik_Etriye"] = settings.PileStirrupDiametersMm,
                ["Diyafram_Boyuna"] = settings.DiaphragmLongitudinalDiametersMm,
                ["Diyafram_Yatay"] = settings.DiaphragmHorizontalDiametersMm,
                ["Kusak_Boyuna"] = settings.WalerLongitudinalDiametersMm,
                ["Kusak_Deri"] = settings.WalerSkinDiametersMm,
                ["Kusak_Etriye"] = settings.WalerStirrupDiametersMm,
                ["Baslik_Boyuna"] = settings.CappingLongitudinalDiametersMm,
                ["Baslik_Deri"] = settings.CappingSkinDiametersMm,
                ["Baslik_Etriye"] = settings.CappingStirrupDiametersMm,
            };
        }

        /// <summary>
        /// The order of steps matters here. Values are read from the controls, the grid edits are
        /// merged into the diameter lists, those lists are filled if empty and sorted, the object
        /// is saved, and then any language change is applied.
        /// </summary>
        void btnKaydet_Click(object sender, EventArgs e)
        {
            // Values this form has no control for are read from the stored settings. This includes
            // the bar-lock values, the pafta and Plaxis options and the Baslik diameter lists, so
            // saving keeps them instead of resetting them.
            var stored = GlobalSettings.Load();
            // Math.Max(0, SelectedIndex) turns a combo box with no selection (index -1) into index
            // 0. That index is then used for the first array entry or the enum value 0. For
            // example, an empty cmbIzlence reads ustSinirYuzdeleri[0].
            var settings = new GlobalSettings
            {
                ModelBelirsizligiGammaSd = (double)numGammaSd.Value,
                IctenDestekliDeplasmanSiniriBinde = (double)numIctenSinir.Value,
                AngularDistortionLimitDenominatorDynamic = (double)numBurulmaPay.Value,
                StrutIsilKuvvetiHesabaKatilsin = chkStrutIsil.Checked,
                StrutSicaklikFarkiC = (double)numStrutMedyan.Value,
                StrutKisitlanmaYuzdesi = (double)numStrutKisit.Value,
                AnkrajDeneyYukuUstSiniriYuzde = ustSinirYuzdeleri[System.Math.Max(0, cmbIzlence.SelectedIndex)],
                AnkrajDeneyEnAzOranYuzde = enAzOranYuzdeleri[System.Math.Max(0, cmbStaytasKati.SelectedIndex)],
                AnkrajDeneyEnAzAdet = (int)numAnkAdet.Value,
                AnkrajDeneyTuruSecimi = (AnkrajDeneyTuru)System.Math.Max(0, cmbAnkDeney.SelectedIndex),
                AnkrajKokZeminiSecimi = (AnkrajKokZemini)System.Math.Max(0, cmbAnkKokZemin.SelectedIndex),
                YukKombinasyonlariUygulansin = chkYukKombUygulansin.Checked,
                TesadufiCizgiselYukKnM = (double)numKn.Value,
                SlsDegiskenEtkiUygulansin = chkSlsDegisken.Checked,
                SlsDegiskenEtkiKatsayisi = (double)numPsi1.Value,
                KaldirmaGammaGStb = (double)numGgStb.Value,
                KaldirmaGammaGDst = (double)numGgDstKld.Value,
                BorulanmaGammaGDst = (double)numGgDstBor.Value,
                PayandaDayanimiCythyde = chkCythyde.Checked,
                YukHucresiSariYuzde = (double)numYukSari.Value,
                YukHucresiKirmiziYuzde = (double)numYukKir.Value,
                AnkrajYukSapmaSariYuzde = (double)numAnkSari.Value,
                AnkrajYukSapmaKirmiziYuzde = (double)numAnkKir.Value,
                PiyezometreSariYukselmeM = (double)numPzSari.Value,
                PiyezometreKirmiziYukselmeM = (double)numPzKir.Value,
                OrtamAgresifligiSecimi = (ConcreteDes.OrtamAgresifligi)System.Math.Max(0, cmbAgresiflik.SelectedIndex),
                UlsGdaCozumuYapilsin = chkUlsGda.Checked,
                UlsSabitEtkiKatsayisi = (double)numGgUls.Value,
                UlsDegiskenEtkiKatsayisi = (double)numQqUls.Value,
                JetGroutBirimAgirlikKnM3 = (double)numBirimAgr.Value,
                JetGroutBasincDayanimiKpa = (double)numBasinc.Value,
                JetGroutEtaAzaltma = (double)numEta.Value,
                JetGroutDeltaKaymaOrani = (double)numDeltaKar.Value,
                JetGroutUstZeminKalinligiM = (double)numUstZeminKal.Value,
                KazikNumaralariSurekli = radKazikNumEskiYeni.Checked,
                Dil = !radDilOtomatik.Checked ? Iksa.Core.Services.ProgramDili.Turkce : Iksa.Core.Services.ProgramDili.English,
                ZeminDesenOlcegi = (double)numZeminDesenOlcegi.Value,
                DiyaframPanelGenisligiM = (double)numPanelGenisligi.Value,
                PileCoverCm = (double)numCoverPileCm.Value,
                DiaphragmCoverCm = (double)numCoverDiaphragmCm.Value,
                CappingBeamCoverCm = (double)numCoverCappingCm.Value,
                WalerBeamCoverCm = (double)numCoverWalerCm.Value,
                BaslikAsgariKatsayi = (double)numVersiyonAsgari.Value,
                BaslikAsgariSabitOranKullan = chkBindeVersiyon.Checked,
                BaslikAsgariSabitOranBinde = (double)numBindeGecerli.Value,
                LockBarDiameter = stored.LockBarDiameter,
                LockedBarDiameterMm = stored.LockedBarDiameterMm,
                LockedStirrupDiameterMm = stored.LockedStirrupDiameterMm,
                SoilLibraryWarningAcknowledged = stored.SoilLibraryWarningAcknowledged,
                PaftaDuzeniAcik = stored.PaftaDuzeniAcik,
                PaftaKagidi = stored.PaftaKagidi,
                PlaxisAsamalariUret = stored.PlaxisAsamalariUret,
                PlaxisYorumSatirlariDahil = stored.PlaxisYorumSatirlariDahil,
                PlaxisSurumIndex = stored.PlaxisSurumIndex,
                CappingLongitudinalDiametersMm = stored.CappingLongitudinalDiametersMm,
                CappingSkinDiametersMm = stored.CappingSkinDiametersMm,
                CappingStirrupDiametersMm = stored.CappingStirrupDiametersMm,
                AnchorSteelSafetyFactor = (double)numSafety.Value,
                AnchorPulloutSafetyFactor = (double)numPullout.Value,
                AnchorStrandGroutBondStressMpa = (double)numStrandBond.Value,
                ZRotKolUzunluguCm = (double)numZRotLf.Value,
                ZRotBukmeAcisiDerece = (double)numZRotTheta.Value,
                AnchorHeadBearingSafetyFactor = (double)numHeadBear.Value,
                StrutBucklingSafetyFactor = (double)numStrutBuck.Value,
                KaliciIksaKatsayiCarpani = (double)numKaliciIksa.Value,
                ArchingLimitRatio = (double)numRatio.Value,
                SeismicAnchorForceMultiplier = (double)numSeismicMul.Value,
                UseOuSurchargeMethodDefault = chkOuSurchargeDefault.Checked,
            };
            // The lists for the grid-edited keys come from the new settings object, not from
            // stored. Only the Baslik lists start from the stored values.
            var selections = DiameterLists(settings);

            foreach (var (gridItem, categoryItem) in DiameterGrids())
            {
                var grid = gridItem;
                var category = categoryItem;
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // The "C" cells hold the ints from barDiametersMm, added when the grid was filled. Any
                    // other value type here makes the cast throw.
                    var diameter = (int)row.Cells["C"].Value;
                    foreach (var option in diameterOptions)
                    {
                        var key = option.Key;
                        if (option.Category != category)
                        {
                            continue;
                        }

                        // A cell holding null or any non-bool value counts as unchecked.
                        var isChecked = row.Cells[key].Value as bool? ?? false;
                        // A checked diameter is added only when it is absent, which keeps a
                        // diameter from being listed twice because of the grid.
                        if (isChecked && !selections[key].Contains(diameter))
                        {
                            selections[key].Add(diameter);
                        }
                        else if (!isChecked)
                        {
                            // An unchecked box removes the diameter. After the loop, every
                            // diameter shown in a grid matches its checkbox, while list entries
                            // not in barDiametersMm stay as they were.
                            selections[key].Remove(diameter);
                        }
                    }
                }
            }

            // This covers all ten keys, including the Baslik ones that no grid in DiameterGrids edits. Those
            // are only filled and sorted here. An emptied list falls back to every diameter in
            // barDiametersMm, so no saved list is ever empty, and each is stored in ascending order.
            foreach (var list in selections.Values)
            {
                if (list.Count == 0)
                {
                    list.AddRange(barDiametersMm);
                }
                list.Sort();
            }
            settings.AutoAnalyzeOnOpen = chkAutoAnalyze.Checked;
            settings.EtriyeKancaPayiPhi = (double)numEtriyePay.Value;
            settings.CiftEtriyeDuseyYerlesim = (ConcreteDes.CiftEtriyeYerlesimi)System.Math.Max(0, cmbCiftDusey.SelectedIndex);
            settings.CiftEtriyeYatayYerlesim = (ConcreteDes.CiftEtriyeYerlesimi)System.Math.Max(0, cmbCiftYatay.SelectedIndex);
            settings.UseEurocode7Da2 = chkEurocodeDa2.Checked;
            settings.PartialFactorAnchorAction = (double)numDa2EylemYuk.Value;
            settings.PartialFactorAnchorResistance = (double)numDa2AnkGecer.Value;
            settings.PartialFactorSteelRupture = (double)numDa2CelikGecer.Value;
            settings.PartialFactorSectionForce = (double)numDa2KesitGecer.Value;
            settings.AnkrajSerbetEGpa = (double)numAnkAdmEserbet.Value;
            settings.AnkrajHalatEGpa = (double)numAnkAdmEhalat.Value;
            settings.AnkrajSerbetBirimAgirlikKnM3 = (double)numAnkAdmGama.Value;
            settings.AnkrajKokEsdegerEKullan = chkAnkAdmKokUz.Checked;
            settings.AnkrajYayindaKokUzamasiDahil = chkAnkAdmBoyUz.Checked;
            settings.AnkrajKokEtkinBoyOrani = (double)numAnkAdmBoyOrani.Value;
            // Unlike the combo boxes above, these two store the raw index as an int rather than an
            // enum or array value, with -1 again mapped to 0.
            settings.ShaftFrictionSource = System.Math.Max(0, cmbSuyriyRuAuto.SelectedIndex);
            settings.GroutBondSource = System.Math.Max(0, cmbGroutRkAuto.SelectedIndex);
            settings.AdhesionFactor = (double)numGroutAlpha.Value;
            settings.GroutPressureCoefficient = (double)numGroutRho.Value;
            settings.ShaftFrictionCorrelationFactor = (double)numGroutCorr.Value;
            settings.AngularDistortionLimitDenominator = (double)numBurulma.Value;

            // Saving happens before the confirmation is shown, so the settings are written even if
            // the message or language step fails.
            settings.Save();

            var message = Iksa.Core.Services.Dil.C("Kaydedildi");
            var language = DilSecimi();
            // Either language value can trigger the switch. settings.Dil is compared with
            // acilisProgramDili, and DilSecimi() is compared with acilisArayuzDili. When either
            // differs, the interface language is applied now and the notice is added to the
            // message.
            if (settings.Dil != acilisProgramDili || language != acilisArayuzDili)
            {
                OrtakDil.Ayarla(language, true);
                message += "\nDil değişikliği uygulandı.";
            }

            OrtakMesaj.Goster(message, Iksa.Core.Services.Dil.C("BilgiAyarlar"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Setting OK before Close tells a caller of ShowDialog that the settings were saved.
            DialogResult = DialogResult.OK;
            Close();
        }

        void btnIptal_Click(object sender, EventArgs e)
        {
            // Closes without calling Save, so no change made in the form is written.
            Close();
        }

        /// <summary>
        /// The disposing flag is true for an explicit Dispose call. Only then are the managed
        /// components released, and base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released together with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
