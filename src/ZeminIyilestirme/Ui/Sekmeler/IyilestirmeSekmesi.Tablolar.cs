/*
 * Fills the grids of the improvement tab from the project model and from cached results held in
 * SonSivilasma, SonFinalZemin and durum. Each method clears its grid before adding rows, so
 * calling one again replaces its rows rather than adding to them. When the needed result is null
 * or not yet computed, the method returns early and leaves that grid empty. FinalOzetiDoldur is
 * the only method here that recomputes a result: it stores a fresh FinalZemin result in
 * SonFinalZemin. The structural, settlement and capacity-summary fillers read SonFinalZemin, so
 * they show whatever FinalOzetiDoldur last stored.
 */
using System.Windows.Forms;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Rapor;

namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>
/// İyileştirme sekmesi.
/// </summary>
public sealed partial class IyilestirmeSekmesi : UserControl
{
    /// <summary>
    /// Lists each checked liquefaction row of SonSivilasma in ustTablo2 and colours it by outcome.
    /// It draws nothing until the check has run (Denetlendi).
    /// </summary>
    void SivilasmaSatirlariniDoldur()
    {
        ustTablo2.Rows.Clear();
        var r = SonSivilasma;
        if (r is null || !r.Denetlendi) return;
        foreach (var s in r.Satirlar)
        {
            var satir = A(ustTablo2);
            satir.Cells[S.DA()].Value = A(s.DerinlikM, S.aA());
            // An SptNo of zero or less gets S.cR() instead of a number, as do the other undefined
            // cells in this file.
            satir.Cells[S.De()].Value = s.SptNo > 0 ? s.SptNo.ToString() : S.cR();
            satir.Cells[S.bA()].Value = s.TabakaAdi;
            satir.Cells[S.DK()].Value = A(s.Kg, S.Di());
            satir.Cells[S.Dk()].Value = A(s.TDepremKpa, S.aA());
            satir.Cells[S.DL()].Value = A(s.TDepremAzaltilmisKpa, S.aA());
            satir.Cells[S.Dl()].Value = A(s.TrKpa, S.aA());
            satir.Cells[S.cM()].Value = A(s.FsOnce, S.cH());
            satir.Cells[S.DM()].Value = A(s.FsBaez, S.cH());
            satir.Cells[S.Dm()].Value = A(s.FsRayamajhi, S.cH());
            satir.Cells[S.DN()].Value = A(s.FsSonra, S.cH());
            // Rows marked DuyarsizKararDisi show the reason they were excluded from the decision,
            // not the Durum text.
            satir.Cells[S.DD()].Value = s.DuyarsizKararDisi ? s.KararDisiNedeni : s.Durum;

            // Excluded rows take the muted colour first, whatever SivilasmaVar says. Only rows
            // taking part in the decision get the warning or success colour.
            satir.DefaultCellStyle.ForeColor = s.DuyarsizKararDisi ? Tema.SolukMetin
                                               : (s.SivilasmaVar ? Tema.Uyari : Tema.Basari);
        }
    }

    /// <summary>
    /// Shows the per-depth structural check of the columns from the cached final-soil result. The
    /// grid stays empty until FinalOzetiDoldur has stored a result with a computed YapisalKontrol.
    /// </summary>
    void YapisalKolonTablosunuDoldur()
    {
        ustTablo8.Rows.Clear();
        var k = SonFinalZemin?.YapisalKontrol;
        if (k is null || !k.Hesaplandi) return;
        foreach (var s in k.Satirlar)
        {
            var satir = A(ustTablo8);
            satir.Cells[S.DA()].Value = A(s.DerinlikM, S.aA());
            satir.Cells[S.De()].Value = s.SptNo > 0 ? s.SptNo.ToString() : S.cR();
            satir.Cells[S.bA()].Value = s.TabakaAdi;
            satir.Cells[S.Dk()].Value = A(s.TDepremKpa, S.aA());
            satir.Cells[S.Dn()].Value = A(s.Omega, S.cH());
            satir.Cells[S.DO()].Value = A(s.EksenelKpa, S.aA());
            satir.Cells[S.Do()].Value = A(s.KaymaKpa, S.aA());
            satir.Cells[S.DP()].Value = A(s.CekmeKpa, S.aA());
            satir.Cells[S.Dp()].Value = A(s.CekmeKapasitesiKpa, S.aA());
            satir.Cells[S.DQ()].Value = A(s.CekmeOrani, S.cH());
            satir.Cells[S.Dq()].Value = A(s.KaymaOrani, S.cH());
            satir.Cells[S.DD()].Value = s.Durum;
            // Rows flagged Catlar are coloured as warnings, all others as success.
            satir.DefaultCellStyle.ForeColor = s.Catlar ? Tema.Uyari : Tema.Basari;
        }
    }


    /// <summary>
    /// Shows, for each layer, the settlement before and after improvement, then adds a totals row.
    /// The data comes from the OturmaAyrinti of the last cached final-soil result.
    /// </summary>
    void OturmaAyrintisiniDoldur()
    {
        ustTablo9.Rows.Clear();
        var o = SonFinalZemin?.OturmaAyrinti;
        if (o is null || !o.Hesaplandi) return;
        foreach (var s in o.Tabakalar)
        {
            var satir = A(ustTablo9);
            satir.Cells[S.bA()].Value = s.Ad;
            // Without durum the elevation itself is shown in place of a depth.
            satir.Cells[S.DR()].Value = A(durum?.Proje.Zemin.Derinlik(s.UstKotM) ?? s.UstKotM, S.aA());
            satir.Cells[S.Dr()].Value = A(durum?.Proje.Zemin.Derinlik(s.AltKotM) ?? s.AltKotM, S.aA());
            satir.Cells[S.cl()].Value = A(s.KalinlikM, S.aA());
            satir.Cells[S.DS()].Value = A(s.DeltaSigmaKpa, S.aA());
            // EsKpa is divided by 1000 before display, so 15000 is shown as 15.
            satir.Cells[S.Ds()].Value = A(s.EsKpa / 1000.0, S.aA());
            // This cell and the row colour depend on BolgedeMi. Layers outside the zone are also
            // coloured as warnings.
            satir.Cells[S.cP()].Value = s.BolgedeMi ? S.Dt() : S.DT();
            satir.Cells[S.DU()].Value = A(s.OncekiCm, S.Cx());
            satir.Cells[S.Du()].Value = A(s.SonrakiCm, S.Cx());
            // The reduction is 1 − after/before. For example, 4.0 cm before and 1.5 cm after gives
            // 0.625. A before-value under 1e-9 shows S.cR(), which avoids dividing by zero.
            satir.Cells[S.DV()].Value = s.OncekiCm < 1e-9 ? S.cR()
                                           : A(1.0 - s.SonrakiCm / s.OncekiCm, S.Dv());
            if (!s.BolgedeMi) satir.DefaultCellStyle.ForeColor = Tema.Uyari;
        }

        // The totals row is added after all layer rows and applies the same zero guard to the
        // summed settlements. It uses the header font at 8.5.
        var t = A(ustTablo9);
        t.Cells[S.bA()].Value = S.cr();
        t.Cells[S.DU()].Value = A(o.OncekiToplamCm, S.Cx());
        t.Cells[S.Du()].Value = A(o.SonrakiToplamCm, S.Cx());
        t.Cells[S.DV()].Value = o.OncekiToplamCm < 1e-9 ? S.cR()
                                   : A(1.0 - o.SonrakiToplamCm / o.OncekiToplamCm, S.Dv());
        t.DefaultCellStyle.Font = Tema.Baslik(8.5f);
    }

    void KapasiteTabakaTablosunuDoldur(ProjeModeli m)
    {
        ustTablo4.Rows.Clear();
        ustTablo5.Rows.Clear();
        // Both tables are cleared first, but only the one matching the method is filled. Stone
        // columns fill ustTablo4 and every other method fills ustTablo5.
        if (m.Kolonlar.Count == 0 || !m.Zemin.Var) return;

        // Decides which of the two grids is filled. Only TasKolon uses ustTablo4.
        bool ta = m.Yontem == IyilestirmeYontemi.TasKolon;
        var k = KolonKapasitesi.Hepsi(m);
        if (k.Count == 0) return;

        // Only the layers of the first capacity result are listed, even when KolonKapasitesi.Hepsi
        // returns several.
        foreach (var t in k[0].Tabakalar)
        {
            if (ta)
            {
                var satir = A(ustTablo4);
                satir.Cells[S.bA()].Value = t.Ad;
                satir.Cells[S.DW()].Value = t.ZeminSinifi;
                satir.Cells[S.DR()].Value = A(m.Zemin.Derinlik(t.UstKotM), S.aA());
                satir.Cells[S.Dr()].Value = A(m.Zemin.Derinlik(t.AltKotM), S.aA());
                satir.Cells[S.Dw()].Value = A(t.EtkinKalinlikM, S.aA());
                satir.Cells[S.DX()].Value = A(t.SptOrt, S.Cx());
                satir.Cells[S.Dx()].Value = A(t.CapM, S.aA());
                satir.Cells[S.DY()].Value = A(t.CeperAlaniM2, S.Cx());
                satir.Cells[S.Dy()].Value = A(t.CeperMpa, S.U());
                satir.Cells[S.DZ()].Value = A(t.CeperTonM2, S.Cx());
                satir.Cells[S.Dz()].Value = A(t.SurtunmeTon, S.aA());
            }
            else
            {
                var satir = A(ustTablo5);
                satir.Cells[S.bA()].Value = t.Ad;
                satir.Cells[S.DW()].Value = t.ZeminSinifi;
                satir.Cells[S.DR()].Value = A(m.Zemin.Derinlik(t.UstKotM), S.aA());
                satir.Cells[S.Dr()].Value = A(m.Zemin.Derinlik(t.AltKotM), S.aA());
                satir.Cells[S.Dw()].Value = A(t.EtkinKalinlikM, S.aA());
                satir.Cells[S.dA()].Value = A(t.Alfa, S.aA());
                satir.Cells[S.da()].Value = A(t.CKpa, S.aA());
                satir.Cells[S.dB()].Value = A(t.K0, S.Cx());
                satir.Cells[S.db()].Value = A(t.SigmaVefKpa, S.aA());
                satir.Cells[S.dC()].Value = A(t.TanDelta, S.Cx());
                // The LcM text gets one of two suffixes, depending on whether the critical-depth
                // limit was applied to this layer.
                satir.Cells[S.dc()].Value = A(t.LcM, S.aA()) + (t.KritikDerinlikAktif ? S.dD() : S.BI());
                satir.Cells[S.DZ()].Value = A(t.CeperTonM2, S.Cx());
                satir.Cells[S.Dz()].Value = A(t.SurtunmeTon, S.aA());
            }
        }
    }

    /// <summary>
    /// Builds the column-capacity summary in alt1Tablo1 from the first capacity result, then the
    /// liquefaction summary. The column count row is always written. With no columns or no soil,
    /// one more row follows and the method stops.
    /// </summary>
    void KolonKapasiteOzetiniDoldur(ProjeModeli m)
    {
        alt1Tablo1.Rows.Clear();

        A(S.dd(), m.Kolonlar.Count.ToString(), S.dE());
        if (m.Kolonlar.Count == 0 || !m.Zemin.Var)
        {
            A(S.cR(), S.de(), S.BI());
            return;
        }

        var sonuclar = KolonKapasitesi.Hepsi(m);
        if (sonuclar.Count == 0) return;

        var k = sonuclar[0];
        A(S.dF(), A(k.GuvenlikFaktoru, S.aA()), S.BI());
        A(S.df(), A(KapasiteSonucu.Ton(k.SurtunmeKn), S.Cx()), S.Dz());
        A(S.dG(), A(KapasiteSonucu.Ton(k.UcKn), S.Cx()), S.Dz());
        // UcBirimKpa is divided by 9.807 for display, so 196.14 is shown as 20.00.
        A(S.dg(), A(k.UcBirimKpa / 9.807, S.aA()), S.dH());
        A(S.dh(), A(KapasiteSonucu.Ton(k.ToplamKn), S.Cx()), S.Dz());
        A(S.dI(), A(KapasiteSonucu.Ton(k.GeoteknikKn), S.Cx()), S.Dz());

        A(S.di(), A(KapasiteSonucu.Ton(k.YapisalTavanKn), S.Cx()), S.Dz());
        A(S.dJ(), A(KapasiteSonucu.Ton(k.YapisalKirilmaKn), S.Cx()), S.Dz());
        A(S.dj(), A(KapasiteSonucu.Ton(k.YapisalTasarimKn), S.Cx()), S.Dz());
        // The design-capacity row also names the governing check (k.Belirleyici) after the value.
        A(S.dK(), A(KapasiteSonucu.Ton(k.TasarimKn), S.Cx()) + S.dk() + k.Belirleyici
           + S.Bp(), S.Dz());

        // The total bearing value is computed with the group effect of the whole column layout,
        // not only the single-column result k.
        double tasimaTon = KapasiteSonucu.Ton(RaporAlanlari.ToplamTasimaKn(m, k, GrupEtkisi.Hesapla(m)));
        A(S.dL(), A(tasimaTon, S.ce()), S.Dz());

        A(S.dl(), A(k.BoyCapOrani, S.cH()), S.BI());

        // Every method other than Dsm reads BetaE from the Jet settings.
        double beta = m.Yontem == IyilestirmeYontemi.Dsm ? m.Dsm.BetaE : m.Jet.BetaE;
        A(S.dM(), A(beta, S.al()), S.dm());

        // The eta angle is added to the Nq method name only when that method uses it.
        A(S.dN(), NqYontemiAdlari.Ad(m.Ayarlar.NqYontemi)
            + (NqYontemiAdlari.EtaKullanir(m.Ayarlar.NqYontemi)
                ? S.dn() + m.Ayarlar.JanbuEtaDerece.ToString(S.ce()) + S.dO() : S.BI()), S.BI());

        var f = SonFinalZemin;
        // The before and after T rows appear only when the cached final-soil result has both
        // Hesaplandi and THesaplandi set.
        if (f is not null && f.Hesaplandi && f.THesaplandi)
        {
            A(S.@do(), A(f.OncekiT, S.aA()), S.dm());
            A(S.dP(), A(f.FinalT, S.aA()), S.dm());
        }

        // Injection writes its summary to the bilgiEtiketi label and returns early, so it never shows the
        // liquefaction summary.
        if (m.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            var enj = EnjeksiyonOzet.Kur(m, true);
            bilgiEtiketi.Text = enj.Metin;
            bilgiEtiketi.ForeColor = enj.Uygun ? Tema.Basari : Tema.Uyari;
            return;
        }

        // The liquefaction block is shown only after the check has run. Injection never reaches
        // this point, because it returns above.
        var s = SonSivilasma;
        if (s is not null && s.Denetlendi)
        {
            A(S.dp(), S.BI(), S.BI());
            A(S.dQ(), ArTanimiAdlari.Ad(s.Tanim), S.BI());
            A(S.dq(), KgYontemiAdlari.Ad(s.Payda), S.BI());
            A(S.DF(), A(s.Ar, S.dR()), S.BI());
            A(S.dr(), A(s.Gr, S.Cx()), S.BI());
            A(S.dS(), A(s.Kg, S.Df()), S.BI());
            // The label of the row count changes with SptKotundan.
            A(S.ds() + (s.SptKotundan ? S.ba() : S.bA()), s.Satirlar.Count.ToString(), S.dE());
            A(S.dT(), s.KalanSivilasma.ToString(), S.dE());
            A(S.dt(), A(s.KgBaez, S.Df()), S.BI());
            A(S.dU(), A(s.KgRayamajhi, S.Df()), S.BI());
            A(S.du(), KgYontemiAdlari.Ad(s.Yontem), S.BI());
            // The lambda and gamma row is added only for the Rayamajhi method.
            if (s.Yontem == KgYontemi.Rayamajhi)
                A(S.dV(), A(s.Lambda, S.cH()) + S.dv() + s.HesapGamaR.ToString(S.Df()), S.BI());
            // Kg is shown as a percentage reduction, so Kg = 0.35 gives 65.
            A(S.dW(), A((1.0 - s.Kg) * 100.0, S.al()), S.dw());
            A(S.dX(), s.KalanBaez.ToString(), S.dE());
            A(S.dx(), s.KalanRayamajhi.ToString(), S.dE());
            // There are three outcomes. Yeterli gives one text. If some rows remain and every one
            // of them lies outside (KalanIceride 0, KalanDisarida > 0), the outside count is
            // shown. Any other case gives a third text.
            A(S.dY(), s.Yeterli ? S.EA()
                       : s.KalanIceride == 0 && s.KalanDisarida > 0
                         ? S.dZ() + s.KalanDisarida + S.dz()
                         : S.dy(), S.BI());
        }
    }

    /// <summary>
    /// Recomputes the final-soil result for durum.Proje, stores it in SonFinalZemin and writes a
    /// summary of it to alt1Tablo2. Nothing is computed or stored when durum is null.
    /// </summary>
    void FinalOzetiDoldur()
    {
        alt1Tablo2.Rows.Clear();
        if (durum is null) return;

        var fz = FinalZemin.Hesapla(durum.Proje);
        SonFinalZemin = fz;

        var siv = SonSivilasma;
        // There are three cases: checked and adequate, checked but not adequate (built from siv
        // itself), or not checked at all.
        string sivDurum = siv is not null && siv.Denetlendi && siv.Yeterli
            ? S.Eb()
            : (siv is not null && siv.Denetlendi ? A(siv) : S.EB());
        a(S.Ea(), sivDurum, S.BI());

        // When the final result cannot be computed, only the column safe-capacity rows (if that
        // capacity is positive) and the notes are shown.
        if (!fz.Hesaplandi)
        {
            if (fz.KolonGuvenliKn > 1e-9)
            {
                a(S.BI(), S.BI(), S.BI());
                // The stone-column ultimate row is added only when that value is positive. This
                // holds in both branches.
                if (fz.TasKolonQultKpa > 1e-9)
                    a(S.EC(), A(fz.TasKolonQultKpa / 9.807, S.aA()) + S.dk() + fz.TasKolonBelirleyici + S.Bp(), S.dH());
                a(S.Ec(), A(FinalZeminSonucu.Ton(fz.KolonGuvenliKn), S.Cx()), S.Dz());
                a(S.ED(), A(fz.KolonGuvenliKpa / 9.807, S.aA()), S.dH());
                a(S.Ed(), S.EE(), S.BI());
            }
            a(S.BI(), S.BI(), S.BI());
            foreach (var notMetni in fz.Notlar)
                a(S.BI(), notMetni, S.BI());
            return;
        }

        a(S.BI(), S.BI(), S.BI());
        a(S.Ee(), A(fz.OncekiTasimaKpa / 9.807, S.aA()), S.dH());
        a(S.EF(), A(fz.OncekiOturmaCm, S.Cx()), S.Ef());
        a(S.EG(), fz.OncekiAniOturmaCm > 1e-9 ? A(fz.OncekiAniOturmaCm, S.Cx()) : S.Eg(), S.Ef());
        a(S.EH(), fz.THesaplandi ? A(fz.OncekiT, S.aA()) : S.cR(), S.dm());
        a(S.Eh(), A(fz.GamaRv, S.aA()), S.dm());
        a(S.EI(), A(fz.OncekiKsKnM3 / 9.807, S.Cx()), S.Ei());

        a(S.BI(), S.BI(), S.BI());
        a(S.DF(), A(fz.Ar, S.dR()), ArTanimiAdlari.Ad(fz.Tanim));
        if (fz.TasKolonQultKpa > 1e-9)
            a(S.EC(), A(fz.TasKolonQultKpa / 9.807, S.aA()) + S.dk() + fz.TasKolonBelirleyici + S.Bp(), S.dH());
        a(S.Ec(), A(FinalZeminSonucu.Ton(fz.KolonGuvenliKn), S.Cx()), S.Dz());
        a(S.ED(), A(fz.KolonGuvenliKpa / 9.807, S.aA()), S.dH());
        // The label shows whether Es was entered by hand (EsElle).
        a(S.EJ() + (fz.EsElle ? S.EK() : S.Ej()), A(fz.EsKpa / 1000.0, S.aA()), S.Ek());
        a(S.EL(), A(fz.EkompKpa / 1000.0, S.aA()), S.Ek());
        a(S.El(), A(fz.ModulOrani, S.Cx()), S.dm());

        var o = fz.OturmaAyrinti;
        if (o is not null && o.Hesaplandi)
        {
            a(S.BI(), S.BI(), S.BI());
            a(S.EM(), S.BI(), S.BI());
            a(S.Em(), A(o.EtkiDerinligiM, S.aA()), S.EN());
            a(S.En(), o.Yayilim == YayilimYontemi.Boussinesq ? S.Eo() : S.EO(), S.BI());
            // A null Paylasim shows 0 for both n values and 1.0 for the reduction. This keeps
            // these rows present even without sharing data.
            a(S.EP(), A(o.Paylasim?.NElastik ?? 0.0, S.aA()), S.dm());
            // A suffix is added when the n value was clipped.
            a(S.Ep(), A(o.Paylasim?.N ?? 0.0, S.aA()) + ((o.Paylasim?.Kirpildi ?? false) ? S.EQ() : S.BI()), S.dm());
            a(S.Eq(), A(o.Paylasim?.OturmaAzaltimi ?? 1.0, S.U()), S.dm());
            a(S.ER(), A(o.OncekiBolgeCm, S.Cx()), S.Ef());
            a(S.Er(), A(o.OncekiAltCm, S.Cx()), S.Ef());
            a(S.ES(), A(o.SonrakiBolgeCm, S.Cx()), S.Ef());
            a(S.Es(), A(o.SonrakiAltCm, S.Cx()), S.Ef());
            a(S.ET(), A(o.EsdegerAyakCm, S.Cx()), S.Ef());
            a(S.Et(), A(o.EsdegerModulKpa / 1000.0, S.aA()), S.Ek());
            a(S.BI(), S.BI(), S.BI());
            a(S.EU(), S.BI(), S.BI());
            // The spring and subgrade values are divided by 9.807 for display.
            a(S.Eu(), A(o.KolonYayiKnM / 9.807, S.al()), S.EV());
            a(S.Ev(), A(o.ZeminYatagiKnM3 / 9.807, S.al()), S.Ei());
            a(S.EW(), A(o.OrtalamaKsKnM3 / 9.807, S.al()), S.Ei());
        }

        var y = fz.YapisalKontrol;
        if (y is not null && y.Hesaplandi)
        {
            a(S.BI(), S.BI(), S.BI());
            a(S.Ew(), S.BI(), S.BI());
            a(S.EX(), A(y.CekmeDayanimiKpa / 9.807, S.aA()), S.dH());
            a(S.Ex(), A(y.KaymaDayanimiKpa / 9.807, S.aA()), S.dH());
            // Shown as cracking rows over total rows. The third cell depends on whether the
            // structural check is adequate.
            a(S.EY(), $"{y.CatlayanAdet}{S.Bw()}{y.Satirlar.Count}", y.Yeterli ? S.EZ() : S.Ey());
        }

        a(S.BI(), S.BI(), S.BI());
        a(S.Ez(), A(fz.FinalTasimaKpa / 9.807, S.Cx()), S.dH());
        a(S.eA(), A(fz.FinalOturmaCm, S.Cx()), S.Ef());
        // The final immediate settlement, T and ks are shown only when THesaplandi is set;
        // otherwise they show S.cR().
        a(S.ea(), fz.THesaplandi ? A(fz.FinalAniOturmaCm, S.Cx()) : S.cR(), S.Ef());
        a(S.eB(), fz.THesaplandi ? A(fz.FinalT, S.aA()) : S.cR(), S.dm());
        a(S.eb(), fz.THesaplandi ? A(fz.FinalKsKnM3 / 9.807, S.Cx()) : S.cR(), S.Ei());
        a(S.BI(), S.BI(), S.BI());
        // The notes of the result are always listed last, one per row.
        foreach (var notMetni in fz.Notlar)
            a(S.BI(), notMetni, S.BI());
    }

    /// <summary>
    /// Lists each column of the model in alt2Tablo1 with its position, diameter, elevations, length
    /// and stage.
    /// </summary>
    void KolonListesiniDoldur(ProjeModeli m)
    {
        alt2Tablo1.Rows.Clear();
        foreach (var k in m.Kolonlar)
        {
            var satir = A(alt2Tablo1);
            satir.Cells[S.eC()].Value = k.No;
            satir.Cells[S.ec()].Value = A(k.X, S.Cx());
            satir.Cells[S.eD()].Value = A(k.Y, S.Cx());
            satir.Cells[S.Dx()].Value = A(k.CapM, S.aA());
            // Column elevations are shown as stored. Unlike the layer tables, they are not turned
            // into depths.
            satir.Cells[S.DR()].Value = A(k.UstKotM, S.aA());
            satir.Cells[S.Dr()].Value = A(k.AltKotM, S.aA());
            satir.Cells[S.ed()].Value = A(k.BoyM, S.aA());
            // Stage 0 shows S.cR() instead of a number.
            satir.Cells[S.eE()].Value = k.Kademe == 0 ? S.cR() : k.Kademe.ToString();
        }
    }

    /// <summary>
    /// Lists each soil layer of the model in alt2Tablo2. Elevations are shown as depths, and each
    /// row includes the layer's average SPT from m.Zemin.
    /// </summary>
    void TabakaListesiniDoldur(ProjeModeli m)
    {
        alt2Tablo2.Rows.Clear();
        foreach (var t in m.Zemin.Tabakalar)
        {
            var satir = A(alt2Tablo2);
            satir.Cells[S.ee()].Value = t.Ad;
            satir.Cells[S.eF()].Value = t.Sinif.ToString();
            satir.Cells[S.DR()].Value = A(m.Zemin.Derinlik(t.UstKotM), S.aA());
            satir.Cells[S.Dr()].Value = A(m.Zemin.Derinlik(t.AltKotM), S.aA());
            satir.Cells[S.ef()].Value = A(t.GamaKnM3, S.aA());
            satir.Cells[S.da()].Value = A(t.KohezyonKpa, S.aA());
            satir.Cells[S.eG()].Value = A(t.SurtunmeAcisiDerece, S.al());
            // The EKpa and GKpa moduli are divided by 1000 before display.
            satir.Cells[S.eg()].Value = A(t.EKpa / 1000.0, S.aA());
            satir.Cells[S.eH()].Value = A(t.GKpa / 1000.0, S.aA());
            satir.Cells[S.DX()].Value = A(m.Zemin.OrtalamaSpt(t), S.aA());
            satir.Cells[S.eh()].Value = A(t.Idi, S.al());
            // Drenajsiz gets one text, and every other stress state gets the other.
            satir.Cells[S.DD()].Value = t.Durum == GerilmeDurumu.Drenajsiz ? S.ei() : S.eI();
        }
    }
}
