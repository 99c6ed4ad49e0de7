/*
 * A borderless WinForms page that collects the probe's connection settings in one of two modes: a
 * store URL with domain credentials, or a gateway URL with credentials and an optional MFA
 * registration key. Each text box runs a placeholder cycle and a Validating/Validated pair that
 * set shared flags, and enableNextButton reads those flags to turn Next on. On Next, the values go
 * into the shared FormData, and the URL is checked for reachability, certificate state and profile
 * match. The user is then logged on and the settings are sent over a named pipe before the probe
 * result page is shown. Title-bar and edge panels move and resize the window by hand, with a
 * minimum size of 1090 by 590.
 */
namespace ProbeEndPoint
{
    using System;
    using System.Drawing;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Globalization;
    using System.Threading;
    using System.ComponentModel;
    using System.Windows.Forms.VisualStyles;

    using System.IO.Pipes;
    using System.IO;
    using System.Resources;
    using System.Text.RegularExpressions;

    public partial class StorefrontConfiguration : Form
    {
        /// <summary>
        /// Position, window state and size handed over by the previous page, which Load applies so
        /// this page opens where the last one was. formData is the object shared across pages, and
        /// NextButton_Click writes the entered settings back into it.
        /// </summary>
        readonly Point formLocation;
        readonly FormWindowState formState;
        readonly Size formSize;
        readonly FormData formData;

        /// <summary>
        /// One drag flag per edge or corner. Each is set on MouseDown over its panel and read by
        /// that panel's MouseMove. It is cleared on MouseUp, or when a resize hits the minimum
        /// size. The edge panels need the left button; the corner panels accept any button.
        /// </summary>
        bool isTopPanelDragged = false;
        bool isLeftPanelDragged = false;
        bool isRightPanelDragged = false;
        bool isBottomPanelDragged = false;
        bool isTopBorderPanelDragged = false;
        bool isRightBottomPanelDragged = false;
        bool isLeftBottomPanelDragged = false;
        bool isRightTopPanelDragged = false;
        bool isLeftTopPanelDragged = false;
        /// <summary>
        /// True only when the URL box holds text other than the placeholder and, once LostFocus has
        /// run, that text also passed the pattern and scheme checks. A user edit resets it through
        /// TextChanged, so validation must run again.
        /// </summary>
        bool StoreFrontURLWithUserText = false;
        bool NetscalergatewayURLWithUserText = false;
        /// <summary>
        /// These start as empty and not valid, so enableNextButton cannot turn Next on before each
        /// field has been validated at least once.
        /// </summary>
        bool isPasswordEmpty = true;
        bool isUsernameValid = false;
        bool isGatewayUsernameValid = false;
        bool isGatewayPasswordEmpty = true;
        bool isMfaGatewayKeyValid = false;
        /// <summary>
        /// While a flag is true, the first click into a box still showing its placeholder clears
        /// the hint. Validated sets the flag back whenever it restores the placeholder, so the
        /// cycle repeats.
        /// </summary>
        private bool SFFirstTimeClick = true;
        private bool NGFirstTimeClick = true;
        private bool UsernameFirstTimeClick = true;
        private bool GatewayUsernameFirstTimeClick = true;
        private bool MfaGatewayKeyFirstTimeClick = true;
        /// <summary>
        /// Distance from the cursor's screen position to the form's top-left corner, taken on
        /// MouseDown, so the form keeps the same grip point under the cursor while it is dragged.
        /// </summary>
        private Point offset;
        /// <summary>
        /// Set while code writes the placeholder back, so TextChanged neither turns that text black
        /// nor clears a validity flag. The first flag covers the store URL and username boxes. The
        /// second covers the gateway URL, gateway username and MFA key boxes.
        /// </summary>
        private bool restrictTextColorChange = false;
        private bool restrictGatewayTextColorChange = false;
        /// <summary>
        /// Result of the last URL pattern and scheme check in LostFocus. It starts true so an
        /// untouched box shows no format error.
        /// </summary>
        private bool isStorefrontURLValid = true;
        private bool isNetscalergatewayURLValid = true;
        private bool isSiteAggregationCheckBoxChecked = false;
        /// <summary>
        /// isMFAKeyEmpty and isMfaGatewayKeyValid are only recomputed while the MFA box is ticked.
        /// isMFACheckBoxChecked is flipped by clicking the checkbox image, set by Load for mode 2,
        /// and drives both the MFA controls' visibility and the choice of mode 2.
        /// </summary>
        bool isMFAKeyEmpty = true;
        bool isMFACheckBoxChecked = false;
        /// <summary>
        /// Holds the credential object from the reachability check, which the logon result then
        /// replaces. A null at either stage stops NextButton_Click with an error message.
        /// </summary>
        AuthCredential auth;

        private IContainer components;
        /// <summary>
        /// Source of every visible string, including the placeholder texts that PlaceholderControl
        /// compares against. Changing a placeholder resource therefore changes both what is shown
        /// and what counts as no input.
        /// </summary>
        private ResourceManager resourceSet;
        /// <summary>
        /// UI culture captured when the controls are built. Some lookups pass it explicitly; the
        /// rest use the thread's current UI culture.
        /// </summary>
        private CultureInfo configCulture;
        private Panel TopPanel;
        private Label ProbeAgentLabel;
        private Panel panel2;
        private ToolTip toolTip1;
        private ToolTip MFAAuthenticationtoolTip;
        private Panel panel1;
        private Label ViewSummaryNavLabel;
        private Label DividingLineLabel;
        private Panel SiteAggregationTogglePanel;
        private RadioButton SiteAggregationToggleOnButton;
        private RadioButton SiteAggregationToggleOffButton;
        private PictureBox MFAAuthenticationPictureBox;
        private Label ProbeResultDisplayNavLabelk;
        private Label StorefrontCredentialsNavLabel;
        /// <summary>
        /// Turned on only in Load and in enableNextButton, while many handlers turn it off. It is
        /// also the form's AcceptButton, so Enter clicks it while it is enabled.
        /// </summary>
        private CustomRoundedButton NextButton;
        private Label SfCredsBanner;
        private Label SfUrlLabel;
        private TextBox SFTextBox;
        private TextBox UsernameTextBox;
        private Label UsernameLabel;
        private TextBox PasswordTextBox;
        private Label PasswordLabel;
        private CustomButton ProbeResultFadedIcon;
        private CustomButton SFIcon;
        private CustomButton ViewSummaryFadedIcon;
        private CustomButton MinButton;
        private CustomButton CloseButton;
        private CustomButton MaxButton;
        private Panel PasswordErrorPanel;
        private Label PasswordErrorImage;
        private Label PasswordErrorLabel;
        private Panel SFErrorPanel;
        private Label SFErrorLabel;
        private Label SFErrorImage;
        private Panel UsernameErrorPanel;
        private Label UsernameErrorImage;
        private Label UsernameErrorLabel;
        private Label NotificationString;
        private Panel WarningStringPanel;
        private Label WarningStringText;
        private Label WarningStringImage;
        private Panel NGWarningStringPanel;
        private Label NGWarningStringText;
        private Label NGWarningStringImage;
        private Label NotificationSuccessIcon;
        private Label NotificationFailureIcon;
        private Label NotificationInProgressIcon;
        private RadioButton StoreFrontADRadioButton;
        private RadioButton NetscalerGatewayRadioButton;
        private Label NGUrlLabel;
        private TextBox NGTextBox;
        private Panel NGErrorPanel;
        private Label NGErrorImage;
        private Label NGErrorLabel;
        private Label AuthenticationModesLabel;
        private TextBox GatewayUsernameTextBox;
        private Label GatewayUsernameLabel;
        private Panel GatewayUsernameErrorPanel;
        private Label GatewayUsernameErrorImage;
        private Label GatewayUsernameErrorLabel;
        private TextBox GatewayPasswordTextBox;
        private Label GatewayPasswordLabel;
        private Panel GatewayPasswordErrorPanel;
        private Label GatewayPasswordErrorImage;
        private Label GatewayPasswordErrorLabel;
        private Label MFAAuthenticationLabel;
        private Label MFAAuthenticationCheckBoxImage;
        private Panel MFAAuthenticationCheckBoxPanel;
        private TextBox MFAAuthenticationTextBox;
        private Panel MFAAuthenticationErrorPanel;
        private Label MFAAuthenticationErrorImage;
        private Label MFAAuthenticationErrorLabel;
        private Label MFAAuthenticationTextBoxLabel;

        /// <summary>
        /// Only stores the previous page's geometry and the shared data before building the
        /// controls. Applying the geometry waits for Load, when the window exists.
        /// </summary>
        public StorefrontConfiguration(Point formLocation, FormWindowState formState, Size formSize, FormData formData)
        {
            this.formLocation = formLocation;
            this.formState = formState;
            this.formSize = formSize;
            this.formData = formData;

            InitializeComponent();
        }

        private void StorefrontConfiguration_Load(object sender, EventArgs e)
        {
            Location = this.formLocation;

            if (this.formState == FormWindowState.Maximized)
            {
                Maximize();
            }

            Size = this.formSize;

            // Next starts enabled when the stored data already holds a URL for the saved mode, so
            // a page reopened with earlier settings can go straight on. A fresh FormData with no
            // URL leaves it off.
            if ((formData.AuthenticationMode == 0 && formData.StorefrontURL == null) ||
           ((formData.AuthenticationMode == 1) && formData.NetscalerGatewayUrl == null))
            {
                NextButton.Enabled = false;
            }
            else
            {

                NextButton.Enabled = true;
            }
            //Radio button selection
            StoreFrontADRadioButton.Checked = (formData.AuthenticationMode == 0);
            // Modes 1 and 2 both select the gateway button. The radio handlers are wired to Click,
            // not CheckedChanged, so setting Checked here runs none of them. The two
            // Set...Controls calls at the end do that work instead.
            NetscalerGatewayRadioButton.Checked = ((formData.AuthenticationMode == 1) || (formData.AuthenticationMode == 2));

            //SF Mode
            if (StoreFrontADRadioButton.Checked)
            {
                // A null stored value keeps the placeholder. Writing a new text fires TextChanged,
                // which shows it in black and clears the matching URL or username flag, so
                // restored values must pass validation again before enableNextButton will act.
                SFTextBox.Text = formData.StorefrontURL ?? SFTextBox.Text;
                UsernameTextBox.Text = formData.StorefrontUsername ?? UsernameTextBox.Text;
                PasswordTextBox.Text = formData.StorefrontPassword ?? PasswordTextBox.Text;
            }
            //NG Mode
            else
            {
                NGTextBox.Text = formData.NetscalerGatewayUrl ?? NGTextBox.Text;
                GatewayUsernameTextBox.Text = formData.NetscalerGatewayUserName ?? GatewayUsernameTextBox.Text;
                GatewayPasswordTextBox.Text = formData.NetscalerGatewayPassword ?? GatewayPasswordTextBox.Text;
            }

            // Only mode 2 restores the MFA key and ticks MFA. It sets the flag directly and leaves
            // the checkbox image to SetMFAControls.
            if (formData.AuthenticationMode == 2)
            {
                this.isMFACheckBoxChecked = true;
                MFAAuthenticationTextBox.Text = formData.MFARegistrationKey;
            }

            // A null saved choice keeps the designer default, in which the Off button is checked.
            SiteAggregationToggleOnButton.Checked = formData.SiteAggregationCheckBoxChecked ?? SiteAggregationToggleOnButton.Checked;

            // Visibility must be refreshed after the radio buttons are set, because every
            // mode-specific control reads them.
            SetConfigurationControls();
            SetMFAControls();

        }


        //Mouse events for dragging window on top panel.
        private void TopBorderPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)

        {
            this.isTopBorderPanelDragged = (e.Button == System.Windows.Forms.MouseButtons.Left);
        }

        private void TopBorderPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragged, the top edge follows the cursor: the form moves by e.Y and its height
            // changes by the opposite amount, so the bottom edge stays still. Example: Location.Y
            // 200, Height 600 and e.Y -10 give Location.Y 190 and Height 610. A height under 590
            // snaps to 590 and ends the drag.
            if (e.Y < this.Location.Y && isTopBorderPanelDragged)
            {
                if (Height < 590)
                {
                    this.Size = new Size(Width, 590);
                    isTopBorderPanelDragged = false;
                }
                else
                {
                    this.Location = new Point(Location.X, this.Location.Y + e.Y);
                    this.Size = new Size(Width, this.Height - e.Y);
                }
            }
        }

        private void TopBorderPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isTopBorderPanelDragged = false;
        }

        private void TopPanel_MouseDown(object Sender, System.Windows.Forms.MouseEventArgs e) //Stores current location coords
        {
            if (e.Button == MouseButtons.Left)
            {
                this.isTopPanelDragged = true;

                Point pt = this.PointToScreen(new Point(e.X, e.Y));
                // Example: a form at (400, 280) with the cursor at screen (500, 300) gives an
                // offset of (-100, -20). Moving the cursor to (600, 350) then puts the form at
                // (500, 330).
                this.offset = new Point(this.Location.X - pt.X, this.Location.Y - pt.Y);
            }
            else
            {
                this.isTopPanelDragged = false;
            }

            // A double click clears the drag flag and toggles maximize through MaxButton_Click, so
            // the second click does not also start a move.
            if (e.Clicks == 2)  // Double Clicks
            {
                this.isTopPanelDragged = false;
                this.MaxButton_Click(Sender, e);
            }
        }

        private void TopPanel_MouseMove(object Sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isTopPanelDragged)
            {
                Point pt = TopPanel.PointToScreen(new Point(e.X, e.Y));

                pt.Offset(offset);
                this.Location = pt;

                // Dragging a maximized window so its corner leaves the first two pixels drops it
                // back to Normal. The max button is reset to its Maximize tooltip and image.
                if (Location.X > 2 || Location.Y > 2) //When form size is normal.
                {

                    if (WindowState == FormWindowState.Maximized)
                    {
                        WindowState = FormWindowState.Normal;
                        toolTip1.SetToolTip(MaxButton, resourceSet.GetString("MaximizeTooltip"));
                        MaxButton.Image = ProbeEndpointUI.Properties.Resources.Maximize;
                    }
                }
            }
        }

        private void TopPanel_MouseUp(object Sender, System.Windows.Forms.MouseEventArgs e) //Stops Moving
        {
            // Clearing the flag first stops further moves, and the snap check below then runs on
            // the final position.
            this.isTopPanelDragged = false;

            //When form size maximized.
            if (Location.Y <= 5 && this.WindowState != FormWindowState.Maximized)
            {
                // Releasing the title bar with the top edge within 5 pixels of the screen top
                // maximizes the window and switches the max button to its Restore look.
                WindowState = FormWindowState.Maximized;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("RestoreTooltip"));
                MaxButton.Image = ProbeEndpointUI.Properties.Resources.Restore;
            }
        }

        private void LeftPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A form already at or past the left screen edge, or a press left of the panel, is
            // pushed back to X = 10 instead of starting a drag, which keeps the left edge
            // reachable.
            if (Location.X <= 0 || e.X < 0)
            {
                this.isLeftPanelDragged = false;
                Location = new Point(10, Location.Y);
            }
            else
            {
                this.isLeftPanelDragged = (e.Button == System.Windows.Forms.MouseButtons.Left);
            }
        }

        private void LeftPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Dragging left moves the form left and widens it by the same amount, so the right
            // edge stays put. Example: X 300, Width 1200 and e.X -20 give X 280 and Width 1220. A
            // width under 1090 snaps to 1090 and ends the drag.
            if (e.X < this.Location.X && isLeftPanelDragged)
            {
                if (Width < 1090)
                {
                    this.Size = new Size(1090, this.Height);
                    //add this statement becase of dragging 
                    isLeftPanelDragged = false;
                }
                else
                {
                    this.Location = new Point(Location.X + e.X, Location.Y);
                    this.Size = new Size(Width - e.X, this.Height);
                }
            }
        }

        private void LeftPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftPanelDragged = false;
        }

        private void RightPanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightPanelDragged = (e.Button == System.Windows.Forms.MouseButtons.Left);
        }

        private void RightPanel_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isRightPanelDragged)
            {

                // Width grows by e.X, the cursor's offset inside the right panel, so the edge
                // follows the cursor; 1100 with e.X 20 becomes 1120. Once the width is 1098 or
                // less the drag stops, and the next drag first snaps a smaller width back to 1098.
                this.Size = new Size(Width < 1098 ? 1098 : Width + e.X, this.Height);

                if (this.Width > 1098)
                    this.isRightPanelDragged = true;
                else
                    this.isRightPanelDragged = false;
            }
        }

        private void RightPanel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightPanelDragged = false;
        }

        private void BottomPanel_MouseDown(object sender, MouseEventArgs e)
        {
            this.isBottomPanelDragged = (e.Button == System.Windows.Forms.MouseButtons.Left);
        }

        private void BottomPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (isBottomPanelDragged)
            {
                // Same scheme as the right edge, vertically: height 600 with e.Y 15 becomes 615.
                // The drag stops at 590 or less, and a smaller height snaps back to 590 on the
                // next drag.
                this.Size = new Size(Width, Height < 590 ? 590 : Height + e.Y);

                if (this.Height > 590)
                    this.isBottomPanelDragged = true;
                else
                    this.isBottomPanelDragged = false;
            }
        }

        private void BottomPanel_MouseUp(object sender, MouseEventArgs e)
        {
            this.isBottomPanelDragged = false;

        }

        private void _MinButton_Click(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Toggles between Maximized and Normal and keeps the max button's tooltip and image in
        /// step, so the button always offers the opposite of the current state. Load, the max
        /// button and a title-bar double click all come through here.
        /// </summary>
        private void Maximize()
        {
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("MaximizeTooltip"));
                MaxButton.Image = ProbeEndpointUI.Properties.Resources.Maximize;
            }
            else
            {
                WindowState = FormWindowState.Maximized;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("RestoreTooltip"));
                MaxButton.Image = ProbeEndpointUI.Properties.Resources.Restore;
            }
        }

        // Mouse events for dragging/resizing bottom edges.
        private void RightBottomPanel_1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightBottomPanelDragged = true;
        }

        private void RightBottomPanel_1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isRightBottomPanelDragged)
            {
                // Grows both sides by the cursor's offset inside the corner panel: 1200x700 with e
                // (10, 5) gives 1210x705. If either side is already under its minimum, both snap
                // to 1090x590 and the drag ends.
                if (this.Width < 1090 || Height < 590)
                {
                    this.Size = new Size(1090, 590);
                    isRightBottomPanelDragged = false;
                }
                else
                {
                    this.Size = new Size(this.Width + e.X, this.Height + e.Y);
                }
            }
        }

        private void RightBottomPanel_1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isRightBottomPanelDragged = false;
        }

        /// <summary>
        /// The _2 panels forward to the _1 handlers, so both pieces of a corner share one drag
        /// flag.
        /// </summary>
        private void RightBottomPanel_2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.RightBottomPanel_1_MouseDown(sender, e);
        }

        private void RightBottomPanel_2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.RightBottomPanel_1_MouseMove(sender, e);
        }

        private void RightBottomPanel_2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.RightBottomPanel_1_MouseUp(sender, e);
        }

        //Mouse events for dragging/resizing bottom left corner //
        private void LeftBottomPanel_1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftBottomPanelDragged = true;
        }

        private void LeftBottomPanel_1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A height under 590 during the drag snaps the size, like the width.
            if ((e.X < this.Location.X) && this.isLeftBottomPanelDragged)
            {
                if (this.Width < 1090 || this.Height < 590)     //set the form min width to 1090.
                {
                    this.Size = new Size(1090, 590);
                    this.isLeftBottomPanelDragged = false;
                }
                else
                {
                    // The left edge follows the cursor as on the left panel while the height grows
                    // by e.Y. Example: X 300, 1200x700 and e (-10, 20) give X 290 and 1210x720.
                    this.Location = new Point(this.Location.X + e.X, this.Location.Y);
                    this.Size = new Size(this.Width - e.X, this.Height + e.Y);
                }
            }
        }

        private void LeftBottomPanel_1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.isLeftBottomPanelDragged = false;
        }

        private void LeftBottomPanel_2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.LeftBottomPanel_1_MouseDown(sender, e);
        }

        private void LeftBottomPanel_2_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.LeftBottomPanel_1_MouseMove(sender, e);
        }

        private void LeftBottomPanel_2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.LeftBottomPanel_1_MouseUp(sender, e);
        }

        // Mouse events for dragging/resizing top right corner.
        private void RightTopPanel_1_MouseDown(object sender, MouseEventArgs e)
        {
            this.isRightTopPanelDragged = true;
        }

        private void RightTopPanel_1_MouseMove(object sender, MouseEventArgs e)
        {
            // The top edge follows e.Y while the width grows by e.X. Example: Y 200, 1200x700 and
            // e (15, -10) give Y 190 and 1215x710. Either side under its minimum snaps both to
            // 1090x590.
            if (e.Y < this.Location.Y || e.X < this.Location.X)
            {
                if (this.isRightTopPanelDragged)
                {
                    if (this.Height < 590 || this.Width < 1090)     //set the form min width to 1090.
                    {
                        this.Size = new Size(1090, 590);
                        this.isRightTopPanelDragged = false;
                    }
                    else
                    {
                        this.Location = new Point(this.Location.X, this.Location.Y + e.Y);
                        this.Size = new Size(this.Width + e.X, this.Height - e.Y);
                    }
                }
            }
        }

        private void RightTopPanel_1_MouseUp(object sender, MouseEventArgs e)
        {
            this.isRightTopPanelDragged = false;
        }

        private void RightTopPanel_2_MouseDown(object sender, MouseEventArgs e)
        {
            this.RightTopPanel_1_MouseDown(sender, e);
        }

        private void RightTopPanel_2_MouseMove(object sender, MouseEventArgs e)
        {
            this.RightTopPanel_1_MouseMove(sender, e);
        }

        private void RightTopPanel_2_MouseUp(object sender, MouseEventArgs e)
        {
            this.RightTopPanel_1_MouseUp(sender, e);
        }


        // Mouse events for dragging/resizing top left corner.
        private void LeftTopPanel_1_MouseDown(object sender, MouseEventArgs e)
        {
            this.isLeftTopPanelDragged = true;
        }

        private void LeftTopPanel_1_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves and resizes in two steps, horizontal then vertical, each keeping the opposite
            // edge in place. Example: (300, 200) at 1200x700 with e (-10, -5) ends at (290, 195)
            // with 1210x705.
            if (e.X < this.Location.X || e.Y < this.Location.Y)
            {
                if (this.isLeftTopPanelDragged)
                {
                    if (this.Width < 1090 || this.Height < 590)  //set the form min width to 1090.
                    {
                        this.Size = new Size(1090, 590);
                        this.isLeftTopPanelDragged = false;
                    }
                    else
                    {
                        this.Location = new Point(this.Location.X + e.X, this.Location.Y);
                        this.Width = this.Width - e.X;

                        this.Location = new Point(this.Location.X, this.Location.Y + e.Y);
                        this.Height = this.Height - e.Y;
                    }
                }
            }
        }

        private void LeftTopPanel_1_MouseUp(object sender, MouseEventArgs e)
        {
            this.isLeftTopPanelDragged = false;
        }

        private void LeftTopPanel_2_MouseDown(object sender, MouseEventArgs e)
        {
            this.LeftTopPanel_1_MouseDown(sender, e);
        }

        private void LeftTopPanel_2_MouseMove(object sender, MouseEventArgs e)
        {
            this.LeftTopPanel_1_MouseMove(sender, e);
        }

        private void LeftTopPanel_2_MouseUp(object sender, MouseEventArgs e)
        {
            this.LeftTopPanel_1_MouseUp(sender, e);
        }

        //Form title events for moving the window
        private void WindowTextLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // The title label forwards its mouse events to the TopPanel handlers, so pressing on
            // the title text also moves the window and a double click on it toggles maximize.
            this.TopPanel_MouseDown(sender, e);
        }

        private void WindowTextLabel_MouseMove(object sender, MouseEventArgs e)
        {
            this.TopPanel_MouseMove(sender, e);
        }

        private void WindowTextLabel_MouseUp(object sender, MouseEventArgs e)
        {
            this.TopPanel_MouseUp(sender, e);
        }

        /// <summary>
        /// Only ever turns Next on, never off. Store mode needs a non-empty password, a valid
        /// username and a URL flagged as user text. Gateway mode needs the same for its own fields,
        /// plus MFAEnableNextButton.
        /// </summary>
        private void enableNextButton()
        {
            if (StoreFrontADRadioButton.Checked)
            {
                if (!isPasswordEmpty && isUsernameValid && StoreFrontURLWithUserText)
                {
                    NextButton.Enabled = true;
                }
            }

            if (NetscalerGatewayRadioButton.Checked)
            {
                if ((!isGatewayPasswordEmpty && isGatewayUsernameValid && NetscalergatewayURLWithUserText) && MFAEnableNextButton())
                {
                    NextButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// With MFA unticked the key does not matter and the result is true. With it ticked, the
        /// key must be non-empty and must have passed the pattern in MFATextBox_Validating.
        /// </summary>
        private bool MFAEnableNextButton()
        {
            if (this.isMFACheckBoxChecked)
            {
                if (this.isMFAKeyEmpty == false && this.isMfaGatewayKeyValid == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        private void disableNextButton()
        {

            if (StoreFrontADRadioButton.Checked || !StoreFrontURLWithUserText || isPasswordEmpty || !isUsernameValid)
            {
                NextButton.Enabled = false;
            }
            else
            {
                if (NetscalerGatewayRadioButton.Checked || !NetscalergatewayURLWithUserText || isGatewayPasswordEmpty || !isGatewayUsernameValid || MFAEnableNextButton())
                {
                    NextButton.Enabled = false;
                }
            }

        }

        /// <summary>
        /// True for null or empty Text only. Whitespace and placeholder text count as filled, which
        /// is why callers pair it with PlaceholderControl.
        /// </summary>
        private bool EmptyControl(System.Windows.Forms.Control control)
        {
            return (string.IsNullOrEmpty(control.Text)) ? true : false;
        }


        /// <summary>
        /// Builds the message from the field's own label text plus the EmptyError resource, so it
        /// reads in the current language. It always shows the panel; callers hide it again when the
        /// input turns out to be good.
        /// </summary>
        private void DisplayEmptyMessage(System.Windows.Forms.Label controlLabel, Label ErrorLabel, Panel ErrorPanel)
        {
            ErrorLabel.Text = controlLabel.Text + " " + resourceSet.GetString("EmptyError");
            ErrorPanel.Visible = true;

        }

        /// <summary>
        /// An exact, case-sensitive comparison with the resource placeholder, so a placeholder with
        /// one character added counts as user text.
        /// </summary>
        private bool PlaceholderControl(TextBox textbox, string matchText)
        {
            return (textbox.Text == matchText) ? true : false;
        }

        /// <summary>
        /// Sets only the has-text flag and the empty error; the URL format is checked later in
        /// LostFocus. Nothing cancels the event, so focus always leaves the box.
        /// </summary>
        private void SFTextBox_Validating(object sender, EventArgs e)
        {
            if (this.EmptyControl(SFTextBox) || this.PlaceholderControl(SFTextBox, resourceSet.GetString("SFTextBox")))
            {
                this.DisplayEmptyMessage(SfUrlLabel, SFErrorLabel, SFErrorPanel);
                StoreFrontURLWithUserText = false;
            }
            else
            {
                StoreFrontURLWithUserText = true;
            }
        }

        /// <summary>
        /// Shows one mode's controls and hides the other's. An error panel reappears only if its
        /// label still holds text, so switching back to a mode brings its earlier errors back.
        /// </summary>
        private void SetConfigurationControls()
        {
            //SF
            SfUrlLabel.Visible = StoreFrontADRadioButton.Checked;
            SFTextBox.Visible = StoreFrontADRadioButton.Checked;
            SFErrorPanel.Visible = (StoreFrontADRadioButton.Checked && this.SFErrorLabel.Text != "");
            UsernameTextBox.Visible = StoreFrontADRadioButton.Checked;
            UsernameLabel.Visible = StoreFrontADRadioButton.Checked;
            UsernameErrorPanel.Visible = (StoreFrontADRadioButton.Checked && this.UsernameErrorLabel.Text != "");
            PasswordTextBox.Visible = StoreFrontADRadioButton.Checked;
            PasswordLabel.Visible = StoreFrontADRadioButton.Checked;
            PasswordErrorPanel.Visible = (StoreFrontADRadioButton.Checked && this.PasswordErrorLabel.Text != "");
            WarningStringPanel.Visible = StoreFrontADRadioButton.Checked;

            //NG
            NGUrlLabel.Visible = NetscalerGatewayRadioButton.Checked;
            NGTextBox.Visible = NetscalerGatewayRadioButton.Checked;
            NGErrorPanel.Visible = (NetscalerGatewayRadioButton.Checked && this.NGErrorLabel.Text != "");
            GatewayUsernameTextBox.Visible = NetscalerGatewayRadioButton.Checked;
            GatewayUsernameErrorPanel.Visible = (NetscalerGatewayRadioButton.Checked && this.GatewayUsernameErrorLabel.Text != "");
            GatewayUsernameLabel.Visible = NetscalerGatewayRadioButton.Checked;
            GatewayPasswordLabel.Visible = NetscalerGatewayRadioButton.Checked;
            GatewayPasswordErrorPanel.Visible = (NetscalerGatewayRadioButton.Checked && this.GatewayPasswordErrorLabel.Text != "");
            GatewayPasswordTextBox.Visible = NetscalerGatewayRadioButton.Checked;
            NGWarningStringPanel.Visible = NetscalerGatewayRadioButton.Checked;
            MFAAuthenticationPictureBox.Visible = NetscalerGatewayRadioButton.Checked;
        }

        /// <summary>
        /// The MFA checkbox appears in gateway mode, and the key box, its label and its error also
        /// need the box ticked. The checkbox is a label whose image is swapped, not a CheckBox
        /// control.
        /// </summary>
        private void SetMFAControls()
        {
            MFAAuthenticationCheckBoxPanel.Visible = NetscalerGatewayRadioButton.Checked;
            MFAAuthenticationErrorPanel.Visible = (NetscalerGatewayRadioButton.Checked && this.isMFACheckBoxChecked && this.MFAAuthenticationErrorLabel.Text != "");
            MFAAuthenticationTextBox.Visible = (NetscalerGatewayRadioButton.Checked && this.isMFACheckBoxChecked);
            MFAAuthenticationTextBoxLabel.Visible = (NetscalerGatewayRadioButton.Checked && this.isMFACheckBoxChecked);
            MFAAuthenticationCheckBoxImage.Image = this.isMFACheckBoxChecked ? ProbeEndpointUI.Properties.Resources.CheckboxOn : ProbeEndpointUI.Properties.Resources.CheckboxOff;
        }

        /// <summary>
        /// Wired to Click. After switching it refreshes visibility, focuses that mode's URL box and
        /// turns Next off, so a page restored with Next enabled must be revalidated after a switch.
        /// </summary>
        private void StoreFrontADRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            SetConfigurationControls();
            SetMFAControls();
            SFTextBox.Focus();
            NextButton.Enabled = false;
        }

        private void NetscalerGatewayRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            SetConfigurationControls();
            SetMFAControls();
            NGTextBox.Focus();
            NextButton.Enabled = false;
        }

        private void NGTextBox_Validating(object sender, EventArgs e)
        {
            if (this.EmptyControl(NGTextBox) || this.PlaceholderControl(NGTextBox, resourceSet.GetString("NGTextBox")))
            {
                this.DisplayEmptyMessage(NGUrlLabel, NGErrorLabel, NGErrorPanel);
                NetscalergatewayURLWithUserText = false;
            }
            else
            {
                NetscalergatewayURLWithUserText = true;
            }
        }
        /// <summary>
        /// With user text, it clears the error unless LostFocus has marked the URL invalid or the
        /// label shows the format error, then tries to enable Next. Without it, the placeholder
        /// goes back in gray between the restrict flag settings, so TextChanged leaves the color
        /// and flags alone.
        /// </summary>
        private void SFTextBox_Validated(object sender, EventArgs e)
        {
            if (StoreFrontURLWithUserText)
            {
                if (this.isStorefrontURLValid && !this.ErrorLabelSetToFormatError(this.SFErrorLabel))
                {
                    this.SFErrorLabel.Text = "";
                    this.SFErrorPanel.Visible = false;
                    this.enableNextButton();
                }
            }
            else if (!StoreFrontURLWithUserText)
            {
                this.SFFirstTimeClick = true;
                this.restrictTextColorChange = true;
                this.SFTextBox.ForeColor = Color.FromArgb(122, 122, 122);
                this.SFTextBox.Text = resourceSet.GetString("SFTextBox");
                this.DisplayEmptyMessage(SfUrlLabel, SFErrorLabel, SFErrorPanel);
                this.restrictTextColorChange = false;
                this.disableNextButton();
            }


            // Runs the URL pattern check directly rather than waiting for focus to leave, because
            // this handler also runs on each keystroke through SFTextBox_KeyPress.
            this.SFTextBox_LostFocus(this, EventArgs.Empty);
            this.Focus();

        }
        /// <summary>
        /// Mirrors SFTextBox_Validated for the gateway URL box, using the gateway restrict flag and
        /// the gateway error controls.
        /// </summary>
        private void NGTextBox_Validated(object sender, EventArgs e)
        {
            if (NetscalergatewayURLWithUserText)
            {
                if (this.isNetscalergatewayURLValid && !this.ErrorLabelSetToFormatError(this.NGErrorLabel))
                {
                    this.NGErrorLabel.Text = "";
                    this.NGErrorPanel.Visible = false;
                    this.enableNextButton();
                }
            }
            else if (!NetscalergatewayURLWithUserText)
            {
                this.NGFirstTimeClick = true;
                this.restrictGatewayTextColorChange = true;

                this.NGTextBox.ForeColor = Color.FromArgb(122, 122, 122);
                this.NGTextBox.Text = resourceSet.GetString("NGTextBox");
                this.DisplayEmptyMessage(this.NGUrlLabel, this.NGErrorLabel, this.NGErrorPanel);
                this.restrictGatewayTextColorChange = false;
                this.disableNextButton();
            }

            this.NGTextBox_LostFocus(this, EventArgs.Empty);
            this.Focus();

        }


        /// <summary>
        /// Clearing Text here fires TextChanged, which turns the box black and clears
        /// StoreFrontURLWithUserText until the next validation.
        /// </summary>
        private void SFTextBox_OnClick(object sender, EventArgs e)
        {

            if (this.SFFirstTimeClick && this.PlaceholderControl(SFTextBox, resourceSet.GetString("SFTextBox")))
            {
                SFTextBox.Text = "";
                this.SFFirstTimeClick = false;
            }

            this.DisableSelection(SFTextBox, resourceSet.GetString("SFTextBox"));
        }

        private void NGTextBox_OnClick(object sender, EventArgs e)
        {
            if (this.NGFirstTimeClick && this.PlaceholderControl(NGTextBox, resourceSet.GetString("NGTextBox")))
            {
                NGTextBox.Text = "";
                this.NGFirstTimeClick = false;
            }

            this.DisableSelection(NGTextBox, resourceSet.GetString("NGTextBox"));
        }

        /// <summary>
        /// Tabbing into a box selects its text; DisableSelection undoes that while the text is
        /// still the placeholder.
        /// </summary>
        private void SFTextBox_OnEnter(object sender, EventArgs e)
        {
            this.DisableSelection(SFTextBox, resourceSet.GetString("SFTextBox"));
        }

        private void NGTextBox_OnEnter(object sender, EventArgs e)
        {
            this.DisableSelection(NGTextBox, resourceSet.GetString("NGTextBox"));
        }

        /// <summary>
        /// Wired to KeyDown as well as KeyPress. Both fire before the typed character reaches Text,
        /// so each run checks the text as it was before the key. Placeholder text is stripped
        /// first, so the first keystroke is not appended to the hint.
        /// </summary>
        private void SFTextBox_KeyPress(object sender, System.EventArgs e)
        {
            if (PlaceholderControl(SFTextBox, resourceSet.GetString("SFTextBox")))
            {
                SFTextBox.Text = SFTextBox.Text.Replace(resourceSet.GetString("SFTextBox"), "");
            }

            SFTextBox_Validating(sender, e);
            SFTextBox_Validated(sender, e);
        }

        private void NGTextBox_KeyPress(object sender, System.EventArgs e)
        {
            if (this.PlaceholderControl(NGTextBox, resourceSet.GetString("NGTextBox")))
            {
                this.NGTextBox.Text = this.NGTextBox.Text.Replace(resourceSet.GetString("NGTextBox"), "");
            }

            this.NGTextBox_Validating(sender, e);
            this.NGTextBox_Validated(sender, e);
        }

        private void UsernameTextBox_OnClick(object sender, EventArgs e)
        {
            if (this.UsernameFirstTimeClick && this.PlaceholderControl(this.UsernameTextBox, resourceSet.GetString("UsernameTextBox")))
            {
                this.UsernameTextBox.Text = "";
                this.UsernameFirstTimeClick = false;
            }

            this.DisableSelection(this.UsernameTextBox, resourceSet.GetString("UsernameTextBox"));
        }

        /// <summary>
        /// Shares the UsernameTextBox placeholder resource with the store username box, so both
        /// boxes show, and test for, the same hint.
        /// </summary>
        private void GatewayUsernameTextBox_OnClick(object sender, EventArgs e)
        {
            if (this.GatewayUsernameFirstTimeClick && this.PlaceholderControl(this.GatewayUsernameTextBox, resourceSet.GetString("UsernameTextBox")))
            {
                this.GatewayUsernameTextBox.Text = "";
                this.GatewayUsernameFirstTimeClick = false;
            }

            this.DisableSelection(this.GatewayUsernameTextBox, resourceSet.GetString("UsernameTextBox"));
        }

        /// <summary>
        /// The gray set after clearing lasts only until the next TextChanged, which picks black for
        /// anything but the placeholder.
        /// </summary>
        private void MFATextBox_OnClick(object sender, EventArgs e)
        {
            if (this.MfaGatewayKeyFirstTimeClick && this.PlaceholderControl(this.MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox")))
            {
                this.MFAAuthenticationTextBox.Text = "";
                this.MfaGatewayKeyFirstTimeClick = false;
                this.MFAAuthenticationTextBox.ForeColor = System.Drawing.Color.Gray;
            }

            this.DisableSelection(this.MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox"));
        }

        private void UsernameTextBox_Validating(object sender, EventArgs e)
        {
            Regex reg = new Regex("^(\\S)+\\\\(\\S)+$|^(\\S)+@(\\S)+.(\\w)$");
            bool emptyControl = this.EmptyControl(this.UsernameTextBox);
            bool placeholderControl = this.PlaceholderControl(this.UsernameTextBox, resourceSet.GetString("UsernameTextBox"));

            if (!emptyControl || !placeholderControl)
            {
                if (!reg.Match(this.UsernameTextBox.Text).Success)
                {
                    this.UsernameErrorLabel.Text = resourceSet.GetString("SFUsernameError");
                    this.UsernameErrorPanel.Visible = true;
                    this.isUsernameValid = false;
                }
                else
                {
                    // This success branch fills and shows the empty-field message.
                    // UsernameTextBox_Validated, which always follows, clears and hides it again
                    // because isUsernameValid is now true.
                    this.DisplayEmptyMessage(this.UsernameLabel, this.UsernameErrorLabel, this.UsernameErrorPanel);
                    this.isUsernameValid = true;
                }
            }
            else
            {
                this.isUsernameValid = false;
            }
        }

        /// <summary>
        /// Applies the same pattern as UsernameTextBox_Validating to the gateway username, with its
        /// own flag and error panel.
        /// </summary>
        private void GatewayUsernameTextBox_Validating(object sender, EventArgs e)
        {
            Regex reg = new Regex("^(\\S)+\\\\(\\S)+$|^(\\S)+@(\\S)+.(\\w)$");
            bool emptyControl = this.EmptyControl(this.GatewayUsernameTextBox);
            bool placeholderControl = this.PlaceholderControl(this.GatewayUsernameTextBox, resourceSet.GetString("UsernameTextBox"));

            if (!emptyControl || !placeholderControl)
            {
                if (!reg.Match(this.GatewayUsernameTextBox.Text).Success)
                {
                    this.GatewayUsernameErrorLabel.Text = resourceSet.GetString("SFUsernameError");
                    this.GatewayUsernameErrorPanel.Visible = true;
                    this.isGatewayUsernameValid = false;
                }
                else
                {
                    this.DisplayEmptyMessage(this.GatewayUsernameLabel, this.GatewayUsernameErrorLabel, this.GatewayUsernameErrorPanel);
                    this.isGatewayUsernameValid = true;
                }
            }
            else
            {
                this.isGatewayUsernameValid = false;
            }

        }

        /// <summary>
        /// Valid names clear the error and try to enable Next. An empty box, or one still holding
        /// the placeholder, gets the gray placeholder back with the empty error. A non-empty name
        /// that failed the pattern keeps the error from Validating.
        /// </summary>
        private void UsernameTextBox_Validated(object sender, EventArgs e)
        {
            if (this.isUsernameValid)
            {
                this.UsernameErrorLabel.Text = "";
                this.UsernameErrorPanel.Visible = false;
                this.enableNextButton();
            }
            else if (this.EmptyControl(UsernameTextBox) || this.PlaceholderControl(UsernameTextBox, resourceSet.GetString("UsernameTextBox")))
            {
                this.UsernameFirstTimeClick = true;
                this.restrictTextColorChange = true;
                this.UsernameTextBox.ForeColor = Color.FromArgb(122, 122, 122);
                this.UsernameTextBox.Text = resourceSet.GetString("UsernameTextBox");
                this.restrictTextColorChange = false;
                this.DisplayEmptyMessage(UsernameLabel, UsernameErrorLabel, UsernameErrorPanel);
                this.disableNextButton();
            }

            this.Focus();
        }

        private void GatewayUsernameTextBox_Validated(object sender, EventArgs e)
        {
            if (this.isGatewayUsernameValid)
            {
                this.GatewayUsernameErrorLabel.Text = "";
                this.GatewayUsernameErrorPanel.Visible = false;
                this.enableNextButton();
            }
            else if (this.EmptyControl(GatewayUsernameTextBox) || this.PlaceholderControl(GatewayUsernameTextBox, resourceSet.GetString("UsernameTextBox")))
            {
                this.GatewayUsernameFirstTimeClick = true;
                this.restrictGatewayTextColorChange = true;
                this.GatewayUsernameTextBox.ForeColor = Color.FromArgb(122, 122, 122);
                this.GatewayUsernameTextBox.Text = resourceSet.GetString("UsernameTextBox");
                this.restrictGatewayTextColorChange = false;
                this.DisplayEmptyMessage(GatewayUsernameLabel, GatewayUsernameErrorLabel, GatewayUsernameErrorPanel);
                this.disableNextButton();
            }

            this.Focus();
        }

        /// <summary>
        /// The same per-key strip-and-validate sequence as the URL boxes, also wired to both
        /// KeyDown and KeyPress.
        /// </summary>
        private void UsernameTextBox_KeyPress(object sender, System.EventArgs e)
        {
            if (PlaceholderControl(this.UsernameTextBox, resourceSet.GetString("UsernameTextBox")))
            {
                UsernameTextBox.Text = UsernameTextBox.Text.Replace(resourceSet.GetString("UsernameTextBox"), "");
            }

            UsernameTextBox_Validating(sender, e);
            UsernameTextBox_Validated(sender, e);

        }

        private void GatewayUsernameTextBox_KeyPress(object sender, System.EventArgs e)
        {
            if (PlaceholderControl(this.GatewayUsernameTextBox, resourceSet.GetString("UsernameTextBox")))
            {
                GatewayUsernameTextBox.Text = GatewayUsernameTextBox.Text.Replace(resourceSet.GetString("UsernameTextBox"), "");
            }

            GatewayUsernameTextBox_Validating(sender, e);
            GatewayUsernameTextBox_Validated(sender, e);
        }

        /// <summary>
        /// Wired only to KeyPress. Because TextChanged also validates, each typed key runs the MFA
        /// checks from both handlers.
        /// </summary>
        private void MFATextBox_KeyPress(object sender, System.EventArgs e)
        {
            if (PlaceholderControl(this.MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox")))
            {
                MFAAuthenticationTextBox.Text = MFAAuthenticationTextBox.Text.Replace(resourceSet.GetString("MFAAuthenticationTextBox"), "");
            }

            MFATextBox_Validating(sender, e);
            MFATextBox_Validated(sender, e);
        }

        /// <summary>
        /// Always writes and shows the empty message, which PasswordTextBox_Validated hides again
        /// when the box has text. The net effect is an error only for an empty password, and
        /// whitespace counts as a password.
        /// </summary>
        private void PasswordTextBox_Validating(object sender, EventArgs e)
        {
            this.isPasswordEmpty = this.EmptyControl(this.PasswordTextBox);
            this.DisplayEmptyMessage(this.PasswordLabel, this.PasswordErrorLabel, this.PasswordErrorPanel);
        }

        private void GatewayPasswordTextBox_Validating(object sender, EventArgs e)
        {
            this.isGatewayPasswordEmpty = this.EmptyControl(this.GatewayPasswordTextBox);
            this.DisplayEmptyMessage(GatewayPasswordLabel, GatewayPasswordErrorLabel, GatewayPasswordErrorPanel);
        }

        /// <summary>
        /// Runs only while MFA is ticked, so an unticked box keeps its last results. The whole text
        /// must be ASCII letters and digits, at least 16 of them: 16 or 40 such characters pass,
        /// while 15 characters, or any space or symbol, fail. The pattern also matches an empty
        /// string, so emptiness is tested separately.
        /// </summary>
        private void MFATextBox_Validating(object sender, EventArgs e)
        {
            if (isMFACheckBoxChecked)
            {
                Regex reg = new Regex("^([a-zA-Z0-9]{16,})*$");
                this.isMFAKeyEmpty = this.EmptyControl(this.MFAAuthenticationTextBox);
                bool emptyControl = this.EmptyControl(this.MFAAuthenticationTextBox);
                bool placeholderControl = this.PlaceholderControl(this.MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox"));

                if (!emptyControl || !placeholderControl)
                {
                    if (!reg.Match(this.MFAAuthenticationTextBox.Text).Success || string.IsNullOrEmpty(this.MFAAuthenticationTextBox.Text))
                    {
                        this.MFAAuthenticationErrorLabel.Text = resourceSet.GetString("MFAErrorLabel");
                        this.MFAAuthenticationErrorPanel.Visible = true;
                        this.isMfaGatewayKeyValid = false;
                    }
                    else
                    {
                        // As with the username, this fills the empty message on success.
                        // MFATextBox_Validated then clears it because isMfaGatewayKeyValid is
                        // true.
                        this.DisplayEmptyMessage(this.MFAAuthenticationTextBoxLabel, this.MFAAuthenticationErrorLabel, this.MFAAuthenticationErrorPanel);
                        this.isMfaGatewayKeyValid = true;
                    }
                }
                else
                {
                    this.isMfaGatewayKeyValid = false;
                }
            }
        }

        /// <summary>
        /// An empty password calls disableNextButton. Otherwise the error is cleared and
        /// enableNextButton re-checks the whole mode.
        /// </summary>
        private void PasswordTextBox_Validated(object sender, EventArgs e)
        {
            if (isPasswordEmpty)
            {
                this.disableNextButton();
            }
            else
            {
                this.PasswordErrorLabel.Text = "";
                this.PasswordErrorPanel.Visible = false;
                this.enableNextButton();
            }

            this.Focus();
        }

        /// <summary>
        /// Gateway counterpart of PasswordTextBox_Validated, using the gateway password flag and
        /// error panel.
        /// </summary>
        private void GatewayPasswordTextBox_Validated(object sender, EventArgs e)
        {
            if (this.isGatewayPasswordEmpty)
            {
                this.disableNextButton();
            }
            else
            {
                this.GatewayPasswordErrorLabel.Text = "";
                this.GatewayPasswordErrorPanel.Visible = false;
                this.enableNextButton();
            }

            this.Focus();
        }

        /// <summary>
        /// Does nothing while MFA is unticked. Otherwise it re-runs the gateway username checks
        /// first, which may already try to enable Next, and then handles the key, restoring the
        /// gray placeholder and empty error when the box is empty.
        /// </summary>
        private void MFATextBox_Validated(object sender, EventArgs e)
        {
            if (isMFACheckBoxChecked)
            {
                this.GatewayUsernameTextBox_Validating(sender, e);
                this.GatewayUsernameTextBox_Validated(sender, e);

                if (this.isMfaGatewayKeyValid)
                {
                    this.MFAAuthenticationErrorLabel.Text = "";
                    this.MFAAuthenticationErrorPanel.Visible = false;
                    this.enableNextButton();
                }
                else if (this.EmptyControl(MFAAuthenticationTextBox) || this.PlaceholderControl(MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox")))
                {
                    this.MfaGatewayKeyFirstTimeClick = true;
                    this.restrictGatewayTextColorChange = true;
                    this.MFAAuthenticationTextBox.ForeColor = Color.FromArgb(122, 122, 122);    //changing font color
                    this.MFAAuthenticationTextBox.Text = resourceSet.GetString("MFAAuthenticationTextBox");
                    this.restrictGatewayTextColorChange = false;
                    this.DisplayEmptyMessage(MFAAuthenticationTextBoxLabel, MFAAuthenticationErrorLabel, MFAAuthenticationErrorPanel);
                    this.disableNextButton();
                }

                this.Focus();
            }
        }

        /// <summary>
        /// A user edit turns the text black and clears the has-text flag, so validation must run
        /// again. The error panel hides on any change, while its label text is kept.
        /// </summary>
        private void SFTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!restrictTextColorChange)
            {
                this.SFTextBox.ForeColor = System.Drawing.Color.Black;
                this.StoreFrontURLWithUserText = false;
            }
            this.SFErrorPanel.Visible = false;
        }

        /// <summary>
        /// Besides hiding the panel, this also clears the error label, so SetConfigurationControls
        /// will not bring an old gateway URL error back after a mode switch.
        /// </summary>
        private void NGTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!restrictGatewayTextColorChange)
            {
                this.NGTextBox.ForeColor = System.Drawing.Color.Black;
                this.NetscalergatewayURLWithUserText = false;
            }
            this.NGErrorLabel.Text = "";
            this.NGErrorPanel.Visible = false;
        }

        /// <summary>
        /// True only when the label shows the SFUrlFormatError resource text; both URL Validated
        /// handlers call it with their own label.
        /// </summary>
        private bool ErrorLabelSetToFormatError(Label SFErrorLabel)
        {
            return (SFErrorLabel.Text == resourceSet.GetString("SFUrlFormatError"));
        }

        private bool isURLPrefixedWithHttpOrHttps(string textBoxText)
        {
            // checking for StoreFront/Gateway URL - HTTP or HTTPS prefix
            return (((textBoxText.ToLower(configCulture).IndexOf("https:") == 0) || (textBoxText.ToLower(configCulture).IndexOf("http:") == 0)) ? true : false);
        }

        private void SFTextBox_LostFocus(object sender, EventArgs e)
        {
            bool urlPatternMatched = false;

            if (this.StoreFrontURLWithUserText)
            {
                Regex reg = new Regex("^(?:http(s)?:\\/\\/)?[\\w.-]+(?:\\.[\\w\\.-]+)+[\\w\\-\\._~:/?#[\\]@!\\$&'\\(\\)\\*\\+,;=.]+$");
                if (reg.Match(this.SFTextBox.Text).Success)
                {
                    // A match without the scheme marks the URL invalid and turns Next off.
                    if (this.isURLPrefixedWithHttpOrHttps(this.SFTextBox.Text))
                    {
                        this.StoreFrontURLWithUserText = true;
                        this.isStorefrontURLValid = true;

                        this.enableNextButton();
                    }
                    else
                    {
                        this.StoreFrontURLWithUserText = false;
                        this.isStorefrontURLValid = false;
                        this.disableNextButton();
                    }

                    urlPatternMatched = true;
                }
                else
                {
                    this.StoreFrontURLWithUserText = false;
                    this.isStorefrontURLValid = false;
                    this.disableNextButton();
                }

                if (!this.isStorefrontURLValid)
                {
                    this.SFErrorLabel.Text = urlPatternMatched ? resourceSet.GetString("HttpOrHttpsMissingError") : resourceSet.GetString("SFUrlFormatError");
                    this.SFErrorPanel.Visible = true;
                }
            }

        }

        /// <summary>
        /// Applies the same pattern and scheme checks as SFTextBox_LostFocus with the gateway
        /// flags; a pattern failure shows NGUrlFormatError.
        /// </summary>
        private void NGTextBox_LostFocus(object sender, EventArgs e)
        {
            bool urlPatternMatched = false;

            if (this.NetscalergatewayURLWithUserText)
            {
                Regex reg = new Regex("^(?:http(s)?:\\/\\/)?[\\w.-]+(?:\\.[\\w\\.-]+)+[\\w\\-\\._~:/?#[\\]@!\\$&'\\(\\)\\*\\+,;=.]+$");
                if (reg.Match(this.NGTextBox.Text).Success)
                {
                    if (this.isURLPrefixedWithHttpOrHttps(this.NGTextBox.Text))
                    {
                        this.NetscalergatewayURLWithUserText = true;
                        this.isNetscalergatewayURLValid = true;

                        this.enableNextButton();
                    }
                    else
                    {
                        this.NetscalergatewayURLWithUserText = false;
                        this.isNetscalergatewayURLValid = false;
                        this.disableNextButton();
                    }

                    urlPatternMatched = true;
                }
                else
                {
                    this.NetscalergatewayURLWithUserText = false;
                    this.isNetscalergatewayURLValid = false;
                    this.disableNextButton();
                }

                if (!this.isNetscalergatewayURLValid)
                {
                    this.NGErrorLabel.Text = urlPatternMatched ? resourceSet.GetString("HttpOrHttpsMissingError") : resourceSet.GetString("NGUrlFormatError");
                    this.NGErrorPanel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Key errors appear here rather than while typing, because MFATextBox_TextChanged clears
        /// the label after each change. An empty or placeholder box shows the empty message; an
        /// invalid key shows MFAErrorLabel.
        /// </summary>
        private void MFATextBox_LostFocus(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.MFAAuthenticationTextBox.Text) || this.MFAAuthenticationTextBox.Text.Equals(resourceSet.GetString("MFAAuthenticationTextBox")))
            {
                DisplayEmptyMessage(this.MFAAuthenticationTextBoxLabel, this.MFAAuthenticationErrorLabel, this.MFAAuthenticationErrorPanel);
            }
            else
            {
                if (!this.isMfaGatewayKeyValid)
                {
                    this.MFAAuthenticationErrorLabel.Text = resourceSet.GetString("MFAErrorLabel");
                    this.MFAAuthenticationErrorPanel.Visible = true;
                }
            }
        }

        /// <summary>
        /// An edit marks the name as not validated and hides its error. The restore path in
        /// Validated keeps the flag by setting restrictTextColorChange.
        /// </summary>
        private void UsernameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!restrictTextColorChange)
            {
                this.UsernameTextBox.ForeColor = System.Drawing.Color.Black;
                this.isUsernameValid = false;
            }
            this.UsernameErrorLabel.Text = "";
            this.UsernameErrorPanel.Visible = false;
        }

        private void GatewayUsernameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!restrictGatewayTextColorChange)
            {
                this.GatewayUsernameTextBox.ForeColor = System.Drawing.Color.Black;
                this.isGatewayUsernameValid = false;
            }
            this.GatewayUsernameErrorLabel.Text = "";
            this.GatewayUsernameErrorPanel.Visible = false;
        }

        /// <summary>
        /// Fetches the home configuration for the chosen URL into auth. On an exception it logs and
        /// clears auth, so the caller reports the URL as unreachable.
        /// </summary>
        async Task CheckReachability()
        {
            try
            {
                // The URL is read from formData, not from the text boxes, so NextButton_Click must
                // copy the boxes into formData before calling this.
                this.auth = await Storefront.GetHomeConfiguration(StoreFrontADRadioButton.Checked ? formData.StorefrontURL : formData.NetscalerGatewayUrl);
            }
            catch (Exception ex)
            {
                LogFactory.Instance.Err($"Exception in CheckReachability. Exception: {ex.ToString()}");
                this.auth = null;
            }
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            // To move to the next page, user selects the credentials entered in the Probe Agent UI and clicks on the 'NEXT' button
            // The inputs are saved in FormData.

            if (StoreFrontADRadioButton.Checked)
            {
                // Only the active mode's fields are overwritten; the other mode's stored values
                // stay in formData. The MFA key is replaced only while MFA is ticked.
                formData.StorefrontURL = this.SFTextBox.Text;
                formData.StorefrontUsername = this.UsernameTextBox.Text;
                formData.StorefrontPassword = this.PasswordTextBox.Text;
            }
            else
            {
                formData.NetscalerGatewayUrl = this.NGTextBox.Text;
                formData.NetscalerGatewayUserName = this.GatewayUsernameTextBox.Text;
                formData.NetscalerGatewayPassword = this.GatewayPasswordTextBox.Text;

                if (this.isMFACheckBoxChecked)
                {
                    formData.MFARegistrationKey = this.MFAAuthenticationTextBox.Text;
                }
            }

            formData.SiteAggregationCheckBoxChecked = this.SiteAggregationToggleOnButton.Checked;

            // Must run before the checks below, which read formData.AuthenticationMode rather than
            // the radio buttons.
            this.SetAuthenticationMode();

            try
            {
                // User selects Next button and if it is in the process of validating the credentials, it displays the notifying user
                this.NotificationInProgressIcon.Visible = true;
                this.NotificationFailureIcon.Visible = false;
                this.NotificationString.Text = resourceSet.GetString("WaitingButton");

                // Pass the url and check if it is reachable or not.
                Task.Run(async () => { await this.CheckReachability(); }).Wait();

                // Task.Run moves the async call onto a pool thread, so Wait can block the UI
                // thread without the awaited work needing that thread to resume. The test flags a
                // profile mismatch: store mode against a server reporting a gateway, or either
                // gateway mode against one reporting none.
                if ((this.auth != null) &&
                    ((StoreFrontADRadioButton.Checked && this.auth.IsNsgPresent) || // Profile mismatch Error
                        ((formData.AuthenticationMode == 1 || formData.AuthenticationMode == 2) && !this.auth.IsNsgPresent)) // Other credentials missing error
                    )
                {
                    // Check if there is profile mismatch and show an error if the profiles doesn't match. 
                    if (formData.AuthenticationMode == 1 || formData.AuthenticationMode == 2)
                    {
                        // In gateway modes the test above can only mean that no gateway was
                        // reported, so GatewayUrlError is shown under the gateway URL.
                        NGErrorLabel.Text = resourceSet.GetString("GatewayUrlError");
                        NGErrorPanel.Visible = true;
                        this.disableNotificationBar();
                        return;
                    }

                    if (formData.AuthenticationMode == 0 && this.auth.IsNsgPresent)
                    {
                        SFErrorLabel.Text = resourceSet.GetString("StoreFrontUrlError");
                        SFErrorPanel.Visible = true;
                        this.disableNotificationBar();
                        return;
                    }
                }

                // Check whether a Valid URL is declared in URL or in Certificates. 
                if (Globals.SFCertificate != null && Globals.SFCertificateInsecure)
                {
                    // The certificate flags live in Globals, not in auth. Store mode opens the
                    // dialog with false, and the gateway modes use the parameterless constructor.
                    // The user's choice comes back through Globals.ProceedWithInvalidCertSF.
                    certificate certificateWarning = null;

                    if (formData.AuthenticationMode == 0)
                    {
                        certificateWarning = new certificate(false) { StartPosition = FormStartPosition.CenterParent };
                        certificateWarning.ShowDialog(this); //show 
                    }
                    else if (formData.AuthenticationMode == 1 || formData.AuthenticationMode == 2)
                    {
                        certificateWarning = new certificate() { StartPosition = FormStartPosition.CenterParent };
                        certificateWarning.ShowDialog(this);
                    }

                    // Proceed if yes is selected
                    if (!Globals.ProceedWithInvalidCertSF)
                    {
                        // Declining resets the progress display and clears both certificate
                        // globals, so the next click starts the certificate handling afresh.
                        this.NotificationString.Text = string.Empty;
                        this.NotificationInProgressIcon.Visible = false;
                        this.NotificationFailureIcon.Visible = false;
                        Globals.SFCertificate = null;
                        Globals.SFCertificateInsecure = false;
                        return;
                    }
                    // The certificate was refused until the user accepted it, so the check runs again.
                    Task.Run(async () => { await this.CheckReachability(); }).Wait();
                }

                if (Globals.SFCertificateInvalid) // BAD certificate with Self Signed.
                {
                    // This check runs after the insecure-certificate prompt, so a certificate that
                    // is both insecure and flagged invalid stops here even after the user accepted
                    // it.
                    this.NotificationInProgressIcon.Visible = false;
                    this.NotificationFailureIcon.Visible = true;
                    this.NotificationString.Text = resourceSet.GetString("SslInvalid");
                    return;
                }

                if (this.auth != null)        // Not NULL - Valid URL - AND AD Unchecked
                {
                    if (StoreFrontADRadioButton.Checked)
                    {
                        string[] username = formData.StorefrontUsername.Split(new char[] { '\\', '@' }, System.StringSplitOptions.RemoveEmptyEntries);

                        if (formData.StorefrontUsername.Contains("\\"))
                        {
                            auth = Storefront.Logon(formData.StorefrontURL, auth, username[0], username[1], formData.StorefrontPassword, null); //Logs into storefront, returns authcredentials
                        }
                        else
                        {
                            auth = Storefront.Logon(formData.StorefrontURL, auth, username[1], username[0], formData.StorefrontPassword, null); //Logs into storefront, returns authcredentials
                        }
                    }
                    else
                    {
                        string[] username = formData.NetscalerGatewayUserName.Split(new char[] { '\\', '@' }, System.StringSplitOptions.RemoveEmptyEntries);

                        // Without MFA the stored key is cleared, so Logon and the piped settings
                        // both get null instead of a key left over from an earlier MFA attempt.
                        if (!isMFACheckBoxChecked)
                        {
                            formData.MFARegistrationKey = null;
                        }

                        if (formData.NetscalerGatewayUserName.Contains("\\"))
                        {
                            auth = Storefront.Logon(formData.NetscalerGatewayUrl, auth, username[0], username[1], formData.NetscalerGatewayPassword, formData.MFARegistrationKey);
                        }
                        else
                        {
                            auth = Storefront.Logon(formData.NetscalerGatewayUrl, auth, username[1], username[0], formData.NetscalerGatewayPassword, formData.MFARegistrationKey);
                        }

                    }
                }
                else
                {
                    // In scenarios wherein the SF/NS Url is unreachable - You will see Exception thrown and this code will be executed
                    this.NotificationInProgressIcon.Visible = false;
                    this.NotificationFailureIcon.Visible = true;
                    this.NotificationString.Text = (StoreFrontADRadioButton.Checked) ? resourceSet.GetString("StorefrontUnreachable", configCulture) : resourceSet.GetString("NetscalerGatewayUnreachable", configCulture);
                    return;
                }

                if (auth == null)
                {
                    // In scenarios wherein the SF/NS Credentials are wrong - You will see WebException and the auth will be null
                    this.NotificationInProgressIcon.Visible = false;
                    this.NotificationFailureIcon.Visible = true;
                    this.NotificationString.Text = (StoreFrontADRadioButton.Checked) ? resourceSet.GetString("StorefrontAuthFailure", configCulture) : resourceSet.GetString("NetscalergatewayAuthFailure", configCulture);
                    return;
                }

                // stored stays false on any failure inside the block, so every pipe problem ends
                // in the ConfigNotStored message below.
                bool stored = false;
                try
                {
                    ConfigData data = null;

                    if (StoreFrontADRadioButton.Checked)
                    {
                        // Only the active mode's URL and credentials are sent. The MFA key is set
                        // only for the gateway modes, and it is null when MFA is off.
                        data = new ConfigData { Password = formData.StorefrontPassword, Url = formData.StorefrontURL, UserName = formData.StorefrontUsername };
                    }
                    else
                    {
                        data = new ConfigData { Password = formData.NetscalerGatewayPassword, Url = formData.NetscalerGatewayUrl, UserName = formData.NetscalerGatewayUserName, MFARegistrationKey = formData.MFARegistrationKey };
                    }

                    // A null toggle state is sent as 0, the same as false.
                    data.StorefrontSiteAggregation = (formData.SiteAggregationCheckBoxChecked == true) ? 1 : 0;
                    data.AuthenticationMode = formData.AuthenticationMode;

                    using NamedPipeClientStream client = new NamedPipeClientStream(".", Communication.PipeName, PipeDirection.InOut, PipeOptions.None);
                    // Waits up to 30000 ms for the server end of the pipe on the local machine; a
                    // timeout throws and is logged by the catch.
                    client.Connect(30000);

                    StreamReader sr = new StreamReader(client);
                    StreamWriter sw = new StreamWriter(client);
                    // The request is one line: the character 1 followed by the serialized
                    // settings. The reply is read back as one line over the same duplex pipe, and
                    // Flush is needed because the writer buffers.
                    sw.WriteLine("1" + SerializeHelper.Instance.GetConfigDataSFRequest(data));
                    sw.Flush();
                    // The reply must be "True" or "False", and any other reply throws into the
                    // catch.
                    stored = bool.Parse(sr.ReadLine());
                    sw.Close();
                    sr.Close();
                    client.Dispose();
                }
                catch (Exception ex)
                {
                    // Pipe failures are logged as errors, and the page stays open below.
                    LogFactory.Instance.Err(ex.Message);
                    LogFactory.Instance.Err(ex.StackTrace);
                }           

                if (!stored)
                {
                    this.NotificationInProgressIcon.Visible = false;
                    this.NotificationFailureIcon.Visible = true;
                    this.NotificationString.Text = resourceSet.GetString("ConfigNotStored");
                    return;
                }

                // The next page receives this window's position, state and size along with the
                // same formData, and this page is hidden rather than closed.
                var probeResult = new ProbeResultDisplay(Location, WindowState, Size, formData); //Show the form back
                Hide();
                probeResult.Show();
            }
            catch (Exception ex)
            {
                // Any other exception is only logged; the notification bar keeps whatever it
                // showed last.
                LogFactory.Instance.Err($"Exception in SF config page. Exception: {ex.ToString()}");
            }
        }

        /// <summary>
        /// A ticked MFA box counts only with the gateway button selected. In store mode the result
        /// is 0 whatever the MFA state.
        /// </summary>
        private void SetAuthenticationMode()
        {
            // 0=SF, 1 = NG, 2 = NG with MFA
            if (this.isMFACheckBoxChecked && this.NetscalerGatewayRadioButton.Checked)
            {
                formData.AuthenticationMode = 2;
            }
            else
            {
                formData.AuthenticationMode = (StoreFrontADRadioButton.Checked) ? 0 : 1;
            }
        }

        /// <summary>
        /// The tooltip text is assigned only here, so hovering over the help icon shows nothing
        /// until it has been clicked once.
        /// </summary>
        private void MFAAuthenticationTooltipOnClick(object sender, EventArgs e)
        {
            this.MFAAuthenticationtoolTip.SetToolTip(this.MFAAuthenticationPictureBox, resourceSet.GetString("MFAWarning", configCulture));
        }

        /// <summary>
        /// Clears the text and hides only the in-progress icon; the failure icon is left as it is.
        /// </summary>
        private void disableNotificationBar()
        {
            this.NotificationString.Text = "";
            this.NotificationInProgressIcon.Visible = false;
        }

        private void SetStorefrontSiteAggregation(bool isChecked) {
            this.isSiteAggregationCheckBoxChecked = isChecked;
        }

        /// <summary>
        /// Both toggle buttons call this. It forces Off to be the opposite of On and records the
        /// choice, while NextButton_Click reads SiteAggregationToggleOnButton directly.
        /// </summary>
        private void CheckBoxClicked(object sender, EventArgs e)
        {
            if (this.SiteAggregationToggleOnButton.Checked)
            {
                this.SiteAggregationToggleOffButton.Checked = false;
                this.SetStorefrontSiteAggregation(true);
            }
            else
            {
                this.SiteAggregationToggleOffButton.Checked = true;
                this.SetStorefrontSiteAggregation(false);
            }
        }

        /// <summary>
        /// The flag is flipped first, so SetMFAControls shows or hides the key fields for the new
        /// state. Ticking with no valid key turns Next off and restores the gray placeholder for an
        /// empty box before focusing it. Unticking lets enableNextButton re-check the rest, since
        /// MFAEnableNextButton then returns true.
        /// </summary>
        private void MFACheckBoxClicked(object sender, EventArgs e)
        {
            this.isMFACheckBoxChecked = !this.isMFACheckBoxChecked;
            this.SetMFAControls();
            this.MFAAuthenticationErrorLabel.Text = string.Empty;
            this.MFAAuthenticationErrorPanel.Visible = false;

            if (this.isMFACheckBoxChecked)
            {
                if (this.PlaceholderControl(this.MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox")) || string.IsNullOrEmpty(this.MFAAuthenticationTextBox.Text) || !this.isMfaGatewayKeyValid)
                {
                    this.disableNextButton();

                    if (string.IsNullOrEmpty(this.MFAAuthenticationTextBox.Text))
                    {
                        this.MFAAuthenticationTextBox.Text = resourceSet.GetString("MFAAuthenticationTextBox");
                        this.MFAAuthenticationTextBox.ForeColor = System.Drawing.Color.Gray;
                    }
                }

                this.MFAAuthenticationTextBox.Focus();
            }
            else
            {
                this.enableNextButton();
            }
        }

        /// <summary>
        /// Up and Down move through the tab order like Shift+Tab and Tab, counting only tab stops,
        /// entering nested containers and wrapping around at the ends.
        /// </summary>
        private void Control_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                this.SelectNextControl((Control)sender, false, true, true, true);
            }
            else if (e.KeyCode == Keys.Down)
            {
                this.SelectNextControl((Control)sender, true, true, true, true);
            }

        }

        private void SFTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Control_KeyUp(sender, e);
        }

        private void NGTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Control_KeyUp(sender, e);
        }

        private void UsernameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Control_KeyUp(sender, e);
        }

        private void GatewayUsernameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Control_KeyUp(sender, e);
        }

        private void MFATextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Control_KeyUp(sender, e);
        }

        private void PasswordTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Control_KeyUp(sender, e);
        }

        private void GatewayPasswordTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            this.Control_KeyUp(sender, e);
        }

        private void MinButton_Click_1(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
            // Earlier pages are hidden rather than closed, so the application is exited, which
            // closes them all.
            Application.Exit();
        }

        private void MaxButton_Click(object sender, EventArgs e)
        {
            Maximize();
        }

        /// <summary>
        /// Resets the flag and error, then runs the Validating/Validated pair on every change, so
        /// the password state is current after each character without the user leaving the box.
        /// </summary>
        private void PasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            this.isPasswordEmpty = true;
            this.PasswordErrorLabel.Text = "";
            this.PasswordErrorPanel.Visible = false;

            PasswordTextBox_Validating(sender, e);
            PasswordTextBox_Validated(sender, e);
        }

        private void GatewayPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            this.isGatewayPasswordEmpty = true;
            this.GatewayPasswordErrorLabel.Text = "";
            this.GatewayPasswordErrorPanel.Visible = false;

            GatewayPasswordTextBox_Validating(sender, e);
            GatewayPasswordTextBox_Validated(sender, e);
        }

        /// <summary>
        /// Validates on every change, then turns Next off for an empty text or for a key not marked
        /// valid.
        /// </summary>
        private void MFATextBox_TextChanged(object sender, EventArgs e)
        {
            MFATextBox_Validating(sender, e);
            MFATextBox_Validated(sender, e);

            if (string.IsNullOrEmpty(this.MFAAuthenticationTextBox.Text) || this.isMfaGatewayKeyValid == false)
            {
                this.NextButton.Enabled = false;
            }

            // The placeholder stays gray and unselected, and any other text is black. The error is
            // cleared last, so it shows only when MFATextBox_LostFocus runs.
            if (this.MFAAuthenticationTextBox.Text.Equals(resourceSet.GetString("MFAAuthenticationTextBox")))
            {
                this.DisableSelection(this.MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox"));
                this.MFAAuthenticationTextBox.ForeColor = System.Drawing.Color.Gray;
            }
            else
            {
                this.MFAAuthenticationTextBox.ForeColor = System.Drawing.Color.Black;
            }

            this.MFAAuthenticationErrorLabel.Text = "";
            this.MFAAuthenticationErrorPanel.Visible = false;
        }

        /// <summary>
        /// Runs the same pair as TextChanged, so each typed character validates the password from
        /// both handlers.
        /// </summary>
        private void PasswordTextBox_KeyPress(object sender, EventArgs e)
        {
            PasswordTextBox_Validating(sender, e);
            PasswordTextBox_Validated(sender, e);
        }

        private void GatewayPasswordTextBox_KeyPress(object sender, EventArgs e)
        {
            GatewayPasswordTextBox_Validating(sender, e);
            GatewayPasswordTextBox_Validated(sender, e);
        }

        private void UsernameTextBox_OnEnter(object sender, EventArgs e)
        {
            this.DisableSelection(UsernameTextBox, resourceSet.GetString("UsernameTextBox"));
        }

        private void GatewayUsernameTextBox_OnEnter(object sender, EventArgs e)
        {
            this.DisableSelection(GatewayUsernameTextBox, resourceSet.GetString("UsernameTextBox"));
        }

        private void MFATextBox_OnEnter(object sender, EventArgs e)
        {
            this.DisableSelection(MFAAuthenticationTextBox, resourceSet.GetString("MFAAuthenticationTextBox"));
        }

        /// <summary>
        /// Acts only on the placeholder, collapsing any selection and putting the caret at the
        /// start so the hint is not shown highlighted. Real input keeps its selection.
        /// </summary>
        private void DisableSelection(TextBox textBox, string matchText)
        {
            if (textBox.Text == matchText)
            {
                textBox.SelectionLength = 0;
                textBox.DeselectAll();
                textBox.Select(0, 0);
            }
        }

        /// <summary>
        /// A click on an empty part of the window runs the Validating/Validated pair for the
        /// focused text box and then clears ActiveControl, so a click outside behaves like leaving
        /// the field.
        /// </summary>
        private void RemoveFocus(object sender, System.EventArgs e)
        {
            if (this.ActiveControl == this.PasswordTextBox)
            {
                this.PasswordTextBox_Validating(sender, e);
                this.PasswordTextBox_Validated(sender, e);
            }
            else if (this.ActiveControl == this.GatewayPasswordTextBox)
            {
                this.GatewayPasswordTextBox_Validating(sender, e);
                this.GatewayPasswordTextBox_Validated(sender, e);
            }
            else if (this.ActiveControl == this.UsernameTextBox)
            {
                this.UsernameTextBox_Validating(sender, e);
                this.UsernameTextBox_Validated(sender, e);
            }
            else if (this.ActiveControl == this.GatewayUsernameTextBox)
            {
                this.GatewayUsernameTextBox_Validating(sender, e);
                this.GatewayUsernameTextBox_Validated(sender, e);
            }
            else if (this.ActiveControl == this.SFTextBox)
            {
                this.SFTextBox_Validating(sender, e);
                this.SFTextBox_Validated(sender, e);
            }
            else if (this.ActiveControl == this.NGTextBox)
            {
                this.NGTextBox_Validating(sender, e);
                this.NGTextBox_Validated(sender, e);
            }
            else if (this.ActiveControl == this.MFAAuthenticationTextBox)
            {
                this.MFATextBox_Validating(sender, e);
                this.MFATextBox_Validated(sender, e);
            }

            this.ActiveControl = null;
        }

        /// <summary>
        /// These wrappers forward panel clicks to RemoveFocus.
        /// </summary>
        private void LeftPanelRemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void TopBorderPanelRemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void BottomPanelRemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void RightPanelRemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void RightBottomPanel_1RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void RightBottomPanel_2RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void LeftBottomPanel_1RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void RightTopPanel_2RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void RightTopPanel_1RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void LeftTopPanel_1RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void LeftTopPanel_2RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void LeftBottomPanel_2RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void panel1RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void TopPanelRemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void panel2RemoveFocus(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        private void RemoveFocusWindow(object sender, System.EventArgs e)
        {
            this.RemoveFocus(sender, e);
        }

        /// <summary>
        /// components owns the two tooltips created with it. The controls themselves are disposed
        /// by the base Form through its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the resource manager and culture first, because nearly every control's text is
        /// read from them, then builds the controls with layout suspended. Each text box with a
        /// placeholder gets it from the same resource key its handlers compare against. The form
        /// has no border, so the title panel and its buttons handle moving, minimizing, maximizing
        /// and closing, and AcceptButton lets Enter click Next.
        /// </summary>
        public void InitializeComponent()
        {
            this.resourceSet = new ResourceManager("ProbeEndpointUI.Properties.ProbeEndpointUIStrings", typeof(ProbeEndpointUI.ProbeEndpointUIStrings).Assembly);
            this.configCulture = Thread.CurrentThread.CurrentUICulture;
            this.components = new Container();
            this.SiteAggregationTogglePanel = new Panel();
            this.SiteAggregationToggleOnButton = new RadioButton();
            this.SiteAggregationToggleOffButton = new RadioButton();
            this.MFAAuthenticationCheckBoxPanel = new Panel();
            this.MFAAuthenticationLabel = new Label();
            this.MFAAuthenticationCheckBoxImage = new Label();
            this.MFAAuthenticationPictureBox = new PictureBox();
            this.toolTip1 = new ToolTip(this.components);
            this.MFAAuthenticationtoolTip = new ToolTip(this.components);
            this.panel1 = new Panel();
            this.ViewSummaryFadedIcon = new CustomButton();
            this.ProbeResultFadedIcon = new CustomButton();
            this.SFIcon = new CustomButton();
            this.ViewSummaryNavLabel = new Label();
            this.ProbeResultDisplayNavLabelk = new Label();
            this.StorefrontCredentialsNavLabel = new Label();
            this.DividingLineLabel = new Label();
            this.SfCredsBanner = new Label();
            this.SfUrlLabel = new Label();
            this.SFTextBox = new TextBox();
            this.UsernameTextBox = new TextBox();
            this.UsernameLabel = new Label();
            this.PasswordTextBox = new TextBox();
            this.PasswordLabel = new Label();
            this.TopPanel = new Panel();
            this.MaxButton = new CustomButton();
            this.CloseButton = new CustomButton();
            this.MinButton = new CustomButton();
            this.ProbeAgentLabel = new Label();
            this.panel2 = new Panel();
            this.NextButton = new CustomRoundedButton(Color.White, Color.FromArgb(5, 117, 138), 40);
            this.PasswordErrorPanel = new Panel();
            this.PasswordErrorImage = new Label();
            this.PasswordErrorLabel = new Label();
            this.SFErrorPanel = new Panel();
            this.SFErrorLabel = new Label();
            this.SFErrorImage = new Label();
            this.UsernameErrorPanel = new Panel();
            this.UsernameErrorImage = new Label();
            this.UsernameErrorLabel = new Label();
            this.NotificationString = new Label();
            this.NGWarningStringPanel = new Panel();
            this.NGWarningStringImage = new Label();
            this.NGWarningStringText = new Label();
            this.WarningStringPanel = new Panel();
            this.WarningStringImage = new Label();
            this.WarningStringText = new Label();
            this.NotificationSuccessIcon = new Label();
            this.NotificationFailureIcon = new Label();
            this.NotificationInProgressIcon = new Label();
            this.StoreFrontADRadioButton = new RadioButton();
            this.NetscalerGatewayRadioButton = new RadioButton();
            this.NGUrlLabel = new Label();
            this.NGTextBox = new TextBox();
            this.NGErrorPanel = new Panel();
            this.NGErrorImage = new Label();
            this.NGErrorLabel = new Label();
            this.AuthenticationModesLabel = new Label();
            this.GatewayUsernameLabel = new Label();
            this.GatewayUsernameErrorPanel = new Panel();
            this.GatewayUsernameErrorImage = new Label();
            this.GatewayUsernameErrorLabel = new Label();
            this.GatewayUsernameTextBox = new TextBox();
            this.GatewayPasswordLabel = new Label();
            this.GatewayPasswordTextBox = new TextBox();
            this.GatewayPasswordErrorPanel = new Panel();
            this.GatewayPasswordErrorImage = new Label();
            this.GatewayPasswordErrorLabel = new Label();
            this.MFAAuthenticationTextBoxLabel = new Label();
            this.MFAAuthenticationTextBox = new TextBox();
            this.MFAAuthenticationErrorPanel = new Panel();
            this.MFAAuthenticationErrorImage = new Label();
            this.MFAAuthenticationErrorLabel = new Label();
            this.panel1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.panel1.BackColor = Color.FromArgb(255, 255, 255);
            this.panel1.Controls.Add(this.ViewSummaryFadedIcon);
            this.panel1.Controls.Add(this.ProbeResultFadedIcon);
            this.panel1.Controls.Add(this.SFIcon);
            this.panel1.Controls.Add(this.ViewSummaryNavLabel);
            this.panel1.Controls.Add(this.ProbeResultDisplayNavLabelk);
            this.panel1.Controls.Add(this.StorefrontCredentialsNavLabel);
            this.panel1.Controls.Add(this.DividingLineLabel);
            this.panel1.Location = new Point(0, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(258, 552);
            this.panel1.TabStop = false;
            this.panel1.Click += new EventHandler(this.panel1RemoveFocus);
            // 
            // SiteAggregationTogglePanel
            // 
            this.SiteAggregationTogglePanel.AutoSize = true;
            this.SiteAggregationTogglePanel.Location = new Point(682, 58);
            this.SiteAggregationTogglePanel.Size = new Size(110, 36);
            this.SiteAggregationTogglePanel.Name = "SiteAggregationTogglePanel";
            this.SiteAggregationTogglePanel.Controls.Add(this.SiteAggregationToggleOnButton);
            this.SiteAggregationTogglePanel.Controls.Add(this.SiteAggregationToggleOffButton);
            // 
            // SiteAggregationToggleOnButton
            // 
            this.SiteAggregationToggleOnButton.AutoSize = true;
            this.SiteAggregationToggleOnButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.SiteAggregationToggleOnButton.ForeColor = Color.FromArgb(23, 23, 23);
            this.SiteAggregationToggleOnButton.Location = new Point(0, 0);
            this.SiteAggregationToggleOnButton.Size = new Size(40, 36);
            this.SiteAggregationToggleOnButton.Text = resourceSet.GetString("SiteAggregationToggleOnText", configCulture);
            this.SiteAggregationToggleOnButton.Name = "SiteAggregationToggleOnButton";
            this.SiteAggregationToggleOnButton.Click += new EventHandler(this.CheckBoxClicked);
            // 
            // SiteAggregationToggleOffButton
            // 
            this.SiteAggregationToggleOffButton.AutoSize = true;
            this.SiteAggregationToggleOffButton.Checked = true;
            this.SiteAggregationToggleOffButton.Location = new Point(50, 0);
            this.SiteAggregationToggleOffButton.Size = new Size(60, 36);
            this.SiteAggregationToggleOffButton.Text = resourceSet.GetString("SiteAggregationToggleOffText", configCulture);
            this.SiteAggregationToggleOffButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.SiteAggregationToggleOffButton.ForeColor = Color.FromArgb(23, 23, 23);
            this.SiteAggregationToggleOffButton.Name = "SiteAggregationToggleOffButton";
            this.SiteAggregationToggleOffButton.Click += new EventHandler(this.CheckBoxClicked);
            // 
            // DividingLineLabel
            // 
            this.DividingLineLabel.BackColor = Color.FromArgb(243, 243, 243);
            this.DividingLineLabel.AutoSize = false;
            this.DividingLineLabel.Location = new Point(256, 0);
            this.DividingLineLabel.Name = "ViewSummaryNavLabel";
            this.DividingLineLabel.Size = new Size(2, 1548);
            // 
            // ViewSummaryFadedIcon
            // 
            this.ViewSummaryFadedIcon.BackgroundImage = ProbeEndpointUI.Properties.Resources.Summary__unselected;
            this.ViewSummaryFadedIcon.BackgroundImageLayout = ImageLayout.None;
            this.ViewSummaryFadedIcon.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.ViewSummaryFadedIcon.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.ViewSummaryFadedIcon.FlatStyle = FlatStyle.Flat;
            this.ViewSummaryFadedIcon.Location = new Point(16, 114);
            this.ViewSummaryFadedIcon.Name = "ViewSummaryFadedIcon";
            this.ViewSummaryFadedIcon.Size = new Size(25, 25);
            this.ViewSummaryFadedIcon.UseVisualStyleBackColor = true;
            this.ViewSummaryFadedIcon.FlatAppearance.BorderColor = Color.FromArgb(244, 244, 244);
            this.ViewSummaryFadedIcon.FlatAppearance.BorderSize = 0;
            this.ViewSummaryFadedIcon.TabStop = false;
            // 
            // ProbeResultFadedIcon
            // 
            this.ProbeResultFadedIcon.BackgroundImage = ProbeEndpointUI.Properties.Resources.Proberesult_Display_unselected;
            this.ProbeResultFadedIcon.BackgroundImageLayout = ImageLayout.None;
            this.ProbeResultFadedIcon.FlatAppearance.BorderSize = 0;
            this.ProbeResultFadedIcon.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.ProbeResultFadedIcon.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.ProbeResultFadedIcon.FlatStyle = FlatStyle.Flat;
            this.ProbeResultFadedIcon.Location = new Point(16, 70);
            this.ProbeResultFadedIcon.Name = "ProbeResultFadedIcon";
            this.ProbeResultFadedIcon.Size = new Size(25, 25);
            this.ProbeResultFadedIcon.UseVisualStyleBackColor = true;
            this.ProbeResultFadedIcon.TabStop = false;
            // 
            // SFIcon
            // 
            this.SFIcon.BackgroundImage = ProbeEndpointUI.Properties.Resources.Storefront_Credentials;
            this.SFIcon.BackgroundImageLayout = ImageLayout.None;
            this.SFIcon.FlatAppearance.BorderColor = Color.FromArgb(244, 244, 244);
            this.SFIcon.FlatAppearance.BorderSize = 0;
            this.SFIcon.FlatAppearance.MouseDownBackColor = Color.FromArgb(244, 244, 244);
            this.SFIcon.FlatAppearance.MouseOverBackColor = Color.FromArgb(244, 244, 244);
            this.SFIcon.FlatStyle = FlatStyle.Flat;
            this.SFIcon.Location = new Point(16, 26);
            this.SFIcon.Name = "SFIcon";
            this.SFIcon.Size = new Size(25, 25);
            this.SFIcon.UseVisualStyleBackColor = true;
            this.SFIcon.TabStop = false;
            // 
            // ViewSummaryNavLabel
            // 
            this.ViewSummaryNavLabel.AutoSize = false;
            this.ViewSummaryNavLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ViewSummaryNavLabel.ForeColor = Color.FromArgb(0, 0, 0);
            this.ViewSummaryNavLabel.Location = new Point(52, 117);
            this.ViewSummaryNavLabel.Name = "ViewSummaryNavLabel";
            this.ViewSummaryNavLabel.Size = new Size(180, 40);
            this.ViewSummaryNavLabel.Text = resourceSet.GetString("ViewSummaryNavLabel", configCulture);
            this.ViewSummaryNavLabel.TabStop = false;
            // 
            // ProbeResultDisplayNavLabelk
            // 
            this.ProbeResultDisplayNavLabelk.AutoSize = false;
            this.ProbeResultDisplayNavLabelk.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.ProbeResultDisplayNavLabelk.ForeColor = Color.FromArgb(0, 0, 0);
            this.ProbeResultDisplayNavLabelk.Location = new Point(52, 64);
            this.ProbeResultDisplayNavLabelk.Name = "ProbeResultDisplayNavLabelk";
            this.ProbeResultDisplayNavLabelk.Size = new Size(170, 40);
            this.ProbeResultDisplayNavLabelk.Text = resourceSet.GetString("ProbeResultDisplayNavLabelk", configCulture);
            // 
            // StorefrontCredentialsNavLabel
            // 
            this.StorefrontCredentialsNavLabel.AutoSize = false;
            this.StorefrontCredentialsNavLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.StorefrontCredentialsNavLabel.ForeColor = Color.FromArgb(0, 1, 0);
            this.StorefrontCredentialsNavLabel.Location = new Point(52, 20);
            this.StorefrontCredentialsNavLabel.Name = "StorefrontCredentialsNavLabel";
            this.StorefrontCredentialsNavLabel.Size = new Size(180, 40);
            this.StorefrontCredentialsNavLabel.Text = resourceSet.GetString("StorefrontCredentialsNavLabel", configCulture);
            // 
            // SfCredsBanner
            // 
            this.SfCredsBanner.AutoSize = true;
            this.SfCredsBanner.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.SfCredsBanner.ForeColor = Color.FromArgb(23, 23, 23);
            this.SfCredsBanner.Location = new Point(292, 60);
            this.SfCredsBanner.Name = "SfCredsBanner";
            this.SfCredsBanner.Size = new Size(273, 19);
            this.SfCredsBanner.Text = resourceSet.GetString("SfCredsBanner", configCulture);
            // 
            // AuthenticationModesLabel
            // 
            this.AuthenticationModesLabel.AutoSize = true;
            this.AuthenticationModesLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.AuthenticationModesLabel.ForeColor = Color.Black;
            this.AuthenticationModesLabel.Location = new Point(292, 92);
            this.AuthenticationModesLabel.Name = "AuthenticationModesLabel";
            this.AuthenticationModesLabel.Size = new Size(273, 19);
            this.AuthenticationModesLabel.Text = resourceSet.GetString("AuthenticationModes", configCulture);
            // 
            // SfUrlLabel
            // 
            this.SfUrlLabel.AutoSize = true;
            this.SfUrlLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.SfUrlLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.SfUrlLabel.Location = new Point(292, 177);
            this.SfUrlLabel.Name = "SfUrlLabel";
            this.SfUrlLabel.Size = new Size(122, 23);
            this.SfUrlLabel.Text = resourceSet.GetString("SfUrlLabel", configCulture);
            // 
            // SFTextBox
            // 
            this.SFTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.SFTextBox.ForeColor = Color.FromArgb(118, 118, 118);
            this.SFTextBox.Location = new Point(294, 200);
            this.SFTextBox.Name = "SFTextBox";
            this.SFTextBox.Size = new Size(332, 27);
            this.SFTextBox.TabIndex = 2;
            this.SFTextBox.Text = resourceSet.GetString("SFTextBox", configCulture);
            this.SFTextBox.TextChanged += new EventHandler(this.SFTextBox_TextChanged);
            this.SFTextBox.KeyUp += new KeyEventHandler(this.SFTextBox_KeyUp);
            this.SFTextBox.Validating += new CancelEventHandler(this.SFTextBox_Validating);
            this.SFTextBox.Validated += new EventHandler(this.SFTextBox_Validated);
            this.SFTextBox.Click += new EventHandler(this.SFTextBox_OnClick);
            this.SFTextBox.Enter += new EventHandler(this.SFTextBox_OnEnter);
            this.SFTextBox.KeyPress += new KeyPressEventHandler(this.SFTextBox_KeyPress);
            this.SFTextBox.KeyDown += new KeyEventHandler(this.SFTextBox_KeyPress);
            this.SFTextBox.LostFocus += new EventHandler(this.SFTextBox_LostFocus);
            // 
            // SFErrorPanel
            // 
            this.SFErrorPanel.AutoSize = true;
            this.SFErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            this.SFErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.SFErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.SFErrorPanel.Location = new Point(294, 227);
            this.SFErrorPanel.Name = "SFErrorPanel";
            this.SFErrorPanel.Size = new Size(332, 29);
            this.SFErrorPanel.Controls.Add(this.SFErrorImage);
            this.SFErrorPanel.Controls.Add(this.SFErrorLabel);
            this.SFErrorPanel.Visible = false;
            // 
            // SFErrorImage
            // 
            this.SFErrorImage.AutoSize = false;
            this.SFErrorImage.BackColor = Color.Transparent;
            this.SFErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.SFErrorImage.Location = new Point(8, 5);
            this.SFErrorImage.Size = new Size(17, 17);
            this.SFErrorImage.Image = ProbeEndpointUI.Properties.Resources.alertErrorMsg;
            // 
            // SFErrorLabel
            // 
            this.SFErrorLabel.AutoSize = true;
            this.SFErrorLabel.BackColor = Color.Transparent;
            this.SFErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.SFErrorLabel.Location = new Point(33, 4);
            this.SFErrorLabel.Size = new Size(267, 17);
            this.SFErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // UsernameTextBox
            // 
            this.UsernameTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.UsernameTextBox.ForeColor = Color.FromArgb(118, 118, 118);
            this.UsernameTextBox.Location = new Point(294, 280);
            this.UsernameTextBox.Name = "UsernameTextBox";
            this.UsernameTextBox.Size = new Size(332, 27);
            this.UsernameTextBox.TabIndex = 3;
            this.UsernameTextBox.Text = resourceSet.GetString("UsernameTextBox", configCulture);
            this.UsernameTextBox.TextChanged += new EventHandler(this.UsernameTextBox_TextChanged);
            this.UsernameTextBox.KeyUp += new KeyEventHandler(this.UsernameTextBox_KeyUp);
            this.UsernameTextBox.Validating += new CancelEventHandler(this.UsernameTextBox_Validating);
            this.UsernameTextBox.Validated += new EventHandler(this.UsernameTextBox_Validated);
            this.UsernameTextBox.Click += new EventHandler(this.UsernameTextBox_OnClick);
            this.UsernameTextBox.Enter += new EventHandler(this.UsernameTextBox_OnEnter);
            this.UsernameTextBox.KeyPress += new KeyPressEventHandler(this.UsernameTextBox_KeyPress);
            this.UsernameTextBox.KeyDown += new KeyEventHandler(this.UsernameTextBox_KeyPress);
            // 
            // UsernameErrorPanel
            // 
            this.UsernameErrorPanel.AutoSize = true;
            this.UsernameErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            this.UsernameErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.UsernameErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.UsernameErrorPanel.Location = new Point(294, 307);
            this.UsernameErrorPanel.Name = "UsernameErrorPanel";
            this.UsernameErrorPanel.Size = new Size(332, 29);
            this.UsernameErrorPanel.Controls.Add(this.UsernameErrorImage);
            this.UsernameErrorPanel.Controls.Add(this.UsernameErrorLabel);
            this.UsernameErrorPanel.Visible = false;
            // 
            // UsernameErrorImage
            // 
            this.UsernameErrorImage.AutoSize = false;
            this.UsernameErrorImage.BackColor = Color.Transparent;
            this.UsernameErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.UsernameErrorImage.Location = new Point(8, 5);
            this.UsernameErrorImage.Size = new Size(17, 17);
            this.UsernameErrorImage.Image = ProbeEndpointUI.Properties.Resources.alertErrorMsg;
            // 
            // UsernameErrorLabel
            // 
            this.UsernameErrorLabel.AutoSize = true;
            this.UsernameErrorLabel.BackColor = Color.Transparent;
            this.UsernameErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.UsernameErrorLabel.Location = new Point(33, 4);
            this.UsernameErrorLabel.Size = new Size(267, 17);
            this.UsernameErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // UsernameLabel
            // 
            this.UsernameLabel.AutoSize = true;
            this.UsernameLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.UsernameLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.UsernameLabel.Location = new Point(292, 257);
            this.UsernameLabel.Name = "UsernameLabel";
            this.UsernameLabel.Size = new Size(92, 23);
            this.UsernameLabel.Text = resourceSet.GetString("UsernameLabel", configCulture);
            // 
            // WarningStringPanel
            // 
            this.WarningStringPanel.AutoSize = false;
            this.WarningStringPanel.BackColor = Color.FromArgb(225, 244, 255);
            this.WarningStringPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.WarningStringPanel.Location = new Point(640, 280);
            this.WarningStringPanel.Size = new Size(300, 76);
            this.WarningStringPanel.Controls.Add(this.WarningStringImage);
            this.WarningStringPanel.Controls.Add(this.WarningStringText);
            // 
            // WarningStringImage
            // 
            this.WarningStringImage.AutoSize = false;
            this.WarningStringImage.BackColor = Color.Transparent;
            this.WarningStringImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.WarningStringImage.Location = new Point(12, 8);
            this.WarningStringImage.Size = new Size(26, 26);
            this.WarningStringImage.Image = ProbeEndpointUI.Properties.Resources.CredentialsNotif;
            // 
            // WarningStringText
            // 
            this.WarningStringText.AutoSize = false;
            this.WarningStringText.BackColor = Color.Transparent;
            this.WarningStringText.ForeColor = Color.FromArgb(23, 23, 23);
            this.WarningStringText.Location = new Point(50, 8);
            this.WarningStringText.Size = new Size(238, 60);
            this.WarningStringText.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.WarningStringText.Text = resourceSet.GetString("StorefrontWarning", configCulture);
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.PasswordTextBox.ForeColor = Color.Black;
            this.PasswordTextBox.Location = new Point(294, 360);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Size = new Size(332, 27);
            this.PasswordTextBox.TabIndex = 4;
            this.PasswordTextBox.UseSystemPasswordChar = true;
            this.PasswordTextBox.TextChanged += new EventHandler(this.PasswordTextBox_TextChanged);
            this.PasswordTextBox.KeyUp += new KeyEventHandler(this.PasswordTextBox_KeyUp);
            this.PasswordTextBox.Validating += new CancelEventHandler(this.PasswordTextBox_Validating);
            this.PasswordTextBox.Validated += new EventHandler(this.PasswordTextBox_Validated);
            this.PasswordTextBox.KeyPress += new KeyPressEventHandler(this.PasswordTextBox_KeyPress);
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.PasswordLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.PasswordLabel.Location = new Point(292, 337);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new Size(81, 23);
            this.PasswordLabel.Text = resourceSet.GetString("PasswordLabel", configCulture);
            // 
            // PasswordErrorPanel
            // 
            this.PasswordErrorPanel.AutoSize = true;
            this.PasswordErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            this.PasswordErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.PasswordErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.PasswordErrorPanel.Location = new Point(294, 387);
            this.PasswordErrorPanel.Name = "PasswordErrorPanel";
            this.PasswordErrorPanel.Size = new Size(332, 29);
            this.PasswordErrorPanel.Controls.Add(this.PasswordErrorImage);
            this.PasswordErrorPanel.Controls.Add(this.PasswordErrorLabel);
            this.PasswordErrorPanel.Visible = false;
            // 
            // PasswordErrorImage
            // 
            this.PasswordErrorImage.AutoSize = false;
            this.PasswordErrorImage.BackColor = Color.Transparent;
            this.PasswordErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.PasswordErrorImage.Location = new Point(8, 5);
            this.PasswordErrorImage.Size = new Size(17, 17);
            this.PasswordErrorImage.Image = ProbeEndpointUI.Properties.Resources.alertErrorMsg;
            // 
            // PasswordErrorLabel
            // 
            this.PasswordErrorLabel.AutoSize = true;
            this.PasswordErrorLabel.BackColor = Color.Transparent;
            this.PasswordErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.PasswordErrorLabel.Location = new Point(33, 4);
            this.PasswordErrorLabel.Size = new Size(267, 17);
            this.PasswordErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // TopPanel
            // 
            this.TopPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TopPanel.BackColor = Color.FromArgb(24, 114, 133);
            this.TopPanel.BackgroundImage = ProbeEndpointUI.Properties.Resources.ConfigFormHeader;
            this.TopPanel.BackgroundImageLayout = ImageLayout.None;
            this.TopPanel.Controls.Add(this.MaxButton);
            this.TopPanel.Controls.Add(this.CloseButton);
            this.TopPanel.Controls.Add(this.MinButton);
            this.TopPanel.Controls.Add(this.ProbeAgentLabel);
            this.TopPanel.Location = new Point(-1, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new Size(1098, 40);
            this.TopPanel.MouseDown += new MouseEventHandler(this.TopPanel_MouseDown);
            this.TopPanel.MouseMove += new MouseEventHandler(this.TopPanel_MouseMove);
            this.TopPanel.MouseUp += new MouseEventHandler(this.TopPanel_MouseUp);
            this.TopPanel.TabStop = false;
            this.TopPanel.Click += new EventHandler(this.TopPanelRemoveFocus);
            // 
            // MaxButton
            // 
            this.MaxButton.BackColor = Color.Transparent;
            this.MaxButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.MaxButton.Image = ProbeEndpointUI.Properties.Resources.Maximize;
            this.MaxButton.FlatAppearance.BorderSize = 0;
            this.MaxButton.FlatStyle = FlatStyle.Flat;
            this.MaxButton.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.MaxButton.ForeColor = Color.Black;
            this.MaxButton.Location = new Point(1001, 0);
            this.MaxButton.Name = "MaxButton";
            this.MaxButton.Size = new Size(40, 40);
            this.MaxButton.UseVisualStyleBackColor = true;
            this.MaxButton.Click += new EventHandler(this.MaxButton_Click);
            this.toolTip1.SetToolTip(this.MaxButton, resourceSet.GetString("MaximizeTooltip", configCulture));
            this.MaxButton.TabStop = false;
            // 
            // CloseButton
            // 
            this.CloseButton.BackColor = Color.Transparent;
            this.CloseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CloseButton.FlatAppearance.BorderSize = 0;
            this.CloseButton.FlatStyle = FlatStyle.Flat;
            this.CloseButton.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.CloseButton.ForeColor = Color.Black;
            this.CloseButton.Location = new Point(1041, 0);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new Size(40, 40);
            this.CloseButton.Image = ProbeEndpointUI.Properties.Resources.Close;
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new EventHandler(this.CloseButton_Click);
            this.CloseButton.FlatAppearance.MouseOverBackColor = Color.Red;
            this.toolTip1.SetToolTip(this.CloseButton, resourceSet.GetString("CloseTooltip", configCulture));
            this.CloseButton.TabStop = false;
            // 
            // MinButton
            // 
            this.MinButton.BackColor = Color.Transparent;
            this.MinButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.MinButton.FlatAppearance.BorderSize = 0;
            this.MinButton.FlatStyle = FlatStyle.Flat;
            this.MinButton.ForeColor = Color.Black;
            this.MinButton.Location = new Point(961, 0);
            this.MinButton.Name = "MinButton";
            this.MinButton.Size = new Size(40, 40);
            this.MinButton.Image = ProbeEndpointUI.Properties.Resources.Minimize;
            this.MinButton.UseVisualStyleBackColor = true;
            this.MinButton.Click += new EventHandler(this.MinButton_Click_1);
            this.toolTip1.SetToolTip(this.MinButton, resourceSet.GetString("MinimizeTooltip", configCulture));
            this.MinButton.TabStop = false;
            // 
            // ProbeAgentLabel
            // 
            this.ProbeAgentLabel.AutoSize = true;
            this.ProbeAgentLabel.BackColor = Color.Transparent;
            this.ProbeAgentLabel.Font = new Font("Segoe UI", 13F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.ProbeAgentLabel.ForeColor = Color.White;
            this.ProbeAgentLabel.Location = new Point(15, 10);
            this.ProbeAgentLabel.Name = "ProbeAgentLabel";
            this.ProbeAgentLabel.Size = new Size(215, 19);
            this.ProbeAgentLabel.Text = resourceSet.GetString("ProbeAgentLabel", configCulture);
            this.ProbeAgentLabel.MouseDown += new MouseEventHandler(this.WindowTextLabel_MouseDown);
            this.ProbeAgentLabel.MouseMove += new MouseEventHandler(this.WindowTextLabel_MouseMove);
            this.ProbeAgentLabel.MouseUp += new MouseEventHandler(this.WindowTextLabel_MouseUp);
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(243, 243, 243);
            this.panel2.BackgroundImageLayout = ImageLayout.None;
            this.panel2.Controls.Add(this.NextButton);
            this.panel2.Controls.Add(this.NotificationFailureIcon);
            this.panel2.Controls.Add(this.NotificationString);
            this.panel2.Controls.Add(this.NotificationSuccessIcon);
            this.panel2.Controls.Add(this.NotificationInProgressIcon);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(258, 521);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(840, 71);
            this.panel2.TabStop = false;
            this.panel2.Click += new EventHandler(this.panel2RemoveFocus);
            // 
            // NextButton
            // 
            this.NextButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.NextButton.BackColor = Color.Transparent;
            this.NextButton.FlatAppearance.BorderSize = 0;
            this.NextButton.FlatStyle = FlatStyle.Flat;
            this.NextButton.Font = new Font("Segoe UI", 10.8F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.NextButton.ForeColor = Color.White;
            this.NextButton.Location = new Point(292, 16);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new Size(96, 40);
            this.NextButton.TabIndex = 5;
            this.NextButton.Text = resourceSet.GetString("NextButton", configCulture);
            this.NextButton.UseVisualStyleBackColor = false;
            this.NextButton.Click += new EventHandler(this.NextButton_Click);
            this.NextButton.Cursor = Cursors.Hand;
            // 
            // NotificationSuccessIcon
            // 
            this.NotificationSuccessIcon.AutoSize = true;
            this.NotificationSuccessIcon.ForeColor = Color.FromArgb(56, 162, 93);
            this.NotificationSuccessIcon.Location = new Point(408, 23);
            this.NotificationSuccessIcon.Image = ProbeEndpointUI.Properties.Resources.SuccessIcon;
            this.NotificationSuccessIcon.Size = new Size(25, 25);
            this.NotificationSuccessIcon.Text = "    ";
            this.NotificationSuccessIcon.Hide();
            // 
            // NotificationFailureIcon
            // 
            this.NotificationFailureIcon.ForeColor = Color.FromArgb(56, 162, 93);
            this.NotificationFailureIcon.Location = new Point(408, 23);
            this.NotificationFailureIcon.Size = new Size(25, 25);
            this.NotificationFailureIcon.Image = ProbeEndpointUI.Properties.Resources.alertErrorLarge;
            this.NotificationFailureIcon.Text = "   ";
            this.NotificationFailureIcon.Hide();
            // 
            // NotificationInProgressIcon
            // 
            this.NotificationInProgressIcon.ForeColor = Color.FromArgb(56, 162, 93);
            this.NotificationInProgressIcon.Location = new Point(408, 23);
            this.NotificationInProgressIcon.Size = new Size(25, 25);
            this.NotificationInProgressIcon.Image = ProbeEndpointUI.Properties.Resources.CredentialsNotif;
            this.NotificationInProgressIcon.Text = "   ";
            this.NotificationInProgressIcon.Hide();
            // 
            // NotificationString
            // 
            this.NotificationString.AutoSize = true;
            this.NotificationString.ForeColor = Color.FromArgb(23, 23, 23);
            this.NotificationString.Location = new Point(433, 26);
            this.NotificationString.Size = new Size(167, 10);
            this.NotificationString.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.NotificationString.Text = " ";
            // 
            // StoreFrontADRadioButton
            // 
            this.StoreFrontADRadioButton.AutoSize = true;
            this.StoreFrontADRadioButton.Checked = true;
            this.StoreFrontADRadioButton.TabIndex = 0;
            this.StoreFrontADRadioButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.StoreFrontADRadioButton.ForeColor = Color.Black;
            this.StoreFrontADRadioButton.Location = new Point(294, 115);
            this.StoreFrontADRadioButton.Size = new Size(506, 26);
            this.StoreFrontADRadioButton.Text = resourceSet.GetString("SFADRadioButtonText", configCulture);
            this.StoreFrontADRadioButton.Name = "StoreFrontADRadioButton";
            this.StoreFrontADRadioButton.Click += new EventHandler(this.StoreFrontADRadioButton_CheckedChanged);
            // 
            // NetscalerGatewayRadioButton
            // 
            this.NetscalerGatewayRadioButton.AutoSize = true;
            this.NetscalerGatewayRadioButton.TabIndex = 1;
            this.NetscalerGatewayRadioButton.Location = new Point(294, 141);
            this.NetscalerGatewayRadioButton.Size = new Size(506, 26);
            this.NetscalerGatewayRadioButton.Text = resourceSet.GetString("NetscalerGatewayRadioButtonText", configCulture);
            this.NetscalerGatewayRadioButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.NetscalerGatewayRadioButton.ForeColor = Color.Black;
            this.NetscalerGatewayRadioButton.Name = "NetscalerGatewayRadioButton";
            this.NetscalerGatewayRadioButton.Click += new EventHandler(this.NetscalerGatewayRadioButton_CheckedChanged);
            // 
            // NGUrlLabel
            // 
            this.NGUrlLabel.AutoSize = true;
            this.NGUrlLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.NGUrlLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.NGUrlLabel.Location = new Point(292, 177);
            this.NGUrlLabel.Name = "NGUrlLabel";
            this.NGUrlLabel.Size = new Size(122, 23);
            this.NGUrlLabel.Text = resourceSet.GetString("NGUrlLabel", configCulture);
            // 
            // NGTextBox
            // 
            this.NGTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.NGTextBox.ForeColor = Color.FromArgb(118, 118, 118);
            this.NGTextBox.Location = new Point(294, 200);
            this.NGTextBox.Name = "NGTextBox";
            this.NGTextBox.Size = new Size(332, 27);
            this.NGTextBox.TabIndex = 2;
            this.NGTextBox.Text = resourceSet.GetString("NGTextBox", configCulture);
            this.NGTextBox.TextChanged += new EventHandler(this.NGTextBox_TextChanged);
            this.NGTextBox.KeyUp += new KeyEventHandler(this.NGTextBox_KeyUp);
            this.NGTextBox.Validating += new CancelEventHandler(this.NGTextBox_Validating);
            this.NGTextBox.Validated += new EventHandler(this.NGTextBox_Validated);
            this.NGTextBox.Click += new EventHandler(this.NGTextBox_OnClick);
            this.NGTextBox.Enter += new EventHandler(this.NGTextBox_OnEnter);
            this.NGTextBox.KeyPress += new KeyPressEventHandler(this.NGTextBox_KeyPress);
            this.NGTextBox.KeyDown += new KeyEventHandler(this.NGTextBox_KeyPress);
            this.NGTextBox.LostFocus += new EventHandler(this.NGTextBox_LostFocus);
            // 
            // NGErrorPanel
            // 
            this.NGErrorPanel.AutoSize = true;
            this.NGErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            this.NGErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.NGErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.NGErrorPanel.Location = new Point(294, 227);
            this.NGErrorPanel.Name = "NGErrorPanel";
            this.NGErrorPanel.Size = new Size(332, 29);
            this.NGErrorPanel.Controls.Add(this.NGErrorImage);
            this.NGErrorPanel.Controls.Add(this.NGErrorLabel);
            this.NGErrorPanel.Visible = false;
            // 
            // NGErrorImage
            // 
            this.NGErrorImage.AutoSize = false;
            this.NGErrorImage.BackColor = Color.Transparent;
            this.NGErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.NGErrorImage.Location = new Point(8, 5);
            this.NGErrorImage.Size = new Size(17, 17);
            this.NGErrorImage.Image = ProbeEndpointUI.Properties.Resources.alertErrorMsg;
            // 
            // NGErrorLabel
            // 
            this.NGErrorLabel.AutoSize = true;
            this.NGErrorLabel.BackColor = Color.Transparent;
            this.NGErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.NGErrorLabel.Location = new Point(33, 4);
            this.NGErrorLabel.Size = new Size(267, 17);
            this.NGErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // GatewayUsernameTextBox
            // 
            this.GatewayUsernameTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.GatewayUsernameTextBox.ForeColor = Color.FromArgb(118, 118, 118);
            this.GatewayUsernameTextBox.Location = new Point(294, 280);
            this.GatewayUsernameTextBox.Name = "GatewayUsernameTextBox";
            this.GatewayUsernameTextBox.Size = new Size(332, 27);
            this.GatewayUsernameTextBox.TabIndex = 3;
            this.GatewayUsernameTextBox.Text = resourceSet.GetString("UsernameTextBox", configCulture);
            this.GatewayUsernameTextBox.TextChanged += new EventHandler(this.GatewayUsernameTextBox_TextChanged);
            this.GatewayUsernameTextBox.KeyUp += new KeyEventHandler(this.GatewayUsernameTextBox_KeyUp);
            this.GatewayUsernameTextBox.Validating += new CancelEventHandler(this.GatewayUsernameTextBox_Validating);
            this.GatewayUsernameTextBox.Validated += new EventHandler(this.GatewayUsernameTextBox_Validated);
            this.GatewayUsernameTextBox.Click += new EventHandler(this.GatewayUsernameTextBox_OnClick);
            this.GatewayUsernameTextBox.Enter += new EventHandler(this.GatewayUsernameTextBox_OnEnter);
            this.GatewayUsernameTextBox.KeyPress += new KeyPressEventHandler(this.GatewayUsernameTextBox_KeyPress);
            this.GatewayUsernameTextBox.KeyDown += new KeyEventHandler(this.GatewayUsernameTextBox_KeyPress);
            // 
            // GatewayUsernameErrorPanel
            // 
            this.GatewayUsernameErrorPanel.AutoSize = true;
            this.GatewayUsernameErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            this.GatewayUsernameErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.GatewayUsernameErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayUsernameErrorPanel.Location = new Point(294, 307);
            this.GatewayUsernameErrorPanel.Name = "GatewayUsernameErrorPanel";
            this.GatewayUsernameErrorPanel.Size = new Size(332, 29);
            this.GatewayUsernameErrorPanel.Controls.Add(this.GatewayUsernameErrorImage);
            this.GatewayUsernameErrorPanel.Controls.Add(this.GatewayUsernameErrorLabel);
            this.GatewayUsernameErrorPanel.Visible = false;
            // 
            // GatewayUsernameErrorImage
            // 
            this.GatewayUsernameErrorImage.AutoSize = false;
            this.GatewayUsernameErrorImage.BackColor = Color.Transparent;
            this.GatewayUsernameErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayUsernameErrorImage.Location = new Point(8, 5);
            this.GatewayUsernameErrorImage.Size = new Size(17, 17);
            this.GatewayUsernameErrorImage.Image = ProbeEndpointUI.Properties.Resources.alertErrorMsg;
            // 
            // GatewayUsernameErrorLabel
            // 
            this.GatewayUsernameErrorLabel.AutoSize = true;
            this.GatewayUsernameErrorLabel.BackColor = Color.Transparent;
            this.GatewayUsernameErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayUsernameErrorLabel.Location = new Point(33, 4);
            this.GatewayUsernameErrorLabel.Size = new Size(267, 17);
            this.GatewayUsernameErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // GatewayUsernameLabel
            // 
            this.GatewayUsernameLabel.AutoSize = true;
            this.GatewayUsernameLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.GatewayUsernameLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayUsernameLabel.Location = new Point(292, 257);
            this.GatewayUsernameLabel.Name = "GatewayUsernameLabel";
            this.GatewayUsernameLabel.Size = new Size(92, 23);
            this.GatewayUsernameLabel.Text = resourceSet.GetString("UsernameLabel", configCulture);
            // 
            // NGWarningStringPanel
            // 
            this.NGWarningStringPanel.AutoSize = false;
            this.NGWarningStringPanel.BackColor = Color.FromArgb(225, 244, 255);
            this.NGWarningStringPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.NGWarningStringPanel.Location = new Point(640, 280);
            this.NGWarningStringPanel.Size = new Size(290, 58);
            this.NGWarningStringPanel.Controls.Add(this.NGWarningStringImage);
            this.NGWarningStringPanel.Controls.Add(this.NGWarningStringText);
            // 
            // NGWarningStringImage
            // 
            this.NGWarningStringImage.AutoSize = false;
            this.NGWarningStringImage.BackColor = Color.Transparent;
            this.NGWarningStringImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.NGWarningStringImage.Location = new Point(12, 8);
            this.NGWarningStringImage.Size = new Size(26, 26);
            this.NGWarningStringImage.Image = ProbeEndpointUI.Properties.Resources.CredentialsNotif;
            // 
            // NGWarningStringText
            // 
            this.NGWarningStringText.AutoSize = false;
            this.NGWarningStringText.BackColor = Color.Transparent;
            this.NGWarningStringText.ForeColor = Color.FromArgb(23, 23, 23);
            this.NGWarningStringText.Location = new Point(50, 8);
            this.NGWarningStringText.Size = new Size(228, 44);
            this.NGWarningStringText.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.NGWarningStringText.Text = resourceSet.GetString("GatewayWarning", configCulture);
            // 
            // GatewayPasswordTextBox
            // 
            this.GatewayPasswordTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.GatewayPasswordTextBox.ForeColor = Color.Black;
            this.GatewayPasswordTextBox.Location = new Point(294, 360);
            this.GatewayPasswordTextBox.Name = "GatewayPasswordTextBox";
            this.GatewayPasswordTextBox.Size = new Size(332, 27);
            this.GatewayPasswordTextBox.TabIndex = 4;
            this.GatewayPasswordTextBox.UseSystemPasswordChar = true;
            this.GatewayPasswordTextBox.TextChanged += new EventHandler(this.GatewayPasswordTextBox_TextChanged);
            this.GatewayPasswordTextBox.KeyUp += new KeyEventHandler(this.GatewayPasswordTextBox_KeyUp);
            this.GatewayPasswordTextBox.Validating += new CancelEventHandler(this.GatewayPasswordTextBox_Validating);
            this.GatewayPasswordTextBox.Validated += new EventHandler(this.GatewayPasswordTextBox_Validated);
            this.GatewayPasswordTextBox.KeyPress += new KeyPressEventHandler(this.GatewayPasswordTextBox_KeyPress);
            // 
            // GatewayPasswordLabel
            // 
            this.GatewayPasswordLabel.AutoSize = true;
            this.GatewayPasswordLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.GatewayPasswordLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayPasswordLabel.Location = new Point(292, 337);
            this.GatewayPasswordLabel.Name = "GatewayPasswordLabel";
            this.GatewayPasswordLabel.Size = new Size(81, 23);
            this.GatewayPasswordLabel.Text = resourceSet.GetString("PasswordLabel", configCulture);
            // 
            // GatewayPasswordErrorPanel
            // 
            this.GatewayPasswordErrorPanel.AutoSize = true;
            this.GatewayPasswordErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            this.GatewayPasswordErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.GatewayPasswordErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayPasswordErrorPanel.Location = new Point(294, 387);
            this.GatewayPasswordErrorPanel.Name = "GatewayPasswordErrorPanel";
            this.GatewayPasswordErrorPanel.Size = new Size(332, 29);
            this.GatewayPasswordErrorPanel.Controls.Add(this.GatewayPasswordErrorImage);
            this.GatewayPasswordErrorPanel.Controls.Add(this.GatewayPasswordErrorLabel);
            this.GatewayPasswordErrorPanel.Visible = false;
            // 
            // GatewayPasswordErrorImage
            // 
            this.GatewayPasswordErrorImage.AutoSize = false;
            this.GatewayPasswordErrorImage.BackColor = Color.Transparent;
            this.GatewayPasswordErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayPasswordErrorImage.Location = new Point(8, 5);
            this.GatewayPasswordErrorImage.Size = new Size(17, 17);
            this.GatewayPasswordErrorImage.Image = ProbeEndpointUI.Properties.Resources.alertErrorMsg;
            // 
            // GatewayPasswordErrorLabel
            // 
            this.GatewayPasswordErrorLabel.AutoSize = true;
            this.GatewayPasswordErrorLabel.BackColor = Color.Transparent;
            this.GatewayPasswordErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.GatewayPasswordErrorLabel.Location = new Point(33, 4);
            this.GatewayPasswordErrorLabel.Size = new Size(267, 17);
            this.GatewayPasswordErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // MFAAuthenticationCheckBoxPanel
            // 
            this.MFAAuthenticationCheckBoxPanel.AutoSize = true;
            this.MFAAuthenticationCheckBoxPanel.BackColor = Color.Transparent;
            this.MFAAuthenticationCheckBoxPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.MFAAuthenticationCheckBoxPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.MFAAuthenticationCheckBoxPanel.Location = new Point(292, 421);
            this.MFAAuthenticationCheckBoxPanel.Name = "MFAAuthenticationCheckBoxPanel";
            this.MFAAuthenticationCheckBoxPanel.Size = new Size(200, 17);
            this.MFAAuthenticationCheckBoxPanel.Controls.Add(this.MFAAuthenticationCheckBoxImage);
            this.MFAAuthenticationCheckBoxPanel.Controls.Add(this.MFAAuthenticationLabel);
            this.MFAAuthenticationCheckBoxPanel.Visible = false;
            // 
            // MFAAuthenticationCheckBoxImage
            // 
            this.MFAAuthenticationCheckBoxImage.AutoSize = false;
            this.MFAAuthenticationCheckBoxImage.BackColor = Color.Transparent;
            this.MFAAuthenticationCheckBoxImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.MFAAuthenticationCheckBoxImage.Location = new Point(0, 0);
            this.MFAAuthenticationCheckBoxImage.Size = new Size(17, 17);
            this.MFAAuthenticationCheckBoxImage.Image = ProbeEndpointUI.Properties.Resources.CheckboxOff;
            this.MFAAuthenticationCheckBoxImage.Click += new EventHandler(this.MFACheckBoxClicked);
            // 
            // MFAAuthenticationLabel
            // 
            this.MFAAuthenticationLabel.AutoSize = true;
            this.MFAAuthenticationLabel.Font = new Font("Segoe UI", 9.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.MFAAuthenticationLabel.ForeColor = Color.Black;
            this.MFAAuthenticationLabel.Location = new Point(22, 0);
            this.MFAAuthenticationLabel.Name = "MFAAuthenticationLabel";
            this.MFAAuthenticationLabel.Size = new Size(175, 17);
            this.MFAAuthenticationLabel.Text = resourceSet.GetString("MFAAuthenticationLabel", configCulture);
            // 
            // MFAAuthenticationPictureBox
            // 
            this.MFAAuthenticationPictureBox.AutoSize = true;
            this.MFAAuthenticationPictureBox.ForeColor = Color.FromArgb(56, 162, 93);
            this.MFAAuthenticationPictureBox.Location = new Point(543, 421);
            this.MFAAuthenticationPictureBox.Image = ProbeEndpointUI.Properties.Resources.HelpIcon;
            this.MFAAuthenticationPictureBox.Size = new Size(17, 17);
            this.MFAAuthenticationPictureBox.Text = "    ";
            this.MFAAuthenticationPictureBox.Click += new EventHandler(this.MFAAuthenticationTooltipOnClick);
            // 
            // MFAAuthenticationTextBox
            // 
            this.MFAAuthenticationTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.MFAAuthenticationTextBox.ForeColor = Color.FromArgb(118, 118, 118);
            this.MFAAuthenticationTextBox.Location = new Point(294, 461);
            this.MFAAuthenticationTextBox.Name = "MFAAuthenticationTextBox";
            this.MFAAuthenticationTextBox.Size = new Size(332, 27);
            this.MFAAuthenticationTextBox.Text = resourceSet.GetString("MFAAuthenticationTextBox", configCulture);
            this.MFAAuthenticationTextBox.TextChanged += new EventHandler(this.MFATextBox_TextChanged);
            this.MFAAuthenticationTextBox.KeyUp += new KeyEventHandler(this.MFATextBox_KeyUp);
            this.MFAAuthenticationTextBox.Validating += new CancelEventHandler(this.MFATextBox_Validating);
            this.MFAAuthenticationTextBox.Validated += new EventHandler(this.MFATextBox_Validated);
            this.MFAAuthenticationTextBox.Click += new EventHandler(this.MFATextBox_OnClick);
            this.MFAAuthenticationTextBox.Enter += new EventHandler(this.MFATextBox_OnEnter);
            this.MFAAuthenticationTextBox.KeyPress += new KeyPressEventHandler(this.MFATextBox_KeyPress);
            this.MFAAuthenticationTextBox.LostFocus += new EventHandler(this.MFATextBox_LostFocus);
            // 
            // MFAAuthenticationErrorPanel
            // 
            this.MFAAuthenticationErrorPanel.AutoSize = true;
            this.MFAAuthenticationErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            this.MFAAuthenticationErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.MFAAuthenticationErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            this.MFAAuthenticationErrorPanel.Location = new Point(294, 488);
            this.MFAAuthenticationErrorPanel.Name = "MFAAuthenticationErrorPanel";
            this.MFAAuthenticationErrorPanel.Size = new Size(332, 29);
            this.MFAAuthenticationErrorPanel.Controls.Add(this.MFAAuthenticationErrorImage);
            this.MFAAuthenticationErrorPanel.Controls.Add(this.MFAAuthenticationErrorLabel);
            this.MFAAuthenticationErrorPanel.Visible = false;
            // 
            // MFAAuthenticationErrorImage
            // 
            this.MFAAuthenticationErrorImage.AutoSize = false;
            this.MFAAuthenticationErrorImage.BackColor = Color.Transparent;
            this.MFAAuthenticationErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            this.MFAAuthenticationErrorImage.Location = new Point(8, 5);
            this.MFAAuthenticationErrorImage.Size = new Size(17, 17);
            this.MFAAuthenticationErrorImage.Image = ProbeEndpointUI.Properties.Resources.alertErrorMsg;
            // 
            // MFAAuthenticationErrorLabel
            // 
            this.MFAAuthenticationErrorLabel.AutoSize = true;
            this.MFAAuthenticationErrorLabel.BackColor = Color.Transparent;
            this.MFAAuthenticationErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.MFAAuthenticationErrorLabel.Location = new Point(33, 4);
            this.MFAAuthenticationErrorLabel.Size = new Size(267, 17);
            this.MFAAuthenticationErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            // 
            // MFAAuthenticationTextBoxLabel
            // 
            this.MFAAuthenticationTextBoxLabel.AutoSize = true;
            this.MFAAuthenticationTextBoxLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.MFAAuthenticationTextBoxLabel.ForeColor = Color.FromArgb(23, 23, 23);
            this.MFAAuthenticationTextBoxLabel.Location = new Point(292, 438);
            this.MFAAuthenticationTextBoxLabel.Name = "MFAAuthenticationTextBoxLabel";
            this.MFAAuthenticationTextBoxLabel.Size = new Size(92, 23);
            this.MFAAuthenticationTextBoxLabel.Text = resourceSet.GetString("MFAAuthenticationTextBoxLabel", configCulture);
            // 
            // StorefrontConfiguration
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(1098, 592);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.PasswordErrorPanel);
            this.Controls.Add(this.SFErrorPanel);
            this.Controls.Add(this.UsernameErrorPanel);
            this.Controls.Add(this.UsernameTextBox);
            this.Controls.Add(this.UsernameLabel);
            this.Controls.Add(this.SFTextBox);
            this.Controls.Add(this.SfUrlLabel);
            this.Controls.Add(this.SfCredsBanner);
            this.Controls.Add(this.SiteAggregationTogglePanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.WarningStringPanel);
            this.Controls.Add(this.NGWarningStringPanel);
            this.Controls.Add(this.StoreFrontADRadioButton);
            this.Controls.Add(this.NetscalerGatewayRadioButton);
            this.Controls.Add(this.NGUrlLabel);
            this.Controls.Add(this.NGTextBox);
            this.Controls.Add(this.MFAAuthenticationPictureBox);
            this.Controls.Add(this.NGErrorPanel);
            this.Controls.Add(this.AuthenticationModesLabel);
            this.Controls.Add(this.GatewayUsernameLabel);
            this.Controls.Add(this.GatewayUsernameTextBox);
            this.Controls.Add(this.GatewayUsernameErrorPanel);
            this.Controls.Add(this.GatewayPasswordLabel);
            this.Controls.Add(this.GatewayPasswordErrorPanel);
            this.Controls.Add(this.GatewayPasswordTextBox);
            this.Controls.Add(this.MFAAuthenticationCheckBoxPanel);
            this.Controls.Add(this.MFAAuthenticationTextBoxLabel);
            this.Controls.Add(this.MFAAuthenticationTextBox);
            this.Controls.Add(this.MFAAuthenticationErrorPanel);
            this.Click += new EventHandler(this.RemoveFocusWindow);
            this.AcceptButton = this.NextButton;
            this.ForeColor = Color.White;
            this.Text = resourceSet.GetString("TaskBarName", configCulture);
            this.Icon = ProbeEndpointUI.Properties.Resources.ProbeIcon;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "StorefrontConfiguration";
            this.Load += new EventHandler(this.StorefrontConfiguration_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.TopPanel.ResumeLayout(true);
            this.TopPanel.PerformLayout();
            this.panel2.ResumeLayout(true);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
