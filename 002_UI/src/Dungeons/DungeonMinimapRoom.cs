/*
 * Draws one dungeon room on the minimap. It picks open or closed end pieces, snaps itself onto the
 * exit marker of the room it was reached from, and lays out enemy, loot and affinity icons plus
 * randomly offset decals. Awake caches child transforms by name, so the prefab needs Markers (with
 * Start, Center, End), Open and Closed children. Initialize must run before Place, because Place
 * reads Model and Previous; DungeonMinimap calls them in that order after pulling the object from
 * the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dungeons {
    public class DungeonMinimapRoom : MonoBehaviour {
        public delegate void MinimapRoomEventHandler(DungeonMinimapRoom room);

        public DungeonRoomModel Model { get; private set; }
        public DungeonMinimapRoom Previous { get; private set; }

        /// <summary>
        /// Kept after Awake because EndForExit looks up extra exit markers under it by name during
        /// placement.
        /// </summary>
        Transform _markers;
        Transform _openStart;
        Transform _closedStart;
        Transform _openEnd;
        Transform _closedEnd;

        Transform _iconEnemy;
        Transform _iconLoot;
        Transform _iconBoss;

        public Transform Start { get; private set; }
        public Transform Center { get; private set; }
        public Transform End { get; private set; }

        void Awake() {
            _markers = transform.FindChild("Markers");
            Start = _markers.FindChild("Start");
            Center = _markers.FindChild("Center");
            End = _markers.FindChild("End");

            Transform open = transform.FindChild("Open");
            Transform closed = transform.FindChild("Closed");
            _openStart = open.FindChild("Start");
            _openEnd = open.FindChild("End");
            _closedStart = closed.FindChild("Start");
            _closedEnd = closed.FindChild("End");
        }

        public void Initialize(DungeonRoomModel model, DungeonMinimapRoom previous) {
            Model = model;
            Previous = previous;

            // Entry rooms show a closed start and final rooms a closed end; any other room shows
            // the open piece at both ends. A room that is both entry and final shows both closed
            // pieces.
            _openStart.gameObject.SetActive(!model.IsEntry);
            _openEnd.gameObject.SetActive(!model.IsFinal);
            _closedStart.gameObject.SetActive(model.IsEntry);
            _closedEnd.gameObject.SetActive(model.IsFinal);
        }

        public void Place() {
            if (Previous) {
                // Start's offset from the room root, measured before the room moves, so it
                // reflects the prefab's own layout.
                Vector3 localStartPosition = transform.InverseTransformPoint(Start.position);
                Transform previousEnd = Previous.EndForExit(this);

                // When this room is not among Previous's exits, it keeps its pooled transform and
                // gets no icons or decals.
                if (previousEnd == null) {
                    return;
                }

                // The negated Start offset is expressed in the exit marker's space, so once the
                // rotation below matches the marker, Start sits on it. For example, Start at local
                // (0,-1,0) puts the root at marker-space (0,1,0).
                transform.position = previousEnd.TransformPoint(-localStartPosition);
                transform.rotation = previousEnd.rotation;
            }
            else {
                // The first room, which has no predecessor, sits at the world origin.
                transform.position = Vector3.zero;
            }

            PlaceIcons();
            PlaceDecals();
        }

        public System.Collections.IEnumerator Enter() {
            yield return null;
        }

        public System.Collections.IEnumerator Exit() {
            yield return null;
        }

        void PlaceIcons() {
            // Entries without a minimap asset are filtered out here, so the null checks in
            // CreateEnemy and CreateLoot pass for these lists and each icon advances the cursor.
            List<DungeonEnemyModel> allEnemies = Model.Enemies.Where((enemy) => enemy.Minimap != null).ToList();
            List<DungeonLootModel> allLoot = Model.Loot.Where((enemy) => enemy.Minimap != null).ToList();
            int enemyCount = allEnemies.Count;

            Vector2 offset = new Vector2(16, -16);
            // Centres the enemy row diagonally on the room. With 3 enemies the start is
            // 2*(16,-16)*-0.5 = (-16,16), then the cursor steps to (0,0) and (16,-16).
            Vector2 cursor = (enemyCount - 1) * offset * -0.5f;

            foreach (DungeonEnemyModel enemy in allEnemies) {
                DungeonMinimapEnemy icon = CreateEnemy(enemy, cursor);

                if (icon != null) {
                    cursor += offset;
                }
            }

            // Loot is not centred: it starts at a fixed point below the room and steps by the same
            // diagonal offset.
            cursor = new Vector2(0, -155);

            foreach (DungeonLootModel loot in allLoot) {
                DungeonMinimapLoot icon = CreateLoot(loot, cursor);

                if (icon != null) {
                    cursor += offset;
                }
            }

            // Only the first enemy's affinity is shown, at a fixed offset from the room centre.
            if (allEnemies.Count > 0) {
                CreateAffinity(allEnemies[0], new Vector2(45, 45));
            }
        }

        DungeonMinimapEnemy CreateEnemy(DungeonEnemyModel model, Vector2 offset) {
            if (model.Minimap == null) {
                Debug.LogWarning("No minimap asset specified for enemy: " + model.Character.id);
                return null;
            }

            DungeonMinimapEnemy icon = Singleton<ObjectPool>.Instance.GetObjectWithComponent<DungeonMinimapEnemy>(model.Minimap);
            icon.transform.parent = transform;
            icon.transform.localPosition = offset;
            // World rotation is reset so the icon stays upright however Place rotated the room.
            icon.transform.rotation = Quaternion.identity;

            return icon;
        }

        DungeonMinimapLoot CreateLoot(DungeonLootModel model, Vector2 offset) {
            if (model.Minimap == null) {
                Debug.LogWarning("No minimap asset specified for loot pack: " + model.Data.id);
                return null;
            }

            DungeonMinimapLoot loot = Singleton<ObjectPool>.Instance.GetObjectWithComponent<DungeonMinimapLoot>(model.Minimap);
            loot.transform.parent = transform;
            loot.transform.localPosition = offset;

            return loot;
        }

        void CreateAffinity(DungeonEnemyModel model, Vector2 offset) {
            if (model.Affinity == null) {
                Debug.LogWarning("No affinity asset specified for enemy: " + model.Character.id);
                return;
            }

            DungeonMinimapAffinity affinity = Singleton<ObjectPool>.Instance.GetObjectWithComponent<DungeonMinimapAffinity>(model.Affinity);
            affinity.transform.parent = transform;
            affinity.transform.localPosition = offset;
            affinity.transform.rotation = Quaternion.identity;
        }

        Transform EndForExit(DungeonMinimapRoom room) {
            // The exit's position in Model.Exits picks the marker. The first exit uses End; exit n
            // uses the child named "End" plus n under Markers, so the third exit uses End2.
            // Returns null when the room is not an exit, or when that child does not exist.
            int index = Model.Exits.IndexOf(room.Model);

            if (index < 0) {
                return null;
            }

            return index == 0 ? End : _markers.FindChild("End" + index);
        }

        private void PlaceDecals() {
            // Rooms without a Decals child skip this step.
            Transform decals = transform.FindChild("Decals");

            if (decals == null) {
                return;
            }

            int count = decals.childCount;

            for (int i = 0; i < count; i++) {
                Transform child = decals.GetChild(i);
                // Each decal moves to a random corner at (±90, ±90) in local space, with both axes
                // chosen independently and local z set to 0.
                int rotationX = Random.value < 0.5 ? -90 : 90;
                int rotationY = Random.value < 0.5 ? -90 : 90;
                child.localPosition = new Vector3(rotationX, rotationY);
                child.rotation = Quaternion.identity;
            }
        }
    }
}
