/*
 * Data-binding context for the item info dialog. It holds observable properties that the
 * ItemInfoDialogModel writes during Configure: visibility, the current item, the main button
 * label, whether attributes or details show, and the effects flag. Views bound to it read those
 * values. Its button and back commands are forwarded to the model given at construction, which
 * runs the stored callbacks.
 */
using Proto;
using Service;
using UnityEngine;
using UI;
using EZData;
using Math = System.Math;

namespace UI
{
	public class ItemInfoDialogContext : Context
	{
		private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
		/// <summary>
		/// Holds the current ItemContext; it starts as null and is replaced through the Item
		/// property.
		/// </summary>
		public readonly VariableContext<ItemContext> ItemEzVariableContext = new VariableContext<ItemContext>(null);
		private readonly Property<string> _privateMainButtonLabelProperty = new Property<string>();
		private readonly Property<bool> _privateAttributesVisibleProperty = new Property<bool>();
		private readonly Property<bool> _privateDetailsVisibleProperty = new Property<bool>();
		private readonly Property<bool> _privateShowEffectsProperty = new Property<bool>();


		public ItemInfoDialogContext(ItemInfoDialogModel model)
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

		public ItemContext Item
		{
			get { return ItemEzVariableContext.Value; }
			set { ItemEzVariableContext.Value = value; }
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

		public Property<bool> AttributesVisibleProperty
		{
			get { return _privateAttributesVisibleProperty; }
		}

		public bool AttributesVisible
		{
			get { return AttributesVisibleProperty.GetValue(); }
			set { AttributesVisibleProperty.SetValue(value); }
		}

		public Property<bool> DetailsVisibleProperty
		{
			get { return _privateDetailsVisibleProperty; }
		}

		public bool DetailsVisible
		{
			get { return DetailsVisibleProperty.GetValue(); }
			set { DetailsVisibleProperty.SetValue(value); }
		}

		public Property<bool> ShowEffectsProperty
		{
			get { return _privateShowEffectsProperty; }
		}

		public bool ShowEffects
		{
			get { return ShowEffectsProperty.GetValue(); }
			set { ShowEffectsProperty.SetValue(value); }
		}

		/// <summary>
		/// Set only by the constructor, so every command below goes to the same model.
		/// </summary>
		public ItemInfoDialogModel Model { get; private set; }

		/// <summary>
		/// The model routes this to Back, which also runs the cancel callback.
		/// </summary>
		public void CloseButtonPressed()
		{
			Model.CloseButtonPressed();
		}

		/// <summary>
		/// The model signals the click and then runs the OK callback, if one was given.
		/// </summary>
		public void MainButtonPressed()
		{
			Model.MainButtonPressed();
		}

		public void Back()
		{
			Model.Back();
		}
	}
}
