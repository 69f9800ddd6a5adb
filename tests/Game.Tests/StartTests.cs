using Service;
using UI;
using UnityEngine;
using UnityStubs;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start from level 0 against the stand-in server, with the host's scenes: the preloader
	/// loads the config and content, asks for the terms on a first run, logs in, loads the player and
	/// arrives at Home.
	/// </summary>
	[Collection("StandInServer")]
	public class StartTests
	{
		private const string PreloaderSaveKey = "Preloader";

		private readonly StandInServerFixture _fixture;

		public StartTests(StandInServerFixture fixture)
		{
			_fixture = fixture;
			Loop.Reset();
			// A first run: the terms were never agreed to (the preloader's saved state is gone).
			PlayerPrefs.DeleteKey(PreloaderSaveKey);
			// A player past the intro story (StoryTests start a new one in it).
			ItemsPlay.FinishIntro(fixture);
		}

		[Fact]
		public void FirstRunGoesFromTheTermsToHome()
		{
			Host.Game.Start();
			try
			{
				Assert.True(Loop.RunUntil(() => Host.Game.IsVisible("PreloaderTOSDialogContext"), 30f), "the terms dialog did not show");
				Assert.True(ContentManager.Instance.Loaded);
				Host.Game.Press("PreloaderTOSDialogContext.RightButtonPressed");

				Assert.True(Loop.RunUntil(() => UIController.HasInstance && UIController.Instance.CurrentState == UIState.Home, 30f), "Home was not reached");
				Assert.Equal(SceneManager.HomeLevel, Application.loadedLevelName);
				Player player = PlayerManager.Instance.LocalPlayer;
				Assert.NotNull(player);
				Assert.Equal(UserManager.Instance.UserId, player.Id);
				Assert.Equal(UserManager.Instance.UserId, UserManager.SavedUserId);
				// The server time of the login, counted on from the frame loop's clock.
				Assert.InRange((UserManager.Instance.GetServerTime() - System.DateTime.UtcNow).TotalSeconds, -60, 60);
				Assert.True(Host.Game.IsVisible("HomeScreenContext"));
				Assert.True(PlayerPrefs.HasKey(PreloaderSaveKey));
			}
			finally
			{
				Host.Game.Stop();
			}
		}

		[Fact]
		public void AStartWithTheServerDownReloadsAndGoesOnOnceItIsBack()
		{
			int port = _fixture.Server.Port;
			bool up = false;
			_fixture.Server.Stop();
			try
			{
				Host.Game.Start();
				// No config: the connectivity alert, then the content's timeout over it.
				ItemsPlay.Until(() => ItemsPlay.Alert != null && ItemsPlay.Alert.Title == "PreloaderErrorContentTimeoutTitle", "no timeout alert", 60f);
				Host.Game.Press("AlertDialogContext.RightButtonPressed");
				// The preloader reloads: a new one, with no error, asks again and meets the connectivity alert.
				ItemsPlay.Until(() => !ItemsPlay.Find<PreloaderViewModel>().Context.Error && ItemsPlay.Alert != null && ItemsPlay.Alert.Title == "ServiceErrorConnectivityTitle", "the preloader did not reload", 30f);

				_fixture.Server.Start(port);
				up = true;
				Host.Game.Press("AlertDialogContext.RightButtonPressed");
				ItemsPlay.Until(() => Host.Game.IsVisible("PreloaderTOSDialogContext"), "the terms did not show", 30f);
			}
			finally
			{
				Host.Game.Stop();
				if (!up)
					_fixture.Server.Start(port);
			}
		}

		[Fact]
		public void FailedContentFetchEndsInTheErrorDialog()
		{
			_fixture.Server.ContentDown = true;
			try
			{
				Host.Game.Start();
				Assert.True(Loop.RunUntil(() => ItemsPlay.Alert != null, 30f), "no error dialog");
				Assert.True(ContentManager.Instance.WhenReady().IsFaulted);
				Assert.Equal("PreloaderErrorContentTimeoutTitle", ItemsPlay.Alert.Title);
				Assert.False(Host.Game.IsVisible("PreloaderTOSDialogContext"));
			}
			finally
			{
				Host.Game.Stop();
				_fixture.Server.ContentDown = false;
			}
		}
	}
}
