/*
 * Plain data holders: a label with a position and two sizes, and a result carrying lists, areas,
 * four counts and notes, with no logic beyond one check.
 */
namespace KazikTemelleri.Plan;
/// <summary>
/// OlcuVar is true only when both BxM and ByM exceed 1e-9, so a zero or negative size counts as
/// absent.
/// </summary>
public sealed class PlanEtiketi{public string Ad{get;set;}=baa.bdw.A();public Nk Konum{get;set;}public double BxM{get;set;}public double ByM{get;set;}public bool OlcuVar=>BxM>1e-9&&ByM>1e-9;}
public sealed class UstYapiPlanSonucu{public bool Hesaplandi{get;set;}
 public List<Domain.UstYapiElemani>Elemanlar{get;}=[];
 public List<Nk>RadyeSiniri{get;}=[];
 public double RadyeAlanM2{get;set;}
 public int YinelenenKenar{get;set;}
 public int YinelenenEtiket{get;set;}
 public int KapaliHalka{get;set;}
 public int AcikHalka{get;set;}
 public double OrtusmeAlanM2{get;set;}
 public List<string>Notlar{get;}=[];
}
