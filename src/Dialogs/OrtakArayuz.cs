/*
 * Wraps the WinForms message box so every caption and text passes through OrtakDil.Metin, with one
 * overload per MessageBox.Show signature, with and without an owner window. ReportError hands the
 * error to OrtakSessizHata.Kaydet and shows a warning only when that call returns true.
 * SaveFileHelper reads a SaveFileDialog's selected filter and file name to decide whether the path
 * changes extension, and ResolvePdfPath runs an OrtakPdf conversion that falls back to the
 * unconverted path with a warning.
 */
using System;
using System.IO;
using System.Windows.Forms;
using App.Text;
using QuadeLin.Ortak;

namespace Dialogs;

/// <summary>
/// Dil çevirili ileti kutuları ve hata bildirimi.
/// </summary>
internal static class MessageBoxes
{
    /// <summary>
    /// Unlike the ShowMessage overloads, this shows only a localized body with the default caption
    /// and buttons.
    /// </summary>
    public static DialogResult ShowText(string c)
    {
        return MessageBox.Show(Localize(c));
    }

    public static DialogResult ShowMessage(string c, string d)
    {
        return MessageBox.Show(Localize(c), Localize(d));
    }

    public static DialogResult ShowMessage(string c, string d, MessageBoxButtons e)
    {
        return MessageBox.Show(Localize(c), Localize(d), e);
    }

    public static DialogResult ShowMessage(string c, string d, MessageBoxButtons e, MessageBoxIcon f)
    {
        return MessageBox.Show(Localize(c), Localize(d), e, f);
    }

    public static DialogResult ShowMessage(string c, string d, MessageBoxButtons e, MessageBoxIcon f, MessageBoxDefaultButton g)
    {
        return MessageBox.Show(Localize(c), Localize(d), e, f, g);
    }

    public static DialogResult ShowMessage(string c, string d, MessageBoxButtons e, MessageBoxIcon f, MessageBoxDefaultButton g, MessageBoxOptions h)
    {
        return MessageBox.Show(Localize(c), Localize(d), e, f, g, h);
    }

    public static DialogResult ShowMessage(IWin32Window c, string d)
    {
        return MessageBox.Show(c, Localize(d));
    }

    public static DialogResult ShowMessage(IWin32Window c, string d, string e)
    {
        return MessageBox.Show(c, Localize(d), Localize(e));
    }

    public static DialogResult ShowMessage(IWin32Window c, string d, string e, MessageBoxButtons f)
    {
        return MessageBox.Show(c, Localize(d), Localize(e), f);
    }

    public static DialogResult ShowMessage(IWin32Window c, string d, string e, MessageBoxButtons f, MessageBoxIcon g)
    {
        return MessageBox.Show(c, Localize(d), Localize(e), f, g);
    }

    public static DialogResult ShowMessage(IWin32Window c, string d, string e, MessageBoxButtons f, MessageBoxIcon g, MessageBoxDefaultButton h)
    {
        return MessageBox.Show(c, Localize(d), Localize(e), f, g, h);
    }

    public static DialogResult ShowMessage(IWin32Window c, string d, string e, MessageBoxButtons f, MessageBoxIcon g, MessageBoxDefaultButton h, MessageBoxOptions i)
    {
        return MessageBox.Show(c, Localize(d), Localize(e), f, g, h, i);
    }

    /// <summary>
    /// Every string shown by the overloads above is routed through here, so translation happens in
    /// one place.
    /// </summary>
    private static string Localize(string s)
    {
        return OrtakDil.Metin(s);
    }

    public static void ReportError(IWin32Window owner, string c, string d, string e, Exception ex)
    {
        // Any exception from recording, building the text or showing the box is swallowed by the
        // empty catch, so this method never throws to its caller.
        try
        {
            // When Kaydet returns false the method returns without showing anything.
            if (!OrtakSessizHata.Kaydet(c, d, ex))
            {
                return;
            }

            // OrtakDil.Sec picks between d and e; the exception message is appended after Text007
            // only when ex is non-null.
            string c2 = OrtakDil.Sec(d, e) + ((ex == null) ? string.Empty : (TextTable.Text007() + ex.Message));
            MessageBox.Show(owner, c2, OrtakDil.Sec(TextTable.Text008(), TextTable.Text009()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        catch
        {
        }
    }
}

internal static class SaveFileHelper
{
    public static string BuildFileFilter(string c)
    {
        return OrtakDil.Metin(c) + TextTable.Text010();
    }

    public static bool HasExpectedExtension(SaveFileDialog c)
    {
        // A file name accepted by PdfMi counts as expected whatever filter is selected.
        if (OrtakPdf.PdfMi(c.FileName))
        {
            return true;
        }

        // A null Filter becomes an empty string, which splits into one part and fails the length
        // check below.
        string[] filterParts = (c.Filter ?? string.Empty).Split('|');
        // Filter holds description/pattern pairs and FilterIndex is 1-based, so FilterIndex ==
        // Length/2 means the last pair is selected: with four parts that is index 2, and its
        // pattern must equal Text011, ignoring case and surrounding spaces.
        return filterParts.Length >= 2 && filterParts[filterParts.Length - 1].Trim().Equals(TextTable.Text011(), StringComparison.OrdinalIgnoreCase) && c.FilterIndex == filterParts.Length / 2;
    }

    public static string ResolveSavePath(SaveFileDialog c)
    {
        if (!HasExpectedExtension(c))
        {
            return c.FileName;
        }

        return Path.ChangeExtension(c.FileName, TextTable.Text012());
    }

    /// <summary>Kaydetme iletişim kutusunda PDF seçildiyse DOCX yolu PDF'e çevrilir;
    /// dönüşüm olmazsa uyarılır ve DOCX yolu döner.</summary>
    public static string ResolvePdfPath(IWin32Window? sahip, SaveFileDialog c)
    {
        if (!HasExpectedExtension(c))
        {
            return c.FileName;
        }

        // The source is the dialog name with the Text012 extension, and the target is the same
        // name with the Text013 extension.
        return ConvertDocxToPdf(sahip, ResolveSavePath(c), Path.ChangeExtension(c.FileName, TextTable.Text013()));
    }

    /// <summary>DOCX <paramref name="docx"/>'ten PDF <paramref name="pdf"/>'e çevir.</summary>
    public static string ConvertDocxToPdf(IWin32Window? sahip, string docx, string pdf)
    {
        Cursor current = Cursor.Current;
        // The previous cursor is restored in the finally block even if DocxtenPdf throws, and such
        // an exception still reaches the caller.
        Cursor.Current = Cursors.WaitCursor;
        bool converted;
        string message;
        try
        {
            converted = OrtakPdf.DocxtenPdf(docx, pdf, out message);
        }
        finally
        {
            Cursor.Current = current;
        }

        if (converted)
        {
            return pdf;
        }

        // On failure the user sees the source path and the converter's message, and the caller
        // gets the unconverted path back.
        MessageBox.Show(sahip, OrtakDil.Sec(TextTable.Text014(), TextTable.Text015()) + docx + TextTable.Text016() + message, TextTable.Text017(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return docx;
    }
}
