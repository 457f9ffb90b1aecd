using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The first level's tutorial: a finger and a press area over the next target, and a mask.
/// Stages live in UserData.IsNewHelp; WanderState shows the second hint, PlayerCrash removes this.
/// </summary>
public class NewHelp : MonoBehaviour
{
    GameObject mCanClickImage;
    public GameObject ccCanClickImage
    {
        get
        {
            if (!mCanClickImage)
            {
                mCanClickImage = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "CanClickImage");
            }
            return mCanClickImage;
        }
    }
    Transform mCanClickImageTransform;
    public Transform ccCanClickImageTransform
    {
        get
        {
            if (!mCanClickImageTransform)
            {
                mCanClickImageTransform = ccCanClickImage.transform;
            }
            return mCanClickImageTransform;
        }
    }
    Button mCanClickImage_Button;
    public Button ccCanClickImage_Button
    {
        get
        {
            if (mCanClickImage_Button == null)
            {
                mCanClickImage_Button = ccCanClickImage.GetComponent<Button>();
            }
            return mCanClickImage_Button;
        }
    }
    GameObject mfinger;
    public GameObject ccfinger
    {
        get
        {
            if (!mfinger)
            {
                mfinger = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "finger");
            }
            return mfinger;
        }
    }
    Transform mfingerTransform;
    public Transform ccfingerTransform
    {
        get
        {
            if (!mfingerTransform)
            {
                mfingerTransform = ccfinger.transform;
            }
            return mfingerTransform;
        }
    }
    GameObject mleftMaskImage;
    public GameObject ccleftMaskImage
    {
        get
        {
            if (!mleftMaskImage)
            {
                mleftMaskImage = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "leftMaskImage");
            }
            return mleftMaskImage;
        }
    }
    Image mleftMaskImage_Image;
    public Image ccleftMaskImage_Image
    {
        get
        {
            if (mleftMaskImage_Image == null)
            {
                mleftMaskImage_Image = ccleftMaskImage.GetComponent<Image>();
            }
            return mleftMaskImage_Image;
        }
    }

    public static NewHelp instance;
    /// <summary>
    /// Where LevelData1001's wanderer (enemy 1) stands at its first turn, at the corridor's end.
    /// (0, 0, 5.8) is where it stops and turns in the stand-in with the current LevelData1001.
    /// </summary>
    public static Vector3 secondPos = new Vector3(0, 0, 5.8f);

    /// <summary>
    /// The first target: enemy 0 (idle, facing away from the hero) where it stands at creation.
    /// </summary>
    private Vector3 firstPos;

    public static NewHelp Create()
    {
        var go = LoadPrefab.InstantiateDump("Prefab/UI/NewHelp", Root.instance.ccCanvas);
        return go.AddComponent<NewHelp>();
    }

    public static void SetleftMaskImageColor(float alpha)
    {
        Color color = instance.ccleftMaskImage_Image.color;
        color.a = alpha;
        instance.ccleftMaskImage_Image.color = color;
    }

    // Awake runs inside AddComponent, so the hint is up at once, while the level's enemies are in place.
    void Awake()
    {
        instance = this;
        // The level starts with all its enemies, so an unfinished tutorial starts again from stage 0.
        if (UserData.GetIsNewHelp() != 0)
        {
            UserData.IsNewHelp.SetValue(0, true);
        }
        firstPos = Root.instance.EnemiesTras[0].position;
        // World to screen through the main camera, then to canvas-local through the UI camera.
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, firstPos);
        Vector2 uiPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Root.instance.ccCanvasTransform as RectTransform, screenPos, Root.instance.ccUICamera_Camera, out uiPos);
        ccCanClickImageTransform.localPosition = new Vector3(uiPos.x, uiPos.y, 0);
        ccfingerTransform.localPosition = new Vector3(uiPos.x, uiPos.y, 0);
        ccfinger.SetActive(true);
        ccCanClickImage.SetActive(true);
        SetleftMaskImageColor(0.5f);
        ccCanClickImage_Button.onClick.AddListener(OnCanClickImage);
    }

    private void OnCanClickImage()
    {
        if (UserData.GetIsNewHelp() == 0)
        {
            Root.instance.player.SetPos(firstPos);
        }
        else if (UserData.GetIsNewHelp() == 2)
        {
            Root.instance.player.SetPos(secondPos);
            UserData.IsNewHelp.SetValue(3, true);
        }
        ccfinger.SetActive(false);
        ccCanClickImage.SetActive(false);
        SetleftMaskImageColor(0f);
    }
}
