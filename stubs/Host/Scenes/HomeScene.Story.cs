// The host plays Unity's part: the story part of the Home scene (and, through StoryOverlay, of the
// dungeon scene): the story overlay (StoryModel) over every screen, with its dialog prefab and its
// UI elements (the tap hint, the pointer that follows a story target, the back-button blocker),
// the story manager's page camera, and the content's story pages and images (in Unity they are in
// the content bundle): a StoryPage with a panel (image and text) for each of its texts, each panel
// scaled in by a tween of its own step, and its music faded in at the first.
using System.Linq;
using Stories;
using UI;
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		/// <summary>The pointer's size at scale one (StoryUIElement.ReferenceSize).</summary>
		const float PointerSize = 200f;

		static GameObject s_StoryDialog;

		static partial void Story()
		{
			StoryOverlay();
		}

		/// <summary>The story overlay, its page camera on the scene's story manager, and the content's pages and images.</summary>
		internal static GameObject StoryOverlay()
		{
			GameObject story = SceneBuilder.Screen("StoryScreen", "UI.StoryModel", "UI.StoryViewModel");
			GameObject elements = SceneBuilder.ViewChild(story, "UIElements");
			SceneBuilder.Child(elements, StoryUIElements.Tap, typeof(StoryUIElement));
			Pointer(SceneBuilder.Child(elements, "Pointer", typeof(StoryUIElement)).GetComponent<StoryUIElement>());
			SceneBuilder.Child(elements, "SuppressBack", typeof(StoryUISuppressBack));
			SceneBuilder.Set(story, "UIElementsRoot", elements);
			SceneBuilder.Set(story, "StoryDialog", StoryDialog());

			GameObject manager = SceneBuilder.Root("Stories.StoryManager");
			if (manager != null)
			{
				GameObject camera = SceneBuilder.Object("PageCamera", typeof(Camera), typeof(AudioListener));
				camera.GetComponent<AudioListener>().enabled = false;
				SceneBuilder.Set(manager, "PageCamera", camera.GetComponent<Camera>());
			}
			StoryPrefabs();
			return story;
		}

		/// <summary>The pointer: it moves (PositionRoot) and sizes (ScaleRoot) itself to its target; its arrow shows while the target is up, a waiting mark while not.</summary>
		static void Pointer(StoryUIElement pointer)
		{
			GameObject position = SceneBuilder.Child(pointer.gameObject, "Position");
			GameObject scale = SceneBuilder.Child(position, "Scale", typeof(UIWidget));
			pointer.ReferenceSize = PointerSize;
			pointer.PositionRoot = position.transform;
			pointer.ScaleRoot = scale.transform;
			pointer.Pointer = SceneBuilder.Child(position, "Arrow", typeof(UISprite)).transform;
			pointer.Ready = pointer.Pointer.gameObject;
			pointer.Waiting = SceneBuilder.Child(position, "Waiting", typeof(UISprite));
		}

		/// <summary>The dialog panel a story step shows: the speaker's name and picture and the text.</summary>
		static GameObject StoryDialog()
		{
			if (s_StoryDialog != null)
				return s_StoryDialog;
			s_StoryDialog = SceneBuilder.Prefab("StoryDialog", typeof(UIWidget));
			foreach (string part in new[] { "Label", "Text" })
				SceneBuilder.Part(s_StoryDialog, part, typeof(UILabel));
			SceneBuilder.Part(s_StoryDialog, "Image", typeof(UIWidget));
			return s_StoryDialog;
		}

		/// <summary>The pages and images of the content's story steps, under their asset paths.</summary>
		static void StoryPrefabs()
		{
			Service.Content content = ContentAssets.Content;
			if (content == null)
				return;
			foreach (Proto.StoryStep step in content.Data.storySections.SelectMany(s => s.steps))
			{
				if (step.dialog != null)
					StoryImage(content.Path(step.dialog.imageAssetId));
				if (step.page == null)
					continue;
				foreach (int image in step.page.imageAssetIds)
					StoryImage(content.Path(image));
				int panels = step.page.texts.Count;
				ContentAssets.RegisterOver(content.Path(step.page.assetId), name => StoryPagePrefab(name, panels));
			}
		}

		static void StoryImage(string path)
		{
			ContentAssets.RegisterOver(path, name =>
			{
				GameObject prefab = UnityStubs.Assets.Prefab(name);
				prefab.AddComponent<Stories.StoryImage>().Texture = new Texture2D(256, 256) { name = name };
				return prefab;
			});
		}

		/// <summary>A page of panels: panel i starts hidden (scale 0) and is scaled in at step i; the page's music fades in at step 0.</summary>
		static GameObject StoryPagePrefab(string name, int panels)
		{
			GameObject page = UnityStubs.Assets.Prefab(name);
			StoryPage story = page.AddComponent<StoryPage>();
			story.Panels = new StoryPagePanel[panels];
			for (int i = 0; i < panels; i++)
			{
				GameObject panel = SceneBuilder.Part(page, "Panel" + i, typeof(StoryPagePanel));
				panel.transform.localScale = new Vector3(0f, 0f, 1f);
				StoryPagePanel part = panel.GetComponent<StoryPagePanel>();
				part.Image = SceneBuilder.Part(panel, "Image", typeof(UIWidget)).GetComponent<UIWidget>();
				part.Label = SceneBuilder.Part(panel, "Label", typeof(UILabel)).GetComponent<UILabel>();
				story.Panels[i] = part;

				StoryPageTweenScale tween = SceneBuilder.Part(page, "ScaleIn" + i, typeof(StoryPageTweenScale)).GetComponent<StoryPageTweenScale>();
				tween.Step = i;
				tween.Duration = 0.5f;
				tween.Panel = part;
				tween.Scale = Vector2.one;
			}
			GameObject music = SceneBuilder.Part(page, "Music", typeof(AudioSource), typeof(StoryPageTweenVolume));
			AudioSource source = music.GetComponent<AudioSource>();
			source.clip = new AudioClip { name = name };
			source.loop = true;
			source.volume = 0f;
			StoryPageTweenVolume fade = music.GetComponent<StoryPageTweenVolume>();
			fade.Audio = source;
			fade.Volume = 1f;
			fade.Duration = 1f;
			return page;
		}
	}
}
