/*
 * Dialog that collects a source, an option and two flags from initial values supplied by the
 * caller, who reads them back through properties. Apply raises UygulaIstendi without closing, so
 * the caller can act and report through DurumuYaz; Close is the CancelButton and returns
 * DialogResult.Cancel. With fewer than two sources the source row is hidden and the rows below
 * move up one row.
 */
using System.ComponentModel;

namespace Iksa.Ui.Dialogs;

/// <summary>
/// İki açılır liste ve iki onay kutusuyla seçenek alan iletişim kutusu. Uygula düğmesi pencereyi
/// kapatmadan olay yayınlar; sonuç durum satırında gösterilir.
/// </summary>
internal sealed class SecenekFormu : Form
{
    private const int SatirYuksekligi = 32;
    /// <summary>
    /// Fixed in the constructor; true only when more than one source is given.
    /// </summary>
    private readonly bool _kaynakSecilebilir;

    private IContainer? components;
    private Label _kaynakEtiketi;
    private ComboBox _kaynakKutusu;
    private Label _secenekEtiketi;
    private ComboBox _secenekKutusu;
    private CheckBox _birinciOnay;
    private CheckBox _ikinciOnay;
    private Label _ipucuEtiketi;
    private Label _durumEtiketi;
    private Button _uygulaButonu;
    private Button _kapatButonu;

    public event EventHandler? UygulaIstendi;

    public SecenekFormu(IReadOnlyList<string> kaynaklar, int kaynakIndeksi, string[] secenekler, int secenekIndeksi, bool birinciSecili, bool ikinciSecili)
    {
        // Must run first, because every control field is created there.
        InitializeComponent();
        _kaynakSecilebilir = kaynaklar.Count > 1;
        if (_kaynakSecilebilir)
        {
            foreach (var kaynak in kaynaklar)
            {
                _kaynakKutusu.Items.Add(kaynak);
            }
            _kaynakKutusu.SelectedIndex = Math.Clamp(kaynakIndeksi, 0, kaynaklar.Count - 1);
        }
        else
        {
            _kaynakEtiketi.Visible = false;
            _kaynakKutusu.Visible = false;
            foreach (var kontrol in new Control[] { _secenekEtiketi, _secenekKutusu, _birinciOnay, _ikinciOnay, _ipucuEtiketi, _durumEtiketi })
            {
                // Shifts by one row spacing (32 px, the distance between the first two rows); the
                // buttons stay where they are.
                kontrol.Top -= SatirYuksekligi;
            }
        }

        _secenekKutusu.Items.AddRange(secenekler);
        // secenekler needs at least one entry. With zero, the clamp's maximum is -1, below its
        // minimum, and Math.Clamp throws.
        _secenekKutusu.SelectedIndex = Math.Clamp(secenekIndeksi, 0, secenekler.Length - 1);
        _birinciOnay.Checked = birinciSecili;
        _ikinciOnay.Checked = ikinciSecili;
    }

    /// <summary>Tek kaynak varsa -1, aksi halde seçili kaynağın dizini.</summary>
    public int KaynakIndeksi => _kaynakSecilebilir ? Math.Max(0, _kaynakKutusu.SelectedIndex) : -1;

    public int SecenekIndeksi => _secenekKutusu.SelectedIndex;

    public string? SecilenSecenek => _secenekKutusu.SelectedItem as string;

    public bool BirinciSecili => _birinciOnay.Checked;

    public bool IkinciSecili => _ikinciOnay.Checked;

    public void DurumuYaz(string metin)
    {
        _durumEtiketi.Text = metin;
    }

    /// <summary>
    /// The colour stays in place for later calls of the one-argument overload.
    /// </summary>
    public void DurumuYaz(string metin, Color renk)
    {
        _durumEtiketi.ForeColor = renk;
        _durumEtiketi.Text = metin;
    }

    private void UygulaButonu_Click(object? sender, EventArgs e)
    {
        // Raised on each click, including Enter, since this button is the AcceptButton; the form
        // stays open.
        UygulaIstendi?.Invoke(this, EventArgs.Empty);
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
    /// Layout is suspended while the fixed positions are set, then resumed without an extra layout
    /// pass.
    /// </summary>
    private void InitializeComponent()
    {
        _kaynakEtiketi = new Label();
        _kaynakKutusu = new ComboBox();
        _secenekEtiketi = new Label();
        _secenekKutusu = new ComboBox();
        _birinciOnay = new CheckBox();
        _ikinciOnay = new CheckBox();
        _ipucuEtiketi = new Label();
        _durumEtiketi = new Label();
        _uygulaButonu = new Button();
        _kapatButonu = new Button();
        SuspendLayout();

        _kaynakEtiketi.Text = ParameterNames.SecenekFormu_KaynakEtiketi_Text;
        _kaynakEtiketi.Location = new Point(14, 17);
        _kaynakEtiketi.Size = new Size(190, 20);
        _kaynakEtiketi.Name = ParameterNames.SecenekFormu_KaynakEtiketi_Name;

        _kaynakKutusu.Location = new Point(206, 14);
        _kaynakKutusu.Size = new Size(220, 24);
        _kaynakKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        _kaynakKutusu.Name = ParameterNames.SecenekFormu_KaynakKutusu_Name;

        _secenekEtiketi.Text = ParameterNames.SecenekFormu_SecenekEtiketi_Text;
        _secenekEtiketi.Location = new Point(14, 49);
        _secenekEtiketi.Size = new Size(190, 20);
        _secenekEtiketi.Name = ParameterNames.SecenekFormu_SecenekEtiketi_Name;

        _secenekKutusu.Location = new Point(206, 46);
        _secenekKutusu.Size = new Size(220, 24);
        _secenekKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        _secenekKutusu.Name = ParameterNames.SecenekFormu_SecenekKutusu_Name;

        _birinciOnay.Text = ParameterNames.SecenekFormu_BirinciOnay_Text;
        _birinciOnay.Location = new Point(14, 80);
        _birinciOnay.Size = new Size(412, 36);
        _birinciOnay.Name = ParameterNames.SecenekFormu_BirinciOnay_Name;

        _ikinciOnay.Text = ParameterNames.SecenekFormu_IkinciOnay_Text;
        _ikinciOnay.Location = new Point(14, 118);
        _ikinciOnay.Size = new Size(412, 22);
        _ikinciOnay.Name = ParameterNames.SecenekFormu_IkinciOnay_Name;

        _ipucuEtiketi.Text = ParameterNames.SecenekFormu_IpucuEtiketi_Text;
        _ipucuEtiketi.Location = new Point(14, 146);
        _ipucuEtiketi.Size = new Size(412, 34);
        _ipucuEtiketi.ForeColor = SystemColors.GrayText;
        _ipucuEtiketi.Name = ParameterNames.SecenekFormu_IpucuEtiketi_Name;

        _durumEtiketi.Text = ParameterNames.DurumEtiketi_Text;
        _durumEtiketi.Location = new Point(14, 186);
        _durumEtiketi.Size = new Size(412, 20);
        _durumEtiketi.AutoEllipsis = true;
        _durumEtiketi.Name = ParameterNames.DurumEtiketi_Name;

        _uygulaButonu.Text = ParameterNames.SecenekFormu_UygulaButonu_Text;
        _uygulaButonu.Location = new Point(206, 246);
        _uygulaButonu.Size = new Size(130, 28);
        _uygulaButonu.Name = ParameterNames.SecenekFormu_UygulaButonu_Name;
        _uygulaButonu.Click += UygulaButonu_Click;

        _kapatButonu.Text = ParameterNames.SecenekFormu_KapatButonu_Text;
        _kapatButonu.DialogResult = DialogResult.Cancel;
        _kapatButonu.Location = new Point(342, 246);
        _kapatButonu.Size = new Size(84, 28);
        _kapatButonu.Name = ParameterNames.SecenekFormu_KapatButonu_Name;

        Text = ParameterNames.SecenekFormu_Baslik;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(440, 286);
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        Controls.Add(_kaynakEtiketi);
        Controls.Add(_kaynakKutusu);
        Controls.Add(_secenekEtiketi);
        Controls.Add(_secenekKutusu);
        Controls.Add(_birinciOnay);
        Controls.Add(_ikinciOnay);
        Controls.Add(_ipucuEtiketi);
        Controls.Add(_durumEtiketi);
        Controls.Add(_uygulaButonu);
        Controls.Add(_kapatButonu);
        AcceptButton = _uygulaButonu;
        CancelButton = _kapatButonu;
        Name = ParameterNames.SecenekFormu_Name;
        ResumeLayout(false);
    }
}
