/*
 * Holds the player's map marker as one bindable position and a reference to the screen model; the
 * constructor stores only the model, so Position keeps its default until a caller sets it.
 */
using UnityEngine;
using Maps;
using EZData;
using Dungeons;
using Service;

namespace UI
{
    public class MapPlayerContext : Context
    {
        // Referencies
        public MapScreenModel Model;

        // Properties
        readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();
        public Property<Vector3> PositionProperty { get { return _privatePositionProperty; } }
        public Vector3 Position { get { return PositionProperty.GetValue(); } set { PositionProperty.SetValue(value); } }        

        public MapPlayerContext(MapScreenModel model)
        {
            Model = model;
        }
    }
}
