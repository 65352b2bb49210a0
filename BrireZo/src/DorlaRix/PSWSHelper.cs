#region Usings
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Xml.XPath;
using Microsoft.ApplicationBlocks.ExceptionManagement;
#endregion

#region Namespaces
namespace DorlaRix
{
    # region Authenticator
    /// <summary>
    /// Each instance tracks one logon token and one impersonation context at a time, and Undo is
    /// the counterpart that reverts the context and releases the token.
    /// </summary>
    public class Authenticator 
    {
        // Impersonation
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool LogonUser(
                string lpszUsername, 
                string lpszDomain, 
                string lpszPassword, 
                int dwLogonType, 
                int dwLogonProvider, 
                ref IntPtr phToken );
        
        ///To handle challenge response packet authentication. (used for Windows security support provider interface)        
        [DllImport("SSPIAuthenticator.dll", SetLastError = true)]
        public static extern bool SSPILogonUser(
            string lpszUsername,
            string lpszDomain,
            string lpszPassword,
            ref IntPtr phToken);

        ///To handle CIFs and SMB and other LANMAN based protocol authentication
        [DllImport("SSLWinSockClientLib.dll", SetLastError = true)] 
        public static extern bool SSLAuthenticateUser(
            string lpszUsername,
            string lpszDomain,
            string lpszPassword);

        /// <summary>
        /// Releases the token that LogonUser returned, and is called from Undo.
        /// </summary>
        [DllImport("KERNEL32.DLL", CharSet = CharSet.Auto)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// LogonUser fills this handle, and it stays IntPtr.Zero on the SSL path, which Undo checks
        /// before closing anything.
        /// </summary>
        IntPtr tokenHandle = new IntPtr(0);
        WindowsIdentity windowsIdentity_ = null;
        WindowsImpersonationContext impersonatedUser_ = null;
        /// <summary>
        /// These are set only after a successful token logon and impersonation, so the
        /// parameterless Impersonate can repeat the logon. Each three-argument attempt empties them
        /// first.
        /// </summary>
        string domainName_ = string.Empty;
        string userName_ = string.Empty;
        string password_ = string.Empty;

        public WindowsIdentity WindowsIdentity
        {
            get { return windowsIdentity_; }

        }

        public WindowsImpersonationContext WindowsImpersonationContext
        {
            get { return impersonatedUser_; }
        }

        // Overloaded function
        public bool Impersonate(string userName, string password)
        {
            bool retValue = false;

            try
            {
                string domainName = string.Empty;
                // For example, "A\B" becomes domain "A" and user "B". A name with no backslash
                // keeps an empty domain.
                if (userName.Contains("\\"))
                {
                    string[] splitUserName = userName.Split('\\');
                    // "A\B\C" splits into three parts and is rejected outright.
                    if (splitUserName.Length > 2)
                        return false;
                    domainName = splitUserName[0];
                    userName = splitUserName[1];
                }
                retValue = Impersonate(domainName, userName, password);
            }
            catch (Exception)
            {
                // Any exception, such as the one from a null userName reaching Contains, is
                // reported as false.
                return false;
            }

            return retValue;
        }
    
        /// <summary>
        /// The declarative FullTrust demand makes callers without full trust fail with a security
        /// exception before the body runs.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public bool Impersonate(string domainName, string userName, string password)
        {
            bool retValue = false;

            try
            {
                // Clearing state up front means a failed attempt leaves no stale credentials for
                // the parameterless overload to replay.
                domainName_ = string.Empty;
                userName_ = string.Empty;
                password_ = string.Empty;
                tokenHandle = IntPtr.Zero;

                bool useSSL = false;
                OperatingSystem os = Environment.OSVersion;

                // Only NT major versions 5 and 6 are handled in this block. Other NT versions
                // leave retValue false and fall into the error path below.
                if ((os.Platform == PlatformID.Win32NT) && ((os.Version.Major == 5) ||
                   (os.Version.Major == 6)))
                {
                    // Win 2000 does not support LogonUser method, hence use SSL LANMAN or NetbiosPipeConnection
                    if ((os.Version.Major == 5) && (os.Version.Minor == 0))
                    {
                        // This flag records that no token exists, so the identity and
                        // impersonation step further down is skipped.
                        useSSL = true;
                        Trace.WriteLine("OS is Win 2000");
                        Trace.WriteLine("Calling SSLAuthenticateUser");
                        retValue = SSLAuthenticateUser(userName, domainName, password);
                    }
                    else
                    {
                        Trace.WriteLine("Calling LogonUser");
                        // 2 corresponds to LOGON32_LOGON_INTERACTIVE, 0 corresponds to LOGON32_PROVIDER_DEFAULT
                        retValue = LogonUser(userName, domainName, password, 2, 0, ref tokenHandle);
                    }
                }
                else if (os.Platform == PlatformID.Unix)
                    retValue = LogonUser(userName, domainName, password, 2, 0, ref tokenHandle);

                // Because the imports set SetLastError, GetLastWin32Error returns the native
                // failure code. It is traced, wrapped and thrown, and the catch below turns it
                // into a false result.
                if (retValue == false)
                {
                    Trace.WriteLine("Error logging in");
                    int errorCode = Marshal.GetLastWin32Error();
                    Win32Exception win32Exception = new Win32Exception( errorCode );
                    Trace.WriteLine(win32Exception.ErrorCode.ToString());
                    Trace.WriteLine(win32Exception.Message);
                    Trace.WriteLine(win32Exception.StackTrace);
                    throw win32Exception;
                }

                if (useSSL == false)
                {
                    ///TokenHandle can be null in case of SSL auth
                    Trace.WriteLine("Obtaining Windows Identity");
                    windowsIdentity_ = new WindowsIdentity(tokenHandle);
                    Trace.WriteLine("Performing impersonation");
                    impersonatedUser_ = windowsIdentity_.Impersonate();
                    Trace.WriteLine("Impersonation OK");
                    // The credentials are cached only after impersonation has succeeded, so a
                    // partial failure caches nothing.
                    domainName_ = domainName;
                    userName_ = userName;
                    password_ = password;
                }
                
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
                return false;
            }
            // A false login has already thrown by this point, so true also covers the SSL path,
            // where credentials were accepted but no impersonation took place.
            return true;
        }

        // Impersonates the identity kept from the user's logon, so that no password need be kept
        public bool Impersonate(WindowsIdentity windowsIdentity)
        {
            try
            {
                // Impersonate runs before the field assignment, so windowsIdentity_ changes only
                // if impersonation succeeds. tokenHandle is left as it was.
                impersonatedUser_ = windowsIdentity.Impersonate();
                windowsIdentity_ = windowsIdentity;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool Impersonate()
        {
            bool retValue = false;

            try
            { 
                // Without a previous successful token logon, the fields are empty and this returns
                // false without calling the native logon.
                if( ( domainName_ == string.Empty ) ||
                    ( userName_ == string.Empty ) ||
                    ( password_ == string.Empty ))
                    return false;

                retValue = Impersonate(domainName_, userName_ , password_);
            }
            catch (Exception)
            {
                retValue = false;
            }

            return retValue;
        }
        
        /// <summary>
        /// Nothing happens when there is no active context. The token is closed only alongside a
        /// context, and zeroing both fields keeps a second Undo call harmless.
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
    }
    # endregion

    # region ItemsPerPageChangedEventArgs
    /// <summary>
    /// The constructor overwrites the Ten defaults. The Value properties cast the enum to its
    /// underlying integer, so they follow whatever numbers ItemsPerPage declares.
    /// </summary>
    public class ItemsPerPageChangedEventArgs : System.EventArgs
    {
        private ItemsPerPage previousItemsPerPage_ = ItemsPerPage.Ten;
        private ItemsPerPage currentItemsPerPage_ = ItemsPerPage.Ten;

        public ItemsPerPageChangedEventArgs(
            ItemsPerPage previousItemsPerPage,
            ItemsPerPage currentItemsPerPage )
        {
            previousItemsPerPage_ = previousItemsPerPage;
            currentItemsPerPage_ = currentItemsPerPage;
        }

        public ItemsPerPage PreviousItemsPerPage
        {
            get { return previousItemsPerPage_; }
        }
        public int PreviousItemsPerPageValue
        {
            get { return (int)(previousItemsPerPage_); }
        }

        public ItemsPerPage CurrentItemsPerPage
        {
            get { return currentItemsPerPage_; }
        }
        public int CurrentItemsPerPageValue
        {
            get { return (int)(currentItemsPerPage_); }
        }

    }
    # endregion

    # region PageNavigationChangedEventArgs
    /// <summary>
    /// All three values are stored exactly as given, with no check that currentPage or previousPage
    /// falls within totalPages.
    /// </summary>
    public class PageNavigationChangedEventArgs : System.EventArgs
    {
        private int previousPage_ = 0;
        private int currentPage_ = 0;
        private int totalPages_ = 0;

        public PageNavigationChangedEventArgs(
            int previousPage,
            int currentPage,
            int totalPages)
        {
            previousPage_ = previousPage;
            currentPage_ = currentPage;
            totalPages_ = totalPages;
        }

        public int PreviousPage
        {
            get { return previousPage_; }
        }

        public int CurrentPage
        {
            get { return currentPage_; }
        }

        public int TotalPages
        {
            get { return totalPages_; }
        }
    }
    # endregion
} // end of namespace
#endregion
