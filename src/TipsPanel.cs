/*
 * Shows a short tip message on the UI canvas and hides it again after a set time. Create copies
 * the panel prefab under the root canvas, adds this component and stores the text in the static
 * thistips. Init later puts that text into the child label and resets the timer. Update counts
 * unscaled time and switches the panel off once interval seconds have passed. The cc properties
 * find each object or component on first use and keep it for later calls; the children are found
 * by the names "TipsBGImage" and "TipsText".
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : MonoBehaviour
{
    GameObject mTipsPanel;
    public GameObject ccTipsPanel
    {
        get
        {
            if (!mTipsPanel)
            {
                mTipsPanel = gameObject;
            }
            return mTipsPanel;
        }
    }
    Transform mTipsPanelTransform;
    public Transform ccTipsPanelTransform
    {
        get
        {
            if (!mTipsPanelTransform)
            {
                mTipsPanelTransform = ccTipsPanel.transform;
            }
            return mTipsPanelTransform;
        }
    }
    RectTransform mTipsPanel_RectTransform;
    public RectTransform ccTipsPanel_RectTransform
    {
        get
        {
            if (mTipsPanel_RectTransform == null)
            {
                mTipsPanel_RectTransform = ccTipsPanel.GetComponent<RectTransform>();
            }
            return mTipsPanel_RectTransform;
        }
    }
    CanvasRenderer mTipsPanel_CanvasRenderer;
    public CanvasRenderer ccTipsPanel_CanvasRenderer
    {
        get
        {
            if (mTipsPanel_CanvasRenderer == null)
            {
                mTipsPanel_CanvasRenderer = ccTipsPanel.GetComponent<CanvasRenderer>();
            }
            return mTipsPanel_CanvasRenderer;
        }
    }
    Image mTipsPanel_Image;
    public Image ccTipsPanel_Image
    {
        get
        {
            if (mTipsPanel_Image == null)
            {
                mTipsPanel_Image = ccTipsPanel.GetComponent<Image>();
            }
            return mTipsPanel_Image;
        }
    }
    GameObject mTipsBGImage;
    public GameObject ccTipsBGImage
    {
        get
        {
            if (!mTipsBGImage)
            {
                // Searched by name under this panel once and then cached; if the child is missing,
                // the field stays empty and the search runs again on the next read.
                mTipsBGImage = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "TipsBGImage");
            }
            return mTipsBGImage;
        }
    }
    Transform mTipsBGImageTransform;
    public Transform ccTipsBGImageTransform
    {
        get
        {
            if (!mTipsBGImageTransform)
            {
                mTipsBGImageTransform = ccTipsBGImage.transform;
            }
            return mTipsBGImageTransform;
        }
    }
    RectTransform mTipsBGImage_RectTransform;
    public RectTransform ccTipsBGImage_RectTransform
    {
        get
        {
            if (mTipsBGImage_RectTransform == null)
            {
                mTipsBGImage_RectTransform = ccTipsBGImage.GetComponent<RectTransform>();
            }
            return mTipsBGImage_RectTransform;
        }
    }
    CanvasRenderer mTipsBGImage_CanvasRenderer;
    public CanvasRenderer ccTipsBGImage_CanvasRenderer
    {
        get
        {
            if (mTipsBGImage_CanvasRenderer == null)
            {
                mTipsBGImage_CanvasRenderer = ccTipsBGImage.GetComponent<CanvasRenderer>();
            }
            return mTipsBGImage_CanvasRenderer;
        }
    }
    Image mTipsBGImage_Image;
    public Image ccTipsBGImage_Image
    {
        get
        {
            if (mTipsBGImage_Image == null)
            {
                mTipsBGImage_Image = ccTipsBGImage.GetComponent<Image>();
            }
            return mTipsBGImage_Image;
        }
    }
    GameObject mTipsText;
    public GameObject ccTipsText
    {
        get
        {
            if (!mTipsText)
            {
                mTipsText = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "TipsText");
            }
            return mTipsText;
        }
    }
    Transform mTipsTextTransform;
    public Transform ccTipsTextTransform
    {
        get
        {
            if (!mTipsTextTransform)
            {
                mTipsTextTransform = ccTipsText.transform;
            }
            return mTipsTextTransform;
        }
    }
    RectTransform mTipsText_RectTransform;
    public RectTransform ccTipsText_RectTransform
    {
        get
        {
            if (mTipsText_RectTransform == null)
            {
                mTipsText_RectTransform = ccTipsText.GetComponent<RectTransform>();
            }
            return mTipsText_RectTransform;
        }
    }
    CanvasRenderer mTipsText_CanvasRenderer;
    public CanvasRenderer ccTipsText_CanvasRenderer
    {
        get
        {
            if (mTipsText_CanvasRenderer == null)
            {
                mTipsText_CanvasRenderer = ccTipsText.GetComponent<CanvasRenderer>();
            }
            return mTipsText_CanvasRenderer;
        }
    }
    Text mTipsText_Text;
    public Text ccTipsText_Text
    {
        get
        {
            if (mTipsText_Text == null)
            {
                mTipsText_Text = ccTipsText.GetComponent<Text>();
            }
            return mTipsText_Text;
        }
    }

    /// <summary>
    /// Seconds the panel has been shown since the last Init.
    /// </summary>
    public float t;
    /// <summary>
    /// Seconds a tip stays on screen before the panel hides itself.
    /// </summary>
    public float interval = 1.5f;
    public static TipsPanel instance;
    /// <summary>
    /// The text is shared by all panels: Create writes it before the new panel's Start runs, and
    /// Init reads it each time.
    /// </summary>
    public static string thistips;

    public static TipsPanel Create(string tips)
    {
        // The copy is placed under Root.instance.ccCanvas, so that canvas must exist before Create
        // is called.
        var go = LoadPrefab.InstantiateDump("Prefab/UI/TipsPanel", Root.instance.ccCanvas);
        var Ins = go.AddComponent<TipsPanel>();
        thistips = tips;
        return Ins;
    }
    void Start()
    {
        // instance is static, so the last panel that started is the one kept here.
        instance = this;
        Init();
    }
    void OnEnable()
    {
        // The first Init comes from Start; later re-enables of a panel run Init again here, so a
        // new thistips is shown and the timer starts from zero.
        if (instance != null)
        {
            Init();
        }
    }

    private void Init()
    {
        this.ccTipsText_Text.text = (TipsPanel.thistips);
        t = 0;
    }
    private void Update()
    {
        if (gameObject.activeSelf)
        {
            // Unscaled time keeps the countdown running while Time.timeScale is 0.
            t += Time.unscaledDeltaTime;
            if (t >= interval)
            {
                gameObject.SetActive(false);
                // Subtracting keeps the overshoot: with interval 1.5 and frames of 0.4 s, t goes
                // 0.4, 0.8, 1.2, 1.6, then the panel hides and t is 0.1, until Init sets it back
                // to 0.
                t -= interval;
            }
        }
    }

}
