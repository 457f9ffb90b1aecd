using UnityEngine;

/// <summary>
/// One ray probe of WanderState: where it starts, where it points, which direction key it sets,
/// the weight given when open, and the clearance a hit must exceed to count as open.
/// </summary>
public class RoteData
{
    public Vector3 origination;
    public Vector3 direction;
    public string directionWeight;
    public float weight;
    public float dis;

    public RoteData(Vector3 origination, Vector3 direction, string directionWeight, float weight, float dis)
    {
        this.origination = origination;
        this.direction = direction;
        this.directionWeight = directionWeight;
        this.weight = weight;
        this.dis = dis;
    }
}
