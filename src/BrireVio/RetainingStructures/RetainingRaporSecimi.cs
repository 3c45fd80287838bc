using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace BrireVio.RetainingStructures;

/// <summary>
///     Rapordan cikarilacak bolumlerin secimi. Genel haric listesi ve istenirse
///     duvar bazinda ayri haric listeleri tutar.
/// </summary>
public sealed class RetainingRaporSecimi
{
    /// <summary>Genel olarak haric tutulan bolum kimlikleri.</summary>
    public List<string>? Haric { get; set; }

    /// <summary>Duvar basina ayri secim yapilip yapilmadigi.</summary>
    public bool DuvarBazinda { get; set; }

    /// <summary>Duvar bazindaki secimler.</summary>
    public List<RetainingRaporDuvarSecimi>? Duvarlar { get; set; }

    /// <summary>Kapak icin secenek: genel haric listesindeki toplu kimlikler.</summary>
    public RetainingRaporSecenek Kapak()
    {
        System.Collections.Generic.List<string>? secenek = Haric;
        // Only toplu ids apply to the cover; a null Haric is passed on as null.
        return RetainingRaporSecenek.Haricle(secenek?.Where(RetainingRaporBolumKatalogu.TopluKimligiMi));
    }

    /// <summary>
    ///     Verilen duvar icin secenek. Duvar bazinda secimde duvarin kaydi varsa
    ///     onun haric listesi, yoksa genel liste kullanilir; toplu kimlikler atlanir.
    /// </summary>
	public RetainingRaporSecenek DuvarIcin(System.Guid duvarId) {
		System.Collections.Generic.List<string>? secimiDuvariciNiyonu = Haric;
		if (DuvarBazinda) {
			System.Collections.Generic.List<RetainingRaporDuvarSecimi>? duvar = Duvarlar;
			// Only the first record with this DuvarId counts; later duplicates are ignored, and
			// with no record the general list stays in effect.
			RetainingRaporDuvarSecimi? duvarck = duvar?.FirstOrDefault(d => d.DuvarId == duvarId);
			// A found record replaces the general list even when its Haric is null, leaving this
			// wall with no exclusions.
			if(duvarck != null)
				secimiDuvariciNiyonu = duvarck.Haric;
        }

		// Toplu ids are dropped here and kept only by Kapak, so each list splits between cover and
		// wall pages; a null list reaches Haricle as null.
		System.Collections.Generic.IEnumerable<string>? toplamuHaric = secimiDuvariciNiyonu?.Where(x => !RetainingRaporBolumKatalogu.TopluKimligiMi(x));
		return RetainingRaporSecenek.Haricle(toplamuHaric);
    }

    /// <summary>
    ///     Hicbir bolum haric tutulmuyorsa true.
    /// </summary>
    [JsonIgnore]
    public bool HepsiAcik => (Haric is not { Count: > 0 }) && (
        !DuvarBazinda || Duvarlar is null ||
        Duvarlar.All(d => d.Haric is not { Count: > 0 }));
}

/// <summary>
///     Tek bir duvarin haric tutulan bolumleri.
/// </summary>
public sealed class RetainingRaporDuvarSecimi
{
    /// <summary>Secimin ait oldugu duvar.</summary>
    public Guid DuvarId { get; set; }

    /// <summary>Bu duvar icin haric tutulan bolum kimlikleri.</summary>
    public List<string>? Haric { get; set; }
}
