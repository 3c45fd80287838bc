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

/// <summary>How the response analysis is run: the standard way or with the user's own settings
/// (MainForm.Panel's manual option, SeismicForm's second choice).</summary>
internal enum ResponseMode
{
    Automatic,
    Manual
}

/// <summary>Which input set the analysis run starts from (SeismicForm's source choice).</summary>
internal enum DefaultStyles
{
    Standard,
    Alternate
}
