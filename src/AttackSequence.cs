/// <summary>
/// The waves of one level, launched in order: the first startDelay seconds after the attack
/// starts, each next one the previous wave's attackLength later.
/// </summary>
[System.Serializable]
public class AttackSequence
{
    public float startDelay;
    public AttackWave[] waves;

    private int _nextWave = 0;

    public void Reset()
    {
        _nextWave = 0;
    }

    public AttackWave GetNextWave()
    {
        return waves[_nextWave++];
    }

    public bool IsAttackOver()
    {
        return _nextWave >= waves.Length;
    }

    public float GetSequenceLength()
    {
        float length = startDelay;
        for (int i = 0; i < waves.Length; i++)
        {
            length += waves[i].attackLength;
        }
        return length;
    }
}
