/// <summary>
/// XML/Army/Range/Range{n}.xml and XML/Army/Melee/Melee{n}.xml: one army unit.
/// </summary>
public class ArmyXmlData {
	public ArmyData Data;
}
