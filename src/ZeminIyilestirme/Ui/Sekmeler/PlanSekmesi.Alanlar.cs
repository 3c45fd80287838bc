using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Ui.Sekmeler;

// Members of the plan tab that its code uses and no file declared: the inner-grid controls that
// IcAgPaneliniKur builds in code, the rule-edit flag, the edge-grid column indexes, the coded texts,
// the input handlers of the designer and the commands that the buttons' handlers call.
public sealed partial class PlanSekmesi
{
    private FlowLayoutPanel _icAgGrup;
    private CheckBox _aralikIcAg;
    private ComboBox _icAgTipi;
    private NumericUpDown _icAgCap;
    private NumericUpDown _icAgAralikX;
    private NumericUpDown _icAgAralikY;
    private NumericUpDown _icAgUcgenKenar;
    private Panel _icAgAralikXSatiri;
    private Panel _icAgAralikYSatiri;
    private Panel _icAgUcgenSatiri;

    /// <summary>The rule settings were read but not yet applied to the project.</summary>
    private bool _kurallarModDegisiyor;

    // Column indexes of the edge grid, in the order of the designer's Columns.AddRange.
    private const int KENAR = 0;
    private const int UZUNLUK = 1;
    private const int BITISIK = 2;
    private const int YOLA_SIFIR = 3;
    private const int TUKME_METRE = 4;
    private const int GERI_METRE = 5;

    // Coded texts of the tab (hidden texts): empty.
    private static string UyariM => string.Empty;
    private static string AyracM => string.Empty;
    private static string AyracR => string.Empty;
    private static string AyracI => string.Empty;
    private static string DurumOnEki => string.Empty;

    private void PlanSekmesi_Load(object? sender, EventArgs e)
    {
        plan.Resize += Bolmeler_Resize;
        aracVeKesit.Resize += Bolmeler_Resize;
        Bolmeler_Resize(this, EventArgs.Empty);
    }

    private void TemaUygula()
    {
        BackColor = Tema.Zemin;
        tuval.BackColor = Tema.TuvalZemin;
        kesit.BackColor = Tema.TuvalZemin;
    }

    /// <summary>Foundation geometry inputs (levels, basement, footings, fill, reinforcement).</summary>
    private void TemelGirdisiDegisti(object? sender, EventArgs e) => TemelDegisti();

    /// <summary>Rule inputs: read into the edited rule; applied by KuraliUygula.</summary>
    private void KuralKutusuDegisti(object? sender, EventArgs e) => KuralParametreleriniOku();

    /// <summary>The layout type decides which rows show, then the rule is read again.</summary>
    private void TipDegisti(object? sender, EventArgs e)
    {
        if (sayisalAyarlariGuncelleniyor) return;
        ModuUygula();
        KuralParametreleriniOku();
    }

    private void IcAgAcikDegisti(object? sender, EventArgs e)
    {
        ModIcAgiUygula(SeciliTip());
        KuralParametreleriniOku();
    }

    private void IcAgTipiDegisti(object? sender, EventArgs e)
    {
        ModIcAgiUygula(SeciliTip());
        KuralParametreleriniOku();
    }

    private void KoseGiris_Click(object? sender, EventArgs e) => KoseleridenAlanKur();
    private void KoordinataTasi_Click(object? sender, EventArgs e) => KoordinataTasi();

    /// <summary>Index of the edge grid's current row, -1 when none.</summary>
    private int SeciliKenarIndeksi() => kenarTablosu.CurrentCell?.RowIndex ?? -1;

    /// <summary>A new result is due after an edit: the quick result is marked out of date.</summary>
    private void SonucuEskit() => HizliSonucuEskit();

    /// <summary>The foundation outline is built from the selected drawing lines.</summary>
    private void KenarlariOlustur() => AlaniCizimdenKur();

    /// <summary>The setback (inward) or the outward distance is put on every edge.</summary>
    private void SeciliKenaraSiniriGiydir(bool cekme) => KenarMesafesiUygula(cekme);

    /// <summary>Clears the foundation outline and its edges.</summary>
    private void KenarlariSifirla() => AlaniTemizle();

    /// <summary>Writes the edited rule to the project and generates the layout.</summary>
    private void HizliYerlesimCalistir() => KuraliUygula();

    /// <summary>Outline from a template: estimated from the building's column grid, or typed.</summary>
    private void SeciliTipiTasi(bool tahminEt) => SablondanKusakAl(tahminEt);

    /// <summary>Starts freehand drawing of the outline, or closes the drawing in progress.</summary>
    private void CekmeyiKapat() => CizimModuDegistir();

    /// <summary>Quantities of the layout: count, lengths, volume and coverage.</summary>
    private void HizliHesapla() => ElemanListesiniTazele();

    /// <summary>Toggles the canvas' add-element mode.</summary>
    private void TipEkle() => EklemeModunuDegistir();

    /// <summary>Deletes the selected columns.</summary>
    private void TipSil() => SecilenleriSil();

    /// <summary>The edited rule goes back to the method's defaults (apply with KuraliUygula).</summary>
    private void TipleriVarsayilanaDondur()
    {
        YerlesimKurali varsayilan = new() { Yontem = durum.Proje.Yontem, CapM = YontemAdlari.VarsayilanCapM(durum.Proje.Yontem) };
        varsayilan.TipiDuzelt();
        KonfigUygula(varsayilan, yerlesimKurali);
        varsayilanHucreGenisligi.Remove(durum.Proje.Yontem);
        if (durum.Proje.Kurallar.Count > 0)
        {
            durum.AnlikGoruntuAl();
            KonfigUygula(varsayilan, durum.Proje.Kurallar[0]);
        }
        KurallariAl();
        SonucuEskit();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Saves the plan drawing as a PNG picture.</summary>
    private void PlaniDisaAktar()
    {
        byte[]? png = PlanGorseliPng();
        if (png is null) return;
        using SaveFileDialog dosya = new() { Filter = DosyaIletisim.Filtre("PNG (*.png)|*.png"), FileName = "plan.png" };
        if (dosya.ShowDialog(this) != DialogResult.OK) return;
        File.WriteAllBytes(DosyaIletisim.SecilenYol(dosya), png);
    }

    /// <summary>Renumbers the columns in order and redraws.</summary>
    private void NumaralariYenile()
    {
        if (durum.Proje.Kolonlar.Count == 0) return;
        durum.AnlikGoruntuAl();
        durum.Proje.NumaralariTazele();
        tuval.Yenile();
        ElemanListesiniTazele();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Shows or hides the edge distances on the canvas.</summary>
    private void OlculeriGoster() => cbxKuyruk.Checked = true;
    private void OlculeriGizle() => cbxKuyruk.Checked = false;

    /// <summary>After the edge grid changed the setbacks: warnings and the layout summary.</summary>
    private void CekmeOzetiniYenile()
    {
        List<string> uyarilar = durum.Proje.Alan.TasirmaUyarilari();
        alanEtiketi8.Text = uyarilar.Count == 0 ? string.Empty : string.Join(ua.vw.Bl(), uyarilar);
        ElemanListesiniTazele();
    }
}
