// Stand-in for the game's server: requests, replies and the route table. Paths are matched
// after dropping the scheme and host of an absolute-form target and collapsing "//" to "/", so
// "player//me?update=true" and "http://127.0.0.1:8085/player/me?update=true" are one route.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ProtoBuf;

namespace StandInServer
{
	public class Request
	{
		public Request(string method, string target, string version, Dictionary<string, string> headers)
		{
			Method = method;
			Target = target;
			Version = version;
			Headers = headers;
			Query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

			string pathAndQuery = target;
			int scheme = pathAndQuery.IndexOf("://", StringComparison.Ordinal);
			if (scheme >= 0 && !pathAndQuery.StartsWith("/", StringComparison.Ordinal))
			{
				int slash = pathAndQuery.IndexOf('/', scheme + 3);
				pathAndQuery = slash >= 0 ? pathAndQuery.Substring(slash) : "/";
			}

			int question = pathAndQuery.IndexOf('?');
			string path = question >= 0 ? pathAndQuery.Substring(0, question) : pathAndQuery;
			if (question >= 0)
			{
				foreach (string pair in pathAndQuery.Substring(question + 1).Split('&'))
				{
					if (pair.Length == 0)
					{
						continue;
					}
					int equals = pair.IndexOf('=');
					string name = Unescape(equals >= 0 ? pair.Substring(0, equals) : pair);
					Query[name] = equals >= 0 ? Unescape(pair.Substring(equals + 1)) : string.Empty;
				}
			}

			Segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Unescape).ToArray();
		}

		public string Method { get; private set; }
		public string Target { get; private set; }
		public string Version { get; private set; }
		public Dictionary<string, string> Headers { get; private set; }
		public string[] Segments { get; private set; }
		public Dictionary<string, string> Query { get; private set; }
		public byte[] Body { get; set; }

		public string Path { get { return string.Join("/", Segments); } }

		public bool ExpectsContinue
		{
			get
			{
				string expect;
				return Headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase);
			}
		}

		public bool KeepAlive
		{
			get
			{
				string connection;
				Headers.TryGetValue("Connection", out connection);
				connection = (connection ?? string.Empty).ToLowerInvariant();
				if (Version == "HTTP/1.0")
				{
					return connection.Contains("keep-alive");
				}
				return !connection.Contains("close");
			}
		}

		public string Header(string name)
		{
			string value;
			return Headers.TryGetValue(name, out value) ? value : null;
		}

		private static string Unescape(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}
	}

	public class Response
	{
		public const string Protobuf = "application/x-protobuf";

		public int Status = 200;
		public string ContentType = Protobuf;
		public byte[] Body;

		public static Response Proto(object message, int status = 200)
		{
			MemoryStream stream = new MemoryStream();
			Serializer.NonGeneric.Serialize(stream, message);
			return new Response { Status = status, Body = stream.ToArray() };
		}

		public static Response Json(string json)
		{
			return new Response { ContentType = "application/json; charset=utf-8", Body = Encoding.UTF8.GetBytes(json) };
		}

		public static Response Empty()
		{
			return new Response { ContentType = "text/plain", Body = new byte[0] };
		}
	}

	/// <summary>Becomes an HTTP error status with a protobuf Proto.Error body.</summary>
	public class ApiException : Exception
	{
		public ApiException(int status, Proto.Error.Code code, string message) : base(message)
		{
			Status = status;
			Code = code;
		}

		public int Status { get; private set; }
		public Proto.Error.Code Code { get; private set; }

		public static ApiException NotFound(string message)
		{
			return new ApiException(404, Proto.Error.Code.NOT_FOUND, message);
		}

		public static ApiException Invalid(string message)
		{
			return new ApiException(400, Proto.Error.Code.INVALID_PARAMETER, message);
		}

		public static ApiException Permission(string message)
		{
			return new ApiException(400, Proto.Error.Code.PERMISSION, message);
		}
	}

	/// <summary>One matched request: its path arguments, query, body and the caller's player.</summary>
	public class Call
	{
		private PlayerState _state;

		internal Call(GameServer server, Request request, Dictionary<string, string> args)
		{
			Server = server;
			Request = request;
			Args = args;
		}

		public GameServer Server { get; private set; }
		public Request Request { get; private set; }
		public Dictionary<string, string> Args { get; private set; }

		internal Game Game { get { return Server.Game; } }

		/// <summary>The calling user's player (see Game.ResolveUser); energy recharge applied.</summary>
		internal PlayerState State
		{
			get
			{
				if (_state == null)
				{
					_state = Game.StateFor(Request);
					_state.Recharge();
				}
				return _state;
			}
		}

		public string Arg(string name)
		{
			return Args[name];
		}

		public int IntArg(string name)
		{
			int value;
			if (!int.TryParse(Args[name], out value))
			{
				throw ApiException.Invalid("Not a number: " + name + "=" + Args[name]);
			}
			return value;
		}

		public string QueryString(string name, string fallback = null)
		{
			string value;
			return Request.Query.TryGetValue(name, out value) ? value : fallback;
		}

		public bool QueryBool(string name)
		{
			return string.Equals(QueryString(name), "true", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The query's number, 0 when absent.</summary>
		public int QueryInt(string name)
		{
			int value;
			int.TryParse(QueryString(name), out value);
			return value;
		}

		/// <summary>Comma-joined list from the query (empty entries dropped).</summary>
		public List<string> QueryList(string name)
		{
			return (QueryString(name) ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
		}

		/// <summary>The protobuf body; an empty body reads as a default message.</summary>
		public T Body<T>() where T : class, new()
		{
			byte[] body = Request.Body ?? new byte[0];
			if (body.Length == 0)
			{
				return new T();
			}
			try
			{
				return Serializer.Deserialize<T>(new MemoryStream(body));
			}
			catch (Exception e)
			{
				throw ApiException.Invalid("Body is not a " + typeof(T).Name + ": " + e.Message);
			}
		}
	}

	internal class Router
	{
		private delegate object Handler(Call call);

		private class Route
		{
			public string Method;
			public string[] Pattern;
			public Handler Handler;
		}

		private readonly GameServer _server;
		private readonly List<Route> _routes = new List<Route>();
		private readonly object _gameLock = new object();

		public Router(GameServer server)
		{
			_server = server;

			Add("POST", "user/login", c => PlayerEndpoints.Login(c));
			Add("GET", "content", c => _server.ContentDown ? throw ApiException.NotFound("The content is not available") : new Response { Body = c.Game.ContentBytes });
			Add("GET", "bundles/{platform}/{filename}", BundleEndpoints.Bundle);
			Add("POST", "log", c => Response.Empty());
			Add("PUT", "log", c => Response.Empty());

			Add("GET", "player/me", PlayerEndpoints.LoadMe);
			Add("GET", "player/poll", PlayerEndpoints.Poll);
			Add("POST", "player/reset", PlayerEndpoints.ResetMe);
			Add("POST", "player/item", PlayerEndpoints.PutItem);
			Add("POST", "player/remove/item", PlayerEndpoints.RemoveItem);
			Add("POST", "player/seen", PlayerEndpoints.Seen);
			Add("POST", "player/locale/{name}", PlayerEndpoints.SetLocale);
			Add("GET", "player/verifyname/{name}", PlayerEndpoints.VerifyName);
			// An empty name leaves no path segment: it is the rename to "", which the endpoints refuse.
			Add("POST", "player/changename/{name?}", PlayerEndpoints.ChangeName);
			Add("GET", "player/{id}", PlayerEndpoints.Load);

			Add("POST", "item/update", ItemEndpoints.Update);
			Add("POST", "item/currency/purchase/{productId}", ItemEndpoints.PurchaseCurrency);
			Add("POST", "item/pack/purchase/{productId}", ItemEndpoints.PurchasePack);
			Add("DELETE", "item/pack/{packId}", ItemEndpoints.ResetPack);
			Add("POST", "item/message/claim", ItemEndpoints.ClaimMessages);
			Add("POST", "item/achievement/claim", ItemEndpoints.ClaimAchievements);
			Add("POST", "item/loginrewards/claim", ItemEndpoints.ClaimLoginRewards);
			Add("POST", "item/campaign/claim/{campaignId}", ItemEndpoints.ClaimCampaignRewards);

			Add("GET", "craft/spec/{itemId}", ItemEndpoints.SpecCraft);
			Add("POST", "craft/commit/{itemId}", ItemEndpoints.Craft);
			Add("GET", "craft/salvage/cost", ItemEndpoints.SalvageCost);
			Add("POST", "craft/salvage/commit", ItemEndpoints.Salvage);

			Add("POST", "campaign/enter", CampaignEndpoints.Enter);
			Add("POST", "campaign/reenter", CampaignEndpoints.ReEnter);
			Add("POST", "campaign/victory/{dungeonId}", CampaignEndpoints.Victory);
			Add("POST", "campaign/defeat/{dungeonId}", CampaignEndpoints.Defeat);
			Add("POST", "campaign/forfeit/{dungeonId}", CampaignEndpoints.Forfeit);
			Add("POST", "campaign/revive", CampaignEndpoints.Revive);
			Add("POST", "campaign/reset/{campaignId}", CampaignEndpoints.ResetCampaign);
			Add("GET", "campaign/poll", CampaignEndpoints.Poll);
			Add("POST", "campaign/story/{sectionId}", CampaignEndpoints.CompleteStorySection);

			Add("GET", "spell/spec/upgrade/{itemId}", CharacterEndpoints.SpellSpecUpgrade);
			Add("GET", "spell/spec/unlock/{skillModelId}", CharacterEndpoints.SpellSpecUnlock);
			Add("POST", "spell/upgrade/{itemId}", CharacterEndpoints.SpellUpgrade);
			Add("POST", "spell/unlock/{skillModelId}", CharacterEndpoints.SpellUnlock);

			Add("POST", "character/{characterId}/item", CharacterEndpoints.PutItem);
			Add("POST", "character/{characterId}/remove/item", CharacterEndpoints.RemoveItem);
			Add("POST", "character/{characterId}/changename/{name?}", CharacterEndpoints.ChangeName);

			Add("GET", "league/leaderboard/{leagueId}", SocialEndpoints.Leaderboard);
			Add("POST", "search/request", SocialEndpoints.RequestAllies);
			Add("POST", "search/code/request", SocialEndpoints.RequestAllyWithCode);
			Add("POST", "search/approve", SocialEndpoints.ApproveAllies);
			Add("POST", "search/refuse", SocialEndpoints.RefuseAllies);
			Add("POST", "search/gift", SocialEndpoints.GiftToAllies);
			Add("POST", "search/facebook", SocialEndpoints.UpdateFacebookInfo);
			Add("POST", "search/invited/facebook", SocialEndpoints.InvitedFacebookAllies);
			Add("GET", "search/rated", SocialEndpoints.FindTopRated);
			Add("GET", "search/ranked", SocialEndpoints.FindTopRanked);

			Add("POST", "advertising/iap/{playerProductId}", SocialEndpoints.PurchasedIap);
		}

		private void Add(string method, string pattern, Handler handler)
		{
			_routes.Add(new Route { Method = method, Pattern = pattern.Split('/'), Handler = handler });
		}

		public Response Handle(Request request)
		{
			try
			{
				// Any path with a "config" segment, whatever host it was sent to: the JSON config.
				if (request.Segments.Take(request.Segments.Length - 1).Contains("config"))
				{
					return Response.Json(_server.Game.ConfigJson());
				}

				string method = request.Method == "HEAD" ? "GET" : request.Method;
				bool pathMatched = false;
				foreach (Route route in _routes)
				{
					Dictionary<string, string> args = Match(route.Pattern, request.Segments);
					if (args == null)
					{
						continue;
					}
					pathMatched = true;
					if (route.Method != method)
					{
						continue;
					}

					object result;
					lock (_gameLock)
					{
						result = route.Handler(new Call(_server, request, args));
					}
					return result as Response ?? Response.Proto(result);
				}

				throw ApiException.NotFound((pathMatched ? "No " + request.Method + " for " : "No such path: ") + "/" + request.Path);
			}
			catch (ApiException e)
			{
				return Response.Proto(new Proto.Error { code = e.Code, message = e.Message }, e.Status);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Stand-in server: " + request.Method + " " + request.Target + " failed: " + e);
				return Response.Proto(new Proto.Error { code = Proto.Error.Code.INTERNAL, message = e.Message }, 500);
			}
		}

		/// <summary>The path arguments when the segments match the pattern, else null. A last "{name?}" may
		/// match no segment: its argument is then "".</summary>
		private static Dictionary<string, string> Match(string[] pattern, string[] segments)
		{
			bool optional = pattern[pattern.Length - 1].EndsWith("?}", StringComparison.Ordinal);
			if (pattern.Length != segments.Length && !(optional && pattern.Length == segments.Length + 1))
			{
				return null;
			}
			Dictionary<string, string> args = new Dictionary<string, string>();
			for (int i = 0; i < pattern.Length; i++)
			{
				if (pattern[i].StartsWith("{", StringComparison.Ordinal))
				{
					args[pattern[i].Trim('{', '}', '?')] = i < segments.Length ? segments[i] : string.Empty;
				}
				else if (pattern[i] != segments[i])
				{
					return null;
				}
			}
			return args;
		}
	}
}
