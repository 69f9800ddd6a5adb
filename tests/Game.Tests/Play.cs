using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Foundation;
using Service;
using UI;
using UnityEngine;
using UnityStubs;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// What the tests that play through the host share: a new player on the server and the program's
	/// start, the player's server copy, taps on the contexts a player sees, the map's way into a
	/// dungeon, and setup made straight through the services.
	/// </summary>
	internal static class ItemsPlay
	{
		private const int Campaign = 1;

		/// <summary>A new player on the server (the device's player reset: a player in the intro story).</summary>
		public static void NewPlayer(StandInServerFixture fixture)
		{
			Post(fixture, "player/reset");
		}

		/// <summary>The device's player as one who has played the intro story: its sections completed on the server (as hero creation completes them), so the start goes on to Home.</summary>
		public static void FinishIntro(StandInServerFixture fixture)
		{
			foreach (Proto.StorySection intro in fixture.Server.Content.storySections.Where(s => s.autoLoadLocation))
				Post(fixture, "campaign/story/" + intro.id);
		}

		private static void Post(StandInServerFixture fixture, string path)
		{
			using (HttpClient http = new HttpClient())
			{
				http.PostAsync(fixture.Server.BaseUrl + path + "?deviceId=" + SystemInfo.deviceUniqueIdentifier, new ByteArrayContent(new byte[0])).GetAwaiter().GetResult().EnsureSuccessStatusCode();
			}
		}

		/// <summary>The program's start, the terms agreed to when they are asked, until arrived() holds.</summary>
		public static void Start(Func<bool> arrived)
		{
			Host.Game.Start();
			Assert.True(Loop.RunUntil(() => Host.Game.IsVisible("PreloaderTOSDialogContext") || arrived(), 30f), "the start stalled");
			if (Host.Game.IsVisible("PreloaderTOSDialogContext"))
				Host.Game.Press("PreloaderTOSDialogContext.RightButtonPressed");
		}

		/// <summary>A new player on the server, past the intro story, then the program's start through to Home.</summary>
		public static void StartAtHome(StandInServerFixture fixture)
		{
			Loop.Reset();
			NewPlayer(fixture);
			FinishIntro(fixture);
			Start(() => AtHome);
			Until(() => AtHome, "Home was not reached", 30f);
		}

		static bool AtHome
		{
			get { return UIController.HasInstance && UIController.Instance.CurrentState == UIState.Home && PlayerManager.Instance.LocalPlayer != null; }
		}

		/// <summary>The player as the server keeps it.</summary>
		public static Proto.Player ServerPlayer(StandInServerFixture fixture)
		{
			using (HttpClient http = new HttpClient())
			{
				byte[] body = http.GetByteArrayAsync(fixture.Server.BaseUrl + "player/" + UserManager.Instance.UserId).GetAwaiter().GetResult();
				Proto.PlayerOrPatch reply = ProtoBuf.Serializer.Deserialize<Proto.PlayerOrPatch>(new MemoryStream(body));
				return ProtoBuf.Serializer.Deserialize<Proto.Player>(new MemoryStream(reply.player));
			}
		}

		/// <summary>A tap (see Host.Game.Press), then frames until a screen change it made has faded in.</summary>
		public static void Press(string command)
		{
			Host.Game.Press(command);
			Until(() => UIController.Instance.CanSetState, "the screens are still changing");
		}

		/// <summary>A tap on a bound command reached through code (a list entry): runs it, then frames until the requests are answered.</summary>
		public static void Tap(Action command)
		{
			command();
			Host.Game.Settle();
		}

		/// <summary>The scene's component of that type (a screen's model).</summary>
		public static T Find<T>() where T : UnityEngine.Object
		{
			return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
		}

		public static void Until(Func<bool> done, string what, float seconds = 10f)
		{
			Assert.True(Loop.RunUntil(done, seconds), what);
		}

		public static UIState State
		{
			get { return UIController.Instance.CurrentState; }
		}

		public static DialogModel Dialog
		{
			get { return DialogManager.Instance.Current; }
		}

		/// <summary>The alert showing (or a dialog built on it), else null.</summary>
		public static AlertDialogContext Alert
		{
			get
			{
				AlertDialogModel alert = DialogManager.HasInstance ? DialogManager.Instance.Current as AlertDialogModel : null;
				return alert != null ? alert.ViewModel.context : null;
			}
		}

		/// <summary>The dialog of that type, once it shows (a purchase or a reveal may still be on its way).</summary>
		public static T Shows<T>() where T : DialogModel
		{
			Until(() => Dialog is T, typeof(T).Name + " did not show (" + (Dialog == null ? "none" : Dialog.GetType().Name) + " showing)");
			return (T)Dialog;
		}

		private static MapScreenContext Map
		{
			get { return MapScreenModel.Instance.ViewModel.Context; }
		}

		/// <summary>The map, from the nav bar, once its region shows.</summary>
		public static void OpenMap()
		{
			Press("NavBarContext.Map");
			Until(() => Map.RegionVisible && !Map.LoadingRegion, "the map did not open");
		}

		/// <summary>On the open map: a tap on the location, then its info dialog's OK; the enter dialog it leads to.</summary>
		public static LocationEnterDialogContext OpenEnterDialog(int locationId)
		{
			Tap(Map.Region.Locations.Items.First(l => l.Location.Id == locationId).Open);
			Shows<LocationInfoDialogModel>();
			Press("LocationInfoDialogContext.MainButtonPressed");
			return Shows<LocationEnterDialogModel>().ViewModel.Context;
		}

		/// <summary>A service call made as setup, completed with success.</summary>
		public static T Complete<T>(Task<T> task)
		{
			Until(() => task.IsCompleted, "the request did not complete");
			Assert.True(task.IsSuccess, task.IsFaulted ? task.Exception.Message : null);
			return task.Result;
		}

		/// <summary>A service call made as setup: completed, its player taken in.</summary>
		public static T Call<T>(Task<T> task, Func<T, Proto.PlayerOrPatch> player)
		{
			Complete(PlayerManager.Instance.UpdatePlayer(player(Complete(task))));
			return task.Result;
		}

		/// <summary>Wins the campaign's dungeon at the location straight through the campaign service (all heroes alive, in time); the local player follows.</summary>
		public static void Win(int locationId)
		{
			CampaignService campaign = ServiceManager.Instance.Campaign;
			Call(campaign.EnterDungeon(new Proto.PlayerEnterDungeon { locationId = locationId, campaignId = Campaign }, false), r => r);
			int dungeonId = ContentManager.Instance.Content.DungeonLocations[locationId].dungeonId;
			Call(campaign.BatchDungeonVictory(dungeonId, true, 60, new Proto.CompleteDungeonParams()), r => r.playerOrPatch);
		}

		public static int Balance(Proto.Player player, Proto.Currency currency)
		{
			Proto.CurrencyAmount amount = player.currencies.FirstOrDefault(c => c.currency == currency);
			return amount == null ? 0 : amount.value;
		}
	}

	/// <summary>Tests that each start as a new player at Home (ItemsPlay.StartAtHome) and end the program after.</summary>
	public abstract class AtHomeTests : IDisposable
	{
		protected readonly StandInServerFixture _fixture;

		protected AtHomeTests(StandInServerFixture fixture)
		{
			_fixture = fixture;
			ItemsPlay.StartAtHome(fixture);
		}

		public void Dispose()
		{
			Host.Game.Stop();
		}
	}
}
