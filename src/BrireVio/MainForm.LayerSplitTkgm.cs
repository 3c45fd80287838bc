/*
 * Handles three areas of the main window: splitting a borehole soil layer in two, moving parcel
 * data from the embedded parcel query page into the site fields, and preparing project uploads and
 * the embedded Veri Raporu tab. Layer splits start from the split button or a right-click on the
 * soil profile. The right-click records a depth and a layer in _soilProfileMenuDepth and
 * _soilProfileMenuLayer, the menu handlers read them later, and every path ends in SplitLayerAt.
 * Parcel import caches the last parsed page response in _tkgmSonVeri and _tkgmSonGeometri. The
 * transfer handler reads that cache, runs a page script when it is empty, and writes the fields
 * the user confirms through TkgmEkranaYaz.
 */
using System.Data;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Globalization;
using System.IO.Compression;
using System.IO.Pipes;
using System.Text;
using System.Text.Json;
using BrireVio.Models;
using QuadeLin.Ortak;
using QuadeLin.Cizim;
using IksaApp = global::Iksa;
using KazikApp = global::KazikTemelleri;
using VeriRaporuApp = global::VeriRaporu;
using ZemApp = global::ZeminIyilestirme;
using RenvefenApp = global::Renvefen;
namespace BrireVio;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Copies the layers of a borehole into the slope workspace's section and then shows a
        /// summary. It does nothing when no slope workspace exists.
        /// </summary>
        private void TransferSoilsToSlope()
        {
            if (_slopeWorkspace is null)
            {
                return;
            }

            // Uses the borehole open in the editor and falls back to the first borehole in the
            // project.
            var borehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
            if (borehole is null || borehole.Layers.Count == 0)
            {
                QuadeLin.Ortak.Mesaj.Show(this,
                    "Aktarılacak zemin tabakası yok. Önce 'BrireVio' sekmesinde bir sondaj ve tabakalarını giriniz.",
                    "Zemin aktarımı",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return;
            }

            // The slope soils are converted from the shoring transfer data built from the layers,
            // not from the layers directly.
            var zeminler = SlopeBridge.ZeminleriCevir(ShoringBridge.BuildSoilTransfer(borehole.Layers));
            _slopeWorkspace.Kesit.ZeminleriAktar(zeminler);

            // The message joins the transfer summary with groundwater information worked out from
            // the project and the chosen borehole.
            var mesaj = SlopeBridge.AktarimiAnlat(zeminler)
                        + "\n\n"
                        + SlopeBridge.YassBilgisi(YeraltiSuyu.Durum(_project, borehole));
            QuadeLin.Ortak.Mesaj.Show(this, mesaj, "Zemin aktarımı", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnSplitLayerTop_Click(object? sender, EventArgs e)
        {
            // The grid's current row wins over _selectedLayer. The Contains check keeps out layers
            // from another borehole, because SplitLayerAt locates the layer by its index in the
            // current borehole.
            var selected = dgvLayerSummary.CurrentRow?.DataBoundItem as SoilLayer ?? _selectedLayer;
            if (_currentBorehole is null || selected is null || !_currentBorehole.Layers.Contains(selected))
            {
                QuadeLin.Ortak.Mesaj.Show(this, "Bölünecek tabakayı tablodan ya da sondaj logundan seçin.", "Tabakayı Böl",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Suggests the midpoint, e.g. a 2.00–5.00 m layer opens the dialog at 3.50 m.
            AskAndSplitLayer(selected, (selected.TopElevation + selected.BottomElevation) / 2m);
        }

        private void pnlSoilProfile_MouseUp(object? sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            // Menu state is worked out from the click position before the menu opens, so its
            // caption and enabled items match the point that was clicked.
            PrepareSoilProfileMenu(e.Y);
            cmsSoilProfile.Show(pnlSoilProfile, e.Location);
        }

        private void PrepareSoilProfileMenu(int y)
        {
            // -1 marks "no depth"; the handlers test for >= 0 before using the depth.
            _soilProfileMenuDepth = -1m;
            _soilProfileMenuLayer = null;
            if (TryGetSoilProfileDepth(y, out var depth, out var layer))
            {
                // Snaps the clicked depth to the nearest 0.05 m, e.g. 3.437 × 20 = 68.74 → 69 →
                // 3.45.
                _soilProfileMenuDepth = decimal.Round(depth * 20m, MidpointRounding.AwayFromZero) / 20m;
                _soilProfileMenuLayer = layer;
            }
            else if (_selectedLayer is not null && (_currentBorehole?.Layers.Contains(_selectedLayer) ?? false))
            {
                // When the click misses every layer, the selected layer is still offered without a
                // depth, so the caption shows its top–bottom range instead.
                _soilProfileMenuLayer = _selectedLayer;
            }

            var target = _soilProfileMenuLayer;
            mnuSoilProfileDepth.Text = target is null
                ? OrtakDil.Metin("Tabaka yok")
                : _soilProfileMenuDepth >= 0m
                    ? OrtakDil.K("{0} · {1} m", GetLayerDisplayCode(target), _soilProfileMenuDepth.ToString("0.00", CultureInfo.CurrentCulture))
                    : OrtakDil.K("{0} · {1}–{2} m", GetLayerDisplayCode(target), target.TopElevation.ToString("0.00", CultureInfo.CurrentCulture), target.BottomElevation.ToString("0.00", CultureInfo.CurrentCulture));
            // Splitting at the clicked depth needs a depth and a minimum thickness on both sides
            // of it.
            mnuSoilProfileSplitHere.Enabled = target is not null && _soilProfileMenuDepth >= 0m && IsValidLayerSplitDepth(target, _soilProfileMenuDepth);
            // Uses the same 0.20 m thickness limit that AskAndSplitLayer checks before it opens
            // its dialog.
            mnuSoilProfileSplitAsk.Enabled = target is not null && (target.BottomElevation - target.TopElevation) >= .2m;
            mnuSoilProfileEdit.Enabled = target is not null;
        }

        private void mnuSoilProfileSplitHere_Click(object? sender, EventArgs e)
        {
            if (_soilProfileMenuLayer is { } layer && _soilProfileMenuDepth >= 0m)
            {
                SplitLayerAt(layer, _soilProfileMenuDepth);
            }
        }

        private void mnuSoilProfileSplitAsk_Click(object? sender, EventArgs e)
        {
            if (_soilProfileMenuLayer is not { } layer)
            {
                return;
            }

            // Reuses the clicked depth only if it would be a valid split, and otherwise falls back
            // to the layer's midpoint.
            var suggested = _soilProfileMenuDepth >= 0m && IsValidLayerSplitDepth(layer, _soilProfileMenuDepth)
                ? _soilProfileMenuDepth
                : (layer.TopElevation + layer.BottomElevation) / 2m;
            AskAndSplitLayer(layer, suggested);
        }

        private void mnuSoilProfileEdit_Click(object? sender, EventArgs e)
        {
            if (_soilProfileMenuLayer is not { } layer)
            {
                return;
            }

            // Selecting first sets _selectedLayer and loads the layer's parameters before the
            // editor opens.
            SelectLayerInSummary(layer);
            OpenLayerEditor(true);
        }

        /// <summary>
        /// Both resulting pieces must be at least LayerSplitMinimumThickness thick. For a 2.00–5.00
        /// m layer the valid depths run from 2.00 + minimum to 5.00 − minimum, both ends included.
        /// </summary>
        private static bool IsValidLayerSplitDepth(SoilLayer layer, decimal depth)
            => depth - layer.TopElevation >= LayerSplitMinimumThickness
               && layer.BottomElevation - depth >= LayerSplitMinimumThickness;

        private void AskAndSplitLayer(SoilLayer layer, decimal suggestedDepth)
        {
            // Rejects thin layers before the dialog opens, since they would leave no valid depth
            // to choose.
            if (layer.BottomElevation - layer.TopElevation < .20m)
            {
                QuadeLin.Ortak.Mesaj.Show(this, OrtakDil.K("Bu tabaka bölünemeyecek kadar ince ({0}–{1} m). Her parça en az {2} m olmalıdır.",
                        layer.TopElevation.ToString("0.00", CultureInfo.CurrentCulture),
                        layer.BottomElevation.ToString("0.00", CultureInfo.CurrentCulture),
                        LayerSplitMinimumThickness.ToString("0.00", CultureInfo.CurrentCulture)),
                    "Tabakayı Böl", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The dialog receives the layer's bounds, the minimum piece thickness and the
            // suggested depth, and returns the chosen depth in SplitDepth.
            using var form = new LayerSplitForm(layer.TopElevation, layer.BottomElevation, LayerSplitMinimumThickness, suggestedDepth, GetLayerDisplayCode(layer), layer.Description);
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // The chosen depth is checked again inside SplitLayerAt, so an out-of-range value from
            // the dialog is reported there and not applied.
            SplitLayerAt(layer, form.SplitDepth);
        }

        /// <summary>
        /// Returns false without changes when there is no current borehole, when the layer is not
        /// in it, or when the depth is invalid after rounding.
        /// </summary>
        private bool SplitLayerAt(SoilLayer layer, decimal depth)
        {
            if (_currentBorehole is null)
            {
                return false;
            }

            var index = _currentBorehole.Layers.IndexOf(layer);
            if (index < 0)
            {
                return false;
            }

            // Rounds to centimetres before validating, so the stored boundary is the value that
            // was checked and displayed, e.g. 3.456 → 3.46.
            depth = decimal.Round(depth, 2, MidpointRounding.AwayFromZero);
            if (!IsValidLayerSplitDepth(layer, depth))
            {
                QuadeLin.Ortak.Mesaj.Show(this,
                    OrtakDil.K("Bölme derinliği {0} m ile {1} m arasında olmalı (her parça en az {2} m).",
                        (layer.TopElevation + LayerSplitMinimumThickness).ToString("0.00", CultureInfo.CurrentCulture),
                        (layer.BottomElevation - LayerSplitMinimumThickness).ToString("0.00", CultureInfo.CurrentCulture),
                        LayerSplitMinimumThickness.ToString("0.00", CultureInfo.CurrentCulture)),
                    "Tabakayı Böl", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Clones before the bottom is changed, so the lower piece inherits every property and
            // the original bottom. For a 2.00–5.00 m layer split at 3.50, the original object
            // becomes 2.00–3.50 and the clone 3.50–5.00.
            var lower = layer.Clone();
            layer.BottomElevation = depth;
            lower.TopElevation = depth;
            // The lower piece goes directly below the original in the list, and then the whole
            // list is passed to SoilLayerRules.NormalizeContinuous.
            _currentBorehole.Layers.Insert(index + 1, lower);
            SoilLayerRules.NormalizeContinuous(_currentBorehole.Layers);
            // The new lower piece becomes the selection.
            _selectedLayer = lower;
            _dirty = true;
            // Inputs are refreshed without recalculation and the analyses are only marked stale,
            // so results stay out of date until the user recalculates.
            RefreshLayerInputsWithoutRecalculation();
            MarkCurrentAnalysisStale("Tabaka bölündü");
            UpdateWindowTitle();
            statusProject.Text = OrtakDil.K("Tabaka {0} m'de ikiye bölündü — HESAPLARI GÜNCELLE ile analizleri yeniden üretin.", depth.ToString("0.00", CultureInfo.CurrentCulture));
            return true;
        }

        /// <summary>
        /// Converts a pixel row on the profile panel into a depth. The plot begins 55 px from the
        /// top and is the client height minus 78 px tall, but never less than 120 px.
        /// </summary>
        private bool TryGetSoilProfileDepth(int y, out decimal depth, out SoilLayer? layer)
        {
            depth = 0m;
            layer = null;
            if (_currentBorehole is null || _currentBorehole.Layers.Count == 0 || y < 55)
            {
                return false;
            }

            // Layers are sorted by top, so a depth lying on a shared boundary matches the deeper
            // layer, because tops are inclusive and bottoms exclusive.
            var layers = _currentBorehole.Layers.OrderBy(item => item.TopElevation).ToList();
            var min = layers.Min(item => item.TopElevation);
            var max = layers.Max(item => item.BottomElevation);
            // The depth span is at least 1 m, so a zero-thickness profile does not divide by zero
            // and does not collapse the scale.
            var total = Math.Max(1m, max - min);
            var plotHeight = Math.Max(120, pnlSoilProfile.ClientSize.Height - 78);
            if (y > 55 + plotHeight)
            {
                return false;
            }

            // Linear mapping, e.g. layers 0–10 m with a client height of 378 px give plotHeight
            // 300, and y = 205 gives 0 + 150/300 × 10 = 5.00 m.
            var candidateDepth = min + ((decimal)(y - 55) / plotHeight) * total;
            layer = layers.FirstOrDefault(item => candidateDepth >= item.TopElevation && candidateDepth < item.BottomElevation);
            depth = candidateDepth;
            // Returns false when the depth falls in a gap or exactly at the deepest bottom, but
            // depth still holds the computed value in that case.
            return layer is not null;
        }

        private void SelectLayerInSummary(SoilLayer layer)
        {
            foreach (DataGridViewRow row in dgvLayerSummary.Rows)
            {
                // Matches by reference, because different layer objects can hold equal values.
                if (ReferenceEquals(row.DataBoundItem, layer))
                {
                    dgvLayerSummary.ClearSelection();
                    row.Selected = true;
                    dgvLayerSummary.CurrentCell = row.Cells[0];
                    break;
                }
            }

            // The layer becomes selected and its parameters are loaded even when no grid row is
            // bound to it. The profile is redrawn to show the new selection.
            _selectedLayer = layer;
            LoadSelectedLayerParameters(layer);
            pnlSoilProfile.Invalidate();
        }

#region TKGM — arsa sorgu ve otomatik aktarım

/// <summary>
/// Connects the parcel query control's response and transfer events, and starts with the transfer
/// action disabled and a prompt to query a parcel first.
/// </summary>
private void TkgmBaglantilariniKur()
        {
            try
            {
                if (tkgmParselSorgu is null)
                {
                    return;
                }

                tkgmParselSorgu.KaynakCevabiAlindi += TkgmKaynakCevabiAlindi;
                tkgmParselSorgu.AktarIstendi += TkgmAktarIstendi;
                tkgmParselSorgu.AktarDurumu(false,
                    OrtakDil.Sec("Önce bir parsel sorgulayın (kutulardan ya da haritaya tıklayarak).",
                                 "Query a parcel first (from the boxes or by clicking the map)."));
            }
            catch (Exception)
            {
                // Tarayıcı kesiti kuramadıysa sorgu kutuları kendi başına çalışır.
            }
        }

        /// <summary>Sayfa parsel sorgusunun cevabını aldığında verisini otomatik okur.</summary>
        private void TkgmKaynakCevabiAlindi(string url, string govdeMetni)
        {
            try
            {
                if (InvokeRequired)
                {
                    // The response can arrive off the UI thread, so the same call is re-posted to
                    // the UI thread and this invocation ends.
                    BeginInvoke(new Action(() => TkgmKaynakCevabiAlindi(url, govdeMetni)));
                    return;
                }

                // A response that does not parse as parcel data is ignored, and the previously
                // cached parcel stays in place.
                if (!Tkgm.TkgmParselVerisi.Dene(url, govdeMetni, out var veri, out _))
                {
                    return;
                }

                _tkgmSonVeri = veri;
                // Geometry is computed only when the response carries polygons. The cached pair is
                // what the transfer handler uses later.
                _tkgmSonGeometri = veri.GeometriVar ? Tkgm.TkgmParselGeometri.Hesapla(veri.Poligonlar, veri.AlanM2) : null;
                // Enables the transfer action now that data is cached.
                tkgmParselSorgu.AktarDurumu(true, Tkgm.TkgmArsaAktarim.HazirMetni(veri));
                statusProject.Text = OrtakDil.K("TKGM: {0} okundu", veri.Ozet);
            }
            catch (Exception)
            {
                // Otomatik okuma sessiz kalır; elle giriş her zaman yedek.
            }
        }

        /// <summary>"Arsa bilgilerine aktar": veri henüz yoksa sayfadan oku, varsa onay ekranından geçirip doldur.</summary>
        private async void TkgmAktarIstendi(object? sender, EventArgs e)
        {
            try
            {
                // Starts from the data cached by the response handler.
                var veri = _tkgmSonVeri;
                var geometri = _tkgmSonGeometri;

                // Only with nothing cached does it fall back to reading the visible page with a
                // script.
                if (veri is null)
                {
                    string? betikSonucu = null;
                    try
                    {
                        // The script scans the page three ways: table rows where a label cell is
                        // followed by a value cell, dt/dd pairs, and small visible elements
                        // holding "Label: value" or a label followed by a sibling. For each key
                        // the first value found wins. Labels over 40 characters and values over
                        // 200 are skipped. The result is JSON with _kaynak and _url added, or a
                        // _hata field when the script throws.
                        betikSonucu = await tkgmParselSorgu.BetikCalistirAsync(
                        @"
(function () {
  try {
    var hedefler = [
      ['il',      /^(il|ili|il ad[ıi]|province|city)$/i],
      ['ilce',    /^(il[çc]e|il[çc]esi|il[çc]e ad[ıi]|district)$/i],
      ['mahalle', /^(mahalle|mahallesi|mahalle ?\/ ?k[öo]y|k[öo]y|mahalle ad[ıi]|neighbou?rhood)$/i],
      ['pafta',   /^(pafta|pafta no|paftas[ıi]|sheet)$/i],
      ['ada',     /^(ada|ada no|adas[ıi]|block)$/i],
      ['parsel',  /^(parsel|parsel no|parseli|parcel)$/i],
      ['alan',    /^(alan|alan ?\(?m²?\)?|y[üu]z[öo]l[çc][üu]m[üu]|area)$/i],
      ['nitelik', /^(nitelik|nitelii|vasf[ıi]|cinsi|quality)$/i],
      ['mevkii',  /^(mevkii|mevki|location)$/i],
      ['zeminId', /^(zemin ?id|zemin ?no|zemin ?kimli[ğg]i)$/i],
      ['durum',   /^(durum|status)$/i]
    ];
    var sonuc = {};
    function temiz(s) { return (s || '').replace(/\s+/g, ' ').replace(/[\u00A0]/g, ' ').trim(); }
    function etiketBul(t) {
      t = temiz(t).replace(/[:：]\s*$/, '').trim();
      if (!t || t.length > 40) return null;
      for (var i = 0; i < hedefler.length; i++) if (hedefler[i][1].test(t)) return hedefler[i][0];
      return null;
    }
    function koy(a, d) { d = temiz(d); if (a && d && d.length <= 200 && !(a in sonuc)) sonuc[a] = d; }
    function metin(el) { return el ? temiz(el.innerText || el.textContent) : ''; }
    function gorunur(el) { try { var r = el.getBoundingClientRect(); return r.width > 0 && r.height > 0; } catch (e) { return true; } }
    var kok = document.body; if (!kok) return '{}';

    // 1) Tablo: th/td çiftleri (aynı satırda etiket → sonraki hücre)
    var satirlar = kok.querySelectorAll('tr');
    for (var r = 0; r < satirlar.length; r++) {
      var h = satirlar[r].children;
      for (var c = 0; c + 1 < h.length; c++) { var a = etiketBul(metin(h[c])); if (a) koy(a, metin(h[c + 1])); }
    }
    // 2) dt/dd
    var dts = kok.querySelectorAll('dt');
    for (var i = 0; i < dts.length; i++) { var a2 = etiketBul(metin(dts[i])); var dd = dts[i].nextElementSibling; if (a2 && dd) koy(a2, metin(dd)); }
    // 3) Küçük öğeler: 'Etiket: değer' satır içi veya etiket → sonraki kardeş
    var adaylar = kok.querySelectorAll('label, span, div, p, li, b, strong, td, th, dt, h1, h2, h3, h4, h5, h6, small');
    for (var j = 0; j < adaylar.length; j++) {
      var el = adaylar[j];
      if (el.children.length > 3) continue;
      var t = metin(el);
      if (!t || t.length > 120 || !gorunur(el)) continue;
      var m = t.match(/^([^:：]{1,40})[:：]\s*(.+)$/);
      if (m) { var a3 = etiketBul(m[1]); if (a3) { koy(a3, m[2]); continue; } }
      var a4 = etiketBul(t);
      if (a4) {
        var kardes = el.nextElementSibling;
        if (kardes && metin(kardes)) { var kt = metin(kardes); if (!etiketBul(kt)) koy(a4, kt); }
        else if (el.parentElement && el.parentElement.children.length === 2) {
          var p = el.parentElement.children[0] === el ? el.parentElement.children[1] : el.parentElement.children[0];
          var pt = metin(p); if (pt && !etiketBul(pt)) koy(a4, pt);
        }
      }
    }
    sonuc._kaynak = 'dom';
    sonuc._url = location.href;
    return JSON.stringify(sonuc);
  } catch (e) { return JSON.stringify({ _hata: String(e) }); }
})();");
                    }
                    catch (Exception)
                    {
                    }

                    // A failed script leaves betikSonucu null, and it is up to TkgmDomBetigi.Cevir
                    // whether that yields data.
                    if (Tkgm.TkgmDomBetigi.Cevir(betikSonucu, out var domVeri, out _))
                    {
                        veri = domVeri;
                        geometri = null; // sayfa betiğinde geometri yok.
                    }
                }

                if (veri is null)
                {
                    QuadeLin.Ortak.Mesaj.Show(this,
                        "Parsel verisi okunamadı. Sayfada bir parsel sorgulayıp sonucun görünmesini bekleyin; olmazsa değerleri elle girin.",
                        "TKGM aktarımı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Builds the proposed field changes by comparing the current site record with the
                // parcel data.
                var oneriler = Tkgm.TkgmArsaAktarim.Oner(_project.Site, veri, geometri, CultureInfo.CurrentCulture);
                if (oneriler.Count == 0)
                {
                    QuadeLin.Ortak.Mesaj.Show(this,
                        "Aktarılacak alan bulunamadı (cevapta il/ilçe/ada/parsel/alan yok).",
                        "TKGM aktarımı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The confirmation form lists geometry warnings first and then the notes carried
                // by the parcel data.
                var hatirlatmalar = new List<string>();
                if (geometri is not null)
                {
                    hatirlatmalar.AddRange(geometri.Uyarilar);
                }

                hatirlatmalar.AddRange(veri.Notlar);

                using var onay = new Tkgm.TkgmAktarOnayForm(oneriler, veri.Ozet, hatirlatmalar);
                if (onay.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Applies only the entries ticked in the confirmation form, writing each one to
                // its text box through TkgmEkranaYaz. The project is marked dirty only when at
                // least one field changed.
                var uygulanan = Tkgm.TkgmArsaAktarim.Uygula(_project.Site, onay.Secilenler, TkgmEkranaYaz, CultureInfo.CurrentCulture);
                if (uygulanan > 0)
                {
                    _dirty = true;
                    statusProject.Text = OrtakDil.K("TKGM: {0} alan arsa bilgilerine aktarıldı ({1})", uygulanan, veri.Ozet);
                }
            }
            catch (Exception ex)
            {
                QuadeLin.Ortak.Mesaj.Show(this, "TKGM aktarımı sırasında hata: " + ex.Message, "TKGM aktarımı",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void TkgmEkranaYaz(string anahtar, string yeni)
        {
            // Maps a site field key to its text box. A key not listed is ignored.
            switch (anahtar)
            {
                case "City": txtCity.Text = yeni; break;
                case "District": txtDistrict.Text = yeni; break;
                case "Neighborhood": txtNeighborhood.Text = yeni; break;
                case "Sheet": txtSheet.Text = yeni; break;
                case "Block": txtBlock.Text = yeni; break;
                case "Parcel": txtParcel.Text = yeni; break;
                case "Area": txtArea.Text = yeni; break;
                case "ParcelShortEdge": txtParcelShortEdge.Text = yeni; break;
                case "ParcelLongEdge": txtParcelLongEdge.Text = yeni; break;
                case "Latitude": txtLatitude.Text = yeni; break;
                case "Longitude": txtLongitude.Text = yeni; break;
            }
        }

#endregion

#region Veri Raporu projesi modülü

/// <summary>
/// Returns null when city, district, block or parcel is blank, or when a coordinate does not parse.
/// Sheet and neighbourhood are not required, and the text values are returned untrimmed.
/// </summary>
private (string il, string ilce, string ada, string parsel, double lat, double lon)? ProjeKunyesi()
        {
            if (string.IsNullOrWhiteSpace(txtCity.Text) ||
                string.IsNullOrWhiteSpace(txtDistrict.Text) ||
                string.IsNullOrWhiteSpace(txtBlock.Text) ||
                string.IsNullOrWhiteSpace(txtParcel.Text))
            {
                return null;
            }

            // A comma is turned into a dot and parsed with the invariant culture, so "39,9208" and
            // "39.9208" both give 39.9208.
            if (!double.TryParse(txtLatitude.Text.Trim().Replace(',', '.'),
                    System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat))
            {
                return null;
            }

            if (!double.TryParse(txtLongitude.Text.Trim().Replace(',', '.'),
                    System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lon))
            {
                return null;
            }

            return (txtCity.Text, txtDistrict.Text, txtBlock.Text, txtParcel.Text, lat, lon);
        }

        /// <summary>Dosya adında geçersiz olan karakterleri boşlukla değiştirir.</summary>
        private static string AdTemizle(string s)
        {
            // Besides the invalid file-name characters, '&' is replaced too, because UzakAdUret
            // uses "&&" to separate the fields.
            var gecersiz = new HashSet<char>(Path.GetInvalidFileNameChars()) { '&', '/', '\\' };
            var sb = new System.Text.StringBuilder(s.Length);
            var kirpilmis = s.Trim();
            for (var i = 0; i < kirpilmis.Length; i++)
            {
                var c = kirpilmis[i];
                sb.Append(gecersiz.Contains(c) ? ' ' : c);
            }

            // Trimmed again because characters replaced at either end become spaces, e.g. "Ada/12"
            // → "Ada 12".
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Builds the upload name from the site fields. When the fields are incomplete it shows a
        /// warning and returns null.
        /// </summary>
        private string? UzakAdUret()
        {
            var k = ProjeKunyesi();
            if (k is null)
            {
                System.Windows.Forms.MessageBox.Show(OrtakDil.Metin("İl, ilçe, ada, parsel veya koordinat bilgisi eksik. Bu proje buluta yüklenmeyecek."),
                    OrtakDil.Metin("Buluta yüklenemedi"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // The tr-TR culture prints a comma as the decimal separator, with up to four decimals.
            // For example Ankara, Çankaya, block 123, parcel 4, 39.92077, 32.85411 give
            // "Ankara&&Çankaya&&123&&4&&39,9208&&32,8541.geos".
            var ci = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");
            return string.Join("&&", new[] { AdTemizle(k.Value.il), AdTemizle(k.Value.ilce),
                AdTemizle(k.Value.ada), AdTemizle(k.Value.parsel), k.Value.lat.ToString("0.####", ci),
                k.Value.lon.ToString("0.####", ci) }) + ".geos";
        }

        public async Task<bool> ProjeyiYukleAsync(string kayitYolu)
        {
            // Returns false without uploading when no name can be built, when there is no _lisans
            // object, or when the saved file does not exist. Only the first case shows a message.
            var ad = UzakAdUret();
            if (ad is null || _lisans is null || !File.Exists(kayitYolu))
            {
                return false;
            }

            // Uploads the saved file under the generated name and shows the returned Ok, Code and
            // Message.
            var cevap = await _lisans.UploadFileAsync(kayitYolu, ad);
            System.Windows.Forms.MessageBox.Show($"Ok={cevap.Ok} | Code={cevap.Code} | {cevap.Message}\nYol: example_bckt/{_lisans.Info.BucketId}{ad}");
            return cevap.Ok;
        }

        /// <summary>
        /// Runs the same checks and upload as ProjeyiYukleAsync, but starts the upload on the
        /// thread pool and blocks until it finishes. It returns only the Ok flag and shows no
        /// result message.
        /// </summary>
        public bool ProjeyiYukleBekle(string kayitYolu)
        {
            var ad = UzakAdUret();
            if (ad is null || _lisans is null || !File.Exists(kayitYolu))
            {
                return false;
            }
            return Task.Run(() => _lisans.UploadFileAsync(kayitYolu, ad)).GetAwaiter().GetResult().Ok;
        }

        /// <summary>Veri Raporu modülünü kendi sekmesine gömülü olarak yükler.</summary>
        private void InitializeVeriRaporuModule()
        {
            // Disposes any earlier module and empties the tab, so calling this again rebuilds the
            // module from scratch.
            _veriRaporuModul?.Dispose();
            _veriRaporuModul = null;
            tabVeriRaporu.Controls.Clear();

            VeriRaporu.Ui.MainForm modul;
            try
            {
                // The module is given BuildVeriRaporuTransfer as a callback and calls it itself
                // when it needs data.
                modul = VeriRaporu.Ui.MainForm.GomuluOlarakOlustur(BuildVeriRaporuTransfer);
            }
            catch (Exception ex)
            {
                // When creation fails, the tab shows the error text, and the rest of the window
                // keeps working.
                var hata = new Label
                {
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Font = new Font("Segoe UI", 10f),
                    ForeColor = Color.FromArgb(150, 40, 40),
                    Text = "Veri Raporu modülü açılamadı." + Environment.NewLine + Environment.NewLine +
                           ex.GetType().Name + ": " + ex.Message + Environment.NewLine + Environment.NewLine +
                           "Programın geri kalanı normal çalışmaya devam eder."
                };
                tabVeriRaporu.Controls.Add(hata);
                return;
            }

            // Turns the module form into a borderless child control so it can be docked inside the
            // tab.
            modul.TopLevel = false;
            modul.FormBorderStyle = FormBorderStyle.None;
            modul.Dock = DockStyle.Fill;
            modul.ControlBox = false;
            modul.ShowInTaskbar = false;

            try
            {
                // Loads the module state saved in the project. If loading fails the module stays
                // empty, and the user is warned that saving will overwrite the stored data.
                modul.ProjeyiMetindenOku(_project.VeriRaporuModuleJson);
            }
            catch (Exception ex)
            {
                QuadeLin.Ortak.Mesaj.Show(this,
                    "Kayıttaki veri raporu verisi okunamadı; modül BOŞ olarak açıldı." + Environment.NewLine + Environment.NewLine +
                    ex.Message + Environment.NewLine + Environment.NewLine +
                    "Bu projeyi KAYDEDERSENİZ eski veri raporu verisi kaybolur.",
                    "Veri Raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Module changes mark the project dirty, except while _loading is set, so filling the
            // module during a project load does not count as an edit.
            modul.ModulDegisti += (_, _) =>
            {
                if (_loading)
                {
                    return;
                }

                _dirty = true;
                UpdateWindowTitle();
            };

            // The reference is kept so the next call can dispose this instance.
            _veriRaporuModul = modul;
            tabVeriRaporu.Controls.Add(modul);
            modul.Show();
        }

#endregion
    }
