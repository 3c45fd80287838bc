/*
 * Builds the settings window's tabs, creating controls with layout suspended, then continues setup
 * through the Part2–Part5 methods in order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures;

/// <summary>
/// İksa analiz ayarları penceresi.
/// </summary>
public sealed partial class RetainingSettingsForm : Form
{
    #region Alt bileşenler

    /// <summary>
    /// The General-tab grid pairs a label in column 0 with an input in column 1, in fixed 34-pixel
    /// rows.
    /// </summary>
    private void InitializeComponent()
    {
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(RetainingSettingsForm));
        this.sekme = new System.Windows.Forms.TabControl();
        this.pgGenel = new System.Windows.Forms.TabPage();
        this.tlpGenel = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiGenel1 = new System.Windows.Forms.Label();
        this.lblAyracGenel1 = new System.Windows.Forms.Label();
        this.lblGw = new System.Windows.Forms.Label();
        this.txtGw = new System.Windows.Forms.TextBox();
        this.lblAyracGenel2 = new System.Windows.Forms.Label();
        this.lblBilgiGenel2 = new System.Windows.Forms.Label();
        this.lblCmbMinYanal = new System.Windows.Forms.Label();
        this._cmbMinYanal = new System.Windows.Forms.ComboBox();
        this.lblMinK = new System.Windows.Forms.Label();
        this.txtMinK = new System.Windows.Forms.TextBox();
        this.lblMinG = new System.Windows.Forms.Label();
        this.txtMinG = new System.Windows.Forms.TextBox();
        this.lblMin = new System.Windows.Forms.Label();
        this.txtMin = new System.Windows.Forms.TextBox();
        this.lblBilgiGenel3 = new System.Windows.Forms.Label();
        this.chkMinCatlak = new System.Windows.Forms.CheckBox();
        this.lblBilgiGenel4 = new System.Windows.Forms.Label();
        this.lblGrid = new System.Windows.Forms.Label();
        this.txtGrid = new System.Windows.Forms.TextBox();
        this.lblAyracGenel3 = new System.Windows.Forms.Label();
        this.lblT167a = new System.Windows.Forms.Label();
        this.txtT167a = new System.Windows.Forms.TextBox();
        this.lblT167b = new System.Windows.Forms.Label();
        this.txtT167b = new System.Windows.Forms.TextBox();
        this.lblBilgiGenel5 = new System.Windows.Forms.Label();
        this.lblAyracGenel4 = new System.Windows.Forms.Label();
        this.chkCrack = new System.Windows.Forms.CheckBox();
        this.chkWater = new System.Windows.Forms.CheckBox();
        this.lblAyracGenel5 = new System.Windows.Forms.Label();
        this.lblCizW = new System.Windows.Forms.Label();
        this.txtCizW = new System.Windows.Forms.TextBox();
        this.lblTekL = new System.Windows.Forms.Label();
        this.txtTekL = new System.Windows.Forms.TextBox();
        this.pgGuvenlikKatsayilari = new System.Windows.Forms.TabPage();
        this.tlpGuvenlikKatsayilari = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiGuvenlikKatsayilari1 = new System.Windows.Forms.Label();
        this.lblAyracGuvenlikKatsayilari1 = new System.Windows.Forms.Label();
        this.lblDev = new System.Windows.Forms.Label();
        this.txtDev = new System.Windows.Forms.TextBox();
        this.lblSlide = new System.Windows.Forms.Label();
        this.txtSlide = new System.Windows.Forms.TextBox();
        this.lblAyracGuvenlikKatsayilari2 = new System.Windows.Forms.Label();
        this.lblDevSt = new System.Windows.Forms.Label();
        this.txtDevSt = new System.Windows.Forms.TextBox();
        this.lblSlideSt = new System.Windows.Forms.Label();
        this.txtSlideSt = new System.Windows.Forms.TextBox();
        this.lblAyracGuvenlikKatsayilari3 = new System.Windows.Forms.Label();
        this.lblPass = new System.Windows.Forms.Label();
        this.txtPass = new System.Windows.Forms.TextBox();
        this.lblBear = new System.Windows.Forms.Label();
        this.txtBear = new System.Windows.Forms.TextBox();
        this.lblAyracGuvenlikKatsayilari4 = new System.Windows.Forms.Label();
        this.chkPassive = new System.Windows.Forms.CheckBox();
        this.lblAdh = new System.Windows.Forms.Label();
        this.txtAdh = new System.Windows.Forms.TextBox();
        this.chkBurunZemin = new System.Windows.Forms.CheckBox();
        this.chkDevPasif = new System.Windows.Forms.CheckBox();
        this.pgTasimaGucu = new System.Windows.Forms.TabPage();
        this.tlpTasimaGucu = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiTasimaGucu1 = new System.Windows.Forms.Label();
        this.lblCmbYontem = new System.Windows.Forms.Label();
        this._cmbYontem = new System.Windows.Forms.ComboBox();
        this.lblAdez = new System.Windows.Forms.Label();
        this.txtAdez = new System.Windows.Forms.TextBox();
        this.lblHAq = new System.Windows.Forms.Label();
        this.txtHAq = new System.Windows.Forms.TextBox();
        this.lblHAg = new System.Windows.Forms.Label();
        this.txtHAg = new System.Windows.Forms.TextBox();
        this.lblDfb = new System.Windows.Forms.Label();
        this.txtDfb = new System.Windows.Forms.TextBox();
        this.lblAyracTasimaGucu1 = new System.Windows.Forms.Label();
        this.chkDepthF = new System.Windows.Forms.CheckBox();
        this.chkEgimF = new System.Windows.Forms.CheckBox();
        this.chkSuDer = new System.Windows.Forms.CheckBox();
        this.lblAyracTasimaGucu2 = new System.Windows.Forms.Label();
        this.chkNet = new System.Windows.Forms.CheckBox();
        this.lblBilgiTasimaGucu2 = new System.Windows.Forms.Label();
        this.lblAyracTasimaGucu3 = new System.Windows.Forms.Label();
        this.lblCmbEks = new System.Windows.Forms.Label();
        this._cmbEks = new System.Windows.Forms.ComboBox();
        this.lblBilgiTasimaGucu3 = new System.Windows.Forms.Label();
        this.chkItkiDusey = new System.Windows.Forms.CheckBox();
        this.lblBilgiTasimaGucu4 = new System.Windows.Forms.Label();
        this.chkEgStatik = new System.Windows.Forms.CheckBox();
        this.lblBilgiTasimaGucu5 = new System.Windows.Forms.Label();
        this.chkAltTab = new System.Windows.Forms.CheckBox();
        this.lblAlty = new System.Windows.Forms.Label();
        this.txtAlty = new System.Windows.Forms.TextBox();
        this.lblAyracTasimaGucu4 = new System.Windows.Forms.Label();
        this.lblCmbArayuz = new System.Windows.Forms.Label();
        this._cmbArayuz = new System.Windows.Forms.ComboBox();
        this.lblTdOzel = new System.Windows.Forms.Label();
        this.txtTdOzel = new System.Windows.Forms.TextBox();
        this.lblNgama = new System.Windows.Forms.Label();
        this._cmbNgama = new System.Windows.Forms.ComboBox();
        this.pgTasDuvar = new System.Windows.Forms.TabPage();
        this.tlpTasDuvar = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiTasDuvar1 = new System.Windows.Forms.Label();
        this.lblStone = new System.Windows.Forms.Label();
        this.txtStone = new System.Windows.Forms.TextBox();
        this.lblAyracTasDuvar1 = new System.Windows.Forms.Label();
        this.lblYigmaFd = new System.Windows.Forms.Label();
        this.txtYigmaFd = new System.Windows.Forms.TextBox();
        this.lblBilgiTasDuvar2 = new System.Windows.Forms.Label();
        this.lblAyracTasDuvar2 = new System.Windows.Forms.Label();
        this.chkBasTas = new System.Windows.Forms.CheckBox();
        this.lblBilgiTasDuvar3 = new System.Windows.Forms.Label();
        this.pgBetonarme = new System.Windows.Forms.TabPage();
        this.tlpBetonarme = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiBetonarme1 = new System.Windows.Forms.Label();
        this.lblConc = new System.Windows.Forms.Label();
        this.txtConc = new System.Windows.Forms.TextBox();
        this.lblBilgiBetonarme2 = new System.Windows.Forms.Label();
        this.lblAyracBetonarme1 = new System.Windows.Forms.Label();
        this.chkK0Govde = new System.Windows.Forms.CheckBox();
        this.lblBilgiBetonarme3 = new System.Windows.Forms.Label();
        this.lblAyracBetonarme2 = new System.Windows.Forms.Label();
        this.chkKhW = new System.Windows.Forms.CheckBox();
        this.lblBilgiBetonarme4 = new System.Windows.Forms.Label();
        this.chkKhWBa = new System.Windows.Forms.CheckBox();
        this.lblBilgiBetonarme5 = new System.Windows.Forms.Label();
        this.chkK0Drenajsiz = new System.Windows.Forms.CheckBox();
        this.lblBilgiBetonarme6 = new System.Windows.Forms.Label();
        this.lblAyracBetonarme3 = new System.Windows.Forms.Label();
        this.chkAralik5 = new System.Windows.Forms.CheckBox();
        this.lblBilgiBetonarme7 = new System.Windows.Forms.Label();
        this.lblAyracBetonarme4 = new System.Windows.Forms.Label();
        this.chkCirozGovde = new System.Windows.Forms.CheckBox();
        this.lblCirozAdet = new System.Windows.Forms.Label();
        this.txtCirozAdet = new System.Windows.Forms.TextBox();
        this.lblCirozCap = new System.Windows.Forms.Label();
        this.txtCirozCap = new System.Windows.Forms.TextBox();
        this.chkCirozDoseme = new System.Windows.Forms.CheckBox();
        this.chkCirozTemel = new System.Windows.Forms.CheckBox();
        this.lblBilgiBetonarme8 = new System.Windows.Forms.Label();
        this.lblAyracBetonarme5 = new System.Windows.Forms.Label();
        this.lblBilgiBetonarme9 = new System.Windows.Forms.Label();
        this.lblBilgiBetonarme10 = new System.Windows.Forms.Label();
        this.lblDerzBaslik = new System.Windows.Forms.Label();
        this.lblDerzYuzey = new System.Windows.Forms.Label();
        this.cmbDerzYuzey = new System.Windows.Forms.ComboBox();
        this.lblDerzCap = new System.Windows.Forms.Label();
        this.txtDerzCap = new System.Windows.Forms.TextBox();
        this.chkKilitVar = new System.Windows.Forms.CheckBox();
        this.lblKilitB = new System.Windows.Forms.Label();
        this.txtKilitB = new System.Windows.Forms.TextBox();
        this.lblKilitD = new System.Windows.Forms.Label();
        this.txtKilitD = new System.Windows.Forms.TextBox();
        this.lblDokum = new System.Windows.Forms.Label();
        this.txtDokum = new System.Windows.Forms.TextBox();
        this.lblBilgiBetonarme11 = new System.Windows.Forms.Label();
        this.chkBindirmeTekil = new System.Windows.Forms.CheckBox();
        this.chkSehpaVar = new System.Windows.Forms.CheckBox();
        this.lblSehpaCap = new System.Windows.Forms.Label();
        this.txtSehpaCap = new System.Windows.Forms.TextBox();
        this.lblSehpaAdet = new System.Windows.Forms.Label();
        this.txtSehpaAdet = new System.Windows.Forms.TextBox();
        this.chkKombGQE = new System.Windows.Forms.CheckBox();
        this.pgAnkraj = new System.Windows.Forms.TabPage();
        this.tlpAnkraj = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiAnkraj1 = new System.Windows.Forms.Label();
        this.lblAnkD = new System.Windows.Forms.Label();
        this.txtAnkD = new System.Windows.Forms.TextBox();
        this.lblBilgiAnkraj2 = new System.Windows.Forms.Label();
        this.lblBilgiAnkraj3 = new System.Windows.Forms.Label();
        this.lblTasAnkGs = new System.Windows.Forms.Label();
        this.txtTasAnkGs = new System.Windows.Forms.TextBox();
        this.lblTasAnkGa = new System.Windows.Forms.Label();
        this.txtTasAnkGa = new System.Windows.Forms.TextBox();
        this.lblTasAnkKranz = new System.Windows.Forms.Label();
        this.txtTasAnkKranz = new System.Windows.Forms.TextBox();
        this.lblTasAnkTau = new System.Windows.Forms.Label();
        this.txtTasAnkTau = new System.Windows.Forms.TextBox();
        this.pgKuyuTemel = new System.Windows.Forms.TabPage();
        this.lblBilgiKuyu1 = new System.Windows.Forms.Label();
        this.chkKuyuDeprem = new System.Windows.Forms.CheckBox();
        this.lblBilgiKuyu2 = new System.Windows.Forms.Label();
        this.pgGabion = new System.Windows.Forms.TabPage();
        this.tlpGabion = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiGabion1 = new System.Windows.Forms.Label();
        this.lblGabB = new System.Windows.Forms.Label();
        this.txtGabB = new System.Windows.Forms.TextBox();
        this.lblGabH = new System.Windows.Forms.Label();
        this.txtGabH = new System.Windows.Forms.TextBox();
        this.lblGabA = new System.Windows.Forms.Label();
        this.txtGabA = new System.Windows.Forms.TextBox();
        this.lblBilgiGabion2 = new System.Windows.Forms.Label();
        this.lblAyracGabion1 = new System.Windows.Forms.Label();
        this.lblGabGt = new System.Windows.Forms.Label();
        this.txtGabGt = new System.Windows.Forms.TextBox();
        this.lblGabN = new System.Windows.Forms.Label();
        this.txtGabN = new System.Windows.Forms.TextBox();
        this.lblBilgiGabion3 = new System.Windows.Forms.Label();
        this.lblAyracGabion2 = new System.Windows.Forms.Label();
        this.chkBasGab = new System.Windows.Forms.CheckBox();
        this.lblBilgiGabion4 = new System.Windows.Forms.Label();
        this.pgToprakarme = new System.Windows.Forms.TabPage();
        this.tlpToprakarme = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiToprakarme1 = new System.Windows.Forms.Label();
        this.lblMse = new System.Windows.Forms.Label();
        this.txtMse = new System.Windows.Forms.TextBox();
        this.lblMsePhi = new System.Windows.Forms.Label();
        this.txtMsePhi = new System.Windows.Forms.TextBox();
        this.lblMseGs = new System.Windows.Forms.Label();
        this.txtMseGs = new System.Windows.Forms.TextBox();
        this.pgToptanGocme = new System.Windows.Forms.TabPage();
        this.tlpToptanGocme = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiToptanGocme1 = new System.Windows.Forms.Label();
        this.lblGfs = new System.Windows.Forms.Label();
        this.txtGfs = new System.Windows.Forms.TextBox();
        this.lblGfd = new System.Windows.Forms.Label();
        this.txtGfd = new System.Windows.Forms.TextBox();
        this.chkGomulu = new System.Windows.Forms.CheckBox();
        this.lblTgYonetir = new System.Windows.Forms.Label();
        this._cmbTgYonetir = new System.Windows.Forms.ComboBox();
        this.lblTgYogunluk = new System.Windows.Forms.Label();
        this._cmbTgYogunluk = new System.Windows.Forms.ComboBox();
        this.chkTgKama = new System.Windows.Forms.CheckBox();
        this.lblBilgiToptanGocme2 = new System.Windows.Forms.Label();
        this.pgCizimDrenaj = new System.Windows.Forms.TabPage();
        this.tlpCizimDrenaj = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiCizimDrenaj1 = new System.Windows.Forms.Label();
        this.lblAyracCizimDrenaj1 = new System.Windows.Forms.Label();
        this.chkDrBoru = new System.Windows.Forms.CheckBox();
        this.lblDrCap = new System.Windows.Forms.Label();
        this.txtDrCap = new System.Windows.Forms.TextBox();
        this.lblDrKot = new System.Windows.Forms.Label();
        this.txtDrKot = new System.Windows.Forms.TextBox();
        this.lblAyracCizimDrenaj2 = new System.Windows.Forms.Label();
        this.chkBbVar = new System.Windows.Forms.CheckBox();
        this.lblBbCap = new System.Windows.Forms.Label();
        this.txtBbCap = new System.Windows.Forms.TextBox();
        this.lblBbYat = new System.Windows.Forms.Label();
        this.txtBbYat = new System.Windows.Forms.TextBox();
        this.lblBbDus = new System.Windows.Forms.Label();
        this.txtBbDus = new System.Windows.Forms.TextBox();
        this.lblBbIlk = new System.Windows.Forms.Label();
        this.txtBbIlk = new System.Windows.Forms.TextBox();
        this.chkBbSas = new System.Windows.Forms.CheckBox();
        this.lblBbFil = new System.Windows.Forms.Label();
        this.txtBbFil = new System.Windows.Forms.TextBox();
        this.lblAyracCizimDrenaj3 = new System.Windows.Forms.Label();
        this.lblMtBind = new System.Windows.Forms.Label();
        this.txtMtBind = new System.Windows.Forms.TextBox();
        this.lblMtGro = new System.Windows.Forms.Label();
        this.txtMtGro = new System.Windows.Forms.TextBox();
        this.lblMtStok = new System.Windows.Forms.Label();
        this.txtMtStok = new System.Windows.Forms.TextBox();
        this.lblMtDilat = new System.Windows.Forms.Label();
        this.txtMtDilat = new System.Windows.Forms.TextBox();
        this.lblMtBind40 = new System.Windows.Forms.Label();
        this.txtMtBind40 = new System.Windows.Forms.TextBox();
        this.lblBilgiCizimDrenaj2 = new System.Windows.Forms.Label();
        this.lblBilgiCizimDrenaj3 = new System.Windows.Forms.Label();
        this.pgMaliyet = new System.Windows.Forms.TabPage();
        this.tlpMaliyet = new System.Windows.Forms.TableLayoutPanel();
        this.lblBilgiMaliyet1 = new System.Windows.Forms.Label();
        this.lblPb = new System.Windows.Forms.Label();
        this.txtPb = new System.Windows.Forms.TextBox();
        this.lblFBeton = new System.Windows.Forms.Label();
        this.txtFBeton = new System.Windows.Forms.TextBox();
        this.lblFDonati = new System.Windows.Forms.Label();
        this.txtFDonati = new System.Windows.Forms.TextBox();
        this.lblFKalip = new System.Windows.Forms.Label();
        this.txtFKalip = new System.Windows.Forms.TextBox();
        this.lblFTas = new System.Windows.Forms.Label();
        this.txtFTas = new System.Windows.Forms.TextBox();
        this.lblFImalat = new System.Windows.Forms.Label();
        this.txtFImalat = new System.Windows.Forms.TextBox();
        this.lblBilgiMaliyet2 = new System.Windows.Forms.Label();
        this.alt = new System.Windows.Forms.Panel();
        this.btnKaydet = new System.Windows.Forms.Button();
        this.sekme.SuspendLayout();
        this.pgGenel.SuspendLayout();
        this.tlpGenel.SuspendLayout();
        this.pgGuvenlikKatsayilari.SuspendLayout();
        this.tlpGuvenlikKatsayilari.SuspendLayout();
        this.pgTasimaGucu.SuspendLayout();
        this.tlpTasimaGucu.SuspendLayout();
        this.pgTasDuvar.SuspendLayout();
        this.tlpTasDuvar.SuspendLayout();
        this.pgBetonarme.SuspendLayout();
        this.tlpBetonarme.SuspendLayout();
        this.pgAnkraj.SuspendLayout();
        this.tlpAnkraj.SuspendLayout();
        this.pgKuyuTemel.SuspendLayout();
        this.pgGabion.SuspendLayout();
        this.tlpGabion.SuspendLayout();
        this.pgToprakarme.SuspendLayout();
        this.tlpToprakarme.SuspendLayout();
        this.pgToptanGocme.SuspendLayout();
        this.tlpToptanGocme.SuspendLayout();
        this.pgCizimDrenaj.SuspendLayout();
        this.tlpCizimDrenaj.SuspendLayout();
        this.pgMaliyet.SuspendLayout();
        this.tlpMaliyet.SuspendLayout();
        this.alt.SuspendLayout();
        this.SuspendLayout();
        // 
        // sekme
        // 
        this.sekme.Controls.Add(this.pgGenel);
        this.sekme.Controls.Add(this.pgGuvenlikKatsayilari);
        this.sekme.Controls.Add(this.pgTasimaGucu);
        this.sekme.Controls.Add(this.pgTasDuvar);
        this.sekme.Controls.Add(this.pgBetonarme);
        this.sekme.Controls.Add(this.pgAnkraj);
        this.sekme.Controls.Add(this.pgKuyuTemel);
        this.sekme.Controls.Add(this.pgGabion);
        this.sekme.Controls.Add(this.pgToprakarme);
        this.sekme.Controls.Add(this.pgToptanGocme);
        this.sekme.Controls.Add(this.pgCizimDrenaj);
        this.sekme.Controls.Add(this.pgMaliyet);
        this.sekme.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sekme.Location = new System.Drawing.Point(0, 0);
        this.sekme.Name = "sekme";
        this.sekme.SelectedIndex = 0;
        this.sekme.Size = new System.Drawing.Size(776, 509);
        this.sekme.TabIndex = 0;
        // 
        // pgGenel
        // 
        this.pgGenel.AutoScroll = true;
        this.pgGenel.Controls.Add(this.tlpGenel);
        this.pgGenel.Location = new System.Drawing.Point(4, 24);
        this.pgGenel.Name = "pgGenel";
        this.pgGenel.Size = new System.Drawing.Size(768, 481);
        this.pgGenel.TabIndex = 0;
        this.pgGenel.Text = "Genel";
        // 
        // tlpGenel
        // 
        this.tlpGenel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
        this.tlpGenel.AutoScroll = true;
        this.tlpGenel.AutoSize = true;
        this.tlpGenel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.tlpGenel.ColumnCount = 2;
        this.tlpGenel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 62F));
        this.tlpGenel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
        this.tlpGenel.Controls.Add(this.lblBilgiGenel1, 0, 0);
        this.tlpGenel.Controls.Add(this.lblAyracGenel1, 0, 1);
        this.tlpGenel.Controls.Add(this.lblGw, 0, 3);
        this.tlpGenel.Controls.Add(this.txtGw, 1, 3);
        this.tlpGenel.Controls.Add(this.lblAyracGenel2, 0, 4);
        this.tlpGenel.Controls.Add(this.lblBilgiGenel2, 0, 5);
        this.tlpGenel.Controls.Add(this.lblCmbMinYanal, 0, 6);
        this.tlpGenel.Controls.Add(this._cmbMinYanal, 1, 6);
        this.tlpGenel.Controls.Add(this.lblMinK, 0, 7);
        this.tlpGenel.Controls.Add(this.txtMinK, 1, 7);
        this.tlpGenel.Controls.Add(this.lblMinG, 0, 8);
        this.tlpGenel.Controls.Add(this.txtMinG, 1, 8);
        this.tlpGenel.Controls.Add(this.lblMin, 0, 9);
        this.tlpGenel.Controls.Add(this.txtMin, 1, 9);
        this.tlpGenel.Controls.Add(this.lblBilgiGenel3, 0, 10);
        this.tlpGenel.Controls.Add(this.chkMinCatlak, 0, 11);
        this.tlpGenel.Controls.Add(this.lblBilgiGenel4, 0, 12);
        this.tlpGenel.Controls.Add(this.lblGrid, 0, 13);
        this.tlpGenel.Controls.Add(this.txtGrid, 1, 13);
        this.tlpGenel.Controls.Add(this.lblAyracGenel3, 0, 14);
        this.tlpGenel.Controls.Add(this.lblT167a, 0, 15);
        this.tlpGenel.Controls.Add(this.txtT167a, 1, 15);
        this.tlpGenel.Controls.Add(this.lblT167b, 0, 16);
        this.tlpGenel.Controls.Add(this.txtT167b, 1, 16);
        this.tlpGenel.Controls.Add(this.lblBilgiGenel5, 0, 17);
        this.tlpGenel.Controls.Add(this.lblAyracGenel4, 0, 18);
        this.tlpGenel.Controls.Add(this.chkCrack, 0, 19);
        this.tlpGenel.Controls.Add(this.chkWater, 0, 20);
        this.tlpGenel.Controls.Add(this.lblAyracGenel5, 0, 21);
        this.tlpGenel.Controls.Add(this.lblCizW, 0, 22);
        this.tlpGenel.Controls.Add(this.txtCizW, 1, 22);
        this.tlpGenel.Controls.Add(this.lblTekL, 0, 23);
        this.tlpGenel.Controls.Add(this.txtTekL, 1, 23);
        this.tlpGenel.Location = new System.Drawing.Point(0, 0);
        this.tlpGenel.Name = "tlpGenel";
        this.tlpGenel.Padding = new System.Windows.Forms.Padding(14, 12, 14, 12);
        this.tlpGenel.RowCount = 25;
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGenel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tlpGenel.Size = new System.Drawing.Size(498, 840);
        this.tlpGenel.TabIndex = 0;
        // 
        // lblBilgiGenel1
        // 
        this.lblBilgiGenel1.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblBilgiGenel1, 2);
        this.lblBilgiGenel1.ForeColor = System.Drawing.SystemColors.GrayText;
        this.lblBilgiGenel1.Location = new System.Drawing.Point(17, 18);
        this.lblBilgiGenel1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 8);
        this.lblBilgiGenel1.MaximumSize = new System.Drawing.Size(660, 0);
        this.lblBilgiGenel1.Name = "lblBilgiGenel1";
        this.lblBilgiGenel1.Size = new System.Drawing.Size(326, 15);
        this.lblBilgiGenel1.TabIndex = 0;
        this.lblBilgiGenel1.Text = "Duvar tipinden BAĞIMSIZ olan, her hesapta okunan değerler.";
        // 
        // lblAyracGenel1
        // 
        this.lblAyracGenel1.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblAyracGenel1, 2);
        this.lblAyracGenel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
        this.lblAyracGenel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(43)))), ((int)(((byte)(64)))));
        this.lblAyracGenel1.Location = new System.Drawing.Point(17, 53);
        this.lblAyracGenel1.Margin = new System.Windows.Forms.Padding(3, 12, 3, 4);
        this.lblAyracGenel1.Name = "lblAyracGenel1";
        this.lblAyracGenel1.Size = new System.Drawing.Size(135, 13);
        this.lblAyracGenel1.TabIndex = 1;
        this.lblAyracGenel1.Text = "TASARIM YÖNETMELİĞİ-";
        // 
        // lblGw
        // 
        this.lblGw.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblGw.Location = new System.Drawing.Point(17, 70);
        this.lblGw.Name = "lblGw";
        this.lblGw.Size = new System.Drawing.Size(285, 34);
        this.lblGw.TabIndex = 3;
        this.lblGw.Text = "Su birim hacim ağırlığı (t/m³)";
        this.lblGw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtGw
        // 
        this.txtGw.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtGw.Location = new System.Drawing.Point(308, 75);
        this.txtGw.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtGw.Name = "txtGw";
        this.txtGw.Size = new System.Drawing.Size(173, 23);
        this.txtGw.TabIndex = 4;
        // 
        // lblAyracGenel2
        // 
        this.lblAyracGenel2.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblAyracGenel2, 2);
        this.lblAyracGenel2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
        this.lblAyracGenel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(43)))), ((int)(((byte)(64)))));
        this.lblAyracGenel2.Location = new System.Drawing.Point(17, 116);
        this.lblAyracGenel2.Margin = new System.Windows.Forms.Padding(3, 12, 3, 4);
        this.lblAyracGenel2.Name = "lblAyracGenel2";
        this.lblAyracGenel2.Size = new System.Drawing.Size(195, 13);
        this.lblAyracGenel2.TabIndex = 5;
        this.lblAyracGenel2.Text = "MİNİMUM YATAY TASARIM BASINCI";
        // 
        // lblBilgiGenel2
        // 
        this.lblBilgiGenel2.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblBilgiGenel2, 2);
        this.lblBilgiGenel2.ForeColor = System.Drawing.SystemColors.GrayText;
        this.lblBilgiGenel2.Location = new System.Drawing.Point(17, 139);
        this.lblBilgiGenel2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 8);
        this.lblBilgiGenel2.MaximumSize = new System.Drawing.Size(660, 0);
        this.lblBilgiGenel2.Name = "lblBilgiGenel2";
        this.lblBilgiGenel2.Size = new System.Drawing.Size(464, 45);
        this.lblBilgiGenel2.TabIndex = 6;
        this.lblBilgiGenel2.Text = resources.GetString("lblBilgiGenel2.Text");
        // 
        // lblCmbMinYanal
        // 
        this.lblCmbMinYanal.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblCmbMinYanal.Location = new System.Drawing.Point(17, 192);
        this.lblCmbMinYanal.Name = "lblCmbMinYanal";
        this.lblCmbMinYanal.Size = new System.Drawing.Size(285, 34);
        this.lblCmbMinYanal.TabIndex = 7;
        this.lblCmbMinYanal.Text = "Taban biçimi";
        this.lblCmbMinYanal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // _cmbMinYanal
        // 
        this._cmbMinYanal.Dock = System.Windows.Forms.DockStyle.Fill;
        this._cmbMinYanal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this._cmbMinYanal.Items.AddRange(new object[] {
            "KAPALI — taban yok (itki sıfıra düşebilir)",
            "SABİT — p_min = sabit değer [t/m²] (eski davranış)",
            "ORAN — p_min = K_min · σ\'v  (ÖNERİLEN)",
            "EŞDEĞER AKIŞKAN — p_min = γ_eş · z  (BS 8002)"});
        this._cmbMinYanal.Location = new System.Drawing.Point(308, 198);
        this._cmbMinYanal.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
        this._cmbMinYanal.Name = "_cmbMinYanal";
        this._cmbMinYanal.Size = new System.Drawing.Size(173, 23);
        this._cmbMinYanal.TabIndex = 8;
        // 
        // lblMinK
        // 
        this.lblMinK.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblMinK.Location = new System.Drawing.Point(17, 226);
        this.lblMinK.Name = "lblMinK";
        this.lblMinK.Size = new System.Drawing.Size(285, 34);
        this.lblMinK.TabIndex = 9;
        this.lblMinK.Text = "K_min — oran (0,15 – 0,30; varsayılan 0,25)";
        this.lblMinK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtMinK
        // 
        this.txtMinK.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtMinK.Location = new System.Drawing.Point(308, 231);
        this.txtMinK.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtMinK.Name = "txtMinK";
        this.txtMinK.Size = new System.Drawing.Size(173, 23);
        this.txtMinK.TabIndex = 10;
        // 
        // lblMinG
        // 
        this.lblMinG.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblMinG.Location = new System.Drawing.Point(17, 260);
        this.lblMinG.Name = "lblMinG";
        this.lblMinG.Size = new System.Drawing.Size(285, 34);
        this.lblMinG.TabIndex = 11;
        this.lblMinG.Text = "γ_eş — eşdeğer akışkan (t/m³; BS 8002 = 0,50)";
        this.lblMinG.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtMinG
        // 
        this.txtMinG.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtMinG.Location = new System.Drawing.Point(308, 265);
        this.txtMinG.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtMinG.Name = "txtMinG";
        this.txtMinG.Size = new System.Drawing.Size(173, 23);
        this.txtMinG.TabIndex = 12;
        // 
        // lblMin
        // 
        this.lblMin.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblMin.Location = new System.Drawing.Point(17, 294);
        this.lblMin.Name = "lblMin";
        this.lblMin.Size = new System.Drawing.Size(285, 34);
        this.lblMin.TabIndex = 13;
        this.lblMin.Text = "Sabit p_min (t/m²) — yalnız SABİT biçiminde";
        this.lblMin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtMin
        // 
        this.txtMin.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtMin.Location = new System.Drawing.Point(308, 299);
        this.txtMin.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtMin.Name = "txtMin";
        this.txtMin.Size = new System.Drawing.Size(173, 23);
        this.txtMin.TabIndex = 14;
        // 
        // lblBilgiGenel3
        // 
        this.lblBilgiGenel3.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblBilgiGenel3, 2);
        this.lblBilgiGenel3.ForeColor = System.Drawing.SystemColors.GrayText;
        this.lblBilgiGenel3.Location = new System.Drawing.Point(17, 334);
        this.lblBilgiGenel3.Margin = new System.Windows.Forms.Padding(3, 6, 3, 8);
        this.lblBilgiGenel3.MaximumSize = new System.Drawing.Size(660, 0);
        this.lblBilgiGenel3.Name = "lblBilgiGenel3";
        this.lblBilgiGenel3.Size = new System.Drawing.Size(434, 45);
        this.lblBilgiGenel3.TabIndex = 15;
        this.lblBilgiGenel3.Text = resources.GetString("lblBilgiGenel3.Text");
        // 
        // chkMinCatlak
        // 
        this.chkMinCatlak.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.chkMinCatlak, 2);
        this.chkMinCatlak.Location = new System.Drawing.Point(17, 391);
        this.chkMinCatlak.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.chkMinCatlak.Name = "chkMinCatlak";
        this.chkMinCatlak.Size = new System.Drawing.Size(361, 19);
        this.chkMinCatlak.TabIndex = 16;
        this.chkMinCatlak.Text = "Minimum basıncı çatlak bölgesinde de uygula (varsayılan AÇIK)";
        // 
        // lblBilgiGenel4
        // 
        this.lblBilgiGenel4.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblBilgiGenel4, 2);
        this.lblBilgiGenel4.ForeColor = System.Drawing.SystemColors.GrayText;
        this.lblBilgiGenel4.Location = new System.Drawing.Point(17, 420);
        this.lblBilgiGenel4.Margin = new System.Windows.Forms.Padding(3, 6, 3, 8);
        this.lblBilgiGenel4.MaximumSize = new System.Drawing.Size(660, 0);
        this.lblBilgiGenel4.Name = "lblBilgiGenel4";
        this.lblBilgiGenel4.Size = new System.Drawing.Size(454, 60);
        this.lblBilgiGenel4.TabIndex = 17;
        this.lblBilgiGenel4.Text = resources.GetString("lblBilgiGenel4.Text");
        // 
        // lblGrid
        // 
        this.lblGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblGrid.Location = new System.Drawing.Point(17, 488);
        this.lblGrid.Name = "lblGrid";
        this.lblGrid.Size = new System.Drawing.Size(285, 34);
        this.lblGrid.TabIndex = 18;
        this.lblGrid.Text = "Grid aralığı (m)";
        this.lblGrid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtGrid
        // 
        this.txtGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtGrid.Location = new System.Drawing.Point(308, 493);
        this.txtGrid.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtGrid.Name = "txtGrid";
        this.txtGrid.Size = new System.Drawing.Size(173, 23);
        this.txtGrid.TabIndex = 19;
        // 
        // lblAyracGenel3
        // 
        this.lblAyracGenel3.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblAyracGenel3, 2);
        this.lblAyracGenel3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
        this.lblAyracGenel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(43)))), ((int)(((byte)(64)))));
        this.lblAyracGenel3.Location = new System.Drawing.Point(17, 534);
        this.lblAyracGenel3.Margin = new System.Windows.Forms.Padding(3, 12, 3, 4);
        this.lblAyracGenel3.Name = "lblAyracGenel3";
        this.lblAyracGenel3.Size = new System.Drawing.Size(52, 13);
        this.lblAyracGenel3.TabIndex = 20;
        this.lblAyracGenel3.Text = "DEPREM";
        // 
        // lblT167a
        // 
        this.lblT167a.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblT167a.Location = new System.Drawing.Point(17, 551);
        this.lblT167a.Name = "lblT167a";
        this.lblT167a.Size = new System.Drawing.Size(285, 34);
        this.lblT167a.TabIndex = 21;
        this.lblT167a.Text = "Tablo 16.7 — r = 1,5 izni (·SDS mm)";
        this.lblT167a.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtT167a
        // 
        this.txtT167a.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtT167a.Location = new System.Drawing.Point(308, 556);
        this.txtT167a.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtT167a.Name = "txtT167a";
        this.txtT167a.Size = new System.Drawing.Size(173, 23);
        this.txtT167a.TabIndex = 22;
        // 
        // lblT167b
        // 
        this.lblT167b.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblT167b.Location = new System.Drawing.Point(17, 585);
        this.lblT167b.Name = "lblT167b";
        this.lblT167b.Size = new System.Drawing.Size(285, 34);
        this.lblT167b.TabIndex = 23;
        this.lblT167b.Text = "Tablo 16.7 — r = 2,0 izni (·SDS mm)";
        this.lblT167b.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtT167b
        // 
        this.txtT167b.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtT167b.Location = new System.Drawing.Point(308, 590);
        this.txtT167b.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtT167b.Name = "txtT167b";
        this.txtT167b.Size = new System.Drawing.Size(173, 23);
        this.txtT167b.TabIndex = 24;
        // 
        // lblBilgiGenel5
        // 
        this.lblBilgiGenel5.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblBilgiGenel5, 2);
        this.lblBilgiGenel5.ForeColor = System.Drawing.SystemColors.GrayText;
        this.lblBilgiGenel5.Location = new System.Drawing.Point(17, 625);
        this.lblBilgiGenel5.Margin = new System.Windows.Forms.Padding(3, 6, 3, 8);
        this.lblBilgiGenel5.MaximumSize = new System.Drawing.Size(660, 0);
        this.lblBilgiGenel5.Name = "lblBilgiGenel5";
        this.lblBilgiGenel5.Size = new System.Drawing.Size(287, 15);
        this.lblBilgiGenel5.TabIndex = 25;
        this.lblBilgiGenel5.Text = "Duvar ataleti kh·W ayarları Betonarme sekmesindedir.";
        // 
        // lblAyracGenel4
        // 
        this.lblAyracGenel4.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblAyracGenel4, 2);
        this.lblAyracGenel4.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
        this.lblAyracGenel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(43)))), ((int)(((byte)(64)))));
        this.lblAyracGenel4.Location = new System.Drawing.Point(17, 660);
        this.lblAyracGenel4.Margin = new System.Windows.Forms.Padding(3, 12, 3, 4);
        this.lblAyracGenel4.Name = "lblAyracGenel4";
        this.lblAyracGenel4.Size = new System.Drawing.Size(87, 13);
        this.lblAyracGenel4.TabIndex = 26;
        this.lblAyracGenel4.Text = "İTKİ KABULLERİ";
        // 
        // chkCrack
        // 
        this.chkCrack.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.chkCrack, 2);
        this.chkCrack.Location = new System.Drawing.Point(17, 681);
        this.chkCrack.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.chkCrack.Name = "chkCrack";
        this.chkCrack.Size = new System.Drawing.Size(256, 19);
        this.chkCrack.TabIndex = 27;
        this.chkCrack.Text = "Çekme çatlağını dikkate al (varsayılan AÇIK)";
        // 
        // chkWater
        // 
        this.chkWater.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.chkWater, 2);
        this.chkWater.Location = new System.Drawing.Point(17, 708);
        this.chkWater.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.chkWater.Name = "chkWater";
        this.chkWater.Size = new System.Drawing.Size(305, 19);
        this.chkWater.TabIndex = 28;
        this.chkWater.Text = "Çekme çatlağını su ile dolu kabul et (varsayılan AÇIK)";
        // 
        // lblAyracGenel5
        // 
        this.lblAyracGenel5.AutoSize = true;
        this.tlpGenel.SetColumnSpan(this.lblAyracGenel5, 2);
        this.lblAyracGenel5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
        this.lblAyracGenel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(43)))), ((int)(((byte)(64)))));
        this.lblAyracGenel5.Location = new System.Drawing.Point(17, 743);
        this.lblAyracGenel5.Margin = new System.Windows.Forms.Padding(3, 12, 3, 4);
        this.lblAyracGenel5.Name = "lblAyracGenel5";
        this.lblAyracGenel5.Size = new System.Drawing.Size(126, 13);
        this.lblAyracGenel5.TabIndex = 29;
        this.lblAyracGenel5.Text = "SÜRŞARJ EŞDEĞERLERİ";
        // 
        // lblCizW
        // 
        this.lblCizW.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblCizW.Location = new System.Drawing.Point(17, 760);
        this.lblCizW.Name = "lblCizW";
        this.lblCizW.Size = new System.Drawing.Size(285, 34);
        this.lblCizW.TabIndex = 30;
        this.lblCizW.Text = "Çizgisel yük eşdeğer şerit genişliği (m)";
        this.lblCizW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtCizW
        // 
        this.txtCizW.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtCizW.Location = new System.Drawing.Point(308, 765);
        this.txtCizW.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtCizW.Name = "txtCizW";
        this.txtCizW.Size = new System.Drawing.Size(173, 23);
        this.txtCizW.TabIndex = 31;
        // 
        // lblTekL
        // 
        this.lblTekL.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblTekL.Location = new System.Drawing.Point(17, 794);
        this.lblTekL.Name = "lblTekL";
        this.lblTekL.Size = new System.Drawing.Size(285, 34);
        this.lblTekL.TabIndex = 32;
        this.lblTekL.Text = "Tekil yük etki uzunluğu (m)";
        this.lblTekL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // txtTekL
        // 
        this.txtTekL.Dock = System.Windows.Forms.DockStyle.Fill;
        this.txtTekL.Location = new System.Drawing.Point(308, 799);
        this.txtTekL.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
        this.txtTekL.Name = "txtTekL";
        this.txtTekL.Size = new System.Drawing.Size(173, 23);
        this.txtTekL.TabIndex = 33;
        // 
        // pgGuvenlikKatsayilari
        // 
        this.pgGuvenlikKatsayilari.AutoScroll = true;
        this.pgGuvenlikKatsayilari.Controls.Add(this.tlpGuvenlikKatsayilari);
        this.pgGuvenlikKatsayilari.Location = new System.Drawing.Point(4, 24);
        this.pgGuvenlikKatsayilari.Name = "pgGuvenlikKatsayilari";
        this.pgGuvenlikKatsayilari.Size = new System.Drawing.Size(768, 481);
        this.pgGuvenlikKatsayilari.TabIndex = 1;
        this.pgGuvenlikKatsayilari.Text = "Güvenlik katsayıları";
        // 
        // tlpGuvenlikKatsayilari
        // 
        this.tlpGuvenlikKatsayilari.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
        this.tlpGuvenlikKatsayilari.AutoScroll = true;
        this.tlpGuvenlikKatsayilari.AutoSize = true;
        this.tlpGuvenlikKatsayilari.ColumnCount = 2;
        this.tlpGuvenlikKatsayilari.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 62F));
        this.tlpGuvenlikKatsayilari.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblBilgiGuvenlikKatsayilari1, 0, 0);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblAyracGuvenlikKatsayilari1, 0, 1);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblDev, 0, 2);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.txtDev, 1, 2);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblSlide, 0, 3);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.txtSlide, 1, 3);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblAyracGuvenlikKatsayilari2, 0, 4);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblDevSt, 0, 5);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.txtDevSt, 1, 5);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblSlideSt, 0, 6);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.txtSlideSt, 1, 6);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblAyracGuvenlikKatsayilari3, 0, 7);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblPass, 0, 8);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.txtPass, 1, 8);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblBear, 0, 9);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.txtBear, 1, 9);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblAyracGuvenlikKatsayilari4, 0, 10);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.chkPassive, 0, 11);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.lblAdh, 0, 12);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.txtAdh, 1, 12);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.chkBurunZemin, 0, 13);
        this.tlpGuvenlikKatsayilari.Controls.Add(this.chkDevPasif, 0, 14);
        this.tlpGuvenlikKatsayilari.Location = new System.Drawing.Point(0, 0);
        this.tlpGuvenlikKatsayilari.Name = "tlpGuvenlikKatsayilari";
        this.tlpGuvenlikKatsayilari.Padding = new System.Windows.Forms.Padding(14, 12, 14, 12);
        this.tlpGuvenlikKatsayilari.RowCount = 16;
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tlpGuvenlikKatsayilari.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tlpGuvenlikKatsayilari.Size = new System.Drawing.Size(547, 601);
        this.tlpGuvenlikKatsayilari.TabIndex = 0;
        // 
        // lblBilgiGuvenlikKatsayilari1
        // 
        this.lblBilgiGuvenlikKatsayilari1.AutoSize = true;
        this.tlpGuvenlikKatsayilari.SetColumnSpan(this.lblBilgiGuvenlikKatsayilari1, 2);
        this.lblBilgiGuvenlikKatsayilari1.ForeColor = System.Drawing.SystemColors.GrayText;
        this.lblBilgiGuvenlikKatsayilari1.Location = new System.Drawing.Point(17, 18);
        this.lblBilgiGuvenlikKatsayilari1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 8);
        this.lblBilgiGuvenlikKatsayilari1.MaximumSize = new System.Drawing.Size(660, 0);
        this.lblBilgiGuvenlikKatsayilari1.Name = "lblBilgiGuvenlikKatsayilari1";
        this.lblBilgiGuvenlikKatsayilari1.Size = new System.Drawing.Size(479, 30);
        this.lblBilgiGuvenlikKatsayilari1.TabIndex = 0;
        InitializeComponentPart2();
        InitializeComponentPart3();
        InitializeComponentPart4();
        InitializeComponentPart5();
    }
    #endregion
}
