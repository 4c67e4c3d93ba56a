/*
 * Holds the app's build settings as compile-time constants: package ids, web and store links,
 * server addresses, target frame rate and protocol version. Because they are const, other
 * assemblies get the values copied in when they compile, so those callers must be rebuilt after a
 * change.
 */
using System.Runtime.CompilerServices;

namespace Game
{
public static class AppConfig
{
	public const string AppIdDebugGeneral = "com.example.triviadebug.general";
	public const string AppIdDebugFootball = "com.example.triviadebug.football";
	
    public const string AppId = "com.example.quizclub";

	public const string LEARN_MORE_URL = "http://quizclub.example/privacy";
	public const string TERMS_OF_SERVICE_URL = "http://quizclub.example/terms";
    public const string PRIVACY_POLICY_URL = "http://quizclub.example/privacy";
    public const string AppWebsite = "https://quizclub.example";
    public const string StoreUrl = "market://details?id=com.example.quizapp";

	public const string ServerBaseAddress = "http://api.triviaserver.example/v1";
	public const string DevServerBaseAddress = "http://dev.triviaserver.example/v1";
    public const int TargetFps = 60;
    public const int GameProtocolVersion = 3;
	public const bool IsDevVersion = false;

	/// <summary>
	/// DefaultServer points at ServerBaseAddress, not DevServerBaseAddress.
	/// </summary>
	public const string DefaultServer = ServerBaseAddress;
}
}
