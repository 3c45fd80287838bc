using Renvefen.Core;
using Renvefen.Core.Uygulama;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Renvefen.Ui;

/// <summary>
/// A searchable rock/soil material library. The user picks one OR MORE materials from a catalogue
/// (multi-select) instead of typing each parameter, narrowing the list with a live filter box and a kind
/// filter. The caller reads <see cref="Selected"/>.
/// </summary>
public sealed partial class MaterialLibraryDialog : Form
{
    /// <summary>The materials the caller picked (multi-select) — empty if the dialog was cancelled.</summary>
    public List<LibraryEntry> Selected { get { return _selected; } }
    private readonly List<LibraryEntry> _selected = new List<LibraryEntry>();

    public MaterialLibraryDialog()
    {
        InitializeComponent();
        Text = U.Pick(I.End, I.C51);
        colName.Text = U.Pick(I.C14, I.C52);
        colKind.Text = U.T.ColKind.S;
        // This is the whole catalogue count; the filtered count goes to the detail label.
        _lblCount.Text = (U.English ? $"{MaterialLibrary.Entries.Count}" + I.C53 : $"{MaterialLibrary.Entries.Count}" + I.C54) + U.Pick(I.C55, I.C56);
        _lblFilter.Text = U.Pick(I.C57, I.C58);
        _cboKind.Items.AddRange(new object[] { U.Pick(I.C59, I.C60), U.T.Soil.S, U.Pick(I.C61, I.C62) });
        // Set before the handler is attached, so this does not rebind; the explicit BindEntries
        // call below does.
        _cboKind.SelectedIndex = 0;
        _cboKind.SelectedIndexChanged += new EventHandler(OnKindChanged);
        _btnOk.Text = U.T.Add.S; _btnCancel.Text = U.T.Cancel.S;
        BindEntries();
    }

    private void OnFilterChanged(object? sender, EventArgs e) => BindEntries();
    private void OnKindChanged(object? sender, EventArgs e) => BindEntries();
    private void OnDetail(object? sender, EventArgs e) => ShowDetail();
    private void OnDoubleClick(object? sender, EventArgs e) => Accept();
    private void OnAccept(object? sender, EventArgs e) => Accept();

    /// <summary>Rebuild the list for the kind + search filter.</summary>
    private void BindEntries()
    {
        // These indexes follow the item order added in the constructor, so both must change
        // together. Index 0 passes a null kind.
        string? kind = _cboKind.SelectedIndex switch
        {
            1 => U.T.Soil.S,
            2 => U.Pick(I.C61, I.C62),
            _ => null
        };
        _list.Items.Clear();
        foreach (LibraryEntry m in MaterialLibrary.Search(_txtFilter.Text, kind))
        {
            var row = new ListViewItem(m.Name);
            row.SubItems.Add(m.Kind);
            row.SubItems.Add(m.UnitWeight.ToString(System.Globalization.CultureInfo.CurrentCulture));
            row.SubItems.Add(m.SaturatedUnitWeight.ToString(System.Globalization.CultureInfo.CurrentCulture));
            row.SubItems.Add(m.FrictionAngle.ToString(System.Globalization.CultureInfo.CurrentCulture));
            row.SubItems.Add(m.Cohesion.ToString(System.Globalization.CultureInfo.CurrentCulture));
            row.SubItems.Add(m.HasUndrained ? m.UndrainedStrength.ToString(System.Globalization.CultureInfo.CurrentCulture) : C.Dash);
            // Zero or near-zero stiffness shows a dash; "0.#" keeps one decimal, e.g. 12.34 shows
            // as "12.3" and 12.0 as "12".
            row.SubItems.Add(m.Stiffness > 1e-9 ? m.Stiffness.ToString("0.#") : C.Dash);
            // ShowDetail and Accept read the entry back from Tag.
            row.Tag = m;
            if (m.IsRock)
                row.BackColor = Color.FromArgb(248, 244, 236);   // a faint warmth for the rock rows
            _list.Items.Add(row);
        }
        _lblDetail.Text = U.English ? $"{_list.Items.Count}" + I.C63 : $"{_list.Items.Count}" + I.C80;
        // The rows were rebuilt, so an earlier row's warning no longer applies.
        _lblWarn.Text = string.Empty;
    }

    /// <summary>The detail line + the low-cohesion warning for the selected material.</summary>
    private void ShowDetail()
    {
        // With several rows selected, only the first is described.
        if (_list.SelectedItems.Count == 0 || !(_list.SelectedItems[0].Tag is LibraryEntry m)) return;
        _lblDetail.Text = m.Name + I.C64 + m.UnitWeight.ToString(System.Globalization.CultureInfo.CurrentCulture) + I.C1 + m.SaturatedUnitWeight.ToString(System.Globalization.CultureInfo.CurrentCulture)
            + I.C65 + I.C66 + m.FrictionAngle.ToString(System.Globalization.CultureInfo.CurrentCulture) + I.C3 + m.Cohesion.ToString(System.Globalization.CultureInfo.CurrentCulture) + I.C67
            + (m.HasUndrained ? I.C68 + m.UndrainedStrength.ToString(System.Globalization.CultureInfo.CurrentCulture) + I.C67 : string.Empty);
        _lblWarn.Text = m.CohesionLooksLow ? U.Pick(I.C69, I.C70) + U.Pick(I.C71, I.C72) : string.Empty;
    }

    /// <summary>Collect the selection and close — with nothing selected, tell the user and keep the
    /// dialog open instead.</summary>
    private void Accept()
    {
        // Cleared on every attempt so a retry after an empty selection starts fresh.
        _selected.Clear();
        foreach (ListViewItem row in _list.SelectedItems)
            if (row.Tag is LibraryEntry m) _selected.Add(m);
        // The OK button carries DialogResult.OK, so its click would close the modal form;
        // resetting to None below cancels that close.
        if (_selected.Count == 0)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick(I.C73, I.C74), U.Pick(I.C75, I.C76), MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.None;   // keep the dialog open so the user can select a row
            return;
        }
        DialogResult = DialogResult.OK;
        Close();
    }

}
