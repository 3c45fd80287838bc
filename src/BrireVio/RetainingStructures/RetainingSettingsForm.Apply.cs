/*
 * Writes the settings form's control state back into the shared _settings object, one property per
 * statement, bounding most numbers to a range or floor so out-of-range input becomes the nearest
 * limit. Combo-box indexes are clamped and cast to enum values. Keyed values come through V, C and
 * T, with the property's current value passed as the second argument. The bar-diameter grids are
 * flattened into a string map keyed by grid type and column name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures
{
    public sealed partial class RetainingSettingsForm : Form
    {
        private void Apply()
        {
            // The design code is copied only when the selector exists; otherwise the stored design
            // code is left as it was.
            if (_yonetmelik != null) _settings.TasarimYonetmeligi = _yonetmelik.SeciliKimlik;
            _settings.GammaWater = Math.Max(0.1, V("gw", _settings.GammaWater));
            // SelectedIndex is -1 when nothing is selected. Clamping turns that into 0, the first
            // enum value, and an index above 3 becomes 3.
            _settings.MinimumYanalMod = (RetainingMinimumYanalMod)Math.Clamp(_cmbMinYanal.SelectedIndex, 0, 3);
            // The K bound is delegated to RetainingMinimumYanal.KSinirla instead of an inline
            // clamp.
            _settings.MinimumYanalK = RetainingMinimumYanal.KSinirla(V("minK", _settings.MinimumYanalK));
            _settings.MinimumYanalGamaEs = Math.Clamp(V("minG", _settings.MinimumYanalGamaEs), 0, 2);
            _settings.MinimumLateralPressure = Math.Max(0, V("min", _settings.MinimumLateralPressure));
            _settings.MinimumBasincCatlakBolgesinde = C("minCatlak", _settings.MinimumBasincCatlakBolgesinde);
            _settings.GridStep = Math.Max(0.01, V("grid", _settings.GridStep));
            _settings.Tablo167_R15 = Math.Clamp(V("t167a", _settings.Tablo167_R15), 0, 1000);
            _settings.Tablo167_R20 = Math.Clamp(V("t167b", _settings.Tablo167_R20), 0, 1000);
            _settings.AtaletKhWDahil = C("khW", _settings.AtaletKhWDahil);
            _settings.TensionCrackEnabled = C("crack", _settings.TensionCrackEnabled);
            _settings.FillTensionCrackWithWater = C("water", _settings.FillTensionCrackWithWater);
            _settings.CizgiselEsdegerGenislik = Math.Clamp(V("cizW", _settings.CizgiselEsdegerGenislik), 0.05, 2);
            _settings.TekilEtkiUzunlugu = Math.Clamp(V("tekL", _settings.TekilEtkiUzunlugu), 0.2, 20);
            // The deviation partial factor has a floor of 1.3, while the neighbouring resistance
            // factors are floored at 1. An entry of 1.2 is stored as 1.3.
            _settings.GammaRDev = Math.Max(1.3, V("dev", _settings.GammaRDev));
            _settings.GammaRSliding = Math.Max(1, V("slide", _settings.GammaRSliding));
            _settings.GammaRDevStatic = Math.Max(1, V("devSt", _settings.GammaRDevStatic));
            _settings.GammaRSlidingStatic = Math.Max(1, V("slideSt", _settings.GammaRSlidingStatic));
            _settings.GammaRPassive = Math.Max(1, V("pass", _settings.GammaRPassive));
            _settings.TabanAdhezyonOrani = Math.Clamp(V("adh", _settings.TabanAdhezyonOrani), 0, 1);
            _settings.GammaRBearing = Math.Max(1, V("bear", _settings.GammaRBearing));
            _settings.DrenajBorusuVar = C("drBoru", _settings.DrenajBorusuVar);
            _settings.DrenajBorusuCapMm = Math.Clamp(V("drCap", _settings.DrenajBorusuCapMm), 50, 600);
            _settings.DrenajBorusuKotu = Math.Clamp(V("drKot", _settings.DrenajBorusuKotu), 0, 2);
            _settings.BarbakanVar = C("bbVar", _settings.BarbakanVar);
            _settings.BarbakanCapMm = Math.Clamp(V("bbCap", _settings.BarbakanCapMm), 30, 300);
            _settings.BarbakanYatayAralik = Math.Clamp(V("bbYat", _settings.BarbakanYatayAralik), 0.3, 10);
            _settings.BarbakanDuseyAralik = Math.Clamp(V("bbDus", _settings.BarbakanDuseyAralik), 0.3, 10);
            _settings.BarbakanIlkSiraKotu = Math.Clamp(V("bbIlk", _settings.BarbakanIlkSiraKotu), 0.05, 5);
            _settings.BarbakanSasirtmali = C("bbSas", _settings.BarbakanSasirtmali);
            _settings.BarbakanFiltre = T("bbFil", _settings.BarbakanFiltre);
            _settings.DonatiBindirmePayi = Math.Clamp(V("mtBind", _settings.DonatiBindirmePayi), 1, 1.5);
            _settings.GrobetonKalinligi = Math.Clamp(V("mtGro", _settings.GrobetonKalinligi), 0, 0.5);
            _settings.DonatiAralik5Kati = C("aralik5", _settings.DonatiAralik5Kati);
            _settings.DusayBindirmeTekil = C("bindTekil", _settings.DusayBindirmeTekil);
            _settings.BindirmeYatayDonatiSiklastir = C("bindSik", _settings.BindirmeYatayDonatiSiklastir);
            _settings.KancaIndirimi = Math.Clamp(V("kancaInd", _settings.KancaIndirimi), 0.5, 1);
            _settings.SarimIndirimi = Math.Clamp(V("sarimInd", _settings.SarimIndirimi), 0.7, 1);
            // Adding 1 maps combo indexes 0..2 to step counts 1..3. An empty selection (-1) gives
            // 0, which the clamp raises to 1.
            _settings.YatayKademeSayisi = Math.Clamp(cmbYatayKademe.SelectedIndex + 1, 1, 3);
            _settings.DinamikEkDagilim = (RetainingDinamikDagilim)Math.Clamp(cmbDinamikDagilim.SelectedIndex, 0, 2);
            // Only a lower bound applies here, so -1 becomes 0 and any higher index is stored
            // unchanged.
            _settings.GovdeDerziYuzeyi = Math.Max(0, cmbDerzYuzey.SelectedIndex);
            // Math.Round uses round-half-to-even by default, so 12.5 becomes 12 and 12.6 becomes
            // 13. A diameter of 40 is then clamped to 32 before the cast to int.
            _settings.DerzBagCapMm = (int)Math.Clamp(Math.Round(V("derzCap", _settings.DerzBagCapMm)), 8, 32);
            _settings.GovdeKilitVar = C("kilitVar", _settings.GovdeKilitVar);
            _settings.KuyuTemelDepremAnalizi = C("kuyuDeprem", _settings.KuyuTemelDepremAnalizi);
            _settings.GovdeKilitGenislikM = Math.Clamp(V("kilitB", _settings.GovdeKilitGenislikM), 0, 2);
            _settings.GovdeKilitDerinlikM = Math.Clamp(V("kilitD", _settings.GovdeKilitDerinlikM), 0, 2);
            _settings.GovdeDokumAraligiM = Math.Clamp(V("dokumAralik", _settings.GovdeDokumAraligiM), 0, 30);
            _settings.GovdeCirozu = C("cirozGovde", _settings.GovdeCirozu);
            _settings.CirozAdetM2 = V("cirozAdet", _settings.CirozAdetM2);
            // Rounded to the nearest integer with no range applied. Half-to-even means 9.5 becomes
            // 10 and 10.5 also becomes 10.
            _settings.CirozCapMm = (int)Math.Round(V("cirozCap", _settings.CirozCapMm));
            _settings.DosemeCirozu = C("cirozDoseme", _settings.DosemeCirozu);
            _settings.TemelCirozu = C("cirozTemel", _settings.TemelCirozu);
            _settings.SehpaVar = C("sehpaVar", _settings.SehpaVar);
            // Here the cast happens before the clamp, which gives the same integer result as
            // clamping first. For example, 35.4 rounds to 35 and is clamped to 32.
            _settings.SehpaCapMm = Math.Clamp((int)Math.Round(V("sehpaCap", _settings.SehpaCapMm)), 8, 32);
            _settings.SehpaAdetM2 = Math.Clamp(V("sehpaAdet", _settings.SehpaAdetM2), 0.5, 6);
            _settings.DonatiTicariBoyM = Math.Clamp(V("mtStok", _settings.DonatiTicariBoyM), 3, 24);
            _settings.DilatasyonAraligiM = Math.Clamp(V("mtDilat", _settings.DilatasyonAraligiM), 3, 30);
            // The flag travels through a numeric value. The current flag is passed as 1 or 0, and
            // any result of 0.5 or more reads as true, so 0.4 gives false.
            _settings.YatayBindirme40Fi = V("mtBind40", _settings.YatayBindirme40Fi != false ? 1 : 0) >= 0.5;
            _settings.ParaBirimi = T("pb", _settings.ParaBirimi);
            _settings.FiyatBetonM3 = Math.Max(0, V("fBeton", _settings.FiyatBetonM3));
            _settings.FiyatDonatiTon = Math.Max(0, V("fDonati", _settings.FiyatDonatiTon));
            _settings.FiyatKalipM2 = Math.Max(0, V("fKalip", _settings.FiyatKalipM2));
            _settings.FiyatTasM3 = Math.Max(0, V("fTas", _settings.FiyatTasM3));
            _settings.FiyatImalatM3 = Math.Max(0, V("fImalat", _settings.FiyatImalatM3));
            _settings.IncludePassiveResistance = C("passive", _settings.IncludePassiveResistance);
            _settings.BurunUstuZeminDahil = C("burunZemin", _settings.BurunUstuZeminDahil);
            _settings.DevrilmedePasifKatilsin = C("devPasif", _settings.DevrilmedePasifKatilsin);
            _settings.TasimaYontemi = (RetainingTasimaYontemi)Math.Clamp(_cmbYontem.SelectedIndex, 0, 2);
            // Only index 1 sets the flag; index 0 or no selection leaves it false.
            _settings.NgammaYontemeGore = _cmbNgama.SelectedIndex == 1;
            _settings.AdezyonOrani = Math.Clamp(V("adez", _settings.AdezyonOrani), 0, 1);
            _settings.HansenAlfaQ = Math.Clamp(V("hAq", _settings.HansenAlfaQ), 1, 5);
            _settings.HansenAlfaGama = Math.Clamp(V("hAg", _settings.HansenAlfaGama), 1, 5);
            _settings.BearingMaxDfOverB = Math.Clamp(V("dfb", _settings.BearingMaxDfOverB), 0, 3);
            _settings.UseBearingDepthFactors = C("depthF", _settings.UseBearingDepthFactors);
            _settings.TasimaEgimFaktorleri = C("egimF", _settings.TasimaEgimFaktorleri);
            _settings.BearingWaterDepthEffect = C("suDer", _settings.BearingWaterDepthEffect);
            _settings.GovdeTasarimiK0 = C("k0Govde", _settings.GovdeTasarimiK0);
            _settings.BetonarmeKhWDahil = C("khWBa", _settings.BetonarmeKhWDahil);
            _settings.BetonarmeKombinasyonGQE = C("kombGQE", _settings.BetonarmeKombinasyonGQE);
            _settings.DrenajsizKesitMinimumBasinc = C("k0Drenajsiz", _settings.DrenajsizKesitMinimumBasinc);
            _settings.TasimaNetKontrol = C("net", _settings.TasimaNetKontrol);
            _settings.AltTabakaKontrolu = C("altTab", _settings.AltTabakaKontrolu);
            _settings.AltTabakaYayilma = Math.Clamp(V("alty", _settings.AltTabakaYayilma), 1, 4);
            _settings.TasimaEgiklikStatikYuklerle = C("egStatik", _settings.TasimaEgiklikStatikYuklerle);
            _settings.ItkiDuseyBileseniTasta = C("itkiDusey", _settings.ItkiDuseyBileseniTasta);
            _settings.DepremEksantrisiteSiniri = (RetainingEksantrisiteSiniri)Math.Clamp(_cmbEks.SelectedIndex, 0, 2);
            _settings.TabanArayuzu = (RetainingTabanArayuzu)Math.Clamp(_cmbArayuz.SelectedIndex, 0, 4);
            _settings.TabanArayuzuTanDeltaOzel = Math.Clamp(V("tdOzel", _settings.TabanArayuzuTanDeltaOzel), 0.5, 1);
            _settings.StoneUnitWeight = Math.Max(0.1, V("stone", _settings.StoneUnitWeight));
            _settings.YigmaBasincDayanimi = Math.Max(1, V("yigmaFd", _settings.YigmaBasincDayanimi));
            _settings.BasamakZeminiTasta = C("basTas", _settings.BasamakZeminiTasta);
            _settings.ConcreteUnitWeight = Math.Max(0.1, V("conc", _settings.ConcreteUnitWeight));
            // The second argument is the current EtkinAnkrajDelgiCapiM value, and the result is
            // bounded to 0.05–0.6 before it is stored in AnkrajDelgiCapiM.
            _settings.AnkrajDelgiCapiM = Math.Clamp(V("ankD", _settings.EtkinAnkrajDelgiCapiM), 0.05, 0.6);
            _settings.TasAnkrajGammaCelik = Math.Clamp(V("tasAnkGs", _settings.TasAnkrajGammaCelik), 1, 3);
            _settings.TasAnkrajGammaAderans = Math.Clamp(V("tasAnkGa", _settings.TasAnkrajGammaAderans), 1, 5);
            _settings.TasAnkrajKranzGs = Math.Clamp(V("tasAnkKranz", _settings.TasAnkrajKranzGs), 1, 5);
            _settings.TasHarcBagDayanimiKpa = Math.Clamp(V("tasAnkTau", _settings.TasHarcBagDayanimiKpa), 0, 10000);
            // With no grids, DonatiCapIzinleri keeps its previous map instead of being replaced by
            // an empty one.
            if (_capIzgaralari.Count > 0)
            {
                // Keys are compared ordinally, so two keys that differ only in case are stored as
                // separate entries.
                var izinMap = new Dictionary<string, string>(StringComparer.Ordinal);
                foreach ((string tipi, DataGridView izgara) in _capIzgaralari)
                {
                    // EndEdit commits a cell still in edit mode, so a checkbox ticked just before
                    // Apply is visible in Cells[c].Value. Without it, that last click could be
                    // missed.
                    izgara.EndEdit();
                    // Column 0 is skipped. Every later column produces one map entry, even when
                    // none of its boxes are ticked.
                    for (int c = 1; c < izgara.Columns.Count; c++)
                    {
                        var sec = new List<int>();
                        foreach (DataGridViewRow satir in izgara.Rows)
                        {
                            // Rows whose Tag is not a boxed int carry no diameter and are ignored.
                            if (satir.Tag is not int cap) continue;
                            // A cell counts only when its Value is a bool equal to true; null or
                            // false values are skipped.
                            if (satir.Cells[c].Value is bool b && b) sec.Add(cap);
                        }
                        // The key joins the grid type and column name with a bar, and the value
                        // lists the ticked diameters in row order, formatted invariantly. If rows
                        // tagged 12 and 16 are ticked in column "A" of type "T", the entry is
                        // "T|A" → "12,16". Grids that share a type and column name overwrite each
                        // other, with the last grid winning.
                        izinMap[tipi + "|" + izgara.Columns[c].Name] = string.Join(",", sec.Select(x => x.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                // The whole map is replaced, so diameter permissions for grids not shown on the
                // form are dropped from the settings.
                _settings.DonatiCapIzinleri = izinMap;
            }
            _settings.GabionVarsayilanGenislik = Math.Clamp(V("gabB", _settings.GabionVarsayilanGenislik), 0.3, 3);
            _settings.GabionVarsayilanYukseklik = Math.Clamp(V("gabH", _settings.GabionVarsayilanYukseklik), 0.3, 2);
            _settings.GabionVarsayilanUzunluk = Math.Clamp(V("gabA", _settings.GabionVarsayilanUzunluk), 0.3, 5);
            _settings.BasamakZeminiGabionda = C("basGab", _settings.BasamakZeminiGabionda);
            _settings.GabionTasGama = Math.Max(0.1, V("gabGt", _settings.GabionTasGama));
            // The void ratio is held between 0.1 and 0.35, so 0.5 is stored as 0.35.
            _settings.GabionBoslukOrani = Math.Clamp(V("gabN", _settings.GabionBoslukOrani), 0.1, 0.35);
            _settings.ReinforcedFillUnitWeight = Math.Max(0.1, V("mse", _settings.ReinforcedFillUnitWeight));
            _settings.MseDolguPhi = Math.Clamp(V("msePhi", _settings.MseDolguPhi), 15, 45);
            _settings.MseGammaSiyrilma = Math.Clamp(V("mseGs", _settings.MseGammaSiyrilma), 1, 3);
            // The static global factor of safety cannot drop below 1.5; an entry of 1.3 is stored
            // as 1.5.
            _settings.GlobalFsStatic = Math.Max(1.5, V("gfs", _settings.GlobalFsStatic));
            // The seismic counterpart has a lower floor of 1.1.
            _settings.GlobalFsSeismic = Math.Max(1.1, V("gfd", _settings.GlobalFsSeismic));
            _settings.GomuluYukToptanGocmede = C("gomulu", _settings.GomuluYukToptanGocmede);
            // Only index 1 turns the flag on; any other index, including no selection, leaves it
            // off.
            _settings.ToptanGocmeTbdyYonetir = _cmbTgYonetir.SelectedIndex == 1;
            // Index 1 stores "Normal", and every other index, including -1, stores "Duvar".
            _settings.ToptanGocmeYogunlugu = _cmbTgYogunluk.SelectedIndex == 1 ? "Normal" : "Duvar";
            _settings.ToptanGocmeKamaAltiniOyma = C("tgKama", _settings.ToptanGocmeKamaAltiniOyma);
        }

        /// <summary>
        /// The Load handler has an empty body, so loading the form does no work here.
        /// </summary>
        private void RetainingSettingsForm_Load(object? sender, EventArgs e)
        {
        }
    }
}
