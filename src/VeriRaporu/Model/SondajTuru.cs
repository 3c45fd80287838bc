namespace VeriRaporu.Model;

/// <summary>Sondaj türü (zemin / kaya / zemin-kaya).</summary>
public enum SondajTuru { Zemin, Kaya, ZeminVeKaya }
