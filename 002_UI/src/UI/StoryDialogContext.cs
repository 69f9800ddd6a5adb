/*
 * Builds one story dialog panel and backs its data bindings. The constructor clones the prefab,
 * picks its layer, attaches an NguiItemDataContext pointing at this object, parents the clone, and
 * then fills every bindable property from the dialog step. Each public value property reads and
 * writes its matching Property, which is what the view binds to. Remove only sets FadeOut and
 * leaves the panel in place. Destroy is the only member that destroys the GameObject.
 */
using UnityEngine;
using Stories;
using EZData;

namespace UI
{
  public class StoryDialogContext : UIRootContext
  {
    readonly Property<string> _privateLabelProperty = new Property<string>();

    readonly Property<bool> _privateShowLabelProperty = new Property<bool>();

    readonly Property<Texture2D> _privateImageTextureProperty = new Property<Texture2D>();

    readonly Property<Vector3> _privateImagePositionProperty = new Property<Vector3>();

    /// <summary>
    /// Starts at unit scale, while the other vector properties start at zero. Initialize then
    /// overwrites it with the step's own scale.
    /// </summary>
    readonly Property<Vector3> _privateImageScaleProperty = new Property<Vector3>(Vector3.one);

    readonly Property<string> _privateTextProperty = new Property<string>();

    readonly Property<bool> _privateLeftProperty = new Property<bool>();

    readonly Property<bool> _privateRightProperty = new Property<bool>();

    readonly Property<bool> _privateInfoProperty = new Property<bool>();

    readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();

    /// <summary>
    /// Set only by Remove. The panel stays alive until Destroy is called.
    /// </summary>
    readonly Property<bool> _privateFadeOutProperty = new Property<bool>();

    readonly Property<bool> _privateShowTapHintProperty = new Property<bool>();

    /// <summary>
    /// tapToContinue is used only to set ShowTapHint.
    /// </summary>
    public StoryDialogContext(StoryStepDialog dialog, GameObject prefab, GameObject parent, bool tapToContinue)
    {
      // The clone is kept in panel so that Destroy can remove it later.
      panel = Object.Instantiate(prefab) as GameObject;
      panel.name = "Dialog";

      // set the layer of the dialog to match the UI active state at time of dialog creation
      int layer = Singleton<StoryManager>.Instance.Pages.IsPageActive ? LayerMask.NameToLayer("StoryDialog") : LayerMask.NameToLayer("GUI");
      // The layer is chosen once, at creation. If a page later opens or closes, an existing dialog
      // keeps its layer.
      panel.SetLayerRecursively(layer);

      // Makes this context the data source for the panel's bound widgets. This happens before
      // Initialize assigns the values.
      NguiItemDataContext context = panel.AddComponent<NguiItemDataContext>();
      context.SetContext(this);

      panel.SetParent(parent, true);

      Initialize(dialog, tapToContinue);
    }

    /// <summary>
    /// Each value property below wraps the Property of the same name. The Property form is what the
    /// binding layer reads.
    /// </summary>
    public Property<string> LabelProperty
    {
      get
      {
        return _privateLabelProperty;
      }
    }

    public string Label
    {
      get
      {
        return LabelProperty.GetValue();
      }
      set
      {
        LabelProperty.SetValue(value);
      }
    }

    public Property<bool> ShowLabelProperty
    {
      get
      {
        return _privateShowLabelProperty;
      }
    }

    public bool ShowLabel
    {
      get
      {
        return ShowLabelProperty.GetValue();
      }
      set
      {
        ShowLabelProperty.SetValue(value);
      }
    }

    public Property<Texture2D> ImageTextureProperty
    {
      get
      {
        return _privateImageTextureProperty;
      }
    }

    public Texture2D ImageTexture
    {
      get
      {
        return ImageTextureProperty.GetValue();
      }
      set
      {
        ImageTextureProperty.SetValue(value);
      }
    }


    public Property<Vector3> ImagePositionProperty
    {
      get
      {
        return _privateImagePositionProperty;
      }
    }

    public Vector3 ImagePosition
    {
      get
      {
        return ImagePositionProperty.GetValue();
      }
      set
      {
        ImagePositionProperty.SetValue(value);
      }
    }

    public Property<Vector3> ImageScaleProperty
    {
      get
      {
        return _privateImageScaleProperty;
      }
    }

    public Vector3 ImageScale
    {
      get
      {
        return ImageScaleProperty.GetValue();
      }
      set
      {
        ImageScaleProperty.SetValue(value);
      }
    }

    public Property<string> TextProperty
    {
      get
      {
        return _privateTextProperty;
      }
    }

    public string Text
    {
      get
      {
        return TextProperty.GetValue();
      }
      set
      {
        TextProperty.SetValue(value);
      }
    }

    public Property<bool> LeftProperty
    {
      get
      {
        return _privateLeftProperty;
      }
    }

    public bool Left
    {
      get
      {
        return LeftProperty.GetValue();
      }
      set
      {
        LeftProperty.SetValue(value);
      }
    }

    public Property<bool> RightProperty
    {
      get
      {
        return _privateRightProperty;
      }
    }

    public bool Right
    {
      get
      {
        return RightProperty.GetValue();
      }
      set
      {
        RightProperty.SetValue(value);
      }
    }

    public Property<bool> InfoProperty
    {
      get
      {
        return _privateInfoProperty;
      }
    }

    public bool Info
    {
      get
      {
        return InfoProperty.GetValue();
      }
      set
      {
        InfoProperty.SetValue(value);
      }
    }

    public Property<Vector3> PositionProperty
    {
      get
      {
        return _privatePositionProperty;
      }
    }

    public Vector3 Position
    {
      get
      {
        return PositionProperty.GetValue();
      }
      set
      {
        PositionProperty.SetValue(value);
      }
    }

    public Property<bool> FadeOutProperty
    {
      get
      {
        return _privateFadeOutProperty;
      }
    }

    public bool FadeOut
    {
      get
      {
        return FadeOutProperty.GetValue();
      }
      set
      {
        FadeOutProperty.SetValue(value);
      }
    }

    public Property<bool> ShowTapHintProperty
    {
      get
      {
        return _privateShowTapHintProperty;
      }
    }

    public bool ShowTapHint
    {
      get
      {
        return ShowTapHintProperty.GetValue();
      }
      set
      {
        ShowTapHintProperty.SetValue(value);
      }
    }

    /// <summary>
    /// Only raises FadeOut for the view to act on. The GameObject is kept until Destroy runs.
    /// </summary>
    public void Remove()
    {
      FadeOut = true;
    }

    public void Destroy()
    {
      Object.Destroy(panel);
    }

    /// <summary>
    /// Left, Right and Info each compare the same style value, so at most one of them is true. Any
    /// other style leaves all three false. Position uses only the vertical axis: a data position of
    /// 120 gives (0, 120, 0).
    /// </summary>
    void Initialize(StoryStepDialog dialog, bool tapToContinue)
    {
      Label = Localize(dialog.Data.label);
      // This is false both for a null label key and for a key that localizes to an empty string.
      ShowLabel = !string.IsNullOrEmpty(Label);
      ShowTapHint = tapToContinue;
      ImageTexture = dialog.ImageTexture;
      ImagePosition = dialog.ImagePosition;
      ImageScale = dialog.ImageScale;
      Text = Localize(dialog.Data.text);
      Left = dialog.Data.style == Proto.StoryStepDialog.DialogStyle.LEFT;
      Right = dialog.Data.style == Proto.StoryStepDialog.DialogStyle.RIGHT;
      Info = dialog.Data.style == Proto.StoryStepDialog.DialogStyle.INFO;
      Position = new Vector3(0f, dialog.Data.position, 0f);
    }

    /// <summary>
    /// A null key returns null without calling Localization.Get. A null label then clears
    /// ShowLabel, and a null text leaves Text null.
    /// </summary>
    string Localize(string key) { return key == null ? null : Localization.Get(key); }

    GameObject panel;
  }
}
