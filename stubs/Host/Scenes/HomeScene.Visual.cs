// The host plays Unity's part: the Home scene's visual part: its music (the "Home" track, playing from
// the start) and the hero avatar of the Equip screen (EquipAvatar, called where the screen is built).
using UnityEngine;

namespace Host
{
	static partial class HomeScene
	{
		static partial void Visual()
		{
			CommonScene.Music("Home", true);
		}

		/// <summary>
		/// The selected hero on the Equip screen: under its view, an "Avatar" bound to the screen's
		/// Character.Character that builds the hero's avatar, turned by drags that hit no widget.
		/// </summary>
		static void EquipAvatar(GameObject equip)
		{
			GameObject go = SceneBuilder.ViewChild(equip, "Avatar", typeof(AudioSource), "CharacterBinding", "DragRotate");
			HeroAvatars.AddAvatar(go);
			SceneBuilder.Set(go, "Path", "Character.Character");
			SceneBuilder.Set(go, "Axis", Vector3.up);
			SceneBuilder.Set(go, "Scale", new Vector2(-360f, 0f));
		}
	}
}
