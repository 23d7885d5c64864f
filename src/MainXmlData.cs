/// <summary>
/// XML/Main/Main.xml: the game's limits.
/// </summary>
public class MainXmlData {

	public MainData Data;

	public class MainData {
		public int maxTheme;
		public int maxBossAge;
		public int maxArmy;
		public int maxLevel;
	}
}
