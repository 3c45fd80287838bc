using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renvefen.Core.Uygulama;

namespace GarbeRia;

/// <summary>
/// The workbench's Word report: a title block, section headings, paragraphs, tables and figures,
/// written as a .docx through the shared DocxWriter.
/// </summary>
internal sealed class ReportBuilder
{
    private readonly DocxWriter writer = new DocxWriter();

    public string Title => writer.Title;

    public void SetTitle(string title) => writer.Title = title ?? string.Empty;

    /// <summary>The report's main title.</summary>
    public void AddHeader(string text) => writer.Paragraph(text ?? string.Empty, DocxAlign.Center, bold: true, size: 16, after: 200);

    /// <summary>The subtitle under the main title.</summary>
    public void AddNote(string text) => writer.Paragraph(text ?? string.Empty, DocxAlign.Center, italic: true, size: 12, after: 200);

    /// <summary>A small explanatory line.</summary>
    public void AddFootnote(string text) => writer.Paragraph(text ?? string.Empty, DocxAlign.Left, italic: true, size: 9, color: "555555");

    /// <summary>A main section heading.</summary>
    public void AddWarning(string text) => writer.Heading(text ?? string.Empty, 1);

    /// <summary>A sub-section heading.</summary>
    public void AddInfo(string text) => writer.Heading(text ?? string.Empty, 2);

    public void AddParagraph(string text, bool bold) => writer.Paragraph(text ?? string.Empty, DocxAlign.Left, bold);

    public void AddPageBreak() => writer.PageBreak();

    /// <summary>A table with a header row; widths are relative column widths.</summary>
    public void AddTable(IReadOnlyList<string> headers, IEnumerable<IReadOnlyList<string>> rows, int[]? widths)
    {
        var all = new List<string[]> { (headers ?? Array.Empty<string>()).Select(h => h ?? string.Empty).ToArray() };
        if (rows != null)
        {
            all.AddRange(rows.Select(r => (r ?? Array.Empty<string>()).Select(c => c ?? string.Empty).ToArray()));
        }
        writer.Table(all, widths, header: true);
    }

    /// <summary>A PNG figure <paramref name="widthInches"/> wide with its caption under it.</summary>
    public void AddImage(byte[] png, int pixelWidth, int pixelHeight, double widthInches, string caption)
    {
        if (png == null || png.Length == 0) return;
        writer.Image(new DocxImage { Data = png, Extension = "png", PixelWidth = Math.Max(1, pixelWidth), PixelHeight = Math.Max(1, pixelHeight) },
            string.Empty, widthInches * 2.54);
        if (!string.IsNullOrEmpty(caption))
        {
            writer.Paragraph(caption, DocxAlign.Center, italic: true, size: 9);
        }
    }

    public void SaveDocument(string path)
    {
        string? folder = Path.GetDirectoryName(Path.GetFullPath(path));
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        writer.Save(path);
    }

    public byte[] ToBytes() => writer.ToBytes();
}
