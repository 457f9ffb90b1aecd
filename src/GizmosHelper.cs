/*
 * Draws an outline of a circular sector in the XZ plane at the centre's height, made of arc chords
 * plus two edges from the centre. The arc is centred on the given angle.
 */
using UnityEngine;


public static class GizmosHelper
{
    public static void DrawWireSector(Vector3 position, float radius, float angle, float field, Color color)
    {
        //构建有效角度   
        float angleN = Mathf.Clamp(field, 0, 360);
        //构建区块数（每份18°，计数大于一的向上取整）   
        int numSegments = Mathf.CeilToInt(angleN / 18);
        // Negating the heading makes it turn the opposite way from the trigonometric angle,
        // because sine is mapped onto z. For angle 0 and field 90, startAngle is 360 - 45 = 315
        // and the arc ends at 405.
        float angle1 = 360 - angle;
        float startAngle = angle1 - angleN / 2;

        if (numSegments <= 0) { return; }

        Gizmos.color = color;

        // For a field of 90 there are 5 segments of 18° each.
        float angleStep = angleN / numSegments;
        for (int i = 0; i < numSegments; i++)
        {
            float currentAngle = startAngle + i * angleStep;
            float nextAngle = startAngle + (i + 1) * angleStep;

            float x1 = Mathf.Cos(currentAngle * Mathf.Deg2Rad) * radius;
            float y1 = Mathf.Sin(currentAngle * Mathf.Deg2Rad) * radius;

            float x2 = Mathf.Cos(nextAngle * Mathf.Deg2Rad) * radius;
            float y2 = Mathf.Sin(nextAngle * Mathf.Deg2Rad) * radius;

            Vector3 current = new Vector3(position.x + x1, position.y, position.z + y1);
            Vector3 next = new Vector3(position.x + x2, position.y, position.z + y2);

            {
                Gizmos.DrawLine(current, next);
                if (i == 0)
                {
                    // The first segment opens the sector with an edge from the centre.
                    Gizmos.DrawLine(position, current);
                }
                if (i == numSegments - 1)
                {
                    // The last segment closes the sector with the second edge from the centre.
                    Gizmos.DrawLine(position, next);
                }
            }
        }
    }
}
