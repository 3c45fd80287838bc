/*
 * A modal dialog lets the user pick a source module, one of its items and a set of data groups,
 * then returns the choice as a GarnerexKaynakSecimi plus an analysis flag. Each combo box and the
 * checked list are filled in the same order as moduller, Ogeler and Gruplar, and every lookup maps
 * a selected position straight back to the list entry at that position. The yukleniyor flag
 * silences the selection handlers while lists are being refilled. ModulYukle rebuilds the item and
 * group lists and then calls OgeYukle, which refreshes the texts and the two checkboxes for the
 * chosen item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Kopru;

namespace QuadeLin.Garnerex.Ui;

/// <summary>
/// Kullanıcının Yaş'a gönderilecek proje/model seçtiği sade geçiş penceresi.
/// </summary>
public sealed partial class VeriAktarPenceresi : Form
{
    /// <summary>
    /// Holds the caller's list itself; the entry at position i backs kaynakSecici item i.
    /// </summary>
    private readonly List<GarnerexKaynakModulu> moduller;
    /// <summary>
    /// True while items are added in code, so KaynakSecildi and OgeSecildi skip their reload work.
    /// </summary>
    private bool yukleniyor;

    public GarnerexKaynakSecimi? Secim { get; private set; }
    public bool AnalizIstendi { get; private set; }

    public VeriAktarPenceresi(List<GarnerexKaynakModulu> kaynaklar, GarnerexKaynakSecimi? onceki)
    {
        moduller = kaynaklar;
        InitializeComponent();
        Text = OrtakDil.C(Geo.QuadeLinGarnerex.fg.Garnerex_Veri_Aktar);
        kaynakBaslik.Text = OrtakDil.C(Geo.QuadeLinGarnerex.fg.Kaynak_uygulama_ve_model);
        veriBaslik.Text = OrtakDil.C(Geo.QuadeLinGarnerex.fg.Aktarılacak_veri);
        analizKutusu.Text = OrtakDil.C(analizKutusu.Text);
        yalnizGeometriKutusu.Text = OrtakDil.C(yalnizGeometriKutusu.Text);
        vazgecDugmesi.Text = OrtakDil.C(vazgecDugmesi.Text);

        yukleniyor = true;
        foreach (var kaynak in moduller)
            kaynakSecici.Items.Add(kaynak.Ad);
        yukleniyor = false;

        // Falls back to the first module that has at least one item; if no module has items,
        // FindIndex returns -1 and Math.Max turns it into 0.
        var secilenIndex = onceki == null ? -1 : moduller.FindIndex(k => k.Kod == onceki.Modul);
        if (secilenIndex < 0)
            secilenIndex = Math.Max(0, moduller.FindIndex(k => k.Ogeler.Count > 0));
        if (kaynakSecici.Items.Count > 0)
            kaynakSecici.SelectedIndex = Math.Min(secilenIndex, kaynakSecici.Items.Count - 1);

        // Açık pencereyi tekrar açarken son kullanıcı seçimini mümkün olan en
        // spesifik düzeyde geri al: önce modül, sonra aynı öge adı.
        if (onceki != null)
        {
            if (SeciliModul is { Kod: var secilenKod } && secilenKod == onceki.Modul)
            {
                // ogeSecici was filled in Ogeler order, so the index found in Ogeler is also the
                // combo index; setting it runs OgeYukle through OgeSecildi.
                var oge = SeciliModul.Ogeler.FindIndex(o => o.Ad == onceki.OgeAdi);
                if (oge >= 0 && oge < ogeSecici.Items.Count)
                    ogeSecici.SelectedIndex = oge;
            }
        }
    }

    private void KaynakSecildi(object sender, EventArgs d)
    {
        if (!yukleniyor) ModulYukle();
    }

    private void OgeSecildi(object sender, EventArgs d)
    {
        if (!yukleniyor) OgeYukle();
    }

    private void GrupIsaretleniyor(object sender, ItemCheckEventArgs d)
    {
        // Zorunlu grup kullanıcı tarafından kaldırılamaz.
        var modul = SeciliModul;
        // ItemCheck fires before the state changes, so forcing NewValue keeps a required group
        // checked; the bound check guards against rows that have no matching group.
        if (modul != null && d.Index < modul.Gruplar.Count && modul.Gruplar[d.Index].Zorunlu)
            d.NewValue = CheckState.Checked;
    }

    private void YalnizGeometriDegisti(object sender, EventArgs d)
    {
        // Keeps the two boxes mutually exclusive. Unchecking geometry-only enables analysis again
        // only when the selected item allows analysis.
        if (yalnizGeometriKutusu.Checked) analizKutusu.Checked = false;
        analizKutusu.Enabled = !yalnizGeometriKutusu.Checked && SeciliOge?.AnalizKosulabilir == true;
    }

    private void AnalizDegisti(object sender, EventArgs d)
    {
        if (analizKutusu.Checked) yalnizGeometriKutusu.Checked = false;
    }

    private void AktarTiklandi(object sender, EventArgs d) => Aktar();

    /// <summary>
    /// Null when nothing is selected (-1) or the index is past the end of moduller.
    /// </summary>
    private GarnerexKaynakModulu? SeciliModul =>
        kaynakSecici.SelectedIndex < 0 || kaynakSecici.SelectedIndex >= moduller.Count ? null : moduller[kaynakSecici.SelectedIndex];

    private GarnerexKaynakOgesi? SeciliOge
    {
        get
        {
            var modul = SeciliModul;
            return modul == null || ogeSecici.SelectedIndex < 0 || ogeSecici.SelectedIndex >= modul.Ogeler.Count
                ? null
                : modul.Ogeler[ogeSecici.SelectedIndex];
        }
    }

    private void ModulYukle()
    {
        var modul = SeciliModul;
        // The flag stops Items.Clear and the SelectedIndex assignment below from re-entering
        // OgeYukle. The finally block resets it even when the early return is taken for a null
        // module.
        yukleniyor = true;
        try
        {
            ogeSecici.Items.Clear();
            grupListesi.Items.Clear();
            if (modul == null) return;
            foreach (var oge in modul.Ogeler)
                ogeSecici.Items.Add(oge.Ad);
            ogeBaslik.Text = string.IsNullOrWhiteSpace(modul.OgeEtiketi)
                ? OrtakDil.C(Geo.QuadeLinGarnerex.fg.Öge)
                : modul.OgeEtiketi + Geo.QuadeLinGarnerex.fg.B;
            // With zero or one item there is nothing to choose, and a single item is selected
            // automatically below.
            ogeSecici.Enabled = modul.Ogeler.Count > 1;
            foreach (var grup in modul.Gruplar)
                grupListesi.Items.Add(grup.Zorunlu ? grup.Ad + Geo.QuadeLinGarnerex.fg.B + OrtakDil.C(Geo.QuadeLinGarnerex.fg.Zorunlu) : grup.Ad, true);
            if (ogeSecici.Items.Count > 0) ogeSecici.SelectedIndex = 0;
        }
        finally
        {
            yukleniyor = false;
        }
        // Runs exactly once after the refill, even for a null module, so the transfer button and
        // the labels match the new state.
        OgeYukle();
    }

    private void OgeYukle()
    {
        var modul = SeciliModul;
        var oge = SeciliOge;
        aktarDugmesi.Enabled = oge != null;
        if (modul == null || oge == null)
        {
            ozetEtiketi.Text = modul?.Durum ?? string.Empty;
            durumEtiketi.Text = string.Empty;
            analizKutusu.Enabled = false;
            analizKutusu.Checked = false;
            return;
        }

        ozetEtiketi.Text = oge.Ozet;
        var durumMetni = oge.AnalizDurumu switch
        {
            GarnerexKaynakAnalizDurumu.Guncel => OrtakDil.C(Geo.QuadeLinGarnerex.fg.Tam_analize_hazır),
            GarnerexKaynakAnalizDurumu.Eskimis => OrtakDil.C(Geo.QuadeLinGarnerex.fg.Kısmi_alan),
            GarnerexKaynakAnalizDurumu.Yok => OrtakDil.C(Geo.QuadeLinGarnerex.fg.Kapsam_onayı_gerekli),
            _ => OrtakDil.C(Geo.QuadeLinGarnerex.fg.Analize_doğrudan_uygun_değil),
        };
        if (!string.IsNullOrWhiteSpace(modul.Durum))
            durumMetni += Geo.QuadeLinGarnerex.fg.B + modul.Durum;
        durumEtiketi.Text = durumMetni;
        // Example: an item that allows analysis with state Yok gets an enabled but unchecked box;
        // with Guncel or Eskimis the box starts checked unless geometry-only is set.
        var varsayilanAnaliz = oge.AnalizKosulabilir &&
            oge.AnalizDurumu is GarnerexKaynakAnalizDurumu.Guncel or GarnerexKaynakAnalizDurumu.Eskimis;
        analizKutusu.Enabled = oge.AnalizKosulabilir && !yalnizGeometriKutusu.Checked;
        analizKutusu.Checked = varsayilanAnaliz && !yalnizGeometriKutusu.Checked;
        yalnizGeometriKutusu.Enabled = oge.AnalizKosulabilir;
    }

    private void Aktar()
    {
        var modul = SeciliModul;
        var oge = SeciliOge;
        if (modul == null || oge == null) return;
        var gruplar = new List<string>();
        // Groups are matched by position; the loop stops at the shorter of the two lists, and
        // required groups are included even if their row is unchecked.
        for (var i = 0; i < modul.Gruplar.Count && i < grupListesi.Items.Count; i++)
        {
            if (grupListesi.GetItemChecked(i) || modul.Gruplar[i].Zorunlu) gruplar.Add(modul.Gruplar[i].Anahtar);
        }
        Secim = new GarnerexKaynakSecimi
        {
            Modul = modul.Kod,
            OgeIndeksi = oge.Indeks,
            OgeAdi = oge.Ad,
            Gruplar = gruplar,
            YalnizGeometri = yalnizGeometriKutusu.Checked,
            Zaman = DateTime.Now,
        };
        // A disabled box does not count, even if it is still checked.
        AnalizIstendi = analizKutusu.Enabled && analizKutusu.Checked;
        // Callers read Secim and AnalizIstendi only after getting OK; cancelling leaves Secim null
        // for a new dialog.
        DialogResult = DialogResult.OK;
        Close();
    }
}
