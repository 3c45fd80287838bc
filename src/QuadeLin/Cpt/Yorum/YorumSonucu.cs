/*
 * Collects Hesapla's rows in reading order along with any warning texts.
 */
using System.Collections.Generic;

namespace QuadeLin.Cpt.Yorum;

/// <summary>Yorum satırları ve uyarılar.</summary>
public sealed class YorumSonucu
{
    public List<YorumSatiri> Satirlar { get; } = new();

    public List<string> Uyarilar { get; } = new();
}
