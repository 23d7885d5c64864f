/// <summary>
/// XML/Boss/Boss{theme}.xml: one theme's boss.
/// </summary>
public class BossXmlData {

	public BossData Data;

	public class BossData {
		public string bossDescription1;
		public string bossDescription2;
		public int bossHP;
	}
}
