namespace KazikTemelleri.Hesap;

/// <summary>Bindirme bölgesindeki gerilme durumu.</summary>
public enum BindirmeGerilmeDurumu
{
    YalnizBasinc,
    TumKesitCekme
}
