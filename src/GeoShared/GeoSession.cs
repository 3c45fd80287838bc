/*
 * Keeps a signed-in user's session between program starts and defines the vocabulary around it:
 * end reasons, the server's protocol codes and the branding names that place the data on disk.
 * Save turns the token into UTF-8 bytes, protects them with DPAPI for the current Windows user,
 * and writes them as base64 beside the plain email in a small JSON file. Load reverses those steps
 * and returns null when the file is missing or cannot be read. Clear deletes the file. The file's
 * location comes from the GeoBranding constants.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GeoShared;

/// <summary>Why a licence session ended.</summary>
public enum LicenseEndReason
{
    SessionExpired,
    ConnectionLost,
    ServerError
}

/// <summary>Protocol codes that the session server answers with; each stands for itself.</summary>
public static class GeoCode
{
    /// <summary>
    /// Each value is its own member name through nameof, so UnknownKey is "UnknownKey".
    /// GeoMessages.Tr matches codes against these constants, so a server code only gets a mapped
    /// sentence if it is spelled exactly the same.
    /// </summary>
    public const string UnknownKey = nameof(UnknownKey);
    public const string KeyExpired = nameof(KeyExpired);
    public const string MachineLocked = nameof(MachineLocked);
    public const string Busy = nameof(Busy);
    public const string RateLimited = nameof(RateLimited);
    public const string BadRequest = nameof(BadRequest);
    public const string RequestNotAllowed = nameof(RequestNotAllowed);
    public const string ClientBuildTooOld = nameof(ClientBuildTooOld);
    public const string SessionLost = nameof(SessionLost);
    public const string LoginTokenConflict = nameof(LoginTokenConflict);
    public const string NoFreeSlot = nameof(NoFreeSlot);
    public const string CrossSignup = nameof(CrossSignup);
    public const string PoolNotFound = nameof(PoolNotFound);
    public const string AssignmentRequired = nameof(AssignmentRequired);
    public const string PeerResponseInvalid = nameof(PeerResponseInvalid);
    public const string SessionNotFound = nameof(SessionNotFound);
    public const string DuplicateSession = nameof(DuplicateSession);
    public const string SessionExpired = nameof(SessionExpired);
    public const string ServerError = nameof(ServerError);
    public const string ConnectionLost = nameof(ConnectionLost);
    public const string SubjectMissing = nameof(SubjectMissing);
    public const string SubjectOutOfRange = nameof(SubjectOutOfRange);
    public const string InvalidResponse = nameof(InvalidResponse);
}

/// <summary>The signed-in user's session token, kept on this computer between starts.</summary>
public sealed class StoredSession
{
    /// <summary>
    /// sessionToken may be null, but Save writes null as an empty token. After a reload it comes
    /// back as an empty string, not null.
    /// </summary>
    public StoredSession(string email, string? sessionToken)
    {
        Email = email;
        SessionToken = sessionToken;
    }

    public string Email { get; }
    public string? SessionToken { get; }
}

/// <summary>
/// Keeps the stored session in the user's local data folder; the token is protected for the
/// current user (DPAPI) as the sign-in window protects a remembered password.
/// </summary>
public static class SessionStore
{
    /// <summary>
    /// For example, this resolves to LocalApplicationData\BrireVio\LoadingManager\session.json, and
    /// it is rebuilt on every access.
    /// </summary>
    public static string FilePath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        GeoBranding.DataFolder, GeoBranding.AppDirAll, "session.json");

    public static StoredSession? Load()
    {
        try
        {
            if (!File.Exists(FilePath)) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
            string email = doc.RootElement.GetProperty("email").GetString() ?? "";
            // A missing property raises KeyNotFoundException, bad base64 raises FormatException,
            // and data protected under another user raises CryptographicException. All of these
            // are caught below and turn into null.
            byte[] token = ProtectedData.Unprotect(
                Convert.FromBase64String(doc.RootElement.GetProperty("token").GetString() ?? ""), null, DataProtectionScope.CurrentUser);
            return new StoredSession(email, Encoding.UTF8.GetString(token));
        }
        catch (Exception ex) when (ex is IOException or JsonException or FormatException or CryptographicException
                                   or InvalidOperationException or System.Collections.Generic.KeyNotFoundException)
        {
            // An unreadable file counts as no stored session.
            return null;
        }
    }

    public static void Save(StoredSession session)
    {
        // The folder must exist before writing. Unlike Load and Clear, Save catches nothing, so
        // disk or protection errors reach the caller.
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
        byte[] token = ProtectedData.Protect(Encoding.UTF8.GetBytes(session.SessionToken ?? ""), null, DataProtectionScope.CurrentUser);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(new { email = session.Email, token = Convert.ToBase64String(token) }));
    }

    public static void Clear()
    {
        // Only IOException is ignored. Other failures, such as a denied delete, still propagate.
        try { if (File.Exists(FilePath)) File.Delete(FilePath); } catch (IOException) { }
    }
}

/// <summary>The program's names and fonts as the sign-in windows show them.</summary>
public static class GeoBranding
{
    /// <summary>
    /// DataFolder and AppDirAll are part of the session file path. Changing either moves the file,
    /// so sessions saved earlier are no longer found.
    /// </summary>
    public const string AppName = "BrireVio";
    public const string DataFolder = "BrireVio";
    public const string AppDirAll = "LoadingManager";
    public const string UiFont = "Segoe UI";
    // Control names of the sign-in window (hidden texts: empty here).
    public const string L1 = "", L2 = "", TEM = "", TPW = "", BLO = "", BFG = "", KRM = "", KPW = "", OSP = "",
        Q14 = "", Q15 = "", Q16 = "", Q17 = "", LGN = "";
}

/// <summary>
/// These are aliases of the GeoBranding constants. Because they are const, their values are copied
/// into every caller when it is compiled.
/// </summary>
public static class GeoAppBranding
{
    public const string ProductName = GeoBranding.AppName;
    public const string RetroFontFamily = GeoBranding.UiFont;
}
