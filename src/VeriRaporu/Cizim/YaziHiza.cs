using VeriRaporu.Litoloji;

namespace VeriRaporu.Cizim;

/// <summary>Yatay hizalama.</summary>
public enum YaziHiza { Sol = 0, Orta = 1, Sag = 2 }
