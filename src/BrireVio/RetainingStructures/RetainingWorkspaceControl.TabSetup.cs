using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    private void DuvarSekmesiKur()
    {
        PayandaBaglantiSatirlariniKur();
        MseIpuculariKur();
        // These inputs must accept a minus sign, so the negative-key filter is detached from them
        // here. Removing a handler that was never attached does nothing. "kotDeger" is read with
        // the indexer and throws if it is not registered, while the kuyu keys are skipped when
        // absent.
        _inputs["kotDeger"].KeyPress -= BlockNegativeKeyPress;
        foreach (var ad in new[] { "kuyuN", "kuyuE", "kuyuMo" })
            if (_inputs.TryGetValue(ad, out var t)) t.KeyPress -= BlockNegativeKeyPress;
        _tip.SetToolTip(_chkTemelDonatisiz, OrtakDil.Metin("İşaretliyse temel DONATISIZ (düz beton) kabul edilir: betonarme tasarım yapılmaz,\nön ve arka çıkma temel kalınlığını AŞAMAZ (45° yük yayılması: çıkma ≤ t).\nİşaretsizse temel betonarmedir: burun ve topuk konsol olarak eğilme ve kesmede tahkik edilir."));
        Ipucu("duvarL", "Duvarın eksen boyunca toplam uzunluğu [m]. Toplam metraj (yatay donatı bindirmeleri dahil) ve toplam maliyet bununla hesaplanır; 0 ise yalnız 1 m şerit metrajı verilir.");
        _tip.SetToolTip(_chkConcreteBase, OrtakDil.Metin("Taş gövde betonarme taban plağının ÜSTÜNE oturur.\nAğırlık kompozit (taş γ + beton γ), taban sürtünmesi BETON-ZEMİN arayüzüdür,\nB ve basınç kolonu plak ALTINA iner. Plak yatay olduğu için KGM 1:5 eğik taban\nkendiliğinden düzleşir. Derz taraması yalnız taş gövdede koşar."));
        Ipucu("tasTaban", "Taş duvar (Özel / Basamaklı) taban eğimi η [°], 0–15. Taban arkaya (topuk tarafına) doğru alçalır — yalnız ELVERİŞLİ yön.\n0 = düz taban (varsayılan). Beton temel plağı varken kullanılmaz (plak yataydır). Daha dik taban için kademeli taban önerilir.\nYükler taban eksenine ayrılır (N/T), taşıma ve kayma tahkiki bu eğimle yapılır.");
        Ipucu("cbThk", "Betonarme taban plağının kalınlığı [m]. BETONARME penceresinde konsol olarak tasarlanır.");
        Ipucu("cbToe", "Plağın taş gövdenin ÖNÜNDEN (pasif taraf) taşan uzunluğu [m]. B'yi büyütür, eksantrisiteyi düşürür.");
        Ipucu("cbHeel", "Plağın taş gövdenin ARKASINDAN (aktif taraf) taşan uzunluğu [m].");
        Ipucu("toe", "a1 — BURUN (ön ampatman): tabanın PASİF taraftaki çıkması.\nToplam taban B = a1 + c2 + a2 kendiliğinden hesaplanır.\nSIFIR GİRİLEBİLİR: duvar mülk sınırına dayandığında burun yapılamaz,\ntaban yalnız topuktan oluşur. Bu yaygın ve geçerli bir çözümdür.");
        Ipucu("heel", "a2 — TOPUK (arka ampatman): tabanın AKTİF taraftaki çıkması.\nÜstündeki zemin ağırlığı düşey yüke ve devrilme direncine katılır.\nB = a1 + c2 + a2.");
        Ipucu("stemT", "c1 — gövdenin EN ÜST genişliği. Alt sınır 0,20 m: daha dar gövdeye izin verilmez.");
        Ipucu("c21", "c2-1 — gövde alt genişlemesinin ÖNE verilen payı [m].\nÖn yüz yukarı doğru bu kadar DARALIR (duvar dönmez; önü incelerek çıkar).\nÖrnek: c1=0,25 ve fark 0,25 ise c2-1=0,05 / c2-2=0,20 gibi dağıtılır.");
        Ipucu("c22", "c2-2 — gövde alt genişlemesinin ARKAYA verilen payı [m].\nArka yüz tabana doğru bu kadar genişler. c2 = c1 + c2-1 + c2-2.");
        Ipucu("stemB", "c2 = c1 + c2-1 + c2-2 — TÜRETİLİR, elle girilmez.\nTaban genişliği de türetilir: B = a1 + c2 + a2.");
        Ipucu("rsDepth", "Yük azaltma döşemesinin duvar üstünden düşey mesafesi.\nDöşeme gövdenin ARKA yüzüne mesnetlenir.\nPALYE MODELİ: döşemenin ALTINDA yanal basınç, yüzey döşeme kotundaymış gibi\nSIFIRDAN büyür (döşeme üstündeki zemini ve sürşarjı döşeme taşır).");
        Ipucu("rsLen", "Lp — döşemenin gövde arkasından dolgu içine uzunluğu [m].");
        Ipucu("rsThk", "Döşeme kalınlığı [m].");
        _tip.SetToolTip(_chkRelief, OrtakDil.Metin("Yük azaltma döşemesi arka payanda ile birlikte KULLANILAMAZ; işaretlenince arka payanda kapanır.\nBasınç azaltma ANALİZE işlenir (palye modeli); döşemenin kendi konsol tasarımı BETONARME penceresindedir.\nŞART: Lp ≥ topuk + (Hp − d)·tan(45° − φ/2). Ucu aktif kamanın dışına çıkmayan döşeme\naltındaki kütleyi üstündekinden AYIRAMAZ; bu durumda azaltma HİÇ SAYILMAZ (kısmi azaltma uydurulmaz).\nDöşeme yine çizilir ve betonarme tasarımı yapılır."));
        ConfigureGabionGrid();
        ConfigureKuyuGrid();
        ConfigureAnkrajGrid();
        // These heights are minimums applied after the grids and connection rows are built. A
        // measured table that needs more room wins.
        GrupYuksekligi(systemGroup, 132);
        GrupYuksekligi(commonGroup, 236);
        GrupYuksekligi(_stoneGroup, 372);
        GrupYuksekligi(_rcGroup, 640);
        GrupYuksekligi(_gabionGroup, 560);
        GrupYuksekligi(_kuyuGroup, 430);
        GrupYuksekligi(_ankrajGroup, 440);
        GrupYuksekligi(_mseGroup, 500);
    }

    // Payanda uç bağlantı bölgesi tasarım seçeneği.
    private void PayandaBaglantiSatirlariniKur()
    {
        CheckBox Kutu(string ad, string metin) => new CheckBox
        {
            Name = ad,
            AutoSize = true,
            Text = OrtakDil.Metin(metin),
            Margin = new Padding(3, 4, 3, 2),
            TextAlign = ContentAlignment.MiddleLeft
        };
        // Existing rows are shifted before the new controls are added; otherwise the new controls
        // would be moved as well. Rows 16 and up move first, by 6, and rows 12–15 move by 3. Old
        // row 12 lands on 15, old row 15 on 18 and old row 16 on 22, which leaves rows 12–14 and
        // 19–21 empty for the two new blocks.
        var t = tlpBetonarme;
        t.SuspendLayout();
        // Mevcut satırlar kaydırılır: satır≥16 → +6, satır≥12 → +3.
        foreach (var eleman in t.Controls.Cast<Control>().ToList())
        {
            var satir = t.GetRow(eleman);
            if (satir >= 16) t.SetRow(eleman, satir + 6);
            else if (satir >= 12) t.SetRow(eleman, satir + 3);
        }
        // Row styles are padded to the new row count only when the table already has styles. A
        // table with no styles keeps none.
        t.RowCount += 6;
        while (t.RowStyles.Count > 0 && t.RowStyles.Count < t.RowCount) t.RowStyles.Add(new RowStyle());

        // Value rows are built by the shared parameter-table builder, which also registers each box.
        var satirKurucu = new ParameterTableBuilder { t = t, owner = this };
        void BetonarmeSatiriEkle(int satir, string anahtar, string etiket, double deger) => satirKurucu.AddRow(satir, anahtar, etiket, deger);
        void PayandaBaglantisiniUygula() => satirKurucu.OnBaglantiBolgesiChanged(this, EventArgs.Empty);
        _chkFbBaglanti = Kutu("_chkFbBaglanti", "Ön payanda uç bağlantı bölgesi (basamak + tab)");
        // The checkbox takes the first freed row and spans both columns. Its two value rows follow
        // directly below it, at 13–14 here and 20–21 for the rear counterfort.
        t.Controls.Add(_chkFbBaglanti, 0, 12);
        t.SetColumnSpan(_chkFbBaglanti, 2);
        BetonarmeSatiriEkle(13, "fbBas", "Ön payanda tepe basamağı genişliği (m)", 0.30);
        BetonarmeSatiriEkle(14, "fbTab", "Ön payanda uç tabı yüksekliği (m)", 0.30);

        _chkRbBaglanti = Kutu("_chkRbBaglanti", "Arka payanda uç bağlantı bölgesi (basamak + tab)");
        t.Controls.Add(_chkRbBaglanti, 0, 19);
        t.SetColumnSpan(_chkRbBaglanti, 2);
        BetonarmeSatiriEkle(20, "rbBas", "Arka payanda tepe basamağı genişliği (m)", 0.30);
        BetonarmeSatiriEkle(21, "rbTab", "Arka payanda uç tabı yüksekliği (m)", 0.30);
        // Layout stays suspended until every row has moved and every control is added, and is then
        // applied once.
        t.ResumeLayout(false);
        t.PerformLayout();

        _tip.SetToolTip(_chkFbBaglanti, OrtakDil.Metin("Payandanın gövde tepesindeki ucunda kısa YATAY BASAMAK (genişlik), plak üstündeki çıkma ucunda DÜŞEY TAB (yükseklik).\nİnce uç yerine kalınlaştırılmış bağlantı: gerilmeyi yayar, donatıya ankraj boyu sağlar, dökümü kolaylaştırır.\nAğırlık, betonarme, demir listesi, metraj, kesit/3B ve paftalar bu geometriyle üretilir. Varsayılan kapalı."));
        _tip.SetToolTip(_chkRbBaglanti, OrtakDil.Metin("Payandanın gövde tepesindeki ucunda kısa YATAY BASAMAK (genişlik), plak üstündeki çıkma ucunda DÜŞEY TAB (yükseklik).\nİnce uç yerine kalınlaştırılmış bağlantı: gerilmeyi yayar, donatıya ankraj boyu sağlar, dökümü kolaylaştırır.\nAğırlık, betonarme, demir listesi, metraj, kesit/3B ve paftalar bu geometriyle üretilir. Varsayılan kapalı."));
        foreach (var ad in new[] { "fbBas", "rbBas" })
            Ipucu(ad, "Basamak: payanda tepesinde gövde yüzünden çıkma yönünde yatay genişlik [m]. Tepe çıkmasından 5 cm az olacak şekilde kırpılır.");
        foreach (var ad in new[] { "fbTab", "rbTab" })
            Ipucu(ad, "Tab: payandanın plak üstündeki çıkma ucunda düşey yükseklik [m]. Payanda yüksekliğinden 5 cm az olacak şekilde kırpılır.");

        // One handler serves both checkboxes, so toggling either one reapplies the connection
        // settings for both.
        EventHandler onay = (_, _) => PayandaBaglantisiniUygula();
        _chkFbBaglanti.CheckedChanged += onay;
        _chkRbBaglanti.CheckedChanged += onay;
    }

    private void GrupYuksekligi(GroupBox group, int height)
    {
        // The given height is only a floor. A measured table that needs more room makes the group
        // taller and is never clipped.
        group.Height = Math.Max(height, IcerikYuksekligi(group));
    }

    private static int IcerikYuksekligi(Control group)
    {
        foreach (Control eleman in group.Controls)
        {
            // Only a TableLayoutPanel tagged "olcu-tablosu" is measured, and the first one with a
            // positive preferred height wins. When none qualifies the result is 0, so the fixed
            // height is used.
            if (eleman is TableLayoutPanel tablo && eleman.Tag as string == "olcu-tablosu")
            {
                int yukseklik = tablo.PreferredSize.Height;
                // The extra 34 px is added on top of the table's own preferred height.
                if (yukseklik > 0) return yukseklik + 34;
            }
        }
        return 0;
    }

    private void GenisligiEsitle()
    {
        // Changing group widths can trigger a relayout that calls back in here. The flag stops
        // that re-entry, and finally clears it even if a resize throws.
        if (_wallFlow == null || _genislikAyarlaniyor) return;
        _genislikAyarlaniyor = true;
        try
        {
            // Space is left for the vertical scrollbar when it is shown (22 px, otherwise 6 px),
            // with a floor of 220 px. For example, a client width of 500 with a scrollbar gives
            // groups 478 px.
            int genislik = Math.Max(220, _wallFlow.ClientSize.Width
                                         - (_wallFlow.VerticalScroll.Visible ? 22 : 6));
            foreach (Control grup in _wallFlow.Controls)
                if (grup.Width != genislik) grup.Width = genislik;
        }
        finally { _genislikAyarlaniyor = false; }
    }

    private static Panel PanelWith(Control child)
    {
        var panel = new Panel { Dock = DockStyle.Fill };
        child.Location = new Point(3, 5);
        panel.Controls.Add(child);
        return panel;
    }

    private void AnalizSekmesiKur()
    {
        // Both concrete boxes receive the same class list, so a class chosen for either one is
        // always present in the other's items.
        foreach (var sinif in RetainingMalzeme.BetonSiniflari) { _cmbBeton.Items.Add(sinif); _cmbHatilBeton.Items.Add(sinif); }
        foreach (var sinif in RetainingMalzeme.DonatiSiniflari) _cmbDonati.Items.Add(sinif);
        _cmbBeton.SelectedIndexChanged += (_, _) => MalzemeSinifiDegisti();
        _cmbDonati.SelectedIndexChanged += (_, _) => MalzemeSinifiDegisti();
        _cmbHatilBeton.SelectedIndexChanged += (_, _) => HatilBetonuDegisti();
    }

    private void HatilKutusunuYaz()
    {
        if (_wall == null) return;
        var etkin = RetainingMalzeme.HatilBetonuEtkin(_data.Settings, _wall);
        // The previous _loading value is restored rather than set to false. This keeps the flag
        // set when this call runs inside a larger load, and the selection change below is raised
        // while _loading is true.
        var ustu = _loading;
        _loading = true;
        try
        {
            // An effective class that is null or not in the list clears the selection instead of
            // selecting a value the box does not hold.
            _cmbHatilBeton.SelectedItem = etkin != null && RetainingMalzeme.BetonSiniflari.Contains(etkin) ? etkin : null;
        }
        finally { _loading = ustu; }
    }

    private void MalzemeOzetiYaz()
    {
        if (_wall == null) return;
        _lblMalzeme.Text = RetainingMalzeme.Ozet(_data.Settings.MalzemeIle(_wall));
    }

    private void GirdileriKaydet()
    {
        // These keys are the same ones DuvarSekmesiKur looks up in _inputs and passes to Ipucu.
        // Renaming a key here means renaming it there too.
        GirdiKaydet("H", lblH, txtH, 4); GirdiKaydet("B", lblB, txtB, 2.4);
        GirdiKaydet("Df", lblDf, txtDf, 0.5); GirdiKaydet("retSurf", lblRetSurf, txtRetSurf, 0);
        GirdiKaydet("duvarL", lblDuvarL, txtDuvarL, 0); GirdiKaydet("kotDeger", lblKotDeger, txtKotDeger, 0);
        GirdiKaydet("T", lblT, txtT, 0.6); GirdiKaydet("kgmRenvefen", lblKgmRenvefen, txtKgmRenvefen, 2);
        GirdiKaydet("stoneF", lblStoneF, txtStoneF, 21.8); GirdiKaydet("stoneR", lblStoneR, txtStoneR, 3.4);
        GirdiKaydet("tasTaban", lblTasTaban, txtTasTaban, 0);
        GirdiKaydet("basH", lblBasH, txtBasH, 0.5);
        GirdiKaydet("basB", lblBasB, txtBasB, 0.25);
        GirdiKaydet("cbThk", lblCbThk, txtCbThk, 0.50); GirdiKaydet("cbToe", lblCbToe, txtCbToe, 0.30); GirdiKaydet("cbHeel", lblCbHeel, txtCbHeel, 0.30);
        GirdiKaydet("tb", lblTb, txtTb, 0.50);
        // The defaults are mutually consistent. With toe 0.80, c2 0.50 and heel 1.10, B = a1 + c2
        // + a2 = 2.40, which matches the default for "B".
        GirdiKaydet("toe", lblToe, txtToe, 0.80); GirdiKaydet("heel", lblHeel, txtHeel, 1.10);
        GirdiKaydet("stemT", lblStemT, txtStemT, 0.30);
        // With stemT 0.30, c21 0 and c22 0.20, c2 = 0.30 + 0 + 0.20 = 0.50, which matches the
        // stemB default.
        GirdiKaydet("c21", lblC21, txtC21, 0); GirdiKaydet("c22", lblC22, txtC22, 0.20);
        GirdiKaydet("stemB", lblStemB, txtStemB, 0.50);
        GirdiKaydet("fbProj", lblFbProj, txtFbProj, 0.80); GirdiKaydet("fbTop", lblFbTop, txtFbTop, 1.20);
        GirdiKaydet("fbWeb", lblFbWeb, txtFbWeb, 0.30); GirdiKaydet("fbSpc", lblFbSpc, txtFbSpc, 3.0);
        GirdiKaydet("rbProj", lblRbProj, txtRbProj, 1.10); GirdiKaydet("rbTop", lblRbTop, txtRbTop, 1.20);
        GirdiKaydet("rbWeb", lblRbWeb, txtRbWeb, 0.30); GirdiKaydet("rbSpc", lblRbSpc, txtRbSpc, 3.0);
        GirdiKaydet("keyW", lblKeyW, txtKeyW, 0.35); GirdiKaydet("keyD", lblKeyD, txtKeyD, 0.35); GirdiKaydet("keyX", lblKeyX, txtKeyX, 0.00);
        GirdiKaydet("rsDepth", lblRsDepth, txtRsDepth, 1.5); GirdiKaydet("rsLen", lblRsLen, txtRsLen, 2.5); GirdiKaydet("rsThk", lblRsThk, txtRsThk, 0.3);
        GirdiKaydet("gabW", lblGabW, txtGabW, 1.0); GirdiKaydet("gabH", lblGabH, txtGabH, 0.5); GirdiKaydet("gabL", lblGabL, txtGabL, 1.0);
        GirdiKaydet("gabTan", lblGabTan, txtGabTan, 0.55); GirdiKaydet("gabC", lblGabC, txtGabC, 0);
        GirdiKaydet("kuyuBt", lblKuyuBt, txtKuyuBt, 1.7); GirdiKaydet("kuyuHt", lblKuyuHt, txtKuyuHt, 1.9);
        GirdiKaydet("kuyuN", lblKuyuN, txtKuyuN, 0); GirdiKaydet("kuyuE", lblKuyuE, txtKuyuE, 0);
        GirdiKaydet("kuyuHy", lblKuyuHy, txtKuyuHy, 0); GirdiKaydet("kuyuMo", lblKuyuMo, txtKuyuMo, 0);
        GirdiKaydet("mseL", lblMseL, txtMseL, 3.0); GirdiKaydet("mseSv", lblMseSv, txtMseSv, 0.75);
        GirdiKaydet("mseSh", lblMseSh, txtMseSh, 0.75); GirdiKaydet("mseBatter", lblMseBatter, txtMseBatter, 0);
        GirdiKaydet("mseFt", lblMseFt, txtMseFt, 0.14); GirdiKaydet("mseFh", lblMseFh, txtMseFh, 1.5);
        GirdiKaydet("mseB", lblMseB, txtMseB, 50); GirdiKaydet("mseT", lblMseT, txtMseT, 4);
        GirdiKaydet("mseKor", lblMseKor, txtMseKor, 1.5); GirdiKaydet("mseFy", lblMseFy, txtMseFy, 235); GirdiKaydet("mseCu", lblMseCu, txtMseCu, 4);
        GirdiKaydet("mseTult", lblMseTult, txtMseTult, 5.0); GirdiKaydet("mseRFid", lblMseRFid, txtMseRFid, 1.1); GirdiKaydet("mseRFcr", lblMseRFcr, txtMseRFcr, 2.5); GirdiKaydet("mseRFd", lblMseRFd, txtMseRFd, 1.1);
        GirdiKaydet("mseHasirT", lblMseHasirT, txtMseHasirT, 8.0); GirdiKaydet("mseHasirSt", lblMseHasirSt, txtMseHasirSt, 150);
        GirdiKaydet("mseGeoAlfa", lblMseGeoAlfa, txtMseGeoAlfa, 0.80); GirdiKaydet("mseGeoFs", lblMseGeoFs, txtMseGeoFs, 0.67);
        GirdiKaydet("mseBag", lblMseBag, txtMseBag, 0);
        GirdiKaydet("msePga", lblMsePga, txtMsePga, 0); GirdiKaydet("mseS1", lblMseS1, txtMseS1, 0);
        GirdiKaydet("mseFpga", lblMseFpga, txtMseFpga, 1.0); GirdiKaydet("mseFv", lblMseFv, txtMseFv, 1.0);
        GirdiKaydet("mseBoyTel", lblMseBoyTel, txtMseBoyTel, 0);
        GirdiKaydet("mseCRcr", lblMseCRcr, txtMseCRcr, 0);
        GirdiKaydet("mseRFdYuz", lblMseRFdYuz, txtMseRFdYuz, 0);
        GirdiKaydet("beta", lblBeta, txtBeta, 0);
        GirdiKaydet("gL1", lblGL1, txtGL1, 3);
        GirdiKaydet("gRise", lblGRise, txtGRise, 1.5);
        GirdiKaydet("depth3D", lblDepth3D, txtDepth3D, 10);
        MetinGirdisiKaydet("anoBoylari", txtAnoBoylari, string.Empty);
        MetinGirdisiKaydet("bfName", txtBfName, "Seçilmiş Dolgu");
        GirdiKaydet("bfGamma", lblBfGamma, txtBfGamma, 1.90); GirdiKaydet("bfGammaSat", lblBfGammaSat, txtBfGammaSat, 2.05);
        GirdiKaydet("bfPhi", lblBfPhi, txtBfPhi, 34); GirdiKaydet("bfC", lblBfC, txtBfC, 0);
        GirdiKaydet("bfSlope", lblBfSlope, txtBfSlope, 60); GirdiKaydet("bfWidth", lblBfWidth, txtBfWidth, 0.60);
        GirdiKaydet("waterR", lblWaterR, txtWaterR, 2.0); GirdiKaydet("waterP", lblWaterP, txtWaterP, 0.50);
        GirdiKaydet("pasCm", lblPasCm, txtPasCm, 5);
        GirdiKaydet("derzTan", lblDerzTan, txtDerzTan, 0.6); GirdiKaydet("derzC", lblDerzC, txtDerzC, 2);
        GirdiKaydet("hatilAralik", lblHatilAralik, txtHatilAralik, 2); GirdiKaydet("hatilH", lblHatilH, txtHatilH, 0.25);
        GirdiKaydet("SDS", lblSDS, txtSDS, 1);
    }
}
