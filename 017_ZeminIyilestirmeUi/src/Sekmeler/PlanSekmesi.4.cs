using System.Drawing;
using System.Windows.Forms;

namespace ZeminIyilestirme.Ui.Sekmeler
{
    public sealed partial class PlanSekmesi : UserControl
    {
        /// <summary>
        /// Builds every child control of the tab, sets its properties and wires its events. It runs
        /// in four phases: create every object, enter init and suspend-layout mode, set properties
        /// and build the parent–child tree, then end init and resume layout. Keep new controls
        /// inside the same phases, because several settings below are only legal while init mode is
        /// active.
        /// </summary>
        private void BilesenleriOlustur()
        {
            // Every control is created before any property is set, so any Controls.Add or
            // SetColumnSpan call below can refer to a control that has not been configured yet.
            anaBolucu = new SplitContainer();
            solBolucu = new SplitContainer();
            planKapsayici = new Panel();
            _planTuvali = new PlanTuvali();
            planDurumEtiketi = new Label();
            kesitKapsayici = new Panel();
            _kesitTuvali = new KesitTuvali();
            kesitBaslik = new Label();
            girdiSekmeleri = new TabControl();
            genelSekmesi = new TabPage();
            genelDuzen = new TableLayoutPanel();
            genelSol = new FlowLayoutPanel();
            genelSolBaslik1 = new Label();
            genelSolButon1 = new Button();
            genelSolButon2 = new Button();
            genelSolButon3 = new Button();
            genelSolBilgi1 = new Label();
            genelSolBaslik2 = new Label();
            genelSolButon4 = new Button();
            genelSolButon5 = new Button();
            genelSolButon6 = new Button();
            genelSolButon7 = new Button();
            genelSolButon8 = new Button();
            genelSolButon9 = new Button();
            genelSolSecenek = new CheckBox();
            genelSolIpucu = new Label();
            genelSolButon10 = new Button();
            genelSolBilgi2 = new Label();
            genelOrta = new FlowLayoutPanel();
            genelOrtaBaslik = new Label();
            genelOrtaButon1 = new Button();
            genelOrtaSatir1 = new Panel();
            genelOrtaSatir1Etiket = new Label();
            genelOrtaSatir1Deger = new NumericUpDown();
            genelOrtaSatir1Birim = new Label();
            genelOrtaButon2 = new Button();
            genelOrtaSatir2 = new Panel();
            genelOrtaSatir2Etiket = new Label();
            genelOrtaSatir2Deger = new NumericUpDown();
            genelOrtaSatir2Birim = new Label();
            genelOrtaButon3 = new Button();
            genelOrtaIpucu = new Label();
            genelOrtaUyari = new Label();
            tabloKapsayici = new Panel();
            tablo = new DataGridView();
            tabloSutun1 = new DataGridViewTextBoxColumn();
            tabloSutun2 = new DataGridViewTextBoxColumn();
            tabloSutun3 = new DataGridViewCheckBoxColumn();
            tabloSutun4 = new DataGridViewCheckBoxColumn();
            tabloSutun5 = new DataGridViewTextBoxColumn();
            tabloSutun6 = new DataGridViewTextBoxColumn();
            tabloBaslik = new Label();
            ikinciSekme = new TabPage();
            ikinciDuzen = new TableLayoutPanel();
            ikinciSol = new FlowLayoutPanel();
            ikinciSolBaslik1 = new Label();
            ikinciSolSatir1 = new Panel();
            ikinciSolSatir1Etiket = new Label();
            ikinciSolSatir1Deger = new NumericUpDown();
            ikinciSolSatir1Birim = new Label();
            ikinciSolSatir2 = new Panel();
            ikinciSolSatir2Etiket = new Label();
            ikinciSolSatir2Deger = new NumericUpDown();
            ikinciSolSatir2Birim = new Label();
            ikinciSolSatir3 = new Panel();
            ikinciSolSatir3Etiket = new Label();
            ikinciSolSatir3Deger = new NumericUpDown();
            ikinciSolSatir3Birim = new Label();
            ikinciSolSatir4 = new Panel();
            ikinciSolSatir4Etiket = new Label();
            ikinciSolSatir4Deger = new NumericUpDown();
            ikinciSolSatir4Birim = new Label();
            ikinciSolSecenek1 = new CheckBox();
            ikinciSolSatir5 = new Panel();
            ikinciSolSatir5Etiket = new Label();
            ikinciSolSatir5Deger = new NumericUpDown();
            ikinciSolSatir5Birim = new Label();
            ikinciSolSatir6 = new Panel();
            ikinciSolSatir6Etiket = new Label();
            ikinciSolSatir6Deger = new NumericUpDown();
            ikinciSolSatir6Birim = new Label();
            ikinciSolSatir7 = new Panel();
            ikinciSolSatir7Etiket = new Label();
            ikinciSolSatir7Deger = new NumericUpDown();
            ikinciSolSatir7Birim = new Label();
            ikinciSolSatir8 = new Panel();
            ikinciSolSatir8Etiket = new Label();
            ikinciSolSatir8Deger = new NumericUpDown();
            ikinciSolSatir8Birim = new Label();
            ikinciSolSatir9 = new Panel();
            ikinciSolSatir9Etiket = new Label();
            ikinciSolSatir9Deger = new NumericUpDown();
            ikinciSolSatir9Birim = new Label();
            ikinciSolSatir10 = new Panel();
            ikinciSolSatir10Etiket = new Label();
            ikinciSolSatir10Deger = new NumericUpDown();
            ikinciSolSatir10Birim = new Label();
            ikinciSolSecenek2 = new CheckBox();
            ikinciSolSatir11 = new Panel();
            ikinciSolSatir11Etiket = new Label();
            ikinciSolSatir11Deger = new NumericUpDown();
            ikinciSolSatir11Birim = new Label();
            ikinciSolSatir12 = new Panel();
            ikinciSolSatir12Etiket = new Label();
            ikinciSolSatir12Secim = new ComboBox();
            ikinciSolSatir12Birim = new Label();
            ikinciSolSecenek3 = new CheckBox();
            ikinciSolSatir13 = new Panel();
            ikinciSolSatir13Etiket = new Label();
            ikinciSolSatir13Deger = new NumericUpDown();
            ikinciSolSatir13Birim = new Label();
            ikinciSolSecenek4 = new CheckBox();
            ikinciSolSatir14 = new Panel();
            ikinciSolSatir14Etiket = new Label();
            ikinciSolSatir14Deger = new NumericUpDown();
            ikinciSolSatir14Birim = new Label();
            ikinciSolSatir15 = new Panel();
            ikinciSolSatir15Etiket = new Label();
            ikinciSolSatir15Deger = new NumericUpDown();
            ikinciSolSatir15Birim = new Label();
            ikinciSolBaslik2 = new Label();
            ikinciSolIpucu1 = new Label();
            ikinciSolSatir16 = new Panel();
            ikinciSolSatir16Etiket = new Label();
            ikinciSolSatir16Deger = new NumericUpDown();
            ikinciSolSatir16Birim = new Label();
            ikinciSolSatir17 = new Panel();
            ikinciSolSatir17Etiket = new Label();
            ikinciSolSatir17Deger = new NumericUpDown();
            ikinciSolSatir17Birim = new Label();
            ikinciSolSatir18 = new Panel();
            ikinciSolSatir18Etiket = new Label();
            ikinciSolSatir18Deger = new NumericUpDown();
            ikinciSolSatir18Birim = new Label();
            ikinciSolSatir19 = new Panel();
            ikinciSolSatir19Etiket = new Label();
            ikinciSolSatir19Deger = new NumericUpDown();
            ikinciSolSatir19Birim = new Label();
            ikinciSolSatir20 = new Panel();
            ikinciSolSatir20Etiket = new Label();
            ikinciSolSatir20Deger = new NumericUpDown();
            ikinciSolSatir20Birim = new Label();
            ikinciSolIpucu2 = new Label();
            ikinciSolSatir21 = new Panel();
            ikinciSolSatir21Etiket = new Label();
            ikinciSolSatir21Secim = new ComboBox();
            ikinciSolSatir21Birim = new Label();
            ikinciSolSatir22 = new Panel();
            ikinciSolSatir22Etiket = new Label();
            ikinciSolSatir22Secim = new ComboBox();
            ikinciSolSatir22Birim = new Label();
            ikinciSolIpucu3 = new Label();
            ikinciSolSatir23 = new Panel();
            ikinciSolSatir23Etiket = new Label();
            ikinciSolSatir23Deger = new NumericUpDown();
            ikinciSolSatir23Birim = new Label();
            ikinciSolSatir24 = new Panel();
            ikinciSolSatir24Etiket = new Label();
            ikinciSolSatir24Deger = new NumericUpDown();
            ikinciSolSatir24Birim = new Label();
            ikinciSolSatir25 = new Panel();
            ikinciSolSatir25Etiket = new Label();
            ikinciSolSatir25Deger = new NumericUpDown();
            ikinciSolSatir25Birim = new Label();
            ikinciSolSatir26 = new Panel();
            ikinciSolSatir26Etiket = new Label();
            ikinciSolSatir26Deger = new NumericUpDown();
            ikinciSolSatir26Birim = new Label();
            ikinciSolSatir27 = new Panel();
            ikinciSolSatir27Etiket = new Label();
            ikinciSolSatir27Deger = new NumericUpDown();
            ikinciSolSatir27Birim = new Label();
            ikinciSolSatir28 = new Panel();
            ikinciSolSatir28Etiket = new Label();
            ikinciSolSatir28Deger = new NumericUpDown();
            ikinciSolSatir28Birim = new Label();
            ikinciSag = new FlowLayoutPanel();
            ikinciSagBaslik1 = new Label();
            ikinciSagIpucu1 = new Label();
            ikinciSagSatir1 = new Panel();
            ikinciSagSatir1Etiket = new Label();
            ikinciSagSatir1Secim = new ComboBox();
            ikinciSagSatir1Birim = new Label();
            ikinciSagSatir2 = new Panel();
            ikinciSagSatir2Etiket = new Label();
            ikinciSagSatir2Deger = new NumericUpDown();
            ikinciSagSatir2Birim = new Label();
            ikinciSagBaslik2 = new Label();
            ikinciSagGrup1 = new FlowLayoutPanel();
            ikinciSagSatir3 = new Panel();
            ikinciSagSatir3Etiket = new Label();
            ikinciSagSatir3Deger = new NumericUpDown();
            ikinciSagSatir3Birim = new Label();
            ikinciSagSatir4 = new Panel();
            ikinciSagSatir4Etiket = new Label();
            ikinciSagSatir4Deger = new NumericUpDown();
            ikinciSagSatir4Birim = new Label();
            ikinciSagGrup2 = new FlowLayoutPanel();
            ikinciSagSatir5 = new Panel();
            ikinciSagSatir5Etiket = new Label();
            ikinciSagSatir5Deger = new NumericUpDown();
            ikinciSagSatir5Birim = new Label();
            ikinciSagIpucu2 = new Label();
            ikinciSagGrup3 = new FlowLayoutPanel();
            ikinciSagSatir6 = new Panel();
            ikinciSagSatir6Etiket = new Label();
            ikinciSagSatir6Deger = new NumericUpDown();
            ikinciSagSatir6Birim = new Label();
            ikinciSagSecenek1 = new CheckBox();
            ikinciSagSecenek2 = new CheckBox();
            ikinciSagIpucu3 = new Label();
            ikinciSagButon1 = new Button();
            ikinciSagUyari = new Label();
            ikinciSagButon2 = new Button();
            ikinciSagButon3 = new Button();
            ikinciSagIpucu4 = new Label();
            ikinciSagBilgi1 = new Label();
            ikinciSagBilgi2 = new Label();
            ucuncuSekme = new TabPage();
            ucuncuDuzen = new TableLayoutPanel();
            ucuncuSol = new FlowLayoutPanel();
            ucuncuSolBaslik1 = new Label();
            ucuncuSolButon1 = new Button();
            ucuncuSolButon2 = new Button();
            ucuncuSolButon3 = new Button();
            ucuncuSolButon4 = new Button();
            ucuncuSolButon5 = new Button();
            ucuncuSolButon6 = new Button();
            ucuncuSolButon7 = new Button();
            ucuncuSolButon8 = new Button();
            ucuncuSolIpucu = new Label();
            ucuncuSolBaslik2 = new Label();
            ucuncuSolSecenek1 = new CheckBox();
            ucuncuSolSecenek2 = new CheckBox();
            ucuncuSolSecenek3 = new CheckBox();
            ucuncuSolSatir1 = new Panel();
            ucuncuSolSatir1Etiket = new Label();
            ucuncuSolSatir1Deger = new NumericUpDown();
            ucuncuSolSatir1Birim = new Label();
            ucuncuSolButon9 = new Button();
            ucuncuSag = new FlowLayoutPanel();
            ucuncuSagBaslik = new Label();
            ucuncuSagBilgi = new Label();
            // BeginInit on both SplitContainers lets SplitterDistance be stored before the final
            // width is known; the distance is checked and applied at EndInit. Without this, a
            // distance larger than the control's current width would be rejected while the tree is
            // still being built.
            anaBolucu.BeginInit();
            solBolucu.BeginInit();
            // While a NumericUpDown is in init mode, Value is not range-checked against Minimum
            // and Maximum until EndInit. Only the controls listed here get that grace. Any
            // NumericUpDown missing from this list applies each property at once, so its Minimum
            // and Maximum must allow a Value before that Value is assigned.
            genelOrtaSatir1Deger.BeginInit();
            genelOrtaSatir2Deger.BeginInit();
            ((System.ComponentModel.ISupportInitialize)tablo).BeginInit();
            ikinciSolSatir1Deger.BeginInit();
            ikinciSolSatir2Deger.BeginInit();
            ikinciSolSatir3Deger.BeginInit();
            ikinciSolSatir4Deger.BeginInit();
            ikinciSolSatir9Deger.BeginInit();
            ikinciSolSatir10Deger.BeginInit();
            ikinciSolSatir11Deger.BeginInit();
            ikinciSolSatir13Deger.BeginInit();
            ikinciSolSatir14Deger.BeginInit();
            ikinciSolSatir15Deger.BeginInit();
            ikinciSolSatir16Deger.BeginInit();
            ikinciSolSatir17Deger.BeginInit();
            ikinciSolSatir18Deger.BeginInit();
            ikinciSolSatir19Deger.BeginInit();
            ikinciSolSatir20Deger.BeginInit();
            ikinciSolSatir23Deger.BeginInit();
            ikinciSolSatir24Deger.BeginInit();
            ikinciSolSatir25Deger.BeginInit();
            ikinciSolSatir26Deger.BeginInit();
            ikinciSolSatir27Deger.BeginInit();
            ikinciSolSatir28Deger.BeginInit();
            ikinciSagSatir2Deger.BeginInit();
            ikinciSagSatir3Deger.BeginInit();
            ikinciSagSatir4Deger.BeginInit();
            ikinciSagSatir5Deger.BeginInit();
            ikinciSagSatir6Deger.BeginInit();
            ucuncuSolSatir1Deger.BeginInit();
            // Layout is suspended from the outside in, so the hundreds of property sets below
            // don't each trigger a layout pass; the matching ResumeLayout calls near the end run
            // one pass instead.
            anaBolucu.Panel1.SuspendLayout();
            anaBolucu.Panel2.SuspendLayout();
            anaBolucu.SuspendLayout();
            solBolucu.Panel1.SuspendLayout();
            solBolucu.Panel2.SuspendLayout();
            solBolucu.SuspendLayout();
            planKapsayici.SuspendLayout();
            kesitKapsayici.SuspendLayout();
            girdiSekmeleri.SuspendLayout();
            genelSekmesi.SuspendLayout();
            genelDuzen.SuspendLayout();
            genelSol.SuspendLayout();
            genelOrta.SuspendLayout();
            genelOrtaSatir1.SuspendLayout();
            genelOrtaSatir2.SuspendLayout();
            tabloKapsayici.SuspendLayout();
            ikinciSekme.SuspendLayout();
            ikinciDuzen.SuspendLayout();
            ikinciSol.SuspendLayout();
            ikinciSolSatir1.SuspendLayout();
            ikinciSolSatir2.SuspendLayout();
            ikinciSolSatir3.SuspendLayout();
            ikinciSolSatir4.SuspendLayout();
            ikinciSolSatir9.SuspendLayout();
            ikinciSolSatir10.SuspendLayout();
            ikinciSolSatir11.SuspendLayout();
            ikinciSolSatir12.SuspendLayout();
            ikinciSolSatir13.SuspendLayout();
            ikinciSolSatir14.SuspendLayout();
            ikinciSolSatir15.SuspendLayout();
            ikinciSolSatir16.SuspendLayout();
            ikinciSolSatir17.SuspendLayout();
            ikinciSolSatir18.SuspendLayout();
            ikinciSolSatir19.SuspendLayout();
            ikinciSolSatir20.SuspendLayout();
            ikinciSolSatir21.SuspendLayout();
            ikinciSolSatir22.SuspendLayout();
            ikinciSolSatir23.SuspendLayout();
            ikinciSolSatir24.SuspendLayout();
            ikinciSolSatir25.SuspendLayout();
            ikinciSolSatir26.SuspendLayout();
            ikinciSolSatir27.SuspendLayout();
            ikinciSolSatir28.SuspendLayout();
            ikinciSag.SuspendLayout();
            ikinciSagSatir1.SuspendLayout();
            ikinciSagSatir2.SuspendLayout();
            ikinciSagGrup1.SuspendLayout();
            ikinciSagSatir3.SuspendLayout();
            ikinciSagSatir4.SuspendLayout();
            ikinciSagGrup2.SuspendLayout();
            ikinciSagSatir5.SuspendLayout();
            ikinciSagGrup3.SuspendLayout();
            ikinciSagSatir6.SuspendLayout();
            ucuncuSekme.SuspendLayout();
            ucuncuDuzen.SuspendLayout();
            ucuncuSol.SuspendLayout();
            ucuncuSolSatir1.SuspendLayout();
            ucuncuSag.SuspendLayout();
            SuspendLayout();

            anaBolucu.Panel1.Controls.Add(solBolucu);
            anaBolucu.Panel2.Controls.Add(girdiSekmeleri);
            anaBolucu.Dock = DockStyle.Fill;
            // Vertical orientation places the splitter as an upright bar, so the two panels sit
            // side by side instead of stacked. The same holds for solBolucu below.
            anaBolucu.Orientation = Orientation.Vertical;
            anaBolucu.SplitterWidth = 6;
            // When the control is resized, FixedPanel.Panel2 keeps the input tabs at their width,
            // and all gained or lost width goes to Panel1 with the plan and section views.
            anaBolucu.FixedPanel = FixedPanel.Panel2;
            anaBolucu.Location = new Point(0, 0);
            anaBolucu.Name = ua.vw.Gl();
            anaBolucu.Size = new Size(1500, 800);
            // With Size 1500 and SplitterWidth 6, a SplitterDistance of 840 leaves 1500 - 840 - 6
            // = 654 px for Panel2, which is the width given to girdiSekmeleri. Change one of the
            // three numbers and the hard-coded child sizes no longer match until the first layout
            // pass.
            anaBolucu.SplitterDistance = 840;
            anaBolucu.TabIndex = 0;

            solBolucu.Panel1.Controls.Add(planKapsayici);
            solBolucu.Panel2.Controls.Add(kesitKapsayici);
            solBolucu.Dock = DockStyle.Fill;
            solBolucu.Orientation = Orientation.Vertical;
            solBolucu.SplitterWidth = 6;
            solBolucu.Location = new Point(0, 0);
            solBolucu.Name = ua.vw.Hl();
            solBolucu.Size = new Size(840, 800);
            // Out of solBolucu's 840 px, a distance of 487 and a 6 px splitter leave 840 - 487 - 6
            // = 347 px for Panel2, which matches kesitKapsayici's width.
            solBolucu.SplitterDistance = 487;
            solBolucu.TabIndex = 0;

            // The Fill canvas is added before the Bottom label on purpose. Docking is resolved
            // from the last-added child to the first, so the label claims its 22 px strip first
            // and the canvas fills what is left. Swapping the two Add calls would let the canvas
            // take the whole area and cover the label.
            planKapsayici.Controls.Add(_planTuvali);
            planKapsayici.Controls.Add(planDurumEtiketi);
            planKapsayici.Dock = DockStyle.Fill;
            planKapsayici.Padding = new Padding(6);
            planKapsayici.Location = new Point(0, 0);
            planKapsayici.Name = ua.vw.ih();
            planKapsayici.Size = new Size(487, 800);
            planKapsayici.TabIndex = 0;

            _planTuvali.Dock = DockStyle.Fill;
            _planTuvali.Location = new Point(6, 6);
            _planTuvali.Name = ua.vw.iI();
            // Inside a 487 x 800 panel with 6 px padding on every side, the client area is 475 x
            // 788. Taking off the 22 px status label leaves the canvas 475 x 766.
            _planTuvali.Size = new Size(475, 766);
            _planTuvali.TabIndex = 0;

            planDurumEtiketi.Dock = DockStyle.Bottom;
            planDurumEtiketi.TextAlign = ContentAlignment.MiddleLeft;
            planDurumEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
            planDurumEtiketi.Font = new Font(ua.vw.K(), 8.25f);
            // The y value 772 is the 6 px top padding plus the 766 px canvas height, which puts
            // the label directly under the canvas.
            planDurumEtiketi.Location = new Point(6, 772);
            planDurumEtiketi.Name = ua.vw.ii();
            planDurumEtiketi.Size = new Size(475, 22);
            planDurumEtiketi.TabIndex = 1;

            // Same docking rule as the plan side: the Fill canvas is added before the Top header,
            // so the header takes its 20 px first and the canvas gets the remainder.
            kesitKapsayici.Controls.Add(_kesitTuvali);
            kesitKapsayici.Controls.Add(kesitBaslik);
            kesitKapsayici.Dock = DockStyle.Fill;
            kesitKapsayici.Padding = new Padding(6);
            kesitKapsayici.Location = new Point(0, 0);
            kesitKapsayici.Name = ua.vw.iJ();
            kesitKapsayici.Size = new Size(347, 800);
            kesitKapsayici.TabIndex = 0;

            _kesitTuvali.Dock = DockStyle.Fill;
            _kesitTuvali.Location = new Point(6, 26);
            _kesitTuvali.Name = ua.vw.ij();
            // 347 - 2 * 6 = 335 px wide, and 800 - 12 - 20 = 768 px high. The y of 26 is the 6 px
            // padding plus the 20 px header.
            _kesitTuvali.Size = new Size(335, 768);
            _kesitTuvali.TabIndex = 0;

            kesitBaslik.Dock = DockStyle.Top;
            kesitBaslik.Text = ua.vw.iK();
            kesitBaslik.Font = new Font(ua.vw.bK(), 8.5f);
            kesitBaslik.ForeColor = Color.FromArgb(28, 86, 148);
            kesitBaslik.Location = new Point(6, 6);
            kesitBaslik.Name = ua.vw.ik();
            kesitBaslik.Size = new Size(335, 20);
            kesitBaslik.TabIndex = 1;

            // TabControl shows its pages in the order they are added, so this order fixes the
            // left-to-right tab order and makes genelSekmesi page index 0.
            girdiSekmeleri.Controls.Add(genelSekmesi);
            girdiSekmeleri.Controls.Add(ikinciSekme);
            girdiSekmeleri.Controls.Add(ucuncuSekme);
            girdiSekmeleri.Dock = DockStyle.Fill;
            girdiSekmeleri.Font = new Font(ua.vw.K(), 9f);
            girdiSekmeleri.BackColor = Color.White;
            girdiSekmeleri.Location = new Point(0, 0);
            girdiSekmeleri.Name = ua.vw.iL();
            girdiSekmeleri.Size = new Size(654, 800);
            girdiSekmeleri.TabIndex = 0;

            genelSekmesi.Controls.Add(genelDuzen);
            genelSekmesi.Text = ua.vw.il();
            genelSekmesi.BackColor = Color.White;
            genelSekmesi.Padding = new Padding(2);
            genelSekmesi.Location = new Point(4, 28);
            genelSekmesi.Name = ua.vw.iM();
            genelSekmesi.Size = new Size(648, 760);
            genelSekmesi.TabIndex = 0;

            genelDuzen.Controls.Add(genelSol, 0, 0);
            genelDuzen.Controls.Add(genelOrta, 1, 0);
            // tabloKapsayici sits in column 0 of row 1. The SetColumnSpan call further down
            // stretches it across both columns. That call only takes effect for a control already
            // placed in genelDuzen, so it must stay after this Add.
            genelDuzen.Controls.Add(tabloKapsayici, 0, 1);
            genelDuzen.Dock = DockStyle.Fill;
            genelDuzen.ColumnCount = 2;
            genelDuzen.RowCount = 2;
            genelDuzen.BackColor = Color.White;
            // Two 50% columns split the 644 px layout into two halves of about 322 px, one for
            // genelSol and one for genelOrta.
            genelDuzen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            genelDuzen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            genelDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            // The second row is a fixed 200 px strip for the element table. The 100% row takes the
            // rest: 756 - 200 = 556 px, which is the y given to tabloKapsayici.
            genelDuzen.RowStyles.Add(new RowStyle(SizeType.Absolute, 200f));
            genelDuzen.Location = new Point(2, 2);
            genelDuzen.Name = ua.vw.im();
            genelDuzen.Size = new Size(644, 756);
            genelDuzen.TabIndex = 0;

            genelSol.Controls.Add(genelSolBaslik1);
            genelSol.Controls.Add(genelSolButon1);
            genelSol.Controls.Add(genelSolButon2);
            genelSol.Controls.Add(genelSolButon3);
            genelSol.Controls.Add(genelSolBilgi1);
            genelSol.Controls.Add(genelSolBaslik2);
            genelSol.Controls.Add(genelSolButon4);
            genelSol.Controls.Add(genelSolButon5);
            genelSol.Controls.Add(genelSolButon6);
            genelSol.Controls.Add(genelSolButon7);
            genelSol.Controls.Add(genelSolButon8);
            genelSol.Controls.Add(genelSolButon9);
            genelSol.Controls.Add(genelSolSecenek);
            genelSol.Controls.Add(genelSolIpucu);
            genelSol.Controls.Add(genelSolButon10);
            genelSol.Controls.Add(genelSolBilgi2);
            genelSol.Dock = DockStyle.Fill;
            // TopDown with WrapContents off keeps every child in one column. AutoScroll adds a
            // vertical scrollbar once the children are taller than the panel, instead of starting
            // a second column.
            genelSol.FlowDirection = FlowDirection.TopDown;
            genelSol.WrapContents = false;
            genelSol.AutoScroll = true;
            genelSol.BackColor = Color.White;
            genelSol.Padding = new Padding(8, 6, 8, 6);
            genelSol.Location = new Point(0, 0);
            genelSol.Name = ua.vw.iN();
            // This 320 x 560 size is only a starting value; Dock Fill inside the layout cell
            // replaces it on the first layout pass. The same applies to the other side panels.
            genelSol.Size = new Size(320, 560);
            genelSol.TabIndex = 0;

            genelSolBaslik1.AutoSize = true;
            genelSolBaslik1.Text = ua.vw.@in();
            genelSolBaslik1.Font = new Font(ua.vw.bK(), 10f);
            genelSolBaslik1.ForeColor = Color.FromArgb(28, 86, 148);
            // The 8 px top margin separates each section heading from the controls above it. All
            // headings in this tab use the same margin, so keep it in step when adding new ones.
            genelSolBaslik1.Margin = new Padding(0, 8, 0, 4);
            genelSolBaslik1.Location = new Point(0, 0);
            genelSolBaslik1.Name = ua.vw.iO();
            genelSolBaslik1.Size = new Size(200, 19);
            genelSolBaslik1.TabIndex = 0;

            genelSolButon1.Text = ua.vw.io();
            genelSolButon1.FlatStyle = FlatStyle.Flat;
            genelSolButon1.BackColor = Color.White;
            genelSolButon1.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon1.Font = new Font(ua.vw.K(), 9f);
            genelSolButon1.Margin = new Padding(0, 2, 0, 2);
            genelSolButon1.UseVisualStyleBackColor = false;
            genelSolButon1.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon1.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon1.Location = new Point(0, 0);
            genelSolButon1.Name = ua.vw.iP();
            genelSolButon1.Size = new Size(150, 28);
            genelSolButon1.TabIndex = 1;
            genelSolButon1.Click += genelSolButon1_Click;

            genelSolButon2.Text = ua.vw.ip();
            genelSolButon2.FlatStyle = FlatStyle.Flat;
            genelSolButon2.BackColor = Color.White;
            genelSolButon2.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon2.Font = new Font(ua.vw.K(), 9f);
            genelSolButon2.Margin = new Padding(0, 2, 0, 2);
            genelSolButon2.UseVisualStyleBackColor = false;
            genelSolButon2.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon2.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon2.Location = new Point(0, 0);
            genelSolButon2.Name = ua.vw.iQ();
            genelSolButon2.Size = new Size(150, 28);
            genelSolButon2.TabIndex = 2;
            genelSolButon2.Click += genelSolButon2_Click;

            genelSolButon3.Text = ua.vw.iq();
            genelSolButon3.FlatStyle = FlatStyle.Flat;
            genelSolButon3.BackColor = Color.White;
            genelSolButon3.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon3.Font = new Font(ua.vw.K(), 9f);
            genelSolButon3.Margin = new Padding(0, 2, 0, 2);
            genelSolButon3.UseVisualStyleBackColor = false;
            genelSolButon3.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon3.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon3.Location = new Point(0, 0);
            genelSolButon3.Name = ua.vw.iR();
            genelSolButon3.Size = new Size(150, 28);
            genelSolButon3.TabIndex = 3;
            genelSolButon3.Click += genelSolButon3_Click;

            // No Text is set here, so this label starts blank. With AutoSize off it keeps its 296
            // x 34 box, wraps longer text and cuts off whatever doesn't fit.
            genelSolBilgi1.AutoSize = false;
            genelSolBilgi1.ForeColor = Color.FromArgb(118, 126, 136);
            genelSolBilgi1.Font = new Font(ua.vw.K(), 8.25f);
            genelSolBilgi1.Location = new Point(8, 0);
            genelSolBilgi1.Name = ua.vw.ir();
            genelSolBilgi1.Size = new Size(296, 34);
            genelSolBilgi1.TabIndex = 4;

            genelSolBaslik2.AutoSize = true;
            genelSolBaslik2.Text = ua.vw.iS();
            genelSolBaslik2.Font = new Font(ua.vw.bK(), 10f);
            genelSolBaslik2.ForeColor = Color.FromArgb(28, 86, 148);
            genelSolBaslik2.Margin = new Padding(0, 8, 0, 4);
            genelSolBaslik2.Location = new Point(0, 0);
            genelSolBaslik2.Name = ua.vw.@is();
            genelSolBaslik2.Size = new Size(200, 19);
            genelSolBaslik2.TabIndex = 5;

            genelSolButon4.Text = ua.vw.iG();
            genelSolButon4.FlatStyle = FlatStyle.Flat;
            genelSolButon4.BackColor = Color.White;
            genelSolButon4.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon4.Font = new Font(ua.vw.K(), 9f);
            genelSolButon4.Margin = new Padding(0, 2, 0, 2);
            genelSolButon4.UseVisualStyleBackColor = false;
            genelSolButon4.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon4.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon4.Location = new Point(0, 0);
            genelSolButon4.Name = ua.vw.iT();
            genelSolButon4.Size = new Size(150, 28);
            genelSolButon4.TabIndex = 6;
            genelSolButon4.Click += genelSolButon4_Click;

            genelSolButon5.Text = ua.vw.it();
            genelSolButon5.FlatStyle = FlatStyle.Flat;
            // This button uses the filled blue style with a white bold font, unlike the white
            // bordered buttons around it. ikinciSagButon1 and ikinciSagButon2 use the same look.
            genelSolButon5.BackColor = Color.FromArgb(28, 86, 148);
            genelSolButon5.ForeColor = Color.White;
            genelSolButon5.Font = new Font(ua.vw.bK(), 9f);
            genelSolButon5.Margin = new Padding(0, 2, 0, 2);
            genelSolButon5.UseVisualStyleBackColor = false;
            genelSolButon5.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
            genelSolButon5.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
            genelSolButon5.Location = new Point(0, 0);
            genelSolButon5.Name = ua.vw.iU();
            genelSolButon5.Size = new Size(150, 28);
            genelSolButon5.TabIndex = 7;
            genelSolButon5.Click += genelSolButon5_Click;

            genelSolButon6.Text = ua.vw.iu();
            genelSolButon6.FlatStyle = FlatStyle.Flat;
            genelSolButon6.BackColor = Color.White;
            genelSolButon6.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon6.Font = new Font(ua.vw.K(), 9f);
            genelSolButon6.Margin = new Padding(0, 2, 0, 2);
            genelSolButon6.UseVisualStyleBackColor = false;
            genelSolButon6.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon6.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon6.Location = new Point(0, 0);
            genelSolButon6.Name = ua.vw.iV();
            genelSolButon6.Size = new Size(150, 28);
            genelSolButon6.TabIndex = 8;
            genelSolButon6.Click += genelSolButon6_Click;

            genelSolButon7.Text = ua.vw.iv();
            genelSolButon7.FlatStyle = FlatStyle.Flat;
            genelSolButon7.BackColor = Color.White;
            genelSolButon7.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon7.Font = new Font(ua.vw.K(), 9f);
            genelSolButon7.Margin = new Padding(0, 2, 0, 2);
            genelSolButon7.UseVisualStyleBackColor = false;
            genelSolButon7.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon7.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon7.Location = new Point(0, 0);
            genelSolButon7.Name = ua.vw.iW();
            genelSolButon7.Size = new Size(150, 28);
            genelSolButon7.TabIndex = 9;
            genelSolButon7.Click += genelSolButon7_Click;

            genelSolButon8.Text = ua.vw.iw();
            genelSolButon8.FlatStyle = FlatStyle.Flat;
            genelSolButon8.BackColor = Color.White;
            genelSolButon8.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon8.Font = new Font(ua.vw.K(), 9f);
            genelSolButon8.Margin = new Padding(0, 2, 0, 2);
            genelSolButon8.UseVisualStyleBackColor = false;
            genelSolButon8.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon8.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon8.Location = new Point(0, 0);
            genelSolButon8.Name = ua.vw.iX();
            genelSolButon8.Size = new Size(150, 28);
            genelSolButon8.TabIndex = 10;
            genelSolButon8.Click += genelSolButon8_Click;

            genelSolButon9.Text = ua.vw.Ia();
            genelSolButon9.FlatStyle = FlatStyle.Flat;
            genelSolButon9.BackColor = Color.White;
            genelSolButon9.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon9.Font = new Font(ua.vw.K(), 9f);
            genelSolButon9.Margin = new Padding(0, 2, 0, 2);
            genelSolButon9.UseVisualStyleBackColor = false;
            genelSolButon9.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon9.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon9.Location = new Point(0, 0);
            genelSolButon9.Name = ua.vw.ix();
            genelSolButon9.Size = new Size(150, 28);
            genelSolButon9.TabIndex = 11;
            genelSolButon9.Click += genelSolButon9_Click;

            genelSolSecenek.Text = ua.vw.iY();
            genelSolSecenek.AutoSize = true;
            // Checked and CheckState are both set so the box starts ticked. No CheckedChanged
            // handler is attached to it in this method.
            genelSolSecenek.Checked = true;
            genelSolSecenek.CheckState = CheckState.Checked;
            genelSolSecenek.Location = new Point(8, 0);
            genelSolSecenek.Name = ua.vw.iy();
            genelSolSecenek.Size = new Size(150, 19);
            genelSolSecenek.TabIndex = 12;

            // Hint labels keep a fixed 298 x 52 box with AutoSize off. Text wraps inside the box,
            // and anything beyond about four lines at 7.75 pt is clipped rather than growing the
            // label.
            genelSolIpucu.AutoSize = false;
            genelSolIpucu.Text = ua.vw.iZ();
            genelSolIpucu.Font = new Font(ua.vw.K(), 7.75f);
            genelSolIpucu.ForeColor = Color.FromArgb(118, 126, 136);
            genelSolIpucu.Margin = new Padding(0, 4, 0, 6);
            genelSolIpucu.Location = new Point(8, 0);
            genelSolIpucu.Name = ua.vw.iz();
            genelSolIpucu.Size = new Size(298, 52);
            genelSolIpucu.TabIndex = 13;

            genelSolButon10.Text = ua.vw.Ib();
            genelSolButon10.FlatStyle = FlatStyle.Flat;
            genelSolButon10.BackColor = Color.White;
            genelSolButon10.ForeColor = Color.FromArgb(32, 36, 42);
            genelSolButon10.Font = new Font(ua.vw.K(), 9f);
            genelSolButon10.Margin = new Padding(0, 2, 0, 2);
            genelSolButon10.UseVisualStyleBackColor = false;
            genelSolButon10.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelSolButon10.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelSolButon10.Location = new Point(0, 0);
            genelSolButon10.Name = ua.vw.JA();
            genelSolButon10.Size = new Size(150, 28);
            genelSolButon10.TabIndex = 14;
            genelSolButon10.Click += genelSolButon10_Click;

            genelSolBilgi2.AutoSize = false;
            genelSolBilgi2.ForeColor = Color.FromArgb(118, 126, 136);
            genelSolBilgi2.Font = new Font(ua.vw.K(), 8.25f);
            genelSolBilgi2.Location = new Point(8, 0);
            genelSolBilgi2.Name = ua.vw.Ja();
            genelSolBilgi2.Size = new Size(296, 46);
            genelSolBilgi2.TabIndex = 15;

            // genelOrta lists its children in this Add order, which is also their top-to-bottom
            // display order: heading, button, value row, button, value row, button, hint, warning.
            genelOrta.Controls.Add(genelOrtaBaslik);
            genelOrta.Controls.Add(genelOrtaButon1);
            genelOrta.Controls.Add(genelOrtaSatir1);
            genelOrta.Controls.Add(genelOrtaButon2);
            genelOrta.Controls.Add(genelOrtaSatir2);
            genelOrta.Controls.Add(genelOrtaButon3);
            genelOrta.Controls.Add(genelOrtaIpucu);
            genelOrta.Controls.Add(genelOrtaUyari);
            genelOrta.Dock = DockStyle.Fill;
            genelOrta.FlowDirection = FlowDirection.TopDown;
            genelOrta.WrapContents = false;
            genelOrta.AutoScroll = true;
            genelOrta.BackColor = Color.White;
            genelOrta.Padding = new Padding(8, 6, 8, 6);
            genelOrta.Location = new Point(0, 0);
            genelOrta.Name = ua.vw.JB();
            genelOrta.Size = new Size(320, 560);
            genelOrta.TabIndex = 1;

            genelOrtaBaslik.AutoSize = true;
            genelOrtaBaslik.Text = ua.vw.Jb();
            genelOrtaBaslik.Font = new Font(ua.vw.bK(), 10f);
            genelOrtaBaslik.ForeColor = Color.FromArgb(28, 86, 148);
            genelOrtaBaslik.Margin = new Padding(0, 8, 0, 4);
            genelOrtaBaslik.Location = new Point(0, 0);
            genelOrtaBaslik.Name = ua.vw.JC();
            genelOrtaBaslik.Size = new Size(200, 19);
            genelOrtaBaslik.TabIndex = 0;

            genelOrtaButon1.Text = ua.vw.Jc();
            genelOrtaButon1.FlatStyle = FlatStyle.Flat;
            genelOrtaButon1.BackColor = Color.White;
            genelOrtaButon1.ForeColor = Color.FromArgb(32, 36, 42);
            genelOrtaButon1.Font = new Font(ua.vw.K(), 9f);
            genelOrtaButon1.Margin = new Padding(0, 2, 0, 2);
            genelOrtaButon1.UseVisualStyleBackColor = false;
            genelOrtaButon1.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelOrtaButon1.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelOrtaButon1.Location = new Point(0, 0);
            genelOrtaButon1.Name = ua.vw.JD();
            genelOrtaButon1.Size = new Size(150, 28);
            genelOrtaButon1.TabIndex = 1;
            genelOrtaButon1.Click += genelOrtaButon1_Click;

            // Each value row is a plain 300 x 27 panel with absolute child positions. The label
            // spans x 0–138, the value box x 142–220, and the unit label x 224–264, so everything
            // fits inside the 300 px row.
            genelOrtaSatir1.Controls.Add(genelOrtaSatir1Etiket);
            genelOrtaSatir1.Controls.Add(genelOrtaSatir1Deger);
            genelOrtaSatir1.Controls.Add(genelOrtaSatir1Birim);
            genelOrtaSatir1.Margin = new Padding(0, 1, 0, 1);
            genelOrtaSatir1.Location = new Point(8, 0);
            genelOrtaSatir1.Name = ua.vw.Jd();
            genelOrtaSatir1.Size = new Size(300, 27);
            genelOrtaSatir1.TabIndex = 2;

            genelOrtaSatir1Etiket.Text = ua.vw.JE();
            genelOrtaSatir1Etiket.Font = new Font(ua.vw.K(), 8.5f);
            genelOrtaSatir1Etiket.Location = new Point(0, 6);
            genelOrtaSatir1Etiket.Name = ua.vw.Je();
            genelOrtaSatir1Etiket.Size = new Size(138, 23);
            genelOrtaSatir1Etiket.TabIndex = 0;

            // Range 0 to 50 in steps of 0.25 with two decimals. From 0 the up arrow gives 0.25,
            // then 0.50. No ValueChanged handler is attached to this control or to
            // genelOrtaSatir2Deger.
            genelOrtaSatir1Deger.DecimalPlaces = 2;
            genelOrtaSatir1Deger.Minimum = 0m;
            genelOrtaSatir1Deger.Maximum = 50m;
            genelOrtaSatir1Deger.Increment = 0.25m;
            genelOrtaSatir1Deger.Font = new Font(ua.vw.K(), 9f);
            genelOrtaSatir1Deger.Margin = new Padding(0, 2, 0, 2);
            genelOrtaSatir1Deger.Value = 0m;
            genelOrtaSatir1Deger.Location = new Point(142, 2);
            genelOrtaSatir1Deger.Name = ua.vw.JF();
            genelOrtaSatir1Deger.Size = new Size(78, 23);
            genelOrtaSatir1Deger.TabIndex = 1;

            genelOrtaSatir1Birim.Text = ua.vw.EN();
            genelOrtaSatir1Birim.Font = new Font(ua.vw.K(), 8f);
            genelOrtaSatir1Birim.ForeColor = Color.FromArgb(118, 126, 136);
            genelOrtaSatir1Birim.Location = new Point(224, 6);
            genelOrtaSatir1Birim.Name = ua.vw.Jf();
            genelOrtaSatir1Birim.Size = new Size(40, 23);
            genelOrtaSatir1Birim.TabIndex = 2;

            genelOrtaButon2.Text = ua.vw.JG();
            genelOrtaButon2.FlatStyle = FlatStyle.Flat;
            genelOrtaButon2.BackColor = Color.White;
            genelOrtaButon2.ForeColor = Color.FromArgb(32, 36, 42);
            genelOrtaButon2.Font = new Font(ua.vw.K(), 9f);
            genelOrtaButon2.Margin = new Padding(0, 2, 0, 2);
            genelOrtaButon2.UseVisualStyleBackColor = false;
            genelOrtaButon2.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelOrtaButon2.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelOrtaButon2.Location = new Point(0, 0);
            genelOrtaButon2.Name = ua.vw.Jg();
            // This button and genelOrtaButon3 are 190 px wide, against 150 px for the other
            // buttons in this tab.
            genelOrtaButon2.Size = new Size(190, 28);
            genelOrtaButon2.TabIndex = 3;
            genelOrtaButon2.Click += genelOrtaButon2_Click;

            genelOrtaSatir2.Controls.Add(genelOrtaSatir2Etiket);
            genelOrtaSatir2.Controls.Add(genelOrtaSatir2Deger);
            genelOrtaSatir2.Controls.Add(genelOrtaSatir2Birim);
            genelOrtaSatir2.Margin = new Padding(0, 1, 0, 1);
            genelOrtaSatir2.Location = new Point(8, 0);
            genelOrtaSatir2.Name = ua.vw.JH();
            genelOrtaSatir2.Size = new Size(300, 27);
            genelOrtaSatir2.TabIndex = 4;

            genelOrtaSatir2Etiket.Text = ua.vw.Jh();
            genelOrtaSatir2Etiket.Font = new Font(ua.vw.K(), 8.5f);
            genelOrtaSatir2Etiket.Location = new Point(0, 6);
            genelOrtaSatir2Etiket.Name = ua.vw.JI();
            genelOrtaSatir2Etiket.Size = new Size(138, 23);
            genelOrtaSatir2Etiket.TabIndex = 0;

            genelOrtaSatir2Deger.DecimalPlaces = 2;
            genelOrtaSatir2Deger.Minimum = 0m;
            genelOrtaSatir2Deger.Maximum = 50m;
            genelOrtaSatir2Deger.Increment = 0.25m;
            genelOrtaSatir2Deger.Font = new Font(ua.vw.K(), 9f);
            genelOrtaSatir2Deger.Margin = new Padding(0, 2, 0, 2);
            genelOrtaSatir2Deger.Value = 0m;
            genelOrtaSatir2Deger.Location = new Point(142, 2);
            genelOrtaSatir2Deger.Name = ua.vw.Ji();
            genelOrtaSatir2Deger.Size = new Size(78, 23);
            genelOrtaSatir2Deger.TabIndex = 1;

            genelOrtaSatir2Birim.Text = ua.vw.EN();
            genelOrtaSatir2Birim.Font = new Font(ua.vw.K(), 8f);
            genelOrtaSatir2Birim.ForeColor = Color.FromArgb(118, 126, 136);
            genelOrtaSatir2Birim.Location = new Point(224, 6);
            genelOrtaSatir2Birim.Name = ua.vw.JJ();
            genelOrtaSatir2Birim.Size = new Size(40, 23);
            genelOrtaSatir2Birim.TabIndex = 2;

            genelOrtaButon3.Text = ua.vw.Jj();
            genelOrtaButon3.FlatStyle = FlatStyle.Flat;
            genelOrtaButon3.BackColor = Color.White;
            genelOrtaButon3.ForeColor = Color.FromArgb(32, 36, 42);
            genelOrtaButon3.Font = new Font(ua.vw.K(), 9f);
            genelOrtaButon3.Margin = new Padding(0, 2, 0, 2);
            genelOrtaButon3.UseVisualStyleBackColor = false;
            genelOrtaButon3.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            genelOrtaButon3.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            genelOrtaButon3.Location = new Point(0, 0);
            genelOrtaButon3.Name = ua.vw.JK();
            genelOrtaButon3.Size = new Size(190, 28);
            genelOrtaButon3.TabIndex = 5;
            genelOrtaButon3.Click += genelOrtaButon3_Click;

            genelOrtaIpucu.AutoSize = false;
            genelOrtaIpucu.Text = ua.vw.Jk();
            genelOrtaIpucu.Font = new Font(ua.vw.K(), 7.75f);
            genelOrtaIpucu.ForeColor = Color.FromArgb(118, 126, 136);
            genelOrtaIpucu.Margin = new Padding(0, 4, 0, 6);
            genelOrtaIpucu.Location = new Point(8, 0);
            genelOrtaIpucu.Name = ua.vw.JL();
            genelOrtaIpucu.Size = new Size(298, 52);
            genelOrtaIpucu.TabIndex = 6;

            // No Text is set; the orange-brown ForeColor sets this label apart from the grey info
            // labels. ikinciSagUyari uses the same color.
            genelOrtaUyari.AutoSize = false;
            genelOrtaUyari.ForeColor = Color.FromArgb(196, 76, 20);
            genelOrtaUyari.Font = new Font(ua.vw.K(), 8.25f);
            genelOrtaUyari.Location = new Point(8, 0);
            genelOrtaUyari.Name = ua.vw.Jl();
            genelOrtaUyari.Size = new Size(296, 46);
            genelOrtaUyari.TabIndex = 7;

            // tablo (Fill) is added before tabloBaslik (Top), so the header claims its 20 px strip
            // first and the grid fills the rest.
            tabloKapsayici.Controls.Add(tablo);
            tabloKapsayici.Controls.Add(tabloBaslik);
            tabloKapsayici.Dock = DockStyle.Fill;
            tabloKapsayici.BackColor = Color.White;
            tabloKapsayici.Padding = new Padding(8, 4, 8, 6);
            tabloKapsayici.Location = new Point(0, 556);
            tabloKapsayici.Name = ua.vw.JM();
            tabloKapsayici.Size = new Size(644, 200);
            // Without this span the table would occupy only the left half of the bottom row.
            genelDuzen.SetColumnSpan(tabloKapsayici, 2);
            tabloKapsayici.TabIndex = 2;

            // AddRange order is both the display order and the column index order. The two
            // checkbox columns tabloSutun3 and tabloSutun4 are at indexes 2 and 3, which matters
            // to any code that reads cells by index.
            tablo.Columns.AddRange(new DataGridViewColumn[] { tabloSutun1, tabloSutun2, tabloSutun3, tabloSutun4, tabloSutun5, tabloSutun6 });
            // With no blank new row and no Delete-key removal, rows can only be added or removed
            // by code.
            tablo.AllowUserToAddRows = false;
            tablo.AllowUserToDeleteRows = false;
            tablo.RowHeadersVisible = false;
            tablo.BackgroundColor = Color.White;
            tablo.Font = new Font(ua.vw.K(), 8f);
            // In Fill mode the columns share the grid width but never shrink below their
            // MinimumWidth. The minimums add up to 46 + 56 + 44 + 38 + 66 + 72 = 322 px. That fits
            // in the 628 px grid; below 322 px a horizontal scrollbar appears.
            tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // FullRowSelect together with MultiSelect off means at most one whole row is selected
            // at a time.
            tablo.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            tablo.MultiSelect = false;
            tablo.Dock = DockStyle.Fill;
            tablo.Location = new Point(8, 24);
            tablo.Name = ua.vw.Jm();
            // 644 px minus 8 px padding on each side gives 628 px of width. 200 px minus 4 + 6 px
            // padding and the 20 px header gives 170 px of height. The y of 24 is the 4 px top
            // padding plus the header.
            tablo.Size = new Size(628, 170);
            tablo.TabIndex = 0;

            tabloSutun1.HeaderText = ua.vw.JN();
            tabloSutun1.MinimumWidth = 46;
            // Only tabloSutun1 and tabloSutun2 are read-only. The two checkbox columns and
            // tabloSutun5 and tabloSutun6 stay editable in the grid.
            tabloSutun1.ReadOnly = true;
            tabloSutun1.SortMode = DataGridViewColumnSortMode.NotSortable;
            tabloSutun1.Name = ua.vw.ee();

            tabloSutun2.HeaderText = ua.vw.HY();
            tabloSutun2.MinimumWidth = 56;
            tabloSutun2.ReadOnly = true;
            tabloSutun2.SortMode = DataGridViewColumnSortMode.NotSortable;
            tabloSutun2.Name = ua.vw.ed();

            // DataGridViewCheckBoxColumn defaults to NotSortable. Combined with the explicit
            // NotSortable on the four text columns, clicking any header never reorders the rows.
            tabloSutun3.HeaderText = ua.vw.Jn();
            tabloSutun3.MinimumWidth = 44;
            tabloSutun3.Name = ua.vw.hq();

            tabloSutun4.HeaderText = ua.vw.JO();
            tabloSutun4.MinimumWidth = 38;
            tabloSutun4.Name = ua.vw.hR();

            tabloSutun5.HeaderText = ua.vw.Jo();
            tabloSutun5.MinimumWidth = 66;
            tabloSutun5.SortMode = DataGridViewColumnSortMode.NotSortable;
            tabloSutun5.Name = ua.vw.DP();

            tabloSutun6.HeaderText = ua.vw.JP();
            tabloSutun6.MinimumWidth = 72;
            tabloSutun6.SortMode = DataGridViewColumnSortMode.NotSortable;
            tabloSutun6.Name = ua.vw.hr();

            tabloBaslik.Dock = DockStyle.Top;
            tabloBaslik.Text = ua.vw.Jp();
            tabloBaslik.Font = new Font(ua.vw.bK(), 8.5f);
            tabloBaslik.ForeColor = Color.FromArgb(28, 86, 148);
            tabloBaslik.Location = new Point(8, 4);
            tabloBaslik.Name = ua.vw.JQ();
            tabloBaslik.Size = new Size(628, 20);
            tabloBaslik.TabIndex = 1;

            ikinciSekme.Controls.Add(ikinciDuzen);
            ikinciSekme.Text = ua.vw.Jq();
            ikinciSekme.BackColor = Color.White;
            ikinciSekme.Padding = new Padding(2);
            ikinciSekme.Location = new Point(4, 28);
            ikinciSekme.Name = ua.vw.JR();
            ikinciSekme.Size = new Size(648, 760);
            ikinciSekme.TabIndex = 1;

            ikinciDuzen.Controls.Add(ikinciSol, 0, 0);
            ikinciDuzen.Controls.Add(ikinciSag, 1, 0);
            ikinciDuzen.Dock = DockStyle.Fill;
            ikinciDuzen.ColumnCount = 2;
            ikinciDuzen.RowCount = 2;
            ikinciDuzen.BackColor = Color.White;
            ikinciDuzen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            ikinciDuzen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            ikinciDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            // The second row is 0 px and has no control in it, so the first row gets the full 756
            // px. ucuncuDuzen uses the same arrangement.
            ikinciDuzen.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            ikinciDuzen.Location = new Point(2, 2);
            ikinciDuzen.Name = ua.vw.Jr();
            ikinciDuzen.Size = new Size(644, 756);
            ikinciDuzen.TabIndex = 0;

            // Display order in this flow follows the Add order, not the numbers in the names.
            // Satir9 and Satir10 are shown right after Secenek1 and before Satir5–Satir8. Satir27
            // and Satir28 come last.
            ikinciSol.Controls.Add(ikinciSolBaslik1);
            ikinciSol.Controls.Add(ikinciSolSatir1);
            ikinciSol.Controls.Add(ikinciSolSatir2);
            ikinciSol.Controls.Add(ikinciSolSatir3);
            ikinciSol.Controls.Add(ikinciSolSatir4);
            ikinciSol.Controls.Add(ikinciSolSecenek1);
            ikinciSol.Controls.Add(ikinciSolSatir9);
            ikinciSol.Controls.Add(ikinciSolSatir10);
            ikinciSol.Controls.Add(ikinciSolSatir5);
            ikinciSol.Controls.Add(ikinciSolSatir6);
            ikinciSol.Controls.Add(ikinciSolSatir7);
            ikinciSol.Controls.Add(ikinciSolSatir8);
            ikinciSol.Controls.Add(ikinciSolSecenek2);
            ikinciSol.Controls.Add(ikinciSolSatir11);
            ikinciSol.Controls.Add(ikinciSolSatir12);
            ikinciSol.Controls.Add(ikinciSolSecenek3);
            ikinciSol.Controls.Add(ikinciSolSatir13);
            ikinciSol.Controls.Add(ikinciSolSecenek4);
            ikinciSol.Controls.Add(ikinciSolSatir14);
            ikinciSol.Controls.Add(ikinciSolSatir15);
            ikinciSol.Controls.Add(ikinciSolBaslik2);
            ikinciSol.Controls.Add(ikinciSolIpucu1);
            ikinciSol.Controls.Add(ikinciSolSatir16);
            ikinciSol.Controls.Add(ikinciSolSatir17);
            ikinciSol.Controls.Add(ikinciSolSatir18);
            ikinciSol.Controls.Add(ikinciSolSatir19);
            ikinciSol.Controls.Add(ikinciSolSatir20);
            ikinciSol.Controls.Add(ikinciSolIpucu2);
            ikinciSol.Controls.Add(ikinciSolSatir21);
            ikinciSol.Controls.Add(ikinciSolSatir22);
            ikinciSol.Controls.Add(ikinciSolIpucu3);
            ikinciSol.Controls.Add(ikinciSolSatir23);
            ikinciSol.Controls.Add(ikinciSolSatir24);
            ikinciSol.Controls.Add(ikinciSolSatir25);
            ikinciSol.Controls.Add(ikinciSolSatir26);
            ikinciSol.Controls.Add(ikinciSolSatir27);
            ikinciSol.Controls.Add(ikinciSolSatir28);
            ikinciSol.Dock = DockStyle.Fill;
            ikinciSol.FlowDirection = FlowDirection.TopDown;
            ikinciSol.WrapContents = false;
            ikinciSol.AutoScroll = true;
            ikinciSol.BackColor = Color.White;
            ikinciSol.Padding = new Padding(8, 6, 8, 6);
            ikinciSol.Location = new Point(0, 0);
            ikinciSol.Name = ua.vw.JS();
            ikinciSol.Size = new Size(320, 560);
            ikinciSol.TabIndex = 0;

            ikinciSolBaslik1.AutoSize = true;
            ikinciSolBaslik1.Text = ua.vw.Js();
            ikinciSolBaslik1.Font = new Font(ua.vw.bK(), 10f);
            ikinciSolBaslik1.ForeColor = Color.FromArgb(28, 86, 148);
            ikinciSolBaslik1.Margin = new Padding(0, 8, 0, 4);
            ikinciSolBaslik1.Location = new Point(0, 0);
            ikinciSolBaslik1.Name = ua.vw.JT();
            ikinciSolBaslik1.Size = new Size(200, 19);
            ikinciSolBaslik1.TabIndex = 0;

            ikinciSolSatir1.Controls.Add(ikinciSolSatir1Etiket);
            ikinciSolSatir1.Controls.Add(ikinciSolSatir1Deger);
            ikinciSolSatir1.Controls.Add(ikinciSolSatir1Birim);
            ikinciSolSatir1.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir1.Location = new Point(8, 0);
            ikinciSolSatir1.Name = ua.vw.Jt();
            ikinciSolSatir1.Size = new Size(300, 27);
            ikinciSolSatir1.TabIndex = 1;

            ikinciSolSatir1Etiket.Text = ua.vw.JU();
            ikinciSolSatir1Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir1Etiket.Location = new Point(0, 6);
            ikinciSolSatir1Etiket.Name = ua.vw.Ju();
            ikinciSolSatir1Etiket.Size = new Size(138, 23);
            ikinciSolSatir1Etiket.TabIndex = 0;

            ikinciSolSatir1Deger.DecimalPlaces = 2;
            // Range -200 to 200 in steps of 0.5. From the starting value -3 the up arrow gives
            // -2.5, and the down arrow gives -3.5.
            ikinciSolSatir1Deger.Minimum = -200m;
            ikinciSolSatir1Deger.Maximum = 200m;
            ikinciSolSatir1Deger.Increment = 0.5m;
            ikinciSolSatir1Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir1Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir1Deger.Value = -3m;
            ikinciSolSatir1Deger.Location = new Point(142, 2);
            ikinciSolSatir1Deger.Name = ua.vw.JV();
            ikinciSolSatir1Deger.Size = new Size(78, 23);
            ikinciSolSatir1Deger.TabIndex = 1;
            // The handler is subscribed only after Value is set to -3, so assigning the starting
            // value does not call ikinciSolUstGirdi_Changed; every later change does. All inputs
            // in the upper part of this flow route to that one handler.
            ikinciSolSatir1Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir1Birim.Text = ua.vw.EN();
            ikinciSolSatir1Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir1Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir1Birim.Location = new Point(224, 6);
            ikinciSolSatir1Birim.Name = ua.vw.Jv();
            ikinciSolSatir1Birim.Size = new Size(40, 23);
            ikinciSolSatir1Birim.TabIndex = 2;

            ikinciSolSatir2.Controls.Add(ikinciSolSatir2Etiket);
            ikinciSolSatir2.Controls.Add(ikinciSolSatir2Deger);
            ikinciSolSatir2.Controls.Add(ikinciSolSatir2Birim);
            ikinciSolSatir2.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir2.Location = new Point(8, 0);
            ikinciSolSatir2.Name = ua.vw.JW();
            ikinciSolSatir2.Size = new Size(300, 27);
            ikinciSolSatir2.TabIndex = 2;

            ikinciSolSatir2Etiket.Text = ua.vw.Jw();
            ikinciSolSatir2Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir2Etiket.Location = new Point(0, 6);
            ikinciSolSatir2Etiket.Name = ua.vw.JX();
            ikinciSolSatir2Etiket.Size = new Size(138, 23);
            ikinciSolSatir2Etiket.TabIndex = 0;

            ikinciSolSatir2Deger.DecimalPlaces = 2;
            ikinciSolSatir2Deger.Minimum = 0m;
            ikinciSolSatir2Deger.Maximum = 100m;
            ikinciSolSatir2Deger.Increment = 0.5m;
            ikinciSolSatir2Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir2Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir2Deger.Value = 0m;
            ikinciSolSatir2Deger.Location = new Point(142, 2);
            ikinciSolSatir2Deger.Name = ua.vw.Jx();
            ikinciSolSatir2Deger.Size = new Size(78, 23);
            ikinciSolSatir2Deger.TabIndex = 1;
            ikinciSolSatir2Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir2Birim.Text = ua.vw.EN();
            ikinciSolSatir2Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir2Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir2Birim.Location = new Point(224, 6);
            ikinciSolSatir2Birim.Name = ua.vw.JY();
            ikinciSolSatir2Birim.Size = new Size(40, 23);
            ikinciSolSatir2Birim.TabIndex = 2;

            ikinciSolSatir3.Controls.Add(ikinciSolSatir3Etiket);
            ikinciSolSatir3.Controls.Add(ikinciSolSatir3Deger);
            ikinciSolSatir3.Controls.Add(ikinciSolSatir3Birim);
            ikinciSolSatir3.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir3.Location = new Point(8, 0);
            ikinciSolSatir3.Name = ua.vw.Jy();
            ikinciSolSatir3.Size = new Size(300, 27);
            ikinciSolSatir3.TabIndex = 3;

            ikinciSolSatir3Etiket.Text = ua.vw.JZ();
            ikinciSolSatir3Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir3Etiket.Location = new Point(0, 6);
            ikinciSolSatir3Etiket.Name = ua.vw.Jz();
            ikinciSolSatir3Etiket.Size = new Size(138, 23);
            ikinciSolSatir3Etiket.TabIndex = 0;

            // This control is disabled and has no ValueChanged handler. The user sees its value
            // but cannot edit it, and changes made by code do not call ikinciSolUstGirdi_Changed.
            ikinciSolSatir3Deger.Enabled = false;
            ikinciSolSatir3Deger.DecimalPlaces = 2;
            ikinciSolSatir3Deger.Minimum = -200m;
            ikinciSolSatir3Deger.Maximum = 200m;
            ikinciSolSatir3Deger.Increment = 0.5m;
            ikinciSolSatir3Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir3Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir3Deger.Value = 0m;
            ikinciSolSatir3Deger.Location = new Point(142, 2);
            ikinciSolSatir3Deger.Name = ua.vw.jA();
            ikinciSolSatir3Deger.Size = new Size(78, 23);
            ikinciSolSatir3Deger.TabIndex = 1;

            ikinciSolSatir3Birim.Text = ua.vw.EN();
            ikinciSolSatir3Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir3Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir3Birim.Location = new Point(224, 6);
            ikinciSolSatir3Birim.Name = ua.vw.ja();
            ikinciSolSatir3Birim.Size = new Size(40, 23);
            ikinciSolSatir3Birim.TabIndex = 2;

            ikinciSolSatir4.Controls.Add(ikinciSolSatir4Etiket);
            ikinciSolSatir4.Controls.Add(ikinciSolSatir4Deger);
            ikinciSolSatir4.Controls.Add(ikinciSolSatir4Birim);
            ikinciSolSatir4.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir4.Location = new Point(8, 0);
            ikinciSolSatir4.Name = ua.vw.jB();
            ikinciSolSatir4.Size = new Size(300, 27);
            ikinciSolSatir4.TabIndex = 4;

            ikinciSolSatir4Etiket.Text = ua.vw.jb();
            ikinciSolSatir4Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir4Etiket.Location = new Point(0, 6);
            ikinciSolSatir4Etiket.Name = ua.vw.jC();
            ikinciSolSatir4Etiket.Size = new Size(138, 23);
            ikinciSolSatir4Etiket.TabIndex = 0;

            ikinciSolSatir4Deger.DecimalPlaces = 2;
            // Minimum 0.1 is above the default Value of 0. That is harmless only because this
            // control is in init mode, and Value becomes 0.8 before EndInit, so nothing is
            // clamped. From 0.8 the up arrow gives 0.85.
            ikinciSolSatir4Deger.Minimum = 0.1m;
            ikinciSolSatir4Deger.Maximum = 5m;
            ikinciSolSatir4Deger.Increment = 0.05m;
            ikinciSolSatir4Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir4Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir4Deger.Value = 0.8m;
            ikinciSolSatir4Deger.Location = new Point(142, 2);
            ikinciSolSatir4Deger.Name = ua.vw.jc();
            ikinciSolSatir4Deger.Size = new Size(78, 23);
            ikinciSolSatir4Deger.TabIndex = 1;
            ikinciSolSatir4Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir4Birim.Text = ua.vw.EN();
            ikinciSolSatir4Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir4Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir4Birim.Location = new Point(224, 6);
            ikinciSolSatir4Birim.Name = ua.vw.jD();
            ikinciSolSatir4Birim.Size = new Size(40, 23);
            ikinciSolSatir4Birim.TabIndex = 2;

            // This box starts unchecked, and every toggle calls ikinciSolUstGirdi_Changed.
            ikinciSolSecenek1.Text = ua.vw.jd();
            ikinciSolSecenek1.AutoSize = true;
            ikinciSolSecenek1.Location = new Point(8, 0);
            ikinciSolSecenek1.Name = ua.vw.jE();
            ikinciSolSecenek1.Size = new Size(150, 19);
            ikinciSolSecenek1.TabIndex = 5;
            ikinciSolSecenek1.CheckedChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir5.Controls.Add(ikinciSolSatir5Etiket);
            ikinciSolSatir5.Controls.Add(ikinciSolSatir5Deger);
            ikinciSolSatir5.Controls.Add(ikinciSolSatir5Birim);
            ikinciSolSatir5.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir5.Location = new Point(8, 0);
            ikinciSolSatir5.Name = ua.vw.je();
            ikinciSolSatir5.Size = new Size(300, 27);
            ikinciSolSatir5.TabIndex = 20;

            ikinciSolSatir5Etiket.Text = ua.vw.jF();
            ikinciSolSatir5Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir5Etiket.Location = new Point(0, 6);
            ikinciSolSatir5Etiket.Name = ua.vw.jf();
            ikinciSolSatir5Etiket.Size = new Size(138, 23);
            ikinciSolSatir5Etiket.TabIndex = 0;

            // This control is not in the BeginInit list, so each property takes effect at once.
            // The default Value of 0 already lies inside 0–5, so no Value is needed here. A
            // non-zero starting value added later must come after Minimum and Maximum. The same
            // applies to Satir6, Satir7 and Satir8.
            ikinciSolSatir5Deger.DecimalPlaces = 2;
            ikinciSolSatir5Deger.Minimum = 0m;
            ikinciSolSatir5Deger.Maximum = 5m;
            ikinciSolSatir5Deger.Increment = 0.05m;
            ikinciSolSatir5Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir5Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir5Deger.Location = new Point(142, 2);
            ikinciSolSatir5Deger.Name = ua.vw.jG();
            ikinciSolSatir5Deger.Size = new Size(78, 23);
            ikinciSolSatir5Deger.TabIndex = 1;
            ikinciSolSatir5Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir5Birim.Text = ua.vw.EN();
            ikinciSolSatir5Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir5Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir5Birim.Location = new Point(224, 6);
            ikinciSolSatir5Birim.Name = ua.vw.jg();
            ikinciSolSatir5Birim.Size = new Size(40, 23);
            ikinciSolSatir5Birim.TabIndex = 2;

            ikinciSolSatir6.Controls.Add(ikinciSolSatir6Etiket);
            ikinciSolSatir6.Controls.Add(ikinciSolSatir6Deger);
            ikinciSolSatir6.Controls.Add(ikinciSolSatir6Birim);
            ikinciSolSatir6.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir6.Location = new Point(8, 0);
            ikinciSolSatir6.Name = ua.vw.jH();
            ikinciSolSatir6.Size = new Size(300, 27);
            ikinciSolSatir6.TabIndex = 21;

            ikinciSolSatir6Etiket.Text = ua.vw.jh();
            ikinciSolSatir6Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir6Etiket.Location = new Point(0, 6);
            ikinciSolSatir6Etiket.Name = ua.vw.jI();
            ikinciSolSatir6Etiket.Size = new Size(138, 23);
            ikinciSolSatir6Etiket.TabIndex = 0;

            ikinciSolSatir6Deger.DecimalPlaces = 2;
            ikinciSolSatir6Deger.Minimum = 0m;
            ikinciSolSatir6Deger.Maximum = 5m;
            ikinciSolSatir6Deger.Increment = 0.05m;
            ikinciSolSatir6Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir6Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir6Deger.Location = new Point(142, 2);
            ikinciSolSatir6Deger.Name = ua.vw.ji();
            ikinciSolSatir6Deger.Size = new Size(78, 23);
            ikinciSolSatir6Deger.TabIndex = 1;
            ikinciSolSatir6Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir6Birim.Text = ua.vw.EN();
            ikinciSolSatir6Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir6Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir6Birim.Location = new Point(224, 6);
            ikinciSolSatir6Birim.Name = ua.vw.jJ();
            ikinciSolSatir6Birim.Size = new Size(40, 23);
            ikinciSolSatir6Birim.TabIndex = 2;

            ikinciSolSatir7.Controls.Add(ikinciSolSatir7Etiket);
            ikinciSolSatir7.Controls.Add(ikinciSolSatir7Deger);
            ikinciSolSatir7.Controls.Add(ikinciSolSatir7Birim);
            ikinciSolSatir7.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir7.Location = new Point(8, 0);
            ikinciSolSatir7.Name = ua.vw.jj();
            ikinciSolSatir7.Size = new Size(300, 27);
            ikinciSolSatir7.TabIndex = 22;

            ikinciSolSatir7Etiket.Text = ua.vw.jK();
            ikinciSolSatir7Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir7Etiket.Location = new Point(0, 6);
            ikinciSolSatir7Etiket.Name = ua.vw.jk();
            ikinciSolSatir7Etiket.Size = new Size(138, 23);
            ikinciSolSatir7Etiket.TabIndex = 0;

            ikinciSolSatir7Deger.DecimalPlaces = 2;
            ikinciSolSatir7Deger.Minimum = 0m;
            ikinciSolSatir7Deger.Maximum = 5m;
            ikinciSolSatir7Deger.Increment = 0.05m;
            ikinciSolSatir7Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir7Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir7Deger.Location = new Point(142, 2);
            ikinciSolSatir7Deger.Name = ua.vw.jL();
            ikinciSolSatir7Deger.Size = new Size(78, 23);
            ikinciSolSatir7Deger.TabIndex = 1;
            ikinciSolSatir7Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir7Birim.Text = ua.vw.EN();
            ikinciSolSatir7Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir7Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir7Birim.Location = new Point(224, 6);
            ikinciSolSatir7Birim.Name = ua.vw.jl();
            ikinciSolSatir7Birim.Size = new Size(40, 23);
            ikinciSolSatir7Birim.TabIndex = 2;

            ikinciSolSatir8.Controls.Add(ikinciSolSatir8Etiket);
            ikinciSolSatir8.Controls.Add(ikinciSolSatir8Deger);
            ikinciSolSatir8.Controls.Add(ikinciSolSatir8Birim);
            ikinciSolSatir8.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir8.Location = new Point(8, 0);
            ikinciSolSatir8.Name = ua.vw.jM();
            ikinciSolSatir8.Size = new Size(300, 27);
            ikinciSolSatir8.TabIndex = 23;

            ikinciSolSatir8Etiket.Text = ua.vw.jm();
            ikinciSolSatir8Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir8Etiket.Location = new Point(0, 6);
            ikinciSolSatir8Etiket.Name = ua.vw.jN();
            ikinciSolSatir8Etiket.Size = new Size(138, 23);
            ikinciSolSatir8Etiket.TabIndex = 0;

            ikinciSolSatir8Deger.DecimalPlaces = 2;
            ikinciSolSatir8Deger.Minimum = 0m;
            ikinciSolSatir8Deger.Maximum = 5m;
            ikinciSolSatir8Deger.Increment = 0.05m;
            ikinciSolSatir8Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir8Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir8Deger.Location = new Point(142, 2);
            ikinciSolSatir8Deger.Name = ua.vw.jn();
            ikinciSolSatir8Deger.Size = new Size(78, 23);
            ikinciSolSatir8Deger.TabIndex = 1;
            ikinciSolSatir8Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir8Birim.Text = ua.vw.EN();
            ikinciSolSatir8Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir8Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir8Birim.Location = new Point(224, 6);
            ikinciSolSatir8Birim.Name = ua.vw.jO();
            ikinciSolSatir8Birim.Size = new Size(40, 23);
            ikinciSolSatir8Birim.TabIndex = 2;

            ikinciSolSatir9.Controls.Add(ikinciSolSatir9Etiket);
            ikinciSolSatir9.Controls.Add(ikinciSolSatir9Deger);
            ikinciSolSatir9.Controls.Add(ikinciSolSatir9Birim);
            ikinciSolSatir9.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir9.Location = new Point(8, 0);
            ikinciSolSatir9.Name = ua.vw.jo();
            ikinciSolSatir9.Size = new Size(300, 27);
            ikinciSolSatir9.TabIndex = 6;

            ikinciSolSatir9Etiket.Text = ua.vw.jP();
            ikinciSolSatir9Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir9Etiket.Location = new Point(0, 6);
            ikinciSolSatir9Etiket.Name = ua.vw.jp();
            ikinciSolSatir9Etiket.Size = new Size(138, 23);
            ikinciSolSatir9Etiket.TabIndex = 0;

            // Range 1.5 to 8 in steps of 0.1, starting at 3. From 3 the up arrow gives 3.1. The
            // minimum above zero relies on init mode in the same way as ikinciSolSatir4Deger.
            ikinciSolSatir9Deger.DecimalPlaces = 2;
            ikinciSolSatir9Deger.Minimum = 1.5m;
            ikinciSolSatir9Deger.Maximum = 8m;
            ikinciSolSatir9Deger.Increment = 0.1m;
            ikinciSolSatir9Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir9Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir9Deger.Value = 3m;
            ikinciSolSatir9Deger.Location = new Point(142, 2);
            ikinciSolSatir9Deger.Name = ua.vw.jQ();
            ikinciSolSatir9Deger.Size = new Size(78, 23);
            ikinciSolSatir9Deger.TabIndex = 1;
            ikinciSolSatir9Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir9Birim.Text = ua.vw.EN();
            ikinciSolSatir9Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir9Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir9Birim.Location = new Point(224, 6);
            ikinciSolSatir9Birim.Name = ua.vw.jq();
            ikinciSolSatir9Birim.Size = new Size(40, 23);
            ikinciSolSatir9Birim.TabIndex = 2;

            ikinciSolSatir10.Controls.Add(ikinciSolSatir10Etiket);
            ikinciSolSatir10.Controls.Add(ikinciSolSatir10Deger);
            ikinciSolSatir10.Controls.Add(ikinciSolSatir10Birim);
            ikinciSolSatir10.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir10.Location = new Point(8, 0);
            ikinciSolSatir10.Name = ua.vw.jR();
            ikinciSolSatir10.Size = new Size(300, 27);
            ikinciSolSatir10.TabIndex = 7;

            ikinciSolSatir10Etiket.Text = ua.vw.jr();
            ikinciSolSatir10Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir10Etiket.Location = new Point(0, 6);
            ikinciSolSatir10Etiket.Name = ua.vw.jS();
            ikinciSolSatir10Etiket.Size = new Size(138, 23);
            ikinciSolSatir10Etiket.TabIndex = 0;

            // DecimalPlaces 0 with Increment 1 makes this a whole-number input from 1 to 6.
            ikinciSolSatir10Deger.DecimalPlaces = 0;
            ikinciSolSatir10Deger.Minimum = 1m;
            ikinciSolSatir10Deger.Maximum = 6m;
            ikinciSolSatir10Deger.Increment = 1m;
            ikinciSolSatir10Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir10Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir10Deger.Value = 1m;
            ikinciSolSatir10Deger.Location = new Point(142, 2);
            ikinciSolSatir10Deger.Name = ua.vw.js();
            ikinciSolSatir10Deger.Size = new Size(78, 23);
            ikinciSolSatir10Deger.TabIndex = 1;
            ikinciSolSatir10Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir10Birim.Text = ua.vw.BI();
            ikinciSolSatir10Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir10Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir10Birim.Location = new Point(224, 6);
            ikinciSolSatir10Birim.Name = ua.vw.jT();
            ikinciSolSatir10Birim.Size = new Size(40, 23);
            ikinciSolSatir10Birim.TabIndex = 2;

            ikinciSolSecenek2.Text = ua.vw.jt();
            ikinciSolSecenek2.AutoSize = true;
            ikinciSolSecenek2.Location = new Point(8, 0);
            ikinciSolSecenek2.Name = ua.vw.jU();
            ikinciSolSecenek2.Size = new Size(150, 19);
            ikinciSolSecenek2.TabIndex = 8;
            ikinciSolSecenek2.CheckedChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir11.Controls.Add(ikinciSolSatir11Etiket);
            ikinciSolSatir11.Controls.Add(ikinciSolSatir11Deger);
            ikinciSolSatir11.Controls.Add(ikinciSolSatir11Birim);
            ikinciSolSatir11.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir11.Location = new Point(8, 0);
            ikinciSolSatir11.Name = ua.vw.ju();
            ikinciSolSatir11.Size = new Size(300, 27);
            ikinciSolSatir11.TabIndex = 9;

            ikinciSolSatir11Etiket.Text = ua.vw.jV();
            ikinciSolSatir11Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir11Etiket.Location = new Point(0, 6);
            ikinciSolSatir11Etiket.Name = ua.vw.jv();
            ikinciSolSatir11Etiket.Size = new Size(138, 23);
            ikinciSolSatir11Etiket.TabIndex = 0;

            // Range 0.1 to 3 in steps of 0.05, starting at 0.5. From 0.5 the up arrow gives 0.55.
            ikinciSolSatir11Deger.DecimalPlaces = 2;
            ikinciSolSatir11Deger.Minimum = 0.1m;
            ikinciSolSatir11Deger.Maximum = 3m;
            ikinciSolSatir11Deger.Increment = 0.05m;
            ikinciSolSatir11Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir11Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir11Deger.Value = 0.5m;
            ikinciSolSatir11Deger.Location = new Point(142, 2);
            ikinciSolSatir11Deger.Name = ua.vw.jW();
            ikinciSolSatir11Deger.Size = new Size(78, 23);
            ikinciSolSatir11Deger.TabIndex = 1;
            ikinciSolSatir11Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir11Birim.Text = ua.vw.EN();
            ikinciSolSatir11Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir11Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir11Birim.Location = new Point(224, 6);
            ikinciSolSatir11Birim.Name = ua.vw.jw();
            ikinciSolSatir11Birim.Size = new Size(40, 23);
            ikinciSolSatir11Birim.TabIndex = 2;

            ikinciSolSatir12.Controls.Add(ikinciSolSatir12Etiket);
            ikinciSolSatir12.Controls.Add(ikinciSolSatir12Secim);
            ikinciSolSatir12.Controls.Add(ikinciSolSatir12Birim);
            ikinciSolSatir12.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir12.Location = new Point(8, 0);
            ikinciSolSatir12.Name = ua.vw.jX();
            ikinciSolSatir12.Size = new Size(300, 27);
            ikinciSolSatir12.TabIndex = 10;

            ikinciSolSatir12Etiket.Text = ua.vw.jx();
            ikinciSolSatir12Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir12Etiket.Location = new Point(0, 6);
            ikinciSolSatir12Etiket.Name = ua.vw.jY();
            ikinciSolSatir12Etiket.Size = new Size(138, 23);
            ikinciSolSatir12Etiket.TabIndex = 0;

            // DropDownList allows only the listed items and no free text, so the selection is
            // always one of the two entries, at index 0 or 1.
            ikinciSolSatir12Secim.DropDownStyle = ComboBoxStyle.DropDownList;
            ikinciSolSatir12Secim.Items.AddRange(new object[] { ua.vw.jy(), ua.vw.jZ() });
            // SelectedIndex is set after AddRange because on an empty list index 0 would throw
            // ArgumentOutOfRangeException. It is also set before the handler is subscribed, so
            // this starting choice does not call ikinciSolUstGirdi_Changed.
            ikinciSolSatir12Secim.SelectedIndex = 0;
            ikinciSolSatir12Secim.Location = new Point(142, 2);
            ikinciSolSatir12Secim.Name = ua.vw.jz();
            ikinciSolSatir12Secim.Size = new Size(200, 23);
            ikinciSolSatir12Secim.TabIndex = 1;
            ikinciSolSatir12Secim.SelectedIndexChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir12Birim.Text = ua.vw.BI();
            ikinciSolSatir12Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir12Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir12Birim.Location = new Point(346, 6);
            ikinciSolSatir12Birim.Name = ua.vw.KA();
            ikinciSolSatir12Birim.Size = new Size(40, 23);
            ikinciSolSatir12Birim.TabIndex = 2;

            ikinciSolSecenek3.Text = ua.vw.Ka();
            ikinciSolSecenek3.AutoSize = true;
            ikinciSolSecenek3.Location = new Point(8, 0);
            ikinciSolSecenek3.Name = ua.vw.KB();
            ikinciSolSecenek3.Size = new Size(150, 19);
            ikinciSolSecenek3.TabIndex = 11;
            ikinciSolSecenek3.CheckedChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir13.Controls.Add(ikinciSolSatir13Etiket);
            ikinciSolSatir13.Controls.Add(ikinciSolSatir13Deger);
            ikinciSolSatir13.Controls.Add(ikinciSolSatir13Birim);
            ikinciSolSatir13.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir13.Location = new Point(8, 0);
            ikinciSolSatir13.Name = ua.vw.Kb();
            ikinciSolSatir13.Size = new Size(300, 27);
            ikinciSolSatir13.TabIndex = 12;

            ikinciSolSatir13Etiket.Text = ua.vw.KC();
            ikinciSolSatir13Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir13Etiket.Location = new Point(0, 6);
            ikinciSolSatir13Etiket.Name = ua.vw.Kc();
            ikinciSolSatir13Etiket.Size = new Size(138, 23);
            ikinciSolSatir13Etiket.TabIndex = 0;

            // Whole numbers from 5 to 500 in steps of 5, starting at 20. From 20 the up arrow
            // gives 25.
            ikinciSolSatir13Deger.DecimalPlaces = 0;
            ikinciSolSatir13Deger.Minimum = 5m;
            ikinciSolSatir13Deger.Maximum = 500m;
            ikinciSolSatir13Deger.Increment = 5m;
            ikinciSolSatir13Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir13Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir13Deger.Value = 20m;
            ikinciSolSatir13Deger.Location = new Point(142, 2);
            ikinciSolSatir13Deger.Name = ua.vw.KD();
            ikinciSolSatir13Deger.Size = new Size(78, 23);
            ikinciSolSatir13Deger.TabIndex = 1;
            ikinciSolSatir13Deger.ValueChanged += ikinciSolUstGirdi_Changed;

            ikinciSolSatir13Birim.Text = ua.vw.Kd();
            ikinciSolSatir13Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir13Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir13Birim.Location = new Point(224, 6);
            ikinciSolSatir13Birim.Name = ua.vw.KE();
            ikinciSolSatir13Birim.Size = new Size(40, 23);
            ikinciSolSatir13Birim.TabIndex = 2;

            // No CheckedChanged handler is attached, so toggling this box calls neither
            // ikinciSolUstGirdi_Changed nor ikinciAltGirdi_Changed.
            ikinciSolSecenek4.Text = ua.vw.Ke();
            ikinciSolSecenek4.AutoSize = true;
            ikinciSolSecenek4.Location = new Point(8, 0);
            ikinciSolSecenek4.Name = ua.vw.KF();
            ikinciSolSecenek4.Size = new Size(150, 19);
            ikinciSolSecenek4.TabIndex = 13;

            ikinciSolSatir14.Controls.Add(ikinciSolSatir14Etiket);
            ikinciSolSatir14.Controls.Add(ikinciSolSatir14Deger);
            ikinciSolSatir14.Controls.Add(ikinciSolSatir14Birim);
            ikinciSolSatir14.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir14.Location = new Point(8, 0);
            ikinciSolSatir14.Name = ua.vw.Kf();
            ikinciSolSatir14.Size = new Size(300, 27);
            ikinciSolSatir14.TabIndex = 14;

            ikinciSolSatir14Etiket.Text = ua.vw.KG();
            ikinciSolSatir14Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir14Etiket.Location = new Point(0, 6);
            ikinciSolSatir14Etiket.Name = ua.vw.Kg();
            ikinciSolSatir14Etiket.Size = new Size(138, 23);
            ikinciSolSatir14Etiket.TabIndex = 0;

            // Whole numbers from 1 to 10, starting at 2. Neither this control nor
            // ikinciSolSatir15Deger has a ValueChanged handler attached here.
            ikinciSolSatir14Deger.DecimalPlaces = 0;
            ikinciSolSatir14Deger.Minimum = 1m;
            ikinciSolSatir14Deger.Maximum = 10m;
            ikinciSolSatir14Deger.Increment = 1m;
            ikinciSolSatir14Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir14Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir14Deger.Value = 2m;
            ikinciSolSatir14Deger.Location = new Point(142, 2);
            ikinciSolSatir14Deger.Name = ua.vw.KH();
            ikinciSolSatir14Deger.Size = new Size(78, 23);
            ikinciSolSatir14Deger.TabIndex = 1;

            ikinciSolSatir14Birim.Text = ua.vw.Kh();
            ikinciSolSatir14Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir14Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir14Birim.Location = new Point(224, 6);
            ikinciSolSatir14Birim.Name = ua.vw.KI();
            ikinciSolSatir14Birim.Size = new Size(40, 23);
            ikinciSolSatir14Birim.TabIndex = 2;

            ikinciSolSatir15.Controls.Add(ikinciSolSatir15Etiket);
            ikinciSolSatir15.Controls.Add(ikinciSolSatir15Deger);
            ikinciSolSatir15.Controls.Add(ikinciSolSatir15Birim);
            ikinciSolSatir15.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir15.Location = new Point(8, 0);
            ikinciSolSatir15.Name = ua.vw.Ki();
            ikinciSolSatir15.Size = new Size(300, 27);
            ikinciSolSatir15.TabIndex = 15;

            ikinciSolSatir15Etiket.Text = ua.vw.KJ();
            ikinciSolSatir15Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir15Etiket.Location = new Point(0, 6);
            ikinciSolSatir15Etiket.Name = ua.vw.Kj();
            ikinciSolSatir15Etiket.Size = new Size(138, 23);
            ikinciSolSatir15Etiket.TabIndex = 0;

            // Whole numbers from 5 to 800 in steps of 5, starting at 40.
            ikinciSolSatir15Deger.DecimalPlaces = 0;
            ikinciSolSatir15Deger.Minimum = 5m;
            ikinciSolSatir15Deger.Maximum = 800m;
            ikinciSolSatir15Deger.Increment = 5m;
            ikinciSolSatir15Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir15Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir15Deger.Value = 40m;
            ikinciSolSatir15Deger.Location = new Point(142, 2);
            ikinciSolSatir15Deger.Name = ua.vw.KK();
            ikinciSolSatir15Deger.Size = new Size(78, 23);
            ikinciSolSatir15Deger.TabIndex = 1;

            ikinciSolSatir15Birim.Text = ua.vw.Kd();
            ikinciSolSatir15Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir15Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir15Birim.Location = new Point(224, 6);
            ikinciSolSatir15Birim.Name = ua.vw.Kk();
            ikinciSolSatir15Birim.Size = new Size(40, 23);
            ikinciSolSatir15Birim.TabIndex = 2;

            ikinciSolBaslik2.AutoSize = true;
            ikinciSolBaslik2.Text = ua.vw.KL();
            ikinciSolBaslik2.Font = new Font(ua.vw.bK(), 10f);
            ikinciSolBaslik2.ForeColor = Color.FromArgb(28, 86, 148);
            ikinciSolBaslik2.Margin = new Padding(0, 8, 0, 4);
            ikinciSolBaslik2.Location = new Point(0, 0);
            ikinciSolBaslik2.Name = ua.vw.Kl();
            ikinciSolBaslik2.Size = new Size(200, 19);
            ikinciSolBaslik2.TabIndex = 16;

            ikinciSolIpucu1.AutoSize = false;
            ikinciSolIpucu1.Text = ua.vw.KM();
            ikinciSolIpucu1.Font = new Font(ua.vw.K(), 7.75f);
            ikinciSolIpucu1.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolIpucu1.Margin = new Padding(0, 4, 0, 6);
            ikinciSolIpucu1.Location = new Point(8, 0);
            ikinciSolIpucu1.Name = ua.vw.Km();
            ikinciSolIpucu1.Size = new Size(298, 52);
            ikinciSolIpucu1.TabIndex = 17;

            ikinciSolSatir16.Controls.Add(ikinciSolSatir16Etiket);
            ikinciSolSatir16.Controls.Add(ikinciSolSatir16Deger);
            ikinciSolSatir16.Controls.Add(ikinciSolSatir16Birim);
            ikinciSolSatir16.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir16.Location = new Point(8, 0);
            ikinciSolSatir16.Name = ua.vw.KN();
            ikinciSolSatir16.Size = new Size(300, 27);
            ikinciSolSatir16.TabIndex = 18;

            ikinciSolSatir16Etiket.Text = ua.vw.Kn();
            ikinciSolSatir16Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir16Etiket.Location = new Point(0, 6);
            ikinciSolSatir16Etiket.Name = ua.vw.KO();
            ikinciSolSatir16Etiket.Size = new Size(138, 23);
            ikinciSolSatir16Etiket.TabIndex = 0;

            // Range 0.5 to 100 in steps of 0.5, starting at 12.
            ikinciSolSatir16Deger.DecimalPlaces = 2;
            ikinciSolSatir16Deger.Minimum = 0.5m;
            ikinciSolSatir16Deger.Maximum = 100m;
            ikinciSolSatir16Deger.Increment = 0.5m;
            ikinciSolSatir16Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir16Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir16Deger.Value = 12m;
            ikinciSolSatir16Deger.Location = new Point(142, 2);
            ikinciSolSatir16Deger.Name = ua.vw.Ko();
            ikinciSolSatir16Deger.Size = new Size(78, 23);
            ikinciSolSatir16Deger.TabIndex = 1;
            // From this row onward, the inputs in this flow and in the right-hand column route to
            // ikinciAltGirdi_Changed instead of ikinciSolUstGirdi_Changed.
            ikinciSolSatir16Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir16Birim.Text = ua.vw.EN();
            ikinciSolSatir16Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir16Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir16Birim.Location = new Point(224, 6);
            ikinciSolSatir16Birim.Name = ua.vw.KP();
            ikinciSolSatir16Birim.Size = new Size(40, 23);
            ikinciSolSatir16Birim.TabIndex = 2;

            ikinciSolSatir17.Controls.Add(ikinciSolSatir17Etiket);
            ikinciSolSatir17.Controls.Add(ikinciSolSatir17Deger);
            ikinciSolSatir17.Controls.Add(ikinciSolSatir17Birim);
            ikinciSolSatir17.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir17.Location = new Point(8, 0);
            ikinciSolSatir17.Name = ua.vw.Kp();
            ikinciSolSatir17.Size = new Size(300, 27);
            ikinciSolSatir17.TabIndex = 19;

            ikinciSolSatir17Etiket.Text = ua.vw.KQ();
            ikinciSolSatir17Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir17Etiket.Location = new Point(0, 6);
            ikinciSolSatir17Etiket.Name = ua.vw.Kq();
            ikinciSolSatir17Etiket.Size = new Size(138, 23);
            ikinciSolSatir17Etiket.TabIndex = 0;

            ikinciSolSatir17Deger.DecimalPlaces = 2;
            ikinciSolSatir17Deger.Minimum = 0m;
            ikinciSolSatir17Deger.Maximum = 50m;
            ikinciSolSatir17Deger.Increment = 0.25m;
            ikinciSolSatir17Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir17Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir17Deger.Value = 0m;
            ikinciSolSatir17Deger.Location = new Point(142, 2);
            ikinciSolSatir17Deger.Name = ua.vw.KR();
            ikinciSolSatir17Deger.Size = new Size(78, 23);
            ikinciSolSatir17Deger.TabIndex = 1;
            ikinciSolSatir17Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir17Birim.Text = ua.vw.EN();
            ikinciSolSatir17Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir17Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir17Birim.Location = new Point(224, 6);
            ikinciSolSatir17Birim.Name = ua.vw.Kr();
            ikinciSolSatir17Birim.Size = new Size(40, 23);
            ikinciSolSatir17Birim.TabIndex = 2;

            ikinciSolSatir18.Controls.Add(ikinciSolSatir18Etiket);
            ikinciSolSatir18.Controls.Add(ikinciSolSatir18Deger);
            ikinciSolSatir18.Controls.Add(ikinciSolSatir18Birim);
            ikinciSolSatir18.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir18.Location = new Point(8, 0);
            ikinciSolSatir18.Name = ua.vw.KS();
            ikinciSolSatir18.Size = new Size(300, 27);
            ikinciSolSatir18.TabIndex = 20;

            ikinciSolSatir18Etiket.Text = ua.vw.Ks();
            ikinciSolSatir18Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir18Etiket.Location = new Point(0, 6);
            ikinciSolSatir18Etiket.Name = ua.vw.KT();
            ikinciSolSatir18Etiket.Size = new Size(138, 23);
            ikinciSolSatir18Etiket.TabIndex = 0;

            // Like ikinciSolSatir3Deger, this control is disabled with no handler, and so are
            // Satir19 and Satir20. Their starting values -3, -18 and 0 all lie inside their
            // ranges, so EndInit leaves them unchanged.
            ikinciSolSatir18Deger.Enabled = false;
            ikinciSolSatir18Deger.DecimalPlaces = 2;
            ikinciSolSatir18Deger.Minimum = -200m;
            ikinciSolSatir18Deger.Maximum = 200m;
            ikinciSolSatir18Deger.Increment = 0.5m;
            ikinciSolSatir18Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir18Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir18Deger.Value = -3m;
            ikinciSolSatir18Deger.Location = new Point(142, 2);
            ikinciSolSatir18Deger.Name = ua.vw.Kt();
            ikinciSolSatir18Deger.Size = new Size(78, 23);
            ikinciSolSatir18Deger.TabIndex = 1;

            ikinciSolSatir18Birim.Text = ua.vw.EN();
            ikinciSolSatir18Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir18Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir18Birim.Location = new Point(224, 6);
            ikinciSolSatir18Birim.Name = ua.vw.KU();
            ikinciSolSatir18Birim.Size = new Size(40, 23);
            ikinciSolSatir18Birim.TabIndex = 2;

            ikinciSolSatir19.Controls.Add(ikinciSolSatir19Etiket);
            ikinciSolSatir19.Controls.Add(ikinciSolSatir19Deger);
            ikinciSolSatir19.Controls.Add(ikinciSolSatir19Birim);
            ikinciSolSatir19.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir19.Location = new Point(8, 0);
            ikinciSolSatir19.Name = ua.vw.Ku();
            ikinciSolSatir19.Size = new Size(300, 27);
            ikinciSolSatir19.TabIndex = 21;

            ikinciSolSatir19Etiket.Text = ua.vw.KV();
            ikinciSolSatir19Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir19Etiket.Location = new Point(0, 6);
            ikinciSolSatir19Etiket.Name = ua.vw.Kv();
            ikinciSolSatir19Etiket.Size = new Size(138, 23);
            ikinciSolSatir19Etiket.TabIndex = 0;

            ikinciSolSatir19Deger.Enabled = false;
            ikinciSolSatir19Deger.DecimalPlaces = 2;
            ikinciSolSatir19Deger.Minimum = -200m;
            ikinciSolSatir19Deger.Maximum = 200m;
            ikinciSolSatir19Deger.Increment = 0.5m;
            ikinciSolSatir19Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir19Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir19Deger.Value = -18m;
            ikinciSolSatir19Deger.Location = new Point(142, 2);
            ikinciSolSatir19Deger.Name = ua.vw.KW();
            ikinciSolSatir19Deger.Size = new Size(78, 23);
            ikinciSolSatir19Deger.TabIndex = 1;

            ikinciSolSatir19Birim.Text = ua.vw.EN();
            ikinciSolSatir19Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir19Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir19Birim.Location = new Point(224, 6);
            ikinciSolSatir19Birim.Name = ua.vw.Kw();
            ikinciSolSatir19Birim.Size = new Size(40, 23);
            ikinciSolSatir19Birim.TabIndex = 2;

            ikinciSolSatir20.Controls.Add(ikinciSolSatir20Etiket);
            ikinciSolSatir20.Controls.Add(ikinciSolSatir20Deger);
            ikinciSolSatir20.Controls.Add(ikinciSolSatir20Birim);
            ikinciSolSatir20.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir20.Location = new Point(8, 0);
            ikinciSolSatir20.Name = ua.vw.KX();
            ikinciSolSatir20.Size = new Size(300, 27);
            ikinciSolSatir20.TabIndex = 22;

            ikinciSolSatir20Etiket.Text = ua.vw.Kx();
            ikinciSolSatir20Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir20Etiket.Location = new Point(0, 6);
            ikinciSolSatir20Etiket.Name = ua.vw.KY();
            ikinciSolSatir20Etiket.Size = new Size(138, 23);
            ikinciSolSatir20Etiket.TabIndex = 0;

            // Range 0 to 250, and unlike Satir18 and Satir19 it cannot go below zero.
            ikinciSolSatir20Deger.Enabled = false;
            ikinciSolSatir20Deger.DecimalPlaces = 2;
            ikinciSolSatir20Deger.Minimum = 0m;
            ikinciSolSatir20Deger.Maximum = 250m;
            ikinciSolSatir20Deger.Increment = 0.5m;
            ikinciSolSatir20Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir20Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir20Deger.Value = 0m;
            ikinciSolSatir20Deger.Location = new Point(142, 2);
            ikinciSolSatir20Deger.Name = ua.vw.Ky();
            ikinciSolSatir20Deger.Size = new Size(78, 23);
            ikinciSolSatir20Deger.TabIndex = 1;

            ikinciSolSatir20Birim.Text = ua.vw.EN();
            ikinciSolSatir20Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir20Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir20Birim.Location = new Point(224, 6);
            ikinciSolSatir20Birim.Name = ua.vw.KZ();
            ikinciSolSatir20Birim.Size = new Size(40, 23);
            ikinciSolSatir20Birim.TabIndex = 2;

            ikinciSolIpucu2.AutoSize = false;
            ikinciSolIpucu2.Text = ua.vw.Kz();
            ikinciSolIpucu2.Font = new Font(ua.vw.K(), 7.75f);
            ikinciSolIpucu2.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolIpucu2.Margin = new Padding(0, 4, 0, 6);
            ikinciSolIpucu2.Location = new Point(8, 0);
            ikinciSolIpucu2.Name = ua.vw.kA();
            ikinciSolIpucu2.Size = new Size(298, 52);
            ikinciSolIpucu2.TabIndex = 23;

            ikinciSolSatir21.Controls.Add(ikinciSolSatir21Etiket);
            ikinciSolSatir21.Controls.Add(ikinciSolSatir21Secim);
            ikinciSolSatir21.Controls.Add(ikinciSolSatir21Birim);
            ikinciSolSatir21.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir21.Location = new Point(8, 0);
            ikinciSolSatir21.Name = ua.vw.ka();
            ikinciSolSatir21.Size = new Size(300, 27);
            ikinciSolSatir21.TabIndex = 24;

            ikinciSolSatir21Etiket.Text = ua.vw.kB();
            ikinciSolSatir21Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir21Etiket.Location = new Point(0, 6);
            ikinciSolSatir21Etiket.Name = ua.vw.kb();
            ikinciSolSatir21Etiket.Size = new Size(138, 23);
            ikinciSolSatir21Etiket.TabIndex = 0;

            // No SelectedIndex is set, so this list and ikinciSolSatir22Secim start at -1 with
            // nothing shown. Code that reads them must not assume a selection exists.
            ikinciSolSatir21Secim.DropDownStyle = ComboBoxStyle.DropDownList;
            ikinciSolSatir21Secim.Items.AddRange(new object[] { ua.vw.kC(), ua.vw.kc() });
            ikinciSolSatir21Secim.Location = new Point(142, 2);
            ikinciSolSatir21Secim.Name = ua.vw.kD();
            ikinciSolSatir21Secim.Size = new Size(165, 23);
            ikinciSolSatir21Secim.TabIndex = 1;
            ikinciSolSatir21Secim.SelectedIndexChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir21Birim.Text = ua.vw.BI();
            ikinciSolSatir21Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir21Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir21Birim.Location = new Point(311, 6);
            ikinciSolSatir21Birim.Name = ua.vw.kd();
            ikinciSolSatir21Birim.Size = new Size(40, 23);
            ikinciSolSatir21Birim.TabIndex = 2;

            ikinciSolSatir22.Controls.Add(ikinciSolSatir22Etiket);
            ikinciSolSatir22.Controls.Add(ikinciSolSatir22Secim);
            ikinciSolSatir22.Controls.Add(ikinciSolSatir22Birim);
            ikinciSolSatir22.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir22.Location = new Point(8, 0);
            ikinciSolSatir22.Name = ua.vw.kE();
            ikinciSolSatir22.Size = new Size(300, 27);
            ikinciSolSatir22.TabIndex = 25;

            ikinciSolSatir22Etiket.Text = ua.vw.ke();
            ikinciSolSatir22Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir22Etiket.Location = new Point(0, 6);
            ikinciSolSatir22Etiket.Name = ua.vw.kF();
            ikinciSolSatir22Etiket.Size = new Size(138, 23);
            ikinciSolSatir22Etiket.TabIndex = 0;

            ikinciSolSatir22Secim.DropDownStyle = ComboBoxStyle.DropDownList;
            // Five items, so a valid selection is an index from 0 to 4.
            ikinciSolSatir22Secim.Items.AddRange(new object[] { ua.vw.kf(), ua.vw.kG(), ua.vw.kg(), ua.vw.kH(), ua.vw.kh() });
            ikinciSolSatir22Secim.Location = new Point(142, 2);
            ikinciSolSatir22Secim.Name = ua.vw.kI();
            ikinciSolSatir22Secim.Size = new Size(165, 23);
            ikinciSolSatir22Secim.TabIndex = 1;
            ikinciSolSatir22Secim.SelectedIndexChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir22Birim.Text = ua.vw.BI();
            ikinciSolSatir22Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir22Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir22Birim.Location = new Point(311, 6);
            ikinciSolSatir22Birim.Name = ua.vw.ki();
            ikinciSolSatir22Birim.Size = new Size(40, 23);
            ikinciSolSatir22Birim.TabIndex = 2;

            ikinciSolIpucu3.AutoSize = false;
            ikinciSolIpucu3.Text = ua.vw.kJ();
            ikinciSolIpucu3.Font = new Font(ua.vw.K(), 7.75f);
            ikinciSolIpucu3.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolIpucu3.Margin = new Padding(0, 4, 0, 6);
            ikinciSolIpucu3.Location = new Point(8, 0);
            ikinciSolIpucu3.Name = ua.vw.kj();
            ikinciSolIpucu3.Size = new Size(298, 52);
            ikinciSolIpucu3.TabIndex = 26;

            ikinciSolSatir23.Controls.Add(ikinciSolSatir23Etiket);
            ikinciSolSatir23.Controls.Add(ikinciSolSatir23Deger);
            ikinciSolSatir23.Controls.Add(ikinciSolSatir23Birim);
            ikinciSolSatir23.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir23.Location = new Point(8, 0);
            ikinciSolSatir23.Name = ua.vw.kK();
            ikinciSolSatir23.Size = new Size(300, 27);
            ikinciSolSatir23.TabIndex = 27;

            ikinciSolSatir23Etiket.Text = ua.vw.kk();
            ikinciSolSatir23Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir23Etiket.Location = new Point(0, 6);
            ikinciSolSatir23Etiket.Name = ua.vw.kL();
            ikinciSolSatir23Etiket.Size = new Size(138, 23);
            ikinciSolSatir23Etiket.TabIndex = 0;

            ikinciSolSatir23Deger.DecimalPlaces = 0;
            // Whole numbers from 1 to 200, starting at 1.
            ikinciSolSatir23Deger.Minimum = 1m;
            ikinciSolSatir23Deger.Maximum = 200m;
            ikinciSolSatir23Deger.Increment = 1m;
            ikinciSolSatir23Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir23Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir23Deger.Value = 1m;
            ikinciSolSatir23Deger.Location = new Point(142, 2);
            ikinciSolSatir23Deger.Name = ua.vw.kl();
            ikinciSolSatir23Deger.Size = new Size(78, 23);
            ikinciSolSatir23Deger.TabIndex = 1;
            ikinciSolSatir23Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir23Birim.Text = ua.vw.BI();
            ikinciSolSatir23Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir23Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir23Birim.Location = new Point(224, 6);
            ikinciSolSatir23Birim.Name = ua.vw.kM();
            ikinciSolSatir23Birim.Size = new Size(40, 23);
            ikinciSolSatir23Birim.TabIndex = 2;

            ikinciSolSatir24.Controls.Add(ikinciSolSatir24Etiket);
            ikinciSolSatir24.Controls.Add(ikinciSolSatir24Deger);
            ikinciSolSatir24.Controls.Add(ikinciSolSatir24Birim);
            ikinciSolSatir24.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir24.Location = new Point(8, 0);
            ikinciSolSatir24.Name = ua.vw.km();
            ikinciSolSatir24.Size = new Size(300, 27);
            ikinciSolSatir24.TabIndex = 28;

            ikinciSolSatir24Etiket.Text = ua.vw.kN();
            ikinciSolSatir24Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir24Etiket.Location = new Point(0, 6);
            ikinciSolSatir24Etiket.Name = ua.vw.kn();
            ikinciSolSatir24Etiket.Size = new Size(138, 23);
            ikinciSolSatir24Etiket.TabIndex = 0;

            // Range -90 to 90 in steps of 5, shown with one decimal. From 0 the up arrow gives
            // 5.0.
            ikinciSolSatir24Deger.DecimalPlaces = 1;
            ikinciSolSatir24Deger.Minimum = -90m;
            ikinciSolSatir24Deger.Maximum = 90m;
            ikinciSolSatir24Deger.Increment = 5m;
            ikinciSolSatir24Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir24Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir24Deger.Value = 0m;
            ikinciSolSatir24Deger.Location = new Point(142, 2);
            ikinciSolSatir24Deger.Name = ua.vw.kO();
            ikinciSolSatir24Deger.Size = new Size(78, 23);
            ikinciSolSatir24Deger.TabIndex = 1;
            ikinciSolSatir24Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir24Birim.Text = ua.vw.dO();
            ikinciSolSatir24Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir24Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir24Birim.Location = new Point(224, 6);
            ikinciSolSatir24Birim.Name = ua.vw.ko();
            ikinciSolSatir24Birim.Size = new Size(40, 23);
            ikinciSolSatir24Birim.TabIndex = 2;

            ikinciSolSatir25.Controls.Add(ikinciSolSatir25Etiket);
            ikinciSolSatir25.Controls.Add(ikinciSolSatir25Deger);
            ikinciSolSatir25.Controls.Add(ikinciSolSatir25Birim);
            ikinciSolSatir25.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir25.Location = new Point(8, 0);
            ikinciSolSatir25.Name = ua.vw.kP();
            ikinciSolSatir25.Size = new Size(300, 27);
            ikinciSolSatir25.TabIndex = 29;

            ikinciSolSatir25Etiket.Text = ua.vw.kp();
            ikinciSolSatir25Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir25Etiket.Location = new Point(0, 6);
            ikinciSolSatir25Etiket.Name = ua.vw.kQ();
            ikinciSolSatir25Etiket.Size = new Size(138, 23);
            ikinciSolSatir25Etiket.TabIndex = 0;

            ikinciSolSatir25Deger.DecimalPlaces = 2;
            // Range -50 to 50 in steps of 0.1. From 0 the up arrow gives 0.10.
            // ikinciSolSatir26Deger has the same range and step.
            ikinciSolSatir25Deger.Minimum = -50m;
            ikinciSolSatir25Deger.Maximum = 50m;
            ikinciSolSatir25Deger.Increment = 0.1m;
            ikinciSolSatir25Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir25Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir25Deger.Value = 0m;
            ikinciSolSatir25Deger.Location = new Point(142, 2);
            ikinciSolSatir25Deger.Name = ua.vw.kq();
            ikinciSolSatir25Deger.Size = new Size(78, 23);
            ikinciSolSatir25Deger.TabIndex = 1;
            ikinciSolSatir25Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir25Birim.Text = ua.vw.EN();
            ikinciSolSatir25Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir25Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir25Birim.Location = new Point(224, 6);
            ikinciSolSatir25Birim.Name = ua.vw.kR();
            ikinciSolSatir25Birim.Size = new Size(40, 23);
            ikinciSolSatir25Birim.TabIndex = 2;

            ikinciSolSatir26.Controls.Add(ikinciSolSatir26Etiket);
            ikinciSolSatir26.Controls.Add(ikinciSolSatir26Deger);
            ikinciSolSatir26.Controls.Add(ikinciSolSatir26Birim);
            ikinciSolSatir26.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir26.Location = new Point(8, 0);
            ikinciSolSatir26.Name = ua.vw.kr();
            ikinciSolSatir26.Size = new Size(300, 27);
            ikinciSolSatir26.TabIndex = 30;

            ikinciSolSatir26Etiket.Text = ua.vw.kS();
            ikinciSolSatir26Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir26Etiket.Location = new Point(0, 6);
            ikinciSolSatir26Etiket.Name = ua.vw.ks();
            ikinciSolSatir26Etiket.Size = new Size(138, 23);
            ikinciSolSatir26Etiket.TabIndex = 0;

            ikinciSolSatir26Deger.DecimalPlaces = 2;
            ikinciSolSatir26Deger.Minimum = -50m;
            ikinciSolSatir26Deger.Maximum = 50m;
            ikinciSolSatir26Deger.Increment = 0.1m;
            ikinciSolSatir26Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir26Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir26Deger.Value = 0m;
            ikinciSolSatir26Deger.Location = new Point(142, 2);
            ikinciSolSatir26Deger.Name = ua.vw.kT();
            ikinciSolSatir26Deger.Size = new Size(78, 23);
            ikinciSolSatir26Deger.TabIndex = 1;
            ikinciSolSatir26Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir26Birim.Text = ua.vw.EN();
            ikinciSolSatir26Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir26Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir26Birim.Location = new Point(224, 6);
            ikinciSolSatir26Birim.Name = ua.vw.kt();
            ikinciSolSatir26Birim.Size = new Size(40, 23);
            ikinciSolSatir26Birim.TabIndex = 2;

            // A hidden child takes no space in a FlowLayoutPanel, so this row leaves no gap until
            // it is shown. Its handler is already wired and fires even while the row is hidden.
            // ikinciSolSatir28 is set up the same way.
            ikinciSolSatir27.Visible = false;
            ikinciSolSatir27.Controls.Add(ikinciSolSatir27Etiket);
            ikinciSolSatir27.Controls.Add(ikinciSolSatir27Deger);
            ikinciSolSatir27.Controls.Add(ikinciSolSatir27Birim);
            ikinciSolSatir27.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir27.Location = new Point(8, 0);
            ikinciSolSatir27.Name = ua.vw.kU();
            ikinciSolSatir27.Size = new Size(300, 27);
            ikinciSolSatir27.TabIndex = 31;

            ikinciSolSatir27Etiket.Text = ua.vw.ku();
            ikinciSolSatir27Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir27Etiket.Location = new Point(0, 6);
            ikinciSolSatir27Etiket.Name = ua.vw.kV();
            ikinciSolSatir27Etiket.Size = new Size(138, 23);
            ikinciSolSatir27Etiket.TabIndex = 0;

            // Range 0 to 20 in steps of 0.05. ikinciSolSatir28Deger stops at 10 instead.
            ikinciSolSatir27Deger.DecimalPlaces = 2;
            ikinciSolSatir27Deger.Minimum = 0m;
            ikinciSolSatir27Deger.Maximum = 20m;
            ikinciSolSatir27Deger.Increment = 0.05m;
            ikinciSolSatir27Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir27Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir27Deger.Value = 0m;
            ikinciSolSatir27Deger.Location = new Point(142, 2);
            ikinciSolSatir27Deger.Name = ua.vw.kv();
            ikinciSolSatir27Deger.Size = new Size(78, 23);
            ikinciSolSatir27Deger.TabIndex = 1;
            ikinciSolSatir27Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir27Birim.Text = ua.vw.EN();
            ikinciSolSatir27Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir27Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir27Birim.Location = new Point(224, 6);
            ikinciSolSatir27Birim.Name = ua.vw.kW();
            ikinciSolSatir27Birim.Size = new Size(40, 23);
            ikinciSolSatir27Birim.TabIndex = 2;

            ikinciSolSatir28.Visible = false;
            ikinciSolSatir28.Controls.Add(ikinciSolSatir28Etiket);
            ikinciSolSatir28.Controls.Add(ikinciSolSatir28Deger);
            ikinciSolSatir28.Controls.Add(ikinciSolSatir28Birim);
            ikinciSolSatir28.Margin = new Padding(0, 1, 0, 1);
            ikinciSolSatir28.Location = new Point(8, 0);
            ikinciSolSatir28.Name = ua.vw.kw();
            ikinciSolSatir28.Size = new Size(300, 27);
            ikinciSolSatir28.TabIndex = 32;

            ikinciSolSatir28Etiket.Text = ua.vw.kX();
            ikinciSolSatir28Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSolSatir28Etiket.Location = new Point(0, 6);
            ikinciSolSatir28Etiket.Name = ua.vw.kx();
            ikinciSolSatir28Etiket.Size = new Size(138, 23);
            ikinciSolSatir28Etiket.TabIndex = 0;

            ikinciSolSatir28Deger.DecimalPlaces = 2;
            ikinciSolSatir28Deger.Minimum = 0m;
            ikinciSolSatir28Deger.Maximum = 10m;
            ikinciSolSatir28Deger.Increment = 0.05m;
            ikinciSolSatir28Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSolSatir28Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSolSatir28Deger.Value = 0m;
            ikinciSolSatir28Deger.Location = new Point(142, 2);
            ikinciSolSatir28Deger.Name = ua.vw.kY();
            ikinciSolSatir28Deger.Size = new Size(78, 23);
            ikinciSolSatir28Deger.TabIndex = 1;
            ikinciSolSatir28Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSolSatir28Birim.Text = ua.vw.EN();
            ikinciSolSatir28Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSolSatir28Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSolSatir28Birim.Location = new Point(224, 6);
            ikinciSolSatir28Birim.Name = ua.vw.ky();
            ikinciSolSatir28Birim.Size = new Size(40, 23);
            ikinciSolSatir28Birim.TabIndex = 2;

            ikinciSag.Controls.Add(ikinciSagBaslik1);
            ikinciSag.Controls.Add(ikinciSagIpucu1);
            ikinciSag.Controls.Add(ikinciSagSatir1);
            ikinciSag.Controls.Add(ikinciSagSatir2);
            ikinciSag.Controls.Add(ikinciSagBaslik2);
            ikinciSag.Controls.Add(ikinciSagGrup1);
            ikinciSag.Controls.Add(ikinciSagGrup2);
            ikinciSag.Controls.Add(ikinciSagGrup3);
            ikinciSag.Controls.Add(ikinciSagButon1);
            ikinciSag.Controls.Add(ikinciSagUyari);
            ikinciSag.Controls.Add(ikinciSagButon2);
            ikinciSag.Controls.Add(ikinciSagButon3);
            ikinciSag.Controls.Add(ikinciSagIpucu4);
            ikinciSag.Controls.Add(ikinciSagBilgi1);
            ikinciSag.Controls.Add(ikinciSagBilgi2);
            ikinciSag.Dock = DockStyle.Fill;
            ikinciSag.FlowDirection = FlowDirection.TopDown;
            ikinciSag.WrapContents = false;
            ikinciSag.AutoScroll = true;
            ikinciSag.BackColor = Color.White;
            ikinciSag.Padding = new Padding(8, 6, 8, 6);
            ikinciSag.Location = new Point(0, 0);
            ikinciSag.Name = ua.vw.kZ();
            ikinciSag.Size = new Size(320, 560);
            ikinciSag.TabIndex = 1;

            ikinciSagBaslik1.AutoSize = true;
            ikinciSagBaslik1.Text = ua.vw.kz();
            ikinciSagBaslik1.Font = new Font(ua.vw.bK(), 10f);
            ikinciSagBaslik1.ForeColor = Color.FromArgb(28, 86, 148);
            ikinciSagBaslik1.Margin = new Padding(0, 8, 0, 4);
            ikinciSagBaslik1.Location = new Point(0, 0);
            ikinciSagBaslik1.Name = ua.vw.LA();
            ikinciSagBaslik1.Size = new Size(200, 19);
            ikinciSagBaslik1.TabIndex = 0;

            ikinciSagIpucu1.AutoSize = false;
            ikinciSagIpucu1.Text = ua.vw.La();
            ikinciSagIpucu1.Font = new Font(ua.vw.K(), 7.75f);
            ikinciSagIpucu1.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagIpucu1.Margin = new Padding(0, 4, 0, 6);
            ikinciSagIpucu1.Location = new Point(8, 0);
            ikinciSagIpucu1.Name = ua.vw.LB();
            ikinciSagIpucu1.Size = new Size(298, 52);
            ikinciSagIpucu1.TabIndex = 1;

            ikinciSagSatir1.Controls.Add(ikinciSagSatir1Etiket);
            ikinciSagSatir1.Controls.Add(ikinciSagSatir1Secim);
            ikinciSagSatir1.Controls.Add(ikinciSagSatir1Birim);
            ikinciSagSatir1.Margin = new Padding(0, 1, 0, 1);
            ikinciSagSatir1.Location = new Point(8, 0);
            ikinciSagSatir1.Name = ua.vw.Lb();
            ikinciSagSatir1.Size = new Size(300, 27);
            ikinciSagSatir1.TabIndex = 2;

            ikinciSagSatir1Etiket.Text = ua.vw.LC();
            ikinciSagSatir1Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSagSatir1Etiket.Location = new Point(0, 6);
            ikinciSagSatir1Etiket.Name = ua.vw.Lc();
            ikinciSagSatir1Etiket.Size = new Size(138, 23);
            ikinciSagSatir1Etiket.TabIndex = 0;

            // No items are added to this list in this method, so it is empty when the method ends
            // and SelectedIndex is -1.
            ikinciSagSatir1Secim.DropDownStyle = ComboBoxStyle.DropDownList;
            ikinciSagSatir1Secim.Location = new Point(142, 2);
            ikinciSagSatir1Secim.Name = ua.vw.LD();
            ikinciSagSatir1Secim.Size = new Size(165, 23);
            ikinciSagSatir1Secim.TabIndex = 1;
            ikinciSagSatir1Secim.SelectedIndexChanged += ikinciSagSatir1Secim_SelectedIndexChanged;

            ikinciSagSatir1Birim.Text = ua.vw.BI();
            ikinciSagSatir1Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSagSatir1Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagSatir1Birim.Location = new Point(311, 6);
            ikinciSagSatir1Birim.Name = ua.vw.Ld();
            ikinciSagSatir1Birim.Size = new Size(40, 23);
            ikinciSagSatir1Birim.TabIndex = 2;

            ikinciSagSatir2.Controls.Add(ikinciSagSatir2Etiket);
            ikinciSagSatir2.Controls.Add(ikinciSagSatir2Deger);
            ikinciSagSatir2.Controls.Add(ikinciSagSatir2Birim);
            ikinciSagSatir2.Margin = new Padding(0, 1, 0, 1);
            ikinciSagSatir2.Location = new Point(8, 0);
            ikinciSagSatir2.Name = ua.vw.LE();
            ikinciSagSatir2.Size = new Size(300, 27);
            ikinciSagSatir2.TabIndex = 3;

            ikinciSagSatir2Etiket.Text = ua.vw.Le();
            ikinciSagSatir2Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSagSatir2Etiket.Location = new Point(0, 6);
            ikinciSagSatir2Etiket.Name = ua.vw.LF();
            ikinciSagSatir2Etiket.Size = new Size(138, 23);
            ikinciSagSatir2Etiket.TabIndex = 0;

            // Range 5 to 300 in steps of 5, shown with one decimal. From 60 the up arrow gives
            // 65.0.
            ikinciSagSatir2Deger.DecimalPlaces = 1;
            ikinciSagSatir2Deger.Minimum = 5m;
            ikinciSagSatir2Deger.Maximum = 300m;
            ikinciSagSatir2Deger.Increment = 5m;
            ikinciSagSatir2Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSagSatir2Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSagSatir2Deger.Value = 60m;
            ikinciSagSatir2Deger.Location = new Point(142, 2);
            ikinciSagSatir2Deger.Name = ua.vw.Lf();
            ikinciSagSatir2Deger.Size = new Size(78, 23);
            ikinciSagSatir2Deger.TabIndex = 1;
            ikinciSagSatir2Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSagSatir2Birim.Text = ua.vw.Ef();
            ikinciSagSatir2Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSagSatir2Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagSatir2Birim.Location = new Point(224, 6);
            ikinciSagSatir2Birim.Name = ua.vw.LG();
            ikinciSagSatir2Birim.Size = new Size(40, 23);
            ikinciSagSatir2Birim.TabIndex = 2;

            ikinciSagBaslik2.AutoSize = true;
            ikinciSagBaslik2.Text = ua.vw.Lg();
            ikinciSagBaslik2.Font = new Font(ua.vw.bK(), 10f);
            ikinciSagBaslik2.ForeColor = Color.FromArgb(28, 86, 148);
            ikinciSagBaslik2.Margin = new Padding(0, 8, 0, 4);
            ikinciSagBaslik2.Location = new Point(0, 0);
            ikinciSagBaslik2.Name = ua.vw.LH();
            ikinciSagBaslik2.Size = new Size(200, 19);
            ikinciSagBaslik2.TabIndex = 4;

            // GrowAndShrink sizes this group to fit its visible children, so the 300 x 60 size
            // here is replaced on layout. Hiding a row inside shrinks the group, and the outer
            // flow closes the gap. ikinciSagGrup2 and ikinciSagGrup3 work the same way.
            ikinciSagGrup1.Controls.Add(ikinciSagSatir3);
            ikinciSagGrup1.Controls.Add(ikinciSagSatir4);
            ikinciSagGrup1.FlowDirection = FlowDirection.TopDown;
            ikinciSagGrup1.WrapContents = false;
            ikinciSagGrup1.AutoSize = true;
            ikinciSagGrup1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ikinciSagGrup1.Margin = new Padding(0, 2, 0, 2);
            // Location is ignored for children of a FlowLayoutPanel, because the panel places them
            // in Add order. The (8, 0) and (0, 0) values in this tab have no effect on where
            // controls appear.
            ikinciSagGrup1.Location = new Point(8, 0);
            ikinciSagGrup1.Name = ua.vw.Lh();
            ikinciSagGrup1.Size = new Size(300, 60);
            ikinciSagGrup1.TabIndex = 5;

            ikinciSagSatir3.Controls.Add(ikinciSagSatir3Etiket);
            ikinciSagSatir3.Controls.Add(ikinciSagSatir3Deger);
            ikinciSagSatir3.Controls.Add(ikinciSagSatir3Birim);
            ikinciSagSatir3.Margin = new Padding(0, 1, 0, 1);
            ikinciSagSatir3.Location = new Point(0, 0);
            ikinciSagSatir3.Name = ua.vw.LI();
            ikinciSagSatir3.Size = new Size(300, 27);
            ikinciSagSatir3.TabIndex = 0;

            ikinciSagSatir3Etiket.Text = ua.vw.Ie();
            ikinciSagSatir3Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSagSatir3Etiket.Location = new Point(0, 6);
            ikinciSagSatir3Etiket.Name = ua.vw.Li();
            ikinciSagSatir3Etiket.Size = new Size(138, 23);
            ikinciSagSatir3Etiket.TabIndex = 0;

            // Whole numbers from 20 to 2000 in steps of 10, starting at 200. From 200 the up arrow
            // gives 210. ikinciSagSatir4Deger, ikinciSagSatir5Deger and ikinciSagSatir6Deger use
            // the same range.
            ikinciSagSatir3Deger.DecimalPlaces = 0;
            ikinciSagSatir3Deger.Minimum = 20m;
            ikinciSagSatir3Deger.Maximum = 2000m;
            ikinciSagSatir3Deger.Increment = 10m;
            ikinciSagSatir3Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSagSatir3Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSagSatir3Deger.Value = 200m;
            ikinciSagSatir3Deger.Location = new Point(142, 2);
            ikinciSagSatir3Deger.Name = ua.vw.LJ();
            ikinciSagSatir3Deger.Size = new Size(78, 23);
            ikinciSagSatir3Deger.TabIndex = 1;
            ikinciSagSatir3Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSagSatir3Birim.Text = ua.vw.Ef();
            ikinciSagSatir3Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSagSatir3Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagSatir3Birim.Location = new Point(224, 6);
            ikinciSagSatir3Birim.Name = ua.vw.Lj();
            ikinciSagSatir3Birim.Size = new Size(40, 23);
            ikinciSagSatir3Birim.TabIndex = 2;

            ikinciSagSatir4.Controls.Add(ikinciSagSatir4Etiket);
            ikinciSagSatir4.Controls.Add(ikinciSagSatir4Deger);
            ikinciSagSatir4.Controls.Add(ikinciSagSatir4Birim);
            ikinciSagSatir4.Margin = new Padding(0, 1, 0, 1);
            ikinciSagSatir4.Location = new Point(0, 0);
            ikinciSagSatir4.Name = ua.vw.LK();
            ikinciSagSatir4.Size = new Size(300, 27);
            ikinciSagSatir4.TabIndex = 1;

            ikinciSagSatir4Etiket.Text = ua.vw.Lk();
            ikinciSagSatir4Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSagSatir4Etiket.Location = new Point(0, 6);
            ikinciSagSatir4Etiket.Name = ua.vw.LL();
            ikinciSagSatir4Etiket.Size = new Size(138, 23);
            ikinciSagSatir4Etiket.TabIndex = 0;

            ikinciSagSatir4Deger.DecimalPlaces = 0;
            ikinciSagSatir4Deger.Minimum = 20m;
            ikinciSagSatir4Deger.Maximum = 2000m;
            ikinciSagSatir4Deger.Increment = 10m;
            ikinciSagSatir4Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSagSatir4Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSagSatir4Deger.Value = 200m;
            ikinciSagSatir4Deger.Location = new Point(142, 2);
            ikinciSagSatir4Deger.Name = ua.vw.Ll();
            ikinciSagSatir4Deger.Size = new Size(78, 23);
            ikinciSagSatir4Deger.TabIndex = 1;
            ikinciSagSatir4Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSagSatir4Birim.Text = ua.vw.Ef();
            ikinciSagSatir4Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSagSatir4Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagSatir4Birim.Location = new Point(224, 6);
            ikinciSagSatir4Birim.Name = ua.vw.LM();
            ikinciSagSatir4Birim.Size = new Size(40, 23);
            ikinciSagSatir4Birim.TabIndex = 2;

            // This group holds a value row together with its hint label, so both are laid out as
            // one block in the outer flow.
            ikinciSagGrup2.Controls.Add(ikinciSagSatir5);
            ikinciSagGrup2.Controls.Add(ikinciSagIpucu2);
            ikinciSagGrup2.FlowDirection = FlowDirection.TopDown;
            ikinciSagGrup2.WrapContents = false;
            ikinciSagGrup2.AutoSize = true;
            ikinciSagGrup2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ikinciSagGrup2.Margin = new Padding(0, 2, 0, 2);
            ikinciSagGrup2.Location = new Point(8, 0);
            ikinciSagGrup2.Name = ua.vw.Lm();
            ikinciSagGrup2.Size = new Size(300, 60);
            ikinciSagGrup2.TabIndex = 6;

            ikinciSagSatir5.Controls.Add(ikinciSagSatir5Etiket);
            ikinciSagSatir5.Controls.Add(ikinciSagSatir5Deger);
            ikinciSagSatir5.Controls.Add(ikinciSagSatir5Birim);
            ikinciSagSatir5.Margin = new Padding(0, 1, 0, 1);
            ikinciSagSatir5.Location = new Point(0, 0);
            ikinciSagSatir5.Name = ua.vw.LN();
            ikinciSagSatir5.Size = new Size(300, 27);
            ikinciSagSatir5.TabIndex = 0;

            ikinciSagSatir5Etiket.Text = ua.vw.Ln();
            ikinciSagSatir5Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSagSatir5Etiket.Location = new Point(0, 6);
            ikinciSagSatir5Etiket.Name = ua.vw.LO();
            ikinciSagSatir5Etiket.Size = new Size(138, 23);
            ikinciSagSatir5Etiket.TabIndex = 0;

            ikinciSagSatir5Deger.DecimalPlaces = 0;
            ikinciSagSatir5Deger.Minimum = 20m;
            ikinciSagSatir5Deger.Maximum = 2000m;
            ikinciSagSatir5Deger.Increment = 10m;
            ikinciSagSatir5Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSagSatir5Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSagSatir5Deger.Value = 200m;
            ikinciSagSatir5Deger.Location = new Point(142, 2);
            ikinciSagSatir5Deger.Name = ua.vw.Lo();
            ikinciSagSatir5Deger.Size = new Size(78, 23);
            ikinciSagSatir5Deger.TabIndex = 1;
            ikinciSagSatir5Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSagSatir5Birim.Text = ua.vw.Ef();
            ikinciSagSatir5Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSagSatir5Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagSatir5Birim.Location = new Point(224, 6);
            ikinciSagSatir5Birim.Name = ua.vw.LP();
            ikinciSagSatir5Birim.Size = new Size(40, 23);
            ikinciSagSatir5Birim.TabIndex = 2;

            ikinciSagIpucu2.AutoSize = false;
            ikinciSagIpucu2.Text = ua.vw.Lp();
            ikinciSagIpucu2.Font = new Font(ua.vw.K(), 7.75f);
            ikinciSagIpucu2.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagIpucu2.Margin = new Padding(0, 4, 0, 6);
            ikinciSagIpucu2.Location = new Point(0, 0);
            ikinciSagIpucu2.Name = ua.vw.LQ();
            ikinciSagIpucu2.Size = new Size(298, 52);
            ikinciSagIpucu2.TabIndex = 1;

            // This group holds one value row, two check boxes and a hint label, laid out as one
            // block.
            ikinciSagGrup3.Controls.Add(ikinciSagSatir6);
            ikinciSagGrup3.Controls.Add(ikinciSagSecenek1);
            ikinciSagGrup3.Controls.Add(ikinciSagSecenek2);
            ikinciSagGrup3.Controls.Add(ikinciSagIpucu3);
            ikinciSagGrup3.FlowDirection = FlowDirection.TopDown;
            ikinciSagGrup3.WrapContents = false;
            ikinciSagGrup3.AutoSize = true;
            ikinciSagGrup3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ikinciSagGrup3.Margin = new Padding(0, 2, 0, 2);
            ikinciSagGrup3.Location = new Point(8, 0);
            ikinciSagGrup3.Name = ua.vw.Lq();
            ikinciSagGrup3.Size = new Size(300, 60);
            ikinciSagGrup3.TabIndex = 7;

            ikinciSagSatir6.Controls.Add(ikinciSagSatir6Etiket);
            ikinciSagSatir6.Controls.Add(ikinciSagSatir6Deger);
            ikinciSagSatir6.Controls.Add(ikinciSagSatir6Birim);
            ikinciSagSatir6.Margin = new Padding(0, 1, 0, 1);
            ikinciSagSatir6.Location = new Point(0, 0);
            ikinciSagSatir6.Name = ua.vw.LR();
            ikinciSagSatir6.Size = new Size(300, 27);
            ikinciSagSatir6.TabIndex = 0;

            ikinciSagSatir6Etiket.Text = ua.vw.Lr();
            ikinciSagSatir6Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ikinciSagSatir6Etiket.Location = new Point(0, 6);
            ikinciSagSatir6Etiket.Name = ua.vw.LS();
            ikinciSagSatir6Etiket.Size = new Size(138, 23);
            ikinciSagSatir6Etiket.TabIndex = 0;

            ikinciSagSatir6Deger.DecimalPlaces = 0;
            ikinciSagSatir6Deger.Minimum = 20m;
            ikinciSagSatir6Deger.Maximum = 2000m;
            ikinciSagSatir6Deger.Increment = 10m;
            ikinciSagSatir6Deger.Font = new Font(ua.vw.K(), 9f);
            ikinciSagSatir6Deger.Margin = new Padding(0, 2, 0, 2);
            ikinciSagSatir6Deger.Value = 200m;
            ikinciSagSatir6Deger.Location = new Point(142, 2);
            ikinciSagSatir6Deger.Name = ua.vw.Ls();
            ikinciSagSatir6Deger.Size = new Size(78, 23);
            ikinciSagSatir6Deger.TabIndex = 1;
            ikinciSagSatir6Deger.ValueChanged += ikinciAltGirdi_Changed;

            ikinciSagSatir6Birim.Text = ua.vw.Ef();
            ikinciSagSatir6Birim.Font = new Font(ua.vw.K(), 8f);
            ikinciSagSatir6Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagSatir6Birim.Location = new Point(224, 6);
            ikinciSagSatir6Birim.Name = ua.vw.LT();
            ikinciSagSatir6Birim.Size = new Size(40, 23);
            ikinciSagSatir6Birim.TabIndex = 2;

            ikinciSagSecenek1.Text = ua.vw.Lt();
            ikinciSagSecenek1.AutoSize = true;
            // Checked is set before CheckedChanged is subscribed, so the starting tick does not
            // call ikinciAltGirdi_Changed. ikinciSagSecenek2 starts unchecked.
            ikinciSagSecenek1.Checked = true;
            ikinciSagSecenek1.CheckState = CheckState.Checked;
            ikinciSagSecenek1.Location = new Point(0, 0);
            ikinciSagSecenek1.Name = ua.vw.LU();
            ikinciSagSecenek1.Size = new Size(150, 19);
            ikinciSagSecenek1.TabIndex = 1;
            ikinciSagSecenek1.CheckedChanged += ikinciAltGirdi_Changed;

            ikinciSagSecenek2.Text = ua.vw.Lu();
            ikinciSagSecenek2.AutoSize = true;
            ikinciSagSecenek2.Location = new Point(0, 0);
            ikinciSagSecenek2.Name = ua.vw.LV();
            ikinciSagSecenek2.Size = new Size(150, 19);
            ikinciSagSecenek2.TabIndex = 2;
            ikinciSagSecenek2.CheckedChanged += ikinciAltGirdi_Changed;

            ikinciSagIpucu3.AutoSize = false;
            ikinciSagIpucu3.Text = ua.vw.Lv();
            ikinciSagIpucu3.Font = new Font(ua.vw.K(), 7.75f);
            ikinciSagIpucu3.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagIpucu3.Margin = new Padding(0, 4, 0, 6);
            ikinciSagIpucu3.Location = new Point(0, 0);
            ikinciSagIpucu3.Name = ua.vw.LW();
            ikinciSagIpucu3.Size = new Size(298, 52);
            ikinciSagIpucu3.TabIndex = 3;

            ikinciSagButon1.Text = ua.vw.Lw();
            ikinciSagButon1.FlatStyle = FlatStyle.Flat;
            ikinciSagButon1.BackColor = Color.FromArgb(28, 86, 148);
            ikinciSagButon1.ForeColor = Color.White;
            ikinciSagButon1.Font = new Font(ua.vw.bK(), 10f);
            ikinciSagButon1.Margin = new Padding(0, 2, 0, 2);
            ikinciSagButon1.UseVisualStyleBackColor = false;
            ikinciSagButon1.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
            ikinciSagButon1.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
            ikinciSagButon1.Location = new Point(0, 0);
            ikinciSagButon1.Name = ua.vw.LX();
            // The three full-width buttons in this column are 300 px wide, the width of a value
            // row. Their heights of 36, 38 and 32 px differ.
            ikinciSagButon1.Size = new Size(300, 36);
            ikinciSagButon1.TabIndex = 8;
            ikinciSagButon1.Click += ikinciSagButon1_Click;

            ikinciSagUyari.AutoSize = false;
            ikinciSagUyari.ForeColor = Color.FromArgb(196, 76, 20);
            ikinciSagUyari.Font = new Font(ua.vw.K(), 8.25f);
            ikinciSagUyari.Location = new Point(8, 0);
            ikinciSagUyari.Name = ua.vw.Lx();
            ikinciSagUyari.Size = new Size(296, 34);
            ikinciSagUyari.TabIndex = 9;

            ikinciSagButon2.Text = ua.vw.LY();
            ikinciSagButon2.FlatStyle = FlatStyle.Flat;
            ikinciSagButon2.BackColor = Color.FromArgb(28, 86, 148);
            ikinciSagButon2.ForeColor = Color.White;
            ikinciSagButon2.Font = new Font(ua.vw.bK(), 10f);
            ikinciSagButon2.Margin = new Padding(0, 2, 0, 2);
            ikinciSagButon2.UseVisualStyleBackColor = false;
            ikinciSagButon2.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
            ikinciSagButon2.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
            ikinciSagButon2.Location = new Point(0, 0);
            ikinciSagButon2.Name = ua.vw.Hk();
            ikinciSagButon2.Size = new Size(300, 38);
            ikinciSagButon2.TabIndex = 10;
            ikinciSagButon2.Click += ikinciSagButon2_Click;

            ikinciSagButon3.Text = ua.vw.Ly();
            ikinciSagButon3.FlatStyle = FlatStyle.Flat;
            ikinciSagButon3.BackColor = Color.White;
            ikinciSagButon3.ForeColor = Color.FromArgb(32, 36, 42);
            ikinciSagButon3.Font = new Font(ua.vw.K(), 9f);
            ikinciSagButon3.Margin = new Padding(0, 2, 0, 2);
            ikinciSagButon3.UseVisualStyleBackColor = false;
            ikinciSagButon3.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ikinciSagButon3.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ikinciSagButon3.Location = new Point(0, 0);
            ikinciSagButon3.Name = ua.vw.LZ();
            ikinciSagButon3.Size = new Size(300, 32);
            ikinciSagButon3.TabIndex = 11;
            ikinciSagButon3.Click += ikinciSagButon3_Click;

            ikinciSagIpucu4.AutoSize = false;
            ikinciSagIpucu4.Text = ua.vw.Lz();
            ikinciSagIpucu4.Font = new Font(ua.vw.K(), 7.75f);
            ikinciSagIpucu4.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagIpucu4.Margin = new Padding(0, 4, 0, 6);
            ikinciSagIpucu4.Location = new Point(8, 0);
            ikinciSagIpucu4.Name = ua.vw.lA();
            ikinciSagIpucu4.Size = new Size(298, 52);
            ikinciSagIpucu4.TabIndex = 12;

            ikinciSagBilgi1.AutoSize = false;
            ikinciSagBilgi1.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagBilgi1.Font = new Font(ua.vw.K(), 8.5f);
            // Unlike the other info labels, this one gets its Text here. Its 296 x 120 box wraps
            // the text and clips anything beyond.
            ikinciSagBilgi1.Text = ua.vw.la();
            ikinciSagBilgi1.Location = new Point(8, 0);
            ikinciSagBilgi1.Name = ua.vw.lB();
            ikinciSagBilgi1.Size = new Size(296, 120);
            ikinciSagBilgi1.TabIndex = 13;

            ikinciSagBilgi2.AutoSize = false;
            ikinciSagBilgi2.ForeColor = Color.FromArgb(118, 126, 136);
            ikinciSagBilgi2.Font = new Font(ua.vw.K(), 8.25f);
            ikinciSagBilgi2.Location = new Point(8, 0);
            ikinciSagBilgi2.Name = ua.vw.lb();
            ikinciSagBilgi2.Size = new Size(296, 76);
            ikinciSagBilgi2.TabIndex = 14;

            ucuncuSekme.Controls.Add(ucuncuDuzen);
            ucuncuSekme.Text = ua.vw.lC();
            ucuncuSekme.BackColor = Color.White;
            ucuncuSekme.Padding = new Padding(2);
            ucuncuSekme.Location = new Point(4, 28);
            ucuncuSekme.Name = ua.vw.lc();
            ucuncuSekme.Size = new Size(648, 760);
            ucuncuSekme.TabIndex = 2;

            ucuncuDuzen.Controls.Add(ucuncuSol, 0, 0);
            ucuncuDuzen.Controls.Add(ucuncuSag, 1, 0);
            ucuncuDuzen.Dock = DockStyle.Fill;
            ucuncuDuzen.ColumnCount = 2;
            ucuncuDuzen.RowCount = 2;
            ucuncuDuzen.BackColor = Color.White;
            ucuncuDuzen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            ucuncuDuzen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            ucuncuDuzen.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            ucuncuDuzen.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            ucuncuDuzen.Location = new Point(2, 2);
            ucuncuDuzen.Name = ua.vw.lD();
            ucuncuDuzen.Size = new Size(644, 756);
            ucuncuDuzen.TabIndex = 0;

            ucuncuSol.Controls.Add(ucuncuSolBaslik1);
            ucuncuSol.Controls.Add(ucuncuSolButon1);
            ucuncuSol.Controls.Add(ucuncuSolButon2);
            ucuncuSol.Controls.Add(ucuncuSolButon3);
            ucuncuSol.Controls.Add(ucuncuSolButon4);
            ucuncuSol.Controls.Add(ucuncuSolButon5);
            ucuncuSol.Controls.Add(ucuncuSolButon6);
            ucuncuSol.Controls.Add(ucuncuSolButon7);
            ucuncuSol.Controls.Add(ucuncuSolButon8);
            ucuncuSol.Controls.Add(ucuncuSolIpucu);
            ucuncuSol.Controls.Add(ucuncuSolBaslik2);
            ucuncuSol.Controls.Add(ucuncuSolSecenek1);
            ucuncuSol.Controls.Add(ucuncuSolSecenek2);
            ucuncuSol.Controls.Add(ucuncuSolSecenek3);
            ucuncuSol.Controls.Add(ucuncuSolSatir1);
            ucuncuSol.Controls.Add(ucuncuSolButon9);
            ucuncuSol.Dock = DockStyle.Fill;
            ucuncuSol.FlowDirection = FlowDirection.TopDown;
            ucuncuSol.WrapContents = false;
            ucuncuSol.AutoScroll = true;
            ucuncuSol.BackColor = Color.White;
            ucuncuSol.Padding = new Padding(8, 6, 8, 6);
            ucuncuSol.Location = new Point(0, 0);
            ucuncuSol.Name = ua.vw.ld();
            ucuncuSol.Size = new Size(320, 560);
            ucuncuSol.TabIndex = 0;

            ucuncuSolBaslik1.AutoSize = true;
            ucuncuSolBaslik1.Text = ua.vw.lE();
            ucuncuSolBaslik1.Font = new Font(ua.vw.bK(), 10f);
            ucuncuSolBaslik1.ForeColor = Color.FromArgb(28, 86, 148);
            ucuncuSolBaslik1.Margin = new Padding(0, 8, 0, 4);
            ucuncuSolBaslik1.Location = new Point(0, 0);
            ucuncuSolBaslik1.Name = ua.vw.le();
            ucuncuSolBaslik1.Size = new Size(200, 19);
            ucuncuSolBaslik1.TabIndex = 0;

            ucuncuSolButon1.Text = ua.vw.lF();
            ucuncuSolButon1.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon1.BackColor = Color.White;
            ucuncuSolButon1.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon1.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon1.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon1.UseVisualStyleBackColor = false;
            ucuncuSolButon1.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon1.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon1.Location = new Point(0, 0);
            ucuncuSolButon1.Name = ua.vw.lf();
            ucuncuSolButon1.Size = new Size(150, 28);
            ucuncuSolButon1.TabIndex = 1;
            ucuncuSolButon1.Click += ucuncuSolButon1_Click;

            ucuncuSolButon2.Text = ua.vw.lG();
            ucuncuSolButon2.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon2.BackColor = Color.White;
            ucuncuSolButon2.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon2.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon2.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon2.UseVisualStyleBackColor = false;
            ucuncuSolButon2.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon2.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon2.Location = new Point(0, 0);
            ucuncuSolButon2.Name = ua.vw.lg();
            ucuncuSolButon2.Size = new Size(150, 28);
            ucuncuSolButon2.TabIndex = 2;
            ucuncuSolButon2.Click += ucuncuSolButon2_Click;

            ucuncuSolButon3.Text = ua.vw.lH();
            ucuncuSolButon3.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon3.BackColor = Color.White;
            ucuncuSolButon3.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon3.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon3.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon3.UseVisualStyleBackColor = false;
            ucuncuSolButon3.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon3.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon3.Location = new Point(0, 0);
            ucuncuSolButon3.Name = ua.vw.lh();
            ucuncuSolButon3.Size = new Size(150, 28);
            ucuncuSolButon3.TabIndex = 3;
            ucuncuSolButon3.Click += ucuncuSolButon3_Click;

            ucuncuSolButon4.Text = ua.vw.lI();
            ucuncuSolButon4.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon4.BackColor = Color.White;
            ucuncuSolButon4.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon4.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon4.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon4.UseVisualStyleBackColor = false;
            ucuncuSolButon4.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon4.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon4.Location = new Point(0, 0);
            ucuncuSolButon4.Name = ua.vw.li();
            ucuncuSolButon4.Size = new Size(150, 28);
            ucuncuSolButon4.TabIndex = 4;
            ucuncuSolButon4.Click += ucuncuSolButon4_Click;

            ucuncuSolButon5.Text = ua.vw.lJ();
            ucuncuSolButon5.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon5.BackColor = Color.White;
            ucuncuSolButon5.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon5.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon5.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon5.UseVisualStyleBackColor = false;
            ucuncuSolButon5.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon5.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon5.Location = new Point(0, 0);
            ucuncuSolButon5.Name = ua.vw.lj();
            ucuncuSolButon5.Size = new Size(150, 28);
            ucuncuSolButon5.TabIndex = 5;
            ucuncuSolButon5.Click += ucuncuSolButon5_Click;

            ucuncuSolButon6.Text = ua.vw.lK();
            ucuncuSolButon6.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon6.BackColor = Color.White;
            ucuncuSolButon6.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon6.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon6.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon6.UseVisualStyleBackColor = false;
            ucuncuSolButon6.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon6.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon6.Location = new Point(0, 0);
            ucuncuSolButon6.Name = ua.vw.lk();
            ucuncuSolButon6.Size = new Size(150, 28);
            ucuncuSolButon6.TabIndex = 6;
            ucuncuSolButon6.Click += ucuncuSolButon6_Click;

            ucuncuSolButon7.Text = ua.vw.lL();
            ucuncuSolButon7.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon7.BackColor = Color.White;
            ucuncuSolButon7.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon7.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon7.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon7.UseVisualStyleBackColor = false;
            ucuncuSolButon7.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon7.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon7.Location = new Point(0, 0);
            ucuncuSolButon7.Name = ua.vw.ll();
            ucuncuSolButon7.Size = new Size(150, 28);
            ucuncuSolButon7.TabIndex = 7;
            ucuncuSolButon7.Click += ucuncuSolButon7_Click;

            ucuncuSolButon8.Text = ua.vw.lM();
            ucuncuSolButon8.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon8.BackColor = Color.White;
            ucuncuSolButon8.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon8.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon8.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon8.UseVisualStyleBackColor = false;
            ucuncuSolButon8.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon8.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon8.Location = new Point(0, 0);
            ucuncuSolButon8.Name = ua.vw.lm();
            ucuncuSolButon8.Size = new Size(150, 28);
            ucuncuSolButon8.TabIndex = 8;
            ucuncuSolButon8.Click += ucuncuSolButon8_Click;

            ucuncuSolIpucu.AutoSize = false;
            ucuncuSolIpucu.Text = ua.vw.lN();
            ucuncuSolIpucu.Font = new Font(ua.vw.K(), 7.75f);
            ucuncuSolIpucu.ForeColor = Color.FromArgb(118, 126, 136);
            ucuncuSolIpucu.Margin = new Padding(0, 4, 0, 6);
            ucuncuSolIpucu.Location = new Point(8, 0);
            ucuncuSolIpucu.Name = ua.vw.ln();
            ucuncuSolIpucu.Size = new Size(298, 52);
            ucuncuSolIpucu.TabIndex = 9;

            ucuncuSolBaslik2.AutoSize = true;
            ucuncuSolBaslik2.Text = ua.vw.lO();
            ucuncuSolBaslik2.Font = new Font(ua.vw.bK(), 10f);
            ucuncuSolBaslik2.ForeColor = Color.FromArgb(28, 86, 148);
            ucuncuSolBaslik2.Margin = new Padding(0, 8, 0, 4);
            ucuncuSolBaslik2.Location = new Point(0, 0);
            ucuncuSolBaslik2.Name = ua.vw.lo();
            ucuncuSolBaslik2.Size = new Size(200, 19);
            ucuncuSolBaslik2.TabIndex = 10;

            ucuncuSolSecenek1.Text = ua.vw.lP();
            ucuncuSolSecenek1.AutoSize = true;
            ucuncuSolSecenek1.Checked = true;
            ucuncuSolSecenek1.CheckState = CheckState.Checked;
            ucuncuSolSecenek1.Location = new Point(8, 0);
            ucuncuSolSecenek1.Name = ua.vw.lp();
            ucuncuSolSecenek1.Size = new Size(150, 19);
            ucuncuSolSecenek1.TabIndex = 11;
            // Checked is set before CheckedChanged is subscribed, so this box and
            // ucuncuSolSecenek3 start ticked without calling their handlers. ucuncuSolSecenek2
            // starts unchecked.
            ucuncuSolSecenek1.CheckedChanged += ucuncuSolSecenek1_CheckedChanged;

            ucuncuSolSecenek2.Text = ua.vw.lQ();
            ucuncuSolSecenek2.AutoSize = true;
            ucuncuSolSecenek2.Location = new Point(8, 0);
            ucuncuSolSecenek2.Name = ua.vw.lq();
            ucuncuSolSecenek2.Size = new Size(150, 19);
            ucuncuSolSecenek2.TabIndex = 12;
            ucuncuSolSecenek2.CheckedChanged += ucuncuSolSecenek2_CheckedChanged;

            ucuncuSolSecenek3.Text = ua.vw.lR();
            ucuncuSolSecenek3.AutoSize = true;
            ucuncuSolSecenek3.Checked = true;
            ucuncuSolSecenek3.CheckState = CheckState.Checked;
            ucuncuSolSecenek3.Location = new Point(8, 0);
            ucuncuSolSecenek3.Name = ua.vw.lr();
            ucuncuSolSecenek3.Size = new Size(150, 19);
            ucuncuSolSecenek3.TabIndex = 13;
            ucuncuSolSecenek3.CheckedChanged += ucuncuSolSecenek3_CheckedChanged;

            ucuncuSolSatir1.Controls.Add(ucuncuSolSatir1Etiket);
            ucuncuSolSatir1.Controls.Add(ucuncuSolSatir1Deger);
            ucuncuSolSatir1.Controls.Add(ucuncuSolSatir1Birim);
            ucuncuSolSatir1.Margin = new Padding(0, 1, 0, 1);
            ucuncuSolSatir1.Location = new Point(8, 0);
            ucuncuSolSatir1.Name = ua.vw.lS();
            ucuncuSolSatir1.Size = new Size(300, 27);
            ucuncuSolSatir1.TabIndex = 14;

            ucuncuSolSatir1Etiket.Text = ua.vw.ls();
            ucuncuSolSatir1Etiket.Font = new Font(ua.vw.K(), 8.5f);
            ucuncuSolSatir1Etiket.Location = new Point(0, 6);
            ucuncuSolSatir1Etiket.Name = ua.vw.lT();
            ucuncuSolSatir1Etiket.Size = new Size(138, 23);
            ucuncuSolSatir1Etiket.TabIndex = 0;

            ucuncuSolSatir1Deger.DecimalPlaces = 1;
            ucuncuSolSatir1Deger.Minimum = 0.2m;
            ucuncuSolSatir1Deger.Maximum = 10m;
            // Range 0.2 to 10 in steps of 0.5, shown with one decimal. From 1 the up arrow gives
            // 1.5. From the minimum it gives 0.7, then 1.2. At 9.7 it would reach 10.2 and is
            // clamped to 10.
            ucuncuSolSatir1Deger.Increment = 0.5m;
            ucuncuSolSatir1Deger.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolSatir1Deger.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolSatir1Deger.Value = 1m;
            ucuncuSolSatir1Deger.Location = new Point(142, 2);
            ucuncuSolSatir1Deger.Name = ua.vw.lt();
            ucuncuSolSatir1Deger.Size = new Size(78, 23);
            ucuncuSolSatir1Deger.TabIndex = 1;
            // Subscribed after Value is set to 1, so the starting value does not call
            // ucuncuSolSatir1Deger_ValueChanged.
            ucuncuSolSatir1Deger.ValueChanged += ucuncuSolSatir1Deger_ValueChanged;

            ucuncuSolSatir1Birim.Text = ua.vw.FP();
            ucuncuSolSatir1Birim.Font = new Font(ua.vw.K(), 8f);
            ucuncuSolSatir1Birim.ForeColor = Color.FromArgb(118, 126, 136);
            ucuncuSolSatir1Birim.Location = new Point(224, 6);
            ucuncuSolSatir1Birim.Name = ua.vw.lU();
            ucuncuSolSatir1Birim.Size = new Size(40, 23);
            ucuncuSolSatir1Birim.TabIndex = 2;

            ucuncuSolButon9.Text = ua.vw.lu();
            ucuncuSolButon9.FlatStyle = FlatStyle.Flat;
            ucuncuSolButon9.BackColor = Color.White;
            ucuncuSolButon9.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSolButon9.Font = new Font(ua.vw.K(), 9f);
            ucuncuSolButon9.Margin = new Padding(0, 2, 0, 2);
            ucuncuSolButon9.UseVisualStyleBackColor = false;
            ucuncuSolButon9.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            ucuncuSolButon9.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            ucuncuSolButon9.Location = new Point(0, 0);
            ucuncuSolButon9.Name = ua.vw.lV();
            ucuncuSolButon9.Size = new Size(150, 28);
            ucuncuSolButon9.TabIndex = 15;
            ucuncuSolButon9.Click += ucuncuSolButon9_Click;

            ucuncuSag.Controls.Add(ucuncuSagBaslik);
            ucuncuSag.Controls.Add(ucuncuSagBilgi);
            ucuncuSag.Dock = DockStyle.Fill;
            ucuncuSag.FlowDirection = FlowDirection.TopDown;
            ucuncuSag.WrapContents = false;
            ucuncuSag.AutoScroll = true;
            ucuncuSag.BackColor = Color.White;
            ucuncuSag.Padding = new Padding(8, 6, 8, 6);
            ucuncuSag.Location = new Point(0, 0);
            ucuncuSag.Name = ua.vw.lv();
            ucuncuSag.Size = new Size(320, 560);
            ucuncuSag.TabIndex = 1;

            ucuncuSagBaslik.AutoSize = true;
            ucuncuSagBaslik.Text = ua.vw.lW();
            ucuncuSagBaslik.Font = new Font(ua.vw.bK(), 10f);
            ucuncuSagBaslik.ForeColor = Color.FromArgb(28, 86, 148);
            ucuncuSagBaslik.Margin = new Padding(0, 8, 0, 4);
            ucuncuSagBaslik.Location = new Point(0, 0);
            ucuncuSagBaslik.Name = ua.vw.lw();
            ucuncuSagBaslik.Size = new Size(200, 19);
            ucuncuSagBaslik.TabIndex = 0;

            // This label uses the dark text color instead of grey, has no Text set, and gets a
            // taller 296 x 300 box than the other info labels.
            ucuncuSagBilgi.AutoSize = false;
            ucuncuSagBilgi.ForeColor = Color.FromArgb(32, 36, 42);
            ucuncuSagBilgi.Font = new Font(ua.vw.K(), 8.25f);
            ucuncuSagBilgi.Location = new Point(8, 0);
            ucuncuSagBilgi.Name = ua.vw.lX();
            ucuncuSagBilgi.Size = new Size(296, 300);
            ucuncuSagBilgi.TabIndex = 1;

            // Inherit makes this control follow the scaling mode of the form that hosts it,
            // instead of scaling itself a second time.
            AutoScaleMode = AutoScaleMode.Inherit;
            Dock = DockStyle.Fill;
            BackColor = Color.FromArgb(247, 248, 250);
            Size = new Size(1500, 800);
            Controls.Add(anaBolucu);
            Name = ua.vw.lx();
            // The Load handler is attached last, after every child exists and is configured, so
            // PlanSekmesi_Load can rely on the whole tree.
            Load += PlanSekmesi_Load;

            // EndInit runs after all properties are set. The NumericUpDown controls clamp their
            // stored Value into range at this point; every starting value here is already in
            // range, so no ValueChanged fires from this step. The SplitContainers apply their
            // splitter distances here.
            anaBolucu.EndInit();
            solBolucu.EndInit();
            genelOrtaSatir1Deger.EndInit();
            genelOrtaSatir2Deger.EndInit();
            ((System.ComponentModel.ISupportInitialize)tablo).EndInit();
            ikinciSolSatir1Deger.EndInit();
            ikinciSolSatir2Deger.EndInit();
            ikinciSolSatir3Deger.EndInit();
            ikinciSolSatir4Deger.EndInit();
            ikinciSolSatir9Deger.EndInit();
            ikinciSolSatir10Deger.EndInit();
            ikinciSolSatir11Deger.EndInit();
            ikinciSolSatir13Deger.EndInit();
            ikinciSolSatir14Deger.EndInit();
            ikinciSolSatir15Deger.EndInit();
            ikinciSolSatir16Deger.EndInit();
            ikinciSolSatir17Deger.EndInit();
            ikinciSolSatir18Deger.EndInit();
            ikinciSolSatir19Deger.EndInit();
            ikinciSolSatir20Deger.EndInit();
            ikinciSolSatir23Deger.EndInit();
            ikinciSolSatir24Deger.EndInit();
            ikinciSolSatir25Deger.EndInit();
            ikinciSolSatir26Deger.EndInit();
            ikinciSolSatir27Deger.EndInit();
            ikinciSolSatir28Deger.EndInit();
            ikinciSagSatir2Deger.EndInit();
            ikinciSagSatir3Deger.EndInit();
            ikinciSagSatir4Deger.EndInit();
            ikinciSagSatir5Deger.EndInit();
            ikinciSagSatir6Deger.EndInit();
            ucuncuSolSatir1Deger.EndInit();
            // ResumeLayout(false) lifts each suspension without laying out at once. The paired
            // PerformLayout then runs a single pass per container once everything is configured.
            anaBolucu.Panel1.ResumeLayout(false);
            anaBolucu.Panel2.ResumeLayout(false);
            anaBolucu.ResumeLayout(false);
            solBolucu.Panel1.ResumeLayout(false);
            solBolucu.Panel2.ResumeLayout(false);
            solBolucu.ResumeLayout(false);
            planKapsayici.ResumeLayout(false);
            planKapsayici.PerformLayout();
            kesitKapsayici.ResumeLayout(false);
            kesitKapsayici.PerformLayout();
            girdiSekmeleri.ResumeLayout(false);
            girdiSekmeleri.PerformLayout();
            genelSekmesi.ResumeLayout(false);
            genelSekmesi.PerformLayout();
            genelDuzen.ResumeLayout(false);
            genelDuzen.PerformLayout();
            genelSol.ResumeLayout(false);
            genelSol.PerformLayout();
            genelOrta.ResumeLayout(false);
            genelOrta.PerformLayout();
            genelOrtaSatir1.ResumeLayout(false);
            genelOrtaSatir1.PerformLayout();
            genelOrtaSatir2.ResumeLayout(false);
            genelOrtaSatir2.PerformLayout();
            tabloKapsayici.ResumeLayout(false);
            tabloKapsayici.PerformLayout();
            ikinciSekme.ResumeLayout(false);
            ikinciSekme.PerformLayout();
            ikinciDuzen.ResumeLayout(false);
            ikinciDuzen.PerformLayout();
            ikinciSol.ResumeLayout(false);
            ikinciSol.PerformLayout();
            ikinciSolSatir1.ResumeLayout(false);
            ikinciSolSatir1.PerformLayout();
            ikinciSolSatir2.ResumeLayout(false);
            ikinciSolSatir2.PerformLayout();
            ikinciSolSatir3.ResumeLayout(false);
            ikinciSolSatir3.PerformLayout();
            ikinciSolSatir4.ResumeLayout(false);
            ikinciSolSatir4.PerformLayout();
            ikinciSolSatir9.ResumeLayout(false);
            ikinciSolSatir9.PerformLayout();
            ikinciSolSatir10.ResumeLayout(false);
            ikinciSolSatir10.PerformLayout();
            ikinciSolSatir11.ResumeLayout(false);
            ikinciSolSatir11.PerformLayout();
            ikinciSolSatir12.ResumeLayout(false);
            ikinciSolSatir12.PerformLayout();
            ikinciSolSatir13.ResumeLayout(false);
            ikinciSolSatir13.PerformLayout();
            ikinciSolSatir14.ResumeLayout(false);
            ikinciSolSatir14.PerformLayout();
            ikinciSolSatir15.ResumeLayout(false);
            ikinciSolSatir15.PerformLayout();
            ikinciSolSatir16.ResumeLayout(false);
            ikinciSolSatir16.PerformLayout();
            ikinciSolSatir17.ResumeLayout(false);
            ikinciSolSatir17.PerformLayout();
            ikinciSolSatir18.ResumeLayout(false);
            ikinciSolSatir18.PerformLayout();
            ikinciSolSatir19.ResumeLayout(false);
            ikinciSolSatir19.PerformLayout();
            ikinciSolSatir20.ResumeLayout(false);
            ikinciSolSatir20.PerformLayout();
            ikinciSolSatir21.ResumeLayout(false);
            ikinciSolSatir21.PerformLayout();
            ikinciSolSatir22.ResumeLayout(false);
            ikinciSolSatir22.PerformLayout();
            ikinciSolSatir23.ResumeLayout(false);
            ikinciSolSatir23.PerformLayout();
            ikinciSolSatir24.ResumeLayout(false);
            ikinciSolSatir24.PerformLayout();
            ikinciSolSatir25.ResumeLayout(false);
            ikinciSolSatir25.PerformLayout();
            ikinciSolSatir26.ResumeLayout(false);
            ikinciSolSatir26.PerformLayout();
            ikinciSolSatir27.ResumeLayout(false);
            ikinciSolSatir27.PerformLayout();
            ikinciSolSatir28.ResumeLayout(false);
            ikinciSolSatir28.PerformLayout();
            ikinciSag.ResumeLayout(false);
            ikinciSag.PerformLayout();
            ikinciSagSatir1.ResumeLayout(false);
            ikinciSagSatir1.PerformLayout();
            ikinciSagSatir2.ResumeLayout(false);
            ikinciSagSatir2.PerformLayout();
            ikinciSagGrup1.ResumeLayout(false);
            ikinciSagGrup1.PerformLayout();
            ikinciSagSatir3.ResumeLayout(false);
            ikinciSagSatir3.PerformLayout();
            ikinciSagSatir4.ResumeLayout(false);
            ikinciSagSatir4.PerformLayout();
            ikinciSagGrup2.ResumeLayout(false);
            ikinciSagGrup2.PerformLayout();
            ikinciSagSatir5.ResumeLayout(false);
            ikinciSagSatir5.PerformLayout();
            ikinciSagGrup3.ResumeLayout(false);
            ikinciSagGrup3.PerformLayout();
            ikinciSagSatir6.ResumeLayout(false);
            ikinciSagSatir6.PerformLayout();
            ucuncuSekme.ResumeLayout(false);
            ucuncuSekme.PerformLayout();
            ucuncuDuzen.ResumeLayout(false);
            ucuncuDuzen.PerformLayout();
            ucuncuSol.ResumeLayout(false);
            ucuncuSol.PerformLayout();
            ucuncuSolSatir1.ResumeLayout(false);
            ucuncuSolSatir1.PerformLayout();
            ucuncuSag.ResumeLayout(false);
            ucuncuSag.PerformLayout();
            // The control's own layout is resumed last, so its single pass sees every child
            // already in final shape.
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Fields for every control built in BilesenleriOlustur. They are assigned only inside that
        /// method, so they stay null until it has run.
        /// </summary>
        private SplitContainer anaBolucu;
        private SplitContainer solBolucu;
        private Panel planKapsayici;
        /// <summary>
        /// The two canvas fields carry a leading underscore, unlike the other fields here. The plan
        /// and section drawings are reached through them.
        /// </summary>
        private PlanTuvali _planTuvali;
        private Label planDurumEtiketi;
        private Panel kesitKapsayici;
        private KesitTuvali _kesitTuvali;
        private Label kesitBaslik;
        private TabControl girdiSekmeleri;
        private TabPage genelSekmesi;
        private TableLayoutPanel genelDuzen;
        private FlowLayoutPanel genelSol;
        private Label genelSolBaslik1;
        private Button genelSolButon1;
        private Button genelSolButon2;
        private Button genelSolButon3;
        private Label genelSolBilgi1;
        private Label genelSolBaslik2;
        private Button genelSolButon4;
        private Button genelSolButon5;
        private Button genelSolButon6;
        private Button genelSolButon7;
        private Button genelSolButon8;
        private Button genelSolButon9;
        private CheckBox genelSolSecenek;
        private Label genelSolIpucu;
        private Button genelSolButon10;
        private Label genelSolBilgi2;
        private FlowLayoutPanel genelOrta;
        private Label genelOrtaBaslik;
        private Button genelOrtaButon1;
        private Panel genelOrtaSatir1;
        private Label genelOrtaSatir1Etiket;
        private NumericUpDown genelOrtaSatir1Deger;
        private Label genelOrtaSatir1Birim;
        private Button genelOrtaButon2;
        private Panel genelOrtaSatir2;
        private Label genelOrtaSatir2Etiket;
        private NumericUpDown genelOrtaSatir2Deger;
        private Label genelOrtaSatir2Birim;
        private Button genelOrtaButon3;
        private Label genelOrtaIpucu;
        private Label genelOrtaUyari;
        private Panel tabloKapsayici;
        private DataGridView tablo;
        private DataGridViewTextBoxColumn tabloSutun1;
        private DataGridViewTextBoxColumn tabloSutun2;
        private DataGridViewCheckBoxColumn tabloSutun3;
        private DataGridViewCheckBoxColumn tabloSutun4;
        private DataGridViewTextBoxColumn tabloSutun5;
        private DataGridViewTextBoxColumn tabloSutun6;
        private Label tabloBaslik;
        private TabPage ikinciSekme;
        private TableLayoutPanel ikinciDuzen;
        private FlowLayoutPanel ikinciSol;
        private Label ikinciSolBaslik1;
        private Panel ikinciSolSatir1;
        private Label ikinciSolSatir1Etiket;
        private NumericUpDown ikinciSolSatir1Deger;
        private Label ikinciSolSatir1Birim;
        private Panel ikinciSolSatir2;
        private Label ikinciSolSatir2Etiket;
        private NumericUpDown ikinciSolSatir2Deger;
        private Label ikinciSolSatir2Birim;
        private Panel ikinciSolSatir3;
        private Label ikinciSolSatir3Etiket;
        private NumericUpDown ikinciSolSatir3Deger;
        private Label ikinciSolSatir3Birim;
        private Panel ikinciSolSatir4;
        private Label ikinciSolSatir4Etiket;
        private NumericUpDown ikinciSolSatir4Deger;
        private Label ikinciSolSatir4Birim;
        private CheckBox ikinciSolSecenek1;
        private Panel ikinciSolSatir5;
        private Label ikinciSolSatir5Etiket;
        private NumericUpDown ikinciSolSatir5Deger;
        private Label ikinciSolSatir5Birim;
        private Panel ikinciSolSatir6;
        private Label ikinciSolSatir6Etiket;
        private NumericUpDown ikinciSolSatir6Deger;
        private Label ikinciSolSatir6Birim;
        private Panel ikinciSolSatir7;
        private Label ikinciSolSatir7Etiket;
        private NumericUpDown ikinciSolSatir7Deger;
        private Label ikinciSolSatir7Birim;
        private Panel ikinciSolSatir8;
        private Label ikinciSolSatir8Etiket;
        private NumericUpDown ikinciSolSatir8Deger;
        private Label ikinciSolSatir8Birim;
        private Panel ikinciSolSatir9;
        private Label ikinciSolSatir9Etiket;
        private NumericUpDown ikinciSolSatir9Deger;
        private Label ikinciSolSatir9Birim;
        private Panel ikinciSolSatir10;
        private Label ikinciSolSatir10Etiket;
        private NumericUpDown ikinciSolSatir10Deger;
        private Label ikinciSolSatir10Birim;
        private CheckBox ikinciSolSecenek2;
        private Panel ikinciSolSatir11;
        private Label ikinciSolSatir11Etiket;
        private NumericUpDown ikinciSolSatir11Deger;
        private Label ikinciSolSatir11Birim;
        private Panel ikinciSolSatir12;
        private Label ikinciSolSatir12Etiket;
        private ComboBox ikinciSolSatir12Secim;
        private Label ikinciSolSatir12Birim;
        private CheckBox ikinciSolSecenek3;
        private Panel ikinciSolSatir13;
        private Label ikinciSolSatir13Etiket;
        private NumericUpDown ikinciSolSatir13Deger;
        private Label ikinciSolSatir13Birim;
        private CheckBox ikinciSolSecenek4;
        private Panel ikinciSolSatir14;
        private Label ikinciSolSatir14Etiket;
        private NumericUpDown ikinciSolSatir14Deger;
        private Label ikinciSolSatir14Birim;
        private Panel ikinciSolSatir15;
        private Label ikinciSolSatir15Etiket;
        private NumericUpDown ikinciSolSatir15Deger;
        private Label ikinciSolSatir15Birim;
        private Label ikinciSolBaslik2;
        private Label ikinciSolIpucu1;
        private Panel ikinciSolSatir16;
        private Label ikinciSolSatir16Etiket;
        private NumericUpDown ikinciSolSatir16Deger;
        private Label ikinciSolSatir16Birim;
        private Panel ikinciSolSatir17;
        private Label ikinciSolSatir17Etiket;
        private NumericUpDown ikinciSolSatir17Deger;
        private Label ikinciSolSatir17Birim;
        private Panel ikinciSolSatir18;
        private Label ikinciSolSatir18Etiket;
        private NumericUpDown ikinciSolSatir18Deger;
        private Label ikinciSolSatir18Birim;
        private Panel ikinciSolSatir19;
        private Label ikinciSolSatir19Etiket;
        private NumericUpDown ikinciSolSatir19Deger;
        private Label ikinciSolSatir19Birim;
        private Panel ikinciSolSatir20;
        private Label ikinciSolSatir20Etiket;
        private NumericUpDown ikinciSolSatir20Deger;
        private Label ikinciSolSatir20Birim;
        private Label ikinciSolIpucu2;
        private Panel ikinciSolSatir21;
        private Label ikinciSolSatir21Etiket;
        private ComboBox ikinciSolSatir21Secim;
        private Label ikinciSolSatir21Birim;
        private Panel ikinciSolSatir22;
        private Label ikinciSolSatir22Etiket;
        private ComboBox ikinciSolSatir22Secim;
        private Label ikinciSolSatir22Birim;
        private Label ikinciSolIpucu3;
        private Panel ikinciSolSatir23;
        private Label ikinciSolSatir23Etiket;
        private NumericUpDown ikinciSolSatir23Deger;
        private Label ikinciSolSatir23Birim;
        private Panel ikinciSolSatir24;
        private Label ikinciSolSatir24Etiket;
        private NumericUpDown ikinciSolSatir24Deger;
        private Label ikinciSolSatir24Birim;
        private Panel ikinciSolSatir25;
        private Label ikinciSolSatir25Etiket;
        private NumericUpDown ikinciSolSatir25Deger;
        private Label ikinciSolSatir25Birim;
        private Panel ikinciSolSatir26;
        private Label ikinciSolSatir26Etiket;
        private NumericUpDown ikinciSolSatir26Deger;
        private Label ikinciSolSatir26Birim;
        private Panel ikinciSolSatir27;
        private Label ikinciSolSatir27Etiket;
        private NumericUpDown ikinciSolSatir27Deger;
        private Label ikinciSolSatir27Birim;
        private Panel ikinciSolSatir28;
        private Label ikinciSolSatir28Etiket;
        private NumericUpDown ikinciSolSatir28Deger;
        private Label ikinciSolSatir28Birim;
        private FlowLayoutPanel ikinciSag;
        private Label ikinciSagBaslik1;
        private Label ikinciSagIpucu1;
        private Panel ikinciSagSatir1;
        private Label ikinciSagSatir1Etiket;
        private ComboBox ikinciSagSatir1Secim;
        private Label ikinciSagSatir1Birim;
        private Panel ikinciSagSatir2;
        private Label ikinciSagSatir2Etiket;
        private NumericUpDown ikinciSagSatir2Deger;
        private Label ikinciSagSatir2Birim;
        private Label ikinciSagBaslik2;
        private FlowLayoutPanel ikinciSagGrup1;
        private Panel ikinciSagSatir3;
        private Label ikinciSagSatir3Etiket;
        private NumericUpDown ikinciSagSatir3Deger;
        private Label ikinciSagSatir3Birim;
        private Panel ikinciSagSatir4;
        private Label ikinciSagSatir4Etiket;
        private NumericUpDown ikinciSagSatir4Deger;
        private Label ikinciSagSatir4Birim;
        private FlowLayoutPanel ikinciSagGrup2;
        private Panel ikinciSagSatir5;
        private Label ikinciSagSatir5Etiket;
        private NumericUpDown ikinciSagSatir5Deger;
        private Label ikinciSagSatir5Birim;
        private Label ikinciSagIpucu2;
        private FlowLayoutPanel ikinciSagGrup3;
        private Panel ikinciSagSatir6;
        private Label ikinciSagSatir6Etiket;
        private NumericUpDown ikinciSagSatir6Deger;
        private Label ikinciSagSatir6Birim;
        private CheckBox ikinciSagSecenek1;
        private CheckBox ikinciSagSecenek2;
        private Label ikinciSagIpucu3;
        private Button ikinciSagButon1;
        private Label ikinciSagUyari;
        private Button ikinciSagButon2;
        private Button ikinciSagButon3;
        private Label ikinciSagIpucu4;
        private Label ikinciSagBilgi1;
        private Label ikinciSagBilgi2;
        private TabPage ucuncuSekme;
        private TableLayoutPanel ucuncuDuzen;
        private FlowLayoutPanel ucuncuSol;
        private Label ucuncuSolBaslik1;
        private Button ucuncuSolButon1;
        private Button ucuncuSolButon2;
        private Button ucuncuSolButon3;
        private Button ucuncuSolButon4;
        private Button ucuncuSolButon5;
        private Button ucuncuSolButon6;
        private Button ucuncuSolButon7;
        private Button ucuncuSolButon8;
        private Label ucuncuSolIpucu;
        private Label ucuncuSolBaslik2;
        private CheckBox ucuncuSolSecenek1;
        private CheckBox ucuncuSolSecenek2;
        private CheckBox ucuncuSolSecenek3;
        private Panel ucuncuSolSatir1;
        private Label ucuncuSolSatir1Etiket;
        private NumericUpDown ucuncuSolSatir1Deger;
        private Label ucuncuSolSatir1Birim;
        private Button ucuncuSolButon9;
        private FlowLayoutPanel ucuncuSag;
        private Label ucuncuSagBaslik;
        private Label ucuncuSagBilgi;
    }
}
