/*
 * Declares the record that carries each subgrade modulus estimate, the selected value, its method
 * name and a note.
 */
namespace Iksa.Core.Services;

public sealed record SubgradeModulusResult(double? Schmitt, double? Chadeisson, double? Selected, string SelectedMethod, string Note, double? TerzaghiBowles = null, double? Menard = null, double? ChineseCode = null, double? Vesic = null);
