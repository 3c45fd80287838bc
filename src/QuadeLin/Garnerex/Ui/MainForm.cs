/*
 * Hosts a seepage-analysis project in a tabbed window, either standalone or embedded in a host
 * program through a bridge object. One GarnerexProjeModeli in _proje is shared by every tab
 * through getter delegates, so replacing it only needs a TumunuTazele call to reach all tabs.
 * Edits reported by the tabs go through ProjeDegisti, which keeps or clears the last analysis
 * output depending on whether it is still current. Before each menu action that replaces or
 * rewrites the model, the form serializes the model onto a bounded undo stack. Embedded hosts read
 * and write the project as text and get ModulDegisti notifications.
 */
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ayarlar;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Garnerex.Ui.Sekmeler;
using System.Text.Json;

namespace QuadeLin.Garnerex.Ui;

/// <summary>Sızma analizi ana penceresi; malzeme, kesit, su indirme, analiz, sonuç, iksa ve kuyu grubu sekmelerini barındırır.</summary>
public sealed class MainForm : Form
{
    /// <summary>
    /// The single project model; the tabs read it through the delegates given to Bagla, so
    /// assigning a new instance here is enough for them to see it after a refresh.
    /// </summary>
    private GarnerexProjeModeli _proje = new();

    /// <summary>Gömülü kullanımda proje değiştiğinde ana programa haber verir.</summary>
    public event EventHandler? ModulDegisti;
    /// <summary>
    /// Undo snapshots stored as serialized project text, newest on top, capped at 50 by
    /// GeriAlmaNoktasiKaydet.
    /// </summary>
    private readonly Stack<string> _geriAl = new();
    /// <summary>
    /// Envelope returned by MetindenOku alongside the model; it is handed back to every MetneYaz
    /// call so that data is written out again, and it is reset to null when a sample project is
    /// loaded.
    /// </summary>
    private GarnerexProjeZarfi? _projeyeDokunulmayanZarf;
    /// <summary>
    /// Set only by Gomulu; while false, ModulDegistiBildir raises nothing, so a standalone form
    /// never fires ModulDegisti.
    /// </summary>
    private bool _yukleniyor;
    /// <summary>
    /// True only while TumunuTazele runs, so change callbacks fired by tabs during their own
    /// refresh are ignored instead of invalidating results.
    /// </summary>
    private bool _tazeleniyor;
    /// <summary>
    /// Bridge to the host program; null when the form is not embedded, which makes VeriAktar and
    /// GeriAktar return at once.
    /// </summary>
    private GarnerexAnaProgramKoprusu? _kopru;

    private System.ComponentModel.IContainer? components;
    private MenuStrip menuStrip;
    private ToolStripMenuItem dosyaMenu;
    private ToolStripMenuItem duzenMenu;
    private ToolStripMenuItem geriAlMenu;
    private ToolStripMenuItem ciktiMenu;
    private ToolStripMenuItem raporMenu;
    private ToolStripMenuItem dxfMenu;
    private ToolStripMenuItem ayarlarMenu;
    private FlowLayoutPanel adimPaneli;
    private Label malzemeAdimi;
    private Label geometriAdimi;
    private Label analizAdimi;
    private Label sonucAdimi;
    private Label ipucuEtiketi;
    private TabControl sekmeler;
    private TabPage malzemeSayfasi;
    private TabPage kesitSayfasi;
    private TabPage analizSayfasi;
    private TabPage suIndirmeSayfasi;
    private SuIndirmeSekmesi suIndirmeSekmesi;
    private TabPage sonucSayfasi;
    private MalzemeSekmesi malzemeSekmesi;
    private AnalizSekmesi analizSekmesi;
    private KesitSekmesi kesitSekmesi;
    private SonucSekmesi sonucSekmesi;
    private ToolStripMenuItem ornekKaziMenu;
    private ToolStripMenuItem ornekRenvefenMenu;
    private ToolStripMenuItem ornekKaziSuAltiMenu;
    private ToolStripMenuItem kiyasMenu;
    private ToolStripMenuItem sahaOrnekleriMenu;
    private ToolStripMenuItem sahaRenvefenYolYarmasiMenu;
    private ToolStripMenuItem sahaKaziDiyaframMenu;
    private ToolStripMenuItem sahaKuyuOnDrenajMenu;
    private ToolStripMenuItem kiyasPalplansMenu;
    private ToolStripMenuItem kiyasBarajMenu;
    private ToolStripMenuItem geo5Baraj1Menu;
    private ToolStripMenuItem geo5Baraj2Menu;
    private ToolStripMenuItem geo5Baraj3Menu;
    private ToolStripMenuItem seepwBarajMenu;
    private ToolStripMenuItem seepwBarajDigerMenu;
    private ToolStripMenuItem geo5PalplansMenu;
    private ToolStripMenuItem geo5IksaMenu;
    private ToolStripMenuItem geo5IksaKilMenu;
    private Label durumEtiketi;
    private ToolStripMenuItem sahaIksaAsamaliMenu;
    private ToolStripMenuItem sahaSetHizliDusumMenu;
    private ToolStripMenuItem seviyeProgramiMenu;
    private ToolStripMenuItem tumSekmelerMenu;
    private Label isTipiEtiketi;
    private TabPage iksaSayfasi;
    private IksaSekmesi iksaSekmesi;
    private TabPage kuyuGrubuSayfasi;
    private KuyuGrubuSekmesi kuyuGrubuSekmesi;

    /// <summary>Ana program köprüsünü kendisi kurar; dış veri verilen sağlayıcıdan alınır.</summary>
    public static MainForm GomuluOlarakOlustur(Func<GarnerexDisVeri> veriSaglayici)
    {
        // Builds a bridge that lists exactly one source module with default groups and one item,
        // and whose VeriTopla ignores the selection and simply returns whatever the supplied
        // provider gives.
        return GomuluOlarakOlustur(new GarnerexAnaProgramKoprusu
        {
            KaynaklariListele = () => new List<GarnerexKaynakModulu>
            {
                new() { Kod = la.mz.cK(), Gruplar = GarnerexGrup.Varsayilan(la.mz.cK()),
                    Ogeler = { new GarnerexKaynakOgesi { Ad = OrtakDil.C(la.mz.LJ()) } } }
            },
            VeriTopla = _ => veriSaglayici.Invoke()
        });
    }

    /// <summary>İçinde barındırıldığı ana programın köprüsü bu forma bağlanır.</summary>
    public static MainForm GomuluOlarakOlustur(GarnerexAnaProgramKoprusu kopru)
    {
        // Construction runs first so the step panel and result tab exist before Gomulu adds the
        // bridge buttons to them.
        var form = new MainForm();
        form.Gomulu(kopru);
        return form;
    }

    /// <summary>
    /// Attaches the bridge only on the first call; a second call returns early, so the first bridge
    /// and its buttons stay in place.
    /// </summary>
    private void Gomulu(GarnerexAnaProgramKoprusu kopru)
    {
        if (_yukleniyor)
        {
            return;
        }
        _yukleniyor = true;
        _kopru = kopru;
        KopruDugmeleriniEkle();
    }

    /// <summary>
    /// Serializes the current model together with the preserved envelope, so text read with
    /// ProjeyiMetindenOku round-trips that envelope.
    /// </summary>
    public string ProjeyiMetneYaz()
    {
        return GarnerexProjeDosyasi.MetneYaz(_proje, _projeyeDokunulmayanZarf);
    }

    /// <summary>
    /// Replaces the project from text; a null model becomes an empty project, and the undo stack is
    /// cleared because its snapshots belonged to the previous project.
    /// </summary>
    public void ProjeyiMetindenOku(string metin)
    {
        var (model, zarf) = GarnerexProjeDosyasi.MetindenOku(metin);
        _proje = model ?? new GarnerexProjeModeli();
        _projeyeDokunulmayanZarf = zarf;
        _geriAl.Clear();
        TumunuTazele();
    }

    /// <summary>
    /// Returns the last analysis output as JSON with the project file's serializer settings, or
    /// null when no output exists or it was invalidated.
    /// </summary>
    public string? CiktiyiMetneYaz()
    {
        if (_proje.SonCikti != null)
        {
            return JsonSerializer.Serialize(_proje.SonCikti, GarnerexProjeDosyasi.JsonAyarlari);
        }
        return null;
    }

    /// <summary>
    /// Source selected by the last successful import; null until VeriAktar completes one.
    /// </summary>
    public GarnerexKaynakSecimi AktarimKaynagi => _proje.AktarimKaynagi;

    /// <summary>
    /// Raised only in embedded mode; callers that run during TumunuTazele check _tazeleniyor
    /// themselves before calling here.
    /// </summary>
    private void ModulDegistiBildir()
    {
        if (_yukleniyor)
        {
            ModulDegisti?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Gömülü modda veri aktarma düğmesini ve, ana program destekliyorsa, geri aktarma düğmesini ekler.</summary>
    private void KopruDugmeleriniEkle()
    {
        // The import button goes to the step panel after the four step labels, with a left margin
        // separating it from them.
        var veriAktarDugmesi = new Button
        {
            Text = OrtakDil.C(la.mz.ch()),
            AutoSize = true,
            FlatStyle = FlatStyle.Flat,
            BackColor = Tema.KabukDugme,
            ForeColor = Color.White,
            Font = Tema.Baslik(9f),
            Cursor = Cursors.Hand,
            Margin = new Padding(24, 0, 0, 0)
        };
        veriAktarDugmesi.FlatAppearance.BorderSize = 0;
        veriAktarDugmesi.Click += (_, _) => VeriAktar();
        adimPaneli.Controls.Add(veriAktarDugmesi);
        // The send-back button exists only when the host supplies GeriAktar; GeriAktarDurumu is
        // passed so the result tab can show which source the output will go to.
        if (_kopru?.GeriAktar != null)
        {
            sonucSekmesi.GeriAktarDugmesiEkle(OrtakDil.C(la.mz.cI()), GeriAktar, GeriAktarDurumu);
        }
    }

    /// <summary>Ana programdan seçilen kaynağın verisini ister ve projeye uygular.</summary>
    private void VeriAktar()
    {
        // Flow: list sources, let the user pick one, confirm overwriting, optionally run the host
        // analysis, fetch data, then snapshot and apply; any failure or cancel before the snapshot
        // leaves the project untouched.
        if (_kopru == null)
        {
            return;
        }
        List<GarnerexKaynakModulu> kaynaklar;
        try
        {
            kaynaklar = _kopru.KaynaklariListele.Invoke();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, la.mz.ci() + ex.Message, la.mz.cJ(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // An empty source list is reported as information rather than opening an empty picker.
        if (kaynaklar.Count == 0)
        {
            MessageBox.Show(this, la.mz.cj(), la.mz.cJ(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        using var pencere = new VeriAktarPenceresi(kaynaklar, _proje.AktarimKaynagi);
        if (pencere.ShowDialog(this) != DialogResult.OK || pencere.Secim == null)
        {
            return;
        }
        var secim = pencere.Secim;
        // Confirmation is asked only when the project already has geometry or at least one
        // material; the scope text differs by whether the chosen module equals the module code the
        // delegate-based factory registers.
        if (_proje.Kesit.GeometriVar || _proje.Kesit.Malzemeler.Count > 0)
        {
            string kapsam = secim.Modul == la.mz.cK() ? la.mz.cL() : la.mz.ck();
            if (MessageBox.Show(this, $"{la.mz.cl()}{secim.Metin}{la.mz.d()}{kapsam}{la.mz.cM()}", la.mz.cJ(),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
        }

        string analizNotu = string.Empty;
        // The host analysis runs before data is collected so its results can be part of that data;
        // a failure becomes a note text instead of cancelling the import.
        if (pencere.AnalizIstendi && !secim.YalnizGeometri)
        {
            var analiziKos = _kopru.AnaliziKos;
            if (analiziKos != null)
            {
                try
                {
                    analizNotu = analiziKos.Invoke(secim);
                }
                catch (Exception ex)
                {
                    analizNotu = OrtakDil.C(la.mz.cm()) + ex.Message;
                }
            }
        }

        GarnerexDisVeri? veri;
        try
        {
            // The wait cursor is restored in finally, so a throwing VeriTopla still returns the
            // normal cursor.
            Cursor = Cursors.WaitCursor;
            veri = _kopru.VeriTopla.Invoke(secim);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, la.mz.cN() + ex.Message, la.mz.cJ(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        finally
        {
            Cursor = Cursors.Default;
        }

        // A null result means the host has nothing for that selection; the project is not changed
        // and no undo snapshot is taken.
        if (veri == null)
        {
            MessageBox.Show(this, secim.Metin + la.mz.cn(), la.mz.cJ(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The snapshot precedes Uygula, so one undo restores the project as it was before the
        // import.
        GeriAlmaNoktasiKaydet();
        var notlar = GarnerexDisVeriUygula.Uygula(_proje, veri);
        _proje.AktarimKaynagi = secim;
        if (!string.IsNullOrWhiteSpace(analizNotu))
        {
            // The analysis note goes first in the notes shown to the user.
            notlar.Insert(0, analizNotu);
        }
        // Refresh runs before ProjeDegisti so tabs show the imported data, then ProjeDegisti
        // decides whether any existing output is still current.
        TumunuTazele();
        ProjeDegisti();
        if (_proje.Kesit.GeometriVar)
        {
            sekmeler.SelectedTab = kesitSayfasi;
        }
        durumEtiketi.Text = OrtakDil.K(la.mz.cO(), new object[] { secim.Metin });
        MetinPenceresiGoster(OrtakDil.K(la.mz.co(), new object[] { secim.Metin }), string.Join(la.mz.d(), notlar));
    }

    /// <summary>Son analiz çıktısını verinin alındığı kaynağa geri gönderir.</summary>
    private void GeriAktar()
    {
        // Checks run in order: no bridge support returns silently, then a missing source or
        // missing output each produce an information message before anything is sent.
        var kaynak = _proje.AktarimKaynagi;
        if (_kopru?.GeriAktar == null)
        {
            return;
        }
        if (kaynak == null)
        {
            MessageBox.Show(this, la.mz.cP(), la.mz.cp(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (_proje.SonCikti == null)
        {
            MessageBox.Show(this, la.mz.cQ(), la.mz.cp(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        try
        {
            _kopru.GeriAktar.Invoke(kaynak);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, la.mz.cq() + ex.Message, la.mz.cp(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// Status text for the send-back button: one fixed text when no source is recorded, otherwise a
    /// formatted text containing the source's Metin.
    /// </summary>
    private string GeriAktarDurumu()
    {
        var kaynak = _proje.AktarimKaynagi;
        if (kaynak == null)
        {
            return OrtakDil.C(la.mz.dX());
        }
        return OrtakDil.K(la.mz.dx(), new object[] { kaynak.Metin });
    }

    /// <summary>Uzun bir metni salt okunur bir pencerede gösterir.</summary>
    private void MetinPenceresiGoster(string baslik, string metin)
    {
        // The close button has DialogResult OK and is the accept button, so clicking it or
        // pressing Enter ends the modal dialog; the using block disposes the window afterwards.
        using var pencere = new Form
        {
            Text = baslik,
            StartPosition = FormStartPosition.CenterParent,
            Width = 760,
            Height = 560,
            MinimizeBox = false,
            ShowInTaskbar = false,
            Font = Tema.Govde(9f)
        };
        var kutu = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Vertical,
            Dock = DockStyle.Fill,
            Text = OrtakDil.Metin(metin),
            BackColor = Color.White,
            Font = Tema.Govde(9.5f)
        };
        var kapat = new Button
        {
            Text = la.mz.S(),
            Dock = DockStyle.Bottom,
            Height = 32,
            DialogResult = DialogResult.OK
        };
        pencere.Controls.Add(kutu);
        pencere.Controls.Add(kapat);
        pencere.AcceptButton = kapat;
        // Keeps the caret at the start of the text.
        kutu.SelectionStart = 0;
        pencere.ShowDialog(this);
    }

    public MainForm()
    {
        global::A.A.no();
        // Controls must exist before saved default settings are applied and before the tabs are
        // bound.
        InitializeComponent();
        VarsayilanAyarlariUygula();
        iksaSayfasi.Text = OrtakDil.C(iksaSayfasi.Text);
        suIndirmeSayfasi.Text = OrtakDil.C(suIndirmeSayfasi.Text);
        // Each tab gets a getter rather than the model itself, so later replacements of _proje are
        // seen without rebinding.
        malzemeSekmesi.Bagla(() => _proje, ProjeDegisti);
        kesitSekmesi.Bagla(() => _proje, ProjeDegisti);
        suIndirmeSekmesi.Bagla(() => _proje, ProjeDegisti);
        analizSekmesi.Bagla(() => _proje, ProjeDegisti, metin => durumEtiketi.Text = metin);
        iksaSekmesi.Bagla(() => _proje, ProjeDegisti);
        // Well-group edits and result-monitoring changes only notify the host; unlike the other
        // tabs they do not go through ProjeDegisti, so they never invalidate the analysis output.
        kuyuGrubuSekmesi.Bagla(() => _proje, () =>
        {
            if (!_tazeleniyor)
            {
                ModulDegistiBildir();
            }
        });
        sonucSekmesi.IzlemeDegisti += () =>
        {
            if (!_tazeleniyor)
            {
                ModulDegistiBildir();
            }
        };
        analizSekmesi.Cozuldu += AnalizCozuldu;
        TumunuTazele();
    }

    /// <summary>Bir sekmede proje değiştiğinde çağrılır; sonuç artık güncel değilse geçersiz kılınır.</summary>
    private void ProjeDegisti()
    {
        // Changes during a full refresh are ignored; otherwise every tab refresh would clear the
        // output.
        if (_tazeleniyor)
        {
            return;
        }
        // When AnalizPaketi.SonucGuncel still accepts the output, it is kept and only tab
        // visibility, host notification and step labels are updated.
        if (_proje.SonCikti != null && AnalizPaketi.SonucGuncel(_proje))
        {
            SekmeleriGuncelle();
            ModulDegistiBildir();
            AdimlariGuncelle();
            return;
        }
        if (_proje.SonCikti != null)
        {
            // The staleness message is read before SonCikti is cleared; an empty message leaves
            // the status label as it was.
            string eskime = AnalizPaketi.EskimeIletisi(_proje);
            _proje.SonCikti = null;
            if (eskime.Length > 0)
            {
                durumEtiketi.Text = eskime + la.mz.bi() + OrtakDil.C(la.mz.cR());
            }
        }
        // Section, result and shoring views are cleared even when there was no output, so no view
        // keeps showing a result the project no longer has.
        kesitSekmesi.SonucuGecersizKil();
        sonucSekmesi.Goster(_proje, null);
        iksaSekmesi.Goster(null);
        SekmeleriGuncelle();
        ModulDegistiBildir();
        AdimlariGuncelle();
    }

    /// <summary>Projenin o anki hâlini geri alma yığınına koyar; yığın en fazla 50 kayıt tutar.</summary>
    private void GeriAlmaNoktasiKaydet()
    {
        // Stored as text, so later edits to the live model cannot alter the snapshot.
        _geriAl.Push(GarnerexProjeDosyasi.MetneYaz(_proje, _projeyeDokunulmayanZarf));
        if (_geriAl.Count > 50)
        {
            // ToList on a stack returns newest first, so the last list item is the oldest
            // snapshot; after removing it the rest is pushed back oldest first, restoring the
            // order. Example: 51 entries become 50 with only the oldest dropped.
            var kayitlar = _geriAl.ToList();
            kayitlar.RemoveAt(kayitlar.Count - 1);
            _geriAl.Clear();
            foreach (string kayit in kayitlar.AsEnumerable().Reverse())
            {
                _geriAl.Push(kayit);
            }
        }
    }

    /// <summary>
    /// Pushes the model into every tab, result views included with no package, then updates
    /// visibility, step labels and the title; the flag is reset in finally so a throwing tab cannot
    /// leave change handling disabled.
    /// </summary>
    private void TumunuTazele()
    {
        _tazeleniyor = true;
        try
        {
            malzemeSekmesi.Tazele();
            kesitSekmesi.Tazele();
            suIndirmeSekmesi.Tazele();
            analizSekmesi.Tazele();
            sonucSekmesi.Goster(_proje, null);
            iksaSekmesi.Tazele();
            iksaSekmesi.Goster(null);
            kuyuGrubuSekmesi.Tazele();
            SekmeleriGuncelle();
            AdimlariGuncelle();
            Text = OrtakDil.K(la.mz.cr(), new object[] { la.mz.cS() });
        }
        finally
        {
            _tazeleniyor = false;
        }
    }

    private void AdimlariGuncelle()
    {
        // An empty material list counts as incomplete, and all materials must report KGecerli;
        // geometry also needs at least one boundary condition.
        bool malzemeTamam = _proje.Kesit.Malzemeler.Count > 0 && _proje.Kesit.Malzemeler.All(m => m.KGecerli);
        bool geometriTamam = _proje.Kesit.GeometriVar && _proje.Kesit.SinirKosullari.Count > 0;
        bool sonucVar = _proje.SonCikti != null;
        AdimEtiketi(malzemeAdimi, malzemeTamam, la.mz.cs());
        AdimEtiketi(geometriAdimi, geometriTamam, la.mz.cT());
        // The analysis and result steps both depend only on whether SonCikti exists.
        AdimEtiketi(analizAdimi, sonucVar, la.mz.ct());
        AdimEtiketi(sonucAdimi, sonucVar, la.mz.cU());
        // The hint names the first incomplete step in order: materials, geometry, analysis, and a
        // final text once all are done.
        ipucuEtiketi.Text = OrtakDil.C(!malzemeTamam ? la.mz.cW() : !geometriTamam ? la.mz.cv() : !sonucVar ? la.mz.cV() : la.mz.cu());
    }

    private static void AdimEtiketi(Label etiket, bool tamam, string metin)
    {
        // Completed steps get a different prefix, bold heading font and success colour; pending
        // steps get body font and muted colour.
        etiket.Text = (tamam ? la.mz.cw() : la.mz.bH()) + OrtakDil.C(metin);
        etiket.Font = tamam ? Tema.Baslik(9f) : Tema.Govde(9f);
        etiket.ForeColor = tamam ? Tema.Basari : Tema.SolukMetin;
    }

    /// <summary>İş tipine göre iksa ve su indirme sekmelerini gösterir ya da gizler; kuyu grubu sekmesini en sona taşır.</summary>
    private void SekmeleriGuncelle()
    {
        // The show-all menu check overrides the job-type rules for both optional tabs.
        bool tumu = tumSekmelerMenu.Checked;
        // The shoring tab also stays visible for non-shoring job types when the project has
        // shoring stages.
        bool iksaGoster = tumu || _proje.IsTipi == IsTipi.Iksa || _proje.IksaAsamalari.Count > 0;
        if (iksaGoster && !sekmeler.TabPages.Contains(iksaSayfasi))
        {
            sekmeler.TabPages.Add(iksaSayfasi);
        }
        else if (!iksaGoster && sekmeler.TabPages.Contains(iksaSayfasi))
        {
            sekmeler.TabPages.Remove(iksaSayfasi);
        }

        // The well-group tab is moved to the end; the current selection is saved and restored
        // because removing a page can change the selected tab.
        if (sekmeler.TabPages.IndexOf(kuyuGrubuSayfasi) != sekmeler.TabPages.Count - 1)
        {
            var secili = sekmeler.SelectedTab;
            sekmeler.TabPages.Remove(kuyuGrubuSayfasi);
            sekmeler.TabPages.Add(kuyuGrubuSayfasi);
            if (secili != null)
            {
                sekmeler.SelectedTab = secili;
            }
        }

        // The dewatering tab shows for any job type other than Serbest, or whenever wells or
        // neighbouring structures exist.
        bool suIndirmeGoster = tumu || _proje.IsTipi != IsTipi.Serbest || _proje.Kesit.Kuyular.Count > 0 || _proje.KomsuYapilar.Count > 0;
        if (suIndirmeGoster && !sekmeler.TabPages.Contains(suIndirmeSayfasi))
        {
            // Inserted at index 2, or at the end when fewer than two pages are present, so the
            // index never exceeds the page count.
            sekmeler.TabPages.Insert(Math.Min(2, sekmeler.TabPages.Count), suIndirmeSayfasi);
        }
        else if (!suIndirmeGoster && sekmeler.TabPages.Contains(suIndirmeSayfasi))
        {
            sekmeler.TabPages.Remove(suIndirmeSayfasi);
        }

        // Any job type not matched explicitly falls to the last text.
        isTipiEtiketi.Text = _proje.IsTipi switch
        {
            IsTipi.Iksa => OrtakDil.C(la.mz.cX()),
            IsTipi.Serbest => OrtakDil.C(la.mz.cx()),
            IsTipi.Renvefen => OrtakDil.C(la.mz.cY()),
            _ => OrtakDil.C(la.mz.cy())
        };
    }

    private void TumSekmeler_Click(object? sender, EventArgs e)
    {
        // Toggled by hand, so the menu item does not need CheckOnClick.
        tumSekmelerMenu.Checked = !tumSekmelerMenu.Checked;
        SekmeleriGuncelle();
    }

    private void OrnekKazi_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjeler.Kazi);

    private void OrnekKaziSuAlti_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjeler.KaziSuTabanAltinda);

    private void OrnekRenvefen_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjeler.Renvefen);

    private void KiyasPalplans_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjeler.BenchmarkPalplans);

    private void KiyasBaraj_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjeler.BenchmarkBaraj);

    /// <summary>
    /// These samples take an argument, so they are wrapped in lambdas to fit OrnekYukle's
    /// parameterless factory.
    /// </summary>
    private void Geo5Baraj1_Click(object? sender, EventArgs e) => OrnekYukle(() => OrnekProjelerKiyas.Geo5Baraj(1));

    private void Geo5Baraj2_Click(object? sender, EventArgs e) => OrnekYukle(() => OrnekProjelerKiyas.Geo5Baraj(2));

    private void Geo5Baraj3_Click(object? sender, EventArgs e) => OrnekYukle(() => OrnekProjelerKiyas.Geo5Baraj(3));

    private void SeepwBaraj_Click(object? sender, EventArgs e) => OrnekYukle(() => OrnekProjelerKiyas.SeepwBaraj(false));

    private void SeepwBarajDiger_Click(object? sender, EventArgs e) => OrnekYukle(() => OrnekProjelerKiyas.SeepwBaraj(true));

    private void Geo5Palplans_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerKiyas.Geo5Palplans);

    private void Geo5Iksa_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerKiyas.Geo5Iksa);

    private void Geo5IksaKil_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerKiyas.Geo5IksaKil);

    private void SahaRenvefenYolYarmasi_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerSaha.RenvefenYolYarmasi);

    private void SahaKaziDiyafram_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerSaha.KaziDiyafram);

    private void SahaKuyuOnDrenaj_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerSaha.KuyuOnDrenaj);

    private void SahaIksaAsamali_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerSaha.IksaAsamali);

    private void SahaSetHizliDusum_Click(object? sender, EventArgs e) => OrnekYukle(OrnekProjelerSaha.SetHizliDusum);

    /// <summary>Su seviyesi programlarını düzenler; zamana bağlı akış ve toplam süre gerekiyorsa ayarlanır.</summary>
    private void SeviyeProgrami_Click(object? sender, EventArgs e)
    {
        // NaN is passed for the left and right water levels when the section has no definition.
        var kesit = _proje.Kesit;
        using var pencere = new SeviyeProgramiPenceresi(kesit.SeviyeProgramlari,
            kesit.Tanim?.SolSuKotuM ?? double.NaN, kesit.Tanim?.SagSuKotuM ?? double.NaN);
        if (pencere.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The snapshot is taken only after the dialog is confirmed, so cancelling leaves the undo
        // stack unchanged.
        GeriAlmaNoktasiKaydet();
        kesit.SeviyeProgramlari = pencere.Sonuc;
        if (kesit.Tanim != null)
        {
            // The section is regenerated from its definition so the new programs reach the
            // generated section.
            KesitUretici.Uret(kesit.Tanim, kesit);
        }
        string mesaj = pencere.Sonuc.Count == 0 ? OrtakDil.C(la.mz.cz()) : OrtakDil.C(la.mz.cZ());
        if (pencere.Sonuc.Count > 0)
        {
            // Latest time of any point across all programs. Example: last point at 10 days with a
            // total of 12 gives 12 < 15, so the total becomes max(30, 1) = 30; a total of 20 is
            // left alone.
            double sonGun = pencere.Sonuc.SelectMany(p => p.Noktalar).Max(n => n.ZamanGun);
            // A non-empty program forces the extended Darcy regime and adds a note to the status
            // message.
            if (kesit.Ayarlar.AkisRejimi != AkisRejimi.DarcyGenisletilmis)
            {
                kesit.Ayarlar.AkisRejimi = AkisRejimi.DarcyGenisletilmis;
                mesaj = string.Concat(mesaj, la.mz.bi(), OrtakDil.C(la.mz.Da()));
            }
            if (kesit.Ayarlar.ZamanToplamGun < sonGun * 1.5)
            {
                kesit.Ayarlar.ZamanToplamGun = Math.Max(sonGun * 3d, 1d);
                mesaj = string.Concat(mesaj, la.mz.bi(), OrtakDil.K(la.mz.DB(), new object[] { kesit.Ayarlar.ZamanToplamGun }));
            }
        }
        if (_proje.IsTipi == IsTipi.Serbest && kesit.Tanim?.Tur == KesitTuru.Renvefen)
        {
            _proje.IsTipi = IsTipi.Serbest;
        }
        // ProjeDegisti runs before the refresh, and the status text is written last so it is not
        // replaced by a staleness message from ProjeDegisti.
        ProjeDegisti();
        TumunuTazele();
        durumEtiketi.Text = mesaj;
    }

    /// <summary>
    /// Snapshots first so the sample can be undone; the envelope is cleared because it belonged to
    /// the replaced project.
    /// </summary>
    private void OrnekYukle(Func<GarnerexProjeModeli> uretici)
    {
        GeriAlmaNoktasiKaydet();
        _proje = OrnekYerellestirici.Uygula(uretici.Invoke());
        _projeyeDokunulmayanZarf = null;
        TumunuTazele();
        // TumunuTazele raises no host notification itself, so it is sent explicitly after the
        // model is replaced.
        ModulDegistiBildir();
        sekmeler.SelectedTab = kesitSayfasi;
        // For benchmark samples the status shows the benchmark name and its expected flow rate;
        // other samples show a fixed text.
        durumEtiketi.Text = _proje.Benchmark == null
            ? OrtakDil.C(la.mz.DC())
            : OrtakDil.K(la.mz.Db(), new object[] { _proje.Benchmark.Ad, _proje.Benchmark.BeklenenDebiM3sM });
    }

    /// <summary>
    /// Restores the newest snapshot with its envelope; there is no redo stack, so the replaced
    /// state is lost.
    /// </summary>
    private void GeriAl_Click(object? sender, EventArgs e)
    {
        if (_geriAl.Count == 0)
        {
            durumEtiketi.Text = OrtakDil.C(la.mz.Dc());
            return;
        }
        // The entry is popped before reading, so a snapshot that reads back as a null model is
        // removed and the project stays as it is.
        var (onceki, oncekiZarf) = GarnerexProjeDosyasi.MetindenOku(_geriAl.Pop());
        if (onceki == null)
        {
            return;
        }
        _proje = onceki;
        _projeyeDokunulmayanZarf = oncekiZarf;
        TumunuTazele();
        ModulDegistiBildir();
    }

    private void Rapor_Click(object? sender, EventArgs e)
    {
        analizSekmesi.RaporUret();
    }

    /// <summary>
    /// The result tab is selected before saving, so the user sees the drawing being exported.
    /// </summary>
    private void Dxf_Click(object? sender, EventArgs e)
    {
        sekmeler.SelectedTab = sonucSayfasi;
        sonucSekmesi.DxfKaydet();
    }

    /// <summary>
    /// The action is invoked inside the using block because it reads pencere.Sonuc before the
    /// window is disposed; it runs only on OK.
    /// </summary>
    private void Ayarlar_Click(object? sender, EventArgs e)
    {
        var (pencere, uygula) = AyarSayfasiOlustur();
        using (pencere)
        {
            if (pencere.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            uygula.Invoke();
        }
    }

    /// <summary>
    /// Stores the current project's calculation settings as defaults under a fixed key and returns
    /// Kaydet's result.
    /// </summary>
    public bool VarsayilanAyarlariKaydet()
    {
        return OrtakVarsayilanAyar.Kaydet<HesapAyarlari>(la.mz.DD(), _proje.Kesit.Ayarlar);
    }

    /// <summary>
    /// Loads saved defaults into the settings object of the project created at construction.
    /// </summary>
    private void VarsayilanAyarlariUygula()
    {
        OrtakVarsayilanAyar.Uygula<HesapAyarlari>(la.mz.DD(), _proje.Kesit.Ayarlar);
    }

    /// <summary>Hesap ayarları penceresini ve onaylandığında ayarları projeye uygulayan işlemi verir.</summary>
    public (Form, Action) AyarSayfasiOlustur()
    {
        var pencere = new AyarlarPenceresi(_proje.Kesit.Ayarlar);
        return (pencere, () =>
        {
            GeriAlmaNoktasiKaydet();
            _proje.Kesit.Ayarlar = pencere.Sonuc;
            ProjeDegisti();
            durumEtiketi.Text = OrtakDil.C(la.mz.Lj());
        });
    }

    /// <summary>
    /// Any sender other than the first three step labels, in practice sonucAdimi, selects the
    /// result tab.
    /// </summary>
    private void AdimEtiketi_Click(object? sender, EventArgs e)
    {
        if (sender == malzemeAdimi)
        {
            sekmeler.SelectedTab = malzemeSayfasi;
            return;
        }
        if (sender == geometriAdimi)
        {
            sekmeler.SelectedTab = kesitSayfasi;
            return;
        }
        if (sender == analizAdimi)
        {
            sekmeler.SelectedTab = analizSayfasi;
            return;
        }
        sekmeler.SelectedTab = sonucSayfasi;
    }

    /// <summary>
    /// The analysis tab is refreshed each time it is selected so it reflects edits made on other
    /// tabs.
    /// </summary>
    private void Sekmeler_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (sekmeler.SelectedTab == analizSayfasi)
        {
            analizSekmesi.Tazele();
        }
    }

    /// <summary>
    /// Output goes to the section, result and shoring views from the analysis tab's last package;
    /// the result tab is selected only when the solve reports success.
    /// </summary>
    private void AnalizCozuldu(SizmaSonucu? sonuc)
    {
        kesitSekmesi.SonucuGoster(sonuc);
        sonucSekmesi.Goster(_proje, analizSekmesi.SonPaket);
        iksaSekmesi.Goster(analizSekmesi.SonPaket);
        AdimlariGuncelle();
        if (sonuc?.Basarili == true)
        {
            sekmeler.SelectedTab = sonucSayfasi;
        }
    }

    /// <summary>
    /// Disposes the designer container only on explicit disposal, then lets the base form release
    /// its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the menus, step panel, hint, tabs and status bar; all seven tab pages are added here
    /// and SekmeleriGuncelle later removes the optional ones. The fill-docked tab control is added
    /// to the form first, and WinForms docks the later-added menu, step panel, hint and status
    /// label before it, so the tabs take the remaining space.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        menuStrip = new MenuStrip();
        dosyaMenu = new ToolStripMenuItem();
        duzenMenu = new ToolStripMenuItem();
        geriAlMenu = new ToolStripMenuItem();
        ciktiMenu = new ToolStripMenuItem();
        raporMenu = new ToolStripMenuItem();
        dxfMenu = new ToolStripMenuItem();
        ayarlarMenu = new ToolStripMenuItem();
        adimPaneli = new FlowLayoutPanel();
        malzemeAdimi = new Label();
        geometriAdimi = new Label();
        analizAdimi = new Label();
        sonucAdimi = new Label();
        ipucuEtiketi = new Label();
        sekmeler = new TabControl();
        malzemeSayfasi = new TabPage();
        kesitSayfasi = new TabPage();
        analizSayfasi = new TabPage();
        suIndirmeSayfasi = new TabPage();
        suIndirmeSekmesi = new SuIndirmeSekmesi();
        sonucSayfasi = new TabPage();
        malzemeSekmesi = new MalzemeSekmesi();
        analizSekmesi = new AnalizSekmesi();
        kesitSekmesi = new KesitSekmesi();
        sonucSekmesi = new SonucSekmesi();
        ornekKaziMenu = new ToolStripMenuItem();
        ornekRenvefenMenu = new ToolStripMenuItem();
        ornekKaziSuAltiMenu = new ToolStripMenuItem();
        kiyasMenu = new ToolStripMenuItem();
        sahaOrnekleriMenu = new ToolStripMenuItem();
        sahaRenvefenYolYarmasiMenu = new ToolStripMenuItem();
        sahaKaziDiyaframMenu = new ToolStripMenuItem();
        sahaKuyuOnDrenajMenu = new ToolStripMenuItem();
        kiyasPalplansMenu = new ToolStripMenuItem();
        kiyasBarajMenu = new ToolStripMenuItem();
        geo5Baraj1Menu = new ToolStripMenuItem();
        geo5Baraj2Menu = new ToolStripMenuItem();
        geo5Baraj3Menu = new ToolStripMenuItem();
        seepwBarajMenu = new ToolStripMenuItem();
        seepwBarajDigerMenu = new ToolStripMenuItem();
        geo5PalplansMenu = new ToolStripMenuItem();
        geo5IksaMenu = new ToolStripMenuItem();
        geo5IksaKilMenu = new ToolStripMenuItem();
        durumEtiketi = new Label();
        sahaIksaAsamaliMenu = new ToolStripMenuItem();
        sahaSetHizliDusumMenu = new ToolStripMenuItem();
        seviyeProgramiMenu = new ToolStripMenuItem();
        tumSekmelerMenu = new ToolStripMenuItem();
        isTipiEtiketi = new Label();
        iksaSayfasi = new TabPage();
        iksaSekmesi = new IksaSekmesi();
        kuyuGrubuSayfasi = new TabPage();
        kuyuGrubuSekmesi = new KuyuGrubuSekmesi();
        menuStrip.SuspendLayout();
        adimPaneli.SuspendLayout();
        sekmeler.SuspendLayout();
        malzemeSayfasi.SuspendLayout();
        kesitSayfasi.SuspendLayout();
        analizSayfasi.SuspendLayout();
        sonucSayfasi.SuspendLayout();
        SuspendLayout();

        menuStrip.Dock = DockStyle.Top;
        menuStrip.Font = new Font(la.mz.K(), 9f);
        menuStrip.Items.AddRange(new ToolStripItem[] { dosyaMenu, duzenMenu, ciktiMenu, ayarlarMenu });
        menuStrip.Name = la.mz.Dd();

        dosyaMenu.Name = la.mz.DE();
        dosyaMenu.Text = la.mz.De();
        dosyaMenu.DropDownItems.AddRange(new ToolStripItem[] { sahaOrnekleriMenu, ornekKaziMenu, ornekKaziSuAltiMenu, ornekRenvefenMenu, kiyasMenu });

        sahaOrnekleriMenu.DropDownItems.AddRange(new ToolStripItem[] { sahaRenvefenYolYarmasiMenu, sahaKaziDiyaframMenu, sahaKuyuOnDrenajMenu, sahaIksaAsamaliMenu, sahaSetHizliDusumMenu });

        sahaSetHizliDusumMenu.Name = la.mz.DF();
        sahaSetHizliDusumMenu.Text = la.mz.Df();
        sahaSetHizliDusumMenu.Click += SahaSetHizliDusum_Click;

        sahaIksaAsamaliMenu.Name = la.mz.DG();
        sahaIksaAsamaliMenu.Text = la.mz.Dg();
        sahaIksaAsamaliMenu.Click += SahaIksaAsamali_Click;

        sahaOrnekleriMenu.Name = la.mz.DH();
        sahaOrnekleriMenu.Text = la.mz.Dh();

        sahaRenvefenYolYarmasiMenu.Name = la.mz.DI();
        sahaRenvefenYolYarmasiMenu.Text = la.mz.Di();
        sahaRenvefenYolYarmasiMenu.Click += SahaRenvefenYolYarmasi_Click;

        sahaKaziDiyaframMenu.Name = la.mz.DJ();
        sahaKaziDiyaframMenu.Text = la.mz.Dj();
        sahaKaziDiyaframMenu.Click += SahaKaziDiyafram_Click;

        sahaKuyuOnDrenajMenu.Name = la.mz.DK();
        sahaKuyuOnDrenajMenu.Text = la.mz.Dk();
        sahaKuyuOnDrenajMenu.Click += SahaKuyuOnDrenaj_Click;

        ornekKaziSuAltiMenu.Name = la.mz.DL();
        ornekKaziSuAltiMenu.Text = la.mz.Dl();
        ornekKaziSuAltiMenu.Click += OrnekKaziSuAlti_Click;

        kiyasMenu.DropDownItems.AddRange(new ToolStripItem[] { kiyasPalplansMenu, kiyasBarajMenu, geo5Baraj1Menu, geo5Baraj2Menu, geo5Baraj3Menu, seepwBarajMenu, seepwBarajDigerMenu, geo5PalplansMenu, geo5IksaMenu, geo5IksaKilMenu });
        kiyasMenu.Name = la.mz.DM();
        kiyasMenu.Text = la.mz.Dm();

        kiyasPalplansMenu.Name = la.mz.DN();
        kiyasPalplansMenu.Text = la.mz.Dn();
        kiyasPalplansMenu.Click += KiyasPalplans_Click;

        kiyasBarajMenu.Name = la.mz.DO();
        kiyasBarajMenu.Text = la.mz.Do();
        kiyasBarajMenu.Click += KiyasBaraj_Click;

        geo5Baraj1Menu.Name = la.mz.DP();
        geo5Baraj1Menu.Text = la.mz.Dp();
        geo5Baraj1Menu.Click += Geo5Baraj1_Click;

        geo5Baraj2Menu.Name = la.mz.DQ();
        geo5Baraj2Menu.Text = la.mz.Dq();
        geo5Baraj2Menu.Click += Geo5Baraj2_Click;

        geo5Baraj3Menu.Name = la.mz.DR();
        geo5Baraj3Menu.Text = la.mz.Dr();
        geo5Baraj3Menu.Click += Geo5Baraj3_Click;

        seepwBarajMenu.Name = la.mz.DS();
        seepwBarajMenu.Text = la.mz.Ds();
        seepwBarajMenu.Click += SeepwBaraj_Click;

        seepwBarajDigerMenu.Name = la.mz.DT();
        seepwBarajDigerMenu.Text = la.mz.Dt();
        seepwBarajDigerMenu.Click += SeepwBarajDiger_Click;

        geo5PalplansMenu.Name = la.mz.DU();
        geo5PalplansMenu.Text = la.mz.Du();
        geo5PalplansMenu.Click += Geo5Palplans_Click;

        geo5IksaMenu.Name = la.mz.DV();
        geo5IksaMenu.Text = la.mz.Dv();
        geo5IksaMenu.Click += Geo5Iksa_Click;

        geo5IksaKilMenu.Name = la.mz.DW();
        geo5IksaKilMenu.Text = la.mz.Dw();
        geo5IksaKilMenu.Click += Geo5IksaKil_Click;

        ornekRenvefenMenu.Name = la.mz.DX();
        ornekRenvefenMenu.Text = la.mz.Dx();
        ornekRenvefenMenu.Click += OrnekRenvefen_Click;

        ornekKaziMenu.Name = la.mz.DY();
        ornekKaziMenu.Text = la.mz.Dy();
        ornekKaziMenu.Click += OrnekKazi_Click;

        duzenMenu.Name = la.mz.DZ();
        duzenMenu.Text = la.mz.Dz();
        duzenMenu.DropDownItems.AddRange(new ToolStripItem[] { geriAlMenu, seviyeProgramiMenu, tumSekmelerMenu });

        tumSekmelerMenu.Name = la.mz.dA();
        tumSekmelerMenu.Text = la.mz.da();
        tumSekmelerMenu.Click += TumSekmeler_Click;

        seviyeProgramiMenu.Name = la.mz.dB();
        seviyeProgramiMenu.Text = la.mz.db();
        seviyeProgramiMenu.Click += SeviyeProgrami_Click;

        geriAlMenu.Name = la.mz.dC();
        geriAlMenu.Text = la.mz.dc();
        geriAlMenu.Click += GeriAl_Click;

        ciktiMenu.Name = la.mz.dD();
        ciktiMenu.Text = la.mz.dd();
        ciktiMenu.DropDownItems.AddRange(new ToolStripItem[] { raporMenu, dxfMenu });

        raporMenu.Name = la.mz.dE();
        raporMenu.Text = la.mz.de();
        raporMenu.Click += Rapor_Click;

        dxfMenu.Name = la.mz.dF();
        dxfMenu.Text = la.mz.df();
        dxfMenu.Click += Dxf_Click;

        ayarlarMenu.Name = la.mz.dG();
        ayarlarMenu.Text = la.mz.dg();
        ayarlarMenu.Click += Ayarlar_Click;

        adimPaneli.BackColor = Color.FromArgb(226, 236, 246);
        adimPaneli.Controls.Add(malzemeAdimi);
        adimPaneli.Controls.Add(geometriAdimi);
        adimPaneli.Controls.Add(analizAdimi);
        adimPaneli.Controls.Add(sonucAdimi);
        adimPaneli.Dock = DockStyle.Top;
        adimPaneli.Height = 30;
        adimPaneli.Name = la.mz.dH();
        adimPaneli.Padding = new Padding(8, 4, 8, 2);
        adimPaneli.WrapContents = false;

        malzemeAdimi.AutoSize = true;
        malzemeAdimi.Font = new Font(la.mz.Bl(), 9f);
        malzemeAdimi.ForeColor = Color.FromArgb(28, 86, 148);
        malzemeAdimi.Margin = new Padding(0, 2, 18, 0);
        malzemeAdimi.Name = la.mz.dh();
        malzemeAdimi.Text = la.mz.cs();
        malzemeAdimi.Cursor = Cursors.Hand;
        malzemeAdimi.Click += AdimEtiketi_Click;

        geometriAdimi.AutoSize = true;
        geometriAdimi.Font = new Font(la.mz.K(), 9f);
        geometriAdimi.ForeColor = Color.FromArgb(118, 126, 136);
        geometriAdimi.Margin = new Padding(0, 2, 18, 0);
        geometriAdimi.Name = la.mz.dI();
        geometriAdimi.Text = la.mz.cT();
        geometriAdimi.Cursor = Cursors.Hand;
        geometriAdimi.Click += AdimEtiketi_Click;

        analizAdimi.AutoSize = true;
        analizAdimi.Font = new Font(la.mz.K(), 9f);
        analizAdimi.ForeColor = Color.FromArgb(118, 126, 136);
        analizAdimi.Margin = new Padding(0, 2, 18, 0);
        analizAdimi.Name = la.mz.di();
        analizAdimi.Text = la.mz.ct();
        analizAdimi.Cursor = Cursors.Hand;
        analizAdimi.Click += AdimEtiketi_Click;

        sonucAdimi.AutoSize = true;
        sonucAdimi.Font = new Font(la.mz.K(), 9f);
        sonucAdimi.ForeColor = Color.FromArgb(118, 126, 136);
        sonucAdimi.Margin = new Padding(0, 2, 18, 0);
        sonucAdimi.Name = la.mz.dJ();
        sonucAdimi.Text = la.mz.cU();
        sonucAdimi.Cursor = Cursors.Hand;
        sonucAdimi.Click += AdimEtiketi_Click;

        ipucuEtiketi.BackColor = Color.FromArgb(226, 236, 246);
        ipucuEtiketi.Dock = DockStyle.Top;
        ipucuEtiketi.Font = new Font(la.mz.K(), 9f);
        ipucuEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        ipucuEtiketi.Height = 22;
        ipucuEtiketi.Name = la.mz.dj();
        ipucuEtiketi.Padding = new Padding(10, 0, 0, 0);
        ipucuEtiketi.Text = la.mz.cW();
        ipucuEtiketi.TextAlign = ContentAlignment.MiddleLeft;

        sekmeler.Controls.Add(malzemeSayfasi);
        malzemeSayfasi.Location = new Point(4, 29);
        malzemeSayfasi.Size = new Size(1272, 787);
        sekmeler.Controls.Add(kesitSayfasi);
        kesitSayfasi.Location = new Point(4, 29);
        kesitSayfasi.Size = new Size(1272, 787);
        sekmeler.Controls.Add(suIndirmeSayfasi);
        suIndirmeSayfasi.Location = new Point(4, 29);
        suIndirmeSayfasi.Size = new Size(1272, 787);
        sekmeler.Controls.Add(analizSayfasi);
        analizSayfasi.Location = new Point(4, 29);
        analizSayfasi.Size = new Size(1272, 787);
        sekmeler.Controls.Add(sonucSayfasi);
        sonucSayfasi.Location = new Point(4, 29);
        sonucSayfasi.Size = new Size(1272, 787);
        sekmeler.Controls.Add(iksaSayfasi);
        iksaSayfasi.Location = new Point(4, 29);
        iksaSayfasi.Size = new Size(1272, 787);
        sekmeler.Controls.Add(kuyuGrubuSayfasi);
        kuyuGrubuSayfasi.Location = new Point(4, 29);
        kuyuGrubuSayfasi.Size = new Size(1272, 787);
        sekmeler.Dock = DockStyle.Fill;
        sekmeler.Font = new Font(la.mz.K(), 9f);
        sekmeler.Name = la.mz.dK();
        sekmeler.SelectedIndex = 0;
        sekmeler.SelectedIndexChanged += Sekmeler_SelectedIndexChanged;

        malzemeSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        malzemeSayfasi.Controls.Add(malzemeSekmesi);
        malzemeSayfasi.Name = la.mz.dk();
        malzemeSayfasi.Padding = new Padding(3);
        malzemeSayfasi.Text = la.mz.dL();

        kesitSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        kesitSayfasi.Controls.Add(kesitSekmesi);
        kesitSayfasi.Name = la.mz.dl();
        kesitSayfasi.Padding = new Padding(3);
        kesitSayfasi.Text = la.mz.dM();

        suIndirmeSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        suIndirmeSayfasi.Controls.Add(suIndirmeSekmesi);
        suIndirmeSayfasi.Name = la.mz.dm();
        suIndirmeSayfasi.Padding = new Padding(3);
        suIndirmeSayfasi.Text = la.mz.dN();

        suIndirmeSekmesi.Dock = DockStyle.Fill;
        suIndirmeSekmesi.Name = la.mz.dn();

        analizSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        analizSayfasi.Controls.Add(analizSekmesi);
        analizSayfasi.Name = la.mz.dO();
        analizSayfasi.Padding = new Padding(3);
        analizSayfasi.Text = la.mz.ct();

        sonucSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        sonucSayfasi.Controls.Add(sonucSekmesi);
        sonucSayfasi.Name = la.mz.@do();
        sonucSayfasi.Padding = new Padding(3);
        sonucSayfasi.Text = la.mz.dP();

        iksaSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        iksaSayfasi.Controls.Add(iksaSekmesi);
        iksaSayfasi.Name = la.mz.dp();
        iksaSayfasi.Padding = new Padding(3);
        iksaSayfasi.Text = la.mz.dQ();

        iksaSekmesi.Dock = DockStyle.Fill;
        iksaSekmesi.Name = la.mz.dq();

        kuyuGrubuSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        kuyuGrubuSayfasi.Controls.Add(kuyuGrubuSekmesi);
        kuyuGrubuSayfasi.Name = la.mz.dR();
        kuyuGrubuSayfasi.Padding = new Padding(3);
        kuyuGrubuSayfasi.Text = la.mz.dr();

        kuyuGrubuSekmesi.Dock = DockStyle.Fill;
        kuyuGrubuSekmesi.Name = la.mz.dS();

        malzemeSekmesi.Dock = DockStyle.Fill;
        malzemeSekmesi.Name = la.mz.ds();

        analizSekmesi.Dock = DockStyle.Fill;
        analizSekmesi.Name = la.mz.dT();

        kesitSekmesi.Dock = DockStyle.Fill;
        kesitSekmesi.Name = la.mz.dt();

        sonucSekmesi.Dock = DockStyle.Fill;
        sonucSekmesi.Name = la.mz.dU();

        durumEtiketi.Dock = DockStyle.Bottom;
        durumEtiketi.Font = new Font(la.mz.K(), 8.5f);
        durumEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        durumEtiketi.Height = 24;
        durumEtiketi.Name = la.mz.du();
        durumEtiketi.Padding = new Padding(8, 0, 0, 0);
        durumEtiketi.Text = la.mz.dV();
        durumEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        durumEtiketi.Controls.Add(isTipiEtiketi);

        isTipiEtiketi.Dock = DockStyle.Right;
        isTipiEtiketi.Font = new Font(la.mz.Bl(), 8.5f);
        isTipiEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        isTipiEtiketi.Name = la.mz.dv();
        isTipiEtiketi.Padding = new Padding(0, 0, 12, 0);
        isTipiEtiketi.TextAlign = ContentAlignment.MiddleRight;
        isTipiEtiketi.Width = 260;

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        ClientSize = new Size(1280, 820);
        Controls.Add(sekmeler);
        Controls.Add(durumEtiketi);
        Controls.Add(ipucuEtiketi);
        Controls.Add(adimPaneli);
        Controls.Add(menuStrip);
        Font = new Font(la.mz.K(), 9f);
        MainMenuStrip = menuStrip;
        Name = la.mz.dW();
        StartPosition = FormStartPosition.CenterScreen;
        Text = la.mz.dw();
        menuStrip.ResumeLayout(false);
        menuStrip.PerformLayout();
        adimPaneli.ResumeLayout(false);
        adimPaneli.PerformLayout();
        sekmeler.ResumeLayout(false);
        malzemeSayfasi.ResumeLayout(false);
        kesitSayfasi.ResumeLayout(false);
        analizSayfasi.ResumeLayout(false);
        sonucSayfasi.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
