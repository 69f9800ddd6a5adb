/*
 * Data-binding context for the location allies dialog, which the view binds to. EZData properties,
 * variable contexts and a collection hold the visible flag, the map location, the ally list, a
 * has-allies flag and a Facebook context. Button handlers forward to the owning
 * LocationAlliesDialogModel. Plain properties such as Visible and HasAllies read and write the
 * underlying EZData objects, so setting them goes through the same objects the view is bound to.
 */
using UnityEngine;
using EZData;
using UI;

namespace UI
{
    public class LocationAlliesDialogContext : Context
    {
        public LocationAlliesDialogModel Model
        {
            get;
            private set;
        }

        private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
        public EZData.Property<bool> VisibleProperty
        {
            get
            {
                return _privateVisibleProperty;
            }
        }
        public bool Visible
        {
            get
            {
                return VisibleProperty.GetValue();
            }
            set
            {
                VisibleProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Nested contexts live in a VariableContext that starts at null; the Location and Facebook
        /// properties get and set its Value.
        /// </summary>
        public readonly EZData.VariableContext<MapLocationContext> LocationEzVariableContext = new EZData.VariableContext<MapLocationContext>(null);
        public MapLocationContext Location
        {
            get
            {
                return LocationEzVariableContext.Value;
            }
            set
            {
                LocationEzVariableContext.Value = value;
            }
        }

        /// <summary>
        /// The model's UpdateAlliesRoutine fills this collection item by item, so it can lag behind
        /// the model's full ally list.
        /// </summary>
        private readonly EZData.Collection<AllyContext> _privateAllies = new EZData.Collection<AllyContext>(false);
        public EZData.Collection<AllyContext> Allies
        {
            get
            {
                return _privateAllies;
            }
        }

        private readonly EZData.Property<bool> _privateHasAlliesProperty = new EZData.Property<bool>();
        public EZData.Property<bool> HasAlliesProperty
        {
            get
            {
                return _privateHasAlliesProperty;
            }
        }
        public bool HasAllies
        {
            get
            {
                return HasAlliesProperty.GetValue();
            }
            set
            {
                HasAlliesProperty.SetValue(value);
            }
        }

        public readonly EZData.VariableContext<FacebookContext> FacebookEzVariableContext = new EZData.VariableContext<FacebookContext>(null);
        public FacebookContext Facebook
        {
            get
            {
                return FacebookEzVariableContext.Value;
            }
            set
            {
                FacebookEzVariableContext.Value = value;
            }
        }

        public LocationAlliesDialogContext(LocationAlliesDialogModel model)
        {
            Model = model;
            // Facebook is set here, so the model's Configure can call
            // Context.Facebook.UpdateContext without creating one first.
            Facebook = new FacebookContext();
        }

        public void CloseButtonPressed()
        {
            Model.CloseButtonPressed();
        }

        public void Back()
        {
            Model.Back();
        }
    }
}
