using System;
using System.IO;
using Foundation;
using Proto;
using Service;
using StandInServer;
using UnityStubs;
using Xunit;

// Unity's engine state (the frame loop, the scene) is one per process: no test runs alongside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the stand-in server once for the service tests, on a free port. The client's config
	/// URL names a host that is not here, so HTTP_PROXY sends it to the stand-in: HttpClient reads the
	/// variable once per process, so it is set before the first request.
	/// </summary>
	public sealed class StandInServerFixture : IDisposable
	{
		public StandInServerFixture()
		{
			Server = new GameServer();
			Server.Start(0);
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + Server.Port);
			Environment.SetEnvironmentVariable("UNITY_STUBS_PREFS", Path.Combine(Path.GetTempPath(), "service-tests-prefs-" + Guid.NewGuid().ToString("N") + ".json"));
		}

		public GameServer Server { get; private set; }

		public void Dispose()
		{
			Server.Stop();
		}
	}

	/// <summary>
	/// The frame loop is one per process, so these tests run alone.
	/// </summary>
	[CollectionDefinition("StandInServer", DisableParallelization = true)]
	public class StandInServerCollection : ICollectionFixture<StandInServerFixture>
	{
	}

	/// <summary>
	/// The client's service layer against the stand-in server: config, login, content and player
	/// requests go over HTTP with protobuf bodies, and their tasks complete on the frame loop.
	/// </summary>
	[Collection("StandInServer")]
	public class ServiceTests
	{
		public ServiceTests()
		{
			// Fresh managers for each test: the config, login and content load again.
			Loop.Reset();
		}

		private static T Complete<T>(Task<T> task)
		{
			Assert.True(Loop.RunUntil(() => task.IsCompleted, 20f), "the request did not complete");
			return task.Result;
		}

		private static byte[] LoadMyPlayerBytes()
		{
			UserManager user = UserManager.Instance;
			Assert.True(Loop.RunUntil(() => user.LoggedIn, 20f), "login did not complete");
			Task<PlayerOrPatch> load = ServiceManager.Instance.Player.LoadMe(true, UnityEngine.SystemInfo.deviceUniqueIdentifier);
			PlayerOrPatch reply = Complete(load);
			Assert.True(load.IsSuccess, load.IsFaulted ? load.Exception.Message : null);
			Assert.NotNull(reply.player);
			return reply.player;
		}

		private static Proto.Player Decode(byte[] bytes)
		{
			return (Proto.Player)new ProtoSerializer().Deserialize(new MemoryStream(bytes), null, typeof(Proto.Player));
		}

		[Fact]
		public void PatchAppliesOverThePreviousBytes()
		{
			byte[] previous = LoadMyPlayerBytes();
			string locale = Decode(previous).localeName == "de" ? "fr" : "de";
			byte[] next = Complete(ServiceManager.Instance.Player.SetLocale(locale)).player;

			// The reply the server would send as a patch: the bytes both share are copied from the
			// previous ones, the rest is sent as data.
			int prefix = 0;
			while (prefix < previous.Length && prefix < next.Length && previous[prefix] == next[prefix])
			{
				prefix++;
			}
			int suffix = 0;
			while (suffix < previous.Length - prefix && suffix < next.Length - prefix && previous[previous.Length - 1 - suffix] == next[next.Length - 1 - suffix])
			{
				suffix++;
			}
			byte[] middle = new byte[next.Length - prefix - suffix];
			Array.Copy(next, prefix, middle, 0, middle.Length);
			Patch patch = new Patch();
			patch.instructions.Add(new PatchDataOrCopy { offset = 0, length = prefix });
			patch.instructions.Add(new PatchDataOrCopy { data = middle });
			patch.instructions.Add(new PatchDataOrCopy { offset = previous.Length - suffix, length = suffix });
			Assert.True(middle.Length < next.Length);

			byte[] patched = new Patcher<Proto.Player>().apply(previous, patch);

			Assert.Equal(next, patched);
			Assert.Equal(locale, Decode(patched).localeName);
		}

		[Fact]
		public void ErrorReplySurfacesAsServiceException()
		{
			// Spell calls handle their own errors, so the failure reaches the caller's task.
			Task<Proto.Item> load = ServiceManager.Instance.Spell.SpecUnlock(987654);
			Complete(load);

			Assert.True(load.IsFaulted);
			ServiceException exception = Assert.IsType<ServiceException>(load.Exception);
			Assert.Equal(Error.Code.NotFound, exception.Error.code);
			Assert.Contains("987654", exception.Error.message);
			// A reply came, so the client counts as connected and no request is left active.
			Assert.True(ServiceManager.Instance.Connected);
			Assert.Equal(0, ServiceManager.Instance.ActiveRequestCount);
		}

		[Fact]
		public void ContentConstantIsReadWithItsDefaultWhenAbsent()
		{
			ContentManager content = ContentManager.Instance;
			Assert.Same(content, Complete(content.WhenReady()));
			Assert.True(content.Loaded);

			Assert.False(ContentManager.GetBoolConstant("LCD_ENABLED", true));
			Assert.Equal(30, ContentManager.GetIntConstant("PLAYER_POLL_INTERVAL", 0));
			Assert.Equal(7, ContentManager.GetIntConstant("NO_SUCH_CONSTANT", 7));
			Assert.Equal("fallback", ContentManager.GetStringConstant("NO_SUCH_CONSTANT", "fallback"));
			Assert.Equal(Proto.Platform.Type.STANDALONE, content.Platform.type);
		}
	}
}
