using System.ComponentModel;
using Iksa.Core.Services;

namespace Iksa.Ui.DesignerPilot;

public sealed partial class MetrajSectionControl
{
    #region Designer generated code

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void BuildLayout()
    {
        lblMetrajModeling = new Label();
        nMetrajYukseklik = new NumericUpDown();
        gbPile = new GroupBox();
        chkPileIncludePoz = new CheckBox();
        lblZRodS1 = new Label();
        nZRodS1 = new NumericUpDown();
        lblZRodLSch = new Label();
        nZRodLSch = new NumericUpDown();
        lblZRodS2 = new Label();
        nZRodS2 = new NumericUpDown();
        lblZRodLRed = new Label();
        nZRodLRed = new NumericUpDown();
        btnRunPile = new Button();
        btnRunModeling = new Button();
        gbModeling = new GroupBox();
        txtOutModeling = new RichTextBox();
        txtOutPile = new RichTextBox();
        gbAnchor = new GroupBox();
        chkAnchorIncludePoz = new CheckBox();
        btnRunAnchor = new Button();
        txtOutAnchor = new RichTextBox();
        gbSheet = new GroupBox();
        gbWallAccessories = new GroupBox();
        chkWallAccessoriesIncludePoz = new CheckBox();
        btnRunWallAccessories = new Button();
        txtOutWallAccessories = new RichTextBox();
        chkSheetIncludePoz = new CheckBox();
        btnRunSheet = new Button();
        txtOutSheet = new RichTextBox();
        nMetrajYukseklik.BeginInit();
        nZRodS1.BeginInit();
        nZRodLSch.BeginInit();
        nZRodS2.BeginInit();
        nZRodLRed.BeginInit();
        gbPile.SuspendLayout();
        gbAnchor.SuspendLayout();
        gbSheet.SuspendLayout();
        base.SuspendLayout();
        lblMetrajModeling.Text = Dil.MetrajSectionLabel;
        lblMetrajModeling.Location = new Point(16, 12);
        lblMetrajModeling.Size = new Size(330, 22);
        lblMetrajModeling.AutoSize = false;
        lblMetrajModeling.Font = new System.Drawing.Font(Dil.MetrajHeaderFont, 9.5f, FontStyle.Bold);
        nMetrajYukseklik.Location = new Point(352, 10);
        nMetrajYukseklik.Size = new Size(90, 25);
        nMetrajYukseklik.Minimum = decimal.One;
        nMetrajYukseklik.Maximum = 1000M;
        nMetrajYukseklik.Value = 30M;
        nMetrajYukseklik.DecimalPlaces = 1;
        nMetrajYukseklik.Font = new System.Drawing.Font(Dil.MetrajHeaderFont, 9.5f);
        nMetrajYukseklik.Enabled = false;
        gbPile.Text = Dil.MetrajPileGroupTitle;
        gbPile.Location = new Point(12, 48);
        gbPile.Size = new Size(1500, 320);
        gbPile.TabStop = false;
        chkPileIncludePoz.Text = Dil.MetrajIncludePoz;
        chkPileIncludePoz.Location = new Point(16, 27);
        chkPileIncludePoz.Size = new Size(200, 22);
        lblZRodS1.Text = Dil.MetrajZRodS1Label;
        lblZRodS1.Location = new Point(232, 30);
        lblZRodS1.Size = new Size(110, 20);
        lblZRodS1.AutoSize = false;
        lblZRodS1.Visible = false;
        nZRodS1.Location = new Point(344, 27);
        nZRodS1.Size = new Size(64, 23);
        nZRodS1.Minimum = 8M;
        nZRodS1.Maximum = 32M;
        nZRodS1.Value = 16M;
        nZRodS1.Increment = 2M;
        nZRodS1.Visible = false;
        lblZRodLSch.Text = Dil.MetrajZRodLSchLabel;
        lblZRodLSch.Location = new Point(424, 30);
        lblZRodLSch.Size = new Size(150, 20);
        lblZRodLSch.AutoSize = false;
        lblZRodLSch.Visible = false;
        nZRodLSch.Location = new Point(574, 27);
        nZRodLSch.Size = new Size(64, 23);
        nZRodLSch.Minimum = 0.5M;
        nZRodLSch.Maximum = 20M;
        nZRodLSch.Value = 6M;
        nZRodLSch.DecimalPlaces = 1;
        nZRodLSch.Increment = 0.5M;
        nZRodLSch.Visible = false;
        lblZRodS2.Text = Dil.MetrajZRodS2Label;
        lblZRodS2.Location = new Point(654, 30);
        lblZRodS2.Size = new Size(120, 20);
        lblZRodS2.AutoSize = false;
        lblZRodS2.Visible = false;
        nZRodS2.Location = new Point(774, 27);
        nZRodS2.Size = new Size(64, 23);
        nZRodS2.Minimum = 8M;
        nZRodS2.Maximum = 32M;
        nZRodS2.Value = 16M;
        nZRodS2.Increment = 2M;
        nZRodS2.Visible = false;
        lblZRodLRed.Text = Dil.MetrajZRodLRedLabel;
        lblZRodLRed.Location = new Point(854, 30);
        lblZRodLRed.Size = new Size(160, 20);
        lblZRodLRed.AutoSize = false;
        lblZRodLRed.Visible = false;
        nZRodLRed.Location = new Point(1014, 27);
        nZRodLRed.Size = new Size(64, 23);
        nZRodLRed.Minimum = 0.5M;
        nZRodLRed.Maximum = 20M;
        nZRodLRed.Value = 3M;
        nZRodLRed.DecimalPlaces = 1;
        nZRodLRed.Increment = 0.5M;
        nZRodLRed.Visible = false;
        chkPileIncludePoz.Checked = true;
        btnRunPile.Text = Dil.MetrajRefresh;
        btnRunPile.Location = new Point(1380, 22);
        btnRunPile.Size = new Size(104, 28);
        btnRunModeling.Text = Dil.MetrajRunModeling;
        btnRunModeling.Location = new Point(16, 22);
        btnRunModeling.Size = new Size(230, 30);
        btnRunModeling.Click += new EventHandler(this.BtnRunModeling);
        gbModeling.Text = Dil.MetrajModelingGroup;
        gbModeling.Location = new Point(12, 1336);
        gbModeling.Size = new Size(1500, 300);
        txtOutModeling.Location = new Point(16, 60);
        txtOutModeling.Size = new Size(1468, 226);
        txtOutModeling.ReadOnly = true;
        txtOutModeling.ScrollBars = RichTextBoxScrollBars.Vertical;
        txtOutModeling.Font = new System.Drawing.Font(Dil.MetrajOutputFont, 8f);
        txtOutModeling.Text = Dil.MetrajModelingHint;
        gbModeling.Controls.Add(btnRunModeling);
        gbModeling.Controls.Add(txtOutModeling);
        txtOutPile.Location = new Point(16, 60);
        txtOutPile.Size = new Size(1468, 248);
        txtOutPile.ReadOnly = true;
        txtOutPile.ScrollBars = RichTextBoxScrollBars.Vertical;
        txtOutPile.Font = new System.Drawing.Font(Dil.MetrajOutputFont, 8f);
        btnRunPile.Click += new EventHandler(this.BtnRunPile);
        gbPile.Controls.Add(chkPileIncludePoz);
        gbPile.Controls.Add(lblZRodS1);
        gbPile.Controls.Add(nZRodS1);
        gbPile.Controls.Add(lblZRodLSch);
        gbPile.Controls.Add(nZRodLSch);
        gbPile.Controls.Add(lblZRodS2);
        gbPile.Controls.Add(nZRodS2);
        gbPile.Controls.Add(lblZRodLRed);
        gbPile.Controls.Add(nZRodLRed);
        Controls.Add(gbModeling);
        gbPile.Controls.Add(btnRunPile);
        gbPile.Controls.Add(txtOutPile);
        gbAnchor.Text = Dil.MetrajAnchorGroup;
        gbAnchor.Location = new Point(12, 380);
        gbAnchor.Size = new Size(1500, 320);
        gbAnchor.TabStop = false;
        chkAnchorIncludePoz.Text = Dil.MetrajIncludePoz;
        chkAnchorIncludePoz.Location = new Point(16, 27);
        chkAnchorIncludePoz.Size = new Size(200, 22);
        chkAnchorIncludePoz.Checked = true;
        btnRunAnchor.Text = Dil.MetrajRefresh;
        btnRunAnchor.Location = new Point(1380, 22);
        btnRunAnchor.Size = new Size(104, 28);
        txtOutAnchor.Location = new Point(16, 60);
        txtOutAnchor.Size = new Size(1468, 248);
        txtOutAnchor.ReadOnly = true;
        txtOutAnchor.ScrollBars = RichTextBoxScrollBars.Vertical;
        txtOutAnchor.Font = new System.Drawing.Font(Dil.MetrajOutputFont, 8f);
        btnRunAnchor.Click += new EventHandler(this.BtnRunAnchor);
        gbAnchor.Controls.Add(chkAnchorIncludePoz);
        gbAnchor.Controls.Add(btnRunAnchor);
        gbAnchor.Controls.Add(txtOutAnchor);
        gbSheet.Text = Dil.MetrajSheetGroup;
        gbSheet.Location = new Point(12, 712);
        gbSheet.Size = new Size(1500, 300);
        gbSheet.TabStop = false;
        chkSheetIncludePoz.Text = Dil.MetrajIncludePoz;
        chkSheetIncludePoz.Location = new Point(16, 27);
        chkSheetIncludePoz.Size = new Size(200, 22);
        chkSheetIncludePoz.Checked = true;
        btnRunSheet.Text = Dil.MetrajRefresh;
        btnRunSheet.Location = new Point(1380, 22);
        btnRunSheet.Size = new Size(104, 28);
        txtOutSheet.Location = new Point(16, 60);
        txtOutSheet.Size = new Size(1468, 228);
        txtOutSheet.ReadOnly = true;
        txtOutSheet.ScrollBars = RichTextBoxScrollBars.Vertical;
        txtOutSheet.Font = new System.Drawing.Font(Dil.MetrajOutputFont, 8f);
        btnRunSheet.Click += new EventHandler(this.BtnRunSheet);
        gbSheet.Controls.Add(chkSheetIncludePoz);
        gbSheet.Controls.Add(btnRunSheet);
        gbSheet.Controls.Add(txtOutSheet);
        gbWallAccessories.Text = Dil.MetrajWallAccessoriesGroup;
        gbWallAccessories.Location = new Point(12, 1024);
        gbWallAccessories.Size = new Size(1500, 300);
        gbWallAccessories.TabStop = false;
        chkWallAccessoriesIncludePoz.Text = Dil.MetrajIncludePoz;
        chkWallAccessoriesIncludePoz.Location = new Point(16, 27);
        chkWallAccessoriesIncludePoz.Size = new Size(200, 22);
        chkWallAccessoriesIncludePoz.Checked = true;
        btnRunWallAccessories.Text = Dil.MetrajRefresh;
        btnRunWallAccessories.Location = new Point(1380, 22);
        btnRunWallAccessories.Size = new Size(104, 28);
        txtOutWallAccessories.Location = new Point(16, 60);
        txtOutWallAccessories.Size = new Size(1468, 228);
        txtOutWallAccessories.ReadOnly = true;
        txtOutWallAccessories.ScrollBars = RichTextBoxScrollBars.Vertical;
        txtOutWallAccessories.Font = new System.Drawing.Font(Dil.MetrajOutputFont, 8f);
        btnRunWallAccessories.Click += new EventHandler(this.BtnRunWallAccessories);
        gbWallAccessories.Controls.Add(chkWallAccessoriesIncludePoz);
        gbWallAccessories.Controls.Add(btnRunWallAccessories);
        gbWallAccessories.Controls.Add(txtOutWallAccessories);
        AutoScroll = true;
        Size = new Size(1530, 1340);
        Controls.Add(gbWallAccessories);
        Controls.Add(lblMetrajModeling);
        Controls.Add(nMetrajYukseklik);
        Controls.Add(gbPile);
        Controls.Add(gbAnchor);
        Controls.Add(gbSheet);
        base.Name = Dil.MetrajControlName;
        nMetrajYukseklik.EndInit();
        nZRodS1.EndInit();
        nZRodLSch.EndInit();
        nZRodS2.EndInit();
        nZRodLRed.EndInit();
        gbPile.ResumeLayout(false);
        gbAnchor.ResumeLayout(false);
        gbSheet.ResumeLayout(false);
        base.ResumeLayout(false);
    }

    #endregion

    private Iksa.Core.Domain.ProjectModel? _project;

    private System.Func<ConcreteSteelDesignSectionControl?>? _getDesignSection;

    private IContainer? components;

    private Label lblMetrajModeling;

    private NumericUpDown nMetrajYukseklik;

    private GroupBox gbPile;

    private CheckBox chkPileIncludePoz;

    private Label lblZRodS1;

    private NumericUpDown nZRodS1;

    private Label lblZRodLSch;

    private NumericUpDown nZRodLSch;

    private Label lblZRodS2;

    private NumericUpDown nZRodS2;

    private Label lblZRodLRed;

    private NumericUpDown nZRodLRed;

    private Button btnRunPile;

    private Button btnRunModeling;

    private GroupBox gbModeling;

    private RichTextBox txtOutModeling;

    private RichTextBox txtOutPile;

    private GroupBox gbAnchor;

    private CheckBox chkAnchorIncludePoz;

    private Button btnRunAnchor;

    private RichTextBox txtOutAnchor;

    private GroupBox gbSheet;

    private GroupBox gbWallAccessories;

    private CheckBox chkWallAccessoriesIncludePoz;

    private Button btnRunWallAccessories;

    private RichTextBox txtOutWallAccessories;

    private CheckBox chkSheetIncludePoz;

    private Button btnRunSheet;

    private RichTextBox txtOutSheet;
}
