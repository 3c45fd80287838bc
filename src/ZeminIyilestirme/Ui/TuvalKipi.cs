namespace ZeminIyilestirme.Ui;

/// <summary>What a click on the plan canvas does.</summary>
public enum TuvalKipi
{
    /// <summary>Select and move columns.</summary>
    Sec,
    /// <summary>Select drawing lines to build the outline.</summary>
    CizgiSec,
    /// <summary>Select an edge of the foundation outline.</summary>
    KenarSec,
    /// <summary>Add a column with the chosen rule.</summary>
    ElemanEkle,
    /// <summary>Draw the outline by hand, node by node.</summary>
    ElleCiz
}
