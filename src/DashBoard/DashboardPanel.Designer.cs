namespace DashBoard;

partial class DashboardPanel
{
    private System.ComponentModel.IContainer components = null;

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
        splitContainer21 = new SplitContainer();
        groupBox55 = new GroupBox();
        groupBox59 = new GroupBox();
        tableLayoutPanel77 = new TableLayoutPanel();
        lbl_bucketReportCount = new Label();
        label640 = new Label();
        lbl_LeftDays = new Label();
        label642 = new Label();
        lbl_ExpDate = new Label();
        label644 = new Label();
        lbl_Plan = new Label();
        label646 = new Label();
        tableLayoutPanel76 = new TableLayoutPanel();
        lbl_Mail = new Label();
        label610 = new Label();
        lbl_Phone = new Label();
        label612 = new Label();
        lbl_tAdress = new Label();
        label614 = new Label();
        lbl_Company = new Label();
        label618 = new Label();
        lbl_Name = new Label();
        label622 = new Label();
        splitContainer22 = new SplitContainer();
        splitContainer23 = new SplitContainer();
        groupBox56 = new GroupBox();
        _map = new GMap.NET.WindowsForms.GMapControl();
        dt_BucketNames = new DataGridView();
        panel15 = new Panel();
        flowLayoutPanel5 = new FlowLayoutPanel();
        btn_cloudVerileriniCek = new Button();
        bthn_ListAllReports = new Button();
        label598 = new Label();
        groupBox57 = new GroupBox();
        dashBoard_solPanel = new SplitContainer();
        groupBox65 = new GroupBox();
        tableLayoutPanel74 = new TableLayoutPanel();
        lbl_bucket8 = new Label();
        label609 = new Label();
        lbl_bucket7 = new Label();
        label607 = new Label();
        lbl_bucket6 = new Label();
        label605 = new Label();
        lbl_bucket5 = new Label();
        label603 = new Label();
        lbl_bucket4 = new Label();
        label601 = new Label();
        lbl_bucket3 = new Label();
        label599 = new Label();
        lbl_bucket2 = new Label();
        label597 = new Label();
        lbl_bucket1 = new Label();
        label594 = new Label();
        panel16 = new Panel();
        tableLayoutPanel75 = new TableLayoutPanel();
        lbl_bucket12 = new Label();
        label608 = new Label();
        lbl_bucket11 = new Label();
        label604 = new Label();
        lbl_bucket10 = new Label();
        label600 = new Label();
        lbl_bucket9 = new Label();
        label596 = new Label();
        groupBox58 = new GroupBox();
        label602 = new Label();
        btn_DownloadFile = new Button();
        btn_PreviewBucketData = new Button();
        list_bucketSSondajList = new ListBox();
        flowLayoutPanel6 = new FlowLayoutPanel();
        btnLastAll = new RadioButton();
        btnLastY = new RadioButton();
        btnLastM = new RadioButton();
        label307 = new Label();
        ((System.ComponentModel.ISupportInitialize)splitContainer21).BeginInit();
        splitContainer21.Panel1.SuspendLayout();
        splitContainer21.Panel2.SuspendLayout();
        splitContainer21.SuspendLayout();
        groupBox55.SuspendLayout();
        groupBox59.SuspendLayout();
        tableLayoutPanel77.SuspendLayout();
        tableLayoutPanel76.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)splitContainer22).BeginInit();
        splitContainer22.Panel1.SuspendLayout();
        splitContainer22.Panel2.SuspendLayout();
        splitContainer22.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)splitContainer23).BeginInit();
        splitContainer23.Panel1.SuspendLayout();
        splitContainer23.Panel2.SuspendLayout();
        splitContainer23.SuspendLayout();
        groupBox56.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dt_BucketNames).BeginInit();
        panel15.SuspendLayout();
        flowLayoutPanel5.SuspendLayout();
        groupBox57.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)dashBoard_solPanel).BeginInit();
        dashBoard_solPanel.Panel1.SuspendLayout();
        dashBoard_solPanel.SuspendLayout();
        groupBox65.SuspendLayout();
        tableLayoutPanel74.SuspendLayout();
        panel16.SuspendLayout();
        tableLayoutPanel75.SuspendLayout();
        groupBox58.SuspendLayout();
        flowLayoutPanel6.SuspendLayout();
        SuspendLayout();
        // 
        // splitContainer21
        // 
        splitContainer21.BorderStyle = BorderStyle.FixedSingle;
        splitContainer21.Dock = DockStyle.Fill;
        splitContainer21.Location = new Point(0, 0);
        splitContainer21.Margin = new Padding(4, 3, 4, 3);
        splitContainer21.Name = "splitContainer21";
        // 
        // splitContainer21.Panel1
        // 
        splitContainer21.Panel1.Controls.Add(groupBox55);
        // 
        // splitContainer21.Panel2
        // 
        splitContainer21.Panel2.Controls.Add(splitContainer22);
        splitContainer21.Size = new Size(1155, 707);
        splitContainer21.SplitterDistance = 237;
        splitContainer21.SplitterWidth = 5;
        splitContainer21.TabIndex = 4;
        // 
        // groupBox55
        // 
        groupBox55.Controls.Add(groupBox59);
        groupBox55.Controls.Add(tableLayoutPanel76);
        groupBox55.Dock = DockStyle.Fill;
        groupBox55.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 162);
        groupBox55.Location = new Point(0, 0);
        groupBox55.Margin = new Padding(4, 3, 4, 3);
        groupBox55.Name = "groupBox55";
        groupBox55.Padding = new Padding(4, 3, 4, 3);
        groupBox55.Size = new Size(235, 705);
        groupBox55.TabIndex = 0;
        groupBox55.TabStop = false;
        groupBox55.Text = "Mühendis Bilgileri";
        // 
        // groupBox59
        // 
        groupBox59.Controls.Add(tableLayoutPanel77);
        groupBox59.Dock = DockStyle.Fill;
        groupBox59.Location = new Point(4, 291);
        groupBox59.Margin = new Padding(4, 3, 4, 3);
        groupBox59.Name = "groupBox59";
        groupBox59.Padding = new Padding(4, 3, 4, 3);
        groupBox59.Size = new Size(227, 411);
        groupBox59.TabIndex = 4;
        groupBox59.TabStop = false;
        groupBox59.Text = "Lisans Bilgileri";
        // 
        // tableLayoutPanel77
        // 
        tableLayoutPanel77.ColumnCount = 2;
        tableLayoutPanel77.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 105F));
        tableLayoutPanel77.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel77.Controls.Add(lbl_bucketReportCount, 1, 3);
        tableLayoutPanel77.Controls.Add(label640, 0, 3);
        tableLayoutPanel77.Controls.Add(lbl_LeftDays, 1, 2);
        tableLayoutPanel77.Controls.Add(label642, 0, 2);
        tableLayoutPanel77.Controls.Add(lbl_ExpDate, 1, 1);
        tableLayoutPanel77.Controls.Add(label644, 0, 1);
        tableLayoutPanel77.Controls.Add(lbl_Plan, 1, 0);
        tableLayoutPanel77.Controls.Add(label646, 0, 0);
        tableLayoutPanel77.Dock = DockStyle.Fill;
        tableLayoutPanel77.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 162);
        tableLayoutPanel77.Location = new Point(4, 20);
        tableLayoutPanel77.Margin = new Padding(4, 3, 4, 3);
        tableLayoutPanel77.Name = "tableLayoutPanel77";
        tableLayoutPanel77.RowCount = 4;
        tableLayoutPanel77.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel77.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
        tableLayoutPanel77.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
        tableLayoutPanel77.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
        tableLayoutPanel77.Size = new Size(219, 388);
        tableLayoutPanel77.TabIndex = 3;
        // 
        // lbl_bucketReportCount
        // 
        lbl_bucketReportCount.AutoSize = true;
        lbl_bucketReportCount.Dock = DockStyle.Fill;
        lbl_bucketReportCount.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucketReportCount.Location = new Point(109, 338);
        lbl_bucketReportCount.Margin = new Padding(4, 0, 4, 0);
        lbl_bucketReportCount.Name = "lbl_bucketReportCount";
        lbl_bucketReportCount.Size = new Size(106, 50);
        lbl_bucketReportCount.TabIndex = 7;
        lbl_bucketReportCount.Text = "0";
        lbl_bucketReportCount.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label640
        // 
        label640.AutoSize = true;
        label640.Dock = DockStyle.Fill;
        label640.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label640.Location = new Point(4, 338);
        label640.Margin = new Padding(4, 0, 4, 0);
        label640.Name = "label640";
        label640.Size = new Size(97, 50);
        label640.TabIndex = 6;
        label640.Text = "Kayıtlı Rapor Sayısı:";
        label640.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_LeftDays
        // 
        lbl_LeftDays.AutoSize = true;
        lbl_LeftDays.Dock = DockStyle.Fill;
        lbl_LeftDays.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_LeftDays.Location = new Point(109, 288);
        lbl_LeftDays.Margin = new Padding(4, 0, 4, 0);
        lbl_LeftDays.Name = "lbl_LeftDays";
        lbl_LeftDays.Size = new Size(106, 50);
        lbl_LeftDays.TabIndex = 5;
        lbl_LeftDays.Text = "0";
        lbl_LeftDays.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label642
        // 
        label642.AutoSize = true;
        label642.Dock = DockStyle.Fill;
        label642.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label642.Location = new Point(4, 288);
        label642.Margin = new Padding(4, 0, 4, 0);
        label642.Name = "label642";
        label642.Size = new Size(97, 50);
        label642.TabIndex = 4;
        label642.Text = "Kalan Gün:";
        label642.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_ExpDate
        // 
        lbl_ExpDate.AutoSize = true;
        lbl_ExpDate.Dock = DockStyle.Fill;
        lbl_ExpDate.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_ExpDate.Location = new Point(109, 238);
        lbl_ExpDate.Margin = new Padding(4, 0, 4, 0);
        lbl_ExpDate.Name = "lbl_ExpDate";
        lbl_ExpDate.Size = new Size(106, 50);
        lbl_ExpDate.TabIndex = 3;
        lbl_ExpDate.Text = "-";
        lbl_ExpDate.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label644
        // 
        label644.AutoSize = true;
        label644.Dock = DockStyle.Fill;
        label644.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label644.Location = new Point(4, 238);
        label644.Margin = new Padding(4, 0, 4, 0);
        label644.Name = "label644";
        label644.Size = new Size(97, 50);
        label644.TabIndex = 2;
        label644.Text = "Bitiş Tarihi:";
        label644.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_Plan
        // 
        lbl_Plan.AutoSize = true;
        lbl_Plan.Dock = DockStyle.Fill;
        lbl_Plan.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_Plan.Location = new Point(109, 0);
        lbl_Plan.Margin = new Padding(4, 0, 4, 0);
        lbl_Plan.Name = "lbl_Plan";
        lbl_Plan.Size = new Size(106, 238);
        lbl_Plan.TabIndex = 1;
        lbl_Plan.Text = "-";
        lbl_Plan.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label646
        // 
        label646.AutoSize = true;
        label646.Dock = DockStyle.Fill;
        label646.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label646.Location = new Point(4, 0);
        label646.Margin = new Padding(4, 0, 4, 0);
        label646.Name = "label646";
        label646.Size = new Size(97, 238);
        label646.TabIndex = 0;
        label646.Text = "Plan:";
        label646.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // tableLayoutPanel76
        // 
        tableLayoutPanel76.ColumnCount = 2;
        tableLayoutPanel76.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 84F));
        tableLayoutPanel76.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        tableLayoutPanel76.Controls.Add(lbl_Mail, 1, 4);
        tableLayoutPanel76.Controls.Add(label610, 0, 4);
        tableLayoutPanel76.Controls.Add(lbl_Phone, 1, 3);
        tableLayoutPanel76.Controls.Add(label612, 0, 3);
        tableLayoutPanel76.Controls.Add(lbl_tAdress, 1, 2);
        tableLayoutPanel76.Controls.Add(label614, 0, 2);
        tableLayoutPanel76.Controls.Add(lbl_Company, 1, 1);
        tableLayoutPanel76.Controls.Add(label618, 0, 1);
        tableLayoutPanel76.Controls.Add(lbl_Name, 1, 0);
        tableLayoutPanel76.Controls.Add(label622, 0, 0);
        tableLayoutPanel76.Dock = DockStyle.Top;
        tableLayoutPanel76.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 162);
        tableLayoutPanel76.Location = new Point(4, 20);
        tableLayoutPanel76.Margin = new Padding(4, 3, 4, 3);
        tableLayoutPanel76.Name = "tableLayoutPanel76";
        tableLayoutPanel76.RowCount = 6;
        tableLayoutPanel76.RowStyles.Add(new RowStyle(SizeType.Percent, 31.21386F));
        tableLayoutPanel76.RowStyles.Add(new RowStyle(SizeType.Percent, 37.57228F));
        tableLayoutPanel76.RowStyles.Add(new RowStyle(SizeType.Percent, 31.21386F));
        tableLayoutPanel76.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
        tableLayoutPanel76.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
        tableLayoutPanel76.RowStyles.Add(new RowStyle(SizeType.Absolute, 12F));
        tableLayoutPanel76.Size = new Size(227, 271);
        tableLayoutPanel76.TabIndex = 2;
        // 
        // lbl_Mail
        // 
        lbl_Mail.AutoSize = true;
        lbl_Mail.Dock = DockStyle.Fill;
        lbl_Mail.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_Mail.Location = new Point(88, 222);
        lbl_Mail.Margin = new Padding(4, 0, 4, 0);
        lbl_Mail.Name = "lbl_Mail";
        lbl_Mail.Size = new Size(135, 35);
        lbl_Mail.TabIndex = 13;
        lbl_Mail.Text = "-";
        lbl_Mail.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label610
        // 
        label610.AutoSize = true;
        label610.Dock = DockStyle.Fill;
        label610.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label610.Location = new Point(4, 222);
        label610.Margin = new Padding(4, 0, 4, 0);
        label610.Name = "label610";
        label610.Size = new Size(76, 35);
        label610.TabIndex = 12;
        label610.Text = "Mail:";
        label610.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_Phone
        // 
        lbl_Phone.AutoSize = true;
        lbl_Phone.Dock = DockStyle.Fill;
        lbl_Phone.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_Phone.Location = new Point(88, 187);
        lbl_Phone.Margin = new Padding(4, 0, 4, 0);
        lbl_Phone.Name = "lbl_Phone";
        lbl_Phone.Size = new Size(135, 35);
        lbl_Phone.TabIndex = 11;
        lbl_Phone.Text = "-";
        lbl_Phone.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label612
        // 
        label612.AutoSize = true;
        label612.Dock = DockStyle.Fill;
        label612.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label612.Location = new Point(4, 187);
        label612.Margin = new Padding(4, 0, 4, 0);
        label612.Name = "label612";
        label612.Size = new Size(76, 35);
        label612.TabIndex = 10;
        label612.Text = "Telefon:";
        label612.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_tAdress
        // 
        lbl_tAdress.AutoSize = true;
        lbl_tAdress.Dock = DockStyle.Fill;
        lbl_tAdress.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_tAdress.Location = new Point(88, 129);
        lbl_tAdress.Margin = new Padding(4, 0, 4, 0);
        lbl_tAdress.Name = "lbl_tAdress";
        lbl_tAdress.Size = new Size(135, 58);
        lbl_tAdress.TabIndex = 9;
        lbl_tAdress.Text = "-";
        lbl_tAdress.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label614
        // 
        label614.AutoSize = true;
        label614.Dock = DockStyle.Fill;
        label614.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label614.Location = new Point(4, 129);
        label614.Margin = new Padding(4, 0, 4, 0);
        label614.Name = "label614";
        label614.Size = new Size(76, 58);
        label614.TabIndex = 8;
        label614.Text = "Adres:";
        label614.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_Company
        // 
        lbl_Company.AutoSize = true;
        lbl_Company.Dock = DockStyle.Fill;
        lbl_Company.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_Company.Location = new Point(88, 58);
        lbl_Company.Margin = new Padding(4, 0, 4, 0);
        lbl_Company.Name = "lbl_Company";
        lbl_Company.Size = new Size(135, 71);
        lbl_Company.TabIndex = 5;
        lbl_Company.Text = "-";
        lbl_Company.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label618
        // 
        label618.AutoSize = true;
        label618.Dock = DockStyle.Fill;
        label618.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label618.Location = new Point(4, 58);
        label618.Margin = new Padding(4, 0, 4, 0);
        label618.Name = "label618";
        label618.Size = new Size(76, 71);
        label618.TabIndex = 4;
        label618.Text = "Firma";
        label618.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_Name
        // 
        lbl_Name.AutoSize = true;
        lbl_Name.Dock = DockStyle.Fill;
        lbl_Name.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_Name.Location = new Point(88, 0);
        lbl_Name.Margin = new Padding(4, 0, 4, 0);
        lbl_Name.Name = "lbl_Name";
        lbl_Name.Size = new Size(135, 58);
        lbl_Name.TabIndex = 1;
        lbl_Name.Text = "-";
        lbl_Name.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label622
        // 
        label622.AutoSize = true;
        label622.Dock = DockStyle.Fill;
        label622.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label622.Location = new Point(4, 0);
        label622.Margin = new Padding(4, 0, 4, 0);
        label622.Name = "label622";
        label622.Size = new Size(76, 58);
        label622.TabIndex = 0;
        label622.Text = "İsim:";
        label622.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // splitContainer22
        // 
        splitContainer22.BorderStyle = BorderStyle.FixedSingle;
        splitContainer22.Dock = DockStyle.Fill;
        splitContainer22.Location = new Point(0, 0);
        splitContainer22.Margin = new Padding(4, 3, 4, 3);
        splitContainer22.Name = "splitContainer22";
        // 
        // splitContainer22.Panel1
        // 
        splitContainer22.Panel1.Controls.Add(splitContainer23);
        // 
        // splitContainer22.Panel2
        // 
        splitContainer22.Panel2.Controls.Add(groupBox57);
        splitContainer22.Size = new Size(913, 707);
        splitContainer22.SplitterDistance = 574;
        splitContainer22.SplitterWidth = 5;
        splitContainer22.TabIndex = 0;
        // 
        // splitContainer23
        // 
        splitContainer23.BorderStyle = BorderStyle.FixedSingle;
        splitContainer23.Dock = DockStyle.Fill;
        splitContainer23.Location = new Point(0, 0);
        splitContainer23.Margin = new Padding(4, 3, 4, 3);
        splitContainer23.Name = "splitContainer23";
        splitContainer23.Orientation = Orientation.Horizontal;
        // 
        // splitContainer23.Panel1
        // 
        splitContainer23.Panel1.Controls.Add(groupBox56);
        // 
        // splitContainer23.Panel2
        // 
        splitContainer23.Panel2.Controls.Add(dt_BucketNames);
        splitContainer23.Panel2.Controls.Add(panel15);
        splitContainer23.Size = new Size(574, 707);
        splitContainer23.SplitterDistance = 362;
        splitContainer23.SplitterWidth = 5;
        splitContainer23.TabIndex = 0;
        // 
        // groupBox56
        // 
        groupBox56.Controls.Add(_map);
        groupBox56.Dock = DockStyle.Fill;
        groupBox56.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        groupBox56.Location = new Point(0, 0);
        groupBox56.Margin = new Padding(4, 3, 4, 3);
        groupBox56.Name = "groupBox56";
        groupBox56.Padding = new Padding(4, 3, 4, 3);
        groupBox56.Size = new Size(572, 360);
        groupBox56.TabIndex = 1;
        groupBox56.TabStop = false;
        groupBox56.Text = "Haritalar";
        // 
        // _map
        // 
        _map.Bearing = 0F;
        _map.CanDragMap = true;
        _map.Dock = DockStyle.Fill;
        _map.EmptyTileColor = Color.Navy;
        _map.GrayScaleMode = false;
        _map.HelperLineOption = GMap.NET.WindowsForms.HelperLineOptions.DontShow;
        _map.LevelsKeepInMemory = 5;
        _map.Location = new Point(4, 18);
        _map.MarkersEnabled = true;
        _map.MaxZoom = 2;
        _map.MinZoom = 2;
        _map.MouseWheelZoomEnabled = true;
        _map.MouseWheelZoomType = GMap.NET.MouseWheelZoomType.MousePositionAndCenter;
        _map.Name = "_map";
        _map.NegativeMode = false;
        _map.PolygonsEnabled = true;
        _map.RetryLoadTile = 0;
        _map.RoutesEnabled = true;
        _map.ScaleMode = GMap.NET.WindowsForms.ScaleModes.Integer;
        _map.SelectedAreaFillColor = Color.FromArgb(33, 65, 105, 225);
        _map.ShowTileGridLines = false;
        _map.Size = new Size(564, 339);
        _map.TabIndex = 0;
        _map.Zoom = 0D;
        // 
        // dt_BucketNames
        // 
        dt_BucketNames.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dt_BucketNames.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dt_BucketNames.Dock = DockStyle.Fill;
        dt_BucketNames.Location = new Point(0, 89);
        dt_BucketNames.Margin = new Padding(4, 3, 4, 3);
        dt_BucketNames.Name = "dt_BucketNames";
        dt_BucketNames.Size = new Size(572, 249);
        dt_BucketNames.TabIndex = 0;
        // 
        // panel15
        // 
        panel15.Controls.Add(flowLayoutPanel5);
        panel15.Controls.Add(label598);
        panel15.Dock = DockStyle.Top;
        panel15.Location = new Point(0, 0);
        panel15.Margin = new Padding(4, 3, 4, 3);
        panel15.Name = "panel15";
        panel15.Size = new Size(572, 89);
        panel15.TabIndex = 1;
        // 
        // flowLayoutPanel5
        // 
        flowLayoutPanel5.Controls.Add(btn_cloudVerileriniCek);
        flowLayoutPanel5.Controls.Add(bthn_ListAllReports);
        flowLayoutPanel5.Dock = DockStyle.Top;
        flowLayoutPanel5.Location = new Point(0, 0);
        flowLayoutPanel5.Margin = new Padding(4, 3, 4, 3);
        flowLayoutPanel5.Name = "flowLayoutPanel5";
        flowLayoutPanel5.Padding = new Padding(12, 12, 0, 0);
        flowLayoutPanel5.Size = new Size(572, 46);
        flowLayoutPanel5.TabIndex = 1;
        // 
        // btn_cloudVerileriniCek
        // 
        btn_cloudVerileriniCek.Location = new Point(16, 15);
        btn_cloudVerileriniCek.Margin = new Padding(4, 3, 4, 3);
        btn_cloudVerileriniCek.Name = "btn_cloudVerileriniCek";
        btn_cloudVerileriniCek.Size = new Size(192, 31);
        btn_cloudVerileriniCek.TabIndex = 0;
        btn_cloudVerileriniCek.Text = "Kayıtlı Raporları Yenile";
        btn_cloudVerileriniCek.UseVisualStyleBackColor = true;
        btn_cloudVerileriniCek.Visible = false;
        // 
        // bthn_ListAllReports
        // 
        bthn_ListAllReports.Enabled = false;
        bthn_ListAllReports.Location = new Point(216, 15);
        bthn_ListAllReports.Margin = new Padding(4, 3, 4, 3);
        bthn_ListAllReports.Name = "bthn_ListAllReports";
        bthn_ListAllReports.Size = new Size(124, 24);
        bthn_ListAllReports.TabIndex = 1;
        bthn_ListAllReports.Text = "Tüm işleri listele";
        bthn_ListAllReports.UseVisualStyleBackColor = true;
        bthn_ListAllReports.Visible = false;
        // 
        // label598
        // 
        label598.Dock = DockStyle.Bottom;
        label598.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label598.ForeColor = SystemColors.GrayText;
        label598.Location = new Point(0, 62);
        label598.Margin = new Padding(4, 0, 4, 0);
        label598.Name = "label598";
        label598.Size = new Size(572, 27);
        label598.TabIndex = 1;
        label598.Text = "Alttaki listeden daha önce yapmış olduğunuz ve bulut sistemimize kaydettiğiniz işleri görebilirsiniz";
        label598.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // groupBox57
        // 
        groupBox57.Controls.Add(dashBoard_solPanel);
        groupBox57.Controls.Add(panel16);
        groupBox57.Controls.Add(flowLayoutPanel6);
        groupBox57.Dock = DockStyle.Fill;
        groupBox57.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 162);
        groupBox57.Location = new Point(0, 0);
        groupBox57.Margin = new Padding(4, 3, 4, 3);
        groupBox57.Name = "groupBox57";
        groupBox57.Padding = new Padding(4, 3, 4, 3);
        groupBox57.Size = new Size(332, 705);
        groupBox57.TabIndex = 2;
        groupBox57.TabStop = false;
        groupBox57.Text = "Önizleme Paneli";
        // 
        // dashBoard_solPanel
        // 
        dashBoard_solPanel.Dock = DockStyle.Fill;
        dashBoard_solPanel.Location = new Point(4, 265);
        dashBoard_solPanel.Margin = new Padding(4, 3, 4, 3);
        dashBoard_solPanel.Name = "dashBoard_solPanel";
        dashBoard_solPanel.Orientation = Orientation.Horizontal;
        // 
        // dashBoard_solPanel.Panel1
        // 
        dashBoard_solPanel.Panel1.Controls.Add(groupBox65);
        dashBoard_solPanel.Size = new Size(324, 394);
        dashBoard_solPanel.SplitterDistance = 182;
        dashBoard_solPanel.TabIndex = 1;
        // 
        // groupBox65
        // 
        groupBox65.Controls.Add(tableLayoutPanel74);
        groupBox65.Dock = DockStyle.Fill;
        groupBox65.Location = new Point(0, 0);
        groupBox65.Margin = new Padding(4, 3, 4, 3);
        groupBox65.Name = "groupBox65";
        groupBox65.Padding = new Padding(4, 3, 4, 3);
        groupBox65.Size = new Size(324, 182);
        groupBox65.TabIndex = 8;
        groupBox65.TabStop = false;
        groupBox65.Text = "Veriler";
        // 
        // tableLayoutPanel74
        // 
        tableLayoutPanel74.ColumnCount = 2;
        tableLayoutPanel74.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 36.64302F));
        tableLayoutPanel74.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 63.35698F));
        tableLayoutPanel74.Controls.Add(lbl_bucket8, 1, 7);
        tableLayoutPanel74.Controls.Add(label609, 0, 7);
        tableLayoutPanel74.Controls.Add(lbl_bucket7, 1, 6);
        tableLayoutPanel74.Controls.Add(label607, 0, 6);
        tableLayoutPanel74.Controls.Add(lbl_bucket6, 1, 5);
        tableLayoutPanel74.Controls.Add(label605, 0, 5);
        tableLayoutPanel74.Controls.Add(lbl_bucket5, 1, 4);
        tableLayoutPanel74.Controls.Add(label603, 0, 4);
        tableLayoutPanel74.Controls.Add(lbl_bucket4, 1, 3);
        tableLayoutPanel74.Controls.Add(label601, 0, 3);
        tableLayoutPanel74.Controls.Add(lbl_bucket3, 1, 2);
        tableLayoutPanel74.Controls.Add(label599, 0, 2);
        tableLayoutPanel74.Controls.Add(lbl_bucket2, 1, 1);
        tableLayoutPanel74.Controls.Add(label597, 0, 1);
        tableLayoutPanel74.Controls.Add(lbl_bucket1, 1, 0);
        tableLayoutPanel74.Controls.Add(label594, 0, 0);
        tableLayoutPanel74.Dock = DockStyle.Fill;
        tableLayoutPanel74.Location = new Point(4, 17);
        tableLayoutPanel74.Margin = new Padding(4, 3, 4, 3);
        tableLayoutPanel74.Name = "tableLayoutPanel74";
        tableLayoutPanel74.RowCount = 8;
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.RowStyles.Add(new RowStyle(SizeType.Percent, 12.5F));
        tableLayoutPanel74.Size = new Size(316, 162);
        tableLayoutPanel74.TabIndex = 1;
        // 
        // lbl_bucket8
        // 
        lbl_bucket8.AutoSize = true;
        lbl_bucket8.Dock = DockStyle.Fill;
        lbl_bucket8.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket8.Location = new Point(119, 140);
        lbl_bucket8.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket8.Name = "lbl_bucket8";
        lbl_bucket8.Size = new Size(193, 22);
        lbl_bucket8.TabIndex = 15;
        lbl_bucket8.Text = "0";
        lbl_bucket8.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label609
        // 
        label609.AutoSize = true;
        label609.Dock = DockStyle.Fill;
        label609.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label609.Location = new Point(4, 140);
        label609.Margin = new Padding(4, 0, 4, 0);
        label609.Name = "label609";
        label609.Size = new Size(107, 22);
        label609.TabIndex = 14;
        label609.Text = "Yatak Katsayısı:";
        label609.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket7
        // 
        lbl_bucket7.AutoSize = true;
        lbl_bucket7.Dock = DockStyle.Fill;
        lbl_bucket7.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket7.Location = new Point(119, 120);
        lbl_bucket7.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket7.Name = "lbl_bucket7";
        lbl_bucket7.Size = new Size(193, 20);
        lbl_bucket7.TabIndex = 13;
        lbl_bucket7.Text = "0";
        lbl_bucket7.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label607
        // 
        label607.AutoSize = true;
        label607.Dock = DockStyle.Fill;
        label607.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label607.Location = new Point(4, 120);
        label607.Margin = new Padding(4, 0, 4, 0);
        label607.Name = "label607";
        label607.Size = new Size(107, 20);
        label607.TabIndex = 12;
        label607.Text = "Konsolide Oturma:";
        label607.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket6
        // 
        lbl_bucket6.AutoSize = true;
        lbl_bucket6.Dock = DockStyle.Fill;
        lbl_bucket6.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket6.Location = new Point(119, 100);
        lbl_bucket6.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket6.Name = "lbl_bucket6";
        lbl_bucket6.Size = new Size(193, 20);
        lbl_bucket6.TabIndex = 11;
        lbl_bucket6.Text = "0";
        lbl_bucket6.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label605
        // 
        label605.AutoSize = true;
        label605.Dock = DockStyle.Fill;
        label605.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label605.Location = new Point(4, 100);
        label605.Margin = new Padding(4, 0, 4, 0);
        label605.Name = "label605";
        label605.Size = new Size(107, 20);
        label605.TabIndex = 10;
        label605.Text = "Ani Oturma:";
        label605.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket5
        // 
        lbl_bucket5.AutoSize = true;
        lbl_bucket5.Dock = DockStyle.Fill;
        lbl_bucket5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket5.Location = new Point(119, 80);
        lbl_bucket5.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket5.Name = "lbl_bucket5";
        lbl_bucket5.Size = new Size(193, 20);
        lbl_bucket5.TabIndex = 9;
        lbl_bucket5.Text = "0";
        lbl_bucket5.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label603
        // 
        label603.AutoSize = true;
        label603.Dock = DockStyle.Fill;
        label603.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label603.Location = new Point(4, 80);
        label603.Margin = new Padding(4, 0, 4, 0);
        label603.Name = "label603";
        label603.Size = new Size(107, 20);
        label603.TabIndex = 8;
        label603.Text = "Sıvılaşma Durumu:";
        label603.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket4
        // 
        lbl_bucket4.AutoSize = true;
        lbl_bucket4.Dock = DockStyle.Fill;
        lbl_bucket4.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket4.Location = new Point(119, 60);
        lbl_bucket4.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket4.Name = "lbl_bucket4";
        lbl_bucket4.Size = new Size(193, 20);
        lbl_bucket4.TabIndex = 7;
        lbl_bucket4.Text = "0";
        lbl_bucket4.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label601
        // 
        label601.AutoSize = true;
        label601.Dock = DockStyle.Fill;
        label601.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label601.Location = new Point(4, 60);
        label601.Margin = new Padding(4, 0, 4, 0);
        label601.Name = "label601";
        label601.Size = new Size(107, 20);
        label601.TabIndex = 6;
        label601.Text = "Taşıma Gücü:";
        label601.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket3
        // 
        lbl_bucket3.AutoSize = true;
        lbl_bucket3.Dock = DockStyle.Fill;
        lbl_bucket3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket3.Location = new Point(119, 40);
        lbl_bucket3.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket3.Name = "lbl_bucket3";
        lbl_bucket3.Size = new Size(193, 20);
        lbl_bucket3.TabIndex = 5;
        lbl_bucket3.Text = "0";
        lbl_bucket3.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label599
        // 
        label599.AutoSize = true;
        label599.Dock = DockStyle.Fill;
        label599.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label599.Location = new Point(4, 40);
        label599.Margin = new Padding(4, 0, 4, 0);
        label599.Name = "label599";
        label599.Size = new Size(107, 20);
        label599.TabIndex = 4;
        label599.Text = "Yass:";
        label599.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket2
        // 
        lbl_bucket2.AutoSize = true;
        lbl_bucket2.Dock = DockStyle.Fill;
        lbl_bucket2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket2.Location = new Point(119, 20);
        lbl_bucket2.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket2.Name = "lbl_bucket2";
        lbl_bucket2.Size = new Size(193, 20);
        lbl_bucket2.TabIndex = 3;
        lbl_bucket2.Text = "0";
        lbl_bucket2.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label597
        // 
        label597.AutoSize = true;
        label597.Dock = DockStyle.Fill;
        label597.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label597.Location = new Point(4, 20);
        label597.Margin = new Padding(4, 0, 4, 0);
        label597.Name = "label597";
        label597.Size = new Size(107, 20);
        label597.TabIndex = 2;
        label597.Text = "Katman Sayısı:";
        label597.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket1
        // 
        lbl_bucket1.AutoSize = true;
        lbl_bucket1.Dock = DockStyle.Fill;
        lbl_bucket1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket1.Location = new Point(119, 0);
        lbl_bucket1.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket1.Name = "lbl_bucket1";
        lbl_bucket1.Size = new Size(193, 20);
        lbl_bucket1.TabIndex = 1;
        lbl_bucket1.Text = "0";
        lbl_bucket1.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label594
        // 
        label594.AutoSize = true;
        label594.Dock = DockStyle.Fill;
        label594.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label594.Location = new Point(4, 0);
        label594.Margin = new Padding(4, 0, 4, 0);
        label594.Name = "label594";
        label594.Size = new Size(107, 20);
        label594.TabIndex = 0;
        label594.Text = "Yerel zemin sınıfı:";
        label594.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // panel16
        // 
        panel16.Controls.Add(tableLayoutPanel75);
        panel16.Controls.Add(groupBox58);
        panel16.Dock = DockStyle.Top;
        panel16.Location = new Point(4, 17);
        panel16.Margin = new Padding(4, 3, 4, 3);
        panel16.Name = "panel16";
        panel16.Size = new Size(324, 248);
        panel16.TabIndex = 0;
        // 
        // tableLayoutPanel75
        // 
        tableLayoutPanel75.ColumnCount = 4;
        tableLayoutPanel75.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 22.45863F));
        tableLayoutPanel75.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.53192F));
        tableLayoutPanel75.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 17.7305F));
        tableLayoutPanel75.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34.75177F));
        tableLayoutPanel75.Controls.Add(lbl_bucket12, 3, 1);
        tableLayoutPanel75.Controls.Add(label608, 2, 1);
        tableLayoutPanel75.Controls.Add(lbl_bucket11, 1, 1);
        tableLayoutPanel75.Controls.Add(label604, 0, 1);
        tableLayoutPanel75.Controls.Add(lbl_bucket10, 3, 0);
        tableLayoutPanel75.Controls.Add(label600, 2, 0);
        tableLayoutPanel75.Controls.Add(lbl_bucket9, 1, 0);
        tableLayoutPanel75.Controls.Add(label596, 0, 0);
        tableLayoutPanel75.Dock = DockStyle.Fill;
        tableLayoutPanel75.Location = new Point(0, 166);
        tableLayoutPanel75.Margin = new Padding(4, 3, 4, 3);
        tableLayoutPanel75.Name = "tableLayoutPanel75";
        tableLayoutPanel75.RowCount = 2;
        tableLayoutPanel75.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tableLayoutPanel75.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        tableLayoutPanel75.Size = new Size(324, 82);
        tableLayoutPanel75.TabIndex = 2;
        // 
        // lbl_bucket12
        // 
        lbl_bucket12.AutoSize = true;
        lbl_bucket12.Dock = DockStyle.Fill;
        lbl_bucket12.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket12.Location = new Point(215, 41);
        lbl_bucket12.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket12.Name = "lbl_bucket12";
        lbl_bucket12.Size = new Size(105, 41);
        lbl_bucket12.TabIndex = 8;
        lbl_bucket12.Text = "0";
        lbl_bucket12.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label608
        // 
        label608.AutoSize = true;
        label608.Dock = DockStyle.Fill;
        label608.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label608.Location = new Point(158, 41);
        label608.Margin = new Padding(4, 0, 4, 0);
        label608.Name = "label608";
        label608.Size = new Size(49, 41);
        label608.TabIndex = 7;
        label608.Text = "Kat Sayısı:";
        label608.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket11
        // 
        lbl_bucket11.AutoSize = true;
        lbl_bucket11.Dock = DockStyle.Fill;
        lbl_bucket11.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket11.Location = new Point(76, 41);
        lbl_bucket11.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket11.Name = "lbl_bucket11";
        lbl_bucket11.Size = new Size(74, 41);
        lbl_bucket11.TabIndex = 6;
        lbl_bucket11.Text = "0";
        lbl_bucket11.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label604
        // 
        label604.AutoSize = true;
        label604.Dock = DockStyle.Fill;
        label604.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label604.Location = new Point(4, 41);
        label604.Margin = new Padding(4, 0, 4, 0);
        label604.Name = "label604";
        label604.Size = new Size(64, 41);
        label604.TabIndex = 5;
        label604.Text = "Temel Tipi:";
        label604.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket10
        // 
        lbl_bucket10.AutoSize = true;
        lbl_bucket10.Dock = DockStyle.Fill;
        lbl_bucket10.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket10.Location = new Point(215, 0);
        lbl_bucket10.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket10.Name = "lbl_bucket10";
        lbl_bucket10.Size = new Size(105, 41);
        lbl_bucket10.TabIndex = 4;
        lbl_bucket10.Text = "0";
        lbl_bucket10.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label600
        // 
        label600.AutoSize = true;
        label600.Dock = DockStyle.Fill;
        label600.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label600.Location = new Point(158, 0);
        label600.Margin = new Padding(4, 0, 4, 0);
        label600.Name = "label600";
        label600.Size = new Size(49, 41);
        label600.TabIndex = 3;
        label600.Text = "Yapı L:";
        label600.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // lbl_bucket9
        // 
        lbl_bucket9.AutoSize = true;
        lbl_bucket9.Dock = DockStyle.Fill;
        lbl_bucket9.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        lbl_bucket9.Location = new Point(76, 0);
        lbl_bucket9.Margin = new Padding(4, 0, 4, 0);
        lbl_bucket9.Name = "lbl_bucket9";
        lbl_bucket9.Size = new Size(74, 41);
        lbl_bucket9.TabIndex = 2;
        lbl_bucket9.Text = "0";
        lbl_bucket9.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label596
        // 
        label596.AutoSize = true;
        label596.Dock = DockStyle.Fill;
        label596.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label596.Location = new Point(4, 0);
        label596.Margin = new Padding(4, 0, 4, 0);
        label596.Name = "label596";
        label596.Size = new Size(64, 41);
        label596.TabIndex = 1;
        label596.Text = "Yapı B:";
        label596.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // groupBox58
        // 
        groupBox58.Controls.Add(label602);
        groupBox58.Controls.Add(btn_DownloadFile);
        groupBox58.Controls.Add(btn_PreviewBucketData);
        groupBox58.Controls.Add(list_bucketSSondajList);
        groupBox58.Dock = DockStyle.Top;
        groupBox58.Location = new Point(0, 0);
        groupBox58.Margin = new Padding(4, 3, 4, 3);
        groupBox58.Name = "groupBox58";
        groupBox58.Padding = new Padding(4, 3, 4, 3);
        groupBox58.Size = new Size(324, 166);
        groupBox58.TabIndex = 0;
        groupBox58.TabStop = false;
        // 
        // label602
        // 
        label602.Dock = DockStyle.Right;
        label602.Location = new Point(74, 17);
        label602.Margin = new Padding(4, 0, 4, 0);
        label602.Name = "label602";
        label602.Size = new Size(128, 146);
        label602.TabIndex = 2;
        label602.Text = "Listeden parsele tıklayıp sondaj listesini çek dediğinizde sondaj listesi yanda görünür";
        // 
        // btn_DownloadFile
        // 
        btn_DownloadFile.Location = new Point(21, 81);
        btn_DownloadFile.Margin = new Padding(4, 3, 4, 3);
        btn_DownloadFile.Name = "btn_DownloadFile";
        btn_DownloadFile.Size = new Size(155, 58);
        btn_DownloadFile.TabIndex = 1;
        btn_DownloadFile.Text = "Seçili Raporu İndir";
        btn_DownloadFile.UseVisualStyleBackColor = true;
        btn_DownloadFile.Click += btn_DownloadFile_Click;
        // 
        // btn_PreviewBucketData
        // 
        btn_PreviewBucketData.Enabled = false;
        btn_PreviewBucketData.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 162);
        btn_PreviewBucketData.Location = new Point(21, 22);
        btn_PreviewBucketData.Margin = new Padding(4, 3, 4, 3);
        btn_PreviewBucketData.Name = "btn_PreviewBucketData";
        btn_PreviewBucketData.Size = new Size(155, 52);
        btn_PreviewBucketData.TabIndex = 0;
        btn_PreviewBucketData.Text = "Seçili Sondaj Listesini Çek";
        btn_PreviewBucketData.UseVisualStyleBackColor = true;
        // 
        // list_bucketSSondajList
        // 
        list_bucketSSondajList.Dock = DockStyle.Right;
        list_bucketSSondajList.FormattingEnabled = true;
        list_bucketSSondajList.ItemHeight = 15;
        list_bucketSSondajList.Location = new Point(202, 17);
        list_bucketSSondajList.Margin = new Padding(4, 3, 4, 3);
        list_bucketSSondajList.Name = "list_bucketSSondajList";
        list_bucketSSondajList.Size = new Size(118, 146);
        list_bucketSSondajList.TabIndex = 0;
        // 
        // flowLayoutPanel6
        // 
        flowLayoutPanel6.BackColor = Color.Transparent;
        flowLayoutPanel6.Controls.Add(btnLastAll);
        flowLayoutPanel6.Controls.Add(btnLastY);
        flowLayoutPanel6.Controls.Add(btnLastM);
        flowLayoutPanel6.Controls.Add(label307);
        flowLayoutPanel6.Dock = DockStyle.Bottom;
        flowLayoutPanel6.FlowDirection = FlowDirection.RightToLeft;
        flowLayoutPanel6.Location = new Point(4, 659);
        flowLayoutPanel6.Margin = new Padding(4, 3, 4, 3);
        flowLayoutPanel6.Name = "flowLayoutPanel6";
        flowLayoutPanel6.Size = new Size(324, 43);
        flowLayoutPanel6.TabIndex = 7;
        // 
        // btnLastAll
        // 
        btnLastAll.AutoSize = true;
        btnLastAll.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 162);
        btnLastAll.Location = new Point(256, 3);
        btnLastAll.Margin = new Padding(4, 3, 4, 3);
        btnLastAll.Name = "btnLastAll";
        btnLastAll.Size = new Size(64, 22);
        btnLastAll.TabIndex = 2;
        btnLastAll.TabStop = true;
        btnLastAll.Text = "Tümü";
        btnLastAll.UseVisualStyleBackColor = true;
        // 
        // btnLastY
        // 
        btnLastY.AutoSize = true;
        btnLastY.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 162);
        btnLastY.Location = new Point(164, 3);
        btnLastY.Margin = new Padding(4, 3, 4, 3);
        btnLastY.Name = "btnLastY";
        btnLastY.Size = new Size(84, 22);
        btnLastY.TabIndex = 1;
        btnLastY.TabStop = true;
        btnLastY.Text = "Son 1 Yıl";
        btnLastY.UseVisualStyleBackColor = true;
        // 
        // btnLastM
        // 
        btnLastM.AutoSize = true;
        btnLastM.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 162);
        btnLastM.Location = new Point(83, 3);
        btnLastM.Margin = new Padding(4, 3, 4, 3);
        btnLastM.Name = "btnLastM";
        btnLastM.Size = new Size(73, 22);
        btnLastM.TabIndex = 0;
        btnLastM.TabStop = true;
        btnLastM.Text = "Son Ay";
        btnLastM.UseVisualStyleBackColor = true;
        // 
        // label307
        // 
        label307.Dock = DockStyle.Left;
        label307.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 162);
        label307.Location = new Point(205, 28);
        label307.Margin = new Padding(4, 0, 4, 0);
        label307.Name = "label307";
        label307.Size = new Size(115, 0);
        label307.TabIndex = 3;
        label307.Text = "Aralık:";
        label307.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // DashboardPanel
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(splitContainer21);
        Name = "DashboardPanel";
        Size = new Size(1155, 707);
        splitContainer21.Panel1.ResumeLayout(false);
        splitContainer21.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitContainer21).EndInit();
        splitContainer21.ResumeLayout(false);
        groupBox55.ResumeLayout(false);
        groupBox59.ResumeLayout(false);
        tableLayoutPanel77.ResumeLayout(false);
        tableLayoutPanel77.PerformLayout();
        tableLayoutPanel76.ResumeLayout(false);
        tableLayoutPanel76.PerformLayout();
        splitContainer22.Panel1.ResumeLayout(false);
        splitContainer22.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitContainer22).EndInit();
        splitContainer22.ResumeLayout(false);
        splitContainer23.Panel1.ResumeLayout(false);
        splitContainer23.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitContainer23).EndInit();
        splitContainer23.ResumeLayout(false);
        groupBox56.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dt_BucketNames).EndInit();
        panel15.ResumeLayout(false);
        flowLayoutPanel5.ResumeLayout(false);
        groupBox57.ResumeLayout(false);
        dashBoard_solPanel.Panel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)dashBoard_solPanel).EndInit();
        dashBoard_solPanel.ResumeLayout(false);
        groupBox65.ResumeLayout(false);
        tableLayoutPanel74.ResumeLayout(false);
        tableLayoutPanel74.PerformLayout();
        panel16.ResumeLayout(false);
        tableLayoutPanel75.ResumeLayout(false);
        tableLayoutPanel75.PerformLayout();
        groupBox58.ResumeLayout(false);
        flowLayoutPanel6.ResumeLayout(false);
        flowLayoutPanel6.PerformLayout();
        ResumeLayout(false);
    }

    private SplitContainer splitContainer21;
    private GroupBox groupBox55;
    private GroupBox groupBox59;
    private TableLayoutPanel tableLayoutPanel77;
    private Label lbl_bucketReportCount;
    private Label label640;
    private Label lbl_LeftDays;
    private Label label642;
    private Label lbl_ExpDate;
    private Label label644;
    private Label lbl_Plan;
    private Label label646;
    private TableLayoutPanel tableLayoutPanel76;
    private Label lbl_Mail;
    private Label label610;
    private Label lbl_Phone;
    private Label label612;
    private Label lbl_tAdress;
    private Label label614;
    private Label lbl_Company;
    private Label label618;
    private Label lbl_Name;
    private Label label622;
    private SplitContainer splitContainer22;
    private SplitContainer splitContainer23;
    private GroupBox groupBox56;
    private DataGridView dt_BucketNames;
    private Panel panel15;
    private FlowLayoutPanel flowLayoutPanel5;
    private Button btn_cloudVerileriniCek;
    private Button bthn_ListAllReports;
    private Label label598;
    private GroupBox groupBox57;
    private SplitContainer dashBoard_solPanel;
    private GroupBox groupBox65;
    private TableLayoutPanel tableLayoutPanel74;
    private Label lbl_bucket8;
    private Label label609;
    private Label lbl_bucket7;
    private Label label607;
    private Label lbl_bucket6;
    private Label label605;
    private Label lbl_bucket5;
    private Label label603;
    private Label lbl_bucket4;
    private Label label601;
    private Label lbl_bucket3;
    private Label label599;
    private Label lbl_bucket2;
    private Label label597;
    private Label lbl_bucket1;
    private Label label594;
    private Panel panel16;
    private TableLayoutPanel tableLayoutPanel75;
    private Label lbl_bucket12;
    private Label label608;
    private Label lbl_bucket11;
    private Label label604;
    private Label lbl_bucket10;
    private Label label600;
    private Label lbl_bucket9;
    private Label label596;
    private GroupBox groupBox58;
    private Label label602;
    private Button btn_DownloadFile;
    private Button btn_PreviewBucketData;
    private ListBox list_bucketSSondajList;
    private FlowLayoutPanel flowLayoutPanel6;
    private RadioButton btnLastAll;
    private RadioButton btnLastY;
    private RadioButton btnLastM;
    private Label label307;
    private GMap.NET.WindowsForms.GMapControl _map;
}
