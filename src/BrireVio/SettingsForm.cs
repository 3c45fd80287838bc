using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

public class SettingsForm : Form
{
    private bool _loadingSettings;

    public ProjectSettings Settings { get; private set; }

    public SettingsForm(ProjectSettings settings)
    {
        Settings = Clone(settings);
        InitializeComponent();
        if (cmbConsolidationStressMethod.SelectedIndex < 0 && cmbConsolidationStressMethod.Items.Count > 0)
            cmbConsolidationStressMethod.SelectedIndex = 0;
        if (cmbLayerVisualMode.SelectedIndex < 0 && cmbLayerVisualMode.Items.Count > 0)
            cmbLayerVisualMode.SelectedIndex = 0;
        SeedSptReferenceTable();
        LoadSettings();
        DilSeciminiKur();
        YonetmelikSeciminiKur();
        CizimOlcekleriniKur();
        GorselSikistirmaAyariniKur();
    }

    /// <summary>Paftalarda kullanılan standart çizim ölçeklerinin (plan, detay, kesit) seçimi.</summary>
    private ComboBox? cmbOlcekPlan, cmbOlcekDetay, cmbOlcekKesit;

    /// <summary>Rapor resimleri sıkıştırılırken en uzun kenarın inemeyeceği alt sınır (px).</summary>
    private NumericUpDown? nudGorselAltSinir;

    private void CizimOlcekleriniKur()
    {
        var seri = QuadeLin.Cizim.StandartOlcek.Seri;
        var grup = new GroupBox { Location = new Point(16, 250), Size = new Size(790, 170), Text = "Çizim ölçekleri" };
        ComboBox Kutu(string etiket, int y, int deger)
        {
            grup.Controls.Add(new Label { Location = new Point(20, y + 4), Size = new Size(220, 24), Text = etiket });
            var cb = new ComboBox { Location = new Point(250, y), Size = new Size(140, 28), DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (int v in seri) cb.Items.Add($"1/{v}");
            int idx = seri.ToList().IndexOf(deger);
            cb.SelectedIndex = idx >= 0 ? idx : 0;
            grup.Controls.Add(cb);
            return cb;
        }
        cmbOlcekPlan = Kutu("Plan", 30, QuadeLin.Cizim.StandartOlcek.Plan);
        cmbOlcekDetay = Kutu("Detay (donatı, eleman detayı)", 64, QuadeLin.Cizim.StandartOlcek.Detay);
        cmbOlcekKesit = Kutu("Kesit", 98, QuadeLin.Cizim.StandartOlcek.Kesit);
        grup.Controls.Add(new Label
        {
            Location = new Point(410, 30),
            Size = new Size(360, 120),
            ForeColor = Color.DimGray,
            Text = "Paftalar bu standart ölçeklerle basılır; çizim A1'e sığmazsa ölçek küçülmez, kâğıt büyür (A0, uzatılmış A0). Şev kesitlerinde ölçek seriden sığan en büyük değerdir (en büyük 1/50).",
        });
        tabDrawing.Controls.Add(grup);
    }

    private void CizimOlcekleriniKaydet()
    {
        if (cmbOlcekPlan == null) return;
        var seri = QuadeLin.Cizim.StandartOlcek.Seri;
        int Sec(ComboBox cb, int v) => cb.SelectedIndex >= 0 && cb.SelectedIndex < seri.Count ? seri[cb.SelectedIndex] : v;
        try
        {
            CizimOlcekAyari.Kaydet(Sec(cmbOlcekPlan, 50), Sec(cmbOlcekDetay!, 25), Sec(cmbOlcekKesit!, 50));
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, $"Çizim ölçekleri kaydedilemedi: {ex.Message}", "Ayarlar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void GorselSikistirmaAyariniKur()
    {
        var grup = new GroupBox { Location = new Point(16, 124), Size = new Size(790, 120), Text = "Resim sıkıştırma" };
        grup.Controls.Add(new Label { Location = new Point(20, 32), Size = new Size(320, 24), Text = "En uzun kenar alt sınırı (px)" });
        nudGorselAltSinir = new NumericUpDown
        {
            Location = new Point(350, 28),
            Size = new Size(110, 27),
            Minimum = 800, Maximum = 4000, Increment = 100,
            TextAlign = HorizontalAlignment.Right,
        };
        nudGorselAltSinir.Value = Math.Min(nudGorselAltSinir.Maximum, Math.Max(nudGorselAltSinir.Minimum, GorselSikistirmaAyari.Deger));
        grup.Controls.Add(nudGorselAltSinir);
        grup.Controls.Add(new Label
        {
            Location = new Point(20, 62),
            Size = new Size(750, 48),
            ForeColor = Color.DimGray,
            Text = "1 MB'ı aşan resimlerde çözünürlük %10 adımlarla düşürülür; en uzun kenar bu değerin altına inmez (varsayılan 1600 px, aralık 800–4000 px). Daha önce sıkıştırılmış resimler yeniden işlenmez.",
        });
        tabReporting.Controls.Add(grup);
    }

    private void GorselSikistirmaAyariniKaydet()
    {
        if (nudGorselAltSinir == null) return;
        int v = decimal.ToInt32(nudGorselAltSinir.Value);
        if (v == GorselSikistirmaAyari.Deger) return;
        try
        {
            GorselSikistirmaAyari.Kaydet(v);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, $"Resim sıkıştırma ayarı kaydedilemedi: {ex.Message}", "Ayarlar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>Tasarım yönetmeliği seçimi; Genel sekmesinde gösterilir ve projeye yazılır.</summary>
    private QuadeLin.Ortak.OrtakYonetmelikSecici? _yonetmelik;

    private void YonetmelikSeciminiKur()
    {
        var grup = new GroupBox { Location = new Point(16, 454), Size = new Size(790, 150), Text = "Tasarım yönetmeliği" };
        _yonetmelik = new QuadeLin.Ortak.OrtakYonetmelikSecici("gr", Settings.TasarimYonetmeligi, 750, baslikGoster: true)
        {
            Location = new Point(20, 28),
        };
        grup.Controls.Add(_yonetmelik);
        grup.Height = Math.Max(90, _yonetmelik.Bottom + 12);
        tabGeneral.Controls.Add(grup);
    }

    private void DilSeciminiKur()
    {
        cmbOndalik.SelectedIndex = (int)OrtakDil.Ondalik;
        var aktif = OrtakDil.Aktif;
        rbDilIngilizce.Checked = aktif == ArayuzDili.Ingilizce;
        rbDilIspanyolca.Checked = aktif == ArayuzDili.Ispanyolca;
        rbDilRusca.Checked = aktif == ArayuzDili.Rusca;
        rbDilTurkce.Checked = aktif == ArayuzDili.Turkce;
    }

    private void OndalikSeciminiKaydet()
    {
        if (cmbOndalik == null || cmbOndalik.SelectedIndex < 0) return;
        var tercih = (OrtakDil.OndalikTercihi)cmbOndalik.SelectedIndex;
        if (tercih != OrtakDil.Ondalik)
            OrtakDil.OndalikKaydet(tercih);
    }

    private void DilSeciminiKaydet()
    {
        var dil = rbDilIngilizce.Checked ? ArayuzDili.Ingilizce
            : rbDilIspanyolca.Checked ? ArayuzDili.Ispanyolca
            : rbDilRusca.Checked ? ArayuzDili.Rusca
            : ArayuzDili.Turkce;
        if (dil == OrtakDil.Aktif) return;
        try
        {
            OrtakDil.Ayarla(dil, true);
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, "Dil ayarı kaydedilemedi / Language setting could not be saved: " + ex.Message,
                "Dil / Language", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        MessageBox.Show(this,
            "Dil ayarı kaydedildi. Değişikliğin bütün modüllerde tam uygulanması için programı yeniden başlatın.\n\n" +
            "Language setting saved. Please restart the program so that the change applies to all modules.",
            "Dil / Language", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void SeedSptReferenceTable()
    {
        dgvSptReference.Columns.Add("coefficient", "Katsayı");
        dgvSptReference.Columns.Add("condition", "Değişken / ekipman koşulu");
        dgvSptReference.Columns.Add("value", "Değer");
        dgvSptReference.Columns[0].FillWeight = 70f;
        dgvSptReference.Columns[1].FillWeight = 180f;
        dgvSptReference.Columns[2].FillWeight = 70f;
        foreach (DataGridViewColumn column in dgvSptReference.Columns)
        {
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }
        dgvSptReference.Rows.Add("CR", "3 m ile 4 m aralığında", "0,75");
        dgvSptReference.Rows.Add("CR", "4 m ile 6 m aralığında", "0,85");
        dgvSptReference.Rows.Add("CR", "6 m ile 10 m aralığında", "0,95");
        dgvSptReference.Rows.Add("CR", "10 m'den derin", "1,00");
        dgvSptReference.Rows.Add("CS", "Standart numune alıcı (iç tüpü olan)", "1,00");
        dgvSptReference.Rows.Add("CS", "İç tüpü olmayan numune alıcı", "1,10–1,30");
        dgvSptReference.Rows.Add("CB", "Çap 65 mm–115 mm arasında", "1,00");
        dgvSptReference.Rows.Add("CB", "Çap 150 mm", "1,05");
        dgvSptReference.Rows.Add("CB", "Çap 200 mm", "1,15");
        dgvSptReference.Rows.Add("CE", "Güvenli tokmak", "0,60–1,17");
        dgvSptReference.Rows.Add("CE", "Halkalı tokmak", "0,45–1,00");
        dgvSptReference.Rows.Add("CE", "Otomatik darbeli tokmak", "0,90–1,60");
    }

    private void LoadSettings()
    {
        _loadingSettings = true;
        cmbCs.Text = Settings.CsMethod;
        cmbCb.Text = Settings.CbMethod;
        cmbCe.Text = Settings.CeMethod;
        if (cmbCs.SelectedIndex < 0) cmbCs.SelectedIndex = 0;
        if (cmbCb.SelectedIndex < 0) cmbCb.SelectedIndex = 0;
        if (cmbCe.SelectedIndex < 0) cmbCe.SelectedIndex = 0;
        cmbLiquefactionMethodAyar.SelectedIndex = string.Equals(Settings.LiquefactionMethod, "BI2014", StringComparison.OrdinalIgnoreCase)
            ? 1 : AnalysisMath.UsesTbdyRd(Settings.LiquefactionMethod) ? 2 : 0;
        nudCs.Value = Limit(nudCs, Settings.CsValue);
        nudCb.Value = Limit(nudCb, Settings.CbValue);
        nudCe.Value = Limit(nudCe, Settings.CeValue);
        chkN60.Checked = Settings.UseFullN60Correction;
        chkClayCn.Checked = true;
        nudFirstSpt.Value = Limit(nudFirstSpt, Settings.FirstSptElevation);
        nudSptInterval.Value = Limit(nudSptInterval, Settings.SptInterval);
        nudRefusal.Value = Limit(nudRefusal, Settings.RefusalValue);
        nudBearingAdhesion.Value = Limit(nudBearingAdhesion, Settings.BearingAdhesionRatio);
        nudHansenAlphaQ.Value = Limit(nudHansenAlphaQ, Settings.HansenAlphaQ);
        nudHansenAlphaGamma.Value = Limit(nudHansenAlphaGamma, Settings.HansenAlphaGamma);
        cmbBearingLoadDirection.SelectedIndex = string.Equals(Settings.BearingLoadDirection, "L", StringComparison.OrdinalIgnoreCase)
            ? 1
            : string.Equals(Settings.BearingLoadDirection, "θ", StringComparison.Ordinal)
                ? 2
                : 0;
        nudBearingLoadAngle.Value = Limit(nudBearingLoadAngle, Settings.BearingLoadAngleDeg);
        nudBearingLoadAngle.Enabled = cmbBearingLoadDirection.SelectedIndex == 2;
        chkBearingWaterDepth.Checked = Settings.BearingWaterDepthEffect;
        cmbBearingNgamma.SelectedIndex = TasimaGucuHesabi.NgammaYontemeGore(Settings) ? 1 : 0;
        chkSlidingKpHesapla.Checked = Settings.SlidingKpHesapla;
        chkUndrainedImmediate.Checked = Settings.UndrainedImmediateSettlement;
        chkKonsEtkinDerinlik.Checked = Settings.ConsolidationEffectiveDepthLimited;
        nudRigidBaseRatio.Value = Limit(nudRigidBaseRatio, SikisabilirKalinlik.Oran(Settings.RigidBaseModulusRatio));
        chkUploadToCloud.Checked = Settings.UploadReportToCloud;
        try
        {
            if (!string.IsNullOrWhiteSpace(Settings.CompanyInfoRtf))
                rtbCompanyInfo.Rtf = Settings.CompanyInfoRtf!;
            else
                rtbCompanyInfo.Text = Settings.CompanyInfoText ?? string.Empty;
        }
        catch (ArgumentException)
        {
            // Bozuk RTF ayarlara taşınmışsa düz metne düş — pencereyi açılmaz yapmasın.
            rtbCompanyInfo.Text = Settings.CompanyInfoText ?? string.Empty;
        }
        cmbConsolidationStressMethod.SelectedItem = Settings.ConsolidationStressMethod;
        if (cmbConsolidationStressMethod.SelectedIndex < 0 && KlasikYayilimMi(Settings.ConsolidationStressMethod) && cmbConsolidationStressMethod.Items.Count > 1)
            cmbConsolidationStressMethod.SelectedIndex = 1;
        if (cmbConsolidationStressMethod.SelectedIndex < 0) cmbConsolidationStressMethod.SelectedIndex = 0;
        cmbLayerVisualMode.SelectedItem = Settings.LayerVisualMode;
        if (cmbLayerVisualMode.SelectedIndex < 0) cmbLayerVisualMode.SelectedIndex = 0;
        nudConcreteUnitWeight.Value = Limit(nudConcreteUnitWeight, Settings.ConcreteUnitWeight);
        nudWaterUnitWeight.Value = Limit(nudWaterUnitWeight, Settings.WaterUnitWeight);
        nudBasementWallThickness.Value = Limit(nudBasementWallThickness, Settings.BasementWallThickness * 100m);
        nudBasementSlabThickness.Value = Limit(nudBasementSlabThickness, Settings.BasementSlabThickness * 100m);
        nudBasementStoreyHeight.Value = Limit(nudBasementStoreyHeight, Settings.BasementStoreyHeight);
        nudTwoDGridSpacing.Value = Limit(nudTwoDGridSpacing, Settings.TwoDSettlementGridSpacing);
        nudTwoDVerticalStep.Value = Limit(nudTwoDVerticalStep, Settings.TwoDSettlementVerticalStep);
        cmbElasticModulusMode.SelectedIndex = string.Equals(Settings.ElasticSettlementModulusMode, "DirectEs", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
        cmbSoilFlexibilityModel.SelectedIndex = string.Equals(Settings.SoilFlexibilityModel, "ElasticHalfSpaceGreen", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
        LoadFoundationBendingSettings();
        _loadingSettings = false;
        UpdateFoundationBendingUi();
    }

    private void correctionMethod_Changed(object? sender, EventArgs e)
    {
        if (_loadingSettings)
        {
            return;
        }

        if (ReferenceEquals(sender, cmbCs))
        {
            nudCs.Value = cmbCs.SelectedIndex == 0 ? 1.00m : 1.20m;
        }
        if (ReferenceEquals(sender, cmbCb))
        {
            nudCb.Value = cmbCb.SelectedIndex switch { 1 => 1.05m, 2 => 1.15m, _ => 1.00m };
        }
        if (ReferenceEquals(sender, cmbCe))
        {
            nudCe.Value = cmbCe.SelectedIndex switch { 1 => 0.885m, 2 => 0.725m, _ => 1.00m };
        }
    }

    private void CaptureSettings()
    {
        Settings.CsMethod = OrtakDil.Geri(cmbCs.Text);
        Settings.CbMethod = OrtakDil.Geri(cmbCb.Text);
        Settings.CeMethod = OrtakDil.Geri(cmbCe.Text);
        Settings.LiquefactionMethod = cmbLiquefactionMethodAyar.SelectedIndex == 1 ? "BI2014"
            : cmbLiquefactionMethodAyar.SelectedIndex == 2 ? "TBDY" : "NCEER";
        Settings.CsValue = nudCs.Value;
        Settings.CbValue = nudCb.Value;
        Settings.CeValue = nudCe.Value;
        Settings.UseN60Formula = chkN60.Checked;
        Settings.UseFullN60Correction = chkN60.Checked;
        // Kil türü zeminlerde CN = 1 her zaman uygulanır; kutu yalnız bilgi amaçlıdır.
        Settings.ApplyClayCnCorrection = true;
        Settings.FirstSptElevation = nudFirstSpt.Value;
        Settings.SptInterval = nudSptInterval.Value;
        Settings.RefusalValue = decimal.ToInt32(nudRefusal.Value);
        Settings.BearingAdhesionRatio = nudBearingAdhesion.Value;
        Settings.HansenAlphaQ = nudHansenAlphaQ.Value;
        Settings.HansenAlphaGamma = nudHansenAlphaGamma.Value;
        Settings.BearingLoadDirection = cmbBearingLoadDirection.SelectedIndex switch
        {
            1 => "L",
            2 => "θ",
            _ => "B",
        };
        Settings.BearingLoadAngleDeg = nudBearingLoadAngle.Value;
        Settings.BearingWaterDepthEffect = chkBearingWaterDepth.Checked;
        Settings.BearingNgammaMethod = cmbBearingNgamma.SelectedIndex == 1 ? "Yontem" : "TBDY";
        Settings.SlidingKpHesapla = chkSlidingKpHesapla.Checked;
        Settings.UndrainedImmediateSettlement = chkUndrainedImmediate.Checked;
        Settings.ConsolidationEffectiveDepthLimited = chkKonsEtkinDerinlik.Checked;
        Settings.RigidBaseModulusRatio = nudRigidBaseRatio.Value;
        Settings.UploadReportToCloud = chkUploadToCloud.Checked;
        Settings.CompanyInfoRtf = string.IsNullOrWhiteSpace(rtbCompanyInfo.Text) ? string.Empty : rtbCompanyInfo.Rtf ?? string.Empty;
        Settings.CompanyInfoText = rtbCompanyInfo.Text.Trim();
        var stressMethod = OrtakDil.Geri(cmbConsolidationStressMethod.Text);
        // Kayıtlı ayar da yeni seçim de 2:1 yayılım ise kayıtlı etiketi değiştirme.
        if (!KlasikYayilimMi(stressMethod) || !KlasikYayilimMi(Settings.ConsolidationStressMethod))
            Settings.ConsolidationStressMethod = stressMethod;
        Settings.LayerVisualMode = OrtakDil.Geri(cmbLayerVisualMode.Text);
        Settings.ConcreteUnitWeight = nudConcreteUnitWeight.Value;
        Settings.WaterUnitWeight = nudWaterUnitWeight.Value;
        Settings.BasementWallThickness = nudBasementWallThickness.Value / 100m;
        Settings.BasementSlabThickness = nudBasementSlabThickness.Value / 100m;
        Settings.BasementStoreyHeight = nudBasementStoreyHeight.Value;
        Settings.TwoDSettlementGridSpacing = nudTwoDGridSpacing.Value;
        Settings.TwoDSettlementVerticalStep = nudTwoDVerticalStep.Value;
        Settings.ElasticSettlementModulusMode = cmbElasticModulusMode.SelectedIndex == 1 ? "DirectEs" : "ConstrainedFromEs";
        Settings.SoilFlexibilityModel = cmbSoilFlexibilityModel.SelectedIndex == 1 ? "ElasticHalfSpaceGreen" : "LayeredIntegration";
        CaptureFoundationBendingSettings();
        // Oturma sınırları temel tipine göre otomatik belirlenir; burada yalnız varsayılan değer yazılır.
        Settings.AllowableSettlementCm = 7.5m;
        if (_yonetmelik != null)
            Settings.TasarimYonetmeligi = _yonetmelik.SeciliKimlik;
    }

    private void LoadFoundationBendingSettings()
    {
        var d = Settings.FoundationBendingLimitDenominator > 0m ? Settings.FoundationBendingLimitDenominator : 500m;
        var sinif = Settings.FoundationBendingLimitClass ?? "Klasik Yapılar";
        cmbFoundationBendingClass.SelectedIndex = sinif.StartsWith("Önemsiz", StringComparison.OrdinalIgnoreCase) ? 0
            : sinif.StartsWith("Önemli", StringComparison.OrdinalIgnoreCase) ? 2
            : sinif.StartsWith("Kullanıcı", StringComparison.OrdinalIgnoreCase) ? 3 : 1;
        nudFoundationBendingCustom.Value = Limit(nudFoundationBendingCustom, d);
    }

    private void foundationBendingClass_Changed(object? sender, EventArgs e)
    {
        if (_loadingSettings) return;
        UpdateFoundationBendingUi();
    }

    private void foundationBendingCustom_ValueChanged(object? sender, EventArgs e)
    {
        if (_loadingSettings) return;
        UpdateFoundationBendingUi();
    }

    private decimal SelectedFoundationBendingDenominator()
    {
        return cmbFoundationBendingClass.SelectedIndex switch
        {
            0 => 250m,
            1 => 500m,
            2 => 850m,
            _ => Math.Max(50m, nudFoundationBendingCustom.Value)
        };
    }

    private string SelectedFoundationBendingClass()
    {
        return cmbFoundationBendingClass.SelectedIndex switch
        {
            0 => "Önemsiz Yapılar",
            1 => "Klasik Yapılar",
            2 => "Önemli Yapılar",
            _ => "Kullanıcı tanımlı"
        };
    }

    private void UpdateFoundationBendingUi()
    {
        var kullanici = cmbFoundationBendingClass.SelectedIndex == 3;
        nudFoundationBendingCustom.Enabled = kullanici;
        var payda = SelectedFoundationBendingDenominator();
        lblFoundationBendingPreview.Text = OrtakDil.K("Aktif sınır: 1/{0:0}. Mindlin radye sonucundaki maksimum β = Δw/L değeri bu sınırla karşılaştırılır.", payda);
    }

    private void CaptureFoundationBendingSettings()
    {
        Settings.FoundationBendingLimitClass = SelectedFoundationBendingClass();
        Settings.FoundationBendingLimitDenominator = SelectedFoundationBendingDenominator();
    }

    private void btnApply_Click(object? sender, EventArgs e)
    {
        CaptureSettings();
        CizimOlcekleriniKaydet();
        GorselSikistirmaAyariniKaydet();
        DilSeciminiKaydet();
        OndalikSeciminiKaydet();
        DialogResult = DialogResult.OK;
        Close();
    }

    private void btnSaveDefault_Click(object? sender, EventArgs e)
    {
        CaptureSettings();
        CizimOlcekleriniKaydet();
        GorselSikistirmaAyariniKaydet();
        DilSeciminiKaydet();
        OndalikSeciminiKaydet();
        try
        {
            var conf = GeoGurur.Conf;
            Directory.CreateDirectory(conf);
            var filePath = Path.Combine(conf, "BrireVio.settings.json");
            File.WriteAllText(filePath, JsonSerializer.Serialize(Settings, _jsonOptions));
            Mesaj.Show(this, "SPT, taşıma gücü, oturma, temel eğilme, hidrostatik kaldırma ve genel ayarlar varsayılan olarak kaydedildi.", "Ayarlar", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, $"Varsayılan ayarlar kaydedilemedi: {ex.Message}", "Ayarlar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private readonly JsonSerializerOptions _jsonOptions = new()
    {
        WriteIndented = true,
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    private static ProjectSettings Clone(ProjectSettings source)
    {
        string json = JsonSerializer.Serialize(source);
        return JsonSerializer.Deserialize<ProjectSettings>(json) ?? new ProjectSettings();
    }

    private static decimal Limit(NumericEntry control, decimal value)
    {
        return Math.Min(control.Maximum, Math.Max(control.Minimum, value));
    }

    /// <summary>Yöntem adı "63" ile başlıyor ya da "2:1" içeriyorsa klasik 2:1 gerilme yayılımı sayılır.</summary>
    internal static bool KlasikYayilimMi(string? yontem)
        => !string.IsNullOrEmpty(yontem) && (yontem.StartsWith("63", StringComparison.Ordinal) || yontem.Contains("2:1", StringComparison.Ordinal));

    internal static string GerilmeYontemiEtiketi(string? yontem)
        => KlasikYayilimMi(yontem) ? "2:1 gerilme yayılımı (her kenarda 2 düşey : 1 yatay, yataydan 63,5°) → (B+z)×(L+z)" : yontem ?? string.Empty;

    private void cmbBearingLoadDirection_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Açı alanı yalnız θ yönü seçiliyken düzenlenebilir.
        nudBearingLoadAngle.Enabled = cmbBearingLoadDirection.SelectedIndex == 2;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer? components = null;
    private TabControl tabSettings;
    private TabPage tabSpt;
    private TabPage tabGeneral;
    private TabPage tabReporting;
    private TabPage tabDrawing;
    private TabPage tabCompany;
    private TabPage tabBearing;
    private TabPage tabSettlement;
    private TabPage tabLiquefaction;
    private Label lblLiquefactionCnBilgi;
    private ComboBox cmbCs;
    private ComboBox cmbCb;
    private ComboBox cmbCe;
    private NumericEntry nudCs;
    private NumericEntry nudCb;
    private NumericEntry nudCe;
    private NumericEntry nudFirstSpt;
    private NumericEntry nudSptInterval;
    private NumericEntry nudRefusal;
    private CheckBox chkN60;
    private CheckBox chkClayCn;
    private Button btnSaveDefault;
    private Button btnApply;
    private Button btnCancel;
    private GroupBox grpLiquefactionMethod;
    private ComboBox cmbLiquefactionMethodAyar;
    private Label lblLiquefactionMethodBilgi;
    private Panel pnlButtons;
    private GroupBox grpCorrections;
    private GroupBox grpSptLayout;
    private GroupBox grpSptReference;
    private DataGridView dgvSptReference;
    private GroupBox grpBearingDefaults;
    private NumericEntry nudBearingAdhesion;
    private NumericEntry nudHansenAlphaQ;
    private NumericEntry nudHansenAlphaGamma;
    private CheckBox chkBearingWaterDepth;
    private ComboBox cmbBearingLoadDirection;
    private NumericEntry nudBearingLoadAngle;
    private GroupBox grpSettlementDefaults;
    private ComboBox cmbConsolidationStressMethod;
    private NumericEntry nudAllowableSettlement;
    private NumericEntry nudTwoDGridSpacing;
    private NumericEntry nudTwoDVerticalStep;
    private ComboBox cmbElasticModulusMode;
    private ComboBox cmbSoilFlexibilityModel;
    private CheckBox chkUndrainedImmediate;
    private CheckBox chkKonsEtkinDerinlik;
    private NumericEntry nudRigidBaseRatio;
    private Label lblRigidBaseRatio;
    private Label lblRigidBaseRatioInfo;
    private GroupBox grpFoundationBending;
    private ComboBox cmbFoundationBendingClass;
    private NumericEntry nudFoundationBendingCustom;
    private Label lblFoundationBendingPreview;
    private Label lblBearingDefaultsInfo;
    private Label lblSettlementLimitsTitle;
    private Label lblSettlementLimitRaftClay;
    private Label lblSettlementLimitRaftNoClay;
    private Label lblSettlementLimitIsolatedImmediate;
    private Label lblSettlementLimitIsolatedTotal;
    private Label lblSettlementLiquefactionNote;
    private Label lblSettlementGreenNote;
    private Label lblHydrostaticDefaultsInfo;
    private GroupBox grpDil;
    private RadioButton rbDilTurkce;
    private RadioButton rbDilIngilizce;
    private RadioButton rbDilIspanyolca;
    private RadioButton rbDilRusca;
    private Label lblDilBilgi;
    private Label lblOndalik;
    private ComboBox cmbOndalik;
    private GroupBox grpDrawingDisplay;
    private ComboBox cmbLayerVisualMode;
    private Label lblDrawingDisplayInfo;
    private GroupBox grpHydrostaticDefaults;
    private NumericEntry nudConcreteUnitWeight;
    private NumericEntry nudWaterUnitWeight;
    private NumericEntry nudBasementWallThickness;
    private NumericEntry nudBasementSlabThickness;
    private NumericEntry nudBasementStoreyHeight;
    private Label lblCs;
    private Label lblCb;
    private Label lblCe;
    private Label lblAralik;
    private Label lblDeger;
    private Label lblRange100;
    private Label lblRange100SabitDeger;
    private Label lblRange090160;
    private Label lblIlkSPTKotuM;
    private Label lblSPTAraligiM;
    private Label lblSondajRDegeri;
    private Label lblCaCOrani;
    private Label lblHansenAlphaQUssu;
    private Label lblHansenAlphaGammaUssu;
    private Label lblVesicYatayYukYonuM;
    private Label lblVesicHIleLEkseni;
    private CheckBox chkSlidingKpHesapla;
    private Label lblSlidingKpInfo;
    private GroupBox grpSlidingKp;
    private Label lblBearingNgamma;
    private ComboBox cmbBearingNgamma;
    private Label lblYukYayilisYontemi;
    private Label lbl2BXYGridAraligiM;
    private Label lbl2BDuseyDzM;
    private Label lblElastikModulKullanimi;
    private Label lblZeminEsneklikModeli;
    private Label lblYapiSinifi;
    private Label lblKullaniciSiniri1;
    private Label lblBetonCTM;
    private Label lblSuWTM;
    private Label lblPerdeKalinligiCm;
    private Label lblBodrumTabliyesiCm;
    private Label lblBodrumKatYuksekligiM;
    private Label lblReportingPlaceholder;
    private Label lblGosterimTipi;
    private Label lblCompanyPlaceholder;
    private RichTextBox rtbCompanyInfo;
    private Label lblCompanyInfoHint;
    private CheckBox chkUploadToCloud;

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        tabSettings = new TabControl();
        tabSpt = new TabPage();
        tabGeneral = new TabPage();
        tabReporting = new TabPage();
        tabDrawing = new TabPage();
        tabCompany = new TabPage();
        tabBearing = new TabPage();
        tabSettlement = new TabPage();
        tabLiquefaction = new TabPage();
        lblLiquefactionCnBilgi = new Label();
        cmbCs = new ComboBox();
        cmbCb = new ComboBox();
        cmbCe = new ComboBox();
        nudCs = new NumericEntry();
        nudCb = new NumericEntry();
        nudCe = new NumericEntry();
        nudFirstSpt = new NumericEntry();
        nudSptInterval = new NumericEntry();
        nudRefusal = new NumericEntry();
        chkN60 = new CheckBox();
        chkClayCn = new CheckBox();
        btnSaveDefault = new Button();
        btnApply = new Button();
        btnCancel = new Button();
        pnlButtons = new Panel();
        grpCorrections = new GroupBox();
        grpLiquefactionMethod = new GroupBox();
        cmbLiquefactionMethodAyar = new ComboBox();
        lblLiquefactionMethodBilgi = new Label();
        grpSptLayout = new GroupBox();
        grpSptReference = new GroupBox();
        dgvSptReference = new DataGridView();
        grpBearingDefaults = new GroupBox();
        nudBearingAdhesion = new NumericEntry();
        nudHansenAlphaQ = new NumericEntry();
        nudHansenAlphaGamma = new NumericEntry();
        chkBearingWaterDepth = new CheckBox();
        cmbBearingLoadDirection = new ComboBox();
        grpSettlementDefaults = new GroupBox();
        cmbConsolidationStressMethod = new ComboBox();
        nudAllowableSettlement = new NumericEntry();
        nudTwoDGridSpacing = new NumericEntry();
        nudTwoDVerticalStep = new NumericEntry();
        cmbElasticModulusMode = new ComboBox();
        cmbSoilFlexibilityModel = new ComboBox();
        chkUndrainedImmediate = new CheckBox();
        chkKonsEtkinDerinlik = new CheckBox();
        nudRigidBaseRatio = new NumericEntry();
        lblRigidBaseRatio = new Label();
        lblRigidBaseRatioInfo = new Label();
        grpFoundationBending = new GroupBox();
        cmbFoundationBendingClass = new ComboBox();
        nudFoundationBendingCustom = new NumericEntry();
        lblFoundationBendingPreview = new Label();
        grpDrawingDisplay = new GroupBox();
        cmbLayerVisualMode = new ComboBox();
        lblDrawingDisplayInfo = new Label();
        lblBearingDefaultsInfo = new Label();
        lblSettlementLimitsTitle = new Label();
        lblSettlementLimitRaftClay = new Label();
        lblSettlementLimitRaftNoClay = new Label();
        lblSettlementLimitIsolatedImmediate = new Label();
        lblSettlementLimitIsolatedTotal = new Label();
        lblSettlementLiquefactionNote = new Label();
        lblSettlementGreenNote = new Label();
        lblHydrostaticDefaultsInfo = new Label();
        grpHydrostaticDefaults = new GroupBox();
        grpDil = new GroupBox();
        rbDilTurkce = new RadioButton();
        rbDilIngilizce = new RadioButton();
        rbDilIspanyolca = new RadioButton();
        rbDilRusca = new RadioButton();
        lblDilBilgi = new Label();
        lblOndalik = new Label();
        cmbOndalik = new ComboBox();
        nudConcreteUnitWeight = new NumericEntry();
        nudWaterUnitWeight = new NumericEntry();
        nudBasementWallThickness = new NumericEntry();
        nudBasementSlabThickness = new NumericEntry();
        nudBasementStoreyHeight = new NumericEntry();
        nudBearingLoadAngle = new NumericEntry();
        lblCs = new Label();
        lblCb = new Label();
        lblCe = new Label();
        lblAralik = new Label();
        lblDeger = new Label();
        lblRange100 = new Label();
        lblRange100SabitDeger = new Label();
        lblRange090160 = new Label();
        lblIlkSPTKotuM = new Label();
        lblSPTAraligiM = new Label();
        lblSondajRDegeri = new Label();
        lblCaCOrani = new Label();
        lblHansenAlphaQUssu = new Label();
        lblHansenAlphaGammaUssu = new Label();
        lblVesicYatayYukYonuM = new Label();
        lblVesicHIleLEkseni = new Label();
        lblBearingNgamma = new Label();
        chkSlidingKpHesapla = new CheckBox();
        grpSlidingKp = new GroupBox();
        lblSlidingKpInfo = new Label();
        cmbBearingNgamma = new ComboBox();
        lblYukYayilisYontemi = new Label();
        lbl2BXYGridAraligiM = new Label();
        lbl2BDuseyDzM = new Label();
        lblElastikModulKullanimi = new Label();
        lblZeminEsneklikModeli = new Label();
        lblYapiSinifi = new Label();
        lblKullaniciSiniri1 = new Label();
        lblBetonCTM = new Label();
        lblSuWTM = new Label();
        lblPerdeKalinligiCm = new Label();
        lblBodrumTabliyesiCm = new Label();
        lblBodrumKatYuksekligiM = new Label();
        lblReportingPlaceholder = new Label();
        lblGosterimTipi = new Label();
        lblCompanyPlaceholder = new Label();
        rtbCompanyInfo = new RichTextBox();
        lblCompanyInfoHint = new Label();
        chkUploadToCloud = new CheckBox();
        ((System.ComponentModel.ISupportInitialize)dgvSptReference).BeginInit();
        tabSettings.SuspendLayout();
        tabSpt.SuspendLayout();
        tabGeneral.SuspendLayout();
        tabReporting.SuspendLayout();
        tabDrawing.SuspendLayout();
        tabCompany.SuspendLayout();
        tabBearing.SuspendLayout();
        tabSettlement.SuspendLayout();
        pnlButtons.SuspendLayout();
        grpCorrections.SuspendLayout();
        grpSptLayout.SuspendLayout();
        grpSptReference.SuspendLayout();
        grpBearingDefaults.SuspendLayout();
        grpSettlementDefaults.SuspendLayout();
        grpFoundationBending.SuspendLayout();
        grpDrawingDisplay.SuspendLayout();
        grpHydrostaticDefaults.SuspendLayout();
        grpDil.SuspendLayout();
        SuspendLayout();
        //
        // tabSettings
        //
        tabSettings.Dock = DockStyle.Fill;
        tabSettings.Controls.AddRange(new Control[] { tabSpt, tabBearing, tabSettlement, tabLiquefaction, tabGeneral, tabReporting, tabDrawing, tabCompany });
        tabSpt.Location = new Point(4, 29);
        tabSpt.Size = new Size(942, 717);
        tabGeneral.Location = new Point(4, 29);
        tabGeneral.Size = new Size(942, 717);
        tabReporting.Location = new Point(4, 29);
        tabReporting.Size = new Size(942, 717);
        tabDrawing.Location = new Point(4, 29);
        tabDrawing.Size = new Size(942, 717);
        tabCompany.Location = new Point(4, 29);
        tabCompany.Size = new Size(942, 717);
        tabBearing.Location = new Point(4, 29);
        tabBearing.Size = new Size(942, 717);
        tabSettlement.Location = new Point(4, 29);
        tabSettlement.Size = new Size(942, 717);
        tabSpt.Text = "SPT Ayarları";
        tabBearing.Text = "Taşıma Gücü";
        tabSettlement.Text = "Oturma";
        tabLiquefaction.Location = new Point(4, 29);
        tabLiquefaction.Size = new Size(942, 717);
        tabLiquefaction.Text = "Sıvılaşma";
        tabLiquefaction.AutoScroll = true;
        tabLiquefaction.Controls.AddRange(new Control[] { grpLiquefactionMethod, lblLiquefactionCnBilgi });
        lblLiquefactionCnBilgi.Location = new Point(16, 100);
        lblLiquefactionCnBilgi.Size = new Size(900, 120);
        lblLiquefactionCnBilgi.Font = new Font("Segoe UI", 9f);
        lblLiquefactionCnBilgi.Text = "CN düzeltmesi yönteme bağlıdır: TBDY 2018 / NCEER'de CN = 9,78·√(1/σ'v) ≤ 1,70 (TBDY 16B.2); Boulanger & Idriss 2014'te CN iteratif (üs m = 1,338 − 0,249·(N1,60cs)^0,264). Kil türü zeminlerde CN = 1 alınır. Yöntem yönetmeliğe göre bir kez seçilir; sıvılaşma ekranında yalnız bilgi olarak görünür.";
        tabSettlement.AutoScroll = true;
        tabGeneral.Text = "Genel";
        tabReporting.Text = "Raporlama";
        tabDrawing.Text = "Çizim";
        tabCompany.Text = "Firma Bilgileri";
        //
        // SPT
        //
        tabSpt.Controls.AddRange(new Control[] { grpCorrections, grpSptReference, grpSptLayout });
        grpCorrections.Location = new Point(16, 16);
        grpCorrections.Size = new Size(770, 245);
        grpCorrections.Text = "SPT Düzeltme Katsayıları";
        grpCorrections.Controls.AddRange(new Control[] { cmbCs, cmbCb, cmbCe, nudCs, nudCb, nudCe, chkN60, chkClayCn });
        lblCs.Location = new Point(20, 42);
        lblCs.Name = "lblCs";
        lblCs.Size = new Size(155, 25);
        lblCs.Text = "Cs";
        grpCorrections.Controls.Add(lblCs);
        lblCb.Location = new Point(20, 88);
        lblCb.Name = "lblCb";
        lblCb.Size = new Size(155, 25);
        lblCb.Text = "Cb";
        grpCorrections.Controls.Add(lblCb);
        lblCe.Location = new Point(20, 134);
        lblCe.Name = "lblCe";
        lblCe.Size = new Size(155, 25);
        lblCe.Text = "Ce";
        grpCorrections.Controls.Add(lblCe);
        lblAralik.Location = new Point(430, 20);
        lblAralik.Name = "lblAralik";
        lblAralik.Size = new Size(155, 25);
        lblAralik.Text = "Aralık";
        grpCorrections.Controls.Add(lblAralik);
        lblDeger.Location = new Point(560, 20);
        lblDeger.Name = "lblDeger";
        lblDeger.Size = new Size(155, 25);
        lblDeger.Text = "Değer";
        grpCorrections.Controls.Add(lblDeger);
        cmbCs.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbCs.Location = new Point(82, 38);
        cmbCs.Size = new Size(320, 28);
        cmbCs.Items.AddRange(new object[] { "Standart numune alıcı (iç tüpü olan)", "İç tüpü olmayan numune alıcı" });
        cmbCs.SelectedIndexChanged += correctionMethod_Changed;
        cmbCb.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbCb.Location = new Point(82, 84);
        cmbCb.Size = new Size(320, 28);
        cmbCb.Items.AddRange(new object[] { "Çap 65 mm–115 mm arasında", "Çap 150 mm", "Çap 200 mm" });
        cmbCb.SelectedIndexChanged += correctionMethod_Changed;
        cmbCe.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbCe.Location = new Point(82, 130);
        cmbCe.Size = new Size(320, 28);
        cmbCe.Items.AddRange(new object[] { "Otomatik darbeli tokmak", "Güvenli tokmak", "Halkalı tokmak" });
        cmbCe.SelectedIndexChanged += correctionMethod_Changed;
        nudCs.DecimalPlaces = 2;
        nudCs.Increment = 0.05m;
        nudCs.Minimum = 0.1m;
        nudCs.Maximum = 5m;
        nudCs.Value = 1m;
        nudCs.Location = new Point(560, 38);
        nudCs.Size = new Size(100, 27);
        nudCb.DecimalPlaces = 2;
        nudCb.Increment = 0.05m;
        nudCb.Minimum = 0.1m;
        nudCb.Maximum = 5m;
        nudCb.Value = 1m;
        nudCb.Location = new Point(560, 84);
        nudCb.Size = new Size(100, 27);
        nudCe.DecimalPlaces = 2;
        nudCe.Increment = 0.05m;
        nudCe.Minimum = 0.1m;
        nudCe.Maximum = 5m;
        nudCe.Value = 1m;
        nudCe.Location = new Point(560, 130);
        nudCe.Size = new Size(100, 27);
        lblRange100.Location = new Point(430, 42);
        lblRange100.Name = "lblRange100";
        lblRange100.Size = new Size(125, 25);
        lblRange100.ForeColor = Color.DimGray;
        lblRange100.Text = "1,00";
        grpCorrections.Controls.Add(lblRange100);
        lblRange100SabitDeger.Location = new Point(430, 88);
        lblRange100SabitDeger.Name = "lblRange100SabitDeger";
        lblRange100SabitDeger.Size = new Size(125, 25);
        lblRange100SabitDeger.ForeColor = Color.DimGray;
        lblRange100SabitDeger.Text = "1,00 – sabit değer";
        grpCorrections.Controls.Add(lblRange100SabitDeger);
        lblRange090160.Location = new Point(430, 134);
        lblRange090160.Name = "lblRange090160";
        lblRange090160.Size = new Size(125, 25);
        lblRange090160.ForeColor = Color.DimGray;
        lblRange090160.Text = "0,90 – 1,60";
        grpCorrections.Controls.Add(lblRange090160);
        chkN60.Location = new Point(20, 184);
        chkN60.Size = new Size(330, 28);
        chkN60.Text = "N60 = N·CE·CR·CS·CB kullan";
        chkN60.Checked = false;
        chkN60.Enabled = true;
        chkClayCn.Location = new Point(380, 184);
        chkClayCn.Size = new Size(340, 28);
        chkClayCn.Text = "Kil türü zeminlerde CN = 1 (otomatik; ML/OL'de CN uygulanır)";
        chkClayCn.Checked = true;
        chkClayCn.Enabled = false;
        grpSptReference.Location = new Point(16, 275);
        grpSptReference.Size = new Size(900, 250);
        grpSptReference.Text = "TBDY 2018 Tablo 16B.1 — SPT Düzeltme Katsayıları";
        grpSptReference.Controls.Add(dgvSptReference);
        dgvSptReference.Dock = DockStyle.Fill;
        dgvSptReference.AllowUserToAddRows = false;
        dgvSptReference.AllowUserToDeleteRows = false;
        dgvSptReference.ReadOnly = true;
        dgvSptReference.RowHeadersVisible = false;
        dgvSptReference.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dgvSptReference.ColumnHeadersHeight = 32;
        dgvSptReference.DefaultCellStyle.Font = new Font("Segoe UI", 8.5f);
        //
        // Liquefaction
        //
        grpLiquefactionMethod.Location = new Point(16, 16);
        grpLiquefactionMethod.Size = new Size(900, 66);
        grpLiquefactionMethod.Text = "Sıvılaşma Yöntemi (yönetmeliğe göre bir kez seçilir)";
        grpLiquefactionMethod.Controls.AddRange(new Control[] { cmbLiquefactionMethodAyar, lblLiquefactionMethodBilgi });
        cmbLiquefactionMethodAyar.Location = new Point(20, 28);
        cmbLiquefactionMethodAyar.Size = new Size(300, 28);
        cmbLiquefactionMethodAyar.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbLiquefactionMethodAyar.Items.AddRange(new object[] { "TBDY 2018 / NCEER (Youd 2001)", "Boulanger & Idriss 2014 (SPT)", "TBDY 2018 (rd = 1 − 0,015z)" });
        cmbLiquefactionMethodAyar.SelectedIndex = 0;
        lblLiquefactionMethodBilgi.Location = new Point(335, 20);
        lblLiquefactionMethodBilgi.Size = new Size(555, 42);
        lblLiquefactionMethodBilgi.Font = new Font("Segoe UI", 8.2f);
        lblLiquefactionMethodBilgi.Text = "İnce dane (IDI/FC) düzeltmesi seçilen yönteme bağlıdır: NCEER/TBDY'de α–β düzeltmesi (FC ≤ 5 → α=0, β=1), Boulanger & Idriss 2014'te α = ΔN1,60. Yöntem sıvılaşma ekranında yalnız bilgi olarak gösterilir.";
        //
        // SPT layout
        //
        grpSptLayout.Location = new Point(16, 535);
        grpSptLayout.Size = new Size(900, 105);
        grpSptLayout.Text = "Sondaj / SPT Yerleşimi";
        grpSptLayout.Controls.AddRange(new Control[] { nudFirstSpt, nudSptInterval, nudRefusal });
        lblIlkSPTKotuM.Location = new Point(35, 38);
        lblIlkSPTKotuM.Name = "lblIlkSPTKotuM";
        lblIlkSPTKotuM.Size = new Size(155, 25);
        lblIlkSPTKotuM.Text = "İlk SPT kotu (m)";
        grpSptLayout.Controls.Add(lblIlkSPTKotuM);
        lblSPTAraligiM.Location = new Point(35, 78);
        lblSPTAraligiM.Name = "lblSPTAraligiM";
        lblSPTAraligiM.Size = new Size(155, 25);
        lblSPTAraligiM.Text = "SPT aralığı (m)";
        grpSptLayout.Controls.Add(lblSPTAraligiM);
        lblSondajRDegeri.Location = new Point(400, 38);
        lblSondajRDegeri.Name = "lblSondajRDegeri";
        lblSondajRDegeri.Size = new Size(155, 25);
        lblSondajRDegeri.Text = "Sondaj R değeri";
        grpSptLayout.Controls.Add(lblSondajRDegeri);
        nudFirstSpt.DecimalPlaces = 2;
        nudFirstSpt.Maximum = 10000m;
        nudFirstSpt.Value = 1.5m;
        nudFirstSpt.Location = new Point(190, 34);
        nudFirstSpt.Size = new Size(130, 27);
        nudSptInterval.DecimalPlaces = 2;
        nudSptInterval.Maximum = 10000m;
        nudSptInterval.Value = 1.5m;
        nudSptInterval.Location = new Point(190, 74);
        nudSptInterval.Size = new Size(130, 27);
        nudRefusal.DecimalPlaces = 0;
        nudRefusal.Maximum = 10000m;
        nudRefusal.Value = 80m;
        nudRefusal.Location = new Point(535, 34);
        nudRefusal.Size = new Size(130, 27);
        //
        // Bearing
        //
        tabBearing.Controls.Add(grpBearingDefaults);
        grpBearingDefaults.Location = new Point(16, 16);
        grpBearingDefaults.Size = new Size(770, 292);
        grpBearingDefaults.Text = "Taşıma Gücü Yöntem Varsayılanları";
        grpBearingDefaults.Controls.AddRange(new Control[] { nudBearingAdhesion, nudHansenAlphaQ, nudHansenAlphaGamma, chkBearingWaterDepth, cmbBearingLoadDirection, cmbBearingNgamma });
        lblCaCOrani.Location = new Point(30, 45);
        lblCaCOrani.Name = "lblCaCOrani";
        lblCaCOrani.Size = new Size(155, 25);
        lblCaCOrani.Text = "ca / c oranı";
        grpBearingDefaults.Controls.Add(lblCaCOrani);
        lblHansenAlphaQUssu.Location = new Point(30, 90);
        lblHansenAlphaQUssu.Name = "lblHansenAlphaQUssu";
        lblHansenAlphaQUssu.Size = new Size(155, 25);
        lblHansenAlphaQUssu.Text = "Hansen αq üssü";
        grpBearingDefaults.Controls.Add(lblHansenAlphaQUssu);
        lblHansenAlphaGammaUssu.Location = new Point(30, 135);
        lblHansenAlphaGammaUssu.Name = "lblHansenAlphaGammaUssu";
        lblHansenAlphaGammaUssu.Size = new Size(155, 25);
        lblHansenAlphaGammaUssu.Text = "Hansen αγ üssü";
        grpBearingDefaults.Controls.Add(lblHansenAlphaGammaUssu);
        nudBearingAdhesion.DecimalPlaces = 2;
        nudBearingAdhesion.Minimum = 0m;
        nudBearingAdhesion.Maximum = 1m;
        nudBearingAdhesion.Value = 0.6m;
        nudBearingAdhesion.Location = new Point(230, 41);
        nudBearingAdhesion.Size = new Size(130, 27);
        nudHansenAlphaQ.DecimalPlaces = 2;
        nudHansenAlphaQ.Minimum = 2m;
        nudHansenAlphaQ.Maximum = 5m;
        nudHansenAlphaQ.Value = 2m;
        nudHansenAlphaQ.Location = new Point(230, 86);
        nudHansenAlphaQ.Size = new Size(130, 27);
        nudHansenAlphaGamma.DecimalPlaces = 2;
        nudHansenAlphaGamma.Minimum = 2m;
        nudHansenAlphaGamma.Maximum = 5m;
        nudHansenAlphaGamma.Value = 2m;
        nudHansenAlphaGamma.Location = new Point(230, 131);
        nudHansenAlphaGamma.Size = new Size(130, 27);
        lblVesicYatayYukYonuM.Location = new Point(400, 45);
        lblVesicYatayYukYonuM.Name = "lblVesicYatayYukYonuM";
        lblVesicYatayYukYonuM.Size = new Size(155, 25);
        lblVesicYatayYukYonuM.Text = "Vesić: yatay yük yönü (m)";
        grpBearingDefaults.Controls.Add(lblVesicYatayYukYonuM);
        cmbBearingLoadDirection.Location = new Point(620, 41);
        cmbBearingLoadDirection.Size = new Size(120, 26);
        cmbBearingLoadDirection.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbBearingLoadDirection.Items.AddRange(new object[] { "B", "L", "θ" });
        grpBearingDefaults.Controls.Add(nudBearingLoadAngle);
        lblVesicHIleLEkseni.Location = new Point(400, 90);
        lblVesicHIleLEkseni.Name = "lblVesicHIleLEkseni";
        lblVesicHIleLEkseni.Size = new Size(155, 25);
        lblVesicHIleLEkseni.Text = "Vesić θ: H ile L ekseni (°)";
        grpBearingDefaults.Controls.Add(lblVesicHIleLEkseni);
        nudBearingLoadAngle.DecimalPlaces = 1;
        nudBearingLoadAngle.Minimum = 0m;
        nudBearingLoadAngle.Maximum = 90m;
        nudBearingLoadAngle.Value = 90m;
        nudBearingLoadAngle.Location = new Point(620, 86);
        nudBearingLoadAngle.Size = new Size(120, 27);
        cmbBearingLoadDirection.SelectedIndexChanged += cmbBearingLoadDirection_SelectedIndexChanged;
        chkBearingWaterDepth.Location = new Point(30, 178);
        chkBearingWaterDepth.AutoSize = true;
        chkBearingWaterDepth.Text = "Su derinlik etkisini dikkate al — Nγ'da γ′+(d/B)(γ−γ′), YASS tabanın altında d<B ise";
        lblBearingNgamma.Location = new Point(30, 218);
        lblBearingNgamma.Name = "lblBearingNgamma";
        lblBearingNgamma.Size = new Size(190, 25);
        lblBearingNgamma.Text = "Nγ tanımı";
        grpBearingDefaults.Controls.Add(lblBearingNgamma);
        cmbBearingNgamma.Location = new Point(230, 214);
        cmbBearingNgamma.Size = new Size(500, 28);
        cmbBearingNgamma.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbBearingNgamma.Items.AddRange(new object[] { "TBDY — Nγ = 2(Nq−1)tanφ (varsayılan)", "Seçilen yöntem (Meyerhof / Hansen / Vesić)" });
        cmbBearingNgamma.SelectedIndex = 0;
        tabBearing.Controls.Add(grpSlidingKp);
        grpSlidingKp.Location = new Point(16, 320);
        grpSlidingKp.Size = new Size(770, 110);
        grpSlidingKp.Name = "grpSlidingKp";
        grpSlidingKp.Text = "Yatay Kayma (temel altı kayma) Kontrolü";
        grpSlidingKp.Controls.Add(chkSlidingKpHesapla);
        chkSlidingKpHesapla.Location = new Point(30, 36);
        chkSlidingKpHesapla.Name = "chkSlidingKpHesapla";
        chkSlidingKpHesapla.AutoSize = true;
        chkSlidingKpHesapla.Text = "Pasif direnç Kp hesaplansın";
        lblSlidingKpInfo.Location = new Point(30, 66);
        lblSlidingKpInfo.Name = "lblSlidingKpInfo";
        lblSlidingKpInfo.Size = new Size(720, 36);
        lblSlidingKpInfo.ForeColor = Color.DimGray;
        lblSlidingKpInfo.Text = "Kapalıyken Kp = 1,00 alınır (varsayılan). Açıkken statik durumda tan²(45° + φ′/2), depremde TBDY 16C ile hesaplanır.";
        grpSlidingKp.Controls.Add(lblSlidingKpInfo);
        lblBearingDefaultsInfo.Location = new Point(390, 122);
        lblBearingDefaultsInfo.Name = "lblBearingDefaultsInfo";
        lblBearingDefaultsInfo.Size = new Size(360, 52);
        lblBearingDefaultsInfo.ForeColor = Color.DimGray;
        lblBearingDefaultsInfo.Text = "Bu katsayılar proje genelinde kullanılır.\r\nVarsayılanlar: ca/c = 0,60; αq = 2,00; αγ = 2,00.\r\nYükleme eğikliği seçildiğinde θ = atan(H/N) otomatik hesaplanır.";
        grpBearingDefaults.Controls.Add(lblBearingDefaultsInfo);
        //
        // Settlement
        //
        tabSettlement.Controls.AddRange(new Control[] { grpSettlementDefaults, grpFoundationBending });
        grpSettlementDefaults.Location = new Point(16, 16);
        grpSettlementDefaults.Size = new Size(770, 575);
        grpSettlementDefaults.Text = "Oturma Analizi Varsayılanları — sınırlar temel tipine göre otomatik";
        grpSettlementDefaults.Controls.AddRange(new Control[] { cmbConsolidationStressMethod, nudTwoDGridSpacing, nudTwoDVerticalStep, cmbElasticModulusMode, cmbSoilFlexibilityModel, chkUndrainedImmediate, chkKonsEtkinDerinlik });
        lblYukYayilisYontemi.Location = new Point(30, 48);
        lblYukYayilisYontemi.Name = "lblYukYayilisYontemi";
        lblYukYayilisYontemi.Size = new Size(155, 25);
        lblYukYayilisYontemi.Text = "Yük yayılış yöntemi";
        grpSettlementDefaults.Controls.Add(lblYukYayilisYontemi);
        cmbConsolidationStressMethod.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbConsolidationStressMethod.Location = new Point(230, 44);
        cmbConsolidationStressMethod.Size = new Size(300, 28);
        cmbConsolidationStressMethod.Items.AddRange(new object[] { "Boussinesq", "2:1 gerilme yayılımı (her kenarda 2 düşey : 1 yatay, yataydan 63,5°) → (B+z)×(L+z)" });
        cmbConsolidationStressMethod.SelectedIndex = 0;
        nudAllowableSettlement.Visible = false;
        nudAllowableSettlement.Enabled = false;
        chkKonsEtkinDerinlik.Location = new Point(30, 487);
        chkKonsEtkinDerinlik.Size = new Size(720, 34);
        chkKonsEtkinDerinlik.Checked = false;
        chkKonsEtkinDerinlik.Text = "Konsolidasyonu ETKİN DERİNLİKle sınırla (Δσ = 0,10·σ′v) — sıkışabilir tabaka kalınlığındaki ölçütle aynı\nKAPALI: tüm sıkışabilir tabakalar hesaba girer (varsayılan)";
        lblRigidBaseRatio.Location = new Point(30, 531);
        lblRigidBaseRatio.Name = "lblRigidBaseRatio";
        lblRigidBaseRatio.Size = new Size(195, 25);
        lblRigidBaseRatio.Text = "Rijit taban oranı k";
        grpSettlementDefaults.Controls.Add(lblRigidBaseRatio);
        nudRigidBaseRatio.DecimalPlaces = 1;
        nudRigidBaseRatio.Minimum = 2.0m;
        nudRigidBaseRatio.Maximum = 1000.0m;
        nudRigidBaseRatio.Value = 10.0m;
        nudRigidBaseRatio.Location = new Point(230, 527);
        nudRigidBaseRatio.Name = "nudRigidBaseRatio";
        nudRigidBaseRatio.Size = new Size(130, 27);
        grpSettlementDefaults.Controls.Add(nudRigidBaseRatio);
        lblRigidBaseRatioInfo.Location = new Point(370, 524);
        lblRigidBaseRatioInfo.Name = "lblRigidBaseRatioInfo";
        lblRigidBaseRatioInfo.Size = new Size(390, 44);
        lblRigidBaseRatioInfo.ForeColor = Color.DimGray;
        lblRigidBaseRatioInfo.Font = new Font("Segoe UI", 8f);
        lblRigidBaseRatioInfo.Text = "Ani oturmada H: tabaka E ≥ k·Ē(üst) ise rijit taban sayılır. Tabaka adı (kaya) H'yi kesmez. Varsayılan 10.";
        grpSettlementDefaults.Controls.Add(lblRigidBaseRatioInfo);
        chkUndrainedImmediate.Location = new Point(30, 447);
        chkUndrainedImmediate.Size = new Size(720, 34);
        chkUndrainedImmediate.Checked = true;
        chkUndrainedImmediate.Text = "Killerde ani oturma DRENAJSIZ yöntemle (Janbu–Bjerrum–Kjærnsli 1956) — temel tabanı φ≈0 ve cu>0 ise\nkapatılırsa klasik elastik yöntem kullanılır; doygun kilde ν = 0,5'tir ve hacim değişmez (varsayılan AÇIK)";
        lblSettlementLimitsTitle.Location = new Point(30, 92);
        lblSettlementLimitsTitle.Name = "lblSettlementLimitsTitle";
        lblSettlementLimitsTitle.Size = new Size(700, 26);
        lblSettlementLimitsTitle.Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold);
        lblSettlementLimitsTitle.Text = "Otomatik oturma sınırları";
        grpSettlementDefaults.Controls.Add(lblSettlementLimitsTitle);
        lblSettlementLimitRaftClay.Location = new Point(50, 122);
        lblSettlementLimitRaftClay.Name = "lblSettlementLimitRaftClay";
        lblSettlementLimitRaftClay.Size = new Size(650, 24);
        lblSettlementLimitRaftClay.Text = "• Radye + konsolide olabilir kil varsa: toplam (ani + konsolidasyon) ≤ 12,50 cm";
        grpSettlementDefaults.Controls.Add(lblSettlementLimitRaftClay);
        lblSettlementLimitRaftNoClay.Location = new Point(50, 148);
        lblSettlementLimitRaftNoClay.Name = "lblSettlementLimitRaftNoClay";
        lblSettlementLimitRaftNoClay.Size = new Size(650, 24);
        lblSettlementLimitRaftNoClay.Text = "• Radye + konsolide olabilir kil yoksa: toplam (ani + konsolidasyon) ≤ 7,50 cm";
        grpSettlementDefaults.Controls.Add(lblSettlementLimitRaftNoClay);
        lblSettlementLimitIsolatedImmediate.Location = new Point(50, 174);
        lblSettlementLimitIsolatedImmediate.Name = "lblSettlementLimitIsolatedImmediate";
        lblSettlementLimitIsolatedImmediate.Size = new Size(650, 24);
        lblSettlementLimitIsolatedImmediate.Text = "• Tekil / Mütemadi: ani oturma ≤ 5,00 cm";
        grpSettlementDefaults.Controls.Add(lblSettlementLimitIsolatedImmediate);
        lblSettlementLimitIsolatedTotal.Location = new Point(50, 200);
        lblSettlementLimitIsolatedTotal.Name = "lblSettlementLimitIsolatedTotal";
        lblSettlementLimitIsolatedTotal.Size = new Size(650, 24);
        lblSettlementLimitIsolatedTotal.Text = "• Tekil / Mütemadi: toplam (ani + konsolidasyon) ≤ 7,50 cm";
        grpSettlementDefaults.Controls.Add(lblSettlementLimitIsolatedTotal);
        lblSettlementLiquefactionNote.Location = new Point(30, 236);
        lblSettlementLiquefactionNote.Name = "lblSettlementLiquefactionNote";
        lblSettlementLiquefactionNote.Size = new Size(700, 36);
        lblSettlementLiquefactionNote.ForeColor = Color.DimGray;
        lblSettlementLiquefactionNote.Text = "Sıvılaşma sonrası oturma bu yapısal toplam sınırına eklenmez; sonuçlarda ayrı değerlendirilir.";
        grpSettlementDefaults.Controls.Add(lblSettlementLiquefactionNote);
        lbl2BXYGridAraligiM.Location = new Point(30, 286);
        lbl2BXYGridAraligiM.Name = "lbl2BXYGridAraligiM";
        lbl2BXYGridAraligiM.Size = new Size(155, 25);
        lbl2BXYGridAraligiM.Text = "2B XY grid aralığı (m)";
        grpSettlementDefaults.Controls.Add(lbl2BXYGridAraligiM);
        nudTwoDGridSpacing.DecimalPlaces = 2;
        nudTwoDGridSpacing.Minimum = 0.25m;
        nudTwoDGridSpacing.Maximum = 10.00m;
        nudTwoDGridSpacing.Value = 1.00m;
        nudTwoDGridSpacing.Location = new Point(230, 282);
        nudTwoDGridSpacing.Size = new Size(130, 27);
        lbl2BDuseyDzM.Location = new Point(30, 329);
        lbl2BDuseyDzM.Name = "lbl2BDuseyDzM";
        lbl2BDuseyDzM.Size = new Size(155, 25);
        lbl2BDuseyDzM.Text = "2B düşey dz (m)";
        grpSettlementDefaults.Controls.Add(lbl2BDuseyDzM);
        nudTwoDVerticalStep.DecimalPlaces = 2;
        nudTwoDVerticalStep.Minimum = 0.10m;
        nudTwoDVerticalStep.Maximum = 5.00m;
        nudTwoDVerticalStep.Value = 0.50m;
        nudTwoDVerticalStep.Location = new Point(230, 325);
        nudTwoDVerticalStep.Size = new Size(130, 27);
        lblElastikModulKullanimi.Location = new Point(30, 372);
        lblElastikModulKullanimi.Name = "lblElastikModulKullanimi";
        lblElastikModulKullanimi.Size = new Size(155, 25);
        lblElastikModulKullanimi.Text = "Elastik modül kullanımı";
        grpSettlementDefaults.Controls.Add(lblElastikModulKullanimi);
        cmbElasticModulusMode.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbElasticModulusMode.Location = new Point(230, 368);
        cmbElasticModulusMode.Size = new Size(430, 28);
        cmbElasticModulusMode.Items.AddRange(new object[] { "Es → constrained modulus M (yalnız B ≫ H)", "Es değerini doğrudan kullan (önerilen)" });
        lblZeminEsneklikModeli.Location = new Point(30, 415);
        lblZeminEsneklikModeli.Name = "lblZeminEsneklikModeli";
        lblZeminEsneklikModeli.Size = new Size(155, 25);
        lblZeminEsneklikModeli.Text = "Zemin esneklik modeli";
        grpSettlementDefaults.Controls.Add(lblZeminEsneklikModeli);
        cmbSoilFlexibilityModel.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbSoilFlexibilityModel.Location = new Point(230, 411);
        cmbSoilFlexibilityModel.Size = new Size(430, 28);
        cmbSoilFlexibilityModel.Items.AddRange(new object[] { "Tabakalı Boussinesq + deformasyon integrasyonu", "Elastik yarı-uzay Green (kontrol)" });
        lblSettlementGreenNote.Location = new Point(230, 442);
        lblSettlementGreenNote.Name = "lblSettlementGreenNote";
        lblSettlementGreenNote.Size = new Size(500, 22);
        lblSettlementGreenNote.ForeColor = Color.DimGray;
        lblSettlementGreenNote.Font = new Font("Segoe UI", 8f);
        lblSettlementGreenNote.Text = "Green seçeneği homojen yarı-uzay kontrolüdür; temel kotundaki Es ve ν kullanılır.";
        grpSettlementDefaults.Controls.Add(lblSettlementGreenNote);
        //
        // Foundation bending
        //
        grpFoundationBending.Location = new Point(16, 605);
        grpFoundationBending.Size = new Size(770, 205);
        grpFoundationBending.Text = "Temel Eğilme / Açısal Distorsiyon Sınırı";
        grpFoundationBending.Controls.AddRange(new Control[] { cmbFoundationBendingClass, nudFoundationBendingCustom, lblFoundationBendingPreview });
        lblYapiSinifi.Location = new Point(30, 42);
        lblYapiSinifi.Name = "lblYapiSinifi";
        lblYapiSinifi.Size = new Size(155, 25);
        lblYapiSinifi.Text = "Yapı sınıfı";
        grpFoundationBending.Controls.Add(lblYapiSinifi);
        cmbFoundationBendingClass.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbFoundationBendingClass.Location = new Point(230, 38);
        cmbFoundationBendingClass.Size = new Size(410, 28);
        cmbFoundationBendingClass.Items.AddRange(new object[] { "Önemsiz Yapılar (Kümes, depo vb.) — 1/250", "Klasik Yapılar (Konut vb.) — 1/500", "Önemli Yapılar (Hastane vb.) — 1/850", "Kullanıcı tanımlı" });
        cmbFoundationBendingClass.SelectedIndexChanged += foundationBendingClass_Changed;
        lblKullaniciSiniri1.Location = new Point(30, 86);
        lblKullaniciSiniri1.Name = "lblKullaniciSiniri1";
        lblKullaniciSiniri1.Size = new Size(155, 25);
        lblKullaniciSiniri1.Text = "Kullanıcı sınırı 1 /";
        grpFoundationBending.Controls.Add(lblKullaniciSiniri1);
        nudFoundationBendingCustom.DecimalPlaces = 0;
        nudFoundationBendingCustom.Minimum = 50m;
        nudFoundationBendingCustom.Maximum = 10000m;
        nudFoundationBendingCustom.Value = 500m;
        nudFoundationBendingCustom.Location = new Point(230, 82);
        nudFoundationBendingCustom.Size = new Size(130, 27);
        nudFoundationBendingCustom.ValueChanged += foundationBendingCustom_ValueChanged;
        lblFoundationBendingPreview.Location = new Point(30, 128);
        lblFoundationBendingPreview.Size = new Size(700, 54);
        lblFoundationBendingPreview.ForeColor = Color.DimGray;
        lblFoundationBendingPreview.Text = "Aktif sınır: 1/500. Mindlin radye sonucundaki maksimum β = Δw/L değeri bu sınırla karşılaştırılır.";
        //
        // Hydrostatic
        //
        tabGeneral.Controls.Add(grpHydrostaticDefaults);
        grpHydrostaticDefaults.Location = new Point(16, 16);
        grpHydrostaticDefaults.Size = new Size(790, 300);
        grpHydrostaticDefaults.Text = "Hidrostatik Kaldırma Varsayılanları";
        grpHydrostaticDefaults.Controls.AddRange(new Control[] { nudConcreteUnitWeight, nudWaterUnitWeight, nudBasementWallThickness, nudBasementSlabThickness, nudBasementStoreyHeight });
        lblBetonCTM.Location = new Point(30, 48);
        lblBetonCTM.Name = "lblBetonCTM";
        lblBetonCTM.Size = new Size(155, 25);
        lblBetonCTM.Text = "Beton γc (t/m³)";
        grpHydrostaticDefaults.Controls.Add(lblBetonCTM);
        nudConcreteUnitWeight.DecimalPlaces = 2;
        nudConcreteUnitWeight.Minimum = 1.50m;
        nudConcreteUnitWeight.Maximum = 4.00m;
        nudConcreteUnitWeight.Value = 2.50m;
        nudConcreteUnitWeight.Location = new Point(230, 44);
        nudConcreteUnitWeight.Size = new Size(130, 27);
        lblSuWTM.Location = new Point(30, 91);
        lblSuWTM.Name = "lblSuWTM";
        lblSuWTM.Size = new Size(155, 25);
        lblSuWTM.Text = "Su γw (t/m³)";
        grpHydrostaticDefaults.Controls.Add(lblSuWTM);
        nudWaterUnitWeight.DecimalPlaces = 3;
        nudWaterUnitWeight.Minimum = 0.90m;
        nudWaterUnitWeight.Maximum = 1.10m;
        nudWaterUnitWeight.Value = 1.00m;
        nudWaterUnitWeight.Location = new Point(230, 87);
        nudWaterUnitWeight.Size = new Size(130, 27);
        lblPerdeKalinligiCm.Location = new Point(30, 134);
        lblPerdeKalinligiCm.Name = "lblPerdeKalinligiCm";
        lblPerdeKalinligiCm.Size = new Size(155, 25);
        lblPerdeKalinligiCm.Text = "Perde kalınlığı (cm)";
        grpHydrostaticDefaults.Controls.Add(lblPerdeKalinligiCm);
        nudBasementWallThickness.DecimalPlaces = 0;
        nudBasementWallThickness.Minimum = 5m;
        nudBasementWallThickness.Maximum = 200m;
        nudBasementWallThickness.Value = 25m;
        nudBasementWallThickness.Location = new Point(230, 130);
        nudBasementWallThickness.Size = new Size(130, 27);
        lblBodrumTabliyesiCm.Location = new Point(30, 177);
        lblBodrumTabliyesiCm.Name = "lblBodrumTabliyesiCm";
        lblBodrumTabliyesiCm.Size = new Size(155, 25);
        lblBodrumTabliyesiCm.Text = "Bodrum tabliyesi (cm)";
        grpHydrostaticDefaults.Controls.Add(lblBodrumTabliyesiCm);
        nudBasementSlabThickness.DecimalPlaces = 0;
        nudBasementSlabThickness.Minimum = 5m;
        nudBasementSlabThickness.Maximum = 200m;
        nudBasementSlabThickness.Value = 30m;
        nudBasementSlabThickness.Location = new Point(230, 173);
        nudBasementSlabThickness.Size = new Size(130, 27);
        lblBodrumKatYuksekligiM.Location = new Point(30, 220);
        lblBodrumKatYuksekligiM.Name = "lblBodrumKatYuksekligiM";
        lblBodrumKatYuksekligiM.Size = new Size(155, 25);
        lblBodrumKatYuksekligiM.Text = "Bodrum kat yüksekliği (m)";
        grpHydrostaticDefaults.Controls.Add(lblBodrumKatYuksekligiM);
        nudBasementStoreyHeight.DecimalPlaces = 2;
        nudBasementStoreyHeight.Minimum = 1.50m;
        nudBasementStoreyHeight.Maximum = 10.00m;
        nudBasementStoreyHeight.Value = 3.00m;
        nudBasementStoreyHeight.Location = new Point(230, 216);
        nudBasementStoreyHeight.Size = new Size(130, 27);
        lblHydrostaticDefaultsInfo.Location = new Point(420, 45);
        lblHydrostaticDefaultsInfo.Name = "lblHydrostaticDefaultsInfo";
        lblHydrostaticDefaultsInfo.Size = new Size(330, 190);
        lblHydrostaticDefaultsInfo.ForeColor = Color.DimGray;
        lblHydrostaticDefaultsInfo.Text = "Bu değerler Hidrostatik Kaldırma modülünde ilk açılış varsayılanlarıdır.\r\nVarsayılan: perde 25 cm, tabliye 30 cm, bodrum kat yüksekliği 3,00 m.\r\nModül ekranında proje için değiştirilebilir.";
        grpHydrostaticDefaults.Controls.Add(lblHydrostaticDefaultsInfo);
        //
        // Reporting
        //
        chkUploadToCloud.Location = new Point(24, 84);
        chkUploadToCloud.Name = "chkUploadToCloud";
        chkUploadToCloud.Size = new Size(760, 30);
        chkUploadToCloud.Text = "Rapor ve Kayıt Dosyasını Bulut Ortamına Kaydet (gelecek özellik: rapor alınınca rapor ayrıca buluta da kaydedilecek)";
        lblReportingPlaceholder.Dock = DockStyle.Top;
        lblReportingPlaceholder.Location = new Point(0, 0);
        lblReportingPlaceholder.Name = "lblReportingPlaceholder";
        lblReportingPlaceholder.Size = new Size(942, 64);
        lblReportingPlaceholder.Padding = new Padding(24, 20, 24, 0);
        lblReportingPlaceholder.Font = new Font("Segoe UI Semibold", 11f);
        lblReportingPlaceholder.ForeColor = Color.FromArgb(52, 73, 94);
        lblReportingPlaceholder.Text = "Rapor başlıkları, şablonlar ve çıktı seçenekleri.";
        lblReportingPlaceholder.TextAlign = ContentAlignment.TopLeft;
        tabReporting.Controls.Add(chkUploadToCloud);
        tabReporting.Controls.Add(lblReportingPlaceholder);
        //
        // Drawing
        //
        tabDrawing.Controls.Add(grpDrawingDisplay);
        grpDrawingDisplay.Location = new Point(16, 16);
        grpDrawingDisplay.Size = new Size(790, 220);
        grpDrawingDisplay.Text = "Tabaka / Sondaj Kesiti Görünümü";
        grpDrawingDisplay.Controls.AddRange(new Control[] { cmbLayerVisualMode, lblDrawingDisplayInfo });
        lblGosterimTipi.Location = new Point(30, 48);
        lblGosterimTipi.Name = "lblGosterimTipi";
        lblGosterimTipi.Size = new Size(155, 25);
        lblGosterimTipi.Text = "Gösterim tipi";
        grpDrawingDisplay.Controls.Add(lblGosterimTipi);
        cmbLayerVisualMode.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbLayerVisualMode.Location = new Point(190, 44);
        cmbLayerVisualMode.Size = new Size(260, 28);
        cmbLayerVisualMode.Items.AddRange(new object[] { "ÇŞB Tarama", "Renk", "Tarama + Renk" });
        cmbLayerVisualMode.SelectedIndex = 0;
        lblDrawingDisplayInfo.Location = new Point(30, 92);
        lblDrawingDisplayInfo.Size = new Size(720, 92);
        lblDrawingDisplayInfo.ForeColor = Color.DimGray;
        lblDrawingDisplayInfo.Text = "ÇŞB Tarama: EK-6 lejantındaki özel taramalar kullanılır.\r\nRenk: tarama yerine litoloji renk ailesi kullanılır.\r\nTarama + Renk: tarama, açık renkli litoloji zemini üzerinde gösterilir.";
        //
        // Company
        //
        rtbCompanyInfo.Dock = DockStyle.Fill;
        rtbCompanyInfo.Name = "rtbCompanyInfo";
        rtbCompanyInfo.Font = new Font("Tahoma", 10f);
        rtbCompanyInfo.AcceptsTab = true;
        rtbCompanyInfo.Size = new Size(942, 560);
        lblCompanyInfoHint.Dock = DockStyle.Bottom;
        lblCompanyInfoHint.Name = "lblCompanyInfoHint";
        lblCompanyInfoHint.Size = new Size(942, 52);
        lblCompanyInfoHint.Padding = new Padding(8, 8, 8, 0);
        lblCompanyInfoHint.ForeColor = Color.FromArgb(90, 100, 110);
        lblCompanyInfoHint.Text = "Bu bilgiyi \"Varsayılan olarak kaydet\" ile kaydettiğinizde program, rapor penceresindeki \"Raporda görünecek alt bilgi\" alanına otomatik olarak taşır.";
        lblCompanyPlaceholder.Dock = DockStyle.Top;
        lblCompanyPlaceholder.Location = new Point(0, 0);
        lblCompanyPlaceholder.Name = "lblCompanyPlaceholder";
        lblCompanyPlaceholder.Size = new Size(942, 44);
        lblCompanyPlaceholder.Padding = new Padding(8, 12, 8, 0);
        lblCompanyPlaceholder.Font = new Font("Segoe UI Semibold", 11f);
        lblCompanyPlaceholder.ForeColor = Color.FromArgb(52, 73, 94);
        lblCompanyPlaceholder.Text = "Firma, mühendis, iletişim ve kaşe bilgileri.";
        lblCompanyPlaceholder.TextAlign = ContentAlignment.TopLeft;
        tabCompany.Controls.Add(rtbCompanyInfo);
        tabCompany.Controls.Add(lblCompanyInfoHint);
        tabCompany.Controls.Add(lblCompanyPlaceholder);
        //
        // pnlButtons
        //
        pnlButtons.Dock = DockStyle.Bottom;
        pnlButtons.Height = 74;
        pnlButtons.BackColor = Color.FromArgb(242, 246, 249);
        pnlButtons.Controls.AddRange(new Control[] { btnSaveDefault, btnApply, btnCancel });
        btnSaveDefault.Location = new Point(18, 16);
        btnSaveDefault.Size = new Size(210, 42);
        btnSaveDefault.Text = "Varsayılan olarak kaydet";
        btnSaveDefault.Click += btnSaveDefault_Click;
        btnApply.Location = new Point(250, 16);
        btnApply.Size = new Size(190, 42);
        btnApply.Text = "Projeye aktar";
        btnApply.BackColor = Color.FromArgb(39, 120, 181);
        btnApply.ForeColor = Color.White;
        btnApply.FlatStyle = FlatStyle.Flat;
        btnApply.Click += btnApply_Click;
        btnCancel.Location = new Point(458, 16);
        btnCancel.Size = new Size(150, 42);
        btnCancel.Text = "İptal";
        btnCancel.DialogResult = DialogResult.Cancel;
        //
        // Language
        //
        tabGeneral.Controls.Add(grpDil);
        grpDil.Controls.Add(rbDilTurkce);
        grpDil.Controls.Add(rbDilIngilizce);
        grpDil.Controls.Add(rbDilIspanyolca);
        grpDil.Controls.Add(rbDilRusca);
        grpDil.Controls.Add(lblDilBilgi);
        grpDil.Controls.Add(lblOndalik);
        grpDil.Controls.Add(cmbOndalik);
        grpDil.Location = new Point(16, 330);
        grpDil.Name = "grpDil";
        grpDil.Size = new Size(790, 110);
        grpDil.TabStop = false;
        grpDil.Text = "Dil / Language";
        rbDilTurkce.Location = new Point(30, 34);
        rbDilTurkce.Name = "rbDilTurkce";
        rbDilTurkce.Size = new Size(170, 28);
        rbDilTurkce.Text = "Türkçe";
        rbDilIngilizce.Location = new Point(210, 34);
        rbDilIngilizce.Name = "rbDilIngilizce";
        rbDilIngilizce.Size = new Size(170, 28);
        rbDilIngilizce.Text = "English";
        rbDilIspanyolca.Location = new Point(390, 34);
        rbDilIspanyolca.Name = "rbDilIspanyolca";
        rbDilIspanyolca.Size = new Size(170, 28);
        rbDilIspanyolca.Text = "Español";
        rbDilRusca.Location = new Point(570, 34);
        rbDilRusca.Name = "rbDilRusca";
        rbDilRusca.Size = new Size(170, 28);
        rbDilRusca.Text = "Русский";
        lblDilBilgi.Location = new Point(30, 68);
        lblDilBilgi.Name = "lblDilBilgi";
        lblDilBilgi.Size = new Size(330, 34);
        lblDilBilgi.ForeColor = Color.DimGray;
        lblDilBilgi.Text = "Arayüz, rapor ve çizim dili. / Interface, report and drawing language.";
        lblOndalik.Location = new Point(370, 72);
        lblOndalik.Name = "lblOndalik";
        lblOndalik.Size = new Size(120, 24);
        lblOndalik.Text = "Ondalık ayırıcı:";
        cmbOndalik.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbOndalik.Items.AddRange(new object[] { "Dile göre (EN nokta · TR/ES/RU virgül)", "Her zaman nokta  (1.25)", "Her zaman virgül (1,25)" });
        cmbOndalik.Location = new Point(490, 68);
        cmbOndalik.Name = "cmbOndalik";
        cmbOndalik.Size = new Size(285, 28);
        //
        // SettingsForm
        //
        AutoScaleDimensions = new SizeF(8f, 20f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(950, 750);
        Controls.Add(tabSettings);
        Controls.Add(pnlButtons);
        Font = new Font("Segoe UI", 9f);
        MinimumSize = new Size(900, 700);
        Name = "SettingsForm";
        StartPosition = FormStartPosition.CenterParent;
        Text = "Ayarlar";
        ((System.ComponentModel.ISupportInitialize)dgvSptReference).EndInit();
        grpCorrections.ResumeLayout(false);
        grpCorrections.PerformLayout();
        grpSptLayout.ResumeLayout(false);
        grpSptLayout.PerformLayout();
        grpSptReference.ResumeLayout(false);
        grpSptReference.PerformLayout();
        grpBearingDefaults.ResumeLayout(false);
        grpBearingDefaults.PerformLayout();
        grpSettlementDefaults.ResumeLayout(false);
        grpSettlementDefaults.PerformLayout();
        grpFoundationBending.ResumeLayout(false);
        grpFoundationBending.PerformLayout();
        grpDrawingDisplay.ResumeLayout(false);
        grpDrawingDisplay.PerformLayout();
        grpHydrostaticDefaults.ResumeLayout(false);
        grpDil.ResumeLayout(false);
        grpHydrostaticDefaults.PerformLayout();
        tabSpt.ResumeLayout(false);
        tabSpt.PerformLayout();
        tabGeneral.ResumeLayout(false);
        tabGeneral.PerformLayout();
        tabReporting.ResumeLayout(false);
        tabReporting.PerformLayout();
        tabDrawing.ResumeLayout(false);
        tabDrawing.PerformLayout();
        tabCompany.ResumeLayout(false);
        tabCompany.PerformLayout();
        tabBearing.ResumeLayout(false);
        tabBearing.PerformLayout();
        tabSettlement.ResumeLayout(false);
        tabSettlement.PerformLayout();
        tabSettings.ResumeLayout(false);
        pnlButtons.ResumeLayout(false);
        pnlButtons.PerformLayout();
        ResumeLayout(false);
    }
}
