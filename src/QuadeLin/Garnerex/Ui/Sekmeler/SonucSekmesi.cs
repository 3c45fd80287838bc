/*
 * Shows the results of a project analysis in a WinForms user control. Goster stores the project
 * and an analysis package that succeeded, fills the summary chips and map controls, and then
 * SahneyiYenile draws the section on the KesitTuvali canvas. The section is drawn either for the
 * time instant picked on the track bar or for the excavation stage picked in the stage combo.
 * GosterilenSonuc alone decides which model and seepage result are on screen, and the map, cursor
 * readout, watch-point table, CSV export and DXF export all read through it. Map settings and
 * watch points are written straight into the project model and announced through IzlemeDegisti.
 * The yukleniyor flag is raised while code fills controls, so their change handlers neither write
 * back nor redraw part-way through.
 */
using System.ComponentModel;
using System.Globalization;
using System.Text;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Ui.Sekmeler;

/// <summary>
///     Sonuc sekmesi: secili zaman anindaki ya da iksa asamasindaki kesit haritasi, izleme noktalari ve DXF cikarma.
/// </summary>
public sealed class SonucSekmesi : UserControl
{
    /// <summary>Secilebilir pafta olcekleri.</summary>
    public static readonly int[] PaftaOlcekleri = { 50, 100, 200, 250, 500, 1000, 2000 };
    /// <summary>
    /// Automatic deformation exaggeration, computed in Goster from the largest settlement and the
    /// section height; it is used only while abartmaSayisi is 0.
    /// </summary>
    private double abartma = 1.0;
    private GarnerexProjeModeli? projeModeli;
    /// <summary>
    /// Holds a package only if it succeeded and has at least one instant; otherwise null, and the
    /// tab shows the bare section.
    /// </summary>
    private AnalizPaketi? analizPaketi;
    /// <summary>
    /// While true, control change handlers return early so that filling controls from code does not
    /// write into the project or redraw repeatedly.
    /// </summary>
    private bool yukleniyor;
    /// <summary>
    /// Stays false until HaritaKontrolleriniDoldur has run once, so combo events raised before then
    /// cannot write control defaults into a project's map settings.
    /// </summary>
    private bool haritaHazir;
    /// <summary>
    /// Backing delegate for the IzlemeDegisti event accessors.
    /// </summary>
    private Action? izlemeDegisti;

    private IContainer? components;
    private Panel ustPanel;
    private Label zamanEtiketi;
    private TrackBar zamanCubugu;
    private Label durumEtiketi;
    private CheckBox yapilarKutusu;
    private CheckBox oturmaKutusu;
    private CheckBox akimKutusu;
    private CheckBox agKutusu;
    private CheckBox uBasincKutusu;
    private Label abartmaEtiketi;
    private NumericUpDown abartmaSayisi;
    private Label abartmaIpucu;
    private Label ozetEtiketi;
    private KesitTuvali tuval;
    private FlowLayoutPanel ozetPaneli;
    private ToolTip ipucu;
    private FlowLayoutPanel haritaCubugu;
    private Label asamaEtiketi;
    private ComboBox asamaKutusu;
    private Label degiskenEtiketi;
    private ComboBox degiskenKutusu;
    private ComboBox paletKutusu;
    private Label bantEtiketi;
    private NumericUpDown bantSayisi;
    private Label aralikEtiketi;
    private TextBox minKutusu;
    private TextBox maxKutusu;
    private CheckBox debiKutusu;
    private Label paftaEtiketi;
    private ComboBox paftaKutusu;
    private Button dxfDugmesi;
    private Label imlecEtiketi;
    private Panel izlemePaneli;
    private Label izlemeBaslik;
    private DataGridView izlemeTablosu;
    private DataGridViewTextBoxColumn adSutunu;
    private DataGridViewTextBoxColumn xSutunu;
    private DataGridViewTextBoxColumn ySutunu;
    private DataGridViewTextBoxColumn hSutunu;
    private DataGridViewTextBoxColumn uSutunu;
    private DataGridViewTextBoxColumn vSutunu;
    private DataGridViewTextBoxColumn iSutunu;
    private FlowLayoutPanel izlemeDugmeleri;
    private Button silDugmesi;
    private Button temizleDugmesi;
    private Button csvDugmesi;
    /// <summary>
    /// Created on the first GeriAktarDugmesiEkle call; null until then.
    /// </summary>
    private Button? geriAktarDugmesi;

    public SonucSekmesi()
    {
        InitializeComponent();
        yukleniyor = true;
        // HaritaAyariDegisti casts each combo's SelectedIndex back to HaritaDegiskeni or
        // RenkPaleti, so items must be added in enum value order and nothing may be inserted
        // between them.
        foreach (HaritaDegiskeni d in Enum.GetValues<HaritaDegiskeni>())
        {
            degiskenKutusu.Items.Add(HaritaAlani.Adi(d));
        }

        paletKutusu.Items.Add(OrtakDil.C(nameof(Strings.PaletMaviKirmizi)));
        paletKutusu.Items.Add(OrtakDil.C(nameof(Strings.PaletOlcekli)));
        // paftaKutusu item i stands for PaftaOlcekleri[i]; HaritaAyariDegisti and
        // HaritaKontrolleriniDoldur depend on this one-to-one order.
        foreach (var o in PaftaOlcekleri)
        {
            paftaKutusu.Items.Add(Strings.Pafta + o);
        }

        yukleniyor = false;

        // These labels and checkboxes size themselves to their text, so the row is laid out again
        // whenever one of them changes width.
        foreach (Control c in new Control[] { zamanEtiketi, abartmaEtiketi, yapilarKutusu, akimKutusu, agKutusu })
        {
            c.SizeChanged += (_, _) => YerlesimiDuzenle();
        }

        // Hovering over the canvas updates the value readout, and clicking it adds a watch point
        // at the clicked coordinates.
        tuval.NoktaUzerinde += ImlecGuncelle;
        tuval.NoktaTiklandi += IzlemeNoktasiEkle;

        ipucu.SetToolTip(minKutusu, OrtakDil.C(nameof(Strings.PaletAlanImniTooltip)));
        ipucu.SetToolTip(maxKutusu, OrtakDil.C(nameof(Strings.PaletAlanImaxTooltip)));
        ipucu.SetToolTip(bantSayisi, OrtakDil.C(nameof(Strings.PaletBantSayisiTooltip)));
        ipucu.SetToolTip(dxfDugmesi, OrtakDil.C(nameof(Strings.PaletEtiketleriTooltip)));
        ipucu.SetToolTip(paletKutusu, OrtakDil.C(nameof(Strings.PaletRenkTooltip)));
    }

    /// <summary>Izleme noktalari ya da harita ayarlari kullanici tarafindan degistirildiginde tetiklenir.</summary>
    public event Action? IzlemeDegisti
    {
        // Explicit accessors over the private delegate; handlers call izlemeDegisti?.Invoke()
        // directly, so it may be null when nothing is subscribed.
        add => izlemeDegisti = (Action?)Delegate.Combine(izlemeDegisti, value);
        remove => izlemeDegisti = (Action?)Delegate.Remove(izlemeDegisti, value);
    }

    /// <summary>
    /// Each control keeps its designer position as a minimum and moves right only if its left
    /// neighbour has grown. For example, if yapilarKutusu.Right becomes 640, the second column
    /// starts at max(630, 640 + 14) = 654.
    /// </summary>
    private void YerlesimiDuzenle()
    {
        zamanCubugu.Left = Math.Max(88, zamanEtiketi.Right + 6);
        var colLeft = Math.Max(630, Math.Max(yapilarKutusu.Right, akimKutusu.Right) + 14);
        oturmaKutusu.Left = colLeft;
        agKutusu.Left = colLeft;
        uBasincKutusu.Left = Math.Max(740, agKutusu.Right + 14);
        abartmaEtiketi.Left = Math.Max(880, Math.Max(oturmaKutusu.Right, uBasincKutusu.Right) + 18);
        abartmaIpucu.Left = abartmaEtiketi.Left;
        abartmaSayisi.Left = Math.Max(1010, abartmaEtiketi.Right + 6);
    }

    /// <summary>
    ///     Projeyi ve (varsa) analiz paketini sekmeye yukler; basarili bir paket yoksa yalniz kesit gosterilir.
    /// </summary>
    public void Goster(GarnerexProjeModeli proje, AnalizPaketi? paket)
    {
        projeModeli = proje;
        // A failed package or one with no instants is treated like no package at all for time
        // browsing and summaries.
        analizPaketi = paket?.Basarili == true && paket.Anlar.Count > 0 ? paket : null;

        // The pressure overlay default is reset from the project type only when no package is
        // passed at all, not when a package failed.
        if (paket is null)
        {
            yukleniyor = true;
            uBasincKutusu.Checked = proje.IsTipi == IsTipi.Renvefen;
            yukleniyor = false;
        }

        // Largest successful settlement across all instants, in mm. DefaultIfEmpty makes Max
        // return NaN instead of throwing when there is no package or no successful settlement.
        var kapanmaMm = analizPaketi?.Anlar.Where(static a2 => a2.Oturma?.Basarili == true)
            .Select(static a2 => a2.Oturma!.EnBuyukMm).DefaultIfEmpty(double.NaN).Max() ?? double.NaN;
        var cevre = proje.Kesit.EtkinDisHat;
        OzetiKur(proje, analizPaketi);
        HaritaKontrolleriniDoldur(proje, paket);
        // The exaggeration is based on the vertical span of the outline, for example Y from -12 to
        // 3 gives 15. A 10 m span is used when the outline has fewer than three nodes.
        this.abartma = YapiSahnesi.OtomatikAbartma(
            kapanmaMm,
            cevre.Count >= 3 ? cevre.Max(static n => n.Y) - cevre.Min(static n => n.Y) : 10.0);

        // With n instants the bar runs from 0 to n-1 and starts on the last one; for 4 instants
        // Maximum = Value = 3. The bar is disabled when there are fewer than two instants. The
        // guard stops ZamanDegisti, so the scene is redrawn once, below.
        yukleniyor = true;
        try
        {
            var anaSayisi = analizPaketi?.Anlar.Count ?? 0;
            zamanCubugu.Minimum = 0;
            zamanCubugu.Maximum = Math.Max(0, anaSayisi - 1);
            zamanCubugu.Value = Math.Max(0, anaSayisi - 1);
            zamanCubugu.Enabled = anaSayisi > 1;
        }
        finally
        {
            yukleniyor = false;
        }

        SahneyiYenile();
    }

    private void OzetiKur(GarnerexProjeModeli proje, AnalizPaketi? paket)
    {
        // The chips are copied to a list before removal because the collection cannot be changed
        // while it is being enumerated; each one is disposed to release its handle.
        ozetPaneli.SuspendLayout();
        foreach (Control? old in ozetPaneli.Controls.Cast<Control>().ToList())
        {
            ozetPaneli.Controls.Remove(old);
            old.Dispose();
        }

        // With no package the summary list is empty, and a single placeholder label is shown
        // instead of chips.
        var ozet = paket is null ? [] : AnalizOzeti.Kur(proje, paket);
        if (ozet.Count == 0)
        {
            ozetPaneli.Controls.Add(new Label
            {
                AutoSize = true,
                Margin = new Padding(6, 14, 0, 0),
                ForeColor = Tema.SolukMetin,
                Text = OrtakDil.C(nameof(Strings.HenuzAnalizYapilmadi))
            });
        }

        foreach (OzetKalemi k in ozet)
        {
            // Each status selects the chip background, text colour and prefix; any other value
            // falls back to the accent colours with Strings.Bos as the prefix.
            var (zemin, metin, prefix) = k.Durum switch
            {
                OzetDurumu.Iyi => (Color.FromArgb(226, 242, 232), Tema.Basari, Strings.TamamPrefix),
                OzetDurumu.Uyari => (Tema.UyariZemin, Tema.UyariMetin, Strings.UyariPrefix),
                OzetDurumu.Kotu => (Color.FromArgb(252, 228, 220), Tema.Uyari, Strings.DikkatPrefix),
                _ => (Tema.VurguAcik, Tema.Vurgu, Strings.Bos)
            };

            var label = new Label
            {
                AutoSize = true,
                BackColor = zemin,
                ForeColor = metin,
                Font = Tema.Baslik(9.0f),
                Margin = new Padding(0, 0, 6, 0),
                Padding = new Padding(8, 4, 8, 4),
                Text = prefix + k.Baslik + Strings.Bas + k.Deger
            };
            // A tooltip is attached only when the item has an explanation.
            if (k.Aciklama.Length > 0)
            {
                ipucu.SetToolTip(label, k.Aciklama);
            }

            ozetPaneli.Controls.Add(label);
        }

        ozetPaneli.ResumeLayout();
    }

    private void ZamanDegisti(object? sender, EventArgs e)
    {
        if (!yukleniyor)
        {
            SahneyiYenile();
        }
    }

    /// <summary>Kombodaki secili iksa asamasinin sonucu (model + sizma sonucu); secim yoksa null.</summary>
    private IksaAsamaSonucu? SeciliAsama
    {
        // Item 0 is the time-instant entry. Item k maps to the (k-1)th successful stage, using the
        // same filter HaritaKontrolleriniDoldur used to build the list; for example, index 2 is
        // the second successful stage. An index past the end gives null.
        get
        {
            if (analizPaketi is null || asamaKutusu.SelectedIndex <= 0)
            {
                return null;
            }

            var zamanli = analizPaketi.Iksa.Where(static s => s.Basarili).ToList();
            var sira = asamaKutusu.SelectedIndex - 1;
            return sira >= zamanli.Count ? null : zamanli[sira];
        }
    }

    /// <summary>Gosterilen model + sizma sonucu: secili asama varsa onun; aksi halde zaman cubugundaki anin.</summary>
    private (SizmaModeli? Model, SizmaSonucu? Sizma) GosterilenSonuc()
    {
        // The selected stage has priority; otherwise the time-bar instant is used; with no
        // package, only the project section is returned, without a seepage result.
        if (projeModeli is null)
        {
            return default;
        }

        if (SeciliAsama is { } stage)
        {
            return (stage.Model, stage.Sizma);
        }

        if (analizPaketi is null)
        {
            return (projeModeli.Kesit, null);
        }

        // The index is clamped so a track bar value left over from a longer package cannot run
        // past the list.
        var ani = analizPaketi.Anlar[Math.Clamp(zamanCubugu.Value, 0, analizPaketi.Anlar.Count - 1)];
        return (ZamanaGoreModel(projeModeli.Kesit, ani), ani.Sizma);
    }

    /// <summary>O an gosterilen zaman anindaki su kotlarini kesit kopyasina yazar.</summary>
    private static SizmaModeli ZamanaGoreModel(SizmaModeli kesit, AnalizAni? ani)
    {
        // The shared section is returned unchanged for no instant, for the NaN-time instant (the
        // total-settlement instant) and when there are no level programs. Otherwise the section is
        // deep-copied through a JSON round trip, so writing levels never changes the project's own
        // section.
        if (ani is null or { ZamanGun: double.NaN } || kesit.SeviyeProgramlari.Count == 0)
        {
            return kesit;
        }

        var etkin = System.Text.Json.JsonSerializer.Deserialize<SizmaModeli>(
            System.Text.Json.JsonSerializer.Serialize(kesit, GarnerexProjeDosyasi.JsonAyarlari),
            GarnerexProjeDosyasi.JsonAyarlari)!;
        foreach (SuSeviyesiProgrami p in etkin.SeviyeProgramlari)
        {
            // The program's level at the instant's day is written into every boundary condition
            // the program matches, and into the definition's side water level.
            var seviyeM = p.Deger(ani.ZamanGun);
            foreach (SinirKosulu sk in etkin.SinirKosullari)
            {
                if (p.Uyar(sk))
                {
                    sk.Deger = seviyeM;
                }
            }

            if (etkin.Tanim is not null)
            {
                // Any Taraf value other than SuTarafi.Sag.Etiket() is treated as the left side.
                if (p.Taraf == SuTarafi.Sag.Etiket())
                {
                    etkin.Tanim.SagSuKotuM = seviyeM;
                }
                else
                {
                    etkin.Tanim.SolSuKotuM = seviyeM;
                }
            }
        }

        return etkin;
    }

    private void HaritaKontrolleriniDoldur(GarnerexProjeModeli proje, AnalizPaketi? paket)
    {
        yukleniyor = true;
        try
        {
            // The previous stage selection is kept only if it still exists. For example, index 3
            // with only two successful stages (3 items) falls back to 0.
            var oncekiAsama = asamaKutusu.SelectedIndex;
            asamaKutusu.Items.Clear();
            asamaKutusu.Items.Add(OrtakDil.C(nameof(Strings.PaletZamanAni)));
            if (paket?.Basarili == true)
            {
                foreach (IksaAsamaSonucu s in paket.Iksa.Where(static s => s.Basarili))
                {
                    asamaKutusu.Items.Add(OrtakDil.K(nameof(Strings.TekrarlananEtapAsama), s.Asama.Ad));
                }
            }

            asamaKutusu.SelectedIndex = oncekiAsama > 0 && oncekiAsama < asamaKutusu.Items.Count ? oncekiAsama : 0;
            asamaKutusu.Enabled = asamaKutusu.Items.Count > 1;

            var h = proje.Harita;
            // Stored enum values are clamped to the combo range so an out-of-range project value
            // cannot throw.
            degiskenKutusu.SelectedIndex = Math.Clamp((int)h.Degisken, 0, degiskenKutusu.Items.Count - 1);
            paletKutusu.SelectedIndex = Math.Clamp((int)h.Palet, 0, paletKutusu.Items.Count - 1);
            bantSayisi.Value = Math.Clamp(h.BantSayisi, (int)bantSayisi.Minimum, (int)bantSayisi.Maximum);
            minKutusu.Text = SayiMetni(h.ElleMin);
            maxKutusu.Text = SayiMetni(h.ElleMax);
            debiKutusu.Checked = h.DebiEtiketleri;
            var paftaIdx = Array.IndexOf(PaftaOlcekleri, h.PaftaOlcegi);
            // A scale not found in PaftaOlcekleri selects index 2, which is 200.
            paftaKutusu.SelectedIndex = paftaIdx >= 0 ? paftaIdx : 2;
            haritaHazir = true;
        }
        finally
        {
            yukleniyor = false;
        }

        IzlemeTablosunuYenile();
    }

    private void HaritaAyariDegisti(object? sender, EventArgs e)
    {
        // haritaHazir keeps events raised before the first fill from overwriting the project's
        // settings.
        if (yukleniyor || projeModeli is null || !haritaHazir)
        {
            return;
        }

        var harita = projeModeli.Harita;
        // Math.Max(0, ...) maps "no selection" (-1) to the first enum value.
        harita.Degisken = (HaritaDegiskeni)Math.Max(0, degiskenKutusu.SelectedIndex);
        harita.Palet = (RenkPaleti)Math.Max(0, paletKutusu.SelectedIndex);
        harita.BantSayisi = (int)bantSayisi.Value;
        harita.DebiEtiketleri = debiKutusu.Checked;
        if (paftaKutusu.SelectedIndex >= 0)
        {
            harita.PaftaOlcegi = PaftaOlcekleri[paftaKutusu.SelectedIndex];
        }

        // The time bar is disabled while a stage is shown, because stages ignore the instant.
        zamanCubugu.Enabled = SeciliAsama is null && (analizPaketi?.Anlar.Count ?? 0) > 1;
        // A stage change swaps the whole model and needs a full scene rebuild; the other settings
        // only recolour the map. Only those other settings are project changes that raise
        // IzlemeDegisti.
        if (ReferenceEquals(sender, asamaKutusu))
        {
            SahneyiYenile();
        }
        else
        {
            HaritayiYenile();
        }

        if (!ReferenceEquals(sender, asamaKutusu))
        {
            izlemeDegisti?.Invoke();
        }
    }

    private void AralikKutusuTusBasildi(object? sender, KeyEventArgs e)
    {
        // Enter commits the range just as leaving the box does, and SuppressKeyPress keeps the key
        // from reaching the text box.
        if (e.KeyCode == Keys.Enter)
        {
            AralikDegisti(sender, e);
            e.SuppressKeyPress = true;
        }
    }

    private void AralikDegisti(object? sender, EventArgs e)
    {
        if (yukleniyor || projeModeli is null)
        {
            return;
        }

        // An empty or unparsable box gives NaN, which means an automatic bound. If both are set
        // and max ≤ min, for example min 5 and max 3, both revert to automatic and a message is
        // shown.
        var imin = SayiOku(minKutusu.Text);
        var imax = SayiOku(maxKutusu.Text);
        if (!double.IsNaN(imin) && !double.IsNaN(imax) && imax <= imin)
        {
            imlecEtiketi.Text = OrtakDil.C(nameof(Strings.HaritaAlaniGecersiz));
            imin = imax = double.NaN;
        }

        projeModeli.Harita.ElleMin = imin;
        projeModeli.Harita.ElleMax = imax;
        HaritayiYenile();
    }

    private void HaritayiYenile()
    {
        if (projeModeli is null)
        {
            return;
        }

        var (model, sizma) = GosterilenSonuc();
        var harita = projeModeli.Harita;
        // A contour field and scale exist only when a seepage result is shown; otherwise the map
        // and flow labels are cleared.
        var alan = sizma is null ? null : HaritaAlani.Kur(sizma, harita.Degisken);
        var olcek = alan is null ? null : harita.Olcek(alan);

        tuval.HaritaAyarla(alan, olcek);
        tuval.DebiEtiketleriAyarla(harita.DebiEtiketleri && model is not null && sizma is not null
            ? DebiEtiketleri.Kur(model, sizma)
            : null);
        tuval.IzlemeleriAyarla(projeModeli.IzlemeNoktalari);

        // The automatic range is shown as a hint only while the min bound is automatic and the
        // user is not typing in the min box.
        if (olcek is not null && double.IsNaN(harita.ElleMin) && !minKutusu.Focused)
        {
            // Otomatik aralik, kullanici deger yazana kadar kutunun icinde gri ipucu olarak gosterilir.
            minKutusu.PlaceholderText = olcek.Etiket(olcek.Min, null);
            maxKutusu.PlaceholderText = olcek.Etiket(olcek.Max, null);
        }

        IzlemeTablosunuYenile();
    }

    private void ImlecGuncelle(double x, double z)
    {
        var sonuc = GosterilenSonuc().Sizma;
        // When there is no usable result, the readout is cleared unless it starts with
        // Strings.Tip, so that such text survives the mouse moving.
        if (double.IsNaN(x) || sonuc is null || !sonuc.Basarili)
        {
            if (imlecEtiketi.Text.Length > 0 && !imlecEtiketi.Text.StartsWith(Strings.Tip))
            {
                imlecEtiketi.Text = Strings.Bos;
            }

            return;
        }

        var d = NoktaDegerleri.Oku(sonuc, x, z);
        var kg = OrtakDil.Kultur;
        var dp = OrtakDil.C(nameof(Strings.KndA));
        var pa = OrtakDil.C(nameof(Strings.TindPA));
        imlecEtiketi.Text = !d.Icinde
            ? string.Format(kg, Strings.ImlecDisariFormat, x, z, OrtakDil.C(nameof(Strings.HaritaAlaniDisi)), dp)
            : string.Format(kg, Strings.ImlecDegerFormat, x, z, d.H, d.U, d.V, d.Vz, d.I, pa, dp);
    }

    private void IzlemeNoktasiEkle(double x, double z)
    {
        if (projeModeli is null)
        {
            return;
        }

        var sonuc = GosterilenSonuc().Sizma;
        // With a successful result, clicks outside the field are ignored; without one, any click
        // adds a point.
        if (sonuc is { Basarili: true } && !NoktaDegerleri.Oku(sonuc, x, z).Icinde)
        {
            return;
        }

        // Picks the smallest unused number; with names ending 1 and 3 already present, the new
        // point gets 2.
        var sira = 1;
        while (projeModeli.IzlemeNoktalari.Any(n => n.Ad == Strings.Imci + sira))
        {
            sira++;
        }

        projeModeli.IzlemeNoktalari.Add(new IzlemeNoktasi
        {
            Ad = Strings.Imci + sira,
            XM = Math.Round(x, 2),
            YM = Math.Round(z, 2)
        });
        // The canvas, table and listeners are updated in that order after each change to the list,
        // as the other watch-point handlers do.
        tuval.IzlemeleriAyarla(projeModeli.IzlemeNoktalari);
        IzlemeTablosunuYenile();
        izlemeDegisti?.Invoke();
    }

    private void IzlemeTablosunuYenile()
    {
        if (projeModeli is null)
        {
            return;
        }

        var sonuc = GosterilenSonuc().Sizma;
        var kg = OrtakDil.Kultur;
        // Table rows are rebuilt in IzlemeNoktalari order, so row index equals list index, which
        // both the name edit and delete handlers rely on. The guard makes IzlemeAdiDuzenlendi
        // ignore grid events raised during the refill.
        yukleniyor = true;
        try
        {
            izlemeTablosu.Rows.Clear();
            foreach (IzlemeNoktasi n in projeModeli.IzlemeNoktalari)
            {
                // Without a successful result, default values have Icinde false, so every value
                // cell shows Strings.BosHucre.
                NoktaDegerleri d = sonuc is { Basarili: true } ? NoktaDegerleri.Oku(sonuc, n.XM, n.YM) : default;
                izlemeTablosu.Rows.Add(n.Ad, n.XM.ToString(Strings.MetreBicimi, kg), n.YM.ToString(Strings.MetreBicimi, kg),
                    HucreMetni(d.H, Strings.Bir, kg, d), HucreMetni(d.U, Strings.KpaBicimi, kg, d),
                    HucreMetni(d.V, Strings.Bir, kg, d), HucreMetni(d.I, Strings.Bir, kg, d));
            }
        }
        finally
        {
            yukleniyor = false;
        }
    }

    /// <summary>
    /// A point outside the field or a NaN value shows Strings.BosHucre instead of a number.
    /// </summary>
    private static string HucreMetni(double deger, string bicim, CultureInfo kultur, NoktaDegerleri d) =>
        !d.Icinde || double.IsNaN(deger)
            ? Strings.BosHucre
            : deger.ToString(bicim, kultur);

    private void IzlemeAdiDuzenlendi(object? sender, DataGridViewCellEventArgs e)
    {
        if (yukleniyor || projeModeli is null || e.RowIndex < 0 || e.RowIndex >= projeModeli.IzlemeNoktalari.Count)
        {
            return;
        }

        // A blank name is ignored, and the old name stays in the model.
        var ad = izlemeTablosu.Rows[e.RowIndex].Cells[0].Value?.ToString()?.Trim() ?? Strings.Bos;
        if (ad.Length > 0)
        {
            projeModeli.IzlemeNoktalari[e.RowIndex].Ad = ad;
            tuval.IzlemeleriAyarla(projeModeli.IzlemeNoktalari);
            izlemeDegisti?.Invoke();
        }
    }

    private void SeciliIzlemeyiSil(object? sender, EventArgs e)
    {
        if (projeModeli is null || izlemeTablosu.CurrentRow is null)
        {
            return;
        }

        var sira = izlemeTablosu.CurrentRow.Index;
        if (sira < 0 || sira >= projeModeli.IzlemeNoktalari.Count)
        {
            return;
        }

        // The current row index equals the list index because the table mirrors the list order.
        projeModeli.IzlemeNoktalari.RemoveAt(sira);
        tuval.IzlemeleriAyarla(projeModeli.IzlemeNoktalari);
        IzlemeTablosunuYenile();
        izlemeDegisti?.Invoke();
    }

    private void IzlemeleriTemizle(object? sender, EventArgs e)
    {
        if (projeModeli is null || projeModeli.IzlemeNoktalari.Count == 0)
        {
            return;
        }

        projeModeli.IzlemeNoktalari.Clear();
        tuval.IzlemeleriAyarla(projeModeli.IzlemeNoktalari);
        IzlemeTablosunuYenile();
        izlemeDegisti?.Invoke();
    }

    /// <summary>
    /// Exports only when there are points and a successful result. Numbers use the invariant
    /// culture so the decimal point does not depend on the UI language. Values are read for every
    /// point, including points outside the field.
    /// </summary>
    private void IzlemeleriDisaAktar(object? sender, EventArgs e)
    {
        if (projeModeli is null || projeModeli.IzlemeNoktalari.Count == 0)
        {
            return;
        }

        var sonuc = GosterilenSonuc().Sizma;
        if (sonuc is null || !sonuc.Basarili)
        {
            return;
        }

        using var dlg = new SaveFileDialog { Filter = Strings.HaritaArama, FileName = Strings.Izlemeler };
        if (dlg.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        var ci = CultureInfo.InvariantCulture;
        var sb = new StringBuilder(Strings.IzlemeCsvBaslik);
        foreach (IzlemeNoktasi n in projeModeli.IzlemeNoktalari)
        {
            var d = NoktaDegerleri.Oku(sonuc, n.XM, n.YM);
            sb.Append(string.Join(Strings.Sd, n.Ad, n.XM.ToString(ci), n.YM.ToString(ci),
                d.H.ToString(Strings.F3, ci), d.U.ToString(Strings.F2, ci), d.V.ToString(Strings.HizBicimi, ci), d.Vz.ToString(Strings.HizBicimi, ci), d.I.ToString(Strings.F3, ci)))
                .Append(Strings.Bas);
        }

        try
        {
            // The file is written as UTF-8 with a byte order mark; write failures are shown as a
            // warning rather than thrown.
            File.WriteAllText(dlg.FileName, sb.ToString(), new UTF8Encoding(true));
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, Strings.CsvKaydetBaslik, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void DxfDugmesiTiklandi(object? sender, EventArgs e) => DxfKaydet();

    /// <summary>
    ///     Gosterilen kesiti ve haritayi secili pafta olceginde DXF dosyasi olarak kaydeder.
    /// </summary>
    public void DxfKaydet()
    {
        if (projeModeli is null)
        {
            return;
        }

        // The model can be null only when GosterilenSonuc found no project.
        var (model, sizma) = GosterilenSonuc();
        if (model is null)
        {
            return;
        }

        using var dlg = new SaveFileDialog { Filter = Strings.HaritaArama2 };
        // The default file name is the project name, or Strings.Garnerex when it is empty, followed by
        // the sheet scale.
        dlg.FileName = (projeModeli.Kimlik.ProjeAdi.Length > 0 ? projeModeli.Kimlik.ProjeAdi : Strings.Garnerex)
                       + $"{Strings.PaftaOnEki}{projeModeli.Harita.PaftaOlcegi}{Strings.DxfUzantisi}";
        if (dlg.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        try
        {
            var harita = projeModeli.Harita;
            // The map is exported only with a seepage result, and the sheet scale comes from the
            // project setting.
            var alan = sizma is null ? null : HaritaAlani.Kur(sizma, harita.Degisken);
            var ekBaslik = tuval.EkBaslik;
            var dosya = DxfCizim.Yaz(dlg.FileName, projeModeli, model, sizma, alan, alan is null ? null : harita.Olcek(alan), harita.PaftaOlcegi, ekBaslik);
            imlecEtiketi.Text = Strings.TamamPrefix + dosya;
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, Strings.HaritaAlaniDxf, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// NaN, meaning an automatic bound, shows as Strings.Bos; any other value is shown with two
    /// decimals in the UI culture.
    /// </summary>
    private static string SayiMetni(double d) => double.IsNaN(d)
        ? Strings.Bos
        : d.ToString(Strings.F2, OrtakDil.Kultur);

    /// <summary>
    /// Commas become dots, so "2,5" and "2.5" both parse to 2.5 in the invariant culture. "1,234.5"
    /// becomes "1.234.5" and fails, giving NaN, the automatic-bound value.
    /// </summary>
    private static double SayiOku(string metin)
    {
        metin = (metin ?? Strings.Bos).Trim().Replace(',', '.');
        return metin.Length > 0
               && double.TryParse(metin, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
            ? d
            : double.NaN;
    }

    /// <summary>
    /// Checkbox changes only set canvas flags; the exaggeration changes the built building scene,
    /// so only that change rebuilds the scene.
    /// </summary>
    private void GorunumDegisti(object? sender, EventArgs e)
    {
        if (yukleniyor)
        {
            return;
        }

        tuval.YapilariGoster = yapilarKutusu.Checked;
        tuval.OturmaGoster = oturmaKutusu.Checked;
        tuval.AkimCizgileriGoster = akimKutusu.Checked;
        tuval.AgGoster = agKutusu.Checked;
        tuval.UBasincGoster = uBasincKutusu.Checked;
        if (ReferenceEquals(sender, abartmaSayisi))
        {
            SahneyiYenile();
        }
    }

    private void SahneyiYenile()
    {
        if (projeModeli is null)
        {
            return;
        }

        var proje = projeModeli;
        // The instant is null when there is no package, and the index is clamped to the instant
        // list.
        var ani = analizPaketi?.Anlar[Math.Clamp(zamanCubugu.Value, 0, analizPaketi.Anlar.Count - 1)];
        var sonZaman = analizPaketi is not null && ReferenceEquals(ani, analizPaketi.Anlar[^1]);

        tuval.YapilariGoster = yapilarKutusu.Checked;
        tuval.OturmaGoster = oturmaKutusu.Checked;
        tuval.AkimCizgileriGoster = akimKutusu.Checked;
        tuval.AgGoster = agKutusu.Checked;
        tuval.UBasincGoster = uBasincKutusu.Checked;
        // A spin value of 0 means the automatic exaggeration from Goster is used.
        var abartma = abartmaSayisi.Value > 0
            ? (double)abartmaSayisi.Value
            : this.abartma;
        YapiSahnesi? komsular = ani is null ? null
            : YapiSahnesi.Kur(proje.Kesit, proje.KomsuYapilar, ani.Oturma, ani.Hasarlar, abartma);
        tuval.EkBaslik = ani is null ? Strings.Bos
            : double.IsNaN(ani.ZamanGun) ? OrtakDil.C(nameof(Strings.TaminEdilenToplamOturma))
            : OrtakDil.K(nameof(Strings.TekrarlananZamanGun), ani.ZamanGun);

        var stage = SeciliAsama;
        KesitTuvali kesitTuvali = tuval;
        IReadOnlyList<KomsuYapi> gostergeKomsular;
        // Stage views show no neighbouring buildings, so both the building list and the settlement
        // scene are cleared.
        if (stage is not null)
        {
            gostergeKomsular = [];
        }
        else
        {
            gostergeKomsular = proje.KomsuYapilar;
        }

        kesitTuvali.YapilariAyarla(gostergeKomsular, stage is null ? komsular : null);
        if (stage is not null)
        {
            // The stage caption replaces the time caption set above.
            tuval.EkBaslik = OrtakDil.K(nameof(Strings.TekrarlananEtap), stage.Asama.Ad)
                           + (stage.Zamanli
                               ? OrtakDil.K(nameof(Strings.TekrarlananEtapSureGun), stage.Asama.SureGun)
                               : OrtakDil.C(nameof(Strings.TekrarlananStatik)));
            tuval.Goster(stage.Model, stage.Sizma);
        }
        else
        {
            tuval.Goster(ZamanaGoreModel(proje.Kesit, ani), ani?.Sizma);
        }

        HaritayiYenile();

        if (ani is null)
        {
            durumEtiketi.Text = OrtakDil.C(nameof(Strings.SonucZamanYok));
            ozetEtiketi.Text = proje.KomsuYapilar.Count > 0
                ? OrtakDil.C(nameof(Strings.SonucKomsuVar))
                : Strings.Bos;
            return;
        }

        // Steps are shown 1-based: a bar value of 2 out of 5 instants is step 3 of 5, and the last
        // instant gets an extra suffix.
        durumEtiketi.Text = double.IsNaN(ani.ZamanGun)
            ? OrtakDil.C(nameof(Strings.TaminEdilenToplamOturmaDurumu))
            : OrtakDil.K(nameof(Strings.TekrarlananZamanAdim), ani.ZamanGun, zamanCubugu.Value + 1, analizPaketi!.Anlar.Count)
              + (sonZaman ? OrtakDil.C(nameof(Strings.SonZamanAni)) : Strings.Bos);
        ozetEtiketi.Text = SonucOzeti(ani, abartma, proje.KomsuYapilar.Count > 0);
    }

    /// <summary>
    ///     Secili zaman anindaki en buyuk oturma ve hesaplanan komsu yapi hasarlarinin ozet metni.
    /// </summary>
    private static string SonucOzeti(AnalizAni ani, double abartma, bool komsuVar)
    {
        // Without a successful settlement, the message depends only on whether neighbouring
        // buildings exist.
        if (ani.Oturma is not { Basarili: true })
        {
            return komsuVar ? OrtakDil.C(nameof(Strings.SonucKomsuAnaYok)) : OrtakDil.C(nameof(Strings.GosterilecekSonuc));
        }

        // Toplam oturma gostergesi abartmali goruntu degil,
        // hesabin raporladigi gercek oturmadir.
        var kapanma = OrtakDil.K(nameof(Strings.AktifAsamaTaminEdilen),
            ani.Oturma.EnBuyukMm, ani.Oturma.EnBuyukIstasyon?.X ?? double.NaN, abartma);
        // Angular distortion is shown as 1/β, so 0.002 is shown as 500; values at or below 1e-12
        // show as infinity. A category of 0 or more shows its name; a negative one shows the
        // Bjerrum verdict.
        var hasarli = ani.Hasarlar.Where(static h => h.Hesaplandi).Select(static h =>
            OrtakDil.K(nameof(Strings.AktifAsamaAdDurum), h.Ad, h.EnBuyukOturmaMm,
                h.AcisalDistorsiyon > 1e-12 ? 1.0 / h.AcisalDistorsiyon : double.PositiveInfinity,
                h.Kategori >= 0 ? OrtakDil.K(nameof(Strings.KategoriAdi), h.Kategori, h.KategoriAdi) : h.BjerrumHukmu))
            .ToList();
        return hasarli.Count == 0 ? kapanma : kapanma + Strings.Bas + string.Join(Strings.Virgul, hasarli);
    }

    /// <summary>
    /// Adds the button once; later calls are ignored. The tooltip text is fetched again on every
    /// mouse enter, so it can change over time.
    /// </summary>
    public void GeriAktarDugmesiEkle(string metin, Action tik, Func<string> ipucuMetni)
    {
        if (geriAktarDugmesi is not null)
        {
            return;
        }

        geriAktarDugmesi = new Button
        {
            Name = Strings.AdGeriAktarDugmesi,
            Text = metin,
            AutoSize = true,
            Height = 26,
            Margin = new Padding(12, 1, 4, 0),
            Font = new Font(Strings.KalinYaziTipi, 9f),
            FlatStyle = FlatStyle.Flat,
            BackColor = Color.FromArgb(39, 120, 181),
            ForeColor = Color.White
        };
        geriAktarDugmesi.FlatAppearance.BorderSize = 0;
        geriAktarDugmesi.Click += (_, _) => tik();
        geriAktarDugmesi.MouseEnter += (_, _) => ipucu.SetToolTip(geriAktarDugmesi, ipucuMetni());
        haritaCubugu.Controls.Add(geriAktarDugmesi);
    }

    /// <summary>
    /// The tooltip is disposed explicitly because it was not created with the components container.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
            ipucu?.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and wires every control, so it must run before the constructor touches any field.
    /// Docked controls are laid out in reverse order of adding: ustPanel, added last, takes the top
    /// edge first, and tuval, added first, fills whatever space is left.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ustPanel = new Panel();
        zamanEtiketi = new Label();
        zamanCubugu = new TrackBar();
        durumEtiketi = new Label();
        yapilarKutusu = new CheckBox();
        oturmaKutusu = new CheckBox();
        akimKutusu = new CheckBox();
        agKutusu = new CheckBox();
        uBasincKutusu = new CheckBox();
        abartmaEtiketi = new Label();
        abartmaSayisi = new NumericUpDown();
        abartmaIpucu = new Label();
        ozetEtiketi = new Label();
        tuval = new KesitTuvali();
        ozetPaneli = new FlowLayoutPanel();
        ipucu = new ToolTip();
        haritaCubugu = new FlowLayoutPanel();
        asamaEtiketi = new Label();
        asamaKutusu = new ComboBox();
        degiskenEtiketi = new Label();
        degiskenKutusu = new ComboBox();
        paletKutusu = new ComboBox();
        bantEtiketi = new Label();
        bantSayisi = new NumericUpDown();
        aralikEtiketi = new Label();
        minKutusu = new TextBox();
        maxKutusu = new TextBox();
        debiKutusu = new CheckBox();
        paftaEtiketi = new Label();
        paftaKutusu = new ComboBox();
        dxfDugmesi = new Button();
        imlecEtiketi = new Label();
        izlemePaneli = new Panel();
        izlemeBaslik = new Label();
        izlemeTablosu = new DataGridView();
        adSutunu = new DataGridViewTextBoxColumn();
        xSutunu = new DataGridViewTextBoxColumn();
        ySutunu = new DataGridViewTextBoxColumn();
        hSutunu = new DataGridViewTextBoxColumn();
        uSutunu = new DataGridViewTextBoxColumn();
        vSutunu = new DataGridViewTextBoxColumn();
        iSutunu = new DataGridViewTextBoxColumn();
        izlemeDugmeleri = new FlowLayoutPanel();
        silDugmesi = new Button();
        temizleDugmesi = new Button();
        csvDugmesi = new Button();
        ((ISupportInitialize)bantSayisi).BeginInit();
        ((ISupportInitialize)izlemeTablosu).BeginInit();
        ustPanel.SuspendLayout();
        ((ISupportInitialize)zamanCubugu).BeginInit();
        ((ISupportInitialize)abartmaSayisi).BeginInit();
        SuspendLayout();

        // ustPanel
        ustPanel.BackColor = Color.FromArgb(242, 246, 249);
        ustPanel.Controls.Add(abartmaIpucu);
        ustPanel.Controls.Add(abartmaSayisi);
        ustPanel.Controls.Add(abartmaEtiketi);
        ustPanel.Controls.Add(agKutusu);
        ustPanel.Controls.Add(uBasincKutusu);
        ustPanel.Controls.Add(akimKutusu);
        ustPanel.Controls.Add(oturmaKutusu);
        ustPanel.Controls.Add(yapilarKutusu);
        ustPanel.Controls.Add(durumEtiketi);
        ustPanel.Controls.Add(zamanCubugu);
        ustPanel.Controls.Add(zamanEtiketi);
        ustPanel.Dock = DockStyle.Top;
        ustPanel.Height = 64;
        ustPanel.Name = Strings.AdUstPanel;

        // zamanEtiketi
        zamanEtiketi.AutoSize = true;
        zamanEtiketi.Font = new Font(Strings.KalinYaziTipi, 9f);
        zamanEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        zamanEtiketi.Location = new Point(12, 12);
        zamanEtiketi.Name = Strings.AdZamanEtiketi;
        zamanEtiketi.Text = Strings.ZamanEtiketiMetni;

        // zamanCubugu
        zamanCubugu.AutoSize = false;
        zamanCubugu.LargeChange = 1;
        zamanCubugu.Location = new Point(88, 6);
        zamanCubugu.Maximum = 0;
        zamanCubugu.Name = Strings.AdZamanCubugu;
        zamanCubugu.Size = new Size(300, 36);
        zamanCubugu.TickStyle = TickStyle.BottomRight;
        zamanCubugu.Enabled = false;
        zamanCubugu.ValueChanged += ZamanDegisti;

        // durumEtiketi
        durumEtiketi.Font = new Font(Strings.KalinYaziTipi, 9f);
        durumEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        durumEtiketi.Location = new Point(12, 40);
        durumEtiketi.Name = Strings.AdDurumEtiketi;
        durumEtiketi.Size = new Size(470, 20);
        durumEtiketi.Text = Strings.SonucZamanYok;

        // yapilarKutusu
        yapilarKutusu.AutoSize = true;
        yapilarKutusu.Checked = true;
        yapilarKutusu.Font = new Font(Strings.YaziTipi, 9f);
        yapilarKutusu.ForeColor = Color.FromArgb(32, 36, 42);
        yapilarKutusu.Location = new Point(500, 10);
        yapilarKutusu.Name = Strings.AdYapilarKutusu;
        yapilarKutusu.Text = Strings.YapilarMetni;
        yapilarKutusu.CheckedChanged += GorunumDegisti;

        // oturmaKutusu
        oturmaKutusu.AutoSize = true;
        oturmaKutusu.Checked = true;
        oturmaKutusu.Font = new Font(Strings.YaziTipi, 9f);
        oturmaKutusu.ForeColor = Color.FromArgb(32, 36, 42);
        oturmaKutusu.Location = new Point(630, 10);
        oturmaKutusu.Name = Strings.AdOturmaKutusu;
        oturmaKutusu.Text = Strings.OturmaMetni;
        oturmaKutusu.CheckedChanged += GorunumDegisti;

        // akimKutusu
        akimKutusu.AutoSize = true;
        akimKutusu.Checked = true;
        akimKutusu.Font = new Font(Strings.YaziTipi, 9f);
        akimKutusu.ForeColor = Color.FromArgb(32, 36, 42);
        akimKutusu.Location = new Point(500, 36);
        akimKutusu.Name = Strings.AdAkimKutusu;
        akimKutusu.Text = Strings.AkimCizgileriMetni;
        akimKutusu.CheckedChanged += GorunumDegisti;

        // agKutusu
        agKutusu.AutoSize = true;
        agKutusu.Font = new Font(Strings.YaziTipi, 9f);
        agKutusu.ForeColor = Color.FromArgb(32, 36, 42);
        agKutusu.Location = new Point(630, 36);
        agKutusu.Name = Strings.AdAgKutusu;
        agKutusu.Text = Strings.AgMetni;
        agKutusu.CheckedChanged += GorunumDegisti;

        // uBasincKutusu
        uBasincKutusu.AutoSize = true;
        uBasincKutusu.Font = new Font(Strings.YaziTipi, 9f);
        uBasincKutusu.ForeColor = Color.FromArgb(32, 36, 42);
        uBasincKutusu.Location = new Point(740, 36);
        uBasincKutusu.Name = Strings.AdUBasincKutusu;
        uBasincKutusu.Text = Strings.UBasinciMetni;
        uBasincKutusu.CheckedChanged += GorunumDegisti;

        // abartmaEtiketi
        abartmaEtiketi.AutoSize = true;
        abartmaEtiketi.Font = new Font(Strings.YaziTipi, 9f);
        abartmaEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        abartmaEtiketi.Location = new Point(880, 12);
        abartmaEtiketi.Name = Strings.AdAbartmaEtiketi;
        abartmaEtiketi.Text = Strings.AbartmaMetni;

        // abartmaSayisi
        abartmaSayisi.Font = new Font(Strings.YaziTipi, 9f);
        abartmaSayisi.Increment = 10;
        abartmaSayisi.Location = new Point(1010, 8);
        abartmaSayisi.Maximum = 100000;
        abartmaSayisi.Minimum = 0;
        abartmaSayisi.Name = Strings.AdAbartmaSayisi;
        abartmaSayisi.Size = new Size(90, 27);
        abartmaSayisi.Value = 0;
        abartmaSayisi.ValueChanged += GorunumDegisti;

        // abartmaIpucu
        abartmaIpucu.AutoSize = true;
        abartmaIpucu.Font = new Font(Strings.YaziTipi, 8.5f);
        abartmaIpucu.ForeColor = Color.FromArgb(118, 126, 136);
        abartmaIpucu.Location = new Point(880, 38);
        abartmaIpucu.Name = Strings.AdAbartmaIpucu;
        abartmaIpucu.Text = Strings.AbartmaIpucuMetni;

        // ozetEtiketi
        ozetEtiketi.BackColor = Color.FromArgb(242, 246, 249);
        ozetEtiketi.Dock = DockStyle.Bottom;
        ozetEtiketi.Font = new Font(Strings.YaziTipi, 9f);
        ozetEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        ozetEtiketi.Height = 46;
        ozetEtiketi.Name = Strings.AdOzetEtiketi;
        ozetEtiketi.Padding = new Padding(12, 4, 12, 4);
        ozetEtiketi.Text = Strings.Bos;

        // ozetPaneli
        ozetPaneli.AutoScroll = true;
        ozetPaneli.BackColor = Color.White;
        ozetPaneli.Dock = DockStyle.Top;
        ozetPaneli.Height = 60;
        ozetPaneli.Name = Strings.AdOzetPaneli;
        ozetPaneli.Padding = new Padding(6, 6, 6, 0);
        ozetPaneli.WrapContents = false;

        // haritaCubugu
        haritaCubugu.BackColor = Color.FromArgb(234, 240, 246);
        haritaCubugu.Dock = DockStyle.Top;
        haritaCubugu.Name = Strings.AdHaritaCubugu;
        haritaCubugu.Padding = new Padding(8, 5, 8, 3);
        haritaCubugu.WrapContents = true;
        haritaCubugu.AutoSize = true;
        haritaCubugu.AutoSizeMode = AutoSizeMode.GrowAndShrink;

        // asamaEtiketi
        asamaEtiketi.AutoSize = true;
        asamaEtiketi.Name = Strings.AdAsamaEtiketi;
        asamaEtiketi.Text = Strings.AsamaMetni;
        asamaEtiketi.Margin = new Padding(8, 6, 3, 0);
        asamaEtiketi.Font = new Font(Strings.KalinYaziTipi, 9f);
        asamaEtiketi.ForeColor = Color.FromArgb(28, 86, 148);

        // asamaKutusu
        asamaKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        asamaKutusu.Name = Strings.AdAsamaKutusu;
        asamaKutusu.Width = 150;
        asamaKutusu.Font = new Font(Strings.YaziTipi, 9f);
        asamaKutusu.Margin = new Padding(0, 2, 4, 0);
        asamaKutusu.SelectedIndexChanged += HaritaAyariDegisti;

        // degiskenEtiketi
        degiskenEtiketi.AutoSize = true;
        degiskenEtiketi.Name = Strings.AdDegiskenEtiketi;
        degiskenEtiketi.Text = Strings.DegiskenMetni;
        degiskenEtiketi.Margin = new Padding(8, 6, 3, 0);
        degiskenEtiketi.Font = new Font(Strings.KalinYaziTipi, 9f);
        degiskenEtiketi.ForeColor = Color.FromArgb(28, 86, 148);

        // degiskenKutusu
        degiskenKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        degiskenKutusu.Name = Strings.AdDegiskenKutusu;
        degiskenKutusu.Width = 190;
        degiskenKutusu.Font = new Font(Strings.YaziTipi, 9f);
        degiskenKutusu.Margin = new Padding(0, 2, 4, 0);
        degiskenKutusu.SelectedIndexChanged += HaritaAyariDegisti;

        // paletKutusu
        paletKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        paletKutusu.Name = Strings.AdPaletKutusu;
        paletKutusu.Width = 150;
        paletKutusu.Font = new Font(Strings.YaziTipi, 9f);
        paletKutusu.Margin = new Padding(0, 2, 4, 0);
        paletKutusu.SelectedIndexChanged += HaritaAyariDegisti;

        // bantEtiketi
        bantEtiketi.AutoSize = true;
        bantEtiketi.Name = Strings.AdBantEtiketi;
        bantEtiketi.Text = Strings.BantMetni;
        bantEtiketi.Margin = new Padding(8, 6, 3, 0);
        bantEtiketi.Font = new Font(Strings.KalinYaziTipi, 9f);
        bantEtiketi.ForeColor = Color.FromArgb(28, 86, 148);

        // bantSayisi
        bantSayisi.Name = Strings.AdBantSayisi;
        bantSayisi.Width = 52;
        bantSayisi.Minimum = 2;
        bantSayisi.Maximum = 64;
        bantSayisi.Value = 20;
        bantSayisi.Margin = new Padding(0, 2, 4, 0);
        bantSayisi.Font = new Font(Strings.YaziTipi, 9f);
        bantSayisi.ValueChanged += HaritaAyariDegisti;

        // aralikEtiketi
        aralikEtiketi.AutoSize = true;
        aralikEtiketi.Name = Strings.AdAralikEtiketi;
        aralikEtiketi.Text = Strings.AralikMetni;
        aralikEtiketi.Margin = new Padding(8, 6, 3, 0);
        aralikEtiketi.Font = new Font(Strings.KalinYaziTipi, 9f);
        aralikEtiketi.ForeColor = Color.FromArgb(28, 86, 148);

        // minKutusu
        minKutusu.Name = Strings.AdMinKutusu;
        minKutusu.Width = 60;
        minKutusu.Margin = new Padding(0, 2, 2, 0);
        minKutusu.Font = new Font(Strings.YaziTipi, 9f);

        // maxKutusu
        maxKutusu.Name = Strings.AdMaxKutusu;
        maxKutusu.Width = 60;
        maxKutusu.Margin = new Padding(0, 2, 4, 0);
        maxKutusu.Font = new Font(Strings.YaziTipi, 9f);
        minKutusu.Leave += AralikDegisti;
        maxKutusu.Leave += AralikDegisti;
        minKutusu.KeyDown += AralikKutusuTusBasildi;
        maxKutusu.KeyDown += AralikKutusuTusBasildi;

        // debiKutusu
        debiKutusu.AutoSize = true;
        debiKutusu.Name = Strings.AdDebiKutusu;
        debiKutusu.Checked = true;
        debiKutusu.Text = Strings.DebiEtiketleriMetni;
        debiKutusu.Margin = new Padding(8, 5, 4, 0);
        debiKutusu.Font = new Font(Strings.YaziTipi, 9f);
        debiKutusu.CheckedChanged += HaritaAyariDegisti;

        // paftaEtiketi
        paftaEtiketi.AutoSize = true;
        paftaEtiketi.Name = Strings.AdPaftaEtiketi;
        paftaEtiketi.Text = Strings.PaftaMetni;
        paftaEtiketi.Margin = new Padding(8, 6, 3, 0);
        paftaEtiketi.Font = new Font(Strings.KalinYaziTipi, 9f);
        paftaEtiketi.ForeColor = Color.FromArgb(28, 86, 148);

        // paftaKutusu
        paftaKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        paftaKutusu.Name = Strings.AdPaftaKutusu;
        paftaKutusu.Width = 80;
        paftaKutusu.Font = new Font(Strings.YaziTipi, 9f);
        paftaKutusu.Margin = new Padding(0, 2, 4, 0);
        paftaKutusu.SelectedIndexChanged += HaritaAyariDegisti;

        // dxfDugmesi
        dxfDugmesi.Name = Strings.AdDxfDugmesi;
        dxfDugmesi.Text = Strings.DxfMetni;
        dxfDugmesi.Width = 64;
        dxfDugmesi.Height = 26;
        dxfDugmesi.Margin = new Padding(2, 1, 4, 0);
        dxfDugmesi.Font = new Font(Strings.KalinYaziTipi, 9f);
        dxfDugmesi.FlatStyle = FlatStyle.Flat;
        dxfDugmesi.BackColor = Color.FromArgb(28, 86, 148);
        dxfDugmesi.ForeColor = Color.White;
        dxfDugmesi.Click += DxfDugmesiTiklandi;
        haritaCubugu.Controls.AddRange(new Control[]
        {
            asamaEtiketi, asamaKutusu, degiskenEtiketi, degiskenKutusu, paletKutusu, bantEtiketi, bantSayisi,
            aralikEtiketi, minKutusu, maxKutusu, debiKutusu, paftaEtiketi, paftaKutusu, dxfDugmesi
        });

        // imlecEtiketi
        imlecEtiketi.BackColor = Color.FromArgb(250, 251, 252);
        imlecEtiketi.Dock = DockStyle.Top;
        imlecEtiketi.Height = 22;
        imlecEtiketi.Name = Strings.AdImlecEtiketi;
        imlecEtiketi.Padding = new Padding(12, 3, 0, 0);
        imlecEtiketi.Font = new Font(Strings.SabitYaziTipi, 9f);
        imlecEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        imlecEtiketi.Text = Strings.Bos;

        // izlemePaneli
        izlemePaneli.Dock = DockStyle.Right;
        izlemePaneli.Width = 420;
        izlemePaneli.Name = Strings.AdIzlemePaneli;
        izlemePaneli.BackColor = Color.White;

        // izlemeBaslik
        izlemeBaslik.Dock = DockStyle.Top;
        izlemeBaslik.Height = 40;
        izlemeBaslik.Name = Strings.AdIzlemeBaslik;
        izlemeBaslik.Padding = new Padding(8, 4, 4, 0);
        izlemeBaslik.Font = new Font(Strings.YaziTipi, 8.5f);
        izlemeBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        izlemeBaslik.Text = Strings.IzlemeBaslikMetni;

        // izlemeTablosu
        izlemeTablosu.Dock = DockStyle.Fill;
        izlemeTablosu.Name = Strings.AdIzlemeTablosu;
        izlemeTablosu.AllowUserToAddRows = false;
        izlemeTablosu.AllowUserToDeleteRows = false;
        izlemeTablosu.RowHeadersVisible = false;
        izlemeTablosu.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        izlemeTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        izlemeTablosu.BackgroundColor = Color.White;
        izlemeTablosu.BorderStyle = BorderStyle.None;
        izlemeTablosu.Font = new Font(Strings.YaziTipi, 8.5f);

        adSutunu.Name = Strings.AdAdSutunu;
        adSutunu.HeaderText = Strings.SutunAd;
        adSutunu.FillWeight = 70f;
        adSutunu.ReadOnly = false;

        xSutunu.Name = Strings.AdXSutunu;
        xSutunu.HeaderText = Strings.SutunX;
        xSutunu.FillWeight = 52f;
        xSutunu.ReadOnly = true;

        ySutunu.Name = Strings.AdYSutunu;
        ySutunu.HeaderText = Strings.SutunY;
        ySutunu.FillWeight = 56f;
        ySutunu.ReadOnly = true;

        hSutunu.Name = Strings.AdHSutunu;
        hSutunu.HeaderText = Strings.SutunH;
        hSutunu.FillWeight = 56f;
        hSutunu.ReadOnly = true;

        uSutunu.Name = Strings.AdUSutunu;
        uSutunu.HeaderText = Strings.SutunU;
        uSutunu.FillWeight = 60f;
        uSutunu.ReadOnly = true;

        vSutunu.Name = Strings.AdVSutunu;
        vSutunu.HeaderText = Strings.SutunV;
        vSutunu.FillWeight = 70f;
        vSutunu.ReadOnly = true;

        iSutunu.Name = Strings.AdISutunu;
        iSutunu.HeaderText = Strings.SutunI;
        iSutunu.FillWeight = 50f;
        iSutunu.ReadOnly = true;

        izlemeTablosu.Columns.AddRange(new DataGridViewColumn[] { adSutunu, xSutunu, ySutunu, hSutunu, uSutunu, vSutunu, iSutunu });
        izlemeTablosu.CellEndEdit += IzlemeAdiDuzenlendi;

        // izlemeDugmeleri
        izlemeDugmeleri.Dock = DockStyle.Bottom;
        izlemeDugmeleri.Height = 34;
        izlemeDugmeleri.Name = Strings.AdIzlemeDugmeleri;
        izlemeDugmeleri.Padding = new Padding(4, 3, 0, 0);

        silDugmesi.Name = Strings.AdSilDugmesi;
        silDugmesi.Text = Strings.SilMetni;
        silDugmesi.AutoSize = true;
        silDugmesi.Size = new Size(75, 26);
        silDugmesi.Font = new Font(Strings.YaziTipi, 8.5f);
        izlemeDugmeleri.Controls.Add(silDugmesi);

        temizleDugmesi.Name = Strings.AdTemizleDugmesi;
        temizleDugmesi.Text = Strings.TemizleMetni;
        temizleDugmesi.AutoSize = true;
        temizleDugmesi.Size = new Size(75, 26);
        temizleDugmesi.Font = new Font(Strings.YaziTipi, 8.5f);
        izlemeDugmeleri.Controls.Add(temizleDugmesi);

        csvDugmesi.Name = Strings.AdCsvDugmesi;
        csvDugmesi.Text = Strings.CsvMetni;
        csvDugmesi.AutoSize = true;
        csvDugmesi.Size = new Size(75, 26);
        csvDugmesi.Font = new Font(Strings.YaziTipi, 8.5f);
        izlemeDugmeleri.Controls.Add(csvDugmesi);

        silDugmesi.Click += SeciliIzlemeyiSil;
        temizleDugmesi.Click += IzlemeleriTemizle;
        csvDugmesi.Click += IzlemeleriDisaAktar;

        izlemePaneli.Controls.Add(izlemeTablosu);
        izlemePaneli.Controls.Add(izlemeDugmeleri);
        izlemePaneli.Controls.Add(izlemeBaslik);

        // tuval
        tuval.Dock = DockStyle.Fill;
        tuval.Name = Strings.AdTuval;
        tuval.EsPotansiyelSayisi = 20;

        // SonucSekmesi
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(tuval);
        Controls.Add(izlemePaneli);
        Controls.Add(imlecEtiketi);
        Controls.Add(ozetEtiketi);
        Controls.Add(haritaCubugu);
        Controls.Add(ozetPaneli);
        Controls.Add(ustPanel);
        Font = new Font(Strings.YaziTipi, 9f);
        Name = Strings.AdSonucSekmesi;
        Size = new Size(1200, 700);
        ustPanel.ResumeLayout(false);
        ustPanel.PerformLayout();
        ((ISupportInitialize)zamanCubugu).EndInit();
        ((ISupportInitialize)abartmaSayisi).EndInit();
        ((ISupportInitialize)bantSayisi).EndInit();
        ((ISupportInitialize)izlemeTablosu).EndInit();
        ResumeLayout(false);
    }
}
