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
    private void L()
    {
        // Moving to typed coordinates needs exactly one selected column.
        if (afk.SeciliKolonlar.Count != 1)
        {
            global::A.B.A(this, ua.vw.Io(), ua.vw.IP(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        int seciliNo = afk.SeciliKolonlar.First();
        ZeminIyilestirme.Domain.Kolon? kolon = afk.Proje.Kolonlar.FirstOrDefault(k => k.No == seciliNo);
        // The selected number may no longer match any column.
        if (kolon is null) { return; }
        using KoordinatTasiDialog dialog = new(kolon.No, kolon.X, kolon.Y);
        if (dialog.ShowDialog(this) != DialogResult.OK) { return; }
        KazikTasimaDenetimi denetim = afk.KolonuKoordinataTasi(seciliNo, new Nk(dialog.X, dialog.Y));
        // A rejected move shows its reason and refreshes nothing.
        if (!denetim.Uygun)
        {
            global::A.B.A(this, denetim.Sebep, ua.vw.Ip(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        n();
        P();
        agi.Yenile();
        afq?.Invoke(this, EventArgs.Empty);
    }

    private void l()
    {
        if (!afk.Proje.Alan.Var || !afk.Proje.Zemin.Var)
        {
            global::A.B.A(this, ua.vw.IQ(), ua.vw.Iq(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using OneriSihirbaziFormu sihirbaz = new(afk.Proje);
        if (sihirbaz.ShowDialog(this) != DialogResult.OK || !sihirbaz.Uygula || sihirbaz.Sonuc is null)
        {
            return;
        }
        afk.AnlikGoruntuAl();
        afk.Proje.Yontem = sihirbaz.Girdi.Yontem;
        // One governing spacing is used for X, Y and the triangle side alike.
        double aralik = sihirbaz.Sonuc.BelirleyiciAralikM;
        afl.Yontem = sihirbaz.Girdi.Yontem;
        afl.Tip = sihirbaz.Girdi.Tip;
        afl.CapM = sihirbaz.Girdi.CapM;
        afl.AralikXM = aralik;
        afl.AralikYM = aralik;
        afl.UcgenKenariM = aralik;
        // The bottom level changes only when the wizard suggests one, otherwise the previous value
        // stays.
        if (sihirbaz.Sonuc.OnerilenAltKotM is { } altKot)
        {
            afl.AltKotM = altKot;
        }
        afo[sihirbaz.Girdi.Yontem] = sihirbaz.Girdi.CapM;
        // Only the first rule's forbidden points are cleared.
        if (afk.Proje.Kurallar.Count > 0)
        {
            afk.Proje.Kurallar[0].YasakNoktalar.Clear();
        }
        K();
        G();
        // The diameter is stored in metres and shown ×100, so 0.6 becomes 60.
        agj.Text = OrtakDil.K(ua.vw.IR(), ZiDil.C(YontemAdlari.Ad(sihirbaz.Girdi.Yontem)), sihirbaz.Girdi.CapM * 100.0, aralik);
        afs?.Invoke(this, EventArgs.Empty);
        afr?.Invoke(this, EventArgs.Empty);
    }

    public byte[]? PlanGorseliPng()
    {
        try
        {
            List<Nk> noktalar = new();
            noktalar.AddRange(afk.Proje.Alan.Koseler);
            noktalar.AddRange(afk.Proje.Kolonlar.Select(kolon => kolon.Merkez));
            // Height follows the site's aspect at a fixed width of 2200. For example, a 40 m by 20
            // m box gives 0.5 and a height of 1100. With fewer than two points the ratio stays
            // 0.66, giving 1452.
            double oran = 0.66;
            if (noktalar.Count >= 2)
            {
                var (minX, minY, maxX, maxY) = Geometri.SinirKutusu(noktalar);
                double genislik = Math.Max(1e-6, maxX - minX);
                // The 1e-6 floors avoid dividing by zero on a flat or degenerate box. The ratio is
                // held to 0.3–2.5, and the height is then held to 700–3200, so 2.5 gives 3200, not
                // 5500.
                oran = Math.Clamp(Math.Max(1e-6, maxY - minY) / genislik, 0.3, 2.5);
            }
            int yukseklik = (int)Math.Clamp(2200.0 * oran, 700.0, 3200.0);
            using PlanTuvali tuval = new()
            {
                Size = new Size(2200, yukseklik),
                SaltOkunur = true,
                NumaraGoster = false,
                RaporEtiketleri = true,
                IzgaraGoster = false,
                CekmeGoster = agi.CekmeGoster
            };
            tuval.Bagla(afk);
            // The fit runs after binding, so it measures the bound project.
            tuval.PencereyeSigdir();
            using Bitmap bitmap = new(2200, yukseklik);
            tuval.DrawToBitmap(bitmap, new Rectangle(0, 0, 2200, yukseklik));
            using MemoryStream akim = new();
            bitmap.Save(akim, ImageFormat.Png);
            return akim.ToArray();
        }
        catch { return null; }
    }

    public byte[]? KesitGorseliPng()
    {
        try
        {
            KesitSahnesi sahne = afk.Kesit();
            // The same text scale of 3.4 is passed to the canvas, so the computed size matches
            // what gets drawn.
            Size boyut = KesitTuvali.RaporBoyutu(sahne, agl.DuseyAbartma, 3.4f, 2200, 2400);
            int genislik = boyut.Width;
            int yukseklik = boyut.Height;
            using KesitTuvali tuval = new() { Size = new Size(genislik, yukseklik), DuseyAbartma = agl.DuseyAbartma, YaziOlcegi = 3.4f };
            tuval.SahneyiAyarla(sahne);
            using Bitmap bitmap = new(genislik, yukseklik);
            tuval.DrawToBitmap(bitmap, new Rectangle(0, 0, genislik, yukseklik));
            using MemoryStream akim = new();
            bitmap.Save(akim, ImageFormat.Png);
            return akim.ToArray();
        }
        catch { return null; }
    }

    private void M()
    {
        ProjeModeli proje = afk.Proje;
        // These counts are taken before clearing, so the summary reports what was removed. After a
        // Yes, Kurallar.Count in that summary is already zero.
        int eldeSayisi = proje.Kolonlar.Count(kolon => kolon.Elde);
        int digerSayisi = proje.Kolonlar.Count(kolon => !kolon.Elde);
        int yasakSayisi = proje.Kurallar.Sum(kural => kural.YasakNoktalar.Count);
        // With no columns and no rules there is nothing to clear, so no question is asked and no
        // snapshot is taken.
        if (eldeSayisi + digerSayisi == 0 && proje.Kurallar.Count == 0) { agj.Text = ua.vw.Ir(); return; }
        string soru = $"{ua.vw.IS()}{eldeSayisi}{ua.vw.Is()}{digerSayisi}{ua.vw.IT()}{proje.Kurallar.Count}{ua.vw.It()}" + ua.vw.IU();
        DialogResult cevap = global::A.B.A(this, soru, ua.vw.Iu(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
        // No clears columns and forbidden points but keeps the rules, Yes also removes the rules,
        // and Cancel leaves everything untouched.
        if (cevap == DialogResult.Cancel) { return; }
        // The snapshot is taken only after Cancel is ruled out and before anything is cleared, so
        // it holds the state the user confirmed against.
        afk.AnlikGoruntuAl();
        proje.Kolonlar.Clear();
        foreach (YerlesimKurali kural in proje.Kurallar)
        {
            kural.YasakNoktalar.Clear();
        }
        if (cevap == DialogResult.Yes) { proje.Kurallar.Clear(); }
        afk.SecimiTemizle();
        TazeleTumu();
        P();
        agj.Text = cevap == DialogResult.Yes
            ? $"{ua.vw.IX()}{eldeSayisi + digerSayisi}{ua.vw.Ix()}{proje.Kurallar.Count}{ua.vw.IY()}{yasakSayisi}{ua.vw.Iw()}"
            : $"{ua.vw.IV()}{eldeSayisi + digerSayisi}{ua.vw.Iv()}{proje.Kurallar.Count}{ua.vw.IW()}{yasakSayisi}{ua.vw.Iw()}";
        afq?.Invoke(this, EventArgs.Empty);
    }

    private void m()
    {
        // Only the first rule is considered.
        YerlesimKurali? kural = afk.Proje.Kurallar.Count > 0 ? afk.Proje.Kurallar[0] : null;
        if (kural is null || kural.YasakNoktalar.Count == 0)
        {
            agj.Text = ua.vw.Iy();
            return;
        }
        afk.AnlikGoruntuAl();
        int sayi = kural.YasakNoktalar.Count;
        kural.YasakNoktalar.Clear();
        agj.Text = OrtakDil.K(ua.vw.IZ(), sayi);
        afq?.Invoke(this, EventArgs.Empty);
    }

    private void N()
    {
        int silinen = afk.SecilenleriSil();
        // When nothing was deleted, no refresh or event follows.
        if (silinen == 0) { return; }
        agj.Text = OrtakDil.K(ua.vw.Iz(), silinen);
        n(); P(); agi.Yenile();
        afq?.Invoke(this, EventArgs.Empty);
    }

    public void TazeleTumu()
    {
        // afp stays true only while controls are written from the model, and it is cleared before
        // the refresh calls below.
        afp = true;
        TemelGeometrisi temel = afk.Proje.Temel;
        A(ait, temel.AraziKotuM);
        A(ail, temel.TemelAltKotuM);
        A(aip, temel.GomulmeDerinligiM);
        A(aix, temel.TemelKalinligiM);
        aiz.Checked = temel.BodrumVar;
        A(ajs, temel.BodrumKatYuksekligiM);
        A(ajw, temel.BodrumKatAdedi);
        A(ajc, temel.AmpatmanSolM);
        A(ajg, temel.AmpatmanSagM);
        A(ajk, temel.AmpatmanUzunKenarM);
        A(ajo, temel.AmpatmanKisaKenarM);
        ajy.Checked = temel.DolguVar;
        A(akb, temel.DolguKalinligiM);
        // This depends on the combo items being in the same order as the DolguYerlesim values.
        akf.SelectedIndex = (int)temel.DolguYerlesim;
        akf.Enabled = temel.DolguVar;
        akg.Checked = temel.GeotekstilVar;
        A(aki, temel.GeotekstilCekmeKnM);
        akj.Checked = temel.GeogridVar;
        A(akl, temel.GeogridKatAdedi);
        A(akn, temel.GeogridCekmeKnM);
        // Reinforcement options need fill, and their strength and layer fields also need their own
        // checkbox.
        akg.Enabled = temel.DolguVar;
        aki.Enabled = temel.DolguVar && temel.GeotekstilVar;
        akj.Enabled = temel.DolguVar;
        akl.Enabled = temel.DolguVar && temel.GeogridVar;
        akn.Enabled = temel.DolguVar && temel.GeogridVar;
        ajs.Enabled = temel.BodrumVar;
        ajw.Enabled = temel.BodrumVar;
        ajc.Enabled = temel.BodrumVar;
        ajg.Enabled = temel.BodrumVar;
        ajk.Enabled = temel.BodrumVar;
        ajo.Enabled = temel.BodrumVar;
        akb.Enabled = temel.DolguVar;
        afp = false;
        h();
        G();
        n();
        agi.Yenile();
    }

    private void n()
    {
        h();
        A();
        agv.Text = afk.HamCizim is not null
            ? $"{afk.Proje.CizimDosyasi}{ua.vw.Bl()}{afk.CizimDogrulari.Count}{ua.vw.iA()}{CizimBirimiUzantilari.Ad(afk.Proje.CizimBirimi)}"
            : ua.vw.ia();
        TemelAlani alan = afk.Proje.Alan;
        ahg.Text = !alan.Var ? ua.vw.iB() : $"{alan.Koseler.Count}{ua.vw.ib()}{alan.AlanM2.ToString(ua.vw.aA())}{ua.vw.Cn()}{alan.CevreM.ToString(ua.vw.aA())}{ua.vw.iC()}{ua.vw.ic()}{A(alan.Kaynak)}";
        List<string> uyarilar = alan.TasirmaUyarilari();
        ahv.Text = uyarilar.Count == 0 ? string.Empty : string.Join(ua.vw.Bl(), uyarilar);
        O();
        o();
    }

    private static string A(AlanKaynagi kaynak) => kaynak switch
    {
        AlanKaynagi.Elle => ua.vw.iD(),
        AlanKaynagi.DwgKesisim => ua.vw.id(),
        AlanKaynagi.DwgDis => ua.vw.iE(),
        AlanKaynagi.DwgIc => ua.vw.ie(),
        _ => ua.vw.iF()
    };

    private void O()
    {
        ProjeModeli proje = afk.Proje;
        // A usable-area polygon needs at least three vertices, otherwise the site area is used.
        double kullanilabilirAlan = afk.KullanilabilirAlan.Count >= 3 ? Geometri.Alan(afk.KullanilabilirAlan) : proje.Alan.AlanM2;
        // Footprint coverage in percent: 50 m² of footprints over 200 m² gives 25. A near-zero
        // area gives 0.
        double oran = kullanilabilirAlan > 1e-9 ? proje.Kolonlar.Sum(kolon => kolon.EtekAlanM2) / kullanilabilirAlan * 100.0 : 0;
        az.Text = OrtakDil.K(ua.vw.@if(), proje.Kolonlar.Count, proje.ToplamImalatBoyuM, proje.ToplamDelgiBoyuM, proje.ToplamHacimM3, kullanilabilirAlan, oran, afk.SeciliKolonlar.Count);
    }

    private void o()
    {
        bool cizgiSecKipi = agi.Kip == TuvalKipi.CizgiSec;
        agx.BackColor = cizgiSecKipi ? Tema.Vurgu : Tema.Yuzey;
        agx.ForeColor = cizgiSecKipi ? System.Drawing.Color.White : Tema.Metin;
        agx.Text = cizgiSecKipi ? ua.vw.ig() : ua.vw.iG();
        bool elleCizKipi = agi.Kip == TuvalKipi.ElleCiz;
        ahc.BackColor = elleCizKipi ? Tema.Vurgu : Tema.Yuzey;
        ahc.ForeColor = elleCizKipi ? System.Drawing.Color.White : Tema.Metin;
        ahc.Text = elleCizKipi ? ua.vw.iH() : ua.vw.Ia();
    }

    private void P() { agl.SahneyiAyarla(afk.Kesit()); }
}
