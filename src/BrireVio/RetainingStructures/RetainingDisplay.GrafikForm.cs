/*
 * Builds a window of charts for one retaining wall alternative and its list of analysis results.
 * The combo box lists each result's case name. Picking a case calls DurumSec, which redraws the
 * force chart, the earth pressure chart and, for stone walls, the body profile with that result.
 * The joint or gabion row ratio chart is built once in the constructor and does not change with
 * the case. For reinforced-soil walls, the internal-stability solution is computed once in
 * IcDengeSekmesiKur, and each case change only re-summarises it with a seismic flag taken from
 * whether the case name contains "DEPREM".
 */
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;
/// <summary>
/// Yükleme durumuna göre kuvvet, toprak basıncı, derz/sıra oranı ve toprakarme iç denge grafikleri.
/// </summary>
internal sealed class RetainingGrafikForm:Form
{
    private readonly RetainingWallAlternative _wall;
    private readonly IReadOnlyList<RetainingAnalysisResult> _results;
    /// <summary>
    /// Created only for stone walls and otherwise stays null, which is why DurumSec calls it with a
    /// null-conditional.
    /// </summary>
    private RetainingTasGovdeCizim? _tasGovde;
    private RetainingBasincCizim? _basinc;
    private readonly RetainingModuleSettings _settings;
    private readonly RetainingKuvvetCizim _kuvvet = new RetainingKuvvetCizim{Dock=DockStyle.Fill};
    private readonly ComboBox _cmbDurum=new ComboBox{DropDownStyle=ComboBoxStyle.DropDownList,Width=260};

    public RetainingGrafikForm(RetainingWallAlternative wall, RetainingModuleSettings settings, IReadOnlyList<RetainingAnalysisResult> results)
    { _wall=wall; _results=results;
        _settings=settings;
        Text=wall.Name+" — "+OrtakDil.Sec("Kuvvet Grafikleri","Force Charts"); StartPosition=FormStartPosition.CenterParent; Size=new Size(1220,760); Font=new Font("Segoe UI",9);
        var ust=new Panel{Dock=DockStyle.Top,Height=40,Padding=new Padding(10,8,10,6),BackColor=Ciz.PanelZemin};
        var tablo=new FlowLayoutPanel{Dock=DockStyle.Fill,WrapContents=false};
        tablo.Controls.Add(new Label{Text="Yükleme durumu:",AutoSize=true,Margin=new Padding(0,6,6,0)});
        foreach(var r in results) _cmbDurum.Items.Add(r.CaseName); tablo.Controls.Add(_cmbDurum);
        tablo.Controls.Add(new Label{Text="Oklar bilançodaki terimlerdir; boyları kuvvetle orantılıdır. Sağda p(z) EarthResultant kısmi itkisinin türevidir (ayrı formül yok).",AutoSize=true,ForeColor=Color.Gray,Margin=new Padding(14,8,0,0)});
        ust.Controls.Add(tablo);
        // Sağda toprak basınç dağılımı (mevcut EarthResultant hesabından; ayrı formül yok)
        var basincSag = new Panel { Dock = DockStyle.Right, Width = 390, Padding = new Padding(4) };
        _basinc = new RetainingBasincCizim { Dock = DockStyle.Fill };
        // The first draw uses the first result's seismic flag, or false when there are no results;
        // DurumSec redraws it for the selected case.
        _basinc.Goster(wall, settings, results.Count>0 && results[0].CaseName.Contains("DEPREM"));
        basincSag.Controls.Add(_basinc);
        // Derz taraması: derinliğe göre kayma oranı
        var derz = results.Select(r => r.DerzProfil).FirstOrDefault(p => p != null && p.Count > 1);
        var gabionSira = results.Select(r => r.GabionSiralari).FirstOrDefault(p => p != null && p.Count > 1);
        if (wall.WallType == RetainingWallType.Stone && derz != null)
        {
            var derzGrafik = new RetainingOranCizim { Dock = DockStyle.Bottom, Height = 250 };
            derzGrafik.Goster("Derz taraması", "kayma oranı", derz.Select(d => (d.Z, d.Oran)).ToList(), "", null);
            basincSag.Controls.Add(derzGrafik);
        }
        else if (wall.WallType == RetainingWallType.Gabion && gabionSira != null)
        {
            var gabionGrafik = new RetainingOranCizim { Dock = DockStyle.Bottom, Height = 250 };
            // Each ratio is capped at 99 before plotting, so a very large ratio plots at 99 rather
            // than setting the axis range.
            gabionGrafik.Goster("Sıra arayüzleri", "kayma", gabionSira.Select(g => (g.Kot, Math.Min(g.KaymaOrani, 99d))).ToList(),
                "devrilme", gabionSira.Select(g => (g.Kot, Math.Min(g.DevrilmeOrani, 99d))).ToList());
            basincSag.Controls.Add(gabionGrafik);
        }
        // Taş gövde profili grafiği
        if (wall.WallType == RetainingWallType.Stone)
        {
            _tasGovde = new RetainingTasGovdeCizim { Dock = DockStyle.Bottom, Height = 280 };
            Controls.Add(_tasGovde);
        }
        // Toprakarme duvarda iç denge ayrı bir sekmede gösterilir.
        var icDenge = wall.WallType == RetainingWallType.ReinforcedSoil ? IcDengeSekmesiKur() : null;
        if (icDenge != null)
        {
            var sekme = new TabControl { Dock = DockStyle.Fill };
            var dis = new TabPage(OrtakDil.Sec("Dış denge (kuvvetler)", "External equilibrium (forces)"));
            dis.Controls.Add(_kuvvet);
            dis.Controls.Add(basincSag);
            // WinForms docks controls from the back of the z-order to the front, so the Fill chart
            // must be frontmost to take only the space the right-docked pressure panel leaves.
            _kuvvet.BringToFront();
            sekme.TabPages.Add(dis);
            sekme.TabPages.Add(icDenge);
            Controls.Add(sekme);
            Controls.Add(ust);
            // Brought to front so the tab control fills what remains below the top bar instead of
            // lying under it.
            sekme.BringToFront();
        }
        else
        {
            Controls.Add(_kuvvet); Controls.Add(basincSag); Controls.Add(ust); _kuvvet.BringToFront();
        }
        _cmbDurum.SelectedIndexChanged+=(_,_)=>DurumSec();
        // With an empty result list nothing is selected and the charts keep their initial state.
        if(results.Count>0){_cmbDurum.SelectedIndex=0;DurumSec();}
    }

    private void DurumSec()
    {
        // An index of -1 (no selection) is treated as the first case; the next line stops an empty
        // or out-of-range list.
        int i = Math.Max(0, _cmbDurum.SelectedIndex);
        if(i>=_results.Count) return;
        _kuvvet.Goster(_wall,_results[i]);
        _basinc?.Goster(_wall, _settings, _results[i].CaseName.Contains("DEPREM"));
        _tasGovde?.Goster(_results[i].TasGovdeProfil, _results[i].TasEzilme);
        // The seismic flag is only a substring test on the case name, the same test used for the
        // pressure chart.
        IcDengeGuncelle(_results[i].CaseName.Contains("DEPREM"));
    }

    // ===== TOPRAKARME İÇ DENGE SEKMESİ =====
    private RetainingMseIcSonucu? _mseIc;
    private Label? _icOzet;
    private DataGridView? _icGrid;
    private RetainingMseSiraKuvvetCizim? _icKuvvet;
    /// <summary>
    /// The unit and height are kept so IcDengeGuncelle can redraw the row-force chart without
    /// recomputing them.
    /// </summary>
    private string _icBirim = "t";
    private double _icH = 1.0;

    private TabPage? IcDengeSekmesiKur()
    {
        try
        {
            var ic = RetainingMseIc.Hesapla(_wall, _settings);
            // An unsuccessful result or one with no reinforcement rows gives no tab at all.
            if (!ic.Basarili || ic.Siralar.Count == 0) return null;
            _mseIc = ic;
            // Geosynthetic reinforcement is reported per metre ("t/m"), and every other
            // reinforcement type as a force ("t").
            string birim = _wall.MseDonatiTipi == RetainingMseDonati.Geosentetik ? "t/m" : "t";
            var sekme = new TabPage(OrtakDil.Sec("İç denge (toprakarme)", "Internal stability (reinforced soil)"));
            _icOzet = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(10, 6, 10, 4), Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
            _icGrid = new DataGridView
            {
                Dock = DockStyle.Bottom,
                Height = 230,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false
            };
            // Sütunlar RetainingMseIcOzet.Basliklar ile aynı sırada.
            foreach (var baslik in RetainingMseIcOzet.Basliklar(birim))
                _icGrid.Columns.Add(baslik, baslik);
            var b = RetainingGeometry.WallBounds(_wall);
            // Wall height is the vertical extent of the wall bounds with a floor of 0.5. For
            // example, bounds spanning 0 to 0.3 give 0.5.
            double H2 = Math.Max(0.5, b.MaxY - b.MinY);
            var cizim = new RetainingMseIcCizim { Dock = DockStyle.Fill };
            cizim.Goster(ic, _wall.MseStripLength, H2);
            var seritCizim = new RetainingMseSeritCizim { Dock = DockStyle.Fill };
            seritCizim.Goster(ic, _wall.MseStripLength, H2);
            var seritCizim2 = new RetainingMseSeritCizim2 { Dock = DockStyle.Fill };
            seritCizim2.Goster(ic, _wall.MseStripLength, H2);
            _icBirim = birim;
            _icH = H2;
            _icKuvvet = new RetainingMseSiraKuvvetCizim { Dock = DockStyle.Fill };
            var sekmeTmax = new TabPage(OrtakDil.Sec("Sıra kuvvetleri · Tmax / Ta / Pr", "Row forces · Tmax / Ta / Pr"));
            sekmeTmax.Controls.Add(_icKuvvet);
            var sekmeGerilme = new TabPage(OrtakDil.Sec("Gerilme · oranlar · T(x)", "Stress · ratios · T(x)"));
            var sekmeKatsayi = new TabPage(OrtakDil.Sec("K/Ka · mobilize sürtünme · boylar", "K/Ka · mobilised friction · lengths"));
            sekmeGerilme.Controls.Add(seritCizim);
            sekmeKatsayi.Controls.Add(seritCizim2);
            var altSekme = new TabControl { Dock = DockStyle.Fill };
            altSekme.TabPages.Add(sekmeTmax);
            altSekme.TabPages.Add(sekmeGerilme);
            altSekme.TabPages.Add(sekmeKatsayi);
            // The split container is added before the grid and the label, so the later-added label
            // and grid dock to their edges first and the split fills the rest.
            var bol = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            bol.Panel1.Controls.Add(cizim);
            bol.Panel2.Controls.Add(altSekme);
            sekme.Controls.Add(bol);
            sekme.Controls.Add(_icGrid);
            sekme.Controls.Add(_icOzet);
            // The tab opens with the non-seismic summary until DurumSec passes the selected case's
            // flag.
            IcDengeGuncelle(false);
            return sekme;
        }
        catch
        {
            // After any exception these fields are reset to null, so IcDengeGuncelle returns
            // immediately and the form falls back to the single-page layout.
            _mseIc = null;
            _icOzet = null;
            _icGrid = null;
            _icKuvvet = null;
            return null;
        }
    }

    private void IcDengeGuncelle(bool deprem)
    {
        // This is a no-op for walls that are not reinforced soil or whose internal tab could not
        // be built.
        if (_mseIc == null || _icGrid == null || _icOzet == null) return;
        var o = RetainingMseIcOzet.Hazirla(_mseIc, deprem);
        _icKuvvet?.Goster(o, _icBirim, _icH);
        _icOzet.Text = o.Ozet;
        // The summary text is green when the summary reports everything acceptable and red
        // otherwise.
        _icOzet.ForeColor = o.Tamam ? Color.FromArgb(28, 122, 72) : Color.FromArgb(186, 52, 42);
        // Rows are rebuilt from scratch on each case change.
        _icGrid.Rows.Clear();
        foreach (var m in o.Satirlar)
        {
            // Hücre dizisi RetainingMseIcOzet.Hucreler'den.
            int ix = _icGrid.Rows.Add(RetainingMseIcOzet.Hucreler(m, o.SismikVar));
            var sat = _icGrid.Rows[ix].DefaultCellStyle;
            if (m.Asan) sat.BackColor = Color.FromArgb(255, 232, 230);
            // A critical row is painted amber and bold, which overrides the light red set for
            // exceeding rows when both flags hold.
            if (m.Kritik) { sat.BackColor = Color.FromArgb(255, 236, 179); sat.Font = new Font(_icGrid.Font, FontStyle.Bold); }
        }
        try
        {
            // The grid scrolls so the critical row shows with up to two rows above it. For
            // example, KritikIndeks 5 makes row 3 the first visible row, and index 1 gives 0. Any
            // exception thrown while setting the scroll position is ignored.
            if (o.KritikIndeks >= 0 && o.KritikIndeks < _icGrid.Rows.Count)
                _icGrid.FirstDisplayedScrollingRowIndex = Math.Max(0, o.KritikIndeks - 2);
        }
        catch { }
    }
}
