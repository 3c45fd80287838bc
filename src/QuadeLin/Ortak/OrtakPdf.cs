using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace QuadeLin.Ortak;

/// <summary>
/// Hazır DOCX raporlarını tek noktadan PDF'e çevirir. Çeviri önce Windows'ta yerel Word'ün
/// otomasyonuyla, o olmazsa LibreOffice headless ile yapılır.
/// Çeviri başarısız olursa sessizce başka biçime düşülmez: çağırana açık bir hata metni döner.
/// </summary>
public static class OrtakPdf
{
	public const string PdfFiltresi = "PDF (*.pdf)|*.pdf";

	/// <summary>Ne Word ne LibreOffice ile PDF üretilemediğinde gösterilen mesaj.</summary>
	public static string GerekliMesaji => OrtakDil.Sec(
		"Yerel PDF üretimi için Microsoft Word veya LibreOffice kurulu olmalıdır.",
		"Microsoft Word or LibreOffice must be installed for local PDF generation.");

	/// <summary>
	/// Null or empty yol gives false. The extension check ignores case.
	/// </summary>
	public static bool PdfMi(string yol)
		=> !string.IsNullOrEmpty(yol)
			&& string.Equals(Path.GetExtension(yol), ".pdf", StringComparison.OrdinalIgnoreCase);

	/// <summary>PDF yolu için aynı adlı .docx yolu; PDF değilse yol aynen döner.</summary>
	public static string DocxYolu(string yol)
		=> PdfMi(yol) ? Path.ChangeExtension(yol, ".docx") : yol;

	/// <summary>
	/// Hazır raporu PDF'e çevirir. Önce Word (yalnız Windows), sonra LibreOffice denenir;
	/// ikisi de olmazsa denemelerin hataları birleştirilip döndürülür.
	/// </summary>
	public static bool DocxtenPdf(string docxYolu, string pdfYolu, out string hata)
	{
		hata = string.Empty;
		try
		{
			if (string.IsNullOrWhiteSpace(docxYolu) || !File.Exists(docxYolu))
			{
				hata = OrtakDil.Sec("PDF kaynak dosyası üretilmedi:\n", "PDF source file was not generated:\n") + docxYolu;
				return false;
			}
			if (string.IsNullOrWhiteSpace(pdfYolu))
			{
				hata = OrtakDil.Sec("PDF hedef yolu boş.", "PDF target path is empty.");
				return false;
			}

			// Word and soffice resolve relative paths against their own working directory, so both
			// paths are made absolute first.
			docxYolu = Path.GetFullPath(docxYolu);
			pdfYolu = Path.GetFullPath(pdfYolu);
			var hedef = Path.GetDirectoryName(pdfYolu);
			if (!string.IsNullOrEmpty(hedef)) Directory.CreateDirectory(hedef);
			// Eski PDF kalmışsa araç "zaten kilitli/var" diye takılmasın ya da eski içeriği yeni PDF sanılmasın.
			if (File.Exists(pdfYolu))
			{
				try { File.Delete(pdfYolu); }
				catch (Exception ex)
				{
					hata = OrtakDil.Sec("PDF dosyası şu an kilitli (açıksa kapatın):\n", "PDF file is locked (close it if open):\n") + ex.Message;
					return false;
				}
			}

			// Headless ortamda hiçbir çevirici denenmez.
			if (Environment.GetEnvironmentVariable("GALLETEC_HEADLESS") == "1")
			{
				hata = GerekliMesaji;
				return false;
			}

			var denemeler = new List<string>();
			// Windows'ta Word varsa önce raporları üreten aynı motorla PDF almayı dene.
			if (OperatingSystem.IsWindows())
			{
				if (WordIle(docxYolu, pdfYolu, out var wordHata)) return true;
				if (!string.IsNullOrEmpty(wordHata)) denemeler.Add("Word: " + wordHata);
			}

			// Word yoksa veya çıktı üretemediyse LibreOffice denenir.
			var soffice = LibreOfficeBul();
			if (soffice != null)
			{
				if (LibreOfficeIle(soffice, docxYolu, pdfYolu, out var libreHata)) return true;
				denemeler.Add("LibreOffice: " + libreHata);
			}

			// A missing Word ProgID or missing soffice adds nothing to denemeler, so an empty list
			// means no converter was found at all. Otherwise each attempt's error is joined with "
			// | ".
			hata = denemeler.Count == 0
				? GerekliMesaji
				: OrtakDil.Sec("PDF üretilemedi → ", "PDF could not be generated → ") + " | " + string.Join(" | ", denemeler);
			return false;
		}
		catch (Exception ex)
		{
			hata = OrtakDil.Sec("PDF üretilemedi: ", "PDF could not be produced: ") + ex.Message;
			return false;
		}
	}

	private static bool PdfVar(string yol)
	{
		// A zero-length file counts as no PDF. So does any IO error.
		try { return File.Exists(yol) && new FileInfo(yol).Length > 0; }
		catch { return false; }
	}

	/// <summary>
	/// Word COM otomasyonunu ayrı bir STA iş parçacığında çalıştırır. Süre ZamanAsimiMs içinde
	/// dolmazsa beklemeden vazgeçilir ve çağıran bir sonraki çeviriciye geçer.
	/// </summary>
	[SupportedOSPlatform("windows")]
	private static bool WordIle(string docx, string pdf, out string hata)
	{
		Type? tip;
		hata = string.Empty;
		try { tip = Type.GetTypeFromProgID("Word.Application"); }
		catch { tip = null; }
		if (tip == null) return false;

		string? atlanan = null;
		bool sonuc = false;
		var svc = new System.Threading.Thread(() =>
		{
			try { sonuc = WordCalistir(tip, docx, pdf, out atlanan); }
			catch (Exception ex) { atlanan = ex.Message; sonuc = false; }
		}) { IsBackground = true, Name = "word-pdf" };
		// Word COM automation is called from an STA thread, so it runs on its own thread rather
		// than the caller's.
		svc.SetApartmentState(System.Threading.ApartmentState.STA);
		svc.Start();
		// Join only bounds the wait. On timeout the STA thread is left running, and IsBackground
		// lets the application exit without waiting for it.
		if (!svc.Join(ZamanAsimiMs))
		{
			hata = OrtakDil.Sec("Word PDF üretimi zaman aşımına uğradı.", "Word PDF generation timed out.");
			return false;
		}
		hata = atlanan ?? string.Empty;
		// A true result from WordCalistir still counts only if a non-empty PDF exists at the
		// target.
		return sonuc && PdfVar(pdf);
	}

	/// <summary>
	/// Belgeyi Word'de görünmez ve salt okunur açar, alanları ve içindekiler tablolarını günceller,
	/// PDF olarak dışa aktarır; sonunda belgeyi kaydetmeden kapatıp Word'den çıkar.
	/// </summary>
	[SupportedOSPlatform("windows")]
	private static bool WordCalistir(Type tip, string docx, string pdf, out string hata)
	{
		hata = null;
		dynamic? firguncu = null;
		dynamic? belgeler = null;
		dynamic? belge = null;
		try
		{
			firguncu = Activator.CreateInstance(tip);
			if (firguncu == null) { hata = "Word COM nesnesi başlatılamadı."; return false; }

			// Word görünmeden ve uyarı penceresi açmadan çalışsın.
			try
			{
				firguncu.Visible = false;
				firguncu.DisplayAlerts = 0; // wdAlertsNone
			}
			catch { }

			belgeler = firguncu.Documents;
			belge = belgeler.Open(docx, ConfirmConversions: false, ReadOnly: true, AddToRecentFiles: false, Visible: false);
			if (belge == null) { hata = "Word belgesi açılamadı."; return false; }

			// Alanlar ve içindekiler tabloları PDF'e güncel değerleriyle geçsin.
			try { belge.Fields.Update(); }
			catch { }
			try
			{
				foreach (dynamic icindekiler in belge.TablesOfContents)
				{
					try { icindekiler.Update(); }
					finally { Birak(icindekiler); }
				}
			}
			catch { }

			belge.ExportAsFixedFormat(pdf, 17); // wdExportFormatPDF
			return PdfVar(pdf);
		}
		catch (Exception ex) { hata = ex.Message; return false; }
		finally
		{
			// Close(false) discards the in-memory changes made by the field and TOC updates, so
			// the DOCX stays as it was.
			try { if (belge != null) belge.Close(false); }
			catch { }
			Birak(belge);
			Birak(belgeler);
			try { if (firguncu != null) firguncu.Quit(false); }
			catch { }
			Birak(firguncu);
			// Collecting after the final releases lets remaining runtime callable wrappers go, so
			// the Word process can exit.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}

	[SupportedOSPlatform("windows")]
	private static void Birak(object? o)
	{
		try { if (o != null && Marshal.IsComObject(o)) Marshal.FinalReleaseComObject(o); }
		catch { }
	}

	/// <summary>
	/// Sistemde kurulu soffice komut dosyasını bulur: önce PATH'e bakılır, yoksa tipik kurulum konumları
	/// (macOS/Linux/Windows) denenir; hiçbiri yoksa null döner.
	/// </summary>
	public static string? LibreOfficeBul()
	{
		try
		{
			// On Windows both soffice.exe and the console variant soffice.com are accepted.
			var adlar = OperatingSystem.IsWindows() ? new[] { "soffice.exe", "soffice.com" } : new[] { "soffice", "libreoffice" };
			foreach (var gezi in (Environment.GetEnvironmentVariable("PATH") ?? string.Empty)
				.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries))
			{
				foreach (var ad in adlar)
				{
					// Quotes are trimmed because PATH entries may be quoted.
					var aday = Path.Combine(gezi.Trim('"'), ad);
					if (File.Exists(aday)) return aday;
				}
			}

			var kokler = new List<string>();
			if (OperatingSystem.IsWindows())
			{
				foreach (var pf in new[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) })
					if (!string.IsNullOrEmpty(pf)) kokler.Add(Path.Combine(pf, "LibreOffice", "program", "soffice.exe"));
			}
			else if (OperatingSystem.IsMacOS())
			{
				kokler.Add("/Applications/LibreOffice.app/Contents/MacOS/soffice");
			}
			else
			{
				kokler.Add("/usr/bin/soffice");
				kokler.Add("/usr/lib/libreoffice/program/soffice");
				kokler.Add("/opt/libreoffice/program/soffice");
				kokler.Add("/usr/local/bin/soffice");
				// Snap paketi
				if (Directory.Exists("/snap"))
					kokler.AddRange(Directory.GetDirectories("/snap", "libreoffice*").Select(d => Path.Combine(d, "program", "soffice")));
			}
			// The first existing candidate wins, in the order they were added.
			return kokler.FirstOrDefault(File.Exists);
		}
		catch { return null; }
	}

	/// <summary>Aynı ada (.docx→.pdf) dönüştürür; LibreOffice kendi ismini belirleyemediği için geçici bir dizine çıkarıp taşırız.</summary>
	private static bool LibreOfficeIle(string soffice, string docx, string pdf, out string hata)
	{
		hata = string.Empty;
		var gecici = OrtakKullaniciKoku.GeciciKlasor("gemcinpdf");
		try
		{
			// Yolda boşluk olsa da ArgumentList LibreOffice profil URI'sini tek öğe olarak geçirir.
			var cikis = Path.Combine(gecici, "cikti");
			var profil = Path.Combine(gecici, "profil");
			Directory.CreateDirectory(cikis);
			Directory.CreateDirectory(profil);

			var baslat = new ProcessStartInfo
			{
				FileName = soffice,
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			// A private profile under the temp folder keeps this run apart from any profile
			// LibreOffice is already using. UserInstallation takes a file URI, not a plain path.
			baslat.ArgumentList.Add("-env:UserInstallation=" + new Uri(profil).AbsoluteUri);
			baslat.ArgumentList.Add("--headless");
			baslat.ArgumentList.Add("--norestore");
			baslat.ArgumentList.Add("--convert-to");
			baslat.ArgumentList.Add("pdf");
			baslat.ArgumentList.Add("--outdir");
			baslat.ArgumentList.Add(cikis);
			baslat.ArgumentList.Add(docx);

			using var islem = Process.Start(baslat);
			if (islem == null) { hata = OrtakDil.Sec("LibreOffice işlemi başlatılamadı.", "Could not start the LibreOffice process."); return false; }
			// Both redirected streams are read asynchronously so the pipes keep draining and
			// soffice cannot block on a full buffer before WaitForExit returns.
			var hataOkuma = islem.StandardError.ReadToEndAsync();
			islem.StandardOutput.ReadToEndAsync();

			if (!islem.WaitForExit(ZamanAsimiMs))
			{
				// Kill(true) ends the whole process tree, not just the launched soffice.
				try { islem.Kill(true); } catch { }
				hata = OrtakDil.Sec("LibreOffice PDF dönüşümü zaman aşımına uğradı.", "LibreOffice PDF conversion timed out.");
				return false;
			}

			// soffice names its output after the input, so "rapor.docx" becomes "cikti/rapor.pdf".
			var olusan = Path.Combine(cikis, Path.GetFileNameWithoutExtension(docx) + ".pdf");
			if (!PdfVar(olusan))
			{
				// Stderr gets at most 2 seconds more. If it is still unread, the error carries no
				// detail.
				var ayrinti = hataOkuma.Wait(2000) ? hataOkuma.Result.Trim() : string.Empty;
				hata = OrtakDil.Sec("LibreOffice PDF üretmedi", "LibreOffice did not produce a PDF")
					+ (ayrinti.Length > 0 ? ": " + ayrinti : string.Empty);
				return false;
			}

			// The move overwrites the target, which was already deleted earlier.
			File.Move(olusan, pdf, true);
			return PdfVar(pdf);
		}
		catch (Exception ex) { hata = ex.Message; return false; }
		finally
		{
			// Deleting the temp folder also removes the profile and any leftover output. A failure
			// here is ignored.
			try { if (Directory.Exists(gecici)) Directory.Delete(gecici, true); } catch { }
		}
	}

	/// <summary>Word ve LibreOffice dönüşümleri için zaman aşımı (ms).</summary>
	public static int ZamanAsimiMs { get; set; } = 180_000;
}
