// Stand-in for AjaxControlToolkit's Rating control (the toolkit is not served here):
// five stars, the first CurrentRating filled, each a postback link unless ReadOnly.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class RatingEventArgs : EventArgs
    {
        public RatingEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    public class Rating : WebControl, IPostBackEventHandler
    {
        public event EventHandler<RatingEventArgs> Changed;

        public Rating() : base(HtmlTextWriterTag.Span)
        {
        }

        public int CurrentRating
        {
            get { return (int)(ViewState["CurrentRating"] ?? 0); }
            set { ViewState["CurrentRating"] = value; }
        }

        public bool ReadOnly
        {
            get { return (bool)(ViewState["ReadOnly"] ?? false); }
            set { ViewState["ReadOnly"] = value; }
        }

        public string Tag
        {
            get { return (string)ViewState["Tag"]; }
            set { ViewState["Tag"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Always draws five text stars; the toolkit's Rating takes the count from MaxRating
            // and styles its stars through CSS classes.
            for (int star = 1; star <= 5; star++)
            {
                string text = star <= CurrentRating ? "\u2605" : "\u2606";
                if (ReadOnly)
                {
                    writer.Write("<span class=\"star\">" + text + "</span>");
                    continue;
                }
                string postBack = Page.ClientScript.GetPostBackEventReference(this, star.ToString());
                writer.Write("<a class=\"star\" href=\"#\" onclick=\"" + postBack + ";return false;\">" + text + "</a>");
            }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (!ReadOnly && Changed != null)
                Changed(this, new RatingEventArgs(eventArgument));
        }
    }

    /// <summary>
    /// Adds nothing; the toolkit's version can combine script files.
    /// </summary>
    public class ToolkitScriptManager : ScriptManager
    {
    }
}
