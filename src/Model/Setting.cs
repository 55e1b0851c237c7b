namespace BrabeTia.Model
{
    /// <summary>
    /// Where the bank's API is and the token it issued; Url and UrlToken point at the bank
    /// stand-in on this machine.
    /// </summary>
    public class Setting
    {
        public static string Url = "http://127.0.0.1:5187";
        public static string UrlToken = "http://127.0.0.1:5187/token";
        public static string accesstoken;
    }
}
