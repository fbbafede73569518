/*
 * The app's version, compared with the remote config's "version-key" ("major.minor").
 */
namespace com.draritec.lib
{
	public static class Build
	{
		public static int major = 1;
		public static int minor = 0;
	}
}
