/*
 * Shows a map of saved reports, the user's license details and a grid of report files held by a
 * LicenseSession. RaporlariYukleAsync lists the files and turns each well-formed file name into a
 * grid row and a map pushpin. Only when the listing succeeds does it keep the session in _lisans.
 * SeciliDosyayiIndirAsync downloads the selected row's file through that stored session, so it
 * returns null until a listing has succeeded.
 */
using System.Data;
using System.Globalization;
using GeoShared;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;

namespace DashBoard;

public partial class DashboardPanel : UserControl
{
    public DashboardPanel()
    {
        InitializeComponent();
        GMapProvider.UserAgent = "QuadeLin/1.0 (https://www.mapclient.example; contact: info@mapclient.example)";
        // ServerOnly makes GMap fetch every tile from the server instead of its local cache.
        GMaps.Instance.Mode=GMap.NET.AccessMode.ServerOnly;
        _map.MapProvider = GoogleHybridMapProvider.Instance;
        _map.Position = new PointLatLng(39.0, 35.0);
        // InitializeComponent fixes both zoom limits at 2, so these lines widen the range to 2–18
        // before the start zoom of 6 is set.
        _map.MinZoom = 2;
        _map.MaxZoom = 18;
        _map.Zoom = 6;

        // Field initializers run before this body, so _markers already exists here. The overlay
        // must be on the map for its markers to be drawn.
        _map.Overlays.Add(_markers);

        // Örnek: İstanbul
        AddMarker(41.0082, 28.9784, "İstanbul");
    }

    /// <summary>
    /// AddMarker fills this overlay and RaporlariYukleAsync clears it, so the constructor's sample
    /// marker disappears after the first successful listing.
    /// </summary>
    private readonly GMapOverlay
        _markers = new("markers");

    public void AddMarker(double lat, double lng, string tip)
    {
        var marker = new GMarkerGoogle(
            new PointLatLng(lat, lng),
            GMarkerGoogleType.red_pushpin)
        {
            ToolTipText = tip
        };

        _markers.Markers.Add(marker);
    }

    public void LisansBilgisiniGoster(SessionInfo info)
    {
        string jeo = "";
        string zem = "";
        string şev = "";
        string ist = "";
        string ikz = "";
        string kaz = "";
        string skz = "";
        string Ver = "";
        string ZemD = "";
        lbl_Name.Text = info.Name ?? "";
        lbl_Mail.Text = info.Email ?? "";
        lbl_Company.Text = info.Company ?? "";
        lbl_ExpDate.Text = $"{info.LicenseExpiresAt.ToLocalTime():dd.MM.yyyy HH:mm}";

        // Each module whose flag is exactly 1 adds its translated name and a newline. With no such
        // module, lbl_Plan ends up empty.
        if (info.Modules.Geo == 1)
        {
            jeo = GeoCeviri.T("Geoteknik") + "\n";
        }

        if (info.Modules.Jet == 1)
        {
            zem = GeoCeviri.T("Zemin İyileştirme") + "\n";
        }

        if (info.Modules.Renvefen == 1)
        {
            şev = GeoCeviri.T("Şev Analizi") + "\n";
        }

        if (info.Modules.Ist == 1)
        {
            ist = GeoCeviri.T("Dayanma Yapıları") + "\n";
        }

        if (info.Modules.Iksa == 1)
        {
            ikz = GeoCeviri.T("İksa Yapıları") + "\n";
        }

        if (info.Modules.Kazik == 1)
        {
            kaz = GeoCeviri.T("Kazıklı Temeller") + "\n";
        }

        if (info.Modules.Leak == 1)
        {
            skz = GeoCeviri.T("Sızma") + "\n";
        }

        if (info.Modules.VeriR == 1)
        {
            Ver = GeoCeviri.T("Veri Raporu") + "\n";
        }

        if (info.Modules.ZeminD == 1)
        {
            ZemD = GeoCeviri.T("Sahaya Özel Davranış Analizleri") + "\n";
        }

        // The order of this concatenation, not the order of the checks above, sets the order of
        // the listed plans.
        var Planlar = jeo + Ver + zem + şev + kaz + ist + ikz + skz + ZemD;
        lbl_Plan.Text = Planlar;
    }

    public async Task RaporlariYukleAsync(LicenseSession lisans)
    {
        // Bucket'taki raporları listeler
        var result = await lisans.ListFilesAsync();

        if (!result.Ok)
        {
            MessageBox.Show(this, GeoMessages.Tr(result.Code, result.Message));
            return;
        }

        var table = new DataTable();
        table.Columns.Add("İl", typeof(string));
        table.Columns.Add("İlçe", typeof(string));
        table.Columns.Add("Ada", typeof(string));
        table.Columns.Add("Parsel", typeof(string));
        table.Columns.Add("Enlem", typeof(string));
        table.Columns.Add("Boylam", typeof(string));
        table.Columns.Add("Tarih", typeof(string));
        table.Columns.Add("Dosya", typeof(string));
        _markers.Markers.Clear();

        foreach (var f in result.Data)
        {
            var fileName = Path.GetFileName(f.Name);
            if (!fileName.EndsWith(".geos", StringComparison.OrdinalIgnoreCase))
                continue;

            // Strips the five-character ".geos" suffix. For example,
            // "A&&B&&12&&7&&39,9&&32,8.geos" splits into six parts, and "39,9" parses as 39.9
            // after the comma swap.
            var baseName = fileName[..^5];
            // A file is skipped, with no row and no marker, if its name splits into anything other
            // than six or seven parts or if either coordinate fails to parse.
            var parts = baseName.Split("&&");
         

            // il&&ilçe&&ada&&parsel&&enlem&&boylam
            if (parts.Length != 6 && parts.Length != 7)
                continue;

            if (!double.TryParse(parts[4].Replace(',', '.'),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out var lat))
                continue;

            if (!double.TryParse(parts[5].Replace(',', '.'),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                continue;

            // An unparseable CreatedAt leaves the Tarih cell empty rather than skipping the file.
            var dateStr = DateTimeOffset.TryParse(f.CreatedAt,
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var dto)
                ? dto.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)
                : "";


            // The coordinates go into the grid as their original text. The full f.Name goes into
            // the Dosya column, which the download reads later.
            table.Rows.Add(
                parts[0], // İl
                parts[1], // İlçe
                parts[2], // Ada
                parts[3], // Parsel
                parts[4], // Enlem
                parts[5], // Boylam
                dateStr,
                f.Name
            );

            AddMarker(lat, lng, "Ada:" + parts[2] + " Parsel: " + parts[3]);

        }

        dt_BucketNames.DataSource = table;

       
        lbl_bucketReportCount.Text = table.Rows.Count.ToString();
        // The column is hidden rather than removed because SeciliDosyayiIndirAsync still reads it
        // from the selected row.
        dt_BucketNames.Columns["Dosya"]!.Visible = false;

        // Set only after a successful listing, because a failed listing returns above and keeps
        // any earlier session.
        _lisans=lisans;
    }

    private GeoShared.LicenseSession? _lisans;




    public async Task<string?> SeciliDosyayiIndirAsync()
    {
        if (_lisans == null) return null;
        if (dt_BucketNames.CurrentRow == null)
        {
            MessageBox.Show(this, GeoCeviri.T("Lütfen bir rapor seçin."));
            return null;
        }

        var fileName = dt_BucketNames.CurrentRow.Cells["Dosya"].Value?.ToString() ?? "";
        if (fileName.Length == 0) return null;
        var il = dt_BucketNames.CurrentRow.Cells["İl"].Value.ToString();
        var ilce = dt_BucketNames.CurrentRow.Cells["İlçe"].Value.ToString();
        var ada = dt_BucketNames.CurrentRow.Cells["Ada"].Value.ToString();
        var parsel = dt_BucketNames.CurrentRow.Cells["Parsel"].Value.ToString();

        // For example, İl A, İlçe B, Ada 12 and Parsel 7 suggest the name "12 Ada 7 Parsel B A".
        string yeniAd = $"{ada} Ada {parsel} Parsel {ilce} {il}";
        using var dlg = new SaveFileDialog
        {
            FileName = yeniAd,
            Filter = GeoCeviri.T("GEOS dosyası") + "|*.geos"
        };

        if (dlg.ShowDialog(this) != DialogResult.OK)
            return null;

        // Returns the chosen path only when the download succeeds. A missing session, a cancelled
        // dialog or a failed result all give null.
        var result = await _lisans.DownloadFileAsync(fileName, dlg.FileName);
        if (!result.Ok)
        {
            MessageBox.Show(this, GeoMessages.Tr(result.Code, result.Message));
            return null;
        }



        // Dönüş: indirilen dosyanın tam yolu
        return dlg.FileName;
    }

    /// <summary>
    /// The returned path is discarded here, and a failed result has already been shown in a message
    /// box inside the call.
    /// </summary>
    private async void btn_DownloadFile_Click(object sender, EventArgs e)
    {
        await SeciliDosyayiIndirAsync();
    }
}
