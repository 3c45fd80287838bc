using System.Linq;
using ahl;
using QuadeLin.Ortak;
using KazikTemelleri.Cizim;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui;

public sealed partial class AyarlarPenceresi : System.Windows.Forms.Form
{
    public AyarlarPenceresi(KazikPlanDurumu durum)
    {
        A();
        var ayarlar = durum.Proje.Ayarlar;
        ((System.Windows.Forms.Control)apd).Text = ayarlar.KilKaliciOran.ToString(akr.ai());
        ((System.Windows.Forms.Control)apf).Text = ayarlar.RadyePoisson.ToString(akr.ai());
        ((System.Windows.Forms.Control)aph).Text = (ayarlar.KayaZKritM * 1000).ToString(akr.ai());
        ((System.Windows.Forms.Control)apj).Text = (ayarlar.KayaUcZM * 1000).ToString(akr.ai());
        ((System.Windows.Forms.Control)arh).Text = ayarlar.PaspayiCm.ToString(akr.ai());
        ((System.Windows.Forms.Control)arj).Text = ayarlar.EnAzNetAralikCm.ToString(akr.ai());
        ((System.Windows.Forms.Control)arq).Text = ayarlar.EnAzCubukAdedi.ToString();
        ((System.Windows.Forms.Control)apm).Text = ayarlar.DistorsiyonSinirPayda.ToString(akr.ai());
        ((System.Windows.Forms.ListControl)apq).SelectedIndex
            = ayarlar.BirlesimKurali == BirlesimKurali.Zarfsiz ? 1 : 0;
        ((System.Windows.Forms.ListControl)apy).SelectedIndex = (int)ayarlar.Ankraj;
        ((System.Windows.Forms.Control)aqa).Text = ayarlar.KancaAzaltmaCarpani.ToString(akr.av());
        ((System.Windows.Forms.Control)aqc).Text = ayarlar.BaslikliAzaltmaCarpani.ToString(akr.av());
        aqf.Checked = ayarlar.DuseydeBurulmayiSifirla;
        ((System.Windows.Forms.Control)aqh).Text = ayarlar.DuseyBurulmaEsigi.ToString(akr.av());
        ((System.Windows.Forms.Control)aql).Text = ayarlar.DistorsiyonOlcuBoyuM.ToString(akr.ai());
        ((System.Windows.Forms.ListControl)aoe).SelectedIndex = System.Math.Clamp((int)ayarlar.UcNqYontemi, 0, 2);
        ((System.Windows.Forms.ListControl)aon).SelectedIndex = System.Math.Clamp((int)ayarlar.AlfaYontemi, 0, 3);
        aoh.Checked = ayarlar.ApiTavanlari;
        ((System.Windows.Forms.Control)aoj).Text = ayarlar.SabitFsTavaniKpa.ToString(akr.BM());
        ((System.Windows.Forms.Control)aol).Text = ayarlar.SabitQuTavaniKpa.ToString(akr.Bq());
        ((System.Windows.Forms.Control)aog).Text = ayarlar.KritikDerinlikCarpani > 1e-9
            ? ayarlar.KritikDerinlikCarpani.ToString(akr.BM()) : akr.bf();
        ((System.Windows.Forms.Control)aop).Text = ayarlar.TomlinsonForeAlfa.ToString(akr.av());
        ((System.Windows.Forms.Control)aor).Text = ayarlar.DeltaOranFore.ToString(akr.av());
        ((System.Windows.Forms.Control)aot).Text = ayarlar.BetonBirimAgirligiKnM3.ToString(akr.BM());
        ((System.Windows.Forms.Control)aov).Text = ayarlar.CekmeCeperAzaltma.ToString(akr.av());
        ((System.Windows.Forms.Control)aox).Text = ayarlar.KisaSoketLDSiniri.ToString(akr.BM());
        ((System.Windows.Forms.Control)aoz).Text = ayarlar.KisaSoketUcCarpani.ToString(akr.av());
        aqm.Checked = ayarlar.ZarfDogrusalOlmayanKalibrasyon;
        ((System.Windows.Forms.Control)aqo).Text = ayarlar.ZarfKalibrasyonAdedi.ToString(akr.Bq());
        aqr.Checked = ayarlar.KolonMomentleriniPlagaUygula;
        aqs.Checked = ayarlar.RadyeGrupEtkilesimiKvAzalt;
        aqt.Checked = ayarlar.RadyeUcgenGecisAnahtari;
        ((System.Windows.Forms.Control)arb).Text = ayarlar.RadyeTabaniSurtunmeOrani.ToString(akr.av());
        aqu.Checked = ayarlar.CiftTemel;
        ((System.Windows.Forms.Control)aqw).Text = ayarlar.CiftTemelUstKalinlikM.ToString(akr.ai());
        ((System.Windows.Forms.Control)aqx).Text = ayarlar.CiftTemelUstTasmaM.ToString(akr.ai());
        ((System.Windows.Forms.Control)aqz).Text = ayarlar.CiftTemelUstBetonSinifi;
        ((System.Windows.Forms.Control)ard).Text = ayarlar.RadyeTabanTanDelta.ToString(akr.av());
        ((System.Windows.Forms.Control)aps).Text = ayarlar.TYapiS > 1e-9
            ? ayarlar.TYapiS.ToString(akr.Bi()) : akr.bf();
        ((System.Windows.Forms.Control)apu).Text = ayarlar.TZeminS > 1e-9
            ? ayarlar.TZeminS.ToString(akr.Bi()) : akr.bf();
        asb.Checked = ayarlar.KinematikBetaGCiftYonZarf;
        var ilkTabaka = durum.Proje.Zemin.Tabakalar.FirstOrDefault();
        art.Checked = ilkTabaka?.PyTekrarli != false;
        aru.Checked = ilkTabaka?.MatlockCevrimsel == true;
        arw.Checked = ilkTabaka?.KumCevrimsel == true;
        arx.Checked = ilkTabaka?.KatiKilCevrimsel == true;
        ((System.Windows.Forms.ListControl)ary).SelectedIndex = ayarlar.PCarpaniKaynagi == 1 ? 1 : 0;
        arv.Checked = ilkTabaka?.SivilasmisRollins == true;
        ((System.Windows.Forms.Control)asf).Text = ayarlar.DonatiFiyatiTlTon > 1e-9
            ? ayarlar.DonatiFiyatiTlTon.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.Control)ash).Text = ayarlar.BetonFiyatiTlM3 > 1e-9
            ? ayarlar.BetonFiyatiTlM3.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.Control)asj).Text = ayarlar.DelgiFiyatiTlM > 1e-9
            ? ayarlar.DelgiFiyatiTlM.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.Control)asl).Text = ayarlar.StokCubukBoyuM.ToString(akr.ai());
        ((System.Windows.Forms.Control)asn).Text = ayarlar.BindirmeCapKati.ToString(akr.BM());
        arz.Checked = ayarlar.YanYanaEtkilesim;
        asa.Checked = ayarlar.CatlamisEiKipi == CatlamisEiKipi.SekliDegismis;
        ((System.Windows.Forms.Control)arm).Text = ayarlar.RijitlikAzaltmaCarpani.ToString(akr.av());
        ((System.Windows.Forms.Control)aro).Text = ayarlar.IcHalkaAdedi.ToString();
        ((System.Windows.Forms.Control)arp).Text = ayarlar.IcHalkaCapiMm.ToString(akr.BM());
        aso.Checked = ayarlar.BindirmeKipi == BindirmeKipi.Tam;
        ((System.Windows.Forms.Control)asq).Text = ayarlar.BindirmeAyniKesitOraniYuzde.ToString(akr.BM());
        ((System.Windows.Forms.Control)ass).Text = ayarlar.BindirmeAlfa1Elle > 1e-9
            ? ayarlar.BindirmeAlfa1Elle.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.ListControl)asu).SelectedIndex
            = (int)ayarlar.BindirmeGerilmeDurumu is >= 0 and <= 2 ? (int)ayarlar.BindirmeGerilmeDurumu : 0;
        asv.Checked = ayarlar.BindirmeKancali;
        ((System.Windows.Forms.Control)asx).Text = ayarlar.CelikFireYuzde.ToString(akr.BM());
        ((System.Windows.Forms.Control)asz).Text = ayarlar.BetonFireYuzde.ToString(akr.BM());
        ((System.Windows.Forms.Control)atb).Text = ayarlar.RingCapiMm.ToString(akr.BM());
        ((System.Windows.Forms.Control)atd).Text = ayarlar.RingAraligiM.ToString(akr.ai());
        ((System.Windows.Forms.Control)atf).Text = ayarlar.RingBaslangicM.ToString(akr.ai());
        ((System.Windows.Forms.Control)ath).Text = ayarlar.FretSikAraligiCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)atj).Text = ayarlar.FretBasSikBolgeCapKati.ToString(akr.ai());
        ((System.Windows.Forms.Control)atl).Text = ayarlar.FretUcSikBolgeM.ToString(akr.ai());
        ((System.Windows.Forms.Control)atn).Text = ayarlar.ZDemiriCapiMm.ToString(akr.BM());
        ((System.Windows.Forms.Control)atp).Text = ayarlar.ZDemiriAraligiM.ToString(akr.ai());
        ((System.Windows.Forms.Control)atr).Text = ayarlar.ZDemiriBaslangicM.ToString(akr.ai());
        ((System.Windows.Forms.Control)att).Text = ayarlar.ZDemiriBolgeBasiAdet.ToString();
        ((System.Windows.Forms.Control)atv).Text = ayarlar.ZDemiriKolCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)atz).Text = ayarlar.KancaRadyeUstAltiCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)aub).Text = ayarlar.RadyePaspayiCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)aud).Text = ayarlar.RadyeUstDonatiCapiMm.ToString(akr.BM());
        aue.Checked = ayarlar.KancaYonu360;
        auf.Checked = ayarlar.PaftaBetonTaramasi;
        foreach (var desenAdi in DxfYazici.DesenAdlari())
        {
            auh.Items.Add((object)desenAdi);
        }
        ((System.Windows.Forms.ListControl)auh).SelectedIndex = System.Math.Max(0,
            DxfYazici.DesenAdlari().ToList().IndexOf(ayarlar.PaftaBetonDeseni));
        ((System.Windows.Forms.Control)auj).Text = ayarlar.PaftaTaramaOlcegi.ToString(akr.ai());
        anu = new System.Windows.Forms.TextBox { Width = 60 };
        ((System.Windows.Forms.TextBoxBase)anu).MaxLength = 6;
        ((System.Windows.Forms.Control)anu).Text = ayarlar.KazikAdiOnek;
        ((System.Windows.Forms.Control)anu).Font = ((System.Windows.Forms.Control)auj).Font;
        ((System.Windows.Forms.Control)aui).Controls.Add((System.Windows.Forms.Control)new System.Windows.Forms.Label
        {
            Text = akr.bG(),
            AutoSize = true,
            Font = ((System.Windows.Forms.Control)az).Font,
            Margin = new System.Windows.Forms.Padding(12, 6, 3, 0)
        });
        ((System.Windows.Forms.Control)aui).Controls.Add((System.Windows.Forms.Control)anu);
        auk.Checked = ayarlar.PaftaAkslar;
        aul.Checked = ayarlar.PaftaOlculer;
        aum.Checked = ayarlar.PaftaBoyunaAcilim;
        a = new System.Windows.Forms.TextBox
        {
            Width = 60,
            Text = ayarlar.PaftaGrobetonCm.ToString(akr.BM()),
            Font = ((System.Windows.Forms.Control)auj).Font
        };
        anv = new System.Windows.Forms.CheckBox
        {
            AutoSize = true,
            Checked = ayarlar.PaftaSuYalitimi,
            Font = ((System.Windows.Forms.Control)auj).Font,
            Text = akr.bg(),
            Margin = new System.Windows.Forms.Padding(12, 6, 3, 0)
        };
        var saTabakasi = new System.Windows.Forms.FlowLayoutPanel
        {
            AutoSize = true,
            FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight,
            WrapContents = false
        };
        ((System.Windows.Forms.Control)saTabakasi).Controls.Add((System.Windows.Forms.Control)new System.Windows.Forms.Label
        {
            Text = OrtakDil.Metin(akr.bH()),
            AutoSize = true,
            Font = ((System.Windows.Forms.Control)auj).Font,
            Margin = new System.Windows.Forms.Padding(6, 8, 2, 2)
        });
        ((System.Windows.Forms.Control)saTabakasi).Controls.Add((System.Windows.Forms.Control)a);
        ((System.Windows.Forms.Control)saTabakasi).Controls.Add((System.Windows.Forms.Control)anv);
        ((System.Windows.Forms.Control)atx).Controls.Add((System.Windows.Forms.Control)saTabakasi);
        anw = new Iksa.Ui.YonetmelikAnlasmasiPaneli(
            akr.bh(), ayarlar.TasarimYonetmeligi, 680, true);
        ((System.Windows.Forms.Control)anz).Controls.Add((System.Windows.Forms.Control)
            anw);
        ((System.Windows.Forms.Control)anz).Controls.SetChildIndex(anw, 0);
        ((System.Windows.Forms.Control)aoa).Text = OrtakDil.K(((System.Windows.Forms.Control)aoa).Text);
        ((System.Windows.Forms.Control)apa).Text = OrtakDil.K(((System.Windows.Forms.Control)apa).Text);
        ((System.Windows.Forms.Control)j).Text = OrtakDil.K(((System.Windows.Forms.Control)j).Text);
        ((System.Windows.Forms.Control)L).Text = OrtakDil.K(((System.Windows.Forms.Control)L).Text);
        ((System.Windows.Forms.Control)m).Text = OrtakDil.K(((System.Windows.Forms.Control)m).Text);
        ((System.Windows.Forms.Control)P).Text = OrtakDil.K(((System.Windows.Forms.Control)P).Text);
        ((System.Windows.Forms.Control)q).Text = OrtakDil.K(((System.Windows.Forms.Control)q).Text);
        ((System.Windows.Forms.Control)S).Text = OrtakDil.K(((System.Windows.Forms.Control)S).Text);
        ((System.Windows.Forms.Control)t).Text = OrtakDil.K(((System.Windows.Forms.Control)t).Text);
        ((System.Windows.Forms.Control)u).Text = OrtakDil.K(((System.Windows.Forms.Control)u).Text);
        ((System.Windows.Forms.Control)X).Text = OrtakDil.K(((System.Windows.Forms.Control)X).Text);
        ((System.Windows.Forms.Control)Z).Text = OrtakDil.K(((System.Windows.Forms.Control)Z).Text);
        ((System.Windows.Forms.Control)aD).Text = OrtakDil.K(((System.Windows.Forms.Control)aD).Text);
        ((System.Windows.Forms.Control)aE).Text = OrtakDil.K(((System.Windows.Forms.Control)aE).Text);
        ((System.Windows.Forms.Control)aF).Text = OrtakDil.K(((System.Windows.Forms.Control)aF).Text);
        ((System.Windows.Forms.Control)af).Text = OrtakDil.K(((System.Windows.Forms.Control)af).Text);
        ((System.Windows.Forms.Control)aG).Text = OrtakDil.K(((System.Windows.Forms.Control)aG).Text);
        ((System.Windows.Forms.Control)ag).Text = OrtakDil.K(((System.Windows.Forms.Control)ag).Text);
        ((System.Windows.Forms.Control)ah).Text = OrtakDil.K(((System.Windows.Forms.Control)ah).Text);
        ((System.Windows.Forms.Control)aK).Text = OrtakDil.K(((System.Windows.Forms.Control)aK).Text);
        ((System.Windows.Forms.Control)ao).Text = OrtakDil.K(((System.Windows.Forms.Control)ao).Text);
        ((System.Windows.Forms.Control)av).Text = OrtakDil.K(((System.Windows.Forms.Control)av).Text);
        ((System.Windows.Forms.Control)aY).Text = OrtakDil.K(((System.Windows.Forms.Control)aY).Text);
        ((System.Windows.Forms.Control)BA).Text = OrtakDil.K(((System.Windows.Forms.Control)BA).Text);
        ((System.Windows.Forms.Control)apk).Text = akr.bI();
        Tema.AciklamaOlcer(new System.Windows.Forms.Label[]
        {
            aoa, apa, apk, j, K, L, m, N, P, p, q, R, S, s, t, U, u, V, X, x, Z, z,
            aD, ad, aE, ae, aF, af, aG, ag, aH, ah, aI, aK, ak, ao, aP, ap, av, aW, aY, ay, BA
        });
        var kapsam = new UygulaKapanisi { Durum = durum, Pencere = this, Mevcut = ayarlar };
        ((System.Windows.Forms.Control)aup).Click += new System.EventHandler(kapsam.Uygula);
    }
}
