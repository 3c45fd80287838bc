/*
 * Implements the plan tab's user actions and its refresh logic. The actions move one selected
 * column to typed coordinates, apply the suggestion wizard's result to the placement rule, clear
 * placements or excluded points, and delete the selection. It also renders the plan and the
 * section to PNG bytes off screen. Every action works on the shared `durum` state, and several
 * take an AnlikGoruntuAl snapshot before changing anything. After a change, an action refreshes
 * the labels, the section view and the canvas, then raises ProjeDegisti. TazeleTumu copies model
 * values into the controls and then rebuilds the lists through Guncelle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;
using ZeminIyilestirme.Ui.Dialoglar;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;
using KesitSahnesi = KazikTemelleri.Plan.KesitSahnesi;
using KazikTasimaDenetimi = KazikTemelleri.Plan.KazikTasimaDenetimi;

namespace ZeminIyilestirme.Ui.Sekmeler;

public sealed partial class PlanSekmesi : UserControl
{
    private void KoordinataTasi()
    {
        // The action needs exactly one selected column; with zero or several selected it only
        // shows an information message.
        if (durum.SeciliKolonlar.Count != 1)
        {
            Mesaj.Show(this, ua.vw.Io(), ua.vw.IP(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        int seciliNo = durum.SeciliKolonlar.First();
        ZeminIyilestirme.Domain.Kolon? kolon = durum.Proje.Kolonlar.FirstOrDefault(k => k.No == seciliNo);
        // If the selected number no longer matches any column in the project, the method returns
        // without a message.
        if (kolon is null) { return; }
        using KoordinatTasiDialog dialog = new(kolon.No, kolon.X, kolon.Y);
        if (dialog.ShowDialog(this) != DialogResult.OK) { return; }
        KazikTasimaDenetimi denetim = durum.KolonuKoordinataTasi(seciliNo, new Nk(dialog.X, dialog.Y));
        // When the check fails, its Sebep is shown and none of the refresh steps run.
        if (!denetim.Uygun)
        {
            Mesaj.Show(this, denetim.Sebep, ua.vw.Ip(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // Labels and lists are refreshed first, then the section and the canvas, and only then is
        // ProjeDegisti raised, so listeners see the finished state.
        Guncelle();
        KesitiTazele();
        tuval.Yenile();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void SihirbazUygula()
    {
        // The wizard opens only when both the area (Alan) and the soil data (Zemin) are present.
        if (!durum.Proje.Alan.Var || !durum.Proje.Zemin.Var)
        {
            Mesaj.Show(this, ua.vw.IQ(), ua.vw.Iq(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using OneriSihirbaziFormu sihirbaz = new(durum.Proje);
        // Nothing changes, and no snapshot is taken, unless the dialog returns OK, Uygula is set
        // and Sonuc is not null.
        if (sihirbaz.ShowDialog(this) != DialogResult.OK || !sihirbaz.Uygula || sihirbaz.Sonuc is null)
        {
            return;
        }
        // The snapshot is captured before any project or rule field is written.
        durum.AnlikGoruntuAl();
        durum.Proje.Yontem = sihirbaz.Girdi.Yontem;
        // One value, BelirleyiciAralikM, feeds three fields: for example, 1.8 sets the X spacing,
        // the Y spacing and the triangle edge all to 1.8.
        double aralik = sihirbaz.Sonuc.BelirleyiciAralikM;
        yerlesimKurali.Yontem = sihirbaz.Girdi.Yontem;
        yerlesimKurali.Tip = sihirbaz.Girdi.Tip;
        yerlesimKurali.CapM = sihirbaz.Girdi.CapM;
        yerlesimKurali.AralikXM = aralik;
        yerlesimKurali.AralikYM = aralik;
        yerlesimKurali.UcgenKenariM = aralik;
        // AltKotM is replaced only when the wizard proposes a value; otherwise the earlier value
        // stays.
        if (sihirbaz.Sonuc.OnerilenAltKotM is { } altKot)
        {
            yerlesimKurali.AltKotM = altKot;
        }
        // The wizard's CapM becomes the default cell width stored for this method.
        varsayilanHucreGenisligi[sihirbaz.Girdi.Yontem] = sihirbaz.Girdi.CapM;
        // Only the first rule's YasakNoktalar list is cleared, and only when at least one rule
        // exists.
        if (durum.Proje.Kurallar.Count > 0)
        {
            durum.Proje.Kurallar[0].YasakNoktalar.Clear();
        }
        KuraliUygula();
        KurallariAl();
        // The diameter is scaled by 100 for the message, so a CapM of 0.6 is shown as 60.
        kenarBandi.Text = OrtakDil.K(ua.vw.IR(), ZiDil.C(YontemAdlari.Ad(sihirbaz.Girdi.Yontem)), sihirbaz.Girdi.CapM * 100.0, aralik);
        SihirbazUygulandi?.Invoke(this, EventArgs.Empty);
        // SihirbazUygulandi is raised before AnalizIstendi.
        AnalizIstendi?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Draws the plan on a read-only canvas that is never shown on screen; any exception makes the
    /// method return null.
    /// </summary>
    public byte[]? PlanGorseliPng()
    {
        try
        {
            List<Nk> noktalar = new();
            noktalar.AddRange(durum.Proje.Alan.Koseler);
            noktalar.AddRange(durum.Proje.Kolonlar.Select(kolon => kolon.Nokta));
            // The ratio 0.66 is used when there are fewer than two points to measure.
            double oran = 0.66;
            if (noktalar.Count >= 2)
            {
                var (minX, minY, maxX, maxY) = Geometri.SinirKutusu(noktalar);
                double genislik = Math.Max(1e-6, maxX - minX);
                // The 1e-6 floors avoid dividing by zero when the extent is flat. For example, a
                // 40 m wide by 20 m tall extent gives a ratio of 0.5 and a height of 1100 px. The
                // clamp on the next line keeps the height between 700 and 3200, so ratios from 0.3
                // to 2.5 give 660→700 up to 5500→3200.
                oran = Math.Clamp(Math.Max(1e-6, maxY - minY) / genislik, 0.3, 2.5);
            }
            int yukseklik = (int)Math.Clamp(2200.0 * oran, 700.0, 3200.0);
            using PlanTuvali cizici = new()
            {
                Size = new Size(2200, yukseklik),
                SaltOkunur = true,
                NumaraGoster = false,
                RaporEtiketleri = true,
                IzgaraGoster = false,
                CekmeGoster = tuval.CekmeGoster
            };
            // Bagla must run before PencereyeSigdir, because fitting the view depends on the bound
            // state.
            cizici.Bagla(durum);
            cizici.PencereyeSigdir();
            using Bitmap bitmap = new(2200, yukseklik);
            cizici.DrawToBitmap(bitmap, new Rectangle(0, 0, 2200, yukseklik));
            using MemoryStream akim = new();
            bitmap.Save(akim, ImageFormat.Png);
            return akim.ToArray();
        }
        catch { return null; }
    }

    /// <summary>
    /// Renders the section using the on-screen view's vertical exaggeration and a text scale of
    /// 3.4; returns null on any failure.
    /// </summary>
    public byte[]? KesitGorseliPng()
    {
        try
        {
            KesitSahnesi sahne = durum.Kesit();
            Size boyut = KesitTuvali.RaporBoyutu(sahne, kesit.DuseyAbartma, 3.4f, 2200, 2400);
            int genislik = boyut.Width;
            int yukseklik = boyut.Height;
            using KesitTuvali tuval = new() { Size = new Size(genislik, yukseklik), DuseyAbartma = kesit.DuseyAbartma, YaziOlcegi = 3.4f };
            tuval.SahneyiAyarla(sahne);
            using Bitmap bitmap = new(genislik, yukseklik);
            tuval.DrawToBitmap(bitmap, new Rectangle(0, 0, genislik, yukseklik));
            using MemoryStream akim = new();
            bitmap.Save(akim, ImageFormat.Png);
            return akim.ToArray();
        }
        catch { return null; }
    }

    /// <summary>
    /// Every column and every rule's excluded points are removed. Answering Yes also deletes the
    /// rules, No keeps them, and Cancel does nothing.
    /// </summary>
    private void YerlesimiTemizle()
    {
        ProjeModeli proje = durum.Proje;
        int eldeSayisi = proje.Kolonlar.Count(kolon => kolon.ElleTasindi);
        int digerSayisi = proje.Kolonlar.Count(kolon => !kolon.ElleTasindi);
        // The counts are taken before clearing so the status text can report what was removed.
        int yasakSayisi = proje.Kurallar.Sum(kural => kural.YasakNoktalar.Count);
        // When there are no columns and no rules, only a status message is shown and no dialog
        // appears.
        if (eldeSayisi + digerSayisi == 0 && proje.Kurallar.Count == 0) { kenarBandi.Text = ua.vw.Ir(); return; }
        string soru = $"{ua.vw.IS()}{eldeSayisi}{ua.vw.Is()}{digerSayisi}{ua.vw.IT()}{proje.Kurallar.Count}{ua.vw.It()}" + ua.vw.IU();
        DialogResult cevap = Mesaj.Show(this, soru, ua.vw.Iu(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
        if (cevap == DialogResult.Cancel) { return; }
        durum.AnlikGoruntuAl();
        proje.Kolonlar.Clear();
        foreach (YerlesimKurali kural in proje.Kurallar)
        {
            kural.YasakNoktalar.Clear();
        }
        if (cevap == DialogResult.Yes) { proje.Kurallar.Clear(); }
        durum.SecimiTemizle();
        TazeleTumu();
        KesitiTazele();
        // Kurallar.Count is read after clearing, so after a Yes answer it reports 0.
        kenarBandi.Text = cevap == DialogResult.Yes
            ? $"{ua.vw.IX()}{eldeSayisi + digerSayisi}{ua.vw.Ix()}{proje.Kurallar.Count}{ua.vw.IY()}{yasakSayisi}{ua.vw.Iw()}"
            : $"{ua.vw.IV()}{eldeSayisi + digerSayisi}{ua.vw.Iv()}{proje.Kurallar.Count}{ua.vw.IW()}{yasakSayisi}{ua.vw.Iw()}";
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Only the first rule's excluded points are cleared.
    /// </summary>
    private void IclerdekiBoslugaKapat()
    {
        YerlesimKurali? kural = durum.Proje.Kurallar.Count > 0 ? durum.Proje.Kurallar[0] : null;
        if (kural is null || kural.YasakNoktalar.Count == 0)
        {
            kenarBandi.Text = ua.vw.Iy();
            return;
        }
        // The snapshot is taken only when there is something to clear.
        durum.AnlikGoruntuAl();
        int sayi = kural.YasakNoktalar.Count;
        kural.YasakNoktalar.Clear();
        kenarBandi.Text = OrtakDil.K(ua.vw.IZ(), sayi);
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void SecilenleriSil()
    {
        // durum.SecilenleriSil returns how many items it removed; a count of 0 skips the refresh
        // and the event.
        int silinen = durum.SecilenleriSil();
        if (silinen == 0) { return; }
        kenarBandi.Text = OrtakDil.K(ua.vw.Iz(), silinen);
        Guncelle(); KesitiTazele(); tuval.Yenile();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    public void TazeleTumu()
    {
        // sayisalAyarlariGuncelleniyor stays true only while controls are written from the model,
        // and it is cleared before the refresh calls below.
        sayisalAyarlariGuncelleniyor = true;
        TemelGeometrisi temel = durum.Proje.Temel;
        OndalikAyarla(ayar3, temel.AraziKotuM);
        OndalikAyarla(ayar1, temel.TemelAltKotuM);
        OndalikAyarla(ayar2, temel.GomulmeDerinligiM);
        OndalikAyarla(ayar4, temel.TemelKalinligiM);
        yerlesimSecenegi1.Checked = temel.BodrumVar;
        OndalikAyarla(ayar9, temel.BodrumKatYuksekligiM);
        OndalikAyarla(ayar10, temel.BodrumKatAdedi);
        OndalikAyarla(ayar5, temel.AmpatmanSolM);
        OndalikAyarla(ayar6, temel.AmpatmanSagM);
        OndalikAyarla(ayar7, temel.AmpatmanUzunKenarM);
        OndalikAyarla(ayar8, temel.AmpatmanKisaKenarM);
        yerlesimSecenegi2.Checked = temel.DolguVar;
        OndalikAyarla(ayar11, temel.DolguKalinligiM);
        // The selection index is cast from the DolguYerlesim enum, so the combo box items must
        // follow the enum's order.
        hucreKipi.SelectedIndex = (int)temel.DolguYerlesim;
        hucreKipi.Enabled = temel.DolguVar;
        yerlesimSecenegi3.Checked = temel.GeotekstilVar;
        OndalikAyarla(ayar12, temel.GeotekstilCekmeKnM);
        yerlesimSecenegi4.Checked = temel.GeogridVar;
        OndalikAyarla(ayar13, temel.GeogridKatAdedi);
        OndalikAyarla(ayar14, temel.GeogridCekmeKnM);
        // The geotextile and geogrid options are enabled only when fill is on, and their value
        // fields need both the fill and their own option.
        yerlesimSecenegi3.Enabled = temel.DolguVar;
        ayar12.Enabled = temel.DolguVar && temel.GeotekstilVar;
        yerlesimSecenegi4.Enabled = temel.DolguVar;
        ayar13.Enabled = temel.DolguVar && temel.GeogridVar;
        ayar14.Enabled = temel.DolguVar && temel.GeogridVar;
        // ayar5 to ayar10 are enabled only while BodrumVar is true.
        ayar9.Enabled = temel.BodrumVar;
        ayar10.Enabled = temel.BodrumVar;
        ayar5.Enabled = temel.BodrumVar;
        ayar6.Enabled = temel.BodrumVar;
        ayar7.Enabled = temel.BodrumVar;
        ayar8.Enabled = temel.BodrumVar;
        ayar11.Enabled = temel.DolguVar;
        sayisalAyarlariGuncelleniyor = false;
        // TipListesiniKur runs here and again inside Guncelle.
        TipListesiniKur();
        KurallariAl();
        Guncelle();
        tuval.Yenile();
    }

    private void Guncelle()
    {
        TipListesiniKur();
        KenarTablosunuTazele();
        // The drawing summary appears only while a raw drawing (HamCizim) is loaded.
        alanEtiketi2.Text = durum.HamCizim is not null
            ? $"{durum.Proje.CizimDosyasi}{ua.vw.Bl()}{durum.CizimDogrulari.Count}{ua.vw.iA()}{CizimBirimiUzantilari.Ad(durum.Proje.CizimBirimi)}"
            : ua.vw.ia();
        TemelAlani alan = durum.Proje.Alan;
        alanEtiketi5.Text = !alan.Var ? ua.vw.iB() : $"{alan.Koseler.Count}{ua.vw.ib()}{alan.AlanM2.ToString(ua.vw.aA())}{ua.vw.Cn()}{alan.CevreM.ToString(ua.vw.aA())}{ua.vw.iC()}{ua.vw.ic()}{KaynakAdi(alan.Kaynak)}";
        List<string> uyarilar = alan.TasirmaUyarilari();
        alanEtiketi8.Text = uyarilar.Count == 0 ? string.Empty : string.Join(ua.vw.Bl(), uyarilar);
        ElemanListesiniTazele();
        KipDugmeleriniTazele();
    }

    /// <summary>
    /// Any AlanKaynagi value not listed falls through to the default text.
    /// </summary>
    private static string KaynakAdi(AlanKaynagi kaynak) => kaynak switch
    {
        AlanKaynagi.ElleKoordinat => ua.vw.iD(),
        AlanKaynagi.Cizimden => ua.vw.id(),
        AlanKaynagi.Dikdortgen => ua.vw.iE(),
        AlanKaynagi.Daire => ua.vw.ie(),
        _ => ua.vw.iF()
    };

    private void ElemanListesiniTazele()
    {
        ProjeModeli proje = durum.Proje;
        // Uses the area of the usable polygon when it has at least three points; otherwise it uses
        // the whole area's AlanM2.
        double kullanilabilirAlan = durum.KullanilabilirAlan.Count >= 3 ? Geometri.Alan(durum.KullanilabilirAlan) : proje.Alan.AlanM2;
        // For example, columns totalling 25 m² on a 100 m² usable area give a coverage of 25; an
        // area of 1e-9 or less gives 0.
        double oran = kullanilabilirAlan > 1e-9 ? proje.Kolonlar.Sum(kolon => kolon.AlanM2) / kullanilabilirAlan * 100.0 : 0;
        gorunumEtiketi5.Text = OrtakDil.K(ua.vw.@if(), proje.Kolonlar.Count, proje.ToplamImalatBoyuM, proje.ToplamDelgiBoyuM, proje.ToplamHacimM3, kullanilabilirAlan, oran, durum.SeciliKolonlar.Count);
    }

    private void KipDugmeleriniTazele()
    {
        // Each mode button is highlighted, with a changed label, only while the canvas is in that
        // mode.
        bool cizgiSecKipi = tuval.Kip == TuvalKipi.CizgiSec;
        alanDugmesi4.BackColor = cizgiSecKipi ? Tema.Vurgu : Tema.Yuzey;
        alanDugmesi4.ForeColor = cizgiSecKipi ? System.Drawing.Color.White : Tema.Metin;
        alanDugmesi4.Text = cizgiSecKipi ? ua.vw.ig() : ua.vw.iG();
        bool elleCizKipi = tuval.Kip == TuvalKipi.ElleCiz;
        alanDugmesi9.BackColor = elleCizKipi ? Tema.Vurgu : Tema.Yuzey;
        alanDugmesi9.ForeColor = elleCizKipi ? System.Drawing.Color.White : Tema.Metin;
        alanDugmesi9.Text = elleCizKipi ? ua.vw.iH() : ua.vw.Ia();
    }

    /// <summary>
    /// Rebuilds the section scene from durum.Kesit on every call.
    /// </summary>
    private void KesitiTazele() { kesit.SahneyiAyarla(durum.Kesit()); }
}
