namespace VeriRaporu.Rapor;

/// <summary>Bir tablo hücresinin yatay hizalanması.</summary>
public enum YHiza { Genel, Sol, Orta, Sag }

/// <summary>Bir tablo hücresinin metninin dikey hizalanması.</summary>
public enum DHiza { Ust, Orta, Alt }

/// <summary>Bir sınır çizgisinin cinsi.</summary>
public enum KenarCizgi { Yok, Ince, Orta, Kalin }

/// <summary>Bir satırın cinsi.</summary>
public enum SatirCinsi { Metin, Not, Deger }
