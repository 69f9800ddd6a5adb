// Stand-in for the game's server: the asset bundle files (GET bundles/<platform folder>/<filename>,
// under the config's "bundle" Url). The client downloads each bundle its platform's content entry
// names; the stand-in has no bundles built, so a file is that many bytes of nothing.
using System.Linq;
using Proto;

namespace StandInServer
{
	internal static class BundleEndpoints
	{
		/// <summary>GET bundles/{platform}/{filename}: the bundle of that platform folder (Android, iOS, Standalone, Web), 404 for one the content does not list.</summary>
		public static object Bundle(Call c)
		{
			string folder = c.Arg("platform");
			string filename = c.Arg("filename");
			Bundle bundle = c.Game.Content.platforms.Where(p => Folder(p.type) == folder)
				.SelectMany(p => p.bundles).FirstOrDefault(b => b.filename == filename);
			if (bundle == null)
			{
				throw ApiException.NotFound("No bundle " + folder + "/" + filename);
			}
			return new Response { ContentType = "application/octet-stream", Body = new byte[bundle.size] };
		}

		private static string Folder(Platform.Type type)
		{
			switch (type)
			{
				case Platform.Type.ANDROID: return "Android";
				case Platform.Type.IOS: return "iOS";
				case Platform.Type.WEB: return "Web";
				default: return "Standalone";
			}
		}
	}
}
