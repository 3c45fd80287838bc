/*
 * A Windows Forms control that shows the ground-improvement results for a bound PlanDurumu across
 * grids on an upper and a lower tab control. Bagla stores the state and calls Tazele, which reads
 * durum.Proje, computes liquefaction once into SonSivilasma and then refills every view in a fixed
 * order. Because the liquefaction and settlement grids read SonSivilasma, that result must be
 * computed before they are filled. Fill methods such as OturmaTablosunuDoldur clear their grid
 * first, return early when their method does not apply or the calculation gives no rows, and
 * otherwise add one grid row per result row, plus bold summary rows in some tables. The control
 * runs no analysis itself: its button only raises AnalizIstendi for the host, and BoyutDegisti
 * keeps both splitters sized to the control's height.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Plan;
using vw = ua.vw;

namespace ZeminIyilestirme.Ui.Sekmeler;
public sealed partial class IyilestirmeSekmesi : UserControl
{    
    /// <summary>
    /// Null until Bagla is called; Tazele does nothing while it is null, so the grids stay as built
    /// by InitializeComponent.
    /// </summary>
    private PlanDurumu durum;

    /// <summary>
    /// Raised only by AnalizDugmesiTiklandi; the subscriber is expected to run the analysis and can
    /// then call Tazele to redraw the results.
    /// </summary>
    public event EventHandler AnalizIstendi;

    /// <summary>
    /// Set on every Tazele from Sivilasma.Hesapla and kept after the grids are filled, so callers
    /// can read the same result that the tables show.
    /// </summary>
    public SivilasmaSonucu SonSivilasma { get; private set; }

    public FinalZeminSonucu SonFinalZemin { get; private set; }

    /// <summary>
    /// Splits the upper result tabs from the lower panels; BoyutDegisti sets its splitter from the
    /// control height.
    /// </summary>
    private SplitContainer anaBolucu;

    private Panel ustPanel;

    private TabControl ustSekmeler;

    private TabPage sivilasmaSayfasi;

    private DataGridView sivilasmaTablosu;

    private DataGridViewTextBoxColumn sivilasmaDerinlikSutunu;

    private DataGridViewTextBoxColumn sivilasmaSptSutunu;

    private DataGridViewTextBoxColumn sivilasmaNSutunu;

    private DataGridViewTextBoxColumn sivilasmaTabakaSutunu;

    private DataGridViewTextBoxColumn sivilasmaArSutunu;

    private DataGridViewTextBoxColumn sivilasmaGZeminSutunu;

    private DataGridViewTextBoxColumn sivilasmaGJetSutunu;

    private DataGridViewTextBoxColumn sivilasmaGrSutunu;

    private DataGridViewTextBoxColumn sivilasmaKgBaezSutunu;

    private DataGridViewTextBoxColumn sivilasmaGamaRSutunu;

    private DataGridViewTextBoxColumn sivilasmaKgRayamajhiSutunu;

    private DataGridViewTextBoxColumn sivilasmaHesapGamaRSutunu;

    private DataGridViewTextBoxColumn sivilasmaKgSutunu;

    private DataGridViewTextBoxColumn sivilasmaBolgeSutunu;

    private TabPage ustSayfa2;

    private DataGridView ustTablo2;

    private DataGridViewTextBoxColumn ustTablo2Sutun1;

    private DataGridViewTextBoxColumn ustTablo2Sutun2;

    private DataGridViewTextBoxColumn ustTablo2Sutun3;

    private DataGridViewTextBoxColumn ustTablo2Sutun4;

    private DataGridViewTextBoxColumn ustTablo2Sutun5;

    private DataGridViewTextBoxColumn ustTablo2Sutun6;

    private DataGridViewTextBoxColumn ustTablo2Sutun7;

    private DataGridViewTextBoxColumn ustTablo2Sutun8;

    private DataGridViewTextBoxColumn ustTablo2Sutun9;

    private DataGridViewTextBoxColumn ustTablo2Sutun10;

    private DataGridViewTextBoxColumn ustTablo2Sutun11;

    private DataGridViewTextBoxColumn ustTablo2Sutun12;

    private TabPage oturmaSayfasi;

    private DataGridView oturmaTablosu;

    private DataGridViewTextBoxColumn oturmaDerinlikSutunu;

    private DataGridViewTextBoxColumn oturmaTabakaSutunu;

    private DataGridViewTextBoxColumn oturmaNSutunu;

    private DataGridViewTextBoxColumn oturmaKalinlikSutunu;

    private DataGridViewTextBoxColumn oturmaFsOnceSutunu;

    private DataGridViewTextBoxColumn oturmaEvOnceSutunu;

    private DataGridViewTextBoxColumn oturmaOnceSutunu;

    private DataGridViewTextBoxColumn oturmaFsSonraSutunu;

    private DataGridViewTextBoxColumn oturmaEvSonraSutunu;

    private DataGridViewTextBoxColumn oturmaSonraSutunu;

    private DataGridViewTextBoxColumn oturmaBolgeSutunu;

    private DataGridViewTextBoxColumn oturmaNotSutunu;

    private TabPage ustSayfa4;

    private DataGridView ustTablo4;

    private DataGridViewTextBoxColumn ustTablo4Sutun1;

    private DataGridViewTextBoxColumn ustTablo4Sutun2;

    private DataGridViewTextBoxColumn ustTablo4Sutun3;

    private DataGridViewTextBoxColumn ustTablo4Sutun4;

    private DataGridViewTextBoxColumn ustTablo4Sutun5;

    private DataGridViewTextBoxColumn ustTablo4Sutun6;

    private DataGridViewTextBoxColumn ustTablo4Sutun7;

    private DataGridViewTextBoxColumn ustTablo4Sutun8;

    private DataGridViewTextBoxColumn ustTablo4Sutun9;

    private DataGridViewTextBoxColumn ustTablo4Sutun10;

    private DataGridViewTextBoxColumn ustTablo4Sutun11;

    private TabPage ustSayfa5;

    private DataGridView ustTablo5;

    private DataGridViewTextBoxColumn ustTablo5Sutun1;

    private DataGridViewTextBoxColumn ustTablo5Sutun2;

    private DataGridViewTextBoxColumn ustTablo5Sutun3;

    private DataGridViewTextBoxColumn ustTablo5Sutun4;

    private DataGridViewTextBoxColumn ustTablo5Sutun5;

    private DataGridViewTextBoxColumn ustTablo5Sutun6;

    private DataGridViewTextBoxColumn ustTablo5Sutun7;

    private DataGridViewTextBoxColumn ustTablo5Sutun8;

    private DataGridViewTextBoxColumn ustTablo5Sutun9;

    private DataGridViewTextBoxColumn ustTablo5Sutun10;

    private DataGridViewTextBoxColumn ustTablo5Sutun11;

    private DataGridViewTextBoxColumn ustTablo5Sutun12;

    private DataGridViewTextBoxColumn ustTablo5Sutun13;

    private TabPage tasKolonSayfasi;

    private DataGridView tasKolonTablosu;

    private DataGridViewTextBoxColumn tasKolonZamanSutunu;

    private DataGridViewTextBoxColumn tasKolonKolonsuzSutunu;

    private DataGridViewTextBoxColumn tasKolonKolonluSutunu;

    private DataGridViewTextBoxColumn tasKolonNotSutunu;

    private TabPage vsHedefiSayfasi;

    private DataGridView vsHedefiTablosu;

    private DataGridViewTextBoxColumn vsDerinlikSutunu;

    private DataGridViewTextBoxColumn vsTabakaSutunu;

    private DataGridViewTextBoxColumn vsCsrSutunu;

    private DataGridViewTextBoxColumn vsGerekliCrrSutunu;

    private DataGridViewTextBoxColumn vsVs1Sutunu;

    private DataGridViewTextBoxColumn vsGerekliVs1Sutunu;

    private DataGridViewTextBoxColumn vsHedefVsSutunu;

    private DataGridViewTextBoxColumn vsDurumSutunu;

    private DataGridViewTextBoxColumn vsNotSutunu;

    private TabPage ustSayfa8;

    private DataGridView ustTablo8;

    private DataGridViewTextBoxColumn ustTablo8Sutun1;

    private DataGridViewTextBoxColumn ustTablo8Sutun2;

    private DataGridViewTextBoxColumn ustTablo8Sutun3;

    private DataGridViewTextBoxColumn ustTablo8Sutun4;

    private DataGridViewTextBoxColumn ustTablo8Sutun5;

    private DataGridViewTextBoxColumn ustTablo8Sutun6;

    private DataGridViewTextBoxColumn ustTablo8Sutun7;

    private DataGridViewTextBoxColumn ustTablo8Sutun8;

    private DataGridViewTextBoxColumn ustTablo8Sutun9;

    private DataGridViewTextBoxColumn ustTablo8Sutun10;

    private DataGridViewTextBoxColumn ustTablo8Sutun11;

    private DataGridViewTextBoxColumn ustTablo8Sutun12;

    private TabPage ustSayfa9;

    private DataGridView ustTablo9;

    private DataGridViewTextBoxColumn ustTablo9Sutun1;

    private DataGridViewTextBoxColumn ustTablo9Sutun2;

    private DataGridViewTextBoxColumn ustTablo9Sutun3;

    private DataGridViewTextBoxColumn ustTablo9Sutun4;

    private DataGridViewTextBoxColumn ustTablo9Sutun5;

    private DataGridViewTextBoxColumn ustTablo9Sutun6;

    private DataGridViewTextBoxColumn ustTablo9Sutun7;

    private DataGridViewTextBoxColumn ustTablo9Sutun8;

    private DataGridViewTextBoxColumn ustTablo9Sutun9;

    private DataGridViewTextBoxColumn ustTablo9Sutun10;

    private TabPage ustSayfa10;

    private ListBox ustListe;

    private Label ustListeEtiketi;

    private Panel dugmePaneli;

    private Button analizDugmesi;

    private Label bilgiEtiketi;

    /// <summary>
    /// Splits the two lower tab controls; BoyutDegisti places its splitter at 45% of its own
    /// height.
    /// </summary>
    private SplitContainer altBolucu;

    private Panel altPanel1;

    private TabControl altSekmeler1;

    private TabPage alt1Sayfa1;

    private DataGridView alt1Tablo1;

    private DataGridViewTextBoxColumn alt1Tablo1Sutun1;

    private DataGridViewTextBoxColumn alt1Tablo1Sutun2;

    private DataGridViewTextBoxColumn alt1Tablo1Sutun3;

    private TabPage alt1Sayfa2;

    private DataGridView alt1Tablo2;

    private DataGridViewTextBoxColumn alt1Tablo2Sutun1;

    private DataGridViewTextBoxColumn alt1Tablo2Sutun2;

    private DataGridViewTextBoxColumn alt1Tablo2Sutun3;

    private Panel altPanel2;

    private TabControl altSekmeler2;

    private TabPage alt2Sayfa1;

    private DataGridView alt2Tablo1;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun1;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun2;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun3;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun4;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun5;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun6;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun7;

    private DataGridViewTextBoxColumn alt2Tablo1Sutun8;

    private TabPage alt2Sayfa2;

    private DataGridView alt2Tablo2;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun1;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun2;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun3;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun4;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun5;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun6;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun7;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun8;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun9;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun10;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun11;

    private DataGridViewTextBoxColumn alt2Tablo2Sutun12;

    private TabPage alt2Sayfa3;

    private DataGridView alt2Tablo3;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun1;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun2;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun3;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun4;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun5;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun6;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun7;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun8;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun9;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun10;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun11;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun12;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun13;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun14;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun15;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun16;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun17;

    private DataGridViewTextBoxColumn alt2Tablo3Sutun18;

    private TabPage alt2Sayfa4;

    private DataGridView alt2Tablo4;

    private DataGridViewTextBoxColumn alt2Tablo4Sutun1;

    private DataGridViewTextBoxColumn alt2Tablo4Sutun2;

    private DataGridViewTextBoxColumn alt2Tablo4Sutun3;

    private DataGridViewTextBoxColumn alt2Tablo4Sutun4;

    /// <summary>
    /// Builds the designer layout first, because the calls that follow need the grids to exist;
    /// then text wrapping is applied to the whole control and each of the fifteen grids is passed
    /// to SiralamayiKapat.
    /// </summary>
    public IyilestirmeSekmesi()
	{
		InitializeComponent();
		TabloDavranisi.SarmaUygula(this);
		// Rows are added in a meaningful order, with a header row first and a totals or summary
		// row last in some tables, so the order shown must stay the order of insertion.
		TabloDavranisi.SiralamayiKapat(sivilasmaTablosu);
		TabloDavranisi.SiralamayiKapat(ustTablo2);
		TabloDavranisi.SiralamayiKapat(ustTablo8);
		TabloDavranisi.SiralamayiKapat(ustTablo9);
		TabloDavranisi.SiralamayiKapat(ustTablo4);
		TabloDavranisi.SiralamayiKapat(ustTablo5);
		TabloDavranisi.SiralamayiKapat(oturmaTablosu);
		TabloDavranisi.SiralamayiKapat(tasKolonTablosu);
		TabloDavranisi.SiralamayiKapat(vsHedefiTablosu);
		TabloDavranisi.SiralamayiKapat(alt1Tablo1);
		TabloDavranisi.SiralamayiKapat(alt1Tablo2);
		TabloDavranisi.SiralamayiKapat(alt2Tablo1);
		TabloDavranisi.SiralamayiKapat(alt2Tablo2);
		TabloDavranisi.SiralamayiKapat(alt2Tablo3);
		TabloDavranisi.SiralamayiKapat(alt2Tablo4);
	}

	/// <summary>
	/// The null-conditional invoke means a click with no subscriber does nothing instead of
	/// throwing.
	/// </summary>
	private void AnalizDugmesiTiklandi(object gonderen, EventArgs args)
	{
		AnalizIstendi?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Keeps the lower area at a fixed size and lets the upper tabs take the rest of the height.
	/// </summary>
	private void BoyutDegisti(object gonderen, EventArgs args)
	{
		// SplitterDistance throws when the value falls outside what the splitter allows, for
		// example while the control is still very small during layout; the empty catch then leaves
		// the previous positions as they were.
		try
		{
			// The lower part gets 430 pixels and the upper part never drops below 180; for a
			// height of 1000 the distance is 570, while a height of 500 gives 70, which is raised
			// to 180.
			anaBolucu.SplitterDistance = Math.Max(180, anaBolucu.Height - 430);
			// The first lower panel gets 45% of the height but at least 120: a height of 600 gives
			// 270, and 200 gives 90, which is raised to 120.
			altBolucu.SplitterDistance = Math.Max(120, (int)(altBolucu.Height * 0.45));
		}
		catch
		{
		}
	}

	/// <summary>
	/// Binding replaces any earlier state and redraws at once, so a newly bound plan never shows
	/// the old rows.
	/// </summary>
	public void Bagla(PlanDurumu durum)
	{
		this.durum = durum;
		Tazele();
	}

	/// <summary>
	/// Rebuilds every view from scratch on each call, so it is safe to call after any change to the
	/// project or to the plan.
	/// </summary>
	public void Tazele()
	{
		if (durum == null)
		{
			return;
		}
		ProjeModeli proje = durum.Proje;
		// Must run before the liquefaction and settlement fillers below, which read SonSivilasma
		// instead of computing it again.
		SonSivilasma = Sivilasma.Hesapla(proje);
		SivilasmaTablosunuDoldur();
		SivilasmaSatirlariniDoldur();
		OturmaTablosunuDoldur(proje);
		TasKolonTablosunuDoldur(proje);
		VsHedefiTablosunuDoldur(proje);
		YapisalKolonTablosunuDoldur();
		OturmaAyrintisiniDoldur();
		UyariListesiniDoldur(proje);
		KolonKapasiteOzetiniDoldur(proje);
		FinalOzetiDoldur();
		KolonListesiniDoldur(proje);
		TabakaListesiniDoldur(proje);
		KompozitTablosunuDoldur(proje);
		KapasiteTabakaTablosunuDoldur(proje);
		ImalatTablosunuDoldur(proje);
		BilgiEtiketiniYaz(proje);
	}

	/// <summary>
	/// Uses the current culture, so decimal separators follow the user's locale; 3.14159 with the
	/// default pattern becomes 3.142, or 3,142 where a comma is the separator.
	/// </summary>
	private static string Bicim(double deger, string bicim = "0.###")
	{
		return deger.ToString(bicim, CultureInfo.CurrentCulture);
	}

	/// <summary>
	/// Rows.Add() returns the index of the new empty row, and the row at that index is returned so
	/// callers can fill its cells by column name.
	/// </summary>
	private static DataGridViewRow Yeni(DataGridView tablo)
	{
		return tablo.Rows[tablo.Rows.Add()];
	}

    /// <summary>
    /// Leaves the grid empty when no result exists or the result reports it was not checked.
    /// </summary>
    private void SivilasmaTablosunuDoldur()
	{
		sivilasmaTablosu.Rows.Clear();
		SivilasmaSonucu sivilasma = SonSivilasma;
		if (sivilasma == null || !sivilasma.Denetlendi)
		{
			return;
		}
		foreach (SivilasmaSatiri satir in sivilasma.Satirlar)
		{
			var dataGridViewRow = Yeni(sivilasmaTablosu);
			dataGridViewRow.Cells[vw.DA()].Value = Bicim(satir.DerinlikM, vw.aA());
			// An SPT number of zero or less is shown as a fixed text instead of the number.
			dataGridViewRow.Cells[vw.De()].Value = ((satir.SptNo <= 0) ? vw.cR() : satir.SptNo.ToString());
			dataGridViewRow.Cells[vw.cL()].Value = Bicim(satir.N, vw.al());
			dataGridViewRow.Cells[vw.bA()].Value = satir.TabakaAdi;
			dataGridViewRow.Cells[vw.DF()].Value = Bicim(satir.Ar, vw.Df());
			// Both stiffness values are divided by 1000 before formatting, so 45000 becomes 45
			// before the pattern is applied.
			dataGridViewRow.Cells[vw.DG()].Value = Bicim(satir.GZeminKpa / 1000.0, vw.aA());
			dataGridViewRow.Cells[vw.Dg()].Value = Bicim(satir.GJetKpa / 1000.0, vw.al());
			dataGridViewRow.Cells[vw.DH()].Value = Bicim(satir.Gr, vw.Cx());
			dataGridViewRow.Cells[vw.Dh()].Value = Bicim(satir.KgBaez, vw.Df());
			dataGridViewRow.Cells[vw.DI()].Value = Bicim(satir.GamaR, vw.Di());
			dataGridViewRow.Cells[vw.DJ()].Value = Bicim(satir.KgRayamajhi, vw.Df());
			dataGridViewRow.Cells[vw.Dj()].Value = Bicim(satir.HesapGamaR, vw.Di());
			dataGridViewRow.Cells[vw.DK()].Value = Bicim(satir.Kg, vw.Df());
			// The zone text is one of two fixed texts chosen by IyilestirilmisBolgede; for rows
			// excluded from the decision, a further text and KararDisiNedeni are appended.
			dataGridViewRow.Cells[vw.cP()].Value = ((satir.IyilestirilmisBolgede ? vw.cQ() : vw.cp()) + (satir.DuyarsizKararDisi ? (vw.l() + satir.KararDisiNedeni) : vw.BI()));
			// Rows outside the improved zone, or excluded from the decision, are dimmed so that
			// only the rows that count stand out.
			if (!satir.IyilestirilmisBolgede || satir.DuyarsizKararDisi)
			{
				((DataGridViewBand)dataGridViewRow).DefaultCellStyle.ForeColor = Tema.SolukMetin;
			}
		}
	}

	/// <summary>
	/// Settlement uses the liquefaction result computed in Tazele; without a checked result,
	/// settlement is not computed at all.
	/// </summary>
	private void OturmaTablosunuDoldur(ProjeModeli proje)
	{
		oturmaTablosu.Rows.Clear();
		SivilasmaSonucu sivilasma = SonSivilasma;
		if (sivilasma == null || !sivilasma.Denetlendi)
		{
			A(vw.cj());
			return;
		}
		var sonuc = SivilasmaOturmasi.Hesapla(proje, sivilasma);
		// A failed calculation and an empty result are handled the same way: the calculation's
		// notes are joined into a single message.
		if (!sonuc.Hesaplandi || sonuc.Satirlar.Count == 0)
		{
			A(vw.cK() + string.Join(vw.aZ(), sonuc.Notlar));
			return;
		}
		foreach (var satir in sonuc.Satirlar)
		{
			var dataGridViewRow = Yeni(oturmaTablosu);
			// The result row holds an elevation (KotM); proje.Zemin.Derinlik turns it into a depth
			// so this column matches the depth column of the liquefaction grid.
			dataGridViewRow.Cells[vw.ck()].Value = Bicim(proje.Zemin.Derinlik(satir.KotM), vw.aA());
			dataGridViewRow.Cells[vw.bA()].Value = satir.Tabaka;
			dataGridViewRow.Cells[vw.cL()].Value = Bicim(satir.N, vw.al());
			dataGridViewRow.Cells[vw.cl()].Value = Bicim(satir.KalinlikM, vw.aA());
			dataGridViewRow.Cells[vw.cM()].Value = Bicim(satir.FsOnce, vw.Cx());
			// The strain ratios are multiplied by 100 before formatting, so 0.025 is shown as 2.5.
			dataGridViewRow.Cells[vw.cm()].Value = Bicim(satir.EvOnce * 100.0, vw.Cx());
			dataGridViewRow.Cells[vw.cN()].Value = Bicim(satir.OturmaOnceCm, vw.Cx());
			dataGridViewRow.Cells[vw.cn()].Value = Bicim(satir.FsSonra, vw.Cx());
			dataGridViewRow.Cells[vw.cO()].Value = Bicim(satir.EvSonra * 100.0, vw.Cx());
			dataGridViewRow.Cells[vw.co()].Value = Bicim(satir.OturmaSonraCm, vw.Cx());
			dataGridViewRow.Cells[vw.cP()].Value = (satir.BolgeIcinde ? vw.cQ() : vw.cp());
			dataGridViewRow.Cells[vw.cq()].Value = satir.Not;
			// Rows outside the improvement zone get the warning colour; a non-liquefiable row
			// below overrides this with the dimmed colour, because that colour is set later.
			if (!satir.BolgeIcinde)
			{
				((DataGridViewBand)dataGridViewRow).DefaultCellStyle.ForeColor = Tema.Uyari;
			}
			// Only non-liquefiable layers go on; their six before and after cells, written above,
			// are overwritten with a fixed text.
			if (!satir.Sivilasmaz)
			{
				continue;
			}
			// These are the same six column keys used for the safety factor, strain and settlement
			// cells above, so the computed values are replaced rather than extra cells added.
			string[] array = new string[6]
			{
				vw.cM(),
				vw.cm(),
				vw.cN(),
				vw.cn(),
				vw.cO(),
				vw.co()
			};
			foreach (string columnName in array)
			{
				dataGridViewRow.Cells[columnName].Value = vw.cR();
			}
			((DataGridViewBand)dataGridViewRow).DefaultCellStyle.ForeColor = Tema.SolukMetin;
		}
		// The totals row is added after all layer rows, so it is always last; it carries the
		// before and after settlement totals and the reduction percentage in the note column.
		var dataGridViewRow2 = Yeni(oturmaTablosu);
		dataGridViewRow2.Cells[vw.bA()].Value = vw.cr();
		dataGridViewRow2.Cells[vw.cN()].Value = Bicim(sonuc.ToplamOnceCm, vw.aA());
		dataGridViewRow2.Cells[vw.co()].Value = Bicim(sonuc.ToplamSonraCm, vw.aA());
		dataGridViewRow2.Cells[vw.cq()].Value = vw.cS() + Bicim(sonuc.AzalmaYuzde, vw.al());
		((DataGridViewBand)dataGridViewRow2).DefaultCellStyle.Font = Tema.Baslik(8.5f);
	}

	/// <summary>
	/// Filled only when the project's method is TasKolon; any other method returns after a single
	/// call, without computing drainage.
	/// </summary>
	private void TasKolonTablosunuDoldur(ProjeModeli proje)
	{
		tasKolonTablosu.Rows.Clear();
		if (proje.Yontem != IyilestirmeYontemi.TasKolon)
		{
			a(vw.cs());
			return;
		}
		var sonuc = TasKolonDren.Hesapla(proje);
		if (!sonuc.Hesaplandi)
		{
			a(vw.cK() + string.Join(vw.aZ(), sonuc.Notlar));
			return;
		}
		var dataGridViewRow = Yeni(tasKolonTablosu);
		// A bold header row puts the consolidation inputs (Cv, Ch, De, F and the drainage path)
		// into the note column, above the time rows.
		dataGridViewRow.Cells[vw.cq()].Value = vw.cT() + Bicim(sonuc.CvM2Yil, vw.aA()) + vw.ct() + Bicim(sonuc.ChM2Yil, vw.aA()) + vw.cU() + Bicim(sonuc.DeM, vw.aA()) + vw.cu() + vw.cV() + Bicim(sonuc.F, vw.Cx()) + vw.cv() + Bicim(sonuc.DrenajYoluM, vw.aA()) + vw.u();
		((DataGridViewBand)dataGridViewRow).DefaultCellStyle.Font = Tema.Baslik(8.5f);
		foreach (TasKolonDren.Satir item in sonuc.Satirlar)
		{
			DataGridViewRow dataGridViewRow2 = Yeni(tasKolonTablosu);
			dataGridViewRow2.Cells[vw.cW()].Value = Bicim(item.TYil, vw.aA());
			// The degrees of consolidation are multiplied by 100, so 0.62 is shown as 62.
			dataGridViewRow2.Cells[vw.cw()].Value = Bicim(item.KolonsuzU * 100.0, vw.al());
			dataGridViewRow2.Cells[vw.cX()].Value = Bicim(item.KolonluU * 100.0, vw.al());
		}
		// A closing bold row compares the two t90 times and puts the speed factor and the
		// calculation's notes in the note column.
		var dataGridViewRow3 = Yeni(tasKolonTablosu);
		dataGridViewRow3.Cells[vw.cW()].Value = vw.cx();
		dataGridViewRow3.Cells[vw.cw()].Value = Bicim(sonuc.T90KolonsuzYil, vw.Cx()) + vw.cY();
		dataGridViewRow3.Cells[vw.cX()].Value = Bicim(sonuc.T90KolonluYil, vw.U()) + vw.cY();
		dataGridViewRow3.Cells[vw.cq()].Value = ZiDil.K(vw.cy(), sonuc.HizKati) + vw.cZ() + string.Join(vw.aZ(), sonuc.Notlar);
		((DataGridViewBand)dataGridViewRow3).DefaultCellStyle.Font = Tema.Baslik(8.5f);
	}

	/// <summary>
	/// Filled only when the project's method is Enjeksiyon; otherwise it returns after a single
	/// call, without computing a target.
	/// </summary>
	private void VsHedefiTablosunuDoldur(ProjeModeli proje)
	{
		vsHedefiTablosu.Rows.Clear();
		if (proje.Yontem != IyilestirmeYontemi.Enjeksiyon)
		{
			B(vw.cz());
			return;
		}
		var sonuc = VsHedefi.Hesapla(proje);
		// As with settlement, a failed result and an empty result both show the calculation's
		// joined notes.
		if (!sonuc.Hesaplandi || sonuc.Satirlar.Count == 0)
		{
			B(vw.cK() + string.Join(vw.aZ(), sonuc.Notlar));
			return;
		}
		foreach (var satir in sonuc.Satirlar)
		{
			var dataGridViewRow = Yeni(vsHedefiTablosu);
			dataGridViewRow.Cells[vw.DA()].Value = Bicim(satir.DerinlikM, vw.aA());
			dataGridViewRow.Cells[vw.bA()].Value = satir.Tabaka;
			// Values at or below 1E-09, meaning zero or negative, count as not available and are
			// shown as a fixed text instead of a number.
			dataGridViewRow.Cells[vw.Da()].Value = ((satir.Csr > 1E-09) ? Bicim(satir.Csr, vw.Cx()) : vw.cR());
			dataGridViewRow.Cells[vw.DB()].Value = ((satir.GerekliCrr > 1E-09) ? Bicim(satir.GerekliCrr, vw.Cx()) : vw.cR());
			dataGridViewRow.Cells[vw.Db()].Value = ((satir.Vs1YildizMs > 1E-09) ? Bicim(satir.Vs1YildizMs, vw.ce()) : vw.cR());
			// The required Vs1 and the target Vs are shown only for rows whose state is Hedefli;
			// all other rows get the fixed text.
			dataGridViewRow.Cells[vw.DC()].Value = ((satir.Durum == VsHedefi.SatirDurumu.Hedefli) ? Bicim(satir.GerekliVs1Ms, vw.ce()) : vw.cR());
			dataGridViewRow.Cells[vw.Dc()].Value = ((satir.Durum == VsHedefi.SatirDurumu.Hedefli) ? Bicim(satir.HedefVsMs, vw.ce()) : vw.cR());
			// The state text covers Hedefli and Gosterilemez explicitly, and the default case
			// covers any other state.
			dataGridViewRow.Cells[vw.DD()].Value = satir.Durum switch
			{
				VsHedefi.SatirDurumu.Hedefli => vw.Dd(), 
				VsHedefi.SatirDurumu.Gosterilemez => vw.cG(), 
				_ => vw.DE(), 
			};
			dataGridViewRow.Cells[vw.cq()].Value = satir.Not;
			// Rows whose target cannot be shown are coloured as warnings so they stand out from
			// the target rows.
			if (satir.Durum == VsHedefi.SatirDurumu.Gosterilemez)
			{
				((DataGridViewBand)dataGridViewRow).DefaultCellStyle.ForeColor = Tema.Uyari;
			}
		}
	}
}
