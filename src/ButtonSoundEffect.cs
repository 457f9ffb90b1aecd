/*
 * Hooks a listener onto the Button on the same object that plays the shared button sound effect
 * when Voice.GetVoice returns true and type is Nomal.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSoundEffect : MonoBehaviour
{
    public enum ButtonType
    {
        Nomal,
    }

    public ButtonType type;

    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (!Voice.GetVoice())
            {
                return;
            }

            if (type == ButtonType.Nomal)
            {
                Common.PlaySoundEffect("Common:button");
            }
        });
    }
    
}
