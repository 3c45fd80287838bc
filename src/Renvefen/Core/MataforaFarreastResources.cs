namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class MataforaFarreastResources
{
    internal static string sr_KnownSliceHelper => string.Empty;
}
