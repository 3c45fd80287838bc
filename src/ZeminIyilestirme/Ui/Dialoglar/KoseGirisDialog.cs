/*
 * Lets the user type or paste corner coordinates, one X Y pair per line, and returns them through
 * Koseler on OK. Every text change reruns Ayristir and shows either its error in a warning colour
 * or a summary built from the point count, Geometri.Alan and Geometri.Cevre. The live preview and
 * the OK button share this one parser, so OK accepts exactly the text whose preview showed no
 * error.
 */
using System.Globalization;
using QuadeLin.Ortak;
using ZeminIyilestirme.Plan;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Ui.Dialoglar;

public sealed class KoseGirisDialog : Form
{
    private Label _aciklama = null!;
    private TextBox _metin = null!;
    private Label _ozet = null!;
    private Button _tamam = null!;
    private Button _iptal = null!;

    /// <summary>
    /// This stays an empty list unless OK succeeds. The points passed to the constructor are only
    /// shown in the text box and are not copied here.
    /// </summary>
    public List<Nk> Koseler { get; private set; } = new();

    public KoseGirisDialog(IEnumerable<Nk>? baslangic = null)
    {
        // The controls have to exist before the text is set below.
        Baslat();
        if (baslangic != null)
        {
            // Each point is written with the N3 format and invariant culture, so this
            // space-separated output parses again under Ayristir's invariant rules.
            var satirlar = baslangic.Select(k => k.X.ToString(OrtakDil.N3, CultureInfo.InvariantCulture) + " " + k.Y.ToString(OrtakDil.N3, CultureInfo.InvariantCulture));
            _metin.Text = string.Join(Environment.NewLine, satirlar);
        }
        else
        {
            _metin.Text = OrtakDil.P + Environment.NewLine + OrtakDil.P2 + Environment.NewLine + OrtakDil.P3 + Environment.NewLine + OrtakDil.P4;
        }
        // Fills in the summary for the starting text.
        AlanCevreOnizleme();
    }

    private void Txt_TextChanged(object? gonderen, EventArgs e) => AlanCevreOnizleme();

    private void TamamBasild(object? gonderen, EventArgs e)
    {
        var (liste, hata) = Ayristir(_metin.Text);
        // On an error the dialog stays open and Koseler keeps its earlier value.
        if (hata.Length > 0)
        {
            Mesaj.Goster(this, hata, OrtakDil.Q, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        Koseler = liste;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void IptalBasildi(object? gonderen, EventArgs e) { DialogResult = DialogResult.Cancel; Close(); }

    private void AlanCevreOnizleme()
    {
        var (liste, hata) = Ayristir(_metin.Text);
        if (hata.Length > 0)
        {
            _ozet.ForeColor = Tema.Uyari;
            _ozet.Text = hata;
            return;
        }
        _ozet.ForeColor = Tema.Basari;
        _ozet.Text = OrtakDil.K(OrtakDil.R, liste.Count, Geometri.Alan(liste), Geometri.Cevre(liste));
    }

    private static (List<Nk> Liste, string Hata) Ayristir(string metin)
    {
        var liste = new List<Nk>();
        var satirlar = metin.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        int no = 0;
        foreach (var ham in satirlar)
        {
            no++;
            var s = ham.Trim();
            // Lines that are only whitespace and lines starting with # are skipped, but they still
            // count toward no.
            if (s.Length == 0 || s.StartsWith('#')) continue;
            // Comma and semicolon act as separators, not decimal marks. "1,5 2" gives three parts
            // and is rejected, so decimals must use a dot.
            var parca = s.Split(new[] { ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            // The partly filled list is returned with the error, and callers ignore the list
            // whenever the error is non-empty.
            if (parca.Length != 2) return (liste, $"{no}. satır: X ve Y olmak üzere iki değer beklenir (bulunan: {parca.Length}).");
            if (!double.TryParse(parca[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                || !double.TryParse(parca[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                return (liste, $"{no}. satır: değerler sayı olmalıdır.");
            liste.Add(new Nk(x, y));
        }
        // Fewer than three points and a Geometri.Alan result below 1e-6 both return the same
        // OrtakDil.S() message.
        if (liste.Count < 3) return (liste, OrtakDil.S());
        if (Geometri.Alan(liste) < 1e-6) return (liste, OrtakDil.S());
        return (liste, string.Empty);
    }

    private void Baslat()
    {
        _aciklama = new Label();
        _metin = new TextBox();
        _ozet = new Label();
        _tamam = new Button();
        _iptal = new Button();
        // Layout is suspended while the controls are configured and resumed once they have all
        // been added.
        SuspendLayout();

        _aciklama.Text = OrtakDil.U;
        _aciklama.Location = new Point(14, 12);
        _aciklama.Size = new Size(400, 56);
        _aciklama.ForeColor = Color.FromArgb(118, 126, 136);

        _metin.Multiline = true;
        _metin.ScrollBars = ScrollBars.Vertical;
        _metin.Font = new Font(OrtakDil.V, 9.5f);
        _metin.Location = new Point(14, 74);
        _metin.Size = new Size(400, 260);
        // Anchored on all four sides, the text box grows with the resizable window, while the
        // summary and buttons stay pinned to the bottom.
        _metin.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        _metin.TextChanged += Txt_TextChanged;

        _ozet.Location = new Point(14, 342);
        _ozet.Size = new Size(400, 34);
        _ozet.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

        _tamam.Text = OrtakDil.W;
        _tamam.Location = new Point(178, 382);
        _tamam.Size = new Size(120, 28);
        _tamam.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _tamam.FlatStyle = FlatStyle.Flat;
        _tamam.BackColor = Color.FromArgb(28, 86, 148);
        _tamam.ForeColor = Color.White;
        _tamam.Font = new Font(OrtakDil.X, 9f);
        _tamam.UseVisualStyleBackColor = false;
        _tamam.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        _tamam.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        _tamam.Click += TamamBasild;

        _iptal.Text = OrtakDil.Y;
        _iptal.Location = new Point(304, 382);
        _iptal.Size = new Size(110, 28);
        _iptal.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        _iptal.FlatStyle = FlatStyle.Flat;
        _iptal.BackColor = Color.White;
        _iptal.ForeColor = Color.FromArgb(32, 36, 42);
        _iptal.Font = new Font(OrtakDil.Z, 9f);
        _iptal.UseVisualStyleBackColor = false;
        _iptal.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        _iptal.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        _iptal.Click += IptalBasildi;

        Text = OrtakDil.U2;
        ClientSize = new Size(430, 420);
        StartPosition = FormStartPosition.CenterParent;
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        BackColor = Color.White;
        Font = new Font(OrtakDil.Z, 9f);
        Controls.Add(_aciklama);
        Controls.Add(_metin);
        Controls.Add(_ozet);
        Controls.Add(_tamam);
        Controls.Add(_iptal);
        // Pressing Escape clicks _iptal, which runs IptalBasildi.
        CancelButton = _iptal;
        ResumeLayout(false);
    }
}
