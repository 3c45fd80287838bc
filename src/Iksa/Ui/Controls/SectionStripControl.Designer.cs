namespace Iksa.Ui.Controls;

public sealed partial class SectionStripControl
{
    private System.ComponentModel.IContainer? components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        _tabsHost = new System.Windows.Forms.FlowLayoutPanel();
        _buttonsHost = new System.Windows.Forms.FlowLayoutPanel();
        _addButton = new System.Windows.Forms.Button();
        _copyButton = new System.Windows.Forms.Button();
        _renameButton = new System.Windows.Forms.Button();
        _removeButton = new System.Windows.Forms.Button();
        _toolTip = new System.Windows.Forms.ToolTip();
        _buttonsHost.SuspendLayout();
        SuspendLayout();

        _tabsHost.Dock = System.Windows.Forms.DockStyle.Fill;
        _tabsHost.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
        _tabsHost.WrapContents = false;
        _tabsHost.AutoScroll = false;
        _tabsHost.Margin = System.Windows.Forms.Padding.Empty;
        _tabsHost.Name = "_tabsHost";

        _buttonsHost.Dock = System.Windows.Forms.DockStyle.Right;
        _buttonsHost.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
        _buttonsHost.WrapContents = false;
        _buttonsHost.AutoSize = false;
        _buttonsHost.Width = 336;
        _buttonsHost.Margin = System.Windows.Forms.Padding.Empty;
        _buttonsHost.Name = "_buttonsHost";
        _buttonsHost.Controls.Add(_addButton);
        _buttonsHost.Controls.Add(_copyButton);
        _buttonsHost.Controls.Add(_renameButton);
        _buttonsHost.Controls.Add(_removeButton);

        _addButton.Text = "+ Yeni model";
        _addButton.AutoSize = false;
        _addButton.Size = new System.Drawing.Size(80, 28);
        _addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _addButton.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
        _addButton.Name = "_addButton";
        _toolTip.SetToolTip(_addButton, "Yarma modeli tanımla");
        _addButton.Click += ActivateOrDefine;

        _copyButton.Text = "Kopyala";
        _copyButton.AutoSize = false;
        _copyButton.Size = new System.Drawing.Size(80, 28);
        _copyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _copyButton.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
        _copyButton.Name = "_copyButton";
        _toolTip.SetToolTip(_copyButton, "Aktif modeli adı (kopya) olan yeni bir veri tabanına kopyala");
        _copyButton.Click += CopyActive;

        _renameButton.Text = "Adı degiştir";
        _renameButton.AutoSize = false;
        _renameButton.Size = new System.Drawing.Size(80, 28);
        _renameButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _renameButton.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
        _renameButton.Name = "_renameButton";
        _toolTip.SetToolTip(_renameButton, "Aktif modele anlamlı bir ad ver");
        _renameButton.Click += RenameActive;

        _removeButton.Text = "Kaldır";
        _removeButton.AutoSize = false;
        _removeButton.Size = new System.Drawing.Size(80, 28);
        _removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _removeButton.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
        _removeButton.Name = "_removeButton";
        _toolTip.SetToolTip(_removeButton, "Aktif modeli sil (yalnızca birden fazla model varken)");
        _removeButton.Click += RemoveActive;

        Height = 42;
        Dock = System.Windows.Forms.DockStyle.Fill;
        BackColor = System.Drawing.Color.FromArgb(238, 242, 246);
        Padding = new System.Windows.Forms.Padding(10, 9, 10, 9);
        Controls.Add(_tabsHost);
        Controls.Add(_buttonsHost);
        _buttonsHost.ResumeLayout(false);
        ResumeLayout(false);
    }

    private System.Windows.Forms.FlowLayoutPanel? _tabsHost;
    private System.Windows.Forms.FlowLayoutPanel? _buttonsHost;
    private System.Windows.Forms.Button? _addButton;
    private System.Windows.Forms.Button? _copyButton;
    private System.Windows.Forms.Button? _renameButton;
    private System.Windows.Forms.Button? _removeButton;
    private System.Windows.Forms.ToolTip? _toolTip;
}
