using UnityEngine;

/// <summary>
/// The level data: one attack sequence per level, in order.
/// </summary>
public class Battle : MonoBehaviour
{
    public AttackSequence[] attackSequences;

    public int SequenceCount()
    {
        return attackSequences.Length;
    }
}
