using UnityEngine;

/// <summary>
/// Blinks the Image alpha in 0.3 s legs and hides the object after 2 s.
/// </summary>
public class LockAni : MonoBehaviour
{
    public LockAni instance;
    private float time = 0;
    private float intervalTime = 2f;

    private float timeIn = 0.3f;

    private void OnEnable()
    {
        // instance is only set in Start, so any later enable removes this component instead of
        // blinking again.
        if (instance!=null)
        {
            Destroy(this);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        initData();
    }

    private void initData()
    {
        time = 0;
        timeIn = 0.3f;
        UnityEngine.UI.Image image = gameObject.GetComponent<UnityEngine.UI.Image>();
        Color color = image.color;
        // Alpha starts at 0 before the first fade.
        color.a = 0;
        image.color = color;
        MyDotween.Fade(transform, 1, timeIn, FadeOut, 0);
    }
    private void FadeOut()
    {
        // FadeOut and FadeIn call each other, so the blink repeats until the object is hidden.
        MyDotween.Fade(transform, 0, timeIn, FadeIn, 1);
    }
    private void FadeIn()
    {
        MyDotween.Fade(transform, 1, timeIn, FadeOut, 0);
    }
    // Update is called once per frame
    void Update()
    {
        if (time < intervalTime)
        {
            time += Time.deltaTime;
        }
        else
        {
            // The timer is reset before hiding, so nothing carries over into the next activation.
            time = 0;
            gameObject.SetActive(false);
        }
    }
}
