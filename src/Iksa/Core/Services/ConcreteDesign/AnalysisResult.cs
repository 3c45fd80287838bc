/*
 * Holds the inputs and outcomes of one concrete section analysis as a mutable record with no logic
 * of its own. Models, lists and sub-results can only be replaced while the object is being
 * initialized, and each starts as a fresh instance. The scalar P-M, shear, confinement and safety
 * values stay settable afterwards, so they can be filled in step by step as each check runs. None
 * of the properties are tied to one another, so a caller must set each value it needs.
 */
using Iksa.Core.Models.ConcreteDesign;
namespace Iksa.Core.Services.ConcreteDesign;

public sealed class AnalysisResult {
    /// <summary>
    /// Each reference-type member starts as a new empty instance, so a result created without an
    /// initializer still has a non-null object here. An init assignment in an object initializer
    /// replaces the default instance.
    /// </summary>
    private readonly SectionModel _section = new();
    private readonly MaterialModel _material = new();
    private readonly LoadModel _load = new();
    private readonly ReinforcementModel _reinforcement = new();
    /// <summary>
    /// The lists are handed out directly from the getters, so callers usually add points and
    /// messages to the existing lists rather than assign new ones.
    /// </summary>
    private readonly List<PMPoint> _diagram = [];
    private readonly List<PMPoint> _specialPoints = [];
    /// <summary>
    /// Starts as a default PMPoint and is replaced later through the setter, unlike the init-only
    /// members above.
    /// </summary>
    private PMPoint _capacityPointAtNd = new();
    private NeutralAxisSolverResult _neutralAxisSolution = new();
    private double _momentCapacityAtNd;
    /// <summary>
    /// Setting PMUtilization does not update PMCapacitySatisfied or IsSafe, and those flags do not
    /// update it. Whoever fills the result has to keep all three consistent.
    /// </summary>
    private double _pmUtilization;
    private bool _pmCapacitySatisfied;
    private readonly LongitudinalReinforcementResult _longitudinal = new();
    private readonly TransverseReinforcementResult _transverse = new();
    private readonly ConfinementResult _confinement = new();
    private readonly ShearResult _shear = new();
    private readonly AnalysisDiagnostics _diagnostics = new();
    /// <summary>
    /// Messages is free-form text that collects in this list in the order it is added.
    /// </summary>
    private readonly List<string> _messages = [];
    private double _shearCapacity;
    private double _shearUtilization;
    private double _confinementRatio;
    private readonly DesignAssessmentResult _assessment = new();
    /// <summary>
    /// Defaults to false, so a result whose assessment never ran reads as not safe.
    /// </summary>
    private bool _isSafe;
    public SectionModel Section {
        get {
            return _section;
        }

        init {
            _section = value;
        }
    }

    public MaterialModel Material {
        get {
            return _material;
        }

        init {
            _material = value;
        }
    }

    public LoadModel Load {
        get {
            return _load;
        }

        init {
            _load = value;
        }
    }

    public ReinforcementModel Reinforcement {
        get {
            return _reinforcement;
        }

        init {
            _reinforcement = value;
        }
    }

    public List<PMPoint> Diagram {
        get {
            return _diagram;
        }

        init {
            _diagram = value;
        }
    }

    public List<PMPoint> SpecialPoints {
        get {
            return _specialPoints;
        }

        init {
            _specialPoints = value;
        }
    }

    public PMPoint CapacityPointAtNd {
        get {
            return _capacityPointAtNd;
        }

        set {
            _capacityPointAtNd = value;
        }
    }

    public NeutralAxisSolverResult NeutralAxisSolution {
        get {
            return _neutralAxisSolution;
        }

        set {
            _neutralAxisSolution = value;
        }
    }

    public double MomentCapacityAtNd {
        get {
            return _momentCapacityAtNd;
        }

        set {
            _momentCapacityAtNd = value;
        }
    }

    public double PMUtilization {
        get {
            return _pmUtilization;
        }

        set {
            _pmUtilization = value;
        }
    }

    public bool PMCapacitySatisfied {
        get {
            return _pmCapacitySatisfied;
        }

        set {
            _pmCapacitySatisfied = value;
        }
    }

    public double ShearCapacity {
        get {
            return _shearCapacity;
        }

        set {
            _shearCapacity = value;
        }
    }

    public double ShearUtilization {
        get {
            return _shearUtilization;
        }

        set {
            _shearUtilization = value;
        }
    }

    public double ConfinementRatio {
        get {
            return _confinementRatio;
        }

        set {
            _confinementRatio = value;
        }
    }

    public LongitudinalReinforcementResult Longitudinal {
        get {
            return _longitudinal;
        }

        init {
            _longitudinal = value;
        }
    }

    public TransverseReinforcementResult Transverse {
        get {
            return _transverse;
        }

        init {
            _transverse = value;
        }
    }

    public ConfinementResult Confinement {
        get {
            return _confinement;
        }

        init {
            _confinement = value;
        }
    }

    public ShearResult Shear {
        get {
            return _shear;
        }

        init {
            _shear = value;
        }
    }

    public AnalysisDiagnostics Diagnostics {
        get {
            return _diagnostics;
        }

        init {
            _diagnostics = value;
        }
    }

    public List<string> Messages {
        get {
            return _messages;
        }

        init {
            _messages = value;
        }
    }

    public DesignAssessmentResult Assessment {
        get {
            return _assessment;
        }

        init {
            _assessment = value;
        }
    }

    public bool IsSafe {
        get {
            return _isSafe;
        }

        set {
            _isSafe = value;
        }
    }
}
