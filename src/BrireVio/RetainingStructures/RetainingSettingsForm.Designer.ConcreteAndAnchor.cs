/*
 * Configures fonts, positions, grid cells and captions for the concrete and anchor settings tab
 * controls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures
{
    public sealed partial class RetainingSettingsForm : Form
    {
        /// <summary>
        /// Longer help texts are loaded by key from the form's resources.
        /// </summary>
        private void InitializeComponentPart3()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RetainingSettingsForm));
            lblAyracTasDuvar2.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            lblAyracTasDuvar2.ForeColor = Color.FromArgb(25, 43, 64);
            lblAyracTasDuvar2.Location = new Point(17, 239);
            lblAyracTasDuvar2.Margin = new Padding(3, 12, 3, 4);
            lblAyracTasDuvar2.Name = "lblAyracTasDuvar2";
            lblAyracTasDuvar2.Size = new Size(132, 13);
            lblAyracTasDuvar2.TabIndex = 7;
            lblAyracTasDuvar2.Text = "BASAMAK ÜSTÜ ZEMİN";

            chkBasTas.AutoSize = true;
            tlpTasDuvar.SetColumnSpan(chkBasTas, 2);
            chkBasTas.Location = new Point(17, 260);
            chkBasTas.Margin = new Padding(3, 4, 3, 4);
            chkBasTas.Name = "chkBasTas";
            chkBasTas.Size = new Size(319, 19);
            chkBasTas.TabIndex = 8;
            chkBasTas.Text = "Basamak üstü zemin ağırlığa KATILSIN (varsayılan AÇIK)";

            lblBilgiTasDuvar3.AutoSize = true;
            tlpTasDuvar.SetColumnSpan(lblBilgiTasDuvar3, 2);
            lblBilgiTasDuvar3.ForeColor = SystemColors.GrayText;
            lblBilgiTasDuvar3.Location = new Point(17, 289);
            lblBilgiTasDuvar3.Margin = new Padding(3, 6, 3, 8);
            lblBilgiTasDuvar3.MaximumSize = new Size(660, 0);
            lblBilgiTasDuvar3.Name = "lblBilgiTasDuvar3";
            lblBilgiTasDuvar3.Size = new Size(658, 60);
            lblBilgiTasDuvar3.TabIndex = 9;
            lblBilgiTasDuvar3.Text = resources.GetString("lblBilgiTasDuvar3.Text");

            pgBetonarme.AutoScroll = true;
            pgBetonarme.Controls.Add(tlpBetonarme);
            pgBetonarme.Location = new Point(4, 24);
            pgBetonarme.Name = "pgBetonarme";
            pgBetonarme.Size = new Size(768, 481);
            pgBetonarme.TabIndex = 4;
            pgBetonarme.Text = "Betonarme";

            tlpBetonarme.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tlpBetonarme.AutoScroll = true;
            tlpBetonarme.AutoSize = true;
            tlpBetonarme.ColumnCount = 2;
            tlpBetonarme.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 62F));
            tlpBetonarme.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38F));
            tlpBetonarme.Controls.Add(lblBilgiBetonarme1, 0, 0);
            tlpBetonarme.Controls.Add(lblConc, 0, 1);
            tlpBetonarme.Controls.Add(txtConc, 1, 1);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme2, 0, 2);
            tlpBetonarme.Controls.Add(lblAyracBetonarme1, 0, 3);
            tlpBetonarme.Controls.Add(chkK0Govde, 0, 4);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme3, 0, 5);
            tlpBetonarme.Controls.Add(lblAyracBetonarme2, 0, 6);
            tlpBetonarme.Controls.Add(chkKhW, 0, 7);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme4, 0, 8);
            tlpBetonarme.Controls.Add(chkKhWBa, 0, 9);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme5, 0, 10);
            tlpBetonarme.Controls.Add(chkK0Drenajsiz, 0, 11);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme6, 0, 12);
            tlpBetonarme.Controls.Add(lblAyracBetonarme3, 0, 13);
            tlpBetonarme.Controls.Add(chkAralik5, 0, 14);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme7, 0, 15);
            tlpBetonarme.Controls.Add(lblAyracBetonarme4, 0, 16);
            tlpBetonarme.Controls.Add(chkCirozGovde, 0, 17);
            tlpBetonarme.Controls.Add(lblCirozAdet, 0, 18);
            tlpBetonarme.Controls.Add(txtCirozAdet, 1, 18);
            tlpBetonarme.Controls.Add(lblCirozCap, 0, 19);
            tlpBetonarme.Controls.Add(txtCirozCap, 1, 19);
            tlpBetonarme.Controls.Add(chkCirozDoseme, 0, 20);
            tlpBetonarme.Controls.Add(chkCirozTemel, 0, 21);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme8, 0, 22);
            tlpBetonarme.Controls.Add(lblAyracBetonarme5, 0, 23);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme9, 0, 24);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme10, 0, 26);
            tlpBetonarme.Controls.Add(lblDerzBaslik, 0, 27);
            tlpBetonarme.Controls.Add(lblDerzYuzey, 0, 28);
            tlpBetonarme.Controls.Add(cmbDerzYuzey, 1, 28);
            tlpBetonarme.Controls.Add(lblDerzCap, 0, 29);
            tlpBetonarme.Controls.Add(txtDerzCap, 1, 29);
            tlpBetonarme.Controls.Add(chkKilitVar, 0, 30);
            tlpBetonarme.Controls.Add(lblKilitB, 0, 31);
            tlpBetonarme.Controls.Add(txtKilitB, 1, 31);
            tlpBetonarme.Controls.Add(lblKilitD, 0, 32);
            tlpBetonarme.Controls.Add(txtKilitD, 1, 32);
            tlpBetonarme.Controls.Add(lblDokum, 0, 33);
            tlpBetonarme.Controls.Add(txtDokum, 1, 33);
            tlpBetonarme.Controls.Add(lblBilgiBetonarme11, 0, 34);
            tlpBetonarme.Controls.Add(chkBindirmeTekil, 0, 35);
            tlpBetonarme.Controls.Add(chkSehpaVar, 0, 36);
            tlpBetonarme.Controls.Add(lblSehpaCap, 0, 37);
            tlpBetonarme.Controls.Add(txtSehpaCap, 1, 37);
            tlpBetonarme.Controls.Add(lblSehpaAdet, 0, 38);
            tlpBetonarme.Controls.Add(txtSehpaAdet, 1, 38);
            tlpBetonarme.Controls.Add(chkKombGQE, 0, 39);
            tlpBetonarme.Location = new Point(0, 0);
            tlpBetonarme.Name = "tlpBetonarme";
            tlpBetonarme.Padding = new Padding(14, 12, 14, 72);
            tlpBetonarme.RowCount = 41;
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 360F));
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle());
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpBetonarme.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBetonarme.Size = new Size(547, 1993);
            tlpBetonarme.TabIndex = 0;

            lblBilgiBetonarme1.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme1, 2);
            lblBilgiBetonarme1.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme1.Location = new Point(17, 18);
            lblBilgiBetonarme1.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme1.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme1.Name = "lblBilgiBetonarme1";
            lblBilgiBetonarme1.Size = new Size(283, 15);
            lblBilgiBetonarme1.TabIndex = 0;
            lblBilgiBetonarme1.Text = "Yalnız betonarme konsol duvarı ilgilendiren değerler.";

            lblConc.Dock = DockStyle.Fill;
            lblConc.Location = new Point(17, 41);
            lblConc.Name = "lblConc";
            lblConc.Size = new Size(315, 34);
            lblConc.TabIndex = 1;
            lblConc.Text = "Beton γ (t/m³)";
            lblConc.TextAlign = ContentAlignment.MiddleLeft;

            txtConc.Dock = DockStyle.Fill;
            txtConc.Location = new Point(338, 46);
            txtConc.Margin = new Padding(3, 5, 3, 5);
            txtConc.Name = "txtConc";
            txtConc.Size = new Size(192, 23);
            txtConc.TabIndex = 2;

            lblBilgiBetonarme2.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme2, 2);
            lblBilgiBetonarme2.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme2.Location = new Point(17, 81);
            lblBilgiBetonarme2.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme2.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme2.Name = "lblBilgiBetonarme2";
            lblBilgiBetonarme2.Size = new Size(513, 30);
            lblBilgiBetonarme2.TabIndex = 3;
            lblBilgiBetonarme2.Text = "Topuk üstü zemin ağırlığı ve eğim kaması betonarmede HER ZAMAN hesaba katılır; a" +
    "yrıca açılıp kapatılmaz.";

            lblAyracBetonarme1.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblAyracBetonarme1, 2);
            lblAyracBetonarme1.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            lblAyracBetonarme1.ForeColor = Color.FromArgb(25, 43, 64);
            lblAyracBetonarme1.Location = new Point(17, 131);
            lblAyracBetonarme1.Margin = new Padding(3, 12, 3, 4);
            lblAyracBetonarme1.Name = "lblAyracBetonarme1";
            lblAyracBetonarme1.Size = new Size(89, 13);
            lblAyracBetonarme1.TabIndex = 4;
            lblAyracBetonarme1.Text = "KESİT TASARIMI";

            chkK0Govde.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkK0Govde, 2);
            chkK0Govde.Location = new Point(17, 152);
            chkK0Govde.Margin = new Padding(3, 4, 3, 4);
            chkK0Govde.Name = "chkK0Govde";
            chkK0Govde.Size = new Size(396, 19);
            chkK0Govde.TabIndex = 5;
            chkK0Govde.Text = "Gövde/pabuç kesit kuvvetleri SÜKÛNET basıncı K0 ile (varsayılan AÇIK)";

            lblBilgiBetonarme3.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme3, 2);
            lblBilgiBetonarme3.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme3.Location = new Point(17, 181);
            lblBilgiBetonarme3.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme3.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme3.Name = "lblBilgiBetonarme3";
            lblBilgiBetonarme3.Size = new Size(505, 45);
            lblBilgiBetonarme3.TabIndex = 6;
            lblBilgiBetonarme3.Text = resources.GetString("lblBilgiBetonarme3.Text");

            lblAyracBetonarme2.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblAyracBetonarme2, 2);
            lblAyracBetonarme2.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            lblAyracBetonarme2.ForeColor = Color.FromArgb(25, 43, 64);
            lblAyracBetonarme2.Location = new Point(17, 246);
            lblAyracBetonarme2.Margin = new Padding(3, 12, 3, 4);
            lblAyracBetonarme2.Name = "lblAyracBetonarme2";
            lblAyracBetonarme2.Size = new Size(180, 13);
            lblAyracBetonarme2.TabIndex = 7;
            lblAyracBetonarme2.Text = "DEPREM — DUVAR ATALETİ kh·W";

            chkKhW.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkKhW, 2);
            chkKhW.Location = new Point(17, 267);
            chkKhW.Margin = new Padding(3, 4, 3, 4);
            chkKhW.Name = "chkKhW";
            chkKhW.Size = new Size(325, 19);
            chkKhW.TabIndex = 8;
            chkKhW.Text = "Duvar analizinde kh·W kullanılsın mı? (varsayılan KAPALI)";

            lblBilgiBetonarme4.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme4, 2);
            lblBilgiBetonarme4.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme4.Location = new Point(17, 296);
            lblBilgiBetonarme4.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme4.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme4.Name = "lblBilgiBetonarme4";
            lblBilgiBetonarme4.Size = new Size(507, 30);
            lblBilgiBetonarme4.TabIndex = 9;
            lblBilgiBetonarme4.Text = "Kayma, devrilme ve taşıma istemlerine duvarın deprem ataleti kh·W eklenir. T" +
    "aş duvarda gövde iç kuvvetleri, derz kayması ve gabion sıraları da bu ayarı " +
    "izler.";

            chkKhWBa.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkKhWBa, 2);
            chkKhWBa.Location = new Point(17, 338);
            chkKhWBa.Margin = new Padding(3, 4, 3, 4);
            chkKhWBa.Name = "chkKhWBa";
            chkKhWBa.Size = new Size(361, 19);
            chkKhWBa.TabIndex = 10;
            chkKhWBa.Text = "Betonarme tasarımında kh·W kullanılsın mı? (varsayılan KAPALI)";

            lblBilgiBetonarme5.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme5, 2);
            lblBilgiBetonarme5.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme5.Location = new Point(17, 367);
            lblBilgiBetonarme5.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme5.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme5.Name = "lblBilgiBetonarme5";
            lblBilgiBetonarme5.Size = new Size(509, 30);
            lblBilgiBetonarme5.TabIndex = 11;
            lblBilgiBetonarme5.Text = "Depremli durumlarda betonarme gövdenin kendi ataleti kh·γc·t·dz, tasarlanan k" +
    "esitin üstündeki gövde boyunca yayılı olarak kesme ve momente eklenir. Stabil" +
    "iteyi değiştirmez.";

            chkK0Drenajsiz.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkK0Drenajsiz, 2);
            chkK0Drenajsiz.Location = new Point(17, 409);
            chkK0Drenajsiz.Margin = new Padding(3, 4, 3, 4);
            chkK0Drenajsiz.Name = "chkK0Drenajsiz";
            chkK0Drenajsiz.Size = new Size(513, 19);
            chkK0Drenajsiz.TabIndex = 12;
            chkK0Drenajsiz.Text = "φ = 0 (drenajsız) tabakada kesit kuvvetleri minimum tasarım basıncıyla hesaplansı" +
    "n (varsayılan AÇIK)";

            lblBilgiBetonarme6.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme6, 2);
            lblBilgiBetonarme6.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme6.Location = new Point(17, 438);
            lblBilgiBetonarme6.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme6.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme6.Name = "lblBilgiBetonarme6";
            lblBilgiBetonarme6.Size = new Size(495, 45);
            lblBilgiBetonarme6.TabIndex = 13;
            lblBilgiBetonarme6.Text = resources.GetString("lblBilgiBetonarme6.Text");

            lblAyracBetonarme3.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblAyracBetonarme3, 2);
            lblAyracBetonarme3.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            lblAyracBetonarme3.ForeColor = Color.FromArgb(25, 43, 64);
            lblAyracBetonarme3.Location = new Point(17, 503);
            lblAyracBetonarme3.Margin = new Padding(3, 12, 3, 4);
            lblAyracBetonarme3.Name = "lblAyracBetonarme3";
            lblAyracBetonarme3.Size = new Size(94, 13);
            lblAyracBetonarme3.TabIndex = 14;
            lblAyracBetonarme3.Text = "DONATI ARALIĞI";

            chkAralik5.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkAralik5, 2);
            chkAralik5.Location = new Point(17, 524);
            chkAralik5.Margin = new Padding(3, 4, 3, 4);
            chkAralik5.Name = "chkAralik5";
            chkAralik5.Size = new Size(303, 19);
            chkAralik5.TabIndex = 15;
            chkAralik5.Text = "Donatı aralığı 5 cm'nin katı olsun (varsayılan KAPALI)";

            lblBilgiBetonarme7.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme7, 2);
            lblBilgiBetonarme7.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme7.Location = new Point(17, 553);
            lblBilgiBetonarme7.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme7.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme7.Name = "lblBilgiBetonarme7";
            lblBilgiBetonarme7.Size = new Size(511, 45);
            lblBilgiBetonarme7.TabIndex = 16;
            lblBilgiBetonarme7.Text = resources.GetString("lblBilgiBetonarme7.Text");

            lblAyracBetonarme4.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblAyracBetonarme4, 2);
            lblAyracBetonarme4.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            lblAyracBetonarme4.ForeColor = Color.FromArgb(25, 43, 64);
            lblAyracBetonarme4.Location = new Point(17, 618);
            lblAyracBetonarme4.Margin = new Padding(3, 12, 3, 4);
            lblAyracBetonarme4.Name = "lblAyracBetonarme4";
            lblAyracBetonarme4.Size = new Size(39, 13);
            lblAyracBetonarme4.TabIndex = 17;
            lblAyracBetonarme4.Text = "ÇİROZ";

            chkCirozGovde.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkCirozGovde, 2);
            chkCirozGovde.Location = new Point(17, 639);
            chkCirozGovde.Margin = new Padding(3, 4, 3, 4);
            chkCirozGovde.Name = "chkCirozGovde";
            chkCirozGovde.Size = new Size(187, 19);
            chkCirozGovde.TabIndex = 18;
            chkCirozGovde.Text = "Gövde çirozu (varsayılan AÇIK)";

            lblCirozAdet.Dock = DockStyle.Fill;
            lblCirozAdet.Location = new Point(17, 662);
            lblCirozAdet.Name = "lblCirozAdet";
            lblCirozAdet.Size = new Size(315, 34);
            lblCirozAdet.TabIndex = 19;
            lblCirozAdet.Text = "Çiroz adedi (adet/m², 2–6)";
            lblCirozAdet.TextAlign = ContentAlignment.MiddleLeft;

            txtCirozAdet.Dock = DockStyle.Fill;
            txtCirozAdet.Location = new Point(338, 667);
            txtCirozAdet.Margin = new Padding(3, 5, 3, 5);
            txtCirozAdet.Name = "txtCirozAdet";
            txtCirozAdet.Size = new Size(192, 23);
            txtCirozAdet.TabIndex = 20;

            lblCirozCap.Dock = DockStyle.Fill;
            lblCirozCap.Location = new Point(17, 696);
            lblCirozCap.Name = "lblCirozCap";
            lblCirozCap.Size = new Size(315, 34);
            lblCirozCap.TabIndex = 21;
            lblCirozCap.Text = "Çiroz çapı Φ (mm, en az 8)";
            lblCirozCap.TextAlign = ContentAlignment.MiddleLeft;

            txtCirozCap.Dock = DockStyle.Fill;
            txtCirozCap.Location = new Point(338, 701);
            txtCirozCap.Margin = new Padding(3, 5, 3, 5);
            txtCirozCap.Name = "txtCirozCap";
            txtCirozCap.Size = new Size(192, 23);
            txtCirozCap.TabIndex = 22;

            chkCirozDoseme.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkCirozDoseme, 2);
            chkCirozDoseme.Location = new Point(17, 734);
            chkCirozDoseme.Margin = new Padding(3, 4, 3, 4);
            chkCirozDoseme.Name = "chkCirozDoseme";
            chkCirozDoseme.Size = new Size(262, 19);
            chkCirozDoseme.TabIndex = 23;
            chkCirozDoseme.Text = "Yük azaltma döşemesinde çiroz (isteğe bağlı)";

            chkCirozTemel.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkCirozTemel, 2);
            chkCirozTemel.Location = new Point(17, 761);
            chkCirozTemel.Margin = new Padding(3, 4, 3, 4);
            chkCirozTemel.Name = "chkCirozTemel";
            chkCirozTemel.Size = new Size(244, 19);
            chkCirozTemel.TabIndex = 24;
            chkCirozTemel.Text = "Temelde çiroz (kalın temelde isteğe bağlı)";

            lblBilgiBetonarme8.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme8, 2);
            lblBilgiBetonarme8.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme8.Location = new Point(17, 790);
            lblBilgiBetonarme8.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme8.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme8.Name = "lblBilgiBetonarme8";
            lblBilgiBetonarme8.Size = new Size(508, 45);
            lblBilgiBetonarme8.TabIndex = 25;
            lblBilgiBetonarme8.Text = resources.GetString("lblBilgiBetonarme8.Text");

            lblAyracBetonarme5.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblAyracBetonarme5, 2);
            lblAyracBetonarme5.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            lblAyracBetonarme5.ForeColor = Color.FromArgb(25, 43, 64);
            lblAyracBetonarme5.Location = new Point(17, 855);
            lblAyracBetonarme5.Margin = new Padding(3, 12, 3, 4);
            lblAyracBetonarme5.Name = "lblAyracBetonarme5";
            lblAyracBetonarme5.Size = new Size(176, 13);
            lblAyracBetonarme5.TabIndex = 26;
            lblAyracBetonarme5.Text = "DONATI ÇAPI KISITLAMA LİSTESİ";

            lblBilgiBetonarme9.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme9, 2);
            lblBilgiBetonarme9.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme9.Location = new Point(17, 878);
            lblBilgiBetonarme9.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme9.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme9.Name = "lblBilgiBetonarme9";
            lblBilgiBetonarme9.Size = new Size(500, 45);
            lblBilgiBetonarme9.TabIndex = 27;
            lblBilgiBetonarme9.Text = resources.GetString("lblBilgiBetonarme9.Text");

            lblBilgiBetonarme10.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme10, 2);
            lblBilgiBetonarme10.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme10.Location = new Point(17, 1297);
            lblBilgiBetonarme10.Margin = new Padding(3, 6, 3, 8);
            lblBilgiBetonarme10.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme10.Name = "lblBilgiBetonarme10";
            lblBilgiBetonarme10.Size = new Size(513, 120);
            lblBilgiBetonarme10.TabIndex = 29;
            lblBilgiBetonarme10.Text = resources.GetString("lblBilgiBetonarme10.Text");

            lblDerzBaslik.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblDerzBaslik, 2);
            lblDerzBaslik.Location = new Point(17, 1439);
            lblDerzBaslik.Margin = new Padding(3, 14, 3, 4);
            lblDerzBaslik.Name = "lblDerzBaslik";
            lblDerzBaslik.Size = new Size(402, 15);
            lblDerzBaslik.TabIndex = 30;
            lblDerzBaslik.Text = "GÖVDE–TEMEL DERZİ — sürtünme kesmesi, birleşim kilidi ve döküm aralığı";

            lblDerzYuzey.Dock = DockStyle.Fill;
            lblDerzYuzey.Location = new Point(17, 1458);
            lblDerzYuzey.Name = "lblDerzYuzey";
            lblDerzYuzey.Size = new Size(315, 34);
            lblDerzYuzey.TabIndex = 31;
            lblDerzYuzey.Text = "Derz yüzeyi (sürtünme katsayısı μ)";
            lblDerzYuzey.TextAlign = ContentAlignment.MiddleLeft;

            cmbDerzYuzey.Dock = DockStyle.Fill;
            cmbDerzYuzey.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDerzYuzey.Items.AddRange(new object[] {
            "Pürüzlendirilmiş soğuk derz (μ=1,0)",
            "Monolitik döküm (μ=1,4)",
            "Pürüzsüz soğuk derz (μ=0,6)"});
            cmbDerzYuzey.Location = new Point(338, 1463);
            cmbDerzYuzey.Margin = new Padding(3, 5, 3, 5);
            cmbDerzYuzey.Name = "cmbDerzYuzey";
            cmbDerzYuzey.Size = new Size(192, 23);
            cmbDerzYuzey.TabIndex = 32;

            lblDerzCap.Dock = DockStyle.Fill;
            lblDerzCap.Location = new Point(17, 1492);
            lblDerzCap.Name = "lblDerzCap";
            lblDerzCap.Size = new Size(315, 34);
            lblDerzCap.TabIndex = 33;
            lblDerzCap.Text = "Ek bağ donatısı en küçük çapı Φ (mm)";
            lblDerzCap.TextAlign = ContentAlignment.MiddleLeft;

            txtDerzCap.Dock = DockStyle.Fill;
            txtDerzCap.Location = new Point(338, 1497);
            txtDerzCap.Margin = new Padding(3, 5, 3, 5);
            txtDerzCap.Name = "txtDerzCap";
            txtDerzCap.Size = new Size(192, 23);
            txtDerzCap.TabIndex = 34;

            chkKilitVar.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkKilitVar, 2);
            chkKilitVar.Location = new Point(17, 1530);
            chkKilitVar.Margin = new Padding(3, 4, 3, 4);
            chkKilitVar.Name = "chkKilitVar";
            chkKilitVar.Size = new Size(335, 19);
            chkKilitVar.TabIndex = 35;
            chkKilitVar.Text = "Gövde–temel birleşiminde kilit (diş) yapılsın (aderans kilidi)";

            lblKilitB.Dock = DockStyle.Fill;
            lblKilitB.Location = new Point(17, 1553);
            lblKilitB.Name = "lblKilitB";
            lblKilitB.Size = new Size(315, 34);
            lblKilitB.TabIndex = 36;
            lblKilitB.Text = "Kilit genişliği (m; 0 = gövde kalınlığı/3)";
            lblKilitB.TextAlign = ContentAlignment.MiddleLeft;

            txtKilitB.Dock = DockStyle.Fill;
            txtKilitB.Location = new Point(338, 1558);
            txtKilitB.Margin = new Padding(3, 5, 3, 5);
            txtKilitB.Name = "txtKilitB";
            txtKilitB.Size = new Size(192, 23);
            txtKilitB.TabIndex = 37;

            lblKilitD.Dock = DockStyle.Fill;
            lblKilitD.Location = new Point(17, 1587);
            lblKilitD.Name = "lblKilitD";
            lblKilitD.Size = new Size(315, 34);
            lblKilitD.TabIndex = 38;
            lblKilitD.Text = "Kilit derinliği (m; 0 = genişlik, en az 0,15)";
            lblKilitD.TextAlign = ContentAlignment.MiddleLeft;

            txtKilitD.Dock = DockStyle.Fill;
            txtKilitD.Location = new Point(338, 1592);
            txtKilitD.Margin = new Padding(3, 5, 3, 5);
            txtKilitD.Name = "txtKilitD";
            txtKilitD.Size = new Size(192, 23);
            txtKilitD.TabIndex = 39;

            lblDokum.Dock = DockStyle.Fill;
            lblDokum.Location = new Point(17, 1621);
            lblDokum.Name = "lblDokum";
            lblDokum.Size = new Size(315, 34);
            lblDokum.TabIndex = 40;
            lblDokum.Text = "Gövde döküm aralığı (m; 0 = kapalı)";
            lblDokum.TextAlign = ContentAlignment.MiddleLeft;

            txtDokum.Dock = DockStyle.Fill;
            txtDokum.Location = new Point(338, 1626);
            txtDokum.Margin = new Padding(3, 5, 3, 5);
            txtDokum.Name = "txtDokum";
            txtDokum.Size = new Size(192, 23);
            txtDokum.TabIndex = 41;

            lblBilgiBetonarme11.AutoSize = true;
            tlpBetonarme.SetColumnSpan(lblBilgiBetonarme11, 2);
            lblBilgiBetonarme11.ForeColor = SystemColors.GrayText;
            lblBilgiBetonarme11.Location = new Point(17, 1661);
            lblBilgiBetonarme11.Margin = new Padding(3, 6, 3, 28);
            lblBilgiBetonarme11.MaximumSize = new Size(660, 0);
            lblBilgiBetonarme11.Name = "lblBilgiBetonarme11";
            lblBilgiBetonarme11.Size = new Size(504, 60);
            lblBilgiBetonarme11.TabIndex = 42;
            lblBilgiBetonarme11.Text = resources.GetString("lblBilgiBetonarme11.Text");

            chkBindirmeTekil.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkBindirmeTekil, 2);
            chkBindirmeTekil.Location = new Point(17, 1761);
            chkBindirmeTekil.Margin = new Padding(3, 12, 3, 4);
            chkBindirmeTekil.Name = "chkBindirmeTekil";
            chkBindirmeTekil.Size = new Size(353, 19);
            chkBindirmeTekil.TabIndex = 43;
            chkBindirmeTekil.Text = "Düşey donatı bindirmesi TEKİL olsun (şaşırtmasız, tek kademe)";

            chkSehpaVar.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkSehpaVar, 2);
            chkSehpaVar.Location = new Point(17, 1796);
            chkSehpaVar.Margin = new Padding(3, 12, 3, 4);
            chkSehpaVar.Name = "chkSehpaVar";
            chkSehpaVar.Size = new Size(411, 19);
            chkSehpaVar.TabIndex = 44;
            chkSehpaVar.Text = "Temelde SEHPA donatısı olsun (alt donatının üstüne, üst donatının altına)";

            lblSehpaCap.Dock = DockStyle.Fill;
            lblSehpaCap.Location = new Point(17, 1819);
            lblSehpaCap.Name = "lblSehpaCap";
            lblSehpaCap.Size = new Size(315, 34);
            lblSehpaCap.TabIndex = 45;
            lblSehpaCap.Text = "Sehpa çapı Φ (mm)";
            lblSehpaCap.TextAlign = ContentAlignment.MiddleLeft;

            txtSehpaCap.Dock = DockStyle.Fill;
            txtSehpaCap.Location = new Point(338, 1824);
            txtSehpaCap.Margin = new Padding(3, 5, 3, 5);
            txtSehpaCap.Name = "txtSehpaCap";
            txtSehpaCap.Size = new Size(192, 23);
            txtSehpaCap.TabIndex = 46;

            lblSehpaAdet.Dock = DockStyle.Fill;
            lblSehpaAdet.Location = new Point(17, 1853);
            lblSehpaAdet.Name = "lblSehpaAdet";
            lblSehpaAdet.Size = new Size(315, 34);
            lblSehpaAdet.TabIndex = 47;
            lblSehpaAdet.Text = "Sehpa adedi (adet/m²)";
            lblSehpaAdet.TextAlign = ContentAlignment.MiddleLeft;

            txtSehpaAdet.Dock = DockStyle.Fill;
            txtSehpaAdet.Location = new Point(338, 1858);
            txtSehpaAdet.Margin = new Padding(3, 5, 3, 5);
            txtSehpaAdet.Name = "txtSehpaAdet";
            txtSehpaAdet.Size = new Size(192, 23);
            txtSehpaAdet.TabIndex = 48;

            chkKombGQE.AutoSize = true;
            tlpBetonarme.SetColumnSpan(chkKombGQE, 2);
            chkKombGQE.Location = new Point(17, 1891);
            chkKombGQE.Margin = new Padding(3, 4, 3, 4);
            chkKombGQE.Name = "chkKombGQE";
            chkKombGQE.Size = new Size(479, 19);
            chkKombGQE.TabIndex = 40;
            chkKombGQE.Text = "Betonarme yük birleşimleri G/Q ayrık: 1,4G+1,6Q · G+Q+E · 0,9G+E (varsayılan KAP" +
    "ALI)";

            pgAnkraj.AutoScroll = true;
            pgAnkraj.Controls.Add(tlpAnkraj);
            pgAnkraj.Location = new Point(4, 24);
            pgAnkraj.Name = "pgAnkraj";
            pgAnkraj.Size = new Size(768, 481);
            pgAnkraj.TabIndex = 5;
            pgAnkraj.Text = "Ankraj";

            tlpAnkraj.AutoScroll = true;
            tlpAnkraj.ColumnCount = 2;
            tlpAnkraj.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 62F));
            tlpAnkraj.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38F));
            tlpAnkraj.Controls.Add(lblBilgiAnkraj1, 0, 0);
            tlpAnkraj.Controls.Add(lblAnkD, 0, 1);
            tlpAnkraj.Controls.Add(txtAnkD, 1, 1);
            tlpAnkraj.Controls.Add(lblBilgiAnkraj2, 0, 2);
            tlpAnkraj.Controls.Add(lblBilgiAnkraj3, 0, 3);
            tlpAnkraj.Controls.Add(lblTasAnkGs, 0, 4);
            tlpAnkraj.Controls.Add(txtTasAnkGs, 1, 4);
            tlpAnkraj.Controls.Add(lblTasAnkGa, 0, 5);
            tlpAnkraj.Controls.Add(txtTasAnkGa, 1, 5);
            tlpAnkraj.Controls.Add(lblTasAnkKranz, 0, 6);
            tlpAnkraj.Controls.Add(txtTasAnkKranz, 1, 6);
            tlpAnkraj.Controls.Add(lblTasAnkTau, 0, 7);
            tlpAnkraj.Controls.Add(txtTasAnkTau, 1, 7);
            tlpAnkraj.Dock = DockStyle.Fill;
            tlpAnkraj.Location = new Point(0, 0);
            tlpAnkraj.Name = "tlpAnkraj";
            tlpAnkraj.Padding = new Padding(14, 12, 14, 12);
            tlpAnkraj.RowCount = 9;
            tlpAnkraj.RowStyles.Add(new RowStyle());
            tlpAnkraj.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpAnkraj.RowStyles.Add(new RowStyle());
            tlpAnkraj.RowStyles.Add(new RowStyle());
            tlpAnkraj.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpAnkraj.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpAnkraj.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpAnkraj.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            tlpAnkraj.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpAnkraj.Size = new Size(768, 481);
            tlpAnkraj.TabIndex = 0;

            lblBilgiAnkraj1.AutoSize = true;
            tlpAnkraj.SetColumnSpan(lblBilgiAnkraj1, 2);
            lblBilgiAnkraj1.ForeColor = SystemColors.GrayText;
            lblBilgiAnkraj1.Location = new Point(17, 18);
            lblBilgiAnkraj1.Margin = new Padding(3, 6, 3, 8);
            lblBilgiAnkraj1.MaximumSize = new Size(660, 0);
            lblBilgiAnkraj1.Name = "lblBilgiAnkraj1";
            lblBilgiAnkraj1.Size = new Size(543, 15);
            lblBilgiAnkraj1.TabIndex = 0;
            lblBilgiAnkraj1.Text = "Bütün ankraj sıralarında kullanılan değerler. Kök kapasitesi Rk = π·D·τ·Lkök b" +
    "u delgi çapıyla hesaplanır.";

            lblAnkD.Dock = DockStyle.Fill;
            lblAnkD.Location = new Point(17, 41);
            lblAnkD.Name = "lblAnkD";
            lblAnkD.Size = new Size(452, 34);
            lblAnkD.TabIndex = 1;
            lblAnkD.Text = "Delgi çapı D (m)";
            lblAnkD.TextAlign = ContentAlignment.MiddleLeft;

            txtAnkD.Dock = DockStyle.Fill;
            txtAnkD.Location = new Point(475, 46);
            txtAnkD.Margin = new Padding(3, 5, 3, 5);
            txtAnkD.Name = "txtAnkD";
            txtAnkD.Size = new Size(276, 23);
            txtAnkD.TabIndex = 2;

            lblBilgiAnkraj2.AutoSize = true;
            tlpAnkraj.SetColumnSpan(lblBilgiAnkraj2, 2);
            lblBilgiAnkraj2.ForeColor = SystemColors.GrayText;
            lblBilgiAnkraj2.Location = new Point(17, 81);
            lblBilgiAnkraj2.Margin = new Padding(3, 6, 3, 8);
            lblBilgiAnkraj2.MaximumSize = new Size(660, 0);
            lblBilgiAnkraj2.Name = "lblBilgiAnkraj2";
            lblBilgiAnkraj2.Size = new Size(653, 30);
            lblBilgiAnkraj2.TabIndex = 3;
            lblBilgiAnkraj2.Text = "Varsayılan 0,15 m, İksa'daki kök çapıyla aynıdır; kaynağı DOĞRULANMADI — saha" +
    "daki delgi çapıyla değiştirin. Kopma yükü halat kütüphanesinden okunur: halat " +
    "adedi × tek halat kopma yükü.";

            lblBilgiAnkraj3.AutoSize = true;
            tlpAnkraj.SetColumnSpan(lblBilgiAnkraj3, 2);
            lblBilgiAnkraj3.ForeColor = SystemColors.GrayText;
        }
    }
}
