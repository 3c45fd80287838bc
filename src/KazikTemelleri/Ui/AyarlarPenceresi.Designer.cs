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
        ((System.Windows.Forms.Control)kilKaliciOranKutusu).Text = ayarlar.KilKaliciOran.ToString(akr.ai());
        ((System.Windows.Forms.Control)radyePoissonKutusu).Text = ayarlar.RadyePoisson.ToString(akr.ai());
        ((System.Windows.Forms.Control)kayaZKritMKutusu).Text = (ayarlar.KayaZKritM * 1000).ToString(akr.ai());
        ((System.Windows.Forms.Control)kayaUcZMKutusu).Text = (ayarlar.KayaUcZM * 1000).ToString(akr.ai());
        ((System.Windows.Forms.Control)paspayiCmKutusu).Text = ayarlar.PaspayiCm.ToString(akr.ai());
        ((System.Windows.Forms.Control)enAzNetAralikCmKutusu).Text = ayarlar.EnAzNetAralikCm.ToString(akr.ai());
        ((System.Windows.Forms.Control)enAzCubukAdediKutusu).Text = ayarlar.EnAzCubukAdedi.ToString();
        ((System.Windows.Forms.Control)distorsiyonSinirPaydaKutusu).Text = ayarlar.DistorsiyonSinirPayda.ToString(akr.ai());
        ((System.Windows.Forms.ListControl)birlesimKuraliKutusu).SelectedIndex
            = ayarlar.BirlesimKurali == BirlesimKurali.Zarfsiz ? 1 : 0;
        ((System.Windows.Forms.ListControl)ankrajKutusu).SelectedIndex = (int)ayarlar.Ankraj;
        ((System.Windows.Forms.Control)kancaAzaltmaCarpaniKutusu).Text = ayarlar.KancaAzaltmaCarpani.ToString(akr.av());
        ((System.Windows.Forms.Control)baslikliAzaltmaCarpaniKutusu).Text = ayarlar.BaslikliAzaltmaCarpani.ToString(akr.av());
        duseydeBurulmayiSifirlaSecenegi.Checked = ayarlar.DuseydeBurulmayiSifirla;
        ((System.Windows.Forms.Control)duseyBurulmaEsigiKutusu).Text = ayarlar.DuseyBurulmaEsigi.ToString(akr.av());
        ((System.Windows.Forms.Control)distorsiyonOlcuBoyuMKutusu).Text = ayarlar.DistorsiyonOlcuBoyuM.ToString(akr.ai());
        ((System.Windows.Forms.ListControl)ucNqYontemiKutusu).SelectedIndex = System.Math.Clamp((int)ayarlar.UcNqYontemi, 0, 2);
        ((System.Windows.Forms.ListControl)alfaYontemiKutusu).SelectedIndex = System.Math.Clamp((int)ayarlar.AlfaYontemi, 0, 3);
        apiTavanlariSecenegi.Checked = ayarlar.ApiTavanlari;
        ((System.Windows.Forms.Control)sabitFsTavaniKpaKutusu).Text = ayarlar.SabitFsTavaniKpa.ToString(akr.BM());
        ((System.Windows.Forms.Control)sabitQuTavaniKpaKutusu).Text = ayarlar.SabitQuTavaniKpa.ToString(akr.Bq());
        ((System.Windows.Forms.Control)kritikDerinlikCarpaniKutusu).Text = ayarlar.KritikDerinlikCarpani > 1e-9
            ? ayarlar.KritikDerinlikCarpani.ToString(akr.BM()) : akr.bf();
        ((System.Windows.Forms.Control)tomlinsonForeAlfaKutusu).Text = ayarlar.TomlinsonForeAlfa.ToString(akr.av());
        ((System.Windows.Forms.Control)deltaOranForeKutusu).Text = ayarlar.DeltaOranFore.ToString(akr.av());
        ((System.Windows.Forms.Control)betonBirimAgirligiKnM3Kutusu).Text = ayarlar.BetonBirimAgirligiKnM3.ToString(akr.BM());
        ((System.Windows.Forms.Control)cekmeCeperAzaltmaKutusu).Text = ayarlar.CekmeCeperAzaltma.ToString(akr.av());
        ((System.Windows.Forms.Control)kisaSoketLDSiniriKutusu).Text = ayarlar.KisaSoketLDSiniri.ToString(akr.BM());
        ((System.Windows.Forms.Control)kisaSoketUcCarpaniKutusu).Text = ayarlar.KisaSoketUcCarpani.ToString(akr.av());
        zarfDogrusalOlmayanKalibrasyonSecenegi.Checked = ayarlar.ZarfDogrusalOlmayanKalibrasyon;
        ((System.Windows.Forms.Control)zarfKalibrasyonAdediKutusu).Text = ayarlar.ZarfKalibrasyonAdedi.ToString(akr.Bq());
        kolonMomentleriniPlagaUygulaSecenegi.Checked = ayarlar.KolonMomentleriniPlagaUygula;
        radyeGrupEtkilesimiKvAzaltSecenegi.Checked = ayarlar.RadyeGrupEtkilesimiKvAzalt;
        radyeUcgenGecisAnahtariSecenegi.Checked = ayarlar.RadyeUcgenGecisAnahtari;
        ((System.Windows.Forms.Control)radyeTabaniSurtunmeOraniKutusu).Text = ayarlar.RadyeTabaniSurtunmeOrani.ToString(akr.av());
        ciftTemelSecenegi.Checked = ayarlar.CiftTemel;
        ((System.Windows.Forms.Control)ciftTemelUstKalinlikMKutusu).Text = ayarlar.CiftTemelUstKalinlikM.ToString(akr.ai());
        ((System.Windows.Forms.Control)ciftTemelUstTasmaMKutusu).Text = ayarlar.CiftTemelUstTasmaM.ToString(akr.ai());
        ((System.Windows.Forms.Control)ciftTemelUstBetonSinifiKutusu).Text = ayarlar.CiftTemelUstBetonSinifi;
        ((System.Windows.Forms.Control)radyeTabanTanDeltaKutusu).Text = ayarlar.RadyeTabanTanDelta.ToString(akr.av());
        ((System.Windows.Forms.Control)tYapiSKutusu).Text = ayarlar.TYapiS > 1e-9
            ? ayarlar.TYapiS.ToString(akr.Bi()) : akr.bf();
        ((System.Windows.Forms.Control)tZeminSKutusu).Text = ayarlar.TZeminS > 1e-9
            ? ayarlar.TZeminS.ToString(akr.Bi()) : akr.bf();
        kinematikBetaGCiftYonZarfSecenegi.Checked = ayarlar.KinematikBetaGCiftYonZarf;
        var ilkTabaka = durum.Proje.Zemin.Tabakalar.FirstOrDefault();
        art.Checked = ilkTabaka?.PyTekrarli != false;
        aru.Checked = ilkTabaka?.MatlockCevrimsel == true;
        arw.Checked = ilkTabaka?.KumCevrimsel == true;
        arx.Checked = ilkTabaka?.KatiKilCevrimsel == true;
        ((System.Windows.Forms.ListControl)pCarpaniKaynagiKutusu).SelectedIndex = ayarlar.PCarpaniKaynagi == 1 ? 1 : 0;
        arv.Checked = ilkTabaka?.SivilasmisRollins == true;
        ((System.Windows.Forms.Control)donatiFiyatiTlTonKutusu).Text = ayarlar.DonatiFiyatiTlTon > 1e-9
            ? ayarlar.DonatiFiyatiTlTon.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.Control)betonFiyatiTlM3Kutusu).Text = ayarlar.BetonFiyatiTlM3 > 1e-9
            ? ayarlar.BetonFiyatiTlM3.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.Control)delgiFiyatiTlMKutusu).Text = ayarlar.DelgiFiyatiTlM > 1e-9
            ? ayarlar.DelgiFiyatiTlM.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.Control)stokCubukBoyuMKutusu).Text = ayarlar.StokCubukBoyuM.ToString(akr.ai());
        ((System.Windows.Forms.Control)bindirmeCapKatiKutusu).Text = ayarlar.BindirmeCapKati.ToString(akr.BM());
        yanYanaEtkilesimSecenegi.Checked = ayarlar.YanYanaEtkilesim;
        catlamisEiKipiSecenegi.Checked = ayarlar.CatlamisEiKipi == CatlamisEiKipi.SekliDegismis;
        ((System.Windows.Forms.Control)rijitlikAzaltmaCarpaniKutusu).Text = ayarlar.RijitlikAzaltmaCarpani.ToString(akr.av());
        ((System.Windows.Forms.Control)icHalkaAdediKutusu).Text = ayarlar.IcHalkaAdedi.ToString();
        ((System.Windows.Forms.Control)icHalkaCapiMmKutusu).Text = ayarlar.IcHalkaCapiMm.ToString(akr.BM());
        bindirmeKipiSecenegi.Checked = ayarlar.BindirmeKipi == BindirmeKipi.Tam;
        ((System.Windows.Forms.Control)bindirmeAyniKesitOraniYuzdeKutusu).Text = ayarlar.BindirmeAyniKesitOraniYuzde.ToString(akr.BM());
        ((System.Windows.Forms.Control)bindirmeAlfa1ElleKutusu).Text = ayarlar.BindirmeAlfa1Elle > 1e-9
            ? ayarlar.BindirmeAlfa1Elle.ToString(akr.ai()) : akr.bf();
        ((System.Windows.Forms.ListControl)bindirmeGerilmeDurumuKutusu).SelectedIndex
            = (int)ayarlar.BindirmeGerilmeDurumu is >= 0 and <= 2 ? (int)ayarlar.BindirmeGerilmeDurumu : 0;
        bindirmeKancaliSecenegi.Checked = ayarlar.BindirmeKancali;
        ((System.Windows.Forms.Control)celikFireYuzdeKutusu).Text = ayarlar.CelikFireYuzde.ToString(akr.BM());
        ((System.Windows.Forms.Control)betonFireYuzdeKutusu).Text = ayarlar.BetonFireYuzde.ToString(akr.BM());
        ((System.Windows.Forms.Control)ringCapiMmKutusu).Text = ayarlar.RingCapiMm.ToString(akr.BM());
        ((System.Windows.Forms.Control)ringAraligiMKutusu).Text = ayarlar.RingAraligiM.ToString(akr.ai());
        ((System.Windows.Forms.Control)ringBaslangicMKutusu).Text = ayarlar.RingBaslangicM.ToString(akr.ai());
        ((System.Windows.Forms.Control)fretSikAraligiCmKutusu).Text = ayarlar.FretSikAraligiCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)fretBasSikBolgeCapKatiKutusu).Text = ayarlar.FretBasSikBolgeCapKati.ToString(akr.ai());
        ((System.Windows.Forms.Control)fretUcSikBolgeMKutusu).Text = ayarlar.FretUcSikBolgeM.ToString(akr.ai());
        ((System.Windows.Forms.Control)zDemiriCapiMmKutusu).Text = ayarlar.ZDemiriCapiMm.ToString(akr.BM());
        ((System.Windows.Forms.Control)zDemiriAraligiMKutusu).Text = ayarlar.ZDemiriAraligiM.ToString(akr.ai());
        ((System.Windows.Forms.Control)zDemiriBaslangicMKutusu).Text = ayarlar.ZDemiriBaslangicM.ToString(akr.ai());
        ((System.Windows.Forms.Control)zDemiriBolgeBasiAdetKutusu).Text = ayarlar.ZDemiriBolgeBasiAdet.ToString();
        ((System.Windows.Forms.Control)zDemiriKolCmKutusu).Text = ayarlar.ZDemiriKolCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)kancaRadyeUstAltiCmKutusu).Text = ayarlar.KancaRadyeUstAltiCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)radyePaspayiCmKutusu).Text = ayarlar.RadyePaspayiCm.ToString(akr.BM());
        ((System.Windows.Forms.Control)radyeUstDonatiCapiMmKutusu).Text = ayarlar.RadyeUstDonatiCapiMm.ToString(akr.BM());
        kancaYonu360Secenegi.Checked = ayarlar.KancaYonu360;
        paftaBetonTaramasiSecenegi.Checked = ayarlar.PaftaBetonTaramasi;
        foreach (var desenAdi in DxfYazici.DesenAdlari())
        {
            paftaBetonDeseniKutusu.Items.Add((object)desenAdi);
        }
        ((System.Windows.Forms.ListControl)paftaBetonDeseniKutusu).SelectedIndex = System.Math.Max(0,
            DxfYazici.DesenAdlari().ToList().IndexOf(ayarlar.PaftaBetonDeseni));
        ((System.Windows.Forms.Control)auj).Text = ayarlar.PaftaTaramaOlcegi.ToString(akr.ai());
        kazikAdiOnekKutusu = new System.Windows.Forms.TextBox { Width = 60 };
        ((System.Windows.Forms.TextBoxBase)kazikAdiOnekKutusu).MaxLength = 6;
        ((System.Windows.Forms.Control)kazikAdiOnekKutusu).Text = ayarlar.KazikAdiOnek;
        ((System.Windows.Forms.Control)kazikAdiOnekKutusu).Font = ((System.Windows.Forms.Control)auj).Font;
        ((System.Windows.Forms.Control)aui).Controls.Add((System.Windows.Forms.Control)new System.Windows.Forms.Label
        {
            Text = akr.bG(),
            AutoSize = true,
            Font = ((System.Windows.Forms.Control)az).Font,
            Margin = new System.Windows.Forms.Padding(12, 6, 3, 0)
        });
        ((System.Windows.Forms.Control)aui).Controls.Add((System.Windows.Forms.Control)kazikAdiOnekKutusu);
        paftaAkslarSecenegi.Checked = ayarlar.PaftaAkslar;
        paftaOlculerSecenegi.Checked = ayarlar.PaftaOlculer;
        paftaBoyunaAcilimSecenegi.Checked = ayarlar.PaftaBoyunaAcilim;
        a = new System.Windows.Forms.TextBox
        {
            Width = 60,
            Text = ayarlar.PaftaGrobetonCm.ToString(akr.BM()),
            Font = ((System.Windows.Forms.Control)auj).Font
        };
        paftaSuYalitimiSecenegi = new System.Windows.Forms.CheckBox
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
        ((System.Windows.Forms.Control)saTabakasi).Controls.Add((System.Windows.Forms.Control)paftaSuYalitimiSecenegi);
        ((System.Windows.Forms.Control)atx).Controls.Add((System.Windows.Forms.Control)saTabakasi);
        yonetmelikPaneli = new Iksa.Ui.YonetmelikAnlasmasiPaneli(
            akr.bh(), ayarlar.TasarimYonetmeligi, 680, true);
        ((System.Windows.Forms.Control)anz).Controls.Add((System.Windows.Forms.Control)
            yonetmelikPaneli);
        ((System.Windows.Forms.Control)anz).Controls.SetChildIndex(yonetmelikPaneli, 0);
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
