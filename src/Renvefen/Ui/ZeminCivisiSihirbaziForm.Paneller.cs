/*
 * Builds the wizard's input panels and reacts to the user's inputs. Each panel builder creates a
 * table with TabloOlustur and fills it with labelled rows through SatirEkle and notes through
 * AciklamaEkle. The nail-row grid cfz is refilled by SiralariTabloyaYaz from automatically
 * generated rows, and its demand columns are shown or hidden by the Tmaks source. Imported PLAXIS
 * text in cgb is parsed and summarised into cgc. Two mesh-selection groups are wired by
 * HasirSecimiHazirla so that any edit re-checks both of them against tasarimCiktisi. Methods that
 * read girdi first call veriToplaUi so that it matches the current controls.
 */
using System.Globalization;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// Shows the ETalepM and ETalepI demand columns only for the Hesaplanan source, and shows cga
    /// only for PlaxisCsv. cgd gets one of three text pairs, and any source other than these two
    /// takes the default arm.
    /// </summary>
    private void TmaksKaynaginaGoreGorunumuGuncelle()
    {
        // A missing settings provider, or one returning null, falls back to the source stored in
        // girdi.
        TmaksKaynagi tmaksKaynagi = (AyarKaynagi?.Invoke()?.TmaksKaynagi) ?? girdi.TmaksKaynagi;
        bool hesaplanan = tmaksKaynagi == TmaksKaynagi.Hesaplanan;
        // Columns are looked up by name and null-checked, so a grid without one of these columns
        // is skipped instead of throwing.
        DataGridViewColumn? kolonTalepTmaks = cfz.Columns["ETalepM"];
        if (kolonTalepTmaks != null) kolonTalepTmaks.Visible = hesaplanan;
        DataGridViewColumn? kolonTalepTi = cfz.Columns["ETalepI"];
        if (kolonTalepTi != null) kolonTalepTi.Visible = hesaplanan;
        cga.Visible = tmaksKaynagi == TmaksKaynagi.PlaxisCsv;
        cgd.Text = tmaksKaynagi switch
        {
            TmaksKaynagi.Hesaplanan => U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Vp, Dil.ZeminCivisiSihirbaziForm.Yyl_Iu),
            TmaksKaynagi.PlaxisCsv => U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Wp, Dil.ZeminCivisiSihirbaziForm.Yyl_Ju),
            _ => U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Xp, Dil.ZeminCivisiSihirbaziForm.Yyl_Ku),
        };
    }

    /// <summary>
    /// Parses the text in cgb and replaces cgc with a multi-line report. The lines come in a fixed
    /// order: parse errors, a row and peak count line, one line per peak key, one line per dataset
    /// name, parse notes, the unit warning and a closing line.
    /// </summary>
    private void PlaxisVerisiniOku()
    {
        PlaxisAktarimSonucu sonuc = ZeminCivisiTalep.PlaxisOku(cgb.Text);
        CultureInfo kultur = CultureInfo.CurrentCulture;
        var hatalar = new List<string>();
        hatalar.AddRange(sonuc.Hatalar.Select(OrtakDil.Metin));
        // The counts are the parsed rows and the peak entries, e.g. 120 rows and 3 keys.
        hatalar.Add(U.Pick(Dil.ZeminCivisiSihirbaziForm.Eil_Leo(sonuc.Satirlar.Count, sonuc.EnBuyuk.Count), Dil.ZeminCivisiSihirbaziForm.Eil_Dnk(sonuc.Satirlar.Count, sonuc.EnBuyuk.Count)));
        // girdi must reflect the current inputs before manual rows and spacing are read from it.
        veriToplaUi();
        // The sorted copy leaves girdi.ElleSiralar untouched. With no manual rows the list is
        // empty, so every key falls back to the global spacing.
        var elle = girdi.ElleSiralar.Count > 0 ? girdi.ElleSiralar.OrderBy(kural => kural.DerinlikM).ToList() : new List<SihirbazCiviSirasi>();
        // Keys are visited in ascending order, so the report lists rows from 1 upward whatever
        // order the parser produced.
        foreach (var kv in sonuc.EnBuyuk.OrderBy(entry => entry.Key))
        {
            // Peak keys are used as 1-based row numbers against the depth-sorted manual rows. A
            // key past the end of that list falls back to the global spacing, so with two manual
            // rows, key 3 uses girdi.YatayAralikM. The last value is peak times spacing, e.g. 40 ×
            // 1.5 = 60.
            double yatayAralikM = kv.Key - 1 < elle.Count ? elle[kv.Key - 1].YatayAralikM : girdi.YatayAralikM;
            // Item1 is the numeric peak and Item2 is text shown beside it. All numbers use the
            // current culture, and the product line is Item1 × spacing.
            hatalar.Add(U.Pick(Dil.ZeminCivisiSihirbaziForm.Eil_Bqo(kv.Key, kv.Value.Item1.ToString(Dil.ZeminCivisiSihirbaziForm.Yyl_Vfs(), kultur), kv.Value.Item2!, yatayAralikM.ToString(Dil.ZeminCivisiSihirbaziForm.Yyl_Wfs(), kultur), (kv.Value.Item1 * yatayAralikM).ToString(Dil.ZeminCivisiSihirbaziForm.Yyl_Vfs(), kultur)),
                Dil.ZeminCivisiSihirbaziForm.Eil_Cqo(kv.Key, kv.Value.Item1.ToString(Dil.ZeminCivisiSihirbaziForm.Yyl_Vfs(), kultur), kv.Value.Item2!, yatayAralikM.ToString(Dil.ZeminCivisiSihirbaziForm.Yyl_Wfs(), kultur), (kv.Value.Item1 * yatayAralikM).ToString(Dil.ZeminCivisiSihirbaziForm.Yyl_Vfs(), kultur))));
        }
        // Each dataset name is reported once, in first-seen order, after a fixed prefix.
        foreach (string ad in sonuc.Satirlar.Select(satir => satir.VeriSetiAdi).Distinct())
            hatalar.Add(U.Pick(Dil.ZeminCivisiSihirbaziForm.Cyl_Ktr(), Dil.ZeminCivisiSihirbaziForm.Cyl_Usq()) + ad);
        hatalar.AddRange(sonuc.Notlar.Select(OrtakDil.Metin));
        hatalar.Add(Dil.ZeminCivisiSihirbaziForm.Eil_Gqo() + OrtakDil.Metin(ZeminCivisiTalep.PlaxisBirimUyarisi));
        hatalar.Add(U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Pqc(), Dil.ZeminCivisiSihirbaziForm.Yyl_Wqc()));
        // The joined text replaces whatever cgc held before.
        cgc.Text = string.Join(Environment.NewLine, hatalar);
    }

    /// <summary>
    /// Builds rows from the refreshed girdi. When none are produced, it shows the reasons in
    /// tamamlanmamis, or a default text if that list is empty, and leaves the grid unchanged.
    /// </summary>
    private void OtomatikSiralariOlustur()
    {
        veriToplaUi();
        var otomatikSiralar = ZeminCivisiSihirbazi.OtomatikSiralar(girdi, out var tamamlanmamis);
        if (otomatikSiralar.Count == 0)
        {
            MessageBox.Show(string.Join(Environment.NewLine, tamamlanmamis.DefaultIfEmpty(U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ldk, Dil.ZeminCivisiSihirbaziForm.Yyl_Xqc))), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The grid's new-row placeholder is excluded, so an empty grid is overwritten without a
        // prompt.
        if (cfz.Rows.Cast<DataGridViewRow>().Any(satir => !satir.IsNewRow))
        {
            // Any answer other than Yes, including closing the box, cancels and keeps the existing
            // rows.
            if (MessageBox.Show(U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Zqc, Dil.ZeminCivisiSihirbaziForm.Yyl_Yqc), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
        }
        SiralariTabloyaYaz(otomatikSiralar);
    }

    /// <summary>
    /// Clears cfz and adds one row per rule. The values are passed positionally, so their order
    /// must match the grid's column order.
    /// </summary>
    private void SiralariTabloyaYaz(IEnumerable<SihirbazCiviSirasi> siralar)
    {
        CultureInfo kultur = CultureInfo.CurrentCulture;
        cfz.Rows.Clear();
        foreach (SihirbazCiviSirasi kural in siralar)
        {
            // Drill diameter is held in metres and shown ×1000, e.g. 0.1 → 100. A demand of zero
            // or less shows the Yyl_Aa() text instead of a number.
            cfz.Rows.Add(
                HucreMetni(kural.DerinlikM, ref kultur),
                HucreMetni(kural.BoyM, ref kultur),
                HucreMetni(kural.EgimDerece, ref kultur),
                HucreMetni(kural.DelgiCapiM * 1000.0, ref kultur),
                HucreMetni(kural.DonatiCapiMm, ref kultur),
                HucreMetni(kural.DonatiFyMpa, ref kultur),
                HucreMetni(kural.YatayAralikM, ref kultur),
                HucreMetni(kural.EsdegerEMpa, ref kultur),
                kural.TalepTmaksKn > 0.0 ? HucreMetni(kural.TalepTmaksKn, ref kultur) : Dil.ZeminCivisiSihirbaziForm.Yyl_Aa(),
                kural.TalepTiMaksKn > 0.0 ? HucreMetni(kural.TalepTiMaksKn, ref kultur) : Dil.ZeminCivisiSihirbaziForm.Yyl_Aa()
            );
        }
    }

    /// <summary>
    /// Adds twelve labelled input rows, cfn through cfy, followed by one note.
    /// </summary>
    private TableLayoutPanel BirinciPaneliOlustur()
    {
        TableLayoutPanel panel = TabloOlustur();
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Na, Dil.ZeminCivisiSihirbaziForm.Yyl_Zfj), cfn);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Oa, Dil.ZeminCivisiSihirbaziForm.Yyl_Agj), cfo);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Pa, Dil.ZeminCivisiSihirbaziForm.Yyl_Bgj), cfp);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Qa, Dil.ZeminCivisiSihirbaziForm.Yyl_Cgj), cfq);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ra, Dil.ZeminCivisiSihirbaziForm.Yyl_Dgj), cfr);
        // cfs is widened to 420 before it is placed.
        cfs.Width = 420;
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Sa, Dil.ZeminCivisiSihirbaziForm.Yyl_Egj), cfs);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ta, Dil.ZeminCivisiSihirbaziForm.Yyl_Fgj), cft);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ua, Dil.ZeminCivisiSihirbaziForm.Yyl_Ggj), cfu);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Va, Dil.ZeminCivisiSihirbaziForm.Yyl_Hgj), cfv);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Wa, Dil.ZeminCivisiSihirbaziForm.Yyl_Igj), cfw);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Xa, Dil.ZeminCivisiSihirbaziForm.Yyl_Jgj), cfx);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ya, Dil.ZeminCivisiSihirbaziForm.Yyl_Kgj), cfy);
        AciklamaEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Lqv, Dil.ZeminCivisiSihirbaziForm.Yyl_Mqv)); return panel;
    }

    /// <summary>
    /// Adds three input rows (cge, cgf, cgg) and a note; cgg is widened to 420 first.
    /// </summary>
    private Control IkinciPaneliOlustur()
    {
        TableLayoutPanel panel = TabloOlustur();
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ab, Dil.ZeminCivisiSihirbaziForm.Yyl_Nb), cge);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Bb, Dil.ZeminCivisiSihirbaziForm.Yyl_Ob), cgf);
        cgg.Width = 420;
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Cb, Dil.ZeminCivisiSihirbaziForm.Yyl_Pb), cgg);
        var button = U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Yg, Dil.ZeminCivisiSihirbaziForm.Yyl_Vgj);
        AciklamaEkle(panel, button);
        return panel;
    }

    /// <summary>
    /// Adds cgh, the choice box cgi with two options, cgj and cgk, then the checkbox cgl and cgm.
    /// cgm starts disabled, and CglDegisti is subscribed to cgl's CheckedChanged.
    /// </summary>
    private Control UcuncuPaneliOlustur()
    {
        TableLayoutPanel panel = TabloOlustur();
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Bc, Dil.ZeminCivisiSihirbaziForm.Yyl_Wgj), cgh);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Cc, Dil.ZeminCivisiSihirbaziForm.Yyl_Xgj), SecimKutusuHazirla(cgi, new[] { U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Uz, Dil.ZeminCivisiSihirbaziForm.Yyl_Ygj), U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Dc, Dil.ZeminCivisiSihirbaziForm.Yyl_Zgj) }));
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ec, Dil.ZeminCivisiSihirbaziForm.Yyl_Ahj), cgj);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Fc, Dil.ZeminCivisiSihirbaziForm.Yyl_Bhj), cgk);
        cgl.Text = U.Pick(Dil.ZeminCivisiSihirbaziForm.Gyl_So, Dil.ZeminCivisiSihirbaziForm.Gyl_Po); cgl.AutoSize = true;
        cgl.CheckedChanged += CglDegisti;
        cgm.Enabled = false;
        SatirEkle(panel, Dil.ZeminCivisiSihirbaziForm.Yyl_Aa(), cgl); SatirEkle(panel, Dil.ZeminCivisiSihirbaziForm.Yyl_Rq, cgm); return panel;
    }

    /// <summary>
    /// Lays out two mesh groups with the same shape: a mesh box and suggestion button side by side,
    /// the mode box, then the wrapping result label under a blank caption. A coloured header
    /// spanning two columns separates the first group (cgq, cgr, cgs, cgt) from the second (cgx,
    /// cgy, cgz, cha).
    /// </summary>
    private Control KaplamaPaneliOlustur()
    {
        TableLayoutPanel panel = TabloOlustur();
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Gc, Dil.ZeminCivisiSihirbaziForm.Yyl_Thj), cgn);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Hc, Dil.ZeminCivisiSihirbaziForm.Yyl_Uhj), cgo);
        cgp.Text = Dil.ZeminCivisiSihirbaziForm.Yyl_Oh();
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Pk, Dil.ZeminCivisiSihirbaziForm.Yyl_Vhj), cgp);
        // Each group is prepared before its controls are placed, so its items, sizes and handlers
        // are ready when it is shown.
        HasirSecimiHazirla(cgq, cgr, cgs, cgt);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Rk, Dil.ZeminCivisiSihirbaziForm.Yyl_Whj), YanYana(new Control[] { cgq, cgs }));
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Sk, Dil.ZeminCivisiSihirbaziForm.Yyl_Xhj), cgt);
        SatirEkle(panel, Dil.ZeminCivisiSihirbaziForm.Yyl_Aa(), cgr);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Tk, Dil.ZeminCivisiSihirbaziForm.Yyl_Yhj), cgu);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Uk, Dil.ZeminCivisiSihirbaziForm.Yyl_Zhj), cgv);

        var egilmeBaslik = new Label
        {
            Text = U.Pick(Dil.ZeminCivisiSihirbaziForm.Gyl_Wo, Dil.ZeminCivisiSihirbaziForm.Gyl_Qo),
            AutoSize = true,
            ForeColor = Color.FromArgb(31, 56, 100),
            Padding = new Padding(0, 10, 0, 0),
        };
        panel.Controls.Add(egilmeBaslik);
        panel.SetColumnSpan(egilmeBaslik, 2);
        cgw.Width = 160;
        HasirSecimiHazirla(cgx, cgy, cgz, cha);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Vk, Dil.ZeminCivisiSihirbaziForm.Yyl_Bij), cgw);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Wk, Dil.ZeminCivisiSihirbaziForm.Yyl_Cij), YanYana(new Control[] { cgx, cgz }));
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Sk, Dil.ZeminCivisiSihirbaziForm.Yyl_Xhj), cha);
        SatirEkle(panel, Dil.ZeminCivisiSihirbaziForm.Yyl_Aa(), cgy);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Xk, Dil.ZeminCivisiSihirbaziForm.Yyl_Dij), chb);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Yk, Dil.ZeminCivisiSihirbaziForm.Yyl_Eij), chc);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Zk, Dil.ZeminCivisiSihirbaziForm.Yyl_Fij), chd);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Al, Dil.ZeminCivisiSihirbaziForm.Yyl_Gij), che);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Bl, Dil.ZeminCivisiSihirbaziForm.Yyl_Hij), chf);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Cl, Dil.ZeminCivisiSihirbaziForm.Yyl_Iij), chg);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Dl, Dil.ZeminCivisiSihirbaziForm.Yyl_Jij), chh);
        SatirEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_El, Dil.ZeminCivisiSihirbaziForm.Yyl_Kij), chi);
        AciklamaEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Gl, Dil.ZeminCivisiSihirbaziForm.Lij));
        // The last note ends with the catalogue status text from HasirKatalogu.Durum().
        AciklamaEkle(panel, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Hl, Dil.ZeminCivisiSihirbaziForm.Mij) + HasirKatalogu.Durum()); return panel;
    }

    /// <summary>
    /// The mode box is a fixed list of two options. Its index is set to 0 before the handler is
    /// attached, so that first selection does not trigger an evaluation.
    /// </summary>
    private void HasirSecimiHazirla(ComboBox comboBox, Label etiket, Button oneriDugmesi, ComboBox modComboBox)
    {
        modComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        modComboBox.Width = 200;
        modComboBox.Items.AddRange(new object[] { U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Nl, Dil.ZeminCivisiSihirbaziForm.Yyl_Kij), U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Ol, Dil.ZeminCivisiSihirbaziForm.Yyl_Lij) });
        modComboBox.SelectedIndex = 0;
        modComboBox.SelectedIndexChanged += delegate { HasirDegerlendirmeleriniGuncelle(); };
        // DropDown style lets the user type a mesh name that is not among the catalogue names
        // added below.
        comboBox.DropDownStyle = ComboBoxStyle.DropDown;
        comboBox.Width = 200;
        foreach (HasirTipi hasir in HasirKatalogu.Hasirlar())
            comboBox.Items.Add(hasir.Ad);
        // A maximum width of 780 with height 0 makes the auto-sized label wrap long results.
        etiket.AutoSize = true; etiket.MaximumSize = new Size(780, 0);
        etiket.Padding = new Padding(0, 0, 0, 6);
        oneriDugmesi.Text = U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Pl, Dil.ZeminCivisiSihirbaziForm.Yyl_Ml);
        // The suggestion button starts disabled; HasirDegerlendirmesiniGoster enables it once a
        // different mesh is suggested.
        oneriDugmesi.AutoSize = true; oneriDugmesi.Enabled = false;
        // Editing either the mesh box or the mode box re-evaluates both groups, not only the one
        // that changed.
        comboBox.TextChanged += delegate { HasirDegerlendirmeleriniGuncelle(); };
        oneriDugmesi.Click += OneriDugmesi_Click;
    }

    private void HasirDegerlendirmeleriniGuncelle()
    {
        KaplamaSonucu? duseyKaplama = tasarimCiktisi?.Kaplama;
        // A missing tasarimCiktisi leaves both results null. The horizontal check reads the bending result of
        // the final facing, not the facing result used for the vertical check.
        KaplamaSonucu? yatayKaplama = tasarimCiktisi?.NihaiKaplama?.Egilme;
        // The requirement flag is true unless the second mode option (index 1) is selected, so
        // index 0 or no selection counts as required.
        HasirDegerlendirmesiniGoster(cgq, cgr, cgs, duseyKaplama, cgt.SelectedIndex != 1);
        HasirDegerlendirmesiniGoster(cgx, cgy, cgz, yatayKaplama, cha.SelectedIndex != 1);
    }

    /// <summary>
    /// Checks the typed mesh against the areas the design result requires and writes the outcome
    /// into etiket. It sets the label colour, stores the suggested mesh name in the button's Tag
    /// and enables the button only when that suggestion differs from the mesh read from the box.
    /// </summary>
    private static void HasirDegerlendirmesiniGoster(
        ComboBox comboBox, Label etiket, Button oneriDugmesi,
        KaplamaSonucu? kaplama, bool gereklilik)
    {
        // Without a result, both required areas are NaN and are still passed to Degerlendir.
        double duseyGereken = kaplama?.GerekliAsDuseyMm2PerM ?? double.NaN;
        double yatayGereken = kaplama?.GerekliAsYatayMm2PerM ?? double.NaN;
        HasirDegerlendirme degerlendirme = HasirKatalogu.Degerlendir(comboBox.Text, duseyGereken, yatayGereken, gereklilik);
        string metin = HasirKatalogu.Metin(degerlendirme, CultureInfo.CurrentCulture);
        if (kaplama == null) metin += U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Tl, Dil.ZeminCivisiSihirbaziForm.Yyl_Ul);
        else if (kaplama.Hasir?.Okuma.Hasir is { } kaplamaHasiri && degerlendirme.Okuma.Hasir is { } secilenHasir
            && (Math.Abs(kaplamaHasiri.AsDuseyMm2PerM - secilenHasir.AsDuseyMm2PerM) > 1e-9
                || Math.Abs(kaplamaHasiri.AsYatayMm2PerM - secilenHasir.AsYatayMm2PerM) > 1e-9))
        {
            metin += string.Format(CultureInfo.CurrentCulture, U.Pick(Dil.ZeminCivisiSihirbaziForm.Yyl_Vl, Dil.ZeminCivisiSihirbaziForm.Cyl_Ng),
                kaplamaHasiri.Ad + (kaplamaHasiri.YonMetni().Length > 0 ? Dil.ZeminCivisiSihirbaziForm.Og + kaplamaHasiri.YonMetni() + Dil.ZeminCivisiSihirbaziForm.Dg() : string.Empty),
                kaplamaHasiri.AsDuseyMm2PerM, kaplamaHasiri.AsYatayMm2PerM);
        }
        etiket.Text = metin;
        // An empty box is neither valid nor flagged, so empty input does not turn the label red.
        bool gerilimKonusu = !degerlendirme.Okuma.Gecerli && !degerlendirme.Okuma.Bos;
        // The adequacy flags are nullable: only an explicit false marks the section as
        // insufficient, and null leaves it unknown.
        bool kesitYetersiz = degerlendirme.DuseyYeterli == false || degerlendirme.YatayYeterli == false;
        // The label is red for an unreadable entry or any insufficient direction, green only when
        // both directions are explicitly adequate, and grey otherwise.
        etiket.ForeColor = gerilimKonusu || kesitYetersiz ? Color.Firebrick : degerlendirme.DuseyYeterli == true && degerlendirme.YatayYeterli == true ? Color.ForestGreen : Color.DimGray;
        oneriDugmesi.Tag = degerlendirme.Oneri?.Ad;
        // Names are compared ordinally, so a suggestion equal to the current mesh keeps the button
        // disabled.
        oneriDugmesi.Enabled = degerlendirme.Oneri != null && !string.Equals(degerlendirme.Oneri.Ad, degerlendirme.Okuma.Hasir?.Ad, StringComparison.Ordinal);
    }

    /// <summary>Writes the suggested mesh (the button's Tag) into the mesh box of the same row.</summary>
    private void OneriDugmesi_Click(object? sender, EventArgs e)
    {
        // With no suggestion the Tag is null, so the pattern fails and nothing is written.
        if (sender is not Button { Tag: string ad })
            return;
        // cgz belongs to the second group and writes to cgx; any other sender writes to cgq.
        // Changing the text fires TextChanged, which re-runs the evaluation.
        ComboBox hedef = sender == cgz ? cgx : cgq;
        hedef.Text = ad;
    }
}
