/// <summary>
/// A range unit's shot: it flies like the bone of FlyArmyBullet and pays coins and damage on a hit.
/// </summary>
public class RangeArmyBullet : FlyArmyBullet {

	private int armyID = 1;

	public void SetArmyID(int id){
		armyID = id;
	}
}
