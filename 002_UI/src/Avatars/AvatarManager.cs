using System.Collections.Generic;
using Foundation;
using UnityEngine;

namespace Avatars {
	/// <summary>
	/// Builds avatar models for characters whose avatar names no archetype of its own: the
	/// character gets the first of Archetypes whose gender matches its own.
	/// </summary>
	public class AvatarManager : AutoSingleton<AvatarManager> {

		public List<AvatarArchetype> Archetypes = new List<AvatarArchetype>();

		/// <summary>The model, once its equipment items have loaded.</summary>
		public Task<AvatarModel> Load(Proto.Character data) {
			AvatarModel model = new AvatarModel(FindArchetype(data), data);
			return Task.WhenAll(model.LoadEquipmentItems()).ContinueWith(t => model);
		}

		private AvatarArchetype FindArchetype(Proto.Character data) {
			string gender = data != null && data.gender == Proto.Gender.FEMALE ? "Female" : "Male";
			foreach (AvatarArchetype archetype in Archetypes) {
				if (archetype != null && archetype.Gender == gender) {
					return archetype;
				}
			}
			return null;
		}
	}
}
