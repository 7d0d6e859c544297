/*
 * Wraps a text box and a panel so a hosting page can set the box's size in pixels, read or set its
 * text, and switch its layout by a mode name. Width and Height convert between a plain number and
 * a pixel Unit. HtmlModule sets the text mode and shows or hides the panel to match.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Dotnet.Controls
{
    public partial class HtmlEdit : System.Web.UI.UserControl
    {

        private void Page_Load(object sender, System.EventArgs e)
        {
        }


        public void SetControl(System.Web.UI.Control ctrl)
        {

        }
        public void GetControl(System.Web.UI.WebControls.Wizard ctrl)
        {

        }

        #region
        /// <summary>
        /// The getter returns the Unit's number whatever its unit type, while the setter always
        /// stores pixels, so setting 300 yields a 300px box.
        /// </summary>
        public double Width
        {
            get
            {
                return this.content.Width.Value;
            }
            set
            {
                Unit width = new Unit(value, UnitType.Pixel);
                this.content.Width = width;
            }



        }
        public double Height
        {
            get
            {
                return content.Height.Value;
            }

            set
            {
                Unit height = new Unit(value, UnitType.Pixel);
                this.content.Height = height;
            }

        }

        public string Text
        {
            get { return this.content.Text; }
            set { this.content.Text = value; }

        }
        /// <summary>
        /// Matching ignores case, so "MultiLine" works; a name that matches none of the three
        /// leaves the control as it was.
        /// </summary>
        public string HtmlModule
        {
            set
            {
                if (value.ToLower() == "multiline")
                {
                    // Only the multiline mode shows the panel; simplemultiline keeps the multiline
                    // box without it, and singleline hides it too.
                    this.pnlmodule.Visible = true;
                    this.content.TextMode = TextBoxMode.MultiLine;
                }
                if (value.ToLower() == "simplemultiline")
                {
                    this.pnlmodule.Visible = false;
                    this.content.TextMode = TextBoxMode.MultiLine;
                }
                if (value.ToLower() == "singleline")
                {
                    this.pnlmodule.Visible = false;
                    this.content.TextMode = TextBoxMode.SingleLine;
                }
            }
        }

        #endregion
    }
}
