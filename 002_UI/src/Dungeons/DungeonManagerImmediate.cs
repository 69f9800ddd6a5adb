/*
 * Runs a one-player, offline dungeon simulation from Unity's fixed-timestep loop. Awake builds the
 * simulator and sets up its turns for one offline player. CreateSimulation takes the player entry
 * from the dungeon state's data. StartSimulation begins turns and opens the gate that lets
 * FixedUpdate advance the simulator on every physics step.
 */
using UnityEngine;

namespace Dungeons {
    public class DungeonManagerImmediate : Singleton<DungeonManagerImmediate> {

        #region Prefabs

        public DungeonPlayer PlayerPrefab;

        #endregion

       
        #region Ivars

        /// <summary>
        /// Stays false until StartSimulation, so FixedUpdate never ticks the simulator before turns
        /// have begun.
        /// </summary>
        private bool simulationStarted = false;
        public int SimulatorTickDuration = 20;
        public DungeonSimulator Simulator { get; private set; }
        #endregion

        #region Initialization

        void Awake() {
            Simulator = new DungeonSimulator(1, 4000, true);
            // The field is read once here, so changing SimulatorTickDuration after Awake does not
            // reach the simulator.
            Simulator.SetTickDuration(SimulatorTickDuration);
            Simulator.Turns.PlayersCount = 1;
            Simulator.Turns.Offline = true;
        }

        #endregion

        #region Update

        void FixedUpdate() {
            if (simulationStarted) {
                Simulator.Update();
            }
        }

        #endregion

        #region Public Methods

        public void CreateSimulation(Service.DungeonState dungeonState) {
            Proto.DungeonPlayer playerData = dungeonState.Data.player;

            CreateLocalPlayer(playerData);
        }

        public void StartSimulation(int turnStartDelay, int turnDuration) {
            Simulator.Turns.Begin(turnStartDelay, turnDuration);
            simulationStarted = true;
        }
        #endregion

        #region Player stuff

        void CreateLocalPlayer(Proto.DungeonPlayer data) {
        }
        #endregion
    }
}
