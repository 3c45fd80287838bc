namespace BrireVio;

/// <summary>Mevcut yapı beyanı — yapım yılı, yaş, hasar, gözlenen oturma/dönme, amaç ve yük artışı.</summary>
public sealed class MevcutYapiBeyani
{
    public string YapimYili { get; set; } = "";

    // 0 = beyan yok; >0 = beyan edilen yaş.
    public int YapiYasiYil { get; set; }
    public MevcutHasarDurumu Hasar { get; set; }
    public decimal GozlenenOturmaCm { get; set; }
    public decimal GozlenenAcisalDonme { get; set; }
    public MevcutDegerlendirmeAmaci Amac { get; set; }
    public decimal YukArtisiYuzde { get; set; }              // 0 = yok
    public bool GarnerexBeyanEdildi => YapiYasiYil > 0;
    /// <summary>
    /// Zero or negative settlement counts as not measured.
    /// </summary>
    public bool OturmaOlculdu => GozlenenOturmaCm > 0m;
    /// <summary>
    /// Relies on the enum's zero value meaning no damage was declared.
    /// </summary>
    public bool HasarBeyanEdildi => Hasar != 0;
    public bool YukArtisiVar => YukArtisiYuzde > 0m;
    /// <summary>
    /// Every member is a value type or string, so the shallow copy shares nothing mutable.
    /// </summary>
    public MevcutYapiBeyani Clone() => (MevcutYapiBeyani)MemberwiseClone();
}
