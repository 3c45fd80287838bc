/*
 * Maps a protocol code string, plus an optional server message, to a user-facing sentence that
 * goes through GeoCeviri so a runtime hook can translate it. It also decides which codes should
 * wipe the stored session. LicenseSession uses both: Tr builds the end message after a failed
 * heartbeat, and ClearsLocalSession is checked before Ended is raised.
 */
namespace GeoShared
{
    /// <summary>
    /// Turns protocol codes (GeoCode) into a Turkish user message.
    /// The server only names the problem with a code; the sentence belongs to the client.
    /// </summary>
    public static class GeoMessages
    {
        /// <summary>Codes that the sign-in window answers with its own texts.</summary>
        public const string CodePasswordMismatch = "PasswordMismatch";
        public const string CodeResetRequired = "ResetRequired";
        /// <summary>
        /// Aliases the shared protocol constant instead of repeating the literal, so
        /// CodeRateLimited and GeoCode.RateLimited always hold the same value.
        /// </summary>
        public const string CodeRateLimited = GeoCode.RateLimited;

        /// <summary>Takes the code, if there is a mapping, it becomes a local sentence; if not, it shows the code with serverMessage.</summary>
        public static string Tr(string code, string serverMessage = null)
        {
            // A null code matches no case label and lands in default.
            switch (code)
            {
                case GeoCode.UnknownKey:             return GeoCeviri.T("Keç kayıtlı değil.");
                case GeoCode.KeyExpired:             return GeoCeviri.T("Keçin süresi dolmuş.");
                case GeoCode.MachineLocked:          return GeoCeviri.T("Bu keç bu cihaz için kilitli.");
                // Busy has no text of its own and falls through to the rate-limit message, as the
                // heartbeat loop also treats both as a retryable miss.
                case GeoCode.Busy:
                case GeoCode.RateLimited:            return GeoCeviri.T("IP için deneme hızı sınırı doğrulama aşıldı.");
                case GeoCode.BadRequest:             return GeoCeviri.T("Geçersiz istek.");
                case GeoCode.RequestNotAllowed:      return GeoCeviri.T("Bu istemci için bu komuta izin yok.");
                case GeoCode.ClientBuildTooOld:      return GeoCeviri.T("İstemci sürümü sunucunun kabul ettiği minimum build'in altında.");
                case GeoCode.SessionLost:            return GeoCeviri.T("Oturumunuz sonlandırıldı. Yazılım kapatılıyor.");
                case GeoCode.LoginTokenConflict:
                    // Only this mapped case uses serverMessage: blank or whitespace-only detail
                    // gives the fixed sentence, otherwise the detail is filled into the template
                    // through K.
                    return string.IsNullOrWhiteSpace(serverMessage)
                        ? GeoCeviri.T("Oturum havuzunda görev jetonu çakışması oldu. Lütfen yeniden giriş yapın.")
                        : GeoCeviri.K("Oturum havuzunda görev jetonu çakışması oldu: {0}", serverMessage);
                case GeoCode.NoFreeSlot:             return GeoCeviri.T("Bu anahtar için uygun oturum havuzu şu anda dolu.");
                case GeoCode.CrossSignup:            return GeoCeviri.T("Bu anahtar başka bir müşteri sınıfına ait.");
                case GeoCode.PoolNotFound:           return GeoCeviri.T("Oturum havuzu bulunamadı veya sunucu geçici olarak meşgul.");
                case GeoCode.AssignmentRequired:     return GeoCeviri.T("Aktif havuz ataması bulunamadı. Lütfen yeniden giriş yapın.");
                case GeoCode.PeerResponseInvalid:    return GeoCeviri.T("Oturum havuzu yanıtı doğrulanamadı.");
                // These three session codes share one expiry sentence, and all three are also
                // listed in ClearsLocalSession.
                case GeoCode.SessionNotFound:
                case GeoCode.DuplicateSession:
                case GeoCode.SessionExpired:         return GeoCeviri.T("Oturum süreniz doldu. Lütfen kullanmaya devam etmek için anahtarınızı yenileyin.");
                case GeoCode.ServerError:
                case GeoCode.ConnectionLost:         return GeoCeviri.T("Sunucu ile bağlantı kurulamadı.");
                case GeoCode.SubjectMissing:
                case GeoCode.SubjectOutOfRange:
                case GeoCode.InvalidResponse:        return GeoCeviri.T("Failed: License server returned invalid data.");

                default:
                    // Unmapped codes show the raw code. With no hooks set, code "X" and a null
                    // message give "Sunucu kodu: X", and message "busy" gives "X (busy)".
                    return string.IsNullOrWhiteSpace(serverMessage) ? GeoCeviri.K("Sunucu kodu: {0}", code) : GeoCeviri.K("{0} ({1})", code, serverMessage);
            }
        }

        /// <summary>These codes also clear the locally stored session.</summary>
        public static bool ClearsLocalSession(string code)
        {
            // SessionLost is included although its text differs, while ConnectionLost and
            // ServerError are not, so a dropped network leaves the stored session in place for the
            // next start.
            return code == GeoCode.DuplicateSession
                || code == GeoCode.SessionNotFound
                || code == GeoCode.SessionExpired
                || code == GeoCode.SessionLost;
        }
    }
}
