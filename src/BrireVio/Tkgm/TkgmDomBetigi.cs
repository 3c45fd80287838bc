using System.Text.Json;
using QuadeLin.Ortak;

namespace BrireVio.Tkgm;

/// <summary>DOM yedek yolu: sonuç panelindeki "Etiket: Değer" satırlarını eşleştiren yardımcı betik.
///  Geometri burada üretilemez.</summary>
public static class TkgmDomBetigi
{
    /// <summary>WebView2.ExecuteScriptAsync'e verilir; sonuç bir JSON nesnesinin metne sarılmış hali döner.</summary>
    public const string Js = """

        (function () {
          try {
            var hedefler = [
              ['il',      /^(il|ili|il ad[ıi]|province|city)$/i],
              ['ilce',    /^(il[çc]e|il[çc]esi|il[çc]e ad[ıi]|district)$/i],
              ['mahalle', /^(mahalle|mahallesi|mahalle ?\/ ?k[öo]y|k[öo]y|mahalle ad[ıi]|neighbou?rhood)$/i],
              ['pafta',   /^(pafta|pafta no|paftas[ıi]|sheet)$/i],
              ['ada',     /^(ada|ada no|adas[ıi]|block)$/i],
              ['parsel',  /^(parsel|parsel no|parseli|parcel)$/i],
              ['alan',    /^(alan|alan ?\(?m²?\)?|y[üu]z[öo]l[çc][üu]m[üu]|area)$/i],
              ['nitelik', /^(nitelik|nitelii|vasf[ıi]|cinsi|quality)$/i],
              ['mevkii',  /^(mevkii|mevki|location)$/i],
              ['zeminId', /^(zemin ?id|zemin ?no|zemin ?kimli[ğg]i)$/i],
              ['durum',   /^(durum|status)$/i]
            ];
            var sonuc = {};
            function temiz(s) { return (s || '').replace(/\s+/g, ' ').replace(/[\u00A0]/g, ' ').trim(); }
            function etiketBul(t) {
              t = temiz(t).replace(/[:：]\s*$/, '').trim();
              if (!t || t.length > 40) return null;
              for (var i = 0; i < hedefler.length; i++) if (hedefler[i][1].test(t)) return hedefler[i][0];
              return null;
            }
            function koy(a, d) { d = temiz(d); if (a && d && d.length <= 200 && !(a in sonuc)) sonuc[a] = d; }
            function metin(el) { return el ? temiz(el.innerText || el.textContent) : ''; }
            function gorunur(el) { try { var r = el.getBoundingClientRect(); return r.width > 0 && r.height > 0; } catch (e) { return true; } }
            var kok = document.body; if (!kok) return '{}';

            // 1) Tablo: th/td çiftleri (aynı satırda etiket → sonraki hücre)
            var satirlar = kok.querySelectorAll('tr');
            for (var r = 0; r < satirlar.length; r++) {
              var h = satirlar[r].children;
              for (var c = 0; c + 1 < h.length; c++) { var a = etiketBul(metin(h[c])); if (a) koy(a, metin(h[c + 1])); }
            }
            // 2) dt/dd
            var dts = kok.querySelectorAll('dt');
            for (var i = 0; i < dts.length; i++) { var a2 = etiketBul(metin(dts[i])); var dd = dts[i].nextElementSibling; if (a2 && dd) koy(a2, metin(dd)); }
            // 3) Küçük öğeler: 'Etiket: değer' satır içi veya etiket → sonraki kardeş
            var adaylar = kok.querySelectorAll('label, span, div, p, li, b, strong, td, th, dt, h1, h2, h3, h4, h5, h6, small');
            for (var j = 0; j < adaylar.length; j++) {
              var el = adaylar[j];
              if (el.children.length > 3) continue;
              var t = metin(el);
              if (!t || t.length > 120 || !gorunur(el)) continue;
              var m = t.match(/^([^:：]{1,40})[:：]\s*(.+)$/);
              if (m) { var a3 = etiketBul(m[1]); if (a3) { koy(a3, m[2]); continue; } }
              var a4 = etiketBul(t);
              if (a4) {
                var kardes = el.nextElementSibling;
                if (kardes && metin(kardes)) { var kt = metin(kardes); if (!etiketBul(kt)) koy(a4, kt); }
                else if (el.parentElement && el.parentElement.children.length === 2) {
                  var p = el.parentElement.children[0] === el ? el.parentElement.children[1] : el.parentElement.children[0];
                  var pt = metin(p); if (pt && !etiketBul(pt)) koy(a4, pt);
                }
              }
            }
            sonuc._kaynak = 'dom';
            sonuc._url = location.href;
            return JSON.stringify(sonuc);
          } catch (e) { return JSON.stringify({ _hata: String(e) }); }
        })();
        """;

    /// <summary>Betik sonucu (json nesne metni ya da JSON string sarılmasıyla gelen hali) → ortak DTO.</summary>
    public static bool Cevir(string betikSonucu, out TkgmParselVerisi veri, out string neden)
    {
        // veri is always a fresh object rather than null, even when the method returns false.
        veri = new TkgmParselVerisi();
        neden = null;
        // The literal text null counts as no result, as well as blank text.
        if (string.IsNullOrWhiteSpace(betikSonucu) || betikSonucu.Trim() == "null")
        {
            neden = "betik sonuç vermedi";
            return false;
        }
        // Trimmed before the quote test, so leading whitespace does not stop the unwrapping.
        string json = betikSonucu.Trim();
        try
        {
            // CoreWebView2.ExecuteScriptAsync sonucu JSON-string sarılı gelebilir; bir ya da
            // iki kez çözerek her iki halde de nesneyi yakala.
            for (int i = 0; i < 2 && json.StartsWith("\""); i++)
            {
                // Each pass removes one layer of JSON string encoding. For example, the text
                // "{\"il\":\"X\"}" including its outer quotes becomes {"il":"X"}. Text not
                // starting with a quote is left as it is.
                var c = JsonSerializer.Deserialize<string>(json);
                // An encoded null string stops the loop and keeps the current text.
                if (c is null) break;
                json = c.Trim();
            }
        }
        catch (Exception ex)
        {
            // Malformed quoted text fails here, before any check on its content.
            neden = "betik sonucu çözülemedi: " + ex.Message;
            return false;
        }
        // The exact text {} comes back only when the page has no body, because otherwise the
        // script always adds _kaynak and _url. A page with no matched labels still reaches Dene
        // with just those two keys.
        if (json == "{}") { neden = "sonuç panelinde parsel etiketi bulunamadı"; return false; }
        // A substring test is enough here, because the script's catch block returns an object
        // whose only key is _hata.
        if (json.Contains("\"_hata\"")) { neden = "betik hatası: " + json; return false; }
        // Fallback address when _url is absent or not a string.
        string url = "dom://parselsorgu";
        try
        {
            using var doc = JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind == JsonValueKind.Object &&
                doc.RootElement.TryGetProperty("_url", out var u) && u.ValueKind == JsonValueKind.String)
                url = "dom://" + u.GetString();
        }
        catch { /* url düzeltmesi sessizce geçilir; asıl çözüm Dene içinde yapılır */ }
        // Whether the fields are usable is decided entirely by Dene; neden comes from there on
        // failure.
        var ok = TkgmParselVerisi.Dene(url, json, out veri, out neden);
        // The note is added only on success, because the DOM path never yields geometry for area,
        // edges or centroid.
        if (ok) veri.Notlar.Add(OrtakDil.Sec("DOM yedek yolu: geometri yok; kenar ve merkez hesaplanmaz", "DOM fallback: no geometry; edges and centre are not computed"));
        return ok;
    }
}
