/*
 * Holds two process-wide static switches used for measurement and testing, both false until set.
 */
using System.IO.Compression;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Cizim;

namespace Renvefen.Core;

/// <summary>Ölçüm/test anahtarları; varsayılan olarak hepsi kapalı.</summary>
public static class OlcumAnahtarlari
{
    public static bool GenelMomentZorla { get; set; }
    public static bool IyilestirmeKapat { get; set; }
}
