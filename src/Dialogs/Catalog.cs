/*
 * Holds catalog metadata as init-only strings, a list of Transaction items that callers fill after
 * construction, and an optional Loader that maps a string key to named numeric values. The getter
 * methods return the property values as stored.
 */
using System;
using System.Collections.Generic;

namespace Dialogs;
sealed class Catalog
{
    /// <summary>
    /// Each string property defaults to the empty string, so leaving it out of an initializer
    /// yields "" rather than null.
    /// </summary>
    public string Title { get; init; } = "";
    public string Author { get; init; } = "";
    public string Region { get; init; } = "";
    public string Category { get; init; } = "";
    public string Subtitle { get; init; } = "";
    public string Description { get; init; } = "";
    public string Status { get; init; } = "";
    /// <summary>
    /// Get-only, yet the list itself stays mutable after construction.
    /// </summary>
    public List<Transaction> Items { get; } = new List<Transaction>();
    /// <summary>
    /// Stays null unless set, despite its non-nullable type; test HasNoLoader before calling.
    /// </summary>
    public Func<string, IReadOnlyDictionary<string, double>> Loader { get; init; } = null!;
    public string Version { get; init; } = "";
    public string Source { get; init; } = "";

    public bool HasNoLoader
    {
        get
        {
            // True exactly when no initializer assigned Loader.
            return Loader is null;
        }
    }

    public string GetTitle() => Title;
    public string GetAuthor() => Author;
    public string GetRegion() => Region;
    public string GetCategory() => Category;
    public string GetSubtitle() => Subtitle;
    public string GetDescription() => Description;
    public string GetStatus() => Status;
    public string GetVersion() => Version;
    public string GetSource() => Source;
}
