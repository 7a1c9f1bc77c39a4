using System.Windows.Forms;
using System;
using System.Reflection;
using System.IO;
using System.Drawing;

namespace Ixmebex.UIControls
{
    public partial class SplashScreenForm : System.Windows.Forms.Form
    {
        private bool SplashScreenMode;

        private System.Drawing.Color TextThemeColour = Color.FromArgb(55, 160, 150);

        /// <summary>
        /// This writes the label directly, so it must be set on the thread that owns the form.
        /// </summary>
        public string StatusText
        {
            get { return m_StatusLabel.Text; }
            set { m_StatusLabel.Text = value; }
        }

        public SplashScreenForm()
        {
            this.InitializeComponent();
            // The form starts as an about box with the status line hidden. Callers switch to
            // splash mode after construction.
            this.StartAboutBoxMode();

            //  Override UI defaults with assembly-specific information:

            m_ProductNameLabel.Text = "Monitor";
            m_VersionLabel.Text = String.Format("Version {0}", AssemblyVersion);
            m_CopyrightLabel.Text = AssemblyCopyright;
            m_CompanyNameLabel.Text = AssemblyCompany;
            m_CompanyWebAddressLabel.Text = "www.ixmebex.com";
            // This clears the designer placeholder, so no text shows before the first status
            // update.
            m_StatusLabel.Text = "";

            m_ProductNameLabel.ForeColor = TextThemeColour;
            m_VersionLabel.ForeColor = TextThemeColour;
            m_CopyrightLabel.ForeColor = TextThemeColour;
            m_CompanyNameLabel.ForeColor = TextThemeColour;
            m_CompanyWebAddressLabel.ForeColor = TextThemeColour;
            m_StatusLabel.ForeColor = TextThemeColour;
        }
        
        bool CtrlAltPressed()
        {
            // check if CTRL+ALT are pressed
            return (((Control.ModifierKeys & Keys.Control) == Keys.Control) && ((Control.ModifierKeys & Keys.Alt) == Keys.Alt));
        }

        public void StartSplashScreenMode()
        {
            // The status line is visible only in splash mode.
            this.SplashScreenMode = true;
            m_StatusLabel.Visible = true;
        }

        public void StartAboutBoxMode()
        {
            this.SplashScreenMode = false;
            m_StatusLabel.Visible = false;
        }

        #region Assembly Attribute Accessors

        public string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public string AssemblyVersion
        {
            get
            {
                Version AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
                return AssemblyVersion.Major.ToString() + "." +
                    AssemblyVersion.Minor.ToString("00") + "." +
                    AssemblyVersion.Build.ToString("00") + "." +
                    AssemblyVersion.Revision.ToString();
            }
        }

        public string AssemblyDescription
        {
            get
            {
                // Get all Description attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Description attribute, return its value
                
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyCompany
        {
            get
            {
                // This is fixed text. Unlike the other accessors, it does not read an assembly
                // attribute.
                return "Ixmebex International Ltd";
            }
        }
        #endregion

        void CloseFormHandler(object sender, EventArgs e)
        {
            // Clicks on every label, on the form itself and on the hidden button all arrive here.
            // In splash mode they are ignored, so a click cannot dismiss the screen during
            // startup.
            if (this.SplashScreenMode == false)
                this.Close();
        }

        //  Position the form in the centre of the owner's form.

        private void SplashScreenForm_Load(object sender, EventArgs e)
        {
            // Without an owner, the designer's start position is kept.
            if (Owner != null)
            {
                var ownerRect = Owner.Bounds;
                // This replaces the CenterParent start position with a position computed from the
                // owner's bounds. For example, an owner at X=100 and 800 wide with a 500-wide form
                // gives X=250. A form larger than its owner starts left of or above the owner's
                // edge.
                var locationCentre = new Point(ownerRect.X + (ownerRect.Width - this.Size.Width) / 2,
                    ownerRect.Y + (ownerRect.Height - this.Size.Height) / 2);
                var popupRect = new Rectangle(locationCentre, this.Size);

                this.Bounds = popupRect;
            }
        }
    }
}
