namespace Dialogs;

/// <summary>
/// Outcome of one validation item (ValidationRunner). The report counts them under the short
/// names: A passed, a failed, B information only, b error, C skipped.
/// </summary>
internal enum ResultStatus
{
    Pass,
    Fail,
    Info,
    Error,
    Skipped,
    A = Pass,
    a = Fail,
    B = Info,
    b = Error,
    C = Skipped
}

/// <summary>How the response analysis picks its iterations (MainForm.Panel).</summary>
internal enum ResponseMode
{
    Automatic,
    Manual
}

/// <summary>The styling the analysis run starts from.</summary>
internal enum DefaultStyles
{
    Standard
}
