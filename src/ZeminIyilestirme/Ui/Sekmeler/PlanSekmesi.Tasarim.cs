using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZeminIyilestirme.Ui.Sekmeler
{
    public sealed partial class PlanSekmesi : UserControl
    {
        /// <summary>
        /// Designer code of the plan tab (its controls are the fields that PlanSekmesi.cs declares).
        /// Builds every child control of the tab, sets its properties and wires its events. It runs
        /// in four phases: create every object, enter init and suspend-layout mode, set properties
        /// and build the parent–child tree, then end init and resume layout. Keep new controls
        /// inside the same phases, because several settings below are only legal while init mode is
        /// active.
        /// </summary>
        private void InitializeComponent()
        {
            // Every control is created before any property is set, so any Controls.Add or
            // SetColumnSpan call below can refer to a control that has not been configured yet.
            plan = new SplitContainer();
            aracVeKesit = new SplitContainer();
            tuvalPaneli = new Panel();
            tuval = new PlanTuvali();
            kenarBandi = new Label();
            kesitPaneli = new Panel();
            kesit = new KesitTuvali();
            kesitBasligi = new Label();
            sekmeler = new TabControl();
            alanSayfasi = new TabPage();
            alanDuzeni = new TableLayoutPanel();
            alanAkisi1 = new FlowLayoutPanel();
            alanEtiketi1 = new Label();
            alanDugmesi1 = new Button();
            alanDugmesi2 = new Button();
            alanDugmesi3 = new Button();
            alanEtiketi2 = new Label();
            alanEtiketi3 = new Label();
            alanDugmesi4 = new Button();
            alanDugmesi5 = new Button();
            alanDugmesi6 = new Button();
            alanDugmesi7 = new Button();
            alanDugmesi8 = new Button();
            alanDugmesi9 = new Button();
            alanSecenegi = new CheckBox();
            alanEtiketi4 = new Label();
            alanDugmesi10 = new Button();
            alanEtiketi5 = new Label();
            alanAkisi2 = new FlowLayoutPanel();
            alanEtiketi6 = new Label();
            alanDugmesi11 = new Button();
            alanSatiri1 = new Panel();
            alanAdi1 = new Label();
            alanSayisi1 = new NumericUpDown();
            alanBirimi1 = new Label();
            alanDugmesi12 = new Button();
            alanSatiri2 = new Panel();
            alanAdi2 = new Label();
            alanSayisi2 = new NumericUpDown();
            alanBirimi2 = new Label();
            alanDugmesi13 = new Button();
            alanEtiketi7 = new Label();
            alanEtiketi8 = new Label();
            tabloPaneli = new Panel();
            kenarTablosu = new DataGridView();
            kenarSutunu = new DataGridViewTextBoxColumn();
            uzunlukSutunu = new DataGridViewTextBoxColumn();
            bitisikSutunu = new DataGridViewCheckBoxColumn();
            yolaSifirSutunu = new DataGridViewCheckBoxColumn();
            cekmeSutunu = new DataGridViewTextBoxColumn();
            tasirmaSutunu = new DataGridViewTextBoxColumn();
            tabloNotu = new Label();
            yerlesimSayfasi = new TabPage();
            yerlesimDuzeni = new TableLayoutPanel();
            yerlesimAkisi1 = new FlowLayoutPanel();
            yerlesimEtiketi1 = new Label();
            ayarSatiri1 = new Panel();
            ayarAdi1 = new Label();
            ayar1 = new NumericUpDown();
            ayarBirimi1 = new Label();
            ayarSatiri2 = new Panel();
            ayarAdi2 = new Label();
            ayar2 = new NumericUpDown();
            ayarBirimi2 = new Label();
            ayarSatiri3 = new Panel();
            ayarAdi3 = new Label();
            ayar3 = new NumericUpDown();
            ayarBirimi3 = new Label();
            ayarSatiri4 = new Panel();
            ayarAdi4 = new Label();
            ayar4 = new NumericUpDown();
            ayarBirimi4 = new Label();
            yerlesimSecenegi1 = new CheckBox();
            ayarSatiri5 = new Panel();
            ayarAdi5 = new Label();
            ayar5 = new NumericUpDown();
            ayarBirimi5 = new Label();
            ayarSatiri6 = new Panel();
            ayarAdi6 = new Label();
            ayar6 = new NumericUpDown();
            ayarBirimi6 = new Label();
            ayarSatiri7 = new Panel();
            ayarAdi7 = new Label();
            ayar7 = new NumericUpDown();
            ayarBirimi7 = new Label();
            ayarSatiri8 = new Panel();
            ayarAdi8 = new Label();
            ayar8 = new NumericUpDown();
            ayarBirimi8 = new Label();
            ayarSatiri9 = new Panel();
            ayarAdi9 = new Label();
            ayar9 = new NumericUpDown();
            ayarBirimi9 = new Label();
            ayarSatiri10 = new Panel();
            ayarAdi10 = new Label();
            ayar10 = new NumericUpDown();
            ayarBirimi10 = new Label();
            yerlesimSecenegi2 = new CheckBox();
            ayarSatiri11 = new Panel();
            ayarAdi11 = new Label();
            ayar11 = new NumericUpDown();
            ayarBirimi11 = new Label();
            hucreKipiSatiri = new Panel();
            hucreKipiAdi = new Label();
            hucreKipi = new ComboBox();
            hucreKipiBirimi = new Label();
            yerlesimSecenegi3 = new CheckBox();
            ayarSatiri12 = new Panel();
            ayarAdi12 = new Label();
            ayar12 = new NumericUpDown();
            ayarBirimi12 = new Label();
            yerlesimSecenegi4 = new CheckBox();
            ayarSatiri13 = new Panel();
            ayarAdi13 = new Label();
            ayar13 = new NumericUpDown();
            ayarBirimi13 = new Label();
            ayarSatiri14 = new Panel();
            ayarAdi14 = new Label();
            ayar14 = new NumericUpDown();
            ayarBirimi14 = new Label();
            yerlesimEtiketi2 = new Label();
            yerlesimEtiketi3 = new Label();
            ayarSatiri15 = new Panel();
            ayarAdi15 = new Label();
            ayar15 = new NumericUpDown();
            ayarBirimi15 = new Label();
            ayarSatiri16 = new Panel();
            ayarAdi16 = new Label();
            ayar16 = new NumericUpDown();
            ayarBirimi16 = new Label();
            ayarSatiri17 = new Panel();
            ayarAdi17 = new Label();
            ayar17 = new NumericUpDown();
            ayarBirimi17 = new Label();
            ayarSatiri18 = new Panel();
            ayarAdi18 = new Label();
            ayar18 = new NumericUpDown();
            ayarBirimi18 = new Label();
            ayarSatiri19 = new Panel();
            ayarAdi19 = new Label();
            ayar19 = new NumericUpDown();
            ayarBirimi19 = new Label();
            yerlesimEtiketi4 = new Label();
            secimSatiri1 = new Panel();
            secimAdi1 = new Label();
            secim1 = new ComboBox();
            secimBirimi1 = new Label();
            secimSatiri2 = new Panel();
            secimAdi2 = new Label();
            secim2 = new ComboBox();
            secimBirimi2 = new Label();
            yerlesimEtiketi5 = new Label();
            ayarSatiri20 = new Panel();
            ayarAdi20 = new Label();
            ayar20 = new NumericUpDown();
            ayarBirimi20 = new Label();
            ayarSatiri21 = new Panel();
            ayarAdi21 = new Label();
            ayar21 = new NumericUpDown();
            ayarBirimi21 = new Label();
            ayarSatiri22 = new Panel();
            ayarAdi22 = new Label();
            ayar22 = new NumericUpDown();
            ayarBirimi22 = new Label();
            ayarSatiri23 = new Panel();
            ayarAdi23 = new Label();
            ayar23 = new NumericUpDown();
            ayarBirimi23 = new Label();
            ayarSatiri24 = new Panel();
            ayarAdi24 = new Label();
            ayar24 = new NumericUpDown();
            ayarBirimi24 = new Label();
            ayarSatiri25 = new Panel();
            ayarAdi25 = new Label();
            ayar25 = new NumericUpDown();
            ayarBirimi25 = new Label();
            yerlesimAkisi2 = new FlowLayoutPanel();
            yerlesimEtiketi6 = new Label();
            yerlesimEtiketi7 = new Label();
            secimSatiri3 = new Panel();
            secimAdi3 = new Label();
            secim3 = new ComboBox();
            secimBirimi3 = new Label();
            ayarSatiri26 = new Panel();
            ayarAdi26 = new Label();
            ayar26 = new NumericUpDown();
            ayarBirimi26 = new Label();
            yerlesimEtiketi8 = new Label();
            yerlesimAkisi3 = new FlowLayoutPanel();
            ayarSatiri27 = new Panel();
            ayarAdi27 = new Label();
            ayar27 = new NumericUpDown();
            ayarBirimi27 = new Label();
            ayarSatiri28 = new Panel();
            ayarAdi28 = new Label();
            ayar28 = new NumericUpDown();
            ayarBirimi28 = new Label();
            yerlesimAkisi4 = new FlowLayoutPanel();
            ayarSatiri29 = new Panel();
            ayarAdi29 = new Label();
            ayar29 = new NumericUpDown();
            ayarBirimi29 = new Label();
            yerlesimEtiketi9 = new Label();
            yerlesimAkisi5 = new FlowLayoutPanel();
            ayarSatiri30 = new Panel();
            ayarAdi30 = new Label();
            ayar30 = new NumericUpDown();
            ayarBirimi30 = new Label();
            yerlesimSecenegi5 = new CheckBox();
            yerlesimSecenegi6 = new CheckBox();
            yerlesimEtiketi10 = new Label();
            yerlesimDugmesi1 = new Button();
            yerlesimEtiketi11 = new Label();
            yerlesimDugmesi2 = new Button();
            yerlesimDugmesi3 = new Button();
            yerlesimEtiketi12 = new Label();
            hizliSonuc = new Label();
            yerlesimEtiketi13 = new Label();
            gorunumSayfasi = new TabPage();
            gorunumDuzeni = new TableLayoutPanel();
            gorunumAkisi1 = new FlowLayoutPanel();
            gorunumEtiketi1 = new Label();
            gorunumDugmesi1 = new Button();
            gorunumDugmesi2 = new Button();
            gorunumDugmesi3 = new Button();
            gorunumDugmesi4 = new Button();
            gorunumDugmesi5 = new Button();
            gorunumDugmesi6 = new Button();
            gorunumDugmesi7 = new Button();
            gorunumDugmesi8 = new Button();
            gorunumEtiketi2 = new Label();
            gorunumEtiketi3 = new Label();
            cbxIzgara = new CheckBox();
            cbxNumaralar = new CheckBox();
            cbxKuyruk = new CheckBox();
            duzlukSatiri = new Panel();
            duzlukAdi = new Label();
            numDuzluk = new NumericUpDown();
            duzlukBirimi = new Label();
            gorunumDugmesi9 = new Button();
            gorunumAkisi2 = new FlowLayoutPanel();
            gorunumEtiketi4 = new Label();
            gorunumEtiketi5 = new Label();
            // BeginInit on both SplitContainers lets SplitterDistance be stored before the final
            // width is known; the distance is checked and applied at EndInit. Without this, a
            // distance larger than the control's current width would be rejected while the tree is
            // still being built.
            plan.BeginInit();
            aracVeKesit.BeginInit();
            // While a NumericUpDown is in init mode, Value is not range-checked against Minimum
            // and Maximum until EndInit. Only the controls listed here get that grace. Any
            // NumericUpDown missing from this list applies each property at once, so its Minimum
            // and Maximum must allow a Value before that Value is assigned.
            alanSayisi1.BeginInit();
            alanSayisi2.BeginInit();
            ((System.ComponentModel.ISupportInitialize)kenarTablosu).BeginInit();
            ayar1.BeginInit();
            ayar2.BeginInit();
            ayar3.BeginInit();
            ayar4.BeginInit();
            ayar9.BeginInit();
            ayar10.BeginInit();
            ayar11.BeginInit();
            ayar12.BeginInit();
            ayar13.BeginInit();
            ayar14.BeginInit();
            ayar15.BeginInit();
            ayar16.BeginInit();
            ayar17.BeginInit();
            ayar18.BeginInit();
            ayar19.BeginInit();
            ayar20.BeginInit();
            ayar21.BeginInit();
            ayar22.BeginInit();
            ayar23.BeginInit();
            ayar24.BeginInit();
            ayar25.BeginInit();
            ayar26.BeginInit();
            ayar27.BeginInit();
            ayar28.BeginInit();
            ayar29.BeginInit();
            ayar30.BeginInit();
            numDuzluk.BeginInit();
            // Layout is suspended from the outside in, so the hundreds of property sets below
            // don't each trigger a layout pass; the matching ResumeLayout calls near the end run
            // one pass instead.
            plan.Panel1.SuspendLayout();
            plan.Panel2.SuspendLayout();
            plan.SuspendLayout();
            aracVeKesit.Panel1.SuspendLayout();
            aracVeKesit.Panel2.SuspendLayout();
            aracVeKesit.SuspendLayout();
            tuvalPaneli.SuspendLayout();
            kesitPaneli.SuspendLayout();
            sekmeler.SuspendLayout();
            alanSayfasi.SuspendLayout();
            alanDuzeni.SuspendLayout();
            alanAkisi1.SuspendLayout();
            alanAkisi2.SuspendLayout();
            alanSatiri1.SuspendLayout();
            alanSatiri2.SuspendLayout();
            tabloPaneli.SuspendLayout();
            yerlesimSayfasi.SuspendLayout();
            yerlesimDuzeni.SuspendLayout();
            yerlesimAkisi1.SuspendLayout();
            ayarSatiri1.SuspendLayout();
            ayarSatiri2.SuspendLayout();
            ayarSatiri3.SuspendLayout();
            ayarSatiri4.SuspendLayout();
            ayarSatiri9.SuspendLayout();
            ayarSatiri10.SuspendLayout();
            ayarSatiri11.SuspendLayout();
            hucreKipiSatiri.SuspendLayout();
            ayarSatiri12.SuspendLayout();
            ayarSatiri13.SuspendLayout();
            ayarSatiri14.SuspendLayout();
            ayarSatiri15.SuspendLayout();
            ayarSatiri16.SuspendLayout();
            ayarSatiri17.SuspendLayout();
            ayarSatiri18.SuspendLayout();
            ayarSatiri19.SuspendLayout();
            secimSatiri1.SuspendLayout();
            secimSatiri2.SuspendLayout();
            ayarSatiri20.SuspendLayout();
            ayarSatiri21.SuspendLayout();
            ayarSatiri22.SuspendLayout();
            ayarSatiri23.SuspendLayout();
            ayarSatiri24.SuspendLayout();
            ayarSatiri25.SuspendLayout();
            yerlesimAkisi2.SuspendLayout();
            secimSatiri3.SuspendLayout();
            ayarSatiri26.SuspendLayout();
            yerlesimAkisi3.SuspendLayout();
            ayarSatiri27.SuspendLayout();
            ayarSatiri28.SuspendLayout();
            yerlesimAkisi4.SuspendLayout();
            ayarSatiri29.SuspendLayout();
            yerlesimAkisi5.SuspendLayout();
            ayarSatiri30.SuspendLayout();
            gorunumSayfasi.SuspendLayout();
            gorunumDuzeni.SuspendLayout();
            gorunumAkisi1.SuspendLayout();
            duzlukSatiri.SuspendLayout();
            gorunumAkisi2.SuspendLayout();
            SuspendLayout();

            plan.Panel1.Controls.Add(aracVeKesit);
            plan.Panel2.Controls.Add(sekmeler);
            plan.Dock = DockStyle.Fill;
            // Vertical orientation places the splitter as an upright bar, so the two panels sit
            // side by side instead of stacked. The same holds for aracVeKesit below.
            plan.Orientation = Orientation.Vertical;
            plan.SplitterWidth = 6;
            // When the control is resized, FixedPanel.Panel2 keeps the input tabs at their width,
            // and all gained or lost width goes to Panel1 with the plan and section views.
            plan.FixedPanel = FixedPanel.Panel2;
            plan.Location = new Point(0, 0);
            plan.Name = ua.vw.Gl();
            plan.Size = new Size(1500, 800);
            // With Size 1500 and SplitterWidth 6, a SplitterDistance of 840 leaves 1500 - 840 - 6
            // = 654 px for Panel2, which is the width given to sekmeler. Change one of the
            // three numbers and the hard-coded child sizes no longer match until the first layout
            // pass.
            plan.SplitterDistance = 840;
            plan.TabIndex = 0;

            aracVeKesit.Panel1.Controls.Add(tuvalPaneli);
            aracVeKesit.Panel2.Controls.Add(kesitPaneli);
            aracVeKesit.Dock = DockStyle.Fill;
            aracVeKesit.Orientation = Orientation.Vertical;
            aracVeKesit.SplitterWidth = 6;
            aracVeKesit.Location = new Point(0, 0);
            aracVeKesit.Name = ua.vw.Hl();
            aracVeKesit.Size = new Size(840, 800);
            // Out of aracVeKesit's 840 px, a distance of 487 and a 6 px splitter leave 840 - 487 - 6
            // = 347 px for Panel2, which matches kesitPaneli's width.
            aracVeKesit.SplitterDistance = 487;
            aracVeKesit.TabIndex = 0;

            // The Fill canvas is added before the Bottom label on purpose. Docking is resolved
            // from the last-added child to the first, so the label claims its 22 px strip first
            // and the canvas fills what is left. Swapping the two Add calls would let the canvas
            // take the whole area and cover the label.
            tuvalPaneli.Controls.Add(tuval);
            tuvalPaneli.Controls.Add(kenarBandi);
            tuvalPaneli.Dock = DockStyle.Fill;
            tuvalPaneli.Padding = new Padding(6);
            tuvalPaneli.Location = new Point(0, 0);
            tuvalPaneli.Name = ua.vw.ih();
            tuvalPaneli.Size = new Size(487, 800);
            tuvalPaneli.TabIndex = 0;

            tuval.Dock = DockStyle.Fill;
            tuval.Location = new Point(6, 6);
            tuval.Name = ua.vw.iI();
            // Inside a 487 x 800 panel with 6 px padding on every side, the client area is 475 x
            // 788. Taking off the 22 px status label leaves the canvas 475 x 766.
            tuval.Size = new Size(475, 766);
            tuval.TabIndex = 0;

            kenarBandi.Dock = DockStyle.Bottom;
            kenarBandi.TextAlign = ContentAlignment.MiddleLeft;
            kenarBandi.ForeColor = Color.FromArgb(118, 126, 136);
            kenarBandi.Font = new Font(ua.vw.K(), 8.25f);
            // The y value 772 is the 6 px top padding plus the 766 px canvas height, which puts
            // the label directly under the canvas.
            kenarBandi.Location = new Point(6, 772);
            kenarBandi.Name = ua.vw.ii();
            kenarBandi.Size = new Size(475, 22);
            kenarBandi.TabIndex = 1;

            // Same docking rule as the plan side: the Fill canvas is added before the Top header,
            // so the header takes its 20 px first and the canvas gets the remainder.
            kesitPaneli.Controls.Add(kesit);
            kesitPaneli.Controls.Add(kesitBasligi);
            kesitPaneli.Dock = DockStyle.Fill;
            kesitPaneli.Padding = new Padding(6);
            kesitPaneli.Location = new Point(0, 0);
            kesitPaneli.Name = ua.vw.iJ();
            kesitPaneli.Size = new Size(347, 800);
            kesitPaneli.TabIndex = 0;

            kesit.Dock = DockStyle.Fill;
            kesit.Location = new Point(6, 26);
            kesit.Name = ua.vw.ij();
            // 347 - 2 * 6 = 335 px wide, and 800 - 12 - 20 = 768 px high. The y of 26 is the 6 px
            // padding plus the 20 px header.
            kesit.Size = new Size(335, 768);
            kesit.TabIndex = 0;

            kesitBasligi.Dock = DockStyle.Top;
            kesitBasligi.Text = ua.vw.iK();
            kesitBasligi.Font = new Font(ua.vw.bK(), 8.5f);
            kesitBasligi.ForeColor = Color.FromArgb(28, 86, 148);
            kesitBasligi.Location = new Point(6, 6);
            kesitBasligi.Name = ua.vw.ik();
            kesitBasligi.Size = new Size(335, 20);
            kesitBasligi.TabIndex = 1;

            // TabControl shows its pages in the order they are added, so this order fixes the
            // left-to-right tab order and makes alanSayfasi page index 0.
            sekmeler.Controls.Add(alanSayfasi);
            sekmeler.Controls.Add(yerlesimSayfasi);
            sekmeler.Controls.Add(gorunumSayfasi);
            sekmeler.Dock = DockStyle.Fill;
            sekmeler.Font = new Font(ua.vw.K(), 9f);
            sekmeler.BackColor = Color.White;
            sekmeler.Location = new Point(0, 0);
            sekmeler.Name = ua.vw.iL();
            sekmeler.Size = new Size(654, 800);
            sekmeler.TabIndex = 0;

            alanSayfasi.Controls.Add(alanDuzeni);
            alanSayfasi.Text = ua.vw.il();
            alanSayfasi.BackColor = Color.White;
            alanSayfasi.Padding = new Padding(2);
            alanSayfasi.Location = new Point(4, 28);
            alanSayfasi.Name = ua.vw.iM();
            alanSayfasi.Size = new Size(648, 760);
            alanSayfasi.TabIndex = 0;

            alanDuzeni.Controls.Add(alanAkisi1, 0, 0);
            alanDuzeni.Controls.Add(alanAkisi2, 1, 0);
            // tabloPaneli sits in column 0 of row 1. The SetColumnSpan call further down
            // stretches it across both columns. That call only takes effect for a control already
            // placed in alanDuzeni, so it must stay after this Add.
            alanDuzeni.Controls.Add(tabloPaneli, 0, 1);
            alanDuzeni.Dock = DockStyle.Fill;
            alanDuzeni.ColumnCount = 2;
            alanDuzeni.RowCount = 2;
            alanDuzeni.BackColor = Color.White;
            // Two 50% columns split the 644 px layout into two halves of about 322 px, one for
            // alanAkisi1 and one for alanAkisi2.
            alanDuzeni.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            alanDuzeni.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            alanDuzeni.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            // The second row is a fixed 200 px strip for the element table. The 100% row takes the
            // rest: 756 - 200 = 556 px, which is the y given to tabloPaneli.
            alanDuzeni.RowStyles.Add(new RowStyle(SizeType.Absolute, 200f));
            alanDuzeni.Location = new Point(2, 2);
            alanDuzeni.Name = ua.vw.im();
            alanDuzeni.Size = new Size(644, 756);
            alanDuzeni.TabIndex = 0;

            alanAkisi1.Controls.Add(alanEtiketi1);
            alanAkisi1.Controls.Add(alanDugmesi1);
            alanAkisi1.Controls.Add(alanDugmesi2);
            alanAkisi1.Controls.Add(alanDugmesi3);
            alanAkisi1.Controls.Add(alanEtiketi2);
            alanAkisi1.Controls.Add(alanEtiketi3);
            alanAkisi1.Controls.Add(alanDugmesi4);
            alanAkisi1.Controls.Add(alanDugmesi5);
            alanAkisi1.Controls.Add(alanDugmesi6);
            alanAkisi1.Controls.Add(alanDugmesi7);
            alanAkisi1.Controls.Add(alanDugmesi8);
            alanAkisi1.Controls.Add(alanDugmesi9);
            alanAkisi1.Controls.Add(alanSecenegi);
            alanAkisi1.Controls.Add(alanEtiketi4);
            alanAkisi1.Controls.Add(alanDugmesi10);
            alanAkisi1.Controls.Add(alanEtiketi5);
            alanAkisi1.Dock = DockStyle.Fill;
            // TopDown with WrapContents off keeps every child in one column. AutoScroll adds a
            // vertical scrollbar once the children are taller than the panel, instead of starting
            // a second column.
            alanAkisi1.FlowDirection = FlowDirection.TopDown;
            alanAkisi1.WrapContents = false;
            alanAkisi1.AutoScroll = true;
            alanAkisi1.BackColor = Color.White;
            alanAkisi1.Padding = new Padding(8, 6, 8, 6);
            alanAkisi1.Location = new Point(0, 0);
            alanAkisi1.Name = ua.vw.iN();
            // This 320 x 560 size is only a starting value; Dock Fill inside the layout cell
            // replaces it on the first layout pass. The same applies to the other side panels.
            alanAkisi1.Size = new Size(320, 560);
            alanAkisi1.TabIndex = 0;

            alanEtiketi1.AutoSize = true;
            alanEtiketi1.Text = ua.vw.@in();
            alanEtiketi1.Font = new Font(ua.vw.bK(), 10f);
            alanEtiketi1.ForeColor = Color.FromArgb(28, 86, 148);
            // The 8 px top margin separates each section heading from the controls above it. All
            // headings in this tab use the same margin, so keep it in step when adding new ones.
            alanEtiketi1.Margin = new Padding(0, 8, 0, 4);
            alanEtiketi1.Location = new Point(0, 0);
            alanEtiketi1.Name = ua.vw.iO();
            alanEtiketi1.Size = new Size(200, 19);
            alanEtiketi1.TabIndex = 0;

            alanDugmesi1.Text = ua.vw.io();
            alanDugmesi1.FlatStyle = FlatStyle.Flat;
            alanDugmesi1.BackColor = Color.White;
            alanDugmesi1.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi1.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi1.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi1.UseVisualStyleBackColor = false;
            alanDugmesi1.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi1.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi1.Location = new Point(0, 0);
            alanDugmesi1.Name = ua.vw.iP();
            alanDugmesi1.Size = new Size(150, 28);
            alanDugmesi1.TabIndex = 1;
            alanDugmesi1.Click += DxfAc_Click;

            alanDugmesi2.Text = ua.vw.ip();
            alanDugmesi2.FlatStyle = FlatStyle.Flat;
            alanDugmesi2.BackColor = Color.White;
            alanDugmesi2.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi2.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi2.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi2.UseVisualStyleBackColor = false;
            alanDugmesi2.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi2.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi2.Location = new Point(0, 0);
            alanDugmesi2.Name = ua.vw.iQ();
            alanDugmesi2.Size = new Size(150, 28);
            alanDugmesi2.TabIndex = 2;
            alanDugmesi2.Click += BirimDegistir_Click;

            alanDugmesi3.Text = ua.vw.iq();
            alanDugmesi3.FlatStyle = FlatStyle.Flat;
            alanDugmesi3.BackColor = Color.White;
            alanDugmesi3.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi3.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi3.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi3.UseVisualStyleBackColor = false;
            alanDugmesi3.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi3.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi3.Location = new Point(0, 0);
            alanDugmesi3.Name = ua.vw.iR();
            alanDugmesi3.Size = new Size(150, 28);
            alanDugmesi3.TabIndex = 3;
            alanDugmesi3.Click += CizimKaldir_Click;

            // No Text is set here, so this label starts blank. With AutoSize off it keeps its 296
            // x 34 box, wraps longer text and cuts off whatever doesn't fit.
            alanEtiketi2.AutoSize = false;
            alanEtiketi2.ForeColor = Color.FromArgb(118, 126, 136);
            alanEtiketi2.Font = new Font(ua.vw.K(), 8.25f);
            alanEtiketi2.Location = new Point(8, 0);
            alanEtiketi2.Name = ua.vw.ir();
            alanEtiketi2.Size = new Size(296, 34);
            alanEtiketi2.TabIndex = 4;

            alanEtiketi3.AutoSize = true;
            alanEtiketi3.Text = ua.vw.iS();
            alanEtiketi3.Font = new Font(ua.vw.bK(), 10f);
            alanEtiketi3.ForeColor = Color.FromArgb(28, 86, 148);
            alanEtiketi3.Margin = new Padding(0, 8, 0, 4);
            alanEtiketi3.Location = new Point(0, 0);
            alanEtiketi3.Name = ua.vw.@is();
            alanEtiketi3.Size = new Size(200, 19);
            alanEtiketi3.TabIndex = 5;

            alanDugmesi4.Text = ua.vw.iG();
            alanDugmesi4.FlatStyle = FlatStyle.Flat;
            alanDugmesi4.BackColor = Color.White;
            alanDugmesi4.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi4.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi4.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi4.UseVisualStyleBackColor = false;
            alanDugmesi4.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi4.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi4.Location = new Point(0, 0);
            alanDugmesi4.Name = ua.vw.iT();
            alanDugmesi4.Size = new Size(150, 28);
            alanDugmesi4.TabIndex = 6;
            alanDugmesi4.Click += KenarSec_Click;

            alanDugmesi5.Text = ua.vw.it();
            alanDugmesi5.FlatStyle = FlatStyle.Flat;
            // This button uses the filled blue style with a white bold font, unlike the white
            // bordered buttons around it. yerlesimDugmesi1 and yerlesimDugmesi2 use the same look.
            alanDugmesi5.BackColor = Color.FromArgb(28, 86, 148);
            alanDugmesi5.ForeColor = Color.White;
            alanDugmesi5.Font = new Font(ua.vw.bK(), 9f);
            alanDugmesi5.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi5.UseVisualStyleBackColor = false;
            alanDugmesi5.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
            alanDugmesi5.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
            alanDugmesi5.Location = new Point(0, 0);
            alanDugmesi5.Name = ua.vw.iU();
            alanDugmesi5.Size = new Size(150, 28);
            alanDugmesi5.TabIndex = 7;
            alanDugmesi5.Click += KenarlariOlustur_Click;

            alanDugmesi6.Text = ua.vw.iu();
            alanDugmesi6.FlatStyle = FlatStyle.Flat;
            alanDugmesi6.BackColor = Color.White;
            alanDugmesi6.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi6.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi6.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi6.UseVisualStyleBackColor = false;
            alanDugmesi6.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi6.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi6.Location = new Point(0, 0);
            alanDugmesi6.Name = ua.vw.iV();
            alanDugmesi6.Size = new Size(150, 28);
            alanDugmesi6.TabIndex = 8;
            alanDugmesi6.Click += TipYukari_Click;

            alanDugmesi7.Text = ua.vw.iv();
            alanDugmesi7.FlatStyle = FlatStyle.Flat;
            alanDugmesi7.BackColor = Color.White;
            alanDugmesi7.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi7.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi7.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi7.UseVisualStyleBackColor = false;
            alanDugmesi7.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi7.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi7.Location = new Point(0, 0);
            alanDugmesi7.Name = ua.vw.iW();
            alanDugmesi7.Size = new Size(150, 28);
            alanDugmesi7.TabIndex = 9;
            alanDugmesi7.Click += TipAsagi_Click;

            alanDugmesi8.Text = ua.vw.iw();
            alanDugmesi8.FlatStyle = FlatStyle.Flat;
            alanDugmesi8.BackColor = Color.White;
            alanDugmesi8.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi8.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi8.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi8.UseVisualStyleBackColor = false;
            alanDugmesi8.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi8.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi8.Location = new Point(0, 0);
            alanDugmesi8.Name = ua.vw.iX();
            alanDugmesi8.Size = new Size(150, 28);
            alanDugmesi8.TabIndex = 10;
            alanDugmesi8.Click += KoseGiris_Click;

            alanDugmesi9.Text = ua.vw.Ia();
            alanDugmesi9.FlatStyle = FlatStyle.Flat;
            alanDugmesi9.BackColor = Color.White;
            alanDugmesi9.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi9.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi9.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi9.UseVisualStyleBackColor = false;
            alanDugmesi9.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi9.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi9.Location = new Point(0, 0);
            alanDugmesi9.Name = ua.vw.ix();
            alanDugmesi9.Size = new Size(150, 28);
            alanDugmesi9.TabIndex = 11;
            alanDugmesi9.Click += NumIzinKapat_Click;

            alanSecenegi.Text = ua.vw.iY();
            alanSecenegi.AutoSize = true;
            // Checked and CheckState are both set so the box starts ticked. No CheckedChanged
            // handler is attached to it in this method.
            alanSecenegi.Checked = true;
            alanSecenegi.CheckState = CheckState.Checked;
            alanSecenegi.Location = new Point(8, 0);
            alanSecenegi.Name = ua.vw.iy();
            alanSecenegi.Size = new Size(150, 19);
            alanSecenegi.TabIndex = 12;

            // Hint labels keep a fixed 298 x 52 box with AutoSize off. Text wraps inside the box,
            // and anything beyond about four lines at 7.75 pt is clipped rather than growing the
            // label.
            alanEtiketi4.AutoSize = false;
            alanEtiketi4.Text = ua.vw.iZ();
            alanEtiketi4.Font = new Font(ua.vw.K(), 7.75f);
            alanEtiketi4.ForeColor = Color.FromArgb(118, 126, 136);
            alanEtiketi4.Margin = new Padding(0, 4, 0, 6);
            alanEtiketi4.Location = new Point(8, 0);
            alanEtiketi4.Name = ua.vw.iz();
            alanEtiketi4.Size = new Size(298, 52);
            alanEtiketi4.TabIndex = 13;

            alanDugmesi10.Text = ua.vw.Ib();
            alanDugmesi10.FlatStyle = FlatStyle.Flat;
            alanDugmesi10.BackColor = Color.White;
            alanDugmesi10.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi10.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi10.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi10.UseVisualStyleBackColor = false;
            alanDugmesi10.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi10.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi10.Location = new Point(0, 0);
            alanDugmesi10.Name = ua.vw.JA();
            alanDugmesi10.Size = new Size(150, 28);
            alanDugmesi10.TabIndex = 14;
            alanDugmesi10.Click += KenarlariSifirla_Click;

            alanEtiketi5.AutoSize = false;
            alanEtiketi5.ForeColor = Color.FromArgb(118, 126, 136);
            alanEtiketi5.Font = new Font(ua.vw.K(), 8.25f);
            alanEtiketi5.Location = new Point(8, 0);
            alanEtiketi5.Name = ua.vw.Ja();
            alanEtiketi5.Size = new Size(296, 46);
            alanEtiketi5.TabIndex = 15;

            // alanAkisi2 lists its children in this Add order, which is also their top-to-bottom
            // display order: heading, button, value row, button, value row, button, hint, warning.
            alanAkisi2.Controls.Add(alanEtiketi6);
            alanAkisi2.Controls.Add(alanDugmesi11);
            alanAkisi2.Controls.Add(alanSatiri1);
            alanAkisi2.Controls.Add(alanDugmesi12);
            alanAkisi2.Controls.Add(alanSatiri2);
            alanAkisi2.Controls.Add(alanDugmesi13);
            alanAkisi2.Controls.Add(alanEtiketi7);
            alanAkisi2.Controls.Add(alanEtiketi8);
            alanAkisi2.Dock = DockStyle.Fill;
            alanAkisi2.FlowDirection = FlowDirection.TopDown;
            alanAkisi2.WrapContents = false;
            alanAkisi2.AutoScroll = true;
            alanAkisi2.BackColor = Color.White;
            alanAkisi2.Padding = new Padding(8, 6, 8, 6);
            alanAkisi2.Location = new Point(0, 0);
            alanAkisi2.Name = ua.vw.JB();
            alanAkisi2.Size = new Size(320, 560);
            alanAkisi2.TabIndex = 1;

            alanEtiketi6.AutoSize = true;
            alanEtiketi6.Text = ua.vw.Jb();
            alanEtiketi6.Font = new Font(ua.vw.bK(), 10f);
            alanEtiketi6.ForeColor = Color.FromArgb(28, 86, 148);
            alanEtiketi6.Margin = new Padding(0, 8, 0, 4);
            alanEtiketi6.Location = new Point(0, 0);
            alanEtiketi6.Name = ua.vw.JC();
            alanEtiketi6.Size = new Size(200, 19);
            alanEtiketi6.TabIndex = 0;

            alanDugmesi11.Text = ua.vw.Jc();
            alanDugmesi11.FlatStyle = FlatStyle.Flat;
            alanDugmesi11.BackColor = Color.White;
            alanDugmesi11.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi11.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi11.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi11.UseVisualStyleBackColor = false;
            alanDugmesi11.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi11.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi11.Location = new Point(0, 0);
            alanDugmesi11.Name = ua.vw.JD();
            alanDugmesi11.Size = new Size(150, 28);
            alanDugmesi11.TabIndex = 1;
            alanDugmesi11.Click += KenarSecKipi_Click;

            // Each value row is a plain 300 x 27 panel with absolute child positions. The label
            // spans x 0–138, the value box x 142–220, and the unit label x 224–264, so everything
            // fits inside the 300 px row.
            alanSatiri1.Controls.Add(alanAdi1);
            alanSatiri1.Controls.Add(alanSayisi1);
            alanSatiri1.Controls.Add(alanBirimi1);
            alanSatiri1.Margin = new Padding(0, 1, 0, 1);
            alanSatiri1.Location = new Point(8, 0);
            alanSatiri1.Name = ua.vw.Jd();
            alanSatiri1.Size = new Size(300, 27);
            alanSatiri1.TabIndex = 2;

            alanAdi1.Text = ua.vw.JE();
            alanAdi1.Font = new Font(ua.vw.K(), 8.5f);
            alanAdi1.Location = new Point(0, 6);
            alanAdi1.Name = ua.vw.Je();
            alanAdi1.Size = new Size(138, 23);
            alanAdi1.TabIndex = 0;

            // Range 0 to 50 in steps of 0.25 with two decimals. From 0 the up arrow gives 0.25,
            // then 0.50. No ValueChanged handler is attached to this control or to
            // alanSayisi2.
            alanSayisi1.DecimalPlaces = 2;
            alanSayisi1.Minimum = 0m;
            alanSayisi1.Maximum = 50m;
            alanSayisi1.Increment = 0.25m;
            alanSayisi1.Font = new Font(ua.vw.K(), 9f);
            alanSayisi1.Margin = new Padding(0, 2, 0, 2);
            alanSayisi1.Value = 0m;
            alanSayisi1.Location = new Point(142, 2);
            alanSayisi1.Name = ua.vw.JF();
            alanSayisi1.Size = new Size(78, 23);
            alanSayisi1.TabIndex = 1;

            alanBirimi1.Text = ua.vw.EN();
            alanBirimi1.Font = new Font(ua.vw.K(), 8f);
            alanBirimi1.ForeColor = Color.FromArgb(118, 126, 136);
            alanBirimi1.Location = new Point(224, 6);
            alanBirimi1.Name = ua.vw.Jf();
            alanBirimi1.Size = new Size(40, 23);
            alanBirimi1.TabIndex = 2;

            alanDugmesi12.Text = ua.vw.JG();
            alanDugmesi12.FlatStyle = FlatStyle.Flat;
            alanDugmesi12.BackColor = Color.White;
            alanDugmesi12.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi12.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi12.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi12.UseVisualStyleBackColor = false;
            alanDugmesi12.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi12.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi12.Location = new Point(0, 0);
            alanDugmesi12.Name = ua.vw.Jg();
            // This button and alanDugmesi13 are 190 px wide, against 150 px for the other
            // buttons in this tab.
            alanDugmesi12.Size = new Size(190, 28);
            alanDugmesi12.TabIndex = 3;
            alanDugmesi12.Click += NumSiniriGeri_Click;

            alanSatiri2.Controls.Add(alanAdi2);
            alanSatiri2.Controls.Add(alanSayisi2);
            alanSatiri2.Controls.Add(alanBirimi2);
            alanSatiri2.Margin = new Padding(0, 1, 0, 1);
            alanSatiri2.Location = new Point(8, 0);
            alanSatiri2.Name = ua.vw.JH();
            alanSatiri2.Size = new Size(300, 27);
            alanSatiri2.TabIndex = 4;

            alanAdi2.Text = ua.vw.Jh();
            alanAdi2.Font = new Font(ua.vw.K(), 8.5f);
            alanAdi2.Location = new Point(0, 6);
            alanAdi2.Name = ua.vw.JI();
            alanAdi2.Size = new Size(138, 23);
            alanAdi2.TabIndex = 0;

            alanSayisi2.DecimalPlaces = 2;
            alanSayisi2.Minimum = 0m;
            alanSayisi2.Maximum = 50m;
            alanSayisi2.Increment = 0.25m;
            alanSayisi2.Font = new Font(ua.vw.K(), 9f);
            alanSayisi2.Margin = new Padding(0, 2, 0, 2);
            alanSayisi2.Value = 0m;
            alanSayisi2.Location = new Point(142, 2);
            alanSayisi2.Name = ua.vw.Ji();
            alanSayisi2.Size = new Size(78, 23);
            alanSayisi2.TabIndex = 1;

            alanBirimi2.Text = ua.vw.EN();
            alanBirimi2.Font = new Font(ua.vw.K(), 8f);
            alanBirimi2.ForeColor = Color.FromArgb(118, 126, 136);
            alanBirimi2.Location = new Point(224, 6);
            alanBirimi2.Name = ua.vw.JJ();
            alanBirimi2.Size = new Size(40, 23);
            alanBirimi2.TabIndex = 2;

            alanDugmesi13.Text = ua.vw.Jj();
            alanDugmesi13.FlatStyle = FlatStyle.Flat;
            alanDugmesi13.BackColor = Color.White;
            alanDugmesi13.ForeColor = Color.FromArgb(32, 36, 42);
            alanDugmesi13.Font = new Font(ua.vw.K(), 9f);
            alanDugmesi13.Margin = new Padding(0, 2, 0, 2);
            alanDugmesi13.UseVisualStyleBackColor = false;
            alanDugmesi13.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            alanDugmesi13.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            alanDugmesi13.Location = new Point(0, 0);
            alanDugmesi13.Name = ua.vw.JK();
            alanDugmesi13.Size = new Size(190, 28);
            alanDugmesi13.TabIndex = 5;
            alanDugmesi13.Click += NumSiniriIleri_Click;

            alanEtiketi7.AutoSize = false;
            alanEtiketi7.Text = ua.vw.Jk();
            alanEtiketi7.Font = new Font(ua.vw.K(), 7.75f);
            alanEtiketi7.ForeColor = Color.FromArgb(118, 126, 136);
            alanEtiketi7.Margin = new Padding(0, 4, 0, 6);
            alanEtiketi7.Location = new Point(8, 0);
            alanEtiketi7.Name = ua.vw.JL();
            alanEtiketi7.Size = new Size(298, 52);
            alanEtiketi7.TabIndex = 6;

            // No Text is set; the orange-brown ForeColor sets this label apart from the grey info
            // labels. yerlesimEtiketi11 uses the same color.
            alanEtiketi8.AutoSize = false;
            alanEtiketi8.ForeColor = Color.FromArgb(196, 76, 20);
            alanEtiketi8.Font = new Font(ua.vw.K(), 8.25f);
            alanEtiketi8.Location = new Point(8, 0);
            alanEtiketi8.Name = ua.vw.Jl();
            alanEtiketi8.Size = new Size(296, 46);
            alanEtiketi8.TabIndex = 7;

            // kenarTablosu (Fill) is added before tabloNotu (Top), so the header claims its 20 px strip
            // first and the grid fills the rest.
            tabloPaneli.Controls.Add(kenarTablosu);
            tabloPaneli.Controls.Add(tabloNotu);
            tabloPaneli.Dock = DockStyle.Fill;
            tabloPaneli.BackColor = Color.White;
            tabloPaneli.Padding = new Padding(8, 4, 8, 6);
            tabloPaneli.Location = new Point(0, 556);
            tabloPaneli.Name = ua.vw.JM();
            tabloPaneli.Size = new Size(644, 200);
            // Without this span the table would occupy only the left half of the bottom row.
            alanDuzeni.SetColumnSpan(tabloPaneli, 2);
            tabloPaneli.TabIndex = 2;

            // AddRange order is both the display order and the column index order. The two
            // checkbox columns bitisikSutunu and yolaSifirSutunu are at indexes 2 and 3, which matters
            // to any code that reads cells by index.
            kenarTablosu.Columns.AddRange(new DataGridViewColumn[] { kenarSutunu, uzunlukSutunu, bitisikSutunu, yolaSifirSutunu, cekmeSutunu, tasirmaSutunu });
            // With no blank new row and no Delete-key removal, rows can only be added or removed
            // by code.
            kenarTablosu.AllowUserToAddRows = false;
            kenarTablosu.AllowUserToDeleteRows = false;
            kenarTablosu.RowHeadersVisible = false;
            kenarTablosu.BackgroundColor = Color.White;
            kenarTablosu.Font = new Font(ua.vw.K(), 8f);
            // In Fill mode the columns share the grid width but never shrink below their
            // MinimumWidth. The minimums add up to 46 + 56 + 44 + 38 + 66 + 72 = 322 px. That fits
            // in the 628 px grid; below 322 px a horizontal scrollbar appears.
            kenarTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // FullRowSelect together with MultiSelect off means at most one whole row is selected
            // at a time.
            kenarTablosu.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            kenarTablosu.MultiSelect = false;
            kenarTablosu.Dock = DockStyle.Fill;
            kenarTablosu.Location = new Point(8, 24);
            kenarTablosu.Name = ua.vw.Jm();
            // 644 px minus 8 px padding on each side gives 628 px of width. 200 px minus 4 + 6 px
            // padding and the 20 px header gives 170 px of height. The y of 24 is the 4 px top
            // padding plus the header.
            kenarTablosu.Size = new Size(628, 170);
            kenarTablosu.TabIndex = 0;

            kenarSutunu.HeaderText = ua.vw.JN();
            kenarSutunu.MinimumWidth = 46;
            // Only kenarSutunu and uzunlukSutunu are read-only. The two checkbox columns and
            // cekmeSutunu and tasirmaSutunu stay editable in the grid.
            kenarSutunu.ReadOnly = true;
            kenarSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
            kenarSutunu.Name = ua.vw.ee();

            uzunlukSutunu.HeaderText = ua.vw.HY();
            uzunlukSutunu.MinimumWidth = 56;
            uzunlukSutunu.ReadOnly = true;
            uzunlukSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
            uzunlukSutunu.Name = ua.vw.ed();

            // DataGridViewCheckBoxColumn defaults to NotSortable. Combined with the explicit
            // NotSortable on the four text columns, clicking any header never reorders the rows.
            bitisikSutunu.HeaderText = ua.vw.Jn();
            bitisikSutunu.MinimumWidth = 44;
            bitisikSutunu.Name = ua.vw.hq();

            yolaSifirSutunu.HeaderText = ua.vw.JO();
            yolaSifirSutunu.MinimumWidth = 38;
            yolaSifirSutunu.Name = ua.vw.hR();

            cekmeSutunu.HeaderText = ua.vw.Jo();
            cekmeSutunu.MinimumWidth = 66;
            cekmeSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
            cekmeSutunu.Name = ua.vw.DP();

            tasirmaSutunu.HeaderText = ua.vw.JP();
            tasirmaSutunu.MinimumWidth = 72;
            tasirmaSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
            tasirmaSutunu.Name = ua.vw.hr();

            tabloNotu.Dock = DockStyle.Top;
            tabloNotu.Text = ua.vw.Jp();
            tabloNotu.Font = new Font(ua.vw.bK(), 8.5f);
            tabloNotu.ForeColor = Color.FromArgb(28, 86, 148);
            tabloNotu.Location = new Point(8, 4);
            tabloNotu.Name = ua.vw.JQ();
            tabloNotu.Size = new Size(628, 20);
            tabloNotu.TabIndex = 1;

            yerlesimSayfasi.Controls.Add(yerlesimDuzeni);
            yerlesimSayfasi.Text = ua.vw.Jq();
            yerlesimSayfasi.BackColor = Color.White;
            yerlesimSayfasi.Padding = new Padding(2);
            yerlesimSayfasi.Location = new Point(4, 28);
            yerlesimSayfasi.Name = ua.vw.JR();
            yerlesimSayfasi.Size = new Size(648, 760);
            yerlesimSayfasi.TabIndex = 1;

            yerlesimDuzeni.Controls.Add(yerlesimAkisi1, 0, 0);
            yerlesimDuzeni.Controls.Add(yerlesimAkisi2, 1, 0);
            yerlesimDuzeni.Dock = DockStyle.Fill;
            yerlesimDuzeni.ColumnCount = 2;
            yerlesimDuzeni.RowCount = 2;
            yerlesimDuzeni.BackColor = Color.White;
            yerlesimDuzeni.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            yerlesimDuzeni.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            yerlesimDuzeni.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            // The second row is 0 px and has no control in it, so the first row gets the full 756
            // px. gorunumDuzeni uses the same arrangement.
            yerlesimDuzeni.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            yerlesimDuzeni.Location = new Point(2, 2);
            yerlesimDuzeni.Name = ua.vw.Jr();
            yerlesimDuzeni.Size = new Size(644, 756);
            yerlesimDuzeni.TabIndex = 0;

            // Display order in this flow follows the Add order, not the numbers in the names.
            // Satir9 and Satir10 are shown right after Secenek1 and before Satir5–Satir8. Satir27
            // and Satir28 come last.
            yerlesimAkisi1.Controls.Add(yerlesimEtiketi1);
            yerlesimAkisi1.Controls.Add(ayarSatiri1);
            yerlesimAkisi1.Controls.Add(ayarSatiri2);
            yerlesimAkisi1.Controls.Add(ayarSatiri3);
            yerlesimAkisi1.Controls.Add(ayarSatiri4);
            yerlesimAkisi1.Controls.Add(yerlesimSecenegi1);
            yerlesimAkisi1.Controls.Add(ayarSatiri9);
            yerlesimAkisi1.Controls.Add(ayarSatiri10);
            yerlesimAkisi1.Controls.Add(ayarSatiri5);
            yerlesimAkisi1.Controls.Add(ayarSatiri6);
            yerlesimAkisi1.Controls.Add(ayarSatiri7);
            yerlesimAkisi1.Controls.Add(ayarSatiri8);
            yerlesimAkisi1.Controls.Add(yerlesimSecenegi2);
            yerlesimAkisi1.Controls.Add(ayarSatiri11);
            yerlesimAkisi1.Controls.Add(hucreKipiSatiri);
            yerlesimAkisi1.Controls.Add(yerlesimSecenegi3);
            yerlesimAkisi1.Controls.Add(ayarSatiri12);
            yerlesimAkisi1.Controls.Add(yerlesimSecenegi4);
            yerlesimAkisi1.Controls.Add(ayarSatiri13);
            yerlesimAkisi1.Controls.Add(ayarSatiri14);
            yerlesimAkisi1.Controls.Add(yerlesimEtiketi2);
            yerlesimAkisi1.Controls.Add(yerlesimEtiketi3);
            yerlesimAkisi1.Controls.Add(ayarSatiri15);
            yerlesimAkisi1.Controls.Add(ayarSatiri16);
            yerlesimAkisi1.Controls.Add(ayarSatiri17);
            yerlesimAkisi1.Controls.Add(ayarSatiri18);
            yerlesimAkisi1.Controls.Add(ayarSatiri19);
            yerlesimAkisi1.Controls.Add(yerlesimEtiketi4);
            yerlesimAkisi1.Controls.Add(secimSatiri1);
            yerlesimAkisi1.Controls.Add(secimSatiri2);
            yerlesimAkisi1.Controls.Add(yerlesimEtiketi5);
            yerlesimAkisi1.Controls.Add(ayarSatiri20);
            yerlesimAkisi1.Controls.Add(ayarSatiri21);
            yerlesimAkisi1.Controls.Add(ayarSatiri22);
            yerlesimAkisi1.Controls.Add(ayarSatiri23);
            yerlesimAkisi1.Controls.Add(ayarSatiri24);
            yerlesimAkisi1.Controls.Add(ayarSatiri25);
            yerlesimAkisi1.Dock = DockStyle.Fill;
            yerlesimAkisi1.FlowDirection = FlowDirection.TopDown;
            yerlesimAkisi1.WrapContents = false;
            yerlesimAkisi1.AutoScroll = true;
            yerlesimAkisi1.BackColor = Color.White;
            yerlesimAkisi1.Padding = new Padding(8, 6, 8, 6);
            yerlesimAkisi1.Location = new Point(0, 0);
            yerlesimAkisi1.Name = ua.vw.JS();
            yerlesimAkisi1.Size = new Size(320, 560);
            yerlesimAkisi1.TabIndex = 0;

            yerlesimEtiketi1.AutoSize = true;
            yerlesimEtiketi1.Text = ua.vw.Js();
            yerlesimEtiketi1.Font = new Font(ua.vw.bK(), 10f);
            yerlesimEtiketi1.ForeColor = Color.FromArgb(28, 86, 148);
            yerlesimEtiketi1.Margin = new Padding(0, 8, 0, 4);
            yerlesimEtiketi1.Location = new Point(0, 0);
            yerlesimEtiketi1.Name = ua.vw.JT();
            yerlesimEtiketi1.Size = new Size(200, 19);
            yerlesimEtiketi1.TabIndex = 0;

            ayarSatiri1.Controls.Add(ayarAdi1);
            ayarSatiri1.Controls.Add(ayar1);
            ayarSatiri1.Controls.Add(ayarBirimi1);
            ayarSatiri1.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri1.Location = new Point(8, 0);
            ayarSatiri1.Name = ua.vw.Jt();
            ayarSatiri1.Size = new Size(300, 27);
            ayarSatiri1.TabIndex = 1;

            ayarAdi1.Text = ua.vw.JU();
            ayarAdi1.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi1.Location = new Point(0, 6);
            ayarAdi1.Name = ua.vw.Ju();
            ayarAdi1.Size = new Size(138, 23);
            ayarAdi1.TabIndex = 0;

            ayar1.DecimalPlaces = 2;
            // Range -200 to 200 in steps of 0.5. From the starting value -3 the up arrow gives
            // -2.5, and the down arrow gives -3.5.
            ayar1.Minimum = -200m;
            ayar1.Maximum = 200m;
            ayar1.Increment = 0.5m;
            ayar1.Font = new Font(ua.vw.K(), 9f);
            ayar1.Margin = new Padding(0, 2, 0, 2);
            ayar1.Value = -3m;
            ayar1.Location = new Point(142, 2);
            ayar1.Name = ua.vw.JV();
            ayar1.Size = new Size(78, 23);
            ayar1.TabIndex = 1;
            // The handler is subscribed only after Value is set to -3, so assigning the starting
            // value does not call TemelGirdisiDegisti; every later change does. All inputs
            // in the upper part of this flow route to that one handler.
            ayar1.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi1.Text = ua.vw.EN();
            ayarBirimi1.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi1.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi1.Location = new Point(224, 6);
            ayarBirimi1.Name = ua.vw.Jv();
            ayarBirimi1.Size = new Size(40, 23);
            ayarBirimi1.TabIndex = 2;

            ayarSatiri2.Controls.Add(ayarAdi2);
            ayarSatiri2.Controls.Add(ayar2);
            ayarSatiri2.Controls.Add(ayarBirimi2);
            ayarSatiri2.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri2.Location = new Point(8, 0);
            ayarSatiri2.Name = ua.vw.JW();
            ayarSatiri2.Size = new Size(300, 27);
            ayarSatiri2.TabIndex = 2;

            ayarAdi2.Text = ua.vw.Jw();
            ayarAdi2.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi2.Location = new Point(0, 6);
            ayarAdi2.Name = ua.vw.JX();
            ayarAdi2.Size = new Size(138, 23);
            ayarAdi2.TabIndex = 0;

            ayar2.DecimalPlaces = 2;
            ayar2.Minimum = 0m;
            ayar2.Maximum = 100m;
            ayar2.Increment = 0.5m;
            ayar2.Font = new Font(ua.vw.K(), 9f);
            ayar2.Margin = new Padding(0, 2, 0, 2);
            ayar2.Value = 0m;
            ayar2.Location = new Point(142, 2);
            ayar2.Name = ua.vw.Jx();
            ayar2.Size = new Size(78, 23);
            ayar2.TabIndex = 1;
            ayar2.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi2.Text = ua.vw.EN();
            ayarBirimi2.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi2.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi2.Location = new Point(224, 6);
            ayarBirimi2.Name = ua.vw.JY();
            ayarBirimi2.Size = new Size(40, 23);
            ayarBirimi2.TabIndex = 2;

            ayarSatiri3.Controls.Add(ayarAdi3);
            ayarSatiri3.Controls.Add(ayar3);
            ayarSatiri3.Controls.Add(ayarBirimi3);
            ayarSatiri3.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri3.Location = new Point(8, 0);
            ayarSatiri3.Name = ua.vw.Jy();
            ayarSatiri3.Size = new Size(300, 27);
            ayarSatiri3.TabIndex = 3;

            ayarAdi3.Text = ua.vw.JZ();
            ayarAdi3.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi3.Location = new Point(0, 6);
            ayarAdi3.Name = ua.vw.Jz();
            ayarAdi3.Size = new Size(138, 23);
            ayarAdi3.TabIndex = 0;

            // This control is disabled and has no ValueChanged handler. The user sees its value
            // but cannot edit it, and changes made by code do not call TemelGirdisiDegisti.
            ayar3.Enabled = false;
            ayar3.DecimalPlaces = 2;
            ayar3.Minimum = -200m;
            ayar3.Maximum = 200m;
            ayar3.Increment = 0.5m;
            ayar3.Font = new Font(ua.vw.K(), 9f);
            ayar3.Margin = new Padding(0, 2, 0, 2);
            ayar3.Value = 0m;
            ayar3.Location = new Point(142, 2);
            ayar3.Name = ua.vw.jA();
            ayar3.Size = new Size(78, 23);
            ayar3.TabIndex = 1;

            ayarBirimi3.Text = ua.vw.EN();
            ayarBirimi3.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi3.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi3.Location = new Point(224, 6);
            ayarBirimi3.Name = ua.vw.ja();
            ayarBirimi3.Size = new Size(40, 23);
            ayarBirimi3.TabIndex = 2;

            ayarSatiri4.Controls.Add(ayarAdi4);
            ayarSatiri4.Controls.Add(ayar4);
            ayarSatiri4.Controls.Add(ayarBirimi4);
            ayarSatiri4.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri4.Location = new Point(8, 0);
            ayarSatiri4.Name = ua.vw.jB();
            ayarSatiri4.Size = new Size(300, 27);
            ayarSatiri4.TabIndex = 4;

            ayarAdi4.Text = ua.vw.jb();
            ayarAdi4.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi4.Location = new Point(0, 6);
            ayarAdi4.Name = ua.vw.jC();
            ayarAdi4.Size = new Size(138, 23);
            ayarAdi4.TabIndex = 0;

            ayar4.DecimalPlaces = 2;
            // Minimum 0.1 is above the default Value of 0. That is harmless only because this
            // control is in init mode, and Value becomes 0.8 before EndInit, so nothing is
            // clamped. From 0.8 the up arrow gives 0.85.
            ayar4.Minimum = 0.1m;
            ayar4.Maximum = 5m;
            ayar4.Increment = 0.05m;
            ayar4.Font = new Font(ua.vw.K(), 9f);
            ayar4.Margin = new Padding(0, 2, 0, 2);
            ayar4.Value = 0.8m;
            ayar4.Location = new Point(142, 2);
            ayar4.Name = ua.vw.jc();
            ayar4.Size = new Size(78, 23);
            ayar4.TabIndex = 1;
            ayar4.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi4.Text = ua.vw.EN();
            ayarBirimi4.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi4.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi4.Location = new Point(224, 6);
            ayarBirimi4.Name = ua.vw.jD();
            ayarBirimi4.Size = new Size(40, 23);
            ayarBirimi4.TabIndex = 2;

            // This box starts unchecked, and every toggle calls TemelGirdisiDegisti.
            yerlesimSecenegi1.Text = ua.vw.jd();
            yerlesimSecenegi1.AutoSize = true;
            yerlesimSecenegi1.Location = new Point(8, 0);
            yerlesimSecenegi1.Name = ua.vw.jE();
            yerlesimSecenegi1.Size = new Size(150, 19);
            yerlesimSecenegi1.TabIndex = 5;
            yerlesimSecenegi1.CheckedChanged += TemelGirdisiDegisti;

            ayarSatiri5.Controls.Add(ayarAdi5);
            ayarSatiri5.Controls.Add(ayar5);
            ayarSatiri5.Controls.Add(ayarBirimi5);
            ayarSatiri5.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri5.Location = new Point(8, 0);
            ayarSatiri5.Name = ua.vw.je();
            ayarSatiri5.Size = new Size(300, 27);
            ayarSatiri5.TabIndex = 20;

            ayarAdi5.Text = ua.vw.jF();
            ayarAdi5.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi5.Location = new Point(0, 6);
            ayarAdi5.Name = ua.vw.jf();
            ayarAdi5.Size = new Size(138, 23);
            ayarAdi5.TabIndex = 0;

            // This control is not in the BeginInit list, so each property takes effect at once.
            // The default Value of 0 already lies inside 0–5, so no Value is needed here. A
            // non-zero starting value added later must come after Minimum and Maximum. The same
            // applies to Satir6, Satir7 and Satir8.
            ayar5.DecimalPlaces = 2;
            ayar5.Minimum = 0m;
            ayar5.Maximum = 5m;
            ayar5.Increment = 0.05m;
            ayar5.Font = new Font(ua.vw.K(), 9f);
            ayar5.Margin = new Padding(0, 2, 0, 2);
            ayar5.Location = new Point(142, 2);
            ayar5.Name = ua.vw.jG();
            ayar5.Size = new Size(78, 23);
            ayar5.TabIndex = 1;
            ayar5.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi5.Text = ua.vw.EN();
            ayarBirimi5.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi5.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi5.Location = new Point(224, 6);
            ayarBirimi5.Name = ua.vw.jg();
            ayarBirimi5.Size = new Size(40, 23);
            ayarBirimi5.TabIndex = 2;

            ayarSatiri6.Controls.Add(ayarAdi6);
            ayarSatiri6.Controls.Add(ayar6);
            ayarSatiri6.Controls.Add(ayarBirimi6);
            ayarSatiri6.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri6.Location = new Point(8, 0);
            ayarSatiri6.Name = ua.vw.jH();
            ayarSatiri6.Size = new Size(300, 27);
            ayarSatiri6.TabIndex = 21;

            ayarAdi6.Text = ua.vw.jh();
            ayarAdi6.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi6.Location = new Point(0, 6);
            ayarAdi6.Name = ua.vw.jI();
            ayarAdi6.Size = new Size(138, 23);
            ayarAdi6.TabIndex = 0;

            ayar6.DecimalPlaces = 2;
            ayar6.Minimum = 0m;
            ayar6.Maximum = 5m;
            ayar6.Increment = 0.05m;
            ayar6.Font = new Font(ua.vw.K(), 9f);
            ayar6.Margin = new Padding(0, 2, 0, 2);
            ayar6.Location = new Point(142, 2);
            ayar6.Name = ua.vw.ji();
            ayar6.Size = new Size(78, 23);
            ayar6.TabIndex = 1;
            ayar6.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi6.Text = ua.vw.EN();
            ayarBirimi6.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi6.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi6.Location = new Point(224, 6);
            ayarBirimi6.Name = ua.vw.jJ();
            ayarBirimi6.Size = new Size(40, 23);
            ayarBirimi6.TabIndex = 2;

            ayarSatiri7.Controls.Add(ayarAdi7);
            ayarSatiri7.Controls.Add(ayar7);
            ayarSatiri7.Controls.Add(ayarBirimi7);
            ayarSatiri7.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri7.Location = new Point(8, 0);
            ayarSatiri7.Name = ua.vw.jj();
            ayarSatiri7.Size = new Size(300, 27);
            ayarSatiri7.TabIndex = 22;

            ayarAdi7.Text = ua.vw.jK();
            ayarAdi7.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi7.Location = new Point(0, 6);
            ayarAdi7.Name = ua.vw.jk();
            ayarAdi7.Size = new Size(138, 23);
            ayarAdi7.TabIndex = 0;

            ayar7.DecimalPlaces = 2;
            ayar7.Minimum = 0m;
            ayar7.Maximum = 5m;
            ayar7.Increment = 0.05m;
            ayar7.Font = new Font(ua.vw.K(), 9f);
            ayar7.Margin = new Padding(0, 2, 0, 2);
            ayar7.Location = new Point(142, 2);
            ayar7.Name = ua.vw.jL();
            ayar7.Size = new Size(78, 23);
            ayar7.TabIndex = 1;
            ayar7.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi7.Text = ua.vw.EN();
            ayarBirimi7.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi7.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi7.Location = new Point(224, 6);
            ayarBirimi7.Name = ua.vw.jl();
            ayarBirimi7.Size = new Size(40, 23);
            ayarBirimi7.TabIndex = 2;

            ayarSatiri8.Controls.Add(ayarAdi8);
            ayarSatiri8.Controls.Add(ayar8);
            ayarSatiri8.Controls.Add(ayarBirimi8);
            ayarSatiri8.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri8.Location = new Point(8, 0);
            ayarSatiri8.Name = ua.vw.jM();
            ayarSatiri8.Size = new Size(300, 27);
            ayarSatiri8.TabIndex = 23;

            ayarAdi8.Text = ua.vw.jm();
            ayarAdi8.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi8.Location = new Point(0, 6);
            ayarAdi8.Name = ua.vw.jN();
            ayarAdi8.Size = new Size(138, 23);
            ayarAdi8.TabIndex = 0;

            ayar8.DecimalPlaces = 2;
            ayar8.Minimum = 0m;
            ayar8.Maximum = 5m;
            ayar8.Increment = 0.05m;
            ayar8.Font = new Font(ua.vw.K(), 9f);
            ayar8.Margin = new Padding(0, 2, 0, 2);
            ayar8.Location = new Point(142, 2);
            ayar8.Name = ua.vw.jn();
            ayar8.Size = new Size(78, 23);
            ayar8.TabIndex = 1;
            ayar8.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi8.Text = ua.vw.EN();
            ayarBirimi8.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi8.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi8.Location = new Point(224, 6);
            ayarBirimi8.Name = ua.vw.jO();
            ayarBirimi8.Size = new Size(40, 23);
            ayarBirimi8.TabIndex = 2;

            ayarSatiri9.Controls.Add(ayarAdi9);
            ayarSatiri9.Controls.Add(ayar9);
            ayarSatiri9.Controls.Add(ayarBirimi9);
            ayarSatiri9.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri9.Location = new Point(8, 0);
            ayarSatiri9.Name = ua.vw.jo();
            ayarSatiri9.Size = new Size(300, 27);
            ayarSatiri9.TabIndex = 6;

            ayarAdi9.Text = ua.vw.jP();
            ayarAdi9.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi9.Location = new Point(0, 6);
            ayarAdi9.Name = ua.vw.jp();
            ayarAdi9.Size = new Size(138, 23);
            ayarAdi9.TabIndex = 0;

            // Range 1.5 to 8 in steps of 0.1, starting at 3. From 3 the up arrow gives 3.1. The
            // minimum above zero relies on init mode in the same way as ayar4.
            ayar9.DecimalPlaces = 2;
            ayar9.Minimum = 1.5m;
            ayar9.Maximum = 8m;
            ayar9.Increment = 0.1m;
            ayar9.Font = new Font(ua.vw.K(), 9f);
            ayar9.Margin = new Padding(0, 2, 0, 2);
            ayar9.Value = 3m;
            ayar9.Location = new Point(142, 2);
            ayar9.Name = ua.vw.jQ();
            ayar9.Size = new Size(78, 23);
            ayar9.TabIndex = 1;
            ayar9.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi9.Text = ua.vw.EN();
            ayarBirimi9.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi9.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi9.Location = new Point(224, 6);
            ayarBirimi9.Name = ua.vw.jq();
            ayarBirimi9.Size = new Size(40, 23);
            ayarBirimi9.TabIndex = 2;

            ayarSatiri10.Controls.Add(ayarAdi10);
            ayarSatiri10.Controls.Add(ayar10);
            ayarSatiri10.Controls.Add(ayarBirimi10);
            ayarSatiri10.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri10.Location = new Point(8, 0);
            ayarSatiri10.Name = ua.vw.jR();
            ayarSatiri10.Size = new Size(300, 27);
            ayarSatiri10.TabIndex = 7;

            ayarAdi10.Text = ua.vw.jr();
            ayarAdi10.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi10.Location = new Point(0, 6);
            ayarAdi10.Name = ua.vw.jS();
            ayarAdi10.Size = new Size(138, 23);
            ayarAdi10.TabIndex = 0;

            // DecimalPlaces 0 with Increment 1 makes this a whole-number input from 1 to 6.
            ayar10.DecimalPlaces = 0;
            ayar10.Minimum = 1m;
            ayar10.Maximum = 6m;
            ayar10.Increment = 1m;
            ayar10.Font = new Font(ua.vw.K(), 9f);
            ayar10.Margin = new Padding(0, 2, 0, 2);
            ayar10.Value = 1m;
            ayar10.Location = new Point(142, 2);
            ayar10.Name = ua.vw.js();
            ayar10.Size = new Size(78, 23);
            ayar10.TabIndex = 1;
            ayar10.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi10.Text = ua.vw.BI();
            ayarBirimi10.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi10.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi10.Location = new Point(224, 6);
            ayarBirimi10.Name = ua.vw.jT();
            ayarBirimi10.Size = new Size(40, 23);
            ayarBirimi10.TabIndex = 2;

            yerlesimSecenegi2.Text = ua.vw.jt();
            yerlesimSecenegi2.AutoSize = true;
            yerlesimSecenegi2.Location = new Point(8, 0);
            yerlesimSecenegi2.Name = ua.vw.jU();
            yerlesimSecenegi2.Size = new Size(150, 19);
            yerlesimSecenegi2.TabIndex = 8;
            yerlesimSecenegi2.CheckedChanged += TemelGirdisiDegisti;

            ayarSatiri11.Controls.Add(ayarAdi11);
            ayarSatiri11.Controls.Add(ayar11);
            ayarSatiri11.Controls.Add(ayarBirimi11);
            ayarSatiri11.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri11.Location = new Point(8, 0);
            ayarSatiri11.Name = ua.vw.ju();
            ayarSatiri11.Size = new Size(300, 27);
            ayarSatiri11.TabIndex = 9;

            ayarAdi11.Text = ua.vw.jV();
            ayarAdi11.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi11.Location = new Point(0, 6);
            ayarAdi11.Name = ua.vw.jv();
            ayarAdi11.Size = new Size(138, 23);
            ayarAdi11.TabIndex = 0;

            // Range 0.1 to 3 in steps of 0.05, starting at 0.5. From 0.5 the up arrow gives 0.55.
            ayar11.DecimalPlaces = 2;
            ayar11.Minimum = 0.1m;
            ayar11.Maximum = 3m;
            ayar11.Increment = 0.05m;
            ayar11.Font = new Font(ua.vw.K(), 9f);
            ayar11.Margin = new Padding(0, 2, 0, 2);
            ayar11.Value = 0.5m;
            ayar11.Location = new Point(142, 2);
            ayar11.Name = ua.vw.jW();
            ayar11.Size = new Size(78, 23);
            ayar11.TabIndex = 1;
            ayar11.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi11.Text = ua.vw.EN();
            ayarBirimi11.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi11.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi11.Location = new Point(224, 6);
            ayarBirimi11.Name = ua.vw.jw();
            ayarBirimi11.Size = new Size(40, 23);
            ayarBirimi11.TabIndex = 2;

            hucreKipiSatiri.Controls.Add(hucreKipiAdi);
            hucreKipiSatiri.Controls.Add(hucreKipi);
            hucreKipiSatiri.Controls.Add(hucreKipiBirimi);
            hucreKipiSatiri.Margin = new Padding(0, 1, 0, 1);
            hucreKipiSatiri.Location = new Point(8, 0);
            hucreKipiSatiri.Name = ua.vw.jX();
            hucreKipiSatiri.Size = new Size(300, 27);
            hucreKipiSatiri.TabIndex = 10;

            hucreKipiAdi.Text = ua.vw.jx();
            hucreKipiAdi.Font = new Font(ua.vw.K(), 8.5f);
            hucreKipiAdi.Location = new Point(0, 6);
            hucreKipiAdi.Name = ua.vw.jY();
            hucreKipiAdi.Size = new Size(138, 23);
            hucreKipiAdi.TabIndex = 0;

            // DropDownList allows only the listed items and no free text, so the selection is
            // always one of the two entries, at index 0 or 1.
            hucreKipi.DropDownStyle = ComboBoxStyle.DropDownList;
            hucreKipi.Items.AddRange(new object[] { ua.vw.jy(), ua.vw.jZ() });
            // SelectedIndex is set after AddRange because on an empty list index 0 would throw
            // ArgumentOutOfRangeException. It is also set before the handler is subscribed, so
            // this starting choice does not call TemelGirdisiDegisti.
            hucreKipi.SelectedIndex = 0;
            hucreKipi.Location = new Point(142, 2);
            hucreKipi.Name = ua.vw.jz();
            hucreKipi.Size = new Size(200, 23);
            hucreKipi.TabIndex = 1;
            hucreKipi.SelectedIndexChanged += TemelGirdisiDegisti;

            hucreKipiBirimi.Text = ua.vw.BI();
            hucreKipiBirimi.Font = new Font(ua.vw.K(), 8f);
            hucreKipiBirimi.ForeColor = Color.FromArgb(118, 126, 136);
            hucreKipiBirimi.Location = new Point(346, 6);
            hucreKipiBirimi.Name = ua.vw.KA();
            hucreKipiBirimi.Size = new Size(40, 23);
            hucreKipiBirimi.TabIndex = 2;

            yerlesimSecenegi3.Text = ua.vw.Ka();
            yerlesimSecenegi3.AutoSize = true;
            yerlesimSecenegi3.Location = new Point(8, 0);
            yerlesimSecenegi3.Name = ua.vw.KB();
            yerlesimSecenegi3.Size = new Size(150, 19);
            yerlesimSecenegi3.TabIndex = 11;
            yerlesimSecenegi3.CheckedChanged += TemelGirdisiDegisti;

            ayarSatiri12.Controls.Add(ayarAdi12);
            ayarSatiri12.Controls.Add(ayar12);
            ayarSatiri12.Controls.Add(ayarBirimi12);
            ayarSatiri12.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri12.Location = new Point(8, 0);
            ayarSatiri12.Name = ua.vw.Kb();
            ayarSatiri12.Size = new Size(300, 27);
            ayarSatiri12.TabIndex = 12;

            ayarAdi12.Text = ua.vw.KC();
            ayarAdi12.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi12.Location = new Point(0, 6);
            ayarAdi12.Name = ua.vw.Kc();
            ayarAdi12.Size = new Size(138, 23);
            ayarAdi12.TabIndex = 0;

            // Whole numbers from 5 to 500 in steps of 5, starting at 20. From 20 the up arrow
            // gives 25.
            ayar12.DecimalPlaces = 0;
            ayar12.Minimum = 5m;
            ayar12.Maximum = 500m;
            ayar12.Increment = 5m;
            ayar12.Font = new Font(ua.vw.K(), 9f);
            ayar12.Margin = new Padding(0, 2, 0, 2);
            ayar12.Value = 20m;
            ayar12.Location = new Point(142, 2);
            ayar12.Name = ua.vw.KD();
            ayar12.Size = new Size(78, 23);
            ayar12.TabIndex = 1;
            ayar12.ValueChanged += TemelGirdisiDegisti;

            ayarBirimi12.Text = ua.vw.Kd();
            ayarBirimi12.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi12.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi12.Location = new Point(224, 6);
            ayarBirimi12.Name = ua.vw.KE();
            ayarBirimi12.Size = new Size(40, 23);
            ayarBirimi12.TabIndex = 2;

            yerlesimSecenegi4.Text = ua.vw.Ke();
            yerlesimSecenegi4.AutoSize = true;
            yerlesimSecenegi4.Location = new Point(8, 0);
            yerlesimSecenegi4.Name = ua.vw.KF();
            yerlesimSecenegi4.CheckedChanged += TemelGirdisiDegisti;
            yerlesimSecenegi4.Size = new Size(150, 19);
            yerlesimSecenegi4.TabIndex = 13;

            ayarSatiri13.Controls.Add(ayarAdi13);
            ayarSatiri13.Controls.Add(ayar13);
            ayarSatiri13.Controls.Add(ayarBirimi13);
            ayarSatiri13.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri13.Location = new Point(8, 0);
            ayarSatiri13.Name = ua.vw.Kf();
            ayarSatiri13.Size = new Size(300, 27);
            ayarSatiri13.TabIndex = 14;

            ayarAdi13.Text = ua.vw.KG();
            ayarAdi13.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi13.Location = new Point(0, 6);
            ayarAdi13.Name = ua.vw.Kg();
            ayarAdi13.Size = new Size(138, 23);
            ayarAdi13.TabIndex = 0;

            // Whole numbers from 1 to 10, starting at 2.
            ayar13.DecimalPlaces = 0;
            ayar13.Minimum = 1m;
            ayar13.Maximum = 10m;
            ayar13.Increment = 1m;
            ayar13.Font = new Font(ua.vw.K(), 9f);
            ayar13.Margin = new Padding(0, 2, 0, 2);
            ayar13.Value = 2m;
            ayar13.Location = new Point(142, 2);
            ayar13.Name = ua.vw.KH();
            ayar13.ValueChanged += TemelGirdisiDegisti;
            ayar13.Size = new Size(78, 23);
            ayar13.TabIndex = 1;

            ayarBirimi13.Text = ua.vw.Kh();
            ayarBirimi13.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi13.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi13.Location = new Point(224, 6);
            ayarBirimi13.Name = ua.vw.KI();
            ayarBirimi13.Size = new Size(40, 23);
            ayarBirimi13.TabIndex = 2;

            ayarSatiri14.Controls.Add(ayarAdi14);
            ayarSatiri14.Controls.Add(ayar14);
            ayarSatiri14.Controls.Add(ayarBirimi14);
            ayarSatiri14.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri14.Location = new Point(8, 0);
            ayarSatiri14.Name = ua.vw.Ki();
            ayarSatiri14.Size = new Size(300, 27);
            ayarSatiri14.TabIndex = 15;

            ayarAdi14.Text = ua.vw.KJ();
            ayarAdi14.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi14.Location = new Point(0, 6);
            ayarAdi14.Name = ua.vw.Kj();
            ayarAdi14.Size = new Size(138, 23);
            ayarAdi14.TabIndex = 0;

            // Whole numbers from 5 to 800 in steps of 5, starting at 40.
            ayar14.DecimalPlaces = 0;
            ayar14.Minimum = 5m;
            ayar14.Maximum = 800m;
            ayar14.Increment = 5m;
            ayar14.Font = new Font(ua.vw.K(), 9f);
            ayar14.Margin = new Padding(0, 2, 0, 2);
            ayar14.Value = 40m;
            ayar14.Location = new Point(142, 2);
            ayar14.Name = ua.vw.KK();
            ayar14.ValueChanged += TemelGirdisiDegisti;
            ayar14.Size = new Size(78, 23);
            ayar14.TabIndex = 1;

            ayarBirimi14.Text = ua.vw.Kd();
            ayarBirimi14.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi14.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi14.Location = new Point(224, 6);
            ayarBirimi14.Name = ua.vw.Kk();
            ayarBirimi14.Size = new Size(40, 23);
            ayarBirimi14.TabIndex = 2;

            yerlesimEtiketi2.AutoSize = true;
            yerlesimEtiketi2.Text = ua.vw.KL();
            yerlesimEtiketi2.Font = new Font(ua.vw.bK(), 10f);
            yerlesimEtiketi2.ForeColor = Color.FromArgb(28, 86, 148);
            yerlesimEtiketi2.Margin = new Padding(0, 8, 0, 4);
            yerlesimEtiketi2.Location = new Point(0, 0);
            yerlesimEtiketi2.Name = ua.vw.Kl();
            yerlesimEtiketi2.Size = new Size(200, 19);
            yerlesimEtiketi2.TabIndex = 16;

            yerlesimEtiketi3.AutoSize = false;
            yerlesimEtiketi3.Text = ua.vw.KM();
            yerlesimEtiketi3.Font = new Font(ua.vw.K(), 7.75f);
            yerlesimEtiketi3.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi3.Margin = new Padding(0, 4, 0, 6);
            yerlesimEtiketi3.Location = new Point(8, 0);
            yerlesimEtiketi3.Name = ua.vw.Km();
            yerlesimEtiketi3.Size = new Size(298, 52);
            yerlesimEtiketi3.TabIndex = 17;

            ayarSatiri15.Controls.Add(ayarAdi15);
            ayarSatiri15.Controls.Add(ayar15);
            ayarSatiri15.Controls.Add(ayarBirimi15);
            ayarSatiri15.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri15.Location = new Point(8, 0);
            ayarSatiri15.Name = ua.vw.KN();
            ayarSatiri15.Size = new Size(300, 27);
            ayarSatiri15.TabIndex = 18;

            ayarAdi15.Text = ua.vw.Kn();
            ayarAdi15.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi15.Location = new Point(0, 6);
            ayarAdi15.Name = ua.vw.KO();
            ayarAdi15.Size = new Size(138, 23);
            ayarAdi15.TabIndex = 0;

            // Range 0.5 to 100 in steps of 0.5, starting at 12.
            ayar15.DecimalPlaces = 2;
            ayar15.Minimum = 0.5m;
            ayar15.Maximum = 100m;
            ayar15.Increment = 0.5m;
            ayar15.Font = new Font(ua.vw.K(), 9f);
            ayar15.Margin = new Padding(0, 2, 0, 2);
            ayar15.Value = 12m;
            ayar15.Location = new Point(142, 2);
            ayar15.Name = ua.vw.Ko();
            ayar15.Size = new Size(78, 23);
            ayar15.TabIndex = 1;
            // From this row onward, the inputs in this flow and in the right-hand column route to
            // KuralKutusuDegisti instead of TemelGirdisiDegisti.
            ayar15.ValueChanged += KuralKutusuDegisti;

            ayarBirimi15.Text = ua.vw.EN();
            ayarBirimi15.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi15.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi15.Location = new Point(224, 6);
            ayarBirimi15.Name = ua.vw.KP();
            ayarBirimi15.Size = new Size(40, 23);
            ayarBirimi15.TabIndex = 2;

            ayarSatiri16.Controls.Add(ayarAdi16);
            ayarSatiri16.Controls.Add(ayar16);
            ayarSatiri16.Controls.Add(ayarBirimi16);
            ayarSatiri16.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri16.Location = new Point(8, 0);
            ayarSatiri16.Name = ua.vw.Kp();
            ayarSatiri16.Size = new Size(300, 27);
            ayarSatiri16.TabIndex = 19;

            ayarAdi16.Text = ua.vw.KQ();
            ayarAdi16.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi16.Location = new Point(0, 6);
            ayarAdi16.Name = ua.vw.Kq();
            ayarAdi16.Size = new Size(138, 23);
            ayarAdi16.TabIndex = 0;

            ayar16.DecimalPlaces = 2;
            ayar16.Minimum = 0m;
            ayar16.Maximum = 50m;
            ayar16.Increment = 0.25m;
            ayar16.Font = new Font(ua.vw.K(), 9f);
            ayar16.Margin = new Padding(0, 2, 0, 2);
            ayar16.Value = 0m;
            ayar16.Location = new Point(142, 2);
            ayar16.Name = ua.vw.KR();
            ayar16.Size = new Size(78, 23);
            ayar16.TabIndex = 1;
            ayar16.ValueChanged += KuralKutusuDegisti;

            ayarBirimi16.Text = ua.vw.EN();
            ayarBirimi16.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi16.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi16.Location = new Point(224, 6);
            ayarBirimi16.Name = ua.vw.Kr();
            ayarBirimi16.Size = new Size(40, 23);
            ayarBirimi16.TabIndex = 2;

            ayarSatiri17.Controls.Add(ayarAdi17);
            ayarSatiri17.Controls.Add(ayar17);
            ayarSatiri17.Controls.Add(ayarBirimi17);
            ayarSatiri17.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri17.Location = new Point(8, 0);
            ayarSatiri17.Name = ua.vw.KS();
            ayarSatiri17.Size = new Size(300, 27);
            ayarSatiri17.TabIndex = 20;

            ayarAdi17.Text = ua.vw.Ks();
            ayarAdi17.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi17.Location = new Point(0, 6);
            ayarAdi17.Name = ua.vw.KT();
            ayarAdi17.Size = new Size(138, 23);
            ayarAdi17.TabIndex = 0;

            // Like ayar3, this control is disabled with no handler, and so are
            // Satir19 and Satir20. Their starting values -3, -18 and 0 all lie inside their
            // ranges, so EndInit leaves them unchanged.
            ayar17.Enabled = false;
            ayar17.DecimalPlaces = 2;
            ayar17.Minimum = -200m;
            ayar17.Maximum = 200m;
            ayar17.Increment = 0.5m;
            ayar17.Font = new Font(ua.vw.K(), 9f);
            ayar17.Margin = new Padding(0, 2, 0, 2);
            ayar17.Value = -3m;
            ayar17.Location = new Point(142, 2);
            ayar17.Name = ua.vw.Kt();
            ayar17.Size = new Size(78, 23);
            ayar17.TabIndex = 1;

            ayarBirimi17.Text = ua.vw.EN();
            ayarBirimi17.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi17.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi17.Location = new Point(224, 6);
            ayarBirimi17.Name = ua.vw.KU();
            ayarBirimi17.Size = new Size(40, 23);
            ayarBirimi17.TabIndex = 2;

            ayarSatiri18.Controls.Add(ayarAdi18);
            ayarSatiri18.Controls.Add(ayar18);
            ayarSatiri18.Controls.Add(ayarBirimi18);
            ayarSatiri18.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri18.Location = new Point(8, 0);
            ayarSatiri18.Name = ua.vw.Ku();
            ayarSatiri18.Size = new Size(300, 27);
            ayarSatiri18.TabIndex = 21;

            ayarAdi18.Text = ua.vw.KV();
            ayarAdi18.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi18.Location = new Point(0, 6);
            ayarAdi18.Name = ua.vw.Kv();
            ayarAdi18.Size = new Size(138, 23);
            ayarAdi18.TabIndex = 0;

            ayar18.Enabled = false;
            ayar18.DecimalPlaces = 2;
            ayar18.Minimum = -200m;
            ayar18.Maximum = 200m;
            ayar18.Increment = 0.5m;
            ayar18.Font = new Font(ua.vw.K(), 9f);
            ayar18.Margin = new Padding(0, 2, 0, 2);
            ayar18.Value = -18m;
            ayar18.Location = new Point(142, 2);
            ayar18.Name = ua.vw.KW();
            ayar18.Size = new Size(78, 23);
            ayar18.TabIndex = 1;

            ayarBirimi18.Text = ua.vw.EN();
            ayarBirimi18.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi18.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi18.Location = new Point(224, 6);
            ayarBirimi18.Name = ua.vw.Kw();
            ayarBirimi18.Size = new Size(40, 23);
            ayarBirimi18.TabIndex = 2;

            ayarSatiri19.Controls.Add(ayarAdi19);
            ayarSatiri19.Controls.Add(ayar19);
            ayarSatiri19.Controls.Add(ayarBirimi19);
            ayarSatiri19.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri19.Location = new Point(8, 0);
            ayarSatiri19.Name = ua.vw.KX();
            ayarSatiri19.Size = new Size(300, 27);
            ayarSatiri19.TabIndex = 22;

            ayarAdi19.Text = ua.vw.Kx();
            ayarAdi19.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi19.Location = new Point(0, 6);
            ayarAdi19.Name = ua.vw.KY();
            ayarAdi19.Size = new Size(138, 23);
            ayarAdi19.TabIndex = 0;

            // Range 0 to 250, and unlike Satir18 and Satir19 it cannot go below zero.
            ayar19.Enabled = false;
            ayar19.DecimalPlaces = 2;
            ayar19.Minimum = 0m;
            ayar19.Maximum = 250m;
            ayar19.Increment = 0.5m;
            ayar19.Font = new Font(ua.vw.K(), 9f);
            ayar19.Margin = new Padding(0, 2, 0, 2);
            ayar19.Value = 0m;
            ayar19.Location = new Point(142, 2);
            ayar19.Name = ua.vw.Ky();
            ayar19.Size = new Size(78, 23);
            ayar19.TabIndex = 1;

            ayarBirimi19.Text = ua.vw.EN();
            ayarBirimi19.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi19.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi19.Location = new Point(224, 6);
            ayarBirimi19.Name = ua.vw.KZ();
            ayarBirimi19.Size = new Size(40, 23);
            ayarBirimi19.TabIndex = 2;

            yerlesimEtiketi4.AutoSize = false;
            yerlesimEtiketi4.Text = ua.vw.Kz();
            yerlesimEtiketi4.Font = new Font(ua.vw.K(), 7.75f);
            yerlesimEtiketi4.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi4.Margin = new Padding(0, 4, 0, 6);
            yerlesimEtiketi4.Location = new Point(8, 0);
            yerlesimEtiketi4.Name = ua.vw.kA();
            yerlesimEtiketi4.Size = new Size(298, 52);
            yerlesimEtiketi4.TabIndex = 23;

            secimSatiri1.Controls.Add(secimAdi1);
            secimSatiri1.Controls.Add(secim1);
            secimSatiri1.Controls.Add(secimBirimi1);
            secimSatiri1.Margin = new Padding(0, 1, 0, 1);
            secimSatiri1.Location = new Point(8, 0);
            secimSatiri1.Name = ua.vw.ka();
            secimSatiri1.Size = new Size(300, 27);
            secimSatiri1.TabIndex = 24;

            secimAdi1.Text = ua.vw.kB();
            secimAdi1.Font = new Font(ua.vw.K(), 8.5f);
            secimAdi1.Location = new Point(0, 6);
            secimAdi1.Name = ua.vw.kb();
            secimAdi1.Size = new Size(138, 23);
            secimAdi1.TabIndex = 0;

            // No SelectedIndex is set, so this list and secim2 start at -1 with
            // nothing shown. Code that reads them must not assume a selection exists.
            secim1.DropDownStyle = ComboBoxStyle.DropDownList;
            secim1.Items.AddRange(new object[] { ua.vw.kC(), ua.vw.kc() });
            secim1.Location = new Point(142, 2);
            secim1.Name = ua.vw.kD();
            secim1.Size = new Size(165, 23);
            secim1.TabIndex = 1;
            secim1.SelectedIndexChanged += KuralKutusuDegisti;

            secimBirimi1.Text = ua.vw.BI();
            secimBirimi1.Font = new Font(ua.vw.K(), 8f);
            secimBirimi1.ForeColor = Color.FromArgb(118, 126, 136);
            secimBirimi1.Location = new Point(311, 6);
            secimBirimi1.Name = ua.vw.kd();
            secimBirimi1.Size = new Size(40, 23);
            secimBirimi1.TabIndex = 2;

            secimSatiri2.Controls.Add(secimAdi2);
            secimSatiri2.Controls.Add(secim2);
            secimSatiri2.Controls.Add(secimBirimi2);
            secimSatiri2.Margin = new Padding(0, 1, 0, 1);
            secimSatiri2.Location = new Point(8, 0);
            secimSatiri2.Name = ua.vw.kE();
            secimSatiri2.Size = new Size(300, 27);
            secimSatiri2.TabIndex = 25;

            secimAdi2.Text = ua.vw.ke();
            secimAdi2.Font = new Font(ua.vw.K(), 8.5f);
            secimAdi2.Location = new Point(0, 6);
            secimAdi2.Name = ua.vw.kF();
            secimAdi2.Size = new Size(138, 23);
            secimAdi2.TabIndex = 0;

            secim2.DropDownStyle = ComboBoxStyle.DropDownList;
            // Five items, so a valid selection is an index from 0 to 4.
            secim2.Items.AddRange(new object[] { ua.vw.kf(), ua.vw.kG(), ua.vw.kg(), ua.vw.kH(), ua.vw.kh() });
            secim2.Location = new Point(142, 2);
            secim2.Name = ua.vw.kI();
            secim2.Size = new Size(165, 23);
            secim2.TabIndex = 1;
            secim2.SelectedIndexChanged += KuralKutusuDegisti;

            secimBirimi2.Text = ua.vw.BI();
            secimBirimi2.Font = new Font(ua.vw.K(), 8f);
            secimBirimi2.ForeColor = Color.FromArgb(118, 126, 136);
            secimBirimi2.Location = new Point(311, 6);
            secimBirimi2.Name = ua.vw.ki();
            secimBirimi2.Size = new Size(40, 23);
            secimBirimi2.TabIndex = 2;

            yerlesimEtiketi5.AutoSize = false;
            yerlesimEtiketi5.Text = ua.vw.kJ();
            yerlesimEtiketi5.Font = new Font(ua.vw.K(), 7.75f);
            yerlesimEtiketi5.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi5.Margin = new Padding(0, 4, 0, 6);
            yerlesimEtiketi5.Location = new Point(8, 0);
            yerlesimEtiketi5.Name = ua.vw.kj();
            yerlesimEtiketi5.Size = new Size(298, 52);
            yerlesimEtiketi5.TabIndex = 26;

            ayarSatiri20.Controls.Add(ayarAdi20);
            ayarSatiri20.Controls.Add(ayar20);
            ayarSatiri20.Controls.Add(ayarBirimi20);
            ayarSatiri20.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri20.Location = new Point(8, 0);
            ayarSatiri20.Name = ua.vw.kK();
            ayarSatiri20.Size = new Size(300, 27);
            ayarSatiri20.TabIndex = 27;

            ayarAdi20.Text = ua.vw.kk();
            ayarAdi20.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi20.Location = new Point(0, 6);
            ayarAdi20.Name = ua.vw.kL();
            ayarAdi20.Size = new Size(138, 23);
            ayarAdi20.TabIndex = 0;

            ayar20.DecimalPlaces = 0;
            // Whole numbers from 1 to 200, starting at 1.
            ayar20.Minimum = 1m;
            ayar20.Maximum = 200m;
            ayar20.Increment = 1m;
            ayar20.Font = new Font(ua.vw.K(), 9f);
            ayar20.Margin = new Padding(0, 2, 0, 2);
            ayar20.Value = 1m;
            ayar20.Location = new Point(142, 2);
            ayar20.Name = ua.vw.kl();
            ayar20.Size = new Size(78, 23);
            ayar20.TabIndex = 1;
            ayar20.ValueChanged += KuralKutusuDegisti;

            ayarBirimi20.Text = ua.vw.BI();
            ayarBirimi20.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi20.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi20.Location = new Point(224, 6);
            ayarBirimi20.Name = ua.vw.kM();
            ayarBirimi20.Size = new Size(40, 23);
            ayarBirimi20.TabIndex = 2;

            ayarSatiri21.Controls.Add(ayarAdi21);
            ayarSatiri21.Controls.Add(ayar21);
            ayarSatiri21.Controls.Add(ayarBirimi21);
            ayarSatiri21.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri21.Location = new Point(8, 0);
            ayarSatiri21.Name = ua.vw.km();
            ayarSatiri21.Size = new Size(300, 27);
            ayarSatiri21.TabIndex = 28;

            ayarAdi21.Text = ua.vw.kN();
            ayarAdi21.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi21.Location = new Point(0, 6);
            ayarAdi21.Name = ua.vw.kn();
            ayarAdi21.Size = new Size(138, 23);
            ayarAdi21.TabIndex = 0;

            // Range -90 to 90 in steps of 5, shown with one decimal. From 0 the up arrow gives
            // 5.0.
            ayar21.DecimalPlaces = 1;
            ayar21.Minimum = -90m;
            ayar21.Maximum = 90m;
            ayar21.Increment = 5m;
            ayar21.Font = new Font(ua.vw.K(), 9f);
            ayar21.Margin = new Padding(0, 2, 0, 2);
            ayar21.Value = 0m;
            ayar21.Location = new Point(142, 2);
            ayar21.Name = ua.vw.kO();
            ayar21.Size = new Size(78, 23);
            ayar21.TabIndex = 1;
            ayar21.ValueChanged += KuralKutusuDegisti;

            ayarBirimi21.Text = ua.vw.dO();
            ayarBirimi21.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi21.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi21.Location = new Point(224, 6);
            ayarBirimi21.Name = ua.vw.ko();
            ayarBirimi21.Size = new Size(40, 23);
            ayarBirimi21.TabIndex = 2;

            ayarSatiri22.Controls.Add(ayarAdi22);
            ayarSatiri22.Controls.Add(ayar22);
            ayarSatiri22.Controls.Add(ayarBirimi22);
            ayarSatiri22.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri22.Location = new Point(8, 0);
            ayarSatiri22.Name = ua.vw.kP();
            ayarSatiri22.Size = new Size(300, 27);
            ayarSatiri22.TabIndex = 29;

            ayarAdi22.Text = ua.vw.kp();
            ayarAdi22.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi22.Location = new Point(0, 6);
            ayarAdi22.Name = ua.vw.kQ();
            ayarAdi22.Size = new Size(138, 23);
            ayarAdi22.TabIndex = 0;

            ayar22.DecimalPlaces = 2;
            // Range -50 to 50 in steps of 0.1. From 0 the up arrow gives 0.10.
            // ayar23 has the same range and step.
            ayar22.Minimum = -50m;
            ayar22.Maximum = 50m;
            ayar22.Increment = 0.1m;
            ayar22.Font = new Font(ua.vw.K(), 9f);
            ayar22.Margin = new Padding(0, 2, 0, 2);
            ayar22.Value = 0m;
            ayar22.Location = new Point(142, 2);
            ayar22.Name = ua.vw.kq();
            ayar22.Size = new Size(78, 23);
            ayar22.TabIndex = 1;
            ayar22.ValueChanged += KuralKutusuDegisti;

            ayarBirimi22.Text = ua.vw.EN();
            ayarBirimi22.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi22.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi22.Location = new Point(224, 6);
            ayarBirimi22.Name = ua.vw.kR();
            ayarBirimi22.Size = new Size(40, 23);
            ayarBirimi22.TabIndex = 2;

            ayarSatiri23.Controls.Add(ayarAdi23);
            ayarSatiri23.Controls.Add(ayar23);
            ayarSatiri23.Controls.Add(ayarBirimi23);
            ayarSatiri23.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri23.Location = new Point(8, 0);
            ayarSatiri23.Name = ua.vw.kr();
            ayarSatiri23.Size = new Size(300, 27);
            ayarSatiri23.TabIndex = 30;

            ayarAdi23.Text = ua.vw.kS();
            ayarAdi23.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi23.Location = new Point(0, 6);
            ayarAdi23.Name = ua.vw.ks();
            ayarAdi23.Size = new Size(138, 23);
            ayarAdi23.TabIndex = 0;

            ayar23.DecimalPlaces = 2;
            ayar23.Minimum = -50m;
            ayar23.Maximum = 50m;
            ayar23.Increment = 0.1m;
            ayar23.Font = new Font(ua.vw.K(), 9f);
            ayar23.Margin = new Padding(0, 2, 0, 2);
            ayar23.Value = 0m;
            ayar23.Location = new Point(142, 2);
            ayar23.Name = ua.vw.kT();
            ayar23.Size = new Size(78, 23);
            ayar23.TabIndex = 1;
            ayar23.ValueChanged += KuralKutusuDegisti;

            ayarBirimi23.Text = ua.vw.EN();
            ayarBirimi23.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi23.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi23.Location = new Point(224, 6);
            ayarBirimi23.Name = ua.vw.kt();
            ayarBirimi23.Size = new Size(40, 23);
            ayarBirimi23.TabIndex = 2;

            // A hidden child takes no space in a FlowLayoutPanel, so this row leaves no gap until
            // it is shown. Its handler is already wired and fires even while the row is hidden.
            // ayarSatiri25 is set up the same way.
            ayarSatiri24.Visible = false;
            ayarSatiri24.Controls.Add(ayarAdi24);
            ayarSatiri24.Controls.Add(ayar24);
            ayarSatiri24.Controls.Add(ayarBirimi24);
            ayarSatiri24.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri24.Location = new Point(8, 0);
            ayarSatiri24.Name = ua.vw.kU();
            ayarSatiri24.Size = new Size(300, 27);
            ayarSatiri24.TabIndex = 31;

            ayarAdi24.Text = ua.vw.ku();
            ayarAdi24.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi24.Location = new Point(0, 6);
            ayarAdi24.Name = ua.vw.kV();
            ayarAdi24.Size = new Size(138, 23);
            ayarAdi24.TabIndex = 0;

            // Range 0 to 20 in steps of 0.05. ayar25 stops at 10 instead.
            ayar24.DecimalPlaces = 2;
            ayar24.Minimum = 0m;
            ayar24.Maximum = 20m;
            ayar24.Increment = 0.05m;
            ayar24.Font = new Font(ua.vw.K(), 9f);
            ayar24.Margin = new Padding(0, 2, 0, 2);
            ayar24.Value = 0m;
            ayar24.Location = new Point(142, 2);
            ayar24.Name = ua.vw.kv();
            ayar24.Size = new Size(78, 23);
            ayar24.TabIndex = 1;
            ayar24.ValueChanged += KuralKutusuDegisti;

            ayarBirimi24.Text = ua.vw.EN();
            ayarBirimi24.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi24.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi24.Location = new Point(224, 6);
            ayarBirimi24.Name = ua.vw.kW();
            ayarBirimi24.Size = new Size(40, 23);
            ayarBirimi24.TabIndex = 2;

            ayarSatiri25.Visible = false;
            ayarSatiri25.Controls.Add(ayarAdi25);
            ayarSatiri25.Controls.Add(ayar25);
            ayarSatiri25.Controls.Add(ayarBirimi25);
            ayarSatiri25.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri25.Location = new Point(8, 0);
            ayarSatiri25.Name = ua.vw.kw();
            ayarSatiri25.Size = new Size(300, 27);
            ayarSatiri25.TabIndex = 32;

            ayarAdi25.Text = ua.vw.kX();
            ayarAdi25.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi25.Location = new Point(0, 6);
            ayarAdi25.Name = ua.vw.kx();
            ayarAdi25.Size = new Size(138, 23);
            ayarAdi25.TabIndex = 0;

            ayar25.DecimalPlaces = 2;
            ayar25.Minimum = 0m;
            ayar25.Maximum = 10m;
            ayar25.Increment = 0.05m;
            ayar25.Font = new Font(ua.vw.K(), 9f);
            ayar25.Margin = new Padding(0, 2, 0, 2);
            ayar25.Value = 0m;
            ayar25.Location = new Point(142, 2);
            ayar25.Name = ua.vw.kY();
            ayar25.Size = new Size(78, 23);
            ayar25.TabIndex = 1;
            ayar25.ValueChanged += KuralKutusuDegisti;

            ayarBirimi25.Text = ua.vw.EN();
            ayarBirimi25.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi25.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi25.Location = new Point(224, 6);
            ayarBirimi25.Name = ua.vw.ky();
            ayarBirimi25.Size = new Size(40, 23);
            ayarBirimi25.TabIndex = 2;

            yerlesimAkisi2.Controls.Add(yerlesimEtiketi6);
            yerlesimAkisi2.Controls.Add(yerlesimEtiketi7);
            yerlesimAkisi2.Controls.Add(secimSatiri3);
            yerlesimAkisi2.Controls.Add(ayarSatiri26);
            yerlesimAkisi2.Controls.Add(yerlesimEtiketi8);
            yerlesimAkisi2.Controls.Add(yerlesimAkisi3);
            yerlesimAkisi2.Controls.Add(yerlesimAkisi4);
            yerlesimAkisi2.Controls.Add(yerlesimAkisi5);
            yerlesimAkisi2.Controls.Add(yerlesimDugmesi1);
            yerlesimAkisi2.Controls.Add(yerlesimEtiketi11);
            yerlesimAkisi2.Controls.Add(yerlesimDugmesi2);
            yerlesimAkisi2.Controls.Add(yerlesimDugmesi3);
            yerlesimAkisi2.Controls.Add(yerlesimEtiketi12);
            yerlesimAkisi2.Controls.Add(hizliSonuc);
            yerlesimAkisi2.Controls.Add(yerlesimEtiketi13);
            yerlesimAkisi2.Dock = DockStyle.Fill;
            yerlesimAkisi2.FlowDirection = FlowDirection.TopDown;
            yerlesimAkisi2.WrapContents = false;
            yerlesimAkisi2.AutoScroll = true;
            yerlesimAkisi2.BackColor = Color.White;
            yerlesimAkisi2.Padding = new Padding(8, 6, 8, 6);
            yerlesimAkisi2.Location = new Point(0, 0);
            yerlesimAkisi2.Name = ua.vw.kZ();
            yerlesimAkisi2.Size = new Size(320, 560);
            yerlesimAkisi2.TabIndex = 1;

            yerlesimEtiketi6.AutoSize = true;
            yerlesimEtiketi6.Text = ua.vw.kz();
            yerlesimEtiketi6.Font = new Font(ua.vw.bK(), 10f);
            yerlesimEtiketi6.ForeColor = Color.FromArgb(28, 86, 148);
            yerlesimEtiketi6.Margin = new Padding(0, 8, 0, 4);
            yerlesimEtiketi6.Location = new Point(0, 0);
            yerlesimEtiketi6.Name = ua.vw.LA();
            yerlesimEtiketi6.Size = new Size(200, 19);
            yerlesimEtiketi6.TabIndex = 0;

            yerlesimEtiketi7.AutoSize = false;
            yerlesimEtiketi7.Text = ua.vw.La();
            yerlesimEtiketi7.Font = new Font(ua.vw.K(), 7.75f);
            yerlesimEtiketi7.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi7.Margin = new Padding(0, 4, 0, 6);
            yerlesimEtiketi7.Location = new Point(8, 0);
            yerlesimEtiketi7.Name = ua.vw.LB();
            yerlesimEtiketi7.Size = new Size(298, 52);
            yerlesimEtiketi7.TabIndex = 1;

            secimSatiri3.Controls.Add(secimAdi3);
            secimSatiri3.Controls.Add(secim3);
            secimSatiri3.Controls.Add(secimBirimi3);
            secimSatiri3.Margin = new Padding(0, 1, 0, 1);
            secimSatiri3.Location = new Point(8, 0);
            secimSatiri3.Name = ua.vw.Lb();
            secimSatiri3.Size = new Size(300, 27);
            secimSatiri3.TabIndex = 2;

            secimAdi3.Text = ua.vw.LC();
            secimAdi3.Font = new Font(ua.vw.K(), 8.5f);
            secimAdi3.Location = new Point(0, 6);
            secimAdi3.Name = ua.vw.Lc();
            secimAdi3.Size = new Size(138, 23);
            secimAdi3.TabIndex = 0;

            // No items are added to this list in this method, so it is empty when the method ends
            // and SelectedIndex is -1.
            secim3.DropDownStyle = ComboBoxStyle.DropDownList;
            secim3.Location = new Point(142, 2);
            secim3.Name = ua.vw.LD();
            secim3.Size = new Size(165, 23);
            secim3.TabIndex = 1;
            secim3.SelectedIndexChanged += TipDegisti;

            secimBirimi3.Text = ua.vw.BI();
            secimBirimi3.Font = new Font(ua.vw.K(), 8f);
            secimBirimi3.ForeColor = Color.FromArgb(118, 126, 136);
            secimBirimi3.Location = new Point(311, 6);
            secimBirimi3.Name = ua.vw.Ld();
            secimBirimi3.Size = new Size(40, 23);
            secimBirimi3.TabIndex = 2;

            ayarSatiri26.Controls.Add(ayarAdi26);
            ayarSatiri26.Controls.Add(ayar26);
            ayarSatiri26.Controls.Add(ayarBirimi26);
            ayarSatiri26.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri26.Location = new Point(8, 0);
            ayarSatiri26.Name = ua.vw.LE();
            ayarSatiri26.Size = new Size(300, 27);
            ayarSatiri26.TabIndex = 3;

            ayarAdi26.Text = ua.vw.Le();
            ayarAdi26.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi26.Location = new Point(0, 6);
            ayarAdi26.Name = ua.vw.LF();
            ayarAdi26.Size = new Size(138, 23);
            ayarAdi26.TabIndex = 0;

            // Range 5 to 300 in steps of 5, shown with one decimal. From 60 the up arrow gives
            // 65.0.
            ayar26.DecimalPlaces = 1;
            ayar26.Minimum = 5m;
            ayar26.Maximum = 300m;
            ayar26.Increment = 5m;
            ayar26.Font = new Font(ua.vw.K(), 9f);
            ayar26.Margin = new Padding(0, 2, 0, 2);
            ayar26.Value = 60m;
            ayar26.Location = new Point(142, 2);
            ayar26.Name = ua.vw.Lf();
            ayar26.Size = new Size(78, 23);
            ayar26.TabIndex = 1;
            ayar26.ValueChanged += KuralKutusuDegisti;

            ayarBirimi26.Text = ua.vw.Ef();
            ayarBirimi26.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi26.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi26.Location = new Point(224, 6);
            ayarBirimi26.Name = ua.vw.LG();
            ayarBirimi26.Size = new Size(40, 23);
            ayarBirimi26.TabIndex = 2;

            yerlesimEtiketi8.AutoSize = true;
            yerlesimEtiketi8.Text = ua.vw.Lg();
            yerlesimEtiketi8.Font = new Font(ua.vw.bK(), 10f);
            yerlesimEtiketi8.ForeColor = Color.FromArgb(28, 86, 148);
            yerlesimEtiketi8.Margin = new Padding(0, 8, 0, 4);
            yerlesimEtiketi8.Location = new Point(0, 0);
            yerlesimEtiketi8.Name = ua.vw.LH();
            yerlesimEtiketi8.Size = new Size(200, 19);
            yerlesimEtiketi8.TabIndex = 4;

            // GrowAndShrink sizes this group to fit its visible children, so the 300 x 60 size
            // here is replaced on layout. Hiding a row inside shrinks the group, and the outer
            // flow closes the gap. yerlesimAkisi4 and yerlesimAkisi5 work the same way.
            yerlesimAkisi3.Controls.Add(ayarSatiri27);
            yerlesimAkisi3.Controls.Add(ayarSatiri28);
            yerlesimAkisi3.FlowDirection = FlowDirection.TopDown;
            yerlesimAkisi3.WrapContents = false;
            yerlesimAkisi3.AutoSize = true;
            yerlesimAkisi3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            yerlesimAkisi3.Margin = new Padding(0, 2, 0, 2);
            // Location is ignored for children of a FlowLayoutPanel, because the panel places them
            // in Add order. The (8, 0) and (0, 0) values in this tab have no effect on where
            // controls appear.
            yerlesimAkisi3.Location = new Point(8, 0);
            yerlesimAkisi3.Name = ua.vw.Lh();
            yerlesimAkisi3.Size = new Size(300, 60);
            yerlesimAkisi3.TabIndex = 5;

            ayarSatiri27.Controls.Add(ayarAdi27);
            ayarSatiri27.Controls.Add(ayar27);
            ayarSatiri27.Controls.Add(ayarBirimi27);
            ayarSatiri27.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri27.Location = new Point(0, 0);
            ayarSatiri27.Name = ua.vw.LI();
            ayarSatiri27.Size = new Size(300, 27);
            ayarSatiri27.TabIndex = 0;

            ayarAdi27.Text = ua.vw.Ie();
            ayarAdi27.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi27.Location = new Point(0, 6);
            ayarAdi27.Name = ua.vw.Li();
            ayarAdi27.Size = new Size(138, 23);
            ayarAdi27.TabIndex = 0;

            // Whole numbers from 20 to 2000 in steps of 10, starting at 200. From 200 the up arrow
            // gives 210. ayar28, ayar29 and ayar30 use
            // the same range.
            ayar27.DecimalPlaces = 0;
            ayar27.Minimum = 20m;
            ayar27.Maximum = 2000m;
            ayar27.Increment = 10m;
            ayar27.Font = new Font(ua.vw.K(), 9f);
            ayar27.Margin = new Padding(0, 2, 0, 2);
            ayar27.Value = 200m;
            ayar27.Location = new Point(142, 2);
            ayar27.Name = ua.vw.LJ();
            ayar27.Size = new Size(78, 23);
            ayar27.TabIndex = 1;
            ayar27.ValueChanged += KuralKutusuDegisti;

            ayarBirimi27.Text = ua.vw.Ef();
            ayarBirimi27.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi27.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi27.Location = new Point(224, 6);
            ayarBirimi27.Name = ua.vw.Lj();
            ayarBirimi27.Size = new Size(40, 23);
            ayarBirimi27.TabIndex = 2;

            ayarSatiri28.Controls.Add(ayarAdi28);
            ayarSatiri28.Controls.Add(ayar28);
            ayarSatiri28.Controls.Add(ayarBirimi28);
            ayarSatiri28.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri28.Location = new Point(0, 0);
            ayarSatiri28.Name = ua.vw.LK();
            ayarSatiri28.Size = new Size(300, 27);
            ayarSatiri28.TabIndex = 1;

            ayarAdi28.Text = ua.vw.Lk();
            ayarAdi28.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi28.Location = new Point(0, 6);
            ayarAdi28.Name = ua.vw.LL();
            ayarAdi28.Size = new Size(138, 23);
            ayarAdi28.TabIndex = 0;

            ayar28.DecimalPlaces = 0;
            ayar28.Minimum = 20m;
            ayar28.Maximum = 2000m;
            ayar28.Increment = 10m;
            ayar28.Font = new Font(ua.vw.K(), 9f);
            ayar28.Margin = new Padding(0, 2, 0, 2);
            ayar28.Value = 200m;
            ayar28.Location = new Point(142, 2);
            ayar28.Name = ua.vw.Ll();
            ayar28.Size = new Size(78, 23);
            ayar28.TabIndex = 1;
            ayar28.ValueChanged += KuralKutusuDegisti;

            ayarBirimi28.Text = ua.vw.Ef();
            ayarBirimi28.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi28.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi28.Location = new Point(224, 6);
            ayarBirimi28.Name = ua.vw.LM();
            ayarBirimi28.Size = new Size(40, 23);
            ayarBirimi28.TabIndex = 2;

            // This group holds a value row together with its hint label, so both are laid out as
            // one block in the outer flow.
            yerlesimAkisi4.Controls.Add(ayarSatiri29);
            yerlesimAkisi4.Controls.Add(yerlesimEtiketi9);
            yerlesimAkisi4.FlowDirection = FlowDirection.TopDown;
            yerlesimAkisi4.WrapContents = false;
            yerlesimAkisi4.AutoSize = true;
            yerlesimAkisi4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            yerlesimAkisi4.Margin = new Padding(0, 2, 0, 2);
            yerlesimAkisi4.Location = new Point(8, 0);
            yerlesimAkisi4.Name = ua.vw.Lm();
            yerlesimAkisi4.Size = new Size(300, 60);
            yerlesimAkisi4.TabIndex = 6;

            ayarSatiri29.Controls.Add(ayarAdi29);
            ayarSatiri29.Controls.Add(ayar29);
            ayarSatiri29.Controls.Add(ayarBirimi29);
            ayarSatiri29.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri29.Location = new Point(0, 0);
            ayarSatiri29.Name = ua.vw.LN();
            ayarSatiri29.Size = new Size(300, 27);
            ayarSatiri29.TabIndex = 0;

            ayarAdi29.Text = ua.vw.Ln();
            ayarAdi29.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi29.Location = new Point(0, 6);
            ayarAdi29.Name = ua.vw.LO();
            ayarAdi29.Size = new Size(138, 23);
            ayarAdi29.TabIndex = 0;

            ayar29.DecimalPlaces = 0;
            ayar29.Minimum = 20m;
            ayar29.Maximum = 2000m;
            ayar29.Increment = 10m;
            ayar29.Font = new Font(ua.vw.K(), 9f);
            ayar29.Margin = new Padding(0, 2, 0, 2);
            ayar29.Value = 200m;
            ayar29.Location = new Point(142, 2);
            ayar29.Name = ua.vw.Lo();
            ayar29.Size = new Size(78, 23);
            ayar29.TabIndex = 1;
            ayar29.ValueChanged += KuralKutusuDegisti;

            ayarBirimi29.Text = ua.vw.Ef();
            ayarBirimi29.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi29.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi29.Location = new Point(224, 6);
            ayarBirimi29.Name = ua.vw.LP();
            ayarBirimi29.Size = new Size(40, 23);
            ayarBirimi29.TabIndex = 2;

            yerlesimEtiketi9.AutoSize = false;
            yerlesimEtiketi9.Text = ua.vw.Lp();
            yerlesimEtiketi9.Font = new Font(ua.vw.K(), 7.75f);
            yerlesimEtiketi9.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi9.Margin = new Padding(0, 4, 0, 6);
            yerlesimEtiketi9.Location = new Point(0, 0);
            yerlesimEtiketi9.Name = ua.vw.LQ();
            yerlesimEtiketi9.Size = new Size(298, 52);
            yerlesimEtiketi9.TabIndex = 1;

            // This group holds one value row, two check boxes and a hint label, laid out as one
            // block.
            yerlesimAkisi5.Controls.Add(ayarSatiri30);
            yerlesimAkisi5.Controls.Add(yerlesimSecenegi5);
            yerlesimAkisi5.Controls.Add(yerlesimSecenegi6);
            yerlesimAkisi5.Controls.Add(yerlesimEtiketi10);
            yerlesimAkisi5.FlowDirection = FlowDirection.TopDown;
            yerlesimAkisi5.WrapContents = false;
            yerlesimAkisi5.AutoSize = true;
            yerlesimAkisi5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            yerlesimAkisi5.Margin = new Padding(0, 2, 0, 2);
            yerlesimAkisi5.Location = new Point(8, 0);
            yerlesimAkisi5.Name = ua.vw.Lq();
            yerlesimAkisi5.Size = new Size(300, 60);
            yerlesimAkisi5.TabIndex = 7;

            ayarSatiri30.Controls.Add(ayarAdi30);
            ayarSatiri30.Controls.Add(ayar30);
            ayarSatiri30.Controls.Add(ayarBirimi30);
            ayarSatiri30.Margin = new Padding(0, 1, 0, 1);
            ayarSatiri30.Location = new Point(0, 0);
            ayarSatiri30.Name = ua.vw.LR();
            ayarSatiri30.Size = new Size(300, 27);
            ayarSatiri30.TabIndex = 0;

            ayarAdi30.Text = ua.vw.Lr();
            ayarAdi30.Font = new Font(ua.vw.K(), 8.5f);
            ayarAdi30.Location = new Point(0, 6);
            ayarAdi30.Name = ua.vw.LS();
            ayarAdi30.Size = new Size(138, 23);
            ayarAdi30.TabIndex = 0;

            ayar30.DecimalPlaces = 0;
            ayar30.Minimum = 20m;
            ayar30.Maximum = 2000m;
            ayar30.Increment = 10m;
            ayar30.Font = new Font(ua.vw.K(), 9f);
            ayar30.Margin = new Padding(0, 2, 0, 2);
            ayar30.Value = 200m;
            ayar30.Location = new Point(142, 2);
            ayar30.Name = ua.vw.Ls();
            ayar30.Size = new Size(78, 23);
            ayar30.TabIndex = 1;
            ayar30.ValueChanged += KuralKutusuDegisti;

            ayarBirimi30.Text = ua.vw.Ef();
            ayarBirimi30.Font = new Font(ua.vw.K(), 8f);
            ayarBirimi30.ForeColor = Color.FromArgb(118, 126, 136);
            ayarBirimi30.Location = new Point(224, 6);
            ayarBirimi30.Name = ua.vw.LT();
            ayarBirimi30.Size = new Size(40, 23);
            ayarBirimi30.TabIndex = 2;

            yerlesimSecenegi5.Text = ua.vw.Lt();
            yerlesimSecenegi5.AutoSize = true;
            // Checked is set before CheckedChanged is subscribed, so the starting tick does not
            // call KuralKutusuDegisti. yerlesimSecenegi6 starts unchecked.
            yerlesimSecenegi5.Checked = true;
            yerlesimSecenegi5.CheckState = CheckState.Checked;
            yerlesimSecenegi5.Location = new Point(0, 0);
            yerlesimSecenegi5.Name = ua.vw.LU();
            yerlesimSecenegi5.Size = new Size(150, 19);
            yerlesimSecenegi5.TabIndex = 1;
            yerlesimSecenegi5.CheckedChanged += KuralKutusuDegisti;

            yerlesimSecenegi6.Text = ua.vw.Lu();
            yerlesimSecenegi6.AutoSize = true;
            yerlesimSecenegi6.Location = new Point(0, 0);
            yerlesimSecenegi6.Name = ua.vw.LV();
            yerlesimSecenegi6.Size = new Size(150, 19);
            yerlesimSecenegi6.TabIndex = 2;
            yerlesimSecenegi6.CheckedChanged += KuralKutusuDegisti;

            yerlesimEtiketi10.AutoSize = false;
            yerlesimEtiketi10.Text = ua.vw.Lv();
            yerlesimEtiketi10.Font = new Font(ua.vw.K(), 7.75f);
            yerlesimEtiketi10.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi10.Margin = new Padding(0, 4, 0, 6);
            yerlesimEtiketi10.Location = new Point(0, 0);
            yerlesimEtiketi10.Name = ua.vw.LW();
            yerlesimEtiketi10.Size = new Size(298, 52);
            yerlesimEtiketi10.TabIndex = 3;

            yerlesimDugmesi1.Text = ua.vw.Lw();
            yerlesimDugmesi1.FlatStyle = FlatStyle.Flat;
            yerlesimDugmesi1.BackColor = Color.FromArgb(28, 86, 148);
            yerlesimDugmesi1.ForeColor = Color.White;
            yerlesimDugmesi1.Font = new Font(ua.vw.bK(), 10f);
            yerlesimDugmesi1.Margin = new Padding(0, 2, 0, 2);
            yerlesimDugmesi1.UseVisualStyleBackColor = false;
            yerlesimDugmesi1.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
            yerlesimDugmesi1.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
            yerlesimDugmesi1.Location = new Point(0, 0);
            yerlesimDugmesi1.Name = ua.vw.LX();
            // The three full-width buttons in this column are 300 px wide, the width of a value
            // row. Their heights of 36, 38 and 32 px differ.
            yerlesimDugmesi1.Size = new Size(300, 36);
            yerlesimDugmesi1.TabIndex = 8;
            yerlesimDugmesi1.Click += BtBoslukUygula_Click;

            yerlesimEtiketi11.AutoSize = false;
            yerlesimEtiketi11.ForeColor = Color.FromArgb(196, 76, 20);
            yerlesimEtiketi11.Font = new Font(ua.vw.K(), 8.25f);
            yerlesimEtiketi11.Location = new Point(8, 0);
            yerlesimEtiketi11.Name = ua.vw.Lx();
            yerlesimEtiketi11.Size = new Size(296, 34);
            yerlesimEtiketi11.TabIndex = 9;

            yerlesimDugmesi2.Text = ua.vw.LY();
            yerlesimDugmesi2.FlatStyle = FlatStyle.Flat;
            yerlesimDugmesi2.BackColor = Color.FromArgb(28, 86, 148);
            yerlesimDugmesi2.ForeColor = Color.White;
            yerlesimDugmesi2.Font = new Font(ua.vw.bK(), 10f);
            yerlesimDugmesi2.Margin = new Padding(0, 2, 0, 2);
            yerlesimDugmesi2.UseVisualStyleBackColor = false;
            yerlesimDugmesi2.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
            yerlesimDugmesi2.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
            yerlesimDugmesi2.Location = new Point(0, 0);
            yerlesimDugmesi2.Name = ua.vw.Hk();
            yerlesimDugmesi2.Size = new Size(300, 38);
            yerlesimDugmesi2.TabIndex = 10;
            yerlesimDugmesi2.Click += Analiz_Click;

            yerlesimDugmesi3.Text = ua.vw.Ly();
            yerlesimDugmesi3.FlatStyle = FlatStyle.Flat;
            yerlesimDugmesi3.BackColor = Color.White;
            yerlesimDugmesi3.ForeColor = Color.FromArgb(32, 36, 42);
            yerlesimDugmesi3.Font = new Font(ua.vw.K(), 9f);
            yerlesimDugmesi3.Margin = new Padding(0, 2, 0, 2);
            yerlesimDugmesi3.UseVisualStyleBackColor = false;
            yerlesimDugmesi3.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            yerlesimDugmesi3.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            yerlesimDugmesi3.Location = new Point(0, 0);
            yerlesimDugmesi3.Name = ua.vw.LZ();
            yerlesimDugmesi3.Size = new Size(300, 32);
            yerlesimDugmesi3.TabIndex = 11;
            yerlesimDugmesi3.Click += SihirbazUygula_Click;

            yerlesimEtiketi12.AutoSize = false;
            yerlesimEtiketi12.Text = ua.vw.Lz();
            yerlesimEtiketi12.Font = new Font(ua.vw.K(), 7.75f);
            yerlesimEtiketi12.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi12.Margin = new Padding(0, 4, 0, 6);
            yerlesimEtiketi12.Location = new Point(8, 0);
            yerlesimEtiketi12.Name = ua.vw.lA();
            yerlesimEtiketi12.Size = new Size(298, 52);
            yerlesimEtiketi12.TabIndex = 12;

            hizliSonuc.AutoSize = false;
            hizliSonuc.ForeColor = Color.FromArgb(118, 126, 136);
            hizliSonuc.Font = new Font(ua.vw.K(), 8.5f);
            // Unlike the other info labels, this one gets its Text here. Its 296 x 120 box wraps
            // the text and clips anything beyond.
            hizliSonuc.Text = ua.vw.la();
            hizliSonuc.Location = new Point(8, 0);
            hizliSonuc.Name = ua.vw.lB();
            hizliSonuc.Size = new Size(296, 120);
            hizliSonuc.TabIndex = 13;

            yerlesimEtiketi13.AutoSize = false;
            yerlesimEtiketi13.ForeColor = Color.FromArgb(118, 126, 136);
            yerlesimEtiketi13.Font = new Font(ua.vw.K(), 8.25f);
            yerlesimEtiketi13.Location = new Point(8, 0);
            yerlesimEtiketi13.Name = ua.vw.lb();
            yerlesimEtiketi13.Size = new Size(296, 76);
            yerlesimEtiketi13.TabIndex = 14;

            gorunumSayfasi.Controls.Add(gorunumDuzeni);
            gorunumSayfasi.Text = ua.vw.lC();
            gorunumSayfasi.BackColor = Color.White;
            gorunumSayfasi.Padding = new Padding(2);
            gorunumSayfasi.Location = new Point(4, 28);
            gorunumSayfasi.Name = ua.vw.lc();
            gorunumSayfasi.Size = new Size(648, 760);
            gorunumSayfasi.TabIndex = 2;

            gorunumDuzeni.Controls.Add(gorunumAkisi1, 0, 0);
            gorunumDuzeni.Controls.Add(gorunumAkisi2, 1, 0);
            gorunumDuzeni.Dock = DockStyle.Fill;
            gorunumDuzeni.ColumnCount = 2;
            gorunumDuzeni.RowCount = 2;
            gorunumDuzeni.BackColor = Color.White;
            gorunumDuzeni.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            gorunumDuzeni.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            gorunumDuzeni.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            gorunumDuzeni.RowStyles.Add(new RowStyle(SizeType.Absolute, 0f));
            gorunumDuzeni.Location = new Point(2, 2);
            gorunumDuzeni.Name = ua.vw.lD();
            gorunumDuzeni.Size = new Size(644, 756);
            gorunumDuzeni.TabIndex = 0;

            gorunumAkisi1.Controls.Add(gorunumEtiketi1);
            gorunumAkisi1.Controls.Add(gorunumDugmesi1);
            gorunumAkisi1.Controls.Add(gorunumDugmesi2);
            gorunumAkisi1.Controls.Add(gorunumDugmesi3);
            gorunumAkisi1.Controls.Add(gorunumDugmesi4);
            gorunumAkisi1.Controls.Add(gorunumDugmesi5);
            gorunumAkisi1.Controls.Add(gorunumDugmesi6);
            gorunumAkisi1.Controls.Add(gorunumDugmesi7);
            gorunumAkisi1.Controls.Add(gorunumDugmesi8);
            gorunumAkisi1.Controls.Add(gorunumEtiketi2);
            gorunumAkisi1.Controls.Add(gorunumEtiketi3);
            gorunumAkisi1.Controls.Add(cbxIzgara);
            gorunumAkisi1.Controls.Add(cbxNumaralar);
            gorunumAkisi1.Controls.Add(cbxKuyruk);
            gorunumAkisi1.Controls.Add(duzlukSatiri);
            gorunumAkisi1.Controls.Add(gorunumDugmesi9);
            gorunumAkisi1.Dock = DockStyle.Fill;
            gorunumAkisi1.FlowDirection = FlowDirection.TopDown;
            gorunumAkisi1.WrapContents = false;
            gorunumAkisi1.AutoScroll = true;
            gorunumAkisi1.BackColor = Color.White;
            gorunumAkisi1.Padding = new Padding(8, 6, 8, 6);
            gorunumAkisi1.Location = new Point(0, 0);
            gorunumAkisi1.Name = ua.vw.ld();
            gorunumAkisi1.Size = new Size(320, 560);
            gorunumAkisi1.TabIndex = 0;

            gorunumEtiketi1.AutoSize = true;
            gorunumEtiketi1.Text = ua.vw.lE();
            gorunumEtiketi1.Font = new Font(ua.vw.bK(), 10f);
            gorunumEtiketi1.ForeColor = Color.FromArgb(28, 86, 148);
            gorunumEtiketi1.Margin = new Padding(0, 8, 0, 4);
            gorunumEtiketi1.Location = new Point(0, 0);
            gorunumEtiketi1.Name = ua.vw.le();
            gorunumEtiketi1.Size = new Size(200, 19);
            gorunumEtiketi1.TabIndex = 0;

            gorunumDugmesi1.Text = ua.vw.lF();
            gorunumDugmesi1.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi1.BackColor = Color.White;
            gorunumDugmesi1.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi1.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi1.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi1.UseVisualStyleBackColor = false;
            gorunumDugmesi1.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi1.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi1.Location = new Point(0, 0);
            gorunumDugmesi1.Name = ua.vw.lf();
            gorunumDugmesi1.Size = new Size(150, 28);
            gorunumDugmesi1.TabIndex = 1;
            gorunumDugmesi1.Click += TipEkle_Click;

            gorunumDugmesi2.Text = ua.vw.lG();
            gorunumDugmesi2.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi2.BackColor = Color.White;
            gorunumDugmesi2.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi2.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi2.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi2.UseVisualStyleBackColor = false;
            gorunumDugmesi2.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi2.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi2.Location = new Point(0, 0);
            gorunumDugmesi2.Name = ua.vw.lg();
            gorunumDugmesi2.Size = new Size(150, 28);
            gorunumDugmesi2.TabIndex = 2;
            gorunumDugmesi2.Click += TipSil_Click;

            gorunumDugmesi3.Text = ua.vw.lH();
            gorunumDugmesi3.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi3.BackColor = Color.White;
            gorunumDugmesi3.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi3.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi3.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi3.UseVisualStyleBackColor = false;
            gorunumDugmesi3.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi3.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi3.Location = new Point(0, 0);
            gorunumDugmesi3.Name = ua.vw.lh();
            gorunumDugmesi3.Size = new Size(150, 28);
            gorunumDugmesi3.TabIndex = 3;
            gorunumDugmesi3.Click += KoordinataTasi_Click;

            gorunumDugmesi4.Text = ua.vw.lI();
            gorunumDugmesi4.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi4.BackColor = Color.White;
            gorunumDugmesi4.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi4.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi4.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi4.UseVisualStyleBackColor = false;
            gorunumDugmesi4.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi4.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi4.Location = new Point(0, 0);
            gorunumDugmesi4.Name = ua.vw.li();
            gorunumDugmesi4.Size = new Size(150, 28);
            gorunumDugmesi4.TabIndex = 4;
            gorunumDugmesi4.Click += NumaralariYenile_Click;

            gorunumDugmesi5.Text = ua.vw.lJ();
            gorunumDugmesi5.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi5.BackColor = Color.White;
            gorunumDugmesi5.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi5.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi5.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi5.UseVisualStyleBackColor = false;
            gorunumDugmesi5.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi5.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi5.Location = new Point(0, 0);
            gorunumDugmesi5.Name = ua.vw.lj();
            gorunumDugmesi5.Size = new Size(150, 28);
            gorunumDugmesi5.TabIndex = 5;
            gorunumDugmesi5.Click += BtBoslukGeri_Click;

            gorunumDugmesi6.Text = ua.vw.lK();
            gorunumDugmesi6.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi6.BackColor = Color.White;
            gorunumDugmesi6.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi6.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi6.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi6.UseVisualStyleBackColor = false;
            gorunumDugmesi6.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi6.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi6.Location = new Point(0, 0);
            gorunumDugmesi6.Name = ua.vw.lk();
            gorunumDugmesi6.Size = new Size(150, 28);
            gorunumDugmesi6.TabIndex = 6;
            gorunumDugmesi6.Click += YerlesimiTemizle_Click;

            gorunumDugmesi7.Text = ua.vw.lL();
            gorunumDugmesi7.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi7.BackColor = Color.White;
            gorunumDugmesi7.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi7.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi7.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi7.UseVisualStyleBackColor = false;
            gorunumDugmesi7.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi7.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi7.Location = new Point(0, 0);
            gorunumDugmesi7.Name = ua.vw.ll();
            gorunumDugmesi7.Size = new Size(150, 28);
            gorunumDugmesi7.TabIndex = 7;
            gorunumDugmesi7.Click += GeriAl_Click;

            gorunumDugmesi8.Text = ua.vw.lM();
            gorunumDugmesi8.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi8.BackColor = Color.White;
            gorunumDugmesi8.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi8.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi8.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi8.UseVisualStyleBackColor = false;
            gorunumDugmesi8.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi8.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi8.Location = new Point(0, 0);
            gorunumDugmesi8.Name = ua.vw.lm();
            gorunumDugmesi8.Size = new Size(150, 28);
            gorunumDugmesi8.TabIndex = 8;
            gorunumDugmesi8.Click += Yinele_Click;

            gorunumEtiketi2.AutoSize = false;
            gorunumEtiketi2.Text = ua.vw.lN();
            gorunumEtiketi2.Font = new Font(ua.vw.K(), 7.75f);
            gorunumEtiketi2.ForeColor = Color.FromArgb(118, 126, 136);
            gorunumEtiketi2.Margin = new Padding(0, 4, 0, 6);
            gorunumEtiketi2.Location = new Point(8, 0);
            gorunumEtiketi2.Name = ua.vw.ln();
            gorunumEtiketi2.Size = new Size(298, 52);
            gorunumEtiketi2.TabIndex = 9;

            gorunumEtiketi3.AutoSize = true;
            gorunumEtiketi3.Text = ua.vw.lO();
            gorunumEtiketi3.Font = new Font(ua.vw.bK(), 10f);
            gorunumEtiketi3.ForeColor = Color.FromArgb(28, 86, 148);
            gorunumEtiketi3.Margin = new Padding(0, 8, 0, 4);
            gorunumEtiketi3.Location = new Point(0, 0);
            gorunumEtiketi3.Name = ua.vw.lo();
            gorunumEtiketi3.Size = new Size(200, 19);
            gorunumEtiketi3.TabIndex = 10;

            cbxIzgara.Text = ua.vw.lP();
            cbxIzgara.AutoSize = true;
            cbxIzgara.Checked = true;
            cbxIzgara.CheckState = CheckState.Checked;
            cbxIzgara.Location = new Point(8, 0);
            cbxIzgara.Name = ua.vw.lp();
            cbxIzgara.Size = new Size(150, 19);
            cbxIzgara.TabIndex = 11;
            // Checked is set before CheckedChanged is subscribed, so this box and
            // cbxKuyruk start ticked without calling their handlers. cbxNumaralar
            // starts unchecked.
            cbxIzgara.CheckedChanged += CbxIzgara_CheckedChanged;

            cbxNumaralar.Text = ua.vw.lQ();
            cbxNumaralar.AutoSize = true;
            cbxNumaralar.Location = new Point(8, 0);
            cbxNumaralar.Name = ua.vw.lq();
            cbxNumaralar.Size = new Size(150, 19);
            cbxNumaralar.TabIndex = 12;
            cbxNumaralar.CheckedChanged += CbxNumaralar_CheckedChanged;

            cbxKuyruk.Text = ua.vw.lR();
            cbxKuyruk.AutoSize = true;
            cbxKuyruk.Checked = true;
            cbxKuyruk.CheckState = CheckState.Checked;
            cbxKuyruk.Location = new Point(8, 0);
            cbxKuyruk.Name = ua.vw.lr();
            cbxKuyruk.Size = new Size(150, 19);
            cbxKuyruk.TabIndex = 13;
            cbxKuyruk.CheckedChanged += CbxKuyruk_CheckedChanged;

            duzlukSatiri.Controls.Add(duzlukAdi);
            duzlukSatiri.Controls.Add(numDuzluk);
            duzlukSatiri.Controls.Add(duzlukBirimi);
            duzlukSatiri.Margin = new Padding(0, 1, 0, 1);
            duzlukSatiri.Location = new Point(8, 0);
            duzlukSatiri.Name = ua.vw.lS();
            duzlukSatiri.Size = new Size(300, 27);
            duzlukSatiri.TabIndex = 14;

            duzlukAdi.Text = ua.vw.ls();
            duzlukAdi.Font = new Font(ua.vw.K(), 8.5f);
            duzlukAdi.Location = new Point(0, 6);
            duzlukAdi.Name = ua.vw.lT();
            duzlukAdi.Size = new Size(138, 23);
            duzlukAdi.TabIndex = 0;

            numDuzluk.DecimalPlaces = 1;
            numDuzluk.Minimum = 0.2m;
            numDuzluk.Maximum = 10m;
            // Range 0.2 to 10 in steps of 0.5, shown with one decimal. From 1 the up arrow gives
            // 1.5. From the minimum it gives 0.7, then 1.2. At 9.7 it would reach 10.2 and is
            // clamped to 10.
            numDuzluk.Increment = 0.5m;
            numDuzluk.Font = new Font(ua.vw.K(), 9f);
            numDuzluk.Margin = new Padding(0, 2, 0, 2);
            numDuzluk.Value = 1m;
            numDuzluk.Location = new Point(142, 2);
            numDuzluk.Name = ua.vw.lt();
            numDuzluk.Size = new Size(78, 23);
            numDuzluk.TabIndex = 1;
            // Subscribed after Value is set to 1, so the starting value does not call
            // NumDuzluk_ValueChanged.
            numDuzluk.ValueChanged += NumDuzluk_ValueChanged;

            duzlukBirimi.Text = ua.vw.FP();
            duzlukBirimi.Font = new Font(ua.vw.K(), 8f);
            duzlukBirimi.ForeColor = Color.FromArgb(118, 126, 136);
            duzlukBirimi.Location = new Point(224, 6);
            duzlukBirimi.Name = ua.vw.lU();
            duzlukBirimi.Size = new Size(40, 23);
            duzlukBirimi.TabIndex = 2;

            gorunumDugmesi9.Text = ua.vw.lu();
            gorunumDugmesi9.FlatStyle = FlatStyle.Flat;
            gorunumDugmesi9.BackColor = Color.White;
            gorunumDugmesi9.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumDugmesi9.Font = new Font(ua.vw.K(), 9f);
            gorunumDugmesi9.Margin = new Padding(0, 2, 0, 2);
            gorunumDugmesi9.UseVisualStyleBackColor = false;
            gorunumDugmesi9.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
            gorunumDugmesi9.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
            gorunumDugmesi9.Location = new Point(0, 0);
            gorunumDugmesi9.Name = ua.vw.lV();
            gorunumDugmesi9.Size = new Size(150, 28);
            gorunumDugmesi9.TabIndex = 15;
            gorunumDugmesi9.Click += Sigdir_Click;

            gorunumAkisi2.Controls.Add(gorunumEtiketi4);
            gorunumAkisi2.Controls.Add(gorunumEtiketi5);
            gorunumAkisi2.Dock = DockStyle.Fill;
            gorunumAkisi2.FlowDirection = FlowDirection.TopDown;
            gorunumAkisi2.WrapContents = false;
            gorunumAkisi2.AutoScroll = true;
            gorunumAkisi2.BackColor = Color.White;
            gorunumAkisi2.Padding = new Padding(8, 6, 8, 6);
            gorunumAkisi2.Location = new Point(0, 0);
            gorunumAkisi2.Name = ua.vw.lv();
            gorunumAkisi2.Size = new Size(320, 560);
            gorunumAkisi2.TabIndex = 1;

            gorunumEtiketi4.AutoSize = true;
            gorunumEtiketi4.Text = ua.vw.lW();
            gorunumEtiketi4.Font = new Font(ua.vw.bK(), 10f);
            gorunumEtiketi4.ForeColor = Color.FromArgb(28, 86, 148);
            gorunumEtiketi4.Margin = new Padding(0, 8, 0, 4);
            gorunumEtiketi4.Location = new Point(0, 0);
            gorunumEtiketi4.Name = ua.vw.lw();
            gorunumEtiketi4.Size = new Size(200, 19);
            gorunumEtiketi4.TabIndex = 0;

            // This label uses the dark text color instead of grey, has no Text set, and gets a
            // taller 296 x 300 box than the other info labels.
            gorunumEtiketi5.AutoSize = false;
            gorunumEtiketi5.ForeColor = Color.FromArgb(32, 36, 42);
            gorunumEtiketi5.Font = new Font(ua.vw.K(), 8.25f);
            gorunumEtiketi5.Location = new Point(8, 0);
            gorunumEtiketi5.Name = ua.vw.lX();
            gorunumEtiketi5.Size = new Size(296, 300);
            gorunumEtiketi5.TabIndex = 1;

            // Inherit makes this control follow the scaling mode of the form that hosts it,
            // instead of scaling itself a second time.
            AutoScaleMode = AutoScaleMode.Inherit;
            Dock = DockStyle.Fill;
            BackColor = Color.FromArgb(247, 248, 250);
            Size = new Size(1500, 800);
            Controls.Add(plan);
            Name = ua.vw.lx();
            // The Load handler is attached last, after every child exists and is configured, so
            // PlanSekmesi_Load can rely on the whole tree.
            Load += PlanSekmesi_Load;

            // EndInit runs after all properties are set. The NumericUpDown controls clamp their
            // stored Value into range at this point; every starting value here is already in
            // range, so no ValueChanged fires from this step. The SplitContainers apply their
            // splitter distances here.
            plan.EndInit();
            aracVeKesit.EndInit();
            alanSayisi1.EndInit();
            alanSayisi2.EndInit();
            ((System.ComponentModel.ISupportInitialize)kenarTablosu).EndInit();
            ayar1.EndInit();
            ayar2.EndInit();
            ayar3.EndInit();
            ayar4.EndInit();
            ayar9.EndInit();
            ayar10.EndInit();
            ayar11.EndInit();
            ayar12.EndInit();
            ayar13.EndInit();
            ayar14.EndInit();
            ayar15.EndInit();
            ayar16.EndInit();
            ayar17.EndInit();
            ayar18.EndInit();
            ayar19.EndInit();
            ayar20.EndInit();
            ayar21.EndInit();
            ayar22.EndInit();
            ayar23.EndInit();
            ayar24.EndInit();
            ayar25.EndInit();
            ayar26.EndInit();
            ayar27.EndInit();
            ayar28.EndInit();
            ayar29.EndInit();
            ayar30.EndInit();
            numDuzluk.EndInit();
            // ResumeLayout(false) lifts each suspension without laying out at once. The paired
            // PerformLayout then runs a single pass per container once everything is configured.
            plan.Panel1.ResumeLayout(false);
            plan.Panel2.ResumeLayout(false);
            plan.ResumeLayout(false);
            aracVeKesit.Panel1.ResumeLayout(false);
            aracVeKesit.Panel2.ResumeLayout(false);
            aracVeKesit.ResumeLayout(false);
            tuvalPaneli.ResumeLayout(false);
            tuvalPaneli.PerformLayout();
            kesitPaneli.ResumeLayout(false);
            kesitPaneli.PerformLayout();
            sekmeler.ResumeLayout(false);
            sekmeler.PerformLayout();
            alanSayfasi.ResumeLayout(false);
            alanSayfasi.PerformLayout();
            alanDuzeni.ResumeLayout(false);
            alanDuzeni.PerformLayout();
            alanAkisi1.ResumeLayout(false);
            alanAkisi1.PerformLayout();
            alanAkisi2.ResumeLayout(false);
            alanAkisi2.PerformLayout();
            alanSatiri1.ResumeLayout(false);
            alanSatiri1.PerformLayout();
            alanSatiri2.ResumeLayout(false);
            alanSatiri2.PerformLayout();
            tabloPaneli.ResumeLayout(false);
            tabloPaneli.PerformLayout();
            yerlesimSayfasi.ResumeLayout(false);
            yerlesimSayfasi.PerformLayout();
            yerlesimDuzeni.ResumeLayout(false);
            yerlesimDuzeni.PerformLayout();
            yerlesimAkisi1.ResumeLayout(false);
            yerlesimAkisi1.PerformLayout();
            ayarSatiri1.ResumeLayout(false);
            ayarSatiri1.PerformLayout();
            ayarSatiri2.ResumeLayout(false);
            ayarSatiri2.PerformLayout();
            ayarSatiri3.ResumeLayout(false);
            ayarSatiri3.PerformLayout();
            ayarSatiri4.ResumeLayout(false);
            ayarSatiri4.PerformLayout();
            ayarSatiri9.ResumeLayout(false);
            ayarSatiri9.PerformLayout();
            ayarSatiri10.ResumeLayout(false);
            ayarSatiri10.PerformLayout();
            ayarSatiri11.ResumeLayout(false);
            ayarSatiri11.PerformLayout();
            hucreKipiSatiri.ResumeLayout(false);
            hucreKipiSatiri.PerformLayout();
            ayarSatiri12.ResumeLayout(false);
            ayarSatiri12.PerformLayout();
            ayarSatiri13.ResumeLayout(false);
            ayarSatiri13.PerformLayout();
            ayarSatiri14.ResumeLayout(false);
            ayarSatiri14.PerformLayout();
            ayarSatiri15.ResumeLayout(false);
            ayarSatiri15.PerformLayout();
            ayarSatiri16.ResumeLayout(false);
            ayarSatiri16.PerformLayout();
            ayarSatiri17.ResumeLayout(false);
            ayarSatiri17.PerformLayout();
            ayarSatiri18.ResumeLayout(false);
            ayarSatiri18.PerformLayout();
            ayarSatiri19.ResumeLayout(false);
            ayarSatiri19.PerformLayout();
            secimSatiri1.ResumeLayout(false);
            secimSatiri1.PerformLayout();
            secimSatiri2.ResumeLayout(false);
            secimSatiri2.PerformLayout();
            ayarSatiri20.ResumeLayout(false);
            ayarSatiri20.PerformLayout();
            ayarSatiri21.ResumeLayout(false);
            ayarSatiri21.PerformLayout();
            ayarSatiri22.ResumeLayout(false);
            ayarSatiri22.PerformLayout();
            ayarSatiri23.ResumeLayout(false);
            ayarSatiri23.PerformLayout();
            ayarSatiri24.ResumeLayout(false);
            ayarSatiri24.PerformLayout();
            ayarSatiri25.ResumeLayout(false);
            ayarSatiri25.PerformLayout();
            yerlesimAkisi2.ResumeLayout(false);
            yerlesimAkisi2.PerformLayout();
            secimSatiri3.ResumeLayout(false);
            secimSatiri3.PerformLayout();
            ayarSatiri26.ResumeLayout(false);
            ayarSatiri26.PerformLayout();
            yerlesimAkisi3.ResumeLayout(false);
            yerlesimAkisi3.PerformLayout();
            ayarSatiri27.ResumeLayout(false);
            ayarSatiri27.PerformLayout();
            ayarSatiri28.ResumeLayout(false);
            ayarSatiri28.PerformLayout();
            yerlesimAkisi4.ResumeLayout(false);
            yerlesimAkisi4.PerformLayout();
            ayarSatiri29.ResumeLayout(false);
            ayarSatiri29.PerformLayout();
            yerlesimAkisi5.ResumeLayout(false);
            yerlesimAkisi5.PerformLayout();
            ayarSatiri30.ResumeLayout(false);
            ayarSatiri30.PerformLayout();
            gorunumSayfasi.ResumeLayout(false);
            gorunumSayfasi.PerformLayout();
            gorunumDuzeni.ResumeLayout(false);
            gorunumDuzeni.PerformLayout();
            gorunumAkisi1.ResumeLayout(false);
            gorunumAkisi1.PerformLayout();
            duzlukSatiri.ResumeLayout(false);
            duzlukSatiri.PerformLayout();
            gorunumAkisi2.ResumeLayout(false);
            gorunumAkisi2.PerformLayout();
            // The control's own layout is resumed last, so its single pass sees every child
            // already in final shape.
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
