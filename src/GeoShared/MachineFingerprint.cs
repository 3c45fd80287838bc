/*
 * Builds a machine token by reading hardware identifiers through WMI, joining them in a fixed
 * order and SHA256-hashing the result into a hex string. Each source is read in its own try block,
 * so a failing query leaves that part empty instead of aborting, and a hash is still produced even
 * if every part is empty. GetAsync runs Get on the thread pool and keeps the task so callers share
 * one computation.
 */
using System;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace GeoShared
{
    /// <summary>
    /// Computes the hardware fingerprint that a signup locks an app key to. The WMI queries below
    /// must stay unchanged from signup to signup: a single changed character shifts the whole
    /// token and locks the key to a different machine.
    /// </summary>
    public static class MachineFingerprint
    {
        private static Task<string> OnHesabi;

        /// <summary>Computes the hardware token without blocking the caller's UI thread; shared with the prefetch task.</summary>
        public static Task<string> GetAsync()
        {
            // The first call stores Task.Run(Get), and later calls return that same task, even one
            // that has already completed, so the WMI queries are not started again.
            return OnHesabi ??= Task.Run(Get);
        }

        /// <summary>
        /// System UUID + baseboard serial + OS disk serial, SHA256-hashed into an uppercase hex string.
        /// </summary>
        public static string Get()
        {
            // Every part starts as an empty string, so a missing value adds nothing to the joined
            // text.
            string systemUuid = string.Empty;
            string baseBoardSerial = string.Empty;
            string cpuId = string.Empty;
            string diskSerial = string.Empty;
            string tpmEkHash = string.Empty;
            string retVal = string.Empty;

            try
            {
                var query = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct");
                foreach (ManagementObject mo in query.Get())
                {
                    if (mo["UUID"] != null) { tpmEkHash = mo["UUID"].ToString(); break; }
                }
            }
            catch (Exception)
            {
                // Best-effort fingerprinting.
            }

            try
            {
                // Takes the first object with a non-null UUID and trims surrounding whitespace, so
                // stray spaces in the WMI value do not change the hash.
                var query = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct");
                foreach (ManagementObject mo in query.Get())
                {
                    if (mo["UUID"] != null) { systemUuid = mo["UUID"].ToString().Trim(); break; }
                }
            }
            catch (Exception)
            {
                // Best-effort fingerprinting.
            }

            try
            {
                var query = new ManagementObjectSearcher("select SerialNumber from Win32_BaseBoard");
                foreach (ManagementObject obj in query.Get())
                {
                    // Uses the same pattern for the baseboard serial: the first non-null value is
                    // taken and trimmed.
                    if (obj["SerialNumber"] != null) { baseBoardSerial = obj["SerialNumber"].ToString().Trim(); break; }
                }
            }
            catch (Exception)
            {
                // Best-effort fingerprinting.
            }

            try
            {
                // The helper already catches its own exceptions and returns empty, so this catch
                // is only a second guard.
                diskSerial = GetOperatingSystemDiskSerialNumber();
            }
            catch (Exception)
            {
                // Best-effort fingerprinting.
            }

            // The segments are joined with no separator in this fixed order, and reordering them
            // changes the hashed bytes and so the token.
            string combined = $"{systemUuid}{baseBoardSerial}{cpuId}{diskSerial}{tpmEkHash}";
            using (var sha = SHA256.Create())
            {
                // Hashes the UTF-8 bytes of the joined text; SHA256 always yields 32 bytes.
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(combined));
                var sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                    sb.Append(hash[i].ToString("X2"));
                retVal = sb.ToString();
            }
            return retVal;
        }

        /// <summary>Serial of the disk that hosts the operating system. Returns empty if undetermined.</summary>
        public static string GetOperatingSystemDiskSerialNumber()
        {
            // Starts from the first partition of disk 0 and follows WMI associations toward a
            // logical disk and then a drive serial, skipping any step whose DeviceID or serial is
            // null or empty.
            try
            {
                using (var diskMapper = new ManagementObjectSearcher(@"SELECT DeviceID FROM Win32_DiskDriveToDiskPartition WHERE Antecedent=""Win32_DiskPartition.DeviceID='Disk #0, Partition #0'"""))
                {
                    foreach (ManagementBaseObject diskMapperInstance in diskMapper.Get())
                    {
                        string diskPartition = ((ManagementObject)diskMapperInstance)["DeviceID"]?.ToString();
                        // An empty partition ID is skipped and the next mapping is tried, rather
                        // than being put into the next query.
                        if (string.IsNullOrEmpty(diskPartition)) continue;

                        using (var partitionMapper = new ManagementObjectSearcher(@"SELECT DeviceID FROM Win32_LogicalDiskToPartition WHERE Antecedent=""Win32_DiskPartition.DeviceID='" + diskPartition + @"'"""))
                        {
                            foreach (ManagementBaseObject partitionMapperInstance in partitionMapper.Get())
                            {
                                string logicalDisk = ((ManagementObject)partitionMapperInstance)["DeviceID"]?.ToString();
                                if (string.IsNullOrEmpty(logicalDisk)) continue;

                                using (var drive = new ManagementObjectSearcher(logicalDisk))
                                {
                                    foreach (ManagementBaseObject driveInstance in drive.Get())
                                    {
                                        string serial = ((ManagementObject)driveInstance)["SerialNumber"]?.ToString();
                                        if (string.IsNullOrEmpty(serial)) continue;

                                        using (var serialQuery = new ManagementObjectSearcher(serial))
                                        {
                                            foreach (ManagementObject physicalDriveInstance in serialQuery.Get())
                                            {
                                                // The first non-null serial found ends the whole
                                                // search and is returned trimmed, and any later
                                                // matches are ignored.
                                                if (physicalDriveInstance["SerialNumber"] != null)
                                                    return physicalDriveInstance["SerialNumber"].ToString().Trim();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Best-effort; an undetermined serial is returned as empty below.
            }
            // Reached when no step produced a serial or a WMI call threw, so the caller gets empty
            // and the disk part adds nothing to the fingerprint.
            return string.Empty;
        }
    }
}
