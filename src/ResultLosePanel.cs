/*
 * Runs the lose screen as a timed sequence driven from Update. Create instantiates the panel
 * prefab and attaches this component; Start wires the live and decline buttons to Root and calls
 * InitData, and OnEnable calls InitData again when the same object is shown later. Each frame
 * Update reveals LoseImage once the lose animator's first layer has played its state through, and
 * steps the visible countdown about once a second through ChangeCountDown. After three seconds
 * Update starts Fade, which fades the decline label in over one second and then enables its button
 * through CallBack, and after eight seconds it calls Root.instance.ToHome. All child objects and
 * components are reached through lazily cached properties that look children up by name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
/// <summary>
/// 功能：失败提示界面
/// </summary>

public class ResultLosePanel : MonoBehaviour {

    /// <summary>
    /// Cached references backing the cc properties below. Each starts null and is filled on first
    /// access; when GetComponent finds no such component the field stays null, so that lookup runs
    /// again on every later access.
    /// </summary>
    private GameObject mResultLosePanel;
    private Transform mResultLosePanelTransform;
    private RectTransform mResultLosePanel_RectTransform;
    private CanvasRenderer mResultLosePanel_CanvasRenderer;
    private Image mResultLosePanel_Image;
    private GameObject mlose;
    private Transform mloseTransform;
    private Transform mlose_Transform;
    private MeshFilter mlose_MeshFilter;
    private MeshRenderer mlose_MeshRenderer;
    private Animator mlose_Animator;
    private Spine.Unity.SkeletonAnimator mlose_SkeletonAnimator;
    private GameObject mLoseResultHomeButton;
    private Transform mLoseResultHomeButtonTransform;
    private RectTransform mLoseResultHomeButton_RectTransform;
    private CanvasRenderer mLoseResultHomeButton_CanvasRenderer;
    private Image mLoseResultHomeButton_Image;
    private Button mLoseResultHomeButton_Button;
    private GameObject mLiveButton;
    private Transform mLiveButtonTransform;
    private RectTransform mLiveButton_RectTransform;
    private CanvasRenderer mLiveButton_CanvasRenderer;
    private Image mLiveButton_Image;
    private Button mLiveButton_Button;
    private GameObject mLiveText;
    private Transform mLiveTextTransform;
    private RectTransform mLiveText_RectTransform;
    private CanvasRenderer mLiveText_CanvasRenderer;
    private Text mLiveText_Text;
    private GameObject mVedioImage;
    private Transform mVedioImageTransform;
    private RectTransform mVedioImage_RectTransform;
    private CanvasRenderer mVedioImage_CanvasRenderer;
    private Image mVedioImage_Image;
    private GameObject mLoseTanKYouButton;
    private Transform mLoseTanKYouButtonTransform;
    private RectTransform mLoseTanKYouButton_RectTransform;
    private CanvasRenderer mLoseTanKYouButton_CanvasRenderer;
    private Image mLoseTanKYouButton_Image;
    private Button mLoseTanKYouButton_Button;
    private GameObject mLoseTanKYouButtonText;
    private Transform mLoseTanKYouButtonTextTransform;
    private RectTransform mLoseTanKYouButtonText_RectTransform;
    private CanvasRenderer mLoseTanKYouButtonText_CanvasRenderer;
    private Text mLoseTanKYouButtonText_Text;
    private GameObject mLoseImage;
    private Transform mLoseImageTransform;
    private RectTransform mLoseImage_RectTransform;
    private CanvasRenderer mLoseImage_CanvasRenderer;
    private Image mLoseImage_Image;
    private Canvas mLoseImage_Canvas;
    private GameObject mTipText;
    private Transform mTipTextTransform;
    private RectTransform mTipText_RectTransform;
    private CanvasRenderer mTipText_CanvasRenderer;
    private Text mTipText_Text;
    private GameObject mCountDownText;
    private Transform mCountDownTextTransform;
    private RectTransform mCountDownText_RectTransform;
    private CanvasRenderer mCountDownText_CanvasRenderer;
    private Text mCountDownText_Text;
    private GameObject mCotinueText;
    private Transform mCotinueTextTransform;
    private RectTransform mCotinueText_RectTransform;
    private CanvasRenderer mCotinueText_CanvasRenderer;
    private Text mCotinueText_Text;
    private GameObject mLoseCurentEnemyImage;
    private Transform mLoseCurentEnemyImageTransform;
    private RectTransform mLoseCurentEnemyImage_RectTransform;
    private CanvasRenderer mLoseCurentEnemyImage_CanvasRenderer;
    private Image mLoseCurentEnemyImage_Image;
    private GameObject mGameEnemyText;
    private Transform mGameEnemyTextTransform;
    private RectTransform mGameEnemyText_RectTransform;
    private CanvasRenderer mGameEnemyText_CanvasRenderer;
    private Text mGameEnemyText_Text;
    private GameObject mLoseLevelImage;
    private Transform mLoseLevelImageTransform;
    private RectTransform mLoseLevelImage_RectTransform;
    private CanvasRenderer mLoseLevelImage_CanvasRenderer;
    private Image mLoseLevelImage_Image;
    private GameObject mGameLevelText;
    private Transform mGameLevelTextTransform;
    private RectTransform mGameLevelText_RectTransform;
    private CanvasRenderer mGameLevelText_CanvasRenderer;
    private Text mGameLevelText_Text;

    /// <summary>
    /// Set in Start and not cleared in this class. OnEnable reads it to tell a later showing from
    /// the first one; being static, it refers to the most recent panel whose Start has run.
    /// </summary>
    public static ResultLosePanel instance;
    /// <summary>
    /// Seconds gathered toward the next countdown step. ChangeCountDown adds frame time until this
    /// passes 1, then takes away one second and keeps the remainder.
    /// </summary>
    private float ChangeTime;
    /// <summary>
    /// Seconds since the current showing began, compared in Update with intervalTime for the fade
    /// and with allIntervalTime for the return home.
    /// </summary>
    private float time;
    private int allIntervalTime; //返回主页前的总时间

    private float intervalTime;  //显示失败界面间隔时间
    private int countDownNum;//倒计时显示的数字
    private bool playAni;//播放动画

    /// <summary>
    /// The panel's root is the object this component sits on, so no search is needed; it is cached
    /// like the child lookups.
    /// </summary>
    public GameObject ccResultLosePanel
    {
        get
        {
            if (!mResultLosePanel)
            {
                mResultLosePanel = this.gameObject;
            }
            return mResultLosePanel;
        }
    }

    /// <summary>
    /// Transform properties read .transform from their GameObject property, which runs that
    /// object's own lookup first if it has not happened yet.
    /// </summary>
    public Transform ccResultLosePanelTransform
    {
        get
        {
            if (!mResultLosePanelTransform)
            {
                mResultLosePanelTransform = ccResultLosePanel.transform;
            }
            return mResultLosePanelTransform;
        }
    }

    public RectTransform ccResultLosePanel_RectTransform
    {
        get
        {
            if (mResultLosePanel_RectTransform == null)
            {
                mResultLosePanel_RectTransform = ccResultLosePanel.GetComponent<RectTransform>();
            }
            return mResultLosePanel_RectTransform;
        }
    }

    public CanvasRenderer ccResultLosePanel_CanvasRenderer
    {
        get
        {
            if (mResultLosePanel_CanvasRenderer == null)
            {
                mResultLosePanel_CanvasRenderer = ccResultLosePanel.GetComponent<CanvasRenderer>();
            }
            return mResultLosePanel_CanvasRenderer;
        }
    }

    public Image ccResultLosePanel_Image
    {
        get
        {
            if (mResultLosePanel_Image == null)
            {
                mResultLosePanel_Image = ccResultLosePanel.GetComponent<Image>();
            }
            return mResultLosePanel_Image;
        }
    }

    /// <summary>
    /// Looked up under the panel through WJUtils by the name lose; renaming that child in the
    /// prefab breaks this lookup and every property built on it, including the Animator used by
    /// IsAniOver.
    /// </summary>
    public GameObject cclose
    {
        get
        {
            if (!mlose)
            {
                mlose = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "lose");
            }
            return mlose;
        }
    }

    public Transform ccloseTransform
    {
        get
        {
            if (!mloseTransform)
            {
                mloseTransform = cclose.transform;
            }
            return mloseTransform;
        }
    }

    /// <summary>
    /// Yields the same Transform as ccloseTransform, reached with GetComponent instead of the
    /// transform property; the two are cached separately.
    /// </summary>
    public Transform cclose_Transform
    {
        get
        {
            if (mlose_Transform == null)
            {
                mlose_Transform = cclose.GetComponent<Transform>();
            }
            return mlose_Transform;
        }
    }

    public MeshFilter cclose_MeshFilter
    {
        get
        {
            if (mlose_MeshFilter == null)
            {
                mlose_MeshFilter = cclose.GetComponent<MeshFilter>();
            }
            return mlose_MeshFilter;
        }
    }

    public MeshRenderer cclose_MeshRenderer
    {
        get
        {
            if (mlose_MeshRenderer == null)
            {
                mlose_MeshRenderer = cclose.GetComponent<MeshRenderer>();
            }
            return mlose_MeshRenderer;
        }
    }

    /// <summary>
    /// IsAniOver reads layer 0 of this Animator every frame, so the lose object needs one.
    /// </summary>
    public Animator cclose_Animator
    {
        get
        {
            if (mlose_Animator == null)
            {
                mlose_Animator = cclose.GetComponent<Animator>();
            }
            return mlose_Animator;
        }
    }

    public Spine.Unity.SkeletonAnimator cclose_SkeletonAnimator
    {
        get
        {
            if (mlose_SkeletonAnimator == null)
            {
                mlose_SkeletonAnimator = cclose.GetComponent<Spine.Unity.SkeletonAnimator>();
            }
            return mlose_SkeletonAnimator;
        }
    }

    public GameObject ccLoseResultHomeButton
    {
        get
        {
            if (!mLoseResultHomeButton)
            {
                mLoseResultHomeButton = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LoseResultHomeButton");
            }
            return mLoseResultHomeButton;
        }
    }

    public Transform ccLoseResultHomeButtonTransform
    {
        get
        {
            if (!mLoseResultHomeButtonTransform)
            {
                mLoseResultHomeButtonTransform = ccLoseResultHomeButton.transform;
            }
            return mLoseResultHomeButtonTransform;
        }
    }

    public RectTransform ccLoseResultHomeButton_RectTransform
    {
        get
        {
            if (mLoseResultHomeButton_RectTransform == null)
            {
                mLoseResultHomeButton_RectTransform = ccLoseResultHomeButton.GetComponent<RectTransform>();
            }
            return mLoseResultHomeButton_RectTransform;
        }
    }

    public CanvasRenderer ccLoseResultHomeButton_CanvasRenderer
    {
        get
        {
            if (mLoseResultHomeButton_CanvasRenderer == null)
            {
                mLoseResultHomeButton_CanvasRenderer = ccLoseResultHomeButton.GetComponent<CanvasRenderer>();
            }
            return mLoseResultHomeButton_CanvasRenderer;
        }
    }

    public Image ccLoseResultHomeButton_Image
    {
        get
        {
            if (mLoseResultHomeButton_Image == null)
            {
                mLoseResultHomeButton_Image = ccLoseResultHomeButton.GetComponent<Image>();
            }
            return mLoseResultHomeButton_Image;
        }
    }

    public Button ccLoseResultHomeButton_Button
    {
        get
        {
            if (mLoseResultHomeButton_Button == null)
            {
                mLoseResultHomeButton_Button = ccLoseResultHomeButton.GetComponent<Button>();
            }
            return mLoseResultHomeButton_Button;
        }
    }

    public GameObject ccLiveButton
    {
        get
        {
            if (!mLiveButton)
            {
                mLiveButton = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LiveButton");
            }
            return mLiveButton;
        }
    }

    public Transform ccLiveButtonTransform
    {
        get
        {
            if (!mLiveButtonTransform)
            {
                mLiveButtonTransform = ccLiveButton.transform;
            }
            return mLiveButtonTransform;
        }
    }

    public RectTransform ccLiveButton_RectTransform
    {
        get
        {
            if (mLiveButton_RectTransform == null)
            {
                mLiveButton_RectTransform = ccLiveButton.GetComponent<RectTransform>();
            }
            return mLiveButton_RectTransform;
        }
    }

    public CanvasRenderer ccLiveButton_CanvasRenderer
    {
        get
        {
            if (mLiveButton_CanvasRenderer == null)
            {
                mLiveButton_CanvasRenderer = ccLiveButton.GetComponent<CanvasRenderer>();
            }
            return mLiveButton_CanvasRenderer;
        }
    }

    public Image ccLiveButton_Image
    {
        get
        {
            if (mLiveButton_Image == null)
            {
                mLiveButton_Image = ccLiveButton.GetComponent<Image>();
            }
            return mLiveButton_Image;
        }
    }

    /// <summary>
    /// Start adds Root.instance.LiveButton as the click listener of this Button.
    /// </summary>
    public Button ccLiveButton_Button
    {
        get
        {
            if (mLiveButton_Button == null)
            {
                mLiveButton_Button = ccLiveButton.GetComponent<Button>();
            }
            return mLiveButton_Button;
        }
    }

    public GameObject ccLiveText
    {
        get
        {
            if (!mLiveText)
            {
                mLiveText = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LiveText");
            }
            return mLiveText;
        }
    }

    public Transform ccLiveTextTransform
    {
        get
        {
            if (!mLiveTextTransform)
            {
                mLiveTextTransform = ccLiveText.transform;
            }
            return mLiveTextTransform;
        }
    }

    public RectTransform ccLiveText_RectTransform
    {
        get
        {
            if (mLiveText_RectTransform == null)
            {
                mLiveText_RectTransform = ccLiveText.GetComponent<RectTransform>();
            }
            return mLiveText_RectTransform;
        }
    }

    public CanvasRenderer ccLiveText_CanvasRenderer
    {
        get
        {
            if (mLiveText_CanvasRenderer == null)
            {
                mLiveText_CanvasRenderer = ccLiveText.GetComponent<CanvasRenderer>();
            }
            return mLiveText_CanvasRenderer;
        }
    }

    public Text ccLiveText_Text
    {
        get
        {
            if (mLiveText_Text == null)
            {
                mLiveText_Text = ccLiveText.GetComponent<Text>();
            }
            return mLiveText_Text;
        }
    }

    public GameObject ccVedioImage
    {
        get
        {
            if (!mVedioImage)
            {
                mVedioImage = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "VedioImage");
            }
            return mVedioImage;
        }
    }

    public Transform ccVedioImageTransform
    {
        get
        {
            if (!mVedioImageTransform)
            {
                mVedioImageTransform = ccVedioImage.transform;
            }
            return mVedioImageTransform;
        }
    }

    public RectTransform ccVedioImage_RectTransform
    {
        get
        {
            if (mVedioImage_RectTransform == null)
            {
                mVedioImage_RectTransform = ccVedioImage.GetComponent<RectTransform>();
            }
            return mVedioImage_RectTransform;
        }
    }

    public CanvasRenderer ccVedioImage_CanvasRenderer
    {
        get
        {
            if (mVedioImage_CanvasRenderer == null)
            {
                mVedioImage_CanvasRenderer = ccVedioImage.GetComponent<CanvasRenderer>();
            }
            return mVedioImage_CanvasRenderer;
        }
    }

    public Image ccVedioImage_Image
    {
        get
        {
            if (mVedioImage_Image == null)
            {
                mVedioImage_Image = ccVedioImage.GetComponent<Image>();
            }
            return mVedioImage_Image;
        }
    }

    public GameObject ccLoseTanKYouButton
    {
        get
        {
            if (!mLoseTanKYouButton)
            {
                mLoseTanKYouButton = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LoseTanKYouButton");
            }
            return mLoseTanKYouButton;
        }
    }

    public Transform ccLoseTanKYouButtonTransform
    {
        get
        {
            if (!mLoseTanKYouButtonTransform)
            {
                mLoseTanKYouButtonTransform = ccLoseTanKYouButton.transform;
            }
            return mLoseTanKYouButtonTransform;
        }
    }

    public RectTransform ccLoseTanKYouButton_RectTransform
    {
        get
        {
            if (mLoseTanKYouButton_RectTransform == null)
            {
                mLoseTanKYouButton_RectTransform = ccLoseTanKYouButton.GetComponent<RectTransform>();
            }
            return mLoseTanKYouButton_RectTransform;
        }
    }

    public CanvasRenderer ccLoseTanKYouButton_CanvasRenderer
    {
        get
        {
            if (mLoseTanKYouButton_CanvasRenderer == null)
            {
                mLoseTanKYouButton_CanvasRenderer = ccLoseTanKYouButton.GetComponent<CanvasRenderer>();
            }
            return mLoseTanKYouButton_CanvasRenderer;
        }
    }

    public Image ccLoseTanKYouButton_Image
    {
        get
        {
            if (mLoseTanKYouButton_Image == null)
            {
                mLoseTanKYouButton_Image = ccLoseTanKYouButton.GetComponent<Image>();
            }
            return mLoseTanKYouButton_Image;
        }
    }

    /// <summary>
    /// Start hooks this Button to Root.instance.LoseThankYouButton. InitData disables the component
    /// and CallBack enables it, which keeps clicks from reaching the handler before the label has
    /// faded in.
    /// </summary>
    public Button ccLoseTanKYouButton_Button
    {
        get
        {
            if (mLoseTanKYouButton_Button == null)
            {
                mLoseTanKYouButton_Button = ccLoseTanKYouButton.GetComponent<Button>();
            }
            return mLoseTanKYouButton_Button;
        }
    }

    public GameObject ccLoseTanKYouButtonText
    {
        get
        {
            if (!mLoseTanKYouButtonText)
            {
                mLoseTanKYouButtonText = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LoseTanKYouButtonText");
            }
            return mLoseTanKYouButtonText;
        }
    }

    public Transform ccLoseTanKYouButtonTextTransform
    {
        get
        {
            if (!mLoseTanKYouButtonTextTransform)
            {
                mLoseTanKYouButtonTextTransform = ccLoseTanKYouButtonText.transform;
            }
            return mLoseTanKYouButtonTextTransform;
        }
    }

    public RectTransform ccLoseTanKYouButtonText_RectTransform
    {
        get
        {
            if (mLoseTanKYouButtonText_RectTransform == null)
            {
                mLoseTanKYouButtonText_RectTransform = ccLoseTanKYouButtonText.GetComponent<RectTransform>();
            }
            return mLoseTanKYouButtonText_RectTransform;
        }
    }

    public CanvasRenderer ccLoseTanKYouButtonText_CanvasRenderer
    {
        get
        {
            if (mLoseTanKYouButtonText_CanvasRenderer == null)
            {
                mLoseTanKYouButtonText_CanvasRenderer = ccLoseTanKYouButtonText.GetComponent<CanvasRenderer>();
            }
            return mLoseTanKYouButtonText_CanvasRenderer;
        }
    }

    /// <summary>
    /// The Text whose alpha InitData sets to 0 and Fade raises to 1.
    /// </summary>
    public Text ccLoseTanKYouButtonText_Text
    {
        get
        {
            if (mLoseTanKYouButtonText_Text == null)
            {
                mLoseTanKYouButtonText_Text = ccLoseTanKYouButtonText.GetComponent<Text>();
            }
            return mLoseTanKYouButtonText_Text;
        }
    }

    /// <summary>
    /// LoseImage is hidden in InitData and shown by Update once IsAniOver returns true; its
    /// activeSelf also serves as the flag that stops IsAniOver from returning true twice.
    /// </summary>
    public GameObject ccLoseImage
    {
        get
        {
            if (!mLoseImage)
            {
                mLoseImage = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LoseImage");
            }
            return mLoseImage;
        }
    }

    public Transform ccLoseImageTransform
    {
        get
        {
            if (!mLoseImageTransform)
            {
                mLoseImageTransform = ccLoseImage.transform;
            }
            return mLoseImageTransform;
        }
    }

    public RectTransform ccLoseImage_RectTransform
    {
        get
        {
            if (mLoseImage_RectTransform == null)
            {
                mLoseImage_RectTransform = ccLoseImage.GetComponent<RectTransform>();
            }
            return mLoseImage_RectTransform;
        }
    }

    public CanvasRenderer ccLoseImage_CanvasRenderer
    {
        get
        {
            if (mLoseImage_CanvasRenderer == null)
            {
                mLoseImage_CanvasRenderer = ccLoseImage.GetComponent<CanvasRenderer>();
            }
            return mLoseImage_CanvasRenderer;
        }
    }

    public Image ccLoseImage_Image
    {
        get
        {
            if (mLoseImage_Image == null)
            {
                mLoseImage_Image = ccLoseImage.GetComponent<Image>();
            }
            return mLoseImage_Image;
        }
    }

    public Canvas ccLoseImage_Canvas
    {
        get
        {
            if (mLoseImage_Canvas == null)
            {
                mLoseImage_Canvas = ccLoseImage.GetComponent<Canvas>();
            }
            return mLoseImage_Canvas;
        }
    }

    public GameObject ccTipText
    {
        get
        {
            if (!mTipText)
            {
                mTipText = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "TipText");
            }
            return mTipText;
        }
    }

    public Transform ccTipTextTransform
    {
        get
        {
            if (!mTipTextTransform)
            {
                mTipTextTransform = ccTipText.transform;
            }
            return mTipTextTransform;
        }
    }

    public RectTransform ccTipText_RectTransform
    {
        get
        {
            if (mTipText_RectTransform == null)
            {
                mTipText_RectTransform = ccTipText.GetComponent<RectTransform>();
            }
            return mTipText_RectTransform;
        }
    }

    public CanvasRenderer ccTipText_CanvasRenderer
    {
        get
        {
            if (mTipText_CanvasRenderer == null)
            {
                mTipText_CanvasRenderer = ccTipText.GetComponent<CanvasRenderer>();
            }
            return mTipText_CanvasRenderer;
        }
    }

    public Text ccTipText_Text
    {
        get
        {
            if (mTipText_Text == null)
            {
                mTipText_Text = ccTipText.GetComponent<Text>();
            }
            return mTipText_Text;
        }
    }

    public GameObject ccCountDownText
    {
        get
        {
            if (!mCountDownText)
            {
                mCountDownText = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "CountDownText");
            }
            return mCountDownText;
        }
    }

    public Transform ccCountDownTextTransform
    {
        get
        {
            if (!mCountDownTextTransform)
            {
                mCountDownTextTransform = ccCountDownText.transform;
            }
            return mCountDownTextTransform;
        }
    }

    public RectTransform ccCountDownText_RectTransform
    {
        get
        {
            if (mCountDownText_RectTransform == null)
            {
                mCountDownText_RectTransform = ccCountDownText.GetComponent<RectTransform>();
            }
            return mCountDownText_RectTransform;
        }
    }

    public CanvasRenderer ccCountDownText_CanvasRenderer
    {
        get
        {
            if (mCountDownText_CanvasRenderer == null)
            {
                mCountDownText_CanvasRenderer = ccCountDownText.GetComponent<CanvasRenderer>();
            }
            return mCountDownText_CanvasRenderer;
        }
    }

    /// <summary>
    /// InitData writes the starting number here and ChangeCountDown writes each lower value down to
    /// 0.
    /// </summary>
    public Text ccCountDownText_Text
    {
        get
        {
            if (mCountDownText_Text == null)
            {
                mCountDownText_Text = ccCountDownText.GetComponent<Text>();
            }
            return mCountDownText_Text;
        }
    }

    public GameObject ccCotinueText
    {
        get
        {
            if (!mCotinueText)
            {
                mCotinueText = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "CotinueText");
            }
            return mCotinueText;
        }
    }

    public Transform ccCotinueTextTransform
    {
        get
        {
            if (!mCotinueTextTransform)
            {
                mCotinueTextTransform = ccCotinueText.transform;
            }
            return mCotinueTextTransform;
        }
    }

    public RectTransform ccCotinueText_RectTransform
    {
        get
        {
            if (mCotinueText_RectTransform == null)
            {
                mCotinueText_RectTransform = ccCotinueText.GetComponent<RectTransform>();
            }
            return mCotinueText_RectTransform;
        }
    }

    public CanvasRenderer ccCotinueText_CanvasRenderer
    {
        get
        {
            if (mCotinueText_CanvasRenderer == null)
            {
                mCotinueText_CanvasRenderer = ccCotinueText.GetComponent<CanvasRenderer>();
            }
            return mCotinueText_CanvasRenderer;
        }
    }

    public Text ccCotinueText_Text
    {
        get
        {
            if (mCotinueText_Text == null)
            {
                mCotinueText_Text = ccCotinueText.GetComponent<Text>();
            }
            return mCotinueText_Text;
        }
    }

    public GameObject ccLoseCurentEnemyImage
    {
        get
        {
            if (!mLoseCurentEnemyImage)
            {
                mLoseCurentEnemyImage = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LoseCurentEnemyImage");
            }
            return mLoseCurentEnemyImage;
        }
    }

    public Transform ccLoseCurentEnemyImageTransform
    {
        get
        {
            if (!mLoseCurentEnemyImageTransform)
            {
                mLoseCurentEnemyImageTransform = ccLoseCurentEnemyImage.transform;
            }
            return mLoseCurentEnemyImageTransform;
        }
    }

    public RectTransform ccLoseCurentEnemyImage_RectTransform
    {
        get
        {
            if (mLoseCurentEnemyImage_RectTransform == null)
            {
                mLoseCurentEnemyImage_RectTransform = ccLoseCurentEnemyImage.GetComponent<RectTransform>();
            }
            return mLoseCurentEnemyImage_RectTransform;
        }
    }

    public CanvasRenderer ccLoseCurentEnemyImage_CanvasRenderer
    {
        get
        {
            if (mLoseCurentEnemyImage_CanvasRenderer == null)
            {
                mLoseCurentEnemyImage_CanvasRenderer = ccLoseCurentEnemyImage.GetComponent<CanvasRenderer>();
            }
            return mLoseCurentEnemyImage_CanvasRenderer;
        }
    }

    public Image ccLoseCurentEnemyImage_Image
    {
        get
        {
            if (mLoseCurentEnemyImage_Image == null)
            {
                mLoseCurentEnemyImage_Image = ccLoseCurentEnemyImage.GetComponent<Image>();
            }
            return mLoseCurentEnemyImage_Image;
        }
    }

    public GameObject ccGameEnemyText
    {
        get
        {
            if (!mGameEnemyText)
            {
                mGameEnemyText = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "GameEnemyText");
            }
            return mGameEnemyText;
        }
    }

    public Transform ccGameEnemyTextTransform
    {
        get
        {
            if (!mGameEnemyTextTransform)
            {
                mGameEnemyTextTransform = ccGameEnemyText.transform;
            }
            return mGameEnemyTextTransform;
        }
    }

    public RectTransform ccGameEnemyText_RectTransform
    {
        get
        {
            if (mGameEnemyText_RectTransform == null)
            {
                mGameEnemyText_RectTransform = ccGameEnemyText.GetComponent<RectTransform>();
            }
            return mGameEnemyText_RectTransform;
        }
    }

    public CanvasRenderer ccGameEnemyText_CanvasRenderer
    {
        get
        {
            if (mGameEnemyText_CanvasRenderer == null)
            {
                mGameEnemyText_CanvasRenderer = ccGameEnemyText.GetComponent<CanvasRenderer>();
            }
            return mGameEnemyText_CanvasRenderer;
        }
    }

    public Text ccGameEnemyText_Text
    {
        get
        {
            if (mGameEnemyText_Text == null)
            {
                mGameEnemyText_Text = ccGameEnemyText.GetComponent<Text>();
            }
            return mGameEnemyText_Text;
        }
    }

    public GameObject ccLoseLevelImage
    {
        get
        {
            if (!mLoseLevelImage)
            {
                mLoseLevelImage = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "LoseLevelImage");
            }
            return mLoseLevelImage;
        }
    }

    public Transform ccLoseLevelImageTransform
    {
        get
        {
            if (!mLoseLevelImageTransform)
            {
                mLoseLevelImageTransform = ccLoseLevelImage.transform;
            }
            return mLoseLevelImageTransform;
        }
    }

    public RectTransform ccLoseLevelImage_RectTransform
    {
        get
        {
            if (mLoseLevelImage_RectTransform == null)
            {
                mLoseLevelImage_RectTransform = ccLoseLevelImage.GetComponent<RectTransform>();
            }
            return mLoseLevelImage_RectTransform;
        }
    }

    public CanvasRenderer ccLoseLevelImage_CanvasRenderer
    {
        get
        {
            if (mLoseLevelImage_CanvasRenderer == null)
            {
                mLoseLevelImage_CanvasRenderer = ccLoseLevelImage.GetComponent<CanvasRenderer>();
            }
            return mLoseLevelImage_CanvasRenderer;
        }
    }

    public Image ccLoseLevelImage_Image
    {
        get
        {
            if (mLoseLevelImage_Image == null)
            {
                mLoseLevelImage_Image = ccLoseLevelImage.GetComponent<Image>();
            }
            return mLoseLevelImage_Image;
        }
    }

    public GameObject ccGameLevelText
    {
        get
        {
            if (!mGameLevelText)
            {
                mGameLevelText = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "GameLevelText");
            }
            return mGameLevelText;
        }
    }

    public Transform ccGameLevelTextTransform
    {
        get
        {
            if (!mGameLevelTextTransform)
            {
                mGameLevelTextTransform = ccGameLevelText.transform;
            }
            return mGameLevelTextTransform;
        }
    }

    public RectTransform ccGameLevelText_RectTransform
    {
        get
        {
            if (mGameLevelText_RectTransform == null)
            {
                mGameLevelText_RectTransform = ccGameLevelText.GetComponent<RectTransform>();
            }
            return mGameLevelText_RectTransform;
        }
    }

    public CanvasRenderer ccGameLevelText_CanvasRenderer
    {
        get
        {
            if (mGameLevelText_CanvasRenderer == null)
            {
                mGameLevelText_CanvasRenderer = ccGameLevelText.GetComponent<CanvasRenderer>();
            }
            return mGameLevelText_CanvasRenderer;
        }
    }

    /// <summary>
    /// Receives the level line built in InitData from the format text returned by Common.GetString
    /// and Root's level number.
    /// </summary>
    public Text ccGameLevelText_Text
    {
        get
        {
            if (mGameLevelText_Text == null)
            {
                mGameLevelText_Text = ccGameLevelText.GetComponent<Text>();
            }
            return mGameLevelText_Text;
        }
    }

    void Start()
    {
        // Unity calls OnEnable before Start on first activation, so instance becomes this object
        // only here, after that first OnEnable has skipped InitData.
        instance = this;
        // Listeners are added only in Start, which runs once per component, so re-enabling the
        // panel does not stack duplicate handlers. Both handlers live on Root.instance, which must
        // exist by this point.
        this.ccLiveButton_Button.onClick.AddListener(Root.instance.LiveButton);
        this.ccLoseTanKYouButton_Button.onClick.AddListener(Root.instance.LoseThankYouButton);
        // This is the InitData for the first showing, since the first OnEnable skipped it.
        InitData();
    }

    private void OnEnable()
    {
        // On the first enable, which comes before Start (during AddComponent in Create when the
        // object is active), instance may still be null and InitData is left to Start. On later
        // enables of the same object this resets the timers, countdown, fade state and LoseImage
        // for a new showing.
        if (instance!=null)
        {
            InitData();
        }
    }

    /// <summary>
    /// Puts every value the Update sequence depends on back to its start: zero seconds, countdown
    /// at 8, fade not yet played, decline button off with a transparent label, and LoseImage
    /// hidden.
    /// </summary>
    private void InitData()
    {
        // Both clocks start from zero: time measures the whole showing, ChangeTime only the
        // current second of the countdown.
        time = 0f;
        this.ChangeTime = 0f;
        // Eight seconds until Update calls Root.instance.ToHome. It is an int, so Update compares
        // its float time against 8 exactly as against 8.0.
        this.allIntervalTime = 8;
        // Three seconds until Update starts the decline label's fade; with the one-second fade the
        // decline button becomes usable at about four seconds, before the eight-second return
        // home.
        this.intervalTime = 3f;
        // The visible countdown starts at the same total as the time limit, eight, and the label
        // below shows that digit.
        this.countDownNum = this.allIntervalTime;
        // Clearing playAni lets Update start Fade again in this showing.
        this.playAni = false;
        // The decline button starts out unusable. Only CallBack turns it back on, after the fade
        // in Fade has finished.
        this.ccLoseTanKYouButton_Button.enabled = false;
        // The text from Common.GetString is used as the format, with Root's level number as a
        // string for its single argument.
        this.ccGameLevelText_Text.text = string.Format(Common.GetString("@1002"), Root.instance.GetLevelNumber().ToString());
        // Shows 8 at once, so the first visible step to 7 comes from ChangeCountDown a little over
        // one second later.
        this.ccCountDownText_Text.text = this.countDownNum.ToString();
        // Color is a struct, so the copy is changed and then written back. Setting alpha to 0
        // hides the decline label until Fade fades it in.
        Color loseTankYouButtonTextColor = this.ccLoseTanKYouButtonText_Text.color;
        loseTankYouButtonTextColor.a = 0f;
        this.ccLoseTanKYouButtonText_Text.color = loseTankYouButtonTextColor;
        // Hiding LoseImage here also re-arms IsAniOver, which only returns true while LoseImage is
        // inactive.
        this.ccLoseImage.SetActive(false);
    }

    /// <summary>
    /// 获取UI窗口
    /// </summary>
    public static ResultLosePanel Create()
    {
        // LoadPrefab.InstantiateDump receives the prefab path and Root.instance.ccCanvas, so Root
        // must already be set up when Create is called.
        GameObject resultLosePanel = LoadPrefab.InstantiateDump("Prefab/UI/ResultLosePanel",Root.instance.ccCanvas);
        // The component is added in code, not taken from the prefab. AddComponent returns it at
        // once, but Start, which sets instance and wires the buttons, runs later, so right after
        // Create the returned reference is the one to use, not instance.
        return resultLosePanel.AddComponent<ResultLosePanel>();
    }

    /// <summary>
    /// Advances the on-screen countdown about once per second, with ChangeTime as an accumulator;
    /// Update calls this every frame.
    /// </summary>
    private void ChangeCountDown()
    {
        // Uses <= 1, so a step happens only on the first frame where ChangeTime is above 1.
        // Example at 0.4 s per frame: 0 → 0.4 → 0.8 → 1.2, and the next frame sees 1.2, steps the
        // count and leaves 0.2.
        if (this.ChangeTime<=1f)
        {
            this.ChangeTime += Time.deltaTime;
            return;
        }
        else
        {
            // Subtracting one second instead of resetting to zero keeps the overshoot, so steps
            // stay close to one second apart; a frame that steps does not add its own deltaTime.
            this.ChangeTime -= 1;
            this.countDownNum--;
            // Past zero the number keeps falling but the label stays at 0; only InitData resets
            // countDownNum.
            if (this.countDownNum < 0)
            {
                return;
            }
            this.ccCountDownText_Text.text = this.countDownNum.ToString();
            return;
        }
        
    }

    /// <summary>
    /// 设置渐变
    /// </summary>
    /// <param name="duration">显示时长</param>
    /// <param name="Act">渐渐完成时的回调</param>
    private void Fade(float duration,System.Action Act = null)
    {
        // Only the RGB of the current colour is used; the tween supplies alpha from 0 to 1, so the
        // label ends fully opaque whatever alpha it had when Fade was called.
        Color color = this.ccLoseTanKYouButtonText_Text.color;
        // Set before the tween starts, so Update's guard blocks another Fade from the very next
        // frame.
        this.playAni = true;
        // DOTween.To with only a setter: it interpolates P from 0 to 1 over duration seconds and
        // writes a new Color with that alpha on each update.
        var fadeAnimation = DOTween.To(P => {
            this.ccLoseTanKYouButtonText_Text.color = new Color(color.r, color.g, color.b, P);
        }, 0, 1, duration);
        // Runs once the tween reaches 1: it kills the tween and then runs the action if one was
        // given, which from Update is CallBack.
        fadeAnimation.onComplete = () => {
            fadeAnimation.Kill();
            Act?.Invoke();
        };
    }

    /// <summary>
    /// Completion action that Update passes to Fade.
    /// </summary>
    private void CallBack()
    {
        // Enabling the Button component lets the decline button respond to clicks again after
        // InitData disabled it.
        this.ccLoseTanKYouButton_Button.enabled = true;
    }

    void Update()
    {
        // Checked first each frame; IsAniOver is true at most once per showing, because the
        // SetActive here makes its second condition false.
        if (this.IsAniOver())
        {
            this.ccLoseImage.SetActive(true);
        }
        // Called before the playAni return below, so the countdown keeps stepping on every frame
        // of the showing, including after the fade has started.
        ChangeCountDown();
        // Example at 60 frames a second: time passes 3 at about frame 181 and reaches 8 at about
        // frame 480, where the else branch runs.
        if (this.time < this.allIntervalTime)
        {
            this.time += Time.deltaTime;
        }
        else
        {
            // time returns to zero before ToHome, so if this panel stays active the eight-second
            // wait begins again; playAni stays true, so the fade is not restarted.
            this.time = 0;
            Root.instance.ToHome();
           
        }

        // playAni is set to true as soon as Fade starts. This guard keeps the fade from being
        // started again on every frame after the three-second mark. InitData clears it for the
        // next showing.
        if (this.playAni)
        {
            // Once the fade has started nothing remains for this frame; the countdown and the home
            // timer above have already run.
            return;
        }
        // Strictly after three seconds; the one-second fade then ends near four seconds, when
        // CallBack enables the button.
        if (this.time > this.intervalTime)
        {
            
            // Duration is one second, and CallBack is passed as the completion action, so the
            // button is enabled only once alpha reaches 1.
            this.Fade(1, this.CallBack);
            
        }
    }

    /// <summary>
    /// 是否执行完动画
    /// </summary>
    private bool IsAniOver()
    {
        // normalizedTime counts whole plays in its integer part, so a value above 1 means the
        // current state on layer 0 has played through at least once. Requiring LoseImage to be
        // inactive makes this true only until Update shows it.
        if (this.cclose_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1&&this.ccLoseImage.activeSelf==false)
        {
            return true;
        }
        return false;
    }
}
