using System;
using System.Collections.Generic;
using QuadeLin.Cizim;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// One contour line in plan view. <see cref="HasElevation" /> is false until
/// <see cref="Elevation" /> has been resolved.
/// </summary>
public sealed class ContourLine
{
	/// <summary>Contour number.</summary>
	public int Number { get; set; }
	public List<Pt> Points { get; set; } = new List<Pt>();

	/// <summary>
	/// Elevation of this contour; <see cref="double.NaN" /> until resolved.
	/// </summary>
	public double Elevation { get; set; } = double.NaN;
	public bool UserAssigned { get; set; }
	/// <summary>
	/// NaN marks an unresolved elevation. It must be tested with IsNaN because NaN never compares
	/// equal to itself.
	/// </summary>
	public bool HasElevation => !double.IsNaN(Elevation);
	public string Layer { get; set; } = string.Empty;
}

/// <summary>One intersection of a section line with a contour.</summary>
public sealed class ContourCrossing
{
	/// <summary>Plan distance from the profile start.</summary>
	public double Distance { get; init; }
	public Pt PlanPoint { get; init; }
	public ContourLine Contour { get; init; }
	/// <summary>
	/// Read live from the contour, so it is NaN until that contour is resolved and follows later
	/// changes.
	/// </summary>
	public double Elevation => Contour.Elevation;
}

public sealed class SectionExtractionResult
{
	public bool Success { get; init; }
	public string Message { get; init; } = string.Empty;

	/// <summary>Section profile points.</summary>
	public List<Pt> Profile { get; init; } = new List<Pt>();

	/// <summary>Accepted contour crossings.</summary>
	public List<ContourCrossing> Crossings { get; init; } = new List<ContourCrossing>();

	/// <summary>
	/// Defaults to an empty array rather than null, so callers can enumerate it without checks.
	/// </summary>
	public IReadOnlyList<string> Notes { get; init; } = Array.Empty<string>();

	/// <summary>Crossings that were left out.</summary>
	public List<ContourCrossing> Skipped { get; init; } = new List<ContourCrossing>();
}
