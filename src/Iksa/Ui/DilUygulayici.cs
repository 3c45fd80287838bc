/*
 * Translates the visible text of WinForms controls through Dil.C and does nothing unless
 * Dil.IngilizceMi is true. Each public Uygula overload checks that flag first, then walks either a
 * control tree or a tool strip's items. Cevirme decides, by control type, which text property to
 * overwrite, handing menus, tree nodes and combo box items to their own recursive helpers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Services;

namespace Iksa.Ui;

public static class DilUygulayici
{
    /// <summary>One interface text in the active language.</summary>
    public static string Cevir(string metin) => Iksa.Core.Services.Dil.C(metin ?? string.Empty);

    /// <summary>
    /// Only descendants are translated; the root control's own Text is left as it is.
    /// </summary>
    public static void Uygula(Control kok)
    {
        if (kok is null || !Iksa.Core.Services.Dil.IngilizceMi)
            return;
        OzKontrolleriGez(kok);
    }

    /// <summary>
    /// For a Form argument this overload is chosen over the Control one, and it also translates the
    /// caption.
    /// </summary>
    public static void Uygula(Form form)
    {
        if (form is null || !Iksa.Core.Services.Dil.IngilizceMi)
            return;
        form.Text = Iksa.Core.Services.Dil.C(form.Text);
        OzKontrolleriGez(form);
    }

    public static void Uygula(ToolStrip serit)
    {
        if (serit is null || !Iksa.Core.Services.Dil.IngilizceMi)
            return;
        foreach (System.Windows.Forms.ToolStripItem oge in serit.Items)
            ToolStripCevir(oge);
    }

    /// <summary>
    /// Separators are skipped, and drop-down items recurse into their sub-items, so nested menus of
    /// any depth are covered.
    /// </summary>
    private static void ToolStripCevir(System.Windows.Forms.ToolStripItem oge)
    {
        if (oge is System.Windows.Forms.ToolStripSeparator)
            return;
        oge.Text = Iksa.Core.Services.Dil.C(oge.Text);
        if (oge is System.Windows.Forms.ToolStripDropDownItem dd)
            foreach (System.Windows.Forms.ToolStripItem alt in dd.DropDownItems)
                ToolStripCevir(alt);
    }

    /// <summary>
    /// Depth-first: each child is translated before its own children, which reaches controls inside
    /// panels and group boxes.
    /// </summary>
    private static void OzKontrolleriGez(Control ust)
    {
        foreach (Control kontrol in ust.Controls)
        {
            Cevirme(kontrol);
            OzKontrolleriGez(kontrol);
        }
    }

    /// <summary>
    /// Controls of any other type, and editable combo boxes, are left unchanged.
    /// </summary>
    private static void Cevirme(Control kontrol)
    {
        switch (kontrol)
        {
            case Label:
            case Button:
            case CheckBox:
            case RadioButton:
            case GroupBox:
                kontrol.Text = SekilmeliCevir(kontrol.Text);
                break;
            case TabControl tc:
                foreach (TabPage tp in tc.TabPages)
                    tp.Text = Iksa.Core.Services.Dil.C(tp.Text);
                break;
            case ComboBox cmb when cmb.DropDownStyle == ComboBoxStyle.DropDownList:
                BoundCombosC(cmb);
                break;
            case ToolStrip strip:
                foreach (System.Windows.Forms.ToolStripItem oge in strip.Items)
                    ToolStripCevir(oge);
                break;
            case TreeView agac:
                AgaciCevir(agac.Nodes);
                break;
            case DataGridView dgv:
                foreach (DataGridViewColumn sutun in dgv.Columns)
                    sutun.HeaderText = Iksa.Core.Services.Dil.C(sutun.HeaderText);
                break;
        }
    }

    /// <summary>
    /// When the text starts with digits followed by a space, the digits, the space and the next
    /// character are kept and only the rest goes to Dil.C. For example, "12 -Kat" has its first
    /// space at 2, so "12 -" is kept and "Kat" is translated. Any other text is translated whole.
    /// </summary>
    internal static string SekilmeliCevir(string yazi)
    {
        if (string.IsNullOrEmpty(yazi))
            return Iksa.Core.Services.Dil.C(yazi);
        int ilkBosluk = yazi.IndexOf(" ", StringComparison.Ordinal);
        if (ilkBosluk > 0 && yazi.Substring(0, ilkBosluk).All(char.IsDigit))
            return yazi.Substring(0, ilkBosluk + 2) + Iksa.Core.Services.Dil.C(yazi.Substring(ilkBosluk + 2));
        return Iksa.Core.Services.Dil.C(yazi);
    }

    /// <summary>
    /// An unnamed node gets its original text as Name before the caption changes, so the
    /// untranslated text stays reachable through Name.
    /// </summary>
    private static void AgaciCevir(TreeNodeCollection dugumler)
    {
        foreach (TreeNode dugum in dugumler)
        {
            if (string.IsNullOrEmpty(dugum.Name))
                dugum.Name = dugum.Text;
            dugum.Text = Iksa.Core.Services.Dil.C(dugum.Text);
            AgaciCevir(dugum.Nodes);
        }
    }

    /// <summary>
    /// Data-bound combos return early, since their items come from DataSource. Only string items
    /// are replaced, and SelectedIndex is reapplied afterwards if any item was replaced, so the
    /// same position stays selected, or none if it was -1.
    /// </summary>
    private static void BoundCombosC(ComboBox cmb)
    {
        if (cmb.DataSource is not null)
            return;
        if (cmb.Items.Count == 0)
            return;
        int secili = cmb.SelectedIndex;
        bool sildi = false;
        for (int i = 0; i < cmb.Items.Count; i++)
        {
            if (cmb.Items[i] is not string ham) continue;
            string cev = Iksa.Core.Services.Dil.C(ham);
            // The reference check is a quick test before the value comparison; only items whose
            // text actually changed are written back.
            if (!ReferenceEquals(cev, ham) && cev != ham)
            {
                cmb.Items[i] = cev;
                sildi = true;
            }
        }
        if (sildi)
            cmb.SelectedIndex = secili;
    }
}
