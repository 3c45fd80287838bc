/*
 * Defines the result records for a seepage-style calculation: a top-level output object,
 * per-material rows, a mesh-based field, per-wall profiles, a drawdown record and an import
 * summary. It also provides the System.Text.Json converters these records can use. The field
 * converter writes mesh data as space-separated number strings under a format marker. When
 * reading, it also accepts an older layout of object arrays. The tuple converters write pairs and
 * triples as JSON arrays and read them back from arrays or keyed objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace QuadeLin.Garnerex.Kopru;
/// <summary>
/// Strings start empty and lists start as empty collections, so a new instance has no null
/// collection except GirdiDamgalari, Alan, Dusurme and RenvefenEmmeCarpaniUcgen.
/// </summary>
public sealed class GarnerexCikti
{
 public string Kaynak { get; set; } = string.Empty;
 public string Damga { get; set; } = string.Empty;
 [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingNull)] public Dictionary<string,string>? GirdiDamgalari { get; set; }
  public string KesitAdi { get; set; } = string.Empty;
 public BoslukSuyuAlani? Alan { get; set; }
 public List<PerdeSuProfili> PerdeProfilleri { get; set; } = new();
 public DusurulmusGarnerex? Dusurme { get; set; }
 public List<(double xFraksiyon, double konumM, double ytM)> OturmaCukuru { get; set; } = new();
 public List<string> Notlar { get; set; } = new();
 public List<GarnerexCiktiMalzeme> Malzemeler { get; set; } = new();
 /// <summary>
 /// Because default values are skipped on write, a factor of exactly 0 and a factor never set
 /// produce the same JSON: the property is absent.
 /// </summary>
 [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingDefault)] public double RenvefenEmmeCarpani { get; set; } = 0;
 /// <summary>
 /// Starts null rather than empty, so the property is left out of the JSON until a list is
 /// assigned.
 /// </summary>
 [JsonIgnore(Condition=JsonIgnoreCondition.WhenWritingNull)] public List<double> RenvefenEmmeCarpaniUcgen { get; set; } = null;
}
/// <summary>
/// The nullable KxMs and KyMs stay null unless set, which keeps an unknown value distinct from a
/// value of zero.
/// </summary>
public sealed class GarnerexCiktiMalzeme
{
 public string Ad { get; set; } = string.Empty;
 public double? KxMs { get; set; } = null;
 public double? KyMs { get; set; } = null;
 public string Durum { get; set; } = string.Empty;
 public string Kaynak { get; set; } = string.Empty;
}
public sealed class BoslukSuyuAlani
{
 public List<(double X,double Z)> Dugumler { get; set; } = new();
 /// <summary>
 /// The compact converter writes each triple as three invariant-culture integers and reads them
 /// back three tokens at a time.
 /// </summary>
 public List<(int,int,int)> Ucgenler { get; set; } = new();
 public List<double> UKpa { get; set; } = new();
 public List<double> HM { get; set; } = new();
 public List<(double X,double Z)> Freatik { get; set; } = new();
}
/// <summary>
/// Every nullable value below stays null until the producer assigns it, so readers must check
/// before using it.
/// </summary>
public sealed class PerdeSuProfili
{
 public string Asama { get; set; } = string.Empty;
 public string Perde { get; set; } = string.Empty;
 public double KaziDerinligiM { get; set; }
 public List<(double Z,double U)> ArkaU { get; set; } = new();
 public List<(double Z,double U)> OnU { get; set; } = new();
 public double? ArkaFreatikDerinlikM { get; set; } = null;
 public double? OnFreatikDerinlikM { get; set; } = null;
 public double? CikisHidrolikEgimi { get; set; } = null;
 public double? KritikEgim { get; set; } = null;
 public double? KabarmaGuvenlikSayisi { get; set; } = null;
 public double? DusurulmusGarnerexDerinligiM { get; set; } = null;
 public List<(double Z,double U)> NetU { get; set; } = new();
 public List<(double Z,double U)> ArkaSigmaVEtkin { get; set; } = new();
 public List<(double Z,double U)> OnSigmaVEtkin { get; set; } = new();
 public double? HydOrani { get; set; } = null;
}
public sealed class DusurulmusGarnerex
{ public double BaslangicDerinligiM { get; set; } public double DusurulmusDerinligiM { get; set; }
  public List<(double sa,double konumM)> Zaman { get; set; } = new(); }
public sealed class GarnerexAktarimOzeti
{
 /// <summary>
 /// Each list is exposed through a getter-only property, so callers can add items but cannot
 /// replace the list.
 /// </summary>
 private readonly List<string> _Gelen=new(); public List<string> Gelen=>_Gelen;
 private readonly List<string> _Kabul=new(); public List<string> Kabul=>_Kabul;
 private readonly List<string> _Gelmeyen=new(); public List<string> Gelmeyen=>_Gelmeyen;
 private readonly List<string> _Bilgi=new(); public List<string> Bilgi=>_Bilgi;
 /// <summary>
 /// Returns one string for each non-empty list, in the order Gelen, Kabul, Gelmeyen, Bilgi. Each
 /// string is the heading from OrtakDil.C, then each item prefixed with "- ", joined by uj.wa.Mn().
 /// For example, Gelen with two items and the other lists empty gives a single string.
 /// </summary>
 public List<string> Notlar(){var n=new List<string>();void Ekle(string b,List<string>l){if(l.Count==0)return;n.Add(b+uj.wa.Mn()+string.Join(uj.wa.Mn(),l.Select(x=>"- "+x)));}Ekle(QuadeLin.Ortak.OrtakDil.C("GELEN"),Gelen);Ekle(QuadeLin.Ortak.OrtakDil.C("KABUL"),Kabul);Ekle(QuadeLin.Ortak.OrtakDil.C("KODDA_YOK"),Gelmeyen);Ekle(QuadeLin.Ortak.OrtakDil.C("BILGI"),Bilgi);return n;}
}
/// <summary>
/// Write emits a "bicim" marker plus five space-separated strings: nodes and the phreatic line are
/// rounded to 4 decimals, UKpa to 3 and HM to 4. Read returns null for a JSON null and an empty
/// field for a non-object. If "bicim" is present, its value is not checked. Pairs are rebuilt two
/// numbers at a time, so "0 1.5 2" yields only (0,1.5), and triangle tokens left over after the
/// last full triple are dropped. Without the marker, it falls back to the keyed-object arrays.
/// </summary>
public sealed class BoslukSuyuAlaniKompaktConverter:JsonConverter<BoslukSuyuAlani>{public const string Bicim="kompakt1";private static readonly System.Globalization.CultureInfo Kultur=System.Globalization.CultureInfo.InvariantCulture;public override void Write(Utf8JsonWriter w,BoslukSuyuAlani a,JsonSerializerOptions o){w.WriteStartObject();w.WriteString("bicim",Bicim);w.WriteString("dugum",Yaz(a.Dugumler,4));var ucg=new StringBuilder(a.Ucgenler.Count*18);foreach((int i,int j,int m) in a.Ucgenler){if(ucg.Length>0)ucg.Append(' ');ucg.Append(i.ToString(Kultur)).Append(' ').Append(j.ToString(Kultur)).Append(' ').Append(m.ToString(Kultur));}w.WriteString("ucgen",ucg.ToString());w.WriteString("uKpa",Yaz(a.UKpa,3));w.WriteString("hm",Yaz(a.HM,4));w.WriteString("freatik",Yaz(a.Freatik,4));w.WriteEndObject();}public override BoslukSuyuAlani Read(ref Utf8JsonReader r,Type t,JsonSerializerOptions o){if(r.TokenType==JsonTokenType.Null)return null!;using JsonDocument d=JsonDocument.ParseValue(ref r);var e=d.RootElement;var a=new BoslukSuyuAlani();if(e.ValueKind!=JsonValueKind.Object)return a;if(e.TryGetProperty("bicim",out _)){var dg=Olc(Metin(e,"dugum"));for(int i=0;i+1<dg.Count;i+=2)a.Dugumler.Add((dg[i],dg[i+1]));var ut=Metin(e,"ucgen").Split(new[]{' '},StringSplitOptions.RemoveEmptyEntries);for(int i=0;i+2<ut.Length;i+=3)a.Ucgenler.Add((int.Parse(ut[i],Kultur),int.Parse(ut[i+1],Kultur),int.Parse(ut[i+2],Kultur)));a.UKpa.AddRange(Olc(Metin(e,"uKpa")));a.HM.AddRange(Olc(Metin(e,"hm")));var f=Olc(Metin(e,"freatik"));for(int i=0;i+1<f.Count;i+=2)a.Freatik.Add((f[i],f[i+1]));return a;}foreach(var x in Dizi(e,"dugumler"))a.Dugumler.Add((Ozellik(x,uj.wa.Mg()),Ozellik(x,uj.wa.MH())));foreach(var x in Dizi(e,"ucgenler"))a.Ucgenler.Add((((int)Ozellik(x,uj.wa.Mg())),((int)Ozellik(x,uj.wa.MH())),((int)Ozellik(x,"k"))));foreach(var x in Dizi(e,uj.wa.Mi()))a.UKpa.Add(Sayi(x));foreach(var x in Dizi(e,"hHMetreleri"))a.HM.Add(Sayi(x));foreach(var x in Dizi(e,"freatikSuseviye"))a.Freatik.Add((Ozellik(x,uj.wa.Mg()),Ozellik(x,uj.wa.MH())));return a;}
 /// <summary>
 /// Pair form: writes x and y of each tuple in turn, so the reader must pair tokens back up by
 /// position. An empty list gives an empty string.
 /// </summary>
 static string Yaz(List<(double,double)> l,int b){var sb=new StringBuilder(l.Count*20);foreach((double x,double y) in l){if(sb.Length>0)sb.Append(' ');sb.Append(SayiMetni(x,b)).Append(' ').Append(SayiMetni(y,b));}return sb.ToString();}
 static string Yaz(List<double> l,int b){var sb=new StringBuilder(l.Count*10);foreach(double x in l){if(sb.Length>0)sb.Append(' ');sb.Append(SayiMetni(x,b));}return sb.ToString();}
 /// <summary>
 /// NaN and infinities skip Math.Round and are written as their invariant-culture text instead of a
 /// rounded number.
 /// </summary>
 static string SayiMetni(double v,int b)=>double.IsFinite(v)?Math.Round(v,b).ToString(uj.wa.MK(),Kultur):v.ToString(Kultur);
 /// <summary>
 /// Falls back to uj.wa.A() when the property is missing or is not a JSON string.
 /// </summary>
 static string Metin(JsonElement e,string a)=>e.TryGetProperty(a,out var x)&&x.ValueKind==JsonValueKind.String?(x.GetString()??uj.wa.A()):uj.wa.A();
 /// <summary>
 /// Empty entries are removed, so repeated spaces are harmless. A token that is not a number makes
 /// double.Parse throw, which aborts the whole read.
 /// </summary>
 static List<double> Olc(string s){var r=new List<double>();foreach(var p in s.Split(new[]{' '},StringSplitOptions.RemoveEmptyEntries))r.Add(double.Parse(p,System.Globalization.NumberStyles.Float,Kultur));return r;}
 /// <summary>
 /// A missing or non-array property yields an empty sequence, so the older-layout loops simply add
 /// nothing.
 /// </summary>
 static IEnumerable<JsonElement> Dizi(JsonElement e,string a)=>e.TryGetProperty(a,out var x)&&x.ValueKind==JsonValueKind.Array?x.EnumerateArray():Enumerable.Empty<JsonElement>();
 /// <summary>
 /// Gives NaN when the element is not an object or lacks the key, instead of throwing.
 /// </summary>
 static double Ozellik(JsonElement e,string a)=>e.ValueKind==JsonValueKind.Object&&e.TryGetProperty(a,out var x)?Sayi(x):double.NaN;
 /// <summary>
 /// Accepts numbers stored either as JSON numbers or as invariant-culture strings. Any other token
 /// kind becomes NaN.
 /// </summary>
 static double Sayi(JsonElement x)=>x.ValueKind switch{JsonValueKind.String=>double.Parse(x.GetString()??uj.wa.Mk(),System.Globalization.NumberStyles.Float,Kultur),JsonValueKind.Number=>x.GetDouble(),_=>double.NaN};}
internal static class DemetJson{
 /// <summary>
 /// JSON number tokens cannot hold NaN or infinity, so those are written as strings, which Sayi
 /// parses back.
 /// </summary>
 public static void SayiYaz(Utf8JsonWriter w,double v){if(double.IsFinite(v))w.WriteNumberValue(v);else w.WriteStringValue(v.ToString(System.Globalization.CultureInfo.InvariantCulture));}
 static double Sayi(JsonElement e)=>e.ValueKind switch{JsonValueKind.String=>double.Parse(e.GetString()??uj.wa.Mk(),System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture),JsonValueKind.Number=>e.GetDouble(),_=>double.NaN};
 /// <summary>
 /// An array fills the first n slots and ignores extra elements; missing slots stay 0, so [1,2,3]
 /// with n=2 gives {1,2}. An object is read from keys uj.wa.ML() followed by 1..n, with absent keys
 /// giving 0. Any other token gives all zeros.
 /// </summary>
 public static double[] Oku(ref Utf8JsonReader r,int n){using var d=JsonDocument.ParseValue(ref r);var e=d.RootElement;var v=new double[n];if(e.ValueKind==JsonValueKind.Array){int i=0;foreach(var x in e.EnumerateArray()){if(i<n)v[i]=Sayi(x);i++;}return v;}if(e.ValueKind==JsonValueKind.Object)for(int i=0;i<n;i++)v[i]=e.TryGetProperty(uj.wa.ML()+(i+1).ToString(),out var x)?Sayi(x):0;return v;}}
/// <summary>
/// Reads through DemetJson.Oku with n=2 and writes a two-element array, so both the array and
/// keyed-object forms are accepted.
/// </summary>
public sealed class Demet2Converter:JsonConverter<(double,double)>{public override (double,double) Read(ref Utf8JsonReader r,Type t,JsonSerializerOptions o){var v=DemetJson.Oku(ref r,2);return(v[0],v[1]);}
 public override void Write(Utf8JsonWriter w,(double,double) v,JsonSerializerOptions o){w.WriteStartArray();DemetJson.SayiYaz(w,v.Item1);DemetJson.SayiYaz(w,v.Item2);w.WriteEndArray();}}
/// <summary>
/// Same scheme as the pair converter with n=3, writing a three-element array.
/// </summary>
public sealed class Demet3Converter:JsonConverter<(double,double,double)>{public override (double,double,double) Read(ref Utf8JsonReader r,Type t,JsonSerializerOptions o){var v=DemetJson.Oku(ref r,3);return(v[0],v[1],v[2]);}
 public override void Write(Utf8JsonWriter w,(double,double,double) v,JsonSerializerOptions o){w.WriteStartArray();DemetJson.SayiYaz(w,v.Item1);DemetJson.SayiYaz(w,v.Item2);DemetJson.SayiYaz(w,v.Item3);w.WriteEndArray();}}
