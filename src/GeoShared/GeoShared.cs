/*
 * Provides a per-machine ECDSA P-256 signing key kept in the Windows software key storage
 * provider, plus the data shapes for API replies, sessions, module counts and file listings.
 * DeviceKey opens its named key, or creates it on first use, each time a method runs.
 * PublicKeyBase64 exports the public point, and Sign signs UTF-8 text with it. ApiResponse carries
 * either data or an error code, and As passes an error on under another data type.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace GeoShared;

public static class DeviceKey
{
    private const string KeyName = "GeoteknikPro.DeviceKey.v1";
    private static readonly CngProvider Provider = CngProvider.MicrosoftSoftwareKeyStorageProvider;
    /// <summary>
    /// The key is stored under a fixed name, so later calls and later runs reuse the same key pair.
    /// It is created for signing only, with no export allowed. Callers own and dispose the returned
    /// object.
    /// </summary>
    private static ECDsaCng Load() => new(CngKey.Exists(KeyName, Provider)
        ? CngKey.Open(KeyName, Provider)
        : CngKey.Create(CngAlgorithm.ECDsaP256, KeyName, new CngKeyCreationParameters { Provider = Provider, KeyUsage = CngKeyUsages.Signing, ExportPolicy = CngExportPolicies.None }));
    public static string PublicKeyBase64()
    {
        // Only the public part is exported. For P-256, X and Y are 32 bytes each, joined as X then
        // Y into 64 bytes, which gives 88 Base64 characters.
        using var k = Load(); var p = k.ExportParameters(false); var xy = new byte[64]; Buffer.BlockCopy(p.Q.X!, 0, xy, 0, 32); Buffer.BlockCopy(p.Q.Y!, 0, xy, 32, 32); return Convert.ToBase64String(xy);
    }
    public static string Sign(string message)
    {
        // SignData hashes the UTF-8 bytes with SHA-256 before signing.
        using var k = Load(); return Convert.ToBase64String(k.SignData(Encoding.UTF8.GetBytes(message), HashAlgorithmName.SHA256));
    }
}
public sealed class ApiResponse<T>
{
    public bool Ok { get; init; }
    public T? Data { get; init; }
    public string Code { get; init; } = "";
    public string Message { get; init; } = "";
    public bool Transient { get; init; }
    public static ApiResponse<T> Fail(string code, string message, bool transient = false)
        => new() { Ok = false, Code = code, Message = message, Transient = transient };
    /// <summary>
    /// Only Code, Message and Transient are carried over. Data is dropped and Ok is always false.
    /// </summary>
    public ApiResponse<U> As<U>() => ApiResponse<U>.Fail(Code, Message, Transient);
}
public sealed class ModulesDto { public int Geo { get; set; } public int Iksa { get; set; } public int Ist { get; set; } public int Jet { get; set; } public int Kazik { get; set; } public int Leak { get; set; } public int Renvefen { get; set; } public int VeriR { get; set; } public int ZeminD { get; set; } }
public sealed class SessionInfo
{
    public string Email { get; set; } = "";
    public string Name { get; set; } = "";
    public string Company { get; set; } = "";
    public string Address { get; set; } = "";
    public string Phone { get; set; } = "";
    public string Role { get; set; } = "user";
    public string BucketId { get; set; } = "";
    public int SeatNumber { get; set; } = 1;
    public DateTimeOffset? RegistrationDate { get; set; }
    public ModulesDto Modules { get; set; } = new();
    public DateTimeOffset LicenseExpiresAt { get; set; }
    public DateTimeOffset SessionExpiresAt { get; set; }
    public int SessionRemainingSec { get; set; }
    public DateTimeOffset ServerTime { get; set; }
    public string DeviceName { get; set; } = "";
    public int HeartbeatIntervalSec { get; set; } = 120;
    public int ClientToleranceSec { get; set; } = 300;
    public string? SessionToken { get; set; }
}
internal sealed class ChallengeDto { public string ChallengeId { get; set; } = ""; public string Nonce { get; set; } = ""; }
public sealed class FileEntryDto { public string Name { get; set; } = ""; public long Size { get; set; } public string UpdatedAt { get; set; } = ""; public string CreatedAt { get; set; } = ""; }
internal sealed class FileListDto { public List<FileEntryDto> Files { get; set; } = new(); }
internal sealed class FileUrlDto { public string Url { get; set; } = ""; }
