/*
 * Builds the wizard's pages: a general settings page, a design page, a grid page for cfj rows and
 * a page with the cfz grid and a hidden text panel. Each builder arranges fields of the partial
 * class into table, flow or docked panels, wires their event handlers and returns the root control
 * for the caller to place. AyarOzetiniGuncelle refills the cer summary label from AyarKaynagi, and
 * ElleGirisDenetimleriniAyarla switches the controls in chj on or off from cen's selection.
 * SeciliCivileriSil deletes the chosen cfj rows after a Yes/No confirmation and restarts
 * gecikmeZamanlayicisi.
 */
using global::QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// Fills a fresh table from TabloOlustur with labelled rows in order; every caption and option
    /// text comes from U.Pick over a pair of ama.apx entries. The cer summary label is only placed
    /// and styled here; its text is set by AyarOzetiniGuncelle.
    /// </summary>
    private Control GenelSayfasiniOlustur()
    {
        TableLayoutPanel layout = TabloOlustur();
        cem.Width = 320;
        cem.Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aDr(), ama.apx.aDS());
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.A(), ama.apx.EG()), cem);
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.aDs(), ama.apx.Ca()), SecimKutusuHazirla(cen, Renvefen.Core.Uygulama.U.Pick(ama.apx.aDT(), ama.apx.aDt()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aDU(), ama.apx.aDu())));
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.aDV(), ama.apx.aDv()), SecimKutusuHazirla(ceo, Renvefen.Core.Uygulama.U.Pick(ama.apx.aDW(), ama.apx.aDw()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aDX(), ama.apx.aDx()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aDY(), ama.apx.aDy())));
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.aDZ(), ama.apx.aDz()), cep);
        // Subscribed after cen has been filled on the line above, so a selection change raised
        // while filling it does not reach DuzenDegisti.
        cen.SelectedIndexChanged += DuzenDegisti;
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adA(), ama.apx.ada()), SecimKutusuHazirla(ceq, Renvefen.Core.Uygulama.U.Pick(ama.apx.adB(), ama.apx.aAG()), Renvefen.Core.Uygulama.U.Pick(ama.apx.adb(), ama.apx.aAH())));
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adC(), ama.apx.adc()), SecimKutusuHazirla(ces, Renvefen.Core.Uygulama.U.Pick(ama.apx.adD(), ama.apx.@add()), Renvefen.Core.Uygulama.U.Pick(ama.apx.adE(), ama.apx.ade()), Renvefen.Core.Uygulama.U.Pick(ama.apx.adF(), ama.apx.adf())));
        cet.Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.adG(), ama.apx.adg());
        cet.AutoSize = true;
        cet.CheckedChanged += CetDegisti;
        // ceu starts disabled; it shares a row with cet through YanYana, and cet's CheckedChanged
        // goes to CetDegisti.
        ceu.Enabled = false;
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adH(), ama.apx.adh()), YanYana(cet, ceu));
        cev.Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.adI(), ama.apx.adi());
        cev.AutoSize = true;
        // This caption is taken straight from ama.apx.aA() rather than through U.Pick.
        SatirEkle(layout, ama.apx.aA(), cev);
        cew.Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.adJ(), ama.apx.adj());
        cew.AutoSize = true;
        cew.CheckedChanged += CewDegisti;
        // Starts disabled until cew is checked through CewDegisti.
        cex.Enabled = false;
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adK(), ama.apx.adk()), YanYana(cew, cex));
        AciklamaEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adL(), ama.apx.adl()));
        // With AutoSize on, a MaximumSize of 760 by 0 wraps long summary text at 760 pixels and
        // puts no limit on height.
        cer.AutoSize = true;
        cer.MaximumSize = new Size(760, 0);
        cer.ForeColor = Color.FromArgb(31, 56, 100);
        cer.Padding = new Padding(0, 6, 0, 6);
        // The button calls AyarlariIste when clicked and is forced visible before being placed in
        // its own labelled row.
        Button button = ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.adM(), ama.apx.adm()), new Action(AyarlariIste), 110);
        button.Visible = true;
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adN(), ama.apx.adn()), button);
        // cer goes in after the button row and spans two columns, so the multi-line summary gets
        // the full table width.
        layout.Controls.Add(cer);
        layout.SetColumnSpan(cer, 2);
        AciklamaEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adO(), ama.apx.ado()));
        AciklamaEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adP(), ama.apx.adp()));
        return layout;
    }

    /// <summary>
    /// Puts the given controls in one flow panel in argument order; WrapContents false keeps them
    /// on one line, and the zero margin with GrowAndShrink makes the panel take only the space its
    /// children need inside a table cell.
    /// </summary>
    private static FlowLayoutPanel YanYana(params Control[] denetimler)
    {
        FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
        flowLayoutPanel.AutoSize = true;
        flowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flowLayoutPanel.WrapContents = false;
        flowLayoutPanel.Margin = new Padding(0);
        flowLayoutPanel.Controls.AddRange(denetimler);
        return flowLayoutPanel;
    }

    /// <summary>
    /// If AyarKaynagi is unset or returns null, the label shows a fallback text; otherwise each
    /// line from OzetSatirlari is passed through OrtakDil.Metin and joined with newlines, so a
    /// three-line summary becomes a three-line label.
    /// </summary>
    private void AyarOzetiniGuncelle()
    {
        ZeminCivisiAyarlari? zeminCivisiAyarlari = AyarKaynagi?.Invoke();
        cer.Text = zeminCivisiAyarlari == null ? Renvefen.Core.Uygulama.U.Pick(ama.apx.adQ(), ama.apx.adq()) : string.Join(Environment.NewLine, from satir in zeminCivisiAyarlari.OzetSatirlari()
            select OrtakDil.Metin(satir));
    }

    /// <summary>
    /// Only index 1 (the second item) of cen enables the chj controls; index 0, any other index or
    /// -1 with nothing selected disables all of them.
    /// </summary>
    private void ElleGirisDenetimleriniAyarla()
    {
        bool enabled = cen.SelectedIndex == 1;
        foreach (Control item in chj)
        {
            item.Enabled = enabled;
        }
    }

    /// <summary>
    /// Builds the design page: five labelled inputs, then the three-column cfa grid at a fixed 560
    /// by 150 size, a note, the cfe hint, two more inputs and the cfh/cfi pair.
    /// </summary>
    private Control TasarimSayfasiniOlustur()
    {
        TableLayoutPanel layout = TabloOlustur();
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adR(), ama.apx.adr()), cey);
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adS(), ama.apx.ads()), cez);
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adT(), ama.apx.adt()), cfb);
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adU(), ama.apx.adu()), cfc);
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.adV(), ama.apx.adv()), cfd);
        TabloyuHazirla(cfa);
        // The first argument is the column Name used to reach cells by key; P1Derinlik and P3Talus
        // are reused as column names in cfz.
        cfa.Columns.Add("P1Derinlik", Renvefen.Core.Uygulama.U.Pick(ama.apx.adw(), ama.apx.adX()));
        cfa.Columns.Add("P2Genislik", Renvefen.Core.Uygulama.U.Pick(ama.apx.adY(), ama.apx.ady()));
        cfa.Columns.Add("P3Talus", Renvefen.Core.Uygulama.U.Pick(ama.apx.adz(), ama.apx.aEA()));
        cfa.Height = 150;
        cfa.Width = 560;
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.aEa(), ama.apx.aEB()), cfa);
        AciklamaEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.aEb(), ama.apx.aEC()));
        // This label and cfe below are added without a caption cell and span two columns, so each
        // fills a whole row.
        Label label = new Label
        {
            Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aEc(), ama.apx.aED()),
            AutoSize = true,
            ForeColor = Color.FromArgb(31, 56, 100),
            Padding = new Padding(0, 10, 0, 0)
        };
        layout.Controls.Add(label);
        layout.SetColumnSpan(label, 2);
        // Same wrapping rule as cer: text breaks at 760 pixels and the height grows freely.
        cfe.AutoSize = true;
        cfe.MaximumSize = new Size(760, 0);
        cfe.ForeColor = Color.DimGray;
        layout.Controls.Add(cfe);
        layout.SetColumnSpan(cfe, 2);
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.aEd(), ama.apx.aEE()), cff);
        SatirEkle(layout, Renvefen.Core.Uygulama.U.Pick(ama.apx.aEe(), ama.apx.aEF()), cfg);
        cfh.Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aEf(), ama.apx.aEG());
        cfh.AutoSize = true;
        cfh.CheckedChanged += CfhDegisti;
        // Starts disabled until cfh is checked through CfhDegisti.
        cfi.Enabled = false;
        SatirEkle(layout, ama.apx.aEg(), YanYana(cfh, cfi));
        return layout;
    }

    /// <summary>
    /// Returns a plain panel with three docked children: the action bar on top, the help label at
    /// the bottom and the cfj grid filling the space between.
    /// </summary>
    private Control CiviSayfasiniOlustur()
    {
        Panel panel = new Panel();
        TabloyuHazirla(cfj);
        cfj.Dock = DockStyle.Fill;
        cfj.Columns.Add("TAd", Renvefen.Core.Uygulama.U.Pick(ama.apx.Lj(), ama.apx.LK()));
        cfj.Columns.Add("TKalinlik", Renvefen.Core.Uygulama.U.Pick(ama.apx.aEH(), ama.apx.aEh()));
        // Some headers come straight from ama.apx while others go through U.Pick.
        cfj.Columns.Add("TGamma", ama.apx.aEI());
        cfj.Columns.Add("TGammaDoygun", ama.apx.aEJ());
        cfj.Columns.Add("TC", ama.apx.aEj());
        cfj.Columns.Add("TFi", ama.apx.aEK());
        cfj.Columns.Add("TCu", ama.apx.aEk());
        // Combo column offering two fixed items; both U.Pick arguments for its header are the same
        // entry.
        DataGridViewComboBoxColumn dataGridViewComboBoxColumn = new DataGridViewComboBoxColumn
        {
            Name = "TModel",
            HeaderText = Renvefen.Core.Uygulama.U.Pick(ama.apx.aEL(), ama.apx.aEL())
        };
        dataGridViewComboBoxColumn.Items.AddRange(Renvefen.Core.Uygulama.U.Pick(ama.apx.Gk(), ama.apx.GL()), Renvefen.Core.Uygulama.U.Pick(ama.apx.Gl(), ama.apx.GM()));
        cfj.Columns.Add(dataGridViewComboBoxColumn);
        cfj.Columns.Add("TBu", ama.apx.aEM());
        DataGridViewComboBoxColumn dataGridViewComboBoxColumn2 = new DataGridViewComboBoxColumn
        {
            Name = "TKaynak",
            HeaderText = Renvefen.Core.Uygulama.U.Pick(ama.apx.aEN(), ama.apx.aEn())
        };
        // The TKaynak combo offers five fixed items.
        dataGridViewComboBoxColumn2.Items.AddRange(Renvefen.Core.Uygulama.U.Pick(ama.apx.aEO(), ama.apx.aEo()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aEP(), ama.apx.aEp()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aEQ(), ama.apx.aEq()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aER(), ama.apx.aEr()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aES(), ama.apx.aEs()));
        cfj.Columns.Add(dataGridViewComboBoxColumn2);
        cfj.Columns.Add("TKaynakNotu", Renvefen.Core.Uygulama.U.Pick(ama.apx.aEt(), ama.apx.aEU()));
        cfj.Columns.Add("TE", ama.apx.aEV());
        cfj.Columns.Add("TNu", ama.apx.LR());
        cfj.Columns.Add("TEoed", ama.apx.aEW());
        cfj.Columns.Add("TPi", ama.apx.aEX());
        cfj.Columns.Add("TLl", ama.apx.aEY());
        cfj.Columns.Add("TN", ama.apx.aEZ());
        cfj.Columns.Add("TKayaUcs", Renvefen.Core.Uygulama.U.Pick(ama.apx.aeA(), ama.apx.aea()));
        cfj.Columns.Add("TCuArtis", Renvefen.Core.Uygulama.U.Pick(ama.apx.aeB(), ama.apx.aeb()));
        cfj.Columns["TCuArtis"].ToolTipText = Renvefen.Core.Uygulama.U.Pick(ama.apx.aeC(), ama.apx.aec());
        // Wrapped header text with AutoSize header height lets long captions take several lines
        // instead of being cut off.
        cfj.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        cfj.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        // Turning off sorting on every column stops header clicks from reordering rows, so row
        // order and Index stay as entered.
        foreach (DataGridViewColumn item in cfj.Columns)
        {
            item.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        // Deletion can be reached three ways: a key handled by CfjTusaBasildi, this context menu
        // item going to SilmeIstendi, and the button below calling SeciliCivileriSil.
        cfj.KeyDown += CfjTusaBasildi;
        ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
        contextMenuStrip.Items.Add(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeD(), ama.apx.aed()), null, SilmeIstendi);
        cfj.ContextMenuStrip = contextMenuStrip;
        cfj.CellMouseDown += CfjHucreFareBasildi;

        // Eylemler
        FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel
        {
            Dock = DockStyle.Top,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            WrapContents = true
        };
        cfk.Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aeE(), ama.apx.aee());
        cfk.AutoSize = true;
        cfk.CheckedChanged += CfkDegisti;
        // Starts disabled until cfk is checked through CfkDegisti.
        cfl.Enabled = false;
        flowLayoutPanel.Controls.Add(cfk);
        flowLayoutPanel.Controls.Add(cfl);
        // These buttons appear only when grTabakalariKaynagi or renvefenModeliKaynagi is set when the page is built.
        if (grTabakalariKaynagi != null)
        {
            // The third argument differs per button (190, 160, 140, 170, 150).
            flowLayoutPanel.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeF(), ama.apx.aef()), ProfildenAktar, 190));
        }
        if (renvefenModeliKaynagi != null)
        {
            flowLayoutPanel.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeG(), ama.apx.aeg()), ModeldenAktar, 160));
        }
        flowLayoutPanel.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeH(), ama.apx.aeh()), CeperKutuphanesiniGoster, 140));
        flowLayoutPanel.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeI(), ama.apx.aei()), TauYardimcisi, 140));
        flowLayoutPanel.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeJ(), ama.apx.aej()), Hakkinda, 170));
        // Uses the same caption pair as the context menu item.
        flowLayoutPanel.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeD(), ama.apx.aed()), SeciliCivileriSil, 150));
        Label control = new Label
        {
            Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aeK(), ama.apx.aek()),
            AutoSize = true,
            Padding = new Padding(12, 8, 0, 0)
        };
        flowLayoutPanel.Controls.Add(control);
        // cfm is prepared with four options and placed after its caption label in the same flow.
        flowLayoutPanel.Controls.Add(SecimKutusuHazirla(cfm, Renvefen.Core.Uygulama.U.Pick(ama.apx.aeL(), ama.apx.ael()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aeM(), ama.apx.aem()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aeN(), ama.apx.aen()), Renvefen.Core.Uygulama.U.Pick(ama.apx.aeO(), ama.apx.aeo())));
        flowLayoutPanel.Controls.Add(new Label
        {
            AutoSize = true,
            ForeColor = Color.DimGray,
            Padding = new Padding(8, 8, 0, 0),
            Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aeP(), ama.apx.aep())
        });

        // Yardım
        Label control2 = new Label
        {
            Dock = DockStyle.Bottom,
            Height = 54,
            ForeColor = Color.DimGray,
            Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aeQ(), ama.apx.aeq()) + Environment.NewLine + Renvefen.Core.Uygulama.U.Pick(ama.apx.aeR(), ama.apx.aer())
        };
        // Replaces the 54 set in the initializer, so the help label ends up 72 pixels tall.
        control2.Height = 72;

        // WinForms docks the last added control first, so the top bar is placed first, then the
        // bottom label, and cfj, added first, fills what remains.
        panel.Controls.Add(cfj);
        panel.Controls.Add(control2);
        panel.Controls.Add(flowLayoutPanel);
        return panel;
    }

    /// <summary>
    /// Ends any open cell edit first so the typed value is committed before rows are listed and
    /// removed.
    /// </summary>
    private void SeciliCivileriSil()
    {
        if (cfj.IsCurrentCellInEditMode)
        {
            cfj.EndEdit();
        }
        // Takes the rows of all selected cells plus all selected rows, drops nulls and the
        // placeholder new row, removes duplicates and sorts by Index; cells picked in rows 5 and 2
        // with row 2 also selected give rows 2 and 5.
        List<DataGridViewRow> list = cfj.SelectedCells.Cast<DataGridViewCell>().Select((DataGridViewCell hucre) => hucre.OwningRow!).Concat(cfj.SelectedRows.Cast<DataGridViewRow>())
            .Where((DataGridViewRow satir) => satir is { IsNewRow: false })
            .Distinct()
            .OrderBy((DataGridViewRow satir) => satir.Index)
            .ToList();
        // With nothing selected, falls back to the current row unless it is the new-row
        // placeholder.
        if (list.Count == 0)
        {
            DataGridViewRow? currentRow = cfj.CurrentRow;
            if (currentRow != null && !currentRow.IsNewRow)
            {
                list.Add(currentRow);
            }
        }
        if (list.Count == 0)
        {
            QuadeLin.Ortak.Mesaj.Show(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeS(), ama.apx.aes()), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Each row is turned into text by SuzgecVeDonusumler.Ornek.d and joined with ama.apx.Vi()
        // to list it in the confirmation prompt.
        string text = string.Join(ama.apx.Vi(), from satir in list
            select SuzgecVeDonusumler.Ornek.d(satir));
        // Any answer other than Yes leaves the grid unchanged.
        if (QuadeLin.Ortak.Mesaj.Show(Renvefen.Core.Uygulama.U.Pick(ama.apx.aeT(), ama.apx.aet()) + text + ama.apx.ER(), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        // Removing from the highest Index down keeps the rows not yet removed at their Index while
        // the loop runs.
        foreach (DataGridViewRow item in list.OrderByDescending((DataGridViewRow satir) => satir.Index))
        {
            cfj.Rows.Remove(item);
        }
        // Stop followed by Start restarts gecikmeZamanlayicisi after the removal, even if it was already running.
        gecikmeZamanlayicisi.Stop();
        gecikmeZamanlayicisi.Start();
    }

    /// <summary>
    /// Stacks the BirinciPaneliOlustur table, an action bar, the cfz grid and the hidden cga panel
    /// in one filled panel.
    /// </summary>
    private Control ZeminSayfasiniOlustur()
    {
        TableLayoutPanel layout = BirinciPaneliOlustur();
        layout.Dock = DockStyle.Top;
        layout.AutoSize = true;
        layout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        TabloyuHazirla(cfz);
        cfz.Dock = DockStyle.Fill;
        // Set after TabloyuHazirla so users can add and delete cfz rows whatever that setup chose.
        cfz.AllowUserToAddRows = true;
        cfz.AllowUserToDeleteRows = true;
        // P1Derinlik, P3Talus and TFi reuse column names found in cfa or cfj.
        cfz.Columns.Add("P1Derinlik", Renvefen.Core.Uygulama.U.Pick(ama.apx.aeU(), ama.apx.aeu()));
        cfz.Columns.Add("EBoy", Renvefen.Core.Uygulama.U.Pick(ama.apx.aev(), ama.apx.aeW()));
        cfz.Columns.Add("P3Talus", Renvefen.Core.Uygulama.U.Pick(ama.apx.aew(), ama.apx.aeX()));
        cfz.Columns.Add("EDelgi", Renvefen.Core.Uygulama.U.Pick(ama.apx.aeY(), ama.apx.aey()));
        cfz.Columns.Add("TFi", Renvefen.Core.Uygulama.U.Pick(ama.apx.aeZ(), ama.apx.aez()));
        cfz.Columns.Add("EDonatiFy", ama.apx.aFa());
        cfz.Columns.Add("EYatay", ama.apx.aFb());
        cfz.Columns.Add("EEsdegerE", Renvefen.Core.Uygulama.U.Pick(ama.apx.aFc(), ama.apx.aFD()));
        cfz.Columns.Add("ETalepM", Renvefen.Core.Uygulama.U.Pick(ama.apx.aFE(), ama.apx.aFe()));
        cfz.Columns.Add("ETalepI", Renvefen.Core.Uygulama.U.Pick(ama.apx.aFf(), ama.apx.aFG()));
        cfz.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        cfz.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

        // Eylemler
        FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
        flowLayoutPanel.Dock = DockStyle.Top;
        flowLayoutPanel.AutoSize = true;
        flowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        flowLayoutPanel.WrapContents = true;
        // flowLayoutPanel2 refers to the same panel as flowLayoutPanel.
        FlowLayoutPanel flowLayoutPanel2 = flowLayoutPanel;
        flowLayoutPanel2.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aFg(), ama.apx.aFH()), OtomatikSiralariOlustur, 170));
        flowLayoutPanel2.Controls.Add(ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aFh(), ama.apx.aFI()), CfzSatirlariniTemizle, 210));
        flowLayoutPanel2.Controls.Add(new Label
        {
            AutoSize = true,
            ForeColor = Color.DimGray,
            Padding = new Padding(8, 8, 0, 0),
            Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aFi(), ama.apx.aFJ())
        });
        // cgd goes at the end of the action bar as a label styled in the same blue as cer.
        cgd.AutoSize = true;
        cgd.ForeColor = Color.FromArgb(31, 56, 100);
        cgd.Padding = new Padding(8, 8, 0, 0);
        flowLayoutPanel2.Controls.Add(cgd);

        cga.Text = Renvefen.Core.Uygulama.U.Pick(ama.apx.aFj(), ama.apx.aFK());
        cga.Dock = DockStyle.Bottom;
        cga.Height = 190;
        // cgb is the editable, unwrapped monospace-sized text box at the left; cgc at the right is
        // read-only and fills the rest.
        cgb.Multiline = true;
        cgb.ScrollBars = ScrollBars.Both;
        cgb.WordWrap = false;
        cgb.Dock = DockStyle.Left;
        cgb.Width = 420;
        // Both text boxes use the font named by ama.apx.CS() at 9 points.
        cgb.Font = new Font(ama.apx.CS(), 9f);
        cgc.Multiline = true;
        cgc.ReadOnly = true;
        cgc.ScrollBars = ScrollBars.Both;
        cgc.WordWrap = false;
        cgc.Dock = DockStyle.Fill;
        cgc.Font = new Font(ama.apx.CS(), 9f);
        Button button = ButonOlustur(Renvefen.Core.Uygulama.U.Pick(ama.apx.aFk(), ama.apx.aFL()), PlaxisVerisiniOku, 110);
        button.Dock = DockStyle.Left;
        // Added in this order, cgb docks first at the far left, the button docks beside it and cgc
        // fills the remaining width.
        cga.Controls.Add(cgc);
        cga.Controls.Add(button);
        cga.Controls.Add(cgb);
        // cga starts hidden and stays docked at the bottom, 190 pixels tall, once shown.
        cga.Visible = false;
        Panel panel = new Panel();
        panel.Dock = DockStyle.Fill;
        // cfz is added first so it is docked last and fills the space; layout, added last, ends up
        // topmost, with the action bar under it and cga at the bottom.
        panel.Controls.Add(cfz);
        panel.Controls.Add(cga);
        panel.Controls.Add(flowLayoutPanel2);
        panel.Controls.Add(layout);
        return panel;
    }
}
