using System;
using System.Configuration;
using System.Globalization;
using System.Resources;

namespace PSWShareResourceManagement
{
    /// <summary>
    /// The user interface strings and image URLs of both web clients, in English (en-US) and Japanese (ja-JP),
    /// looked up by key (a control's ID or a RES_ name). Until SetCulture is called, the thread's UI culture is used.
    /// A client whose appSetting "PSWShareResources" is "MFP" first looks in the MFP client's own set, where
    /// the same control IDs name images rather than texts.
    /// </summary>
    public class ResourceAssistant
    {
        private static readonly ResourceSet English = Load("Strings");
        private static readonly ResourceSet Japanese = Load("Strings.ja-JP");
        private static readonly ResourceSet MFP = Load("MFP");

        private string cultureName_ = null;

        public ResourceAssistant()
        {
        }

        public void SetCulture(string cultureName)
        {
            cultureName_ = cultureName;
        }

        public string GetResourceValue(string resourceKey)
        {
            string value = null;
            if (ConfigurationManager.AppSettings["PSWShareResources"] == "MFP")
                value = MFP.GetString(resourceKey);
            string cultureName = (cultureName_ == null || cultureName_ == string.Empty) ? CultureInfo.CurrentUICulture.Name : cultureName_;
            if (value == null && cultureName.StartsWith("ja", StringComparison.OrdinalIgnoreCase))
                value = Japanese.GetString(resourceKey);
            return value ?? English.GetString(resourceKey);
        }

        private static ResourceSet Load(string name)
        {
            return new ResourceSet(typeof(ResourceAssistant).Assembly.GetManifestResourceStream("PSWShareResourceManagement." + name + ".resources"));
        }
    }
}
