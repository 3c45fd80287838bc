/*
 * Provides a shared look for the UI: a fixed color palette, Segoe UI fonts, and factory helpers
 * that style forms, buttons, section titles and grids consistently. It also converts numbers and
 * HTML colors to and from text. SurfacePanel uses the same palette to draw a bordered white
 * container.
 */
using System.Drawing.Drawing2D;

namespace Iksa.Ui;

public static class Theme
{
    public static readonly Color WindowBack = Color.FromArgb(241, 244, 248);
    public static readonly Color Surface = Color.White;
    public static readonly Color SurfaceMuted = Color.FromArgb(248, 250, 252);
    public static readonly Color Border = Color.FromArgb(215, 222, 231);
    public static readonly Color Primary = Color.FromArgb(31, 92, 132);
    public static readonly Color PrimaryDark = Color.FromArgb(22, 67, 97);
    public static readonly Color Accent = Color.FromArgb(20, 142, 133);
    public static readonly Color Text = Color.FromArgb(31, 43, 55);
    public static readonly Color TextMuted = Color.FromArgb(94, 107, 121);
    public static readonly Color Warning = Color.FromArgb(224, 143, 45);
    public static readonly Color Danger = Color.FromArgb(190, 67, 67);
    public static readonly Color Success = Color.FromArgb(53, 145, 95);

    /// <summary>
    /// Each call returns a new Font instance.
    /// </summary>
    /// <summary>Font families of headers, interface text and drawing labels.</summary>
    public const string FontHeader = "Segoe UI";
    public const string FontUi = "Segoe UI";
    public const string FontPath = "Segoe UI";

    /// <summary>
    /// The caller owns the returned Font and disposes it. ApplyForm and CreateSectionTitle hand
    /// their instances to the control.
    /// </summary>
    public static Font HeaderFont(float size = 12) => new("Segoe UI", size, FontStyle.Regular);
    public static Font BodyFont(float size = 9.5f) => new("Segoe UI", size, FontStyle.Regular);

    public static void ApplyForm(Form form)
    {
        form.Font = BodyFont();
        form.BackColor = WindowBack;
        form.ForeColor = Text;
        form.StartPosition = FormStartPosition.CenterScreen;
    }

    // Combo/checkbox'i tek tik'te secilebilsin diye commit-on-change bagla.
    public static void CommitCheckAndComboImmediately(DataGridView grid)
    {
        // Check and combo edits stay dirty until the cell is left. Committing on the dirty event
        // makes the value take effect on the first click.
        grid.CurrentCellDirtyStateChanged += (_, _) => { if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell or DataGridViewComboBoxCell) grid.CommitEdit(DataGridViewDataErrorContexts.Commit); };
    }

    public static Button CreateButton(string text, EventHandler? click = null, bool primary = false)
    {
        Button b = new() { Text = text, AutoSize = true, MinimumSize = new Size(112, 34), FlatStyle = FlatStyle.Flat, BackColor = primary ? Primary : Surface, ForeColor = primary ? Color.White : Text, Padding = new Padding(10, 2, 10, 2), Cursor = Cursors.Hand, Margin = new Padding(4) };
        b.FlatAppearance.BorderColor = primary ? Primary : Border;
        // Hover darkens a primary button and gives a normal one a pale tint.
        b.FlatAppearance.MouseOverBackColor = primary ? PrimaryDark : Color.FromArgb(235, 241, 246);
        if (click is not null) b.Click += click;
        return b;
    }

    public static Label CreateSectionTitle(string text) => new()
    {
        Text = text,
        AutoSize = true,
        Font = HeaderFont(11),
        ForeColor = PrimaryDark,
        Margin = new Padding(4, 6, 4, 8)
    };

    /// <summary>
    /// Formats with the current culture. For example, Number(3.14159, 3) gives 3.142, and decimals
    /// of 0 or less round to an integer.
    /// </summary>
    public static string Number(double value, int decimals = 2) => decimals > 0 ? value.ToString("0." + new string('0', decimals)) : value.ToString("0");

    public static Color ParseColor(string value, Color fallback)
    {
        // Any parse failure from ColorTranslator.FromHtml yields fallback instead of throwing.
        try { return ColorTranslator.FromHtml(value); }
        catch { return fallback; }
    }

    /// <summary>
    /// Alpha is dropped. For example, Primary gives #1F5C84.
    /// </summary>
    public static string ToHtmlColor(Color color) => $"#{color.R:X2}{color.G:X2}{color.B:X2}";
}

public sealed class SurfacePanel : Panel
{
    /// <summary>
    /// Double buffering keeps the border repaint from flickering during resize.
    /// </summary>
    public SurfacePanel() { BackColor = Theme.Surface; Padding = new Padding(12); DoubleBuffered = true; }
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        using Pen pen = new(Theme.Border);
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        // DrawRectangle covers one pixel past the given size, so Width - 1 and Height - 1 keep the
        // right and bottom edges inside the panel.
        e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
    }
}
