/*
 * Dispatches the Modules and Help menu items by the string in each item's Tag. Most module
 * branches first call CaptureScreenToProject so the opened form sees current screen values.
 * Calculation dialogs that report HasChanges then set _dirty, update the title and status line,
 * and resync report selections. Most of them also call ModulGuncellik.Damgala with a section code.
 * Eight tags share one non-modal EngineeringModulesForm held in _engineeringModulesForm, while the
 * other tags open modal dialogs. The help handler shows fixed texts, and for the version item it
 * can close the program and start an updater executable.
 */
using System.IO.Compression;
using System.Text.Json;
using BrireVio.Models;
using System.Diagnostics;

namespace BrireVio;

public partial class MainForm
{
    private void mnuModule_Click(object? sender, EventArgs e)
    {
        if (sender is not ToolStripMenuItem item) return;
        // A null Tag becomes an empty string, which matches no branch and reaches the generic
        // dialog at the end.
        var tag = Convert.ToString(item.Tag) ?? "";
        // These tags share one window. It is created once with the tag, the project and the
        // current borehole name, and later clicks call ActivateModule on the existing instance.
        if (tag is "spectrum" or "borehole" or "profiles" or "rock-ucs" or "pressuremeter" or "spt" or "rock-hoek" or "rock-point")
        {
            try
            {
                CaptureScreenToProject();
                if (_engineeringModulesForm == null || _engineeringModulesForm.IsDisposed)
                {
                    _engineeringModulesForm = new EngineeringModulesForm(tag, _project, _currentBorehole?.Name);
                    // The handler is attached only when the window is created, so a recreated
                    // window gets its own single handler.
                    _engineeringModulesForm.ProjectChanged += (_, _) =>
                    {
                        _dirty = true;
                        UpdateWindowTitle();
                    };
                }
                else
                {
                    _engineeringModulesForm.ActivateModule(tag, _currentBorehole?.Name);
                }
                // Showing, restoring and focusing run for both new and reused windows, so a hidden
                // or minimized window comes back to the front owned by this form.
                if (!_engineeringModulesForm.Visible) _engineeringModulesForm.Show(this);
                if (_engineeringModulesForm.WindowState == FormWindowState.Minimized) _engineeringModulesForm.WindowState = FormWindowState.Normal;
                _engineeringModulesForm.BringToFront();
                _engineeringModulesForm.Focus();
            }
            catch (Exception ex)
            {
                // If the failure left the stored window disposed, the field is cleared so the next
                // click creates a new one.
                if (_engineeringModulesForm != null && _engineeringModulesForm.IsDisposed)
                    _engineeringModulesForm = null;

                QuadeLin.Ortak.Mesaj.Show(this,
                    "Mühendislik modülü şu anda açılamadı. Program açık kalacak; veri girişine devam edebilirsiniz.\r\n\r\n" +
                    "Teknik ayrıntı: " + ex.GetType().Name + ": " + ex.Message,
                    "Modül Açılamadı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return;
        }
        if (tag == "basement")
        {
            CaptureScreenToProject();
            // Modal, with no HasChanges check, so nothing here marks the project dirty.
            using var form = new BasementPressureForm(_project);
            form.ShowDialog(this);
            return;
        }
        if (tag == "liquefaction")
        {
            // Opens no dialog: it switches to the liquefaction tab, checks
            // chkLiquefactionSettlements and refreshes the preview, without capturing the screen
            // first.
            tabMain.SelectedTab = tabSoil;
            tabSoilSections.SelectedTab = tabLiquefaction;
            chkLiquefactionSettlements.Checked = true;
            RefreshLiquefactionPreview();
            return;
        }
        if (tag == "uplift")
        {
            CaptureScreenToProject();
            using var form = new HydrostaticUpliftForm(_project, _currentBorehole?.Name);
            form.ShowDialog(this);
            if (form.HasChanges)
            {
                _dirty = true;
                UpdateWindowTitle();
                statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin("Hidrostatik kaldırma kontrolü projeye kaydedildi");
                SyncCalculatedReportSelectionsForCurrentBorehole(true);
                // Damgala receives the borehole name, which is null when no borehole is selected,
                // along with the code 9.1.1.6.
                BrireVio.Models.ModulGuncellik.Damgala(_project, _currentBorehole?.Name, "9.1.1.6", true);
            }
            return;
        }
        if (tag == "lpi")
        {
            CaptureScreenToProject();
            // LPI needs either usable SPT data (performed, with at least one record) or a
            // non-empty project Vs profile. For example, a borehole marked SptNotPerformed still
            // qualifies if VsProfile has entries. With no borehole selected the branch always
            // stops here.
            if (_currentBorehole == null || ((_currentBorehole.SptNotPerformed || _currentBorehole.SptRecords.Count == 0) && _project.Soil.VsProfile.Count == 0))
            {
                QuadeLin.Ortak.Mesaj.Show(this,
                    "LPI hesabı için SPT güvenlik katsayıları veya Vs sıvılaşma profili bulunmalıdır.", "LPI",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Both the SPT and the Vs segment lists are built before the dialog opens.
            using var form = new LpiForm(_project, _currentBorehole.Name, BuildLpiInputSegments(), BuildVsLpiInputSegments());
            form.ShowDialog(this);
            if (form.HasChanges)
            {
                _dirty = true;
                UpdateWindowTitle();
                statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin($"LPI hesabı projeye kaydedildi — {_currentBorehole.AnalysisResult.LiquefactionPotentialIndex:0.00}");
                SyncCalculatedReportSelectionsForCurrentBorehole(true);
                BrireVio.Models.ModulGuncellik.Damgala(_project, _currentBorehole.Name, "8.3.2", true);
            }
            return;
        }
        if (tag == "liquefaction-map")
        {
            CaptureScreenToProject();
            // Needs at least two boreholes. The map is only displayed, so no dirty flag or stamp
            // is set.
            if (_project.Boreholes.Count < 2)
            {
                QuadeLin.Ortak.Mesaj.Show(this,
                    "Sıvılaşma risk haritası için en az iki sondaj bulunmalıdır.", "Sıvılaşma Risk Haritası",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using var form = new LiquefactionSectionForm(_project);
            form.ShowDialog(this);
            statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin("Sıvılaşma risk haritası görüntülendi");
            return;
        }
        if (tag == "vs-liquefaction")
        {
            CaptureScreenToProject();
            // Vs liquefaction needs a selected borehole with layers and a non-empty project Vs
            // profile; missing any one shows the message.
            if (_currentBorehole == null || _currentBorehole.Layers.Count == 0 || _project.Soil.VsProfile.Count == 0)
            {
                QuadeLin.Ortak.Mesaj.Show(this,
                    "Vs ile sıvılaşma hesabı için jeofizik Vs profili ve seçili sondaj zemin tabakaları bulunmalıdır.", "Vs ile Sıvılaşma",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using var form = new VsLiquefactionForm(_project, _currentBorehole.Name);
            form.ShowDialog(this);
            if (form.HasChanges)
            {
                _dirty = true;
                UpdateWindowTitle();
                var vsSonuc = _currentBorehole.AnalysisResult;
                statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin(
                    vsSonuc.VsLiquefactionExists
                        ? $"Vs sıvılaşma analizi — risk var, min FS={vsSonuc.VsLiquefactionMinimumFs:0.###}"
                        : "Vs sıvılaşma analizi projeye kaydedildi — sıvılaşma yok");
                SyncCalculatedReportSelectionsForCurrentBorehole(true);
                BrireVio.Models.ModulGuncellik.Damgala(_project, _currentBorehole.Name, "8.3.3", true);
            }
            return;
        }
        if (tag == "2d-settlement")
        {
            CaptureScreenToProject();
            if (_currentBorehole == null || _currentBorehole.Layers.Count == 0)
            {
                QuadeLin.Ortak.Mesaj.Show(this,
                    "2B oturma hesabı için seçili sondajda zemin tabakaları bulunmalıdır.", "2B Oturma",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // This form comes from IkiBOturmaPenceresi and is not disposed here.
            // DegisiklikBayraginiSifirla is called before ShowDialog, and HasChanges is read after
            // it.
            var form = IkiBOturmaPenceresi(_currentBorehole.Name);
            form.DegisiklikBayraginiSifirla();
            form.ShowDialog(this);
            if (form.HasChanges)
            {
                _dirty = true;
                UpdateWindowTitle();
                // Result figures are shown only when TwoDSettlementInputFingerprint.IsCurrent
                // holds for the project, otherwise the stored StaleReason. This branch does not
                // call Damgala.
                statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin(
                    TwoDSettlementInputFingerprint.IsCurrent(_project, _project.TwoDSettlement)
                        ? $"2B oturma — max toplam {_project.TwoDSettlement.MaximumTotalSettlementCm:0.###} cm | Δs {_project.TwoDSettlement.DifferentialSettlementCm:0.###} cm"
                        : "2B oturma sonucu güncel değil — " + _project.TwoDSettlement.StaleReason);
                SyncCalculatedReportSelectionsForCurrentBorehole(true);
            }
            return;
        }
        if (tag == "rock-ec7")
        {
            CaptureScreenToProject();
            using var form = new EurocodeRockBearingForm(_project);
            form.ShowDialog(this);
            if (form.HasChanges)
            {
                _dirty = true;
                UpdateWindowTitle();
                statusProject.Text = QuadeLin.Ortak.OrtakDil.Metin($"Eurocode 7 Annex G kayaç taşıma gücü — {_project.RockBearing.Ec7FinalResistanceMpa:0.00} MPa");
                SyncCalculatedReportSelectionsForCurrentBorehole(true);
                BrireVio.Models.ModulGuncellik.Damgala(_project, _currentBorehole?.Name, "9.1.1.1.7", true);
            }
            return;
        }
        string desc = tag switch
        {
            "basement" => "Bodrum perdelerinde statik aktif, sükunet ve su basıncı dağılımlarının tanımlanması.",
            "liquefaction" => "SPT tabanlı sıvılaşma değerlendirmesi sonrasında hacimsel şekil değiştirme ve oturma hesabı.",
            "uplift" => "Bodrumlu yapılarda kısa ve uzun dönem hidrostatik kaldırma kontrolü.",
            "lpi" => "SPT tabanlı sıvılaşma güvenlik katsayılarından Iwasaki LPI hesabı.",
            "vs-liquefaction" => "Vs profili ile Andrus–Stokoe sıvılaşma tetiklenme analizi ve düzeltilmiş Vs₁ grafiği.",
            "rock-ec7" => "EN 1997-1 Annex G kaya grubu, UCS ve süreksizlik aralığı ile grafik tabanlı taşıma gücü seçimi.",
            "2d-settlement" => "Temel alanı boyunca ani, konsolidasyon ve toplam oturma yüzeylerinin Boussinesq/Newmark gerilme yayılımı ile hesaplanması.",
            _ => "Geoteknik proje verileriyle bütünleşik yardımcı hesap modülü.",
        };
        // Any other tag opens a generic ModuleToolForm with the matching or default description.
        // An item with no Text gets a fallback title.
        using var dialog = new ModuleToolForm(item.Text ?? "Geoteknik Modülü", desc);
        dialog.ShowDialog(this);
    }

    private void mnuHelp_Click(object? sender, EventArgs e)
    {
        if (sender is not ToolStripMenuItem item) return;
        // A null Tag gives a null action, which falls to the default help text.
        var action = Convert.ToString(item.Tag);

        // currentVersionString must parse as a Version with two to four numeric parts, otherwise
        // the constructor throws before any message is shown.
        Version ver = new Version(currentVersionString);

        string message = action switch
        {
            "documentation" =>
                "Geoteknik Environment\n\nProje → Arsa/Yapı → Sondaj/Tabaka → SPT → TBDY 2018 sınıflandırma → Analizler → Rapor iş akışı.",
            "videos" =>
                "Eğitim ve yardım videoları bağlantıları ürün yayına hazırlanırken bu bölümde listelenecektir.",
            "version" =>
                $"QuadeLin Studio Version:{ver}",
            "contact" =>
                "Firma ve mühendis iletişim bilgileri Ayarlar > Firma Bilgileri bölümünden tanımlanacaktır.",
            _ =>
                "Geoteknik Environment yardım merkezi"
        };
        if (action == "version")
        {
            // Only the version item asks a yes/no question; every other action gets a plain OK box
            // below.
            var result = QuadeLin.Ortak.Mesaj.Show(this, message + "\n\nGüncelleme olup olmadığı kontrol edilsin mi?", item.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
                GuncelleyiciyiBaslat();

            return;
        }

        QuadeLin.Ortak.Mesaj.Show(this, message, item.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void GuncelleyiciyiBaslat()
    {
        // The updater is looked for next to the application's own files; if it is absent, only a
        // message is shown.
        string updaterPath = Path.Combine(AppContext.BaseDirectory, "GSUpdater.exe");

        if (!File.Exists(updaterPath))
        {
            MessageBox.Show(this, "Güncelleme programı bulunamadı.");
            return;
        }

        // Program kapatılıyor
        Close();

        // Close runs FormClosing first, so the user can cancel there. The form is then not
        // disposed, and the method returns without starting the updater.
        if (!this.IsDisposed)
            return;

        string versiyon = System.Reflection.Assembly
                            .GetExecutingAssembly()
                            .GetName()
                            .Version?.ToString() ?? "0.0.0.0";

        Process.Start(new ProcessStartInfo
        {
            FileName = updaterPath,
            Arguments = $"\"{versiyon}\"",
            UseShellExecute = true
        });
    }
}
