/*
 * Holds the editable records of what surrounds an excavation: neighbouring buildings, roads and
 * utility lines, each with a photo. The three record types share a numbering field, a section
 * number, and near and far distances to the excavation. Each one can be copied with Clone for
 * independent editing: value members are copied shallowly, and then the photo is replaced by its
 * own copy.
 */
namespace Iksa.Core.Domain;

/// <summary>Bir komşu yapıya, yola ya da hatta ait fotoğraf.</summary>
public sealed class SitePhoto
{
    /// <summary>Resmin kendisi, base64 kodlu JPEG olarak. Boş ise fotoğraf yok demek.</summary>
    public string Base64Jpeg { get; set; } = string.Empty;
    /// <summary>Fotoğrafın yanında gösterilen kısa bir etiket.</summary>
    public string Caption { get; set; } = string.Empty;
    /// <summary>Fotoğrafın alındığı dosyanın adı.</summary>
    public string SourceFileName { get; set; } = string.Empty;

    /// <summary>
    /// A string that is only whitespace also counts as no image, so callers should test this rather
    /// than checking for an empty string.
    /// </summary>
    public bool HasImage => !string.IsNullOrWhiteSpace(Base64Jpeg);

    /// <summary>
    /// A member-wise copy is enough here because every member is an immutable string.
    /// </summary>
    public SitePhoto Clone() => (SitePhoto)MemberwiseClone();
}

public sealed class NeighbouringBuilding
{
    public int Number { get; set; }
    public string Name { get; set; } = "Bina";
    public string Block { get; set; } = string.Empty;
    public string Parcel { get; set; } = string.Empty;
    public string ConstructionYear { get; set; } = string.Empty;
    public StructuralSystemType StructuralSystem { get; set; }
    public FoundationType Foundation { get; set; }
    public double FoundationDepth { get; set; } = 2.0;

    public double FoundationLevel { get; set; }
    public double FoundationArea { get; set; } = 0;
    public bool HasBasement { get; set; } = false;
    public int FloorCount { get; set; } = 3;
    public int SectionNumber { get; set; } = 1;
    public double DistanceToExcavation { get; set; } = 5.0;
    public double DistanceFar { get; set; } = 5;
    public string DamageState { get; set; } = string.Empty;
    public double ImportanceFactor { get; set; } = 1.0;

    public string DesignYear { get; set; } = string.Empty;

    public string StructuralDescription { get; set; } = string.Empty;
    public bool HasStructuralProject { get; set; } = false;
    public bool HasArchitecturalProject { get; set; } = false;
    public string Notes { get; set; } = string.Empty;
    public SitePhoto Photo { get; set; } = new();

    public string FloorDescription
    {
        get
        {
            // FloorCount is clamped to at least 1 and then reduced by one to count storeys above
            // ground. For example, FloorCount 3 gives "Kat 2", FloorCount 0 or 1 gives "Zemin",
            // and 3 with a basement gives "Bodrum + Kat 2".
            int kat = Math.Max(1, FloorCount) - 1;
            string s = kat <= 0 ? "Zemin" : $"Kat {kat}";
            return HasBasement ? "Bodrum + " + s : s;
        }
    }

    public NeighbouringBuilding Clone()
    {
        // MemberwiseClone leaves both objects pointing at the same SitePhoto. Without the next
        // line, changing the caption or image on the copy would also change the original.
        var n = (NeighbouringBuilding)MemberwiseClone();
        n.Photo = Photo.Clone();
        return n;
    }
}

public sealed class NeighbouringRoad
{
    public int Number { get; set; }
    public string Name { get; set; } = "Yol";
    public RoadMaterialType Material { get; set; }

    public double Width { get; set; } = 7.0;
    public TrafficLevel Traffic { get; set; } = TrafficLevel.Medium;
    public double Slope { get; set; } = 0;

    public bool HasLighting { get; set; } = true;
    public bool HasUnderpass { get; set; } = false;
    public bool HasOverpass { get; set; } = false;
    public bool HasUtilities { get; set; } = false;
    public int SectionNumber { get; set; } = 1;
    public double DistanceToExcavation { get; set; } = 3;
    public double DistanceFar { get; set; } = 3;
    public string LevelDescription { get; set; } = string.Empty;
    public string Notes { get; set; } = string.Empty;
    public SitePhoto Photo { get; set; } = new();

    public NeighbouringRoad Clone()
    {
        // The photo is re-cloned for the same shared-reference reason as in the building copy.
        var n = (NeighbouringRoad)MemberwiseClone();
        n.Photo = Photo.Clone();
        return n;
    }
}

public sealed class UtilityLine
{
    public int Number { get; set; }

    public string Name { get; set; } = "Altyapı Hattı";

    public UtilityType Type { get; set; } = UtilityType.Water;
    public double EstimatedDepth { get; set; } = 1.50;
    public int SectionNumber { get; set; } = 1;
    public double DistanceToExcavation { get; set; } = 2.0;
    public string Authority { get; set; } = string.Empty;
    public double InvertLevel { get; set; }
    public double Slope { get; set; } = 0;
    public bool HasCulvert { get; set; } = false;
    public double DistanceFar { get; set; } = 2.0;
    public string Notes { get; set; } = string.Empty;
    public SitePhoto Photo { get; set; } = new();

    public UtilityLine Clone()
    {
        // The photo is re-cloned here as well, so the copied line owns its own SitePhoto.
        var n = (UtilityLine)MemberwiseClone();
        n.Photo = Photo.Clone();
        return n;
    }
}
