/*
 * Lets an MFP user change three values of the profile held in the session. The first request fills
 * two radio lists and a list of 1 to 31 days from that profile. The save click writes each chosen
 * value back, then leaves through OKSelect_Click. Each profile setter updates the database on its
 * own, so the three assignments are three separate writes.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalteNor;
using DorlaRix;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using PSWShareResourceManagement;

namespace BrireZo
{
    /// <summary>
    /// The MFP user's preferences: the view at login, the thumbnail size and the new-file period of the profile.
    /// It shares VersionMFP's session check, culture, header buttons and OK (back to DetailsMFP).
    /// </summary>
    public class PreferencesMFP : VersionMFP
    {
        protected RadioButtonList MFPViewRBL;
        protected RadioButtonList ThumbNailSizeRBL;
        protected DropDownList NewFilePeriodDL;

        private PSWSUserProfile UserProfile
        {
            // This is null when the session holds no profile, and then every use below throws.
            get { return (PSWSUserProfile)Session["_PSWSUserProfile"]; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Title = "PSW Share MFP UI - Preferences";

            if (!IsPostBack)
            {
                // The lists are filled only on the first request; on postbacks they keep their
                // items and the user's choice through view state.
                FillChoices(MFPViewRBL, UserProfile.MFPView, "RES_STR_TEXT_DETAILS_VIEW", "RES_STR_TEXT_THUMBNAIL_VIEW");
                FillChoices(ThumbNailSizeRBL, UserProfile.MFPThumbNailSize, "RES_STR_TEXT_LARGE", "RES_STR_TEXT_MEDIUM", "RES_STR_TEXT_SMALL");
                for (int days = 1; days <= 31; days++)
                    NewFilePeriodDL.Items.Add(days.ToString());
                // The stored period must be a number from 1 to 31, or this selection finds no
                // matching item.
                NewFilePeriodDL.SelectedValue = UserProfile.MFPNewFileTimePeriod.ToString();
            }
        }

        // the choices are numbered from 1, as the profile stores them
        private void FillChoices(ListControl list, int selected, params string[] resourceKeys)
        {
            ResourceAssistant resourceAssistant = (ResourceAssistant)Session["_ResourceAsstnt"];
            for (int i = 0; i < resourceKeys.Length; i++)
                list.Items.Add(new ListItem(resourceAssistant.GetResourceValue(resourceKeys[i]), (i + 1).ToString()));
            list.SelectedValue = selected.ToString();
        }

        protected void SaveSelect_Click(object sender, ImageClickEventArgs e)
        {
            try
            {
                // Convert.ToInt32 throws on an empty SelectedValue, so a list with nothing
                // selected ends in the catch. A failure after the first setter leaves the earlier
                // values already saved.
                UserProfile.MFPView = Convert.ToInt32(MFPViewRBL.SelectedValue);
                UserProfile.MFPThumbNailSize = Convert.ToInt32(ThumbNailSizeRBL.SelectedValue);
                UserProfile.MFPNewFileTimePeriod = Convert.ToInt32(NewFilePeriodDL.SelectedValue);
                // The saved size is also copied into the session under its own key, apart from the
                // profile object.
                Session["ThumbnailSize"] = UserProfile.MFPThumbNailSize;
            }
            catch (Exception ex)
            {
                PSWSFatalException pswsFatalException = new PSWSFatalException("MFP - Failed to save the preferences", ex);
                ExceptionManager.Publish(pswsFatalException);
                Session["_LastError"] = pswsFatalException;
                Response.Redirect("~/Error.aspx");
            }
            OKSelect_Click(sender, e);
        }

        protected void VersionPageSelect_Click(object sender, ImageClickEventArgs e)
        {
            Response.Redirect("~/VersionMFP.aspx");
        }
    }
}
