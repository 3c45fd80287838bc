/*
 * Returns the loading form's session if it has one; otherwise it shows the login form only when
 * the loading form set NeedLogin, and returns null if not.
 */
using GeoShared;

namespace LoadingManager;

public static class Gate
{
    public static LicenseSession? Run()
    {
        using (var load = new Loading())
        {
            load.ShowDialog();
            if (load.Result != null)
                return load.Result;
            if (!load.NeedLogin)
                return null;
        }

        using var login = new Login();
        login.ShowDialog();
        return login.Result;
    }
}
