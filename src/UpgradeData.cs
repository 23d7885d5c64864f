/// <summary>
/// The summon speed table: seconds between summons at each level (0 at level 0, before the summon
/// is unlocked) and the meat price of reaching each level.
/// </summary>
public class UpgradeData {
	public static float[] summonTime = new float[]{0, 10, 8, 6, 5, 4};
	public static int[] summonTimePrice = new int[]{0, 100, 500, 2000, 8000, 20000};
}
