using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Kesitlere özel değerleri, modelin hangi görünümüyle üretildiklerini gösteren bir damgayla saklar.
/// Damga değişince kayıt güncel sayılmaz.
/// </summary>
public sealed class StampedResultStore<T> where T : class
{
    private readonly Func<ProjectModel, ShoringSection, string> _stamp;
    private readonly Dictionary<ShoringSection, (T Value, string Stamp)> _items = [];

    public StampedResultStore(Func<ProjectModel, ShoringSection, string> damga)
    {
        _stamp = damga ?? throw new ArgumentNullException(nameof(damga));
    }

    public int Count => _items.Count;

    public void Set(ProjectModel project, ShoringSection section, T value)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        ArgumentNullException.ThrowIfNull(value);
        // Any earlier entry for this section is overwritten. The stamp is captured now and
        // compared later against a freshly computed one.
        _items[section] = (value, _stamp(project, section));
    }

    public T? Get(ShoringSection section)
        => section is not null && _items.TryGetValue(section, out var entry) ? entry.Value : null;

    /// <summary>Kayıt var ve damgası bugünkü projeninkiyle aynı mı?</summary>
    public bool IsCurrent(ProjectModel project, ShoringSection section)
        => project is not null
           && section is not null
           && _items.TryGetValue(section, out var entry)
           && entry.Stamp == _stamp(project, section);

    /// <summary>Kaydı, bugünkü damgaya göre güncel olup olmadığıyla birlikte döner.</summary>
    public (T? Value, bool Current) Oku(ProjectModel project, ShoringSection section)
    {
        T? value = Get(section);
        // A missing entry gives (null, false) without computing a stamp.
        return (value, value is not null && IsCurrent(project, section));
    }

    /// <summary>Modeldeki kesit sırasına göre, yalnız elde olanlar.</summary>
    public IReadOnlyList<T> Ordered(ProjectModel project)
    {
        ArgumentNullException.ThrowIfNull(project);
        var result = new List<T>();
        foreach (var section in project.Sections)
        {
            // Stale entries are still returned here, and sections without a result are skipped.
            if (_items.TryGetValue(section, out var entry))
                result.Add(entry.Value);
        }
        return result;
    }

    /// <summary>Artık modelde olmayan veya damgası değişen kayıtları siler; silinenleri döner.</summary>
    public IReadOnlyList<ShoringSection> InvalidateStale(ProjectModel project)
    {
        ArgumentNullException.ThrowIfNull(project);
        var removed = new List<ShoringSection>();
        // The keys are copied into a list first, because removing entries from the dictionary
        // while enumerating it directly would throw.
        foreach (var (section, entry) in _items.ToList())
        {
            // A section that is no longer in the model is removed before the stamp function is
            // called for it.
            if (!project.Sections.Contains(section) || entry.Stamp != _stamp(project, section))
            {
                _items.Remove(section);
                removed.Add(section);
            }
        }
        return removed;
    }

    public void Clear() => _items.Clear();
}
