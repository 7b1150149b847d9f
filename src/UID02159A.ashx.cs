using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>The page the web host calls (UID02159A.ashx): it runs the screen's controller once a request.</summary>
    public class UID02159A : IHttpHandler
    {
        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            UID02159AUI screen = new UID02159AUI();
            screen.OnInit(context);
            screen.Process();
            context.Response.ContentType = "text/html";
            HtmlTextWriter writer = new HtmlTextWriter(context.Response.Output);
            screen.Render(writer);
            writer.Flush();
        }
    }
}
