/// <summary>
/// iOS build settings: a client source tag, a URL scheme, app IDs and keys for two login services,
/// in-app product identifiers, and a plist fragment built from them.
/// </summary>
public class IosBuildInfo
{
    public const string CLIENT_SRC_TYPE = "i00";

    public const string SCHEME_STR = "com.lovefish.app";
    public const string QQ_APP_ID = "YOUR_QQ_APP_ID";
    public const string QQ_APP_KEY = "YOUR_QQ_APP_KEY";
    public const string WX_APP_ID = "YOUR_WX_APP_ID";
    public const string WX_APP_SECRET = "YOUR_WX_APP_SECRET";

    public static string PLIST_ADD
    {
        get
        {
            // Rebuilt on every read; it registers three URL schemes in order: QQ_APP_ID behind a
            // fixed prefix, then WX_APP_ID, then SCHEME_STR.
            return string.Format(
@"<key>CFBundleURLTypes</key>
	<array>
	<dict>
		<key>CFBundleURLSchemes</key>
		<array>
			<string>tencent{0}</string>
			<string>{1}</string>
			<string>{2}</string>
		</array>
	</dict>
	</array>", QQ_APP_ID, WX_APP_ID, SCHEME_STR);
        }
    }



    public static string[] PRODUCT_IDENTIFIERS = new string[] { 
		"jb_1",	"jb_2",	"jb_3",	"jb_4",	"jb_5",	"jb_6", "lb_4", "lb_2"
	};
}
