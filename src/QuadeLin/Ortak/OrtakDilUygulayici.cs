/*
 * Translates the visible texts of WinForms forms and controls through OrtakDil.Metin, and does
 * nothing while Turkish is selected. KuresalBaslat attaches an Application.Idle handler that
 * passes each newly seen open form to Uygula. Uygula translates the root, then AltlariGez walks
 * the control tree so that Cevir can translate each child by its type. OgeCevir, AgacCevir and
 * ComboSutunuCevir handle tool strip items, tree nodes and grid combo columns.
 */
using System.Runtime.CompilerServices;

namespace QuadeLin.Ortak;

/// <summary>
/// Bir formun ya da denetimin görünen metinlerini <see cref="OrtakDil"/> ile etkin dile çevirir.
/// Türkçe seçiliyken hiçbir şey değişmez. <see cref="KuresalBaslat"/> açılan her forma bir kez
/// uygular.
/// </summary>
public static class OrtakDilUygulayici
{
    /// <summary>
    /// Holds forms weakly, so closed forms can still be collected. An entry means the form was
    /// already translated, which stops its translated text from going through Metin a second time.
    /// </summary>
    private static readonly ConditionalWeakTable<Form, object> _uygulanan = new();
    private static bool _basladi;

    /// <summary>Uygulama boyunca açılan her formu ilk boşta kalışta bir kez çevirir.</summary>
    public static void KuresalBaslat()
    {
        // Attaches the Idle handler only once, because repeated calls would otherwise add
        // duplicate handlers.
        if (_basladi) return;
        _basladi = true;
        Application.Idle += (_, _) =>
        {
            if (OrtakDil.TurkceSeciliMi) return;
            // ToList makes a copy, so the loop does not enumerate OpenForms while translation is
            // running.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (_uygulanan.TryGetValue(form, out _)) continue;
                // The form is recorded before Uygula runs, so later idle passes skip it.
                _uygulanan.Add(form, new object());
                Uygula(form);
            }
        };
    }

    public static void Uygula(Control kok)
    {
        if (kok is null || OrtakDil.TurkceSeciliMi) return;
        // For a form only its title is translated here. Any other root goes through Cevir, so its
        // type decides what changes.
        if (kok is Form form) form.Text = OrtakDil.Metin(form.Text);
        else Cevir(kok);
        AltlariGez(kok);
    }

    public static void Uygula(ToolStrip serit)
    {
        if (serit is null || OrtakDil.TurkceSeciliMi) return;
        foreach (ToolStripItem oge in serit.Items)
            OgeCevir(oge);
    }

    /// <summary>Tablodaki açılır liste sütununun başlığını ve metin seçeneklerini çevirir.</summary>
    public static void ComboSutunuCevir(DataGridViewComboBoxColumn sutun)
    {
        if (sutun is null || OrtakDil.TurkceSeciliMi) return;
        sutun.HeaderText = OrtakDil.Metin(sutun.HeaderText);
        // A bound column takes its items from the data source, so the items are rewritten only
        // when the column is unbound.
        if (sutun.DataSource is not null) return;
        for (int i = 0; i < sutun.Items.Count; i++)
            if (sutun.Items[i] is string ham) sutun.Items[i] = OrtakDil.Metin(ham);
    }

    private static void AltlariGez(Control ust)
    {
        foreach (Control kontrol in ust.Controls)
        {
            Cevir(kontrol);
            AltlariGez(kontrol);
        }
    }

    private static void OgeCevir(ToolStripItem oge)
    {
        if (oge is ToolStripSeparator) return;
        oge.Text = OrtakDil.Metin(oge.Text);
        if (!string.IsNullOrEmpty(oge.ToolTipText)) oge.ToolTipText = OrtakDil.Metin(oge.ToolTipText);
        if (oge is ToolStripDropDownItem dd)
            foreach (ToolStripItem alt in dd.DropDownItems)
                OgeCevir(alt);
    }

    private static void Cevir(Control kontrol)
    {
        switch (kontrol)
        {
            case Label:
            case ButtonBase:
            case GroupBox:
                kontrol.Text = OrtakDil.Metin(kontrol.Text);
                break;
            case TabControl tc:
                foreach (TabPage tp in tc.TabPages) tp.Text = OrtakDil.Metin(tp.Text);
                break;
            case ComboBox cmb when cmb.DropDownStyle == ComboBoxStyle.DropDownList && cmb.DataSource is null:
                // Replacing an item can change the selection, so the index is saved and then
                // restored. A value of -1 stays -1.
                int secili = cmb.SelectedIndex;
                for (int i = 0; i < cmb.Items.Count; i++)
                    if (cmb.Items[i] is string ham && OrtakDil.Metin(ham) is var cev && cev != ham) cmb.Items[i] = cev;
                if (secili < cmb.Items.Count) cmb.SelectedIndex = secili;
                break;
            case ToolStrip serit:
                foreach (ToolStripItem oge in serit.Items) OgeCevir(oge);
                break;
            case TreeView agac:
                AgacCevir(agac.Nodes);
                break;
            case DataGridView dgv:
                foreach (DataGridViewColumn sutun in dgv.Columns)
                {
                    sutun.HeaderText = OrtakDil.Metin(sutun.HeaderText);
                    if (sutun is DataGridViewComboBoxColumn cs) ComboSutunuCevir(cs);
                }
                break;
        }
    }

    private static void AgacCevir(TreeNodeCollection dugumler)
    {
        foreach (TreeNode dugum in dugumler)
        {
            // When the node has no Name, it is given the untranslated text before Text is
            // overwritten.
            if (string.IsNullOrEmpty(dugum.Name)) dugum.Name = dugum.Text;
            dugum.Text = OrtakDil.Metin(dugum.Text);
            AgacCevir(dugum.Nodes);
        }
    }
}
