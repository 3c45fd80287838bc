/*
 * Shows the layers of the currently selected borehole in an editable grid and keeps the borehole's
 * layer list in step with it. Yukle fills the grid from the model while `_yukleniyor` is set, so
 * the change handlers ignore those writes. After a cell edit, a row removal or a grid shortcut,
 * TabakalariAl rebuilds the whole list from the grid, sorts it by top depth, and Degisti is
 * called. Weathering and strength are shown as Roman numerals and turned back into integer codes.
 * Selecting a row raises TabakaSecildi with its depth range, and legend codes come from the
 * external LejantSecici callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dialogs;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;
using QuadeLin.Ortak;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>
/// Mastra log tabakaları sekmesi. Her satır çekirdek <see cref="LogTabakasi"/> tipine bağlanır.
/// Bu sekme kendi tablosunu ekrana basar ve kendi düzenlemelerini yansıtır.
/// </summary>
public class TabakalarSekmesi : SekmeTabani
{
private Panel ustPanel = null!;
private Label lblBaslik = null!;
private Button btnLejantSec = null!;
private Button btnOzetDoldur = null!;
private Button btnSatirSil = null!;
private DataGridView tablo = null!;
private Label lblIpucu = null!;
private DataGridViewTextBoxColumn sutunUstM = null!;
private DataGridViewTextBoxColumn sutunAltM = null!;
private DataGridViewComboBoxColumn sutunLejant = null!;
private DataGridViewTextBoxColumn sutunUscs = null!;
private DataGridViewTextBoxColumn sutunRenk = null!;
private DataGridViewTextBoxColumn sutunFormasyon = null!;
private DataGridViewTextBoxColumn sutunBirim = null!;
private DataGridViewCheckBoxColumn sutunKaya = null!;
private DataGridViewComboBoxColumn sutunAyrisma = null!;
private DataGridViewComboBoxColumn sutunDayanim = null!;
private DataGridViewTextBoxColumn sutunTanim = null!;
private DataGridViewCheckBoxColumn sutunTanimElle = null!;

public TabakalarSekmesi()
{
InitializeComponent();
tablo.AutoGenerateColumns = false;
// The legend combo uses Kod as both its display and its value, so each cell stores the plain code
// string.
var lejantKayitlari = LejantOgesi.Liste();
sutunLejant.DataSource = lejantKayitlari;
sutunLejant.DisplayMember = nameof(LejantOgesi.Kod);
sutunLejant.ValueMember = nameof(LejantOgesi.Kod);
GridYardim.KisayollariBagla(tablo, KisayolSonrasi);
GridYardim.SayiHucreleriniRenklendir(tablo, nameof(sutunUstM), nameof(sutunAltM));
}

/// <summary>Lejant hücresi için mevcut kodu alıp seçilen kodu (vazgeçilirse null) döndüren seçici.</summary>
public Func<string, string>? LejantSecici { get; set; }

/// <summary>
/// This is null when there is no state or no borehole is selected, and every method that touches
/// the model returns early in that case.
/// </summary>
private Sondaj? Sondaj => _durum?.SeciliSondaj;

public override void Yukle()
{
if (_durum is null) return;
// The guard keeps the CellValueChanged, RowsRemoved and SelectionChanged handlers from writing a
// half-filled grid back into the model. The finally block clears it on the early return too.
_yukleniyor = true;
try
{
// Clearing the rows raises RowsRemoved, which SatirlarSilindi skips because of the guard.
tablo.Rows.Clear();
var sondaj = Sondaj;
tablo.Enabled = sondaj is not null;
btnLejantSec.Enabled = sondaj is not null;
btnOzetDoldur.Enabled = sondaj is not null;
if (sondaj is null) return;
foreach (var g in sondaj.Tabakalar)
{
var i = tablo.Rows.Add();
var r = tablo.Rows[i];
r.Cells[nameof(sutunUstM)].Value = GridYardim.FormatNumber(g.UstM, "0.00");
r.Cells[nameof(sutunAltM)].Value = GridYardim.FormatNumber(g.AltM, "0.00");
// A code that is not found is written as empty so that the combo cell only ever holds a value that
// exists in its list.
r.Cells[nameof(sutunLejant)].Value = Ek6Lejant.Bul(g.LejantId) is not null ? g.LejantId : string.Empty;
r.Cells[nameof(sutunUscs)].Value = g.Uscs;
r.Cells[nameof(sutunRenk)].Value = g.Renk;
r.Cells[nameof(sutunFormasyon)].Value = g.Formasyon;
r.Cells[nameof(sutunBirim)].Value = g.KullaniciBirimAdi;
r.Cells[nameof(sutunKaya)].Value = g.KayaMi;
r.Cells[nameof(sutunAyrisma)].Value = Ek5Siniflar.Roma(g.AyrismaDerecesi);
r.Cells[nameof(sutunDayanim)].Value = Ek5Siniflar.Roma(g.Dayanimlilik);
r.Cells[nameof(sutunTanim)].Value = g.Tanim;
r.Cells[nameof(sutunTanimElle)].Value = g.TanimElle;
}
}
finally
{
_yukleniyor = false;
}
}

/// <summary>Ayrışma/Dayanım hücresindeki roman rakamını (I..VI) çekirdeğin int kod sistemine çevirir.</summary>
private static int RomaKodu(object? deger) => GridYardim.Metin(deger) switch
{
"I" => 1,
"II" => 2,
"III" => 3,
"IV" => 4,
"V" => 5,
"VI" => 6,
_ => 0
};

/// <summary>Gridden çekirdek List&lt;LogTabakasi&gt;'ye çek. Tam boş satır atlanır.</summary>
private void TabakalariAl()
{
var sondaj = Sondaj;
if (sondaj is null) return;
sondaj.Tabakalar.Clear();
foreach (DataGridViewRow row in tablo.Rows)
if (!row.IsNewRow)
{
var ust = GridYardim.ParseNumber(row.Cells[nameof(sutunUstM)].Value);
var alt = GridYardim.ParseNumber(row.Cells[nameof(sutunAltM)].Value);
var etiket = GridYardim.Metin(row.Cells[nameof(sutunTanim)].Value);
// A row is dropped only if both depths fail to parse and the legend and description are empty. For
// example, a row with only USCS filled in is discarded.
if (ust is null && alt is null && GridYardim.Metin(row.Cells[nameof(sutunLejant)].Value).Length == 0
&& etiket.Length == 0)
continue;
// A missing depth is stored as 0.
sondaj.Tabakalar.Add(new LogTabakasi
{
UstM = ust ?? 0,
AltM = alt ?? 0,
LejantId = GridYardim.Metin(row.Cells[nameof(sutunLejant)].Value),
Uscs = GridYardim.Metin(row.Cells[nameof(sutunUscs)].Value),
Renk = GridYardim.Metin(row.Cells[nameof(sutunRenk)].Value),
Formasyon = GridYardim.Metin(row.Cells[nameof(sutunFormasyon)].Value),
KullaniciBirimAdi = GridYardim.Metin(row.Cells[nameof(sutunBirim)].Value),
KayaMi = GridYardim.Bayrak(row.Cells[nameof(sutunKaya)].Value),
AyrismaDerecesi = RomaKodu(row.Cells[nameof(sutunAyrisma)].Value),
Dayanimlilik = RomaKodu(row.Cells[nameof(sutunDayanim)].Value),
Tanim = etiket,
TanimElle = GridYardim.Bayrak(row.Cells[nameof(sutunTanimElle)].Value)
});
}
// Only the model list is sorted. The grid keeps the user's row order until the next Yukle.
sondaj.Tabakalar.Sort((a, b) => a.UstM.CompareTo(b.UstM));
}

/// <summary>Verilen derinliği içeren tabakayı gridde seçer ve odağı verir.</summary>
public void DerinligeGit(double derinlikM)
{
for (int i = 0; i < tablo.Rows.Count; i++)
{
if (tablo.Rows[i].IsNewRow) continue;
var ust = GridYardim.ParseNumber(tablo.Rows[i].Cells[nameof(sutunUstM)].Value) ?? 0;
var alt = GridYardim.ParseNumber(tablo.Rows[i].Cells[nameof(sutunAltM)].Value) ?? 0;
// The range is inclusive and the first match wins. For depth 2.0 with rows 0–2 and 2–5, the 0–2
// row is selected. Unparsable depths count as 0.
if (derinlikM < ust || derinlikM > alt) continue;
tablo.ClearSelection();
tablo.Rows[i].Selected = true;
tablo.CurrentCell = tablo.Rows[i].Cells[nameof(sutunTanim)];
tablo.Focus();
return;
}
}

private void KisayolSonrasi()
{
if (_yukleniyor) return;
// The state snapshot is taken before TabakalariAl overwrites the layer list.
_durum?.AnlikGoruntuAl();
TabakalariAl();
Degisti();
}

/// <summary>Hücre değişince gridden çekirdeğe senkronla ve yaz. Açıklama dolu ise TanımElle=true.</summary>
private void HucreDegisti(object? sonderler, DataGridViewCellEventArgs olaylar)
{
if (_yukleniyor || olaylar.RowIndex < 0) return;
// Typing a non-empty description marks the row as manual. Clearing it does not reset the flag.
if (olaylar.ColumnIndex == sutunTanim.Index
&& GridYardim.Metin(tablo.Rows[olaylar.RowIndex].Cells[nameof(sutunTanim)].Value).Length > 0)
{
// The guard makes the CellValueChanged raised by the check cell return early, so the sync below
// runs once.
_yukleniyor = true;
try { tablo.Rows[olaylar.RowIndex].Cells[nameof(sutunTanimElle)].Value = true; }
finally { _yukleniyor = false; }
}
TabakalariAl();
Degisti();
}

private void SatirlarSilindi(object? sonderler, DataGridViewRowsRemovedEventArgs olaylar)
{
if (_yukleniyor) return;
TabakalariAl();
Degisti();
}

private void KirliHucreyiIsle(object? sonderler, EventArgs olaylar)
{
// Check box and combo cells raise CellValueChanged only after their edit is committed. Committing
// while dirty applies a toggle or choice immediately.
if (tablo.IsCurrentCellDirty
&& (tablo.CurrentCell is DataGridViewCheckBoxCell || tablo.CurrentCell is DataGridViewComboBoxCell))
tablo.CommitEdit(DataGridViewDataErrorContexts.Commit);
}

private void SecimDegisti(object? sonderler, EventArgs olaylar)
{
if (_yukleniyor) return;
var satir = tablo.CurrentRow;
if (satir is null || satir.IsNewRow)
{
TabakaSecildi?.Invoke(null);
return;
}
var ust = GridYardim.ParseNumber(satir.Cells[nameof(sutunUstM)].Value);
var alt = GridYardim.ParseNumber(satir.Cells[nameof(sutunAltM)].Value);
// A range is sent only when both depths parse and the bottom is below the top. Rows of 3–3 or 5–2
// send null.
TabakaSecildi?.Invoke(ust.HasValue && alt.HasValue && alt.Value > ust.Value ? (ust.Value, alt.Value) : null);
}

public event Action<(double UstM, double AltM)?>? TabakaSecildi;

/// <summary>Lejant hücresine çift tıklanınca seçim penceresini açar.</summary>
private void HucreCiftTiklandi(object? sonderler, DataGridViewCellEventArgs olaylar)
{
// A header double-click has RowIndex -1.
if (olaylar.RowIndex < 0 || olaylar.ColumnIndex != sutunLejant.Index) return;
SecimPenceresiAc(olaylar.RowIndex);
}

private void SecimPenceresiAc(int satirIndex)
{
if (LejantSecici is null || satirIndex < 0
|| tablo.Rows[satirIndex].IsNewRow) return;
var mevcut = GridYardim.Metin(tablo.Rows[satirIndex].Cells[nameof(sutunLejant)].Value);
var secilen = LejantSecici(mevcut);
// A null result means the dialog was cancelled. Setting the value raises CellValueChanged, which
// syncs the model.
if (secilen is null) return;
tablo.Rows[satirIndex].Cells[nameof(sutunLejant)].Value = secilen;
}

private void LejantSec(object? sonderler, EventArgs olaylar)
{
var aktifSatir = tablo.CurrentCell?.RowIndex ?? -1;
// With no usable current row, a new row is added after a snapshot and the picker opens on it.
if (aktifSatir < 0 || tablo.Rows[aktifSatir].IsNewRow)
{
_durum?.AnlikGoruntuAl();
aktifSatir = tablo.Rows.Add();
}
SecimPenceresiAc(aktifSatir);
}

/// <summary>Tabakaların açıklamalarını sondaj ve laboratuvar sonuçlarından yeniler, tabloyu yeniden yükler ve üretilen açıklama sayısını bildirir.</summary>
private void OzetDoldur(object? sonderler, EventArgs olaylar)
{
if (_durum is null || Sondaj is null) return;
_durum.AnlikGoruntuAl();
// The grid is pulled into the model first so that Deskripsiyon.Tazele sees the latest edits. Yukle
// then shows the generated descriptions.
TabakalariAl();
var uretilen = Deskripsiyon.Tazele(Sondaj, _durum.Proje.LabSonuclari);
Yukle();
Degisti();
// When the count is 0, the fixed message key is shown. Otherwise the count is formatted into the
// localized text.
MessageHelper.ShowMessage(uretilen == 0
? "tabakalar.tanim.dolu"
: string.Format(OrtakDil.Metin("tabakalar.tanim.uretildi"), uretilen),
"tabakalar.tanim.baslik");
}

/// <summary>
/// The model is synced through RowsRemoved and SatirlarSilindi, not here.
/// </summary>
private void SatirlariSil(object? sonderler, EventArgs olaylar) => GridYardim.SeciliSatirlariSil(tablo);

/// <summary>
/// Columns are always looked up by name, so the AddRange order only sets display order. The
/// Fill-docked grid is added first so that the later Top and Bottom controls claim their edges
/// before it.
/// </summary>
private void InitializeComponent()
{
ustPanel = new Panel();
lblBaslik = new Label();
btnSatirSil = new Button();
btnOzetDoldur = new Button();
btnLejantSec = new Button();
tablo = new DataGridView();
sutunUstM = new DataGridViewTextBoxColumn();
sutunAltM = new DataGridViewTextBoxColumn();
sutunLejant = new DataGridViewComboBoxColumn();
sutunUscs = new DataGridViewTextBoxColumn();
sutunRenk = new DataGridViewTextBoxColumn();
sutunFormasyon = new DataGridViewTextBoxColumn();
sutunBirim = new DataGridViewTextBoxColumn();
sutunKaya = new DataGridViewCheckBoxColumn();
sutunAyrisma = new DataGridViewComboBoxColumn();
sutunDayanim = new DataGridViewComboBoxColumn();
sutunTanim = new DataGridViewTextBoxColumn();
sutunTanimElle = new DataGridViewCheckBoxColumn();
lblIpucu = new Label();
((System.ComponentModel.ISupportInitialize)tablo).BeginInit();
SuspendLayout();

ustPanel.Dock = DockStyle.Top;
ustPanel.Height = 50;
ustPanel.BackColor = Color.FromArgb(242, 246, 249);
ustPanel.Name = nameof(ustPanel);

lblBaslik.Dock = DockStyle.Fill;
lblBaslik.Padding = new Padding(14, 0, 0, 0);
lblBaslik.Font = new Font("Segoe UI", 10.5f, FontStyle.Bold);
lblBaslik.ForeColor = Color.FromArgb(31, 55, 79);
lblBaslik.TextAlign = ContentAlignment.MiddleLeft;
lblBaslik.Text = "Mastra Log Tabakaları";
lblBaslik.Name = nameof(lblBaslik);

btnSatirSil.Dock = DockStyle.Right;
btnSatirSil.Width = 125;
btnSatirSil.Text = "Seçili Satırları Sil";
btnSatirSil.Name = nameof(btnSatirSil);
btnSatirSil.FlatStyle = FlatStyle.Flat;
btnSatirSil.Margin = new Padding(4);
btnSatirSil.BackColor = Color.FromArgb(192, 57, 43);
btnSatirSil.ForeColor = Color.White;
btnSatirSil.Click += SatirlariSil;

btnOzetDoldur.Dock = DockStyle.Right;
btnOzetDoldur.Width = 130;
btnOzetDoldur.Text = "tabakalar.tanim.baslik";
btnOzetDoldur.Name = nameof(btnOzetDoldur);
btnOzetDoldur.FlatStyle = FlatStyle.Flat;
btnOzetDoldur.Margin = new Padding(4);
btnOzetDoldur.BackColor = Color.FromArgb(39, 120, 181);
btnOzetDoldur.ForeColor = Color.White;
btnOzetDoldur.Click += OzetDoldur;

btnLejantSec.Dock = DockStyle.Right;
btnLejantSec.Width = 140;
btnLejantSec.Text = "Lejant Seç";
btnLejantSec.Name = nameof(btnLejantSec);
btnLejantSec.FlatStyle = FlatStyle.Flat;
btnLejantSec.Margin = new Padding(4);
btnLejantSec.BackColor = Color.White;
btnLejantSec.Click += LejantSec;

ustPanel.Controls.Add(lblBaslik);
ustPanel.Controls.Add(btnSatirSil);
ustPanel.Controls.Add(btnOzetDoldur);
ustPanel.Controls.Add(btnLejantSec);

sutunUstM.Name = nameof(sutunUstM);
sutunUstM.HeaderText = "Üst (m)";
sutunUstM.FillWeight = 45f;
sutunUstM.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunAltM.Name = nameof(sutunAltM);
sutunAltM.HeaderText = "Alt (m)";
sutunAltM.FillWeight = 45f;
sutunAltM.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunLejant.Name = nameof(sutunLejant);
sutunLejant.HeaderText = "Lejant Kodu";
sutunLejant.FillWeight = 110f;
sutunLejant.SortMode = DataGridViewColumnSortMode.NotSortable;
sutunLejant.FlatStyle = FlatStyle.Flat;
sutunLejant.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

sutunBirim.Name = nameof(sutunBirim);
sutunBirim.HeaderText = "Birim Adı";
sutunBirim.ToolTipText = "Kullanıcının verdiği birim adı";
sutunBirim.FillWeight = 110f;
sutunBirim.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunUscs.Name = nameof(sutunUscs);
sutunUscs.HeaderText = "USCS";
sutunUscs.FillWeight = 45f;
sutunUscs.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunRenk.Name = nameof(sutunRenk);
sutunRenk.HeaderText = "Renk";
sutunRenk.FillWeight = 70f;
sutunRenk.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunFormasyon.Name = nameof(sutunFormasyon);
sutunFormasyon.HeaderText = "Formasyon";
sutunFormasyon.FillWeight = 80f;
sutunFormasyon.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunKaya.Name = nameof(sutunKaya);
sutunKaya.HeaderText = "Kaya";
sutunKaya.FillWeight = 35f;
sutunKaya.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunAyrisma.Name = nameof(sutunAyrisma);
sutunAyrisma.HeaderText = "Ayrışma";
sutunAyrisma.FillWeight = 50f;
sutunAyrisma.SortMode = DataGridViewColumnSortMode.NotSortable;
sutunAyrisma.FlatStyle = FlatStyle.Flat;
sutunAyrisma.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
sutunAyrisma.Items.AddRange(string.Empty, "I", "II", "III", "IV", "V", "VI");

sutunDayanim.Name = nameof(sutunDayanim);
sutunDayanim.HeaderText = "Dayanımlılık";
sutunDayanim.FillWeight = 50f;
sutunDayanim.SortMode = DataGridViewColumnSortMode.NotSortable;
sutunDayanim.FlatStyle = FlatStyle.Flat;
sutunDayanim.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
sutunDayanim.Items.AddRange(string.Empty, "I", "II", "III", "IV", "V");

sutunTanim.Name = nameof(sutunTanim);
sutunTanim.HeaderText = "Tanım";
sutunTanim.FillWeight = 220f;
sutunTanim.SortMode = DataGridViewColumnSortMode.NotSortable;

sutunTanimElle.Name = nameof(sutunTanimElle);
sutunTanimElle.HeaderText = "Elle";
sutunTanimElle.FillWeight = 35f;
sutunTanimElle.SortMode = DataGridViewColumnSortMode.NotSortable;

tablo.AllowUserToAddRows = true;
tablo.AllowUserToDeleteRows = true;
tablo.AllowUserToResizeRows = false;
tablo.AutoGenerateColumns = false;
tablo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
tablo.BackgroundColor = Color.FromArgb(246, 248, 250);
tablo.BorderStyle = BorderStyle.None;
tablo.ColumnHeadersHeight = 34;
tablo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
tablo.EnableHeadersVisualStyles = false;
tablo.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
tablo.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
tablo.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
tablo.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
tablo.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
tablo.DefaultCellStyle.SelectionForeColor = Color.White;
tablo.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
tablo.RowHeadersVisible = false;
tablo.RowTemplate.Height = 29;
tablo.SelectionMode = DataGridViewSelectionMode.CellSelect;
tablo.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
tablo.Dock = DockStyle.Fill;
tablo.Name = nameof(tablo);
tablo.TabIndex = 1;
tablo.Columns.AddRange(sutunUstM, sutunAltM, sutunLejant, sutunBirim, sutunUscs, sutunRenk, sutunFormasyon,
sutunKaya, sutunAyrisma, sutunDayanim, sutunTanim, sutunTanimElle);
tablo.CellValueChanged += HucreDegisti;
tablo.RowsRemoved += SatirlarSilindi;
tablo.CurrentCellDirtyStateChanged += KirliHucreyiIsle;
tablo.CellDoubleClick += HucreCiftTiklandi;
tablo.SelectionChanged += SecimDegisti;

lblIpucu.Dock = DockStyle.Bottom;
lblIpucu.Height = 44;
lblIpucu.Padding = new Padding(8, 4, 8, 4);
lblIpucu.ForeColor = Color.FromArgb(110, 120, 132);
lblIpucu.Text = "Lejant seçmek için Lejant Kodu hücresine çift tıklayın.";
lblIpucu.Name = nameof(lblIpucu);

Controls.Add(tablo);
Controls.Add(lblIpucu);
Controls.Add(ustPanel);
AutoScaleDimensions = new SizeF(7f, 15f);
AutoScaleMode = AutoScaleMode.Font;
BackColor = Color.FromArgb(238, 243, 247);
Name = nameof(TabakalarSekmesi);
Size = new Size(1000, 700);
((System.ComponentModel.ISupportInitialize)tablo).EndInit();
ResumeLayout(false);
}
}
