using System;
using System.Collections.Generic;

namespace Iksa.Core.Services;

/// <summary>
/// Spring results for anchors and struts and braces.
/// </summary>
public sealed class SupportSpringAnalysisResult
{
    public IReadOnlyList<AnchorSpringResult> Anchors { get; init; } = Array.Empty<AnchorSpringResult>();

    public IReadOnlyList<StrutSpringResult> Struts { get; init; } = Array.Empty<StrutSpringResult>();

    /// <summary>
    /// Collected from every anchor and strut row in input order; empty when no inputs were missing.
    /// </summary>
    public IReadOnlyList<string> Warnings { get; init; } = Array.Empty<string>();
}
