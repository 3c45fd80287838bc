/*
 * Builds the worksheet's quantity, material and cost breakdown from a ProjeModeli and writes a
 * liquefaction summary into a status label. ImalatTablosunuDoldur clears alt2Tablo4 first. It then
 * passes values to A in a fixed order: column counts, lengths, volumes and areas, an estimated
 * duration, MaliyetHesabi results, MalzemeMetraji results and finally cost items.
 * BilgiEtiketiniYaz reads the SonSivilasma and SonFinalZemin fields and sets both the label text
 * and its colour from them.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Plan;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>
/// Zemin İyileştirme Modülü'nün çalışma yüzeyi: imalat miktarı, malzeme ve
/// maliyet dökümünü çalışma tablosuna, sıvılaşma denetiminin özetini ise durum
/// etiketine yazar.
/// </summary>
public sealed partial class IyilestirmeSekmesi : UserControl
{
    private void ImalatTablosunuDoldur(ProjeModeli proje)
    {
        // Clearing before anything else means a repeated call starts from an empty table.
        alt2Tablo4.Rows.Clear();
        // With no columns there is nothing to measure, so one fixed call is made and none of the
        // cost or material calculations run.
        if (proje.Kolonlar.Count == 0)
        {
            A(ua.vw.FV(), ua.vw.ce(), ua.vw.dE(), ua.vw.Fv());
            return;
        }

        // The usable-area polygon is measured only when it has at least three vertices, the fewest
        // that enclose an area; otherwise the whole site area is used.
        double kullanilabilirAlanM2 = durum.KullanilabilirAlan.Count >= 3 ? Geometri.Alan(durum.KullanilabilirAlan) : proje.Alan.AlanM2;
        // Waste percentage becomes a multiplier: FireYuzdesi 5 gives 1.05, so 100 m3 of volume is
        // reported as 105 m3 on the wasted-volume line.
        double fireCarpani = 1 + (proje.Ayarlar.FireYuzdesi / 100.0);
        A(ua.vw.FW(), $"{proje.Kolonlar.Count}", ua.vw.dE(), ZiDil.C(YontemAdlari.Ad(proje.Yontem)));
        // The per-type breakdown appears only if at least one column is Onerilen; the Acilan and
        // DekolmanYeri counts are then passed even when they are zero.
        if (proje.Kolonlar.Any(kolon => kolon.Tip == KolonTipi.Onerilen))
        {
            A(ua.vw.Fw(), $"{proje.Kolonlar.Count(kolon => kolon.Tip == KolonTipi.Onerilen)}", ua.vw.FX(), ua.vw.Fx());
            A(ua.vw.FY(), $"{proje.Kolonlar.Count(kolon => kolon.Tip == KolonTipi.Acilan)}", ua.vw.FX(), ua.vw.Fy());
            A(ua.vw.FZ(), $"{proje.Kolonlar.Count(kolon => kolon.Tip == KolonTipi.DekolmanYeri)}", ua.vw.FX(), ua.vw.Fz());
        }

        A(ua.vw.fA(), proje.ToplamImalatBoyuM.ToString(ua.vw.aA()), ua.vw.EN(), ua.vw.fa());
        A(ua.vw.fB(), proje.Kolonlar.Sum(kolon => kolon.BoyM).ToString(ua.vw.aA()), ua.vw.EN(), ua.vw.fb());
        A(ua.vw.fC(), proje.ToplamDelgiBoyuM.ToString(ua.vw.aA()), ua.vw.EN(), ua.vw.fc());
        A(ua.vw.fD(), proje.ToplamHacimM3.ToString(ua.vw.aA()), ua.vw.fd(), ua.vw.fE());
        A(ua.vw.fe(), (proje.ToplamHacimM3 * fireCarpani).ToString(ua.vw.aA()), ua.vw.fd(), ua.vw.dw() + proje.Ayarlar.FireYuzdesi.ToString(ua.vw.al()) + ua.vw.fF());
        A(ua.vw.ff(), proje.Alan.AlanM2.ToString(ua.vw.aA()), ua.vw.fG(), ua.vw.fg() + proje.Alan.CevreM.ToString(ua.vw.aA()) + ua.vw.u());
        A(ua.vw.fH(), kullanilabilirAlanM2.ToString(ua.vw.aA()), ua.vw.fG(), ua.vw.fh());

        // MakineAdedi is clamped to at least 1 here only, while the note below shows the raw
        // value. Example: 100 m/day with 2 machines gives 200 m/day, so 1000 m of drilling plus 3
        // mobilization days is 8 days.
        double gunlukKapasite = proje.Ayarlar.GunlukImalatMGun * Math.Max(1, proje.Ayarlar.MakineAdedi);
        // Skips the duration when daily output is zero or negative, avoiding a division by zero.
        if (gunlukKapasite > 1e-9)
        {
            A(ua.vw.fI(), ((proje.ToplamDelgiBoyuM / gunlukKapasite) + proje.Ayarlar.MobilizasyonGun).ToString(ua.vw.al()), ua.vw.fi(), $"{proje.Ayarlar.MakineAdedi}" + ua.vw.fJ() + proje.Ayarlar.GunlukImalatMGun.ToString(ua.vw.ce()) + ua.vw.fj());
        }

        MaliyetSonucu maliyet = MaliyetHesabi.Hesapla(proje);
        A(ua.vw.fK(), $"{maliyet.DenemeAdet}", ua.vw.dE(), ZiDil.K(ua.vw.fk(), proje.Ayarlar.DenemeKolonuEnAzAdet, proje.Ayarlar.DenemeKolonuOraniYuzde));
        A(ua.vw.fL(), $"{maliyet.KarotKolonAdet}", ua.vw.dE(), ua.vw.dw() + proje.Ayarlar.KarotOraniYuzde.ToString(ua.vw.al()));
        A(ua.vw.fl(), $"{maliyet.ToplamKarotAdet}", ua.vw.dE(), ua.vw.fM() + $"{proje.Ayarlar.KolonBasinaKarotAdedi}");
        // For TasKolon the pit note carries no ratio; other methods include PitOraniYuzde.
        A(ua.vw.fm(), $"{maliyet.PitAdet}", ua.vw.dE(), proje.Yontem == IyilestirmeYontemi.TasKolon ? ZiDil.K(ua.vw.fn()) : ZiDil.K(ua.vw.fN(), proje.Ayarlar.PitOraniYuzde));

        MalzemeSonucu malzeme = MalzemeMetraji.Hesapla(proje);
        // When the material take-off fails, only its notes are passed, through the else branch.
        if (malzeme.Hesaplandi)
        {
            A(ua.vw.fO(), ua.vw.BI(), ua.vw.BI(), string.Join(ua.vw.aZ(), malzeme.Notlar));
            // Cement figures appear only for positive tonnage; the note chooses Jet dosage and
            // class, Enjeksiyon water-cement ratio, or otherwise DSM dosage and class.
            if (malzeme.CimentoTon > 1e-9)
            {
                A(ua.vw.fo(), malzeme.CimentoTon.ToString(ua.vw.al()), ua.vw.Dz(), proje.Yontem == IyilestirmeYontemi.JetGrout ?
                    proje.Jet.CimentoDozajiKgM3.ToString(ua.vw.ce()) + ua.vw.fq() + proje.Jet.SerbetSarfiyatKatsayisi.ToString(ua.vw.aA()) + ua.vw.l() + proje.Jet.CimentoSinifi :
                    proje.Yontem == IyilestirmeYontemi.Enjeksiyon ?
                    ua.vw.fp() + proje.Enjeksiyon.SuCimentoOrani.ToString(ua.vw.aA()) + ua.vw.fQ() :
                    proje.Dsm.CimentoDozajiKgM3.ToString(ua.vw.ce()) + ua.vw.fP() + proje.Dsm.CimentoSinifi);
                // Stage grout volumes are listed only for Enjeksiyon when some stage is positive;
                // indexing expects at least three entries, and stages 2 and 3 are skipped when
                // zero.
                if (proje.Yontem == IyilestirmeYontemi.Enjeksiyon && malzeme.KademeSerbetM3.Any(miktar => miktar > 1e-9))
                {
                    // One source label, chosen by SahadanKalibre, is reused for every stage line.
                    string kaynak = malzeme.SahadanKalibre ? ua.vw.fr() : ua.vw.fR();
                    A(ua.vw.fS(), malzeme.KademeSerbetM3[0].ToString(ua.vw.al()), ua.vw.fd(), kaynak);
                    if (malzeme.KademeSerbetM3[1] > 1e-9)
                    {
                        A(ua.vw.fs(), malzeme.KademeSerbetM3[1].ToString(ua.vw.al()), ua.vw.fd(), kaynak);
                    }

                    if (malzeme.KademeSerbetM3[2] > 1e-9)
                    {
                        A(ua.vw.fT(), malzeme.KademeSerbetM3[2].ToString(ua.vw.al()), ua.vw.fd(), kaynak);
                    }
                }

                // The water-cement ratio follows the same method chain as the cement note: Jet,
                // then Enjeksiyon, otherwise DSM.
                A(ua.vw.ft(), malzeme.SuM3.ToString(ua.vw.al()), ua.vw.fd(), ua.vw.fp() + (proje.Yontem == IyilestirmeYontemi.JetGrout ? proje.Jet.SuCimentoOrani : proje.Yontem == IyilestirmeYontemi.Enjeksiyon ? proje.Enjeksiyon.SuCimentoOrani : proje.Dsm.SuCimentoOrani).ToString(ua.vw.aA()));
                A(ua.vw.fU(), malzeme.SerbetM3.ToString(ua.vw.al()), ua.vw.fd(), ua.vw.fu());
            }

            // Gravel lines are independent of the cement block; SuM3 can therefore appear here as
            // well as on the cement water line.
            if (malzeme.CakilGevsekM3 > 1e-9)
            {
                A(ua.vw.fV(), malzeme.CakilGevsekM3.ToString(ua.vw.al()), ua.vw.fd(), ua.vw.fv() + proje.TasKolon.MalzemeSarfiyatKatsayisi.ToString(ua.vw.aA()) + ua.vw.l() + proje.TasKolon.MalzemeSinifi);
                A(ua.vw.fW(), malzeme.CakilTon.ToString(ua.vw.al()), ua.vw.Dz(), ua.vw.fw() + proje.TasKolon.CakilYiginTonM3.ToString(ua.vw.aA()) + ua.vw.fX());
                if (malzeme.SuM3 > 1e-9)
                {
                    A(ua.vw.fx(), malzeme.SuM3.ToString(ua.vw.al()), ua.vw.fd(), proje.TasKolon.SuSarfiyatiM3M.ToString(ua.vw.aA()) + ua.vw.fY());
                }
            }
        }
        else
        {
            A(ua.vw.fy(), ua.vw.cR(), ua.vw.cR(), string.Join(ua.vw.aZ(), malzeme.Notlar));
        }

        // Cost lines appear only when the cost calculation succeeded; each MaliyetKalemi
        // contributes name, amount, quantity with unit and unit price with price unit.
        if (maliyet.Hesaplandi)
        {
            A(ua.vw.fZ(), ua.vw.BI(), ua.vw.BI(), ua.vw.fz());
            foreach (MaliyetKalemi kalem in maliyet.Kalemler)
            {
                A(ua.vw.B() + kalem.Ad, kalem.TutarTl.ToString(ua.vw.GA()), ua.vw.Ga(),
                  kalem.Miktar.ToString(ua.vw.aA()) + ua.vw.aZ() + OrtakDil.Metin(kalem.Birim) + ua.vw.aH() + kalem.BirimFiyatTl.ToString(ua.vw.GB()) + ua.vw.aZ() + OrtakDil.Metin(kalem.FiyatBirimi));
            }

            A(ua.vw.Gb(), maliyet.ToplamTl.ToString(ua.vw.GA()), ua.vw.Ga(), ua.vw.GC());
            // A zero per-square-metre cost, such as with a zero site area, is left out.
            if (maliyet.BirimTlM2 > 1e-9)
            {
                // The per-area cost is described against the full site area, not the usable area
                // computed above.
                A(ua.vw.Gc(), maliyet.BirimTlM2.ToString(ua.vw.GA()), ua.vw.GD(), ua.vw.Gd() + proje.Alan.AlanM2.ToString(ua.vw.al()) + ua.vw.Co());
            }
        }
    }

    private void BilgiEtiketiniYaz(ProjeModeli proje)
    {
        // Without columns, a neutral message in the muted colour replaces any earlier summary.
        if (proje.Kolonlar.Count == 0)
        {
            bilgiEtiketi.Text = ua.vw.GE();
            bilgiEtiketi.ForeColor = (Tema.SolukMetin);
            return;
        }

        // The latest liquefaction result is read once into a local, so every part of the text uses
        // the same object.
        SivilasmaSonucu? sivilasma = SonSivilasma;
        // A null result or an unchecked one falls through to the fallback message at the end.
        if (sivilasma != null && sivilasma.Denetlendi)
        {
            // Text order: verdict, Ar, Gr with its gamma value, Kg values, method name, and layer
            // count with remaining liquefaction and required FS. SptKotundan picks between two
            // forms; nonzero counts, a failed structural check and a failed DSM energy check are
            // added.
            bilgiEtiketi.Text = (sivilasma.Yeterli ? ua.vw.GF() : ua.vw.Ge()) +
                ua.vw.BU() + sivilasma.Ar.ToString(ua.vw.U()) + ua.vw.Gf() + sivilasma.Gr.ToString(ua.vw.aA()) + ua.vw.GG() + KgYontemiAdlari.GamaR(sivilasma.Gr).ToString(ua.vw.U()) + ua.vw.Bl() +
                ZiDil.K(ua.vw.Gg(), sivilasma.KgBaez, sivilasma.KgRayamajhi, sivilasma.Kg) + ua.vw.Bl() +
                ZiDil.K(ua.vw.GH(), ZiDil.C(KgYontemiAdlari.Ad(sivilasma.Yontem))) + ua.vw.Bl() + (sivilasma.SptKotundan
                    ? ZiDil.K(ua.vw.GI(), sivilasma.Satirlar.Count, sivilasma.KalanSivilasma, sivilasma.GerekliFs)
                    : ZiDil.K(ua.vw.Gh(), sivilasma.Satirlar.Count, sivilasma.KalanSivilasma, sivilasma.GerekliFs)) +
                (sivilasma.YassKaziKararDisiAdet > 0 ? ZiDil.K(ua.vw.Gi(), sivilasma.YassKaziKararDisiAdet) : ua.vw.BI()) +
                (sivilasma.DuyarsizAdet > 0 ? ZiDil.K(ua.vw.GJ(), sivilasma.DuyarsizAdet) : ua.vw.BI()) + ua.vw.d() +
                (sivilasma.Yeterli ? ua.vw.BI() : ua.vw.Gj()) +
                (SonFinalZemin?.YapisalKontrol is { Hesaplandi: true, Yeterli: false } yapisal ? ZiDil.K(ua.vw.GK(), yapisal.CatlayanAdet) : ua.vw.BI()) +
                (proje.Yontem == IyilestirmeYontemi.Dsm
                    && DsmEnerji.Degerlendir(proje) is { Hesaplandi: true, Yeterli: false } enerji
                    ? ZiDil.K(ua.vw.Gk(), enerji.BrnDevirM)
                    : ua.vw.BI());
            // Success colour needs a sufficient result and no computed structural failure; a
            // missing structural check counts as passing, and the DSM energy shortfall affects
            // only the text.
            bilgiEtiketi.ForeColor = sivilasma.Yeterli && SonFinalZemin?.YapisalKontrol is not { Hesaplandi: true, Yeterli: false } ? Tema.Basari : Tema.Uyari;
            return;
        }

        // Reached when no checked liquefaction result is available.
        bilgiEtiketi.Text = OrtakDil.K(ua.vw.GL());
        bilgiEtiketi.ForeColor = (Tema.SolukMetin);
    }
}
