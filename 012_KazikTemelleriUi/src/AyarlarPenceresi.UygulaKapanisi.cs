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
    /// Captures the window, plan state and current settings so the Uygula handler can read them all
    /// when the dialog is confirmed.
    /// </summary>
    private sealed class UygulaKapanisi
    {
        public AyarlarPenceresi Pencere = null!;
        public KazikPlanDurumu Durum = null!;
        public HesapAyarlari Mevcut = null!;

        /// <summary>
        /// Every text field falls back to the default after ?? whenever ZeminSekmesi.a yields null,
        /// so a blank or unparseable entry never blocks applying.
        /// </summary>
        internal void Uygula(object? sender, EventArgs? e)
        {
            var ayarlar = new HesapAyarlari { TasarimYonetmeligi = this.Pencere.anw.Kimlik };
            ayarlar.KilKaliciOran = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.apd.Text) ?? 0.8;
            ayarlar.RadyePoisson = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.apf.Text) ?? 0.2;
            // The entry is divided by 1000 before storing. A blank field gives the default 0.5,
            // which is stored as 0.0005.
            ayarlar.KayaZKritM = (KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aph.Text) ?? 0.5) / 1000.0;
            ayarlar.KayaUcZM = (KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.apj.Text) ?? 0.5) / 1000.0;
            ayarlar.PaspayiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.arh.Text) ?? 7.5;
            ayarlar.EnAzNetAralikCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.arj.Text) ?? 4.0;
            // Math.Round rounds half to even, so 6.5 becomes 6 and 7.5 becomes 8.
            ayarlar.EnAzCubukAdedi = (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.arq.Text) ?? 6.0);
            ayarlar.DistorsiyonSinirPayda = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.apm.Text) ?? 500.0;
            // Only index 1 selects Lineer. Any other index, including -1 when nothing is selected,
            // gives Tam.
            ayarlar.BirlesimKurali = this.Pencere.apq.SelectedIndex == 1
                ? BirlesimKurali.Lineer
                : BirlesimKurali.Tam;
            ayarlar.TYapiS = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aps.Text) ?? 0.0;
            ayarlar.TZeminS = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.apu.Text) ?? 0.0;
            // The clamp keeps the cast inside 0..4, so an empty selection (-1) maps to the first
            // value.
            ayarlar.Ankraj = (AnkrajCozumu)Math.Clamp(this.Pencere.apy.SelectedIndex, 0, 4);
            ayarlar.KancaAzaltmaCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aqa.Text) ?? 0.7;
            ayarlar.BaslikliAzaltmaCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aqc.Text) ?? 0.6;
            ayarlar.DuseydeBurulmayiSifirla = this.Pencere.aqf.Checked;
            ayarlar.DuseyBurulmaEsigi = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aqh.Text) ?? 0.05;
            ayarlar.DistorsiyonOlcuBoyuM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aql.Text) ?? 0.0;
            ayarlar.ZarfDogrusalOlmayanKalibrasyon = this.Pencere.aqm.Checked;
            ayarlar.ZarfKalibrasyonAdedi = (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aqo.Text) ?? 1.0);
            ayarlar.KolonMomentleriniPlagaUygula = this.Pencere.aqr.Checked;
            ayarlar.RadyeGrupEtkilesimiKvAzalt = this.Pencere.aqs.Checked;
            ayarlar.RadyeUcgenGecisAnahtari = this.Pencere.aqt.Checked;
            ayarlar.CiftTemel = this.Pencere.aqu.Checked;
            ayarlar.CiftTemelUstKalinlikM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aqw.Text) ?? 0.0;
            ayarlar.CiftTemelUstTasmaM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aqx.Text) ?? 0.5;
            ayarlar.CiftTemelUstBetonSinifi = string.IsNullOrWhiteSpace(this.Pencere.aqz.Text)
                ? SabitBetonSinifi.Xa()
                : this.Pencere.aqz.Text.Trim();
            ayarlar.RadyeTabaniSurtunmeOrani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.arb.Text) ?? 0.0;
            ayarlar.RadyeTabanTanDelta = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.ard.Text) ?? 0.35;
            ayarlar.KinematikBetaGCiftYonZarf = this.Pencere.asb.Checked;
            ayarlar.YanYanaEtkilesim = this.Pencere.arz.Checked;
            ayarlar.CatlamisEiKipi = this.Pencere.asa.Checked
                ? CatlamisEiKipi.KolonGemisi
                : CatlamisEiKipi.StandartPerde;
            ayarlar.RijitlikAzaltmaCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.arm.Text) ?? 1.0;
            ayarlar.IcHalkaAdedi = (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aro.Text) ?? 0.0);
            ayarlar.IcHalkaCapiMm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.arp.Text) ?? 0.0;
            ayarlar.BindirmeKipi = this.Pencere.aso.Checked ? BindirmeKipi.Gercek : BindirmeKipi.Kapsamlı;
            ayarlar.BindirmeAyniKesitOraniYuzde = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.asq.Text) ?? 100.0;
            ayarlar.BindirmeAlfa1Elle =
                KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.ass.Text) ?? 0.0;
            // A missing selection (-1) is raised to 0. Only the lower bound is enforced.
            ayarlar.BindirmeGerilmeDurumu = (BindirmeGerilmeDurumu)Math.Max(0, this.Pencere.asu.SelectedIndex);
            ayarlar.BindirmeKancali = this.Pencere.asv.Checked;
            ayarlar.DonatiFiyatiTlTon = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.asf.Text) ?? 0.0;
            ayarlar.BetonFiyatiTlM3 = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.ash.Text) ?? 0.0;
            ayarlar.DelgiFiyatiTlM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.asj.Text) ?? 0.0;
            ayarlar.StokCubukBoyuM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.asl.Text) ?? 12.0;
            ayarlar.BindirmeCapKati = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.asn.Text) ?? 60.0;
            ayarlar.CelikFireYuzde = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.asx.Text) ?? 3.0;
            ayarlar.BetonFireYuzde = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.asz.Text) ?? 5.0;
            ayarlar.RingCapiMm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atb.Text) ?? 16.0;
            ayarlar.RingAraligiM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atd.Text) ?? 4.0;
            ayarlar.RingBaslangicM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atf.Text) ?? 2.0;
            ayarlar.FretSikAraligiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.ath.Text) ?? 10.0;
            ayarlar.FretBasSikBolgeCapKati =
                KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atj.Text) ?? 2.0;
            ayarlar.FretUcSikBolgeM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atl.Text) ?? 1.0;
            ayarlar.ZDemiriCapiMm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atn.Text) ?? 16.0;
            ayarlar.ZDemiriAraligiM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atp.Text) ?? 5.0;
            ayarlar.ZDemiriBaslangicM = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atr.Text) ?? 3.0;
            ayarlar.ZDemiriBolgeBasiAdet =
                (int)Math.Round(KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.att.Text) ?? 2.0);
            ayarlar.ZDemiriKolCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atv.Text) ?? 40.0;
            ayarlar.KancaRadyeUstAltiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.atz.Text) ?? 10.0;
            ayarlar.RadyePaspayiCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aub.Text) ?? 5.0;
            ayarlar.RadyeUstDonatiCapiMm =
                KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aud.Text) ?? 20.0;
            ayarlar.KancaYonu360 = this.Pencere.aue.Checked;
            ayarlar.PaftaBetonTaramasi = this.Pencere.auf.Checked;
            ayarlar.PaftaBetonDeseni = this.Pencere.auh.SelectedItem?.ToString() ?? DesenSecenekleri.Standart;
            ayarlar.PaftaTaramaOlcegi = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.auj.Text) ?? 15.0;
            // anu may be null. A null or whitespace prefix falls back to "K".
            ayarlar.KazikAdiOnek = string.IsNullOrWhiteSpace(this.Pencere.anu?.Text) ? "K" : this.Pencere.anu!.Text.Trim();
            ayarlar.PaftaAkslar = this.Pencere.auk.Checked;
            ayarlar.PaftaOlculer = this.Pencere.aul.Checked;
            ayarlar.PaftaBoyunaAcilim = this.Pencere.aum.Checked;
            // When control a is absent, the literal "7" is parsed instead. Only an unparseable
            // entry keeps the current value.
            ayarlar.PaftaGrobetonCm = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.a?.Text ?? "7") ?? this.Mevcut.PaftaGrobetonCm;
            // An absent checkbox keeps the current setting instead of turning it off.
            ayarlar.PaftaSuYalitimi = this.Pencere.anv?.Checked ?? this.Mevcut.PaftaSuYalitimi;
            ayarlar.UcNqYontemi = (UcNqYontemi)Math.Clamp(this.Pencere.aoe.SelectedIndex, 0, 2);
            ayarlar.AlfaYontemi = (AlfaYontemi)Math.Clamp(this.Pencere.aon.SelectedIndex, 0, 3);
            ayarlar.ApiTavanlari = this.Pencere.aoh.Checked;
            ayarlar.SabitFsTavaniKpa = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aoj.Text) ?? 100.0;
            ayarlar.SabitQuTavaniKpa = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aol.Text) ?? 15000.0;
            ayarlar.KritikDerinlikCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aog.Text) ?? 0.0;
            ayarlar.TomlinsonForeAlfa = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aop.Text) ?? 0.45;
            ayarlar.DeltaOranFore = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aor.Text) ?? 1.0;
            ayarlar.BetonBirimAgirligiKnM3 = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aot.Text) ?? 24.0;
            ayarlar.CekmeCeperAzaltma = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aov.Text) ?? 0.75;
            ayarlar.KisaSoketLDSiniri = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aox.Text) ?? 2.0;
            ayarlar.KisaSoketUcCarpani = KazikTemelleri.Ui.Sekmeler.ZeminSekmesi.a(this.Pencere.aoz.Text) ?? 0.7;
            // These ratios have no field in this dialog. They are copied from the current settings
            // so applying does not reset them.
            ayarlar.DeltaOranCelik = this.Mevcut.DeltaOranCelik;
            ayarlar.DeltaOranPrekast = this.Mevcut.DeltaOranPrekast;
            ayarlar.KOranFore = this.Mevcut.KOranFore;
            ayarlar.KOranPrekast = this.Mevcut.KOranPrekast;
            ayarlar.KOranCelik = this.Mevcut.KOranCelik;

            // Validation runs before anything touches the project. Its message is shown whether or
            // not it passes.
            var sonuc = ayarlar.Dogrula();
            bool gecerli = sonuc.Item1;
            string ileti = sonuc.Item2;
            this.Pencere.Ba.Text = ileti;
            // On failure the dialog stays open and the project keeps its old settings.
            if (gecerli == false) { }
            else
            {
                // The snapshot is taken before Ayarlar is replaced, so it holds the previous
                // settings.
                this.Durum.AnlikGoruntuAl();
                this.Durum.Proje.Ayarlar = ayarlar;
                // The same five flags are written to every layer, overwriting any per-layer
                // values. An empty layer list changes nothing.
                foreach (var tabaka in this.Durum.Proje.Zemin.Tabakalar)
                {
                    tabaka.PyTekrarli = this.Pencere.art.Checked;
                    tabaka.MatlockCevrimsel = this.Pencere.aru.Checked;
                    tabaka.SivilasmisRollins = this.Pencere.arv.Checked;
                    tabaka.KumCevrimsel = this.Pencere.arw.Checked;
                    tabaka.KatiKilCevrimsel = this.Pencere.arx.Checked;
                }
                // ayarlar is already the project's settings object, so this change and the call
                // below act on what the project holds. Any index other than 1 gives 0.
                ayarlar.PCarpaniKaynagi = this.Pencere.ary.SelectedIndex == 1 ? 1 : 0;
                ayarlar.PCarpaniKaynaginiUygula();
                // Keeps the pile reinforcement cover equal to the validated setting.
                this.Durum.Proje.Kazik.Donati.PaspayiCm = ayarlar.PaspayiCm;
                // DialogResult is set before Close so the caller sees OK.
                this.Pencere.DialogResult = DialogResult.OK;
                this.Pencere.Close();
            }
        }
    }
}
