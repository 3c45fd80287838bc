/*
 * Runs four analyses for a tab control and reports each as a summary line plus a list of notes
 * passed to A: a multi-record kinematic run, a neutral-plane calculation, a pile-group settlement
 * and a set of p-y curves. Every method reads the bound plan's project (bagliPlan.Proje) and
 * builds a calculation project with HesapProjesi. The neutral-plane, group and p-y methods also
 * redraw egriTuvali. The kinematic run writes its results back to bagliPlan.SonZarfTakimi,
 * bagliPlan.SonKinematik and the kinematikSonuc field. Both the kinematic run and the p-y curves
 * read the grupSonuc field, and ToplamYukAciklamasi reads the plan's last load envelope and raft
 * results.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Kopru;
using KazikTemelleri.Proje;
using KazikTemelleri.Ui;
using KazikTemelleri.Ui.Sekmeler;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using akr = ahl.akr;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    /// <summary>
    /// Envelope records stored in the project take precedence over the file path typed in
    /// zarfKutusu. If neither is available, the method reports and returns before any calculation.
    /// </summary>
    private void Yontem3Calistir()
    {
        bool disVeriVar = bagliPlan.Proje.ZarfKayitlari.Count > 0;
        if (!disVeriVar && !File.Exists(zarfKutusu.Text))
        {
            A(akr.Nl(), new[] { akr.NM(), akr.Nm(), akr.NN(), akr.Nn() });
            return;
        }

        KazikProjesi proje = bagliPlan.Proje.HesapProjesi();
        List<string> notlar = new List<string> { akr.NO() };
        notlar.AddRange(YonetmelikGuvenliginiGuncelleListe());
        // A null grupSonuc counts as not calculated. The kinematic settings are applied to proje before
        // Yontem3Coklu.Kos so the run sees them.
        if (grupSonuc?.Hesaplandi ?? false)
        {
            GrupOtomatik.KinematigeUygula(proje, bagliPlan.Proje.Kaziklar, grupSonuc);
            // The null-forgiving operator holds here because the branch is entered only when
            // grupSonuc exists and reports Hesaplandi.
            notlar.Add(OrtakDil.K(akr.No(), grupSonuc!.KinematikAciDerece));
            notlar.AddRange(grupSonuc.Notlar);
        }
        // Stored records are built into a set directly. A file is read against the soil's top
        // elevation when a soil profile exists, otherwise against 0.
        ZarfTakimi takim = disVeriVar
            ? KazikDisVeriUygula.ZarfTakimiKur(bagliPlan.Proje)
            : ZarfDosyasi.Oku(zarfKutusu.Text, bagliPlan.Proje.Zemin.Var ? bagliPlan.Proje.Zemin.UstKotM : 0);
        if (disVeriVar)
        {
            notlar.Add(OrtakDil.K(akr.NP(), takim.KayitAdlari.Count, bagliPlan.Proje.ZarfDerinlikAdimiM));
        }
        notlar.AddRange(takim.Notlar);
        // An empty set is stored as null, so a set from an earlier run is not left behind.
        bagliPlan.SonZarfTakimi = takim.Var ? takim : null;
        CokluKinematikSonucu sonuc = Yontem3Coklu.Kos(proje, takim);
        // The kinematikSonuc field keeps the result even when it was not calculated, while
        // bagliPlan.SonKinematik receives null in that case.
        kinematikSonuc = sonuc;
        bagliPlan.SonKinematik = sonuc.Hesaplandi ? sonuc : null;
        notlar.AddRange(sonuc.Notlar);
        // Tracks the deepest record for the summary note; for records at 4.2 and 7.5 it ends at
        // 7.5. It stays 0 when there are no records, but the block that reports it is then
        // skipped.
        double maksDerinlik = 0;
        foreach ((string kayitAdi, double derinlik, double tauMaks) in sonuc.Kayitlar)
        {
            notlar.Add(akr.B() + kayitAdi + akr.Np() + derinlik.ToString(akr.BM()) + akr.NQ() + tauMaks.ToString(akr.ai()));
            maksDerinlik = Math.Max(maksDerinlik, derinlik);
        }

        double tasarimMoment = sonuc.TasarimMomentKnM;
        // The section capacity check runs only when at least one record exists. It compares the
        // design moment against the pile section, with the third argument passed as 0.
        if (sonuc.Kayitlar.Count > 0)
        {
            notlar.Add(OrtakDil.K(akr.Nq(), sonuc.OrtalamaMaksKnM, tasarimMoment, maksDerinlik));
            KesitKapasitesiSonucu kapasite = KesitKapasitesi.Hesapla(proje.Kazik);
            notlar.Add(akr.bf());
            notlar.Add(akr.mx());
            notlar.AddRange(kapasite.Notlar);
            notlar.AddRange(KesitKapasitesi.Denetle(kapasite, tasarimMoment, 0));
        }
        A(sonuc.Kayitlar.Count > 0
            ? sonuc.Kayitlar.Count + akr.Nr() + sonuc.OrtalamaMaksKnM.ToString(akr.gn()) + akr.NS() + akr.Ns() + tasarimMoment.ToString(akr.gn()) + akr.NT()
            : akr.NR(), notlar);
    }

    /// <summary>
    /// Takes the settlement profile from the project's soil settlement profile when that has at
    /// least two points, labelled with the external data source name when it is non-empty.
    /// Otherwise it uses the profile computed from the negative skin friction result. With fewer
    /// than two points from either source, it reports and returns without drawing.
    /// </summary>
    private void TarafsizDuzlemCalistir()
    {
        NegatifSurtunmeSonucu negatifSonuc = NegatifSurtunmeyiHesapla();
        List<OturmaNokta> oturmaProfili = bagliPlan.Proje.ZeminOturmaProfili;
        string kaynak = akr.bf();
        List<(double N, double Sag)> profil = null;
        KazikProjesi proje;
        EksenelYukOturma.TarafsizSonuc tarafsiz;
        List<string> notlar;
        double ustKot;
        List<(double N, double Sag)> eksenelEgri, momentEgrisi, oturmaEgrisi, hesaplananProfil;
        if (oturmaProfili.Count >= 2)
        {
            // In these tuples N holds the depth and Sag holds the settlement in metres.
            profil = oturmaProfili.Select(n => (n.DerinlikM, n.OturmaM)).ToList();
            kaynak = bagliPlan.Proje.DisVeriKaynagi.Length > 0 ? bagliPlan.Proje.DisVeriKaynagi : akr.Nt();
        }
        else
        {
            hesaplananProfil = A(negatifSonuc);
            if (hesaplananProfil != null)
            {
                profil = hesaplananProfil;
                kaynak = akr.NU();
            }
        }
        // Covers both a null computed profile and a computed profile with zero or one point.
        if (profil == null || profil.Count < 2)
        {
            notlar = new List<string> { akr.Nu(), akr.NV() };
            notlar.AddRange(negatifSonuc.Notlar);
            notlar.Add(OrtakDil.K(akr.Nv()));
            notlar.Add(OrtakDil.K(akr.NW()));
            A(akr.Nw(), notlar);
            return;
        }

        proje = bagliPlan.Proje.HesapProjesi();
        tarafsiz = EksenelYukOturma.TarafsizDuzlem(proje, EksenelYukKn(), profil, bagliPlan.Proje.Ayarlar.KilKaliciOran, 0, bagliPlan.Proje.Ayarlar.KayaZKritM);
        notlar = new List<string> { akr.Nu() };
        notlar.AddRange(negatifSonuc.Notlar);
        // Settlements are shown multiplied by 1000, so 0.012 appears as 12. The note gives the top
        // point's settlement and the last point's depth and settlement.
        notlar.Add(akr.NX() + kaynak + akr.KE() + profil.Count + akr.Nx() + akr.NY() + (profil[0].Sag * 1000).ToString(akr.BM()) + akr.Ny() + profil[profil.Count - 1].N.ToString(akr.BM()) + akr.lA() + (profil[profil.Count - 1].Sag * 1000).ToString(akr.BM()) + akr.la());
        notlar.Add(YukKaynagiOzeti());
        // On failure the canvas is not cleared, so whatever was drawn before stays visible.
        if (!tarafsiz.Hesaplandi)
        {
            A(akr.NZ(), notlar.Concat(tarafsiz.Notlar));
            return;
        }
        egriTuvali.Temizle();
        egriTuvali.BaslikX = akr.Nz();
        egriTuvali.BaslikY = akr.Nc();
        egriTuvali.YAsagiPozitif = true;
        // KotM holds segment boundaries and must have one more entry than NKn, because the loop
        // reads KotM[i + 1]. Each force is plotted at the depth of its segment midpoint below the
        // top: with KotM 10, 9, 8, segment 0 sits at depth 0.5.
        ustKot = tarafsiz.KotM[0];
        eksenelEgri = new List<(double N, double Sag)>();
        for (int i = 0; i < tarafsiz.NKn.Length; i++)
        {
            eksenelEgri.Add((tarafsiz.NKn[i], ustKot - ((tarafsiz.KotM[i] + tarafsiz.KotM[i + 1]) / 2)));
        }
        egriTuvali.SeriEkle(new EgriTuvali.Seri(akr.nA(), eksenelEgri, seriRenkleri[3], false, EgriTuvali.Bicim.Cizgi, 8f, null));
        ValueTuple<List<(double N, double Sag)>, List<(double N, double Sag)>> egriler = YansizDuzlemEgrileri.Ciz(proje, EksenelYukKn(), bagliPlan.Proje.Ayarlar.KilKaliciOran, bagliPlan.Proje.Ayarlar.KayaZKritM);
        momentEgrisi = egriler.Item1;
        oturmaEgrisi = egriler.Item2;
        // Each curve is added only when it has more than one point, because a single point gives
        // no line.
        if (momentEgrisi.Count > 1)
        {
            egriTuvali.SeriEkle(new EgriTuvali.Seri(akr.na(), momentEgrisi, seriRenkleri[0], false, EgriTuvali.Bicim.Cizgi, 8f, null));
        }
        if (oturmaEgrisi.Count > 1)
        {
            egriTuvali.SeriEkle(new EgriTuvali.Seri(akr.nB(), oturmaEgrisi, seriRenkleri[1], false, EgriTuvali.Bicim.Cizgi, 8f, null));
        }
        notlar.Add(akr.nb() + akr.aV() + tarafsiz.TarafsizDerinlikM.ToString(akr.BM()) + akr.nC() + tarafsiz.MaksNKn.ToString(akr.gn()) + akr.nc() + akr.nD());
        A(akr.nd() + tarafsiz.TarafsizDerinlikM.ToString(akr.BM()) + akr.nE() + akr.ne() + tarafsiz.MaksNKn.ToString(akr.gn()) + akr.nF(), notlar.Concat(tarafsiz.Notlar));
    }

    /// <summary>
    /// Needs at least two piles. The group's plan width and length are the spread of pile centres
    /// plus one diameter; centres at X 0 and 3 with a 0.8 diameter give 3.8.
    /// </summary>
    private void GrupOturmasiCalistir()
    {
        List<KazikYeri> kaziklar = bagliPlan.Proje.Kaziklar;
        if (kaziklar.Count < 2)
        {
            A(akr.nf(), new[] { akr.nG() });
            return;
        }

        double cap = bagliPlan.Proje.Kazik.CapM;
        double grupB = kaziklar.Max(b => b.X) - kaziklar.Min(b => b.X) + cap;
        double grupL = kaziklar.Max(c => c.Y) - kaziklar.Min(c => c.Y) + cap;
        KazikProjesi proje = bagliPlan.Proje.HesapProjesi();
        NegatifSurtunmeSonucu negatifSonuc = NegatifSurtunmeyiHesapla();
        // The soil settlement profile is passed only when it has at least two points, otherwise
        // null, together with the profile derived from negative friction.
        SuruklemeSonucu surukleme = SuruklemeKoprusu.GercekQn(proje, EksenelYukKn(),
            bagliPlan.Proje.ZeminOturmaProfili.Count >= 2
                ? bagliPlan.Proje.ZeminOturmaProfili.Select(n => (n.DerinlikM, n.OturmaM)).ToList()
                : null,
            bagliPlan.Proje.Ayarlar.KilKaliciOran, bagliPlan.Proje.Ayarlar.KayaZKritM, A(negatifSonuc));
        // The drag load on the group is the per-pile QnKn times the pile count. When the drag
        // result is not available, both the depth and the load go in as 0.
        GrupOturmasiSonucu sonuc = GrupOturmasi.Hesapla(proje, (double)grupKutusu.Value, grupB, grupL,
            surukleme.Var ? surukleme.TarafsizDerinlikM : 0, surukleme.Var ? surukleme.QnKn * kaziklar.Count : 0);
        List<string> notlar = new List<string>
        {
            akr.ng(),
            akr.nH() + grupB.ToString(akr.ai()) + akr.nh() + grupL.ToString(akr.ai()) + akr.nI() + akr.aV()
            + kaziklar.Count + akr.ni()
        };
        notlar.Add(akr.B() + ToplamYukAciklamasi((double)grupKutusu.Value));
        notlar.AddRange(sonuc.Notlar);
        // The extra settlement from drag and the total are appended only when the drag part
        // exceeds 1e-9 m, shown in millimetres.
        A(sonuc.Hesaplandi
            ? akr.nj() + (sonuc.OturmaM * 1000).ToString(akr.BM()) + akr.nK() + sonuc.RadyeDerinlikM.ToString(akr.BM()) + akr.nk() + sonuc.RadyeBM.ToString(akr.BM()) + akr.gm() + sonuc.RadyeLM.ToString(akr.BM()) + akr.nL()
            + (sonuc.SuruklemeEkOturmaM > 1e-9
                ? akr.nl() + (sonuc.SuruklemeEkOturmaM * 1000).ToString(akr.BM()) + akr.nM() + (sonuc.ToplamOturmaM * 1000).ToString(akr.BM()) + akr.mA()
                : akr.bf())
            : akr.nJ(),
            notlar);
        // The canvas is cleared and redrawn only after a successful calculation.
        if (!sonuc.Hesaplandi)
        {
            return;
        }
        egriTuvali.Temizle();
        egriTuvali.BaslikX = akr.nm();
        egriTuvali.BaslikY = akr.nN();
        egriTuvali.YAsagiPozitif = true;
        // Stress of each slice against its bottom depth.
        egriTuvali.SeriEkle(new EgriTuvali.Seri(akr.nn(), sonuc.Dilimler.Select(b => (b.GerilmeKpa, b.AltDerinlikM)).ToList(), seriRenkleri[4], false, EgriTuvali.Bicim.Cizgi, 8f, null));
    }

    /// <summary>
    /// Describes where the total load came from. It matches the sum of the last envelope's per-pile
    /// maximum loads, then the last raft's total, each within max(1, 0.1%) of that sum. For a sum
    /// of 2500 the tolerance is 2.5, so 2498 matches; for 500 it is 1. The envelope is tried first,
    /// and a generic description is returned when neither matches.
    /// </summary>
    private string ToplamYukAciklamasi(double toplamYuk)
    {
        ZarfSonucu yukZarfi = bagliPlan?.SonYukZarfi;
        RadyeKurulumSonucu radye = bagliPlan?.SonRadye;
        if (yukZarfi != null && yukZarfi.Kaziklar != null && yukZarfi.Kaziklar.Count > 0)
        {
            double zarfToplami = yukZarfi.Kaziklar.Sum(b => b.NMaksKn);
            if (Math.Abs(toplamYuk - zarfToplami) < Math.Max(1, 0.001 * zarfToplami))
            {
                return akr.nO() + toplamYuk.ToString(akr.gn()) + akr.no() + akr.nP() + akr.aV() + yukZarfi.Kaziklar.Count + akr.np();
            }
        }
        if (radye != null && radye.KazikYukleri != null && radye.KazikYukleri.Count > 0 && Math.Abs(toplamYuk - radye.ToplamNKn) < Math.Max(1, 0.001 * radye.ToplamNKn))
        {
            return akr.nO() + toplamYuk.ToString(akr.gn()) + akr.no() + akr.nQ() + radye.KazikYukleri.Count + akr.nq() + akr.nR();
        }
        return akr.nO() + toplamYuk.ToString(akr.gn()) + akr.nr() + akr.nS();
    }

    /// <summary>
    /// Draws one full p-y curve per suggested depth. When the p-multiplier reduces resistance, a
    /// reduced curve is drawn beside it. Peak values, ultimate values and warnings are collected
    /// into notes.
    /// </summary>
    private void PyEgrileriCiz()
    {
        egriTuvali.Temizle();
        KazikProjesi proje = bagliPlan.Proje.HesapProjesi();
        egriTuvali.BaslikX = akr.ns();
        egriTuvali.BaslikY = akr.nT();
        egriTuvali.YAsagiPozitif = false;
        ZeminProfili zemin = bagliPlan.Proje.Zemin;
        double ustKot = zemin.UstKotM;
        Dictionary<ZeminTabakasi, double> esdegerDerinlikler = EsdegerDerinlik.Hesapla(zemin, proje.Kazik.CapM, 0.05);
        List<(double CiziklikM, string SebepKodu)> derinlikler = PyDerinlikSecimi.Oner(zemin, proje.Kazik, 6);
        PCarpaniKarari karar = PCarpaniSecimi.Sec(kazikDurumu, grupSonuc);
        // The multiplier is clamped to [0.05, 1], so 1.2 becomes 1 and 0.02 becomes 0.05. Any
        // value under 0.999 counts as a reduction and triggers reduced curves and notes.
        double pCarpani = Math.Clamp(karar.PCarpani, 0.05, 1);
        List<string> notlar = new List<string> { akr.nt(), akr.nU() };
        notlar.Add(pCarpani < 0.999
            ? akr.nV() + pCarpani.ToString(akr.av()) + akr.KE() + karar.Gerekce + akr.nv() + akr.nW()
            : akr.nu());
        int egriSayisi = 0;
        double onerilenYMaks = 0;
        bool pultFarkli = false;
        foreach ((double CiziklikM, string SebepKodu) secim in derinlikler)
        {
            double derinlik = secim.CiziklikM;
            string sebep = secim.SebepKodu;
            double kot = ustKot - derinlik;
            ZeminTabakasi tabaka = zemin.KottakiTabaka(kot);
            // Depths whose elevation falls in no layer are skipped without using a colour or
            // raising the curve count.
            if (tabaka == null)
            {
                continue;
            }
            // The calculation depth is floored at 0.01 m.
            double hesapDerinligi = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(zemin, esdegerDerinlikler, kot));
            // Keeps the largest suggested y range over all plotted depths, reported in millimetres
            // at the end.
            onerilenYMaks = Math.Max(onerilenYMaks, PyEgrisi.OnerilenYMaksM(tabaka, hesapDerinligi, proje.Kazik.CapM));
            double efektifGerilme = zemin.EfektifGerilmeKpa(kot);
            // Colours cycle through seriRenkleri. The reduced curve reuses its full curve's colour so the
            // pair reads together.
            Color renk = seriRenkleri[egriSayisi++ % seriRenkleri.Length];
            (double Sag, double N)[] egri = PyEgrisi.Egri(tabaka, hesapDerinligi, efektifGerilme, proje.Kazik.CapM, 1, 0, 60);
            egriTuvali.SeriEkle(new EgriTuvali.Seri(akr.nw() + derinlik.ToString(akr.BM()) + akr.Na() + sebep + akr.nX(), egri, renk, false, EgriTuvali.Bicim.Cizgi, 8f, null));
            ValueTuple<double, double> tepe = PyEgrisi.Tepe(tabaka, hesapDerinligi, efektifGerilme, proje.Kazik.CapM);
            double pTepe = tepe.Item1;
            double yTepe = tepe.Item2;
            double pult = PyEgrisi.PultBirim(tabaka, hesapDerinligi, proje.Kazik.CapM, 0);
            if (pCarpani < 0.999)
            {
                (double Sag, double N)[] azaltilmisEgri = PyEgrisi.Egri(tabaka, hesapDerinligi, efektifGerilme, proje.Kazik.CapM, pCarpani, 0, 60);
                egriTuvali.SeriEkle(new EgriTuvali.Seri(akr.nw() + derinlik.ToString(akr.BM()) + akr.nx() + pCarpani.ToString(akr.av()), azaltilmisEgri, renk, false, EgriTuvali.Bicim.Cizgi, 8f, null));
            }
            notlar.Add(akr.nY() + derinlik.ToString(akr.ai()) + akr.nE() + sebep + akr.ny() + pTepe.ToString(akr.BM()) + akr.nZ()
                + (pCarpani < 0.999 ? akr.nz() + (pTepe * pCarpani).ToString(akr.BM()) + akr.OA() + pCarpani.ToString(akr.av()) + akr.BD() : akr.bf())
                + akr.Oa() + (yTepe * 1000).ToString(akr.ai()) + akr.OB() + pult.ToString(akr.BM()) + akr.nZ()
                + akr.Ob() + hesapDerinligi.ToString(akr.ai()) + akr.OC());
            // Flags a gap of more than 5% between the unit ultimate value and the curve peak: pult
            // 100 with pTepe 94 gives a gap of 6, which exceeds 5, so the flag is set.
            if (pult > 1e-9 && Math.Abs(pult - pTepe) > 0.05 * pult)
            {
                pultFarkli = true;
            }
            // For a zero peak, the layer's own missing-data remark is used when KayaSoketi returns
            // one; otherwise a generic note naming the depth and reason is added.
            if (pTepe <= 1e-9)
            {
                string eksikVeriSerhi = KayaSoketi.EksikVeriSerhi(tabaka);
                notlar.Add(eksikVeriSerhi ?? akr.Oc() + derinlik.ToString(akr.ai()) + akr.OD() + sebep + akr.Od() + akr.OE());
            }
        }
        if (egriSayisi == 0)
        {
            notlar.Add(akr.Oe());
        }
        if (pultFarkli)
        {
            notlar.Add(OrtakDil.K(akr.OF()));
        }
        if (onerilenYMaks > 1e-9)
        {
            notlar.Add(OrtakDil.K(akr.Of(), onerilenYMaks * 1000));
        }
        A(egriSayisi > 0 ? egriSayisi + akr.Og() : akr.OG(), notlar);
    }
}
