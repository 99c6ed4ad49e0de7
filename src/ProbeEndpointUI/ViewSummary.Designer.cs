namespace ProbeEndPoint
{
    public partial class ViewSummary : System.Windows.Forms.Form
    {
        private readonly System.Drawing.Point formLocation;
        private readonly System.Windows.Forms.FormWindowState formState;
        private readonly System.Drawing.Size formSize;
        private readonly FormData formData;
        private bool isTopPanelDragged;
        private bool isLeftPanelDragged;
        private bool isRightPanelDragged;
        private bool isBottomPanelDragged;
        private bool isTopBorderPanelDragged;
        private bool isRightBottomPanelDragged;
        private bool isLeftBottomPanelDragged;
        private bool isRightTopPanelDragged;
        private bool isLeftTopPanelDragged;
        private System.Drawing.Point offset;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel TopPanel;
        private System.Windows.Forms.Label DividingLineLabel;
        private System.Windows.Forms.Label ProbeAgentLabel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label ViewSummaryNavLabel;
        private System.Windows.Forms.Label ProbeResultDisplayNavLabelk;
        private System.Windows.Forms.Label StorefrontCredentialsNavLabel;
        private System.Windows.Forms.Label ConfigSummaryLabel;
        private System.Windows.Forms.Label StoreFrontCredsBanner;
        private System.Windows.Forms.Label SFUrlLabel;
        private System.Windows.Forms.Label SFValue;
        private System.Windows.Forms.Label UsernameLabel;
        private System.Windows.Forms.Label UsernameValue;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.Label PasswordValue;
        private System.Windows.Forms.Label SiteAggregationLabel;
        private System.Windows.Forms.Label SiteAggregationValue;
        private System.Windows.Forms.Label MidLine;
        private System.Windows.Forms.Label ProbeResultBanner;
        private System.Windows.Forms.Label SitenameLabel;
        private System.Windows.Forms.Label SelectedSiteLabel;
        private System.Windows.Forms.Label SummaryPRPasswordValue;
        private System.Windows.Forms.Label SummaryPasswordLabel;
        private System.Windows.Forms.Label SummaryUsernameValue;
        private System.Windows.Forms.Label SummaryUsername;
        private System.Windows.Forms.Label SummaryDirectorValue;
        private System.Windows.Forms.Label SummaryDirector;
        private System.Windows.Forms.Label PlatformValue;
        private System.Windows.Forms.Label Platform;
        private System.Windows.Forms.Panel NotificationStringPanel;
        private System.Windows.Forms.Label NotificationString;
        private System.Windows.Forms.Label NotificationString2;
        private CustomRoundedButton SFEdit;
        private CustomRoundedButton ViewPREdit;
        private CustomButton RadialSFIcon;
        private CustomButton DisplayProbeResultIcon;
        private CustomButton SummaryIcon;
        private CustomButton CloseButton;
        private CustomButton MinButton;
        private CustomButton MaxButton;
        private System.Resources.ResourceManager resourceSet;
        private System.Globalization.CultureInfo configCulture;
        private System.Windows.Forms.Label GatewayCredsBanner;
        private System.Windows.Forms.Label NGUrlLabel;
        private System.Windows.Forms.Label NGValue;
        private System.Windows.Forms.Label GatewayUsernameValue;
        private System.Windows.Forms.Label GatewayPasswordValue;
        private System.Windows.Forms.Label MFALabel;
        private System.Windows.Forms.Label MFAValue;
        private System.Windows.Forms.Label WithMFAMidLine;

        public ViewSummary(System.Drawing.Point formLocation, System.Windows.Forms.FormWindowState formState, System.Drawing.Size formSize, FormData formData)
        {
            this.InitializeComponent();
            this.formLocation = formLocation;
            this.formState = formState;
            this.formSize = formSize;
            this.formData = formData;
        }

        public ViewSummary(FormData formData)
        {
            this.InitializeComponent();
            this.formData = formData;
            this.formState = System.Windows.Forms.FormWindowState.Normal;
        }

        private void ViewSummary_Load(object sender, System.EventArgs e)
        {
            if (formLocation != default(System.Drawing.Point))
            {
                Location = formLocation;
            }
            if (formState == System.Windows.Forms.FormWindowState.Maximized)
            {
                Maximize(true);
            }
            if (formSize != default(System.Drawing.Size))
            {
                Size = formSize;
            }
            StoreFrontCredsBanner.Visible = formData.AuthenticationMode == 1 || formData.AuthenticationMode == 2 ? false : true;
            this.GatewayCredsBanner.Visible = formData.AuthenticationMode == 1 || formData.AuthenticationMode == 2 ? true : false;
            SFUrlLabel.Visible = formData.AuthenticationMode == 1 || formData.AuthenticationMode == 2 ? false : true;
            this.NGUrlLabel.Visible = formData.AuthenticationMode == 1 || formData.AuthenticationMode == 2 ? true : false;
            if (SFUrlLabel.Visible)
            {
                SFValue.Text = formData.StorefrontURL;
                UsernameValue.Text = formData.StorefrontUsername;
                PasswordValue.Text = ConvertToAsteriskFormat(formData.StorefrontPassword);
                MFALabel.Visible = false;
                WithMFAMidLine.Visible = false;
                MidLine.Visible = true;
            }
            if (NGUrlLabel.Visible)
            {
                NGValue.Text = formData.NetscalerGatewayUrl;
                GatewayUsernameValue.Text = formData.NetscalerGatewayUserName;
                GatewayPasswordValue.Text = ConvertToAsteriskFormat(formData.NetscalerGatewayPassword);
                MFALabel.Visible = true;
                MFAValue.Text = string.IsNullOrEmpty(formData.MFARegistrationKey) || formData.MFARegistrationKey.Equals("-1") ? resourceSet.GetString("MFAEnabledNo", configCulture) : resourceSet.GetString("MFAEnabledYes", configCulture);
                WithMFAMidLine.Visible = true;
                MidLine.Visible = false;
            }
            SiteAggregationValue.Text = formData.SiteAggregationCheckBoxChecked.ToString();
            Platform.Text = resourceSet.GetString("Platform", configCulture);
            if (formData.CloudCheckBoxChecked == false)
            {
                this.PlatformValue.Text = resourceSet.GetString("onPrem", configCulture);
                SummaryUsernameValue.Text = formData.ObrotroDirectorUsername;
                SummaryPRPasswordValue.Text = ConvertToAsteriskFormat(formData.ObrotroDirectorPassword);
                SitenameLabel.Text = formData.ObrotroSiteName;
                SummaryDirectorValue.Text = formData.ObrotroDirectorURL;
            }
            else
            {
                PlatformValue.Text = resourceSet.GetString("ObrotroDirectorCloud", configCulture);
                SummaryDirector.Text = resourceSet.GetString("CloudClientIDLabel", configCulture);
                SummaryUsername.Text = resourceSet.GetString("CloudCustomerNameLabel", configCulture);
                SummaryPasswordLabel.Text = resourceSet.GetString("ObrotroCloudSecretKeyLabel", configCulture);
                SummaryDirectorValue.Text = formData.CloudClientID;
                SummaryUsernameValue.Text = formData.CloudCustomerId;
                SummaryPRPasswordValue.Text = ConvertToAsteriskFormat(formData.CloudSecretKey);
                SelectedSiteLabel.Text = "";
                SitenameLabel.Text = "";
            }
        }

        private string ConvertToAsteriskFormat(string passwordString)
        {
            int i = 0;
            string password = "";
            for (; i < passwordString.Length; i++) password += "*";
            return password;

        }
        private void TopBorderPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isTopBorderPanelDragged = e.Button == System.Windows.Forms.MouseButtons.Left;
        }

        private void TopBorderPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            if (e.Y < Location.Y && this.isTopBorderPanelDragged == true)
            {
                if (this.Height < 590)
                {
                    Size = new System.Drawing.Size(Width, 590);
                    this.isTopBorderPanelDragged = false;
                }
                else
                {
                    Location = new System.Drawing.Point(Location.X, Location.Y + e.Y);
                    Size = new System.Drawing.Size(Width, Height - e.Y);
                }
            }
        }

        private void TopBorderPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isTopBorderPanelDragged = false;
        }

        private void TopPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {

                this.isTopPanelDragged = true;
                System.Drawing.Point pointStartPosition = this.PointToScreen(new System.Drawing.Point(e.X, e.Y));
                offset = new System.Drawing.Point(Location.X - pointStartPosition.X, Location.Y - pointStartPosition.Y);
            }
            else
            {

                this.isTopPanelDragged = false;
            }
            if (e.Clicks == 2)
            {
                this.isTopPanelDragged = false;
                this._MaxButton_Click(sender, e);
            }
        }

        private void TopPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.isTopPanelDragged)
            {
                System.Drawing.Point pointMoveTo = TopPanel.PointToScreen(new System.Drawing.Point(e.X, e.Y));
                pointMoveTo.Offset(offset);
                Location = pointMoveTo;

                if (Location.X > 2 || Location.Y > 2)
                    if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
                    {
                        WindowState = System.Windows.Forms.FormWindowState.Normal;
                        toolTip1.SetToolTip(MaxButton, resourceSet.GetString("MaximizeTooltip"));
                        MaxButton.Image = global::ProbeEndpointUI.Properties.Resources.Maximize;
                    }
            }
        }

        private void TopPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isTopPanelDragged = false;
            if (Location.Y <= 5 && WindowState != System.Windows.Forms.FormWindowState.Maximized)
            {
                WindowState = System.Windows.Forms.FormWindowState.Maximized;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("RestoreTooltip"));
                MaxButton.Image = global::ProbeEndpointUI.Properties.Resources.Restore;
            }
        }

        private void LeftPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Location.X <= 0 || e.X < 0)
            {
                this.isLeftPanelDragged = false;
                Location = new System.Drawing.Point(10, Location.Y);
            }
            else
            {
                this.isLeftPanelDragged = e.Button == System.Windows.Forms.MouseButtons.Left;
            }
        }

        private void LeftPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.X < Location.X && this.isLeftPanelDragged == true)
            {
                if (this.Width < 1090)
                {
                    Size = new System.Drawing.Size(1090, Height);
                    this.isLeftPanelDragged = false;
                }
                else
                {
                    Location = new System.Drawing.Point(Location.X + e.X, Location.Y);
                    Size = new System.Drawing.Size(Width - e.X, Height);
                }
            }
        }

        private void LeftPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftPanelDragged = false;
        }

        private void RightPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightPanelDragged = e.Button == System.Windows.Forms.MouseButtons.Left;
        }

        private void RightPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.isRightPanelDragged == true)
            {
                Size = new System.Drawing.Size(this.Width < 1090 ? 1090 : this.Width + e.X, this.Height);
                this.isRightPanelDragged = this.Width > 1090;
            }

        }

        private void RightPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightPanelDragged = false;
        }

        private void BottomPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isBottomPanelDragged = e.Button == System.Windows.Forms.MouseButtons.Left;
        }

        private void BottomPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.isBottomPanelDragged == true)
            {
                Size = new System.Drawing.Size(Width, Height < 590 ? 590 : Height + e.Y);
                this.isBottomPanelDragged = this.Height > 590;
            }

        }

        private void BottomPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isBottomPanelDragged = false;
        }
        private void _MaxButton_Click(object sender, System.EventArgs e)
        {
            this.Maximize(false);
        }

        private void Maximize(bool ShouldMaximize)
        {
            if (this.WindowState != System.Windows.Forms.FormWindowState.Maximized | ShouldMaximize == true)
            {
                WindowState = System.Windows.Forms.FormWindowState.Maximized;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("RestoreTooltip"));
                MaxButton.Image = global::ProbeEndpointUI.Properties.Resources.Restore;
            }
            else
            {
                WindowState = System.Windows.Forms.FormWindowState.Normal;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("MaximizeTooltip"));
                MaxButton.Image = global::ProbeEndpointUI.Properties.Resources.Maximize;

            }
        }

        private void RightBottomPanel_1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightBottomPanelDragged = true;
        }

        private void RightBottomPanel_1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.isRightBottomPanelDragged == true)
            {
                if (this.Width < 1090 || this.Height < 590)
                {
                    Size = new System.Drawing.Size(1090, 590);
                    this.isRightBottomPanelDragged = false;
                }
                else
                {
                    Size = new System.Drawing.Size(Width + e.X, Height + e.Y);
                }
            }
        }

        private void RightBottomPanel_1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightBottomPanelDragged = false;
        }

        private void RightBottomPanel_2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RightBottomPanel_1_MouseDown(sender, e);
        }

        private void RightBottomPanel_2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RightBottomPanel_1_MouseMove(sender, e);
        }

        private void RightBottomPanel_2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RightBottomPanel_1_MouseUp(sender, e);
        }

        private void LeftBottomPanel_1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftBottomPanelDragged = true;
        }

        private void LeftBottomPanel_1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.X < Location.X)
                if (this.isLeftBottomPanelDragged == true)
                {
                    if (this.Width < 1090 || this.Height < 590)
                    {
                        Size = new System.Drawing.Size(1090, 590);
                        this.isLeftBottomPanelDragged = false;
                    }
                    else
                    {
                        Location = new System.Drawing.Point(Location.X + e.X, Location.Y);
                        Size = new System.Drawing.Size(Width - e.X, Height + e.Y);
                    }
                }
        }

        private void LeftBottomPanel_1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftBottomPanelDragged = false;
        }

        private void LeftBottomPanel_2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftBottomPanel_1_MouseDown(sender, e);
        }

        private void LeftBottomPanel_2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftBottomPanel_1_MouseMove(sender, e);
        }

        private void LeftBottomPanel_2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftBottomPanel_1_MouseUp(sender, e);
        }

        private void RightTopPanel_1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightTopPanelDragged = true;
        }

        private void RightTopPanel_1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Y < Location.Y || e.X < Location.X)
                if (this.isRightTopPanelDragged == true)
                {
                    if (this.Height < 590 || this.Width < 1090)
                    {
                        Size = new System.Drawing.Size(1090, 590);
                        this.isRightTopPanelDragged = false;
                    }
                    else
                    {
                        Location = new System.Drawing.Point(Location.X, Location.Y + e.Y);
                        Size = new System.Drawing.Size(Width + e.X, Height - e.Y);
                    }
                }
        }

        private void RightTopPanel_1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightTopPanelDragged = false;
        }

        private void RightTopPanel_2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RightTopPanel_1_MouseDown(sender, e);
        }

        private void RightTopPanel_2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RightTopPanel_1_MouseMove(sender, e);
        }

        private void RightTopPanel_2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RightTopPanel_1_MouseUp(sender, e);
        }

        private void LeftTopPanel_1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftTopPanelDragged = true;
        }

        private void LeftTopPanel_1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.X < Location.X || e.Y < Location.Y)
                if (this.isLeftTopPanelDragged == true)
                {
                    if (this.Width < 1090 || this.Height < 590)
                    {
                        Size = new System.Drawing.Size(1090, 590);
                        this.isLeftTopPanelDragged = false;
                    }
                    else
                    {
                        Location = new System.Drawing.Point(Location.X + e.X, Location.Y);
                        Width -= e.X;
                        Location = new System.Drawing.Point(Location.X, Location.Y + e.Y);
                        Height -= e.Y;
                    }
                }
        }

        private void LeftTopPanel_1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftTopPanelDragged = false;
        }

        private void LeftTopPanel_2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftTopPanel_1_MouseDown(sender, e);
        }

        private void LeftTopPanel_2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftTopPanel_1_MouseMove(sender, e);
        }

        private void LeftTopPanel_2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            LeftTopPanel_1_MouseUp(sender, e);
        }

        private void WindowTextLabel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.TopPanel_MouseDown(sender, e);
        }

        private void WindowTextLabel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.TopPanel_MouseMove(sender, e);
        }

        private void WindowTextLabel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.TopPanel_MouseUp(sender, e);
        }

        private void SFEdit_Click(object sender, System.EventArgs e)
        {
            StorefrontConfiguration sf = new StorefrontConfiguration(this.Location, this.WindowState, this.Size, formData);
            this.Hide();
            sf.Show();

        }

        private void ViewPREdit_Click(object sender, System.EventArgs e)
        {
            ProbeResultDisplay vPR = new ProbeResultDisplay(this.Location, this.WindowState, this.Size, formData);
            this.Hide();
            vPR.Show();

        }
        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            toolTip1.SetToolTip(CloseButton, resourceSet.GetString("CloseTooltip"));
            this.Close();
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Minimized the application
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void MinButton_Click(object sender, System.EventArgs e)
        {
            WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            this.resourceSet = new System.Resources.ResourceManager("ProbeEndpointUI.Properties.ProbeEndpointUIStrings", typeof(ProbeEndpointUI.ProbeEndpointUIStrings).Assembly);
            this.configCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            this.components = new System.ComponentModel.Container();
            this.DividingLineLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.SummaryIcon = new CustomButton();
            this.DisplayProbeResultIcon = new CustomButton();
            this.RadialSFIcon = new CustomButton();
            this.ViewSummaryNavLabel = new System.Windows.Forms.Label();
            this.ProbeResultDisplayNavLabelk = new System.Windows.Forms.Label();
            this.StorefrontCredentialsNavLabel = new System.Windows.Forms.Label();
            this.NotificationString = new System.Windows.Forms.Label();
            this.NotificationString2 = new System.Windows.Forms.Label();
            this.ConfigSummaryLabel = new System.Windows.Forms.Label();
            this.StoreFrontCredsBanner = new System.Windows.Forms.Label();
            this.SFUrlLabel = new System.Windows.Forms.Label();
            this.SFValue = new System.Windows.Forms.Label();
            this.UsernameLabel = new System.Windows.Forms.Label();
            this.UsernameValue = new System.Windows.Forms.Label();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.PasswordValue = new System.Windows.Forms.Label();
            this.SiteAggregationLabel = new System.Windows.Forms.Label();
            this.SiteAggregationValue = new System.Windows.Forms.Label();
            this.MidLine = new System.Windows.Forms.Label();
            this.ProbeResultBanner = new System.Windows.Forms.Label();
            this.SitenameLabel = new System.Windows.Forms.Label();
            this.SelectedSiteLabel = new System.Windows.Forms.Label();
            this.SummaryPRPasswordValue = new System.Windows.Forms.Label();
            this.SummaryPasswordLabel = new System.Windows.Forms.Label();
            this.SummaryUsernameValue = new System.Windows.Forms.Label();
            this.SummaryUsername = new System.Windows.Forms.Label();
            this.SummaryDirectorValue = new System.Windows.Forms.Label();
            this.SummaryDirector = new System.Windows.Forms.Label();
            this.PlatformValue = new System.Windows.Forms.Label();
            this.Platform = new System.Windows.Forms.Label();
            this.SFEdit = new CustomRoundedButton(System.Drawing.Color.White, System.Drawing.Color.FromArgb(5, 117, 138), 25);
            this.ViewPREdit = new CustomRoundedButton(System.Drawing.Color.White, System.Drawing.Color.FromArgb(5, 117, 138), 25);
            this.TopPanel = new System.Windows.Forms.Panel();
            this.CloseButton = new CustomButton();
            this.MinButton = new CustomButton();
            this.ProbeAgentLabel = new System.Windows.Forms.Label();
            this.MaxButton = new CustomButton();
            this.GatewayCredsBanner = new System.Windows.Forms.Label();
            this.NGUrlLabel = new System.Windows.Forms.Label();
            this.NGValue = new System.Windows.Forms.Label();
            this.GatewayUsernameValue = new System.Windows.Forms.Label();
            this.GatewayPasswordValue = new System.Windows.Forms.Label();
            this.MFALabel = new System.Windows.Forms.Label();
            this.MFAValue = new System.Windows.Forms.Label();
            this.WithMFAMidLine = new System.Windows.Forms.Label();
            this.NotificationStringPanel = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panel1.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.panel1.Controls.Add(this.SummaryIcon);
            this.panel1.Controls.Add(this.DisplayProbeResultIcon);
            this.panel1.Controls.Add(this.RadialSFIcon);
            this.panel1.Controls.Add(this.DividingLineLabel);
            this.panel1.Controls.Add(this.ViewSummaryNavLabel);
            this.panel1.Controls.Add(this.ProbeResultDisplayNavLabelk);
            this.panel1.Controls.Add(this.StorefrontCredentialsNavLabel);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.panel1.Location = new System.Drawing.Point(0, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(258, 552);
            this.panel1.TabStop = false;

            //
            // DividingLineLabel
            //
            this.DividingLineLabel.BackColor = System.Drawing.Color.FromArgb(243, 243, 243);
            this.DividingLineLabel.AutoSize = false;
            this.DividingLineLabel.Location = new System.Drawing.Point(256, 0);
            this.DividingLineLabel.Name = "ViewSummaryNavLabel";
            this.DividingLineLabel.Size = new System.Drawing.Size(2, 1548);

            //
            // SummaryIcon
            //
            this.SummaryIcon.BackgroundImage = global::ProbeEndpointUI.Properties.Resources.Summary;
            this.SummaryIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SummaryIcon.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.SummaryIcon.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.SummaryIcon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SummaryIcon.Location = new System.Drawing.Point(16, 114);
            this.SummaryIcon.Name = "SummaryIcon";
            this.SummaryIcon.Size = new System.Drawing.Size(25, 25);
            this.SummaryIcon.UseVisualStyleBackColor = true;
            this.SummaryIcon.FlatAppearance.BorderSize = 0;
            this.SummaryIcon.TabStop = false;
            //
            // DisplayProbeResultIcon
            //
            this.DisplayProbeResultIcon.BackgroundImage = global::ProbeEndpointUI.Properties.Resources.Success;
            this.DisplayProbeResultIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DisplayProbeResultIcon.FlatAppearance.BorderSize = 0;
            this.DisplayProbeResultIcon.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.DisplayProbeResultIcon.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.DisplayProbeResultIcon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DisplayProbeResultIcon.Location = new System.Drawing.Point(16, 70);
            this.DisplayProbeResultIcon.Name = "DisplayProbeResultIcon";
            this.DisplayProbeResultIcon.Size = new System.Drawing.Size(25, 25);
            this.DisplayProbeResultIcon.UseVisualStyleBackColor = true;
            this.DisplayProbeResultIcon.TabStop = false;
            //
            // RadialSFIcon
            //
            this.RadialSFIcon.BackgroundImage = global::ProbeEndpointUI.Properties.Resources.Success;
            this.RadialSFIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.RadialSFIcon.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.RadialSFIcon.FlatAppearance.BorderSize = 0;
            this.RadialSFIcon.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.RadialSFIcon.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.RadialSFIcon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RadialSFIcon.Location = new System.Drawing.Point(16, 26);
            this.RadialSFIcon.Name = "RadialSFIcon";
            this.RadialSFIcon.Size = new System.Drawing.Size(25, 25);
            this.RadialSFIcon.UseVisualStyleBackColor = true;
            this.RadialSFIcon.TabStop = false;
            //
            // ViewSummaryNavLabel
            //
            this.ViewSummaryNavLabel.AutoSize = false;
            this.ViewSummaryNavLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.ViewSummaryNavLabel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ViewSummaryNavLabel.Location = new System.Drawing.Point(52, 117);
            this.ViewSummaryNavLabel.Name = "ViewSummaryNavLabel";
            this.ViewSummaryNavLabel.Size = new System.Drawing.Size(180, 40);
            this.ViewSummaryNavLabel.Text = resourceSet.GetString("ViewSummaryNavLabel", configCulture);
            //
            // ProbeResultDisplayNavLabelk
            //
            this.ProbeResultDisplayNavLabelk.AutoSize = false;
            this.ProbeResultDisplayNavLabelk.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.ProbeResultDisplayNavLabelk.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.ProbeResultDisplayNavLabelk.Location = new System.Drawing.Point(52, 64);
            this.ProbeResultDisplayNavLabelk.Name = "ProbeResultDisplayNavLabelk";
            this.ProbeResultDisplayNavLabelk.Size = new System.Drawing.Size(170, 40);
            this.ProbeResultDisplayNavLabelk.Text = resourceSet.GetString("ProbeResultDisplayNavLabelk", configCulture);
            //
            // StorefrontCredentialsNavLabel
            //
            this.StorefrontCredentialsNavLabel.AutoSize = false;
            this.StorefrontCredentialsNavLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.StorefrontCredentialsNavLabel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.StorefrontCredentialsNavLabel.Location = new System.Drawing.Point(52, 20);
            this.StorefrontCredentialsNavLabel.Name = "StorefrontCredentialsNavLabel";
            this.StorefrontCredentialsNavLabel.Size = new System.Drawing.Size(180, 40);
            this.StorefrontCredentialsNavLabel.Text = resourceSet.GetString("StorefrontCredentialsNavLabel", configCulture);
            //
            // NotificationStringPanel
            //
            this.NotificationStringPanel.AutoSize = false;
            this.NotificationStringPanel.BackColor = System.Drawing.Color.FromArgb(242, 255, 239);
            this.NotificationStringPanel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.NotificationStringPanel.Location = new System.Drawing.Point(292, 460);
            this.NotificationStringPanel.Size = new System.Drawing.Size(380, 49);
            this.NotificationStringPanel.Controls.Add(this.NotificationString);
            this.NotificationStringPanel.Controls.Add(this.NotificationString2);
            //
            //NotificationString
            //
            this.NotificationString.AutoSize = false;
            this.NotificationString.ForeColor = System.Drawing.Color.FromArgb(56, 162, 93);
            this.NotificationString.Location = new System.Drawing.Point(16, 12);
            this.NotificationString.Image = global::ProbeEndpointUI.Properties.Resources.SuccessIcon;
            this.NotificationString.Size = new System.Drawing.Size(25, 25);
            this.NotificationString.Text = "    ";
            //
            //NotificationString2
            //
            this.NotificationString2.AutoSize = true;
            this.NotificationString2.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.NotificationString2.Location = new System.Drawing.Point(49, 14);
            this.NotificationString2.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.NotificationString2.Size = new System.Drawing.Size(307, 20);
            this.NotificationString2.Text = resourceSet.GetString("NotificationString", configCulture);

            //
            // ConfigSummaryLabel
            //
            this.ConfigSummaryLabel.AutoSize = true;
            this.ConfigSummaryLabel.Font = new System.Drawing.Font("Segoe UI", 11.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.ConfigSummaryLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.ConfigSummaryLabel.Location = new System.Drawing.Point(292, 60);
            this.ConfigSummaryLabel.Name = "ConfigSummaryLabel";
            this.ConfigSummaryLabel.Size = new System.Drawing.Size(256, 20);
            this.ConfigSummaryLabel.Text = resourceSet.GetString("ConfigSummaryLabel", configCulture);

            //
            // StoreFrontCredsBanner
            //
            this.StoreFrontCredsBanner.AutoSize = true;
            this.StoreFrontCredsBanner.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.StoreFrontCredsBanner.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.StoreFrontCredsBanner.Location = new System.Drawing.Point(292, 104);
            this.StoreFrontCredsBanner.Name = "StoreFrontCredsBanner";
            this.StoreFrontCredsBanner.Size = new System.Drawing.Size(163, 15);
            this.StoreFrontCredsBanner.Text = resourceSet.GetString("StoreFrontCredsBanner", configCulture);

            //
            //SFUrlLabel
            //
            this.SFUrlLabel.AutoSize = true;
            this.SFUrlLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SFUrlLabel.Location = new System.Drawing.Point(292, 141);
            this.SFUrlLabel.Name = "SFUrlLabel";
            this.SFUrlLabel.Size = new System.Drawing.Size(92, 15);
            this.SFUrlLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.SFUrlLabel.Text = resourceSet.GetString("SfUrlLabelSummary", configCulture);
            //
            // SfValue
            //
            this.SFValue.AutoSize = true;
            this.SFValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SFValue.Location = new System.Drawing.Point(520, 141);
            this.SFValue.Name = "SFValue";
            this.SFValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.SFValue.Size = new System.Drawing.Size(101, 15);
            //
            // UsernameLabel
            //
            this.UsernameLabel.AutoSize = true;
            this.UsernameLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.UsernameLabel.Location = new System.Drawing.Point(292, 161);
            this.UsernameLabel.Name = "UsernameLabel";
            this.UsernameLabel.Size = new System.Drawing.Size(68, 15);
            this.UsernameLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.UsernameLabel.Text = resourceSet.GetString("UsernameLabel", configCulture);
            //
            // UsernameValue
            //
            this.UsernameValue.AutoSize = true;
            this.UsernameValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.UsernameValue.Location = new System.Drawing.Point(520, 161);
            this.UsernameValue.Name = "UsernameValue";
            this.UsernameValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.UsernameValue.Size = new System.Drawing.Size(35, 15);
            //
            // PasswordLabel
            //
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.PasswordLabel.Location = new System.Drawing.Point(292, 181);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(61, 15);
            this.PasswordLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.PasswordLabel.Text = resourceSet.GetString("PasswordLabel", configCulture);
            //
            // PasswordValue
            //
            this.PasswordValue.AutoSize = true;
            this.PasswordValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.PasswordValue.Location = new System.Drawing.Point(520, 181);
            this.PasswordValue.Name = "PasswordValue";
            this.PasswordValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.PasswordValue.Size = new System.Drawing.Size(47, 15);
            //
            // SiteAggregationLabel
            //
            this.SiteAggregationLabel.AutoSize = true;
            this.SiteAggregationLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SiteAggregationLabel.Location = new System.Drawing.Point(292, 201);
            this.SiteAggregationLabel.Name = "SiteAggregationLabel";
            this.SiteAggregationLabel.Size = new System.Drawing.Size(68, 15);
            this.SiteAggregationLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.SiteAggregationLabel.Text = resourceSet.GetString("SiteAggregationLabel", configCulture);
            //
            // SiteAggregationValue
            //
            this.SiteAggregationValue.AutoSize = true;
            this.SiteAggregationValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SiteAggregationValue.Location = new System.Drawing.Point(520, 201);
            this.SiteAggregationValue.Name = "SiteAggregationValue";
            this.SiteAggregationValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.SiteAggregationValue.Size = new System.Drawing.Size(35, 15);

            //
            // MFALabel
            //
            this.MFALabel.AutoSize = true;
            this.MFALabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.MFALabel.Location = new System.Drawing.Point(292, 221);
            this.MFALabel.Name = "MFALabel";
            this.MFALabel.Size = new System.Drawing.Size(68, 15);
            this.MFALabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.MFALabel.Text = resourceSet.GetString("MFALabel", configCulture);
            //
            // MFAValue
            //
            this.MFAValue.AutoSize = true;
            this.MFAValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.MFAValue.Location = new System.Drawing.Point(520, 221);
            this.MFAValue.Name = "MFAValue";
            this.MFAValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.MFAValue.Size = new System.Drawing.Size(35, 15);
            this.MidLine.AutoSize = true;
            this.MidLine.ForeColor = System.Drawing.Color.FromArgb(217, 217, 217);
            this.MidLine.Location = new System.Drawing.Point(292, 250);
            this.MidLine.Name = "MidLine";
            this.MidLine.Size = new System.Drawing.Size(693, 15);
            this.MidLine.Text = "_____________________________________________________________________________________________________";
            this.MidLine.TabStop = false;
            this.WithMFAMidLine.AutoSize = true;

            this.WithMFAMidLine.ForeColor = System.Drawing.Color.FromArgb(217, 217, 217);
            this.WithMFAMidLine.Location = new System.Drawing.Point(292, 255);
            this.WithMFAMidLine.Name = "MidLine";
            this.WithMFAMidLine.Size = new System.Drawing.Size(693, 15);
            this.WithMFAMidLine.Text = "_____________________________________________________________________________________________________";
            this.MidLine.TabStop = false;
            //
            // ProbeResultBanner
            //
            this.ProbeResultBanner.AutoSize = true;
            this.ProbeResultBanner.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.ProbeResultBanner.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.ProbeResultBanner.Location = new System.Drawing.Point(292, 297);
            this.ProbeResultBanner.Name = "ProbeResultBanner";
            this.ProbeResultBanner.Size = new System.Drawing.Size(123, 15);
            this.ProbeResultBanner.Text = resourceSet.GetString("ProbeResultBanner", configCulture);
            //
            // SitenameLabel
            //
            this.SitenameLabel.AutoSize = true;
            this.SitenameLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SitenameLabel.Location = new System.Drawing.Point(520, 414);
            this.SitenameLabel.Name = "SitenameLabel";
            this.SitenameLabel.Size = new System.Drawing.Size(60, 15);
            this.SitenameLabel.Text = resourceSet.GetString("SelectedSiteLabel", configCulture);
            this.SitenameLabel.Font = new System.Drawing.Font("Segoe UI", 10.29F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            //
            // SelectedSiteLabel
            //
            this.SelectedSiteLabel.AutoSize = true;
            this.SelectedSiteLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SelectedSiteLabel.Location = new System.Drawing.Point(292, 414);
            this.SelectedSiteLabel.Name = "SelectedSiteLabel";
            this.SelectedSiteLabel.Size = new System.Drawing.Size(79, 15);
            this.SelectedSiteLabel.Text = resourceSet.GetString("SelectedSiteLabel", configCulture);
            this.SelectedSiteLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            //
            // SummaryPRPasswordValue
            //
            this.SummaryPRPasswordValue.AutoSize = true;
            this.SummaryPRPasswordValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SummaryPRPasswordValue.Location = new System.Drawing.Point(520, 394);
            this.SummaryPRPasswordValue.Name = "SummaryPRPasswordValue";
            this.SummaryPRPasswordValue.Size = new System.Drawing.Size(77, 15);
            this.SummaryPRPasswordValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            //
            // SummaryPasswordLabel
            //
            this.SummaryPasswordLabel.AutoSize = true;
            this.SummaryPasswordLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SummaryPasswordLabel.Location = new System.Drawing.Point(292, 394);
            this.SummaryPasswordLabel.Name = "SummaryPasswordLabel";
            this.SummaryPasswordLabel.Size = new System.Drawing.Size(61, 15);
            this.SummaryPasswordLabel.Text = resourceSet.GetString("SummaryPasswordLabel", configCulture);
            this.SummaryPasswordLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            //
            // PlatformValue
            //
            this.PlatformValue.AutoSize = true;
            this.PlatformValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.PlatformValue.Location = new System.Drawing.Point(520, 334);
            this.PlatformValue.Name = "SummaryDirectorValue";
            this.PlatformValue.Size = new System.Drawing.Size(35, 15);
            this.PlatformValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            //
            // Platform
            //
            this.Platform.AutoSize = true;
            this.Platform.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.Platform.Location = new System.Drawing.Point(292, 334);
            this.Platform.Name = "Platform";
            this.Platform.Size = new System.Drawing.Size(68, 15);
            this.Platform.Text = resourceSet.GetString("ObrotroDirectorLabel", configCulture);
            this.Platform.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // SummaryDirectorValue
            //
            this.SummaryDirectorValue.AutoSize = true;
            this.SummaryDirectorValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SummaryDirectorValue.Location = new System.Drawing.Point(520, 354);
            this.SummaryDirectorValue.Name = "SummaryDirectorValue";
            this.SummaryDirectorValue.Size = new System.Drawing.Size(35, 15);
            this.SummaryDirectorValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // SummaryDirector
            //
            this.SummaryDirector.AutoSize = true;
            this.SummaryDirector.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SummaryDirector.Location = new System.Drawing.Point(292, 354);
            this.SummaryDirector.Name = "SummaryDirector";
            this.SummaryDirector.Size = new System.Drawing.Size(68, 15);
            this.SummaryDirector.Text = resourceSet.GetString("ObrotroDirectorLabel", configCulture);
            this.SummaryDirector.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // SummaryUsernameValue
            //
            this.SummaryUsernameValue.AutoSize = true;
            this.SummaryUsernameValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SummaryUsernameValue.Location = new System.Drawing.Point(520, 374);
            this.SummaryUsernameValue.Name = "SummaryUsernameValue";
            this.SummaryUsernameValue.Size = new System.Drawing.Size(35, 15);
            this.SummaryUsernameValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // SummaryUsername
            //
            this.SummaryUsername.AutoSize = true;
            this.SummaryUsername.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.SummaryUsername.Location = new System.Drawing.Point(292, 374);
            this.SummaryUsername.Name = "SummaryUsername";
            this.SummaryUsername.Size = new System.Drawing.Size(68, 15);
            this.SummaryUsername.Text = resourceSet.GetString("SummaryUsername", configCulture);
            this.SummaryUsername.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            //
            // SFEdit
            //
            this.SFEdit.BackColor = System.Drawing.Color.Transparent;
            this.SFEdit.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(5, 117, 138);
            this.SFEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SFEdit.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.SFEdit.ForeColor = System.Drawing.Color.Black;
            this.SFEdit.Location = new System.Drawing.Point(600, 102);
            this.SFEdit.Name = "SFEdit";
            this.SFEdit.Size = new System.Drawing.Size(80, 24);
            this.SFEdit.TabIndex = 0;
            this.SFEdit.Text = resourceSet.GetString("SFEdit");
            this.SFEdit.UseVisualStyleBackColor = false;
            this.SFEdit.Click += new System.EventHandler(this.SFEdit_Click);
            this.SFEdit.Cursor = System.Windows.Forms.Cursors.Hand;
            //
            // ViewPREdit
            //
            this.ViewPREdit.BackColor = System.Drawing.Color.Transparent;
            this.ViewPREdit.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(5, 117, 138);
            this.ViewPREdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ViewPREdit.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.ViewPREdit.ForeColor = System.Drawing.Color.Black;
            this.ViewPREdit.Location = new System.Drawing.Point(445, 295);
            this.ViewPREdit.Name = "ViewPREdit";
            this.ViewPREdit.Size = new System.Drawing.Size(80, 24);
            this.ViewPREdit.TabIndex = 1;
            this.ViewPREdit.Text = resourceSet.GetString("ViewPREdit");
            this.ViewPREdit.UseVisualStyleBackColor = false;
            this.ViewPREdit.Click += new System.EventHandler(this.ViewPREdit_Click);
            this.ViewPREdit.Cursor = System.Windows.Forms.Cursors.Hand;

            //
            // TopPanel
            //
            this.TopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TopPanel.BackColor = System.Drawing.Color.FromArgb(24, 114, 133);
            this.TopPanel.BackgroundImage = global::ProbeEndpointUI.Properties.Resources.ConfigFormHeader;
            this.TopPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.TopPanel.Controls.Add(this.MaxButton);
            this.TopPanel.Controls.Add(this.CloseButton);
            this.TopPanel.Controls.Add(this.MinButton);
            this.TopPanel.Controls.Add(this.ProbeAgentLabel);
            this.TopPanel.Location = new System.Drawing.Point(-1, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(1098, 40);
            this.TopPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDown);
            this.TopPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseMove);
            this.TopPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseUp);
            this.TopPanel.TabStop = false;
            //
            // CloseButton
            //
            this.CloseButton.BackColor = System.Drawing.Color.Transparent;
            this.CloseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.CloseButton.FlatAppearance.BorderSize = 0;
            this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CloseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.CloseButton.ForeColor = System.Drawing.Color.Black;
            this.CloseButton.Location = new System.Drawing.Point(1041, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(40, 40);
            this.CloseButton.Image = global::ProbeEndpointUI.Properties.Resources.Close;
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Red;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            this.toolTip1.SetToolTip(this.CloseButton, resourceSet.GetString("CloseTooltip", configCulture));
            this.CloseButton.TabStop = false;
            //
            // MinButton
            //
            this.MinButton.BackColor = System.Drawing.Color.Transparent;
            this.MinButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.MinButton.FlatAppearance.BorderSize = 0;
            this.MinButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MinButton.ForeColor = System.Drawing.Color.Black;
            this.MinButton.Location = new System.Drawing.Point(961, 0);
            this.MinButton.Name = "MinButton";
            this.MinButton.Size = new System.Drawing.Size(40, 40);
            this.MinButton.Image = global::ProbeEndpointUI.Properties.Resources.Minimize;
            this.MinButton.UseVisualStyleBackColor = true;
            this.MinButton.Click += new System.EventHandler(this.MinButton_Click);
            this.toolTip1.SetToolTip(this.MinButton, resourceSet.GetString("MinimizeTooltip", configCulture));
            this.MinButton.TabStop = false;
            //
            // ProbeAgentLabel
            //
            this.ProbeAgentLabel.AutoSize = true;
            this.ProbeAgentLabel.BackColor = System.Drawing.Color.Transparent;
            this.ProbeAgentLabel.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.ProbeAgentLabel.ForeColor = System.Drawing.Color.White;
            this.ProbeAgentLabel.Location = new System.Drawing.Point(15, 10);
            this.ProbeAgentLabel.Name = "ProbeAgentLabel";
            this.ProbeAgentLabel.Size = new System.Drawing.Size(215, 19);
            this.ProbeAgentLabel.Text = resourceSet.GetString("ProbeAgentLabel", configCulture);
            this.ProbeAgentLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WindowTextLabel_MouseDown);
            this.ProbeAgentLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.WindowTextLabel_MouseMove);
            this.ProbeAgentLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WindowTextLabel_MouseUp);
            //
            // MaxButton
            //
            this.MaxButton.BackColor = System.Drawing.Color.Transparent;
            this.MaxButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.MaxButton.Image = global::ProbeEndpointUI.Properties.Resources.Maximize;
            this.MaxButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.MaxButton.FlatAppearance.BorderSize = 0;
            this.MaxButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MaxButton.ForeColor = System.Drawing.Color.Black;
            this.MaxButton.Location = new System.Drawing.Point(1001, 0);
            this.MaxButton.Name = "MaxButton";
            this.MaxButton.Size = new System.Drawing.Size(40, 40);
            this.MaxButton.UseVisualStyleBackColor = true;
            this.MaxButton.Click += new System.EventHandler(this._MaxButton_Click);
            this.toolTip1.SetToolTip(this.MaxButton, resourceSet.GetString("MaximizeTooltip", configCulture));
            this.MaxButton.TabStop = false;

            //
            // GatewayCredsBanner
            //
            this.GatewayCredsBanner.AutoSize = true;
            this.GatewayCredsBanner.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.GatewayCredsBanner.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.GatewayCredsBanner.Location = new System.Drawing.Point(292, 104);
            this.GatewayCredsBanner.Name = "GatewayCredsBanner";
            this.GatewayCredsBanner.Size = new System.Drawing.Size(163, 15);
            this.GatewayCredsBanner.Text = resourceSet.GetString("GatewayCredsBanner", configCulture);

            //
            //NGUrlLabel
            //
            this.NGUrlLabel.AutoSize = true;
            this.NGUrlLabel.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.NGUrlLabel.Location = new System.Drawing.Point(292, 141);
            this.NGUrlLabel.Name = "NGUrlLabel";
            this.NGUrlLabel.Size = new System.Drawing.Size(92, 15);
            this.NGUrlLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.NGUrlLabel.Text = resourceSet.GetString("NGUrlLabelSummary", configCulture);
            //
            // NGValue
            //
            this.NGValue.AutoSize = true;
            this.NGValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.NGValue.Location = new System.Drawing.Point(520, 141);
            this.NGValue.Name = "NGValue";
            this.NGValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.NGValue.Size = new System.Drawing.Size(101, 15);
            //
            // GatewayUsernameValue
            //
            this.GatewayUsernameValue.AutoSize = true;
            this.GatewayUsernameValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.GatewayUsernameValue.Location = new System.Drawing.Point(520, 161);
            this.GatewayUsernameValue.Name = "GatewayUsernameValue";
            this.GatewayUsernameValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.GatewayUsernameValue.Size = new System.Drawing.Size(35, 15);
            //
            // GatewayPasswordValue
            //
            this.GatewayPasswordValue.AutoSize = true;
            this.GatewayPasswordValue.ForeColor = System.Drawing.Color.FromArgb(23, 23, 23);
            this.GatewayPasswordValue.Location = new System.Drawing.Point(520, 181);
            this.GatewayPasswordValue.Name = "GatewayPasswordValue";
            this.GatewayPasswordValue.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, System.Convert.ToByte(0));
            this.GatewayPasswordValue.Size = new System.Drawing.Size(47, 15);
            //
            // ViewSummary
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1098, 592);
            this.ControlBox = false;
            this.Controls.Add(this.NotificationStringPanel);
            this.Controls.Add(this.ViewPREdit);
            this.Controls.Add(this.SFEdit);
            this.Controls.Add(this.SitenameLabel);
            this.Controls.Add(this.SelectedSiteLabel);
            this.Controls.Add(this.SummaryPRPasswordValue);
            this.Controls.Add(this.SummaryPasswordLabel);
            this.Controls.Add(this.SummaryUsernameValue);
            this.Controls.Add(this.SummaryUsername);
            this.Controls.Add(this.SummaryDirectorValue);
            this.Controls.Add(this.SummaryDirector);
            this.Controls.Add(this.PlatformValue);
            this.Controls.Add(this.Platform);
            this.Controls.Add(this.ProbeResultBanner);
            this.Controls.Add(this.MidLine);
            this.Controls.Add(this.PasswordValue);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.SiteAggregationValue);
            this.Controls.Add(this.SiteAggregationLabel);
            this.Controls.Add(this.UsernameValue);
            this.Controls.Add(this.UsernameLabel);
            this.Controls.Add(this.SFValue);
            this.Controls.Add(this.SFUrlLabel);
            this.Controls.Add(this.StoreFrontCredsBanner);
            this.Controls.Add(this.ConfigSummaryLabel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.GatewayCredsBanner);
            this.Controls.Add(this.NGUrlLabel);
            this.Controls.Add(this.NGValue);
            this.Controls.Add(this.GatewayUsernameValue);
            this.Controls.Add(this.GatewayPasswordValue);
            this.Controls.Add(this.MFALabel);
            this.Controls.Add(this.MFAValue);
            this.Controls.Add(this.WithMFAMidLine);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ViewSummary";
            this.ShowInTaskbar = true;
            this.Text = resourceSet.GetString("TaskBarName", configCulture);
            this.Icon = global::ProbeEndpointUI.Properties.Resources.ProbeIcon;
            this.Load += new System.EventHandler(this.ViewSummary_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.TopPanel.ResumeLayout(true);
            this.TopPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
