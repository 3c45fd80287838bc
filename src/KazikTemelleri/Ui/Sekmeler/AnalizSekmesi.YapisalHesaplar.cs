/*
 * Runs the structural checks for the analysis tab of a pile foundation. Each handler reads the
 * bound plan's project, usually as a calculation project from HesapProjesi, and runs one
 * calculation. It collects that calculation's notes and formatted results as text lines, builds a
 * one-line summary title and passes both to A(title, lines); several handlers also clear and
 * redraw egriTuvali. The handlers share the fields yanalSonuc, grupSonuc, kestirimSonuc and the
 * numeric input boxes. The combining A reads yanalSonuc without a null check, so a lateral result
 * must already exist when it is called.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    /// <summary>Yanal analiz momentini ara yüzeyde kinematik momentle birleştirir, kesit kapasitesini denetler ve M diyagramını çizer.</summary>
    private void A(KazikProjeModeli proje, KazikProjesi hesapProjesi, KestirimSonucu kestirim, List<string> notlar)
    {
        // Elevations are turned into depths below the first elevation, treated as the pile top, as
        // top minus elevation. For example, elevations 0, -1 and -2 give depths 0, 1 and 2. An
        // empty elevation array gives an empty depth array.
        double[] kotlar = yanalSonuc.KotM;
        double ustKot = kotlar.Length != 0 ? kotlar[0] : 0.0;
        double[] derinlikler = kotlar.Select(k => ustKot - k).ToArray();
        // Shear is passed only when there is one shear value per elevation; otherwise null goes
        // in, so the combination runs without a shear profile.
        double[]? kesme = yanalSonuc.KesmeKn.Length == kotlar.Length ? yanalSonuc.KesmeKn : null;
        // The lateral moment profile and the kinematic moment from the estimate are combined at
        // the estimate's interface depth, using the rule chosen in the project settings.
        NoktaBirlesimSonucu birlesim = AtaletKinematikBirlesimi.AraYuzeydeBirlestir(derinlikler, yanalSonuc.MomentKnM, kesme, kestirim.AraYuzeyDerinlikM, kestirim.MomentKnM, proje.Ayarlar.BirlesimKurali);
        notlar.Add(OrtakDil.K(ahl.akr.og(), kestirim.AraYuzeyDerinlikM));
        int v = 48;
        // The first constructor argument is only a size hint for the literal text, and the second
        // is the count of formatted holes; neither limits the output. The line records the moment
        // box value and a choice between two texts that depends on whether the head is fixed
        // (BasSabit).
        DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(v, 2);
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oa());
        defaultInterpolatedStringHandler.AppendFormatted((double)momentKutusu.Value, ahl.akr.gn());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.le());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.aV());
        defaultInterpolatedStringHandler.AppendFormatted(yanalSonuc.BasSabit ? ahl.akr.Nb() : ahl.akr.NB());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oB());
        notlar.Add(defaultInterpolatedStringHandler.ToStringAndClear());
        notlar.AddRange(birlesim.Notlar);
        // The section capacity is checked only after a successful combination. The check uses the
        // combined design moment and shear, not the raw lateral maximum.
        if (birlesim.Hesaplandi)
        {
            KesitKapasitesiSonucu a = KesitKapasitesi.Hesapla(hesapProjesi.Kazik);
            notlar.Add(ahl.akr.bf());
            notlar.Add(ahl.akr.ob());
            notlar.AddRange(a.Notlar);
            notlar.AddRange(KesitKapasitesi.Denetle(a, birlesim.TasarimKnM, birlesim.KesmeKn));
            // The chart is cleared before new series are added. YAsagiPozitif is true so that
            // depth grows downward on the Y axis.
            egriTuvali.Temizle();
            egriTuvali.BaslikX = ahl.akr.oC();
            egriTuvali.BaslikY = ahl.akr.Nc();
            egriTuvali.YAsagiPozitif = true;
            // Each point is (moment, depth), so moment goes on X and depth on Y. The index range
            // comes from the depth array, so MomentKnM must have at least as many entries.
            List<(double, double)> list = (from i in Enumerable.Range(0, derinlikler.Length)
                                           select (yanalSonuc.MomentKnM[i], derinlikler[i])).ToList();
            egriTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.oc(), list, seriRenkleri[0], false, EgriTuvali.Bicim.Cizgi, 8f));
            // Two single-point markers are drawn at the interface depth: the kinematic design
            // moment and the combined moment. They use different colours and sizes so they stay
            // distinct from the profile line.
            egriTuvali.SeriEkle(new EgriTuvali.Seri(OrtakDil.K(ahl.akr.oH()), new List<(double, double)> { (birlesim.KinematikTasarimKnM, birlesim.AraYuzeyDerinlikM) }, seriRenkleri[1], false, EgriTuvali.Bicim.Nokta, 9f));
            egriTuvali.SeriEkle(new EgriTuvali.Seri(OrtakDil.K(ahl.akr.oh()), new List<(double, double)> { (birlesim.BirlesikAraYuzeydeKnM, birlesim.AraYuzeyDerinlikM) }, seriRenkleri[3], false, EgriTuvali.Bicim.Nokta, 11f));
        }
        // When the combination succeeded, the title carries the interface depth, the combined
        // moment, and the design moment with its depth. It also carries one of two rule labels,
        // picked by whether the rule is KareToplamKok. Otherwise a fixed text is used.
        A(birlesim.Hesaplandi ? OrtakDil.K(ahl.akr.oI(), birlesim.AraYuzeyDerinlikM, birlesim.BirlesikAraYuzeydeKnM, birlesim.TasarimKnM, birlesim.TasarimDerinlikM, (birlesim.Kural == BirlesimKurali.KareToplamKok) ? ahl.akr.oG() : ahl.akr.of()) : ahl.akr.oE(), notlar);
    }

    /// <summary>Azalan kot dizisi üzerinde doğrusal ara değer bulur; dizinin dışında uç değerleri döndürür.</summary>
    private static double A(double[] kotlar, double[] degerler, double kot)
    {
        // An empty profile gives 0; a single point gives its only value at any elevation.
        if (kotlar.Length == 0)
        {
            return 0.0;
        }
        if (kotlar.Length == 1)
        {
            return degerler[0];
        }
        // Elevations must be in descending order: index 0 is the highest. Above the highest
        // elevation the first value is returned, and below the lowest the last, so nothing is
        // extrapolated.
        if (kot >= kotlar[0])
        {
            return degerler[0];
        }
        if (kot <= kotlar[kotlar.Length - 1])
        {
            return degerler[degerler.Length - 1];
        }
        // Finds the first segment that brackets the elevation. For example, elevations [10, 8, 5]
        // with values [0, 20, 50] and elevation 7 pick segment 8–5, where oran = (8-7)/3 ≈ 0.333
        // and the result is 20 + 0.333·30 = 30.
        for (int i = 0; i < kotlar.Length - 1; i++)
        {
            if (kot <= kotlar[i] && kot >= kotlar[i + 1])
            {
                double aralik = kotlar[i] - kotlar[i + 1];
                // Two equal neighbouring elevations would divide by zero, so a gap of 1e-12 or
                // less sets oran to 0 and returns the upper point's value.
                double oran = aralik > 1e-12 ? (kotlar[i] - kot) / aralik : 0.0;
                return degerler[i] + oran * (degerler[i + 1] - degerler[i]);
            }
        }
        // Reached only when no segment brackets the elevation. That happens with a NaN elevation,
        // since every comparison above is false, or with an array that is not descending; in both
        // cases the last value is returned.
        return degerler[degerler.Length - 1];
    }

    /// <summary>Kestirimli kinematik momenti hesaplar, kesit kapasitesini denetler ve analiz notlarını günceller.</summary>
    private void KinematikMomentAnalizi()
    {
        KazikProjesi kazikProjesi = bagliPlan.Proje.HesapProjesi();
        // The group reduction factor comes from the governing kinematic entry of the last group
        // result. It falls back to 1.0 when there is no group result or no governing entry.
        double beta = grupSonuc?.YonetenKinematik?.BetaG ?? 1.0;
        KestirimSonucu kestirimSonucu = KestirimliKinematik.Hesapla(kazikProjesi, (double)ivmeKutusu.Value, beta);
        // The estimate is kept in the kestirimSonuc field so it is available after this handler
        // returns.
        kestirimSonuc = kestirimSonucu;
        // A collection expression joins one header line, the regulation-safety lines from
        // YonetmelikGuvenliginiGuncelleListe and the estimate's own notes, in that order.
        List<string> satirlar =
        [
            ahl.akr.oi(),
            .. YonetmelikGuvenliginiGuncelleListe(),
            .. kestirimSonucu.Notlar,
        ];
        if (kestirimSonucu.Hesaplandi)
        {
            KesitKapasitesiSonucu a = KesitKapasitesi.Hesapla(kazikProjesi.Kazik);
            satirlar.Add(ahl.akr.bf());
            satirlar.Add(ahl.akr.mx());
            satirlar.AddRange(a.Notlar);
            // Shear is passed as 0.0 because this estimate supplies only a design moment.
            satirlar.AddRange(KesitKapasitesi.Denetle(a, kestirimSonucu.TasarimMomentKnM, 0.0));
        }
        string baslik;
        if (!kestirimSonucu.Hesaplandi)
        {
            baslik = ahl.akr.oJ();
        }
        else
        {
            // The summary shows the kinematic moment, the design moment and the interface depth. A
            // failed estimate gets a fixed title instead.
            DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(57, 3);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oj());
            defaultInterpolatedStringHandler.AppendFormatted(kestirimSonucu.MomentKnM, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oK());
            defaultInterpolatedStringHandler.AppendFormatted(kestirimSonucu.TasarimMomentKnM, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oF());
            defaultInterpolatedStringHandler.AppendFormatted(kestirimSonucu.AraYuzeyDerinlikM, ahl.akr.BM());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.ok());
            baslik = defaultInterpolatedStringHandler.ToStringAndClear();
        }
        A(baslik, satirlar);
    }

    /// <summary>Grup kazık hesabını yapar, sonuçları analiz notlarına yansıtır.</summary>
    private void GrupKazikAnalizi()
    {
        KazikProjeModeli proje = bagliPlan.Proje;
        KazikProjesi kazikProjesi = proje.HesapProjesi();
        List<KazikYeri> kaziklar = proje.Kaziklar;
        // The group extents stay 0 when there are fewer than two piles, and the zeros go into
        // GrupKazik.Hesapla unchanged.
        double grupBbM = 0.0;
        double grupHM = 0.0;
        if (kaziklar.Count >= 2)
        {
            double capM = proje.Kazik.CapM;
            // The extent is the span of pile positions plus one diameter, so both outer faces are
            // included. For example, X values of 0 and 3 with a 0.8 m diameter give 3.8 m.
            grupBbM = kaziklar.Max((KazikYeri k) => k.X) - kaziklar.Min((KazikYeri k) => k.X) + capM;
            grupHM = kaziklar.Max((KazikYeri k) => k.Y) - kaziklar.Min((KazikYeri k) => k.Y) + capM;
            // The pile count is written into the calculation project only for real groups; a
            // single pile keeps whatever HesapProjesi set.
            kazikProjesi.GrupAdet = kaziklar.Count;
            // The row spacing is copied from the previous group result's governing static entry
            // only when that result was computed and its SDOrani is above 1e-9. The result
            // computed below stays local and does not update grupSonuc.
            if (grupSonuc?.Hesaplandi == true && grupSonuc.SDOrani > 1E-09)
            {
                kazikProjesi.GrupAralikM = grupSonuc.YonetenStatik.SiraAralikM;
            }
        }
        GrupSonucu grupSonucu = GrupKazik.Hesapla(kazikProjesi, grupBbM, grupHM);
        List<string> satirlar = new List<string> { ahl.akr.oL(), ahl.akr.ol() };
        int num = 22;
        // The count text and the extent text are built separately and joined into one line. A
        // single pile gets a fixed text instead of the two extents.
        DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(num, 1);
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oM());
        defaultInterpolatedStringHandler.AppendFormatted(kaziklar.Count);
        string adetMetni = defaultInterpolatedStringHandler.ToStringAndClear();
        string yayilimMetni;
        if (kaziklar.Count >= 2)
        {
            num = 31;
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(num, 2);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oN());
            defaultInterpolatedStringHandler.AppendFormatted(grupBbM, ahl.akr.ai());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.ap());
            defaultInterpolatedStringHandler.AppendFormatted(grupHM, ahl.akr.ai());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.on());
            yayilimMetni = defaultInterpolatedStringHandler.ToStringAndClear();
        }
        else
        {
            yayilimMetni = ahl.akr.om();
        }
        satirlar.Add(adetMetni + yayilimMetni);
        satirlar.AddRange(grupSonucu.Notlar);
        string baslik;
        // The title holds the decisive load, the governing case (Belirleyici), the sum of the
        // single-pile capacities and the block design capacity. It appears only when the group
        // calculation succeeded.
        if (grupSonucu.Hesaplandi)
        {
            num = 48;
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(num, 4);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oo());
            defaultInterpolatedStringHandler.AppendFormatted(grupSonucu.KararKn, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.lu());
            defaultInterpolatedStringHandler.AppendFormatted(grupSonucu.Belirleyici);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.lV());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oP());
            defaultInterpolatedStringHandler.AppendFormatted(grupSonucu.ToplamTekilKn, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.op());
            defaultInterpolatedStringHandler.AppendFormatted(grupSonucu.BlokTasarimKn, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.BR());
            baslik = defaultInterpolatedStringHandler.ToStringAndClear();
        }
        else
        {
            baslik = ahl.akr.oO();
        }
        A(baslik, satirlar);
    }

    /// <summary>Yapısal koşul denetimlerini çalıştırır, uyarı ve bilgileri analiz notlarına yazar.</summary>
    private void YapisalKosulDenetimi()
    {
        KosulSonucu kosulSonucu = YapisalKosullar.Denetle(bagliPlan.Proje.HesapProjesi());
        List<string> satirlar = new List<string> { ahl.akr.oQ() };
        // Each section header is added only when its list has entries. Warnings and information
        // lines get different prefixes, so they can be told apart in the single note list.
        if (kosulSonucu.Uyari.Count > 0)
        {
            satirlar.Add(ahl.akr.oq());
            satirlar.AddRange(from u in kosulSonucu.Uyari
                          select ahl.akr.oR() + u);
        }
        if (kosulSonucu.Bilgi.Count > 0)
        {
            satirlar.Add(ahl.akr.bf());
            satirlar.Add(ahl.akr.@or());
            satirlar.AddRange(from u in kosulSonucu.Bilgi
                          select ahl.akr.oS() + u);
        }
        // A closing line is always appended, whether or not any warnings or information were
        // found.
        satirlar.Add(ahl.akr.bf());
        satirlar.Add(OrtakDil.K(ahl.akr.os()));
        string baslik;
        // The title reports the warning count whenever the result is not Temiz. A clean result
        // gets a fixed title.
        if (!kosulSonucu.Temiz)
        {
            DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(34, 1);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oT());
            defaultInterpolatedStringHandler.AppendFormatted(kosulSonucu.Uyari.Count);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.ot());
            baslik = defaultInterpolatedStringHandler.ToStringAndClear();
        }
        else
        {
            baslik = ahl.akr.oU();
        }
        A(baslik, satirlar);
    }

    /// <summary>Zemin profilinden bodrum perdesi hesabı yapar; sonuçları tabloya basar, Pp ve efektif gerilme diyagramlarını çizer.</summary>
    private void BodrumPerdesiAnalizi()
    {
        KazikTemelleri.Proje.KazikProjeModeli p = bagliPlan.Proje!;
        // Without a soil profile the handler shows a fixed title and one line, then stops before
        // any calculation or chart change.
        if (!p.Zemin.Var!)
        {
            A(ahl.akr.ou(), new[] { ahl.akr.oV() });
            return;
        }

        double ust = p.Zemin.UstKotM;
        // The excavation elevation is the soil top minus the foundation depth when that depth
        // exceeds 0.05 m; otherwise the pile top elevation is used. For example, soil top 100 m
        // and depth 3 m give 97 m.
        double kaz = p.TemelDerinligiM > 0.05 ? p.Zemin.UstKotM - p.TemelDerinligiM : p.Kazik.UstKotM;
        var sonuc = KazikTemelleri.Hesap.BodrumPerdesiPy.Profil(p.Zemin, ust, kaz, 0.0);

        var satirlar = new List<string> { ahl.akr.ov() };
        int v = 67;
        // The header line shows the top elevation, the excavation elevation and the basement
        // storey count.
        DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(v, 3);
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oW());
        defaultInterpolatedStringHandler.AppendFormatted(ust, ahl.akr.ai());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.ow());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oX());
        defaultInterpolatedStringHandler.AppendFormatted(kaz, ahl.akr.ai());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.ox());
        defaultInterpolatedStringHandler.AppendFormatted(p.BodrumKatAdedi);
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.ao());
        satirlar.Add(defaultInterpolatedStringHandler.ToStringAndClear());
        satirlar.AddRange(sonuc.Notlar);

        // One fixed-width table row is written per profile row. A positive alignment pads on the
        // left, and -16 left-aligns the layer name in 16 characters so the columns line up.
        if (sonuc.Satirlar.Count > 0)
        {
            satirlar.Add(ahl.akr.bf());
            satirlar.Add(ahl.akr.oY());
            foreach (var s in sonuc.Satirlar)
            {
                v = 12;
                defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(v, 6);
                defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.B());
                defaultInterpolatedStringHandler.AppendFormatted(s.DerinlikM, 9, ahl.akr.ai());
                defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.B());
                defaultInterpolatedStringHandler.AppendFormatted(s.Tabaka, -16);
                defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.B());
                defaultInterpolatedStringHandler.AppendFormatted(s.SvEfKpa, 8, ahl.akr.BM());
                defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.B());
                defaultInterpolatedStringHandler.AppendFormatted(s.PpKpa, 9, ahl.akr.BM());
                defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.B());
                defaultInterpolatedStringHandler.AppendFormatted(s.DeltaMaksMm, 9, ahl.akr.BM());
                defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.B());
                defaultInterpolatedStringHandler.AppendFormatted(s.PKpa, 9, ahl.akr.BM());
                satirlar.Add(defaultInterpolatedStringHandler.ToStringAndClear());
            }
        }

        string baslik;
        // The title gives the resultant, its lever arm and the wall height only when the profile
        // was computed.
        if (!sonuc.Hesaplandi)
        {
            baslik = ahl.akr.oy();
        }
        else
        {
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(45, 3);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oZ());
            defaultInterpolatedStringHandler.AppendFormatted(sonuc.BileskeKnM, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.oz());
            defaultInterpolatedStringHandler.AppendFormatted(sonuc.KolM, ahl.akr.ai());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.nI());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PA());
            defaultInterpolatedStringHandler.AppendFormatted(sonuc.DuvarYuksekligiM, ahl.akr.ai());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.nL());
            baslik = defaultInterpolatedStringHandler.ToStringAndClear();
        }
        A(baslik, satirlar);

        // The chart is redrawn only for a computed profile, after the notes are shown. On failure
        // the previous chart stays on screen.
        if (!sonuc.Hesaplandi)
        {
            return;
        }

        egriTuvali.Temizle();
        egriTuvali.BaslikX = ahl.akr.Pa();
        egriTuvali.BaslikY = ahl.akr.PB();
        egriTuvali.YAsagiPozitif = true;
        // The passive pressure and the effective vertical stress are each plotted against depth,
        // with depth downward like the moment diagram.
        egriTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.Pb(),
            sonuc.Satirlar.Select(s => (s.PpKpa, s.DerinlikM)).ToList(), seriRenkleri[1], false, EgriTuvali.Bicim.Cizgi, 8f));
        egriTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.PC(),
            sonuc.Satirlar.Select(s => (s.SvEfKpa, s.DerinlikM)).ToList(), seriRenkleri[0], false, EgriTuvali.Bicim.Cizgi, 8f));
    }

    /// <summary>Kazık başı rijitliklerini hesaplar ve analiz notlarına yazar.</summary>
    private void BasRijitligiAnalizi()
    {
        BasRijitligiSonucu basRijitligiSonucu = BasRijitligi.Hesapla(bagliPlan.Proje.HesapProjesi(), 0.0, 0);
        // Six fixed header lines come before the calculation's notes.
        List<string> satirlar = new List<string>
        {
            ahl.akr.Pc(),
            ahl.akr.PD(),
            ahl.akr.Pd(),
            ahl.akr.PE(),
            ahl.akr.Pe(),
            ahl.akr.PF()
        };
        satirlar.AddRange(basRijitligiSonucu.Notlar);
        // The three head stiffnesses Kyy, Kyt and Ktt get one line each only when the calculation
        // succeeded.
        if (basRijitligiSonucu.Hesaplandi)
        {
            satirlar.Add(ahl.akr.bf());
            DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(14, 1);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.Pf());
            defaultInterpolatedStringHandler.AppendFormatted(basRijitligiSonucu.KyyKnM, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PG());
            satirlar.Add(defaultInterpolatedStringHandler.ToStringAndClear());
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(16, 1);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.Pg());
            defaultInterpolatedStringHandler.AppendFormatted(basRijitligiSonucu.KytKn, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PH());
            satirlar.Add(defaultInterpolatedStringHandler.ToStringAndClear());
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(17, 1);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.Ph());
            defaultInterpolatedStringHandler.AppendFormatted(basRijitligiSonucu.KttKnM, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PI());
            satirlar.Add(defaultInterpolatedStringHandler.ToStringAndClear());
            satirlar.Add(ahl.akr.bf());
            satirlar.Add(OrtakDil.K(ahl.akr.Pi()));
        }
        // The title uses the same number format for Kyy and Ktt. A failed calculation gets a fixed
        // title.
        A(basRijitligiSonucu.Hesaplandi ? (ahl.akr.Pj() + basRijitligiSonucu.KyyKnM.ToString(ahl.akr.gn()) + ahl.akr.PK() + basRijitligiSonucu.KttKnM.ToString(ahl.akr.gn()) + ahl.akr.PI()) : ahl.akr.PJ(), satirlar);
    }

    /// <summary>Kazığın betonarme kesit hesabını yapar, yapısal koşulları denetler, notları ve etkileşim diyagramını günceller.</summary>
    private void BetonarmeKesitAnalizi()
    {
        KazikProjeModeli x = bagliPlan.Proje!;
        // With a lateral result, the design moment is its maximum moment; otherwise the
        // derinlikKutusu value is used.
        double num = (yanalSonuc != null) ? yanalSonuc.MaksMomentKnM : (double)derinlikKutusu.Value;
        // Shear is the largest absolute shear in the lateral result when that result has shear
        // values. Otherwise the momentKutusu value is used.
        double num2 = (yanalSonuc != null && yanalSonuc.KesmeKn.Length != 0) ? Math.Abs(yanalSonuc.KesmeKn.Max(k => Math.Abs(k))) : (double)momentKutusu.Value;
        // The source label records which of the two inputs supplied the moment and shear.
        string kaynak = (yanalSonuc != null) ? ahl.akr.PL() : ahl.akr.Pk();
        BetonarmeSonucu betonarmeSonucu = KazikBetonarme.Coz(x.Kazik, EksenelYukKn(), num, num2, true);
        List<string> list = new List<string> { ahl.akr.Pl() };
        DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(37, 4);
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PM());
        defaultInterpolatedStringHandler.AppendFormatted(kaynak);
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.Pm());
        defaultInterpolatedStringHandler.AppendFormatted(EksenelYukKn(), ahl.akr.BM());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PN());
        defaultInterpolatedStringHandler.AppendFormatted(num, ahl.akr.BM());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.Pn());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PO());
        defaultInterpolatedStringHandler.AppendFormatted(num2, ahl.akr.BM());
        defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.ls());
        list.Add(defaultInterpolatedStringHandler.ToStringAndClear());
        list.AddRange(betonarmeSonucu.Notlar);
        // The structural conditions are checked again only when the section was solved. Their
        // warnings and information lines get the same prefixes as in YapisalKosulDenetimi, and a
        // closing line is added only for a Temiz result.
        if (betonarmeSonucu.Hesaplandi)
        {
            KosulSonucu kosulSonucu = YapisalKosullar.Denetle(bagliPlan.Proje.HesapProjesi());
            list.Add(ahl.akr.bf());
            list.Add(ahl.akr.Po());
            foreach (string u in kosulSonucu.Uyari)
            {
                list.Add(ahl.akr.oR() + u);
            }
            foreach (string u2 in kosulSonucu.Bilgi)
            {
                list.Add(ahl.akr.oS() + u2);
            }
            if (kosulSonucu.Temiz)
            {
                list.Add(ahl.akr.PP());
            }
        }
        string text;
        if (!betonarmeSonucu.Hesaplandi)
        {
            text = ahl.akr.Pp();
        }
        else
        {
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(23, 1);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.PQ());
            defaultInterpolatedStringHandler.AppendFormatted(betonarmeSonucu.MrKnM, ahl.akr.gn());
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.Pq());
            string text2 = defaultInterpolatedStringHandler.ToStringAndClear();
            string text3;
            // A non-finite interaction ratio, infinite or NaN, is shown as a fixed text instead of
            // a formatted number.
            if (!double.IsFinite(betonarmeSonucu.PmOrani))
            {
                text3 = ahl.akr.PR();
            }
            else
            {
                text3 = betonarmeSonucu.PmOrani.ToString(ahl.akr.av());
            }
            string text4 = betonarmeSonucu.PmSagliyor ? ahl.akr.PS() : ahl.akr.Pr();
            defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(8, 1);
            defaultInterpolatedStringHandler.AppendLiteral(ahl.akr.Ps());
            // The reinforcement ratio is multiplied by 100 before formatting, so 0.012 appears as
            // 1.2.
            defaultInterpolatedStringHandler.AppendFormatted(betonarmeSonucu.DonatiOrani * 100.0, ahl.akr.av());
            text = text2 + text3 + text4 + defaultInterpolatedStringHandler.ToStringAndClear();
        }
        A(text, list);
        // The chart changes only when the section was solved and the interaction diagram has
        // points.
        if (!betonarmeSonucu.Hesaplandi || betonarmeSonucu.Diyagram.Count == 0)
        {
            return;
        }
        egriTuvali.Temizle();
        egriTuvali.BaslikX = ahl.akr.ND();
        egriTuvali.BaslikY = ahl.akr.Nz();
        // YAsagiPozitif is false here, so axial load grows upward, unlike the depth-based charts.
        egriTuvali.YAsagiPozitif = false;
        // Each diagram tuple is swapped so its second item goes on X and its first on Y.
        egriTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.PT(), (from d in betonarmeSonucu.Diyagram
                                                        select (d.Item2, d.Item1)).ToList(), seriRenkleri[0], false, EgriTuvali.Bicim.Cizgi, 8f));
        // The demand point is the absolute design moment with the axial load, drawn as a one-point
        // series so it can be compared against the diagram.
        egriTuvali.SeriEkle(new EgriTuvali.Seri(ahl.akr.Pt(), new List<(double, double)> { (Math.Abs(num), EksenelYukKn()) }, seriRenkleri[4], false, EgriTuvali.Bicim.Cizgi, 8f));
    }
}
