/*
 * Turns the settings window's controls into a fresh HesapAyarlari, validates it, and commits it to
 * the project state only when validation passes. UygulaKapanisi carries the window, the plan state
 * and the current settings in three fields that start as null! and must be assigned before Uygula
 * runs. Uygula reads text boxes through ZeminSekmesi.SayiOku, maps check boxes and combo indices
 * to enums, and copies a few values straight from Mevcut. The validation message is shown on the
 * window either way. On success the project, its soil layers and the pile cover are updated and
 * the window closes with OK.
 */
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using KazikTemelleri.Ui.Sekmeler;

namespace KazikTemelleri.Ui;

/// <summary>
/// Kazık planı ayarlarını düzenleyen pencere. Uygula ile seçenekler, PY-çarpanı ayarları ve
/// kazık donatı paspayı doğrulanmış olarak yazılır.
/// </summary>
public sealed partial class AyarlarPenceresi : Form
{
    /// <summary>
    /// Uygula has the (object?, EventArgs?) shape of an event handler, so it can be attached to a
    /// click event once the three fields are filled.
    /// </summary>
    private sealed class UygulaKapanisi
    {
        /// <summary>
        /// Every control read below comes from here, and DialogResult and Close are applied to it
        /// at the end.
        /// </summary>
        public AyarlarPenceresi Pencere = null!;
        /// <summary>
        /// Touched only after validation passes, through the snapshot, the new settings, the soil
        /// layer flags and the pile cover.
        /// </summary>
        public KazikPlanDurumu Durum = null!;
        /// <summary>
        /// Supplies the DeltaOran and KOran values, which no control feeds here, and the fallbacks
        /// for PaftaGrobetonCm and PaftaSuYalitimi.
        /// </summary>
        public HesapAyarlari Mevcut = null!;

        /// <summary>
        /// Every text field falls back to the default after ?? whenever ZeminSekmesi.SayiOku yields null,
        /// so a blank or unparseable entry never blocks applying.
        /// </summary>
        internal void Uygula(object? sender, EventArgs? e)
        {
            // Built from scratch rather than edited in place, so any HesapAyarlari property not
            // assigned below keeps its type's initial value, not the project's current one.
            var ayarlar = new HesapAyarlari { TasarimYonetmeligi = this.Pencere.yonetmelikPaneli.Kimlik };
            ayarlar.KilKaliciOran = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kilKaliciOranKutusu.Text) ?? 0.8;
            ayarlar.RadyePoisson = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.radyePoissonKutusu.Text) ?? 0.2;
            // The box value is divided by 1000 before storing: typing 5 stores 0.005. The fallback
            // is applied before the division, so a blank box stores 0.5 / 1000 = 0.0005.
            ayarlar.KayaZKritM = (KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kayaZKritMKutusu.Text) ?? 0.5) / 1000.0;
            // Same scaling as the line above, with the same 0.0005 result for a blank box.
            ayarlar.KayaUcZM = (KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kayaUcZMKutusu.Text) ?? 0.5) / 1000.0;
            ayarlar.PaspayiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.paspayiCmKutusu.Text) ?? 7.5;
            ayarlar.EnAzNetAralikCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.enAzNetAralikCmKutusu.Text) ?? 4.0;
            // Math.Round rounds halves to even by default, so 6.5 becomes 6 and 7.5 becomes 8
            // before the cast to int.
            ayarlar.EnAzCubukAdedi = (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.enAzCubukAdediKutusu.Text) ?? 6.0);
            ayarlar.DistorsiyonSinirPayda = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.distorsiyonSinirPaydaKutusu.Text) ?? 500.0;
            // Only index 1 selects Lineer. Index 0, any other index and -1 for no selection all
            // give Tam.
            ayarlar.BirlesimKurali = this.Pencere.birlesimKuraliKutusu.SelectedIndex == 1
                ? BirlesimKurali.Lineer
                : BirlesimKurali.Tam;
            ayarlar.TYapiS = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.tYapiSKutusu.Text) ?? 0.0;
            ayarlar.TZeminS = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.tZeminSKutusu.Text) ?? 0.0;
            // Clamping maps -1 (nothing selected) to 0 and any index above 4 to 4 before the cast.
            ayarlar.Ankraj = (AnkrajCozumu)Math.Clamp(this.Pencere.ankrajKutusu.SelectedIndex, 0, 4);
            ayarlar.KancaAzaltmaCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kancaAzaltmaCarpaniKutusu.Text) ?? 0.7;
            ayarlar.BaslikliAzaltmaCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.baslikliAzaltmaCarpaniKutusu.Text) ?? 0.6;
            ayarlar.DuseydeBurulmayiSifirla = this.Pencere.duseydeBurulmayiSifirlaSecenegi.Checked;
            ayarlar.DuseyBurulmaEsigi = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.duseyBurulmaEsigiKutusu.Text) ?? 0.05;
            ayarlar.DistorsiyonOlcuBoyuM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.distorsiyonOlcuBoyuMKutusu.Text) ?? 0.0;
            ayarlar.ZarfDogrusalOlmayanKalibrasyon = this.Pencere.zarfDogrusalOlmayanKalibrasyonSecenegi.Checked;
            // Rounded the same way as EnAzCubukAdedi; a blank box yields 1.
            ayarlar.ZarfKalibrasyonAdedi = (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.zarfKalibrasyonAdediKutusu.Text) ?? 1.0);
            ayarlar.KolonMomentleriniPlagaUygula = this.Pencere.kolonMomentleriniPlagaUygulaSecenegi.Checked;
            ayarlar.RadyeGrupEtkilesimiKvAzalt = this.Pencere.radyeGrupEtkilesimiKvAzaltSecenegi.Checked;
            ayarlar.RadyeUcgenGecisAnahtari = this.Pencere.radyeUcgenGecisAnahtariSecenegi.Checked;
            ayarlar.CiftTemel = this.Pencere.ciftTemelSecenegi.Checked;
            ayarlar.CiftTemelUstKalinlikM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.ciftTemelUstKalinlikMKutusu.Text) ?? 0.0;
            ayarlar.CiftTemelUstTasmaM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.ciftTemelUstTasmaMKutusu.Text) ?? 0.5;
            // A blank or whitespace-only class falls back to SabitBetonSinifi.Xa(); otherwise the
            // text is stored with surrounding spaces trimmed.
            ayarlar.CiftTemelUstBetonSinifi = string.IsNullOrWhiteSpace(this.Pencere.ciftTemelUstBetonSinifiKutusu.Text)
                ? SabitBetonSinifi.Xa()
                : this.Pencere.ciftTemelUstBetonSinifiKutusu.Text.Trim();
            ayarlar.RadyeTabaniSurtunmeOrani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.radyeTabaniSurtunmeOraniKutusu.Text) ?? 0.0;
            ayarlar.RadyeTabanTanDelta = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.radyeTabanTanDeltaKutusu.Text) ?? 0.35;
            ayarlar.KinematikBetaGCiftYonZarf = this.Pencere.kinematikBetaGCiftYonZarfSecenegi.Checked;
            ayarlar.YanYanaEtkilesim = this.Pencere.yanYanaEtkilesimSecenegi.Checked;
            // Checked selects KolonGemisi, unchecked selects StandartPerde.
            ayarlar.CatlamisEiKipi = this.Pencere.catlamisEiKipiSecenegi.Checked
                ? CatlamisEiKipi.KolonGemisi
                : CatlamisEiKipi.StandartPerde;
            ayarlar.RijitlikAzaltmaCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.rijitlikAzaltmaCarpaniKutusu.Text) ?? 1.0;
            // Rounded half-to-even like the other counts; a blank box gives 0.
            ayarlar.IcHalkaAdedi = (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.icHalkaAdediKutusu.Text) ?? 0.0);
            ayarlar.IcHalkaCapiMm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.icHalkaCapiMmKutusu.Text) ?? 0.0;
            // Checked gives Gercek, unchecked gives Kapsamlı.
            ayarlar.BindirmeKipi = this.Pencere.bindirmeKipiSecenegi.Checked ? BindirmeKipi.Gercek : BindirmeKipi.Kapsamlı;
            ayarlar.BindirmeAyniKesitOraniYuzde = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.bindirmeAyniKesitOraniYuzdeKutusu.Text) ?? 100.0;
            ayarlar.BindirmeAlfa1Elle =
                KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.bindirmeAlfa1ElleKutusu.Text) ?? 0.0;
            // Only the lower end is guarded: -1 becomes 0, while larger indices are cast
            // unchanged.
            ayarlar.BindirmeGerilmeDurumu = (BindirmeGerilmeDurumu)Math.Max(0, this.Pencere.bindirmeGerilmeDurumuKutusu.SelectedIndex);
            ayarlar.BindirmeKancali = this.Pencere.bindirmeKancaliSecenegi.Checked;
            ayarlar.DonatiFiyatiTlTon = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.donatiFiyatiTlTonKutusu.Text) ?? 0.0;
            ayarlar.BetonFiyatiTlM3 = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.betonFiyatiTlM3Kutusu.Text) ?? 0.0;
            ayarlar.DelgiFiyatiTlM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.delgiFiyatiTlMKutusu.Text) ?? 0.0;
            ayarlar.StokCubukBoyuM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.stokCubukBoyuMKutusu.Text) ?? 12.0;
            ayarlar.BindirmeCapKati = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.bindirmeCapKatiKutusu.Text) ?? 60.0;
            ayarlar.CelikFireYuzde = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.celikFireYuzdeKutusu.Text) ?? 3.0;
            ayarlar.BetonFireYuzde = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.betonFireYuzdeKutusu.Text) ?? 5.0;
            ayarlar.RingCapiMm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.ringCapiMmKutusu.Text) ?? 16.0;
            ayarlar.RingAraligiM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.ringAraligiMKutusu.Text) ?? 4.0;
            ayarlar.RingBaslangicM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.ringBaslangicMKutusu.Text) ?? 2.0;
            ayarlar.FretSikAraligiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.fretSikAraligiCmKutusu.Text) ?? 10.0;
            ayarlar.FretBasSikBolgeCapKati =
                KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.fretBasSikBolgeCapKatiKutusu.Text) ?? 2.0;
            ayarlar.FretUcSikBolgeM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.fretUcSikBolgeMKutusu.Text) ?? 1.0;
            ayarlar.ZDemiriCapiMm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.zDemiriCapiMmKutusu.Text) ?? 16.0;
            ayarlar.ZDemiriAraligiM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.zDemiriAraligiMKutusu.Text) ?? 5.0;
            ayarlar.ZDemiriBaslangicM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.zDemiriBaslangicMKutusu.Text) ?? 3.0;
            ayarlar.ZDemiriBolgeBasiAdet =
                (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.zDemiriBolgeBasiAdetKutusu.Text) ?? 2.0);
            ayarlar.ZDemiriKolCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.zDemiriKolCmKutusu.Text) ?? 40.0;
            ayarlar.KancaRadyeUstAltiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kancaRadyeUstAltiCmKutusu.Text) ?? 10.0;
            ayarlar.RadyePaspayiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.radyePaspayiCmKutusu.Text) ?? 5.0;
            ayarlar.RadyeUstDonatiCapiMm =
                KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.radyeUstDonatiCapiMmKutusu.Text) ?? 20.0;
            ayarlar.KancaYonu360 = this.Pencere.kancaYonu360Secenegi.Checked;
            ayarlar.PaftaBetonTaramasi = this.Pencere.paftaBetonTaramasiSecenegi.Checked;
            // With no item selected, SelectedItem is null and DesenSecenekleri.Standart is used.
            ayarlar.PaftaBetonDeseni = this.Pencere.paftaBetonDeseniKutusu.SelectedItem?.ToString() ?? DesenSecenekleri.Standart;
            // Read from the control auj; a blank or unparseable entry gives 15.
            ayarlar.PaftaTaramaOlcegi = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.auj.Text) ?? 15.0;
            // kazikAdiOnekKutusu may be null. A null or whitespace prefix falls back to "K".
            ayarlar.KazikAdiOnek = string.IsNullOrWhiteSpace(this.Pencere.kazikAdiOnekKutusu?.Text) ? "K" : this.Pencere.kazikAdiOnekKutusu!.Text.Trim();
            ayarlar.PaftaAkslar = this.Pencere.paftaAkslarSecenegi.Checked;
            ayarlar.PaftaOlculer = this.Pencere.paftaOlculerSecenegi.Checked;
            ayarlar.PaftaBoyunaAcilim = this.Pencere.paftaBoyunaAcilimSecenegi.Checked;
            // Two fallbacks differ from the rest here. If control a is null, the text "7" is
            // parsed. If parsing fails, the current project value is kept instead of a fixed
            // default.
            ayarlar.PaftaGrobetonCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.a?.Text ?? "7") ?? this.Mevcut.PaftaGrobetonCm;
            // A null check box keeps the current project value.
            ayarlar.PaftaSuYalitimi = this.Pencere.paftaSuYalitimiSecenegi?.Checked ?? this.Mevcut.PaftaSuYalitimi;
            // Clamped to 0..2, so -1 from an empty selection becomes 0.
            ayarlar.UcNqYontemi = (UcNqYontemi)Math.Clamp(this.Pencere.ucNqYontemiKutusu.SelectedIndex, 0, 2);
            // Clamped to 0..3 in the same way.
            ayarlar.AlfaYontemi = (AlfaYontemi)Math.Clamp(this.Pencere.alfaYontemiKutusu.SelectedIndex, 0, 3);
            ayarlar.ApiTavanlari = this.Pencere.apiTavanlariSecenegi.Checked;
            ayarlar.SabitFsTavaniKpa = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.sabitFsTavaniKpaKutusu.Text) ?? 100.0;
            ayarlar.SabitQuTavaniKpa = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.sabitQuTavaniKpaKutusu.Text) ?? 15000.0;
            ayarlar.KritikDerinlikCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kritikDerinlikCarpaniKutusu.Text) ?? 0.0;
            ayarlar.TomlinsonForeAlfa = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.tomlinsonForeAlfaKutusu.Text) ?? 0.45;
            ayarlar.DeltaOranFore = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.deltaOranForeKutusu.Text) ?? 1.0;
            ayarlar.BetonBirimAgirligiKnM3 = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.betonBirimAgirligiKnM3Kutusu.Text) ?? 24.0;
            ayarlar.CekmeCeperAzaltma = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.cekmeCeperAzaltmaKutusu.Text) ?? 0.75;
            ayarlar.KisaSoketLDSiniri = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kisaSoketLDSiniriKutusu.Text) ?? 2.0;
            ayarlar.KisaSoketUcCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.SayiOku(this.Pencere.kisaSoketUcCarpaniKutusu.Text) ?? 0.7;
            // No control feeds these five ratios, so they are copied from Mevcut and pass through
            // the rebuild unchanged.
            ayarlar.DeltaOranCelik = this.Mevcut.DeltaOranCelik;
            ayarlar.DeltaOranPrekast = this.Mevcut.DeltaOranPrekast;
            ayarlar.KOranFore = this.Mevcut.KOranFore;
            ayarlar.KOranPrekast = this.Mevcut.KOranPrekast;
            ayarlar.KOranCelik = this.Mevcut.KOranCelik;

            // Dogrula returns a pair: Item1 says whether the settings passed, and Item2 is the
            // message to show.
            var sonuc = ayarlar.Dogrula();
            bool gecerli = sonuc.Item1;
            string ileti = sonuc.Item2;
            // The message is written to Ba before branching, so it is visible on both success and
            // failure.
            this.Pencere.Ba.Text = ileti;
            // On failure nothing else happens: the project keeps its old settings and the window
            // stays open for correction.
            if (gecerli == false) { }
            else
            {
                // Called before any project change, so whatever it records reflects the state from
                // before this apply.
                this.Durum.AnlikGoruntuAl();
                this.Durum.Proje.Ayarlar = ayarlar;
                // Every soil layer receives the same five flags from art through arx, replacing
                // any per-layer values. With no layers the loop does nothing.
                foreach (var tabaka in this.Durum.Proje.Zemin.Tabakalar)
                {
                    tabaka.PyTekrarli = this.Pencere.art.Checked;
                    tabaka.MatlockCevrimsel = this.Pencere.aru.Checked;
                    tabaka.SivilasmisRollins = this.Pencere.arv.Checked;
                    tabaka.KumCevrimsel = this.Pencere.arw.Checked;
                    tabaka.KatiKilCevrimsel = this.Pencere.arx.Checked;
                }
                // Set after Dogrula has already run, so this choice is not covered by validation.
                // Index 1 gives 1; anything else, including no selection, gives 0.
                ayarlar.PCarpaniKaynagi = this.Pencere.pCarpaniKaynagiKutusu.SelectedIndex == 1 ? 1 : 0;
                // Called after the source index is set, so it works with the value chosen in
                // pCarpaniKaynagiKutusu.
                ayarlar.PCarpaniKaynaginiUygula();
                // Keeps the pile reinforcement cover equal to the validated PaspayiCm, so the
                // settings and the pile hold the same value.
                this.Durum.Proje.Kazik.Donati.PaspayiCm = ayarlar.PaspayiCm;
                // DialogResult is set before Close, so a caller waiting on ShowDialog receives OK.
                this.Pencere.DialogResult = DialogResult.OK;
                this.Pencere.Close();
            }
        }
    }
}
