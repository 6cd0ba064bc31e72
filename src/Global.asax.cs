namespace ASP
{
    /// <summary>
    /// The site's application class, registered by Global.asax. Pages reach it through their
    /// ApplicationInstance property.
    /// </summary>
    public class GlobalParam : System.Web.HttpApplication
    {
    }
}
