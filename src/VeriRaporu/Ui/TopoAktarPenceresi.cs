/*
 * Shows a modal list of the given result's layers that have at least one curve or point, each
 * checked by default, and lets the user pick which to import. The constructor fills the list box
 * and katmanAdlari in the same order, so a checked index maps straight to a layer name. On import,
 * the checked names are copied into a case-insensitive set that callers read through
 * SeciliKatmanlar after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using Localization;

#nullable disable
namespace VeriRaporu.Ui;

public class TopoAktarPenceresi : Form
{
  private readonly List<string> katmanAdlari = new List<string>();
  private readonly HashSet<string> seciliKatmanlar = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
  private Label baslikLabel;
  private Label aciklamaLabel;
  private CheckedListBox katmanListesi;
  private Button tumunuSecButton;
  private Button hicbiriniSecButton;
  private Label uyariLabel;
  private Panel altPanel;
  private Button aktarButton;
  private Button iptalButton;

  public TopoAktarPenceresi()
    : this(new VeriRaporu.Hesap.DxfTopoSonucu(), UiText.be())
  {
  }

  public TopoAktarPenceresi(VeriRaporu.Hesap.DxfTopoSonucu sonuc, string dosyaAdi)
  {
    this.InitializeComponent();
    TopMostHelper.InstallTopMostMenu(this);
    this.baslikLabel.Text = QuadeLin.Ortak.OrtakDil.Metin(UiText.hE()) + UiText.Dh() + dosyaAdi;
    // Layers whose Egri plus Nokta is zero are skipped, so they appear in neither list.
    foreach (VeriRaporu.Hesap.DxfTopoKatmani d in sonuc.Katmanlar.Where(c => c.Egri + c.Nokta > 0))
    {
      this.katmanAdlari.Add(d.Ad);
      string str = QuadeLin.Ortak.OrtakDil.K(UiText.he(), d.Ad, d.Egri, d.Nokta, d.ZMin.ToString(UiText.ad(), QuadeLin.Ortak.OrtakDil.Kultur), d.ZMax.ToString(UiText.ad(), QuadeLin.Ortak.OrtakDil.Kultur)) + (d.Kotsuz > 0 ? QuadeLin.Ortak.OrtakDil.K(UiText.hF(), d.Kotsuz) : UiText.be());
      this.katmanListesi.Items.Add(str, true);
    }
    this.uyariLabel.Text = string.Join(UiText.BW(), sonuc.Uyarilar.Select(u => QuadeLin.Ortak.OrtakDil.Metin(u)));
    // With no usable layers, import stays disabled and only cancel remains.
    this.aktarButton.Enabled = this.katmanAdlari.Count > 0;
  }

  public HashSet<string> SeciliKatmanlar => this.seciliKatmanlar;

  private void TumunuSec_Click(object sender, EventArgs e)
  {
    for (int index = 0; index < this.katmanListesi.Items.Count; ++index)
      this.katmanListesi.SetItemChecked(index, true);
  }

  private void HicbiriniSec_Click(object sender, EventArgs e)
  {
    for (int index = 0; index < this.katmanListesi.Items.Count; ++index)
      this.katmanListesi.SetItemChecked(index, false);
  }

  private void Aktar_Click(object sender, EventArgs e)
  {
    // The set is cleared first so that a second click after the warning drops names unchecked
    // since.
    this.SeciliKatmanlar.Clear();
    foreach (int checkedIndex in this.katmanListesi.CheckedIndices)
      this.SeciliKatmanlar.Add(this.katmanAdlari[checkedIndex]);
    // With nothing checked, the warning replaces the result's joined warnings and the dialog stays
    // open.
    if (this.SeciliKatmanlar.Count == 0)
    {
      this.uyariLabel.Text = QuadeLin.Ortak.OrtakDil.Metin(UiText.hf());
    }
    else
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }
  }

  /// <summary>
  /// The cancel button carries DialogResult.Cancel, so cancelling closes the dialog without
  /// touching the selection set.
  /// </summary>
  private void InitializeComponent()
  {
    this.baslikLabel = new Label();
    this.aciklamaLabel = new Label();
    this.katmanListesi = new CheckedListBox();
    this.tumunuSecButton = new Button();
    this.hicbiriniSecButton = new Button();
    this.uyariLabel = new Label();
    this.altPanel = new Panel();
    this.aktarButton = new Button();
    this.iptalButton = new Button();
    this.altPanel.SuspendLayout();
    this.SuspendLayout();
    this.baslikLabel.Location = new Point(16, 12);
    this.baslikLabel.Size = new Size(640, 28);
    this.baslikLabel.Font = new Font(UiText.aR(), 12f, FontStyle.Bold);
    this.baslikLabel.ForeColor = Color.FromArgb(31, 55, 79);
    this.baslikLabel.Text = UiText.hE();
    this.baslikLabel.Name = UiText.CE();
    this.aciklamaLabel.Location = new Point(16, 42);
    this.aciklamaLabel.Size = new Size(640, 40);
    this.aciklamaLabel.Font = new Font(UiText.n(), 9f);
    this.aciklamaLabel.ForeColor = Color.FromArgb(90, 100, 112);
    this.aciklamaLabel.Text = UiText.hG();
    this.aciklamaLabel.Name = UiText.CF();
    this.katmanListesi.Location = new Point(16, 88);
    this.katmanListesi.Size = new Size(640, 250);
    this.katmanListesi.Font = new Font(UiText.n(), 9f);
    this.katmanListesi.CheckOnClick = true;
    this.katmanListesi.IntegralHeight = false;
    this.katmanListesi.Name = UiText.hg();
    this.tumunuSecButton.Location = new Point(16, 346);
    this.tumunuSecButton.Size = new Size(120, 28);
    this.tumunuSecButton.Font = new Font(UiText.n(), 9f);
    this.tumunuSecButton.Text = UiText.hH();
    this.tumunuSecButton.Name = UiText.hh();
    this.tumunuSecButton.Click += new EventHandler(this.TumunuSec_Click);
    this.hicbiriniSecButton.Location = new Point(144, 346);
    this.hicbiriniSecButton.Size = new Size(120, 28);
    this.hicbiriniSecButton.Font = new Font(UiText.n(), 9f);
    this.hicbiriniSecButton.Text = UiText.hI();
    this.hicbiriniSecButton.Name = UiText.hi();
    this.hicbiriniSecButton.Click += new EventHandler(this.HicbiriniSec_Click);
    this.uyariLabel.Location = new Point(16, 382);
    this.uyariLabel.Size = new Size(640, 44);
    this.uyariLabel.Font = new Font(UiText.n(), 8.5f, FontStyle.Italic);
    this.uyariLabel.ForeColor = Color.FromArgb(192, 57, 43);
    this.uyariLabel.Text = UiText.be();
    this.uyariLabel.Name = UiText.hJ();
    this.altPanel.Dock = DockStyle.Bottom;
    this.altPanel.Height = 52;
    this.altPanel.BackColor = Color.FromArgb(238, 243, 247);
    this.altPanel.Name = UiText.BO();
    this.altPanel.Controls.Add(this.aktarButton);
    this.altPanel.Controls.Add(this.iptalButton);
    this.aktarButton.Location = new Point(418, 11);
    this.aktarButton.Size = new Size(130, 30);
    this.aktarButton.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
    this.aktarButton.FlatStyle = FlatStyle.Flat;
    this.aktarButton.BackColor = Color.FromArgb(31, 55, 79);
    this.aktarButton.ForeColor = Color.White;
    this.aktarButton.Text = UiText.hj();
    this.aktarButton.Name = UiText.CG();
    this.aktarButton.Click += new EventHandler(this.Aktar_Click);
    this.iptalButton.Location = new Point(556, 11);
    this.iptalButton.Size = new Size(100, 30);
    this.iptalButton.Font = new Font(UiText.n(), 9f);
    this.iptalButton.Text = UiText.s();
    this.iptalButton.Name = UiText.BP();
    this.iptalButton.DialogResult = DialogResult.Cancel;
    this.AutoScaleDimensions = new SizeF(7f, 15f);
    this.AutoScaleMode = AutoScaleMode.Font;
    this.ClientSize = new Size(672, 486);
    this.Controls.Add(this.baslikLabel);
    this.Controls.Add(this.aciklamaLabel);
    this.Controls.Add(this.katmanListesi);
    this.Controls.Add(this.tumunuSecButton);
    this.Controls.Add(this.hicbiriniSecButton);
    this.Controls.Add(this.uyariLabel);
    this.Controls.Add(this.altPanel);
    this.AcceptButton = this.aktarButton;
    this.CancelButton = this.iptalButton;
    this.FormBorderStyle = FormBorderStyle.FixedDialog;
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.ShowInTaskbar = false;
    this.StartPosition = FormStartPosition.CenterParent;
    this.BackColor = Color.White;
    this.Name = UiText.hK();
    this.Text = UiText.hk();
    this.altPanel.ResumeLayout(false);
    this.ResumeLayout(false);
  }
}
