// Stand-in: the .NET 5+ WinForms TaskDialog types that net48 lacks (called members only); the dialog
// is a plain modal form with the heading, the buttons and the verification check box.
namespace System.Windows.Forms;

public enum TaskDialogStartupLocation { CenterScreen = 0, CenterOwner = 1 }

public sealed class TaskDialogIcon
{
    private TaskDialogIcon(Drawing.Icon? simge) { Simge = simge; }
    internal Drawing.Icon? Simge { get; }
    public static TaskDialogIcon None { get; } = new(null);
    public static TaskDialogIcon Information { get; } = new(Drawing.SystemIcons.Information);
    public static TaskDialogIcon Warning { get; } = new(Drawing.SystemIcons.Warning);
    public static TaskDialogIcon Error { get; } = new(Drawing.SystemIcons.Error);
}

public sealed class TaskDialogButton
{
    private TaskDialogButton(string text, DialogResult sonuc) { Text = text; Sonuc = sonuc; }
    public string Text { get; }
    internal DialogResult Sonuc { get; }
    public static TaskDialogButton OK { get; } = new("OK", DialogResult.OK);
    public static TaskDialogButton Cancel { get; } = new("Cancel", DialogResult.Cancel);
    public static TaskDialogButton Yes { get; } = new("Yes", DialogResult.Yes);
    public static TaskDialogButton No { get; } = new("No", DialogResult.No);
}

public sealed class TaskDialogButtonCollection : Collections.ObjectModel.Collection<TaskDialogButton> { }

public sealed class TaskDialogVerificationCheckBox
{
    public TaskDialogVerificationCheckBox(string? text, bool isChecked = false) { Text = text; Checked = isChecked; }
    public string? Text { get; set; }
    public bool Checked { get; set; }
}

public sealed class TaskDialogPage
{
    public string? Caption { get; set; }
    public string? Heading { get; set; }
    public string? Text { get; set; }
    public TaskDialogIcon? Icon { get; set; }
    public TaskDialogButtonCollection Buttons { get; set; } = new();
    public TaskDialogVerificationCheckBox? Verification { get; set; }
}

public static class TaskDialog
{
    /// <summary>
    /// Unlike the .NET TaskDialog, which shows the native Windows task dialog, this builds a plain
    /// form of fixed 380×150 client size and never displays page.Icon.
    /// </summary>
    public static TaskDialogButton ShowDialog(IWin32Window? owner, TaskDialogPage page, TaskDialogStartupLocation startupLocation = TaskDialogStartupLocation.CenterOwner)
    {
        var dugmeler = page.Buttons.Count > 0 ? page.Buttons.ToList() : new List<TaskDialogButton> { TaskDialogButton.OK };
        using var form = new Form
        {
            Text = page.Caption ?? string.Empty,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false,
            StartPosition = owner != null && startupLocation == TaskDialogStartupLocation.CenterOwner ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
            ClientSize = new Drawing.Size(380, 150),
        };
        var duzen = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(12), WrapContents = false };
        if (!string.IsNullOrEmpty(page.Heading)) duzen.Controls.Add(new Label { AutoSize = true, Text = page.Heading, Font = new Drawing.Font(Control.DefaultFont, Drawing.FontStyle.Bold) });
        if (!string.IsNullOrEmpty(page.Text)) duzen.Controls.Add(new Label { AutoSize = true, Text = page.Text });
        CheckBox? kutu = null;
        if (page.Verification != null)
        {
            kutu = new CheckBox { AutoSize = true, Text = page.Verification.Text ?? string.Empty, Checked = page.Verification.Checked };
            duzen.Controls.Add(kutu);
        }
        var alt = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40, Padding = new Padding(6) };
        foreach (var d in Enumerable.Reverse(dugmeler))
            alt.Controls.Add(new Button { Text = d.Text, DialogResult = d.Sonuc, AutoSize = true });
        form.Controls.Add(duzen);
        form.Controls.Add(alt);
        var sonuc = owner != null ? form.ShowDialog(owner) : form.ShowDialog();
        if (page.Verification != null && kutu != null) page.Verification.Checked = kutu.Checked;
        return dugmeler.FirstOrDefault(d => d.Sonuc == sonuc) ?? TaskDialogButton.Cancel;
    }
}
