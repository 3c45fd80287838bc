/*
 * Loads, checks and stores layer profiles, and shows a detail dialog for the grid row picked in
 * LayerSelector. A profile travels either as Base64 text wrapping UTF-8 JSON (ToBase64Json and
 * TryDecodeProfile) or inside a zip archive, where ReadArchiveEntries turns the XML parts into a
 * map from cell reference to text and TryLoadArchive turns rows of that map into Layer items. Both
 * load paths end in ValidateProfile, so a profile is only reported as loaded once it meets the
 * same ordering and range rules. ShowDetailDialog builds a modal form whose button handlers live
 * on a DetailContext filled in before the form is shown.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;
using System.IO.Compression;
using System.Xml.Linq;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Encodes in the reverse order of TryDecodeProfile: JSON text, then UTF-8 bytes, then Base64.
    /// </summary>
    private static string ToBase64Json(ImportResult options) =>
        Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(options)));

    private static bool TryDecodeProfile(string? encoded, out ImportResult options, out string error)
    {
        options = new();
        error = string.Empty;
        // Null, empty or whitespace input fails here before any decoding is tried.
        if (string.IsNullOrWhiteSpace(encoded))
        {
            error = Resources.Messages.pr();
            return false;
        }

        // Bad Base64 or malformed JSON throws inside this block; the catch turns it into a false
        // result with the exception message appended.
        try
        {
            var json = Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
            // A JSON literal null deserializes to null; the empty ImportResult that replaces it
            // then fails the item-count check in ValidateProfile.
            options = JsonSerializer.Deserialize<ImportResult>(json) ?? new();
            return ValidateProfile(options, out error);
        }
        catch (Exception ex)
        {
            error = Resources.Messages.aCF() + ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Checks that there are at least four items, that Description is one of two accepted values,
    /// and that each layer stays in range and in order relative to the layer before it. On the
    /// first failure it returns false with a message that names the layer by its 1-based position.
    /// </summary>
    private static bool ValidateProfile(ImportResult options, out string error)
    {
        error = string.Empty;
        if (options.Items.Count < 4)
        {
            error = Resources.Messages.TN();
            return false;
        }

        if (options.Description != Resources.Messages.BWF() && options.Description != Resources.Messages.BRq())
        {
            error = Resources.Messages.qx();
            return false;
        }

        // The trackers start at values that any valid first layer passes: -1 for Left, Right and
        // Bottom, and positive infinity for Top.
        var lastDepth = -1.0;
        var last = double.PositiveInfinity;
        var lastDepthTop = -1.0;
        var lastCumulative = -1.0;
        for (var i = 0; i < options.Items.Count; i++)
        {
            var layer = options.Items[i];
            if (!double.IsFinite(layer.Left) || layer.Left <= 0 || layer.Left > 10)
            {
                error = Resources.Messages.gA() + (i + 1) + Resources.Messages.BWf();
                return false;
            }

            // Left must rise strictly from layer to layer; 0.5 followed by 0.5 fails.
            if (layer.Left <= lastDepth)
            {
                error = Resources.Messages.gA() + (i + 1) + Resources.Messages.BWG();
                return false;
            }

            if (!double.IsFinite(layer.Top) || layer.Top <= 0 || layer.Top > 1.05)
            {
                error = Resources.Messages.gA() + (i + 1) + Resources.Messages.BWg();
                return false;
            }

            // Top may not rise by more than 0.015 over the previous layer: after 0.900, a value of
            // 0.914 passes and 0.920 fails.
            if (layer.Top > last + 0.015)
            {
                error = Resources.Messages.gA() + (i + 1) + Resources.Messages.BWH();
                return false;
            }

            if (!double.IsFinite(layer.Right) || layer.Right < 0 || layer.Right > 50)
            {
                error = Resources.Messages.gA() + (i + 1) + Resources.Messages.BWh();
                return false;
            }

            // Right may fall by at most 0.1 from the previous layer: after 3.0, a value of 2.95
            // passes and 2.85 fails.
            if (layer.Right + 0.1 < lastDepthTop)
            {
                error = Resources.Messages.gA() + (i + 1) + Resources.Messages.BWI();
                return false;
            }

            // The upper bound for Bottom depends on Description: 1.5 for one accepted value and
            // 1e9 for the other, and the error text is chosen the same way.
            var maxVelocity = options.Description == Resources.Messages.BRq() ? 1.5 : 1_000_000_000;
            if (!double.IsFinite(layer.Bottom) || layer.Bottom < 0 || layer.Bottom > maxVelocity)
            {
                error = options.Description == Resources.Messages.BRq()
                    ? Resources.Messages.gA() + (i + 1) + Resources.Messages.BWJ()
                    : Resources.Messages.gA() + (i + 1) + Resources.Messages.BWi();
                return false;
            }

            // Bottom must not fall, apart from a 1e-8 allowance for rounding.
            if (layer.Bottom + 1e-8 < lastCumulative)
            {
                error = Resources.Messages.gA() + (i + 1) + Resources.Messages.BWj();
                return false;
            }

            // The trackers are updated only after every check on this layer passes, so each layer
            // is compared with the one directly before it.
            lastDepth = layer.Left;
            last = layer.Top;
            lastDepthTop = layer.Right;
            lastCumulative = layer.Bottom;
        }

        // The final layer's Left must be at least 1.
        if (options.Items[^1].Left < 1)
        {
            error = Resources.Messages.qy();
            return false;
        }

        if (options.Items.Max(x => x.Left) <= 0)
        {
            error = Resources.Messages.akt();
            return false;
        }

        return true;
    }

    private void OnSelectClick(object? sender, EventArgs e)
    {
        // SelectedIndex is used directly as a row index into del; -1 (no selection) or an index
        // past the last row shows an information message instead.
        var index = LayerSelector.SelectedIndex;
        if (index < 0 || index >= del.Rows.Count)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.awj()), Lang.Translate(Resources.Messages.aiT()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var row = del.Rows[index];
        // Runs on the row before ShowDetailDialog reads the row's cells.
        FillDefaultCells(row);
        ShowDetailDialog(index, row);
    }

    private void ShowDetailDialog(int index, DataGridViewRow row)
    {
        // The context carries the row, this window, the row index and, further down, the dialog
        // and its controls, so that its handlers can reach them all.
        var context = new DetailContext();
        context.ActiveRow = row;
        context.MainWindow = this;
        context.LoadCount = index;
        using var form = new Form
        {
            Text = Resources.Messages.BWK() + Convert.ToString(context.ActiveRow.Cells[1].Value),
            StartPosition = FormStartPosition.CenterParent,
            MinimumSize = new Size(980,650),
            Size = new Size(1120,740),
            Font = new Font(Resources.Messages.k(),9)
        };
        context.Dialog = form;

        var tabs = new TabControl { Dock = DockStyle.Fill };
        var grid = new TabPage(Resources.Messages.YI()) { Padding = new Padding(10) };
        var axis = new TabPage(Resources.Messages.aCD()) { Padding = new Padding(10) };
        tabs.TabPages.Add(grid);
        tabs.TabPages.Add(axis);
        form.Controls.Add(tabs);

        // Three rows: a 64-pixel header, a table that takes the remaining height, and a 100-pixel
        // strip of inputs.
        var gridPanel = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 3, ColumnCount = 1 };
        gridPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 64));
        gridPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
        gridPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 100));
        grid.Controls.Add(gridPanel);

        var gridHeaders = new Label
        {
            Dock = DockStyle.Fill,
            Text = Resources.Messages.aqo(),
            ForeColor = Color.FromArgb(45,90,130)
        };
        gridPanel.Controls.Add(gridHeaders, 0, 0);

        var table = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            BackgroundColor = Color.White
        };
        context.LibraryGrid = table;
        table.Columns.Add(Resources.Messages.adT(), Resources.Messages.adT());
        table.Columns.Add(Resources.Messages.aSL(), Resources.Messages.aoy());
        table.Columns.Add(Resources.Messages.Xk(), Resources.Messages.aCL());
        table.Columns.Add(Resources.Messages.aRi(), Resources.Messages.BWk());
        // Fill weights are relative, so with a total of 540 the last column gets about 155/540,
        // roughly 29% of the width.
        table.Columns[0].FillWeight = 115;
        table.Columns[1].FillWeight = 125;
        table.Columns[2].FillWeight = 145;
        table.Columns[3].FillWeight = 155;
        // The reference table holds eight fixed rows built from resource text and cannot be
        // edited.
        table.Rows.Add(Resources.Messages.BCT(), Resources.Messages.BWL(), Resources.Messages.BWl(), Resources.Messages.wG());
        table.Rows.Add(Resources.Messages.BjQ(), Resources.Messages.aCr(), Resources.Messages.BWM(), Resources.Messages.afX());
        table.Rows.Add(Resources.Messages.Bjq(), Resources.Messages.aCq(), Resources.Messages.BWm(), Resources.Messages.Pw());
        table.Rows.Add(Resources.Messages.BjR(), Resources.Messages.ahG(), Resources.Messages.BWN(), Resources.Messages.XO());
        table.Rows.Add(Resources.Messages.Bjr(), Resources.Messages.BWn(), Resources.Messages.BTe(), Resources.Messages.aHF());
        table.Rows.Add(Resources.Messages.aKi(), Resources.Messages.BWO(), Resources.Messages.afY(), Resources.Messages.aqu());
        table.Rows.Add(Resources.Messages.aKk(), Resources.Messages.ava(), Resources.Messages.afY(), Resources.Messages.aqu());
        table.Rows.Add(Resources.Messages.aCC(), Resources.Messages.aCy(), Resources.Messages.BWo(), Resources.Messages.Sq());
        gridPanel.Controls.Add(table, 0, 1);

        var pointPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight, Padding = new Padding(4,13,4,4) };
        pointPanel.Controls.Add(new Label { Text = Resources.Messages.BKe(), AutoSize = true, Margin = new Padding(0,8,5,0) });
        // The stored value from cell 29 is clamped to 1–100 because setting NumericUpDown.Value
        // outside Minimum/Maximum throws ArgumentOutOfRangeException.
        var point = new NumericUpDown { DecimalPlaces = 2, Minimum = 1, Maximum = 100, Increment = 0.1M, Width = 90, Value = (decimal)Math.Clamp(ParseDouble(context.ActiveRow.Cells[29].Value, 2), 1, 100) };
        context.FirstInput = point;
        pointPanel.Controls.Add(point);
        pointPanel.Controls.Add(new Label { Text = Resources.Messages.BrN(), AutoSize = true, Margin = new Padding(18,8,5,0) });
        // The same clamping applies to cell 30, using this control's range of 0.001–1000.
        var lineWidth = new NumericUpDown { DecimalPlaces = 3, Minimum=0.001M,Maximum=1000,Increment=0.1M,Width=100,Value=(decimal)Math.Clamp(ParseDouble(context.ActiveRow.Cells[30].Value,0.5),0.001,1000) };
        context.SecondInput = lineWidth;
        pointPanel.Controls.Add(lineWidth);
        var update = new Button { Text = Resources.Messages.aDX(), AutoSize = true, Margin = new Padding(18,1,0,0), Height = 32 };
        // The update button is handled by the context's SaveValues and the next button by
        // SelectFromLibrary.
        update.Click += context.SaveValues;
        pointPanel.Controls.Add(update);
        var reset = new Button { Text = Resources.Messages.aka(), AutoSize = true, Margin = new Padding(10,1,0,0), Height = 32 };
        reset.Click += context.SelectFromLibrary;
        pointPanel.Controls.Add(reset);
        pointPanel.Controls.Add(new Label{Text=Resources.Messages.qc(),AutoSize=true,ForeColor=Color.DimGray,Margin=new Padding(18,8,0,0)});
        gridPanel.Controls.Add(pointPanel,0,2);

        // The second tab has a 70-pixel button row, a table that fills the middle, and a 66-pixel
        // status line.
        var axisPanel = new TableLayoutPanel { Dock=DockStyle.Fill,RowCount=3,ColumnCount=1 };
        axisPanel.RowStyles.Add(new RowStyle(SizeType.Absolute,70));
        axisPanel.RowStyles.Add(new RowStyle(SizeType.Percent,100));
        axisPanel.RowStyles.Add(new RowStyle(SizeType.Absolute,66));
        axis.Controls.Add(axisPanel);

        var buttons = new FlowLayoutPanel{Dock=DockStyle.Fill,Padding=new Padding(0,8,0,6)};
        var addRow = new Button { Text = Resources.Messages.tH(), AutoSize = true, Height = 34 };
        var removeRow = new Button { Text = Resources.Messages.tJ(), AutoSize = true, Height = 34, Margin = new Padding(10,0,0,0) };
        var restore = new Button { Text = Resources.Messages.amS(), AutoSize = true, Height = 34, Margin = new Padding(10,0,0,0) };
        buttons.Controls.Add(addRow); buttons.Controls.Add(removeRow); buttons.Controls.Add(restore);
        axisPanel.Controls.Add(buttons,0,0);

        var axisTable = new DataGridView
        {
            Dock=DockStyle.Fill,
            ReadOnly=true,
            AllowUserToAddRows=false,
            AllowUserToDeleteRows=false,
            RowHeadersVisible=false,
            AutoSizeColumnsMode=DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor=Color.White
        };
        context.PreviewGrid = axisTable;
        axisTable.Columns.Add(Resources.Messages.BWP(), Resources.Messages.BWp());
        axisTable.Columns.Add(Resources.Messages.EN(), Resources.Messages.Bmk());
        axisTable.Columns.Add(Resources.Messages.Bsm(), Resources.Messages.BWQ());
        axisTable.Columns.Add(Resources.Messages.BWq(), Resources.Messages.BWR());
        axisTable.Columns.Add(Resources.Messages.BWr(), Resources.Messages.qt());
        axisPanel.Controls.Add(axisTable,0,1);

        var preview = new Label { Dock=DockStyle.Fill,ForeColor=Color.DimGray,Padding=new Padding(2,9,2,2) };
        context.StatusLabel = preview;
        axisPanel.Controls.Add(preview,0,2);

        // These handlers are attached only after PreviewGrid and StatusLabel are assigned to the
        // context.
        addRow.Click += context.ShowHelp;
        removeRow.Click += context.BrowseFile;
        restore.Click += context.ClearSelection;
        // Fills the preview before the form opens; ShowDialog then blocks until it closes, and the
        // using declaration disposes the form afterwards.
        context.RefreshPreview();
        form.ShowDialog(this);
    }
    private static void ExportDataFile(IWin32Window owner)
    {
        // The report is looked up under the application's base directory; if it is missing, an
        // error is shown and nothing is copied.
        var reportPath = Path.Combine(AppContext.BaseDirectory, Resources.Messages.BWS(), Resources.Messages.BWs());
        if (!File.Exists(reportPath))
        {
            MessageDialogs.ShowMessage(owner, Lang.Translate(Resources.Messages.tI()), Lang.Translate(Resources.Messages.ayC()), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }

        using var save = new SaveFileDialog
        {
            Filter = Lang.Translate(Resources.Messages.tD()),
            FileName = Lang.Translate(Resources.Messages.BWT()),
            Title = Lang.Translate(Resources.Messages.abZ())
        };
        // Cancelling the save dialog returns without a message.
        if (save.ShowDialog(owner) != DialogResult.OK)
            return;
        // Passing true overwrites an existing file at the chosen path; exceptions from the copy
        // are not caught here.
        File.Copy(reportPath, save.FileName, true);
        MessageDialogs.ShowMessage(owner, Lang.Translate(Resources.Messages.ayE()), Lang.Translate(Resources.Messages.ayD()), MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
    private static bool TryLoadArchive(string path, out ImportResult options, out string error)
    {
        options = new ImportResult();
        error = string.Empty;
        try
        {
            var values = ReadArchiveEntries(path);
            var projectName = GetValueOrEmpty(values, Resources.Messages.BWt());
            var methodValue = GetValueOrEmpty(values, Resources.Messages.BWU());
            // Code falls back to the archive's file name without extension when the project-name
            // cell is blank.
            options.Code = string.IsNullOrWhiteSpace(projectName) ? Path.GetFileNameWithoutExtension(path) : projectName.Trim();
            // The match is a case-insensitive substring test, so Description always ends up as one
            // of the two values that ValidateProfile accepts.
            options.Description = methodValue.Contains(Resources.Messages.BRq(), StringComparison.OrdinalIgnoreCase) ? Resources.Messages.BRq() : Resources.Messages.BWF();
            // Rows 8 through 2000 inclusive are scanned, and fully blank rows are skipped, so gaps
            // between data rows are allowed.
            for (var row=8; row<=2000; row++)
            {
                var depth = GetValueOrEmpty(values, Resources.Messages.ES() + row);
                var cumulative = GetValueOrEmpty(values, Resources.Messages.Bue() + row);
                var topDepth = GetValueOrEmpty(values, Resources.Messages.Em() + row);
                // The column read for the fourth value depends on the Description chosen above.
                var ratio = GetValueOrEmpty(values, (options.Description==Resources.Messages.BRq() ? Resources.Messages.BWu() : Resources.Messages.Bsm()) + row);
                if (string.IsNullOrWhiteSpace(depth) && string.IsNullOrWhiteSpace(cumulative) && string.IsNullOrWhiteSpace(topDepth) && string.IsNullOrWhiteSpace(ratio))
                    continue;
                // A row that is only partly filled, or that has text which will not parse, fails
                // the whole load and the message reports its row number.
                if (!TryParseNumber2(depth,out var depthValue) || !TryParseNumber2(cumulative,out var cumulativeValue) || !TryParseNumber2(topDepth,out var topValue) || !TryParseNumber2(ratio,out var ratioValue))
                {
                    error = Resources.Messages.BWV() + row + Resources.Messages.BWv();
                    return false;
                }
                // The depth, cumulative, top-depth and ratio cells map to Left, Top, Right and
                // Bottom respectively.
                options.Items.Add(new Layer { Left=depthValue,Top=cumulativeValue,Right=topValue,Bottom=ratioValue });
            }
            if (!ValidateProfile(options,out error))
                return false;
            return true;
        }
        catch (Exception ex)
        {
            // Also catches InvalidDataException from ReadArchiveEntries when the required workbook
            // part is missing, as well as zip and XML errors.
            error = Resources.Messages.tB() + ex.Message;
            return false;
        }
    }
    private static bool TryParseNumber2(string value, out double result)
    {
        // Tries three parses in turn: invariant culture ("1.5"), then the current decimal culture,
        // then invariant after replacing commas with dots, so "1,5" becomes "1.5" and gives 1.5.
        // An empty string fails all three.
        return double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result)
            || double.TryParse(value, System.Globalization.NumberStyles.Float, CurrentDecimalCulture(), out result)
            || double.TryParse(value.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
    }
    private static string GetValueOrEmpty(IReadOnlyDictionary<string,string> values, string name)
    {
        // A missing key gives an empty string, which the blank-row check in TryLoadArchive treats
        // as an empty cell.
        return values.TryGetValue(name, out var value) ? value : string.Empty;
    }
    private static Dictionary<string,string> ReadArchiveEntries(string path)
    {
        using var zip = ZipFile.OpenRead(path);
        var strings = new List<string>();
        // The shared-string part is optional. When present, the list position of each entry is the
        // index that cells of the shared type refer to, and each entry's text pieces are joined in
        // document order.
        var sharedStrings = zip.GetEntry(Resources.Messages.BWW());
        if (sharedStrings!=null)
        {
            using var stream = sharedStrings.Open();
            var doc = XDocument.Load(stream);
            foreach (var item in doc.Descendants().Where(x=>x.Name.LocalName==Resources.Messages.BWx()))
                strings.Add(string.Concat(item.Descendants().Where(x=>x.Name.LocalName==Resources.Messages.BWy()).Select(x=>x.Value)));
        }
        // The workbook part is required; if it is absent, InvalidDataException is thrown.
        using var workbookStream = zip.GetEntry(Resources.Messages.BUp())?.Open() ?? throw new InvalidDataException(Resources.Messages.aJG());
        var workbook = XDocument.Load(workbookStream);
        // Keys are compared case-insensitively, so references differing only in letter case hit
        // the same entry.
        var result = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);
        foreach (var cell in workbook.Descendants().Where(x=>x.Name.LocalName==Resources.Messages.BWm()))
        {
            var reference = cell.Attribute(Resources.Messages.BWw())?.Value ?? string.Empty;
            if (reference.Length==0)
                continue;
            var type = cell.Attribute(Resources.Messages.BsO())?.Value ?? string.Empty;
            string value;
            // One cell type takes its text from matching descendant elements joined together;
            // every other type uses the first direct child value element.
            if (type==Resources.Messages.BWX())
            {
                value = string.Concat(cell.Descendants().Where(x=>x.Name.LocalName==Resources.Messages.BWx()).Select(x=>x.Value));
            }
            else
            {
                value = cell.Elements().FirstOrDefault(x=>x.Name.LocalName==Resources.Messages.BWy())?.Value ?? string.Empty;
            }
            // For the shared type the value is read as an index into the shared strings; a
            // non-numeric or out-of-range index leaves the raw value in place.
            if (type==Resources.Messages.Ep() && int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var index) && index>=0 && index<strings.Count)
                value = strings[index];
            // A later cell with the same reference overwrites the earlier one.
            result[reference]=value;
        }
        return result;
    }
}
