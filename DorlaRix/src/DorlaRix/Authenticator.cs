using System;
using System.Security.Principal;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace DorlaRix
{
    public class Authenticator
    {
        #region import external functions

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the failure code after a false return.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(String lpszUsername,
                                            String lpszDomain,
                                            String lpszPassword,
                                            int dwLogonType,
                                            int dwLogonProvider,
                                            ref IntPtr phToken);

        /// <summary>
        /// Called only on Windows NT 5.0. It takes the same arguments as LogonUser but has no logon
        /// type or provider.
        /// </summary>
        [DllImport("SSPIAuthenticator.dll", SetLastError = true)]
        public static extern bool SSPILogonUser(String lpszUsername,
                                                String lpszDomain,
                                                String lpszPassword,
                                                ref IntPtr phToken);

        [DllImport("SSLWinSockClientLib.dll", SetLastError = true)]
        public static extern bool SSLAuthenticateUser(String lpszUsername,
                                                String lpszDomain,
                                                String lpszPassword);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        #endregion

        #region Constructors

        public Authenticator()
        {
        }

        #endregion

        #region private fields

        /// <summary>
        /// Holds the logon token. IntPtr.Zero means no token is held. Undo closes the handle and
        /// resets it.
        /// </summary>
        private IntPtr tokenHandle = new IntPtr(0);
        private string domainName_ = string.Empty;
        private string userName_ = string.Empty;
        /// <summary>
        /// These three fields are set only after a successful logon, so Impersonate() can repeat
        /// it. Any failed attempt leaves them empty.
        /// </summary>
        private string password_ = string.Empty;
        private WindowsIdentity windowsIdentity_;
   
        #endregion

        #region public properties

        public WindowsIdentity WindowsIdentity
        {
            get { return windowsIdentity_; }
        }

        private WindowsImpersonationContext impersonatedUser_;
        public WindowsImpersonationContext WindowsImpersonationContext
        {
            get { return impersonatedUser_; }
        }

        #endregion

        #region public functions

        /// <summary>
        /// "CORP\jdoe" gives domain "CORP" and user "jdoe". A name with no backslash keeps an empty
        /// domain, and "a\b\c" returns false. Any exception, such as a null userName, also returns
        /// false.
        /// </summary>
        public bool Impersonate(string userName, string password)
        {
            bool bRetVal = false;

            try
            {
                string domainName = string.Empty;
                if (userName.Contains("\\"))
                {
                    string[] userTokens = userName.Split('\\');
                    if (userTokens.Length > 2)
                    {
                        return false;
                    }

                    domainName = userTokens[0];
                    userName = userTokens[1];
                }

                bRetVal = Impersonate(domainName, userName, password);

            }
            catch
            {
                return false;
            }

            return bRetVal;
        }

        /// <summary>
        /// The FullTrust demand fails for callers without full trust before the body runs.
        /// </summary>
        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        public bool Impersonate(string domainName, string userName, string password)
        {
            bool bRetVal = false;

            try
            {
                // The stored credentials are cleared first, so a failed attempt also disables the
                // parameterless Impersonate until a later call succeeds.
                domainName_ = string.Empty;
                userName_ = string.Empty;
                password_ = string.Empty;

                tokenHandle = IntPtr.Zero;

                OperatingSystem osInfo = Environment.OSVersion;

                // On Windows NT, major version 5.0 uses SSPILogonUser and other 5.x or 6.x
                // versions use LogonUser. Any other major version leaves bRetVal false. The Unix
                // platform also calls LogonUser.
                if (osInfo.Platform == PlatformID.Win32NT)
                {
                    if (osInfo.Version.Major == 5 || osInfo.Version.Major == 6)
                    {
                        if (osInfo.Version.Major == 5 && osInfo.Version.Minor == 0)
                        {
                            bRetVal = SSPILogonUser(userName, domainName, password, ref tokenHandle);
                        }
                        else
                        {
                            bRetVal = LogonUser(userName, domainName, password, 2, 0, ref tokenHandle);
                        }
                    }
                }
                else if (osInfo.Platform == PlatformID.Unix)
                    bRetVal = LogonUser(userName, domainName, password, 2, 0, ref tokenHandle);

                // An unsupported version or a failed logon ends up here. The Win32Exception built
                // from the last error is caught below, so the caller sees only false.
                if (false == bRetVal)
                {
                    int ret = Marshal.GetLastWin32Error();

                    System.ComponentModel.Win32Exception W32ex = new System.ComponentModel.Win32Exception(ret);

                    throw W32ex;
                }

                // The impersonation context is kept so Undo can revert the thread to its previous
                // identity.
                windowsIdentity_ = new WindowsIdentity(tokenHandle);
                impersonatedUser_ = windowsIdentity_.Impersonate();

                domainName_ = domainName;
                userName_ = userName;
                password_ = password;
            }
            catch (Exception)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Repeats the last successful logon with the stored credentials. It returns false if any
        /// of them is empty, for example before the first success.
        /// </summary>
        public bool Impersonate()
        {
            bool bRetVal = false;

            try
            {
                if (domainName_ == string.Empty 
                    || userName_ == string.Empty
                    || password_ == string.Empty)
                {
                    return false;
                }

                bRetVal = Impersonate(domainName_, userName_, password_);
            }
            catch
            {
                bRetVal = false;
            }

            return bRetVal;
        }

        /// <summary>
        /// The token is closed only when an impersonation context exists. Calling Undo twice does
        /// nothing the second time.
        /// </summary>
        public void Undo()
        {
            if (impersonatedUser_ != null)
            {
                impersonatedUser_.Undo();

                impersonatedUser_ = null;
                if (tokenHandle != IntPtr.Zero)
                {
                    CloseHandle(tokenHandle);
                    tokenHandle = IntPtr.Zero;
                }
            }
        }

        #endregion
    }
}
