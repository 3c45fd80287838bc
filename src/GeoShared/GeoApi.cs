/*
 * Wraps a web API in static async methods. They return an ApiResponse holding Ok, a code, a
 * message and a transient flag instead of throwing on HTTP request, timeout, cancellation or
 * JSON-parse exceptions. Password sign-in and reset post straight to their own URLs; every other
 * call goes through PostJsonAsync, which prefixes the path and maps status codes to results.
 * Session calls first fetch a fresh challenge, then sign a message built from the path, challenge
 * id, nonce and machine fingerprint with DeviceKey. File transfers get a URL this way, then move
 * the bytes over a separate client with a longer timeout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GeoShared;

/// <summary>
/// Web API ile konuşan ortak istemci.
/// </summary>
public static class GeoApi
{
    /// <summary>
    /// Used for all small JSON calls; when the 15-second timeout runs out it raises
    /// TaskCanceledException, which every caught path turns into a transient failure.
    /// </summary>
    private static readonly HttpClient Http = new HttpClient
    {
        Timeout = TimeSpan.FromSeconds(15)
    };

    // Büyük dosya transferleri için ayrı, daha uzun zaman aşımlı istemci.
    private static readonly HttpClient TransferHttp = new HttpClient
    {
        Timeout = TimeSpan.FromMinutes(30)
    };

    /// <summary>
    /// Case-insensitive matching lets camelCase JSON fill PascalCase DTO properties such as
    /// ChallengeId or Url.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions =
        new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

    // ---- Şifre oturumu ----

    public static async Task<ApiResponse<string>> SignInWithPasswordAsync(
        string email, string password, CancellationToken ct = default)
    {
        try
        {
            string url = GeoRuntimeKey.aw();
            string body = JsonSerializer.Serialize(new
            {
                email = email,
                password = password,
                returnSecureToken = true
            });
            using HttpContent content = new StringContent(body, Encoding.UTF8, GeoRuntimeKey.aq());
            using var resp = await Http.PostAsync(url, content, ct).ConfigureAwait(true);
            string text = await resp.Content.ReadAsStringAsync(ct).ConfigureAwait(true);
            // The body is parsed before any status check, so a non-JSON reply, even with a 5xx
            // status, lands in the JsonException catch rather than the server-error branch.
            using var doc = JsonDocument.Parse(text);

            if (resp.IsSuccessStatusCode)
            {
                // On success Data is the string value of a single property on the JSON root.
                return new ApiResponse<string> { Ok = true, Data = doc.RootElement.GetProperty(GeoRuntimeKey.aX()).GetString() };
            }
            // Status 500 and above is reported as transient with a translated message; lower error
            // statuses fall through and are marked not transient.
            if ((int)resp.StatusCode >= 500)
                return ApiResponse<string>.Fail(
                    GeoRuntimeKey.m(), GeoCeviri.T(GeoRuntimeKey.aV()), transient: true);
            // The error text is read from a property nested inside another root property; if
            // either is missing or null, a fallback string is used instead.
            string raw = doc.RootElement.TryGetProperty(GeoRuntimeKey.av(), out var err) &&
                         err.TryGetProperty(GeoRuntimeKey.at(), out var msgEl)
                ? msgEl.GetString() ?? GeoRuntimeKey.ax()
                : GeoRuntimeKey.ax();
            // The code is the text up to the first space or colon, e.g. "ABC: detail" gives "ABC",
            // and a text with neither character gives the whole text.
            return ApiResponse<string>.Fail(
                raw.Split(new[] { ' ', ':' })[0], raw, transient: false);
        }
        catch (Exception e) when (
            e is HttpRequestException or TaskCanceledException or OperationCanceledException or
                   System.Text.Json.JsonException)
        {
            // A cancelled token is reported the same way, as a transient failure carrying the
            // exception message, rather than rethrown.
            return ApiResponse<string>.Fail(GeoRuntimeKey.q(), e.Message, transient: true);
        }
    }

    public static async Task<ApiResponse<bool>> SendPasswordResetAsync(
        string email, CancellationToken ct = default)
    {
        try
        {
            string url = GeoRuntimeKey.aU();
            string body = JsonSerializer.Serialize(new { requestType = GeoRuntimeKey.au(), email = email });
            using HttpContent content = new StringContent(body, Encoding.UTF8, GeoRuntimeKey.aq());
            using var resp = await Http.PostAsync(url, content, ct).ConfigureAwait(true);
            string text = await resp.Content.ReadAsStringAsync(ct).ConfigureAwait(true);

            if (resp.IsSuccessStatusCode)
                return new ApiResponse<bool> { Ok = true, Data = true };
            if ((int)resp.StatusCode >= 500)
                return ApiResponse<bool>.Fail(
                    GeoRuntimeKey.m(), GeoCeviri.T(GeoRuntimeKey.aV()), transient: true);

            // Unlike sign-in, parsing happens only after the success and 5xx checks, so those
            // replies need no JSON body.
            using var doc = JsonDocument.Parse(text);
            string raw = doc.RootElement.TryGetProperty(GeoRuntimeKey.av(), out var err) &&
                         err.TryGetProperty(GeoRuntimeKey.at(), out var msgEl)
                ? msgEl.GetString() ?? GeoRuntimeKey.aW()
                : GeoRuntimeKey.aW();
            return ApiResponse<bool>.Fail(raw.Split(new[] { ' ', ':' })[0], raw, transient: false);
        }
        catch (Exception e) when (
            e is HttpRequestException or TaskCanceledException or OperationCanceledException or
                   System.Text.Json.JsonException)
        {
            return ApiResponse<bool>.Fail(GeoRuntimeKey.q(), e.Message, transient: true);
        }
    }

    // ---- PC oturumu: imzalı challenge ----

    private static Task<ApiResponse<ChallengeDto>> GetChallengeAsync(CancellationToken ct) =>
        PostJsonAsync<ChallengeDto>(GeoRuntimeKey.d(), new { }, ct);

    /// <summary>
    /// The signed message is a prefix, the challenge id, the nonce and the fingerprint joined by a
    /// separator, so each signature is bound to one challenge and one machine. The public key and
    /// fingerprint are sent alongside it.
    /// </summary>
    public static async Task<ApiResponse<SessionInfo>> LoginAsync(
        string firebaseIdToken, string pcName, CancellationToken ct = default)
    {
        var challenge = await GetChallengeAsync(ct).ConfigureAwait(true);
        // A failed challenge stops the login and is converted with As<SessionInfo>() instead of
        // continuing.
        if (!challenge.Ok) return challenge.As<SessionInfo>();

        string fp = await MachineFingerprint.GetAsync().ConfigureAwait(true);
        string msg = $"{GeoRuntimeKey.aP()}{challenge.Data!.ChallengeId}{GeoRuntimeKey.ap()}{challenge.Data.Nonce}{GeoRuntimeKey.ap()}{fp}";

        return await PostJsonAsync<SessionInfo>(GeoRuntimeKey.aQ(), new
        {
            firebaseIdToken = firebaseIdToken,
            challengeId = challenge.Data.ChallengeId,
            deviceId = fp,
            devicePublicKey = DeviceKey.PublicKeyBase64(),
            signature = DeviceKey.Sign(msg),
            name = pcName,
        }, ct).ConfigureAwait(true);
    }

    /// <summary>
    /// The folder goes under one body key and defaults to empty. A successful reply without a file
    /// list yields an empty list, so Data is not null on success.
    /// </summary>
    public static async Task<ApiResponse<List<FileEntryDto>>> ListFilesAsync(
        StoredSession s, string folder = "", CancellationToken ct = default)
    {
        var resp = await PostSessionAsync<FileListDto>(GeoRuntimeKey.aO(), s,
            new Dictionary<string, object> { [GeoRuntimeKey.ao()] = folder }, ct).ConfigureAwait(true);
        if (!resp.Ok) return resp.As<List<FileEntryDto>>();
        return new ApiResponse<List<FileEntryDto>>
        {
            Ok = true,
            Data = resp.Data?.Files ?? new List<FileEntryDto>()
        };
    }

    /// <summary>
    /// Runs in two steps: a signed session call returns a URL for remotePath, then the bytes are
    /// fetched from that URL with the transfer client.
    /// </summary>
    public static async Task<ApiResponse<bool>> DownloadFileAsync(
        StoredSession s, string remotePath, string localPath, CancellationToken ct = default)
    {
        var resp = await PostSessionAsync<FileUrlDto>(GeoRuntimeKey.al(), s,
            new Dictionary<string, object> { [GeoRuntimeKey.aM()] = remotePath }, ct).ConfigureAwait(true);
        if (!resp.Ok) return resp.As<bool>();

        // Data goes to a path made by appending a suffix to localPath; the finally block deletes
        // it on every outcome, and after a successful move it no longer exists.
        string tempPath = localPath + GeoRuntimeKey.am();
        try
        {
            // ResponseHeadersRead returns once the headers arrive, so the body streams to disk
            // instead of being buffered in memory first.
            using var resp2 = await TransferHttp.GetAsync(resp.Data!.Url, HttpCompletionOption.ResponseHeadersRead, ct)
                .ConfigureAwait(true);
            // The code is a prefix plus the numeric status, e.g. a 404 reply appends "404"; only
            // 500 and above is flagged transient.
            if (!resp2.IsSuccessStatusCode)
                return ApiResponse<bool>.Fail(
                    GeoRuntimeKey.aN() + (int)resp2.StatusCode, GeoRuntimeKey.an(), (int)resp2.StatusCode >= 500);

            // The using blocks end before File.Move, so the file is flushed and closed when it is
            // moved over localPath.
            using (var output = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (var input = await resp2.Content.ReadAsStreamAsync(ct).ConfigureAwait(true))
                await input.CopyToAsync(output, ct).ConfigureAwait(true);

            // Atomik takas: indirme bitmeden yarım dosya asla mevcut kopyanın üzerine yazmaz.
            File.Move(tempPath, localPath, overwrite: true);
            return new ApiResponse<bool> { Ok = true, Data = true };
        }
        catch (Exception e) when (
            e is HttpRequestException or TaskCanceledException or OperationCanceledException or IOException)
        {
            // IOException covers disk errors and a failed move as well; all are reported as
            // transient.
            return ApiResponse<bool>.Fail(GeoRuntimeKey.q(), e.Message, transient: true);
        }
        finally
        {
            // Cleanup errors are swallowed so they cannot replace the result already chosen above.
            try { if (File.Exists(tempPath)) File.Delete(tempPath); } catch { }
        }
    }

    /// <summary>
    /// Mirrors the download: a signed call returns an upload URL, then the local file is streamed
    /// as the body of a PUT.
    /// </summary>
    public static async Task<ApiResponse<bool>> UploadFileAsync(
        StoredSession s, string localPath, string remotePath, CancellationToken ct = default)
    {
        var resp = await PostSessionAsync<FileUrlDto>(GeoRuntimeKey.az(), s,
            new Dictionary<string, object> { [GeoRuntimeKey.aM()] = remotePath }, ct).ConfigureAwait(true);
        if (!resp.Ok) return resp.As<bool>();

        try
        {
            // FileShare.Read lets other readers open the file during upload; a missing file throws
            // FileNotFoundException, an IOException, so it is reported as transient.
            using var fileStream = new FileStream(localPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var content = new StreamContent(fileStream);
            content.Headers.ContentType =
                new System.Net.Http.Headers.MediaTypeHeaderValue(GeoRuntimeKey.BA());
            using var resp2 = await TransferHttp.PutAsync(resp.Data!.Url, content, ct).ConfigureAwait(true);
            // Failure codes are built as in the download, a prefix plus the status, transient only
            // for 5xx.
            if (!resp2.IsSuccessStatusCode)
                return ApiResponse<bool>.Fail(
                    GeoRuntimeKey.aN() + (int)resp2.StatusCode, GeoCeviri.T(GeoRuntimeKey.Ba()), (int)resp2.StatusCode >= 500);
            return new ApiResponse<bool> { Ok = true, Data = true };
        }
        catch (Exception e) when (
            e is HttpRequestException or TaskCanceledException or OperationCanceledException or IOException)
        {
            return ApiResponse<bool>.Fail(GeoRuntimeKey.q(), e.Message, transient: true);
        }
    }

    /// <summary>
    /// Verify and heartbeat differ only in their path; both send revoke false through the
    /// fixed-body session overload.
    /// </summary>
    public static Task<ApiResponse<SessionInfo>> VerifyAsync(StoredSession s, CancellationToken ct = default) =>
        PostSessionAsync<SessionInfo>(GeoRuntimeKey.E(), s, false, ct);

    public static Task<ApiResponse<SessionInfo>> HeartbeatAsync(StoredSession s, CancellationToken ct = default) =>
        PostSessionAsync<SessionInfo>(GeoRuntimeKey.e(), s, false, ct);

    /// <summary>
    /// With T as object, a successful body deserializes to an untyped JsonElement.
    /// </summary>
    public static Task<ApiResponse<object>> ReleaseAsync(
        StoredSession s, bool revoke = false, CancellationToken ct = default) =>
        PostSessionAsync<object>(GeoRuntimeKey.F(), s, revoke, ct);

    // ---- Ortak gövde ----

    private static async Task<ApiResponse<T>> PostJsonAsync<T>(
        string path, object body, CancellationToken ct) where T : class
    {
        try
        {
            string json = JsonSerializer.Serialize(body);
            using HttpContent content = new StringContent(json, Encoding.UTF8, GeoRuntimeKey.aq());
            // The path is appended to the string from GeoRuntimeKey.aR(), and the same path string
            // is what the session overloads sign.
            using var resp = await Http.PostAsync(GeoRuntimeKey.aR() + path, content, ct).ConfigureAwait(true);
            string text = await resp.Content.ReadAsStringAsync(ct).ConfigureAwait(true);

            // The 5xx check comes before the success check and before parsing, so a server error
            // needs no JSON body.
            if ((int)resp.StatusCode >= 500)
                return ApiResponse<T>.Fail(GeoRuntimeKey.m(), $"{GeoRuntimeKey.ar()}{(int)resp.StatusCode}", transient: true);

            // A success body that is empty or not valid JSON for T throws JsonException and
            // becomes a transient failure.
            if (resp.IsSuccessStatusCode)
                return new ApiResponse<T> { Ok = true, Data = JsonSerializer.Deserialize<T>(text, JsonOptions) };

            // Other error statuses such as 400 or 401 must carry JSON. The code comes from a root
            // property or, if it is absent, is a prefix plus the status, e.g. "...401".
            using var doc = JsonDocument.Parse(text);
            string code = doc.RootElement.TryGetProperty(GeoRuntimeKey.aS(), out var c)
                ? c.GetString() ?? GeoRuntimeKey.aT()
                : $"{GeoRuntimeKey.@as()}{(int)resp.StatusCode}";
            string msg = doc.RootElement.TryGetProperty(GeoRuntimeKey.at(), out var m)
                ? m.GetString() ?? GeoRuntimeKey.D()
                : GeoRuntimeKey.D();
            return ApiResponse<T>.Fail(code, msg, transient: false);
        }
        catch (Exception e) when (
            e is HttpRequestException or TaskCanceledException or OperationCanceledException or
                   System.Text.Json.JsonException)
        {
            return ApiResponse<T>.Fail(GeoRuntimeKey.q(), e.Message, transient: true);
        }
    }

    /// <summary>
    /// Unlike the login message, this one starts with the endpoint path, so each signature covers
    /// the path being called as well as the challenge.
    /// </summary>
    private static async Task<ApiResponse<T>> PostSessionAsync<T>(
        string path, StoredSession s, Dictionary<string, object> body, CancellationToken ct) where T : class
    {
        var challenge = await GetChallengeAsync(ct).ConfigureAwait(true);
        if (!challenge.Ok) return challenge.As<T>();

        string fp = await MachineFingerprint.GetAsync().ConfigureAwait(true);
        string msg = $"{path}{GeoRuntimeKey.ap()}{challenge.Data!.ChallengeId}{GeoRuntimeKey.ap()}{challenge.Data.Nonce}{GeoRuntimeKey.ap()}{fp}";

        // The caller's entries are copied, then the session fields are set by indexer, so a caller
        // key with the same name is overwritten, not duplicated.
        var fullBody = new Dictionary<string, object>(body)
        {
            [GeoRuntimeKey.aY()] = s.SessionToken,
            [GeoRuntimeKey.ay()] = challenge.Data.ChallengeId,
            [GeoRuntimeKey.aZ()] = DeviceKey.Sign(msg),
        };

        return await PostJsonAsync<T>(path, fullBody, ct).ConfigureAwait(true);
    }

    /// <summary>
    /// Signs exactly like the dictionary overload but sends a fixed body whose last field is
    /// revoke; verify, heartbeat and release use it.
    /// </summary>
    private static async Task<ApiResponse<T>> PostSessionAsync<T>(
        string path, StoredSession s, bool revoke, CancellationToken ct) where T : class
    {
        var challenge = await GetChallengeAsync(ct).ConfigureAwait(true);
        if (!challenge.Ok) return challenge.As<T>();

        string fp = await MachineFingerprint.GetAsync().ConfigureAwait(true);
        string msg = $"{path}{GeoRuntimeKey.ap()}{challenge.Data!.ChallengeId}{GeoRuntimeKey.ap()}{challenge.Data.Nonce}{GeoRuntimeKey.ap()}{fp}";

        return await PostJsonAsync<T>(path, new
        {
            sessionToken = s.SessionToken,
            challengeId = challenge.Data.ChallengeId,
            signature = DeviceKey.Sign(msg),
            revoke = revoke,
        }, ct).ConfigureAwait(true);
    }
}
