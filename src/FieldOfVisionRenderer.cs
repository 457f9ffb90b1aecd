using UnityEngine;

/// <summary>
/// The enemy's vision cone, drawn as a gizmo sector in color (set by FSMState.ChangeViewColor).
/// Disabled when the enemy dies.
/// </summary>
public class FieldOfVisionRenderer : MonoBehaviour
{
    public Color color;

    private void OnDrawGizmos()
    {
        if (!enabled || Root.instance == null)
        {
            return;
        }
        // DrawWireSector centres the sector on (cos(-angle), sin(-angle)) in x/z, so for the
        // middle ray to follow forward: cos(angle) = forward.x and sin(angle) = -forward.z.
        Vector3 forward = transform.forward;
        float angle = Mathf.Atan2(-forward.z, forward.x) * Mathf.Rad2Deg;
        GizmosHelper.DrawWireSector(transform.position, Root.instance.sectorRadio, angle, 2 * Root.instance.sectorAngle, color);
    }
}
