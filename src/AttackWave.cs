/// <summary>
/// One wave of an attack sequence. A wave with a unitArray is spawned as a ground column; without
/// a flightPath an air wave takes a random path of its kind.
/// </summary>
[System.Serializable]
public class AttackWave
{
    public enum AttackType
    {
        ICBM,
        Drone,
        Tank,
        EnergyTank,
        Shielder,
        Mecha,
        Commando,
        Boss,
        ShooterDrone,
        SuckerDrone,
        Bomber,
        Fighter,
    };

    public enum AttackSide
    {
        Left,
        Front,
        Right,
        Populated,
    };

    public AttackType attackType;
    public AttackSide side;
    public int numAttacks = 1;
    public bool pickOneTarget;
    public float attackLength;
    public AttackType[] unitArray;
    public SWS.PathManager flightPath;
}
