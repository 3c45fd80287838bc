/*
 * Opens an existing .docx package in update mode so its main document XML can be edited and PNG
 * images added as new media parts with matching relationships. The constructor loads document.xml
 * and its relationship list, and records the highest numeric rId so new ids never clash. ResimEkle
 * stores each image and registers it, YeniDocPr hands out increasing drawing ids, and Kaydet
 * writes the edited XML back. Kaydet must run before Dispose, because the archive is only written
 * out on disposal.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows.Forms;
using System.Xml.Linq;
using DashBoard;
using GeoShared;
using KazikTemelleri.Ui;
using ZeminIyilestirme.Ui;
using Iksa.Ui;
using Renvefen.Ui;
using VeriRaporu.Ui;
using BrireVio.Models;
using Microsoft.Web.WebView2.Core;

namespace BrireVio
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Immutable set of decimal values passed into report building; CuKullanildi is false
        /// unless a caller sets it.
        /// </summary>
        private sealed record ReportBearingSnapshot(
            decimal BEff,
            decimal LEff,
            decimal DesignPhi,
            decimal DesignC,
            decimal Nq,
            decimal Nc,
            decimal Ng,
            decimal Sc,
            decimal Sq,
            decimal Sg,
            decimal Dc,
            decimal Dq,
            decimal Dg,
            decimal Ic,
            decimal Iq,
            decimal Ig,
            decimal Surcharge,
            decimal EffectiveGamma,
            bool CuKullanildi = false);

        private sealed class RaporDocx : IDisposable
        {
            private readonly ZipArchive _zip;
            public XDocument Doc { get; }
            private readonly XDocument _rels;
            private int _sonRid;
            private int _medya;
            /// <summary>
            /// Pre-incremented by YeniDocPr, so the first id is 31001, and ids are not repeated
            /// within one instance.
            /// </summary>
            private int _docPr = 31000;
            public XElement Body => Doc.Root.Element(Rw + "body");

            public RaporDocx(string yol)
            {
                _zip = ZipFile.Open(yol, ZipArchiveMode.Update);
                using (var a = _zip.GetEntry("word/document.xml").Open())
                    Doc = XDocument.Load(a, LoadOptions.PreserveWhitespace);
                using (var a = _zip.GetEntry("word/_rels/document.xml.rels").Open())
                    _rels = XDocument.Load(a);
                // Non-rId or non-numeric ids count as 0; for rId1, rId7 and rHyperlink the result
                // is 7, so the next image gets rId8; an empty list gives 0.
                _sonRid = _rels.Root.Elements().Select(x => (string)x.Attribute("Id")).Select(x =>
                    x != null && x.StartsWith("rId", StringComparison.Ordinal) &&
                    int.TryParse(x.Substring(3), out int n) ? n : 0).DefaultIfEmpty(0).Max();
            }

            public string ResimEkle(byte[] png)
            {
                // Names run zengin1.png, zengin2.png… per instance; an entry already holding that
                // name is deleted and replaced.
                string ad = $"zengin{++_medya}.png";
                _zip.GetEntry("word/media/" + ad)?.Delete();
                using (var a = _zip.CreateEntry("word/media/" + ad).Open()) a.Write(png, 0, png.Length);
                string rid = "rId" + (++_sonRid);
                _rels.Root.Add(new XElement(Rpr + "Relationship", new XAttribute("Id", rid),
                    new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image"),
                    new XAttribute("Target", "media/" + ad)));
                return rid;
            }

            public int YeniDocPr() => ++_docPr;

            public void Kaydet()
            {
                string ict;
                using (var r = new StreamReader(_zip.GetEntry("[Content_Types].xml").Open(), Encoding.UTF8))
                    ict = r.ReadToEnd();
                // A plain text search of the content types file; if png is not declared, a Default
                // entry is appended just before the closing Types tag.
                if (!ict.Contains("Extension=\"png\"", StringComparison.OrdinalIgnoreCase))
                {
                    ict = ict.Replace("</Types>",
                        "<Default Extension=\"png\" ContentType=\"image/png\"/></Types>");
                    Yaz("[Content_Types].xml", ict);
                }
                // XDocument.ToString drops the declaration, so it is prepended here; if there is
                // none, Yaz supplies a UTF-8 one.
                Yaz("word/document.xml", Doc.Declaration + Doc.ToString(SaveOptions.DisableFormatting));
                Yaz("word/_rels/document.xml.rels",
                    _rels.Declaration + _rels.ToString(SaveOptions.DisableFormatting));
            }

            private void Yaz(string ad, string icerik)
            {
                // Entries cannot be overwritten in place, so the old one is deleted and a fresh
                // entry written as UTF-8 without a byte order mark.
                _zip.GetEntry(ad)?.Delete();
                using (var w = new StreamWriter(_zip.CreateEntry(ad, CompressionLevel.Optimal).Open(),
                    new UTF8Encoding(false)))
                    w.Write(icerik.StartsWith("<?xml", StringComparison.Ordinal) ? icerik
                        : "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + icerik);
            }

            public void Dispose() => _zip.Dispose();
        }
    }
}
