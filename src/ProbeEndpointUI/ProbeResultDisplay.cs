/*
 * Collects either on-premises credentials (URL, username, domain, password) or cloud credentials
 * (client ID, secret key, customer name), checks them through DirectorService, and lets the user
 * pick one of the sites a successful check returns. Each text box runs a Validating/Validated pair
 * that sets a per-field empty flag and error panel, and those flags decide when the check buttons
 * turn on; edits to the on-premises fields also drop the site list and disable Next. A check
 * blocks the UI thread while it logs on, asks about a doubtful certificate through Globals and a
 * modal dialog, and binds the returned sites to SitesBox. Next writes the chosen mode's values
 * into the shared formData, sends them over a named pipe in up to three request/reply exchanges,
 * and opens the summary step. The window is borderless, so the title bar and the edge and corner
 * panels carry their own drag, resize and maximize logic.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using ProbeEndpointUI.Properties;

namespace ProbeEndPoint
{
    /// <summary>
    /// Borderless wizard step for choosing the credential mode, checking credentials and picking a
    /// site. Dragging and resizing are done by hand through edge and corner panels, with a minimum
    /// of 1090 x 590.
    /// </summary>
    public partial class ProbeResultDisplay : Form
    {
        private readonly Point formLocation;
        private readonly FormWindowState formState;
        private readonly Size formSize;
        /// <summary>
        /// Shared with the other wizard steps: this form reads earlier input from it in Load,
        /// writes credentials, mode and site back into it, and hands the same instance on when it
        /// navigates.
        /// </summary>
        private readonly FormData formData;

        /// <summary>
        /// One flag per edge or corner panel. A press sets it, release clears it, and a resize that
        /// falls below the minimum also ends it.
        /// </summary>
        bool isTopPanelDragged, isLeftPanelDragged, isRightPanelDragged, isBottomPanelDragged;
        /// <summary>
        /// These start true so the check buttons stay disabled until each field has been validated
        /// with text in it.
        /// </summary>
        bool isUsernameEmpty = true;
        bool isDomainEmpty = true;
        bool isPasswordEmpty = true;
        /// <summary>
        /// The corner MouseDown handlers set these for any mouse button, while the edge panels
        /// start a drag only on a left press.
        /// </summary>
        bool isTopBorderPanelDragged, isRightBottomPanelDragged, isLeftBottomPanelDragged;
        bool isRightTopPanelDragged, isLeftTopPanelDragged;
        /// <summary>
        /// True only while the URL box holds user text that has not failed the format check.
        /// </summary>
        bool ObrotroDirectorURLWithUserText = false;
        /// <summary>
        /// True when the username carries its own domain, so an empty domain is allowed.
        /// </summary>
        bool DomainShouldBeEmpty = false;
        /// <summary>
        /// Held true while code writes the placeholder, so TextChanged does not treat the write as
        /// user input.
        /// </summary>
        bool restrictColorChange = false;
        /// <summary>
        /// isObrotroDirectorURLValid holds the result of the last format check in LostFocus; while
        /// it is false, Validated leaves the format error on screen, and only a passing check sets
        /// it true again.
        /// </summary>
        bool DirectorUrlFirstTimeClick = true, isObrotroDirectorURLValid = true;
        /// <summary>
        /// Gates the snap-to-maximize on title-bar release: Maximize clears it and the edge
        /// handlers set it.
        /// </summary>
        bool MaximumSet = true;
        /// <summary>
        /// Same empty-flag scheme as the on-premises fields, for the three cloud fields;
        /// EnableCloudValidateButton needs all three false.
        /// </summary>
        bool isCloudSecretKeyEmpty = true;
        bool isCloudClientIDEmpty = true;
        bool isCloudCustomerNameEmpty = true;
        /// <summary>
        /// Set only by a left press on the title bar or on its text label, which forwards to the
        /// same handler.
        /// </summary>
        Point offset;

        private IContainer components;
        private ResourceManager resourceSet;
        /// <summary>
        /// Captured once, so strings read with it stay in one language for the life of the form;
        /// the URL prefix check also lower-cases with it.
        /// </summary>
        private CultureInfo configCulture;
        private Panel TopPanel;
        private Label ProbeAgentLabel;
        /// <summary>
        /// Bottom bar holding Next and both sets of notification items; the two sets share one
        /// position, so the visibility helpers keep the other mode's set hidden.
        /// </summary>
        private Panel panel2;
        private ToolTip toolTip1;
        private Panel panel1;
        private Label ViewSummaryNavLabel;
        private Label ProbeResultDisplayNavLabelk;
        private Label StorefrontCredentialsNavLabel;
        private CustomRoundedButton NextButton;
        private Panel CloudCheckBoxPanel;
        /// <summary>
        /// The designer checks the Off button, so on-premises is the default mode; the rest of the
        /// code reads the On button's Checked as cloud mode.
        /// </summary>
        private RadioButton CloudCheckBoxToggleOnButton;
        private RadioButton CloudCheckBoxToggleOffButton;
        private TextBox DomainTextBox;
        private Label DomainLabel;
        private TextBox DirectorUsernameTextBox;
        private Label DirectorUsernameLabel;
        /// <summary>
        /// Starts with a grey placeholder taken from the resources; the placeholder is real Text,
        /// so every emptiness test on this box also compares against it.
        /// </summary>
        private TextBox ObrotroDirectorTextBox;
        private Label ObrotroDirectorLabel;
        private TextBox CloudClientIDTextBox;
        private Label CloudClientIDLabel;
        /// <summary>
        /// Masked, and its first Text comes from the resources before TextChanged is wired, so
        /// isCloudSecretKeyEmpty stays true until the field is validated or edited.
        /// </summary>
        private TextBox CloudSecretKeyTextBox;
        private Label CloudSecretKeyLabel;
        private Label ViewProbeResultLabel;
        private TextBox DirectorPasswordTextBox;
        private Label PasswordLabel;
        private Label SiteLabel;
        private ListBox Sitename;
        /// <summary>
        /// Both check buttons sit at the same spot; the cloud visibility helper shows one of them
        /// and makes it AcceptButton, so Enter runs the check of the mode on screen.
        /// </summary>
        private CustomRoundedButton ValidateCredentialsButton;
        private CustomRoundedButton CloudValidateCredentialsButton;
        private Label DividingLineLabel;
        private CustomButton SummaryIcon;
        private CustomButton DisplayProbeResultIcon;
        private CustomButton SFIcon;
        private CustomButton MinButton;
        private CustomButton CloseButton;
        private CustomButton MaxButton;
        private Panel DomainErrorPanel;
        private Label DomainErrorImage;
        private Label DomainErrorLabel;
        private Panel DirectorUsernameErrorPanel;
        private Label DirectorUsernameErrorImage;
        private Label DirectorUsernameErrorLabel;
        private Panel ObrotroDirectorErrorPanel;
        private Label ObrotroDirectorErrorImage;
        private Label ObrotroDirectorErrorLabel;
        private Panel CloudClientIDErrorPanel;
        private Label CloudClientIDErrorImage;
        private Label CloudClientIDErrorLabel;
        private Panel CloudSecretKeyErrorPanel;
        private Label CloudSecretKeyErrorImage;
        private Label CloudSecretKeyErrorLabel;
        private Panel DirectorPasswordErrorPanel;
        private Label DirectorPasswordErrorImage;
        private Label DirectorPasswordErrorLabel;
        private Label NotificationString;
        private Label NotificationSuccessIcon;
        private Label NotificationFailureIcon;
        private Label NotificationInProgressIcon;
        private Label CloudNotificationInProgressIcon;
        private Label CloudNotificationString;
        private Label CloudNotificationSuccessIcon;
        private Label CloudNotificationFailureIcon;
        /// <summary>
        /// Holds either the single placeholder item with Id "0" or the list bound by a successful
        /// check; DropDownList style lets the user pick but not type.
        /// </summary>
        private ComboBox SitesBox;
        private TextBox CloudCustomerNameTextBox;
        private Panel CloudCustomerNameErrorPanel;
        private Label CloudCustomerNameErrorImage;
        private Label CloudCustomerNameErrorLabel;
        private Label CloudCustomerNameLabel;

        /// <summary>
        /// InitializeComponent must run first, because it creates resourceSet and every control.
        /// The saved window values are applied later in Load.
        /// </summary>
        public ProbeResultDisplay(Point formLocation, FormWindowState formState, Size formSize, FormData formData)
        {
            InitializeComponent();
            this.formLocation = formLocation;
            this.formState = formState;
            this.formSize = formSize;
            this.formData = formData;
        }

        private void ProbeResultDisplay_Load(object sender, EventArgs e)
        {
            Location = formLocation;
            // Next stays off until a check made on this visit fills the site list, even when
            // formData already holds a site from before.
            NextButton.Enabled = false;

            // Location is applied first, then maximize if the previous step was maximized, then
            // the saved size.
            if (formState == FormWindowState.Maximized)
            {
                // Passing true maximizes even though the form starts in the Normal state.
                Maximize(true);
            }

            Size = formSize;

            // A null stored value keeps the designer default, so the URL box keeps its placeholder
            // when nothing was stored.
            ObrotroDirectorTextBox.Text = formData.ObrotroDirectorURL is null ? ObrotroDirectorTextBox.Text : formData.ObrotroDirectorURL;
            // Assigning a different value raises the box's TextChanged, so the username, password
            // and domain handlers rerun their Validating/Validated pair and set their empty flags
            // and error panels here; the URL handler instead turns the text dark and marks it as
            // unchecked.
            DirectorUsernameTextBox.Text = formData.ObrotroDirectorUsername is null ? DirectorUsernameTextBox.Text : formData.ObrotroDirectorUsername;
            DirectorPasswordTextBox.Text = formData.ObrotroDirectorPassword is null ? DirectorPasswordTextBox.Text : formData.ObrotroDirectorPassword;
            // The cloud TextChanged handlers end with DisableCloudValidateButton, so the enable
            // decision below, made from stored values, has the last word.
            CloudCustomerNameTextBox.Text = formData.CloudCustomerId is null ? CloudCustomerNameTextBox.Text : formData.CloudCustomerId;
            CloudClientIDTextBox.Text = formData.CloudClientID is null ? CloudClientIDTextBox.Text : formData.CloudClientID;
            CloudSecretKeyTextBox.Text = formData.CloudSecretKey is null ? CloudSecretKeyTextBox.Text : formData.CloudSecretKey;
            // Null keeps the default mode, whose radio button is checked by the designer. Checking
            // one radio button unchecks the other in the same panel.
            CloudCheckBoxToggleOnButton.Checked = formData.CloudCheckBoxChecked ?? CloudCheckBoxToggleOnButton.Checked;

            // A stored URL with no stored domain leaves the domain box disabled.
            if (!(formData.ObrotroDirectorDomain is null))
            {
                DomainTextBox.Text = formData.ObrotroDirectorDomain;
            }
            else if (!(formData.ObrotroDirectorURL is null))
            {
                DomainTextBox.Enabled = false;
            }

            // The check buttons are enabled from stored values alone, so a returning user can
            // check again without retyping; other fields are not inspected here.
            if (!(formData.CloudClientID is null))
            {
                CloudValidateCredentialsButton.Enabled = true;
            }
            else
            {
                CloudValidateCredentialsButton.Enabled = false;
            }

            if (!(formData.ObrotroDirectorURL is null))
            {
                ValidateCredentialsButton.Enabled = true;
            }
            else
            {
                ValidateCredentialsButton.Enabled = false;
            }

            // Called with opposite values so only one credential set is on screen.
            ProbeResultSetDirectorControlsVisibility(!CloudCheckBoxToggleOnButton.Checked);
            // Only this helper sets AcceptButton, so it also decides which check button Enter
            // triggers after loading.
            ProbeResultSetCloudControlsVisibility(CloudCheckBoxToggleOnButton.Checked);
        }

        /// <summary>
        /// Error panels reappear only if their label still holds a message. Notification items can
        /// only be hidden here, never shown, so switching modes clears stale results.
        /// </summary>
        private void ProbeResultSetDirectorControlsVisibility(bool isVisible)
        {
            DomainTextBox.Visible = isVisible;
            DomainErrorPanel.Visible = isVisible && DomainErrorLabel.Text != "";
            DomainLabel.Visible = isVisible;
            DirectorUsernameTextBox.Visible = isVisible;
            DirectorUsernameErrorPanel.Visible = isVisible && DirectorUsernameErrorLabel.Text != "";
            DirectorUsernameLabel.Visible = isVisible;
            ObrotroDirectorTextBox.Visible = isVisible;
            ObrotroDirectorErrorPanel.Visible = isVisible && ObrotroDirectorErrorLabel.Text != "";
            ObrotroDirectorLabel.Visible = isVisible;
            DirectorPasswordTextBox.Visible = isVisible;
            PasswordLabel.Visible = isVisible;
            DirectorPasswordErrorPanel.Visible = isVisible && DirectorPasswordErrorLabel.Text != "";
            // The site list serves both modes.
            SiteLabel.Visible = true;
            Sitename.Visible = isVisible;
            // SitesBox and its label are shown whatever isVisible is, so switching modes never
            // hides the site choice.
            SitesBox.Visible = true;
            ValidateCredentialsButton.Visible = isVisible;
            NotificationSuccessIcon.Visible = isVisible && NotificationSuccessIcon.Visible;
            NotificationFailureIcon.Visible = isVisible && NotificationFailureIcon.Visible;
            NotificationString.Visible = isVisible && NotificationString.Visible;

        }

        /// <summary>
        /// Cloud counterpart of the on-premises helper, with the same rule that an error panel
        /// reappears only when its label still holds a message and that notification items can only
        /// be hidden here.
        /// </summary>
        private void ProbeResultSetCloudControlsVisibility(bool isVisible)
        {
            CloudClientIDTextBox.Visible = isVisible;
            CloudClientIDErrorPanel.Visible = isVisible && CloudClientIDErrorLabel.Text != "";
            CloudClientIDLabel.Visible = isVisible;
            CloudSecretKeyTextBox.Visible = isVisible;
            CloudSecretKeyErrorPanel.Visible = isVisible && CloudSecretKeyErrorLabel.Text != "";
            CloudSecretKeyLabel.Visible = isVisible;
            CloudCustomerNameErrorPanel.Visible = isVisible && CloudCustomerNameErrorLabel.Text != "";
            CloudCustomerNameLabel.Visible = isVisible;
            CloudCustomerNameTextBox.Visible = isVisible;
            CloudNotificationSuccessIcon.Visible = isVisible && CloudNotificationSuccessIcon.Visible;
            CloudNotificationFailureIcon.Visible = isVisible && CloudNotificationFailureIcon.Visible;
            CloudNotificationString.Visible = isVisible && CloudNotificationString.Visible;
            CloudValidateCredentialsButton.Visible = isVisible;

            if(isVisible)
            {
                AcceptButton = CloudValidateCredentialsButton;
            }
            else
            {
                AcceptButton = ValidateCredentialsButton;
            }
        }

        /// <summary>
        /// Switching modes drops Next and the site list, since sites fetched in the other mode do
        /// not apply. The enable helpers only turn buttons on, for fields already filled.
        /// </summary>
        private void CheckBoxClicked(object sender, EventArgs e)
        {
            // Both radio buttons are wired to this handler, and Click is raised even for the
            // button that is already checked, so clicking the current mode still drops the site
            // list and disables Next.
            if (CloudCheckBoxToggleOnButton.Checked)
            {
                ProbeResultSetDirectorControlsVisibility(false);
                ProbeResultSetCloudControlsVisibility(true);
            }
            else
            {
                ProbeResultSetDirectorControlsVisibility(true);
                ProbeResultSetCloudControlsVisibility(false);
            }
            DisableNextAndSites();
            EnableCloudValidateButton();
            EnableValidateButton();
        }

        private void TopBorderPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Any button other than the left one clears the flag, so only a left press starts a
            // resize from the top edge.
            isTopBorderPanelDragged = e.Button == MouseButtons.Left;
        }

        /// <summary>
        /// Mouse coordinates are relative to the panel, so a negative e.Y means the cursor is above
        /// it. Example: Height 600 and e.Y -20 move the top up 20 and give Height 620. Below 590
        /// the height snaps to 590 and the drag ends.
        /// </summary>
        private void TopBorderPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Y < Location.Y && isTopBorderPanelDragged)
            {
                // The floor is read before this move is applied, so one move can take the height a
                // little under 590; the next move then snaps it back to 590 and ends the drag.
                if (Height < 590)
                {
                    Size = new Size(Width, 590);

                    isTopBorderPanelDragged = false;

                    return;
                }
                Location = new Point(Location.X, Location.Y + e.Y);
                // Shrinking works the same way: Height 600 with e.Y 10 moves the top down 10 and
                // gives Height 590, keeping the bottom edge where it was.
                Size = new Size(Width, Height - e.Y);
            }
        }

        private void TopBorderPanel_MouseUp(object sender, MouseEventArgs e)
        {
            isTopBorderPanelDragged = false;
        }

        /// <summary>
        /// The offset is the window origin minus the cursor's screen position. Adding it back in
        /// MouseMove keeps the grab point under the cursor instead of jumping the corner to it.
        /// </summary>
        private void TopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isTopPanelDragged = true;
                Point pointStartPosition = this.PointToScreen(new Point(e.X, e.Y));
                offset = new Point(Location.X - pointStartPosition.X, Location.Y - pointStartPosition.Y);
            }
            else
            {
                isTopPanelDragged = false;
            }
            // The second press of a double-click toggles maximize and cancels the drag, so the
            // next move does not restore the window again.
            if (e.Clicks == 2)
            {
                isTopPanelDragged = false;
                // Goes through Maximize(false), which toggles between maximized and normal.
                MaxButton_Click(sender, e);
            }
        }

        private void TopPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (isTopPanelDragged)
            {
                Point newPoint = TopPanel.PointToScreen(new Point(e.X, e.Y));
                newPoint.Offset(offset);
                Location = newPoint;
                // && binds tighter than ||, so MaximumSet qualifies only the Y test, and any X
                // beyond 2 restores a maximized window while it is dragged.
                if (Location.X > 2 || Location.Y > 2 && MaximumSet)
                {
                    if (WindowState == FormWindowState.Maximized)
                    {
                        // The tooltip and icon change together with WindowState here, as in
                        // Maximize and TopPanel_MouseUp, so the max button offers the opposite
                        // action.
                        WindowState = FormWindowState.Normal;
                        toolTip1.SetToolTip(MaxButton, resourceSet.GetString("MaximizeTooltip"));
                        MaxButton.Image = Resources.Maximize;
                    }
                }
            }
        }

        /// <summary>
        /// Releasing the title bar within 5 px of the top of the screen maximizes the window. This
        /// happens only while MaximumSet is true, which Maximize clears and the edge handlers set
        /// again.
        /// </summary>
        private void TopPanel_MouseUp(object sender, MouseEventArgs e)
        {
            isTopPanelDragged = false;
            // Example: a release at Y 3 with MaximumSet true maximizes the window; a release at Y
            // 6 leaves it as it is.
            if (Location.Y <= 5 && MaximumSet && WindowState != FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Maximized;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("RestoreTooltip"));
                MaxButton.Image = Resources.Restore;
            }
        }

        /// <summary>
        /// When the window sits at or past the left screen edge, no drag starts and the window is
        /// moved to X 10.
        /// </summary>
        private void LeftPanel_MouseDown(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            if ((Location.X > 0) && (e.X >= 0))
                isLeftPanelDragged = e.Button == MouseButtons.Left;
            else
            {
                isLeftPanelDragged = false;
                // After this move Location.X is 10, so the next press on this panel passes the X
                // test above and can start a drag.
                Location = new Point(10, Location.Y);
            }
        }

        /// <summary>
        /// Mirror of the top edge on the left: the left side moves by e.X and the width changes by
        /// the opposite amount, with a 1090 floor.
        /// </summary>
        private void LeftPanel_MouseMove(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            if (e.X < Location.X && isLeftPanelDragged)
            {
                // As on the top edge, the floor is read before the move, so one step can go under
                // 1090 before the next move snaps back.
                if (Width < 1090)
                {
                    Size = new Size(1090, Height);
                    isLeftPanelDragged = false;

                    return;
                }

                Location = new Point(Location.X + e.X, Location.Y);
                // Example: X 200, Width 1100 and e.X -30 give X 170 and Width 1130, so the right
                // edge stays at 1300.
                Size = new Size(Width - e.X, Height);
            }
        }

        private void LeftPanel_MouseUp(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isLeftPanelDragged = false;
        }

        private void RightPanel_MouseDown(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isRightPanelDragged = e.Button == MouseButtons.Left;
        }

        /// <summary>
        /// e.X is relative to the right panel. Example: Width 1100 and e.X 15 give 1115. The drag
        /// stays live only while Width is above 1090.
        /// </summary>
        private void RightPanel_MouseMove(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            if (isRightPanelDragged)
            {
                Size = new Size(Width < 1090 ? 1090 : Width + e.X, Height);
                isRightPanelDragged = Width > 1090;
            }
        }

        private void RightPanel_MouseUp(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isRightPanelDragged = false;
        }

        private void BottomPanel_MouseDown(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isBottomPanelDragged = e.Button == MouseButtons.Left;
        }

        /// <summary>
        /// Same rule as the right edge, on height with a 590 floor.
        /// </summary>
        private void BottomPanel_MouseMove(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            if (isBottomPanelDragged)
            {
                Size = new Size(Width, Height < 590 ? 590 : Height + e.Y);
                isBottomPanelDragged = Height > 590;
            }
        }

        private void BottomPanel_MouseUp(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isBottomPanelDragged = false;
        }

        private void _MaxButton_Click(object sender, EventArgs e)
        {
            Maximize(false);
        }

        /// <summary>
        /// Passing true always maximizes, for restoring a saved maximized state; false toggles.
        /// Both branches clear MaximumSet, so the MouseUp that follows a title-bar double-click
        /// does not snap the window straight back to maximized.
        /// </summary>
        private void Maximize(bool ShouldMaximize)
        {
            // The single | evaluates both operands; for booleans the result is the same as ||.
            // Example: a maximized window with ShouldMaximize false takes the else branch and is
            // restored.
            if (WindowState != FormWindowState.Maximized | ShouldMaximize)
            {
                WindowState = FormWindowState.Maximized;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("RestoreTooltip"));
                MaxButton.Image = Resources.Restore;
                MaximumSet = false;
            }
            else
            {
                WindowState = FormWindowState.Normal;
                toolTip1.SetToolTip(MaxButton, resourceSet.GetString("MaximizeTooltip"));
                MaxButton.Image = Resources.Maximize;
                MaximumSet = false;
            }
        }

        private void RightBottomPanel_1_MouseDown(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isRightBottomPanelDragged = true;
        }

        private void RightBottomPanel_1_MouseMove(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            if (isRightBottomPanelDragged)
            {
                // Falling below either minimum resets both, to 1090 x 590, and ends the drag.
                if (Width < 1090 || Height < 590)
                {
                    // Example: at Width 1085 and Height 700 a move snaps the window to 1090 x 590,
                    // so the height shrinks too even though it was above its own minimum.
                    Size = new Size(1090, 590);

                    isRightBottomPanelDragged = false;

                    return;
                }

                // Both dimensions grow by the cursor offset inside the corner panel: 1100 x 600
                // with e.X 10 and e.Y 5 becomes 1110 x 605.
                Size = new Size(Width + e.X, Height + e.Y);
            }
        }

        private void RightBottomPanel_1_MouseUp(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isRightBottomPanelDragged = false;
        }

        /// <summary>
        /// The second panel of each corner shares the first panel's flag and logic.
        /// </summary>
        private void RightBottomPanel_2_MouseDown(object sender, MouseEventArgs e)
        {
            RightBottomPanel_1_MouseDown(sender, e);
        }

        private void RightBottomPanel_2_MouseMove(object sender, MouseEventArgs e)
        {
            RightBottomPanel_1_MouseMove(sender, e);
        }

        private void RightBottomPanel_2_MouseUp(object sender, MouseEventArgs e)
        {
            RightBottomPanel_1_MouseUp(sender, e);
        }

        private void LeftBottomPanel_1_MouseDown(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            isLeftBottomPanelDragged = true;
        }

        private void LeftBottomPanel_1_MouseMove(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            if (e.X < Location.X)
            {
                if (isLeftBottomPanelDragged)
                {
                    if (Width < 1090 || Height < 590)
                    {
                        Size = new Size(1090, 590);
                        isLeftBottomPanelDragged = false;

                        return;
                    }

                    Location = new Point(Location.X + e.X, Location.Y);
                    // The left edge moves by e.X and the width changes by the opposite amount,
                    // while the bottom grows by e.Y. Example: X 200 and 1100 x 600 with e.X -10
                    // and e.Y 5 give X 190 and 1110 x 605.
                    Size = new Size(Width - e.X, Height + e.Y);
                }
            }
        }

        private void LeftBottomPanel_1_MouseUp(object sender, MouseEventArgs e)
        {
            isLeftBottomPanelDragged = false;
        }

        private void LeftBottomPanel_2_MouseDown(object sender, MouseEventArgs e)
        {
            LeftBottomPanel_1_MouseDown(sender, e);
        }

        private void LeftBottomPanel_2_MouseMove(object sender, MouseEventArgs e)
        {
            LeftBottomPanel_1_MouseMove(sender, e);
        }

        private void LeftBottomPanel_2_MouseUp(object sender, MouseEventArgs e)
        {
            LeftBottomPanel_1_MouseUp(sender, e);
        }

        private void RightTopPanel_1_MouseDown(object sender, MouseEventArgs e)
        {
            isRightTopPanelDragged = true;
        }

        private void RightTopPanel_1_MouseMove(object sender, MouseEventArgs e)
        {
            MaximumSet = true;
            if (e.Y < Location.Y || e.X < this.Location.X)
            {
                if (isRightTopPanelDragged)
                {
                    if (Height < 590 || Width < 1090)
                    {
                        Size = new Size(1090, 590);
                        isRightTopPanelDragged = false;
                    }
                    else
                    {
                        Location = new Point(Location.X, Location.Y + e.Y);
                        // The top moves by e.Y and the height changes by the opposite amount,
                        // while the width grows by e.X. Example: Y 100 and 1100 x 600 with e.X 10
                        // and e.Y -10 give Y 90 and 1110 x 610.
                        Size = new Size(Width + e.X, Height - e.Y);
                    }
                }
            }
        }

        private void RightTopPanel_1_MouseUp(object sender, MouseEventArgs e)
        {
            isRightTopPanelDragged = false;
        }

        private void RightTopPanel_2_MouseDown(object sender, MouseEventArgs e)
        {
            RightTopPanel_1_MouseDown(sender, e);
        }

        private void RightTopPanel_2_MouseMove(object sender, MouseEventArgs e)
        {
            RightTopPanel_1_MouseMove(sender, e);
        }

        private void RightTopPanel_2_MouseUp(object sender, MouseEventArgs e)
        {
            RightTopPanel_1_MouseUp(sender, e);
        }

        private void LeftTopPanel_1_MouseDown(object sender, MouseEventArgs e)
        {
            isLeftTopPanelDragged = true;
        }

        private void LeftTopPanel_1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.X < Location.X || e.Y < Location.Y)
            {
                if (isLeftTopPanelDragged)
                {
                    if (Width < 1090 || Height < 590)
                    {
                        // Example: at 1100 x 585 a move snaps the window to 1090 x 590 without
                        // moving its top-left corner, and the drag ends.
                        Size = new Size(1090, 590);
                        isLeftTopPanelDragged = false;
                    }
                    else
                    {
                        // Applied in two steps, each moving one edge and changing the matching
                        // dimension by the opposite amount, so the right and bottom edges stay
                        // put.
                        Location = new Point(Location.X + e.X, Location.Y);
                        Width -= e.X;
                        // Example: X 200, Y 100 and 1100 x 600 with e.X -10 and e.Y -5 give X 190,
                        // Y 95 and 1110 x 605.
                        Location = new Point(Location.X, Location.Y + e.Y);
                        Height -= e.Y;
                    }
                }
            }
        }

        private void LeftTopPanel_1_MouseUp(object sender, MouseEventArgs e)
        {
            isLeftTopPanelDragged = false;
        }

        private void LeftTopPanel_2_MouseDown(object sender, MouseEventArgs e)
        {
            LeftTopPanel_1_MouseDown(sender, e);
        }

        private void LeftTopPanel_2_MouseMove(object sender, MouseEventArgs e)
        {
            LeftTopPanel_1_MouseMove(sender, e);
        }

        private void LeftTopPanel_2_MouseUp(object sender, MouseEventArgs e)
        {
            LeftTopPanel_1_MouseUp(sender, e);
        }

        private void WindowTextLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // The title text sits on top of the title bar, so its mouse events are forwarded to
            // the title-bar handlers and dragging on the text moves the window too.
            TopPanel_MouseDown(sender, e);
        }

        private void WindowTextLabel_MouseMove(object sender, MouseEventArgs e)
        {
            TopPanel_MouseMove(sender, e);
        }

        private void WindowTextLabel_MouseUp(object sender, MouseEventArgs e)
        {
            TopPanel_MouseUp(sender, e);
        }

        /// <summary>
        /// Passes the current position, state, size and formData, so the previous step opens where
        /// this one was.
        /// </summary>
        private void StorefrontCredentialsNavLabel_Click(object sender, EventArgs e)
        {
            // The same formData instance goes back, so both steps read and write one set of
            // values.
            StorefrontConfiguration storefrontConfiguration = new StorefrontConfiguration(Location, WindowState, Size,formData);
            Hide();
            storefrontConfiguration.Show();
        }

        /// <summary>
        /// Only ever enables. It needs username, password and a URL with user text, plus either a
        /// domain or a username that carries its own domain.
        /// </summary>
        private void EnableValidateButton()
        {
            if(!isUsernameEmpty && !isPasswordEmpty 
                && ((!isDomainEmpty || DomainShouldBeEmpty) && ObrotroDirectorURLWithUserText))
            {
                ValidateCredentialsButton.Enabled = true;
            }
        }

        /// <summary>
        /// Only ever enables, once client ID, customer name and secret key are all non-empty.
        /// </summary>
        private void EnableCloudValidateButton()
        {
            if (!isCloudClientIDEmpty && !isCloudCustomerNameEmpty && !isCloudSecretKeyEmpty)
            {
                CloudValidateCredentialsButton.Enabled = true;
            }
        }

        /// <summary>
        /// Only ever disables, when any of the three cloud fields is empty.
        /// </summary>
        private void DisableCloudValidateButton()
        {
            if (isCloudClientIDEmpty || isCloudCustomerNameEmpty || isCloudSecretKeyEmpty)
            {
                CloudValidateCredentialsButton.Enabled = false;
            }
        }

        /// <summary>
        /// Also drops the site list and disables Next, since a site list fetched with other field
        /// values no longer applies.
        /// </summary>
        private void disableValidateButton()
        {
            if (!isUsernameEmpty || !isPasswordEmpty || !isDomainEmpty || ObrotroDirectorURLWithUserText)
            {
                ValidateCredentialsButton.Enabled = false;
                DisableNextAndSites();
            }
        }

        /// <summary>
        /// Always shows the "empty" message. Each Validated handler hides it again when its flag
        /// says the field has text, so the Validating and Validated handlers must run as a pair and
        /// in that order, or a filled field keeps its error.
        /// </summary>
        private void DisplayErrorMessage(Label controlLabel, Label ErrorLabel, Panel ErrorPanel)
        {
            // Example: a label reading Domain gives "Domain " followed by the EmptyError resource
            // text.
            ErrorLabel.Text = controlLabel.Text + " " + resourceSet.GetString("EmptyError");
            ErrorPanel.Visible = true;
        }

        /// <summary>
        /// Whitespace counts as content; only null or "" is empty.
        /// </summary>
        private bool EmptyControl(Control control)
        {
            return string.IsNullOrEmpty(control.Text);
        }

        /// <summary>
        /// The placeholder counts as empty, so an untouched URL box is never treated as user input.
        /// </summary>
        private void ObrotroDirectorTextBox_Validating(object sender, EventArgs e)
        {
            // Both tests are needed: an untouched box holds the placeholder, while a box the user
            // has emptied holds "".
            bool EmptyTextBox = EmptyControl(ObrotroDirectorTextBox);
            bool PlaceholderTextBox = PlaceholderControl(ObrotroDirectorTextBox, resourceSet.GetString("ObrotroDirectorTextBox"));

            if (EmptyTextBox || PlaceholderTextBox)
            {
                ObrotroDirectorURLWithUserText = false;

                DisplayErrorMessage(ObrotroDirectorLabel, ObrotroDirectorErrorLabel, ObrotroDirectorErrorPanel);
            }
            else
            {
                // Set true here before the format check in LostFocus, which may set it back to
                // false.
                ObrotroDirectorURLWithUserText = true;
            }
        }

        private bool ErrorLabelSetToFormatError(Label ObrotroDirectorErrorLabel)
        {
            return (ObrotroDirectorErrorLabel.Text == resourceSet.GetString("SFUrlFormatError"));
        }

        /// <summary>
        /// With no user text, the placeholder is put back in grey. restrictColorChange is held
        /// around the Text assignment so TextChanged keeps the grey colour and does not touch the
        /// flags. The error is shown only after the text is set, because TextChanged empties the
        /// error label. The format check in LostFocus runs last in both branches.
        /// </summary>
        private void ObrotroDirectorTextBox_Validated(object sender, EventArgs e)
        {
            if (ObrotroDirectorURLWithUserText)
            {
                // An error left by a failed format check stays up, since isObrotroDirectorURLValid
                // stays false until LostFocus passes the text.
                if (isObrotroDirectorURLValid && !ErrorLabelSetToFormatError(ObrotroDirectorErrorLabel))
                {
                    ObrotroDirectorErrorLabel.Text = "";
                    ObrotroDirectorErrorPanel.Visible = false;
                    EnableValidateButton();
                }
            }
            else
            {
                DirectorUrlFirstTimeClick = true;
                restrictColorChange = true;
                ObrotroDirectorTextBox.ForeColor = Color.FromArgb(122, 122, 122);
                ObrotroDirectorTextBox.Text = resourceSet.GetString("ObrotroDirectorTextBox");
                DisplayErrorMessage(ObrotroDirectorLabel, ObrotroDirectorErrorLabel, ObrotroDirectorErrorPanel);
                restrictColorChange = false;
                disableValidateButton();
            }
            ObrotroDirectorTextBox_LostFocus(this, EventArgs.Empty);
        }

        /// <summary>
        /// Setting DataSource to null drops a list bound by a successful check. The placeholder is
        /// added back only if the list ended up empty, so an unbound list that still holds the
        /// placeholder is not given a second one. Its Id "0" is what SitesBoxPopulated looks for.
        /// </summary>
        private void DisableNextAndSites()
        {
            // Next depends on a populated site list, so it goes off whenever the list is dropped.
            NextButton.Enabled = false;
            SitesBox.DataSource = null;
            if (SitesBox.Items.Count == 0)
            {
                // The name is looked up with configCulture, the same lookup SitesBoxPopulated
                // compares against, so both sides always agree on the placeholder text.
                var Site = new SiteItem() { Id = "0", Name = resourceSet.GetString("SelectedSiteLabel", configCulture) };
                SitesBox.Items.Add(Site);
                SitesBox.SelectedIndex = 0;
                SitesBox.DisplayMember = "Name";
                SitesBox.ValueMember = "Id";
            }
            // The box stays disabled until a check leaves real sites, when EnableSitesBox turns it
            // on.
            SitesBox.Enabled = false;
        }

        /// <summary>
        /// Case-insensitive, and matches "http:" or "https:" only at the start of the text.
        /// </summary>
        private bool isURLPrefixedWithHttpOrHttps(string textBoxText)
        {
            return (textBoxText.ToLower(configCulture).IndexOf("https:") == 0 || ((textBoxText.ToLower(configCulture).IndexOf("http:") == 0)));
        }

        private void ObrotroDirectorTextBox_LostFocus(object sender, EventArgs e)
        {
            // Chooses which of the two format messages is shown when the check fails.
            bool missingHttpOrHttps = false;

            if (ObrotroDirectorURLWithUserText)
            {
                Regex regex = new Regex(@"^(?:http(s)?:\/\/)?[\w.-]+(?:\.[\w\.-]+)+[\w\-\._~:/?#[\]@!\$&'\(\)\*\+,;=.]+$");
                if (regex.Match(ObrotroDirectorTextBox.Text).Success) // matches the Storefront url regular expression
                {
                    // Because the regex allows a missing scheme, text such as "server.local/path"
                    // matches it but fails this test and gets the missing-scheme message rather
                    // than the format message.
                    if (isURLPrefixedWithHttpOrHttps(ObrotroDirectorTextBox.Text))
                    {
                        ObrotroDirectorURLWithUserText = true;
                        isObrotroDirectorURLValid = true;
                        EnableValidateButton();
                    }
                    else
                    {
                        missingHttpOrHttps = true;
                        // Clearing the flag keeps EnableValidateButton from turning the check
                        // button on until the text is fixed and checked again.
                        ObrotroDirectorURLWithUserText = false;
                        isObrotroDirectorURLValid = false;
                        disableValidateButton();
                    }
                }
                else
                {
                    ObrotroDirectorURLWithUserText = false;
                    isObrotroDirectorURLValid = false;
                    disableValidateButton();
                }

                if (!isObrotroDirectorURLValid)
                {
                    ObrotroDirectorErrorLabel.Text = missingHttpOrHttps ? resourceSet.GetString("HttpOrHttpsMissingError") : resourceSet.GetString("DirectorUrlFormatError");
                    ObrotroDirectorErrorPanel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Any edit by the user marks the URL as unchecked and drops the site list, because the
        /// sites belong to the credentials last checked. Programmatic placeholder writes keep the
        /// flag and the grey colour, but they still clear the error and the sites.
        /// </summary>
        private void ObrotroDirectorTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!restrictColorChange)
            {
                // Dark text marks user input, while the placeholder is written in grey with this
                // branch skipped.
                ObrotroDirectorTextBox.ForeColor = Color.FromArgb(23, 23, 23);
                // Cleared even though the box now holds user text; the next Validating sets the
                // flag again from the content.
                ObrotroDirectorURLWithUserText = false;
            }
            ObrotroDirectorErrorLabel.Text = "";
            ObrotroDirectorErrorPanel.Visible = false;
            DisableNextAndSites();
        }

        /// <summary>
        /// Username, password and domain follow the same scheme: the flag is set from the text, the
        /// error is always shown, and the Validated handler clears it when the text is not empty.
        /// </summary>
        private void DirectorUsernameTextBox_Validating(object sender, EventArgs e)
        {
            isUsernameEmpty = EmptyControl(DirectorUsernameTextBox);

            DisplayErrorMessage(DirectorUsernameLabel, DirectorUsernameErrorLabel, DirectorUsernameErrorPanel);
        }

        private void DirectorUsernameTextBox_Validated(object sender, EventArgs e)
        {
            if (!isUsernameEmpty)
            {
                DirectorUsernameErrorLabel.Text = "";
                DirectorUsernameErrorPanel.Visible = false;
                EnableValidateButton();
            }
            else
            {
                disableValidateButton();
            }
            // A username with a backslash or "@" already names its domain, so the domain box is
            // disabled and no longer required (DomainShouldBeEmpty), and its error is cleared.
            if (DirectorUsernameTextBox.Text.Contains(@"\") || DirectorUsernameTextBox.Text.Contains("@"))
            {
                DomainTextBox.Enabled = false;
                DomainShouldBeEmpty = true;
                DomainErrorLabel.Text = "";
                DomainErrorPanel.Visible = false;
            }
            else
            {
                DomainTextBox.Enabled = true;
                DomainShouldBeEmpty = false;
            }
        }

        private void CloudClientID_Validating(object sender, EventArgs e)
        {
            // The cloud fields follow the same Validating/Validated scheme as the username,
            // password and domain fields.
            isCloudClientIDEmpty = EmptyControl(CloudClientIDTextBox);

            DisplayErrorMessage(CloudClientIDLabel, CloudClientIDErrorLabel, CloudClientIDErrorPanel);
        }

        private void CloudClientID_Validated(object sender, EventArgs e)
        {
            if (!isCloudClientIDEmpty)
            {
                CloudClientIDErrorLabel.Text = "";
                CloudClientIDErrorPanel.Visible = false;
                EnableCloudValidateButton();
            }
            else
            {
                DisableCloudValidateButton();
            }
        }

        private void DomainTextBox_Validating(object sender, EventArgs e)
        {
            isDomainEmpty = EmptyControl(DomainTextBox);

            DisplayErrorMessage(DomainLabel, DomainErrorLabel, DomainErrorPanel);

            // DisplayErrorMessage has just shown the empty error, so this undoes it when the
            // username already names its domain; without it an empty domain would keep an error it
            // does not need.
            if (DomainShouldBeEmpty)
            {
                DomainErrorLabel.Text = "";
                DomainErrorPanel.Visible = false;
            }
        }

        /// <summary>
        /// The first click on the placeholder clears it. The first-click flag is set again whenever
        /// Validated restores the placeholder.
        /// </summary>
        private void ObrotroDirectorTextBox_OnClick(object sender, EventArgs e)
        {
            if (DirectorUrlFirstTimeClick && PlaceholderControl(ObrotroDirectorTextBox, resourceSet.GetString("ObrotroDirectorTextBox")))
            {
                // Setting Text to "" raises TextChanged with restrictColorChange false, which
                // darkens the text and drops the site list.
                ObrotroDirectorTextBox.Text = "";
                DirectorUrlFirstTimeClick = false;
            }
            // Acts only while the placeholder is still in the box, so after the clearing above it
            // does nothing.
            DisableSelection(ObrotroDirectorTextBox, resourceSet.GetString("ObrotroDirectorTextBox"));
        }

        private void DomainTextBox_Validated(object sender, EventArgs e)
        {
            if (!isDomainEmpty)
            {
                DomainErrorLabel.Text = "";
                DomainErrorPanel.Visible = false;
                EnableValidateButton();
            }
            else
            {
                disableValidateButton();
            }
        }

        private void DirectorPasswordTextBox_Validating(object sender, EventArgs e)
        {
            isPasswordEmpty = EmptyControl(DirectorPasswordTextBox);

            DisplayErrorMessage(PasswordLabel, DirectorPasswordErrorLabel, DirectorPasswordErrorPanel);
        }

        private void DirectorPasswordTextBox_Validated(object sender, EventArgs e)
        {
            if (!isPasswordEmpty)
            {
                DirectorPasswordErrorLabel.Text = "";
                DirectorPasswordErrorPanel.Visible = false;
                EnableValidateButton();
            }
            else
            {
                disableValidateButton();
            }
        }

        /// <summary>
        /// This runs on the UI thread and LogOn blocks until it returns, so the waiting text and
        /// icon set by the caller are forced to paint here first. Without Invalidate, Update and
        /// Refresh the user would see no change until the call finished.
        /// </summary>
        private void CheckDirectorReachability()
        {
            NotificationString.Invalidate();
            NotificationString.Update();
            NotificationString.Refresh();
            NotificationInProgressIcon.Invalidate();
            NotificationInProgressIcon.Update();
            NotificationInProgressIcon.Refresh();

            // LogOn takes no arguments, so the typed values are handed over through these
            // properties first.
            DirectorService.Instance.DirectorUri = ObrotroDirectorTextBox.Text;
            DirectorService.Instance.Domain = DomainTextBox.Text;
            DirectorService.Instance.Password = DirectorPasswordTextBox.Text;
            DirectorService.Instance.UserName = DirectorUsernameTextBox.Text;

            // A null result means success; the string codes tested below select the failure
            // message.
            String LogOnResult = DirectorService.Instance.LogOn();
            
            // The flags are read only after the dialog closes. When the user declines, the
            // certificate globals are reset so the next check prompts again, and the site list
            // stays as the caller emptied it.
            if (Globals.DirectorCertificate != null && Globals.DirectorCertificateInsecure)
            {
                // The dialog is modal over this form, and the user's choice is read from
                // Globals.ProceedWithInvalidCertDir once it closes.
                certificate certificatewarning = new certificate(true)
                {
                    StartPosition = FormStartPosition.CenterParent
                };
                certificatewarning.ShowDialog(this);

                if (Globals.ProceedWithInvalidCertDir == false)
                {
                    NotificationInProgressIcon.Visible = false;
                    NotificationFailureIcon.Visible = true;
                    NotificationString.Text = "";
                    Globals.DirectorCertificate = null;
                    Globals.DirectorCertificateInsecure = false;
                    return;
                }
                // The certificate was refused until the user accepted it, so the logon runs again.
                LogOnResult = DirectorService.Instance.LogOn();
            }


            // The invalid-certificate flag is checked before the logon result and cleared after
            // reporting, so it does not carry into the next check.
            if (Globals.DirectorCertificateInvalid)
            {
                // This branch leaves NotificationString.Visible as it is; the click handler has
                // already made it visible before the check.
                NotificationInProgressIcon.Visible = false;
                NotificationFailureIcon.Visible = true;
                Globals.DirectorCertificateInvalid = false;
                NotificationString.Text = resourceSet.GetString("SslInvalid");
            }
            else if (LogOnResult == "DirectorNotRechable")
            {
                NotificationInProgressIcon.Visible = false;
                NotificationFailureIcon.Visible = true;
                NotificationString.Visible = true;
                NotificationString.Text = resourceSet.GetString("DirectorNotReachable");
            }
            else if (LogOnResult == "DirectorAuthFailure")
            {
                NotificationInProgressIcon.Visible = false;
                NotificationFailureIcon.Visible = true;
                NotificationString.Visible = true;
                NotificationString.Text = resourceSet.GetString("DirectorCredentialsInvalid");
            }
            else if (LogOnResult == null)
            {
                // Sites are fetched only after a successful logon (null result). Binding them
                // replaces the placeholder, which is what lets the caller enable Next.
                try
                {
                    // Fetched while still logged on; LogOff runs only when fetching and binding
                    // both succeed.
                    GetFeatureEnabledSitesResponse SitesResponse = DirectorService.Instance.GetFeatureEnabledSites();
                    // An empty site list leaves SitesBox with no items, so SitesBoxPopulated is
                    // false and Next stays off even though the logon worked.
                    SitesBox.DataSource = SitesResponse.GetFeatureEnabledSitesResult.Sites;
                    NotificationFailureIcon.Visible = false;
                    NotificationInProgressIcon.Visible = false;
                    NotificationSuccessIcon.Visible = true;
                    NotificationString.Text = resourceSet.GetString("ValidCredentials");
                    DirectorService.Instance.LogOff();
                }
                catch (Exception ex)
                {
                    NotificationInProgressIcon.Visible = false;
                    NotificationFailureIcon.Visible = true;
                    NotificationString.Visible = true;
                    NotificationString.Text = resourceSet.GetString("DirectorNotReachable");
                    // The exception details go only to the log; the user sees the unreachable
                    // message.
                    LogFactory.Instance.Info(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread like the on-premises check, so the waiting text and icon are
        /// painted before any blocking call.
        /// </summary>
        private void CheckCloudDirectorReachability()
        {
            CloudNotificationString.Invalidate();
            CloudNotificationString.Update();
            CloudNotificationString.Refresh();
            CloudNotificationInProgressIcon.Invalidate();
            CloudNotificationInProgressIcon.Update();
            CloudNotificationInProgressIcon.Refresh();

            // Reachability is checked before any credentials are handed to the service, so an
            // unreachable service gets its own message and the service is left unchanged.
            if (!Utility.CheckCloudServiceRechability("https://trust.citrixworkspacesapi.[domain]/", formData.Region))
            {
                CloudNotificationInProgressIcon.Visible = false;
                CloudNotificationFailureIcon.Visible = true;
                CloudNotificationString.Visible = true;
                CloudNotificationString.Text = resourceSet.GetString("TrustServiceNotRechable");
                return;
            }

            // LogOnCloud takes no arguments, so the cloud values are handed over through these
            // properties first.
            DirectorService.Instance.ClientId = CloudClientIDTextBox.Text;
            DirectorService.Instance.SecretKey = CloudSecretKeyTextBox.Text;
            DirectorService.Instance.CustomerId = CloudCustomerNameTextBox.Text;
            // Staging and region come from formData, not from controls on this form.
            DirectorService.Instance.Staging = formData.Stage;
            DirectorService.Instance.Region = formData.Region;

            // Besides the on-premises codes, the cloud logon can return CloudAuthFailure or
            // AppProbingNotEnabled, each with its own message.
            string LogOnResult = DirectorService.Instance.LogOnCloud();

            // Same certificate flow as the on-premises check, reporting on the cloud notification
            // items.
            if (Globals.DirectorCertificate != null && Globals.DirectorCertificateInsecure)
            {
                certificate certificatewarning = new certificate(true)
                {
                    StartPosition = FormStartPosition.CenterParent
                };
                certificatewarning.ShowDialog(this);

                if (Globals.ProceedWithInvalidCertDir == false)
                {
                    CloudNotificationString.Text = "";
                    CloudNotificationInProgressIcon.Visible = false;
                    CloudNotificationFailureIcon.Visible = true;
                    Globals.DirectorCertificate = null;
                    Globals.DirectorCertificateInsecure = false;
                    return;
                }
                // The certificate was refused until the user accepted it, so the logon runs again.
                LogOnResult = DirectorService.Instance.LogOnCloud();
            }


            if (Globals.DirectorCertificateInvalid)
            {
                Globals.DirectorCertificateInvalid = false;
                CloudNotificationInProgressIcon.Visible = false;
                CloudNotificationFailureIcon.Visible = true;
                CloudNotificationString.Text = resourceSet.GetString("SslInvalid");
            }
            else if (LogOnResult == "DirectorNotRechable")
            {
                CloudNotificationInProgressIcon.Visible = false;
                CloudNotificationFailureIcon.Visible = true;
                CloudNotificationString.Visible = true;
                CloudNotificationString.Text = resourceSet.GetString("DirectorNotReachable");
            }
            else if (LogOnResult == "DirectorAuthFailure")
            {
                CloudNotificationInProgressIcon.Visible = false;
                CloudNotificationFailureIcon.Visible = true;
                CloudNotificationString.Visible = true;
                CloudNotificationString.Text = resourceSet.GetString("DirectorCredentialsInvalid");
            }
            else if (LogOnResult == "CloudAuthFailure")
            {
                CloudNotificationInProgressIcon.Visible = false;
                CloudNotificationFailureIcon.Visible = true;
                CloudNotificationString.Visible = true;
                CloudNotificationString.Text = resourceSet.GetString("CloudAuthFailure");
            }
            else if (LogOnResult == "AppProbingNotEnabled")
            {
                CloudNotificationInProgressIcon.Visible = false;
                CloudNotificationFailureIcon.Visible = true;
                CloudNotificationString.Visible = true;
                CloudNotificationString.Text = resourceSet.GetString("AppProbingNotEnabled");
            }
            else if (LogOnResult == null)
            {
                try
                {
                    GetFeatureEnabledSitesResponse SitesResponse = DirectorService.Instance.GetFeatureEnabledSites();
                    // As in the on-premises check, the bound sites replace the placeholder, which
                    // is what lets the caller enable Next.
                    SitesBox.DataSource = SitesResponse.GetFeatureEnabledSitesResult.Sites;
                    CloudNotificationFailureIcon.Visible = false;
                    CloudNotificationInProgressIcon.Visible = false;
                    CloudNotificationString.Text = resourceSet.GetString("ValidCredentials");
                    CloudNotificationSuccessIcon.Visible = true;
                    DirectorService.Instance.LogOff();
                }
                catch (Exception ex)
                {
                    CloudNotificationInProgressIcon.Visible = false;
                    CloudNotificationFailureIcon.Visible = true;
                    CloudNotificationString.Visible = true;
                    // A plain case-sensitive substring match on the exception text picks the
                    // "access denied" message; anything else is reported as unreachable.
                    if (ex.Message.Contains("Access Denied"))
                        CloudNotificationString.Text = resourceSet.GetString("AccessDenied");
                    else
                        CloudNotificationString.Text = resourceSet.GetString("DirectorNotReachable");
                    LogFactory.Instance.Info(ex.ToString());
                }
            }
        }

        private void EnableSitesBox()
        {
            SiteLabel.ForeColor = Color.FromArgb(23, 23, 23);
            SitesBox.Enabled = true;
        }

        /// <summary>
        /// The site list counts as filled only when its first item is not the placeholder. The
        /// placeholder has Id "0" and the localized SelectedSiteLabel name, and both must match for
        /// it to count. An empty list, or a first item that is not a SiteItem, counts as not
        /// filled.
        /// </summary>
        private bool SitesBoxPopulated()
        {
            if (SitesBox.Items.Count == 0)
            {
                return false;
            }
            // as gives null for an item of another type, so the type test below fails for it and
            // the list counts as not filled.
            var thisFirstItem = SitesBox.Items[0] as SiteItem;
            if (thisFirstItem is SiteItem)
            {
                // check object is legitimate Site
                return (!(thisFirstItem.Name.Equals(resourceSet.GetString("SelectedSiteLabel", configCulture)) && thisFirstItem.Id.Equals("0")));
            }
            return false;
        }

        /// <summary>
        /// The button stays disabled while the blocking check runs. The typed credentials are
        /// stored in formData whatever the result, so they survive going back a step.
        /// </summary>
        private void CloudValidateCredentialsButton_Click(object sender, EventArgs e)
        {
            CloudValidateCredentialsButton.Enabled = false;
            // Old sites are cleared first, so SitesBoxPopulated afterwards reflects only this
            // check.
            DisableNextAndSites();
            // Old result icons are hidden and the waiting text is set before the check, which then
            // forces them to paint.
            CloudNotificationFailureIcon.Visible = false;
            CloudNotificationSuccessIcon.Visible = false;
            CloudNotificationInProgressIcon.Visible = true;
            CloudNotificationString.Visible = true;
            CloudNotificationString.Text = resourceSet.GetString("WaitingButton");

            // check Connection to Director
            CheckCloudDirectorReachability();
            // Turned back on whatever the result, so the user can try again.
            CloudValidateCredentialsButton.Enabled = true;

            // After a success the bound sites make this true; after any failure the list holds
            // only the placeholder put back by DisableNextAndSites, so Next stays off.
            if (SitesBoxPopulated())
            {
                NextButton.Enabled = true;
                EnableSitesBox();
            }

            formData.CloudCustomerId = CloudCustomerNameTextBox.Text;
            formData.CloudClientID = CloudClientIDTextBox.Text;
            formData.CloudSecretKey = CloudSecretKeyTextBox.Text;
        }

        /// <summary>
        /// Same flow as the cloud button. Next and the site list are enabled only when the check
        /// left real sites in the list.
        /// </summary>
        private void ValidateCredentialsButton_Click(object sender, EventArgs e)
        {
            ValidateCredentialsButton.Enabled = false;
            DisableNextAndSites();
            NotificationFailureIcon.Visible = false;
            NotificationSuccessIcon.Visible = false;
            NotificationInProgressIcon.Visible = true;
            NotificationString.Visible = true;
            NotificationString.Text = resourceSet.GetString("WaitingButton");

            // check Connection to Director
            CheckDirectorReachability();
            ValidateCredentialsButton.Enabled = true;

            // Same rule as the cloud button: only a list bound by a successful check enables Next.
            if (SitesBoxPopulated())
            {
                NextButton.Enabled = true;
                EnableSitesBox();
            }

            formData.ObrotroDirectorURL = ObrotroDirectorTextBox.Text;
            formData.ObrotroDirectorUsername = DirectorUsernameTextBox.Text;
            formData.ObrotroDirectorDomain = DomainTextBox.Text;
            formData.ObrotroDirectorPassword = DirectorPasswordTextBox.Text;
        }

        /// <summary>
        /// A null selected value is sent as "-1". Only the chosen mode's credentials are kept; the
        /// other mode's fields are nulled so the agent receives a single set.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            // With a bound list, SelectedValue comes from the Id member named by ValueMember, and
            // SitesBox.Text shows the Name member named by DisplayMember.
            formData.ObrotroSiteId = (SitesBox.SelectedValue == null) ? "-1" : SitesBox.SelectedValue.ToString();
            formData.ObrotroSiteName = (SitesBox.Text == null) ? "-1" : SitesBox.Text;

            if (CloudCheckBoxToggleOnButton.Checked == false)
            {
                formData.ObrotroDirectorURL = ObrotroDirectorTextBox.Text;
                formData.ObrotroDirectorUsername = DirectorUsernameTextBox.Text;
                formData.ObrotroDirectorDomain = DomainTextBox.Text;
                formData.ObrotroDirectorPassword = DirectorPasswordTextBox.Text;
                formData.CloudCustomerId = null;
                formData.CloudClientID = null;
                formData.CloudSecretKey = null;
            }
            else
            {
                formData.ObrotroDirectorURL = null;
                formData.ObrotroDirectorUsername = null;
                formData.ObrotroDirectorDomain = null;
                formData.ObrotroDirectorPassword = null;
                formData.CloudCustomerId = CloudCustomerNameTextBox.Text;
                formData.CloudClientID = CloudClientIDTextBox.Text;
                formData.CloudSecretKey = CloudSecretKeyTextBox.Text;
            }

            // Saved so Load restores the same mode when this step is opened again.
            formData.CloudCheckBoxChecked = CloudCheckBoxToggleOnButton.Checked;

            var logger = LogFactory.Instance;
            // agentStored starts true because the reset exchange is optional; directorStored
            // starts false, so any failure before the last reply counts as not stored.
            bool agentStored = true, directorStored = false;

            try
            {
                // Built after formData was updated above, so the other mode's fields are null
                // here.
                DirectorConfigData newDirConfigData = new DirectorConfigData();

                newDirConfigData.Domain = formData.ObrotroDirectorDomain;
                newDirConfigData.Password = formData.ObrotroDirectorPassword;
                newDirConfigData.SiteId = formData.ObrotroSiteId;
                newDirConfigData.SiteName = formData.ObrotroSiteName;
                newDirConfigData.Url = formData.ObrotroDirectorURL;
                newDirConfigData.UserName = formData.ObrotroDirectorUsername;
                newDirConfigData.ClientId = formData.CloudClientID;
                newDirConfigData.ClientSecret = formData.CloudSecretKey;
                newDirConfigData.CustomerId = formData.CloudCustomerId;

                // All three exchanges use the same pipe name, and each opens its own connection. A
                // request is one line: the numeric request code followed directly by its
                // serialized payload. The reply is one line. Connect waits up to 30 seconds and
                // throws if no server answers; the catch below handles that.
                using var PipeClient = new NamedPipeClientStream(".", Communication.PipeName, PipeDirection.InOut, PipeOptions.None);
                PipeClient.Connect(30000);
                var pipeReader = new StreamReader(PipeClient);
                var pipeWriter = new StreamWriter(PipeClient);
                // "{}" is an empty payload; only the request code matters for this read.
                pipeWriter.WriteLine((int)Communication.ConfigDataRequest.GetConfigData + "{}");
                pipeWriter.Flush();
                // ReadLine blocks until the other end writes a whole line or closes the pipe.
                var response = pipeReader.ReadLine();
                AllConfigData configData = DeserializeHelper.Instance.GetAllConfigData(response);
                DirectorConfigData dirConfigData = configData.dirConfigData;
                AgentConfigData agentConfigData = configData.agentConfigData;
                // Each exchange closes its writer, reader and pipe before the next connects; the
                // using declaration disposes the pipe again when the try block ends.
                pipeWriter.Close();
                pipeReader.Close();
                PipeClient.Dispose();

                // When nothing is stored yet (dirConfigData null), no reset is sent. Otherwise the
                // agent configuration is sent back with Id -1 when the site changed, or when the
                // URL changed in on-premises mode. In cloud mode Url is null here, so only the
                // site is compared. SiteId is never null because NextButton_Click falls back to
                // "-1".
                if (dirConfigData != null)
                {
                    if ((newDirConfigData.Url != null && !newDirConfigData.Url.Equals(dirConfigData.Url))
                                || !newDirConfigData.SiteId.Equals(dirConfigData.SiteId))
                    {
                        using var PipeClient1 = new NamedPipeClientStream(".", Communication.PipeName, PipeDirection.InOut, PipeOptions.None);
                        PipeClient1.Connect(30000);
                        var pipeReader1 = new StreamReader(PipeClient1);
                        var pipeWriter1 = new StreamWriter(PipeClient1);

                        // Id is the only field changed; the rest of the agent configuration is
                        // sent back as it was read.
                        agentConfigData.Id = -1;
                        string agentConfigDataAgentRequest = SerializeHelper.Instance.GetConfigDataAgentRequest(agentConfigData);
                        pipeWriter1.WriteLine((int)Communication.ConfigDataRequest.SetConfigDataAgent + agentConfigDataAgentRequest);
                        pipeWriter1.Flush();
                        var response1 = pipeReader1.ReadLine();
                        // A reply other than "True" or "False" (case-insensitive) makes bool.Parse
                        // throw, and control passes to the catch.
                        agentStored = bool.Parse(response1);
                        pipeWriter1.Close();
                        pipeReader1.Close();
                        PipeClient1.Dispose();
                    }
                }

                using var PipeClient2 = new NamedPipeClientStream(".", Communication.PipeName, PipeDirection.InOut, PipeOptions.None);
                PipeClient2.Connect(30000);
                var pipeReader2 = new StreamReader(PipeClient2);
                var pipeWriter2 = new StreamWriter(PipeClient2);
                
                // The new configuration is always sent, whether or not the reset exchange ran.
                string configDataDirRequest = SerializeHelper.Instance.GetConfigDataDirRequest(newDirConfigData);
                pipeWriter2.WriteLine((int)Communication.ConfigDataRequest.SetConfigDataDir + configDataDirRequest);
                pipeWriter2.Flush();
                var response2 = pipeReader2.ReadLine();
                // Parsed the same way as the reset reply, so a reply that is not True or False
                // also ends in the catch.
                directorStored = bool.Parse(response2);
                pipeWriter2.Close();
                pipeReader2.Close();
                PipeClient2.Dispose();
            }
            catch (Exception ex)
            {
                // Any failure in the exchanges, including a connect timeout or an unparsable
                // reply, lands here; the flags keep whatever they held at that moment, so the
                // check below decides whether the page stays open.
                MessageBox.Show(ex.ToString());
                logger.Info(ex.Message);
                logger.Info(ex.StackTrace);
            }

            // A failed or refused save keeps this page open, with the failure in the notification
            // of the current mode.
            if (!agentStored || !directorStored)
            {
                if (CloudCheckBoxToggleOnButton.Checked)
                {
                    CloudNotificationSuccessIcon.Visible = false;
                    CloudNotificationFailureIcon.Visible = true;
                    CloudNotificationString.Text = resourceSet.GetString("ConfigNotStored");
                }
                else
                {
                    NotificationSuccessIcon.Visible = false;
                    NotificationFailureIcon.Visible = true;
                    NotificationString.Text = resourceSet.GetString("ConfigNotStored");
                }
                return;
            }

            ViewSummary viewSummary = new ViewSummary(Location, WindowState, Size, formData);
            Hide();
            viewSummary.Show();
        }

        /// <summary>
        /// Up and Down move focus backwards and forwards through tab stops, including nested
        /// controls, wrapping at either end.
        /// </summary>
        private void Control_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                SelectNextControl((Control)sender, false, true, true, true);
            }
            if (e.KeyCode == Keys.Down)
            {
                SelectNextControl((Control)sender, true, true, true, true);
            }
        }

        private bool PlaceholderControl(TextBox textbox, string matchText)
        {
            // An exact, case-sensitive comparison: text that only starts with the placeholder does
            // not count.
            return (textbox.Text == matchText);
        }

        /// <summary>
        /// KeyDown and KeyPress are both wired here. The placeholder is removed before the key's
        /// character lands, then the Validating/Validated pair runs. On an empty box Validated
        /// writes the placeholder back, so it is removed a second time; otherwise the typed
        /// character would be appended to the placeholder text.
        /// </summary>
        private void ObrotroDirectorTextBox_KeyPress(object sender, EventArgs e)
        {
            if (PlaceholderControl(ObrotroDirectorTextBox, resourceSet.GetString("ObrotroDirectorTextBox")))
            {
                // The text equals the placeholder here, so Replace leaves ""; this assignment
                // raises TextChanged, which darkens the text and drops the site list.
                ObrotroDirectorTextBox.Text = ObrotroDirectorTextBox.Text.Replace(resourceSet.GetString("ObrotroDirectorTextBox"), "");
            }
            // Both KeyDown and KeyPress are raised before the character is inserted, so these
            // checks see the text as it was before the key.
            ObrotroDirectorTextBox_Validating(sender, e);
            ObrotroDirectorTextBox_Validated(sender, e);

            if (PlaceholderControl(ObrotroDirectorTextBox, resourceSet.GetString("ObrotroDirectorTextBox")))
            {
                ObrotroDirectorTextBox.Text = ObrotroDirectorTextBox.Text.Replace(resourceSet.GetString("ObrotroDirectorTextBox"), "");
            }
        }

        private void ObrotroDirectorTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Control_KeyUp(sender, e);
        }

        private void DirectorUsernameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Control_KeyUp(sender, e);
        }

        private void CloudClientID_KeyUp(object sender, KeyEventArgs e)
        {
            Control_KeyUp(sender, e);
        }

        private void DomainTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Control_KeyUp(sender, e);
        }

        private void DirectorPasswordTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Control_KeyUp(sender, e);
        }

        /// <summary>
        /// Earlier wizard steps are hidden rather than closed, so closing this form alone would
        /// leave them alive; the application is exited instead, which closes them all.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Close();
            Application.Exit();
        }

        private void MinButton_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void MaxButton_Click(object sender, EventArgs e)
        {
            Maximize(false);
        }

        /// <summary>
        /// Resets the flag and clears the error, then revalidates at once, so the error shows only
        /// while the box is empty. The site list is dropped because the credentials changed.
        /// </summary>
        private void DirectorUsernameTextBox_TextChanged(object sender, EventArgs e)
        {
            isUsernameEmpty = true;
            DirectorUsernameErrorLabel.Text = "";
            DirectorUsernameErrorPanel.Visible = false;

            DirectorUsernameTextBox_Validating(sender, e);
            DirectorUsernameTextBox_Validated(sender, e);
            DisableNextAndSites();
        }

        /// <summary>
        /// The disable check runs last, so an emptied cloud field always turns the cloud check
        /// button off, even after Validated enabled it.
        /// </summary>
        private void CloudClientID_TextChanged(object sender, EventArgs e)
        {
            isCloudClientIDEmpty = true;
            CloudClientIDErrorLabel.Text = "";
            CloudClientIDErrorPanel.Visible = false;

            CloudClientID_Validating(sender, e);
            CloudClientID_Validated(sender, e);
            DisableCloudValidateButton();
        }

        private void DirectorUsernameTextBox_KeyPress(object sender, EventArgs e)
        {
            DirectorUsernameTextBox_Validating(sender, e);
            DirectorUsernameTextBox_Validated(sender, e);
        }

        private void DomainTextBox_TextChanged(object sender, EventArgs e)
        {
            isDomainEmpty = true;
            DomainErrorLabel.Text = "";
            DomainErrorPanel.Visible = false;

            DomainTextBox_Validating(sender, e);
            DomainTextBox_Validated(sender, e);
            DisableNextAndSites();
        }

        private void DomainTextBox_KeyPress(object sender, EventArgs e)
        {
            DomainTextBox_Validating(sender, e);
            DomainTextBox_Validated(sender, e);
        }

        private void DirectorPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            isPasswordEmpty = true;
            DirectorPasswordErrorLabel.Text = "";
            DirectorPasswordErrorPanel.Visible = false;

            DirectorPasswordTextBox_Validating(sender, e);
            DirectorPasswordTextBox_Validated(sender, e);
            DisableNextAndSites();
        }

        private void DirectorPasswordTextBox_KeyPress(object sender, EventArgs e)
        {
            DirectorPasswordTextBox_Validating(sender, e);
            DirectorPasswordTextBox_Validated(sender, e);
        }

        private void ObrotroDirectorTextBox_OnEnter(object sender, EventArgs e)
        {
            // Tabbing into the box raises Enter but not Click, so the placeholder selection is
            // dropped here as well.
            DisableSelection(ObrotroDirectorTextBox, resourceSet.GetString("ObrotroDirectorTextBox"));
        }

        /// <summary>
        /// When the box shows the placeholder, any selection is dropped and the caret goes to the
        /// start, so entering the box does not highlight the placeholder text.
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
        /// Clicking a panel or the window background does not move focus, so Validating would never
        /// fire for the focused box. This runs the focused field's Validating/Validated pair by
        /// hand, then clears ActiveControl. Any other active control is only unfocused.
        /// </summary>
        private void RemoveFocus(object sender, EventArgs e)
        {
            if (ActiveControl == DirectorUsernameTextBox)
            {
                DirectorUsernameTextBox_Validating(sender, e);
                DirectorUsernameTextBox_Validated(sender, e);
            }
            else if (ActiveControl == DomainTextBox)
            {
                DomainTextBox_Validating(sender, e);
                DomainTextBox_Validated(sender, e);
            }
            else if (ActiveControl == ObrotroDirectorTextBox)
            {
                ObrotroDirectorTextBox_Validating(sender, e);
                ObrotroDirectorTextBox_Validated(sender, e);
            }
            else if (ActiveControl == DirectorPasswordTextBox)
            {
                DirectorPasswordTextBox_Validating(sender, e);
                DirectorPasswordTextBox_Validated(sender, e);
            }
            else if (ActiveControl == CloudClientIDTextBox)
            {
                CloudClientID_Validating(sender, e);
                CloudClientID_Validated(sender, e);
            }
            else if (ActiveControl == CloudCustomerNameTextBox)
            {
                CloudCustomerNameTextBox_Validating(sender, e);
                CloudCustomerNameTextBox_Validated(sender, e);
            }
            else if (ActiveControl == CloudSecretKeyTextBox)
            {
                CloudSecretKeyTextBox_Validating(sender, e);
                CloudSecretKeyTextBox_Validated(sender, e);
            }
            // Clearing ActiveControl leaves no control focused, so the next click into a box moves
            // focus to it again.
            ActiveControl = null;
        }

        /// <summary>
        /// These wrappers all forward to RemoveFocus; panel1, panel2, TopPanel and the form
        /// background are wired to theirs in InitializeComponent.
        /// </summary>
        private void LeftPanelRemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void TopBorderPanelRemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void BottomPanelRemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void RightPanelRemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void RightBottomPanel_1RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void RightBottomPanel_2RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void LeftBottomPanel_1RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void RightTopPanel_2RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void RightTopPanel_1RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void LeftTopPanel_1RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void LeftTopPanel_2RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void LeftBottomPanel_2RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void panel1RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void TopPanelRemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void panel2RemoveFocus(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void RemoveFocusWindow(object sender, EventArgs e)
        {
            RemoveFocus(sender, e);
        }

        private void CloudSecretKeyTextBox_Validating(object sender, EventArgs e)
        {
            isCloudSecretKeyEmpty = EmptyControl(CloudSecretKeyTextBox);

            DisplayErrorMessage(CloudSecretKeyLabel, CloudSecretKeyErrorLabel, CloudSecretKeyErrorPanel);
        }

        private void CloudSecretKeyTextBox_Validated(object sender, EventArgs e)
        {
            if (!isCloudSecretKeyEmpty)
            {
                CloudSecretKeyErrorLabel.Text = "";
                CloudSecretKeyErrorPanel.Visible = false;
                EnableCloudValidateButton();
            }
            else
            {
                DisableCloudValidateButton();
            }
        }

        private void CloudSecretKeyTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Control_KeyUp(sender, e);
        }

        private void CloudSecretKeyTextBox_TextChanged(object sender, EventArgs e)
        {
            isCloudSecretKeyEmpty = true;
            CloudSecretKeyErrorLabel.Text = "";
            CloudSecretKeyErrorPanel.Visible = false;

            CloudSecretKeyTextBox_Validating(sender, e);
            CloudSecretKeyTextBox_Validated(sender, e);
            DisableCloudValidateButton();
        }

        private void CloudCustomerNameTextBox_Validating(object sender, EventArgs e)
        {
            isCloudCustomerNameEmpty = EmptyControl(CloudCustomerNameTextBox);

            DisplayErrorMessage(CloudCustomerNameLabel, CloudCustomerNameErrorLabel, CloudCustomerNameErrorPanel);
        }

        private void CloudCustomerNameTextBox_Validated(object sender, EventArgs e)
        {
            if (!isCloudCustomerNameEmpty)
            {
                CloudCustomerNameErrorLabel.Text = "";
                CloudCustomerNameErrorPanel.Visible = false;
                EnableCloudValidateButton();
            }
            else
            {
                DisableCloudValidateButton();
            }
        }

        private void CloudCustomerNameTextBox_TextChanged(object sender, EventArgs e)
        {
            isCloudCustomerNameEmpty = true;
            CloudCustomerNameErrorLabel.Text = "";
            CloudCustomerNameErrorPanel.Visible = false;

            CloudCustomerNameTextBox_Validating(sender, e);
            CloudCustomerNameTextBox_Validated(sender, e);
            DisableCloudValidateButton();
        }

        private void CloudCustomerNameTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Control_KeyUp(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it releases the tooltip together with the
            // form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // base.Dispose runs in both cases, so the form and its child controls are released as
            // well.
            base.Dispose(disposing);
        }

        /// <summary>
        /// resourceSet and configCulture are set first because every control's text reads from
        /// them. configCulture is the UI culture at construction. The URL placeholder is read
        /// without it and is later compared as an exact string.
        /// </summary>
        public void InitializeComponent()
        {
            resourceSet = new ResourceManager("ProbeEndpointUI.Properties.ProbeEndpointUIStrings", typeof(ProbeEndpointUI.ProbeEndpointUIStrings).Assembly);
            configCulture = Thread.CurrentThread.CurrentUICulture;
            components = new Container();
            toolTip1 = new ToolTip(components);
            panel1 = new Panel();
            DividingLineLabel = new Label();
            SummaryIcon = new CustomButton();
            DisplayProbeResultIcon = new CustomButton();
            SFIcon = new CustomButton();
            ViewSummaryNavLabel = new Label();
            ProbeResultDisplayNavLabelk = new Label();
            StorefrontCredentialsNavLabel = new Label();
            DomainTextBox = new TextBox();
            DomainLabel = new Label();
            DirectorUsernameTextBox = new TextBox();
            DirectorUsernameLabel = new Label();
            ObrotroDirectorTextBox = new TextBox();
            ObrotroDirectorErrorPanel = new Panel();
            ObrotroDirectorErrorImage = new Label();
            ObrotroDirectorLabel = new Label();
            CloudCheckBoxPanel = new Panel();
            CloudCheckBoxToggleOnButton = new RadioButton();
            CloudCheckBoxToggleOffButton = new RadioButton();
            CloudClientIDTextBox = new TextBox();
            CloudClientIDLabel = new Label();
            CloudSecretKeyTextBox = new TextBox();
            CloudSecretKeyLabel = new Label();
            CloudCustomerNameTextBox = new TextBox();
            CloudCustomerNameErrorPanel = new Panel();
            CloudCustomerNameErrorImage = new Label();
            CloudCustomerNameErrorLabel = new Label();
            CloudCustomerNameLabel = new Label();
            CloudValidateCredentialsButton = new CustomRoundedButton(Color.White, Color.FromArgb(5, 117, 138), 25);
            ViewProbeResultLabel = new Label();
            DirectorPasswordTextBox = new TextBox();
            PasswordLabel = new Label();
            SiteLabel = new Label();
            Sitename = new ListBox();
            ValidateCredentialsButton = new CustomRoundedButton(Color.White, Color.FromArgb(5, 117, 138), 25);
            SitesBox = new ComboBox();
            TopPanel = new Panel();
            CloseButton = new CustomButton();
            MinButton = new CustomButton();
            ProbeAgentLabel = new Label();
            panel2 = new Panel();
            NextButton = new CustomRoundedButton(Color.White, Color.FromArgb(5, 117, 138), 40);
            DomainErrorPanel = new Panel();
            DomainErrorImage = new Label();
            DomainErrorLabel = new Label();
            DirectorUsernameErrorPanel = new Panel();
            DirectorUsernameErrorImage = new Label();
            DirectorUsernameErrorLabel = new Label();
            CloudSecretKeyErrorPanel = new Panel();
            CloudSecretKeyErrorImage = new Label();
            CloudSecretKeyErrorLabel = new Label();
            CloudClientIDErrorPanel = new Panel();
            CloudClientIDErrorImage = new Label();
            CloudClientIDErrorLabel = new Label();
            ObrotroDirectorErrorLabel = new Label();
            DirectorPasswordErrorPanel = new Panel();
            DirectorPasswordErrorImage = new Label();
            DirectorPasswordErrorLabel = new Label();
            MaxButton = new CustomButton();
            NotificationString = new Label();
            NotificationSuccessIcon = new Label();
            NotificationFailureIcon = new Label();
            NotificationInProgressIcon = new Label();
            CloudNotificationInProgressIcon = new Label();
            CloudNotificationString = new Label();
            CloudNotificationSuccessIcon = new Label();
            CloudNotificationFailureIcon = new Label();
            panel1.SuspendLayout();
            TopPanel.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();

            DividingLineLabel.BackColor = Color.FromArgb(243, 243, 243);
            DividingLineLabel.AutoSize = false;
            DividingLineLabel.Location = new Point(256, 0);
            DividingLineLabel.Name = "ViewSummaryNavLabel";
            DividingLineLabel.Size = new Size(2, 1548);

            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            panel1.BackColor = Color.FromArgb(255, 255, 255);
            panel1.Controls.Add(SummaryIcon);
            panel1.Controls.Add(DisplayProbeResultIcon);
            panel1.Controls.Add(SFIcon);
            panel1.Controls.Add(ViewSummaryNavLabel);
            panel1.Controls.Add(ProbeResultDisplayNavLabelk);
            panel1.Controls.Add(StorefrontCredentialsNavLabel);
            panel1.Controls.Add(DividingLineLabel);
            panel1.Location = new Point(0, 40);
            panel1.Name = "panel1";
            panel1.Size = new Size(258, 552);
            panel1.TabStop = false;
            panel1.Click += new EventHandler(panel1RemoveFocus);

            SummaryIcon.BackgroundImage = Resources.Summary__unselected;
            SummaryIcon.BackgroundImageLayout = ImageLayout.None;
            SummaryIcon.FlatAppearance.MouseDownBackColor = Color.Transparent;
            SummaryIcon.FlatAppearance.MouseOverBackColor = Color.Transparent;
            SummaryIcon.FlatStyle = FlatStyle.Flat;
            SummaryIcon.FlatAppearance.BorderSize = 0;
            SummaryIcon.Location = new Point(16, 114);
            SummaryIcon.Name = "SummaryIcon";
            SummaryIcon.Size = new Size(25, 25);
            SummaryIcon.UseVisualStyleBackColor = true;
            SummaryIcon.TabStop = false;

            DisplayProbeResultIcon.BackgroundImage = Resources.Proberesult_Display;
            DisplayProbeResultIcon.BackgroundImageLayout = ImageLayout.None;
            DisplayProbeResultIcon.FlatAppearance.BorderSize = 0;
            DisplayProbeResultIcon.FlatAppearance.MouseDownBackColor = Color.FromArgb(244, 244, 244);
            DisplayProbeResultIcon.FlatAppearance.MouseOverBackColor = Color.FromArgb(244, 244, 244);
            DisplayProbeResultIcon.FlatStyle = FlatStyle.Flat;
            DisplayProbeResultIcon.Location = new Point(16, 70);
            DisplayProbeResultIcon.Name = "DisplayProbeResultIcon";
            DisplayProbeResultIcon.Size = new Size(25, 25);
            DisplayProbeResultIcon.UseVisualStyleBackColor = true;
            DisplayProbeResultIcon.TabStop = false;

            SFIcon.BackgroundImage = Resources.Success;
            SFIcon.BackgroundImageLayout = ImageLayout.None;
            SFIcon.FlatAppearance.BorderColor = Color.FromArgb(244, 244, 244);
            SFIcon.FlatAppearance.BorderSize = 0;
            SFIcon.FlatAppearance.MouseDownBackColor = Color.FromArgb(244, 244, 244);
            SFIcon.FlatAppearance.MouseOverBackColor = Color.FromArgb(244, 244, 244);
            SFIcon.FlatStyle = FlatStyle.Flat;
            SFIcon.Location = new Point(16, 26);
            SFIcon.Name = "SFIcon";
            SFIcon.Size = new Size(25, 25);
            SFIcon.UseVisualStyleBackColor = true;
            SFIcon.TabStop = false;
            SFIcon.Click += new EventHandler(StorefrontCredentialsNavLabel_Click);
            SFIcon.Cursor = Cursors.Hand;

            ViewSummaryNavLabel.AutoSize = false;
            ViewSummaryNavLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ViewSummaryNavLabel.ForeColor = Color.FromArgb(0, 0, 0);
            ViewSummaryNavLabel.Location = new Point(52, 117);
            ViewSummaryNavLabel.Name = "ViewSummaryNavLabel";
            ViewSummaryNavLabel.Size = new Size(180, 40);
            ViewSummaryNavLabel.Text = resourceSet.GetString("ViewSummaryNavLabel", configCulture);
            ViewSummaryNavLabel.TabStop = false;

            ProbeResultDisplayNavLabelk.AutoSize = false;
            ProbeResultDisplayNavLabelk.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ProbeResultDisplayNavLabelk.ForeColor = Color.FromArgb(0, 1, 0);
            ProbeResultDisplayNavLabelk.Location = new Point(52, 64);
            ProbeResultDisplayNavLabelk.Name = "ProbeResultDisplayNavLabelk";
            ProbeResultDisplayNavLabelk.Size = new Size(180, 40);
            ProbeResultDisplayNavLabelk.Text = resourceSet.GetString("ProbeResultDisplayNavLabelk", configCulture);

            StorefrontCredentialsNavLabel.AutoSize = false;
            StorefrontCredentialsNavLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            StorefrontCredentialsNavLabel.ForeColor = Color.FromArgb(0, 1, 0);
            StorefrontCredentialsNavLabel.Location = new Point(52, 20);
            StorefrontCredentialsNavLabel.Name = "StorefrontCredentialsNavLabel";
            StorefrontCredentialsNavLabel.Size = new Size(180, 40);
            StorefrontCredentialsNavLabel.Text = resourceSet.GetString("StorefrontCredentialsNavLabel", configCulture);
            StorefrontCredentialsNavLabel.Click += new EventHandler(StorefrontCredentialsNavLabel_Click);
            StorefrontCredentialsNavLabel.Cursor = Cursors.Hand;

            DomainTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DomainTextBox.ForeColor = Color.FromArgb(23, 23, 23);
            DomainTextBox.Location = new Point(294, 370);
            DomainTextBox.Name = "DomainTextBox";
            DomainTextBox.Size = new Size(332, 27);
            DomainTextBox.TabIndex = 4;
            DomainTextBox.TextChanged += new EventHandler(DomainTextBox_TextChanged);
            DomainTextBox.KeyUp += new KeyEventHandler(DomainTextBox_KeyUp);
            DomainTextBox.Validating += new CancelEventHandler(DomainTextBox_Validating);
            DomainTextBox.Validated += new EventHandler(DomainTextBox_Validated);

            DomainErrorPanel.AutoSize = true;
            DomainErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            DomainErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DomainErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            DomainErrorPanel.Location = new Point(294, 397);
            DomainErrorPanel.Name = "DomainErrorPanel";
            DomainErrorPanel.Size = new Size(332, 29);
            DomainErrorPanel.Controls.Add(DomainErrorImage);
            DomainErrorPanel.Controls.Add(DomainErrorLabel);
            DomainErrorPanel.Visible = false;

            DomainErrorImage.AutoSize = false;
            DomainErrorImage.BackColor = Color.Transparent;
            DomainErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            DomainErrorImage.Location = new Point(8, 5);
            DomainErrorImage.Size = new Size(17, 17);
            DomainErrorImage.Image = Resources.alertErrorMsg;

            DomainErrorLabel.AutoSize = true;
            DomainErrorLabel.BackColor = Color.Transparent;
            DomainErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            DomainErrorLabel.Location = new Point(33, 4);
            DomainErrorLabel.Size = new Size(267, 17);
            DomainErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);

            DomainLabel.AutoSize = true;
            DomainLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            DomainLabel.ForeColor = Color.FromArgb(23, 23, 23);
            DomainLabel.Location = new Point(292, 347);
            DomainLabel.Name = "DomainLabel";
            DomainLabel.Size = new Size(70, 23);
            DomainLabel.Text = resourceSet.GetString("DomainLabel", configCulture);

            DirectorUsernameTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DirectorUsernameTextBox.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorUsernameTextBox.Location = new Point(294, 208);
            DirectorUsernameTextBox.Name = "DirectorUsernameTextBox";
            DirectorUsernameTextBox.Size = new Size(332, 27);
            DirectorUsernameTextBox.TabIndex = 1;
            DirectorUsernameTextBox.TextChanged += new EventHandler(DirectorUsernameTextBox_TextChanged);
            DirectorUsernameTextBox.KeyUp += new KeyEventHandler(DirectorUsernameTextBox_KeyUp);
            DirectorUsernameTextBox.Validating += new CancelEventHandler(DirectorUsernameTextBox_Validating);
            DirectorUsernameTextBox.Validated += new EventHandler(DirectorUsernameTextBox_Validated);

            DirectorUsernameErrorPanel.AutoSize = true;
            DirectorUsernameErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            DirectorUsernameErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DirectorUsernameErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorUsernameErrorPanel.Location = new Point(294, 235);
            DirectorUsernameErrorPanel.Name = "DirectorUsernameErrorPanel";
            DirectorUsernameErrorPanel.Size = new Size(332, 29);
            DirectorUsernameErrorPanel.Controls.Add(DirectorUsernameErrorImage);
            DirectorUsernameErrorPanel.Controls.Add(DirectorUsernameErrorLabel);
            DirectorUsernameErrorPanel.Visible = false;

            DirectorUsernameErrorImage.AutoSize = false;
            DirectorUsernameErrorImage.BackColor = Color.Transparent;
            DirectorUsernameErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorUsernameErrorImage.Location = new Point(8, 5);
            DirectorUsernameErrorImage.Size = new Size(17, 17);
            DirectorUsernameErrorImage.Image = Resources.alertErrorMsg;

            DirectorUsernameErrorLabel.AutoSize = true;
            DirectorUsernameErrorLabel.BackColor = Color.Transparent;
            DirectorUsernameErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorUsernameErrorLabel.Location = new Point(33, 4);
            DirectorUsernameErrorLabel.Size = new Size(267, 17);
            DirectorUsernameErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);

            DirectorUsernameLabel.AutoSize = true;
            DirectorUsernameLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            DirectorUsernameLabel.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorUsernameLabel.Location = new Point(292, 185);
            DirectorUsernameLabel.Name = "DirectorUsernameLabel";
            DirectorUsernameLabel.Size = new Size(92, 23);
            DirectorUsernameLabel.Text = resourceSet.GetString("DirectorUsernameLabel", configCulture);

            ObrotroDirectorTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ObrotroDirectorTextBox.ForeColor = Color.FromArgb(118, 118, 118);
            ObrotroDirectorTextBox.Location = new Point(294, 127);
            ObrotroDirectorTextBox.Name = "ObrotroDirectorTextBox";
            ObrotroDirectorTextBox.Size = new Size(332, 27);
            ObrotroDirectorTextBox.TabIndex = 0;
            ObrotroDirectorTextBox.Text = resourceSet.GetString("ObrotroDirectorTextBox");
            ObrotroDirectorTextBox.TextChanged += new EventHandler(ObrotroDirectorTextBox_TextChanged);
            ObrotroDirectorTextBox.KeyUp += new KeyEventHandler(ObrotroDirectorTextBox_KeyUp);
            ObrotroDirectorTextBox.Validating += new CancelEventHandler(ObrotroDirectorTextBox_Validating);
            ObrotroDirectorTextBox.Validated += new EventHandler(ObrotroDirectorTextBox_Validated);
            ObrotroDirectorTextBox.Click += new EventHandler(ObrotroDirectorTextBox_OnClick);
            ObrotroDirectorTextBox.Enter += new EventHandler(ObrotroDirectorTextBox_OnEnter);
            ObrotroDirectorTextBox.KeyPress += new KeyPressEventHandler(ObrotroDirectorTextBox_KeyPress);
            ObrotroDirectorTextBox.KeyDown += new KeyEventHandler(ObrotroDirectorTextBox_KeyPress);
            ObrotroDirectorTextBox.LostFocus += new EventHandler(ObrotroDirectorTextBox_LostFocus);

            ObrotroDirectorErrorPanel.AutoSize = true;
            ObrotroDirectorErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            ObrotroDirectorErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ObrotroDirectorErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            ObrotroDirectorErrorPanel.Location = new Point(294, 154);
            ObrotroDirectorErrorPanel.Name = "ObrotroDirectorErrorPanel";
            ObrotroDirectorErrorPanel.Size = new Size(332, 29);
            ObrotroDirectorErrorPanel.Controls.Add(ObrotroDirectorErrorImage);
            ObrotroDirectorErrorPanel.Controls.Add(ObrotroDirectorErrorLabel);
            ObrotroDirectorErrorPanel.Visible = false;

            ObrotroDirectorErrorImage.AutoSize = false;
            ObrotroDirectorErrorImage.BackColor = Color.Transparent;
            ObrotroDirectorErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            ObrotroDirectorErrorImage.Location = new Point(8, 5);
            ObrotroDirectorErrorImage.Size = new Size(17, 17);
            ObrotroDirectorErrorImage.Image = Resources.alertErrorMsg;

            ObrotroDirectorErrorLabel.AutoSize = true;
            ObrotroDirectorErrorLabel.BackColor = Color.Transparent;
            ObrotroDirectorErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            ObrotroDirectorErrorLabel.Location = new Point(33, 4);
            ObrotroDirectorErrorLabel.Size = new Size(267, 17);
            ObrotroDirectorErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);

            ObrotroDirectorLabel.AutoSize = true;
            ObrotroDirectorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ObrotroDirectorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            ObrotroDirectorLabel.Location = new Point(292, 104);
            ObrotroDirectorLabel.Name = "ObrotroDirectorLabel";
            ObrotroDirectorLabel.Size = new Size(150, 23);
            ObrotroDirectorLabel.Text = resourceSet.GetString("ObrotroDirectorLabel", configCulture);

            CloudClientIDTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudClientIDTextBox.ForeColor = Color.FromArgb(23, 23, 23);
            CloudClientIDTextBox.Location = new Point(294, 127);
            CloudClientIDTextBox.Name = "CloudClientID";
            CloudClientIDTextBox.Size = new Size(332, 27);
            CloudClientIDTextBox.TabIndex = 0;
            CloudClientIDTextBox.TextChanged += new EventHandler(CloudClientID_TextChanged);
            CloudClientIDTextBox.KeyUp += new KeyEventHandler(CloudClientID_KeyUp);
            CloudClientIDTextBox.Validating += new CancelEventHandler(CloudClientID_Validating);
            CloudClientIDTextBox.Validated += new EventHandler(CloudClientID_Validated);
            CloudClientIDTextBox.Visible = false;

            CloudClientIDErrorPanel.AutoSize = true;
            CloudClientIDErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            CloudClientIDErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudClientIDErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudClientIDErrorPanel.Location = new Point(294, 154);
            CloudClientIDErrorPanel.Name = "CloudClientIDErrorPanel";
            CloudClientIDErrorPanel.Size = new Size(332, 29);
            CloudClientIDErrorPanel.Controls.Add(CloudClientIDErrorImage);
            CloudClientIDErrorPanel.Controls.Add(CloudClientIDErrorLabel);
            CloudClientIDErrorPanel.Visible = false;

            CloudClientIDErrorImage.AutoSize = false;
            CloudClientIDErrorImage.BackColor = Color.Transparent;
            CloudClientIDErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            CloudClientIDErrorImage.Location = new Point(8, 5);
            CloudClientIDErrorImage.Size = new Size(17, 17);
            CloudClientIDErrorImage.Image = Resources.alertErrorMsg;

            CloudClientIDErrorLabel.AutoSize = true;
            CloudClientIDErrorLabel.BackColor = Color.Transparent;
            CloudClientIDErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudClientIDErrorLabel.Location = new Point(33, 4);
            CloudClientIDErrorLabel.Size = new Size(267, 17);
            CloudClientIDErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);

            CloudClientIDLabel.AutoSize = true;
            CloudClientIDLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            CloudClientIDLabel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudClientIDLabel.Location = new Point(292, 104);
            CloudClientIDLabel.Name = "CloudClientIDLabel";
            CloudClientIDLabel.Size = new Size(92, 23);
            CloudClientIDLabel.Text = resourceSet.GetString("CloudClientIDLabel", configCulture);
            CloudClientIDLabel.Visible = false;

            CloudSecretKeyTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudSecretKeyTextBox.ForeColor = Color.Black;
            CloudSecretKeyTextBox.Location = new Point(294, 208);
            CloudSecretKeyTextBox.Name = "CloudSecretKey";
            CloudSecretKeyTextBox.Size = new Size(332, 27);
            CloudSecretKeyTextBox.TabIndex = 1;
            CloudSecretKeyTextBox.Text = resourceSet.GetString("CloudSecretKey");
            CloudSecretKeyTextBox.Visible = false;
            CloudSecretKeyTextBox.UseSystemPasswordChar = true;
            CloudSecretKeyTextBox.TextChanged += new EventHandler(CloudSecretKeyTextBox_TextChanged);
            CloudSecretKeyTextBox.KeyUp += new KeyEventHandler(CloudSecretKeyTextBox_KeyUp);
            CloudSecretKeyTextBox.Validating += new CancelEventHandler(CloudSecretKeyTextBox_Validating);
            CloudSecretKeyTextBox.Validated += new EventHandler(CloudSecretKeyTextBox_Validated);

            CloudSecretKeyErrorPanel.AutoSize = true;
            CloudSecretKeyErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            CloudSecretKeyErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudSecretKeyErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudSecretKeyErrorPanel.Location = new Point(294, 235);
            CloudSecretKeyErrorPanel.Name = "CloudSecretKeyErrorPanel";
            CloudSecretKeyErrorPanel.Size = new Size(332, 29);
            CloudSecretKeyErrorPanel.Controls.Add(CloudSecretKeyErrorImage);
            CloudSecretKeyErrorPanel.Controls.Add(CloudSecretKeyErrorLabel);
            CloudSecretKeyErrorPanel.Visible = false;

            CloudSecretKeyErrorImage.AutoSize = false;
            CloudSecretKeyErrorImage.BackColor = Color.Transparent;
            CloudSecretKeyErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            CloudSecretKeyErrorImage.Location = new Point(8, 5);
            CloudSecretKeyErrorImage.Size = new Size(17, 17);
            CloudSecretKeyErrorImage.Image = Resources.alertErrorMsg;

            CloudSecretKeyErrorLabel.AutoSize = true;
            CloudSecretKeyErrorLabel.BackColor = Color.Transparent;
            CloudSecretKeyErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudSecretKeyErrorLabel.Location = new Point(33, 4);
            CloudSecretKeyErrorLabel.Size = new Size(267, 17);
            CloudSecretKeyErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);

            CloudSecretKeyLabel.AutoSize = true;
            CloudSecretKeyLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            CloudSecretKeyLabel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudSecretKeyLabel.Location = new Point(292, 185);
            CloudSecretKeyLabel.Name = "ObrotroCloudSecretKeyLabel";
            CloudSecretKeyLabel.Size = new Size(150, 23);
            CloudSecretKeyLabel.Text = resourceSet.GetString("ObrotroCloudSecretKeyLabel", configCulture);
            CloudSecretKeyLabel.Visible = false;

            CloudCustomerNameTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudCustomerNameTextBox.ForeColor = Color.FromArgb(23, 23, 23);
            CloudCustomerNameTextBox.Location = new Point(294, 289);
            CloudCustomerNameTextBox.Name = "CloudCustomerName";
            CloudCustomerNameTextBox.Size = new Size(332, 27);
            CloudCustomerNameTextBox.TabIndex = 2;
            CloudCustomerNameTextBox.TextChanged += new EventHandler(CloudCustomerNameTextBox_TextChanged);
            CloudCustomerNameTextBox.KeyUp += new KeyEventHandler(CloudCustomerNameTextBox_KeyUp);
            CloudCustomerNameTextBox.Validating += new CancelEventHandler(CloudCustomerNameTextBox_Validating);
            CloudCustomerNameTextBox.Validated += new EventHandler(CloudCustomerNameTextBox_Validated);
            CloudCustomerNameTextBox.Visible = false;

            CloudCustomerNameErrorPanel.AutoSize = true;
            CloudCustomerNameErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            CloudCustomerNameErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudCustomerNameErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudCustomerNameErrorPanel.Location = new Point(294, 316);
            CloudCustomerNameErrorPanel.Name = "CloudCustomerNameErrorPanel";
            CloudCustomerNameErrorPanel.Size = new Size(332, 29);
            CloudCustomerNameErrorPanel.Controls.Add(CloudCustomerNameErrorImage);
            CloudCustomerNameErrorPanel.Controls.Add(CloudCustomerNameErrorLabel);
            CloudCustomerNameErrorPanel.Visible = false;

            CloudCustomerNameErrorImage.AutoSize = false;
            CloudCustomerNameErrorImage.BackColor = Color.Transparent;
            CloudCustomerNameErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            CloudCustomerNameErrorImage.Location = new Point(8, 5);
            CloudCustomerNameErrorImage.Size = new Size(17, 17);
            CloudCustomerNameErrorImage.Image = Resources.alertErrorMsg;

            CloudCustomerNameErrorLabel.AutoSize = true;
            CloudCustomerNameErrorLabel.BackColor = Color.Transparent;
            CloudCustomerNameErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudCustomerNameErrorLabel.Location = new Point(33, 4);
            CloudCustomerNameErrorLabel.Size = new Size(267, 17);
            CloudCustomerNameErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);

            CloudCustomerNameLabel.AutoSize = true;
            CloudCustomerNameLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            CloudCustomerNameLabel.ForeColor = Color.FromArgb(23, 23, 23);
            CloudCustomerNameLabel.Location = new Point(292, 266);
            CloudCustomerNameLabel.Name = "CloudCustomerNameLabel";
            CloudCustomerNameLabel.Size = new Size(92, 23);
            CloudCustomerNameLabel.Text = resourceSet.GetString("CloudCustomerNameLabel", configCulture);
            CloudCustomerNameLabel.Visible = false;

            ViewProbeResultLabel.AutoSize = true;
            ViewProbeResultLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ViewProbeResultLabel.ForeColor = Color.FromArgb(23, 23, 23);
            ViewProbeResultLabel.Location = new Point(292, 53);
            ViewProbeResultLabel.Name = "ViewProbeResultLabel";
            ViewProbeResultLabel.Size = new Size(273, 19);
            ViewProbeResultLabel.Text = resourceSet.GetString("ViewProbeResultLabel", configCulture);

            CloudCheckBoxPanel.AutoSize = true;
            CloudCheckBoxPanel.Location = new Point(294, 72);
            CloudCheckBoxPanel.Size = new Size(286, 36);
            CloudCheckBoxPanel.Name = "CloudCheckBoxPanel";
            CloudCheckBoxPanel.Controls.Add(CloudCheckBoxToggleOnButton);
            CloudCheckBoxPanel.Controls.Add(CloudCheckBoxToggleOffButton);

            CloudCheckBoxToggleOnButton.AutoSize = true;
            CloudCheckBoxToggleOnButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudCheckBoxToggleOnButton.ForeColor = Color.FromArgb(23, 23, 23);
            CloudCheckBoxToggleOnButton.Location = new Point(155, 0);
            CloudCheckBoxToggleOnButton.Size = new Size(140, 36);
            CloudCheckBoxToggleOnButton.Text = resourceSet.GetString("ProbeResultCheckBoxYesCloud", configCulture);
            CloudCheckBoxToggleOnButton.Name = "CloudCheckBoxToggleOnButton";
            CloudCheckBoxToggleOnButton.Click += new EventHandler(CheckBoxClicked);

            CloudCheckBoxToggleOffButton.AutoSize = true;
            CloudCheckBoxToggleOffButton.Checked = true;
            CloudCheckBoxToggleOffButton.Location = new Point(0, 0);
            CloudCheckBoxToggleOffButton.Size = new Size(100, 36);
            CloudCheckBoxToggleOffButton.Text = resourceSet.GetString("ProbeResultCheckBoxNoCloud", configCulture);
            CloudCheckBoxToggleOffButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudCheckBoxToggleOffButton.ForeColor = Color.FromArgb(23, 23, 23);
            CloudCheckBoxToggleOffButton.Name = "CloudCheckBoxToggleOffButton";
            CloudCheckBoxToggleOffButton.Click += new EventHandler(CheckBoxClicked);

            DirectorPasswordTextBox.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DirectorPasswordTextBox.ForeColor = Color.Black;
            DirectorPasswordTextBox.Location = new Point(294, 289);
            DirectorPasswordTextBox.Name = "DirectorPasswordTextBox";
            DirectorPasswordTextBox.Size = new Size(332, 27);
            DirectorPasswordTextBox.TabIndex = 2;
            DirectorPasswordTextBox.UseSystemPasswordChar = true;
            DirectorPasswordTextBox.TextChanged += new EventHandler(DirectorPasswordTextBox_TextChanged);
            DirectorPasswordTextBox.KeyUp += new KeyEventHandler(DirectorPasswordTextBox_KeyUp);
            DirectorPasswordTextBox.Validating += new CancelEventHandler(DirectorPasswordTextBox_Validating);
            DirectorPasswordTextBox.Validated += new EventHandler(DirectorPasswordTextBox_Validated);

            PasswordLabel.AutoSize = true;
            PasswordLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            PasswordLabel.ForeColor = Color.FromArgb(23, 23, 23);
            PasswordLabel.Location = new Point(292, 266);
            PasswordLabel.Name = "PasswordLabel";
            PasswordLabel.Size = new Size(81, 23);
            PasswordLabel.Text = resourceSet.GetString("PasswordLabel", configCulture);

            DirectorPasswordErrorPanel.AutoSize = true;
            DirectorPasswordErrorPanel.BackColor = Color.FromArgb(255, 228, 228);
            DirectorPasswordErrorPanel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DirectorPasswordErrorPanel.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorPasswordErrorPanel.Location = new Point(294, 316);
            DirectorPasswordErrorPanel.Name = "DirectorPasswordErrorPanel";
            DirectorPasswordErrorPanel.Size = new Size(332, 29);
            DirectorPasswordErrorPanel.Controls.Add(DirectorPasswordErrorImage);
            DirectorPasswordErrorPanel.Controls.Add(DirectorPasswordErrorLabel);
            DirectorPasswordErrorPanel.Visible = false;

            DirectorPasswordErrorImage.AutoSize = false;
            DirectorPasswordErrorImage.BackColor = Color.Transparent;
            DirectorPasswordErrorImage.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorPasswordErrorImage.Location = new Point(8, 5);
            DirectorPasswordErrorImage.Size = new Size(17, 17);
            DirectorPasswordErrorImage.Image = Resources.alertErrorMsg;

            DirectorPasswordErrorLabel.AutoSize = true;
            DirectorPasswordErrorLabel.BackColor = Color.Transparent;
            DirectorPasswordErrorLabel.ForeColor = Color.FromArgb(23, 23, 23);
            DirectorPasswordErrorLabel.Location = new Point(33, 4);
            DirectorPasswordErrorLabel.Size = new Size(267, 17);
            DirectorPasswordErrorLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);

            SiteLabel.AutoSize = true;
            SiteLabel.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            SiteLabel.ForeColor = Color.FromArgb(23, 23, 23);
            SiteLabel.Location = new Point(292, 428);
            SiteLabel.Name = "SiteLabel";
            SiteLabel.Size = new Size(88, 23);
            SiteLabel.Text = resourceSet.GetString("SiteLabel", configCulture);

            SitesBox.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            SitesBox.ForeColor = Color.FromArgb(118, 118, 118);
            SitesBox.FormattingEnabled = true;
            SitesBox.ItemHeight = 35;
            SitesBox.Location = new Point(292, 453);
            SitesBox.Name = "Sitename";
            SitesBox.Size = new Size(331, 27);
            var defaultSite = new SiteItem() { Id = "0", Name = resourceSet.GetString("SelectedSiteLabel", configCulture) };
            SitesBox.Items.Add(defaultSite);
            SitesBox.SelectedIndex = 0;
            SitesBox.DisplayMember = "Name";
            SitesBox.ValueMember = "Id";
            SitesBox.TabIndex = 6;
            SitesBox.DropDownStyle = ComboBoxStyle.DropDownList;
            SitesBox.FlatStyle = FlatStyle.Standard;
            SitesBox.Enabled = false;

            ValidateCredentialsButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            ValidateCredentialsButton.BackColor = Color.Transparent;
            ValidateCredentialsButton.FlatAppearance.BorderSize = 0;
            ValidateCredentialsButton.FlatStyle = FlatStyle.Flat;
            ValidateCredentialsButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ValidateCredentialsButton.Location = new Point(656, 289);
            ValidateCredentialsButton.Name = "ValidateCredentialsButton";
            ValidateCredentialsButton.Size = new Size(87, 24);
            ValidateCredentialsButton.TabIndex = 3;
            ValidateCredentialsButton.Text = resourceSet.GetString("ValidateCredentialsButton", configCulture);
            ValidateCredentialsButton.UseVisualStyleBackColor = false;
            ValidateCredentialsButton.Cursor = Cursors.Hand;
            ValidateCredentialsButton.Click += new EventHandler(ValidateCredentialsButton_Click);

            CloudValidateCredentialsButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            CloudValidateCredentialsButton.BackColor = Color.Transparent;
            CloudValidateCredentialsButton.FlatAppearance.BorderSize = 0;
            CloudValidateCredentialsButton.FlatStyle = FlatStyle.Flat;
            CloudValidateCredentialsButton.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudValidateCredentialsButton.Location = new Point(656, 289);
            CloudValidateCredentialsButton.Name = "CloudValidateCredentialsButton";
            CloudValidateCredentialsButton.Size = new Size(87, 24);
            CloudValidateCredentialsButton.TabIndex = 5;
            CloudValidateCredentialsButton.Text = resourceSet.GetString("ValidateCredentialsButton", configCulture);
            CloudValidateCredentialsButton.UseVisualStyleBackColor = false;
            CloudValidateCredentialsButton.Cursor = Cursors.Hand;
            CloudValidateCredentialsButton.Click += new EventHandler(CloudValidateCredentialsButton_Click);

            TopPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TopPanel.BackColor = Color.FromArgb(24, 114, 133);
            TopPanel.BackgroundImage = Resources.ConfigFormHeader;
            TopPanel.BackgroundImageLayout = ImageLayout.None;
            TopPanel.Controls.Add(MaxButton);
            TopPanel.Controls.Add(CloseButton);
            TopPanel.Controls.Add(MinButton);
            TopPanel.Controls.Add(ProbeAgentLabel);
            TopPanel.Location = new Point(-1, 0);
            TopPanel.Name = "TopPanel";
            TopPanel.Size = new Size(1098, 40);
            TopPanel.MouseDown += new MouseEventHandler(TopPanel_MouseDown);
            TopPanel.MouseMove += new MouseEventHandler(TopPanel_MouseMove);
            TopPanel.MouseUp += new MouseEventHandler(TopPanel_MouseUp);
            TopPanel.TabStop = false;
            TopPanel.Click += new EventHandler(TopPanelRemoveFocus);

            CloseButton.BackColor = Color.Transparent;
            CloseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CloseButton.FlatAppearance.BorderSize = 0;
            CloseButton.FlatStyle = FlatStyle.Flat;
            CloseButton.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloseButton.ForeColor = Color.Black;
            CloseButton.Location = new Point(1041, 0);
            CloseButton.Name = "CloseButton";
            CloseButton.Size = new Size(40, 40);
            CloseButton.Image = Resources.Close;
            CloseButton.UseVisualStyleBackColor = true;
            CloseButton.FlatAppearance.MouseOverBackColor = Color.Red;
            CloseButton.Click += new EventHandler(CloseButton_Click);
            toolTip1.SetToolTip(CloseButton, resourceSet.GetString("CloseTooltip", configCulture));
            CloseButton.TabStop = false;

            MinButton.BackColor = Color.Transparent;
            MinButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            MinButton.FlatAppearance.BorderSize = 0;
            MinButton.FlatStyle = FlatStyle.Flat;
            MinButton.ForeColor = Color.Black;
            MinButton.Location = new Point(961, 0);
            MinButton.Name = "MinButton";
            MinButton.Size = new Size(40, 40);
            MinButton.Image = Resources.Minimize;
            MinButton.UseVisualStyleBackColor = true;
            MinButton.Click += new EventHandler(MinButton_Click);
            toolTip1.SetToolTip(MinButton, resourceSet.GetString("MinimizeTooltip", configCulture));
            MinButton.TabStop = false;

            ProbeAgentLabel.AutoSize = true;
            ProbeAgentLabel.BackColor = Color.Transparent;
            ProbeAgentLabel.Font = new Font("Segoe UI", 13F, FontStyle.Bold, GraphicsUnit.Pixel);
            ProbeAgentLabel.ForeColor = Color.White;
            ProbeAgentLabel.Location = new Point(15, 10);
            ProbeAgentLabel.Name = "ProbeAgentLabel";
            ProbeAgentLabel.Size = new Size(215, 19);
            ProbeAgentLabel.Text = resourceSet.GetString("ProbeAgentLabel", configCulture);
            ProbeAgentLabel.MouseDown += new MouseEventHandler(WindowTextLabel_MouseDown);
            ProbeAgentLabel.MouseMove += new MouseEventHandler(WindowTextLabel_MouseMove);
            ProbeAgentLabel.MouseUp += new MouseEventHandler(WindowTextLabel_MouseUp);

            panel2.BackColor = Color.FromArgb(243, 243, 243);
            panel2.BackgroundImageLayout = ImageLayout.None;
            panel2.Controls.Add(NextButton);
            panel2.Controls.Add(NotificationFailureIcon);
            panel2.Controls.Add(NotificationString);
            panel2.Controls.Add(NotificationSuccessIcon);
            panel2.Controls.Add(NotificationInProgressIcon);
            panel2.Controls.Add(CloudNotificationInProgressIcon);
            panel2.Controls.Add(CloudNotificationFailureIcon);
            panel2.Controls.Add(CloudNotificationString);
            panel2.Controls.Add(CloudNotificationSuccessIcon);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(258, 521);
            panel2.Name = "panel2";
            panel2.Size = new Size(840, 71);
            panel2.TabStop = false;
            panel2.Click += new EventHandler(panel2RemoveFocus);

            NextButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            NextButton.BackColor = Color.Transparent;
            NextButton.FlatAppearance.BorderSize = 0;
            NextButton.FlatStyle = FlatStyle.Flat;
            NextButton.Font = new Font("Segoe UI", 10.8F, FontStyle.Bold, GraphicsUnit.Point, 0);
            NextButton.ForeColor = Color.White;
            NextButton.Location = new Point(292, 16);
            NextButton.Name = "NextButton";
            NextButton.Size = new Size(96, 40);
            NextButton.TabIndex = 7;
            NextButton.Text = resourceSet.GetString("NextButton", configCulture);
            NextButton.UseVisualStyleBackColor = false;
            NextButton.Click += new EventHandler(NextButton_Click);
            NextButton.Cursor = Cursors.Hand;

            MaxButton.BackColor = Color.Transparent;
            MaxButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            MaxButton.Image = Resources.Maximize;
            MaxButton.FlatAppearance.BorderSize = 0;
            MaxButton.FlatStyle = FlatStyle.Flat;
            MaxButton.ForeColor = Color.Black;
            MaxButton.Location = new Point(1001, 0);
            MaxButton.Name = "MaxButton";
            MaxButton.Size = new Size(40, 40);
            MaxButton.UseVisualStyleBackColor = true;
            MaxButton.Click += new EventHandler(MaxButton_Click);
            if (Environment.OSVersion.Platform == PlatformID.Win32NT) toolTip1.BackColor = Color.Transparent;
            toolTip1.SetToolTip(MaxButton, resourceSet.GetString("MaximizeTooltip", configCulture));
            MaxButton.TabStop = false;

            NotificationSuccessIcon.ForeColor = Color.FromArgb(56, 162, 93);
            NotificationSuccessIcon.Location = new Point(408, 23);
            NotificationSuccessIcon.Image = Resources.SuccessIcon;
            NotificationSuccessIcon.Size = new Size(25, 25);
            NotificationSuccessIcon.Text = "    ";
            NotificationSuccessIcon.Hide();

            NotificationFailureIcon.ForeColor = Color.FromArgb(56, 162, 93);
            NotificationFailureIcon.Location = new Point(408, 23);
            NotificationFailureIcon.Image = Resources.alertErrorLarge;
            NotificationFailureIcon.Size = new Size(25, 25);
            NotificationFailureIcon.Text = "   ";
            NotificationFailureIcon.Visible = false;

            NotificationInProgressIcon.ForeColor = Color.FromArgb(56, 162, 93);
            NotificationInProgressIcon.Location = new Point(408, 23);
            NotificationInProgressIcon.Image = Resources.CredentialsNotif;
            NotificationInProgressIcon.Size = new Size(25, 25);
            NotificationInProgressIcon.Text = "   ";
            NotificationInProgressIcon.Visible = false;

            NotificationString.AutoSize = true;
            NotificationString.ForeColor = Color.FromArgb(23, 23, 23);
            NotificationString.Location = new Point(436, 26);
            NotificationString.Size = new Size(167, 10);
            NotificationString.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            NotificationString.Text = " ";

            CloudNotificationSuccessIcon.ForeColor = Color.FromArgb(56, 162, 93);
            CloudNotificationSuccessIcon.Location = new Point(408, 23);
            CloudNotificationSuccessIcon.Image = Resources.SuccessIcon;
            CloudNotificationSuccessIcon.Size = new Size(25, 25);
            CloudNotificationSuccessIcon.Text = "    ";
            CloudNotificationSuccessIcon.Hide();

            CloudNotificationInProgressIcon.ForeColor = Color.FromArgb(56, 162, 93);
            CloudNotificationInProgressIcon.Location = new Point(408, 23);
            CloudNotificationInProgressIcon.Image = Resources.CredentialsNotif;
            CloudNotificationInProgressIcon.Size = new Size(25, 25);
            CloudNotificationInProgressIcon.Text = "   ";
            CloudNotificationInProgressIcon.Hide();

            CloudNotificationFailureIcon.ForeColor = Color.FromArgb(56, 162, 93);
            CloudNotificationFailureIcon.Location = new Point(408, 23);
            CloudNotificationFailureIcon.Image = Resources.alertErrorLarge;
            CloudNotificationFailureIcon.Size = new Size(25, 25);
            CloudNotificationFailureIcon.Text = "   ";
            CloudNotificationFailureIcon.Hide();

            CloudNotificationString.AutoSize = true;
            CloudNotificationString.ForeColor = Color.FromArgb(23, 23, 23);
            CloudNotificationString.Location = new Point(436, 26);
            CloudNotificationString.Size = new Size(167, 10);
            CloudNotificationString.Font = new Font("Segoe UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            CloudNotificationString.Text = " ";

            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.Window;
            ClientSize = new Size(1098, 592);
            Controls.Add(ValidateCredentialsButton);
            Controls.Add(CloudValidateCredentialsButton);
            Controls.Add(SiteLabel);
            Controls.Add(DirectorPasswordTextBox);
            Controls.Add(PasswordLabel);
            Controls.Add(ViewProbeResultLabel);
            Controls.Add(DomainTextBox);
            Controls.Add(DomainLabel);
            Controls.Add(DirectorUsernameTextBox);
            Controls.Add(DirectorUsernameLabel);
            Controls.Add(CloudClientIDTextBox);
            Controls.Add(CloudClientIDLabel);
            Controls.Add(ObrotroDirectorTextBox);
            Controls.Add(ObrotroDirectorLabel);
            Controls.Add(CloudSecretKeyTextBox);
            Controls.Add(CloudSecretKeyLabel);
            Controls.Add(DomainErrorPanel);
            Controls.Add(DirectorUsernameErrorPanel);
            Controls.Add(ObrotroDirectorErrorPanel);
            Controls.Add(CloudSecretKeyErrorPanel);
            Controls.Add(CloudClientIDErrorPanel);
            Controls.Add(CloudCheckBoxPanel);
            Controls.Add(CloudCustomerNameLabel);
            Controls.Add(CloudCustomerNameTextBox);
            Controls.Add(CloudCustomerNameErrorPanel);
            Controls.Add(DirectorPasswordErrorPanel);
            Controls.Add(panel1);
            Controls.Add(TopPanel);
            Controls.Add(panel2);
            AcceptButton = ValidateCredentialsButton;
            Click += new EventHandler(RemoveFocusWindow);
            Controls.Add(SitesBox);
            ForeColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            Name = "ProbeResultDisplay";
            Text = resourceSet.GetString("TaskBarName", configCulture);
            Icon = Resources.ProbeIcon;
            Load += new EventHandler(ProbeResultDisplay_Load);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            TopPanel.ResumeLayout(true);
            TopPanel.PerformLayout();
            panel2.ResumeLayout(true);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
