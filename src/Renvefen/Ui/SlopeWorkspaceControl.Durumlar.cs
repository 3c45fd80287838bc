/*
 * Keeps the displayed analysis case, stored in brf.GosterilenDurum, in step with the bsu selector
 * and the bxd, bxe and bxf labels, and redraws the held result when the case changes. Selector
 * indexes and enum values are cast straight into each other, so the item order and the enum order
 * must match. The same partial class also exports a staged report through a save dialog and a
 * progress dialog, and exposes hooks for the seepage analysis. It lays out the status panel and
 * reacts to candidate, anchor and material events by updating brf, marking it dirty where needed
 * and invalidating bvw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// Kesit çalışma alanı — analizlerin yapıldığı esas ekran.
/// </summary>
public sealed partial class SlopeWorkspaceControl : UserControl
{
    // ---- Gösterilen analiz durumu (statik / deprem yukarı / deprem aşağı) ----

    private void GosterilenDurum_SelectedIndexChanged(object? sender, EventArgs e)
    {
        int secim = bsu.SelectedIndex;
        // A negative index means nothing is selected, which can happen while the items are being
        // replaced, so there is nothing to apply.
        if (secim < 0) return;
        var durum = (RenvefenGosterilenDurum)secim;
        // Setting SelectedIndex from code raises this event again. Returning on an unchanged case
        // avoids a redundant redraw.
        if (durum == brf.GosterilenDurum) return;
        brf.GosterilenDurum = durum;
        DurumGosteriminiUygula();
    }

    private void DurumEtiketi_Click(object? sender, EventArgs e)
    {
        // The labels act as shortcuts only while the selector is shown; when it is hidden the case
        // is forced to Otomatik elsewhere.
        if (!bsu.Visible) return;
        // Any sender other than bxe or bxf, including bxd, maps to Statik.
        RenvefenGosterilenDurum durum = sender == bxe ? RenvefenGosterilenDurum.DepremYukari
            : sender == bxf ? RenvefenGosterilenDurum.DepremAsagi
            : RenvefenGosterilenDurum.Statik;
        // Changing the index raises SelectedIndexChanged, so the state update and redraw happen in
        // that handler rather than here.
        bsu.SelectedIndex = (int)durum;
    }

    private void DurumGosteriminiUygula()
    {
        DurumEtiketleriniVurgula();
        // Without a result in brl and a scene in bvw, only the label fonts change.
        if (brl == null || bvw.ResultScene == null) return;
        ShowResult(brl);
    }

    private void DurumSeciminiGuncelle()
    {
        // When SecimAnlamli reports that the choice makes no difference, all three controls are
        // hidden and the case falls back to Otomatik.
        bool anlamli = RenvefenDurumGosterimi.SecimAnlamli(brv, brw);
        bst.Visible = anlamli;
        bsu.Visible = anlamli;
        bsv.Visible = anlamli;
        if (!anlamli) brf.GosterilenDurum = RenvefenGosterilenDurum.Otomatik;
        int indeks = (int)brf.GosterilenDurum;
        // The bounds check keeps a stored case beyond the current item count from throwing. The
        // equality check means no change event fires when the selection already matches.
        if (bsu.SelectedIndex != indeks && indeks < bsu.Items.Count) bsu.SelectedIndex = indeks;
        DurumEtiketleriniVurgula();
    }

    private void DurumEtiketleriniVurgula()
    {
        // The bold font is created once from bxd's font and reused on later calls.
        bym ??= new System.Drawing.Font(bxd.Font, System.Drawing.FontStyle.Bold);
        System.Drawing.Font normal = bxg.Font;
        // While the selector is hidden, all three labels stay in the normal font.
        bool secimVar = bsu.Visible;
        bxd.Font = secimVar && brf.GosterilenDurum == RenvefenGosterilenDurum.Statik ? bym : normal;
        bxe.Font = secimVar && brf.GosterilenDurum == RenvefenGosterilenDurum.DepremYukari ? bym : normal;
        bxf.Font = secimVar && brf.GosterilenDurum == RenvefenGosterilenDurum.DepremAsagi ? bym : normal;
    }

    private void DurumMetinleriniYenile()
    {
        // The index is saved first because replacing items can disturb the selection; it is
        // restored at the end.
        int secili = bsu.SelectedIndex;
        bst.Text = U.Pick(ama.apx.Yn(), ama.apx.zI());
        bsu.ToolTipText = U.Pick(ama.apx.YR(), ama.apx.zi());
        // The text order must match the enum order, because indexes are cast to and from
        // RenvefenGosterilenDurum.
        string[] metinler =
        {
            U.Pick(ama.apx.Yo(), ama.apx.zJ()),
            U.T.Static.S,
            U.T.SeismicUp.S,
            U.T.SeismicDown.S,
            U.Pick(ama.apx.Yq(), ama.apx.zj()),
        };
        // Existing items are only overwritten, never added, so a shorter list keeps its length.
        for (int i = 0; i < metinler.Length && i < bsu.Items.Count; i++)
            bsu.Items[i] = metinler[i];
        // If nothing was selected, the stored case decides the selection.
        bsu.SelectedIndex = secili >= 0 ? secili : (int)brf.GosterilenDurum;
    }

    // ---- Kademeli rapor ----

    private void KademeliRapor_Click(object? sender, EventArgs e)
    {
        // A snapshot of the stages is taken so the report works on a fixed list.
        List<RenvefenAsama> asamalar = brf.Asamalar.ToList();
        if (asamalar.Count == 0)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.zK(), ama.apx.zk()), U.Pick(ama.apx.zL(), ama.apx.zl()),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The name is the project name or a default, optionally followed by a separator and the
        // section name, then a separator and a suffix.
        string dosyaAdi = brf.Report.ProjectName.Length > 0 ? brf.Report.ProjectName : ama.apx.Mu();
        if (brf.Report.SectionName.Length > 0)
            dosyaAdi = dosyaAdi + ama.apx.MV() + brf.Report.SectionName;
        dosyaAdi = dosyaAdi + ama.apx.MV() + U.Pick(ama.apx.zM(), ama.apx.zm());
        // Every character the file system rejects becomes '_', so a name such as "A/B" turns into
        // "A_B".
        foreach (char gecersiz in System.IO.Path.GetInvalidFileNameChars())
            dosyaAdi = dosyaAdi.Replace(gecersiz, '_');

        using var kaydet = new SaveFileDialog
        {
            Title = U.Pick(ama.apx.zN(), ama.apx.zn()),
            Filter = global::A.DosyaDiyalogu.Suzgec(ama.apx.Mj()),
            FileName = dosyaAdi + ama.apx.G(),
        };
        if (kaydet.ShowDialog(FindForm()) != DialogResult.OK) return;

        // Report images go into a subfolder next to the chosen file.
        string gorselKlasoru = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(kaydet.FileName)!, ama.apx.Mk());
        var uyarilar = new List<string>();
        using var ilerleme = new ProgressDialog(FindForm(), U.Pick(ama.apx.zO(), ama.apx.zo()));
        ilerleme.Show(FindForm());
        // DoEvents lets the progress dialog paint before the synchronous build starts.
        Application.DoEvents();
        try
        {
            List<ReportBuilder.KademeSonucu> sonuclar = KademeliRaporHazirla.Coz(
                brf.Report, brf.ReportPhotos, asamalar, gorselKlasoru,
                (oran, mesaj) => ilerleme.Report(oran, mesaj), uyarilar);
            // No results counts as failure. The collected warnings become the exception message,
            // which the catch block shows.
            if (sonuclar.Count == 0)
                throw new InvalidOperationException(string.Join(ama.apx.Nx(), uyarilar));

            ReportBuilder.WriteStaged(global::A.DosyaDiyalogu.SecilenYol(kaydet), sonuclar);
            // The progress dialog is closed before the result message so it doesn't stay over the
            // message box.
            ilerleme.Close();

            string konum = global::A.DosyaDiyalogu.GosterilecekYol(this, kaydet);
            string uyariMetni = uyarilar.Count > 0
                ? Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.zP(), ama.apx.zp()) + Environment.NewLine
                  + string.Join(Environment.NewLine, uyarilar.Select(u => ama.apx.all() + u))
                : string.Empty;
            string mesajMetni = U.Pick(ama.apx.zQ(), ama.apx.zq()) + Environment.NewLine + konum + uyariMetni
                + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.zR(), ama.apx.zr())
                + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.Mq(), ama.apx.MR());
            // If the user answers Yes, the saved location is opened through Process.Start.
            if (QuadeLin.Ortak.Mesaj.Show(mesajMetni, U.Pick(ama.apx.zL(), ama.apx.zl()), MessageBoxButtons.YesNo,
                    uyarilar.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information) == DialogResult.Yes)
            {
                Process.Start(ama.apx.Ms(), ama.apx.MT() + konum + ama.apx.kW());
            }
        }
        catch (Exception ex)
        {
            // The progress dialog is closed before the error message is shown; the using
            // declaration still disposes it afterwards.
            ilerleme.Close();
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.zS(), ama.apx.zs()) + ex.Message, U.Pick(ama.apx.Jm(), ama.apx.Sc()),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    // ---- Sızma için analiz ----

    public bool SizmaIcinAnalizVar => bru != null;

    /// <summary>
    /// An analysis counts as current only if bru is set and GirdiGuncel confirms that the input
    /// hasn't changed since.
    /// </summary>
    public bool SizmaIcinAnalizGuncel => bru != null && GirdiGuncel();

    /// <summary>
    /// The analysis runs through the same handler as the button, with a null sender.
    /// </summary>
    public void SizmaIcinAnalizKos() => AccSim_Click(null!, EventArgs.Empty);

    // ---- Durum paneli yerleşimi ve giriş ----

    private void DurumPaneli_Layout(object? sender, LayoutEventArgs e)
    {
        // Example: bsm at Top 5 with Height 30 gives ortaY 24; a bsw of height 20 is then placed
        // at Y 14.
        int ortaY = bsm.Top + bsm.Height / 2 + 4;
        bsw.Location = new System.Drawing.Point(bsm.Right + 10, Math.Max(0, ortaY - bsw.Height / 2));
        int solX = bsw.Right + 12;
        bxg.Location = new System.Drawing.Point(solX, Math.Max(0, ortaY - bxg.Height / 2));
        // The width never drops below 120, even when the panel is narrower.
        bxg.Width = Math.Max(120, bxc.ClientSize.Width - solX - 6);
        int yukseklik = bsm.Bottom + 3;
        // The height is set only when it is above 20 and actually differs, which stops a change
        // from setting the same height again.
        if (yukseklik > 20 && bxc.Height != yukseklik) bxc.Height = yukseklik;
    }

    private void Giris_KeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter) return;
        e.Handled = true;
        // SuppressKeyPress keeps Enter from reaching the control as a keystroke after the
        // coordinates are applied.
        e.SuppressKeyPress = true;
        OnApplyNodeCoordinates(bup, EventArgs.Empty);
    }

    private void Bolge_MalzemeAta(object? sender, Renvefen.Core.Region bolge)
    {
        AssignMaterial(bolge, brf.SelectedMaterialIndex);
    }

    private bool SuCizgisiMi(int indeks) => brf.Segments[indeks].Role == SegmentRole.Water;

    private SlopeModel ModelOlustur() => brf.BuildModel(out _);

    private ZeminCivisiAyarlari ZeminCivisiAyarlariniAl() => brf.ZeminCivisiAyarlari;

    private double CuArtisiVarsayilani() => brf.Settings.CuArtisiVarsayilan;

    private void TamYenile() => AyarlarPenceresiniAc(true);

    private SlopeModel SizmaIcinModelOlustur() => brf.BuildModel(out _);

    private void MalzemeDayanimiUygula(int indeks, double kohezyon, double icSurtunmeAcisi)
    {
        // An out-of-range index is ignored without changes.
        if (indeks < 0 || indeks >= brf.Materials.Count) return;
        brf.Materials[indeks].Cohesion = kohezyon;
        brf.Materials[indeks].FrictionAngle = icSurtunmeAcisi;
        brf.IsDirty = true;
        ZeminleriYenile();
        // The old result no longer matches the new strengths, so the scene and the results are
        // cleared.
        bvw.ResultScene = null;
        SonuclariTemizle();
        bvw.Invalidate();
    }

    // ---- Aday kayma yüzeyi vurgusu ----

    private void Aday_Secildi(object? sender, SearchCandidate? aday)
    {
        if (aday == null)
        {
            // A null candidate clears the highlight.
            bvw.HighlightedSurface = Array.Empty<Renvefen.Core.Pt>();
        }
        else
        {
            // The surface between entry and exit is sampled at 60 points for drawing.
            bvw.HighlightedSurface = aday.Surface.Sample(aday.XEntry, aday.XExit, 60);
            string guvenlik = U.English
                ? $"{ama.apx.zt()}{aday.FactorOfSafety.ToString(ama.apx.eb())}{ama.apx.l()}"
                : $"{ama.apx.zT()}{aday.FactorOfSafety.ToString(ama.apx.eb())}{ama.apx.l()}";
            string giris = U.English
                ? $"{aday.Generator}{ama.apx.zu()}{aday.XEntry.ToString(ama.apx.CB())}{ama.apx.Xd()}"
                : $"{aday.Generator}{ama.apx.zU()}{aday.XEntry.ToString(ama.apx.CB())}{ama.apx.Xd()}";
            string cikis = U.English
                ? $"{ama.apx.zW()}{aday.XExit.ToString(ama.apx.CB())}{ama.apx.zw()}{aday.MaxDepth.ToString(ama.apx.CB())}{ama.apx.ih()}"
                : $"{ama.apx.zV()}{aday.XExit.ToString(ama.apx.CB())}{ama.apx.zv()}{aday.MaxDepth.ToString(ama.apx.CB())}{ama.apx.ih()}";
            byj.Text = guvenlik + giris + cikis;
        }
        bvw.Invalidate();
    }

    private void AdayPenceresi_Kapaniyor(object? sender, FormClosingEventArgs e)
    {
        bvw.HighlightedSurface = Array.Empty<Renvefen.Core.Pt>();
        bvw.Invalidate();
    }

    // ---- Ankraj ve malzeme eklemeleri ----

    private void Ankraj_Eklendi(object? sender, Renvefen.Core.Anchor ankraj)
    {
        // Numbers are 1-based and follow the count, so with 3 anchors the new one becomes 4.
        ankraj.Number = brf.Anchors.Count + 1;
        brf.Anchors.Add(ankraj);
        brf.IsDirty = true;
        RefreshAnchorList();
        bvw.Invalidate();
        byj.Text = ankraj.Name + ama.apx.zX();
    }

    private void Ankrajlar_Degisti(object? sender, EventArgs e)
    {
        brf.IsDirty = true;
        RefreshAnchorList();
        bvw.Invalidate();
    }

    private void Malzeme_Eklendi(object? sender, SoilLayer malzeme)
    {
        // The same count-plus-one numbering applies to materials, and the new material becomes the
        // selected one.
        malzeme.Number = brf.Materials.Count + 1;
        malzeme.ArgbColor = SonrakiZeminRengi();
        brf.Materials.Add(malzeme);
        brf.SelectedMaterialIndex = brf.Materials.Count - 1;
        ZeminleriYenile();
        BolgeleriYenile();
        byj.Text = U.English ? malzeme.Name + ama.apx.zY() : malzeme.Name + ama.apx.zx();
    }

    /// <summary>
    /// NaN gives the fixed text from ama.apx.ed(); any other value is formatted in the current
    /// culture.
    /// </summary>
    internal static string Elle(double deger, string bicim) =>
        double.IsNaN(deger) ? ama.apx.ed()
            : deger.ToString(bicim, System.Globalization.CultureInfo.CurrentCulture);

    /// <summary>
    /// Groups the default analysis settings, the solver choice and two sensitivity percentages.
    /// </summary>
    public sealed class RenvefenVarsayilanlari
    {
        public AnalysisSettings Settings { get; set; } = new AnalysisSettings();

        public SolverChoice Solver { get; set; }

        public double DuyarlilikMaksPct { get; set; }

        public double DuyarlilikAdimPct { get; set; }
    }
}
