/*
 * A WinForms tab that edits the project's wells, neighbouring structures and monitoring points,
 * plus its initial water level. Bagla supplies a project getter and a change callback, and every
 * handler does nothing until it has been called. Tazele copies the model into the three grids and
 * the level box while the yukleniyor flag blocks write-back. Each grid's CellValueChanged handler
 * rereads the whole edited row into the model object kept in that row's Tag. The add and delete
 * buttons change a model list and then rebuild every grid through Tazele before calling the
 * callback.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Ui.Sekmeler;

/// <summary>
/// Su indirme kuyuları, komşu yapılar ve izleme noktaları. Su kotu boşsa
/// otomatik hesaplanan değer gösterilir.
/// </summary>
public sealed class SuIndirmeSekmesi : UserControl
{
    private const string YaziTipi = "";
    private const string KalinYaziTipi = "";

    /// <summary>
    /// Stays null until Bagla runs, and each handler checks it first.
    /// </summary>
    private Func<GarnerexProjeModeli>? projeGetir;
    private Action? degistiBildir;
    /// <summary>
    /// True only inside Tazele's try block. The finally clears it even if filling throws, so
    /// editing is not left blocked.
    /// </summary>
    private bool yukleniyor;

    private IContainer? components;
    private Label baslikEtiketi = null!;
    private Label aciklamaEtiketi = null!;
    private Panel suKotuPaneli = null!;
    private Label suKotuEtiketi = null!;
    private NumericUpDown suKotuKutusu = null!;
    private CheckBox otomatikSuKotuKutusu = null!;
    private SplitContainer bolucu = null!;
    private GroupBox kuyuGrubu = null!;
    private DataGridView kuyuTablosu = null!;
    private DataGridViewTextBoxColumn kuyuAdSutunu = null!;
    private DataGridViewTextBoxColumn kuyuXSutunu = null!;
    private DataGridViewTextBoxColumn kuyuFiltreUstSutunu = null!;
    private DataGridViewTextBoxColumn kuyuFiltreAltSutunu = null!;
    private DataGridViewTextBoxColumn kuyuSuKotuSutunu = null!;
    private DataGridViewTextBoxColumn kuyuDebiSutunu = null!;
    private DataGridViewTextBoxColumn kuyuAralikSutunu = null!;
    private DataGridViewTextBoxColumn kuyuYaricapSutunu = null!;
    private FlowLayoutPanel kuyuButonPaneli = null!;
    private Button kuyuEkleButonu = null!;
    private Button kuyuSilButonu = null!;
    private Label kuyuNotEtiketi = null!;
    private GroupBox yapiGrubu = null!;
    private DataGridView yapiTablosu = null!;
    private DataGridViewTextBoxColumn yapiAdSutunu = null!;
    private DataGridViewTextBoxColumn yapiX1Sutunu = null!;
    private DataGridViewTextBoxColumn yapiX2Sutunu = null!;
    private DataGridViewTextBoxColumn yapiYukseklikSutunu = null!;
    private DataGridViewTextBoxColumn yapiTemelKotuSutunu = null!;
    private DataGridViewTextBoxColumn yapiSekilDegistirmeSutunu = null!;
    private FlowLayoutPanel yapiButonPaneli = null!;
    private Button yapiEkleButonu = null!;
    private Button yapiSilButonu = null!;
    private Label yapiNotEtiketi = null!;
    private GroupBox izlemeGrubu = null!;
    private DataGridView izlemeTablosu = null!;
    private DataGridViewTextBoxColumn izlemeAdSutunu = null!;
    private DataGridViewTextBoxColumn izlemeXSutunu = null!;
    private DataGridViewTextBoxColumn izlemeYSutunu = null!;
    private FlowLayoutPanel izlemeButonPaneli = null!;
    private Button izlemeEkleButonu = null!;
    private Button izlemeSilButonu = null!;

    public SuIndirmeSekmesi()
    {
        InitializeComponent();
        // Panel2 keeps its width on later resizes. Only the wells panel grows or shrinks.
        bolucu.FixedPanel = FixedPanel.Panel2;
        bool ilkBoyutlama = true;
        bolucu.SizeChanged += (_, _) =>
        {
            // Runs once, on the first size of at least 900 px. A width of 1200 gives 640 to the
            // wells panel and 560 to the right.
            if (!ilkBoyutlama || bolucu.Width < 900)
            {
                return;
            }
            ilkBoyutlama = false;
            // Math.Max keeps the wells panel at least 420 px wide. At exactly 900 px, 900 - 560 =
            // 340, so 420 is used.
            bolucu.SplitterDistance = Math.Max(420, bolucu.Width - 560);
        };
    }

    /// <summary>
    /// The project is fetched on each use, so a replaced project is picked up. The callback runs
    /// after every model change made here.
    /// </summary>
    public void Bagla(Func<GarnerexProjeModeli> proje, Action degisti)
    {
        projeGetir = proje;
        degistiBildir = degisti;
    }

    /// <summary>
    /// Clearing the rows drops the old Tags, so after a rebuild every row points at an object in
    /// the current project. The project is fetched once per call.
    /// </summary>
    public void Tazele()
    {
        // Does nothing before Bagla is called.
        if (projeGetir == null)
        {
            return;
        }
        GarnerexProjeModeli m = projeGetir();
        // The flag stops handlers from writing back into the model while rows and boxes are being
        // filled. Setting Checked, Value or a cell here raises the same change events that user
        // edits raise.
        yukleniyor = true;
        try
        {
            // Su kotu — boşsa otomatik.
            otomatikSuKotuKutusu.Checked = double.IsNaN(m.BaslangicSuKotuM);
            double su = m.EtkinBaslangicSuKotuM;
            // NaN is shown as 0. The value is clamped to the box's own -1000..5000 range, because
            // NumericUpDown.Value throws outside Minimum/Maximum.
            suKotuKutusu.Value = (decimal)Math.Clamp(double.IsNaN(su) ? 0 : su, -1000, 5000);
            // The box is disabled in automatic mode, so the computed level it shows cannot be
            // edited until the checkbox is cleared.
            suKotuKutusu.Enabled = !otomatikSuKotuKutusu.Checked;

            // Kuyular.
            kuyuTablosu.Rows.Clear();
            // Each row's Tag holds its model object, which the edit and delete handlers use to
            // find it.
            foreach (Kuyu k in m.Kesit.Kuyular)
            {
                // Flow is shown in L/s and stored in m³/s, so 0.002 is shown as "2". A NaN flow
                // shows as an empty cell.
                int satir = kuyuTablosu.Rows.Add(k.Ad, Yaz(k.XM), Yaz(k.FiltreUstKotM), Yaz(k.FiltreAltKotM),
                    Yaz(k.SuKotuM), double.IsNaN(k.DebiM3s) ? "" : Yaz(k.DebiM3s * 1000), Yaz(k.AralikM), Yaz(k.YaricapM));
                kuyuTablosu.Rows[satir].Tag = k;
            }

            // Komşu yapılar.
            yapiTablosu.Rows.Clear();
            foreach (KomsuYapi g in m.KomsuYapilar)
            {
                // Strain is shown as a percentage, so 0.001 is shown as "0.1".
                int satir = yapiTablosu.Rows.Add(g.Ad, Yaz(g.X1M), Yaz(g.X2M), Yaz(g.YukseklikM), Yaz(g.TemelKotuM), Yaz(g.YatayBirimSekilDegistirme * 100));
                yapiTablosu.Rows[satir].Tag = g;
            }

            // İzleme noktaları.
            izlemeTablosu.Rows.Clear();
            foreach (IzlemeNoktasi n in m.IzlemeNoktalari)
            {
                int satir = izlemeTablosu.Rows.Add(n.Ad, Yaz(n.XM), Yaz(n.YM));
                izlemeTablosu.Rows[satir].Tag = n;
            }
        }
        finally
        {
            yukleniyor = false;
        }
    }

    /// <summary>
    /// Both the level box's ValueChanged and the checkbox's CheckedChanged use this handler.
    /// Checking automatic stores NaN, which Tazele later reads back as checked. The box keeps its
    /// current number until the next Tazele.
    /// </summary>
    private void SuKotu_Degisti(object? sender, EventArgs e)
    {
        if (yukleniyor || projeGetir == null)
        {
            return;
        }
        // Unchecking automatic stores whatever the box shows, which is the last effective level,
        // as an explicit level.
        projeGetir().BaslangicSuKotuM = otomatikSuKotuKutusu.Checked ? double.NaN : (double)suKotuKutusu.Value;
        suKotuKutusu.Enabled = !otomatikSuKotuKutusu.Checked;
        degistiBildir?.Invoke();
    }

    private void KuyuEkle_Click(object? sender, EventArgs e)
    {
        if (projeGetir == null)
        {
            return;
        }
        GarnerexProjeModeli m = projeGetir();
        KesitTanimi? t = m.Kesit.Tanim;
        // Without a section definition, ground is 0 and the well goes at X = 10. With ground at
        // 100 m, the filter runs from 98 to 92 and the water level is 94.
        double zemin = t?.AraziKotuM ?? 0;
        // Count is read before Add, so with 3 wells the new one is KY-4. After a removal, a new
        // name can repeat an existing one. The filter spans 2 to 8 m below ground and the water
        // level is 6 m below ground.
        m.Kesit.Kuyular.Add(new Kuyu
        {
            Ad = $"KY-{m.Kesit.Kuyular.Count + 1}",
            XM = t == null ? 10 : t.GenislikM / 2,
            FiltreUstKotM = zemin - 2,
            FiltreAltKotM = zemin - 8,
            SuKotuM = zemin - 6,
            AralikM = 5,
            YaricapM = 0.15
        });
        // Rebuilds every table from the model before reporting the change.
        Tazele();
        degistiBildir?.Invoke();
    }

    /// <summary>
    /// If the current row's Tag is not a Kuyu, or that well is no longer in the list, nothing is
    /// removed and the callback is not raised.
    /// </summary>
    private void KuyuSil_Click(object? sender, EventArgs e)
    {
        if (projeGetir == null || kuyuTablosu.CurrentRow == null)
        {
            return;
        }
        List<Kuyu> liste = projeGetir().Kesit.Kuyular;
        int i = kuyuTablosu.CurrentRow.Tag is Kuyu secili ? liste.IndexOf(secili) : -1;
        // Each row carries its well in Tag, so the list index does not depend on the row order.
        if (i >= 0 && i < liste.Count)
        {
            liste.RemoveAt(i);
            Tazele();
            degistiBildir?.Invoke();
        }
    }

    /// <summary>
    /// Runs after an edit to a cell is committed. The Tag is preferred, with the list item at the
    /// same index as a fallback. A null name cell becomes an empty name.
    /// </summary>
    private void KuyuTablosu_HucreDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        if (yukleniyor || projeGetir == null || e.RowIndex < 0)
        {
            return;
        }
        List<Kuyu> liste = projeGetir().Kesit.Kuyular;
        // Ignores rows that have no matching item in the list.
        if (e.RowIndex >= liste.Count)
        {
            return;
        }
        Kuyu k = kuyuTablosu.Rows[e.RowIndex].Tag as Kuyu ?? liste[e.RowIndex];
        DataGridViewRow row = kuyuTablosu.Rows[e.RowIndex];
        k.Ad = (row.Cells[0].Value?.ToString() ?? "").Trim();
        // The whole row is reread, not just the edited cell; Yaz shows up to 15 significant
        // digits, so unedited values are not read back rounded. X and the filter levels keep their
        // previous value when the cell cannot be parsed.
        k.XM = Oku(row.Cells[1].Value, k.XM);
        k.FiltreUstKotM = Oku(row.Cells[2].Value, k.FiltreUstKotM);
        k.FiltreAltKotM = Oku(row.Cells[3].Value, k.FiltreAltKotM);
        // With no fallback, an empty or unparsable cell stores NaN here and for spacing.
        k.SuKotuM = Oku(row.Cells[4].Value);
        double debiLt = Oku(row.Cells[5].Value);
        // Converts L/s back to m³/s: "2" becomes 0.002. An empty cell stays NaN.
        k.DebiM3s = double.IsNaN(debiLt) ? double.NaN : debiLt / 1000.0;
        k.AralikM = Oku(row.Cells[6].Value);
        double r = Oku(row.Cells[7].Value);
        // An empty radius falls back to 0.15, the same radius KuyuEkle uses.
        k.YaricapM = double.IsNaN(r) ? 0.15 : r;
        degistiBildir?.Invoke();
    }

    private void YapiEkle_Click(object? sender, EventArgs e)
    {
        if (projeGetir == null)
        {
            return;
        }
        // X2 is 3 m short of the excavation's left edge. With that edge at 10 m, X2 is 7; with it
        // at 4 m, the result of 1 is raised to 2.5. Without a section or an excavation, X2 is 12.
        // Strain is not set here.
        GarnerexProjeModeli m = projeGetir();
        KesitTanimi? t = m.Kesit.Tanim;
        m.KomsuYapilar.Add(new KomsuYapi
        {
            Ad = $"YP-{m.KomsuYapilar.Count + 1}",
            X1M = 2.0,
            X2M = t == null || !t.KaziVar ? 12.0 : Math.Max(2.5, t.KaziSolXM - 3.0),
            YukseklikM = 9.0,
            TemelKotuM = t?.AraziKotuM ?? 0
        });
        Tazele();
        degistiBildir?.Invoke();
    }

    /// <summary>
    /// Follows the same removal rule as KuyuSil: nothing happens unless the selected row's
    /// structure is still in the list.
    /// </summary>
    private void YapiSil_Click(object? sender, EventArgs e)
    {
        if (projeGetir == null || yapiTablosu.CurrentRow == null)
        {
            return;
        }
        List<KomsuYapi> liste = projeGetir().KomsuYapilar;
        int i = yapiTablosu.CurrentRow.Tag is KomsuYapi secili ? liste.IndexOf(secili) : -1;
        if (i >= 0 && i < liste.Count)
        {
            liste.RemoveAt(i);
            Tazele();
            degistiBildir?.Invoke();
        }
    }

    /// <summary>
    /// The name is trimmed. X1, X2 and height keep their previous values when a cell cannot be
    /// parsed.
    /// </summary>
    private void YapiTablosu_HucreDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        if (yukleniyor || projeGetir == null || e.RowIndex < 0)
        {
            return;
        }
        List<KomsuYapi> liste = projeGetir().KomsuYapilar;
        if (e.RowIndex >= liste.Count)
        {
            return;
        }
        KomsuYapi g = yapiTablosu.Rows[e.RowIndex].Tag as KomsuYapi ?? liste[e.RowIndex];
        DataGridViewRow row = yapiTablosu.Rows[e.RowIndex];
        g.Ad = (row.Cells[0].Value?.ToString() ?? "").Trim();
        g.X1M = Oku(row.Cells[1].Value, g.X1M);
        g.X2M = Oku(row.Cells[2].Value, g.X2M);
        g.YukseklikM = Oku(row.Cells[3].Value, g.YukseklikM);
        // With no fallback, an empty or unparsable foundation level becomes NaN.
        g.TemelKotuM = Oku(row.Cells[4].Value);
        double epsY = Oku(row.Cells[5].Value);
        // Percent back to a ratio: "0.1" becomes 0.001. An empty cell means 0, not NaN.
        g.YatayBirimSekilDegistirme = double.IsNaN(epsY) ? 0 : epsY / 100.0;
        degistiBildir?.Invoke();
    }

    private void IzlemeEkle_Click(object? sender, EventArgs e)
    {
        if (projeGetir == null)
        {
            return;
        }
        // With a section 40 m wide and ground at 100 m, the point is placed at X = 10, Y = 95.
        // Without a section it is placed at X = 5, Y = -5.
        GarnerexProjeModeli m = projeGetir();
        KesitTanimi? t = m.Kesit.Tanim;
        double zemin = t?.AraziKotuM ?? 0;
        m.IzlemeNoktalari.Add(new IzlemeNoktasi
        {
            Ad = $"IN-{m.IzlemeNoktalari.Count + 1}",
            XM = t == null ? 5 : t.GenislikM / 4,
            YM = zemin - 5
        });
        Tazele();
        degistiBildir?.Invoke();
    }

    private void IzlemeSil_Click(object? sender, EventArgs e)
    {
        if (projeGetir == null || izlemeTablosu.CurrentRow == null)
        {
            return;
        }
        List<IzlemeNoktasi> liste = projeGetir().IzlemeNoktalari;
        int i = izlemeTablosu.CurrentRow.Tag is IzlemeNoktasi secili ? liste.IndexOf(secili) : -1;
        if (i >= 0 && i < liste.Count)
        {
            liste.RemoveAt(i);
            Tazele();
            degistiBildir?.Invoke();
        }
    }

    /// <summary>
    /// Both coordinates fall back to their previous values on bad input, so this grid never stores
    /// NaN.
    /// </summary>
    private void IzlemeTablosu_HucreDegisti(object? sender, DataGridViewCellEventArgs e)
    {
        if (yukleniyor || projeGetir == null || e.RowIndex < 0)
        {
            return;
        }
        List<IzlemeNoktasi> liste = projeGetir().IzlemeNoktalari;
        if (e.RowIndex >= liste.Count)
        {
            return;
        }
        IzlemeNoktasi n = izlemeTablosu.Rows[e.RowIndex].Tag as IzlemeNoktasi ?? liste[e.RowIndex];
        DataGridViewRow row = izlemeTablosu.Rows[e.RowIndex];
        n.Ad = (row.Cells[0].Value?.ToString() ?? "").Trim();
        n.XM = Oku(row.Cells[1].Value, n.XM);
        n.YM = Oku(row.Cells[2].Value, n.YM);
        degistiBildir?.Invoke();
    }

    /// <summary>
    /// Attached to the DataError event of all three grids.
    /// </summary>
    private void Tablo_VeriHatasi(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Having a handler suppresses the grid's default error dialog, and the exception is not
        // rethrown.
        e.ThrowException = false;
    }

    /// <summary>
    /// NaN becomes an empty cell. G15 hides the last-digit noise that the ×1000 and ×100 unit
    /// conversions can leave. Because Oku accepts either a comma or a dot, text written with
    /// OrtakDil.Kultur parses back.
    /// </summary>
    private static string Yaz(double v) =>
        double.IsNaN(v) ? "" : v.ToString("G15", OrtakDil.Kultur);

    /// <summary>
    /// NumberStyles.Float also accepts a sign and an exponent, so "1e3" reads as 1000. An empty or
    /// all-blank cell returns the fallback without parsing.
    /// </summary>
    private static double Oku(object? v, double varsayilan = double.NaN)
    {
        // Accepts either "2,5" or "2.5". Thousands separators are not allowed, so "1,234.5" fails
        // and yields the fallback.
        string s = (v?.ToString() ?? "").Trim().Replace(',', '.');
        return s.Length > 0 && double.TryParse(s, NumberStyles.Float,
            CultureInfo.InvariantCulture, out double x) ? x : varsayilan;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Called once from the constructor, and all event handlers are attached here.
    /// otomatikSuKotuKutusu.Checked is set before CheckedChanged is subscribed, so no handler runs
    /// during setup. In each container, controls added later are docked first. So the title sits at
    /// the very top, then the description and the level row, and the splitter fills the rest. In
    /// each group the button panel sits at the very bottom, with the note label above it.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        baslikEtiketi = new Label();
        aciklamaEtiketi = new Label();
        suKotuPaneli = new Panel();
        suKotuEtiketi = new Label();
        suKotuKutusu = new NumericUpDown();
        otomatikSuKotuKutusu = new CheckBox();
        bolucu = new SplitContainer();
        kuyuGrubu = new GroupBox();
        kuyuTablosu = new DataGridView();
        kuyuAdSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuAdSutunu) };
        kuyuXSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuXSutunu) };
        kuyuFiltreUstSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuFiltreUstSutunu) };
        kuyuFiltreAltSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuFiltreAltSutunu) };
        kuyuSuKotuSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuSuKotuSutunu) };
        kuyuDebiSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuDebiSutunu) };
        kuyuAralikSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuAralikSutunu) };
        kuyuYaricapSutunu = new DataGridViewTextBoxColumn { Name = nameof(kuyuYaricapSutunu) };
        kuyuButonPaneli = new FlowLayoutPanel();
        kuyuEkleButonu = new Button();
        kuyuSilButonu = new Button();
        kuyuNotEtiketi = new Label();
        yapiGrubu = new GroupBox();
        yapiTablosu = new DataGridView();
        yapiAdSutunu = new DataGridViewTextBoxColumn { Name = nameof(yapiAdSutunu) };
        yapiX1Sutunu = new DataGridViewTextBoxColumn { Name = nameof(yapiX1Sutunu) };
        yapiX2Sutunu = new DataGridViewTextBoxColumn { Name = nameof(yapiX2Sutunu) };
        yapiYukseklikSutunu = new DataGridViewTextBoxColumn { Name = nameof(yapiYukseklikSutunu) };
        yapiTemelKotuSutunu = new DataGridViewTextBoxColumn { Name = nameof(yapiTemelKotuSutunu) };
        yapiSekilDegistirmeSutunu = new DataGridViewTextBoxColumn { Name = nameof(yapiSekilDegistirmeSutunu) };
        yapiButonPaneli = new FlowLayoutPanel();
        yapiEkleButonu = new Button();
        yapiSilButonu = new Button();
        yapiNotEtiketi = new Label();
        izlemeGrubu = new GroupBox();
        izlemeTablosu = new DataGridView();
        izlemeAdSutunu = new DataGridViewTextBoxColumn { Name = nameof(izlemeAdSutunu) };
        izlemeXSutunu = new DataGridViewTextBoxColumn { Name = nameof(izlemeXSutunu) };
        izlemeYSutunu = new DataGridViewTextBoxColumn { Name = nameof(izlemeYSutunu) };
        izlemeButonPaneli = new FlowLayoutPanel();
        izlemeEkleButonu = new Button();
        izlemeSilButonu = new Button();

        ((ISupportInitialize)suKotuKutusu).BeginInit();
        ((ISupportInitialize)bolucu).BeginInit();
        ((ISupportInitialize)kuyuTablosu).BeginInit();
        ((ISupportInitialize)yapiTablosu).BeginInit();
        ((ISupportInitialize)izlemeTablosu).BeginInit();
        suKotuPaneli.SuspendLayout();
        bolucu.Panel1.SuspendLayout();
        bolucu.Panel2.SuspendLayout();
        bolucu.SuspendLayout();
        kuyuGrubu.SuspendLayout();
        yapiGrubu.SuspendLayout();
        izlemeGrubu.SuspendLayout();
        kuyuButonPaneli.SuspendLayout();
        yapiButonPaneli.SuspendLayout();
        izlemeButonPaneli.SuspendLayout();
        SuspendLayout();

        // Başlık.
        baslikEtiketi.AutoSize = true;
        baslikEtiketi.Dock = DockStyle.Top;
        baslikEtiketi.Font = new Font(KalinYaziTipi, 10f);
        baslikEtiketi.ForeColor = Color.FromArgb(28, 86, 148);
        baslikEtiketi.Name = nameof(baslikEtiketi);
        baslikEtiketi.Padding = new Padding(8, 8, 0, 4);
        baslikEtiketi.Text = "";

        aciklamaEtiketi.Dock = DockStyle.Top;
        aciklamaEtiketi.Font = new Font(YaziTipi, 9f);
        aciklamaEtiketi.ForeColor = Color.FromArgb(118, 126, 136);
        aciklamaEtiketi.Height = 40;
        aciklamaEtiketi.Name = nameof(aciklamaEtiketi);
        aciklamaEtiketi.Padding = new Padding(8, 0, 8, 4);
        aciklamaEtiketi.Text = "";

        // Su kotu satırı.
        suKotuPaneli.Controls.Add(otomatikSuKotuKutusu);
        suKotuPaneli.Controls.Add(suKotuKutusu);
        suKotuPaneli.Controls.Add(suKotuEtiketi);
        suKotuPaneli.Dock = DockStyle.Top;
        suKotuPaneli.Height = 40;
        suKotuPaneli.Name = nameof(suKotuPaneli);

        suKotuEtiketi.AutoSize = true;
        suKotuEtiketi.Font = new Font(YaziTipi, 9f);
        suKotuEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        suKotuEtiketi.Location = new Point(8, 10);
        suKotuEtiketi.Name = nameof(suKotuEtiketi);
        suKotuEtiketi.Text = "";

        suKotuKutusu.DecimalPlaces = 2;
        suKotuKutusu.Font = new Font(YaziTipi, 9f);
        suKotuKutusu.Location = new Point(560, 7);
        suKotuKutusu.Maximum = 5000;
        suKotuKutusu.Minimum = -1000;
        suKotuKutusu.Name = nameof(suKotuKutusu);
        suKotuKutusu.Size = new Size(110, 27);
        suKotuKutusu.TextAlign = HorizontalAlignment.Right;
        suKotuKutusu.ValueChanged += SuKotu_Degisti;

        otomatikSuKotuKutusu.AutoSize = true;
        otomatikSuKotuKutusu.Checked = true;
        otomatikSuKotuKutusu.Font = new Font(YaziTipi, 9f);
        otomatikSuKotuKutusu.ForeColor = Color.FromArgb(32, 36, 42);
        otomatikSuKotuKutusu.Location = new Point(684, 10);
        otomatikSuKotuKutusu.Name = nameof(otomatikSuKotuKutusu);
        otomatikSuKotuKutusu.Text = "";
        otomatikSuKotuKutusu.CheckedChanged += SuKotu_Degisti;

        // Bölücü.
        bolucu.Dock = DockStyle.Fill;
        bolucu.Name = nameof(bolucu);
        bolucu.SplitterDistance = 560;
        bolucu.Panel1.Controls.Add(kuyuGrubu);
        bolucu.Panel2.Controls.Add(yapiGrubu);
        bolucu.Panel2.Controls.Add(izlemeGrubu);

        // Kuyular.
        kuyuGrubu.Controls.Add(kuyuTablosu);
        kuyuGrubu.Controls.Add(kuyuNotEtiketi);
        kuyuGrubu.Controls.Add(kuyuButonPaneli);
        kuyuGrubu.Dock = DockStyle.Fill;
        kuyuGrubu.Font = new Font(KalinYaziTipi, 9f);
        kuyuGrubu.ForeColor = Color.FromArgb(28, 86, 148);
        kuyuGrubu.Name = nameof(kuyuGrubu);
        kuyuGrubu.Padding = new Padding(6);
        kuyuGrubu.Text = "";

        TabloyuHazirla(kuyuTablosu);
        kuyuTablosu.Columns.AddRange(kuyuAdSutunu, kuyuXSutunu, kuyuFiltreUstSutunu, kuyuFiltreAltSutunu,
            kuyuSuKotuSutunu, kuyuDebiSutunu, kuyuAralikSutunu, kuyuYaricapSutunu);
        kuyuTablosu.CellValueChanged += KuyuTablosu_HucreDegisti;
        kuyuTablosu.DataError += Tablo_VeriHatasi;
        kuyuAdSutunu.HeaderText = "";
        kuyuAdSutunu.FillWeight = 70f;
        kuyuXSutunu.HeaderText = "";
        kuyuXSutunu.FillWeight = 55f;
        kuyuFiltreUstSutunu.HeaderText = "";
        kuyuFiltreUstSutunu.FillWeight = 65f;
        kuyuFiltreAltSutunu.HeaderText = "";
        kuyuFiltreAltSutunu.FillWeight = 65f;
        kuyuSuKotuSutunu.HeaderText = "";
        kuyuSuKotuSutunu.FillWeight = 70f;
        kuyuDebiSutunu.HeaderText = "";
        kuyuDebiSutunu.FillWeight = 70f;
        kuyuAralikSutunu.HeaderText = "";
        kuyuAralikSutunu.FillWeight = 75f;
        kuyuYaricapSutunu.HeaderText = "";
        kuyuYaricapSutunu.FillWeight = 55f;

        NotEtiketiniHazirla(kuyuNotEtiketi, nameof(kuyuNotEtiketi));

        ButonPaneliniHazirla(kuyuButonPaneli, nameof(kuyuButonPaneli), kuyuEkleButonu, kuyuSilButonu);
        EkleButonunuHazirla(kuyuEkleButonu);
        kuyuEkleButonu.Click += KuyuEkle_Click;
        SilButonunuHazirla(kuyuSilButonu);
        kuyuSilButonu.Click += KuyuSil_Click;

        // Komşu yapılar.
        yapiGrubu.Controls.Add(yapiTablosu);
        yapiGrubu.Controls.Add(yapiNotEtiketi);
        yapiGrubu.Controls.Add(yapiButonPaneli);
        yapiGrubu.Dock = DockStyle.Fill;
        yapiGrubu.Font = new Font(KalinYaziTipi, 9f);
        yapiGrubu.ForeColor = Color.FromArgb(28, 86, 148);
        yapiGrubu.Name = nameof(yapiGrubu);
        yapiGrubu.Padding = new Padding(6);
        yapiGrubu.Text = "";

        TabloyuHazirla(yapiTablosu);
        yapiTablosu.Columns.AddRange(yapiAdSutunu, yapiX1Sutunu, yapiX2Sutunu, yapiYukseklikSutunu,
            yapiTemelKotuSutunu, yapiSekilDegistirmeSutunu);
        yapiTablosu.CellValueChanged += YapiTablosu_HucreDegisti;
        yapiTablosu.DataError += Tablo_VeriHatasi;
        yapiAdSutunu.HeaderText = "";
        yapiAdSutunu.FillWeight = 70f;
        yapiX1Sutunu.HeaderText = "";
        yapiX1Sutunu.FillWeight = 55f;
        yapiX2Sutunu.HeaderText = "";
        yapiX2Sutunu.FillWeight = 55f;
        yapiYukseklikSutunu.HeaderText = "";
        yapiYukseklikSutunu.FillWeight = 60f;
        yapiTemelKotuSutunu.HeaderText = "";
        yapiTemelKotuSutunu.FillWeight = 60f;
        yapiSekilDegistirmeSutunu.HeaderText = "";
        yapiSekilDegistirmeSutunu.FillWeight = 55f;

        NotEtiketiniHazirla(yapiNotEtiketi, nameof(yapiNotEtiketi));

        ButonPaneliniHazirla(yapiButonPaneli, nameof(yapiButonPaneli), yapiEkleButonu, yapiSilButonu);
        EkleButonunuHazirla(yapiEkleButonu);
        yapiEkleButonu.Click += YapiEkle_Click;
        SilButonunuHazirla(yapiSilButonu);
        yapiSilButonu.Click += YapiSil_Click;

        // İzleme noktaları.
        izlemeGrubu.Controls.Add(izlemeTablosu);
        izlemeGrubu.Controls.Add(izlemeButonPaneli);
        izlemeGrubu.Dock = DockStyle.Bottom;
        izlemeGrubu.Font = new Font(KalinYaziTipi, 9f);
        izlemeGrubu.ForeColor = Color.FromArgb(28, 86, 148);
        izlemeGrubu.Height = 200;
        izlemeGrubu.Name = nameof(izlemeGrubu);
        izlemeGrubu.Padding = new Padding(6);
        izlemeGrubu.Text = "";

        TabloyuHazirla(izlemeTablosu);
        izlemeTablosu.Columns.AddRange(izlemeAdSutunu, izlemeXSutunu, izlemeYSutunu);
        izlemeTablosu.CellValueChanged += IzlemeTablosu_HucreDegisti;
        izlemeTablosu.DataError += Tablo_VeriHatasi;
        izlemeAdSutunu.HeaderText = "";
        izlemeAdSutunu.FillWeight = 80f;
        izlemeXSutunu.HeaderText = "";
        izlemeXSutunu.FillWeight = 60f;
        izlemeYSutunu.HeaderText = "";
        izlemeYSutunu.FillWeight = 60f;

        ButonPaneliniHazirla(izlemeButonPaneli, nameof(izlemeButonPaneli), izlemeEkleButonu, izlemeSilButonu);
        EkleButonunuHazirla(izlemeEkleButonu);
        izlemeEkleButonu.Click += IzlemeEkle_Click;
        SilButonunuHazirla(izlemeSilButonu);
        izlemeSilButonu.Click += IzlemeSil_Click;

        // Sekme.
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(bolucu);
        Controls.Add(suKotuPaneli);
        Controls.Add(aciklamaEtiketi);
        Controls.Add(baslikEtiketi);
        Font = new Font(YaziTipi, 9f);
        Name = nameof(SuIndirmeSekmesi);
        Size = new Size(1200, 700);

        ((ISupportInitialize)suKotuKutusu).EndInit();
        ((ISupportInitialize)kuyuTablosu).EndInit();
        ((ISupportInitialize)yapiTablosu).EndInit();
        ((ISupportInitialize)izlemeTablosu).EndInit();
        suKotuPaneli.ResumeLayout(false);
        suKotuPaneli.PerformLayout();
        kuyuGrubu.ResumeLayout(false);
        yapiGrubu.ResumeLayout(false);
        izlemeGrubu.ResumeLayout(false);
        kuyuButonPaneli.ResumeLayout(false);
        yapiButonPaneli.ResumeLayout(false);
        izlemeButonPaneli.ResumeLayout(false);
        bolucu.Panel1.ResumeLayout(false);
        bolucu.Panel2.ResumeLayout(false);
        ((ISupportInitialize)bolucu).EndInit();
        bolucu.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// With AllowUserToAddRows off there is no placeholder new row, so grid row indexes line up
    /// with the model list that the edit handlers index into. With AllowUserToDeleteRows off, rows
    /// are removed only by the delete buttons, which also update the model.
    /// </summary>
    private static void TabloyuHazirla(DataGridView tablo)
    {
        tablo.AllowUserToAddRows = false;
        tablo.AllowUserToDeleteRows = false;
        tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        tablo.BackgroundColor = Color.White;
        tablo.BorderStyle = BorderStyle.None;
        tablo.ColumnHeadersDefaultCellStyle.Font = new Font(KalinYaziTipi, 9f);
        tablo.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
        tablo.ColumnHeadersHeight = 34;
        tablo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        tablo.Dock = DockStyle.Fill;
        tablo.EnableHeadersVisualStyles = false;
        tablo.Font = new Font(YaziTipi, 9f);
        tablo.RowHeadersVisible = false;
        tablo.RowTemplate.Height = 27;
    }

    /// <summary>
    /// Docked to the bottom of its group, above the button panel, because it is added to the group
    /// earlier.
    /// </summary>
    private static void NotEtiketiniHazirla(Label etiket, string ad)
    {
        etiket.Dock = DockStyle.Bottom;
        etiket.Font = new Font(YaziTipi, 8.5f);
        etiket.ForeColor = Color.FromArgb(118, 126, 136);
        etiket.Height = 34;
        etiket.Name = ad;
        etiket.Text = "";
    }

    /// <summary>
    /// The add button is added before the delete button, so add appears first in the flow. The
    /// caller styles both buttons afterwards.
    /// </summary>
    private static void ButonPaneliniHazirla(FlowLayoutPanel panel, string ad, Button ekle, Button sil)
    {
        panel.Dock = DockStyle.Bottom;
        panel.Height = 36;
        panel.Name = ad;
        panel.Controls.Add(ekle);
        panel.Controls.Add(sil);
    }

    /// <summary>
    /// The add button is flat and filled with the header colour, with no border.
    /// </summary>
    private static void EkleButonunuHazirla(Button buton)
    {
        buton.FlatStyle = FlatStyle.Flat;
        buton.Font = new Font(KalinYaziTipi, 9f);
        buton.Size = new Size(150, 28);
        buton.Text = "";
        buton.UseVisualStyleBackColor = false;
        buton.BackColor = Color.FromArgb(28, 86, 148);
        buton.ForeColor = Color.White;
        buton.FlatAppearance.BorderSize = 0;
    }

    /// <summary>
    /// The delete button is flat and white, with a light grey border, so it stands back from the
    /// add button.
    /// </summary>
    private static void SilButonunuHazirla(Button buton)
    {
        buton.FlatStyle = FlatStyle.Flat;
        buton.Font = new Font(YaziTipi, 9f);
        buton.Size = new Size(150, 28);
        buton.Text = "";
        buton.UseVisualStyleBackColor = false;
        buton.BackColor = Color.White;
        buton.ForeColor = Color.FromArgb(32, 36, 42);
        buton.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
    }
}
