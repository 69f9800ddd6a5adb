/*
 * The bindable state of the preloader screen, and the MonoBehaviour that wires it up.
 * PreloaderModel writes loading, progress, message, version and error values into the context, and
 * the NGUI view bound in Awake displays them.
 */
using EZData;
using UnityEngine;
namespace UI
{
	public class PreloaderContext : Context
	{
		public IPreloaderModel Model;
		private readonly EZData.Property<bool> _privateLoadingProperty = new EZData.Property<bool>();
		private readonly EZData.Property<float> _privateLoadingFractionProperty = new EZData.Property<float>();
		private readonly EZData.Property<string> _privateLoadingMessageProperty = new EZData.Property<string>();
		private readonly EZData.Property<string> _privateVersionProperty = new EZData.Property<string>();
		/// <summary>
		/// Starts visible. PreloaderModel hides it only while the terms dialog is shown.
		/// </summary>
		private readonly EZData.Property<bool> _privateVersionVisibleProperty = new EZData.Property<bool>(initialValue: true);
		/// <summary>
		/// Set by PreloaderModel's error routine and checked by its main routine after the download
		/// and LCD steps.
		/// </summary>
		private readonly EZData.Property<bool> _privateErrorProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingProperty => _privateLoadingProperty;
		public bool Loading
		{
			get
			{
				return LoadingProperty.GetValue();
			}
			set
			{
				LoadingProperty.SetValue(value);
			}
		}
		public EZData.Property<float> LoadingFractionProperty => _privateLoadingFractionProperty;
		public float LoadingFraction
		{
			get
			{
				return LoadingFractionProperty.GetValue();
			}
			set
			{
				LoadingFractionProperty.SetValue(value);
			}
		}
		public EZData.Property<string> LoadingMessageProperty => _privateLoadingMessageProperty;
		public string LoadingMessage
		{
			get
			{
				return LoadingMessageProperty.GetValue();
			}
			set
			{
				LoadingMessageProperty.SetValue(value);
			}
		}
		public EZData.Property<string> VersionProperty => _privateVersionProperty;
		public string Version
		{
			get
			{
				return VersionProperty.GetValue();
			}
			set
			{
				VersionProperty.SetValue(value);
			}
		}
		public EZData.Property<bool> VersionVisibleProperty => _privateVersionVisibleProperty;
		public bool VersionVisible
		{
			get
			{
				return VersionVisibleProperty.GetValue();
			}
			set
			{
				VersionVisibleProperty.SetValue(value);
			}
		}
		public EZData.Property<bool> ErrorProperty => _privateErrorProperty;
		public bool Error
		{
			get
			{
				return ErrorProperty.GetValue();
			}
			set
			{
				ErrorProperty.SetValue(value);
			}
		}
		public PreloaderContext(IPreloaderModel model)
		{
			Model = model;
		}
	}
	public class PreloaderViewModel : MonoBehaviour
	{
		public PreloaderModel Model;
		public NguiRootContext View;
		public PreloaderContext Context { get; private set; }
		/// <summary>
		/// Unity runs every Awake in a scene before any Start, so the model's ViewModel is set
		/// before its preload routine first reads Context.
		/// </summary>
		private void Awake()
		{
			Context = new PreloaderContext(Model);
			View.SetContext(Context);
			Model.ViewModel = this;
		}
	}
}
