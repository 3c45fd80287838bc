namespace Renvefen.Core;

/// <summary>Zemin çivisi yerleşim paftasının ortak DXF katman adları.</summary>
public static class CiviYerlestirmePaftasi
{
    public const string KatGovde = "CIVI-GOVDE";
    public const string KatIzgara = "CIVI-IZGARA";
    public const string KatGrafik = "CIVI-GRAFIK";
    public const string KatDutVerici = "CIVI-DUT-VERICI";
    public const string KatDutTadina = "CIVI-DUT-TADINA";
}
