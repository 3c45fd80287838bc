using System.Drawing;
using System.Windows.Forms;
using Iksa.Core.Domain;

namespace Iksa.Ui.Controls;

/// <summary>
/// Base of the workspace's preview panes: holds the project (and optionally the section to
/// draw, else the active one), paints a flicker-free white surface and hands the drawing to
/// <see cref="DrawProject"/>. Nothing is drawn without a project.
/// </summary>
public abstract class ProjectPreviewControl : Control
{
    protected ProjectPreviewControl()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
            | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        BackColor = Color.White;
    }

    /// <summary>Project drawn by the pane.</summary>
    public ProjectModel? Project { get; set; }

    /// <summary>Section to draw; null draws the project's active section.</summary>
    public ShoringSection? SectionToDraw { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var project = Project;
        if (project is null) return;
        var section = SectionToDraw ?? project.ActiveSection;
        if (section is null) return;
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        DrawProject(e.Graphics, project, section);
    }

    /// <summary>Draws the section of the project onto the pane.</summary>
    protected abstract void DrawProject(Graphics g, ProjectModel project, ShoringSection section);
}
