/*
 * Holds one side's party data and loads a character prefab for each party member, keyed by
 * character id. Load or LoadTasks must have finished before GetCharacterPrefab is called, because
 * the map is filled only in the load continuations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets;
using Foundation;
using Service;
using Proto;

namespace Dungeons {
    public class DungeonPlayerModel {
        Dictionary<string, DungeonCharacter> characterPrefabs;

        public Proto.DungeonPlayer Data { get; private set; }
        public bool IsEnemy { get; private set; }

        public DungeonPlayerModel(Proto.DungeonPlayer data, bool isEnemy) {
            Data = data;
            IsEnemy = isEnemy;
            characterPrefabs = new Dictionary<string, DungeonCharacter>();
        }

        public Task Load() {
            return Task.WhenAll(LoadTasks());
        }

        public IEnumerable<Task> LoadTasks() {
            List<Task> tasks = new List<Task>();

            foreach (Proto.CharacterPartyMember member in Data.party.members) {
                tasks.Add(LoadCharacter(member.character));
            }

            return tasks;
        }

        public DungeonCharacter GetCharacterPrefab(string id) {
            // Throws for an id whose prefab has not been mapped yet.
            return characterPrefabs[id];
        }

        private Task LoadCharacter(Proto.Character character) {
            return AssetManager.LoadIdAs<DungeonCharacter>(character.assetId).ContinueWith((t) => {
                MapCharacter(character.id, t.Result);
            });
        }

        void MapCharacter(string id, DungeonCharacter character) {
            // Indexer assignment means a repeated character id keeps whichever prefab loaded last.
            characterPrefabs[id] = character;
        }
    }
}
