namespace Iksa.Core.Domain;

/// <summary>
/// The report and the design pages read the supports and stages under other names than the
/// model stores them; each name here reads the member that holds the value. Elevations are
/// measured from the wall top, upwards positive (a support at depth 4 m lies at −4).
/// </summary>
public static class ModelIkizleri
{
    extension(AnchorModel a)
    {
        public double ElevationZ => -a.Depth;
        public double Elevation => -a.Depth;
        /// <summary>The model holds no plan angle: anchors stand square to the wall.</summary>
        public double HorizontalAngle => 0.0;
        /// <summary>The model holds no rock anchors.</summary>
        public bool RockAnchor => false;
        /// <summary>A passive anchor carries no prestress and takes no part in the design checks.</summary>
        public bool Include => !a.Passive;
        public bool IsActive => !a.Passive;
        /// <summary>Anchors bear on the wall (through the waler beam when it has one).</summary>
        public bool WallConnected => true;
        public string GlobalName => "A" + a.Number;
        public string Name => "A" + a.Number;
        /// <summary>Waler beam section at the anchor, width and height in cm.</summary>
        public double LocalX => a.BeamWidth * 100.0;
        public double LocalY => a.BeamHeight * 100.0;
        /// <summary>Proof load of the test type chosen in the settings.</summary>
        public double TestLoad => Iksa.Core.Services.AnkrajDeneyProgrami.IspatYuku(
            Iksa.Core.Services.GlobalSettings.Load().AnkrajDeneyTuruSecimi, a.PrestressForce);

        /// <summary>Installed in the stage; with no stage, any anchor that takes part.</summary>
        public bool Present(ConstructionStage? stage)
            => stage is null ? !a.Passive : stage.ActiveAnchorNumbers.Contains(a.Number);
    }

    extension(StrutModel s)
    {
        public double ElevationZ => -s.Depth;
        public double Elevation => -s.Depth;
        public double LeftLength => s.Length / 2.0;
        public double RightLength => s.Length / 2.0;
        public bool Include => true;
        public bool IsActive => true;
        public bool WallConnected => true;
        public string GlobalName => "S" + s.Number;
        public string Name => "S" + s.Number;
        public double LocalX => s.BeamWidth * 100.0;
        public double LocalY => s.BeamHeight * 100.0;
        /// <summary>Struts are not proof-loaded.</summary>
        public double TestLoad => 0.0;

        public bool Present(ConstructionStage? stage)
            => stage is null || stage.ActiveStrutNumbers.Contains(s.Number);
    }

    extension(ShoringSection section)
    {
        /// <summary>Number of the first stage that installs the anchor; 0 when none does.</summary>
        public int AnchorActivation(int number)
            => section.Stages.FirstOrDefault(s => s.ActiveAnchorNumbers.Contains(number))?.Number ?? 0;

        public int StrutActivation(int number)
            => section.Stages.FirstOrDefault(s => s.ActiveStrutNumbers.Contains(number))?.Number ?? 0;
    }
}

/// <summary>How a neighbouring road's carriageway meets the excavation.</summary>
public enum CarriagewayType
{
    /// <summary>Not recorded: the road form holds no carriageway layout.</summary>
    Unspecified,
    Passing,
    Middle,
    Side
}

/// <summary>Sidewalk layout of a neighbouring road.</summary>
public enum SidewalkType
{
    /// <summary>Not recorded: the road form holds no sidewalk layout.</summary>
    Unspecified,
    MiddleWithStaircase
}

public static class NeighbouringRoadIkizleri
{
    extension(NeighbouringRoad road)
    {
        /// <summary>The road model records no carriageway layout.</summary>
        public CarriagewayType Carriageway => CarriagewayType.Unspecified;
        /// <summary>The road model records no sidewalk layout.</summary>
        public SidewalkType Sidewalk => SidewalkType.Unspecified;
    }
}
