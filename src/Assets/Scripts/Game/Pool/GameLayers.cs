/// <summary>
/// A fixed set of named entries, each pairing a number with a name. The private constructor means
/// the static fields here are the only instances. Value gives the number and ToString gives the
/// name, so Wall.Value is 16 and Wall.ToString() returns "Wall".
/// </summary>
public sealed class GameLayers
{
    public static readonly GameLayers Character = new GameLayers(8, "Character");
    public static readonly GameLayers HitBox = new GameLayers(9, "HitBox");
    public static readonly GameLayers Weapon = new GameLayers(10, "Weapon");
    public static readonly GameLayers Bullet = new GameLayers(11, "Bullet");
    public static readonly GameLayers Tree = new GameLayers(12, "Tree");
    public static readonly GameLayers Box = new GameLayers(13, "Box");
    public static readonly GameLayers Wall = new GameLayers(16, "Wall");
    public static readonly GameLayers Hiding = new GameLayers(17, "Hiding");
    public static readonly GameLayers LaserBeam = new GameLayers(18, "LaserBeam");

    private readonly string name;
    private readonly int value;

    private GameLayers(int value, string name)
    {
        this.name = name;
        this.value = value;
    }

    public int Value { get { return value; } }

    public override string ToString()
    {
        return name;
    }
}
