/*
 * Edits the environment section of the current project and writes user changes straight back into
 * _durum.Proje.Cevre. That section holds the ada fields, a neighbour-parcel table, a table of
 * surrounding buildings and a free text. Yukle copies the model into the controls while
 * _yukleniyor is set, so the change handlers that BilesenleriKur wires up stay silent during the
 * fill. After that, a TextBox, CheckBox or grid event rereads the whole affected part of the form
 * into the model through AlanlariOku, KomsuParselleriOku or YapilariOku, then calls Degisti.
 * Checkbox changes and the grid shortcut callbacks call _durum.AnlikGoruntuAl first. The buildings
 * table carries a hidden photo-id column that the photo combo box under it reads and writes for
 * the current row, using PhotoChoice items built from the project's photos.
 */
using System;
using System.Linq;
using UiText = Localization.UiText;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>
/// 'Çevre Bilgileri' sekmesi: ada bilgileri (alan, parsel sayısı, yapı nizamı,
/// emsal, çekme mesafeleri, cephe yolları, açıklama, gözlem tarihi), komşu
/// parseller tablosu, çevredeki yapılar tablosu (satır başına bağlı fotoğraf)
/// ve serbest bilgilendirme metni.
/// </summary>
public class CevreSekmesi : SekmeTabani
{
    private System.Windows.Forms.Panel baslikPaneli;

    private System.Windows.Forms.Label baslikEtiketi;

    private System.Windows.Forms.Panel icerikPaneli;

    private System.Windows.Forms.GroupBox adaGrubu;

    private System.Windows.Forms.GroupBox komsuParselGrubu;

    private System.Windows.Forms.GroupBox yapilarGrubu;

    private System.Windows.Forms.GroupBox bilgilendirmeGrubu;

    private System.Windows.Forms.Label adaAlaniEtiketi;

    private System.Windows.Forms.TextBox adaAlaniKutusu;

    private System.Windows.Forms.Label parselSayisiEtiketi;

    private System.Windows.Forms.TextBox parselSayisiKutusu;

    private System.Windows.Forms.Label yapiNizamiEtiketi;

    private System.Windows.Forms.TextBox yapiNizamiKutusu;

    private System.Windows.Forms.Label emsalEtiketi;

    private System.Windows.Forms.TextBox emsalKutusu;

    private System.Windows.Forms.Label cekmeMesafeleriEtiketi;

    private System.Windows.Forms.TextBox cekmeMesafeleriKutusu;

    private System.Windows.Forms.Label cepheYollariEtiketi;

    private System.Windows.Forms.TextBox cepheYollariKutusu;

    private System.Windows.Forms.Label adaAciklamasiEtiketi;

    private System.Windows.Forms.TextBox adaAciklamasiKutusu;

    private System.Windows.Forms.Label gozlemTarihiEtiketi;

    private System.Windows.Forms.TextBox gozlemTarihiKutusu;

    /// <summary>
    /// Stored as KomsuParselYok and CevreYapiYok; nothing in this class clears, hides or locks
    /// either table when they are ticked, so a table can still hold rows while its box is checked.
    /// </summary>
    private System.Windows.Forms.CheckBox komsuParselYokIsareti;

    private System.Windows.Forms.CheckBox cevreYapiYokIsareti;

    private System.Windows.Forms.DataGridView komsuParselTablosu;

    private System.Windows.Forms.DataGridViewComboBoxColumn komsuYonSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn komsuAdaSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn komsuParselSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn komsuAlanSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn komsuKullanimSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn komsuDurumSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn komsuAciklamaSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn yapiAdSutunu;

    private System.Windows.Forms.DataGridViewComboBoxColumn yapiYonSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn yapiMesafeSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn yapiKatSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn yapiBodrumSutunu;

    private System.Windows.Forms.DataGridViewComboBoxColumn yapiTuruSutunu;

    private System.Windows.Forms.DataGridViewComboBoxColumn temelTuruSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn temelDerinligiSutunu;

    private System.Windows.Forms.DataGridViewTextBoxColumn yapiDurumSutunu;

    /// <summary>
    /// Hidden column (Visible is false) that holds the Kimlik of the photo linked to each building
    /// row; its value is set through fotografKutusu rather than typed in, and YapilariOku stores it
    /// as CevreYapi.FotografKimligi.
    /// </summary>
    private System.Windows.Forms.DataGridViewTextBoxColumn fotografKimligiSutunu;

    private System.Windows.Forms.DataGridView yapiTablosu;

    private System.Windows.Forms.Panel fotografPaneli;

    private System.Windows.Forms.Label fotografEtiketi;

    /// <summary>
    /// Photo picker for the current building row; its items are PhotoChoice objects, index 0 is the
    /// placeholder entry, and its selection mirrors the hidden photo-id cell of
    /// yapiTablosu.CurrentRow.
    /// </summary>
    private System.Windows.Forms.ComboBox fotografKutusu;

    private System.Windows.Forms.Label fotografIpucuEtiketi;

    private System.Windows.Forms.Label bilgilendirmeIpucuEtiketi;

    private System.Windows.Forms.TextBox bilgilendirmeKutusu;

    public CevreSekmesi()
    {
        // Builds every control first; the grid helper calls below take the grids and columns
        // created here, so they must run after it.
        BilesenleriKur();

        // Rows are added by hand in Yukle and cells are addressed by column Index, so only the
        // columns declared in BilesenleriKur may appear in the grids.
        komsuParselTablosu.AutoGenerateColumns = false;
        yapiTablosu.AutoGenerateColumns = false;

        // Each grid gets its own callback from GridYardim; both callbacks snapshot the state,
        // reread their whole table into the model and raise Degisti.
        GridYardim.KisayollariBagla(komsuParselTablosu, kordinatlariTazele);
        GridYardim.KisayollariBagla(yapiTablosu, v3YapilariTazele);

        // The four UiText values passed here are the same ones BilesenleriKur assigns as the Name
        // of the distance, floor count, basement count and foundation depth columns, which are the
        // numeric columns that YapilariOku parses.
        GridYardim.SayiHucreleriniRenklendir(
            yapiTablosu,
            [UiText.iP(), UiText.ip(), UiText.iQ(), UiText.iq()]);
        // The hidden photo-id column is handed to GridYardim.YapistirmadaAtla, which keeps the
        // column apart from the visible cells the user edits.
        GridYardim.YapistirmadaAtla(fotografKimligiSutunu);
    }


    /// <summary>
    /// Null when there is no state or when the project has no Cevre yet; AlanlariOku,
    /// KomsuParselleriOku and YapilariOku return early in that case instead of writing anywhere.
    /// </summary>
    private VeriRaporu.Model.CevreBilgileri CevreBilgileri =>
        _durum?.Proje.Cevre;

    /// <summary>
    /// Copies the project's Cevre data into every control and rebuilds both tables row by row, then
    /// refreshes the photo picker; call it after _durum is set or replaced so the tab shows that
    /// project.
    /// </summary>
    public override void Yukle()
    {
        // Without state the controls keep whatever they showed before.
        if (_durum == null)
            return;

        // Setting TextBox.Text raises TextChanged, so without this flag AlanDegisti would run
        // after the first assignment and call AlanlariOku. For example, after adaAlaniKutusu takes
        // the new value, the other boxes still hold the previous project's text. That stale text
        // would be written into the model before those boxes are ever loaded.
        _yukleniyor = true;
        try
        {
            // Creates and attaches an empty CevreBilgileri when the project has none, so the
            // CevreBilgileri property is non-null for the readers that run on later edits.
            var cevre = _durum.Proje.Cevre ?? (_durum.Proje.Cevre = new VeriRaporu.Model.CevreBilgileri());
            adaAlaniKutusu.Text = cevre.AdaAlaniM2;
            parselSayisiKutusu.Text = cevre.AdadakiParselSayisi;
            yapiNizamiKutusu.Text = cevre.YapiNizami;
            emsalKutusu.Text = cevre.Emsal;
            cekmeMesafeleriKutusu.Text = cevre.CekmeMesafeleri;
            cepheYollariKutusu.Text = cevre.CepheYollari;
            adaAciklamasiKutusu.Text = cevre.AdaAciklamasi;
            gozlemTarihiKutusu.Text = cevre.GozlemTarihi;
            bilgilendirmeKutusu.Text = cevre.Bilgilendirme;
            // Changing Checked raises CheckedChanged; the flag keeps IsaretDegisti from taking a
            // snapshot or rereading the fields during the load.
            komsuParselYokIsareti.Checked = cevre.KomsuParselYok;
            cevreYapiYokIsareti.Checked = cevre.CevreYapiYok;

            // Rows.Clear raises RowsRemoved. Without the flag, KomsuParselSatiriSilindi would call
            // KomsuParselleriOku, which clears cevre.KomsuParseller from the now empty grid before
            // the loop below has read it.
            komsuParselTablosu.Rows.Clear();
            foreach (var parsel in cevre.KomsuParseller)
            {
                // Rows.Add() returns the index of the inserted row, which goes above the grid's
                // placeholder new row, so rows keep the order of the model list.
                var satir = komsuParselTablosu.Rows[komsuParselTablosu.Rows.Add()];
                // A combo cell only takes the stored direction when it is one of the column's
                // Items, since DataGridView reports a combo value outside its Items as a data
                // error. Any other text leaves the cell empty.
                satir.Cells[komsuYonSutunu.Index].Value = komsuYonSutunu.Items.Contains(parsel.Yon) ? parsel.Yon : null;
                satir.Cells[komsuAdaSutunu.Index].Value = parsel.Ada;
                satir.Cells[komsuParselSutunu.Index].Value = parsel.Parsel;
                satir.Cells[komsuAlanSutunu.Index].Value = parsel.AlanM2;
                satir.Cells[komsuKullanimSutunu.Index].Value = parsel.Kullanim;
                satir.Cells[komsuDurumSutunu.Index].Value = parsel.Durum;
                satir.Cells[komsuAciklamaSutunu.Index].Value = parsel.Aciklama;
            }

            yapiTablosu.Rows.Clear();
            foreach (var yapi in cevre.Yapilar)
            {
                var satir = yapiTablosu.Rows[yapiTablosu.Rows.Add()];
                satir.Cells[yapiAdSutunu.Index].Value = yapi.Ad;
                satir.Cells[yapiYonSutunu.Index].Value = yapiYonSutunu.Items.Contains(yapi.Yon) ? yapi.Yon : null;
                // GridYardim.YazOpt turns the optional distance into cell text using the
                // UiText.iR() value; YapilariOku reverses it with GridYardim.ParseNumber.
                satir.Cells[yapiMesafeSutunu.Index].Value = GridYardim.YazOpt(yapi.MesafeM, UiText.iR());
                // Counts are nullable. A null count gives the UiText.be() value, and a set count
                // such as 3 becomes the text "3", which GridYardim.ParseInt reads back in
                // YapilariOku.
                satir.Cells[yapiKatSutunu.Index].Value = yapi.KatAdedi?.ToString() ?? UiText.be();
                satir.Cells[yapiBodrumSutunu.Index].Value = yapi.BodrumAdedi?.ToString() ?? UiText.be();
                // Building type and foundation type follow the same rule as the direction: only
                // values listed in the column's Items are placed, other values leave the cell
                // null.
                satir.Cells[yapiTuruSutunu.Index].Value = yapiTuruSutunu.Items.Contains(yapi.YapiTuru) ? yapi.YapiTuru : null;
                satir.Cells[temelTuruSutunu.Index].Value = temelTuruSutunu.Items.Contains(yapi.TemelTuru) ? yapi.TemelTuru : null;
                satir.Cells[temelDerinligiSutunu.Index].Value = GridYardim.YazOpt(yapi.TemelDerinligiM, UiText.iR());
                satir.Cells[yapiDurumSutunu.Index].Value = yapi.Durum;
                // The photo id goes into the hidden column unchanged; FotografSeciminiTazele below
                // reads it to pick the matching entry in fotografKutusu.
                satir.Cells[fotografKimligiSutunu.Index].Value = yapi.FotografKimligi;
            }

            // The options must be filled before the selection is refreshed, because
            // FotografSeciminiTazele looks the row's photo id up in fotografKutusu.Items.
            FotografSecenekleriniDoldur();
            FotografSeciminiTazele();
        }
        finally
        {
            // Cleared in finally so an exception during the fill does not leave every change
            // handler silenced.
            _yukleniyor = false;
        }
    }

    /// <summary>Fotoğraf seçim kutusunu projedeki fotoğraflarla, gruplarına göre sıralı olarak doldurur.</summary>
    private void FotografSecenekleriniDoldur()
    {
        // The placeholder added first stands for "no photo"; FotografSeciminiTazele falls back to
        // index 0 whenever the row's id has no match.
        fotografKutusu.Items.Clear();
        fotografKutusu.Items.Add(new PhotoChoice { Id = UiText.be(), Text = UiText.DI() });
        // With no state the list holds only the placeholder.
        if (_durum == null)
            return;

        // Photos whose Grup equals UiText.Lv() come first (key 0), then UiText.Ll() (key 1), then
        // every other group (key 2). OrderBy is stable, so photos keep their project order within
        // each key.
        foreach (var f in _durum.Proje.Fotograflar.OrderBy(
                     f => f.Grup == UiText.Lv() ? 0 : (f.Grup == UiText.Ll() ? 1 : 2)))
        {
            // The label joins the group, the UiText.P() separator and the title, or the file name
            // when the title is empty; Id keeps Kimlik for matching against the hidden column.
            fotografKutusu.Items.Add(new PhotoChoice
            {
                Id = f.Kimlik,
                Text = f.Grup + UiText.P() + (f.Baslik.Length > 0 ? f.Baslik : f.DosyaAdi)
            });
        }
    }

    /// <summary>'Çevredeki Yapılar' tablosundaki odaktaki satır için fotoğraf seçimini tazeler.</summary>
    private void FotografSeciminiTazele()
    {
        // Saves the flag instead of later resetting it to false, because Yukle calls this method
        // while the flag is already set and must still be loading after it returns.
        var oncekiYukleniyor = _yukleniyor;
        // Setting SelectedIndex below raises SelectedIndexChanged; the flag stops
        // FotografSecimiDegisti from writing the displayed id back into the row as if the user had
        // picked it.
        _yukleniyor = true;
        try
        {
            // CurrentRow is null when the grid has no current cell, for example after all rows are
            // cleared.
            var satir = yapiTablosu.CurrentRow;
            // The picker is disabled on the placeholder new row, because there is no building row
            // yet to store a photo id in.
            fotografKutusu.Enabled = satir != null && !satir.IsNewRow;
            // The UiText.be() value is searched for when no real row is current, which matches the
            // placeholder whose Id carries that value.
            var kimlik = satir == null || satir.IsNewRow
                ? UiText.be()
                : GridYardim.Metin(satir.Cells[fotografKimligiSutunu.Index].Value);
            // FindIndex returns -1 when no item has that Id, for example when the row points to a
            // photo no longer in the project.
            var index = fotografKutusu.Items.Cast<PhotoChoice>().ToList().FindIndex(o => o.Id == kimlik);
            // An empty item list, which happens if the current cell changes before the first fill,
            // gives -1. Otherwise a missing id (-1) becomes Math.Max(0, -1) = 0, showing the
            // placeholder, and a found id such as 4 selects item 4.
            fotografKutusu.SelectedIndex = fotografKutusu.Items.Count == 0 ? -1 : Math.Max(0, index);
        }
        finally
        {
            // Puts back the value saved on entry rather than clearing the flag.
            _yukleniyor = oncekiYukleniyor;
        }
    }

    /// <summary>
    /// Writes every ada text box and both checkboxes into the model at once, so one changed box
    /// rewrites all of these fields from the current control contents.
    /// </summary>
    private void AlanlariOku()
    {
        var cevre = CevreBilgileri;
        if (cevre == null)
            return;
        // Single-line fields are trimmed, so "  1250 " is stored as "1250".
        cevre.AdaAlaniM2 = adaAlaniKutusu.Text.Trim();
        cevre.AdadakiParselSayisi = parselSayisiKutusu.Text.Trim();
        cevre.YapiNizami = yapiNizamiKutusu.Text.Trim();
        cevre.Emsal = emsalKutusu.Text.Trim();
        cevre.CekmeMesafeleri = cekmeMesafeleriKutusu.Text.Trim();
        cevre.CepheYollari = cepheYollariKutusu.Text.Trim();
        cevre.AdaAciklamasi = adaAciklamasiKutusu.Text.Trim();
        cevre.GozlemTarihi = gozlemTarihiKutusu.Text.Trim();
        // The multiline information text is stored untrimmed, keeping leading spaces and line
        // breaks as typed.
        cevre.Bilgilendirme = bilgilendirmeKutusu.Text;
        cevre.KomsuParselYok = komsuParselYokIsareti.Checked;
        cevre.CevreYapiYok = cevreYapiYokIsareti.Checked;
    }

    /// <summary>
    /// Rebuilds the neighbour-parcel list from the grid. Edits, inserts and deletions are all
    /// handled the same way, and the model list always follows the grid's row order.
    /// </summary>
    private void KomsuParselleriOku()
    {
        var cevre = CevreBilgileri;
        if (cevre == null)
            return;

        // The list is cleared and refilled rather than patched, so model entries are new objects
        // after every change.
        cevre.KomsuParseller.Clear();
        foreach (System.Windows.Forms.DataGridViewRow satir in komsuParselTablosu.Rows)
        {
            // Skips the grid's placeholder row that AllowUserToAddRows adds at the bottom.
            if (satir.IsNewRow)
                continue;
            var parsel = new VeriRaporu.Model.KomsuParsel
            {
                Yon = GridYardim.Metin(satir.Cells[komsuYonSutunu.Index].Value),
                Ada = GridYardim.Metin(satir.Cells[komsuAdaSutunu.Index].Value),
                Parsel = GridYardim.Metin(satir.Cells[komsuParselSutunu.Index].Value),
                AlanM2 = GridYardim.Metin(satir.Cells[komsuAlanSutunu.Index].Value),
                Kullanim = GridYardim.Metin(satir.Cells[komsuKullanimSutunu.Index].Value),
                Durum = GridYardim.Metin(satir.Cells[komsuDurumSutunu.Index].Value),
                Aciklama = GridYardim.Metin(satir.Cells[komsuAciklamaSutunu.Index].Value)
            };
            // A row is kept when the combined length of its seven fields is above zero. A row
            // holding only an Aciklama of "x" sums to 1 and is stored, while a row left entirely
            // empty sums to 0 and is dropped from the model while still shown in the grid.
            if (parsel.Yon.Length + parsel.Ada.Length + parsel.Parsel.Length
              + parsel.AlanM2.Length + parsel.Kullanim.Length + parsel.Durum.Length
              + parsel.Aciklama.Length > 0)
                cevre.KomsuParseller.Add(parsel);
        }
    }

    /// <summary>
    /// Rebuilds the buildings list from the grid the same way, turning numeric cells into nullable
    /// numbers through GridYardim.ParseNumber and ParseInt.
    /// </summary>
    private void YapilariOku()
    {
        var cevre = CevreBilgileri;
        if (cevre == null)
            return;

        // Cleared and refilled in grid order on every call.
        cevre.Yapilar.Clear();
        foreach (System.Windows.Forms.DataGridViewRow satir in yapiTablosu.Rows)
        {
            if (satir.IsNewRow)
                continue;
            var yapi = new VeriRaporu.Model.CevreYapi
            {
                Ad = GridYardim.Metin(satir.Cells[yapiAdSutunu.Index].Value),
                Yon = GridYardim.Metin(satir.Cells[yapiYonSutunu.Index].Value),
                MesafeM = GridYardim.ParseNumber(satir.Cells[yapiMesafeSutunu.Index].Value),
                KatAdedi = GridYardim.ParseInt(satir.Cells[yapiKatSutunu.Index].Value),
                BodrumAdedi = GridYardim.ParseInt(satir.Cells[yapiBodrumSutunu.Index].Value),
                YapiTuru = GridYardim.Metin(satir.Cells[yapiTuruSutunu.Index].Value),
                TemelTuru = GridYardim.Metin(satir.Cells[temelTuruSutunu.Index].Value),
                TemelDerinligiM = GridYardim.ParseNumber(satir.Cells[temelDerinligiSutunu.Index].Value),
                Durum = GridYardim.Metin(satir.Cells[yapiDurumSutunu.Index].Value),
                FotografKimligi = GridYardim.Metin(satir.Cells[fotografKimligiSutunu.Index].Value)
            };
            // A row is skipped only when all five text fields are empty, all four numbers are null
            // and no photo is linked. A row with just a photo id, or with only a floor count that
            // ParseInt turns into a number, is stored.
            if (yapi.Ad.Length + yapi.Yon.Length + yapi.YapiTuru.Length + yapi.TemelTuru.Length
                + yapi.Durum.Length == 0
                && yapi.MesafeM == null && yapi.KatAdedi == null && yapi.BodrumAdedi == null
                && yapi.TemelDerinligiM == null && yapi.FotografKimligi.Length == 0)
                continue;
            cevre.Yapilar.Add(yapi);
        }
    }

    /// <summary>
    /// Handler for every ada text box and the information box. It runs on each keystroke and
    /// updates the model without taking a snapshot first.
    /// </summary>
    private void AlanDegisti(object? sender, System.EventArgs e)
    {
        if (_yukleniyor)
            return;
        AlanlariOku();
        Degisti();
    }

    /// <summary>
    /// Handler for the two checkboxes. Unlike text edits, it calls AnlikGoruntuAl before
    /// AlanlariOku, so whatever the snapshot captures is the state from before this tick is
    /// written.
    /// </summary>
    private void IsaretDegisti(object? sender, System.EventArgs e)
    {
        if (_yukleniyor)
            return;
        _durum?.AnlikGoruntuAl();
        AlanlariOku();
        Degisti();
    }

    /// <summary>
    /// Callback given to GridYardim.KisayollariBagla for the neighbour-parcel grid: snapshot first,
    /// then reread the table, then report the change.
    /// </summary>
    private void kordinatlariTazele()
    {
        if (_yukleniyor) return;
        _durum?.AnlikGoruntuAl();
        KomsuParselleriOku();
        Degisti();
    }

    /// <summary>
    /// Callback given to GridYardim.KisayollariBagla for the buildings grid, in the same order as
    /// the parcel callback.
    /// </summary>
    private void v3YapilariTazele()
    {
        if (_yukleniyor) return;
        _durum?.AnlikGoruntuAl();
        YapilariOku();
        Degisti();
    }

    /// <summary>
    /// Runs after a parcel cell's value is committed and rereads the whole table; no snapshot is
    /// taken for ordinary cell edits.
    /// </summary>
    private void KomsuParselHucresiDegisti(object? sender, System.Windows.Forms.DataGridViewCellEventArgs e)
    {
        // A negative RowIndex refers to a header cell, which holds no parcel data.
        if (_yukleniyor || e.RowIndex < 0)
            return;
        KomsuParselleriOku();
        Degisti();
    }

    /// <summary>
    /// Keeps the model in step when rows are deleted; during Yukle the flag stops the Rows.Clear
    /// there from emptying the model list.
    /// </summary>
    private void KomsuParselSatiriSilindi(object? sender, System.Windows.Forms.DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor)
            return;
        KomsuParselleriOku();
        Degisti();
    }

    /// <summary>
    /// A combo cell otherwise stays dirty until the user leaves it. Committing as soon as it turns
    /// dirty makes CellValueChanged, and so KomsuParselHucresiDegisti, fire at the moment a
    /// direction is picked.
    /// </summary>
    private void KomsuParselKirliDurumDegisti(object? sender, System.EventArgs e)
    {
        if (komsuParselTablosu.IsCurrentCellDirty && komsuParselTablosu.CurrentCell is System.Windows.Forms.DataGridViewComboBoxCell)
            komsuParselTablosu.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Also runs when FotografSecimiDegisti sets the hidden photo-id cell, which is how a picked
    /// photo reaches the model and raises Degisti.
    /// </summary>
    private void YapiHucresiDegisti(object? sender, System.Windows.Forms.DataGridViewCellEventArgs e)
    {
        if (_yukleniyor || e.RowIndex < 0)
            return;
        YapilariOku();
        Degisti();
    }

    /// <summary>
    /// Rereads the buildings after any row deletion, under the same load guard as the parcel table.
    /// </summary>
    private void YapiSatiriSilindi(object? sender, System.Windows.Forms.DataGridViewRowsRemovedEventArgs e)
    {
        if (_yukleniyor)
            return;
        YapilariOku();
        Degisti();
    }

    /// <summary>
    /// Commits combo edits at once, so picking a direction, building type or foundation type
    /// updates the model without leaving the cell.
    /// </summary>
    private void YapiKirliDurumDegisti(object? sender, System.EventArgs e)
    {
        if (yapiTablosu.IsCurrentCellDirty && yapiTablosu.CurrentCell is System.Windows.Forms.DataGridViewComboBoxCell)
            yapiTablosu.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Moving to another cell or row resyncs the photo picker with that row's stored photo id.
    /// </summary>
    private void YapiGecerliHucreDegisti(object? sender, System.EventArgs e)
    {
        if (_yukleniyor)
            return;
        FotografSeciminiTazele();
    }

    /// <summary>
    /// Writes the picked photo's Id into the current row's hidden column. It ignores changes made
    /// by FotografSeciminiTazele, which run under _yukleniyor.
    /// </summary>
    private void FotografSecimiDegisti(object? sender, System.EventArgs e)
    {
        if (_yukleniyor)
            return;
        // Selection can be empty, for example while the item list is cleared and refilled.
        if (!(fotografKutusu.SelectedItem is PhotoChoice secim))
            return;
        var satir = yapiTablosu.CurrentRow;
        // No row to write to, either because there is no current row or because the current row is
        // the placeholder new row.
        if (satir == null || satir.IsNewRow)
            return;
        // Setting the cell value raises CellValueChanged, so YapiHucresiDegisti rereads the
        // buildings into the model; picking the placeholder stores its UiText.be() Id.
        satir.Cells[fotografKimligiSutunu.Index].Value = secim.Id;
    }

    // ------------------------------------------------------------- form çizimi


    /// <summary>'Çevre Bilgileri' sekmesini kurar.</summary>
    private void BilesenleriKur()
    {
        // Creates and lays out every control and wires the change handlers; the constructor calls
        // it before anything reads the fields.
        this.baslikPaneli = new System.Windows.Forms.Panel();
        this.baslikEtiketi = new System.Windows.Forms.Label();
        this.icerikPaneli = new System.Windows.Forms.Panel();
        this.adaGrubu = new System.Windows.Forms.GroupBox();
        this.komsuParselGrubu = new System.Windows.Forms.GroupBox();
        this.yapilarGrubu = new System.Windows.Forms.GroupBox();
        this.bilgilendirmeGrubu = new System.Windows.Forms.GroupBox();
        this.adaAlaniEtiketi = new System.Windows.Forms.Label();
        this.adaAlaniKutusu = new System.Windows.Forms.TextBox();
        this.parselSayisiEtiketi = new System.Windows.Forms.Label();
        this.parselSayisiKutusu = new System.Windows.Forms.TextBox();
        this.yapiNizamiEtiketi = new System.Windows.Forms.Label();
        this.yapiNizamiKutusu = new System.Windows.Forms.TextBox();
        this.emsalEtiketi = new System.Windows.Forms.Label();
        this.emsalKutusu = new System.Windows.Forms.TextBox();
        this.cekmeMesafeleriEtiketi = new System.Windows.Forms.Label();
        this.cekmeMesafeleriKutusu = new System.Windows.Forms.TextBox();
        this.cepheYollariEtiketi = new System.Windows.Forms.Label();
        this.cepheYollariKutusu = new System.Windows.Forms.TextBox();
        this.adaAciklamasiEtiketi = new System.Windows.Forms.Label();
        this.adaAciklamasiKutusu = new System.Windows.Forms.TextBox();
        this.gozlemTarihiEtiketi = new System.Windows.Forms.Label();
        this.gozlemTarihiKutusu = new System.Windows.Forms.TextBox();
        this.komsuParselYokIsareti = new System.Windows.Forms.CheckBox();
        this.cevreYapiYokIsareti = new System.Windows.Forms.CheckBox();
        this.komsuParselTablosu = new System.Windows.Forms.DataGridView();
        this.komsuYonSutunu = new System.Windows.Forms.DataGridViewComboBoxColumn();
        this.komsuAdaSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.komsuParselSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.komsuAlanSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.komsuKullanimSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.komsuDurumSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.komsuAciklamaSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.yapiAdSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.yapiYonSutunu = new System.Windows.Forms.DataGridViewComboBoxColumn();
        this.yapiMesafeSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.yapiKatSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.yapiBodrumSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.yapiTuruSutunu = new System.Windows.Forms.DataGridViewComboBoxColumn();
        this.temelTuruSutunu = new System.Windows.Forms.DataGridViewComboBoxColumn();
        this.temelDerinligiSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.yapiDurumSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.fotografKimligiSutunu = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.yapiTablosu = new System.Windows.Forms.DataGridView();
        this.fotografPaneli = new System.Windows.Forms.Panel();
        this.fotografEtiketi = new System.Windows.Forms.Label();
        this.fotografKutusu = new System.Windows.Forms.ComboBox();
        this.fotografIpucuEtiketi = new System.Windows.Forms.Label();
        this.bilgilendirmeIpucuEtiketi = new System.Windows.Forms.Label();
        this.bilgilendirmeKutusu = new System.Windows.Forms.TextBox();
        ((System.ComponentModel.ISupportInitialize)(this.komsuParselTablosu)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.yapiTablosu)).BeginInit();
        // Layout is held until ResumeLayout at the end, so the many position and size changes do
        // not each trigger a layout pass.
        this.SuspendLayout();
        // 
        // baslikPaneli
        // 
        this.baslikPaneli.Dock = System.Windows.Forms.DockStyle.Top;
        this.baslikPaneli.Location = new System.Drawing.Point(0, 0);
        this.baslikPaneli.Size = new System.Drawing.Size(1000, 50);
        this.baslikPaneli.BackColor = System.Drawing.Color.FromArgb(242, 246, 249);
        this.baslikPaneli.Name = UiText.ir();
        // 
        // baslikEtiketi
        // 
        this.baslikEtiketi.Dock = System.Windows.Forms.DockStyle.Fill;
        this.baslikEtiketi.Location = new System.Drawing.Point(0, 0);
        this.baslikEtiketi.Size = new System.Drawing.Size(1000, 50);
        this.baslikEtiketi.Padding = new System.Windows.Forms.Padding(14, 0, 0, 0);
        this.baslikEtiketi.Font = new System.Drawing.Font(UiText.aR(), 10.5F, System.Drawing.FontStyle.Bold);
        this.baslikEtiketi.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);
        this.baslikEtiketi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.baslikEtiketi.Text = UiText.iS();
        this.baslikEtiketi.Name = UiText.CE();
        this.baslikPaneli.Controls.Add(this.baslikEtiketi);
        // 
        // icerikPaneli
        // 
        this.icerikPaneli.Dock = System.Windows.Forms.DockStyle.Fill;
        // The groups stack well below the panel's 650 px height, so AutoScroll provides the
        // vertical scroll bar needed to reach the lower groups.
        this.icerikPaneli.AutoScroll = true;
        this.icerikPaneli.Location = new System.Drawing.Point(0, 50);
        this.icerikPaneli.Size = new System.Drawing.Size(1000, 650);
        this.icerikPaneli.Padding = new System.Windows.Forms.Padding(8);
        this.icerikPaneli.Name = UiText.go();
        // 
        // adaGrubu
        // 
        this.adaGrubu.Location = new System.Drawing.Point(8, 8);
        this.adaGrubu.Size = new System.Drawing.Size(960, 190);
        // Anchoring left and right makes each group widen and shrink with the content panel while
        // its top position stays fixed.
        this.adaGrubu.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left
                    | System.Windows.Forms.AnchorStyles.Right);
        this.adaGrubu.Text = UiText.@is();
        this.adaGrubu.Name = UiText.iT();
        // 
        // komsuParselGrubu
        // 
        this.komsuParselGrubu.Location = new System.Drawing.Point(8, 206);
        this.komsuParselGrubu.Size = new System.Drawing.Size(960, 200);
        this.komsuParselGrubu.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left
                    | System.Windows.Forms.AnchorStyles.Right);
        this.komsuParselGrubu.Text = UiText.it();
        this.komsuParselGrubu.Name = UiText.iU();
        // 
        // yapilarGrubu
        // 
        this.yapilarGrubu.Location = new System.Drawing.Point(8, 414);
        this.yapilarGrubu.Size = new System.Drawing.Size(960, 290);
        this.yapilarGrubu.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left
                    | System.Windows.Forms.AnchorStyles.Right);
        this.yapilarGrubu.Text = UiText.iu();
        this.yapilarGrubu.Name = UiText.iV();
        // 
        // bilgilendirmeGrubu
        // 
        this.bilgilendirmeGrubu.Location = new System.Drawing.Point(8, 712);
        this.bilgilendirmeGrubu.Size = new System.Drawing.Size(960, 150);
        this.bilgilendirmeGrubu.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left
                    | System.Windows.Forms.AnchorStyles.Right);
        this.bilgilendirmeGrubu.Text = UiText.iv();
        this.bilgilendirmeGrubu.Name = UiText.iW();
        // 
        // adaAlaniEtiketi
        // 
        this.adaAlaniEtiketi.Location = new System.Drawing.Point(12, 29);
        this.adaAlaniEtiketi.Size = new System.Drawing.Size(150, 22);
        this.adaAlaniEtiketi.Text = UiText.iw();
        this.adaAlaniEtiketi.Name = UiText.iX();
        // 
        // adaAlaniKutusu
        // 
        this.adaAlaniKutusu.Location = new System.Drawing.Point(172, 26);
        this.adaAlaniKutusu.Size = new System.Drawing.Size(300, 23);
        this.adaAlaniKutusu.Name = UiText.ix();
        // Each ada text box uses the same AlanDegisti handler, so typing in any one of them
        // rewrites the whole block of ada fields.
        this.adaAlaniKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.adaAlaniEtiketi);
        this.adaGrubu.Controls.Add(this.adaAlaniKutusu);
        // 
        // parselSayisiEtiketi
        // 
        this.parselSayisiEtiketi.Location = new System.Drawing.Point(486, 29);
        this.parselSayisiEtiketi.Size = new System.Drawing.Size(150, 22);
        this.parselSayisiEtiketi.Text = UiText.iY();
        this.parselSayisiEtiketi.Name = UiText.iy();
        // 
        // parselSayisiKutusu
        // 
        this.parselSayisiKutusu.Location = new System.Drawing.Point(646, 26);
        this.parselSayisiKutusu.Size = new System.Drawing.Size(300, 23);
        this.parselSayisiKutusu.Name = UiText.iZ();
        this.parselSayisiKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.parselSayisiEtiketi);
        this.adaGrubu.Controls.Add(this.parselSayisiKutusu);
        // 
        // yapiNizamiEtiketi
        // 
        this.yapiNizamiEtiketi.Location = new System.Drawing.Point(12, 59);
        this.yapiNizamiEtiketi.Size = new System.Drawing.Size(150, 22);
        this.yapiNizamiEtiketi.Text = UiText.iz();
        this.yapiNizamiEtiketi.Name = UiText.JA();
        // 
        // yapiNizamiKutusu
        // 
        this.yapiNizamiKutusu.Location = new System.Drawing.Point(172, 56);
        this.yapiNizamiKutusu.Size = new System.Drawing.Size(300, 23);
        this.yapiNizamiKutusu.Name = UiText.Ja();
        this.yapiNizamiKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.yapiNizamiEtiketi);
        this.adaGrubu.Controls.Add(this.yapiNizamiKutusu);
        // 
        // emsalEtiketi
        // 
        this.emsalEtiketi.Location = new System.Drawing.Point(486, 59);
        this.emsalEtiketi.Size = new System.Drawing.Size(150, 22);
        this.emsalEtiketi.Text = UiText.JB();
        this.emsalEtiketi.Name = UiText.Jb();
        // 
        // emsalKutusu
        // 
        this.emsalKutusu.Location = new System.Drawing.Point(646, 56);
        this.emsalKutusu.Size = new System.Drawing.Size(300, 23);
        this.emsalKutusu.Name = UiText.JC();
        this.emsalKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.emsalEtiketi);
        this.adaGrubu.Controls.Add(this.emsalKutusu);
        // 
        // cekmeMesafeleriEtiketi
        // 
        this.cekmeMesafeleriEtiketi.Location = new System.Drawing.Point(12, 89);
        this.cekmeMesafeleriEtiketi.Size = new System.Drawing.Size(150, 22);
        this.cekmeMesafeleriEtiketi.Text = UiText.Jc();
        this.cekmeMesafeleriEtiketi.Name = UiText.JD();
        // 
        // cekmeMesafeleriKutusu
        // 
        this.cekmeMesafeleriKutusu.Location = new System.Drawing.Point(172, 86);
        this.cekmeMesafeleriKutusu.Size = new System.Drawing.Size(300, 23);
        this.cekmeMesafeleriKutusu.Name = UiText.Jd();
        this.cekmeMesafeleriKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.cekmeMesafeleriEtiketi);
        this.adaGrubu.Controls.Add(this.cekmeMesafeleriKutusu);
        // 
        // cepheYollariEtiketi
        // 
        this.cepheYollariEtiketi.Location = new System.Drawing.Point(486, 89);
        this.cepheYollariEtiketi.Size = new System.Drawing.Size(150, 22);
        this.cepheYollariEtiketi.Text = UiText.JE();
        this.cepheYollariEtiketi.Name = UiText.Je();
        // 
        // cepheYollariKutusu
        // 
        this.cepheYollariKutusu.Location = new System.Drawing.Point(646, 86);
        this.cepheYollariKutusu.Size = new System.Drawing.Size(300, 23);
        this.cepheYollariKutusu.Name = UiText.JF();
        this.cepheYollariKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.cepheYollariEtiketi);
        this.adaGrubu.Controls.Add(this.cepheYollariKutusu);
        // 
        // adaAciklamasiEtiketi
        // 
        this.adaAciklamasiEtiketi.Location = new System.Drawing.Point(12, 119);
        this.adaAciklamasiEtiketi.Size = new System.Drawing.Size(150, 22);
        this.adaAciklamasiEtiketi.Text = UiText.Fm();
        this.adaAciklamasiEtiketi.Name = UiText.Jf();
        // 
        // adaAciklamasiKutusu
        // 
        this.adaAciklamasiKutusu.Location = new System.Drawing.Point(172, 116);
        // The description box is wider than the other fields, from x 172 to 948, so it uses both
        // columns of the two-column layout.
        this.adaAciklamasiKutusu.Size = new System.Drawing.Size(776, 23);
        this.adaAciklamasiKutusu.Name = UiText.JG();
        this.adaAciklamasiKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.adaAciklamasiEtiketi);
        this.adaGrubu.Controls.Add(this.adaAciklamasiKutusu);
        // 
        // gozlemTarihiEtiketi
        // 
        this.gozlemTarihiEtiketi.Location = new System.Drawing.Point(12, 149);
        this.gozlemTarihiEtiketi.Size = new System.Drawing.Size(150, 22);
        this.gozlemTarihiEtiketi.Text = UiText.Jg();
        this.gozlemTarihiEtiketi.Name = UiText.JH();
        // 
        // gozlemTarihiKutusu
        // 
        this.gozlemTarihiKutusu.Location = new System.Drawing.Point(172, 146);
        this.gozlemTarihiKutusu.Size = new System.Drawing.Size(150, 23);
        this.gozlemTarihiKutusu.Name = UiText.Jh();
        this.gozlemTarihiKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.adaGrubu.Controls.Add(this.gozlemTarihiEtiketi);
        this.adaGrubu.Controls.Add(this.gozlemTarihiKutusu);
        // 
        // komsuParselYokIsareti
        // 
        this.komsuParselYokIsareti.Location = new System.Drawing.Point(340, 149);
        this.komsuParselYokIsareti.Size = new System.Drawing.Size(260, 24);
        this.komsuParselYokIsareti.Text = UiText.JI();
        this.komsuParselYokIsareti.Name = UiText.Ji();
        // Both checkboxes share IsaretDegisti, which takes a snapshot before updating the model.
        this.komsuParselYokIsareti.CheckedChanged += new System.EventHandler(this.IsaretDegisti);
        // 
        // cevreYapiYokIsareti
        // 
        this.cevreYapiYokIsareti.Location = new System.Drawing.Point(610, 149);
        this.cevreYapiYokIsareti.Size = new System.Drawing.Size(340, 24);
        this.cevreYapiYokIsareti.Text = UiText.JJ();
        this.cevreYapiYokIsareti.Name = UiText.Jj();
        this.cevreYapiYokIsareti.CheckedChanged += new System.EventHandler(this.IsaretDegisti);
        this.adaGrubu.Controls.Add(this.komsuParselYokIsareti);
        this.adaGrubu.Controls.Add(this.cevreYapiYokIsareti);
        // 
        // komsuYonSutunu
        // 
        this.komsuYonSutunu.Name = UiText.JK();
        this.komsuYonSutunu.HeaderText = UiText.Jk();
        this.komsuYonSutunu.FillWeight = 60F;
        this.komsuYonSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.komsuYonSutunu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        // With DisplayStyle Nothing the drop-down button is not drawn until the cell is edited, so
        // the column looks like plain text when idle.
        this.komsuYonSutunu.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
        // The first item is the UiText.be() value; both direction columns receive the same nine
        // items, so Yukle's Items.Contains check behaves the same for parcels and buildings.
        this.komsuYonSutunu.Items.AddRange(new object[] { UiText.be(), UiText.JL(), UiText.Jl(), UiText.JM(), UiText.Jm(), UiText.JN(), UiText.Jn(), UiText.JO(), UiText.Jo() });
        // 
        // komsuAdaSutunu
        // 
        this.komsuAdaSutunu.Name = UiText.JP();
        this.komsuAdaSutunu.HeaderText = UiText.Jp();
        this.komsuAdaSutunu.FillWeight = 45F;
        this.komsuAdaSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // komsuParselSutunu
        // 
        this.komsuParselSutunu.Name = UiText.JQ();
        this.komsuParselSutunu.HeaderText = UiText.Jq();
        this.komsuParselSutunu.FillWeight = 45F;
        this.komsuParselSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // komsuAlanSutunu
        // 
        this.komsuAlanSutunu.Name = UiText.JR();
        this.komsuAlanSutunu.HeaderText = UiText.Jr();
        this.komsuAlanSutunu.FillWeight = 50F;
        this.komsuAlanSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // komsuKullanimSutunu
        // 
        this.komsuKullanimSutunu.Name = UiText.JS();
        this.komsuKullanimSutunu.HeaderText = UiText.Js();
        this.komsuKullanimSutunu.FillWeight = 70F;
        this.komsuKullanimSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // komsuDurumSutunu
        // 
        this.komsuDurumSutunu.Name = UiText.JT();
        this.komsuDurumSutunu.HeaderText = UiText.FL();
        this.komsuDurumSutunu.FillWeight = 70F;
        this.komsuDurumSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // komsuAciklamaSutunu
        // 
        this.komsuAciklamaSutunu.Name = UiText.Jt();
        this.komsuAciklamaSutunu.HeaderText = UiText.Fm();
        this.komsuAciklamaSutunu.FillWeight = 110F;
        this.komsuAciklamaSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // yapiAdSutunu
        // 
        this.yapiAdSutunu.Name = UiText.JU();
        this.yapiAdSutunu.HeaderText = UiText.Ju();
        this.yapiAdSutunu.FillWeight = 80F;
        this.yapiAdSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // yapiYonSutunu
        // 
        this.yapiYonSutunu.Name = UiText.JV();
        this.yapiYonSutunu.HeaderText = UiText.Jk();
        this.yapiYonSutunu.FillWeight = 60F;
        this.yapiYonSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.yapiYonSutunu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.yapiYonSutunu.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
        this.yapiYonSutunu.Items.AddRange(new object[] { UiText.be(), UiText.JL(), UiText.Jl(), UiText.JM(), UiText.Jm(), UiText.JN(), UiText.Jn(), UiText.JO(), UiText.Jo() });
        // 
        // yapiMesafeSutunu
        // 
        this.yapiMesafeSutunu.Name = UiText.iP();
        this.yapiMesafeSutunu.HeaderText = UiText.Jv();
        this.yapiMesafeSutunu.FillWeight = 45F;
        this.yapiMesafeSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // yapiKatSutunu
        // 
        this.yapiKatSutunu.Name = UiText.ip();
        this.yapiKatSutunu.HeaderText = UiText.JW();
        this.yapiKatSutunu.FillWeight = 40F;
        this.yapiKatSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // yapiBodrumSutunu
        // 
        this.yapiBodrumSutunu.Name = UiText.iQ();
        this.yapiBodrumSutunu.HeaderText = UiText.Jw();
        this.yapiBodrumSutunu.FillWeight = 40F;
        this.yapiBodrumSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // yapiTuruSutunu
        // 
        this.yapiTuruSutunu.Name = UiText.JX();
        this.yapiTuruSutunu.HeaderText = UiText.Jx();
        this.yapiTuruSutunu.FillWeight = 65F;
        this.yapiTuruSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.yapiTuruSutunu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.yapiTuruSutunu.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
        // Building types start with the UiText.be() value, and the last item uses the same
        // UiText.jB() value that also ends the foundation type list.
        this.yapiTuruSutunu.Items.AddRange(new object[] { UiText.be(), UiText.JY(), UiText.Jy(), UiText.JZ(), UiText.Jz(), UiText.jA(), UiText.ja(), UiText.jB() });
        // 
        // temelTuruSutunu
        // 
        this.temelTuruSutunu.Name = UiText.jb();
        this.temelTuruSutunu.HeaderText = UiText.jC();
        this.temelTuruSutunu.FillWeight = 65F;
        this.temelTuruSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.temelTuruSutunu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.temelTuruSutunu.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
        this.temelTuruSutunu.Items.AddRange(new object[] { UiText.be(), UiText.jc(), UiText.jD(), UiText.jd(), UiText.jE(), UiText.jB() });
        // 
        // temelDerinligiSutunu
        // 
        this.temelDerinligiSutunu.Name = UiText.iq();
        this.temelDerinligiSutunu.HeaderText = UiText.je();
        this.temelDerinligiSutunu.FillWeight = 45F;
        this.temelDerinligiSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // yapiDurumSutunu
        // 
        this.yapiDurumSutunu.Name = UiText.jF();
        this.yapiDurumSutunu.HeaderText = UiText.jf();
        this.yapiDurumSutunu.FillWeight = 120F;
        this.yapiDurumSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // fotografKimligiSutunu
        // 
        this.fotografKimligiSutunu.Name = UiText.jG();
        this.fotografKimligiSutunu.HeaderText = UiText.jg();
        this.fotografKimligiSutunu.FillWeight = 10F;
        this.fotografKimligiSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // Kept in the grid only as storage: it is never shown, and its FillWeight of 10 is the
        // smallest of all the columns.
        this.fotografKimligiSutunu.Visible = false;
        // 
        // komsuParselTablosu
        // 
        this.komsuParselTablosu.AllowUserToAddRows = true;
        this.komsuParselTablosu.AllowUserToDeleteRows = true;
        this.komsuParselTablosu.AllowUserToResizeRows = false;
        // Columns share the width in proportion to FillWeight. The parcel weights add up to 450,
        // so the description column at 110 gets about 24% of the width and each ada or parcel
        // column at 45 gets 10%.
        this.komsuParselTablosu.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.komsuParselTablosu.BackgroundColor = System.Drawing.Color.FromArgb(246, 248, 250);
        this.komsuParselTablosu.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.komsuParselTablosu.ColumnHeadersHeight = 34;
        this.komsuParselTablosu.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.komsuParselTablosu.EnableHeadersVisualStyles = false;
        this.komsuParselTablosu.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(31, 55, 79);
        this.komsuParselTablosu.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
        this.komsuParselTablosu.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(UiText.aR(), 9F, System.Drawing.FontStyle.Bold);
        this.komsuParselTablosu.ColumnHeadersDefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.komsuParselTablosu.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(52, 152, 219);
        this.komsuParselTablosu.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
        this.komsuParselTablosu.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(235, 242, 247);
        this.komsuParselTablosu.RowHeadersVisible = false;
        this.komsuParselTablosu.RowTemplate.Height = 27;
        // Cell selection with edit on keystroke or F2 means clicking only moves the current cell,
        // which also drives the photo picker in the buildings table.
        this.komsuParselTablosu.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
        this.komsuParselTablosu.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystrokeOrF2;
        this.komsuParselTablosu.Dock = System.Windows.Forms.DockStyle.Fill;
        this.komsuParselTablosu.Location = new System.Drawing.Point(3, 19);
        this.komsuParselTablosu.Size = new System.Drawing.Size(954, 178);
        this.komsuParselTablosu.Name = UiText.jH();
        this.komsuParselTablosu.TabIndex = 1;
        // The column order here sets each column's Index, which Yukle and the readers use to
        // address cells.
        this.komsuParselTablosu.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.komsuYonSutunu, this.komsuAdaSutunu, this.komsuParselSutunu, this.komsuAlanSutunu, this.komsuKullanimSutunu, this.komsuDurumSutunu, this.komsuAciklamaSutunu });
        // These three events keep the model in step with cell edits, row deletions and immediate
        // combo commits.
        this.komsuParselTablosu.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.KomsuParselHucresiDegisti);
        this.komsuParselTablosu.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.KomsuParselSatiriSilindi);
        this.komsuParselTablosu.CurrentCellDirtyStateChanged += new System.EventHandler(this.KomsuParselKirliDurumDegisti);
        // 
        // yapiTablosu
        // 
        this.yapiTablosu.AllowUserToAddRows = true;
        this.yapiTablosu.AllowUserToDeleteRows = true;
        this.yapiTablosu.AllowUserToResizeRows = false;
        this.yapiTablosu.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.yapiTablosu.BackgroundColor = System.Drawing.Color.FromArgb(246, 248, 250);
        this.yapiTablosu.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.yapiTablosu.ColumnHeadersHeight = 34;
        this.yapiTablosu.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        this.yapiTablosu.EnableHeadersVisualStyles = false;
        this.yapiTablosu.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(31, 55, 79);
        this.yapiTablosu.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.White;
        this.yapiTablosu.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(UiText.aR(), 9F, System.Drawing.FontStyle.Bold);
        this.yapiTablosu.ColumnHeadersDefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.yapiTablosu.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(52, 152, 219);
        this.yapiTablosu.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
        this.yapiTablosu.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(235, 242, 247);
        this.yapiTablosu.RowHeadersVisible = false;
        this.yapiTablosu.RowTemplate.Height = 27;
        this.yapiTablosu.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
        this.yapiTablosu.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystrokeOrF2;
        this.yapiTablosu.Dock = System.Windows.Forms.DockStyle.Fill;
        this.yapiTablosu.Location = new System.Drawing.Point(3, 19);
        this.yapiTablosu.Size = new System.Drawing.Size(954, 232);
        this.yapiTablosu.Name = UiText.jh();
        this.yapiTablosu.TabIndex = 2;
        // The hidden photo-id column is added last, after the visible building columns.
        this.yapiTablosu.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.yapiAdSutunu, this.yapiYonSutunu, this.yapiMesafeSutunu, this.yapiKatSutunu, this.yapiBodrumSutunu, this.yapiTuruSutunu, this.temelTuruSutunu, this.temelDerinligiSutunu, this.yapiDurumSutunu, this.fotografKimligiSutunu });
        this.yapiTablosu.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.YapiHucresiDegisti);
        this.yapiTablosu.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.YapiSatiriSilindi);
        this.yapiTablosu.CurrentCellDirtyStateChanged += new System.EventHandler(this.YapiKirliDurumDegisti);
        // Only the buildings grid listens for current-cell changes, since only its rows have a
        // linked photo to show.
        this.yapiTablosu.CurrentCellChanged += new System.EventHandler(this.YapiGecerliHucreDegisti);
        // The parcel grid fills its group; the buildings grid goes into yapilarGrubu further down,
        // together with the photo panel.
        this.komsuParselGrubu.Controls.Add(this.komsuParselTablosu);
        // 
        // fotografPaneli
        // 
        this.fotografPaneli.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.fotografPaneli.Location = new System.Drawing.Point(3, 251);
        this.fotografPaneli.Size = new System.Drawing.Size(954, 36);
        this.fotografPaneli.Name = UiText.jI();
        // 
        // fotografEtiketi
        // 
        this.fotografEtiketi.Location = new System.Drawing.Point(6, 9);
        this.fotografEtiketi.Size = new System.Drawing.Size(170, 22);
        this.fotografEtiketi.Text = UiText.ji();
        this.fotografEtiketi.Name = UiText.jJ();
        // 
        // fotografKutusu
        // 
        this.fotografKutusu.Location = new System.Drawing.Point(180, 6);
        this.fotografKutusu.Size = new System.Drawing.Size(300, 23);
        // DropDownList allows picking only listed PhotoChoice items, so every selection carries a
        // known Id.
        this.fotografKutusu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.fotografKutusu.Name = UiText.jj();
        // Fires on every index change, including those made in code; FotografSecimiDegisti relies
        // on _yukleniyor to tell the two apart.
        this.fotografKutusu.SelectedIndexChanged += new System.EventHandler(this.FotografSecimiDegisti);
        // 
        // fotografIpucuEtiketi
        // 
        this.fotografIpucuEtiketi.Location = new System.Drawing.Point(490, 9);
        this.fotografIpucuEtiketi.Size = new System.Drawing.Size(460, 22);
        this.fotografIpucuEtiketi.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left
                    | System.Windows.Forms.AnchorStyles.Right);
        this.fotografIpucuEtiketi.Font = new System.Drawing.Font(UiText.n(), 8.5F, System.Drawing.FontStyle.Italic);
        this.fotografIpucuEtiketi.ForeColor = System.Drawing.Color.FromArgb(110, 120, 130);
        this.fotografIpucuEtiketi.Text = UiText.jK();
        this.fotografIpucuEtiketi.Name = UiText.jk();
        this.fotografPaneli.Controls.Add(this.fotografEtiketi);
        this.fotografPaneli.Controls.Add(this.fotografKutusu);
        this.fotografPaneli.Controls.Add(this.fotografIpucuEtiketi);
        // Docking is applied in reverse order of the Controls collection, so adding the grid
        // before the panel lets the panel take its strip at the bottom before the grid fills what
        // is left.
        this.yapilarGrubu.Controls.Add(this.yapiTablosu);
        this.yapilarGrubu.Controls.Add(this.fotografPaneli);
        // 
        // bilgilendirmeIpucuEtiketi
        // 
        this.bilgilendirmeIpucuEtiketi.Location = new System.Drawing.Point(12, 22);
        this.bilgilendirmeIpucuEtiketi.Size = new System.Drawing.Size(930, 22);
        this.bilgilendirmeIpucuEtiketi.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left
                    | System.Windows.Forms.AnchorStyles.Right);
        this.bilgilendirmeIpucuEtiketi.Font = new System.Drawing.Font(UiText.n(), 8.5F, System.Drawing.FontStyle.Italic);
        this.bilgilendirmeIpucuEtiketi.ForeColor = System.Drawing.Color.FromArgb(110, 120, 130);
        this.bilgilendirmeIpucuEtiketi.Text = UiText.jL();
        this.bilgilendirmeIpucuEtiketi.Name = UiText.jl();
        // 
        // bilgilendirmeKutusu
        // 
        this.bilgilendirmeKutusu.Location = new System.Drawing.Point(12, 46);
        this.bilgilendirmeKutusu.Size = new System.Drawing.Size(936, 94);
        this.bilgilendirmeKutusu.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                    | System.Windows.Forms.AnchorStyles.Left
                    | System.Windows.Forms.AnchorStyles.Right);
        // Multiline with AcceptsReturn, so Enter adds a new line instead of activating a form
        // default button; AlanlariOku stores this text untrimmed.
        this.bilgilendirmeKutusu.Multiline = true;
        this.bilgilendirmeKutusu.AcceptsReturn = true;
        this.bilgilendirmeKutusu.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.bilgilendirmeKutusu.Name = UiText.jM();
        this.bilgilendirmeKutusu.TextChanged += new System.EventHandler(this.AlanDegisti);
        this.bilgilendirmeGrubu.Controls.Add(this.bilgilendirmeIpucuEtiketi);
        this.bilgilendirmeGrubu.Controls.Add(this.bilgilendirmeKutusu);
        this.icerikPaneli.Controls.Add(this.adaGrubu);
        this.icerikPaneli.Controls.Add(this.komsuParselGrubu);
        this.icerikPaneli.Controls.Add(this.yapilarGrubu);
        this.icerikPaneli.Controls.Add(this.bilgilendirmeGrubu);
        // 
        // CevreSekmesi
        // 
        this.Controls.Add(this.icerikPaneli);
        this.Controls.Add(this.baslikPaneli);
        // Font-based autoscaling from a 7 by 15 base keeps the fixed pixel positions above in
        // proportion when the system font size differs.
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(238, 243, 247);
        this.Name = UiText.jm();
        this.Size = new System.Drawing.Size(1000, 700);
        ((System.ComponentModel.ISupportInitialize)(this.komsuParselTablosu)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.yapiTablosu)).EndInit();
        // Resumes without forcing an immediate layout; the pending layout happens when the control
        // is next laid out.
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Item type for fotografKutusu that pairs a photo id with its display label.
    /// </summary>
    private sealed class PhotoChoice
    {
        /// <summary>
        /// Matched against the hidden photo-id cell in FotografSeciminiTazele and written into it
        /// by FotografSecimiDegisti.
        /// </summary>
        public string Id = UiText.be();
        public string Text = UiText.be();

        /// <summary>
        /// The ComboBox shows each item's ToString because no DisplayMember is set, so Text is what
        /// appears in the list.
        /// </summary>
        public override string ToString() => Text;
    }
}
