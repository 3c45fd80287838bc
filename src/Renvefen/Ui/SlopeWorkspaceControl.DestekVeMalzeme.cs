/*
 * Handles material, support and facing-line edits for the slope workspace, plus the segment
 * right-click menu that leads to most of them. Each handler checks its list index against brf,
 * changes the model (often a copy that replaces the original only after a dialog returns OK), sets
 * IsDirty, then refreshes the lists or view and writes a status message to byj. The brh flag is
 * raised while a list is rebuilt so that selection handlers which check it skip the events caused
 * by the rebuild. Undo snapshots are pushed before the batch changes they cover, and only after
 * any cancellable dialog has been accepted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using A;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui
{
    public sealed partial class SlopeWorkspaceControl : UserControl
    {
        /// <summary>Seçili bölgelere bu malzemeyi ata.</summary>
        private void AssignMaterialToRegions(System.Collections.Generic.List<Renvefen.Core.Region> regions, Renvefen.Core.SoilLayer material, int materialIndex)
        {
            // Stays 0 for non-weight materials, so assigning one of them also clears any surcharge
            // the regions held before.
            double surcharge = 0;
            // A weight-kind material makes the regions fill; every other kind makes them soil.
            var kind = material.Kind == MaterialKind.Agirlik ? RegionKind.Dolgu : RegionKind.Zemin;
            if (material.Kind == MaterialKind.Agirlik)
            {
                // Reads regions[0], so a weight-kind assignment needs at least one region. The
                // dialog starts at that region's surcharge if it is positive, otherwise at 100;
                // for example, a first region with 0 opens the dialog at 100.
                double initialPressure = regions[0].SurchargePressure > 0 ? regions[0].SurchargePressure : 100.0;
                using var dlg = new SurchargeDialog(string.Join(", ", regions.Select(r => r.Label)), initialPressure);
                // Cancelling returns before the undo push, so neither the regions nor the undo
                // history change.
                if (dlg.ShowDialog() != DialogResult.OK) return;
                surcharge = dlg.Pressure;
            }

            // The snapshot is taken once before the loop, so the whole batch reverts as a single
            // undo step.
            brf.PushUndo(U.Pick("Bölgeye malzeme atama", "Assign material to regions"));
            foreach (Renvefen.Core.Region region in regions)
            {
                // Every region in the list gets the same kind, material index and surcharge,
                // whatever it held before.
                region.Kind = kind;
                region.MaterialIndex = materialIndex;
                region.SurchargePressure = surcharge;
            }

            // The model is marked dirty before the refresh so the region list is rebuilt from the
            // updated values.
            brf.IsDirty = true;
            BolgeleriYenile();
            byj.Text = string.Format(U.English ? "{0} region(s) assigned to '{1}'." : "{0} bölgeye '{1}' malzemesi atandı.", regions.Count, material.Name);
        }

        /// <summary>Geometri görünümünde doğru için sağ tık menüsü.</summary>
        private void OnSegmentContextMenu(object sender, (int Index, int ScreenX, int ScreenY) e)
        {
            // Stale or negative indices from the view are ignored, and no menu is shown.
            if (e.Index < 0 || e.Index >= brf.Segments.Count) return;
            var segment = brf.Segments[e.Index];
            // A fresh menu is built on every right-click, so checked states and add/remove items
            // reflect the segment as it is now.
            var menu = new ContextMenuStrip();
            // A disabled header shows the endpoints and length with up to two decimals; both
            // branches use the same format string.
            menu.Items.Add(new ToolStripLabel(U.English
                ? string.Format("({0:0.##}, {1:0.##}) → ({2:0.##}, {3:0.##})    L = {4:0.##} m", segment.X1, segment.Y1, segment.X2, segment.Y2, segment.Length)
                : string.Format("({0:0.##}, {1:0.##}) → ({2:0.##}, {3:0.##})    L = {4:0.##} m", segment.X1, segment.Y1, segment.X2, segment.Y2, segment.Length))
                       { Enabled = false });
            menu.Items.Add(new ToolStripSeparator());

            var focusItem = new ToolStripMenuItem(U.Pick("Bu doğruyu boyuna açılacak destek noktası olarak işaretle", "Mark this segment as an anchored node for the supports"));
            // Only stores the index as focused and refreshes the regions; nothing else in the
            // model changes here.
            focusItem.Click += delegate { brf.FocusedSegmentIndex = e.Index; BolgeleriYenile(); };
            menu.Items.Add(focusItem);
            var faceItem = new ToolStripMenuItem(U.Pick("Bu doğrudan yüz oluştur (yamaç ↔ üzeri boş)", "Create a face from this segment (slope ↔ open space above)"));
            faceItem.Click += delegate
            {
                // A negative return means no face was created; otherwise the index is used to read
                // the new surface's offset for the status text.
                int faceIndex = brf.SeciliYuzOlustur(e.Index);
                // The face number is shown one-based, so face index 0 reads as "Face 1".
                byj.Text = faceIndex >= 0 ? U.Pick($"Yüz {faceIndex + 1}: bu doğrudan yamacın tersine {brf.Surfaces[faceIndex].Offset:0.##} m ittirildi.", $"Face {faceIndex + 1}: advanced {brf.Surfaces[faceIndex].Offset:0.##} m opposite to the slope from this segment.") : U.Pick("Yüz oluşturulamadı (doğru yokluyor?)", "Could not create a face (does the segment intersect?)");
            };
            menu.Items.Add(faceItem);
            menu.Items.Add(new ToolStripSeparator());
            // The tick mirrors the segment's current role at the moment the menu opens.
            var rightSlopeItem = new ToolStripMenuItem(U.Pick("Etkin doğruyu SAĞ yamaç olarak seç", "Set the active line as the RIGHT slope"))
            { Checked = segment.Role == SegmentRole.RightSlope };
            // The role is set through an array, here holding one index, and the item text is
            // passed along with it.
            rightSlopeItem.Click += delegate { brf.SetRole(new[] { e.Index }, SegmentRole.RightSlope, rightSlopeItem.Text); BolgeleriYenile(); };
            menu.Items.Add(rightSlopeItem);
            var leftSlopeItem = new ToolStripMenuItem(U.Pick("Etkin doğruyu SOL yamaç olarak seç", "Set the active line as the LEFT slope"))
            { Checked = segment.Role == SegmentRole.LeftSlope };
            leftSlopeItem.Click += delegate { brf.SetRole(new[] { e.Index }, SegmentRole.LeftSlope, leftSlopeItem.Text); BolgeleriYenile(); };
            menu.Items.Add(leftSlopeItem);
            menu.Items.Add(new ToolStripSeparator());
            // Builds one menu item for each support kind, each opening the support dialog
            // pre-filled from this segment.
            foreach (var entry in new[]
                     {
                         (U.Pick("Etkin doğruya ankraj ekle", "Add an anchor to the active line"), SupportKind.Anchor),
                         (U.Pick("Etkin doğruya jet grout ekle", "Add a jet grout to the active line"), SupportKind.JetGrout),
                         (U.Pick("Etkin doğruya kazık ekle", "Add a pile to the active line"), SupportKind.Pile)
                     })
            {
                // The index is copied into a local that the click handler captures.
                int lineIndex = e.Index;
                var supportItem = new ToolStripMenuItem(entry.Item1);
                supportItem.Click += delegate { AddSupportOnSegment(lineIndex, entry.Item2); };
                menu.Items.Add(supportItem);
            }
            menu.Items.Add(new ToolStripSeparator());

            // The segment counts as a facing line when any existing facing line matches its
            // endpoints under Ayni. This decides whether the menu offers add or remove.
            bool isFacingLine = brf.Kaplama.Cizgiler.Any(l => l.Ayni(segment.X1, segment.Y1, segment.X2, segment.Y2));
            int facingIndex = e.Index;
            if (!isFacingLine)
            {
                var addFacingItem = new ToolStripMenuItem(U.Pick("Etkin doğruyu kaplama çizgisi olarak ekle (RENVEFEN)", "Add the active line as a RENVEFEN facing line"));
                addFacingItem.Click += delegate { AddFacingLine(facingIndex); };
                menu.Items.Add(addFacingItem);
            }
            else
            {
                var removeFacingItem = new ToolStripMenuItem(U.Pick("Bu doğruyu kaplama çizgilerinden çıkar", "Remove this segment from the facing lines"));
                removeFacingItem.Click += delegate { RemoveFacingLine(facingIndex); };
                menu.Items.Add(removeFacingItem);
            }

            // Opens the menu over bvw at the coordinates carried by the event.
            menu.Show(bvw, e.ScreenX, e.ScreenY);
        }

        /// <summary>
        /// RENVEFEN kaplama çizgisi olarak ekleme: etkin doğrunun tam üstüne
        /// otomatik, SÜREKLİ bir çizgi yazar.
        /// </summary>
        private void AddFacingLine(int segmentIndex)
        {
            // Invalid indices return before any dialog or change.
            if (segmentIndex < 0 || segmentIndex >= brf.Segments.Count) return;
            var segment = brf.Segments[segmentIndex];
            // Absolute differences keep the angle between 0° and 90° whatever the drawing
            // direction; for example, (0,0)→(4,3) and (4,3)→(0,0) both give about 36.9°.
            double dx = Math.Abs(segment.X2 - segment.X1), dy = Math.Abs(segment.Y2 - segment.Y1);
            double angle = Math.Atan2(dy, dx) * 180.0 / Math.PI;
            // Lines flatter than RenvefenYuzuMinEgimDerece need the user's confirmation. Declining
            // leaves the facing unchanged.
            if (angle < brf.Kaplama.RenvefenYuzuMinEgimDerece)
            {
                // The extra horizontal-line sentence is added only when dy is below 1e-9.
                string message = U.Pick($"Seçilen doğru yataya {angle:0.#}° eğimli. " + (dy < 1e-9 ? "Yatay doğru tespit edildi. " : string.Empty) + "RADI kayma mekanizması çizgi yüzeyi üretir; yine de eklensin mi?",
                                        $"Selected line is {angle:0.#}° from horizontal. " + (dy < 1e-9 ? "Horizontal line detected. " : string.Empty) + "The RADI failure mechanism produces a line surface; add it anyway?");
                if (MessageBox.Show(FindForm(), message, U.Pick("RENVEFEN kaplama çizgisi açı kontrolü", "RENVEFEN facing-line angle check"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            }
            // The dialog edits a copy with Etkin set to true, so cancelling leaves brf.Kaplama
            // exactly as it was, including its enabled state.
            var kap = brf.Kaplama.Kopya();
            kap.Etkin = true;
            using var dlg = new RenvefenKaplamaDialog(kap);
            if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;
            var yeni = dlg.Sonuc;
            // The segment is appended only if the dialog result does not already hold a matching
            // line, which avoids duplicate facing lines.
            if (!yeni.Cizgiler.Any(l => l.Ayni(segment.X1, segment.Y1, segment.X2, segment.Y2)))
                yeni.Cizgiler.Add(new RenvefenKaplamaCizgisi { X1 = segment.X1, Y1 = segment.Y1, X2 = segment.X2, Y2 = segment.Y2 });
            // The edited copy replaces the model's facing only after OK.
            brf.Kaplama = yeni;
            brf.IsDirty = true;
            // Any shown result scene no longer matches the edited facing, so it is cleared before
            // the redraw.
            bvw.ResultScene = null;
            bvw.Invalidate();
            var mdl = brf.BuildModel(out _);
            // True when no model could be built or when the facing yields at least one face part;
            // this choice decides which of the two status messages appears.
            bool kurulum = mdl == null || RenvefenKaplama.YuzParcalari(mdl, yeni).Count > 0;
            byj.Text = kurulum ? U.Pick("Analiz için RENVEFEN kaplama [yüz bazlı] (etkin) — Hesaplayı burada da derleyebilirsiniz", "Analysis: RENVEFEN facing [face-based] (active) — you can also build the results here")
                                                   : U.Pick("Kaplama çizgisi eklendi, yüz başına bir SEVK yayı ekleyin (model kurulmadı)", "Facing line added; add a SEVK spring per face (model not built)");
        }

        /// <summary>
        /// Works on a copy of the facing and assigns it back, so the change follows the same
        /// replace-the-whole-object pattern as adding.
        /// </summary>
        private void RemoveFacingLine(int segmentIndex)
        {
            if (segmentIndex < 0 || segmentIndex >= brf.Segments.Count) return;
            var segment = brf.Segments[segmentIndex];
            // Yalnız bu doğruya bağlı çizgiler silinir; kalan çizgi varsa
            // RENVEFEN yüz üretimini sürdürür, hiç kalmadıysa otomatik kapanır.
            var kap = brf.Kaplama.Kopya();
            // Removes every line whose endpoints match under Ayni, so duplicates of the same
            // segment go too.
            kap.Cizgiler.RemoveAll(l => l.Ayni(segment.X1, segment.Y1, segment.X2, segment.Y2));
            if (kap.Cizgiler.Count == 0) kap.Etkin = false;
            brf.Kaplama = kap;
            brf.IsDirty = true;
            bvw.ResultScene = null;
            bvw.Invalidate();
            // The message is the same whether or not the facing was switched off.
            byj.Text = U.Pick("Kaplama çizgisi kaldırıldı (en az biri kalmadıysa RENVEFEN kapandı).", "Facing line removed (RENVEFEN closed if none remain).");
        }

        /// <summary>
        /// The dialog starts from the segment's endpoints; a new support reaches the model only
        /// through the SupportAdded event handled by Ankraj_Eklendi.
        /// </summary>
        private void AddSupportOnSegment(int segmentIndex, SupportKind kind)
        {
            if (segmentIndex < 0 || segmentIndex >= brf.Segments.Count) return;
            var segment = brf.Segments[segmentIndex];
            using var dlg = SupportDialog.FromLine(kind, segment.X1, segment.Y1, segment.X2, segment.Y2);
            dlg.SupportAdded += Ankraj_Eklendi;
            dlg.ShowDialog();
        }

        /// <summary>
        /// The change is delegated to brf.AssignRegion. The status text adds the material name only
        /// for an index inside Materials, so -1 shows just the kind name.
        /// </summary>
        private void AssignRegion(Renvefen.Core.Region region, RegionKind kind, int materialIndex, double surcharge)
        {
            brf.AssignRegion(region, kind, materialIndex, surcharge);
            BolgeleriYenile();
            byj.Text = "Bölge " + region.Label + ": " + BolgeTuruAdi(kind) + (materialIndex >= 0 && materialIndex < brf.Materials.Count ? " · " + brf.Materials[materialIndex].Name : string.Empty);
        }

        /// <summary>
        /// Rebuilds the support list from brf.Anchors with brh raised, so selection handlers that
        /// check brh skip the events caused by the rebuild.
        /// </summary>
        private void RefreshAnchorList()
        {
            brh = true;
            // The selection is remembered before Clear and restored afterwards only if the index
            // still exists, for example after a deletion at the end of the list.
            int selected = bus.SelectedIndex;
            bus.Items.Clear();
            foreach (var anchor in brf.Anchors)
            {
                string external = anchor.External ? U.Pick(" [dış]", " [external]") : string.Empty;
                string detail;
                switch (anchor.Kind)
                {
                    case SupportKind.JetGrout:
                        detail = U.English
                            ? $"jet grout, bond L = {anchor.BondLength:0.#} m, {anchor.BondResistancePerMetre:0.#} kN/m"
                            : $"jet grout, kök L = {anchor.BondLength:0.#} m, {anchor.BondResistancePerMetre:0.#} kN/m";
                        break;
                    case SupportKind.Pile:
                        // A pile shows its subtype in lower case, or "kazık" when the subtype is
                        // empty.
                        detail = $"{(anchor.SubType.Length > 0 ? anchor.SubType.ToLowerInvariant() : "kazık")}, {anchor.BondLength:0.#} m, V = {anchor.ShearCapacity:0.#} kN";
                        break;
                    default:
                        // Anchors and every kind not listed above use the free length / bond
                        // length / design force layout.
                        detail = $"L = {anchor.FreeLength:0.#}, {anchor.BondLength:0.#} m, T = {anchor.DesignForce:0.#} kN";
                        break;
                }
                bus.Items.Add($"{anchor.Number}. {anchor.Name} — {detail}, s = {anchor.HorizontalSpacing:0.##} m{external}");
            }
            if (selected >= 0 && selected < brf.Anchors.Count) bus.SelectedIndex = selected;
            // The header count always matches the number of rows just added.
            bur.Text = $"  {U.T.SupportElements} ({brf.Anchors.Count})";
            brh = false;
            // Runs after brh is cleared.
            EskimeUyarisiniGoster();
        }

        private void OnAddSupport(object? sender, EventArgs e)
        {
            // The dialog adds nothing itself; the new support arrives through SupportAdded.
            using var dlg = new SupportDialog();
            dlg.SupportAdded += Ankraj_Eklendi;
            dlg.ShowDialog();
        }

        private void OnDeleteSupport(object? sender, EventArgs e)
        {
            int index = bus.SelectedIndex;
            if (index < 0 || index >= brf.Anchors.Count) return;
            // External rows are refused with a message and the list stays unchanged.
            if (brf.Anchors[index].External)
            {
                QuadeLin.Ortak.Mesaj.Show(U.Pick("Bu satır Anket Kartı'nın dışarıda düzenlediği destekten üretilir; buradan silinemez.", "This row is generated from the support edited outside Survey Card; it cannot be deleted here.") + Environment.NewLine + Environment.NewLine + U.Pick("Silinirse bağlı anket kartı ve manuel kesit da birlikte silinir.", "Deleting it also removes the linked survey card and manual section."), "Destek silinemez", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            brf.Anchors.RemoveAt(index);
            // Numbers are reassigned one-based in list order; for example, deleting number 2 of 4
            // leaves 1, 2, 3.
            for (int i = 0; i < brf.Anchors.Count; i++) brf.Anchors[i].Number = i + 1;
            brf.IsDirty = true;
            // The list is rebuilt after renumbering so the rows show the new numbers.
            this.RefreshAnchorList();
            bvw.Invalidate();
        }

        private void OnEditSupport(object? sender, EventArgs e)
        {
            int index = bus.SelectedIndex;
            if (index < 0 || index >= brf.Anchors.Count) return;
            var anchor = brf.Anchors[index];
            // External supports cannot be edited here, matching the delete rule.
            if (anchor.External)
            {
                QuadeLin.Ortak.Mesaj.Show(U.Pick("Bu satır Anket Kartı'nın dışarıda düzenlediği destekten üretilir; buradan düzenlenemez.", "This row is generated from the support edited outside Survey Card; it cannot be edited here."), "Destek düzenlenemez", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using var dlg = new SupportDialog(anchor);
            // Changes come back through SupportEdited; this method does not refresh anything after
            // the dialog closes.
            dlg.SupportEdited += Ankrajlar_Degisti;
            dlg.ShowDialog();
        }
        private void OnMaterialSelected(object? sender, EventArgs e)
        {
            // Ignores the selection events raised while a list is being rebuilt.
            if (brh) return;
            int index = bwb.SelectedIndex;
            if (index >= 0 && index < brf.Materials.Count)
            {
                // Stores the chosen material as the one used for drawing; the list is not
                // refreshed.
                brf.SelectedMaterialIndex = index;
                byj.Text = U.English ? $"Material '{this.brf.Materials[index].Name}' selected for drawing" : $"Malzeme '{this.brf.Materials[index].Name}' seçildi — çizim için Baslangic noktasi dokunun";
            }
        }

        private void OnEditMaterial(object? sender, EventArgs e)
        {
            int index = bwb.SelectedIndex;
            if (index < 0 || index >= brf.Materials.Count) return;
            var material = this.brf.Materials[index];
            using var dlg = new MaterialDialog(material);
            // Runs only when the dialog reports an edit. It calls brf.SyncKaplamaMalzemeKenarAdi
            // with the material, then refreshes both lists so regions using it show the change.
            dlg.MaterialEdited += (_, _) =>
            {
                brf.SyncKaplamaMalzemeKenarAdi(material);
                ZeminleriYenile();
                BolgeleriYenile();
                byj.Text = U.English ? $"Material '{material.Name}' updated" : $"Malzeme '{material.Name}' güncellendi";
            };
            dlg.ShowDialog();
        }

        private void OnAddLibraryMaterial(object? sender, EventArgs e)
        {
            using var dlg = new MaterialLibraryDialog();
            // Cancelling or picking nothing returns before the undo push.
            if (dlg.ShowDialog() != DialogResult.OK || dlg.Selected.Count == 0) return;

            brf.PushUndo(U.Pick("Kütüphaneden malzeme ekle", "Add library material"));
            var eklenen = new List<string>();
            foreach (var record in dlg.Selected)
            {
                string ad = record.Name;
                // Appends (2), (3) and so on until no existing name matches, ignoring case; with
                // "Clay" and "Clay (2)" present, a new "Clay" becomes "Clay (3)". Because each
                // material is added inside the loop, picks in the same batch are checked against
                // each other too.
                for (int n = 2; this.brf.Materials.Any(m => string.Equals(m.Name, ad, StringComparison.OrdinalIgnoreCase)); n++)
                    ad = $"{record.Name} ({n})";

                // The number passed is the one-based position the material will take at the end of
                // the list.
                var material = record.ToMaterial(brf.Materials.Count + 1);
                material.Name = ad;
                // The colour comes from SonrakiZeminRengi instead of the library record.
                material.ArgbColor = SonrakiZeminRengi();
                this.brf.Materials.Add(material);
                eklenen.Add(ad);
            }

            brf.IsDirty = true;
            this.ZeminleriYenile();
                this.BolgeleriYenile();
            // One added material is named singly; more are counted and listed, joined by commas.
            byj.Text = eklenen.Count == 1 ? U.English ? $"'{eklenen[0]}' added from Materials Library" : $"'{eklenen[0]}' Malzemeler Kütüphanesi'nden eklendi" : U.English ? $"{eklenen.Count} materials added from the library: {string.Join(", ", eklenen)}" : $"{eklenen.Count} malzeme kütüphaneden eklendi: {string.Join(", ", eklenen)}";
        }

        private void OnAddMaterial(object? sender, EventArgs e)
        {
            using var dlg = new MaterialDialog();
            dlg.MaterialAdded += Malzeme_Eklendi;
            dlg.ShowDialog();
        }

        private void OnDeleteMaterial(object? sender, EventArgs e)
        {
            var index = this.bwb.SelectedIndex;
            if (index < 0 || index >= brf.Materials.Count) return;
            // Region indices are fixed before the removal. Regions using the deleted material
            // become unassigned, and higher indices move down by one to stay aligned; for example,
            // deleting index 1 turns 1 into -1 and 2 into 1.
            foreach (var region in this.brf.Regions)
            {
                if (region.MaterialIndex == index)
                {
                    region.MaterialIndex = -1;
                    region.Kind = RegionKind.Unspecified;
                }
                else if (region.MaterialIndex > index)
                    region.MaterialIndex--;
            }

            // Removed only after the regions are updated, since the loop compares against the old
            // positions.
            this.brf.Materials.RemoveAt(index);
            brf.IsDirty = true;
            this.ZeminleriYenile();
            this.BolgeleriYenile();
        }

        private void OnPickMaterialColor(object? sender, EventArgs e)
        {
            int index = bwb.SelectedIndex;
            if (index < 0 || index >= brf.Materials.Count) return;
            // The dialog opens on the material's current colour.
            using var dlg = new ColorDialog { FullOpen = true, Color = Color.FromArgb(brf.Materials[index].ArgbColor) };
            // Only OK writes the colour, stored as ARGB, and triggers a redraw.
            if (dlg.ShowDialog() == DialogResult.OK) { brf.Materials[index].ArgbColor = dlg.Color.ToArgb(); bvw.Invalidate(); }
        }

        private void OnRegionSelected(object? sender, EventArgs e)
        {
            // Skips events during a rebuild or when no row is selected, then uses only the first
            // selected row.
            if (brh || bwi.SelectedRows.Count == 0) return;
            int index = bwi.SelectedRows[0].Index;
            // The row index is mapped through brg, so rows must stay in the same order as brg.
            if (index >= 0 && index < brg.Count) { brf.SelectedRegion = brg[index]; bvw.Invalidate(); }
        }

        /// <summary>
        /// Builds a single help message by concatenating lines, with blank lines between the
        /// general, material, support and facing sections.
        /// </summary>
        private void OnShowHelp(object? sender, EventArgs e) =>
            QuadeLin.Ortak.Mesaj.Show("— RENVEFEN —\r\n\r\n"
                + U.Pick("1. Geometri sekmesinde doğruları çizin ya da içe aktarın.\r\n", "1. Draw or import the lines on the Geometry tab.\r\n")
                + U.Pick("2. Kapalı bölgeler otomatik bulunur.\r\n", "2. Closed regions are detected automatically.\r\n")
                + U.Pick("3. Bir doğruya sağ tıklayarak yamaç rolünü seçin.\r\n", "3. Right-click a line to set its slope role.\r\n")
                + U.Pick("4. Hesaplamak için F5'e basın.\r\n", "4. Press F5 to compute.\r\n")
                + U.Pick("Sonuçlar güvenlik sayısı (FS) ile gösterilir.\r\n", "Results are shown as a factor of safety (FS).\r\n")
                + U.Pick("Not: FA ve RENVEFEN seçimi fiziksel kurulum kararıdır; eşiti mühendis seçer, algoritma seçmez.\r\n", "Note: selecting FS vs RENVEFEN is a physical setup decision; only the engineer chooses, never the algorithm.\r\n")
                + U.Pick("Bu yazılım destekten geçen potansiyel kaymalarda UDM < DDM ise %100 mobilizasyonu sınırlar; en kritik kaymanın FS değerine zorla çekmez; gerçek kaydı ayrı modellemek gerekir.\r\n", "If UDM < DDM on a potential slip through the support, this software limits mobilization to 100%; it does not force it to the FS of the most critical slip; to simulate the actual slip a separate model is required.\r\n")
                + U.Pick("Çok satırlı yapışma açıklamaları çok bölümlü yüzey olarak, profiller kapalı yüzey olarak okunur.\r\n", "Multi-line bond descriptions are read as multi-segment surfaces, profiles as a closed surface.\r\n")
                + U.Pick("Doğru döküm sırasıyla: zemin → diğer (palplanş/perde) → sabit (RENVEFEN/FA'da başarı için) → jet grout → ankraj → miş ankraj.\r\n", "Correct support order: soil → other (sheet pile/wall) → fixed (for SAT/FS success) → jet grout → anchor → tie-back anchor.\r\n")
                + U.Pick("Yeni analiz ip uzunluğu ve serbest uç girilmesini zorunlu tutar; boş olursa analiz çalışmaz.\r\n", "The new analysis requires rope length and free end to be entered; if empty, the analysis won't run.\r\n")
                + "\r\n"
                + U.Pick("Malzemeler listesine yeni malzeme ekleyin ya da kütüphaneden seçin.\r\n", "Add new materials or pick them from the library.\r\n")
                + U.Pick("Bir malzemeye çift tıklayarak seçili bölgelere atayın.\r\n", "Double-click a material to assign it to the selected regions.\r\n")
                + U.Pick("Ağırlık türündeki malzemeler bölgeye sürşarj basıncı olarak etkir.\r\n", "Weight-type materials act on a region as surcharge pressure.\r\n")
                + U.Pick("Malzeme rengini renk düğmesiyle değiştirin.\r\n", "Change a material's colour with the colour button.\r\n")
                + U.Pick("Silinen malzemenin bölgeleri tanımsız kalır.\r\n", "Regions of a deleted material become unassigned.\r\n")
                + U.Pick("Bölgeler tablosunda bir satır seçmek bölgeyi çizimde vurgular.\r\n", "Selecting a row in the regions table highlights the region.\r\n")
                + U.Pick("Malzeme düzenleme tüm bağlı bölgeleri günceller.\r\n", "Editing a material updates all linked regions.\r\n")
                + U.Pick("Aynı adlı kütüphane malzemesi numaralandırılarak eklenir.\r\n", "Library materials with an existing name are numbered.\r\n")
                + U.Pick("Her atama geri alınabilir.\r\n", "Every assignment can be undone.\r\n")
                + "\r\n"
                + U.Pick("Destekleri Destekler listesinden ekleyin, düzenleyin ya da silin.\r\n", "Add, edit or delete supports in the Supports list.\r\n")
                + U.Pick("Bir doğruya sağ tıklayarak ankraj, jet grout ya da kazık ekleyin.\r\n", "Right-click a line to add an anchor, jet grout or pile.\r\n")
                + U.Pick("Dışarıdan gelen destekler burada düzenlenemez.\r\n", "External supports cannot be edited here.\r\n")
                + U.Pick("Destek numaraları silme sonrası yeniden sıralanır.\r\n", "Support numbers are renumbered after a deletion.\r\n")
                + U.Pick("Her destek satırında yatay aralık gösterilir.\r\n", "Each support row shows its horizontal spacing.\r\n")
                + "\r\n"
                + U.Pick("Bir doğruya sağ tıklayarak RENVEFEN kaplama çizgisi ekleyin ya da çıkarın.\r\n", "Right-click a line to add or remove a RENVEFEN facing line.\r\n")
                + U.Pick("Kaplama çizgisi kalmadığında RENVEFEN kaplama kapanır.\r\n", "When no facing line remains, the RENVEFEN facing is switched off.\r\n")
                + "\r\n",
                U.T.HowToUse.S, MessageBoxButtons.OK, MessageBoxIcon.Information);

        private void OnStartDesign(object? sender, EventArgs e)
        {
            // Hides buq before the model is filled with the sample slope.
            this.buq.Visible = false;
            // Fills brf with the sample slope; both lists are then rebuilt from it.
            Gui.Forms.SampleExampleFactory.FillSlopeExample(this.brf);
            this.ZeminleriYenile();
            this.BolgeleriYenile();
            // Old results are cleared and the view zoomed to fit the new geometry; bto is emptied
            // at the end.
            this.bvw.ResultScene = null;
            this.bvw.ZoomToFit();
            this.byj.Text = U.Pick("Tasarım props ile taslak/perde/kapama çizgisi akışından oluşturuldu.", "Designed through the design props → draft/wall/closing line flow.");
            this.bto.Text = string.Empty;
        }

    }
}
