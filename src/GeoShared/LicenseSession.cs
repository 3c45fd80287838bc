using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GeoShared
{
    /// <summary>
    /// Immutable carrier for why, with which code and with what user text the session ended.
    /// </summary>
    public sealed class LicenseEndedEventArgs : EventArgs
    {
        private readonly LicenseEndReason _reason;
        private readonly string _code;
        private readonly string _message;

        public LicenseEndedEventArgs(LicenseEndReason reason, string code, string message)
        {
            _reason = reason;
            _code = code;
            _message = message;
        }

        public LicenseEndReason Reason { get { return _reason; } }

        public string Code { get { return _code; } }

        public string Message { get { return _message; } }
    }

    /// <summary>
    /// An accepted app key and its local login state: heartbeat, local timers and logout.
    /// Every user message appears through the ExpiringSoon / Ended events.
    /// </summary>
    public sealed class LicenseSession
    {
        /// <summary>Remaining seconds at or below which ExpiringSoon is raised once - a 5-minute warning.</summary>
        public const int ExpiryWarningSec = 300;

        /// <summary>How often the heartbeat loop wakes up to check the local timers.</summary>
        private const int TickIntervalMs = 5000;

        /// <summary>After a missed heartbeat, the next one is tried after this many seconds.</summary>
        private const int MissedBeatRetrySec = 20;

        private readonly StoredSession _stored;
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private SynchronizationContext _context;
        private bool _started;
        private bool _ended;
        private bool _warned;
        private bool _connectionMissed;
        private long _localExpiryTick;
        private long _heartbeatDueTick;
        private long _contactTick;

        public LicenseSession(StoredSession stored, SessionInfo info)
        {
            _stored = stored;
            Info = info;
            // Timers are set here so RemainingSec is valid before Start is called.
            ScheduleHeartbeat(info);
        }

        /// <summary>The most recent HeartbeatResponse rules from the session server.</summary>
        public SessionInfo Info { get; private set; }

        /// <summary>Whole seconds left for the session key, based on the local clock; never below 0.</summary>
        public int RemainingSec
        {
            // TickCount64 is monotonic, so wall-clock changes do not move expiry; division
            // truncates, e.g. 4999 ms left reads as 4.
            get { return (int)Math.Max(0, (_localExpiryTick - Environment.TickCount64) / 1000); }
        }

        /// <summary>Raised at most once, on the captured UI context, when RemainingSec crosses ExpiryWarningSec.</summary>
        public event EventHandler ExpiringSoon;

        /// <summary>Raised at most once, on the captured UI context, when the local heartbeat loop ends the session.</summary>
        public event EventHandler<LicenseEndedEventArgs> Ended;

        /// <summary>
        /// Captures the caller's context and starts the heartbeat. Must be called from the app's UI
        /// thread so the context is the right one.
        /// </summary>
        public void Start()
        {
            if (_started) return;
            _started = true;
            // A null context makes events run inline on the loop's thread-pool thread.
            _context = SynchronizationContext.Current;
            // Fire-and-forget; the loop ends only through cancellation or EndSession.
            _ = HeartbeatLoopAsync();
        }

        /// <summary>The session file list; see <see cref="GeoApi.ListFilesAsync"/> for folder rules.</summary>
        public Task<ApiResponse<List<FileEntryDto>>> ListFilesAsync(string folder = "", CancellationToken ct = default)
        {
            return GeoApi.ListFilesAsync(_stored, folder, ct);
        }

        /// <summary>Downloads one allowed file to <paramref name="localPath"/>.</summary>
        public Task<ApiResponse<bool>> DownloadFileAsync(string remotePath, string localPath, CancellationToken ct = default)
        {
            return GeoApi.DownloadFileAsync(_stored, remotePath, localPath, ct);
        }

        /// <summary>Uploads one local file into the session root.</summary>
        public Task<ApiResponse<bool>> UploadFileAsync(string localPath, string remotePath, CancellationToken ct = default)
        {
            return GeoApi.UploadFileAsync(_stored, localPath, remotePath, ct);
        }

        /// <summary>Ends the locally active session silently; no desktop end message is raised for this call.</summary>
        public async Task LogoutAsync()
        {
            // Setting _ended before cancelling stops an in-flight heartbeat from acting on its
            // result; no Ended event follows.
            _ended = true;
            _cancel.Cancel();
            try
            {
                // The 3-second limit bounds how long logout waits on the server; local clearing
                // happens either way.
                using var releaseTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(3));
                await GeoApi.ReleaseAsync(_stored, revoke: true, releaseTimeout.Token).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Local state is still cleared below.
            }
            SessionStore.Clear();
        }

        /// <summary>Cancels the heartbeat with no Ended event, for the host's own exit-time cleanup.</summary>
        public async Task ReleaseAsync()
        {
            // Unlike LogoutAsync, this keeps SessionStore and does nothing once the session has
            // ended.
            if (_ended) return;
            _ended = true;
            _cancel.Cancel();
            try
            {
                using var releaseTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(3));
                await GeoApi.ReleaseAsync(_stored, revoke: false, releaseTimeout.Token).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // The host is closing; a failed release is ignored.
            }
        }

        private void ScheduleHeartbeat(SessionInfo info)
        {
            long now = Environment.TickCount64;
            // Long arithmetic keeps large second counts from overflowing int.
            _localExpiryTick = now + info.SessionRemainingSec * 1000L;
            _contactTick = now;
            // The interval is floored at 10 s, e.g. a server value of 3 still waits 10 s.
            _heartbeatDueTick = now + Math.Max(10, info.HeartbeatIntervalSec) * 1000L;
        }

        private async Task HeartbeatLoopAsync()
        {
            var ct = _cancel.Token;
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    // The 5-second tick means expiry and the warning can be noticed up to about 5
                    // s late.
                    await Task.Delay(TickIntervalMs, ct);
                }
                catch (OperationCanceledException)
                {
                    return;
                }

                long now = Environment.TickCount64;
                // Expiry is checked before the warning so an already expired session is ended, not
                // warned.
                if (now >= _localExpiryTick)
                {
                    EndSession(LicenseEndReason.SessionExpired, GeoCode.SessionExpired, GeoCeviri.T("Oturum süreniz doldu. Lütfen kullanmaya devam etmek için anahtarınızı yenileyin."));
                    return;
                }

                // A session started with under 300 s left is warned on the first tick.
                if (!_warned && _localExpiryTick - now <= ExpiryWarningSec * 1000L)
                {
                    _warned = true;
                    RaiseOnContext(() => ExpiringSoon?.Invoke(this, EventArgs.Empty));
                }

                if (now < _heartbeatDueTick) continue;

                ApiResponse<SessionInfo> response;
                try
                {
                    response = await GeoApi.HeartbeatAsync(_stored, ct);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception)
                {
                    // Any non-cancellation error counts as a transient connection loss and gets
                    // the retry grace.
                    response = ApiResponse<SessionInfo>.Fail(GeoCode.ConnectionLost, "Sunucu ile bağlantı kurulamadı.", true);
                }

                // Logout or release may have run during the await; their outcome must not be
                // overridden by ending or rescheduling here.
                if (_ended || ct.IsCancellationRequested) return;
                now = Environment.TickCount64;

                if (response.Ok && response.Data != null)
                {
                    Info = response.Data;
                    ScheduleHeartbeat(response.Data);
                    _connectionMissed = false;
                }
                else if (response.Transient
                    || response.Code == GeoCode.RateLimited
                    || response.Code == GeoCode.Busy)
                {
                    // Transient failures and rate-limit / busy responses get a missed-beat grace;
                    // any other failure ends the session.
                    _connectionMissed = true;
                    // Local expiry and _contactTick are not advanced here, so missed beats keep
                    // counting toward tolerance.
                    _heartbeatDueTick = now + MissedBeatRetrySec * 1000L;
                }
                else
                {
                    var reason = response.Code == GeoCode.SessionExpired ? LicenseEndReason.SessionExpired : LicenseEndReason.ServerError;
                    string message = response.Code == GeoCode.SessionExpired ? GeoCeviri.T("Oturum süreniz doldu. Lütfen kullanmaya devam etmek için anahtarınızı yenileyin.") : GeoMessages.Tr(response.Code, response.Message);
                    EndSession(reason, response.Code, message);
                    return;
                }

                // Measured from the last successful heartbeat: with a 30 s interval and 60 s
                // tolerance, misses near 30 s and 50 s are tolerated, one near 70 s ends the
                // session.
                if (_connectionMissed && now - _contactTick >= Info.ClientToleranceSec * 1000L)
                {
                    EndSession(LicenseEndReason.ConnectionLost, GeoCode.ConnectionLost, GeoCeviri.T("Sunucu ile bağlantı kurulamadı."));
                    return;
                }
            }
        }

        private void EndSession(LicenseEndReason reason, string code, string message)
        {
            // Guards against ending twice, so Ended fires at most once.
            if (_ended) return;
            _ended = true;
            _cancel.Cancel();
            if (GeoMessages.ClearsLocalSession(code))
                SessionStore.Clear();
            RaiseOnContext(() => Ended?.Invoke(this, new LicenseEndedEventArgs(reason, code, message)));
        }

        private void RaiseOnContext(Action raise)
        {
            // Post is asynchronous, so Ended may arrive after EndSession has returned and the loop
            // has exited.
            if (_context != null)
                _context.Post(_ => raise(), null);
            else
                raise();
        }
    }
}
