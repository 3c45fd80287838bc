namespace Iksa.Core.Services;

/// <summary>State of a soil spring at a wall node after an iteration.</summary>
public enum SoilSpringState { Elastic, ActiveLimit, PassiveLimit, NoSoil, Closed }

/// <summary>Side of the wall: retained soil (back) or excavation (front).</summary>
public enum WallSoilSide
{
    Retained = 0,
    Arka = Retained,
    Excavation = 1,
}

/// <summary>Anchor test kind (investigation, suitability, acceptance).</summary>
public enum AnkrajDeneyTuru { Arastirma, Uygunluk, Kabul }

/// <summary>Ground around the anchor root for the test hold times.</summary>
public enum AnkrajKokZemini { IriDaneliVeyaKaya, InceDaneli, Siksistirilmis }

/// <summary>One load step of an anchor test: step number, load ratio of the test load, hold time in minutes (NaN when not fixed).</summary>
public sealed record DeneyKademesi(int No, double YukOrani, double BeklemeDk);

/// <summary>Stability of a construction stage.</summary>
public enum StageStability { Stable, Unstable, Failure, Missing }

/// <summary>One line of the initial stress verification run.</summary>
public sealed record InitialStressVerificationCase(string Name, bool Passed, string Detail);
