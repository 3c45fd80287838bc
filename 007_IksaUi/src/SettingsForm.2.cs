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
        (DataGridView Grid, string Category)[] C()
        {
            return new[]
            {
                (aqw, "Kazik"),
                (aqx, "Diyafram"),
                (aqy, "Kusak"),
            };
        }

        void A(GlobalSettings settings)
        {
            var diameters = a(settings);
            foreach (var (gridItem, categoryItem) in C())
            {
                var grid = gridItem;
                var category = categoryItem;
                // The columns and rows are cleared first so that filling the grid again does not
                // add duplicate columns or rows.
                grid.Columns.Clear();
                grid.Columns.Add("C", "Çap");
                foreach (var option in apo)
                {
                    var key = option.Key;
                    var label = option.Label;
                    // Only options whose Category matches the grid's category text exactly get a
                    // column. The text must match the strings in C.
                    if (option.Category != category)
                    {
                        continue;
                    }
                    grid.Columns.Add(new DataGridViewCheckBoxColumn
                    {
                        Name = key,
                        HeaderText = label,
                    });
                }

                grid.Rows.Clear();
                foreach (var diameter in apj)
                {
                    var cells = new List<object> { diameter };
                    // This uses the same filter and order as the column loop above, so the
                    // checkbox values line up with the columns after "C".
                    foreach (var rowOption in apo)
                    {
                        var rowKey = rowOption.Key;
                        if (rowOption.Category != category)
                        {
                            continue;
                        }
                        // Every option key must be one of the ten keys in the map from a.
                        // Otherwise the lookup throws KeyNotFoundException.
                        cells.Add(diameters[rowKey].Contains(diameter));
                    }
                    grid.Rows.Add(cells.ToArray());
                }
            }
        }

        static Dictionary<string, List<int>> a(GlobalSettings settings)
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

        void A(object sender, EventArgs e)
        {
            // The stored settings are loaded first so that values this dialog has no control for
            // (bar locks, sheet layout, Plaxis options, the soil library acknowledgement) are
            // copied over unchanged instead of being reset.
            var stored = GlobalSettings.Load();
            var settings = new GlobalSettings
            {
                ModelBelirsizligiGammaSd = (double)ary.Value,
                IctenDestekliDeplasmanSiniriBinde = (double)arz.Value,
                AngularDistortionLimitDenominatorDynamic = (double)asa.Value,
                StrutIsilKuvvetiHesabaKatilsin = asb.Checked,
                StrutSicaklikFarkiC = (double)asc.Value,
                StrutKisitlanmaYuzdesi = (double)asd.Value,
                AnkrajDeneyYukuUstSiniriYuzde = app[System.Math.Max(0, atd.SelectedIndex)],
                AnkrajDeneyEnAzOranYuzde = apq[System.Math.Max(0, atf.SelectedIndex)],
                AnkrajDeneyEnAzAdet = (int)ate.Value,
                AnkrajDeneyTuruSecimi = (AnkrajDeneyTuru)System.Math.Max(0, atb.SelectedIndex),
                AnkrajKokZeminiSecimi = (AnkrajKokZemini)System.Math.Max(0, atc.SelectedIndex),
                YukKombinasyonlariUygulansin = ase.Checked,
                TesadufiCizgiselYukKnM = (double)asf.Value,
                SlsDegiskenEtkiUygulansin = asg.Checked,
                SlsDegiskenEtkiKatsayisi = (double)ash.Value,
                KaldirmaGammaGStb = (double)asj.Value,
                KaldirmaGammaGDst = (double)ask.Value,
                BorulanmaGammaGDst = (double)asl.Value,
                PayandaDayanimiCythyde = asi.Checked,
                YukHucresiSariYuzde = (double)asm.Value,
                YukHucresiKirmiziYuzde = (double)asn.Value,
                AnkrajYukSapmaSariYuzde = (double)aso.Value,
                AnkrajYukSapmaKirmiziYuzde = (double)asp.Value,
                PiyezometreSariYukselmeM = (double)asq.Value,
                PiyezometreKirmiziYukselmeM = (double)asr.Value,
                OrtamAgresifligiSecimi = (ConcreteDes.OrtamAgresifligi)System.Math.Max(0, ass.SelectedIndex),
                UlsGdaCozumuYapilsin = ast.Checked,
                UlsSabitEtkiKatsayisi = (double)asu.Value,
                UlsDegiskenEtkiKatsayisi = (double)asv.Value,
                JetGroutBirimAgirlikKnM3 = (double)asw.Value,
                JetGroutBasincDayanimiKpa = (double)asx.Value,
                JetGroutEtaAzaltma = (double)asy.Value,
                JetGroutDeltaKaymaOrani = (double)asz.Value,
                JetGroutUstZeminKalinligiM = (double)ata.Value,
                KazikNumaralariSurekli = atl.Checked,
                Dil = atg.Checked ? Iksa.Core.Services.ProgramDili.Turkce : Iksa.Core.Services.ProgramDili.English,
                ZeminDesenOlcegi = (double)atm.Value,
                DiyaframPanelGenisligiM = (double)atn.Value,
                PileCoverCm = (double)ato.Value,
                DiaphragmCoverCm = (double)atp.Value,
                CappingBeamCoverCm = (double)atq.Value,
                WalerBeamCoverCm = (double)atr.Value,
                BaslikAsgariKatsayi = (double)ats.Value,
                BaslikAsgariSabitOranKullan = att.Checked,
                BaslikAsgariSabitOranBinde = (double)atu.Value,
                LockBarDiameter = stored.LockBarDiameter,
                LockedBarDiameterMm = stored.LockedBarDiameterMm,
                LockedStirrupDiameterMm = stored.LockedStirrupDiameterMm,
                SoilLibraryWarningAcknowledged = stored.SoilLibraryWarningAcknowledged,
                PaftaDuzeniAcik = stored.PaftaDuzeniAcik,
                PaftaKagidi = stored.PaftaKagidi,
                PlaxisAsamalariUret = stored.PlaxisAsamalariUret,
                PlaxisYorumSatirlariDahil = stored.PlaxisYorumSatirlariDahil,
                PlaxisSurumIndex = stored.PlaxisSurumIndex,
                AnchorSteelSafetyFactor = (double)aqb.Value,
                AnchorPulloutSafetyFactor = (double)aqd.Value,
                AnchorStrandGroutBondStressMpa = (double)aqf.Value,
                ZRotKolUzunluguCm = (double)are.Value,
                ZRotBukmeAcisiDerece = (double)arf.Value,
                AnchorHeadBearingSafetyFactor = (double)aqh.Value,
                StrutBucklingSafetyFactor = (double)aql.Value,
                KaliciIksaKatsayiCarpani = (double)aqk.Value,
                ArchingLimitRatio = (double)aqn.Value,
                SeismicAnchorForceMultiplier = (double)aqp.Value,
                UseOuSurchargeMethodDefault = aqz.Checked,
            };
            // The lists in this map are edited in place below. Nothing assigns them back to
            // settings afterwards.
            var selections = a(settings);

            foreach (var (gridItem, categoryItem) in C())
            {
                var grid = gridItem;
                var category = categoryItem;
                foreach (DataGridViewRow row in grid.Rows)
                {
                    // The "C" cells hold the ints from apj, added when the grid was filled. Any
                    // other value type here makes the cast throw.
                    var diameter = (int)row.Cells["C"].Value;
                    foreach (var option in apo)
                    {
                        var key = option.Key;
                        if (option.Category != category)
                        {
                            continue;
                        }

                        // A cell with no value, or a non-bool value, counts as unchecked.
                        var isChecked = row.Cells[key].Value as bool? ?? false;
                        // The Contains check keeps a diameter from appearing twice. Unchecking
                        // removes it, and removing an absent diameter does nothing.
                        if (isChecked && !selections[key].Contains(diameter))
                        {
                            selections[key].Add(diameter);
                        }
                        else if (!isChecked)
                        {
                            selections[key].Remove(diameter);
                        }
                    }
                }
            }

            // This covers all ten keys, including the Baslik ones that no grid in C edits. Those
            // are only filled and sorted here. An emptied list falls back to every diameter in
            // apj, so no saved list is ever empty, and each is stored in ascending order.
            foreach (var list in selections.Values)
            {
                if (list.Count == 0)
                {
                    list.AddRange(apj);
                }
                list.Sort();
            }
            settings.AutoAnalyzeOnOpen = ara.Checked;
            settings.EtriyeKancaPayiPhi = (double)ard.Value;
            settings.CiftEtriyeDuseyYerlesim = (ConcreteDes.CiftEtriyeYerlesimi)System.Math.Max(0, arb.SelectedIndex);
            settings.CiftEtriyeYatayYerlesim = (ConcreteDes.CiftEtriyeYerlesimi)System.Math.Max(0, arc.SelectedIndex);
            settings.UseEurocode7Da2 = arn.Checked;
            settings.PartialFactorAnchorAction = (double)aro.Value;
            settings.PartialFactorAnchorResistance = (double)arp.Value;
            settings.PartialFactorSteelRupture = (double)arq.Value;
            settings.PartialFactorSectionForce = (double)arr.Value;
            settings.AnkrajSerbetEGpa = (double)atv.Value;
            settings.AnkrajHalatEGpa = (double)atw.Value;
            settings.AnkrajSerbetBirimAgirlikKnM3 = (double)atx.Value;
            settings.AnkrajKokEsdegerEKullan = aty.Checked;
            settings.AnkrajYayindaKokUzamasiDahil = atz.Checked;
            settings.AnkrajKokEtkinBoyOrani = (double)aua.Value;
            settings.ShaftFrictionSource = System.Math.Max(0, ari.SelectedIndex);
            settings.GroutBondSource = System.Math.Max(0, arj.SelectedIndex);
            settings.AdhesionFactor = (double)ark.Value;
            settings.GroutPressureCoefficient = (double)arl.Value;
            settings.ShaftFrictionCorrelationFactor = (double)arm.Value;
            settings.AngularDistortionLimitDenominator = (double)ars.Value;

            // Saving happens before the language is applied, so the new language is already stored
            // if applying it fails.
            settings.Save();

            var message = Iksa.Core.Services.Dil.C("Kaydedildi");
            var language = b();
            // The language is applied when either comparison differs. Otherwise only the saved
            // message is shown.
            if (settings.Dil != apr || language != aps)
            {
                OrtakDil.Ayarla(language, true);
                message += "\nDil değişikliği uygulandı.";
            }

            OrtakMesaj.Goster(message, Iksa.Core.Services.Dil.C("BilgiAyarlar"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            // OK tells the caller that settings were saved. The cancel handler closes without
            // setting it.
            DialogResult = DialogResult.OK;
            Close();
        }

        void a(object sender, EventArgs e)
        {
            // Closing here saves nothing. Edits in the grids and controls are dropped.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // apt is released together with the form.
            if (disposing && apt != null)
            {
                apt.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
