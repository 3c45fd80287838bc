/*
 * Shows one button per section of the bound project, plus fixed add, copy, rename and remove
 * buttons. Bind must run first; until then every handler and Reload return without doing anything.
 * Each action changes the project's Sections list or ActiveSectionIndex, then calls Reload to
 * rebuild the tab buttons, then calls the onChanged callback. Tab clicks run that
 * reload-and-callback step later through BeginInvoke, and _suppress ignores further tab clicks
 * until it has run.
 */
using System.Linq;
using Iksa.Core.Domain;
using Iksa.Core.Services;

namespace Iksa.Ui.Controls;

/// <summary>
/// Projedeki modeller (kesitler) için sekme şeridi; her model bir sekmedir.
/// Sekmeye tıklanınca aktif model değişir, şerit yenilenir ve geri bildirim çağrılır.
/// Yeni, kopyala, adı değiştir ve kaldır düğmeleri de şeritte yer alır.
/// </summary>
public sealed partial class SectionStripControl : System.Windows.Forms.Panel
{
    private Iksa.Core.Domain.ProjectModel? _project;
    private System.Action? _onChanged;
    /// <summary>
    /// True from a tab click until its deferred reload has finished, so repeated clicks in between
    /// are dropped.
    /// </summary>
    private bool _suppress;
    /// <summary>
    /// Guards Reload against re-entry while RefreshTabs is already rebuilding the tabs.
    /// </summary>
    private bool _internalRefresh;

    public SectionStripControl()
    {
        InitializeComponent();
        // Tasarımcı bağlantılı UI dilinden ayrı derlenir; kendi dil katmanının da
        // Türkçe kaynak üzerinden çalışmayı sürdürmesi için etiketler burada çevrilir.
        foreach (var button in new[] { _addButton, _copyButton, _renameButton, _removeButton })
        {
            // InitializeComponent sets the Turkish texts first, so this loop must come after it;
            // each button's text and tooltip are replaced with the Dil.C result.
            button.Text = Dil.C(button.Text);
            _toolTip.SetToolTip(button, Dil.C(_toolTip.GetToolTip(button)));
        }
    }

    /// <summary>Projeyi ve sekme değiştiğinde çağrılacak geri bildirimi bağlar.</summary>
    public void Bind(Iksa.Core.Domain.ProjectModel project, System.Action onChanged)
    {
        _project = project;
        _onChanged = onChanged;
        Reload();
    }

    /// <summary>Sekmeleri projedeki liste ve aktif indisle yeniden kurar.</summary>
    public void Reload()
    {
        // This returns when Bind has not been called yet, or when the call comes from inside a
        // refresh that is still running.
        if (_project is null || _internalRefresh)
        {
            return;
        }

        _internalRefresh = true;
        try
        {
            RefreshTabs();
        }
        finally
        {
            // The finally block clears the flag even if RefreshTabs throws, so later reloads are
            // not blocked for good.
            _internalRefresh = false;
        }
    }

    private void RefreshTabs()
    {
        if (_project is null)
        {
            return;
        }

        // The children are copied with ToList before removal, because removing from Controls while
        // looping over it would change the collection mid-loop. The old buttons are disposed, not
        // just removed.
        foreach (System.Windows.Forms.Control child in _tabsHost.Controls.Cast<System.Windows.Forms.Control>().ToList())
        {
            _tabsHost.Controls.Remove(child);
            child.Dispose();
        }

        for (int sectionIndex = 0; sectionIndex < _project.Sections.Count; sectionIndex++)
        {
            // All closures share the single for-loop variable, so without this copy every tab
            // would read its final value, Sections.Count.
            int tabIndex = sectionIndex;
            Iksa.Core.Domain.ShoringSection section = _project.Sections[sectionIndex];
            bool isActive = sectionIndex == _project.ActiveSectionIndex;
            // Width is the larger of 100 and the measured text plus 30. Text measuring 50 px gives
            // 100; text measuring 120 px gives 150.
            var tab = new System.Windows.Forms.Button
            {
                Text = section.Name,
                AutoSize = false,
                Size = new System.Drawing.Size(
                    System.Math.Max(100, System.Windows.Forms.TextRenderer.MeasureText(section.Name, Font).Width + 30), 28),
                FlatStyle = System.Windows.Forms.FlatStyle.Flat,
                BackColor = isActive ? System.Drawing.Color.FromArgb(28, 86, 148) : System.Drawing.Color.White,
                ForeColor = isActive ? System.Drawing.Color.White : System.Drawing.Color.FromArgb(50, 56, 64),
                Font = isActive ? new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold) : Font,
                Margin = new System.Windows.Forms.Padding(0, 0, 4, 0)
            };
            tab.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(180, 188, 196);
            tab.Click += (_, _) =>
            {
                if (_suppress)
                {
                    return;
                }

                // Only the active index changes here; the button that was clicked is still alive.
                _suppress = true;
                _project.ActiveSectionIndex = tabIndex;
                // The rebuild is deferred because Reload disposes every tab button, including the
                // one whose Click handler is still running.
                BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        Reload();
                        _onChanged?.Invoke();
                    }
                    finally
                    {
                        _suppress = false;
                    }
                }));
            };
            _tabsHost.Controls.Add(tab);
        }

        // With one section or none, Remove is disabled, matching the guard in RemoveActive.
        _removeButton.Enabled = _project.Sections.Count > 1;

        Visible = true;
        // OnPaint reads this flag; the hint shows only when the project has zero or one section.
        _showIntro = _project.Sections.Count <= 1;
    }

    /// <summary>
    /// Projede en fazla bir model varken şeridin üzerine, ilk adımları anlatan
    /// italik bir yardım satırı çizilir.
    /// </summary>
    private bool _showIntro;

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);
        if (!_showIntro)
        {
            return;
        }

        using var introFont = new System.Drawing.Font(Font, System.Drawing.FontStyle.Italic);
        // The hint is drawn after base painting, in italic grey, at a fixed offset on the panel.
        System.Windows.Forms.TextRenderer.DrawText(e.Graphics,
            "Başlamak için + Yeni model düğmesine tıklayın; yarma rejimine List sekmesindeki +/− gerekir.",
            introFont, new System.Drawing.Point(12, 15), System.Drawing.Color.FromArgb(120, 128, 136));
    }

    private void ActivateOrDefine(object? sender, System.EventArgs e)
    {
        if (_project is null)
        {
            return;
        }

        // The new number is the highest existing Number plus one. Numbers 1, 2, 5 give 6, and an
        // empty list gives 1. Numbers are therefore not reused unless the highest section was
        // removed.
        int nextNumber = _project.Sections.Count == 0 ? 1 : _project.Sections.Max(section => section.Number) + 1;
        var section = ShoringSection.CreateDefault(nextNumber);
        _project.EnsureSectionSoil(section);
        _project.Sections.Add(section);
        // The new section is last in the list, so it becomes the active one.
        _project.ActiveSectionIndex = _project.Sections.Count - 1;
        Reload();
        _onChanged?.Invoke();
    }

    private void CopyActive(object? sender, System.EventArgs e)
    {
        // A copy needs an active section, so an empty list is ignored.
        if (_project is null || _project.Sections.Count == 0)
        {
            return;
        }

        var source = _project.ActiveSection;
        int nextNumber = _project.Sections.Max(section => section.Number) + 1;
        // The copy's name is derived from its number; for number 6 it is "6 (kopya)".
        _project.Sections.Add(source.CopyAs(nextNumber, $"{nextNumber} (kopya)"));
        _project.ActiveSectionIndex = _project.Sections.Count - 1;
        Reload();
        _onChanged?.Invoke();
    }

    private void RenameActive(object? sender, System.EventArgs e)
    {
        if (_project is null)
        {
            return;
        }

        var section = _project.ActiveSection;
        string? name = PromptName(section.Name);
        // Cancel returns null, and an empty or whitespace-only entry is also treated as no change.
        // Any other name is stored trimmed.
        if (string.IsNullOrWhiteSpace(name))
        {
            return;
        }

        section.Name = name.Trim();
        Reload();
        _onChanged?.Invoke();
    }

    private void RemoveActive(object? sender, System.EventArgs e)
    {
        if (_project is null || _project.Sections.Count <= 1)
        {
            return;
        }

        var section = _project.ActiveSection;
        // No is the default button, and any answer except Yes leaves the section in place.
        if (OrtakMesaj.Goster($"Veri tabanindan \u201c{section.Name}\u201d silinsin mi? Bu islem geri alinamaz.", "Model silme",
                System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning,
                System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
        {
            return;
        }

        _project.Sections.Remove(section);
        // The index is clamped into the shorter list. With three sections and the last one active,
        // removal leaves two, and Clamp(2, 0, 1) gives 1.
        _project.ActiveSectionIndex = System.Math.Clamp(_project.ActiveSectionIndex, 0, _project.Sections.Count - 1);
        Reload();
        _onChanged?.Invoke();
    }

    /// <summary>
    /// Returns the text box contents when OK is chosen, including an unchanged name, and null
    /// otherwise. Enter maps to OK and Esc to cancel through AcceptButton and CancelButton.
    /// </summary>
    private static string? PromptName(string? current)
    {
        using var dialog = new System.Windows.Forms.Form
        {
            Text = "Model adı", FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog,
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent,
            ClientSize = new System.Drawing.Size(340, 104), MinimizeBox = false, MaximizeBox = false
        };
        var textBox = new System.Windows.Forms.TextBox
            { Text = current, Location = new System.Drawing.Point(14, 16), Size = new System.Drawing.Size(312, 24) };
        var ok = new System.Windows.Forms.Button
            { Text = "Tamam", DialogResult = System.Windows.Forms.DialogResult.OK, Location = new System.Drawing.Point(166, 58), Size = new System.Drawing.Size(76, 26) };
        var cancel = new System.Windows.Forms.Button
            { Text = "İptal", DialogResult = System.Windows.Forms.DialogResult.Cancel, Location = new System.Drawing.Point(250, 58), Size = new System.Drawing.Size(76, 26) };
        dialog.Controls.Add(textBox);
        dialog.Controls.Add(ok);
        dialog.Controls.Add(cancel);
        dialog.AcceptButton = ok;
        dialog.CancelButton = cancel;
        return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? textBox.Text : null;
    }
}
