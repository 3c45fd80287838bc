/*
 * Plain data holders describe a profile: DisZeminTabakasi layers, DisVsNoktasi depth and VsMs
 * pairs, groundwater fields and a Uyarilar string list, with every list starting empty rather than
 * null. DisReferansEgrisi holds four curve label constants and a classification helper.
 */
using System.Collections.Generic;using System.Linq;
namespace GarbeRia;

public sealed class DisZeminProfili
{
    public string Kaynak { get; set; } = string.Empty;

    public List<DisZeminTabakasi> Tabakalar { get; set; } = new();

    public List<DisVsNoktasi> VsNoktalari { get; set; } = new();

    /// <summary>
    /// YeraltiSuyuYok, YeraltiSuyuBilgisiVar and YeraltiSuyuDerinligiM are set independently;
    /// nothing here keeps them consistent.
    /// </summary>
    public bool YeraltiSuyuYok { get; set; }

    public double YeraltiSuyuDerinligiM { get; set; }

    public bool YeraltiSuyuBilgisiVar { get; set; }

    public List<string> Uyarilar { get; set; } = new();

    public double UstBoslukAltDerinligiM { get; set; }

    public double UstBoslukVsMs { get; set; }

    public double TemelDerinligiDfM { get; set; }
}

public sealed class DisZeminTabakasi
{
    public string Ad { get; set; } = string.Empty;

    public double KalinlikM { get; set; }
    public string ZeminTuru{get; set;}=Resources.Messages.q();
    public double GamaDogalKNm3 { get; set; }
    public double GamaDoygunKNm3 { get; set; }
    public double PhiUstDerece { get; set; }
    public double PhiAltDerece { get; set; }
    public double KohezyonUstKPa { get; set; }
    public double KohezyonAltKPa { get; set; }
    public double LikitLimitYuzde { get; set; }
    public double PlastikLimitYuzde { get; set; }
    public double IdiP200Yuzde { get; set; }
    public string ReferansEgrisi { get; set; } = string.Empty;
    public string ReferansEgrisiGerekcesi { get; set; } = string.Empty;
    /// <summary>
    /// These two nullable values default to null, so an unset value stays distinct from zero.
    /// </summary>
    public double? MenqCu { get; set; }
    public double? MenqD50Mm { get; set; }
}

public static class DisReferansEgrisi
{
    public const string RobleeChiou = "Roblee & Chiou (2004)";
    public const string Darendeli = "Darendeli (2001)";
    public const string Menq = "Menq (2003)";
    public const string VuceticDobry = "Vucetic & Dobry (1991)";

    /// <summary>
    /// Checks run in order: fines at or below 30 return S() whatever the plasticity index;
    /// otherwise a plasticity index at or below 15 returns r(). Example: 40 and 10 gives r(), 40
    /// and 20 gives R().
    /// </summary>
    public static string RobleeChiouSinifi(double plastisiteIndisi, double inceDaneYuzde)
    {
        if (inceDaneYuzde <= 30) return Resources.Messages.S();
        if (plastisiteIndisi <= 15) return Resources.Messages.r();
        return Resources.Messages.R();
    }
}

public sealed class DisVsNoktasi
{
    public double DerinlikM { get; set; }
    public double VsMs { get; set; }
}
