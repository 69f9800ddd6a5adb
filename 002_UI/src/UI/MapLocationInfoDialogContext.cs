/*
 * Holds the bindable state of the map location info dialog: visibility, the location, a score, the
 * main-button label and an inventory-full flag. Each value is exposed as a Property plus a plain
 * value accessor. The button and difficulty handlers only forward to the model.
 */
using Proto;
using UnityEngine;
using EZData;

namespace UI
{
    public class MapLocationInfoDialogContext : Context
    {
        readonly Property<bool> _privateVisibleProperty = new Property<bool>();
        public readonly VariableContext<MapLocationContext> LocationEzVariableContext = new VariableContext<MapLocationContext>();
        /// <summary>
        /// MapLocationInfoDialogModel.Configure sets Score to 0. The delayed Load then copies the
        /// location's score into it.
        /// </summary>
        readonly Property<int> _privateScoreProperty = new Property<int>();
        readonly Property<string> _privateMainButtonLabelProperty = new Property<string>();
        /// <summary>
        /// Configure copies this flag from the local player.
        /// </summary>
        readonly Property<bool> _privateInventoryFullProperty = new Property<bool>();

        public MapLocationInfoDialogContext(MapLocationInfoDialogModel model)
        {
            Model = model;
        }

        public Property<bool> VisibleProperty
        {
            get { return _privateVisibleProperty; }
        }

        public bool Visible
        {
            get { return VisibleProperty.GetValue(); }
            set { VisibleProperty.SetValue(value); }
        }

        public MapLocationContext Location
        {
            get { return LocationEzVariableContext.Value; }
            set { LocationEzVariableContext.Value = value; }
        }

        public Property<int> ScoreProperty
        {
            get { return _privateScoreProperty; }
        }

        public int Score
        {
            get { return ScoreProperty.GetValue(); }
            set { ScoreProperty.SetValue(value); }
        }

        public Property<string> MainButtonLabelProperty
        {
            get { return _privateMainButtonLabelProperty; }
        }

        public string MainButtonLabel
        {
            get { return MainButtonLabelProperty.GetValue(); }
            set { MainButtonLabelProperty.SetValue(value); }
        }

        public Property<bool> InventoryFullProperty
        {
            get { return _privateInventoryFullProperty; }
        }

        public bool InventoryFull
        {
            get { return InventoryFullProperty.GetValue(); }
            set { InventoryFullProperty.SetValue(value); }
        }

        public MapLocationInfoDialogModel Model { get; private set; }

        public void CloseButtonPressed()
        {
            Model.CloseButtonPressed();
        }

        public void MainButtonPressed()
        {
            Model.MainButtonPressed();
        }

        public void Back()
        {
            Model.Back();
        }

        /// <summary>
        /// On the model, normal difficulty writes 0 and hard writes 1 into the location's
        /// DifficultyModeIndex.
        /// </summary>
        public void SelectNormalDifficulty()
        {
            Model.SelectNormalDifficulty();
        }

        public void SelectHardDifficulty()
        {
            Model.SelectHardDifficulty();
        }
    }
}
