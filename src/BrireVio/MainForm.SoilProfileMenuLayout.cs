using System.Drawing;
using System.Windows.Forms;

namespace BrireVio;

public partial class MainForm
{
    private void InitializeComponentPart7()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            // 
            // nudFirstSpt
            // 
            this.nudFirstSpt.Location = new System.Drawing.Point(0, 0);
            this.nudFirstSpt.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudFirstSpt.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudFirstSpt.Name = "nudFirstSpt";
            this.nudFirstSpt.Size = new System.Drawing.Size(100, 23);
            this.nudFirstSpt.TabIndex = 0;
            this.nudFirstSpt.Text = "0,00";
            this.nudFirstSpt.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // nudSptInterval
            // 
            this.nudSptInterval.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudSptInterval.DecimalPlaces = 2;
            this.nudSptInterval.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSptInterval.Location = new System.Drawing.Point(0, 0);
            this.nudSptInterval.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.nudSptInterval.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudSptInterval.Name = "nudSptInterval";
            this.nudSptInterval.Size = new System.Drawing.Size(100, 23);
            this.nudSptInterval.TabIndex = 0;
            this.nudSptInterval.Text = "0,00";
            this.nudSptInterval.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // cmsSoilProfile
            // 
            this.cmsSoilProfile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSoilProfileDepth,
            this.mnuSoilProfileSeparator,
            this.mnuSoilProfileSplitHere,
            this.mnuSoilProfileSplitAsk,
            this.mnuSoilProfileEdit});
            this.cmsSoilProfile.Name = "cmsSoilProfile";
            this.cmsSoilProfile.Size = new System.Drawing.Size(237, 98);
            // 
            // mnuSoilProfileDepth
            // 
            this.mnuSoilProfileDepth.Enabled = false;
            this.mnuSoilProfileDepth.Name = "mnuSoilProfileDepth";
            this.mnuSoilProfileDepth.Size = new System.Drawing.Size(236, 22);
            this.mnuSoilProfileDepth.Text = "—";
            // 
            // mnuSoilProfileSeparator
            // 
            this.mnuSoilProfileSeparator.Name = "mnuSoilProfileSeparator";
            this.mnuSoilProfileSeparator.Size = new System.Drawing.Size(233, 6);
            // 
            // mnuSoilProfileSplitHere
            // 
            this.mnuSoilProfileSplitHere.Name = "mnuSoilProfileSplitHere";
            this.mnuSoilProfileSplitHere.Size = new System.Drawing.Size(236, 22);
            this.mnuSoilProfileSplitHere.Text = "Tabakayı bu derinlikte ikiye böl";
            this.mnuSoilProfileSplitHere.Click += new System.EventHandler(this.mnuSoilProfileSplitHere_Click);
            // 
            // mnuSoilProfileSplitAsk
            // 
            this.mnuSoilProfileSplitAsk.Name = "mnuSoilProfileSplitAsk";
            this.mnuSoilProfileSplitAsk.Size = new System.Drawing.Size(236, 22);
            this.mnuSoilProfileSplitAsk.Text = "Tabakayı böl… (derinlik gir)";
            this.mnuSoilProfileSplitAsk.Click += new System.EventHandler(this.mnuSoilProfileSplitAsk_Click);
            // 
            // mnuSoilProfileEdit
            // 
            this.mnuSoilProfileEdit.Name = "mnuSoilProfileEdit";
            this.mnuSoilProfileEdit.Size = new System.Drawing.Size(236, 22);
            this.mnuSoilProfileEdit.Text = "Tabakayı düzenle";
            this.mnuSoilProfileEdit.Click += new System.EventHandler(this.mnuSoilProfileEdit_Click);
            // 
            // btnAllBoreholeResults
            // 
            this.btnAllBoreholeResults.BackColor = System.Drawing.Color.FromArgb(31, 55, 79);
            this.btnAllBoreholeResults.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnAllBoreholeResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAllBoreholeResults.Font = new System.Drawing.Font(SekmeYaziAilesi, 9F, FontStyle.Bold);
            this.btnAllBoreholeResults.ForeColor = System.Drawing.Color.White;
            this.btnAllBoreholeResults.Location = new System.Drawing.Point(0, 0);
            this.btnAllBoreholeResults.Name = "btnAllBoreholeResults";
            this.btnAllBoreholeResults.Size = new System.Drawing.Size(75, 46);
            this.btnAllBoreholeResults.TabIndex = 0;
            this.btnAllBoreholeResults.Text = "TÜM SONDAJ SONUÇLARI";
            this.btnAllBoreholeResults.UseVisualStyleBackColor = false;
            this.btnAllBoreholeResults.Click += new System.EventHandler(this.btnAllBoreholeResults_Click);
            // 
            // treeReportSections
            // 
            this.treeReportSections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeReportSections.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.treeReportSections.FullRowSelect = true;
            this.treeReportSections.HideSelection = false;
            this.treeReportSections.LineColor = System.Drawing.Color.Empty;
            this.treeReportSections.Location = new System.Drawing.Point(0, 0);
            this.treeReportSections.Name = "treeReportSections";
            this.treeReportSections.Size = new System.Drawing.Size(121, 97);
            this.treeReportSections.TabIndex = 0;
            // 
            // grpLayerDetail
            // 
            this.grpLayerDetail.Controls.Add(this.dgvLayerDetail);
            this.grpLayerDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpLayerDetail.Location = new System.Drawing.Point(0, 0);
            this.grpLayerDetail.Name = "grpLayerDetail";
            this.grpLayerDetail.Size = new System.Drawing.Size(200, 100);
            this.grpLayerDetail.TabIndex = 0;
            this.grpLayerDetail.TabStop = false;
            this.grpLayerDetail.Text = "Aktif Sondaj — Tabaka Özeti";
            // 
            // dgvLayerDetail
            // 
            this.dgvLayerDetail.AllowUserToAddRows = false;
            this.dgvLayerDetail.AutoGenerateColumns = false;
            this.dgvLayerDetail.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvLayerDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLayerDetail.Location = new System.Drawing.Point(3, 19);
            this.dgvLayerDetail.Name = "dgvLayerDetail";
            this.dgvLayerDetail.ReadOnly = true;
            this.dgvLayerDetail.RowHeadersVisible = false;
            this.dgvLayerDetail.Size = new System.Drawing.Size(194, 78);
            this.dgvLayerDetail.TabIndex = 0;
            // 
            // hesaptanÇıkışYapToolStripMenuItem
            // 
            this.hesaptanÇıkışYapToolStripMenuItem.Name = "hesaptanÇıkışYapToolStripMenuItem";
            this.hesaptanÇıkışYapToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.hesaptanÇıkışYapToolStripMenuItem.Text = "Hesaptan Çıkış Yap";
            this.hesaptanÇıkışYapToolStripMenuItem.Click += new System.EventHandler(this.hesaptanÇıkışYapToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(238, 243, 247);
            ClientSize = new System.Drawing.Size(1400, 674);
            Controls.Add(tabMain);
            Controls.Add(statusMain);
            Controls.Add(menuMain);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MainMenuStrip = menuMain;
            Margin = new Padding(3, 2, 3, 2);
            MinimumSize = new Size(1262, 625);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BrireVio Environment";
            WindowState = FormWindowState.Maximized;
            FormClosing += MainForm_FormClosing;
            FormClosed += MainForm_FormClosed;
            Shown += MainForm_Shown;
            menuMain.ResumeLayout(false);
            menuMain.PerformLayout();
            tabMain.ResumeLayout(false);
            tabSiteBuilding.ResumeLayout(false);
            tabSiteSub.ResumeLayout(false);
            tabSiteInfo.ResumeLayout(false);
            pnlSiteForm.ResumeLayout(false);
            grpSite.ResumeLayout(false);
            grpSite.PerformLayout();
            tabBuildingInfo.ResumeLayout(false);
            pnlBuildingForm.ResumeLayout(false);
            grpBuilding.ResumeLayout(false);
            grpBuilding.PerformLayout();
            tabSoil.ResumeLayout(false);
            layoutSoil.ResumeLayout(false);
            pnlSoilLeft.ResumeLayout(false);
            grpBoreholes.ResumeLayout(false);
            grpSoilInputs.ResumeLayout(false);
            grpSoilInputs.PerformLayout();
            tabSoilSections.ResumeLayout(false);
            tabLayers.ResumeLayout(false);
            splitLayers.Panel1.ResumeLayout(false);
            splitLayers.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitLayers).EndInit();
            splitLayers.ResumeLayout(false);
            splitLayerTop.Panel1.ResumeLayout(false);
            splitLayerTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitLayerTop).EndInit();
            splitLayerTop.ResumeLayout(false);
            pnlSoilProfile.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvStressPreview).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvLayerSummary).EndInit();
            grpLayerParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvLayerParameters).EndInit();
            pnlLayerToolbar.ResumeLayout(false);
            tabSiteClass.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvSiteClassCriteria).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvSiteClassTable).EndInit();
            pnlSiteClassHeader.ResumeLayout(false);
            tabBearing.ResumeLayout(false);
            grpBearing.ResumeLayout(false);
            pnlBearingOutput.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvBearingFactors).EndInit();
            pnlBearingInputs.ResumeLayout(false);
            pnlBearingInputs.PerformLayout();
            grpBearingLoadOptions.ResumeLayout(false);
            grpBearingLoadOptions.PerformLayout();
            grpBearingStrengthOptions.ResumeLayout(false);
            grpBearingNcOptions.ResumeLayout(false);
            grpBearingSafety.ResumeLayout(false);
            grpBearingSafety.PerformLayout();
            grpOnerilenTasima.ResumeLayout(false);
            grpOnerilenTasima.PerformLayout();
            tabSettlement.ResumeLayout(false);
            tabSettlementTypes.ResumeLayout(false);
            tabImmediateSettlement.ResumeLayout(false);
            pnlImmediateInputs.ResumeLayout(false);
            tlpImmediateInputs.ResumeLayout(false);
            tlpImmediateInputs.PerformLayout();
            tabSettlementSensitivity.ResumeLayout(false);
            splitSettlementSensitivity.Panel1.ResumeLayout(false);
            splitSettlementSensitivity.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitSettlementSensitivity).EndInit();
            splitSettlementSensitivity.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvSettlementSensitivity).EndInit();
            pnlSettlementSensitivityHeader.ResumeLayout(false);
            tabConsolidationSettlement.ResumeLayout(false);
            tabConsolidationTypes.ResumeLayout(false);
            tabMvSettlement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvMvSettlement).EndInit();
            tabIndexSettlement.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvIndexSettlement).EndInit();
            tabTimeConsolidation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvTimeConsolidation).EndInit();
            pnlTimeConsolidation.ResumeLayout(false);
            pnlTimeConsolidation.PerformLayout();
            pnlConsolidationHeader.ResumeLayout(false);
            tabSwelling.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvSwelling).EndInit();
            pnlSwellingHeader.ResumeLayout(false);
            tabLiquefaction.ResumeLayout(false);
            grpLiquefaction.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvLiquefaction).EndInit();
            tabSliding.ResumeLayout(false);
            grpSliding.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvSlidingResults).EndInit();
            pnlSlidingInputs.ResumeLayout(false);
            pnlSlidingInputs.PerformLayout();
            tabSubgrade.ResumeLayout(false);
            grpSubgrade.ResumeLayout(false);
            pnlSubgradeInputs.ResumeLayout(false);
            pnlSubgradeInputs.PerformLayout();
            tabResults.ResumeLayout(false);
            splitResults.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitResults).EndInit();
            splitResults.ResumeLayout(false);
            pnlSoilRight.ResumeLayout(false);
            grpSpt.ResumeLayout(false);
            splitSpt.Panel1.ResumeLayout(false);
            splitSpt.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitSpt).EndInit();
            splitSpt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvSptRaw).EndInit();
            ((System.ComponentModel.ISupportInitialize)dgvSptCorrected).EndInit();
            pnlSoilHeader.ResumeLayout(false);
            tabDashBoard.ResumeLayout(false);
            tabDashBoard.PerformLayout();
            statusMain.ResumeLayout(false);
            statusMain.PerformLayout();
            cmsSoilProfile.ResumeLayout(false);
            grpLayerDetail.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvLayerDetail).EndInit();
            ResumeLayout(false);
            PerformLayout();
    }
}
