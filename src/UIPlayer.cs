/*
 * Mirrors the player onto a UI marker. Init registers Update in Root.instance.CallUIPlayerUpdate;
 * each call copies the player's yaw to the marker and maps the player's screen position into
 * canvas local space.
 */
using UnityEngine;

public class UIPlayer
{

    Vector2 oldPos2D;

    Quaternion oldRot;

    Vector2 Pos;
    float time = 0;

    float intervalTime = 2;
    public UIPlayer()
    {
        Init();
    }

    private void Init()
    {
        oldRot = Root.instance.ccPlayerTransform.localRotation;
        time = 0;

        Root.instance.CallUIPlayerUpdate.Add(Update);
    }

    /// <summary>
    /// Reports a change and stores the new rotation, so each change is handled once.
    /// </summary>
    bool PlayerRotChanged()
    {
        if (oldRot == Root.instance.ccPlayerTransform.localRotation)
        {
            return false;
        }
        oldRot = Root.instance.ccPlayerTransform.localRotation;
        return true;
    }

    public void Update()
    {
        if (PlayerRotChanged())
        {
            Vector3 rot = Root.instance.ccPlayerTransform.localRotation.eulerAngles;
            // Yaw about world up becomes an opposite z rotation in the canvas plane: a yaw of 30
            // gives z of -30.
            rot.z = -rot.y;
            rot.y = 0;

            Root.instance.ccUIPlayerTransform.localRotation = Quaternion.Euler(rot);
        }

        Vector2 pos2D = RectTransformUtility.WorldToScreenPoint(Camera.main, Root.instance.ccPlayerTransform.position);

        // An unchanged screen position skips the canvas mapping.
        if (oldPos2D == pos2D)
        {
            return;
        }

        oldPos2D = pos2D;

        // The screen point is mapped through the UI camera into the canvas RectTransform's local
        // space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Root.instance.ccCanvasTransform as RectTransform, pos2D, Root.instance.ccUICamera_Camera, out Pos);
        Root.instance.ccUIPlayerTransform.localPosition = new Vector3(Pos.x, Pos.y, 0);
    }

    private void CallBack()
    {
        Root.instance.ccLockImage.SetActive(false);

    }
}
