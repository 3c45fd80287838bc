/*
 * Lays out stone-wall, concrete-section and gabion input rows with comma-decimal defaults.
 */
namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    private void InitializeComponentPart2()
    {
            txtKgmRenvefen.Size = new Size(202, 23);
            txtKgmRenvefen.Tag = "kgmRenvefen";
            txtKgmRenvefen.Text = "2";
            txtKgmRenvefen.Name = "txtKgmRenvefen";

            lblCmbKgmOn.Dock = DockStyle.Fill;
            lblCmbKgmOn.Location = new Point(3, 87);
            lblCmbKgmOn.Margin = new Padding(3, 2, 3, 2);
            lblCmbKgmOn.Size = new Size(269, 25);
            lblCmbKgmOn.Text = "Ön yüz eğimi";
            lblCmbKgmOn.TextAlign = ContentAlignment.MiddleLeft;
            lblCmbKgmOn.Name = "lblCmbKgmOn";

            _cmbKgmOn.Dock = DockStyle.Fill;
            _cmbKgmOn.DropDownStyle = ComboBoxStyle.DropDownList;
            _cmbKgmOn.Items.AddRange(new object[] { "1:3", "1:4", "1:5" });
            _cmbKgmOn.Location = new Point(278, 88);
            _cmbKgmOn.Margin = new Padding(3, 3, 3, 2);
            _cmbKgmOn.Size = new Size(202, 23);
            _cmbKgmOn.Name = "_cmbKgmOn";

            lblCmbKgmArka.Dock = DockStyle.Fill;
            lblCmbKgmArka.Location = new Point(3, 116);
            lblCmbKgmArka.Margin = new Padding(3, 2, 3, 2);
            lblCmbKgmArka.Size = new Size(269, 25);
            lblCmbKgmArka.Text = "Arka yüz eğimi (0,6h altı)";
            lblCmbKgmArka.TextAlign = ContentAlignment.MiddleLeft;
            lblCmbKgmArka.Name = "lblCmbKgmArka";

            _cmbKgmArka.Dock = DockStyle.Fill;
            _cmbKgmArka.DropDownStyle = ComboBoxStyle.DropDownList;
            _cmbKgmArka.Items.AddRange(new object[] { "1:3", "1:4", "1:5" });
            _cmbKgmArka.Location = new Point(278, 117);
            _cmbKgmArka.Margin = new Padding(3, 3, 3, 2);
            _cmbKgmArka.Size = new Size(202, 23);
            _cmbKgmArka.Name = "_cmbKgmArka";

            lblCmbKgmTaban.Dock = DockStyle.Fill;
            lblCmbKgmTaban.Location = new Point(3, 145);
            lblCmbKgmTaban.Margin = new Padding(3, 2, 3, 2);
            lblCmbKgmTaban.Size = new Size(269, 25);
            lblCmbKgmTaban.Text = "Taban";
            lblCmbKgmTaban.TextAlign = ContentAlignment.MiddleLeft;
            lblCmbKgmTaban.Name = "lblCmbKgmTaban";

            _cmbKgmTaban.Dock = DockStyle.Fill;
            _cmbKgmTaban.DropDownStyle = ComboBoxStyle.DropDownList;
            _cmbKgmTaban.Items.AddRange(new object[] { "1:5 içe eğik (abak)", "Düz" });
            _cmbKgmTaban.Location = new Point(278, 146);
            _cmbKgmTaban.Margin = new Padding(3, 3, 3, 2);
            _cmbKgmTaban.Size = new Size(202, 23);
            _cmbKgmTaban.Name = "_cmbKgmTaban";
            // ---- Taş duvar ----
            lblStoneF.Dock = DockStyle.Fill;
            lblStoneF.Location = new Point(3, 174);
            lblStoneF.Margin = new Padding(3, 2, 3, 2);
            lblStoneF.Size = new Size(269, 25);
            lblStoneF.Text = "Özel: ön yüz eğimi (düşeyden, °)";
            lblStoneF.TextAlign = ContentAlignment.MiddleLeft;
            lblStoneF.Name = "lblStoneF";

            txtStoneF.Dock = DockStyle.Fill;
            txtStoneF.Location = new Point(278, 175);
            txtStoneF.Margin = new Padding(3, 3, 3, 2);
            txtStoneF.Size = new Size(202, 23);
            txtStoneF.Tag = "stoneF";
            txtStoneF.Text = "21,8";
            txtStoneF.Name = "txtStoneF";

            lblStoneR.Dock = DockStyle.Fill;
            lblStoneR.Location = new Point(3, 202);
            lblStoneR.Margin = new Padding(3, 2, 3, 2);
            lblStoneR.Size = new Size(269, 25);
            lblStoneR.Text = "Özel: arka yüz eğimi (düşeyden, °)";
            lblStoneR.TextAlign = ContentAlignment.MiddleLeft;
            lblStoneR.Name = "lblStoneR";

            txtStoneR.Dock = DockStyle.Fill;
            txtStoneR.Location = new Point(278, 203);
            txtStoneR.Margin = new Padding(3, 3, 3, 2);
            txtStoneR.Size = new Size(202, 23);
            txtStoneR.Tag = "stoneR";
            txtStoneR.Text = "3,4";
            txtStoneR.Name = "txtStoneR";

            lblTasTaban.Dock = DockStyle.Fill;
            lblTasTaban.Location = new Point(3, 230);
            lblTasTaban.Margin = new Padding(3, 2, 3, 2);
            lblTasTaban.Size = new Size(269, 25);
            lblTasTaban.Text = "Özel/Basamaklı: taban eğimi η (°, 0–15, arkaya doğru)";
            lblTasTaban.TextAlign = ContentAlignment.MiddleLeft;
            lblTasTaban.Name = "lblTasTaban";

            txtTasTaban.Dock = DockStyle.Fill;
            txtTasTaban.Location = new Point(278, 231);
            txtTasTaban.Margin = new Padding(3, 3, 3, 2);
            txtTasTaban.Size = new Size(202, 23);
            txtTasTaban.Tag = "tasTaban";
            txtTasTaban.Text = "0";
            txtTasTaban.Name = "txtTasTaban";

            lblBasH.Dock = DockStyle.Fill;
            lblBasH.Location = new Point(3, 258);
            lblBasH.Margin = new Padding(3, 2, 3, 2);
            lblBasH.Size = new Size(269, 25);
            lblBasH.Text = "Basamak: kademe yüksekliği (m)";
            lblBasH.TextAlign = ContentAlignment.MiddleLeft;
            lblBasH.Name = "lblBasH";

            txtBasH.Dock = DockStyle.Fill;
            txtBasH.Location = new Point(278, 259);
            txtBasH.Margin = new Padding(3, 3, 3, 2);
            txtBasH.Size = new Size(202, 23);
            txtBasH.Tag = "basH";
            txtBasH.Text = "0,5";
            txtBasH.Name = "txtBasH";

            lblBasB.Dock = DockStyle.Fill;
            lblBasB.Location = new Point(3, 286);
            lblBasB.Margin = new Padding(3, 2, 3, 2);
            lblBasB.Size = new Size(269, 25);
            lblBasB.Text = "Basamak: kademe genişliği (m)";
            lblBasB.TextAlign = ContentAlignment.MiddleLeft;
            lblBasB.Name = "lblBasB";

            txtBasB.Dock = DockStyle.Fill;
            txtBasB.Location = new Point(278, 287);
            txtBasB.Margin = new Padding(3, 3, 3, 2);
            txtBasB.Size = new Size(202, 23);
            txtBasB.Tag = "basB";
            txtBasB.Text = "0,25";
            txtBasB.Name = "txtBasB";
            // ---- Taş duvara betonarme temel plağı ----
            _chkConcreteBase.AutoSize = true;
            _chkConcreteBase.Text = "Taş gövde altına betonarme temel plağı";
            _chkConcreteBase.Location = new Point(3, 316);
            _chkConcreteBase.Margin = new Padding(3, 4, 3, 2);
            _chkConcreteBase.TextAlign = ContentAlignment.MiddleLeft;
            _chkConcreteBase.Size = new Size(420, 19);
            _chkConcreteBase.Name = "_chkConcreteBase";

            lblCbThk.Dock = DockStyle.Fill;
            lblCbThk.Location = new Point(3, 341);
            lblCbThk.Margin = new Padding(3, 2, 3, 2);
            lblCbThk.Size = new Size(269, 25);
            lblCbThk.Text = "Plak kalınlığı (m)";
            lblCbThk.TextAlign = ContentAlignment.MiddleLeft;
            lblCbThk.Name = "lblCbThk";

            txtCbThk.Dock = DockStyle.Fill;
            txtCbThk.Location = new Point(278, 342);
            txtCbThk.Margin = new Padding(3, 3, 3, 2);
            txtCbThk.Size = new Size(202, 23);
            txtCbThk.Tag = "cbThk";
            txtCbThk.Text = "0,5";
            txtCbThk.Name = "txtCbThk";

            lblCbToe.Dock = DockStyle.Fill;
            lblCbToe.Location = new Point(3, 369);
            lblCbToe.Margin = new Padding(3, 2, 3, 2);
            lblCbToe.Size = new Size(269, 25);
            lblCbToe.Text = "Plak ön çıkması (m)";
            lblCbToe.TextAlign = ContentAlignment.MiddleLeft;
            lblCbToe.Name = "lblCbToe";

            txtCbToe.Dock = DockStyle.Fill;
            txtCbToe.Location = new Point(278, 370);
            txtCbToe.Margin = new Padding(3, 3, 3, 2);
            txtCbToe.Size = new Size(202, 23);
            txtCbToe.Tag = "cbToe";
            txtCbToe.Text = "0,3";
            txtCbToe.Name = "txtCbToe";

            lblCbHeel.Dock = DockStyle.Fill;
            lblCbHeel.Location = new Point(3, 397);
            lblCbHeel.Margin = new Padding(3, 2, 3, 2);
            lblCbHeel.Size = new Size(269, 25);
            lblCbHeel.Text = "Plak arka çıkması (m)";
            lblCbHeel.TextAlign = ContentAlignment.MiddleLeft;
            lblCbHeel.Name = "lblCbHeel";

            txtCbHeel.Dock = DockStyle.Fill;
            txtCbHeel.Location = new Point(278, 398);
            txtCbHeel.Margin = new Padding(3, 3, 3, 2);
            txtCbHeel.Size = new Size(202, 23);
            txtCbHeel.Tag = "cbHeel";
            txtCbHeel.Text = "0,3";
            txtCbHeel.Name = "txtCbHeel";

            _chkTemelDonatisiz.AutoSize = true;
            _chkTemelDonatisiz.Text = "Temel DONATISIZ (düz beton) — çıkma ≤ kalınlık";
            _chkTemelDonatisiz.Location = new Point(3, 427);
            _chkTemelDonatisiz.Margin = new Padding(3, 4, 3, 2);
            _chkTemelDonatisiz.TextAlign = ContentAlignment.MiddleLeft;
            _chkTemelDonatisiz.Size = new Size(420, 19);
            _chkTemelDonatisiz.Name = "_chkTemelDonatisiz";

            _chkTasPasifAnkraj.AutoSize = true;
            _chkTasPasifAnkraj.Text = "Taş duvarda pasif ankraj / rock bolt";
            _chkTasPasifAnkraj.Location = new Point(3, 452);
            _chkTasPasifAnkraj.Margin = new Padding(3, 4, 3, 2);
            _chkTasPasifAnkraj.TextAlign = ContentAlignment.MiddleLeft;
            _chkTasPasifAnkraj.Size = new Size(420, 19);
            _chkTasPasifAnkraj.Name = "_chkTasPasifAnkraj";
            // ---- Betonarme kesit (RC) ----
            _rcGroup.Controls.Add(tlpBetonarme);
            _rcGroup.Location = new Point(0, 0);
            _rcGroup.Margin = new Padding(0, 0, 0, 8);
            _rcGroup.Padding = new Padding(8);
            _rcGroup.Size = new Size(500, 640);
            _rcGroup.Text = "BETONARME KESİT";
            _rcGroup.Name = "_rcGroup";
            tlpBetonarme.Controls.Add(lblTb, 0, 0);
            tlpBetonarme.Controls.Add(txtTb, 1, 0);
            tlpBetonarme.Controls.Add(lblToe, 0, 1);
            tlpBetonarme.Controls.Add(txtToe, 1, 1);
            tlpBetonarme.Controls.Add(lblHeel, 0, 2);
            tlpBetonarme.Controls.Add(txtHeel, 1, 2);
            tlpBetonarme.Controls.Add(lblStemT, 0, 3);
            tlpBetonarme.Controls.Add(txtStemT, 1, 3);
            tlpBetonarme.Controls.Add(lblC21, 0, 4);
            tlpBetonarme.Controls.Add(txtC21, 1, 4);
            tlpBetonarme.Controls.Add(lblC22, 0, 5);
            tlpBetonarme.Controls.Add(txtC22, 1, 5);
            tlpBetonarme.Controls.Add(lblStemB, 0, 6);
            tlpBetonarme.Controls.Add(txtStemB, 1, 6);
            tlpBetonarme.Controls.Add(flpPayandalar, 0, 7);
            tlpBetonarme.Controls.Add(lblFbProj, 0, 8);
            tlpBetonarme.Controls.Add(txtFbProj, 1, 8);
            tlpBetonarme.Controls.Add(lblFbTop, 0, 9);
            tlpBetonarme.Controls.Add(txtFbTop, 1, 9);
            tlpBetonarme.Controls.Add(lblFbWeb, 0, 10);
            tlpBetonarme.Controls.Add(txtFbWeb, 1, 10);
            tlpBetonarme.Controls.Add(lblFbSpc, 0, 11);
            tlpBetonarme.Controls.Add(txtFbSpc, 1, 11);
            tlpBetonarme.Controls.Add(lblRbProj, 0, 12);
            tlpBetonarme.Controls.Add(txtRbProj, 1, 12);
            tlpBetonarme.Controls.Add(lblRbTop, 0, 13);
            tlpBetonarme.Controls.Add(txtRbTop, 1, 13);
            tlpBetonarme.Controls.Add(lblRbWeb, 0, 14);
            tlpBetonarme.Controls.Add(txtRbWeb, 1, 14);
            tlpBetonarme.Controls.Add(lblRbSpc, 0, 15);
            tlpBetonarme.Controls.Add(txtRbSpc, 1, 15);
            tlpBetonarme.Controls.Add(_chkBaseKey, 0, 16);
            tlpBetonarme.Controls.Add(lblKeyW, 0, 17);
            tlpBetonarme.Controls.Add(txtKeyW, 1, 17);
            tlpBetonarme.Controls.Add(lblKeyD, 0, 18);
            tlpBetonarme.Controls.Add(txtKeyD, 1, 18);
            tlpBetonarme.Controls.Add(lblKeyX, 0, 19);
            tlpBetonarme.Controls.Add(txtKeyX, 1, 19);
            tlpBetonarme.Controls.Add(_chkRelief, 0, 20);
            tlpBetonarme.Controls.Add(lblRsDepth, 0, 21);
            tlpBetonarme.Controls.Add(txtRsDepth, 1, 21);
            tlpBetonarme.Controls.Add(lblRsLen, 0, 22);
            tlpBetonarme.Controls.Add(txtRsLen, 1, 22);
            tlpBetonarme.Controls.Add(lblRsThk, 0, 23);
            tlpBetonarme.Controls.Add(txtRsThk, 1, 23);
            tlpBetonarme.ColumnCount = 2;
            tlpBetonarme.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 57F));
            tlpBetonarme.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 43F));
            tlpBetonarme.SetColumnSpan(flpPayandalar, 2);
            tlpBetonarme.SetColumnSpan(_chkBaseKey, 2);
            tlpBetonarme.SetColumnSpan(_chkRelief, 2);
            tlpBetonarme.Dock = DockStyle.Fill;
            tlpBetonarme.Location = new Point(8, 24);
            tlpBetonarme.RowCount = 24;
            tlpBetonarme.Size = new Size(484, 669);
            tlpBetonarme.Tag = "olcu-tablosu";
            tlpBetonarme.Name = "tlpBetonarme";

            lblTb.Dock = DockStyle.Fill;
            lblTb.Location = new Point(3, 2);
            lblTb.Margin = new Padding(3, 2, 3, 2);
            lblTb.Size = new Size(269, 25);
            lblTb.Text = "Taban plak kalınlığı tb (m)";
            lblTb.TextAlign = ContentAlignment.MiddleLeft;
            lblTb.Name = "lblTb";

            txtTb.Dock = DockStyle.Fill;
            txtTb.Location = new Point(278, 3);
            txtTb.Margin = new Padding(3, 3, 3, 2);
            txtTb.Size = new Size(202, 23);
            txtTb.Tag = "tb";
            txtTb.Text = "0,5";
            txtTb.Name = "txtTb";

            lblToe.Dock = DockStyle.Fill;
            lblToe.Location = new Point(3, 30);
            lblToe.Margin = new Padding(3, 2, 3, 2);
            lblToe.Size = new Size(269, 25);
            lblToe.Text = "BURUN — ön ampatman a1 (m)";
            lblToe.TextAlign = ContentAlignment.MiddleLeft;
            lblToe.Name = "lblToe";

            txtToe.Dock = DockStyle.Fill;
            txtToe.Location = new Point(278, 31);
            txtToe.Margin = new Padding(3, 3, 3, 2);
            txtToe.Size = new Size(202, 23);
            txtToe.Tag = "toe";
            txtToe.Text = "0,8";
            txtToe.Name = "txtToe";

            lblHeel.Dock = DockStyle.Fill;
            lblHeel.Location = new Point(3, 58);
            lblHeel.Margin = new Padding(3, 2, 3, 2);
            lblHeel.Size = new Size(269, 25);
            lblHeel.Text = "TOPUK — arka ampatman a2 (m)";
            lblHeel.TextAlign = ContentAlignment.MiddleLeft;
            lblHeel.Name = "lblHeel";

            txtHeel.Dock = DockStyle.Fill;
            txtHeel.Location = new Point(278, 59);
            txtHeel.Margin = new Padding(3, 3, 3, 2);
            txtHeel.Size = new Size(202, 23);
            txtHeel.Tag = "heel";
            txtHeel.Text = "1,1";
            txtHeel.Name = "txtHeel";

            lblStemT.Dock = DockStyle.Fill;
            lblStemT.Location = new Point(3, 86);
            lblStemT.Margin = new Padding(3, 2, 3, 2);
            lblStemT.Size = new Size(269, 25);
            lblStemT.Text = "Gövde üst genişliği c1 (m, ≥0,20)";
            lblStemT.TextAlign = ContentAlignment.MiddleLeft;
            lblStemT.Name = "lblStemT";

            txtStemT.Dock = DockStyle.Fill;
            txtStemT.Location = new Point(278, 87);
            txtStemT.Margin = new Padding(3, 3, 3, 2);
            txtStemT.Size = new Size(202, 23);
            txtStemT.Tag = "stemT";
            txtStemT.Text = "0,3";
            txtStemT.Name = "txtStemT";

            lblC21.Dock = DockStyle.Fill;
            lblC21.Location = new Point(3, 114);
            lblC21.Margin = new Padding(3, 2, 3, 2);
            lblC21.Size = new Size(269, 25);
            lblC21.Text = "Gövde genişlemesi ÖNE c2-1 (m)";
            lblC21.TextAlign = ContentAlignment.MiddleLeft;
            lblC21.Name = "lblC21";

            txtC21.Dock = DockStyle.Fill;
            txtC21.Location = new Point(278, 115);
            txtC21.Margin = new Padding(3, 3, 3, 2);
            txtC21.Size = new Size(202, 23);
            txtC21.Tag = "c21";
            txtC21.Text = "0";
            txtC21.Name = "txtC21";

            lblC22.Dock = DockStyle.Fill;
            lblC22.Location = new Point(3, 142);
            lblC22.Margin = new Padding(3, 2, 3, 2);
            lblC22.Size = new Size(269, 25);
            lblC22.Text = "Gövde genişlemesi ARKAYA c2-2 (m)";
            lblC22.TextAlign = ContentAlignment.MiddleLeft;
            lblC22.Name = "lblC22";

            txtC22.Dock = DockStyle.Fill;
            txtC22.Location = new Point(278, 143);
            txtC22.Margin = new Padding(3, 3, 3, 2);
            txtC22.Size = new Size(202, 23);
            txtC22.Tag = "c22";
            txtC22.Text = "0,2";
            txtC22.Name = "txtC22";

            lblStemB.Dock = DockStyle.Fill;
            lblStemB.Location = new Point(3, 170);
            lblStemB.Margin = new Padding(3, 2, 3, 2);
            lblStemB.Size = new Size(269, 25);
            lblStemB.Text = "Gövde alt genişliği c2 (türetilir)";
            lblStemB.TextAlign = ContentAlignment.MiddleLeft;
            lblStemB.Name = "lblStemB";

            txtStemB.Dock = DockStyle.Fill;
            txtStemB.Location = new Point(278, 171);
            txtStemB.Margin = new Padding(3, 3, 3, 2);
            txtStemB.Size = new Size(202, 23);
            txtStemB.Tag = "stemB";
            txtStemB.Text = "0,5";
            txtStemB.Name = "txtStemB";

            flpPayandalar.Controls.Add(lblPayandalar);
            flpPayandalar.Controls.Add(_chkFrontButtress);
            flpPayandalar.Controls.Add(_chkRearButtress);
            flpPayandalar.AutoSize = true;
            flpPayandalar.WrapContents = false;
            flpPayandalar.Location = new Point(3, 200);
            flpPayandalar.Margin = new Padding(3, 4, 3, 2);
            flpPayandalar.Size = new Size(478, 25);
            flpPayandalar.Name = "flpPayandalar";

            lblPayandalar.AutoSize = true;
            lblPayandalar.Margin = new Padding(0, 4, 8, 0);
            lblPayandalar.Text = "Payandalar:";
            lblPayandalar.Name = "lblPayandalar";

            _chkFrontButtress.AutoSize = true;
            _chkFrontButtress.Text = "Ön payanda";
            _chkFrontButtress.Name = "_chkFrontButtress";
            _chkRearButtress.AutoSize = true;
            _chkRearButtress.Text = "Arka payanda";
            _chkRearButtress.Name = "_chkRearButtress";

            lblFbProj.Dock = DockStyle.Fill;
            lblFbProj.Location = new Point(3, 225);
            lblFbProj.Margin = new Padding(3, 2, 3, 2);
            lblFbProj.Size = new Size(269, 25);
            lblFbProj.Text = "Ön payanda çıkması (m)";
            lblFbProj.TextAlign = ContentAlignment.MiddleLeft;
            lblFbProj.Name = "lblFbProj";

            txtFbProj.Dock = DockStyle.Fill;
            txtFbProj.Location = new Point(278, 226);
            txtFbProj.Margin = new Padding(3, 3, 3, 2);
            txtFbProj.Size = new Size(202, 23);
            txtFbProj.Tag = "fbProj";
            txtFbProj.Text = "0,8";
            txtFbProj.Name = "txtFbProj";

            lblFbTop.Dock = DockStyle.Fill;
            lblFbTop.Location = new Point(3, 253);
            lblFbTop.Margin = new Padding(3, 2, 3, 2);
            lblFbTop.Size = new Size(269, 25);
            lblFbTop.Text = "Ön payanda üst derinliği (m, 0 = duvar üstü)";
            lblFbTop.TextAlign = ContentAlignment.MiddleLeft;
            lblFbTop.Name = "lblFbTop";

            txtFbTop.Dock = DockStyle.Fill;
            txtFbTop.Location = new Point(278, 254);
            txtFbTop.Margin = new Padding(3, 3, 3, 2);
            txtFbTop.Size = new Size(202, 23);
            txtFbTop.Tag = "fbTop";
            txtFbTop.Text = "1,2";
            txtFbTop.Name = "txtFbTop";

            lblFbWeb.Dock = DockStyle.Fill;
            lblFbWeb.Location = new Point(3, 281);
            lblFbWeb.Margin = new Padding(3, 2, 3, 2);
            lblFbWeb.Size = new Size(269, 25);
            lblFbWeb.Text = "Ön payanda et kalınlığı (m)";
            lblFbWeb.TextAlign = ContentAlignment.MiddleLeft;
            lblFbWeb.Name = "lblFbWeb";

            txtFbWeb.Dock = DockStyle.Fill;
            txtFbWeb.Location = new Point(278, 282);
            txtFbWeb.Margin = new Padding(3, 3, 3, 2);
            txtFbWeb.Size = new Size(202, 23);
            txtFbWeb.Tag = "fbWeb";
            txtFbWeb.Text = "0,3";
            txtFbWeb.Name = "txtFbWeb";

            lblFbSpc.Dock = DockStyle.Fill;
            lblFbSpc.Location = new Point(3, 309);
            lblFbSpc.Margin = new Padding(3, 2, 3, 2);
            lblFbSpc.Size = new Size(269, 25);
            lblFbSpc.Text = "Ön payanda aks aralığı (m)";
            lblFbSpc.TextAlign = ContentAlignment.MiddleLeft;
            lblFbSpc.Name = "lblFbSpc";

            txtFbSpc.Dock = DockStyle.Fill;
            txtFbSpc.Location = new Point(278, 310);
            txtFbSpc.Margin = new Padding(3, 3, 3, 2);
            txtFbSpc.Size = new Size(202, 23);
            txtFbSpc.Tag = "fbSpc";
            txtFbSpc.Text = "3";
            txtFbSpc.Name = "txtFbSpc";

            lblRbProj.Dock = DockStyle.Fill;
            lblRbProj.Location = new Point(3, 337);
            lblRbProj.Margin = new Padding(3, 2, 3, 2);
            lblRbProj.Size = new Size(269, 25);
            lblRbProj.Text = "Arka payanda çıkması (m)";
            lblRbProj.TextAlign = ContentAlignment.MiddleLeft;
            lblRbProj.Name = "lblRbProj";

            txtRbProj.Dock = DockStyle.Fill;
            txtRbProj.Location = new Point(278, 338);
            txtRbProj.Margin = new Padding(3, 3, 3, 2);
            txtRbProj.Size = new Size(202, 23);
            txtRbProj.Tag = "rbProj";
            txtRbProj.Text = "1,1";
            txtRbProj.Name = "txtRbProj";

            lblRbTop.Dock = DockStyle.Fill;
            lblRbTop.Location = new Point(3, 365);
            lblRbTop.Margin = new Padding(3, 2, 3, 2);
            lblRbTop.Size = new Size(269, 25);
            lblRbTop.Text = "Arka payanda üst derinliği (m, 0 = duvar üstü)";
            lblRbTop.TextAlign = ContentAlignment.MiddleLeft;
            lblRbTop.Name = "lblRbTop";

            txtRbTop.Dock = DockStyle.Fill;
            txtRbTop.Location = new Point(278, 366);
            txtRbTop.Margin = new Padding(3, 3, 3, 2);
            txtRbTop.Size = new Size(202, 23);
            txtRbTop.Tag = "rbTop";
            txtRbTop.Text = "1,2";
            txtRbTop.Name = "txtRbTop";

            lblRbWeb.Dock = DockStyle.Fill;
            lblRbWeb.Location = new Point(3, 393);
            lblRbWeb.Margin = new Padding(3, 2, 3, 2);
            lblRbWeb.Size = new Size(269, 25);
            lblRbWeb.Text = "Arka payanda et kalınlığı (m)";
            lblRbWeb.TextAlign = ContentAlignment.MiddleLeft;
            lblRbWeb.Name = "lblRbWeb";

            txtRbWeb.Dock = DockStyle.Fill;
            txtRbWeb.Location = new Point(278, 394);
            txtRbWeb.Margin = new Padding(3, 3, 3, 2);
            txtRbWeb.Size = new Size(202, 23);
            txtRbWeb.Tag = "rbWeb";
            txtRbWeb.Text = "0,3";
            txtRbWeb.Name = "txtRbWeb";

            lblRbSpc.Dock = DockStyle.Fill;
            lblRbSpc.Location = new Point(3, 421);
            lblRbSpc.Margin = new Padding(3, 2, 3, 2);
            lblRbSpc.Size = new Size(269, 25);
            lblRbSpc.Text = "Arka payanda aks aralığı (m)";
            lblRbSpc.TextAlign = ContentAlignment.MiddleLeft;
            lblRbSpc.Name = "lblRbSpc";

            txtRbSpc.Dock = DockStyle.Fill;
            txtRbSpc.Location = new Point(278, 422);
            txtRbSpc.Margin = new Padding(3, 3, 3, 2);
            txtRbSpc.Size = new Size(202, 23);
            txtRbSpc.Tag = "rbSpc";
            txtRbSpc.Text = "3";
            txtRbSpc.Name = "txtRbSpc";

            _chkBaseKey.AutoSize = true;
            _chkBaseKey.Text = "Anahtar (diş) var — kayma düzlemini aşağı indirir";
            _chkBaseKey.Location = new Point(3, 451);
            _chkBaseKey.Margin = new Padding(3, 4, 3, 2);
            _chkBaseKey.TextAlign = ContentAlignment.MiddleLeft;
            _chkBaseKey.Size = new Size(420, 19);
            _chkBaseKey.Name = "_chkBaseKey";

            lblKeyW.Dock = DockStyle.Fill;
            lblKeyW.Location = new Point(3, 476);
            lblKeyW.Margin = new Padding(3, 2, 3, 2);
            lblKeyW.Size = new Size(269, 25);
            lblKeyW.Text = "Kilit genişliği (m)";
            lblKeyW.TextAlign = ContentAlignment.MiddleLeft;
            lblKeyW.Name = "lblKeyW";

            txtKeyW.Dock = DockStyle.Fill;
            txtKeyW.Location = new Point(278, 477);
            txtKeyW.Margin = new Padding(3, 3, 3, 2);
            txtKeyW.Size = new Size(202, 23);
            txtKeyW.Tag = "keyW";
            txtKeyW.Text = "0,35";
            txtKeyW.Name = "txtKeyW";

            lblKeyD.Dock = DockStyle.Fill;
            lblKeyD.Location = new Point(3, 504);
            lblKeyD.Margin = new Padding(3, 2, 3, 2);
            lblKeyD.Size = new Size(269, 25);
            lblKeyD.Text = "Kilit derinliği (m)";
            lblKeyD.TextAlign = ContentAlignment.MiddleLeft;
            lblKeyD.Name = "lblKeyD";

            txtKeyD.Dock = DockStyle.Fill;
            txtKeyD.Location = new Point(278, 505);
            txtKeyD.Margin = new Padding(3, 3, 3, 2);
            txtKeyD.Size = new Size(202, 23);
            txtKeyD.Tag = "keyD";
            txtKeyD.Text = "0,35";
            txtKeyD.Name = "txtKeyD";

            lblKeyX.Dock = DockStyle.Fill;
            lblKeyX.Location = new Point(3, 532);
            lblKeyX.Margin = new Padding(3, 2, 3, 2);
            lblKeyX.Size = new Size(269, 25);
            lblKeyX.Text = "Kilit konumu — burundan (m, 0 = gövde altı)";
            lblKeyX.TextAlign = ContentAlignment.MiddleLeft;
            lblKeyX.Name = "lblKeyX";

            txtKeyX.Dock = DockStyle.Fill;
            txtKeyX.Location = new Point(278, 533);
            txtKeyX.Margin = new Padding(3, 3, 3, 2);
            txtKeyX.Size = new Size(202, 23);
            txtKeyX.Tag = "keyX";
            txtKeyX.Text = "0";
            txtKeyX.Name = "txtKeyX";

            _chkRelief.AutoSize = true;
            _chkRelief.Text = "Yük azaltma döşemesi (arka payandayla birlikte olmaz)";
            _chkRelief.Location = new Point(3, 562);
            _chkRelief.Margin = new Padding(3, 4, 3, 2);
            _chkRelief.TextAlign = ContentAlignment.MiddleLeft;
            _chkRelief.Size = new Size(420, 19);
            _chkRelief.Name = "_chkRelief";

            lblRsDepth.Dock = DockStyle.Fill;
            lblRsDepth.Location = new Point(3, 587);
            lblRsDepth.Margin = new Padding(3, 2, 3, 2);
            lblRsDepth.Size = new Size(269, 25);
            lblRsDepth.Text = "Döşeme — duvar üstünden mesafe (m)";
            lblRsDepth.TextAlign = ContentAlignment.MiddleLeft;
            lblRsDepth.Name = "lblRsDepth";

            txtRsDepth.Dock = DockStyle.Fill;
            txtRsDepth.Location = new Point(278, 588);
            txtRsDepth.Margin = new Padding(3, 3, 3, 2);
            txtRsDepth.Size = new Size(202, 23);
            txtRsDepth.Tag = "rsDepth";
            txtRsDepth.Text = "1,5";
            txtRsDepth.Name = "txtRsDepth";

            lblRsLen.Dock = DockStyle.Fill;
            lblRsLen.Location = new Point(3, 615);
            lblRsLen.Margin = new Padding(3, 2, 3, 2);
            lblRsLen.Size = new Size(269, 25);
            lblRsLen.Text = "Döşeme uzunluğu Lp (m)";
            lblRsLen.TextAlign = ContentAlignment.MiddleLeft;
            lblRsLen.Name = "lblRsLen";

            txtRsLen.Dock = DockStyle.Fill;
            txtRsLen.Location = new Point(278, 616);
            txtRsLen.Margin = new Padding(3, 3, 3, 2);
            txtRsLen.Size = new Size(202, 23);
            txtRsLen.Tag = "rsLen";
            txtRsLen.Text = "2,5";
            txtRsLen.Name = "txtRsLen";

            lblRsThk.Dock = DockStyle.Fill;
            lblRsThk.Location = new Point(3, 643);
            lblRsThk.Margin = new Padding(3, 2, 3, 2);
            lblRsThk.Size = new Size(269, 25);
            lblRsThk.Text = "Döşeme kalınlığı (m)";
            lblRsThk.TextAlign = ContentAlignment.MiddleLeft;
            lblRsThk.Name = "lblRsThk";

            txtRsThk.Dock = DockStyle.Fill;
            txtRsThk.Location = new Point(278, 644);
            txtRsThk.Margin = new Padding(3, 3, 3, 2);
            txtRsThk.Size = new Size(202, 23);
            txtRsThk.Tag = "rsThk";
            txtRsThk.Text = "0,3";
            txtRsThk.Name = "txtRsThk";
            // ---- Gabion kutu düzeni ----
            _gabionGroup.Controls.Add(gabionLayout);
            _gabionGroup.Location = new Point(0, 0);
            _gabionGroup.Margin = new Padding(0, 0, 0, 8);
            _gabionGroup.Padding = new Padding(8);
            _gabionGroup.Size = new Size(500, 560);
            _gabionGroup.Text = "GABION KUTU DÜZENİ";
            _gabionGroup.Name = "_gabionGroup";
            gabionLayout.Controls.Add(tlpGabionUst, 0, 0);
            gabionLayout.Controls.Add(gabionBottom, 0, 1);
            gabionLayout.ColumnCount = 1;
            gabionLayout.Dock = DockStyle.Fill;
            gabionLayout.Location = new Point(8, 24);
            gabionLayout.RowCount = 2;
            gabionLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            gabionLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            gabionLayout.Size = new Size(484, 528);
            gabionLayout.Name = "gabionLayout";
            tlpGabionUst.Controls.Add(lblCmbGabionProfile, 0, 0);
            tlpGabionUst.Controls.Add(_cmbGabionProfile, 1, 0);
            tlpGabionUst.Controls.Add(lblGabW, 0, 1);
            tlpGabionUst.Controls.Add(txtGabW, 1, 1);
            tlpGabionUst.Controls.Add(lblGabH, 0, 2);
            tlpGabionUst.Controls.Add(txtGabH, 1, 2);
            tlpGabionUst.Controls.Add(lblGabL, 0, 3);
            tlpGabionUst.Controls.Add(txtGabL, 1, 3);
            tlpGabionUst.Controls.Add(lblGabTan, 0, 4);
            tlpGabionUst.Controls.Add(txtGabTan, 1, 4);
            tlpGabionUst.Controls.Add(lblGabC, 0, 5);
            tlpGabionUst.Controls.Add(txtGabC, 1, 5);
            tlpGabionUst.ColumnCount = 2;
            tlpGabionUst.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 57F));
            tlpGabionUst.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 43F));
            tlpGabionUst.Dock = DockStyle.Fill;
            tlpGabionUst.Location = new Point(8, 24);
            tlpGabionUst.RowCount = 6;
            tlpGabionUst.Size = new Size(478, 169);
            tlpGabionUst.Tag = "olcu-tablosu";
            tlpGabionUst.Name = "tlpGabionUst";

            lblCmbGabionProfile.Dock = DockStyle.Fill;
            lblCmbGabionProfile.Location = new Point(3, 2);
            lblCmbGabionProfile.Margin = new Padding(3, 2, 3, 2);
            lblCmbGabionProfile.Size = new Size(266, 25);
            lblCmbGabionProfile.Text = "Gabion dizilim tipi";
            lblCmbGabionProfile.TextAlign = ContentAlignment.MiddleLeft;
            lblCmbGabionProfile.Name = "lblCmbGabionProfile";

            _cmbGabionProfile.Dock = DockStyle.Fill;
            _cmbGabionProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            _cmbGabionProfile.Items.AddRange(new object[] { "Arkaya dayalı (ön yüz basamaklı)", "Öne dayalı (arka yüz basamaklı)", "Elle / sıra bazlı" });
            _cmbGabionProfile.Location = new Point(275, 3);
            _cmbGabionProfile.Margin = new Padding(3, 3, 3, 2);
            _cmbGabionProfile.Size = new Size(199, 23);
            _cmbGabionProfile.Name = "_cmbGabionProfile";

            lblGabW.Dock = DockStyle.Fill;
            lblGabW.Location = new Point(3, 31);
            lblGabW.Margin = new Padding(3, 2, 3, 2);
            lblGabW.Size = new Size(266, 25);
            lblGabW.Text = "Varsayılan kutu genişliği (m)";
            lblGabW.TextAlign = ContentAlignment.MiddleLeft;
            lblGabW.Name = "lblGabW";

            txtGabW.Dock = DockStyle.Fill;
            txtGabW.Location = new Point(275, 32);
            txtGabW.Margin = new Padding(3, 3, 3, 2);
            txtGabW.Size = new Size(199, 23);
            txtGabW.Tag = "gabW";
            txtGabW.Text = "1";
            txtGabW.Name = "txtGabW";

            lblGabH.Dock = DockStyle.Fill;
            lblGabH.Location = new Point(3, 59);
            lblGabH.Margin = new Padding(3, 2, 3, 2);
            lblGabH.Size = new Size(266, 25);
            lblGabH.Text = "Varsayılan kutu yüksekliği (m)";
            lblGabH.TextAlign = ContentAlignment.MiddleLeft;
            lblGabH.Name = "lblGabH";

            txtGabH.Dock = DockStyle.Fill;
            txtGabH.Location = new Point(275, 60);
            txtGabH.Margin = new Padding(3, 3, 3, 2);
            txtGabH.Size = new Size(199, 23);
            txtGabH.Tag = "gabH";
            txtGabH.Text = "0,5";
            txtGabH.Name = "txtGabH";

            lblGabL.Dock = DockStyle.Fill;
            lblGabL.Location = new Point(3, 87);
            lblGabL.Margin = new Padding(3, 2, 3, 2);
            lblGabL.Size = new Size(266, 25);
            lblGabL.Text = "Varsayılan kutu uzunluğu (m)";
    }
}
